/*
 * Shows materials of two classes in an editable grid and lets the user add, delete and save them
 * through a right-click menu. bindDGV loads the rows into dtPN and keeps a copy in OlddtPN. Save
 * sends dtPN to the business layer, logs the differences between the two tables, then calls
 * bindDGV again so the copy becomes the new baseline. Adding goes through the frm_MaterialsAdd
 * dialog, whose EndAddPart event triggers the same reload. Load decides whether editing is allowed
 * at all.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.SqlClient;
using AutoScale.DBUtility;
using AutoWeighingSystem.Forms.frmTemplates;

namespace AutoWeighingSystem.Forms
{
    public class frm_Materials : FrmTemp2
    {
        private DataGridView dgvPN;
        private ContextMenuStrip CMS_PN;
        private ToolStripMenuItem tsmAdd;
        private ToolStripMenuItem tsmDelete;
        private ToolStripMenuItem tsmSave;
        private DataGridViewTextBoxColumn id;
        private DataGridViewTextBoxColumn PartNo;
        private DataGridViewTextBoxColumn PartName;
        private DataGridViewTextBoxColumn PartClass;
        private DataGridViewComboBoxColumn Units;
        private DataGridViewTextBoxColumn UnitBagWeight;
        private DataGridViewTextBoxColumn UnitBarcodeWeight;
        private DataGridViewTextBoxColumn BarcodeFormat;
        private DataGridViewTextBoxColumn UsefulLife;
        private DataGridViewTextBoxColumn Notes;
        private DataGridViewTextBoxColumn PartClassName;
        private DataGridViewCheckBoxColumn ValidFlag;
        private DataGridViewTextBoxColumn EditTime;
        /// <summary>
        /// Table bound to dgvPN. Grid edits, deletions and EditTime stamps land here, and Save
        /// sends it as a whole to SaveParts.
        /// </summary>
        DataTable dtPN = new DataTable();
        /// <summary>
        /// Snapshot taken right after binding. Save compares it with dtPN to build the operation
        /// log, and each reload replaces it.
        /// </summary>
        DataTable OlddtPN = new DataTable();  //针对编辑原料时的日志
        AutoScale.BLL.AWS.B_AppConfig config = new AutoScale.BLL.AWS.B_AppConfig();

        public frm_Materials()
        {
            InitializeComponent();
        }

        private void frm_Materials_Load(object sender, EventArgs e)
        {
            try
            {
                // The grid and all three menu items are locked here. The MES check further down
                // hides the menu items again but does not touch ReadOnly, so either condition
                // alone removes add, delete and save.
                if (!Common.Mtd.BasicInfoStoragePC) //如果存储在Server服务器上，则客户机只能查看不能修改
                {
                    dgvPN.ReadOnly = true;
                    tsmAdd.Visible = false;
                    tsmDelete.Visible = false;
                    tsmSave.Visible = false;
                }

                bindDGV();
                SetLanguage();

                if (Common.Mtd.MESExist)
                {
                    tsmAdd.Visible = false;
                    tsmDelete.Visible = false;
                    tsmSave.Visible = false;
                }
                SetDecimalDigit(this);

            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }

        }

        /// <summary>
        /// Reloads everything in order: first the Units lookup list, so the combo column can map
        /// stored codes to display names, then the materials of classes "2" and "5", then the
        /// snapshot, then the class names. Rows whose PartClass is "2" get the text under W0984,
        /// and every other row gets the text under W0983. If a key is missing from dtLang, that
        /// row's PartClassName is left as loaded.
        /// </summary>
        private void bindDGV()
        {
            try
            {
                AutoScale.BLL.B_WordBank worBankBll = new AutoScale.BLL.B_WordBank();

                Units.DisplayMember = "WordName";
                Units.ValueMember = "WordCode";

                Units.DataSource = worBankBll.GetWords("Units", 3, null);


                List<string> conds = new List<string>();
                conds.Add("2");
                conds.Add("5");
                AutoScale.BLL.AWS.B_MaterialAndTanks bll = new AutoScale.BLL.AWS.B_MaterialAndTanks();
                dtPN = bll.GetMaterials(conds);

                dgvPN.AutoGenerateColumns = false;
                dgvPN.DataSource = dtPN;
                // Copy() duplicates both structure and data, so later grid edits to dtPN do not
                // reach the snapshot.
                OlddtPN = ((DataTable)dgvPN.DataSource).Copy();

                DataRow[] drs = dtLang.Select("ControlName='W0984'");//当原料类别为小料包
                DataRow[] drsColorant = dtLang.Select("ControlName='W0983'");//当原料类别为色母
                // Without both columns the loop is skipped, and the class names stay as returned
                // by GetMaterials.
                if (dtPN.Columns.Contains("PartClass") && dtPN.Columns.Contains("PartClassName"))
                {
                    foreach (DataRow dr in dtPN.Rows)
                    {
                        if (dr["PartClass"].ToString() == "2" && drs != null && drs.Length > 0)
                        {
                            dr["PartClassName"] = drs[0]["ControlText"];
                        }
                        else
                        {
                            if (drsColorant != null && drsColorant.Length > 0) dr["PartClassName"] = drsColorant[0]["ControlText"];
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        /// <summary>
        /// The dialog is modal. Each successful add inside it raises EndAddPart, so the grid
        /// reloads and the change flag is updated once per added material while the dialog stays
        /// open.
        /// </summary>
        private void tsmAdd_Click(object sender, EventArgs e)
        {
            frm_MaterialsAdd fm = new frm_MaterialsAdd(this.Text, tsmAdd.Text);
            fm.EndAddPart += delegate (string name)
            {
                bindDGV();   //重载数据
                new AutoScale.BLL.B_Common().UpdateBasicDataChange();
            };
            fm.ShowDialog();
        }

        /// <summary>
        /// A right-click on a cell (not a header, where an index is -1) moves the selection to that
        /// row unless it is already selected. It then makes the clicked cell current and opens the
        /// menu at the cursor. Delete relies on this because it acts on SelectedRows[0].
        /// </summary>
        private void dgvPN_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // 对右键进行处理
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    if (!dgvPN.Rows[e.RowIndex].Selected)
                    {
                        dgvPN.ClearSelection();
                        dgvPN.Rows[e.RowIndex].Selected = true;
                    }

                    // 记录鼠标右键点击的单元格的位置
                    if (dgvPN.SelectedRows.Count == 1)
                    {
                        dgvPN.CurrentCell = dgvPN.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }

                    // 显示菜单 
                    CMS_PN.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }

        /// <summary>
        /// Only the first selected row is handled, since MultiSelect is off. A PartClass of "2" is
        /// refused outright. Otherwise CanBeDelete is asked with the row's PartNo, and only on true
        /// is the row removed from the grid, which marks it deleted in the bound dtPN. This handler
        /// calls no save, so the deletion reaches storage only when Save hands dtPN to SaveParts.
        /// </summary>
        private void tsmDelete_Click(object sender, EventArgs e)
        {
            if (dgvPN.SelectedRows.Count <= 0) return;
            try
            {
                AutoScale.BLL.AWS.B_MaterialAndTanks PartsBll = new AutoScale.BLL.AWS.B_MaterialAndTanks();

                if (dgvPN.SelectedRows[0].Cells["PartClass"].Value.ToString() == "2")
                {
                    DataRow[] dr = dtLang.Select("ControlName='A563'");
                    string str = (dr.Length > 0 ? dr[0]["ControlText"].ToString() : "该原料类别为半成品，无法删除!");
                    MessageBox.Show(str);
                    return;
                }
                if (PartsBll.CanBeDelete(dgvPN.SelectedRows[0].Cells["PartNo"].Value.ToString()))
                {
                    dgvPN.Rows.RemoveAt(dgvPN.SelectedRows[0].Index);
                }
                else
                {
                    DataRow[] dr = dtLang.Select("ControlName='W0017'");
                    string str = (dr.Length > 0 ? dr[0]["ControlText"].ToString() : "该料号已关联配方资料,无法删除!");
                    MessageBox.Show(str);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        private void tsmSave_Click(object sender, EventArgs e)
        {
            try
            {
                AutoScale.BLL.AWS.B_MaterialAndTanks PartsBll = new AutoScale.BLL.AWS.B_MaterialAndTanks();

                // Validate commits the cell still being edited into dtPN. Without it, the last
                // typed value would be missed by SaveParts and by the log.
                this.Validate();
                PartsBll.SaveParts(dtPN, dgvPN);
                // A logging failure is only written to the error log, so the reload and the change
                // flag still run after a successful save.
                try
                {
                    AddtOperationLog(OlddtPN, dtPN, dgvPN, "W0202", "PartNo", null, null);
                }
                catch (Exception ex) { Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Log_System_Error); }
                // Reloading also resets OlddtPN, so the next save logs only changes made after
                // this one.
                bindDGV();   //重载数据
                new AutoScale.BLL.B_Common().UpdateBasicDataChange();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message.ToString()); }
        }

        /// <summary>
        /// Handling this event replaces the grid's default error dialog with a plain message box
        /// showing the exception text.
        /// </summary>
        private void dgvPN_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvPN_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Stamped on every finished edit, even one that leaves the value unchanged.
                // Writing this cell marks the row as modified in dtPN, so SaveParts receives it.
                dgvPN.Rows[e.RowIndex].Cells["EditTime"].Value = DateTime.Now;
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvPN = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Units = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.UnitBagWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitBarcodeWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BarcodeFormat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UsefulLife = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Notes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartClassName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValidFlag = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.EditTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CMS_PN = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPN)).BeginInit();
            this.CMS_PN.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvPN
            // 
            this.dgvPN.AllowUserToAddRows = false;
            this.dgvPN.AllowUserToDeleteRows = false;
            this.dgvPN.AllowUserToResizeRows = false;
            this.dgvPN.BackgroundColor = System.Drawing.Color.White;
            this.dgvPN.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPN.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.PartNo,
            this.PartName,
            this.PartClass,
            this.Units,
            this.UnitBagWeight,
            this.UnitBarcodeWeight,
            this.BarcodeFormat,
            this.UsefulLife,
            this.Notes,
            this.PartClassName,
            this.ValidFlag,
            this.EditTime});
            this.dgvPN.ContextMenuStrip = this.CMS_PN;
            this.dgvPN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPN.Location = new System.Drawing.Point(0, 0);
            this.dgvPN.MultiSelect = false;
            this.dgvPN.Name = "dgvPN";
            this.dgvPN.RowTemplate.Height = 23;
            this.dgvPN.Size = new System.Drawing.Size(1082, 591);
            this.dgvPN.TabIndex = 1;
            this.dgvPN.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPN_CellEndEdit);
            this.dgvPN.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvPN_CellMouseDown);
            this.dgvPN.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvPN_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.Frozen = true;
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // PartNo
            // 
            this.PartNo.DataPropertyName = "PartNo";
            this.PartNo.Frozen = true;
            this.PartNo.HeaderText = "物料编号";
            this.PartNo.Name = "PartNo";
            this.PartNo.ReadOnly = true;
            // 
            // PartName
            // 
            this.PartName.DataPropertyName = "PartName";
            this.PartName.Frozen = true;
            this.PartName.HeaderText = "物料名称";
            this.PartName.Name = "PartName";
            this.PartName.Width = 200;
            // 
            // PartClass
            // 
            this.PartClass.DataPropertyName = "PartClass";
            this.PartClass.Frozen = true;
            this.PartClass.HeaderText = "物料类别";
            this.PartClass.Name = "PartClass";
            this.PartClass.ReadOnly = true;
            this.PartClass.Visible = false;
            this.PartClass.Width = 60;
            // 
            // Units
            // 
            this.Units.DataPropertyName = "Units";
            this.Units.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.Units.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Units.Frozen = true;
            this.Units.HeaderText = "单位";
            this.Units.Name = "Units";
            this.Units.ReadOnly = true;
            this.Units.Width = 80;
            // 
            // UnitBagWeight
            // 
            this.UnitBagWeight.DataPropertyName = "UnitBagWeight";
            dataGridViewCellStyle1.Format = "N1";
            this.UnitBagWeight.DefaultCellStyle = dataGridViewCellStyle1;
            this.UnitBagWeight.HeaderText = "每包重量";
            this.UnitBagWeight.Name = "UnitBagWeight";
            this.UnitBagWeight.Visible = false;
            this.UnitBagWeight.Width = 80;
            // 
            // UnitBarcodeWeight
            // 
            this.UnitBarcodeWeight.DataPropertyName = "UnitBarcodeWeight";
            dataGridViewCellStyle2.Format = "N1";
            this.UnitBarcodeWeight.DefaultCellStyle = dataGridViewCellStyle2;
            this.UnitBarcodeWeight.Frozen = true;
            this.UnitBarcodeWeight.HeaderText = "单位条码重量";
            this.UnitBarcodeWeight.Name = "UnitBarcodeWeight";
            this.UnitBarcodeWeight.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.UnitBarcodeWeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.UnitBarcodeWeight.Width = 170;
            // 
            // BarcodeFormat
            // 
            this.BarcodeFormat.DataPropertyName = "BarcodeFormat";
            this.BarcodeFormat.HeaderText = "条码编号格式";
            this.BarcodeFormat.Name = "BarcodeFormat";
            this.BarcodeFormat.Visible = false;
            // 
            // UsefulLife
            // 
            this.UsefulLife.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.UsefulLife.DataPropertyName = "UsefulLife";
            this.UsefulLife.Frozen = true;
            this.UsefulLife.HeaderText = "质保期(天)";
            this.UsefulLife.Name = "UsefulLife";
            this.UsefulLife.Width = 147;
            // 
            // Notes
            // 
            this.Notes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Notes.DataPropertyName = "Notes";
            this.Notes.HeaderText = "备注";
            this.Notes.Name = "Notes";
            this.Notes.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Notes.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Notes.Visible = false;
            // 
            // PartClassName
            // 
            this.PartClassName.DataPropertyName = "PartClassName";
            this.PartClassName.Frozen = true;
            this.PartClassName.HeaderText = "原料类别";
            this.PartClassName.Name = "PartClassName";
            this.PartClassName.ReadOnly = true;
            this.PartClassName.Width = 200;
            // 
            // ValidFlag
            // 
            this.ValidFlag.DataPropertyName = "ValidFlag";
            this.ValidFlag.HeaderText = "有效";
            this.ValidFlag.Name = "ValidFlag";
            this.ValidFlag.ReadOnly = true;
            this.ValidFlag.Visible = false;
            // 
            // EditTime
            // 
            this.EditTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.EditTime.DataPropertyName = "EditTime";
            this.EditTime.HeaderText = "编辑时间";
            this.EditTime.Name = "EditTime";
            this.EditTime.ReadOnly = true;
            this.EditTime.Width = 130;
            // 
            // CMS_PN
            // 
            this.CMS_PN.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAdd,
            this.tsmDelete,
            this.tsmSave});
            this.CMS_PN.Name = "CMS_PN";
            this.CMS_PN.Size = new System.Drawing.Size(118, 70);
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(117, 22);
            this.tsmAdd.Text = "新增(&A)";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(117, 22);
            this.tsmDelete.Text = "删除(&D)";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // tsmSave
            // 
            this.tsmSave.Name = "tsmSave";
            this.tsmSave.Size = new System.Drawing.Size(117, 22);
            this.tsmSave.Text = "存档(&S)";
            this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
            // 
            // frm_Materials
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1082, 591);
            this.Controls.Add(this.dgvPN);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Materials";
            this.ShowIcon = false;
            this.Text = "物料基本资料";
            this.Load += new System.EventHandler(this.frm_Materials_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPN)).EndInit();
            this.CMS_PN.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
    #endregion
}
