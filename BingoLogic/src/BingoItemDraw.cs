/*
 * Draws a list of text items as a dashed-line grid of 28 rows by 3 columns onto a Graphics surface
 * or a new bitmap, optionally with a see-through text watermark on top. CreateImage1 sets
 * ClientRectangle to the bitmap's bounds and calls DoDraw1. DoDraw1 recomputes cell sizes, clears
 * to white, draws the grid, fills the cells in row order, then adds the watermark. The caller's
 * start index is passed by ref down to DoDrawItems, so repeated calls continue the list where the
 * previous image stopped. The grid, cell and watermark code all read mClientRectangle, so it must
 * be set before drawing.
 */
namespace BingoLogic
{
    #region Using directives.
    // ----------------------------------------------------------------------
    
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

    // ----------------------------------------------------------------------
    #endregion


public class BingoItemDraw
{

#region Declarations
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

// Public
   public static string WaterMarksText = "cymelia.com - TRIAL\r\ncymelia.com - TRIAL\r\ncymelia.com - TRIAL\r\ncymelia.com - TRIAL";
// Protected
// —————
    private Rectangle mClientRectangle;
    /// <summary>
    /// Cell size used by GridToClient. CalcColumnWidthAndRowHeight overwrites it on every DoDraw1,
    /// so these starting values apply only before the first draw.
    /// </summary>
    private float mRowHeight = 40;
    private float mColumnWidth = 120;

    private bool mDrawWaterMarks;


