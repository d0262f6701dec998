/*
 * Holds the loaded word lists and supports two operations on them. LoadDirectory adds one
 * BingoWordList for each text file in a folder and raises ItemAdded after each. Filter returns a
 * new collection of the lists that match a search string and raises FilterProgress after each list
 * it checks. Both events pass a running count and a total.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BingoLogic.BingoTemplates
{
    [Serializable]
    public class BingoWordListCollection : List<BingoWordList>
    {
        public BingoWordListCollection()
            : base()
        {
        }

        public BingoWordListCollection(int pCapacity)
            : base(pCapacity)
        {
        }

        /// <summary>
        /// A null or empty filter keeps every list. Otherwise a list is kept if the text appears,
        /// ignoring case, in its category, name or full items text, and each of these is checked
        /// only when its flag is set. The original collection is not changed.
        /// </summary>
        public BingoWordListCollection Filter(String pFilter, Boolean pIncludeCategory, Boolean pIncludeName, Boolean pIncludeData)
        {
            var wCol = new BingoWordListCollection(50);
            Boolean wAdd;
            var wCounter = 0;
            foreach (var wWordList in this)
            {
                wAdd = false;
                if (String.IsNullOrEmpty(pFilter))
                {
                    wAdd = true;
                }
                else if (pIncludeCategory && wWordList.Category.IndexOf(pFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    wAdd = true;
                }
                else if (pIncludeName && wWordList.Name.IndexOf(pFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    wAdd = true;
                }
                else if (pIncludeData && wWordList.Items.IndexOf(pFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    wAdd = true;
                }
                if (wAdd)
                {
                    wCol.Add(wWordList);
                }
                wCounter++;
                if (mFilterProgress != null)
                {
                    mFilterProgress(this, wCounter, this.Count);
                }
            }
            return wCol;
        }

        /// <summary>
        /// Does nothing if the folder does not exist. Loaded lists are appended to the ones already
        /// in the collection.
        /// </summary>
        public void LoadDirectory(String pDir)
        {
            if (Directory.Exists(pDir))
            {
                // Only the top level of the folder is searched.
                var wFiles = Directory.GetFiles(pDir, "*.txt");
                try
                {
                    BingoWordList wblist;
                    var wCounter = 0;
                    foreach (var wFile in wFiles)
                    {
                        // A file that cannot be read is skipped, and the rest still load.
                        try
                        {
                            wblist = BingoWordList.FromFile(wFile);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        this.Add(wblist);
                        wCounter++;
                        // The running count includes only files that loaded, while the total
                        // includes every matched file, so the count can end below the total when
                        // files are skipped.
                        if (mItemAdded != null)
                        {
                            mItemAdded(this, wCounter, wFiles.Length);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Events are stored in explicit delegate fields, and each one is invoked only when at
        /// least one handler is attached.
        /// </summary>
        private ProgressEventHandlerX mItemAdded;
        public event ProgressEventHandlerX ItemAdded
        {
            add { mItemAdded += value; }
            remove { mItemAdded -= value; }
        }

        private ProgressEventHandlerX mFilterProgress;
        public event ProgressEventHandlerX FilterProgress
        {
            add { mFilterProgress += value; }
            remove { mFilterProgress -= value; }
        }
    }
}
