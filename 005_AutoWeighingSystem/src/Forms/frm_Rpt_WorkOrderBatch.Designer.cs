namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_WorkOrderBatch
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.dgvWorkOrderBatch = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrderBatch)).BeginInit();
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
            this.dgvWorkOrderBatch.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvReport_RowStateChanged);
            // 
            // label2
            // 
            this.label2.Text = "完成时间";
            // 
            // btnPrint
            // 
            this.btnPrint.Visible = false;
            // 
            // frm_Rpt_WorkOrderBatch
            // 
            this.Controls.Add(this.dgvWorkOrderBatch);
            this.Controls.SetChildIndex(this.dgvWorkOrderBatch, 0);
            this.Name = "frm_Rpt_WorkOrderBatch";
            this.Text = "生产配料记录";
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrderBatch)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvWorkOrderBatch;
    }
}
