/*
 * Tests the PLC protocol client, its frame builder and reply parser, and the two handshake classes
 * against an in-process PLC server on a local port. xUnit makes a new instance for every test, so
 * each test gets a freshly started server, and points the test has not set read back as "0".
 * Requests go through Call, which hooks a handler to the matching completion event, sends, and
 * waits, so a missing event shows up as null. Set seeds the server's memory and Get checks what
 * the client wrote.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DeviceService;
using DeviceService.Handshake;
using DeviceService.NetWork.ReceiveEvent;
using DeviceService.Protocol.FatekProtocol;
using FatekPLC;
using Xunit;
using PlcDevice = DeviceService.Device.Device;
using PlcGroup = DeviceService.Device.Group;

namespace DeviceService.Tests
{
    public class FatekProtocolTests : IDisposable
    {
        /// <summary>
        /// One server per test instance: the constructor starts it and Dispose stops it, so no
        /// state carries over between tests.
        /// </summary>
        private readonly FatekPlcServer plc = new FatekPlcServer(0, 1);

        public FatekProtocolTests()
        {
            plc.Start();
        }

        public void Dispose()
        {
            plc.Stop();
        }

        /// <summary>
        /// Sends one request and waits for its completion event (null when none comes).
        /// </summary>
        private static Dictionary<string, string> Call(Action<FatekProtocol, PLCRespondHandler> subscribe, Action<FatekProtocol> send, int timeoutMs = 3000)
        {
            // The protocol object is disposed as soon as the wait ends, whether the event arrived
            // or the wait timed out.
            using (FatekProtocol fp = new FatekProtocol())
            {
                Dictionary<string, string> result = null;
                ManualResetEvent done = new ManualResetEvent(false);
                // The handler stores the result before it signals, so once WaitOne returns after
                // the signal, result already holds the event's dictionary.
                subscribe(fp, (sender, pointValue) => { result = pointValue; done.Set(); });
                send(fp);
                // The return value of WaitOne is ignored: on timeout result is still null, and
                // callers check for that.
                done.WaitOne(timeoutMs);
                return result;
            }
        }

        [Fact]
        public void MixedWriteAnswersErrorCodeZeroThenReadGivesBackTheValues()
        {
            // the settings forms read the first entry as the PLC's error code, "0" meaning success
            Dictionary<string, string> written = Call((fp, h) => fp.WriteMixedDataComplete += h,
                fp => fp.WriteMixedData("127.0.0.1", plc.Port, "1", CommandCode.WriteMutiPoint49, new string[,] {
                    { "M0100", "1" }, { "R00100", "04D2" }, { "R00200", "0001E240" } }));
            // Each of the three written points answers "0", whether it is a bit or a 16-bit or
            // 32-bit register.
            Assert.Equal(new[] { "0", "0", "0" }, written.Values);

            Dictionary<string, string> read = Call((fp, h) => fp.ReadMixedDataComplete += h,
                fp => fp.ReadMixedData("127.0.0.1", plc.Port, "1", CommandCode.ReadMutiPoint48, new[] { "M0100", "M0101", "R00100", "DR00200" }));
            Assert.Equal("1", read["M0100"]);
            Assert.Equal("0", read["M0101"]);
            Assert.Equal("04D2", read["R00100"]);
            Assert.Equal("0001E240", read["DR00200"]);
        }

        [Fact]
        public void SeriesReadReturnsConsecutivePointsKeyedLikeTheStartAddress()
        {
            plc.Set("M0961", "1");
            plc.Set("M0963", "1");
            plc.Set("DR00300", "0001E240");

            Dictionary<string, string> bits = Call((fp, h) => fp.ReadSeriesDataComplete += h,
                fp => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.READ_CONTACT, "M0961", 4));
            // Keys keep the start address's letter and digit width and count up by one from it,
            // for as many points as the length asks for.
            Assert.Equal(new[] { "M0961", "M0962", "M0963", "M0964" }, bits.Keys);
            Assert.Equal(new[] { "1", "0", "1", "0" }, bits.Values);

            // a 32-bit value lies low word first in two registers
            Dictionary<string, string> words = Call((fp, h) => fp.ReadSeriesDataComplete += h,
                fp => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.ReadDWordValue, "R00300", 2));
            // Tracing "0001E240": its low word E240 is in R00300 and its high word 0001 in R00301,
            // each reported under its own address.
            Assert.Equal("E240", words["R00300"]);
            Assert.Equal("0001", words["R00301"]);
        }

        [Fact]
        public void SeriesWriteOfALongValueToA16BitRegisterFillsTwoRegisters()
        {
            Dictionary<string, string> written = Call((fp, h) => fp.WriteSeriesDataComplete += h,
                fp => fp.WriteSeriesData("127.0.0.1", plc.Port, "1", CommandCode.WriteSeriesData, "R00400", new[] { "00012345" }));
            // The event echoes the value it was given under the start address, while the server
            // splits it: low word 2345 into R00400, high word 0001 into R00401.
            Assert.Equal("00012345", written["R00400"]);
            Assert.Equal("2345", plc.Get("R00400"));
            Assert.Equal("0001", plc.Get("R00401"));
        }

        [Fact]
        public void PCRequestHandshakeRunsFromRequestToCompletion()
        {
            PlcGroup group = new PlcGroup() { Name = "ProcessStart", listDevices = new List<PlcDevice>() };
            // Each row is a title and a one-bit address; the handshake uses these four points in
            // the order Start, Request, Receive, Complete.
            string[,] points = { { "Start", "M0500" }, { "Request", "M0501" }, { "Receive", "M0502" }, { "Complete", "M0503" } };
            for (int i = 0; i < 4; i++)
            {
                group.listDevices.Add(new PlcDevice() { Title = points[i, 0], IO_Address = points[i, 1], Length = 1, Step = 1 });
            }
            // The PLC side: Request ON is answered by Receive and Complete ON, Request OFF clears both.
            bool stop = false;
            // Copies Request into Receive and Complete every 20 ms for at most 1000 rounds (about
            // 20 s), or until stop is set.
            Thread ladder = new Thread(() =>
            {
                for (int i = 0; i < 1000 && !stop; i++)
                {
                    string request = plc.Get("M0501");
                    plc.Set("M0502", request);
                    plc.Set("M0503", request);
                    Thread.Sleep(20);
                }
            });
            ladder.Start();

            PCRequestHandshake handshake = new PCRequestHandshake(group, "", "127.0.0.1", plc.Port, "1");
            string completed = null;
            ManualResetEvent done = new ManualResetEvent(false);
            handshake.DeviceActionComplete += args => { completed = args.ToString(); done.Set(); };
            handshake.DeviceAction();
            // The thread is stopped and joined before the asserts, so it can no longer write to
            // the points being checked.
            bool finished = done.WaitOne(15000);
            stop = true;
            ladder.Join();
            handshake.Dispose();

            Assert.True(finished);
            // "0" reports a completed run, and afterwards the handshake has turned Start and
            // Request off again.
            Assert.Equal("0", completed);
            Assert.Equal("0", plc.Get("M0500"));
            Assert.Equal("0", plc.Get("M0501"));
        }

        [Fact]
        public void PCRequestHandshakeWithoutItsFourPointsReportsNotRun()
        {
            PlcGroup group = new PlcGroup() { Name = "Restart", listDevices = new List<PlcDevice>() { new PlcDevice() { Title = "Start", IO_Address = "M0600" } } };
            PCRequestHandshake handshake = new PCRequestHandshake(group, "", "127.0.0.1", plc.Port, "1");
            string completed = null;
            handshake.DeviceActionComplete += args => completed = args.ToString();
            handshake.DeviceAction();
            // With only a Start point the handshake reports "1" at once and writes nothing, so
            // M0600 stays off.
            Assert.Equal("1", completed);
            Assert.Equal("0", plc.Get("M0600"));
        }

        [Fact]
        public void PLCRequestHandshakeSignalsOnceWhenBothOnAndAgainWhenRequestDrops()
        {
            // No server is involved: the test drives the Start and Request properties directly and
            // counts both events.
            PLCRepuestHandshake handshake = new PLCRepuestHandshake("");
            int device = 0, request = 0;
            handshake.DeviceActionComplete += args => device++;
            handshake.RequestActionComplete += args => request++;
            handshake.Start = true;
            handshake.Request = true;
            // Setting Request to true a second time raises no second DeviceActionComplete; the
            // count stays at 1.
            handshake.Request = true;
            Assert.Equal(1, device);
            handshake.GetRequestOFF();
            // GetRequestOFF alone raises no RequestActionComplete; only the Request property
            // falling to false does.
            Assert.Equal(0, request);
            handshake.Request = false;
            Assert.Equal(1, request);
            handshake.Request = true;
            // After Request drops and comes back on while Start is still on, the device event
            // fires a second time.
            Assert.Equal(2, device);
        }

        [Fact]
        public void FrameCarriesStationCommandDataAndLrc()
        {
            // 02 30 31 34 30 sums to C7
            Assert.Equal("\x02" + "0140C7" + "\x03", FatekFrame.Build("1", "40", ""));
            // Station "10" is encoded as the two hex digits "0A"; the first 12 characters cover
            // STX, station, command and data but not the LRC and ETX.
            Assert.Equal("\x02" + "0A44" + "01M0100", FatekFrame.Build("10", "44", "01M0100").Substring(0, 12));
        }

        [Fact]
        public void BadRepliesAreRefused()
        {
            // A reply is built with the same builder; its data starts with the one-character error
            // code "0", followed by the payload "10".
            string good = FatekFrame.Build("1", "44", "0" + "10");
            // the reply of station 1 command 44 with error code 0 and data "10"
            Assert.Equal("10", FatekFrame.ParseReply(good, "1", "44"));
            // Swaps the two LRC characters for "00" and keeps the ETX, so only the checksum no
            // longer matches.
            string badLrc = good.Substring(0, good.Length - 3) + "00\x03";
            Assert.Throws<FormatException>(() => FatekFrame.ParseReply(badLrc, "1", "44"));
            // Dropping the final ETX makes the frame incomplete.
            Assert.Throws<FormatException>(() => FatekFrame.ParseReply(good.Substring(0, good.Length - 1), "1", "44"));
            // A frame from another station or for another command is refused as malformed, just
            // like a bad checksum.
            Assert.Throws<FormatException>(() => FatekFrame.ParseReply(good, "2", "44"));
            Assert.Throws<FormatException>(() => FatekFrame.ParseReply(good, "1", "46"));
            // A well-formed reply with a nonzero error code throws a different exception, which
            // keeps PLC error answers apart from broken frames.
            Assert.Throws<InvalidOperationException>(() => FatekFrame.ParseReply(FatekFrame.Build("1", "44", "4"), "1", "44"));
        }

        [Fact]
        public void AnErrorReplyRaisesNoEventAndTheLineKeepsWorking()
        {
            // "ZZZZ" is no hex value: the PLC answers with an error code
            Dictionary<string, string> refused = Call((fp, h) => fp.WriteSeriesDataComplete += h,
                fp => fp.WriteSeriesData("127.0.0.1", plc.Port, "1", CommandCode.WriteSeriesData, "R00500", new[] { "ZZZZ" }), 1000);
            Assert.Null(refused);
            // A valid write on the same server right after the refusal succeeds, so the error
            // reply left the connection usable.
            Dictionary<string, string> written = Call((fp, h) => fp.WriteSeriesDataComplete += h,
                fp => fp.WriteSeriesData("127.0.0.1", plc.Port, "1", CommandCode.WriteSeriesData, "R00500", new[] { "0007" }));
            Assert.NotNull(written);
            Assert.Equal("0007", plc.Get("R00500"));
        }

        [Fact]
        public void NoPlcMeansNoEvent()
        {
            // The server is stopped before the request; Dispose calls Stop a second time
            // afterwards.
            plc.Stop();
            Dictionary<string, string> none = Call((fp, h) => fp.ReadSeriesDataComplete += h,
                fp => fp.ReadSeriesData("127.0.0.1", plc.Port, "1", CommandCode.READ_CONTACT, "M0100", 1), 1500);
            Assert.Null(none);
        }
    }
}
