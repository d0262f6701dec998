// Stand-in for the Gios PDF library, which no package registry serves. It holds only the members
// that BingoLogic's PdfGenerator calls and draws real pages with the PDFsharp package.
// Units are points with the origin at the top left of the page.
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Gios.Pdf
{
    public class PdfDocumentFormat
    {
        public static readonly PdfDocumentFormat Letter_8_5x11 = new PdfDocumentFormat(612, 792);

        public PdfDocumentFormat(double pWidth, double pHeight)
        {
            Width = pWidth;
            Height = pHeight;
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public class PdfDocument
    {
        private readonly PdfSharp.Pdf.PdfDocument mDocument = new PdfSharp.Pdf.PdfDocument();
        private readonly PdfDocumentFormat mFormat;

        static PdfDocument()
        {
            // PDFsharp finds no system fonts off Windows without a resolver.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            }
        }

        public PdfDocument(PdfDocumentFormat pFormat)
        {
            mFormat = pFormat;
        }

        public double PageWidth
        {
            get { return mFormat.Width; }
        }

        public double PageHeight
        {
            get { return mFormat.Height; }
        }

        public PdfPage NewPage()
        {
            return new PdfPage(this);
        }

        public void SaveToFile(string pPath)
        {
            mDocument.Save(pPath);
        }

        internal void AddPage(List<System.Action<XGraphics>> pContent)
        {
            var lPage = mDocument.AddPage();
            lPage.Width = XUnit.FromPoint(PageWidth);
            lPage.Height = XUnit.FromPoint(PageHeight);
            using (var lGraphics = XGraphics.FromPdfPage(lPage))
            {
                foreach (var lDraw in pContent)
                {
                    lDraw(lGraphics);
                }
            }
        }
    }

    /// <summary>
    /// Collects what is added and becomes a page of the document at SaveToDocument.
    /// </summary>
    public class PdfPage
    {
        private readonly PdfDocument mDocument;
        private readonly List<System.Action<XGraphics>> mContent = new List<System.Action<XGraphics>>();

        internal PdfPage(PdfDocument pDocument)
        {
            mDocument = pDocument;
        }

        public PdfImage NewImage(string pPath)
        {
            return new PdfImage(XImage.FromFile(pPath));
        }

        /// <summary>
        /// Places the image with its top left at pX, pY; pDpi gives its size: pixels * 72 / pDpi points.
        /// </summary>
        public void Add(PdfImage pImage, double pX, double pY, double pDpi)
        {
            var lImage = pImage.Image;
            double lWidth = lImage.PixelWidth * 72.0 / pDpi;
            double lHeight = lImage.PixelHeight * 72.0 / pDpi;
            mContent.Add(g => g.DrawImage(lImage, pX, pY, lWidth, lHeight));
        }

        public void Add(PdfTextArea pText)
        {
            mContent.Add(pText.Draw);
        }

        public void SaveToDocument()
        {
            mDocument.AddPage(mContent);
        }
    }

    public class PdfImage
    {
        internal PdfImage(XImage pImage)
        {
            Image = pImage;
        }

        internal XImage Image { get; private set; }
    }

    public class PdfArea
    {
        public PdfArea(PdfDocument pDocument, double pX, double pY, double pWidth, double pHeight)
        {
            Rect = new XRect(pX, pY, pWidth, pHeight);
        }

        internal XRect Rect { get; private set; }
    }

    public class PdfTextArea
    {
        private readonly Font mFont;
        private readonly Color mColor;
        private readonly PdfArea mArea;
        private readonly ContentAlignment mAlignment;
        private readonly string mText;

        public PdfTextArea(Font pFont, Color pColor, PdfArea pArea, ContentAlignment pAlignment, string pText)
        {
            mFont = pFont;
            mColor = pColor;
            mArea = pArea;
            mAlignment = pAlignment;
            mText = pText;
        }

        internal void Draw(XGraphics pGraphics)
        {
            var lFont = new XFont(mFont.FontFamily.Name, mFont.SizeInPoints, (XFontStyleEx)(int)mFont.Style);
            var lBrush = new XSolidBrush(XColor.FromArgb(mColor.A, mColor.R, mColor.G, mColor.B));
            var lFormat = new XStringFormat();
            string lName = mAlignment.ToString();
            lFormat.Alignment = lName.EndsWith("Left") ? XStringAlignment.Near : lName.EndsWith("Right") ? XStringAlignment.Far : XStringAlignment.Center;
            lFormat.LineAlignment = lName.StartsWith("Top") ? XLineAlignment.Near : lName.StartsWith("Bottom") ? XLineAlignment.Far : XLineAlignment.Center;
            pGraphics.DrawString(mText, lFont, lBrush, mArea.Rect, lFormat);
        }
    }
}
