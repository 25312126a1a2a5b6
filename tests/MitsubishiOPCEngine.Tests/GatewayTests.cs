/*
 * Drives FatekProtocolYH, the Fatek engine's request object, while a gateway joined through Join()
 * carries its requests to an MC-protocol PLC or to an OPC item server. Requests return at once and
 * replies come back as the engine's completion events, so the Wait helper turns each request into
 * a blocking call with a 5 s limit. The gateway is held in the static FatekProtocolYH.Gateway,
 * which each test sets back to null in finally. The collection attribute keeps these tests from
 * running at the same time as one another.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using MitsubishiPLC;
using OPCServer;
using Xunit;

namespace MitsubishiOPCEngine.Tests
{
    /// <summary>
    /// The Mitsubishi and OPC engines read and write their PLC the way the Fatek engine does (FatekProtocolYH);
    /// the gateway they join carries each request to the MC-protocol PLC or the OPC server.
    /// </summary>
    [Collection("PLC gateway")]
    public class GatewayTests
    {
        /// <summary>
        /// Subscribes to both the series and the mixed completion event for the chosen direction,
        /// sends the request and blocks until a reply comes or 5 s pass; null means no reply came.
        /// </summary>
        private static Dictionary<string, string> Wait(FatekProtocolYH fp, bool write, System.Action send)
        {
            Dictionary<string, string> result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            PLCRespondHandler h = (s, v) => { result = v; done.Set(); };
            if (write) { fp.WriteSeriesDataComplete += h; fp.WriteMixedDataComplete += h; }
            else { fp.ReadSeriesDataComplete += h; fp.ReadMixedDataComplete += h; }
            send();
            done.WaitOne(5000);
            return result;
        }

        [Fact]
        public void MitsubishiEngineWritesThenReadsThroughMcProtocol()
        {
            McPlcServer plc = new McPlcServer(0);
            plc.Start();
            try
            {
                new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.McGateway().Join();
                FatekProtocolYH fp = new FatekProtocolYH();
                // Word values are hex: 04D2 is 1234 and lands in D100, so R addresses map to D
                // registers with the same number.
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", plc.Port, "1", CommandCode.WriteSeriesData, "R00100", new[] { "04D2", "0007" })));
                // An 8-digit value fills two words, low word first: 12345678 puts 5678 in D200 and
                // 1234 in D201.
                Assert.NotNull(Wait(fp, true, () => fp.WriteMixedData("127.0.0.1", plc.Port, "1", CommandCode.WriteMixedData, new string[,] { { "M0010", "1" }, { "R00200", "12345678" } })));
                Assert.Equal(1234, plc.GetD(100));
                Assert.True(plc.GetM(10));
                Assert.Equal(0x5678, (ushort)plc.GetD(200));
                Assert.Equal(0x1234, plc.GetD(201));

                Dictionary<string, string> read = Wait(fp, false, () => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.ReadSeriesData, "R00100", 2));
                // Reads come back as 4-digit hex strings, keyed by each address and counting up
                // from the start address.
                Assert.Equal("04D2", read["R00100"]);
                Assert.Equal("0007", read["R00101"]);
                // A DR prefix reads the two words as one 8-digit value, in mixed reads and series
                // reads alike.
                read = Wait(fp, false, () => fp.ReadMixedData("127.0.0.1", plc.Port, "1", CommandCode.ReadMixedData, new[] { "M0010", "M0011", "DR00200" }));
                Assert.Equal("1", read["M0010"]);
                Assert.Equal("0", read["M0011"]);
                Assert.Equal("12345678", read["DR00200"]);
                read = Wait(fp, false, () => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.ReadSeriesData, "DR00200", 1));
                Assert.Equal("12345678", read["DR00200"]);

                // An address the PLC has no device for gets no reply, as a PLC fault would.
                Assert.Null(Wait(fp, false, () => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.ReadSeriesData, "X0001", 1)));
            }
            finally
            {
                // Clearing the static gateway keeps it from reaching tests that run later.
                FatekProtocolYH.Gateway = null;
                plc.Stop();
            }
        }

        [Fact]
        public void MitsubishiEngineGetsRepliesAgainAfterThePlcComesBack()
        {
            McPlcServer plc = new McPlcServer(0);
            plc.Start();
            int port = plc.Port;
            try
            {
                new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.McGateway().Join();
                FatekProtocolYH fp = new FatekProtocolYH();
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", port, "1", CommandCode.WriteSeriesData, "M0001", new[] { "1" })));
                plc.Stop();
                // PLC off: the request goes unanswered, and the engine's own wait repeats it.
                Assert.Null(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", port, "1", CommandCode.WriteSeriesData, "M0002", new[] { "1" })));
                plc = new McPlcServer(port);
                plc.Start();
                // The same engine object gets a reply again once a server listens on the old port,
                // and the write takes effect.
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", port, "1", CommandCode.WriteSeriesData, "M0002", new[] { "1" })));
                Assert.True(plc.GetM(2));
            }
            finally
            {
                FatekProtocolYH.Gateway = null;
                plc.Stop();
            }
        }

        [Fact]
        public void OpcEngineWritesThenReadsThroughTheOpcServer()
        {
            OpcItemServer server = new OpcItemServer(0);
            server.Start();
            try
            {
                new OPC.AutoWeighingSystem.Business.CustomMachine.OpcGateway().Join();
                FatekProtocolYH fp = new FatekProtocolYH();
                // On the OPC side, bits are stored as True or False and words as unsigned decimal
                // text, so FFFF becomes 65535.
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", server.Port, "1", CommandCode.WriteSeriesData, "M0100", new[] { "1", "0" })));
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", server.Port, "1", CommandCode.WriteSeriesData, "R00050", new[] { "FFFF" })));
                Assert.Equal("True", server.Get("M0100"));
                Assert.Equal("False", server.Get("M0101"));
                Assert.Equal("65535", server.Get("R00050"));

                Dictionary<string, string> read = Wait(fp, false, () => fp.ReadMixedData("127.0.0.1", server.Port, "1", CommandCode.ReadMixedData, new[] { "M0100", "R00050" }));
                // When read back, the items come in the engine's own form again: 1 for a set bit
                // and hex for a word.
                Assert.Equal("1", read["M0100"]);
                Assert.Equal("FFFF", read["R00050"]);

                // A node the server does not have: no reply.
                Assert.Null(Wait(fp, false, () => fp.ReadSeriesData("127.0.0.1", server.Port, "1", CommandCode.ReadSeriesData, "R00999", 1)));
            }
            finally
            {
                FatekProtocolYH.Gateway = null;
                server.Stop();
            }
        }

        [Fact]
        public void OpcWindowExitClosesTheServerLink()
        {
            // An OPC server that answers one write, then waits to see the link closed.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string afterExit = "open";
            // This server reads one request line and answers OK, then waits on the next line;
            // ReadLine gives null once the client closes its end, and that is recorded as closed.
            Thread serve = new Thread(() =>
            {
                using (TcpClient link = server.AcceptTcpClient())
                {
                    StreamReader reader = new StreamReader(link.GetStream());
                    StreamWriter writer = new StreamWriter(link.GetStream()) { NewLine = "\n", AutoFlush = true };
                    reader.ReadLine();
                    writer.WriteLine("OK");
                    afterExit = reader.ReadLine() ?? "closed";
                }
            }) { IsBackground = true };
            // As a background thread, it does not keep the test process alive if the link never
            // closes.
            serve.Start();
            try
            {
                new OPC.AutoWeighingSystem.Business.CustomMachine.OpcGateway().Join();
                FatekProtocolYH fp = new FatekProtocolYH();
                Assert.NotNull(Wait(fp, true, () => fp.WriteSeriesData("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, "1", CommandCode.WriteSeriesData, "M0100", new[] { "1" })));
                // Closing the OPC server link through the system settings must end the server
                // thread's read within 5 s.
                OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.OPCSystemSetting.DisConnectServer();
                // Join also makes the thread's write of afterExit visible here.
                Assert.True(serve.Join(5000));
                Assert.Equal("closed", afterExit);
            }
            finally
            {
                FatekProtocolYH.Gateway = null;
                server.Stop();
            }
        }
    }
}
