// Stand-in for the LED board (its LED controller card on the network).
// It speaks the plain line protocol written at the top of lib/LEDDeviceService/LEDProtocol.cs:
// each request line "command TAB no TAB width TAB height TAB text" is kept as what the board shows
// at that place ("command no", e.g. "TEXT 4" or "BG 01"), printed, and answered with "OK".
// A line that does not have five fields is answered with "NG" and not kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LEDBoard
{
    public class LEDBoardServer
    {
        private readonly TcpListener listener;

        /// <summary>
        /// What the board shows: "command no" => text
        /// </summary>
        public readonly Dictionary<string, string> Content = new Dictionary<string, string>();

        /// <summary>
        /// Called with each kept line ("command no = text"), e.g. to print it
        /// </summary>
        public Action<string> Shown;

        public LEDBoardServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(() =>
            {
                while (true)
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
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n" };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] fields = line.Split('\t');
                        if (fields.Length != 5)
                        {
                            writer.WriteLine("NG");
                        }
                        else
                        {
                            string place = fields[0] + " " + fields[1];
                            lock (Content)
                            {
                                Content[place] = fields[4];
                            }
                            Shown?.Invoke(place + " (" + fields[2] + "x" + fields[3] + ") = " + fields[4]);
                            writer.WriteLine("OK");
                        }
                        writer.Flush();
                    }
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
