/*
 * Runs the AutoUpdates assembly under Mono as a child process and checks what it prints. One test
 * starts it from the temp folder it is given, where it goes straight to the update. The other
 * starts it from a program folder, checks that it copies itself into the temp folder, and checks
 * that the installer path comes through the restart intact. Each test makes its own folders and
 * deletes them in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using AutoUpdates;
using Xunit;

namespace BingoMaker.Tests
{
    public class AutoUpdatesTests
    {
        /// <summary>
        /// Runs the updater with Mono in pWorkingDirectory, pTemp as its temp folder and no input; returns what it printed.
        /// </summary>
        private static string RunUpdater(string pArguments, string pWorkingDirectory, string pTemp)
        {
            var start = new ProcessStartInfo("mono", pArguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardInput = true;
            start.WorkingDirectory = pWorkingDirectory;
            // TMPDIR is where the runtime's temp path comes from on Unix, so this steers the
            // updater to the given folder.
            start.EnvironmentVariables["TMPDIR"] = pTemp;
            using (var process = Process.Start(start))
            {
                // Standard input is closed at once, so any read of it sees end of input rather
                // than waiting for a key.
                process.StandardInput.Close();
                // Output is read to the end before WaitForExit, so a full output pipe cannot leave
                // both processes waiting on each other.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void UpdaterInTheTempFolderPerformsTheUpdate()
        {
            // The temp folder of the run is a folder of the test's own, holding the updater's copy.
            var temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var updater = Path.Combine(temp, "AutoUpdates.exe");
            File.Copy(typeof(Updater).Assembly.Location, updater);
            int endedProcess;
            // Starting the true command and waiting for it gives the id of a process that has
            // already exited, which is passed as procid.
            using (var ended = Process.Start("true"))
            {
                ended.WaitForExit();
                endedProcess = ended.Id;
            }
            try
            {
                // The doubled braces put a literal {PRODUCT} into the arguments as the product
                // code.
                string output = RunUpdater(string.Format("\"{0}\" {{PRODUCT}} procid={1} /bin/true", updater, endedProcess), temp, temp);

                Assert.Contains("Updater is performing update...", output);
                Assert.Contains("Exe path = /bin/true", output);
                Assert.Contains("Product Code = {PRODUCT}", output);
            }
            finally
            {
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void UpdaterStartedElsewhereRestartsFromTheTempFolderWithTheWholeInstallerPath()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var folder = Directory.CreateDirectory(Path.Combine(root, "program")).FullName;
            var temp = Directory.CreateDirectory(Path.Combine(root, "temp")).FullName;
            // The double space in the folder name shows whether the path is split or squeezed on
            // its way through the restart; the file itself is never created.
            var installer = Path.Combine(root, "my  setup", "setup.exe");
            File.Copy(typeof(Updater).Assembly.Location, Path.Combine(folder, "AutoUpdates.exe"));
            try
            {
                // Started from another folder than its own, as the program starts it.
                string output = RunUpdater(string.Format("\"{0}\" {{PRODUCT}} \"{1}\"", Path.Combine(folder, "AutoUpdates.exe"), installer), root, temp);

                Assert.Contains("Copying files.Done!", output);
                Assert.True(File.Exists(Path.Combine(temp, "AutoUpdates.exe")));
                // The exact path followed by a newline must appear, so a truncated or altered path
                // fails.
                Assert.Contains("Updater is performing update..." + Environment.NewLine + "Exe path = " + installer + Environment.NewLine, output);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
