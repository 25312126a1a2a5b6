// Stand-in for the OPC server (the PLC's OPC gateway) that the OPC engine talks to through OPCUaClient.
// It keeps item values by node id and answers the plain line protocol written at the top of lib/OPCUaClient/UaClient.cs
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
