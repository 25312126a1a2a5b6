/*
 * Base form for reports over a time range. On load it sets the range to today and runs the query.
 * Subclasses override Grid, Query and ReportForm. A query binds its result to Grid, then reapplies
 * language and decimal settings. Export and print both build their table through GetShownTable, so
 * each sees only the visible columns, titled as on screen. Failures are shown in a message box,
 * and only query failures are also written to the error log.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL;
using Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 按时间段查询的报表：异常记录、操作日志，及另按工单编号、配方编号筛选的生产配料记录、碎片化称重记录
    /// （前两者隐藏筛选栏 panel2）。打开时查询当天，可导出 CSV 与打印；各报表给出自己的表格、查询和打印用的报表窗体
    /// </summary>
    public partial class frm_Rpt_PeriodReport : frmTemplates.FrmTemp2
    {
        public frm_Rpt_PeriodReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示查询结果的表格
        /// </summary>
        protected virtual DataGridView Grid
        {
            get { return null; }
        }

        /// <summary>
        /// 按画面上的条件查询
        /// </summary>
        protected virtual DataTable Query()
        {
            return new DataTable();
        }

        /// <summary>
        /// 打印用的报表窗体，dt 为表格中显示的列
        /// </summary>
        protected virtual Form ReportForm(DataTable dt)
        {
            return null;
        }

        private void frm_Rpt_PeriodReport_Load(object sender, EventArgs e)
        {
            // 默认查询当天
            dtpFrom.Value = DateTime.Now.Date;
            // For any day D, the range runs from D 00:00:00 to D 23:59:59.
            dtpTo.Value = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            // The handler is called directly with null arguments, which it does not use.
            btnQuery_Click(null, null);
        }

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                Grid.DataSource = Query();
                // Reapplied after every bind, not just once at load.
                SetLanguage();
                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.业务层);
            }
        }

        /// <summary>
        /// 表格中显示的列，标题为画面上的列名
        /// </summary>
        private DataTable GetShownTable()
        {
            DataTable dtExpo = new B_Common().GetDgvToTable(Grid);
            // Walks backwards because removing a column shifts later indexes down; with columns A,
            // B (hidden), C, a forward loop would remove B and then skip C.
            for (int i = dtExpo.Columns.Count; 0 < i; i--)
            {
                DataColumn dc = dtExpo.Columns[i - 1];
                // Finds the grid column by the table column's name, so the two names must match.
                if (Grid.Columns[dc.ColumnName].Visible)
                {
                    // Export and print use the on-screen header text as the column title.
                    dc.Caption = Grid.Columns[dc.ColumnName].HeaderText;
                }
                else
                {
                    dtExpo.Columns.Remove(dc);
                }
            }
            return dtExpo;
        }

        protected void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The timestamp uses two digits each for year, month, day, hour, minute and
                // second.
                string fileName = DateTime.Now.ToString("yyMMddHHmmss");
                DataTable dtExpo = GetShownTable();
                // An empty table exports nothing and shows no message.
                if (dtExpo.Rows.Count > 0)
                {
                    CSVFileHelper csvfilehelper = new CSVFileHelper();
                    // The path is the WorkOrderCompletionPath setting, then \Export\, then the
                    // window title, the timestamp and .csv. A missing setting throws here, and the
                    // catch below shows the error.
                    csvfilehelper.SaveCSV_EncodingDefault(dtExpo, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + fileName + ".csv");
                    // The message text is looked up in dtLang by control name, with the Chinese
                    // text as the fallback.
                    DataRow[] drs = dtLang.Select("ControlName='W0140'");
                    MessageBox.Show((drs.Length > 0) ? drs[0]["ControlText"].ToString() : "执行成功");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dtExpo = GetShownTable();
                if (dtExpo.Rows.Count <= 0)
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0850'");
                    MessageBox.Show((drs.Length > 0) ? drs[0]["ControlText"].ToString() : "缺少可打印的数据");
                    return;
                }
                // The report window receives the same visible-column table and is shown modally.
                ReportForm(dtExpo).ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected void dgvReport_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Row headers count from 1, so row index 0 shows "1".
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }
    }
}
