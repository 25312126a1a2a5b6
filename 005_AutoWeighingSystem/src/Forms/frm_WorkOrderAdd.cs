/*
 * Creates one work order from the typed number, recipe, batch count, date and line. Save checks
 * the fields in order and stops at the first bad one. It builds a one-row table in the import
 * layout and hands it to ImportWorkOrder, where a result of 0 means nothing was written. After a
 * write it logs the number and recipe, raises EndAddWorkOrder and clears the number. The form
 * closes only if the close-after-save box is checked; otherwise it stays open for the next order.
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
    /// 新建工单：写入方式与导入工单相同（B_WorkOrder.ImportWorkOrder），已有的工单号不写入
    /// </summary>
    public partial class frm_WorkOrderAdd : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        public event ParamEventArgs EndAddWorkOrder;

        public frm_WorkOrderAdd()
        {
            InitializeComponent();
        }

        private void frm_WorkOrderAdd_Load(object sender, EventArgs e)
        {
            try
            {
                B_Formula bf = new B_Formula();
                cmbProductNo.DataSource = bf.GetFormula(string.Empty);
                // Value and display both use FormulaCode, so SelectedValue is the code written to
                // ProductNo.
                cmbProductNo.ValueMember = "FormulaCode";
                cmbProductNo.DisplayMember = "FormulaCode";
                // 产线只在双线机型（MachineType 1）时可选
                cmbLineID.SelectedIndex = 0;
                // Index 0 is selected even when the combo is hidden, so cmbLineID.Text always
                // gives a line value for the LineID column.
                lblLineID.Visible = cmbLineID.Visible = Mtd.MachineType == 1;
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
                string strWorkOrderNo = txtWorkOrderNo.Text.Trim();
                int batch;
                // The number is trimmed first; empty text, or text that Mtd.isRegularWords
                // rejects, gets the label text plus "?" as the prompt.
                if (string.IsNullOrEmpty(strWorkOrderNo) || !new Mtd().isRegularWords(strWorkOrderNo))
                {
                    MessageBox.Show(lblWorkOrderNo.Text + "?");
                    txtWorkOrderNo.Focus();
                    return;
                }
                if (cmbProductNo.SelectedValue == null)
                {
                    MessageBox.Show(lblProductNo.Text + "?");
                    return;
                }
                // The batch count must parse as an int above zero: "12" passes, while "0", "-3"
                // and "abc" are refused.
                if (!int.TryParse(txtOrderBatchNum.Text.Trim(), out batch) || batch <= 0)
                {
                    MessageBox.Show(lblOrderBatchNum.Text + "?");
                    txtOrderBatchNum.Focus();
                    txtOrderBatchNum.SelectAll();
                    return;
                }

                // The columns carry the same names as the import table and all values are passed
                // as text, with the date formatted as year-month-day.
                DataTable dt = new DataTable();
                dt.Columns.Add("WorkOrderNo");
                dt.Columns.Add("ProductNo");
                dt.Columns.Add("OrderBatchNum");
                dt.Columns.Add("FormDate");
                dt.Columns.Add("LineID");
                dt.Rows.Add(strWorkOrderNo, cmbProductNo.SelectedValue.ToString(), batch.ToString(), dtpFormDate.Value.ToString("yyyy-MM-dd"), cmbLineID.Text);

                B_WorkOrder bo = new B_WorkOrder();
                // A result of 0 means no row was written, for example because the number already
                // exists; the number is selected so it can be changed.
                if (bo.ImportWorkOrder(dt) == 0)
                {
                    DataRow[] rows = dtLang.Select("ControlName='W0172'");
                    MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行失败");
                    txtWorkOrderNo.Focus();
                    txtWorkOrderNo.SelectAll();
                    return;
                }

                //写操作日志
                OperationLog log = new OperationLog();
                // Both entries go into the inherited listOper, which AddOperationLogs receives
                // with fixed keys.
                log.Field = "W0084";
                log.NewValue = strWorkOrderNo;
                listOper.Add(log);
                log = new OperationLog();
                log.Field = "W0030";
                log.NewValue = cmbProductNo.SelectedValue.ToString();
                listOper.Add(log);
                AddOperationLogs("W0098", "W1229", "W0098", listOper);

                // Raised only after the write succeeds, so a subscriber reloading the orders sees
                // the new one.
                if (EndAddWorkOrder != null)
                    EndAddWorkOrder();
                // Only the number is cleared; the recipe, batch, date and line stay as they were
                // for the next entry.
                txtWorkOrderNo.Clear();
                txtWorkOrderNo.Focus();
                // Setting DialogResult ends a dialog shown modally; when the box is unchecked, the
                // form stays open.
                if (cbClose.Checked)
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
