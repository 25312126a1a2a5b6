/*
 * Implements ISubServer by forwarding every call to a private SubServer created in the
 * constructor. Each member checks that instance for null first and returns null for object results
 * or false for bool results when it is absent. Groups can be addressed either by a Group object or
 * by a Channel plus a group name, and the PC- and PLC-request handshake factories offer the same
 * two forms. No state is kept here beyond the wrapped SubServer.
 */
using DriverServiceEx;
using DriverObject;
using DriverServiceEx.Handshake;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using VanView;
namespace SubVanEx
{
    /// <summary>
    /// ISubServer服务接口实现
    /// </summary>
    public class Server : ISubServer
    {
        /// <summary>
        /// Assigned only in the constructor; no member here replaces or clears it.
        /// </summary>
        SubServer subServer;

        /// <summary>
        /// 获取设备集合
        /// </summary>
        public List<Device<Group<Item>>> Devices
        {
            get
            {
                if (this.subServer != null)
                {
                    // A null result from this property means there is no wrapped server, not an
                    // empty device list.
                    return this.subServer.Devices;
                }
                return null;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Server()
        {
            // Created eagerly so every forwarding member below has an instance to use.
            this.subServer = new SubServer();
        }

        /// <summary>
        /// 连接设备，根据配置文件连接设备
        /// </summary>
        /// <returns>返回连接是否成功</returns>
        public bool Connect()
        {
            if (this.subServer != null)
            {
                // The connection outcome comes entirely from SubServer; false is also returned
                // when there is no wrapped instance, so false does not tell the two cases apart.
                return this.subServer.Connect();
            }
            return false;
        }

        /// <summary>
        /// 创建分组对象
        /// </summary>
        /// <param name="Group">设备分组，即WIN服务配置文件中的Group节点</param> 
        /// <returns>返回ISubgroup，如果指定的组名不存在返回null</returns>
        public ISubGroup CreateGroup(Group<Item> Group)
        {
            if (this.subServer != null)
            {
                // A null result can mean either that the group name is unknown or that no
                // SubServer exists.
                return this.subServer.CreateGroup(Group);
            }
            return null;
        }

        /// <summary>
        /// 创建分组对象
        /// </summary>
        /// <param name="Channel">通道，即配置文件中的Channel节点</param>
        /// <param name="GroupName">分组名字</param>
        /// <returns>返回ISubgroup，如果指定的组名不存在返回null</returns>
        public ISubGroup CreateGroup(Channel<Group<Item>> Channel, String GroupName)
        {
            if (this.subServer != null)
            {
                // GroupName is passed unchanged, with no trimming or case folding here.
                return this.subServer.CreateGroup(Channel, GroupName);
            }
            return null;
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="GroupName">组名</param>
        /// <returns>返回删除成功失败，存在组移除返回true，不存在组直接返回false</returns>
        public bool RemoveGroup(String GroupName)
        {
            if (this.subServer != null)
            {
                // False covers both a missing group and a missing SubServer.
                return this.subServer.RemoveGroup(GroupName);
            }
            return false;
        }

        /// <summary>
        /// 判断组是否存在
        /// </summary>
        /// <param name="GroupName">分组名字</param>
        /// <returns>返回是否存在</returns>
        public bool ExistGroup(String GroupName)
        {
            if (this.subServer != null)
            {
                // Lets callers test a name before CreateGroup, which otherwise returns null for
                // unknown names.
                return this.subServer.ExistGroup(GroupName);
            }
            return false;
        }

        /// <summary>
        /// 创建设备监视对象
        /// </summary>
        /// <param name="LogName">日志文件名</param>
        /// <returns>返回IMonitorDevice</returns>
        public IMonitorDevice CreateMonitor(String LogName)
        {
            if (this.subServer != null)
            {
                // LogName is passed straight through; any file naming or creation is left to
                // SubServer.
                return this.subServer.CreateMonitor(LogName);
            }
            return null;
        }

        /// <summary>
        /// 创建PC请求握手
        /// </summary>
        /// <param name="Group">设备分组</param>
        /// <returns>返回IPCRequestHandshake</returns>
        public IPCRequestHandshake CreatePCRequestHandshake(Group<Item> Group)
        {
            if (this.subServer != null)
            {
                return this.subServer.CreatePCRequestHandshake(Group);
            }
            return null;
        }

        /// <summary>
        /// 创建PLC请求握手
        /// </summary>
        /// <param name="Group">设备分组</param>
        /// <returns>返回IPLCRepuestHandshake</returns>
        public IPLCRepuestHandshake CreatePLCRepuestHandshake(Group<Item> Group)
        {
            if (this.subServer != null)
            {
                // This takes the same Group argument as the PC handshake factory and differs only
                // in which SubServer factory it calls.
                return this.subServer.CreatePLCRepuestHandshake(Group);
            }
            return null;
        }

        /// <summary>
        /// 创建PC请求握手
        /// </summary>
        /// <param name="Channel">通道，即配置文件中的Channel节点</param>
        /// <param name="GroupName">设备分组名</param>
        /// <returns>返回IPCRequestHandshake</returns>
        public IPCRequestHandshake CreatePCRequestHandshake(Channel<Group<Item>> Channel, string GroupName)
        {
            if (this.subServer != null)
            {
                // Channel-and-name overload of the PC handshake factory, mirroring the CreateGroup
                // pair.
                return this.subServer.CreatePCRequestHandshake(Channel, GroupName);
            }
            return null;
        }

        /// <summary>
        /// 创建PLC请求握手
        /// </summary>
        /// <param name="Channel">通道，即配置文件中的Channel节点</param>
        /// <param name="GroupName">设备分组名</param>
        /// <returns>返回IPLCRepuestHandshake</returns>
        public IPLCRepuestHandshake CreatePLCRepuestHandshake(Channel<Group<Item>> Channel, string GroupName)
        {
            if (this.subServer != null)
            {
                // Null is the only failure signal here; no exception from SubServer is caught.
                return this.subServer.CreatePLCRepuestHandshake(Channel, GroupName);
            }
            return null;
        }
    }
}
