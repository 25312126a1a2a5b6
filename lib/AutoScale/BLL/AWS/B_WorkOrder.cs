/*
 * Maintains the WorkOrder table and builds the per-material formula detail that weighing runs
 * from. Detail rows come from one shared SELECT, FormulaDetailSql. It joins each work order
 * through its formula and formula entries to parts, one chosen bucket and blowdown settings.
 * Callers append a WHERE clause and FormulaDetailOrder to it. Other methods move an order through
 * states 1, 2 and 3, record finished batches, import from a CSV-shaped table and list orders with
 * filters. They also check state before delete, target batch change or close. Start and finish
 * times are stamped with the server clock inside the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.DBUtility;
using AutoScale.Model;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 工单：维护、结案、生产中的批次与状态、工单配方明细
    /// OrderState：1 待生产，2 生产中，3 已完成
    /// </summary>
    public class B_WorkOrder
    {
        /// <summary>
        /// 工单配方明细（每原料一行），列名与 FormulaDetailModel 的属性一致；
        /// 批次：Batch 目标批次，CurrentBatch/StartBatch 已完成批次；
        /// 同一原料放在几个料桶时，取多机组选择（SysConfig TankGroup）所选料桶组的料桶，没有时取 id 最小的
        /// </summary>
        private const string FormulaDetailSql =
            "SELECT CAST(w.LineID AS CHAR) AS `LineNo`, '' AS BU_Code, w.WorkOrderNo, f.FormulaCode AS FormulaNo, f.FormulaName, " +
            "w.TargetBatchNum AS Batch, w.FinishBatchNum AS CurrentBatch, w.FinishBatchNum AS StartBatch, " +
            "CAST(e.ScaleNo AS CHAR) AS FormulaType, b.AreaNo, CONCAT('NO.', LPAD(b.ChannelNo, 2, '0')) AS ConduitNo, b.ChannelNo AS ConduitNoSort, " +
            "b.PlcBucketNo AS BarrelNo, b.BucketNo, b.BucketGroup AS BucketGroupNo, e.StepNo AS Section, e.MaterialNo, p.PartName AS MaterialName, " +
            "p.PartClass AS MaterialType, e.MaterialWeight AS SetValue, e.MaterialWeight AS Weight, e.MaterialWeight AS OriginalWeight, e.Speed1 AS Speed, e.DropDiff AS `Drop`, " +
            "e.Tolerance AS OverproofUp, e.Tolerance AS OverproofDown, e.Inch, IFNULL(fb.`Interval`, 0) AS `Interval`, e.WeighingSequenceNo, " +
            "ROW_NUMBER() OVER (PARTITION BY w.id ORDER BY e.ScaleNo, e.StepNo, e.WeighingSequenceNo, e.id) - 1 AS Sequence " +
            "FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo JOIN FormulaEntry e ON e.MFormulaGUID = f.GUID " +
            "LEFT JOIN Parts p ON p.PartNo = e.MaterialNo " +
            "LEFT JOIN (SELECT PartNo, ChannelType, CAST(SUBSTRING_INDEX(GROUP_CONCAT(id ORDER BY BucketGroup = NULLIF((SELECT ConfigValue FROM SysConfig WHERE ConfigKey = 'TankGroup'), '') DESC, id), ',', 1) AS SIGNED) AS id " +
            "FROM Buckets GROUP BY PartNo, ChannelType) bm ON bm.PartNo = e.MaterialNo AND bm.ChannelType = CAST(e.ScaleNo AS CHAR) " +
            "LEFT JOIN Buckets b ON b.id = bm.id " +
            "LEFT JOIN FormulaBlowdown fb ON fb.MFormulaGUID = e.MFormulaGUID AND fb.StepNo = e.StepNo AND fb.ScaleNo = e.ScaleNo ";

        /// <summary>
        /// Appended after the WHERE clause. Within one work order it sorts by the same keys as the
        /// ROW_NUMBER in FormulaDetailSql, so Sequence runs 0, 1, 2 in row order.
        /// </summary>
        private const string FormulaDetailOrder = " ORDER BY w.SortID, w.id, e.ScaleNo, e.StepNo, e.WeighingSequenceNo, e.id";

        /// <summary>
        /// 排程中（待生产、生产中）的工单及其配方明细，只取给定产线的工单，按派工顺序
        /// </summary>
        public DataSet GetWorkOrderDetail(string[] strLineNo)
        {
            // One parameter per line number (@Line0, @Line1, ...), so the values are never spliced
            // into the SQL text.
            List<MySqlParameter> ps = new List<MySqlParameter>();
            for (int i = 0; i < strLineNo.Length; i++)
                ps.Add(DbHelperMySQL.Param("@Line" + i, strLineNo[i]));
            // With no line numbers the clause becomes IN (NULL), which matches nothing, so an
            // empty array returns no work orders instead of invalid SQL.
            string lines = ps.Count > 0 ? string.Join(", ", ps.Select(p => p.ParameterName)) : "NULL";
            // The bucket subquery groups Buckets by PartNo and scale (ChannelType) and sorts ids
            // with the TankGroup group first, then by id, keeping the first. Example: a material
            // in bucket 4 (group B) and bucket 7 (group A) picks 7 when TankGroup is A. With
            // TankGroup empty, NULLIF gives NULL, every comparison is NULL, and 4 wins. A material
            // with no bucket still returns its row, with null bucket columns.
            return DbHelperMySQL.Query(FormulaDetailSql + "WHERE w.OrderState IN (1, 2) AND w.LineID IN (" + lines + ")" + FormulaDetailOrder, ps.ToArray());
        }

        /// <summary>
        /// 一个工单的配方明细（配方或料桶修改后重新载入）
        /// </summary>
        public DataSet GetUpdateFormulaDetail(string strWorkOrderNo)
        {
            // Unlike GetWorkOrderDetail there is no state filter, so a finished order still
            // returns its rows.
            return DbHelperMySQL.Query(FormulaDetailSql + "WHERE w.WorkOrderNo = @WorkOrderNo" + FormulaDetailOrder,
                DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }

        /// <summary>
        /// 工单所用配方的称量明细：ScaleNo（0 为胶料秤）、StepNo、MaterialNo、MaterialWeight
        /// </summary>
        public DataTable GetWorkOrderFormula(string strWorkOrderNo)
        {
            // Has no bucket or blowdown joins. A material missing from Parts gives a null
            // PartName.
            return DbHelperMySQL.QueryTable(
                "SELECT e.ScaleNo, e.StepNo, e.MaterialNo, p.PartName, e.MaterialWeight FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo " +
                "JOIN FormulaEntry e ON e.MFormulaGUID = f.GUID LEFT JOIN Parts p ON p.PartNo = e.MaterialNo " +
                "WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY e.ScaleNo, e.StepNo, e.WeighingSequenceNo, e.id",
                DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }

        /// <summary>
        /// 记录已完成批次；工单第一次完成批次时记开工时间
        /// </summary>
        public bool UpdateWorkOrderFinishBatch(WorkOrderModel workOrderModel)
        {
            // FinishBatchNum is overwritten, not incremented, so the caller passes the total.
            // IFNULL keeps an existing StartTime, so only the first update stamps it.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE WorkOrder SET FinishBatchNum = @FinishBatchNum, StartTime = IFNULL(StartTime, NOW()), UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                DbHelperMySQL.Param("@FinishBatchNum", workOrderModel.FinishBatchNum), DbHelperMySQL.Param("@WorkOrderNo", workOrderModel.WorkOrderNo)) > 0;
        }

        /// <summary>
        /// 改工单状态：生产中记开工时间，已完成记完工时间
        /// </summary>
        public bool UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            // State 2 fills an empty StartTime. State 3 also fills an empty StartTime and always
            // overwrites FinishTime. State 1 leaves both times alone. The result is false when no
            // order has this number.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE WorkOrder SET OrderState = @OrderState, StartTime = IF(@OrderState >= 2, IFNULL(StartTime, NOW()), StartTime), " +
                "FinishTime = IF(@OrderState = 3, NOW(), FinishTime), UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                DbHelperMySQL.Param("@OrderState", workOrderModel.OrderState), DbHelperMySQL.Param("@WorkOrderNo", workOrderModel.WorkOrderNo)) > 0;
        }

        /// <summary>
        /// 系统复位：生产中的工单回到待生产；模型带工单号时只复位该工单
        /// </summary>
        public int UpdateWorkOrderResetState(WorkOrderModel workOrderModel)
        {
            // A null or empty WorkOrderNo resets every order in state 2, and the count of reset
            // orders is returned.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE WorkOrder SET OrderState = 1, UpdateTime = NOW() WHERE OrderState = 2 AND (IFNULL(@WorkOrderNo, '') = '' OR WorkOrderNo = @WorkOrderNo)",
                DbHelperMySQL.Param("@WorkOrderNo", workOrderModel.WorkOrderNo));
        }

        /// <summary>
        /// 工单列表。默认载入：未完成的工单与今天完工的工单；
        /// 查询：产品编号（模糊）、单据日期区间、状态（为空时不限）
        /// </summary>
        public DataTable GetWorkOrder(string strProductNo, DateTime? DateF, DateTime? DateT, List<string> ltState, bool isDefaultLoad)
        {
            // The trailing WHERE is completed by one of the branches below, so a condition must
            // always follow it.
            string sql = "SELECT id, WorkOrderNo, DATE_FORMAT(FormDate, '%Y-%m-%d') AS FormDate, LineID, ProductNo, OrderBatchNum, TargetBatchNum, OrderWeight, " +
                "FinishBatchNum, FinishWeight, RejectsWeight, StartTime, FinishTime, OrderState, SortID, CreateTime, UpdateTime FROM WorkOrder WHERE ";
            List<MySqlParameter> ps = new List<MySqlParameter>();
            if (isDefaultLoad)
            {
                // The default view ignores all filter arguments and shows unfinished orders plus
                // those finished since the start of today, by server date.
                sql += "(OrderState < 3 OR FinishTime >= CURDATE())";
            }
            else
            {
                // The always-true condition lets each optional filter start with AND.
                sql += "1 = 1";
                if (!string.IsNullOrEmpty(strProductNo))
                {
                    sql += " AND ProductNo LIKE @ProductNo";
                    // The wildcards are added here, so the text matches anywhere in ProductNo; %
                    // or _ typed by the user also act as wildcards.
                    ps.Add(DbHelperMySQL.Param("@ProductNo", "%" + strProductNo + "%"));
                }
                if (DateF.HasValue)
                {
                    sql += " AND FormDate >= @DateF";
                    ps.Add(DbHelperMySQL.Param("@DateF", DateF.Value.Date));
                }
                if (DateT.HasValue)
                {
                    sql += " AND FormDate < @DateT";
                    // The bound is exclusive and set to the next day, so all of DateT is included.
                    // Example: DateT on the 10th gives FormDate < the 11th at 00:00.
                    ps.Add(DbHelperMySQL.Param("@DateT", DateT.Value.Date.AddDays(1)));
                }
                if (ltState != null && ltState.Count > 0)
                {
                    List<string> names = new List<string>();
                    for (int i = 0; i < ltState.Count; i++)
                    {
                        names.Add("@State" + i);
                        // Each state value gets its own parameter, and the parameter names are
                        // joined into the IN list.
                        ps.Add(DbHelperMySQL.Param("@State" + i, ltState[i]));
                    }
                    sql += " AND OrderState IN (" + string.Join(", ", names) + ")";
                }
            }
            // OrderState = 3 evaluates to 0 or 1, so finished orders sort last, then by SortID and
            // id.
            return DbHelperMySQL.QueryTable(sql + " ORDER BY OrderState = 3, SortID, id", ps.ToArray());
        }

        /// <summary>
        /// 从 CSV 导入工单（第一行为列名：WorkOrderNo, ProductNo, OrderBatchNum，可选 FormDate, LineID, OrderWeight, TargetBatchNum）；
        /// 已有的工单号跳过，返回导入的条数
        /// </summary>
        public int ImportWorkOrder(DataTable dtWorkOrder)
        {
            int count = 0;
            // New orders are numbered after the current highest SortID, one per row, in table
            // order. Example: with a max of 12, three rows get 13, 14 and 15.
            object maxSort = DbHelperMySQL.GetSingle("SELECT MAX(SortID) FROM WorkOrder");
            int sortID = maxSort == null ? 0 : Convert.ToInt32(maxSort);
            foreach (DataRow dr in dtWorkOrder.Rows)
            {
                string workOrderNo = dr["WorkOrderNo"].ToString().Trim();
                // A blank work order number skips the row before it uses up a SortID.
                if (workOrderNo == "") continue;
                // OrderBatchNum is required. A non-numeric value makes int.Parse throw and stops
                // the import, while rows already inserted stay, since each insert runs on its own.
                int orderBatch = int.Parse(dr["OrderBatchNum"].ToString());
                // Incremented before the insert, so a row ignored as a duplicate still uses up a
                // SortID and leaves a gap.
                sortID++;
                // INSERT IGNORE affects no row when the key already exists, so count grows only
                // for new orders. Defaults are today's FormDate, LineID 1, TargetBatchNum equal to
                // OrderBatchNum, OrderWeight 0 and state 1.
                count += DbHelperMySQL.ExecuteSql(
                    "INSERT IGNORE INTO WorkOrder (WorkOrderNo, FormDate, LineID, ProductNo, OrderBatchNum, TargetBatchNum, OrderWeight, OrderState, SortID, CreateTime, UpdateTime) " +
                    "VALUES (@WorkOrderNo, @FormDate, @LineID, @ProductNo, @OrderBatchNum, @TargetBatchNum, @OrderWeight, 1, @SortID, NOW(), NOW())",
                    DbHelperMySQL.Param("@WorkOrderNo", workOrderNo),
                    DbHelperMySQL.Param("@FormDate", Value(dr, "FormDate") == null ? DateTime.Now.Date : Convert.ToDateTime(Value(dr, "FormDate"))),
                    DbHelperMySQL.Param("@LineID", int.Parse(Value(dr, "LineID") ?? "1")),
                    DbHelperMySQL.Param("@ProductNo", dr["ProductNo"].ToString().Trim()),
                    DbHelperMySQL.Param("@OrderBatchNum", orderBatch),
                    DbHelperMySQL.Param("@TargetBatchNum", Value(dr, "TargetBatchNum") == null ? orderBatch : int.Parse(Value(dr, "TargetBatchNum"))),
                    DbHelperMySQL.Param("@OrderWeight", Value(dr, "OrderWeight") == null ? 0m : decimal.Parse(Value(dr, "OrderWeight"))),
                    DbHelperMySQL.Param("@SortID", sortID));
            }
            return count;
        }

        /// <summary>
        /// Returns null both for a missing column and for a blank cell, so optional columns may be
        /// left out or left empty.
        /// </summary>
        private static string Value(DataRow dr, string column)
        {
            if (!dr.Table.Columns.Contains(column)) return null;
            string s = dr[column].ToString().Trim();
            return s == "" ? null : s;
        }

        /// <summary>
        /// 保存表格中修改的派工顺序（SortID）
        /// </summary>
        public int SaveWorkOrderSort(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            return GridSaveHelper.Save("WorkOrder", "id", dt, dgv);
        }

        /// <summary>
        /// 只有未开始生产的工单（待生产且没有完成批次）可删除
        /// </summary>
        public bool CanBeDeleteWorkOrder(string strWorkOrderNo)
        {
            // True only for an order in state 1 with no finished batches; an unknown number gives
            // false.
            return DbHelperMySQL.Exists("SELECT COUNT(1) FROM WorkOrder WHERE WorkOrderNo = @WorkOrderNo AND OrderState = 1 AND FinishBatchNum = 0",
                DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }

        public int DeleteWorkOrder(string strWorkOrderNo)
        {
            // Deletes regardless of state; the restriction is checked only in
            // CanBeDeleteWorkOrder.
            return DbHelperMySQL.ExecuteSql("DELETE FROM WorkOrder WHERE WorkOrderNo = @WorkOrderNo", DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }

        /// <summary>
        /// 返回工单当前状态（3 已完成时不可改目标批次）
        /// </summary>
        public int CanBeModifyTargetBatchNum(WorkOrderModel wom)
        {
            object state = DbHelperMySQL.GetSingle("SELECT OrderState FROM WorkOrder WHERE id = @id", DbHelperMySQL.Param("@id", wom.id));
            // A missing id returns 3, so an unknown order is treated like a finished one.
            return state == null ? 3 : Convert.ToInt32(state);
        }

        /// <summary>
        /// 待生产或生产中的工单可结案
        /// </summary>
        public bool CanBeEndWorkOrder(string strWorkOrderNo)
        {
            // False for a finished order or an unknown number.
            return DbHelperMySQL.Exists("SELECT COUNT(1) FROM WorkOrder WHERE WorkOrderNo = @WorkOrderNo AND OrderState IN (1, 2)",
                DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }

        /// <summary>
        /// 结案：工单状态改为已完成
        /// </summary>
        public int EndWorkOrder(string strWorkOrderNo)
        {
            // Does not check state itself and always overwrites FinishTime.
            return DbHelperMySQL.ExecuteSql("UPDATE WorkOrder SET OrderState = 3, FinishTime = NOW(), UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                DbHelperMySQL.Param("@WorkOrderNo", strWorkOrderNo));
        }
    }
}
