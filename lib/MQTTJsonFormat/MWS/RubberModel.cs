/*
 * Rubber-scale material list payload: the batch and section in progress, then one RubberMaterial
 * per material, with plan and actual values as strings and an integer metering state.
 */
using System.Collections.Generic;

namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 炼胶称胶料列表（主题 RubberList）
    /// </summary>
    public class RubberModel
    {
        public int CurrentBatch { get; set; }
        public int CurrentSection { get; set; }
        public List<RubberMaterial> rubberMaterials { get; set; }
    }

    public class RubberMaterial
    {
        public string MaterialNo { get; set; }
        public string PlanValue { get; set; }
        public string ActualValue { get; set; }
        public int MeteringState { get; set; }
    }
}
