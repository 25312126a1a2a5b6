/*
 * Drives the PLC handshakes and per-scale state changes of a weighing machine control.
 * SystemReadyON and SystemReadyOFF write 1 or 0 to the PCReady point. Each then blocks for up to
 * about five seconds, waiting for its write-complete handler to set isReadyON or isReadyOFF, and
 * retries on a background worker when no completion arrives. A completed OFF write chains into the
 * metering-stop handshake, whose completion disposes the real-time value holders; a completed
 * system reset calls OnSystemReset and then starts the restart handshake. The Scale_ methods take
 * a scale code ("1" host, "2" deputy, "3" liquid), set or clear flags and values on the matching
 * RealTimeValue holder, and forward to On... hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using LogType = Common.Log.LogType;
using Device = DeviceService.Device.Device;
using Group = DeviceService.Device.Group;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 自訂義機體元件集合(WorkflowHalfAutomation)
    /// </summary>
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// 系統啟動
        /// </summary>
        private void SystemReadyON()
        {
            // Locates the device titled "PCReady" in the "OtherParameter" group and writes "1" to
            // its IO address. If either lookup finds nothing, the resulting NullReferenceException
            // is caught below and logged, and no retry is scheduled. isReadyON is cleared before
            // the write so the wait below does not end on a flag left true by an earlier
            // successful run.
            try
            {
                // 初始化
                isReadyON = false;

                // 標籤
                Device _device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault()
                    .listDevices.Where(t => t.Title == "PCReady").FirstOrDefault();

                // 設定要寫入 PLC 的 IO 點及數值
                ((FatekProtocolYH)FpSystemReadyON)
                    .WriteSeriesData(deviceService.IP, deviceService.Port,
                        deviceService.StationNo,
                        CommandCode.WR, 
                        _device.IO_Address,new string[] { "1" });

                // The polling task reads isReadyON while FpSystemReadyON_WriteSeriesDataComplete
                // sets it from the write's completion, so the two share this field across threads.
                using (var task1 = new Task(() =>
                       {
                           // totalTimes counts 100 ms sleeps, and the loop runs while totalTimes *
                           // 100 < 5000. That allows at most 50 sleeps, about 5 seconds, before
                           // giving up. For example, if the completion arrives after 1.2 s, the
                           // check at totalTimes 12 breaks out.
                           int totalTimes = 0;

                           while ((totalTimes * 100) < 5000)
                           {
                               // 完成
                               if (isReadyON)
                                   break;

                               System.Threading.Thread.Sleep(100);
                               totalTimes++;
                           }
                       }))
                {
                    // Wait blocks the calling thread for the whole poll, so a caller on the UI
                    // thread stalls for up to about 5 seconds; the task only runs the loop and
                    // does not free the caller.
                    task1.Start();
                    task1.Wait();
                    task1.Dispose();
                }

                // When the flag is still false after the timeout, the whole procedure runs again
                // on a BackgroundWorker, rewriting "1" and waiting again. Each failed pass
                // schedules another worker, so retries continue until a completion is seen or an
                // exception is thrown.
                if (!isReadyON)
                {
                    // 失敗則重新寫入直到成功為止
                    using (BackgroundWorker bgWrite = new BackgroundWorker())
                    {
                        bgWrite.DoWork += (send, args) =>
                        {
                            // This recursive call re-reads the device, resets isReadyON and starts
                            // a fresh 5 second wait on the worker's thread rather than on the
                            // original caller's.
                            SystemReadyON();
                        };

                        bgWrite.RunWorkerCompleted += (send, args) =>
                        {
                            bgWrite.Dispose();
                        };

                        // Start Backgrond Job
                        bgWrite.RunWorkerAsync();
                    }
                }
                else
                {
                    // On success nothing more is needed here; the change to Ready and the log
                    // entry happen in the completion handler.
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the device lookup, the PLC write or the wait end this attempt
                // here with only a log entry and no further retry.
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        
        /// <summary>
        /// Write-complete handler for the ON write. Setting isReadyON is what lets the polling loop
        /// in SystemReadyON stop early, and this is where MState is set to Ready. The pointValue
        /// dictionary is not read.
        /// </summary>
        private void FpSystemReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyON = true;

                // 系統狀態
                MState = RunningState.Ready;

                // arrLog is a field that is replaced with a new list before each log call, so
                // entries from other handlers are not carried into this one.
                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 ON 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 系統關閉
        /// </summary>
        private void SystemReadyOFF()
        {
            // Same sequence as SystemReadyON, using the value "0" and the isReadyOFF flag: write,
            // poll for up to about 5 seconds, and retry on a background worker until the OFF
            // completion handler sets the flag.
            try
            {
                // 初始化
                isReadyOFF = false;

                // 標籤
                Device _device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault()
                    .listDevices.Where(t => t.Title == "PCReady").FirstOrDefault();

                // 設定要寫入 PLC 的 IO 點及數值
                ((FatekProtocolYH)FpSystemReadyOFF)
                    .WriteSeriesData(deviceService.IP, deviceService.Port,
                        deviceService.StationNo,
                        CommandCode.WR, 
                        _device.IO_Address, 
                        new string[] { "0" });

                using (var task1 = new Task(() =>
                {
                    int totalTimes = 0;

                    while ((totalTimes * 100) < 5000)
                    {
                        // 完成
                        if (isReadyOFF)
                            break;

                        System.Threading.Thread.Sleep(100);
                        totalTimes++;
                    }
                }))
                {
                    task1.Start();
                    task1.Wait();
                    task1.Dispose();
                }

                // Retries carry on for as long as no OFF completion arrives, and each one blocks
                // its worker thread for up to 5 seconds.
                if (!isReadyOFF)
                {
                    // 失敗則重新寫入直到成功為止
                    using (BackgroundWorker bgWrite = new BackgroundWorker())
                    {
                        bgWrite.DoWork += (send, args) =>
                        {
                            SystemReadyOFF();
                        };

                        bgWrite.RunWorkerCompleted += (send, args) =>
                        {
                            bgWrite.Dispose();
                        };

                        // Start Backgrond Job
                        bgWrite.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// The OFF completion does more than the ON one: after flagging success and logging, it
        /// starts the metering-stop handshake. Stopping the system therefore goes PCReady 0, then
        /// metering stop, then disposal of the real-time value holders. MState is not changed here.
        /// </summary>
        private void FpSystemReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyOFF = true;

                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 OFF 成功");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                // 計量終止交握
                MeteringStopRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 計量終止交握
        /// </summary>
        private void MeteringStopRun()
        {
            // Does nothing when the metering-stop handshake object is null, in which case the
            // real-time values are not disposed either. DeviceAction only starts the handshake;
            // its completion arrives in H_MeteringStop_DeviceActionComplete.
            try
            {
                // 計量終止交握
                if (H_MeteringStop != null)
                {
                    // 系統狀態
                    MState = MState;

                    // 初始化
                    arrLog = new ArrayList();
                    arrLog.Add("计量终止交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                    H_MeteringStop.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 計量終止交握 ~ Complete EventHnadler
        /// </summary>
        /// <param name="ActionEventArgs">Hanshake PLC回傳的數值(包含server IP/Port)</param>
        private void H_MeteringStop_DeviceActionComplete(object ActionEventArgs)
        {
            // Runs when the PLC completes the metering-stop handshake; the argument is not used.
            // The five holders are disposed in order inside one try, so an exception from any
            // Dispose leaves the later ones undisposed and is only logged.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量终止交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                // 物料重量
                RealTimeValue.currentRubberNotify.Dispose();

                // 主磅過程訊息
                RealTimeValue.HostRealTimeValue.Dispose();

                // 副磅過程訊息
                RealTimeValue.DeputyRealTimeValue.Dispose();

                // 液磅過程訊息
                RealTimeValue.LiquidRealTimeValue.Dispose();

                // 生產重量
                RealTimeValue.currentProductionNotify.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 復歸交握
        /// </summary>
        private void RestartRun()
        {
            // Unlike the other handshake starters, this one has no try/catch, so an exception from
            // logging or DeviceAction reaches the caller. SystemResetValue_DeviceActionComplete,
            // the caller in this file, catches and logs it.
            if (H_Restart != null)
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号启动");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                H_Restart.DeviceAction();
            }
        }

        /// <summary>
        /// 復歸交握 ~ Complete EventHnadler
        /// </summary>
        /// <param name="ActionEventArgs">Hanshake PLC回傳的數值(包含server IP/Port)</param>
        private void H_Restart_DeviceActionComplete(object ActionEventArgs)
        {
            // Completion of the restart handshake only logs; it is the last step of the reset
            // chain started by SystemResetOFF.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 系統重置
        /// </summary>
        private void SystemResetOFF()
        {
            // When SystemResetValue exists, its Dispose is called before WriteMixedValue starts
            // the reset write, whose completion arrives in SystemResetValue_DeviceActionComplete.
            // Nothing happens when the object is null, and with no try/catch any exception reaches
            // the caller.
            if (SystemResetValue != null)
            {
                SystemResetValue.Dispose();

                SystemResetValue.WriteMixedValue();
            }
        }

        /// <summary>
        /// 系統重置 ~ Complete
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void SystemResetValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // OnSystemReset runs before RestartRun, so the reset hook has finished before the
            // restart handshake starts. The moreDeviceValue list is not read.
            try
            {
                // 清空料桶號碼、料號
                OnSystemReset();

                // 復歸交握
                RestartRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        #region 本地排料完成
        /// <summary>
        /// 本地排料完成
        /// </summary>
        protected virtual void OnDischargeCompleteRun()
        {
            // Starts the local discharge-complete handshake when its object exists.
            // OnDischargeComplete runs only after the PLC answers, via
            // H_DischargeComplete_DeviceActionComplete. Being virtual, this start can be replaced
            // by a derived machine class.
            try
            {
                if (H_DischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("本地排料完成交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                    H_DischargeComplete.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 本地排料完成
        /// </summary>
        protected virtual void OnDischargeComplete()
        {

        }

        /// <summary>
        /// 本地排料完成 ~ Complete EventHnadler
        /// </summary>
        /// <param name="ActionEventArgs">Hanshake PLC回傳的數值(包含server IP/Port)</param>
        private void H_DischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            // Completion of the local handshake. OnDischargeComplete is empty here, so the hopper
            // state change happens only when a derived class overrides it.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                // 異動料斗狀態
                OnDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        #endregion

        #region 遠端排料完成
        /// <summary>
        /// 遠端排料完成
        /// </summary>
        protected virtual void OnRemoteDischargeCompleteRun()
        {
            // Remote counterpart of OnDischargeCompleteRun. Its completion calls
            // OnBDischargeComplete rather than OnDischargeComplete, so derived classes override
            // the two hooks separately.
            try
            {
                if (H_RemoteDischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("远端排料完成交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                    H_RemoteDischargeComplete.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 遠端排料完成
        /// </summary>
        protected virtual void OnBDischargeComplete()
        {

        }

        /// <summary>
        /// 遠端排料完成 ~ Complete EventHnadler
        /// </summary>
        /// <param name="ActionEventArgs">Hanshake PLC回傳的數值(包含server IP/Port)</param>
        private void H_RemoteDischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs and calls the OnBDischargeComplete hook, which does nothing unless overridden.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("远端排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Event);

                // 異動料斗狀態
                OnBDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }
        #endregion
        
        #region 原料

        /// <summary>
        /// 原料送料開始
        /// </summary>
        protected virtual bool RubberUploadStart { get; set; }

        /// <summary>
        /// 原料送料請求
        /// </summary>
        protected virtual bool RubberUploadRequest { get; set; }

        /// <summary>
        /// 原料FLM叫料開始
        /// </summary>
        protected virtual bool RubberCallStart { get; set; }

        /// <summary>
        /// 原料FLM叫料請求
        /// </summary>
        protected virtual bool RubberCallRequest { get; set; }

        /// <summary>
        /// 原料送料
        /// </summary>
        protected virtual bool Rubber_AUTO { get; set; }

        /// <summary>
        /// 原料手動抽吸
        /// </summary>
        protected virtual bool Rubber_MANUAL { get; set; }

        /// <summary>
        /// 原料雷射位置
        /// </summary>
        protected virtual bool RubberLaser { get; set; }

        /// <summary>
        /// 送料雷射位置
        /// </summary>
        protected virtual bool RubberDeliverLaser { get; set; }

        /// <summary>
        /// 計量皮帶機
        /// </summary>
        protected virtual bool MeasuringConveyor { get; set; }

        /// <summary>
        /// 進料皮帶機
        /// </summary>
        protected virtual bool FeedingConveyor { get; set; }

        #region Scale_Event
        /// <summary>
        /// 開始計量
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        protected virtual bool Scale_MeteringStart(string ScaleType)
        {
            // ScaleType "1", "2" and "3" select the host, deputy and liquid holders. Any other
            // value sets no isSuction flag, yet OnScaleMeteringFlag(true) still runs and the
            // method still returns true.
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        RealTimeValue.HostRealTimeValue.isSuction = true;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.isSuction = true;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.isSuction = true;
                        break;
                }

                // 計量狀態
                OnScaleMeteringFlag(true);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            // Returns true in every case, including after a logged exception, so the caller cannot
            // tell failure from success through this value.
            return true;
        }

        /// <summary>
        /// 計量完畢
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        protected virtual bool Scale_MeteringComplete(string ScaleType)
        {
            // Mirror of Scale_MeteringStart: clears isSuction on the matching holder, reports
            // metering off, then calls OnScaleMeteringComplete. If OnScaleMeteringFlag throws,
            // OnScaleMeteringComplete is skipped and the exception is logged.
            try
            {

                switch (ScaleType)
                {
                    case "1":
                        RealTimeValue.HostRealTimeValue.isSuction = false;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.isSuction = false;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.isSuction = false;
                        break;
                }

                // 計量狀態
                OnScaleMeteringFlag(false);

                // 已計量物料重量
                OnScaleMeteringComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            return true;
        }
        
        /// <summary>
        /// 敬告機體排料中訊息交握
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private bool Scale_DischargeStart(string ScaleType)
        {
            // Acts as a latch, returning true only when the selected scale was not discharging and
            // is now marked as discharging. A second call before Scale_DischargeComplete clears
            // the flag returns false, as does an unknown ScaleType. For example, two calls with
            // "2" give true, then false.
            switch (ScaleType)
            {
                case "1":

                    if (RealTimeValue.HostRealTimeValue.isDischarge == false)
                    {
                        RealTimeValue.HostRealTimeValue.isDischarge = true;
                        return true;
                    }

                    break;
                case "2":

                    if (RealTimeValue.DeputyRealTimeValue.isDischarge == false)
                    {
                        RealTimeValue.DeputyRealTimeValue.isDischarge = true;
                        return true;
                    }

                    break;
                case "3":

                    if (RealTimeValue.LiquidRealTimeValue.isDischarge == false)
                    {
                        RealTimeValue.LiquidRealTimeValue.isDischarge = true;
                        return true;
                    }

                    break;
            }
            // Reached by the break paths, where the scale is already discharging, and by an
            // unmatched ScaleType. There is no try/catch here, so a null holder throws to the
            // caller.
            return false;
        }

        /// <summary>
        /// (實際重置料斗計量值)本地排料完成交握
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private bool Scale_DischargeComplete(string ScaleType)
        {
            // Resets the selected scale after a discharge. It clears isDischarge so
            // Scale_DischargeStart can latch again, empties the current and old bucket, material
            // and weight strings, sets SetValue to 0, and logs against that ScaleType.
            try
            {
                switch (ScaleType)
                {
                    case "1":

                        // 初始化
                        RealTimeValue.HostRealTimeValue.isDischarge = false;
                        // The old values are cleared together with the current ones, so no
                        // previous bucket or material carries over into the next weighing on this
                        // scale.
                        RealTimeValue.HostRealTimeValue.oldBucketNo = "";
                        RealTimeValue.HostRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                        RealTimeValue.HostRealTimeValue.BucketNo = "";
                        RealTimeValue.HostRealTimeValue.MaterialNo = "";
                        RealTimeValue.HostRealTimeValue.MaterialName = "";
                        RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                        RealTimeValue.HostRealTimeValue.SetValue = 0;

                        // 概要區塊訊息集合
                        arrLog = new ArrayList();
                        arrLog.Add("主磅排料完成，清空显示");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Event, ScaleType);

                        break;
                    case "2":

                        // 初始化
                        RealTimeValue.DeputyRealTimeValue.isDischarge = false;
                        RealTimeValue.DeputyRealTimeValue.oldBucketNo = "";
                        RealTimeValue.DeputyRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                        RealTimeValue.DeputyRealTimeValue.BucketNo = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialNo = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialName = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                        RealTimeValue.DeputyRealTimeValue.SetValue = 0;

                        // 概要區塊訊息集合
                        arrLog = new ArrayList();
                        arrLog.Add("副磅排料完成，清空显示");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Event, ScaleType);

                        break;
                    case "3":

                        // 初始化
                        RealTimeValue.LiquidRealTimeValue.isDischarge = false;
                        RealTimeValue.LiquidRealTimeValue.oldBucketNo = "";
                        RealTimeValue.LiquidRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                        RealTimeValue.LiquidRealTimeValue.BucketNo = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialNo = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialName = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                        RealTimeValue.LiquidRealTimeValue.SetValue = 0;

                        // 概要區塊訊息集合
                        arrLog = new ArrayList();
                        arrLog.Add("液磅排料完成，清空显示");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Event, ScaleType);

                        break;
                }

                // Called for any ScaleType, including one that matched no case and cleared
                // nothing; the method returns true regardless.
                OnScaleDischargeComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            return true;
        }

        /// <summary>
        /// 本地排料完成～【Complete EventHnadler】
        /// </summary>
        /// <param name="ScaleType"></param>
        private bool Scale_DischargeFlagWriteComplete(string ScaleType)
        {
            // Forwards to the OnDischargeFlagWriteComplete hook; exceptions are logged and true is
            // still returned.
            try
            {
                OnDischargeFlagWriteComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            return true;
        }

        /// <summary>
        /// 啟動中途查核量測
        /// </summary>
        /// <param name="ScaleType"></param>
        private bool Scale_MiddleCheckStart(string ScaleType)
        {
            // Starting a mid-check does no work here and always reports true.
            return true;
        }

        /// <summary>
        /// 結束中途查核量測
        /// </summary>
        /// <param name="ScaleType"></param>
        private bool Scale_MiddleCheckComplete(string ScaleType)
        {
            // 中途查核完成
            OnScaleMiddleCheckComplete(ScaleType);
            // There is no try/catch, so an exception from OnScaleMiddleCheckComplete reaches the
            // caller instead of being logged.
            return true;
        }

        /// <summary>
        /// 開始中途排料
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private bool Scale_MiddleDischargeStart(string ScaleType)
        {
            // Sets isMiddleDischarge on the selected scale; an unknown ScaleType changes nothing
            // and still yields true.
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        RealTimeValue.HostRealTimeValue.isMiddleDischarge = true;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = true;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            return true;
        }

        /// <summary>
        /// 結束中途排料
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private bool Scale_MiddleDischargeComplete(string ScaleType)
        {
            // Ends a mid-discharge by clearing isMiddleDischarge and resetting TotalMeteringValue
            // to 0, then calls OnScaleMiddleDischargeComplete. TotalMeteringValue is the value
            // Scale_MiddleCheckWeighingRecord fills from a recheck. For example, after a recheck
            // stores 12.5 for scale "1", this sets it back to 0.
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        RealTimeValue.HostRealTimeValue.isMiddleDischarge = false;
                        RealTimeValue.HostRealTimeValue.TotalMeteringValue = 0;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = false;
                        RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = 0;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = false;
                        RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = 0;
                        break;
                }

                OnScaleMiddleDischargeComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }

            return true;
        }

        /// <summary>
        /// 開始後量測
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="MeasurementIndex"></param>
        private void Scale_MeasurementONComplete(string ScaleType, int MeasurementIndex)
        {
            // Forwards the scale and measurement index to MeasurementON; exceptions are logged
            // rather than passed on.
            try
            {
                MeasurementON(ScaleType, MeasurementIndex);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 結束後量測
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="MeasurementIndex"></param>
        private void Scale_MeasurementOFFComplete(string ScaleType, int MeasurementIndex)
        {
            // Forwards to MeasurementOFF in the same way, logging any exception instead of passing
            // it to the caller.
            try
            {
                MeasurementOFF(ScaleType, MeasurementIndex);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// IOT秤重實績資訊
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void Scale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
        }

        /// <summary>
        /// 條碼秤批次
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void Scale_BarcodeWeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // 即時秤重物料資訊
            AddWeighingRealTimeValue(ScaleType, listWeighingRecordModels.FirstOrDefault());
        }

        /// <summary>
        /// 中途查核實績資訊
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="weighingRecheckRecordModel"></param>
        private void Scale_MiddleCheckWeighingRecord(string ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel)
        {
            // Copies the recheck's WeighingValue into the selected scale's TotalMeteringValue,
            // where it stays until Scale_MiddleDischargeComplete resets it. A null model throws
            // here and is logged, and then no record is added.
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        RealTimeValue.HostRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                }

                #region 新增中途查核實績

                // AddWeighingRecheckRecord takes a list, so the single record is wrapped in a
                // one-element list; this runs even for an unknown ScaleType.
                List<WeighingRecheckRecordModel> listWeighingRecheckRecordModel = new List<WeighingRecheckRecordModel>();
                listWeighingRecheckRecordModel.Add(weighingRecheckRecordModel);
                AddWeighingRecheckRecord(listWeighingRecheckRecordModel);

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }


        /// <summary>
        /// O-ERP秤重實績資訊
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void Scale_UpdateWeighing(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // 即時秤重物料資訊
            UpdateWeighingRealTimeValue(ScaleType, listWeighingRecordModels.FirstOrDefault());
        }

        #endregion

        #endregion
    }
}
