/*
 * Lists the channel-to-tank bindings in an editable grid and saves the user's adds, edits and
 * deletes in one step. BindTanks loads the table into dt and keeps a separate copy in olddt as the
 * baseline. Save commits pending edits, passes dt and the grid to SaveChannelsTanks, and logs the
 * differences between olddt and dt. It then raises AfterModify and rebinds, so the next save is
 * compared against what was just stored.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 机组绑定通道：料桶与磅秤进料管道的对应（新增、修改、删除后存档）
    /// </summary>
    public partial class frm_TanksConfig : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        public event ParamEventArgs AfterModify;

        DataTable dt = new DataTable();
        /// <summary>
        /// Baseline for the operation log; it is replaced on every bind, so after a save it holds
        /// the newly stored values.
        /// </summary>
        DataTable olddt = new DataTable();

        public frm_TanksConfig()
        {
            InitializeComponent();
        }

        private void frm_TanksConfig_Load(object sender, EventArgs e)
        {
            BindTanks();
        }

        private void BindTanks()
        {
            try
            {
                B_TanksConfig bt = new B_TanksConfig();
                dgvTanks.AutoGenerateColumns = false;
                dt = bt.GetChannelsTanks();
                dgvTanks.DataSource = dt;
                // Copy keeps the baseline separate from dt, so later grid edits to dt do not
                // change it.
                olddt = dt.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // Skip when no row is current, or when the current row is the blank new-row
            // placeholder, which has no bound DataRow to mark as deleted.
            if (dgvTanks.CurrentRow == null || dgvTanks.CurrentRow.IsNewRow) return;
            ((DataRowView)dgvTanks.CurrentRow.DataBoundItem).Row.Delete();
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit commit a cell still being edited into dt; without them the
                // last typed value would miss both the save and the log.
                this.Validate();
                dgvTanks.EndEdit();
                B_TanksConfig bt = new B_TanksConfig();
                bt.SaveChannelsTanks(dt, dgvTanks);
                AddtOperationLog(olddt, dt, dgvTanks, this.Text, "BucketNo", null, null);
                if (AfterModify != null)
                    AfterModify();
                // Rebinding reloads dt and takes a fresh olddt, so a second save does not log the
                // same changes again.
                BindTanks();
                // Looks up the message text for key W0140 and falls back to the fixed text when no
                // row is found.
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvTanks_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Stops the grid from throwing on a bad cell value, so no exception dialog appears for
            // it.
            e.ThrowException = false;
        }
    }
}
