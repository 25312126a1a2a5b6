/*
 * Shows an error log table in a local RDLC report viewer, with its title and five column headings
 * localized. The constructor stores the log and language tables. The Load handler binds the log,
 * sets six text parameters in a single call, then renders. Unlike the calibration form, this
 * handler has no try/catch, so exceptions thrown while loading are not caught here.
 */
using AutoScale.BLL.BaseParameters;
using Common;
using Microsoft.Reporting.WinForms;
using System;
using System.Data;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    public partial class frm_Rpt_RdlcErrorLog : Form
    {
        /// <summary>
        /// Leaves both tables null; data arrives only through the two-argument constructor.
        /// </summary>
        public frm_Rpt_RdlcErrorLog()
        {
            InitializeComponent();
        }

        DataTable dtErrorLog = null;

        DataTable dtLang = null;

        ReportViewCommon reportViewCommon = new ReportViewCommon();
        public frm_Rpt_RdlcErrorLog(DataTable pDtErrorLog,DataTable pDtLang)
        {
            this.InitializeComponent();
            dtErrorLog = pDtErrorLog;
            this.dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcErrorLog_Load(object sender, EventArgs e)
        {
            // Looks up the key frm_Rpt_ErrorLog in the language table and falls back to the given
            // default text.
            this.Text = reportViewCommon.GetLangName(dtLang,"frm_Rpt_ErrorLog", "异常记录查询");
            string pDisplayName = DateTime.Now.ToString("yyMMddHHmmss"); ;
            this.reportViewer1.LocalReport.DisplayName = this.Text + pDisplayName;
            this.reportViewer1.LocalReport.ReportPath = Application.StartupPath +
                @"/Forms/Reports/ErrorLogRecord.rdlc";

            this.reportViewer1.LocalReport.DataSources.Clear();
            // The name ErrorLogRecord must match the dataset name declared in the report file.
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("ErrorLogRecord", dtErrorLog));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = ZoomMode.PageWidth;
            this.reportViewer1.ZoomPercent = 100;


            // Slot 0 holds the title; slots 1 to 5 hold column headings, each looked up by its own
            // parameter name with a built-in default.
            ReportParameter[] reportParam = new ReportParameter[6];
            ReportParameter rp = new ReportParameter("PTitle", (this.Text));
            reportParam[0] = rp;
            rp = new ReportParameter("AlarmGroup", (reportViewCommon.GetLangName(dtLang,"AlarmGroup","异常类别")));
            reportParam[1] = rp;
            rp = new ReportParameter("AlarmTime", (reportViewCommon.GetLangName(dtLang,"AlarmTime","异常时间")));
            reportParam[2] = rp;
            rp = new ReportParameter("AlarmCode", (reportViewCommon.GetLangName(dtLang,"AlarmCode","异常代码")));
            reportParam[3] = rp;
            rp = new ReportParameter("AlarmMsg", (reportViewCommon.GetLangName(dtLang,"AlarmMsg","异常内容")));
            reportParam[4] = rp;
            rp = new ReportParameter("Notes", (reportViewCommon.GetLangName(dtLang,"Notes","备注")));
            reportParam[5] = rp;
            // All six are set together so RefreshReport renders with every heading filled.
            this.reportViewer1.LocalReport.SetParameters(reportParam);
            this.reportViewer1.RefreshReport();
        }
    }
}
