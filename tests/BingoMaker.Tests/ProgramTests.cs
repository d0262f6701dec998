using System;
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
            Assert.Equal("75", board.BingoItems[74]);
            Assert.Equal("BINGO", board.HeaderText);
            Assert.Equal(5, board.Rows);
            Assert.Equal(5, board.Columns);
            Assert.True(board.Properties.UseBINGOStyle);
            Assert.Equal(new[] { 15, 15, 15, 15, 15 }, board.Properties.BingoDividers);
        }

        [Fact]
        public void SetPropSwitchSetsAndSavesALibrarySetting()
        {
            var settings = BingoUtil.GetAppSettings();
            var old = (string)settings["BingoItemsDir"];
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new[] { "/setprop", "BingoItemsDir", dir } });
                settings.Reload();

                Assert.Equal(dir, BingoUtil.BingoItemsDir);
            }
            finally
            {
                settings["BingoItemsDir"] = old;
                settings.Save();
            }
        }
    }
}
