/*
 * Fills a formula model from the group list and the code and name boxes, checks the code in
 * stages, stores it through B_Formula, then logs the change and tells any subscriber the new code.
 * Load must fill the group list before a save reads it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.Model;
using AutoScale.BLL.AWS;
using Common;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FormulaAdd : frmTemplates.FrmTemp1
    {
        #region--字段--
        /// <summary>
        /// Subscribers get the new formula code after a successful add, before the code box is
        /// cleared.
        /// </summary>
        public delegate void PopEventArgs(string s);
        public event PopEventArgs EndAddFormula;

        /// <summary>
        /// One model instance is refilled on every save, so a field that is not assigned keeps its
        /// value from the previous save.
        /// </summary>
        FormulaModel fm = new FormulaModel();
        #endregion
        #region--构造函数--
        public frm_FormulaAdd()
        {
            InitializeComponent();
        }
        #endregion
        #region--事件--
        private void frm_FormulaAdd_Load(object sender, EventArgs e)
        {
            SetLanguage();
            B_Formula bf = new B_Formula();
            // ValueMember and DisplayMember are both GroupNo, so the shown text and SelectedValue
            // are the same group number.
            cmbFormulaGroup.DataSource = bf.GetFormulaGroup(true);
            cmbFormulaGroup.ValueMember = "GroupNo";
            cmbFormulaGroup.DisplayMember = "GroupNo";
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // With no groups loaded, SelectedValue would be null, so the group is read only
                // when the list has items.
                if (cmbFormulaGroup.Items.Count > 0)
                    fm.FormulaGroupNo = cmbFormulaGroup.SelectedValue.ToString();
                fm.FormulaCode = txtFormulaCode.Text.Trim();
                fm.FormulaName = txtFormulaName.Text.Trim();
                fm.MachineCode = Mtd.MachineID;
                fm.ProcCode = "";
                if (string.IsNullOrEmpty(fm.FormulaCode))
                {
                    // Each failed check looks up its message in dtLang by ControlName and uses the
                    // built-in text when no row matches. It then refocuses the code box with its
                    // text selected.
                    DataRow[] drLang = dtLang.Select("ControlName='W0055'");
                    string msg = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : "请输入配方编号";
                    MessageBox.Show(msg);
                    txtFormulaCode.Focus();
                    txtFormulaCode.SelectAll();
                    return;
                }
                if (!new Mtd().isRegularWords(fm.FormulaCode))
                {
                    DataRow[] drLang = dtLang.Select("ControlName='W0821'");
                    string msg = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : "配方编号只能包含字母、数字、中线和下划线且必须以字母或数字开头";
                    MessageBox.Show(msg);
                    txtFormulaCode.Focus();
                    txtFormulaCode.SelectAll();
                    return;
                }
                B_Formula bf = new B_Formula();
                // The duplicate check runs only after the empty and format checks pass. What
                // counts as a duplicate is decided by B_Formula.isFormulaExisting.
                if (bf.isFormulaExisting(fm))
                {
                    DataRow[] drLang = dtLang.Select("ControlName='W0056'");
                    string msg = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : "该配方编号已存在,无法重复增加!";
                    MessageBox.Show(msg);
                    txtFormulaCode.Focus();
                    txtFormulaCode.SelectAll();
                    return;
                }
                bf.AddFormula(fm);
                if (EndAddFormula != null)
                    this.EndAddFormula(fm.FormulaCode);
                // Only the code box is cleared, so the name and group stay as entered for the next
                // formula.
                this.txtFormulaCode.Clear();
                this.txtFormulaCode.Focus();

                //操作日志
                OperationLog log;
                // The group entry is logged only when a group is set, while the code and name are
                // logged on every save.
                if (!string.IsNullOrWhiteSpace(fm.FormulaGroupNo))
                {
                    log = new OperationLog();
                    log.Field = "W1030";
                    log.NewValue = fm.FormulaGroupNo;
                    listOper.Add(log);
                }
                log = new OperationLog();
                log.Field = "W0030";
                log.NewValue = fm.FormulaCode;
                listOper.Add(log);
                log = new OperationLog();
                log.Field = "W0031";
                log.NewValue = fm.FormulaName;
                listOper.Add(log);
                AddOperationLogs("W1236", "W1229", "W1236", listOper);
                //操作日志

                //是否关闭
                if (this.cbClose.Checked)
                    this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure in lookup, save or logging shows its message and leaves the form open.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
