/*
 * Moves one formula to another formula group. Load shows the formula code and selects its current
 * group in a drop-down of group numbers. Save writes the chosen group through
 * B_Formula.UpdateFormulaGroup and logs the old and new group. It then raises EndCopyFormula with
 * the formula code and closes with OK.
 */
using System;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 把配方改到另一个配方组（空白为不分组）
    /// </summary>
    public partial class frm_FormulaGroupChange : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(string s);
        public event PopEventArgs EndCopyFormula;

        FormulaModel fm;

        public frm_FormulaGroupChange(FormulaModel _fm)
        {
            fm = _fm;
            InitializeComponent();
        }

        private void frm_FormulaGroupChange_Load(object sender, EventArgs e)
        {
            try
            {
                txtFormulaCode.Text = fm.FormulaCode;
                B_Formula bf = new B_Formula();
                cmbFormulaGroup.DataSource = bf.GetFormulaGroup(true);
                cmbFormulaGroup.ValueMember = "GroupNo";
                cmbFormulaGroup.DisplayMember = "GroupNo";
                // A null group is matched as an empty string, so an ungrouped formula selects the
                // entry whose GroupNo is empty, if the list holds one.
                cmbFormulaGroup.SelectedValue = fm.FormulaGroupNo ?? string.Empty;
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
                // Captured before fm is overwritten, so the log can record both the old and the
                // new group.
                string oldGroup = fm.FormulaGroupNo;
                // No selection is stored as an empty string, the same value Load uses for a
                // missing group.
                fm.FormulaGroupNo = cmbFormulaGroup.SelectedValue == null ? string.Empty : cmbFormulaGroup.SelectedValue.ToString();
                B_Formula bf = new B_Formula();
                bf.UpdateFormulaGroup(fm);

                OperationLog log = new OperationLog();
                log.Field = "W1030";
                log.OldValve = oldGroup;
                log.NewValue = fm.FormulaGroupNo;
                listOper.Add(log);
                AddOperationLogs("W1236", "W1230", "W1236", listOper);

                // Fires after the group is saved and passes the formula code, not the group.
                if (EndCopyFormula != null)
                    EndCopyFormula(fm.FormulaCode);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
