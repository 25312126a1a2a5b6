/*
 * Maintains raw-material barcode records in an editable grid loaded through B_MaterialBarcode.
 * IsUsed, UseTime and CreateTime are read-only in the grid. A copy of the loaded table is kept so
 * that, after saving, AddtOperationLog can record the changes keyed by Barcode. Deleting only
 * marks rows; saving commits edits, writes them, logs them, reloads and shows the localized W0140
 * text, or "执行成功" if that text is missing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 物料条码管理：登记原料条码（条码、物料、重量、有效期），秤上扫码防呆时核对（新增、修改、删除后存档）
    /// </summary>
    public partial class frm_MaterialBarcode : frmTemplates.FrmTemp1
    {
        /// <summary>
        /// dt feeds the grid; olddt holds the as-loaded copy used for logging. Both are replaced on
        /// every reload.
        /// </summary>
        DataTable dt = new DataTable();
        DataTable olddt = new DataTable();

        public frm_MaterialBarcode()
        {
            InitializeComponent();
        }

        private void frm_MaterialBarcode_Load(object sender, EventArgs e)
        {
            BindData();
        }

        private void BindData()
        {
            try
            {
                B_MaterialBarcode bll = new B_MaterialBarcode();
                dgvMaterialBarcode.AutoGenerateColumns = false;
                dt = bll.GetMaterialBarcode();
                dgvMaterialBarcode.DataSource = dt;
                // The snapshot is taken before any user edit, so the change log sees the original
                // values.
                olddt = dt.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            // The placeholder new row is skipped. Delete only marks existing rows, so the database
            // changes only on save.
            if (dgvMaterialBarcode.CurrentRow == null || dgvMaterialBarcode.CurrentRow.IsNewRow) return;
            ((DataRowView)dgvMaterialBarcode.CurrentRow.DataBoundItem).Row.Delete();
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit push the cell being edited into dt; without them, the last
                // typed value would be missed.
                this.Validate();
                dgvMaterialBarcode.EndEdit();
                B_MaterialBarcode bll = new B_MaterialBarcode();
                bll.SaveMaterialBarcode(dt, dgvMaterialBarcode);
                AddtOperationLog(olddt, dt, dgvMaterialBarcode, this.Text, "Barcode", null, null);
                // Reloading refreshes the data and the snapshot, so a second save logs only later
                // edits.
                BindData();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvMaterialBarcode_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Invalid input, such as text typed into Weight, does not raise the grid's default
            // exception.
            e.ThrowException = false;
        }
    }
}
