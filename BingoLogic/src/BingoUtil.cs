/*
 * Static helpers for the bingo logic. They include a shared Random used for all shuffling, access
 * to stored directory settings, cleaning of item lists, and parsing of item file names into group
 * and template names. Item pools are treated as consecutive chunks whose sizes come from a
 * dividers array. RandomizeChunks shuffles within chunks, GetColumnItems splits them into column
 * lists, and the call-list methods prefix each chunk with its header letter. ExtractSequences
 * turns a card into one key set per row, column and diagonal, and the IsBingoItemCollectionOK
 * overloads reject card sets where two different cards share a line with the same items. Further
 * helpers shrink fonts until text fits a cell, move text files into the items directory, and wrap
 * serialization of BingoFile.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BingoLogic
{
    public static class BingoUtil
    {
        #region Public variables
        /// <summary>
        /// Returned by GetGroupName for file names with no group prefix before a dot.
        /// </summary>
        public static string GeneralGroupName = "General";
        public static ApplicationStatus AppRegistrationMode = ApplicationStatus.Trial;
        /// <summary>
        /// Use this random object when items are randomized.
        /// <para>a new Guid's hash code -> new Random(int)</para>
        /// </summary>
        public static Random Random = new Random(Guid.NewGuid().GetHashCode());
        #endregion

        #region Public methods
        /// <summary>
        /// for currently running app - only
        /// </summary>
        public static void RecreateRandom()
        {
            // Seeded from a new Guid, so two calls in the same millisecond differ.
            Random = new Random(Guid.NewGuid().GetHashCode());
        }

        /// <summary>
        /// Returns the application's default settings instance typed as its base class.
        /// </summary>
        public static System.Configuration.ApplicationSettingsBase GetAppSettings()
        {
            return Properties.Settings.Default;
        }

        /// <summary>
        /// The getter runs the stored value through LMisc.ParsePath. The setter stores the raw
        /// value in memory only; it is written out when SaveDefaultSetttings calls Save.
        /// </summary>
        public static string BingoItemsDir
        {
            get
            {
                return KeyGenLogic.LMisc.ParsePath(Properties.Settings.Default.BingoItemsDir);
            }
            set { Properties.Settings.Default.BingoItemsDir = value; }
        }

        /// <summary>
        /// Same pattern as BingoItemsDir: parsed on read, raw on write, and persisted only by
        /// SaveDefaultSetttings.
        /// </summary>
        public static string TemplateDir
        {
            get
            {
                return KeyGenLogic.LMisc.ParsePath(Properties.Settings.Default.TemplateDir);
            }
            set { Properties.Settings.Default.TemplateDir = value; }
        }

        /// <summary>
        /// Does not throw. Any failure is logged, and both out values come back null with a result
        /// of false.
        /// </summary>
        public static bool TryGetSettingsPropertyByName(string pPropName, out System.Reflection.PropertyInfo pPropertyInfo, out object pSettingsObject)
        {
            pPropertyInfo = null;
            pSettingsObject = null;
            bool result = false;
            try
            {
                pSettingsObject = Properties.Settings.Default;
                result = SystemUtility.Misc.TryGetSettingsPropertyByName(pPropName, out pPropertyInfo, pSettingsObject);
            }
            catch (Exception ex)
            {
                result = false;
                pPropertyInfo = null;
                pSettingsObject = null;
                Logger.AppLogger.Instance.LogError("TryGetSettingsPropertyByName", ex);
            }
            return result;
        }

        public static void SaveDefaultSetttings()
        {
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Returns the enum's underlying number as the row count.
        /// </summary>
        public static int BoardSizeToNoOfRows(BoardSize pSize)
        {
            return (int)pSize;
        }

        /// <summary>
        /// Trims each entry, drops empty ones and removes duplicates case-insensitively by keying
        /// on the lower-cased text; the first spelling wins. For example, [" Cat", "cat ", "",
        /// "Dog"] becomes ["Cat", "Dog"]. Entries must not be null, since Trim is called on each.
        /// The dictionary values are never read; only its keys act as a set.
        /// </summary>
        public static List<string> CleanBingoItems(IEnumerable<string> pOriginalList)
        {
            List<string> result = new List<string>(50);
            string cleanedItem = null;

            System.Collections.Generic.Dictionary<string, string> tmpKeyLookup = new Dictionary<string, string>(50);
            foreach (string bingoItem in pOriginalList)
            {
                cleanedItem = bingoItem.Trim();
                if ((cleanedItem != String.Empty) && !tmpKeyLookup.ContainsKey(cleanedItem.ToLower()))
                {
                    tmpKeyLookup.Add(cleanedItem.ToLower(), "");
                    result.Add(cleanedItem);
                }

            }

            return result;
        }

        /// <summary>
        /// FileInfo.Name is the file name without its directory. The last four characters are cut
        /// off as an extension such as ".txt", so names shorter than four characters throw. The
        /// part before the first dot is the group: "Movies.Love.txt" gives "Movies". Both
        /// "Love.txt" and ".Love.txt" (dot at index 0) give GeneralGroupName.
        /// </summary>
        public static string GetGroupName(string pFileName)
        {
            string result = null;
            System.IO.FileInfo fi = new System.IO.FileInfo(pFileName);
            string tmpFn = fi.Name.Substring(0, fi.Name.Length - 4);
            int index = tmpFn.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (index > 0)
            {
                tmpFn = tmpFn.Substring(index + 1, tmpFn.Length - (index + 1));
            }
            index = tmpFn.IndexOf('.');
            if (index > 0)
            {
                result = tmpFn.Substring(0, index);
            }
            else
            {
                result = GeneralGroupName;
            }

            return result;
        }

        /// <summary>
        /// Trims the name like GetGroupName but returns what follows the first dot.
        /// "Movies.Love.txt" gives "Love", "A.B.C.txt" gives "B.C", and "Love.txt" gives "Love".
        /// </summary>
        public static string GetTemplateName(string pFileName)
        {
            string result = null;
            System.IO.FileInfo fi = new System.IO.FileInfo(pFileName);
            string tmpFn = fi.Name.Substring(0, fi.Name.Length - 4);
            int index = tmpFn.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (index > 0)
            {
                tmpFn = tmpFn.Substring(index + 1, tmpFn.Length - (index + 1));
            }
            index = tmpFn.IndexOf('.');
            if (index > 0)
            {
                result = tmpFn.Substring(index + 1, tmpFn.Length - (index + 1));
            }
            else
            {
                result = tmpFn;
            }

            return result;
        }

        /// <summary>
        /// Any int converts, including values that match no named BoardSize member.
        /// </summary>
        public static BoardSize BoardSizeToNoOfRows(int pSize)
        {
            return (BoardSize)pSize;
        }

        /// <summary>
        /// Randomizes the supplied array
        /// </summary>
        /// <typeparam name="T">type</typeparam>
        /// <param name="pArray">the array</param>
        public static void Randomize<T>(T[] pArray)
        {
            Randomize<T>(pArray, 0, pArray.Length);
        }

        /// <summary>
        /// Randomizes a part of the supplied array
        /// </summary>
        /// <typeparam name="T">type</typeparam>
        /// <param name="pArray">the array</param>
        /// <param name="pStart">start index</param>
        /// <param name="pCount">no of items</param>
        public static void Randomize<T>(T[] pArray, int pStart, int pCount)
        {
            // Ranges of zero or one element are left untouched, and no random numbers are used.
            if (pCount < 2)
            {
                return;
            }
            T tmp;
            int index, toSwapWithIndex;

            // Every position in [pStart, pStart + pCount) is swapped with a position drawn
            // uniformly from the same range, possibly itself. Elements therefore never leave the
            // range, and the range must lie inside the array.
            for (int i = pStart; i < pStart + pCount; i++)
            {
                index = i;
                toSwapWithIndex = Random.Next(pStart, pStart + pCount);

                tmp = pArray[index];
                pArray[index] = pArray[toSwapWithIndex];
                pArray[toSwapWithIndex] = tmp;
            }
        }

        /// <summary>
        /// Randomizes the array in even chunks size DIVIDERS
        /// </summary>
        /// <typeparam name="T">the type</typeparam>
        /// <param name="pArray">the array to process</param>
        /// <param name="pDividers">defines the randomization chunks</param>
        public static void RandomizeChunks<T>(T[] pArray, int[] pDividers)
        {
            // Null or empty input, or an empty dividers array, leaves the array unchanged.
            if ((pArray == null) || (pDividers == null) || (pArray.Length == 0))
            {
                return;
            }
            if (pDividers.Length == 0)
            {
                return;
            }
            int tmpDivider;
            int bottom = 0;
            // Chunks are consecutive and shuffled independently, so an item stays in its chunk.
            // For example, 40 items with dividers {8, 8, 8, 8, 8} shuffle positions 0-7, 8-15,
            // 16-23, 24-31 and 32-39 separately. The dividers must not add up to more than the
            // array length, or Randomize reads past its end.
            for (int i = 0; i < pDividers.Length; i++)
            {
                tmpDivider = pDividers[i];
                
                Randomize<T>(pArray, bottom, tmpDivider);

                bottom += tmpDivider;
            }

        }

        /// <summary>
        /// Returns a copy in which each item of chunk i is prefixed by header character i as "c :
        /// item"; the input list is not changed. For example, header "BINGO", dividers {2, 2} and
        /// items [a, b, c, d] give ["B : a", "B : b", "I : c", "I : d"]. Chunks beyond the header's
        /// length, or under a whitespace or control character, stay unprefixed. The Count check
        /// lets the dividers add up to more than the list holds.
        /// </summary>
        public static List<string> AttachItemCallData(List<string> pAllItems, int[] pDividers, string pHeader)
        {

            List<string> result = new List<string>(pAllItems);
            int tmpDivider;
            int bottom = 0;
            char[] chars = pHeader.ToCharArray();
            for (int i = 0; i < pDividers.Length; i++)
            {
                tmpDivider = pDividers[i];
                if (i < chars.Length)
                {
                    char c = chars[i];
                    if (!Char.IsWhiteSpace(c) && !Char.IsControl(c))
                    {
                        for (int j = bottom; (j < bottom + tmpDivider) && (j < result.Count); j++)
                        {
                            result[j] = String.Format("{0} : {1}", c, result[j]);
                        }
                    }
                }              

                bottom += tmpDivider;
            }
            return result;
        }

        /// <summary>
        /// Compares key sets only: the counts must match and every key of A must be in B. Values
        /// are ignored, so {a:0, b:1} equals {b:4, a:9}. Equal counts plus containment mean the two
        /// key sets are identical.
        /// </summary>
        public static bool AreEqualDictionaries<T, K>(Dictionary<T, K> pDicA, Dictionary<T, K> pDicB)
        {
            bool result = true;
            if (pDicA.Count != pDicB.Count)
            {
                return false;
            }

            foreach (KeyValuePair<T, K> pair in pDicA)
            {
                if (!pDicB.ContainsKey(pair.Key))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as any dictionary in pList has the same key set as pDic; an empty
        /// list gives false.
        /// </summary>
        public static bool HasEqualDictionaries<T, K>(List<Dictionary<T, K>> pList, Dictionary<T, K> pDic)
        {
            bool result = false;
            foreach (Dictionary<T, K> tmpDic in pList)
            {
                if (AreEqualDictionaries(tmpDic, pDic))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns each card into its lines, then compares every line of each card with all lines of
        /// every other card; the first shared key set returns false. The test is by reference, and
        /// each card's line list is a new object, so a card is never compared with itself. Each
        /// pair of cards is checked in both directions. No cards, or a single card, gives true.
        /// </summary>
        public static bool IsBingoItemCollectionOK(List<List<int>> pListOfItems, bool pHasMiddleItem, int pRows)
        {
            List<Dictionary<int, byte>> tmpSequencesList = null;
            List<List<Dictionary<int, byte>>> tmpCollList = new List<List<Dictionary<int, byte>>>();
            foreach (List<int> intList in pListOfItems)
            {
                tmpSequencesList = BingoUtil.ExtractSequences(intList, pHasMiddleItem, pRows);
                tmpCollList.Add(tmpSequencesList);
            }

            foreach (List<Dictionary<int, byte>> dicCollA in tmpCollList)
            {
                foreach (List<Dictionary<int, byte>> dicCollB in tmpCollList)
                {                    
                    if (dicCollA != dicCollB)
                    {
                        foreach (Dictionary<int, byte> subDicCollA in dicCollA)
                        {
                            if (BingoUtil.HasEqualDictionaries<int, byte>(dicCollB, subDicCollA))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// For an n x n card this builds 2n + 2 index lines: n rows, n columns and two diagonals,
        /// which is 12 for n = 5. Each line becomes a dictionary that maps the item in each cell to
        /// that cell's grid index, stored as a byte.
        /// </summary>
        public static List<Dictionary<int, byte>> ExtractSequences(List<int> pItems, bool pHasMiddleItem, int pRows)
        {
            List<Dictionary<int, byte>> sequences = new List<Dictionary<int, byte>>();
            Dictionary<int, byte> tmpDic;
            List<int[]> lookups = new List<int[]>(40);

            bool hasMiddleItem = pHasMiddleItem;
            int noOfRows = pRows;
            int noOfElements = noOfRows * noOfRows;
            // n*n/2 is the centre cell for odd n (12 for n = 5). For even n it is the first cell
            // of row n/2, for example cell 8 when n = 4.
            int middle = noOfElements / 2;

            
            int[] lookup;
            //HORIZONTAL
            for (int i = 0; i < noOfElements; i = i + noOfRows)
            {
                // Rows start every n cells: for n = 5 they are [0..4], [5..9] and so on.
                lookup = new int[noOfRows];
                for (int j = 0; j < noOfRows; j++)
                {
                    lookup[j] = i + j;
                }
                lookups.Add(lookup);
            }

            //VERTICAL
            for (int i = 0; i < noOfRows; i++)
            {
                // Columns step by n: for n = 5, column 1 is cells 1, 6, 11, 16 and 21.
                lookup = new int[noOfRows];
                for (int j = 0; j < noOfRows; j++)
                {
                    lookup[j] = i + (j * noOfRows);
                }
                lookups.Add(lookup);
            }

            //DIAGONAL - /
            lookup = new int[noOfRows];
            int u = 0;
            for (u = 0; u < noOfRows; u++)
            {
                // The "/" diagonal is (n - 1)(u + 1): for n = 5, cells 4, 8, 12, 16 and 20.
                lookup[u] = (noOfRows - 1) * (u + 1);
            }
            lookups.Add(lookup);
            //DIAGONAL - \
            lookup = new int[noOfRows];
            for (u = 0; u < noOfRows; u++)
            {
                // The "\" diagonal is u(n + 1): for n = 5, cells 0, 6, 12, 18 and 24.
                lookup[u] = (u * (noOfRows + 1));
            }
            lookups.Add(lookup);

            //AS SEQUENCES - NUMBER : INDEXINPUTSEQUENCE
            int index, elementIndex;
            int tmpElement;
            foreach (int[] lkup in lookups)
            {
                tmpDic = new Dictionary<int, byte>();
                for (elementIndex = 0; elementIndex < lkup.Length; elementIndex++)
                {
                    
                    //we don't go near the middle if it is set
                    tmpElement = lkup[elementIndex];
                    index = tmpElement;
                    // Without a middle item, pItems holds n*n - 1 entries. The centre cell is
                    // skipped and every later cell shifts down by one, so cell 13 reads
                    // pItems[12], and lines through the centre get n - 1 keys. With a middle item,
                    // pItems is indexed by cell directly.
                    if (hasMiddleItem || (tmpElement != middle))
                    {
                        if (!hasMiddleItem)
                        {
                            if (tmpElement > middle)
                            {
                                tmpElement--;
                            }
                        }
                         // The stored value keeps the unshifted cell number. A number repeated
                         // within one line makes Dictionary.Add throw, unlike in the string
                         // overload.
                         tmpDic.Add(pItems[tmpElement], (byte)index);
                    }

                }
                sequences.Add(tmpDic);
            }

            return sequences;
        }

        /// <summary>
        /// Loads each card into pBoard's live BingoItems list so the board's Rows and MiddleHasItem
        /// can be reused. The board's items are overwritten and end up holding the last card. It
        /// then runs the same every-card-against-every-other line check as the int overload.
        /// </summary>
        public static bool IsBingoItemCollectionOK(BingoBoard pBoard, List<List<string>> pListOfItems)
        {
            List<Dictionary<string, byte>> tmpSequencesList = null;
            List<List<Dictionary<string, byte>>> tmpCollList = new List<List<Dictionary<string, byte>>>();
            foreach (List<string> intList in pListOfItems)
            {
                pBoard.BingoItems.Clear();
                pBoard.BingoItems.AddRange(intList);
                tmpSequencesList = BingoUtil.ExtractSequences(pBoard);
                tmpCollList.Add(tmpSequencesList);
            }

            foreach (List<Dictionary<string, byte>> dicCollA in tmpCollList)
            {
                foreach (List<Dictionary<string, byte>> dicCollB in tmpCollList)
                {                   
                    if (dicCollA != dicCollB)
                    {
                        foreach (Dictionary<string, byte> subDicCollA in dicCollA)
                        {
                            if (BingoUtil.HasEqualDictionaries<string, byte>(dicCollB, subDicCollA))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates this two list for duplicate sequences in the items parameters. If so returns false.
        /// <para>Will only validate the locally added items for uniqueness</para>
        /// </summary>
        /// <param name="pBoard">Dummy board (contains setup)</param>
        /// <param name="pListOfGoodItems">good list to check against</param>
        /// <param name="pListOfNewItems">new items to check for duplicate sequences</param>
        /// <returns>true if new items are unique compared to good list of items</returns>
        public static bool IsBingoItemCollectionOK(BingoBoard pBoard, List<List<string>> pListOfGoodItems, List<List<string>> pListOfNewItems)
        {
            // This test reads the board's items before they are overwritten below, so a board with
            // no items skips all checks and returns true.
            if (pBoard.BingoItems.Count == 0)
            {
                return true;
            }
            // New cards are first checked among themselves, but only when there are at least two.
            if (pListOfNewItems.Count > 1)
            {
                if (!IsBingoItemCollectionOK(pBoard, pListOfNewItems))
                {
                    return false;
                }
            }

            List<Dictionary<string, byte>> tmpSequencesList = null;
            List<List<Dictionary<string, byte>>> tmpGoodCollList = new List<List<Dictionary<string, byte>>>();
            foreach (List<string> intList in pListOfGoodItems)
            {
                pBoard.BingoItems.Clear();
                pBoard.BingoItems.AddRange(intList);
                tmpSequencesList = BingoUtil.ExtractSequences(pBoard);
                tmpGoodCollList.Add(tmpSequencesList);
            }

            List<List<Dictionary<string, byte>>> tmpNewCollList = new List<List<Dictionary<string, byte>>>();
            foreach (List<string> intList in pListOfNewItems)
            {
                pBoard.BingoItems.Clear();
                pBoard.BingoItems.AddRange(intList);
                tmpSequencesList = BingoUtil.ExtractSequences(pBoard);
                tmpNewCollList.Add(tmpSequencesList);
            }

            //tmpGoodCollList vs tmpNewCollList
            foreach (List<Dictionary<string, byte>> dicCollA in tmpGoodCollList)
            {
                // Every good card is compared with every new card; good cards are not compared
                // with each other. The two collections are separate lists, so the reference test
                // always passes here.
                foreach (List<Dictionary<string, byte>> dicCollB in tmpNewCollList)
                {
                    if (dicCollA != dicCollB)
                    {
                        foreach (Dictionary<string, byte> subDicCollA in dicCollA)
                        {
                            if (BingoUtil.HasEqualDictionaries<string, byte>(dicCollB, subDicCollA))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds lines the same way as the int overload, but reads pBoard.BingoItems and uses only
        /// Rows, so the card is treated as square and Columns is ignored. The list must hold
        /// Rows*Rows items, or one fewer when MiddleHasItem is false.
        /// </summary>
        public static List<Dictionary<string, byte>> ExtractSequences(BingoBoard pBoard)
        {
            List<Dictionary<string, byte>> sequences = new List<Dictionary<string, byte>>();
            Dictionary<string, byte> tmpDic;
            List<int[]> lookups = new List<int[]>(40);

            bool hasMiddleItem = pBoard.MiddleHasItem;
            int noOfRows = pBoard.Rows;
            int noOfElements = noOfRows * noOfRows;
            int middle = noOfElements / 2;
            
            int[] lookup;
            //HORIZONTAL
            for (int i = 0; i < noOfElements; i = i + noOfRows)
            {
                lookup = new int[noOfRows];
                for (int j = 0; j < noOfRows; j++)
                {
                    lookup[j] = i + j;
                }
                lookups.Add(lookup);
            }

            //VERTICAL
            for (int i = 0; i < noOfRows; i++)
            {
                lookup = new int[noOfRows];
                for (int j = 0; j < noOfRows; j++)
                {
                    lookup[j] = i + (j * noOfRows);
                }
                lookups.Add(lookup);
            }

            //DIAGONAL - /
            lookup = new int[noOfRows];
            int u = 0;
            for (u = 0; u < noOfRows; u++)
            {
                lookup[u] = (noOfRows - 1) * (u + 1);
            }
            lookups.Add(lookup);
            //DIAGONAL - \
            lookup = new int[noOfRows];
            for (u = 0; u < noOfRows; u++)
            {
                lookup[u] = (u * (noOfRows + 1));
            }
            lookups.Add(lookup);

            //AS SEQUENCES - NUMBER : INDEXINPUTSEQUENCE
            int index, elementIndex;
            int tmpElement;
            string tmpText;
            foreach (int[] lkup in lookups)
            {
                tmpDic = new Dictionary<string, byte>();
                for (elementIndex = 0; elementIndex < lkup.Length; elementIndex++)
                {
                    //we don't go near the middle if it is set
                    tmpElement = lkup[elementIndex];
                    index = tmpElement;
                    if (hasMiddleItem || (tmpElement != middle))
                    {
                        if (!hasMiddleItem)
                        {
                            if (tmpElement > middle)
                            {
                                tmpElement--;
                            }
                        }
                        tmpText = pBoard.BingoItems[tmpElement];
                        // A text repeated within one line keeps its first cell index instead of
                        // throwing, so that line has fewer keys.
                        if (!tmpDic.ContainsKey(tmpText))
                        {
                            tmpDic.Add(tmpText, (byte)index);
                        }
                    }

                }
                sequences.Add(tmpDic);
            }

            return sequences;
        }
        #endregion

        #region Use this for Image.DrawString calls lations (auto size graphics adjustments to text in drawing rect)
        /// <summary>
        /// Fonting calulation function - tries to fit either split/nonsplit and returns the best one
        /// </summary>
        /// <param name="pGraphics">gr</param>
        /// <param name="pText">text</param>
        /// <param name="pRect">boundaries to calulate fitting font for</param>
        /// <param name="pOriginalFont">font to start with</param>
        /// <returns>none null font</returns>
        public static System.Drawing.Font FitFontForText(System.Drawing.Graphics pGraphics, ref string pText, System.Drawing.RectangleF pRect, System.Drawing.Font pOriginalFont)
        {
            // Tries the text both with and without line splitting and keeps whichever gives the
            // larger font; a tie keeps the unsplit form. The chosen layout is written back through
            // pText. The losing font is disposed unless it is pOriginalFont. The caller owns the
            // returned font whenever it differs from pOriginalFont.
            string tmpOrgFontTxt1 = pText;
            string tmpOrgFontTxt2 = pText;
            string[] tmpSplitList = tmpOrgFontTxt1.Split(new char[] { ' ' });

            int index = tmpSplitList.Length;
            //T-R-A-N-S-P-O-R-T-A-T-I-O-N 
            if ((index == 1) && (pText.Length > 7))
            {
                // A single word longer than seven characters is cut in half with a hyphen and a
                // line break. For example, "TRANSPORTATION" (14 characters) becomes "TRANSPO-"
                // over "RTATION". Text with several words goes to the split attempt unchanged and
                // is split there at spaces.
                index = tmpOrgFontTxt1.Length;
                index = index / 2;
                tmpOrgFontTxt1 = String.Format("{0}-{1}{2}", tmpOrgFontTxt1.Substring(0, index), Environment.NewLine, tmpOrgFontTxt1.Substring(index, tmpOrgFontTxt1.Length - index));
            }

            System.Drawing.Font tmpSplit = FitFontForText(pGraphics, ref tmpOrgFontTxt1, pRect, pOriginalFont, true);
            System.Drawing.Font tmpNonSplit = FitFontForText(pGraphics, ref tmpOrgFontTxt2, pRect, pOriginalFont, false);
            if (tmpSplit.Size > tmpNonSplit.Size)
            {
                pText = tmpOrgFontTxt1;
                if (tmpNonSplit != pOriginalFont) tmpNonSplit.Dispose();
                return tmpSplit;
            }
            else
            {
                pText = tmpOrgFontTxt2;
                if (tmpSplit != pOriginalFont) tmpSplit.Dispose();
                return tmpNonSplit;
            }            
        }

        /// <summary>
        /// Fonting calulation function - attempst to do auto-wordwrapping of text (2 lines)
        /// </summary>
        /// <param name="pGraphics">gr</param>
        /// <param name="pText">text</param>
        /// <param name="pRect">boundaries to calulate fitting font for</param>
        /// <param name="pOriginalFont">font to start with</param>
        /// <param name="pUseSplit">use manual text split or not</param>
        /// <returns>none null font</returns>
        public static System.Drawing.Font FitFontForText(System.Drawing.Graphics pGraphics, ref string pText, System.Drawing.RectangleF pRect, System.Drawing.Font pOriginalFont, bool pUseSplit)
        {
            string tmpOrgText = pText;
            string tmpOrgFontTxt = pText;

            string[] tmpSplitList = tmpOrgFontTxt.Split(new char[] { ' ' });
                
            int noOfSPlits = tmpSplitList.Length;
            // First fits the text as given. Splitting is tried only if that fit had to shrink
            // below the original size and the text has at least two space-separated words.
            System.Drawing.Font resultSize = FitFontForTextInternal(pGraphics, ref pText, pRect, pOriginalFont);
            //did we exceed the height at once. try with split of lines for 2 OR 3 lines
            if (pUseSplit)
            {
                if (resultSize.Size < pOriginalFont.Size)
                {
                    if (noOfSPlits > 1)
                    {
                        tmpSplitList = tmpOrgFontTxt.Split(new char[] { ' ' });
                        StringBuilder tmpSb = new StringBuilder();
                        // The second attempt puts the first word on its own line and the rest on a
                        // second line, e.g. "office meeting room" becomes "office" / "meeting
                        // room".
                        tmpSb.AppendLine(tmpSplitList[0]);
                        for (int i = 1; i < tmpSplitList.Length; i++)
                        {
                            tmpSb.Append(tmpSplitList[i] + " ");
                        }
                        pText = tmpSb.ToString().Trim();
                        // Each discarded font is disposed unless it is the caller's original.
                        if (resultSize != pOriginalFont) resultSize.Dispose();
                        resultSize = FitFontForTextInternal(pGraphics, ref pText, pRect, pOriginalFont);
                        if (resultSize.Size < pOriginalFont.Size)
                        {
                            if (noOfSPlits > 2)
                            {
                                // The third attempt, for three or more words, gives the first two
                                // words a line each and puts the rest on a third line. The font
                                // from the last attempt made is what gets returned.
                                tmpSplitList = tmpOrgText.Split(new char[] { ' ' });
                                tmpSb = new StringBuilder();
                                tmpSb.AppendLine(tmpSplitList[0]);
                                tmpSb.AppendLine(tmpSplitList[1]);
                                for (int i = 2; i < tmpSplitList.Length; i++)
                                {
                                    tmpSb.Append(tmpSplitList[i] + " ");
                                }
                                pText = tmpSb.ToString().Trim();
                                if (resultSize != pOriginalFont) resultSize.Dispose();
                                resultSize = FitFontForTextInternal(pGraphics, ref pText, pRect, pOriginalFont);

                            }
                        }
                    }
                }
            }
            return resultSize;
        }

        private static System.Drawing.Font FitFontForTextInternal(System.Drawing.Graphics pGraphics, ref string pText, System.Drawing.RectangleF pRect, System.Drawing.Font pOriginalFont)
        {
            // Returns pOriginalFont itself when the text already fits. pText is measured here but
            // not changed.
            System.Drawing.Font tmpFont = pOriginalFont;
            try
            {
                float size = tmpFont.Size;
                string[] tmpStrings = pText.Split(new char[] { ' ' });
                
                System.Drawing.SizeF strSize = pGraphics.MeasureString(pText, tmpFont);
                // Shrinks in 0.5 steps while the measured text is wider or taller than 96% of the
                // rectangle, so a 12-point font goes 11.5, 11, 10.5 and so on, never below 0.1.
                // Each replaced intermediate font is disposed, but pOriginalFont never is.
                while ((size > 0.1) && ((strSize.Width > (pRect.Width * 0.96)) || (strSize.Height > (pRect.Height * 0.96))))
                {
                    // Each step creates a new Font and disposes the one it replaces.
                    size = tmpFont.Size - 0.5f;
                    if (size < 0.1)
                    {
                        size = 0.1f;
                    }
                    System.Drawing.Font tmpOldFont = tmpFont;
                    tmpFont = CopyFont(tmpFont, size);
                    if (tmpOldFont != pOriginalFont) tmpOldFont.Dispose();
                    strSize = pGraphics.MeasureString(pText, tmpFont);
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is written to the console and the font reached so far
                // is returned.
                System.Console.WriteLine("Font sizing failed: {0}", ex.Message);
            }
            return tmpFont;            
        }

        /// <summary>
        /// Copies the font supplied adjusted scaled
        /// </summary>
        /// <param name="textFont">font to copy and resize</param>
        /// <param name="fontSize">new font size</param>
        /// <returns>the new font</returns>
        public static System.Drawing.Font CopyFont(System.Drawing.Font textFont, float fontSize)
        {
            // Returns a new Font with the same family, style, unit, character set and vertical
            // flag at the new size; the caller must dispose it.
            return new System.Drawing.Font(textFont.FontFamily, fontSize, textFont.Style, textFont.Unit, textFont.GdiCharSet, textFont.GdiVerticalFont);
        }
        #endregion

        #region Use to move new templates to local disk and create them in TemplateSelectorDialog
        /// <summary>
        /// Creates the template and items directories if they are missing, logging any failure
        /// without stopping. It then passes pPath and the template directory to
        /// SystemUtility.Misc.Extract and moves every returned path ending in "txt" into the items
        /// directory. Returns false if any move or the whole process fails; a failed move does not
        /// stop the others.
        /// </summary>
        public static bool UpdateTemplates(string pPath)
        {
            bool result = true;

            try
            {
                string tmpTemplateDir = BingoUtil.TemplateDir;                
                string tmpBingoItemsDir = BingoUtil.BingoItemsDir;

                //1. create any needed dir
                if (!System.IO.Directory.Exists(tmpTemplateDir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(tmpTemplateDir);
                    }
                    catch (Exception ex)
                    {
                        Logger.AppLogger.Instance.LogError("UpdateTemplates", "CreateDirectory - templateDir failed", ex);
                    }
                }
                if (!System.IO.Directory.Exists(tmpBingoItemsDir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(tmpBingoItemsDir);
                    }
                    catch (Exception ex)
                    {
                        Logger.AppLogger.Instance.LogError("UpdateTemplates", "CreateDirectory - bingoItemsDir failed", ex);
                    }
                }

                //2. find source template and bingoitem dirs
                List<string> DirList = SystemUtility.Misc.Extract(pPath, tmpTemplateDir);

                string tmpDest;
                System.IO.FileInfo fi;
                foreach (string f in DirList)
                {
                    // The suffix test is case-sensitive and includes no dot, so "x.TXT" is not
                    // moved while a name like "notestxt" is. Other paths stay where Extract left
                    // them.
                    if (f.EndsWith("txt"))
                    {
                        try
                        {
                            fi = new System.IO.FileInfo(f);
                            tmpDest = System.IO.Path.Combine(tmpBingoItemsDir, fi.Name);
                            // Any existing file with the same name is deleted first, since
                            // File.Move throws when the destination exists.
                            if (System.IO.File.Exists(tmpDest))
                            {
                                System.IO.File.Delete(tmpDest);
                            }
                            System.IO.File.Move(f, tmpDest);

                        }
                        catch (Exception ex2)
                        {
                            result = false;
                            Logger.AppLogger.Instance.LogError("UpdateTemplates", "Move failed", ex2);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                result = false;
                Logger.AppLogger.Instance.LogError("UpdateTemplates", "failed", ex);
            }

            return result;
        }
        #endregion

        #region Serialize a BingoFile

        public static void _SerializeBingo(string pPath, BingoFile pBingoFile)
        {
            // Any existing file is deleted before writing, so if Serialize then throws, the old
            // file is gone.
            if (System.IO.File.Exists(pPath))
            {
                System.IO.File.Delete(pPath);
            }
            SystemUtility.Misc.Serialize(pPath, pBingoFile);          
        }

        /// <summary>
        /// Returns null when the file is missing, or when reading it or casting it to BingoFile
        /// throws.
        /// </summary>
        public static BingoFile _DeserializeBingo(string pPath)
        {
            BingoFile result = null;

            try
            {
                if (System.IO.File.Exists(pPath))
                {
                    result = (BingoFile)SystemUtility.Misc.Deserialize(pPath);
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        #endregion

        #region Specific methods for this app

        
        /// <summary>
        /// Splits pItems into chunks with GetColumnItems, prefixes each item as "c:item" with its
        /// chunk's header character, and joins the chunks in order. The header is padded with
        /// spaces or cut to Columns characters, and a space means no prefix; for example, header
        /// "BI" on a 3-column board prefixes only the first two chunks. Items beyond the dividers'
        /// total are dropped, and pItems itself is not changed. There must be no more dividers than
        /// columns.
        /// </summary>
        public static List<string> GetBINGOCallListItems(BingoBoard pBingo, List<string> pItems, int[] pBINGODividers)
        {
            List<string> result = new List<string>(pItems.Count);

            char[] arTxtHeader = new char[pBingo.Columns];
            string header = (String.IsNullOrEmpty(pBingo.HeaderText) ? "" : pBingo.HeaderText);
            bool useBINGOStyle = pBingo.Properties.UseBINGOStyle;
            for (int j = 0; j < arTxtHeader.Length; j++)
            {
                arTxtHeader[j] = (j < header.Length) ? header[j] : ' ';
            }

            string[] allItems = pItems.ToArray();
            List<string>[] bingoCallList = GetColumnItems(allItems, pBINGODividers);

            int headerIndex = 0;
            //working with the list of generated items in chunks of array sizes (columns)
            foreach (List<string> columnItems in bingoCallList)
            {
                for (int i = 0; i < columnItems.Count; i++)
                {
                    if (!Char.IsWhiteSpace(arTxtHeader[headerIndex]))
                    {
                        columnItems[i] = String.Format("{0}:{1}", arTxtHeader[headerIndex], columnItems[i]);
                    }
                    
                }
                result.AddRange(columnItems);   
                headerIndex++;
            }

            return result;
        }

        /// <summary>
        /// Returns one list per divider, each taking the next divider-count items. Once the items
        /// run out, later lists are short or empty but never null. For example, 10 items with {4,
        /// 4, 4} give lists of 4, 4 and 2. Null or empty dividers give an empty array, and items
        /// past the dividers' total are left out.
        /// </summary>
        public static List<string>[] GetColumnItems(string[] pAllItems, int[] pBINGODividers)
        {
            int tmpNoOfConsecItems;

            if ((pBINGODividers == null) || (pBINGODividers.Length == 0))
            {
                return new List<string>[0];
            }

            List<string>[] tmpBingoCallList = new List<string>[pBINGODividers.Length];
            int tmpBingoCallListIndex = 0;

            List<string> tmpListOfItemsPrTrkColumn;

            int index = 0;
            for (int i = 0; i < pBINGODividers.Length; i++)
            {
                tmpNoOfConsecItems = pBINGODividers[i];
                tmpListOfItemsPrTrkColumn = new List<string>(tmpNoOfConsecItems);
                for (int j = 0; (j < tmpNoOfConsecItems) && (index < pAllItems.Length); index++, j++)
                {

                    tmpListOfItemsPrTrkColumn.Add(pAllItems[index]);
                }
                tmpBingoCallList[tmpBingoCallListIndex] = tmpListOfItemsPrTrkColumn;
                tmpBingoCallListIndex++;
            }

            return tmpBingoCallList;
        }

        /// <summary>
        /// use this to recalculate the BINGODividers
        /// </summary>
        /// <param name="pBingo">the board</param>
        /// <param name="pItems">items to calculate with</param>
        public static void RecalcAndSpreadDividers(BingoBoard pBingo, List<string> pItems)
        {
            //recalculate the dividers and distribute the entire lot onto the individual columns
            pBingo.Properties.BingoDividers = new int[pBingo.Rows];
            // Every column gets Count / Rows items, and the last one also takes the remainder, so
            // 42 items on 5 rows give {8, 8, 8, 8, 10}. The array has Rows entries, and Rows must
            // be greater than zero. The new array replaces the one on the board's shared
            // properties.
            int mod = pItems.Count % pBingo.Rows;

            for (int i = 0; i < pBingo.Properties.BingoDividers.Length; i++)
            {
                if (i != pBingo.Properties.BingoDividers.Length - 1)
                {
                    pBingo.Properties.BingoDividers[i] = pItems.Count / pBingo.Rows;
                }
                else
                {
                    pBingo.Properties.BingoDividers[i] = (pItems.Count / pBingo.Rows) + mod;
                }
            }
        }
        #endregion
    }
}
