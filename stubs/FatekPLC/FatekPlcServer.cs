// Stand-in for a FATEK FBs PLC with its Ethernet module (FACON protocol over TCP).
// It keeps bit memory (X Y M S T C) and 16-bit register memory (R D RT RC ...), and answers
// commands 44/45 (continuous discretes), 46/47 (continuous registers), 48/49 (mixed) and 4E (loop back)
// from that memory. 32-bit registers (DR, DD, ...) are two 16-bit words, low word first.
// It runs no ladder program: handshake replies from the PLC side are set by hand (console) or by a test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FatekPLC
{
    /// <summary>
    /// Serves FACON request frames from in-memory dictionaries. A thread for each connection
    /// collects bytes from STX to ETX. Answer checks the station and checksum and, under the lock
    /// on bits, Execute walks the data with NextAddress and then Read or Write. Get and Set take
    /// the same lock and parse addresses the same way, so a test sees memory exactly as a client
    /// reads it.
    /// </summary>
    public class FatekPlcServer
    {
        private readonly TcpListener listener;
        private readonly int station;
        private readonly Dictionary<string, char> bits = new Dictionary<string, char>();
        private readonly Dictionary<string, ushort> words = new Dictionary<string, ushort>();
        private volatile bool running;

        public FatekPlcServer(int port, int station)
        {
            this.station = station;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// The port it listens on (useful when started with port 0).
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            running = true;
            Thread accept = new Thread(() =>
            {
                while (running)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch (SocketException)
                    {
                        return;
                    }
                    Thread serve = new Thread(() => Serve(client));
                    serve.IsBackground = true;
                    serve.Start();
                }
            });
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StringBuilder frame = new StringBuilder();
                try
                {
                    int b;
                    while (running && (b = stream.ReadByte()) >= 0)
                    {
                        if (b == 0x02)
                        {
                            frame.Clear();
                        }
                        frame.Append((char)b);
                        if (b == 0x03)
                        {
                            string reply = Answer(frame.ToString());
                            frame.Clear();
                            if (reply != null)
                            {
                                byte[] bytes = Encoding.ASCII.GetBytes(reply);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // connection dropped
                }
            }
        }

        private static string Checksum(string text)
        {
            int sum = 0;
            foreach (char c in text)
            {
                sum += c;
            }
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>
        /// Answers one request frame (STX ... ETX). Null when the frame is for another station.
        /// </summary>
        private string Answer(string request)
        {
            if (request.Length < 7 || request[0] != 0x02 || request[request.Length - 1] != 0x03)
            {
                return null;
            }
            string body = request.Substring(0, request.Length - 3);
            int st;
            if (!int.TryParse(body.Substring(1, 2), NumberStyles.HexNumber, null, out st) || st != station)
            {
                return null;
            }
            string command = body.Substring(3, 2);
            string data = body.Substring(5);
            char error = '0';
            string result = "";
            if (Checksum(body) != request.Substring(request.Length - 3, 2).ToUpperInvariant())
            {
                error = '5';
            }
            else
            {
                try
                {
                    lock (bits)
                    {
                        result = Execute(command, data);
                    }
                }
                catch (Exception)
                {
                    error = '4';
                    result = "";
                }
            }
            string head = "\x02" + station.ToString("X2") + command + error + result;
            return head + Checksum(head) + "\x03";
        }

        private string Execute(string command, string data)
        {
            StringBuilder result = new StringBuilder();
            int pos = 0;
            switch (command)
            {
                case "44":
                case "46":
                    {
                        int count = Count(data.Substring(0, 2));
                        pos = 2;
                        string address = NextAddress(data, ref pos);
                        for (int i = 0; i < count; i++)
                        {
                            result.Append(Read(Shift(address, i)));
                        }
                        break;
                    }
                case "45":
                case "47":
                    {
                        int count = Count(data.Substring(0, 2));
                        pos = 2;
                        string address = NextAddress(data, ref pos);
                        for (int i = 0; i < count; i++)
                        {
                            Write(Shift(address, i), data, ref pos);
                        }
                        break;
                    }
                case "48":
                    {
                        int count = Count(data.Substring(0, 2));
                        pos = 2;
                        for (int i = 0; i < count; i++)
                        {
                            result.Append(Read(NextAddress(data, ref pos)));
                        }
                        break;
                    }
                case "49":
                    {
                        int count = Count(data.Substring(0, 2));
                        pos = 2;
                        for (int i = 0; i < count; i++)
                        {
                            Write(NextAddress(data, ref pos), data, ref pos);
                        }
                        break;
                    }
                case "4E":
                    return data;
                default:
                    // Any command other than 44 to 49 and 4E gets error code 4 here, while a real
                    // FBs PLC answers further commands, such as reading its system status.
                    throw new NotSupportedException(command);
            }
            if (pos != data.Length)
            {
                throw new FormatException("extra data");
            }
            return result.ToString();
        }

        private static int Count(string hex)
        {
            int n = int.Parse(hex, NumberStyles.HexNumber);
            return n == 0 ? 256 : n;
        }

        private static bool IsBit(string prefix)
        {
            return prefix.Length == 1 && "XYMSTC".IndexOf(prefix[0]) >= 0;
        }

        private static bool Is32(string prefix)
        {
            return prefix.Length > 1 && prefix[0] == 'D';
        }

        /// <summary>
        /// Reads one address from the frame: prefix letters, then 5 digits for R/D/DR/DD, 4 digits otherwise.
        /// </summary>
        private static string NextAddress(string data, ref int pos)
        {
            int start = pos;
            while (pos < data.Length && char.IsLetter(data[pos]))
            {
                pos++;
            }
            string prefix = data.Substring(start, pos - start);
            if (prefix.Length == 0)
            {
                throw new FormatException("address expected");
            }
            int digits = (prefix == "R" || prefix == "D" || prefix == "DR" || prefix == "DD") ? 5 : 4;
            // Address numbers are not range-checked, so any number is simply stored in the
            // dictionaries, unlike a real PLC, whose memory has fixed ranges.
            int number = int.Parse(data.Substring(pos, digits));
            pos += digits;
            return prefix + ":" + number;
        }

        private static string Shift(string address, int i)
        {
            string[] parts = address.Split(':');
            return parts[0] + ":" + (int.Parse(parts[1]) + (Is32(parts[0]) ? 2 * i : i));
        }

        private string Read(string address)
        {
            string[] parts = address.Split(':');
            string prefix = parts[0];
            int n = int.Parse(parts[1]);
            if (IsBit(prefix))
            {
                char v;
                return bits.TryGetValue(address, out v) ? v.ToString() : "0";
            }
            if (Is32(prefix))
            {
                string basePrefix = prefix.Substring(1);
                return Word(basePrefix + ":" + (n + 1)).ToString("X4") + Word(basePrefix + ":" + n).ToString("X4");
            }
            return Word(address).ToString("X4");
        }

        private void Write(string address, string data, ref int pos)
        {
            string[] parts = address.Split(':');
            string prefix = parts[0];
            int n = int.Parse(parts[1]);
            if (IsBit(prefix))
            {
                char v = data[pos++];
                if (v != '0' && v != '1')
                {
                    throw new FormatException("bit value");
                }
                bits[address] = v;
            }
            else if (Is32(prefix))
            {
                uint v = uint.Parse(data.Substring(pos, 8), NumberStyles.HexNumber);
                pos += 8;
                string basePrefix = prefix.Substring(1);
                words[basePrefix + ":" + n] = (ushort)(v & 0xFFFF);
                words[basePrefix + ":" + (n + 1)] = (ushort)(v >> 16);
            }
            else
            {
                words[address] = ushort.Parse(data.Substring(pos, 4), NumberStyles.HexNumber);
                pos += 4;
            }
        }

        private ushort Word(string address)
        {
            ushort v;
            return words.TryGetValue(address, out v) ? v : (ushort)0;
        }

        private static string Key(string address)
        {
            int pos = 0;
            return NextAddress(address.ToUpperInvariant(), ref pos);
        }

        /// <summary>
        /// Memory as the PLC would send it for one address: "0"/"1", 4 or 8 hex digits.
        /// </summary>
        public string Get(string address)
        {
            lock (bits)
            {
                return Read(Key(address));
            }
        }

        /// <summary>
        /// Sets one address, value written as in the protocol: "0"/"1", 4 or 8 hex digits.
        /// </summary>
        public void Set(string address, string value)
        {
            lock (bits)
            {
                int pos = 0;
                string key = Key(address);
                string prefix = key.Split(':')[0];
                string data = IsBit(prefix) ? value : value.PadLeft(Is32(prefix) ? 8 : 4, '0');
                Write(key, data, ref pos);
            }
        }
    }
}
