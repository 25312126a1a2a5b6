/*
 * Edits the shift table in a grid and saves it through B_Shifts. BindData loads the table into dt
 * and keeps a copy in olddt. Saving writes dt, logs the differences between olddt and dt keyed by
 * ShiftName, then reloads so olddt matches the saved state before the next save. Delete only marks
 * a row as deleted; nothing is written until save.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 班别维护：开始与结束为当天 0 点起的分钟数，结束大于 1440 时跨到次日（新增、修改、删除后存档）
    /// </summary>
    public partial class frm_Shifts : frmTemplates.FrmTemp1
    {
        DataTable dt = new DataTable();
        DataTable olddt = new DataTable();

        public frm_Shifts()
        {
            InitializeComponent();
        }

        private void frm_Shifts_Load(object sender, EventArgs e)
        {
            BindData();
        }

        private void BindData()
        {
            try
            {
                B_Shifts bll = new B_Shifts();
                dgvShifts.AutoGenerateColumns = false;
                dt = bll.GetShifts();
                dgvShifts.DataSource = dt;
                olddt = dt.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // The grid's blank new-row placeholder has no data row behind it, so it is skipped, as
            // is an empty selection.
            if (dgvShifts.CurrentRow == null || dgvShifts.CurrentRow.IsNewRow) return;
            ((DataRowView)dgvShifts.CurrentRow.DataBoundItem).Row.Delete();
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the cell still being edited into dt; without this, the last typed value
                // would be left out of the save.
                this.Validate();
                dgvShifts.EndEdit();
                B_Shifts bll = new B_Shifts();
                bll.SaveShifts(dt, dgvShifts);
                AddtOperationLog(olddt, dt, dgvShifts, this.Text, "ShiftName", null, null);
                BindData();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvShifts_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppresses the grid's default exception for data errors, such as cell input that
            // does not fit the bound column.
            e.ThrowException = false;
        }
    }
}