    /// <summary>
    /// Fixed grid size, so each image holds at most mRows × mColumns = 84 items.
    /// </summary>
    private int mRows = 28;
    private int mColumns = 3;
    private Font WaterMarkFont = new Font("Impact", 36, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(177)));
    private Color mBackColor = Color.White;
    private Color mForeColor = Color.Black;
    /// <summary>
    /// Pen width of the grid lines, also subtracted as the gap between cells in GetRectForGrid.
    /// </summary>
    private float mGridWidth = 1.5f;
    /// <summary>
    /// Base font handed to BingoUtil.FitFontForText for both the items and the watermark.
    /// </summary>
    private Font mFont = new Font("Arial", 18, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(177)));

    /// <summary>
    /// Scales the grid width only in the vertical step of GetRectForGrid, so rows are spaced
    /// further apart than their height. PdfGenerator sets it to 4 before drawing call lists.
    /// </summary>
    public float ScaleHackY = 1.8f;
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Construction
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
    // ----------------------------------------------------------------------

    public BingoItemDraw()
    {
    }



    // ----------------------------------------------------------------------
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Main document method
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
    // ----------------------------------------------------------------------

    public void DoDraw1(Graphics pGraphics, List<string> pItems, ref int pStartIndex)
    {
        // Order matters: the clear always uses white rather than mBackColor, the grid and items
        // paint over it, and the watermark comes last so it lies on top of both. ClientRectangle
        // must already hold the drawing area.
        CalcColumnWidthAndRowHeight();
        pGraphics.Clear(Color.White);

        DoDrawGrid(pGraphics);
        DoDrawItems(pGraphics, pItems, ref pStartIndex);
        if (DrawWaterMarks)
        {
            DoDrawWaterMarks(pGraphics);
        }
    }

    public Image CreateImage1(Rectangle pRect, int pDpi, List<string> pItems, ref int pStartIndex)
    {
        // The caller owns the returned bitmap and must dispose it. Its pixel size is pRect's size;
        // SetResolution changes only the DPI metadata, not the pixel count.
        Bitmap lBitmap = new Bitmap(pRect.Width, pRect.Height, PixelFormat.Format32bppArgb);
        lBitmap.SetResolution(pDpi, pDpi);
        using (Graphics lG = Graphics.FromImage(lBitmap))
        {
            // Shifted to the origin because drawing uses bitmap coordinates; e.g. pRect
            // (20,20,2272,2779) becomes (0,0,2272,2779). This replaces any ClientRectangle set
            // earlier.
            Rectangle rr = pRect;
            rr.X = 0;
            rr.Y = 0;
            ClientRectangle = rr;

            DoDraw1(lG, pItems, ref pStartIndex);
        }
        return lBitmap;
    }
    // ----------------------------------------------------------------------
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Public properties
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
    // ----------------------------------------------------------------------

    public bool DrawWaterMarks
    {
        get 
        { return mDrawWaterMarks; }
        set 
        { mDrawWaterMarks = value; }
    }
    public Rectangle ClientRectangle
    {
        get { return mClientRectangle; }
        set { mClientRectangle = value; }
    }

    // ----------------------------------------------------------------------
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Protected methods
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
    // ----------------------------------------------------------------------

    protected RectangleF GetRectForGrid(int pX, int pY)
    {
        float lWidth = mClientRectangle.Width;
        lWidth -= mGridWidth;
        float lHeight = mClientRectangle.Height;
        lHeight -= mGridWidth;
        // Columns divide the width by mColumns, but rows divide the height by mRows + 1, whereas
        // DoDrawGrid divides by mRows.
        float lColWidth = lWidth / mColumns - mGridWidth;
        float lRowHeight = lHeight / (mRows + 1) - mGridWidth;
        // Example with client (0,0,300,306): lColWidth = 298.5/3 − 1.5 = 98 and lRowHeight =
        // 304.5/29 − 1.5 = 9. Cell (1,2) starts at X = 1.5 + 1×99.5 + 1 = 102 and Y = 1.5 + 2×(9 +
        // 2.7) + 1 = 25.9, with size 98×9.
        RectangleF lRect = new RectangleF
        ( mClientRectangle.X + mGridWidth + pX * ( lColWidth + mGridWidth ) + 1
        , mClientRectangle.Y + mGridWidth + pY * ( lRowHeight + mGridWidth * ScaleHackY ) + 1
        , lColWidth, lRowHeight);

        return lRect;
    }

    protected void DoDrawGrid(Graphics pGraphics)
    {
        using (Pen lPen = new Pen(mForeColor
                                 , mGridWidth ))
        {
            lPen.DashStyle = DashStyle.Dash;
            lPen.DashCap = DashCap.Round;
            // The outline is inset by one pixel on each side so the pen stays inside the client
            // area.
            Rectangle lRect = mClientRectangle;
            lRect.Width -= 2;
            lRect.Height -= 2;
            lRect.X += 1;
            lRect.Y += 1;
            pGraphics.DrawRectangle(lPen, lRect);
            float lWidth = mClientRectangle.Width;
            lWidth -= mGridWidth;
            float lHeight = mClientRectangle.Height;
            lHeight -= mGridWidth;
            // Example with width 300: lColWidth is 99.5, so the column lines fall at 100.5, 200
            // and 299.5, the last next to the right border.
            float lColWidth = lWidth / mColumns;
            float lRowHeight = lHeight / mRows;

            float lX1;
            float lY1;
            float lX2;
            float lY2;
            float lLeft;
            float lRight;

// Vertical
            lY1 = lRect.Y;
            // Vertical lines run from the inset top for the full client height; the row lines
            // below span the full client width.
            lY2 = lRect.Y + mClientRectangle.Height;
            for (int lIdx = 0; lIdx < mColumns; lIdx++)
            {
                {
                    lX1 = lRect.X + ((lIdx + 1) * lColWidth);
                    lX2 = lX1;
                    pGraphics.DrawLine(lPen, lX1, lY1, lX2, lY2);
                }
            }

// Left -> Right
            lLeft = mClientRectangle.X;
            lRight = mClientRectangle.X + mClientRectangle.Width;
            for (int lIdx = 0; lIdx < mRows; lIdx ++)
            {
                {
                    lY1 = lRect.Y + ((lIdx + 1) * lRowHeight);
                    lY2 = lY1;
                    pGraphics.DrawLine(lPen, lLeft, lY1, lRight, lY2);
                }
            }

        }
    }

    protected void DoDrawWaterMarks(Graphics pGraphics )
    {
        StringFormat f = StringFormat.GenericDefault;
        f.Alignment = StringAlignment.Center;
        f.LineAlignment = StringAlignment.Center;
        // WaterMarksText is a shared static passed by ref, so any change FitFontForText makes to
        // it is kept for every later draw and every instance.
        Font lFont = BingoUtil.FitFontForText(pGraphics, ref WaterMarksText, ClientRectangle, mFont);
        // Alpha 200 of 255 keeps the watermark partly see-through over the items.
        Color lColor = Color.FromArgb(200, mForeColor);
        using (Brush lFore = new SolidBrush(lColor))
        {
            pGraphics.DrawString(WaterMarksText, lFont, lFore, ClientRectangle, f);
        }
    }

    protected void DoDrawItems(Graphics pGraphics, List<string> pItems, ref int pStartIndex)
    {
        RectangleF lRect;
        string lItem;
        StringFormat f = StringFormat.GenericDefault;
        f.Alignment = StringAlignment.Center;
        f.LineAlignment = StringAlignment.Center;
        Font lFont;

        using (Brush lFore = new SolidBrush(mForeColor))
        {
            using (Brush lInverseFore = new SolidBrush(mForeColor))
            {
                using (Brush lBack = new SolidBrush(mBackColor))
                {
                    // Fills row by row, left to right. pStartIndex moves on once per drawn item,
                    // so on return it points at the first item not drawn; e.g. with 100 items and
                    // start 0, the call draws items 0 to 83 and returns 84.
                    for (int lYIdx = 0; lYIdx < mRows; lYIdx++)
                    {
                        for (int lXIdx = 0; lXIdx < mColumns; lXIdx++)
                        {
                            lRect = GetRectForGrid(lXIdx, lYIdx);
                            // Checked before the list is read, so an empty list or a start index
                            // already at the end draws no items.
                            if (pStartIndex >= pItems.Count)
                            {
                                break;
                            }
                            lItem = pItems[pStartIndex];
                            pStartIndex++;
                            // lItem is a local copy of the reference, so text changed by
                            // FitFontForText is drawn while the list entry stays as it was.
                            lFont = BingoUtil.FitFontForText(pGraphics, ref lItem, lRect, mFont);
                            pGraphics.DrawString(lItem, lFont, lFore, lRect, f);
                        }

                        // The inner break leaves only the column loop; this repeated check ends
                        // the row loop too.
                        if (pStartIndex >= pItems.Count)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
    // ----------------------------------------------------------------------
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Supporting procedures
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
    // ----------------------------------------------------------------------

    protected PointF GridToClient(Point pPoint, BingoBoard pBingo)
    {
        return GridToClient(pPoint.X, pPoint.Y, pBingo);
    }

    protected PointF GridToClient(float pX, float pY, BingoBoard pBingo)
    {

        // Example with mColumnWidth 94.5 and grid width 1.5: column 2 maps to 2 × 96 + 1.5 =
        // 193.5.
        float lX = pX * (mColumnWidth + mGridWidth) + (mGridWidth);
        float lY = pY * (mRowHeight + mGridWidth) + (mGridWidth);
        return new PointF(lX, lY);
    }

    protected void CalcColumnWidthAndRowHeight()
    {
        float lWidth = mClientRectangle.Width;
        float lHeight = mClientRectangle.Height;
        // Example with a 300×2240 client: column width = 100 − (4.5 + 1) = 94.5 and row height =
        // 80 − (42 + 1) = 37.
        mColumnWidth = lWidth / mColumns - ( mGridWidth * mColumns + 1 );
        mRowHeight = lHeight / mRows - (mGridWidth * mRows + 1);
    }
    // ----------------------------------------------------------------------
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

}


}
