namespace AutoWeighingSystem.Forms
{
    partial class frm_MultiTankChoice
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvBucket;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn AreaNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblBucketGroup;
        private System.Windows.Forms.ComboBox cmbBucketGroup;
        private System.Windows.Forms.Button btnSave;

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
            this.dgvBucket = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AreaNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblBucketGroup = new System.Windows.Forms.Label();
            this.cmbBucketGroup = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBucket)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvBucket
            // 
            this.dgvBucket.AllowUserToAddRows = false;
            this.dgvBucket.AllowUserToDeleteRows = false;
            this.dgvBucket.AllowUserToResizeRows = false;
            this.dgvBucket.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvBucket.BackgroundColor = System.Drawing.Color.White;
            this.dgvBucket.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBucket.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.AreaNo,
            this.BucketGroup,
            this.BucketNo,
            this.MaterialNo});
            this.dgvBucket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvBucket.Name = "dgvBucket";
            this.dgvBucket.RowHeadersVisible = false;
            this.dgvBucket.RowTemplate.Height = 23;
            this.dgvBucket.ReadOnly = true;
            this.dgvBucket.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBucket.MultiSelect = false;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // AreaNo
            // 
            this.AreaNo.DataPropertyName = "AreaNo";
            this.AreaNo.HeaderText = "区号";
            this.AreaNo.Name = "AreaNo";
            this.AreaNo.ReadOnly = true;
            // 
            // BucketGroup
            // 
            this.BucketGroup.DataPropertyName = "BucketGroup";
            this.BucketGroup.HeaderText = "料桶组号";
            this.BucketGroup.Name = "BucketGroup";
            this.BucketGroup.ReadOnly = true;
            // 
            // BucketNo
            // 
            this.BucketNo.DataPropertyName = "BucketNo";
            this.BucketNo.HeaderText = "料桶号";
            this.BucketNo.Name = "BucketNo";
            this.BucketNo.ReadOnly = true;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblBucketGroup);
            this.pnlTop.Controls.Add(this.cmbBucketGroup);
            this.pnlTop.Controls.Add(this.btnSave);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(500, 45);
            // 
            // lblBucketGroup
            // 
            this.lblBucketGroup.AutoSize = true;
            this.lblBucketGroup.Location = new System.Drawing.Point(20, 15);
            this.lblBucketGroup.Name = "lblBucketGroup";
            this.lblBucketGroup.Text = "料桶组号";
            // 
            // cmbBucketGroup
            // 
            this.cmbBucketGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBucketGroup.Location = new System.Drawing.Point(100, 11);
            this.cmbBucketGroup.Name = "cmbBucketGroup";
            this.cmbBucketGroup.Size = new System.Drawing.Size(150, 20);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(280, 7);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frm_MultiTankChoice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 380);
            this.Controls.Add(this.dgvBucket);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_MultiTankChoice";
            this.Text = "多机组选择";
            this.Load += new System.EventHandler(this.frm_MultiTankChoice_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBucket)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
