/*
 * Login dialog that reports success by setting DialogResult to OK, which closes a modally shown
 * form. The credential and fingerprint checks themselves are done by B_Api.
 */
using System;
using System.Windows.Forms;
using UserAuthority.BLL;
using UserAuthority.Common;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户登录,校验交给 B_Api.LoginCheck / FingerLoginCheck
    /// </summary>
    public partial class frm_Login : Form
    {
        public frm_Login()
        {
            InitializeComponent();
            // Without this flag the fingerprint path cannot be reached from the dialog.
            btnFinger.Visible = Mtd.IsFingerLogin;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The user name is trimmed, but the password is passed exactly as typed, so any
                // spaces in it count.
                if (new B_Api().LoginCheck(txtUserName.Text.Trim(), txtPassword.Text))
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("用户名或密码错误!");
                    // Selecting the password text lets the next attempt overwrite it.
                    txtPassword.SelectAll();
                    txtPassword.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnFinger_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] finger = new FingerPrintReader.FingerReader().Capture();
                // A null capture means no finger was read, and it gets a different message from a
                // mismatch.
                if (finger == null)
                {
                    MessageBox.Show("请放置手指!");
                }
                else if (new B_Api().FingerLoginCheck(finger))
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("指纹不匹配!");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
