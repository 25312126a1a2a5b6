/*
 * A settings holder; ICClient reads its properties again on every connect attempt.
 */
namespace ICMQTT
{
    /// <summary>
    /// MQTT客户端连接参数
    /// </summary>
    public class ClientOptions
    {
        public string clientId { get; set; }
        public string IP { get; set; }
        public int port { get; set; }
        public string uid { get; set; }
        public string pwd { get; set; }
    }
}
