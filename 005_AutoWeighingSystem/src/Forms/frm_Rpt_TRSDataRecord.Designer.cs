namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_TRSDataRecord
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnQuery = new System.Windows.Forms.Button();
            this.txtBatch = new System.Windows.Forms.TextBox();
            this.lblBatch = new System.Windows.Forms.Label();
            this.txtWorkOrderNo = new System.Windows.Forms.TextBox();
            this.lblWorkOrderNo = new System.Windows.Forms.Label();
            this.dgvTRS_Parameter = new System.Windows.Forms.DataGridView();
            this.WorkOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Batch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LowSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LowTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HighSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HighTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IntervalTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RotateSpeedChangeRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.C = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Gn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTRS_StepData = new System.Windows.Forms.DataGridView();
            this.WorkOrderNo1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Batch1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SetTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SetTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentRotateSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TheoreticalRotateSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TheoreticalTemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TheoreticalTemperatureRiseSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TemperatureDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TemperatureRiseSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TemperatureRiseSpeedDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RotateSpeedAdd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OutPutRotateSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTRS_Parameter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTRS_StepData)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.txtBatch);
            this.panel1.Controls.Add(this.lblBatch);
            this.panel1.Controls.Add(this.txtWorkOrderNo);
            this.panel1.Controls.Add(this.lblWorkOrderNo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1458, 47);
            this.panel1.TabIndex = 0;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(572, 15);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(458, 15);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 2;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // txtBatch
            // 
            this.txtBatch.Location = new System.Drawing.Point(294, 15);
            this.txtBatch.Name = "txtBatch";
            this.txtBatch.Size = new System.Drawing.Size(100, 21);
            this.txtBatch.TabIndex = 1;
            // 
            // lblBatch
            // 
            this.lblBatch.AutoSize = true;
            this.lblBatch.Location = new System.Drawing.Point(253, 19);
            this.lblBatch.Name = "lblBatch";
            this.lblBatch.Size = new System.Drawing.Size(35, 12);
            this.lblBatch.TabIndex = 0;
            this.lblBatch.Text = "批次:";
            // 
            // txtWorkOrderNo
            // 
            this.txtWorkOrderNo.Location = new System.Drawing.Point(77, 15);
            this.txtWorkOrderNo.Name = "txtWorkOrderNo";
            this.txtWorkOrderNo.Size = new System.Drawing.Size(146, 21);
            this.txtWorkOrderNo.TabIndex = 1;
            // 
            // lblWorkOrderNo
            // 
            this.lblWorkOrderNo.AutoSize = true;
            this.lblWorkOrderNo.Location = new System.Drawing.Point(12, 19);
            this.lblWorkOrderNo.Name = "lblWorkOrderNo";
            this.lblWorkOrderNo.Size = new System.Drawing.Size(47, 12);
            this.lblWorkOrderNo.TabIndex = 0;
            this.lblWorkOrderNo.Text = "工单号:";
            // 
            // dgvTRS_Parameter
            // 
            this.dgvTRS_Parameter.AllowUserToAddRows = false;
            this.dgvTRS_Parameter.AllowUserToDeleteRows = false;
            this.dgvTRS_Parameter.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTRS_Parameter.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvTRS_Parameter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTRS_Parameter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WorkOrderNo,
            this.Batch,
            this.LowSpeed,
            this.LowTime,
            this.HighSpeed,
            this.HighTime,
            this.IntervalTime,
            this.RotateSpeedChangeRange,
            this.C,
            this.Gn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTRS_Parameter.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvTRS_Parameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgvTRS_Parameter.Location = new System.Drawing.Point(0, 47);
            this.dgvTRS_Parameter.Name = "dgvTRS_Parameter";
            this.dgvTRS_Parameter.ReadOnly = true;
            this.dgvTRS_Parameter.RowHeadersVisible = false;
            this.dgvTRS_Parameter.RowTemplate.Height = 23;
            this.dgvTRS_Parameter.Size = new System.Drawing.Size(1458, 69);
            this.dgvTRS_Parameter.TabIndex = 1;
            // 
            // WorkOrderNo
            // 
            this.WorkOrderNo.DataPropertyName = "WorkOrderNo";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.WorkOrderNo.DefaultCellStyle = dataGridViewCellStyle3;
            this.WorkOrderNo.HeaderText = "工单号";
            this.WorkOrderNo.MinimumWidth = 150;
            this.WorkOrderNo.Name = "WorkOrderNo";
            this.WorkOrderNo.ReadOnly = true;
            this.WorkOrderNo.Width = 150;
            // 
            // Batch
            // 
            this.Batch.DataPropertyName = "Batch";
            this.Batch.HeaderText = "批次";
            this.Batch.MinimumWidth = 60;
            this.Batch.Name = "Batch";
            this.Batch.ReadOnly = true;
            this.Batch.Width = 60;
            // 
            // LowSpeed
            // 
            this.LowSpeed.DataPropertyName = "LowSpeed";
            this.LowSpeed.HeaderText = "低转速";
            this.LowSpeed.MinimumWidth = 120;
            this.LowSpeed.Name = "LowSpeed";
            this.LowSpeed.ReadOnly = true;
            this.LowSpeed.Width = 120;
            // 
            // LowTime
            // 
            this.LowTime.DataPropertyName = "LowTime";
            this.LowTime.HeaderText = "低速温升一度时间";
            this.LowTime.MinimumWidth = 150;
            this.LowTime.Name = "LowTime";
            this.LowTime.ReadOnly = true;
            this.LowTime.Width = 150;
            // 
            // HighSpeed
            // 
            this.HighSpeed.DataPropertyName = "HighSpeed";
            this.HighSpeed.HeaderText = "高转速";
            this.HighSpeed.MinimumWidth = 120;
            this.HighSpeed.Name = "HighSpeed";
            this.HighSpeed.ReadOnly = true;
            this.HighSpeed.Width = 120;
            // 
            // HighTime
            // 
            this.HighTime.DataPropertyName = "HighTime";
            this.HighTime.HeaderText = "高速温升一度时间";
            this.HighTime.MinimumWidth = 150;
            this.HighTime.Name = "HighTime";
            this.HighTime.ReadOnly = true;
            this.HighTime.Width = 150;
            // 
            // IntervalTime
            // 
            this.IntervalTime.DataPropertyName = "IntervalTime";
            this.IntervalTime.HeaderText = "间隔时间";
            this.IntervalTime.MinimumWidth = 120;
            this.IntervalTime.Name = "IntervalTime";
            this.IntervalTime.ReadOnly = true;
            this.IntervalTime.Width = 120;
            // 
            // RotateSpeedChangeRange
            // 
            this.RotateSpeedChangeRange.DataPropertyName = "RotateSpeedChangeRange";
            this.RotateSpeedChangeRange.HeaderText = "转速增量范围";
            this.RotateSpeedChangeRange.MinimumWidth = 120;
            this.RotateSpeedChangeRange.Name = "RotateSpeedChangeRange";
            this.RotateSpeedChangeRange.ReadOnly = true;
            this.RotateSpeedChangeRange.Width = 120;
            // 
            // C
            // 
            this.C.DataPropertyName = "C";
            this.C.HeaderText = "转换系数";
            this.C.MinimumWidth = 120;
            this.C.Name = "C";
            this.C.ReadOnly = true;
            this.C.Width = 120;
            // 
            // Gn
            // 
            this.Gn.DataPropertyName = "Gn";
            this.Gn.HeaderText = "输出增益";
            this.Gn.MinimumWidth = 120;
            this.Gn.Name = "Gn";
            this.Gn.ReadOnly = true;
            this.Gn.Width = 120;
            // 
            // dgvTRS_StepData
            // 
            this.dgvTRS_StepData.AllowUserToAddRows = false;
            this.dgvTRS_StepData.AllowUserToDeleteRows = false;
            this.dgvTRS_StepData.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTRS_StepData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvTRS_StepData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTRS_StepData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WorkOrderNo1,
            this.Batch1,
            this.SetTime,
            this.SetTemperature,
            this.CurrentTime,
            this.CurrentRotateSpeed,
            this.CurrentTemperature,
            this.TheoreticalRotateSpeed,
            this.TheoreticalTemperature,
            this.TheoreticalTemperatureRiseSpeed,
            this.TemperatureDeviation,
            this.TemperatureRiseSpeed,
            this.TemperatureRiseSpeedDeviation,
            this.RotateSpeedAdd,
            this.OutPutRotateSpeed});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTRS_StepData.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvTRS_StepData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTRS_StepData.Location = new System.Drawing.Point(0, 116);
            this.dgvTRS_StepData.Name = "dgvTRS_StepData";
            this.dgvTRS_StepData.ReadOnly = true;
            this.dgvTRS_StepData.RowHeadersVisible = false;
            this.dgvTRS_StepData.RowTemplate.Height = 23;
            this.dgvTRS_StepData.Size = new System.Drawing.Size(1458, 692);
            this.dgvTRS_StepData.TabIndex = 2;
            // 
            // WorkOrderNo1
            // 
            this.WorkOrderNo1.DataPropertyName = "WorkOrderNo";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.WorkOrderNo1.DefaultCellStyle = dataGridViewCellStyle6;
            this.WorkOrderNo1.HeaderText = "工单号";
            this.WorkOrderNo1.MinimumWidth = 150;
            this.WorkOrderNo1.Name = "WorkOrderNo1";
            this.WorkOrderNo1.ReadOnly = true;
            this.WorkOrderNo1.Width = 150;
            // 
            // Batch1
            // 
            this.Batch1.DataPropertyName = "Batch";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Batch1.DefaultCellStyle = dataGridViewCellStyle7;
            this.Batch1.HeaderText = "批次";
            this.Batch1.MinimumWidth = 60;
            this.Batch1.Name = "Batch1";
            this.Batch1.ReadOnly = true;
            this.Batch1.Width = 60;
            // 
            // SetTime
            // 
            this.SetTime.DataPropertyName = "SetTime";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.SetTime.DefaultCellStyle = dataGridViewCellStyle8;
            this.SetTime.HeaderText = "设定时间";
            this.SetTime.MinimumWidth = 80;
            this.SetTime.Name = "SetTime";
            this.SetTime.ReadOnly = true;
            this.SetTime.Width = 80;
            // 
            // SetTemperature
            // 
            this.SetTemperature.DataPropertyName = "SetTemperature";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.SetTemperature.DefaultCellStyle = dataGridViewCellStyle9;
            this.SetTemperature.HeaderText = "设定温度";
            this.SetTemperature.MinimumWidth = 80;
            this.SetTemperature.Name = "SetTemperature";
            this.SetTemperature.ReadOnly = true;
            this.SetTemperature.Width = 80;
            // 
            // CurrentTime
            // 
            this.CurrentTime.DataPropertyName = "CurrentTime";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CurrentTime.DefaultCellStyle = dataGridViewCellStyle10;
            this.CurrentTime.HeaderText = "当前时间";
            this.CurrentTime.MinimumWidth = 80;
            this.CurrentTime.Name = "CurrentTime";
            this.CurrentTime.ReadOnly = true;
            this.CurrentTime.Width = 80;
            // 
            // CurrentRotateSpeed
            // 
            this.CurrentRotateSpeed.DataPropertyName = "CurrentRotateSpeed";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CurrentRotateSpeed.DefaultCellStyle = dataGridViewCellStyle11;
            this.CurrentRotateSpeed.HeaderText = "当前转速";
            this.CurrentRotateSpeed.MinimumWidth = 80;
            this.CurrentRotateSpeed.Name = "CurrentRotateSpeed";
            this.CurrentRotateSpeed.ReadOnly = true;
            this.CurrentRotateSpeed.Width = 80;
            // 
            // CurrentTemperature
            // 
            this.CurrentTemperature.DataPropertyName = "CurrentTemperature";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CurrentTemperature.DefaultCellStyle = dataGridViewCellStyle12;
            this.CurrentTemperature.HeaderText = "当前温度";
            this.CurrentTemperature.MinimumWidth = 80;
            this.CurrentTemperature.Name = "CurrentTemperature";
            this.CurrentTemperature.ReadOnly = true;
            this.CurrentTemperature.Width = 80;
            // 
            // TheoreticalRotateSpeed
            // 
            this.TheoreticalRotateSpeed.DataPropertyName = "TheoreticalRotateSpeed";
            this.TheoreticalRotateSpeed.HeaderText = "理论转速";
            this.TheoreticalRotateSpeed.Name = "TheoreticalRotateSpeed";
            this.TheoreticalRotateSpeed.ReadOnly = true;
            // 
            // TheoreticalTemperature
            // 
            this.TheoreticalTemperature.DataPropertyName = "TheoreticalTemperature";
            this.TheoreticalTemperature.HeaderText = "理论温度";
            this.TheoreticalTemperature.Name = "TheoreticalTemperature";
            this.TheoreticalTemperature.ReadOnly = true;
            // 
            // TheoreticalTemperatureRiseSpeed
            // 
            this.TheoreticalTemperatureRiseSpeed.DataPropertyName = "TheoreticalTemperatureRiseSpeed";
            this.TheoreticalTemperatureRiseSpeed.HeaderText = "理论温升速度";
            this.TheoreticalTemperatureRiseSpeed.Name = "TheoreticalTemperatureRiseSpeed";
            this.TheoreticalTemperatureRiseSpeed.ReadOnly = true;
            // 
            // TemperatureDeviation
            // 
            this.TemperatureDeviation.DataPropertyName = "TemperatureDeviation";
            this.TemperatureDeviation.HeaderText = "温度偏差";
            this.TemperatureDeviation.Name = "TemperatureDeviation";
            this.TemperatureDeviation.ReadOnly = true;
            // 
            // TemperatureRiseSpeed
            // 
            this.TemperatureRiseSpeed.DataPropertyName = "TemperatureRiseSpeed";
            this.TemperatureRiseSpeed.HeaderText = "温升速度";
            this.TemperatureRiseSpeed.Name = "TemperatureRiseSpeed";
            this.TemperatureRiseSpeed.ReadOnly = true;
            // 
            // TemperatureRiseSpeedDeviation
            // 
            this.TemperatureRiseSpeedDeviation.DataPropertyName = "TemperatureRiseSpeedDeviation";
            this.TemperatureRiseSpeedDeviation.HeaderText = "温升速度偏差";
            this.TemperatureRiseSpeedDeviation.Name = "TemperatureRiseSpeedDeviation";
            this.TemperatureRiseSpeedDeviation.ReadOnly = true;
            // 
            // RotateSpeedAdd
            // 
            this.RotateSpeedAdd.DataPropertyName = "RotateSpeedAdd";
            this.RotateSpeedAdd.HeaderText = "转速增量";
            this.RotateSpeedAdd.Name = "RotateSpeedAdd";
            this.RotateSpeedAdd.ReadOnly = true;
            // 
            // OutPutRotateSpeed
            // 
            this.OutPutRotateSpeed.DataPropertyName = "OutPutRotateSpeed";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.OutPutRotateSpeed.DefaultCellStyle = dataGridViewCellStyle13;
            this.OutPutRotateSpeed.HeaderText = "输出转速";
            this.OutPutRotateSpeed.MinimumWidth = 120;
            this.OutPutRotateSpeed.Name = "OutPutRotateSpeed";
            this.OutPutRotateSpeed.ReadOnly = true;
            this.OutPutRotateSpeed.Width = 120;
            // 
            // frm_Rpt_TRSDataRecord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1458, 808);
            this.Controls.Add(this.dgvTRS_StepData);
            this.Controls.Add(this.dgvTRS_Parameter);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Rpt_TRSDataRecord";
            this.ShowIcon = false;
            this.Text = "温升斜率记录查询";
            this.Load += new System.EventHandler(this.frm_Rpt_TRSDataRecord_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTRS_Parameter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTRS_StepData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.TextBox txtBatch;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.TextBox txtWorkOrderNo;
        private System.Windows.Forms.Label lblWorkOrderNo;
        private System.Windows.Forms.DataGridView dgvTRS_Parameter;
        private System.Windows.Forms.DataGridView dgvTRS_StepData;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkOrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Batch;
        private System.Windows.Forms.DataGridViewTextBoxColumn LowSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn LowTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn HighSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn HighTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn IntervalTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn RotateSpeedChangeRange;
        private System.Windows.Forms.DataGridViewTextBoxColumn C;
        private System.Windows.Forms.DataGridViewTextBoxColumn Gn;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkOrderNo1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Batch1;
        private System.Windows.Forms.DataGridViewTextBoxColumn SetTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SetTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentRotateSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn TheoreticalRotateSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn TheoreticalTemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn TheoreticalTemperatureRiseSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn TemperatureDeviation;
        private System.Windows.Forms.DataGridViewTextBoxColumn TemperatureRiseSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn TemperatureRiseSpeedDeviation;
        private System.Windows.Forms.DataGridViewTextBoxColumn RotateSpeedAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn OutPutRotateSpeed;
        private System.Windows.Forms.Button btnExport;
    }
}
