/*
 * Turns a bingo board's settings and item list into a Letter-size PDF of cards. The first
 * GeneratePdf overload builds card item lists with BingoItemsGenerator, retrying until BingoUtil
 * accepts the set, then hands them to the second overload. That overload lays out slots on each
 * page by BoardsPerPage and renders each card to a temp image file through BingoBoard.CreateImage.
 * It places the image and raises ItemGenerated, whose handler can cancel. After the cards it can
 * add pages holding the shuffled call list drawn by BingoItemDraw, then adds a footer to each
 * finished page, saves the document and deletes the temp files.
 */
namespace BingoLogic.Pdf
{
    #region Using directives.
    // ----------------------------------------------------------------------

using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using Gios.Pdf;

    // ----------------------------------------------------------------------
    #endregion

public class PdfGenerator
{

    /// <summary>
    /// Raised once for each card placed on a page, after the card is counted. A handler that sets
    /// Cancel stops rendering, and no PDF file is then saved.
    /// </summary>
    public event ItemGenerationInProgressEventHandler ItemGenerated;


#region Declarations
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

    public static string FooterCopyrightFormat = @"(c) CymeLia {0} - www.CymeLia.com" ;

    // Private members:
    private IEnumerator<List<string>> mBingoEnum;
    /// <summary>
    /// Cards placed so far, compared with NumberOfCards to decide whether a page gets a header and
    /// whether more card pages follow. Only the first GeneratePdf overload sets it to zero.
    /// </summary>
    private int mGeneratedCards;
    /// <summary>
    /// Position in the shuffled call list, advanced by ref through BingoItemDraw.CreateImage1 so
    /// each call-list page continues where the last one stopped.
    /// </summary>
    private int mPrintedItems;
    /// <summary>
    /// Every card's item list in the order placed; cleared at the start of each render.
    /// </summary>
    private readonly List<List<string>> mAllListOfItems = new List<List<string>>();
    private List<List<string>> mBingoPrintItems = new List<List<string>>(100);

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Construction
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —


    // ----------------------------------------------------------------------

    public PdfGenerator()
    {
    }

    public void GeneratePdf ( BingoBoard pBingo, string pBingoNoItem, string pFilePath
                            , int pDpi, List<string> pItems, System.Drawing.Imaging.ImageFormat pImageFormat
                            )
    {
        // Cells to fill per card: a 5×5 board with an empty middle needs 24, while a 1×1 board
        // with an empty middle gives 0, which makes the last constructor argument true.
        int lItems = pBingo.Rows * pBingo.Columns;
		if (!pBingo.MiddleHasItem)
		{
            --lItems;
		}
        
        BingoItemsGenerator lPdfGen = new BingoItemsGenerator
                        (
                            lItems
                          , pBingo.Properties.OptimizeForBlackout
                          , pBingo.Properties.UseBINGOStyle
                          , ! pBingo.Properties.MiddleHasItem
                          , pBingo.Properties.NumberOfCards
                          , pBingo.Properties.BingoDividers
                          , lItems == 0
                        );
        mGeneratedCards = 0;
        mPrintedItems = 0;
        
        // Continue till we hit the number of cards required:
        int lCards;
        // AddRange copies the element references into the generator's own list, so later changes
        // to that list do not reach the caller's list.
        List<string> li = pItems;  // not copied !
        lPdfGen.BingoItems.AddRange(li);
        int lTries = 0;
          const int lMaxTries = 500;
        bool lIsOK = false;
        // Each try enumerates the generator afresh and keeps at most NumberOfCards lists. A set is
        // accepted when BingoUtil.IsBingoItemCollectionOK approves it, or when blackout optimizing
        // is on and a full set was produced. After 500 rejected tries the method returns without
        // writing a file.
        while ( (! lIsOK) && (lTries < lMaxTries)  ) 
        {
            lCards = 0;
            mBingoPrintItems.Clear();
            // If the generator's sequence ends first, fewer than NumberOfCards lists result and
            // lCards stays below the target.
            foreach (List<string> lItems2 in lPdfGen)
            {
                mBingoPrintItems.Add(lItems2);
                lCards++;
                if (lCards >= pBingo.Properties.NumberOfCards)
                {
                    break;
                }
            }
            lTries++;
            lIsOK = BingoUtil.IsBingoItemCollectionOK(pBingo,mBingoPrintItems) || (pBingo.Properties.OptimizeForBlackout && lCards == pBingo.Properties.NumberOfCards);
        }

        if (lIsOK)
        {
            GeneratePdf ( pBingo, pBingoNoItem, pFilePath
                         , pDpi, pItems, pImageFormat
                         , mBingoPrintItems);
        }
    }

