namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaAdd
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.Windows.Forms.CheckBox cbClose;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFormulaName;
        private System.Windows.Forms.ComboBox cmbFormulaGroup;
        private System.Windows.Forms.Label lblFormulaGroup;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.cbClose = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFormulaName = new System.Windows.Forms.TextBox();
            this.cmbFormulaGroup = new System.Windows.Forms.ComboBox();
            this.lblFormulaGroup = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.SuspendLayout();
            // 
            // cbClose
            // 
            this.cbClose.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbClose.AutoSize = true;
            this.cbClose.Checked = true;
            this.cbClose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbClose.Location = new System.Drawing.Point(152, 102);
            this.cbClose.Name = "cbClose";
            this.cbClose.Size = new System.Drawing.Size(84, 16);
            this.cbClose.TabIndex = 2;
            this.cbClose.TabStop = false;
            this.cbClose.Text = "保存并关闭";
            this.cbClose.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(295, 128);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(214, 128);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 7;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtFormulaCode.Location = new System.Drawing.Point(152, 40);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(218, 21);
            this.txtFormulaCode.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.Location = new System.Drawing.Point(-10, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 18);
            this.label1.TabIndex = 6;
            this.label1.Text = "配方编号";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.Location = new System.Drawing.Point(-10, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(132, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "配方名称";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFormulaName
            // 
            this.txtFormulaName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtFormulaName.Location = new System.Drawing.Point(152, 70);
            this.txtFormulaName.Name = "txtFormulaName";
            this.txtFormulaName.Size = new System.Drawing.Size(218, 21);
            this.txtFormulaName.TabIndex = 1;
            // 
            // cmbFormulaGroup
            // 
            this.cmbFormulaGroup.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cmbFormulaGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormulaGroup.FormattingEnabled = true;
            this.cmbFormulaGroup.Location = new System.Drawing.Point(152, 10);
            this.cmbFormulaGroup.Name = "cmbFormulaGroup";
            this.cmbFormulaGroup.Size = new System.Drawing.Size(218, 20);
            this.cmbFormulaGroup.TabIndex = 12;
            // 
            // lblFormulaGroup
            // 
            this.lblFormulaGroup.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFormulaGroup.Location = new System.Drawing.Point(47, 12);
            this.lblFormulaGroup.Name = "lblFormulaGroup";
            this.lblFormulaGroup.Size = new System.Drawing.Size(99, 18);
            this.lblFormulaGroup.TabIndex = 11;
            this.lblFormulaGroup.Text = "配方分组";
            this.lblFormulaGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frm_FormulaAdd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(469, 176);
            this.Controls.Add(this.cmbFormulaGroup);
            this.Controls.Add(this.lblFormulaGroup);
            this.Controls.Add(this.cbClose);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtFormulaName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtFormulaCode);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FormulaAdd";
            this.ShowIcon = false;
            this.Text = "新增配方";
            this.Load += new System.EventHandler(this.frm_FormulaAdd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
