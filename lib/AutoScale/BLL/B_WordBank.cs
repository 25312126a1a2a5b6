/*
 * Reads word lists, per-language UI text and alarm records from the main database through
 * DbHelperMySQL, passing every value as a parameter. Text lives in MultiLanguage, where rows with
 * an empty FormName are shared entries; GetWordCodeDetail and GetWordCodeByLanguageText read only
 * those. GetMultiLanguageWords reads the Language property on every call, so a change to
 * Common.Mtd.Language applies to the next query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.Common;
using AutoScale.DBUtility;
using AutoScale.Model.XML;

namespace AutoScale.BLL
{
    /// <summary>
    /// 词库与多语言文字
    /// </summary>
    public class B_WordBank
    {
        /// <summary>
        /// 当前语言：Common.Mtd.Language，未设置时取 App.config 的 Language
        /// </summary>
        private static string Language
        {
            // Only a null Common.Mtd.Language falls back to the setting, and an empty string is
            // used as it is. The setting itself falls back to zh-CN when it is missing or empty.
            get { return global::Common.Mtd.Language ?? ConfigHelper.GetAppSetting("Language", "zh-CN"); }
        }

        /// <summary>
        /// 词库中某一组的词（WordCode, WordName），按 SortID 排序；wordCode 不为空时只取该词
        /// </summary>
        public DataTable GetWords(string wordGroup, int wordType, string wordCode)
        {
            string sql = "SELECT WordCode, WordName FROM WordBank WHERE WordGroup = @WordGroup AND WordType = @WordType";
            // The @WordCode parameter is always passed below. When this filter is not appended,
            // the SQL simply does not use it.
            if (!string.IsNullOrEmpty(wordCode)) sql += " AND WordCode = @WordCode";
            // id breaks ties between equal SortID values, so the order stays the same between
            // calls.
            return DbHelperMySQL.QueryTable(sql + " ORDER BY SortID, id",
                DbHelperMySQL.Param("@WordGroup", wordGroup), DbHelperMySQL.Param("@WordType", wordType), DbHelperMySQL.Param("@WordCode", wordCode));
        }

        /// <summary>
        /// 当前语言下窗体 formName 的控件文字和公用词条（FormName, ControlName, ControlText）；
        /// FrmTemp1/FrmTemp2 的操作日志以第三列为字段名
        /// </summary>
        public DataTable GetMultiLanguageWords(string formName)
        {
            // The form's own rows and the shared rows (FormName '') come back together. FormName
            // DESC lists the form's rows first, because any non-empty name sorts after ''.
            return DbHelperMySQL.QueryTable(
                "SELECT FormName, ControlName, ControlText FROM MultiLanguage WHERE LanguageCode = @LanguageCode AND (FormName = @FormName OR FormName = '') ORDER BY FormName DESC, id",
                DbHelperMySQL.Param("@LanguageCode", Language), DbHelperMySQL.Param("@FormName", formName));
        }

        /// <summary>
        /// 时间段内的报警记录（AlarmTime, AlarmMsg …），alarmGroup 为空时取全部
        /// </summary>
        public DataTable GetAlarmLog(DateTime startTime, DateTime endTime, string alarmGroup)
        {
            // The end time is exclusive, e.g. midnight to the next midnight covers exactly one
            // day. AlarmTime is formatted to text in SQL, so the returned column is a string.
            string sql = "SELECT DATE_FORMAT(AlarmTime, '%Y-%m-%d %H:%i:%s') AS AlarmTime, AlarmGroup, AlarmCode, AlarmMsg, WorkOrderNo, Batch FROM AlarmLog WHERE AlarmTime >= @StartTime AND AlarmTime < @EndTime";
            if (!string.IsNullOrEmpty(alarmGroup)) sql += " AND AlarmGroup = @AlarmGroup";
            return DbHelperMySQL.QueryTable(sql + " ORDER BY AlarmTime DESC, id DESC",
                DbHelperMySQL.Param("@StartTime", startTime), DbHelperMySQL.Param("@EndTime", endTime), DbHelperMySQL.Param("@AlarmGroup", alarmGroup));
        }

        /// <summary>
        /// 全部公用词条的各语言文字
        /// </summary>
        public List<WordCodeModel> GetWordCodeDetail()
        {
            List<WordCodeModel> list = new List<WordCodeModel>();
            DataTable dt = DbHelperMySQL.QueryTable("SELECT ControlName, LanguageCode, ControlText FROM MultiLanguage WHERE FormName = '' ORDER BY id");
            foreach (DataRow dr in dt.Rows)
            {
                // Code and ControlName both take the ControlName value. There is one model per
                // language row, so a shared entry stored in three languages gives three items.
                list.Add(new WordCodeModel { Code = dr["ControlName"].ToString(), ControlName = dr["ControlName"].ToString(), LanguageCode = dr["LanguageCode"].ToString(), LanguageText = dr["ControlText"].ToString() });
            }
            return list;
        }

        /// <summary>
        /// 词条分组（如 ProcessConfigTable），每组含词条编号及其对应名称
        /// </summary>
        public List<WordCodeGroupModel> GetWordCodeGroupDetail()
        {
            List<WordCodeGroupModel> list = new List<WordCodeGroupModel>();
            DataTable dt = DbHelperMySQL.QueryTable("SELECT GroupName, Code, ControlName FROM WordCodeGroup ORDER BY GroupName, id");
            WordCodeGroupModel group = null;
            foreach (DataRow dr in dt.Rows)
            {
                // A new group starts whenever GroupName differs from the previous row. This works
                // only because ORDER BY GroupName keeps each group's rows together.
                if (group == null || group.GroupName != dr["GroupName"].ToString())
                {
                    group = new WordCodeGroupModel { GroupName = dr["GroupName"].ToString(), ListWordCodeModels = new List<WordCodeModel>() };
                    list.Add(group);
                }
                group.ListWordCodeModels.Add(new WordCodeModel { Code = dr["Code"].ToString(), ControlName = dr["ControlName"].ToString() });
            }
            return list;
        }

        /// <summary>
        /// 由文字查词条编号（如报警文字查报警号），查不到时返回空字符串
        /// </summary>
        public string GetWordCodeByLanguageText(string languageText)
        {
            // When the same text exists under several entries or languages, the row with the
            // lowest id decides the result.
            object obj = DbHelperMySQL.GetSingle("SELECT ControlName FROM MultiLanguage WHERE FormName = '' AND ControlText = @ControlText ORDER BY id LIMIT 1",
                DbHelperMySQL.Param("@ControlText", languageText));
            return obj == null ? string.Empty : obj.ToString();
        }
    }
}
