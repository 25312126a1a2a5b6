/*
 * Live payload for one weighing scale: the bucket and material being weighed, the set and totalled
 * values, the readings of the scale and its middle scale, and suction, discharge and alarm flags
 * for each.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 秤实时信息（主题 ScaleRealTime/1..3）
    /// </summary>
    public class ScaleRealTime
    {
        public string BucketNo { get; set; }
        public string MaterialNo { get; set; }
        public string MaterialWeight { get; set; }
        public decimal SetValue { get; set; }
        public decimal TotalMeteringValue { get; set; }
        public decimal ScaleValue { get; set; }
        public decimal MiddleScaleValue { get; set; }
        public bool isSuction { get; set; }
        public bool isDischarge { get; set; }
        public bool isMiddleDischarge { get; set; }
        public bool ScaleAlarm { get; set; }
        public bool MiddleScaleAlarm { get; set; }
    }
}
