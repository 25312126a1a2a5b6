// Stand-in for the OPC server (the PLC's OPC gateway) that the OPC engine talks to through OPCUaClient.
// It keeps item values by node id and answers the plain line protocol written at the top of stubs/OPCUaClient/UaClient.cs
// on 127.0.0.1: WRITE stores the value (and so creates the item), READ returns it, or "BadNodeIdUnknown"
// for an item never written. A line it does not understand gets "ERR<TAB>BadRequest".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace OPCServer
{
    public class OpcItemServer
    {
        private readonly TcpListener listener;
        private readonly Dictionary<string, string> items = new Dictionary<string, string>();
        private volatile bool running;

        public OpcItemServer(int port)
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

        public string Url
        {
            get { return "opc.tcp://127.0.0.1:" + Port; }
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

        public string Get(string nodeId)
        {
            lock (items)
            {
                string value;
                return items.TryGetValue(nodeId, out value) ? value : null;
            }
        }

        public void Set(string nodeId, string value)
        {
            lock (items) items[nodeId] = value;
        }

        /// <summary>
        /// Configures one item per PLC point that a device file (DeviceSettings.xml) names: M0100 = False, R00100 = 0;
        /// a 32-bit point (Byte="2") also gets the next R. Items already set keep their value.
        /// </summary>
        public void LoadDeviceFile(string path)
        {
            foreach (System.Xml.Linq.XElement device in System.Xml.Linq.XDocument.Load(path).Descendants("Device"))
            {
                string address = (string)device.Attribute("IO_Address");
                int length = (int?)device.Attribute("Length") ?? 1;
                int words = (string)device.Attribute("Byte") == "2" ? 2 : 1;
                string prefix = address.TrimEnd("0123456789".ToCharArray());
                string digits = address.Substring(prefix.Length);
                for (int i = 0; i < length * (prefix == "M" ? 1 : words); i++)
                {
                    string node = prefix + (int.Parse(digits) + i).ToString().PadLeft(digits.Length, '0');
                    if (Get(node) == null) Set(node, prefix == "M" ? "False" : "0");
                }
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                    string line;
                    while (running && (line = reader.ReadLine()) != null)
                    {
                        writer.WriteLine(Answer(line.Split('\t')));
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

        private string Answer(string[] request)
        {
            if (request.Length == 2 && request[0] == "READ")
            {
                string value = Get(request[1]);
                return value == null ? "ERR\tBadNodeIdUnknown" : "OK\t" + value;
            }
            if (request.Length == 3 && request[0] == "WRITE")
            {
                Set(request[1], request[2]);
                return "OK";
            }
            return "ERR\tBadRequest";
        }
    }
}
