/*
 * Live rubber-scale payload: two laser flags, the scale reading, the rubber barcode and a
 * discharge flag.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 炼胶称实时信息（主题 RubberRealTime）
    /// </summary>
    public class RubberState
    {
        public bool RubberLaser { get; set; }
        public decimal ScaleValue { get; set; }
        public string RubberBarcode { get; set; }
        public bool DeliverRubberLaser { get; set; }
        public bool Discharge { get; set; }
    }
}
