namespace AutoWeighingSystem.Forms
{
    partial class frm_SystemConfig
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dgvM = new System.Windows.Forms.DataGridView();
            this.IONameM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsM = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dgvA = new System.Windows.Forms.DataGridView();
            this.IONameA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsA = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgvL = new System.Windows.Forms.DataGridView();
            this.IONameL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveL = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetL = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsL = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.dgvR = new System.Windows.Forms.DataGridView();
            this.IONameR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsR = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsR = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dgvB = new System.Windows.Forms.DataGridView();
            this.IONameB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsB = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsB = new System.Windows.Forms.ToolStripMenuItem();
            this.tabHLMixer = new System.Windows.Forms.TabPage();
            this.dgvHLM = new System.Windows.Forms.DataGridView();
            this.IONameHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DecimalDigitsHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOAddressHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOLengthHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IODecimalHLM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsHLM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveHLM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetHLM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultsHLM = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).BeginInit();
            this.cmsM.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).BeginInit();
            this.cmsA.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvL)).BeginInit();
            this.cmsL.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvR)).BeginInit();
            this.cmsR.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvB)).BeginInit();
            this.cmsB.SuspendLayout();
            this.tabHLMixer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLM)).BeginInit();
            this.cmsHLM.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabHLMixer);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(532, 634);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvM);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(524, 608);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "主磅";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvM
            // 
            this.dgvM.AllowUserToAddRows = false;
            this.dgvM.AllowUserToDeleteRows = false;
            this.dgvM.AllowUserToResizeRows = false;
            this.dgvM.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvM.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameM,
            this.DecimalDigitsM,
            this.IOValueM,
            this.IOAddressM,
            this.IOLengthM,
            this.IODecimalM});
            this.dgvM.ContextMenuStrip = this.cmsM;
            this.dgvM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvM.Location = new System.Drawing.Point(3, 3);
            this.dgvM.Name = "dgvM";
            this.dgvM.RowHeadersVisible = false;
            this.dgvM.RowTemplate.Height = 23;
            this.dgvM.Size = new System.Drawing.Size(518, 602);
            this.dgvM.TabIndex = 0;
            this.dgvM.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvM_CellValidated);
            this.dgvM.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvM_DataError);
            // 
            // IONameM
            // 
            this.IONameM.DataPropertyName = "IOName";
            this.IONameM.Frozen = true;
            this.IONameM.HeaderText = "设置项";
            this.IONameM.Name = "IONameM";
            this.IONameM.ReadOnly = true;
            this.IONameM.Width = 320;
            // 
            // DecimalDigitsM
            // 
            this.DecimalDigitsM.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsM.Frozen = true;
            this.DecimalDigitsM.HeaderText = "小数位数";
            this.DecimalDigitsM.Name = "DecimalDigitsM";
            this.DecimalDigitsM.ReadOnly = true;
            // 
            // IOValueM
            // 
            this.IOValueM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueM.DataPropertyName = "IOValue";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueM.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValueM.HeaderText = "设置值";
            this.IOValueM.Name = "IOValueM";
            // 
            // IOAddressM
            // 
            this.IOAddressM.DataPropertyName = "IOAddress";
            this.IOAddressM.HeaderText = "IOAddress";
            this.IOAddressM.Name = "IOAddressM";
            this.IOAddressM.ReadOnly = true;
            this.IOAddressM.Visible = false;
            // 
            // IOLengthM
            // 
            this.IOLengthM.DataPropertyName = "Byte";
            this.IOLengthM.HeaderText = "Length";
            this.IOLengthM.Name = "IOLengthM";
            this.IOLengthM.ReadOnly = true;
            this.IOLengthM.Visible = false;
            // 
            // IODecimalM
            // 
            this.IODecimalM.DataPropertyName = "IODecimal";
            this.IODecimalM.HeaderText = "IODecimal";
            this.IODecimalM.Name = "IODecimalM";
            this.IODecimalM.ReadOnly = true;
            this.IODecimalM.Visible = false;
            // 
            // cmsM
            // 
            this.cmsM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveM,
            this.tsmiResetM,
            this.tsmiDefaultsM});
            this.cmsM.Name = "cmsM";
            this.cmsM.Size = new System.Drawing.Size(137, 70);
            // 
            // tsmiSaveM
            // 
            this.tsmiSaveM.Name = "tsmiSaveM";
            this.tsmiSaveM.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveM.Text = "存档(&S)";
            this.tsmiSaveM.Click += new System.EventHandler(this.tsmiSaveM_Click);
            // 
            // tsmiResetM
            // 
            this.tsmiResetM.Name = "tsmiResetM";
            this.tsmiResetM.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetM.Tag = "SR";
            this.tsmiResetM.Text = "复归设定值";
            this.tsmiResetM.Click += new System.EventHandler(this.tsmiReset_Click);
            // 
            // tsmiDefaultsM
            // 
            this.tsmiDefaultsM.Name = "tsmiDefaultsM";
            this.tsmiDefaultsM.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaultsM.Tag = "SR";
            this.tsmiDefaultsM.Text = "复归默认值";
            this.tsmiDefaultsM.Click += new System.EventHandler(this.tsmiDefaultsM_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvA);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(524, 608);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "副磅";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvA
            // 
            this.dgvA.AllowUserToAddRows = false;
            this.dgvA.AllowUserToDeleteRows = false;
            this.dgvA.AllowUserToResizeRows = false;
            this.dgvA.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvA.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvA.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvA.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvA.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameA,
            this.DecimalDigitsA,
            this.IOValueA,
            this.IOAddressA,
            this.IOLengthA,
            this.IODecimalA});
            this.dgvA.ContextMenuStrip = this.cmsA;
            this.dgvA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvA.Location = new System.Drawing.Point(3, 3);
            this.dgvA.Name = "dgvA";
            this.dgvA.RowHeadersVisible = false;
            this.dgvA.RowTemplate.Height = 23;
            this.dgvA.Size = new System.Drawing.Size(518, 602);
            this.dgvA.TabIndex = 1;
            this.dgvA.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvA_CellValidated);
            this.dgvA.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvA_DataError);
            // 
            // IONameA
            // 
            this.IONameA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameA.DataPropertyName = "IOName";
            this.IONameA.Frozen = true;
            this.IONameA.HeaderText = "设置项";
            this.IONameA.Name = "IONameA";
            this.IONameA.ReadOnly = true;
            this.IONameA.Width = 320;
            // 
            // DecimalDigitsA
            // 
            this.DecimalDigitsA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DecimalDigitsA.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsA.Frozen = true;
            this.DecimalDigitsA.HeaderText = "小数位数";
            this.DecimalDigitsA.Name = "DecimalDigitsA";
            this.DecimalDigitsA.ReadOnly = true;
            // 
            // IOValueA
            // 
            this.IOValueA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueA.DataPropertyName = "IOValue";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueA.DefaultCellStyle = dataGridViewCellStyle4;
            this.IOValueA.HeaderText = "设置值";
            this.IOValueA.Name = "IOValueA";
            // 
            // IOAddressA
            // 
            this.IOAddressA.DataPropertyName = "IOAddress";
            this.IOAddressA.HeaderText = "IOAddress";
            this.IOAddressA.Name = "IOAddressA";
            this.IOAddressA.ReadOnly = true;
            this.IOAddressA.Visible = false;
            // 
            // IOLengthA
            // 
            this.IOLengthA.DataPropertyName = "Byte";
            this.IOLengthA.HeaderText = "IOLength";
            this.IOLengthA.Name = "IOLengthA";
            this.IOLengthA.ReadOnly = true;
            this.IOLengthA.Visible = false;
            // 
            // IODecimalA
            // 
            this.IODecimalA.DataPropertyName = "IODecimal";
            this.IODecimalA.HeaderText = "IODecimal";
            this.IODecimalA.Name = "IODecimalA";
            this.IODecimalA.ReadOnly = true;
            this.IODecimalA.Visible = false;
            // 
            // cmsA
            // 
            this.cmsA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveA,
            this.tsmiResetA,
            this.tsmiDefaultsA});
            this.cmsA.Name = "contextMenuStrip1";
            this.cmsA.Size = new System.Drawing.Size(137, 70);
            this.cmsA.Tag = "";
            // 
            // tsmiSaveA
            // 
            this.tsmiSaveA.Name = "tsmiSaveA";
            this.tsmiSaveA.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveA.Text = "存档(&S)";
            this.tsmiSaveA.Click += new System.EventHandler(this.tsmiSaveA_Click);
            // 
            // tsmiResetA
            // 
            this.tsmiResetA.Name = "tsmiResetA";
            this.tsmiResetA.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetA.Tag = "SR";
            this.tsmiResetA.Text = "复归设定值";
            this.tsmiResetA.Click += new System.EventHandler(this.tsmiResetA_Click);
            // 
            // tsmiDefaultsA
            // 
            this.tsmiDefaultsA.Name = "tsmiDefaultsA";
            this.tsmiDefaultsA.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaultsA.Tag = "SR";
            this.tsmiDefaultsA.Text = "复归默认值";
            this.tsmiDefaultsA.Click += new System.EventHandler(this.tsmiDefaultsA_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgvL);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(524, 608);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "液磅";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgvL
            // 
            this.dgvL.AllowUserToAddRows = false;
            this.dgvL.AllowUserToDeleteRows = false;
            this.dgvL.AllowUserToResizeRows = false;
            this.dgvL.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvL.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvL.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvL.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvL.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameL,
            this.DecimalDigitsL,
            this.IOValueL,
            this.IOAddressL,
            this.IOLengthL,
            this.IODecimalL});
            this.dgvL.ContextMenuStrip = this.cmsL;
            this.dgvL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvL.Location = new System.Drawing.Point(3, 3);
            this.dgvL.Name = "dgvL";
            this.dgvL.RowHeadersVisible = false;
            this.dgvL.RowTemplate.Height = 23;
            this.dgvL.Size = new System.Drawing.Size(518, 602);
            this.dgvL.TabIndex = 1;
            this.dgvL.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvL_CellValidated);
            this.dgvL.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvL_DataError);
            // 
            // IONameL
            // 
            this.IONameL.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameL.DataPropertyName = "IOName";
            this.IONameL.Frozen = true;
            this.IONameL.HeaderText = "设置项";
            this.IONameL.Name = "IONameL";
            this.IONameL.ReadOnly = true;
            this.IONameL.Width = 320;
            // 
            // DecimalDigitsL
            // 
            this.DecimalDigitsL.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DecimalDigitsL.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsL.Frozen = true;
            this.DecimalDigitsL.HeaderText = "小数位数";
            this.DecimalDigitsL.Name = "DecimalDigitsL";
            this.DecimalDigitsL.ReadOnly = true;
            // 
            // IOValueL
            // 
            this.IOValueL.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueL.DataPropertyName = "IOValue";
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueL.DefaultCellStyle = dataGridViewCellStyle6;
            this.IOValueL.HeaderText = "设置值";
            this.IOValueL.Name = "IOValueL";
            // 
            // IOAddressL
            // 
            this.IOAddressL.DataPropertyName = "IOAddress";
            this.IOAddressL.HeaderText = "IOAddress";
            this.IOAddressL.Name = "IOAddressL";
            this.IOAddressL.ReadOnly = true;
            this.IOAddressL.Visible = false;
            // 
            // IOLengthL
            // 
            this.IOLengthL.DataPropertyName = "Byte";
            this.IOLengthL.HeaderText = "IOLength";
            this.IOLengthL.Name = "IOLengthL";
            this.IOLengthL.ReadOnly = true;
            this.IOLengthL.Visible = false;
            // 
            // IODecimalL
            // 
            this.IODecimalL.DataPropertyName = "IODecimal";
            this.IODecimalL.HeaderText = "IODecimal";
            this.IODecimalL.Name = "IODecimalL";
            this.IODecimalL.ReadOnly = true;
            this.IODecimalL.Visible = false;
            // 
            // cmsL
            // 
            this.cmsL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveL,
            this.tsmiResetL,
            this.tsmiDefaultsL});
            this.cmsL.Name = "contextMenuStrip1";
            this.cmsL.Size = new System.Drawing.Size(137, 70);
            // 
            // tsmiSaveL
            // 
            this.tsmiSaveL.Name = "tsmiSaveL";
            this.tsmiSaveL.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveL.Text = "存档(&S)";
            this.tsmiSaveL.Click += new System.EventHandler(this.tsmiSaveL_Click);
            // 
            // tsmiResetL
            // 
            this.tsmiResetL.Name = "tsmiResetL";
            this.tsmiResetL.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetL.Tag = "SR";
            this.tsmiResetL.Text = "复归设定值";
            this.tsmiResetL.Click += new System.EventHandler(this.tsmiResetL_Click);
            // 
            // tsmiDefaultsL
            // 
            this.tsmiDefaultsL.Name = "tsmiDefaultsL";
            this.tsmiDefaultsL.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaultsL.Tag = "SR";
            this.tsmiDefaultsL.Text = "复归默认值";
            this.tsmiDefaultsL.Click += new System.EventHandler(this.tsmiDefaultsL_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgvR);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(524, 608);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "胶料秤";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // dgvR
            // 
            this.dgvR.AllowUserToAddRows = false;
            this.dgvR.AllowUserToDeleteRows = false;
            this.dgvR.AllowUserToResizeRows = false;
            this.dgvR.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvR.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvR.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvR.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvR.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameR,
            this.DecimalDigitsR,
            this.IOValueR,
            this.IOAddressR,
            this.IOLengthR,
            this.IODecimalR});
            this.dgvR.ContextMenuStrip = this.cmsR;
            this.dgvR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvR.Location = new System.Drawing.Point(3, 3);
            this.dgvR.Name = "dgvR";
            this.dgvR.RowHeadersVisible = false;
            this.dgvR.RowTemplate.Height = 23;
            this.dgvR.Size = new System.Drawing.Size(518, 602);
            this.dgvR.TabIndex = 2;
            this.dgvR.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvR_CellValidated);
            this.dgvR.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvR_DataError);
            // 
            // IONameR
            // 
            this.IONameR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameR.DataPropertyName = "IOName";
            this.IONameR.Frozen = true;
            this.IONameR.HeaderText = "设置项";
            this.IONameR.Name = "IONameR";
            this.IONameR.ReadOnly = true;
            this.IONameR.Width = 320;
            // 
            // DecimalDigitsR
            // 
            this.DecimalDigitsR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DecimalDigitsR.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsR.Frozen = true;
            this.DecimalDigitsR.HeaderText = "小数位数";
            this.DecimalDigitsR.Name = "DecimalDigitsR";
            this.DecimalDigitsR.ReadOnly = true;
            // 
            // IOValueR
            // 
            this.IOValueR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueR.DataPropertyName = "IOValue";
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueR.DefaultCellStyle = dataGridViewCellStyle8;
            this.IOValueR.HeaderText = "设置值";
            this.IOValueR.Name = "IOValueR";
            // 
            // IOAddressR
            // 
            this.IOAddressR.DataPropertyName = "IOAddress";
            this.IOAddressR.HeaderText = "IOAddress";
            this.IOAddressR.Name = "IOAddressR";
            this.IOAddressR.ReadOnly = true;
            this.IOAddressR.Visible = false;
            // 
            // IOLengthR
            // 
            this.IOLengthR.DataPropertyName = "Byte";
            this.IOLengthR.HeaderText = "IOLength";
            this.IOLengthR.Name = "IOLengthR";
            this.IOLengthR.ReadOnly = true;
            this.IOLengthR.Visible = false;
            // 
            // IODecimalR
            // 
            this.IODecimalR.DataPropertyName = "IODecimal";
            this.IODecimalR.HeaderText = "IODecimal";
            this.IODecimalR.Name = "IODecimalR";
            this.IODecimalR.ReadOnly = true;
            this.IODecimalR.Visible = false;
            // 
            // cmsR
            // 
            this.cmsR.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveR,
            this.tsmiResetR,
            this.tsmiDefaultsR});
            this.cmsR.Name = "contextMenuStrip1";
            this.cmsR.Size = new System.Drawing.Size(137, 70);
            // 
            // tsmiSaveR
            // 
            this.tsmiSaveR.Name = "tsmiSaveR";
            this.tsmiSaveR.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveR.Text = "存档(&S)";
            this.tsmiSaveR.Click += new System.EventHandler(this.tsmiSaveR_Click);
            // 
            // tsmiResetR
            // 
            this.tsmiResetR.Name = "tsmiResetR";
            this.tsmiResetR.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetR.Tag = "SR";
            this.tsmiResetR.Text = "复归设定值";
            this.tsmiResetR.Click += new System.EventHandler(this.tsmiResetR_Click);
            // 
            // tsmiDefaultsR
            // 
            this.tsmiDefaultsR.Name = "tsmiDefaultsR";
            this.tsmiDefaultsR.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaultsR.Tag = "SR";
            this.tsmiDefaultsR.Text = "复归默认值";
            this.tsmiDefaultsR.Click += new System.EventHandler(this.tsmiDefaultsR_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.dgvB);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(524, 608);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "密炼机";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // dgvB
            // 
            this.dgvB.AllowUserToAddRows = false;
            this.dgvB.AllowUserToDeleteRows = false;
            this.dgvB.AllowUserToResizeRows = false;
            this.dgvB.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvB.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvB.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvB.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameB,
            this.DecimalDigitsB,
            this.IOValueB,
            this.IOAddressB,
            this.IOLengthB,
            this.IODecimalB});
            this.dgvB.ContextMenuStrip = this.cmsB;
            this.dgvB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvB.Location = new System.Drawing.Point(3, 3);
            this.dgvB.Name = "dgvB";
            this.dgvB.RowHeadersVisible = false;
            this.dgvB.RowTemplate.Height = 23;
            this.dgvB.Size = new System.Drawing.Size(518, 602);
            this.dgvB.TabIndex = 3;
            this.dgvB.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvB_CellValidated);
            this.dgvB.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvB_DataError);
            // 
            // IONameB
            // 
            this.IONameB.DataPropertyName = "IOName";
            this.IONameB.Frozen = true;
            this.IONameB.HeaderText = "设置项";
            this.IONameB.Name = "IONameB";
            this.IONameB.ReadOnly = true;
            this.IONameB.Width = 320;
            // 
            // DecimalDigitsB
            // 
            this.DecimalDigitsB.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsB.Frozen = true;
            this.DecimalDigitsB.HeaderText = "小数位数";
            this.DecimalDigitsB.Name = "DecimalDigitsB";
            this.DecimalDigitsB.ReadOnly = true;
            // 
            // IOValueB
            // 
            this.IOValueB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueB.DataPropertyName = "IOValue";
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueB.DefaultCellStyle = dataGridViewCellStyle10;
            this.IOValueB.HeaderText = "设置值";
            this.IOValueB.Name = "IOValueB";
            // 
            // IOAddressB
            // 
            this.IOAddressB.DataPropertyName = "IOAddress";
            this.IOAddressB.HeaderText = "IOAddress";
            this.IOAddressB.Name = "IOAddressB";
            this.IOAddressB.ReadOnly = true;
            this.IOAddressB.Visible = false;
            // 
            // IOLengthB
            // 
            this.IOLengthB.DataPropertyName = "Byte";
            this.IOLengthB.HeaderText = "IOLength";
            this.IOLengthB.Name = "IOLengthB";
            this.IOLengthB.ReadOnly = true;
            this.IOLengthB.Visible = false;
            // 
            // IODecimalB
            // 
            this.IODecimalB.DataPropertyName = "IODecimal";
            this.IODecimalB.HeaderText = "IODecimal";
            this.IODecimalB.Name = "IODecimalB";
            this.IODecimalB.ReadOnly = true;
            this.IODecimalB.Visible = false;
            // 
            // cmsB
            // 
            this.cmsB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveB,
            this.tsmiResetB,
            this.tsmiDefaultsB});
            this.cmsB.Name = "contextMenuStrip1";
            this.cmsB.Size = new System.Drawing.Size(137, 70);
            // 
            // tsmiSaveB
            // 
            this.tsmiSaveB.Name = "tsmiSaveB";
            this.tsmiSaveB.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveB.Text = "存档(&S)";
            this.tsmiSaveB.Click += new System.EventHandler(this.tsmiSaveB_Click);
            // 
            // tsmiResetB
            // 
            this.tsmiResetB.Name = "tsmiResetB";
            this.tsmiResetB.Size = new System.Drawing.Size(136, 22);
            this.tsmiResetB.Tag = "SR";
            this.tsmiResetB.Text = "复归设定值";
            this.tsmiResetB.Click += new System.EventHandler(this.tsmiResetB_Click);
            // 
            // tsmiDefaultsB
            // 
            this.tsmiDefaultsB.Name = "tsmiDefaultsB";
            this.tsmiDefaultsB.Size = new System.Drawing.Size(136, 22);
            this.tsmiDefaultsB.Tag = "SR";
            this.tsmiDefaultsB.Text = "复归默认值";
            this.tsmiDefaultsB.Click += new System.EventHandler(this.tsmiDefaultsB_Click);
            // 
            // tabHLMixer
            // 
            this.tabHLMixer.Controls.Add(this.dgvHLM);
            this.tabHLMixer.Location = new System.Drawing.Point(4, 22);
            this.tabHLMixer.Name = "tabHLMixer";
            this.tabHLMixer.Size = new System.Drawing.Size(524, 608);
            this.tabHLMixer.TabIndex = 5;
            this.tabHLMixer.Text = "混合机";
            this.tabHLMixer.UseVisualStyleBackColor = true;
            // 
            // dgvHLM
            // 
            this.dgvHLM.AllowUserToAddRows = false;
            this.dgvHLM.AllowUserToDeleteRows = false;
            this.dgvHLM.AllowUserToResizeRows = false;
            this.dgvHLM.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHLM.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgvHLM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHLM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameHLM,
            this.DecimalDigitsHLM,
            this.IOValueHLM,
            this.IOAddressHLM,
            this.IOLengthHLM,
            this.IODecimalHLM});
            this.dgvHLM.ContextMenuStrip = this.cmsHLM;
            this.dgvHLM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHLM.Location = new System.Drawing.Point(0, 0);
            this.dgvHLM.Name = "dgvHLM";
            this.dgvHLM.RowHeadersVisible = false;
            this.dgvHLM.RowTemplate.Height = 23;
            this.dgvHLM.Size = new System.Drawing.Size(524, 608);
            this.dgvHLM.TabIndex = 4;
            this.dgvHLM.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHLM_CellValidated);
            this.dgvHLM.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvHLM_DataError);
            // 
            // IONameHLM
            // 
            this.IONameHLM.DataPropertyName = "IOName";
            this.IONameHLM.Frozen = true;
            this.IONameHLM.HeaderText = "设置项";
            this.IONameHLM.Name = "IONameHLM";
            this.IONameHLM.ReadOnly = true;
            this.IONameHLM.Width = 320;
            // 
            // DecimalDigitsHLM
            // 
            this.DecimalDigitsHLM.DataPropertyName = "DecimalDigit";
            this.DecimalDigitsHLM.Frozen = true;
            this.DecimalDigitsHLM.HeaderText = "小数位数";
            this.DecimalDigitsHLM.Name = "DecimalDigitsHLM";
            this.DecimalDigitsHLM.ReadOnly = true;
            // 
            // IOValueHLM
            // 
            this.IOValueHLM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueHLM.DataPropertyName = "IOValue";
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueHLM.DefaultCellStyle = dataGridViewCellStyle12;
            this.IOValueHLM.HeaderText = "设置值";
            this.IOValueHLM.Name = "IOValueHLM";
            // 
            // IOAddressHLM
            // 
            this.IOAddressHLM.DataPropertyName = "IOAddress";
            this.IOAddressHLM.HeaderText = "IOAddress";
            this.IOAddressHLM.Name = "IOAddressHLM";
            this.IOAddressHLM.ReadOnly = true;
            this.IOAddressHLM.Visible = false;
            // 
            // IOLengthHLM
            // 
            this.IOLengthHLM.DataPropertyName = "Byte";
            this.IOLengthHLM.HeaderText = "IOLength";
            this.IOLengthHLM.Name = "IOLengthHLM";
            this.IOLengthHLM.ReadOnly = true;
            this.IOLengthHLM.Visible = false;
            // 
            // IODecimalHLM
            // 
            this.IODecimalHLM.DataPropertyName = "IODecimal";
            this.IODecimalHLM.HeaderText = "IODecimal";
            this.IODecimalHLM.Name = "IODecimalHLM";
            this.IODecimalHLM.ReadOnly = true;
            this.IODecimalHLM.Visible = false;
            // 
            // cmsHLM
            // 
            this.cmsHLM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveHLM,
            this.tsmiResetHLM,
            this.tsmiDefaultsHLM});
            this.cmsHLM.Name = "contextMenuStrip1";
            this.cmsHLM.Size = new System.Drawing.Size(181, 92);
            // 
            // tsmiSaveHLM
            // 
            this.tsmiSaveHLM.Name = "tsmiSaveHLM";
            this.tsmiSaveHLM.Size = new System.Drawing.Size(180, 22);
            this.tsmiSaveHLM.Text = "存档(&S)";
            this.tsmiSaveHLM.Click += new System.EventHandler(this.tsmiSaveHLM_Click);
            // 
            // tsmiResetHLM
            // 
            this.tsmiResetHLM.Name = "tsmiResetHLM";
            this.tsmiResetHLM.Size = new System.Drawing.Size(180, 22);
            this.tsmiResetHLM.Tag = "SR";
            this.tsmiResetHLM.Text = "复归设定值";
            this.tsmiResetHLM.Click += new System.EventHandler(this.tsmiResetHLM_Click);
            // 
            // tsmiDefaultsHLM
            // 
            this.tsmiDefaultsHLM.Name = "tsmiDefaultsHLM";
            this.tsmiDefaultsHLM.Size = new System.Drawing.Size(180, 22);
            this.tsmiDefaultsHLM.Tag = "SR";
            this.tsmiDefaultsHLM.Text = "复归默认值";
            this.tsmiDefaultsHLM.Click += new System.EventHandler(this.tsmiDefaultsHLM_Click);
            // 
            // frm_SystemConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 634);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_SystemConfig";
            this.ShowIcon = false;
            this.Text = "设备参数设置";
            this.Load += new System.EventHandler(this.frm_SystemConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).EndInit();
            this.cmsM.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).EndInit();
            this.cmsA.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvL)).EndInit();
            this.cmsL.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvR)).EndInit();
            this.cmsR.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvB)).EndInit();
            this.cmsB.ResumeLayout(false);
            this.tabHLMixer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLM)).EndInit();
            this.cmsHLM.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dgvM;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dgvA;
        private System.Windows.Forms.DataGridView dgvL;
        private System.Windows.Forms.ContextMenuStrip cmsM;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveM;
        private System.Windows.Forms.ContextMenuStrip cmsA;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveA;
        private System.Windows.Forms.ContextMenuStrip cmsL;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveL;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView dgvR;
        private System.Windows.Forms.ContextMenuStrip cmsR;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveR;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.DataGridView dgvB;
        private System.Windows.Forms.ContextMenuStrip cmsB;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameM;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameA;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalA;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameL;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalL;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameR;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalR;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameB;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthB;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalB;
        private System.Windows.Forms.TabPage tabHLMixer;
        private System.Windows.Forms.DataGridView dgvHLM;
        private System.Windows.Forms.ContextMenuStrip cmsHLM;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IONameHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn DecimalDigitsHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOValueHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOAddressHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IOLengthHLM;
        private System.Windows.Forms.DataGridViewTextBoxColumn IODecimalHLM;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetM;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetA;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetL;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetR;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetB;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetHLM;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsM;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsA;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsL;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsR;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsB;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultsHLM;
    }
}
