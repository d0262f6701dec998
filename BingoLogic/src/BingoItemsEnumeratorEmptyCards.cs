/*
 * Hands out a fixed number of blank cards. MoveNext advances a counter until it reaches the card
 * limit. Current ignores that counter and returns a new list of empty strings of the set length,
 * so reading it before the first MoveNext or after the end still gives a blank card. Reset rewinds
 * the counter.
 */
using System;
using System.Collections.Generic;

namespace BingoLogic
{
    /// <summary>
    /// For BINGO Style usage
    /// </summary>
    [Serializable()]
    public class BingoItemsEnumeratorEmptyCards : IBingoItemsEnumerator, IEnumerator<List<string>>
    {
        #region Private
        private int mListSize;
        /// <summary>
        /// Starts at -1, as after Reset, so the first MoveNext gives card 0.
        /// </summary>
        private int mCurrentIndex = -1;
        private int mMaxNoOfCards;
        #endregion

        #region Disabled ctors 
        /// <summary>
        /// Leaves the size and the limit at 0, so MoveNext returns false on its first call.
        /// </summary>
        protected BingoItemsEnumeratorEmptyCards() { }
        #endregion

        #region Public ctors
        /// <summary>
        /// With pMaxNoOfCards of 3, MoveNext returns true for cards 0, 1 and 2, then false. A limit
        /// of zero or less yields no cards.
        /// </summary>
        public BingoItemsEnumeratorEmptyCards(int pListSize, int pMaxNoOfCards)
        {
            this.mListSize = pListSize;
            this.mMaxNoOfCards = pMaxNoOfCards;
        }
        #endregion

        #region Private methods

        private List<string> CreateEmpty()
        {
            List<string> result = new List<string>(mListSize);
            for (int i = 0; i < mListSize; i++)
            {
                result.Add(String.Empty);
            }
            return result;
        }
        #endregion

        #region IEnumerator<List<String>> Members

        /// <summary>
        /// Builds a new blank list on every read, so callers can change it freely.
        /// </summary>
        public List<string> Current
        {
            get { return CreateEmpty(); }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            mCurrentIndex++;
            return (mCurrentIndex < mMaxNoOfCards);
        }

        public void Reset()
        {
            mCurrentIndex = -1;
        }

        #endregion
    }
}
