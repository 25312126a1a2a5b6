/*
 * Queries one of three reports for the selected tab (hourly output, daily output or material
 * consumption), draws it as a chart and shows it in a grid with an added total row. The export
 * button saves the current tab's chart as an image. Each tab's last query result is kept in its
 * own DataTable so export can check that data exists. Display texts start with built-in defaults,
 * which Load replaces from dtLang. Switching tabs changes the date picker format and width. The
 * zero-value checkbox re-runs the query for the current tab.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Common;
using AutoScale.BLL.BLLCommon;
using AutoScale.BLL.Forms;
using System.IO;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_Rpt_DataAnalyse : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Business object that runs the three report queries called from queryData.
        /// </summary>
        B_Rpt_DataAnalyse brd = new B_Rpt_DataAnalyse();

        /// <summary>
        /// Last query result for each tab; null until that tab has been queried. btnExportImg_Click
        /// refuses to export a tab whose table is null or has no rows.
        /// </summary>
        DataTable dtCropDay = null;
        DataTable dtCropHour = null;
        DataTable dtMaterialUseAnalyse = null;

        #region 多语言
        /// <summary>
        /// Default display texts. Load replaces each one with ControlText from the dtLang row whose
        /// ControlName equals the field name, and keeps the default if no row matches.
        /// </summary>
        private string W0859 = "数据分析报表";
        private string W0865 = "时产量统计";
        private string W0866 = "日产量统计";
        private string W0867 = "原料耗用统计";
        private string W0872 = "未查询到数据";
        private string W0873 = "日产量(kg)"; 
        private string W0874 = "时产量(kg)";
        private string W0876 = "截止日期与开始日期的范围应在30天之内";
        private string W0877 = "截止时间与开始时间的范围应在24小时之内";
        private string W0878 = "总计(kg)";
        #endregion
        public frm_Rpt_DataAnalyse()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the default range to the whole current day. On day D, the finish value is D+1
        /// 00:00:00 minus one second, so D 23:59:59.
        /// </summary>
        private void frm_Rpt_DataAnalyse_Load(object sender, EventArgs e)
        {
            try
            {
                dtpStartTime.Value = DateTime.Now.Date;
                dtpFinishTime.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);
                dtpStartTime.Width = 152;
                dtpFinishTime.Width = 152;

                ChartUse.SetChartStyle(chartCropDay);
                ChartUse.SetChartStyle(chartCropHour);
                ChartUse.SetChartStyle(chartMaterialUseAnalyse);
                // Removes the placeholder Series1 added by the designer, so the charts stay empty
                // until the first query.
                chartCropHour.Series.Clear();
                chartCropDay.Series.Clear();
                chartMaterialUseAnalyse.Series.Clear();
                #region 多语言
                // Each lookup takes the first matching row only, so a duplicate ControlName entry
                // is ignored.
                DataRow[] drs = dtLang.Select("ControlName='W0865'");
                W0865 = drs.Length == 0 ? W0865 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0866'");
                W0866 = drs.Length == 0 ? W0866 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0867'");
                W0867 = drs.Length == 0 ? W0867 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0872'");
                W0872 = drs.Length == 0 ? W0872 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0873'");
                W0873 = drs.Length == 0 ? W0873 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0874'");
                W0874 = drs.Length == 0 ? W0874 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0859'");
                W0859 = drs.Length == 0 ? W0859 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0876'");
                W0876 = drs.Length == 0 ? W0876 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0877'");
                W0877 = drs.Length == 0 ? W0877 : drs[0]["ControlText"].ToString();
                drs = dtLang.Select("ControlName='W0878'");
                W0878 = drs.Length == 0 ? W0878 : drs[0]["ControlText"].ToString();                
                #endregion
                // Also called at the end of queryData, after each grid is rebound.
                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Exceptions from queryData are rethrown there and shown in a message box here.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                queryData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Only changes the pickers and checkbox; it does not re-query, so each grid keeps the
        /// previous result for its tab. The daily and material tabs use date-only pickers, since
        /// queryData truncates both values to midnight for those tabs. The hourly tab keeps the
        /// full time.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControl1.SelectedTab == tpCropDay)
                {
                    dtpStartTime.CustomFormat = "yyyy-MM-dd";
                    dtpFinishTime.CustomFormat = "yyyy-MM-dd";
                    dtpStartTime.Width = 90;
                    dtpFinishTime.Width = 90;
                    chkShowZero.Enabled = true;
                }
                else if (tabControl1.SelectedTab == tpCropHour)
                {
                    dtpStartTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                    dtpFinishTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
                    dtpStartTime.Width = 152;
                    dtpFinishTime.Width = 152;
                    chkShowZero.Enabled = true;
                }
                else if (tabControl1.SelectedTab == tpMaterialUseAnalyse)
                {
                    dtpStartTime.CustomFormat = "yyyy-MM-dd";
                    dtpFinishTime.CustomFormat = "yyyy-MM-dd";
                    dtpStartTime.Width = 90;
                    dtpFinishTime.Width = 90;
                    // The material query always passes true for its third argument and never reads
                    // this checkbox, so it is disabled on this tab.
                    chkShowZero.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Re-runs the query for the current tab with the new checkbox value. btnQuery_Click
        /// ignores its null sender and args.
        /// </summary>
        private void chkShowZero_CheckedChanged(object sender, EventArgs e)
        {
            btnQuery_Click(null, null);
        }

        private void chkBarShowValue_CheckedChanged(object sender, EventArgs e)
        {
            btnQuery_Click(null, null);
        }

        private void chkPieSortByPercent_CheckedChanged(object sender, EventArgs e)
        {
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// Checks the stored table for the active tab before opening the dialog, then saves that
        /// tab's chart in the format chosen by the file extension.
        /// </summary>
        private void btnExportImg_Click(object sender, EventArgs e)
        {
            try
            {
                string savePath = "";
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Filter = "bmp|*.bmp|jpg|*.jpg|png|*.png|gif|*.gif";
                saveFile.DefaultExt = "jpg";
                // The folder is created before the dialog opens, so InitialDirectory always points
                // to an existing path.
                string importPath = Common.Mtd.ImportPath + "\\DataAnalyse\\";
                if (!Directory.Exists(importPath))
                {
                    Directory.CreateDirectory(importPath);
                }
                saveFile.InitialDirectory = importPath;
                // The {0} placeholder is filled below with the title of the active tab. The
                // timestamp uses the pattern yyyy-MM-dd-HH-mm-ss.
                saveFile.FileName = W0859 + "-{0}-MachineID[" + Common.Mtd.MachineID + "]-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
                if (tabControl1.SelectedTab == tpCropDay)
                {
                    if (dtCropDay == null || dtCropDay.Rows.Count < 1)
                    {
                        MessageBox.Show(W0872);
                        return;
                    }
                    saveFile.FileName = string.Format(saveFile.FileName, W0866);
                }
                else if (tabControl1.SelectedTab == tpCropHour)
                {
                    if (dtCropHour == null || dtCropHour.Rows.Count < 1)
                    {
                        MessageBox.Show(W0872);
                        return;
                    }
                    saveFile.FileName = string.Format(saveFile.FileName, W0865);
                }
                else if (tabControl1.SelectedTab == tpMaterialUseAnalyse)
                {
                    if (dtMaterialUseAnalyse == null || dtMaterialUseAnalyse.Rows.Count < 1)
                    {
                        MessageBox.Show(W0872);
                        return;
                    }
                    saveFile.FileName = string.Format(saveFile.FileName, W0867);
                }
                if (saveFile.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                savePath = saveFile.FileName;
                // Keeps the last four characters of the path. For example, "report.png" gives
                // ".png". Any suffix not listed, such as ".jpeg" (which gives "jpeg"), falls back
                // to Jpeg.
                string picformat = savePath.Remove(0, savePath.Length - 4);
                System.Windows.Forms.DataVisualization.Charting.ChartImageFormat imageformat = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Jpeg;
                switch (picformat)
                {
                    case ".bmp": imageformat = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp; break;
                    case ".jpg": imageformat = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Jpeg; break;
                    case ".gif": imageformat = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Gif; break;
                    case ".png": imageformat = System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Png; break;
                }
                if (tabControl1.SelectedTab == tpCropDay)
                {
                    chartCropDay.SaveImage(savePath, imageformat);
                }
                else if (tabControl1.SelectedTab == tpCropHour)
                {
                    chartCropHour.SaveImage(savePath, imageformat);
                }
                else if (tabControl1.SelectedTab == tpMaterialUseAnalyse)
                {
                    chartMaterialUseAnalyse.SaveImage(savePath, imageformat);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
                
        /// <summary>
        /// First checks the range for the active tab, then queries that tab's data, draws the chart
        /// and binds the grid.
        /// </summary>
        private void queryData()
        {
            try
            {
                #region 校验
                if (tabControl1.SelectedTab == tpCropDay)
                {
                    // Uses the absolute difference, so a finish time before the start time is
                    // limited by size as well. For example, a 40-day span exceeds 30: the finish
                    // is reset to start plus 30 days and the method returns without querying, so
                    // the user must click again.
                    double dtpDiffDate = (dtpFinishTime.Value - dtpStartTime.Value).TotalDays;
                    if (Math.Abs(dtpDiffDate) > 30)
                    {
                        MessageBox.Show(W0876);
                        dtpFinishTime.Value = dtpStartTime.Value.AddDays(30);
                        dtpFinishTime.Focus();
                        return;
                    }
                }
                else if (tabControl1.SelectedTab == tpCropHour)
                {
                    // Same rule in hours. A 30-hour span resets the finish to start plus 24 hours
                    // and returns.
                    double dtpDiffDate = (dtpFinishTime.Value - dtpStartTime.Value).TotalHours;
                    if (Math.Abs(dtpDiffDate) > 24)
                    {
                        MessageBox.Show(W0877);
                        dtpFinishTime.Value = dtpStartTime.Value.AddHours(24);
                        dtpFinishTime.Focus();
                        return;
                    }
                }
                #endregion

                #region 产量
                if (tabControl1.SelectedTab == tpCropDay)
                {
                    // Both ends are truncated to midnight, so the time part of each picker is
                    // ignored.
                    string startTime = dtpStartTime.Value.Date.ToString(DateFormatConst.DBDateTimeFormat);
                    string finishTime = dtpFinishTime.Value.Date.ToString(DateFormatConst.DBDateTimeFormat);
                    dtCropDay = brd.GetDayCrop(startTime, finishTime, chkShowZero.Checked);
                    // The chart is drawn before the total row is added, so the total never appears
                    // as a bar.
                    ChartUse.GraphBarChart(dtCropDay, chartCropDay, W0873, true);
                    // Null weights count as 0 in the sum.
                    double sum = dtCropDay.AsEnumerable().Sum(dr => dr["Weight"]==DBNull.Value ? 0 : Convert.ToDouble(dr["Weight"]));
                    // Adds values by column position: label first, then weight. The grid binds its
                    // Date and Weight columns to these.
                    dtCropDay.Rows.Add(W0878, sum);
                    dgvCropDay.AutoGenerateColumns = false;
                    dgvCropDay.DataSource = dtCropDay;
                }
                else if (tabControl1.SelectedTab == tpCropHour)
                {
                    // The hourly query passes the full date and time. Validation above keeps this
                    // range within 24 hours.
                    string startTime = dtpStartTime.Value.ToString(DateFormatConst.DBDateTimeFormat);
                    string finishTime = dtpFinishTime.Value.ToString(DateFormatConst.DBDateTimeFormat);
                    dtCropHour = brd.GetHourCrop(startTime, finishTime, chkShowZero.Checked);
                    ChartUse.GraphBarChart(dtCropHour, chartCropHour, W0874, true);
                    double sum = dtCropHour.AsEnumerable().Sum(dr => dr["Weight"]==DBNull.Value ? 0 : Convert.ToDouble(dr["Weight"]));
                    dtCropHour.Rows.Add(W0878, sum);
                    dgvCropHour.AutoGenerateColumns = false;
                    dgvCropHour.DataSource = dtCropHour;
                }
                else if (tabControl1.SelectedTab == tpMaterialUseAnalyse)
                {
                    string startTime = dtpStartTime.Value.Date.ToString(DateFormatConst.DBDateTimeFormat);
                    string finishTime = dtpFinishTime.Value.Date.ToString(DateFormatConst.DBDateTimeFormat);
                    // The third argument is fixed at true, so chkShowZero has no effect on this
                    // query.
                    dtMaterialUseAnalyse = brd.GetMaterialUseAnalyse(startTime, finishTime, true);
                    ChartUse.GraphPieChart(dtMaterialUseAnalyse, chartMaterialUseAnalyse);

                    double sum = dtMaterialUseAnalyse.AsEnumerable().Sum(dr => dr["Weight"]==DBNull.Value ? 0 : Convert.ToDouble(dr["Weight"]));
                    // The total row goes into a copy, so the stored table, which the pie chart and
                    // export check use, holds material rows only. The percent cell of the total
                    // row is left as an empty string.
                    DataTable dtTemp = dtMaterialUseAnalyse.Copy();
                    dtTemp.Rows.Add(W0878, sum, "");
                    dgvMaterialUseAnalyse.AutoGenerateColumns = false;
                    dgvMaterialUseAnalyse.DataSource = dtTemp;
                }
                #endregion

                SetDecimalDigit(this);
            }
            catch 
            {
                throw;
            }
        }
    }
}
