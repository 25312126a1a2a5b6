namespace AutoWeighingSystem.Forms
{
    partial class frm_Rpt_WorkOrderPeriodReport
    {
        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtWorkOrderNo = new System.Windows.Forms.TextBox();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtWorkOrderNo);
            this.panel2.Controls.Add(this.txtFormulaCode);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1008, 30);
            this.panel2.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Location = new System.Drawing.Point(12, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "工单编号";
            // 
            // txtWorkOrderNo
            // 
            this.txtWorkOrderNo.MaxLength = 20;
            this.txtWorkOrderNo.Location = new System.Drawing.Point(113, 9);
            this.txtWorkOrderNo.Name = "txtWorkOrderNo";
            this.txtWorkOrderNo.Size = new System.Drawing.Size(124, 21);
            this.txtWorkOrderNo.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label4.Location = new System.Drawing.Point(243, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "配方编号";
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.MaxLength = 50;
            this.txtFormulaCode.Location = new System.Drawing.Point(344, 9);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(124, 21);
            this.txtFormulaCode.TabIndex = 1;
            // 
            // frm_Rpt_WorkOrderPeriodReport
            // 
            this.Controls.Add(this.panel2);
            this.Name = "frm_Rpt_WorkOrderPeriodReport";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.TextBox txtWorkOrderNo;
        protected System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
    }
}
