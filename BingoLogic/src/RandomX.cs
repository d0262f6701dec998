using System;

namespace BingoLogic
{
    /// <summary>
    /// Provides number generation routines as a replacement for System.Random
    /// which is predictable.
    /// </summary>
    public class RandomX
    {
        /// <summary>
        /// Retrieves a new cryptographically strong random number generator and
        /// keeps it in Static memory for future reference.
        /// </summary>
        private static System.Security.Cryptography.RNGCryptoServiceProvider Gen = 
            new System.Security.Cryptography.RNGCryptoServiceProvider();

        /// <summary>
        /// Instantiates a new random number generator provider.
        /// </summary>
        public RandomX()
        {
        }

        /// <summary>
        /// Provides a number from the lower value (inclusive) up to the upper value (exclusive).
        /// </summary>
        /// <param name="pMin">Minimum value that should be included.</param>
        /// <param name="pMax">Upper bound, not included.</param>
        /// <returns>Random number based upon a 32-bit datatype (byte x 4)</returns>
        public int Next(int pMin, int pMax)
        {
            int vDifferenceBetweenNumbers = pMax - pMin;
            // Equal bounds return pMin here, because taking the remainder by zero below would
            // throw a DivideByZeroException.
            if (vDifferenceBetweenNumbers == 0)
                return pMin;
            byte[] vBytes = new byte[4];
            Gen.GetBytes(vBytes);
            int vNumberBytesTo32Bit = (int)BitConverter.ToUInt32(vBytes, 0);
            // The cast to int can give a negative value, and the remainder then keeps its sign, so
            // Math.Abs brings it into 0 up to the difference minus one. For example, with pMin 1,
            // pMax 76 and a drawn value of 200, the remainder is 50 and the result is 51.
            int vNumberBytesToMax = Math.Abs(vNumberBytesTo32Bit 
                % vDifferenceBetweenNumbers);

            return vNumberBytesToMax + pMin;
        }
    } // class BingoLogic.RandomX

}
