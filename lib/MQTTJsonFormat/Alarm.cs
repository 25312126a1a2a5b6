namespace MQTTJsonFormat
{
    /// <summary>
    /// 报警（主题 Alarm）
    /// </summary>
    public class Alarm
    {
        public string ErrorMassage { get; set; }
    }
}