    /// <summary>
    /// Renders the given card lists into the PDF at pFilePath. mGeneratedCards and mPrintedItems
    /// are not reset here, so they must start at zero, as the other overload ensures.
    /// </summary>
    public void GeneratePdf ( BingoBoard pBingo, string pBingoNoItem, string pFilePath
                             , int pDpi, List<string> pItems, System.Drawing.Imaging.ImageFormat pImageFormat
                             , List<List<string>> pBingoPrintItems
                             )
    {

        mBingoPrintItems = pBingoPrintItems;
        // Formats other than Png and Gif name the temp file .jpg, but the bytes are still written
        // in pImageFormat.
        string lImageExt = "jpg";

        bool lIsHeader = !  String.IsNullOrEmpty(pBingo.Properties.PageHeader);

        // The == operator on ImageFormat compares references, so only the static ImageFormat
        // instances match these branches.
        if (pImageFormat == System.Drawing.Imaging.ImageFormat.Png)
        { lImageExt = "png"; }
        else if (pImageFormat == System.Drawing.Imaging.ImageFormat.Gif)
        { lImageExt = "gif"; }
        else if (pImageFormat == System.Drawing.Imaging.ImageFormat.Jpeg)
        { lImageExt = "jpg"; }


        // Every temp path goes here to be deleted in the finally block. Each image adds two paths:
        // the empty .tmp file GetTempFileName creates and the renamed image file.
        List<string> lBingoFiles = new List<string>(40);

        // One enumerator is shared by all pages, so each page's slots pull the next cards from
        // where the previous page stopped.
        mBingoEnum = mBingoPrintItems.GetEnumerator();
        mAllListOfItems.Clear();

        PdfDocument document = new PdfDocument(PdfDocumentFormat.Letter_8_5x11);
        BingoBoard lBoard = pBingo;
        BingoDraw  lDraw  = new BingoDraw(pBingoNoItem);
          // Cards get watermarks unless the application is registered.
          lDraw.DrawWaterMarks = ! ( BingoUtil.AppRegistrationMode == ApplicationStatus.Registered);

        PdfPage page;
        PdfImage image;

        List<System.Drawing.Rectangle> lRects;
        int lHCellSpace = 30;
        int lVCellSpace = 30;
        int lCellSize, lHTopLeft, lVTopLeft;
        int lWidth = 1;
        int lHeight = 1;

        bool lMore = true;
        Rectangle lRect = new Rectangle( 20, 20
                                       , (int)(document.PageWidth - 20)
                                       , (int)(document.PageHeight - 20));
        int lPageNo = 1;
        
        BingoItemDraw lItemDraw = new BingoItemDraw();
        // The call list is a copy, so shuffling does not reorder pItems. In BINGO style it is
        // rebuilt from the board and shuffled with RandomizeChunks by BingoDividers; otherwise the
        // whole array is shuffled.
        List<string> lBingoItems = new List<string>(pItems);
        if (pBingo.Properties.UseBINGOStyle)
        {
          lBingoItems = BingoUtil.GetBINGOCallListItems(pBingo, pItems, pBingo.Properties.BingoDividers);
           
        }
        string[] lChunksToRandomize = lBingoItems.ToArray();
        if (pBingo.Properties.UseBINGOStyle)
        {
            BingoUtil.RandomizeChunks<string>(lChunksToRandomize, pBingo.Properties.BingoDividers);
        }
        else 
        {
            BingoUtil.Randomize<string>(lChunksToRandomize);
        }
        lBingoItems.Clear();
        lBingoItems.AddRange(lChunksToRandomize);

        PdfTextArea pta;
        bool lCancel = false;
        // Each pass builds one page: header, card slots, cards, possibly a call-list image, then
        // the footer.
        while ( lMore)
        {
            lRects = new List<System.Drawing.Rectangle>( );
            page = document.NewPage();
            
            string lHeader;
            // A set PageHeader appears on every page in a wide area. Otherwise the page number
            // goes in a small area near the top left, in the board's font.
            if (lIsHeader)
            { 
                lHeader = pBingo.Properties.PageHeader;
            }
            else
            {
                lHeader = lPageNo.ToString();
            }

            if (lIsHeader)
            {
                pta = new PdfTextArea(
                    pBingo.Properties.PageHeaderFont ?? new System.Drawing.Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(177)))
                    , pBingo.Properties.PageHeaderForeColor
                    , new PdfArea(document,0, 15, 600, 40)
                    , System.Drawing.ContentAlignment.MiddleCenter
                    , lHeader);
            }
            else
            { 
                pta  = new PdfTextArea (pBingo.Properties.Font
                                       ,pBingo.Properties.PageHeaderForeColor
                                       ,new PdfArea(document, 0, 10, 100, 20)
                                       ,System.Drawing.ContentAlignment.MiddleCenter
                                       ,lHeader );
            }

