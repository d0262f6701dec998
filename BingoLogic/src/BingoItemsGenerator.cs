/*
 * Builds the full set of cards for a print run by taking candidate cards from one of three
 * enumerators. It keeps only the batches that BingoUtil.IsBingoItemCollectionOK accepts.
 * GetEnumerator chooses the enumerator from the constructor flags, and GetBingoLists runs it in up
 * to five passes. Progress is reported through ItemGenerationInProgress, and generation stops when
 * a handler sets Cancel. Unless the kept cards reach the requested count exactly, the caller gets
 * an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BingoLogic
{
    [Serializable]
    public class BingoItemsGenerator : IEnumerable<List<String>>
    {

        /// <summary>
        /// Replaced with the caller's items on every GetBingoLists call. The enumerators read this
        /// same list instance.
        /// </summary>
        private readonly List<String> mBingoItems = new List<String>(100);
        private readonly List<List<string>> mBingoLists = new List<List<string>>(100);
        private int mBingoBoardRows;
        private Boolean mEnsureDifferent;
        private Boolean mUseBINGOStyle;
        private Boolean mHasSpace;
        private int mNumberOfBoards;
        private int[] mBINGODividers;
        private Boolean mUseEmptyCards;

        public BingoItemsGenerator(int pBingoBoardRows, Boolean pEnsureDifferent, Boolean pUseBINGOStyle, Boolean pHasSpace, int pNumberOfBoards, int[] pBINGODividers, Boolean pUseEmptyCards)
        {
            mBingoBoardRows = pBingoBoardRows;
            mEnsureDifferent = pEnsureDifferent;
            mUseBINGOStyle = pUseBINGOStyle;
            mHasSpace = pHasSpace;
            mNumberOfBoards = pNumberOfBoards;
            mBINGODividers = pBINGODividers;
            mUseEmptyCards = pUseEmptyCards;
        }

        /// <summary>
        /// Returns 0 when a card needs more items than there are. With ensure-different on, it
        /// returns the item count minus the card size; for example, 30 items and 24 per card give
        /// 6. Otherwise it returns a fixed 100.
        /// </summary>
        public int GetMaxBingoBoards()
        {
            if (mBingoBoardRows > BingoItemCount)
            {
                return 0;
            }
            if (mEnsureDifferent)
            {
                return BingoItemCount - mBingoBoardRows;
            }
            else
            {
                return 100;
            }
        }

        public int BingoItemCount
        {
            get
            {
                return BingoItems.Count;
            }
        }

        public List<String> BingoItems
        {
            get
            {
                return mBingoItems;
            }
        }

        public int BingoBoardSize
        {
            get
            {
                return mBingoBoardRows;
            }
            set
            {
                mBingoBoardRows = value;
            }
        }

        public Boolean EnsureDifferent
        {
            get
            {
                return mEnsureDifferent;
            }
            set
            {
                mEnsureDifferent = value;
            }
        }


        /// <summary>
        /// Each pass starts a new enumerator, and cards kept in earlier passes are kept. A pass
        /// ends when the enumerator runs out, the target is reached, more than 25000 loops have run
        /// or a handler cancels. The target count comes from pBingo.Properties.NumberOfCards, while
        /// the batch-size thresholds and the batch limit use mNumberOfBoards from the constructor.
        /// </summary>
        public List<List<string>> GetBingoLists(BingoBoard pBingo, List<string> items)
        {
            BingoItems.Clear();
            BingoItems.AddRange(items);
            int wIteration = 0;
            int wTurn = 0;
            int wMaxTurn = 5;
            Boolean wLucky = false;
            var wResult = new List<List<string>>(pBingo.Properties.NumberOfCards);
            var wCount = 0;
            IEnumerator<List<string>> wEnum;
            var wLoop = 0;
            var wCounter = 0;
            var wRepaintCount = 50;
            ItemGenerationInProgressEventArgs wArgs;
            var wCancel = false;
            var wNewCards = new List<List<String>>(50);
            // Large runs test cards in batches to cut down on calls to the acceptance check: more
            // than 200 boards gives batches of 2, and more than 400 gives batches of 5. For
            // example, 300 boards gives batches of 2.
            var wLoopInc = 1;
            if (mNumberOfBoards > 400)
            {
                wLoopInc = 5;
            }
            else if (mNumberOfBoards > 200)
            {
                wLoopInc = 2;
            }
            while (!wCancel && !wLucky && wTurn < wMaxTurn)
            {
                wLoop = 0;
                wEnum = GetEnumerator();
                while (wEnum.MoveNext())
                {
                    wNewCards.Clear();
                    wNewCards.Add(wEnum.Current);
                    // A batch stops growing once the batch plus the cards already kept would reach
                    // mNumberOfBoards, or when the enumerator runs out.
                    for (int wNewCardCount = 1; wNewCardCount < wLoopInc && wNewCards.Count + wCount < mNumberOfBoards && wEnum.MoveNext(); wNewCardCount++)
                    {
                        wNewCards.Add(wEnum.Current);
                    }

                    // The whole batch is judged against the cards kept so far and is kept or
                    // dropped as a unit.
                    wLucky = BingoUtil.IsBingoItemCollectionOK(pBingo, wResult, wNewCards);
                    if (wLucky)
                    {
                        wResult.AddRange(wNewCards);
                        wCount += wNewCards.Count;
                    }
                    if ((wLucky && wCount >= pBingo.Properties.NumberOfCards) || wLoop > 25000)
                    {
                        break;
                    }
                    // The shared random source is recreated whenever wLoop is a multiple of five,
                    // including the first card of each pass.
                    if (wLoop % 5 == 0)
                    {
                        BingoUtil.RecreateRandom();
                    }
                    wIteration++;
                    wLoop++;
                    wCounter++;
                    // Progress is reported after every accepted batch and otherwise about every 51
                    // loops. The event carries the number of cards kept so far.
                    if (wLucky || wCounter > wRepaintCount)
                    {
                        wCounter = 0;
                        wArgs = new ItemGenerationInProgressEventArgs(wResult.Count);
                        OnItemGenerationInProgress(wArgs);
                        if (wArgs.Cancel)
                        {
                            wCancel = true;
                            break;
                        }
                    }
                }
                wTurn++;
                // Only an exact match with NumberOfCards counts as success; this value controls
                // both the outer loop and the result.
                wLucky = wCount == pBingo.Properties.NumberOfCards;
            }
            if (!wLucky)
            {
                return new List<List<string>>();
            }
            return wResult;

        }

        protected virtual void OnItemGenerationInProgress(ItemGenerationInProgressEventArgs e)
        {
            if (ItemGenerationInProgress != null)
            {
                ItemGenerationInProgress(this, e);
            }
        }

        public event ItemGenerationInProgressEventHandler ItemGenerationInProgress;

        /// <summary>
        /// Empty cards take priority over the BINGO style, which takes priority over the standard
        /// enumerator. With the BINGO style, mBINGODividers must not be null, because its Length is
        /// read.
        /// </summary>
        public IEnumerator<List<string>> GetEnumerator()
        {
            IEnumerator<List<string>> wEnum;
            if (mUseEmptyCards)
            {
                wEnum = new BingoItemsEnumeratorEmptyCards(mBingoBoardRows, mNumberOfBoards);
            }
            else
            {
                if (mUseBINGOStyle)
                {
                    wEnum = new BingoItemsEnumeratorBINGO2(mBingoItems, mBingoBoardRows, mBINGODividers.Length, mHasSpace, mBINGODividers);
                }
                else
                {
                    wEnum = new BingoItemsEnumeratorStandard(mBingoItems, mBingoBoardRows, mEnsureDifferent);
                }
            }
            return wEnum;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
