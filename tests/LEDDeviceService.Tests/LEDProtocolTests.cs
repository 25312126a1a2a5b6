using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using AutoScale.Model;
using LEDBoard;
using Xunit;

namespace LEDDeviceService.Tests
{
    /// <summary>
    /// The board stand-in listens on the LED board port (5200); the IP is the program's own setting.
    /// The tests of this class run one after another, each with its own board.
    /// </summary>
    public class LEDProtocolTests
    {
        private readonly string LEDIP = ConfigurationManager.AppSettings["LEDboardIP"];

        private static LEDContentModel Area(int uid, int width, string text)
        {
            return new LEDContentModel() { UID = uid, AreaWidth = width, AreaHeight = 26, MaterialContent = text };
        }

        /// <summary>
        /// LEDBoard.IniLEDBoardTitle: start index 0, the title areas, WriteLEDContent(LEDboardIP, list, true).
        /// </summary>
        [Fact]
        public void TitleAreasReachTheBoard()
        {
            LEDBoardServer board = new LEDBoardServer(5200);
            board.Start();
            try
            {
                List<LEDContentModel> list = new List<LEDContentModel>() { Area(1, 104, "自动称量系统"), Area(2, 88, "M01"), Area(3, 112, "配方名称:") };
                LEDProtocol ledProtocolTitle = new LEDProtocol();
                bool? result = null;
                ledProtocolTitle.LEDWriteDataComplete += (sender, isSuc) => result = isSuc;
                ledProtocolTitle.WriteStartIndex = 0;
                ledProtocolTitle.WriteLEDContent(LEDIP, list, true);

                Assert.True(result);
                Assert.Equal(3, ledProtocolTitle.WriteStartIndex);
                Assert.Equal("自动称量系统", board.Content["TITLE 1"]);
                Assert.Equal("M01", board.Content["TITLE 2"]);
                Assert.Equal("配方名称:", board.Content["TITLE 3"]);

                // content areas are a second kind of area on the same board
                ledProtocolTitle.WriteStartIndex = 0;
                ledProtocolTitle.WriteLEDContent(LEDIP, new List<LEDContentModel>() { Area(4, 144, "3 / 10") }, false);
                Assert.Equal("3 / 10", board.Content["TEXT 4"]);
            }
            finally
            {
                board.Stop();
            }
        }

        /// <summary>
        /// ucPackingScale.UpdateLEDboard: row 1 is written, and each "OK" in WriteDataComplete writes the next row.
        /// </summary>
        [Fact]
        public void RowsAreChainedOnEachOK()
        {
            LEDBoardServer board = new LEDBoardServer(5200);
            board.Start();
            try
            {
                string[] strLED = { "WO0001", "P-100", "1 / 3", "300.0 kg", "100.0 kg" };
                int LED_Key = 1;
                LEDProtocol lp = new LEDProtocol();
                lp.WriteDataComplete += (sender, pointValue) =>
                {
                    if (pointValue[pointValue.Keys.First()] == "OK" && ++LED_Key <= 5)
                    {
                        lp.WriteData(LEDIP, 26, strLED[LED_Key - 1].PadRight(10, ' '), CommandCode.BG, "0" + LED_Key);
                    }
                };
                lp.WriteData(LEDIP, 26, strLED[0].PadRight(10, ' '), CommandCode.BG, "01");

                Assert.Equal(6, LED_Key);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(strLED[i].PadRight(10, ' '), board.Content["BG 0" + (i + 1)]);
                }
            }
            finally
            {
                board.Stop();
            }
        }

        /// <summary>
        /// A write that the board does not take ends with LEDWriteDataComplete(false) (LEDBoard shows 执行失败),
        /// and the start index stays on the area that failed. With no board WriteData raises no event.
        /// </summary>
        [Fact]
        public void FailedWritesReportFalse()
        {
            LEDProtocol lp = new LEDProtocol();
            bool? result = null;
            bool replied = false;
            lp.LEDWriteDataComplete += (sender, isSuc) => result = isSuc;
            lp.WriteDataComplete += (sender, pointValue) => replied = true;

            lp.WriteLEDContent(LEDIP, new List<LEDContentModel>() { Area(4, 144, "x") }, false);
            Assert.False(result);
            lp.WriteData(LEDIP, 26, "x", CommandCode.CL, "01");
            Assert.False(replied);

            LEDBoardServer board = new LEDBoardServer(5200);
            board.Start();
            try
            {
                // a tab inside the text breaks the line into six fields: the board answers NG
                result = null;
                lp.WriteStartIndex = 0;
                lp.WriteLEDContent(LEDIP, new List<LEDContentModel>() { Area(4, 144, "a"), Area(6, 144, "b\tc"), Area(8, 144, "d") }, false);
                Assert.False(result);
                Assert.Equal(1, lp.WriteStartIndex);
                Assert.False(board.Content.ContainsKey("TEXT 8"));
            }
            finally
            {
                board.Stop();
            }
        }
    }
}
