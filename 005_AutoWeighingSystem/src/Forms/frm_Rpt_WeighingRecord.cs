/*
 * Queries weighing records by work order, formula code, time range and a rubber-scale flag, shows
 * them in a read-only grid, and can export them to CSV or pass them to a report form for printing.
 * On load, the line column is hidden unless MachineType is 1, the date-range combo is bound, and
 * the shift combo is bound. Choosing a date range sets both pickers and starts a query. Choosing a
 * shift sets them as minute offsets from dtpFromDate, which the dtpFrom change handler keeps at
 * midnight of the chosen day. Export and print both rebuild a table from the grid and keep only
 * its visible columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using AutoScale.BLL;
using Common;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 称量记录查询
    /// </summary>
    public partial class frm_Rpt_WeighingRecord : AutoWeighingSystem.Forms.frmTemplates.FrmTemp2
    {
        #region =====Fields=====
        /// <summary>
        /// Latest query result. It is replaced on each query and bound to the grid.
        /// </summary>
        private DataTable dtRpt = new DataTable();

        #region 班别
        /// <summary>
        /// Shift rows read by id, StartTimeMinutes and EndTimeMinutes. It stays null until
        /// BindShiftEntry succeeds.
        /// </summary>
        private DataTable dtShiftEntry = null;
        /// <summary>
        /// Midnight of dtpFrom's date, used as the base for shift offsets. Only
        /// dtpFrom_ValueChanged updates it.
        /// </summary>
        private DateTime dtpFromDate; //开始时间
        #endregion
        private int cmbShiftEntryValue = 0;
        #endregion

        #region =====Constructor=====
        public frm_Rpt_WeighingRecord()
        {
            InitializeComponent();
        }
        #endregion

        #region =====Methods(Inner)=====
        /// <summary>
        /// Binding the date-range combo can raise its selection event, which sets the pickers and
        /// runs a query.
        /// </summary>
        private void frm_Rpt_WeighingRecord_Load(object sender, EventArgs e)
        {
            // Export and print drop this same column under the same condition.
            if (Common.Mtd.MachineType != 1 && dgvWeighing.Columns.Contains("LineID")) dgvWeighing.Columns["LineID"].Visible = false;

            bindCB();
            SetLanguage();
            BindShiftEntry();
        }

        /// <summary>
        /// 绑定时间段
        /// </summary>
        private void bindCB()
        {
            try
            {
                // The WordCode values are parsed as day counts by
                // cbDateRange_SelectedIndexChanged.
                B_WordBank bWordBank = new B_WordBank();
                //绑定
                cbDateRange.DisplayMember = "WordName";
                // The members are set before DataSource, so SelectedValue is already a WordCode
                // when the first selection event fires.
                cbDateRange.ValueMember = "WordCode";
                cbDateRange.DataSource = bWordBank.GetWords("DateRange", 3, null);
            }
            catch (Exception ex)
            {
                // On failure the combo stays unbound and no query is started from it.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Disabled so a second query cannot start while this one runs.
            btnQuery.Enabled = false;
            // The query runs on a worker task so the form stays responsive; the input values are
            // read on the UI thread before the task starts.
            string sWo = txtWorkOrderNo.Text.Trim();
            DateTime? sDtf = dtpFrom.Value;
            DateTime? sDtt = dtpTo.Value;
            string sFc = txtFormulaCode.Text.Trim();
            bool nsr = cbNotShowRubber.Checked;
            // The query is passed to frmWaitingBox as a callback that assigns dtRpt, which the
            // Invoke below then binds.
            Task execTask = new Task(() =>
            {
                try
                {
                    B_Reports br = new B_Reports();
                    //frmWaitingBox
                    frmWaitingBox fwb = new frmWaitingBox((obj, args) =>
                    {
                        dtRpt = br.GetWeighingRecord(sWo, sDtf, sDtt, sFc, nsr);
                    });
                    // The grid and button belong to the UI thread, so updates from the worker task
                    // go through Invoke.
                    dgvWeighing.Invoke(new Action(() =>
                    {
                        // Clearing the binding first discards the previous table's rows before the
                        // new one is attached.
                        dgvWeighing.DataSource = null;
                        dgvWeighing.DataSource = dtRpt;
                        SetLanguage();
                        // The button is enabled again here, or in the catch below if the query throws.
                        btnQuery.Enabled = true;
                        SetDecimalDigit(this);
                    }));
                }
                catch (Exception ex)
                {
                    btnQuery.Invoke(new Action(() => btnQuery.Enabled = true));
                    MessageBox.Show(ex.Message);
                    // The error is logged after the message box is dismissed.
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.业务层);
                }
            });
            execTask.Start();
        }

        /// <summary>
        /// With an empty grid nothing is written and no message is shown. Otherwise the CSV goes to
        /// WorkOrderCompletionPath\Export, named from the form title plus a 12-digit timestamp.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = DateTime.Now.ToString("yyMMddHHmmss");
                B_Common bCommon = new B_Common();
                DataTable dtExpo = bCommon.GetDgvToTable(dgvWeighing);
                if (dtExpo.Rows.Count > 0)
                {
                    if (Common.Mtd.MachineType != 1 && dtExpo.Columns.Contains("LineID")) dtExpo.Columns.Remove("LineID");

                    int columnCount = dtExpo.Columns.Count;
                    // Walks backward so removing a column never shifts one not yet visited. For
                    // example, with 3 columns, removing index 2 at i=3 leaves indexes 0 and 1
                    // intact.
                    for (int i = columnCount; 0 < i; i--)
                    {
                        DataColumn dc = dtExpo.Columns[i - 1];
                        if (dgvWeighing.Columns.Contains(dc.ColumnName) && dgvWeighing.Columns[dc.ColumnName].Visible)
                        {
                            // The caption takes the grid's header text so the export shows the
                            // same headings.
                            dc.Caption = dgvWeighing.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            dtExpo.Columns.Remove(dc);
                        }
                    }
                    CSVFileHelper csvfilehelper2 = new CSVFileHelper();
                    csvfilehelper2.SaveCSV_EncodingDefault(dtExpo, System.Configuration.ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + fileName + ".csv");
                    // The success text comes from the language table under W0140, with a built-in
                    // fallback.
                    DataRow[] drs = dtLang.Select("ControlName='W0140'");
                    string msg = (drs.Length > 0) ? drs[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(msg);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A value N sets dtpFrom to midnight N-1 days ago and dtpTo to 23:59:59 today, then
        /// queries. For N=1 that is today 00:00 to 23:59:59, and for N=3 it starts two days
        /// earlier.
        /// </summary>
        private void cbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDateRange.SelectedValue == null) return;
            int i = int.Parse(cbDateRange.SelectedValue.ToString());
            dtpFrom.Value = DateTime.Now.AddDays(-(i - 1)).Date;
            dtpTo.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);
            btnQuery_Click(null, null);
        }

        private void dgvWeighing_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Numbers rows from 1 in the row header.
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }

        private void cbNotShowRubber_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region 班别
        private void frm_Rpt_WeighingRecord_Shown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void dtpFrom_ValueChanged(object sender, EventArgs e)
        {
            try
            {

                // Drops the time part through a string round trip, so a shift offset of 480
                // minutes later yields 08:00 on this day.
                dtpFromDate = Convert.ToDateTime(dtpFrom.Value.ToString("yyyy-MM-dd"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region =====Methods(Outter)=====

        private void cmbShiftEntry_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Detached so setting dtpFrom to a shift start does not overwrite dtpFromDate with
                // that time. It is attached again at the end.
                dtpFrom.ValueChanged -= new EventHandler(dtpFrom_ValueChanged);
                // SelectedValue can be a DataRowView while BindShiftEntry sets DataSource before
                // ValueMember, so only Int32 values are used. Id 0 is ignored.
                if (dtShiftEntry.Rows.Count > 0 && cmbShiftEntry.SelectedValue.GetType() == typeof(Int32) && cmbShiftEntry.SelectedValue.ToString() != "0")
                {
                    cmbShiftEntryValue = Convert.ToInt32(cmbShiftEntry.SelectedValue.ToString());
                    var query = from q in dtShiftEntry.AsEnumerable()
                                where q.Field<Int32>("id") == cmbShiftEntryValue
                                select q;
                    if (query != null && query.ToList().Count > 0)
                    {
                        int startTimeMinutes = 0;
                        startTimeMinutes = query.FirstOrDefault().Field<int>("StartTimeMinutes");

                        int endTimeMinutes = 0;
                        endTimeMinutes = query.FirstOrDefault().Field<int>("EndTimeMinutes");

                        // With StartTimeMinutes 480 and EndTimeMinutes 1200, the range becomes
                        // 08:00 to 20:00 on dtpFromDate's day.
                        dtpFrom.Value = dtpFromDate.AddMinutes(startTimeMinutes);
                        dtpTo.Value = dtpFromDate.AddMinutes(endTimeMinutes);
                    }
                }
                dtpFrom.ValueChanged += new EventHandler(dtpFrom_ValueChanged);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 绑定班别
        /// </summary>
        public void BindShiftEntry()
        {
            try
            {
                B_Shifts bShift = new B_Shifts();
                // DataSource is assigned before DisplayMember and ValueMember, so the selection
                // handler first runs without an id value.
                dtShiftEntry = bShift.GetShiftEntryByDate();
                cmbShiftEntry.DataSource = dtShiftEntry;
                cmbShiftEntry.DisplayMember = "ShiftName";
                cmbShiftEntry.ValueMember = "id";
            }
            catch
            {
                // Errors are passed up to the load handler instead of being shown here.
                throw;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = DateTime.Now.ToString("yyMMddHHmmss");
                B_Common bCommon = new B_Common();
                DataTable dtExpo = bCommon.GetDgvToTable(dgvWeighing);

                // Unlike export, an empty grid shows the W0850 text, or its fallback, and stops.
                if (dtExpo.Rows.Count <= 0)
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0850'");
                    string msg = (drs.Length > 0) ? drs[0]["ControlText"].ToString() : "缺少可打印的数据";
                    MessageBox.Show(msg);

                    return;
                }

                if (Common.Mtd.MachineType != 1 && dtExpo.Columns.Contains("LineID")) dtExpo.Columns.Remove("LineID");

                int columnCount = dtExpo.Columns.Count;
                for (int i = columnCount; 0 < i; i--)
                {
                    DataColumn dc = dtExpo.Columns[i - 1];
                    if (dgvWeighing.Columns.Contains(dc.ColumnName) && dgvWeighing.Columns[dc.ColumnName].Visible)
                    {
                        dc.Caption = dgvWeighing.Columns[dc.ColumnName].HeaderText;
                    }
                    else
                    {
                        dtExpo.Columns.Remove(dc);
                    }
                }

                // The filtered table and the language table go to the report form, which is shown
                // modally.
                ReportsForms.frm_Rpt_RdlcWeighingRecord fc = new ReportsForms.frm_Rpt_RdlcWeighingRecord(dtExpo, dtLang);
                fc.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

    }
}
