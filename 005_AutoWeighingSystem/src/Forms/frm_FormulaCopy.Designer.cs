namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaCopy
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSourceCode;
        private System.Windows.Forms.TextBox txtSourceCode;
        private System.Windows.Forms.Label lblFormulaCode;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label lblFormulaName;
        private System.Windows.Forms.TextBox txtFormulaName;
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
            this.lblSourceCode = new System.Windows.Forms.Label();
            this.txtSourceCode = new System.Windows.Forms.TextBox();
            this.lblFormulaCode = new System.Windows.Forms.Label();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.lblFormulaName = new System.Windows.Forms.Label();
            this.txtFormulaName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSourceCode
            // 
            this.lblSourceCode.AutoSize = true;
            this.lblSourceCode.Location = new System.Drawing.Point(30, 25);
            this.lblSourceCode.Name = "lblSourceCode";
            this.lblSourceCode.Text = "原配方编号";
            // 
            // txtSourceCode
            // 
            this.txtSourceCode.Location = new System.Drawing.Point(120, 21);
            this.txtSourceCode.Name = "txtSourceCode";
            this.txtSourceCode.Size = new System.Drawing.Size(170, 21);
            this.txtSourceCode.ReadOnly = true;
            // 
            // lblFormulaCode
            // 
            this.lblFormulaCode.AutoSize = true;
            this.lblFormulaCode.Location = new System.Drawing.Point(30, 60);
            this.lblFormulaCode.Name = "lblFormulaCode";
            this.lblFormulaCode.Text = "配方编号";
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.Location = new System.Drawing.Point(120, 56);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(170, 21);
            // 
            // lblFormulaName
            // 
            this.lblFormulaName.AutoSize = true;
            this.lblFormulaName.Location = new System.Drawing.Point(30, 95);
            this.lblFormulaName.Name = "lblFormulaName";
            this.lblFormulaName.Text = "配方名称";
            // 
            // txtFormulaName
            // 
            this.txtFormulaName.Location = new System.Drawing.Point(120, 91);
            this.txtFormulaName.Name = "txtFormulaName";
            this.txtFormulaName.Size = new System.Drawing.Size(170, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 140);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 140);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_FormulaCopy
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 190);
            this.Controls.Add(this.lblSourceCode);
            this.Controls.Add(this.txtSourceCode);
            this.Controls.Add(this.lblFormulaCode);
            this.Controls.Add(this.txtFormulaCode);
            this.Controls.Add(this.lblFormulaName);
            this.Controls.Add(this.txtFormulaName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_FormulaCopy";
            this.Text = "复制配方";
            this.Load += new System.EventHandler(this.frm_FormulaCopy_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
