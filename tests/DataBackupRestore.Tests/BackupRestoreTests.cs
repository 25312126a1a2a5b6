/*
 * Runs DBBackupRestore against a local MySQL server with the aws account. xUnit builds a new
 * instance for each test, so every test starts with a fresh one-row T_WorkOrder database, and
 * Dispose drops it and deletes the temporary backup folder. The tests cover a backup followed by
 * changes and a restore, a restore after a drop, failed backups, and loading and saving the server
 * list XML.
 */
using System;
using System.Data;
using System.IO;
using DataBackupRestore.CommClass;
using MySqlConnector;
using Xunit;

namespace DataBackupRestore.Tests
{
    public class BackupRestoreTests : IDisposable
    {
        const string Db = "AMMWS_TEST_BACKUP";
        /// <summary>
        /// Nothing here creates this folder, so Backup is expected to create it even when the dump
        /// fails; otherwise GetFiles in the failure test would throw.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly DBBackupRestore tool = new DBBackupRestore("localhost", "3306", "aws", "aws");

        public BackupRestoreTests()
        {
            // The statements are joined with semicolons into one command. The starting state is
            // one row, WO001 with F-OLD.
            Exec("DROP DATABASE IF EXISTS " + Db + "; CREATE DATABASE " + Db + "; CREATE TABLE " + Db + ".T_WorkOrder (WorkOrderNo VARCHAR(20) PRIMARY KEY, FormulaCode VARCHAR(20));" +
                 "INSERT INTO " + Db + ".T_WorkOrder VALUES ('WO001', 'F-OLD')");
        }

        public void Dispose()
        {
            Exec("DROP DATABASE IF EXISTS " + Db);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        static object Exec(string sql)
        {
            using (var conn = new MySqlConnection("Server=localhost;Uid=aws;Pwd=aws;SslMode=None"))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void BackupThenChangeThenRestoreBringsOldRowBack()
        {
            Assert.Contains(Db, tool.GetDatabases());
            string file = tool.Backup(Db, folder);
            // Both a changed row and an extra row, so the restore must replace the table's
            // contents rather than only update matching rows.
            Exec("UPDATE " + Db + ".T_WorkOrder SET FormulaCode = 'F-NEW'; INSERT INTO " + Db + ".T_WorkOrder VALUES ('WO002', 'F-2')");

            tool.Restore(Db, file);

            Assert.Equal("F-OLD", Exec("SELECT FormulaCode FROM " + Db + ".T_WorkOrder WHERE WorkOrderNo = 'WO001'"));
            Assert.Equal(1L, Exec("SELECT COUNT(*) FROM " + Db + ".T_WorkOrder"));
        }

        [Fact]
        public void RestoreRecreatesADroppedDatabase()
        {
            string file = tool.Backup(Db, folder);
            // The database no longer exists, so Restore has to create it.
            Exec("DROP DATABASE " + Db);
            tool.Restore(Db, file);
            Assert.Equal("F-OLD", Exec("SELECT FormulaCode FROM " + Db + ".T_WorkOrder"));
        }

        [Fact]
        public void FailedBackupThrowsToolErrorAndLeavesNoFile()
        {
            // Assert.Throws needs exactly the Exception type, not a subclass. The message is
            // expected to begin with the mysqldump tool's own error text.
            var ex = Assert.Throws<Exception>(() => tool.Backup("AMMWS_TEST_NO_SUCH_DB", folder));
            Assert.StartsWith("mysqldump:", ex.Message);
            // No partial dump file may remain after the failure.
            Assert.Empty(Directory.GetFiles(folder));
            // A wrong password must also make Backup throw.
            Assert.Throws<Exception>(() => new DBBackupRestore("localhost", "3306", "aws", "wrong").Backup(Db, folder));
        }

        [Fact]
        public void ServerListDefaultsToAppConfigAndIsSavedToXml()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // The path is new, so the list comes from the defaults, which are expected to carry
            // DBName AMMWS and user aws.
            DataTable dt = DBBackupRestore.LoadServers(path);
            Assert.Equal("AMMWS", dt.Rows[0]["DBName"]);
            Assert.Equal("aws", dt.Rows[0]["UserID"]);

            // A second server row is added, so it is read back at row index 1 after the save and
            // reload.
            dt.Rows.Add("localhost", "3306", "aws", "aws", "MariaDB", "AMMWS20260101");
            DBBackupRestore.SaveServers(dt, path);
            DataTable back = DBBackupRestore.LoadServers(path);
            File.Delete(path);
            Assert.Equal("AMMWS20260101", back.Rows[1]["DBName"]);
        }
    }
}
