/*
 * Opens each report form against the database with seeded rows and checks the grid, the print
 * viewer and the CSV export. Rows are stamped either Now or Old (five days earlier), and only the
 * Now rows may appear in the form's default period. Where rows are summed, fixed days in 2001 are
 * used so that no other data mixes in. Codes come from Ui.NewCode so each test can pick out its
 * own rows, and each test deletes them in finally. Test parallelization is off for the whole
 * assembly, so only one test at a time uses the forms and the shared database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AutoWeighingSystem.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Reports.Tests
{
    /// <summary>
    /// 每个报表：种下时间段内与时间段外的记录，打开窗体（其 Load/Shown 的查询或查询按钮），
    /// 表格只显示时间段内的；打印打开的报表查看器显示同样的行；导出的 CSV 写出这些行
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Both values are read once, when the class is first used; Old lies five days back,
        /// outside the period the forms query by default.
        /// </summary>
        private static readonly DateTime Now = DateTime.Now, Old = DateTime.Now.AddDays(-5);

        private static void SetText(Form f, string box, string text)
        {
            Ui.Get<TextBox>(f, box).Text = text;
        }

        /// <summary>
        /// 按打印按钮，返回报表查看器中的行
        /// </summary>
        private static List<Dictionary<string, string>> Print(Form f)
        {
            List<Dictionary<string, string>> rows = null;
            // Ui.Click runs the form's btnPrint_Click handler and passes each form it opens to the
            // callback, which reads the viewer's grid; exactly one viewer must open.
            List<Form> opened = Ui.Click(f, "btnPrint_Click", d => rows = Ui.Rows(Ui.ViewerGrid(d)));
            Assert.Single(opened);
            return rows;
        }

        [Fact]
        public void WeighingRecordPivotsMaterialsOfTheChosenDays()
        {
            string wo = Ui.NewCode("R");
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo) VALUES (@0, @1)", wo, wo + "F");
            // Batch 1 of today has three rows, on scales 1, 2 and 0 (RUBBER); batch 2 is Old and
            // must not show.
            Ui.Exec("INSERT INTO WeighingRecord (WorkOrderNo, Batch, ScaleNo, MaterialNo, WeighingValue, WeighTime) VALUES " +
                "(@0, 1, '1', @1, 12.5, @3), (@0, 1, '2', @2, 3.25, @3), (@0, 1, '0', 'RUBBER', 50, @3), (@0, 2, '1', @1, 9, @4)", wo, wo + "A", wo + "B", Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_WeighingRecord f = new frm_Rpt_WeighingRecord())
                {
                    // 默认时间段“今天”，隐藏胶料秤
                    SetText(f, "txtWorkOrderNo", wo);
                    DataGridView dgv = null;
                    // Open is given a condition on the grid, here that it has rows.
                    Ui.Open(f, () => (dgv = Ui.Get<DataGridView>(f, "dgvWeighing")).Rows.Count > 0);
                    // The pivot gives one row per batch with materials as columns, and only batch
                    // 1 falls in the period.
                    var row = Ui.Rows(dgv).Single();
                    Assert.Equal("1", row["Batch"]);
                    Assert.Equal(12.5m, decimal.Parse(row[wo + "A"]));
                    Assert.False(row.ContainsKey("RUBBER"));

                    // The print viewer shows the same single batch with the same material value.
                    Assert.Equal(12.5m, decimal.Parse(Print(f).Single()[wo + "A"]));
                    string[] csv = Ui.Export(f);
                    // The export holds a header and the one batch row; the header lists the
                    // material columns, B among them.
                    Assert.Equal(2, csv.Length);
                    Assert.Contains(wo + "B", csv[0]);
                }
            }
            finally
            {
                Ui.Exec("DELETE FROM WeighingRecord WHERE WorkOrderNo = @0", wo);
                Ui.Exec("DELETE FROM WorkOrder WHERE WorkOrderNo = @0", wo);
            }
        }

        [Fact]
        public void FractionalWeighingRecordListsEachMeasurement()
        {
            string wo = Ui.NewCode("R");
            // Batch 1 was measured twice (index 1, then index 2 as the last meter); batch 2 is
            // Old.
            Ui.Exec("INSERT INTO WeighingRecord (WorkOrderNo, Batch, ScaleNo, MaterialNo, StepNo, MeasurementIndex, isLastMeter, WeighingValue, WeighTime) VALUES " +
                "(@0, 1, '1', 'M', 1, 1, 0, 6, @1), (@0, 1, '1', 'M', 1, 2, 1, 4.5, @1), (@0, 2, '1', 'M', 1, 1, 1, 9, @2)", wo, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_FractionalWeighingRecord f = new frm_Rpt_FractionalWeighingRecord())
                {
                    SetText(f, "txtWorkOrderNo", wo);
                    Ui.Open(f);
                    // Each measurement is its own row; the 0.### format trims the stored decimals,
                    // so 6 and 4.5 compare as text.
                    Assert.Equal(new[] { "6", "4.5" }, Ui.Rows(Ui.Get<DataGridView>(f, "dgvWeighing")).Select(r => decimal.Parse(r["WeighingValue"]).ToString("0.###")));
                    Assert.Equal(2, Print(f).Count);
                    // The export holds a header and the two measurement rows.
                    Assert.Equal(3, Ui.Export(f).Length);
                }
            }
            finally { Ui.Exec("DELETE FROM WeighingRecord WHERE WorkOrderNo = @0", wo); }
        }

        [Fact]
        public void ErrorLogShowsTheAlarmsOfTheChosenDays()
        {
            string code = Ui.NewCode("R");
            // The same code is logged twice, once Now and once Old.
            Ui.Exec("INSERT INTO AlarmLog (AlarmTime, AlarmGroup, AlarmCode, AlarmMsg) VALUES (@1, 'G', @0, '超重'), (@2, 'G', @0, '旧')", code, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_ErrorLog f = new frm_Rpt_ErrorLog())
                {
                    Ui.Open(f);
                    DataGridView dgv = Ui.Get<DataGridView>(f, "dgvErrorLog");
                    // Among the rows with this code, only the alarm stamped Now is shown.
                    Assert.Equal(new[] { "超重" }, Ui.Rows(dgv).Where(r => r["AlarmCode"] == code).Select(r => r["AlarmMsg"]));
                    Assert.Equal("报警内容", dgv.Columns["AlarmMsg"].HeaderText);
                    // The print and the CSV each hold exactly one entry for this code.
                    Assert.Single(Print(f), r => r["AlarmCode"] == code);
                    Assert.Single(Ui.Export(f), l => l.Contains(code));
                }
            }
            finally { Ui.Exec("DELETE FROM AlarmLog WHERE AlarmCode = @0", code); }
        }

        [Fact]
        public void OperationLogShowsTheChangesOfTheChosenDays()
        {
            string who = Ui.NewCode("R");
            // The first row stores word codes for form, type and field; the second row is Old and
            // uses plain text.
            Ui.Exec("INSERT INTO OperationLog (OperatingForm, OperatingType, Field, OldValue, NewValue, Operator, OperatingTime) VALUES " +
                "('W0202', 'W1229', 'W0003', '1', '2', @0, @1), ('frm_Formula', '修改', 'Weight', '0', '1', @0, @2)", who, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_OperationLog f = new frm_Rpt_OperationLog())
                {
                    Ui.Open(f);
                    DataGridView dgv = Ui.Get<DataGridView>(f, "dgvOperationLog");
                    // 词条码显示为其文字
                    var row = Ui.Rows(dgv).Single(r => r["Operator"] == who);
                    // The codes are shown as their words, while NewValue keeps the stored value.
                    Assert.Equal(new[] { "物料基本资料", "新增", "物料编号", "2" }, new[] { row["OperatingForm"], row["OperatingType"], row["Field"], row["NewValue"] });
                    Assert.Equal("操作类型", dgv.Columns["OperatingType"].HeaderText);
                    Assert.Single(Print(f), r => r["Operator"] == who);
                    Assert.Single(Ui.Export(f), l => l.Contains(who));
                }
            }
            finally { Ui.Exec("DELETE FROM OperationLog WHERE Operator = @0", who); }
        }

        [Fact]
        public void WorkOrderBatchListsTheBatchesCompletedOnTheChosenDays()
        {
            string wo = Ui.NewCode("R");
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo) VALUES (@0, 'F1')", wo);
            // Batch 1 was completed Now and batch 2 is Old.
            Ui.Exec("INSERT INTO WorkOrderCompletion (WorkOrderNo, Batch, BatchWeight, CompletionTime) VALUES (@0, 1, 100.5, @1), (@0, 2, 99, @2)", wo, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_WorkOrderBatch f = new frm_Rpt_WorkOrderBatch())
                {
                    SetText(f, "txtWorkOrderNo", wo);
                    Ui.Open(f);
                    var row = Ui.Rows(Ui.Get<DataGridView>(f, "dgvWorkOrderBatch")).Single();
                    // FormulaCode shows the ProductNo of the work order, which is set only in the
                    // WorkOrder row.
                    Assert.Equal("F1", row["FormulaCode"]);
                    Assert.Equal(100.5m, decimal.Parse(row["BatchWeight"]));
                    // 导出的 CSV 以画面上的列名为标题
                    string[] csv = Ui.Export(f);
                    Assert.Equal(2, csv.Length);
                    // The header columns and their order follow the grid's captions.
                    Assert.Equal("完成时间,工单编号,产线,配方编号,批次,批次重量", csv[0]);
                }
            }
            finally
            {
                Ui.Exec("DELETE FROM WorkOrderCompletion WHERE WorkOrderNo = @0", wo);
                Ui.Exec("DELETE FROM WorkOrder WHERE WorkOrderNo = @0", wo);
            }
        }

        [Fact]
        public void WeighingRecheckRecordShowsTheRechecksOfTheChosenDays()
        {
            string wo = Ui.NewCode("R");
            // One recheck is stamped Now and one Old for the same work order.
            Ui.Exec("INSERT INTO WeighingRecheckRecord (WorkOrderNo, Batch, ScaleNo, StepNo, SettingValue, WeighingValue, RecheckingValue, RecheckingTime) VALUES " +
                "(@0, 1, 1, 1, 10, 10.2, 10.1, @1), (@0, 2, 1, 1, 10, 9, 9, @2)", wo, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_WeighingRecheckRecord f = new frm_Rpt_WeighingRecheckRecord())
                {
                    SetText(f, "txtWorkOrderNo", wo);
                    DataGridView dgv = Ui.Get<DataGridView>(f, "dgvWeighing");
                    Ui.Open(f, () => dgv.Rows.Count > 0);
                    // Only the Now recheck is shown, with its RecheckingValue 10.1 rather than its
                    // WeighingValue 10.2.
                    Assert.Equal(10.1m, decimal.Parse(Ui.Rows(dgv).Single()["RecheckingValue"]));
                    Assert.Single(Print(f));
                    // The export holds a header and the one recheck row.
                    Assert.Equal(2, Ui.Export(f).Length);
                }
            }
            finally { Ui.Exec("DELETE FROM WeighingRecheckRecord WHERE WorkOrderNo = @0", wo); }
        }

        [Fact]
        public void MaterialConsumptionSumsEachMaterialPerChosenPeriod()
        {
            // 固定的过去两天，不与其他记录相混
            DateTime day = new DateTime(2001, 3, 5);
            string m = Ui.NewCode("R");
            // On the first day, 2.5 and 4 add up to 6.5; the second day has 7. The pickers below
            // cover both days.
            Ui.Exec("INSERT INTO WeighingRecord (WorkOrderNo, Batch, MaterialNo, WeighingValue, WeighTime) VALUES ('W', 1, @0, 2.5, @1), ('W', 2, @0, 4, @2), ('W', 3, @0, 7, @3)",
                m, day.AddHours(10), day.AddHours(11), day.AddDays(1).AddHours(9));
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_MaterialConsumption f = new frm_Rpt_MaterialConsumption())
                {
                    SetText(f, "txtMaterialNo", m);
                    Ui.Get<DateTimePicker>(f, "dtpFrom").Value = day;
                    Ui.Get<DateTimePicker>(f, "dtpTo").Value = day.AddDays(2);
                    Ui.Open(f);
                    DataGridView dgv = Ui.Get<DataGridView>(f, "dgvMaterialConsumption");
                    // 年、月、天；默认“天”：一天一行，最后一行为合计
                    Assert.Equal(2, Ui.Get<ComboBox>(f, "cbType").SelectedIndex);
                    Ui.Click(f, "btnQuery_Click");
                    Assert.Equal(new[] { "2001-03-05", "2001-03-06" }, Ui.Rows(dgv).Take(2).Select(r => r.Values.First()));
                    // There are two day rows and a total row, 6.5 + 7 = 13.5, so the export holds
                    // these three rows plus a header.
                    Assert.Equal(new[] { 6.5m, 7m, 13.5m }, Ui.Rows(dgv).Select(r => decimal.Parse(r[m])));
                    // 打印读取程序目录（Application.StartupPath，测试时为测试宿主的目录）下的 Forms/Reports/MaterialConsumption.rdlc，这里不测
                    Assert.Equal(4, Ui.Export(f).Length);

                    Ui.Get<ComboBox>(f, "cbType").SelectedIndex = 0;
                    Ui.Click(f, "btnQuery_Click");
                    // With year grouping (index 0), one row for 2001 holds the whole 13.5,
                    // followed by the total of 13.5.
                    Assert.Equal("2001", Ui.Rows(dgv)[0].Values.First());
                    Assert.Equal(new[] { 13.5m, 13.5m }, Ui.Rows(dgv).Select(r => decimal.Parse(r[m])));
                }
            }
            finally { Ui.Exec("DELETE FROM WeighingRecord WHERE MaterialNo = @0", m); }
        }
        [Fact]
        public void MaterialStoringListsTheBucketsOnLine()
        {
            string part = Ui.NewCode("R");
            Ui.Exec("INSERT INTO Parts (PartNo, PartName) VALUES (@0, '炭黑')", part);
            // Bucket 7 holds 120.5 of the new part, and the part is used by no work order in the
            // schedule.
            Ui.Exec("INSERT INTO Buckets (BucketNo, PartNo, MaterialQty) VALUES (7, @0, 120.5)", part);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_MaterialStoring f = new frm_Rpt_MaterialStoring())
                {
                    Ui.Open(f);
                    var row = Ui.Rows(Ui.Get<DataGridView>(f, "dgvMaterialStoring")).Single(r => r["MaterialNo"] == part);
                    Assert.Equal("7", row["BucketNo"]);
                    Assert.Equal(120.5m, decimal.Parse(row["Weight"]));
                    // 未在排程中的工单使用
                    Assert.Equal("不合格", Print(f).Single(r => r["MaterialNo"] == part)["Feedin"]);
                    // The print shows the Feedin flag as a word, while the CSV line ends with the
                    // stored N.
                    Assert.Single(Ui.Export(f), l => l.Contains(part) && l.EndsWith(",N"));
                }
            }
            finally
            {
                Ui.Exec("DELETE FROM Buckets WHERE PartNo = @0", part);
                Ui.Exec("DELETE FROM Parts WHERE PartNo = @0", part);
            }
        }

        [Fact]
        public void MaterialStoringPrintKeepsTheLeadingZerosOfACode()
        {
            // The code starts with two zeros and is made unique by the clock, so it only matches
            // if the print keeps it as text.
            string part = "00" + (DateTime.Now.Ticks % 100000000);
            Ui.Exec("INSERT INTO Parts (PartNo, PartName) VALUES (@0, '炭黑')", part);
            Ui.Exec("INSERT INTO Buckets (BucketNo, PartNo, MaterialQty) VALUES (7, @0, 120.5)", part);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_MaterialStoring f = new frm_Rpt_MaterialStoring())
                {
                    Ui.Open(f);
                    Assert.Single(Print(f), r => r["MaterialNo"] == part);
                }
            }
            finally
            {
                Ui.Exec("DELETE FROM Buckets WHERE PartNo = @0", part);
                Ui.Exec("DELETE FROM Parts WHERE PartNo = @0", part);
            }
        }

        [Fact]
        public void DataAnalyseSumsTheBatchWeightsPerHour()
        {
            // 固定的过去某天，不与其他记录相混
            DateTime day = new DateTime(2001, 1, 1);
            string wo = Ui.NewCode("R");
            // 10:15 and 10:45 of the first day fall in the same hour, so 10 + 20.5 = 30.5; the row
            // of the next day lies outside the range.
            Ui.Exec("INSERT INTO WorkOrderCompletion (WorkOrderNo, Batch, BatchWeight, CompletionTime) VALUES (@0, 1, 10, @1), (@0, 2, 20.5, @2), (@0, 3, 40, @3)",
                wo, day.AddHours(10.25), day.AddHours(10.75), day.AddDays(1).AddHours(10));
            try
            {
                // frm_Rpt_DataAnalyse 的图表（System.Windows.Forms.DataVisualization）在 Mono 上未实现，窗体打不开；
                // 这里照 queryData 的时产量页传入的参数查询
                string format = AutoScale.BLL.BLLCommon.DateFormatConst.DBDateTimeFormat;
                // The range covers the first day from 00:00 to 23:59:59, in the format the data
                // layer expects.
                DataTable dt = new AutoScale.BLL.Forms.B_Rpt_DataAnalyse().GetHourCrop(day.ToString(format), day.AddDays(1).AddSeconds(-1).ToString(format), false);
                // Only the hour that has rows comes back, labeled by its start.
                Assert.Equal(new[] { "2001-01-01 10:00" }, dt.Rows.Cast<DataRow>().Select(r => r["Date"].ToString()));
                Assert.Equal(30.5m, dt.Rows[0]["Weight"]);
            }
            finally { Ui.Exec("DELETE FROM WorkOrderCompletion WHERE WorkOrderNo = @0", wo); }
        }

        [Fact]
        public void TRSDataRecordShowsTheBatchOfTheProcessDataBase()
        {
            string wo = Ui.NewCode("R");
            // The process database is chosen by date, and the rows go into the one for Now.
            string db = AutoScale.BLL.AWS.B_Process.ProcessDataBaseName(Now);
            new AutoScale.BLL.B_Common().CreateProcessDataBase(db);
            Ui.Exec("INSERT INTO `" + db + "`.TRS_Parameter (WorkOrderNo, Batch, LowSpeed) VALUES (@0, 3, 25), (@0, 4, 30)", wo);
            Ui.Exec("INSERT INTO `" + db + "`.TRS_StepData (WorkOrderNo, Batch, SetTemperature) VALUES (@0, 3, 110), (@0, 3, 120)", wo);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_TRSDataRecord f = new frm_Rpt_TRSDataRecord())
                {
                    // The form is opened first; then the work order and batch are entered and the
                    // query is run.
                    Ui.Open(f);
                    SetText(f, "txtWorkOrderNo", wo);
                    SetText(f, "txtBatch", "3");
                    Ui.Click(f, "btnQuery_Click");
                    // Only the parameter row of batch 3 is shown, not the one of batch 4.
                    Assert.Equal(25m, decimal.Parse(Ui.Rows(Ui.Get<DataGridView>(f, "dgvTRS_Parameter")).Single()["LowSpeed"]));
                    // Both step rows of batch 3 are listed. The export returns the lines of its
                    // two files together: a header and one parameter row, then a header and two
                    // step rows.
                    Assert.Equal(2, Ui.Rows(Ui.Get<DataGridView>(f, "dgvTRS_StepData")).Count);
                    // 参数与步数据各一个文件
                    Assert.Equal(2 + 3, Ui.Export(f).Length);
                }
            }
            finally
            {
                // Only the rows are removed; the database created above stays.
                Ui.Exec("DELETE FROM `" + db + "`.TRS_Parameter WHERE WorkOrderNo = @0", wo);
                Ui.Exec("DELETE FROM `" + db + "`.TRS_StepData WHERE WorkOrderNo = @0", wo);
            }
        }

        [Fact]
        public void AutoCalibrateRecordShowsTheCalibrationsOfTheChosenDays()
        {
            string record = Ui.NewCode("R");
            // The same record number is used twice: a calibration with an error Now and an
            // accurate one Old.
            Ui.Exec("INSERT INTO AutoCheckScaleRecord (RecordNo, CalibrateType, ScaleNo, StandardValue, RealValue, IsError, EndTime) VALUES " +
                "(@0, 0, 1, 20, 20.4, 1, @1), (@0, 0, 1, 20, 20, 0, @2)", record, Now, Old);
            try
            {
                Ui.EnsureDisplay();
                using (frm_Rpt_AutoCalibrateRecord f = new frm_Rpt_AutoCalibrateRecord())
                {
                    DataGridView dgv = Ui.Get<DataGridView>(f, "dgvAutoCalibrate");
                    // Waits until the grid has rows before reading it.
                    Ui.Open(f, () => dgv.Rows.Count > 0);
                    var row = Ui.Rows(dgv).Single(r => r["RecordNo"] == record);
                    // The type is shown as its number joined to its label.
                    Assert.Equal("0-校秤", row["CalibrateType"]);
                    Assert.Equal(20.4m, decimal.Parse(row["RealValue"]));
                    Assert.Single(Print(f), r => r["RecordNo"] == record);
                    Assert.Single(Ui.Export(f), l => l.Contains(record));
                }
            }
            finally { Ui.Exec("DELETE FROM AutoCheckScaleRecord WHERE RecordNo = @0", record); }
        }
    }
}
