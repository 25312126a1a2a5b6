/*
 * One entry of the mixer process list: a sequence number and its text.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 密炼机工艺（主题 ProcessType，列表）
    /// </summary>
    public class ProcessType
    {
        public int SN { get; set; }
        public string ProcessMassage { get; set; }
    }
}
