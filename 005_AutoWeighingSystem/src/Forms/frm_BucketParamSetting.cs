/*
 * Loads bucket parameters from B_Config into a grid bound to dtPara and saves the edited table
 * back through a context-menu item, then reloads it. The Inch column is hidden unless
 * SystemSetting.BlankingWay contains 'Y'. While a cell is edited, keystrokes are filtered so that
 * only digits, one decimal point and at most four fractional digits can be typed. Errors are shown
 * in a message box and logged.
 */
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Common;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_BucketParamSetting : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// Holds the grid's data source; saving passes this same table to B_Config, so it must stay
        /// the table the grid is bound to.
        /// </summary>
        private DataTable dtPara = new DataTable();
        public frm_BucketParamSetting()
        {
            InitializeComponent();
        }

        private void frm_BucketParamSetting_Load(object sender, EventArgs e)
        {
            try
            {
                // Inch stays visible only when BlankingWay contains 'Y'.
                if (!SystemSetting.BlankingWay.Contains('Y')) 
                {
                    Inch.Visible = false;
                }

                BindDefaultParameter();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NORMAL);
            }
        }

        /// <summary>
        /// 绑定默认参数
        /// </summary>
        private void BindDefaultParameter()
        {
            try
            {
                B_Config b_Config = new B_Config();
                dtPara = b_Config.GetBucketParameter();
                // Turning off auto-generation means only the designer columns are shown, each
                // matched to a table column by its DataPropertyName.
                dgvPara.AutoGenerateColumns = false;
                dgvPara.DataSource = dtPara;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NORMAL);
            }
        }



        /// <summary>
        /// 缺省值存档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell being edited, so its value reaches dtPara before the
                // save.
                Validate();
                B_Config b_Config = new B_Config();
                b_Config.SaveDefaultParameter(dtPara, dgvPara);
                // Reloads the table after saving, so the grid shows the stored values.
                BindDefaultParameter();
                // Looks up the localized success text in dtLang, falling back to a fixed message
                // when no row matches.
                DataRow[] drs = dtLang.Select("ControlName='W0140'");
                var msg = drs.Length > 0 ? drs[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(msg);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NORMAL);
            }
        }

        /// <summary>
        /// Raised when a cell value cannot be stored in its bound column; the error is logged and
        /// shown.
        /// </summary>
        private void dgvScrewUse_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.GetIns().WriteErrorLog(e.Exception, Log.LogType.NORMAL);
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvScrewUse_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                e.CellStyle.BackColor = Color.Aquamarine;
                TextBox tb = (TextBox)((DataGridView)sender).CurrentCell.DataGridView.EditingControl;
                // Hooks the key filter to the TextBox that edits the current cell.
                tb.KeyPress += new KeyPressEventHandler(cotrol_KeyPress);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NORMAL);
            }
        }

        private void cotrol_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Printable characters outside '0'–'9' are rejected, except a '.' when the text
                // has none yet; control characters below 32, such as backspace, pass through.
                if ((e.KeyChar < 48 || e.KeyChar > 57) && e.KeyChar > 31)
                {
                    if (e.KeyChar == 46)
                    {
                        if (((DataGridViewTextBoxEditingControl)sender).Text.Trim().IndexOf('.') > -1)
                            e.Handled = true;
                    }
                    else
                        e.Handled = true;
                }
                else
                {
                    if (e.KeyChar <= 31)
                    {
                        e.Handled = false;
                    }
                    else if (((DataGridViewTextBoxEditingControl)sender).Text.Trim().IndexOf('.') > -1)
                    {
                        // Counts the digits after the point: for "1.2345", typing '6' is rejected,
                        // while for "1.234", typing '5' is allowed.
                        if (((DataGridViewTextBoxEditingControl)sender).Text.Trim().Substring(((DataGridViewTextBoxEditingControl)sender).Text.Trim().IndexOf('.') + 1).Length >= 4)
                            e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NORMAL);
            }
        }
    }
}
