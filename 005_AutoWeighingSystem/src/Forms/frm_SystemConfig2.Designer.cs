namespace AutoWeighingSystem.Forms
{
    partial class frm_SystemConfig2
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvConfig = new System.Windows.Forms.DataGridView();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IOAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsConfig = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveM = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblValue3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnZeroSetting3 = new System.Windows.Forms.Button();
            this.nudCalibrationValue3 = new System.Windows.Forms.NumericUpDown();
            this.btnCalibrate3 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnZeroSetting2 = new System.Windows.Forms.Button();
            this.nudCalibrationValue2 = new System.Windows.Forms.NumericUpDown();
            this.btnCalibrate2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnZeroSetting1 = new System.Windows.Forms.Button();
            this.nudCalibrationValue1 = new System.Windows.Forms.NumericUpDown();
            this.btnCalibrate1 = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblValueRubber = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnZeroSettingRubber = new System.Windows.Forms.Button();
            this.nudCalibrationValueRubber = new System.Windows.Forms.NumericUpDown();
            this.btnCalibrateRubber = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnCheckScale = new System.Windows.Forms.Button();
            this.btnAutoCalibrate1 = new System.Windows.Forms.Button();
            this.dgvAutoCalibrate = new System.Windows.Forms.DataGridView();
            this.AutoCalibrateType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCalibrateTypeTxt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCalibrateSet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCalibrateValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCalibrateDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsError = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gbAutoCalibrate3 = new System.Windows.Forms.GroupBox();
            this.cbAutoCalibrate3 = new System.Windows.Forms.CheckBox();
            this.lblAutoCalibrate3 = new System.Windows.Forms.Label();
            this.nudAutoCalibrate3 = new System.Windows.Forms.NumericUpDown();
            this.gbAutoCalibrate2 = new System.Windows.Forms.GroupBox();
            this.cbAutoCalibrate2 = new System.Windows.Forms.CheckBox();
            this.lblAutoCalibrate2 = new System.Windows.Forms.Label();
            this.nudAutoCalibrate2 = new System.Windows.Forms.NumericUpDown();
            this.gbAutoCalibrate1 = new System.Windows.Forms.GroupBox();
            this.cbAutoCalibrate1 = new System.Windows.Forms.CheckBox();
            this.lblAutoCalibrate1 = new System.Windows.Forms.Label();
            this.nudAutoCalibrate1 = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).BeginInit();
            this.cmsConfig.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue3)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue1)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValueRubber)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAutoCalibrate)).BeginInit();
            this.gbAutoCalibrate3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate3)).BeginInit();
            this.gbAutoCalibrate2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate2)).BeginInit();
            this.gbAutoCalibrate1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate1)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvConfig
            // 
            this.dgvConfig.AllowUserToAddRows = false;
            this.dgvConfig.AllowUserToDeleteRows = false;
            this.dgvConfig.AllowUserToResizeRows = false;
            this.dgvConfig.BackgroundColor = System.Drawing.Color.White;
            this.dgvConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.IOName,
        this.IOValue,
        this.IOAddress});
            this.dgvConfig.ContextMenuStrip = this.cmsConfig;
            this.dgvConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConfig.Location = new System.Drawing.Point(3, 3);
            this.dgvConfig.Name = "dgvConfig";
            this.dgvConfig.RowHeadersVisible = false;
            this.dgvConfig.RowTemplate.Height = 23;
            this.dgvConfig.Size = new System.Drawing.Size(439, 355);
            this.dgvConfig.TabIndex = 1;
            // 
            // IOName
            // 
            this.IOName.DataPropertyName = "IOName";
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 300;
            // 
            // IOValue
            // 
            this.IOValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValue.DataPropertyName = "IOValueBool";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle2.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // IOAddress
            // 
            this.IOAddress.DataPropertyName = "IOAddress";
            this.IOAddress.HeaderText = "IOAddress";
            this.IOAddress.Name = "IOAddress";
            this.IOAddress.ReadOnly = true;
            this.IOAddress.Visible = false;
            // 
            // cmsConfig
            // 
            this.cmsConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.tsmiSaveM});
            this.cmsConfig.Name = "cmsM";
            this.cmsConfig.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSaveM
            // 
            this.tsmiSaveM.Name = "tsmiSaveM";
            this.tsmiSaveM.Size = new System.Drawing.Size(115, 22);
            this.tsmiSaveM.Text = "存档(&S)";
            this.tsmiSaveM.Click += new System.EventHandler(this.tsmiSaveM_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(453, 387);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvConfig);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(445, 361);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "排料方式";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(445, 361);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "中间桶校秤";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblValue3);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.btnZeroSetting3);
            this.groupBox3.Controls.Add(this.nudCalibrationValue3);
            this.groupBox3.Controls.Add(this.btnCalibrate3);
            this.groupBox3.Location = new System.Drawing.Point(307, 22);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(130, 230);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "3";
            // 
            // lblValue3
            // 
            this.lblValue3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblValue3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblValue3.Location = new System.Drawing.Point(4, 42);
            this.lblValue3.Name = "lblValue3";
            this.lblValue3.Size = new System.Drawing.Size(100, 23);
            this.lblValue3.TabIndex = 4;
            this.lblValue3.Tag = "CalibrationValue3";
            this.lblValue3.Text = "0";
            this.lblValue3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(118, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "当前值";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "校秤值";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnZeroSetting3
            // 
            this.btnZeroSetting3.Location = new System.Drawing.Point(6, 183);
            this.btnZeroSetting3.Name = "btnZeroSetting3";
            this.btnZeroSetting3.Size = new System.Drawing.Size(118, 23);
            this.btnZeroSetting3.TabIndex = 2;
            this.btnZeroSetting3.TabStop = false;
            this.btnZeroSetting3.Tag = "RelayTankZeroSetting3";
            this.btnZeroSetting3.Text = "归零(&Z)";
            this.btnZeroSetting3.UseVisualStyleBackColor = true;
            this.btnZeroSetting3.Click += new System.EventHandler(this.btnZeroSetting_Click);
            // 
            // nudCalibrationValue3
            // 
            this.nudCalibrationValue3.DecimalPlaces = 2;
            this.nudCalibrationValue3.Location = new System.Drawing.Point(6, 99);
            this.nudCalibrationValue3.Name = "nudCalibrationValue3";
            this.nudCalibrationValue3.Size = new System.Drawing.Size(118, 21);
            this.nudCalibrationValue3.TabIndex = 1;
            this.nudCalibrationValue3.TabStop = false;
            this.nudCalibrationValue3.Tag = "CalibrationValue3";
            this.nudCalibrationValue3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalibrate3
            // 
            this.btnCalibrate3.Location = new System.Drawing.Point(6, 143);
            this.btnCalibrate3.Name = "btnCalibrate3";
            this.btnCalibrate3.Size = new System.Drawing.Size(118, 23);
            this.btnCalibrate3.TabIndex = 2;
            this.btnCalibrate3.TabStop = false;
            this.btnCalibrate3.Tag = "RelayTankCalibrate3";
            this.btnCalibrate3.Text = "校准(&C)";
            this.btnCalibrate3.UseVisualStyleBackColor = true;
            this.btnCalibrate3.Click += new System.EventHandler(this.btnCalibrate_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblValue2);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.btnZeroSetting2);
            this.groupBox2.Controls.Add(this.nudCalibrationValue2);
            this.groupBox2.Controls.Add(this.btnCalibrate2);
            this.groupBox2.Location = new System.Drawing.Point(158, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(130, 230);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "2";
            // 
            // lblValue2
            // 
            this.lblValue2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblValue2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblValue2.Location = new System.Drawing.Point(6, 42);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(100, 23);
            this.lblValue2.TabIndex = 4;
            this.lblValue2.Tag = "CalibrationValue2";
            this.lblValue2.Text = "0";
            this.lblValue2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "当前值";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "校秤值";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnZeroSetting2
            // 
            this.btnZeroSetting2.Location = new System.Drawing.Point(6, 183);
            this.btnZeroSetting2.Name = "btnZeroSetting2";
            this.btnZeroSetting2.Size = new System.Drawing.Size(118, 23);
            this.btnZeroSetting2.TabIndex = 2;
            this.btnZeroSetting2.TabStop = false;
            this.btnZeroSetting2.Tag = "RelayTankZeroSetting2";
            this.btnZeroSetting2.Text = "归零(&Z)";
            this.btnZeroSetting2.UseVisualStyleBackColor = true;
            this.btnZeroSetting2.Click += new System.EventHandler(this.btnZeroSetting_Click);
            // 
            // nudCalibrationValue2
            // 
            this.nudCalibrationValue2.DecimalPlaces = 2;
            this.nudCalibrationValue2.Location = new System.Drawing.Point(6, 99);
            this.nudCalibrationValue2.Name = "nudCalibrationValue2";
            this.nudCalibrationValue2.Size = new System.Drawing.Size(118, 21);
            this.nudCalibrationValue2.TabIndex = 1;
            this.nudCalibrationValue2.TabStop = false;
            this.nudCalibrationValue2.Tag = "CalibrationValue2";
            this.nudCalibrationValue2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalibrate2
            // 
            this.btnCalibrate2.Location = new System.Drawing.Point(6, 143);
            this.btnCalibrate2.Name = "btnCalibrate2";
            this.btnCalibrate2.Size = new System.Drawing.Size(118, 23);
            this.btnCalibrate2.TabIndex = 2;
            this.btnCalibrate2.TabStop = false;
            this.btnCalibrate2.Tag = "RelayTankCalibrate2";
            this.btnCalibrate2.Text = "校准(&C)";
            this.btnCalibrate2.UseVisualStyleBackColor = true;
            this.btnCalibrate2.Click += new System.EventHandler(this.btnCalibrate_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblValue1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnZeroSetting1);
            this.groupBox1.Controls.Add(this.nudCalibrationValue1);
            this.groupBox1.Controls.Add(this.btnCalibrate1);
            this.groupBox1.Location = new System.Drawing.Point(8, 22);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(130, 230);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "1";
            // 
            // lblValue1
            // 
            this.lblValue1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblValue1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblValue1.Location = new System.Drawing.Point(6, 42);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(100, 23);
            this.lblValue1.TabIndex = 4;
            this.lblValue1.Tag = "CalibrationValue1";
            this.lblValue1.Text = "0";
            this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 17);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "当前值";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "校秤值";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnZeroSetting1
            // 
            this.btnZeroSetting1.Location = new System.Drawing.Point(6, 183);
            this.btnZeroSetting1.Name = "btnZeroSetting1";
            this.btnZeroSetting1.Size = new System.Drawing.Size(118, 23);
            this.btnZeroSetting1.TabIndex = 2;
            this.btnZeroSetting1.TabStop = false;
            this.btnZeroSetting1.Tag = "RelayTankZeroSetting1";
            this.btnZeroSetting1.Text = "归零(&Z)";
            this.btnZeroSetting1.UseVisualStyleBackColor = true;
            this.btnZeroSetting1.Click += new System.EventHandler(this.btnZeroSetting_Click);
            // 
            // nudCalibrationValue1
            // 
            this.nudCalibrationValue1.DecimalPlaces = 2;
            this.nudCalibrationValue1.Location = new System.Drawing.Point(6, 99);
            this.nudCalibrationValue1.Name = "nudCalibrationValue1";
            this.nudCalibrationValue1.Size = new System.Drawing.Size(118, 21);
            this.nudCalibrationValue1.TabIndex = 1;
            this.nudCalibrationValue1.TabStop = false;
            this.nudCalibrationValue1.Tag = "CalibrationValue1";
            this.nudCalibrationValue1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalibrate1
            // 
            this.btnCalibrate1.Location = new System.Drawing.Point(6, 143);
            this.btnCalibrate1.Name = "btnCalibrate1";
            this.btnCalibrate1.Size = new System.Drawing.Size(118, 23);
            this.btnCalibrate1.TabIndex = 2;
            this.btnCalibrate1.TabStop = false;
            this.btnCalibrate1.Tag = "RelayTankCalibrate1";
            this.btnCalibrate1.Text = "校准(&C)";
            this.btnCalibrate1.UseVisualStyleBackColor = true;
            this.btnCalibrate1.Click += new System.EventHandler(this.btnCalibrate_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(445, 361);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "胶料秤校秤";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblValueRubber);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.btnZeroSettingRubber);
            this.groupBox4.Controls.Add(this.nudCalibrationValueRubber);
            this.groupBox4.Controls.Add(this.btnCalibrateRubber);
            this.groupBox4.Location = new System.Drawing.Point(8, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(130, 230);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            // 
            // lblValueRubber
            // 
            this.lblValueRubber.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblValueRubber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblValueRubber.Location = new System.Drawing.Point(4, 42);
            this.lblValueRubber.Name = "lblValueRubber";
            this.lblValueRubber.Size = new System.Drawing.Size(100, 23);
            this.lblValueRubber.TabIndex = 4;
            this.lblValueRubber.Tag = "CalibrationValue";
            this.lblValueRubber.Text = "0";
            this.lblValueRubber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 17);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(118, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "当前值";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 65);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(118, 34);
            this.label9.TabIndex = 0;
            this.label9.Text = "校秤值";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnZeroSettingRubber
            // 
            this.btnZeroSettingRubber.Location = new System.Drawing.Point(6, 186);
            this.btnZeroSettingRubber.Name = "btnZeroSettingRubber";
            this.btnZeroSettingRubber.Size = new System.Drawing.Size(118, 23);
            this.btnZeroSettingRubber.TabIndex = 2;
            this.btnZeroSettingRubber.TabStop = false;
            this.btnZeroSettingRubber.Tag = "RubberScaleZeroSetting";
            this.btnZeroSettingRubber.Text = "归零(&Z)";
            this.btnZeroSettingRubber.UseVisualStyleBackColor = true;
            this.btnZeroSettingRubber.Click += new System.EventHandler(this.btnZeroSettingRubber_Click);
            // 
            // nudCalibrationValueRubber
            // 
            this.nudCalibrationValueRubber.DecimalPlaces = 2;
            this.nudCalibrationValueRubber.Location = new System.Drawing.Point(6, 102);
            this.nudCalibrationValueRubber.Name = "nudCalibrationValueRubber";
            this.nudCalibrationValueRubber.Size = new System.Drawing.Size(118, 21);
            this.nudCalibrationValueRubber.TabIndex = 1;
            this.nudCalibrationValueRubber.TabStop = false;
            this.nudCalibrationValueRubber.Tag = "CalibrationValue3";
            this.nudCalibrationValueRubber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCalibrateRubber
            // 
            this.btnCalibrateRubber.Location = new System.Drawing.Point(6, 146);
            this.btnCalibrateRubber.Name = "btnCalibrateRubber";
            this.btnCalibrateRubber.Size = new System.Drawing.Size(118, 23);
            this.btnCalibrateRubber.TabIndex = 2;
            this.btnCalibrateRubber.TabStop = false;
            this.btnCalibrateRubber.Tag = "RubberScaleCalibrate";
            this.btnCalibrateRubber.Text = "校准(&C)";
            this.btnCalibrateRubber.UseVisualStyleBackColor = true;
            this.btnCalibrateRubber.Click += new System.EventHandler(this.btnCalibrateRubber_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnCheckScale);
            this.tabPage4.Controls.Add(this.btnAutoCalibrate1);
            this.tabPage4.Controls.Add(this.dgvAutoCalibrate);
            this.tabPage4.Controls.Add(this.gbAutoCalibrate3);
            this.tabPage4.Controls.Add(this.gbAutoCalibrate2);
            this.tabPage4.Controls.Add(this.gbAutoCalibrate1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(445, 361);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "磅秤校磅";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnCheckScale
            // 
            this.btnCheckScale.Location = new System.Drawing.Point(319, 120);
            this.btnCheckScale.Name = "btnCheckScale";
            this.btnCheckScale.Size = new System.Drawing.Size(118, 23);
            this.btnCheckScale.TabIndex = 10;
            this.btnCheckScale.TabStop = false;
            this.btnCheckScale.Tag = "RelayTankCalibrate1";
            this.btnCheckScale.Text = "校准";
            this.btnCheckScale.UseVisualStyleBackColor = true;
            this.btnCheckScale.Click += new System.EventHandler(this.btnCheckScale_Click);
            // 
            // btnAutoCalibrate1
            // 
            this.btnAutoCalibrate1.Location = new System.Drawing.Point(169, 120);
            this.btnAutoCalibrate1.Name = "btnAutoCalibrate1";
            this.btnAutoCalibrate1.Size = new System.Drawing.Size(118, 23);
            this.btnAutoCalibrate1.TabIndex = 11;
            this.btnAutoCalibrate1.TabStop = false;
            this.btnAutoCalibrate1.Tag = "RelayTankZeroSetting1";
            this.btnAutoCalibrate1.Text = "校磅";
            this.btnAutoCalibrate1.UseVisualStyleBackColor = true;
            this.btnAutoCalibrate1.Click += new System.EventHandler(this.btnAutoCalibrate1_Click);
            // 
            // dgvAutoCalibrate
            // 
            this.dgvAutoCalibrate.AllowUserToAddRows = false;
            this.dgvAutoCalibrate.AllowUserToDeleteRows = false;
            this.dgvAutoCalibrate.AllowUserToResizeRows = false;
            this.dgvAutoCalibrate.BackgroundColor = System.Drawing.Color.White;
            this.dgvAutoCalibrate.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAutoCalibrate.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.AutoCalibrateType,
        this.AutoCalibrateTypeTxt,
        this.ScaleNo,
        this.AutoCalibrateSet,
        this.AutoCalibrateValue,
        this.AutoCalibrateDate,
        this.IsError});
            this.dgvAutoCalibrate.ContextMenuStrip = this.cmsConfig;
            this.dgvAutoCalibrate.Location = new System.Drawing.Point(3, 162);
            this.dgvAutoCalibrate.Name = "dgvAutoCalibrate";
            this.dgvAutoCalibrate.ReadOnly = true;
            this.dgvAutoCalibrate.RowHeadersVisible = false;
            this.dgvAutoCalibrate.RowTemplate.Height = 23;
            this.dgvAutoCalibrate.Size = new System.Drawing.Size(439, 196);
            this.dgvAutoCalibrate.TabIndex = 8;
            // 
            // AutoCalibrateType
            // 
            this.AutoCalibrateType.DataPropertyName = "AutoCalibrateType";
            this.AutoCalibrateType.HeaderText = "AutoCalibrateType";
            this.AutoCalibrateType.Name = "AutoCalibrateType";
            this.AutoCalibrateType.ReadOnly = true;
            this.AutoCalibrateType.Visible = false;
            // 
            // AutoCalibrateTypeTxt
            // 
            this.AutoCalibrateTypeTxt.DataPropertyName = "CalibrateTypeTxt";
            this.AutoCalibrateTypeTxt.HeaderText = "校磅类型";
            this.AutoCalibrateTypeTxt.Name = "AutoCalibrateTypeTxt";
            this.AutoCalibrateTypeTxt.ReadOnly = true;
            this.AutoCalibrateTypeTxt.Width = 80;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            this.ScaleNo.Width = 80;
            // 
            // AutoCalibrateSet
            // 
            this.AutoCalibrateSet.DataPropertyName = "SetValue";
            this.AutoCalibrateSet.HeaderText = "设定值";
            this.AutoCalibrateSet.Name = "AutoCalibrateSet";
            this.AutoCalibrateSet.ReadOnly = true;
            // 
            // AutoCalibrateValue
            // 
            this.AutoCalibrateValue.DataPropertyName = "CalibrateRealValue";
            this.AutoCalibrateValue.HeaderText = "校秤值";
            this.AutoCalibrateValue.Name = "AutoCalibrateValue";
            this.AutoCalibrateValue.ReadOnly = true;
            // 
            // AutoCalibrateDate
            // 
            this.AutoCalibrateDate.DataPropertyName = "CalibrateEndTime";
            this.AutoCalibrateDate.HeaderText = "时间";
            this.AutoCalibrateDate.Name = "AutoCalibrateDate";
            this.AutoCalibrateDate.ReadOnly = true;
            this.AutoCalibrateDate.Width = 160;
            // 
            // IsError
            // 
            this.IsError.DataPropertyName = "IsError";
            this.IsError.HeaderText = "IsError";
            this.IsError.Name = "IsError";
            this.IsError.ReadOnly = true;
            this.IsError.Visible = false;
            // 
            // gbAutoCalibrate3
            // 
            this.gbAutoCalibrate3.Controls.Add(this.cbAutoCalibrate3);
            this.gbAutoCalibrate3.Controls.Add(this.lblAutoCalibrate3);
            this.gbAutoCalibrate3.Controls.Add(this.nudAutoCalibrate3);
            this.gbAutoCalibrate3.Location = new System.Drawing.Point(307, 6);
            this.gbAutoCalibrate3.Name = "gbAutoCalibrate3";
            this.gbAutoCalibrate3.Size = new System.Drawing.Size(130, 99);
            this.gbAutoCalibrate3.TabIndex = 6;
            this.gbAutoCalibrate3.TabStop = false;
            this.gbAutoCalibrate3.Text = "3";
            // 
            // cbAutoCalibrate3
            // 
            this.cbAutoCalibrate3.AutoSize = true;
            this.cbAutoCalibrate3.Location = new System.Drawing.Point(6, 18);
            this.cbAutoCalibrate3.Name = "cbAutoCalibrate3";
            this.cbAutoCalibrate3.Size = new System.Drawing.Size(48, 16);
            this.cbAutoCalibrate3.TabIndex = 16;
            this.cbAutoCalibrate3.Text = "选择";
            this.cbAutoCalibrate3.UseVisualStyleBackColor = true;
            this.cbAutoCalibrate3.CheckedChanged += new System.EventHandler(this.cbAutoCalibrate3_CheckedChanged);
            // 
            // lblAutoCalibrate3
            // 
            this.lblAutoCalibrate3.Location = new System.Drawing.Point(6, 37);
            this.lblAutoCalibrate3.Name = "lblAutoCalibrate3";
            this.lblAutoCalibrate3.Size = new System.Drawing.Size(118, 23);
            this.lblAutoCalibrate3.TabIndex = 3;
            this.lblAutoCalibrate3.Text = "设定值";
            this.lblAutoCalibrate3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudAutoCalibrate3
            // 
            this.nudAutoCalibrate3.Location = new System.Drawing.Point(6, 63);
            this.nudAutoCalibrate3.Name = "nudAutoCalibrate3";
            this.nudAutoCalibrate3.Size = new System.Drawing.Size(118, 21);
            this.nudAutoCalibrate3.TabIndex = 4;
            this.nudAutoCalibrate3.TabStop = false;
            this.nudAutoCalibrate3.Tag = "CalibrationValue1";
            this.nudAutoCalibrate3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbAutoCalibrate2
            // 
            this.gbAutoCalibrate2.Controls.Add(this.cbAutoCalibrate2);
            this.gbAutoCalibrate2.Controls.Add(this.lblAutoCalibrate2);
            this.gbAutoCalibrate2.Controls.Add(this.nudAutoCalibrate2);
            this.gbAutoCalibrate2.Location = new System.Drawing.Point(157, 6);
            this.gbAutoCalibrate2.Name = "gbAutoCalibrate2";
            this.gbAutoCalibrate2.Size = new System.Drawing.Size(130, 99);
            this.gbAutoCalibrate2.TabIndex = 5;
            this.gbAutoCalibrate2.TabStop = false;
            this.gbAutoCalibrate2.Text = "2";
            // 
            // cbAutoCalibrate2
            // 
            this.cbAutoCalibrate2.AutoSize = true;
            this.cbAutoCalibrate2.Location = new System.Drawing.Point(6, 18);
            this.cbAutoCalibrate2.Name = "cbAutoCalibrate2";
            this.cbAutoCalibrate2.Size = new System.Drawing.Size(48, 16);
            this.cbAutoCalibrate2.TabIndex = 15;
            this.cbAutoCalibrate2.Text = "选择";
            this.cbAutoCalibrate2.UseVisualStyleBackColor = true;
            this.cbAutoCalibrate2.CheckedChanged += new System.EventHandler(this.cbAutoCalibrate2_CheckedChanged);
            // 
            // lblAutoCalibrate2
            // 
            this.lblAutoCalibrate2.Location = new System.Drawing.Point(4, 37);
            this.lblAutoCalibrate2.Name = "lblAutoCalibrate2";
            this.lblAutoCalibrate2.Size = new System.Drawing.Size(118, 23);
            this.lblAutoCalibrate2.TabIndex = 3;
            this.lblAutoCalibrate2.Text = "设定值";
            this.lblAutoCalibrate2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudAutoCalibrate2
            // 
            this.nudAutoCalibrate2.Location = new System.Drawing.Point(6, 63);
            this.nudAutoCalibrate2.Name = "nudAutoCalibrate2";
            this.nudAutoCalibrate2.Size = new System.Drawing.Size(118, 21);
            this.nudAutoCalibrate2.TabIndex = 4;
            this.nudAutoCalibrate2.TabStop = false;
            this.nudAutoCalibrate2.Tag = "CalibrationValue1";
            this.nudAutoCalibrate2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // gbAutoCalibrate1
            // 
            this.gbAutoCalibrate1.Controls.Add(this.cbAutoCalibrate1);
            this.gbAutoCalibrate1.Controls.Add(this.lblAutoCalibrate1);
            this.gbAutoCalibrate1.Controls.Add(this.nudAutoCalibrate1);
            this.gbAutoCalibrate1.Location = new System.Drawing.Point(8, 6);
            this.gbAutoCalibrate1.Name = "gbAutoCalibrate1";
            this.gbAutoCalibrate1.Size = new System.Drawing.Size(130, 99);
            this.gbAutoCalibrate1.TabIndex = 4;
            this.gbAutoCalibrate1.TabStop = false;
            this.gbAutoCalibrate1.Text = "1";
            // 
            // cbAutoCalibrate1
            // 
            this.cbAutoCalibrate1.AutoSize = true;
            this.cbAutoCalibrate1.Location = new System.Drawing.Point(8, 18);
            this.cbAutoCalibrate1.Name = "cbAutoCalibrate1";
            this.cbAutoCalibrate1.Size = new System.Drawing.Size(48, 16);
            this.cbAutoCalibrate1.TabIndex = 13;
            this.cbAutoCalibrate1.Text = "选择";
            this.cbAutoCalibrate1.UseVisualStyleBackColor = true;
            this.cbAutoCalibrate1.CheckedChanged += new System.EventHandler(this.cbAutoCalibrate1_CheckedChanged);
            // 
            // lblAutoCalibrate1
            // 
            this.lblAutoCalibrate1.Location = new System.Drawing.Point(6, 37);
            this.lblAutoCalibrate1.Name = "lblAutoCalibrate1";
            this.lblAutoCalibrate1.Size = new System.Drawing.Size(118, 23);
            this.lblAutoCalibrate1.TabIndex = 3;
            this.lblAutoCalibrate1.Text = "设定值";
            this.lblAutoCalibrate1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudAutoCalibrate1
            // 
            this.nudAutoCalibrate1.Location = new System.Drawing.Point(6, 63);
            this.nudAutoCalibrate1.Name = "nudAutoCalibrate1";
            this.nudAutoCalibrate1.Size = new System.Drawing.Size(118, 21);
            this.nudAutoCalibrate1.TabIndex = 4;
            this.nudAutoCalibrate1.TabStop = false;
            this.nudAutoCalibrate1.Tag = "CalibrationValue1";
            this.nudAutoCalibrate1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // frm_SystemConfig2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(453, 387);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_SystemConfig2";
            this.ShowIcon = false;
            this.Text = "排料参数设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_SystemConfig2_FormClosing);
            this.Load += new System.EventHandler(this.frm_SystemConfig2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).EndInit();
            this.cmsConfig.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue3)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValue1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCalibrationValueRubber)).EndInit();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAutoCalibrate)).EndInit();
            this.gbAutoCalibrate3.ResumeLayout(false);
            this.gbAutoCalibrate3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate3)).EndInit();
            this.gbAutoCalibrate2.ResumeLayout(false);
            this.gbAutoCalibrate2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate2)).EndInit();
            this.gbAutoCalibrate1.ResumeLayout(false);
            this.gbAutoCalibrate1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoCalibrate1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DeviceService.FatekProtocol FpScaleCheckRealTimeValue; //自动校称状态 中消息之前 信号量->读信号量
        private DeviceService.FatekProtocol FpScaleCheckON; //自动校称状态 中消息之前 写入 启动指令 0-1->1
        private DeviceService.FatekProtocol fpBucketWeightWrite; //自动校称状态 中消息之前 2-1,2-2,2-3 桶重量写入
        private DeviceService.FatekProtocol FpScaleCheckOFF; //自动校称状态 中消息之前 写入 启动指令 0->0

        public DeviceService.Handshake.PLCRepuestHandshake H_AutoCalibrateUpload; //自动校称状态 中消息之前 上传完成
        private DeviceService.FatekProtocol FpUpLoadON;//自动校称状态 中消息之前 读取数据 启动信号
        private DeviceService.FatekProtocol FpUpLoadOFF;//自动校称状态 中消息之前 设置响应信号 关闭信号
        private DeviceService.FatekProtocol FpReadScaleWeight;//自动校称状态 中消息之前 读取数据完成

        #region 手动模式

        private DeviceService.FatekProtocol fpLoad;
        private DeviceService.FatekProtocol fpWrite;
        private AutoWeighingSystem.Business.Common.SystemClass.Group gg;
        private DeviceService.FatekProtocol fpReadButtonStatus;
        private DeviceService.FatekProtocol fpWriteCal;
        private DeviceService.FatekProtocol fpWriteOff;

        /// <summary> 橡胶秤校准 </summary>

        private AutoWeighingSystem.Business.Common.SystemClass.Group ggRubber;
        private DeviceService.FatekProtocol fpReadRubberButtonStatus;
        private DeviceService.FatekProtocol fpWriteRubberCal;
        private DeviceService.FatekProtocol fpWriteRubberOff;
        #endregion

        #region 控件申明
        private System.Windows.Forms.DataGridView dgvConfig;
        private System.Windows.Forms.ContextMenuStrip cmsConfig;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveM;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.NumericUpDown nudCalibrationValue1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnZeroSetting1;
        private System.Windows.Forms.Button btnCalibrate1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnZeroSetting3;
        private System.Windows.Forms.NumericUpDown nudCalibrationValue3;
        private System.Windows.Forms.Button btnCalibrate3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnZeroSetting2;
        private System.Windows.Forms.NumericUpDown nudCalibrationValue2;
        private System.Windows.Forms.Button btnCalibrate2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblValue1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblValue3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblValue2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lblValueRubber;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnZeroSettingRubber;
        private System.Windows.Forms.NumericUpDown nudCalibrationValueRubber;
        private System.Windows.Forms.Button btnCalibrateRubber;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IOValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddress;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox gbAutoCalibrate1;
        private System.Windows.Forms.Label lblAutoCalibrate1;
        private System.Windows.Forms.NumericUpDown nudAutoCalibrate1;
        private System.Windows.Forms.GroupBox gbAutoCalibrate3;
        private System.Windows.Forms.Label lblAutoCalibrate3;
        private System.Windows.Forms.NumericUpDown nudAutoCalibrate3;
        private System.Windows.Forms.GroupBox gbAutoCalibrate2;
        private System.Windows.Forms.Label lblAutoCalibrate2;
        private System.Windows.Forms.NumericUpDown nudAutoCalibrate2;
        private System.Windows.Forms.DataGridView dgvAutoCalibrate;
        private System.Windows.Forms.Button btnCheckScale;
        private System.Windows.Forms.Button btnAutoCalibrate1;
        private System.Windows.Forms.CheckBox cbAutoCalibrate1;
        private System.Windows.Forms.CheckBox cbAutoCalibrate3;
        private System.Windows.Forms.CheckBox cbAutoCalibrate2;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoCalibrateType;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoCalibrateTypeTxt;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoCalibrateSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoCalibrateValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutoCalibrateDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsError;

        #endregion
    }
}
