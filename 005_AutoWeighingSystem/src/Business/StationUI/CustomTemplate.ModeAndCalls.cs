/*
 * Handles PLC mode signals (running, auto, manual) and drives the PC-side handshake points with
 * the PLC: pause, ready and the CallA/CallB receive bits. Each PC write follows one pattern. It
 * clears a flag, looks up a device by group name and title, and sends a WriteSeriesData through
 * its own FatekProtocolYH object. It then blocks, polling the flag every 100 ms for up to 5 s. If
 * the matching WriteSeriesDataComplete handler has not set the flag by then, it starts a
 * BackgroundWorker that runs the whole write again. Completion handlers set the flag, update
 * MState and log; some then chain the next step, such as ready OFF into metering stop, or system
 * reset into the restart handshake.
 */
using CustomControl;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Collections;
using Common;
using System.Threading;
using AutoWeighingSystem.Business.Common;
using System.Windows.Media.Animation;
using AutoWeighingSystem.Business.Common.GroupDevice;
using System.Management;
using System.ServiceProcess;
using System.Data;
using System.Data.OleDb;
namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : Control
    {
        #region 模式控制
        /// <summary>
        /// Runs when the PLC running point reports a value; the value is compared as a string, so
        /// only "1" means running, and any other value (such as "0") starts the system reset
        /// sequence.
        /// </summary>
        private void MDPLCRUNNING_DeviceActionComplete(object ActionEventArgs)
        {
            if (ActionEventArgs.ToString() == "1")
            {
                // arrLog is a shared field replaced with a fresh list before each message, so each
                // WriteReadmeLog call receives only the one line added here.
                arrLog = new ArrayList();
                arrLog.Add("PLC Running ON,PLC 启动");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                ON_PLCRunning();
            }
            else
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC Running OFF,PLC 复归");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                // Starts the reset chain: SystemResetOFF writes the reset values,
                // SystemResetValue_DeviceActionComplete clears state, then RestartRun performs the
                // restart handshake.
                SystemResetOFF();
            }
        }
        /// <summary>
        /// Only an ON ("1") value acts here; an auto signal going OFF changes nothing, so leaving
        /// auto mode is seen only through the manual signal turning ON.
        /// </summary>
        private void MDPLCAUTO_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                    // runningState is set first and MState is copied from it, so both hold IDLE
                    // before the shared AutoModel flag is raised for other listeners.
                    runningState = PropertyUI.RunningState.IDLE;
                    MState = runningState;

                    SystemClass.RealTimeValue.autoNotify.AutoModel = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Counterpart of the auto handler: a "1" sets both states to MANUAL and clears AutoModel;
        /// other values are ignored.
        /// </summary>
        private void MDPLCManual_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                    runningState = PropertyUI.RunningState.MANUAL;
                    MState = runningState;

                    SystemClass.RealTimeValue.autoNotify.AutoModel = false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }

        /// <summary>
        /// Writes strValue to the PLCAuto point of the OtherParameter group, then waits for
        /// FpAutoManual_WriteSeriesDataComplete to confirm. If the group or device is not found,
        /// the null result throws on the next dereference, and the outer catch only logs it, with
        /// no retry.
        /// </summary>
        private void AutoManualWrite(string[] strValue)
        {
            try
            {
                // The flag is cleared before the write so the wait below ends only after the
                // completion handler sets it to true again.
                isAutoManual = false;
                // FirstOrDefault yields null when no group has this name, and the following line
                // then throws into the outer catch.
                var Group_OtherParameter = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dPLCAuto = Group_OtherParameter.listDevices.Where(t => t.Title == "PLCAuto")?.FirstOrDefault();
                (FpAutoManual as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dPLCAuto.IO_Address, strValue);
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    // Polls in 100 ms steps while _WaitCount*100 is under 5000. That is at most 50
                    // checks, about 5 s, before giving up. For example, a completion that sets the
                    // flag after 320 ms ends the loop on the fourth check.
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isAutoManual)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    // Wait blocks the calling thread for the whole poll, so the caller is held for
                    // up to about 5 s on every attempt.
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // On timeout, the same write is run again on a BackgroundWorker with the same
                // strValue. There is no attempt limit, so a PLC that never confirms causes a new
                // write roughly every 5 s.
                if (isAutoManual == false)
                {
                    try
                    {
                        using (BackgroundWorker bg = new BackgroundWorker())
                        {
                            bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                            {
                                AutoManualWrite(strValue);
                            });
                            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                            {
                                bg.Dispose();
                            });
                            bg.RunWorkerAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Raised by FpAutoManual when its series write finishes. Setting isAutoManual ends the
        /// poll in AutoManualWrite, which then returns without a retry.
        /// </summary>
        private void FpAutoManual_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isAutoManual = true;
                arrLog = new ArrayList();
                arrLog.Add("手自动切换完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 暂停讯号回报
        /// <summary>
        /// Writes "1" to the PCPaused point with the same write, wait and retry pattern. MState
        /// becomes Pause only in FpPauseON_WriteSeriesDataComplete, not when the write is sent.
        /// </summary>
        private void PauseON()
        {
            try
            {
                isPauseON = false;
                var Group_OtherParameter = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dPCPaused = Group_OtherParameter.listDevices.Where(t => t.Title == "PCPaused")?.FirstOrDefault();
                (FpPauseON as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dPCPaused.IO_Address, new string[] { "1" });

                // Same 50 × 100 ms poll as AutoManualWrite, here on isPauseON; a timeout leads to
                // the background retry below.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isPauseON)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isPauseON == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            PauseON();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Confirms the pause write: sets isPauseON to end the wait in PauseON, then moves MState
        /// to Pause.
        /// </summary>
        private void FpPauseON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isPauseON = true;
                MState = PropertyUI.RunningState.Pause;
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 解除暂停讯号回报
        /// <summary>
        /// Writes "0" to the same PCPaused point. It uses its own flag (isPauseOFF) and its own
        /// protocol object (FpPauseOFF), so a pending pause-ON wait and a pause-OFF wait do not end
        /// each other.
        /// </summary>
        private void PauseOFF()
        {
            try
            {
                isPauseOFF = false;
                var Group_OtherParameter = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dPCPaused = Group_OtherParameter.listDevices.Where(t => t.Title == "PCPaused")?.FirstOrDefault();
                (FpPauseOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dPCPaused.IO_Address, new string[] { "0" });

                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isPauseOFF)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isPauseOFF == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            PauseOFF();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Confirms the pause release: ends the PauseOFF wait and sets MState back to RUNNING.
        /// </summary>
        private void FpPauseOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isPauseOFF = true;
                MState = PropertyUI.RunningState.RUNNING;
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region Ready讯号开始回报
        /// <summary>
        /// Writes "1" to PCReady with the write, wait and retry pattern; the Ready state is set
        /// only by FpSystemReadyON_WriteSeriesDataComplete.
        /// </summary>
        private void SystemReadyON()
        {
            try
            {
                isReadyON = false;
                var Group_OtherParameter = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dPCReady = Group_OtherParameter.listDevices.Where(t => t.Title == "PCReady")?.FirstOrDefault();
                (FpSystemReadyON as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dPCReady.IO_Address, new string[] { "1" });

                // Up to 5 s of polling on isReadyON; a timeout starts another SystemReadyON on a
                // BackgroundWorker.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isReadyON)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isReadyON == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            SystemReadyON();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Confirms ready ON: ends the SystemReadyON wait and sets MState to Ready.
        /// </summary>
        private void FpSystemReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyON = true;
                MState = PropertyUI.RunningState.Ready;
                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region Ready讯号关闭回报
        /// <summary>
        /// Writes "0" to PCReady. Its completion handler goes beyond logging: it clears the current
        /// production data and starts the metering stop handshake.
        /// </summary>
        private void SystemReadyOFF()
        {
            try
            {
                isReadyOFF = false;
                var Group_OtherParameter = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dPCReady = Group_OtherParameter.listDevices.Where(t => t.Title == "PCReady")?.FirstOrDefault();
                (FpSystemReadyOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dPCReady.IO_Address, new string[] { "0" });

                // Same 5 s poll, here on isReadyOFF; without confirmation the write repeats from a
                // BackgroundWorker.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isReadyOFF)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isReadyOFF == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            SystemReadyOFF();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Runs after the PLC accepts ready OFF. It sets isReadyOFF, blanks the work order and
        /// formula, zeroes the batch counters, clears CurrentWorkOrder and disposes the three
        /// scales, and only then calls MeteringStopRun.
        /// </summary>
        private void FpSystemReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isReadyOFF = true;
                arrLog = new ArrayList();
                arrLog.Add("PC Ready 讯号 OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                //配方名称写入
                SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
                // Batch and CurrentBatch are zeroed along with the text fields, so the shared
                // notify object shows no active production before the metering stop handshake
                // starts.
                SystemClass.RealTimeValue.currentProductionNotify.FormulaNo = "";
                SystemClass.RealTimeValue.currentProductionNotify.Batch = 0;
                SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch = 0;
                CurrentWorkOrder.WorkOrderClear();
                HostScale.Dispose();
                DeputyScale.Dispose();
                LiquidScale.Dispose();

                // Called last, so if an earlier statement throws, the catch logs it and the
                // metering stop handshake is not started.
                MeteringStopRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 复归交握讯启动
        /// <summary>
        /// Does nothing when H_Restart is null. Otherwise it updates the work order reset state and
        /// then triggers the handshake, whose completion arrives in H_Restart_DeviceActionComplete.
        /// </summary>
        private void RestartRun()
        {
            if (H_Restart != null)
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号启动");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                // The work order reset state is updated before the handshake starts, so it is
                // already recorded when ON_Reset runs on completion.
                UpdateWorkOrderResetState();
                H_Restart.DeviceAction();
            }
        }
        /// <summary>
        /// End of the reset chain: once the restart handshake completes, control passes to
        /// ON_Reset.
        /// </summary>
        private void H_Restart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("复归交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                ON_Reset();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 系统复归动作
        /// <summary>
        /// Protected entry point for the reset sequence, called when the running signal drops.
        /// Dispose is called on SystemResetValue before WriteMixedValue on the same object;
        /// completion arrives in SystemResetValue_DeviceActionComplete.
        /// </summary>
        protected void SystemResetOFF()
        {
            if (SystemResetValue != null)
            {
                SystemResetValue.Dispose();
                SystemResetValue.WriteMixedValue();
            }
        }
        /// <summary>
        /// Runs after the reset values are written. It empties the feeding and call queues and the
        /// work order list, and disposes the handshake objects, real-time values and scales. It
        /// then calls RestartRun, which still calls H_Restart.DeviceAction after the
        /// H_Restart.Dispose here.
        /// </summary>
        private void SystemResetValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                // If any of these calls throws, the remaining steps, including RestartRun, are
                // skipped, and the exception is only logged.
                FeedingSelectQueue.Clear();
                CallSelectQueue.Clear();
                listWorkOrders.Clear();

                H_CallA.Dispose();
                H_CallB.Dispose();
                H_DischargeComplete.Dispose();
                H_RemoteDischargeComplete.Dispose();
                H_Restart.Dispose();
                H_MeteringStop.Dispose();
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                HostScale.Dispose();
                DeputyScale.Dispose();
                LiquidScale.Dispose();
                CurrentWorkOrder.WorkOrderClear();


                // Must stay after the clears above, so the restart handshake and ON_Reset see
                // empty queues and no current work order.
                RestartRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 计量终止交握信号
        /// <summary>
        /// 计量终止交握讯号启动
        /// </summary>
        private void MeteringStopRun()
        {
            try
            {
                // Skipped silently when H_MeteringStop is null; its completion,
                // H_MeteringStop_DeviceActionComplete, only logs.
                if (H_MeteringStop != null)
                {
                    MState = MState;
                    arrLog = new ArrayList();
                    arrLog.Add("计量终止交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
                    H_MeteringStop.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Last step of the ready OFF chain; it only writes the completion to the process log.
        /// </summary>
        private void H_MeteringStop_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量终止交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        #endregion

        #region 叫料控制
        /// <summary>
        /// Remote call signals are passed unchanged to the virtual ON_CallRemote hook.
        /// </summary>
        private void MDCallRemote_DeviceActionComplete(object ActionEventArgs)
        {
            ON_CallRemote(ActionEventArgs);
        }
        /// <summary>
        /// Local call signals are passed unchanged to the virtual ON_CallLocal hook.
        /// </summary>
        private void MDCallLocal_DeviceActionComplete(object ActionEventArgs)
        {
            ON_CallLocal(ActionEventArgs);
        }

        /// <summary>
        /// Empty in this class, so a local call signal has no effect unless a derived template
        /// overrides this method.
        /// </summary>
        protected virtual void ON_CallLocal(object ActionEventArgs)
        {

        }
        /// <summary>
        /// Empty in this class, so a remote call signal has no effect unless a derived template
        /// overrides this method.
        /// </summary>
        protected virtual void ON_CallRemote(object ActionEventArgs)
        {

        }

        #region PLC 呼叫主料32读料
        /// <summary>
        /// Start of the CallA handshake: H_CallA action → Call_AON writes receive ON → ON_CallA →
        /// H_CallA.GetRequestOFF → Call_AOFF writes receive OFF.
        /// </summary>
        private void H_CallA_DeviceActionComplete(object ActionEventArgs)
        {
            Call_AON();
        }
        /// <summary>
        /// Writes the two values {"1","1"} using the IO_Address of the Receive device in the CallA
        /// group. It uses the same 5 s wait and unlimited background retry as the other writes,
        /// confirmed by FpCall_AON_WriteSeriesDataComplete.
        /// </summary>
        private void Call_AON()
        {
            try
            {
                isCall_AON = false;
                var Group_CallA = deviceService.listGroups.Where(g => g.Name == "CallA").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dCallA = Group_CallA.listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                (FpCall_AON as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dCallA.IO_Address, new string[] { "1", "1" });

                // Polls isCall_AON for up to 50 × 100 ms; the flag is set only by
                // FpCall_AON_WriteSeriesDataComplete.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isCall_AON)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isCall_AON == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            Call_AON();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// The flag is set first so the Call_AON wait ends. ON_CallA then runs, and only after that
        /// is the request-OFF wait started on H_CallA.
        /// </summary>
        private void FpCall_AON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_AON = true;
            ON_CallA();
            H_CallA_Request();
        }
     
        /// <summary>
        /// Null-guarded: if H_CallA is not set, the handshake stops here and the receive points
        /// stay at "1".
        /// </summary>
        private void H_CallA_Request()
        {
            if (H_CallA != null)
            {
                H_CallA.GetRequestOFF();
            }
        }
        /// <summary>
        /// Runs when H_CallA reports the request OFF step complete, and clears the receive points
        /// through Call_AOFF.
        /// </summary>
        private void H_CallA_RequestActionComplete(object ActionEventArgs)
        {
            Call_AOFF();
        }

        /// <summary>
        /// Writes {"0","0"} to the same CallA Receive address that Call_AON set, with its own flag
        /// and protocol object so it cannot be confused with the ON write.
        /// </summary>
        private void Call_AOFF()
        {
            try
            {
                isCall_AOFF = false;
                var Group_CallA = deviceService.listGroups.Where(g => g.Name == "CallA").ToList()?.FirstOrDefault();
                DeviceService.Device.Device dCallA = Group_CallA.listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                (FpCall_AOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dCallA.IO_Address, new string[] { "0", "0" });

                // Polls isCall_AOFF for up to 5 s; on timeout the write is repeated from a
                // BackgroundWorker.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isCall_AOFF)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isCall_AOFF == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            Call_AOFF();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Ends the CallA handshake; only the flag that stops the Call_AOFF wait is set, with no
        /// state change or log.
        /// </summary>
        private void FpCall_AOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_AOFF = true;
        }
        #endregion

        #region PLC 呼叫辅料32读料
        /// <summary>
        /// Start of the CallB handshake, which follows the same steps as CallA with the CallB group
        /// and the FpCall_B protocol objects.
        /// </summary>
        private void H_CallB_DeviceActionComplete(object ActionEventArgs)
        {
            Call_BON();
        }
        /// <summary>
        /// Writes {"1","1"} to the Receive device of the CallB group, with the same 5 s
        /// confirmation wait and background retry as Call_AON.
        /// </summary>
        private void Call_BON()
        {
            try
            {
                isCall_BON = false;
                var Group_CallB = deviceService.listGroups.Where(g => g.Name == "CallB").ToList()?.FirstOrDefault();
                // The variable dCallA holds the Receive device from the CallB group, not CallA.
                DeviceService.Device.Device dCallA = Group_CallB.listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                (FpCall_BON as FatekProtocolYH).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, DeviceService.CommandCode.单点写入复数次, dCallA.IO_Address, new string[] { "1", "1" });

                // Polls isCall_BON in 100 ms steps for at most 5 s.
                using (Task task = new Task(() =>
                {
                    int _WaitCount = 0;
                    while (_WaitCount * 100 < 5000)
                    {
                        if (isCall_BON)
                            break;
                        else
                            Thread.Sleep(100);
                        _WaitCount++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isCall_BON == false)
                {
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += new DoWorkEventHandler(delegate (object send, DoWorkEventArgs args)
                        {
                            Call_BON();
                        });
                        bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bg.Dispose();
                        });
                        bg.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统ERROR);
            }
        }
        /// <summary>
        /// Ends the Call_BON wait, runs ON_CallB, then starts the request-OFF wait on H_CallB.
        /// </summary>
        private void FpCall_BON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_BON = true;
            ON_CallB();
            H_CallB_Request();
        }
     
        /// <summary>
        /// Null-guarded like H_CallA_Request; with no H_CallB the CallB receive points are not
        /// cleared.
        /// </summary>
        private void H_CallB_Request()
        {
            if (H_CallB != null)
            {
                H_CallB.GetRequestOFF();
            }
        }
        /// <summary>
        /// Runs when H_CallB reports the request OFF step complete, and starts Call_BOFF to clear
        /// the CallB receive points.
        /// </summary>
        private void H_CallB_RequestActionComplete(object ActionEventArgs)
        {
            Call_BOFF();
        }
        #endregion
        #endregion
    }
}
