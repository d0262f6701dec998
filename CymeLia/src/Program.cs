/*
 * Starts the application by writing fixed affiliate settings, applying the app culture, handling
 * an uninstall switch and recording start times in the persisted settings. It then reads the key
 * file from local application data and asks the key checker for the registration mode. An
 * unregistered start must pass a start-time check, or the process exits. Command-line arguments
 * then edit one settings property through reflection, import a template archive, or open the main
 * form, optionally with a card file. CymeLiaSettings exposes the same shared settings object as
 * static properties, and changes reach disk only when Save runs.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Logger;
using System.Threading;
using System.Globalization;

using KeyGenLogic;
using keymng;
using SystemUtility;

using BingoLogic;

namespace CymeLia
{
    /// <summary>
    /// KeyStr is the state shared by TestApplicationKey and ShowKeyUI; both overwrite it with the
    /// latest key text read from KeyFilePath.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Used as the log source name and as the prefix of the main thread's name.
        /// </summary>
        public const string AppName = "BingoMaker";

        /// <summary>
        /// Holds the most recently read key text, or an empty string when the key file was absent
        /// or could not be read.
        /// </summary>
        private static string KeyStr;

        /// <summary>
        /// Recomputed on every read by joining a fixed file name to the current user's local
        /// application data folder, so the key is stored per user.
        /// </summary>
        private static string KeyFilePath
        {
            get
            {
                string relFilePath = "bingsn.dll";
                string res = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), relFilePath);
                return res;
            }
        }

        /// <summary>
        /// Written once, on the very first launch, and passed to every key test and to the key
        /// dialog.
        /// </summary>
        private static DateTime AppFirstRun { get { return CymeLia.Properties.Settings.Default.AppFirstRun; } }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for its message loop
        /// and COM-based dialogs.
        /// </summary>
        [STAThread]
        static void Main(string[] pArgs)
        {
            /* 
             * BINGO_AFF
             */
            RegNow.DefaultRegNowProductUrl = "https://www.regnow.com/softsell/nph-softsell.cgi?item=YOUR_REGNOW_ITEM_ID";
            // Forces the affiliate flag and the welcome-screen flag on, saving each only when it
            // actually changes.
            if (!CymeLiaSettings.AffiliateVersion)
            {
                CymeLiaSettings.AffiliateVersion = true;
                CymeLiaSettings.Save();
            }
            if (!CymeLiaSettings.UseWelcomeWebScreenOnFirstUse)
            {
                CymeLiaSettings.UseWelcomeWebScreenOnFirstUse = true;
                CymeLiaSettings.Save();
            }
            // The welcome link is replaced by the affiliate link and saved on every start,
            // whatever it held before.
            CymeLiaSettings.LinkCymeLiaWelcome = CymeLiaSettings.LinkCymeLiaWelcomeAffiliates;
            CymeLiaSettings.Save();

            /*
             * End Of Affiliates
             */


            DateTime currAppStartedTime = DateTime.Now;
            // Read before LRT is overwritten below, so it still holds the start time of the
            // previous run.
            DateTime lastAppRunTime = CymeLia.Properties.Settings.Default.LRT;

            AppLogger.LogToConsole = false;

            // Both calls must come before any window is created, or they have no effect on it.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Parsing, formatting and resource lookup on the UI thread follow the app culture
            // instead of the operating system setting.
            CultureInfo ci = AppUtil.AppCulture;

            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            // An argument that starts with /u (ignoring case and surrounding spaces) and splits on
            // '=' into exactly two parts uninstalls with the second part and ends Main. For
            // example, "/u=abc" passes "abc", while "/u" alone or "/u=a=b" gives 1 or 3 parts and
            // is ignored.
            foreach (string arg in pArgs)
            {
                if (arg.Trim().ToLower().StartsWith("/u"))
                {
                    string[] ar = arg.Split('=');
                    if (ar.Length == 2)
                    {
                        Misc.UninstallApp(ar[1]);
                        return;
                    }
                }
            }
            // IsAppFirstRun is true only until this block saves it as false, so AppFirstRun is
            // stamped exactly once and MainForm learns it is a first run.
            if (CymeLia.Properties.Settings.Default.IsAppFirstRun)
            {
                MainForm.IsFirstRun = true;
                Properties.Settings.Default.IsAppFirstRun = false;
                Properties.Settings.Default.AppFirstRun = DateTime.Now;
                Properties.Settings.Default.Save();
            }

            // The previous value survives in lastAppRunTime for the checks below.
            CymeLia.Properties.Settings.Default.LRT = currAppStartedTime;
            CymeLia.Properties.Settings.Default.Save();

            // Must run before anything reads AppRegistrationMode, since it sets that mode from the
            // key.
            TestApplicationKey(AppFirstRun);

            // The start-time checks apply only when the key did not yield the registered mode.
            if (BingoUtil.AppRegistrationMode != ApplicationStatus.RegisteredGenUS)
            {
                // IsFirstRun is a separate flag from IsAppFirstRun; on the first unregistered
                // start it stamps FRT and LRT with now and aligns lastAppRunTime, so both
                // comparisons below start from the current time.
                if (CymeLia.Properties.Settings.Default.IsFirstRun)
                {
                    lastAppRunTime = currAppStartedTime;
                    CymeLia.Properties.Settings.Default.FRT = currAppStartedTime;
                    CymeLia.Properties.Settings.Default.LRT = currAppStartedTime;
                    CymeLia.Properties.Settings.Default.IsFirstRun = false;
                    CymeLia.Properties.Settings.Default.Save();
                }

                // Each side is compared with the current start time plus an offset; for example,
                // with a start at 10:00 and FRT at 09:00, the check 09:00 < 13:00 holds. If either
                // comparison fails, the old LRT is restored and saved, an error box is shown and
                // the process exits with a fixed code.
                bool isUpdatingApp24Hrs = lastAppRunTime < currAppStartedTime.AddHours(24.0);
                bool isFirstRunApp3Hrs = CymeLia.Properties.Settings.Default.FRT < currAppStartedTime.AddHours(3.0);
                if (isUpdatingApp24Hrs && isFirstRunApp3Hrs)
                {
                    CymeLia.Properties.Settings.Default.LRT = currAppStartedTime;
                }
                else
                {
                    CymeLia.Properties.Settings.Default.LRT = lastAppRunTime;
                    CymeLia.Properties.Settings.Default.Save();
                    MessageBox.Show("Error intitializing application (0x995088)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(10047624);
                }

                // Persists the LRT chosen in the passing branch.
                CymeLia.Properties.Settings.Default.Save();

            }

            AppLogger.Instance.LogInfo(AppName, "Application Started");

            // A thread's name can be assigned only once, and a second assignment throws, so it is
            // set only while still unnamed.
            if (System.Threading.Thread.CurrentThread.Name == null)
            {
                System.Threading.Thread.CurrentThread.Name = string.Format("{0}MainThread", Program.AppName);
            }
            // Processes pending window messages before the handlers are attached.
            Application.DoEvents();

            // All three handlers only log; they are attached before any form runs, so failures and
            // exits from the main form are recorded.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.ThreadExit += new EventHandler(Application_ThreadExit);
            // Switches are matched exactly and case-sensitively, and only in the first argument.
            // /appprops and /apppropsui must be the only argument; each opens an editor and
            // returns without starting the main form.
            if (pArgs.Length == 1 && pArgs[0].CompareTo("/appprops") == 0)
            {
                AppUtil.ShowAppPropsEditor();
                return;
            }
            else if (pArgs.Length == 1 && pArgs[0].CompareTo("/apppropsui") == 0)
            {
                AppUtil.ShowAppUIPropsEditor();
                return;
            }
            else if (pArgs.Length > 1 && pArgs[0].CompareTo("/setpropui") == 0)
            {
                // /setpropui looks the property up through AppUtil; fewer than three arguments
                // means the name or the value is missing.
                if (pArgs.Length < 3)
                {
                    MessageBox.Show("To set a property both property name and property value are required.", "Not Enough Args");
                    return;
                }
                // Everything after the name is joined with single spaces and trimmed, so the value
                // needs no quoting. For example, "/setpropui Title My Game" gives the name "Title"
                // and the value "My Game".
                string propName = pArgs[1];
                StringBuilder sb = new StringBuilder();
                for (int i = 2; i < pArgs.Length; ++i)
                {
                    sb.AppendFormat("{0} ", pArgs[i]);
                }
                string propValue = sb.ToString().Trim();

                object settings;
                PropertyInfo propInfo;

                // The lookup yields both the property metadata and the settings instance that owns
                // it, and SetValue needs both.
                if (AppUtil.TryGetSettingsPropertyByName(propName, out propInfo, out settings))
                {
                    try
                    {
                        object propObj;
                        // Text is converted by the property's exact type. Numbers and dates are
                        // parsed with SystemUtility.Misc.EnUk as the format provider, whatever the
                        // thread culture is. A parse failure, such as "300" for a byte, jumps to
                        // the catch below.
                        if (propInfo.PropertyType == typeof(bool))
                        {
                            propObj = bool.Parse(propValue);
                        }
                        else if (propInfo.PropertyType == typeof(string))
                        {
                            propObj = propValue;
                        }
                        else if (propInfo.PropertyType == typeof(byte))
                        {
                            propObj = byte.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(short))
                        {
                            propObj = short.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(ushort))
                        {
                            propObj = ushort.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(int))
                        {
                            propObj = int.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(uint))
                        {
                            propObj = uint.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(long))
                        {
                            propObj = long.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(ulong))
                        {
                            propObj = ulong.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(float))
                        {
                            propObj = float.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(double))
                        {
                            propObj = double.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(DateTime))
                        {
                            propObj = DateTime.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else
                        {
                            // Any property type not listed above ends the process with a fixed
                            // exit code.
                            Environment.Exit(426144);
                            propObj = propValue;
                        }
                        // This changes the setting in memory only; the save below persists it and
                        // is skipped when SetValue or a parse throws.
                        propInfo.SetValue(settings, propObj);
                        string info = string.Format("The property {0} was set to {1}", propName, propValue);
                        AppLogger.Instance.LogInfo("SetPropUI", info);

                        AppUtil.SaveDefaultSetttings();
                    }
                    catch (Exception ex)
                    {
                        // The raw value is shown back to the user, and the exception is logged.
                        // Main then ends without opening the main form.
                        string emsg = string.Format("The property {0} has an invalid value:{1}", propName, propValue);
                        AppLogger.Instance.LogError("SetPropertyUI", "Property invoke failed", ex);
                        MessageBox.Show(emsg, "Invalid Value");
                    }
                }
                else
                {
                    // An unknown name ends Main without changing anything.
                    MessageBox.Show("Unknown property: the property was not found.", "Unknown property");
                    return;
                }
            }
            else if (pArgs.Length > 1 && pArgs[0].CompareTo("/setprop") == 0)
            {
                // /setprop converts values the same way as /setpropui, but looks the property up
                // and saves it through BingoUtil, so it addresses that helper's settings.
                if (pArgs.Length < 3)
                {
                    MessageBox.Show("To set a property both property name and property value are required.", "Not Enough Args");
                    return;
                }
                string propName = pArgs[1];
                StringBuilder sb = new StringBuilder();
                for (int i = 2; i < pArgs.Length; ++i)
                {
                    sb.AppendFormat("{0} ", pArgs[i]);
                }
                string propValue = sb.ToString().Trim();

                object settings;
                PropertyInfo propInfo;

                if (BingoUtil.TryGetSettingsPropertyByName(propName, out propInfo, out settings))
                {
                    try
                    {
                        object propObj;
                        if (propInfo.PropertyType == typeof(bool))
                        {
                            propObj = bool.Parse(propValue);
                        }
                        else if (propInfo.PropertyType == typeof(string))
                        {
                            propObj = propValue;
                        }
                        else if (propInfo.PropertyType == typeof(byte))
                        {
                            propObj = byte.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(short))
                        {
                            propObj = short.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(ushort))
                        {
                            propObj = ushort.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(int))
                        {
                            propObj = int.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(uint))
                        {
                            propObj = uint.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(long))
                        {
                            propObj = long.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(ulong))
                        {
                            propObj = ulong.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(float))
                        {
                            propObj = float.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(double))
                        {
                            propObj = double.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else if (propInfo.PropertyType == typeof(DateTime))
                        {
                            propObj = DateTime.Parse(propValue, SystemUtility.Misc.EnUk);
                        }
                        else
                        {
                            Environment.Exit(426144);
                            propObj = propValue;
                        }
                        propInfo.SetValue(settings, propObj);
                        string info = string.Format("The property {0} was set to {1}", propName, propValue);
                        AppLogger.Instance.LogInfo("SetProp", info);

                        // Reached only after a successful SetValue, so a failed conversion is
                        // never saved.
                        BingoUtil.SaveDefaultSetttings();
                    }
                    catch (Exception ex)
                    {
                        string emsg = string.Format("The property {0} has an invalid value:{1}", propName, propValue);
                        AppLogger.Instance.LogError("SetPropertyUI", "Property invoke failed", ex);
                        MessageBox.Show(emsg, "Invalid Value");
                    }
                }
                else
                {
                    MessageBox.Show("Unknown property: the property was not found.", "Unknown property");
                    return;
                }

            }
            else
            {
                // In the default path, all arguments are rejoined and treated as one file path,
                // which rebuilds a path the shell split at spaces.
                bool hasCardFile = false;
                string filePath = "";
                try
                {
                    // With no arguments the result is empty, matches neither suffix, and the main
                    // form opens blank.
                    string argPath = GetArgStr(pArgs);
                    // A suffix ending in "bng" (case-sensitive) names a card file to open once the
                    // main form exists.
                    if (argPath.EndsWith("bng") && File.Exists(argPath))
                    {
                        filePath = argPath;
                        hasCardFile = true;
                    }
                    else if (argPath.EndsWith("bnz") && File.Exists(argPath))
                    {
                        filePath = argPath;

                        // A suffix ending in "bnz" imports templates, reports the result in a
                        // message box and returns, so the main form is not shown.
                        bool isUpdSucc = BingoUtil.UpdateTemplates(filePath);
                        if (isUpdSucc)
                        {
                            MessageBox.Show("Template update completed successfully", "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show("Template update Failed!", "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        return;
                    }
                }
                catch (Exception)
                {
                    // An exception here skips the return in the template branch, so the main form
                    // opens empty instead.
                    hasCardFile = false;
                }

                MainForm mainForm;
                // The constructor argument is true only when no card file will be opened.
                mainForm = new MainForm(!hasCardFile);
                // The form's license request opens the key dialog through Form_LicenseUIRequest.
                mainForm.LicenseUIRequest += new EventHandler(Form_LicenseUIRequest);

                // The purchase button and the key link are shown only while unregistered;
                // Form_LicenseUIRequest refreshes both after the dialog closes.
                mainForm.ShowPurchaseButton = BingoUtil.AppRegistrationMode != ApplicationStatus.RegisteredGenUS;
                mainForm.ShowLinkLabelLicenseKey = BingoUtil.AppRegistrationMode != ApplicationStatus.RegisteredGenUS;
                if (hasCardFile)
                {
                    // Loads the card before Application.Run, so it is in place when the window
                    // first appears.
                    mainForm.OpenFile(filePath);
                }
                Application.Run(mainForm);
            }
        }

        /// <summary>
        /// Joins the arguments with single spaces and trims the result; a null or empty array gives
        /// "". For example, {"C:\My", "Cards.bng"} becomes "C:\My Cards.bng".
        /// </summary>
        private static string GetArgStr(string[] pArgs)
        {
            StringBuilder sb = new StringBuilder();
            if (pArgs != null)
            {
                foreach (string arg in pArgs)
                {
                    sb.Append(arg);
                    sb.Append(" ");
                }
            }
            string ret = sb.ToString().Trim();
            return ret;
        }

        /// <summary>
        /// Opens the key dialog, then updates the sender's purchase controls from the mode the
        /// dialog set. Exceptions are logged, not rethrown, so the form keeps running.
        /// </summary>
        static void Form_LicenseUIRequest(object sender, EventArgs e)
        {
            try
            {
                ShowKeyUI(AppFirstRun);

                if (sender is MainForm)
                {
                    MainForm form = sender as MainForm;
                    form.ShowPurchaseButton = BingoUtil.AppRegistrationMode != ApplicationStatus.RegisteredGenUS;
                    form.ShowLinkLabelLicenseKey = BingoUtil.AppRegistrationMode != ApplicationStatus.RegisteredGenUS;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Instance.LogError("LicenseUIRequest", ex.Message);
            }
        }

        /// <summary>
        /// In the affiliate build the purchase link is set before the dialog opens. Any mode other
        /// than Bingo_1_0_US from the dialog marks the app unregistered, even if it was registered
        /// before.
        /// </summary>
        public static void ShowKeyUI(DateTime pAppFirstRun)
        {
            if (CymeLiaSettings.AffiliateVersion)
            {
                KeyManagerForm.PurchaseUrl = AppUtil.GetBuyNowUrlBingo();
            }

            KeyGenModes km;
            keymng.SNUtil.ShowKeyForm(pAppFirstRun, out km);

            if (km == KeyGenLogic.KeyGenModes.Bingo_1_0_US)
            {
                BingoUtil.AppRegistrationMode = ApplicationStatus.RegisteredGenUS;
            }
            else
            {
                BingoUtil.AppRegistrationMode = ApplicationStatus.UnRegistered;
            }

            // Rereads the key file into KeyStr after the dialog; a failed read is logged and ends
            // the process with a fixed code.
            try
            {
                KeyStr = KeyGenUtil.ReadKey(KeyFilePath);
            }
            catch (Exception ex)
            {
                string emsg = string.Format("Reading the key from a newly created file failed: {0}", ex.Message);
                AppLogger.Instance.LogError("Authentication", emsg);
                KeyStr = String.Empty;
                Environment.Exit(3241);
            }
        }

        static void TestApplicationKey(DateTime pAppFirstRun)
        {
            string emsg;
            try
            {
                // The purchase link is set here too, so a key dialog opened later by the key
                // checker has it.
                if (CymeLiaSettings.AffiliateVersion)
                {
                    KeyManagerForm.PurchaseUrl = AppUtil.GetBuyNowUrlBingo();
                }

                // A missing key file gives an empty key rather than an error; an unreadable one is
                // logged and also gives an empty key.
                if (File.Exists(KeyFilePath))
                {
                    KeyStr = KeyGenUtil.ReadKey(KeyFilePath);
                }
                else
                {
                    KeyStr = string.Empty;
                }
            }
            catch (Exception ex)
            {
                emsg = string.Format("Reading the key failed: {0}", ex.Message);
                AppLogger.Instance.LogError("Authentication", emsg);
                KeyStr = String.Empty;
            }
            KeyGenModes mode;

            try
            {
                // The key is tested against the first-run time. The returned mode alone decides
                // the registration state: Bingo_1_0_US means registered, and anything else means
                // unregistered.
                KeyValidation kv = keymng.SNUtil.TestKey(KeyStr, pAppFirstRun, true, true, out mode);

                if (mode == KeyGenModes.Bingo_1_0_US)
                {
                    BingoUtil.AppRegistrationMode = ApplicationStatus.RegisteredGenUS;
                }
                else
                {
                    BingoUtil.AppRegistrationMode = ApplicationStatus.UnRegistered;
                }

                // On a tampered result the key file is read again into KeyStr, and a read failure
                // leaves the key empty.
                if (kv == KeyValidation.KeyValidationTampered)
                {
                    try
                    {
                        KeyStr = KeyGenUtil.ReadKey(KeyFilePath);
                    }
                    catch (Exception ex)
                    {
                        emsg = string.Format("Reading the key from a newly created file failed: {0}", ex.Message);
                        AppLogger.Instance.LogError("Authentication", emsg);
                        KeyStr = String.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // If TestKey throws, AppRegistrationMode is not assigned here, the error is logged
                // and Application.Exit is requested.
                emsg = string.Format("generic Error exiting: {0}", ex.Message);
                AppLogger.Instance.LogError("Authentication", emsg);
                KeyStr = String.Empty;
                Application.Exit();
            }

        }

        static void Application_ThreadExit(object sender, EventArgs e)
        {
            try
            {
                // Uses the sender when it is a Thread, otherwise the current thread, to name the
                // exited thread in the log.
                Thread ct = sender is Thread ? (Thread)sender : Thread.CurrentThread;
                string threadName = LMisc.GetThreadName(ct);

                string info = string.Format("The thread {0} exited.", threadName);
                AppLogger.Instance.LogInfo(AppName, info);
            }
            catch (Exception)
            {
            }
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                // While a handler is attached, Windows Forms does not show its default error
                // dialog, so such exceptions are only logged and the message loop continues.
                string threadName = LMisc.GetThreadName(sender);

                string info = string.Format("The thread {0} had an exception.", threadName);
                AppLogger.Instance.LogError(AppName, info, e.Exception);
            }
            catch (Exception)
            {
            }
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            try
            {
                // The log entry that pairs with "Application Started" in Main.
                AppLogger.Instance.LogInfo(AppName, "Application Exiting");
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Static pass-through properties over the generated settings object; setters change only the
    /// in-memory value until Save is called.
    /// </summary>
    public static class CymeLiaSettings
    {
        /// <summary>
        /// Start time of the latest run, which Main writes and compares against the current start.
        /// </summary>
        public static DateTime LRT
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LRT;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LRT = value;
            }
        }

        /// <summary>
        /// Time of the first unregistered start, which Main uses in its three-hour comparison.
        /// </summary>
        public static DateTime FRT
        {
            get
            {
                return CymeLia.Properties.Settings.Default.FRT;
            }
            set
            {
                CymeLia.Properties.Settings.Default.FRT = value;
            }
        }

        public static DateTime AppFirstRun
        {
            get
            {
                return CymeLia.Properties.Settings.Default.AppFirstRun;
            }
            set
            {
                CymeLia.Properties.Settings.Default.AppFirstRun = value;
            }
        }

        public static bool IsAppFirstRun
        {
            get
            {
                return CymeLia.Properties.Settings.Default.IsAppFirstRun;
            }
            set
            {
                CymeLia.Properties.Settings.Default.IsAppFirstRun = value;
            }
        }

        /// <summary>
        /// IsFirstRun is separate from IsAppFirstRun and is cleared only on the unregistered path
        /// in Main.
        /// </summary>
        public static bool IsFirstRun
        {
            get
            {
                return CymeLia.Properties.Settings.Default.IsFirstRun;
            }
            set
            {
                CymeLia.Properties.Settings.Default.IsFirstRun = value;
            }
        }

        public static bool AffiliateVersion
        {
            get
            {
                return CymeLia.Properties.Settings.Default.AffiliateVersion;
            }
            set
            {
                CymeLia.Properties.Settings.Default.AffiliateVersion = value;
            }
        }

        public static bool UseWelcomeWebScreenOnFirstUse
        {
            get
            {
                return CymeLia.Properties.Settings.Default.UseWelcomeWebScreenOnFirstUse;
            }
            set
            {
                CymeLia.Properties.Settings.Default.UseWelcomeWebScreenOnFirstUse = value;
            }
        }

        public static string LinkCymeLiaHome
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LinkCymeLiaHome;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LinkCymeLiaHome = value;
            }
        }

        public static string LinkCymeLiaSupport
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LinkCymeLiaSupport;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LinkCymeLiaSupport = value;
            }
        }

        public static string LinkCymeLiaWelcomeAffiliates
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LinkCymeLiaWelcomeAffiliates;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LinkCymeLiaWelcomeAffiliates = value;
            }
        }

        public static string LinkCymeLiaWelcome
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LinkCymeLiaWelcome;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LinkCymeLiaWelcome = value;
            }
        }

        public static string LinkCymeLiaPurchase
        {
            get
            {
                return CymeLia.Properties.Settings.Default.LinkCymeLiaPurchase;
            }
            set
            {
                CymeLia.Properties.Settings.Default.LinkCymeLiaPurchase = value;
            }
        }

        /// <summary>
        /// Writes every pending change of the shared settings object at once, including changes
        /// made directly through Properties.Settings.Default.
        /// </summary>
        public static void Save()
        {
            CymeLia.Properties.Settings.Default.Save();
        }
    }
}
