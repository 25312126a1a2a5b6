/*
 * Builds report tables from weighing, completion, bucket and process records. The weighing record
 * and material consumption reports fetch one row per weighing and turn it into one column per
 * material with Pivot; the other reports return the query result unchanged. Text filters are
 * wrapped in % for a contains match. A null From or To in the nullable overloads leaves that side
 * of the range open. Mixing-process reports read every half-year database found by
 * B_Process.ProcessDataBases and merge the results, so a batch written across a half-year change
 * still comes back whole.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.DBUtility;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 报表：称量记录、复秤记录、原料消耗、在线库存、恒温混炼记录
    /// </summary>
    public class B_Reports
    {
        private static MySqlParameter P(string name, object value)
        {
            return DbHelperMySQL.Param(name, value);
        }

        /// <summary>
        /// 行转列：按 keyColumns 分组，pivotColumn 的每个值成为一列，值为 valueColumn 的合计（没有时为 0）
        /// </summary>
        private static DataTable Pivot(DataTable src, string[] keyColumns, string pivotColumn, string valueColumn, bool addTotal)
        {
            DataTable dt = new DataTable();
            foreach (string key in keyColumns)
                dt.Columns.Add(key, src.Columns[key].DataType == typeof(DateTime) ? typeof(string) : src.Columns[key].DataType);
            // The pivot columns are the distinct values in text form, sorted as strings, so column
            // order does not depend on row order.
            List<string> pivots = src.Rows.Cast<DataRow>().Select(dr => dr[pivotColumn].ToString()).Distinct().OrderBy(s => s).ToList();
            foreach (string p in pivots)
                dt.Columns.Add(p, typeof(decimal));
            if (addTotal)
                dt.Columns.Add("Total", typeof(decimal));

            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            foreach (DataRow dr in src.Rows)
            {
                // Joins the key values with a U+0001 separator so that keys such as ("A","BC") and
                // ("AB","C") do not merge.
                string key = string.Join("\u0001", keyColumns.Select(k => dr[k].ToString()));
                DataRow row;
                if (!rows.TryGetValue(key, out row))
                {
                    row = dt.NewRow();
                    foreach (string k in keyColumns)
                        row[k] = dr[k] is DateTime ? ((DateTime)dr[k]).ToString("yyyy-MM-dd HH:mm:ss") : dr[k];
                    foreach (string p in pivots)
                        row[p] = 0m;
                    if (addTotal) row["Total"] = 0m;
                    rows.Add(key, row);
                    // Output rows keep the order in which their keys first appear in src.
                    dt.Rows.Add(row);
                }
                // DBNull counts as 0. Example: rows (W1, 1, M1, 10), (W1, 1, M1, 5) and (W1, 1,
                // M2, 3) give one row with M1 15 and M2 3, every other pivot column 0, and Total
                // 18 when addTotal is set.
                decimal value = dr[valueColumn] == DBNull.Value ? 0m : Convert.ToDecimal(dr[valueColumn]);
                string col = dr[pivotColumn].ToString();
                row[col] = (decimal)row[col] + value;
                if (addTotal) row["Total"] = (decimal)row["Total"] + value;
            }
            return dt;
        }

        /// <summary>
        /// 称量记录：每工单批次一行（WeighTime, WorkOrderNo, LineID, FormulaCode, Batch），其后每个原料编号一列为称量值；
        /// notShowRubber 时不含胶料秤（秤号 0）
        /// </summary>
        public DataTable GetWeighingRecord(string workOrderNo, DateTime? dtFrom, DateTime? dtTo, string formulaCode, bool notShowRubber)
        {
            // The window MAX gives every row of a batch that batch's latest weigh time, so all its
            // materials share one key and Pivot makes one row per batch. With raw times, materials
            // weighed at different moments would split into separate rows. A null filter text
            // becomes %%, which matches any value, and the bool @NotShowRubber binds as 0 or 1.
            DataTable src = DbHelperMySQL.QueryTable(
                "SELECT MAX(r.WeighTime) OVER (PARTITION BY r.WorkOrderNo, r.Batch) AS WeighTime, r.WorkOrderNo, IFNULL(w.LineID, '') AS LineID, IFNULL(w.ProductNo, '') AS FormulaCode, " +
                "r.Batch, r.MaterialNo, r.WeighingValue FROM WeighingRecord r LEFT JOIN WorkOrder w ON w.WorkOrderNo = r.WorkOrderNo " +
                "WHERE (@From IS NULL OR r.WeighTime >= @From) AND (@To IS NULL OR r.WeighTime <= @To) AND r.WorkOrderNo LIKE @WorkOrderNo " +
                "AND IFNULL(w.ProductNo, '') LIKE @FormulaCode AND (@NotShowRubber = 0 OR r.ScaleNo <> '0') ORDER BY r.WeighTime, r.id",
                P("@From", dtFrom), P("@To", dtTo), P("@WorkOrderNo", "%" + workOrderNo + "%"), P("@FormulaCode", "%" + formulaCode + "%"), P("@NotShowRubber", notShowRubber));
            return Pivot(src, new[] { "WeighTime", "WorkOrderNo", "LineID", "FormulaCode", "Batch" }, "MaterialNo", "WeighingValue", false);
        }

        /// <summary>
        /// 碎片化称量记录：每次计量一行（不转列），同一原料分多次计量时 MeasurementIndex 为计量序号
        /// </summary>
        public DataTable GetFractionalWeighingRecord(string workOrderNo, DateTime? dtFrom, DateTime? dtTo, string formulaCode)
        {
            // Nothing is pivoted, so repeated measurements of one material stay as separate rows
            // with their StepNo, MeasurementIndex and isLastMeter.
            return DbHelperMySQL.QueryTable(
                "SELECT r.WeighTime, r.WorkOrderNo, IFNULL(w.ProductNo, '') AS FormulaCode, r.Batch, r.ScaleNo, r.MaterialNo, r.StepNo, r.MeasurementIndex, " +
                "r.WeighingValue, r.isLastMeter FROM WeighingRecord r LEFT JOIN WorkOrder w ON w.WorkOrderNo = r.WorkOrderNo " +
                "WHERE (@From IS NULL OR r.WeighTime >= @From) AND (@To IS NULL OR r.WeighTime <= @To) AND r.WorkOrderNo LIKE @WorkOrderNo " +
                "AND IFNULL(w.ProductNo, '') LIKE @FormulaCode ORDER BY r.WeighTime, r.id",
                P("@From", dtFrom), P("@To", dtTo), P("@WorkOrderNo", "%" + workOrderNo + "%"), P("@FormulaCode", "%" + formulaCode + "%"));
        }

        /// <summary>
        /// 生产配料记录：每完成一批一行
        /// </summary>
        public DataTable GetWorkOrderBatch(string workOrderNo, DateTime dtFrom, DateTime dtTo, string formulaCode)
        {
            // Both bounds are required here, and BETWEEN includes both ends.
            return DbHelperMySQL.QueryTable(
                "SELECT c.CompletionTime, c.WorkOrderNo, IFNULL(w.LineID, '') AS LineID, IFNULL(w.ProductNo, '') AS FormulaCode, c.Batch, c.BatchWeight " +
                "FROM WorkOrderCompletion c LEFT JOIN WorkOrder w ON w.WorkOrderNo = c.WorkOrderNo WHERE c.CompletionTime BETWEEN @From AND @To " +
                "AND c.WorkOrderNo LIKE @WorkOrderNo AND IFNULL(w.ProductNo, '') LIKE @FormulaCode ORDER BY c.CompletionTime, c.id",
                P("@From", dtFrom), P("@To", dtTo), P("@WorkOrderNo", "%" + workOrderNo + "%"), P("@FormulaCode", "%" + formulaCode + "%"));
        }

        /// <summary>
        /// 复秤记录，Tolerance 为配方中该秤该步的公差
        /// </summary>
        public DataTable GetWeighingRecheckRecord(string workOrderNo, DateTime? dtFrom, DateTime? dtTo, string formulaCode)
        {
            // Tolerance is the largest Tolerance among the formula's entries for the same scale
            // and step. It is 0 when none match or when the order has no WorkOrder row.
            return DbHelperMySQL.QueryTable(
                "SELECT r.WorkOrderNo, w.ProductNo AS FormulaCode, r.Batch, r.ScaleNo, r.StepNo, r.SettingValue, " +
                "IFNULL((SELECT MAX(e.Tolerance) FROM Formula f JOIN FormulaEntry e ON e.MFormulaGUID = f.GUID WHERE f.FormulaCode = w.ProductNo AND e.ScaleNo = r.ScaleNo AND e.StepNo = r.StepNo), 0) AS Tolerance, " +
                "r.WeighingValue, r.RecheckingValue, r.RecheckingTime FROM WeighingRecheckRecord r LEFT JOIN WorkOrder w ON w.WorkOrderNo = r.WorkOrderNo " +
                "WHERE (@From IS NULL OR r.RecheckingTime >= @From) AND (@To IS NULL OR r.RecheckingTime <= @To) AND r.WorkOrderNo LIKE @WorkOrderNo " +
                "AND IFNULL(w.ProductNo, '') LIKE @FormulaCode ORDER BY r.RecheckingTime, r.id",
                P("@From", dtFrom), P("@To", dtTo), P("@WorkOrderNo", "%" + workOrderNo + "%"), P("@FormulaCode", "%" + formulaCode + "%"));
        }

        /// <summary>
        /// 批次条码（每个完成批次一笔）：条码为工单号加三位批次号
        /// </summary>
        public DataTable GetPrintBarcode(string workOrderNo, DateTime dtFrom, DateTime dtTo, string formulaCode)
        {
            // The barcode is the order number followed directly by the batch padded to three
            // digits, so batch 7 ends in 007. Unlike the pack barcodes in B_PackingScale, there is
            // no dash.
            return DbHelperMySQL.QueryTable(
                "SELECT c.WorkOrderNo, c.Batch, w.ProductNo AS FormulaNo, f.FormulaName, c.BatchWeight, c.CompletionTime AS WeighingTime, " +
                "CONCAT(c.WorkOrderNo, LPAD(c.Batch, 3, '0')) AS Barcode, w.ProductNo FROM WorkOrderCompletion c LEFT JOIN WorkOrder w ON w.WorkOrderNo = c.WorkOrderNo " +
                "LEFT JOIN Formula f ON f.FormulaCode = w.ProductNo WHERE c.CompletionTime BETWEEN @From AND @To AND c.WorkOrderNo LIKE @WorkOrderNo " +
                "AND IFNULL(w.ProductNo, '') LIKE @FormulaCode ORDER BY c.CompletionTime, c.id",
                P("@From", dtFrom), P("@To", dtTo), P("@WorkOrderNo", "%" + workOrderNo + "%"), P("@FormulaCode", "%" + formulaCode + "%"));
        }

        /// <summary>
        /// 原料消耗：第一列 ConsumptionTime 为时段（type 0 年、1 月、2 天），其后每个原料一列，最后 Total
        /// </summary>
        public DataTable GetMainMaterialRecord(DateTime dtFrom, DateTime dtTo, int type, string materialNo)
        {
            // Type 0 groups by year and 1 by year and month; any other value groups by day. The
            // format is passed to DATE_FORMAT as a parameter.
            string format = type == 0 ? "%Y" : type == 1 ? "%Y-%m" : "%Y-%m-%d";
            DataTable src = DbHelperMySQL.QueryTable(
                "SELECT DATE_FORMAT(WeighTime, @Format) AS ConsumptionTime, MaterialNo, WeighingValue FROM WeighingRecord " +
                "WHERE WeighTime BETWEEN @From AND @To AND MaterialNo LIKE @MaterialNo ORDER BY ConsumptionTime",
                P("@Format", format), P("@From", dtFrom), P("@To", dtTo), P("@MaterialNo", "%" + materialNo + "%"));
            // ConsumptionTime is already text, so each period becomes one row, and Total sums all
            // materials in it.
            return Pivot(src, new[] { "ConsumptionTime" }, "MaterialNo", "WeighingValue", true);
        }

        /// <summary>
        /// 在线库存：料桶中的原料与存量；Feedin 为该原料是否正被排程中的工单使用
        /// </summary>
        public DataTable GetMaterialStoring()
        {
            // Buckets with an empty or null part number are excluded, and a part held in several
            // buckets gives one row per bucket. EXISTS is true when any work order in state 1 or 2
            // uses the part in its formula.
            DataTable src = DbHelperMySQL.QueryTable(
                "SELECT b.PartNo AS MaterialNo, p.PartName AS MaterialName, b.BucketNo, IFNULL(b.MaterialQty, 0) AS Weight, " +
                "EXISTS (SELECT 1 FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo JOIN FormulaEntry e ON e.MFormulaGUID = f.GUID " +
                "WHERE w.OrderState IN (1, 2) AND e.MaterialNo = b.PartNo) AS Feed FROM Buckets b LEFT JOIN Parts p ON p.PartNo = b.PartNo " +
                "WHERE IFNULL(b.PartNo, '') <> '' ORDER BY b.PartNo, b.BucketNo");
            // EXISTS comes back as a number, so it is turned into the bool column Feedin and the
            // helper column Feed is dropped.
            src.Columns.Add("Feedin", typeof(bool));
            foreach (DataRow dr in src.Rows)
                dr["Feedin"] = Convert.ToInt32(dr["Feed"]) == 1;
            src.Columns.Remove("Feed");
            return src;
        }

        /// <summary>
        /// 各过程库中同一张表的查询合并（UNION ALL）
        /// </summary>
        private static DataTable QueryProcessDataBases(string table, string columns, string workOrderNo, int batch)
        {
            List<string> dbs = B_Process.ProcessDataBases(table);
            // When no process database holds the table, an always-false query returns the column
            // names with no rows.
            if (dbs.Count == 0) return DbHelperMySQL.QueryTable("SELECT " + columns + " FROM " + table + " WHERE 1 = 0");
            // Each branch also selects id and CollectTime so the merged rows can be ordered; the
            // same two parameters serve every branch.
            string sql = string.Join(" UNION ALL ", dbs.Select(db => "SELECT " + columns + ", id, CollectTime FROM `" + db + "`." + table +
                " WHERE WorkOrderNo = @WorkOrderNo AND Batch = @Batch"));
            DataTable dt = DbHelperMySQL.QueryTable("SELECT * FROM (" + sql + ") t ORDER BY CollectTime, id", P("@WorkOrderNo", workOrderNo), P("@Batch", batch));
            dt.Columns.Remove("id");
            // The sort columns are removed so callers see only the columns they asked for.
            dt.Columns.Remove("CollectTime");
            return dt;
        }

        /// <summary>
        /// 恒温混炼参数
        /// </summary>
        public DataTable GetTRS_Parameter(string workOrderNo, int batch)
        {
            // Returns the parameter rows for one batch from every half-year database, in
            // collection order.
            return QueryProcessDataBases("TRS_Parameter",
                "WorkOrderNo, Batch, LowSpeed, LowTime, HighSpeed, HighTime, IntervalTime, RotateSpeedChangeRange, C, Gn", workOrderNo, batch);
        }

        /// <summary>
        /// 恒温混炼步数据
        /// </summary>
        public DataTable GetTRS_StepData(string workOrderNo, int batch)
        {
            // Returns the step rows for one batch merged across half-year databases;
            // CurrentTemperature is listed after CurrentRotateSpeed, so report columns follow this
            // order.
            return QueryProcessDataBases("TRS_StepData",
                "WorkOrderNo, Batch, SetTime, SetTemperature, CurrentTime, CurrentRotateSpeed, CurrentTemperature, TheoreticalRotateSpeed, TheoreticalTemperature, " +
                "TheoreticalTemperatureRiseSpeed, TemperatureDeviation, TemperatureRiseSpeed, TemperatureRiseSpeedDeviation, RotateSpeedAdd, OutPutRotateSpeed", workOrderNo, batch);
        }
    }
}
