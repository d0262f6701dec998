/*
 * Loads one word-list text file into a read-only object that holds its full path, a category from
 * BingoUtil.GetGroupName, a display name built from the file name, and the whole file text.
 * FromFile builds it and returns null when the file does not exist.
 */
using System;
using System.IO;
using System.Text;

namespace BingoLogic.BingoTemplates
{
    [Serializable]
    public class BingoWordList
    {
        private readonly String mPath;
        private readonly String mCategory;
        private readonly String mName;
        private readonly String mItems;

        /// <summary>
        /// The display name drops a trailing ".txt" and then everything up to the first dot, so
        /// "Animals.Farm.txt" becomes "Farm". The category is worked out from the full file name,
        /// including the extension.
        /// </summary>
        public static BingoWordList FromFile(String pPath)
        {
            BingoWordList wWordList;
            if (File.Exists(pPath))
            {
                var wFileInfo = new FileInfo(pPath);
                var wName = wFileInfo.Name;
                if (wName.EndsWith(".txt"))
                {
                    wName = wName.Substring(0, wName.Length - 4);
                }
                var wIndex = wName.IndexOf('.');
                if (wIndex > 0)
                {
                    wName = wName.Substring(wIndex + 1);
                }
                var wCategory = BingoUtil.GetGroupName(wFileInfo.Name);
                var wLists = File.ReadAllText(wFileInfo.FullName);
                wWordList = new BingoWordList(wFileInfo.FullName, wCategory, wName, wLists);
            }
            else
            {
                wWordList = null;
            }
            return wWordList;
        }

        protected BingoWordList(String pPath, String pCategory, String pName, String pItems)
        {
            mCategory = pCategory;
            mName = pName;
            mItems = pItems;
            mPath = pPath;
        }

        public String Category
        {
            get
            {
                return mCategory;
            }
        }

        public String Name
        {
            get
            {
                return mName;
            }
        }

        public String Items
        {
            get
            {
                return mItems;
            }
        }

        public String Path
        {
            get
            {
                return mPath;
            }
        }

        /// <summary>
        /// Splits on '\n' into at most five parts and needs all five, so there must be at least
        /// four newlines. The first four parts are trimmed, which also removes '\r', and joined
        /// with commas; for example, "a\r\nb\r\nc\r\nd\r\ne" gives "a, b, c, d". Text with fewer
        /// lines gives an empty string.
        /// </summary>
        public String SampleItems
        {
            get
            {
                if (Items != null)
                {
                    var wlist = Items.Split(new char[] { '\n' }, 5);
                    if (wlist.Length > 4)
                    {
                        var wSb = new StringBuilder();
                        wSb.AppendFormat("{0}, ", wlist[0].Trim());
                        wSb.AppendFormat("{0}, ", wlist[1].Trim());
                        wSb.AppendFormat("{0}, ", wlist[2].Trim());
                        wSb.AppendFormat("{0}", wlist[3].Trim());
                        return wSb.ToString();
                    }
                }
                return String.Empty;
            }
        }
    }
}
