/*
 * A mutable, serializable pair of values, X and Y, each readable and writable after construction.
 * The parameterless constructor leaves both at their type's default. ToString formats them with
 * Misc.EnUk as "X=..., Y=...".
 */
namespace SystemUtility
{
    using System;

    [Serializable]
    public class Pair<T, K>
    {
        private T mX;
        private K mY;

        public Pair()
        {
        }

        public Pair(T pX, K pY)
        {
            this.mX = pX;
            this.mY = pY;
        }

        public override string ToString()
        {
            return string.Format(Misc.EnUk, "X={0}, Y={1}", this.X, this.Y);
        }

        public T X
        {
            get
            {
                return this.mX;
            }
            set
            {
                this.mX = value;
            }
        }

        public K Y
        {
            get
            {
                return this.mY;
            }
            set
            {
                this.mY = value;
            }
        }
    }
}
