/*
 * Shows a calibration record table in a local RDLC report viewer. The constructor only stores the
 * record table and a language table, and the Load handler does the rest. It replaces each row's
 * IsError value with a localized word, sets the window title and export name, and binds the table
 * plus the machine, time and user parameters. It then turns the remaining language rows into
 * report parameters before rendering. Any exception during loading is shown in a message box
 * rather than passed on.
 */
using AutoScale.BLL.BaseParameters;
using Common;
using Microsoft.Reporting.WinForms;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.ReportsForms
{
    public partial class frm_Rpt_RdlcAutoCalibrateRecord : Form
    {
        DataTable dtRecord = null;
        DataTable dtLang = null;
        ReportViewCommon reportViewCommon = new ReportViewCommon();

        public frm_Rpt_RdlcAutoCalibrateRecord(DataTable dt,DataTable pDtLang)
        {
            this.InitializeComponent();
            this.dtRecord = dt;
            this.dtLang = pDtLang;
        }

        private void frm_Rpt_RdlcAutoCalibrateRecord_Load(object sender, EventArgs e)
        {
            try
            {
                AutoScale.BLL.B_WordBank wbBll = new AutoScale.BLL.B_WordBank();
                // Rows carry ControlName and ControlText and are fetched by this form's Name, so
                // renaming the form changes which words are loaded.
                DataTable dtLangT = wbBll.GetMultiLanguageWords(this.Name);
                foreach (DataRow dr in dtRecord.Rows)
                {
                    // 修改是否成功语言
                    if (dr["IsError"].ToString().ToUpper() == "TRUE")
                    {
                        dr["IsError"] = dtLangT.Select("ControlName='W1168'")[0]["ControlText"].ToString();
                    }
                    else
                    {
                        dr["IsError"] = dtLangT.Select("ControlName='W1169'")[0]["ControlText"].ToString();
                    }
                }

                this.Text = reportViewCommon.GetLangName(this.dtLang,"frm_Rpt_AutoCalibrateRecord","自动校秤记录");

                string DisplayName = DateTime.Now.ToString("yyMMddHHmmss"); 
                this.reportViewer1.LocalReport.DisplayName = this.Text + DisplayName;
                this.reportViewer1.Messages = new ReportViewMessageClass();
                this.reportViewer1.LocalReport.ReportPath = Application.StartupPath + @"\Forms\Reports\AutoCheckScaleRecordE.rdlc";
                this.reportViewer1.LocalReport.DataSources.Clear();
                // The name must match the dataset name declared inside the report file.
                this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("AutoCheckScaleRecord", dtRecord));
                this.reportViewer1.LocalReport.SetParameters(new ReportParameter("MachineID", (Mtd.MachineID)));
                this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PrintTime", (DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))));
                this.reportViewer1.LocalReport.SetParameters(new ReportParameter("LoginUser", (UserAuthority.Common.Mtd.UserName)));
                if (dtLangT != null)
                {
                    foreach (DataRow dr in dtLangT.Rows)
                    {
                        //设置控件文本
                        if (dr["ControlName"].ToString() == this.Name)
                        {
                            this.Text = dr["ControlText"].ToString();
                        }
                        else
                        {
                            // These two words were already written into the IsError column, so
                            // they are not sent as parameters.
                            if (dr["ControlName"].ToString() == "W1168" || dr["ControlName"].ToString() == "W1169")
                            {
                                continue;
                            }

                            // Every other row becomes a parameter named by its ControlName, so the
                            // report has to declare each of those names.
                            ReportParameter rp = new ReportParameter(dr["ControlName"].ToString(), dr["ControlText"].ToString());
                            this.reportViewer1.LocalReport.SetParameters(rp);
                        }
                    }
                }
                this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
                this.reportViewer1.ZoomMode = ZoomMode.PageWidth;
                this.reportViewer1.ZoomPercent = 100;
                // Renders only after the data source and all parameters are in place.
                this.reportViewer1.RefreshReport();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }
    }
}
