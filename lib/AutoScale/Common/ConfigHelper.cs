using System.Configuration;

namespace AutoScale.Common
{
    /// <summary>
    /// 读取 App.config 中的连接字符串与参数
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// 连接字符串，name 为 App.config 中 connectionStrings 的名称（如 "AMMWS"）
        /// </summary>
        public static string GetConnectionString(string name)
        {
            return ConfigurationManager.ConnectionStrings[name].ConnectionString;
        }

        /// <summary>
        /// appSettings 中的参数，没有时返回 defaultValue
        /// </summary>
        public static string GetAppSetting(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
