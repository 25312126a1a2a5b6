/*
 * Looks up interface strings by key, choosing the Chinese or English column once per instance from
 * a language name.
 */
using System.Collections.Generic;

namespace DBDataClear.Common
{
    /// <summary>
    /// 界面文字：zh-CN/zh-TW 用中文，其它语言用英文
    /// </summary>
    public class ClearLang
    {
        private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
        {
            { "Title", new[] { "历史数据清理", "Clear history data" } },
            { "Date", new[] { "清理此日期之前的生产记录", "Clear production records before" } },
            { "Clear", new[] { "清理", "Clear" } },
            { "Ask", new[] { "删除 {0} 之前的工单、称量、过程及采集记录？删除后无法恢复！", "Delete work orders, weighing, process and collection records before {0}? This cannot be undone!" } },
            { "Done", new[] { "共删除 {0} 条记录", "{0} records deleted" } },
            { "DBName", new[] { "数据库", "Database" } },
            { "TableName", new[] { "表", "Table" } },
            { "Rows", new[] { "删除行数", "Rows deleted" } },
        };

        private readonly int index;

        public ClearLang(string language)
        {
            // Null or any name starting with "zh", such as zh-CN or zh-TW, picks column 0; en-US
            // picks 1.
            index = language == null || language.StartsWith("zh") ? 0 : 1;
        }

        public string this[string key]
        {
            // An unknown key throws KeyNotFoundException; Ask and Done carry a {0} placeholder to
            // fill.
            get { return texts[key][index]; }
        }
    }
}
