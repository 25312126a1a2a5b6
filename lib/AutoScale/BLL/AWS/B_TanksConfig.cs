/*
 * Reads and writes the Buckets rows that map each scale's channels to buckets, plus the single
 * TankGroup setting in SysConfig. Every channel query starts from ChannelSql, which renames
 * PlcBucketNo and PartNo to PLCBucketNo and MaterialNo for callers. Filter and order clauses are
 * appended to it, so its trailing space must stay. GetBucketGroups supplies the choices for
 * TankGroup, and UpdateTankGroup stores the choice. The formula detail query in B_WorkOrder reads
 * that choice to pick among buckets holding the same material.
 */
using System.Data;
using AutoScale.DBUtility;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 进料管道与料桶的对应：ChannelType 为磅秤号，ChannelNo 为管道号
    /// </summary>
    public class B_TanksConfig
    {
        private const string ChannelSql = "SELECT id, MachineID, ChannelType, ChannelNo, AreaNo, BucketGroup, BucketNo, PlcBucketNo AS PLCBucketNo, PartNo AS MaterialNo FROM Buckets ";

        /// <summary>
        /// 线体 machineID 的管道与料桶
        /// </summary>
        public DataSet GetMachineChannels(int machineID)
        {
            return DbHelperMySQL.Query(ChannelSql + "WHERE MachineID = @MachineID ORDER BY ChannelType, ChannelNo", DbHelperMySQL.Param("@MachineID", machineID));
        }

        /// <summary>
        /// 全部管道与料桶
        /// </summary>
        public DataTable GetChannelsTanks()
        {
            return DbHelperMySQL.QueryTable(ChannelSql + "ORDER BY MachineID, ChannelType, ChannelNo");
        }

        /// <summary>
        /// 保存表格中新增、修改、删除的管道与料桶
        /// </summary>
        public int SaveChannelsTanks(DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            return GridSaveHelper.Save("Buckets", "id", dt, dgv);
        }

        /// <summary>
        /// 料桶组（BucketGroup），第一行为空白，表示不指定
        /// </summary>
        public DataTable GetBucketGroups()
        {
            // The WHERE drops empty and NULL groups and UNION removes duplicates, so the blank
            // entry appears once. An empty string sorts before any other text, so the blank entry
            // comes first.
            return DbHelperMySQL.QueryTable("SELECT '' AS BucketGroup UNION SELECT DISTINCT BucketGroup FROM Buckets WHERE BucketGroup <> '' ORDER BY BucketGroup");
        }

        /// <summary>
        /// 多机组选择：同一原料放在几个料桶时优先使用的料桶组，没有选时为空
        /// </summary>
        public string GetTankGroup()
        {
            object obj = DbHelperMySQL.GetSingle("SELECT ConfigValue FROM SysConfig WHERE ConfigKey = 'TankGroup'");
            // A missing TankGroup row gives null, returned as an empty string.
            return obj == null ? string.Empty : obj.ToString();
        }

        /// <summary>
        /// With ConfigKey as a unique key, ON DUPLICATE KEY turns a repeat call into an update of
        /// the one TankGroup row. An empty string clears the choice, because the work order query
        /// turns it into NULL with NULLIF.
        /// </summary>
        public int UpdateTankGroup(string bucketGroup)
        {
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO SysConfig (ConfigKey, ConfigValue, UpdateTime) VALUES ('TankGroup', @BucketGroup, NOW()) ON DUPLICATE KEY UPDATE ConfigValue = @BucketGroup, UpdateTime = NOW()",
                DbHelperMySQL.Param("@BucketGroup", bucketGroup));
        }
    }
}
