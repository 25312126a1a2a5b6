/*
 * A Windows form that shows the server and database list in a grid and runs list, save, backup and
 * restore on the selected row. Load fills the grid from DBLinkServers.xml beside the executable.
 * Each action reads the current row through CurrentRow, builds a DBBackupRestore from it with
 * Tool, and reports errors in a message box. The table dtDBLinkServers is shared by all handlers
 * and only reaches the file when Save is clicked.
 */
namespace DataBackupRestore
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using DataBackupRestore.CommClass;
    using DataBackupRestore.Common;

    /// <summary>
    /// 数据备份与还原：服务器与数据库列表存于 DBLinkServers.xml
    /// </summary>
    public partial class PCDataBackRestore : Form
    {
        private readonly LangText lang;
        private readonly string xmlFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBLinkServers.xml");
        private DataTable dtDBLinkServers;

        /// <summary>
        /// The parameterless constructor shows Chinese text.
        /// </summary>
        public PCDataBackRestore() : this("zh-CN")
        {
        }

        public PCDataBackRestore(string language)
        {
            InitializeComponent();
            lang = new LangText(language);
        }

        private void PCDataBackRestore_Load(object sender, EventArgs e)
        {
            Text = lang["Title"];
            lblBackupPath.Text = lang["BackupPath"];
            btnListDB.Text = lang["ListDB"];
            btnSave.Text = lang["Save"];
            btnBackup.Text = lang["Backup"];
            btnRestore.Text = lang["Restore"];
            txtBackupPath.Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup");
            try
            {
                dtDBLinkServers = DBBackupRestore.LoadServers(xmlFilePath);
                dgvServers.DataSource = dtDBLinkServers;
                // Headers are looked up by column name, so a file with a column not in the
                // language table throws here and the error is shown in the message box.
                foreach (DataGridViewColumn c in dgvServers.Columns) c.HeaderText = lang[c.Name];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private DataRow CurrentRow()
        {
            // When nothing is selected or DBName is empty, the user is prompted and null is
            // returned, so every caller checks for null and stops.
            DataRowView drv = dgvServers.CurrentRow == null ? null : dgvServers.CurrentRow.DataBoundItem as DataRowView;
            if (drv == null || drv["DBName"].ToString() == "")
            {
                MessageBox.Show(lang["SelectRow"]);
                return null;
            }
            return drv.Row;
        }

        private static DBBackupRestore Tool(DataRow r)
        {
            // Only the connection columns are used; the callers pass ServiceName and DBName
            // separately.
            return new DBBackupRestore(r["ServerName"].ToString(), r["Port"].ToString(), r["UserID"].ToString(), r["Password"].ToString());
        }

        //显示当前行的数据库服务状态
        private void dgvServers_SelectionChanged(object sender, EventArgs e)
        {
            DataRowView drv = dgvServers.CurrentRow == null ? null : dgvServers.CurrentRow.DataBoundItem as DataRowView;
            if (drv == null) return;
            string name = drv["ServiceName"].ToString();
            // This only reports the state of the Windows service on this machine; the row's server
            // is not contacted.
            string state = !WindowsServiceHelper.ISWindowsServiceInstalled(name) ? lang["NotInstalled"] : WindowsServiceHelper.ISStart(name) ? lang["Started"] : lang["Stopped"];
            lblService.Text = string.Format(lang["Service"], name, state);
        }

        //把服务器上还没列出的 AMMWS% 数据库加入列表
        private void btnListDB_Click(object sender, EventArgs e)
        {
            DataRow r = CurrentRow();
            if (r == null) return;
            try
            {
                foreach (string db in Tool(r).GetDatabases())
                {
                    // Duplicates are matched on ServerName and DBName only. Quotes in the server
                    // name are doubled to fit the filter syntax.
                    if (dtDBLinkServers.Select(string.Format("ServerName='{0}' AND DBName='{1}'", r["ServerName"].ToString().Replace("'", "''"), db)).Length > 0) continue;
                    DataRow n = dtDBLinkServers.NewRow();
                    // The new row copies every field of the selected row, so it inherits that
                    // row's port, user, password and service name; only DBName is replaced. The
                    // added rows live only in memory until Save.
                    n.ItemArray = r.ItemArray;
                    n["DBName"] = db;
                    dtDBLinkServers.Rows.Add(n);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits any cell still being edited so its value is in the table before the file
                // is written.
                dgvServers.EndEdit();
                DBBackupRestore.SaveServers(dtDBLinkServers, xmlFilePath);
                lblMsg.Text = lang["Saved"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = txtBackupPath.Text;
                if (fbd.ShowDialog() == DialogResult.OK) txtBackupPath.Text = fbd.SelectedPath;
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            DataRow r = CurrentRow();
            if (r == null) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                // The row's service is started on this machine, if it is installed and stopped,
                // before the dump runs.
                DBBackupRestore.StartDBService(r["ServiceName"].ToString());
                string file = Tool(r).Backup(r["DBName"].ToString(), txtBackupPath.Text);
                lblMsg.Text = string.Format(lang["BackupDone"], r["DBName"], file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            DataRow r = CurrentRow();
            if (r == null) return;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.InitialDirectory = txtBackupPath.Text;
                ofd.Filter = "*.sql|*.sql";
                // Cancelling the file dialog or answering No to the overwrite prompt returns
                // before anything is touched.
                if (ofd.ShowDialog() != DialogResult.OK) return;
                if (MessageBox.Show(string.Format(lang["RestoreAsk"], r["DBName"], ofd.FileName), lang["Restore"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    DBBackupRestore.StartDBService(r["ServiceName"].ToString());
                    Tool(r).Restore(r["DBName"].ToString(), ofd.FileName);
                    lblMsg.Text = string.Format(lang["RestoreDone"], r["DBName"]);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }
    }
}
