namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaConstantTemperatureParam
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblP;
        private System.Windows.Forms.TextBox txtP;
        private System.Windows.Forms.Label lblI;
        private System.Windows.Forms.TextBox txtI;
        private System.Windows.Forms.Label lblD;
        private System.Windows.Forms.TextBox txtD;
        private System.Windows.Forms.Label lblMinRotatingSpeed;
        private System.Windows.Forms.TextBox txtMinRotatingSpeed;
        private System.Windows.Forms.Label lblMaxRotatingSpeed;
        private System.Windows.Forms.TextBox txtMaxRotatingSpeed;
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
            this.lblP = new System.Windows.Forms.Label();
            this.txtP = new System.Windows.Forms.TextBox();
            this.lblI = new System.Windows.Forms.Label();
            this.txtI = new System.Windows.Forms.TextBox();
            this.lblD = new System.Windows.Forms.Label();
            this.txtD = new System.Windows.Forms.TextBox();
            this.lblMinRotatingSpeed = new System.Windows.Forms.Label();
            this.txtMinRotatingSpeed = new System.Windows.Forms.TextBox();
            this.lblMaxRotatingSpeed = new System.Windows.Forms.Label();
            this.txtMaxRotatingSpeed = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblP
            // 
            this.lblP.AutoSize = true;
            this.lblP.Location = new System.Drawing.Point(30, 25);
            this.lblP.Name = "lblP";
            this.lblP.Text = "P";
            // 
            // txtP
            // 
            this.txtP.Location = new System.Drawing.Point(130, 21);
            this.txtP.Name = "txtP";
            this.txtP.Size = new System.Drawing.Size(160, 21);
            // 
            // lblI
            // 
            this.lblI.AutoSize = true;
            this.lblI.Location = new System.Drawing.Point(30, 58);
            this.lblI.Name = "lblI";
            this.lblI.Text = "I";
            // 
            // txtI
            // 
            this.txtI.Location = new System.Drawing.Point(130, 54);
            this.txtI.Name = "txtI";
            this.txtI.Size = new System.Drawing.Size(160, 21);
            // 
            // lblD
            // 
            this.lblD.AutoSize = true;
            this.lblD.Location = new System.Drawing.Point(30, 91);
            this.lblD.Name = "lblD";
            this.lblD.Text = "D";
            // 
            // txtD
            // 
            this.txtD.Location = new System.Drawing.Point(130, 87);
            this.txtD.Name = "txtD";
            this.txtD.Size = new System.Drawing.Size(160, 21);
            // 
            // lblMinRotatingSpeed
            // 
            this.lblMinRotatingSpeed.AutoSize = true;
            this.lblMinRotatingSpeed.Location = new System.Drawing.Point(30, 124);
            this.lblMinRotatingSpeed.Name = "lblMinRotatingSpeed";
            this.lblMinRotatingSpeed.Text = "最低转速";
            // 
            // txtMinRotatingSpeed
            // 
            this.txtMinRotatingSpeed.Location = new System.Drawing.Point(130, 120);
            this.txtMinRotatingSpeed.Name = "txtMinRotatingSpeed";
            this.txtMinRotatingSpeed.Size = new System.Drawing.Size(160, 21);
            // 
            // lblMaxRotatingSpeed
            // 
            this.lblMaxRotatingSpeed.AutoSize = true;
            this.lblMaxRotatingSpeed.Location = new System.Drawing.Point(30, 157);
            this.lblMaxRotatingSpeed.Name = "lblMaxRotatingSpeed";
            this.lblMaxRotatingSpeed.Text = "最高转速";
            // 
            // txtMaxRotatingSpeed
            // 
            this.txtMaxRotatingSpeed.Location = new System.Drawing.Point(130, 153);
            this.txtMaxRotatingSpeed.Name = "txtMaxRotatingSpeed";
            this.txtMaxRotatingSpeed.Size = new System.Drawing.Size(160, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 205);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "确定";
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
            // frm_FormulaConstantTemperatureParam
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 260);
            this.Controls.Add(this.lblP);
            this.Controls.Add(this.txtP);
            this.Controls.Add(this.lblI);
            this.Controls.Add(this.txtI);
            this.Controls.Add(this.lblD);
            this.Controls.Add(this.txtD);
            this.Controls.Add(this.lblMinRotatingSpeed);
            this.Controls.Add(this.txtMinRotatingSpeed);
            this.Controls.Add(this.lblMaxRotatingSpeed);
            this.Controls.Add(this.txtMaxRotatingSpeed);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_FormulaConstantTemperatureParam";
            this.Text = "恒温混炼参数";
            this.Load += new System.EventHandler(this.frm_FormulaConstantTemperatureParam_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
