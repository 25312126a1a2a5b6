namespace AutoWeighingSystem.Forms
{
    partial class frm_BucketParamSetting
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 释放所有正在使用的资源。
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

        #region Windows 窗体设计器生成的代码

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
            this.cms2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvPara = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.cms2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).BeginInit();
            this.SuspendLayout();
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
            // dgvPara
            // 
            this.dgvPara.AllowUserToAddRows = false;
            this.dgvPara.AllowUserToDeleteRows = false;
            this.dgvPara.AllowUserToResizeRows = false;
            this.dgvPara.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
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
            this.dgvPara.Location = new System.Drawing.Point(0, 0);
            this.dgvPara.Name = "dgvPara";
            this.dgvPara.RowTemplate.Height = 23;
            this.dgvPara.Size = new System.Drawing.Size(800, 450);
            this.dgvPara.TabIndex = 2;
            this.dgvPara.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvScrewUse_DataError);
            this.dgvPara.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvScrewUse_EditingControlShowing);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            this.id.Width = 42;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.HeaderText = "秤位号";
            this.ScaleNo.MinimumWidth = 80;
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            this.ScaleNo.Width = 80;
            // 
            // Speed2
            // 
            this.Speed2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Speed2.DataPropertyName = "Speed2";
            dataGridViewCellStyle2.Format = "0.00";
            this.Speed2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Speed2.FillWeight = 50F;
            this.Speed2.HeaderText = "停止重量";
            this.Speed2.MinimumWidth = 80;
            this.Speed2.Name = "Speed2";
            this.Speed2.Visible = false;
            // 
            // Speed1
            // 
            this.Speed1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Speed1.DataPropertyName = "Speed1";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle3.Format = "0.00";
            this.Speed1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Speed1.FillWeight = 50F;
            this.Speed1.HeaderText = "一段速";
            this.Speed1.MinimumWidth = 80;
            this.Speed1.Name = "Speed1";
            // 
            // DropDiff
            // 
            this.DropDiff.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle4.Format = "0.00";
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle4;
            this.DropDiff.FillWeight = 50F;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.MinimumWidth = 80;
            this.DropDiff.Name = "DropDiff";
            // 
            // Tolerance
            // 
            this.Tolerance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle5.Format = "0.00";
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle5;
            this.Tolerance.FillWeight = 50F;
            this.Tolerance.HeaderText = "允差";
            this.Tolerance.MinimumWidth = 80;
            this.Tolerance.Name = "Tolerance";
            // 
            // Inch
            // 
            this.Inch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Inch.DataPropertyName = "Inch";
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle6.Format = "0.00";
            this.Inch.DefaultCellStyle = dataGridViewCellStyle6;
            this.Inch.FillWeight = 50F;
            this.Inch.HeaderText = "寸动";
            this.Inch.MinimumWidth = 80;
            this.Inch.Name = "Inch";
            // 
            // frm_BucketParamSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.dgvPara);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_BucketParamSetting";
            this.ShowIcon = false;
            this.Text = "料桶参数设置";
            this.Load += new System.EventHandler(this.frm_BucketParamSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.cms2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip cms2;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridView dgvPara;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DropDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Inch;


    }
}
