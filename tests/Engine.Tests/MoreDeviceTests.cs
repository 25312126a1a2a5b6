/*
 * Writes one bit and reads it back through the multi-point write and read helpers against an
 * in-process PLC server, with no completion handler attached. Each call only starts the work, so
 * the test polls isComplete until it turns true and then checks the server's memory.
 */
using System.Collections.Generic;
using System.Threading;
using AutoWeighingSystem.Business.Common.GroupDevice;
using FatekPLC;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// MoreDeviceWrite/MoreDeviceRead against the Fatek PLC stand-in: a caller with no completion handler polls isComplete.
    /// </summary>
    public class MoreDeviceTests
    {
        private static bool WaitFor(System.Func<bool> done)
        {
            // Up to 50 checks 100 ms apart, about 5 s; the last call after the loop gives the
            // result even when the loop ran out.
            for (int i = 0; i < 50 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Fact]
        public void IsCompleteIsSetWithoutAHandler()
        {
            FatekPlcServer plc = new FatekPlcServer(0, 1);
            plc.Start();
            try
            {
                // One bit point with a single value "1".
                MoreDeviceWrite write = new MoreDeviceWrite(new List<MoreDeviceValue> { new MoreDeviceValue { IO_Address = "M0100", Value = new[] { "1" } } }, "127.0.0.1", plc.Port, "1");
                write.WriteMixedValue();
                Assert.True(WaitFor(() => write.isComplete));
                Assert.Equal("1", plc.Get("M0100"));

                MoreDeviceRead read = new MoreDeviceRead(new List<MoreDeviceValue> { new MoreDeviceValue { IO_Address = "M0100", Length = 1, Step = 1 } }, "127.0.0.1", plc.Port, "1");
                read.GetMoreDeviceValue();
                Assert.True(WaitFor(() => read.isComplete));
            }
            finally
            {
                plc.Stop();
            }
        }
    }
}
