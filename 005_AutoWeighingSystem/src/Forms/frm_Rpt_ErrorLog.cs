using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL;
using Common;
using AutoWeighingSystem.Forms.ReportsForms;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 异常记录查询：时间段内的报警记录
    /// </summary>
    public class frm_Rpt_ErrorLog : frmTemplates.FrmTemp2
    {
        private DataTable dtRpt = new DataTable();

        public frm_Rpt_ErrorLog()
        {
            InitializeComponent();
        }

        private void frm_Rpt_ErrorLog_Load(object sender, EventArgs e)
        {
            // 默认查询当天
            dtpFrom.Value = DateTime.Now.Date;
            dtpTo.Value = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            btnQuery_Click(null, null);
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                dtRpt = new B_WordBank().GetAlarmLog(dtpFrom.Value, dtpTo.Value, "");
                dgvErrorLog.DataSource = dtRpt;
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
            DataTable dtExpo = new B_Common().GetDgvToTable(dgvErrorLog);
            for (int i = dtExpo.Columns.Count; 0 < i; i--)
            {
                DataColumn dc = dtExpo.Columns[i - 1];
                if (dgvErrorLog.Columns[dc.ColumnName].Visible)
                {
                    dc.Caption = dgvErrorLog.Columns[dc.ColumnName].HeaderText;
                }
                else
                {
                    dtExpo.Columns.Remove(dc);
                }
            }
            return dtExpo;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = DateTime.Now.ToString("yyMMddHHmmss");
                DataTable dtExpo = GetShownTable();
                if (dtExpo.Rows.Count > 0)
                {
                    CSVFileHelper csvfilehelper = new CSVFileHelper();
                    csvfilehelper.SaveCSV_EncodingDefault(dtExpo, ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString() + "\\Export\\" + this.Text + fileName + ".csv");
                    DataRow[] drs = dtLang.Select("ControlName='W0140'");
                    MessageBox.Show((drs.Length > 0) ? drs[0]["ControlText"].ToString() : "执行成功");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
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
                frm_Rpt_RdlcErrorLog rpt = new frm_Rpt_RdlcErrorLog(dtExpo, dtLang);
                rpt.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvErrorLog_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }

        #region 控件代码

        private System.Windows.Forms.DataGridView dgvErrorLog;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.ComponentModel.IContainer components = null;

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
            this.dgvErrorLog = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrorLog)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvErrorLog
            // 
            this.dgvErrorLog.AllowUserToAddRows = false;
            this.dgvErrorLog.AllowUserToDeleteRows = false;
            this.dgvErrorLog.AllowUserToResizeRows = false;
            this.dgvErrorLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvErrorLog.BackgroundColor = System.Drawing.Color.White;
            this.dgvErrorLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvErrorLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvErrorLog.Location = new System.Drawing.Point(0, 47);
            this.dgvErrorLog.Name = "dgvErrorLog";
            this.dgvErrorLog.ReadOnly = true;
            this.dgvErrorLog.RowHeadersWidth = 60;
            this.dgvErrorLog.RowTemplate.Height = 23;
            this.dgvErrorLog.Size = new System.Drawing.Size(1008, 607);
            this.dgvErrorLog.TabIndex = 3;
            this.dgvErrorLog.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvErrorLog_RowStateChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1008, 47);
            this.panel1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.Location = new System.Drawing.Point(13, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "异常时间";
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(113, 10);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(266, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "-";
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(283, 10);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 3;
            // 
            // btnQuery
            // 
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Location = new System.Drawing.Point(450, 8);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnExport
            // 
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Location = new System.Drawing.Point(536, 8);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "导出";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Location = new System.Drawing.Point(622, 8);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 6;
            this.btnPrint.Text = "打印";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // frm_Rpt_ErrorLog
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 654);
            this.Controls.Add(this.dgvErrorLog);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_ErrorLog";
            this.ShowIcon = false;
            this.Text = "异常记录查询";
            this.Load += new System.EventHandler(this.frm_Rpt_ErrorLog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrorLog)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
