/*
 * Sends FACON request frames to PLCs and returns their replies, one exchange at a time for each IP
 * and port. Get hands out the single shared channel for an endpoint, and Send queues a frame with
 * its callback. The channel's background thread takes requests in order, writes each frame and
 * reads bytes until ETX, then passes a non-null reply to the callback on the thread pool. The
 * socket, the stream and the last connect failure are used only by that thread. Any exception
 * drops the connection, so the next request reconnects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceService.Protocol.FatekProtocol
{
    /// <summary>
    /// 一台PLC（IP:端口）一条TCP连接。FACON是一问一答，所以请求排队，由这条连接的工作线程逐个发送。
    /// 应答交给线程池处理，工作线程不等调用方的事件处理。
    /// 连接断开、超时或连不上时，这个请求没有应答（调用方按自己的超时重发）；下一个请求重新连线。
    /// </summary>
    internal class FatekChannel
    {
        /// <summary>
        /// Keyed by "ip:port". Nothing removes entries, so each channel and its worker thread stay
        /// for the rest of the process.
        /// </summary>
        private static readonly Dictionary<string, FatekChannel> channels = new Dictionary<string, FatekChannel>();

        /// <summary>
        /// 等应答和连线的时间
        /// </summary>
        internal static int TimeoutMs = 3000;

        private readonly string ip;
        private readonly int port;
        private readonly BlockingCollection<KeyValuePair<string, Action<string>>> queue = new BlockingCollection<KeyValuePair<string, Action<string>>>();
        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// Starts at MinValue so the one-second hold-off in Exchange never skips the first connect
        /// attempt.
        /// </summary>
        private DateTime lastConnectFailure = DateTime.MinValue;

        public static FatekChannel Get(string ip, int port)
        {
            // The lock makes lookup and add one step, so two callers asking for the same endpoint
            // at once get one channel and one worker thread.
            lock (channels)
            {
                FatekChannel channel;
                if (!channels.TryGetValue(ip + ":" + port, out channel))
                {
                    channel = new FatekChannel(ip, port);
                    channels.Add(ip + ":" + port, channel);
                }
                return channel;
            }
        }

        private FatekChannel(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
            Thread worker = new Thread(Run);
            // A background thread, so an idle channel waiting for work does not keep the process
            // alive.
            worker.IsBackground = true;
            worker.Name = "Fatek " + ip + ":" + port;
            worker.Start();
        }

        /// <summary>
        /// 排入一个请求报文，应答报文到时在线程池上调用 onReply
        /// </summary>
        public void Send(string frame, Action<string> onReply)
        {
            queue.Add(new KeyValuePair<string, Action<string>>(frame, onReply));
        }

        private void Run()
        {
            // Blocks while the queue is empty, and hands out requests in the order Send added
            // them.
            foreach (KeyValuePair<string, Action<string>> request in queue.GetConsumingEnumerable())
            {
                try
                {
                    string reply = Exchange(request.Key);
                    if (reply != null)
                    {
                        Action<string> onReply = request.Value;
                        // reply and onReply are declared inside the loop body, so each queued
                        // callback captures its own pair.
                        ThreadPool.QueueUserWorkItem(_ => onReply(reply));
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Fatek " + ip + ":" + port + " " + ex.Message);
                    // Write and read timeouts, a closed socket and connect errors from EndConnect
                    // all end here, and the failed request gets no callback.
                    Close();
                }
            }
        }

        private string Exchange(string frame)
        {
            Func<string, int, string, string> gateway = FatekProtocolYH.Gateway;
            if (gateway != null)
            {
                // When FatekProtocolYH.Gateway is set, the frame goes to that delegate instead of
                // the socket, and a null return means no callback.
                return gateway(ip, port, frame);
            }
            if (client == null)
            {
                // 刚连不上时，排队中的请求不再各等一次连线超时
                if ((DateTime.Now - lastConnectFailure).TotalMilliseconds < 1000)
                {
                    // For example, ten requests queued behind an unreachable PLC cost one 3 s
                    // connect wait instead of 30 s.
                    return null;
                }
                TcpClient c = new TcpClient();
                IAsyncResult ar = c.BeginConnect(ip, port, null, null);
                // Connected is checked too, because a refused connection ends the wait without
                // connecting.
                if (!ar.AsyncWaitHandle.WaitOne(TimeoutMs) || !c.Connected)
                {
                    lastConnectFailure = DateTime.Now;
                    c.Close();
                    return null;
                }
                c.EndConnect(ar);
                client = c;
                stream = c.GetStream();
                // These timeouts are fixed when the connection opens, so a later change to
                // TimeoutMs reaches reads and writes only after a reconnect.
                stream.ReadTimeout = TimeoutMs;
                stream.WriteTimeout = TimeoutMs;
            }
            byte[] bytes = Encoding.ASCII.GetBytes(frame);
            stream.Write(bytes, 0, bytes.Length);

            StringBuilder reply = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    // ReadByte returns -1 when the PLC has closed the connection; throwing lets
                    // Run close the socket.
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                // STX之前的杂字元丢掉
                if (reply.Length == 0 && b != FatekFrame.STX)
                {
                    continue;
                }
                // The returned text keeps STX and ETX, which is the form FatekFrame.ParseReply
                // checks.
                reply.Append((char)b);
                if (b == FatekFrame.ETX)
                {
                    return reply.ToString();
                }
            }
        }

        /// <summary>
        /// Called only from Run after a failed exchange. Clearing both fields makes the next
        /// Exchange open a new connection.
        /// </summary>
        private void Close()
        {
            if (client != null)
            {
                client.Close();
            }
            client = null;
            stream = null;
        }
    }
}
