namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaGroupChange
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblFormulaCode;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label lblFormulaGroup;
        private System.Windows.Forms.ComboBox cmbFormulaGroup;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;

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
            this.lblFormulaCode = new System.Windows.Forms.Label();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.lblFormulaGroup = new System.Windows.Forms.Label();
            this.cmbFormulaGroup = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFormulaCode
            // 
            this.lblFormulaCode.AutoSize = true;
            this.lblFormulaCode.Location = new System.Drawing.Point(30, 25);
            this.lblFormulaCode.Name = "lblFormulaCode";
            this.lblFormulaCode.Text = "配方编号";
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.Location = new System.Drawing.Point(120, 21);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(170, 21);
            this.txtFormulaCode.ReadOnly = true;
            // 
            // lblFormulaGroup
            // 
            this.lblFormulaGroup.AutoSize = true;
            this.lblFormulaGroup.Location = new System.Drawing.Point(30, 60);
            this.lblFormulaGroup.Name = "lblFormulaGroup";
            this.lblFormulaGroup.Text = "配方组";
            // 
            // cmbFormulaGroup
            // 
            this.cmbFormulaGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormulaGroup.Location = new System.Drawing.Point(120, 56);
            this.cmbFormulaGroup.Name = "cmbFormulaGroup";
            this.cmbFormulaGroup.Size = new System.Drawing.Size(170, 20);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 105);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 105);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_FormulaGroupChange
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.Controls.Add(this.lblFormulaCode);
            this.Controls.Add(this.txtFormulaCode);
            this.Controls.Add(this.lblFormulaGroup);
            this.Controls.Add(this.cmbFormulaGroup);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_FormulaGroupChange";
            this.Text = "变更配方组";
            this.Load += new System.EventHandler(this.frm_FormulaGroupChange_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
