/*
 * Finds a purchase URL in the registry value "BuyURL" under a publisher, application and version
 * key. It checks the local-machine hive first, then the current-user hive, then falls back to
 * DefaultRegNowProductUrl. The parameterless overload takes the product name from the entry
 * assembly's AssemblyProductAttribute and passes a fixed publisher and version "0". Registry
 * errors are logged and treated as not found.
 */
namespace SystemUtility
{
    using Microsoft.Win32;
    using System;
    using System.Reflection;

    public static class RegNow
    {
        public const string CompanyName = "Elvalor Media";
        /// <summary>
        /// This field is public and writable, so callers can replace the URL returned when neither
        /// hive holds one.
        /// </summary>
        public static string DefaultRegNowProductUrl = "https://www.regnow.com/softsell/nph-softsell.cgi?item=REGNOW_ITEM_ID";

        public static string GetBuyURL()
        {
            string product = "CymeLia";
            try
            {
                // GetEntryAssembly can return null in some hosts. The resulting exception falls to
                // the catch, which restores the fixed name.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                object[] customAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
                if ((customAttributes != null) && (customAttributes.Length > 0))
                {
                    if (customAttributes[0] is AssemblyProductAttribute)
                    {
                        product = ((AssemblyProductAttribute) customAttributes[0]).Product;
                    }
                }
            }
            catch (Exception)
            {
                product = "CymeLia";
            }
            return GetBuyURL(CompanyName, product, "0");
        }

        public static string GetBuyURL(string publisher, string appName, string appVer)
        {
            string keyPath = @"\SOFTWARE\Digital River\SoftwarePassport\" + publisher + @"\" + appName + @"\" + appVer;
            string url = string.Empty;
            try
            {
                // GetValue returns null when the key is absent, and the empty default when the
                // value is absent. A value that is not a string becomes null through "as", so
                // either case moves on to the next source.
                object machineValue = Registry.GetValue("HKEY_LOCAL_MACHINE" + keyPath, "BuyURL", string.Empty);
                if (machineValue != null)
                {
                    url = machineValue as string;
                }
            }
            catch (Exception exception)
            {
                url = string.Empty;
                Logger.AppLogger.Instance.LogError("RegNow", "Get url from HKEY_LOCAL_MACHINE", exception);
            }
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    object userValue = Registry.GetValue("HKEY_CURRENT_USER" + keyPath, "BuyURL", string.Empty);
                    if (userValue != null)
                    {
                        url = userValue as string;
                    }
                }
            }
            catch (Exception exception)
            {
                url = string.Empty;
                Logger.AppLogger.Instance.LogError("RegNow", "Get url from HKEY_CURRENT_USER", exception);
            }
            if (string.IsNullOrEmpty(url))
            {
                url = DefaultRegNowProductUrl;
            }
            return url;
        }
    }
}
