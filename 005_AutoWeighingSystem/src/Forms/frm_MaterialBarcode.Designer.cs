namespace AutoWeighingSystem.Forms
{
    partial class frm_MaterialBarcode
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvMaterialBarcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Barcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Weight;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExpiryDate;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsUsed;
        private System.Windows.Forms.DataGridViewTextBoxColumn UseTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime;
        private System.Windows.Forms.ContextMenuStrip cmsMaterialBarcode;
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
            this.dgvMaterialBarcode = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Barcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Weight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExpiryDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsUsed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.UseTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsMaterialBarcode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialBarcode)).BeginInit();
            this.cmsMaterialBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMaterialBarcode
            // 
            this.dgvMaterialBarcode.AllowUserToAddRows = true;
            this.dgvMaterialBarcode.AllowUserToDeleteRows = false;
            this.dgvMaterialBarcode.AllowUserToResizeRows = false;
            this.dgvMaterialBarcode.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMaterialBarcode.BackgroundColor = System.Drawing.Color.White;
            this.dgvMaterialBarcode.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMaterialBarcode.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.Barcode,
            this.MaterialNo,
            this.Weight,
            this.ExpiryDate,
            this.IsUsed,
            this.UseTime,
            this.CreateTime});
            this.dgvMaterialBarcode.ContextMenuStrip = this.cmsMaterialBarcode;
            this.dgvMaterialBarcode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMaterialBarcode.Name = "dgvMaterialBarcode";
            this.dgvMaterialBarcode.RowHeadersVisible = false;
            this.dgvMaterialBarcode.RowTemplate.Height = 23;
            this.dgvMaterialBarcode.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvMaterialBarcode_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // Barcode
            // 
            this.Barcode.DataPropertyName = "Barcode";
            this.Barcode.HeaderText = "条码";
            this.Barcode.Name = "Barcode";
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            // 
            // Weight
            // 
            this.Weight.DataPropertyName = "Weight";
            this.Weight.HeaderText = "重量";
            this.Weight.Name = "Weight";
            // 
            // ExpiryDate
            // 
            this.ExpiryDate.DataPropertyName = "ExpiryDate";
            this.ExpiryDate.HeaderText = "有效期";
            this.ExpiryDate.Name = "ExpiryDate";
            // 
            // IsUsed
            // 
            this.IsUsed.DataPropertyName = "IsUsed";
            this.IsUsed.HeaderText = "已使用";
            this.IsUsed.Name = "IsUsed";
            this.IsUsed.ReadOnly = true;
            // 
            // UseTime
            // 
            this.UseTime.DataPropertyName = "UseTime";
            this.UseTime.HeaderText = "使用时间";
            this.UseTime.Name = "UseTime";
            this.UseTime.ReadOnly = true;
            // 
            // CreateTime
            // 
            this.CreateTime.DataPropertyName = "CreateTime";
            this.CreateTime.HeaderText = "登记时间";
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            // 
            // cmsMaterialBarcode
            // 
            this.cmsMaterialBarcode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelete,
            this.tsmiSave});
            this.cmsMaterialBarcode.Name = "cmsMaterialBarcode";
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
            // frm_MaterialBarcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 450);
            this.Controls.Add(this.dgvMaterialBarcode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_MaterialBarcode";
            this.Text = "物料条码";
            this.Load += new System.EventHandler(this.frm_MaterialBarcode_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialBarcode)).EndInit();
            this.cmsMaterialBarcode.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
