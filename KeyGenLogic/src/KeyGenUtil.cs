/*
 * Works with 20-digit hex license keys: it turns them into one-byte-per-digit arrays and back,
 * computes the checksums that Key.ComputeChecksum compares, and stores keys in files. IsKeyValid
 * builds a Key from text, then checks the checksum and the mode, and for time-limited keys the
 * number of days since the first run. WriteKey and ReadKey save and load a key inside a KeyData
 * object with BinaryFormatter.
 */
using System;
namespace KeyGenLogic
{
    public static class KeyGenUtil
    {
        /// <summary>
        /// Digit positions inside the 20-digit key array; the three checksum digits sit at the end,
        /// at positions 17 to 19.
        /// </summary>
        public const int KeyPosMode = 1;
        public const int KeyPosDate = 2;
        public const int KeyPosDaysLeft = 5;
        public const int KeyPosChecksumLSB = 19;
        public const int KeyPosChecksumMSB = 18;
        public const int KeyPosChecksumBit = 17;
        public const int KeySize = 20;

        public static byte[] GetKeyBytes(string pKey)
        {
            // Each character becomes one byte holding a single hex digit, so "1F" gives {1, 15}; a
            // non-hex character makes byte.Parse throw, and a null string throws.
            byte[] pKeyBytes = new byte[pKey.Length];
            for (int i = 0; i < pKey.Length; i++)
            {
                pKeyBytes[i] = (byte)byte.Parse(pKey[i].ToString(), System.Globalization.NumberStyles.HexNumber);
            }
            return pKeyBytes;
        }
        public static string GetKeyString(byte[] pBytes)
        {
            System.Text.StringBuilder key = new System.Text.StringBuilder();
            for (int i = 0; i < pBytes.Length; i++)
            {
                // A value from 0 to 15 gives one uppercase digit, which rebuilds the text that
                // GetKeyBytes read.
                key.Append(pBytes[i].ToString("X"));
            }
            return key.ToString();
        }
        public static byte ComputeChecksumAdd(byte[] pBytes)
        {
            // Byte addition wraps modulo 256; for {1, 2, 3} the result is 29+6 = 35.
            // Key.ComputeChecksum stores it as two digits, low/16 and low%16.
            byte cks = 29;
            if (pBytes != null)
            {
                foreach (byte b in pBytes)
                {
                    cks += b;
                }
            }
            return cks;
        }
        public static byte ComputeChecksumAddLastBit(byte[] pBytes)
        {
            // Starts at 7; each odd byte adds 1, each multiple of 19 adds 7 and each multiple of 7
            // adds 3, so a zero adds 10. For {0, 7}: 7+10 = 17, then 7 is odd and divisible by 7,
            // giving 21. Key compares only the value mod 16.
            byte cks = 7;
            if (pBytes != null)
            {
                foreach (byte b in pBytes)
                {
                    if (b % 2 == 1) { cks++; }
                    if (b % KeyPosChecksumLSB == 0) { cks += 7; }
                    if (b % 7 == 0) { cks += 3; }
                }
            }
            return cks;
        }
        public static int SumSNChars(string pSN)
        {
            // Sums the character codes in an int, starting at 29; "AB" gives 29+65+66 = 160, and
            // null or empty gives 29.
            var csk = 29;
            if (!string.IsNullOrEmpty(pSN))
            {
                foreach (var c in pSN)
                {
                    csk += (int)c;
                }
            }
            return csk;
        }

        /// <summary>
        /// check wether the passed key string conforms the rules and get mode operation
        /// </summary>
        /// <param name="pKeyStr">key string to be cheked</param>
        /// <param name="pFirstRun">Datetime when first run was done</param>
        /// <param name="pMode">mode operation encoded in the key</param>
        /// <returns></returns>
        public static KeyValidation IsKeyValid(string pKeyStr, DateTime pFirstRun, out KeyGenModes pMode)
        {
            Key key = null;
            pMode = KeyGenModes.None;
            KeyValidation result;
            try
            {
                // A wrong length or a non-hex digit throws here and ends as GenericError, with
                // pMode left at None.
                key = new Key(pKeyStr);
                result = IsKeyValid(key, pFirstRun);
                pMode = key.Mode;
            }
            catch (Exception)
            {
                key = null;
                result = KeyValidation.GenericError;
            }
            return result;
        }

        /// <summary>
        /// Check wether the passed key is in the mode operation specified by the first run. 
        /// </summary>
        /// <param name="pKey">the key to be checked</param>
        /// <param name="pFirstRunDate">datetime for the first run of the program</param>
        /// <returns></returns>
        public static KeyValidation IsKeyValid(Key pKey, DateTime pFirstRunDate)
        {
            KeyValidation result;
            try
            {
                if (pKey != null)
                {
                    // The key is compared with a fixed all-zero string; a match is reported as
                    // EmptyKey.
                    if (string.IsNullOrEmpty(pKey.KeyStr) || pKey.KeyStr != "000000000000000")
                    {
                        bool crksOk;
                        try
                        {
                            // If the checksum check throws, crksOk is false, so the result is
                            // InvalidChecksum.
                            crksOk = pKey.ComputeChecksum();
                        }
                        catch (Exception)
                        {
                            crksOk = false;
                            result = KeyValidation.GenericError;
                        }
                        if (crksOk)
                        {
                            // Unlimited is tested first, so a key with both mode bits set is valid
                            // and its expiry is never checked.
                            if (pKey.IsUnlimited)
                            {
                                return KeyValidation.Valid;
                            }
                            bool expired;
                            //check expirity date
                            if (pKey.IsTimeLimited)
                            {
                                // A key with 30 trial days expires once the current time is past
                                // the first run plus 30 days.
                                DateTime ExpirityDate = pFirstRunDate.AddDays(pKey.NumberOfTrialDays);
                                bool isTimeLimted = DateTime.Now > ExpirityDate;
                                expired = isTimeLimted;
                                if (expired)
                                {
                                    result = KeyValidation.Expired;
                                }
                                else
                                {
                                    result = KeyValidation.Valid;
                                }
                            }
                            else
                            {
                                expired = false;
                                result = KeyValidation.Valid;
                            }
                        }
                        else
                        {
                            result = KeyValidation.InvalidChecksum;
                        }
                    }
                    else
                    {
                        result = KeyValidation.EmptyKey;
                    }
                }
                else
                {
                    result = KeyValidation.EmptyKey;
                }
            }
            catch (Exception)
            {
                result = KeyValidation.GenericError;
            }
            return result;
        }
        public static void WriteKey(string pPath, string pKey)
        {
            // File.Create replaces any existing file at the path.
            using (var fs = System.IO.File.Create(pPath))
            {
                var kd = new KeyData();
                // Only bytes3 carries the key; every other KeyData field keeps its default value.
                kd.bytes3 = GetKeyBytes(pKey);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(fs, kd);
                fs.Flush();
            }
        }
        public static string ReadKey(string pPath)
        {
            using (var fs = System.IO.File.OpenRead(pPath))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new KeyDataBinder();
                KeyData kd = (KeyData)bf.Deserialize(fs);
                return GetKeyString(kd.bytes3);
            }
        }
        public static Random Rnd = new Random();

        /// <summary>
        /// Only allows the key data type to be read from a key file
        /// </summary>
        private sealed class KeyDataBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared; assemblyName is ignored.
                if (typeName == typeof(KeyData).FullName)
                {
                    return typeof(KeyData);
                }
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in key file: " + typeName);
            }
        }
    }
}
