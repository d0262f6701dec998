/*
 * Holds one key plus filler values for the key file that WriteKey and ReadKey use. The class is
 * marked Serializable so BinaryFormatter can write it out whole. Each field initializer runs
 * before the constructor body, which then converts the five hex strings to digit arrays. WriteKey
 * replaces bytes3 with the real key before saving, and ReadKey reads back only bytes3.
 */
using System;

namespace KeyGenLogic
{
    [Serializable]
    public class KeyData
    {
        public DateTime dt0 = DateTime.Now;
        public string sn1 = new string(new[] { '1', 'F', 'A', 'A', 'C', 'D', '2', '3', 'A', 'A', 'C', 'D', '2', '3', '7', });
        public byte[] bytes1;
        public bool checkok;
        public DateTime dt1 = DateTime.Now;
        public bool b1 = true;
        public string sn2 = new string(new[] { '4', 'E', '4', '6', '1', 'F', 'A', 'A', 'C', 'D', 'E', 'A', '2', '6', 'E', });
        public byte[] bytes2;
        public string sn3 = new string(new[] { '1', '3', 'C', '3', 'B', 'A', '1', 'D', 'E', '0', '9', '0', '8', 'E', 'A', });
        public string sn4 = new string(new[] { '1', '4', '3', 'B', 'A', '1', 'D', 'E', 'E', '0', '9', '0', '8', 'E', 'A', });
        public DateTime dt2 = DateTime.Now;
        public bool b2 = true;
        public string sn5 = new string(new[] { '1', '5', '1', '2', 'E', 'B', 'F', 'A', '6', '5', '3', 'B', 'A', '1', '1', });
        public byte[] bytes3;
        public byte[] bytes4;
        public byte[] bytes5;
        public int checksum1 = 0x15a;
        public int checksum2 = 0x29c;
        public DateTime dt3 = DateTime.Now;
        public bool b3 = true;
        public int checksum3 = 0x222;
        public int checksum4 = 0xe66a;

        public KeyData()
        {
            // Each sn string has 15 characters, so each array gets 15 bytes with values 0 to 15;
            // bytes3 is set again by WriteKey.
            bytes1 = KeyGenUtil.GetKeyBytes(sn1);
            bytes2 = KeyGenUtil.GetKeyBytes(sn2);
            bytes3 = KeyGenUtil.GetKeyBytes(sn3);
            bytes4 = KeyGenUtil.GetKeyBytes(sn4);
            bytes5 = KeyGenUtil.GetKeyBytes(sn5);
        }
    }
}
