/*
 * Writes and reads the OperationLog table. AddOperationLogs expands one header plus a list of
 * field changes into one insert per field, sent together through ExecuteSqlTran. GetOperationLog
 * reads a time range back and replaces stored word codes with text in the current language from
 * MultiLanguage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.Common;
using AutoScale.DBUtility;
using AutoScale.Model;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class B_OperationLog
    {
        /// <summary>
        /// 保存一次操作：header 给出操作者、窗体、类型、内容和时间，listOper 为各字段的旧值与新值；没有字段时只记一行
        /// </summary>
        public int AddOperationLogs(List<OperationLog> listOper, OperationLog header)
        {
            const string sql = "INSERT INTO OperationLog (OperatingForm, OperatingType, OperatingContent, Field, OldValue, NewValue, Operator, OperatingTime) " +
                "VALUES (@OperatingForm, @OperatingType, @OperatingContent, @Field, @OldValue, @NewValue, @Operator, @OperatingTime)";
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // With a null or empty list a single new OperationLog is used, so the operation still
            // yields one row, with Field stored as an empty string.
            List<OperationLog> details = listOper != null && listOper.Count > 0 ? listOper : new List<OperationLog> { new OperationLog() };
            foreach (OperationLog item in details)
            {
                // Header values repeat on every row and only Field, OldValve and NewValue vary.
                // For example, three changed fields give three rows with the same form, time and
                // operator.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(sql, new[] {
                    DbHelperMySQL.Param("@OperatingForm", header.OperatingForm), DbHelperMySQL.Param("@OperatingType", header.OperatingType),
                    DbHelperMySQL.Param("@OperatingContent", header.OperatingContent), DbHelperMySQL.Param("@Field", item.Field ?? string.Empty),
                    DbHelperMySQL.Param("@OldValue", item.OldValve), DbHelperMySQL.Param("@NewValue", item.NewValue),
                    DbHelperMySQL.Param("@Operator", header.Operator), DbHelperMySQL.Param("@OperatingTime", header.OperatingTime) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 时间段内的操作日志；窗体、类型、内容和字段记的是词条码（如 W0202），给出其当前语言的文字（没有该词条时原样）
        /// </summary>
        public DataTable GetOperationLog(DateTime dtFrom, DateTime dtTo)
        {
            // For column c, builds a correlated lookup of ControlText among entries with an empty
            // FormName in the chosen language, falling back to the raw column value. LIMIT 1 picks
            // one match when there are several. c is pasted into the SQL text, so only the fixed
            // column names below are passed in.
            Func<string, string> text = c => "IFNULL((SELECT m.ControlText FROM MultiLanguage m WHERE m.FormName = '' AND m.LanguageCode = @Language " +
                "AND m.ControlName = o." + c + " LIMIT 1), o." + c + ") AS " + c;
            return DbHelperMySQL.QueryTable(
                "SELECT " + text("OperatingForm") + ", " + text("OperatingType") + ", " + text("OperatingContent") + ", " + text("Field") +
                ", OldValue, NewValue, Operator, OperatingTime FROM OperationLog o WHERE OperatingTime BETWEEN @From AND @To ORDER BY OperatingTime, id",
                DbHelperMySQL.Param("@From", dtFrom), DbHelperMySQL.Param("@To", dtTo),
                DbHelperMySQL.Param("@Language", global::Common.Mtd.Language ?? ConfigHelper.GetAppSetting("Language", "zh-CN")));
        }
    }
}
