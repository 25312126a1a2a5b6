using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Model;
using AutoWeighingSystem.Business.PropertyUI;
using ModbusInterface;
using System;
using System.Collections.Generic;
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
        /// Hands the current work orders and scale states to the interface's slots (mti.blWO) once a second.
        /// </summary>
        static Timer timerWO;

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
                timerWO = new Timer(1000);
                timerWO.Elapsed += (sender, e) => RefreshWO();
                timerWO.Start();
            }
            catch (Exception err)
            {
                throw err;
            }
                       
        }



        /// <summary>
        /// Slots in ModbusTcpInf's order: per scale (host, deputy, liquid) weighing, discharging and relay-tank discharging, then the
        /// rubber scale discharging; the current work order, formula, plan and actual batch, the rubber batch, the mixer's formula,
        /// plan and actual batch; per scale the bucket and the material being weighed. Only changed slots are written.
        /// </summary>
        private static void RefreshWO()
        {
            try
            {
                ScaleRealTimeNotify[] scales = { RealTimeValue.HostRealTimeValue, RealTimeValue.DeputyRealTimeValue, RealTimeValue.LiquidRealTimeValue };
                CurrentProductionNotify cp = RealTimeValue.currentProductionNotify;
                ProcessNotify mixer = RealTimeValue.processNotify;
                List<string> wo = new List<string>();
                foreach (ScaleRealTimeNotify scale in scales)
                    wo.AddRange(new[] { scale.isSuction ? "Y" : "N", scale.isDischarge ? "Y" : "N", scale.isMiddleDischarge ? "Y" : "N" });
                wo.Add(RealTimeValue.currentRubberNotify.isDischarge ? "Y" : "N");
                wo.AddRange(new[] { cp.WorkOrderNo, cp.FormulaNo, cp.Batch.ToString(), cp.CurrentBatch.ToString(), RealTimeValue.currentRubberNotify.CurrentRubberBatch.ToString(),
                    mixer.FormulaNo, mixer.Batch.ToString(), mixer.CurrentBatch.ToString() });
                foreach (ScaleRealTimeNotify scale in scales)
                    wo.AddRange(new[] { string.IsNullOrEmpty(scale.BucketNo) ? "0" : scale.BucketNo, scale.MaterialNo });
                for (int i = 0; i < wo.Count; i++)
                {
                    if (mti.blWO[i] != (wo[i] ?? string.Empty)) mti.blWO[i] = wo[i] ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.ModbusMaster);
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
