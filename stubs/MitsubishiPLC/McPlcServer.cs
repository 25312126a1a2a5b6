// Stand-in for a Mitsubishi PLC with its Ethernet module, answering the MC protocol (3E frame, binary) over TCP.
// It keeps D registers (16-bit words) and M relays (bits) and answers batch read (0401) and batch write (1401):
// D in word units (subcommand 0000), M in bit units (subcommand 0001). Anything else gets end code C059
// (command not supported), an address past the memory gets C056. It runs no ladder program.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MitsubishiPLC
{
    /// <summary>
    /// A thread for each connection reads the 9-byte 3E header, takes the body length from header
    /// bytes 7 and 8, reads that many body bytes and writes back Answer's reply. Client reads and
    /// writes share the memory lock with GetD, SetD, GetM and SetM, and Stop closes every accepted
    /// connection.
    /// </summary>
    public class McPlcServer
    {
        public const int Size = 10000;

        private readonly TcpListener listener;
        private readonly short[] d = new short[Size];
        private readonly bool[] m = new bool[Size];
        private readonly object memory = new object();
        private readonly System.Collections.Generic.List<TcpClient> clients = new System.Collections.Generic.List<TcpClient>();
        private volatile bool running;

        public McPlcServer(int port)
        {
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
                    lock (clients) clients.Add(client);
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
            lock (clients)
            {
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }

        public short GetD(int no) { lock (memory) return d[no]; }
        public void SetD(int no, short value) { lock (memory) d[no] = value; }
        public bool GetM(int no) { lock (memory) return m[no]; }
        public void SetM(int no, bool value) { lock (memory) m[no] = value; }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    while (running)
                    {
                        byte[] header = ReadExactly(stream, 9);
                        if (header == null) return;
                        if (header[0] != 0x50 || header[1] != 0x00) return; // not a 3E binary request
                        int length = header[7] | header[8] << 8;
                        byte[] body = ReadExactly(stream, length);
                        if (body == null) return;
                        byte[] reply = Answer(header, body);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// body: monitoring timer(2) command(2) subcommand(2) head device(3) device code(1) points(2) [data]
        /// </summary>
        private byte[] Answer(byte[] header, byte[] body)
        {
            int endCode = 0;
            byte[] data = new byte[0];
            if (body.Length < 12)
            {
                endCode = 0xC054;
            }
            else
            {
                // The monitoring timer in body bytes 0 and 1 is ignored and every request is
                // answered at once, whereas a real module uses it as the time to wait for the
                // reply.
                int command = body[2] | body[3] << 8;
                int sub = body[4] | body[5] << 8;
                int head = body[6] | body[7] << 8 | body[8] << 16;
                byte code = body[9];
                int points = body[10] | body[11] << 8;
                bool isD = code == 0xA8 && sub == 0x0000;
                bool isM = code == 0x90 && sub == 0x0001;
                if ((command != 0x0401 && command != 0x1401) || !(isD || isM))
                {
                    endCode = 0xC059;
                }
                else if (head + points > Size)
                {
                    endCode = 0xC056;
                }
                else if (command == 0x0401)
                {
                    lock (memory)
                    {
                        data = isD ? ReadD(head, points) : ReadM(head, points);
                    }
                }
                else if (body.Length - 12 != (isD ? points * 2 : (points + 1) / 2))
                {
                    endCode = 0xC050;
                }
                else
                {
                    lock (memory)
                    {
                        if (isD) WriteD(head, points, body); else WriteM(head, points, body);
                    }
                }
            }
            byte[] reply = new byte[11 + data.Length];
            reply[0] = 0xD0;
            Array.Copy(header, 2, reply, 2, 5); // network, PC, module I/O, station as requested
            reply[7] = (byte)(data.Length + 2);
            reply[8] = (byte)((data.Length + 2) >> 8);
            // On an error only the end code is sent back, while a real module follows an abnormal
            // end code with error information naming the station and the failed command.
            reply[9] = (byte)endCode;
            reply[10] = (byte)(endCode >> 8);
            Array.Copy(data, 0, reply, 11, data.Length);
            return reply;
        }

        private byte[] ReadD(int head, int points)
        {
            byte[] data = new byte[points * 2];
            for (int i = 0; i < points; i++)
            {
                data[i * 2] = (byte)d[head + i];
                data[i * 2 + 1] = (byte)(d[head + i] >> 8);
            }
            return data;
        }

        private void WriteD(int head, int points, byte[] body)
        {
            for (int i = 0; i < points; i++)
            {
                d[head + i] = (short)(body[12 + i * 2] | body[13 + i * 2] << 8);
            }
        }

        private byte[] ReadM(int head, int points)
        {
            byte[] data = new byte[(points + 1) / 2];
            for (int i = 0; i < points; i++)
            {
                if (m[head + i]) data[i / 2] |= (byte)(i % 2 == 0 ? 0x10 : 0x01);
            }
            return data;
        }

        private void WriteM(int head, int points, byte[] body)
        {
            for (int i = 0; i < points; i++)
            {
                byte b = body[12 + i / 2];
                m[head + i] = (i % 2 == 0 ? b >> 4 : b & 0x0F) != 0;
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }
    }
}
