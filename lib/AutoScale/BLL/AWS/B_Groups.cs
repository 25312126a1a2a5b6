/*
 * Reads the shift groups from the Groups table and hands grid edits to GridSaveHelper, keyed on
 * id.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.DBUtility;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 班组
    /// </summary>
    public class B_Groups
    {
        public DataTable GetGroups()
        {
            // Groups is quoted because GROUPS is a reserved word in recent MySQL.
            return DbHelperMySQL.QueryTable("SELECT id, GroupNo, GroupName FROM `Groups` ORDER BY GroupNo, id");
        }

        /// <summary>
        /// 保存表格中新增、修改、删除的班组
        /// </summary>
        public int SaveGroups(DataTable dt, DataGridView dgv)
        {
            return GridSaveHelper.Save("Groups", "id", dt, dgv);
        }
    }
}
