/*
 * Holds three separate helpers. One copies the marked table structures into a new process
 * database, and one stamps a change time in SysConfig; both go through DbHelperMySQL on the main
 * database. The third turns a DataGridView into a DataTable of strings and uses no database.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.DBUtility;

namespace AutoScale.BLL
{
    /// <summary>
    /// 公用：半年过程库、基础资料变更标记、表格转 DataTable
    /// </summary>
    public class B_Common
    {
        /// <summary>
        /// 建立过程库（如 AMMWS20260701）：主库中表注释为 ProcessDataBase 的表按原结构建到新库中
        /// </summary>
        public bool CreateProcessDataBase(string dbName)
        {
            try
            {
                // Backticks inside the name are doubled so it stays one quoted identifier, e.g.
                // a`b becomes `a``b`.
                string db = "`" + dbName.Replace("`", "``") + "`";
                DbHelperMySQL.ExecuteSql("CREATE DATABASE IF NOT EXISTS " + db + " CHARACTER SET utf8mb4");
                DataTable dt = DbHelperMySQL.QueryTable(
                    "SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE() AND table_comment = 'ProcessDataBase'");
                foreach (DataRow dr in dt.Rows)
                {
                    string table = "`" + dr[0].ToString().Replace("`", "``") + "`";
                    // CREATE TABLE ... LIKE copies columns and indexes but no rows. IF NOT EXISTS
                    // lets the call be repeated for a database that already has some of the
                    // tables.
                    DbHelperMySQL.ExecuteSql("CREATE TABLE IF NOT EXISTS " + db + "." + table + " LIKE " + table);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false. Tables created before the failure
                // stay in place.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.DataBase);
                return false;
            }
        }

        /// <summary>
        /// 记录基础资料（物料、料桶）已修改的时间，供其它工作站判断是否需要重新载入
        /// </summary>
        public int UpdateBasicDataChange()
        {
            // When the insert collides on a unique key, the existing row's ConfigValue and
            // UpdateTime are overwritten instead, so repeated calls keep one row holding the
            // latest time text.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO SysConfig (ConfigKey, ConfigValue, UpdateTime) VALUES ('BasicDataChange', DATE_FORMAT(NOW(), '%Y-%m-%d %H:%i:%s'), NOW()) " +
                "ON DUPLICATE KEY UPDATE ConfigValue = VALUES(ConfigValue), UpdateTime = NOW()");
        }

        /// <summary>
        /// 把表格当前显示的内容转成 DataTable：列名为表格列的 Name，值为单元格的值
        /// </summary>
        public DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                dt.Columns.Add(col.Name);
            }
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // The blank placeholder row at the end of the grid is not copied.
                if (row.IsNewRow) continue;
                DataRow dr = dt.NewRow();
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    object value = row.Cells[col.Index].Value;
                    // Every non-null cell is stored as text and a null cell becomes DBNull, so
                    // numbers and dates lose their type in the result.
                    dr[col.Name] = value == null ? (object)DBNull.Value : value.ToString();
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
