/*
 * Checks that BingoFile reads properties from INI-style text and writes a card file that opens
 * again with its items, name, properties and image. It also checks that an empty file gives null
 * and that a file written by BingoUtil._SerializeBingo still opens. xUnit makes a new instance per
 * test, so each test gets its own temp folder, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BingoLogic;
using Xunit;

namespace BingoMaker.Tests
{
    public class BingoFileTests : IDisposable
    {
        private readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void FromStringFillsPropsFromIniText()
        {
            var props = new BingoProps();
            // The font value gives family, size and style in that order, and the colour gives
            // alpha, red, green and blue.
            BingoFile.FromString("[Bingo Properties]\r\nRows=4\r\nColumns=3\r\nHeaderText=ABC\r\n"
                + "HeaderFont=[FontFamily: Name=DejaVu Serif], 20, Italic, Point, 0, False\r\n"
                + "HeaderForeColor=255, 1, 2, 3\r\nBingoDividers=4,4,4\r\n", props);

            Assert.Equal(4, props.Rows);
            Assert.Equal(3, props.Columns);
            Assert.Equal("ABC", props.HeaderText);
            Assert.Equal(20f, props.HeaderFont.Size);
            Assert.Equal(FontStyle.Italic, props.HeaderFont.Style);
            // Colours are compared by ToArgb because Color equality also compares the name and
            // known-colour state, not just the channels.
            Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), props.HeaderForeColor.ToArgb());
            Assert.Equal(new[] { 4, 4, 4 }, props.BingoDividers);
        }

        [Fact]
        public void SavedFileOpensWithItemsPropertiesAndImages()
        {
            var props = new BingoProps();
            props.HeaderText = "LOTTO";
            props.BackColor = Color.FromArgb(255, 10, 20, 30);
            props.BingoDividers = new[] { 1, 2 };
            props.PageHeaderFont = new Font("DejaVu Serif", 22, FontStyle.Italic, GraphicsUnit.Point);
            // An 8 by 6 bitmap is enough to show, by its size, that the image survives saving.
            props.MiddleImage = new Bitmap(8, 6);
            var path = Path.Combine(mDir, "card.bng");

            BingoFile.SaveFile(path, new BingoFile { BingoProps = props, Items = new List<string> { "one", "two", "three" }, Name = "card" });
            var file = BingoFile.FromFile(path);

            Assert.Equal(new[] { "one", "two", "three" }, file.Items);
            Assert.Equal("card", file.Name);
            Assert.Equal("LOTTO", file.BingoProps.HeaderText);
            Assert.Equal(props.BackColor.ToArgb(), file.BingoProps.BackColor.ToArgb());
            Assert.Equal(new[] { 1, 2 }, file.BingoProps.BingoDividers);
            Assert.Equal(22f, file.BingoProps.PageHeaderFont.Size);
            Assert.Equal(FontStyle.Italic, file.BingoProps.PageHeaderFont.Style);
            Assert.Equal(new Size(8, 6), file.BingoProps.MiddleImage.Size);
        }

        [Fact]
        public void PageHeaderIsSavedWithoutDividers()
        {
            // Dividers are left unset here, unlike in the test above; page header text, font,
            // colour and the page number switch must still come back from the file.
            var props = new BingoProps();
            props.PageHeader = "Club night";
            props.PageHeaderFont = new Font("DejaVu Serif", 22, FontStyle.Italic, GraphicsUnit.Point);
            props.PageHeaderForeColor = Color.FromArgb(255, 200, 0, 0);
            props.PageNumberVisible = false;
            var path = Path.Combine(mDir, "card.bng");

            BingoFile.SaveFile(path, new BingoFile { BingoProps = props, Items = new List<string> { "one" } });
            var opened = BingoFile.FromFile(path).BingoProps;

            Assert.Equal("Club night", opened.PageHeader);
            Assert.Equal(22f, opened.PageHeaderFont.Size);
            Assert.Equal(props.PageHeaderForeColor.ToArgb(), opened.PageHeaderForeColor.ToArgb());
            Assert.False(opened.PageNumberVisible);
        }

        [Fact]
        public void EmptyFileGivesNoCard()
        {
            var empty = Path.Combine(mDir, "empty.bng");
            File.WriteAllText(empty, "");

            // A zero-length file yields null rather than an exception.
            Assert.Null(BingoFile.FromFile(empty));
        }

        [Fact]
        public void OlderSerializedFileOpens()
        {
            var path = Path.Combine(mDir, "old.bng");
            var props = new BingoProps();
            props.HeaderText = "OLD";
            // _SerializeBingo writes the older serialized form; FromFile must recognise it and
            // read it back.
            BingoUtil._SerializeBingo(path, new BingoFile { BingoProps = props, Items = new List<string> { "a", "b" } });

            var file = BingoFile.FromFile(path);

            Assert.Equal("OLD", file.BingoProps.HeaderText);
            Assert.Equal(new[] { "a", "b" }, file.Items);
        }
    }
}
