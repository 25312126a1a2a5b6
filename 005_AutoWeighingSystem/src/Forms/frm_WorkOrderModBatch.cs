/*
 * Changes the target batch count of one work order held in the given model. Load copies the model
 * into the fields, where only the target can be edited. Save checks the new target, writes it to
 * storage, then updates the model and logs the old and new values. It raises ChangeTargetBatch
 * with the model, then EndModifyWorkOrder, and closes with OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 修改工单的目标批次：不可小于已完成批次
    /// </summary>
    public partial class frm_WorkOrderModBatch : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(WorkOrderModel wom);
        public event PopEventArgs ChangeTargetBatch;
        public delegate void ParamEventArgs();
        public event ParamEventArgs EndModifyWorkOrder;

        /// <summary>
        /// Supplied by the caller; its TargetBatchNum is overwritten only after the storage update
        /// succeeds.
        /// </summary>
        WorkOrderModel wom;

        public frm_WorkOrderModBatch(WorkOrderModel _wom)
        {
            wom = _wom;
            InitializeComponent();
        }

        private void frm_WorkOrderModBatch_Load(object sender, EventArgs e)
        {
            txtWorkOrderNo.Text = wom.WorkOrderNo;
            txtProductNo.Text = wom.ProductNo;
            txtOrderBatchNum.Text = wom.OrderBatchNum.ToString();
            txtFinishBatchNum.Text = wom.FinishBatchNum.ToString();
            txtTargetBatchNum.Text = wom.TargetBatchNum.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                int target;
                // With 5 batches finished, 4 is refused and 5 is accepted, since equal is allowed;
                // 0 is refused even when nothing is finished.
                if (!int.TryParse(txtTargetBatchNum.Text.Trim(), out target) || target <= 0 || target < wom.FinishBatchNum)
                {
                    MessageBox.Show(lblTargetBatchNum.Text + " >= " + lblFinishBatchNum.Text);
                    txtTargetBatchNum.Focus();
                    txtTargetBatchNum.SelectAll();
                    return;
                }
                // Captured before the model is overwritten, so the log can show the previous
                // value.
                string oldValue = wom.TargetBatchNum.ToString();
                B_MainForm bm = new B_MainForm();
                // Storage is updated before the model; if this throws, the model keeps its old
                // target and the form stays open with the error.
                bm.UpdateTargetBatchNum(wom.WorkOrderNo, target.ToString());
                wom.TargetBatchNum = target;

                //写操作日志
                OperationLog log = new OperationLog();
                log.Field = "W0084";
                log.NewValue = wom.WorkOrderNo;
                listOper.Add(log);
                log = new OperationLog();
                // This entry uses the label text as its field rather than a key, and records both
                // the old and new values.
                log.Field = lblTargetBatchNum.Text;
                log.OldValve = oldValue;
                log.NewValue = target.ToString();
                listOper.Add(log);
                AddOperationLogs("W0098", "W1230", "W0098", listOper);

                // 生产中的工单由主画面按新的目标批次继续生产
                if (ChangeTargetBatch != null)
                    ChangeTargetBatch(wom);
                // Raised after ChangeTargetBatch and before the dialog is closed.
                if (EndModifyWorkOrder != null)
                    EndModifyWorkOrder();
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
