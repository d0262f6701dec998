/*
 * Deals out bingo cards as lists of strings drawn from a fixed pool that is split into consecutive
 * chunks, one chunk per column. The constructor copies the pool into an array and shuffles each
 * chunk in place with BingoUtil.RandomizeChunks. Every MoveNext re-splits that array into fresh
 * column lists with BingoUtil.GetColumnItems and picks random entries from them. The pool itself
 * is never used up, so successive cards can share items. Reset reshuffles the chunks and clears
 * Current.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BingoLogic
{
    /// <summary>
    /// For BINGO Style usage
    /// </summary>
    [Serializable()]
    public class BingoItemsEnumeratorBINGO2 : IBingoItemsEnumerator, IEnumerator<List<string>>
    {
        #region Private
        private List<string> mCurrent = null;
        private readonly string[] mAllItems;
        private int mListSize;
        private int mRows;
        private int[] mBINGODividers;
        private bool mHasSpace;
        #endregion

        #region Disabled ctors 
        /// <summary>
        /// Leaves mAllItems null; only the public constructor sets up a usable enumerator.
        /// </summary>
        protected BingoItemsEnumeratorBINGO2() { }
        #endregion

        #region Public ctors
        public BingoItemsEnumeratorBINGO2(List<string> pAllItems, int pListSize, int pRows, bool pHasSpace, int[] pBINGODividers)
        {
            this.mHasSpace = pHasSpace;
            this.mRows = pRows;
            this.mBINGODividers = pBINGODividers;
            // Copying keeps the shuffles from reordering the caller's list.
            this.mAllItems = new string[pAllItems.Count];
            for (int i = 0; i < this.mAllItems.Length; i++)
            {
                this.mAllItems[i] = pAllItems[i];
            }
            this.mListSize = pListSize;

            RandomizeItems();
        }
        #endregion

        #region Private methods
        private void RandomizeItems()
        {
            BingoUtil.RandomizeChunks<string>(mAllItems, mBINGODividers);
        }

        private List<string>[] GetColumnItems()
        {
            return BingoUtil.GetColumnItems(mAllItems, mBINGODividers);
        }
        #endregion

        #region IEnumerator<List<String>> Members

        public List<string> Current
        {
            get { return mCurrent; }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            mCurrent = null;
        }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // The card is built column by column: the first mRows entries come from chunk 0, the
            // next mRows from chunk 1, and so on. Each picked entry is removed from that chunk's
            // temporary list, so the same slot is not drawn twice for one card.
            List<string> tmpNextList = new List<string>(mListSize);
            List<string>[] tmpColumns = GetColumnItems();
            if ((tmpColumns == null) || tmpColumns.Length == 0)
            {
                return false;
            }

            List<string> tmpColumnList;
            int tmpColInnerIndex;
            string tmpItem;
            bool isFreeSpot;
            //we've got our columns to draw from
            //we fetch one random item pr item, until column is done, that is one list
            for (int i = 0; i < mRows; i++)
            {
                for (int j = 0; j < mRows; j++)
                {
                    tmpColumnList = tmpColumns[i];
                    //hack specific for BINGO and rows 5 - when at center treat as a free spot item
                    isFreeSpot = ((j > 0) && (i == j) && ((j * 2) == (mRows - 1)) &&
                        ((mRows % 2) != 0) && ((mListSize % 2) == 0));
                    // With mRows = 5 and an even mListSize such as 24, only i = j = 2 is skipped,
                    // which leaves the centre as a free spot. With mListSize 25, or with an even
                    // mRows, no cell is skipped.
                    if (!isFreeSpot)
                    {
                        // A chunk with fewer than mRows entries adds fewer items, so the card
                        // comes out incomplete.
                        if (tmpColumnList.Count > 0)
                        {
                            try
                            {
                                tmpColInnerIndex = NextRandom(tmpColumnList);
                                tmpItem = tmpColumnList[tmpColInnerIndex];
                                tmpColumnList.RemoveAt(tmpColInnerIndex);
                                tmpNextList.Add(tmpItem);
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            // Any card whose count differs from mListSize sets Current to null and ends
            // enumeration with false. For example, a card of 23 items instead of 24 because one
            // column ran short.
            if (tmpNextList.Count == mListSize)
            {
                mCurrent = tmpNextList;
            }
            else
            {
                mCurrent = null;
            }

            return tmpNextList.Count == mListSize;
        }

        /// <summary>
        /// A list of one item returns 0 without drawing from the shared random generator. Otherwise
        /// the index is uniform over 0 to Count - 1.
        /// </summary>
        private int NextRandom(IList pList)
        {
            if (pList.Count <= 1)
            {
                return 0;
            }
            return BingoUtil.Random.Next(0, pList.Count);
        }
        

        /// <summary>
        /// Reshuffles within the already shuffled chunks, so items still never move between
        /// columns.
        /// </summary>
        public void Reset()
        {
            mCurrent = null;
            RandomizeItems();
        }

        #endregion
    }
}
