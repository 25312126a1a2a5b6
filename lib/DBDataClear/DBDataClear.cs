/*
 * A Windows form that deletes production history older than a chosen cutoff date. After a Yes
 * answer to a confirmation box, it calls DataClearDB.ClearBefore and shows the returned report in
 * the grid, with localized column headers and the total in lblMsg.
 */
using System;
using System.Windows.Forms;
using DBDataClear.CommClass.Reports;
using DBDataClear.CommClass.SqlDB;
using DBDataClear.Common;
using DBDataClear.Common.Client;

namespace DBDataClear
{
    /// <summary>
    /// 历史数据清理：删除所选日期之前的生产记录
    /// </summary>
    public partial class DBDataClear : Form
    {
        private readonly ClearLang lang;

        public DBDataClear(string language)
        {
            InitializeComponent();
            lang = new ClearLang(language);
            Text = lang["Title"];
            lblDate.Text = lang["Date"];
            btnClear.Text = lang["Clear"];
            // The cutoff starts at six months before today's date.
            dtpDate.Value = DateTime.Today.AddMonths(-6);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(string.Format(lang["Ask"], dtpDate.Value.ToString("yyyy-MM-dd")), lang["Title"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                // ClearBefore runs on the UI thread, so the form blocks until it returns; the wait
                // cursor covers that time.
                ClearReport report = new DataClearDB(ClientConfig.ConnectionString).ClearBefore(dtpDate.Value);
                dgvReport.DataSource = report.Table;
                // Each header is looked up by the column's Name, so the language table needs a key
                // for every column in the report table.
                foreach (DataGridViewColumn c in dgvReport.Columns) c.HeaderText = lang[c.Name];
                lblMsg.Text = string.Format(lang["Done"], report.Total);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // This runs on success and on failure, so the cursor is never left as the wait
                // cursor.
                Cursor = Cursors.Default;
            }
        }
    }
}
