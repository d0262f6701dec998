using System;

namespace KeyGenLogic
{
    /// <summary>
    /// The key is kept as 20 values, one per hex digit, so each byte normally holds 0..15.
    /// </summary>
    [Serializable]
	public class Key
    {
        readonly byte[] mBytes;
        readonly string mKey;
        protected Key() { }
        /// <summary>
        /// String sould be of 20 hex digits
        /// </summary>
        /// <param name="pKey"></param>
        public Key(string pKey) : this(KeyGenUtil.GetKeyBytes(pKey)) { }
        public Key(byte[] pBytes)
        {
            if (pBytes == null || pBytes.Length != KeyGenUtil.KeySize)
            {
                throw new ArgumentException(string.Format("Key must have exactly {0} characters", KeyGenUtil.KeySize));
            }
            // The array is stored as passed, not copied, and Key(Key) shares it too. KeyStr is
            // fixed here, so changing the array afterwards leaves KeyStr out of step.
            mBytes = pBytes;
            mKey = KeyGenUtil.GetKeyString(pBytes);
        }
        public Key(Key pKey) : this(pKey.Bytes) { }

        /// <summary>
        /// String with key hex digits
        /// </summary>
        public string KeyStr
        {
            get { return mKey; }
        }
        public byte[] Bytes
        {
            get { return mBytes; }
        }
        public KeyGenModes Mode
        {
            // Digit 1 is read as a flags value, so TimeLimited and Unlimited may both be set.
            get { return (KeyGenModes)mBytes[KeyGenUtil.KeyPosMode]; }
        }
        public int NumberOfTrialDays
        {
            get
            {
                int res;
                if (IsTimeLimited)
                {
                    // Example: digits 5, 6, 7 holding 4, 2, 1 give 4 + 32 + 256 = 292 days. These
                    // indices are literal and do not follow KeyPosDaysLeft.
                    res = mBytes[5];
                    //bytes six and seven are multiplyed here by 16 and 256
                    res += (mBytes[6] * 16);
                    res += (mBytes[7] * 256);
                }
                else
                {
                    res = -1;
                }
                return res;
            }
        }
        /// <summary>
        /// In TimeLimited mode the program is available for a number of days.
        /// </summary>
        public bool IsTimeLimited
        {
            get { return (Mode & KeyGenModes.TimeLimited) == KeyGenModes.TimeLimited; }
        }
        /// <summary>
        /// In Unlimited mode the progrmam can run with no time limits.
        /// </summary>
        public bool IsUnlimited
        {
            get { return (Mode & KeyGenModes.Unlimited) == KeyGenModes.Unlimited; }
        }

        /// <summary>
        /// compute checksum and return true wether checksum matches in the key
        /// </summary>
        /// <returns></returns>
        public bool ComputeChecksum()
        {
            // The last three digits hold the checksum, so only the first 17 feed it.
            byte[] check = new byte[mBytes.Length - 3];
            Array.Copy(mBytes, check, check.Length);
            byte low = KeyGenUtil.ComputeChecksumAdd(check);
            byte bit = KeyGenUtil.ComputeChecksumAddLastBit(check);
            if (mBytes[KeyGenUtil.KeyPosChecksumBit] != (bit % 16)) { return false; }
            // The byte sum wraps modulo 256. A sum of 129 must appear as digits 8 and 1.
            if (mBytes[KeyGenUtil.KeyPosChecksumMSB] != (low / 16)) { return false; }
            if (mBytes[KeyGenUtil.KeyPosChecksumLSB] != (low % 16)) { return false; }
            return true;
        }
        public override string ToString()
        {
            return ComputeChecksum()
                       ? string.Format("Mode:{0}, NumberOfTrialDays : {1}", Mode, NumberOfTrialDays)
                       : "Key: bad checksum";
        }
    }
}
