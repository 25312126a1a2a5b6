/*
 * Starts the Modbus TCP interface once for the whole class through ModbusServer, as the program
 * starts it, against a local Fatek PLC server, then sends raw Modbus TCP requests to it. Before
 * starting, the fixture writes that server's port into the shipped address map. It then reads the
 * interface object back from a private static field of ModbusServer so that it can be disposed.
 * The tests poll, because the tables fill over time from the PLC and from RealTimeValue.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Xml;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using FatekPLC;
using ModbusInterface;
using Xunit;

namespace ModbusInterface.Tests
{
    /// <summary>
    /// One interface for all tests (its register tables are static), started as App_Startup starts it
    /// (ModbusServer.StartModbusTcpServer with CommType 0): Fatek map as shipped with 005, pointed at a
    /// Fatek PLC stand-in on a free port of 127.0.0.1.
    /// </summary>
    public class ModbusFixture : IDisposable
    {
        public FatekPlcServer Plc = new FatekPlcServer(0, 1);
        public ModbusTcpInf Mti;

        public ModbusFixture()
        {
            Plc.Start();
            // points of DeviceSettings.xml: MixerTemperature, HostScaleValue, DeputyScaleValue (32 bits, 2 decimals), AUTO
            Plc.Set("DR02104", "00001D4C");
            Plc.Set("DR00100", "000003E8");
            Plc.Set("DR00104", "000000FA");
            Plc.Set("M0104", "1");
            string map = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModbusInf", "ModbusAddressMap_Fatek.xml");
            var xd = new XmlDocument();
            xd.Load(map);
            ((XmlElement)xd.SelectSingleNode("/Project/DeviceService")).SetAttribute("Port", Plc.Port.ToString());
            // The map file is saved to disk before StartModbusTcpServer, so the interface connects
            // to this server's port.
            xd.Save(map);
            ModbusServer.StartModbusTcpServer(0);
            Mti = (ModbusTcpInf)typeof(ModbusServer).GetField("mti", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        public void Dispose()
        {
            Mti.Dispose();
            Plc.Stop();
        }
    }

    public class ModbusTcpInfTests : IClassFixture<ModbusFixture>
    {
        readonly ModbusFixture f;
        public ModbusTcpInfTests(ModbusFixture f) { this.f = f; }

        /// <summary>
        /// Modbus TCP request to the interface (App.config ModbusTcpPort, default 502); returns the reply PDU.
        /// </summary>
        static byte[] Request(params byte[] pdu)
        {
            using (var c = new TcpClient("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["ModbusTcpPort"] ?? "502")))
            {
                var s = c.GetStream();
                // This is the Modbus TCP MBAP header: transaction id 1 in byte 1, protocol id
                // zero, the length in byte 5 counting the unit id plus the PDU, and unit id 1 in
                // byte 6. Only the low length byte is set, which is enough for the short PDUs used
                // here.
                byte[] frame = new byte[7 + pdu.Length];
                frame[1] = 1;
                frame[5] = (byte)(pdu.Length + 1);
                frame[6] = 1;
                pdu.CopyTo(frame, 7);
                s.Write(frame, 0, frame.Length);
                byte[] head = new byte[7];
                // Read can return fewer bytes than asked for, so each part is read in a loop until
                // it is full.
                for (int n = 0; n < 7; ) n += s.Read(head, n, 7 - n);
                // The length field in the header also counts the unit id, so the PDU is one byte
                // shorter.
                byte[] reply = new byte[(head[4] << 8 | head[5]) - 1];
                for (int n = 0; n < reply.Length; ) n += s.Read(reply, n, reply.Length - n);
                return reply;
            }
        }

        /// <summary>
        /// Register i of a read reply: after the function code and the byte count, registers follow
        /// as big-endian pairs.
        /// </summary>
        static int Register(byte[] reply, int i) { return reply[2 + i * 2] << 8 | reply[3 + i * 2]; }

        /// <summary>
        /// Takes two registers, high word first, as the bits of one IEEE float.
        /// </summary>
        static float Real(byte[] regs, int i) { return BitConverter.ToSingle(BitConverter.GetBytes((uint)(Register(regs, i) << 16 | Register(regs, i + 1))), 0); }

        [Fact]
        public void Modbus_registers_mirror_the_PLC()
        {
            byte[] regs = null, coils = null;
            // Polls up to 100 times, 100 ms apart, until register 6 and the first coil byte both
            // hold values.
            for (int i = 0; i < 100; i++)
            {
                // Function 3 reads eight holding registers from address 0; function 1 reads three
                // coils from 0.
                regs = Request(3, 0, 0, 0, 8);
                coils = Request(1, 0, 0, 0, 3);
                if (Register(regs, 6) != 0 && coils[2] != 0) break;
                Thread.Sleep(100);
            }
            Assert.Equal(75.0f, Real(regs, 6));                    // MixerTemperature
            Assert.Equal(10.0f, Real(regs, 0));                    // Scale01Weight
            Assert.Equal(2.5f, Real(regs, 2));                     // Scale02Weight
            // Coil bits start at the low bit of the first data byte, so only the second coil is
            // on.
            Assert.Equal(0b010, coils[2]);                         // SystemAuto only
        }

        [Fact]
        public void Custom_function_code_raises_ModbusServer_refresh_event()
        {
            object raised = null;
            ModbusServer.CustomFunCodeRefreshWOEvent += o => raised = o;
            // Function code 0x41 is answered with the bare code and raises the event with true.
            Assert.Equal(new byte[] { 0x41 }, Request(0x41));
            Assert.Equal(true, raised);
        }

        /// <summary>
        /// ModbusServer hands the engine's current production and scale states (RealTimeValue) to the interface once a second.
        /// </summary>
        [Fact]
        public void Current_work_order_and_scale_states_reach_the_input_tables()
        {
            RealTimeValue.currentProductionNotify.WorkOrderNo = "WO123";
            RealTimeValue.currentProductionNotify.Batch = 7;
            RealTimeValue.currentProductionNotify.CurrentBatch = 3;
            RealTimeValue.HostRealTimeValue.isSuction = true;
            RealTimeValue.HostRealTimeValue.BucketNo = "5";
            RealTimeValue.HostRealTimeValue.MaterialNo = "M01";
            RealTimeValue.DeputyRealTimeValue.isDischarge = true;
            byte[] inputs = null, regs = null;
            for (int i = 0; i < 50; i++)
            {
                inputs = Request(2, 0, 0, 0, 10);
                regs = Request(4, 0, 0, 0, 23);
                // Register 10 reaching 7 shows that the once-a-second hand-over has happened.
                if (Register(regs, 10) == 7) break;
                Thread.Sleep(100);
            }
            // Bits 0 and 4 of the first input byte are set, matching the two flags set above.
            Assert.Equal(0b10001, inputs[2]);                      // Scale01Weighing, Scale02Discharging
            // Text is packed two characters per register, first character in the high byte; the
            // odd fifth character leaves the low byte zero.
            Assert.Equal(new[] { 'W' << 8 | 'O', '1' << 8 | '2', '3' << 8 }, new[] { Register(regs, 0), Register(regs, 1), Register(regs, 2) });
            Assert.Equal(new[] { 7, 3 }, new[] { Register(regs, 10), Register(regs, 11) });   // PlanBatch, ActualBatch
            Assert.Equal(5, Register(regs, 20));                   // Scale01WeighingTank
            Assert.Equal(new[] { 'M' << 8 | '0', '1' << 8 }, new[] { Register(regs, 21), Register(regs, 22) });
        }
    }
}
