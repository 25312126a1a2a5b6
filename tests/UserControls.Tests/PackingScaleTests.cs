/*
 * Calls B_PackingScale in the order the packing control does, on rows whose codes start with UCT-.
 * xUnit makes a new instance for each test and disposes it afterwards, so every test starts from
 * the same formula and four work orders. Dispose deletes packing rows before work orders and
 * formula entries before the formula.
 */
using System;
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.DBUtility;
using Xunit;

namespace UserControls.Tests
{
    /// <summary>
    /// ucPackingScale 的数据一侧（B_PackingScale）：控件本身是 WPF，在 Mono 下不能运行，这里按控件的调用顺序调用
    /// </summary>
    public class PackingScaleTests : IDisposable
    {
        private readonly B_PackingScale bp = new B_PackingScale();

        public PackingScaleTests()
        {
            // Clears rows left behind by an aborted run before seeding.
            Dispose();
            Sql("INSERT INTO Formula (GUID, FormulaCode, FormulaName) VALUES ('UCT-G', 'UCT-F', '包装测试配方')");
            // The entry weights give a formula total of 100.5 + 25 = 125.5.
            Sql("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, MaterialWeight) VALUES ('UCT-G', 'M1', 100.5), ('UCT-G', 'M2', 25)");
            // 排程（SortID 很小，排在其他工单之前）：WO1 已完成，WO2 待生产，WO3 生产中，WO4 待生产
            Sql("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, TargetBatchNum, FinishBatchNum, OrderState, SortID, FinishTime) VALUES " +
                "('UCT-WO1', 'UCT-F', 2, 2, 3, -9004, '2099-01-01'), ('UCT-WO2', 'UCT-F', 5, 0, 1, -9003, NULL), " +
                "('UCT-WO3', 'UCT-F', 12, 4, 2, -9002, NULL), ('UCT-WO4', 'UCT-F', 3, 0, 1, -9001, NULL)");
        }

        public void Dispose()
        {
            Sql("DELETE FROM MES_PackingList WHERE WorkOrderNo LIKE 'UCT-%'");
            Sql("DELETE FROM PackingList WHERE WorkOrderNo LIKE 'UCT-%'");
            Sql("DELETE FROM WorkOrder WHERE WorkOrderNo LIKE 'UCT-%'");
            Sql("DELETE FROM FormulaEntry WHERE MFormulaGUID = 'UCT-G'");
            Sql("DELETE FROM Formula WHERE GUID = 'UCT-G'");
        }

        private static void Sql(string sql) { DbHelperMySQL.ExecuteSql(sql); }

        [Fact]
        public void EachPackedBagIsRecordedAndPrintedWithItsWorkOrder()
        {
            // ucPackingScale.AddPackingList：整包重量取整后记录，返回的一行给 PLC 批次与小标签
            DataTable first = bp.AddPackingList("UCT-WO3", Math.Round(125.4m, 0));
            // The first bag was rounded from 125.4 to 125 before the call. This second bag gets
            // packing number 2.
            DataRow r = bp.AddPackingList("UCT-WO3", 30.2m).Rows[0];
            Assert.Equal(1, first.Rows[0]["PackingNo"]);
            Assert.Equal(2, Convert.ToInt32(r["PackingNo"]));
            Assert.Equal(2L, Convert.ToInt64(r["Batch"]));
            Assert.Equal("12", r["TargetBatchNum"].ToString());
            Assert.Equal("UCT-F", r["FormulaCode"]);
            Assert.Equal("包装测试配方", r["FormulaName"]);
            Assert.Equal(125.5m, Convert.ToDecimal(r["MaterialTotalWeight"]));
            // PlanWT is the target batches times the formula total: 12 × 125.5 = 1506.0.
            Assert.Equal(1506.0m, Convert.ToDecimal(r["PlanWT"]));
            // AchieveWT is the sum of the bags recorded so far: 125 + 30.2 = 155.2.
            Assert.Equal(155.2m, Convert.ToDecimal(r["AchieveWT"]));
            Assert.Equal(30.2m, Convert.ToDecimal(r["PackingWeight"]));
            // The barcode is the work order followed by the packing number padded to three digits.
            Assert.Equal("UCT-WO3-002", r["Barcode"]);

            // 未知工单：不记录，返回空表（控件不打印、不写 PLC）
            Assert.Equal(0, bp.AddPackingList("UCT-NONE", 10m).Rows.Count);
            Assert.False(DbHelperMySQL.Exists("SELECT COUNT(1) FROM PackingList WHERE WorkOrderNo = 'UCT-NONE'"));
        }

        [Fact]
        public void PackingWorkOrderFollowsTheMixerSchedule()
        {
            // 指定工单；当前正在生产的工单；工单完工后排程中下一个已开工的工单（跳过待生产的）
            Assert.Equal("UCT-WO2", bp.GetPackingWorkOrder1("UCT-WO2").Rows[0]["WorkOrderNo"]);
            // WO3 is the only UCT order in state 2. Its very small SortID places it ahead of any
            // other orders in the database.
            Assert.Equal("UCT-WO3", bp.GetPackingWorkOrder3().Rows[0]["WorkOrderNo"]);
            // After WO1, the pending WO2 is skipped and WO3 is returned.
            Assert.Equal("UCT-WO3", bp.GetPackingWorkOrder2("UCT-WO1").Rows[0]["WorkOrderNo"]);
            // After WO3 only the pending WO4 is left. Rows for other orders in the database are
            // filtered out by their prefix.
            Assert.Equal(0, bp.GetPackingWorkOrder2("UCT-WO3").Rows.Cast<DataRow>().Count(x => x["WorkOrderNo"].ToString().StartsWith("UCT-")));
            Assert.True(bp.IsWorkOrderCompleted("UCT-WO1"));
            Assert.False(bp.IsWorkOrderCompleted("UCT-WO3"));

            // UpdateMixerWorkOrderSchedule：每个状态一行，3 为最近完成的，1 为下一个待生产的
            DataTable dt = bp.GetMixerWorkOrderSchedule();
            // One row is picked for each state with a row filter. Indexing [0] throws if a state
            // has no row.
            Assert.Equal(new[] { "UCT-WO1", "UCT-WO3", "UCT-WO2" },
                new[] { 3, 2, 1 }.Select(s => new DataView(dt) { RowFilter = "OrderState=" + s }[0]["WorkOrderNo"].ToString()).ToArray());
        }

        [Fact]
        public void MESUploadSendsEachBagOnce()
        {
            bp.AddPackingList("UCT-WO3", 125m);
            bp.UploadPackingList();
            bp.AddPackingList("UCT-WO3", 126m);
            bp.UploadPackingList();
            // The third upload has no new bag to send, so the MES table still holds exactly two
            // rows.
            bp.UploadPackingList();
            Assert.Equal(2L, Convert.ToInt64(DbHelperMySQL.GetSingle("SELECT COUNT(1) FROM MES_PackingList WHERE WorkOrderNo = 'UCT-WO3'")));
            Assert.False(DbHelperMySQL.Exists("SELECT COUNT(1) FROM PackingList WHERE WorkOrderNo = 'UCT-WO3' AND MESUpload = 0"));
        }
    }
}
