/*
 * Assigns users to a user group. All users from B_Api.GetUsers fill a checked list. Choosing a
 * group in the combo box ticks the users that GetGroupUsers returns for it. Save sends the IDs of
 * the ticked users for the selected group to SaveGroupUsers. List item i and row i of dtUsers
 * stand for the same user, because the list is filled in row order and never re-sorted; both
 * handlers rely on this to map between them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户组映射关系:选择用户组,勾选组内用户
    /// </summary>
    public partial class frm_UserGroupMapping : Form
    {
        DataTable dtUsers = new DataTable();

        public frm_UserGroupMapping()
        {
            InitializeComponent();
        }

        private void frm_UserGroupMapping_Load(object sender, EventArgs e)
        {
            try
            {
                B_Api bll = new B_Api();
                dtUsers = bll.GetUsers();
                foreach (DataRow dr in dtUsers.Rows)
                {
                    clbUsers.Items.Add(dr["UserName"] + " (" + dr["NickName"] + ")");
                }
                cboGroup.DisplayMember = "GroupName";
                cboGroup.ValueMember = "GroupID";
                cboGroup.DataSource = bll.GetGroups();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void cboGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // While the box is being bound, SelectedValue can be null or a DataRowView rather
                // than a GroupID; both cases are skipped so that Convert.ToInt32 does not fail.
                if (cboGroup.SelectedValue == null || cboGroup.SelectedValue is DataRowView) return;
                List<int> users = new B_Api().GetGroupUsers(Convert.ToInt32(cboGroup.SelectedValue));
                for (int i = 0; i < dtUsers.Rows.Count; i++)
                {
                    // Every item is set, not only the group's members, so ticks left from the
                    // previously selected group are cleared.
                    clbUsers.SetItemChecked(i, users.Contains(Convert.ToInt32(dtUsers.Rows[i]["UserID"])));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (cboGroup.SelectedValue == null) return;
                List<int> users = new List<int>();
                foreach (int i in clbUsers.CheckedIndices)
                {
                    users.Add(Convert.ToInt32(dtUsers.Rows[i]["UserID"]));
                }
                new B_Api().SaveGroupUsers(Convert.ToInt32(cboGroup.SelectedValue), users);
                MessageBox.Show("保存成功!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
