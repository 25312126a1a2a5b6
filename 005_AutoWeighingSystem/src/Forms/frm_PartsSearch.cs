/*
 * Lists materials whose class is in the given class list, lets the user filter them and hands back
 * the chosen part number through FinishSearch. The grid is bound to dtParts.DefaultView, so the
 * search box filters rows by setting RowFilter on that same view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.Forms
{
    /// <summary>
    /// 选取物料：按编号或名称筛选类别在 partClasses 中的物料，双击或确定后以 FinishSearch 交回物料编号
    /// </summary>
    public partial class frm_PartsSearch : frmTemplates.FrmTemp1
    {
        public delegate void PopEventArgs(string s);
        public event PopEventArgs FinishSearch;

        List<string> partClasses;
        string sid = string.Empty;
        string groupID = string.Empty;
        DataTable dtParts = new DataTable();

        public frm_PartsSearch(List<string> _partClasses, string _sid, string _groupID)
        {
            partClasses = _partClasses;
            sid = _sid;
            groupID = _groupID;
            InitializeComponent();
        }

        private void frm_PartsSearch_Load(object sender, EventArgs e)
        {
            try
            {
                B_MaterialAndTanks bl = new B_MaterialAndTanks();
                dtParts = bl.GetMaterials(partClasses);
                dgvParts.AutoGenerateColumns = false;
                dgvParts.DataSource = dtParts.DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // The text is escaped for a DataView LIKE expression: a quote is doubled, and [, % and
            // * are bracketed so they match literally, so 50% becomes 50[%]. '[' is replaced first
            // so the brackets added later are not escaped again.
            string s = txtSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
            // Empty text clears the filter; otherwise a row stays when its number or name contains
            // the text.
            dtParts.DefaultView.RowFilter = s == string.Empty ? string.Empty : string.Format("PartNo LIKE '%{0}%' OR PartName LIKE '%{0}%'", s);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // With no selected row nothing happens and the form stays open.
            if (dgvParts.SelectedRows.Count <= 0) return;
            try
            {
                if (FinishSearch != null)
                    FinishSearch(dgvParts.SelectedRows[0].Cells["PartNo"].Value.ToString());
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvParts_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The header row has RowIndex -1, so double-clicking a header picks nothing.
            if (e.RowIndex >= 0) btnSave_Click(sender, e);
        }
    }
}
