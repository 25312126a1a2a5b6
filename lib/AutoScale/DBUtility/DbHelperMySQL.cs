/*
 * Wraps MySqlConnector for the main AMMWS database. Each call opens its own connection, runs its
 * command and disposes the connection, so nothing is shared between calls. The plain methods use
 * ConnectionString, and the ...On variants take another string, e.g. one built by
 * GetConnectionString for a sibling database. Param turns null into DBNull, and ExecuteSqlTran
 * alone runs several statements under one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.Common;
using MySqlConnector;

namespace AutoScale.DBUtility
{
    /// <summary>
    /// MariaDB 数据访问：连接 App.config 中的 "AMMWS"，语句的值一律用 MySqlParameter 传入
    /// </summary>
    public static class DbHelperMySQL
    {
        /// <summary>
        /// 主库 AMMWS 的连接字符串
        /// </summary>
        public static string ConnectionString
        {
            // Read from App.config each time the property is used.
            get { return ConfigHelper.GetConnectionString("AMMWS"); }
        }

        /// <summary>
        /// 同一服务器上另一个库（如半年过程库 AMMWSyyyy0101）的连接字符串；database 为空时不指定库
        /// </summary>
        public static string GetConnectionString(string database)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(ConnectionString);
            // Only the database name changes; server, user and the other settings stay those of
            // AMMWS. A null name leaves the connection with no default database.
            builder.Database = database ?? string.Empty;
            return builder.ConnectionString;
        }

        public static MySqlParameter Param(string name, object value)
        {
            // A null value becomes DBNull so it is sent as SQL NULL.
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// 测试连接，失败时抛出异常
        /// </summary>
        public static void TestConnection()
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
            }
        }

        public static int ExecuteSql(string sql, params MySqlParameter[] cmdParms)
        {
            return ExecuteSqlOn(ConnectionString, sql, cmdParms);
        }

        public static int ExecuteSqlOn(string connectionString, string sql, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                AddParameters(cmd, cmdParms);
                conn.Open();
                // Returns the number of rows affected that the server reports.
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中依次执行多条语句，任一条失败则全部回滚
        /// </summary>
        public static int ExecuteSqlTran(List<KeyValuePair<string, MySqlParameter[]>> sqlList)
        {
            int rows = 0;
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                conn.Open();
                using (MySqlTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        // Statements run in list order on one connection and one transaction, and
                        // their affected-row counts are added up.
                        foreach (KeyValuePair<string, MySqlParameter[]> item in sqlList)
                        {
                            using (MySqlCommand cmd = new MySqlCommand(item.Key, conn, tran))
                            {
                                AddParameters(cmd, item.Value);
                                rows += cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                    }
                    catch
                    {
                        // After the rollback, none of the statements' changes remain, and the
                        // original exception reaches the caller.
                        tran.Rollback();
                        throw;
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// 返回第一行第一列，没有结果时返回 null
        /// </summary>
        public static object GetSingle(string sql, params MySqlParameter[] cmdParms)
        {
            return GetSingleOn(ConnectionString, sql, cmdParms);
        }

        public static object GetSingleOn(string connectionString, string sql, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                AddParameters(cmd, cmdParms);
                conn.Open();
                object obj = cmd.ExecuteScalar();
                // No row and a NULL value both come back as null, so callers cannot tell them
                // apart.
                return (obj == null || obj == DBNull.Value) ? null : obj;
            }
        }

        public static bool Exists(string sql, params MySqlParameter[] cmdParms)
        {
            object obj = GetSingle(sql, cmdParms);
            // True only when the first value is a number above 0, e.g. a COUNT(*) of 3. A NULL or
            // missing result gives false.
            return obj != null && Convert.ToInt64(obj) > 0;
        }

        /// <summary>
        /// 查询，多条语句时每条结果为一个 DataTable
        /// </summary>
        public static DataSet Query(string sql, params MySqlParameter[] cmdParms)
        {
            return QueryOn(ConnectionString, sql, cmdParms);
        }

        public static DataSet QueryOn(string connectionString, string sql, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
            {
                AddParameters(cmd, cmdParms);
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself; each statement in the SQL adds its
                // own table.
                da.Fill(ds);
                return ds;
            }
        }

        public static DataTable QueryTable(string sql, params MySqlParameter[] cmdParms)
        {
            DataSet ds = Query(sql, cmdParms);
            // Only the first result set is kept. Without one, an empty table with no columns is
            // returned.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        private static void AddParameters(MySqlCommand cmd, MySqlParameter[] cmdParms)
        {
            // A null array means the command has no parameters.
            if (cmdParms == null) return;
            foreach (MySqlParameter parm in cmdParms)
            {
                cmd.Parameters.Add(parm);
            }
        }
    }
}
