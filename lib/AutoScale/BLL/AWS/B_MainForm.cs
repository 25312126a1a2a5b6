/*
 * Backs the main screen with work order scheduling and a few supporting queries on MySQL. Work
 * orders reach their formula by ProductNo = FormulaCode, and every list orders by SortID with id
 * breaking ties. A static event lets any code announce a schedule change to all subscribed
 * screens. TestDBConn stores the connection state in Common.Mtd for other code to read. Other
 * methods tune weighing entries, log alarms and report schema sizes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.DBUtility;
using AutoScale.Model;
using AutoScale.Model.AWS;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 主界面：工单排程、插单/砍单、工作参数、报警记录与数据库大小
    /// </summary>
    public class B_MainForm
    {
        public delegate void ParamEventArgs();

        /// <summary>
        /// 工单排程变更（新增、修改、删除工单后）时通知各主界面刷新
        /// </summary>
        public static event ParamEventArgs RefreshWorkOrder;

        /// <summary>
        /// 触发 RefreshWorkOrder
        /// </summary>
        public static void RefreshWorkOrderList()
        {
            // The null check covers the case with no subscribers, where invoking the event would
            // throw.
            if (RefreshWorkOrder != null)
                RefreshWorkOrder();
        }

        /// <summary>
        /// 测试数据库连接，结果写入 Common.Mtd.DatabaseConnectionOK
        /// </summary>
        public bool TestDBConn()
        {
            try
            {
                // Any exception from the test marks the connection down and goes to the database
                // log instead of propagating; the method returns the stored flag.
                DbHelperMySQL.TestConnection();
                global::Common.Mtd.DatabaseConnectionOK = true;
            }
            catch (Exception ex)
            {
                global::Common.Mtd.DatabaseConnectionOK = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.DataBase);
            }
            return global::Common.Mtd.DatabaseConnectionOK;
        }

        /// <summary>
        /// Shared SELECT for the list methods, ending in a space so a WHERE clause can be appended;
        /// LEFT JOIN keeps orders whose ProductNo has no formula, with null formula columns.
        /// </summary>
        private const string WorkOrderListSql =
            "SELECT w.id, w.WorkOrderNo, w.ProductNo, f.FormulaCode, f.FormulaName, w.TargetBatchNum AS BatchNum, w.TargetBatchNum, w.FinishBatchNum, w.OrderState, w.SortID, w.OrderWeight, w.FinishWeight " +
            "FROM WorkOrder w LEFT JOIN Formula f ON f.FormulaCode = w.ProductNo ";

        /// <summary>
        /// 排程中的工单（待生产与生产中），按 SortID 排序；BatchNum 为目标批次
        /// </summary>
        public DataTable GetWorkOrderList()
        {
            // Only states 1 and 2 are listed.
            return DbHelperMySQL.QueryTable(WorkOrderListSql + "WHERE w.OrderState IN (1, 2) ORDER BY w.SortID, w.id");
        }

        /// <summary>
        /// 状态不大于 maxOrderState 的前 topCount 个工单（如 2, 6：排程中的前 6 个工单）
        /// </summary>
        public DataTable GetWorkOrderList(int maxOrderState, int topCount)
        {
            // States run from 1 up to maxOrderState, capped at topCount rows; e.g. 2 and 6 give
            // the first six orders in state 1 or 2, and a maxOrderState below 1 gives none.
            return DbHelperMySQL.QueryTable(WorkOrderListSql + "WHERE w.OrderState BETWEEN 1 AND @State ORDER BY w.SortID, w.id LIMIT @Top",
                DbHelperMySQL.Param("@State", maxOrderState), DbHelperMySQL.Param("@Top", topCount));
        }

        /// <summary>
        /// 排程中的工单；BatchNum 为已完成批次，TargetBatchNum 为目标批次
        /// </summary>
        public DataTable GetWorkOrderListNew()
        {
            // Unlike the lists above, BatchNum here is FinishBatchNum, so code that reads BatchNum
            // must know which method filled the table.
            return DbHelperMySQL.QueryTable(
                "SELECT w.id, w.WorkOrderNo, w.ProductNo, f.FormulaName, w.TargetBatchNum, w.FinishBatchNum AS BatchNum, w.OrderState, w.SortID, w.OrderWeight, w.FinishWeight " +
                "FROM WorkOrder w LEFT JOIN Formula f ON f.FormulaCode = w.ProductNo WHERE w.OrderState IN (1, 2) ORDER BY w.SortID, w.id");
        }

        /// <summary>
        /// 下一个待生产工单（OrderState = 1），第一行为最先排程的工单
        /// </summary>
        public DataTable GetNextWorkOrder()
        {
            // All state 1 orders are returned; callers take the first row, and an empty table
            // means none is waiting.
            return DbHelperMySQL.QueryTable(WorkOrderListSql + "WHERE w.OrderState = 1 ORDER BY w.SortID, w.id");
        }

        /// <summary>
        /// 插单：下一个工单取当前工单的 SortID，当前工单取 nextSortID（两者对调）
        /// </summary>
        public int UpdateSortIDForChaDan(string workOrderNo, string nextWorkOrderNo, int nextSortID)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The first update copies the current order's SortID to the next order through a
            // self-join before the second overwrites it; in reverse order the next order would get
            // nextSortID. E.g. current 3, next 5 and nextSortID 5 end with next at 3 and current
            // at 5.
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "UPDATE WorkOrder n JOIN WorkOrder c ON c.WorkOrderNo = @WorkOrderNo SET n.SortID = c.SortID, n.UpdateTime = NOW() WHERE n.WorkOrderNo = @NextWorkOrderNo",
                new[] { DbHelperMySQL.Param("@WorkOrderNo", workOrderNo), DbHelperMySQL.Param("@NextWorkOrderNo", nextWorkOrderNo) }));
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "UPDATE WorkOrder SET SortID = @SortID, UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                new[] { DbHelperMySQL.Param("@SortID", nextSortID), DbHelperMySQL.Param("@WorkOrderNo", workOrderNo) }));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 砍单：把工单的目标批次改为 targetBatchNum
        /// </summary>
        public int UpdateTargetBatchNum(string workOrderNo, string targetBatchNum)
        {
            // int.Parse runs before any SQL, so a non-numeric target throws and nothing is
            // updated.
            return DbHelperMySQL.ExecuteSql("UPDATE WorkOrder SET TargetBatchNum = @TargetBatchNum, UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo",
                DbHelperMySQL.Param("@TargetBatchNum", int.Parse(targetBatchNum)), DbHelperMySQL.Param("@WorkOrderNo", workOrderNo));
        }

        /// <summary>
        /// 手动模式：秤 scaleNo 的第 channelNo 条进料管道对应的区号与 PLC 料桶号
        /// </summary>
        public DataTable GetBucketNoForManualMode(int scaleNo, int channelNo)
        {
            // ChannelType is matched against the scale number as text.
            return DbHelperMySQL.QueryTable("SELECT AreaNo, PlcBucketNo FROM Buckets WHERE ChannelType = @ScaleNo AND ChannelNo = @ChannelNo",
                DbHelperMySQL.Param("@ScaleNo", scaleNo.ToString()), DbHelperMySQL.Param("@ChannelNo", channelNo));
        }

        /// <summary>
        /// 菜单所需的用户等级（MenuName, LevelID）
        /// </summary>
        public DataTable GetMenuLevel()
        {
            return DbHelperMySQL.QueryTable("SELECT MenuName, LevelID FROM MenuLevels");
        }

        /// <summary>
        /// 工单所用配方的称量参数
        /// </summary>
        public DataTable GetWorkingParameter(string workOrderNo)
        {
            // Joins WorkOrder to Formula by code, then to FormulaEntry; an unknown order or a
            // missing formula gives an empty table.
            return DbHelperMySQL.QueryTable(
                "SELECT e.id, e.MFormulaGUID AS FormulaGUID, w.WorkOrderNo, e.ScaleNo, e.StepNo, e.MaterialNo, p.PartName, e.MaterialWeight, e.Speed1, e.DropDiff, e.Tolerance, e.Inch " +
                "FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo JOIN FormulaEntry e ON e.MFormulaGUID = f.GUID LEFT JOIN Parts p ON p.PartNo = e.MaterialNo " +
                "WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY e.ScaleNo, e.StepNo, e.WeighingSequenceNo, e.id",
                DbHelperMySQL.Param("@WorkOrderNo", workOrderNo));
        }

        /// <summary>
        /// 保存修改的称量参数（慢加量、落差、公差、寸动）
        /// </summary>
        public int UpdateWorkingParameter(List<FormulaEntryModel> listModel)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (FormulaEntryModel model in listModel)
            {
                // Only the four tuning columns change, and id and MFormulaGUID must both match.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "UPDATE FormulaEntry SET Speed1 = @Speed1, DropDiff = @DropDiff, Tolerance = @Tolerance, Inch = @Inch, UpdateTime = NOW() WHERE id = @id AND MFormulaGUID = @MFormulaGUID",
                    new[] { DbHelperMySQL.Param("@Speed1", model.Speed1), DbHelperMySQL.Param("@DropDiff", model.DropDiff), DbHelperMySQL.Param("@Tolerance", model.Tolerance),
                        DbHelperMySQL.Param("@Inch", model.Inch), DbHelperMySQL.Param("@id", model.id), DbHelperMySQL.Param("@MFormulaGUID", model.MFormulaGUID) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 记录报警：报警号与其当前语言的文字
        /// </summary>
        public int AddAlarmMsg(AlarmModel alarm)
        {
            // AlarmTime is the database server's NOW(), not the client clock.
            return DbHelperMySQL.ExecuteSql("INSERT INTO AlarmLog (AlarmTime, AlarmGroup, AlarmCode, AlarmMsg, WorkOrderNo, Batch) VALUES (NOW(), @AlarmGroup, @AlarmCode, @AlarmMsg, @WorkOrderNo, @Batch)",
                DbHelperMySQL.Param("@AlarmGroup", alarm.AlarmGroup), DbHelperMySQL.Param("@AlarmCode", alarm.AlarmCode), DbHelperMySQL.Param("@AlarmMsg", alarm.AlarmMsg),
                DbHelperMySQL.Param("@WorkOrderNo", alarm.WorkOrderNo), DbHelperMySQL.Param("@Batch", alarm.Batch));
        }

        /// <summary>
        /// 主库与过程库（AMMWS…）的大小：name 为库名，size 为 MB
        /// </summary>
        public DataTable getAMMWSSize()
        {
            // Data plus index bytes per schema, divided by 1048576, give MB to two places, e.g.
            // 5242880 bytes gives 5.00; LIKE 'AMMWS%' takes every schema whose name starts with
            // AMMWS.
            return DbHelperMySQL.QueryTable(
                "SELECT CAST(table_schema AS CHAR) AS name, CAST(ROUND(SUM(data_length + index_length) / 1048576, 2) AS DECIMAL(18,2)) AS size " +
                "FROM information_schema.tables WHERE table_schema LIKE 'AMMWS%' GROUP BY table_schema");
        }
    }
}
