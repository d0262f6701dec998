/*
 * A pair whose ToString gives only X, formatted with Misc.EnUk; a null X gives an empty string.
 */
namespace SystemUtility
{
    using System;

    [Serializable]
    public class PairXPrinted<T, K> : Pair<T, K>
    {
        public PairXPrinted()
        {
        }

        public PairXPrinted(T pX, K pY) : base(pX, pY)
        {
        }

        public override string ToString()
        {
            return string.Format(Misc.EnUk, "{0}", base.X);
        }
    }
}