            lPageNo++;
            // Pages begun after all cards are placed, such as call-list pages, get no header.
            if (mGeneratedCards < pBingo.Properties.NumberOfCards)
            {
                page.Add ( pta );
            }
            // Slot sizes are fractions of lRect. Unlisted counts fall to default with 20-unit
            // squares, and the spacings keep their prior values, which start at 30.
            switch (lBoard.Properties.BoardsPerPage)
            {
                case 1:
                    lHCellSpace = (int)(lRect.Height * .2);
                    lVCellSpace = (int)(lRect.Width * .13);
                    lCellSize = (int)(lRect.Width * .8);
                    lHTopLeft = 0;
                    lVTopLeft = 0;
                    lHeight = 1;
                    lWidth = 1;
                    break;
                case 2:
                    lHCellSpace = (int)(lRect.Height * .06);
                    lVCellSpace = (int)(lRect.Width * .25);
                    lCellSize = (int)(lRect.Width * .58);
                    lHTopLeft = 20;
                    lVTopLeft = 0;
                    lHeight = 1;
                    lWidth = 2;
                    break;
                case 4:
                    lHCellSpace = (int)(lRect.Height * .07);
                    lVCellSpace = (int)(lRect.Width * .15);
                    lCellSize = (int)(lRect.Width * .38);
                    lHTopLeft = 5;
                    lVTopLeft = 5;
                    lHeight = 2;
                    lWidth = 2;
                    break;
                case 6:
                    lHCellSpace = (int)(lRect.Height * .06);
                    lVCellSpace = (int)(lRect.Width * .15);
                    lCellSize = (int)(lRect.Width * .38);
                    lHTopLeft = 0;
                    lVTopLeft = 0;
                    lHeight = 2;
                    lWidth = 3;
                    break;
                case 9:
                    lHCellSpace = (int)(lRect.Height * .07);
                    lVCellSpace = (int)(lRect.Width * .05);
                    lCellSize = (int)(lRect.Width * .3);
                    lHTopLeft = 10;
                    lVTopLeft = 30;
                    lHeight = 3;
                    lWidth = 3;
                    break;
                default:
                    lCellSize = 20;
                    lHTopLeft = 40;
                    lVTopLeft = 40;
                    lHeight = 1;
                    lWidth = 1;
                    break;
            }
            // One or two boards stack in one column: top = lHCellSpace + i × (size + lVTopLeft).
            // With lVTopLeft 0, the second slot begins right where the first ends.
            if (lBoard.Properties.BoardsPerPage <= 2)
            {
                int lSize = lCellSize, lLeft = lVCellSpace, lTop = lHCellSpace;
                for (int i = 0; i < lBoard.Properties.BoardsPerPage; i++)
                {
                    if (lBoard.Properties.BoardsPerPage == 2)
                    { lTop = lHCellSpace + i * (lSize + lVTopLeft); }
                    else
                    { lTop = lHCellSpace + i * (lSize + lVTopLeft); }
                System.Drawing.Rectangle lR = new System.Drawing.Rectangle( lLeft
                                           , lTop
                                           , lCellSize
                                           , lSize);
                    lRects.Add(lR);
                }
            }
            else
            {
                // The outer loop picks the row from lWidth and the inner loop the column from
                // lHeight, so 6 per page gives 3 rows of 2. For 4 per page with size s, slots
                // start at (lVCellSpace + c × (s + 5), lHCellSpace + r × (s + 5)).
                int lSize = lCellSize, lLeft = lVCellSpace, lTop = lHCellSpace;
                for (int lVert = 0; lVert < lWidth; lVert++)
                {
#pragma warning disable 219
                    lTop = lHCellSpace + lVert * (lSize + lVTopLeft);
#pragma warning restore 219
                    for (int lHorz = 0; lHorz < lHeight; lHorz++)
                    {

                        lLeft = lVCellSpace + lHorz * ( lCellSize + lHTopLeft);
                    System.Drawing.Rectangle lR = new System.Drawing.Rectangle
                                          ( lLeft
                                           , lTop
                                           , lCellSize
                                           , lSize);
                        lRects.Add(lR);
                    }
                }
            }

