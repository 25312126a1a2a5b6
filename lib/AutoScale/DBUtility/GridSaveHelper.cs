/*
 * Turns the row states of an edited DataTable into DELETE, UPDATE and INSERT statements. They all
 * run in one transaction through DbHelperMySQL.ExecuteSqlTran, so either every change is saved or
 * none is. The grid decides which columns may be written. information_schema decides which of
 * those exist in the table and whether time-stamp columns are filled. Names are quoted with
 * backticks and values go in as parameters. Row states in dt are left as they are.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;

namespace AutoScale.DBUtility
{
    /// <summary>
    /// 把表格中编辑过的 DataTable 写回数据库
    /// </summary>
    public static class GridSaveHelper
    {
        /// <summary>
        /// dt 中新增、修改、删除的行写回 tableName（以 keyColumn 为主键）。
        /// 写入的列为 dgv 中绑定了 DataPropertyName、不是只读、且表中存在的列；fixedValues 为新增行另外要写入的值，新增行中的空值取表的默认值。
        /// 表中有 UpdateTime 或 EditTime 列时写入当前时间，新增行还写入 CreateTime（表中有该列且未给值时）。返回影响的行数。
        /// </summary>
        public static int Save(string tableName, string keyColumn, DataTable dt, DataGridView dgv, IDictionary<string, object> fixedValues = null)
        {
            // 当前行还在编辑中（改过值、未离开该行）时先结束编辑，行状态才变为已修改；表格末尾的空白新行不结束，以免存成空行
            if (dgv.CurrentRow != null && !dgv.CurrentRow.IsNewRow) dgv.BindingContext[dgv.DataSource, dgv.DataMember].EndCurrentEdit();
            // Names are compared without regard to case, so grid names match the table whatever
            // case it uses.
            HashSet<string> tableColumns = GetTableColumns(tableName);
            List<string> columns = new List<string>();
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                string name = col.DataPropertyName;
                // Unbound columns, read-only columns and columns missing from dt are never
                // written.
                if (string.IsNullOrEmpty(name) || col.ReadOnly || !dt.Columns.Contains(name)) continue;
                // The key is left out of every SET and column list. An added row therefore gets
                // its key only from fixedValues or from the table itself.
                if (string.Equals(name, keyColumn, StringComparison.OrdinalIgnoreCase)) continue;
                // Drops names the table does not have, and a second grid column bound to the same
                // field.
                if (!tableColumns.Contains(name) || columns.Contains(name, StringComparer.OrdinalIgnoreCase)) continue;
                columns.Add(name);
            }
            // UpdateTime wins when both exist; EditTime is used only when there is no UpdateTime.
            string timeColumn = tableColumns.Contains("UpdateTime") ? "UpdateTime" : tableColumns.Contains("EditTime") ? "EditTime" : null;

            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (DataRow dr in dt.Rows)
            {
                List<MySqlParameter> ps = new List<MySqlParameter>();
                // Unchanged and detached rows produce no statement.
                switch (dr.RowState)
                {
                    case DataRowState.Deleted:
                        list.Add(new KeyValuePair<string, MySqlParameter[]>(
                            string.Format("DELETE FROM {0} WHERE {1} = @key", Quote(tableName), Quote(keyColumn)),
                            new[] { DbHelperMySQL.Param("@key", dr[keyColumn, DataRowVersion.Original]) }));
                        break;
                    case DataRowState.Modified:
                        List<string> sets = new List<string>();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Parameters are numbered by column position, e.g. two columns give
                            // @p0 and @p1. Every writable column is set, whether it changed or
                            // not.
                            sets.Add(Quote(columns[i]) + " = @p" + i);
                            ps.Add(DbHelperMySQL.Param("@p" + i, dr[columns[i]]));
                        }
                        if (timeColumn != null) sets.Add(Quote(timeColumn) + " = NOW()");
                        // With no writable columns and no time column, the row produces no
                        // statement.
                        if (sets.Count == 0) break;
                        // The row is matched by the current value of its key column.
                        ps.Add(DbHelperMySQL.Param("@key", dr[keyColumn]));
                        list.Add(new KeyValuePair<string, MySqlParameter[]>(
                            string.Format("UPDATE {0} SET {1} WHERE {2} = @key", Quote(tableName), string.Join(", ", sets), Quote(keyColumn)), ps.ToArray()));
                        break;
                    case DataRowState.Added:
                        List<string> names = new List<string>();
                        List<string> values = new List<string>();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Null cells are left out so the table's default applies. Numbering
                            // keeps gaps, e.g. @p0 and @p2 when the middle column is null.
                            if (dr[columns[i]] == DBNull.Value) continue;
                            names.Add(Quote(columns[i]));
                            values.Add("@p" + i);
                            ps.Add(DbHelperMySQL.Param("@p" + i, dr[columns[i]]));
                        }
                        if (fixedValues != null)
                        {
                            int n = 0;
                            foreach (KeyValuePair<string, object> kv in fixedValues)
                            {
                                // fixedValues only fill columns the grid does not write. A grid
                                // column wins even when its null value was skipped above.
                                if (columns.Contains(kv.Key, StringComparer.OrdinalIgnoreCase)) continue;
                                names.Add(Quote(kv.Key));
                                // The separate @f prefix keeps these names apart from the @p
                                // parameters.
                                values.Add("@f" + n);
                                ps.Add(DbHelperMySQL.Param("@f" + n, kv.Value));
                                n++;
                            }
                        }
                        if (timeColumn != null) { names.Add(Quote(timeColumn)); values.Add("NOW()"); }
                        // CreateTime is added only when nothing earlier has named it, e.g. when
                        // fixedValues does not already give it.
                        if (tableColumns.Contains("CreateTime") && !names.Contains(Quote("CreateTime"), StringComparer.OrdinalIgnoreCase)) { names.Add(Quote("CreateTime")); values.Add("NOW()"); }
                        list.Add(new KeyValuePair<string, MySqlParameter[]>(
                            string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Quote(tableName), string.Join(", ", names), string.Join(", ", values)), ps.ToArray()));
                        break;
                }
            }
            // When no row produced a statement, no transaction is started and 0 is returned.
            return list.Count == 0 ? 0 : DbHelperMySQL.ExecuteSqlTran(list);
        }

        private static HashSet<string> GetTableColumns(string tableName)
        {
            DataTable dt = DbHelperMySQL.QueryTable("SELECT column_name FROM information_schema.columns WHERE table_schema = DATABASE() AND table_name = @table",
                DbHelperMySQL.Param("@table", tableName));
            HashSet<string> set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Column 0 is column_name, and the set ignores case.
            foreach (DataRow dr in dt.Rows) set.Add(dr[0].ToString());
            return set;
        }

        private static string Quote(string name)
        {
            // Backticks inside the name are doubled so the name stays one quoted identifier.
            return "`" + name.Replace("`", "``") + "`";
        }
    }
}
