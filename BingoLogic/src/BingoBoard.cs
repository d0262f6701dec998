/*
 * Holds a bingo card's layout settings and item list, and renders the card to a bitmap. The board
 * keeps a reference to one BingoProps object. Rows, Columns, HeaderText and the middle-cell
 * properties read and write straight through to that object, so anyone else holding it sees the
 * same changes. Create and SetFast take a caller's BingoProps and item list by reference and do
 * not copy them. BingoItems hands out the live list, which BingoUtil's validation methods clear
 * and refill. Drawing is handed to BingoDraw, which receives this board in DoDraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;

namespace BingoLogic
{
    [Serializable()]
    public class BingoBoard : SystemUtility.SysObject
    {
        public static BingoBoard Create(BingoFile pFile)
        {
            return Create(pFile.BingoProps, pFile.Items);
        }

        /// <summary>
        /// Starts from the parameterless constructor's default 5 x 5 "BINGO" properties, then
        /// replaces both fields, so those defaults are discarded.
        /// </summary>
        public static BingoBoard Create(BingoProps pProperties, List<string> pBingoItems)
        {
            BingoBoard newBingoBoard = new BingoBoard();
            newBingoBoard.mProperties = pProperties;
            newBingoBoard.mBingoItems = pBingoItems;

            return newBingoBoard;
        }

        private BingoProps mProperties = null;
        private List<string> mBingoItems = new List<string>();

        public BingoBoard() : this(5, 5, "BINGO", null)
        {
        }

        /// <summary>
        /// Each board built this way gets its own new BingoProps. The items are copied into the
        /// board's own list, and a null sequence leaves that list empty.
        /// </summary>
        public BingoBoard(int pRows, int pColumns, string pHeaderText, IEnumerable<string> pBingoItems)
        {
            mProperties = new BingoProps(pRows, pColumns, pHeaderText);

            if (pBingoItems != null)
            {
                mBingoItems.AddRange(pBingoItems);
            }
        }

        public BingoProps Properties
        {
            get { return mProperties; }
        }

        //This is to get as little off topic items so that the game has at least some sense. 
        //e.g. I think it's foolish to play a BINGO game called Love actually
        //     if there are thinks likes: windows, pc programming, office allocation, meeting allocation
        public int MinNumberOfItemsForBINGOStyle
        {
            // Rows + 3 items for each column. For 5 x 5: 5*5 + 5*3 = 40 items.
            get { return mProperties.Rows * mProperties.Columns + mProperties.Columns * 3; }
        }

        public int Rows
        {
            get { return mProperties.Rows; }
            set { mProperties.Rows = value; }
        }

        public int Columns
        {
            get { return mProperties.Columns; }
            set { mProperties.Columns = value; }
        }

        public string HeaderText
        {
            get { return mProperties.HeaderText; }
            set { mProperties.HeaderText = value; }
        }

        public List<string> BingoItems
        {
            get { return mBingoItems; }
        }

        public bool MiddleHasItem
        {
            get { return mProperties.MiddleHasItem; }
            set { mProperties.MiddleHasItem = value; }
        }

        public string MiddleText
        {
            get { return mProperties.MiddleText; }
            set { mProperties.MiddleText = value; }
        }

        public System.Drawing.Image MiddleImage
        {
            get { return mProperties.MiddleImage; }
            set { mProperties.MiddleImage = value; }
        }

        /// <summary>
        /// Clears the list only when every entry equals String.Empty. An empty list also ends with
        /// isEmpty true, and Clear then has nothing to remove. A null entry is not equal to
        /// String.Empty, so it counts as content and prevents the clear. For example, ["", ""] is
        /// cleared and ["", "x"] is kept.
        /// </summary>
        public void ClearItemsIfAllAreEmpty()
        {
            bool isEmpty = true;

            foreach (string item in BingoItems)
            {
                isEmpty = (item == String.Empty);
                if (!isEmpty)
                {
                    break;
                }
            }

            if (isEmpty)
            {
                this.BingoItems.Clear();
            }
        }

        public void SetFast(BingoFile pFile)
        {
            SetFast(pFile.BingoProps, pFile.Items);
        }

        /// <summary>
        /// Swaps in both references without copying, so later edits through this board change the
        /// caller's objects.
        /// </summary>
        public void SetFast(BingoProps pProperties, List<string> pBingoItems)
        { 
            this.mProperties = pProperties;
            this.mBingoItems = pBingoItems;
        }

        /// <summary>
        /// The caller's rectangle position is dropped here. The overload below then sets
        /// ClientRectangle again before drawing.
        /// </summary>
        public Image CreateImage(Rectangle pRect, string pNoItemText, bool pDrawWaterMarks, int pDpi)
        {
            BingoDraw bd = new BingoDraw(pNoItemText);
            {
                Rectangle r = pRect;
                //sets rect for small size images
                r.X = 0;
                r.Y = 0;
                bd.ClientRectangle = r;
                bd.DrawWaterMarks = pDrawWaterMarks;
            }

            return CreateImage(bd, pRect, pDpi);
        }

        public Image CreateImage(BingoDraw pBingoDraw, Rectangle pRect, int pDpi)
        {
            // The bitmap is sized to the full rectangle and returned to the caller, who must
            // dispose it. The using block releases the Graphics before the return.
            Bitmap bmp = new Bitmap(pRect.Width, pRect.Height, PixelFormat.Format32bppArgb);
            bmp.SetResolution(pDpi, pDpi);
            
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle r = pRect;
                //sets rect for small size images
                r.Height = pRect.Height - 4;
                r.Width = pRect.Width - 4;
                r.X = 0;
                r.Y = 0;

                pBingoDraw.ClientRectangle = r;
                pBingoDraw.DoDraw(g, this);
            }

            return bmp;
        }
    }

}
