/*
 * Writes each group's Value to its IO_Address over the Fatek protocol, using one protocol object
 * per entry in moreDeviceValue. WriteMixedValue sends a write for every group not yet marked
 * complete. A shared handler matches each reply to its group by the reply's first key and marks
 * that group complete. Once no group is left incomplete, it sets isComplete and raises
 * DeviceActionComplete with the list. Dispose clears these flags so the same groups can be written
 * again.
 */
using Common;
using DeviceService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoWeighingSystem.Business.Common.GroupDevice
{
    /// <summary>
    /// 多个设备的写入
    /// </summary>
    public class MoreDeviceWrite : IDisposable
    {
        private string IP = "";//设备IP
        private int Port = 500;//设备端口
        private string StationNo = "";//设备站号
        /// <summary>
        /// This is the caller's list. Only the IsComplete flags of its items are changed here.
        /// </summary>
        public List<MoreDeviceValue> moreDeviceValue;//设备值
        /// <summary>
        /// Entry i serves moreDeviceValue[i].
        /// </summary>
        private DeviceService.FatekProtocol[] FpService;//设备服务
        /// <summary>
        /// 带返回值
        /// </summary>
        /// <param name="moreDeviceValue">设备值</param>
        /// <param name="IP">IP</param>
        /// <param name="Port">Port</param>
        /// <param name="StationNo">station</param>
        public MoreDeviceWrite(List<MoreDeviceValue> moreDeviceValue, string IP, int Port, string StationNo)
        {
            try
            {
                this.moreDeviceValue = moreDeviceValue;
                this.IP = IP;
                this.Port = Port;
                this.StationNo = StationNo;
                // The array is sized only here, with no rebuild step, so the list must keep the
                // count it had at construction.
                if (moreDeviceValue != null && moreDeviceValue.Count > 0)
                {
                    FpService = new FatekProtocol[moreDeviceValue.Count];
                    for (int i = 0; i < moreDeviceValue.Count; i++)
                    {
                        FpService[i] = new FatekProtocol();
                        // Every protocol object reports to the same handler, which tells the
                        // groups apart by address.
                        FpService[i].WriteSeriesDataComplete += MoreDeviceWrite_WriteSeriesDataComplete;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// Covers every data type. DataType 0 is sent with the WriteMixedValue command and any
        /// other type with WriteDWordValue, each with the group's Value array as it stands.
        /// </summary>
        public void WriteMixedValue()
        {
            try
            {
                for (int i = 0; i < moreDeviceValue.Count; i++)
                {
                    if (!moreDeviceValue[i].IsComplete)
                    {
                        FpService[i].WriteSeriesData(IP, Port, StationNo, moreDeviceValue[i].DataType == 0 ? CommandCode.WriteMixedValue : CommandCode.WriteDWordValue, moreDeviceValue[i].IO_Address, moreDeviceValue[i].Value);
                    }
                    // The pause also runs for groups already complete, so n groups take about n ×
                    // 50 ms.
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        /// <summary>
        /// 写入完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void MoreDeviceWrite_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    // The reply's first key, in enumeration order, must equal a group's IO_Address
                    // exactly. Replies that match no group change nothing.
                    var deviceValue = moreDeviceValue.Where(ioa => ioa.IO_Address == pointValue.Keys.FirstOrDefault()).FirstOrDefault();
                    if (deviceValue != null)
                    {
                        // A group counts as written as soon as a matching reply arrives. The
                        // reply's values are not checked.
                        deviceValue.IsComplete = true;
                        //完成所有值写入
                        if (moreDeviceValue.Where(ic => ic.IsComplete == false).Count() == 0)
                        {
                            // isComplete is set whether or not a listener is attached.
                            isComplete = true;
                            if (DeviceActionComplete != null)
                            {
                                DeviceActionComplete(moreDeviceValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        public delegate void DeviceActionEventArgs(List<MoreDeviceValue> moreDeviceValue);
        /// <summary>
        /// 写入完成
        /// </summary>
        public event DeviceActionEventArgs DeviceActionComplete;
        /// <summary>
        /// True once every group's write has been acknowledged. Dispose resets it to false.
        /// </summary>
        public bool isComplete { get; set; }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only the flags are reset. The protocol objects stay subscribed for the next
            // WriteMixedValue.
            isComplete = false;
            moreDeviceValue.ForEach(ic => ic.IsComplete = false);
        }
    }
}
