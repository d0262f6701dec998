/*
 * Static helpers for the update flow: comparing an online version string with a local major.minor
 * pair, downloading an installer into a fresh temp folder while reporting to a BackgroundWorker,
 * uninstalling through msiexec, launching an installer and locating AutoUpdates.exe beside this
 * assembly.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace AutoUpdates
{
    public static class Updater
    {

        /// <summary>
        /// Fetches the version text without following redirects. E.g. online "2.5" against local
        /// 2.3 returns true with outputs 2 and 5, "3.0" against 2.9 also returns true, and "2.3.7"
        /// against 2.3 returns false because only the first two parts count.
        /// </summary>
        public static bool CheckIfUpdateIsRequired(int pMajor, int pMinor, string pVersionUrl,out int onlineMajor, out int onlineMinor)
        {
            onlineMajor = 0;
            onlineMinor = 0;

            bool bShouldUpdate = false;
            try
            {
                string actual_url;
                UrlCheckResults urlRes;
                string str_file_version = Utils.GetPageContent(pVersionUrl,out actual_url,out urlRes,false);

                str_file_version = str_file_version.Trim();

                string[] parts = str_file_version.Split(new char[] { '.' });

                int _onlineMajor, _onlineMinor;

                // A failed fetch returns "#Error", which has no dot, so parts.Length is 1 and the
                // result is false with both outputs 0.
                if (parts.Length > 1 && int.TryParse(parts[0], System.Globalization.NumberStyles.Any, Utils.EnUk.NumberFormat, out _onlineMajor) && int.TryParse(parts[1], System.Globalization.NumberStyles.Any, Utils.EnUk.NumberFormat, out _onlineMinor))
                {
                    onlineMajor = _onlineMajor;
                    onlineMinor = _onlineMinor;

                    if (_onlineMajor > pMajor || (_onlineMajor == pMajor && _onlineMinor > pMinor))
                    {
                        bShouldUpdate = true;
                    }
                }
            }
            catch (Exception)
            {
                onlineMajor = 0;
                onlineMinor = 0;

                bShouldUpdate = false;
            }

            return bShouldUpdate;
                
        }

        /// <summary>
        /// Blocks, polling every 500 ms, until msiexec exits and returns its exit code; 900 is
        /// returned when starting or waiting throws.
        /// </summary>
        public static int UninstallApp(string pProductCode)
        {
            try
            {
                var windir = Environment.GetFolderPath(Environment.SpecialFolder.System);

                string msiexe = Path.Combine(windir, @"msiexec.exe");

                string args = string.Format("/uninstall {0}", pProductCode);

                var pr = Process.Start(msiexe, args);

                while(!pr.HasExited)
                {
                    System.Threading.Thread.Sleep(500);
                }

                return pr.ExitCode;
            }
            catch (Exception)
            {

            }

            return 900;
        }

        /// <summary>
        /// Saves the URL into a GUID-named folder under the temp path, named after the URL's last
        /// segment. pPath is set only when the stream is read to its end; cancellation or an
        /// exception returns false with pPath empty. A null pWorker skips progress and
        /// cancellation.
        /// </summary>
        public static bool DownloadApplication(string pUrl,out string pPath,BackgroundWorker pWorker)
        {
            bool bDone = false;
            pPath = "";

            string filepath = "";

            try
            {
                var tempRoot = Path.GetTempPath();

                var directory = Guid.NewGuid();

                var tempdir = Path.Combine(tempRoot, directory.ToString());

                var tempinfo = Directory.CreateDirectory(tempdir);

                string filename = GetFileNameFromUrl(pUrl);

                filepath = Path.Combine(tempinfo.FullName, filename);

                int currBytes = 0;

                int contentLength = Utils.GetContentLength(pUrl);

                using (var fileStr = File.Create(filepath))
                {
                    String actualUrl;
                    using (var webStr = Utils.GetPageContentStream(pUrl, out actualUrl, false, true))
                    {
                        // Starts at 1 so the loop is entered; the loop ends when Read returns 0.
                        int bytesRead = 1;
                        int totalBytesRead = 0;

                        int bufferSize = 1024 * 16;// 16KB

                        byte[] buffer = new byte[bufferSize];


                        //Used for calculating data rate
                        DateTime dt1 = DateTime.Now;

                        while (bytesRead > 0)
                        {
                            bytesRead = 0;

                            bytesRead = webStr.Read(buffer, 0, bufferSize);

                            totalBytesRead += bytesRead;
                            currBytes += bytesRead;
                            fileStr.Write(buffer, 0, bytesRead);

                            DateTime dt2 = DateTime.Now;
                            TimeSpan dt3 = dt2.Subtract(dt1);

                            // Reports only while the clock's second is even, so every chunk read
                            // in an even second reports. E.g. 2,097,152 bytes after 4 s give
                            // TotalDownloadedKB 2048 and DataRateKB 512.
                            if (dt2.Second % 2 == 0)
                            {
                                DownloadProgress prog;
                                prog.DataRateKB = (int)(totalBytesRead / 1024 / dt3.TotalSeconds);
                                prog.TotalDownloadedKB = totalBytesRead / 1024;
                                // A failed HEAD request gives contentLength 0, so TotalKB and
                                // PercentProgress are 0.
                                prog.TotalKB = contentLength / 1024;

                                if (pWorker != null)
                                    pWorker.ReportProgress(prog.PercentProgress, prog);

                                currBytes = 0;
                            }


                            if (pWorker != null && pWorker.CancellationPending == true)
                            {
                                return false;
                            }
                        }

                    }

                    fileStr.Flush();
                }

                bDone = true;
            }
            catch (Exception)
            {
                bDone = false;
            }

            if (bDone)
            {
                pPath = filepath;
            }

            return bDone;
        }

        /// <summary>
        /// UninstallApp waits for msiexec, so the uninstall finishes before the installer starts;
        /// its exit code is ignored.
        /// </summary>
        public static void PerformUpdate(string pInstallerPath,string pProductCodeToUninstall)
        {
            UninstallApp(pProductCodeToUninstall);

            Process.Start(pInstallerPath);
        }

        private static string GetFileNameFromUrl(string pUrl)
        {
            if(!String.IsNullOrEmpty(pUrl))
            {
                var parts = pUrl.Split(new char[] { '?' })[0].TrimEnd(new char[] { '/' }).Split(new char[] { '/' });

                if(parts.Length > 0)
                {
                    return parts[parts.Length - 1];
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// CodeBase is a file URI, so its path is unescaped (%20 to a space) before the directory
        /// is taken.
        /// </summary>
        public static string AutoUpdatesExePath
        {
            get
            {
                var a = Assembly.GetExecutingAssembly();
                string codeBase = a.CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.Combine(Path.GetDirectoryName(path), "AutoUpdates.exe");
            }
        }
    }

    public struct DownloadProgress
    {
        public int TotalKB;
        public int TotalDownloadedKB;
        public int DataRateKB;

        /// <summary>
        /// Truncates: 511 of 2048 KB gives 24; a non-positive TotalKB gives 0.
        /// </summary>
        public int PercentProgress
        {
            get
            {
                if (TotalKB <= 0) return 0;

                return (int)(((double)TotalDownloadedKB / (double)TotalKB) * 100);
            }
        }
    }
}
