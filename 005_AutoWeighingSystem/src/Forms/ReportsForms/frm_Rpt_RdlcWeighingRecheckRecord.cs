/*
 * Shows the weighing recheck record report from a table supplied by the caller, using the fixed
 * WeighingRecheckRecord template. On Load it rounds numeric cells in place, skipping codes that
 * start with a zero, and sets a translated title. It then binds the table as the
 * WeighingRecheckRecord data source and passes the title and eight translated headings as
 * parameters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AutoScale.BLL.BaseParameters;
using AutoScale.Common;
using AutoScale.Model.DataEntry;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    public class frm_Rpt_RdlcWeighingRecheckRecord : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        /// <summary>
        /// The table is held by reference, so the rounding in Load is visible to the caller.
        /// </summary>
        DataTable dtWeighing = null;
        DataTable dtLang = null; ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcWeighingRecheckRecord()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcWeighingRecheckRecord(DataTable pDtWeighing, DataTable pDtLang)
        {
            InitializeComponent();
            dtWeighing = pDtWeighing;
            dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcWeighingRecheckRecord_Load(object sender, EventArgs e)
        {
            // Any cell whose text passes IsNumber is rounded to two places, halves to even, so
            // 1.005 becomes 1.00. This applies to numeric-looking batch or step values as well as
            // weights. DBNull cells and codes with a leading zero, such as 007, are skipped.
            for (int i = 0; i < dtWeighing.Rows.Count; i++)
            {
                for (int j = 0; j < dtWeighing.Columns.Count; j++)
                {
                    if (dtWeighing.Rows[i][j] == System.DBNull.Value)
                    {
                        continue;
                    }
                    // The pattern needs a digit right after the leading zero, so 0.567 still
                    // passes and becomes 0.57, while 012 is left unchanged. Unlike the stock form,
                    // this form checks no column type.
                    if (reportViewCommon.IsNumber(dtWeighing.Rows[i][j].ToString()) && !System.Text.RegularExpressions.Regex.IsMatch(dtWeighing.Rows[i][j].ToString(), "^0[0-9]"))
                    {
                        dtWeighing.Rows[i][j] = Math.Round(Convert.ToDecimal(dtWeighing.Rows[i][j]), 2);
                    }

                }
            }
            // The title is set after rounding and is reused for the display name and for PTitle.
            this.Text = reportViewCommon.GetLangName(dtLang, "frm_Rpt_WeighingRecheckRecord", "复称记录查询");
            //设置ReportViewer的报表路径
            string str = System.DateTime.Now.ToString("yyMMddHHmmss");

            // The yyMMddHHmmss stamp after the title gives the default export file name.
            this.reportViewer1.LocalReport.DisplayName = this.Text + str;
            this.reportViewer1.LocalReport.ReportPath = System.Windows.Forms.Application.StartupPath + "/Forms/Reports/WeighingRecheckRecord.rdlc";
            this.reportViewer1.LocalReport.DataSources.Clear();
            // WeighingRecheckRecord must match the dataset name in the template.
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("WeighingRecheckRecord", dtWeighing));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            this.reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            this.reportViewer1.ZoomPercent = 100;
            // There are nine parameters, and each name must be declared in
            // WeighingRecheckRecord.rdlc. Each heading is looked up by a key identical to its
            // parameter name.
            Microsoft.Reporting.WinForms.ReportParameter[] parameters = new Microsoft.Reporting.WinForms.ReportParameter[]
            {
                new Microsoft.Reporting.WinForms.ReportParameter("PTitle",this.Text),
                new Microsoft.Reporting.WinForms.ReportParameter("WorkOrderNo",reportViewCommon.GetLangName(dtLang, "WorkOrderNo", "工单编号")),
                new Microsoft.Reporting.WinForms.ReportParameter("FormulaCode", reportViewCommon.GetLangName(dtLang, "FormulaCode", "配方编号")),
                new Microsoft.Reporting.WinForms.ReportParameter("Batch", reportViewCommon.GetLangName(dtLang, "Batch", "批次")),
                new Microsoft.Reporting.WinForms.ReportParameter("ScaleNo", reportViewCommon.GetLangName(dtLang, "ScaleNo", "磅称序号")),
                new Microsoft.Reporting.WinForms.ReportParameter("StepNo", reportViewCommon.GetLangName(dtLang, "StepNo", "排料段序")),
                new Microsoft.Reporting.WinForms.ReportParameter("SettingValue", reportViewCommon.GetLangName(dtLang, "SettingValue", "设定值")),
                new Microsoft.Reporting.WinForms.ReportParameter("Tolerance", reportViewCommon.GetLangName(dtLang, "Tolerance", "允差")),
                new Microsoft.Reporting.WinForms.ReportParameter("WeighingValue", reportViewCommon.GetLangName(dtLang, "WeighingValue", "称量值"))
            };
            this.reportViewer1.LocalReport.SetParameters(parameters);
            // The report renders with the rounded table and the parameters set above.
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
        /// This is the designer layout: the form opens maximized, and the Load handler wired here
        /// builds the report.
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
            // frm_Rpt_RdlcWeighingRecheckRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcWeighingRecheckRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "复称记录查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcWeighingRecheckRecord_Load);
            this.ResumeLayout(false);
        }
    }
}
