/*
 * Server settings are read from appSettings once, on first use of this class. A missing MQTTPort
 * gives 0, and non-numeric text makes that first use throw.
 */
using System;
using System.Configuration;

namespace ICMQTT
{
    /// <summary>
    /// MQTT服务器设置，读自 App.config 的 MQTTIP、MQTTPort、MQTTUid、MQTTPwd
    /// </summary>
    public static class MQTTSetting
    {
        public static string IP = ConfigurationManager.AppSettings["MQTTIP"];
        public static int port = Convert.ToInt32(ConfigurationManager.AppSettings["MQTTPort"]);
        public static string uid = ConfigurationManager.AppSettings["MQTTUid"];
        public static string pwd = ConfigurationManager.AppSettings["MQTTPwd"];
    }
}
