/*
 * Loads device drivers through MEF and routes calls to them by symbol. SubDeviceRun composes
 * itself so its controller field receives the exported SubDevice, which holds every imported
 * IOperation lazily and forwards DeviceSwitch, ReadRun and WriteRun to each one whose Symbol
 * matches. Driver results come back only through OperationComplete, which SubDevice subscribes in
 * DeviceSwitch and re-raises, so results arrive only after DeviceSwitch has run for that symbol.
 * Each method logs and swallows its exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Operation;
using DriverObject;
using System.Collections;

namespace CymeTor
{
    /// <summary>
    /// Exporting under IController is what lets SubDeviceRun's import receive this class when the
    /// container composes it.
    /// </summary>
    [Export(typeof(IController))]
    class SubDevice : IController
    {
        /// <summary>
        /// Filled by the container; Lazy lets Metadata.Symbol be checked without creating a driver,
        /// which is only instantiated on the first read of Value.
        /// </summary>
        [ImportMany]
        private IEnumerable<Lazy<IOperation, IOperationData>> operations;

        /// <summary>
        /// 设备切换
        /// </summary>
        /// <param name="Symbol"></param>
        public void DeviceSwitch(string Symbol, Device<Group<Item>> ServerItem)
        {
            try
            {
                ArrayList countLog = new ArrayList();
                // Count() enumerates the imports without touching Value, so logging the total
                // creates no driver.
                countLog.Add("operations:" + operations.Count());
                Log.GetIns().WriteReadmeLog(countLog);
                foreach (Lazy<IOperation, IOperationData> item in operations)
                {
                    ArrayList stepLog = new ArrayList();
                    stepLog.Add("执行operations");
                    Log.GetIns().WriteReadmeLog(stepLog);
                    // Case-sensitive ordinal comparison: every matching driver is connected, and a
                    // null Symbol in metadata throws and ends the loop in the catch.
                    if (item.Metadata.Symbol.Equals(Symbol))
                    {
                        // The handler is removed before it is added, so switching to the same symbol
                        // again keeps a single subscription on that driver.
                        item.Value.OperationComplete -= new Action<bool, List<SubItem>>(Value_OperationComplete);
                        item.Value.OperationComplete += new Action<bool, List<SubItem>>(Value_OperationComplete);
                        item.Value.Connect(ServerItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Relays a driver's completion to this class's own subscribers; with none attached, the
        /// result is dropped.
        /// </summary>
        private void Value_OperationComplete(bool brw, List<SubItem> ItemValues)
        {
            try
            {
                if (OperationComplete != null)
                {
                    OperationComplete(brw, ItemValues);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// IController接 口方法
        /// </summary>
        public event Action<bool, List<SubItem>> OperationComplete;

        /// <summary>
        /// IController接 口方法读取数据
        /// </summary>
        public void ReadRun(string Symbol, string DeviceName, List<SubItem> ItemValues)
        {
            try
            {
                // One try surrounds the whole loop, so an exception from one driver skips any
                // later matching drivers.
                foreach (Lazy<IOperation, IOperationData> item in operations)
                {
                    if (item.Metadata.Symbol.Equals(Symbol))
                    {
                        item.Value.ReadRun(DeviceName, ItemValues);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// IController接口方法写数据
        /// </summary>
        public void WriteRun(string Symbol, string DeviceName, List<SubItem> ItemValues)
        {
            try
            {
                foreach (Lazy<IOperation, IOperationData> item in operations)
                {
                    if (item.Metadata.Symbol.Equals(Symbol))
                    {
                        item.Value.WriteRun(DeviceName, ItemValues);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
    }

    class SubDeviceRun
    {
        /// <summary>
        /// The container
        /// </summary>
        private CompositionContainer _container;

        /// <summary>
        /// Needs exactly one IController export across both catalogs; none or several make
        /// ComposeParts fail, leaving this null.
        /// </summary>
        [Import(typeof(IController))]
        public IController controller;

        /// <summary>
        /// SubDeviceRun
        /// </summary>
        public SubDeviceRun()
        {
            try
            {
                AggregateCatalog catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new AssemblyCatalog(typeof(SubDeviceRun).Assembly));
                // Adds assemblies from the Device folder under the application base directory as
                // further sources of drivers and controllers.
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory + @"\Device"));
                //创建容器
                _container = new CompositionContainer(catalog);
                //填充值
                try
                {
                    // Composition failure is only logged, leaving controller null for callers.
                    this._container.ComposeParts(this);
                }
                catch (CompositionException ex)
                {
                    Log.GetIns().WriteErrorLog(ex);
                }
            }
            catch (Exception ex)
            {
                // Reached when building the catalog or container fails; controller is then left
                // null as well.
                Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
