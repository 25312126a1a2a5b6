/*
 * Per-weighing record report for a time range, one row per weighing. Query also filters by work
 * order number and formula code, and ReportForm shows a table in the weighing-record RDLC viewer.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms.ReportsForms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 碎片化称重记录：每次计量一行（不按原料转列）
    /// </summary>
    public partial class frm_Rpt_FractionalWeighingRecord : frm_Rpt_PeriodReport
    {
        public frm_Rpt_FractionalWeighingRecord()
        {
            InitializeComponent();
        }

        protected override DataGridView Grid
        {
            get { return dgvWeighing; }
        }

        protected override DataTable Query()
        {
            // Both text filters are trimmed, so spaces around them in the boxes are ignored.
            return new B_Reports().GetFractionalWeighingRecord(txtWorkOrderNo.Text.Trim(), dtpFrom.Value, dtpTo.Value, txtFormulaCode.Text.Trim());
        }

        protected override Form ReportForm(DataTable dt)
        {
            return new frm_Rpt_RdlcWeighingRecord(dt, dtLang);
        }
    }
}
