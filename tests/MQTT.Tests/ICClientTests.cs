/*
 * Checks ICClient publishing and subscribing through an MQTT broker. The first test sends a
 * RunButton status from one client to a second client that subscribes to the machine's topics on
 * the configured broker (MQTTSetting). The second test starts mosquitto on a free local port only
 * after a client has already subscribed. It checks that the client connects by itself, raises
 * Disconnected when the broker is killed, and connects and receives again after a restart.
 * Messages are published again and again until one arrives, because a QoS 0 message sent before
 * both sides are connected is lost.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ICMQTT;
using MQTTJsonFormat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MQTT.Tests
{
    public class ICClientTests
    {
        const int MachineID = 7;

        // As BaseMWindow builds it when SendMQTT=Y.
        static ICClient NewClient(string ip, int port, string uid, string pwd)
        {
            // Each call gets a new GUID as client id, so the two clients of one test never show
            // the broker the same id.
            return new ICClient(new ClientOptions()
            {
                clientId = Guid.NewGuid().ToString(),
                IP = ip,
                port = port,
                pwd = pwd,
                uid = uid
            });
        }

        // FatekWindow's loop publishes every second; this one every 200 ms until the subscriber has it.
        static string PublishUntilReceived(ICClient publisher, string topic, string payload, BlockingCollection<string> received)
        {
            // 75 tries of up to 200 ms each give the subscriber about 15 s; null means nothing
            // arrived in that time.
            for (int i = 0; i < 75; i++)
            {
                publisher.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
                string message;
                // Returns the first message taken, which can come from an earlier publish of this
                // same loop; callers only check its content.
                if (received.TryTake(out message, 200)) return message;
            }
            return null;
        }

        [Fact]
        public void RunButtonPublishedAsFatekWindowDoesReachesTheMonitor()
        {
            ICClient icmqttRealTime = NewClient(MQTTSetting.IP, MQTTSetting.port, MQTTSetting.uid, MQTTSetting.pwd);
            ICClient monitor = NewClient(MQTTSetting.IP, MQTTSetting.port, MQTTSetting.uid, MQTTSetting.pwd);
            var received = new BlockingCollection<string>();
            monitor.MessageReceived += (topic, payload) => received.Add(topic + " " + payload);
            monitor.Subscribe(string.Format("monitor/json/M/{0}/#", MachineID));

            // FatekWindow.SendRunButton
            string topic = string.Format("monitor/json/M/{0}/RunButton", MachineID);
            RealTimeSystem system = new RealTimeSystem();
            system.Auto = true;
            system.Ready = true;
            system.Remote = true;
            string payload = JsonConvert.SerializeObject(system);

            string message = PublishUntilReceived(icmqttRealTime, topic, payload, received);

            Assert.NotNull(message);
            Assert.StartsWith(topic + " ", message);
            // The handler joined topic and payload with one space, so the JSON starts one
            // character past the topic.
            JObject json = JObject.Parse(message.Substring(topic.Length + 1));
            Assert.True((bool)json["Ready"]);
            Assert.True((bool)json["Remote"]);
            Assert.False((bool)json["PLCError"]);
        }

        [Fact]
        public void ClientConnectsByItselfWhenTheBrokerComesUpAndAgainAfterItRestarts()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so mosquitto can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // A monitor panel subscribes while its broker is still down.
            ICClient monitor = NewClient("127.0.0.1", port, null, null);
            var connected = new ManualResetEventSlim();
            var disconnected = new ManualResetEventSlim();
            monitor.Connected += () => connected.Set();
            monitor.Disconnected += () => disconnected.Set();
            var received = new BlockingCollection<string>();
            monitor.MessageReceived += (topic, payload) => received.Add(payload);
            monitor.Subscribe("monitor/json/M/3/#");

            // The broker is not running yet, so this publish goes nowhere.
            monitor.Publish("monitor/json/M/3/Alarm", "{}", global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce); // dropped, no throw
            // The failed first attempt also raises Disconnected, and Connected stays unset until a
            // broker answers.
            Assert.True(disconnected.Wait(10000), "no Disconnected for the failed first attempt");
            Assert.False(connected.IsSet);

            // Needs mosquitto on the PATH; -p makes it listen on the chosen port.
            Process broker = Process.Start("mosquitto", "-p " + port);
            try
            {
                Assert.True(connected.Wait(15000), "did not connect once the broker was up");
                ICClient line = NewClient("127.0.0.1", port, null, null);
                Assert.Equal("{\"ErrorMassage\":\"A1\"}", PublishUntilReceived(line, "monitor/json/M/3/Alarm", JsonConvert.SerializeObject(new Alarm { ErrorMassage = "A1" }), received));

                // Both events are reset before the kill, so the waits below only see changes
                // caused by the restart.
                disconnected.Reset();
                connected.Reset();
                broker.Kill();
                // Waiting for exit makes sure the old process no longer holds the port before a
                // new broker starts on it.
                broker.WaitForExit();
                Assert.True(disconnected.Wait(10000), "no Disconnected when the broker went away");

                broker = Process.Start("mosquitto", "-p " + port);
                Assert.True(connected.Wait(15000), "did not reconnect after the broker restarted");
                // The publisher and the monitor both have to be connected again; the repeated
                // publishing covers the time until both are.
                Assert.Equal("{\"ErrorMassage\":\"A2\"}", PublishUntilReceived(line, "monitor/json/M/3/Alarm", JsonConvert.SerializeObject(new Alarm { ErrorMassage = "A2" }), received));
            }
            finally
            {
                // Here broker names the last process started, so that one is stopped if an assert
                // failed.
                if (!broker.HasExited) broker.Kill();
            }
        }
    }
}
