/*
 * Runs a multi-section weighing machine batch by batch. OnPLCRunning loads the next batch of the
 * first work order into CurrentWorkOrder. UpdateEachWeight then splits each automatic scale's
 * remaining target into per-section portions, and BatchStartMetering flags the scales to download
 * them. Scale events move sections through their metering states. A discharge completion stores
 * weighing records, recalculates the remaining target and starts check-weighing. A middle-bucket
 * completion marks the section done and, once every automatic scale has finished the current step,
 * ends the discharge handshake. MiddleDischargeJudge picks the lowest unfinished DischargeIndex as
 * the next step. State is shared through CurrentWorkOrder, listWorkOrders and the SystemClass
 * real-time values.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 多段式排料程序
    /// </summary>
    public class MSTMachine : MSMachine
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList runLog;
        static MSTMachine()
        {
            // Points DefaultStyleKey at CustomTemplate, so WPF applies the theme style registered
            // for CustomTemplate to this control instead of looking for one keyed to MSTMachine.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSTMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// PLC初始化完成触发函数
        /// </summary>
        protected override void OnPLCRunning()
        {
            // The base start-up runs first. After that only the head of listWorkOrders is used,
            // and its LineNo selects which order's next batch is loaded into CurrentWorkOrder.
            try
            {
                base.OnPLCRunning();

                if (listWorkOrders.Count > 0)
                {
                    bool IsCalculate = false;

                    // UpdateCurrentBatchFormula returns true only when CurrentWorkOrder ends up
                    // holding at least one automatic scale (type "1", "2" or "3"); metering starts
                    // only in that case.
                    if (UpdateCurrentBatchFormula(listWorkOrders[0].LineNo))
                    {
                        IsCalculate = true;
                        BatchStartMetering();
                    }
                    if (IsCalculate)
                    {
                        try
                        {
                            // Set after BatchStartMetering returns, whatever flags it wrote; the
                            // order is then reported with OrderState 2.
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = 2, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                        }
                    }
                    else
                    {
                        // The loaded formula has no automatic scale, so the machine stays idle and
                        // system-ready is switched off, the same as when there is no work order at
                        // all.
                        MState = RunningState.IDLE;
                        OnSystemReadyOFF();
                    }
                }
                else
                {
                    OnSystemReadyOFF();
                }
            }
            catch (Exception e)
            {
                // Any start-up failure is only logged at DEBUG level, and MState keeps the value
                // it had before the failure.
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// CallA搅拌机开始顺序
        /// </summary>
        protected override void OnCallA()
        {
            base.OnCallA();
        }

        /// <summary>
        /// CallB搅拌机开始顺序
        /// </summary>
        protected override void OnCallB()
        {
            base.OnCallB();
        }

        #region 较磅

        /// <summary>
        /// 各磅排料讯号复原将手动排料重量记录到重量表格
        /// </summary>
        /// <param name="ScaleType"></param>
        void ScaleDischargeComplete(String ScaleType)
        {
            try
            {
                // ScaleType is matched against FormulaType ("1" host, "2" deputy, "3" liquid, as
                // OnScaleDischargeComplete maps them). Only the first section still in Discharge
                // state is handled, so one call finishes one section.
                ScaleFormulaModel itemScaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemScaleFormulaModel != null)
                {
                    SectionFormulaModel itemSectionFormulaModel = itemScaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();

                    if (itemSectionFormulaModel != null)
                    {

                        runLog = new ArrayList();
                        runLog.Add("多段中间桶开始较磅");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);

                        // The section moves to MiddleChecking before the records are built. A
                        // repeated discharge signal for this scale therefore never matches this
                        // section again and cannot add its records twice.
                        itemSectionFormulaModel.meteringState = MeteringStateEnum.MiddleChecking;

                        List<WeighingRecordModel> listWeighingRecords = new List<WeighingRecordModel>();

                        foreach (var itemFormulaDetail in itemSectionFormulaModel.listFormulaDetails)
                        {
                            // Only conduits with a positive ActualValue produce a record; zero or
                            // negative rows are skipped.
                            if (itemFormulaDetail.ActualValue > 0)
                            {
                                WeighingRecordModel WeigheRecord = new WeighingRecordModel();
                                WeigheRecord.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                WeigheRecord.WeighingValue = itemFormulaDetail.ActualValue;
                                // AreaNo is stored one higher than in the formula detail, e.g.
                                // detail area 0 is recorded as area 1.
                                WeigheRecord.AreaNo = itemFormulaDetail.AreaNo + 1;
                                WeigheRecord.Batch = CurrentWorkOrder.CurrentBatch;
                                WeigheRecord.BucketNo = itemFormulaDetail.BarrelNo;
                                // ChannelNo takes ConduitNoSort, the 1-based position in
                                // strConduitNo given when the batch formula was built, not the
                                // ConduitNo string.
                                WeigheRecord.ChannelNo = itemFormulaDetail.ConduitNoSort;
                                WeigheRecord.MaterialNo = itemFormulaDetail.MaterialNo;
                                WeigheRecord.ScaleNo = ScaleType;
                                WeigheRecord.StepNo = itemSectionFormulaModel.Section;
                                WeigheRecord.StartTime = itemFormulaDetail.StartTime;
                                WeigheRecord.HighSpeedTime = itemFormulaDetail.HighSpeedTime;
                                WeigheRecord.LowSpeedTime = itemFormulaDetail.LowSpeedTime;
                                listWeighingRecords.Add(WeigheRecord);
                            }
                        }
                        // AddWeighingRecord gets the list even when it is empty, e.g. when no
                        // conduit dispensed anything.
                        AddWeighingRecord(listWeighingRecords);
                    }
                }
                // This completion entry is logged even when no matching scale or Discharge section
                // was found.
                runLog = new ArrayList();
                runLog.Add("排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// 外部反映各磅排料完成触发动作
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleDischargeComplete(String ScaleType)
        {
            // The discharge bookkeeping catches its own errors, so a failure there still lets the
            // target-weight update and check-weighing below run.
            ScaleDischargeComplete(ScaleType);

            try
            {
                // Recomputes the remaining target in the scale's TimeFormula section from all
                // weight dispensed so far, before the scale is asked to check-weigh.
                UpdateTargetWeight(ScaleType);

                // Each scale type maps to its own scale object. Any other value updates the target
                // weight but triggers no check-weighing.
                switch (ScaleType)
                {
                    case "1":

                        runLog = new ArrayList();
                        runLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);

                        HostScale.CheckWeighing();

                        break;
                    case "2":

                        runLog = new ArrayList();
                        runLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);

                        DeputyScale.CheckWeighing();

                        break;
                    case "3":

                        runLog = new ArrayList();
                        runLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);

                        LiquidScale.CheckWeighing();

                        break;
                }

            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// 外部反映中间桶排完料触发动作
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleDischargeComplete(String ScaleType)
        {
            try
            {
                // First phase: the first section of this scale that is discharging from the middle
                // bucket or waiting between sections is marked MiddleDischargeComplete. Each phase
                // has its own try block, so a failure here does not skip the step check.
                ScaleFormulaModel itemScaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemScaleFormulaModel != null)
                {
                    SectionFormulaModel itemSectionFormulaModel = itemScaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait).FirstOrDefault();

                    if (itemSectionFormulaModel != null)
                    {
                        itemSectionFormulaModel.meteringState = MeteringStateEnum.MiddleDischargeComplete;

                        runLog = new ArrayList();
                        runLog.Add("中间桶排料完成");
                        Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ, ScaleType);
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }

            try
            {
                // Second phase: the current step (AutoScaleStep) is complete when no automatic
                // scale has a section with that DischargeIndex in any other state. A scale without
                // a section at that index cannot block the step, and with no automatic scales at
                // all the step also counts as complete.
                Boolean isStepComplete = true;

                foreach (var itemScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // Example: with AutoScaleStep 2, if scale 1's index-2 section is complete but
                    // scale 3's is still MiddleDischarge, the step is incomplete and only
                    // OnALLScaleDischargeComplete(false) fires.
                    if (itemScaleFormula.listSectionFormulas.Where(sms => sms.DischargeIndex == AutoScaleStep && sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isStepComplete = false;
                        break;
                    }
                }

                if (isStepComplete)
                {
                    // The A-discharge and A-discharge-ready signals are switched off only when
                    // their notify flags show them as on.
                    if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                    {
                        OnADischargeOFF();
                    }
                    if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                    {
                        OnADischargeReadyOFF();
                    }

                    runLog = new ArrayList();
                    runLog.Add("一段排料完成");
                    runLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ);

                    // FeedingSelectQueue is emptied before the completion handshake, so no queued
                    // feeding selection carries over into the next step.
                    FeedingSelectQueue.Clear();
                    OnDischargeCompleteRun();
                }

                // Listeners are notified on every middle-bucket completion, and the flag tells
                // them whether the whole step finished.
                OnALLScaleDischargeComplete(isStepComplete);
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }
        #endregion

        #region 技术员复位

        /// <summary>
        /// 排料判断
        /// 如果各段之间的Index不相同，只有前段精定量排料完成之后才会进行下一段排料动作
        /// </summary>
        /// <param name="Step"></param>
        /// <returns></returns>
        protected override bool MiddleDischargeJudge(out Int32 Step)
        {
            // Step is the lowest DischargeIndex among sections not yet MiddleDischargeComplete,
            // across all automatic scales. The result is true only when every automatic scale with
            // a section at that index has it in MiddleDischarge or MoreSectionDischargeWait, so
            // all scales sharing a step discharge together.
            bool result = true;
            Int32 mSection = 0;

            try
            {
                // items stays true until the first scale with an unfinished section sets mSection;
                // later scales can only lower it.
                Boolean items = true;

                foreach (var ScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (ScaleFormula.listSectionFormulas != null)
                    {
                        if (items)
                        {
                            if (ScaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                mSection = ScaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.DischargeIndex);
                                items = false;
                            }
                        }
                        else
                        {
                            if (ScaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                Int32 Section = ScaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.DischargeIndex);
                                // Example: scale 1 has unfinished sections at indexes 2 and 3, and
                                // scale 2 has one at index 1. mSection becomes 2 from scale 1,
                                // then 1 from scale 2.
                                if (Section < mSection)
                                {
                                    mSection = Section;
                                }
                            }
                        }
                    }
                }

                if (items == false)
                {

                    // Only the first section per scale with index mSection is checked. A scale
                    // with no section at that index neither blocks nor confirms the step.
                    foreach (var ScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (ScaleFormula.listSectionFormulas != null)
                        {
                            SectionFormulaModel sectionformula = ScaleFormula.listSectionFormulas.Where(sec => sec.DischargeIndex == mSection).FirstOrDefault();
                            if (sectionformula != null)
                            {
                                if ((sectionformula.meteringState != MeteringStateEnum.MiddleDischarge) && (sectionformula.meteringState != MeteringStateEnum.MoreSectionDischargeWait))
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }

                Step = mSection;

                // A minimum of 0, or no unfinished section at all (mSection never set), yields
                // false. Sections built by UpdateCurrentBatchFormula start at DischargeIndex 0, so
                // while one of them is unfinished the answer is false. Sections appended by
                // UpdateEachWeight get max + 1, so they are at least 1.
                if (mSection == 0)
                {
                    result = false;
                }

                return result;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);

                // Step is an out parameter and must be set on every path. On error it carries
                // whatever minimum had been found so far.
                Step = mSection;
                return false;
            }
        }

        #region 工单投料
        /// <summary>
        /// 更新工单配方详细数据
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <returns></returns>
        public override bool UpdateFormulaDetail(String strWorkOrderNO)
        {
            try
            {
                // Copies tuning values back into the running formula. For each automatic scale,
                // the matching scale of the listWorkOrders entry with CurrentWorkOrder's number
                // supplies, from its first section, Drop, both overproof limits, Speed and
                // StopValue to the TimeFormula section, matched by ConduitNo.
                if (CurrentWorkOrder.listScaleFormulas != null)
                {
                    WorkOrderModel itemWorkOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == CurrentWorkOrder.WorkOrderNo).FirstOrDefault();
                    using (IEnumerator<ScaleFormulaModel> enumerator = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var itemFormulaType = enumerator.Current;

                            // If no order or no scale of the same FormulaType is found, this line
                            // throws. The catch logs the error and the method returns false, while
                            // scales processed earlier keep their copied values.
                            SectionFormulaModel itemSectionFormulaModel = itemWorkOrderModel.listScaleFormulas.Where(sno => sno.FormulaType == itemFormulaType.FormulaType).FirstOrDefault().listSectionFormulas.FirstOrDefault();
                            SectionFormulaModel itemSectionFormulaModel1 = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.TimeFormula).FirstOrDefault();

                            if (itemSectionFormulaModel1 != null && itemSectionFormulaModel != null)
                            {
                                foreach (var itemFormulaDetail in itemSectionFormulaModel1.listFormulaDetails)
                                {
                                    foreach (var itemFormulaDetail1 in itemSectionFormulaModel.listFormulaDetails)
                                    {
                                        // Every detail pair with equal ConduitNo is copied, so if
                                        // the source has several details for one conduit, the last
                                        // one wins.
                                        if (itemFormulaDetail.ConduitNo == itemFormulaDetail1.ConduitNo)
                                        {
                                            itemFormulaDetail.Drop = itemFormulaDetail1.Drop;
                                            itemFormulaDetail.OverproofDown = itemFormulaDetail1.OverproofDown;
                                            itemFormulaDetail.OverproofUp = itemFormulaDetail1.OverproofUp;
                                            itemFormulaDetail.Speed = itemFormulaDetail1.Speed;
                                            itemFormulaDetail.StopValue = itemFormulaDetail1.StopValue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Also true when nothing was copied, e.g. listScaleFormulas is null or no section
                // is in TimeFormula state.
                return true;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
                return false;
            }
        }

        /// <summary>
        /// 进配方投料技术
        /// </summary>
        /// <param name="LineNo"></param>
        /// <returns></returns>
        protected override bool UpdateCurrentBatchFormula(string LineNo)
        {
            bool result = false;

            try
            {
                // LineNo selects the work order. Dispose is called on CurrentWorkOrder before the
                // lookup result is checked, so it happens even when no order matches.
                WorkOrderModel model = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                CurrentWorkOrder.Dispose();

                if (model != null)
                {
                    // The batch counter on the list entry advances on every call that finds the
                    // order, so the method must run once per batch. For example, CurrentBatch 3
                    // becomes 4, and 4 is copied into CurrentWorkOrder and onto the new sections
                    // and details.
                    model.CurrentBatch = model.CurrentBatch + 1;
                    CurrentWorkOrder.WorkOrderNo = model.WorkOrderNo;
                    CurrentWorkOrder.FinishBatch = model.FinishBatch;
                    CurrentWorkOrder.Batch = model.Batch;
                    CurrentWorkOrder.BU_Code = model.BU_Code;
                    CurrentWorkOrder.FormulaNo = model.FormulaNo;
                    CurrentWorkOrder.LineNo = model.LineNo;
                    CurrentWorkOrder.StartBatch = model.StartBatch;
                    CurrentWorkOrder.CurrentBatch = model.CurrentBatch;
                    CurrentWorkOrder.isComplete = model.isComplete;
                    // 后台记忆体，配方初始资料写入
                    foreach (ScaleFormulaModel itemScaleFormula in model.listScaleFormulas)
                    {
                        ScaleFormulaModel itemFormulaType = new ScaleFormulaModel();
                        itemFormulaType.listSectionFormulas = new List<SectionFormulaModel>();
                        itemFormulaType.FormulaType = itemScaleFormula.FormulaType;

                        // Only FormulaType "1", "2" and "3" are automatic. Any other scale keeps
                        // its sections, but their detail lists stay empty.
                        switch (itemScaleFormula.FormulaType)
                        {
                            case "1":
                                itemFormulaType.ScaleFormulaType = ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            case "2":
                                itemFormulaType.ScaleFormulaType = ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            case "3":
                                itemFormulaType.ScaleFormulaType = ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            default:
                                itemFormulaType.ScaleFormulaType = ScaleFormulaTypeEnum.ManualDischarge;
                                // 非自动投料的磅种不初始化配方
                                break;
                        }

                        foreach (SectionFormulaModel itemSectionFormula in itemScaleFormula.listSectionFormulas)
                        {
                            SectionFormulaModel itemSectionFormulaModel = new SectionFormulaModel();
                            itemSectionFormulaModel.WorkOrderNo = model.WorkOrderNo;
                            itemSectionFormulaModel.CurrentBatch = model.CurrentBatch;
                            itemSectionFormulaModel.Section = itemSectionFormula.Section;
                            itemSectionFormulaModel.Interval = itemSectionFormula.Interval;
                            // Every section starts at DischargeIndex 0 in DownloadFormula state;
                            // UpdateEachWeight later appends split sections at higher indexes.
                            itemSectionFormulaModel.DischargeIndex = 0;
                            itemSectionFormulaModel.meteringState = MeteringStateEnum.DownloadFormula;
                            itemSectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();

                            if (itemFormulaType.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge)
                            {
                                // One detail is built per entry of strConduitNo, in that order,
                                // whether or not the source formula uses that conduit. Unused
                                // conduits keep default values, Sequence 13 and ConduitNoSort
                                // position + 1, e.g. the third conduit gets 3.
                                for (int i = 0; i < strConduitNo.Length; i++)
                                {
                                    FormulaDetailModel newitemFormulaDetail = new FormulaDetailModel();
                                    newitemFormulaDetail.ConduitNoSort = i + 1;
                                    newitemFormulaDetail.ConduitNo = strConduitNo[i];
                                    newitemFormulaDetail.Sequence = 13;

                                    foreach (var itemFormulaDetail in itemSectionFormula.listFormulaDetails)
                                    {
                                        // If several source details share a conduit, later ones
                                        // overwrite earlier ones. OriginalWeight keeps the full
                                        // set value, which UpdateTargetWeight uses as the base of
                                        // the remaining target.
                                        if (itemFormulaDetail.ConduitNo == strConduitNo[i])
                                        {
                                            newitemFormulaDetail.AreaNo = itemFormulaDetail.AreaNo;
                                            newitemFormulaDetail.BarrelNo = itemFormulaDetail.BarrelNo;
                                            newitemFormulaDetail.Batch = itemFormulaDetail.Batch;
                                            newitemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                            newitemFormulaDetail.FormulaType = itemFormulaDetail.FormulaType;
                                            newitemFormulaDetail.LineNo = itemFormulaDetail.LineNo;
                                            newitemFormulaDetail.MaterialNo = itemFormulaDetail.MaterialNo;
                                            newitemFormulaDetail.OriginalWeight = itemFormulaDetail.SetValue;
                                            newitemFormulaDetail.SetValue = itemFormulaDetail.SetValue;
                                            newitemFormulaDetail.Speed = itemFormulaDetail.Speed;
                                            newitemFormulaDetail.Drop = itemFormulaDetail.Drop;
                                            newitemFormulaDetail.StopValue = itemFormulaDetail.StopValue;
                                            newitemFormulaDetail.OverproofUp = itemFormulaDetail.OverproofUp;
                                            newitemFormulaDetail.OverproofDown = itemFormulaDetail.OverproofDown;
                                            newitemFormulaDetail.Inch = itemFormulaDetail.Inch;
                                            newitemFormulaDetail.Section = itemFormulaDetail.Section;
                                            newitemFormulaDetail.Sequence = itemFormulaDetail.Sequence;
                                            newitemFormulaDetail.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                            newitemFormulaDetail.BucketNo = itemFormulaDetail.BucketNo;
                                            newitemFormulaDetail.BucketGroupNo = itemFormulaDetail.BucketGroupNo;
                                        }
                                    }
                                    itemSectionFormulaModel.listFormulaDetails.Add(newitemFormulaDetail);
                                }
                            }
                            else
                            {
                                // 非自动投料的磅种不初始化配方
                            }
                            itemFormulaType.listSectionFormulas.Add(itemSectionFormulaModel);
                        }
                        CurrentWorkOrder.listScaleFormulas.Add(itemFormulaType);
                    }
                }

                // result tells whether CurrentWorkOrder holds any automatic scale after the
                // rebuild. Only then is the batch update raised and the production notify filled,
                // with its Batch field taking FinishBatch.
                if (CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge).Count() > 0)
                {
                    result = true;

                    OnUpdateWorkBatch();
                    SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentWorkOrder.FinishBatch;
                    SystemClass.RealTimeValue.currentProductionNotify.FormulaNo = CurrentWorkOrder.FormulaNo;
                }

                return result;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
                return false;
            }
        }

        /// <summary>
        ///  进料皮重计算
        ///  新皮重 = 设定值 / 进料段次数
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private bool UpdateEachWeight(String ScaleType)
        {
            // Carves the next section off a scale's remaining target. The scale's ScaleEachWeight
            // setting is divided evenly among conduits with a positive SetValue in the TimeFormula
            // section. A new DownloadFormula section at the next DischargeIndex receives the
            // portions, and the carved amounts are subtracted from the TimeFormula section.
            bool result = false;

            try
            {
                if (CurrentWorkOrder.listScaleFormulas != null)
                {
                    foreach (var itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        // An empty ScaleType processes every automatic scale; otherwise only the
                        // scale with that FormulaType is processed.
                        if ((ScaleType == "" || itemFormulaType.FormulaType == ScaleType))
                        {
                            // A scale is skipped while any of its sections is still in
                            // DownloadFormula, so at most one pending section exists per scale.
                            if (itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() == 0)
                            {

                                SectionFormulaModel itemSectionFormulaModel1 = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.TimeFormula).FirstOrDefault();

                                if (itemSectionFormulaModel1 != null)
                                {
                                    Int32 x = itemSectionFormulaModel1.listFormulaDetails.Where(w => w.SetValue > 0).Count();

                                    // With no conduit left above zero there is nothing to split;
                                    // this check also keeps the division below from dividing by
                                    // zero.
                                    if (x > 0)
                                    {
                                        // The new section goes after the highest DischargeIndex
                                        // present, e.g. indexes 0 and 1 give the new section index
                                        // 2.
                                        Int32 i = itemFormulaType.listSectionFormulas.Max(di => di.DischargeIndex);

                                        // A scale without an entry in ScaleEachWeight gets no new
                                        // section.
                                        if (SystemClass.SystemSetting.ScaleEachWeight.Keys.Contains(itemFormulaType.FormulaType))
                                        {
                                            // 目前暂定的新一段屬性
                                            SectionFormulaModel newitemSectionFormulaModel = new SectionFormulaModel();
                                            newitemSectionFormulaModel.Section = itemSectionFormulaModel1.Section;
                                            newitemSectionFormulaModel.DischargeIndex = (i + 1);
                                            newitemSectionFormulaModel.Interval = itemSectionFormulaModel1.Interval;
                                            newitemSectionFormulaModel.meteringState = MeteringStateEnum.DownloadFormula;
                                            newitemSectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();
                                            // Example: ScaleEachWeight 30 with SetValue 50, 8 and
                                            // 0 gives x = 2 and itemvalue 15.00. The first conduit
                                            // takes 15 and keeps 35, the second takes its whole 8
                                            // and drops to 0, and the third stays all zero.
                                            decimal itemvalue = Math.Round(SystemClass.SystemSetting.ScaleEachWeight[itemFormulaType.FormulaType] / x, 2);

                                            foreach (var itemFormulaDetail in itemSectionFormulaModel1.listFormulaDetails)
                                            {
                                                FormulaDetailModel newitemFormulaDetail = new FormulaDetailModel();
                                                newitemFormulaDetail.ConduitNoSort = itemFormulaDetail.ConduitNoSort;
                                                newitemFormulaDetail.ConduitNo = itemFormulaDetail.ConduitNo;
                                                newitemFormulaDetail.AreaNo = itemFormulaDetail.AreaNo;
                                                newitemFormulaDetail.BarrelNo = itemFormulaDetail.BarrelNo;
                                                newitemFormulaDetail.Batch = itemFormulaDetail.Batch;
                                                newitemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                                newitemFormulaDetail.FormulaType = itemFormulaDetail.FormulaType;
                                                newitemFormulaDetail.LineNo = itemFormulaDetail.LineNo;
                                                newitemFormulaDetail.MaterialNo = itemFormulaDetail.MaterialNo;
                                                newitemFormulaDetail.MaterialName = itemFormulaDetail.MaterialName;

                                                // Unused conduits are zeroed completely, BarrelNo
                                                // included.
                                                if (itemFormulaDetail.SetValue == 0)
                                                {
                                                    newitemFormulaDetail.SetValue = 0;
                                                    newitemFormulaDetail.Speed = 0;
                                                    newitemFormulaDetail.Drop = 0;
                                                    newitemFormulaDetail.StopValue = 0;
                                                    newitemFormulaDetail.OverproofUp = 0;
                                                    newitemFormulaDetail.OverproofDown = 0;
                                                    newitemFormulaDetail.BarrelNo = 0;
                                                }
                                                else
                                                {
                                                    // When the remainder fits in one portion, the whole
                                                    // remainder is taken and the source conduit is
                                                    // emptied. Speed, Drop, StopValue and OverproofDown
                                                    // become the portion minus the source value, floored
                                                    // at 0, and OverproofUp becomes the portion plus the
                                                    // source value. For example, portion 8 with source
                                                    // Drop 0.5 gives Drop 7.5.
                                                    if (itemvalue >= itemFormulaDetail.SetValue)
                                                    {
                                                        newitemFormulaDetail.SetValue = itemFormulaDetail.SetValue;
                                                        newitemFormulaDetail.Speed = (itemFormulaDetail.SetValue - itemFormulaDetail.Speed) > 0 ? (itemFormulaDetail.SetValue - itemFormulaDetail.Speed) : 0;
                                                        newitemFormulaDetail.Drop = (itemFormulaDetail.SetValue - itemFormulaDetail.Drop) > 0 ? (itemFormulaDetail.SetValue - itemFormulaDetail.Drop) : 0;
                                                        newitemFormulaDetail.StopValue = (itemFormulaDetail.SetValue - itemFormulaDetail.StopValue) > 0 ? (itemFormulaDetail.SetValue - itemFormulaDetail.StopValue) : 0;
                                                        newitemFormulaDetail.OverproofUp = (itemFormulaDetail.SetValue + itemFormulaDetail.OverproofUp);
                                                        newitemFormulaDetail.OverproofDown = (itemFormulaDetail.SetValue - itemFormulaDetail.OverproofDown) > 0 ? (itemFormulaDetail.SetValue - itemFormulaDetail.OverproofDown) : 0;

                                                        itemFormulaDetail.SetValue = 0;
                                                    }
                                                    else
                                                    {
                                                        // Otherwise exactly itemvalue is taken under the
                                                        // same offset rules, e.g. portion 15 with source
                                                        // Speed 2 gives Speed 13, and the source SetValue
                                                        // shrinks by 15.
                                                        newitemFormulaDetail.SetValue = itemvalue;
                                                        newitemFormulaDetail.Speed = (itemvalue - itemFormulaDetail.Speed) > 0 ? (itemvalue - itemFormulaDetail.Speed) : 0;
                                                        newitemFormulaDetail.Drop = (itemvalue - itemFormulaDetail.Drop) > 0 ? (itemvalue - itemFormulaDetail.Drop) : 0;
                                                        newitemFormulaDetail.StopValue = (itemvalue - itemFormulaDetail.StopValue) > 0 ? (itemvalue - itemFormulaDetail.StopValue) : 0;
                                                        newitemFormulaDetail.OverproofUp = (itemvalue + itemFormulaDetail.OverproofUp);
                                                        newitemFormulaDetail.OverproofDown = (itemvalue - itemFormulaDetail.OverproofDown) > 0 ? (itemvalue - itemFormulaDetail.OverproofDown) : 0;

                                                        itemFormulaDetail.SetValue = (itemFormulaDetail.SetValue - itemvalue);
                                                    }
                                                }
                                                newitemFormulaDetail.Section = itemFormulaDetail.Section;
                                                newitemFormulaDetail.Sequence = itemFormulaDetail.Sequence;
                                                newitemFormulaDetail.BucketNo = itemFormulaDetail.BucketNo;
                                                newitemFormulaDetail.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                                newitemFormulaDetail.BucketGroupNo = itemFormulaDetail.BucketGroupNo;
                                                newitemSectionFormulaModel.listFormulaDetails.Add(newitemFormulaDetail);
                                            }
                                            itemFormulaType.listSectionFormulas.Add(newitemSectionFormulaModel);

                                            // result is true if at least one scale received a new
                                            // section.
                                            result = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
                return false;
            }
        }

        /// <summary>
        /// 更新目标重量，从记忆体抓出来加总并减掉设定值
        /// </summary>
        /// <param name="ScaleType"></param>
        private void UpdateTargetWeight(String ScaleType)
        {
            // Recomputes each active conduit's remaining target in the scale's TimeFormula section
            // as OriginalWeight minus everything dispensed in all other sections of that scale.
            try
            {
                if (CurrentWorkOrder.listScaleFormulas != null)
                {
                    ScaleFormulaModel itemFormulaType = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge && ft.FormulaType == ScaleType).FirstOrDefault();

                    if (itemFormulaType != null)
                    {
                        SectionFormulaModel itemSectionFormulaModel1 = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.TimeFormula).FirstOrDefault();

                        if (itemSectionFormulaModel1 != null)
                        {
                            foreach (var itemFormulaDetail in itemSectionFormulaModel1.listFormulaDetails)
                            {
                                // Conduits already at 0 are skipped, so this method never raises a
                                // zero SetValue again.
                                if (itemFormulaDetail.SetValue > 0)
                                {
                                    decimal itemValue = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState != MeteringStateEnum.TimeFormula).Sum(ss => ss.listFormulaDetails.Where(cn => cn.ConduitNo == itemFormulaDetail.ConduitNo).Sum(av => av.ActualValue));

                                    // A remainder within OverproofUp counts as done. Example:
                                    // OriginalWeight 50 with dispensed 15 + 14.8 = 29.8 and
                                    // OverproofUp 0.5 gives 20.2, while a remainder of 0.3 would
                                    // give 0.
                                    itemFormulaDetail.SetValue = (itemFormulaDetail.OriginalWeight - itemValue > itemFormulaDetail.OverproofUp) ? (itemFormulaDetail.OriginalWeight - itemValue) : 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        #region 设备专属功能
        /// <summary>
        /// Records the finished batch count and completion flag for the order now running. Returns
        /// true only when the MainLocal parameter is set and strWorkOrderNO is the current order;
        /// otherwise, and on any exception, it returns false.
        /// </summary>
        public override bool UpdateWorkOrderBatch(String strWorkOrderNO, Int32 Batch, Boolean isComplete)
        {
            try
            {
                WorkOrderModel itemWorkOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (itemWorkOrderModel != null)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            itemWorkOrderModel.FinishBatch = Batch;
                            itemWorkOrderModel.isComplete = isComplete;

                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = Batch;
                                // currentProductionNotify.Batch carries the finished count, the
                                // same field UpdateCurrentBatchFormula fills from FinishBatch.
                                SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                            }
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 进料清除排料Queue
        /// </summary>
        protected override void OnSystemReset()
        {
            // The base reset runs before the local state is cleared: the feeding queue is emptied,
            // and the three scales' real-time values, the production notify and CurrentWorkOrder
            // are disposed.
            base.OnSystemReset();
            try
            {
                FeedingSelectQueue.Clear();

                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();

                SystemClass.RealTimeValue.currentProductionNotify.Dispose();

                CurrentWorkOrder.Dispose();
            }
            catch (Exception e)
            {

                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// 批开始启动计量
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            // items records whether any metering flag was written; if none was, system-ready is
            // switched off.
            Boolean items = false;

            //覆写皮重
            if (UpdateEachWeight(""))
            {
                // Reached only when UpdateEachWeight added a section in this call. Each automatic
                // scale holding a DownloadFormula section then gets metering flag "1" on its own
                // scale object.
                foreach (var itemScaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemScaleFormula.listSectionFormulas != null)
                    {
                        if (itemScaleFormula.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            switch (itemScaleFormula.FormulaType)
                            {
                                case "1":
                                    items = true;
                                    HostScale.MeteringFlag("1");
                                    runLog = new ArrayList();
                                    runLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ);
                                    break;

                                case "2":
                                    items = true;
                                    DeputyScale.MeteringFlag("1");
                                    runLog = new ArrayList();
                                    runLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ);
                                    break;

                                case "3":
                                    items = true;
                                    LiquidScale.MeteringFlag("1");
                                    runLog = new ArrayList();
                                    runLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                    Log.GetIns().WriteReadmeLog(runLog, Log.LogType.BIZ);
                                    break;
                            }
                        }
                    }
                }
            }

            if (items == false)
            {
                OnSystemReadyOFF();
            }

        }

        /// <summary>
        ///  领料单接收
        /// </summary>
        /// <returns></returns>
        protected override void OnGetWorkOrder(String[] strLineNo)
        {

            try
            {
                // After the base call, if listWorkOrders has entries, the mixer process for all
                // their order numbers is fetched in one query and only its first table is used.
                base.OnGetWorkOrder(strLineNo);

                if (listWorkOrders.Count > 0)
                {
                    DataSet dsMixerProcess = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());

                    if (dsMixerProcess.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The ProcessConfigTable word-code group supplies localized process
                            // messages; if the group is missing, ProcessMassage stays unset.
                            WordCodeGroupModel itemWordCodeGroupModel = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                            // Mixer process steps are loaded only for the first work order, and
                            // only its own rows of the query, which covers all of them.
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dsMixerProcess.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                            if (listWorkOrders[0].listMixerProcessModels != null)
                            {
                                // The notify list is replaced, not appended to, whenever the first
                                // order's steps are loaded.
                                SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();

                                foreach (var processModel in listWorkOrders[0].listMixerProcessModels)
                                {
                                    WorkOrderProcessNotify tmpWorkOrderProcessModel = new WorkOrderProcessNotify();
                                    tmpWorkOrderProcessModel.Condition = processModel.Condition;
                                    tmpWorkOrderProcessModel.ConfigCode = processModel.ConfigCode; 
                                    tmpWorkOrderProcessModel.DownTime = processModel.DownTime;
                                    tmpWorkOrderProcessModel.MixingTime = processModel.MixingTime;
                                    tmpWorkOrderProcessModel.Pressure = processModel.Pressure;

                                    // Every step starts as ProcessContinue with ProcessState 0.
                                    tmpWorkOrderProcessModel.processExecute = ProcessExecute.ProcessContinue;

                                    if (itemWordCodeGroupModel != null)
                                    {
                                        // WordCode is a comma-separated list of control names.
                                        // Texts of matching codes whose LanguageCode contains the
                                        // current UI culture name are joined with "/" in the
                                        // group's order, e.g. WordCode "B,A" with A listed before
                                        // B gives "textA/textB".
                                        tmpWorkOrderProcessModel.ProcessMassage = String.Join("/", itemWordCodeGroupModel.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                                    }

                                    tmpWorkOrderProcessModel.ProcessState = 0;
                                    tmpWorkOrderProcessModel.SN = processModel.SN;
                                    tmpWorkOrderProcessModel.Speed = processModel.Speed;
                                    tmpWorkOrderProcessModel.StepNo = processModel.StepNo;
                                    tmpWorkOrderProcessModel.Temperature = processModel.Temperature;
                                    tmpWorkOrderProcessModel.TippingBucketTime = processModel.TippingBucketTime;
                                    tmpWorkOrderProcessModel.Type = processModel.Type;
                                    tmpWorkOrderProcessModel.UpTime = processModel.UpTime;
                                    tmpWorkOrderProcessModel.WorkOrderNo = processModel.WorkOrderNo;
                                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(tmpWorkOrderProcessModel);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

                // Errors, a failed query included, are only logged; listWorkOrders keeps whatever
                // the base call left in it.
                Log.GetIns().WriteErrorLog(e, Log.LogType.DEBUG);
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
