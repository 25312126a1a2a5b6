/*
 * Reads a work order's mixing steps and writes mixing process data into half-year databases named
 * AMMWS plus the year plus 0101 or 0701. The write methods build table names with Table, which
 * uses the current clock. Rows therefore land in the database for the moment they are written, not
 * the moment the batch started. ProcessDataBases lists which of those databases hold a given
 * table, and B_Reports uses it to read across all of them. Writes of several rows are sent as
 * lists of statement and parameter pairs to ExecuteSqlTran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.DBUtility;
using AutoScale.Model;
using AutoScale.Model.AWS;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 密炼工艺：工单工艺步骤，以及写入半年过程库（AMMWSyyyy0101 / AMMWSyyyy0701）的工艺记录与采集数据
    /// </summary>
    public class B_Process
    {
        /// <summary>
        /// Short alias for DbHelperMySQL.Param, used for every parameter in this class.
        /// </summary>
        private static MySqlParameter P(string name, object value)
        {
            return DbHelperMySQL.Param(name, value);
        }

        /// <summary>
        /// 某时刻所属的过程库：上半年 AMMWSyyyy0101，下半年 AMMWSyyyy0701
        /// </summary>
        public static string ProcessDataBaseName(DateTime time)
        {
            // Months 1 to 6 map to that year's 0101 database and months 7 to 12 to its 0701
            // database. A time in March gives AMMWS, the year, then 0101.
            return "AMMWS" + time.Year + (time.Month < 7 ? "0101" : "0701");
        }

        /// <summary>
        /// 已建的过程库中含有表 table 的库名（按时间先后）
        /// </summary>
        public static List<string> ProcessDataBases(string table)
        {
            // The pattern accepts only AMMWS, four digits, then 0101 or 0701, so other schemas are
            // ignored. The names are fixed width, so sorting them as text also sorts them by
            // half-year.
            DataTable dt = DbHelperMySQL.QueryTable(
                "SELECT table_schema FROM information_schema.tables WHERE table_schema REGEXP '^AMMWS[0-9]{4}0[17]01$' AND table_name = @Table ORDER BY table_schema",
                P("@Table", table));
            return dt.Rows.Cast<DataRow>().Select(dr => dr[0].ToString()).ToList();
        }

        private static string Table(string table)
        {
            // Backticks quote the database name; the table name is appended unquoted, so callers
            // pass only the fixed names used in this class.
            return "`" + ProcessDataBaseName(DateTime.Now) + "`." + table;
        }

        /// <summary>
        /// 工单的密炼工艺步骤（列名同 MixerProcessModel），按工单顺序与步序
        /// </summary>
        public DataSet GetWorkOrderMixerProcess(string[] workOrderNos)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            for (int i = 0; i < workOrderNos.Length; i++)
                ps.Add(P("@WO" + i, workOrderNos[i]));
            // Each work order gets its own parameter, @WO0, @WO1 and so on. With none, the list is
            // NULL, so IN (NULL) matches no row and the query still parses.
            string names = ps.Count > 0 ? string.Join(", ", ps.Select(p => p.ParameterName)) : "NULL";
            // FIELD ranks each row by the position of its order in the caller's array, so [B, A]
            // returns all of B's steps before A's, each ordered by SN then id. Each LEFT JOIN to
            // ProcessConfig reads the SN of the linked entry, and a missing entry gives 0 for
            // Type, Condition and HighLowSpeed. IsLowMixer is 1 when MixerType is LM.
            return DbHelperMySQL.Query(
                "SELECT w.WorkOrderNo, p.SN, p.StepNo, p.ConfigCode, IFNULL(a.SN, 0) AS Type, p.MixingTime, p.MixingTemp AS Temperature, p.RotateSpeed AS Speed, " +
                "p.Pressure, IFNULL(c.SN, 0) AS `Condition`, p.TurningTimes AS TippingBucketTime, p.FallingTime AS DownTime, p.RisingTime AS UpTime, " +
                "a.ConfigName AS ProcessMassage, a.WordCode, pf.ConfigCode AS DischargeScale, IFNULL(s.SN, 0) AS HighLowSpeed, p.MixerType = 'LM' AS IsLowMixer " +
                "FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo JOIN FormulaProcess p ON p.MFormulaGUID = f.GUID " +
                "LEFT JOIN ProcessConfig a ON a.id = p.ActionID LEFT JOIN ProcessConfig c ON c.id = p.ClosingConditionID " +
                "LEFT JOIN ProcessConfig pf ON pf.id = p.PlatformID LEFT JOIN ProcessConfig s ON s.id = p.HighLowSpeedID " +
                "WHERE w.WorkOrderNo IN (" + names + ") ORDER BY FIELD(w.WorkOrderNo, " + names + "), p.SN, p.id",
                ps.ToArray());
        }

        /// <summary>
        /// 工艺类型记录（每步的开始、结束等属性）；useMysql 保留调用方的参数，所有数据都在 MariaDB
        /// </summary>
        public int AddProcessTypeRecord(List<ProcessTypeRecordModel> listModels, bool useMysql)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (ProcessTypeRecordModel m in listModels)
            {
                // IFNULL stores null attribute fields as empty strings. RecordTime is the server
                // time at insert, not a time carried by the model.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO " + Table("ProcessTypeRecord") + " (WorkOrderNo, Batch, ProcessType, ProcessSN, AttributeGroup, AttributeID, AttributeName, AttributeValue, RecordTime) " +
                    "VALUES (@WorkOrderNo, @Batch, @ProcessType, @ProcessSN, IFNULL(@AttributeGroup, ''), IFNULL(@AttributeID, ''), IFNULL(@AttributeName, ''), IFNULL(@AttributeValue, ''), NOW())",
                    new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@ProcessType", m.ProcessType), P("@ProcessSN", m.ProcessSN),
                        P("@AttributeGroup", m.AttributeGroup), P("@AttributeID", m.AttributeID), P("@AttributeName", m.AttributeName), P("@AttributeValue", m.AttributeValue) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 工艺过程采集数据（温度、功率、压力…）
        /// </summary>
        public int AddProcessDataCollection(List<ProcessDataCollectionModel> listModels, bool useMysql)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (ProcessDataCollectionModel m in listModels)
            {
                // Follows the same pattern as AddProcessTypeRecord, but CollectTime uses NOW(3)
                // for millisecond precision, so samples taken within one second can still be
                // ordered.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO " + Table("ProcessDataCollection") + " (WorkOrderNo, Batch, LineID, MachineType, ProcessType, AttributeID, AttributeName, AttributeValue, CollectTime) " +
                    "VALUES (@WorkOrderNo, @Batch, @LineID, @MachineType, @ProcessType, IFNULL(@AttributeID, ''), IFNULL(@AttributeName, ''), IFNULL(@AttributeValue, ''), NOW(3))",
                    new[] { P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@LineID", m.LineID), P("@MachineType", m.MachineType), P("@ProcessType", m.ProcessType),
                        P("@AttributeID", m.AttributeID), P("@AttributeName", m.AttributeName), P("@AttributeValue", m.AttributeValue) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 批次重新开始前，删掉该工单批次在当前过程库中残留的工艺记录与采集数据
        /// </summary>
        public int DeletePossibleProcessRemains(string workOrderNo, int batch)
        {
            // Both deletes target only the current half-year database through Table, and they are
            // sent together through ExecuteSqlTran. Rows for the same batch in another half-year
            // database are not touched.
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (string table in new[] { "ProcessTypeRecord", "ProcessDataCollection" })
            {
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "DELETE FROM " + Table(table) + " WHERE WorkOrderNo = @WorkOrderNo AND Batch = @Batch",
                    new[] { P("@WorkOrderNo", workOrderNo), P("@Batch", batch) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 恒温混炼采集数据
        /// </summary>
        public int AddTRS_DataCollection(TRS_DataCollection m)
        {
            // Unlike the list writes, the time comes from the model's CurrentTime, and a single
            // insert goes through ExecuteSql.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO " + Table("TRS_DataCollection") + " (WorkOrderNo, Batch, CurrentTime, CurrentTemperature, CurrentRotateSpeed) " +
                "VALUES (@WorkOrderNo, @Batch, @CurrentTime, @CurrentTemperature, @CurrentRotateSpeed)",
                P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@CurrentTime", m.CurrentTime), P("@CurrentTemperature", m.CurrentTemperature),
                P("@CurrentRotateSpeed", m.CurrentRotateSpeed));
        }

        /// <summary>
        /// 恒温混炼步数据
        /// </summary>
        public int AddTRS_StepData(TRS_StepData m)
        {
            // The model's Index is stored in the StepIndex column; the other fields map by name.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO " + Table("TRS_StepData") + " (StepIndex, WorkOrderNo, Batch, SetTime, SetTemperature, CurrentTime, CurrentTemperature, CurrentRotateSpeed, " +
                "TheoreticalTemperature, TheoreticalRotateSpeed, TheoreticalTemperatureRiseSpeed, TemperatureDeviation, TemperatureRiseSpeed, TemperatureRiseSpeedDeviation, " +
                "RotateSpeedAdd, OutPutRotateSpeed) VALUES (@Index, @WorkOrderNo, @Batch, @SetTime, @SetTemperature, @CurrentTime, @CurrentTemperature, @CurrentRotateSpeed, " +
                "@TheoreticalTemperature, @TheoreticalRotateSpeed, @TheoreticalTemperatureRiseSpeed, @TemperatureDeviation, @TemperatureRiseSpeed, @TemperatureRiseSpeedDeviation, " +
                "@RotateSpeedAdd, @OutPutRotateSpeed)",
                P("@Index", m.Index), P("@WorkOrderNo", m.WorkOrderNo), P("@Batch", m.Batch), P("@SetTime", m.SetTime), P("@SetTemperature", m.SetTemperature),
                P("@CurrentTime", m.CurrentTime), P("@CurrentTemperature", m.CurrentTemperature), P("@CurrentRotateSpeed", m.CurrentRotateSpeed),
                P("@TheoreticalTemperature", m.TheoreticalTemperature), P("@TheoreticalRotateSpeed", m.TheoreticalRotateSpeed),
                P("@TheoreticalTemperatureRiseSpeed", m.TheoreticalTemperatureRiseSpeed), P("@TemperatureDeviation", m.TemperatureDeviation),
                P("@TemperatureRiseSpeed", m.TemperatureRiseSpeed), P("@TemperatureRiseSpeedDeviation", m.TemperatureRiseSpeedDeviation),
                P("@RotateSpeedAdd", m.RotateSpeedAdd), P("@OutPutRotateSpeed", m.OutPutRotateSpeed));
        }

        /// <summary>
        /// 恒温混炼参数（每工单批次一笔）
        /// </summary>
        public int AddTRS_Parameter(TRS_Parameter m)
        {
            // Model properties carry a TRS_ prefix that the columns drop, so TRS_LowSpeed goes
            // into LowSpeed.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO " + Table("TRS_Parameter") + " (WorkOrderNo, Batch, LowSpeed, LowTime, HighSpeed, HighTime, IntervalTime, RotateSpeedChangeRange, C, Gn) " +
                "VALUES (@WorkOrderNo, @Batch, @LowSpeed, @LowTime, @HighSpeed, @HighTime, @IntervalTime, @RotateSpeedChangeRange, @C, @Gn)",
                P("@WorkOrderNo", m.TRS_WorkOrderNo), P("@Batch", m.TRS_Batch), P("@LowSpeed", m.TRS_LowSpeed), P("@LowTime", m.TRS_LowTime),
                P("@HighSpeed", m.TRS_HighSpeed), P("@HighTime", m.TRS_HighTime), P("@IntervalTime", m.TRS_IntervalTime),
                P("@RotateSpeedChangeRange", m.TRS_RotateSpeedChangeRange), P("@C", m.TRS_C), P("@Gn", m.TRS_Gn));
        }
    }
}
