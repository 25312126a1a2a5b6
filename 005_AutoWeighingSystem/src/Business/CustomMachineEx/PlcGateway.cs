/*
 * Turns FACON request frames from the Fatek engine into bit and word reads and writes on another
 * kind of PLC, then builds the FACON reply. Join makes Exchange the protocol's gateway hook.
 * Exchange splits each frame, walks the data with Address, Width and Step, and calls four abstract
 * primitives. McGateway implements those primitives over MC protocol with one McProtocolTcp per
 * ip:port. OpcGateway maps each point to an OPC UA node and shares its clients through a static
 * dictionary. Frames passing through one gateway object are handled one at a time under its lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DeviceService;
using DeviceService.Protocol.FatekProtocol;
using Mitsubishi.AutoWeighingSystem.MCProtocol;
using OPCUaClient;

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 三菱/OPC线体用的是同一套永宏引擎（Business/CustomMachine），引擎经 DeviceService 发 FACON 报文。
    /// 这里拆开请求报文（44/45 接点，46/47 暂存器，48/49 混合，4E 回送），换成别家PLC的读写，再组回 FACON 应答。
    /// 地址：M 接点 => 位；R 暂存器 => 16位字；DR（32位）=> 两个字，低字在前。别的地址不支持，请求没有应答。
    /// </summary>
    public abstract class PlcGateway
    {
        /// <summary>
        /// In these primitives, no is the numeric part of an address (M0100 gives 100) and count is
        /// in points or 16-bit words; a 32-bit DR point uses two consecutive word numbers.
        /// </summary>
        protected abstract bool[] ReadBits(string ip, int port, int no, int count);
        protected abstract void WriteBits(string ip, int port, int no, bool[] values);
        protected abstract ushort[] ReadWords(string ip, int port, int no, int count);
        protected abstract void WriteWords(string ip, int port, int no, ushort[] values);

        /// <summary>
        /// 设成 DeviceService 的接口钩子，之后引擎的PLC读写都走这里
        /// </summary>
        public void Join()
        {
            // Gateway is reached through the class name, so the gateway that calls Join last
            // receives every frame.
            FatekProtocolYH.Gateway = Exchange;
        }

        public string Exchange(string ip, int port, string frame)
        {
            // McGateway's connection dictionary has no lock of its own and depends on this one.
            lock (this)
            {
                // Layout: position 0 is STX, positions 1–2 the station, 3–4 the command, and the
                // last three characters are the two-character LRC and ETX. So data is Length − 8
                // characters from position 5; a 20-character frame gives 12 data characters.
                string station = frame.Substring(1, 2);
                string command = frame.Substring(3, 2);
                string data = frame.Substring(5, frame.Length - 8);
                StringBuilder reply = new StringBuilder();
                // The first two data characters are a hex point count, and index 2 then skips
                // them. Command 4E has no count. A count of "00" becomes 256.
                int count = command == "4E" ? 0 : int.Parse(data.Substring(0, 2), NumberStyles.HexNumber);
                if (count == 0) count = 256;
                int index = 2;
                switch (command)
                {
                    // A continuous read has one start address followed by count points. A bit
                    // becomes one "0"/"1" character, a word four hex digits. A DR point prints its
                    // high word first, so words 0x1234 and 0x0001 become "00011234".
                    case "44":
                    case "46":
                        {
                            // 连续点一次读完
                            string address = Address(data, ref index);
                            if (FatekAddress.IsDiscrete(address))
                            {
                                foreach (bool b in ReadBits(ip, port, Number(address, "M"), count))
                                    reply.Append(b ? "1" : "0");
                            }
                            else
                            {
                                // count points of DR need count × 2 words; for example, 3 points
                                // read 6 words.
                                ushort[] words = ReadWords(ip, port, Number(address, "R"), count * Step(address));
                                for (int i = 0; i < words.Length; i += Step(address))
                                    reply.Append(Step(address) == 2 ? words[i + 1].ToString("X4") + words[i].ToString("X4") : words[i].ToString("X4"));
                            }
                        }
                        break;
                    // In a continuous write, values follow the address, each one Width characters
                    // long. The offset i × Step moves 32-bit points on by two word numbers.
                    case "45":
                    case "47":
                        {
                            string address = Address(data, ref index);
                            for (int i = 0; i < count; i++)
                            {
                                int width = Width(address);
                                Write(ip, port, address, i * Step(address), data.Substring(index, width));
                                index += width;
                            }
                        }
                        break;
                    // A mixed read carries a separate address for each point, and the values are
                    // joined in request order.
                    case "48":
                        for (int i = 0; i < count; i++)
                            reply.Append(Read(ip, port, Address(data, ref index)));
                        break;
                    // A mixed write repeats an address followed by its value, so index advances
                    // past both each time.
                    case "49":
                        for (int i = 0; i < count; i++)
                        {
                            string address = Address(data, ref index);
                            Write(ip, port, address, 0, data.Substring(index, Width(address)));
                            index += Width(address);
                        }
                        break;
                    // The loopback reply returns the whole data field unchanged.
                    case "4E":
                        reply.Append(data);
                        break;
                    default:
                        // An unsupported command throws before any reply is built.
                        throw new NotSupportedException("Fatek command " + command);
                }
                // The reply carries a fixed "0" digit after the command. The LRC is computed over
                // everything from STX through the reply data, then ETX is appended.
                string head = FatekFrame.STX + station + command + "0" + reply;
                return head + FatekFrame.Lrc(head) + FatekFrame.ETX;
            }
        }

        /// <summary>
        /// 从 index 起取一个地址：字母后接点4位数字、暂存器5位数字
        /// </summary>
        private static string Address(string data, ref int index)
        {
            // The letters are read first. The prefix plus "0" is passed to IsDiscrete, and a
            // discrete prefix takes four digits (M0100) while any other takes five (R00100,
            // DR00100).
            int start = index;
            while (char.IsLetter(data[index])) index++;
            index += FatekAddress.IsDiscrete(data.Substring(start, index - start) + "0") ? 4 : 5;
            return data.Substring(start, index - start);
        }

        private static int Width(string address)
        {
            return FatekAddress.Width(address);
        }

        /// <summary>
        /// 32位暂存器一点占两个地址
        /// </summary>
        private static int Step(string address)
        {
            // Width 8 means eight hex digits, or 32 bits, which spans two 16-bit words.
            return Width(address) == 8 ? 2 : 1;
        }

        private static int Number(string address, string kind)
        {
            // Trimming the trailing digits leaves the letters. Only kind or "D" + kind is
            // accepted: "DR00100" gives prefix "DR" and number 100, while an address under any
            // other prefix throws.
            string prefix = address.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            if (prefix != kind && prefix != "D" + kind)
            {
                throw new NotSupportedException("PLC address " + address);
            }
            return int.Parse(address.Substring(prefix.Length));
        }

        /// <summary>
        /// A single point is encoded the same way as in the continuous read, with a DR point
        /// printing its high word first.
        /// </summary>
        private string Read(string ip, int port, string address)
        {
            if (FatekAddress.IsDiscrete(address))
            {
                return ReadBits(ip, port, Number(address, "M"), 1)[0] ? "1" : "0";
            }
            int no = Number(address, "R");
            if (Width(address) == 8)
            {
                ushort[] words = ReadWords(ip, port, no, 2);
                return words[1].ToString("X4") + words[0].ToString("X4");
            }
            return ReadWords(ip, port, no, 1)[0].ToString("X4");
        }

        private void Write(string ip, int port, string address, int offset, string value)
        {
            if (FatekAddress.IsDiscrete(address))
            {
                // Only the exact value "1" sets the bit; any other text writes false.
                WriteBits(ip, port, Number(address, "M") + offset, new bool[] { value == "1" });
                return;
            }
            int no = Number(address, "R") + offset;
            // The value is parsed as hex. A 32-bit value is split low word first, so "00011234"
            // writes 0x1234 to no and 0x0001 to no + 1.
            uint v = uint.Parse(value, NumberStyles.HexNumber);
            if (Width(address) == 8)
            {
                WriteWords(ip, port, no, new ushort[] { (ushort)(v & 0xFFFF), (ushort)(v >> 16) });
                return;
            }
            WriteWords(ip, port, no, new ushort[] { (ushort)v });
        }
    }

    /// <summary>
    /// 三菱PLC（MC协议）：M 接点 => M 位，R 暂存器 => D 字。每台PLC（IP:端口）一条连线，断线后下一个请求重连。
    /// </summary>
    public class McGateway : PlcGateway
    {
        /// <summary>
        /// Keyed by "ip:port", one connection per PLC endpoint, reused across frames.
        /// </summary>
        private readonly Dictionary<string, McProtocolTcp> plcs = new Dictionary<string, McProtocolTcp>();

        private McProtocolTcp Plc(string ip, int port)
        {
            McProtocolTcp plc;
            if (!plcs.TryGetValue(ip + ":" + port, out plc))
            {
                plc = new McProtocolTcp(ip, port);
                plcs.Add(ip + ":" + port, plc);
            }
            // A dropped connection is reopened here on the next access; if Open fails, the
            // exception leaves Exchange without a reply.
            if (!plc.Connected)
            {
                plc.Open();
            }
            return plc;
        }

        protected override bool[] ReadBits(string ip, int port, int no, int count)
        {
            return Plc(ip, port).ReadBits("M" + no, count);
        }

        protected override void WriteBits(string ip, int port, int no, bool[] values)
        {
            Plc(ip, port).WriteBits("M" + no, values);
        }

        protected override ushort[] ReadWords(string ip, int port, int no, int count)
        {
            return Array.ConvertAll(Plc(ip, port).ReadWords("D" + no, count), w => (ushort)w);
        }

        protected override void WriteWords(string ip, int port, int no, ushort[] values)
        {
            // The short cast keeps the 16-bit pattern, so 0xFFFF is sent as −1.
            Plc(ip, port).WriteWords("D" + no, Array.ConvertAll(values, w => (short)w));
        }
    }
}

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// OPC服务器：每个点一个节点，节点名就是永宏地址（M0100 为 bool，R00100 为 0..65535 的整数），
    /// 服务器地址 opc.tcp://IP:端口。服务器上没有的节点读不到，这个请求就没有应答。
    /// </summary>
    public class OpcGateway : Mitsubishi.AutoWeighingSystem.Business.CustomMachine.PlcGateway
    {
        // 各OPC服务器一条连线，所有网关共用，退出时一起断开
        private static readonly Dictionary<string, UaClient> servers = new Dictionary<string, UaClient>();

        /// <summary>
        /// 断开所有OPC服务器的连线；之后的请求会重新连上
        /// </summary>
        public static void Disconnect()
        {
            // Clients are disconnected but stay in the dictionary, and Server reconnects one when
            // its Connected is false.
            lock (servers)
            {
                foreach (UaClient client in servers.Values)
                    client.Disconnect();
            }
        }

        private UaClient Server(string ip, int port)
        {
            UaClient client;
            // Only the dictionary lookup and insert are under the lock; Connect runs after the
            // lock is released.
            lock (servers)
            {
                if (!servers.TryGetValue(ip + ":" + port, out client))
                {
                    client = new UaClient();
                    servers.Add(ip + ":" + port, client);
                }
            }
            if (!client.Connected)
            {
                client.Connect("opc.tcp://" + ip + ":" + port);
            }
            return client;
        }

        protected override bool[] ReadBits(string ip, int port, int no, int count)
        {
            bool[] values = new bool[count];
            for (int i = 0; i < count; i++)
                values[i] = Server(ip, port).ReadNode<bool>("M" + (no + i).ToString("D4"));
            return values;
        }

        protected override void WriteBits(string ip, int port, int no, bool[] values)
        {
            for (int i = 0; i < values.Length; i++)
                if (!Server(ip, port).WriteNode("M" + (no + i).ToString("D4"), values[i]))
                    throw new InvalidOperationException("OPC write refused: M" + (no + i).ToString("D4"));
        }

        protected override ushort[] ReadWords(string ip, int port, int no, int count)
        {
            ushort[] values = new ushort[count];
            for (int i = 0; i < count; i++)
                values[i] = Server(ip, port).ReadNode<ushort>("R" + (no + i).ToString("D5"));
            return values;
        }

        protected override void WriteWords(string ip, int port, int no, ushort[] values)
        {
            for (int i = 0; i < values.Length; i++)
                if (!Server(ip, port).WriteNode("R" + (no + i).ToString("D5"), (int)values[i]))
                    throw new InvalidOperationException("OPC write refused: R" + (no + i).ToString("D5"));
        }
    }
}
