/*
 * Lets the user change bucket quantities in a grid and saves only the rows that were changed.
 * BindStock loads the table from B_BucketStockAdjust into the shared field dt. The Save menu item
 * writes each modified row back, logs its old and new quantity, raises FinishStockAdjust and
 * reloads.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 料桶存量调整：改表格中的存量后存档
    /// </summary>
    public partial class frm_BucketStockAdjust : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        public event ParamEventArgs FinishStockAdjust;

        DataTable dt = new DataTable();

        public frm_BucketStockAdjust()
        {
            InitializeComponent();
        }

        private void frm_BucketStockAdjust_Load(object sender, EventArgs e)
        {
            BindStock();
        }

        private void BindStock()
        {
            try
            {
                B_BucketStockAdjust bs = new B_BucketStockAdjust();
                dgvStock.AutoGenerateColumns = false;
                dt = bs.GetBucketStock();
                dgvStock.DataSource = dt;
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
                this.Validate();
                dgvStock.EndEdit();
                // Ends the current row's edit in the binding layer, so its RowState turns Modified
                // before the loop reads it.
                this.BindingContext[dt].EndCurrentEdit();
                B_BucketStockAdjust bs = new B_BucketStockAdjust();
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Modified) continue;
                    // If a conversion or store call throws, the loop stops: rows already written
                    // stay changed, and no log or event follows.
                    bs.AdjustBucketStock(dr["id"].ToString(), Convert.ToDecimal(dr["Qty2"]));
                    OperationLog log = new OperationLog();
                    // For example, area A, bucket 3 and material M01 give A-3 M01.
                    log.Field = dr["AreaNo"] + "-" + dr["BucketNo"] + " " + dr["MaterialNo"];
                    // The Original version holds the quantity as loaded, so the log shows both the
                    // old and the new value.
                    log.OldValve = dr["Qty2", DataRowVersion.Original].ToString();
                    log.NewValue = dr["Qty2"].ToString();
                    listOper.Add(log);
                }
                if (listOper.Count > 0)
                    AddOperationLogs(this.Text, "W1230", this.Text, listOper);
                if (FinishStockAdjust != null)
                    FinishStockAdjust();
                // Reloading gives fresh rows with no Modified state, so a second save doesn't
                // repeat them.
                BindStock();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvStock_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppresses the exception the grid raises when an entry can't be converted to the
            // column's type.
            e.ThrowException = false;
        }
    }
}
