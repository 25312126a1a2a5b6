namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_FractionalWeighingRecord
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.dgvWeighing = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWeighing)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvWeighing
            // 
            this.dgvWeighing.AllowUserToAddRows = false;
            this.dgvWeighing.AllowUserToDeleteRows = false;
            this.dgvWeighing.AllowUserToResizeRows = false;
            this.dgvWeighing.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvWeighing.BackgroundColor = System.Drawing.Color.White;
            this.dgvWeighing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWeighing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWeighing.Location = new System.Drawing.Point(0, 77);
            this.dgvWeighing.Name = "dgvWeighing";
            this.dgvWeighing.ReadOnly = true;
            this.dgvWeighing.RowHeadersWidth = 60;
            this.dgvWeighing.RowTemplate.Height = 23;
            this.dgvWeighing.Size = new System.Drawing.Size(1008, 577);
            this.dgvWeighing.TabIndex = 3;
            this.dgvWeighing.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvReport_RowStateChanged);
            // 
            // label2
            // 
            this.label2.Text = "称量时间";
            // 
            // frm_Rpt_FractionalWeighingRecord
            // 
            this.Controls.Add(this.dgvWeighing);
            this.Controls.SetChildIndex(this.dgvWeighing, 0);
            this.Name = "frm_Rpt_FractionalWeighingRecord";
            this.Text = "碎片化称重记录";
            ((System.ComponentModel.ISupportInitialize)(this.dgvWeighing)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvWeighing;
    }
}
