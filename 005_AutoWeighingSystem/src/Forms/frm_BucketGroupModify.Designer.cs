namespace AutoWeighingSystem.Forms
{
    partial class frm_BucketGroupModify
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblBucketGroup;
        private System.Windows.Forms.TextBox txtBucketGroup;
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
            this.lblBucketGroup = new System.Windows.Forms.Label();
            this.txtBucketGroup = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblBucketGroup
            // 
            this.lblBucketGroup.AutoSize = true;
            this.lblBucketGroup.Location = new System.Drawing.Point(30, 25);
            this.lblBucketGroup.Name = "lblBucketGroup";
            this.lblBucketGroup.Text = "料桶组号";
            // 
            // txtBucketGroup
            // 
            this.txtBucketGroup.Location = new System.Drawing.Point(120, 21);
            this.txtBucketGroup.Name = "txtBucketGroup";
            this.txtBucketGroup.Size = new System.Drawing.Size(160, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(50, 75);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(170, 75);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_BucketGroupModify
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 130);
            this.Controls.Add(this.lblBucketGroup);
            this.Controls.Add(this.txtBucketGroup);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_BucketGroupModify";
            this.Text = "料桶组号修改";
            this.Load += new System.EventHandler(this.frm_BucketGroupModify_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
