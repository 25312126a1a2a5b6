/*
 * Shows the material stock report from a table supplied by the caller, using the fixed
 * MaterialStoring template. On Load the table's numeric cells are rounded in place, the window
 * title is translated through GetLangName, and the table is bound as the MaterialStoring data
 * source. The title and five translated column headings are passed to the report as parameters.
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
    public class frm_Rpt_RdlcMaterialStoring : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        /// <summary>
        /// The table is held by reference, so the rounding in Load changes the caller's table.
        /// </summary>
        DataTable dtMStoring = null;
        DataTable dtLang = null; ReportViewCommon reportViewCommon = new ReportViewCommon();
        private System.ComponentModel.IContainer components = null;

        public frm_Rpt_RdlcMaterialStoring()
        {
            InitializeComponent();
        }
        public frm_Rpt_RdlcMaterialStoring(DataTable pDtMStoring, DataTable pDtLang)
        {
            InitializeComponent();
            dtMStoring = pDtMStoring;
            dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcMaterialStoring_Load(object sender, EventArgs e)
        {
            // Every non-null cell of a non-text column whose text passes IsNumber is rounded in place to two places,
            // halves to even, so 0.125 becomes 0.12. The caller's table is changed.
            for (int i = 0; i < dtMStoring.Rows.Count; i++)
            {
                for (int j = 0; j < dtMStoring.Columns.Count; j++)
                {
                    if (dtMStoring.Rows[i][j] == System.DBNull.Value)
                    {
                        continue;
                    }
                    if (dtMStoring.Columns[j].DataType != typeof(string) && reportViewCommon.IsNumber(dtMStoring.Rows[i][j].ToString()))
                    {
                        dtMStoring.Rows[i][j] = Math.Round(Convert.ToDecimal(dtMStoring.Rows[i][j]), 2);
                    }

                }
            }
            this.Text = reportViewCommon.GetLangName(dtLang, "frm_Rpt_MaterialStoring", "原料库存查询");
            //设置ReportViewer的报表路径
            string str = System.DateTime.Now.ToString("yyMMddHHmmss");

            // The twelve-digit yyMMddHHmmss stamp after the title makes each export's default file
            // name distinct to the second.
            this.reportViewer1.LocalReport.DisplayName = this.Text + str;
            // The column layout comes from the template as it is and nothing is added at run time,
            // so the headings arrive only through the parameters below.
            this.reportViewer1.LocalReport.ReportPath = System.Windows.Forms.Application.StartupPath + "/Forms/Reports/MaterialStoring.rdlc";
            this.reportViewer1.LocalReport.DataSources.Clear();
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("MaterialStoring", dtMStoring));
            this.reportViewer1.Messages = new ReportViewMessageClass();
            // PrintLayout opens the report as it will look on paper.
            this.reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            this.reportViewer1.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.Percent;
            this.reportViewer1.ZoomPercent = 100;
            // Every name here must be declared in MaterialStoring.rdlc, and each heading text
            // comes from GetLangName with the Chinese text as its third argument.
            Microsoft.Reporting.WinForms.ReportParameter[] parameters = new Microsoft.Reporting.WinForms.ReportParameter[]
            {
                new Microsoft.Reporting.WinForms.ReportParameter("PTitle",this.Text),
                new Microsoft.Reporting.WinForms.ReportParameter("MaterialNo",reportViewCommon.GetLangName(dtLang, "MaterialNo", "物料编号")),
                new Microsoft.Reporting.WinForms.ReportParameter("MaterialName", reportViewCommon.GetLangName(dtLang, "MaterialName", "物料名称")),
                new Microsoft.Reporting.WinForms.ReportParameter("BucketNo", reportViewCommon.GetLangName(dtLang, "BucketNo", "料桶编号")),
                new Microsoft.Reporting.WinForms.ReportParameter("Weight", reportViewCommon.GetLangName(dtLang, "Weight", "重量")),
                new Microsoft.Reporting.WinForms.ReportParameter("Feedin", reportViewCommon.GetLangName(dtLang, "Feedin", "入桶")),
            };
            // Parameters are set after the data source and before RefreshReport, which renders
            // with both.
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
        /// This is the designer layout, and the Load handler wired here does all the report setup.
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
            this.reportViewer1.Size = new System.Drawing.Size(858, 558);
            this.reportViewer1.TabIndex = 0;
            // 
            // frm_Rpt_RdlcMaterialStoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(858, 558);
            this.Controls.Add(this.reportViewer1);
            this.Name = "frm_Rpt_RdlcMaterialStoring";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "原料库存查询";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_Rpt_RdlcMaterialStoring_Load);
            this.ResumeLayout(false);
        }
    }
}
