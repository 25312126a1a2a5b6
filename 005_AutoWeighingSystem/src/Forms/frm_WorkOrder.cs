/*
 * Shows work orders in a grid and offers a right-click menu to create, import, query, delete,
 * re-batch, reorder, view, close and send them to packing. BindWorkOrder is the single loader: it
 * asks B_WorkOrder.GetWorkOrder for rows using the public filter properties and isDefaultLoad,
 * then colours rows by OrderState. Every action that changes data calls BindWorkOrder and then
 * B_MainForm.RefreshWorkOrderList, so this grid and the main form's list stay in step. Row actions
 * read the first selected row's cells by column name. User messages are looked up in dtLang by
 * ControlName, with a built-in Chinese text as fallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;

using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Common;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// Members used here but not declared here (dtLang, listOper, AddOperationLogs,
    /// SetDecimalDigit, SetLanguage, SetAuth) come from the FrmTemp2 base form.
    /// </summary>
    public class frm_WorkOrder : frmTemplates.FrmTemp2
    {
        #region Field

        /// <summary>
        /// Passed unchanged to GetWorkOrder on every rebind.
        /// </summary>
        private string _strProductNo = string.Empty;
        /// <summary>
        /// Nullable, so a caller can leave either date bound unset. Like the other filters, it is
        /// passed through untouched.
        /// </summary>
        private DateTime? _DateF;
        private DateTime? _DateT;

        /// <summary>
        /// True on Load. Set to false once the query dialog raises EndQuery. Only Load sets it back
        /// to true, so after a query, later rebinds (after add, delete and so on) keep using the
        /// query filters.
        /// </summary>
        bool isDefaultLoad = true;
        #endregion

        #region Constructors
        public frm_WorkOrder()
        {
            InitializeComponent();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Public so code outside this form can set the filter before a rebind.
        /// </summary>
        public string strProductNo
        {
            get { return _strProductNo; }
            set { _strProductNo = value; }
        }

        public DateTime? DateF
        {
            get { return _DateF; }
            set { _DateF = value; }
        }

        public DateTime? DateT
        {
            get { return _DateT; }
            set { _DateT = value; }
        }

        /// <summary>
        /// Auto-property that stays null until a caller assigns it. It is passed to GetWorkOrder as
        /// is.
        /// </summary>
        public List<string> ltState { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// isDefaultLoad is reset before binding, so reopening the form starts from the default
        /// list. The packing menu item shows only when Mtd.PackingScaleExist is true.
        /// </summary>
        private void frm_WorkOrder_Load(object sender, EventArgs e)
        {
            isDefaultLoad = true;
            tsmiPacking.Visible = global::Common.Mtd.PackingScaleExist;
            BindWorkOrder();
            SetLanguage();
            SetAuth();
        }

        /// <summary>
        /// Reloads the grid from the business layer and recolours it. If GetWorkOrder throws,
        /// DataSource is not reassigned, so the grid keeps its previous rows and the message is
        /// shown.
        /// </summary>
        private void BindWorkOrder()
        {
            try
            {
                B_WorkOrder bo = new B_WorkOrder();
                // With auto-generation off, only the designer columns appear, each filled through
                // its DataPropertyName.
                dgvWorkOrder.AutoGenerateColumns = false;
                // The production line column is shown only when MachineType is 1. It is hidden for
                // any other machine type.
                if (global::Common.Mtd.MachineType != 1 && dgvWorkOrder.Columns.Contains("LineID"))
                    dgvWorkOrder.Columns["LineID"].Visible = false;
                dgvWorkOrder.DataSource = bo.GetWorkOrder(strProductNo, DateF, DateT, ltState, isDefaultLoad);
                SetDecimalDigit(this);
                // State "2" gets a green foreground and "1" an orange one; any other state keeps
                // the default colour. The OrderState column is hidden, but its cell values are
                // still readable. A null OrderState value makes ToString throw, which the catch
                // turns into a message, leaving the later rows uncoloured.
                for (int i = 0; i < dgvWorkOrder.Rows.Count; i++)
                {
                    //已完工
                    if (dgvWorkOrder.Rows[i].Cells["OrderState"].Value.ToString() == "2")
                    {
                        dgvWorkOrder.Rows[i].DefaultCellStyle.ForeColor = Color.FromArgb(18, 250, 177);
                    }
                    //生产中
                    else if (dgvWorkOrder.Rows[i].Cells["OrderState"].Value.ToString() == "1")
                    {
                        dgvWorkOrder.Rows[i].DefaultCellStyle.ForeColor = Color.FromArgb(230, 146, 4);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //添加行号
        private void dgvWorkOrder_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                // Writes a 1-based number into the row header, so row index 0 shows "1". It runs
                // whenever a row's state changes, so headers are refreshed as rows are added or
                // selected.
                e.Row.HeaderCell.Value = (e.Row.Index + 1).ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Event
        //鼠标右击显示工具栏
        private void dgvWorkOrder_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // On a right click, the row under the cursor is selected first, so menu actions that
            // read SelectedRows[0] work on the clicked row.
            if (e.Button == MouseButtons.Right)//判断点下的是不是右键 
            {
                //判断点在单元格中,而不是在表格的无内容区 
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    // An already selected row is left alone. Otherwise the selection is replaced
                    // by the clicked row.
                    if (!dgvWorkOrder.Rows[e.RowIndex].Selected)
                    {
                        dgvWorkOrder.ClearSelection();
                        dgvWorkOrder.Rows[e.RowIndex].Selected = true;
                    }

                    // MultiSelect is off, so there is normally one selected row. Moving
                    // CurrentCell keeps the focus cell on the clicked cell.
                    if (dgvWorkOrder.SelectedRows.Count == 1)
                    {
                        dgvWorkOrder.CurrentCell = dgvWorkOrder.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }

                    // MousePosition is in screen coordinates, which is what ContextMenuStrip.Show
                    // expects here.
                    cms_WorkOrder.Show(MousePosition.X, MousePosition.Y);

                }
            }
        }

        //新建工单
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                frm_WorkOrderAdd frm = new frm_WorkOrderAdd();
                // After the add dialog finishes, both this grid and the main form's list are
                // refreshed.
                frm.EndAddWorkOrder += delegate ()
                {
                    BindWorkOrder();
                    B_MainForm.RefreshWorkOrderList();
                };
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //导入完工工单
        private void tsmiImport_Click(object sender, EventArgs e)
        {
            try
            {
                // Only .csv files are offered. The start folder comes from the
                // WorkOrderCompletionPath app setting. If that key is missing, AppSettings returns
                // null and ToString throws, which lands in the catch.
                OpenFileDialog op = new OpenFileDialog();
                op.Filter = "(*.csv)|*.csv";
                op.InitialDirectory = ConfigurationManager.AppSettings["WorkOrderCompletionPath"].ToString();
                op.Multiselect = false;

                if (op.ShowDialog() == DialogResult.OK)
                {
                    string filePath = op.FileName;
                    System.Data.DataTable dtWorkOrder = new CSVFileHelper().OpenCSV(filePath);
                    B_WorkOrder bo = new B_WorkOrder();
                    // The returned count is shown before the localized text, e.g. 5 gives "5 "
                    // followed by the text.
                    int count = bo.ImportWorkOrder(dtWorkOrder);

                    // The same pattern appears in every handler: the first dtLang row whose
                    // ControlName matches supplies the text, otherwise the Chinese literal is
                    // used.
                    System.Data.DataRow[] rows = dtLang.Select("ControlName='W0178'");
                    string str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "条记录导入成功";
                    MessageBox.Show(count + " " + str);
                    BindWorkOrder();
                    B_MainForm.RefreshWorkOrderList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //查询工单
        private void tsmiQuery_Click(object sender, EventArgs e)
        {
            try
            {
                frm_WorkOrderQuery frm = new frm_WorkOrderQuery();
                frm.Owner = this;
                // Receiving EndQuery turns off the default load before rebinding, so the grid now
                // uses the query's filters.
                frm.EndQuery += new frm_WorkOrderQuery.ParamEventArgs(() =>
                {
                    isDefaultLoad = false;
                    BindWorkOrder();
                });
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //删除工单
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // Does nothing when no row is selected. The order number is read before the
            // confirmation dialog.
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                string strWorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();

                System.Data.DataRow[] rows = dtLang.Select("ControlName='W0113'");
                string str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "确认删除该工单?";
                // Any answer other than No goes ahead. With a Yes/No box, this means Yes.
                if (MessageBox.Show(str, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
                {
                    try
                    {
                        B_WorkOrder bo = new B_WorkOrder();
                        // The business layer decides whether deletion is allowed. If it refuses, a
                        // message is shown and nothing is deleted or logged.
                        if (!bo.CanBeDeleteWorkOrder(strWorkOrderNo))
                        {
                            rows = dtLang.Select("ControlName='W0114'");
                            string str1 = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "工单已生产,不可删除";
                            MessageBox.Show(str1);
                            return;
                        }
                        bo.DeleteWorkOrder(strWorkOrderNo);
                        //写操作日志
                        OperationLog operationLog = new OperationLog();
                        operationLog.Field = "W0084";
                        operationLog.NewValue = strWorkOrderNo;
                        listOper.Add(operationLog);
                        AddOperationLogs("W0098", "W1230", "W0098", listOper);
                        BindWorkOrder();
                        B_MainForm.RefreshWorkOrderList();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

            }
        }

        //修改生产批次
        private void tsmiModifyBatch_Click(object sender, EventArgs e)
        {
            // Builds the model from the selected row. id and the three batch counts are parsed as
            // integers from cell text, and this parsing runs before the try block.
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                WorkOrderModel wom = new WorkOrderModel();
                wom.id = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["id"].Value.ToString());
                wom.WorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                wom.ProductNo = dgvWorkOrder.SelectedRows[0].Cells["ProductNo"].Value.ToString();
                wom.OrderBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["OrderBatchNum"].Value.ToString());
                wom.TargetBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["TargetBatchNum"].Value.ToString());
                wom.FinishBatchNum = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["FinishBatchNum"].Value.ToString());

                try
                {
                    //工单状态为已完工时,不可修改生产批次
                    B_WorkOrder bo = new B_WorkOrder();
                    // Dialog opens only when the returned state is below 3. For example, 2 opens
                    // the dialog and 3 shows the completed-order message.
                    int state = bo.CanBeModifyTargetBatchNum(wom);
                    if (state < 3)
                    {
                        frm_WorkOrderModBatch frm = new frm_WorkOrderModBatch(wom);
                        // Relays the dialog's ChangeTargetBatch to this form's own subscribers.
                        // Nothing is raised when no subscriber is attached.
                        frm.ChangeTargetBatch += delegate (WorkOrderModel w)
                        {
                            if (ChangeTargetBatch != null)
                                ChangeTargetBatch(w);
                        };
                        // A finished edit refreshes both lists.
                        frm.EndModifyWorkOrder += delegate ()
                        {
                            BindWorkOrder();
                            B_MainForm.RefreshWorkOrderList();
                        };
                        frm.ShowDialog();
                    }
                    else
                    {
                        System.Data.DataRow[] rows = dtLang.Select("ControlName='W0115'");
                        string str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "工单已完工,无法修改目标批次";
                        MessageBox.Show(str);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }

        //派工顺序
        private void tsmiSort_Click(object sender, EventArgs e)
        {
            // Needs no selection. It opens the reorder dialog and refreshes both lists when that
            // dialog reports completion.
            frm_WorkOrderModSort frm = new frm_WorkOrderModSort();
            frm.EndModifyWorkOrderSort += delegate ()
            {
                BindWorkOrder();
                B_MainForm.RefreshWorkOrderList();
            };
            frm.ShowDialog();
        }

        //查看配方及参数
        private void tsmiFormulaAndPara_Click(object sender, EventArgs e)
        {
            // Opens a read-only formula viewer for the selected order number.
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                string strWorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();

                try
                {
                    frm_WorkOrderFormula frm = new frm_WorkOrderFormula(strWorkOrderNo);
                    frm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        //工单结案
        private void tsmiEnd_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                try
                {
                    System.Data.DataRow[] rows;
                    string str;
                    string strWorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();

                    //检查执行的工单号是否是当前生产的工单
                    bool flag1 = true;

                    // With MachineType 1, the order is compared with both current production
                    // notifications, A and B. Otherwise it is compared with the single current
                    // notification. A match blocks closing.
                    if (Common.Mtd.MachineType == 1)
                    {
                        if (strWorkOrderNo == AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotifyA.WorkOrderNo
                            || strWorkOrderNo == AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotifyB.WorkOrderNo)
                            flag1 = false;
                    }
                    else
                    {
                        if (strWorkOrderNo == AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo)
                            flag1 = false;
                    }
                    B_WorkOrder bo = new B_WorkOrder();
                    // Closing is refused when the business layer rejects it or when the order is
                    // currently in production. In either case a message is shown and nothing is
                    // asked or logged.
                    if (!bo.CanBeEndWorkOrder(strWorkOrderNo) || !flag1)
                    {
                        rows = dtLang.Select("ControlName='W0116'");
                        str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "工单当前状态不可结案";
                        MessageBox.Show(str);
                        return;
                    }

                    rows = dtLang.Select("ControlName='W0612'");
                    // The template is filled with the menu item's own text. For example, "确认{0}?"
                    // with "工单结案" gives "确认工单结案?".
                    str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "确认{0}?";
                    str = string.Format(str, tsmiEnd.Text);
                    if (MessageBox.Show(str, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
                    {
                        // Only after confirmation is the order closed, logged with its number, and
                        // both lists refreshed.
                        bo.EndWorkOrder(strWorkOrderNo);
                        //写操作日志
                        OperationLog operationLog = new OperationLog();
                        operationLog.Field = "W0084";
                        operationLog.NewValue = strWorkOrderNo;
                        listOper.Add(operationLog);
                        AddOperationLogs("W0098", "W0112", "W0098", listOper);
                        BindWorkOrder();
                        B_MainForm.RefreshWorkOrderList();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        #region 包装称重之派工
        private void tsmiPacking_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                try
                {
                    WorkOrderModel wm = new WorkOrderModel();
                    wm.WorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();
                    // Only WorkOrderNo and OrderState are filled in the model passed to
                    // StartPacking.
                    wm.OrderState = int.Parse(dgvWorkOrder.SelectedRows[0].Cells["OrderState"].Value.ToString());
                    // States 0 and 1 are refused. State 2 or higher passes, e.g. 2, which the grid
                    // colours green.
                    if (wm.OrderState <= 1)
                    {
                        System.Data.DataRow[] rows = dtLang.Select("ControlName='W0419'");
                        string str = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "未生产的工单不可派工至包装秤";
                        MessageBox.Show(str);
                        return;
                    }
                    // Raised only when a subscriber is attached. This form does nothing else with
                    // the order.
                    if (StartPacking != null)
                        StartPacking(wm);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion


        #region 查看配方工艺

        /// <summary>
        /// 查看配方工艺
        /// </summary>
        private void tsmiFormulaProcess_Click(object sender, EventArgs e)
        {
            if (dgvWorkOrder.SelectedRows.Count > 0)
            {
                // Read outside the try block. Only the opening of the viewer is guarded.
                string strWorkOrderNo = dgvWorkOrder.SelectedRows[0].Cells["WorkOrderNo"].Value.ToString();

                try
                {
                    frm_WorkOrderProcess frm = new frm_WorkOrderProcess(strWorkOrderNo);
                    frm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion
        #endregion

        #region Event
        /// <summary>
        /// Signature shared by ChangeTargetBatch and StartPacking; both pass a WorkOrderModel to
        /// outside subscribers.
        /// </summary>
        public delegate void PopEventArgs2(WorkOrderModel wom);
        public event PopEventArgs2 ChangeTargetBatch;
        public event PopEventArgs2 StartPacking;
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container, which holds the context menu, and then defers
        /// to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each column's Name is the key the handlers use in Cells[...], and each
        /// DataPropertyName must match a field returned by GetWorkOrder. The grid is read-only,
        /// allows no user row add, delete or resize, and is single-select.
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
            this.dgvWorkOrder = new System.Windows.Forms.DataGridView();
            this.cms_WorkOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifyBatch = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFormulaAndPara = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPacking = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFormulaProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WorkOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LineID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TargetBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RejectsWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrder)).BeginInit();
            this.cms_WorkOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvWorkOrder
            // 
            this.dgvWorkOrder.AllowUserToAddRows = false;
            this.dgvWorkOrder.AllowUserToDeleteRows = false;
            this.dgvWorkOrder.AllowUserToResizeRows = false;
            this.dgvWorkOrder.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvWorkOrder.BackgroundColor = System.Drawing.Color.White;
            this.dgvWorkOrder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWorkOrder.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.WorkOrderNo,
            this.FormDate,
            this.LineID,
            this.ProductNo,
            this.OrderBatchNum,
            this.TargetBatchNum,
            this.OrderWeight,
            this.FinishBatchNum,
            this.FinishWeight,
            this.RejectsWeight,
            this.StartTime,
            this.FinishTime,
            this.OrderState,
            this.CreateTime,
            this.UpdateTime});
            this.dgvWorkOrder.ContextMenuStrip = this.cms_WorkOrder;
            this.dgvWorkOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWorkOrder.Location = new System.Drawing.Point(0, 0);
            this.dgvWorkOrder.MultiSelect = false;
            this.dgvWorkOrder.Name = "dgvWorkOrder";
            this.dgvWorkOrder.ReadOnly = true;
            this.dgvWorkOrder.RowHeadersWidth = 65;
            this.dgvWorkOrder.RowTemplate.Height = 23;
            this.dgvWorkOrder.Size = new System.Drawing.Size(1008, 649);
            this.dgvWorkOrder.TabIndex = 1;
            this.dgvWorkOrder.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvWorkOrder_CellMouseDown);
            this.dgvWorkOrder.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dgvWorkOrder_RowStateChanged);
            // 
            // cms_WorkOrder
            // 
            this.cms_WorkOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiImport,
            this.tsmiQuery,
            this.tsmiDelete,
            this.tsmiModifyBatch,
            this.tsmiSort,
            this.tsmiFormulaAndPara,
            this.tsmiEnd,
            this.tsmiPacking,
            this.tsmiFormulaProcess});
            this.cms_WorkOrder.Name = "cms_WorkOrder";
            this.cms_WorkOrder.Size = new System.Drawing.Size(161, 224);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(160, 22);
            this.tsmiAdd.Text = "新建工单";
            this.tsmiAdd.Click += new System.EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiImport
            // 
            this.tsmiImport.Name = "tsmiImport";
            this.tsmiImport.Size = new System.Drawing.Size(160, 22);
            this.tsmiImport.Text = "导入";
            this.tsmiImport.Click += new System.EventHandler(this.tsmiImport_Click);
            // 
            // tsmiQuery
            // 
            this.tsmiQuery.Name = "tsmiQuery";
            this.tsmiQuery.Size = new System.Drawing.Size(160, 22);
            this.tsmiQuery.Text = "查询工单";
            this.tsmiQuery.Click += new System.EventHandler(this.tsmiQuery_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(160, 22);
            this.tsmiDelete.Text = "删除工单";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiModifyBatch
            // 
            this.tsmiModifyBatch.Name = "tsmiModifyBatch";
            this.tsmiModifyBatch.Size = new System.Drawing.Size(160, 22);
            this.tsmiModifyBatch.Text = "修改生产批次";
            this.tsmiModifyBatch.Click += new System.EventHandler(this.tsmiModifyBatch_Click);
            // 
            // tsmiSort
            // 
            this.tsmiSort.Name = "tsmiSort";
            this.tsmiSort.Size = new System.Drawing.Size(160, 22);
            this.tsmiSort.Text = "派工顺序调整";
            this.tsmiSort.Click += new System.EventHandler(this.tsmiSort_Click);
            // 
            // tsmiFormulaAndPara
            // 
            this.tsmiFormulaAndPara.Name = "tsmiFormulaAndPara";
            this.tsmiFormulaAndPara.Size = new System.Drawing.Size(160, 22);
            this.tsmiFormulaAndPara.Tag = "FD";
            this.tsmiFormulaAndPara.Text = "查看配方及参数";
            this.tsmiFormulaAndPara.Click += new System.EventHandler(this.tsmiFormulaAndPara_Click);
            // 
            // tsmiEnd
            // 
            this.tsmiEnd.Name = "tsmiEnd";
            this.tsmiEnd.Size = new System.Drawing.Size(160, 22);
            this.tsmiEnd.Text = "工单结案";
            this.tsmiEnd.Click += new System.EventHandler(this.tsmiEnd_Click);
            // 
            // tsmiPacking
            // 
            this.tsmiPacking.Name = "tsmiPacking";
            this.tsmiPacking.ShowShortcutKeys = false;
            this.tsmiPacking.Size = new System.Drawing.Size(160, 22);
            this.tsmiPacking.Text = "包装称重";
            this.tsmiPacking.Click += new System.EventHandler(this.tsmiPacking_Click);
            // 
            // tsmiFormulaProcess
            // 
            this.tsmiFormulaProcess.Name = "tsmiFormulaProcess";
            this.tsmiFormulaProcess.Size = new System.Drawing.Size(160, 22);
            this.tsmiFormulaProcess.Tag = "FD";
            this.tsmiFormulaProcess.Text = "查看配方工艺";
            this.tsmiFormulaProcess.Click += new System.EventHandler(this.tsmiFormulaProcess_Click);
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
            // WorkOrderNo
            // 
            this.WorkOrderNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.WorkOrderNo.DataPropertyName = "WorkOrderNo";
            this.WorkOrderNo.HeaderText = "工单号";
            this.WorkOrderNo.MinimumWidth = 61;
            this.WorkOrderNo.Name = "WorkOrderNo";
            this.WorkOrderNo.ReadOnly = true;
            this.WorkOrderNo.Width = 66;
            // 
            // FormDate
            // 
            this.FormDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FormDate.DataPropertyName = "FormDate";
            dataGridViewCellStyle1.Format = "yyyy-MM-dd";
            this.FormDate.DefaultCellStyle = dataGridViewCellStyle1;
            this.FormDate.HeaderText = "单据日期";
            this.FormDate.MinimumWidth = 61;
            this.FormDate.Name = "FormDate";
            this.FormDate.ReadOnly = true;
            this.FormDate.Width = 78;
            // 
            // LineID
            // 
            this.LineID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LineID.DataPropertyName = "LineID";
            this.LineID.FillWeight = 90F;
            this.LineID.HeaderText = "产线";
            this.LineID.Name = "LineID";
            this.LineID.ReadOnly = true;
            // 
            // ProductNo
            // 
            this.ProductNo.DataPropertyName = "ProductNo";
            this.ProductNo.FillWeight = 80F;
            this.ProductNo.HeaderText = "产品编号";
            this.ProductNo.Name = "ProductNo";
            this.ProductNo.ReadOnly = true;
            this.ProductNo.Width = 78;
            // 
            // OrderBatchNum
            // 
            this.OrderBatchNum.DataPropertyName = "OrderBatchNum";
            this.OrderBatchNum.FillWeight = 70F;
            this.OrderBatchNum.HeaderText = "工单批次";
            this.OrderBatchNum.Name = "OrderBatchNum";
            this.OrderBatchNum.ReadOnly = true;
            this.OrderBatchNum.Visible = false;
            this.OrderBatchNum.Width = 78;
            // 
            // TargetBatchNum
            // 
            this.TargetBatchNum.DataPropertyName = "TargetBatchNum";
            this.TargetBatchNum.FillWeight = 70F;
            this.TargetBatchNum.HeaderText = "工单批次";
            this.TargetBatchNum.Name = "TargetBatchNum";
            this.TargetBatchNum.ReadOnly = true;
            this.TargetBatchNum.Width = 78;
            // 
            // OrderWeight
            // 
            this.OrderWeight.DataPropertyName = "OrderWeight";
            this.OrderWeight.FillWeight = 80F;
            this.OrderWeight.HeaderText = "派工重量";
            this.OrderWeight.Name = "OrderWeight";
            this.OrderWeight.ReadOnly = true;
            this.OrderWeight.Width = 78;
            // 
            // FinishBatchNum
            // 
            this.FinishBatchNum.DataPropertyName = "FinishBatchNum";
            this.FinishBatchNum.FillWeight = 70F;
            this.FinishBatchNum.HeaderText = "完工批次";
            this.FinishBatchNum.Name = "FinishBatchNum";
            this.FinishBatchNum.ReadOnly = true;
            this.FinishBatchNum.Width = 78;
            // 
            // FinishWeight
            // 
            this.FinishWeight.DataPropertyName = "FinishWeight";
            this.FinishWeight.FillWeight = 80F;
            this.FinishWeight.HeaderText = "完工重量";
            this.FinishWeight.Name = "FinishWeight";
            this.FinishWeight.ReadOnly = true;
            this.FinishWeight.Width = 78;
            // 
            // RejectsWeight
            // 
            this.RejectsWeight.DataPropertyName = "RejectsWeight";
            dataGridViewCellStyle2.Format = "0.0";
            this.RejectsWeight.DefaultCellStyle = dataGridViewCellStyle2;
            this.RejectsWeight.FillWeight = 80F;
            this.RejectsWeight.HeaderText = "不良品重量";
            this.RejectsWeight.Name = "RejectsWeight";
            this.RejectsWeight.ReadOnly = true;
            this.RejectsWeight.Width = 90;
            // 
            // StartTime
            // 
            this.StartTime.DataPropertyName = "StartTime";
            dataGridViewCellStyle3.Format = "yyyy-MM-dd HH:mm";
            this.StartTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.StartTime.FillWeight = 90F;
            this.StartTime.HeaderText = "开工时间";
            this.StartTime.Name = "StartTime";
            this.StartTime.ReadOnly = true;
            this.StartTime.Width = 78;
            // 
            // FinishTime
            // 
            this.FinishTime.DataPropertyName = "FinishTime";
            dataGridViewCellStyle4.Format = "yyyy-MM-dd HH:mm";
            this.FinishTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.FinishTime.FillWeight = 90F;
            this.FinishTime.HeaderText = "完工时间";
            this.FinishTime.Name = "FinishTime";
            this.FinishTime.ReadOnly = true;
            this.FinishTime.Width = 78;
            // 
            // OrderState
            // 
            this.OrderState.DataPropertyName = "OrderState";
            this.OrderState.FillWeight = 90F;
            this.OrderState.HeaderText = "工单状态";
            this.OrderState.Name = "OrderState";
            this.OrderState.ReadOnly = true;
            this.OrderState.Visible = false;
            this.OrderState.Width = 78;
            // 
            // CreateTime
            // 
            this.CreateTime.DataPropertyName = "CreateTime";
            dataGridViewCellStyle5.Format = "yyyy-MM-dd HH:mm";
            this.CreateTime.DefaultCellStyle = dataGridViewCellStyle5;
            this.CreateTime.FillWeight = 90F;
            this.CreateTime.HeaderText = "创建时间";
            this.CreateTime.MinimumWidth = 61;
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            this.CreateTime.Width = 78;
            // 
            // UpdateTime
            // 
            this.UpdateTime.DataPropertyName = "UpdateTime";
            dataGridViewCellStyle6.Format = "yyyy-MM-dd HH:mm";
            this.UpdateTime.DefaultCellStyle = dataGridViewCellStyle6;
            this.UpdateTime.FillWeight = 90F;
            this.UpdateTime.HeaderText = "修改时间";
            this.UpdateTime.MinimumWidth = 61;
            this.UpdateTime.Name = "UpdateTime";
            this.UpdateTime.ReadOnly = true;
            this.UpdateTime.Width = 78;
            // 
            // frm_WorkOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 649);
            this.Controls.Add(this.dgvWorkOrder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_WorkOrder";
            this.ShowIcon = false;
            this.Text = "工单管理";
            this.Load += new System.EventHandler(this.frm_WorkOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrder)).EndInit();
            this.cms_WorkOrder.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Bound in BindWorkOrder and read by every row action through SelectedRows[0].
        /// </summary>
        private System.Windows.Forms.DataGridView dgvWorkOrder;
        /// <summary>
        /// Also set as the grid's ContextMenuStrip. The right-click handler shows it at the cursor
        /// position.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cms_WorkOrder;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiImport;
        private System.Windows.Forms.ToolStripMenuItem tsmiQuery;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiModifyBatch;
        private System.Windows.Forms.ToolStripMenuItem tsmiSort;
        private System.Windows.Forms.ToolStripMenuItem tsmiFormulaAndPara;
        /// <summary>
        /// Its Text is inserted into the close confirmation message.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tsmiEnd;
        /// <summary>
        /// Visible only when a packing scale exists, as decided in Load.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tsmiPacking;
        private System.Windows.Forms.ToolStripMenuItem tsmiFormulaProcess;
        /// <summary>
        /// Hidden, but its value is parsed into WorkOrderModel.id when modifying batches.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkOrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormDate;
        /// <summary>
        /// Hidden by BindWorkOrder unless MachineType is 1.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn LineID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductNo;
        /// <summary>
        /// Hidden, but still read when building the model for the batch dialog.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn TargetBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn RejectsWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishTime;
        /// <summary>
        /// Hidden, but its values drive row colouring and the packing state check.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderState;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdateTime;

        #endregion
    }
}
