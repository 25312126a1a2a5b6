/*
 * Shows, read-only, the weighing steps of the recipe that one work order uses. The constructor
 * stores the order number, and on load it is added to the title and passed to GetWorkOrderFormula.
 * The grid columns bind by DataPropertyName because automatic columns are turned off.
 */
using System;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 工单所用配方的称量明细（只读）
    /// </summary>
    public partial class frm_WorkOrderFormula : frmTemplates.FrmTemp1
    {
        string strWorkOrderNo = string.Empty;

        public frm_WorkOrderFormula(string _strWorkOrderNo)
        {
            strWorkOrderNo = _strWorkOrderNo;
            InitializeComponent();
        }

        private void frm_WorkOrderFormula_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = this.Text + " - " + strWorkOrderNo;
                B_WorkOrder bo = new B_WorkOrder();
                dgvFormula.AutoGenerateColumns = false;
                dgvFormula.DataSource = bo.GetWorkOrderFormula(strWorkOrderNo);
                // Runs after binding so that it applies to the grid once it is filled.
                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
