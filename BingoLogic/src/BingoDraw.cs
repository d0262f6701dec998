/*
 * Paints a bingo board into ClientRectangle on a supplied Graphics. DoDraw first recomputes
 * mCellSize. It then paints the background, which is either an image or the back colour plus a
 * header band. Grid lines, one header letter per column and the items cell by cell follow, with an
 * optional translucent watermark last. The layout treats the board as Rows + 1 rows, with row 0 as
 * the header, and GetRectForGrid gives every painting step its cell rectangles. ClientRectangle
 * must be set before DoDraw because every size comes from it; a null board draws only a centred
 * message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SystemUtility;

namespace BingoLogic
{
    public class BingoDraw
    {
        #region Properties
        /// <summary>
        /// Static, so every instance shares it. DoDrawWaterMarks passes it by ref to
        /// FitFontForText, so any text that call writes back is kept for all later draws.
        /// </summary>
        public static string WaterMarksText = "cardprint.example - TRIAL\r\ncardprint.example - TRIAL";
        public Rectangle ClientRectangle
        {
            get { return mClientRectangle; }
            set { mClientRectangle = value; }
        }
        #endregion

        #region Members
        Rectangle mClientRectangle;
        /// <summary>
        /// Placeholder text drawn in cells that have no entry left in BingoItems.
        /// </summary>
        string mBingoNoItem;
        /// <summary>
        /// Filled by CalcColumnWidthAndRowHeight and read only by GridToClient; GetRectForGrid
        /// works out its own sizes and does not use it.
        /// </summary>
        CellSize mCellSize = new CellSize();
        bool mDrawWaterMarks;
        #endregion

        #region Construction
        public BingoDraw(string pBingoNoItem)
        {
            mBingoNoItem = pBingoNoItem;
        }
        #endregion

        #region Public Methods
        public void DoDraw(Graphics pGraphics, BingoBoard pBingo)
        {
            // Runs before any painting and also accepts a null board, which gets fixed 20 by 20
            // cells.
            CalcColumnWidthAndRowHeight(pBingo);
            if (pBingo != null && pBingo.Properties.BackgroundImage != null)
            {
                // The caller's quality settings are saved here and restored after the image is
                // drawn, so the high-quality modes affect only the background.
                var oSmooth = pGraphics.SmoothingMode;
                var oCompos = pGraphics.CompositingQuality;
                var oInterp = pGraphics.InterpolationMode;
                pGraphics.SmoothingMode = SmoothingMode.HighQuality;
                pGraphics.CompositingQuality = CompositingQuality.HighQuality;
                pGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                pGraphics.DrawImage(pBingo.Properties.BackgroundImage, mClientRectangle);
                pGraphics.SmoothingMode = oSmooth;
                pGraphics.CompositingQuality = oCompos;
                pGraphics.InterpolationMode = oInterp;
            }
            else if (pBingo != null)
            {
                pGraphics.Clear(pBingo.Properties.BackColor);
                using (Brush oHeaderBrushBG = new SolidBrush(pBingo.Properties.HeaderBackColor))
                {
                    RectangleF oRect = GetRectForGrid(0, 0, pBingo);
                    RectangleF oRect2 = GetRectForGrid(pBingo.Columns, 0, pBingo);

                    // The band starts at cell (0,0) and stops just short of where a cell
                    // (Columns,0) would begin, so it covers every header cell. It is pushed one
                    // pixel up and left to reach under the border.
                    pGraphics.FillRectangle(oHeaderBrushBG, oRect.X - 1f, oRect.Y - 1f, oRect2.Left - oRect.X - 1f, oRect.Height + 1f);
                }
            }
            else
            {
                pGraphics.Clear(Color.White);
            }
            // The grid, header and items paint over the background, and the watermark comes last
            // so it sits on top of everything.
            if (pBingo != null)
            {
                if (pBingo.Properties.BackgroundImage != null)
                    pGraphics.DrawImage(pBingo.Properties.BackgroundImage, mClientRectangle);
                if (pBingo.Properties.DrawGrid)
                    DoDrawGrid(pGraphics, pBingo);
                DoDrawHeader(pGraphics, pBingo);
                DoDrawItems(pGraphics, pBingo);
                if (DrawWaterMarks)
                    DoDrawWaterMarks(pGraphics, pBingo);
            }
            else
            {
                using (Brush oMessageBrush = new SolidBrush(Color.Black))
                {
                    Font oDrawFont = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(177)));
                    string oMessageText = "No Bingo Board";
                    StringFormat oMessageFormat = StringFormat.GenericDefault;
                    oMessageFormat.Alignment = StringAlignment.Center;
                    oMessageFormat.LineAlignment = StringAlignment.Center;
                    pGraphics.DrawString(oMessageText, oDrawFont, oMessageBrush, mClientRectangle, oMessageFormat);
                    oDrawFont.Dispose();
                }
            }
        }
        #endregion

        #region Protected Methods
        public bool DrawWaterMarks { get => mDrawWaterMarks; set => mDrawWaterMarks = value; }
        /// <summary>
        /// Returns the inner rectangle of cell (pX, pY), where pY 0 is the header row. The space
        /// left after one GridWidth is split into Columns widths and Rows + 1 heights. Each cell
        /// then shrinks by GridWidth and is offset by one GridWidth plus one pixel. Example: a 502
        /// by 602 rectangle at 0,0 with GridWidth 2 and a 5 by 5 board gives 98 by 98 cells on a
        /// 100-pixel pitch, so cell (1,0) starts at (103, 3).
        /// </summary>
        protected RectangleF GetRectForGrid(int pX, int pY, BingoBoard pBingo)
        {
            float aStartSpaceW = mClientRectangle.Width;
            aStartSpaceW -= pBingo.Properties.GridWidth;
            float aStartSpaceH = mClientRectangle.Height;
            aStartSpaceH -= pBingo.Properties.GridWidth;
            float aCellW = aStartSpaceW / pBingo.Columns;
            aCellW -= pBingo.Properties.GridWidth;
            float aCellH = aStartSpaceH / (pBingo.Rows + 1);
            aCellH -= pBingo.Properties.GridWidth;

            RectangleF aR = new RectangleF(mClientRectangle.X + pBingo.Properties.GridWidth + (pX * (aCellW + pBingo.Properties.GridWidth)) + 1, mClientRectangle.Y + pBingo.Properties.GridWidth + (pY * (aCellH + pBingo.Properties.GridWidth)) + 1, aCellW, aCellH);
            return aR;
        }
        /// <summary>
        /// Draws the outer border inset by one pixel, then Columns vertical lines and Rows + 1
        /// horizontal lines. The lines sit at multiples of the cell pitch, with no GridWidth
        /// subtracted, so they land near the gaps between GetRectForGrid's cells and the last of
        /// each set lands near the far edge. In the 502 by 602 example, vertical lines fall at x
        /// 102, 201, 301, 401 and 501.
        /// </summary>
        protected void DoDrawGrid(Graphics pGraphics, BingoBoard pBingo)
        {
            using (Pen oPen = new Pen(pBingo.Properties.GridColor, pBingo.Properties.GridWidth))
            {
                Rectangle oRect = mClientRectangle;
                oRect.Width -= 2;
                oRect.Height -= 2;
                oRect.X += 1;
                oRect.Y += 1;
                pGraphics.DrawRectangle(oPen, oRect);

                float aStartSpaceW = mClientRectangle.Width;
                aStartSpaceW -= pBingo.Properties.GridWidth;
                float aStartSpaceH = mClientRectangle.Height;
                aStartSpaceH -= pBingo.Properties.GridWidth;
                float aCellW = aStartSpaceW / pBingo.Columns;
                float aCellH = aStartSpaceH / (pBingo.Rows + 1);
                float aX;
                float aY;
                float aXX;
                float aYY = oRect.Y;
                float aYYY = oRect.Y + mClientRectangle.Height;
                for (int i = 0; i < pBingo.Columns; i++)
                {
                    aXX = oRect.X + (i + 1) * aCellW;
                    if (i == 0)
                        aXX++;
                    aX = aXX;
                    pGraphics.DrawLine(oPen, aX, aYY, aXX, aYYY - 1);
                }

                aX = mClientRectangle.X;
                aXX = mClientRectangle.X + mClientRectangle.Width;
                for (int j = 0; j < pBingo.Rows + 1; j++)
                {
                    aYY = oRect.Y + (j + 1) * aCellH;
                    aYYY = aYY;
                    pGraphics.DrawLine(oPen, aX, aYY, aXX, aYYY);
                }
            }
        }
        /// <summary>
        /// Draws HeaderText one character per column in row 0, fitting each character separately
        /// into its cell. Extra characters are ignored, and a shorter text leaves the trailing
        /// header cells blank; "BINGO" on a 4-column board shows B, I, N, G.
        /// </summary>
        protected void DoDrawHeader(Graphics pGraphics, BingoBoard pBingo)
        {
            char[] aLetters = pBingo.HeaderText.ToCharArray();
            bool aReverseLettersHead = false;
            if (aReverseLettersHead)
            {
                List<char> aL2 = new List<char>(aLetters);
                aL2.Reverse();
                aLetters = aL2.ToArray();
            }
            RectangleF aTmpRect;
            StringFormat oFormatHeader = StringFormat.GenericDefault;
            oFormatHeader.Alignment = StringAlignment.Center;
            oFormatHeader.LineAlignment = StringAlignment.Center;
            Font drawFontOneLetter;
            string oLetter;
            using (Brush oTextBrush = new SolidBrush(pBingo.Properties.HeaderForeColor))
            {
                for (int i = 0; i < pBingo.Columns && i < aLetters.Length; i++)
                {
                    aTmpRect = GetRectForGrid(i, 0, pBingo);
                    oLetter = aLetters[i].ToString();
                    drawFontOneLetter = BingoUtil.FitFontForText(pGraphics, ref oLetter, aTmpRect, pBingo.Properties.HeaderFont);
                    pGraphics.DrawString(oLetter, drawFontOneLetter, oTextBrush, aTmpRect, oFormatHeader);
                }
            }
        }
        /// <summary>
        /// Fits WaterMarksText to the whole ClientRectangle using the header font. It is drawn
        /// centred in ForeColor at alpha 200 of 255, so the board shows faintly through it.
        /// </summary>
        protected void DoDrawWaterMarks(Graphics pGraphics, BingoBoard pBingo)
        {
            StringFormat oFormatHeader = StringFormat.GenericDefault;
            oFormatHeader.Alignment = StringAlignment.Center;
            oFormatHeader.LineAlignment = StringAlignment.Center;
            Font oFont = BingoUtil.FitFontForText(pGraphics, ref WaterMarksText, ClientRectangle, pBingo.Properties.HeaderFont);
            Color oColor = Color.FromArgb(200, pBingo.Properties.ForeColor);
            using (Brush oTextBrush = new SolidBrush(oColor))
            {
                pGraphics.DrawString(WaterMarksText, oFont, oTextBrush, ClientRectangle, oFormatHeader);
            }
        }
        /// <summary>
        /// Fills rows 1 to Rows column by column, so BingoItems run down each column. On a 5 by 5
        /// board, items 0 to 4 fill column 0 from top to bottom and item 5 starts column 1. aIndex
        /// moves on only when an item is used.
        /// </summary>
        protected void DoDrawItems(Graphics pGraphics, BingoBoard pBingo)
        {
            RectangleF aTmpRect;
            string aText;
            StringFormat oFormatItems = StringFormat.GenericDefault;
            oFormatItems.Alignment = StringAlignment.Center;
            oFormatItems.LineAlignment = StringAlignment.Center;
            int aIndex = 0;
            // This mode stays set on the caller's Graphics after the method returns.
            pGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            bool isMiddle;
            Font oBingoDrawFontFitted;
            using (Brush oTextBrush = new SolidBrush(pBingo.Properties.ForeColor))
            {
                using (Brush oMiddleBrush = new SolidBrush(pBingo.Properties.MiddleForeColor))
                {
                    using (Brush oMiddleBackBrush = new SolidBrush(pBingo.Properties.MiddleBackColor))
                    {
                        for (int x = 0; x < pBingo.Columns; x++)
                        {
                            for (int y = 1; y <= pBingo.Rows; y++)
                            {
                                //grid diagram
                                //*---*---*---*---*| Y=0
                                //| 0 | 1 | 2 | 3 | 4 |
                                //*---*---*---*---*| Y=1
                                //| 5 | 6 | 7 | 8 | 9 |
                                //*---*---*---*---*| Y=2
                                //| 10| 11| 12| 13| 14|
                                //*---*---*---*---*| Y=3
                                //| 15| 16| 17| 18| 19|
                                //*---*---*---*---*| Y=4
                                //| 20| 21| 22| 23| 24|
                                //*---*---*---*---*| Y=5
                                //   x=0 x=1 x=2 x=3  x=4

                                isMiddle = (pBingo.Rows % 2 != 0) && (y - 1 == pBingo.Rows / 2) && // this test considers only odd counts of rows
                                    x == pBingo.Columns / 2;

                                aTmpRect = GetRectForGrid(x, y, pBingo);
                                SizeF aSz = new SizeF(aTmpRect.Width, aTmpRect.Height);
                                // A middle cell exists only for an odd row count. With 5 rows it
                                // is at y 3 (y - 1 == 2) in column Columns / 2, which for an even
                                // count such as 4 is column 2, right of centre. When MiddleHasItem
                                // is set, the middle takes a regular item like any other cell.
                                if (!isMiddle || pBingo.MiddleHasItem)
                                {
                                    // regular item
                                    if (aIndex < pBingo.BingoItems.Count)
                                    {
                                        aText = pBingo.BingoItems[aIndex];
                                    }
                                    else
                                    {
                                        aText = mBingoNoItem;
                                    }
                                    oBingoDrawFontFitted = BingoUtil.FitFontForText(pGraphics, ref aText, aTmpRect, pBingo.Properties.Font);
                                    if (oBingoDrawFontFitted.Size < 0.3)
                                    {
                                        // 0.3 being smaller than allowed in gdi
                                        aText = "ERROR";
                                        oBingoDrawFontFitted = BingoUtil.FitFontForText(pGraphics, ref aText, aTmpRect, pBingo.Properties.Font);
                                    }
                                    pGraphics.DrawString(aText, oBingoDrawFontFitted, oTextBrush, aTmpRect, oFormatItems);
                                    aIndex++;
                                }
                                else if (isMiddle)
                                {
                                    aTmpRect.Width -= 1;
                                    aTmpRect.Height -= 1;
                                    // The middle back colour is filled only when there is no
                                    // background image, so the image shows through the middle
                                    // cell.
                                    if (pBingo.Properties.BackgroundImage == null)
                                    {
                                        pGraphics.FillRectangle(oMiddleBackBrush, aTmpRect);
                                    }
                                    if (pBingo.MiddleImage != null)
                                    {
                                        pGraphics.DrawImage(pBingo.MiddleImage, aTmpRect);
                                    }
                                    if (!string.IsNullOrEmpty(pBingo.MiddleText))
                                    {
                                        aText = pBingo.MiddleText;
                                        oBingoDrawFontFitted = BingoUtil.FitFontForText(pGraphics, ref aText, aTmpRect, pBingo.Properties.MiddleFont);
                                        pGraphics.DrawString(aText, oBingoDrawFontFitted, oMiddleBrush, aTmpRect, oFormatItems);
                                    }

                                    // The middle skips an item only when the list covers every
                                    // cell. Example: 5 by 5 with 25 items makes the middle the
                                    // 13th cell visited, so item 12 is never drawn and items 13 to
                                    // 24 fill the rest. With 24 items nothing is skipped and items
                                    // 0 to 23 fill the other 24 cells.
                                    if (pBingo.BingoItems.Count >= (pBingo.Columns * pBingo.Rows))
                                        aIndex++;
                                }
                            }
                        }
                    }
                }
            }
        }
        protected PointF GridToClient(Point pPoint, BingoBoard pBingo)
        {
            return GridToClient(pPoint.X, pPoint.Y, pBingo);
        }
        /// <summary>
        /// Reads the sizes in mCellSize, so CalcColumnWidthAndRowHeight has to run first.
        /// </summary>
        protected PointF GridToClient(float pX, float pY, BingoBoard pBingo)
        {
            // The result is measured from the origin, not from ClientRectangle's X and Y. Example:
            // ColumnWidth 10 and GridWidth 2 put column 3 at 3 × 12 + 2 = 38.
            float aX = pX * (mCellSize.ColumnWidth + pBingo.Properties.GridWidth);
            aX += (pBingo.Properties.GridWidth);
            float aY = pY * (mCellSize.RowHeight + pBingo.Properties.GridWidth);
            aY += (pBingo.Properties.GridWidth);

            return new PointF(aX, aY);
        }
        /// <summary>
        /// Divides the width by Columns and the height by Rows, with no header row, then subtracts
        /// GridWidth times that count plus one. Example: 500 by 600 with GridWidth 2 on a 5 by 5
        /// board gives 100 − 11 = 89 wide and 120 − 11 = 109 high.
        /// </summary>
        protected void CalcColumnWidthAndRowHeight(BingoBoard pBingo)
        {
            if (pBingo != null)
            {
                float aW = mClientRectangle.Width;
                float aH = mClientRectangle.Height;
                mCellSize.ColumnWidth = (aW / pBingo.Columns) - ((pBingo.Properties.GridWidth * pBingo.Columns) + 1);
                mCellSize.RowHeight = (aH / pBingo.Rows) - ((pBingo.Properties.GridWidth * pBingo.Rows) + 1);
            }
            else
            {
                mCellSize.ColumnWidth = 20;
                mCellSize.RowHeight = 20;
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the cell width and height from CalcColumnWidthAndRowHeight to GridToClient; its
    /// Dispose has an empty body.
    /// </summary>
    public class CellSize : IDisposable
    {
        public float ColumnWidth = 0;
        public float RowHeight = 0;

        public CellSize()
        {
        }

        public void Dispose()
        {
        }
    }
}
