/*
 * Collects one new material in a small dialog, checks it, stores it through the business layer and
 * writes an operation log. btnSave_Click fills the shared pm model field by field. It stops at the
 * first invalid input with a localized message and puts focus on the bad box, then checks for a
 * duplicate number before calling AddParts. After a successful add it raises EndAddPart with the
 * material number so the opener can reload. It then clears the number and name boxes so another
 * material can be entered without reopening the dialog.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AutoWeighingSystem.Forms.frmTemplates;
namespace AutoWeighingSystem.Forms
{
    public class frm_MaterialsAdd : FrmTemp1
    {
        private Button btnCancel;
        private Button btnSave;
        private Label label1;
        private Label label9;
        private TextBox txtPartName;
        private TextBox txtPartNo;
        private TextBox txtUsefulLife;
        private TextBox txtUnitBarcodeWeight;
        private Label label7;
        private Label label4;
        private CheckBox cbSmallBag;

        /// <summary>
        /// One model is reused for every save. Each save assigns number, name, class, unit, both
        /// weights and UsefulLife afresh, so those values never carry over from the previous entry.
        /// </summary>
        AutoScale.Model.PartsModel pm = new AutoScale.Model.PartsModel();
        public string FrmName = string.Empty;
        public string Operating = string.Empty;

        public frm_MaterialsAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the two strings passed by the opener before the controls are built. The list form
        /// passes its own title and the text of its Add menu item.
        /// </summary>
        public frm_MaterialsAdd(string FrmName,string Operating)
        {
            this.FrmName = FrmName;
            this.Operating = Operating;
            InitializeComponent();
        }

        /// <summary>
        /// Raised once per successful add, with the new PartNo. frm_Materials subscribes to reload
        /// its grid.
        /// </summary>
        public delegate void PopEventArgs(string name);   //新增子窗体用    
        public event PopEventArgs EndAddPart;

        private void frm_MaterialsAdd_Load(object sender, EventArgs e)
        {
            try
            {
                AutoScale.BLL.B_WordBank worBankBll = new AutoScale.BLL.B_WordBank();

                SetLanguage();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        private void txtPartNo_Leave(object sender, EventArgs e)
        {
            try
            {
                // Upper-cases the number whenever focus leaves the box, for example on Tab or a
                // click on Save, so "ab-1" becomes "AB-1".
                txtPartNo.Text = txtPartNo.Text.ToUpper();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Trim drops outer spaces before every check, so input of only spaces counts as
                // empty.
                pm.PartNo = txtPartNo.Text.Trim().ToString();
                pm.PartName = txtPartName.Text.Trim().ToString();

                if (string.IsNullOrWhiteSpace(pm.PartNo))
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0027'");
                    string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "物料编号不可为空");
                    MessageBox.Show(strErrMsg); txtPartNo.Focus();
                    return;
                }
                // The format check runs only after the empty check. Its fallback text describes
                // the rule as letters, digits, hyphen and underscore, starting with a letter or
                // digit.
                if (!new Common.Mtd().isRegularWords(pm.PartNo))
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0822'");
                    string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "物料编号只能包含字母、数字、中线和下划线且必须以字母或数字开头");
                    MessageBox.Show(strErrMsg);
                    txtPartNo.SelectAll(); txtPartNo.Focus();
                    return;
                }
                if (string.IsNullOrWhiteSpace(pm.PartName))
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0028'");
                    string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "物料名称不可为空");
                    MessageBox.Show(strErrMsg); txtPartName.Focus();
                    return;
                }
                // Class defaults to "5". The checkbox switches it to "2", the class that
                // frm_Materials refuses to delete.
                pm.PartClass = "5";
                if (cbSmallBag.Checked)
                {
                    pm.PartClass = "2";//小料包                    
                }
                // Unit is fixed to kg and UnitBagWeight to 0. The weight and UsefulLife boxes may
                // be left blank, which stores 0.
                pm.Units = "kg";
                pm.UnitBarcodeWeight = 0;
                pm.UnitBagWeight = 0;
                pm.UsefulLife = 0;
                string strUnitBarcodeWeight = txtUnitBarcodeWeight.Text.Trim();
                if (!string.IsNullOrEmpty(strUnitBarcodeWeight))
                {
                    if (!new Common.Mtd().isFloat(strUnitBarcodeWeight))
                    {
                        DataRow[] drs = dtLang.Select("ControlName='W0023'");
                        string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "单位条码重量必须为数字格式");
                        MessageBox.Show(strErrMsg);
                        txtUnitBarcodeWeight.Focus(); txtUnitBarcodeWeight.SelectAll();
                        return;
                    }
                    // Parsed only after isFloat has accepted the text; for example, "12.5" gives
                    // 12.5.
                    pm.UnitBarcodeWeight = decimal.Parse(strUnitBarcodeWeight);
                }
                else
                {
                    pm.UnitBarcodeWeight = 0;
                }
                string strUsefulLife = txtUsefulLife.Text.Trim();
                if (!string.IsNullOrEmpty(strUsefulLife))
                {
                    if (!new Common.Mtd().isPosNum(strUsefulLife))
                    {
                        DataRow[] drs = dtLang.Select("ControlName='W0025'");
                        string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "质保期必须为数字格式");
                        MessageBox.Show(strErrMsg);
                        txtUsefulLife.Focus(); txtUsefulLife.SelectAll();
                        return;
                    }
                    // Parsed only after isPosNum has accepted the text; for example, "30" gives
                    // 30.
                    pm.UsefulLife = int.Parse(strUsefulLife);
                }
                else
                {
                    pm.UsefulLife = 0;
                }

                AutoScale.BLL.AWS.B_MaterialAndTanks PartsBll = new AutoScale.BLL.AWS.B_MaterialAndTanks();
                // The duplicate check runs last, after every local check has passed, so the
                // business layer is queried only for complete input.
                if (PartsBll.isPartNoExisting(pm))
                {
                    DataRow[] drs = dtLang.Select("ControlName='W0026'");
                    string strErrMsg = (drs.Length > 0 ? drs[0]["ControlText"].ToString() : "该物料编号已存在,无法重复增加!");
                    MessageBox.Show(strErrMsg); txtPartNo.Focus(); txtPartNo.SelectAll();
                    return;
                }
                PartsBll.AddParts(pm);

                // Each log entry pairs a language key with the new value. The class is logged as
                // its display text rather than as the code.
                AutoScale.Model.OperationLog ol = new AutoScale.Model.OperationLog();
                ol.Field = "W0003"; ol.NewValue = pm.PartNo; listOper.Add(ol);
                ol = new AutoScale.Model.OperationLog();
                ol.Field = "W0004"; ol.NewValue = pm.PartName; listOper.Add(ol);
                ol = new AutoScale.Model.OperationLog();
                ol.Field = "W0985";
                DataRow[] drs1 = dtLang.Select("ControlName='W0984'");//当原料类别为小料包
                DataRow[] drsColorant = dtLang.Select("ControlName='W0983'");//当原料类别为色母
                ol.NewValue = (pm.PartClass == "2") ? drs1[0]["ControlText"].ToString() : drsColorant[0]["ControlText"].ToString(); listOper.Add(ol);
                if (!string.IsNullOrWhiteSpace(pm.UnitBarcodeWeight.ToString()))
                {
                    ol = new AutoScale.Model.OperationLog();
                    // Format "0.###" keeps up to three decimals and drops trailing zeros: 12.5
                    // becomes "12.5" and 0 becomes "0".
                    ol.Field = "W0007"; ol.NewValue = pm.UnitBarcodeWeight.ToString("0.###"); listOper.Add(ol);
                }
                if (!string.IsNullOrWhiteSpace(pm.UsefulLife.ToString()))
                    ol = new AutoScale.Model.OperationLog();
                ol.Field = "W0009"; ol.NewValue = pm.UsefulLife.ToString(); listOper.Add(ol);

                // All entries collected in listOper are written in one call after AddParts, so an
                // add that throws leaves no log.
                AddOperationLogs("W0202", "W1229", "W0202", listOper);
                // The event fires before the boxes are cleared, so the opener's reload runs while
                // this dialog is still open.
                if (EndAddPart != null) EndAddPart(pm.PartNo);
                // Only number and name are cleared. The weight and UsefulLife text and the
                // checkbox keep their values for the next entry.
                txtPartNo.Clear(); txtPartName.Clear();
                txtPartNo.Focus();   //新增窗体可以直接输入新资料信息
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }
        #region 窗体设计器生成的代码

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtPartName = new System.Windows.Forms.TextBox();
            this.txtPartNo = new System.Windows.Forms.TextBox();
            this.txtUsefulLife = new System.Windows.Forms.TextBox();
            this.txtUnitBarcodeWeight = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbSmallBag = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 164);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "关闭(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(191, 164);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 18;
            this.btnSave.TabStop = false;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.Location = new System.Drawing.Point(73, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 18);
            this.label1.TabIndex = 14;
            this.label1.Text = "物料名称";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label9.Location = new System.Drawing.Point(73, 23);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(116, 18);
            this.label9.TabIndex = 13;
            this.label9.Text = "物料编号";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPartName
            // 
            this.txtPartName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPartName.Location = new System.Drawing.Point(195, 54);
            this.txtPartName.Name = "txtPartName";
            this.txtPartName.Size = new System.Drawing.Size(197, 21);
            this.txtPartName.TabIndex = 17;
            // 
            // txtPartNo
            // 
            this.txtPartNo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPartNo.Location = new System.Drawing.Point(195, 23);
            this.txtPartNo.Name = "txtPartNo";
            this.txtPartNo.Size = new System.Drawing.Size(197, 21);
            this.txtPartNo.TabIndex = 16;
            this.txtPartNo.Leave += new System.EventHandler(this.txtPartNo_Leave);
            // 
            // txtUsefulLife
            // 
            this.txtUsefulLife.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtUsefulLife.Location = new System.Drawing.Point(195, 117);
            this.txtUsefulLife.Name = "txtUsefulLife";
            this.txtUsefulLife.Size = new System.Drawing.Size(197, 21);
            this.txtUsefulLife.TabIndex = 25;
            // 
            // txtUnitBarcodeWeight
            // 
            this.txtUnitBarcodeWeight.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtUnitBarcodeWeight.Location = new System.Drawing.Point(195, 85);
            this.txtUnitBarcodeWeight.Name = "txtUnitBarcodeWeight";
            this.txtUnitBarcodeWeight.Size = new System.Drawing.Size(197, 21);
            this.txtUnitBarcodeWeight.TabIndex = 24;
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label7.Location = new System.Drawing.Point(39, 117);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(146, 18);
            this.label7.TabIndex = 22;
            this.label7.Text = "质保期(天)";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label4.Location = new System.Drawing.Point(12, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(173, 18);
            this.label4.TabIndex = 23;
            this.label4.Text = "单位条码重量";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbSmallBag
            // 
            this.cbSmallBag.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbSmallBag.AutoSize = true;
            this.cbSmallBag.Location = new System.Drawing.Point(125, 148);
            this.cbSmallBag.Name = "cbSmallBag";
            this.cbSmallBag.Size = new System.Drawing.Size(60, 16);
            this.cbSmallBag.TabIndex = 27;
            this.cbSmallBag.TabStop = false;
            this.cbSmallBag.Text = "小料包";
            this.cbSmallBag.UseVisualStyleBackColor = true;
            this.cbSmallBag.Visible = false;
            // 
            // frm_MaterialsAdd
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 217);
            this.Controls.Add(this.cbSmallBag);
            this.Controls.Add(this.txtUsefulLife);
            this.Controls.Add(this.txtUnitBarcodeWeight);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtPartName);
            this.Controls.Add(this.txtPartNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_MaterialsAdd";
            this.ShowIcon = false;
            this.Text = "新增物料资料";
            this.Load += new System.EventHandler(this.frm_MaterialsAdd_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
