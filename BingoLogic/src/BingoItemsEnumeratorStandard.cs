/*
 * Produces random cards one after another from a shuffled copy of the item pool, each card holding
 * exactly the requested number of items in random order. Without the ensure-different flag, every
 * card draws from the full pool. With it, each card first draws one item that has not been drawn
 * that way before, and that item is then kept out of every later card. The pool therefore shrinks
 * by one per card, and MoveNext returns false once it is smaller than a card. Reset clears that
 * record and reshuffles the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BingoLogic
{
    [Serializable]
    public class BingoItemsEnumeratorStandard : IBingoItemsEnumerator, IEnumerator<List<String>>
    {
        /// <summary>
        /// Null until a card is produced. It is set back to null when MoveNext cannot fill a card.
        /// </summary>
        private List<String> mCurrent = null;
        private readonly List<String> mAllItems;
        /// <summary>
        /// Items that have been a card's first pick. Only the dictionary's keys are checked when
        /// the pool is built, and the list keeps the same items in draw order.
        /// </summary>
        private readonly Dictionary<String, String> mUsedItemsDictionary;
        private readonly List<String> mUsedItems;
        private Boolean mEnsureDifferent;
        private int mListSize;

        protected BingoItemsEnumeratorStandard()
        {
        }

        /// <summary>
        /// The caller's list is copied before shuffling, so its order is not changed.
        /// </summary>
        public BingoItemsEnumeratorStandard(List<String> pAllItems, int pListSize, Boolean pEnsureDifferent)
            : base()
        {
            mAllItems = new List<String>(100);
            mUsedItems = new List<String>(100);
            mUsedItemsDictionary = new Dictionary<String, String>(300);
            var wAllItems = pAllItems.ToArray();
            BingoUtil.Randomize(wAllItems);
            mAllItems.AddRange(wAllItems);
            mEnsureDifferent = pEnsureDifferent;
            mListSize = pListSize;
        }

        public List<string> Current
        {
            get
            {
                return mCurrent;
            }
        }

        public void Dispose()
        {
            mCurrent = null;
            mAllItems.Clear();
            mUsedItemsDictionary.Clear();
            mUsedItems.Clear();
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }
        /// <summary>
        /// With ensure-different on, card k draws from the pool minus the k-1 earlier first picks.
        /// For example, with 30 items and 24 per card, cards 1 to 7 have 30 down to 24 items
        /// available, and card 8 has only 23, so it fails.
        /// </summary>
        public Boolean MoveNext()
        {
            var wAvailableItems = new List<String>(100);
            var wItems = new List<String>(mListSize);
            String wItem = null;
            foreach (var wLoopItem in mAllItems)
            {
                if (!mEnsureDifferent || !mUsedItemsDictionary.ContainsKey(wLoopItem))
                {
                    wAvailableItems.Add(wLoopItem);
                }
            }

            {
                {

                    int wRand;
                    if (mEnsureDifferent)
                    {
                        wRand = NextRandom(wAvailableItems);
                        wItem = wAvailableItems[wRand];
                        wAvailableItems.RemoveAt(wRand);
                        mUsedItemsDictionary.Add(wItem, wItem);
                        mUsedItems.Add(wItem);
                        wItems.Add(wItem);
                    }

                    // The loop stops as soon as the card is full or the available items run out; a
                    // short card is reported below as a failure.
                    for (int wIndex = 0; wIndex < mListSize && wAvailableItems.Count > 0 && wItems.Count < mListSize; wIndex++)
                    {
                        wRand = NextRandom(wAvailableItems);
                        wItem = wAvailableItems[wRand];
                        wAvailableItems.RemoveAt(wRand);
                        wItems.Add(wItem);
                    }

                    if (wItems.Count == mListSize)
                    {
                        mCurrent = wItems;
                    }
                    else
                    {
                        mCurrent = null;
                    }

                    // mCurrent refers to this same list, so the shuffle done in place here also
                    // changes what Current returns. As a result, the first pick does not always
                    // end up in the first position.
                    var wArr = wItems.ToArray();
                    BingoUtil.Randomize(wArr);

                    wItems.Clear();
                    wItems.AddRange(wArr);
                    return wItems.Count == mListSize;
                }
            }
        }

        /// <summary>
        /// Returns a uniform index in 0 to Count-1, and returns 0 straight away for a list of one
        /// or zero items.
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
        /// After a reset, items that were first picks can be drawn again, and the next cards come
        /// out in a new random order.
        /// </summary>
        public void Reset()
        {
            mCurrent = null;
            mUsedItems.Clear();
            mUsedItemsDictionary.Clear();
            var wArr = mAllItems.ToArray();
            BingoUtil.Randomize(wArr);
            mAllItems.Clear();
            mAllItems.AddRange(wArr);
        }
    }
}
