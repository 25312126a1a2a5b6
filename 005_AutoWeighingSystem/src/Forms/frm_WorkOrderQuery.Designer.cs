namespace AutoWeighingSystem.Forms
{
    partial class frm_WorkOrderQuery
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblProductNo;
        private System.Windows.Forms.TextBox txtProductNo;
        private System.Windows.Forms.CheckBox cbDate;
        private System.Windows.Forms.DateTimePicker dtpDateF;
        private System.Windows.Forms.DateTimePicker dtpDateT;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.CheckBox cbState1;
        private System.Windows.Forms.CheckBox cbState2;
        private System.Windows.Forms.CheckBox cbState3;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnClose;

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
            this.lblProductNo = new System.Windows.Forms.Label();
            this.txtProductNo = new System.Windows.Forms.TextBox();
            this.cbDate = new System.Windows.Forms.CheckBox();
            this.dtpDateF = new System.Windows.Forms.DateTimePicker();
            this.dtpDateT = new System.Windows.Forms.DateTimePicker();
            this.lblState = new System.Windows.Forms.Label();
            this.cbState1 = new System.Windows.Forms.CheckBox();
            this.cbState2 = new System.Windows.Forms.CheckBox();
            this.cbState3 = new System.Windows.Forms.CheckBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProductNo
            // 
            this.lblProductNo.AutoSize = true;
            this.lblProductNo.Location = new System.Drawing.Point(30, 25);
            this.lblProductNo.Name = "lblProductNo";
            this.lblProductNo.Text = "配方编号";
            // 
            // txtProductNo
            // 
            this.txtProductNo.Location = new System.Drawing.Point(110, 21);
            this.txtProductNo.Name = "txtProductNo";
            this.txtProductNo.Size = new System.Drawing.Size(180, 21);
            // 
            // cbDate
            // 
            this.cbDate.AutoSize = true;
            this.cbDate.Location = new System.Drawing.Point(30, 60);
            this.cbDate.Name = "cbDate";
            this.cbDate.Text = "单据日期";
            // 
            // dtpDateF
            // 
            this.dtpDateF.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDateF.Location = new System.Drawing.Point(110, 58);
            this.dtpDateF.Name = "dtpDateF";
            this.dtpDateF.Size = new System.Drawing.Size(85, 21);
            // 
            // dtpDateT
            // 
            this.dtpDateT.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDateT.Location = new System.Drawing.Point(205, 58);
            this.dtpDateT.Name = "dtpDateT";
            this.dtpDateT.Size = new System.Drawing.Size(85, 21);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(30, 98);
            this.lblState.Name = "lblState";
            this.lblState.Text = "工单状态";
            // 
            // cbState1
            // 
            this.cbState1.AutoSize = true;
            this.cbState1.Location = new System.Drawing.Point(110, 96);
            this.cbState1.Name = "cbState1";
            this.cbState1.Text = "待生产";
            // 
            // cbState2
            // 
            this.cbState2.AutoSize = true;
            this.cbState2.Location = new System.Drawing.Point(175, 96);
            this.cbState2.Name = "cbState2";
            this.cbState2.Text = "生产中";
            // 
            // cbState3
            // 
            this.cbState3.AutoSize = true;
            this.cbState3.Location = new System.Drawing.Point(240, 96);
            this.cbState3.Name = "cbState3";
            this.cbState3.Text = "已完成";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(60, 160);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(90, 28);
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 160);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_WorkOrderQuery
            // 
            this.AcceptButton = this.btnQuery;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 230);
            this.Controls.Add(this.lblProductNo);
            this.Controls.Add(this.txtProductNo);
            this.Controls.Add(this.cbDate);
            this.Controls.Add(this.dtpDateF);
            this.Controls.Add(this.dtpDateT);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.cbState1);
            this.Controls.Add(this.cbState2);
            this.Controls.Add(this.cbState3);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_WorkOrderQuery";
            this.Text = "查询工单";
            this.Load += new System.EventHandler(this.frm_WorkOrderQuery_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
