/*
 * Sets and clears single PLC points for five devices (CallingB, MeteringA, MeteringB, DischargeA,
 * DischargeB) through FatekProtocolYH objects, with one ON method writing "1" and one OFF method
 * writing "0" per device. Each method finds its device by title in the "Interaction" group, writes
 * to that device's IO_Address, then blocks for up to about five seconds polling a bool field. The
 * matching WriteSeriesDataComplete handler sets that field, so each operation has one flag shared
 * by the waiting method and its handler. If the flag is still false when the wait ends, a
 * BackgroundWorker calls the same method again, so the write repeats roughly every five seconds
 * until it is confirmed or an exception is logged.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    using AutoWeighingSystem.Business.Common.SystemClass;
    using global::Common;
    using CustomControl;
    using DeviceService;
    using ICMQTT;
    using MQTTJsonFormat;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO.Ports;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest : UserControl
    {
        #region 呼叫启动B系统
        /// <summary>
        /// 呼叫启动B系统
        /// </summary>
        private void BCallON()
        {
            // Any exception from the lookup, the port parse or the write is caught and logged
            // below, and no further retry is scheduled after that. A retry chain therefore
            // continues only while attempts end by timing out.
            try
            {
                // The flag is cleared before writing so that a true left over from an earlier
                // confirmed write cannot end this attempt's wait at once. Only
                // FpBCallON_WriteSeriesDataComplete sets it back to true. The device used is the
                // first one titled CallingB in the first group named Interaction. If either is
                // missing, FirstOrDefault yields null and the member access throws into the catch.
                isBCallON = false;
                //呼叫启动B系统
                Device CallingB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "CallingB".ToString()).FirstOrDefault();
                (FpBCallON as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     CallingB.IO_Address,
                                                                     new string[] { "1" });
                // The wait runs on a separate task but is joined immediately, so the calling
                // thread itself is held until the confirmation arrives or the time limit passes.
                Task task = new Task(() =>
                {
                    int num = 0;
                    // num counts 100 ms sleeps. The loop runs while num*100 < 5000, that is for
                    // num 0 to 49, so there are at most 50 checks and about 5 seconds before
                    // giving up. The limit comes from counting sleeps, not from reading a clock.
                    while ((num * 100) < 5 * 1000)
                    {
                        // The field is read directly on each pass, so a completion event raised on
                        // another thread ends the wait at the next check, at most about 100 ms
                        // later.
                        if (this.isBCallON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                // Blocking here makes the flag test below see the result of the whole wait rather
                // than a poll still in progress.
                task.Wait();
                task.Dispose();
                // A false flag means no completion event arrived within the window. The same write
                // is then sent again from a worker thread. Because that call also waits and may
                // schedule another worker, attempts repeat about every 5 seconds with no count
                // limit.
                if (!isBCallON)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // This runs the method again on the worker's thread. It clears the
                            // flag, rewrites "1" and starts a fresh wait of up to 50 checks.
                            BCallON();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Logging is the only handling. The caller gets no result, so success can be seen
                // only through isBCallON.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 呼叫启动B系统 成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBCallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Sets the flag that the polling loop in BCallON watches. On its next 100 ms check
            // that loop returns, and BCallON schedules no retry.
            isBCallON = true;
        }
        #endregion

        #region 呼叫结束B系统
        /// <summary>
        /// 呼叫结束B系统
        /// </summary>
        private void BCallOFF()
        {
            try
            {
                // Follows the same handshake as BCallON but clears the point. It uses the same
                // CallingB address and writes "0" instead of "1". It waits on its own flag and its
                // own protocol object FpBCallOFF, so an ON confirmation cannot be taken as an OFF
                // one.
                isBCallOFF = false;
                //呼叫结束B系统
                Device CallingB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "CallingB".ToString()).FirstOrDefault();
                (FpBCallOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     CallingB.IO_Address,
                                                                     new string[] { "0" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    // Uses the same 50 × 100 ms budget as the other operations. The last check
                    // happens at num 49, about 4.9 s in. After the following sleep num becomes 50,
                    // 5000 < 5000 fails and the loop exits without checking again.
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isBCallOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // If BCallON and BCallOFF retry chains run at the same time, they write opposite
                // values to one address. The point then ends at whichever write reached the device
                // last.
                if (!isBCallOFF)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // Each retry runs the whole method again, including the device lookup
                            // and the Port parse. A change to deviceService made between attempts
                            // is therefore used by the next retry.
                            BCallOFF();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception ends the retry chain for this OFF write, and isBCallOFF stays
                // false.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 呼叫结束B系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBCallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Confirms the "0" write. This is the only place shown where isBCallOFF becomes true.
            isBCallOFF = true;
        }
        #endregion

        #region 配料开始质检A系统
        /// <summary>
        /// 配料开始质检A系统
        /// </summary>
        private void AMeteringON()
        {
            try
            {
                // Sets the MeteringA point to "1" through FpAMeteringON. isAMeteringON is the flag
                // shared between this method and FpAMeteringON_WriteSeriesDataComplete.
                isAMeteringON = false;
                //配料开始质检A系统
                Device MeteringA = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "MeteringA".ToString()).FirstOrDefault();
                (FpAMeteringON as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     MeteringA.IO_Address,
                                                                     new string[] { "1" });
                // The task is created unstarted and started explicitly. Wait then returns once the
                // flag is seen true (the early return) or once the loop ends after 50 sleeps.
                Task task = new Task(() =>
                {
                    int num = 0;
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isAMeteringON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // Example: if the confirmation arrives at about 1.2 s, the check at num 12
                // returns, Wait returns, this test is false and the method ends. With no
                // confirmation, the test is true after about 5 s and a retry is queued.
                if (!isAMeteringON)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // The new worker runs this method off the caller's thread, so the
                            // original caller is released after one wait even though retries
                            // continue.
                            AMeteringON();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Int32.Parse throws a FormatException if deviceService.Port is not a whole
                // number, and that exception also lands here.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 配料开始质检A系统 成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpAMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // sender and pointValue are ignored, so any completion of FpAMeteringON's write counts
            // as confirmation.
            isAMeteringON = true;
        }
        #endregion

        #region 配料结束质检A系统
        /// <summary>
        /// 配料结束质检A系统
        /// </summary>
        private void AMeteringOFF()
        {
            try
            {
                // Clears the MeteringA point by writing "0" to the same IO_Address that
                // AMeteringON sets. It uses the separate FpAMeteringOFF object and the
                // isAMeteringOFF flag.
                isAMeteringOFF = false;
                //配料结束质检A系统
                Device MeteringA = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "MeteringA".ToString()).FirstOrDefault();
                (FpAMeteringOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     MeteringA.IO_Address,
                                                                     new string[] { "0" });
                // Only the wait runs on a task. The write call above runs on the caller's thread
                // before the task starts.
                Task task = new Task(() =>
                {
                    int num = 0;
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isAMeteringOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // A true flag here means FpAMeteringOFF reported completion during the wait, and
                // the method returns without retrying.
                if (!isAMeteringOFF)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // No state passes between attempts. Everything is re-read from
                            // deviceService, and the flag is reset at the start of the call.
                            AMeteringOFF();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 配料结束质检A系统 成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpAMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Any completion event from FpAMeteringOFF marks the OFF write as confirmed, whatever
            // point values it returns.
            isAMeteringOFF = true;
        }
        #endregion

        #region 配料开始质检B系统
        /// <summary>
        /// 配料开始质检B系统
        /// </summary>
        private void BMeteringON()
        {
            try
            {
                // Sets the MeteringB point to "1". The pattern matches AMeteringON, using
                // MeteringB's address, FpBMeteringON and isBMeteringON.
                isBMeteringON = false;
                //配料开始质检B系统
                Device MeteringB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "MeteringB".ToString()).FirstOrDefault();
                (FpBMeteringON as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     MeteringB.IO_Address,
                                                                     new string[] { "1" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    // Polling uses Thread.Sleep inside the task, so a pool thread is also occupied
                    // for up to about 5 seconds per attempt, on top of the blocked caller.
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isBMeteringON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // Unconfirmed after the wait, so a retry is queued on a worker thread and this
                // call then returns to its caller.
                if (!isBMeteringON)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            BMeteringON();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions end this write's attempts, and the failure is recorded only in the
                // system log.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 配料开始质检B系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBMeteringON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Makes BMeteringON's wait return and stops its retries.
            isBMeteringON = true;
        }
        #endregion

        #region 配料结束质检B系统
        /// <summary>
        /// 配料结束质检B系统
        /// </summary>
        private void BMeteringOFF()
        {
            try
            {
                // Writes "0" to MeteringB's address through FpBMeteringOFF. The flag is reset
                // first so that only a completion for this attempt, or a late one from an earlier
                // attempt, can end the wait.
                isBMeteringOFF = false;
                //配料结束质检B系统
                Device MeteringB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "MeteringB".ToString()).FirstOrDefault();
                (FpBMeteringOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     MeteringB.IO_Address,
                                                                     new string[] { "0" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    // 5 * 1000 is the wait budget in milliseconds, and 100 is both the sleep
                    // length and the step used to convert num into elapsed time.
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isBMeteringOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // A still-false flag after about 5 seconds triggers another full attempt,
                // including another "0" write to the device.
                if (!isBMeteringOFF)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            BMeteringOFF();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 配料结束质检B系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBMeteringOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Signals BMeteringOFF's polling loop that the "0" write completed.
            isBMeteringOFF = true;
        }
        #endregion

        #region 完成放料开始投料A系统
        /// <summary>
        /// 完成放料开始投料A系统
        /// </summary>
        private void ADischargeON()
        {
            try
            {
                // Sets the DischargeA point to "1" through FpADischargeON. isADischargeON is reset
                // before the write so the wait below measures only this attempt.
                isADischargeON = false;
                //完成放料开始投料A系统
                Device DischargeA = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "DischargeA".ToString()).FirstOrDefault();
                (FpADischargeON as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     DischargeA.IO_Address,
                                                                     new string[] { "1" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    // At most 50 iterations of 100 ms, about 5 s per attempt, before the retry
                    // decision below.
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isADischargeON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // Confirmed means the method simply ends. Unconfirmed means the same call is
                // repeated on a new worker.
                if (!isADischargeON)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // Recursion through the worker repeats the lookup, the "1" write and
                            // the wait until the completion handler sets the flag.
                            ADischargeON();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the method returns with isADischargeON still false.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 完成放料开始投料A系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpADischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Only completion of FpADischargeON's write sets this flag, which ends ADischargeON's
            // wait.
            isADischargeON = true;
        }
        #endregion

        #region 完成投料结束投料A系统
        /// <summary>
        /// 完成投料结束投料A系统
        /// </summary>
        private void ADischargeOFF()
        {
            try
            {
                // Clears the DischargeA point with "0" on the same address ADischargeON writes. It
                // uses FpADischargeOFF and isADischargeOFF, so its confirmation is kept apart from
                // the ON operation.
                isADischargeOFF = false;
                //完成投料结束投料A系统
                Device DischargeA = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "DischargeA".ToString()).FirstOrDefault();
                (FpADischargeOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     DischargeA.IO_Address,
                                                                     new string[] { "0" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isADischargeOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                // Start then Wait: the caller stays blocked until the loop returns on the flag or
                // finishes all 50 sleeps.
                task.Start();
                task.Wait();
                task.Dispose();
                // After a timeout the "0" write is sent again from a worker thread, about every 5
                // seconds, until FpADischargeOFF reports completion.
                if (!isADischargeOFF)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            ADischargeOFF();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 完成投料结束投料A系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpADischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Ends ADischargeOFF's polling and its retry chain.
            isADischargeOFF = true;
        }
        #endregion

        #region 完成放料开始投料B系统
        /// <summary>
        /// 完成放料开始投料B系统
        /// </summary>
        private void BDischargeON()
        {
            try
            {
                // Sets the DischargeB point to "1" through FpBDischargeON, waiting on
                // isBDischargeON, which is cleared first.
                isBDischargeON = false;
                //完成放料开始投料B系统
                Device DischargeB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "DischargeB".ToString()).FirstOrDefault();
                (FpBDischargeON as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     DischargeB.IO_Address,
                                                                     new string[] { "1" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    while ((num * 100) < 5 * 1000)
                    {
                        // Returning from the task here lets Wait finish early and skips the
                        // remaining sleeps.
                        if (this.isBDischargeON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // An unconfirmed write is repeated on a worker thread. Each repeat blocks that
                // worker for up to another 5 seconds.
                if (!isBDischargeON)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            BDischargeON();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 完成放料开始投料B系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBDischargeON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Confirms BDischargeON's "1" write and stops further retries.
            isBDischargeON = true;
        }
        #endregion

        #region 完成投料结束投料B系统
        /// <summary>
        /// 完成投料结束投料B系统
        /// </summary>
        private void BDischargeOFF()
        {
            try
            {
                // Writes "0" to DischargeB's address through FpBDischargeOFF, with isBDischargeOFF
                // as its own confirmation flag.
                isBDischargeOFF = false;
                //完成投料结束投料B系统
                Device DischargeB = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault()
                                                          .listDevices.Where(t => t.Title == "DischargeB".ToString()).FirstOrDefault();
                (FpBDischargeOFF as FatekProtocolYH).WriteSeriesData(deviceService.IP,
                                                                     Int32.Parse(deviceService.Port),
                                                                     deviceService.StationNo,
                                                                     CommandCode.WriteContinuePoint,//批量写
                                                                     DischargeB.IO_Address,
                                                                     new string[] { "0" });
                Task task = new Task(() =>
                {
                    int num = 0;
                    // Worked count: checks occur at 0, 100, …, 4900 ms of sleeping. If the flag
                    // turns true at 4950 ms, the loop has already stopped checking and a retry
                    // follows.
                    while ((num * 100) < 5 * 1000)
                    {
                        if (this.isBDischargeOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        num++;
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();
                // False after the full wait, so the write is sent again from a worker thread.
                if (!isBDischargeOFF)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            // The retry call resets isBDischargeOFF, so a confirmation that
                            // arrived during the previous attempt's hand-off is discarded.
                            BDischargeOFF();
                        };
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // As in the other operations, an exception is logged and no retry follows.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 完成投料结束投料B系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpBDischargeOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Sets the flag BDischargeOFF polls, ending its wait on the next check.
            isBDischargeOFF = true;
        }
        #endregion
    }
}
