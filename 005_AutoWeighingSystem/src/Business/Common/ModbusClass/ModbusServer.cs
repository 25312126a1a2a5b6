using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Model;
using AutoWeighingSystem.Business.PropertyUI;
using ModbusInterface;
using System;
using System.Timers;
using AutoWeighingSystem.UserControls;
using Newtonsoft.Json;

namespace AutoWeighingSystem.Business.Common.ModbusClass
{
    /// <summary>
    /// Static holder for one Modbus TCP interface. It relays that interface's write notifications
    /// through a static event, so subscribers need no instance.
    /// </summary>
    public class ModbusServer
    {
        /// <summary>
        /// Modbus数据刷新+委托+事件
        /// </summary>
        /// <param name="obj"></param>
        public delegate void CustomFunCodeRefreshWOArgs(object obj);
        /// <summary>
        /// Modbus写入刷新
        /// </summary>
        public static event CustomFunCodeRefreshWOArgs CustomFunCodeRefreshWOEvent;

        /// <summary>
        /// Set by StartModbusTcpServer. Each call creates a new interface and subscribes to it, and
        /// the earlier interface's subscription is not removed here.
        /// </summary>
        static ModbusInterface.ModbusTcpInf mti;

        /// <summary>
        /// 启动tcp服务
        /// </summary>
        /// <param name="CommType">通讯类型</param>        
        public static void StartModbusTcpServer(int CommType)
        {
            try
            {
                // CommType and the "MWS01" name go to ModbusTcpInf unchanged.
                mti = new ModbusTcpInf(CommType, "MWS01");
                // This subscription is how writes reach CustomFunCodeRefreshWOEvent. Without it
                // the static event is never raised.
                mti.CustomFunCodeRefreshWOEvent += new ModbusTcpInf.CustomFunCodeRefreshWOArgs(CustomFunCodeRefreshWO);
            }
            catch (Exception err)
            {
                throw err;
            }
                       
        }



        /// <summary>
        /// Raised by the interface when written data changes. It forwards the notice to this
        /// class's subscribers with the argument true.
        /// </summary>
        private static void CustomFunCodeRefreshWO()
        {
            if (CustomFunCodeRefreshWOEvent != null)
                CustomFunCodeRefreshWOEvent(true);//发送数据改变事件

        }


    }
}
