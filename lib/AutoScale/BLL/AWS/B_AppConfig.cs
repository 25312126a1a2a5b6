using System.Data;
using AutoScale.DBUtility;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 物料配置表
    /// </summary>
    public class B_AppConfig
    {
        /// <summary>
        /// 启动时读入的配置（ConfigKey, ConfigValue）
        /// </summary>
        public static DataTable AppConfigList { get; private set; }

        /// <summary>
        /// 读取配置表并保存在 AppConfigList 中
        /// </summary>
        public DataTable GetAppConfigList()
        {
            AppConfigList = DbHelperMySQL.QueryTable("SELECT ConfigKey, ConfigValue FROM SysConfig ORDER BY ConfigKey");
            return AppConfigList;
        }
    }
}
