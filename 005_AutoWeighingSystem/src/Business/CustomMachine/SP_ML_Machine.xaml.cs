/*
 * Drives one machine type through batch weighing and discharge, in response to PLC and handshake
 * events from the CustomTemplate base. A batch starts by loading the first queued work order's
 * formula and writing metering flags to the main, deputy and liquid scales. Feed calls and
 * metering-complete events then pass through DischargeJudge, which picks the lowest unfinished
 * section shared by all auto-discharge scale formulas; once every scale in that section is in
 * Discharge state, delayed discharge flags are written. Discharge-complete events mark sections
 * finished, store weighing records and start the next section's metering. When all sections
 * finish, a completion record is written and the next batch or the end of the order follows.
 */
namespace AutoWeighingSystem.Business.CustomMachine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using AutoScale.BLL;
    using AutoScale.Model.AWS;
    using AutoWeighingSystem.Business.Common;
    using AutoWeighingSystem.Business.CustomModel;
    using AutoWeighingSystem.Business.PropertyUI;
    using global::Common;
    using CustomControl;

    /// <summary>
    /// Overrides the base event hooks; the runLog field is a shared scratch list that is replaced
    /// with a new ArrayList before each process-log write, so no entries carry over between
    /// messages.
    /// </summary>
    public class SP_ML_Machine : CustomTemplate
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList runLog;
        /// <summary>
        /// Points the default style key at CustomTemplate, so this control uses the base template's
        /// style rather than looking for one keyed to its own type.
        /// </summary>
        static SP_ML_Machine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_Machine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// Starts a batch when the PLC reports running: only the first entry of listWorkOrders is
        /// used, and the machine goes to RUNNING only if that order's formula loads and
        /// BatchStartMetering is called.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                base.OnPLCRunning();

                // With no queued work order there is nothing to meter, so the PC ready signal is
                // dropped.
                if (listWorkOrders.Count > 0)
                {
                    bool isPassed = false;

                    // UpdateCurrentBatchFormula reports whether the formula for this line could be
                    // prepared; on false the machine stays IDLE and ready is turned off.
                    bool isPrsPass = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                    if (isPrsPass)
                    {
                        isPassed = true;
                        BatchStartMetering();
                    }
                    if (isPassed)
                    {

                        try
                        {
                            // The state change, the RUN order update, the mixer process start and
                            // the LED update share one try, so a failure in one stops the later
                            // ones and is logged as Error rather than Flow.
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = Convert.ToInt32((int)OrderState.RUN), WorkOrderNo = listWorkOrders[0].WorkOrderNo });

                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    }
                    else
                    {
                        MState = RunningState.IDLE;
                        OnSystemReadyOFF();
                    }
                }
                else
                {
                    OnSystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Handles a feed call on the main scale; the call is queued by line number in
        /// FeedingSelectQueue, and discharge starts only when DischargeJudge allows it.
        /// </summary>
        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
                // A call that arrives while the main-scale discharge light is already on is logged
                // and ignored, so the queue cannot gain a second entry during a discharge.
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    runLog = new ArrayList();
                    runLog.Add("启动主磅叫料讯号时，主磅正在排料中");

                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process);
                    return;
                }

                // In local mode the line is queued only when the current mixer process is type 2
                // or 3 and DischargeJudge already passes; otherwise the call is dropped and
                // nothing is remembered.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (strLineNo.Length >0)
                    {
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3)
                        {
                            // The LineNo check keeps the queue free of duplicates, so repeated
                            // calls from the same line add at most one entry.
                            if (!this.FeedingSelectQueue.Select(ln => ln.LineNo).Contains((string)strLineNo[0]))
                            {
                                int iStep = 0;
                                // iStep is only needed for the out parameter;
                                // MeteringCompleteDischargeJudge runs DischargeJudge again and
                                // stores its own step.
                                if (DischargeJudge(out iStep))
                                {
                                    this.FeedingSelectQueue.Add(new CallSelectModel { LineNo = this.strLineNo[0]});

                                    MeteringCompleteDischargeJudge();
                                }
                            }
                        }


                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // In remote mode the line is queued whenever the system is in Run, regardless
                    // of process type, so a call received early can be used later by
                    // OnMixerProcessRunComplete or OnScaleMeteringComplete.
                    if (strLineNo.Length > 0)
                    {
                        if (SystemClass.RealTimeValue.RunState == SRunEnum.Run)
                        {
                            if (!this.FeedingSelectQueue.Select(ln => ln.LineNo).Contains((string)strLineNo[0]))
                            {
                                this.FeedingSelectQueue.Add(new CallSelectModel { LineNo = this.strLineNo[0]});
                            }

                            // Discharge is attempted at once only during a type 2 or 3 process; in
                            // other types the queued entry waits.
                            if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3)
                            {
                                MeteringCompleteDischargeJudge();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        protected override void OnCallB()
        {
            base.OnCallB();
        }

        /// <summary>
        /// SP_ML機台 單段配方,主磅計量完成,副磅直接投料
        /// </summary>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            // Any scale's metering-complete event leads to a discharge check, because the section
            // may now be fully metered across all scales.
            try
            {
                base.OnScaleMeteringComplete(ScaleType);

                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Combines the section check with the feed queue: when DischargeJudge passes, the step is
        /// saved in AutoScaleStep, which ScaleDischargeCompleteJudge later uses to tell when that
        /// section is finished.
        /// </summary>
        protected virtual void MeteringCompleteDischargeJudge()
        {
            try
            {
                int Step = 0;
                if (DischargeJudge(out Step))
                {
                    AutoScaleStep = Step;
                    // A discharge needs both a ready section and a queued feed call; with an empty
                    // queue the ready light is raised, and a later call triggers the discharge
                    // through OnCallA.
                    if (this.FeedingSelectQueue.Count > 0)
                    {
                        MainSacleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        runLog = new ArrayList();
                        runLog.Add("没有排料讯号");

                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process);
                        // The light is only switched on when off, so repeated checks do not resend
                        // the ON signal.
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Schedules the discharge of section Step on each auto-discharge scale formula that has
        /// that section, choosing the main, deputy or liquid scale by FormulaType "1", "2" or "3".
        /// </summary>
        protected virtual void MainSacleDischarge(int Step)
        {
            try
            {

                // Scale formulas with a null section list, with no section numbered Step, or with
                // another FormulaType are skipped without any flag being written.
                foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (sf.listSectionFormulas != null)
                    {
                        SectionFormulaModel itemSf = sf.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (sf.FormulaType)
                            {
                                case "1":
                                    // The worker runs the delay on a background thread so the
                                    // caller is not blocked; each scale gets its own worker, so
                                    // several scales in one section count down in parallel.
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            // Interval is in seconds, so an Interval of 3 waits
                                            // 3000 ms before the flag is written.
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            // A local list is used here rather than the shared
                                            // runLog field, so the background thread does not
                                            // replace the field while the caller is writing to it.
                                            var runLog = new ArrayList();
                                            // While the main scale's middle discharge is still
                                            // running, the discharge flag is not written again.
                                            if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                            {
                                                runLog.Add("主磅排料启动,开始写入排料旗标");
                                                HostScale.DischargeFlag("0");
                                            }

                                            // The first ScaleType entry configures the main scale;
                                            // when it is "L", the middle bucket is started as
                                            // well, and its own completion event later finishes
                                            // the discharge through ScaleTypeJudge.
                                            if (SystemClass.SystemSetting.ScaleType.Count() > 0)
                                            {
                                                if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                {
                                                    runLog.Add("单段排料，液体中间桶启动");
                                                    HostScale.MiddleDischargeStartRun();
                                                }
                                            }

                                            Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, "1");

                                            args.Result = 0;
                                        };
                                        // Errors thrown inside DoWork arrive here through
                                        // args.Error, not in the outer catch, so they are logged
                                        // separately.
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.Flow);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                // Deputy scale branch; the same as the main scale, but it checks
                                // the deputy real-time values and the second ScaleType entry.
                                case "2":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            var runLog = new ArrayList();
                                            if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                            {
                                                runLog.Add("副磅排料启动,开始写入排料旗标");
                                                DeputyScale.DischargeFlag("0");
                                            }

                                            if (SystemClass.SystemSetting.ScaleType.Count() > 1)
                                            {
                                                if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                {
                                                    runLog.Add("单段排料，液体中间桶启动");
                                                    DeputyScale.MiddleDischargeStartRun();
                                                }
                                            }


                                            Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, "2");

                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.Flow);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                // Liquid scale branch; it checks the third ScaleType entry, so
                                // with fewer than three entries only the flag is written.
                                case "3":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            var runLog = new ArrayList();
                                            if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                            {
                                                runLog.Add("液磅排料启动,开始写入排料旗标");
                                                LiquidScale.DischargeFlag("0");
                                            }

                                            if (SystemClass.SystemSetting.ScaleType.Count() > 2)
                                            {
                                                if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                {
                                                    runLog.Add("单段排料，液体中间桶启动");
                                                    LiquidScale.MiddleDischargeStartRun();
                                                }
                                            }

                                            Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, "3");

                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.Flow);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;
                            }
                        }
                    }
                }

                // The discharge light goes on right away, before the delayed flags are written,
                // and its state is what makes OnCallA ignore further calls.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Returns true only when the lowest unfinished section number is above zero and every
        /// auto-discharge scale formula containing that section has it in Discharge state; Step
        /// always receives that section number, or 0 when nothing is unfinished.
        /// </summary>
        protected virtual bool DischargeJudge(out int Step)
        {
            bool ReturnResult = true;
            int mSection = 0;
            try
            {
                bool isFirst = true;
                // First pass: takes the minimum Section among sections not yet DischargeComplete
                // across all formulas; formulas with a null list or with every section complete do
                // not contribute.
                foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (sf.listSectionFormulas != null)
                    {
                        if (isFirst)
                        {
                            // isFirst stays true until some formula has an unfinished section, so
                            // the first such formula seeds mSection and later ones can only lower
                            // it.
                            if (sf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                mSection = sf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                isFirst = false;
                            }
                        }
                        else
                        {
                            if (sf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                int MinSection = sf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                if (MinSection < mSection)
                                    mSection = MinSection;
                            }
                        }
                    }
                }

                // Second pass, for example: scale 1 has section 1 complete and section 2 in
                // Discharge, scale 2 has section 1 complete and section 2 still metering; mSection
                // is 2, scale 2 fails the check, and the result is false with Step 2.
                if (!isFirst)
                {
                    foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (sf.listSectionFormulas != null)
                        {
                            SectionFormulaModel itemSf = sf.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (itemSf != null)
                            {
                                //判断当前工艺中的排放混炼讯号顺序，为当前section的，判断其他同段排料讯号是否排料完成。排料完成的进行下一条件，否则不执行
                                if (itemSf.meteringState != MeteringStateEnum.Discharge)
                                {
                                    ReturnResult = false;
                                }
                            }
                        }
                    }
                }

                // When every section is complete, mSection stays 0 and the result is false, so a
                // finished batch is never discharged again.
                if (mSection == 0)
                    ReturnResult = false;

                Step = mSection;
                return ReturnResult;
            }
            catch (Exception ex)
            {
                // On an exception Step carries whatever minimum had been found so far, but the
                // result is always false.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// SP_ML机台 单段配方,主磅排料完成,副磅直接排料
        /// </summary>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            try
            {
                // The base handler runs first; the record is written only when ScaleTypeJudge
                // finds that this scale is not configured for a middle bucket.
                base.OnScaleDischargeComplete(ScaleType);

                ScaleTypeJudge(false, ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// SP_ML机台 处理排料完成事件
        /// </summary>
        protected void ScaleDischargeComplete(string ScaleType)
        {
            // Closes the discharge of one scale: the first section of this scale's formula still
            // in Discharge state is set to DischargeComplete, and its weighed materials are
            // stored.
            try
            {
                // The formula is found by FormulaType alone, without the AutoDischarge filter used
                // elsewhere, and only the first match is used.
                var sf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (sf != null)
                {
                    SectionFormulaModel itemSf = sf.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (itemSf != null)
                    {
                        runLog = new ArrayList();
                        runLog.Add("单段排料完成");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType);

                        // The state changes before the records are written, so DischargeJudge and
                        // ScaleDischargeCompleteJudge see the section as finished even if storing
                        // the records fails.
                        itemSf.meteringState = MeteringStateEnum.DischargeComplete;

                        List<WeighingRecordModel> listWeighingRecords = new List<WeighingRecordModel>();
                        foreach (var item in itemSf.listFormulaDetails)
                        {
                            // Details with an actual value of zero or less produce no weighing
                            // record.
                            if (item.ActualValue > 0)
                            {
                                WeighingRecordModel model = new WeighingRecordModel();
                                model.WorkOrderNo = item.WorkOrderNo;
                                model.WeighingValue = item.ActualValue;
                                // AreaNo is stored one higher than in the formula detail, so area
                                // 0 in the detail becomes area 1 in the record.
                                model.AreaNo = item.AreaNo + 1;
                                model.Batch = CurrentWorkOrder.CurrentBatch;
                                model.BucketNo = item.BarrelNo;
                                model.ChannelNo = item.ConduitNoSort;
                                model.MaterialNo = item.MaterialNo;
                                model.ScaleNo = ScaleType;
                                model.StepNo = itemSf.Section;
                                model.StartTime = item.StartTime;
                                model.HighSpeedTime = item.HighSpeedTime;
                                model.LowSpeedTime = item.LowSpeedTime;
                                listWeighingRecords.Add(model);
                            }
                        }

                        //添加称量投料记录
                        AddWeighingRecord(listWeighingRecords);
                    }
                }


                // The completion check runs even when no formula or no discharging section was
                // found, so the next metering and the section-finished check still happen.
                runLog = new ArrayList();
                runLog.Add("排料讯号执行完成");

                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType);
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Sends each discharge completion to ScaleDischargeComplete from one event only: a scale
        /// whose ScaleType entry is "L" finishes on the middle-bucket event (isMiddleBuctet true),
        /// any other scale finishes on the plain discharge event.
        /// </summary>
        private void ScaleTypeJudge(bool isMiddleBuctet, string ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        // A ScaleType list with no entry for this scale index matches neither
                        // event, so that scale's discharge is never recorded.
                        if (SystemClass.SystemSetting.ScaleType.Count() > 0)
                        {
                            if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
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

                    case "2":
                        if (SystemClass.SystemSetting.ScaleType.Count() > 1)
                        {
                            if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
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

                    case "3":
                        if (SystemClass.SystemSetting.ScaleType.Count() > 2)
                        {
                            if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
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
                    // Scale types other than "1", "2" and "3" are ignored.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Unlike the other overrides, this one does not call the base handler; it logs and sends
        /// the event through ScaleTypeJudge as a middle-bucket completion.
        /// </summary>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                runLog = new ArrayList();
                runLog.Add("液磅中间桶排料完成");
                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType);

                ScaleTypeJudge(true, ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// 一段排料完成判断
        /// </summary>
        protected virtual void ScaleDischargeCompleteJudge(string ScaleType)
        {
            // Starts the next metering on this scale first, then checks whether every
            // auto-discharge scale formula has finished section AutoScaleStep; only then is the
            // discharge-complete handshake sent.
            try
            {
                //排料完成后立即进入下一段计量
                ScaleDischargeCompleteNextMetering(ScaleType);

                //判断当前Section排料状态是否全部为排料完成
                bool isCompleted = true;
                // A formula with no section numbered AutoScaleStep counts as finished for this
                // check.
                foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (sf.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isCompleted = false;
                        break;
                    }
                }



                if (isCompleted)
                {
                    runLog = new ArrayList();
                    runLog.Add("一段排料完成");
                    runLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process);

                    // OnDischargeCompleteRun starts the discharge-complete handshake;
                    // OnDischargeComplete below handles its completion and goes on to
                    // OnALLScaleDischargeComplete.
                    OnDischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// SP_ML机台 单段配方,排料完成后,检测后计量是否完成,未完成则进入下一步计量
        /// </summary>
        protected void ScaleDischargeCompleteNextMetering(string ScaleType)
        {
            // Starts this scale's next metering as soon as its own discharge ends, without waiting
            // for the other scales in the section.
            try
            {
                //刷新配方界面显示
                ScaleMeteringListRefreshShow();

                var sf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (sf != null)
                {
                    // MeteringFlag("1") is written only if at least one section of this scale is
                    // still in DownloadFormula state; a scale with nothing left stays idle.
                    if (sf.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                    {
                        switch (ScaleType)
                        {
                            case "1":
                                {
                                    HostScale.MeteringFlag("1");
                                    break;
                                }
                            case "2":
                                {
                                    DeputyScale.MeteringFlag("1");
                                    break;
                                }
                            case "3":
                                {
                                    LiquidScale.MeteringFlag("1");
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Runs after the discharge-complete handshake: if every section of every auto-discharge
        /// formula is finished, the batch is closed and the next batch is started or the process
        /// moves on; in both cases the discharge lights are turned off and the feed queue is
        /// cleared.
        /// </summary>
        protected virtual void OnALLScaleDischargeComplete()
        {
            try
            {
                //判断配方是否执行完成。
                // 计算实际重量
                Decimal BatchWeight;
                BatchWeight = 0;
                bool isCompleted = true;
                // The weight is summed formula by formula, but the loop stops at the first
                // unfinished formula, so the partial sum is used only when isCompleted stays true.
                foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (sf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isCompleted = false;
                        break;
                    }

                    foreach (var sMSF in sf.listSectionFormulas)
                    {
                        // For example, two sections whose details weigh 12.5 and 7.5 give a
                        // BatchWeight of 20.
                        BatchWeight += sMSF.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isCompleted)
                {
                    // 录入生产完成记录表(ProduceCompletionTable)
                    WorkOrderCompletionModel temp = new WorkOrderCompletionModel();
                    temp.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    temp.Batch = CurrentWorkOrder.CurrentBatch;
                    temp.BatchWeight = BatchWeight;
                    AddWorkOrderCompletion(temp);

                    // The finish-batch update result is not checked, and a database error is
                    // logged without stopping the steps below.
                    if (listWorkOrders.Count > 0)
                    {

                        try
                        {
                            bool ReturnResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                            {
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }

                        // Copies the batch counter back to the queued order so later calls to
                        // UpdateCurrentBatchFormula use the current batch number.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    OnUpdateProcessStateAndNextProcess();

                    // Further batches follow only while FinishBatch is above CurrentBatch; with
                    // FinishBatch 5 and CurrentBatch 3 the next formula is loaded and its metering
                    // starts.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            bool isPrsPass = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                            if (isPrsPass)
                            {
                                // The work order change and the LED batch update run only after
                                // the next formula loads; otherwise metering does not restart
                                // here.
                                ExcuteWorkOrderChange();
                                //更新Batch显示
                                OnLed_ProBatchUpt();
                                BatchStartMetering();
                            }
                        }
                    }
                }
                else
                {
                    OnUpdateProcessStateAndNextProcess();
                }

                // Both lights are switched off only when on, so this step also runs safely after a
                // section that is not the last.
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeOFF();
                }
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    OnADischargeReadyOFF();
                }

                // Clearing the queue means the next discharge needs a new feed call for each line.
                this.FeedingSelectQueue.Clear();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }

        }

        /// <summary>
        /// Handles the end of the discharge-complete handshake by moving on to the batch-level
        /// check.
        /// </summary>
        protected override void OnDischargeComplete()
        {
            try
            {
                base.OnDischargeComplete();
                runLog = new ArrayList();
                runLog.Add("本地排料完成交握讯号完成，执行下一个工艺");

                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process);
                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// The base reset runs outside the try, so its exceptions reach the caller; only the
        /// disposal of the scale, production and work order state below is caught and logged.
        /// </summary>
        protected override void OnSystemReset()
        {
            base.OnSystemReset();
            try
            {
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();

                CurrentRubberWorkOrder.Dispose();
                CurrentWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Writes MeteringFlag("1") to each scale whose auto-discharge formula still has a
        /// DownloadFormula section, then raises the main metering signal only if at least one flag
        /// was written; without its own try, exceptions reach the caller's handler.
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            bool result = false;
            foreach (var sf in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                // A null section list or a formula with no pending section skips that scale, and
                // the display refresh then runs once per scale that is started.
                if (sf.listSectionFormulas != null && sf.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    //刷新配方界面显示
                    ScaleMeteringListRefreshShow();

                    //启动
                    switch (sf.FormulaType)
                    {
                        // FormulaType selects the scale; values other than "1", "2" or "3" leave
                        // result unchanged, so such formulas alone never turn the metering signal
                        // on.
                        case "1":
                            {
                                result = true;
                                runLog = new ArrayList();
                                runLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                                runLog.Add("开始写入计量旗标");

                                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType: "1");

                                HostScale.MeteringFlag("1");
                                break;
                            }
                        case "2":
                            {
                                result = true;
                                runLog = new ArrayList();
                                runLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                                runLog.Add("开始写入计量旗标");
                                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType: "2");
                                DeputyScale.MeteringFlag("1");
                                break;
                            }
                        case "3":
                            {
                                result = true;
                                runLog = new ArrayList();
                                runLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                                runLog.Add("开始写入计量旗标");
                                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType: "3");
                                LiquidScale.MeteringFlag("1");
                                break;
                            }
                    }
                }
            }

            // When no scale was started, for example because all sections are past
            // DownloadFormula, the metering signal stays off.
            if (!result)
                return;

            OnAMeteringON();
        }

        /// <summary>
        /// After the base loads the queue, reads the mixer process steps for the queued orders and
        /// publishes the first order's steps to processNotify, the object that the process handlers
        /// read.
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                base.OnGetWorkOrder(strLineNo);
                if (listWorkOrders.Count > 0)
                {
                    //读取工艺信息
                    DataSet dsWorkOrderProcess = b_Process.GetWorkOrderMixerProcess(
                        listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (dsWorkOrderProcess.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The dataset holds rows for every queued order, but only rows
                            // matching the first order's number are kept.
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dsWorkOrderProcess.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                            if (listWorkOrders[0].listMixerProcessModels != null)
                            {
                                // Message texts come from the word-code group named
                                // ProcessConfigTable; when that group is missing, steps get no
                                // message.
                                var wcgm = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                                // The batch shown for the process is CurrentProcessBatch, which
                                // may differ from the batch counter used for metering.
                                SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                                SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch;
                                SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                                SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                                SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                                SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                                SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<AutoWeighingSystem.Business.PropertyUI.WorkOrderProcessNotify>();
                                foreach (var processModel in listWorkOrders[0].listMixerProcessModels)
                                {
                                    WorkOrderProcessNotify model = new WorkOrderProcessNotify();
                                    model.Condition = processModel.Condition;
                                    model.ConfigCode = processModel.ConfigCode;
                                    model.DownTime = processModel.DownTime;
                                    model.MixingTime = processModel.MixingTime;
                                    model.Pressure = processModel.Pressure;
                                    // Each step starts with state 0 and ProcessContinue, so the
                                    // run restarts from the first step.
                                    model.processExecute = ProcessExecute.ProcessContinue;
                                    if (wcgm != null)
                                    {
                                        // WordCode is a comma-separated list of control names;
                                        // entries whose LanguageCode contains the current UI
                                        // culture name are joined with "/", so codes "A,B" whose
                                        // texts are X and Y give "X/Y".
                                        model.ProcessMassage = string.Join("/", wcgm.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                                    }
                                    model.ProcessState = 0;
                                    model.SN = processModel.SN;
                                    model.Speed = processModel.Speed;
                                    model.StepNo = processModel.StepNo;
                                    model.Temperature = processModel.Temperature;
                                    model.TippingBucketTime = processModel.TippingBucketTime;
                                    model.Type = processModel.Type;
                                    model.UpTime = processModel.UpTime;
                                    model.WorkOrderNo = processModel.WorkOrderNo;
                                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(model);
                                }
                                // The finished list is handed on to
                                // UpdatelistWorkOrderProcessNotifys to update the process list.
                                UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Sets the finish batch of a queued order to Batch, but only when it is also the current
        /// order; any other order returns false with no change.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                var workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo != strWorkOrderNO)
                        return false;
                    // The queued copy and CurrentWorkOrder both receive the same FinishBatch and
                    // isComplete, so the batch-loop checks and the next formula load agree.
                    workOrder.FinishBatch = Batch;
                    workOrder.isComplete = isComplete;
                    CurrentWorkOrder.isComplete = isComplete;
                    CurrentWorkOrder.FinishBatch = Batch;
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                    // processNotify is updated only when it shows the same order.
                    if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        SystemClass.RealTimeValue.processNotify.Batch = Batch;
                    }

                    //刷新主界面，更新胶料Batch数
                    OnLed_ProBatchUpt();

                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                // Every exception is swallowed and reported only as false, with nothing logged.
                return false;
            }
        }

        /// <summary>
        /// Stops the current order at the batch now running: FinishBatch is set to
        /// CurrentWorkOrder.CurrentBatch, which is also returned, so OnMixerProcessEnd finds
        /// FinishBatch &lt;= CurrentBatch and ends the order after this batch.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            WorkOrderModel workOrder;
            try
            {
                workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        CurrentBatch = CurrentWorkOrder.CurrentBatch;

                        // The Batch argument is not read; the new finish batch is always the
                        // current batch.
                        workOrder.FinishBatch = CurrentBatch;
                        workOrder.isComplete = isComplete;

                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = CurrentBatch;
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentBatch;
                        }

                        return true;
                    }

                    // CurrentBatch is 0 whenever false is returned, whether the order is missing,
                    // is not current, or an exception occurred.
                    CurrentBatch = 0;
                    return false;
                }

                CurrentBatch = 0;
                return false;
            }
            catch (Exception)
            {
                CurrentBatch = 0;
                return false;
            }
        }

        protected override void OnMixerProcessRun()
        {
            base.OnMixerProcessRun();
        }

        /// <summary>
        /// Reacts to the end of a mixer process step according to its Type; types outside 1 to 10
        /// do nothing.
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    // Type 1 only writes a log entry; the step is not advanced here.
                    case 1:
                        {
                            runLog = new ArrayList();
                            runLog.Add("胶料工艺执行中，开始执行胶料排料动作,MS");
                            Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType: "process");
                            break;
                        }
                    case 2:
                    case 3:
                        {
                            runLog = new ArrayList();
                            runLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                            Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process, ScaleType: "process");

                            // Only in remote mode does the end of a type 2 or 3 step try to
                            // discharge at once; in local mode OnCallA starts the discharge.
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                MeteringCompleteDischargeJudge();
                            }
                            break;
                        }
                    // Types 4 to 10 need no scale action, so the process moves straight to its
                    // next step.
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        {
                            OnUpdateProcessStateAndNextProcess();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Decides after each mixer run whether the order ends or the process restarts for the next
        /// batch, based on FinishBatch against CurrentBatch.
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            try
            {
                base.OnMixerProcessEnd();

                bool isProcessEnd = false;

                // For example, FinishBatch 6 and CurrentBatch 6 end the order, while FinishBatch 6
                // and CurrentBatch 4 clear the process and run it again.
                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                {
                    isProcessEnd = true;
                }

                if (isProcessEnd)
                {
                    try
                    {
                        // The order is FINISH when FinishBatch reaches the planned Batch or
                        // isComplete is set, and PENDING otherwise; Batch 10, FinishBatch 6 and
                        // isComplete false give PENDING.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = Convert.ToInt32(CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? OrderState.FINISH : CurrentWorkOrder.isComplete ? OrderState.FINISH : OrderState.PENDING), WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                    }
                    runLog = new ArrayList();
                    runLog.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.Process);

                    // The process data is disposed before ready drops, so no process steps remain
                    // when the next order starts.
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    OnSystemReadyOFF();
                }
                else
                {
                    // ClearProcess resets the step state so OnMixerProcessRun can run the same
                    // order's steps again for the next batch.
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Flow);
            }
        }

        /// <summary>
        /// Uses the base behaviour unchanged; this class calls it when a step or batch ends to
        /// advance to the next process step.
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            base.OnUpdateProcessStateAndNextProcess();
        }
    }
}
