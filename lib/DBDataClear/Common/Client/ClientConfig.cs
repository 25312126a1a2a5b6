/*
 * Reads the AMMWS connection string from the app config on each access; a missing entry throws
 * NullReferenceException.
 */
using System.Configuration;

namespace DBDataClear.Common.Client
{
    /// <summary>
    /// 主程序 App.config 里的数据库连接 AMMWS
    /// </summary>
    public static class ClientConfig
    {
        public static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["AMMWS"].ConnectionString; }
        }
    }
}
