/*
 * Builds report tables of production per day or per hour and of each material's share of use.
 * Daily and hourly totals both go through Crop. Crop groups WorkOrderCompletion by a MySQL date
 * format and, when asked, fills the gaps by stepping a DateTime with a matching .NET format, so
 * both texts must match to work as dictionary keys. Material use sums WeighingRecord by material.
 * Input dates are strings read with DateTime.Parse, so they must be in a form the current culture
 * accepts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.DBUtility;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 数据分析：日产量、时产量（完成批次的批重合计）与原料用量占比（称量记录）
    /// </summary>
    public class B_Rpt_DataAnalyse
    {
        /// <summary>
        /// 每日产量（Date, Weight），区间含结束日；showZero 时没有产量的日子也列出（0）
        /// </summary>
        public DataTable GetDayCrop(string startTime, string finishTime, bool showZero)
        {
            // Only the date part is used, and the end is moved to the next midnight so the whole
            // finish day is included, e.g. the same start and finish day covers [day, day+1).
            DateTime start = DateTime.Parse(startTime).Date, finish = DateTime.Parse(finishTime).Date;
            return Crop("%Y-%m-%d", start, finish.AddDays(1), showZero, d => d.AddDays(1), "yyyy-MM-dd");
        }

        /// <summary>
        /// 每小时产量（Date 为 yyyy-MM-dd HH:00, Weight）
        /// </summary>
        public DataTable GetHourCrop(string startTime, string finishTime, bool showZero)
        {
            DateTime start = DateTime.Parse(startTime), finish = DateTime.Parse(finishTime);
            // The start is cut down to its whole hour, while the finish is kept as given and is
            // exclusive, so an hour starting at or after the finish is not listed.
            start = start.Date.AddHours(start.Hour);
            return Crop("%Y-%m-%d %H:00", start, finish, showZero, d => d.AddHours(1), "yyyy-MM-dd HH:00");
        }

        private static DataTable Crop(string dbFormat, DateTime from, DateTime to, bool showZero, Func<DateTime, DateTime> next, string netFormat)
        {
            DataTable src = DbHelperMySQL.QueryTable(
                "SELECT DATE_FORMAT(CompletionTime, @Format) AS Date, SUM(BatchWeight) AS Weight FROM WorkOrderCompletion " +
                "WHERE CompletionTime >= @From AND CompletionTime < @To GROUP BY DATE_FORMAT(CompletionTime, @Format) ORDER BY Date",
                DbHelperMySQL.Param("@Format", dbFormat), DbHelperMySQL.Param("@From", from), DbHelperMySQL.Param("@To", to));
            // GROUP BY makes each Date text unique, so ToDictionary never meets a duplicate key.
            Dictionary<string, decimal> weights = src.Rows.Cast<DataRow>().ToDictionary(dr => dr["Date"].ToString(), dr => Convert.ToDecimal(dr["Weight"]));

            DataTable dt = new DataTable();
            dt.Columns.Add("Date", typeof(string));
            dt.Columns.Add("Weight", typeof(decimal));
            if (showZero)
            {
                // Each step is formatted with netFormat. Only when that text equals what dbFormat
                // produced in SQL does the step find its total; otherwise it gets 0.
                for (DateTime d = from; d < to; d = next(d))
                {
                    decimal w;
                    dt.Rows.Add(d.ToString(netFormat), weights.TryGetValue(d.ToString(netFormat), out w) ? w : 0m);
                }
            }
            else
            {
                foreach (KeyValuePair<string, decimal> kv in weights)
                    dt.Rows.Add(kv.Key, kv.Value);
            }
            return dt;
        }

        /// <summary>
        /// 原料用量（MaterialNo, Weight, Percent），区间含结束日，按用量由大到小；Percent 如 "12.50%"
        /// </summary>
        public DataTable GetMaterialUseAnalyse(string startTime, string finishTime, bool showZero)
        {
            DataTable src = DbHelperMySQL.QueryTable(
                "SELECT MaterialNo, SUM(WeighingValue) AS Weight FROM WeighingRecord WHERE WeighTime >= @From AND WeighTime < @To " +
                "GROUP BY MaterialNo ORDER BY Weight DESC",
                DbHelperMySQL.Param("@From", DateTime.Parse(startTime)), DbHelperMySQL.Param("@To", DateTime.Parse(finishTime).AddDays(1)));
            decimal sum = src.Rows.Cast<DataRow>().Sum(dr => Convert.ToDecimal(dr["Weight"]));

            DataTable dt = new DataTable();
            dt.Columns.Add("MaterialNo", typeof(string));
            dt.Columns.Add("Weight", typeof(decimal));
            dt.Columns.Add("Percent", typeof(string));
            foreach (DataRow dr in src.Rows)
            {
                decimal w = Convert.ToDecimal(dr["Weight"]);
                // Only materials that appear in the records with a zero sum can be dropped here.
                // Materials with no records are never listed.
                if (w == 0 && !showZero) continue;
                // The share has two decimals, e.g. 25 out of a total of 200 gives 12.50%. When the
                // total is 0, every row shows 0.00%.
                dt.Rows.Add(dr["MaterialNo"].ToString(), w, sum == 0 ? "0.00%" : (w * 100 / sum).ToString("0.00") + "%");
            }
            return dt;
        }
    }
}
