/*
 * Drives a weighing station's control bar from a PLC link: it watches that the PLC answers,
 * follows the PLC's auto and manual signals, and sends auto/manual and pause commands. Each
 * command follows one pattern: a method clears a shared bool flag, sends a write, then polls the
 * flag every 100 ms for up to 5 seconds; the matching completion handler sets the flag. If the
 * flag is still false, the method runs itself again on a BackgroundWorker. The link watchdog and
 * the alarm reader run as endless background loops, and every UI change goes through the start
 * button's Dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的互動邏輯
    /// </summary>
    public partial class MasterTest : UserControl
    {
        #region 手動/自動

        #region 革料

        /// <summary>
        /// Passes a material change on to subscribers of RubberMaterialChange unchanged; the null
        /// check means nothing happens when nobody has subscribed.
        /// </summary>
        private void Rubber_Station_RubberMaterialChange(string MaterialNo, decimal MaterialWeight, int Batch)
        {
            if (RubberMaterialChange != null)
            {
                RubberMaterialChange(MaterialNo, MaterialWeight, Batch);
            }
        }
        #endregion

        #endregion

        #region 主控列狀態

        /// <summary>
        /// 監視PLC連接謯態
        /// </summary>
        private void TestPLCState()
        {
            // This catch only covers creating and starting the task; an exception thrown later
            // inside the loop is not caught here.
            try
            {
                Task task = new Task(() =>
                {
                    while (true)
                    {
                        // The first pass waits for whatever sleepTime already holds; every later
                        // pass waits 5000 ms, because sleepTime is overwritten below.
                        Thread.Sleep(sleepTime);
                        // Clear the flag before sending the loopback, so only a reply to this
                        // round can set it to true again.
                        isState = false;
                        GC.Collect();
                        ((FatekProtocolYH)FpConnectionStatus).LoopBack(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.T, "ABC");
                        sleepTime = 5000;
                        // The loop polls 5000 / 100 = 50 times at 100 ms, so it waits for a reply
                        // for at most about 5 seconds.
                        for (int i = 0; i < (5000 / 100); i++)
                        {
                            if (isState == true)
                                break;
                            else
                                Thread.Sleep(100);
                        }
                        // No reply within the window marks the link as lost; a reply only sets
                        // isState and is reported from the completion handler.
                        if (isState == false)
                            isPLCStateChange(false);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// Completion callback for the loopback sent by TestPLCState. An empty result dictionary is
        /// not a reply, so the watchdog still times out for that round.
        /// </summary>
        private void FpConnectionStatus_LoopBackComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    // Setting isState ends the polling loop in TestPLCState early, so that round
                    // does not report a lost link.
                    isState = true;
                    isPLCStateChange(true);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// 連接失敗
        /// </summary>
        /// <param name="isConnection"></param>
        private void isPLCStateChange(bool isConnection)
        {
            try
            {
                if (isConnection)
                {
                    #region 連接
                    // After a reconnect, the bar only changes if it is still in the Error state.
                    // Assigning MState to itself sends the current value through its setter again,
                    // which refreshes the button.
                    if (runningState == PropertyUI.RunningState.Error)
                    {
                        btnStart.Dispatcher.Invoke(new Action(() =>
                        {
                            MState = MState;
                        }));
                    }
                    #endregion
                }
                else
                {
                    #region 連接失敗
                    // This guard keeps repeated failed rounds (one about every 5 seconds) from
                    // repainting the button. runningState is set inside the invoked action, so the
                    // next check sees Error once the UI thread has run it.
                    if (runningState != PropertyUI.RunningState.Error)
                    {
                        btnStart.Dispatcher.Invoke(new Action(() =>
                        {
                            // The button shows the W0514 string resource, is disabled and turns
                            // red until a later reply restores it.
                            btnStart.Content = Application.Current.FindResource("W0514").ToString();
                            runningState = PropertyUI.RunningState.Error;
                            btnStart.IsEnabled = false;
                            btnStart.Background = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                        }));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        #endregion

        #region PLC讯号

        #region 自動
        /// <summary>
        /// Handles the PLC auto signal. Only the value "1" is acted on; any other value, such as
        /// "0", is ignored.
        /// </summary>
        private void RMPLCAuto_DeviceChange(string PointAddress, string PointValue)
        {
            try
            {
                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Break);
                    // runningState is set before the Dispatcher call, so the invoked action copies
                    // the IDLE value into MState on the UI thread.
                    runningState = PropertyUI.RunningState.IDLE;
                    btnStart.Dispatcher.Invoke(new Action(() =>
                    {
                        MState = runningState;
                    }));
                    // Sets the shared auto-mode flag to true, so other listeners see the station
                    // as automatic.
                    RealTimeValue.autoNotify.AutoModel = true;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        #endregion

        #region 手動
        /// <summary>
        /// Mirror of the auto handler: on "1" it moves the bar to MANUAL and sets the shared
        /// auto-mode flag to false. Other values are ignored.
        /// </summary>
        private void RMPLCManual_DeviceChange(string PointAddress, string PointValue)
        {
            try
            {
                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Break);
                    runningState = PropertyUI.RunningState.MANUAL;
                    btnStart.Dispatcher.Invoke(new Action(() =>
                    {
                        MState = runningState;
                    }));
                    RealTimeValue.autoNotify.AutoModel = false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        #endregion

        #endregion

        #region 手自动切换指令
        /// <summary>
        /// 下達PLC手自动切换 ON 指令
        /// </summary>
        /// <param name="strValue">传送參數</param>
        private void AutoManualWrite(string[] strValue)
        {
            try
            {
                // Clear the flag before writing; FpAutoManual_WriteSeriesDataComplete sets it to
                // true.
                isAutoManual = false;
                // Looks up the PLCAuto point in the Interaction group. If either one is missing,
                // the lookup returns null, the next access throws, and the outer catch logs it
                // with no write and no retry.
                Device RMAutoManual = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PLCAuto").FirstOrDefault();
                ((FatekProtocolYH)FpAutoManual).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.E, RMAutoManual.IO_Address, strValue);
                // Task.Wait blocks the calling thread for up to about 5 seconds (50 polls of 100
                // ms) while waiting for the write to complete.
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < (5000 / 100); i++)
                    {
                        if (isAutoManual == true)
                            return;
                        else
                            Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // With no completion inside the window, the whole method runs again with the same
                // values on a worker thread. Retries keep coming, each with its own 5-second wait,
                // until a completion sets the flag.
                if (isAutoManual == false)
                {
                    try
                    {
                        using (BackgroundWorker Bw = new BackgroundWorker())
                        {
                            Bw.DoWork += delegate(object send, DoWorkEventArgs args)
                            {
                                AutoManualWrite(strValue);
                            };
                            Bw.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                            {
                                Bw.Dispose();
                            };
                            Bw.RunWorkerAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// Completion callback for the auto/manual write. Setting the flag ends the wait in
        /// AutoManualWrite and stops its retries. The result dictionary is not inspected.
        /// </summary>
        private void FpAutoManual_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isAutoManual = true;
                arrLog = new ArrayList();
                arrLog.Add("手自动切换完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Break);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
       /// <summary>
        /// 下達PLC暫停 ON 指令
        /// </summary>
        private void PauseON()
        {
            try
            {
                // Same cycle as AutoManualWrite, aimed at the PCPaused point with the fixed value
                // "1". Its completion handler sets isPauseON and switches the bar to Pause.
                isPauseON = false;
                Device RMAutoManual = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PCPaused").FirstOrDefault();
                ((FatekProtocolYH)FpPauseON).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.E, RMAutoManual.IO_Address, new string[] { "1" });
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < (5000 / 100); i++)
                    {
                        if (isPauseON == true)
                            return;
                        else
                            Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // If the write is not confirmed within about 5 seconds, PauseON runs again on a
                // BackgroundWorker, repeating until FpPauseON_WriteSeriesDataComplete sets the
                // flag.
                if (isPauseON == false)
                {
                    using (BackgroundWorker Bw = new BackgroundWorker())
                    {
                        Bw.DoWork += delegate(object send, DoWorkEventArgs args)
                        {
                            PauseON();
                        };
                        Bw.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                        {
                            Bw.Dispose();
                        };
                        Bw.RunWorkerAsync();
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        /// <summary>
        /// Completion of the pause-on write: setting the flag ends the wait in PauseON, then the
        /// bar changes to Pause on the UI thread.
        /// </summary>
        private void FpPauseON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isPauseON = true;
                btnStart.Dispatcher.Invoke(new Action(() =>
                {
                    // The bar changes state only after the PLC has confirmed the write, not when
                    // PauseON sends it.
                    MState = PropertyUI.RunningState.Pause;
                }));
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Break);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        /// <summary>
        /// 下達PLC暫停 OFF 指令
        /// </summary>
        private void PauseOFF()
        {
            try
            {
                // Writes "0" to the same PCPaused point that PauseON sets to "1", using its own
                // flag and its own protocol instance.
                isPauseOFF = false;
                Device RMAutoManual = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PCPaused").FirstOrDefault();
                ((FatekProtocolYH)FpPauseOFF).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.E, RMAutoManual.IO_Address, new string[] { "0" });
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < (5000 / 100); i++)
                    {
                        if (isPauseOFF == true)
                            return;
                        else
                            Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // An unconfirmed clear of the pause is retried in the background, the same way as
                // PauseON.
                if (isPauseOFF == false)
                {
                    using (BackgroundWorker Bw = new BackgroundWorker())
                    {
                        Bw.DoWork += delegate(object send, DoWorkEventArgs args)
                        {
                            PauseOFF();
                        };
                        Bw.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                        {
                            Bw.Dispose();
                        };
                        Bw.RunWorkerAsync();
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        /// <summary>
        /// Completion of the pause-off write: it ends the wait in PauseOFF and puts the bar back in
        /// RUNNING. The state before the pause is not restored.
        /// </summary>
        private void FpPauseOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isPauseOFF = true;
                btnStart.Dispatcher.Invoke(new Action(() =>
                {
                    // RUNNING is set directly here, whatever the mode was before the pause.
                    MState = PropertyUI.RunningState.RUNNING;
                }));
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 OFF");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Break);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        #endregion

        #region 取得实时警报讯号
        /// <summary>
        /// 取得實時讯号資料
        /// </summary>
        private void GetRealTimeAlarm()
        {
            try
            {
                // The TotalAlarm point is looked up once, before the loop starts. A missing
                // PLCAlarm group or TotalAlarm point throws here and is logged, and then no
                // polling starts.
                Device RealTimeAlarm = deviceService.listGroups.Where(g => g.Name == "PLCAlarm").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "TotalAlarm").FirstOrDefault();
                Task task = new Task(() =>
                    {
                        // Reads RealTimeAlarm.Length values with command D from the alarm address
                        // once a second, for the life of the process. The results are not used in
                        // this method.
                        while (true)
                        {
                            ((FatekProtocolYH)FpAlarm).ReadSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.D, RealTimeAlarm.IO_Address, RealTimeAlarm.Length);
                            Thread.Sleep(1000);
                        }
                    });
                // Only exceptions thrown while setting up and starting the task reach the catch
                // below; failures inside the loop do not.
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.SerialPort);
            }
        }
        #endregion
    }
}
