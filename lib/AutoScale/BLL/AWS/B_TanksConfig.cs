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
    }
}
