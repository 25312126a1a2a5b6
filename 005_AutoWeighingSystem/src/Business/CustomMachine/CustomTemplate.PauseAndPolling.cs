/*
 * Handles the PLC running signal, drives a PC pause handshake with the PLC, and starts background
 * polling of real-time values. PauseON and PauseOFF each write to the "PCPaused" point. They then
 * block for up to about five seconds until isPauseON or isPauseOFF is set, which the matching
 * write-complete handler does. If the flag is still clear, the method retries itself on a new
 * BackgroundWorker. The write-complete handlers set MState to Pause or RUNNING and log the change.
 * GetRealTimeReadValue caches the named device groups in fields and starts an endless task that
 * refreshes RealTimeReadValue each second.
 */
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService;
using DeviceService.Device;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// Empty here; a derived template can override it to run its own setup against the
        /// DeviceService.
        /// </summary>
        protected virtual void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {

        }

        /// <summary>
        /// A value whose text is "1" means PLC running ON, and any other value, including "0", is
        /// treated as OFF and sets MState to IDLE. A null argument makes ToString throw, and that
        /// exception is caught and logged.
        /// </summary>
        private void MDPLCRUNNING_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    // arrLog is a shared field, so a new list is assigned to pass only this
                    // message to the log.
                    arrLog = new ArrayList();
                    arrLog.Add("PLC Running ON,PLC 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPERATE);

                    OnPLCRunning();
                }
                else
                {
                    //注：原OFF只做复归处理，改为OFF视为机器停止时间
                    MState = RunningState.IDLE;
                    arrLog = new ArrayList();
                    arrLog.Add("PLC Running OFF,PLC 复归");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPERATE);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

        private void PauseON()
        {
            try
            {
                // The flag is cleared before the write, so only a completion arriving after this
                // write can end the wait below.
                isPauseON = false;
                // Finds the "PCPaused" point in the "OtherParameter" group. If either is missing,
                // FirstOrDefault yields null and the dereference throws, which is logged, and no
                // retry is started.
                DeviceService.Device.Device device = deviceService.listGroups
                .Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices
                .Where(t => t.Title == "PCPaused").FirstOrDefault();

                ((FatekProtocolYH)FpPauseON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ONELONG, device.IO_Address, new string[] { "1" });

                // Checks the flag every 100 ms. i runs from 0 to 49, so the loop ends after at
                // most 50 sleeps, about 5 seconds, or sooner once the flag is set.
                Task task = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isPauseON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                });
                task.Start();
                // Blocks the calling thread until the wait loop returns.
                task.Wait();
                task.Dispose();

                // On timeout, the whole write-and-wait is repeated on a BackgroundWorker thread.
                // This recurs every five seconds or so until a completion sets the flag, with no
                // retry limit.
                if (!isPauseON)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (send, args) =>
                    {
                        PauseON();
                    };

                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        // The worker is disposed after the retried call returns, including any
                        // further retries it started.
                        bw.Dispose();
                    };

                    bw.RunWorkerAsync();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

        /// <summary>
        /// Setting isPauseON ends PauseON's wait loop and stops further retries.
        /// </summary>
        private void FpPauseON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isPauseON = true;
                MState = RunningState.Pause;
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPERATE);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

        /// <summary>
        /// Mirrors PauseON, but writes "0" to the same "PCPaused" point and waits on isPauseOFF.
        /// </summary>
        private void PauseOFF()
        {
            try
            {
                isPauseOFF = false;
                DeviceService.Device.Device device = deviceService.listGroups
                .Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices
                .Where(t => t.Title == "PCPaused").FirstOrDefault();
                ((FatekProtocolYH)FpPauseOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ONELONG, device.IO_Address, new string[] { "0" });

                Task task = new Task(() =>
                {
                    for (int i = 0; i * 100 < 5000; i++)
                    {
                        if (isPauseOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // As in PauseON, a timeout re-runs PauseOFF on a background thread until
                // isPauseOFF is seen.
                if (!isPauseOFF)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += (send, args) =>
                     {
                         PauseOFF();
                     };

                    bw.RunWorkerCompleted += (send, args) =>
                     {
                         bw.Dispose();
                     };

                    bw.RunWorkerAsync();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

        private void FpPauseOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Setting isPauseOFF ends PauseOFF's wait loop; the machine state returns to
                // RUNNING.
                isPauseOFF = true;
                MState = RunningState.RUNNING;
                arrLog = new ArrayList();
                arrLog.Add("PC 暂停 讯号 OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPERATE);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

        /// <summary>
        /// 獲取實時量值
        /// </summary>
        private void GetRealTimeReadValue()
        {
            try
            {
                // Each group is looked up by name and cached in a field. A group missing from
                // deviceService leaves its field null rather than throwing.
                gScaleValue = deviceService.listGroups.Where(g => g.Name == "ScaleValue").ToList().FirstOrDefault();
                gMeasurement = deviceService.listGroups.Where(g => g.Name == "Measurement").ToList().FirstOrDefault();
                gAlarm = deviceService.listGroups.Where(g => g.Name == "Alarm").ToList().FirstOrDefault();
                gHelixFanAlarm = deviceService.listGroups.Where(g => g.Name == "HelixFanAlarm").ToList().FirstOrDefault();
                gHandshake = deviceService.listGroups.Where(g => g.Name == "Handshake").ToList().FirstOrDefault();
                gHelixMaterialLevelAlarm = deviceService.listGroups.Where(g => g.Name == "HelixMaterialLevelAlarm").ToList().FirstOrDefault();
                gSystemDoubleParameter = deviceService.listGroups.Where(g => g.Name == "SystemDoubleParameter").ToList().FirstOrDefault();
                gAutoCalibrateAlarm = deviceService.listGroups.Where(g => g.Name == "AutoCalibrateAlarm").ToList().FirstOrDefault();
                gStoragebucketAlarm = deviceService.listGroups.Where(g => g.Name == "StoragebucketAlarm").ToList().FirstOrDefault();
                gSpiralStoragebucketAlarm = deviceService.listGroups.Where(g => g.Name == "SpiralStoragebucketAlarm").ToList().FirstOrDefault();
                gFeedingMotorAlarm = deviceService.listGroups.Where(g => g.Name == "FeedingMotorAlarm").ToList().FirstOrDefault();
                gValveAndBlowerState = deviceService.listGroups.Where(g => g.Name == "ValveAndBlowerState").ToList().FirstOrDefault();

                // Polls once a second for the life of the process. An exception inside the loop
                // is logged and polling continues; the try block here covers only the setup.
                Task task = new Task(() =>
                {
                    // The loop never exits. An exception from a single read is logged, and polling
                    // continues.
                    while (true)
                    {
                        try
                        {
                            RealTimeReadValue.Dispose();
                            RealTimeReadValue.GetMoreDeviceValue();
                        }
                        catch (Exception loopEx)
                        {
                            Log.GetIns().WriteErrorLog(loopEx, Log.LogType.ALARM);
                        }
                        // The sleep follows the read, so each cycle takes one second plus however
                        // long the read takes.
                        Thread.Sleep(1000);
                    }
                });
                // The task is neither kept nor awaited, so this method returns at once, and every
                // call starts one more polling loop.
                task.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ALARM);
            }
        }

    }
}
