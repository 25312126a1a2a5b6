/*
 * Reads and writes D words and M bits on a Mitsubishi PLC over one TCP socket, using binary 3E
 * frames. Each public read or write goes through Request. Request parses the device name with
 * McDevice, builds the frame, opens the socket if needed, then sends the frame and reads the reply
 * header and body under one lock. Words travel as little-endian 16-bit values, and bits travel as
 * packed 4-bit nibbles. A socket failure closes the connection so the next call reconnects; a
 * protocol error raises McProtocolException and keeps the socket open.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Mitsubishi.AutoWeighingSystem.MCProtocol
{
    /// <summary>
    /// 三菱Q/L/FX5系列PLC的MC协议（3E帧，二进制码），经以太网模块走TCP。
    /// 字软元件（D）按字读写，位软元件（M）按位读写。每次请求等待PLC应答后返回；
    /// PLC回报结束代码不为0时抛 McProtocolException。
    /// </summary>
    public class McProtocolTcp : IDisposable
    {
        /// <summary>
        /// Command and sub-command codes are written little-endian into each frame. The sub-command
        /// selects word units for D or bit units for M.
        /// </summary>
        private const ushort CmdBatchRead = 0x0401;
        private const ushort CmdBatchWrite = 0x1401;
        private const ushort SubWord = 0x0000;
        private const ushort SubBit = 0x0001;

        /// <summary>
        /// Guards client and stream. Open, Close and each send-and-receive in Request take this
        /// lock, so replies from different threads cannot interleave. C# locks are re-entrant, so
        /// Request can call Open and Close while it holds the lock.
        /// </summary>
        private readonly object sync = new object();
        private TcpClient client;
        private NetworkStream stream;

        public string IP { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// 应答等待时间（毫秒）
        /// </summary>
        public int Timeout { get; set; } = 3000;

        /// <summary>
        /// Only stores the address; no connection is made until Open or the first Request.
        /// </summary>
        public McProtocolTcp(string IP, int Port)
        {
            this.IP = IP;
            this.Port = Port;
        }

        /// <summary>
        /// TcpClient.Connected reflects the last socket operation, so a dropped link still reads
        /// true until a read or write in Request fails and closes it.
        /// </summary>
        public bool Connected
        {
            get { return client != null && client.Connected; }
        }

        /// <summary>
        /// Builds a fresh TcpClient after closing any old one. Timeout is copied into the socket
        /// here, so a later change reaches the socket only after the next Open. If Connect throws,
        /// client stays set but unconnected, so the next Request calls Open again.
        /// </summary>
        public void Open()
        {
            lock (sync)
            {
                Close();
                client = new TcpClient();
                client.ReceiveTimeout = Timeout;
                client.SendTimeout = Timeout;
                client.Connect(IP, Port);
                stream = client.GetStream();
            }
        }

        /// <summary>
        /// Can be called repeatedly. Nulling both fields makes Connected false, which makes Request
        /// reopen.
        /// </summary>
        public void Close()
        {
            lock (sync)
            {
                if (client != null)
                {
                    client.Close();
                }
                client = null;
                stream = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// 从 Device（如 "D100"）起连续读 Count 个字
        /// </summary>
        public short[] ReadWords(string Device, int Count)
        {
            byte[] data = Request(CmdBatchRead, SubWord, Device, Count, null);
            // A word reply holds two bytes per point, so Count 10 must bring 20 bytes. Any other
            // size throws with EndCode 0.
            if (data.Length != Count * 2)
            {
                throw new McProtocolException("MC reply for " + Device + " has " + data.Length + " bytes, expected " + Count * 2, 0);
            }
            short[] values = new short[Count];
            for (int i = 0; i < Count; i++)
            {
                // Little-endian: the bytes 34 12 become 0x1234.
                values[i] = (short)(data[i * 2] | data[i * 2 + 1] << 8);
            }
            return values;
        }

        /// <summary>
        /// 从 Device（如 "D100"）起连续写字
        /// </summary>
        public void WriteWords(string Device, short[] Values)
        {
            byte[] data = new byte[Values.Length * 2];
            for (int i = 0; i < Values.Length; i++)
            {
                // Low byte first: -2 (0xFFFE) is sent as FE FF.
                data[i * 2] = (byte)Values[i];
                data[i * 2 + 1] = (byte)(Values[i] >> 8);
            }
            Request(CmdBatchWrite, SubWord, Device, Values.Length, data);
        }

        /// <summary>
        /// 从 Device（如 "M10"）起连续读 Count 个位。位单位时每点占4位，一个字节两点，先高后低。
        /// </summary>
        public bool[] ReadBits(string Device, int Count)
        {
            byte[] data = Request(CmdBatchRead, SubBit, Device, Count, null);
            // A bit reply packs two points per byte, so Count 3 expects (3+1)/2 = 2 bytes.
            if (data.Length != (Count + 1) / 2)
            {
                throw new McProtocolException("MC reply for " + Device + " has " + data.Length + " bytes, expected " + (Count + 1) / 2, 0);
            }
            bool[] values = new bool[Count];
            for (int i = 0; i < Count; i++)
            {
                // Even indexes read the high nibble and odd indexes the low one. For Count 3, the
                // bytes 10 10 give true, false, true.
                int nibble = i % 2 == 0 ? data[i / 2] >> 4 : data[i / 2] & 0x0F;
                values[i] = nibble != 0;
            }
            return values;
        }

        /// <summary>
        /// 从 Device（如 "M10"）起连续写位
        /// </summary>
        public void WriteBits(string Device, bool[] Values)
        {
            // The inverse of ReadBits: {true, false, true} becomes 10 10. With an odd count the
            // last low nibble stays 0 as padding.
            byte[] data = new byte[(Values.Length + 1) / 2];
            for (int i = 0; i < Values.Length; i++)
            {
                if (Values[i])
                {
                    data[i / 2] |= (byte)(i % 2 == 0 ? 0x10 : 0x01);
                }
            }
            Request(CmdBatchWrite, SubBit, Device, Values.Length, data);
        }

        /// <summary>
        /// 组3E帧发出，读应答，返回应答数据部分（结束代码之后）
        /// </summary>
        private byte[] Request(ushort command, ushort subCommand, string device, int points, byte[] writeData)
        {
            byte code;
            int head;
            // A bad or unsupported name throws ArgumentException here, before any connect or send.
            McDevice.Parse(device, out code, out head);

            // Counts the bytes after the length field: timer, command, sub-command, the 3-byte
            // head number, the device code and the point count (12 in all), plus any write data.
            // Reading 10 words gives 12; writing 5 words gives 22.
            int dataLength = 2 + 2 + 2 + 3 + 1 + 2 + (writeData == null ? 0 : writeData.Length);
            MemoryStream frame = new MemoryStream();
            frame.Write(new byte[] { 0x50, 0x00, 0x00, 0xFF, 0xFF, 0x03, 0x00 }, 0, 7); // 副头部、网络号、PC号、请求目标模块IO号、站号
            WriteUInt16(frame, (ushort)dataLength);
            // A Timeout of 3000 ms gives 12; any value under 250 ms gives 0.
            WriteUInt16(frame, (ushort)(Timeout / 250)); // 监视定时器，单位250ms
            WriteUInt16(frame, command);
            WriteUInt16(frame, subCommand);
            // The head number goes out as three little-endian bytes, so D100 is sent as 64 00 00;
            // only the low 24 bits are sent.
            frame.WriteByte((byte)head);
            frame.WriteByte((byte)(head >> 8));
            frame.WriteByte((byte)(head >> 16));
            frame.WriteByte(code);
            WriteUInt16(frame, (ushort)points);
            if (writeData != null)
            {
                frame.Write(writeData, 0, writeData.Length);
            }

            lock (sync)
            {
                if (!Connected)
                {
                    Open();
                }
                try
                {
                    byte[] request = frame.ToArray();
                    stream.Write(request, 0, request.Length);

                    // The reply header is 9 bytes: a 2-byte subheader, network, PC, a 2-byte
                    // module IO, station, and a 2-byte little-endian length that counts the end
                    // code plus the data.
                    byte[] header = ReadExactly(9);
                    if (header[0] != 0xD0 || header[1] != 0x00)
                    {
                        throw new McProtocolException("MC reply subheader " + header[0].ToString("X2") + header[1].ToString("X2"), 0);
                    }
                    int length = header[7] | header[8] << 8;
                    byte[] body = ReadExactly(length);
                    // The first two body bytes are the end code. A nonzero code throws with that
                    // code but leaves the socket open, because it is not an IOException.
                    int endCode = body[0] | body[1] << 8;
                    if (endCode != 0)
                    {
                        throw new McProtocolException("MC end code " + endCode.ToString("X4") + " for " + device, endCode);
                    }
                    // Returns everything after the end code; the Read* callers check its size.
                    byte[] data = new byte[length - 2];
                    Array.Copy(body, 2, data, 0, data.Length);
                    return data;
                }
                catch (IOException)
                {
                    // 连接断了：关掉，下次请求重新连
                    Close();
                    // Closing also drops any late bytes of this reply, so a read that timed out
                    // (NetworkStream reports a timeout as IOException) cannot be taken as the next
                    // reply.
                    throw;
                }
            }
        }

        /// <summary>
        /// Loops because NetworkStream.Read may return fewer bytes than asked. A return of 0 means
        /// the peer closed, and this becomes an IOException so Request closes and rethrows.
        /// </summary>
        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new IOException("MC connection to " + IP + ":" + Port + " closed");
                }
                read += n;
            }
            return buffer;
        }

        private static void WriteUInt16(Stream s, ushort value)
        {
            s.WriteByte((byte)value);
            s.WriteByte((byte)(value >> 8));
        }
    }

    /// <summary>
    /// 软元件名称 → MC协议软元件代码和起始编号
    /// </summary>
    internal static class McDevice
    {
        /// <summary>
        /// Device codes, written as the byte that follows the head number in the frame.
        /// </summary>
        public const byte D = 0xA8;
        public const byte M = 0x90;

        /// <summary>
        /// Trims and upper-cases the name, so " d100 " gives code D and head 100. The text after
        /// the first letter must parse as a non-negative int, so "D", "DX1" and "D-1" throw; only D
        /// and M are accepted.
        /// </summary>
        public static void Parse(string device, out byte code, out int head)
        {
            string name = device.Trim().ToUpperInvariant();
            if (name.Length < 2 || !int.TryParse(name.Substring(1), out head) || head < 0)
            {
                throw new ArgumentException("Bad device " + device);
            }
            switch (name[0])
            {
                case 'D': code = D; break;
                case 'M': code = M; break;
                default: throw new ArgumentException("Unsupported device " + device);
            }
        }
    }

    /// <summary>
    /// Raised for nonzero PLC end codes, and with EndCode 0 for replies with an unexpected
    /// subheader or size.
    /// </summary>
    public class McProtocolException : Exception
    {
        /// <summary>
        /// PLC回报的结束代码（0 表示应答格式不对）
        /// </summary>
        public int EndCode { get; private set; }

        public McProtocolException(string message, int endCode) : base(message)
        {
            EndCode = endCode;
        }
    }
}
