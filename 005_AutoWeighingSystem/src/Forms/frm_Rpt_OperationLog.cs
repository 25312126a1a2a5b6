/*
 * Operation log report listing changes made in forms within the dtpFrom to dtpTo range. Query
 * reads them from B_OperationLog, ReportForm opens the operation-log RDLC viewer with the language
 * table, and Grid supplies the display grid to the base.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms.ReportsForms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 操作日志查询：时间段内各窗体的修改记录
    /// </summary>
    public partial class frm_Rpt_OperationLog : frm_Rpt_PeriodReport
    {
        public frm_Rpt_OperationLog()
        {
            InitializeComponent();
        }

        protected override DataGridView Grid
        {
            get { return dgvOperationLog; }
        }

        protected override DataTable Query()
        {
            return new B_OperationLog().GetOperationLog(dtpFrom.Value, dtpTo.Value);
        }

        protected override Form ReportForm(DataTable dt)
        {
            return new frm_Rpt_RdlcOperationLog(dt, dtLang);
        }
    }
}
