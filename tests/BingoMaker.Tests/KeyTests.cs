using System.IO;
using KeyGenLogic;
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

            Assert.Equal(KeyValidation.InvalidChecksum, KeyGenUtil.IsKeyValid("00000000000000000000", System.DateTime.Now, out mode));
            Assert.Equal(KeyValidation.GenericError, KeyGenUtil.IsKeyValid("0123", System.DateTime.Now, out mode));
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
    }
}
