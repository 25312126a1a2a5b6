/*
 * Small helpers for report forms. GetColName counts per instance, so each new instance starts its
 * column names again from the first number.
 */
using System.Data;

namespace AutoScale.BLL.BaseParameters
{
    /// <summary>
    /// 报表（RDLC）窗体共用：多语言文字、数字判断、报表列名
    /// </summary>
    public class ReportViewCommon
    {
        private int colIndex = 0;

        /// <summary>
        /// 语言表（ControlName, ControlText）中 controlName 的文字，没有时返回 defaultText
        /// </summary>
        public string GetLangName(DataTable dtLang, string controlName, string defaultText)
        {
            if (dtLang == null) return defaultText;
            // Single quotes are doubled for the DataTable filter expression. When several rows
            // match, the first one is used.
            DataRow[] rows = dtLang.Select("ControlName='" + controlName.Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0]["ControlText"].ToString() : defaultText;
        }

        /// <summary>
        /// 文字是否为数字
        /// </summary>
        public bool IsNumber(string value)
        {
            decimal d;
            return decimal.TryParse(value, out d);
        }

        /// <summary>
        /// 依次产生报表列名：长度 4 时为 C001、C002…
        /// </summary>
        public string GetColName(int length)
        {
            colIndex++;
            // length counts the leading C, so length 4 pads the counter to three digits: the first
            // call gives C001 and the twelfth gives C012. Past 999 the number simply grows wider.
            return "C" + colIndex.ToString().PadLeft(length - 1, '0');
        }
    }
}
