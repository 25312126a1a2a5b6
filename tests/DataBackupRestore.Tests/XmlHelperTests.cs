/*
 * Round-trips DataTables through XmlHelper's write and read, using a temporary file for each test.
 * One test checks that two rows come back in order with their values. The other checks that
 * writing an empty table over an existing file leaves none of the old rows to read back.
 */
using System.Data;
using System.IO;
using DataBackupRestore;
using Xunit;

namespace DataBackupRestore.Tests
{
    public class XmlHelperTests
    {
        [Fact]
        public void DataTableSurvivesWriteAndRead()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            var dt = new DataTable();
            dt.Columns.Add("ServerName");
            dt.Columns.Add("DBName");
            dt.Rows.Add("localhost", "AMMWS");
            dt.Rows.Add("127.0.0.2", "AMMWS20260101");

            var helper = new XmlHelper();
            helper.WriteXmlFromDataTable(dt, path, "DBLinkServers", "Server");
            DataTable back = helper.ReadXmlToDataTable(path);
            File.Delete(path);

            // Row order is checked as well as the count, so the read must keep the written order.
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("AMMWS20260101", back.Rows[1]["DBName"]);
            Assert.Equal("localhost", back.Rows[0]["ServerName"]);
        }

        [Fact]
        public void EmptyTableReplacesTheOldFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            var dt = new DataTable();
            dt.Columns.Add("ServerName");
            dt.Rows.Add("localhost");
            var helper = new XmlHelper();
            helper.WriteXmlFromDataTable(dt, path, "R", "Row");
            dt.Rows.Clear();
            // The second write must replace the file, not keep the earlier content because the
            // table has no rows.
            helper.WriteXmlFromDataTable(dt, path, "R", "Row");
            DataTable back = helper.ReadXmlToDataTable(path);
            File.Delete(path);
            // An empty file may read back as null rather than an empty table, so both are
            // accepted; the earlier row must not survive.
            Assert.True(back == null || back.Rows.Count == 0);
        }
    }
}
