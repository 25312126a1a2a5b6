namespace AutoWeighingSystem.Forms
{
    partial class frm_Formula
    {
        /// <summary>
        /// 必需的設計器變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 設計器支援所需的方法 - 不要
        /// 使用程式碼編輯器修改此方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgvFormula = new System.Windows.Forms.DataGridView();
            this.FGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReviewState = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FormulaGroupNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialTotalWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MachineCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReviewTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.P = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.I = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.D = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MinRotatingSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxRotatingSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms_Formula = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiConstantTemperatureParam = new System.Windows.Forms.ToolStripMenuItem();
            this.GToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtFormulaQuery = new System.Windows.Forms.TextBox();
            this.cmbFormulaGroup = new System.Windows.Forms.ComboBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dgvFormulaEntry = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepNo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Speed1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WeighingSequenceNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateTime2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms_FormulaEntry = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiBlowdown = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabProcess = new System.Windows.Forms.TabPage();
            this.dgvProcessEntry = new System.Windows.Forms.DataGridView();
            this.id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MFormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepNo2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RotateSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Pressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlatformID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ClosingConditionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TurningTimes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RisingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FallingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsFormulaProcess = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAddProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSwitchFeedType = new System.Windows.Forms.ToolStripMenuItem();
            this.tabHProcess = new System.Windows.Forms.TabPage();
            this.dgvHMProcessEntry = new System.Windows.Forms.DataGridView();
            this.H_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_MFormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_ActionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.H_MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_HighLowSpeedID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.H_PlatformID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.H_ClosingConditionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tabLProcess = new System.Windows.Forms.TabPage();
            this.dgvLMProcessEntry = new System.Windows.Forms.DataGridView();
            this.L_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_MFormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ActionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.L_MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ClosingConditionID = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).BeginInit();
            this.cms_Formula.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaEntry)).BeginInit();
            this.cms_FormulaEntry.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessEntry)).BeginInit();
            this.cmsFormulaProcess.SuspendLayout();
            this.tabHProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHMProcessEntry)).BeginInit();
            this.tabLProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLMProcessEntry)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgvFormula);
            this.splitContainer1.Panel1.Controls.Add(this.txtFormulaQuery);
            this.splitContainer1.Panel1.Controls.Add(this.cmbFormulaGroup);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1274, 649);
            this.splitContainer1.SplitterDistance = 272;
            this.splitContainer1.TabIndex = 1;
            // 
            // dgvFormula
            // 
            this.dgvFormula.AllowUserToAddRows = false;
            this.dgvFormula.AllowUserToDeleteRows = false;
            this.dgvFormula.AllowUserToResizeRows = false;
            this.dgvFormula.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvFormula.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvFormula.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvFormula.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormula.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FGUID,
            this.FormulaCode,
            this.FormulaName,
            this.ReviewState,
            this.FormulaGroupNo,
            this.FormulaVersion,
            this.MaterialTotalWeight,
            this.MachineCode,
            this.CreateTime,
            this.UpdateTime,
            this.ReviewTime,
            this.P,
            this.I,
            this.D,
            this.MinRotatingSpeed,
            this.MaxRotatingSpeed});
            this.dgvFormula.ContextMenuStrip = this.cms_Formula;
            this.dgvFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormula.GridColor = System.Drawing.Color.White;
            this.dgvFormula.Location = new System.Drawing.Point(0, 41);
            this.dgvFormula.MultiSelect = false;
            this.dgvFormula.Name = "dgvFormula";
            this.dgvFormula.ReadOnly = true;
            this.dgvFormula.RowHeadersVisible = false;
            this.dgvFormula.RowTemplate.Height = 23;
            this.dgvFormula.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormula.Size = new System.Drawing.Size(272, 608);
            this.dgvFormula.TabIndex = 0;
            this.dgvFormula.TabStop = false;
            this.dgvFormula.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvFormula_CellMouseDown);
            this.dgvFormula.SelectionChanged += new System.EventHandler(this.dgvFormula_SelectionChanged);
            // 
            // FGUID
            // 
            this.FGUID.DataPropertyName = "GUID";
            this.FGUID.HeaderText = "GUID";
            this.FGUID.Name = "FGUID";
            this.FGUID.ReadOnly = true;
            this.FGUID.Visible = false;
            this.FGUID.Width = 35;
            // 
            // FormulaCode
            // 
            this.FormulaCode.DataPropertyName = "FormulaCode";
            this.FormulaCode.HeaderText = "配方编号";
            this.FormulaCode.Name = "FormulaCode";
            this.FormulaCode.ReadOnly = true;
            this.FormulaCode.Width = 78;
            // 
            // FormulaName
            // 
            this.FormulaName.DataPropertyName = "FormulaName";
            this.FormulaName.HeaderText = "配方名称";
            this.FormulaName.Name = "FormulaName";
            this.FormulaName.ReadOnly = true;
            this.FormulaName.Width = 78;
            // 
            // ReviewState
            // 
            this.ReviewState.DataPropertyName = "ReviewState";
            this.ReviewState.HeaderText = "审核状态";
            this.ReviewState.Name = "ReviewState";
            this.ReviewState.ReadOnly = true;
            this.ReviewState.Width = 59;
            // 
            // FormulaGroupNo
            // 
            this.FormulaGroupNo.DataPropertyName = "FormulaGroupNo";
            this.FormulaGroupNo.HeaderText = "配方分组";
            this.FormulaGroupNo.Name = "FormulaGroupNo";
            this.FormulaGroupNo.ReadOnly = true;
            this.FormulaGroupNo.Width = 78;
            // 
            // FormulaVersion
            // 
            this.FormulaVersion.DataPropertyName = "FormulaVersion";
            this.FormulaVersion.HeaderText = "配方版本";
            this.FormulaVersion.Name = "FormulaVersion";
            this.FormulaVersion.ReadOnly = true;
            this.FormulaVersion.Visible = false;
            this.FormulaVersion.Width = 78;
            // 
            // MaterialTotalWeight
            // 
            this.MaterialTotalWeight.DataPropertyName = "MaterialTotalWeight";
            this.MaterialTotalWeight.HeaderText = "原料总重";
            this.MaterialTotalWeight.Name = "MaterialTotalWeight";
            this.MaterialTotalWeight.ReadOnly = true;
            this.MaterialTotalWeight.Width = 78;
            // 
            // MachineCode
            // 
            this.MachineCode.DataPropertyName = "MachineCode";
            this.MachineCode.HeaderText = "机器编号";
            this.MachineCode.Name = "MachineCode";
            this.MachineCode.ReadOnly = true;
            this.MachineCode.Visible = false;
            this.MachineCode.Width = 78;
            // 
            // CreateTime
            // 
            this.CreateTime.DataPropertyName = "CreateTime";
            this.CreateTime.HeaderText = "创建时间";
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            this.CreateTime.Width = 78;
            // 
            // UpdateTime
            // 
            this.UpdateTime.DataPropertyName = "UpdateTime";
            this.UpdateTime.HeaderText = "修改时间";
            this.UpdateTime.Name = "UpdateTime";
            this.UpdateTime.ReadOnly = true;
            this.UpdateTime.Width = 78;
            // 
            // ReviewTime
            // 
            this.ReviewTime.DataPropertyName = "ReviewTime";
            this.ReviewTime.HeaderText = "审核时间";
            this.ReviewTime.Name = "ReviewTime";
            this.ReviewTime.ReadOnly = true;
            this.ReviewTime.Width = 78;
            // 
            // P
            // 
            this.P.DataPropertyName = "P";
            this.P.HeaderText = "P";
            this.P.Name = "P";
            this.P.ReadOnly = true;
            this.P.Visible = false;
            this.P.Width = 36;
            // 
            // I
            // 
            this.I.DataPropertyName = "I";
            this.I.HeaderText = "I";
            this.I.Name = "I";
            this.I.ReadOnly = true;
            this.I.Visible = false;
            this.I.Width = 36;
            // 
            // D
            // 
            this.D.DataPropertyName = "D";
            this.D.HeaderText = "D";
            this.D.Name = "D";
            this.D.ReadOnly = true;
            this.D.Visible = false;
            this.D.Width = 36;
            // 
            // MinRotatingSpeed
            // 
            this.MinRotatingSpeed.DataPropertyName = "MinRotatingSpeed";
            this.MinRotatingSpeed.HeaderText = "MinRotatingSpeed";
            this.MinRotatingSpeed.Name = "MinRotatingSpeed";
            this.MinRotatingSpeed.ReadOnly = true;
            this.MinRotatingSpeed.Visible = false;
            this.MinRotatingSpeed.Width = 126;
            // 
            // MaxRotatingSpeed
            // 
            this.MaxRotatingSpeed.DataPropertyName = "MaxRotatingSpeed";
            this.MaxRotatingSpeed.HeaderText = "MaxRotatingSpeed";
            this.MaxRotatingSpeed.Name = "MaxRotatingSpeed";
            this.MaxRotatingSpeed.ReadOnly = true;
            this.MaxRotatingSpeed.Visible = false;
            this.MaxRotatingSpeed.Width = 126;
            // 
            // cms_Formula
            // 
            this.cms_Formula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiDelete,
            this.tsmiCopy,
            this.tsmiImport,
            this.tsmiVerify,
            this.tsmiConstantTemperatureParam,
            this.GToolStripMenuItem});
            this.cms_Formula.Name = "cms_Formula";
            this.cms_Formula.Size = new System.Drawing.Size(188, 158);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(187, 22);
            this.tsmiAdd.Text = "新增(&A)";
            this.tsmiAdd.Click += new System.EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(187, 22);
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(187, 22);
            this.tsmiCopy.Text = "复制(&C)";
            this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
            // 
            // tsmiImport
            // 
            this.tsmiImport.Name = "tsmiImport";
            this.tsmiImport.Size = new System.Drawing.Size(187, 22);
            this.tsmiImport.Text = "导入(&I)";
            this.tsmiImport.Click += new System.EventHandler(this.tsmiImport_Click);
            // 
            // tsmiVerify
            // 
            this.tsmiVerify.Name = "tsmiVerify";
            this.tsmiVerify.Size = new System.Drawing.Size(187, 22);
            this.tsmiVerify.Text = "审核(&V)";
            this.tsmiVerify.Click += new System.EventHandler(this.tsmiVerify_Click);
            // 
            // tsmiConstantTemperatureParam
            // 
            this.tsmiConstantTemperatureParam.Name = "tsmiConstantTemperatureParam";
            this.tsmiConstantTemperatureParam.Size = new System.Drawing.Size(187, 22);
            this.tsmiConstantTemperatureParam.Text = "恒温炼胶参数设置(&T)";
            this.tsmiConstantTemperatureParam.Click += new System.EventHandler(this.tsmiConstantTemperatureParam_Click);
            // 
            // GToolStripMenuItem
            // 
            this.GToolStripMenuItem.Name = "GToolStripMenuItem";
            this.GToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.GToolStripMenuItem.Text = "换组(&G)";
            this.GToolStripMenuItem.Click += new System.EventHandler(this.tsmiChangeGroup_Click);
            // 
            // txtFormulaQuery
            // 
            this.txtFormulaQuery.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtFormulaQuery.Location = new System.Drawing.Point(0, 20);
            this.txtFormulaQuery.Name = "txtFormulaQuery";
            this.txtFormulaQuery.Size = new System.Drawing.Size(272, 21);
            this.txtFormulaQuery.TabIndex = 0;
            this.txtFormulaQuery.TextChanged += new System.EventHandler(this.txtFormulaQuery_TextChanged);
            // 
            // cmbFormulaGroup
            // 
            this.cmbFormulaGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbFormulaGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormulaGroup.DropDownWidth = 224;
            this.cmbFormulaGroup.FormattingEnabled = true;
            this.cmbFormulaGroup.Location = new System.Drawing.Point(0, 0);
            this.cmbFormulaGroup.Name = "cmbFormulaGroup";
            this.cmbFormulaGroup.Size = new System.Drawing.Size(272, 20);
            this.cmbFormulaGroup.TabIndex = 4;
            this.cmbFormulaGroup.SelectedIndexChanged += new System.EventHandler(this.cmbFormulaGroup_SelectedIndexChanged);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dgvFormulaEntry);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer2.Size = new System.Drawing.Size(998, 649);
            this.splitContainer2.SplitterDistance = 324;
            this.splitContainer2.TabIndex = 2;
            // 
            // dgvFormulaEntry
            // 
            this.dgvFormulaEntry.AllowUserToAddRows = false;
            this.dgvFormulaEntry.AllowUserToDeleteRows = false;
            this.dgvFormulaEntry.AllowUserToResizeRows = false;
            this.dgvFormulaEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFormulaEntry.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFormulaEntry.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle14;
            this.dgvFormulaEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormulaEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.MaterialNo,
            this.PartName,
            this.ScaleNo,
            this.MaterialWeight,
            this.StepNo,
            this.Speed1,
            this.DropDiff,
            this.Tolerance,
            this.Inch,
            this.WeighingSequenceNo,
            this.UpdateTime2,
            this.CreateTime2});
            this.dgvFormulaEntry.ContextMenuStrip = this.cms_FormulaEntry;
            this.dgvFormulaEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormulaEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvFormulaEntry.Location = new System.Drawing.Point(0, 0);
            this.dgvFormulaEntry.MultiSelect = false;
            this.dgvFormulaEntry.Name = "dgvFormulaEntry";
            this.dgvFormulaEntry.RowHeadersVisible = false;
            this.dgvFormulaEntry.RowTemplate.Height = 23;
            this.dgvFormulaEntry.Size = new System.Drawing.Size(998, 324);
            this.dgvFormulaEntry.TabIndex = 1;
            this.dgvFormulaEntry.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFormulaEntry_CellEndEdit);
            this.dgvFormulaEntry.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvFormulaEntry_CellMouseDown);
            this.dgvFormulaEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvFormulaEntry_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            this.MaterialNo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.MaterialNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PartName
            // 
            this.PartName.DataPropertyName = "PartName";
            this.PartName.HeaderText = "物料名称";
            this.PartName.Name = "PartName";
            this.PartName.ReadOnly = true;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            // 
            // MaterialWeight
            // 
            this.MaterialWeight.DataPropertyName = "MaterialWeight";
            dataGridViewCellStyle9.Format = "0.00";
            this.MaterialWeight.DefaultCellStyle = dataGridViewCellStyle9;
            this.MaterialWeight.HeaderText = "重量";
            this.MaterialWeight.Name = "MaterialWeight";
            this.MaterialWeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // StepNo
            // 
            this.StepNo.DataPropertyName = "StepNo";
            this.StepNo.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.StepNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StepNo.HeaderText = "排料段序";
            this.StepNo.Name = "StepNo";
            this.StepNo.ReadOnly = true;
            this.StepNo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Speed1
            // 
            this.Speed1.DataPropertyName = "Speed1";
            dataGridViewCellStyle10.Format = "0.00";
            this.Speed1.DefaultCellStyle = dataGridViewCellStyle10;
            this.Speed1.HeaderText = "一段速";
            this.Speed1.Name = "Speed1";
            this.Speed1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DropDiff
            // 
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle11.Format = "0.00";
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle11;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.Name = "DropDiff";
            this.DropDiff.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle15.Format = "0.00";
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle15;
            this.Tolerance.HeaderText = "超差";
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Inch
            // 
            this.Inch.DataPropertyName = "Inch";
            this.Inch.HeaderText = "寸动";
            this.Inch.Name = "Inch";
            // 
            // WeighingSequenceNo
            // 
            this.WeighingSequenceNo.DataPropertyName = "WeighingSequenceNo";
            this.WeighingSequenceNo.HeaderText = "称量顺序";
            this.WeighingSequenceNo.Name = "WeighingSequenceNo";
            // 
            // UpdateTime2
            // 
            this.UpdateTime2.DataPropertyName = "UpdateTime";
            this.UpdateTime2.HeaderText = "修改时间";
            this.UpdateTime2.MinimumWidth = 100;
            this.UpdateTime2.Name = "UpdateTime2";
            this.UpdateTime2.ReadOnly = true;
            this.UpdateTime2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CreateTime2
            // 
            this.CreateTime2.DataPropertyName = "CreateTime";
            this.CreateTime2.HeaderText = "创建时间";
            this.CreateTime2.MinimumWidth = 100;
            this.CreateTime2.Name = "CreateTime2";
            this.CreateTime2.ReadOnly = true;
            this.CreateTime2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cms_FormulaEntry
            // 
            this.cms_FormulaEntry.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd2,
            this.tsmiDeleteEntry,
            this.tsmiSave,
            this.tsmiBlowdown});
            this.cms_FormulaEntry.Name = "cms_FormulaEntry";
            this.cms_FormulaEntry.Size = new System.Drawing.Size(141, 92);
            // 
            // tsmiAdd2
            // 
            this.tsmiAdd2.Name = "tsmiAdd2";
            this.tsmiAdd2.Size = new System.Drawing.Size(140, 22);
            this.tsmiAdd2.Text = "新增(&A)";
            this.tsmiAdd2.Click += new System.EventHandler(this.tsmiAdd2_Click);
            // 
            // tsmiDeleteEntry
            // 
            this.tsmiDeleteEntry.Name = "tsmiDeleteEntry";
            this.tsmiDeleteEntry.Size = new System.Drawing.Size(140, 22);
            this.tsmiDeleteEntry.Text = "删除(&D)";
            this.tsmiDeleteEntry.Click += new System.EventHandler(this.tsmiDeleteEntry_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(140, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // tsmiBlowdown
            // 
            this.tsmiBlowdown.Name = "tsmiBlowdown";
            this.tsmiBlowdown.Size = new System.Drawing.Size(140, 22);
            this.tsmiBlowdown.Text = "排料设置(&B)";
            this.tsmiBlowdown.Click += new System.EventHandler(this.tsmiBlowdown_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabProcess);
            this.tabControl1.Controls.Add(this.tabHProcess);
            this.tabControl1.Controls.Add(this.tabLProcess);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(998, 321);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabProcess
            // 
            this.tabProcess.Controls.Add(this.dgvProcessEntry);
            this.tabProcess.Location = new System.Drawing.Point(4, 22);
            this.tabProcess.Name = "tabProcess";
            this.tabProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabProcess.Size = new System.Drawing.Size(990, 295);
            this.tabProcess.TabIndex = 0;
            this.tabProcess.Text = "生产工艺";
            this.tabProcess.UseVisualStyleBackColor = true;
            // 
            // dgvProcessEntry
            // 
            this.dgvProcessEntry.AllowDrop = true;
            this.dgvProcessEntry.AllowUserToAddRows = false;
            this.dgvProcessEntry.AllowUserToDeleteRows = false;
            this.dgvProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id2,
            this.MFormulaGUID,
            this.SN,
            this.StepNo2,
            this.ConfigCode,
            this.ActionID,
            this.MixingTime,
            this.MixingTemp,
            this.RotateSpeed,
            this.Pressure,
            this.PlatformID,
            this.ClosingConditionID,
            this.TurningTimes,
            this.RisingTime,
            this.FallingTime});
            this.dgvProcessEntry.ContextMenuStrip = this.cmsFormulaProcess;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvProcessEntry.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgvProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvProcessEntry.Location = new System.Drawing.Point(3, 3);
            this.dgvProcessEntry.MultiSelect = false;
            this.dgvProcessEntry.Name = "dgvProcessEntry";
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvProcessEntry.RowsDefaultCellStyle = dataGridViewCellStyle17;
            this.dgvProcessEntry.RowTemplate.Height = 23;
            this.dgvProcessEntry.Size = new System.Drawing.Size(984, 289);
            this.dgvProcessEntry.TabIndex = 1;
            this.dgvProcessEntry.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvProcessEntry_CellMouseDown);
            this.dgvProcessEntry.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvProcessEntry_CellMouseMove);
            this.dgvProcessEntry.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvProcessEntry_CellValidating);
            this.dgvProcessEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvProcessEntry_DataError);
            this.dgvProcessEntry.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvProcessEntry_DragDrop);
            this.dgvProcessEntry.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvProcessEntry_DragEnter);
            // 
            // id2
            // 
            this.id2.DataPropertyName = "id";
            this.id2.Frozen = true;
            this.id2.HeaderText = "id";
            this.id2.Name = "id2";
            this.id2.ReadOnly = true;
            this.id2.Visible = false;
            this.id2.Width = 42;
            // 
            // MFormulaGUID
            // 
            this.MFormulaGUID.DataPropertyName = "MFormulaGUID";
            this.MFormulaGUID.Frozen = true;
            this.MFormulaGUID.HeaderText = "MFormulaGUID";
            this.MFormulaGUID.Name = "MFormulaGUID";
            this.MFormulaGUID.ReadOnly = true;
            this.MFormulaGUID.Visible = false;
            this.MFormulaGUID.Width = 102;
            // 
            // SN
            // 
            this.SN.DataPropertyName = "SN";
            this.SN.Frozen = true;
            this.SN.HeaderText = "步序";
            this.SN.MinimumWidth = 50;
            this.SN.Name = "SN";
            this.SN.ReadOnly = true;
            this.SN.Width = 54;
            // 
            // StepNo2
            // 
            this.StepNo2.DataPropertyName = "StepNo";
            this.StepNo2.Frozen = true;
            this.StepNo2.HeaderText = "StepNo";
            this.StepNo2.Name = "StepNo2";
            this.StepNo2.ReadOnly = true;
            this.StepNo2.Visible = false;
            this.StepNo2.Width = 66;
            // 
            // ConfigCode
            // 
            this.ConfigCode.DataPropertyName = "ConfigCode";
            this.ConfigCode.Frozen = true;
            this.ConfigCode.HeaderText = "ConfigCode";
            this.ConfigCode.Name = "ConfigCode";
            this.ConfigCode.ReadOnly = true;
            this.ConfigCode.Visible = false;
            this.ConfigCode.Width = 90;
            // 
            // ActionID
            // 
            this.ActionID.DataPropertyName = "ActionID";
            this.ActionID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.ActionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ActionID.Frozen = true;
            this.ActionID.HeaderText = "动作";
            this.ActionID.Name = "ActionID";
            this.ActionID.ReadOnly = true;
            this.ActionID.Width = 35;
            // 
            // MixingTime
            // 
            this.MixingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MixingTime.DataPropertyName = "MixingTime";
            this.MixingTime.HeaderText = "混炼时间";
            this.MixingTime.MinimumWidth = 50;
            this.MixingTime.Name = "MixingTime";
            // 
            // MixingTemp
            // 
            this.MixingTemp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MixingTemp.DataPropertyName = "MixingTemp";
            this.MixingTemp.HeaderText = "混炼温度";
            this.MixingTemp.MinimumWidth = 50;
            this.MixingTemp.Name = "MixingTemp";
            // 
            // RotateSpeed
            // 
            this.RotateSpeed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RotateSpeed.DataPropertyName = "RotateSpeed";
            this.RotateSpeed.HeaderText = "主机转速";
            this.RotateSpeed.MinimumWidth = 50;
            this.RotateSpeed.Name = "RotateSpeed";
            // 
            // Pressure
            // 
            this.Pressure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Pressure.DataPropertyName = "Pressure";
            this.Pressure.HeaderText = "上顶栓压力";
            this.Pressure.MinimumWidth = 50;
            this.Pressure.Name = "Pressure";
            // 
            // PlatformID
            // 
            this.PlatformID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PlatformID.DataPropertyName = "PlatformID";
            this.PlatformID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.PlatformID.FillWeight = 80F;
            this.PlatformID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PlatformID.HeaderText = "磅秤";
            this.PlatformID.MinimumWidth = 50;
            this.PlatformID.Name = "PlatformID";
            this.PlatformID.ReadOnly = true;
            // 
            // ClosingConditionID
            // 
            this.ClosingConditionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.ClosingConditionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClosingConditionID.HeaderText = "完成条件";
            this.ClosingConditionID.MinimumWidth = 50;
            this.ClosingConditionID.Name = "ClosingConditionID";
            // 
            // TurningTimes
            // 
            this.TurningTimes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TurningTimes.DataPropertyName = "TurningTimes";
            this.TurningTimes.FillWeight = 80F;
            this.TurningTimes.HeaderText = "翻转次数";
            this.TurningTimes.MinimumWidth = 50;
            this.TurningTimes.Name = "TurningTimes";
            // 
            // RisingTime
            // 
            this.RisingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RisingTime.DataPropertyName = "RisingTime";
            this.RisingTime.HeaderText = "上升时间";
            this.RisingTime.MinimumWidth = 50;
            this.RisingTime.Name = "RisingTime";
            // 
            // FallingTime
            // 
            this.FallingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FallingTime.DataPropertyName = "FallingTime";
            this.FallingTime.HeaderText = "下降时间";
            this.FallingTime.MinimumWidth = 50;
            this.FallingTime.Name = "FallingTime";
            // 
            // cmsFormulaProcess
            // 
            this.cmsFormulaProcess.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddProcess,
            this.tsmiDeleteProcess,
            this.tsmiSaveProcess,
            this.tsmiUp,
            this.tsmiDown,
            this.tsmiSwitchFeedType});
            this.cmsFormulaProcess.Name = "cmsFormulaProcess";
            this.cmsFormulaProcess.Size = new System.Drawing.Size(149, 136);
            // 
            // tsmiAddProcess
            // 
            this.tsmiAddProcess.Name = "tsmiAddProcess";
            this.tsmiAddProcess.Size = new System.Drawing.Size(148, 22);
            this.tsmiAddProcess.Text = "新增(&A)";
            this.tsmiAddProcess.Click += new System.EventHandler(this.tsmiAddProcess_Click);
            // 
            // tsmiDeleteProcess
            // 
            this.tsmiDeleteProcess.Name = "tsmiDeleteProcess";
            this.tsmiDeleteProcess.Size = new System.Drawing.Size(148, 22);
            this.tsmiDeleteProcess.Text = "删除(&D)";
            this.tsmiDeleteProcess.Click += new System.EventHandler(this.tsmiDeleteProcess_Click);
            // 
            // tsmiSaveProcess
            // 
            this.tsmiSaveProcess.Name = "tsmiSaveProcess";
            this.tsmiSaveProcess.Size = new System.Drawing.Size(148, 22);
            this.tsmiSaveProcess.Text = "存档(&S)";
            this.tsmiSaveProcess.Click += new System.EventHandler(this.tsmiSaveProcess_Click);
            // 
            // tsmiUp
            // 
            this.tsmiUp.Name = "tsmiUp";
            this.tsmiUp.Size = new System.Drawing.Size(148, 22);
            this.tsmiUp.Text = "上移";
            this.tsmiUp.Click += new System.EventHandler(this.tsmiUp_Click);
            // 
            // tsmiDown
            // 
            this.tsmiDown.Name = "tsmiDown";
            this.tsmiDown.Size = new System.Drawing.Size(148, 22);
            this.tsmiDown.Text = "下移";
            this.tsmiDown.Click += new System.EventHandler(this.tsmiDown_Click);
            // 
            // tsmiSwitchFeedType
            // 
            this.tsmiSwitchFeedType.Name = "tsmiSwitchFeedType";
            this.tsmiSwitchFeedType.Size = new System.Drawing.Size(148, 22);
            this.tsmiSwitchFeedType.Text = "入料浮动切换";
            this.tsmiSwitchFeedType.Click += new System.EventHandler(this.tsmiSwitchFeedType_Click);
            // 
            // tabHProcess
            // 
            this.tabHProcess.Controls.Add(this.dgvHMProcessEntry);
            this.tabHProcess.Location = new System.Drawing.Point(4, 22);
            this.tabHProcess.Name = "tabHProcess";
            this.tabHProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabHProcess.Size = new System.Drawing.Size(990, 295);
            this.tabHProcess.TabIndex = 1;
            this.tabHProcess.Text = "高混工艺";
            this.tabHProcess.UseVisualStyleBackColor = true;
            // 
            // dgvHMProcessEntry
            // 
            this.dgvHMProcessEntry.AllowDrop = true;
            this.dgvHMProcessEntry.AllowUserToAddRows = false;
            this.dgvHMProcessEntry.AllowUserToDeleteRows = false;
            this.dgvHMProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvHMProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvHMProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHMProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.H_id,
            this.H_MFormulaGUID,
            this.H_SN,
            this.H_StepNo,
            this.H_ConfigCode,
            this.H_ActionID,
            this.H_MixingTime,
            this.H_MixingTemp,
            this.H_HighLowSpeedID,
            this.H_PlatformID,
            this.H_ClosingConditionID});
            this.dgvHMProcessEntry.ContextMenuStrip = this.cmsFormulaProcess;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvHMProcessEntry.DefaultCellStyle = dataGridViewCellStyle16;
            this.dgvHMProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHMProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvHMProcessEntry.Location = new System.Drawing.Point(3, 3);
            this.dgvHMProcessEntry.MultiSelect = false;
            this.dgvHMProcessEntry.Name = "dgvHMProcessEntry";
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHMProcessEntry.RowsDefaultCellStyle = dataGridViewCellStyle18;
            this.dgvHMProcessEntry.RowTemplate.Height = 23;
            this.dgvHMProcessEntry.Size = new System.Drawing.Size(984, 289);
            this.dgvHMProcessEntry.TabIndex = 2;
            this.dgvHMProcessEntry.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvHMProcessEntry_CellMouseDown);
            this.dgvHMProcessEntry.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvHMProcessEntry_CellMouseMove);
            this.dgvHMProcessEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvHMProcessEntry_DataError);
            this.dgvHMProcessEntry.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvHMProcessEntry_DragDrop);
            this.dgvHMProcessEntry.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvHMProcessEntry_DragEnter);
            // 
            // H_id
            // 
            this.H_id.DataPropertyName = "id";
            this.H_id.Frozen = true;
            this.H_id.HeaderText = "id";
            this.H_id.Name = "H_id";
            this.H_id.ReadOnly = true;
            this.H_id.Visible = false;
            this.H_id.Width = 42;
            // 
            // H_MFormulaGUID
            // 
            this.H_MFormulaGUID.DataPropertyName = "MFormulaGUID";
            this.H_MFormulaGUID.Frozen = true;
            this.H_MFormulaGUID.HeaderText = "MFormulaGUID";
            this.H_MFormulaGUID.Name = "H_MFormulaGUID";
            this.H_MFormulaGUID.ReadOnly = true;
            this.H_MFormulaGUID.Visible = false;
            this.H_MFormulaGUID.Width = 102;
            // 
            // H_SN
            // 
            this.H_SN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_SN.DataPropertyName = "SN";
            this.H_SN.Frozen = true;
            this.H_SN.HeaderText = "步序";
            this.H_SN.Name = "H_SN";
            this.H_SN.ReadOnly = true;
            this.H_SN.Width = 60;
            // 
            // H_StepNo
            // 
            this.H_StepNo.DataPropertyName = "StepNo";
            this.H_StepNo.Frozen = true;
            this.H_StepNo.HeaderText = "StepNo";
            this.H_StepNo.Name = "H_StepNo";
            this.H_StepNo.ReadOnly = true;
            this.H_StepNo.Visible = false;
            this.H_StepNo.Width = 66;
            // 
            // H_ConfigCode
            // 
            this.H_ConfigCode.DataPropertyName = "ConfigCode";
            this.H_ConfigCode.Frozen = true;
            this.H_ConfigCode.HeaderText = "ConfigCode";
            this.H_ConfigCode.Name = "H_ConfigCode";
            this.H_ConfigCode.ReadOnly = true;
            this.H_ConfigCode.Visible = false;
            this.H_ConfigCode.Width = 90;
            // 
            // H_ActionID
            // 
            this.H_ActionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_ActionID.DataPropertyName = "ActionID";
            this.H_ActionID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.H_ActionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H_ActionID.Frozen = true;
            this.H_ActionID.HeaderText = "动作";
            this.H_ActionID.Name = "H_ActionID";
            this.H_ActionID.ReadOnly = true;
            // 
            // H_MixingTime
            // 
            this.H_MixingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.H_MixingTime.DataPropertyName = "MixingTime";
            this.H_MixingTime.HeaderText = "混合时间(s)";
            this.H_MixingTime.Name = "H_MixingTime";
            // 
            // H_MixingTemp
            // 
            this.H_MixingTemp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.H_MixingTemp.DataPropertyName = "MixingTemp";
            this.H_MixingTemp.HeaderText = "混合温度(℃)";
            this.H_MixingTemp.Name = "H_MixingTemp";
            // 
            // H_HighLowSpeedID
            // 
            this.H_HighLowSpeedID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.H_HighLowSpeedID.DataPropertyName = "HighLowSpeedID";
            this.H_HighLowSpeedID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H_HighLowSpeedID.HeaderText = "混合高低速";
            this.H_HighLowSpeedID.Name = "H_HighLowSpeedID";
            this.H_HighLowSpeedID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.H_HighLowSpeedID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // H_PlatformID
            // 
            this.H_PlatformID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.H_PlatformID.DataPropertyName = "PlatformID";
            this.H_PlatformID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.H_PlatformID.FillWeight = 80F;
            this.H_PlatformID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H_PlatformID.HeaderText = "磅秤";
            this.H_PlatformID.Name = "H_PlatformID";
            this.H_PlatformID.ReadOnly = true;
            // 
            // H_ClosingConditionID
            // 
            this.H_ClosingConditionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.H_ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.H_ClosingConditionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.H_ClosingConditionID.HeaderText = "完成条件";
            this.H_ClosingConditionID.Name = "H_ClosingConditionID";
            // 
            // tabLProcess
            // 
            this.tabLProcess.Controls.Add(this.dgvLMProcessEntry);
            this.tabLProcess.Location = new System.Drawing.Point(4, 22);
            this.tabLProcess.Name = "tabLProcess";
            this.tabLProcess.Size = new System.Drawing.Size(990, 295);
            this.tabLProcess.TabIndex = 2;
            this.tabLProcess.Text = "低混工艺";
            this.tabLProcess.UseVisualStyleBackColor = true;
            // 
            // dgvLMProcessEntry
            // 
            this.dgvLMProcessEntry.AllowDrop = true;
            this.dgvLMProcessEntry.AllowUserToAddRows = false;
            this.dgvLMProcessEntry.AllowUserToDeleteRows = false;
            this.dgvLMProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvLMProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvLMProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLMProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.L_id,
            this.L_MFormulaGUID,
            this.L_SN,
            this.L_ConfigCode,
            this.L_ActionID,
            this.L_MixingTime,
            this.L_MixingTemp,
            this.L_ClosingConditionID});
            this.dgvLMProcessEntry.ContextMenuStrip = this.cmsFormulaProcess;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLMProcessEntry.DefaultCellStyle = dataGridViewCellStyle19;
            this.dgvLMProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLMProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvLMProcessEntry.Location = new System.Drawing.Point(0, 0);
            this.dgvLMProcessEntry.MultiSelect = false;
            this.dgvLMProcessEntry.Name = "dgvLMProcessEntry";
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLMProcessEntry.RowsDefaultCellStyle = dataGridViewCellStyle20;
            this.dgvLMProcessEntry.RowTemplate.Height = 23;
            this.dgvLMProcessEntry.Size = new System.Drawing.Size(990, 295);
            this.dgvLMProcessEntry.TabIndex = 2;
            this.dgvLMProcessEntry.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvLMProcessEntry_CellMouseDown);
            this.dgvLMProcessEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvLMProcessEntry_DataError);
            // 
            // L_id
            // 
            this.L_id.DataPropertyName = "id";
            this.L_id.Frozen = true;
            this.L_id.HeaderText = "id";
            this.L_id.Name = "L_id";
            this.L_id.ReadOnly = true;
            this.L_id.Visible = false;
            this.L_id.Width = 42;
            // 
            // L_MFormulaGUID
            // 
            this.L_MFormulaGUID.DataPropertyName = "MFormulaGUID";
            this.L_MFormulaGUID.Frozen = true;
            this.L_MFormulaGUID.HeaderText = "MFormulaGUID";
            this.L_MFormulaGUID.Name = "L_MFormulaGUID";
            this.L_MFormulaGUID.ReadOnly = true;
            this.L_MFormulaGUID.Visible = false;
            this.L_MFormulaGUID.Width = 102;
            // 
            // L_SN
            // 
            this.L_SN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_SN.DataPropertyName = "SN";
            this.L_SN.Frozen = true;
            this.L_SN.HeaderText = "步序";
            this.L_SN.Name = "L_SN";
            this.L_SN.ReadOnly = true;
            this.L_SN.Width = 60;
            // 
            // L_ConfigCode
            // 
            this.L_ConfigCode.DataPropertyName = "ConfigCode";
            this.L_ConfigCode.Frozen = true;
            this.L_ConfigCode.HeaderText = "ConfigCode";
            this.L_ConfigCode.Name = "L_ConfigCode";
            this.L_ConfigCode.ReadOnly = true;
            this.L_ConfigCode.Visible = false;
            this.L_ConfigCode.Width = 90;
            // 
            // L_ActionID
            // 
            this.L_ActionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_ActionID.DataPropertyName = "ActionID";
            this.L_ActionID.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.L_ActionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.L_ActionID.Frozen = true;
            this.L_ActionID.HeaderText = "动作";
            this.L_ActionID.Name = "L_ActionID";
            this.L_ActionID.ReadOnly = true;
            // 
            // L_MixingTime
            // 
            this.L_MixingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.L_MixingTime.DataPropertyName = "MixingTime";
            this.L_MixingTime.HeaderText = "混合时间(s)";
            this.L_MixingTime.Name = "L_MixingTime";
            // 
            // L_MixingTemp
            // 
            this.L_MixingTemp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.L_MixingTemp.DataPropertyName = "MixingTemp";
            this.L_MixingTemp.HeaderText = "混合温度(℃)";
            this.L_MixingTemp.Name = "L_MixingTemp";
            // 
            // L_ClosingConditionID
            // 
            this.L_ClosingConditionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.L_ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.L_ClosingConditionID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.L_ClosingConditionID.HeaderText = "完成条件";
            this.L_ClosingConditionID.Name = "L_ClosingConditionID";
            // 
            // frm_Formula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1274, 649);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Formula";
            this.ShowIcon = false;
            this.Text = "配方及参数";
            this.Load += new System.EventHandler(this.frm_Formula_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormula)).EndInit();
            this.cms_Formula.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaEntry)).EndInit();
            this.cms_FormulaEntry.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessEntry)).EndInit();
            this.cmsFormulaProcess.ResumeLayout(false);
            this.tabHProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHMProcessEntry)).EndInit();
            this.tabLProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLMProcessEntry)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dgvFormula;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridView dgvFormulaEntry;
        private System.Windows.Forms.ContextMenuStrip cms_FormulaEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdd2;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.ContextMenuStrip cms_Formula;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiBlowdown;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabProcess;
        private System.Windows.Forms.DataGridView dgvProcessEntry;
        private System.Windows.Forms.ContextMenuStrip cmsFormulaProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiUp;
        private System.Windows.Forms.ToolStripMenuItem tsmiDown;
        private System.Windows.Forms.ToolStripMenuItem tsmiImport;
        private System.Windows.Forms.ToolStripMenuItem tsmiVerify;
        private System.Windows.Forms.TextBox txtFormulaQuery;
        private System.Windows.Forms.ToolStripMenuItem tsmiSwitchFeedType;
        private System.Windows.Forms.ToolStripMenuItem tsmiConstantTemperatureParam;
        private System.Windows.Forms.TabPage tabHProcess;
        private System.Windows.Forms.TabPage tabLProcess;
        private System.Windows.Forms.DataGridView dgvHMProcessEntry;
        private System.Windows.Forms.DataGridView dgvLMProcessEntry;
        private System.Windows.Forms.ComboBox cmbFormulaGroup;
        private System.Windows.Forms.ToolStripMenuItem GToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn FGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ReviewState;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaGroupNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialTotalWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn MachineCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReviewTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn P;
        private System.Windows.Forms.DataGridViewTextBoxColumn I;
        private System.Windows.Forms.DataGridViewTextBoxColumn D;
        private System.Windows.Forms.DataGridViewTextBoxColumn MinRotatingSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxRotatingSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialWeight;
        private System.Windows.Forms.DataGridViewComboBoxColumn StepNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DropDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Inch;
        private System.Windows.Forms.DataGridViewTextBoxColumn WeighingSequenceNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdateTime2;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime2;
        private System.Windows.Forms.DataGridViewTextBoxColumn id2;
        private System.Windows.Forms.DataGridViewTextBoxColumn MFormulaGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepNo2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConfigCode;
        private System.Windows.Forms.DataGridViewComboBoxColumn ActionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn MixingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn MixingTemp;
        private System.Windows.Forms.DataGridViewTextBoxColumn RotateSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn Pressure;
        private System.Windows.Forms.DataGridViewComboBoxColumn PlatformID;
        private System.Windows.Forms.DataGridViewComboBoxColumn ClosingConditionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn TurningTimes;
        private System.Windows.Forms.DataGridViewTextBoxColumn RisingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn FallingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_MFormulaGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_StepNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_ConfigCode;
        private System.Windows.Forms.DataGridViewComboBoxColumn H_ActionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_MixingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn H_MixingTemp;
        private System.Windows.Forms.DataGridViewComboBoxColumn H_HighLowSpeedID;
        private System.Windows.Forms.DataGridViewComboBoxColumn H_PlatformID;
        private System.Windows.Forms.DataGridViewComboBoxColumn H_ClosingConditionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_MFormulaGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_SN;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_ConfigCode;
        private System.Windows.Forms.DataGridViewComboBoxColumn L_ActionID;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_MixingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn L_MixingTemp;
        private System.Windows.Forms.DataGridViewComboBoxColumn L_ClosingConditionID;
    }
}
