/*
 * Waits for one PLC point to read a given value without blocking the caller. DeviceAction starts a
 * BackgroundWorker that reads the device's IO_Address once a second until isReceive is set. The
 * read completion handler compares the returned value with PointValue; the first match sets
 * isReceive, which stops the worker at its next check, and raises DeviceActionComplete with "0". A
 * null device raises "1" and starts nothing.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace AutoWeighingSystem.Business.Common.Device
{
    /// <summary>
    /// 通知类
    /// </summary>
    public class ReceiveNotify
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);

        public event DeviceActionEventArgs DeviceActionComplete;

        SystemClass.Device NotifyDevice = null;
        string IP = "";
        string Port = "";
        string StationNo = "";
        /// <summary>
        /// Replaced by the constructor argument; this is the value that counts as done.
        /// </summary>
        string PointValue = "0";
        FatekProtocol FpReceive;

        ArrayList arrLog = new ArrayList();
        /// <summary>
        /// 结束任务
        /// </summary>
        private bool isReceive = true;


        public ReceiveNotify(SystemClass.Device NotifyDevice, string IP, string Port, string StationNo, string PointValue)
        {
            this.NotifyDevice = NotifyDevice;
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            this.PointValue = PointValue;
            FpReceive = new FatekProtocol();
            FpReceive.ReadSeriesDataComplete += new PLCRespondHandler(FpReceive_ReadSeriesDataComplete);
        }

        /// <summary>
        /// 执行动作  调用时请开启线程
        /// </summary>
        public void DeviceAction()
        {
            try
            {
                if (NotifyDevice != null)
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add(NotifyDevice.Title + "=>Start");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MONITOR);
                    // Returns as soon as the worker is started, unlike the mixed variant, which
                    // waits for the match.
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

        public void InitLoad()
        {
            // Setting the flag also makes a running worker exit at its next check without raising
            // the event.
            isReceive = true;
        }

        /// <summary>
        /// 接收计量完成
        /// </summary>
        private void GetReceiveON()
        {
            try
            {
                // Cleared before the worker starts so that its first check lets the reads run.
                isReceive = false;
                //此方法耗时会阻塞Ui线程，所以采用了线程，旨在不阻塞UI线程
                using (var work = new BackgroundWorker())
                {
                    work.DoWork += (send, args) =>
                      {
                          while (true)
                          {
                              // Once the handler sets the flag, the worker returns here and
                              // RunWorkerCompleted runs.
                              if (isReceive) return;
                              // A throw here, for example from a non-numeric Port, ends the
                              // worker. The error reaches RunWorkerCompleted through args.Error
                              // and is logged, and no event is raised.
                              FpReceive.ReadSeriesData(IP, int.Parse(Port), StationNo, CommandCode.MRMultiPoint, NotifyDevice.IO_Address, 1);
                              System.Threading.Thread.Sleep(1000);
                          }
                      };
                    work.RunWorkerCompleted += (send, args) =>
                       {
                           if (args.Error != null)
                           {
                               Log.GetIns().WriteErrorLog(args.Error, Log.LogType.DEVICE);
                           }
                           work.Dispose();
                       };
                    work.RunWorkerAsync();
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
        void FpReceive_ReadSeriesDataComplete(object sender, System.Collections.Generic.Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                // Only the first key's value is compared, since a single-point read returns that
                // one point; with PointValue "1", a response of X="1" ends the wait.
                if (pointValue[pointValue.Keys.First()] == PointValue)
                {
                    // Prevents a repeat event from responses that arrive before the worker sees
                    // the flag.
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
