/*
 * Reads and updates bucket stock in the Buckets table using parameterized SQL through
 * DbHelperMySQL. The listing covers only buckets that have a part number. The two updates add to
 * or overwrite MaterialQty for one row id and stamp UpdateTime.
 */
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
        /// 各料桶的原料与存量：id, AreaNo, BucketNo, MaterialNo, PartName, Qty2（存量）
        /// </summary>
        public DataTable GetBucketStock()
        {
            // The LEFT JOIN keeps buckets whose PartNo has no Parts row, with PartName null. A
            // null MaterialQty is listed as 0.
            return DbHelperMySQL.QueryTable(
                "SELECT b.id, b.AreaNo, b.BucketNo, b.PartNo AS MaterialNo, p.PartName, IFNULL(b.MaterialQty, 0) AS Qty2 FROM Buckets b LEFT JOIN Parts p ON p.PartNo = b.PartNo " +
                "WHERE IFNULL(b.PartNo, '') <> '' ORDER BY b.AreaNo, b.BucketNo, b.id");
        }

        /// <summary>
        /// 料桶 id 入库 qty；barcode 不为空时记为料桶当前的物料条码
        /// </summary>
        public int AddBucketStock(string id, decimal qty, string barcode)
        {
            // The quantity is added, not set, so stock of 120 plus qty 30 gives 150. A null or
            // empty barcode leaves the stored Barcode unchanged.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE Buckets SET MaterialQty = MaterialQty + @Qty, Barcode = IF(@Barcode = '', Barcode, @Barcode), UpdateTime = NOW() WHERE id = @id",
                DbHelperMySQL.Param("@Qty", qty), DbHelperMySQL.Param("@Barcode", barcode ?? string.Empty), DbHelperMySQL.Param("@id", id));
        }

        /// <summary>
        /// 料桶 id 的存量调整为 qty
        /// </summary>
        public int AdjustBucketStock(string id, decimal qty)
        {
            // This overwrites the stock regardless of its previous value.
            return DbHelperMySQL.ExecuteSql("UPDATE Buckets SET MaterialQty = @Qty, UpdateTime = NOW() WHERE id = @id",
                DbHelperMySQL.Param("@Qty", qty), DbHelperMySQL.Param("@id", id));
        }
    }
}
