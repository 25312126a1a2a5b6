/*
 * Adds a quantity to a chosen bucket's stock. The combo box lists the bucket rows from
 * B_BucketStockAdjust, each shown as area, bucket and material, with id as the value. Choosing a
 * bucket shows its Qty2 as the current stock. Saving checks that the quantity is a positive
 * decimal and adds it together with the optional barcode. It then logs the old stock and "+qty",
 * raises FinishStockAdd, reloads the list and reselects the same position.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 物料入库：料桶存量加上入库数量，可同时记下料桶当前的物料条码
    /// </summary>
    public partial class frm_TankStorageAdd : frmTemplates.FrmTemp1
    {
        public delegate void ParamEventArgs();
        /// <summary>
        /// Raised with no arguments after each successful save; it is null when nobody subscribes.
        /// </summary>
        public event ParamEventArgs FinishStockAdd;

        DataTable dtBucket = new DataTable();

        public frm_TankStorageAdd()
        {
            InitializeComponent();
        }

        private void frm_TankStorageAdd_Load(object sender, EventArgs e)
        {
            BindBucket();
        }

        private void BindBucket()
        {
            try
            {
                B_BucketStockAdjust bs = new B_BucketStockAdjust();
                dtBucket = bs.GetBucketStock();
                // A computed DataTable column, e.g. AreaNo 2, BucketNo 5, MaterialNo M01 gives
                // "2-5  M01" with two spaces. Convert turns the numbers into strings so they can
                // be joined.
                dtBucket.Columns.Add("BucketText", typeof(string), "Convert(AreaNo, 'System.String') + '-' + Convert(BucketNo, 'System.String') + '  ' + MaterialNo");
                cmbBucket.DataSource = dtBucket;
                cmbBucket.ValueMember = "id";
                cmbBucket.DisplayMember = "BucketText";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void cmbBucket_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView drv = cmbBucket.SelectedItem as DataRowView;
            // SelectedItem is null when nothing is selected, and the stock box is then cleared.
            txtStock.Text = drv == null ? string.Empty : drv["Qty2"].ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                decimal qty;
                if (cmbBucket.SelectedValue == null) return;
                // Rejects "abc", "0" and "-1", and accepts "12.5".
                if (!decimal.TryParse(txtQty.Text.Trim(), out qty) || qty <= 0)
                {
                    DataRow[] rows = dtLang.Select("ControlName='W0047'");
                    MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "请输入正确格式的重量值");
                    txtQty.Focus();
                    txtQty.SelectAll();
                    return;
                }
                B_BucketStockAdjust bs = new B_BucketStockAdjust();
                bs.AddBucketStock(cmbBucket.SelectedValue.ToString(), qty, txtBarcode.Text.Trim());

                OperationLog log = new OperationLog();
                log.Field = cmbBucket.Text;
                // The old value is the stock text as displayed before this save.
                log.OldValve = txtStock.Text;
                log.NewValue = "+" + qty;
                listOper.Add(log);
                AddOperationLogs(this.Text, "W1229", this.Text, listOper);

                if (FinishStockAdd != null)
                    FinishStockAdd();
                // Rebinding resets the selection, so the position is kept. Restoring by position
                // picks the same bucket only if the reload returns the rows in the same order.
                int index = cmbBucket.SelectedIndex;
                BindBucket();
                cmbBucket.SelectedIndex = index;
                txtQty.Clear();
                txtBarcode.Clear();
                DataRow[] drLang = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
