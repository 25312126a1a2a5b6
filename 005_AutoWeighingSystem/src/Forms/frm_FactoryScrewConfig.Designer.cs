using System.ComponentModel;
using System.Windows.Forms;
using AutoWeighingSystem.Forms.frmTemplates;

namespace AutoWeighingSystem.Forms
{
    partial class frm_FactoryScrewConfig  : FrmTemp1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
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
            this.tsmiReset = new System.Windows.Forms.ToolStripMenuItem();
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
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).BeginInit();
            this.cmsM.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).BeginInit();
            this.cmsA.SuspendLayout();
            this.SuspendLayout();

            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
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
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueM.DefaultCellStyle = dataGridViewCellStyle4;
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
            this.tsmiReset});
            this.cmsM.Name = "cmsM";
            this.cmsM.Size = new System.Drawing.Size(137, 48);
            // 
            // tsmiSaveM
            // 
            this.tsmiSaveM.Name = "tsmiSaveM";
            this.tsmiSaveM.Size = new System.Drawing.Size(136, 22);
            this.tsmiSaveM.Text = "存档(&S)";
            this.tsmiSaveM.Click += new System.EventHandler(this.tsmiSaveM_Click);
            // 
            // tsmiReset
            // 
            this.tsmiReset.Name = "tsmiReset";
            this.tsmiReset.Size = new System.Drawing.Size(136, 22);
            this.tsmiReset.Text = "复归设定值";
            this.tsmiReset.Click += new System.EventHandler(this.tsmiReset_Click);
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvA.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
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
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.IOValueA.DefaultCellStyle = dataGridViewCellStyle5;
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
            this.tsmiResetA});
            this.cmsA.Name = "contextMenuStrip1";
            this.cmsA.Size = new System.Drawing.Size(137, 48);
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
            this.tsmiResetA.Text = "复归设定值";
            this.tsmiResetA.Click += new System.EventHandler(this.tsmiResetA_Click);
            // 
            // frm_FactoryScrewConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 634);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FactoryScrewConfig";
            this.ShowIcon = false;
            this.Text = "螺旋变频参数设置";
            this.Load += new System.EventHandler(this.frm_FactoryScrewConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvM)).EndInit();
            this.cmsM.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvA)).EndInit();
            this.cmsA.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private TabControl tabControl1;
        private TabPage tabPage1;
        private DataGridView dgvM;
        private TabPage tabPage2;
        private DataGridView dgvA;
        private ContextMenuStrip cmsM;
        private ToolStripMenuItem tsmiSaveM;
        private ContextMenuStrip cmsA;
        private ToolStripMenuItem tsmiSaveA;
        private DataGridViewTextBoxColumn IONameM;
        private DataGridViewTextBoxColumn DecimalDigitsM;
        private DataGridViewTextBoxColumn IOValueM;
        private DataGridViewTextBoxColumn IOAddressM;
        private DataGridViewTextBoxColumn IOLengthM;
        private DataGridViewTextBoxColumn IODecimalM;
        private DataGridViewTextBoxColumn IONameA;
        private DataGridViewTextBoxColumn DecimalDigitsA;
        private DataGridViewTextBoxColumn IOValueA;
        private DataGridViewTextBoxColumn IOAddressA;
        private DataGridViewTextBoxColumn IOLengthA;
        private DataGridViewTextBoxColumn IODecimalA;
        private ToolStripMenuItem tsmiReset;
        private ToolStripMenuItem tsmiResetA;
    }
}
