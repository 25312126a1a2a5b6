/*
 * Shows automatic scale-calibration records for a chosen time range and calibration type in a
 * grid, and can print them. Load reads two localized type labels from dtLang, sets the pickers to
 * the whole of today and fills the type combo. Shown then runs the first query. Changing the combo
 * sets the CalibrateTypeTxt filter and queries again. Each query binds the table from
 * B_WeighingRecord, rewrites the type cells into labelled text and marks error rows, and printing
 * and export copy that rewritten grid through B_Common.GetDgvToTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using Common;
using System.Configuration;
using AutoWeighingSystem.Forms.ReportsForms;
using AutoWeighingSystem.Forms.frmTemplates;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_Rpt_AutoCalibrateRecord : FrmTemp2
    {
        /// <summary>
        /// 校秤类型文本
        /// </summary>
        private string CalibrateTypeTxt = string.Empty;

        /// <summary>
        /// Localized labels for type 0 and type 1, set in Load before BindCalibrateType, which puts
        /// them after the "0-" and "1-" prefixes.
        /// </summary>
        private String CalibrateTypeTxt1 = string.Empty;
        private String CalibrateTypeTxt2 = string.Empty;

        public frm_Rpt_AutoCalibrateRecord()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Rpt_AutoCalibrateRecord_Load(object sender, EventArgs e)
        {
            // Each lookup falls back to a built-in Chinese label when dtLang has no row for the
            // key. These texts must be set before BindCalibrateType runs, since the combo items
            // are built from them.
            DataRow[] drArray = dtLang.Select("ControlName='W1129'");
            CalibrateTypeTxt1 = drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校秤";
            drArray = dtLang.Select("ControlName='W0256'");
            CalibrateTypeTxt2 = drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "校准";

            // The range covers today from 00:00:00 to 23:59:59. The pickers show this as 00:00 and
            // 23:59, because their CustomFormat omits seconds.
            string startTime = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            string endTime = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
            dtpFrom.Value = DateTime.Parse(startTime);
            dtpTo.Value = DateTime.Parse(endTime);
            // With column generation off, only the designer columns appear, matched to table
            // fields by DataPropertyName.
            this.dgvAutoCalibrate.AutoGenerateColumns = false;

            // Setting the combo's DataSource here can raise SelectedIndexChanged before
            // ValueMember is assigned. SelectedValue is then the row object rather than an int, so
            // the handler leaves the type filter empty.
            BindCalibrateType();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 控件代码

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The query and export code finds grid columns by their Name ("CalibrateType", "IsError",
        /// "RealValue"), so renaming these columns breaks that lookup.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvAutoCalibrate;
        private DataGridViewTextBoxColumn MachineID;
        private DataGridViewTextBoxColumn RecordNo;
        private DataGridViewTextBoxColumn CalibrateType;
        private DataGridViewTextBoxColumn ScaleNo;
        private DataGridViewTextBoxColumn StandardValue;
        private DataGridViewTextBoxColumn Tolerance;
        private DataGridViewTextBoxColumn RealValue;
        private DataGridViewTextBoxColumn EndTime;
        private DataGridViewCheckBoxColumn IsError;
        private Button btnPrint;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private Label lblCalibrateType;
        private ComboBox cmbCalibrateType;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvAutoCalibrate = new System.Windows.Forms.DataGridView();
            this.MachineID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RecordNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalibrateType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StandardValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RealValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsError = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblCalibrateType = new System.Windows.Forms.Label();
            this.cmbCalibrateType = new System.Windows.Forms.ComboBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnQuery = new System.Windows.Forms.Button();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAutoCalibrate)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvAutoCalibrate
            // 
            this.dgvAutoCalibrate.AllowUserToAddRows = false;
            this.dgvAutoCalibrate.AllowUserToDeleteRows = false;
            this.dgvAutoCalibrate.AllowUserToResizeRows = false;
            this.dgvAutoCalibrate.BackgroundColor = System.Drawing.Color.White;
            this.dgvAutoCalibrate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAutoCalibrate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MachineID,
            this.RecordNo,
            this.CalibrateType,
            this.ScaleNo,
            this.StandardValue,
            this.Tolerance,
            this.RealValue,
            this.EndTime,
            this.IsError});
            this.dgvAutoCalibrate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAutoCalibrate.Location = new System.Drawing.Point(0, 51);
            this.dgvAutoCalibrate.Name = "dgvAutoCalibrate";
            this.dgvAutoCalibrate.ReadOnly = true;
            this.dgvAutoCalibrate.RowHeadersVisible = false;
            this.dgvAutoCalibrate.RowTemplate.Height = 23;
            this.dgvAutoCalibrate.Size = new System.Drawing.Size(944, 708);
            this.dgvAutoCalibrate.TabIndex = 9;
            // 
            // MachineID
            // 
            this.MachineID.DataPropertyName = "MachineID";
            this.MachineID.HeaderText = "机台编号";
            this.MachineID.Name = "MachineID";
            this.MachineID.ReadOnly = true;
            this.MachineID.Visible = false;
            // 
            // RecordNo
            // 
            this.RecordNo.DataPropertyName = "RecordNo";
            this.RecordNo.HeaderText = "序号";
            this.RecordNo.Name = "RecordNo";
            this.RecordNo.ReadOnly = true;
            this.RecordNo.Width = 60;
            // 
            // CalibrateType
            // 
            this.CalibrateType.DataPropertyName = "CalibrateType";
            this.CalibrateType.HeaderText = "校秤类型";
            this.CalibrateType.Name = "CalibrateType";
            this.CalibrateType.ReadOnly = true;
            this.CalibrateType.Width = 120;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            // 
            // StandardValue
            // 
            this.StandardValue.DataPropertyName = "StandardValue";
            this.StandardValue.HeaderText = "设定值(kg)";
            this.StandardValue.Name = "StandardValue";
            this.StandardValue.ReadOnly = true;
            this.StandardValue.Width = 120;
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            this.Tolerance.HeaderText = "允差(kg)";
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.ReadOnly = true;
            // 
            // RealValue
            // 
            this.RealValue.DataPropertyName = "RealValue";
            this.RealValue.HeaderText = "校秤值(kg)";
            this.RealValue.Name = "RealValue";
            this.RealValue.ReadOnly = true;
            this.RealValue.Width = 120;
            // 
            // EndTime
            // 
            this.EndTime.DataPropertyName = "EndTime";
            this.EndTime.HeaderText = "时间";
            this.EndTime.Name = "EndTime";
            this.EndTime.ReadOnly = true;
            this.EndTime.Width = 160;
            // 
            // IsError
            // 
            this.IsError.DataPropertyName = "IsError";
            this.IsError.HeaderText = "是否异常";
            this.IsError.Name = "IsError";
            this.IsError.ReadOnly = true;
            this.IsError.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IsError.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblCalibrateType);
            this.panel1.Controls.Add(this.cmbCalibrateType);
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(944, 51);
            this.panel1.TabIndex = 8;
            // 
            // lblCalibrateType
            // 
            this.lblCalibrateType.Location = new System.Drawing.Point(47, 15);
            this.lblCalibrateType.Name = "lblCalibrateType";
            this.lblCalibrateType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCalibrateType.Size = new System.Drawing.Size(95, 20);
            this.lblCalibrateType.TabIndex = 8;
            this.lblCalibrateType.Text = "校秤类型";
            this.lblCalibrateType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbCalibrateType
            // 
            this.cmbCalibrateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCalibrateType.FormattingEnabled = true;
            this.cmbCalibrateType.Location = new System.Drawing.Point(165, 14);
            this.cmbCalibrateType.Name = "cmbCalibrateType";
            this.cmbCalibrateType.Size = new System.Drawing.Size(121, 20);
            this.cmbCalibrateType.TabIndex = 7;
            this.cmbCalibrateType.SelectedIndexChanged += new System.EventHandler(this.cmbCalibrateType_SelectedIndexChanged);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(760, 12);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.Text = "打印(&P)";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(670, 12);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(506, 14);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 2;
            this.dtpTo.TabStop = false;
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(336, 14);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 1;
            this.dtpFrom.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(489, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "-";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "MachineID";
            this.dataGridViewTextBoxColumn1.HeaderText = "机台编号";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "RecordNo";
            this.dataGridViewTextBoxColumn2.HeaderText = "序号";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 60;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "CalibrateType";
            this.dataGridViewTextBoxColumn3.HeaderText = "校秤类型";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 120;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "ScaleNo";
            this.dataGridViewTextBoxColumn4.HeaderText = "磅秤序号";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "StandardValue";
            this.dataGridViewTextBoxColumn5.HeaderText = "设定值(kg)";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 120;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Tolerance";
            this.dataGridViewTextBoxColumn6.HeaderText = "允差(kg)";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "RealValue";
            this.dataGridViewTextBoxColumn7.HeaderText = "校秤值(kg)";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.Width = 120;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "EndTime";
            this.dataGridViewTextBoxColumn8.HeaderText = "时间";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Width = 160;
            // 
            // frm_Rpt_AutoCalibrateRecord
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(944, 759);
            this.Controls.Add(this.dgvAutoCalibrate);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_AutoCalibrateRecord";
            this.ShowIcon = false;
            this.Text = "自动校秤记录";
            this.Load += new System.EventHandler(this.frm_Rpt_AutoCalibrateRecord_Load);
            this.Shown += new System.EventHandler(this.frm_Rpt_AutoCalibrateRecord_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAutoCalibrate)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The first query runs only once the form is visible, using today's range and no type
        /// filter.
        /// </summary>
        private void frm_Rpt_AutoCalibrateRecord_Shown(object sender, EventArgs e)
        {
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// 校秤类型更改事件 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbCalibrateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty string means no type filter. It stays empty for the blank item (-1) and for
            // any value that is not an int. For example, choosing the "1-" item gives
            // SelectedValue 1, so CalibrateTypeTxt becomes "1".
            CalibrateTypeTxt = string.Empty;
            if (cmbCalibrateType.SelectedValue.GetType() == typeof(int) && cmbCalibrateType.SelectedValue.ToString() != "-1")
            {
                if (Convert.ToInt32(cmbCalibrateType.SelectedValue) >= 0)
                    CalibrateTypeTxt = cmbCalibrateType.SelectedValue.ToString();
            }

            // The grid is refreshed at once with the current picker values.
            btnQuery_Click(null, null);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // The picker values are copied to locals, so the delegate passed to the waiting box
            // uses these copies.
            DateTime dtf = dtpFrom.Value;
            DateTime dtt = dtpTo.Value;

            Function fc = new Function();
            try
            {
                #region            自动校秤记录

                B_WeighingRecord bll = new B_WeighingRecord();
                DataTable dt = null;
                frmWaitingBox fwb = new frmWaitingBox(delegate
                {
                    // The delegate assigns the captured local dt, which is bound to the grid on
                    // the next line after the waiting box is constructed.
                    dt = bll.GetAutoCheckScaleRecord(CalibrateTypeTxt, dtf, dtt);
                });
                this.dgvAutoCalibrate.DataSource = dt;
                SetDecimalDigit(this);

                if (dgvAutoCalibrate.Columns.Contains("IsError"))
                {
                    for (int i = 0; i < dgvAutoCalibrate.Rows.Count; i++)
                    {
                        if (dgvAutoCalibrate.Rows[i].Cells["CalibrateType"] != null)
                        {
                            // The raw code is replaced by display text. "0" becomes "0-" plus the
                            // first label, and every other value, not only "1", becomes "1-" plus
                            // the second label.
                            if (dgvAutoCalibrate.Rows[i].Cells["CalibrateType"].Value.ToString() == "0")
                                dgvAutoCalibrate.Rows[i].Cells["CalibrateType"].Value = "0-" + CalibrateTypeTxt1;
                            else
                                dgvAutoCalibrate.Rows[i].Cells["CalibrateType"].Value = "1-" + CalibrateTypeTxt2;
                        }
                        // The IsError text is compared case-insensitively with "TRUE", and only
                        // the RealValue cell of such a row turns red.
                        if (dgvAutoCalibrate.Rows[i].Cells["IsError"] != null && dgvAutoCalibrate.Rows[i].Cells["IsError"].Value.ToString().ToUpper() == "TRUE")
                        {
                            dgvAutoCalibrate.Rows[i].Cells["RealValue"].Style.ForeColor = Color.Red;
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The message is shown to the user and the full exception goes to the form error
                // log.
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Frm);
            }
        }

        /// <summary>
        /// 导出CSV
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The twelve-digit timestamp makes each export file name distinct down to the
                // second.
                string txtExport = DateTime.Now.ToString("yyMMddHHmmss");
                B_Common bll = new B_Common();
                // The table is built from the grid, so it holds the rewritten type text rather
                // than the raw codes.
                DataTable dt = bll.GetDgvToTable(dgvAutoCalibrate);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Boolean text is swapped for localized words. Here Select(...)[0] needs
                        // the W1168 and W1169 entries to exist, unlike the lookups that have a
                        // fallback.
                        if (row["IsError"].ToString().ToUpper() == "TRUE")
                        {
                            row["IsError"] = dtLang.Select("ControlName='W1168'")[0]["ControlText"].ToString();
                        }
                        else
                        {
                            row["IsError"] = dtLang.Select("ControlName='W1169'")[0]["ControlText"].ToString();
                        }
                    }


                    int colCount = dt.Columns.Count;
                    // The loop walks backward so that removing a column does not shift the columns
                    // still to be checked. Columns missing from the grid or hidden there, such as
                    // MachineID, are dropped. Kept columns take the grid header as their Caption.
                    for (int i = colCount; i > 0; i--)
                    {
                        DataColumn dc = dt.Columns[i - 1];
                        if (dgvAutoCalibrate.Columns.Contains(dc.ColumnName) && dgvAutoCalibrate.Columns[dc.ColumnName].Visible)
                        {
                            dc.Caption = dgvAutoCalibrate.Columns[dc.ColumnName].HeaderText;
                        }
                        else
                        {
                            dt.Columns.Remove(dc);
                        }
                    }

                    // The path is the WorkOrderCompletionPath setting, then "\Export\", then the
                    // form title and the timestamp, then ".csv".
                    new CSVFileHelper().SaveCSV_EncodingDefault(dt, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + txtExport + ".csv");
                    DataRow[] drArray = dtLang.Select("ControlName='W0140'");
                    // The W0140 text, or the default, confirms the save. It is shown only when
                    // there were rows to export.
                    string message = drArray.Length > 0 ? drArray[0]["ControlText"].ToString() : "执行成功";
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Printing is skipped when the grid has no rows.
                if (this.dgvAutoCalibrate.Rows.Count < 1 || this.dgvAutoCalibrate.Rows.Count < 1)
                {
                    return;
                }
                B_Common bll = new B_Common();
                DataTable dt = bll.GetDgvToTable(dgvAutoCalibrate);
                // The report form gets the rewritten grid data and dtLang, and is shown modally.
                frm_Rpt_RdlcAutoCalibrateRecord rac = new frm_Rpt_RdlcAutoCalibrateRecord(dt, dtLang);
                rac.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 绑定校秤类型
        /// </summary>
        private void BindCalibrateType()
        {
            // The combo items are -1 (a blank item, meaning all types), 0 and 1. ValueMember is
            // set after DataSource, which is why the change handler checks the value's type.
            DataTable dt = new DataTable();
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("Type", typeof(string));
            DataRow row = dt.NewRow();
            row["No"] = -1;
            row["Type"] = " ";
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["No"] = 0;
            row["Type"] = "0-" + CalibrateTypeTxt1;
            dt.Rows.Add(row);
            row = dt.NewRow();
            row["No"] = 1;
            row["Type"] = "1-" + CalibrateTypeTxt2;
            dt.Rows.Add(row);
            cmbCalibrateType.DataSource = dt;
            cmbCalibrateType.DisplayMember = "Type";
            cmbCalibrateType.ValueMember = "No";
        }
    }
}
