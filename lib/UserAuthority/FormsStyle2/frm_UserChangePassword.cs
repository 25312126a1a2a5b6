/*
 * Lets the current user, whose name the constructor shows, change their password: the new password
 * must match its confirmation before the old and new ones go to B_Api.ChangePassword.
 */
using System;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 当前用户修改密码
    /// </summary>
    public partial class frm_UserChangePassword : Form
    {
        public frm_UserChangePassword()
        {
            InitializeComponent();
            lblUser.Text = Common.Mtd.UserName;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtNewPassword.Text != txtConfirm.Text)
                {
                    MessageBox.Show("两次输入的新密码不一致!");
                    return;
                }
                // Only a true return sets DialogResult to OK, which closes a modal dialog; false
                // is reported as a wrong old password and the form stays open.
                if (new B_Api().ChangePassword(txtOldPassword.Text, txtNewPassword.Text))
                {
                    MessageBox.Show("密码修改成功!");
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("原密码错误!");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
