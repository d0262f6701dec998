/*
 * Wraps a settings file, passed in through the IniFile base, and exposes each known key as a typed
 * property. Most keys come as a pair: a Has property that asks HasProperty whether the key exists,
 * and a getter that calls one of the base readers (GetEnum, GetString, GetFont, GetColorARGB,
 * GetInt, GetBool, GetFloat or GetInts) only when it does, and otherwise returns a literal
 * default. Nothing is cached here, so every getter call goes back to the base. AssignToProps then
 * walks these properties by reflection and copies each value onto the BingoProps member with the
 * same name, so property names are what link the two classes.
 */
using System;
using SystemUtility.Ini;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace BingoLogic
{
    /// <summary>
    /// Typed reads of a settings file. Every getter returns a fixed default when its key is
    /// missing, and these defaults are not the ones BingoProps starts with.
    /// </summary>
    public class BingoIni : IniFile
    {
        #region Constants
        /// <summary>
        /// Each constant is spelled the same as the property that reads it. AssignToProps matches
        /// on the property name, not on the key, so renaming a property changes which BingoProps
        /// member receives the value even if the key stays the same.
        /// </summary>
        public const string PROP_BackgroundImageLayout = "BackgroundImageLayout";
        public const string PROP_HeaderImageLayout = "HeaderImageLayout";
        public const string PROP_HeaderText = "HeaderText";
        public const string PROP_HeaderFont = "HeaderFont";
        public const string PROP_HeaderBackColor = "HeaderBackColor";
        public const string PROP_HeaderForeColor = "HeaderForeColor";
        public const string PROP_Font = "Font";
        public const string PROP_BackColor = "BackColor";
        public const string PROP_ForeColor = "ForeColor";
        public const string PROP_MiddleImageLayout = "MiddleImageLayout";
        public const string PROP_MiddleText = "MiddleText";
        public const string PROP_MiddleFont = "MiddleFont";
        public const string PROP_MiddleBackColor = "MiddleBackColor";
        public const string PROP_MiddleForeColor = "MiddleForeColor";
        public const string PROP_Rows = "Rows";
        public const string PROP_Columns = "Columns";
        public const string PROP_MiddleHasItem = "MiddleHasItem";
        public const string PROP_GridWidth = "GridWidth";
        public const string PROP_GridColor = "GridColor";
        public const string PROP_BoardsPerPage = "BoardsPerPage";
        public const string PROP_NumberOfCards = "NumberOfCards";
        public const string PROP_DrawGrid = "DrawGrid";
        public const string PROP_OptimizeForBlackout = "OptimizeForBlackout";
        public const string PROP_PrintBingoListItems = "PrintBingoListItems";
        public const string PROP_PDFExportInsteadOfPrint = "PDFExportInsteadOfPrint";
        public const string PROP_PDFDpi = "PDFDpi";
        public const string PROP_UseBINGOStyle = "UseBINGOStyle";
        public const string PROP_BingoDividers = "BingoDividers";
        public const string PROP_PageHeader = "PageHeader";
        public const string PROP_PageHeaderForeColor = "PageHeaderForeColor";
        public const string PROP_PageNumberVisible = "PageNumberVisible";
        public const string PROP_PageHeaderFont = "PageHeaderFont";
        #endregion

        #region Properties
        #region BackgroundImageLayout
        /// <summary>
        /// Has properties only check that the key exists, not what is stored under it. A key that
        /// is present but has unusable content still sends the paired getter to its typed reader
        /// instead of to the default.
        /// </summary>
        public bool HasBackgroundImageLayout
        {
            get
            {
                return HasProperty(PROP_BackgroundImageLayout);
            }
        }
        /// <summary>
        /// The key's content is turned into the Windows Forms ImageLayout enum by GetEnum. The same
        /// missing-key fallback of Stretch is used by the header and middle layouts below.
        /// </summary>
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                if (HasBackgroundImageLayout)
                    return GetEnum<ImageLayout>(PROP_BackgroundImageLayout);
                return ImageLayout.Stretch;
            }
        }
        #endregion
        #region HeaderImageLayout
        public bool HasHeaderImageLayout
        {
            get
            {
                return HasProperty(PROP_HeaderImageLayout);
            }
        }
        public ImageLayout HeaderImageLayout
        {
            get
            {
                if (HasHeaderImageLayout)
                    return GetEnum<ImageLayout>(PROP_HeaderImageLayout);
                return ImageLayout.Stretch;
            }
        }
        #endregion
        #region HeaderText
        public bool HasHeaderText
        {
            get
            {
                return HasProperty(PROP_HeaderText);
            }
        }
        /// <summary>
        /// A missing key gives an empty string rather than null, so callers can take its length or
        /// characters without a null check.
        /// </summary>
        public string HeaderText
        {
            get
            {
                if (HasHeaderText)
                    return GetString(PROP_HeaderText);
                return "";
            }
        }
        #endregion
        #region HeaderFont
        public bool HasHeaderFont
        {
            get
            {
                return HasProperty(PROP_HeaderFont);
            }
        }
        /// <summary>
        /// On a missing key, every call builds a new Font object, so reading the property twice
        /// gives two separate instances. Each one is the caller's to dispose. The same fallback
        /// arguments are repeated in Font, MiddleFont and PageHeaderFont.
        /// </summary>
        public Font HeaderFont
        {
            get
            {
                if (HasHeaderFont)
                    return GetFont(PROP_HeaderFont);
                return new Font("Impact", 36, FontStyle.Bold, GraphicsUnit.Point, 177);
            }
        }
        #endregion
        #region HeaderBackColor
        public bool HasHeaderBackColor
        {
            get
            {
                return HasProperty(PROP_HeaderBackColor);
            }
        }
        /// <summary>
        /// Every colour getter in this class falls back to Color.Black, with the present case going
        /// through GetColorARGB. After AssignToProps, a file that names no colours leaves every
        /// copied colour as Black.
        /// </summary>
        public Color HeaderBackColor
        {
            get
            {
                if (HasHeaderBackColor)
                    return GetColorARGB(PROP_HeaderBackColor);
                return Color.Black;
            }
        }
        #endregion
        #region HeaderForeColor
        public bool HasHeaderForeColor
        {
            get
            {
                return HasProperty(PROP_HeaderForeColor);
            }
        }
        public Color HeaderForeColor
        {
            get
            {
                if (HasHeaderForeColor)
                    return GetColorARGB(PROP_HeaderForeColor);
                return Color.Black;
            }
        }
        #endregion
        #region Font
        public bool HasFont
        {
            get
            {
                return HasProperty(PROP_Font);
            }
        }
        public Font Font
        {
            get
            {
                if (HasFont)
                    return GetFont(PROP_Font);
                return new Font("Impact", 36, FontStyle.Bold, GraphicsUnit.Point, 177);
            }
        }
        #endregion
        #region BackColor
        public bool HasBackColor
        {
            get
            {
                return HasProperty(PROP_BackColor);
            }
        }
        public Color BackColor
        {
            get
            {
                if (HasBackColor)
                    return GetColorARGB(PROP_BackColor);
                return Color.Black;
            }
        }
        #endregion
        #region ForeColor
        public bool HasForeColor
        {
            get
            {
                return HasProperty(PROP_ForeColor);
            }
        }
        public Color ForeColor
        {
            get
            {
                if (HasForeColor)
                    return GetColorARGB(PROP_ForeColor);
                return Color.Black;
            }
        }
        #endregion
        #region MiddleImageLayout
        public bool HasMiddleImageLayout
        {
            get
            {
                return HasProperty(PROP_MiddleImageLayout);
            }
        }
        public ImageLayout MiddleImageLayout
        {
            get
            {
                if (HasMiddleImageLayout)
                    return GetEnum<ImageLayout>(PROP_MiddleImageLayout);
                return ImageLayout.Stretch;
            }
        }
        #endregion
        #region MiddleText
        public bool HasMiddleText
        {
            get
            {
                return HasProperty(PROP_MiddleText);
            }
        }
        /// <summary>
        /// The empty-string fallback matters for drawing. BingoDraw draws middle text only when the
        /// board's MiddleText is not null or empty, so an empty value leaves just the middle fill
        /// and image.
        /// </summary>
        public string MiddleText
        {
            get
            {
                if (HasMiddleText)
                    return GetString(PROP_MiddleText);
                return "";
            }
        }
        #endregion
        #region MiddleFont
        public bool HasMiddleFont
        {
            get
            {
                return HasProperty(PROP_MiddleFont);
            }
        }
        public Font MiddleFont
        {
            get
            {
                if (HasMiddleFont)
                    return GetFont(PROP_MiddleFont);
                return new Font("Impact", 36, FontStyle.Bold, GraphicsUnit.Point, 177);
            }
        }
        #endregion
        #region MiddleBackColor
        public bool HasMiddleBackColor
        {
            get
            {
                return HasProperty(PROP_MiddleBackColor);
            }
        }
        public Color MiddleBackColor
        {
            get
            {
                if (HasMiddleBackColor)
                    return GetColorARGB(PROP_MiddleBackColor);
                return Color.Black;
            }
        }
        #endregion
        #region MiddleForeColor
        public bool HasMiddleForeColor
        {
            get
            {
                return HasProperty(PROP_MiddleForeColor);
            }
        }
        public Color MiddleForeColor
        {
            get
            {
                if (HasMiddleForeColor)
                    return GetColorARGB(PROP_MiddleForeColor);
                return Color.Black;
            }
        }
        #endregion
        #region Rows
        public bool HasRows
        {
            get
            {
                return HasProperty(PROP_Rows);
            }
        }
        /// <summary>
        /// The value from GetInt is passed on with no range check. Rows and Columns become divisors
        /// in BingoDraw's cell sizing, so any check on zero or negative counts has to happen
        /// elsewhere.
        /// </summary>
        public int Rows
        {
            get
            {
                if (HasRows)
                    return GetInt(PROP_Rows);
                return 5;
            }
        }
        #endregion
        #region Columns
        public bool HasColumns
        {
            get
            {
                return HasProperty(PROP_Columns);
            }
        }
        /// <summary>
        /// If a board takes 5 rows and 5 columns, its row count is odd. BingoDraw's middle rule
        /// then picks column 5 / 2 = 2 in item row 5 / 2 + 1 = 3.
        /// </summary>
        public int Columns
        {
            get
            {
                if (HasColumns)
                    return GetInt(PROP_Columns);
                return 5;
            }
        }
        #endregion
        #region MiddleHasItem
        public bool HasMiddleHasItem
        {
            get
            {
                return HasProperty(PROP_MiddleHasItem);
            }
        }
        /// <summary>
        /// In BingoDraw, a false MiddleHasItem on a board with an odd row count keeps the middle
        /// cell free of items. That cell gets the middle fill, image and text instead.
        /// </summary>
        public bool MiddleHasItem
        {
            get
            {
                if (HasMiddleHasItem)
                    return GetBool(PROP_MiddleHasItem);
                return false;
            }
        }
        #endregion
        #region GridWidth
        public bool HasGridWidth
        {
            get
            {
                return HasProperty(PROP_GridWidth);
            }
        }
        /// <summary>
        /// BingoDraw uses GridWidth both as the pen width and as the gap between cells. Example
        /// with 0.2, a 500 wide rectangle and 5 columns: GetRectForGrid gives (500 - 0.2) / 5 - 0.2
        /// = 99.76 per cell.
        /// </summary>
        public float GridWidth
        {
            get
            {
                if (HasGridWidth)
                    return GetFloat(PROP_GridWidth);
                // This default of 0.2 differs from the 2 in BingoProps.
                return .2f;
            }
        }
        #endregion
        #region GridColor
        public bool HasGridColor
        {
            get
            {
                return HasProperty(PROP_GridColor);
            }
        }
        public Color GridColor
        {
            get
            {
                if (HasGridColor)
                    return GetColorARGB(PROP_GridColor);
                return Color.Black;
            }
        }
        #endregion
        #region BoardsPerPage
        public bool HasBoardsPerPage
        {
            get
            {
                return HasProperty(PROP_BoardsPerPage);
            }
        }
        /// <summary>
        /// Like Rows and Columns, this count and NumberOfCards go out exactly as GetInt returns
        /// them. Zero or negative values are not filtered here.
        /// </summary>
        public int BoardsPerPage
        {
            get
            {
                if (HasBoardsPerPage)
                    return GetInt(PROP_BoardsPerPage);
                return 2;
            }
        }
        #endregion
        #region NumberOfCards
        public bool HasNumberOfCards
        {
            get
            {
                return HasProperty(PROP_NumberOfCards);
            }
        }
        public int NumberOfCards
        {
            get
            {
                if (HasNumberOfCards)
                    return GetInt(PROP_NumberOfCards);
                return 15;
            }
        }
        #endregion
        #region DrawGrid
        public bool HasDrawGrid
        {
            get
            {
                return HasProperty(PROP_DrawGrid);
            }
        }
        /// <summary>
        /// BingoDraw calls DoDrawGrid only when the board's Properties.DrawGrid is true. Once this
        /// value is copied there, a file without the key leaves the card without grid lines.
        /// </summary>
        public bool DrawGrid
        {
            get
            {
                if (HasDrawGrid)
                    return GetBool(PROP_DrawGrid);
                // This default of false differs from the true in BingoProps.
                return false;
            }
        }
        #endregion
        #region OptimizeForBlackout
        public bool HasOptimizeForBlackout
        {
            get
            {
                return HasProperty(PROP_OptimizeForBlackout);
            }
        }
        public bool OptimizeForBlackout
        {
            get
            {
                if (HasOptimizeForBlackout)
                    return GetBool(PROP_OptimizeForBlackout);
                return false;
            }
        }
        #endregion
        #region PrintBingoListItems
        public bool HasPrintBingoListItems
        {
            get
            {
                return HasProperty(PROP_PrintBingoListItems);
            }
        }
        public bool PrintBingoListItems
        {
            get
            {
                if (HasPrintBingoListItems)
                    return GetBool(PROP_PrintBingoListItems);
                return false;
            }
        }
        #endregion
        #region PDFExportInsteadOfPrint;
        public bool HasPDFExportInsteadOfPrint
        {
            get
            {
                return HasProperty(PROP_PDFExportInsteadOfPrint);
            }
        }
        public bool PDFExportInsteadOfPrint
        {
            get
            {
                if (HasPDFExportInsteadOfPrint)
                    return GetBool(PROP_PDFExportInsteadOfPrint);
                return false;
            }
        }
        #endregion
        #region PDFDpi
        public bool HasPDFDpi
        {
            get
            {
                return HasProperty(PROP_PDFDpi);
            }
        }
        /// <summary>
        /// Dpi is an enum defined outside this file. A present key goes through GetEnum&lt;Dpi&gt;,
        /// so how a name that matches no member is handled depends on GetEnum.
        /// </summary>
        public Dpi PDFDpi
        {
            get
            {
                if (HasPDFDpi)
                    return GetEnum<Dpi>(PROP_PDFDpi);
                return Dpi.Medium;
            }
        }
        #endregion
        #region UseBINGOStyle;
        /// <summary>
        /// A missing key reads as false. There is no matching Has property.
        /// </summary>
        public bool UseBINGOStyle
        {
            get
            {
                // The && short-circuits, so GetBool runs only when the key exists. This is the
                // same guard that the paired getters spell out with an if.
                return HasProperty(PROP_UseBINGOStyle) && GetBool(PROP_UseBINGOStyle);
            }
        }
        #endregion
        #region BingoDividers
        public int[] BingoDividers
        {
            get
            {
                // A missing key gives an empty array, not null.
                if (!HasProperty(PROP_BingoDividers))
                    return new int[0];
                // A present key's values are returned just as GetInts gives them. No copy, sort or
                // range check is made here.
                return GetInts(PROP_BingoDividers);
            }
        }
        #endregion
        #region PageHeader
        public bool HasPageHeader
        {
            get
            {
                return HasProperty(PROP_PageHeader);
            }
        }
        public string PageHeader
        {
            get
            {
                if (HasPageHeader)
                    return GetString(PROP_PageHeader);
                return "";
            }
        }
        #endregion
        #region PageHeaderFont
        public bool HasPageHeaderFont
        {
            get
            {
                return HasProperty(PROP_PageHeaderFont);
            }
        }
        public Font PageHeaderFont
        {
            get
            {
                if (HasPageHeaderFont)
                    return GetFont(PROP_PageHeaderFont);
                return new Font("Impact", 36, FontStyle.Bold, GraphicsUnit.Point, 177);
            }
        }
        #endregion
        #region PageNumberVisible;
        /// <summary>
        /// Same short-circuit form as UseBINGOStyle, with no Has property. AssignToProps still
        /// copies it like any other public property.
        /// </summary>
        public bool PageNumberVisible
        {
            get
            {
                return HasProperty(PROP_PageNumberVisible) && GetBool(PROP_PageNumberVisible);
            }
        }
        #endregion
        #region PageHeaderForeColor
        public bool HasPageHeaderForeColor
        {
            get
            {
                return HasProperty(PROP_PageHeaderForeColor);
            }
        }
        public Color PageHeaderForeColor
        {
            get
            {
                if (HasPageHeaderForeColor)
                    return GetColorARGB(PROP_PageHeaderForeColor);
                return Color.Black;
            }
        }
        #endregion
        #endregion

        #region Construction
        /// <summary>
        /// Only hands the file to the IniFile base. The object holds no settings of its own, so the
        /// getters read the current contents each time they are called.
        /// </summary>
        public BingoIni(IIniFile pFile)
            : base(pFile)
        {
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Copies every public property of this object onto a property or public instance field of
        /// pProps with the same name. Since getters return defaults, a key missing from the file
        /// overwrites the pProps value with the default here. Conversion failures are swallowed and
        /// leave that target unchanged.
        /// </summary>
        public void AssignToProps(BingoProps pProps)
        {
            // GetType returns the runtime type. An instance of a derived class therefore also
            // offers its own extra public properties for copying.
            Type aType = GetType();
            // Also returns public properties inherited from IniFile, including the Has ones. These
            // are copied only if pProps has a member with the same name.
            PropertyInfo[] aProps = aType.GetProperties();
            Type aTypeProps = pProps.GetType();
            PropertyInfo aPropOther;
            FieldInfo aFieldOther;
            // For each property, a same-named public property on pProps is tried first and then a
            // field. A name that matches neither is skipped without error.
            foreach (PropertyInfo aProp in aProps)
            {
                aPropOther = aTypeProps.GetProperty(aProp.Name);
                if (aPropOther != null)
                {
                    try
                    {
                        // GetValue runs the getter, so a missing key yields its default and a font
                        // getter builds a new Font on each pass. SetValue throws when the value's
                        // type does not fit the target or the target has no setter, and the catch
                        // below absorbs that.
                        object aValue = aProp.GetValue(this, null);
                        aPropOther.SetValue(pProps, aValue, null);
                    }
                    catch (Exception)
                    {
                    }
                    // Once a property matches, the field lookup is skipped.
                    continue;
                }
                // GetField with only a name finds public fields, both instance and static. The
                // check below then keeps out static ones, so only per-object state on pProps is
                // written.
                aFieldOther = aTypeProps.GetField(aProp.Name);
                if (aFieldOther != null)
                {
                    if (aFieldOther.IsPublic && !aFieldOther.IsStatic)
                    {
                        try
                        {
                            // Same read-then-assign as the property branch. A value whose type
                            // cannot be stored in the field throws inside the try and leaves that
                            // field as it was.
                            object aValue = aProp.GetValue(this, null);
                            aFieldOther.SetValue(pProps, aValue);
                        }
                        catch (Exception)
                        {
                        }
                        continue;
                    }
                }
            }
        }
        #endregion
    }
}
