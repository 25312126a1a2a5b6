/*
 * Adds one process step to the formula whose GUID was passed to the constructor. On load, four
 * drop-downs are bound to filtered views of a single config table. On save, the selected ids go to
 * B_Formula.AddFormulaProcess; the returned step number is logged, raised through AfterAdd, and
 * DialogResult is set to OK. Mtd.UseHighMixerControl decides both the action filter and whether
 * speed is shown and sent, so load and save agree only while that flag stays unchanged.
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
    /// 在选中的工艺步骤之后插入一步（没有选中时加在最后）；高混控制时加入高混工艺
    /// </summary>
    public partial class frm_FormulaProcessAdd : frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Subscribers receive the number returned for the new step as a string.
        /// </summary>
        public delegate void ParamEventArgs(string s);
        public event ParamEventArgs AfterAdd;

        /// <summary>
        /// These three values are set in the constructor before InitializeComponent and are only
        /// read afterwards; strSN is passed unchanged to AddFormulaProcess.
        /// </summary>
        string strFormulaGUID = string.Empty;
        string strSN = string.Empty;
        string strFormulaCode = string.Empty;

        public frm_FormulaProcessAdd(string _strFormulaGUID, string _strSN, string _strFormulaCode)
        {
            strFormulaGUID = _strFormulaGUID;
            strSN = _strSN;
            strFormulaCode = _strFormulaCode;
            InitializeComponent();
        }

        private void frm_FormulaProcessAdd_Load(object sender, EventArgs e)
        {
            try
            {
                // The title becomes, for example, "新增工艺 - F001".
                this.Text = this.Text + " - " + strFormulaCode;
                B_Formula bf = new B_Formula();
                DataTable dt = bf.GetProcessConfig();
                // 与配方窗体工艺表格的下拉内容相同
                Bind(cmbAction, dt, Mtd.UseHighMixerControl ? "ConfigGroup='H' and ConfigCode not in ('L0','L1')" : "ConfigGroup='A'");
                // Both the closing-condition and platform lists include group 'R' rows, so those
                // rows appear in both lists.
                Bind(cmbClosingCondition, dt, "ConfigGroup in ('B','R')");
                Bind(cmbPlatform, dt, "ConfigGroup in ('C','R')");
                Bind(cmbSpeed, dt, "ConfigGroup='S'");
                // Hiding speed also keeps it out of the save, because btnSave_Click sends null
                // when cmbSpeed is not visible.
                lblSpeed.Visible = cmbSpeed.Visible = Mtd.UseHighMixerControl;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Each ComboBox gets its own DataView over the shared table, so one list's filter never
        /// affects another. The display and value members are set before DataSource, so the list
        /// binds with the right columns.
        /// </summary>
        private void Bind(ComboBox cmb, DataTable dt, string filter)
        {
            DataView dv = new DataView(dt);
            dv.RowFilter = filter;
            cmb.DisplayMember = "ConfigName";
            cmb.ValueMember = "id";
            cmb.DataSource = dv;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // If no action is selected, for example because the filter matched no rows,
                // nothing is saved and no message is shown.
                if (cmbAction.SelectedValue == null) return;
                int step;
                // A blank step number is sent as DBNull.
                object stepNo = DBNull.Value;
                if (txtStepNo.Text.Trim() != string.Empty)
                {
                    // "3" becomes 3, while "0", "-2" or "abc" show the label text plus "?" (排料段序?)
                    // and put focus back in the box.
                    if (!int.TryParse(txtStepNo.Text.Trim(), out step) || step <= 0)
                    {
                        MessageBox.Show(lblStepNo.Text + "?");
                        txtStepNo.Focus();
                        return;
                    }
                    stepNo = step;
                }
                B_Formula bf = new B_Formula();
                // "HM" marks a high-mixer step; unselected optional lists pass null.
                int sn = bf.AddFormulaProcess(strFormulaGUID, Mtd.UseHighMixerControl ? "HM" : "", strSN, cmbAction.SelectedValue.ToString(),
                    cmbClosingCondition.SelectedValue == null ? null : cmbClosingCondition.SelectedValue.ToString(),
                    cmbPlatform.SelectedValue == null ? null : cmbPlatform.SelectedValue.ToString(),
                    cmbSpeed.Visible && cmbSpeed.SelectedValue != null ? cmbSpeed.SelectedValue.ToString() : null, stepNo);

                OperationLog log = new OperationLog();
                log.Field = lblAction.Text;
                // This records the formula code, the returned number and the action text, for
                // example "F001: 4 <action>".
                log.NewValue = strFormulaCode + ": " + sn + " " + cmbAction.Text;
                listOper.Add(log);
                AddOperationLogs("W1236", "W1229", "W1236", listOper);

                // The event fires before DialogResult is set, so the handler runs while the form
                // is still open.
                if (AfterAdd != null)
                    AfterAdd(sn.ToString());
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
