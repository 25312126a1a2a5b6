/*
 * Shows weighing records in a print-layout ReportViewer. The constructor takes the record data and
 * a language table; on Load the title is looked up and used as window text, report parameter and,
 * with a timestamp, display name, then WeighingRecord.rdlc is bound to the data and rendered.
 */
using AutoScale.BLL.BaseParameters;
using System;
using System.Data;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    /// <summary>
    /// 称量记录打印：原料列随查询结果而变，表头为各列的 Caption（画面上的列名）
    /// </summary>
    public class frm_Rpt_RdlcWeighingRecord : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        DataTable dtWeighing = null;
        DataTable dtLang = null; ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcWeighingRecord(DataTable pDtWeighing, DataTable pDtLang)
        {
            InitializeComponent();
            dtWeighing = pDtWeighing;
            dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcWeighingRecord_Load(object sender, EventArgs e)
        {
            this.Text = reportViewCommon.GetLangName(dtLang, "frm_Rpt_WeighingRecord", "称量记录查询");
            // yyMMddHHmmss gives 12 digits, two each for year, month, day, hour, minute and
            // second.
            string str = System.DateTime.Now.ToString("yyMMddHHmmss");
            this.reportViewer1.LocalReport.DisplayName = this.Text + str;
            // The report file is read at run time from Forms/Reports under the executable's
            // folder.
            this.reportViewer1.LocalReport.ReportPath = System.Windows.Forms.Application.StartupPath + "/Forms/Reports/WeighingRecord.rdlc";
            this.reportViewer1.LocalReport.DataSources.Clear();
            // The name WeighingRecord must match the dataset name in the .rdlc; clearing first
            // leaves one source.
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("WeighingRecord", dtWeighing));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            this.reportViewer1.ZoomPercent = 100;
            // The .rdlc must declare PTitle; it is set before RefreshReport so the first render
            // shows it.
            this.reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("PTitle", this.Text));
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
            this.reportViewer1.Size = new System.Drawing.Size(858, 558);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_RdlcWeighingRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcWeighingRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "称量记录查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcWeighingRecord_Load);
            this.ResumeLayout(false);
        }
    }
}
