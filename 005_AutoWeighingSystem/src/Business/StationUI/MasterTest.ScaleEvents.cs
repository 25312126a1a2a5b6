/*
 * Drives a weighing station's controller handshakes and reacts to scale and rubber-station
 * lifecycle events. The DischargeReady and DischargeBReady ON/OFF methods look up a device in the
 * "Interaction" group and write "1" or "0" to its M address over FatekProtocolYH. Each then blocks
 * for up to about 5 seconds until its matching WriteSeriesDataComplete handler sets a confirmation
 * flag. If no confirmation arrives, it starts itself again on a BackgroundWorker. The host, deputy
 * and liquid scale handlers set suction, discharge and middle-discharge flags on their own
 * RealTimeValue entry and pass control to shared methods. The rubber handlers move entries of
 * listRubberSectionFormulaModels through MeteringState values and start the matching
 * Rubber_Station runs.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// Interaction logic for MasterTest.xaml
    /// </summary>
    public partial class MasterTest : UserControl
    {
        #region 投料准备ON/OFF

        // Raised by every DischargeReadyON/OFF call; a pending ON retry stops once a newer call exists.
        private int dischargeReadyCommandId;

        /// <summary>
        /// Clears isDischargeReadyON, takes a new command id, and writes "1" to the DischargeReady
        /// address. It then polls the flag and blocks the calling thread until the flag is set or
        /// about 5 seconds pass. The flag is set only by
        /// FpDischargeReadyON_WriteSeriesDataComplete, so that handler is the sole source of
        /// confirmation.
        /// </summary>
        private void DischargeReadyON()
        {
            try
            {
                // The flag is cleared before the write, so the poll below waits for a completion
                // that arrives after this point rather than reading true left over from an earlier
                // write.
                isDischargeReadyON = false;
                // The id is compared with the shared counter after the wait. For example, this
                // call gets 5, and an OFF during the wait raises the counter to 6. Since 5 is not
                // 6, this call starts no retry.
                int commandId = System.Threading.Interlocked.Increment(ref dischargeReadyCommandId);

                // If there is no "Interaction" group, or no device titled "DischargeReady", the
                // member access that follows throws. An int.Parse of a non-numeric Port also
                // throws. Any of these lands in the catch below, and no retry is started.
                Device Interactiontype15 = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeReady").FirstOrDefault();
                (FpDischargeReadyON as DeviceService.FatekProtocolYH).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.WriteM, Interactiontype15.IO_Address, new string[] { "1" });

                // Start followed by Wait makes the poll synchronous. It checks every 100 ms while
                // i*100 < 5000, which is at most 50 checks, or about 5 seconds. It breaks as soon
                // as the flag turns true.
                using (var VARIABLE = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isDischargeReadyON == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    VARIABLE.Start();
                    VARIABLE.Wait();
                    VARIABLE.Dispose();
                }
                // If there is no confirmation within the wait, the method runs itself again on a
                // BackgroundWorker thread. Writing "1" and waiting repeats until the controller
                // confirms or a newer ON/OFF call is made. The first caller returns without learning
                // the outcome.
                if (isDischargeReadyON == false && commandId == System.Threading.Volatile.Read(ref dischargeReadyCommandId))
                {
                    // Each retry runs DischargeReadyON from the top, so it takes a fresh command
                    // id. It stays the latest call unless another ON or OFF call comes in during
                    // its own wait.
                    using (var bgRead = new System.ComponentModel.BackgroundWorker())
                    {
                        bgRead.DoWork += (send, args) =>
                        {
                            DischargeReadyON();
                        };
                        bgRead.RunWorkerCompleted += (send, args) =>
                        {
                            bgRead.Dispose();
                        };
                        bgRead.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the method ends with the flag still false and no further
                // retry.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Sets the flag that the poll in DischargeReadyON watches, ending its wait early and
        /// stopping further retries.
        /// </summary>
        private void FpDischargeReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isDischargeReadyON = true;
        }

        /// <summary>
        /// Follows the same write, wait and retry pattern as DischargeReadyON, but writes "0" to
        /// the same DischargeReady address and watches isDischargeReadyOFF.
        /// </summary>
        private void DischargeReadyOFF()
        {
            try
            {
                isDischargeReadyOFF = false;
                // The new id is not kept. The increment only makes any DischargeReadyON still in
                // its wait see a newer id, so that call skips its retry.
                System.Threading.Interlocked.Increment(ref dischargeReadyCommandId);

                Device Interactiontype15 = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeReady").FirstOrDefault();
                (FpDischargeReadyOFF as DeviceService.FatekProtocolYH).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.WriteM, Interactiontype15.IO_Address, new string[] { "0" });
                using (var VARIABLE = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isDischargeReadyOFF == true)
                        { break; }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    VARIABLE.Start();
                    VARIABLE.Wait();
                    VARIABLE.Dispose();
                }
                // The retry here depends only on isDischargeReadyOFF, not on the command id.
                // Writing "0" repeats until this flag is set, even if an ON call follows.
                if (isDischargeReadyOFF == false)
                {
                    using (var bgRead = new System.ComponentModel.BackgroundWorker())
                    {
                        bgRead.DoWork += (send, args) =>
                        {
                            DischargeReadyOFF();
                        };
                        bgRead.RunWorkerCompleted += (send, args) =>
                        {
                            bgRead.Dispose();
                        };
                        bgRead.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Sets the flag polled by DischargeReadyOFF, which ends its wait and its retry chain.
        /// </summary>
        private void FpDischargeReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isDischargeReadyOFF = true;
        }

        /// <summary>
        /// Does the same as DischargeReadyON for the device titled "DischargeBReady", with
        /// isDischargeBReadyON as its flag. No command id is used, so only the confirmation flag
        /// ends the repeats.
        /// </summary>
        private void DischargeBReadyON()
        {
            try
            {
                isDischargeBReadyON = false;
                Device Interactiontype15 = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                (FpDischargeBReadyON as DeviceService.FatekProtocolYH).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.WriteM, Interactiontype15.IO_Address, new string[] { "1" });

                using (var VARIABLE = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isDischargeBReadyON == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    VARIABLE.Start();
                    VARIABLE.Wait();
                    VARIABLE.Dispose();
                }
                if (isDischargeBReadyON == false)
                {
                    using (var bgRead = new System.ComponentModel.BackgroundWorker())
                    {
                        bgRead.DoWork += (send, args) =>
                        {
                            DischargeBReadyON();
                        };
                        bgRead.RunWorkerCompleted += (send, args) =>
                        {
                            bgRead.Dispose();
                        };
                        bgRead.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Sets the flag polled by DischargeBReadyON.
        /// </summary>
        private void FpDischargeBReadyON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isDischargeBReadyON = true;
        }

        /// <summary>
        /// Writes "0" to the DischargeBReady address and retries until isDischargeBReadyOFF is set,
        /// with the same 5-second wait as the other handshakes.
        /// </summary>
        private void DischargeBReadyOFF()
        {
            try
            {
                isDischargeBReadyOFF = false;
                Device Interactiontype15 = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeBReady").FirstOrDefault();
                (FpDischargeBReadyOFF as DeviceService.FatekProtocolYH).WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.WriteM, Interactiontype15.IO_Address, new string[] { "0" });
                using (var VARIABLE = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isDischargeBReadyOFF == true)
                        { break; }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    VARIABLE.Start();
                    VARIABLE.Wait();
                    VARIABLE.Dispose();
                }
                if (isDischargeBReadyOFF == false)
                {
                    using (var bgRead = new System.ComponentModel.BackgroundWorker())
                    {
                        bgRead.DoWork += (send, args) =>
                        {
                            DischargeBReadyOFF();
                        };
                        bgRead.RunWorkerCompleted += (send, args) =>
                        {
                            bgRead.Dispose();
                        };
                        bgRead.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Sets the flag polled by DischargeBReadyOFF.
        /// </summary>
        private void FpDischargeBReadyOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isDischargeBReadyOFF = true;
        }

        #endregion 投料准备ON/OFF

        #region 主磅

        /// <summary>
        /// Sets isSuction, which HostScale_DischargeCheck clears later. The deputy and liquid
        /// handlers below repeat this host pattern, each changing only its own RealTimeValue entry.
        /// </summary>
        private void HostScale_MeteringRunComplete(String ScaleType)
        {
            //主料计量过程中完成后，退出.
            RealTimeValue.HostRealTimeValue.isSuction = true;
            //单计量模式不关闭下料口（接尾料PLC）
            if (SystemSetting.MachineType != "1")
            { AMeteringON(); }
        }

        /// <summary>
        /// Empty, so a metering-flag event triggers no action for the host scale.
        /// </summary>
        private void HostScale_MeteringFlagComplete(String ScaleType)
        {
        }

        /// <summary>
        /// Marks the host scale as being in a middle discharge until
        /// HostScale_MiddleDischargeComplete clears it.
        /// </summary>
        private void HostScale_MiddleDischargeStart(String ScaleType)
        {
            RealTimeValue.HostRealTimeValue.isMiddleDischarge = true;
        }

        /// <summary>
        /// Resets the accumulated TotalMeteringValue to zero before MiddleDischargeComplete runs,
        /// so the host total starts again from zero after an intermediate discharge.
        /// </summary>
        private void HostScale_MiddleDischargeComplete(String ScaleType)
        {
            RealTimeValue.HostRealTimeValue.isMiddleDischarge = false;
            RealTimeValue.HostRealTimeValue.TotalMeteringValue = Decimal.Zero;
            MiddleDischargeComplete();
        }

        /// <summary>
        /// A middle-discharge check for the host starts the shared MiddleStartDischarge routine.
        /// </summary>
        private void HostScale_MiddleDischargeCheck(String ScaleType)
        {
            MiddleStartDischarge();
        }

        /// <summary>
        /// Acts as a guard against starting a second discharge. The first call sets isDischarge and
        /// returns true. Later calls return false until HostScale_DischargeRunComplete clears the
        /// flag.
        /// </summary>
        private Boolean HostScale_DischargeStart(String ScaleType)
        {
            if (RealTimeValue.HostRealTimeValue.isDischarge == false)
            {
                RealTimeValue.HostRealTimeValue.isDischarge = true;
                return true;
            }
            else//当前正在排料
            { return false; }
        }

        /// <summary>
        /// Clears the real-time display for this scale type first, then releases the isDischarge
        /// guard so the next HostScale_DischargeStart can succeed.
        /// </summary>
        private void HostScale_DischargeRunComplete(String ScaleType)
        {
            ClearRealTimeMassage(ScaleType);
            RealTimeValue.HostRealTimeValue.isDischarge = false;
        }

        private void HostScale_DischargeFlagComplete(String ScaleType)
        {
        }

        /// <summary>
        /// Passes the scale type to the shared DischargeComplete routine.
        /// </summary>
        private void HostScale_DischargeComplete(String ScaleType)
        {
            DischargeComplete(ScaleType);
        }

        /// <summary>
        /// Clears isSuction, which was set at metering completion, before ScaleDischarge starts the
        /// discharge for this scale type.
        /// </summary>
        private void HostScale_DischargeCheck(String ScaleType)
        {
            RealTimeValue.HostRealTimeValue.isSuction = false;
            ScaleDischarge(ScaleType);
        }

        #endregion 主磅

        #region 副磅

        /// <summary>
        /// Same as the host version, but sets isSuction on DeputyRealTimeValue.
        /// </summary>
        private void DeputyScale_MeteringRunComplete(String ScaleType)
        {
            //主料计量过程中完成后，退出.
            RealTimeValue.DeputyRealTimeValue.isSuction = true;
            //单计量模式不关闭下料口（接尾料PLC）
            if (SystemSetting.MachineType != "1")
            { AMeteringON(); }
        }

        private void DeputyScale_MeteringFlagComplete(String ScaleType)
        {
        }

        /// <summary>
        /// Marks the deputy scale as being in a middle discharge.
        /// </summary>
        private void DeputyScale_MiddleDischargeStart(String ScaleType)
        {
            RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = true;
        }

        /// <summary>
        /// Resets the deputy total to zero and clears its middle-discharge flag before
        /// MiddleDischargeComplete runs.
        /// </summary>
        private void DeputyScale_MiddleDischargeComplete(String ScaleType)
        {
            RealTimeValue.DeputyRealTimeValue.isMiddleDischarge = false;
            RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = Decimal.Zero;
            MiddleDischargeComplete();
        }

        private void DeputyScale_MiddleDischargeCheck(String ScaleType)
        {
            MiddleStartDischarge();
        }

        /// <summary>
        /// Guard for the deputy scale. It returns true once, then false until
        /// DeputyScale_DischargeRunComplete clears isDischarge.
        /// </summary>
        private Boolean DeputyScale_DischargeStart(String ScaleType)
        {
            if (RealTimeValue.DeputyRealTimeValue.isDischarge == false)
            {
                RealTimeValue.DeputyRealTimeValue.isDischarge = true;
                return true;
            }
            else//当前正在排料
            { return false; }
        }

        /// <summary>
        /// Clears the display for this scale type, then releases the deputy discharge guard.
        /// </summary>
        private void DeputyScale_DischargeRunComplete(String ScaleType)
        {
            ClearRealTimeMassage(ScaleType);
            RealTimeValue.DeputyRealTimeValue.isDischarge = false;
        }

        private void DeputyScale_DischargeFlagComplete(String ScaleType)
        {
        }

        private void DeputyScale_DischargeComplete(String ScaleType)
        {
            DischargeComplete(ScaleType);
        }

        /// <summary>
        /// Clears the deputy isSuction flag, then starts ScaleDischarge for this scale type.
        /// </summary>
        private void DeputyScale_DischargeCheck(String ScaleType)
        {
            RealTimeValue.DeputyRealTimeValue.isSuction = false;
            ScaleDischarge(ScaleType);
        }

        #endregion 副磅

        #region 液料

        /// <summary>
        /// Same as the host version, applied to LiquidRealTimeValue.
        /// </summary>
        private void LiquidScale_MeteringRunComplete(String ScaleType)
        {
            //主料计量过程中完成后，退出.
            RealTimeValue.LiquidRealTimeValue.isSuction = true;
            //单计量模式不关闭下料口（接尾料PLC）
            if (SystemSetting.MachineType != "1")
            { AMeteringON(); }
        }

        private void LiquidScale_MeteringFlagComplete(String ScaleType)
        {
        }

        private void LiquidScale_MiddleDischargeStart(String ScaleType)
        {
            RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = true;
        }

        /// <summary>
        /// Resets the liquid total and clears its middle-discharge flag before
        /// MiddleDischargeComplete runs.
        /// </summary>
        private void LiquidScale_MiddleDischargeComplete(String ScaleType)
        {
            RealTimeValue.LiquidRealTimeValue.isMiddleDischarge = false;
            RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = Decimal.Zero;
            MiddleDischargeComplete();
        }

        private void LiquidScale_MiddleDischargeCheck(String ScaleType)
        {
            MiddleStartDischarge();
        }

        /// <summary>
        /// Clears the display, then releases the liquid discharge guard set by
        /// LiquidScale_DischargeStart.
        /// </summary>
        private void LiquidScale_DischargeRunComplete(String ScaleType)
        {
            ClearRealTimeMassage(ScaleType);
            RealTimeValue.LiquidRealTimeValue.isDischarge = false;
        }

        private void LiquidScale_DischargeFlagComplete(String ScaleType)
        {
        }

        /// <summary>
        /// Guard for the liquid scale. Only the first call after a discharge run completes returns
        /// true.
        /// </summary>
        private Boolean LiquidScale_DischargeStart(String ScaleType)
        {
            if (RealTimeValue.LiquidRealTimeValue.isDischarge == false)
            {
                RealTimeValue.LiquidRealTimeValue.isDischarge = true;
                return true;
            }
            else//当前正在排料
            { return false; }
        }

        private void LiquidScale_DischargeComplete(String ScaleType)
        {
            DischargeComplete(ScaleType);
        }

        /// <summary>
        /// Clears the liquid isSuction flag, then starts ScaleDischarge for this scale type.
        /// </summary>
        private void LiquidScale_DischargeCheck(String ScaleType)
        {
            RealTimeValue.LiquidRealTimeValue.isSuction = false;
            ScaleDischarge(ScaleType);
        }

        #endregion 液料

        #region 胶料

        //胶磅的中间排料
        private void Rubber_Station_CallComplete()
        {
            // Takes the first section in the MiddleDischarge state. Only if ProcessConfirmation
            // for that section and "IN0" returns true does it start the middle-discharge laser
            // device run. If no section is in that state, nothing happens.
            try
            {
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                {
                    SectionFormula sectionFormula = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        if (ProcessConfirmation(sectionFormula.Section, "IN0"))
                        {
                            Rubber_Station.MiddleDischargeLaserDeviceRun();
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Middle discharge takes priority. While any section is in MiddleDischarge, this does
        /// nothing and leaves that path to Rubber_Station_CallComplete. Otherwise, if any section
        /// is in Discharge, it starts the discharge laser device run.
        /// </summary>
        private void Rubber_Station_MeteringComplete()
        {
            try
            {
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                {
                    //进入middledischarge
                }
                else
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                    {
                        Rubber_Station.DischargeLaserDeviceRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        /// <summary>
        /// Acts only in auto mode, and only when no section is in Discharge. It moves the first
        /// DownloadFormula section to Metering, publishes its Section, and starts MeteringRun. If
        /// no section is waiting, it first reloads the batch formula while batches remain.
        /// </summary>
        private void Rubber_Station_DischargeComplete()
        {
            try
            {
                if (RealTimeValue.autoRubberNotify.AutoModel)
                {
                    if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                        {
                            listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                            // The section is found again by the Metering state, so the published
                            // section is the first one in list order that is in Metering.
                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                            Rubber_Station.MeteringRun();
                        }
                    }
                    else
                    {
                        // For example, CurrentRubberBatch 3 with FinishBatch 5 reloads the formula
                        // and may start metering. At 5 of 5, nothing further is started.
                        if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < RealTimeValue.currentRubberNotify.FinishBatch)//判断当前批次是否完成
                        {
                            //更新后批次信息
                            if (listWorkOrders.Count > 0)
                            {
                                // Only the first work order is used. With no work orders the
                                // formula is not reloaded, but the DownloadFormula check below
                                // still runs on the current list.
                                UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                            }
                            if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                            {
                                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                                {
                                    listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                    RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                                    Rubber_Station.MeteringRun();
                                }
                            }
                        }
                        else
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        private void Rubber_Station_MiddleDischargeStart(String ScaleType)
        {
            RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
        }

        /// <summary>
        /// Clears the middle-discharge flag and runs the three process steps for "IN0" in order:
        /// first confirmation, state update, last confirmation. It then removes the sections, logs,
        /// and continues with RubberDischargeCompleteNextDischarge.
        /// </summary>
        private void Rubber_Station_MiddleDischargeComplete(String ScaleType)
        {
            //开排料门，消除工艺互锁
            try
            {
                RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormula sectionFormula = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                if (sectionFormula != null)
                {
                    // The steps run only when a section is found in MiddleDischarge. With none,
                    // the removal below has nothing to remove and the method moves straight to
                    // logging.
                    FirstProcessConfirmation(sectionFormula.Section, "IN0");
                    UpdateProcessState(sectionFormula.Section, "IN0");
                    LastProcessConfirmation(sectionFormula.Section, "IN0");
                }
                // Removes every section in MiddleDischarge, not only the one confirmed above.
                // After this, CallComplete and MeteringComplete no longer see a middle discharge.
                listRubberSectionFormulaModels.RemoveAll(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge);

                #region 打印添加log

                // arrLog is a shared field, replaced with a new list on each call before the
                // message is written to the 胶料过程 log.
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶或主磅中间桶排料完成,开始执行判断下一个料是否是主料，显示备妥");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.胶料过程);

                #endregion 打印添加log

                // Runs last, after the list no longer holds any MiddleDischarge section.
                RubberDischargeCompleteNextDischarge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.其它);
            }
        }

        #endregion 胶料
    }
}
