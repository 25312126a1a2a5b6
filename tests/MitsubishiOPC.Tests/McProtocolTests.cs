/*
 * Runs McProtocolTcp against a local McPlcServer on a port the system picks. xUnit builds a new
 * instance for each test, so each test gets its own server and link, and Dispose closes both. The
 * tests cover word and bit round trips, PLC end codes, address checks and reconnecting.
 */
using System;
using Mitsubishi.AutoWeighingSystem.MCProtocol;
using MitsubishiPLC;
using Xunit;

namespace MitsubishiOPC.Tests
{
    public class McProtocolTests : IDisposable
    {
        private readonly McPlcServer plc = new McPlcServer(0);
        private readonly McProtocolTcp mc;

        public McProtocolTests()
        {
            plc.Start();
            mc = new McProtocolTcp("127.0.0.1", plc.Port);
        }

        public void Dispose()
        {
            mc.Dispose();
            plc.Stop();
        }

        [Fact]
        public void WordsAndBitsWrittenAreReadBack()
        {
            mc.WriteWords("D100", new short[] { 1234, -2, 0x7FFF });
            Assert.Equal(new short[] { 1234, -2, 0x7FFF }, mc.ReadWords("D100", 3));

            // odd count: the last byte carries one point in its high nibble
            mc.WriteBits("M11", new[] { true, false, true });
            // Writing three bits from M11 sets M11 and M13; reading five bits from M10 shows M10
            // and M14, which were not written, as false on either side.
            Assert.Equal(new[] { false, true, false, true, false }, mc.ReadBits("M10", 5));
            // D and M are separate memories
            Assert.Equal((short)0, mc.ReadWords("D11", 1)[0]);
        }

        [Fact]
        public void PlcErrorEndCodeIsThrownAndTheLinkStaysUsable()
        {
            McProtocolException ex = Assert.Throws<McProtocolException>(() => mc.ReadWords("D9999", 2));
            // The end code the PLC returned is carried on the exception, and the next request on
            // the same link still works.
            Assert.Equal(0xC056, ex.EndCode);

            mc.WriteWords("D0", new short[] { 7 });
            Assert.Equal((short)7, mc.ReadWords("D0", 1)[0]);
        }

        [Fact]
        public void UnknownDeviceIsRefusedBeforeSending()
        {
            Assert.Throws<ArgumentException>(() => mc.ReadWords("Z10", 1));
            Assert.Throws<ArgumentException>(() => mc.ReadBits("M", 1));
        }

        [Fact]
        public void ReconnectsAfterThePlcDropsTheLink()
        {
            mc.WriteWords("D5", new short[] { 55 });
            int port = plc.Port;
            plc.Stop();
            // The first request after the stop fails; once a server listens on the same port
            // again, the next read succeeds and returns the new value.
            Assert.ThrowsAny<Exception>(() => mc.ReadWords("D5", 1));
            McPlcServer again = new McPlcServer(port);
            again.Start();
            try
            {
                again.SetD(5, 66);
                Assert.Equal((short)66, mc.ReadWords("D5", 1)[0]);
            }
            finally
            {
                again.Stop();
            }
        }
    }
}
