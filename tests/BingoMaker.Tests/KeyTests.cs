/*
 * Exercises key checks without a valid key. IsKeyValid is tried on a bad checksum and a bad
 * length, WriteKey and ReadKey round-trip through a temp file, and SNUtil.TestKey is tried on
 * empty, bad-checksum and tampered keys. The tamper test works on the user's real key file and
 * registry code, so it saves both first and puts them back in finally.
 */
using System;
using System.IO;
using KeyGenLogic;
using keymng;
using Xunit;

namespace BingoMaker.Tests
{
    /// <summary>
    /// No test here makes or computes a valid key.
    /// </summary>
    public class KeyTests
    {
        [Fact]
        public void KeysWithBadChecksumOrLengthAreRefused()
        {
            KeyGenModes mode;

            Assert.Equal(KeyValidation.InvalidChecksum, KeyGenUtil.IsKeyValid("00000000000000000000", DateTime.Now, out mode));
            // A key of the wrong length is refused with GenericError rather than InvalidChecksum.
            Assert.Equal(KeyValidation.GenericError, KeyGenUtil.IsKeyValid("0123", DateTime.Now, out mode));
        }

        [Fact]
        public void WrittenKeyReadsBack()
        {
            var path = Path.GetTempFileName();
            try
            {
                KeyGenUtil.WriteKey(path, "0123456789ABCDEF0123");

                Assert.Equal("0123456789ABCDEF0123", KeyGenUtil.ReadKey(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    
        [Fact]
        public void TestKeyRefusesEmptyAndBadChecksumKeysWithModeNone()
        {
            KeyGenModes mode;

            // An empty key returns before the registry code is read, so the reset flags have no
            // effect.
            Assert.Equal(KeyValidation.EmptyKey, SNUtil.TestKey("", DateTime.Now, true, true, out mode));
            Assert.Equal(KeyGenModes.None, mode);
            // Mode digit 2 is Bingo_1_0_US, but the checksum is wrong.
            Assert.Equal(KeyValidation.InvalidChecksum, SNUtil.TestKey("02000000000000000000", DateTime.Now, false, false, out mode));
            // Registry checking is off in that call, so only IsKeyValid decides, and TestKey
            // resets the mode to None on failure.
            Assert.Equal(KeyGenModes.None, mode);
        }

        [Fact]
        public void TestKeyReportsAndResetsATamperedKey()
        {
            const string key = "02000000000000000000";
            byte[] oldFile = File.Exists(SNUtil.KeyFilePath) ? File.ReadAllBytes(SNUtil.KeyFilePath) : null;
            int oldCode = Utilis.GetRegKey();
            Directory.CreateDirectory(Path.GetDirectoryName(SNUtil.KeyFilePath));
            try
            {
                KeyGenUtil.WriteKey(SNUtil.KeyFilePath, key);
                // Storing the sum plus one makes the stored code differ from SumSNChars of the
                // key, which TestKey treats as tampering.
                Utilis.SetRegKey(KeyGenUtil.SumSNChars(key) + 1);
                KeyGenModes mode;

                Assert.Equal(KeyValidation.KeyValidationTampered, SNUtil.TestKey(key, DateTime.Now, true, false, out mode));
                // Without pResetTampered the key file is left as it was.
                Assert.Equal(key, KeyGenUtil.ReadKey(SNUtil.KeyFilePath));
                Assert.Equal(KeyValidation.KeyValidationTampered, SNUtil.TestKey(key, DateTime.Now, true, true, out mode));
                Assert.Equal(KeyGenModes.None, mode);
                Assert.Equal("", KeyGenUtil.ReadKey(SNUtil.KeyFilePath));
                // After DelRegKey the code reads back as -1.
                Assert.Equal(-1, Utilis.GetRegKey());
            }
            finally
            {
                // The key file is removed if none existed before, so the test leaves no key
                // behind.
                if (oldFile == null)
                {
                    File.Delete(SNUtil.KeyFilePath);
                }
                else
                {
                    File.WriteAllBytes(SNUtil.KeyFilePath, oldFile);
                }
                Utilis.SetRegKey(oldCode);
            }
        }
    }
}
