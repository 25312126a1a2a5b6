/*
 * Supplies interface strings in two languages from one table keyed by text id, choosing the
 * language column once per instance.
 */
namespace DataBackupRestore.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// 界面文字：zh-CN/zh-TW 用中文，其它语言用英文
    /// </summary>
    public class LangText
    {
        /// <summary>
        /// Each array holds the Chinese text at index 0 and the English text at index 1. Entries
        /// containing {0} and {1} are format strings that the form fills in.
        /// </summary>
        private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
        {
            { "Title", new[] { "数据备份与还原", "Data backup and restore" } },
            { "ServerName", new[] { "服务器", "Server" } },
            { "Port", new[] { "端口", "Port" } },
            { "UserID", new[] { "用户", "User" } },
            { "Password", new[] { "密码", "Password" } },
            { "ServiceName", new[] { "服务名", "Service" } },
            { "DBName", new[] { "数据库", "Database" } },
            { "BackupPath", new[] { "备份目录", "Backup folder" } },
            { "ListDB", new[] { "查询数据库", "Find databases" } },
            { "Save", new[] { "保存列表", "Save list" } },
            { "Backup", new[] { "备份", "Back up" } },
            { "Restore", new[] { "还原", "Restore" } },
            { "Service", new[] { "服务 {0}：{1}", "Service {0}: {1}" } },
            { "NotInstalled", new[] { "未安装", "not installed" } },
            { "Started", new[] { "已启动", "running" } },
            { "Stopped", new[] { "未启动", "stopped" } },
            { "SelectRow", new[] { "请先选择服务器与数据库", "Select a server and database first" } },
            { "Saved", new[] { "已保存", "Saved" } },
            { "BackupDone", new[] { "{0} 已备份到 {1}", "{0} backed up to {1}" } },
            { "RestoreAsk", new[] { "用 {1} 覆盖数据库 {0}？", "Overwrite database {0} with {1}?" } },
            { "RestoreDone", new[] { "{0} 已还原", "{0} restored" } },
        };

        private readonly int index;

        public LangText(string language)
        {
            // Null, or any name starting with zh such as zh-CN or zh-TW, selects index 0; en-US,
            // for example, selects 1.
            index = language == null || language.StartsWith("zh") ? 0 : 1;
        }

        public string this[string key]
        {
            // An unknown key throws KeyNotFoundException, so every grid column name must have an
            // entry in the table.
            get { return texts[key][index]; }
        }
    }
}
