namespace AutoWeighingSystem.Forms
{
    partial class frm_FormulaGroup
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvFormulaGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn GroupNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn GroupName;
        private System.Windows.Forms.ContextMenuStrip cmsGroup;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblGroupNo;
        private System.Windows.Forms.TextBox txtGroupNo;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Button btnAdd;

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
            this.dgvFormulaGroup = new System.Windows.Forms.DataGridView();
            this.GroupNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblGroupNo = new System.Windows.Forms.Label();
            this.txtGroupNo = new System.Windows.Forms.TextBox();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaGroup)).BeginInit();
            this.cmsGroup.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvFormulaGroup
            // 
            this.dgvFormulaGroup.AllowUserToAddRows = false;
            this.dgvFormulaGroup.AllowUserToDeleteRows = false;
            this.dgvFormulaGroup.AllowUserToResizeRows = false;
            this.dgvFormulaGroup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFormulaGroup.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormulaGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFormulaGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GroupNo,
            this.GroupName});
            this.dgvFormulaGroup.ContextMenuStrip = this.cmsGroup;
            this.dgvFormulaGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormulaGroup.Name = "dgvFormulaGroup";
            this.dgvFormulaGroup.RowHeadersVisible = false;
            this.dgvFormulaGroup.RowTemplate.Height = 23;
            this.dgvFormulaGroup.ReadOnly = true;
            this.dgvFormulaGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormulaGroup.MultiSelect = false;
            // 
            // GroupNo
            // 
            this.GroupNo.DataPropertyName = "GroupNo";
            this.GroupNo.HeaderText = "配方组";
            this.GroupNo.Name = "GroupNo";
            this.GroupNo.ReadOnly = true;
            // 
            // GroupName
            // 
            this.GroupName.DataPropertyName = "GroupName";
            this.GroupName.HeaderText = "配方组名称";
            this.GroupName.Name = "GroupName";
            this.GroupName.ReadOnly = true;
            // 
            // cmsGroup
            // 
            this.cmsGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelete});
            this.cmsGroup.Name = "cmsGroup";
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblGroupNo);
            this.pnlTop.Controls.Add(this.txtGroupNo);
            this.pnlTop.Controls.Add(this.lblGroupName);
            this.pnlTop.Controls.Add(this.txtGroupName);
            this.pnlTop.Controls.Add(this.btnAdd);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(500, 45);
            // 
            // lblGroupNo
            // 
            this.lblGroupNo.AutoSize = true;
            this.lblGroupNo.Location = new System.Drawing.Point(10, 15);
            this.lblGroupNo.Name = "lblGroupNo";
            this.lblGroupNo.Text = "配方组";
            // 
            // txtGroupNo
            // 
            this.txtGroupNo.Location = new System.Drawing.Point(60, 11);
            this.txtGroupNo.Name = "txtGroupNo";
            this.txtGroupNo.Size = new System.Drawing.Size(110, 21);
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.Location = new System.Drawing.Point(180, 15);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Text = "名称";
            // 
            // txtGroupName
            // 
            this.txtGroupName.Location = new System.Drawing.Point(215, 11);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(130, 21);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(355, 7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 28);
            this.btnAdd.Text = "新增";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // frm_FormulaGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 380);
            this.Controls.Add(this.dgvFormulaGroup);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FormulaGroup";
            this.Text = "配方组";
            this.Load += new System.EventHandler(this.frm_FormulaGroup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFormulaGroup)).EndInit();
            this.cmsGroup.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
