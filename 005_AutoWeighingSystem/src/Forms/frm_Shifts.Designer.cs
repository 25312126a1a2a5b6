namespace AutoWeighingSystem.Forms
{
    partial class frm_Shifts
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvShifts;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ShiftName;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTimeMinutes;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndTimeMinutes;
        private System.Windows.Forms.ContextMenuStrip cmsShifts;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgvShifts = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ShiftName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTimeMinutes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndTimeMinutes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsShifts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvShifts)).BeginInit();
            this.cmsShifts.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvShifts
            // 
            this.dgvShifts.AllowUserToAddRows = true;
            this.dgvShifts.AllowUserToDeleteRows = false;
            this.dgvShifts.AllowUserToResizeRows = false;
            this.dgvShifts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvShifts.BackgroundColor = System.Drawing.Color.White;
            this.dgvShifts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvShifts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.ShiftName,
            this.StartTimeMinutes,
            this.EndTimeMinutes});
            this.dgvShifts.ContextMenuStrip = this.cmsShifts;
            this.dgvShifts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvShifts.Name = "dgvShifts";
            this.dgvShifts.RowHeadersVisible = false;
            this.dgvShifts.RowTemplate.Height = 23;
            this.dgvShifts.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvShifts_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // ShiftName
            // 
            this.ShiftName.DataPropertyName = "ShiftName";
            this.ShiftName.HeaderText = "班别";
            this.ShiftName.Name = "ShiftName";
            // 
            // StartTimeMinutes
            // 
            this.StartTimeMinutes.DataPropertyName = "StartTimeMinutes";
            this.StartTimeMinutes.HeaderText = "开始(分钟)";
            this.StartTimeMinutes.Name = "StartTimeMinutes";
            // 
            // EndTimeMinutes
            // 
            this.EndTimeMinutes.DataPropertyName = "EndTimeMinutes";
            this.EndTimeMinutes.HeaderText = "结束(分钟)";
            this.EndTimeMinutes.Name = "EndTimeMinutes";
            // 
            // cmsShifts
            // 
            this.cmsShifts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelete,
            this.tsmiSave});
            this.cmsShifts.Name = "cmsShifts";
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // frm_Shifts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 380);
            this.Controls.Add(this.dgvShifts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_Shifts";
            this.Text = "班别";
            this.Load += new System.EventHandler(this.frm_Shifts_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvShifts)).EndInit();
            this.cmsShifts.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
