namespace AutoWeighingSystem.Forms
{
    partial class frm_WorkOrderModBatch
    {
        /// <summary>
        /// 设计器使用的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblWorkOrderNo;
        private System.Windows.Forms.TextBox txtWorkOrderNo;
        private System.Windows.Forms.Label lblProductNo;
        private System.Windows.Forms.TextBox txtProductNo;
        private System.Windows.Forms.Label lblOrderBatchNum;
        private System.Windows.Forms.TextBox txtOrderBatchNum;
        private System.Windows.Forms.Label lblFinishBatchNum;
        private System.Windows.Forms.TextBox txtFinishBatchNum;
        private System.Windows.Forms.Label lblTargetBatchNum;
        private System.Windows.Forms.TextBox txtTargetBatchNum;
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
            this.txtProductNo = new System.Windows.Forms.TextBox();
            this.lblOrderBatchNum = new System.Windows.Forms.Label();
            this.txtOrderBatchNum = new System.Windows.Forms.TextBox();
            this.lblFinishBatchNum = new System.Windows.Forms.Label();
            this.txtFinishBatchNum = new System.Windows.Forms.TextBox();
            this.lblTargetBatchNum = new System.Windows.Forms.Label();
            this.txtTargetBatchNum = new System.Windows.Forms.TextBox();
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
            this.txtWorkOrderNo.Location = new System.Drawing.Point(130, 21);
            this.txtWorkOrderNo.Name = "txtWorkOrderNo";
            this.txtWorkOrderNo.Size = new System.Drawing.Size(160, 21);
            this.txtWorkOrderNo.ReadOnly = true;
            // 
            // lblProductNo
            // 
            this.lblProductNo.AutoSize = true;
            this.lblProductNo.Location = new System.Drawing.Point(30, 58);
            this.lblProductNo.Name = "lblProductNo";
            this.lblProductNo.Text = "配方编号";
            // 
            // txtProductNo
            // 
            this.txtProductNo.Location = new System.Drawing.Point(130, 54);
            this.txtProductNo.Name = "txtProductNo";
            this.txtProductNo.Size = new System.Drawing.Size(160, 21);
            this.txtProductNo.ReadOnly = true;
            // 
            // lblOrderBatchNum
            // 
            this.lblOrderBatchNum.AutoSize = true;
            this.lblOrderBatchNum.Location = new System.Drawing.Point(30, 91);
            this.lblOrderBatchNum.Name = "lblOrderBatchNum";
            this.lblOrderBatchNum.Text = "生产批次";
            // 
            // txtOrderBatchNum
            // 
            this.txtOrderBatchNum.Location = new System.Drawing.Point(130, 87);
            this.txtOrderBatchNum.Name = "txtOrderBatchNum";
            this.txtOrderBatchNum.Size = new System.Drawing.Size(160, 21);
            this.txtOrderBatchNum.ReadOnly = true;
            // 
            // lblFinishBatchNum
            // 
            this.lblFinishBatchNum.AutoSize = true;
            this.lblFinishBatchNum.Location = new System.Drawing.Point(30, 124);
            this.lblFinishBatchNum.Name = "lblFinishBatchNum";
            this.lblFinishBatchNum.Text = "已完成批次";
            // 
            // txtFinishBatchNum
            // 
            this.txtFinishBatchNum.Location = new System.Drawing.Point(130, 120);
            this.txtFinishBatchNum.Name = "txtFinishBatchNum";
            this.txtFinishBatchNum.Size = new System.Drawing.Size(160, 21);
            this.txtFinishBatchNum.ReadOnly = true;
            // 
            // lblTargetBatchNum
            // 
            this.lblTargetBatchNum.AutoSize = true;
            this.lblTargetBatchNum.Location = new System.Drawing.Point(30, 157);
            this.lblTargetBatchNum.Name = "lblTargetBatchNum";
            this.lblTargetBatchNum.Text = "目标批次";
            // 
            // txtTargetBatchNum
            // 
            this.txtTargetBatchNum.Location = new System.Drawing.Point(130, 153);
            this.txtTargetBatchNum.Name = "txtTargetBatchNum";
            this.txtTargetBatchNum.Size = new System.Drawing.Size(160, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(60, 205);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 28);
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(180, 205);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 28);
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frm_WorkOrderModBatch
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 260);
            this.Controls.Add(this.lblWorkOrderNo);
            this.Controls.Add(this.txtWorkOrderNo);
            this.Controls.Add(this.lblProductNo);
            this.Controls.Add(this.txtProductNo);
            this.Controls.Add(this.lblOrderBatchNum);
            this.Controls.Add(this.txtOrderBatchNum);
            this.Controls.Add(this.lblFinishBatchNum);
            this.Controls.Add(this.txtFinishBatchNum);
            this.Controls.Add(this.lblTargetBatchNum);
            this.Controls.Add(this.txtTargetBatchNum);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "frm_WorkOrderModBatch";
            this.Text = "修改生产批次";
            this.Load += new System.EventHandler(this.frm_WorkOrderModBatch_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
