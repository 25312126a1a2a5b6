/*
 * Lets the user look up weighing records by work order, formula code and time range, and reprint a
 * barcode label for one chosen record. The constructor picks the print station entry named
 * "MainBarcodePrint" and loads the optional label-language XML into ds. On Load, the date-range
 * combo is bound, and picking a range sets both pickers and runs a query. The query runs on a
 * background task, fills dtRpt and binds the grid back on the UI thread. Print reads the first
 * selected row, writes one log entry, then calls PrintBarcode once per copy; each call rewrites
 * the station's label items and calls TSCBarcodePrint.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Forms.frmTemplates;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 条码打印
    /// </summary>
    public partial class frm_PrintBarcode : FrmTemp1
    {
        /// <summary>
        /// Stays null if no station entry matches, and PrintBarcode then prints nothing. Its label
        /// items are overwritten on every print, so a value set by one print stays until a later
        /// print replaces it.
        /// </summary>
        private PrintBarcode printService;

        public frm_PrintBarcode()
        {
            InitializeComponent();

            printService = AutoWeighingSystem.Business.Common.SystemClass.LoadDeviceXml.printBarcodes
                .Where(sn => sn.StationName == ("MainBarcodePrint")).FirstOrDefault();
            // Runs before any print so the translation tables in ds are ready when PrintBarcode
            // reads them.
            GetBarcodeXML();
        }
        #region
        /// <summary>
        /// Written by the background query task and then bound to the grid inside Invoke on the UI
        /// thread.
        /// </summary>
        DataTable dtRpt = new DataTable();
        /// <summary>
        /// Filled only by GetBarcodeXML and read only by PrintBarcode.
        /// </summary>
        DataSet ds = new DataSet();
        B_Reports br = new B_Reports();
        #endregion
        private void frm_PrintBarcode_Load(object sender, EventArgs e)
        {
            bindCB();
            SetLanguage();
        }
        /// <summary>
        /// DisplayMember and ValueMember are set before DataSource so the bound rows show WordName
        /// and return WordCode from the start. Binding selects a row and raises
        /// SelectedIndexChanged, which sets the date pickers and starts the first query.
        /// </summary>
        void bindCB()
        {
            try
            {
                B_WordBank bw = new B_WordBank();

                cbDateRange.DisplayMember = "WordName";
                cbDateRange.ValueMember = "WordCode";
                DataTable dt = bw.GetWords("DateRange", 3, null);
                cbDateRange.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// If the file is missing, ds stays empty and PrintBarcode uses each item's own Text. A
        /// read error is shown to the user, and ds keeps whatever was read before the error.
        /// </summary>
        void GetBarcodeXML()
        {
            try
            {
                if (System.IO.File.Exists(Application.StartupPath + "/XML/Barcode.xml"))
                {
                    ds.ReadXml(Application.StartupPath + "/XML/Barcode.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// The filter values are read here on the UI thread before the task starts, because the
        /// task must not touch controls. The button stays disabled until the results are bound or
        /// the query throws, which keeps a second query from overlapping the first.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            btnQuery.Enabled = false;
            string sWo = this.txtWorkOrderNo.Text.Trim();
            DateTime sDtf = dtpFrom.Value;
            DateTime sDtt = dtpTo.Value;
            string sFc = this.txtFormulaCode.Text.Trim();
            Task tk = new Task(() =>
            {
                try
                {
                    frmWaitingBox fwb = new frmWaitingBox(delegate
                    {
                        dtRpt = br.GetPrintBarcode(sWo, sDtf, sDtt, sFc);
                    });

                    dgvWeighing.Invoke(new Action(() =>
                    {
                        // Clearing DataSource first and turning off AutoGenerateColumns makes the
                        // grid fill only the designer columns, matched by DataPropertyName, with
                        // no extra columns from dtRpt.
                        dgvWeighing.DataSource = null;
                        dgvWeighing.AutoGenerateColumns = false;
                        dgvWeighing.DataSource = dtRpt;
                        SetLanguage();
                        // Query button is enabled again here, or in the catch below if the query throws.
                        btnQuery.Enabled = true;
                    }));
                }
                catch (Exception ex)
                {
                    btnQuery.Invoke(new Action(() => btnQuery.Enabled = true));
                    MessageBox.Show(ex.Message);
                    Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DataBaseOperation);
                }

            });
            tk.Start();
        }

        /// <summary>
        /// A copy count that does not parse selects the box text so it can be typed again. A count
        /// of zero or less is still logged but prints nothing. For example, "3" gives one log line
        /// and three PrintBarcode calls. With no row selected, nothing happens. Cells are read by
        /// column name, so the hidden ProductNo column still gives its value. A null cell makes
        /// ToString throw, and the catch below shows the message.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                int iCopies = 0;
                if (int.TryParse(txtPages.Text, out iCopies))
                {
                    if (dgvWeighing.SelectedRows.Count > 0)
                    {
                        string sBarcode = dgvWeighing.SelectedRows[0].Cells["Barcode"].Value.ToString();
                        string sWorkOrderNo = dgvWeighing.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                        string sBatch = dgvWeighing.SelectedRows[0].Cells["Batch"].Value.ToString();
                        string sBatchWeight = dgvWeighing.SelectedRows[0].Cells["BatchWeight"].Value.ToString();
                        string sWeighingTime = dgvWeighing.SelectedRows[0].Cells["WeighingTime"].Value.ToString();
                        string sFormulaNo = dgvWeighing.SelectedRows[0].Cells["FormulaNo"].Value.ToString();
                        string sFormulaName = dgvWeighing.SelectedRows[0].Cells["FormulaName"].Value.ToString();
                        string sProductNo = dgvWeighing.SelectedRows[0].Cells["ProductNo"].Value.ToString();
                        ArrayList sl = new ArrayList();
                        // One entry covers the whole request, with the copy count in it, and is
                        // not repeated per copy.
                        sl.Add(string.Format(
                            "条码补印条码:{0}工单号:{1}批次:{2}配方名称:{3}配方编号:{4}产品编号:{5}批次重量:{6}时间:{7}份数{8}", sBarcode, sWorkOrderNo, sBatch, sFormulaName, sFormulaNo, sProductNo, sBatchWeight, sWeighingTime, iCopies));
                        Common.Log.GetIns().WriteReadmeLog(sl, Common.Log.LogType.System, "PrintBarcode");

                        for (int i = 1; i <= iCopies; i++)
                        {
                            PrintBarcode(sBarcode, sWorkOrderNo, sBatch, sFormulaName, sFormulaNo, sProductNo, sBatchWeight, sWeighingTime);
                        }
                    }
                }
                else
                {
                    this.txtPages.SelectAll();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 绑定时间段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue can be null while the combo is still being bound, so the handler
            // returns early in that case.
            if (cbDateRange.SelectedValue == null) return;

            // The value is a number of days counted back from today. For 7, From is midnight six
            // days ago and To is 23:59:59 today. For 1, only today is covered. A value that is not
            // a number throws here.
            int cDateRange = int.Parse(this.cbDateRange.SelectedValue.ToString());

            dtpFrom.Value = DateTime.Now.AddDays(-(cDateRange - 1)).Date;

            dtpTo.Value = DateTime.Now.AddDays(1).Date.AddSeconds(-1);

            // Changing the range runs a query at once without a button click.
            this.btnQuery_Click(null, null);
        }

        private void dgvWeighing_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Shows a 1-based row number in each row header.
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }

        private void frm_PrintBarcode_Shown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="Barcode">条码</param>//BarCode页面内容key barcode
        /// <param name="WorkOrderNo">工单编号</param>//WorkOrderNo页面内容key 工单号
        /// <param name="Batch">批次</param>//Batch页面内容key 批次
        /// <param name="FormulaName">配方名称</param>//FormulaName页面内容key 配方名称
        /// <param name="FormulaNo">配方编号</param>//FormulaNo页面内容key 配方编号
        /// <param name="ProductNo">产品编号</param>//ProductNo页面内容key 产品编号
        /// <param name="BatchWeight">批次重量</param>//BatchWeight页面内容key 批重
        /// <param name="WeighingTime">时间</param>//WeighingTime页面内容key 时间
        private void PrintBarcode(string Barcode, string WorkOrderNo, string Batch, string FormulaName, string FormulaNo, string ProductNo, string BatchWeight, string WeighingTime)
        {
            // Each label item's text is looked up in the BarcodeLanguage table. The lookup finds
            // the row whose WordCode equals item.Text and reads the column named by
            // Common.Mtd.Language. If no row matches, or the table is missing or empty, item.Text
            // is used unchanged. Content becomes that label followed by the value. Items with
            // other keys keep their previous Content.
            try
            {
                if (printService != null)
                {
                    if (printService.printWords != null)
                    {
                        foreach (var item in printService.printWords)
                        {
                            string st = item.Text;
                            if (ds.Tables.Count > 0 && ds.Tables.Contains("BarcodeLanguage") && ds.Tables["BarcodeLanguage"].Rows.Count > 0)
                            {
                                DataRow[] dr = ds.Tables["BarcodeLanguage"].Select(string.Format(@"WordCode='{0}'", item.Text));
                                st = dr.Length > 0 ? dr[0][Common.Mtd.Language].ToString() : item.Text;
                            }
                            switch (item.Key)
                            {
                                case "WorkOrderNo":
                                    item.Content = st + WorkOrderNo;
                                    break;
                                case "Batch":
                                    item.Content = st + Batch;
                                    break;
                                case "FormulaNo":
                                    item.Content = st + FormulaNo;
                                    break;
                                case "FormulaName":
                                    item.Content = st + FormulaName;
                                    break;
                                case "ProductNo":
                                    item.Content = st + ProductNo;
                                    break;
                                case "BatchWeight":
                                    // Only the weight gets a unit suffix. For example, "12.5"
                                    // prints as the label followed by "12.5 kg".
                                    item.Content = st + BatchWeight + " kg";
                                    break;
                                case "WeighingTime":
                                    item.Content = st + WeighingTime;
                                    break;
                                case "MachineName":
                                    // Filled from Common.Mtd.MachineID instead of from the
                                    // selected row.
                                    item.Content = st + Common.Mtd.MachineID;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    if (printService.printCodes != null)
                    {
                        // Every barcode item on the label gets the same code before
                        // TSCBarcodePrint is called.
                        printService.printCodes.ForEach(b => b.Code = Barcode);
                    }
                    printService.TSCBarcodePrint();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }
    }
}
