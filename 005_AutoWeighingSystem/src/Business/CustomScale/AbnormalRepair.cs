/*
 * Runs a repair hand-off with the PLC reached through the device service named "Scale01". A
 * PLCRepuestHandshake watches inputs copied from the "RepairReceive" group, and each of its event
 * handlers calls the next handshake step. When the handshake ends, repair mode turns on, the
 * AbnormalRepairPA window is shown and ard reads data; the window's actions then either save
 * through ard or abandon the operation. KeepON and KeepOFF write 1 or 0 to the "RepairKeep" device
 * titled "1", wait up to about three seconds for the write to be confirmed, and retry on a
 * background thread if it is not. Progress is mirrored into SystemSetting.RepairState, the grid
 * lengths of RealTimeValue.AbnormalRepairNotify, key B of section AR in AbnormalRepairState.ini,
 * and four bool events that are always raised with true.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Common;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// Each instance owns one handshake, one data handler and one window, and shares its repair
    /// state with the rest of the program through static settings.
    /// </summary>
    public class AbnormalRepair
    {
        #region 全局变量

        /// <summary>
        /// Its IP, port and station number address every PLC write and the handshake, and its
        /// groups supply the addresses, so a missing entry makes the constructor, KeepON or KeepOFF
        /// throw and only log.
        /// </summary>
        DeviceService.Device.DeviceService deviceService;
        /// <summary>
        /// Copy of the "RepairReceive" inputs read by H_Abnormal, with one single-point entry per
        /// device.
        /// </summary>
        DeviceService.Device.Group AbnormalReceiveGroup;
        public PLCRepuestHandshake H_Abnormal;

        DeviceService.Device.Group RepairReceiveGroup;
        public PCRequestHandshake H_Repair;

        AbnormalRepairData ard;
        /// <summary>
        /// Set false before each KeepON write and back to true by FpKeepON's completion callback;
        /// it starts true so that no write is pending before the first one.
        /// </summary>
        bool isKeepON = true;
        bool isKeepOFF = true;

        /// <summary>
        /// There are separate protocol objects for the 1 and 0 writes, so each completion callback
        /// sets only its own flag.
        /// </summary>
        DeviceService.FatekProtocol FpKeepON;
        DeviceService.FatekProtocol FpKeepOFF;

        /// <summary>
        /// Holds the named mutex from SysteSetting_RepairStateChange; while a mutex of that name
        /// exists, later calls get createdNew false and show WinAr again instead of building a new
        /// window.
        /// </summary>
        System.Threading.Mutex myMutex = null;

        /// <summary>
        /// Created on the UI thread and wired back to this class; it stays null if the mutex
        /// already existed the first time a window was needed.
        /// </summary>
        AbnormalRepairPA WinAr;
        
        #endregion

        #region 监听

        /// <summary>
        /// 保存完成事件
        /// </summary>
        public event AbnormalRepairChangeEventArgs ARSaveEntity;

        /// <summary>
        /// 运维完成事件
        /// </summary>
        public event AbnormalRepairChangeEventArgs ARRepairEntity;

        /// <summary>
        /// 系信号复位
        /// </summary>
        public event AbnormalRepairChangeEventArgs ARRepairReset;

        /// <summary>
        /// 给PLC下发复位信号
        /// </summary>
        public event AbnormalRepairChangeEventArgs ARPauseON;

        #endregion

        /// <summary>
        /// deviceService must be found first, because every later step reads its groups or its
        /// address.
        /// </summary>
        public AbnormalRepair()
        {
            try
            {
                // FirstOrDefault gives null when no service is named "Scale01"; the first
                // dereference below then throws, and the catch only logs it, leaving the object
                // partly built.
                this.deviceService = SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == "Scale01").FirstOrDefault();

                ard = new AbnormalRepairData();
                // RepairComplete and SaveComplete are where ard hands control back: the first ends
                // repair mode, the second finishes a save.
                ard.RepairComplete += new Action<string>(ard_RepairComplete);
                ard.SaveComplete += new Action<string>(ard_SaveComplete);

                FpKeepON = new FatekProtocol();
                FpKeepON.WriteSeriesDataComplete += FpKeepON_WriteSeriesDataComplete;
                FpKeepOFF = new FatekProtocol();
                FpKeepOFF.WriteSeriesDataComplete += FpKeepOFF_WriteSeriesDataComplete;

                this.AbnormalReceiveGroup = new Group();
                this.AbnormalReceiveGroup.Name = "AbnormalReceive";
                this.AbnormalReceiveGroup.listDevices = new List<Device>();
                // Each device is copied with Length 1, Step 1, Byte 0 and DataType 0, keeping its
                // address and title, so the configured group objects themselves are not modified.
                foreach (Device d in deviceService.listGroups.Where(n => n.Name == "RepairReceive").FirstOrDefault().listDevices)
                {
                    this.AbnormalReceiveGroup.listDevices.Add(new Device() { IO_Address = d.IO_Address, Length = 1, Step = 1, Byte = 0, DataType = 0, Title = d.Title });
                }
                this.H_Abnormal = new PLCRepuestHandshake(AbnormalReceiveGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
                // The handlers form a chain: DeviceActionComplete leads to ReceiveONAction,
                // ReceiveActionStart to GetRequestOFF, RequestActionComplete to ReceiveOFFAction,
                // and ReceiveActionComplete enters repair mode.
                this.H_Abnormal.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_Abnormal_DeviceActionComplete);
                this.H_Abnormal.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_Abnormal_RequestActionComplete);
                this.H_Abnormal.ReceiveActionStart += new PLCRepuestHandshake.DeviceActionEventArgs(H_Abnormal_ReceiveActionStart);
                this.H_Abnormal.ReceiveActionComplete += H_Abnormal_ReceiveActionComplete;

                
                // If repair mode is already on when this object is built, the window and the
                // repair layout are shown straight away.
                if (SystemClass.SystemSetting.RepairState)
                {
                    SysteSetting_RepairStateChange(true);
                }
                
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        /// <summary>
        /// 保持“允许运维”信号
        /// </summary>
        public void KeepON()
        {            
            try
            {
                // The flag is cleared before the write, so only a completion that arrives after it
                // can end the wait below.
                isKeepON = false;
                // This throws if the "RepairKeep" group or its device titled "1" is missing; the
                // catch logs it and no retry is scheduled.
                Device KeepOn = deviceService.listGroups.ToList().Where(g => g.Name == "RepairKeep").FirstOrDefault().listDevices.Where(t => t.Title == "1").FirstOrDefault();
                FpKeepON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.Write, KeepOn.IO_Address, new string[] { "1" });//让PLC能够接收到
                using (System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
                        {
                            // Polls every 100 ms for i from 0 to 29, so the caller blocks for at
                            // most about 3 seconds and is released early once
                            // FpKeepON_WriteSeriesDataComplete sets isKeepON.
                            for (int i = 0; i * 100 < 3000; i++)
                            {
                                if (isKeepON)
                                {
                                    return;
                                }
                                Thread.Sleep(100);
                            }
                        }))
                {
                    t.Start();
                    t.Wait();
                }
                // With no confirmation in time, KeepON runs again on a BackgroundWorker and this
                // call returns; each unconfirmed attempt schedules another, about every 3 seconds,
                // until a write is confirmed.
                if (!isKeepON)
                {
                    using (BackgroundWorker BKWorkerReconnect = new BackgroundWorker())
                    {
                        BKWorkerReconnect.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            KeepON();
                        };
                        BKWorkerReconnect.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            BKWorkerReconnect.Dispose();
                        };
                        BKWorkerReconnect.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        void FpKeepON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Only the flag is set; the returned point values are ignored.
            isKeepON = true;
        }

        /// <summary>
        /// 保持“运维完成”信号
        /// </summary>
        public void KeepOFF()
        {
            try
            {
                // Mirrors KeepON with its own flag and protocol object but writes 0 to the same
                // "RepairKeep" address, with the same 3-second wait and background retry.
                isKeepOFF = false;
                Device KeepOn = deviceService.listGroups.ToList().Where(g => g.Name == "RepairKeep").FirstOrDefault().listDevices.Where(t => t.Title == "1").FirstOrDefault();
                FpKeepOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.Write, KeepOn.IO_Address, new string[] { "0" });//让PLC能够接收到
                using (System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
                {
                    for (int i = 0; i * 100 < 3000; i++)
                    {
                        if (isKeepOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    t.Start();
                    t.Wait();
                }
                if (!isKeepOFF)
                {
                    using (BackgroundWorker BKWorkerReconnect = new BackgroundWorker())
                    {
                        BKWorkerReconnect.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            KeepOFF();
                        };
                        BKWorkerReconnect.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            BKWorkerReconnect.Dispose();
                        };
                        BKWorkerReconnect.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        void FpKeepOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Releases the wait in KeepOFF; the point values are ignored.
            isKeepOFF = true;
        }

        /// <summary>
        /// “允许异常申请”返回动作
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_Abnormal_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // This is the first step after the PLC's request is acknowledged: ARPauseON is
                // raised, KeepON blocks for up to about 3 seconds, and a fixed 1-second pause
                // follows before ReceiveONAction.
                if (ARPauseON != null)
                {
                    ARPauseON(true);
                }
                //给PLC发送允许运维信号
                KeepON();               
                Thread.Sleep(1000);

                //读取PLC端数据
                if (H_Abnormal != null)
                {
                    H_Abnormal.ReceiveONAction();
                }
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        /// <summary>
        /// “运维信号”接收结束动作
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_Abnormal_ReceiveActionStart(object ActionEventArgs)
        {
            try
            {
                //给PLC发送运维信号诶
                if (H_Abnormal != null)
                {
                    // When receiving starts, the handshake continues with GetRequestOFF on the
                    // same object.
                    H_Abnormal.GetRequestOFF();
                }
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        /// <summary>
        /// “保存数据信号”解析动作
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_Abnormal_RequestActionComplete(object ActionEventArgs)
        {
            if (H_Abnormal != null)
            {
                // When the request side completes, the handshake is continued with
                // ReceiveOFFAction.
                H_Abnormal.ReceiveOFFAction();
            }
        }

        void H_Abnormal_ReceiveActionComplete(object ActionEventArgs)
        {
            try
            {
                // In this last handshake step, SysteSetting_RepairStateChange(false) sets
                // SaveLength to 1* and RepairLength to 0* and shows the window; saving stays
                // disabled until ard reports SaveComplete.
                SystemClass.SystemSetting.RepairState = true;
                SysteSetting_RepairStateChange(false);
                RealTimeValue.AbnormalRepairNotify.SaveCompleteEnable = false;
                // cancel is reset before Read, because the give-up handlers leave it true.
                ard.cancel = false;
                ard.Read(1);//接收PLC保存数据                
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        #region 用户接口

        void ard_SaveComplete(string obj)
        {
            try
            {
                // Once ard finishes saving, saving is enabled again and key B becomes "1"; after
                // ARSaveEntity, WinAr_SaveComplete raises ARRepairReset and closes the window.
                RealTimeValue.AbnormalRepairNotify.SaveCompleteEnable = true;
                INIHelper.Write("AR", "B", "1", AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepairState.ini");
                if (ARSaveEntity != null)
                {
                    ARSaveEntity(true);
                }
                WinAr_SaveComplete();
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        /// <summary>
        /// 保存“运维数据”
        /// </summary>
        public void RepairData()
        {
            try
            {
                // ARRepairEntity is raised before ard.Write; the RepairComplete event that ard
                // raises afterwards ends repair mode in ard_RepairComplete.
                if (ARRepairEntity != null)
                {
                    ARRepairEntity(true);
                }
                ard.cancel = false;
                ard.Write(1);//可以保存数据了
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        void ard_RepairComplete(string obj)
        {
            try
            {
                KeepOFF();
                INIHelper.Write("AR", "B", "0", AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepairState.ini");
                SystemClass.SystemSetting.RepairState = false;
                RealTimeValue.AbnormalRepairNotify.RepairH = new GridLength(0, GridUnitType.Star);
                RealTimeValue.AbnormalRepairNotify.RepairC = new GridLength(1, GridUnitType.Star);
                if (WinAr != null)
                {
                    // The window is closed through the dispatcher because it belongs to the UI
                    // thread; Invoke blocks until Close has run.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            WinAr.Close();
                        }
                        catch (Exception E)
                        {
                            Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                        }
                    }));
                }                
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        void H_Repair_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
            }
            catch (Exception E)
            {
                Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
            }
        }

        /// <summary>
        /// 运维状态切换事件
        /// </summary>
        /// <param name="State"></param>
        public void SysteSetting_RepairStateChange(bool State)
        {
            // For example, State true gives RepairLength 1*, SaveLength 0*, RepairH 1* and RepairC
            // 0*; false swaps only RepairLength and SaveLength and leaves RepairH and RepairC
            // unchanged.
            RealTimeValue.AbnormalRepairNotify.RepairLength = State ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Star);
            RealTimeValue.AbnormalRepairNotify.SaveLength = !State ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Star);
            if (State)
            {
                RealTimeValue.AbnormalRepairNotify.RepairH = new GridLength(1, GridUnitType.Star);
                RealTimeValue.AbnormalRepairNotify.RepairC = new GridLength(0, GridUnitType.Star);                
            }

            bool ret = false;
            try
            {
                // ret receives createdNew, which is true only when no mutex named
                // "AbnormalRepairPA" was already open in this or another process; an exception is
                // swallowed and leaves ret false.
                myMutex = new Mutex(true, "AbnormalRepairPA", out ret);
            }
            catch (Exception)
            {               
            }
            if (ret)
            {
                // The window is built and shown on the UI thread, with its four actions routed
                // back to this class.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        WinAr = new AbnormalRepairPA();
                        WinAr.RepairData += new Action(WinAr_RepairData);
                        WinAr.GiveUpData += new Action(WinAr_GiveUpData);
                        WinAr.GiveUpSave += new Action(WinAr_GiveUpSave);
                        WinAr.SaveComplete += new Action(WinAr_SaveComplete);
                        WinAr.Show();
                    }
                    catch (Exception E)
                    {
                        Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                    }
                }));
            }
            else
            {
                // When the mutex already existed, the window built earlier by this object, if
                // there is one, is shown again.
                if (WinAr != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            WinAr.Show();
                        }
                        catch (Exception E)
                        {
                            Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                        }
                    }));                    
                }
            }
        }

        void WinAr_SaveComplete()
        {
            // This is the shared end of a successful save, reached from ard_SaveComplete and from
            // the window's SaveComplete action; ARRepairReset is raised before the window closes.
            if (ARRepairReset != null)
            {
                ARRepairReset(true);
            }
            if (WinAr != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        WinAr.Close();
                    }
                    catch (Exception E)
                    {
                        Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                    }
                }));
            }
        }

        void WinAr_GiveUpSave()
        {
            // Abandoning the save sets cancel on ard and clears repair mode and key B; the window
            // closes before KeepOFF writes 0, and ARRepairReset is not raised.
            if (ard != null)
            {
                ard.cancel = true;
                SystemClass.SystemSetting.RepairState = false;
                INIHelper.Write("AR", "B", "0", AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepairState.ini");
            }
            if (WinAr != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        WinAr.Close();
                    }
                    catch (Exception E)
                    {
                        Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                    }
                }));
            }
            KeepOFF();
        }

        void WinAr_GiveUpData()
        {
            // Abandoning the repair data clears repair mode and key B, cancels ard and writes 0
            // through KeepOFF; ARRepairReset is raised before the window closes.
            SystemClass.SystemSetting.RepairState = false;
            INIHelper.Write("AR", "B", "0", AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepairState.ini");
            if (ard != null)
            {
                ard.cancel = true;
            }
            KeepOFF();
            if (ARRepairReset != null)
            {
                ARRepairReset(true);//异常申请复位
            }

            if (WinAr != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        WinAr.Close();
                    }
                    catch (Exception E)
                    {
                        Log.GetIns().WriteErrorLog(E, Log.LogType.Communicat);
                    }
                }));
            }
        }

        /// <summary>
        /// 保存运维数据并复位
        /// </summary>
        void WinAr_RepairData()
        {
            // The window's RepairData action goes straight through this method to RepairData.
            RepairData();
        }

        /// <summary>
        /// 用户接口
        /// 异常申请事件
        /// </summary>
        /// <param name="State"></param>
        public delegate void AbnormalRepairChangeEventArgs(bool State);

        #endregion
    }
}
