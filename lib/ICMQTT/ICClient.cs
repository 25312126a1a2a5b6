/*
 * Keeps one MQTT connection alive from a background thread. Every ReconnectInterval, if the client
 * is not connected, the thread connects, resubscribes every remembered topic and reports the
 * result. Subscribe records topics under a lock shared with that resubscription, and Publish sends
 * only while connected. SetState filters out repeated results, so Connected and Disconnected fire
 * only when the state changes.
 */
using MQTTnet;
using MQTTnet.Protocol;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace ICMQTT
{
    /// <summary>
    /// 实时数据MQTT客户端。创建后自行在后台连接服务器，断线后每隔 ReconnectInterval 重连（程序从不调用连接方法）。
    /// 未连接时发布的消息直接丢弃（至多一次，下一轮会再发）。
    /// </summary>
    public class ICClient
    {
        public delegate void DisconnectedEventHandler();

        /// <summary>
        /// 连接成功
        /// </summary>
        public event DisconnectedEventHandler Connected;

        /// <summary>
        /// 连接失败或断开（状态变化时各触发一次）
        /// </summary>
        public event DisconnectedEventHandler Disconnected;

        /// <summary>
        /// 收到订阅的消息（主题, 内容），监控面板 ScreenMonitor 使用
        /// </summary>
        public event Action<string, string> MessageReceived;

        /// <summary>
        /// 重连间隔（毫秒）
        /// </summary>
        public const int ReconnectInterval = 2000;

        private readonly ClientOptions options;
        private readonly MqttClient client = new MqttClient();
        private readonly List<string> topics = new List<string>();
        private readonly object stateLock = new object();
        /// <summary>
        /// null until the first attempt, so the first result always raises an event, whether it is
        /// success or failure.
        /// </summary>
        private bool? connected;

        public ICClient(ClientOptions options)
        {
            this.options = options;
            client.ApplicationMessageReceived += m => MessageReceived?.Invoke(m.Topic, m.ConvertPayloadToString());
            // A drop reported by the client marks the state as disconnected, and the loop
            // reconnects on its next pass.
            client.Disconnected += () => SetState(false);
            Thread thread = new Thread(KeepConnected) { IsBackground = true };
            thread.Start();
        }

        public void Publish(string topic, string payload, MqttQualityOfServiceLevel qos)
        {
            if (!client.IsConnected) return;
            // The payload is sent as UTF-8 bytes.
            client.Publish(new MqttApplicationMessage { Topic = topic, Payload = Encoding.UTF8.GetBytes(payload), QualityOfServiceLevel = qos });
        }

        /// <summary>
        /// 订阅主题，重连后自动重新订阅
        /// </summary>
        public void Subscribe(string topic)
        {
            // The lock keeps this Add from changing the list while the reconnect loop is
            // enumerating it. A topic added twice is subscribed twice on each reconnect.
            lock (topics)
            {
                topics.Add(topic);
                try
                {
                    if (client.IsConnected) client.Subscribe(topic, MqttQualityOfServiceLevel.AtMostOnce);
                }
                catch (Exception)
                {
                    // 连接已断，重连后订阅
                }
            }
        }

        private void KeepConnected()
        {
            while (true)
            {
                // 先等待一个间隔再连接，构造后才挂上的 Connected/Disconnected 事件也能收到第一次的结果
                Thread.Sleep(ReconnectInterval);
                // While connected a pass does nothing, so a drop is noticed at most one interval
                // late.
                if (!client.IsConnected)
                {
                    try
                    {
                        // Options are read on each attempt, so changes to the ClientOptions object
                        // take effect at the next reconnect.
                        client.Connect(new MqttClientOptions { Server = options.IP, Port = options.port, ClientId = options.clientId, UserName = options.uid, Password = options.pwd });
                        lock (topics)
                        {
                            foreach (string topic in topics) client.Subscribe(topic, MqttQualityOfServiceLevel.AtMostOnce);
                        }
                        SetState(true);
                    }
                    catch (Exception)
                    {
                        // Any failure, including one while resubscribing, counts as disconnected;
                        // repeated failures raise Disconnected only once.
                        SetState(false);
                    }
                }
            }
        }

        private void SetState(bool isConnected)
        {
            lock (stateLock)
            {
                if (connected == isConnected) return;
                connected = isConnected;
            }
            // Events are raised outside the lock, so a handler that runs long or calls back into
            // the client does not hold stateLock.
            if (isConnected) Connected?.Invoke();
            else Disconnected?.Invoke();
        }
    }
}
