/*
 * Deletes rows dated before a chosen day from a fixed list of production tables, both in the
 * connection's own database and in databases named after it plus eight digits, rebuilding each
 * table that lost rows and recording every count in a ClearReport. One connection serves the whole
 * run: existing schemas and tables are listed first, then each listed table is cleared in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBDataClear.CommClass.Reports;
using DBDataClear.Model;
using DBDataClear.Model.WorkOrder;
using MySqlConnector;

namespace DBDataClear.CommClass.SqlDB
{
    /// <summary>
    /// 清理主库（连接串中的库，即 AMMWS）及其半年过程库（主库名+yyyy0101/0701）中早于所选日期的生产记录
    /// </summary>
    public class DataClearDB
    {
        private readonly string connectionString;

        public DataClearDB(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public ClearReport ClearBefore(DateTime date)
        {
            ClearReport report = new ClearReport();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                conn.Open();
                string main = conn.Database;
                //库中已有的表（库名 -> 表名）
                List<KeyValuePair<string, string>> tables = new List<KeyValuePair<string, string>>();
                using (MySqlCommand cmd = new MySqlCommand("SELECT TABLE_SCHEMA, TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA LIKE @like ORDER BY TABLE_SCHEMA, TABLE_NAME", conn))
                {
                    // Underscore is a one-character LIKE wildcard, so it is escaped to match
                    // literally; the trailing % admits any suffix, narrowed below.
                    cmd.Parameters.AddWithValue("@like", main.Replace("_", "\\_") + "%");
                    using (MySqlDataReader dr = cmd.ExecuteReader())
                        while (dr.Read()) tables.Add(new KeyValuePair<string, string>(dr.GetString(0), dr.GetString(1)));
                }
                foreach (string db in tables.Select(t => t.Key).Distinct())
                {
                    // Keeps only the main database or a name exactly eight characters longer whose
                    // extra part is all digits; main plus "old" is skipped.
                    if (db != main && !(db.Length == main.Length + 8 && db.Substring(main.Length).All(char.IsDigit))) continue;
                    foreach (ClearTableModel t in ProductionTables.List)
                    {
                        // Tables missing in this database get no report row; present ones get one
                        // even when nothing is deleted.
                        if (!tables.Contains(new KeyValuePair<string, string>(db, t.TableName))) continue;
                        string name = "`" + db + "`.`" + t.TableName + "`";
                        long rows;
                        using (MySqlCommand cmd = new MySqlCommand("DELETE FROM " + name + " WHERE `" + t.DateColumn + "` < @date" + (t.Condition == null ? "" : " AND " + t.Condition), conn))
                        {
                            cmd.CommandTimeout = 0;
                            // date.Date drops the time, so rows from the chosen day itself are
                            // kept.
                            cmd.Parameters.AddWithValue("@date", date.Date);
                            rows = cmd.ExecuteNonQuery();
                        }
                        //删除后重建表，释放空间，使资料库大小（getAMMWSSize）下降
                        if (rows > 0)
                            using (MySqlCommand cmd = new MySqlCommand("OPTIMIZE TABLE " + name, conn))
                            {
                                cmd.CommandTimeout = 0;
                                cmd.ExecuteNonQuery();
                            }
                        report.Add(db, t.TableName, rows);
                    }
                }
            }
            return report;
        }
    }
}
