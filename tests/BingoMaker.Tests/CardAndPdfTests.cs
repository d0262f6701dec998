/*
 * Builds card item lists with BingoItemsGenerator from the numbers 1 to 75 and checks their count,
 * their uniqueness and, in BINGO style, which numbers each column draws on. It then renders them
 * with PdfGenerator and checks the PDF through PDFsharp: the page count, where the card images
 * sit, and that cancelling writes nothing. CreateBoard and Generate build every board the same
 * way, so the tests differ only in card count, style and the settings they change afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BingoLogic;
using BingoLogic.Pdf;
using Xunit;

namespace BingoMaker.Tests
{
    public class CardAndPdfTests
    {
        /// <summary>
        /// The strings "1" to "75"; CreateBoard hands the board a copy of this list.
        /// </summary>
        private static readonly List<string> Numbers = Enumerable.Range(1, 75).Select(i => i.ToString()).ToList();

        private static BingoBoard CreateBoard(int pCards, bool pBINGOStyle)
        {
            var board = BingoBoard.Create(new BingoProps(), new List<string>(Numbers));
            board.Properties.NumberOfCards = pCards;
            board.Properties.UseBINGOStyle = pBINGOStyle;
            // Five dividers of 15 cut the 75 numbers into ranges 1 to 15, 16 to 30 and so on, one
            // per column; plain style has none.
            board.Properties.BingoDividers = pBINGOStyle ? new[] { 15, 15, 15, 15, 15 } : new int[0];
            return board;
        }

        private static List<List<string>> Generate(BingoBoard pBoard, List<string> pItems)
        {
            // The first argument is the item count per card: 24, a 5 by 5 card without its middle
            // square.
            var generator = new BingoItemsGenerator(24, false, pBoard.Properties.UseBINGOStyle, true, pBoard.Properties.NumberOfCards, pBoard.Properties.BingoDividers, false);
            return generator.GetBingoLists(pBoard, pItems);
        }

        [Fact]
        public void StandardCardsAreDifferentAndFull()
        {
            var board = CreateBoard(10, false);

            var cards = Generate(board, Numbers);

            Assert.Equal(10, cards.Count);
            // A distinct count of 24 means every card is full and has no repeated item.
            Assert.All(cards, c => Assert.Equal(24, c.Distinct().Count()));
            Assert.True(BingoUtil.IsBingoItemCollectionOK(board, cards));
        }

        [Fact]
        public void BINGOStyleColumnsComeFromTheirChunks()
        {
            var board = CreateBoard(6, true);

            var cards = Generate(board, Numbers);

            Assert.Equal(6, cards.Count);
            // Column-major: 5, 5, 4 (free middle), 5, 5 items.
            var columnStarts = new[] { 0, 5, 10, 14, 19, 24 };
            foreach (var card in cards)
            {
                for (int column = 0; column < 5; column++)
                {
                    for (int i = columnStarts[column]; i < columnStarts[column + 1]; i++)
                    {
                        int number = int.Parse(card[i]);
                        // For example, the third column takes indexes 10 to 13 and must hold
                        // numbers from 31 to 45.
                        Assert.InRange(number, column * 15 + 1, column * 15 + 15);
                    }
                }
            }
        }

        [Fact]
        public void CardsWithAnItemOfTheirOwnTakeEveryCardOfAPass()
        {
            // 30 items make 7 cards of 24 a pass when each card keeps one item no other card has.
            var board = CreateBoard(25, false);
            var generator = new BingoItemsGenerator(24, true, false, true, 25, new int[0], false);

            Assert.Equal(25, generator.GetBingoLists(board, Numbers.Take(30).ToList()).Count);
        }

        [Fact]
        public void EmptyCardsEnumeratorGivesEveryCard()
        {
            var cards = new BingoItemsEnumeratorEmptyCards(24, 3);
            int count = 0;
            while (cards.MoveNext())
            {
                count++;
            }

            // The enumerator gives one step per card, three here.
            Assert.Equal(3, count);
        }

        [Fact]
        public void TooFewItemsGiveNoCards()
        {
            var board = CreateBoard(3, false);

            // Ten items cannot fill a card of 24, so no list is made at all rather than short
            // cards.
            Assert.Empty(Generate(board, Numbers.Take(10).ToList()));
        }

        [Theory]
        [InlineData(true, 3)]
        [InlineData(false, 2)]
        public void PdfHasCardPagesAndCallListPages(bool pPrintList, int pPages)
        {
            // Four cards at two a page make two card pages, and the call list adds one more when
            // it is printed, which gives 3 or 2.
            var board = CreateBoard(4, true);
            board.Properties.BoardsPerPage = 2;
            board.Properties.PrintBingoListItems = pPrintList;
            var cards = Generate(board, Numbers);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                new PdfGenerator().GeneratePdf(board, "No Item", path, 300, Numbers, ImageFormat.Jpeg, cards);

                Assert.Equal(pPages, PdfPageCount(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void NineCardsAPageStayOnThePage()
        {
            var board = CreateBoard(9, false);
            board.Properties.BoardsPerPage = 9;
            // With the call list off, every cm on the first page should be a card placement, so
            // the count must be 9.
            board.Properties.PrintBingoListItems = false;
            var cards = Generate(board, Numbers);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                new PdfGenerator().GeneratePdf(board, "No Item", path, 300, Numbers, ImageFormat.Jpeg, cards);

                using (var document = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                {
                    var page = document.Pages[0];
                    // Each card image is placed by "w 0 0 h x y cm", y counted from the bottom.
                    var placements = PdfSharp.Pdf.Content.ContentReader.ReadContent(page).OfType<PdfSharp.Pdf.Content.Objects.COperator>()
                        .Where(o => o.OpCode.Name == "cm")
                        .Select(o => o.Operands.Select(n => n is PdfSharp.Pdf.Content.Objects.CReal ? ((PdfSharp.Pdf.Content.Objects.CReal)n).Value : ((PdfSharp.Pdf.Content.Objects.CInteger)n).Value).ToArray())
                        .ToList();
                    Assert.Equal(9, placements.Count);
                    // m[0] and m[3] are width and height and m[4], m[5] the lower left corner, so
                    // each card must lie wholly inside the page.
                    Assert.All(placements, m => Assert.InRange(m[4], 0, page.Width.Point - m[0]));
                    Assert.All(placements, m => Assert.InRange(m[5], 0, page.Height.Point - m[3]));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CancelledPdfWritesNoFile()
        {
            var board = CreateBoard(4, false);
            var cards = Generate(board, Numbers);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            var generator = new PdfGenerator();
            // Cancelling at the first generated item must stop the run before anything is saved.
            generator.ItemGenerated += (s, e) => e.Cancel = true;

            generator.GeneratePdf(board, "No Item", path, 300, Numbers, ImageFormat.Jpeg, cards);

            Assert.False(File.Exists(path));
        }

        /// <summary>
        /// Also used by MainFormTests to count pages.
        /// </summary>
        internal static int PdfPageCount(string pPath)
        {
            using (var document = PdfSharp.Pdf.IO.PdfReader.Open(pPath, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
            {
                return document.PageCount;
            }
        }
    }
}
