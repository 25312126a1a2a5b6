using System.Collections.Generic;

namespace DeviceService.Device
{
    /// <summary>
    /// 控制器：一台PLC的通讯地址和它的设备组（由设备XML的 DeviceService 节点读入）。
    /// </summary>
    public class DeviceService
    {
        /// <summary>
        /// PLC的IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// PLC的端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 站号（十进制，发送时转为两位十六进制）
        /// </summary>
        public string StationNo { get; set; }

        /// <summary>
        /// 控制器名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 设备线体
        /// </summary>
        public string LineNo { get; set; }

        /// <summary>
        /// 控制器内设备组
        /// </summary>
        public List<Group> listGroups { get; set; }
    }

    /// <summary>
    /// 设备组
    /// </summary>
    public class Group
    {
        /// <summary>
        /// 设备组名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 读取优先级
        /// </summary>
        public string Sort { get; set; }

        /// <summary>
        /// 组内设备
        /// </summary>
        public List<Device> listDevices { get; set; }
    }

    /// <summary>
    /// 具体设备（一个PLC地址）
    /// </summary>
    public class Device
    {
        /// <summary>
        /// PLC地址，如 M0100、R00100、DD02000
        /// </summary>
        public string IO_Address { get; set; }

        /// <summary>
        /// 标签名
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// 步长
        /// </summary>
        public int Step { get; set; }

        /// <summary>
        /// 数据类型 0=混合，1=数值，2=ASCII
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// 字节格式 1=16位，2=32位
        /// </summary>
        public int Byte { get; set; }

        /// <summary>
        /// 小数位
        /// </summary>
        public int DecimalDigit { get; set; }
    }
}
