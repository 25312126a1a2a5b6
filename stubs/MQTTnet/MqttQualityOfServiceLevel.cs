// Stands in for MQTTnet (the MQTT client library): the QoS level that the callers name.
namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0
    }
}
