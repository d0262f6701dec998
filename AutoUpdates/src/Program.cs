/*
 * Runs a two-stage self-updater driven by command-line arguments. When started outside the temp
 * folder, it may first wait for the process named by a procid= argument to exit. It then copies
 * AutoUpdates.exe into the temp folder and starts that copy with the product code and target path.
 * When started from the temp folder, it passes both values to Updater.PerformUpdate. Errors are
 * printed instead of thrown, and TestUpdate is a separate interactive download-and-install loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Diagnostics;

namespace AutoUpdates
{
    class Program
    {

        static void Main(string[] args)
        {
            try
            {
                string exePath = Assembly.GetAssembly(typeof(Program)).Location;
                string curDir = Path.GetDirectoryName(exePath);
                // GetDirectoryName drops the trailing separator of the temp path so that it can be
                // compared with curDir below.
                string tmpDir = Path.GetDirectoryName(Path.GetTempPath());

                Console.WriteLine(curDir);
                Console.WriteLine(tmpDir);


                DirectoryInfo dirCur = new DirectoryInfo(curDir);
                DirectoryInfo dirTemp = new DirectoryInfo(tmpDir);


                // The first argument is always read as the product code, and it is empty when no
                // arguments are given.
                string productCode = args.Length > 0 ? args[0] : "";

                bool waited = WaitForCallingProcessToExit(args);

                // The target path comes after the procid argument when a wait happened. For
                // example, CODE procid=1234 C:\App\app.exe reads index 2, while the relaunched
                // copy gets only CODE and the path and reads index 1.
                string exePathToUpdate = Utils.GetArgStr(args, waited ? 2 : 1);

                // The comparison ignores case and trailing backslashes, so the temp folder spelled
                // differently still selects the second stage.
                if (dirTemp.FullName.ToLower().TrimEnd(new char[] { '\\' }) != dirCur.FullName.ToLower().TrimEnd(new char[] { '\\' }))
                {
                    //First copy file to temp path
                    var sourceExePath = Path.Combine(curDir, "AutoUpdates.exe");
                    var destExePath = Path.Combine(Path.GetTempPath(), "AutoUpdates.exe");

                    Console.WriteLine("Copying files...");

                    // Overwrites any earlier copy left in the temp folder.
                    System.IO.File.Copy(sourceExePath, destExePath, true);

                    Console.WriteLine("Copying files.Done!");

                    Console.WriteLine("Restarting process...");

                

                    Console.WriteLine("Exe path = {0}", exePathToUpdate);
                    Console.WriteLine("Dest path = {0}", destExePath);

                    // The path is quoted so that spaces stay inside one argument. No procid is
                    // passed, so the copy does not wait and reads the path at index 1.
                    Process.Start(destExePath, String.Format("{0} \"{1}\"", productCode, exePathToUpdate));

                }
                else
                {
                   
                    Console.WriteLine("Updater is performing update...");
                  
                    Console.WriteLine("Exe path = {0}", exePathToUpdate);
                    Console.WriteLine("Product Code = {0}", productCode);
                    
                    Updater.PerformUpdate(exePathToUpdate, productCode);
            }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: {0}", ex.Message);
                Console.WriteLine("ERROR: {0}", ex.StackTrace);
            }

            Console.WriteLine("Press enter to exit...");

            // Blocks until Enter is pressed in both stages and after errors.
            Console.ReadLine();
        }

        /// <summary>
        /// Returns true when a procid= argument names a process that is already gone or that was
        /// polled, and false when no such argument parses or polling throws. Main uses the result
        /// to choose which argument holds the target path.
        /// </summary>
        static bool WaitForCallingProcessToExit(string[] pArgs)
        {

            bool tryWait = false;

            int procId = 0;

            bool bFound = false;

            Process pr = null;

            for(int i= 0;i < pArgs.Length;i++)
            {
                if(pArgs[i].ToLower().StartsWith("procid="))
                {
                    // Takes the text between the first and second '='. For example, procid=1234
                    // gives 1234.
                    string str_procid = pArgs[i].Split(new char[] { '=' })[1];

                    if(int.TryParse(str_procid,out procId))
                    {
                        try
                        {
                            // GetProcessById throws ArgumentException when no process has that id,
                            // and this is read as the caller having already exited.
                            pr = Process.GetProcessById(procId);

                            bFound = (pr != null);
                        }
                        catch (ArgumentException)
                        {
                            Console.WriteLine("Calling process was not found. Assuming that the process already exited");
                            return true;
                        }
                    }

                }
            }

            if (bFound)
            {
                Console.WriteLine("Calling process found. Waiting for exit...");

                try
                {
                    int maxWait = 20;
                    int currWait = 0;

                    // Polls once a second for at most 20 tries, then continues whether or not the
                    // process has ended.
                    while (currWait < maxWait && !pr.HasExited)
                    {
                        currWait++;
                        Console.Write(".");
                        Thread.Sleep(1000);
                    }

                    Console.WriteLine();
                    Console.WriteLine("Process exited!");

                    tryWait = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: {0}", ex.Message);
                }
            }
            else
            {
                tryWait = false;
                Console.WriteLine("Calling process was not found. Assuming that the process already exited");
            }

            return tryWait;
        }


        /// <summary>
        /// Loops with no exit. Each pass reads a version and asks Updater whether the online one is
        /// newer. If it is, the pass downloads the installer, uninstalls the product and starts the
        /// installer.
        /// </summary>
        static void TestUpdate()
        {
            string installerUrl = "http://www.cymelia.example/files/cymeliasetup.exe";

            string versionInfoUrl = "http://www.cymelia.example/files/lastversion.html";


            string installerPath = "TEST.exe";

            string productCode = "{7FD3EB1B-5325-4CE1-ADE0-B1677CCFE83C}";

            if (File.Exists(installerPath))
            {
                File.Delete(installerPath);
            }

           

            int minor = 1, major = 3;

            while (true)
            {

                Console.WriteLine("Enter major:");
                string str_major = Console.ReadLine().Trim();

                Console.WriteLine("Enter minor:");
                string str_minor = Console.ReadLine().Trim();

                Console.WriteLine("Checking...");

                // TryParse sets the value to 0 on unparsable input, so the initial 1 and 3 are
                // always replaced.
                int.TryParse(str_minor, out minor);
                int.TryParse(str_major, out major);


                int onlineMajor, onlineMinor;

                bool update = AutoUpdates.Updater.CheckIfUpdateIsRequired(major, minor, versionInfoUrl, out onlineMajor, out onlineMinor);

                Console.WriteLine("{0} from {1}.{2} to {3}.{4}", update ? "You should update" : "Dont update", major, minor, onlineMajor, onlineMinor);

                int actualTotalBytes = 0;

                //TEST: Downloading file
                if (update)
                {
                    string actualUrl;
                    using (FileStream fileStr = File.Create(installerPath))
                    {
                        using (Stream str = Utils.GetPageContentStream(installerUrl, out actualUrl, false, true))
                        {

                            bool ignore = false;

                            int bytesRead = 1;

                            int totalBytesRead = 0;

                            int bufferSize = 1024 * 100;//100 KB

                            byte[] buffer = new byte[bufferSize];

                            // bytesRead starts at 1 so the loop body runs at least once, and the
                            // loop ends when Read returns 0.
                            while (bytesRead > 0)
                            {
                                bytesRead = 0;
                                bytesRead = str.Read(buffer, 0, bufferSize);


                                totalBytesRead += bytesRead;
                                actualTotalBytes += bytesRead;
                                fileStr.Write(buffer, 0, bytesRead);

                                // Reports at most once per wall-clock second divisible by 5. The
                                // first read in such a second sets ignore, and any read in another
                                // second clears it.
                                if ((DateTime.Now.Second) % 5 == 0)
                                {
                                    if (ignore == false)
                                    {
                                        ignore = true;

                                        int totalKBRead = totalBytesRead / 1024;

                                        // Treats five seconds as having passed since the last
                                        // report. For example, 2,560,000 bytes since then give
                                        // 2560000 / 5120 = 500 KB/s.
                                        int kbPerSec = actualTotalBytes / (1024 * 5);

                                        Console.WriteLine("Transfered {0} KB. Speed {1} KB/s", totalKBRead, kbPerSec);

                                        actualTotalBytes = 0;
                                    }
                                }
                                else
                                {
                                    ignore = false;
                                }

                            }


                        }

                        fileStr.Flush();
                    }

                    //First uninstall the app
                    AutoUpdates.Updater.UninstallApp(productCode);
                    // Runs the installer from the same relative path it was downloaded to, while
                    // the loop goes on to the next pass.
                    Process.Start(installerPath);
                }
                
            }
        }

    }
}
