/*
 * Query screen for weighing recheck records. Choosing a date range fills both date pickers and
 * runs a query. The query runs on a background task that stores its result in dtRpt and then binds
 * it to the grid on the UI thread. Print and export copy the grid into a table, keep only the
 * visible columns, and use the header texts as column captions. Rows are numbered and their
 * weighing value is coloured as they change state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Configuration;
using AutoScale.BLL;


namespace AutoWeighingSystem.Forms
{
    public partial class frm_Rpt_WeighingRecheckRecord : AutoWeighingSystem.Forms.frmTemplates.FrmTemp2
    {
        /// <summary>
        /// Shared between the background query, which assigns it, and the UI-thread code that binds
        /// it to the grid.
        /// </summary>
        DataTable dtRpt = new DataTable();

        public frm_Rpt_WeighingRecheckRecord()
        {
            InitializeComponent();
        }

        private void frm_Rpt_WeighingRecheckRecord_Load(object sender, EventArgs e)
        {
            bindCB();
            SetLanguage();
            // Hiding these columns also removes them from prints and exports, because both keep
            // only the visible grid columns.
            if (Common.Mtd.UserLevel < 9)
            {
                RecheckingValue.Visible = false;
                RecheckingTime.Visible = false;
            }
            SetDecimalDigit(this);
        }

        private void bindCB()
        {
            try
            {
                AutoScale.BLL.B_WordBank bw = new AutoScale.BLL.B_WordBank();
                cbDateRange.DisplayMember = "WordName";
                cbDateRange.ValueMember = "WordCode";
                // Each WordCode is later parsed with int.Parse as a day count in
                // cbDateRange_SelectedIndexChanged, so these codes must be numeric.
                cbDateRange.DataSource = bw.GetWords("DateRange", 3, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the grid is bound or the catch block re-enables it,
            // which blocks overlapping queries.
            btnQuery.Enabled = false;
            // The input values are read on the UI thread before the task starts.
            string sWo = txtWorkOrderNo.Text.Trim();
            DateTime sDtf = dtpFrom.Value;
            DateTime sDtt = dtpTo.Value;
            string sFc = txtFormulaCode.Text.Trim();
            Task t = new Task(() =>
            {
                try
                {
                    AutoScale.BLL.AWS.B_Reports br = new AutoScale.BLL.AWS.B_Reports();
                    // The grid is bound from dtRpt right after this constructor returns, so the
                    // query result is expected to be stored by then.
                    frmWaitingBox fw = new frmWaitingBox((obj, args) =>
                    {
                        dtRpt = br.GetWeighingRecheckRecord(sWo, sDtf, sDtt, sFc);
                    });
                    
                    // Without a window handle, Invoke has no UI thread to marshal to, so the task
                    // ends without binding.
                    if (!this.IsHandleCreated)
                    {
                        
                        return;
                    }
                    // Grid and button changes must happen on the UI thread, so they are marshalled
                    // through Invoke.
                    dgvWeighing.Invoke(new Action(() => 
                    {
                        dgvWeighing.AutoGenerateColumns = false;
                        dgvWeighing.DataSource = dtRpt;
                        btnQuery.Enabled = true;
                    }));                    
                }
                catch (Exception ex)
                {
                    
                    MessageBox.Show(ex.Message);
                    Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.页面错误);
                    // This catch runs on the task thread, so re-enabling the button also goes
                    // through Invoke.
                    this.Invoke(new Action(() =>btnQuery.Enabled = true));
                }
            });
            t.Start();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {

                string exportTime = DateTime.Now.ToString("yyMMddHHmmss");
                DataTable dt = new AutoScale.BLL.B_Common().GetDgvToTable(dgvWeighing);
                if (dt.Rows.Count > 0)
                {
                    //删除dt 多余的列
                    int dtColCount = dt.Columns.Count;
                    // Walks from the last column to the first so that removing a column does not
                    // shift the indexes still to be visited.
                    for (int i = dtColCount; i > 0; i--)
                    {
                        DataColumn dc = dt.Columns[i - 1];
                        if (dgvWeighing.Columns.Contains(dc.ColumnName) && dgvWeighing.Columns[dc.ColumnName].Visible)
                        {
                            dc.Caption = dgvWeighing.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            dt.Columns.Remove(dc);
                        }
                    }

                    Common.CSVFileHelper cf = new Common.CSVFileHelper();
                    // The file name is the configured path plus "\Export\", the form title, the
                    // yyMMddHHmmss timestamp and ".csv".
                    cf.SaveCSV_EncodingDefault(dt, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\"+this.Text+ exportTime+".csv");

                    // The message text is looked up by control code in the language table, with
                    // built-in text used when no row matches.
                    DataRow[] drs = dtLang.Select("ControlName='W0140'");
                    string exText = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(exText);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);

            }

        }

        private void cbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbDateRange.SelectedValue==null)return;
            int i = int.Parse(cbDateRange.SelectedValue.ToString());
            // With a value of 7, From becomes midnight six days ago and To becomes 23:59:59 today;
            // with 1, the range covers only today.
            dtpFrom.Value = DateTime.Now.AddDays(-(i-1)).Date;
            dtpTo.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);
            btnQuery_Click(null, null);
        }

        private void dgvWeighing_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Shows a 1-based row number in the row header.
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
            if (e.Row.Index < 0) return;
            // Only overweight is flagged. With setting 10.00 and tolerance 0.50, weighing 10.60
            // gives 0.60 > 0.50 and turns red, while 9.00 gives -1.00 and stays black.
            if (decimal.Parse(e.Row.Cells["WeighingValue"].Value.ToString()) - decimal.Parse(e.Row.Cells["SettingValue"].Value.ToString()) > decimal.Parse(e.Row.Cells["Tolerance"].Value.ToString()))
            {
                e.Row.Cells["WeighingValue"].Style.ForeColor = Color.Red;
            }
            else
            {
                e.Row.Cells["WeighingValue"].Style.ForeColor = Color.Black;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string prtTime = DateTime.Now.ToString("yyMMddHHmmss");
                DataTable dt = new AutoScale.BLL.B_Common().GetDgvToTable(dgvWeighing);
                // An empty grid shows a localized message and opens no report.
                if (dt.Rows.Count <= 0)
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0850'");
                    string exText = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "缺少可打印的数据";
                    MessageBox.Show(exText);
                    return;
                }

                //删除dt 多余的列
                int dtColCount = dt.Columns.Count;
                for (int i = dtColCount; i > 0; i--)
                {
                    DataColumn dc = dt.Columns[i - 1];
                    if (dgvWeighing.Columns.Contains(dc.ColumnName) && dgvWeighing.Columns[dc.ColumnName].Visible)
                    {
                        dc.Caption = dgvWeighing.Columns[dc.ColumnName].HeaderText;
                    }
                    else
                    {
                        dt.Columns.Remove(dc);
                    }
                }


                // The report form gets the trimmed table and the language table, and opens
                // modally.
                ReportsForms.frm_Rpt_RdlcWeighingRecheckRecord fr = new ReportsForms.frm_Rpt_RdlcWeighingRecheckRecord(dt, this.dtLang);
                fr.ShowDialog();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }
    }
}
