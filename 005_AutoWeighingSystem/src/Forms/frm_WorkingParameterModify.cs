/*
 * Shows the working parameters of one work order in a grid, lets the user edit the green Speed1,
 * DropDiff, Tolerance and Inch columns, and writes the changed rows back through B_MainForm when
 * Save is chosen from the context menu. bindDgv loads the table and takes a copy as the
 * before-image. The save handler collects modified rows, updates them, logs the differences
 * against that copy, raises AfterModify with the work order number, then rebinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using System.Data;
using AutoScale.Model.AWS;
using Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Model;
using AutoWeighingSystem.Forms.frmTemplates;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_WorkingParameterModify : FrmTemp1
    {
        private B_MainForm bm = new B_MainForm();
        private DataTable dtWorkingParameter = new DataTable();
        /// <summary>
        /// Before-image of the loaded table, handed to AddtOperationLog so the log can compare old
        /// and new values.
        /// </summary>
        private DataTable OldtPara = new DataTable();
        private string wo = string.Empty;
        /// <summary>
        /// Kept so the rebind after a save reloads the same work order source as the constructor
        /// did.
        /// </summary>
        private WinLoadParamter param = null;

        public frm_WorkingParameterModify()
        {
            InitializeComponent();
            this.SetLanguage();
            this.bindDgv(null);
        }

        public frm_WorkingParameterModify(WinLoadParamter param)
        {
            InitializeComponent();
            this.SetLanguage();
            this.param = param;
            this.bindDgv(param);
        }

        //定义委托类型（参数为被修改的工单编号，没有返回值）
        public delegate void ParamEventArgs(string s);

        //定义事件(实现provider类和listener类的连接主要依靠一个事件事件的定义到触发都在provider类里面实现，provider类只负责最简答的事件触发,listener类负责事件的对应响应方法及其实现)
        public event ParamEventArgs AfterModify;

        /// <summary>
        /// Inch stays hidden unless the system blanking way contains 'Y'.
        /// </summary>
        private void frm_WorkingParameterModify_Load(object sender, EventArgs e)
        {
            if (!SystemClass.SystemSetting.BlankingWay.Contains('Y'))
            {
                Inch.Visible = false;
            }
        }

        private void bindDgv(WinLoadParamter param)
        {
            try
            {
                // With no parameter, the work order of the current production notice is used; if
                // that is null, wo keeps its previous value, which starts as an empty string.
                if (param == null)
                {
                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                }
                else
                {
                    wo = param.WorkOrderNo;
                }
                dtWorkingParameter = bm.GetWorkingParameter(wo);
                this.dgvWorkingParameter.AutoGenerateColumns = false;
                this.dgvWorkingParameter.DataSource = dtWorkingParameter;
                // Copied right after loading, so the snapshot matches the freshly bound, unedited
                // rows.
                OldtPara = ((DataTable)dgvWorkingParameter.DataSource).Copy();
                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvWorkingParameter.Rows.Count > 0)
                {
                    // Validating and ending the current edit commits the cell still being typed
                    // in; without this, the last edit would not yet be a modified row and would be
                    // skipped.
                    this.Validate();
                    this.BindingContext[dtWorkingParameter].EndCurrentEdit();
                    var listModel = new List<FormulaEntryModel>();
                    var dv = new DataView(dtWorkingParameter);
                    // Only rows changed since loading are sent, e.g. editing DropDiff on two of
                    // ten rows sends two models.
                    dv.RowStateFilter = DataViewRowState.ModifiedCurrent;
                    // A cell that does not parse, such as a blank Inch, throws here, is caught by
                    // the outer handler, and nothing is saved.
                    foreach (DataRowView drv in dv)
                    {
                        var model = new FormulaEntryModel();
                        model.id = int.Parse(drv["id"].ToString());
                        model.MFormulaGUID = drv["FormulaGUID"].ToString();
                        model.Speed1 = decimal.Parse(drv["Speed1"].ToString());
                        model.DropDiff = decimal.Parse(drv["DropDiff"].ToString());
                        model.Tolerance = decimal.Parse(drv["Tolerance"].ToString());
                        model.Inch = decimal.Parse(drv["Inch"].ToString());
                        model.MaterialNo = drv["MaterialNo"].ToString();
                        model.StepNo = int.Parse(drv["StepNo"].ToString());
                        listModel.Add(model);
                    }
                    bm.UpdateWorkingParameter(listModel);
                    // A logging failure is only written to the error log, so the event and rebind
                    // still run after a successful update.
                    try
                    {
                        AddtOperationLog(OldtPara, dtWorkingParameter, dgvWorkingParameter, "W0163", "WorkOrderNo", null, null);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.事件);
                    }

                    //发送委托
                    if (AfterModify != null)
                        AfterModify(wo);
                    // Reloading resets the row states and refreshes OldtPara, so the next save
                    // compares against the values just stored.
                    bindDgv(param);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvWorkingParameter_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvWorkingParameter_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Matches on the column Name, not the translated header.
                string HeaderText = dgvWorkingParameter.Columns[e.ColumnIndex].Name;

                switch (HeaderText)
                {
                    case "Speed1":
                    case "DropDiff":
                    case "Tolerance":
                        // Cancelling keeps focus in the cell, so these three columns cannot be
                        // left blank.
                        if (string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                            e.Cancel = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
