/*
 * Keeps PLC parameter tables in XML files under XmlDirectory and reads them back into grids. It
 * also wraps database work for default feed parameters, menu levels and clearing tables. Each file
 * has a Parameters root with Group elements identified by a Name attribute and optionally Index
 * and Text. Each Item child of a group holds one attribute per column. WriteGroup replaces all
 * items of a group, and ReadGroup with FillGrid copies IOValue back into grid rows by matching
 * IOAddress. Clearing maps category names to table names and deletes every row from each table.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AutoScale.DBUtility;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 系统配置：PLC 参数的 XML 存档（XML 目录下）、默认下料参数、菜单等级与数据库清除
    /// </summary>
    public class B_Config
    {
        #region PLC 参数 XML
        /// <summary>
        /// 参数 XML 文件所在目录（程序目录下的 XML）
        /// </summary>
        public static string XmlDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML");

        private const string SystemParameterFile = "SystemParameter.xml";
        /// <summary>
        /// The defaults file is only read here, through ReadDefaultsXmlTodgv; this class never
        /// writes it.
        /// </summary>
        private const string SystemParameterDefaultsFile = "SystemParameterDefaults.xml";
        private const string ScrewParameterFile = "ScrewParameter.xml";
        private const string FeedingParameterFile = "FeedingParameter.xml";

        /// <summary>
        /// 把读到的 PLC 参数（IOConfig 表：IOAddress, IOName, IOValue, Byte, DecimalDigit …）存入 groupName 组，groupText 为显示名称
        /// </summary>
        public void SaveToXmL(string groupName, DataTable dt, string groupText)
        {
            // Each DataRow becomes one Item whose attributes are named after the columns, with
            // DBNull stored as an empty string. A column name that is not a valid XML name makes
            // SetAttributeValue throw.
            List<XElement> items = new List<XElement>();
            foreach (DataRow dr in dt.Rows)
            {
                XElement item = new XElement("Item");
                foreach (DataColumn dc in dt.Columns)
                    item.SetAttributeValue(dc.ColumnName, dr[dc] == DBNull.Value ? string.Empty : dr[dc].ToString());
                items.Add(item);
            }
            WriteGroup(SystemParameterFile, groupName, groupText, items);
        }

        /// <summary>
        /// 把表格中的参数存入 groupName 组
        /// </summary>
        public void UpdateXml(string groupName, DataGridView dgv)
        {
            // A null groupText keeps the group's existing Text attribute.
            WriteGroup(SystemParameterFile, groupName, null, GridItems(dgv));
        }

        /// <summary>
        /// 按 IOAddress 把 groupName 组存档的参数值填回表格的 IOValue 列
        /// </summary>
        public void ReadXmlTodgv(string groupName, DataGridView dgv)
        {
            FillGrid(ReadGroup(SystemParameterFile, groupName, null), dgv);
        }

        /// <summary>
        /// 把默认参数（SystemParameterDefaults.xml 中 groupName 组、第 index 套）填回表格
        /// </summary>
        public void ReadDefaultsXmlTodgv(string groupName, DataGridView dgv, int index)
        {
            // index chooses one set among groups that share a Name; a group with no Index
            // attribute counts as "0".
            FillGrid(ReadGroup(SystemParameterDefaultsFile, groupName, index.ToString()), dgv);
        }

        /// <summary>
        /// 螺杆参数（MainScrew / AssistantScrew）
        /// </summary>
        public void UpdateXmls(string groupName, DataGridView dgv)
        {
            WriteGroup(ScrewParameterFile, groupName, null, GridItems(dgv));
        }

        public void ReadXmlTodgvs(string groupName, DataGridView dgv)
        {
            FillGrid(ReadGroup(ScrewParameterFile, groupName, null), dgv);
        }

        /// <summary>
        /// 供料参数（MainFeeding / AssistantFeeding）
        /// </summary>
        public void UpdateFeedingXml(string groupName, DataGridView dgv)
        {
            WriteGroup(FeedingParameterFile, groupName, null, GridItems(dgv));
        }

        public void ReadFeedingXmlTodgv(string groupName, DataGridView dgv)
        {
            FillGrid(ReadGroup(FeedingParameterFile, groupName, null), dgv);
        }

        /// <summary>
        /// 表格各行按 DataPropertyName 转成 Item 元素
        /// </summary>
        private static List<XElement> GridItems(DataGridView dgv)
        {
            List<XElement> items = new List<XElement>();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // The grid's placeholder row for new entries is not stored.
                if (row.IsNewRow) continue;
                XElement item = new XElement("Item");
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    // Unbound columns are skipped, so attribute names are the data property names,
                    // such as IOAddress and IOValue, that FillGrid looks up.
                    if (string.IsNullOrEmpty(col.DataPropertyName)) continue;
                    object value = row.Cells[col.Index].Value;
                    item.SetAttributeValue(col.DataPropertyName, value == null ? string.Empty : value.ToString());
                }
                items.Add(item);
            }
            return items;
        }

        private static void FillGrid(XElement group, DataGridView dgv)
        {
            // A missing file or group leaves the grid unchanged.
            if (group == null) return;
            DataGridViewColumn colAddress = dgv.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == "IOAddress");
            DataGridViewColumn colValue = dgv.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == "IOValue");
            // Both an IOAddress and an IOValue column must exist; otherwise nothing is filled.
            if (colAddress == null || colValue == null) return;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow || row.Cells[colAddress.Index].Value == null) continue;
                string address = row.Cells[colAddress.Index].Value.ToString();
                // When two items share an address, the first one is used.
                XElement item = group.Elements("Item").FirstOrDefault(x => (string)x.Attribute("IOAddress") == address);
                decimal value;
                // A missing, empty or non-numeric IOValue leaves the cell unchanged; a parsed
                // value is written as a decimal.
                if (item != null && decimal.TryParse((string)item.Attribute("IOValue"), out value))
                    row.Cells[colValue.Index].Value = value;
            }
        }

        private static XElement ReadGroup(string fileName, string groupName, string index)
        {
            string path = Path.Combine(XmlDirectory, fileName);
            if (!File.Exists(path)) return null;
            // A null index matches the first group with that Name, whatever its Index.
            // XDocument.Load throws on a malformed file.
            return XDocument.Load(path).Root.Elements("Group").FirstOrDefault(g => (string)g.Attribute("Name") == groupName
                && (index == null || ((string)g.Attribute("Index") ?? "0") == index));
        }

        private static void WriteGroup(string fileName, string groupName, string groupText, List<XElement> items)
        {
            string path = Path.Combine(XmlDirectory, fileName);
            // When the file is missing, a new document with a Parameters root is started.
            XDocument doc = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("Parameters"));
            // The lookup is by Name only, so a file with several same-named groups always rewrites
            // the first one.
            XElement group = doc.Root.Elements("Group").FirstOrDefault(g => (string)g.Attribute("Name") == groupName);
            if (group == null)
            {
                group = new XElement("Group", new XAttribute("Name", groupName));
                doc.Root.Add(group);
            }
            if (groupText != null) group.SetAttributeValue("Text", groupText);
            // Old items are removed before the new ones are added, so rows deleted from the grid
            // also disappear from the file.
            group.Elements("Item").Remove();
            group.Add(items);
            // The directory is created if it is missing, so the first save on a fresh install
            // works.
            Directory.CreateDirectory(XmlDirectory);
            doc.Save(path);
        }
        #endregion

        #region 默认下料参数
        /// <summary>
        /// 各磅秤的默认下料参数（id, ScaleNo, Speed2, Speed1, DropDiff, Tolerance, Inch）
        /// </summary>
        public DataTable GetDefaultParameter()
        {
            return DbHelperMySQL.QueryTable("SELECT id, ScaleNo, Speed2, Speed1, DropDiff, Tolerance, Inch FROM DefaultParameter ORDER BY ScaleNo, id");
        }

        /// <summary>
        /// 料桶下料参数设置界面用的默认下料参数
        /// </summary>
        public DataTable GetBucketParameter()
        {
            return GetDefaultParameter();
        }

        public int SaveDefaultParameter(DataTable dt, DataGridView dgv)
        {
            // The table name and key column "id" are passed on together with the table and the
            // grid.
            return GridSaveHelper.Save("DefaultParameter", "id", dt, dgv);
        }
        #endregion

        #region 菜单等级
        /// <summary>
        /// 菜单所需的用户等级（id, MenuName, MenuHeader, LevelID）；isSub 为 true 时取子窗体中设置的菜单
        /// </summary>
        public DataTable GetMenuLevels(bool isSub = false)
        {
            // isSub selects one of the two menu sets.
            DataTable dt = DbHelperMySQL.QueryTable("SELECT id, MenuName, MenuHeader, LevelID FROM MenuLevels WHERE IsSub = @IsSub ORDER BY id",
                DbHelperMySQL.Param("@IsSub", isSub));
            // The flag travels with the table to SaveMenuLevels. For a table not built here, the
            // ExtendedProperties lookup yields null.
            dt.ExtendedProperties["IsSub"] = isSub;
            return dt;
        }

        /// <summary>
        /// 新增的行记入读出该表时的那一组（GetMenuLevels 的 isSub）
        /// </summary>
        public int SaveMenuLevels(DataTable dt, DataGridView dgv)
        {
            return GridSaveHelper.Save("MenuLevels", "id", dt, dgv, new Dictionary<string, object> { { "IsSub", dt.ExtendedProperties["IsSub"] } });
        }
        #endregion

        #region 清除数据库
        /// <summary>
        /// 清除本机数据库：Other 配方及生产数据（表注释为 Production 或 ProcessDataBase 的表），
        /// WordBank 词库，ProcessConfig 工艺配置，MachineParameter 默认下料参数
        /// </summary>
        public void ClearDatabase(List<string> categories)
        {
            ClearTables(DbHelperMySQL.ConnectionString, categories, false);
        }

        /// <summary>
        /// 清除共用数据库（App.config 中的连接 AMMWSServer）：Other 共用基础数据（物料），MachineChannelsTemp 管道配置
        /// </summary>
        public void ClearRemoteDatabase(List<string> categories)
        {
            // A missing AMMWSServer entry returns null here and is reported as
            // InvalidOperationException.
            ConnectionStringSettings server = ConfigurationManager.ConnectionStrings["AMMWSServer"];
            if (server == null) throw new InvalidOperationException("App.config 中没有共用数据库的连接 AMMWSServer");
            ClearTables(server.ConnectionString, categories, true);
        }

        private static void ClearTables(string connectionString, List<string> categories, bool remote)
        {
            // Table names are collected first and deduplicated before deleting, so a category
            // listed twice still clears its table once. Unknown categories add nothing.
            List<string> tables = new List<string>();
            foreach (string category in categories)
            {
                switch (category)
                {
                    case "Other":
                        // On the shared database, Other clears only Parts. Locally, it finds the
                        // tables in the current schema whose comment is Production or
                        // ProcessDataBase.
                        if (remote)
                        {
                            tables.Add("Parts");
                        }
                        else
                        {
                            DataSet ds = DbHelperMySQL.QueryOn(connectionString,
                                "SELECT table_name FROM information_schema.tables WHERE table_schema = DATABASE() AND table_comment IN ('Production', 'ProcessDataBase')");
                            tables.AddRange(ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                        }
                        break;
                    case "MachineChannelsTemp": tables.Add("Buckets"); break;
                    case "WordBank": tables.Add("WordBank"); break;
                    case "ProcessConfig": tables.Add("ProcessConfig"); break;
                    case "MachineParameter": tables.Add("DefaultParameter"); break;
                }
            }
            foreach (string table in tables.Distinct())
            {
                // Any backtick inside a name is doubled before the name is quoted as an
                // identifier. Each table is cleared with its own DELETE in the order collected,
                // and an exception stops the loop at that table.
                DbHelperMySQL.ExecuteSqlOn(connectionString, "DELETE FROM `" + table.Replace("`", "``") + "`");
            }
        }
        #endregion
    }
}
