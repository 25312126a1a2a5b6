namespace AutoWeighingSystem.Forms
{
    partial class frm_TanksConfig
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvTanks;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn MachineID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn AreaNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PLCBucketNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.ContextMenuStrip cmsTanks;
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
            this.dgvTanks = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MachineID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AreaNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PLCBucketNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsTanks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTanks)).BeginInit();
            this.cmsTanks.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvTanks
            // 
            this.dgvTanks.AllowUserToAddRows = true;
            this.dgvTanks.AllowUserToDeleteRows = false;
            this.dgvTanks.AllowUserToResizeRows = false;
            this.dgvTanks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvTanks.BackgroundColor = System.Drawing.Color.White;
            this.dgvTanks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTanks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.MachineID,
            this.ChannelType,
            this.ChannelNo,
            this.AreaNo,
            this.BucketGroup,
            this.BucketNo,
            this.PLCBucketNo,
            this.MaterialNo});
            this.dgvTanks.ContextMenuStrip = this.cmsTanks;
            this.dgvTanks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTanks.Name = "dgvTanks";
            this.dgvTanks.RowHeadersVisible = false;
            this.dgvTanks.RowTemplate.Height = 23;
            this.dgvTanks.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvTanks_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // MachineID
            // 
            this.MachineID.DataPropertyName = "MachineID";
            this.MachineID.HeaderText = "机组";
            this.MachineID.Name = "MachineID";
            // 
            // ChannelType
            // 
            this.ChannelType.DataPropertyName = "ChannelType";
            this.ChannelType.HeaderText = "磅秤序号";
            this.ChannelType.Name = "ChannelType";
            // 
            // ChannelNo
            // 
            this.ChannelNo.DataPropertyName = "ChannelNo";
            this.ChannelNo.HeaderText = "管道号";
            this.ChannelNo.Name = "ChannelNo";
            // 
            // AreaNo
            // 
            this.AreaNo.DataPropertyName = "AreaNo";
            this.AreaNo.HeaderText = "区号";
            this.AreaNo.Name = "AreaNo";
            // 
            // BucketGroup
            // 
            this.BucketGroup.DataPropertyName = "BucketGroup";
            this.BucketGroup.HeaderText = "料桶组号";
            this.BucketGroup.Name = "BucketGroup";
            // 
            // BucketNo
            // 
            this.BucketNo.DataPropertyName = "BucketNo";
            this.BucketNo.HeaderText = "料桶号";
            this.BucketNo.Name = "BucketNo";
            // 
            // PLCBucketNo
            // 
            this.PLCBucketNo.DataPropertyName = "PLCBucketNo";
            this.PLCBucketNo.HeaderText = "PLC料桶号";
            this.PLCBucketNo.Name = "PLCBucketNo";
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            // 
            // cmsTanks
            // 
            this.cmsTanks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelete,
            this.tsmiSave});
            this.cmsTanks.Name = "cmsTanks";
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
            // frm_TanksConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 450);
            this.Controls.Add(this.dgvTanks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_TanksConfig";
            this.Text = "机组绑定通道";
            this.Load += new System.EventHandler(this.frm_TanksConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTanks)).EndInit();
            this.cmsTanks.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
