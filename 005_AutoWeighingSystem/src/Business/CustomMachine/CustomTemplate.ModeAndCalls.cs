/*
 * Watches the PLC link, follows the PLC's auto and manual signals, and drives the call and
 * metering handshake points for this control. A probe loop on a background task sends a loopback
 * request and then polls isState, which FpConnectionStatus_LoopBackComplete sets on a non-empty
 * reply. If no reply arrives within about 5 s, the loop raises alarm flags on the
 * SystemClass.RealTimeValue notifiers and moves the start button into an error state. The write
 * methods share one pattern: clear a confirmation flag, call WriteSeriesData on an address found
 * by group name and device title, and block while polling that flag for about 5 s. The matching
 * WriteSeriesDataComplete handler sets the flag, and if it is still unset the method reruns itself
 * on a BackgroundWorker. For calls A and B, the handlers chain in order: a request writes Receive
 * to 1,1, then its completion raises OnCallA or OnCallB and asks the handshake object for a reset,
 * and that reset writes 0,0.
 */
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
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
using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : Control
    {
        #region PLC连接状态变量及方法

        /// <summary>
        /// 测试PLC连接状态
        /// </summary>
        private void TestPLCState()
        {
            // This handler covers only creating and starting the task. Anything thrown inside the
            // loop is logged inside the loop.
            try
            {
                // The task's while(true) has no exit, so the probe runs for as long as the process
                // does. Each call to TestPLCState starts another loop, and all loops share isState
                // and sleepTime.
                var t = new Task(() =>
                {
                    while (true)
                    {
                        try
                        {
                        Thread.Sleep(sleepTime);
                        // isState is cleared before the probe is sent, so only a completion that
                        // arrives after this point can mark the link as alive.
                        isState = false;
                        GC.Collect();
                        ((FatekProtocolYH) FpConnectionStatus).LoopBack(deviceService.IP, deviceService.Port,
                            deviceService.StationNo, CommandCode.E_SAFETY_DEMAND, "ABC");

                        // Probes are spaced by this sleep plus the polling below. For example, a
                        // reply after 300 ms means the next probe goes about 5.3 s later, while no
                        // reply means about 10 s between probes.
                        sleepTime = 5000;
                        // This polls every 100 ms for at most 50 rounds (j = 0 to 49, because
                        // 49*100 < 5000 but 50*100 is not). That gives roughly 5 s, and the loop
                        // breaks early once the completion handler sets isState.
                        for (var j = 0; j * 100 < 5000; j++)
                        {
                            if (isState)
                            {
                                break;
                            }
                            Thread.Sleep(100);
                        }

                        //返回成功
                        if (isState)
                        {
                            // On success nothing else is done here, because
                            // FpConnectionStatus_LoopBackComplete has already cleared the alarm
                            // flags and called isPLCStateChange(true).
                            continue;
                        }
                        //返回失败
                        else
                        {
                            //系统设置界面提示
                            SystemClass.RealTimeValue.systemParametersNotify.PLCError = true;
                            SystemClass.RealTimeValue.MixerParametersNotify.PLCError = true;
                            SystemClass.RealTimeValue.systemParametersNotify.PCError = true;
                            SystemClass.RealTimeValue.MixerParametersNotify.PCError = true;
                            SystemClass.RealTimeValue.HMixerParametersNotify.PLCError = true;
                            SystemClass.RealTimeValue.LMixerParametersNotify.PLCError = true;
                            // After raising PLC and PC errors on the system and mixer notifiers
                            // and PLC errors on the H and L mixer notifiers, the control itself is
                            // switched into its error display.
                            isPLCStateChange(false);
                        }
                        }
                        catch (Exception ex)
                        {
                            // The catch sits inside the loop, so a failed probe, such as a cast or
                            // network exception, is logged and the loop keeps running.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                            // A probe that throws before sleepTime is set still waits 5 s before
                            // the next one, so a failing first pass does not spin.
                            sleepTime = 5000;
                        }
                    }
                });
                // Start returns at once, so TestPLCState does not block its caller.
                t.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// PLC连接状态
        /// </summary>
        private void FpConnectionStatus_LoopBackComplete(object sender,
            Dictionary<string, string> pointValue)
        {
            try
            {
                // An empty reply dictionary is ignored. isState then stays false, and the probe
                // loop counts the probe as failed after its 5 s wait.
                if (pointValue.Count > 0)
                {
                    //系统设置Keepalive报警
                    SystemClass.RealTimeValue.systemParametersNotify.PLCError = false;
                    SystemClass.RealTimeValue.MixerParametersNotify.PLCError = false;

                    //系统设置Keepalive报警
                    SystemClass.RealTimeValue.systemParametersNotify.PCError = false;
                    SystemClass.RealTimeValue.MixerParametersNotify.PCError = false;

                    //小料Keepalive报警
                    SystemClass.RealTimeValue.HMixerParametersNotify.PLCError = false;
                    SystemClass.RealTimeValue.LMixerParametersNotify.PLCError = false;
                    // isState is set after the alarms are cleared. The probe loop reads this flag
                    // to decide that the link is alive.
                    isState = true;
                    // This runs on the thread that raised the completion event, not the UI thread.
                    isPLCStateChange(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// On true, it only acts if the control is currently in Error, where it reassigns MState to
        /// its current value. On false, it changes the button once, when entering Error.
        /// </summary>
        protected virtual void isPLCStateChange(bool isConnection)
        {
            try
            {
                if (isConnection)
                {
                    if (runningState == RunningState.Error)
                    {
                        MState = MState;
                    }
                }
                else
                {
                    // The runningState check means repeated failures while already in Error do not
                    // touch the button again. A null btnStart skips the UI update entirely, which
                    // also leaves runningState unchanged.
                    if (runningState != RunningState.Error && btnStart != null)
                    {
                        // Dispatcher.Invoke runs the block synchronously on the button's UI
                        // thread, because the caller is the probe task. runningState is also set
                        // inside this block, on that thread.
                        btnStart.Dispatcher.Invoke(() =>
                        {
                            // SetResourceReference binds the content to the resource key, so the
                            // text follows the resource dictionary instead of being fixed at this
                            // moment.
                            btnStart.SetResourceReference(ContentControl.ContentProperty, "W0514"); //PLC连接失败
                            runningState = RunningState.Error;

                            // The start button is disabled and shown as white text on a red
                            // background while in Error.
                            btnEnable = false;
                            b_Color = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                            f_Color = new SolidColorBrush(Colors.White);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        #endregion

        #region PLC自动、手动判断

        /// <summary>
        /// PLC自动状态
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MDPLCAUTO_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Only a value whose string form is "1" acts. Any other value, such as "0", is
                // ignored. A null argument makes ToString throw, and the catch below logs it.
                if (ActionEventArgs.ToString() == "1")
                {
                    // arrLog is a shared field that is replaced on each log write, so concurrent
                    // handlers can overwrite each other's list before it is logged.
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SYSTEM);

                    // The auto signal moves the control to IDLE and mirrors that into MState and
                    // the auto notifier.
                    runningState = RunningState.IDLE;
                    MState = runningState;
                    SystemClass.RealTimeValue.autoNotify.AutoModel = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// PLC手动状态
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MDPLCManual_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // This uses the same "1"-only rule as the auto handler.
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SYSTEM);

                    // The manual signal sets MANUAL and clears AutoModel, which is the reverse of
                    // the auto handler.
                    runningState = RunningState.MANUAL;
                    MState = runningState;
                    SystemClass.RealTimeValue.autoNotify.AutoModel = false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        #region 手自动切换PLC状态显示

        /// <summary>
        /// 手自动状态写入
        /// </summary>
        /// <param name="strValue"></param>
        private void AutoManualWrite(string[] strValue)
        {
            try
            {
                // The flag is cleared before the write so that only this write's completion
                // confirms it. The target is the PLCAuto device in the OtherParameter group. If
                // either lookup finds nothing, FirstOrDefault returns null, the dereference
                // throws, and the outer catch logs it with no retry.
                isAutoManual = false;
                ((FatekProtocolYH) FpAutoManual).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PLCAuto")
                        .FirstOrDefault().IO_Address, strValue);

                // The task polls isAutoManual every 100 ms for at most 50 rounds, returning early
                // once FpAutoManual_WriteSeriesDataComplete sets it.
                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isAutoManual)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    // Wait blocks the calling thread for up to about 5 s, until the confirmation
                    // arrives or the polling ends.
                    t.Wait();
                    t.Dispose();
                }

                // If the write is unconfirmed, the same strValue is written again on a
                // BackgroundWorker, so this call returns while the retry runs. Retries repeat with
                // no limit until a completion sets isAutoManual.
                if (!isAutoManual)
                {
                    try
                    {
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            // The retry is a full recursive call: it clears the flag, writes, and
                            // waits 5 s again.
                            worker.DoWork += (send, args) => { AutoManualWrite(strValue); };
                            worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                            worker.RunWorkerAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// 手自动状态
        /// 写入成功后判断哪个进入哪个状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpAutoManual_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // pointValue is not inspected. Any completion from FpAutoManual counts as success.
                isAutoManual = true;
                arrLog = new ArrayList();
                arrLog.Add("手自动切换完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SYSTEM);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        #endregion

        #endregion

        #region PLC呼叫箭头处理

        /// <summary>
        /// 远端呼叫
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MDCallRemote_DeviceActionComplete(object ActionEventArgs)
        {
            // The raw value is passed on unchanged. What counts as on or off is decided in
            // OnCallRemote.
            OnCallRemote(ActionEventArgs);
        }

        /// <summary>
        /// 近端呼叫
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MDCallLocal_DeviceActionComplete(object ActionEventArgs)
        {
            // The raw value is passed on unchanged to OnCallLocal.
            OnCallLocal(ActionEventArgs);
        }

        /// <summary>
        /// CallA请求
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_CallA_DeviceActionComplete(object ActionEventArgs)
        {
            // The value is ignored, so every action from H_CallA starts the Call A write sequence.
            Call_AON();
        }

        /// <summary>
        /// CallON
        /// </summary>
        private void Call_AON()
        {
            try
            {
                // This writes two values, "1","1", in one series starting at the Receive address
                // of group CallA. The completion handler then continues the handshake.
                isCall_AON = false;
                ((FatekProtocolYH) FpCall_AON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "CallA").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")
                        .FirstOrDefault().IO_Address, new string[2] { "1", "1" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isCall_AON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                // If unconfirmed, the write is retried on a BackgroundWorker. A missing CallA
                // group or Receive device throws and is logged instead, which stops the sequence.
                if (!isCall_AON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { Call_AON(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// CallA写入状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpCall_AON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // The order is: set the flag so the waiting Call_AON stops, notify through OnCallA,
            // then ask H_CallA to drop its request. H_CallA_RequestActionComplete later leads to
            // Call_AOFF.
            isCall_AON = true;
            OnCallA();
            H_CallA_Request();
        }

        /// <summary>
        /// CallA请求复位
        /// </summary>
        private void H_CallA_Request()
        {
            // If H_CallA is null, no reset is requested, Call_AOFF is not reached through this
            // path, and Receive stays at 1,1.
            if (H_CallA != null)
            {
                H_CallA.GetRequestOFF();
            }
        }

        /// <summary>
        /// CallA请求复位
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_CallA_RequestActionComplete(object ActionEventArgs)
        {
            // This is the second half of the handshake. Once H_CallA reports its request reset,
            // the Receive points are cleared.
            Call_AOFF();
        }

        /// <summary>
        /// CallA复位
        /// </summary>
        private void Call_AOFF()
        {
            try
            {
                // This writes "0","0" to the same CallA/Receive address that Call_AON set, using
                // the same wait-and-retry pattern.
                isCall_AOFF = false;
                ((FatekProtocolYH) FpCall_AOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "CallA").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")
                        .FirstOrDefault().IO_Address, new string[2] { "0", "0" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isCall_AOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isCall_AOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { Call_AOFF(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// CallA写入状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpCall_AOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in Call_AOFF. It starts no further
            // step.
            isCall_AOFF = true;
        }

        /// <summary>
        /// CallB请求
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_CallB_DeviceActionComplete(object ActionEventArgs)
        {
            // The value is ignored, so every action from H_CallB starts the Call B write sequence.
            Call_BON();
        }

        /// <summary>
        /// CallONB
        /// </summary>
        private void Call_BON()
        {
            try
            {
                // This mirrors Call_AON for group CallB: it writes "1","1" starting at its Receive
                // address.
                isCall_BON = false;
                ((FatekProtocolYH) FpCall_BON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "CallB").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")
                        .FirstOrDefault().IO_Address, new string[2] { "1", "1" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isCall_BON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                // If unconfirmed, the write is retried on a BackgroundWorker until
                // FpCall_BON_WriteSeriesDataComplete sets isCall_BON.
                if (!isCall_BON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { Call_BON(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// CallB写入状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpCall_BON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // The order matches Call A: set the flag, raise OnCallB, then request the reset that
            // leads to Call_BOFF.
            isCall_BON = true;
            OnCallB();
            H_CallB_Request();
        }

        /// <summary>
        /// CallB请求复位
        /// </summary>
        private void H_CallB_Request()
        {
            // If H_CallB is null, no reset is requested and the CallB Receive points stay set.
            if (H_CallB != null)
            {
                H_CallB.GetRequestOFF();
            }
        }

        /// <summary>
        /// CallB请求复位
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_CallB_RequestActionComplete(object ActionEventArgs)
        {
            // A completed reset request clears the CallB Receive points.
            Call_BOFF();
        }

        /// <summary>
        /// CallB
        /// </summary>
        private void Call_BOFF()
        {
            try
            {
                // This writes "0","0" to the CallB/Receive address, the reverse of Call_BON.
                isCall_BOFF = false;
                ((FatekProtocolYH) FpCall_BOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "CallB").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")
                        .FirstOrDefault().IO_Address, new string[2] { "0", "0" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isCall_BOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isCall_BOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { Call_BOFF(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// CallB写入状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpCall_BOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in Call_BOFF.
            isCall_BOFF = true;
        }

        /// <summary>
        /// A呼叫ON
        /// </summary>
        private void ACallON()
        {
            try
            {
                // This writes a single "1" to the CallingA point of group OtherParameter, waiting
                // and retrying like the other writes.
                isACallON = false;
                ((FatekProtocolYH) FpACallON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingA")
                        .FirstOrDefault().IO_Address, new string[1] { "1" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isACallON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isACallON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { ACallON(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// A呼叫ON
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpACallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in ACallON.
            isACallON = true;
        }

        /// <summary>
        /// A呼叫OFF
        /// </summary>
        private void ACallOFF()
        {
            try
            {
                // This writes a single "0" to the same CallingA point that ACallON sets.
                isACallOFF = false;
                ((FatekProtocolYH) FpACallOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingA")
                        .FirstOrDefault().IO_Address, new string[1] { "0" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isACallOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isACallOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { ACallOFF(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// A呼叫OFF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpACallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in ACallOFF.
            isACallOFF = true;
        }

        /// <summary>
        /// B呼叫ON
        /// </summary>
        private void BCallON()
        {
            try
            {
                // This writes a single "1" to the CallingB point of group OtherParameter.
                isBCallON = false;
                ((FatekProtocolYH) FpBCallON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingB")
                        .FirstOrDefault().IO_Address, new string[1] { "1" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isBCallON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isBCallON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { BCallON(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// B呼叫ON
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBCallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in BCallON.
            isBCallON = true;
        }

        /// <summary>
        /// B呼叫OFF
        /// </summary>
        private void BCallOFF()
        {
            try
            {
                // This writes a single "0" to the same CallingB point that BCallON sets.
                isBCallOFF = false;
                ((FatekProtocolYH) FpBCallOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingB")
                        .FirstOrDefault().IO_Address, new string[1] { "0" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isBCallOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                if (!isBCallOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) => { BCallOFF(); };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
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
        /// B呼叫OFF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBCallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // This only sets the flag, which releases the wait in BCallOFF.
            isBCallOFF = true;
        }

        // Changed by each AMeteringOFF call so a pending AMeteringON retry can tell it is outdated.
        private volatile int aMeteringSeq;

        /// <summary>
        /// 称量ON
        /// </summary>
        private void AMeteringON()
        {
            try
            {
                // Writes the single point "MeteringA" of group "OtherParameter" to 1. It waits up
                // to 5 s for isAMeteringON and retries until confirmed or until AMeteringOFF is
                // called.
                isAMeteringON = false;
                // The sequence number is captured before the write. For example, if seq is 3 and
                // aMeteringSeq becomes 4 during the wait, the check below fails and no retry is
                // scheduled.
                int seq = aMeteringSeq;
                ((FatekProtocolYH) FpAMeteringON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_SERIES_DATA_MR,
                    deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringA")
                        .FirstOrDefault().IO_Address, new string[1] { "1" });

                using (var t = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isAMeteringON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    return;
                }))
                {
                    t.Start();
                    t.Wait();
                    t.Dispose();
                }

                // Both the confirmation and the sequence number are checked. A confirmed write, or
                // one made outdated by a newer aMeteringSeq, ends the retries here.
                if (!isAMeteringON && seq == aMeteringSeq)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        // The sequence is checked again inside the worker, because aMeteringSeq
                        // can change between scheduling the retry and the worker starting. A stale
                        // retry then does nothing.
                        worker.DoWork += (send, args) => { if (seq == aMeteringSeq) { AMeteringON(); } };
                        worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // A lookup failure here is logged and ends the metering retries, just as in the
                // other write methods.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        #endregion
    }
}
