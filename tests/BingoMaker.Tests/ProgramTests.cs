/*
 * Checks the application's entry point and installer hook through what they visibly do: the
 * default board's shape, a saved library setting, and external programs started by a command-line
 * switch or by installer commit. `Main` is not public, so the tests call it through reflection
 * with a single string-array argument. To check that a program was started, a shell script is
 * written under the expected executable name, and the test waits for it to record its arguments.
 * Settings, `PATH` and the current folder are process-wide, so the tests put them back in
 * `finally` blocks.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BingoLogic;
using CymeLia;
using Xunit;

namespace BingoMaker.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void DefaultBoardIsBINGOStyleWith75Numbers()
        {
            var board = AppUtil.CreateDefaultBoard();

            Assert.Equal(75, board.BingoItems.Count);
            // Index 74 is the 75th item, so the list must end with the number 75.
            Assert.Equal("75", board.BingoItems[74]);
            Assert.Equal("BINGO", board.HeaderText);
            Assert.Equal(5, board.Rows);
            Assert.Equal(5, board.Columns);
            Assert.True(board.Properties.UseBINGOStyle);
            // Five columns of 15 numbers each add up to the 75 items checked above.
            Assert.Equal(new[] { 15, 15, 15, 15, 15 }, board.Properties.BingoDividers);
        }

        [Fact]
        public void SetPropSwitchSetsAndSavesALibrarySetting()
        {
            var settings = BingoUtil.GetAppSettings();
            // The setting is saved to disk, so the real value is kept here and written back in the
            // `finally` block.
            var old = (string)settings["BingoItemsDir"];
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new[] { "/setprop", "BingoItemsDir", dir } });
                // Reloading makes the assertion depend on what `Main` saved rather than on values
                // already held by this settings object.
                settings.Reload();

                Assert.Equal(dir, BingoUtil.BingoItemsDir);
            }
            finally
            {
                settings["BingoItemsDir"] = old;
                settings.Save();
            }
        }

        /// <summary>
        /// Writes an executable script that records its arguments in the file "started" beside it.
        /// </summary>
        private static string WriteRecorder(string pPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(pPath));
            // The script writes all of its arguments, joined by spaces (`$*`), to a file named
            // `started` in the script's own folder, found with `dirname "$0"`.
            File.WriteAllText(pPath, "#!/bin/sh\necho \"$*\" > \"$(dirname \"$0\")/started\"\n");
            // The script can only be launched once it has the execute bit, and waiting makes sure
            // `chmod` has finished before the caller starts anything.
            Process.Start("chmod", "+x \"" + pPath + "\"").WaitForExit();
            return Path.Combine(Path.GetDirectoryName(pPath), "started");
        }

        private static string WaitForRecord(string pPath)
        {
            // Polls at most 50 times at 100 ms, about five seconds. If the file never appears,
            // `ReadAllText` throws and the test fails.
            for (int i = 0; i < 50 && !File.Exists(pPath); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // The shell creates the file before `echo` writes into it, so a short extra wait
            // avoids reading it while it is still empty.
            System.Threading.Thread.Sleep(100);
            return File.ReadAllText(pPath).Trim();
        }

        [Fact]
        public void UninstallSwitchRunsWindowsInstaller()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var record = WriteRecorder(Path.Combine(dir, "msiexec.exe"));
            var oldPath = Environment.GetEnvironmentVariable("PATH");
            // Putting the temp folder first on `PATH` makes the recorder win over any real
            // `msiexec`; the colon separator assumes a Unix-like system.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + oldPath);
            try
            {
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new[] { "/u={PRODUCT}" } });

                // The product code after `=` in the `/u` switch is passed to the installer after
                // `/x`.
                Assert.Equal("/x {PRODUCT}", WaitForRecord(record));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", oldPath);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void InstallerCommitStartsThePostInstallHelper()
        {
            // Under Mono the Program Files folder is empty, so the helper is looked for in the
            // current folder.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var record = WriteRecorder(Path.Combine(dir, "CymeLia", "PostInstStarter.exe"));
            var oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                new BingoInstaller().Commit(new Hashtable());

                // The helper is expected to receive the current process id as its only argument.
                Assert.Equal(Process.GetCurrentProcess().Id.ToString(), WaitForRecord(record));
            }
            finally
            {
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(dir, true);
            }
        }
    }
}
