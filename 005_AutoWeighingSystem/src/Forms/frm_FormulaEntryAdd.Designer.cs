namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaEntryAdd
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvEntry;
        private System.Windows.Forms.DataGridViewComboBoxColumn MaterialNo;
        private System.Windows.Forms.DataGridViewComboBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialWeight;
        private System.Windows.Forms.Panel pnlBottom;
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
            this.dgvEntry = new System.Windows.Forms.DataGridView();
            this.MaterialNo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEntry)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvEntry
            // 
            this.dgvEntry.AllowUserToAddRows = true;
            this.dgvEntry.AllowUserToDeleteRows = false;
            this.dgvEntry.AllowUserToResizeRows = false;
            this.dgvEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MaterialNo,
            this.ScaleNo,
            this.StepNo,
            this.MaterialWeight});
            this.dgvEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEntry.Name = "dgvEntry";
            this.dgvEntry.RowHeadersVisible = false;
            this.dgvEntry.RowTemplate.Height = 23;
            this.dgvEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvEntry_DataError);
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.Name = "ScaleNo";
            // 
            // StepNo
            // 
            this.StepNo.DataPropertyName = "StepNo";
            this.StepNo.HeaderText = "排料段序";
            this.StepNo.Name = "StepNo";
            // 
            // MaterialWeight
            // 
            this.MaterialWeight.DataPropertyName = "MaterialWeight";
            this.MaterialWeight.HeaderText = "重量";
            this.MaterialWeight.Name = "MaterialWeight";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(500, 45);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(230, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frm_FormulaEntryAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 330);
            this.Controls.Add(this.dgvEntry);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FormulaEntryAdd";
            this.Text = "新增配方明细";
            this.Load += new System.EventHandler(this.frm_FormulaEntryAdd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEntry)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
