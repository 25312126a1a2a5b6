/*
 * Waits until any point of a Group reads a given value. DeviceAction blocks its caller while a
 * task reads all the group's IO_Address points together once a second. The mixed-read completion
 * handler compares every returned value with PointValue; the first match sets isReceive, which
 * ends the loop and lets the wait return, and raises DeviceActionComplete with "0". A missing
 * group or device list raises "1" instead and starts no reads.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Business.Common.Device
{
    /// <summary>
    /// 通知类
    /// </summary>
    public class ReceiveMixedNotify
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);

        public event DeviceActionEventArgs DeviceActionComplete;

        Group NotifyGroup = null;
        string IP = "";
        string Port = "";
        string StationNo = "";
        /// <summary>
        /// The text that every returned value is compared against; the constructor replaces this
        /// default.
        /// </summary>
        string PointValue = "0";
        FatekProtocol FpReceive;

        ArrayList arrLog = new ArrayList();
        /// <summary>
        /// 结束任务
        /// </summary>
        private bool isReceive = true;


        public ReceiveMixedNotify(Group NotifyGroup, string IP, string Port, string StationNo, string PointValue)
        {
            this.NotifyGroup = NotifyGroup;
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            this.PointValue = PointValue;
            FpReceive = new FatekProtocol();
            FpReceive.ReadMixedDataComplete += new PLCRespondHandler(FpReceive_ReadMixedDataComplete);

        }

        /// <summary>
        /// 执行动作  调用时请开启线程
        /// </summary>
        public void DeviceAction()
        {
            try
            {
                if (NotifyGroup != null && NotifyGroup.listDevices != null)
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Start");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                    GetReceiveON();
                }
                else
                {
                    DeviceActionComplete("1");
                }


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// Setting the flag also makes a running loop exit at its next check without raising the
        /// event.
        /// </summary>
        public void InitLoad()
        {
            isReceive = true;
        }

        /// <summary>
        /// 接收计量完成
        /// </summary>
        private void GetReceiveON()
        {
            try
            {
                // Cleared before the task starts so that the loop's first check lets the reads
                // run.
                isReceive = false;
                using (var task = new Task(() =>
                {
                    while (true)
                    {
                        // Checked before each read, so after a match at most the current
                        // one-second pause passes before the task ends.
                        if (isReceive) return;
                        // The address list is rebuilt from the group on every pass.
                        FpReceive.ReadMixedData(IP, int.Parse(Port), StationNo, CommandCode.MixedRead, NotifyGroup.listDevices.Select(addr => addr.IO_Address).ToArray());
                        Thread.Sleep(1000);
                    }
                }))
                {
                    task.Start();
                    // Blocks until the loop returns. If ReadMixedData throws, the loop ends, Wait
                    // throws, and the catch below logs the error without raising any event.
                    task.Wait();
                }

            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        void FpReceive_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                // With PointValue "1" and a response of A="0", B="1", one pair matches, so the
                // wait ends.
                var IO_Value = pointValue.Where(pair => pointValue[pair.Key] == PointValue);
                if (IO_Value.Count() > 0)
                {
                    // Prevents later responses, arriving before the loop sees the flag, from
                    // raising the event again.
                    if (!isReceive)
                    {
                        isReceive = true;
                        arrLog = new ArrayList();
                        //关闭线程
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                        //发送通知
                        DeviceActionComplete("0");
                    }
                }
            }
        }


    }
}
