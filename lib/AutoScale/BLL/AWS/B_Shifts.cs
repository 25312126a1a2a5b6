/*
 * Reads and saves shift rows from the Shifts table, where each shift's start and end are stored as
 * minutes after midnight. GetShiftEntryByDate and GetShifts run the same ordered query, and the
 * first adds a blank placeholder row for a "no shift" choice. GetShiftNameByCurTime matches the
 * current minute against those ranges. It also tests the minute plus 1440, so shifts that run past
 * midnight still match. Saving grid edits is handed to GridSaveHelper.
 */
using System;
using System.Data;
using AutoScale.DBUtility;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 班别：开始与结束时间以当天 0 点起的分钟数保存，结束大于 1440 时跨到次日
    /// </summary>
    public class B_Shifts
    {
        /// <summary>
        /// 班别列表（id, ShiftName, StartTimeMinutes, EndTimeMinutes），第一行 id 为 0、名称为空，表示不按班别
        /// </summary>
        public DataTable GetShiftEntryByDate()
        {
            DataTable dt = DbHelperMySQL.QueryTable("SELECT id, ShiftName, StartTimeMinutes, EndTimeMinutes FROM Shifts ORDER BY StartTimeMinutes, id");
            DataRow dr = dt.NewRow();
            dr["id"] = 0;
            dr["ShiftName"] = string.Empty;
            dr["StartTimeMinutes"] = 0;
            dr["EndTimeMinutes"] = 0;
            // InsertAt index 0 puts the placeholder ahead of the rows sorted by StartTimeMinutes,
            // so it is always the first choice.
            dt.Rows.InsertAt(dr, 0);
            return dt;
        }

        /// <summary>
        /// 当前时间所在的班别名称，没有时返回空字符串
        /// </summary>
        public string GetShiftNameByCurTime()
        {
            // Truncated to whole minutes since midnight, so the value is 0 to 1439.
            int minutes = (int)DateTime.Now.TimeOfDay.TotalMinutes;
            // Example: a shift from 1320 to 1800 (22:00 to 06:00). At 02:00, minutes is 120 and
            // fails the first test, but 120 + 1440 = 1560 falls in [1320, 1800). End is exclusive,
            // and when several shifts match, the earliest start wins.
            object obj = DbHelperMySQL.GetSingle(
                "SELECT ShiftName FROM Shifts WHERE (@Minutes >= StartTimeMinutes AND @Minutes < EndTimeMinutes) OR (@Minutes + 1440 >= StartTimeMinutes AND @Minutes + 1440 < EndTimeMinutes) ORDER BY StartTimeMinutes LIMIT 1",
                DbHelperMySQL.Param("@Minutes", minutes));
            // Null means no shift matched.
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// 班别维护用的班别列表
        /// </summary>
        public DataTable GetShifts()
        {
            return DbHelperMySQL.QueryTable("SELECT id, ShiftName, StartTimeMinutes, EndTimeMinutes FROM Shifts ORDER BY StartTimeMinutes, id");
        }

        /// <summary>
        /// 保存表格中新增、修改、删除的班别
        /// </summary>
        public int SaveShifts(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            return GridSaveHelper.Save("Shifts", "id", dt, dgv);
        }
    }
}
