/*
 * Runs a batch-weighing cycle across up to three scales (formula types "1" host, "2" deputy, "3"
 * liquid) by reacting to PLC and scale events. When the PLC starts, it loads the current batch
 * formula for the first queued work order and writes a metering flag to each auto-discharge scale
 * that still has sections waiting for download. A line call or a scale's metering-complete event
 * runs a gate that finds the lowest unfinished section number across all auto-discharge formulas.
 * Discharge starts only when every formula's section with that number is in the Discharge state,
 * and each scale is then started on its own background worker. Discharge-complete and
 * middle-bucket-complete events are routed by scale type: they mark the discharging section done,
 * save weighing records and re-arm metering, then check whether the step, the batch and finally
 * the work order are finished. CurrentWorkOrder's section states, AutoScaleStep and
 * FeedingSelectQueue carry the state between these calls.
 */
using System;
using System.Data;
using System.Windows;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using System.Windows.Controls;
using Common;
using AutoScale.Model;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoScale.Model.AWS;
using CustomControl;
using System.Windows.Forms;
using AutoScale.BLL;
using MQTTnet;
using ICMQTT;
using LogType = Common.Log.LogType;



namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// 双磅单系统
    /// </summary>
    public class MasterSingleMulti : MasterSingle
    {
        /// <summary>
        /// Log lines shared by several handlers; each handler assigns a new list before adding
        /// lines, so no earlier content is written twice.
        /// </summary>
        private ArrayList arrLog;

        static MasterSingleMulti()
        {
            // Points the control's default style lookup at CustomTemplate's style instead of one
            // keyed by this class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterSingleMulti), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// PLC启动画面 
        /// </summary>
        protected override void ON_PLCRunning()
        {
            // Only the first entry of listWorkOrders drives production; with no queued order the
            // system-ready signal is simply dropped.
            if (listWorkOrders.Count > 0)
            {
                // Loads the current batch's formula into CurrentWorkOrder for that order's line;
                // false means nothing can be metered, so the idle branch below runs.
                bool result = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                if (result)
                {
                    try
                    {
                        // Marks the order as in progress (state 2); a database failure is only
                        // logged, so metering still starts.
                        ON_UpdateWorkOrderState(new WorkOrderModel() { OrderState = 2, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                    }
                    catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.DataBase); }

                    //开始执行配方
                    BatchStartMetering();
                    // RUNNING is set only after the metering flags have been written by
                    // BatchStartMetering.
                    MState = RunningState.RUNNING;
                }
                else
                {
                    // Loading failed, so the machine drops back to IDLE and clears the ready
                    // signal.
                    MState = RunningState.IDLE;
                    ON_SystemReadyOFF();
                }
            }
            else
            {
                // No work order is queued, so the ready signal is cleared without touching MState.
                ON_SystemReadyOFF();
            }
        }

        /// <summary>
        /// 主磅生产 
        /// </summary>
        protected override void ON_CallA()
        {
            try
            {
                // Only the first entry of strLineNo is used as the calling line.
                if (strLineNo.Length > 0)
                {
                    //判定下是否是同一个产线的呼叫排料讯号
                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                    {
                        //判断下 该产线配方是能以开始排料
                        bool result = MeteringCompleteDischargeJudge(out int Step);

                        if (result)  //决定排料的段数
                        {
                            // Registering the line here stops repeated calls from the same line
                            // from starting discharge twice. The queue is cleared only in
                            // ScaleDischargeCompleteJudge, once the whole step has finished.
                            FeedingSelectQueue.Add(new CallSelect() { LineNo = strLineNo[0] });

                            // MiddleStartDischarge runs the same gate again and, since the queue
                            // is now non-empty, starts discharging the step.
                            MiddleStartDischarge();
                        }
                    }
                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 磅告知配方计量完成 
        /// </summary>
        protected override void ON_ScaleMeteringComplete(string ScaleType)
        {
            //判定下 是否有排料讯号
            MiddleStartDischarge();
        }

        /// <summary>
        /// 判定下 是否计量完成了
        /// </summary>
        private bool MeteringCompleteDischargeJudge(out int Step)
        {
            // Defaults: if no auto-discharge section is unfinished, the gate returns true with
            // Step 0.
            bool result = true;
            int mSection = 0;
            try
            {
                // Stays true until some formula supplies an unfinished section. The first such
                // formula seeds mSection, and later ones can only lower it.
                bool isFristCheck = true;
                // Only formulas set to AutoDischarge take part; formulas with a null section list
                // are skipped in both passes.
                foreach (ScaleFormulaType itemft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (itemft.listSectionFormulas != null)
                    {
                        if (isFristCheck)
                        {
                            //首次判断，找出未完成最小计量段数
                            if (itemft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.DischargeComplete).Count() > 0)
                            {
                                // Lowest section number among this formula's sections that are not
                                // yet DischargeComplete.
                                mSection = itemft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.DischargeComplete).Min(s => s.Section);
                                isFristCheck = false;
                            }
                        }
                        else
                        {
                            if (itemft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.DischargeComplete).Count() > 0)
                            {
                                int result1 = itemft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.DischargeComplete).Min(s => s.Section);
                                // Keeps the global minimum. Example: host unfinished sections
                                // {2,3} and deputy {1,3} give mSection 1.
                                if (result1 < mSection)
                                {
                                    mSection = result1;
                                }
                            }
                        }
                    }
                }
                //最小为准

                if (!isFristCheck)  //同时判定 最小段数是否存在完成的，有该标志则可以执行
                {
                    // Second pass: every formula that has a section numbered mSection must have
                    // that section in the Discharge state. A formula with no section of that
                    // number does not block.
                    foreach (ScaleFormulaType itemft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (itemft.listSectionFormulas != null)
                        {
                            SectionFormula itemSf = itemft.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();

                            if (itemSf != null)
                            {
                                // Example: with mSection 2, host section 2 in Discharge but deputy
                                // section 2 still DownloadFormula gives false, so nothing
                                // discharges until the deputy reports metering complete.
                                if (itemSf.meteringState != MeteringState.Discharge)
                                {
                                    result = false; break;
                                }
                            }
                        }
                    }
                }

                // Step always reports the minimum found, even when result is false; callers act on
                // it only when result is true.
                Step = mSection;
                return result;
            }
            catch (Exception e)
            {
                // Any exception counts as not ready, so a failed check never starts a discharge.
                Log.GetIns().WriteErrorLog(e, LogType.Main);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 开始排料
        /// </summary>
        private void MiddleStartDischarge()
        {
            try
            {
                int Step = 0;
                // Shared entry for line calls and metering-complete events, so discharge begins as
                // soon as both the call and the metering are present, in either order.
                bool result = MeteringCompleteDischargeJudge(out Step);
                if (result)
                {
                    // AutoScaleStep is recorded here and later compared with each section's
                    // DischargeIndex in ScaleDischargeCompleteJudge to decide when the step is
                    // finished.
                    AutoScaleStep = Step;

                    // A pending line call in FeedingSelectQueue is required before any scale
                    // actually discharges.
                    if (FeedingSelectQueue.Count > 0)
                    {
                        MainSacleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        // Metering is ready but no line has called, so readiness is logged and
                        // announced instead.
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");

                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);

                        //告知产线内无批次信息  
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            // The ready light is switched on only if it is off, so repeated
                            // metering events do not resend it.
                            ON_ADischargeReadyON();
                        }
                    }

                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 主磅排料
        /// </summary>
        /// <param name="Step"></param>
        private void MainSacleDischarge(int Step)
        {
            try
            {
                // Each auto-discharge scale is handled on its own; a scale with no section
                // numbered Step is skipped without error.
                foreach (ScaleFormulaType itemsft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (itemsft.listSectionFormulas != null)
                    {
                        // Section whose number equals the step chosen by the gate; its Interval
                        // sets the start delay for this scale.
                        SectionFormula itemSf = itemsft.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();

                        if (itemSf != null)
                        {
                            // FormulaType picks the scale object: "1" HostScale, "2" DeputyScale,
                            // "3" LiquidScale; any other value starts nothing.
                            switch (itemsft.FormulaType)
                            {
                                case "1":
                                    {
                                        // The work runs on a background thread so the delay below
                                        // does not block the caller or the other scales in the
                                        // loop.
                                        using (BackgroundWorker b = new BackgroundWorker())
                                        {
                                            b.DoWork += (object send, DoWorkEventArgs args) =>
                                            {
                                                #region 排料动作
                                                // Interval is in seconds. Example: Interval 3 waits
                                                // 3000 ms before the discharge flag is written.
                                                Thread.Sleep(itemSf.Interval * 1000);

                                                // A list local to the worker, not the shared arrLog
                                                // field, collects this thread's log lines.
                                                var arrLog = new ArrayList();

                                                //写入中间桶排料旗标
                                                if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                {
                                                    arrLog.Add("主磅排料启动,开始写入排料旗标");

                                                    // The host discharge flag is written only while the
                                                    // host's realtime value does not already show a
                                                    // middle discharge.
                                                    HostScale.DischargeFlag("0");
                                                }

                                                // SystemSetting.ScaleType holds one character per
                                                // scale by position: 0 host, 1 deputy, 2 liquid. "L"
                                                // (any case) marks a scale whose middle bucket must
                                                // also be started.
                                                if (SystemSetting.ScaleType.Count() > 0)
                                                {
                                                    if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog.Add("单段排料，液体中间桶启动");
                                                        HostScale.MiddleDischargeStartRun();
                                                    }
                                                }

                                                #endregion
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);

                                                // Result is set but not read; the completed handler
                                                // below only checks Error.
                                                args.Result = 0;
                                            };
                                            b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                            {
                                                // An exception thrown in DoWork arrives here as
                                                // Error and is logged; it does not reach the outer
                                                // catch.
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.Main);
                                                }
                                                b.Dispose();
                                            };
                                            b.RunWorkerAsync();
                                        }
                                        break;
                                    }
                                case "2":
                                    {
                                        using (BackgroundWorker b = new BackgroundWorker())
                                        {
                                            b.DoWork += (object send, DoWorkEventArgs args) =>
                                            {
                                                #region 排料动作
                                                // The same per-section delay applies before the
                                                // deputy scale is flagged.
                                                Thread.Sleep(itemSf.Interval * 1000);

                                                var arrLog = new ArrayList();

                                                arrLog.Add("副磅排料启动,开始写入排料旗标");

                                                // The deputy's discharge flag is written without any
                                                // middle-discharge check.
                                                DeputyScale.DischargeFlag("0");

                                                // Index 1 of the scale-type setting belongs to the
                                                // deputy scale; a shorter setting skips the
                                                // middle-bucket start.
                                                if (SystemSetting.ScaleType.Count() > 1)
                                                {
                                                    if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog.Add("单段排料，液体中间桶启动");
                                                        DeputyScale.MiddleDischargeStartRun();
                                                    }
                                                }

                                                #endregion
                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme, itemsft.FormulaType);
                                                args.Result = 0;
                                            };
                                            b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.Main);
                                                }
                                                b.Dispose();
                                            };
                                            b.RunWorkerAsync();
                                        }
                                        break;
                                    }
                                case "3":
                                    {
                                        using (BackgroundWorker b = new BackgroundWorker())
                                        {
                                            b.DoWork += (object send, DoWorkEventArgs args) =>
                                            {
                                                Thread.Sleep(itemSf.Interval * 1000);

                                                var arrLog = new ArrayList();

                                                //写入中间桶排料旗标
                                                if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                {
                                                    arrLog.Add("液磅排料启动,开始写入排料旗标");

                                                    // The liquid flag is written only while the liquid
                                                    // realtime value does not already show a middle
                                                    // discharge.
                                                    LiquidScale.DischargeFlag("0");
                                                }

                                                // Index 2 belongs to the liquid scale; the middle
                                                // bucket starts only if that character is "L".
                                                if (SystemSetting.ScaleType.Count() > 2)
                                                {
                                                    if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                    {
                                                        arrLog.Add("单段排料，液体中间桶启动");
                                                        LiquidScale.MiddleDischargeStartRun();
                                                    }
                                                }

                                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme, itemsft.FormulaType);

                                                args.Result = 0;
                                            };
                                            b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.Main);
                                                }
                                                b.Dispose();
                                            };
                                            b.RunWorkerAsync();
                                        }
                                        break;
                                    }
                                // Unknown formula types start no worker and do not stop the loop.
                                default:
                                    break;
                            }

                        }
                    }
                }

                // The discharge light is set right after the workers are queued, without waiting
                // for their delays to finish.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    ON_ADischargeON();
                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 磅告知排料完成
        /// </summary>
        protected override void ON_ScaleDischargeComplete(string ScaleType)
        {
            // A direct discharge-complete event is passed as the non-middle-bucket case;
            // ScaleTypeJudge ignores it for scales configured "L".
            ScaleTypeJudge(false, ScaleType);
        }

        /// <summary>
        /// 磅反馈中间桶排料完成
        /// </summary>
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            // Behaviour is unchanged from MasterSingle.
            base.ON_ScaleMiddleCheckComplete(ScaleType);
        }

        /// <summary>
        /// 磅告知中间桶排料完成
        /// </summary>
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                // Logged before routing, so the event is recorded even when ScaleTypeJudge decides
                // it does not count for this scale.
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme, ScaleType);

                // For "L" scales this middle-bucket event, not the scale's own discharge event, is
                // what completes the section.
                ScaleTypeJudge(true, ScaleType);
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 对应磅排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeComplete(string ScaleType)
        {

            // 设置当前段数计量状态为完成，并保存称重记录

            try
            {
                arrLog = new ArrayList();
                // The formula whose FormulaType equals the reporting scale's type; if none exists,
                // only the completion judge below still runs.
                ScaleFormulaType itemft = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (itemft != null)
                {
                    // The first section in the Discharge state is treated as the one that just
                    // finished. If none is in that state, no record is saved but the step check
                    // still runs.
                    SectionFormula itemSf = itemft.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).FirstOrDefault();

                    if (itemSf != null)
                    {
                        arrLog.Add("单段排料完成");

                        // The state is set before the records are built, so the later checks
                        // already see this section as finished.
                        itemSf.meteringState = MeteringState.DischargeComplete;
                        List<WeighingRecordModel> listWR = new List<WeighingRecordModel>();

                        foreach (FormulaDetail itemfd in itemSf.listFormulaDetails)
                        {
                            // Only materials with a positive actual weight produce a record; zero
                            // or negative values are left out.
                            if (itemfd.ActualValue > 0)
                            {
                                WeighingRecordModel itemWR = new WeighingRecordModel();
                                itemWR.WorkOrderNo = itemfd.WorkOrderNo;
                                itemWR.WeighingValue = itemfd.ActualValue;
                                // AreaNo is stored one higher than in the formula detail. Example:
                                // detail area 0 is saved as 1.
                                itemWR.AreaNo = itemfd.AreaNo + 1;
                                itemWR.Batch = CurrentWorkOrder.CurrentBatch;
                                itemWR.BucketNo = itemfd.BarrelNo;
                                itemWR.ChannelNo = itemfd.ConduitNoSort;
                                itemWR.MaterialNo = itemfd.MaterialNo;
                                itemWR.ScaleNo = ScaleType;
                                // StepNo stores the section number, while Batch comes from the
                                // work order's current batch.
                                itemWR.StepNo = itemSf.Section;

                                listWR.Add(itemWR);
                            }
                        }

                        // 添加记录
                        this.AddWeighingRecord(listWR);
                    }
                }
                // Written on every call, even when no section was in the Discharge state.
                arrLog.Add("排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme, ScaleType);

                //下一段计量
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 对应磅排料完成判定
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeCompleteJudge(string ScaleType)
        {
            // The reporting scale is re-armed first, so its next section can start metering while
            // the other scales are still discharging.
            try
            {
                // 每段排料完成时，马上写下计量旗标
                ScaleDischargeCompleteNextMetering(ScaleType);

                //判定前确认下 所有磅的当前排料段数计量是否全部完成了
                bool result = true;

                foreach (ScaleFormulaType itemft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // The step stays open while any auto-discharge section whose DischargeIndex
                    // equals AutoScaleStep is not yet DischargeComplete.
                    if (itemft.listSectionFormulas.Where(sms => sms.DischargeIndex == AutoScaleStep && sms.meteringState != MeteringState.DischargeComplete).Count() > 0)
                    {
                        result = false; ; break;
                    }
                }

                // The step is closed: lights are switched off only if on, the line calls are
                // cleared and the HMI is told the discharge is complete.
                if (result)
                {
                    if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                    {
                        ON_ADischargeOFF();
                    }

                    if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                    {
                        ON_ADischargeReadyOFF();
                    }

                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);


                    // Clearing the queue means the next step needs a fresh line call before it can
                    // discharge.
                    FeedingSelectQueue.Clear();

                    //HMI放料完成
                    ON_DischargeCompleteRun();

                }

                // The step result is passed on, so a batch can finish only in the same call in
                // which a step finishes.
                ALLScaleDischargeComplete(result);
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 告知对应磅排下一段
        /// </summary>
        private void ScaleDischargeCompleteNextMetering(string ScaleType)
        {
            try
            {
                // Same lookup by scale type as ScaleDischargeComplete.
                ScaleFormulaType itemft = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (itemft != null)
                {
                    // The metering flag is written only while this scale still has sections
                    // waiting in DownloadFormula; a scale that has finished its sections gets no
                    // flag.
                    if (itemft.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        //通知下一段的动作
                        switch (ScaleType)
                        {
                            // Each scale type writes "1" to its own scale; unknown types write
                            // nothing.
                            case "1":
                                HostScale.MeteringFlag("1");
                                break;
                            case "2":
                                DeputyScale.MeteringFlag("1");
                                break;
                            case "3":
                                LiquidScale.MeteringFlag("1");
                                break;
                        }
                    }
                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 所有磅排料完成通知 批次完成
        /// </summary>
        private void ALLScaleDischargeComplete(bool isBatchComplete)
        {
            try
            {
                // Sum of ActualValue over every section of every auto-discharge formula. It is
                // used only when the batch is complete, so the early break never leaves a partial
                // sum in use.
                decimal batchWeight = 0;

                //判断自动排料的配方是否全部完成了
                foreach (ScaleFormulaType itemft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // Any unfinished section in any auto-discharge formula overrides a true step
                    // result and keeps the batch open.
                    if (itemft.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.DischargeComplete).Count() > 0)
                    {
                        isBatchComplete = false;
                        break;
                    }

                    foreach (SectionFormula itemsf in itemft.listSectionFormulas)
                    {
                        // Every detail is included, also zero values, unlike the weighing records,
                        // which skip non-positive weights.
                        batchWeight += itemsf.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                //判断批次是否配料结束          
                if (isBatchComplete)
                {
                    //完成批次
                    WorkOrderCompletionModel itemWorkOrderCompletionModel = new WorkOrderCompletionModel();
                    // One completion row per batch holds the order number, the batch number and
                    // the summed weight.
                    itemWorkOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    itemWorkOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    itemWorkOrderCompletionModel.BatchWeight = batchWeight;
                    AddWorkOrderCompletion(itemWorkOrderCompletionModel);

                    //更新工单状态
                    if (listWorkOrders.Count > 0)
                    {
                        // Stores the finished batch number in the database; a failure is logged
                        // and the in-memory update below still runs.
                        try
                        {
                            //更新工单完成批次
                            bool afb = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.DataBase); }

                        // Keeps the queued order in sync with the batch just finished.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    //判肯是否已经完成该工单
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                    {
                        // Reached when CurrentBatch is not below FinishBatch. Example: FinishBatch
                        // 5 with CurrentBatch 5 closes the order, while CurrentBatch 3 goes on to
                        // load batch 4's formula.
                        try
                        {
                            //更新工单完成
                            //1.未完成；2.进行中；3.已完成
                            bool au = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel() { OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete == true ? 3 : 1, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception) { }
                        // Closing the order ends with SystemResetOFF; any exception from the state
                        // update above is swallowed first.
                        SystemResetOFF();

                    }
                    else
                    {
                        // The next batch is loaded for the same line and metering starts at once;
                        // if loading fails, nothing further is started here.
                        if (listWorkOrders.Count > 0)
                        {
                            //开始下个批次的动作
                            bool result = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (result)
                            {
                                //开始执行配方
                                BatchStartMetering();
                            }
                        }
                    }
                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }
        }

        /// <summary>
        /// 批次开始计量动作
        /// </summary>
        private void BatchStartMetering()
        {
            // Stays false unless at least one scale is told to meter; then the ready signal is
            // dropped below.
            bool isBatchCheckStart = false;

            foreach (ScaleFormulaType itemft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
            {
                if (itemft.listSectionFormulas != null)
                {
                    // Only scales with sections still in DownloadFormula are flagged, so a scale
                    // with no work in this batch stays idle.
                    if (itemft.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        switch (itemft.FormulaType)
                        {
                            case "1":
                                {
                                    isBatchCheckStart = true;

                                    HostScale.MeteringFlag("1");

                                    arrLog = new ArrayList();
                                    arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);
                                    break;
                                }
                            case "2":
                                {
                                    isBatchCheckStart = true;

                                    DeputyScale.MeteringFlag("1");
                                    arrLog = new ArrayList();
                                    arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);
                                    break;
                                }
                            case "3":
                                {
                                    isBatchCheckStart = true;

                                    LiquidScale.MeteringFlag("1");
                                    arrLog = new ArrayList();
                                    arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme);
                                    break;
                                }
                        }
                    }
                }
            }

            // No auto-discharge scale had sections to meter, so the system-ready signal is
            // cleared.
            if (!isBatchCheckStart)
            {
                ON_SystemReadyOFF();
            }
        }

        /// <summary>
        /// Decides whether a completion event really finishes a scale's section. Scales configured
        /// "L" finish on the middle-bucket event, and all other scales on their direct discharge
        /// event; the other event is ignored.
        /// </summary>
        private void ScaleTypeJudge(bool isMiddleBuctet, string ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case "1":  //主磅 
                        {
                            // If the setting has no entry for this scale, both kinds of event are
                            // ignored and the section is never completed here.
                            if (SystemSetting.ScaleType.Count() > 0)
                            {
                                // Example: ScaleType "LS" makes the host wait for its middle
                                // bucket, while the deputy completes on its direct discharge
                                // event.
                                if (SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                {
                                    if (isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                                else
                                {
                                    // Non-liquid host: only the direct discharge-complete event
                                    // counts.
                                    if (!isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                            }

                            break;
                        }
                    case "2":  //副磅
                        {
                            // The deputy needs at least two characters in the setting.
                            if (SystemSetting.ScaleType.Count() > 1)
                            {
                                if (SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                {
                                    if (isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                                else
                                {
                                    if (!isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                            }

                            break;
                        }
                    case "3":  //液磅
                        {
                            // The liquid scale needs a third character in the setting before any
                            // of its completions count.
                            if (SystemSetting.ScaleType.Count() > 2)
                            {
                                if (SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                {
                                    if (isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                                else
                                {
                                    if (!isMiddleBuctet)
                                    {
                                        ScaleDischargeComplete(ScaleType);
                                    }
                                }
                            }
                            break;
                        }
                    // Unknown scale types complete nothing.
                    default:
                        break;
                }
            }
            catch (Exception e) { Log.GetIns().WriteErrorLog(e, LogType.Main); }

        }

    }
}
