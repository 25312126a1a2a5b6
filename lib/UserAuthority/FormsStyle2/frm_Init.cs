/*
 * Grants the chosen user group every menu and operation right through B_Api.InitGroupAuth, after a
 * Yes/No confirmation.
 */
using System;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 初始化系统角色权限:授予所选用户组全部菜单与操作权限
    /// </summary>
    public partial class frm_Init : Form
    {
        public frm_Init()
        {
            InitializeComponent();
        }

        private void frm_Init_Load(object sender, EventArgs e)
        {
            try
            {
                cboGroup.DisplayMember = "GroupName";
                cboGroup.ValueMember = "GroupID";
                // DisplayMember and ValueMember are set before DataSource so that SelectedValue
                // yields the GroupID.
                cboGroup.DataSource = new B_Api().GetGroups();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnInit_Click(object sender, EventArgs e)
        {
            try
            {
                if (cboGroup.SelectedValue == null) return;
                // The prompt shows cboGroup.Text, which is the group's display name; any answer
                // but Yes leaves the group unchanged.
                if (MessageBox.Show("确定授予[" + cboGroup.Text + "]全部权限?", "初始化", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                B_Api bll = new B_Api();
                bll.InitGroupAuth(Convert.ToInt32(cboGroup.SelectedValue));
                // Called after the grant, the same way it is called after saving in the group
                // rights form.
                bll.SetAuthorityWPFMenu();
                MessageBox.Show("初始化完成!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
