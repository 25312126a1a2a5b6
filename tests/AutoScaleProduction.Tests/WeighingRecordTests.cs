/*
 * Covers what the production engine writes and what the reports read back: batch weighing records
 * and completions, bucket stock, recheck records, process data in the half-year database, and
 * automatic calibration records. Each test builds its data under a fresh code via Db.AddFormula
 * and cleans it up in finally; work orders are the code plus "A". EngineBucket must run after
 * AddFormula, because it moves and reads the bucket that AddFormula inserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.BLL.Forms;
using AutoScale.DBUtility;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Xunit;

namespace AutoScaleProduction.Tests
{
    public class WeighingRecordTests
    {
        /// <summary>
        /// 引擎写一批的称量记录与完成批次；称量记录报表按批一行、每原料一列，日产量与工单完工重量随之累计
        /// </summary>
        [Fact]
        public void BatchRecordsShowInWeighingReportAndDayCrop()
        {
            string code = Db.NewCode("R");
            string wo = code + "A";
            Db.AddFormula(code);
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, FormDate, ProductNo, OrderBatchNum, TargetBatchNum, OrderState) VALUES (@0, NOW(), @1, 2, 2, 2)", wo, code);
            try
            {
                // Read before writing, so the later check compares a difference rather than a
                // total that other data would change.
                decimal before = DayCrop();
                B_WeighingRecord b = new B_WeighingRecord();
                b.AddWeighingRecord(new List<WeighingRecordModel>
                {
                    new WeighingRecordModel { WorkOrderNo = wo, Batch = 1, ScaleNo = "1", StepNo = 1, MaterialNo = code + "M1", WeighingValue = 2.49m, StartTime = DateTime.Now.ToString() },
                    new WeighingRecordModel { WorkOrderNo = wo, Batch = 1, ScaleNo = "1", StepNo = 2, MaterialNo = code + "M2", WeighingValue = 1.51m, StartTime = "" },
                    new WeighingRecordModel { WorkOrderNo = wo, Batch = 1, ScaleNo = "0", StepNo = 1, MaterialNo = code + "R", WeighingValue = 20.1m, Barcode = "B1" },
                });
                // BatchWeight 24.1 is the sum of the three records: 2.49 + 1.51 + 20.1.
                b.AddWorkOrderCompletion(new WorkOrderCompletionModel { WorkOrderNo = wo, Batch = 1, BatchWeight = 24.1m });

                // frm_Rpt_WeighingRecord.btnQuery_Click
                B_Reports br = new B_Reports();
                DataTable dt = br.GetWeighingRecord(wo, DateTime.Today, DateTime.Today.AddDays(1), code, false);
                // One batch gives exactly one row, with one column per material number holding
                // that material's weight.
                DataRow row = dt.Rows.Cast<DataRow>().Single();
                Assert.Equal(code, row["FormulaCode"]);
                Assert.Equal(1, Convert.ToInt32(row["Batch"]));
                Assert.Equal(2.49m, row[code + "M1"]);
                Assert.Equal(20.1m, row[code + "R"]);
                // 不显示胶料：胶料秤（0）的原料不成列
                dt = br.GetWeighingRecord(wo, null, null, "", true);
                Assert.False(dt.Columns.Contains(code + "R"));
                // A range from three days back to two days back holds nothing from this test, so
                // the date filter returns no rows.
                Assert.Empty(br.GetWeighingRecord(wo, DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-2), "", false).Rows);

                // frm_Rpt_MaterialConsumption：按日一行，Total 为合计
                DataRow day = br.GetMainMaterialRecord(DateTime.Today, DateTime.Today.AddDays(1), 1, code).Rows.Cast<DataRow>().Single();
                Assert.Equal(24.1m, day["Total"]);

                // 完工重量与日产量
                Assert.Equal(24.1m, Convert.ToDecimal(new B_WorkOrder().GetWorkOrder("", null, null, null, true).Rows.Cast<DataRow>().Single(r => r["WorkOrderNo"].ToString() == wo)["FinishWeight"]));
                // The check uses at least rather than equal, because other records from today also
                // count.
                Assert.True(DayCrop() - before >= 24.1m);
            }
            finally { Db.Clean(code); }
        }

        /// <summary>
        /// 引擎（CustomTemplate.MeasurementAndHooks.cs 的 MeasurementON）为配方明细的原料建的料桶：区号为明细（料桶）的 AreaNo 加 1，料桶号为 PLC 料桶号。
        /// 料桶以区号与 PLC 料桶号区分，测试的料桶放在一个别的测试不用的区
        /// </summary>
        private static BucketsModel EngineBucket(string code)
        {
            // A random area from 100 to 999999 keeps this bucket apart from those of other tests,
            // since buckets are told apart by area and PLC bucket number.
            Db.Exec("UPDATE Buckets SET AreaNo = @1 WHERE PartNo = @0", code + "M1", new Random().Next(100, 1000000));
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, TargetBatchNum, OrderState) VALUES (@0, @1, 1, 1)", code + "A", code);
            // The detail rows for line "1" include this order's materials; M1 is found by its
            // unique material number.
            DataRow m1 = new B_WorkOrder().GetWorkOrderDetail(new[] { "1" }).Tables[0].Rows.Cast<DataRow>().Single(r => r["MaterialNo"].ToString() == code + "M1");
            // AreaNo is the detail's value plus 1, as the engine computes it; PlcBucketNo is taken
            // from BarrelNo.
            return new BucketsModel { AreaNo = Convert.ToInt32(m1["AreaNo"]) + 1, PlcBucketNo = Convert.ToInt32(m1["BarrelNo"]), MaterialNo = code + "M1" };
        }

        [Fact]
        public void EngineReadsTheStockOfTheDetailsBucket()
        {
            string code = Db.NewCode("S");
            Db.AddFormula(code);
            try
            {
                DataSet ds = new B_MaterialAndTanks().GetMaterialQty(EngineBucket(code));
                // 80 is the MaterialQty set in AddFormula, so the model built by EngineBucket
                // reaches that bucket.
                Assert.Equal(80m, ds.Tables[0].Rows.Cast<DataRow>().Single()["MaterialQty"]);
            }
            finally { Db.Clean(code); }
        }

        /// <summary>
        /// 称完一料写即时记录（CustomTemplate.Records.cs 的 AddWeighingRealTimeValue）后，料桶库存（主界面库存、MI0203）扣去称量值
        /// </summary>
        [Fact]
        public void SavedWeighingTakesItsWeightOffTheBucket()
        {
            string code = Db.NewCode("S");
            Db.AddFormula(code);
            try
            {
                BucketsModel b = EngineBucket(code);
                new B_WeighingRecord().AddRealTimeWeighingRecord(new WeighingRecordModel { WorkOrderNo = code + "A", Batch = 1, ScaleNo = "1", AreaNo = b.AreaNo,
                    BucketNo = b.PlcBucketNo, MaterialNo = b.MaterialNo, StepNo = 1, WeighingValue = 2.49m });
                DataRow row = new B_BucketStockAdjust().GetBucketStock().Rows.Cast<DataRow>().Single(r => r["MaterialNo"].ToString() == b.MaterialNo);
                // 80 − 2.49 = 77.51: the real-time record lowers the bucket's Qty2 by the weighed
                // value.
                Assert.Equal(77.51m, row["Qty2"]);
            }
            finally { Db.Clean(code); }
        }

        private static decimal DayCrop()
        {
            // Today's midnight is passed as both start and end, and the result is expected to be
            // one row whose Weight is the day's total.
            string today = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
            DataTable dt = new B_Rpt_DataAnalyse().GetDayCrop(today, today, true);
            return Convert.ToDecimal(dt.Rows.Cast<DataRow>().Single()["Weight"]);
        }

        /// <summary>
        /// 复秤记录报表带配方中该秤该步的公差
        /// </summary>
        [Fact]
        public void RecheckReportCarriesFormulaTolerance()
        {
            string code = Db.NewCode("C");
            Db.AddFormula(code);
            Db.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, OrderState) VALUES (@0, @1, 2)", code + "A", code);
            try
            {
                // Scale 1 step 2 is M2's entry, so the report's Tolerance is expected to be M2's
                // 0.1 and not R's 0.5.
                new B_WeighingRecord().AddWeighingRecheckRecord(new List<WeighingRecheckRecordModel>
                {
                    new WeighingRecheckRecordModel { WorkOrderNo = code + "A", Batch = 2, ScaleNo = 1, StepNo = 2, SettingValue = 1.5m, WeighingValue = 1.7m, RecheckingValue = 1.69m }
                });
                // The plain code is passed although the order number is code + "A", and exactly
                // one row is still found.
                DataRow row = new B_Reports().GetWeighingRecheckRecord(code, DateTime.Today, DateTime.Today.AddDays(1), code).Rows.Cast<DataRow>().Single();
                Assert.Equal(0.1m, Convert.ToDecimal(row["Tolerance"]));
                Assert.Equal(1.69m, row["RecheckingValue"]);
            }
            finally { Db.Clean(code); }
        }

        /// <summary>
        /// 过程数据写入当前半年过程库（BaseMWindow 先以 B_Common.CreateProcessDataBase 建库），恒温混炼报表从过程库读出；
        /// 批次重来时删掉该批的残留记录
        /// </summary>
        [Fact]
        public void ProcessRecordsGoToHalfYearDatabase()
        {
            string db = B_Process.ProcessDataBaseName(DateTime.Now);
            // Creating the database again when it already exists also returns true, as CommonTests
            // checks, so this works against a shared database.
            Assert.True(new B_Common().CreateProcessDataBase(db));
            string wo = Db.NewCode("T");
            B_Process bp = new B_Process();
            try
            {
                bp.AddTRS_Parameter(new TRS_Parameter { TRS_WorkOrderNo = wo, TRS_Batch = 1, TRS_LowSpeed = 20, TRS_C = 1.5m });
                DataTable dt = new B_Reports().GetTRS_Parameter(wo, 1);
                Assert.Equal(20m, dt.Rows.Cast<DataRow>().Single()["LowSpeed"]);
                // Only a TRS parameter row was written, so this batch has no step data.
                Assert.Empty(new B_Reports().GetTRS_StepData(wo, 1).Rows);

                bp.AddProcessTypeRecord(new List<ProcessTypeRecordModel>
                {
                    new ProcessTypeRecordModel { WorkOrderNo = wo, Batch = 1, ProcessType = 1, AttributeID = "Start" },
                    new ProcessTypeRecordModel { WorkOrderNo = wo, Batch = 2, ProcessType = 1, AttributeID = "Start" },
                }, false);
                // Only batch 1 is cleared: batch 2 keeps its one row, and the batch 1 query finds
                // nothing, which GetSingle returns as null.
                bp.DeletePossibleProcessRemains(wo, 1);
                Assert.Equal(1L, Convert.ToInt64(DbHelperMySQL.GetSingle("SELECT COUNT(*) FROM `" + db + "`.ProcessTypeRecord WHERE WorkOrderNo = @W AND Batch = 2", DbHelperMySQL.Param("@W", wo))));
                Assert.Null(DbHelperMySQL.GetSingle("SELECT 1 FROM `" + db + "`.ProcessTypeRecord WHERE WorkOrderNo = @W AND Batch = 1", DbHelperMySQL.Param("@W", wo)));
            }
            finally
            {
                // The half-year database is shared, so only this order's rows are deleted and the
                // database itself is kept.
                foreach (string t in new[] { "TRS_Parameter", "ProcessTypeRecord" })
                    DbHelperMySQL.ExecuteSql("DELETE FROM `" + db + "`." + t + " WHERE WorkOrderNo = @W", DbHelperMySQL.Param("@W", wo));
            }
        }

        /// <summary>
        /// 自动校秤记录：按类型筛选，类型以文字返回（表格会改写成“类型-名称”）
        /// </summary>
        [Fact]
        public void AutoCalibrateRecordFiltersByType()
        {
            // A random scale number keeps these rows apart from others; the window starts one
            // second back so the rows written next fall inside it.
            int scale = new Random().Next(100000, 999999);
            DateTime from = DateTime.Now.AddSeconds(-1);
            B_WeighingRecord b = new B_WeighingRecord();
            try
            {
                b.AddAutoCheckScaleRecord(new List<AutoCalibrateScaleModel>
                {
                    new AutoCalibrateScaleModel { ScaleNo = scale, CalibrateType = 0, SetValue = 10, CalibrateRealValue = 10.01m },
                    new AutoCalibrateScaleModel { ScaleNo = scale, CalibrateType = 1, SetValue = 20, CalibrateRealValue = 21m, IsError = true },
                });
                DataRow[] rows = b.GetAutoCheckScaleRecord("1", from, DateTime.Now.AddSeconds(1)).Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["ScaleNo"]) == scale).ToArray();
                Assert.Single(rows);
                Assert.Equal("1", rows[0]["CalibrateType"]);
                // Upper-casing lets both "True" and "true" pass.
                Assert.Equal("TRUE", rows[0]["IsError"].ToString().ToUpper());
                // An empty type string returns both records.
                Assert.Equal(2, b.GetAutoCheckScaleRecord("", from, DateTime.Now.AddSeconds(1)).Rows.Cast<DataRow>().Count(r => Convert.ToInt32(r["ScaleNo"]) == scale));
            }
            finally { Db.Exec("DELETE FROM AutoCheckScaleRecord WHERE ScaleNo = @0", scale); }
        }
    }
}
