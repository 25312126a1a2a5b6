/*
 * Collects rows deleted per database and table in a DataTable of DBName, TableName and Rows, with
 * a running Total.
 */
using System.Data;

namespace DBDataClear.CommClass.Reports
{
    /// <summary>
    /// 清理结果：每个库、每张表删除的行数
    /// </summary>
    public class ClearReport
    {
        public DataTable Table { get; } = new DataTable("ClearReport");
        public long Total { get; private set; }

        public ClearReport()
        {
            Table.Columns.Add("DBName", typeof(string));
            Table.Columns.Add("TableName", typeof(string));
            Table.Columns.Add("Rows", typeof(long));
        }

        public void Add(string dbName, string tableName, long rows)
        {
            Table.Rows.Add(dbName, tableName, rows);
            // Total only grows through Add; rows removed from Table directly leave it unchanged.
            Total += rows;
        }
    }
}
