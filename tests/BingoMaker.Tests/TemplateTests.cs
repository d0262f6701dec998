/*
 * Tests the import of template packages and the loading of word lists, using files in a fresh temp
 * folder. The folder is created by a field initializer and deleted in `Dispose`. Since xUnit
 * builds a new instance for each test, every test gets its own folder. `Write` puts a text file
 * there and returns its path, for use as direct input or as package content.
 */
using System;
using System.IO;
using System.Linq;
using BingoLogic;
using BingoLogic.BingoTemplates;
using SystemUtility;
using Xunit;

namespace BingoMaker.Tests
{
    public class TemplateTests : IDisposable
    {
        private readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        private string Write(string pName, string pText)
        {
            var path = Path.Combine(mDir, pName);
            File.WriteAllText(path, pText);
            return path;
        }

        [Fact]
        public void UpdateTemplatesMovesWordListsToItemsDirOrFails()
        {
            var package = Path.Combine(mDir, "pack.bnz");
            // The package holds one word list (`.txt`) and one other file, so the import's two
            // destinations can both be checked.
            Misc.PackFiles(new[] { Write("Animals.Farm.txt", "cow\npig"), Write("cover.png", "x") }, package);
            // The raw setting values are read so they can be restored, because the properties
            // below are changed to folders under `mDir`.
            string oldItemsDir = BingoUtil.GetAppSettings()["BingoItemsDir"] as string;
            string oldTemplateDir = BingoUtil.GetAppSettings()["TemplateDir"] as string;
            BingoUtil.BingoItemsDir = Path.Combine(mDir, "items");
            BingoUtil.TemplateDir = Path.Combine(mDir, "templates");
            try
            {
                Assert.True(BingoUtil.UpdateTemplates(package));

                // Only the `.txt` word list is moved to the items folder. Other package files stay
                // in the templates folder.
                Assert.Equal("cow\npig", File.ReadAllText(Path.Combine(mDir, "items", "Animals.Farm.txt")));
                Assert.False(File.Exists(Path.Combine(mDir, "templates", "Animals.Farm.txt")));
                Assert.True(File.Exists(Path.Combine(mDir, "templates", "cover.png")));
                // A file that is not a zip makes `UpdateTemplates` return false rather than throw.
                Assert.False(BingoUtil.UpdateTemplates(Write("broken.bnz", "not a zip")));
            }
            finally
            {
                BingoUtil.BingoItemsDir = oldItemsDir;
                BingoUtil.TemplateDir = oldTemplateDir;
            }
        }

        [Fact]
        public void WordListsLoadAndFilter()
        {
            Write("Animals.Farm.txt", "cow\npig\nhen\nduck\ngoat");
            Write("Planets.txt", "Mars\nVenus");
            var lists = new BingoWordListCollection();

            lists.LoadDirectory(mDir);

            // The file `Animals.Farm.txt` yields category `Animals` and name `Farm`. A name with
            // no extra dot gets category `General`, as checked below.
            var farm = lists.Single(l => l.Name == "Farm");
            Assert.Equal("Animals", farm.Category);
            // Only the first four of the five words appear in the sample, joined with `, `.
            Assert.Equal("cow, pig, hen, duck", farm.SampleItems);
            Assert.Equal("General", lists.Single(l => l.Name == "Planets").Category);
            // The search text is lowercase while the data is not, so matching ignores case. With
            // only the first flag set, `animals` matches one list; with only the last two flags
            // set, it matches none.
            Assert.Single(lists.Filter("animals", true, false, false));
            Assert.Empty(lists.Filter("animals", false, true, true));
            // With only the third flag set, `venus` finds the list that contains the word `Venus`.
            Assert.Equal("Planets", lists.Filter("venus", false, false, true).Single().Name);
            // Empty search text with all flags off returns both lists.
            Assert.Equal(2, lists.Filter("", false, false, false).Count);
        }
    }
}
