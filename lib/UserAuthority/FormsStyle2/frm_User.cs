/*
 * Grid editor for the user table. Rows are edited in place in the bound DataTable, and the
 * context-menu save sends that table to B_Api.SaveUsers and then reloads it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户信息维护:表格中增删改,右键存档
    /// </summary>
    public partial class frm_User : Form
    {
        /// <summary>
        /// Holds the table the grid is bound to, so grid edits land in it; LoadData replaces it.
        /// </summary>
        DataTable dt = new DataTable();

        public frm_User()
        {
            InitializeComponent();
        }

        private void frm_User_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                dt = new B_Api().GetUsers();
                dgv.DataSource = dt;
                // Throws if GetUsers returns no column with these names, and the catch shows the
                // message.
                dgv.Columns["UserID"].Visible = false;
                dgv.Columns["UserName"].HeaderText = "用户名";
                dgv.Columns["NickName"].HeaderText = "昵称";
                dgv.Columns["Password"].HeaderText = "密码";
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
                // Commits an edit still open in the grid so that it reaches dt before the save.
                this.Validate();
                new B_Api().SaveUsers(dt);
                LoadData();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Having this handler replaces the grid's default error dialog with the exception
            // text.
            MessageBox.Show(e.Exception.Message);
        }
    }
}
