using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 生产配料记录：时间段内完成的工单批次
    /// </summary>
    public class frm_Rpt_WorkOrderBatch : frmTemplates.FrmTemp2
    {
        private DataTable dtRpt = new DataTable();

        public frm_Rpt_WorkOrderBatch()
        {
            InitializeComponent();
        }

        private void frm_Rpt_WorkOrderBatch_Load(object sender, EventArgs e)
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
                dtRpt = new B_Reports().GetWorkOrderBatch(txtWorkOrderNo.Text.Trim(), dtpFrom.Value, dtpTo.Value, txtFormulaCode.Text.Trim());
                dgvWorkOrderBatch.DataSource = dtRpt;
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
            DataTable dtExpo = new B_Common().GetDgvToTable(dgvWorkOrderBatch);
            for (int i = dtExpo.Columns.Count; 0 < i; i--)
            {
                DataColumn dc = dtExpo.Columns[i - 1];
                if (dgvWorkOrderBatch.Columns[dc.ColumnName].Visible)
                {
                    dc.Caption = dgvWorkOrderBatch.Columns[dc.ColumnName].HeaderText;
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

        private void dgvWorkOrderBatch_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
        }

        #region 控件代码

        private System.Windows.Forms.DataGridView dgvWorkOrderBatch;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtWorkOrderNo;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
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
            this.dgvWorkOrderBatch = new System.Windows.Forms.DataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWorkOrderNo = new System.Windows.Forms.TextBox();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrderBatch)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvWorkOrderBatch
            // 
            this.dgvWorkOrderBatch.AllowUserToAddRows = false;
            this.dgvWorkOrderBatch.AllowUserToDeleteRows = false;
            this.dgvWorkOrderBatch.AllowUserToResizeRows = false;
            this.dgvWorkOrderBatch.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvWorkOrderBatch.BackgroundColor = System.Drawing.Color.White;
            this.dgvWorkOrderBatch.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWorkOrderBatch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWorkOrderBatch.Location = new System.Drawing.Point(0, 77);
            this.dgvWorkOrderBatch.Name = "dgvWorkOrderBatch";
            this.dgvWorkOrderBatch.ReadOnly = true;
            this.dgvWorkOrderBatch.RowHeadersWidth = 60;
            this.dgvWorkOrderBatch.RowTemplate.Height = 23;
            this.dgvWorkOrderBatch.Size = new System.Drawing.Size(1008, 577);
            this.dgvWorkOrderBatch.TabIndex = 3;
            this.dgvWorkOrderBatch.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvWorkOrderBatch_RowStateChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.dtpFrom);
            this.panel1.Controls.Add(this.dtpTo);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtWorkOrderNo);
            this.panel1.Controls.Add(this.txtFormulaCode);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1008, 77);
            this.panel1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "工单编号";
            // 
            // txtWorkOrderNo
            // 
            this.txtWorkOrderNo.MaxLength = 20;
            this.txtWorkOrderNo.Location = new System.Drawing.Point(113, 13);
            this.txtWorkOrderNo.Name = "txtWorkOrderNo";
            this.txtWorkOrderNo.Size = new System.Drawing.Size(124, 21);
            this.txtWorkOrderNo.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label4.Location = new System.Drawing.Point(243, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "配方编号";
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.MaxLength = 50;
            this.txtFormulaCode.Location = new System.Drawing.Point(344, 13);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(124, 21);
            this.txtFormulaCode.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.Location = new System.Drawing.Point(13, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(94, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "完成时间";
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(113, 40);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(147, 21);
            this.dtpFrom.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(266, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "-";
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(283, 40);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(147, 21);
            this.dtpTo.TabIndex = 3;
            // 
            // btnQuery
            // 
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Location = new System.Drawing.Point(450, 38);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询(&Q)";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnExport
            // 
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Location = new System.Drawing.Point(536, 38);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "导出";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // frm_Rpt_WorkOrderBatch
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 654);
            this.Controls.Add(this.dgvWorkOrderBatch);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_WorkOrderBatch";
            this.ShowIcon = false;
            this.Text = "生产配料记录";
            this.Load += new System.EventHandler(this.frm_Rpt_WorkOrderBatch_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrderBatch)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
