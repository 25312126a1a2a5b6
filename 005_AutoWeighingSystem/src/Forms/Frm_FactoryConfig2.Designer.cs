namespace AutoWeighingSystem.Forms
{
    partial class frm_FactoryConfig2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblDogExpiryDate = new System.Windows.Forms.Label();
            this.btnTRCConfig = new System.Windows.Forms.Button();
            this.btnAppConfig = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnClearRemoteDatabase = new System.Windows.Forms.Button();
            this.cbOther2 = new System.Windows.Forms.CheckBox();
            this.cbMachineChannelsTemp = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbOther = new System.Windows.Forms.CheckBox();
            this.cbWordBank = new System.Windows.Forms.CheckBox();
            this.cbProcessConfig = new System.Windows.Forms.CheckBox();
            this.cbMachineParameter = new System.Windows.Forms.CheckBox();
            this.btnClearDatabase = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgvPara = new System.Windows.Forms.DataGridView();
            this.cms2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.dgvMenuLevel = new System.Windows.Forms.DataGridView();
            this.id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuHeader = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LevelID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave2 = new System.Windows.Forms.ToolStripMenuItem();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).BeginInit();
            this.cms2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMenuLevel)).BeginInit();
            this.cms3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 372);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblDogExpiryDate);
            this.tabPage2.Controls.Add(this.btnTRCConfig);
            this.tabPage2.Controls.Add(this.btnAppConfig);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(531, 346);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "恢复出厂设置";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lblDogExpiryDate
            // 
            this.lblDogExpiryDate.AutoSize = true;
            this.lblDogExpiryDate.Location = new System.Drawing.Point(411, 325);
            this.lblDogExpiryDate.Name = "lblDogExpiryDate";
            this.lblDogExpiryDate.Size = new System.Drawing.Size(0, 12);
            this.lblDogExpiryDate.TabIndex = 55;
            // 
            // btnTRCConfig
            // 
            this.btnTRCConfig.Location = new System.Drawing.Point(13, 288);
            this.btnTRCConfig.Name = "btnTRCConfig";
            this.btnTRCConfig.Size = new System.Drawing.Size(194, 23);
            this.btnTRCConfig.TabIndex = 3;
            this.btnTRCConfig.TabStop = false;
            this.btnTRCConfig.Text = "恒温斜率控制参数配置...";
            this.btnTRCConfig.UseVisualStyleBackColor = true;
            this.btnTRCConfig.Visible = false;
            this.btnTRCConfig.Click += new System.EventHandler(this.btnTRCConfig_Click);
            // 
            // btnAppConfig
            // 
            this.btnAppConfig.Location = new System.Drawing.Point(271, 288);
            this.btnAppConfig.Name = "btnAppConfig";
            this.btnAppConfig.Size = new System.Drawing.Size(194, 23);
            this.btnAppConfig.TabIndex = 2;
            this.btnAppConfig.TabStop = false;
            this.btnAppConfig.Text = "系统程序参数配置...";
            this.btnAppConfig.UseVisualStyleBackColor = true;
            this.btnAppConfig.Click += new System.EventHandler(this.btnAppConfig_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnClearRemoteDatabase);
            this.groupBox2.Controls.Add(this.cbOther2);
            this.groupBox2.Controls.Add(this.cbMachineChannelsTemp);
            this.groupBox2.Location = new System.Drawing.Point(242, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(225, 267);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "共用数据库";
            // 
            // btnClearRemoteDatabase
            // 
            this.btnClearRemoteDatabase.BackColor = System.Drawing.Color.Red;
            this.btnClearRemoteDatabase.ForeColor = System.Drawing.Color.White;
            this.btnClearRemoteDatabase.Location = new System.Drawing.Point(22, 231);
            this.btnClearRemoteDatabase.Name = "btnClearRemoteDatabase";
            this.btnClearRemoteDatabase.Size = new System.Drawing.Size(174, 23);
            this.btnClearRemoteDatabase.TabIndex = 10;
            this.btnClearRemoteDatabase.Text = "恢复共用数据库出厂设置";
            this.btnClearRemoteDatabase.UseVisualStyleBackColor = false;
            this.btnClearRemoteDatabase.Click += new System.EventHandler(this.btnClearRemoteDatabase_Click);
            // 
            // cbOther2
            // 
            this.cbOther2.AutoSize = true;
            this.cbOther2.Location = new System.Drawing.Point(22, 55);
            this.cbOther2.Name = "cbOther2";
            this.cbOther2.Size = new System.Drawing.Size(96, 16);
            this.cbOther2.TabIndex = 1;
            this.cbOther2.Tag = "Other";
            this.cbOther2.Text = "共用基础数据";
            this.cbOther2.UseVisualStyleBackColor = true;
            // 
            // cbMachineChannelsTemp
            // 
            this.cbMachineChannelsTemp.AutoSize = true;
            this.cbMachineChannelsTemp.Location = new System.Drawing.Point(22, 33);
            this.cbMachineChannelsTemp.Name = "cbMachineChannelsTemp";
            this.cbMachineChannelsTemp.Size = new System.Drawing.Size(192, 16);
            this.cbMachineChannelsTemp.TabIndex = 0;
            this.cbMachineChannelsTemp.Tag = "MachineChannelsTemp";
            this.cbMachineChannelsTemp.Text = "管道配置模板(仅限本机数据库)";
            this.cbMachineChannelsTemp.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbOther);
            this.groupBox1.Controls.Add(this.cbWordBank);
            this.groupBox1.Controls.Add(this.cbProcessConfig);
            this.groupBox1.Controls.Add(this.cbMachineParameter);
            this.groupBox1.Controls.Add(this.btnClearDatabase);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(225, 267);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "本机数据库";
            // 
            // cbOther
            // 
            this.cbOther.AutoSize = true;
            this.cbOther.Location = new System.Drawing.Point(49, 99);
            this.cbOther.Name = "cbOther";
            this.cbOther.Size = new System.Drawing.Size(108, 16);
            this.cbOther.TabIndex = 4;
            this.cbOther.Tag = "Other";
            this.cbOther.Text = "配方及生产数据";
            this.cbOther.UseVisualStyleBackColor = true;
            // 
            // cbWordBank
            // 
            this.cbWordBank.AutoSize = true;
            this.cbWordBank.Location = new System.Drawing.Point(49, 77);
            this.cbWordBank.Name = "cbWordBank";
            this.cbWordBank.Size = new System.Drawing.Size(48, 16);
            this.cbWordBank.TabIndex = 3;
            this.cbWordBank.Tag = "WordBank";
            this.cbWordBank.Text = "词库";
            this.cbWordBank.UseVisualStyleBackColor = true;
            // 
            // cbProcessConfig
            // 
            this.cbProcessConfig.AutoSize = true;
            this.cbProcessConfig.Location = new System.Drawing.Point(49, 55);
            this.cbProcessConfig.Name = "cbProcessConfig";
            this.cbProcessConfig.Size = new System.Drawing.Size(72, 16);
            this.cbProcessConfig.TabIndex = 1;
            this.cbProcessConfig.Tag = "ProcessConfig";
            this.cbProcessConfig.Text = "工艺配置";
            this.cbProcessConfig.UseVisualStyleBackColor = true;
            // 
            // cbMachineParameter
            // 
            this.cbMachineParameter.AutoSize = true;
            this.cbMachineParameter.Location = new System.Drawing.Point(49, 33);
            this.cbMachineParameter.Name = "cbMachineParameter";
            this.cbMachineParameter.Size = new System.Drawing.Size(96, 16);
            this.cbMachineParameter.TabIndex = 0;
            this.cbMachineParameter.Tag = "MachineParameter";
            this.cbMachineParameter.Text = "默认下料参数";
            this.cbMachineParameter.UseVisualStyleBackColor = true;
            // 
            // btnClearDatabase
            // 
            this.btnClearDatabase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btnClearDatabase.ForeColor = System.Drawing.Color.White;
            this.btnClearDatabase.Location = new System.Drawing.Point(25, 231);
            this.btnClearDatabase.Name = "btnClearDatabase";
            this.btnClearDatabase.Size = new System.Drawing.Size(174, 23);
            this.btnClearDatabase.TabIndex = 10;
            this.btnClearDatabase.Text = "恢复数据库出厂设置";
            this.btnClearDatabase.UseVisualStyleBackColor = false;
            this.btnClearDatabase.Click += new System.EventHandler(this.btnClearDatabase_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgvPara);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(531, 346);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "出厂默认参数";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgvPara
            // 
            this.dgvPara.AllowUserToAddRows = false;
            this.dgvPara.AllowUserToDeleteRows = false;
            this.dgvPara.AllowUserToResizeRows = false;
            this.dgvPara.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPara.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPara.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPara.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.ScaleNo,
            this.Speed2,
            this.Speed1,
            this.DropDiff,
            this.Tolerance,
            this.Inch});
            this.dgvPara.ContextMenuStrip = this.cms2;
            this.dgvPara.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPara.Location = new System.Drawing.Point(3, 3);
            this.dgvPara.Name = "dgvPara";
            this.dgvPara.RowTemplate.Height = 23;
            this.dgvPara.Size = new System.Drawing.Size(525, 340);
            this.dgvPara.TabIndex = 0;
            // 
            // cms2
            // 
            this.cms2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms2.Name = "cms2";
            this.cms2.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgvMenuLevel);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(531, 346);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "操作权限维护";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // dgvMenuLevel
            // 
            this.dgvMenuLevel.AllowUserToAddRows = false;
            this.dgvMenuLevel.AllowUserToDeleteRows = false;
            this.dgvMenuLevel.AllowUserToResizeRows = false;
            this.dgvMenuLevel.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMenuLevel.BackgroundColor = System.Drawing.Color.White;
            this.dgvMenuLevel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMenuLevel.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id2,
            this.MenuName,
            this.MenuHeader,
            this.LevelID});
            this.dgvMenuLevel.ContextMenuStrip = this.cms3;
            this.dgvMenuLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMenuLevel.Location = new System.Drawing.Point(3, 3);
            this.dgvMenuLevel.Name = "dgvMenuLevel";
            this.dgvMenuLevel.RowTemplate.Height = 23;
            this.dgvMenuLevel.Size = new System.Drawing.Size(525, 340);
            this.dgvMenuLevel.TabIndex = 0;
            this.dgvMenuLevel.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvMenuLevel_DataError);
            this.dgvMenuLevel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvMenuLevel_KeyDown);
            // 
            // id2
            // 
            this.id2.DataPropertyName = "id";
            this.id2.HeaderText = "id";
            this.id2.Name = "id2";
            this.id2.ReadOnly = true;
            this.id2.Visible = false;
            // 
            // MenuName
            // 
            this.MenuName.DataPropertyName = "MenuName";
            this.MenuName.HeaderText = "菜单名称";
            this.MenuName.Name = "MenuName";
            this.MenuName.ReadOnly = true;
            this.MenuName.Visible = false;
            // 
            // MenuHeader
            // 
            this.MenuHeader.DataPropertyName = "MenuHeader";
            this.MenuHeader.HeaderText = "菜单";
            this.MenuHeader.Name = "MenuHeader";
            this.MenuHeader.ReadOnly = true;
            // 
            // LevelID
            // 
            this.LevelID.DataPropertyName = "LevelID";
            this.LevelID.HeaderText = "权限等级";
            this.LevelID.Name = "LevelID";
            // 
            // cms3
            // 
            this.cms3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave2});
            this.cms3.Name = "cms2";
            this.cms3.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave2
            // 
            this.tsmiSave2.Name = "tsmiSave2";
            this.tsmiSave2.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave2.Text = "存档(&S)";
            this.tsmiSave2.Click += new System.EventHandler(this.tsmiSave2_Click);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.FillWeight = 146.8891F;
            this.ScaleNo.HeaderText = "秤位号";
            this.ScaleNo.MinimumWidth = 80;
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            // 
            // Speed2
            // 
            this.Speed2.DataPropertyName = "Speed2";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle2.Format = "0.00";
            this.Speed2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Speed2.FillWeight = 142.4824F;
            this.Speed2.HeaderText = "停止重量";
            this.Speed2.MinimumWidth = 80;
            this.Speed2.Name = "Speed2";
            // 
            // Speed1
            // 
            this.Speed1.DataPropertyName = "Speed1";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle3.Format = "0.00";
            this.Speed1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Speed1.FillWeight = 45.71668F;
            this.Speed1.HeaderText = "一段速";
            this.Speed1.MinimumWidth = 80;
            this.Speed1.Name = "Speed1";
            this.Speed1.Width = 80;
            // 
            // DropDiff
            // 
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle4.Format = "0.00";
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle4;
            this.DropDiff.FillWeight = 45.71668F;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.MinimumWidth = 80;
            this.DropDiff.Name = "DropDiff";
            this.DropDiff.Width = 80;
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle5.Format = "0.00";
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle5;
            this.Tolerance.FillWeight = 45.71668F;
            this.Tolerance.HeaderText = "允差";
            this.Tolerance.MinimumWidth = 80;
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.Width = 80;
            // 
            // Inch
            // 
            this.Inch.DataPropertyName = "Inch";
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle6.Format = "0.00";
            this.Inch.DefaultCellStyle = dataGridViewCellStyle6;
            this.Inch.FillWeight = 173.4785F;
            this.Inch.HeaderText = "寸动";
            this.Inch.MinimumWidth = 80;
            this.Inch.Name = "Inch";
            this.Inch.Width = 80;
            // 
            // frm_FactoryConfig2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 372);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FactoryConfig2";
            this.ShowIcon = false;
            this.Text = "出厂参数设置2";
            this.Load += new System.EventHandler(this.frm_FactoryConfig2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).EndInit();
            this.cms2.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMenuLevel)).EndInit();
            this.cms3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label lblDogExpiryDate;
        private System.Windows.Forms.Button btnTRCConfig;
        private System.Windows.Forms.Button btnAppConfig;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnClearRemoteDatabase;
        private System.Windows.Forms.CheckBox cbOther2;
        private System.Windows.Forms.CheckBox cbMachineChannelsTemp;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbOther;
        private System.Windows.Forms.CheckBox cbWordBank;
        private System.Windows.Forms.CheckBox cbProcessConfig;
        private System.Windows.Forms.CheckBox cbMachineParameter;
        private System.Windows.Forms.Button btnClearDatabase;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dgvPara;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView dgvMenuLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn id2;
        private System.Windows.Forms.DataGridViewTextBoxColumn MenuName;
        private System.Windows.Forms.DataGridViewTextBoxColumn MenuHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn LevelID;
        private System.Windows.Forms.ContextMenuStrip cms3;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave2;
        private System.Windows.Forms.ContextMenuStrip cms2;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DropDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Inch;
    }
}
