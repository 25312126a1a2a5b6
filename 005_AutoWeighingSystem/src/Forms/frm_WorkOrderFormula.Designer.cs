namespace AutoWeighingSystem.Forms
{
    partial class frm_WorkOrderFormula
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvFormula;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartName;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialWeight;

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
            this.dgvFormula = new System.Windows.Forms.DataGridView();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvFormula
            // 
            this.dgvFormula.AllowUserToAddRows = false;
            this.dgvFormula.AllowUserToDeleteRows = false;
            this.dgvFormula.AllowUserToResizeRows = false;
            this.dgvFormula.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFormula.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormula.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormula.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ScaleNo,
            this.StepNo,
            this.MaterialNo,
            this.PartName,
            this.MaterialWeight});
            this.dgvFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormula.Name = "dgvFormula";
            this.dgvFormula.RowHeadersVisible = false;
            this.dgvFormula.RowTemplate.Height = 23;
            this.dgvFormula.ReadOnly = true;
            this.dgvFormula.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormula.MultiSelect = false;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            // 
            // StepNo
            // 
            this.StepNo.DataPropertyName = "StepNo";
            this.StepNo.HeaderText = "排料段序";
            this.StepNo.Name = "StepNo";
            this.StepNo.ReadOnly = true;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            // 
            // PartName
            // 
            this.PartName.DataPropertyName = "PartName";
            this.PartName.HeaderText = "物料名称";
            this.PartName.Name = "PartName";
            this.PartName.ReadOnly = true;
            // 
            // MaterialWeight
            // 
            this.MaterialWeight.DataPropertyName = "MaterialWeight";
            this.MaterialWeight.HeaderText = "重量";
            this.MaterialWeight.Name = "MaterialWeight";
            this.MaterialWeight.ReadOnly = true;
            // 
            // frm_WorkOrderFormula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.dgvFormula);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_WorkOrderFormula";
            this.Text = "配方及参数";
            this.Load += new System.EventHandler(this.frm_WorkOrderFormula_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
