/*
 * Static helpers used across the application. It holds a built-in default board configuration as
 * INI text, keeps the saved culture setting in step with the runtime culture, and chooses a
 * purchase link. It also opens an editing dialog for either of two settings objects, and looks up
 * settings properties by name, logging failures instead of throwing. CreateDefaultBoard builds a
 * complete board without any file on disk: it parses the embedded INI into a fresh BingoProps and
 * pairs it with the numbers 1 to 75.
 */
namespace CymeLia
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    using BingoLogic;

    using SystemUtility;

    using Misc = SystemUtility.Misc;

    public static class AppUtil
    {
        /// <summary>
        /// Parsed by BingoFile.FromString in CreateDefaultBoard. Its five BingoDividers values of
        /// 15 sum to 75, the same count of items that method supplies.
        /// </summary>
        public const string DefaultBingoIni = @"[Bingo Properties]
BackgroundImageLayout=None
HeaderImageLayout=None
HeaderText=BINGO
HeaderFont=[FontFamily: Name=Georgia], 48, Bold, Point, 0, False
HeaderBackColor=255, 255, 255, 255
HeaderForeColor=255, 255, 0, 0
Font=[FontFamily: Name=Arial], 36, Regular, Point, 0, False
HeaderFont=[FontFamily: Name=Georgia], 48, Bold, Point, 0, False
BackColor=255, 255, 255, 255
ForeColor=255, 0, 0, 0
MiddleImageLayout=None
MiddleText=Free Space
MiddleFont=[FontFamily: Name=Arial], 36, Bold, Point, 0, False
MiddleBackColor=255, 255, 255, 255
MiddleForeColor=255, 0, 0, 0
Rows=5
Columns=5
MiddleHasItem=False
GridWidth=2
GridColor=255, 0, 0, 0
BoardsPerPage=4
NumberOfCards=81
DrawGrid=True
OptimizeForBlackout=False
PrintBingoListItems=True
PDFExportInsteadOfPrint=False
PDFDpi=Medium
UseBINGOStyle=True
BingoDividers=15,15,15,15,15
PageHeader=
PageHeaderFont=[FontFamily: Name=Arial], 14, Bold, Point, 177, False
PageHeaderForeColor=255, 0, 0, 0
PageNumberVisible=False
SingleFontSize=True
UseMinusForSplitWords=False
SplitWordsLargerThan=0
GridMargin=0
";

        /// <summary>
        /// Reading returns Misc.AppCulture. Writing also stores the culture name in the saved
        /// settings. A null value is saved as Misc.EnUk's name, while Misc.AppCulture itself still
        /// receives the null.
        /// </summary>
        public static CultureInfo AppCulture
        {
            get
            {
                return Misc.AppCulture;
            }
            set
            {
                Properties.Settings.Default.Culture = (value == null) ? Misc.EnUk.Name : value.Name;
                Misc.AppCulture = value;
            }
        }

        /// <summary>
        /// Affiliate builds ask RegNow for a purchase URL. Other builds use the LinkCymeLiaPurchase
        /// setting, and so do affiliate builds when RegNow returns null or an empty string.
        /// </summary>
        public static string GetBuyNowUrlBingo()
        {
            var url = "";
            if (CymeLiaSettings.AffiliateVersion)
            {
                url = RegNow.GetBuyURL();
            }
            else
            {
                url = Properties.Settings.Default.LinkCymeLiaPurchase;
            }

            //back up if the parnter doesn't work then use the default buy now; not the best handling.
            if (string.IsNullOrEmpty(url))
            {
                url = Properties.Settings.Default.LinkCymeLiaPurchase;
            }

            return url;
        }

        /// <summary>
        /// Shows the shared AppSettingsViewer dialog modally over Properties.Settings.Default; the
        /// dialog is disposed once it closes.
        /// </summary>
        public static void ShowAppUIPropsEditor()
        {
            using (var dlg = new MiscUI.AppSettingsViewer())
            {
                dlg.Settings = Properties.Settings.Default;
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Same dialog as ShowAppUIPropsEditor, but it edits the object returned by
        /// BingoUtil.GetAppSettings instead.
        /// </summary>
        public static void ShowAppPropsEditor()
        {
            using (var dlg = new MiscUI.AppSettingsViewer())
            {
                dlg.Settings = BingoUtil.GetAppSettings();
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// When the lookup throws, returns false with both out values null, and logs the error
        /// under this method's name instead of letting it propagate. Otherwise the settings object
        /// handed back is Properties.Settings.Default, so the caller can read or write the found
        /// property on it.
        /// </summary>
        public static bool TryGetSettingsPropertyByName(string pPropName, out PropertyInfo pPropertyInfo, out object pSettingsObject)
        {
            pPropertyInfo = null;
            pSettingsObject = null;

            bool result;
            try
            {
                pSettingsObject = Properties.Settings.Default;
                result = Misc.TryGetSettingsPropertyByName(pPropName, out pPropertyInfo, pSettingsObject);
            }
            catch (Exception err)
            {
                result = false;
                pPropertyInfo = null;
                pSettingsObject = null;
                Logger.AppLogger.Instance.LogError("TryGetSettingsPropertyByName", err);
            }
            return result;
        }

        /// <summary>
        /// Persists whatever has been changed on Properties.Settings.Default, including the culture
        /// name written by the AppCulture setter.
        /// </summary>
        public static void SaveDefaultSetttings()
        {
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Each call parses DefaultBingoIni into a new BingoProps and supplies the strings "1" to
        /// "75". They are formatted with the fixed Misc.EnUk culture rather than the current one.
        /// </summary>
        public static BingoLogic.BingoBoard CreateDefaultBoard()
        {
            var props = new BingoProps();

            BingoFile.FromString(DefaultBingoIni, props);

            // A capacity of 100 is more than the 75 items added, so the list never needs to grow
            // while it is filled.
            var list = new List<string>(100);
            for (var i = 1; i <= 75; i++)
            {
                list.Add(i.ToString(Misc.EnUk));
            }

            var b = BingoBoard.Create(
                props, 
                list);

            return b;
        }
    }
}
