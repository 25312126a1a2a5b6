/*
 * Maintains formula groups in a read-only grid. A top panel adds a group from its number and name,
 * and the grid's context menu deletes the selected group. Both actions go through B_Formula and
 * write one operation-log entry titled with the form text. Afterwards the whole grid is reloaded
 * from the store rather than edited row by row. Errors are shown in a message box and leave the
 * form open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 配方组维护：新增与删除（有配方使用的组不可删除）
    /// </summary>
    public partial class frm_FormulaGroup : frmTemplates.FrmTemp1
    {
        public frm_FormulaGroup()
        {
            InitializeComponent();
        }

        private void frm_FormulaGroup_Load(object sender, EventArgs e)
        {
            BindFormulaGroup();
        }

        /// <summary>
        /// Rebinds the grid to a fresh list from B_Formula. It is called on load and after each
        /// successful add or delete, so the grid mirrors the store.
        /// </summary>
        private void BindFormulaGroup()
        {
            try
            {
                B_Formula bf = new B_Formula();
                dgvFormulaGroup.AutoGenerateColumns = false;
                dgvFormulaGroup.DataSource = bf.GetFormulaGroup(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string groupNo = txtGroupNo.Text.Trim();
                // The group number is required and must pass isRegularWords; the name may be
                // empty.
                if (string.IsNullOrEmpty(groupNo) || !new Mtd().isRegularWords(groupNo))
                {
                    MessageBox.Show(lblGroupNo.Text + "?");
                    txtGroupNo.Focus();
                    return;
                }
                B_Formula bf = new B_Formula();
                // A return of 0 counts as failure: the failure text is shown, and nothing is
                // logged or cleared.
                if (bf.AddFormulaGroup(groupNo, txtGroupName.Text.Trim()) == 0)
                {
                    DataRow[] rows = dtLang.Select("ControlName='W0172'");
                    MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行失败");
                    return;
                }
                OperationLog log = new OperationLog();
                log.Field = "W1030";
                log.NewValue = groupNo;
                listOper.Add(log);
                AddOperationLogs(this.Text, "W1229", this.Text, listOper);
                // The inputs are cleared only after a successful add, so a failed attempt keeps
                // them for correction.
                txtGroupNo.Clear();
                txtGroupName.Clear();
                BindFormulaGroup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // The grid selects whole rows with MultiSelect off, so at most one row is selected and
            // it is the one used.
            if (dgvFormulaGroup.SelectedRows.Count <= 0) return;
            try
            {
                // Reads the cell of the column named GroupNo in the designer.
                string groupNo = dgvFormulaGroup.SelectedRows[0].Cells["GroupNo"].Value.ToString();
                B_Formula bf = new B_Formula();
                // The usage check runs before the confirmation prompt, so the user is never asked
                // to confirm a delete that would be refused. A refused delete shows the generic
                // failure text.
                if (!bf.CanBeDeleteFormulaGroup(groupNo))
                {
                    DataRow[] rows = dtLang.Select("ControlName='W0172'");
                    MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行失败");
                    return;
                }
                if (MessageBox.Show(tsmiDelete.Text + " " + groupNo + "?", "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                bf.DeleteFormulaGroup(groupNo);
                OperationLog log = new OperationLog();
                log.Field = "W1030";
                // Only the old value is set, holding the deleted group number.
                log.OldValve = groupNo;
                listOper.Add(log);
                AddOperationLogs(this.Text, "W1230", this.Text, listOper);
                BindFormulaGroup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
