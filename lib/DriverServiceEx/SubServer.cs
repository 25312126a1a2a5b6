/*
 * Loads devices and their named groups from DeviceSettings.xml when constructed, and checks each
 * device in Connect with one loop-back request. CreateGroup finds a group by name in the loaded
 * devices or in a given channel, wraps it and records it in a name-keyed table. RemoveGroup and
 * ExistGroup act only on that table. The monitor and handshake factories just wrap their arguments
 * and record nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using DeviceService;
using DriverObject;
using DriverServiceEx.Handshake;
using VanView;

namespace DriverServiceEx
{
    /// <summary>
    /// 驱动服务：持有设备文件中的设备，登记按组名创建的分组
    /// </summary>
    public class SubServer : ISubServer
    {
        /// <summary>
        /// 已创建的分组，键为组名
        /// </summary>
        Dictionary<string, ISubGroup> groups = new Dictionary<string, ISubGroup>();

        public List<Device<Group<Item>>> Devices { get; } = new List<Device<Group<Item>>>();

        /// <summary>
        /// 读入驱动的设备文件（程序目录下的 DeviceSettings.xml）：每个 DeviceService 节点为一台设备，其下 Group 节点为其分组
        /// </summary>
        public SubServer()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceSettings.xml");
            // Without the file the device list stays empty, and Connect then returns false.
            if (!File.Exists(file)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // GetElementsByTagName matches DeviceService elements at any depth below the root, not
            // only direct children.
            foreach (XmlElement d in doc.DocumentElement.GetElementsByTagName("DeviceService"))
            {
                // int.Parse throws on a missing or non-numeric Port, so one bad entry makes
                // construction fail.
                Device<Group<Item>> device = new Device<Group<Item>> { Name = d.GetAttribute("Name"), IP = d.GetAttribute("IP"), Port = int.Parse(d.GetAttribute("Port")), StationNo = d.GetAttribute("StationNo") };
                // Groups are taken from anywhere below this device element, and their item lists
                // are left empty.
                foreach (XmlElement g in d.GetElementsByTagName("Group")) device.Add(new Group<Item> { Name = g.GetAttribute("Name") });
                Devices.Add(device);
            }
        }

        /// <summary>
        /// 逐台以回送测试（FATEK 命令4E）连接配置文件中的设备，每台都在3秒内回应才算连接成功
        /// </summary>
        public bool Connect()
        {
            // Devices are tried one after another, and All stops at the first silent one. With
            // three devices where the second never answers, the third is not tried and the result
            // is false after about 3 s more.
            return Devices.Count > 0 && Devices.All(d =>
            {
                ManualResetEvent answered = new ManualResetEvent(false);
                using (FatekProtocol fp = new FatekProtocol())
                {
                    fp.LoopBackComplete += (sender, pointValue) => answered.Set();
                    fp.LoopBack(d.IP, d.Port, d.StationNo, CommandCode.RC, "ABC");
                    // WaitOne returns false after 3000 ms without an answer; the using block
                    // disposes the protocol object either way.
                    return answered.WaitOne(3000);
                }
            });
        }

        public ISubGroup CreateGroup(Group<Item> Group)
        {
            // Only the name of the passed group is used. The first configured group with that name
            // across all devices is recorded, so a same-named group in a later device is never
            // picked.
            Group<Item> g = Devices.SelectMany(d => d).FirstOrDefault(o => o.Name == Group.Name);
            return g == null ? null : Add(g);
        }

        public ISubGroup CreateGroup(Channel<Group<Item>> Channel, String GroupName)
        {
            Group<Item> g = Channel.FirstOrDefault(o => o.Name == GroupName);
            return g == null ? null : Add(g);
        }

        ISubGroup Add(Group<Item> g)
        {
            // Creating the same name again replaces the earlier wrapper, so one RemoveGroup is
            // enough to drop it.
            groups[g.Name] = new SubGroup { Group = g };
            return groups[g.Name];
        }

        public bool RemoveGroup(String GroupName)
        {
            // Returns false when the name was never recorded or was already removed.
            return groups.Remove(GroupName);
        }

        public bool ExistGroup(String GroupName)
        {
            return groups.ContainsKey(GroupName);
        }

        public IMonitorDevice CreateMonitor(String LogName)
        {
            return new MonitorDevice { LogName = LogName };
        }

        public IPCRequestHandshake CreatePCRequestHandshake(Group<Item> Group)
        {
            // Handshakes wrap the passed group directly and are not added to the group table.
            return new PCRequestHandshake { Group = Group };
        }

        public IPLCRepuestHandshake CreatePLCRepuestHandshake(Group<Item> Group)
        {
            return new PLCRepuestHandshake { Group = Group };
        }

        public IPCRequestHandshake CreatePCRequestHandshake(Channel<Group<Item>> Channel, string GroupName)
        {
            Group<Item> g = Channel.FirstOrDefault(o => o.Name == GroupName);
            return g == null ? null : CreatePCRequestHandshake(g);
        }

        public IPLCRepuestHandshake CreatePLCRepuestHandshake(Channel<Group<Item>> Channel, string GroupName)
        {
            Group<Item> g = Channel.FirstOrDefault(o => o.Name == GroupName);
            return g == null ? null : CreatePLCRepuestHandshake(g);
        }

        class SubGroup : ISubGroup { public Group<Item> Group; }
        class MonitorDevice : IMonitorDevice { public string LogName; }
        class PCRequestHandshake : IPCRequestHandshake { public Group<Item> Group; }
        class PLCRepuestHandshake : IPLCRepuestHandshake { public Group<Item> Group; }
    }
}
