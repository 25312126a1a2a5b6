/*
 * Runs a handshake with a PLC over one device group. It sets Start on and then Request on, waits
 * for Receive to read 1, and sets Request off. It then waits for Complete to read 0, sets Start
 * off and raises DeviceActionComplete with "0". Each step is started from the completion callback
 * of the step before it. Each step has its own protocol object and flag: false means pending, true
 * means finished or idle. Write steps resend every 3 seconds until acknowledged, and read steps
 * poll once per second. InitLoad sets every flag to true, which ends waits and makes late
 * callbacks be ignored.
 */
using Common;
using DeviceService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Business.Common.GroupDevice
{
    public class PCRequestHandshake
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);
        /// <summary>
        /// Raised with "0" after the sequence ends with Start off, or with "1" when DeviceAction
        /// finds too few devices in the group.
        /// </summary>
        public event DeviceActionEventArgs DeviceActionComplete;
        SystemClass.Group NotifyGroup = null;
        /// <summary>
        /// Port is kept as text and parsed on every PLC call, so an invalid value throws inside
        /// each step and is logged by that step's catch.
        /// </summary>
        string IP = "", Port = "";
        string StationNo = "";
        /// <summary>
        /// One protocol object per step, so each completion event leads to exactly one handler.
        /// </summary>
        FatekProtocol FpStartON, FpStartOFF, FpRequestON, FpRequestOFF, FpReceive, FpComplete;
        System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
        /// <summary>
        /// A flag is false only while its step is pending; each handler acts only on false, so a
        /// duplicate or late callback does nothing.
        /// </summary>
        bool isStartON = true, isStartOFF = true, isRequestON = true, isRequestOFF = true, isReceive = true, isComplete = true;
        public PCRequestHandshake(SystemClass.Group NotifyGroup, string IP, string Port, string StationNo)
        {
            this.NotifyGroup = NotifyGroup;
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            // Handlers are attached through the FatekProtocolYH cast: the four write steps listen
            // to WriteSeriesDataComplete, and the Receive and Complete reads listen to
            // ReadSeriesDataComplete.
            FpStartON = new FatekProtocol();
            ((FatekProtocolYH)FpStartON).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpStartON_WriteSeriesDataComplete);
            FpStartOFF = new FatekProtocol();
            ((FatekProtocolYH)FpStartOFF).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpStartOFF_WriteSeriesDataComplete);
            FpRequestON = new FatekProtocol();
            ((FatekProtocolYH)FpRequestON).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpRequestON_WriteSeriesDataComplete);
            FpRequestOFF = new FatekProtocol();
            ((FatekProtocolYH)FpRequestOFF).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpRequestOFF_WriteSeriesDataComplete);
            FpReceive = new FatekProtocol();
            ((FatekProtocolYH)FpReceive).ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpReceive_ReadSeriesDataComplete);
            FpComplete = new FatekProtocol();
            ((FatekProtocolYH)FpComplete).ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpComplete_ReadSeriesDataComplete);
        }

        #region Do Device Action
        public void DeviceAction()
        {
            try
            {
                // The check counts devices, not titles. Later steps look up Start, Request,
                // Receive and Complete by Title, so a group of four or more that lacks one of
                // these stops at that step.
                if (NotifyGroup != null && NotifyGroup.listDevices != null && NotifyGroup.listDevices.Count >= 4)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Start ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                    // The chain starts on a worker so the caller is not blocked by the retry
                    // waits.
                    using (BackgroundWorker BkW = new BackgroundWorker())
                    {
                        BkW.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            StartONAction();
                        });
                        BkW.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            BkW.Dispose();
                        });
                        BkW.RunWorkerAsync();
                    }
                }
                else
                {
                    // Reported at once on the calling thread with "1"; nothing is written to the
                    // PLC.
                    DeviceActionComplete("1");
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Marks every step as finished. Pending wait and polling loops exit at their next check,
        /// later callbacks are ignored, and a write step whose wait then sees true schedules no
        /// resend.
        /// </summary>
        public void InitLoad()
        {
            this.isComplete = true;
            this.isReceive = true;
            this.isRequestOFF = true;
            this.isRequestON = true;
            this.isStartOFF = true;
            this.isStartON = true;
        }
        #endregion Do Device Action

        #region Start ON
        private void StartONAction()
        {
            try
            {
                // Cleared before sending, so the completion handler, which acts only on false,
                // accepts the acknowledgment of this write.
                isStartON = false;
                // If no device has Title "Start", curDevice is null and the write call throws; the
                // catch logs it and no resend is scheduled.
                SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Start").FirstOrDefault<SystemClass.Device>();
                ((FatekProtocolYH)FpStartON).WriteSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.WRITE_MANY_COIL, curDevice.IO_Address, new string[1] { "1" });
                // Waits up to 3 seconds in 100 ms steps: i runs from 0 to 29, so there are at most
                // 30 sleeps, and the loop leaves early once the handler sets isStartON.
                Task task = new Task(new Action(() =>
                {
                    int i = 0;
                    while (i * 100 < 3000)
                    {
                        if (isStartON == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }));
                task.Start();
                // Blocks this worker until the wait task ends; the flag is then read again to
                // choose between finishing and resending.
                task.Wait();
                task.Dispose();
                // Still false means no acknowledgment arrived. A new worker calls StartONAction
                // again, which resends the coil write and waits another 3 seconds, repeating until
                // acknowledged or until InitLoad sets the flag.
                if (isStartON == false) //false=>未完工
                {
                    using (BackgroundWorker BkW = new BackgroundWorker())
                    {
                        BkW.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            StartONAction();
                        });
                        BkW.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            BkW.Dispose();
                        });
                        BkW.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Runs when the Start ON write is acknowledged; the payload is not inspected. Calling
        /// RequestONAction here is what moves the sequence on, so the next step starts from this
        /// callback rather than from StartONAction.
        /// </summary>
        private void FpStartON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (isStartON == false)
            {//如果當前還是未完成
                isStartON = true;
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>Start ON Complete");
                arrLog.Add("Request ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                RequestONAction();
            }
        }

        /// <summary>
        /// Last write step: the same send, wait and resend pattern as StartONAction, but it writes
        /// 0 to the Start address. It is started from FpComplete_ReadSeriesDataComplete.
        /// </summary>
        private void StartOFFAction()
        {
            try
            {
                isStartOFF = false;
                SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Start").FirstOrDefault<SystemClass.Device>();
                ((FatekProtocolYH)FpStartOFF).WriteSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.WRITE_MANY_COIL, curDevice.IO_Address, new string[1] { "0" });
                Task task = new Task(new Action(() =>
                {
                    int i = 0;
                    while (i * 100 < 3000)
                    {
                        if (isStartOFF == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }));
                task.Start();
                task.Wait();
                task.Dispose();
                if (isStartOFF == false) //false=>未完工
                {
                    using (BackgroundWorker BkW = new BackgroundWorker())
                    {
                        BkW.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            StartOFFAction();
                        });
                        BkW.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            BkW.Dispose();
                        });
                        BkW.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Handles the last acknowledgment and ends the sequence with "0". Every flag is true at
        /// this point, so a following DeviceAction starts from an idle state.
        /// </summary>
        private void FpStartOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (isStartOFF == false)
                {//如果當前還是未完成
                    isStartOFF = true;
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Start OFF Compete");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                    DeviceActionComplete("0");
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion Start ON

        #region Request ON
        /// <summary>
        /// Writes 1 to the Request address, with the same 3 second wait and resend loop as
        /// StartONAction.
        /// </summary>
        private void RequestONAction()
        {
            try
            {
                isRequestON = false;
                SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Request").FirstOrDefault<SystemClass.Device>();
                ((FatekProtocolYH)FpRequestON).WriteSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.WRITE_MANY_COIL, curDevice.IO_Address, new string[1] { "1" });
                Task task = new Task(new Action(() =>
                {
                    int i = 0;
                    while (i * 100 < 3000)
                    {
                        if (isRequestON == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }));
                task.Start();
                task.Wait();
                task.Dispose();
                if (isRequestON == false) //false=>未完工
                {
                    using (BackgroundWorker BkW = new BackgroundWorker())
                    {
                        BkW.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            RequestONAction();
                        });
                        BkW.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            BkW.Dispose();
                        });
                        BkW.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// After Request ON is acknowledged, GetReceiveON is called from inside this handler and
        /// blocks it until Receive reads 1.
        /// </summary>
        private void FpRequestON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (isRequestON == false)
                {//如果當前還是未完成
                    // Set before GetReceiveON is called, so a repeated acknowledgment cannot start
                    // a second polling loop.
                    isRequestON = true;
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Request ON Complete");
                    arrLog.Add(NotifyGroup.Name + "=>GetReceiveON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                    GetReceiveON();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Writes 0 to the Request address once Receive has reported 1, using the same wait and
        /// resend pattern.
        /// </summary>
        private void RequestOFFAction()
        {
            try
            {
                isRequestOFF = false;
                SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Request").FirstOrDefault<SystemClass.Device>();
                ((FatekProtocolYH)FpRequestOFF).WriteSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.WRITE_MANY_COIL, curDevice.IO_Address, new string[1] { "0" });
                Task task = new Task(new Action(() =>
                {
                    int i = 0;
                    while (i * 100 < 3000)
                    {
                        if (isRequestOFF == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }));
                task.Start();
                task.Wait();
                task.Dispose();
                if (isRequestOFF == false) //false=>未完工
                {
                    using (BackgroundWorker BkW = new BackgroundWorker())
                    {
                        BkW.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            RequestOFFAction();
                        });
                        BkW.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            BkW.Dispose();
                        });
                        BkW.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Request OFF acknowledged: moves on to polling Complete until it reads 0.
        /// </summary>
        private void FpRequestOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (isRequestOFF == false)
                {//如果當前還是未完成
                    isRequestOFF = true;
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(NotifyGroup.Name + "=>Request OFF Complete");
                    arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                    GetCompleteOFF();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion Request ON

        #region Get ReceiveON
        /// <summary>
        /// Polls the Receive contact once per second until FpReceive_ReadSeriesDataComplete sees 1.
        /// There is no time limit, so only a reading of 1 or a call to InitLoad ends it.
        /// </summary>
        private void GetReceiveON()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetReceiveON Start");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                Task task = new Task(new Action(() =>
                {
                    // Cleared inside the task before the first read, so the handler accepts the
                    // first matching reply.
                    isReceive = false;
                    SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Receive").FirstOrDefault<SystemClass.Device>();
                    // Each pass sends a read request for one point and returns; the reply arrives
                    // later through ReadSeriesDataComplete, not as a return value.
                    while (true)
                    {
                        if (isReceive == true)
                        {
                            break;
                        }
                        ((FatekProtocolYH)FpReceive).ReadSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.READ_CONTACT, curDevice.IO_Address, 1);
                        System.Threading.Thread.Sleep(1000);
                    }
                }));
                task.Start();
                task.Wait();
                task.Dispose();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Only the value under the first key of the reply is checked, and an empty reply is
        /// ignored until the next poll. A reading of "1" while the step is pending moves the
        /// sequence to Request OFF.
        /// </summary>
        private void FpReceive_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                if (pointValue[pointValue.Keys.First()] == "1")
                {
                    if (isReceive == false)
                    {//如果當前還是未完成
                        isReceive = true;
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>GetReceiveON Complete");
                        arrLog.Add(NotifyGroup.Name + "=>Request OFF");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                        RequestOFFAction();
                    }
                }
            }
            else
            {

            }
        }
        #endregion Get ReceiveON

        #region Get CompleteOFF
        /// <summary>
        /// Same polling as GetReceiveON, but on the Complete contact, waiting for it to read 0.
        /// </summary>
        private void GetCompleteOFF()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF Start");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                Task task = new Task(new Action(() =>
                {
                    isComplete = false;
                    SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Complete").FirstOrDefault<SystemClass.Device>();
                    while (true)
                    {
                        if (isComplete == true)
                        {
                            break;
                        }
                        ((FatekProtocolYH)FpComplete).ReadSeriesData(IP, Int32.Parse(Port), StationNo, CommandCode.READ_CONTACT, curDevice.IO_Address, 1);
                        System.Threading.Thread.Sleep(1000);
                    }
                }));
                task.Start();
                task.Wait();
                task.Dispose();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Completes on a "0" reading, the opposite level from the Receive step, and then starts
        /// the final Start OFF write.
        /// </summary>
        private void FpComplete_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue.Count > 0)
            {
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    if (isComplete == false)
                    {//如果當前還是未完成
                        isComplete = true;
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>GetCompleteOFF Complete");
                        arrLog.Add(NotifyGroup.Name + "=>Start OFF");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                        StartOFFAction();
                    }
                }
            }
            else
            {
                
            }
        }
        #endregion Get CompleteOFF
    }
}
