/*
 * Saves a bingo template as a zip archive and loads it back. SaveFile turns the name and
 * description, the board properties and the item list into three text entries. It writes them,
 * plus any of the three images that are set, into a new temp folder, zips those files to the
 * target path and then deletes them. FromFileT does the reverse: it extracts an archive into
 * another temp folder and hands each entry, by its file name, to a reader that fills a new
 * BingoFile and BingoProps. FromFile uses IsBingoZip to look at the start of the file and then
 * chooses between that zip reader and BingoUtil._DeserializeBingo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using SystemUtility;
using SystemUtility.Ini;

namespace BingoLogic
{
    [Serializable]
    public class BingoFile : SysObject
    {
        /// <summary>
        /// Holds every layout setting that SaveFile writes to BingoProps.ini, and the images it
        /// saves as JPEG entries; SaveFile dereferences it, so it must be set before saving.
        /// </summary>
        public BingoProps BingoProps;
        /// <summary>
        /// Saved one item per line in BingoItems.txt. Null is saved as an empty entry, and loading
        /// that entry gives an empty list. If an archive has no items entry, this stays null after
        /// loading.
        /// </summary>
        public List<String> Items;

        /// <summary>
        /// Entry names inside the archive. FromFileT matches extracted files against these exact
        /// names, so renaming one stops archives saved under the old name from loading that part.
        /// </summary>
        private const String BingoFile_ini = "BingoFile.ini";
        private const String BingoProps_ini = "BingoProps.ini";
        private const String BingoItems_txt = "BingoItems.txt";
        private const String BackgroundImage_jpg = "BackgroundImage.jpg";
        private const String HeaderImage_jpg = "HeaderImage.jpg";
        private const String MiddleImage_jpg = "MiddleImage.jpg";

        /// <summary>
        /// OptionalField lets binary deserialization accept data that lacks this field. Field
        /// initializers do not run during that deserialization, so a missing value comes back null
        /// rather than empty.
        /// </summary>
        [OptionalField]
        private String mName = "";

        [OptionalField]
        public String Description = "";


        /// <summary>
        /// Both pBingoFile and its BingoProps are dereferenced, so neither may be null. Each INI
        /// line ends in an explicit CRLF instead of Environment.NewLine, and numeric values are
        /// formatted with Misc.EnUk as the format provider.
        /// </summary>
        static public void SaveFile(String pPath, BingoFile pBingoFile)
        {
            var wBingoFile = new StringBuilder();
            wBingoFile.AppendFormat("[Bingo File]\r\n");
            wBingoFile.AppendFormat("Name={0}\r\n", pBingoFile.Name);
            wBingoFile.AppendFormat("Description={0}\r\n", pBingoFile.Description);

            var wBingoProps = new StringBuilder();
            var wProp = pBingoFile.BingoProps;
            wBingoProps.AppendFormat("[Bingo Properties]\r\n");

            wBingoProps.AppendFormat("BackgroundImageLayout={0}\r\n", wProp.BackgroundImageLayout);
            wBingoProps.AppendFormat("HeaderImageLayout={0}\r\n", wProp.HeaderImageLayout);
            wBingoProps.AppendFormat("HeaderText={0}\r\n", wProp.HeaderText);
            wBingoProps.AppendFormat("HeaderFont={0}\r\n", GetFontText(wProp.HeaderFont));
            wBingoProps.AppendFormat("HeaderBackColor={0}\r\n", GetColorText(wProp.HeaderBackColor));
            wBingoProps.AppendFormat("HeaderForeColor={0}\r\n", GetColorText(wProp.HeaderForeColor));
            wBingoProps.AppendFormat("Font={0}\r\n", GetFontText(wProp.Font));
            wBingoProps.AppendFormat("HeaderFont={0}\r\n", GetFontText(wProp.HeaderFont));

            wBingoProps.AppendFormat("BackColor={0}\r\n", GetColorText(wProp.BackColor));
            wBingoProps.AppendFormat("ForeColor={0}\r\n", GetColorText(wProp.ForeColor));

            wBingoProps.AppendFormat("MiddleImageLayout={0}\r\n", wProp.MiddleImageLayout);
            wBingoProps.AppendFormat("MiddleText={0}\r\n", wProp.MiddleText);
            wBingoProps.AppendFormat("MiddleFont={0}\r\n", GetFontText(wProp.MiddleFont));
            wBingoProps.AppendFormat("MiddleBackColor={0}\r\n", GetColorText(wProp.MiddleBackColor));
            wBingoProps.AppendFormat("MiddleForeColor={0}\r\n", GetColorText(wProp.MiddleForeColor));

            wBingoProps.AppendFormat("Rows={0}\r\n", wProp.Rows.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("Columns={0}\r\n", wProp.Columns.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("MiddleHasItem={0}\r\n", wProp.MiddleHasItem.ToString(Misc.EnUk));

            wBingoProps.AppendFormat("GridWidth={0}\r\n", wProp.GridWidth.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("GridColor={0}\r\n", GetColorText(wProp.GridColor));

            wBingoProps.AppendFormat("BoardsPerPage={0}\r\n", wProp.BoardsPerPage.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("NumberOfCards={0}\r\n", wProp.NumberOfCards.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("DrawGrid={0}\r\n", wProp.DrawGrid.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("OptimizeForBlackout={0}\r\n", wProp.OptimizeForBlackout.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("PrintBingoListItems={0}\r\n", wProp.PrintBingoListItems.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("PDFExportInsteadOfPrint={0}\r\n", wProp.PDFExportInsteadOfPrint.ToString(Misc.EnUk));
            wBingoProps.AppendFormat("PDFDpi={0}\r\n", wProp.PDFDpi.ToString());
            wBingoProps.AppendFormat("UseBINGOStyle={0}\r\n", wProp.UseBINGOStyle.ToString());
            // The key is left out when there are no dividers. Each value is written with a
            // trailing comma and the last comma is trimmed, so {5, 10, 15} becomes
            // "BingoDividers=5,10,15".
            if (wProp.BingoDividers != null && wProp.BingoDividers.Length > 0)
            {
                StringBuilder wDividers = new StringBuilder();
                foreach (int wDividor in wProp.BingoDividers)
                {
                    wDividers.AppendFormat(Misc.EnUk, "{0},", wDividor);
                }
                var wS = wDividers.ToString().TrimEnd(new char[] { ',' });
                wBingoProps.AppendFormat("BingoDividers={0}\r\n", wS);
            }
            // A null page header is written as an empty value, so the key is always present.
            wBingoProps.AppendFormat("PageHeader={0}\r\n", (wProp.PageHeader == null) ? "" : wProp.PageHeader);
            wBingoProps.AppendFormat("PageHeaderFont={0}\r\n", GetFontText(wProp.PageHeaderFont));
            wBingoProps.AppendFormat("PageHeaderForeColor={0}\r\n", GetColorText(wProp.PageHeaderForeColor));
            wBingoProps.AppendFormat("PageNumberVisible={0}\r\n", wProp.PageNumberVisible.ToString());

            // AppendLine ends every item, including the last, with a newline. File.ReadAllLines
            // does not produce an extra empty line for a final newline, so loading returns the
            // same number of items.
            var wBingoItems = new StringBuilder();
            {
                if (pBingoFile.Items != null)
                {
                    foreach (var wItem in pBingoFile.Items)
                    {
                        wBingoItems.AppendLine(wItem);
                    }
                }
            }
            // GetTempFileName creates an empty file with a unique name. Every '.' in that path is
            // then replaced with '_' to get a sibling path for the folder, for example
            // C:\Temp\tmp1A2B.tmp becomes C:\Temp\tmp1A2B_tmp. Both paths are deleted first so the
            // directory can be created there.
            var wTempPath = "";
            {
                var wPath = Path.GetTempFileName();
                wTempPath = wPath.Replace('.', '_');
                if (File.Exists(wTempPath))
                {
                    File.Delete(wTempPath);
                }
                if (File.Exists(wPath))
                {
                    File.Delete(wPath);
                }
            }
            var wExportFolder = new DirectoryInfo(wTempPath);
            if (!wExportFolder.Exists)
            {
                wExportFolder.Create();
            }
            // Only files that were actually written are added here, so an unset image gets no
            // archive entry and is not deleted later.
            var wFiles = new List<String>();
            {
                var wFile = Path.Combine(wExportFolder.FullName, BingoFile_ini);
                File.WriteAllText(wFile, wBingoFile.ToString(), Encoding.UTF8);
                wFiles.Add(wFile);
            }
            {
                var wFile = Path.Combine(wExportFolder.FullName, BingoProps_ini);
                File.WriteAllText(wFile, wBingoProps.ToString(), Encoding.UTF8);
                wFiles.Add(wFile);
            }
            {
                var wFile = Path.Combine(wExportFolder.FullName, BingoItems_txt);
                File.WriteAllText(wFile, wBingoItems.ToString(), Encoding.UTF8);
                wFiles.Add(wFile);
            }
            {
                // The image is re-encoded as JPEG whatever format it was loaded from.
                var wFile = Path.Combine(wExportFolder.FullName, BackgroundImage_jpg);
                if (wProp.BackgroundImage != null)
                {
                    wProp.BackgroundImage.Save(wFile, ImageFormat.Jpeg);
                    wFiles.Add(wFile);
                }
            }
            {
                var wFile = Path.Combine(wExportFolder.FullName, HeaderImage_jpg);
                if (wProp.HeaderImage != null)
                {
                    wProp.HeaderImage.Save(wFile, ImageFormat.Jpeg);
                    wFiles.Add(wFile);
                }
            }
            {
                var wFile = Path.Combine(wExportFolder.FullName, MiddleImage_jpg);
                if (wProp.MiddleImage != null)
                {
                    wProp.MiddleImage.Save(wFile, ImageFormat.Jpeg);
                    wFiles.Add(wFile);
                }
            }

            var wZipper = new Zipper("Bingo template file", null);
            wZipper.ZipLevel = 9;

            var wPathZip = pPath;
            // The FileInfo objects are built before packing so that the finally block can delete
            // every written file even when PackFile throws.
            var wFilesToDelete = new FileInfo[wFiles.Count];
            {
                var wIndex = 0;
                foreach (var wFile in wFiles)
                {
                    wFilesToDelete[wIndex] = new FileInfo(wFile);
                    wIndex++;
                }
                // Cleanup runs whether or not packing succeeds. Delete errors are caught and
                // ignored, so they cannot replace a packing exception or turn a successful save
                // into a failure; the recursive folder delete also removes anything left over.
                try
                {
                    wZipper.PackFile(wFiles.ToArray(), wPathZip);
                }
                finally
                {
                    foreach (var wFile in wFilesToDelete)
                    {
                        try
                        {
                            wFile.Delete();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    try
                    {
                        wExportFolder.Delete(true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region Helpers


        /// <summary>
        /// Writes alpha first, then red, green and blue, as plain bytes; for example, opaque red
        /// becomes "255, 255, 0, 0".
        /// </summary>
        public static String GetColorText(Color pColor)
        {
            return String.Format(Misc.EnUk, "{0}, {1}, {2}, {3}", pColor.A, pColor.R, pColor.G, pColor.B);
        }

        /// <summary>
        /// A null font is replaced by a fixed bold 14 pt Arial, so the value is never empty. The
        /// six parts are written in order as family, size, style, unit, GDI charset and the
        /// vertical-font flag.
        /// </summary>
        public static String GetFontText(Font pFont)
        {
            if (pFont == null)
            {
                pFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Point, 177);
            }
            return String.Format(Misc.EnUk, "{0}, {1}, {2}, {3}, {4}, {5}", pFont.FontFamily, pFont.Size, pFont.Style, pFont.Unit, pFont.GdiCharSet, pFont.GdiVerticalFont);
        }


        /// <summary>
        /// If the path does not exist, this returns a BingoFile with default BingoProps and null
        /// Items. If anything throws while extracting or parsing, it returns null. Entries with
        /// unknown names are ignored, and missing entries leave their fields at the defaults.
        /// </summary>
        public static BingoFile FromFileT(string pPath)
        {
            var wBingoFile = new BingoFile();
            var wProps = new BingoProps();
            try
            {
                wBingoFile.BingoProps = wProps;
                if (File.Exists(pPath))
                {
                    var wTempPath = "";
                    {
                        var wPath = Path.GetTempFileName();
                        wTempPath = wPath.Replace('.', '_');
                        if (File.Exists(wTempPath))
                        {
                            File.Delete(wTempPath);
                        }
                        if (File.Exists(wPath))
                        {
                            File.Delete(wPath);
                        }
                    }
                    var wExportFolder = new DirectoryInfo(wTempPath);
                    if (!wExportFolder.Exists)
                    {
                        wExportFolder.Create();
                    }
                    // Files are matched by their bare names, so the order of entries in the
                    // archive does not matter.
                    var wFiles = Misc.Extract(pPath, wExportFolder.FullName);
                    FileInfo wfi;
                    foreach (var wFile in wFiles)
                    {
                        wfi = new FileInfo(wFile);
                        switch (wfi.Name)
                        {
                            case BackgroundImage_jpg:
                                wProps.BackgroundImage = ExtractImage(wfi.FullName);
                                break;
                            case HeaderImage_jpg:
                                wProps.HeaderImage = ExtractImage(wfi.FullName);
                                break;
                            case MiddleImage_jpg:
                                wProps.MiddleImage = ExtractImage(wfi.FullName);
                                break;
                            case BingoItems_txt:
                                wBingoFile.Items = ExtractItems(wfi.FullName);
                                break;
                            case BingoFile_ini:
                                ExtractBingoFileData(wfi.FullName, wBingoFile);
                                break;
                            case BingoProps_ini:
                                ExtractBingoProps(wfi.FullName, wProps);
                                break;
                        }
                    }
                    // The folder can be deleted here because ExtractImage copies each image into
                    // memory and leaves no extracted file open.
                    try
                    {
                        wExportFolder.Delete(true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                wBingoFile = null;
            }
            return wBingoFile;
        }

        private static void ExtractBingoProps(string pPath, BingoProps pProps)
        {
            var wM = new BingoIni(IniFile.FromIniFile(pPath));
            wM.AssignToProps(pProps);
        }

        /// <summary>
        /// Parses pIniText as the BingoProps.ini of a file and assigns it to pProps.
        /// </summary>
        public static void FromString(string pIniText, BingoProps pProps)
        {
            // When more than one separator could match at the same position, Split uses the first
            // one in the array, so a CRLF is removed as a whole and no stray '\r' is left on a
            // line.
            var wLines = pIniText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var wM = new BingoIni(IniFile.FromIniFile(BingoProps_ini, wLines));
            wM.AssignToProps(pProps);
        }

        /// <summary>
        /// Missing keys default to empty strings, so Name and Description are never left null by
        /// this reader.
        /// </summary>
        private static void ExtractBingoFileData(string pPath, BingoFile pBingoFile)
        {
            var wIni = IniFile.FromIniFile(pPath);
            pBingoFile.Name = wIni.GetProperty("Name", "");
            pBingoFile.Description = wIni.GetProperty("Description", "");
        }

        private static List<String> ExtractItems(string pPath)
        {
            return new List<String>(File.ReadAllLines(pPath));
        }

        /// <summary>
        /// Reads the image into memory, so the extracted file is not held open and can be deleted.
        /// </summary>
        private static Image ExtractImage(string pPath)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(pPath)));
        }

        #endregion

        public String Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// Strips everything up to and including the first '.', so "Sports.Football" becomes
        /// "Football". A name with no dot, or whose first dot is at index 0 such as ".x", is
        /// returned unchanged.
        /// </summary>
        public String NameNoGroup
        {
            get
            {
                var wName = Name;
                if (!String.IsNullOrEmpty(wName) && wName.IndexOf('.') > 0)
                {
                    wName = wName.Substring(wName.IndexOf('.') + 1);
                }
                return wName;
            }
        }

        /// <summary>
        /// Returns null when the file does not exist. Otherwise it uses the zip reader for archives
        /// and BingoUtil._DeserializeBingo for any other file.
        /// </summary>
        public static BingoFile FromFile(string pPath)
        {
            BingoFile wBingoFile = null;
            if(File.Exists(pPath))
            {
                if (IsBingoZip(pPath))
                {
                    wBingoFile = BingoFile.FromFileT(pPath);
                }
                else
                {
                    wBingoFile = BingoUtil._DeserializeBingo(pPath);
                }
            }
            return wBingoFile;
        }

        /// <summary>
        /// A zip archive begins with the bytes "PK", which come out as the first two characters of
        /// the first text line. An empty file makes ReadLine return null, and a read error leaves
        /// the empty string; both give false.
        /// </summary>
        public static Boolean IsBingoZip(String pPath)
        {
            Boolean wIsZip = !String.IsNullOrEmpty(pPath) && File.Exists(pPath);
            if (wIsZip)
            {
                var wLine = "";
                try
                {
                    using (var wStreamReader = File.OpenText(pPath))
                    {
                        wLine = wStreamReader.ReadLine();
                    }
                }
                catch
                {
                    wLine = "";
                }
                wIsZip = wLine != null && wLine.StartsWith("PK");
            }
            return wIsZip;
        }
    }
}
