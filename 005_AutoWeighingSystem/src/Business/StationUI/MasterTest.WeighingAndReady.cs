/*
 * Polls a weighing controller reached through deviceService (IP, Port, StationNo) and drives its
 * handshake points from the MasterTest control. GetRealTimeWeighing and GetRealTimeMeasurement
 * each start an endless background loop that reads once a second. The matching Complete handlers
 * map each returned address to a RealTimeValue field or a Measurement flag. SystemResetOFF,
 * SystemReadyON and SystemReadyOFF write points and then block for up to five seconds until their
 * write-complete handler sets isSystemReset, isReadyON or isReadyOFF, starting the whole write
 * again on a BackgroundWorker if that does not happen. Those handlers then clear run state, report
 * "0" or "1" through RealTimeDataCollection, and chain on: the reset handler calls RestartRun and
 * the PC Ready OFF handler calls MeteringStopRun.
 */
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的互動邏輯
    /// </summary>
    public partial class MasterTest : UserControl {

        #region 开启FX读取重量即时值
        /// <summary>
        /// Builds one comma-joined address list from every device in the "ScaleRealTimeWeighing"
        /// group, then polls all of them in a single batch read each second; the values arrive in
        /// FpRealTimeWeighing_ReadMixedDataComplete, not here.
        /// </summary>
        private void GetRealTimeWeighing()
        {
            try
            {
                // If no group has this name, group is null and the foreach below throws; the catch
                // logs it and no polling task is started.
                Group group =
                   deviceService.listGroups.Where(g => g.Name == "ScaleRealTimeWeighing").FirstOrDefault();

                // Starting empty lets the first address go in without a leading comma, so devices
                // with addresses A, B and C give "A,B,C", which Split(',') turns back into three
                // entries.
                string strReadTimeWeighing = "";
               

                foreach (Device dev in group.listDevices)
                {
                    if (strReadTimeWeighing == "")
                    {
                        strReadTimeWeighing = dev.IO_Address;
                    }
                    else
                    {
                        strReadTimeWeighing += "," + dev.IO_Address;
                    }
                
                }
                // The loop has no exit, so each call to this method adds another reader that runs
                // until the process ends. The outer catch only covers setup: an exception thrown
                // by ReadMixedData or int.Parse inside the loop ends the task and is not logged by
                // this method.
                Task task = new Task(() =>
                    {
                        while (true)
                        {
                            // Port is parsed from text on every pass, so a non-numeric port makes
                            // the first pass throw inside the task.
                            FpRealTimeWeighing.ReadMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.PointBatchRead, strReadTimeWeighing.Split(','));
                            // This pause sets the polling rate of about one read per second, plus
                            // the time the read itself takes.
                            Thread.Sleep(1000);
                        }
                    });

                task.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 即时重量读取Complete
        /// <summary>
        /// Handles the batch read result, a dictionary from point address to raw value text. Keys
        /// not listed in the switch are ignored. If one value fails to parse, the catch skips the
        /// remaining keys, but fields already set keep their new values.
        /// </summary>
        private void FpRealTimeWeighing_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                foreach (string key in pointValue.Keys)
                {
                    switch (key)
                    {
                        // Each weight goes through Convert16To10, is turned into text, parsed as
                        // decimal and divided by 100. A converted result of 12345 is stored as
                        // 123.45.
                        case "DD02000"://主称即时值
                            RealTimeValue.HostRealTimeValue.ScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02004"://副称即时值
                            RealTimeValue.DeputyRealTimeValue.ScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02008"://液体即时值
                            RealTimeValue.LiquidRealTimeValue.ScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02002"://主称中值
                            RealTimeValue.HostRealTimeValue.MiddleScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02006"://副称中值
                            RealTimeValue.DeputyRealTimeValue.MiddleScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02010"://液体中值
                            RealTimeValue.LiquidRealTimeValue.MiddleScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "DD02012"://生胶重量
                            RealTimeValue.currentRubberNotify.ScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        // A bit point counts as true only when its text is exactly "1"; "0", an
                        // empty string or any other text gives false.
                        case "M1193":
                            RealTimeValue.currentRubberNotify.RubberLaser = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1194":
                            RealTimeValue.currentRubberNotify.DeliverRubberLaser = pointValue[key].ToString() == "1" ? true : false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 开启FX读取生胶重量即时值
        private void GetRubberRealTimeWeighing()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 生胶重量读取Complete
        /// <summary>
        /// Writes the same three fields with the same conversions as the matching cases in
        /// FpRealTimeWeighing_ReadMixedDataComplete, so whichever handler runs last sets the value.
        /// </summary>
        private void FpRubberRealTimeWeighing_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                foreach (string key in pointValue.Keys)
                {
                    switch (key)
                    {
                        case "DD02012":
                            RealTimeValue.currentRubberNotify.ScaleValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100;
                            break;
                        case "M1193":
                            RealTimeValue.currentRubberNotify.RubberLaser = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1194":
                            RealTimeValue.currentRubberNotify.DeliverRubberLaser = pointValue[key].ToString() == "1" ? true : false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 开启有效称量
        /// <summary>
        /// Finds the device titled "Measurement" in the "RealTimeWeighing" group and, once a
        /// second, reads Length consecutive points starting at its IO_Address; the results go to
        /// FpRealTimeMeasurement_ReadSeriesDataComplete.
        /// </summary>
        private void GetRealTimeMeasurement()
        {
            try
            {
                // A missing group throws here and is logged. A missing device leaves
                // RealTimeMeasurement null, and that null is only dereferenced inside the task,
                // where this catch does not reach.
                Device RealTimeMeasurement =
                   deviceService.listGroups.Where(g => g.Name == "RealTimeWeighing").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Measurement").FirstOrDefault();

                // Like the weighing loop, this runs without end, and an exception in it stops
                // polling without being logged here.
                Task task = new Task(() =>
                {
                    while (true)
                    {
                        FpRealTimeMeasurement.ReadSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.PointContinuousRead, RealTimeMeasurement.IO_Address, RealTimeMeasurement.Length);
                        Thread.Sleep(1000);
                    }
                });

                task.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 有效称量Complete
        /// <summary>
        /// Turns each returned bit into one of 36 flags: M0961–M0972 go to
        /// HostMeasurement_NO_1..12, M0981–M0992 to DeputyMeasurement_NO_1..12, and M1001–M1012 to
        /// LiquidMeasurement_NO_1..12. Other addresses, for example M0973–M0980, are read if Length
        /// covers them but ignored.
        /// </summary>
        private void FpRealTimeMeasurement_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                foreach (string key in pointValue.Keys)
                {
                    switch (key)
                    {
                        // For example, a result of "M0961" = "1" sets HostMeasurement_NO_1 to
                        // true, and "0" sets it back to false on the next poll.
                        case "M0961":
                            HostMeasurement_NO_1 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0962":
                            HostMeasurement_NO_2 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0963":
                            HostMeasurement_NO_3 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0964":
                            HostMeasurement_NO_4 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0965":
                            HostMeasurement_NO_5 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0966":
                            HostMeasurement_NO_6 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0967":
                            HostMeasurement_NO_7 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0968":
                            HostMeasurement_NO_8 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0969":
                            HostMeasurement_NO_9 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0970":
                            HostMeasurement_NO_10 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0971":
                            HostMeasurement_NO_11 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0972":
                            HostMeasurement_NO_12 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        // The deputy block starts 20 addresses after the host block, so its flag
                        // number is the address minus 980.
                        case "M0981":
                            DeputyMeasurement_NO_1 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0982":
                            DeputyMeasurement_NO_2 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0983":
                            DeputyMeasurement_NO_3 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0984":
                            DeputyMeasurement_NO_4 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0985":
                            DeputyMeasurement_NO_5 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0986":
                            DeputyMeasurement_NO_6 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0987":
                            DeputyMeasurement_NO_7 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0988":
                            DeputyMeasurement_NO_8 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0989":
                            DeputyMeasurement_NO_9 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0990":
                            DeputyMeasurement_NO_10 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0991":
                            DeputyMeasurement_NO_11 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M0992":
                            DeputyMeasurement_NO_12 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        // The liquid block starts at M1001, so its flag number is the address
                        // minus 1000; M1012 maps to LiquidMeasurement_NO_12.
                        case "M1001":
                            LiquidMeasurement_NO_1 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1002":
                            LiquidMeasurement_NO_2 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1003":
                            LiquidMeasurement_NO_3 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1004":
                            LiquidMeasurement_NO_4 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1005":
                            LiquidMeasurement_NO_5 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1006":
                            LiquidMeasurement_NO_6 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1007":
                            LiquidMeasurement_NO_7 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1008":
                            LiquidMeasurement_NO_8 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1009":
                            LiquidMeasurement_NO_9 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1010":
                            LiquidMeasurement_NO_10 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1011":
                            LiquidMeasurement_NO_11 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                        case "M1012":
                            LiquidMeasurement_NO_12 = pointValue[key].ToString() == "1" ? true : false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 复归交握讯号启动
        /// <summary>
        /// Does nothing when MNRestart is null. Otherwise it logs, resets the work order reset
        /// state and fires the restart handshake; MNRestart_DeviceActionComplete then sets the
        /// button state.
        /// </summary>
        private void RestartRun()
        {
            if (MNRestart != null)
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号启动");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);

                try
                {
                    // Passes a new, empty WorkOrderModel. The call has its own catch, logged as
                    // Abnormal, so a database failure does not stop the handshake below.
                    b_WorkOrder.UpdateWorkOrderResetState(new AutoScale.Model.WorkOrderModel());
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Abnormal);
                }


                // Called from FpSystemReset_WriteMixedDataComplete, so a successful system reset
                // always leads into this handshake when MNRestart exists.
                MNRestart.DeviceAction();
            }
        }

        /// <summary>
        /// Runs the button and state update synchronously on btnStart's UI thread through
        /// Dispatcher.Invoke, so this handler waits until the UI has applied it.
        /// </summary>
        private void MNRestart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);

                btnStart.Dispatcher.Invoke(new Action(() =>
                {
                    // An Error state survives the restart: the button shows the W0514 resource
                    // text, turns red and stays disabled, so the line cannot be started from here.
                    if (runningState == RunningState.Error)
                    {
                        btnStart.Content = Application.Current.FindResource("W0514").ToString();
                        runningState = RunningState.Error;
                        btnStart.IsEnabled = false;
                        btnStart.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    }
                    else if (runningState == RunningState.MANUAL)
                    {
                        // MANUAL and every other state go through MState rather than runningState,
                        // so a non-error, non-manual state becomes IDLE after the restart.
                        MState = RunningState.MANUAL;
                    }
                    else
                    {
                        MState = RunningState.IDLE;
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 清除重置
        /// <summary>
        /// Writes "0" to every device in the "SystemReset" group in one batch. It then blocks the
        /// calling thread until FpSystemReset_WriteMixedDataComplete sets isSystemReset, or until
        /// five seconds pass.
        /// </summary>
        private void SystemResetOFF()
        {
            try
            {
                // The flag is cleared before the write so that a true left over from an earlier
                // reset cannot end the wait below at once.
                isSystemReset = false;
                Group group =
                    deviceService.listGroups.Where(g => g.Name == "SystemReset").FirstOrDefault();

                // Has one row per device: column 0 holds the address and column 1 the value. Three
                // devices give three rows, each [address, "0"].
                string[,] strWrite = new string[group.listDevices.Count, 2];

                for (int i = 0; i < group.listDevices.Count; i++)
                {
                    strWrite[i, 0] = group.listDevices[i].IO_Address;
                    strWrite[i, 1] = "0";
                }

                FpSystemReset.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.PointBatchWrite,
                       strWrite);
                using (Task SystemResetTask = new Task(() =>
                {
                    int time = 0;
                    // Polls every 100 ms while time*100 < 5000, which is at most 50 checks, about
                    // five seconds, and it returns early as soon as the flag is set.
                    while (time * 100 < 5000)
                    {
                        if (isSystemReset)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        time++;
                    }
                }))
                {
                    SystemResetTask.Start();
                    // Wait makes the caller sit through the full poll, so the thread that called
                    // SystemResetOFF is held for up to five seconds.
                    SystemResetTask.Wait();
                    SystemResetTask.Dispose();
                }
                // On timeout, the whole method runs again on a BackgroundWorker thread, which
                // clears the flag and writes again. This repeats about every five seconds with no
                // limit until a write completion arrives.
                if (!isSystemReset)
                {
                    using (BackgroundWorker w = new BackgroundWorker())
                    {
                        w.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            SystemResetOFF();
                        };
                        w.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {

                            w.Dispose();
                        };
                        w.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }


        /// <summary>
        /// The write completion ends the wait in SystemResetOFF by setting isSystemReset, then
        /// clears the run and ends with RestartRun, so the restart handshake only starts after a
        /// confirmed reset write.
        /// </summary>
        private void FpSystemReset_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isSystemReset = true;
                // Empties the feeding and call queues and the loaded work orders and rubber
                // section formulas, so the next schedule starts from nothing.
                FeedingSelectQueue.Clear();
                CallSelectQueue.Clear();
                listWorkOrders.Clear();
                listRubberSectionFormulaModels.Clear();
                //重置交握讯号
                MNDischargeComplete.InitLoad();
                // Puts each handshake device back through InitLoad, including MNRestart, before
                // RestartRun below fires it.
                MNMeteringStop.InitLoad();
                MNRemoteDischargeComplete.InitLoad();
                MNRestart.InitLoad();
                RNCall_ADevice.InitLoad();
                RNCall_BDevice.InitLoad();


                // Dispose is called on each live-value and notification object held by
                // RealTimeValue. The weighing read handler keeps writing ScaleValue into the same
                // Host, Deputy, Liquid and rubber objects afterwards.
                RealTimeValue.HostRealTimeValue.Dispose();
                RealTimeValue.DeputyRealTimeValue.Dispose();
                RealTimeValue.LiquidRealTimeValue.Dispose();
                RealTimeValue.currentProductionNotify.Dispose();
                RealTimeValue.currentRubberNotify.Dispose();
                RealTimeValue.currentRubberNotify.DisposeList();
                // This clear is queued onto the UI thread with BeginInvoke and not awaited, so the
                // list may still hold items while the following lines run.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { RealTimeValue.listRubberMaterialNotifys.Clear(); }));
                RealTimeValue.workOrderProcessNotify1.Dispose();
                RealTimeValue.workOrderProcessNotify2.Dispose();
                RealTimeValue.workOrderProcessNotify3.Dispose();
                RealTimeValue.processNotify.Dispose();
                RealTimeValue.currentMeteringNotify.MeteringState = false;
                RealTimeValue.MachineAlarm.RubberMeteringProcess = false;

                HostScale.Dispose();
                DeputyScale.Dispose();
                LiquidScale.Dispose();
                Rubber_Station.Dispose();
                // Runs after processNotify.Dispose above, so Batch takes whatever CurrentBatch
                // holds once that call returns.
                RealTimeValue.processNotify.Batch = RealTimeValue.processNotify.CurrentBatch;
                if (SystemSetting.DataCollection)
                {
                    // Only runs when data collection is enabled and masterDc is not null.
                    masterDc?.DischargeOkStop();
                }
                
                // RefreshSchedule runs after the work order lists are cleared, and RestartRun
                // comes last so its handshake starts with the state already reset.
                CurrentWorkOrder.WorkOrderClear();
                RefreshSchedule();
                RestartRun();

                //数采
                try
                {
                    // Reports AttributeValue "0" for this machine, the same value the PC Ready OFF
                    // handler sends, while the ON handler sends "1". Its own catch keeps a
                    // reporting failure from reaching the outer log entry.
                    RealTimeDataCollection(new AutoScale.Model.AWS.DataCollectionModel()
                    {
                        AttributeValue = "0",
                        LineID = SystemSetting.MachineID,
                        MachineType = 1
                    });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region 计量终止交握讯号启动
        /// <summary>
        /// Does nothing when MNMeteringStop is null. Otherwise it touches MState on the UI thread,
        /// logs, and fires the metering stop handshake, whose completion handler only writes a log
        /// line.
        /// </summary>
        private void MeteringStopRun()
        {
            try
            {
                if (MNMeteringStop != null)
                {

                    btnStart.Dispatcher.Invoke(new Action(() =>
                    {
                        // Assigns MState its own value synchronously on the UI thread, so whatever
                        // the MState setter does runs again with the current state before the
                        // handshake fires.
                        MState = MState;
                    }));

                    arrLog = new ArrayList();
                    arrLog.Add("计量终止交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);

                    MNMeteringStop.DeviceAction();



                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// Only logs completion; no state changes depend on the metering stop handshake finishing.
        /// </summary>
        private void MNMeteringStop_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量终止交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion

        #region PCReady交握讯号
        /// <summary>
        /// PC Ready 讯号 ON
        /// </summary>
        private void SystemReadyON()
        {
            try
            {
                // Cleared before writing so that a true from an earlier PC Ready ON cannot cut the
                // wait short.
                isReadyON = false;
                // A missing "Interaction" group throws at .listDevices. A missing "PCReady" device
                // throws when its IO_Address is read. Both are caught and logged, with no retry.
                Device RealTimePCReady =
                   deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PCReady").FirstOrDefault();

                // Writes one point, "1", starting at the PCReady address.
                // FpSystemReadyON_WriteSeriesDataComplete sets isReadyON when the write completes.
                FpSystemReadyON.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.PointContinuousWrite,
                    RealTimePCReady.IO_Address, new[] { "1" });

                using (Task PCReadyONTask = new Task(() =>
                {
                    int time = 0;
                    // The wait is the same as in SystemResetOFF: up to 50 checks 100 ms apart,
                    // about five seconds, blocking the caller.
                    while (time * 100 < 5000)
                    {
                        if (isReadyON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        time++;
                    }
                }))
                {
                    PCReadyONTask.Start();
                    PCReadyONTask.Wait();
                    PCReadyONTask.Dispose();
                }
                // On timeout, it runs SystemReadyON again on a BackgroundWorker, which clears the
                // flag and rewrites "1", with no limit on the number of attempts.
                if (!isReadyON)
                {
                    using (BackgroundWorker w = new BackgroundWorker())
                    {
                        w.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            SystemReadyON();
                        };
                        w.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {

                            w.Dispose();
                        };
                        w.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// Confirms PC Ready ON: it ends the wait, sets MState to Ready synchronously on the UI
        /// thread, logs, and reports AttributeValue "1".
        /// </summary>
        private void FpSystemReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyON = true;
                btnStart.Dispatcher.Invoke(new Action(() =>
                {
                    MState = RunningState.Ready;
                }));

                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);

                //数采
                try
                {
                    // Its own catch means a reporting failure is logged without touching the Ready
                    // state set above.
                    RealTimeDataCollection(new AutoScale.Model.AWS.DataCollectionModel()
                    {
                        AttributeValue = "1",
                        LineID = SystemSetting.MachineID,
                        MachineType = 1
                    });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// PC Ready 讯号 OFF
        /// </summary>
        private void SystemReadyOFF()
        {
            try
            {
                // Cleared before writing, for the same reason as isReadyON in SystemReadyON.
                isReadyOFF = false;
                Device RealTimePCReady =
                  deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PCReady").FirstOrDefault();

                // Writes the PCReady point to "0", using the same device lookup, wait and retry as
                // SystemReadyON but with its own Fp object and flag.
                FpSystemReadyOFF.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.PointContinuousWrite,
                    RealTimePCReady.IO_Address, new[] { "0" });

                using (Task PCReadyOFFTask = new Task(() =>
                {
                    int time = 0;
                    while (time * 100 < 5000)
                    {
                        if (isReadyOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        time++;
                    }
                }))
                {
                    PCReadyOFFTask.Start();
                    PCReadyOFFTask.Wait();
                    PCReadyOFFTask.Dispose();
                }
                if (!isReadyOFF)
                {
                    using (BackgroundWorker w = new BackgroundWorker())
                    {
                        w.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            SystemReadyOFF();
                        };
                        w.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {

                            w.Dispose();
                        };
                        w.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// Confirms PC Ready OFF and ends the current run without clearing the queues or calling
        /// RestartRun, unlike FpSystemReset_WriteMixedDataComplete.
        /// </summary>
        private void FpSystemReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyOFF = true;
                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);

                // Runs before the production fields below are cleared. It includes a synchronous
                // Dispatcher.Invoke, so this handler waits for the UI thread at this point.
                MeteringStopRun();//交握讯号启动


                // Blank work order and formula numbers with zero batch counts leave no current
                // production shown until a new order is loaded.
                RealTimeValue.currentProductionNotify.WorkOrderNo = "";
                RealTimeValue.currentProductionNotify.FormulaNo = "";
                RealTimeValue.currentProductionNotify.Batch = 0;
                RealTimeValue.currentProductionNotify.CurrentBatch = 0;

                RealTimeValue.MachineAlarm.RubberMeteringProcess = false;
                // Resets the rubber notification and its list. Unlike the system reset, this
                // leaves listRubberMaterialNotifys and the host, deputy and liquid live values as
                // they are.
                RealTimeValue.currentRubberNotify.Dispose();
                RealTimeValue.currentRubberNotify.DisposeList();

                CurrentWorkOrder.WorkOrderClear();
                HostScale.Dispose();
                DeputyScale.Dispose();
                LiquidScale.Dispose();
                Rubber_Station.Dispose();

                //数采
                try
                {
                    // Sends "0", the same value as the system reset, so both paths report the
                    // machine as leaving the ready state.
                    RealTimeDataCollection(new AutoScale.Model.AWS.DataCollectionModel()
                    {
                        AttributeValue = "0",
                        LineID = SystemSetting.MachineID,
                        MachineType = 1
                    });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion
    }
}
