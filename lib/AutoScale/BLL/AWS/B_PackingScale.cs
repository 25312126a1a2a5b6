/*
 * Serves the packing scale: it records each weighed pack against a work order, reads work orders
 * with their planned and packed totals, and mirrors packs and the screen state into MES exchange
 * tables. Every work-order read reuses WorkOrderSql and appends its own WHERE, JOIN or ORDER BY,
 * so all of them return the same columns. AddPackingList numbers each pack and builds its barcode
 * inside the database. UploadPackingList later copies the packs not yet uploaded.
 */
using System.Collections.Generic;
using System.Data;
using AutoScale.DBUtility;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 包装秤：包装记录、包装工单与密炼机排程，MES 交换表（ucPackingScale）
    /// 工单 OrderState：1 待生产，2 生产中，3 已完成；PlanWT = 设定批数 × 配方总重，AchieveWT = 已包装重量，BatchNo = 已包包数
    /// </summary>
    public class B_PackingScale
    {
        /// <summary>
        /// Joins each work order to its formula's summed material weight and to a count and weight
        /// sum of its packs. Both are zero-filled, so an order with no packs shows BatchNo 0 and
        /// AchieveWT 0. Example: TargetBatchNum 10 with MaterialTotalWeight 250 gives PlanWT 2500.
        /// The trailing space lets callers append WHERE or JOIN directly.
        /// </summary>
        private const string WorkOrderSql =
            "SELECT w.WorkOrderNo, w.ProductNo AS FormulaCode, IFNULL(f.FormulaName, '') AS FormulaName, w.TargetBatchNum, w.FinishBatchNum, w.OrderState, " +
            "IFNULL(t.MaterialTotalWeight, 0) AS MaterialTotalWeight, w.TargetBatchNum * IFNULL(t.MaterialTotalWeight, 0) AS PlanWT, " +
            "IFNULL(pk.BatchNo, 0) AS BatchNo, IFNULL(pk.AchieveWT, 0) AS AchieveWT " +
            "FROM WorkOrder w LEFT JOIN Formula f ON f.FormulaCode = w.ProductNo " +
            "LEFT JOIN (SELECT MFormulaGUID, SUM(MaterialWeight) AS MaterialTotalWeight FROM FormulaEntry GROUP BY MFormulaGUID) t ON t.MFormulaGUID = f.GUID " +
            "LEFT JOIN (SELECT WorkOrderNo, COUNT(*) AS BatchNo, SUM(PackingWeight) AS AchieveWT FROM PackingList GROUP BY WorkOrderNo) pk ON pk.WorkOrderNo = w.WorkOrderNo ";

        /// <summary>
        /// 记录一包（包次接该工单最后一包），返回这一包与其工单：Batch（已包包数）、TargetBatchNum、FormulaCode、FormulaName、
        /// PlanWT、AchieveWT、MaterialTotalWeight、PackingNo、PackingWeight、Barcode；工单不存在时不记录，返回空表
        /// </summary>
        public DataTable AddPackingList(string WorkOrderNo, decimal PackingWeight)
        {
            // The next PackingNo is the order's highest so far plus 1, or 1 for its first pack.
            // The barcode joins the order number, a dash and that number padded to three digits:
            // after pack 7 of order W1, the new row is pack 8 with barcode W1-008. Because the
            // insert joins WorkOrder, nothing is written when the order does not exist.
            DbHelperMySQL.ExecuteSql(
                "INSERT INTO PackingList (WorkOrderNo, PackingNo, PackingWeight, Barcode) " +
                "SELECT w.WorkOrderNo, n.PackingNo, @PackingWeight, CONCAT(w.WorkOrderNo, '-', LPAD(n.PackingNo, 3, '0')) " +
                "FROM WorkOrder w JOIN (SELECT IFNULL(MAX(PackingNo), 0) + 1 AS PackingNo FROM PackingList WHERE WorkOrderNo = @WorkOrderNo) n " +
                "WHERE w.WorkOrderNo = @WorkOrderNo",
                DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo), DbHelperMySQL.Param("@PackingWeight", PackingWeight));
            // Pairs the order summary with its packs and keeps the row with the highest PackingNo,
            // which is the one just inserted. BatchNo is counted after the insert, so Batch
            // already includes this pack.
            return DbHelperMySQL.QueryTable(
                "SELECT o.*, o.BatchNo AS Batch, p.PackingNo, p.PackingWeight, p.Barcode FROM (" + WorkOrderSql + "WHERE w.WorkOrderNo = @WorkOrderNo) o " +
                "JOIN PackingList p ON p.WorkOrderNo = o.WorkOrderNo ORDER BY p.PackingNo DESC LIMIT 1",
                DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 指定的工单
        /// </summary>
        public DataTable GetPackingWorkOrder1(string WorkOrderNo)
        {
            // Returns one row for a known order and an empty table otherwise.
            return DbHelperMySQL.QueryTable(WorkOrderSql + "WHERE w.WorkOrderNo = @WorkOrderNo", DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 排程中紧接该工单之后、状态大于 1（生产中或已完成）的工单
        /// </summary>
        public DataTable GetPackingWorkOrder2(string WorkOrderNo)
        {
            // Joins the given order as c and takes the first order after it in (SortID, id) order
            // whose state is 2 or 3. An unknown order number matches no c row and gives an empty
            // table.
            return DbHelperMySQL.QueryTable(WorkOrderSql +
                "JOIN WorkOrder c ON c.WorkOrderNo = @WorkOrderNo WHERE w.OrderState > 1 AND (w.SortID > c.SortID OR (w.SortID = c.SortID AND w.id > c.id)) " +
                "ORDER BY w.SortID, w.id LIMIT 1", DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 正在生产的工单
        /// </summary>
        public DataTable GetPackingWorkOrder3()
        {
            // When several orders are in production, only the first by SortID and then id is
            // returned.
            return DbHelperMySQL.QueryTable(WorkOrderSql + "WHERE w.OrderState = 2 ORDER BY w.SortID, w.id LIMIT 1");
        }

        /// <summary>
        /// 密炼机排程：最近完成的（3）、生产中的（2）与下一个待生产的（1）工单各一行
        /// </summary>
        public DataTable GetMixerWorkOrderSchedule()
        {
            // Each branch is in parentheses so its ORDER BY and LIMIT apply to that branch alone.
            // A state with no orders adds no row, so the table holds up to three rows, in the
            // order completed, running, waiting.
            return DbHelperMySQL.QueryTable(
                "(" + WorkOrderSql + "WHERE w.OrderState = 3 ORDER BY w.FinishTime DESC, w.id DESC LIMIT 1) UNION ALL " +
                "(" + WorkOrderSql + "WHERE w.OrderState = 2 ORDER BY w.SortID, w.id LIMIT 1) UNION ALL " +
                "(" + WorkOrderSql + "WHERE w.OrderState = 1 ORDER BY w.SortID, w.id LIMIT 1)");
        }

        /// <summary>
        /// 工单在上辅机是否已生产完成
        /// </summary>
        public bool IsWorkOrderCompleted(string WorkOrderNo)
        {
            // Only state 3 counts; an unknown order returns false.
            return DbHelperMySQL.Exists("SELECT 1 FROM WorkOrder WHERE WorkOrderNo = @WorkOrderNo AND OrderState = 3",
                DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo));
        }

        /// <summary>
        /// 尚未上传的包装记录写入 MES 交换表并标记为已上传
        /// </summary>
        public void UploadPackingList()
        {
            // Copies every pack with MESUpload 0, with INSERT IGNORE skipping rows it rejects. It
            // then flags only packs whose id now appears as a PackingID in MES_PackingList, which
            // includes packs copied on an earlier run. Both statements go to ExecuteSqlTran
            // together, and its return value is not used.
            DbHelperMySQL.ExecuteSqlTran(new List<KeyValuePair<string, MySqlParameter[]>>
            {
                new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT IGNORE INTO MES_PackingList (PackingID, WorkOrderNo, PackingNo, PackingWeight, Barcode, PackingTime) " +
                    "SELECT id, WorkOrderNo, PackingNo, PackingWeight, Barcode, PackingTime FROM PackingList WHERE MESUpload = 0", new MySqlParameter[0]),
                new KeyValuePair<string, MySqlParameter[]>(
                    "UPDATE PackingList p JOIN MES_PackingList m ON m.PackingID = p.id SET p.MESUpload = 1 WHERE p.MESUpload = 0", new MySqlParameter[0])
            });
        }

        /// <summary>
        /// 包装秤图控资料写入 MES 交换表
        /// </summary>
        public void UpdateWorkingStateForMES(string WorkOrderNo, string ProductNo, string Batches, string Plan, string Achieve)
        {
            // REPLACE deletes any existing row that clashes on a unique key before inserting. With
            // such a key on Station, the PackingScale row holds the latest values. All values
            // arrive as strings.
            DbHelperMySQL.ExecuteSql(
                "REPLACE INTO MES_WorkingState (Station, WorkOrderNo, ProductNo, Batches, PlanWT, AchieveWT, UpdateTime) " +
                "VALUES ('PackingScale', @WorkOrderNo, @ProductNo, @Batches, @PlanWT, @AchieveWT, NOW())",
                DbHelperMySQL.Param("@WorkOrderNo", WorkOrderNo), DbHelperMySQL.Param("@ProductNo", ProductNo), DbHelperMySQL.Param("@Batches", Batches),
                DbHelperMySQL.Param("@PlanWT", Plan), DbHelperMySQL.Param("@AchieveWT", Achieve));
        }
    }
}
