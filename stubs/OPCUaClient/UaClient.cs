// Stand-in for an OPC UA client library (namespace OPCUaClient). No OPC UA stack can be had here, so instead of
// OPC UA binary it speaks a plain line protocol over TCP to the OPC server stand-in (stubs/OPCServer):
//   "READ<TAB>nodeId"          -> "OK<TAB>value" | "ERR<TAB>status"
//   "WRITE<TAB>nodeId<TAB>value" -> "OK"         | "ERR<TAB>status"
// Values travel as invariant-culture text. The server address is an "opc.tcp://host:port" URL.
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace OPCUaClient
{
    public class UaClient
    {
        private readonly object sync = new object();
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        public bool Connected
        {
            get { return client != null && client.Connected; }
        }

        /// <summary>
        /// 连接服务器，ServerUrl 如 "opc.tcp://127.0.0.1:4840"
        /// </summary>
        public void Connect(string ServerUrl)
        {
            // No OPC UA session, security policy or certificate exchange takes place, only a bare
            // TCP connection; if the URL gives no port, 4840, the registered OPC UA port, is used.
            Uri uri = new Uri(ServerUrl);
            if (uri.Scheme != "opc.tcp")
            {
                throw new ArgumentException("Not an opc.tcp URL: " + ServerUrl);
            }
            lock (sync)
            {
                Disconnect();
                client = new TcpClient();
                client.ReceiveTimeout = 3000;
                client.SendTimeout = 3000;
                client.Connect(uri.Host, uri.Port < 0 ? 4840 : uri.Port);
                NetworkStream stream = client.GetStream();
                reader = new StreamReader(stream, Encoding.UTF8);
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            }
        }

        public void Disconnect()
        {
            lock (sync)
            {
                if (client != null)
                {
                    client.Close();
                }
                client = null;
                reader = null;
                writer = null;
            }
        }

        /// <summary>
        /// 读节点值。服务器回报错误（如节点不存在）时抛 UaException。
        /// </summary>
        public T ReadNode<T>(string NodeId)
        {
            string value = Call("READ\t" + NodeId);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 写节点值，服务器接受时返回 true
        /// </summary>
        public bool WriteNode<T>(string NodeId, T Value)
        {
            try
            {
                Call("WRITE\t" + NodeId + "\t" + Convert.ToString(Value, CultureInfo.InvariantCulture));
                return true;
            }
            catch (UaException)
            {
                return false;
            }
        }

        private string Call(string request)
        {
            lock (sync)
            {
                if (!Connected)
                {
                    throw new InvalidOperationException("Not connected to an OPC server");
                }
                writer.WriteLine(request);
                string reply = reader.ReadLine();
                if (reply == null)
                {
                    Disconnect();
                    throw new IOException("OPC server closed the connection");
                }
                string[] parts = reply.Split(new[] { '\t' }, 2);
                if (parts[0] != "OK")
                {
                    throw new UaException(parts.Length > 1 ? parts[1] : reply);
                }
                return parts.Length > 1 ? parts[1] : string.Empty;
            }
        }
    }

    public class UaException : Exception
    {
        public UaException(string status) : base(status)
        {
        }
    }
}
