/*
 * Follows a work order through the engine's view and the work-order form. It covers loading
 * formula details per production line, starting an order, finishing batches and closing, along
 * with mixer process loading, table import, delete checks and queries. Each test uses a fresh
 * code, inserts orders named as the code plus a letter or digit, and cleans them up with Db.Clean.
 * The Rows helper picks one order's rows out of tables that may hold other data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Xunit;

namespace AutoScaleProduction.Tests
{
    public class WorkOrderTests
    {
        /// <summary>
        /// Matches WorkOrderNo as a string and returns an empty array when the order is absent.
        /// </summary>
        private static DataRow[] Rows(DataTable dt, string workOrderNo)
        {
            return dt.Rows.Cast<DataRow>().Where(r => r["WorkOrderNo"].ToString() == workOrderNo).ToArray();
        }

        /// <summary>
        /// 引擎（CustomTemplate）载入排程工单的配方明细，开始生产、每批完成、全部完成，主界面的排程随之变化
        /// </summary>
        [Fact]
        public void EngineLoadsOrderRunsBatchesAndFinishes()
        {
            string code = Db.NewCode("P");
            string wo = code + "A", otherLine = code + "B";
            Db.AddFormula(code);
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, LineID, ProductNo, OrderBatchNum, TargetBatchNum, OrderState, SortID) VALUES " +
                "(@0, 1, @2, 3, 3, 1, 1000000), (@1, 2, @2, 3, 3, 1, 1000001)", wo, otherLine, code);
            try
            {
                B_WorkOrder bo = new B_WorkOrder();
                B_MainForm bll = new B_MainForm();

                // CustomTemplate.GetWorkOrder(strLineNo)：只取本产线的工单，每原料一行
                DataTable detail = bo.GetWorkOrderDetail(new[] { "1" }).Tables[0];
                Assert.Empty(Rows(detail, otherLine));
                DataRow[] rows = Rows(detail, wo);
                // Three rows, one for each formula entry written by AddFormula.
                Assert.Equal(3, rows.Length);
                DataRow m1 = rows.Single(r => r["MaterialNo"].ToString() == code + "M1");
                // FormulaType follows ScaleNo: "1" for M1 on scale 1, "0" for R on scale 0.
                Assert.Equal("1", m1["FormulaType"].ToString());
                // "NO.03" comes from the bucket's ChannelNo 3, written with two digits.
                Assert.Equal("NO.03", m1["ConduitNo"]);
                Assert.Equal(2.5m, Convert.ToDecimal(m1["SetValue"]));
                // Batch is the target count of 3, and CurrentBatch starts at 0.
                Assert.Equal(3, Convert.ToInt32(m1["Batch"]));
                Assert.Equal(0, Convert.ToInt32(m1["CurrentBatch"]));
                Assert.Equal("0", rows.Single(r => r["MaterialNo"].ToString() == code + "R")["FormulaType"].ToString());
                Assert.Equal(rows.Length, bo.GetUpdateFormulaDetail(wo).Tables[0].Rows.Count);

                // 开始生产：不再是“下一个工单”，仍在排程中
                bo.UpdateWorkOrderState(new WorkOrderModel { OrderState = 2, WorkOrderNo = wo });
                // State 2 takes the order out of GetNextWorkOrder while GetWorkOrderList still
                // holds it.
                Assert.Empty(Rows(bll.GetNextWorkOrder(), wo));
                Assert.Single(Rows(bll.GetWorkOrderList(), wo));

                // 每完成一批写完成批次；不存在的工单返回 false
                Assert.True(bo.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = 1, WorkOrderNo = wo }));
                // Returns false when no order has that number, so a missed update can be detected.
                Assert.False(bo.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = 1, WorkOrderNo = code + "none" }));
                // BatchNum in GetWorkOrderListNew follows FinishBatchNum, here 1.
                Assert.Equal("1", Rows(bll.GetWorkOrderListNew(), wo)[0]["BatchNum"].ToString());
                Assert.Equal(1, Convert.ToInt32(Rows(bo.GetWorkOrderDetail(new[] { "1" }).Tables[0], wo)[0]["CurrentBatch"]));

                // 全部完成：离开排程，工单维护的默认列表仍显示（今天完工），不可再结案
                bo.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = 3, WorkOrderNo = wo });
                // Finishing batch 3 of 3 and setting state 3 together take the order off the
                // schedule and out of the engine details.
                bo.UpdateWorkOrderState(new WorkOrderModel { OrderState = 3, WorkOrderNo = wo });
                Assert.Empty(Rows(bll.GetWorkOrderList(), wo));
                Assert.Empty(Rows(bo.GetWorkOrderDetail(new[] { "1" }).Tables[0], wo));
                // An empty product, null dates and states, and true still list the order finished
                // today, with FinishTime set.
                DataRow done = Rows(bo.GetWorkOrder("", null, null, null, true), wo).Single();
                Assert.Equal("3", done["OrderState"].ToString());
                Assert.False(done["FinishTime"] is DBNull);
                Assert.False(bo.CanBeEndWorkOrder(wo));
            }
            finally { Db.Clean(code); }
        }

        /// <summary>
        /// 引擎（SSMachine 等）载入工单的密炼工艺：按步序，动作/完成条件取工艺设定的序号，WordCode 供步骤文字
        /// </summary>
        [Fact]
        public void EngineLoadsMixerProcessInStepOrder()
        {
            string code = Db.NewCode("M");
            Db.AddFormula(code);
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, OrderState) VALUES (@0, @1, 1)", code + "A", code);
            // 第 2 步：混炼（id 11）到温度（id 32）；第 1 步：固定入料（id 2）
            Db.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, StepNo, ConfigCode, ActionID, MixingTime, MixingTemp, ClosingConditionID) VALUES " +
                "(@0, 2, 2, 'MIX', 11, 60, 120, 32), (@0, 1, 1, 'IN1', 2, 0, 0, 31)", code);
            try
            {
                // The rows were inserted with SN 2 first, yet they come back in SN order 1, 2.
                DataTable dt = new B_Process().GetWorkOrderMixerProcess(new[] { code + "A" }).Tables[0];
                Assert.Equal(new[] { "1", "2" }, dt.Rows.Cast<DataRow>().Select(r => r["SN"].ToString()).ToArray());
                Assert.Equal(2, Convert.ToInt32(dt.Rows[0]["Type"]));
                // WordCode is "PC_" plus ConfigCode, so "IN1" gives "PC_IN1". Type keeps ActionID
                // 2 as stored, while Condition reads 2 for ClosingConditionID 32 and so is not the
                // raw id.
                Assert.Equal("PC_IN1", dt.Rows[0]["WordCode"]);
                Assert.Equal(2, Convert.ToInt32(dt.Rows[1]["Condition"]));
                // Temperature comes from MixingTemp, which was set to 120.
                Assert.Equal(120m, Convert.ToDecimal(dt.Rows[1]["Temperature"]));
            }
            finally { Db.Clean(code); }
        }

        /// <summary>
        /// 工单维护窗体：导入（跳过已有工单号）、删除/改批次/结案的判断、按产品与状态查询
        /// </summary>
        [Fact]
        public void WorkOrderFormImportDeleteEndAndQuery()
        {
            string code = Db.NewCode("Q");
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, FormDate, ProductNo, OrderBatchNum, TargetBatchNum, OrderState) VALUES (@0, NOW(), @1, 2, 2, 1)", code + "1", code);
            try
            {
                B_WorkOrder bo = new B_WorkOrder();
                DataTable csv = new DataTable();
                // The columns are untyped strings, so OrderBatchNum arrives as text.
                foreach (string c in new[] { "WorkOrderNo", "ProductNo", "OrderBatchNum" }) csv.Columns.Add(c);
                csv.Rows.Add(code + "1", code, "9");
                csv.Rows.Add(code + "2", code, "4");
                // Only code + "2" counts as imported; code + "1" already exists and keeps
                // OrderBatchNum 2 rather than the table's 9.
                Assert.Equal(1, bo.ImportWorkOrder(csv));
                DataRow imported = Rows(bo.GetWorkOrder("", null, null, null, true), code + "2").Single();
                // An imported order gets a TargetBatchNum equal to its OrderBatchNum, here 4.
                Assert.Equal("4", imported["TargetBatchNum"].ToString());
                Assert.Equal("2", Rows(bo.GetWorkOrder("", null, null, null, true), code + "1").Single()["OrderBatchNum"].ToString());

                // 已有完成批次的工单不可删除
                Assert.True(bo.CanBeDeleteWorkOrder(code + "2"));
                bo.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = 1, WorkOrderNo = code + "1" });
                // One finished batch is enough to block the delete.
                Assert.False(bo.CanBeDeleteWorkOrder(code + "1"));
                bo.DeleteWorkOrder(code + "2");
                Assert.Empty(Rows(bo.GetWorkOrder("", null, null, null, true), code + "2"));

                // 结案后状态为 3：不可改目标批次、不可再结案
                int id = Convert.ToInt32(Rows(bo.GetWorkOrder("", null, null, null, true), code + "1")[0]["id"]);
                // CanBeModifyTargetBatchNum returns 1 for the open order and 3 once it is ended,
                // which is the state it then has.
                Assert.Equal(1, bo.CanBeModifyTargetBatchNum(new WorkOrderModel { id = id }));
                Assert.True(bo.CanBeEndWorkOrder(code + "1"));
                bo.EndWorkOrder(code + "1");
                Assert.Equal(3, bo.CanBeModifyTargetBatchNum(new WorkOrderModel { id = id }));
                Assert.False(bo.CanBeEndWorkOrder(code + "1"));

                // 查询：产品编号 + 状态
                Assert.Single(Rows(bo.GetWorkOrder(code, DateTime.Today, DateTime.Today, new List<string> { "3" }, false), code + "1"));
                Assert.Empty(Rows(bo.GetWorkOrder(code, null, null, new List<string> { "1", "2" }, false), code + "1"));
            }
            finally { Db.Clean(code); }
        }
    }
}
