/*
 * Builds three MySQL databases before each test and drops them afterwards: a main database, a
 * process database named after it with a date suffix, and an unrelated database whose name also
 * starts with the main name. Every table in ProductionTables.List gets five rows: old finished,
 * old unfinished, same-day and later records. The main database lacks the last table.
 * DataClearDB.ClearBefore runs against the main database, and the tests check what is left, what
 * the ClearReport counts, and that the unrelated database is untouched. The last test runs it
 * against the program's AMMWS schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DBDataClear.CommClass.Reports;
using DBDataClear.CommClass.SqlDB;
using DBDataClear.Common.Client;
using DBDataClear.Model;
using DBDataClear.Model.WorkOrder;
using MySqlConnector;
using Xunit;

namespace DBDataClear.Tests
{
    public class DataClearTests : IDisposable
    {
        // 测试用主库及其过程库，代替 AMMWS / AMMWSyyyy0701；主库少最后一张表
        const string Main = "AMMWS_TEST_CLEAR";
        const string Process = Main + "20250701";
        const string Other = Main + "X";
        static readonly DateTime Date = new DateTime(2025, 10, 1);

        /// <summary>
        /// Because the main database lacks the last listed table, the clear must cope with a table
        /// that exists only in the process database.
        /// </summary>
        static IEnumerable<ClearTableModel> Tables(string db)
        {
            return db == Main ? ProductionTables.List.Take(ProductionTables.List.Count - 1) : ProductionTables.List;
        }

        public DataClearTests()
        {
            foreach (string db in new[] { Main, Process, Other })
            {
                // Dropping first lets a database left behind by an aborted run be rebuilt from
                // scratch.
                Exec("DROP DATABASE IF EXISTS " + db + "; CREATE DATABASE " + db);
                // Each table gets the date column named in its model and five rows. OLD has two
                // finished rows before 1 October 2025, one of them a second before midnight. RUN
                // is just as old but has OrderState 2. DAY falls exactly on the date and NEW comes
                // after it.
                foreach (ClearTableModel t in Tables(db))
                    Exec($"CREATE TABLE {db}.{t.TableName} (WorkOrderNo VARCHAR(20), {t.DateColumn} DATETIME, OrderState INT NOT NULL DEFAULT 3);" +
                         $"INSERT INTO {db}.{t.TableName} VALUES ('OLD', '2025-09-30 23:59:59', 3), ('OLD', '2024-01-01', 3), ('RUN', '2024-01-01', 2), ('DAY', '2025-10-01', 3), ('NEW', '2025-12-01', 3)");
            }
        }

        public void Dispose()
        {
            foreach (string db in new[] { Main, Process, Other }) Exec("DROP DATABASE IF EXISTS " + db);
        }

        static object Exec(string sql)
        {
            // The database is left blank so the connection opens at server level, and each
            // statement names its database itself.
            var sb = new MySqlConnectionStringBuilder(ClientConfig.ConnectionString) { Database = "" };
            using (var conn = new MySqlConnection(sb.ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                // ExecuteScalar returns the first column of the first row, or null for DDL and
                // inserts. MySQL returns COUNT as a long, hence the 5L below.
                return cmd.ExecuteScalar();
            }
        }

        static ClearReport Clear(string db, DateTime date)
        {
            var sb = new MySqlConnectionStringBuilder(ClientConfig.ConnectionString) { Database = db };
            return new DataClearDB(sb.ConnectionString).ClearBefore(date);
        }

        [Fact]
        public void ClearingRemovesRecordsBeforeTheDateAndKeepsLaterOnes()
        {
            // DAY is on the date rather than before it, so only the two OLD rows of each table are
            // expected to go.
            ClearReport report = Clear(Main, Date);

            long deleted = 0;
            foreach (string db in new[] { Main, Process })
                foreach (ClearTableModel t in Tables(db))
                {
                    // 未完成的工单（OrderState 2）及其各表的记录（过程库中的也是）留下
                    Assert.Equal("DAY,NEW,RUN", Exec($"SELECT GROUP_CONCAT(WorkOrderNo ORDER BY WorkOrderNo) FROM {db}.{t.TableName}"));
                    // Two rows for each table in both databases. With N listed tables there are
                    // 2N-1 tables, so report.Total must be 4N-2.
                    deleted += 2;
                }
            Assert.Equal(deleted, report.Total);
        }

        [Fact]
        public void OtherDatabasesAndMissingTablesAreLeftAlone()
        {
            ClearReport report = Clear(Main, Date);

            foreach (ClearTableModel t in ProductionTables.List)
                Assert.Equal(5L, Exec($"SELECT COUNT(*) FROM {Other}.{t.TableName}"));
            var cleared = report.Table.Rows.Cast<DataRow>().Select(r => r["DBName"] + "." + r["TableName"]).ToList();
            // One report row for each cleared table: N in the process database and N-1 in the main
            // one.
            Assert.Equal(2 * ProductionTables.List.Count - 1, cleared.Count);
            Assert.DoesNotContain(Other, cleared.Select(c => c.Split('.')[0]));
        }

        [Fact]
        public void EveryListedTableAndDateColumnIsInTheProgramsSchema()
        {
            // 程序的 AMMWS（Database/*.sql）：1900 年前没有记录，只检查表名与列名
            ClearReport report = Clear("AMMWS", new DateTime(1900, 1, 1));
            // Only the AMMWS rows are taken, so report rows for other databases found by the clear
            // are ignored. The names must match the list in the same order.
            var cleared = report.Table.Rows.Cast<DataRow>().Where(r => (string)r["DBName"] == "AMMWS").Select(r => (string)r["TableName"]);
            Assert.Equal(ProductionTables.List.Select(t => t.TableName), cleared);
        }
    }
}
