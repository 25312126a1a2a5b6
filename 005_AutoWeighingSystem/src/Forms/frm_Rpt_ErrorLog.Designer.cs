namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_ErrorLog
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.dgvErrorLog = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrorLog)).BeginInit();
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
            this.dgvErrorLog.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvReport_RowStateChanged);
            // 
            // label2
            // 
            this.label2.Text = "异常时间";
            // 
            // panel2
            // 
            this.panel2.Visible = false;
            // 
            // frm_Rpt_ErrorLog
            // 
            this.Controls.Add(this.dgvErrorLog);
            this.Controls.SetChildIndex(this.dgvErrorLog, 0);
            this.Name = "frm_Rpt_ErrorLog";
            this.Text = "异常记录查询";
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrorLog)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvErrorLog;
    }
}
