using System.Data;
using AutoScale.DBUtility;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 料桶库存
    /// </summary>
    public class B_BucketStockAdjust
    {
        /// <summary>
        /// 各料桶的原料与存量：AreaNo, BucketNo, MaterialNo, PartName, Qty2（存量）
        /// </summary>
        public DataTable GetBucketStock()
        {
            return DbHelperMySQL.QueryTable(
                "SELECT b.AreaNo, b.BucketNo, b.PartNo AS MaterialNo, p.PartName, IFNULL(b.MaterialQty, 0) AS Qty2 FROM Buckets b LEFT JOIN Parts p ON p.PartNo = b.PartNo " +
                "WHERE IFNULL(b.PartNo, '') <> '' ORDER BY b.AreaNo, b.BucketNo, b.id");
        }
    }
}
