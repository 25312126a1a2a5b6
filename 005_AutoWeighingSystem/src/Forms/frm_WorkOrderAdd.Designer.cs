namespace AutoWeighingSystem.Forms
{
    partial class frm_WorkOrderAdd
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblWorkOrderNo;
        private System.Windows.Forms.TextBox txtWorkOrderNo;
        private System.Windows.Forms.Label lblProductNo;
        private System.Windows.Forms.ComboBox cmbProductNo;
        private System.Windows.Forms.Label lblOrderBatchNum;
        private System.Windows.Forms.TextBox txtOrderBatchNum;
        private System.Windows.Forms.Label lblFormDate;
        private System.Windows.Forms.DateTimePicker dtpFormDate;
        private System.Windows.Forms.Label lblLineID;
        private System.Windows.Forms.ComboBox cmbLineID;
        private System.Windows.Forms.CheckBox cbClose;
        private System.Windows.Forms.Button btnSave;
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
            this.lblWorkOrderNo = new System.Windows.Forms.Label();
            this.txtWorkOrderNo = new System.Windows.Forms.TextBox();
            this.lblProductNo = new System.Windows.Forms.Label();
            this.cmbProductNo = new System.Windows.Forms.ComboBox();
            this.lblOrderBatchNum = new System.Windows.Forms.Label();
            this.txtOrderBatchNum = new System.Windows.Forms.TextBox();
            this.lblFormDate = new System.Windows.Forms.Label();
            this.dtpFormDate = new System.Windows.Forms.DateTimePicker();
            this.lblLineID = new System.Windows.Forms.Label();
            this.cmbLineID = new System.Windows.Forms.ComboBox();
            this.cbClose = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWorkOrderNo
            // 
            this.lblWorkOrderNo.AutoSize = true;
            this.lblWorkOrderNo.Location = new System.Drawing.Point(30, 25);
            this.lblWorkOrderNo.Name = "lblWorkOrderNo";
            this.lblWorkOrderNo.Text = "工单号";
            // 
            // txtWorkOrderNo
            // 
            this.txtWorkOrderNo.Location = new System.Drawing.Point(110, 21);
            this.txtWorkOrderNo.Name = "txtWorkOrderNo";
            this.txtWorkOrderNo.Size = new System.Drawing.Size(180, 21);
            this.txtWorkOrderNo.TabIndex = 0;
            // 
            // lblProductNo
            // 
            this.lblProductNo.AutoSize = true;
            this.lblProductNo.Location = new System.Drawing.Point(30, 60);
            this.lblProductNo.Name = "lblProductNo";
            this.lblProductNo.Text = "配方编号";
            // 
            // cmbProductNo
            // 
            this.cmbProductNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProductNo.Location = new System.Drawing.Point(110, 56);
            this.cmbProductNo.Name = "cmbProductNo";
            this.cmbProductNo.Size = new System.Drawing.Size(180, 20);
            this.cmbProductNo.TabIndex = 1;
            // 
            // lblOrderBatchNum
            // 
            this.lblOrderBatchNum.AutoSize = true;
            this.lblOrderBatchNum.Location = new System.Drawing.Point(30, 95);
            this.lblOrderBatchNum.Name = "lblOrderBatchNum";
            this.lblOrderBatchNum.Text = "生产批次";
            // 
            // txtOrderBatchNum
            // 
            this.txtOrderBatchNum.Location = new System.Drawing.Point(110, 91);
            this.txtOrderBatchNum.Name = "txtOrderBatchNum";
            this.txtOrderBatchNum.Size = new System.Drawing.Size(180, 21);
            this.txtOrderBatchNum.TabIndex = 2;
            // 
            // lblFormDate
            // 
            this.lblFormDate.AutoSize = true;
            this.lblFormDate.Location = new System.Drawing.Point(30, 130);
            this.lblFormDate.Name = "lblFormDate";
            this.lblFormDate.Text = "单据日期";
            // 
            // dtpFormDate
            // 
            this.dtpFormDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFormDate.Location = new System.Drawing.Point(110, 126);
            this.dtpFormDate.Name = "dtpFormDate";
            this.dtpFormDate.Size = new System.Drawing.Size(180, 21);
            this.dtpFormDate.TabIndex = 3;
            // 
            // lblLineID
            // 
            this.lblLineID.AutoSize = true;
            this.lblLineID.Location = new System.Drawing.Point(30, 165);
            this.lblLineID.Name = "lblLineID";
            this.lblLineID.Text = "产线";
            // 
            // cmbLineID
            // 
            this.cmbLineID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLineID.Items.AddRange(new object[] { "1", "2" });
            this.cmbLineID.Location = new System.Drawing.Point(110, 161);
            this.cmbLineID.Name = "cmbLineID";
            this.cmbLineID.Size = new System.Drawing.Size(180, 20);
            this.cmbLineID.TabIndex = 4;
            // 
            // cbClose
            // 
            this.cbClose.AutoSize = true;
            this.cbClose.Checked = true;
            this.cbClose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbClose.Location = new System.Drawing.Point(110, 196);
            this.cbClose.Name = "cbClose";
            this.cbClose.Text = "保存后关闭";
            this.cbClose.TabIndex = 5;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 230);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 230);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_WorkOrderAdd
            // 
            this.AcceptButton = this.btnSave;
            this.ClientSize = new System.Drawing.Size(330, 280);
            this.Controls.Add(this.lblWorkOrderNo);
            this.Controls.Add(this.txtWorkOrderNo);
            this.Controls.Add(this.lblProductNo);
            this.Controls.Add(this.cmbProductNo);
            this.Controls.Add(this.lblOrderBatchNum);
            this.Controls.Add(this.txtOrderBatchNum);
            this.Controls.Add(this.lblFormDate);
            this.Controls.Add(this.dtpFormDate);
            this.Controls.Add(this.lblLineID);
            this.Controls.Add(this.cmbLineID);
            this.Controls.Add(this.cbClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_WorkOrderAdd";
            this.Text = "新建工单";
            this.Load += new System.EventHandler(this.frm_WorkOrderAdd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
