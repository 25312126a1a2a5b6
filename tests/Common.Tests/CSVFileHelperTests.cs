using System.Data;
using System.IO;
using Common;
using Xunit;

namespace Common.Tests
{
    public class CSVFileHelperTests
    {
        [Fact]
        public void ExportedReportIsHeadedAsOnScreenAndReadsBack()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("WorkOrderNo");
            dt.Columns.Add("FormulaName");
            // the report forms set each caption to the header shown on screen
            dt.Columns["WorkOrderNo"].Caption = "工单编号";
            dt.Rows.Add("WO001", "配方 A, \"新\"");
            dt.Rows.Add("WO002", "B");
            // the forms write to WorkOrderCompletionPath\Export\..., a folder that may not exist yet
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Export", "report.csv");

            new CSVFileHelper().SaveCSV_EncodingDefault(dt, path);
            DataTable back = new CSVFileHelper().OpenCSV(path);

            Assert.Equal("工单编号", back.Columns[0].ColumnName);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("配方 A, \"新\"", back.Rows[0]["FormulaName"]);
            Assert.Equal("WO002", back.Rows[1]["工单编号"]);
        }
    }
}
