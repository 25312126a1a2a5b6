/*
 * Drives six controller output points (metering, discharge and discharge-ready, each for sides A
 * and B) by forcing each one on or off and then waiting for that write to be confirmed. Each
 * setter clears its own confirmation flag and looks up the point's I/O address by title in the
 * "OtherParameter" device group. It then sends a ForceDown write of "1" or "0" and blocks while a
 * task polls the flag for about five seconds. The matching WriteSeriesDataComplete handler sets
 * that flag and mirrors the state into SystemClass.RealTimeValue.lightsNotify; the side A handlers
 * also write a spectator-screen log line. If no confirmation arrives in time, the setter queues a
 * fresh call of itself on a BackgroundWorker, so attempts repeat until one is confirmed or a call
 * throws. For B metering only, the bMeteringSeq counter lets BMeteringOFF cancel BMeteringON
 * retries that are still pending.
 */
using AutoScale.BLL;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using Common;
using DeviceService;
using DeviceService.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// 计量中开始
        /// </summary>
        private void FpAMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A metering as on in the shared lights state, then marks the on write as
            // confirmed.
            SystemClass.RealTimeValue.lightsNotify.AMetering = true;

            isAMeteringON = true;

            //记录日志
            arrLog = new ArrayList();
            // arrLog is a class field that is replaced on each handler call, so the list logged
            // here holds only this one entry.
            arrLog.Add("A计量中");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);

            
        }

        /// <summary>
        /// 计量中结束A
        /// </summary>
        private void AMeteringOFF()
        {
            // Forces the MeteringA output to 0 and waits for confirmation. On timeout it does not
            // loop here; it queues another attempt on a worker thread and returns, so one call
            // covers one attempt.
            try
            {
                // Cleared before the write so that a true value left from an earlier confirmation
                // cannot end this wait at once.
                isAMeteringOFF = false;
                // Incremented on every off attempt, retries included.
                aMeteringSeq++;

                // Both lookups use FirstOrDefault, so a missing "OtherParameter" group or
                // "MeteringA" device gives null and the next dereference throws. The catch below
                // logs it and no retry is queued.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringA").FirstOrDefault();
                ((FatekProtocolYH)FpAMeteringOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // Polls the confirmation flag every 100 ms. i runs from 0 to 49, which gives at
                // most 50 checks and about 5000 ms of sleep. Example: a flag set at 1.25 s is seen
                // on the check after the 13th sleep.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isAMeteringOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    // Wait blocks the caller's thread for the whole poll, up to about five
                    // seconds.
                    task.Wait();
                    task.Dispose();
                }
                // Still unconfirmed after the poll, so the whole method runs again on a worker
                // thread, repeating the write and the wait. Nothing caps the number of attempts.
                if (!isAMeteringOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            AMeteringOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                // An exception from the lookup, the write or the wait is logged, and the chain of
                // attempts ends there.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 计量中结束A
        /// </summary>
        private void FpAMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A metering as off in the shared lights state.
            SystemClass.RealTimeValue.lightsNotify.AMetering = false;

            // Ends AMeteringOFF's poll early and keeps it from queuing another attempt.
            isAMeteringOFF = true;

            //记录日志
            arrLog = new ArrayList();
            arrLog.Add("A计量结束");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);
        }

        // Changed by each BMeteringOFF call so a pending BMeteringON retry can tell it is outdated.
        private volatile int bMeteringSeq;

        /// <summary>
        /// 计量中开始B
        /// </summary>
        private void BMeteringON()
        {
            // Forces MeteringB to 1 using the same write, poll and retry pattern. Each retry is
            // tied to the bMeteringSeq value seen when this attempt began.
            try
            {
                isBMeteringON = false;
                // Snapshot of the sequence counter. If BMeteringOFF runs in the meantime it
                // increments the field, the values no longer match, and this chain of on attempts
                // stops. Example: seq is 3, an off call during the wait makes the field 4, so no
                // retry is queued.
                int seq = bMeteringSeq;

                // A missing group or "MeteringB" device makes this line throw, which is logged
                // below and ends the chain.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringB").FirstOrDefault();
                ((FatekProtocolYH)FpBMeteringON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "1" });
                // Same poll as the other setters: up to 50 checks, 100 ms apart.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isBMeteringON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Retries only when the write is still unconfirmed and no off call has come in
                // since the snapshot.
                if (!isBMeteringON && seq == bMeteringSeq)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            // Checked again on the worker thread because an off call can arrive
                            // between queuing the worker and its start. Without this check, a late
                            // on write could follow the off write.
                            if (seq == bMeteringSeq)
                            {
                                BMeteringON();
                            }
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                // Logged here, so an exception never escapes to the worker that started this
                // attempt.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 计量中开始B
        /// </summary>
        private void FpBMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B metering as on. Unlike the side A handlers, the side B handlers write no
            // spectator-screen log.
            SystemClass.RealTimeValue.lightsNotify.BMetering = true;

            // Releases the BMeteringON poll and ends its retries.
            isBMeteringON = true;
        }
        /// <summary>
        /// 计量中结束B
        /// </summary>
        private void BMeteringOFF()
        {
            // Forces MeteringB to 0 and retries until confirmed. Off attempts carry no sequence
            // guard, so nothing cancels them.
            try
            {
                isBMeteringOFF = false;
                // Invalidates every BMeteringON chain in flight, including a queued worker,
                // because their snapshots no longer match. A BMeteringON started after this takes
                // the new value and runs normally.
                bMeteringSeq++;

                // Same device as BMeteringON, but the write goes through FpBMeteringOFF. Its
                // completion therefore sets isBMeteringOFF, not the on flag.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringB").FirstOrDefault();
                ((FatekProtocolYH)FpBMeteringOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // Up to 50 checks of isBMeteringOFF, 100 ms apart.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isBMeteringOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Unconfirmed, so another off attempt is queued on a worker. Each retry increments
                // bMeteringSeq again.
                if (!isBMeteringOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BMeteringOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                // Logs the exception; this ends the off retries.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 计量中结束B
        /// </summary>
        private void FpBMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B metering as off in the shared lights state.
            SystemClass.RealTimeValue.lightsNotify.BMetering = false;

            // Stops BMeteringOFF's poll and retries; the on flag is kept separately and is not
            // changed here.
            isBMeteringOFF = true;
        }

        /// <summary>
        /// A放料中开始ON
        /// </summary>
        private void ADischargeON()
        {
            // Forces DischargeA to 1 through FpADischargeON. Nothing here ties its retries to
            // ADischargeOFF; they continue until isADischargeON is set or a call throws.
            try
            {
                // Reset first so the poll waits only for a confirmation that arrives after this
                // point.
                isADischargeON = false;

                // A missing "DischargeA" device throws here and is logged below.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeA").FirstOrDefault();
                ((FatekProtocolYH)FpADischargeON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "1" });
                // Polls isADischargeON up to 50 times with 100 ms sleeps, so about 5 s at most.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isADischargeON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // No confirmation in time, so the write and wait repeat on a worker thread.
                if (!isADischargeON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                // A failed lookup or write stops this chain after being logged.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// A放料中开始ON
        /// </summary>
        private void FpADischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A discharge as on and releases ADischargeON's poll.
            SystemClass.RealTimeValue.lightsNotify.ADischarge = true;

            isADischargeON = true;

            //记录日志
            arrLog = new ArrayList();
            // Spectator-screen entry for the start of A discharge, logged through the shared
            // arrLog field.
            arrLog.Add("A排料中");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);
        }
        /// <summary>
        /// A放料中结束OFF
        /// </summary>
        private void ADischargeOFF()
        {
            try
            {
                // Forces DischargeA to 0 and keeps retrying until FpADischargeOFF reports
                // completion. It shares the device with ADischargeON but uses its own flag.
                isADischargeOFF = false;

                // Same lookup as ADischargeON. It throws if the group or device is absent.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeA").FirstOrDefault();
                ((FatekProtocolYH)FpADischargeOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // Returns as soon as the off handler sets isADischargeOFF, otherwise after about 5
                // s.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isADischargeOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Unconfirmed, so the method reruns itself on a worker.
                if (!isADischargeOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// A放料中结束OFF
        /// </summary>
        private void FpADischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A discharge as off.
            SystemClass.RealTimeValue.lightsNotify.ADischarge = false;

            // Ends ADischargeOFF's poll and retries.
            isADischargeOFF = true;

            //记录日志
            arrLog = new ArrayList();
            arrLog.Add("A排料结束");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);
        }

        /// <summary>
        /// B放料中开始ON
        /// </summary>
        private void BDischargeON()
        {
            try
            {
                // Forces DischargeB to 1 with the standard write, poll and retry sequence, and no
                // sequence guard.
                isBDischargeON = false;

                // Missing "DischargeB" throws here; the catch logs it and no retry follows.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeB").FirstOrDefault();
                ((FatekProtocolYH)FpBDischargeON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "1" });
                // Polls isBDischargeON up to 50 times with 100 ms sleeps.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isBDischargeON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Retries on a worker until the on handler confirms.
                if (!isBDischargeON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// B放料中开始ON
        /// </summary>
        private void FpBDischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B discharge as on and releases BDischargeON's poll. No log line is written
            // for side B.
            SystemClass.RealTimeValue.lightsNotify.BDischarge = true;

            isBDischargeON = true;
        }
        /// <summary>
        /// B放料中结束OFF
        /// </summary>
        private void BDischargeOFF()
        {
            try
            {
                // Forces DischargeB to 0; this flag is set only by the FpBDischargeOFF completion
                // handler.
                isBDischargeOFF = false;

                // Throws on a missing group or device, which ends this chain.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeB").FirstOrDefault();
                ((FatekProtocolYH)FpBDischargeOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // Waits at most about 5 s for isBDischargeOFF.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isBDischargeOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Queues another off attempt when the flag is still false.
                if (!isBDischargeOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// B放料中结束OFF
        /// </summary>
        private void FpBDischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B discharge as off and stops BDischargeOFF's retries.
            SystemClass.RealTimeValue.lightsNotify.BDischarge = false;

            isBDischargeOFF = true;
        }

        /// <summary>
        /// A放料备妥中开始ON
        /// </summary>
        private void ADischargeReadyON()
        {
            try
            {
                // The A-ready flags are the ones named without a side letter; the B-ready pair
                // carries a B. This clears the on flag before forcing DischargeAReady to 1.
                isDischargeReadyON = false;

                // Looks up "DischargeAReady"; if it is absent, the dereference throws and the
                // catch logs it.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeAReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "1" });
                // Polls isDischargeReadyON up to 50 times with 100 ms sleeps.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isDischargeReadyON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Unconfirmed, so the ready-on write repeats on a worker.
                if (!isDischargeReadyON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeReadyON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// A放料备妥中开始ON
        /// </summary>
        private void FpDischargeReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A ready as on and ends ADischargeReadyON's poll.
            SystemClass.RealTimeValue.lightsNotify.ADischargeReady = true;

            isDischargeReadyON = true;
            //记录日志
            arrLog = new ArrayList();
            // Spectator-screen entry for A ready; arrLog is replaced first, so only this entry is
            // written.
            arrLog.Add("A备妥中");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);
        }
        /// <summary>
        /// A放料备妥中结束OFF
        /// </summary>
        private void ADischargeReadyOFF()
        {
            try
            {
                // Forces DischargeAReady to 0 and retries until FpDischargeReadyOFF's handler sets
                // isDischargeReadyOFF.
                isDischargeReadyOFF = false;

                // Same lookup as the ready-on setter, with the same throw on a missing device.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeAReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // At most 50 checks, about 5 s in total.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isDischargeReadyOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Queues a further off attempt while the point is unconfirmed.
                if (!isDischargeReadyOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ADischargeReadyOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// A放料备妥中结束OFF
        /// </summary>
        private void FpDischargeReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records A ready as off and releases ADischargeReadyOFF's poll.
            SystemClass.RealTimeValue.lightsNotify.ADischargeReady = false;

            isDischargeReadyOFF = true;
            //记录日志
            arrLog = new ArrayList();
            arrLog.Add("A备妥结束");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SpectatorsScreen);
        }

        /// <summary>
        /// B放料备妥中开始ON
        /// </summary>
        private void BDischargeReadyON()
        {
            try
            {
                // Forces DischargeBReady to 1; its confirmation comes through isDischargeBReadyON.
                isDischargeBReadyON = false;

                // A missing "DischargeBReady" device throws here and is logged below.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeBReadyON).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "1" });
                // Polls isDischargeBReadyON up to 50 times with 100 ms sleeps.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isDischargeBReadyON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // Retries on a worker until confirmed or until a call throws.
                if (!isDischargeBReadyON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeReadyON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// B放料备妥中开始ON
        /// </summary>
        private void FpDischargeBReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B ready as on and ends BDischargeReadyON's poll, without a log line.
            SystemClass.RealTimeValue.lightsNotify.BDischargeReady = true;

            isDischargeBReadyON = true;
        }
        /// <summary>
        /// B放料备妥中结束OFF
        /// </summary>
        private void BDischargeReadyOFF()
        {
            try
            {
                // Forces DischargeBReady to 0 using the same reset, write, poll and retry steps.
                isDischargeBReadyOFF = false;

                // Same lookup as BDischargeReadyON; it throws if the group or device is absent.
                Device device = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                ((FatekProtocolYH)FpDischargeBReadyOFF).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ForceDown, device.IO_Address, new string[] { "0" });
                // Waits up to about 5 s for isDischargeBReadyOFF.
                using (Task task = new Task(() =>
                {
                    var i = 0;
                    while ((i * 100) < 5000)
                    {
                        if (isDischargeBReadyOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // No confirmation, so the off write is queued again on a worker.
                if (!isDischargeBReadyOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            BDischargeReadyOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// B放料备妥中结束OFF
        /// </summary>
        private void FpDischargeBReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Records B ready as off; setting the flag next stops BDischargeReadyOFF's poll and
            // retries.
            SystemClass.RealTimeValue.lightsNotify.BDischargeReady = false;

            isDischargeBReadyOFF = true;
        }
    }
}
