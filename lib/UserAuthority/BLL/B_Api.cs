/*
 * Login, permission and menu services built on D_Api and the static current user in Mtd. A
 * password or fingerprint check stores the user in Mtd. UserChanged then re-enables the generated
 * menu items from GetUserMenus and calls the registered form-check delegates. GenerateMenu builds
 * WPF MenuItems from UA_Menu into a static MenuNo map, which SetMenuEnabled, MenuSetLanguage and
 * GetMenu reuse; leaf items report clicks with the current user's permissions. The delegates, the
 * map and the user are all static, so every instance shares them. Enabling menus has no effect
 * until GenerateMenu has run.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using UserAuthority.Common;
using UserAuthority.DAL;
using UserAuthority.FormsStyle2;
using UserAuthority.Model;

namespace UserAuthority.BLL
{
    /// <summary>
    /// 权限模块接口:登录/注销、按菜单编号取权限、生成WPF菜单
    /// 代理与菜单为静态,任何 B_Api 实例的登录都会通知全部注册者
    /// </summary>
    public class B_Api
    {
        private static D_Api.DelegEvent formAuthCheck;
        private static D_Api.DelegEvent formAuthInit;
        private static D_Api.MenuClickDelegEvent menuClick;
        /// <summary>
        /// 已生成的菜单项(MenuNo → WPF MenuItem),值以 object 存放,只在WPF方法中转换
        /// </summary>
        private static readonly Dictionary<string, object> dicMenu = new Dictionary<string, object>();

        /// <summary>
        /// Each D_Api call opens and disposes its own connection, so this instance holds no open
        /// state.
        /// </summary>
        private readonly D_Api dal = new D_Api();

        #region 代理注册
        /// <summary>
        /// 按钮权限管理:用户变化(登录/注销)时调用
        /// </summary>
        public void SetFormAuthCheckDelegentEvent(D_Api.DelegEvent pDeleg)
        {
            // Removing the delegate first keeps it registered only once, even if this is called
            // repeatedly with the same delegate.
            formAuthCheck -= pDeleg;
            formAuthCheck += pDeleg;
        }

        /// <summary>
        /// 菜单权限管理:设置菜单权限时调用
        /// </summary>
        public void SetFormAuthInitDelegentEvent(D_Api.DelegEvent pDeleg)
        {
            formAuthInit -= pDeleg;
            formAuthInit += pDeleg;
        }

        public void SetMenuClickDelegentEvent(D_Api.MenuClickDelegEvent pDeleg)
        {
            menuClick -= pDeleg;
            menuClick += pDeleg;
        }
        #endregion

        #region 登录
        /// <summary>
        /// 弹出登录窗口,登录成功后刷新菜单与窗体权限
        /// </summary>
        public void Login()
        {
            // UserChanged runs only when the dialog returns OK; a cancelled dialog leaves menus
            // and forms as they were.
            frm_Login frm = new frm_Login();
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                UserChanged();
            }
        }

        /// <summary>
        /// 检查用户名与密码,正确时记为当前用户
        /// </summary>
        public bool LoginCheck(string pUserName, string pPassword)
        {
            DataTable dt = dal.GetUser(pUserName, pPassword);
            // No match returns false and keeps the previous user; if several rows match, the first
            // is used. Neither check calls UserChanged itself.
            if (dt.Rows.Count == 0) return false;
            SetUser(dt.Rows[0]);
            return true;
        }

        /// <summary>
        /// 指纹登录:找到指纹相符的用户并记为当前用户
        /// </summary>
        public bool FingerLoginCheck(byte[] pFingerData)
        {
            FingerPrintReader.FingerReader reader = new FingerPrintReader.FingerReader();
            // Users are tried in query order and the first match wins. Returns false if none
            // matches or no user has fingerprint data.
            foreach (DataRow dr in dal.GetFingerUsers().Rows)
            {
                if (reader.Match((byte[])dr["FingerData"], pFingerData))
                {
                    SetUser(dr);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the static Mtd, so the user is shared by every B_Api instance and by every query
        /// that reads Mtd.UserName.
        /// </summary>
        private static void SetUser(DataRow dr)
        {
            Mtd.UserName = dr["UserName"].ToString();
            Mtd.UserNickName = dr["NickName"].ToString();
        }

        public void Logout()
        {
            // An empty name means logged out; user-based queries then run with an empty user name.
            Mtd.UserName = string.Empty;
            Mtd.UserNickName = string.Empty;
            UserChanged();
        }

        private void UserChanged()
        {
            // Menu enabling is skipped until GenerateMenu has filled dicMenu. The check delegates
            // get a one-element array holding the new user name, which is empty after logout.
            if (dicMenu.Count > 0) SetMenuEnabled();
            formAuthCheck?.Invoke(new string[] { Mtd.UserName });
        }

        public bool ChangePassword(string pOldPassword, string pNewPassword)
        {
            // True only when a row changed, that is, when the current user's stored password
            // equals pOldPassword.
            return dal.ChangePassword(Mtd.UserName, pOldPassword, pNewPassword) > 0;
        }
        #endregion

        #region 权限
        /// <summary>
        /// 当前用户在该菜单下的操作权限
        /// </summary>
        public List<AuthModel> GetAuthByMenuNo(string pMenuNo)
        {
            // Returns an empty list when the user has no grant for this menu.
            return dal.GetAuthByMenuNo(Mtd.UserName, pMenuNo).Rows.Cast<DataRow>()
                .Select(dr => new AuthModel() { AuthNo = dr["AuthNo"].ToString() }).ToList();
        }

        /// <summary>
        /// 当前用户可用的菜单编号(含其上级菜单)
        /// </summary>
        public List<string> GetUserMenus()
        {
            // Maps MenuNo to ParentNo for all menus. ToDictionary throws if a MenuNo repeats, and
            // a NULL ParentNo becomes "" through DBNull.ToString.
            Dictionary<string, string> parents = dal.GetMenus().Rows.Cast<DataRow>()
                .ToDictionary(dr => dr["MenuNo"].ToString(), dr => dr["ParentNo"].ToString());
            List<string> list = new List<string>();
            foreach (DataRow dr in dal.GetUserMenus(Mtd.UserName).Rows)
            {
                string menuNo = dr["MenuNo"].ToString();
                // Adds each granted menu and its ancestors, so parents of granted items stay
                // enabled. For example, granted 0102 with parent 01, whose parent is "", adds 0102
                // then 01. The walk stops at "", at a parent missing from the map, or at a menu
                // already listed; the last case also ends any loop in ParentNo.
                while (menuNo != "" && !list.Contains(menuNo))
                {
                    list.Add(menuNo);
                    menuNo = parents.ContainsKey(menuNo) ? parents[menuNo] : "";
                }
            }
            return list;
        }

        /// <summary>
        /// 菜单名称(当前语言)
        /// </summary>
        public Dictionary<string, string> GetMenuNames()
        {
            // Each name is in Mtd.Language; if no translation exists, UA_Menu's own name is used.
            return dal.GetMenuNames(Mtd.Language).Rows.Cast<DataRow>()
                .ToDictionary(dr => dr["MenuNo"].ToString(), dr => dr["MenuName"].ToString());
        }

        public DataTable GetMenus() { return dal.GetMenus(); }
        public DataTable GetAuths() { return dal.GetAuths(); }
        public DataTable GetGroupMenus(int pGroupID) { return dal.GetGroupMenus(pGroupID); }
        public DataTable GetGroupAuths(int pGroupID) { return dal.GetGroupAuths(pGroupID); }
        public void SaveGroupRights(int pGroupID, List<string> pMenus, List<string[]> pAuths) { dal.SaveGroupRights(pGroupID, pMenus, pAuths); }
        public void InitGroupAuth(int pGroupID) { dal.InitGroupAuth(pGroupID); }
        #endregion

        #region 用户与组维护
        /// <summary>
        /// These selects drive both reading and SaveTable. MySqlCommandBuilder needs the key column
        /// (UserID or GroupID) in the select to build updates and deletes.
        /// </summary>
        public const string SqlUsers = "SELECT UserID, UserName, NickName, Password FROM UA_User ORDER BY UserID";
        public const string SqlGroups = "SELECT GroupID, GroupName, Remark FROM UA_Group ORDER BY GroupID";

        public DataTable GetUsers() { return dal.GetTable(SqlUsers); }
        public int SaveUsers(DataTable pTable) { return dal.SaveTable(pTable, SqlUsers); }
        public DataTable GetGroups() { return dal.GetTable(SqlGroups); }
        public int SaveGroups(DataTable pTable) { return dal.SaveTable(pTable, SqlGroups); }
        public List<int> GetGroupUsers(int pGroupID)
        {
            return dal.GetGroupUsers(pGroupID).Rows.Cast<DataRow>().Select(dr => System.Convert.ToInt32(dr["UserID"])).ToList();
        }
        public void SaveGroupUsers(int pGroupID, List<int> pUserIDs) { dal.SaveGroupUsers(pGroupID, pUserIDs); }
        public DataTable GetFingerUsers() { return dal.GetFingerUsers(); }
        public void SetFinger(int pUserID, byte[] pFingerData) { dal.SetFinger(pUserID, pFingerData); }
        #endregion

        #region WPF菜单
        /// <summary>
        /// 按菜单表生成WPF菜单,叶子菜单点击时回调菜单点击代理
        /// </summary>
        public void GenerateMenu(ref Menu pMenu)
        {
            // Clears the map together with the items, so no old MenuItem stays tracked. Enabling
            // is not set here, so call SetAuthorityWPFMenu afterwards.
            dicMenu.Clear();
            pMenu.Items.Clear();
            DataTable dt = dal.GetMenus();
            Dictionary<string, string> names = GetMenuNames();
            AddMenuItems(pMenu.Items, dt, "", names);
        }

        private void AddMenuItems(ItemCollection pItems, DataTable pMenus, string pParentNo, Dictionary<string, string> pNames)
        {
            foreach (DataRow dr in pMenus.Rows)
            {
                // Takes only rows under pParentNo with IsMenu 1; top-level rows have ParentNo ""
                // or NULL. Items keep the Sort, MenuNo order from GetMenus.
                if (dr["ParentNo"].ToString() != pParentNo || System.Convert.ToInt32(dr["IsMenu"]) != 1) continue;
                string menuNo = dr["MenuNo"].ToString();
                // pNames comes from the same UA_Menu table, so every MenuNo has an entry. The Tag
                // keeps MenuNo for MenuSetLanguage.
                MenuItem mi = new MenuItem() { Header = pNames[menuNo], Tag = menuNo };
                pItems.Add(mi);
                dicMenu[menuNo] = mi;
                AddMenuItems(mi.Items, pMenus, menuNo, pNames);
                // Only items with no child menus get a click handler; parent items just open their
                // submenu.
                if (mi.Items.Count == 0)
                {
                    // menuNo is declared inside the loop, so each handler keeps its own number.
                    // Permissions are read at click time, for whoever is logged in then.
                    mi.Click += (s, e) => menuClick?.Invoke(menuNo, GetAuthByMenuNo(menuNo));
                }
            }
        }

        /// <summary>
        /// 按当前用户权限设置菜单可用
        /// </summary>
        public void SetAuthorityWPFMenu()
        {
            if (dicMenu.Count > 0) SetMenuEnabled();
            // Calls the init delegates, not the check delegates used when the user changes.
            formAuthInit?.Invoke(new string[] { Mtd.UserName });
        }

        private void SetMenuEnabled()
        {
            // Disables every item that is not in the user's list, parents included; a disabled
            // parent blocks its whole submenu.
            List<string> menus = GetUserMenus();
            foreach (KeyValuePair<string, object> kv in dicMenu)
            {
                ((MenuItem)kv.Value).IsEnabled = menus.Contains(kv.Key);
            }
        }

        /// <summary>
        /// 按当前语言设置菜单名称
        /// </summary>
        public void MenuSetLanguage(ref Menu pMenu)
        {
            // Only Headers change; an item with no Tag, or with no name in this language, keeps
            // its text.
            SetHeader(pMenu.Items, GetMenuNames());
        }

        private void SetHeader(ItemCollection pItems, Dictionary<string, string> pNames)
        {
            foreach (object obj in pItems)
            {
                MenuItem mi = obj as MenuItem;
                if (mi == null) continue;
                if (mi.Tag != null && pNames.ContainsKey(mi.Tag.ToString())) mi.Header = pNames[mi.Tag.ToString()];
                SetHeader(mi.Items, pNames);
            }
        }

        /// <summary>
        /// 取已生成的菜单项,没有时返回null
        /// </summary>
        public MenuItem GetMenu(string pMenuNo)
        {
            return dicMenu.ContainsKey(pMenuNo) ? (MenuItem)dicMenu[pMenuNo] : null;
        }
        #endregion
    }
}
