/*
 * Drives MainForm through its members: opening a saved card, choosing a word list by filter, and
 * saving edited items and opening them in a second form. It also makes a PDF, or gets the
 * too-few-items message, from CreatePdf. Each test gets a fresh form and temp folder, which
 * Dispose disposes and deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BingoLogic;
using CymeLia;
using Xunit;

namespace BingoMaker.Tests
{
    public class MainFormTests : IDisposable
    {
        private readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly MainForm mForm = new MainForm(true);

        public void Dispose()
        {
            mForm.Dispose();
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void OpensASavedCard()
        {
            var path = Path.Combine(mDir, "fruit.bng");
            var items = new List<string> { "apple", "pear", "plum" };
            BingoFile.SaveFile(path, new BingoFile { BingoProps = new BingoProps(), Items = items });

            mForm.OpenFile(path);

            Assert.Equal(items, mForm.Board.BingoItems);
            // Both the board and the items text box must show the opened items.
            Assert.Equal(items.ToArray(), mForm.mItemsTextBox.Lines);
        }

        [Fact]
        public void ChosenWordListFillsTheCard()
        {
            // The blank line in the list must not become an item.
            File.WriteAllText(Path.Combine(mDir, "Animals.Farm.txt"), "cow\r\npig\r\n\r\nhen\r\n");
            File.WriteAllText(Path.Combine(mDir, "Planets.txt"), "Mars");
            // The items folder is an app setting shared by all forms, so the old value is restored
            // in finally.
            var old = (string)BingoUtil.GetAppSettings()["BingoItemsDir"];
            BingoUtil.BingoItemsDir = mDir;
            try
            {
                // A new form is built after the folder is set, because mForm was made before it.
                using (var form = new MainForm(true))
                {
                    // Lowercase farm matching Animals.Farm shows that the filter ignores case, and
                    // Planets is filtered out.
                    form.mFilterTextBox.Text = "farm";
                    Assert.Single(form.mWordListBox.Items);

                    form.mWordListBox.SelectedIndex = 0;

                    Assert.Equal(new[] { "cow", "pig", "hen" }, form.Board.BingoItems);
                }
            }
            finally
            {
                BingoUtil.BingoItemsDir = old;
            }
        }

        [Fact]
        public void EditedCardSavesAndOpensAgain()
        {
            var path = Path.Combine(mDir, "edited.bng");
            // The expected items are cow, pig and hen: the leading space is trimmed, the empty
            // line dropped, and COW dropped as a duplicate of cow despite its case.
            mForm.mItemsTextBox.Lines = new[] { " cow", "pig", "", "COW", "hen" };
            mForm.Board.HeaderText = "FARM";

            mForm.SaveFile(path);
            using (var other = new MainForm(true))
            {
                other.OpenFile(path);

                Assert.Equal(new[] { "cow", "pig", "hen" }, other.Board.BingoItems);
                Assert.Equal("FARM", other.Board.HeaderText);
            }
        }

        [Fact]
        public void CreatesThePdfOfTheDefaultBoard()
        {
            var path = Path.Combine(mDir, "cards.pdf");
            var items = new List<string>(mForm.Board.BingoItems);
            mForm.Board.Properties.NumberOfCards = 8;

            Assert.Equal("The PDF is at " + path, mForm.CreatePdf(path));

            // Four cards a page, then one page of the 75 calls.
            Assert.Equal(3, CardAndPdfTests.PdfPageCount(path));
            // Creating the PDF must leave the board's items as they were.
            Assert.Equal(items, mForm.Board.BingoItems);
        }

        [Fact]
        public void TooFewItemsForBINGOStyleGiveAMessage()
        {
            mForm.mItemsTextBox.Lines = new[] { "a", "b", "c" };

            Assert.Equal("BINGO style needs at least 40 items; the card has 3.", mForm.CreatePdf(Path.Combine(mDir, "none.pdf")));
            // When the message is returned, no PDF is written.
            Assert.False(File.Exists(Path.Combine(mDir, "none.pdf")));
        }
    }
}
