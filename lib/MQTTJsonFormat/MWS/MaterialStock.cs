/*
 * One entry of the bucket-stock list; BucketNo and Stock are both strings.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 物料斗库存（主题 BucketStock，列表）
    /// </summary>
    public class MaterialStock
    {
        public string BucketNo { get; set; }
        public string Stock { get; set; }
    }
}
