// Stands in for MQTTnet (the MQTT client library), which as served cannot load in a net48 program.
// A small MQTT 3.1.1 client over TCP for what ICClient calls: connect (client id, user name, password),
// publish at QoS 0, subscribe, keep-alive pings, the messages the broker sends back, and the loss of the link.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MQTTnet.Protocol;

namespace MQTTnet
{
    /// <summary>
    /// Connect sends CONNECT, waits for CONNACK, then starts a background reader thread and a timer
    /// that pings at half the keep-alive period. Send, Close and the connection fields share the
    /// sync lock. Each worker carries the TcpClient it was started for, so a late failure from an
    /// old connection does not close a newer one.
    /// </summary>
    public class MqttClientOptions
    {
        public string Server { get; set; }
        public int Port { get; set; }
        public string ClientId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The keep-alive is fixed at 15 seconds and cannot be set, unlike MQTTnet, whose client
        /// options let the caller choose the keep-alive period.
        /// </summary>
        public int KeepAliveSeconds { get; } = 15;
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }

        public string ConvertPayloadToString()
        {
            return Encoding.UTF8.GetString(Payload);
        }
    }

    public class MqttClient
    {
        private readonly object sync = new object();
        private TcpClient tcp;
        private NetworkStream stream;
        private Timer pingTimer;
        private ushort packetId;

        public bool IsConnected { get; private set; }

        /// <summary>A PUBLISH from the broker, on the client's reading thread.</summary>
        public event Action<MqttApplicationMessage> ApplicationMessageReceived;

        /// <summary>The connection was lost or closed.</summary>
        public event Action Disconnected;

        /// <summary>Opens the TCP connection and sends CONNECT. Throws when the broker is unreachable or refuses.</summary>
        public void Connect(MqttClientOptions options)
        {
            TcpClient newTcp = new TcpClient();
            NetworkStream newStream;
            try
            {
                newTcp.Connect(options.Server, options.Port);
                newStream = newTcp.GetStream();

                MemoryStream body = new MemoryStream();
                WriteString(body, "MQTT");
                body.WriteByte(4); // protocol level 3.1.1
                byte flags = 0x02; // clean session
                if (!string.IsNullOrEmpty(options.UserName)) flags |= 0x80;
                if (!string.IsNullOrEmpty(options.Password)) flags |= 0x40;
                body.WriteByte(flags);
                body.WriteByte((byte)(options.KeepAliveSeconds >> 8));
                body.WriteByte((byte)options.KeepAliveSeconds);
                WriteString(body, options.ClientId ?? string.Empty);
                if (!string.IsNullOrEmpty(options.UserName)) WriteString(body, options.UserName);
                if (!string.IsNullOrEmpty(options.Password)) WriteString(body, options.Password);
                WritePacket(newStream, 0x10, body.ToArray());

                newStream.ReadTimeout = 5000;
                byte[] connack;
                int type = ReadPacket(newStream, out connack);
                if (type != 0x20 || connack.Length < 2 || connack[1] != 0)
                {
                    throw new IOException("MQTT broker refused the connection (CONNACK " + (connack.Length > 1 ? connack[1] : -1) + ")");
                }
                newStream.ReadTimeout = Timeout.Infinite;

                lock (sync)
                {
                    tcp = newTcp;
                    stream = newStream;
                    IsConnected = true;
                }
            }
            catch
            {
                newTcp.Close();
                throw;
            }

            Thread reader = new Thread(() => ReadLoop(newTcp, newStream)) { IsBackground = true };
            reader.Start();
            int period = options.KeepAliveSeconds * 1000 / 2;
            pingTimer = new Timer(_ => Ping(newTcp), null, period, period);
        }

        public void Publish(MqttApplicationMessage message)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, message.Topic);
            body.Write(message.Payload, 0, message.Payload.Length);
            // The message's QualityOfServiceLevel is ignored and every message goes out at QoS 0,
            // while MQTTnet publishes at the level the message asks for.
            Send(0x30, body.ToArray()); // QoS 0, no retain
        }

        public void Subscribe(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel)
        {
            MemoryStream body = new MemoryStream();
            lock (sync) { packetId = (ushort)(packetId % ushort.MaxValue + 1); }
            body.WriteByte((byte)(packetId >> 8));
            body.WriteByte((byte)packetId);
            WriteString(body, topic);
            body.WriteByte((byte)qualityOfServiceLevel);
            // Returns without waiting for SUBACK, whereas MQTTnet's subscribe completes only once
            // the broker's SUBACK arrives.
            Send(0x82, body.ToArray());
        }

        private void Ping(TcpClient owner)
        {
            try
            {
                if (owner == tcp) Send(0xC0, new byte[0]);
            }
            catch (Exception)
            {
                Close(owner);
            }
        }

        private void ReadLoop(TcpClient owner, NetworkStream input)
        {
            try
            {
                while (true)
                {
                    byte[] data;
                    int type = ReadPacket(input, out data);
                    if ((type & 0xF0) != 0x30) continue; // SUBACK, PINGRESP: nothing to do
                    int topicLength = (data[0] << 8) | data[1];
                    int offset = 2 + topicLength;
                    if (((type >> 1) & 3) > 0) offset += 2; // packet id (only QoS 0 is subscribed)
                    byte[] payload = new byte[data.Length - offset];
                    Array.Copy(data, offset, payload, 0, payload.Length);
                    ApplicationMessageReceived?.Invoke(new MqttApplicationMessage
                    {
                        Topic = Encoding.UTF8.GetString(data, 2, topicLength),
                        Payload = payload,
                        QualityOfServiceLevel = (MqttQualityOfServiceLevel)((type >> 1) & 3)
                    });
                }
            }
            catch (Exception)
            {
                Close(owner);
            }
        }

        private void Close(TcpClient owner)
        {
            lock (sync)
            {
                if (owner == null || owner != tcp || !IsConnected) return;
                IsConnected = false;
                pingTimer?.Dispose();
                tcp.Close();
            }
            Disconnected?.Invoke();
        }

        private void Send(byte header, byte[] body)
        {
            lock (sync)
            {
                if (!IsConnected) throw new InvalidOperationException("MQTT client is not connected");
                WritePacket(stream, header, body);
            }
        }

        private static void WritePacket(Stream output, byte header, byte[] body)
        {
            MemoryStream packet = new MemoryStream();
            packet.WriteByte(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                packet.WriteByte(digit);
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            output.Write(packet.GetBuffer(), 0, (int)packet.Length);
        }

        private static int ReadPacket(Stream input, out byte[] data)
        {
            int type = ReadByte(input);
            int length = 0, multiplier = 1, digit;
            do
            {
                digit = ReadByte(input);
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            data = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = input.Read(data, read, length - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
            return type;
        }

        private static int ReadByte(Stream input)
        {
            int b = input.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            return b;
        }

        private static void WriteString(Stream output, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            output.WriteByte((byte)(bytes.Length >> 8));
            output.WriteByte((byte)bytes.Length);
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
