/*
 * Alarm log report for the dtpFrom to dtpTo range. Query loads rows from B_WordBank, ReportForm
 * opens the error-log RDLC viewer with a table and the language table, and Grid exposes the grid
 * to the period-report base.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL;
using AutoWeighingSystem.Forms.ReportsForms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 异常记录查询：时间段内的报警记录
    /// </summary>
    public partial class frm_Rpt_ErrorLog : frm_Rpt_PeriodReport
    {
        public frm_Rpt_ErrorLog()
        {
            InitializeComponent();
        }

        protected override DataGridView Grid
        {
            get { return dgvErrorLog; }
        }

        protected override DataTable Query()
        {
            return new B_WordBank().GetAlarmLog(dtpFrom.Value, dtpTo.Value, "");
        }

        protected override Form ReportForm(DataTable dt)
        {
            return new frm_Rpt_RdlcErrorLog(dt, dtLang);
        }
    }
}
