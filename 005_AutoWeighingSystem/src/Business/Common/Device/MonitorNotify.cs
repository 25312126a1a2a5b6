/*
 * Watches two PLC points of a Group, the devices titled Signal and Handshake, each polled once a
 * second on its own endless task with its own FatekProtocol object. Both objects report to
 * Fp_ReadSeriesDataComplete, which records in pointAddress whether each point last read "1". When
 * at least two recorded points are on, SignalChange turns true; that logs and raises
 * DeviceActionComplete with "0" once per off-to-on change. InitLoad clears every point and the
 * flag so the next rise can fire again.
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
    public class MonitorNotify
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);

        public event DeviceActionEventArgs DeviceActionComplete;

        Group NotifyGroup = null;
        string IP = "";
        string Port = "";
        string StationNo = "";
        FatekProtocol FpSignal;
        FatekProtocol FpHandshake;
        /// <summary>
        /// Keyed by IO_Address and filled by each poller before its first read; responses only
        /// update keys already present here.
        /// </summary>
        Dictionary<string, bool> pointAddress = new Dictionary<string, bool>();

        ArrayList arrLog = new ArrayList();
        /// <summary>
        /// The setter acts only when the value changes, so a run of responses with both points on
        /// raises the event once.
        /// </summary>
        private bool SignalChange
        {
            get
            {
                return _SignalChange;
            }
            set
            {
                if (_SignalChange != value)
                {
                    _SignalChange = value;
                    if (value)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>Signal Handshake ON Complete");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                        //接收信号成功  发送数据
                        if (DeviceActionComplete != null)
                        {
                            DeviceActionComplete("0");
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>Signal Handshake  OFF Complete");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                    }
                }
            }
        }

        bool _SignalChange = false;

        public MonitorNotify(Group NotifyGroup, string IP, string Port, string StationNo)
        {
            this.NotifyGroup = NotifyGroup;
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            FpSignal = new FatekProtocol();
            FpSignal.ReadSeriesDataComplete += new PLCRespondHandler(Fp_ReadSeriesDataComplete);
            FpHandshake = new FatekProtocol();
            // Both protocol objects share one handler; the key in each response tells which point
            // it belongs to.
            FpHandshake.ReadSeriesDataComplete += new PLCRespondHandler(Fp_ReadSeriesDataComplete);


            // Polling starts before the constructor returns. An off-to-on change seen before
            // anyone subscribes is logged but raises no event, and the event cannot fire again
            // until a point reads off or InitLoad runs.
            GetSignal();
            GetHandshake();
        }

        /// <summary>
        /// 接收启动信号
        /// </summary>
        private void GetSignal()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetSignal ");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                var task = new Task(() =>
                {
                    // If no device is titled Signal, device is null and the task fails before its
                    // loop. The surrounding try does not see that exception, because it is raised
                    // on the task.
                    var device = NotifyGroup.listDevices.Where(t => t.Title == "Signal").FirstOrDefault();
                    if (!pointAddress.ContainsKey(device.IO_Address))
                    {
                        pointAddress.Add(device.IO_Address, false);
                    }
                    while (true)
                    {
                        try
                        {
                            // Port is parsed on every pass; a bad value throws, is logged, and the
                            // loop retries after the pause.
                            FpSignal.ReadSeriesData(IP, int.Parse(Port), StationNo, CommandCode.MRMultiPoint, device.IO_Address, 1);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
                        }
                        Thread.Sleep(1000);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 接收握手信号
        /// </summary>
        private void GetHandshake()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetHandshake");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                var task = new Task(() =>
                {
                    // Mirrors GetSignal for the Handshake device, using the second protocol
                    // object.
                    var device = NotifyGroup.listDevices.Where(t => t.Title == "Handshake").FirstOrDefault();
                    if (!pointAddress.ContainsKey(device.IO_Address))
                    {
                        pointAddress.Add(device.IO_Address, false);
                    }

                    while (true)
                    {
                        try
                        {
                            FpHandshake.ReadSeriesData(IP, int.Parse(Port), StationNo, CommandCode.MRMultiPoint, device.IO_Address, 1);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
                        }
                        Thread.Sleep(1000);
                    }
                });

                task.Start();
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
        void Fp_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    if (pointAddress.Count > 0)
                    {
                        var key = pointValue.Keys.FirstOrDefault();
                        if (pointAddress.ContainsKey(key))
                        {
                            // Only the exact text "1" counts as on; any other value marks the
                            // point off.
                            pointAddress[key] = pointValue[key].ToString() == "1" ? true : false;
                            var IO_Handshake = pointAddress.Where(pair => pointAddress[pair.Key] == true);
                            // The threshold of 2 means both points when Signal and Handshake use
                            // different addresses. If they share one address, pointAddress holds
                            // one key and the count never reaches 2.
                            if (IO_Handshake.Count() >= 2)
                            {
                                SignalChange = true;
                            }

                            else
                            {
                                // Any point reading off drops the flag, which only writes a log
                                // line.
                                SignalChange = false;
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }


        /// <summary>
        /// 初始化请求
        /// </summary>
        public void InitLoad()
        {
            // The reset goes through the property, so a flag that was on logs its OFF message;
            // after that, the next time both points read "1" the event fires again.
            SignalChange = false;

            // The keys are copied with ToList because assigning through the indexer while
            // enumerating Keys directly can invalidate the enumerator.
            foreach (string item in pointAddress.Keys.ToList())
            {
                pointAddress[item] = false;
            }

        }

    }
}
