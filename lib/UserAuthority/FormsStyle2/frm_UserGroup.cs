/*
 * Edits the user-group table in a grid bound to the DataTable from B_Api.GetGroups; rows are
 * added, changed or deleted in place, and the context menu writes the whole table back through
 * SaveGroups and then reloads it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户组信息维护:表格中增删改,右键存档
    /// </summary>
    public partial class frm_UserGroup : Form
    {
        DataTable dt = new DataTable();

        public frm_UserGroup()
        {
            InitializeComponent();
        }

        private void frm_UserGroup_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                dt = new B_Api().GetGroups();
                dgv.DataSource = dt;
                dgv.Columns["GroupID"].Visible = false;
                dgv.Columns["GroupName"].HeaderText = "用户组";
                dgv.Columns["Remark"].HeaderText = "备注";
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
                // Validate pushes the cell still being edited into dt, so that edit is part of
                // what is saved.
                this.Validate();
                new B_Api().SaveGroups(dt);
                LoadData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the message of a value the grid could not store, such as one of the wrong type, in
        /// place of the grid's default error dialog.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
    }
}
