/*
 * MySQL data access for the authority module over the UA_* tables. Every call opens its own
 * connection from the AMMWS connection string and disposes it afterwards. Reads fill a DataTable,
 * single writes return the affected row count, and multi-statement saves replace a group's rows
 * inside one transaction. Values go in as parameters; GetTable and SaveTable run the select text
 * they are given. The two delegate types define the callbacks that B_Api registers.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;
using UserAuthority.Model;

namespace UserAuthority.DAL
{
    /// <summary>
    /// 权限模块数据访问(数据库 AMMWS,表 UA_*)
    /// </summary>
    public class D_Api
    {
        /// <summary>
        /// 窗体权限代理(用户变化/菜单权限初始化时调用)
        /// </summary>
        public delegate void DelegEvent(string[] p);
        /// <summary>
        /// 菜单点击代理
        /// </summary>
        public delegate void MenuClickDelegEvent(string pMenuNo, List<AuthModel> pListAuth);

        private static MySqlConnection GetConn()
        {
            return new MySqlConnection(ConfigurationManager.ConnectionStrings["AMMWS"].ConnectionString);
        }

        /// <summary>
        /// There is no Open here: DataAdapter.Fill opens a closed connection itself and closes it
        /// again.
        /// </summary>
        private DataTable Query(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = GetConn())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(ps);
                DataTable dt = new DataTable();
                new MySqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        private int Execute(string sql, params MySqlParameter[] ps)
        {
            using (MySqlConnection conn = GetConn())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                // ExecuteNonQuery needs an open connection, unlike Fill.
                conn.Open();
                cmd.Parameters.AddRange(ps);
                return cmd.ExecuteNonQuery();
            }
        }

        #region 登录
        public DataTable GetUser(string pUserName, string pPassword)
        {
            // Name and password must both equal the stored values; no match gives an empty table.
            return Query("SELECT UserName, NickName FROM UA_User WHERE UserName=@UserName AND Password=@Password",
                new MySqlParameter("@UserName", pUserName), new MySqlParameter("@Password", pPassword));
        }

        public DataTable GetFingerUsers()
        {
            // Selects only users with fingerprint data, so FingerLoginCheck never casts a NULL
            // FingerData.
            return Query("SELECT UserID, UserName, NickName, FingerData FROM UA_User WHERE FingerData IS NOT NULL");
        }

        public int ChangePassword(string pUserName, string pOldPassword, string pNewPassword)
        {
            // The old password is part of the WHERE clause, so a wrong one updates nothing and
            // returns 0.
            return Execute("UPDATE UA_User SET Password=@NewPassword WHERE UserName=@UserName AND Password=@OldPassword",
                new MySqlParameter("@NewPassword", pNewPassword), new MySqlParameter("@UserName", pUserName), new MySqlParameter("@OldPassword", pOldPassword));
        }

        public int SetFinger(int pUserID, byte[] pFingerData)
        {
            return Execute("UPDATE UA_User SET FingerData=@FingerData WHERE UserID=@UserID",
                new MySqlParameter("@FingerData", pFingerData), new MySqlParameter("@UserID", pUserID));
        }
        #endregion

        #region 菜单与权限
        public DataTable GetMenus()
        {
            // Sort, then MenuNo, sets the order of sibling menus when B_Api builds the WPF menu.
            return Query("SELECT MenuNo, ParentNo, MenuName, IsMenu, NeedAuth FROM UA_Menu ORDER BY Sort, MenuNo");
        }

        public DataTable GetMenuNames(string pLanguage)
        {
            // The LEFT JOIN keeps menus with no translation, and COALESCE then uses the base name.
            // Two translations of one menu in one language would give duplicate MenuNo rows, which
            // the ToDictionary in B_Api rejects.
            return Query("SELECT m.MenuNo, COALESCE(l.MenuName, m.MenuName) AS MenuName FROM UA_Menu m LEFT JOIN UA_MenuLang l ON l.MenuNo=m.MenuNo AND l.Language=@Language",
                new MySqlParameter("@Language", pLanguage));
        }

        /// <summary>
        /// 用户可用菜单:免权限菜单加用户所属组的菜单
        /// </summary>
        public DataTable GetUserMenus(string pUserName)
        {
            // UNION drops a menu that appears both as free and through a group, or through several
            // groups.
            return Query("SELECT MenuNo FROM UA_Menu WHERE NeedAuth=0 UNION SELECT gm.MenuNo FROM UA_GroupMenu gm JOIN UA_UserGroup ug ON ug.GroupID=gm.GroupID JOIN UA_User u ON u.UserID=ug.UserID WHERE u.UserName=@UserName",
                new MySqlParameter("@UserName", pUserName));
        }

        public DataTable GetAuthByMenuNo(string pUserName, string pMenuNo)
        {
            // DISTINCT is needed because a user in several groups may hold the same AuthNo more
            // than once.
            return Query("SELECT DISTINCT ga.AuthNo FROM UA_GroupAuth ga JOIN UA_UserGroup ug ON ug.GroupID=ga.GroupID JOIN UA_User u ON u.UserID=ug.UserID WHERE u.UserName=@UserName AND ga.MenuNo=@MenuNo ORDER BY ga.AuthNo",
                new MySqlParameter("@UserName", pUserName), new MySqlParameter("@MenuNo", pMenuNo));
        }

        public DataTable GetAuths()
        {
            return Query("SELECT MenuNo, AuthNo, AuthName FROM UA_Auth ORDER BY MenuNo, AuthNo");
        }

        public DataTable GetGroupMenus(int pGroupID)
        {
            return Query("SELECT MenuNo FROM UA_GroupMenu WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
        }

        public DataTable GetGroupAuths(int pGroupID)
        {
            return Query("SELECT MenuNo, AuthNo FROM UA_GroupAuth WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
        }

        /// <summary>
        /// 保存组权限:先清除再写入
        /// </summary>
        public void SaveGroupRights(int pGroupID, List<string> pMenus, List<string[]> pAuths)
        {
            using (MySqlConnection conn = GetConn())
            {
                conn.Open();
                // The deletes and inserts share this transaction. If an exception hits before
                // Commit, disposing the transaction rolls it back, so the group keeps its old
                // rights.
                using (MySqlTransaction tran = conn.BeginTransaction())
                {
                    Run(conn, tran, "DELETE FROM UA_GroupMenu WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
                    Run(conn, tran, "DELETE FROM UA_GroupAuth WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
                    foreach (string menuNo in pMenus)
                    {
                        Run(conn, tran, "INSERT INTO UA_GroupMenu(GroupID, MenuNo) VALUES(@GroupID, @MenuNo)",
                            new MySqlParameter("@GroupID", pGroupID), new MySqlParameter("@MenuNo", menuNo));
                    }
                    // Each array is {MenuNo, AuthNo}; any further elements are ignored.
                    foreach (string[] auth in pAuths)
                    {
                        Run(conn, tran, "INSERT INTO UA_GroupAuth(GroupID, MenuNo, AuthNo) VALUES(@GroupID, @MenuNo, @AuthNo)",
                            new MySqlParameter("@GroupID", pGroupID), new MySqlParameter("@MenuNo", auth[0]), new MySqlParameter("@AuthNo", auth[1]));
                    }
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// 初始化组权限:授予全部菜单与操作权限
        /// </summary>
        public void InitGroupAuth(int pGroupID)
        {
            // INSERT IGNORE skips rows the group already holds when a unique key covers them, so
            // only missing grants are added. The two statements do not share a transaction.
            Execute("INSERT IGNORE INTO UA_GroupMenu(GroupID, MenuNo) SELECT @GroupID, MenuNo FROM UA_Menu", new MySqlParameter("@GroupID", pGroupID));
            Execute("INSERT IGNORE INTO UA_GroupAuth(GroupID, MenuNo, AuthNo) SELECT @GroupID, MenuNo, AuthNo FROM UA_Auth", new MySqlParameter("@GroupID", pGroupID));
        }
        #endregion

        #region 用户与组
        public DataTable GetGroupUsers(int pGroupID)
        {
            return Query("SELECT UserID FROM UA_UserGroup WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
        }

        public void SaveGroupUsers(int pGroupID, List<int> pUserIDs)
        {
            using (MySqlConnection conn = GetConn())
            {
                conn.Open();
                using (MySqlTransaction tran = conn.BeginTransaction())
                {
                    // Replaces the group's membership completely; an empty pUserIDs leaves the
                    // group with no users.
                    Run(conn, tran, "DELETE FROM UA_UserGroup WHERE GroupID=@GroupID", new MySqlParameter("@GroupID", pGroupID));
                    foreach (int userID in pUserIDs)
                    {
                        Run(conn, tran, "INSERT INTO UA_UserGroup(UserID, GroupID) VALUES(@UserID, @GroupID)",
                            new MySqlParameter("@UserID", userID), new MySqlParameter("@GroupID", pGroupID));
                    }
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// 读取表(用于表格维护),pSql 只含本模块的固定语句
        /// </summary>
        public DataTable GetTable(string pSql)
        {
            return Query(pSql);
        }

        /// <summary>
        /// 按读取语句保存表格的增删改(参数化语句由 MySqlCommandBuilder 生成)
        /// </summary>
        public int SaveTable(DataTable pTable, string pSql)
        {
            // The builder derives INSERT, UPDATE and DELETE from pSql. Update applies them
            // according to each row's RowState, opens the connection itself, and returns the
            // number of rows affected.
            using (MySqlConnection conn = GetConn())
            using (MySqlDataAdapter da = new MySqlDataAdapter(pSql, conn))
            using (MySqlCommandBuilder cb = new MySqlCommandBuilder(da))
            {
                return da.Update(pTable);
            }
        }
        #endregion

        private static void Run(MySqlConnection conn, MySqlTransaction tran, string sql, params MySqlParameter[] ps)
        {
            // Runs on the caller's connection and transaction, so nothing is committed until that
            // caller commits.
            using (MySqlCommand cmd = new MySqlCommand(sql, conn, tran))
            {
                cmd.Parameters.AddRange(ps);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
