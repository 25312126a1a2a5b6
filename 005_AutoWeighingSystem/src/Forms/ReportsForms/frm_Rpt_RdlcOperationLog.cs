/*
 * Shows the operation log report from a table supplied by the caller, using the fixed OperationLog
 * template. On Load it sets a translated title, binds the table unchanged as the OperationLog data
 * source, and passes the title plus five translated headings as report parameters.
 */
using AutoScale.BLL.BaseParameters;
using AutoScale.Common;
using AutoScale.Model.DataEntry;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcOperationLog : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        /// <summary>
        /// The table is bound as it is: unlike the weighing and stock forms, this form rounds no
        /// cells.
        /// </summary>
        DataTable dtOperationLog = null;
        DataTable dtLang = null; ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;
        public frm_Rpt_RdlcOperationLog()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcOperationLog(DataTable pDtLog, DataTable pDtLang)
        {
            InitializeComponent();
            dtOperationLog = pDtLog;
            dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcOperationLog_Load(object sender, EventArgs e)
        {
            this.Text = reportViewCommon.GetLangName(dtLang, "frm_Rpt_OperationLog", "操作日志查询");
            //设置ReportViewer的报表路径
            string str = System.DateTime.Now.ToString("yyMMddHHmmss");
            // The title is followed by a yyMMddHHmmss stamp, which the viewer offers as the export
            // file name.
            this.reportViewer1.LocalReport.DisplayName = this.Text + str;
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.LocalReport.ReportPath = System.Windows.Forms.Application.StartupPath + "/Forms/Reports/OperationLog.rdlc";
            this.reportViewer1.LocalReport.DataSources.Clear();
            // The name OperationLog must match the dataset name in the template.
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("OperationLog", dtOperationLog));
            this.reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            this.reportViewer1.ZoomPercent = 100;
            // The OperatingForm parameter takes its text from the language key OperatingObject, so
            // the two names differ and each must stay as it is on its own side.
            Microsoft.Reporting.WinForms.ReportParameter[] parameters = new Microsoft.Reporting.WinForms.ReportParameter[]
            {
                new Microsoft.Reporting.WinForms.ReportParameter("PTitle",this.Text),
                new Microsoft.Reporting.WinForms.ReportParameter("OperatingForm",reportViewCommon.GetLangName(dtLang, "OperatingObject", "操作内容")),
                new Microsoft.Reporting.WinForms.ReportParameter("OperatingType", reportViewCommon.GetLangName(dtLang, "OperatingType", "操作功能")),
                new Microsoft.Reporting.WinForms.ReportParameter("Field", reportViewCommon.GetLangName(dtLang, "Field", "内容详细")),
                new Microsoft.Reporting.WinForms.ReportParameter("Operator", reportViewCommon.GetLangName(dtLang, "Operator", "操作人员")),
                new Microsoft.Reporting.WinForms.ReportParameter("OperatingTime", reportViewCommon.GetLangName(dtLang, "OperatingTime", "操作时间")),
            };
            // All six parameters must be declared in OperationLog.rdlc before RefreshReport
            // renders.
            this.reportViewer1.LocalReport.SetParameters(parameters);
            this.reportViewer1.RefreshReport();

           
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The viewer fills a centred form. The design size is smaller than in the other report
        /// forms but is replaced once the form opens maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ServerReport.BearerToken = null;
            this.reportViewer1.Size = new System.Drawing.Size(800, 450);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_RdlcOperationLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcOperationLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "操作日志查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcOperationLog_Load);
            this.ResumeLayout(false);
        }
    }
}
