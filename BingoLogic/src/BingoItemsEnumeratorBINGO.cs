/*
 * Produces bingo cards as flat lists of items for a square grid of rows-by-rows cells. The
 * constructor copies the item pool, splits it into equal column groups of count/rows items, and
 * shuffles each group in place. Each MoveNext asks BingoUtil for the column lists, then fills the
 * card column by column, drawing and removing a random item for each cell, so an item appears at
 * most once per card. Reset reshuffles the groups, and Current holds the last card of the expected
 * size.
 */
namespace BingoLogic
{
    using System;
    using System.Collections.Generic;

    [Serializable]
#pragma warning disable 618, 672
    [Obsolete("Please use v2 (BingoItemsEnumeratorBINGO2)", true)]
    public class BingoItemsEnumeratorBINGO : IBingoItemsEnumerator
#pragma warning restore 618, 672
    {
        private List<string> mCurrent;

        private readonly string[] mAllItems;

        private int mListSize;

        private int mRows;

        private int mBINGODivider;

        private bool mHasSpace;

        protected BingoItemsEnumeratorBINGO() { }

        public BingoItemsEnumeratorBINGO(List<string> pAllItems, int pListSize, int pRows, bool pHasSpace)
        {
            this.mHasSpace = pHasSpace;
            this.mRows = pRows;
            // Group size per column, for example 75 items over 5 rows gives 15.
            this.mBINGODivider = pAllItems.Count / this.mRows;
            this.mAllItems = new string[pAllItems.Count];
            for (int index = 0; index < this.mAllItems.Length; index++)
            {
                this.mAllItems[index] = pAllItems[index];
            }

            this.mListSize = pListSize;

            this.RandomizeItems();
        }

        private void RandomizeItems()
        {
            int count;
            for (int index = 0; index < this.mAllItems.Length; )
            {
                // The last group takes the remainder, for example 77 items over 5 rows shuffles
                // 15, 15, 15, 15 and then 17.
                count = this.mAllItems.Length - index - this.mBINGODivider < this.mBINGODivider ? this.mBINGODivider + (this.mAllItems.Length - index - this.mBINGODivider) : this.mBINGODivider;
                BingoUtil.Randomize(this.mAllItems, index, count);
                // When the final group is reached the step goes past the array end, which ends the
                // loop.
                index += this.mAllItems.Length - index - this.mBINGODivider < this.mBINGODivider ? this.mBINGODivider + (this.mAllItems.Length - index) : this.mBINGODivider;
            }
        }

        private List<string>[] GetColumnItems()
        {
            return BingoUtil.GetColumnItems(this.mAllItems, this.mBINGODivider, this.mRows);
        }

        public List<string> Current
        {
            get
            {
                return this.mCurrent;
            }
        }

        public void Dispose()
        {
            this.mCurrent = null;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public bool MoveNext()
        {
            List<string> result = new List<string>(this.mListSize);
            List<string>[] lines = this.GetColumnItems();

            if (lines == null || lines.Length == 0)
            {
                return false;
            }
            else
            {
                List<string> column;
                int index;
                string item;
                bool isCenter;
                for (int i = 0; i < this.mRows; i++)
                {
                    for (int j = 0; j < this.mRows; j++)
                    {
                        column = lines[i];
                        // Marks the middle cell of an odd grid as a free space when the card size
                        // is even, for example 5 rows and 24 items skips cell (2,2).
                        isCenter = j > 0 && i == j && j * 2 == this.mRows - 1 && this.mRows % 2 != 0 && this.mListSize % 2 == 0;

                        // An empty column adds nothing, so the card comes out short.
                        if (!isCenter && column.Count > 0)
                        {
                            index = this.NextRandom(column);
                            item = column[index];
                            // Removing the drawn item keeps it from being drawn again for a later
                            // cell in the same column.
                            column.RemoveAt(index);
                            result.Add(item);
                        }
                    }
                }
            }

            // A card of any other size is rejected and Current becomes null.
            if (result.Count == this.mListSize)
            {
                this.mCurrent = result;
            }
            else
            {
                this.mCurrent = null;
            }

            return result.Count == this.mListSize;
        }

        private int NextRandom(System.Collections.IList pList)
        {
            // For zero or one items the index is 0, and the caller only draws from non-empty
            // columns.
            if (pList.Count <= 1)
            {
                return 0;
            }

            // The upper bound is exclusive, so the index stays within the list.
            return BingoUtil.Random.Next(0, pList.Count);
        }

        public void Reset()
        {
            this.mCurrent = null;
            this.RandomizeItems();
        }
    }
}
