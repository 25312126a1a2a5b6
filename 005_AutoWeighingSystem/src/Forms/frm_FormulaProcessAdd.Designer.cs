namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaProcessAdd
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ComboBox cmbAction;
        private System.Windows.Forms.Label lblClosingCondition;
        private System.Windows.Forms.ComboBox cmbClosingCondition;
        private System.Windows.Forms.Label lblPlatform;
        private System.Windows.Forms.ComboBox cmbPlatform;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.ComboBox cmbSpeed;
        private System.Windows.Forms.Label lblStepNo;
        private System.Windows.Forms.TextBox txtStepNo;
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
            this.lblAction = new System.Windows.Forms.Label();
            this.cmbAction = new System.Windows.Forms.ComboBox();
            this.lblClosingCondition = new System.Windows.Forms.Label();
            this.cmbClosingCondition = new System.Windows.Forms.ComboBox();
            this.lblPlatform = new System.Windows.Forms.Label();
            this.cmbPlatform = new System.Windows.Forms.ComboBox();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.cmbSpeed = new System.Windows.Forms.ComboBox();
            this.lblStepNo = new System.Windows.Forms.Label();
            this.txtStepNo = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(30, 25);
            this.lblAction.Name = "lblAction";
            this.lblAction.Text = "动作";
            // 
            // cmbAction
            // 
            this.cmbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAction.Location = new System.Drawing.Point(120, 21);
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.Size = new System.Drawing.Size(170, 20);
            // 
            // lblClosingCondition
            // 
            this.lblClosingCondition.AutoSize = true;
            this.lblClosingCondition.Location = new System.Drawing.Point(30, 58);
            this.lblClosingCondition.Name = "lblClosingCondition";
            this.lblClosingCondition.Text = "结束条件";
            // 
            // cmbClosingCondition
            // 
            this.cmbClosingCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClosingCondition.Location = new System.Drawing.Point(120, 54);
            this.cmbClosingCondition.Name = "cmbClosingCondition";
            this.cmbClosingCondition.Size = new System.Drawing.Size(170, 20);
            // 
            // lblPlatform
            // 
            this.lblPlatform.AutoSize = true;
            this.lblPlatform.Location = new System.Drawing.Point(30, 91);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Text = "平台";
            // 
            // cmbPlatform
            // 
            this.cmbPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlatform.Location = new System.Drawing.Point(120, 87);
            this.cmbPlatform.Name = "cmbPlatform";
            this.cmbPlatform.Size = new System.Drawing.Size(170, 20);
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(30, 124);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Text = "转速";
            // 
            // cmbSpeed
            // 
            this.cmbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeed.Location = new System.Drawing.Point(120, 120);
            this.cmbSpeed.Name = "cmbSpeed";
            this.cmbSpeed.Size = new System.Drawing.Size(170, 20);
            // 
            // lblStepNo
            // 
            this.lblStepNo.AutoSize = true;
            this.lblStepNo.Location = new System.Drawing.Point(30, 157);
            this.lblStepNo.Name = "lblStepNo";
            this.lblStepNo.Text = "排料段序";
            // 
            // txtStepNo
            // 
            this.txtStepNo.Location = new System.Drawing.Point(120, 153);
            this.txtStepNo.Name = "txtStepNo";
            this.txtStepNo.Size = new System.Drawing.Size(170, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 205);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 205);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_FormulaProcessAdd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 260);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.cmbAction);
            this.Controls.Add(this.lblClosingCondition);
            this.Controls.Add(this.cmbClosingCondition);
            this.Controls.Add(this.lblPlatform);
            this.Controls.Add(this.cmbPlatform);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.cmbSpeed);
            this.Controls.Add(this.lblStepNo);
            this.Controls.Add(this.txtStepNo);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_FormulaProcessAdd";
            this.Text = "新增工艺";
            this.Load += new System.EventHandler(this.frm_FormulaProcessAdd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
