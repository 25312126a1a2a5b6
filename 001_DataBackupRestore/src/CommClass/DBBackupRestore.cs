/*
 * Backs up and restores MariaDB/MySQL databases by running the mysqldump and mysql command-line
 * tools, and keeps the server list in an XML file. The form builds one instance per selected row.
 * GetDatabases and the database-creation step of Restore open their own connection through
 * ConnectionString. Backup and Restore hand the dump and load work to Run, which starts the tool
 * as a child process.
 */
namespace DataBackupRestore.CommClass
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using MySqlConnector;

    /// <summary>
    /// 用 MariaDB 自带的 mysqldump / mysql 备份、还原一台服务器上的数据库（AMMWS 及 AMMWSyyyy0101/0701 过程库）
    /// </summary>
    public class DBBackupRestore
    {
        //服务器列表文件的根节点与行节点
        public const string RootElementName = "DBLinkServers";
        /// <summary>
        /// LoadServers names its fallback table after the row element, and SaveServers writes with
        /// both names, so the file layout follows these two constants.
        /// </summary>
        public const string RowElementName = "DBLinkServer";

        public string ServerName;
        public string Port;
        public string UserID;
        public string Password;

        public DBBackupRestore(string serverName, string port, string userID, string password)
        {
            ServerName = serverName;
            Port = port;
            UserID = userID;
            Password = password;
        }

        /// <summary>
        /// 读取服务器与数据库列表；文件不存在时用配置文件里 AMMWS 的连接作为默认一行
        /// </summary>
        public static DataTable LoadServers(string xmlFilePath)
        {
            DataTable dt = null;
            // A missing file, or a null result from the reader, falls through to the default table
            // below.
            if (File.Exists(xmlFilePath)) dt = new XmlHelper().ReadXmlToDataTable(xmlFilePath);
            if (dt != null) return dt;

            dt = new DataTable(RowElementName);
            // The column order must match the Rows.Add arguments below. Without an AMMWS
            // connection string, the table is returned with these six columns and no rows.
            foreach (string c in new[] { "ServerName", "Port", "UserID", "Password", "ServiceName", "DBName" }) dt.Columns.Add(c);
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["AMMWS"];
            if (cs != null)
            {
                MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder(cs.ConnectionString);
                dt.Rows.Add(sb.Server, sb.Port.ToString(), sb.UserID, sb.Password, "MariaDB", sb.Database);
            }
            return dt;
        }

        public static void SaveServers(DataTable dtDBLinkServers, string xmlFilePath)
        {
            new XmlHelper().WriteXmlFromDataTable(dtDBLinkServers, xmlFilePath, RootElementName, RowElementName);
        }

        /// <summary>
        /// 本机数据库服务：已安装且未启动时启动它
        /// </summary>
        public static void StartDBService(string serviceName)
        {
            if (WindowsServiceHelper.ISWindowsServiceInstalled(serviceName) && !WindowsServiceHelper.ISStart(serviceName)) WindowsServiceHelper.StartService(serviceName);
        }

        private string ConnectionString()
        {
            MySqlConnectionStringBuilder sb = new MySqlConnectionStringBuilder();
            sb.Server = ServerName;
            // uint.Parse throws FormatException for an empty or non-numeric port.
            sb.Port = uint.Parse(Port);
            sb.UserID = UserID;
            sb.Password = Password;
            sb.SslMode = MySqlSslMode.None;
            return sb.ConnectionString;
        }

        /// <summary>
        /// 服务器上本程序的数据库（AMMWS%）
        /// </summary>
        public List<string> GetDatabases()
        {
            List<string> list = new List<string>();
            using (MySqlConnection conn = new MySqlConnection(ConnectionString()))
            using (MySqlCommand cmd = new MySqlCommand("SELECT SCHEMA_NAME FROM information_schema.SCHEMATA WHERE SCHEMA_NAME LIKE @name ORDER BY SCHEMA_NAME", conn))
            {
                cmd.Parameters.AddWithValue("@name", "AMMWS%");
                conn.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                    while (dr.Read()) list.Add(dr.GetString(0));
            }
            return list;
        }

        /// <summary>
        /// 备份到 folder\dbName_yyyyMMddHHmmss.sql，返回文件名
        /// </summary>
        public string Backup(string dbName, string folder)
        {
            Directory.CreateDirectory(folder);
            // The timestamp has second resolution, so two backups of one database in the same
            // second get the same file name.
            string file = Path.Combine(folder, dbName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".sql");
            try
            {
                // --single-transaction dumps from one consistent snapshot, and --routines adds
                // stored procedures and functions to the dump.
                Run("mysqldump", string.Format("--single-transaction --routines --result-file=\"{0}\" \"{1}\"", file, dbName), null);
            }
            catch
            {
                // A failed dump can leave a partial file, so it is removed before the exception is
                // rethrown unchanged.
                File.Delete(file);
                throw;
            }
            return file;
        }

        /// <summary>
        /// 用备份文件还原数据库：库不存在时先建库，备份中的表会先删除再重建
        /// </summary>
        public void Restore(string dbName, string file)
        {
            if (!File.Exists(file)) throw new FileNotFoundException(file);
            using (MySqlConnection conn = new MySqlConnection(ConnectionString()))
            using (MySqlCommand cmd = new MySqlCommand("CREATE DATABASE IF NOT EXISTS `" + dbName.Replace("`", "``") + "` CHARACTER SET utf8mb4", conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            Run("mysql", string.Format("--database=\"{0}\"", dbName), file);
        }

        /// <summary>
        /// 运行 MariaDB 客户端工具；密码经环境变量 MYSQL_PWD 传入。退出码非0时抛出它的错误输出
        /// </summary>
        private void Run(string tool, string args, string inputFile)
        {
            // Host, port and user come before the tool-specific arguments, and the password stays
            // off the command line.
            ProcessStartInfo psi = new ProcessStartInfo(tool, string.Format("--host=\"{0}\" --port={1} --user=\"{2}\" --default-character-set=utf8mb4 {3}", ServerName, Port, UserID, args));
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardError = true;
            psi.RedirectStandardInput = inputFile != null;
            psi.EnvironmentVariables["MYSQL_PWD"] = Password;
            using (Process p = Process.Start(psi))
            {
                // Standard error is drained asynchronously before any input is written, so a tool
                // that writes a lot of errors cannot stall on a full pipe while this process is
                // still copying the file or waiting.
                var err = p.StandardError.ReadToEndAsync();
                if (inputFile != null)
                {
                    using (FileStream fs = File.OpenRead(inputFile)) fs.CopyTo(p.StandardInput.BaseStream);
                    // Closing standard input signals end of file, so mysql finishes reading the
                    // script and exits.
                    p.StandardInput.Close();
                }
                p.WaitForExit();
                // The error text is only awaited after exit, and it is ignored when the exit code
                // is 0.
                if (p.ExitCode != 0) throw new Exception(tool + ": " + err.Result.Trim());
            }
        }
    }
}
