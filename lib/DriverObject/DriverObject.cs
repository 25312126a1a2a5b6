/*
 * Generic list types form the configuration tree: a device or a channel holds groups, and a group
 * holds points. Each level adds a Name, and Device also carries the IP, port and station number
 * used to reach the PLC. Item and SubItem declare no members here.
 */
using System;
using System.Collections.Generic;

namespace DriverObject
{
    /// <summary>
    /// 设备（控制器），即配置文件中的Device节点，元素为其分组，如Device&lt;Group&lt;Item&gt;&gt;
    /// </summary>
    [Serializable]
    public class Device<T> : List<T>
    {
        public string Name { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string StationNo { get; set; }
    }

    /// <summary>
    /// 通道，即配置文件中的Channel节点，元素为其分组
    /// </summary>
    [Serializable]
    public class Channel<T> : List<T>
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// 设备分组，即配置文件中的Group节点，元素为其点位
    /// </summary>
    [Serializable]
    public class Group<T> : List<T>
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// 点位
    /// </summary>
    [Serializable]
    public class Item
    {
    }

    /// <summary>
    /// 读写操作的点位值
    /// </summary>
    [Serializable]
    public class SubItem
    {
    }
}
