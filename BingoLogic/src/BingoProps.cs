/*
 * Holds the serializable appearance and layout settings of a bingo board. These cover background,
 * header, item and middle-cell fonts, colours and images, grid size and line style, and page and
 * export options. Fields carry their defaults as initializers, and the parameterless constructor
 * chains to the one taking rows, columns and header text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SystemUtility;

namespace BingoLogic
{
    [System.Serializable]
    public class BingoProps : SysObject
    {
        #region Properties
        //backgrounds
        public Image BackgroundImage;
        public ImageLayout BackgroundImageLayout;
        public Image HeaderImage;
        public ImageLayout HeaderImageLayout;
        //header
        public string HeaderText = "BINGO";
        public Font HeaderFont = new Font("Impact", 36, FontStyle.Bold, GraphicsUnit.Point, 177);
        public Color HeaderBackColor = Color.White;
        public Color HeaderForeColor = Color.Green;
        //details
        public Font Font = new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Point, 177);
        public Color BackColor = Color.White;
        public Color ForeColor = Color.Black;
        //middle
        public Image MiddleImage;
        public ImageLayout MiddleImageLayout;
        public string MiddleText = "space";
        public Font MiddleFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Point, 177);
        public Color MiddleBackColor = Color.White;
        public Color MiddleForeColor = Color.Black;
        public bool MiddleHasItem = false;
        //grid
        public int Rows = 5;
        public int Columns = 5;
        public float GridWidth = 2f;
        public Color GridColor = Color.Black;
        //other
        [OptionalField]
        public int BoardsPerPage = 2;
        [OptionalField]
        public int NumberOfCards = 15;
        [OptionalField]
        public bool DrawGrid = true;
        [OptionalField]
        public bool OptimizeForBlackout;
        [OptionalField]
        public bool PrintBingoListItems = true;
        [OptionalField]
        public bool PDFExportInsteadOfPrint;
        [OptionalField]
        public Dpi PDFDpi = Dpi.Medium;
        [OptionalField]
        public bool UseBINGOStyle;
        [OptionalField]
        public int [] BingoDividers = new int[]{ };
        [OptionalField]
        public string PageHeader = string.Empty;
        [OptionalField]
        public Font PageHeaderFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Point, 177);
        [OptionalField]
        public Color PageHeaderForeColor = Color.Black;
        [OptionalField]
        public bool PageNumberVisible = true;
        #endregion

        #region Methods
        /// <summary>
        /// Passes 5 rows, 5 columns and "BINGO" on, then sets the page fields to the same values
        /// their initializers already gave; PageHeaderFont is therefore created twice.
        /// </summary>
        public BingoProps()
            : this(5, 5, "BINGO")
        {
            BoardsPerPage = 2;
            DrawGrid = true;
            PageHeaderFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Point, 177);
            PageHeaderForeColor = Color.Black;
            PageHeader = string.Empty;
        }
        /// <summary>
        /// Field initializers run before the base constructor, so these arguments replace the 5, 5
        /// and "BINGO" defaults; the values are not checked.
        /// </summary>
        public BingoProps(int pRows, int pColumns, string pHeaderText)
            : base()
        {
            Rows = pRows;
            Columns = pColumns;
            HeaderText = pHeaderText;
        }
        #endregion
    }
}
