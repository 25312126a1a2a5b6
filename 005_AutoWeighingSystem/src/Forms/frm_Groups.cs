/*
 * Maintains groups in an editable grid bound to a table loaded through B_Groups. A copy of that
 * table is kept as loaded. Saving writes the edited table back, logs differences against the copy
 * keyed by GroupNo, and then reloads. Deletes only mark rows; nothing is written until save.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 班组维护（新增、修改、删除后存档）
    /// </summary>
    public partial class frm_Groups : frmTemplates.FrmTemp1
    {
        /// <summary>
        /// dt is the grid's data source; olddt is the comparison snapshot. BindData replaces both.
        /// </summary>
        DataTable dt = new DataTable();
        DataTable olddt = new DataTable();

        public frm_Groups()
        {
            InitializeComponent();
        }

        private void frm_Groups_Load(object sender, EventArgs e)
        {
            BindData();
        }

        private void BindData()
        {
            try
            {
                B_Groups bll = new B_Groups();
                dgvGroups.AutoGenerateColumns = false;
                dt = bll.GetGroups();
                dgvGroups.DataSource = dt;
                // The copy is taken right after loading, so the log compares edits against the
                // values as last read.
                olddt = dt.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // The grid's blank new-row placeholder has no row to delete. DataRow.Delete removes an
            // unsaved added row outright and only marks an existing row as Deleted.
            if (dgvGroups.CurrentRow == null || dgvGroups.CurrentRow.IsNewRow) return;
            ((DataRowView)dgvGroups.CurrentRow.DataBoundItem).Row.Delete();
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Pending cell edits are committed first so they reach dt before saving.
                this.Validate();
                dgvGroups.EndEdit();
                B_Groups bll = new B_Groups();
                bll.SaveGroups(dt, dgvGroups);
                AddtOperationLog(olddt, dt, dgvGroups, this.Text, "GroupNo", null, null);
                // Reloading resets the snapshot, so the next save compares against the data just
                // saved.
                BindData();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvGroups_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // This suppresses the grid's default exception for invalid cell values.
            e.ThrowException = false;
        }
    }
}
