/*
 * Drives the PLC handshakes and the feeding decisions for one weighing station. Each handshake
 * method (Call_BOFF, ACallON, ACallOFF) writes coil values through its Fatek protocol object, then
 * blocks for up to about 5 s while it polls a flag that only the matching write-complete handler
 * sets; if the flag stays false, it starts itself again on a BackgroundWorker. The decision
 * methods read the auto-discharge formulas of CurrentWorkOrder and the queued listWorkOrders to
 * decide whether a line may call material or whether feeding is ready. When feeding is ready they
 * pass the lowest pending section to ProcessConfirmation with "IN1" and then to DischargeReadyON.
 * RunningProduction consumes the head of CallSelectQueue and sets
 * RealTimeValue.currentMeteringNotify.MeteringState, and the call-selection checks read that state
 * back. The isXxx flags, aCallSequence and arrLog are fields shared between these calls and the
 * worker threads.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using AutoScale.BLL.AWS;
using AutoScale.Model;
namespace AutoWeighingSystem.Business.StationUI
{
    public partial class MasterTest : UserControl
    {

        #region 私有变量

        #region 叫料讯号确认C
        /// <summary>
        /// On completion of the B-side action, this writes a log line and then resets both B call
        /// coils to 0 through Call_BOFF, which blocks until the write is confirmed or a retry has
        /// been scheduled.
        /// </summary>
        private void RNCall_BDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                // arrLog is a shared field, so it is replaced here to make sure only this message
                // goes to the readme log.
                arrLog = new ArrayList();
                arrLog.Add("叫料讯号B PLC 交握 OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.System);
                Call_BOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }

        }

        /// <summary>
        /// 叫料讯号B PLC 交握 OFF
        /// </summary>
        private void Call_BOFF()
        {
            try
            {
                // The flag is cleared before the write so that the wait below ends only on the
                // completion raised by FpCall_BOFF_WriteMixedDataComplete after this write.
                isCall_BOFF = false;
                // Both devices are looked up by Title in the "Interaction" group. If the group or
                // a device is absent, FirstOrDefault yields null and the member access throws, so
                // the catch logs the error and nothing is written.
                var CallReciveDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallRecive_B").FirstOrDefault();
                var CallReciveCompleteDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallReciveComplete_B").FirstOrDefault();
                ((DeviceService.FatekProtocolYH)FpCall_BOFF).WriteMixedData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, CommandCode.频率0,
                    new string[,]{{CallReciveDevice.IO_Address,"0" },
                            {CallReciveCompleteDevice.IO_Address,"0" }
                    });

                // The poll checks the flag every 100 ms for i = 0..49, because the loop stops at i
                // = 50 (50 * 100 = 5000), so the wait is about 5 s at most. Task.Wait blocks the
                // calling thread for that whole time.
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)//等待5秒=5000毫秒
                    {
                        if (isCall_BOFF)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // No confirmation inside the window: Call_BOFF is run again on a worker thread,
                // which repeats the write and the wait. RunWorkerAsync returns at once, so this
                // call ends while retries go on, each on a new worker, until a completion sets the
                // flag.
                if (isCall_BOFF == false)
                {

                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            Call_BOFF();
                        };
                        backgroundWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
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
        /// Write-complete handler for the mixed write. It ignores pointValue and only sets the flag
        /// that ends the polling loop in Call_BOFF.
        /// </summary>
        private void FpCall_BOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_BOFF = true;
        }
        /// <summary>
        /// 光栅段数选择是否具备胶磅配六配七，自动秤配方只有手动排料配方备料完成
        /// </summary>
        /// <returns></returns>
        private bool ISSectionFeedingSelect()
        {
            // Returns true if any section of any AutoDischarge formula in the current work order
            // is in Metering or Discharge. With no such formulas or sections it returns false, and
            // an exception is logged and also gives false.
            try
            {
                bool isFeedingSelect = false;
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    foreach (SectionFormula sft1 in sft.listSectionFormulas)
                    {
                        if (sft1.meteringState == MeteringState.Metering || sft1.meteringState == MeteringState.Discharge)
                        {
                            isFeedingSelect = true;
                        }
                    }
                }
                return isFeedingSelect;
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }

        }
        /// <summary>
        /// 光栅段数选择是否具备胶磅两线判断
        /// </summary>
        /// <param name="strLineNo"></param>
        /// <returns></returns>
        private bool ISMoreLineCallSelect(string strLineNo)
        {
            try
            {
                bool isCallSelect = false;
                // The first order in listWorkOrders whose LineNo matches is used for the batch
                // checks. The result is true only when there is no current order, or when that
                // line has no batches left (CurrentBatch >= FinishBatch) and is not blocked by
                // metering.
                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)//判断工单队列中是否存在目标线体,如果不存在执行获取目标线体工单
                {
                    // A null LineNo on the current order means no order is running, so the line
                    // may call at once.
                    if (CurrentWorkOrder.LineNo != null)
                    {
                        if (strLineNo != CurrentWorkOrder.LineNo)
                        {
                            // Different line from the current order: with CurrentBatch 3 and
                            // FinishBatch 5 the result is false; with 5 and 5 it is true.
                            if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch < listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                            {
                                isCallSelect = false;
                            }
                            else
                            {
                                isCallSelect = true;
                            }

                        }
                        else
                        {
                            // Same line as the current order: while a metering cycle is flagged as
                            // running, no new call is allowed, whatever the batch counts are.
                            if (RealTimeValue.currentMeteringNotify.MeteringState == true)
                            {
                                isCallSelect = false;
                            }
                            else
                            {
                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch < listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    isCallSelect = false;
                                }
                                else
                                {
                                    isCallSelect = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        isCallSelect = true;
                    }
                }
                else//没有获取到工单重新获取
                {
                    // GetWorkOrder is asked for this line's orders, and the queue is checked
                    // again. In this branch an empty LineNo also counts as no current order, and a
                    // match with the current line always gives false.
                    GetWorkOrder(new string[] { strLineNo });
                    if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)//判断工单队列中是否存在目标线体,如果不存在执行获取目标线体工单
                    {
                        if (CurrentWorkOrder.LineNo != null && CurrentWorkOrder.LineNo != "")
                        {
                            if (strLineNo != CurrentWorkOrder.LineNo)
                            {
                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch < listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    isCallSelect = false;
                                }
                                else
                                {
                                    isCallSelect = true;
                                }
                            }
                            else
                            {
                                isCallSelect = false;
                            }
                        }
                        else
                        {
                            isCallSelect = true;
                        }
                    }
                    else
                    {
                        // Still no order for the line after the fetch, so no call is allowed.
                        isCallSelect = false;
                    }
                }
                return isCallSelect;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// 光栅段数选择是否具备胶磅两线判断
        /// </summary>
        /// <param name="strLineNo"></param>
        /// <returns></returns>
        private bool ISMoreLineFeedingelect(string strLineNo)
        {
            // True only when strLineNo is the current order's line and at least one AutoDischarge
            // section of that order is in Metering or Discharge. A null current LineNo or a
            // different line gives false.
            bool ISCallSelect = false;
            try
            {

                if (CurrentWorkOrder.LineNo != null)
                {
                    if (strLineNo != CurrentWorkOrder.LineNo)
                    {
                        ISCallSelect = false;
                    }
                    else
                    {
                        foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                        {
                            foreach (SectionFormula sft1 in sft.listSectionFormulas)
                            {
                                if (sft1.meteringState == MeteringState.Metering || sft1.meteringState == MeteringState.Discharge)
                                {
                                    ISCallSelect = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ISCallSelect = false;
                }
                return ISCallSelect;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// 光栅段数选择是否具备胶磅判断是否备料完成开始包装
        /// </summary>
        /// <returns></returns>
        private bool ISMoreSectionFeedingSelect()
        {
            try
            {
                bool isFeedingSelect = false;
                // With SystemSetting.WaitFeeding on, readiness is computed here and stored in the
                // MinSection field. With it off, ISWaitFeeding does the check and writes its
                // section into AutoScaleStep.
                if (SystemSetting.WaitFeeding)
                {
                    // MinSection is a field that other code can read, so it is reset on every
                    // pass; isFirstSection lets the first formula seed the minimum in place of the
                    // reset 0.
                    MinSection = 0;
                    bool isFirstSection = true;
                    foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        foreach (SectionFormula sft1 in sft.listSectionFormulas)
                        {
                            // A section counts as pending feeding when its state is neither
                            // MiddleDischargeComplete nor the enum's default (zero) value.
                            if (sft1.meteringState != MeteringState.MiddleDischargeComplete && sft1.meteringState != default(MeteringState))
                            {
                                isFeedingSelect = true;
                            }
                        }
                        // This is the lowest section number in this formula that has not reached
                        // MiddleDischargeComplete. Across formulas the smallest one wins: if the
                        // lowest pending sections are 3 and 2, MinSection becomes 2.
                        int msection = sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                        if (isFirstSection || msection < MinSection)
                        {
                            MinSection = msection;
                            isFirstSection = false;
                        }
                    }
                    if (isFeedingSelect)
                    {
                        // The local check only opens the way; the final answer is whatever
                        // ProcessConfirmation returns for MinSection at "IN1".
                        isFeedingSelect = ProcessConfirmation(MinSection, "IN1");
                    }

                }
                else
                {
                    isFeedingSelect = ISWaitFeeding(out AutoScaleStep);
                }
                return isFeedingSelect;
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }

        }

        private bool ISWaitFeeding(out int Step)
        {
            // isNotify starts as true, so any formula can veto readiness in the second loop, but
            // no formula is needed to grant it.
            bool isNotify = true;
            int mSection = 0;
            try
            {
                bool isFirst = true;
                // Finds the lowest section still short of MiddleDischargeComplete over all
                // AutoDischarge formulas, and skips those with a null list or no pending section.
                // Example: host pending {2,3} and deputy pending {1,4} give mSection 1.
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (sft.listSectionFormulas != null)
                    {
                        if (isFirst)
                        {
                            if (sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                mSection = sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                isFirst = false;
                            }

                        }
                        else
                        {
                            if (sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                int msection = sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                if (msection < mSection)
                                {
                                    mSection = msection;
                                }
                            }

                        }

                    }

                }
                // The check runs only when some pending section was found. Every formula that has
                // a section numbered mSection must have it in MiddleDischarge or
                // MoreSectionDischargeWait, and a formula without that section does not veto. If
                // nothing is pending, mSection stays 0 and isNotify stays true.
                if (isFirst == false)
                {
                    foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (sft.listSectionFormulas != null)
                        {
                            SectionFormula sfm = sft.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (sfm != null)
                            {
                                //判断胶磅是否具备配一次配六配七出料
                                if (sfm.meteringState != MeteringState.MiddleDischarge && sfm.meteringState != MeteringState.MoreSectionDischargeWait)
                                {
                                    isNotify = false;
                                }
                            }

                        }

                    }
                }
                // Step is assigned before any further decision, and again in the catch, so the out
                // value is always set, including when the result is false.
                Step = mSection;
                if (isNotify)
                {
                    // The A metering signal is switched off only when none of the host, deputy or
                    // liquid scales is suctioning.
                    if (RealTimeValue.HostRealTimeValue.isSuction == false && RealTimeValue.DeputyRealTimeValue.isSuction == false && RealTimeValue.LiquidRealTimeValue.isSuction == false)//如果没有吸送满足条件
                    {
                        AMeteringOFF();
                    }
                    // The earlier true is only a precondition; ProcessConfirmation at "IN1" for
                    // the chosen section sets the final result.
                    isNotify = ProcessConfirmation(mSection, "IN1");
                    if (isNotify)
                    {
                        // The discharge-ready signal is raised only when FeedingSelectQueue is
                        // empty. While entries are queued, the method still returns true but
                        // raises nothing.
                        if (FeedingSelectQueue.Count > 0)
                        {
                        }
                        else
                        {
                            DischargeReadyON(); //开始备料完成
                        }
                    }
                }
                return isNotify;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                Step = mSection;
                return false;
            }

        }
        #endregion

        /// <summary>
        /// 执行线体排料判断
        /// </summary>
        private void RunningProduction()
        {
            try
            {
                // Checks whether any order on the line at the head of CallSelectQueue still has
                // batches left (CurrentBatch < FinishBatch).
                bool isBatch = false;
                foreach (WorkOrder wo in listWorkOrders.Where(ln => ln.LineNo == CallSelectQueue[0].LineNo))
                {
                    if (wo.CurrentBatch < wo.FinishBatch)
                    {
                        isBatch = true;
                    }
                }
                // A new discharge starts only when batches remain and no metering cycle is flagged
                // as running. The flag set at the end of this method blocks the next call until it
                // is cleared.
                if (isBatch && RealTimeValue.currentMeteringNotify.MeteringState == false)
                {
                    if (CallSelectQueue.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {

                            // Everything below runs only when the batch count for the head line
                            // has been written back, so the work order state and the scale flags
                            // never move ahead of the stored batch.
                            bool isUpdateCB = UpdateCurrentBatchFormula(CallSelectQueue[0].LineNo);
                            if (isUpdateCB)//回写batch数成功 做排料确认
                            {
                                #region 胶磅
                                try
                                {
                                    //更新胶磅属性

                                    if (strLineNo.Length > 1)
                                    {
                                        // With two configured lines, the call signal of the line
                                        // being served is switched off: A when the head line
                                        // equals strLineNo[0], B otherwise. With a single line, no
                                        // call signal is touched.
                                        if (CallSelectQueue[0].LineNo == strLineNo[0])
                                        {
                                            ACallOFF();
                                        }
                                        else
                                        {
                                            BCallOFF();
                                        }
                                    }




                                    //更新工单状态进行中
                                    if (CurrentWorkOrder.StartBatch == CurrentWorkOrder.CurrentBatch)//必须是本次工单起始排料
                                    {
                                        // The state changes to Producting only on the order's
                                        // first batch, when CurrentBatch still equals StartBatch.
                                        // The right-hand schedule is then refreshed if a handler
                                        // is attached.
                                        var result = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel()
                                        {
                                            OrderState = (int)AutoScale.Model.CWS.EnumConstant.WorkOrderState.Producting,
                                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                        });
                                        if (RefreshSchedule != null)
                                        {
                                            RefreshSchedule();  //更新生产排期右侧工单界面
                                        }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Failures in the call-off or state update are logged under
                                    // Publish and do not stop the scale flags below from being
                                    // set.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Publish);
                                }


                                bool isOkScale = false;
                                //更新自动秤属性排料中
                                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                {
                                    // FormulaType "1", "2" and "3" flag the host, deputy and
                                    // liquid scales as metering. Other values are ignored and
                                    // leave isOkScale unchanged.
                                    switch (sft.FormulaType)
                                    {
                                        case "1"://自动秤
                                            isOkScale = true;
                                            HostScale.MeteringFlag("1");
                                            break; case "2"://自动秤
                                            isOkScale = true;
                                            DeputyScale.MeteringFlag("1");
                                            break; case "3"://自动秤
                                            isOkScale = true;
                                            LiquidScale.MeteringFlag("1");
                                            break;
                                    }
                                }
                                // Metering ON and the running flag are set only when at least one
                                // scale was flagged; the A/B choice follows the same rule as the
                                // call-off above.
                                if (isOkScale)//如果包含自动秤且进行排料确认
                                {
                                    if (strLineNo.Length > 1)
                                    {
                                        if (CallSelectQueue[0].LineNo == strLineNo[0])
                                        {
                                            AMeteringON();
                                        }
                                        else
                                        {
                                            BMeteringON();
                                        }
                                    }
                                    RealTimeValue.currentMeteringNotify.MeteringState = true;
                                }
                                #endregion
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }



        /// <summary>
        /// 胶磅中间桶排料完成，判断是否可以进行下一个料卸料备料等待自动包装
        /// </summary>
        private void RubberDischargeCompleteNextDischarge()
        {
            // This uses the same lowest-pending-section check as ISWaitFeeding, but it runs on a
            // worker thread, so the caller is not blocked and no result or step is returned.
            using (BackgroundWorker backgroundWorker = new BackgroundWorker())
            {
                backgroundWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                {
                    // Starts true, so only a formula whose lowest-pending section is not in
                    // MiddleDischarge or MoreSectionDischargeWait can make the check fail.
                    bool isNotify = true;
                    try
                    {

                        bool isFirst = true;
                        int mSection = 0;
                        // Example: host pending {2,3} and liquid pending {2} give mSection 2, and
                        // both formulas' section 2 must then be ready.
                        foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                        {
                            if (sft.listSectionFormulas != null)
                            {
                                if (isFirst)
                                {
                                    if (sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                                    {
                                        mSection = sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                        isFirst = false;
                                    }

                                }
                                else
                                {
                                    if (sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                                    {
                                        int msection = sft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                        if (msection < mSection)
                                        {
                                            mSection = msection;
                                        }
                                    }

                                }

                            }

                        }
                        if (isFirst == false)
                        {
                            foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                            {
                                if (sft.listSectionFormulas != null)
                                {

                                    SectionFormula sfm = sft.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                                    if (sfm != null)
                                    {
                                        //判断胶磅是否具备配一次配六配七出料
                                        if (sfm.meteringState != MeteringState.MiddleDischarge && sfm.meteringState != MeteringState.MoreSectionDischargeWait)
                                        {
                                            isNotify = false;
                                        }
                                    }
                                }
                            }
                        }
                        if (isNotify)
                        {
                            // As in ISWaitFeeding, A metering is switched off only when all three
                            // scales report no suction.
                            if (RealTimeValue.HostRealTimeValue.isSuction == false && RealTimeValue.DeputyRealTimeValue.isSuction == false && RealTimeValue.LiquidRealTimeValue.isSuction == false)//如果没有吸送满足条件
                            {
                                AMeteringOFF();
                            }
                            // ProcessConfirmation at "IN1" makes the final decision, and
                            // DischargeReadyON runs only if it succeeds and FeedingSelectQueue is
                            // empty.
                            isNotify = ProcessConfirmation(mSection, "IN1");
                            if (isNotify)
                            {
                                if (FeedingSelectQueue.Count > 0)
                                {
                                }
                                else
                                {
                                    DischargeReadyON(); //开始备料完成
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                    }
                };
                // The completion log is written whether or not discharge-ready was raised, and
                // also after an exception has been logged.
                backgroundWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶磅中间桶排料完成,开始执行判断下一个料是否是主料，显示备妥，判断结束");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.System);
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
        }



        #region 工艺配方相应等待流程
        #region 叫料讯号A
        // Bumped by every ACallON so that an older ACallOFF retry chain stops rewriting 0.
        private int aCallSequence;

        /// <summary>
        /// 叫料讯号A PLC 交握 ON
        /// </summary>
        private void ACallON()
        {
            try
            {
                // The increment comes before the write, so any ACallOFF retry that captured the
                // earlier sequence value stops instead of writing 0 over this ON.
                System.Threading.Interlocked.Increment(ref aCallSequence);
                isACallON = false;
                var CallingDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingA").FirstOrDefault();
                ((DeviceService.FatekProtocolYH)FpACallON).WriteSeriesData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, CommandCode.频率5, CallingDevice.IO_Address, new string[] { "1" });
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)//等待5秒=5000毫秒
                    {
                        if (isACallON)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isACallON == false)
                {

                    // Without confirmation within about 5 s, the ON write is retried on a worker
                    // thread until a completion arrives; there is no limit on the number of
                    // retries.
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            ACallON();
                        };
                        backgroundWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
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
        /// Sets the flag that ends the polling wait in ACallON, whatever the written point values
        /// are.
        /// </summary>
        private void FpACallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isACallON = true;
        }
        #endregion
        #region 叫料讯号A
        /// <summary>
        /// 叫料讯号A PLC 交握 OFF
        /// </summary>
        private void ACallOFF()
        {
            try
            {
                // Captures the sequence at the time of this OFF request so that a later retry can
                // tell whether an ACallON has happened since.
                int aCallSeq = aCallSequence;
                isACallOFF = false;
                var CallingDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "CallingA").FirstOrDefault();
                ((DeviceService.FatekProtocolYH)FpACallOFF).WriteSeriesData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, CommandCode.频率5, CallingDevice.IO_Address, new string[] { "0" });
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)//等待5秒=5000毫秒
                    {
                        if (isACallOFF)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isACallOFF == false)
                {

                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            // The retry goes ahead only if no ACallON happened in between.
                            // Example: this call captured 4, ACallON then bumped the sequence to
                            // 5, so the retry sees 4 != 5 and skips, and the new ON signal is
                            // kept.
                            if (aCallSeq == aCallSequence)
                            {
                                ACallOFF();
                            }
                        };
                        backgroundWorker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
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
        /// Sets the flag that ends the polling wait in ACallOFF and stops further retries.
        /// </summary>
        private void FpACallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isACallOFF = true;
        }
        #endregion
        #endregion
        #endregion
    }
}
