/*
 * Drives the station's PLC outputs and reacts to weighing-system signals. The discharge lamp
 * methods write one value to an output found by title in the "OtherParameter" device group, then
 * wait up to about 5 s for their write-complete callback to set a flag; if no confirmation arrives
 * they call themselves again on a BackgroundWorker. The Scale_* handlers take a scale type ("1",
 * "2" or "3", mapped to the host, deputy and liquid entries of SystemClass.RealTimeValue), update
 * that scale's suction, discharge and middle-discharge flags and values, and then call virtual
 * ON_* hooks. The discharge hooks move the current work order's section formulas to their next
 * metering state and store weighing records built from the formula details.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using Common;
using CustomControl;
using DeviceService;
using DeviceService.Device;
using EventArgs = System.EventArgs;
using LogType = Common.Log.LogType;
using DeviceService.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Timer = System.Threading.Timer;

namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : System.Windows.Controls.Control
    {

        #region 【定义】

        /// <summary>
        /// LED灯光（广播）
        /// </summary>
        private void BDischargeOFF()
        {
            // Writes "0" to the DischargeB output through FpBDischargeOFF, then blocks until
            // FpBDischargeOFF_WriteSeriesDataComplete sets isBDischargeOFF or about 5 s pass. If
            // the OtherParameter group or the DischargeB device is missing, the lookup below
            // throws, the catch logs it and no retry follows.
            try
            {
                // Reset before the write, so the poll below ends early only when the completion
                // callback sets it back to true.
                isBDischargeOFF = false;
                //LED等（不点灯）
                Device ledDevice = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeB").FirstOrDefault();
                ((FatekProtocolYH)FpBDischargeOFF).WriteSeriesData(
                           deviceService.IP,
                           deviceService.Port,
                           deviceService.StationNo,
                           CommandCode.写入连续X,
                           ledDevice.IO_Address,
                           new string[] {
                               "0"
                           });
                // Polls every 100 ms while count*100 < 5000, so count runs 0 to 49: at most 50
                // checks, about 5000 ms, and the loop returns at the first check that sees the
                // flag set.
                using (var loopTask = new Task(() => {
                int count = 0;
                while (count * 100 < 5000)
                {
                    if (isBDischargeOFF)
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(100);
                    count++;
                }
            }))
                {
                    // Wait blocks the calling thread for the whole poll, so BDischargeOFF returns
                    // only after confirmation or the timeout.
                    loopTask.Start();
                    loopTask.Wait();
                    loopTask.Dispose();
                }

                // Still unconfirmed after the wait: the write is re-sent on a background thread
                // and this call returns without waiting for it; the repeats have no attempt limit.
                if (!isBDischargeOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        // The retry runs the whole method again, so the flag is reset and the "0"
                        // is written anew before the next 5 s wait.
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeOFF();
                        };
                        worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a failed lookup or write call, is logged under the PLC
                // log type and ends this attempt without a retry.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }

        }

        /// <summary>
        /// LED灯光广播
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBDischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            //LightsNotify
            SystemClass.RealTimeValue.lightsNotify.BDischarge = false;
            // This is the flag BDischargeOFF's poll waits on; receiving this callback is the only
            // thing that ends its retries.
            isBDischargeOFF = true;
        }
        // Raised by every ADischargeReadyON/OFF call; a pending ON retry stops once a newer call exists.
        private int dischargeReadyCommandId;

       /// <summary>
        /// 启动　A物料备妥中ON
        /// </summary>
        private void ADischargeReadyON()
        {
            // Writes "1" to the DischargeAReady output through FpDischargeReadyON, using the same
            // write, wait and retry steps as BDischargeOFF, with a command id added to the retry
            // test.
            try
            {
                // Reset before the write so that only a confirmation set after this point ends the
                // poll early.
                isDischargeReadyON = false;
                // Example: this call takes id 1. If ADischargeReadyOFF runs during the wait it
                // raises the counter to 2, so at timeout 1 ≠ 2 and no retry is made. If nothing
                // else ran, the retry's own call raises it to 2 and becomes the current command.
                int commandId = System.Threading.Interlocked.Increment(ref dischargeReadyCommandId);
                //LED等（启动　A物料备妥中）
                Device ledDevice = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeAReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyON).WriteSeriesData(
                           deviceService.IP,
                           deviceService.Port,
                           deviceService.StationNo,
                           CommandCode.写入连续X,
                           ledDevice.IO_Address,
                           new string[] {
                               "1"
                           });
                // Same 50 × 100 ms poll as in BDischargeOFF; a newer ON or OFF call does not
                // shorten it, only the confirmation does.
                using (var loopTask = new Task(() => {
                    int count = 0;
                    while (count * 100 < 5000)
                    {
                        if (isDischargeReadyON)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        count++;
                    }
                }))
                {
                    // Blocks the caller until confirmation or the roughly 5 s timeout.
                    loopTask.Start();
                    loopTask.Wait();
                    loopTask.Dispose();
                }

                // Unconfirmed after about 5 s: the write is re-sent from a BackgroundWorker, with
                // no limit on the number of attempts, until a newer ON/OFF call is made.
                if (!isDischargeReadyON && commandId == System.Threading.Volatile.Read(ref dischargeReadyCommandId))
                {
                    // Retry on a background thread; the retry takes a fresh command id when it
                    // starts.
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeReadyON();
                        };
                        worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    // Reached when the write was confirmed or a newer ON/OFF call exists; no
                    // further write is sent.
                    return;
                }
            }
            catch (Exception e)
            {
                // A missing group or device, or a failed write, is logged here and no retry
                // follows.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }

        }

        /// <summary>
        /// Write-complete callback of FpDischargeReadyON: marks the A ready lamp as on for the
        /// lights notification, releases ADischargeReadyON's wait and writes a program log entry.
        /// </summary>
        private void FpDischargeReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            //LightsNotify
            SystemClass.RealTimeValue.lightsNotify.ADischargeReady = true;
            isDischargeReadyON = true;

            // arrLog is a shared field replaced with a new list before each log write, so the
            // entry holds only this message.
            arrLog = new System.Collections.ArrayList();
            arrLog.Add(string.Format("A备妥中"));
            Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);
        }

        /// <summary>
        /// 启动　A物料备妥中OFF
        /// </summary>
        private void ADischargeReadyOFF()
        {
            // Writes "0" to the same DischargeAReady output, but through FpDischargeReadyOFF and
            // its own flag isDischargeReadyOFF, so ON and OFF confirmations do not release each
            // other's waits.
            try
            {
                isDischargeReadyOFF = false;
                // Only raises the counter, which stops a pending ON retry. The value is not kept,
                // so this OFF call's own retries continue whatever is called later, because the
                // test below checks only isDischargeReadyOFF.
                System.Threading.Interlocked.Increment(ref dischargeReadyCommandId);
                //LED等（关闭启动　A物料备妥中）
                Device ledDevice = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeAReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyOFF).WriteSeriesData(
                           deviceService.IP,
                           deviceService.Port,
                           deviceService.StationNo,
                           CommandCode.写入连续X,
                           ledDevice.IO_Address,
                           new string[] {
                               "0"
                           });
                // Up to 50 checks 100 ms apart, about 5 s, ending early once the OFF callback
                // confirms.
                using (var loopTask = new Task(() => {
                    int count = 0;
                    while (count * 100 < 5000)
                    {
                        if (isDischargeReadyOFF)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        count++;
                    }
                }))
                {
                    // Blocks the caller for the length of the poll.
                    loopTask.Start();
                    loopTask.Wait();
                    loopTask.Dispose();
                }

                // Unconfirmed: re-send on a background thread, with no attempt limit.
                if (!isDischargeReadyOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeReadyOFF();
                        };
                        worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // Lookup or write failures are logged and end this attempt without a retry.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }

        }

        /// <summary>
        /// Write-complete callback of FpDischargeReadyOFF: marks the A ready lamp as off, releases
        /// ADischargeReadyOFF's wait and logs the end of A ready.
        /// </summary>
        private void FpDischargeReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            //LightsNotify
            SystemClass.RealTimeValue.lightsNotify.ADischargeReady = false;
            isDischargeReadyOFF = true;

            arrLog = new System.Collections.ArrayList();
            arrLog.Add(string.Format("A备妥结束"));
            Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);
        }

        /// <summary>
        /// 启动　B物料备妥中ON
        /// </summary>
        private void BDischargeReadyON()
        {
            // Writes "1" to the DischargeBReady output through FpDischargeBReadyON. It uses the
            // same wait and retry steps as ADischargeReadyON but has no command id, so it keeps
            // retrying until confirmed even after BDischargeReadyOFF has been called.
            try
            {
                // Reset so the poll below waits for a confirmation of this write.
                isDischargeBReadyON = false;
                //LED等（启动　B物料备妥中）
                Device ledDevice = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeBReadyON).WriteSeriesData(
                           deviceService.IP,
                           deviceService.Port,
                           deviceService.StationNo,
                           CommandCode.写入连续X,
                           ledDevice.IO_Address,
                           new string[] {
                               "1"
                           });
                // At most 50 checks at 100 ms intervals, about 5 s.
                using (var loopTask = new Task(() => {
                    int count = 0;
                    while (count * 100 < 5000)
                    {
                        if (isDischargeBReadyON)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        count++;
                    }
                }))
                {
                    // The caller stays blocked until the poll ends.
                    loopTask.Start();
                    loopTask.Wait();
                    loopTask.Dispose();
                }

                // Unconfirmed: the method runs again on a background thread, re-sending the "1".
                if (!isDischargeBReadyON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeReadyON();
                        };
                        worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the lookup or the write are logged, and no retry is scheduled.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }

        }

        /// <summary>
        /// Marks the B ready lamp as on and releases BDischargeReadyON's wait; unlike the A ready
        /// callbacks it writes no log entry.
        /// </summary>
        private void FpDischargeBReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            //LightsNotify
            SystemClass.RealTimeValue.lightsNotify.BDischargeReady = true;
            isDischargeBReadyON = true;
        }

        /// <summary>
        /// 启动　B物料备妥中OFF
        /// </summary>
        private void BDischargeReadyOFF()
        {
            // Writes "0" to DischargeBReady through FpDischargeBReadyOFF, with the same wait and
            // unbounded retry as BDischargeReadyON, using its own flag isDischargeBReadyOFF.
            try
            {
                isDischargeBReadyOFF = false;
                //LED等（关闭启动　B物料备妥中）
                Device ledDevice = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeBReadyOFF).WriteSeriesData(
                           deviceService.IP,
                           deviceService.Port,
                           deviceService.StationNo,
                           CommandCode.写入连续X,
                           ledDevice.IO_Address,
                           new string[] {
                               "0"
                           });
                // At most 50 checks 100 ms apart, ending at the first confirmed check.
                using (var loopTask = new Task(() => {
                    int count = 0;
                    while (count * 100 < 5000)
                    {
                        if (isDischargeBReadyOFF)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        count++;
                    }
                }))
                {
                    // The caller is blocked until confirmation or the timeout.
                    loopTask.Start();
                    loopTask.Wait();
                    loopTask.Dispose();
                }

                // No confirmation: the write is repeated on a background thread.
                if (!isDischargeBReadyOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeReadyOFF();
                        };
                        worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception e)
            {
                // Failures are logged, and this attempt ends without a retry.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }

        }

        /// <summary>
        /// Marks the B ready lamp as off and ends BDischargeReadyOFF's wait.
        /// </summary>
        private void FpDischargeBReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            //LightsNotify
            SystemClass.RealTimeValue.lightsNotify.BDischargeReady = false;
            isDischargeBReadyOFF = true;
        }
        #endregion

        #region 【本地模式】
        /// <summary>
        /// Starts the local discharge-complete handshake only when H_DischargeComplete is set: it
        /// logs the start, then calls DeviceAction. Its end is reported through
        /// H_DischargeComplete_DeviceActionComplete. When the handshake is null, nothing is logged
        /// or sent.
        /// </summary>
        protected virtual void ON_DischargeCompleteRun()
        {
            try
            {
                if (this.H_DischargeComplete != null)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(string.Format("本地排料完成交握讯号启动"));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);

                    H_DischargeComplete.DeviceAction();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        /// <summary>
        /// Only records the handshake's completion in the program log; no state is changed.
        /// </summary>
        private void H_DischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(string.Format("本地排料完成交握讯号完成"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        /// <summary>
        /// Remote counterpart of ON_DischargeCompleteRun: does nothing when
        /// H_RemoteDischargeComplete is null, otherwise logs and starts its DeviceAction.
        /// </summary>
        protected virtual void ON_RemoteDischargeCompleteRun()
        {
            try
            {
                if (this.H_RemoteDischargeComplete != null)
                {
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add(string.Format("远端排料完成交握讯号启动"));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);

                    H_RemoteDischargeComplete.DeviceAction();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        /// <summary>
        /// Only logs the remote handshake's completion.
        /// </summary>
        private void H_RemoteDischargeComplete_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(string.Format("远端排料完成交握讯号完成"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        #endregion

        #region 【称重系统运行状态信号】
        /// <summary>
        /// 称重系统开始下料
        /// </summary>
        private bool Scale_MeteringStart(string ScaleType)
        {
            // Marks the chosen scale as feeding. "1" is host, "2" is deputy and "3" is liquid; any
            // other value sets no scale flag but still reaches the flag hook and returns true.
            switch (ScaleType)
            {
                case "1":
                    SystemClass.RealTimeValue.HostRealTimeValue.isSuction = true;
                    break;
                case "2":
                    SystemClass.RealTimeValue.DeputyRealTimeValue.isSuction = true;
                    break;
                case "3":
                    SystemClass.RealTimeValue.LiquidRealTimeValue.isSuction = true;
                    break;
                default:
                    break;

            }
            // Called for every scale type, after the per-scale flag has been set.
            ON_ScaleMeteringFlag(true);
            return true;
        }
        /// <summary>
        /// 称重系统下料完成
        /// </summary>
        private bool Scale_MeteringComplete(string ScaleType)
        {
            // Clears the chosen scale's feeding flag, then calls the flag hook with false, then
            // ON_ScaleMeteringComplete, in that order. An unknown type skips only the flag and
            // returns true.
            switch (ScaleType)
            {
                case "1":
                    SystemClass.RealTimeValue.HostRealTimeValue.isSuction = false;
                    break;
                case "2":
                    SystemClass.RealTimeValue.DeputyRealTimeValue.isSuction = false;
                    break;
                case "3":
                    SystemClass.RealTimeValue.LiquidRealTimeValue.isSuction = false;
                    break;
                default:
                    break;

            }
            ON_ScaleMeteringFlag(false);

            ON_ScaleMeteringComplete(ScaleType);
            return true;
        }
        /// <summary>
        /// 称重系统开始排料
        /// </summary>
        private bool Scale_DischargeStart(string ScaleType)
        {
            // Returns true only when the chosen scale was not already discharging and is now
            // marked, which guards against a repeated start. Example: "1" with isDischarge false
            // gives true; a second "1" before Scale_DischargeComplete gives false. An unknown type
            // gives false and changes nothing.
            switch (ScaleType)
            {
                case "1":
                    if (!SystemClass.RealTimeValue.HostRealTimeValue.isDischarge)
                    {
                        SystemClass.RealTimeValue.HostRealTimeValue.isDischarge = true;

                        return true;
                    }
                    break;
                case "2":
                    if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isDischarge)
                    {
                        SystemClass.RealTimeValue.DeputyRealTimeValue.isDischarge = true;
                        return true;
                    }
                    break;
                case "3":
                    if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isDischarge)
                    {
                        SystemClass.RealTimeValue.LiquidRealTimeValue.isDischarge = true;
                        return true;
                    }
                    break;
                default:
                    break;

            }
            return false;
        }
        /// <summary>
        /// 称重系统排料完成
        /// </summary>
        private bool Scale_DischargeComplete(string ScaleType)
        {
            // Ends a discharge: clears the flag, empties the current and old bucket, material and
            // weight strings and sets SetValue to 0. It then calls ON_ScaleDischargeComplete,
            // which builds its records from CurrentWorkOrder's formula details rather than from
            // these cleared values.
            switch (ScaleType)
            {
                case "1":
                    SystemClass.RealTimeValue.HostRealTimeValue.isDischarge = false;
                    SystemClass.RealTimeValue.HostRealTimeValue.oldBucketNo = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialNo = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.BucketNo = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.MaterialNo = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.MaterialName = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                    SystemClass.RealTimeValue.HostRealTimeValue.SetValue = 0;
                    break;
                case "2":
                    SystemClass.RealTimeValue.DeputyRealTimeValue.isDischarge = false;
                    SystemClass.RealTimeValue.DeputyRealTimeValue.oldBucketNo = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialNo = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.BucketNo = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialNo = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialName = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                    SystemClass.RealTimeValue.DeputyRealTimeValue.SetValue = 0;
                    break;
                case "3":
                    SystemClass.RealTimeValue.LiquidRealTimeValue.isDischarge = false;
                    SystemClass.RealTimeValue.LiquidRealTimeValue.oldBucketNo = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialNo = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.BucketNo = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialNo = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialName = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                    SystemClass.RealTimeValue.LiquidRealTimeValue.SetValue = 0;
                    break;
                default:
                    break;

            }
            // Called for every type, including unknown ones that skipped the reset; the method
            // always returns true.
            ON_ScaleDischargeComplete(ScaleType);
            return true;
        }
        /// <summary>
        /// 称重系统开始中间桶排料
        /// </summary>
        private bool Scale_MiddleDischargeStart(string ScaleType)
        {
            // Marks middle-bucket discharge for the chosen scale. Unlike Scale_DischargeStart
            // there is no repeat guard, and it always returns true.
            switch (ScaleType)
            {
                case "1":
                    SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge = true;
                    break;
                case "2":
                    SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = true;
                    break;
                case "3":
                    SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = true;
                    break;
                default:
                    break;

            }
            return true;
        }
        /// <summary>
        /// 称重系统完成中间桶排料
        /// </summary>
        private bool Scale_MiddleDischargeComplete(string ScaleType)
        {
            // Clears the middle-discharge flag and zeroes TotalMeteringValue, the total that
            // Scale_MiddleCheckComplete stores, before calling the hook.
            switch (ScaleType)
            {
                case "1":
                    SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge = false;
                    SystemClass.RealTimeValue.HostRealTimeValue.TotalMeteringValue = 0;
                    break;
                case "2":
                    SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = false;
                    SystemClass.RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = 0;
                    break;
                case "3":
                    SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = false;
                    SystemClass.RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = 0;
                    break;
                default:
                    break;

            }
            ON_ScaleMiddleDischargeComplete(ScaleType);
            return true;
        }
        /// <summary>
        /// 称重系统记录打点完成（模拟量/数字量）
        /// </summary>
        private void Scale_MeasurementONComplete(string ScaleType, int MeasurementIndex)
        {
            MeasurementON(ScaleType, MeasurementIndex);
        }
        /// <summary>
        /// 称重系统记录下料完成（模拟量）
        /// </summary>
        private void Scale_MeasurementOFFComplete(string ScaleType, int MeasurementIndex)
        {
            MeasurementOFF(ScaleType, MeasurementIndex);
        }
        /// <summary>
        /// 称重系统条码称重记录
        /// </summary>
        private void Scale_BarcodeWeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is passed on; an empty list passes null.
            AddWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
        }
        /// <summary>
        /// 称重系统称重记录
        /// </summary>
        private void Scale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
        }
        /// <summary>
        /// Stores the rechecked weight as the scale's TotalMeteringValue, where it stays until
        /// Scale_MiddleDischargeComplete zeroes it. The record is then saved, and
        /// ON_ScaleMiddleCheckComplete is called. A null model throws for types "1" to "3", and the
        /// catch logs it.
        /// </summary>
        private void Scale_MiddleCheckComplete(string ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel)
        {
            try
            {

                switch (ScaleType)
                {
                    case "1":
                        SystemClass.RealTimeValue.HostRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case "2":
                        SystemClass.RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    case "3":
                        SystemClass.RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = weighingRecheckRecordModel.WeighingValue;
                        break;
                    default:
                        break;

                }

                // The record store takes a list, so the single recheck record is wrapped in a
                // one-item list.
                List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels = new List<WeighingRecheckRecordModel>();
                listWeighingRecheckRecordModels.Add(weighingRecheckRecordModel);

                AddWeighingRecheckRecord(listWeighingRecheckRecordModels);

                // Called only after the total is set and the record is stored; an exception before
                // this point skips the hook.
                ON_ScaleMiddleCheckComplete(ScaleType);

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }

        #endregion

        #region 【虚拟方法】

        /// <summary>
        /// Empty hook; as a protected virtual method it does nothing unless a derived class
        /// overrides it.
        /// </summary>
        protected virtual void ON_PLCRunning()
        {
        }

        protected virtual void ON_CallA()
        {
        }
        protected virtual void ON_CallB()
        {
        }

        /// <summary>
        /// Empty hook called at the end of Scale_MeteringComplete.
        /// </summary>
        protected virtual void ON_ScaleMeteringComplete(string ScaleType)
        {
        }
        /// <summary>
        /// Advances the work order after a discharge. It finds the formula type matching ScaleType,
        /// takes its first section in the Discharge state and moves it on, then stores one weighing
        /// record for each detail in that section that has a positive actual weight. A null
        /// CurrentWorkOrder throws, and the catch logs it.
        /// </summary>
        protected virtual void ON_ScaleDischargeComplete(string ScaleType)
        {
            try
            {
                arrLog = new System.Collections.ArrayList();

                // Only the first formula type with this scale type is used; if none exists, no
                // state changes, but the completion log is still written.
                ScaleFormulaType scaleFormulaType = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (null != scaleFormulaType)
                {

                    // Only the first section in the Discharge state advances; if none is found,
                    // nothing changes here.
                    SectionFormula sectionFormula = scaleFormulaType.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).FirstOrDefault();
                    if (null != sectionFormula)
                    {
                        // MachineType "2" or "3" sends the section to MiddleChecking to wait for
                        // the middle-bucket recheck; any other value, including an unset one,
                        // finishes the section with DischargeComplete.
                        if (SystemClass.SystemSetting.MachineType == "2" || SystemClass.SystemSetting.MachineType == "3")			//多段机械型
                        {
                            arrLog.Add("多段中间桶校磅");
                            sectionFormula.meteringState = MeteringState.MiddleChecking;
                        }
                        else
                        {
                            arrLog.Add("单段排料完成");

                            sectionFormula.meteringState = MeteringState.DischargeComplete;
                        }

                        // The section state is already changed before records are built; if no
                        // detail has a positive weight, an empty list is still passed to
                        // AddWeighingRecord.
                        List<WeighingRecordModel> listWeighingRecords = new List<WeighingRecordModel>();
                        
                        foreach (FormulaDetail fd in sectionFormula.listFormulaDetails)
                        {
                            // Details whose actual weight is zero or negative produce no record.
                            if (fd.ActualValue > 0)
                            {
                                WeighingRecordModel weighingRecordModel = new WeighingRecordModel();
                                weighingRecordModel.WorkOrderNo = fd.WorkOrderNo;
                                weighingRecordModel.WeighingValue = fd.ActualValue;
                                // The stored area number is one higher than the detail's: detail
                                // area 0 is saved as 1.
                                weighingRecordModel.AreaNo = fd.AreaNo + 1;
                                weighingRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                                weighingRecordModel.BucketNo = fd.BarrelNo;
                                weighingRecordModel.ChannelNo = fd.ConduitNoSort;
                                weighingRecordModel.MaterialNo = fd.MaterialNo;
                                weighingRecordModel.ScaleNo = ScaleType;  //1-3
                                // For MachineType "3" the step is the section's DischargeIndex;
                                // otherwise it is its Section number. Example: Section 2 with
                                // DischargeIndex 5 stores 5 on type "3" and 2 on other types.
                                weighingRecordModel.StepNo = SystemClass.SystemSetting.MachineType == "3" ? sectionFormula.DischargeIndex : sectionFormula.Section;
                                listWeighingRecords.Add(weighingRecordModel);
                            }
                        }
                        AddWeighingRecord(listWeighingRecords);

                    }
                    else
                    {
                        //开始计重即将排料，不做处理；

                    }
                }
                else
                {
                    //无此程式段，不做处理；

                }

                // Written on every run that does not throw, whether or not a section was advanced,
                // and tagged with the scale type.
                arrLog.Add(string.Format("排料讯号执行完成"));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志, ScaleType);
            }
            catch (Exception e)
            {
                // Errors while finding the formula or saving records are logged; a state already
                // changed before the error stays changed.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        /// <summary>
        /// Empty hook called last by Scale_MiddleCheckComplete.
        /// </summary>
        protected virtual void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
        }
        /// <summary>
        ///多段段机中最后排料完成时触发；多段皮带机中间桶排料完成触发；
        /// </summary>
        protected virtual void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                // If no formula type matches the scale, the method ends without logging.
                ScaleFormulaType scaleFormulaType = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (null != scaleFormulaType)
                {
                    // Either waiting state is accepted, and only the first matching section moves
                    // to MiddleDischargeComplete; a log entry is written only when one is found.
                    SectionFormula sectionFormula = scaleFormulaType.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MiddleDischarge || sms.meteringState == MeteringState.MoreSectionDischargeWait).FirstOrDefault();

                    if (null != sectionFormula)
                    {
                        sectionFormula.meteringState = MeteringState.MiddleDischargeComplete;
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(string.Format("中间桶排料完成"));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.程式日志, ScaleType);
                    }
                }
            }
            catch (Exception e)
            {
                // A null work order or formula list throws here and is logged.
                Log.GetIns().WriteErrorLog(e, LogType.物料误差PLC日志);
            }
        }
        #endregion
    }
}
