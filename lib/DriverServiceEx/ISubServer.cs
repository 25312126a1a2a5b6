/*
 * Contract for the driver service. It exposes the configured devices, connects to them, and
 * registers groups by name, either from a given group or from a channel. It also creates monitors
 * and PC or PLC request handshakes. The returned group, monitor and handshake interfaces declare
 * no members here, so callers can only hold and pass them on.
 */
using System;
using System.Collections.Generic;
using DriverObject;
using DriverServiceEx.Handshake;
using VanView;

namespace DriverServiceEx
{
    /// <summary>
    /// 驱动服务接口（SubVanEx.Server实现）
    /// </summary>
    public interface ISubServer
    {
        List<Device<Group<Item>>> Devices { get; }
        bool Connect();
        ISubGroup CreateGroup(Group<Item> Group);
        ISubGroup CreateGroup(Channel<Group<Item>> Channel, String GroupName);
        bool RemoveGroup(String GroupName);
        bool ExistGroup(String GroupName);
        IMonitorDevice CreateMonitor(String LogName);
        IPCRequestHandshake CreatePCRequestHandshake(Group<Item> Group);
        IPLCRepuestHandshake CreatePLCRepuestHandshake(Group<Item> Group);
        IPCRequestHandshake CreatePCRequestHandshake(Channel<Group<Item>> Channel, string GroupName);
        IPLCRepuestHandshake CreatePLCRepuestHandshake(Channel<Group<Item>> Channel, string GroupName);
    }
}

namespace DriverServiceEx.Handshake
{
    /// <summary>
    /// PC请求握手
    /// </summary>
    public interface IPCRequestHandshake
    {
    }

    /// <summary>
    /// PLC请求握手
    /// </summary>
    public interface IPLCRepuestHandshake
    {
    }
}

namespace VanView
{
    /// <summary>
    /// 已创建的设备分组
    /// </summary>
    public interface ISubGroup
    {
    }

    /// <summary>
    /// 设备监视
    /// </summary>
    public interface IMonitorDevice
    {
    }
}