            bool lLeftOver = false;
            bool lMoreBoards = false;
            foreach ( System.Drawing.Rectangle lR in lRects)
            {
                // When the card sequence runs out, lMore becomes false and the remaining slots
                // stay empty.
                lMore = mBingoEnum.MoveNext();
                if (! lMore)
                { break; }
                // The shared board is refilled with this card's items before rendering, so each
                // image shows only its own card.
                lBoard.BingoItems.Clear();
                List<string> lItems = mBingoEnum.Current;
                mAllListOfItems.Add(lItems);
                lBoard.BingoItems.AddRange(lItems);

                
                System.Drawing.Rectangle lRect2 = lR;
                // The bitmap is four times the slot's width and height, but only the slot's X and
                // Y are passed to page.Add.
                lRect2.Width = lRect2.Width * 4;
                lRect2.Height = lRect2.Height * 4;
                using (Image lImage = pBingo.CreateImage(lDraw, lRect2, pDpi ) )
                {
                    
                    string lImagePath = System.IO.Path.GetTempFileName();
                    lBingoFiles.Add(lImagePath);

                    // TrimEnd strips the trailing t, m and p characters up to the dot, e.g.
                    // tmpA1B2.tmp becomes tmpA1B2. and then tmpA1B2.png.
                    lImagePath = lImagePath.TrimEnd(new char[] { 't', 'm', 'p' });
                    lImagePath = string.Format("{0}{1}", lImagePath, lImageExt);
                    lBingoFiles.Add(lImagePath); 

                    lImage.Save ( lImagePath, pImageFormat);

                    image = page.NewImage( lImagePath );
                    page.Add(image, lR.X, lR.Y, 300 );
                }
                
                // Counted before the event, so the args include this card.
                mGeneratedCards++;
                lLeftOver = true;
                ItemGenerationInProgressEventArgs lArgs = new ItemGenerationInProgressEventArgs(mGeneratedCards);

                // Copying the delegate to a local keeps a handler removed after the null check
                // from causing a null call.
                ItemGenerationInProgressEventHandler lEvent = ItemGenerated;
        
                if (lEvent != null)
                { 
                    lEvent(this, lArgs);
                }
                if ( lArgs.Cancel)
                {
                    lCancel = true;
                    break;
                }
                
            }
            // A cancel ends the page loop at once. The document is not saved, but the temp files
            // are still removed.
            if (lCancel)
            {
                break;
            }
            // More card pages follow only while the sequence still had a card and fewer than
            // NumberOfCards have been placed.
            lMoreBoards = lMore && mGeneratedCards < pBingo.Properties.NumberOfCards;
            // A call-list image needs list printing on, no card placed on this page and no cards
            // left. Trace with 4 cards at 4 per page: page 1 places all four, so lMore is forced
            // true; page 2 finds no card, leaves lLeftOver false and prints the list.
            if (pBingo.Properties.PrintBingoListItems && ! lLeftOver && !  lMoreBoards )
            {
                lItemDraw.ClientRectangle = lRect;
                System.Drawing.Rectangle lRect2 = lRect;
                lRect2.Width = lRect2.Width * 4;
                // The image is 4 times lRect's width and 3.6 times its height. ScaleHackY 4 widens
                // the row spacing, and each image takes up to 84 items.
                lRect2.Height = (int) (lRect2.Height * 3.6);
                lItemDraw.ScaleHackY = 4;
                using (Image lImage = lItemDraw.CreateImage1(lRect2, pDpi, lBingoItems, ref mPrintedItems))
                {
                    string lImagePath = System.IO.Path.GetTempFileName();
                    lBingoFiles.Add(lImagePath);

                    lImagePath = lImagePath.TrimEnd(new char[] { 't', 'm', 'p' });
                    lImagePath = string.Format("{0}{1}", lImagePath, lImageExt);
                    lBingoFiles.Add(lImagePath);

                    lImage.Save(lImagePath, pImageFormat);

                    image = page.NewImage ( lImagePath );
                    page.Add(image, 30, 30, 300 );
                }

                // Further pages follow while the printed index is below pItems.Count, each
                // printing the next items.
                lMore = mPrintedItems < pItems.Count;
            }
            else if (! pBingo.Properties.PrintBingoListItems && !  lMoreBoards)
            {
                // There is no list to print and no cards are left, so the page loop ends.
                lMore = false;
            }
            else
            {
                // Cards remain, or this page held cards and the list still has to come on a later
                // page.
                lMore = true;
            }

// FOOTER
            
            string lFooter = string.Format(FooterCopyrightFormat, DateTime.Now.Year);
            
            // A new font is made for each page and disposed once that page is saved.
            Font footerFont = new System.Drawing.Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular, GraphicsUnit.Pixel);
            pta  = new PdfTextArea (footerFont
                , Color.Black
                , new PdfArea(document, 20 , lRect.Height * .95, 500, 40)
                , System.Drawing.ContentAlignment.MiddleLeft
                , lFooter );
            
            page.Add( pta );
            
            page.SaveToDocument();
            footerFont.Dispose();
        }
 
        // Saving is skipped on cancel. The finally block deletes the temp files even if saving
        // throws, and delete failures are ignored so one locked file does not stop the rest.
        try
        {
            if (! lCancel)
            {
                document.SaveToFile(pFilePath);
            }
        }
        finally
        {
            foreach (string lFile in lBingoFiles)
            {
                try
                { 
                    if (File.Exists(lFile))
                    {
                        File.Delete(lFile);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

    }  
    // ----------------------------------------------------------------------

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Main document method
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Public properties
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Protected methods
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion

#region Supporting procedures
// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —

// — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — — —
#endregion


}

}
