/*
 * Contracts between device drivers and their callers. Each IOperation driver carries a Symbol in
 * IOperationData metadata, and IController takes that Symbol on every call. Connect and
 * DeviceSwitch pass the device configuration, ReadRun and WriteRun take a device name and a
 * SubItem list, and OperationComplete reports a flag with a SubItem list.
 */
using System;
using System.Collections.Generic;
using DriverObject;

namespace Operation
{
    /// <summary>
    /// 驱动控制器：按驱动标识(Symbol)把调用转给对应的IOperation
    /// </summary>
    public interface IController
    {
        event Action<bool, List<SubItem>> OperationComplete;
        void DeviceSwitch(string Symbol, Device<Group<Item>> ServerItem);
        void ReadRun(string Symbol, string DeviceName, List<SubItem> ItemValues);
        void WriteRun(string Symbol, string DeviceName, List<SubItem> ItemValues);
    }

    /// <summary>
    /// 设备驱动，以[Export(typeof(IOperation))][ExportMetadata("Symbol", "...")]导出
    /// </summary>
    public interface IOperation
    {
        event Action<bool, List<SubItem>> OperationComplete;
        void Connect(Device<Group<Item>> ServerItem);
        void ReadRun(string DeviceName, List<SubItem> ItemValues);
        void WriteRun(string DeviceName, List<SubItem> ItemValues);
    }

    /// <summary>
    /// 驱动的MEF元数据
    /// </summary>
    public interface IOperationData
    {
        string Symbol { get; }
    }
}
