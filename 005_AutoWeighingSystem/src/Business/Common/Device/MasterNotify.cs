/*
 * Drives a PLC handshake for one device group over Fatek TCP: Start is written ON, then Request
 * ON, Receive is polled until it reads "1", Request is written OFF, Complete is polled until it
 * reads "0", and Start is written OFF, after which DeviceActionComplete reports "0". Each step is
 * launched from the completion event of the previous step's FatekProtocol instance. The is* flags
 * link each action to its handler: the action clears its flag, and the handler sets it and
 * advances only while it was clear. Write steps wait about 10 seconds and rerun themselves on a
 * new BackgroundWorker if no event arrived.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections;
using Common;
using AutoScale.BLL;
using System.Resources;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;

namespace AutoWeighingSystem.Business.Common.Device
{
    public class MasterNotify
    {
        /// <summary>
        /// Group whose listDevices must hold entries titled "Start", "Request", "Receive" and
        /// "Complete". Each step looks up its device by Title with FirstOrDefault, so a missing
        /// title yields null and the step throws into its catch. That catch only logs, which ends
        /// the sequence without any DeviceActionComplete call.
        /// </summary>
        Group NotifyGroup = null;

        /// <summary>
        /// Connection target for every read and write. Port is parsed with int.Parse on each call,
        /// so a non-numeric value throws inside the step and is logged.
        /// </summary>
        string IP = "";
        string Port ="";

        string StationNo = "";

        /// <summary>
        /// Raised with "0" when Start OFF has been written and the sequence is finished, and with
        /// "1" when DeviceAction finds the group unusable; the shown code sends no other values.
        /// </summary>
        public delegate void DeviceActionEventArgs(string ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// Scratch list that every step reassigns before each log write.
        /// </summary>
        ArrayList arrLog = new ArrayList();

        /// <summary>
        /// True means the step is idle or finished, false means it is waiting for its event.
        /// InitLoad resets all six to true.
        /// </summary>
        bool isStartON = true;
        bool isStartOFF = true;
        bool isRequestON = true;
        bool isRequestOFF = true;
        bool isReceive = true;
        bool isComplete = true;

        /// <summary>
        /// One protocol object per step, so each step's completion event is routed to its own
        /// handler.
        /// </summary>
        FatekProtocol FpStartON;
        FatekProtocol FpStartOFF;
        FatekProtocol FpRequestON;
        FatekProtocol FpRequestOFF;
        FatekProtocol FpReceive; 
        FatekProtocol FpComplete;

        /// <summary>
        /// 初始化PLC地址類
        /// </summary>
        /// <param name="NotifyGroup"></param>
        /// <param name="IP"></param>
        /// <param name="Port"></param>
        /// <param name="StationNo"></param>
        public MasterNotify(Group NotifyGroup,string IP,string Port,string StationNo)
        {
            this.NotifyGroup = NotifyGroup;

            this.IP = IP;
            this.Port = Port;

            this.StationNo = StationNo;

            FpStartON = new FatekProtocol();
            FpStartON.WriteSeriesDataComplete += FpStartON_WriteSeriesDataComplete;

            FpStartOFF = new FatekProtocol();
            FpStartOFF.WriteSeriesDataComplete += FpStartOFF_WriteSeriesDataComplete;

            FpRequestON = new FatekProtocol();
            FpRequestON.WriteSeriesDataComplete += FpRequestON_WriteSeriesDataComplete;

            FpRequestOFF = new FatekProtocol();
            FpRequestOFF.WriteSeriesDataComplete += FpRequestOFF_WriteSeriesDataComplete;
            
            FpReceive = new FatekProtocol();
            FpReceive.ReadSeriesDataComplete += FpReceive_ReadSeriesDataComplete;

            FpComplete = new FatekProtocol();
            FpComplete.ReadSeriesDataComplete += FpComplete_ReadSeriesDataComplete;
        }

        /// <summary>
        /// Entry point: checks the group, logs "Start ON" and runs StartONAction on a
        /// BackgroundWorker, so the caller returns at once while the waits that follow run
        /// elsewhere.
        /// </summary>
        public void DeviceAction()
        {
            try
            {
                // Only the count is checked, not the titles. A group of four devices without, for
                // example, "Receive" passes here and fails later at that step.
                if (NotifyGroup != null && NotifyGroup.listDevices != null && NotifyGroup.listDevices.Count >= 4)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Start ON");

                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += (send, args) =>
                        {
                            StartONAction();
                        };

                        b.RunWorkerCompleted += (send, args) =>
                        {
                            b.Dispose();
                        };

                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    // Group missing or holding fewer than four devices: reports "1" synchronously
                    // on the caller's thread.
                    DeviceActionComplete("1");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Puts every step back to idle. A later callback for any step then does nothing, because
        /// its handler only advances while its flag is false.
        /// </summary>
        public void InitLoad()
        {
            isComplete = true;
            isReceive = true;
            isRequestOFF = true;
            isRequestON = true;
            isStartOFF = true;
            isStartON = true;
        }

        /// <summary>
        /// Writes "1" to the Start device, then polls isStartON every 100 ms. The loop runs while
        /// iCount*100 &lt; 10000, so it makes at most 100 passes, about 10 seconds.
        /// FpStartON_WriteSeriesDataComplete sets the flag and moves on to Request ON.
        /// </summary>
        private void StartONAction()
        {
            try
            {
                // Cleared before the write, so a completion event raised during WriteSeriesData is
                // already accepted by the handler.
                isStartON = false;

                SystemClass.Device startDevice = NotifyGroup.listDevices.Where(t => t.Title == "Start").FirstOrDefault();

                FpStartON.WriteSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP, startDevice.IO_Address, new string[] { "1" });

                using (var t = new Task(() =>
                {
                    int iCount = 0;

                    while (iCount*100 < 10000)
                    {
                        if (isStartON)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        iCount++;  
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                }

                // No completion came within the wait, so the whole step, write included, is
                // repeated on a new BackgroundWorker. This repeats with no limit until the event
                // arrives or the step throws.
                if (!isStartON)//超時觸發
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += (send, args) =>
                        {
                            StartONAction();
                        };

                        b.RunWorkerCompleted += (send, args) =>
                        {
                            b.Dispose();
                        };

                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// The !isStartON guard makes the handler act once per attempt. A duplicate or late event
        /// after the flag is set is ignored, so Request ON is not started twice.
        /// </summary>
        private void FpStartON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (!isStartON)
            {
                isStartON = true;

                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>Start ON Complete");
                arrLog.Add("Request ON");

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                // RequestONAction is called directly here, so this handler does not return until
                // that method's wait has finished.
                RequestONAction();
            }
        }

        /// <summary>
        /// Same write-and-wait pattern as StartONAction, writing "0" to the Start device. It is
        /// reached from FpComplete_ReadSeriesDataComplete as the last step.
        /// </summary>
        private void StartOFFAction()
        {
            try
            {
                isStartOFF = false;

                SystemClass.Device startDevice = NotifyGroup.listDevices.Where(t => t.Title == "Start").FirstOrDefault();

                FpStartOFF.WriteSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP, startDevice.IO_Address, new string[] { "0" });
                using (var t = new Task(() =>
                {
                    int iCount = 0;
                    while (iCount * 100 < 10000)
                    {
                        if (isStartOFF)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        iCount++;
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isStartOFF)//超時觸發
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += (send, args) =>
                        {
                            StartOFFAction();
                        };

                        b.RunWorkerCompleted += (send, args) =>
                        {
                            b.Dispose();
                        };

                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Final step: sets isStartOFF and reports "0" through DeviceActionComplete. An exception
        /// thrown by a subscriber is caught and logged here.
        /// </summary>
        private void FpStartOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (!isStartOFF)
                {
                    isStartOFF = true;

                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Start OFF Compete");

                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                    DeviceActionComplete("0");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Writes "1" to the Request device, with the same 10-second wait and retry as
        /// StartONAction. Its handler goes on to GetReceiveON.
        /// </summary>
        private void RequestONAction()
        {
            try
            {
                isRequestON = false;

                SystemClass.Device requestDevice = NotifyGroup.listDevices.Where(t => t.Title == "Request").FirstOrDefault();
                FpRequestON.WriteSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP, requestDevice.IO_Address, new string[] { "1" });

                using (var t = new Task(() =>
                {
                    int iCount = 0;

                    while (iCount * 100 < 10000)
                    {
                        if (isRequestON)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        iCount++;
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isRequestON)//超時觸發
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += (send, args) =>
                        {
                            RequestONAction();
                        };

                        b.RunWorkerCompleted += (send, args) =>
                        {
                            b.Dispose();
                        };

                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpRequestON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (!isRequestON)
                {
                    isRequestON = true;

                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Request ON Complete");
                    arrLog.Add(NotifyGroup.Name + "=>GetReceiveON");

                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                    // GetReceiveON blocks in its polling loop, so this handler stays busy until
                    // Receive reads "1".
                    GetReceiveON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Writes "0" to the Request device, with the same wait and retry. Its handler goes on to
        /// GetCompleteOFF.
        /// </summary>
        private void RequestOFFAction()
        {
            try
            {
                isRequestOFF = false;

                SystemClass.Device requestDevice = NotifyGroup.listDevices.Where(t => t.Title == "Request").FirstOrDefault();

                FpRequestOFF.WriteSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP, requestDevice.IO_Address, new string[] { "0" });

                using (var t = new Task(() =>
                {
                    int iCount = 0;

                    while (iCount * 100 < 10000)
                    {
                        if (isRequestOFF)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        iCount++;
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isRequestOFF)//超時觸發
                {
                    using (BackgroundWorker b = new BackgroundWorker())
                    {
                        b.DoWork += (send, args) =>
                        {
                            RequestOFFAction();
                        };

                        b.RunWorkerCompleted += (send, args) =>
                        {
                            b.Dispose();
                        };

                        b.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpRequestOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (!isRequestOFF)
                {
                    isRequestOFF = true;
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Request OFF Complete");
                    arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF");

                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                    // GetCompleteOFF blocks while polling until Complete reads "0".
                    GetCompleteOFF();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Polls the Receive point with ReadSeriesData every 500 ms, with no timeout, until
        /// FpReceive_ReadSeriesDataComplete sets isReceive. The calling thread waits on the task
        /// the whole time.
        /// </summary>
        private void GetReceiveON()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetReceiveON Start");

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                using (var t = new Task(() =>
                {
                    // Cleared inside the task before the first read, so the handler accepts the
                    // first matching reply.
                    isReceive = false;

                    // If no "Receive" device exists, devicerReceive is null and the read throws.
                    // Task.Wait rethrows this as an AggregateException into the outer catch, which
                    // logs it.
                    SystemClass.Device devicerReceive = NotifyGroup.listDevices.Where(t1 => t1.Title == "Receive").FirstOrDefault();

                    while (true)
                    {
                        if (isReceive)
                        {
                            break;
                        }

                        // Reads one point per pass. Replies other than "1" leave isReceive false,
                        // and the loop continues.
                        FpReceive.ReadSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP_READ, devicerReceive.IO_Address, 1);

                        System.Threading.Thread.Sleep(500);
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Only the first entry of the reply is examined, and an empty reply is ignored. Reading
        /// "1" while waiting sets isReceive, which ends the polling loop on its next pass, and
        /// starts Request OFF.
        /// </summary>
        private void FpReceive_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                if (pointValue[pointValue.Keys.First()] == "1")
                {
                    if (!isReceive)
                    {
                        isReceive = true;

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>GetReceiveON Complete");
                        arrLog.Add(NotifyGroup.Name + "=>Request OFF");

                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                        RequestOFFAction();
                    }
                }
            }
        }

        /// <summary>
        /// Same polling loop as GetReceiveON, run on the Complete point and waiting for "0" instead
        /// of "1".
        /// </summary>
        private void GetCompleteOFF()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF Start");

                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                using (var t = new Task(() =>
                {
                    isComplete = false;

                    SystemClass.Device devicerComplete = NotifyGroup.listDevices.Where(t1 => t1.Title == "Complete").FirstOrDefault();

                    while (true)
                    {
                        if (isComplete)
                        {
                            break;
                        }

                        FpComplete.ReadSeriesData(IP, int.Parse(Port), StationNo, CommandCode.YH_FATEK_TCP_READ, devicerComplete.IO_Address, 1);

                        System.Threading.Thread.Sleep(500);
                    }

                }))
                {
                    t.Start();
                    t.Wait();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Ends the Complete polling once the point reads "0", then writes Start OFF. Other values,
        /// empty replies and replies arriving after the flag is set are ignored.
        /// </summary>
        private void FpComplete_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    if (!isComplete)
                    {
                        isComplete = true;

                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF Complete");
                        arrLog.Add(NotifyGroup.Name + "=>Start OFF");

                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                        StartOFFAction();
                    }
                }
            }
        }

    }

}
