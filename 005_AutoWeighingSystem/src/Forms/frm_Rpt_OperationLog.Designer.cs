namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_OperationLog
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.dgvOperationLog = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperationLog)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvOperationLog
            // 
            this.dgvOperationLog.AllowUserToAddRows = false;
            this.dgvOperationLog.AllowUserToDeleteRows = false;
            this.dgvOperationLog.AllowUserToResizeRows = false;
            this.dgvOperationLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvOperationLog.BackgroundColor = System.Drawing.Color.White;
            this.dgvOperationLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOperationLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOperationLog.Location = new System.Drawing.Point(0, 47);
            this.dgvOperationLog.Name = "dgvOperationLog";
            this.dgvOperationLog.ReadOnly = true;
            this.dgvOperationLog.RowHeadersWidth = 60;
            this.dgvOperationLog.RowTemplate.Height = 23;
            this.dgvOperationLog.Size = new System.Drawing.Size(1008, 607);
            this.dgvOperationLog.TabIndex = 3;
            this.dgvOperationLog.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvReport_RowStateChanged);
            // 
            // label2
            // 
            this.label2.Text = "操作时间";
            // 
            // panel2
            // 
            this.panel2.Visible = false;
            // 
            // frm_Rpt_OperationLog
            // 
            this.Controls.Add(this.dgvOperationLog);
            this.Controls.SetChildIndex(this.dgvOperationLog, 0);
            this.Name = "frm_Rpt_OperationLog";
            this.Text = "操作日志查询";
            ((System.ComponentModel.ISupportInitialize)(this.dgvOperationLog)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvOperationLog;
    }
}
