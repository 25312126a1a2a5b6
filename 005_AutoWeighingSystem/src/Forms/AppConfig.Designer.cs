namespace Common
{
    partial class AppConfig
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvConfig;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConfigKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConfigValue;
        private System.Windows.Forms.ContextMenuStrip cmsConfig;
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
            this.dgvConfig = new System.Windows.Forms.DataGridView();
            this.ConfigKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConfigValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsConfig = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).BeginInit();
            this.cmsConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvConfig
            // 
            this.dgvConfig.AllowUserToAddRows = false;
            this.dgvConfig.AllowUserToDeleteRows = false;
            this.dgvConfig.AllowUserToResizeRows = false;
            this.dgvConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConfig.BackgroundColor = System.Drawing.Color.White;
            this.dgvConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ConfigKey,
            this.ConfigValue});
            this.dgvConfig.ContextMenuStrip = this.cmsConfig;
            this.dgvConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConfig.Name = "dgvConfig";
            this.dgvConfig.RowHeadersVisible = false;
            this.dgvConfig.RowTemplate.Height = 23;
            // 
            // ConfigKey
            // 
            this.ConfigKey.DataPropertyName = "ConfigKey";
            this.ConfigKey.HeaderText = "参数";
            this.ConfigKey.Name = "ConfigKey";
            this.ConfigKey.ReadOnly = true;
            // 
            // ConfigValue
            // 
            this.ConfigValue.DataPropertyName = "ConfigValue";
            this.ConfigValue.HeaderText = "参数值";
            this.ConfigValue.Name = "ConfigValue";
            // 
            // cmsConfig
            // 
            this.cmsConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cmsConfig.Name = "cmsConfig";
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // AppConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 500);
            this.Controls.Add(this.dgvConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "AppConfig";
            this.Text = "系统程序参数配置";
            this.Load += new System.EventHandler(this.AppConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).EndInit();
            this.cmsConfig.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
