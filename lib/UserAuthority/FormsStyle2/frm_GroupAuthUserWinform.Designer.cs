namespace UserAuthority.FormsStyle2
{
    partial class frm_GroupAuthUserWinform
    {
        private void InitializeComponent()
        {
            this.lblGroup = new System.Windows.Forms.Label();
            this.cboGroup = new System.Windows.Forms.ComboBox();
            this.tvAuth = new System.Windows.Forms.TreeView();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblGroup
            // 
            this.lblGroup.Location = new System.Drawing.Point(12, 15);
            this.lblGroup.Size = new System.Drawing.Size(60, 20);
            this.lblGroup.Text = "用户组";
            // 
            // cboGroup
            // 
            this.cboGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroup.Location = new System.Drawing.Point(75, 12);
            this.cboGroup.Name = "cboGroup";
            this.cboGroup.Size = new System.Drawing.Size(200, 20);
            this.cboGroup.TabIndex = 0;
            this.cboGroup.SelectedIndexChanged += new System.EventHandler(this.cboGroup_SelectedIndexChanged);
            // 
            // tvAuth
            // 
            this.tvAuth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tvAuth.CheckBoxes = true;
            this.tvAuth.Location = new System.Drawing.Point(12, 45);
            this.tvAuth.Name = "tvAuth";
            this.tvAuth.Size = new System.Drawing.Size(420, 440);
            this.tvAuth.TabIndex = 1;
            this.tvAuth.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAuth_AfterCheck);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(347, 495);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(85, 28);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frm_GroupAuthUserWinform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 535);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblGroup, this.cboGroup, this.tvAuth, this.btnSave });
            this.Name = "frm_GroupAuthUserWinform";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户组权限";
            this.Load += new System.EventHandler(this.frm_GroupAuthUserWinform_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.ComboBox cboGroup;
        private System.Windows.Forms.TreeView tvAuth;
        private System.Windows.Forms.Button btnSave;
    }
}
