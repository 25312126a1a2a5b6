/*
 * Exercises the main-window work-order schedule, alarm logging and the static refresh event of
 * B_MainForm. The schedule test inserts three orders under one unique prefix: running (state 2),
 * next (state 1) and done (state 3). It filters every result by that prefix, so rows from other
 * data are ignored, and it deletes all three orders in finally.
 */
using System;
using System.Data;
using System.Linq;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Xunit;

namespace AutoScale.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void WorkOrderListNextOrderChaDanAndKanDan()
        {
            string prefix = Db.NewCode("W");
            string running = prefix + "1", next = prefix + "2", done = prefix + "3";
            // SortIDs ascend from done (…40) to running (…30) to next (…20); the expected list is
            // running then next, which is ascending SortID with the state 3 order left out.
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, TargetBatchNum, FinishBatchNum, OrderState, SortID) VALUES " +
                "(@0, 'X', 10, 4, 2, -2000000030), (@1, 'X', 5, 0, 1, -2000000020), (@2, 'X', 3, 3, 3, -2000000040)", running, next, done);
            try
            {
                B_MainForm bll = new B_MainForm();
                // BaseMWindow.WorkOrderSechdule_Refresh：排程中的前 6 个工单，BatchNum 为目标批次
                DataTable dt = bll.GetWorkOrderList(2, 6);
                Assert.Equal(new[] { running, next }, dt.Rows.Cast<DataRow>().Select(r => r["WorkOrderNo"].ToString()).Where(w => w.StartsWith(prefix)).ToArray());
                // BatchNum here equals running's TargetBatchNum of 10, not its FinishBatchNum of
                // 4.
                Assert.Equal("10", dt.Rows[0]["BatchNum"].ToString());
                // The second argument caps the row count, so passing 1 returns exactly one row.
                Assert.True(bll.GetWorkOrderList(2, 1).Rows.Count == 1);

                // FatekWindow.pFunBtn_ClickChaDan：第一行为下一个工单，与当前工单对调 SortID
                dt = bll.GetNextWorkOrder();
                Assert.Equal(next, dt.Rows[0]["WorkOrderNo"]);
                int nextSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                // After the swap using next's SortID, the order flips to next, then running.
                bll.UpdateSortIDForChaDan(running, next, nextSortID);
                dt = bll.GetWorkOrderList();
                Assert.Equal(new[] { next, running }, dt.Rows.Cast<DataRow>().Select(r => r["WorkOrderNo"].ToString()).Where(w => w.StartsWith(prefix)).ToArray());

                // 砍单：目标批次改为当前批次
                bll.UpdateTargetBatchNum(running, "4");
                DataRow row = bll.GetWorkOrderListNew().Rows.Cast<DataRow>().Single(r => r["WorkOrderNo"].ToString() == running);
                Assert.Equal("4", row["TargetBatchNum"].ToString());
                // After UpdateTargetBatchNum("4"), both TargetBatchNum and BatchNum read 4, the
                // same as the FinishBatchNum inserted earlier.
                Assert.Equal("4", row["BatchNum"].ToString());
            }
            finally { Db.Exec("DELETE FROM WorkOrder WHERE WorkOrderNo LIKE @0", prefix + "%"); }
        }

        [Fact]
        public void AlarmRecordHoldsTheAlarmText()
        {
            string wo = Db.NewCode("A");
            try
            {
                // RealTimeValue.MachineAlarm_AddMachineAlarm：报警号 A485 与其当前语言的文字（资源 A485）；报警报表（MI0403）读 AlarmMsg
                new B_MainForm().AddAlarmMsg(new AlarmModel { AlarmGroup = "2", AlarmCode = "A485", AlarmMsg = "副称变频器通讯异常", WorkOrderNo = wo, Batch = 3 });
                // The range ends one minute after now so the row just written falls inside it; the
                // row is found in group "2" by its unique work order number.
                DataRow row = new B_WordBank().GetAlarmLog(DateTime.Today, DateTime.Now.AddMinutes(1), "2").Rows.Cast<DataRow>().Single(r => r["WorkOrderNo"].ToString() == wo);
                Assert.Equal("A485", row["AlarmCode"]);
                Assert.Equal("副称变频器通讯异常", row["AlarmMsg"]);
            }
            finally { Db.Exec("DELETE FROM AlarmLog WHERE WorkOrderNo = @0", wo); }
        }

        [Fact]
        public void RefreshWorkOrderListRaisesRefreshWorkOrder()
        {
            int count = 0;
            B_MainForm.ParamEventArgs handler = () => count++;
            B_MainForm.RefreshWorkOrder += handler;
            B_MainForm.RefreshWorkOrderList();
            // The event is static and shared, so the handler is removed before the second raise;
            // count stays at 1 because only subscribed handlers are called.
            B_MainForm.RefreshWorkOrder -= handler;
            B_MainForm.RefreshWorkOrderList();
            Assert.Equal(1, count);
        }
    }
}
