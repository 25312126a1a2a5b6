/*
 * Reads process data for one work order batch from every process database that
 * B_Process.ProcessDataBases returns for a table. The databases are joined with UNION ALL in a
 * single query on the main connection. Curve points are numbered and timed relative to the first
 * sample. The batch arrives as text and goes through int.Parse, so a non-numeric batch throws
 * before any query runs.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.DBUtility;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 批次曲线：从各半年过程库的工艺采集数据（ProcessDataCollection）取某工单批次某属性的曲线
    /// </summary>
    public class B_Rpt_DataCollection
    {
        /// <summary>
        /// 曲线点：ValueIndex（从 0 起）、XValues（距第一点的秒数）、YValues（采集值）、XTimes（采集时间）；
        /// attributeID 如 Pressure、Speed、Temperature、Power、Current。useMysql 保留调用方的参数，所有数据都在 MariaDB
        /// </summary>
        public DataTable GetCurveValues(string attributeID, string workOrderNo, string batch, bool useMysql)
        {
            List<string> dbs = B_Process.ProcessDataBases("ProcessDataCollection");
            DataTable dt = new DataTable();
            dt.Columns.Add("ValueIndex", typeof(int));
            dt.Columns.Add("XValues", typeof(int));
            dt.Columns.Add("YValues", typeof(decimal));
            dt.Columns.Add("XTimes", typeof(string));
            // With no process databases, the result is an empty table that already has its
            // columns.
            if (dbs.Count == 0) return dt;
            // Database names go into the SQL inside backticks; only the filter values are passed
            // as parameters.
            string sql = string.Join(" UNION ALL ", dbs.Select(db => "SELECT CollectTime, id, AttributeValue FROM `" + db +
                "`.ProcessDataCollection WHERE AttributeID = @AttributeID AND WorkOrderNo = @WorkOrderNo AND Batch = @Batch"));
            // Sorting by CollectTime and then id keeps samples with equal times in insert order.
            DataTable src = DbHelperMySQL.QueryTable("SELECT * FROM (" + sql + ") t ORDER BY CollectTime, id",
                DbHelperMySQL.Param("@AttributeID", attributeID), DbHelperMySQL.Param("@WorkOrderNo", workOrderNo), DbHelperMySQL.Param("@Batch", int.Parse(batch)));
            for (int i = 0; i < src.Rows.Count; i++)
            {
                System.DateTime time = (System.DateTime)src.Rows[i]["CollectTime"];
                decimal y;
                // A value that is not a number becomes 0.
                decimal.TryParse(src.Rows[i]["AttributeValue"].ToString(), out y);
                // X is whole seconds since the first point, truncated, e.g. a sample 2.7 s after
                // the first gets 2.
                dt.Rows.Add(i, (int)(time - (System.DateTime)src.Rows[0]["CollectTime"]).TotalSeconds, y, time.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return dt;
        }

        /// <summary>
        /// 恒温混炼设定的恒温时间（秒，第一行第一列）：该工单批次恒温混炼步数据的设定时间
        /// </summary>
        public DataTable GetConstantTemperatureSettingTime(string workOrderNo, string batch)
        {
            List<string> dbs = B_Process.ProcessDataBases("TRS_StepData");
            if (dbs.Count == 0) return new DataTable();
            string sql = string.Join(" UNION ALL ", dbs.Select(db => "SELECT SetTime FROM `" + db + "`.TRS_StepData WHERE WorkOrderNo = @WorkOrderNo AND Batch = @Batch"));
            // Returns the largest SetTime across all databases. HAVING COUNT(*) > 0 gives no row
            // when nothing matches, instead of one row holding NULL.
            return DbHelperMySQL.QueryTable("SELECT MAX(SetTime) AS SetTime FROM (" + sql + ") t HAVING COUNT(*) > 0",
                DbHelperMySQL.Param("@WorkOrderNo", workOrderNo), DbHelperMySQL.Param("@Batch", int.Parse(batch)));
        }

        /// <summary>
        /// 两个工单的配方编号与名称（WorkOrderNo, FormulaCode, FormulaName）
        /// </summary>
        public DataTable GetFormulaNoByWorkOrderNo(string workOrderNo1, string workOrderNo2)
        {
            // LEFT JOIN keeps a work order without a matching formula, with a null FormulaName. A
            // work order number that is not found gives no row, so the result can have fewer than
            // two rows.
            return DbHelperMySQL.QueryTable(
                "SELECT w.WorkOrderNo, w.ProductNo AS FormulaCode, f.FormulaName FROM WorkOrder w LEFT JOIN Formula f ON f.FormulaCode = w.ProductNo " +
                "WHERE w.WorkOrderNo IN (@WO1, @WO2)", DbHelperMySQL.Param("@WO1", workOrderNo1), DbHelperMySQL.Param("@WO2", workOrderNo2));
        }
    }
}
