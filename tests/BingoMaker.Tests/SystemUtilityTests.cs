/*
 * Checks the INI parser and the zip helpers of `SystemUtility`. The INI cases pass the lines in
 * directly. Each zip test builds an archive with SharpZipLib in a unique temp folder, calls
 * `Misc.Extract` or `Misc.PackFiles`, and removes what it created in `finally`.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using SystemUtility;
using SystemUtility.Ini;
using Xunit;

namespace BingoMaker.Tests
{
    public class SystemUtilityTests
    {
        [Fact]
        public void IniFileRefusesMalformedLines()
        {
            // A section header without its closing bracket is rejected.
            Assert.Throws<IniException>(() => IniFile.FromIniFile("a.ini", new[] { "[Section" }));
            // Inside a section, a line with no `=` is rejected.
            Assert.Throws<IniException>(() => IniFile.FromIniFile("a.ini", new[] { "[Section]", "novalue" }));
            // Only the first `=` splits name from value, so `Name=x=1` yields the value `x=1`.
            Assert.Equal("x=1", IniFile.FromIniFile("a.ini", new[] { "[Section]", "Name=x=1" }).GetProperty("Name", ""));
        }

        [Fact]
        public void ExtractWritesFilesUnderTheirFolderEntries()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var zip = Path.Combine(dir, "pack.bnz");
            var output = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            try
            {
                using (var stream = new ZipOutputStream(File.Create(zip)))
                {
                    // A name ending in `/` is a folder entry. The assertion below shows that
                    // `Extract` returns only file paths, not folders.
                    stream.PutNextEntry(new ZipEntry("lists/"));
                    stream.PutNextEntry(new ZipEntry("lists/Planets.txt"));
                    // The single byte 77 is the character `M`, which the read-back below expects.
                    stream.Write(new byte[] { 77 }, 0, 1);
                }

                // The entry's `/` separator becomes the platform's own separator, because the
                // expected path is built with `Path.Combine`.
                Assert.Equal(new[] { Path.Combine(output, "lists", "Planets.txt") }, Misc.Extract(zip, output));
                Assert.Equal("M", File.ReadAllText(Path.Combine(output, "lists", "Planets.txt")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PackingAMissingFileFails()
        {
            var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            try
            {
                // The archive name is a fresh GUID, so the input path with `.missing` added cannot
                // exist.
                Assert.Throws<FileNotFoundException>(() => Misc.PackFiles(new[] { zip + ".missing" }, zip));
            }
            finally
            {
                // `File.Delete` does not throw for a missing file, so this cleanup works whether
                // or not `PackFiles` created the archive.
                File.Delete(zip);
            }
        }

        [Fact]
        public void ExtractRefusesEntryOutsideOutputFolder()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var zip = Path.Combine(dir, "evil.zip");
            var output = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            try
            {
                using (var stream = new ZipOutputStream(File.Create(zip)))
                {
                    // Resolved against the output folder, `../evil.txt` would land one level up,
                    // in the test folder.
                    stream.PutNextEntry(new ZipEntry("../evil.txt"));
                    stream.Write(new byte[] { 1 }, 0, 1);
                }

                Assert.Throws<InvalidDataException>(() => Misc.Extract(zip, output));
                // Checks that nothing was written outside the output folder before the exception.
                Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
