/*
 * Lets an operator tick which menus and menu operations a user group holds, and save them. The
 * tree is built once on load. Menu nodes carry the menu number as Name, while operation nodes
 * carry a {menuNo, authNo} Tag, and every later step tells the two kinds apart by that Tag.
 * Choosing a group re-ticks the tree, manual ticks cascade downward, and saving collects the
 * ticked nodes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using UserAuthority.BLL;

namespace UserAuthority.FormsStyle2
{
    /// <summary>
    /// 用户组权限:菜单树(菜单与其下的操作权限)勾选后保存到所选用户组
    /// </summary>
    public partial class frm_GroupAuthUserWinform : Form
    {
        public frm_GroupAuthUserWinform()
        {
            InitializeComponent();
        }

        private void frm_GroupAuthUserWinform_Load(object sender, EventArgs e)
        {
            try
            {
                B_Api bll = new B_Api();
                DataTable dtMenus = bll.GetMenus();
                DataTable dtAuths = bll.GetAuths();
                Dictionary<string, string> names = bll.GetMenuNames();
                // The tree must exist before DataSource is set below, because binding the groups
                // raises SelectedIndexChanged, and that handler ticks nodes of this tree.
                AddNodes(tvAuth.Nodes, "", dtMenus, dtAuths, names);
                tvAuth.ExpandAll();
                cboGroup.DisplayMember = "GroupName";
                cboGroup.ValueMember = "GroupID";
                cboGroup.DataSource = bll.GetGroups();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds under pNodes each menu row whose ParentNo equals pParentNo, then that menu's
        /// operations, then recurses for its child menus, so operation nodes come before submenus.
        /// Every call scans the whole menu table.
        /// </summary>
        private void AddNodes(TreeNodeCollection pNodes, string pParentNo, DataTable pMenus, DataTable pAuths, Dictionary<string, string> pNames)
        {
            foreach (DataRow dr in pMenus.Rows)
            {
                if (dr["ParentNo"].ToString() != pParentNo) continue;
                string menuNo = dr["MenuNo"].ToString();
                // A menu number missing from pNames throws here, and the Load catch shows the
                // message.
                TreeNode node = pNodes.Add(menuNo, pNames[menuNo] + " [" + menuNo + "]");
                foreach (DataRow drAuth in pAuths.Rows)
                {
                    if (drAuth["MenuNo"].ToString() != menuNo) continue;
                    TreeNode authNode = node.Nodes.Add(drAuth["AuthName"] + " (" + drAuth["AuthNo"] + ")");
                    authNode.Tag = new string[] { menuNo, drAuth["AuthNo"].ToString() };
                }
                AddNodes(node.Nodes, menuNo, pMenus, pAuths, pNames);
            }
        }

        /// <summary>
        /// Lazy depth-first walk that yields each node before its descendants.
        /// </summary>
        private IEnumerable<TreeNode> AllNodes(TreeNodeCollection pNodes)
        {
            foreach (TreeNode node in pNodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes)) yield return child;
            }
        }

        private void cboGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips calls where SelectedValue is the bound row object rather than a GroupID,
                // since Convert.ToInt32 could not convert it.
                if (cboGroup.SelectedValue == null || cboGroup.SelectedValue is DataRowView) return;
                B_Api bll = new B_Api();
                int groupID = Convert.ToInt32(cboGroup.SelectedValue);
                List<string> menus = bll.GetGroupMenus(groupID).Rows.Cast<DataRow>().Select(dr => dr["MenuNo"].ToString()).ToList();
                List<string> auths = bll.GetGroupAuths(groupID).Rows.Cast<DataRow>().Select(dr => dr["MenuNo"] + "|" + dr["AuthNo"]).ToList();
                foreach (TreeNode node in AllNodes(tvAuth.Nodes))
                {
                    string[] auth = node.Tag as string[];
                    // Operations are matched on a "menuNo|authNo" key; for example, menu 0101 with
                    // operation A01 gives "0101|A01". These ticks are set from code, so AfterCheck
                    // sees TreeViewAction.Unknown and does not cascade.
                    node.Checked = auth == null ? menus.Contains(node.Name) : auths.Contains(auth[0] + "|" + auth[1]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 手动勾选时下级节点跟随
        /// </summary>
        private void tvAuth_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only user clicks cascade. Ticks set from code, including the child ticks set here,
            // stop at this check, so one click does not re-walk the subtree for each descendant.
            // Parent nodes are left as they are.
            if (e.Action == TreeViewAction.Unknown) return;
            foreach (TreeNode node in AllNodes(e.Node.Nodes)) node.Checked = e.Node.Checked;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (cboGroup.SelectedValue == null) return;
                List<string> menus = new List<string>();
                List<string[]> auths = new List<string[]>();
                foreach (TreeNode node in AllNodes(tvAuth.Nodes))
                {
                    if (!node.Checked) continue;
                    // A ticked operation is saved by its Tag pair even when its menu node is
                    // unticked.
                    if (node.Tag is string[]) auths.Add((string[])node.Tag);
                    else menus.Add(node.Name);
                }
                B_Api bll = new B_Api();
                bll.SaveGroupRights(Convert.ToInt32(cboGroup.SelectedValue), menus, auths);
                bll.SetAuthorityWPFMenu();
                MessageBox.Show("保存成功!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
