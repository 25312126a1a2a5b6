using System;
using System.Configuration;
using System.Threading;
using AutoScale.Model;
using Common;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The LED board window as AutoScaleNews makes it (LEDboard=Y), and its content writes with the states AutoScaleNews sends
    /// (ct_EProStart START, ct_EProBatchUpt BATCH, ct_EProEnd END), against the LED board stand-in.
    /// </summary>
    public class LEDBoardTests
    {
        static bool WaitFor(Func<bool> done)
        {
            // Polls every 100 ms for up to 10 seconds, then checks once more so the result
            // reflects the final state.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Fact]
        public void StartBatchAndEndReachTheBoard()
        {
            global::LEDBoard.LEDBoardServer board = new global::LEDBoard.LEDBoardServer(5200);
            board.Start();
            Mtd.LEDboard = true;
            // The board address comes from the test configuration.
            Mtd.LEDboardIP = ConfigurationManager.AppSettings["LEDboardIP"];
            try
            {
                AutoWeighingSystem.LEDBoard ledBoard = new AutoWeighingSystem.LEDBoard();
                string text;
                ledBoard.WriteLEDBoardContent(new LEDBoardModel() { WorkOrderNo = "WO0001", FormulaNo = "P-100", FormulaName = "配方A", CurBatch = 3, Batch = 10, ProductionState = ProductionState.START });
                // The arrival of TEXT 10 is the sign that the start write is done, so the other
                // fields are read without waiting.
                Assert.True(WaitFor(() => board.Content.TryGetValue("TEXT 10", out text)), "no start text on the board");
                Assert.Equal("配方A", board.Content["TEXT 4"]);
                Assert.Equal("0001", board.Content["TEXT 6"]);
                // The batch field shows the current batch over the total batches: 3 / 10.
                Assert.Equal("3 / 10", board.Content["TEXT 8"]);

                ledBoard.WriteLEDBoardContent(new LEDBoardModel() { WorkOrderNo = "WO0001", FormulaName = "配方A", CurBatch = 4, Batch = 10, ProductionState = ProductionState.BATCH });
                // Reading TEXT 8 directly is valid here because the start write already set it.
                Assert.True(WaitFor(() => board.Content["TEXT 8"] == "4 / 10"), "no batch text on the board");

                ledBoard.WriteLEDBoardContent(new LEDBoardModel() { ProductionState = ProductionState.END });
                // At the end the fields are cleared to a single space, not removed.
                Assert.True(WaitFor(() => board.Content["TEXT 4"] == " " && board.Content["TEXT 8"] == " "), "the board was not cleared at the end");
            }
            finally
            {
                Mtd.LEDboard = false;
                board.Stop();
            }
        }
    }
}
