/*
 * Creates a new formula from an existing one. The dialog shows the source formula's code and name
 * and checks the new code typed in. It then hands both models to B_Formula.CopyFormula. On success
 * it records one operation-log entry, raises EndCopyFormula with the new code and closes with OK.
 * Any exception is shown in a message box and leaves the dialog open.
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
    /// 复制配方：新配方带原配方的明细、工艺与排料路线
    /// </summary>
    public partial class frm_FormulaCopy : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(string s);
        public event PopEventArgs EndCopyFormula;

        /// <summary>
        /// Source formula supplied by the caller; it is only read here, both for display and as the
        /// copy source.
        /// </summary>
        FormulaModel fm;

        public frm_FormulaCopy(FormulaModel _fm)
        {
            fm = _fm;
            InitializeComponent();
        }

        private void frm_FormulaCopy_Load(object sender, EventArgs e)
        {
            txtSourceCode.Text = fm.FormulaCode;
            // The name box starts with the source name, so the copy keeps that name unless the
            // user edits it.
            txtFormulaName.Text = fm.FormulaName;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaModel newFm = new FormulaModel();
                newFm.FormulaCode = txtFormulaCode.Text.Trim();
                newFm.FormulaName = txtFormulaName.Text.Trim();
                // Stays null while the input is valid. A failed check fills it with the rows of
                // the matching message, so null versus non-null decides whether the save goes
                // ahead.
                DataRow[] drLang = null;
                if (string.IsNullOrEmpty(newFm.FormulaCode))
                    drLang = dtLang.Select("ControlName='W0055'");
                else if (!new Mtd().isRegularWords(newFm.FormulaCode))
                    drLang = dtLang.Select("ControlName='W0821'");
                B_Formula bf = new B_Formula();
                // The existence lookup runs only after the code has passed both local checks, so
                // an empty or rejected code never reaches the store.
                if (drLang == null && bf.isFormulaExisting(newFm))
                    drLang = dtLang.Select("ControlName='W0056'");
                if (drLang != null)
                {
                    // If the message key has no row in dtLang, the label text plus a question mark
                    // is shown instead.
                    MessageBox.Show(drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : lblFormulaCode.Text + "?");
                    txtFormulaCode.Focus();
                    txtFormulaCode.SelectAll();
                    return;
                }

                bf.CopyFormula(fm, newFm);

                // One entry records the old and new formula codes.
                OperationLog log = new OperationLog();
                log.Field = "W0030";
                log.OldValve = fm.FormulaCode;
                log.NewValue = newFm.FormulaCode;
                listOper.Add(log);
                AddOperationLogs("W1236", "W1229", "W1236", listOper);

                if (EndCopyFormula != null)
                    EndCopyFormula(newFm.FormulaCode);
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
