/*
 * Supplies the period-report base with the production batching grid, and a query that passes the
 * trimmed work-order number, the date range and the trimmed formula code to B_Reports.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 生产配料记录：时间段内完成的工单批次（没有打印）
    /// </summary>
    public partial class frm_Rpt_WorkOrderBatch : frm_Rpt_PeriodReport
    {
        public frm_Rpt_WorkOrderBatch()
        {
            InitializeComponent();
        }

        protected override DataGridView Grid
        {
            get { return dgvWorkOrderBatch; }
        }

        protected override DataTable Query()
        {
            return new B_Reports().GetWorkOrderBatch(txtWorkOrderNo.Text.Trim(), dtpFrom.Value, dtpTo.Value, txtFormulaCode.Text.Trim());
        }
    }
}
