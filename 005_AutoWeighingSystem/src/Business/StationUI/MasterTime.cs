/*
 * Runs a time-based weighing station. For each batch it builds a working formula from the loaded
 * work orders. It splits each automatic scale's remaining weight into slices of a configured size.
 * It then sequences metering, checking and middle discharge on HostScale, DeputyScale and
 * LiquidScale through the base class's PLC callbacks. A separate rubber station works through its
 * own section list, built from formula type "0", and reports back through events. Both sides share
 * one process-step list: its first pending IN0 or IN1 entry decides which side may discharge next.
 * Progress is kept in each section's meteringState or rubberMeteringState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Threading;
using System.Collections;
using System.Data;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService.Device;
using AutoScale.Model;
using AutoScale.BLL;
using MQTTJsonFormat;
using AutoScale.Model.AWS;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AutoWeighingSystem.Business.StationUI
{
    // 时间型站点
    public class MasterTime : CustomTemplate
    {
       
        public MasterTime()
            : base()
        {

        }

        static MasterTime()
        {
            // Pointing DefaultStyleKey at CustomTemplate makes WPF look up CustomTemplate's
            // default style and template for this control, so MasterTime renders with the same
            // template as its base and defines no style of its own.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterTime), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }
        #region 私有变量

        /// <summary>
        /// Scratch list for log lines. Every logging step assigns a fresh ArrayList before adding
        /// its messages and passing it to WriteReadmeLog, so nothing carries over from one log call
        /// to the next.
        /// </summary>
        ArrayList arrLog;

        /// <summary>
        /// Holds the rubber station's parameter names, all with the "Rubber" prefix. It is built
        /// once in ON_ChildConstructors and handed to RubberStation there.
        /// </summary>
        ScaleGroupParam RubberScaleParam;

        /// <summary>
        /// Assigned only in ON_ChildConstructors. Until then it is null, so the rubber PLC property
        /// setters further down, which dereference it, depend on that method having run first.
        /// </summary>
        RubberStation rubberScale;

        /// <summary>
        /// Sections of the rubber batch in progress. The same list instance is passed to base and
        /// to RubberStation. Entries are appended by UpdateCurrentBatchRubberFormula, moved from
        /// DownloadFormula to Metering here, cleared in rubberScale_AutoComplete, and removed once
        /// their middle discharge completes.
        /// </summary>
        List<SectionFormula> listRubberSectionFormulaModels;

        protected override void  ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            // The base runs first so that inherited members used below, such as CurrentWorkOrder,
            // are ready before the rubber station is built.
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);

            // Keeps the reference that the rubber handlers and ON_PLCRunning inspect and modify.
            this.listRubberSectionFormulaModels = listRubberSectionFormulaModels;

            // ScaleType "0" is the formula-type code that UpdateCurrentBatchRubberFormula reads
            // for rubber. Types "1" to "3" belong to the scales this class drives directly.
            RubberScaleParam = new ScaleGroupParam()
            {
                ConduitNo = "RubberConduitNo",
                DischargeStart = "RubberDischargeStart",
                DownLoadFormula = "RubberDownLoadFormula",
                Fromula = "Formula_Rubber",
                FunctionFlag = "RubberFunctionFlag",
                GetWeighings = "RubberGetWeighings",
                Measurement = "RubberMeasurement",
                MeasurementConduitNo = "RubberMeasurementConduitNo",
                MeteringStart = "RubberMeteringStart",
                MiddleCheck = "RubberMiddleCheck",
                MiddleDischargeStart = "RubberMiddleDischargeStart",
                RealTime = "",
                ScaleType = "0",
                UploadWeighings = "RubberUploadWeighings",
            };

            // The station receives the device service, the current work order and the shared
            // rubber section list. Its events below are how rubber progress comes back into this
            // class.
            rubberScale = new RubberStation(RubberScaleParam,
               deviceService, CurrentWorkOrder, this.listRubberSectionFormulaModels);

            // Each event is routed to one of the rubberScale_* handlers in the weighing-event
            // region. Those handlers advance the rubber sections and check the shared process
            // steps.
            rubberScale.AutoComplete += new RubberStation.ScaleEventArgs(rubberScale_AutoComplete);
            rubberScale.CallComplete += new RubberStation.ScaleEventArgs(rubberScale_CallComplete);
            rubberScale.MeteringComplete += new RubberStation.ScaleEventArgs(rubberScale_MeteringComplete);
            rubberScale.DischargeComplete += new RubberStation.ScaleEventArgs(rubberScale_DischargeComplete);
            rubberScale.WeighingRecord += new RubberStation.WeighingRecordEventArgs(rubberScale_WeighingRecord);
            rubberScale.ScaleWeighingRecordBarcode += new RubberStation.WeighingRecordEventArgs(rubberScale_ScaleWeighingRecordBarcode);
            rubberScale.MiddleDischargeComplete += new RubberStation.ScaleEventArgs(rubberScale_MiddleDischargeComplete);
            rubberScale.ManualComplete += new RubberStation.ScaleEventArgs(rubberScale_ManualComplete);
        }

       // 检测系统是否PLC启动
        protected override  void ON_PLCRunning()
        {
            // Starts a run when the PLC reports running. With at least one loaded work order, it
            // prepares the next batch of listWorkOrders[0], records order state 2 and starts scale
            // metering. When a rubber scale exists, it also loads and starts the rubber formula. A
            // failed batch build sets IDLE and turns system-ready off. An empty work-order list
            // only turns system-ready off.
            base.ON_PLCRunning();

            // Nothing can start without a loaded work order, since the batch formula is built from
            // listWorkOrders[0].
            if (listWorkOrders.Count > 0)
            {
                // UpdateCurrentBatchFormula selects the work order by LineNo and numbers the batch
                // as that order's stored CurrentBatch + 1.
                bool BFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                if (BFormula)
                {
                    try
                    {
                        // A failure while recording state 2 is logged and does not stop the start
                        // sequence below.
                        ON_UpdateWorkOrderState(new WorkOrderModel()
                        {
                            OrderState = 2,
                            WorkOrderNo = listWorkOrders[0].WorkOrderNo,
                        });

                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.工厂模式);
                    }

                    // Cuts the first slice for each automatic scale and sets its metering flag. If
                    // no slice can be made, BatchStartMetering turns system-ready off itself, and
                    // MState below is still set to RUNNING.
                    BatchStartMetering();

                    if ( SystemSetting.RubberScaleExist )
                    {
                        // Refreshes the process-step list of this work order before the rubber
                        // side checks steps against it.
                        UpdateWorkerProcess(listWorkOrders[0].WorkOrderNo);

                        RealTimeValue.processNotify.UpdateShowProcess();

                        if (listWorkOrders.Count > 0)
                        {
                            // Appends the next rubber batch only while CurrentRubberBatch is below
                            // the order's FinishBatch. Otherwise the list keeps whatever it
                            // already holds.
                            UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }

                        // Rubber metering starts only when a section is waiting in DownloadFormula
                        // and none is discharging or metering, so one rubber section is weighed at
                        // a time. The first waiting section in list order is promoted to Metering,
                        // and its Section number is published for display.
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                        {
                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                            {
                                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                                {
                                    listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;

                                    RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                                    rubberScale.MeteringRun();
                                }      
                            }
                        }
                    }

                    // MState becomes RUNNING once a batch formula was built, whatever happened in
                    // the metering and rubber steps above.
                    MState = RunningState.RUNNING;
                }
                else
                {
                    // The work order's line had no matching formula, so the station is left idle
                    // and system-ready is dropped.
                    MState = RunningState.IDLE;
                    ON_SystemReadyOFF();
                }
            }
            else
            {
                ON_SystemReadyOFF();
            }
        }

       // 三菱写入新配方启动检测报工启动后P监听启动

        protected override void ON_CallA()
        {
            // Handles call A. The first line number in strLineNo is queued in FeedingSelectQueue
            // once, and only when ISMoreSectionFeedingSelect reports the scales ready for middle
            // discharge (and, with a rubber scale, the process step allows it). Queuing is
            // followed at once by an attempt to start the discharge.
            base.ON_CallA();

            // LLine0开始排料
            if (strLineNo.Length != 0)
            {
                // The duplicate check stops a repeated call A for the same line from queuing
                // twice. The queue is emptied in ON_ScaleMiddleDischargeComplete when a whole
                // discharge step finishes.
                if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                {
                    if (ISMoreSectionFeedingSelect())
                    {
                        FeedingSelectQueue.Add(new CallSelect() { LineNo = strLineNo[0] });

                        // MiddleStartDischarge starts the scales only while FeedingSelectQueue is
                        // non-empty, so the Add has to come first.
                        MiddleStartDischarge();
                    }
                }
            }
        }

        protected override void ON_CallB()
        {
            base.ON_CallB();
        }

        protected override void ON_ScaleMeteringFlag(bool BMetering)
        {
            base.ON_ScaleMeteringFlag(BMetering);
        }

        protected override void ON_Reset()
        {
            // After the base reset, the production and rubber display state is released, including
            // the rubber display's list.
            base.ON_Reset();

            RealTimeValue.currentProductionNotify.Dispose();

            RealTimeValue.currentRubberNotify.Dispose();

            RealTimeValue.currentRubberNotify.DisposeList();

            // BeginInvoke queues the Clear on the application dispatcher and returns at once. The
            // clear therefore runs on the dispatcher thread, possibly after ON_Reset has returned,
            // whatever thread called ON_Reset.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                RealTimeValue.listRubberMaterialNotifys.Clear();
            }));
        }

       // 称台料斗更新报表
        protected override void ON_ScaleMeteringComplete(string ScaleType)
        {
            try
            {
                // Called when a scale finishes metering; it decides whether the scale may
                // discharge now. If a section of that scale is still in MiddleDischarge, the
                // section is parked as MoreSectionDischargeWait and no flag is sent;
                // MiddleDischargeJudge treats that state as ready. Otherwise DischargeFlag("0")
                // goes to the scale named by ScaleType.
                base.ON_ScaleMeteringComplete(ScaleType);

                // ScaleType is the formula-type code: "1" for HostScale, "2" for DeputyScale, "3"
                // for LiquidScale. If the batch has no formula of that type, nothing is done.
                ScaleFormulaType  model = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (model != null)
                {
                    // Only the first section in MiddleDischarge is parked. The log line notes that
                    // the middle bucket still holds material and the scale is waiting.
                    SectionFormula itemSectionFormula = model.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MiddleDischarge).FirstOrDefault();

                    if (itemSectionFormula != null)
                    {
                        itemSectionFormula.meteringState = MeteringState.MoreSectionDischargeWait;

                        arrLog = new ArrayList();
                        arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);
                    }
                    else
                    {
                        // Codes other than "1" to "3" match no case and send no flag.
                        // ALLScaleDischargeComplete sends the same DischargeFlag("0") later to
                        // scales that are then free.
                        switch (ScaleType)
                        {
                            case "1":

                                arrLog = new ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                                HostScale.DischargeFlag("0");
                                break;
                            case "2":

                                arrLog = new ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":

                                arrLog = new ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                                LiquidScale.DischargeFlag("0");
                                break;
                        }
                    }
                }
                else
                {

                }


            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }


        // 排料完成 
        private int ProcessSection = 0;

        protected override void ON_ScaleDischargeComplete(string ScaleType)
        {
            // The base handler runs before this class's follow-up, so its handling of the
            // discharge event comes first.
            base.ON_ScaleDischargeComplete(ScaleType);

            try
            {
                // First the template's remaining weight for this scale is recalculated from actual
                // values, so the next slice cut by UpdateEachWeight reflects what was really
                // dosed. Only then is the check started on the matching scale.
                UpdateTargetWeight(ScaleType);

                switch (ScaleType)
                {
                    case "1":

                        arrLog = new ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                        // Starts the check on the scale named by the code. The log notes that the
                        // middle bucket and its tolerance are read. Unknown codes do nothing.
                        HostScale.CheckWeighing();
                        break;
                    case "2":

                        arrLog = new ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                        DeputyScale.CheckWeighing();
                        break;
                    case "3":

                        arrLog = new ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表, ScaleType);

                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }

        // 计量完成 开始下料
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            // Called after a scale's check completes. The base handler runs first.
            base.ON_ScaleMiddleCheckComplete(ScaleType);

            try
            {
                // Cuts another slice from this scale's remaining weight. Only if a slice was
                // created does the scale get MeteringFlag("1"), so a scale whose weight is used up
                // gets no new metering request.
                if (UpdateEachWeight(ScaleType))
                {
                    switch (ScaleType)
                    {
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

                // Runs whether or not a new slice was made, so a pending middle discharge for the
                // current step is tried after every check.
                MiddleStartDischarge();

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }

        }
       
         // 排料状态完成
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            // Decides whether the current step, AutoScaleStep, has finished. It has when every
            // automatic scale's section at that DischargeIndex is MiddleDischargeComplete. A scale
            // with no section at that index does not hold the step back. Example: at step 2, if
            // HostScale's index-2 section is complete and DeputyScale has no index 2, the step
            // counts as finished.
            base.ON_ScaleMiddleDischargeComplete(ScaleType);

            try
            {
                bool IsscaleFormulaType = true;

                // Only formula types marked AutoDischarge are checked, that is codes "1" to "3" as
                // set by UpdateCurrentBatchFormula.
                foreach (var itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {

                    if (itemFormulaType.listSectionFormulas.Where(sms => (sms.DischargeIndex == AutoScaleStep)
                        && sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                    {
                        IsscaleFormulaType = false;
                        break;
                    }
                }

                // When a step finishes, both discharge lights are turned off (only if they are
                // on), the step is logged, and the feeding queue is emptied so the next call A can
                // queue again. Then the base discharge-complete handshake runs.
                if (IsscaleFormulaType)
                {
                    if (RealTimeValue.lightsNotify.ADischarge)
                    {
                        ON_ADischargeOFF();
                    }

                    if (RealTimeValue.lightsNotify.ADischargeReady)
                    {
                        ON_ADischargeReadyOFF();
                    }

                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                    FeedingSelectQueue.Clear();

                    ON_DischargeCompleteRun();
                }

                // Called for both outcomes. With every slice done it closes the batch. Otherwise
                // it re-sends discharge flags to scales whose middle bucket is no longer busy.
                ALLScaleDischargeComplete(IsscaleFormulaType);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }

        /// <summary>
        /// Pass-through override, called from ON_ScaleMiddleDischargeComplete when a discharge step
        /// finishes.
        /// </summary>
        protected override void ON_DischargeCompleteRun()
        {
            base.ON_DischargeCompleteRun();
        }

        protected override void ON_RemoteDischargeCompleteRun()
        {
            base.ON_RemoteDischargeCompleteRun();
        }

        protected override void ON_UpdateWorkBatch()
        {
            base.ON_UpdateWorkBatch();
        }

        /// <summary>
        /// Cuts the next slice from each automatic scale's TimeFormula template, which holds the
        /// weight still to be dosed per conduit. ScaleType "" covers every automatic scale; any
        /// other value covers only the matching one. A scale is skipped if it already has a
        /// DownloadFormula slice waiting, or if SystemSetting.ScaleEachWeight has no entry for it.
        /// Returns true if any scale got a new slice. An exception is logged and returns false, and
        /// template changes made before it are kept.
        /// </summary>
        private bool UpdateEachWeight(string ScaleType)
        {
            try
            {
                bool BEachWeight = false;

                if (CurrentWorkOrder.listScaleFormulas != null)
                {

                    foreach (ScaleFormulaType itemFormulaPartType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        // The empty string acts as a wildcard here, which is how
                        // BatchStartMetering slices every scale in one call.
                        if (ScaleType == "" || itemFormulaPartType.FormulaType == ScaleType)
                        {
                            // At most one slice per scale can wait in DownloadFormula. A scale
                            // whose previous slice has not moved on is left untouched.
                            if (itemFormulaPartType.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.DownloadFormula).Count() == 0)
                            {
                                // The template is the section UpdateCurrentBatchFormula created in
                                // state TimeFormula at DischargeIndex 0.
                                SectionFormula itemFormula = itemFormulaPartType.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.TimeFormula).FirstOrDefault();

                                if (itemFormula != null)
                                {
                                    // Only conduits with weight left share the slice, so the
                                    // per-conduit target grows as conduits run out. When the count
                                    // is zero the scale is finished and gets no slice.
                                    int ConduitNoCount = itemFormula.listFormulaDetails.Where(w => w.Weight > 0).Count();
                                    if (ConduitNoCount > 0)
                                    {
                                        // Each new slice is numbered after the highest
                                        // DischargeIndex so far. The template has index 0, so the
                                        // first slice is 1. MiddleDischargeJudge discharges slices
                                        // in increasing index.
                                        int MaxDischargeIndex = itemFormulaPartType.listSectionFormulas.Max(di => di.DischargeIndex);

                                        if (SystemSetting.ScaleEachWeight.Keys.Contains(itemFormulaPartType.FormulaType))
                                        {

                                            SectionFormula itemNewSectionFormula = new SectionFormula();
                                            itemNewSectionFormula.Section = itemFormula.Section;
                                            itemNewSectionFormula.DischargeIndex = MaxDischargeIndex + 1;
                                            itemNewSectionFormula.Interval = itemFormula.Interval;
                                            itemNewSectionFormula.meteringState = MeteringState.DownloadFormula;
                                            itemNewSectionFormula.listFormulaDetails = new List<FormulaDetail>();

                                            // The configured weight per slice is split evenly over
                                            // the conduits still needing material and rounded to
                                            // two decimals; decimal Math.Round sends ties to even.
                                            // Example: ScaleEachWeight 30 with remainders 50 and
                                            // 20 gives a target of 15, leaving 35 and 5. The next
                                            // slice takes 15 and 5, leaving 20 and 0. Then one
                                            // conduit remains, the target is 30, and the slice
                                            // takes the last 20.
                                            Decimal TargetWeight = Math.Round(SystemSetting.ScaleEachWeight[itemFormulaPartType.FormulaType] / ConduitNoCount, 2);

                                            foreach (FormulaDetail itemFormula1 in itemFormula.listFormulaDetails)
                                            {
                                                FormulaDetail itemFormulaDetail = new FormulaDetail();
                                                itemFormulaDetail.ConduitNoSort = itemFormula1.ConduitNoSort;
                                                itemFormulaDetail.ConduitNo = itemFormula1.ConduitNo;
                                                itemFormulaDetail.AreaNo = itemFormula1.AreaNo;
                                                itemFormulaDetail.BarrelNo = itemFormula1.BarrelNo;
                                                itemFormulaDetail.Batch = itemFormula1.Batch;
                                                // Details are stamped with the batch being run, not
                                                // the batch number stored in the template row.
                                                itemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                                itemFormulaDetail.FormulaType = itemFormula1.FormulaType;
                                                itemFormulaDetail.LineNo = itemFormula1.LineNo;
                                                itemFormulaDetail.MaterialNo = itemFormula1.MaterialNo;                                          

                                                // A conduit with nothing left still gets a zeroed
                                                // row, so every slice has the same conduit rows as
                                                // the template.
                                                if (itemFormula1.Weight == 0)
                                                {
                                                    itemFormulaDetail.Weight = 0;
                                                    itemFormulaDetail.Speed = 0;
                                                    itemFormulaDetail.Drop = 0;
                                                    itemFormulaDetail.StopValue = 0;
                                                    itemFormulaDetail.OverproofUp = 0;
                                                    itemFormulaDetail.OverproofDown = 0;
                                                    itemFormulaDetail.BarrelNo = 0;
                                                }
                                                else
                                                {
                                                    // When the target covers the whole remainder, the
                                                    // slice takes exactly the remainder. The template's
                                                    // Speed, Drop, StopValue and OverproofDown are
                                                    // offsets; here they become setpoints below the
                                                    // slice weight, clamped at 0, and OverproofUp
                                                    // becomes weight plus tolerance. Example: weight 5,
                                                    // Drop 2, OverproofDown 8 gives Drop 3 and
                                                    // OverproofDown 0.
                                                    if (TargetWeight >= itemFormula1.Weight)
                                                    {
                                                        itemFormulaDetail.Weight = itemFormula1.Weight;
                                                        itemFormulaDetail.Speed = itemFormula1.Weight - itemFormula1.Speed > 0 ? itemFormula1.Weight - itemFormula1.Speed : 0;
                                                        itemFormulaDetail.Drop = itemFormula1.Weight - itemFormula1.Drop > 0 ? itemFormula1.Weight - itemFormula1.Drop : 0;
                                                        itemFormulaDetail.StopValue = itemFormula1.Weight - itemFormula1.StopValue > 0 ? itemFormula1.Weight - itemFormula1.StopValue : 0;
                                                        itemFormulaDetail.OverproofUp = itemFormula1.Weight + itemFormula1.OverproofUp;
                                                        itemFormulaDetail.OverproofDown = itemFormula1.Weight - itemFormula1.OverproofDown > 0 ? itemFormula1.Weight - itemFormula1.OverproofDown : 0;
                                                        // Taking the whole remainder empties this conduit in
                                                        // the template, so later slices skip it.
                                                        itemFormula1.Weight = 0;
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the slice takes the target and the
                                                        // offsets are applied to the target in the same
                                                        // clamped way.
                                                        itemFormulaDetail.Weight = TargetWeight;                            
                                                        itemFormulaDetail.Speed = TargetWeight - itemFormula1.Speed > 0 ? TargetWeight - itemFormula1.Speed : 0;
                                                        itemFormulaDetail.Drop = TargetWeight - itemFormula1.Drop > 0 ? TargetWeight - itemFormula1.Drop : 0;
                                                        itemFormulaDetail.StopValue = TargetWeight - itemFormula1.StopValue > 0 ? TargetWeight - itemFormula1.StopValue : 0;
                                                        itemFormulaDetail.OverproofUp = TargetWeight + itemFormula1.OverproofUp;
                                                        itemFormulaDetail.OverproofDown = TargetWeight - itemFormula1.OverproofDown > 0 ? TargetWeight - itemFormula1.OverproofDown : 0;
                                                        // The template keeps the difference until
                                                        // UpdateTargetWeight replaces it with a value based
                                                        // on actual readings.
                                                        itemFormula1.Weight = itemFormula1.Weight - TargetWeight;
                                                    }
                                                }

                                                itemFormulaDetail.Section = itemFormula1.Section;
                                                itemFormulaDetail.Sequence = itemFormula1.Sequence;
                                                itemFormulaDetail.BucketNo = itemFormula1.BucketNo;
                                                itemFormulaDetail.WorkOrderNo = itemFormula1.WorkOrderNo;
                                                itemFormulaDetail.BucketGroupNo = itemFormula1.BucketGroupNo;
                                                itemNewSectionFormula.listFormulaDetails.Add(itemFormulaDetail);
                                            }

                                            // Appending to the live list is what makes the slice
                                            // visible to BatchStartMetering, MiddleDischargeJudge
                                            // and the discharge checks.
                                            itemFormulaPartType.listSectionFormulas.Add(itemNewSectionFormula);

                                            BEachWeight = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // 没有配方时间排料配方 -- 异常
                                }  
                            }
                        }
                    }
                }

                return BEachWeight;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                return false;
            }
        }

        // 更新当前批次配方
       protected override bool UpdateCurrentBatchFormula(string LineNo)
        {
            try
            {
                // Rebuilds CurrentWorkOrder for the next batch of the work order on LineNo. Each
                // scale's formula is reduced to one TimeFormula template section at DischargeIndex
                // 0, and UpdateEachWeight later cuts dosing slices from it. Returns true once
                // rebuilt; returns false when no work order uses the line or an exception occurs.
                WorkOrder itemWorkOrder = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                // CurrentWorkOrder is cleared before the lookup, so an unknown line leaves it
                // empty as well as returning false.
                CurrentWorkOrder.WorkOrderClear();

                if (itemWorkOrder != null)
                {
                    CurrentWorkOrder.LineNo = itemWorkOrder.LineNo;
                    CurrentWorkOrder.WorkOrderNo = itemWorkOrder.WorkOrderNo;
                    CurrentWorkOrder.Batch = itemWorkOrder.Batch;
                    CurrentWorkOrder.isComplete = itemWorkOrder.isComplete;
                    CurrentWorkOrder.FinishBatch = itemWorkOrder.FinishBatch;
                    // The batch being prepared is the order's stored CurrentBatch + 1. Example:
                    // stored 3 means batch 4 is prepared, and ALLScaleDischargeComplete writes 4
                    // back to listWorkOrders[0] once that batch completes.
                    CurrentWorkOrder.CurrentBatch = itemWorkOrder.CurrentBatch + 1;
                    CurrentWorkOrder.StartBatch = itemWorkOrder.StartBatch;

                    // The production display gets the same work-order values. Its Batch is the
                    // order's FinishBatch.
                    RealTimeValue.currentProductionNotify.LineNo = itemWorkOrder.LineNo;
                    RealTimeValue.currentProductionNotify.WorkOrderNo = itemWorkOrder.WorkOrderNo;
                    RealTimeValue.currentProductionNotify.FormulaNo = itemWorkOrder.FormulaNo;
                    RealTimeValue.currentProductionNotify.Batch = itemWorkOrder.FinishBatch;
                    RealTimeValue.currentProductionNotify.CurrentBatch = itemWorkOrder.CurrentBatch + 1;

                    // The formula list is replaced, not merged, so no slice or state from the
                    // previous batch survives.
                    CurrentWorkOrder.listScaleFormulas = new List<ScaleFormulaType>();

                    foreach (ScaleFormulaType itemFormulaPartType in itemWorkOrder.listScaleFormulas)
                    {
                        ScaleFormulaType itemnewFormulaPartType = new ScaleFormulaType();
                        itemnewFormulaPartType.listSectionFormulas = new List<SectionFormula>();
                        itemnewFormulaPartType.FormulaType = itemFormulaPartType.FormulaType;

                        // Codes "1", "2" and "3" become AutoDischarge and are driven by this
                        // class. Every other code becomes ManualDischarge and is skipped by all
                        // the AutoDischarge filters in this class.
                        switch (itemFormulaPartType.FormulaType)
                        {
                            case "1":
                                itemnewFormulaPartType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "2":
                                itemnewFormulaPartType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "3":
                                itemnewFormulaPartType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            default:
                                itemnewFormulaPartType.FormulaTypeSelection = FormulaTypes.ManualDischarge;
                                break;
                        }

                        foreach (SectionFormula itemFormula in itemFormulaPartType.listSectionFormulas)
                        {
                            SectionFormula itemSectionFormula = new SectionFormula();
                            itemSectionFormula.Section = itemFormula.Section;
                            // DischargeIndex 0 together with TimeFormula marks the template.
                            // MiddleDischargeJudge and ALLScaleDischargeComplete exclude that
                            // state from pending work.
                            itemSectionFormula.DischargeIndex = 0;
                            itemSectionFormula.Interval = itemFormula.Interval;
                            itemSectionFormula.meteringState = MeteringState.TimeFormula;
                            itemSectionFormula.listFormulaDetails = new List<FormulaDetail>();

                            if (itemnewFormulaPartType.FormulaTypeSelection == FormulaTypes.AutoDischarge)
                            {
                                // For automatic scales the template has one row per entry of
                                // strConduitNo, in that order, with ConduitNoSort counting from 1.
                                // A conduit the formula does not use keeps zero weights. If
                                // several formula rows name the same conduit, the last one wins.
                                for (int iLineNo = 0; iLineNo < strConduitNo.Length; iLineNo++)
                                {
                                    FormulaDetail itemFormulaDetail = new FormulaDetail();
                                    itemFormulaDetail.ConduitNoSort = iLineNo + 1;
                                    itemFormulaDetail.ConduitNo = strConduitNo[iLineNo];
                                    // 13 is only a default for conduits the formula does not
                                    // mention. A matching row overwrites it with its own Sequence.
                                    itemFormulaDetail.Sequence = 13;

                                    foreach (FormulaDetail itemFormula1 in itemFormula.listFormulaDetails)
                                    {
                                       if (itemFormula1.ConduitNo ==strConduitNo[iLineNo])
                                       {
                                            itemFormulaDetail.AreaNo = itemFormula1.AreaNo;
                                            itemFormulaDetail.BarrelNo = itemFormula1.BarrelNo;
                                            itemFormulaDetail.Batch = itemFormula1.Batch;
                                            itemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                            itemFormulaDetail.Drop = itemFormula1.Drop;
                                            itemFormulaDetail.FormulaType = itemFormula1.FormulaType;
                                            itemFormulaDetail.LineNo = itemFormula1.LineNo;
                                            itemFormulaDetail.MaterialNo = itemFormula1.MaterialNo;                                           
                                            itemFormulaDetail.OverproofDown = itemFormula1.OverproofDown;
                                            itemFormulaDetail.OverproofUp = itemFormula1.OverproofUp;
                                            itemFormulaDetail.Section = itemFormula1.Section;
                                            itemFormulaDetail.Sequence = itemFormula1.Sequence;
                                            itemFormulaDetail.Speed = itemFormula1.Speed;
                                            itemFormulaDetail.StopValue = itemFormula1.StopValue;
                                            itemFormulaDetail.Weight = itemFormula1.Weight;
                                            // OriginalWeight keeps the full batch weight per
                                            // conduit, while Weight is used up slice by slice.
                                            // UpdateTargetWeight subtracts actual values from
                                            // OriginalWeight to reset Weight.
                                            itemFormulaDetail.OriginalWeight = itemFormula1.Weight;
                                            itemFormulaDetail.WorkOrderNo = itemFormula1.WorkOrderNo;
                                            itemFormulaDetail.BucketNo = itemFormula1.BucketNo;
                                            itemFormulaDetail.BucketGroupNo = itemFormula1.BucketGroupNo;
                                       }
                                    }

                                    itemSectionFormula.listFormulaDetails.Add(itemFormulaDetail);
                                }
                            }
                            else
                            {
                                // Manual-discharge types copy the formula rows as they are, in
                                // source order, without OriginalWeight or BucketGroupNo.
                                foreach (FormulaDetail itemFormula1 in itemFormula.listFormulaDetails)
                                {
                                    FormulaDetail itemFormulaDetail = new FormulaDetail();
                                    itemFormulaDetail.ConduitNoSort = itemFormula1.ConduitNoSort;
                                    itemFormulaDetail.ConduitNo = itemFormula1.ConduitNo;
                                    itemFormulaDetail.AreaNo = itemFormula1.AreaNo;
                                    itemFormulaDetail.BarrelNo = itemFormula1.BarrelNo;
                                    itemFormulaDetail.Batch = itemFormula1.Batch;
                                    itemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                    itemFormulaDetail.Drop = itemFormula1.Drop;
                                    itemFormulaDetail.FormulaType = itemFormula1.FormulaType;
                                    itemFormulaDetail.LineNo = itemFormula1.LineNo;
                                    itemFormulaDetail.MaterialNo = itemFormula1.MaterialNo;
                                    itemFormulaDetail.OverproofDown = itemFormula1.OverproofDown;
                                    itemFormulaDetail.OverproofUp = itemFormula1.OverproofUp;
                                    itemFormulaDetail.Section = itemFormula1.Section;
                                    itemFormulaDetail.Sequence = itemFormula1.Sequence;
                                    itemFormulaDetail.Speed = itemFormula1.Speed;
                                    itemFormulaDetail.StopValue = itemFormula1.StopValue;
                                    itemFormulaDetail.Weight = itemFormula1.Weight;
                                    itemFormulaDetail.WorkOrderNo = itemFormula1.WorkOrderNo;
                                    itemFormulaDetail.BucketNo = itemFormula1.BucketNo;

                                    itemSectionFormula.listFormulaDetails.Add(itemFormulaDetail);
                                }
                            }

                            itemnewFormulaPartType.listSectionFormulas.Add(itemSectionFormula);
                            // Only the first section of each formula type is copied; further
                            // sections in the source are not used to build the batch.
                            break;
                        }

                        CurrentWorkOrder.listScaleFormulas.Add(itemnewFormulaPartType);
                    }

                    
                    // Called after the whole formula is rebuilt, so the base sees the complete new
                    // batch.
                    ON_UpdateWorkBatch();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                return false;
            }
        }
       protected override bool UpdateCurrentBatchRubberFormula(string WorkOrderNo)
        {
            try
            {
                // Appends the next rubber batch to listRubberSectionFormulaModels from the work
                // order's formula type "0". Returns false only when the order has no type "0"
                // formula or an exception occurs. A missing work order or a finished rubber run
                // still returns true.
                WorkOrder itemWorkOrder = listWorkOrders.Where(ln => ln.WorkOrderNo == WorkOrderNo).FirstOrDefault();
                if (itemWorkOrder != null)
                {
                    ScaleFormulaType itemFormulaPartType = itemWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == "0").FirstOrDefault();
                    if (itemFormulaPartType != null)
                    {
                        // New rubber sections are added only while CurrentRubberBatch is below
                        // FinishBatch. Example: at 2 of 3 the counter becomes 3 and every section
                        // is appended; a further call adds nothing.
                        if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < itemWorkOrder.FinishBatch)
                        {
                            RealTimeValue.currentRubberNotify.CurrentRubberBatch++;

                            // 胶料桶
                            foreach (SectionFormula itemFormula in itemFormulaPartType.listSectionFormulas)
                            {
                                SectionFormula itemSectionFormula = new SectionFormula();

                                // The rubber display fields are written on every loop pass with
                                // the same work-order values.
                                RealTimeValue.currentRubberNotify.WorkOrderNo = itemWorkOrder.WorkOrderNo;
                                RealTimeValue.currentRubberNotify.Batch = itemWorkOrder.Batch;
                                RealTimeValue.currentRubberNotify.FinishBatch = itemWorkOrder.FinishBatch;
                                RealTimeValue.currentRubberNotify.FormulaNo = itemWorkOrder.FormulaNo;

                                if (itemFormulaPartType.listSectionFormulas.Count > 0)
                                {
                                    // The highest Section number gives the display the number of
                                    // rubber sections.
                                    RealTimeValue.currentRubberNotify.CurrentRubberMaxSection = itemFormulaPartType.listSectionFormulas.Max(sm => sm.Section);
                                }

                                // Each section carries the rubber batch number, while its detail
                                // rows carry CurrentWorkOrder.CurrentBatch; the two can differ.
                                itemSectionFormula.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                                itemSectionFormula.Section = itemFormula.Section;
                                itemSectionFormula.Interval = itemFormula.Interval;
                                // New sections enter as DownloadFormula. ON_PLCRunning and the
                                // rubber handlers promote the first one to Metering when the
                                // station is free.
                                itemSectionFormula.rubberMeteringState = MeteringState.DownloadFormula;
                                itemSectionFormula.listFormulaDetails = new List<FormulaDetail>();

                                foreach (FormulaDetail itemFormula1 in itemFormula.listFormulaDetails)
                                {
                                    FormulaDetail itemFormulaDetail = new FormulaDetail();
                                    itemFormulaDetail.ConduitNo = itemFormula1.ConduitNo;
                                    itemFormulaDetail.ConduitNoSort = itemFormula1.ConduitNoSort;
                                    itemFormulaDetail.AreaNo = itemFormula1.AreaNo;
                                    itemFormulaDetail.BarrelNo = itemFormula1.BarrelNo;
                                    itemFormulaDetail.Batch = itemFormula1.Batch;
                                    itemFormulaDetail.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                    // Drop, OverproofDown and StopValue become setpoints below the
                                    // weight, clamped at 0, and OverproofUp becomes weight plus
                                    // tolerance; Speed is copied unchanged. Example: weight 10
                                    // with Drop 0.5 gives Drop 9.5.
                                    itemFormulaDetail.Drop = itemFormula1.Weight - itemFormula1.Drop > 0 ? itemFormula1.Weight - itemFormula1.Drop : 0;                                   
                                    itemFormulaDetail.FormulaType = itemFormula1.FormulaType;
                                    itemFormulaDetail.LineNo = itemFormula1.LineNo;
                                    itemFormulaDetail.MaterialNo = itemFormula1.MaterialNo;
                                    itemFormulaDetail.MaterialType = itemFormula1.MaterialType;
                                    itemFormulaDetail.OverproofDown = itemFormula1.Weight - itemFormula1.OverproofDown > 0 ? itemFormula1.Weight - itemFormula1.OverproofDown : 0;                                    
                                    itemFormulaDetail.OverproofUp = itemFormula1.Weight + itemFormula1.OverproofUp;
                                    itemFormulaDetail.Section = itemFormula1.Section;
                                    itemFormulaDetail.Sequence = itemFormula1.Sequence;
                                    itemFormulaDetail.Speed = itemFormula1.Speed;
                                    itemFormulaDetail.StopValue = itemFormula1.Weight - itemFormula1.StopValue > 0 ? itemFormula1.Weight - itemFormula1.StopValue : 0;
                                    itemFormulaDetail.Weight = itemFormula1.Weight;
                                    itemFormulaDetail.WorkOrderNo = itemFormula1.WorkOrderNo;
                                    // Each material row starts as WaitMetering.
                                    itemFormulaDetail.materialMeteringState = MaterialMeteringState.WaitMetering;
                                    itemSectionFormula.listFormulaDetails.Add(itemFormulaDetail);
                                }

                                // Sections are appended, so leftovers from an earlier batch remain
                                // in the list until cleared or removed.
                                listRubberSectionFormulaModels.Add(itemSectionFormula);
                            }
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {

                }

                return true;
            } 
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                return false;
            }
        }
        protected override bool UpdateWorkerProcess(string WorkderOrderNo)
        {
            return base.UpdateWorkerProcess(WorkderOrderNo);
        }

        protected override void GetWorkOrder(string[] strLineNo)
        {
            try
            {
                // Loads work orders for the given lines from the database and appends them to
                // listWorkOrders. Rows are grouped by line, work order, batch counts and formula
                // number into one WorkOrder each, then by FormulaType into ScaleFormulaType, then
                // by Section and Interval into SectionFormula. Process records are then attached
                // per work order. Any exception is logged, and orders added before it stay in the
                // list.
                DataSet dsFormulaDetail = b_WorkOrder.GetWorkOrderDetail(strLineNo);
                if (dsFormulaDetail != null && dsFormulaDetail.Tables.Count > 0)
                {
                    var listFormulaDetails = chFormulaModel.ConvertToList(dsFormulaDetail.Tables[0]);

                    var FormulaPartType = listFormulaDetails.GroupBy(lw => new
                        {
                            lw.LineNo,
                            lw.WorkOrderNo,
                            lw.Batch,
                            lw.CurrentBatch,
                            lw.StartBatch,
                            lw.FormulaNo
                        });

                    foreach (var item in FormulaPartType)
                    {
                        // 工单
                        WorkOrder itemWorkOrder = new WorkOrder();
                        itemWorkOrder.listScaleFormulas = new List<ScaleFormulaType>();
                        itemWorkOrder.LineNo = item.Key.LineNo;
                        itemWorkOrder.WorkOrderNo = item.Key.WorkOrderNo;
                        itemWorkOrder.FormulaNo = item.Key.FormulaNo;
                        itemWorkOrder.Batch = item.Key.Batch;
                        // FinishBatch starts equal to Batch and isComplete is true.
                        // ALLScaleDischargeComplete stops running the order once CurrentBatch
                        // reaches FinishBatch.
                        itemWorkOrder.FinishBatch = item.Key.Batch;
                        itemWorkOrder.isComplete = true;
                        itemWorkOrder.CurrentBatch = item.Key.CurrentBatch;
                        // The rubber batch counter of the order starts at the same stored batch
                        // count as the scales.
                        itemWorkOrder.RubberCurrentBatch = item.Key.CurrentBatch;
                        itemWorkOrder.StartBatch = item.Key.StartBatch;
                        itemWorkOrder.FormulaNo = item.Key.FormulaNo;

                        //胶料桶批次数
                        RealTimeValue.currentRubberNotify.CurrentRubberBatch = item.Key.CurrentBatch;

                        var FormulaType = item.ToList().GroupBy(ft => new
                            {                               
                                ft.FormulaType
                            });

                        // 配方类型
                        foreach (var itemPart in FormulaType)
                        {
                            ScaleFormulaType itemFormulaPartType = new ScaleFormulaType();
                            itemFormulaPartType.FormulaType = itemPart.Key.FormulaType;        // 室号设置
                            itemFormulaPartType.listSectionFormulas = new List<SectionFormula>();

                            // Rows with the same Section but a different Interval become separate
                            // sections.
                            var itemSectionFormula = itemPart.ToList().GroupBy(se => new
                                {
                                    se.Section,
                                    se.Interval
                                });

                            // 各段配方
                            foreach (var item1 in itemSectionFormula)
                            {
                                SectionFormula itemFormula = new SectionFormula();
                                itemFormula.Section = item1.Key.Section;
                                itemFormula.Interval = item1.Key.Interval;
                                itemFormula.listFormulaDetails = new List<FormulaDetail>();

                                // 段配方明细
                                foreach (FormulaDetail itemFormulaDetail in item1.ToList())
                                {
                                    // Each row is copied into a new FormulaDetail so the work
                                    // order does not hold the converted rows themselves.
                                    FormulaDetail itemdbFormulaDetail = new FormulaDetail();                                 
                                    itemdbFormulaDetail.MaterialNo = itemFormulaDetail.MaterialNo;                                   
                                    itemdbFormulaDetail.MaterialType = itemFormulaDetail.MaterialType;
                                    itemdbFormulaDetail.Weight = itemFormulaDetail.Weight;                                    
                                    itemdbFormulaDetail.AreaNo = itemFormulaDetail.AreaNo;
                                    itemdbFormulaDetail.BarrelNo = itemFormulaDetail.BarrelNo;
                                    itemdbFormulaDetail.Batch = itemFormulaDetail.Batch;
                                    itemdbFormulaDetail.ConduitNo = itemFormulaDetail.ConduitNo;
                                    itemdbFormulaDetail.ConduitNoSort = itemFormulaDetail.ConduitNoSort;
                                    itemdbFormulaDetail.CurrentBatch = itemFormulaDetail.CurrentBatch;
                                    itemdbFormulaDetail.Drop = itemFormulaDetail.Drop;
                                    itemdbFormulaDetail.FormulaType = itemFormulaDetail.FormulaType;
                                    itemdbFormulaDetail.LineNo = itemFormulaDetail.LineNo;                         
                                    itemdbFormulaDetail.OverproofDown = itemFormulaDetail.OverproofDown;
                                    itemdbFormulaDetail.OverproofUp = itemFormulaDetail.OverproofUp;
                                    itemdbFormulaDetail.Section = itemFormulaDetail.Section;
                                    itemdbFormulaDetail.Speed = itemFormulaDetail.Speed;
                                    itemdbFormulaDetail.StopValue = itemFormulaDetail.StopValue;
                                    itemdbFormulaDetail.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                    itemdbFormulaDetail.Sequence = itemFormulaDetail.Sequence;
                                    itemdbFormulaDetail.BucketNo = itemFormulaDetail.BucketNo;
                                    itemdbFormulaDetail.BucketGroupNo = itemFormulaDetail.BucketGroupNo;

                                    itemFormula.listFormulaDetails.Add(itemdbFormulaDetail);
                                }

                                itemFormulaPartType.listSectionFormulas.Add(itemFormula);
                            }

                            itemWorkOrder.listScaleFormulas.Add(itemFormulaPartType);
                        }

                        // listWorkOrders is not cleared here, so repeated calls add to what is
                        // already loaded.
                        listWorkOrders.Add(itemWorkOrder);
                    }

                    // 获取工艺记录
                    if (listWorkOrders.Count > 0)
                    {
                        // Process steps for all loaded orders are fetched in one call by their
                        // work-order numbers.
                        DataSet dsWorkOrderProcess = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                        if (dsWorkOrderProcess.Tables.Count > 0)
                        {
                            List<WorkOrderProcess> listWorkOrderProcess = chWorkOrderProcess.ConvertToList(dsWorkOrderProcess.Tables[0]);

                            var variable = listWorkOrderProcess.GroupBy(lw => new { lw.WorkOrderNo });

                            foreach (var item in variable)
                            {
                                // Process records for a work order that is not in listWorkOrders
                                // are ignored.
                                WorkOrder itemWorkOrder = listWorkOrders.Where(wn => wn.WorkOrderNo == item.Key.WorkOrderNo).FirstOrDefault();
                                if (itemWorkOrder != null)
                                {
                                    // The process list is replaced on each matching work order,
                                    // not appended to.
                                    itemWorkOrder.listWorkOrderProcess = new List<WorkOrderProcess>();
                                    foreach (var item1 in item.ToList())
                                    {
                                        WorkOrderProcess itemWorkOrderProcess = new WorkOrderProcess();
                                        itemWorkOrderProcess.WorkOrderNo = item1.WorkOrderNo;
                                        itemWorkOrderProcess.SN = item1.SN;
                                        itemWorkOrderProcess.StepNo = item1.StepNo;
                                        itemWorkOrderProcess.ConfigCode = item1.ConfigCode;
                                        itemWorkOrderProcess.MixingTime = item1.MixingTime;
                                        itemWorkOrderProcess.ProcessMassage = item1.ProcessMassage;

                                        itemWorkOrder.listWorkOrderProcess.Add(itemWorkOrderProcess);
                                    }
                                }
                            }

                        }
                        else
                        {
                            // If the process query returns no table, every loaded work order is
                            // dropped, so a run cannot start without process data.
                            listWorkOrders.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.工厂模式);
            }   
        }

        protected override void AddWorkOrderCompletion(AutoScale.Model.AWS.WorkOrderCompletionModel workOrderCompletionModel)
        {
            base.AddWorkOrderCompletion(workOrderCompletionModel);
        }

        // 工单模式更新报表
        public override bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            try
            {
                // 修改工单 下一界图 
                DataSet dsFormulaDetail = b_WorkOrder.GetUpdateFormulaDetail(strWorkOrderNO );
                // Reloads the formula of work order strWorkOrderNO into the matching entry of
                // listWorkOrders. Its listScaleFormulas, LineNo, WorkOrderNo and Batch are
                // replaced; CurrentBatch and FinishBatch stay as they were. Returns false if that
                // work order is not loaded, and true otherwise, including when the query returns
                // no table.
                if (dsFormulaDetail != null && dsFormulaDetail.Tables.Count > 0)
                {
                    var listFormulaDetails = chFormulaModel.ConvertToList(dsFormulaDetail.Tables[0]);

                    var FormulaPartType = listFormulaDetails.GroupBy(lw => new
                    {
                        lw.LineNo,
                        lw.WorkOrderNo,
                        lw.Batch,
                        lw.CurrentBatch
                    });

                    foreach (var item in FormulaPartType)
                    {
                        // 工单
                        WorkOrder itemWorkOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault(); ;
                        if (itemWorkOrder != null)
                        {
                            // A fresh list replaces the old formulas, so sections missing from the
                            // reload disappear from the stored order.
                            itemWorkOrder.listScaleFormulas = new List<ScaleFormulaType>();
                            itemWorkOrder.LineNo = item.Key.LineNo;
                            itemWorkOrder.WorkOrderNo = item.Key.WorkOrderNo;
                            itemWorkOrder.Batch = item.Key.Batch;
                           

                            var FormulaType = item.ToList().GroupBy(ft => new
                            {
                                ft.FormulaType
                            });

                            // 配方类型
                            foreach (var itemPart in FormulaType)
                            {
                                ScaleFormulaType itemFormulaPartType = new ScaleFormulaType();
                                itemFormulaPartType.FormulaType = itemPart.Key.FormulaType;        
                                itemFormulaPartType.listSectionFormulas = new List<SectionFormula>();

                                // Sections are grouped by Section and Interval, the same way
                                // GetWorkOrder builds them.
                                var itemSectionFormula = itemPart.ToList().GroupBy(se => new
                                {
                                    se.Section,
                                    se.Interval
                                });

                                // 各段配方
                                foreach (var item1 in itemSectionFormula)
                                {
                                    SectionFormula itemFormula = new SectionFormula();
                                    itemFormula.Section = item1.Key.Section;
                                    itemFormula.Interval = item1.Key.Interval;
                                    itemFormula.listFormulaDetails = new List<FormulaDetail>();

                                    // 段配方明细
                                    foreach (FormulaDetail itemFormulaDetail in item1.ToList())
                                    {
                                        FormulaDetail itemdbFormulaDetail = new FormulaDetail();
                                        itemdbFormulaDetail.MaterialNo = itemFormulaDetail.MaterialNo;                                      
                                        itemdbFormulaDetail.MaterialType = itemFormulaDetail.MaterialType;
                                        itemdbFormulaDetail.Weight = itemFormulaDetail.Weight;                                        
                                        itemdbFormulaDetail.AreaNo = itemFormulaDetail.AreaNo;
                                        itemdbFormulaDetail.BarrelNo = itemFormulaDetail.BarrelNo;
                                        itemdbFormulaDetail.Batch = itemFormulaDetail.Batch;
                                        itemdbFormulaDetail.ConduitNo = itemFormulaDetail.ConduitNo;
                                        itemdbFormulaDetail.ConduitNoSort = itemFormulaDetail.ConduitNoSort;
                                        itemdbFormulaDetail.CurrentBatch = itemFormulaDetail.CurrentBatch;
                                        itemdbFormulaDetail.Drop = itemFormulaDetail.Drop;
                                        itemdbFormulaDetail.FormulaType = itemFormulaDetail.FormulaType;
                                        itemdbFormulaDetail.LineNo = itemFormulaDetail.LineNo;                                    
                                        itemdbFormulaDetail.OverproofDown = itemFormulaDetail.OverproofDown;
                                        itemdbFormulaDetail.OverproofUp = itemFormulaDetail.OverproofUp;
                                        itemdbFormulaDetail.Section = itemFormulaDetail.Section;
                                        itemdbFormulaDetail.Speed = itemFormulaDetail.Speed;
                                        itemdbFormulaDetail.StopValue = itemFormulaDetail.StopValue;
                                        itemdbFormulaDetail.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                        itemdbFormulaDetail.Sequence = itemFormulaDetail.Sequence;
                                        itemdbFormulaDetail.BucketNo = itemFormulaDetail.BucketNo;
                                        itemdbFormulaDetail.BucketGroupNo = itemFormulaDetail.BucketGroupNo;
                                        itemFormula.listFormulaDetails.Add(itemdbFormulaDetail);
                                    }

                                    itemFormulaPartType.listSectionFormulas.Add(itemFormula);
                                }

                                itemWorkOrder.listScaleFormulas.Add(itemFormulaPartType);
                            }

                        }
                        else
                        {
                            return false;
                        }
                    }

                    // 将允差参数更新到配方
                    UpdateWorkOrderParm();
                }

                return true;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                return false;
            }
        }

        /// <summary>
        /// 将允差参数更新到配方
        /// </summary>
        private void UpdateWorkOrderParm()
        {
            // Copies Drop, OverproofDown, OverproofUp, Speed and StopValue from the reloaded work
            // order's first section into the running batch's TimeFormula template, matched by
            // ConduitNo, so later slices use the new values. Weight is left alone, and slices
            // already cut keep their old setpoints. A missing work order or formula type raises an
            // exception, which is logged and ends the update.
            try
            {
                if (CurrentWorkOrder.listScaleFormulas != null)
                {
                    // The stored order is found by the running batch's work-order number, so new
                    // parameters reach the batch only if the reloaded order is the one running.
                    WorkOrder itemWorkOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == CurrentWorkOrder.WorkOrderNo).FirstOrDefault();
                    foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        SectionFormula firstSectionFormula = itemWorkOrder.listScaleFormulas.Where(sno => sno.FormulaType == itemFormulaType.FormulaType).FirstOrDefault()
                            .listSectionFormulas.FirstOrDefault();

                        // Only the template is updated, because UpdateEachWeight derives each
                        // slice's setpoints from the template's offsets.
                        SectionFormula mSectionFormula = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.TimeFormula).FirstOrDefault();

                        if (mSectionFormula != null && firstSectionFormula != null)
                        {
                            foreach (FormulaDetail itemmFormulaDetail in mSectionFormula.listFormulaDetails)
                            {
                                foreach (FormulaDetail itemfFormulaDetail in firstSectionFormula.listFormulaDetails)
                                {
                                    if (itemmFormulaDetail.ConduitNo == itemfFormulaDetail.ConduitNo)
                                    {
                                        itemmFormulaDetail.Drop = itemfFormulaDetail.Drop;
                                        itemmFormulaDetail.OverproofDown = itemfFormulaDetail.OverproofDown;
                                        itemmFormulaDetail.OverproofUp = itemfFormulaDetail.OverproofUp;
                                        itemmFormulaDetail.Speed = itemfFormulaDetail.Speed;
                                        itemmFormulaDetail.StopValue = itemfFormulaDetail.StopValue;
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }

        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int  Batch, bool isComplete)
        {
            return base.UpdateWorkOrderBatch(strWorkOrderNO, Batch, isComplete);
        }

        // 多段模式 -- 料斗启动排料检测
        private void MiddleStartDischarge()
        {
            try
            {
                // Starts middle discharge for the current step when MiddleDischargeJudge reports
                // every automatic scale ready. With a rubber scale, IN1 for ProcessSection must
                // also be the next pending process step; without one that gate is skipped. If call
                // A has queued a line, each automatic scale with a section at AutoScaleStep starts
                // after that section's Interval, and the ADischarge light goes on. With nothing
                // queued, the ADischargeReady light goes on instead.
                int iStep = 0;

                // 通知PLC 排料
                if (MiddleDischargeJudge(out iStep))
                {
                    // AutoScaleStep is set before the checks below, so
                    // ON_ScaleMiddleDischargeComplete tests the step this call selected even if
                    // nothing starts now.
                    AutoScaleStep = iStep;

                    if (SystemSetting.RubberScaleExist)
                    {
                        // 排料工艺
                        if (ProcessConfirmation(ProcessSection, "IN1"))
                        {
                            // A queued call A is required before any scale is started.
                            if (FeedingSelectQueue.Count > 0)
                            {
                                foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                {
                                    if (itemFormulaType.listSectionFormulas != null)
                                    {

                                       // 只有查到室号的排料时间才执行
                                       SectionFormula itemSf = itemFormulaType.listSectionFormulas.Where(sec => sec.DischargeIndex == AutoScaleStep).FirstOrDefault();
                                       if (itemSf != null)
                                       {             
                                           switch (itemFormulaType.FormulaType)
                                            {
                                                case "1":

                                                    // Each start runs on a BackgroundWorker so the
                                                    // Interval delay does not block the caller;
                                                    // RunWorkerAsync returns at once. Errors thrown in
                                                    // DoWork, including the one Thread.Sleep raises for
                                                    // a negative Interval, arrive in RunWorkerCompleted
                                                    // through args.Error and are logged there.
                                                    using (var workerHost = new System.ComponentModel.BackgroundWorker())
                                                    {
                                                        workerHost.DoWork +=
                                                            (object send, DoWorkEventArgs args) =>
                                                            {
                                                                // Interval is in seconds. Example: Interval 5 waits
                                                                // 5000 ms before MiddleDischargeStartRun.
                                                                Thread.Sleep(itemSf.Interval * 1000);

                                                                var arrLog = new ArrayList();
                                                                arrLog.Add("主磅中间桶排料启动");
                                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                                HostScale.MiddleDischargeStartRun();

                                                                // Result 0 has no other use here; RunWorkerCompleted
                                                                // only inspects args.Error.
                                                                args.Result = 0;
                                                            };
                                                        workerHost.RunWorkerCompleted +=
                                                            (object send, RunWorkerCompletedEventArgs args) =>
                                                            {
                                                                if (args.Error != null)
                                                                {
                                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                                }
                                                                // The worker is disposed once its run is finished,
                                                                // after the error check.
                                                                workerHost.Dispose();
                                                            };

                                                        workerHost.RunWorkerAsync();
                                                    }

                                                    break;
                                                case "2":

                                                    // Same delayed start for DeputyScale, using the
                                                    // Interval of its own section at this step.
                                                    using (var workerDuputy = new System.ComponentModel.BackgroundWorker())
                                                    {
                                                        workerDuputy.DoWork +=
                                                            (object send, DoWorkEventArgs args) =>
                                                            {
                                                                Thread.Sleep(itemSf.Interval * 1000);

                                                                var arrLog = new ArrayList();
                                                                arrLog.Add("副磅中间桶排料启动");
                                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                                DeputyScale.MiddleDischargeStartRun();

                                                                args.Result = 0;
                                                            };
                                                        workerDuputy.RunWorkerCompleted +=
                                                            (object send, RunWorkerCompletedEventArgs args) =>
                                                            {
                                                                if (args.Error != null)
                                                                {
                                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                                }
                                                                workerDuputy.Dispose();
                                                            };

                                                        workerDuputy.RunWorkerAsync();
                                                    }
                                                    break;
                                                case "3":

                                                    // Same delayed start for LiquidScale.
                                                    using (var workerLiquid = new System.ComponentModel.BackgroundWorker())
                                                    {
                                                        workerLiquid.DoWork +=
                                                            (object send, DoWorkEventArgs args) =>
                                                            {
                                                                Thread.Sleep(itemSf.Interval * 1000);

                                                                var arrLog = new ArrayList();
                                                                arrLog.Add("液磅中间桶排料启动");
                                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                                LiquidScale.MiddleDischargeStartRun();

                                                                args.Result = 0;
                                                            };
                                                        workerLiquid.RunWorkerCompleted +=
                                                            (object send, RunWorkerCompletedEventArgs args) =>
                                                            {
                                                                if (args.Error != null)
                                                                {
                                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                                }
                                                                workerLiquid.Dispose();
                                                            };

                                                        workerLiquid.RunWorkerAsync();
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }

                                // The light is switched on only when it is off, so repeated starts
                                // do not repeat the call.
                                if (!RealTimeValue.lightsNotify.ADischarge)
                                {
                                    ON_ADischargeON();
                                }
                            }
                            else
                            {
                                // Without a queued call A the scales stay parked, and
                                // ADischargeReady (switched on only if off) signals that discharge
                                // is allowed.
                                arrLog = new ArrayList();
                                arrLog.Add("没有排料讯号");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                // 排料允许 讯号 ON 
                                if (!RealTimeValue.lightsNotify.ADischargeReady)
                                {
                                    ON_ADischargeReadyON();
                                }
                            }
                        }
                        else
                        {
                            // 步序失败
                        }
                    }
                    else
                    {

                        // Same start sequence as above without the process-step gate, used when
                        // there is no rubber scale.
                        if (FeedingSelectQueue.Count > 0)
                        {
                            foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                            {
                                if (itemFormulaType.listSectionFormulas != null)
                                {

                                    // 只查找到室号的排料时间
                                    SectionFormula itemSf = itemFormulaType.listSectionFormulas.Where(sec => sec.DischargeIndex == AutoScaleStep).FirstOrDefault();
                                    if (itemSf != null)
                                    {
                                        switch (itemFormulaType.FormulaType)
                                        {
                                            case "1":

                                                using (var workerHost = new System.ComponentModel.BackgroundWorker())
                                                {
                                                    workerHost.DoWork +=
                                                        (object send, DoWorkEventArgs args) =>
                                                        {
                                                            Thread.Sleep(itemSf.Interval * 1000);

                                                            var arrLog = new ArrayList();
                                                            arrLog.Add("主磅中间桶排料启动");
                                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                            HostScale.MiddleDischargeStartRun();

                                                            args.Result = 0;
                                                        };
                                                    workerHost.RunWorkerCompleted +=
                                                        (object send, RunWorkerCompletedEventArgs args) =>
                                                        {
                                                            if (args.Error != null)
                                                            {
                                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                            }
                                                            workerHost.Dispose();
                                                        };

                                                    workerHost.RunWorkerAsync();
                                                }

                                                break;
                                            case "2":

                                                using (var workerDuputy = new System.ComponentModel.BackgroundWorker())
                                                {
                                                    workerDuputy.DoWork +=
                                                        (object send, DoWorkEventArgs args) =>
                                                        {
                                                            Thread.Sleep(itemSf.Interval * 1000);

                                                            var arrLog = new ArrayList();
                                                            arrLog.Add("副磅中间桶排料启动");
                                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                            DeputyScale.MiddleDischargeStartRun();

                                                            args.Result = 0;
                                                        };
                                                    workerDuputy.RunWorkerCompleted +=
                                                        (object send, RunWorkerCompletedEventArgs args) =>
                                                        {
                                                            if (args.Error != null)
                                                            {
                                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                            }
                                                            workerDuputy.Dispose();
                                                        };

                                                    workerDuputy.RunWorkerAsync();
                                                }
                                                break;
                                            case "3":

                                                using (var workerLiquid = new System.ComponentModel.BackgroundWorker())
                                                {
                                                    workerLiquid.DoWork +=
                                                        (object send, DoWorkEventArgs args) =>
                                                        {
                                                            Thread.Sleep(itemSf.Interval * 1000);

                                                            var arrLog = new ArrayList();
                                                            arrLog.Add("液磅中间桶排料启动");
                                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                                            LiquidScale.MiddleDischargeStartRun();

                                                            args.Result = 0;
                                                        };
                                                    workerLiquid.RunWorkerCompleted +=
                                                        (object send, RunWorkerCompletedEventArgs args) =>
                                                        {
                                                            if (args.Error != null)
                                                            {
                                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, Log.LogType.异常日志);
                                                            }
                                                            workerLiquid.Dispose();
                                                        };

                                                    workerLiquid.RunWorkerAsync();
                                                }
                                                break;       
                                        }
                                    }
                                }
                            }

                            if (!RealTimeValue.lightsNotify.ADischarge)
                            {
                                ON_ADischargeON();
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("没有排料讯号");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                            // 排料允许 讯号 ON 
                            if (!RealTimeValue.lightsNotify.ADischargeReady)
                            {
                                ON_ADischargeReadyON();
                            }
                        }
                    }

                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }

       /// <summary>
       /// Finds the next discharge step and whether every automatic scale is ready for it. Pending
       /// sections are those that are neither MiddleDischargeComplete nor the TimeFormula template.
       /// Step is the smallest pending DischargeIndex across all automatic scales, and
       /// ProcessSection becomes that section's Section. Example: HostScale pending {1, 2} and
       /// LiquidScale pending {1} give step 1; it is ready only when both index-1 sections are
       /// MiddleDischarge or MoreSectionDischargeWait.
       /// </summary>
       private bool MiddleDischargeJudge(out int Step )
       {
           bool judge = true;
           int mSection = 0;

           try
           {
               // BSection stays true until the first scale with a pending section sets the
               // starting minimum.
               bool BSection = true;

               // section 全段 以排料为模式切换
               foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
               {
                   if (itemFormulaType.listSectionFormulas != null)
                   {
                       if (BSection)
                       {

                           if (itemFormulaType.listSectionFormulas.Where(sms => (sms.meteringState != MeteringState.MiddleDischargeComplete)
                               && sms.meteringState != MeteringState.TimeFormula).Count() > 0)
                           {
                               mSection = itemFormulaType.listSectionFormulas.Where(sms => (sms.meteringState != MeteringState.MiddleDischargeComplete)
                               && sms.meteringState != MeteringState.TimeFormula).Min(s => s.DischargeIndex);

                               var itemSectionFormula = itemFormulaType.listSectionFormulas.Where(di => di.DischargeIndex == mSection).FirstOrDefault();
                               if (itemSectionFormula != null)
                               {
                                   // ProcessSection is the shared field that
                                   // ISMoreSectionFeedingSelect, MiddleStartDischarge and
                                   // ALLScaleDischargeComplete pass to the IN1 process checks.
                                   ProcessSection = itemSectionFormula.Section;
                               }
                               else
                               {
                                   ProcessSection = 0;
                               }

                               BSection = false;
                           }
                       }
                       else
                       {
                           if (itemFormulaType.listSectionFormulas.Where(sms => (sms.meteringState != MeteringState.MiddleDischargeComplete)
                               && sms.meteringState != MeteringState.TimeFormula).Count() > 0)
                           {
                               int iSection = itemFormulaType.listSectionFormulas.Where(sms => (sms.meteringState != MeteringState.MiddleDischargeComplete)
                               && sms.meteringState != MeteringState.TimeFormula).Min(s => s.DischargeIndex);

                               // A later scale replaces the step only with a strictly smaller
                               // index, so on a tie ProcessSection keeps the earlier scale's
                               // Section.
                               if (iSection < mSection)
                               {
                                   mSection = iSection;

                                   var itemSectionFormula = itemFormulaType.listSectionFormulas.Where(di => di.DischargeIndex == mSection).FirstOrDefault();
                                   if (itemSectionFormula != null)
                                   {
                                       ProcessSection = itemSectionFormula.Section;
                                   }
                                   else
                                   {
                                       ProcessSection = 0;
                                   }
                               }
                           }
                       }
                   }
               }

               // When nothing is pending anywhere, this block is skipped, judge stays true and
               // Step is 0.
               if (!BSection)
               {
                   foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                   {
                       if (itemFormulaType.listSectionFormulas != null)
                       {
                           SectionFormula itemFormula = itemFormulaType.listSectionFormulas.Where(sec => sec.DischargeIndex == mSection).FirstOrDefault();
                           if (itemFormula != null)
                           {
                               // A scale whose section at this index is still metering or checking
                               // makes the whole step not ready. A scale with no section at this
                               // index does not count.
                               if (itemFormula.meteringState != MeteringState.MiddleDischarge
                                  && itemFormula.meteringState != MeteringState.MoreSectionDischargeWait )
                               {
                                   judge = false;
                               }
                           }
                       }
                   }
               }

               Step = mSection;

               return judge;
           }
           catch (Exception ex)
           {
               global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
               // The out parameter must be assigned on every path, so Step gets the value reached
               // so far, but the result is false.
               Step = mSection;
               return false;
           }
       }

        // 每批次排料完成后执行
        private void ALLScaleDischargeComplete(Boolean isBatchComplete)
        {
            // Closes the batch once every automatic scale's slices have finished middle discharge;
            // otherwise it re-signals discharge to scales that are free. isBatchComplete comes
            // from the step check and is forced to false while any slice is still pending.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                // 实际投料
                Decimal BatchWeight = 0;
                foreach (var itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // A slice counts as pending unless it is MiddleDischargeComplete or the
                    // template, the same rule MiddleDischargeJudge uses.
                    if (itemFormulaType.listSectionFormulas.Where(sms =>  (sms.meteringState != MeteringState.MiddleDischargeComplete)
                              && sms.meteringState != MeteringState.TimeFormula).Count() > 0)
                    {
                        // 判断下料是否已经结束
                        isBatchComplete = false;
                        break;
                    }

                    foreach (var itemSectionFormula in itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState != MeteringState.TimeFormula))
                    {
                        // BatchWeight adds the ActualValue of every slice except the template. The
                        // break can cut the total short, but it is used only when no scale broke
                        // out.
                        BatchWeight = BatchWeight + itemSectionFormula.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isBatchComplete)
                {
                    // 下料方式
                    UpdateProcessState(ProcessSection, "IN1");

                    // 排料工艺
                    LastProcessConfirmation(ProcessSection, "IN1");


                    // By this point IN1 for ProcessSection has been marked done, and the process
                    // list is cleared if that was the last step. The completion record then
                    // carries the batch number and the dosed weight.
                    WorkOrderCompletionModel model = new WorkOrderCompletionModel();
                    model.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    model.Batch = CurrentWorkOrder.CurrentBatch;
                    model.BatchWeight = BatchWeight; 
                    AddWorkOrderCompletion(model);


                    if (listWorkOrders.Count > 0)
                    {
                        try
                        {
                           // The finish count in the database is updated first; an error there is
                           // logged and does not stop the update below.
                           bool fflag = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel()
                            {
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });

                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.工厂模式);
                        }

                        // This in-memory count is what UpdateCurrentBatchFormula adds one to when
                        // numbering the next batch.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    // The order ends when CurrentBatch has reached FinishBatch. Example:
                    // FinishBatch 5 with CurrentBatch 4 loads batch 5; after batch 5 the process
                    // display is cleared, the order state is set and SystemResetOFF runs.
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                    {                 
                        RealTimeValue.processNotify.Dispose();

                        try
                        {
                            // OrderState is 3 when FinishBatch has reached Batch or isComplete is
                            // set, otherwise 1. Failures here are ignored.
                            ON_UpdateWorkOrderState(new WorkOrderModel()
                            {
                                OrderState = (CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete == true ? 3 : 1),
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception)
                        {
                        }
                        

                        arrLog = new ArrayList();
                        arrLog.Add("PC Ready 讯号 OFF 启动");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                        SystemResetOFF();
                    }
                    else
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The next batch is rebuilt from listWorkOrders[0] and metering
                            // restarts. If the rebuild fails, nothing else runs here.
                            bool BFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                            if (BFormula)
                            {
                                BatchStartMetering();
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }
                }
                else
                {
                    // While the batch is unfinished, a scale with no slice in
                    // MoreSectionDischargeWait, MiddleDischarge or MiddleChecking but one in
                    // Discharge gets DischargeFlag("0") again. This is the flag
                    // ON_ScaleMeteringComplete held back while a middle discharge was in progress.
                    foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (itemFormulaType.listSectionFormulas.Where(sms => (sms.meteringState == MeteringState.MoreSectionDischargeWait)
                                || (sms.meteringState == MeteringState.MiddleDischarge) 
                                || (sms.meteringState == MeteringState.MiddleChecking)).Count() > 0)
                        {
                             
                        } 
                        else
                        {
                            if (itemFormulaType.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).Count() > 0)
                            {
                                switch (itemFormulaType.FormulaType)
                                {
                                    case "1":

                                        HostScale.DischargeFlag("0");
                                        break;
                                    case "2":

                                        DeputyScale.DischargeFlag("0");
                                        break;
                                    case "3":

                                        LiquidScale.DischargeFlag("0");
                                        break;
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
            }
        }


       /// <summary>
       /// Starts the first slice of a batch on every automatic scale. UpdateEachWeight("") cuts a
       /// slice for each scale, then each scale holding a DownloadFormula section gets
       /// MeteringFlag("1") and a log line.
       /// </summary>
       private void BatchStartMetering()
       {
           bool BStart = false;

           // The scan runs only when UpdateEachWeight made at least one slice.
           if (UpdateEachWeight(""))
           {
               foreach (ScaleFormulaType itemFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
               {
                   if (itemFormulaType.listSectionFormulas != null)
                   {
                       if (itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                       {
                           switch (itemFormulaType.FormulaType)
                           {
                               case "1":
                                   BStart = true;
                                   HostScale.MeteringFlag("1");

                                   arrLog = new ArrayList();
                                   arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                   global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                   break;
                               case "2":
                                   BStart = true;
                                   DeputyScale.MeteringFlag("1");

                                   arrLog = new ArrayList();
                                   arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                   global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                   break;
                               case "3":
                                   BStart = true;
                                   LiquidScale.MeteringFlag("1");

                                   arrLog = new ArrayList();
                                   arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                   global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.配方讯息表);

                                   break;
                           }
                       }
                   }
               }
           }

           // If no scale was started, system-ready is turned off. This also happens when no slice
           // could be cut because every conduit is empty or no ScaleEachWeight entry exists.
           if (!BStart)
           {
              ON_SystemReadyOFF();
           }
           else
           {
           }
       }

        // 第二批的实际数量写入PLC
       private void UpdateTargetWeight(string ScaleType)
       {
           // Recomputes one scale's template weight from what was actually dosed. For each conduit
           // with weight left, the remainder is OriginalWeight minus ActualValue summed over all
           // slices of that conduit. A remainder not above OverproofUp counts as done. Example:
           // OriginalWeight 100, actual 85, OverproofUp 2 leaves 15; actual 99 leaves 1, which is
           // not above 2, so Weight becomes 0.
           try
           {
               if (CurrentWorkOrder.listScaleFormulas != null)
               {
                   ScaleFormulaType itemFormulaType = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge && ft.FormulaType == ScaleType).FirstOrDefault();

                   if (itemFormulaType != null)
                   {
                       SectionFormula itemFormula = itemFormulaType.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.TimeFormula).FirstOrDefault();

                       if (itemFormula != null)
                       {
                           foreach (FormulaDetail itemFormulaDetail in itemFormula.listFormulaDetails)
                           {
                               // Conduits already at 0 are skipped, so a finished conduit is never
                               // reopened by later readings.
                               if (itemFormulaDetail.Weight > 0 )
                               {
                                   // Sums across every slice of the scale for this conduit. The
                                   // template is excluded because it holds targets, not readings.
                                   Decimal itemSectionFormula = itemFormulaType.listSectionFormulas
                                      .Where(ms => ms.meteringState != MeteringState.TimeFormula)
                                      .Sum(ss => ss.listFormulaDetails.Where(cn => cn.ConduitNo == itemFormulaDetail.ConduitNo).Sum(av => av.ActualValue));


                                   itemFormulaDetail.Weight = (itemFormulaDetail.OriginalWeight - itemSectionFormula) > itemFormulaDetail.OverproofUp ? itemFormulaDetail.OriginalWeight - itemSectionFormula : 0;
                               }
                           }
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
           }
       }

        /// <summary>
        /// Tells ON_CallA whether a call may be queued. MiddleDischargeJudge must report the scales
        /// ready, and with a rubber scale IN1 for ProcessSection must be the next pending process
        /// step. It leaves AutoScaleStep alone, but MiddleDischargeJudge does update
        /// ProcessSection.
        /// </summary>
        private bool ISMoreSectionFeedingSelect()
       {
           try
           {
               bool BMoreSection = false;
               int mSection = 0;

               if (MiddleDischargeJudge(out mSection))
               {
                   if (SystemSetting.RubberScaleExist)
                   {
                       // 排料工艺
                       if (ProcessConfirmation(ProcessSection, "IN1"))
                       {
                           BMoreSection = true;
                       }
                       else
                       { 
                            // 当前不能排料站点
                           BMoreSection = false;
                       }
                   }
                   else
                   {
                       BMoreSection = true;
                   }
               }

               return BMoreSection;
           }
           catch (Exception ex)
           {
               global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
               return false;
           }
       }

        #endregion 私有变量

        #region PLC变量
            // 获取胶料
            protected override bool RubberUploadStart
            {
                get
                {
                    return base.RubberUploadStart;
                }
                // Setters in this region pass the new PLC value to the rubber station or its
                // display and store it in base; getters only read base. rubberScale is
                // dereferenced, so values must not arrive before ON_ChildConstructors has run.
                set
                {
                    // The upload handshake's Start is updated on the station before base stores
                    // the value.
                    rubberScale.H_RubberUpLoad.Start = value;
                    base.RubberUploadStart = value;
                }
            }

            protected override bool RubberUploadRequest
            {
                get
                {
                    return base.RubberUploadRequest;
                }
                set
                {
                    // Same order for the upload Request, then for the call handshake below.
                    rubberScale.H_RubberUpLoad.Request = value;
                    base.RubberUploadRequest = value;
                }
            }

            protected override bool RubberCallStart
            {
                get
                {
                    return base.RubberCallStart;
                }
                set
                {
                    rubberScale.H_RubberCall.Start = value;
                    base.RubberCallStart = value;
                }
            }

            protected override bool RubberCallRequest
            {
                get
                {
                    return base.RubberCallRequest;
                }
                set
                {
                    rubberScale.H_RubberCall.Request = value;
                    base.RubberCallRequest = value;
                }
            }

            protected override bool Rubber_AUTO
            {
                get
                {
                    return base.Rubber_AUTO;
                }
                set
                {
                    // For the mode flags, base is updated before the station's device value, the
                    // reverse of the handshake setters above.
                    base.Rubber_AUTO = value;
                    rubberScale.rubberAuto.DeviceValue = value;
                }
            }

            protected override bool Rubber_MANUAL
            {
                get
                {
                    return base.Rubber_MANUAL;
                }
                set
                {
                    base.Rubber_MANUAL = value;
                    rubberScale.rubberManual.DeviceValue = value;
                }
            }

            protected override bool RubberLaser
            {
                get
                {
                    return base.RubberLaser;
                }
                set
                {
                    // The laser states only feed the rubber display before being stored in base.
                    RealTimeValue.currentRubberNotify.RubberLaser = value;
                    base.RubberLaser = value;
                }
            }

            protected override bool RubberDeliverLaser
            {
                get
                {
                    return base.RubberDeliverLaser;
                }
                set
                {
                    RealTimeValue.currentRubberNotify.DeliverRubberLaser = value;
                    base.RubberDeliverLaser = value;
                }
            }
        #endregion

        #region 称重控件事件

            private void rubberScale_CallComplete(string ScaleType)
            {
                // When the rubber station finishes a call, a section waiting in MiddleDischarge
                // starts its middle discharge only if IN0 for that section is the next pending
                // process step. Otherwise nothing happens in this handler.
                try
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                    {
                        SectionFormula itemSectionFormula = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();

                        if (itemSectionFormula != null)
                        {
                            // 排料工艺
                            if (ProcessConfirmation(itemSectionFormula.Section, "IN0"))
                            {
                                // Only the first MiddleDischarge section is checked;
                                // rubberScale_MiddleDischargeComplete removes all of them
                                // afterwards.
                                rubberScale.MiddleDischargeRun();

                                // isMiddleDischarge stays true until
                                // rubberScale_MiddleDischargeComplete clears it.
                                RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                }
            }

            private void rubberScale_AutoComplete(string ScaleType)
            {
                // Restarts the rubber side in step with the scales. The section list is emptied,
                // the rubber counter is reset to CurrentWorkOrder.CurrentBatch, and the next batch
                // is loaded. The first waiting section is then metered if none is metering.
                // Example: CurrentBatch 2 with FinishBatch 5 loads rubber batch 3.
                try
                {
                    listRubberSectionFormulaModels.Clear();

                    //获得最新胶料桶批次数
                    RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch;

                    if (listWorkOrders.Count > 0)
                    {
                        // Uses the same work order the scales run, listWorkOrders[0].
                        UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                    }

                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        // Unlike ON_PLCRunning, only a metering section blocks here, since the
                        // list was just emptied and refilled.
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                        {
                            // FirstOrDefault cannot return null here, because the check above
                            // found a DownloadFormula section.
                            listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;

                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
   
                            rubberScale.MeteringRun();
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                }
            }

            private void rubberScale_ManualComplete(string ScaleType)
            {
                 // Completes the next pending process step if it is IN0, whatever its StepNo. That
                 // overload blocks the calling thread for one second before marking it.
                 ProcessConfirmation("IN0");              
            }
                
            private void rubberScale_DischargeComplete(string ScaleType)
            {
                 // Acts only in automatic rubber mode. After a discharge, the next waiting section
                 // is metered if none is discharging. With no section waiting, the next rubber
                 // batch is loaded while CurrentRubberBatch is below FinishBatch, and its first
                 // section is metered the same way. At the last batch nothing more starts.
                 try
                 {
                     if (RealTimeValue.autoRubberNotify.AutoModel)
                     {
                         if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                         {
                             if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                             {
                                 listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                 RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                                 rubberScale.MeteringRun();
                             }
                         }
                         else
                         {
                             // This comparison uses the display's counters, which
                             // UpdateCurrentBatchRubberFormula advances and sets from the work
                             // order.
                             if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < RealTimeValue.currentRubberNotify.FinishBatch)
                             {
                                 if (listWorkOrders.Count > 0)
                                 {
                                     UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                                 }

                                 if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                                 {
                                     if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                                     {
                                         listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                         RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                                         rubberScale.MeteringRun();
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
                     global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                 }
             }

            private void rubberScale_MeteringComplete(string ScaleType)
            {
                // After rubber metering, a section still in MiddleDischarge holds the station;
                // rubberScale_MiddleDischargeComplete then starts the discharge. Otherwise a
                // section in Discharge starts DischargeRun at once.
                try
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                    {
                        // 中间桶排料等待排料旗标关闭
                    }
                    else
                    {
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                        {
                            rubberScale.DischargeRun();
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                }
            }

            private void rubberScale_MiddleDischargeComplete(string ScaleType)
            {
                // Ends a rubber middle discharge. The display flag is cleared and IN0 for the
                // first MiddleDischarge section's Section is marked done; the process list is
                // cleared if that was the last step. All MiddleDischarge sections are removed, and
                // a section waiting in Discharge is started.
                try
                {
                    RealTimeValue.currentRubberNotify.isMiddleDischarge = false;

                    SectionFormula itemSectionFormula = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();

                    if (itemSectionFormula != null)
                    {
                        UpdateProcessState(itemSectionFormula.Section, "IN0");

                        LastProcessConfirmation(itemSectionFormula.Section, "IN0");
                    }

                    // Removing the entries is what stops rubberScale_MeteringComplete and
                    // rubberScale_CallComplete from seeing a middle discharge in progress.
                    listRubberSectionFormulaModels.RemoveAll(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge);

                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                    {
                        rubberScale.DischargeRun();
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                }
            }

            private void rubberScale_WeighingRecord(string ScaleType, List<AutoScale.Model.AWS.WeighingRecordModel> listWeighingRecordModels)
            {
                // Records are passed on unchanged to the base's weighing record handling.
                this.AddWeighingRecord(listWeighingRecordModels);
            }

            private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<AutoScale.Model.AWS.WeighingRecordModel> listWeighingRecordModels)
            {
                // Only the first record is passed on; an empty list passes null.
                AddWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            }
        #endregion


        #region 工艺控制

            // 排料工艺确认
            private bool ProcessConfirmation(int Step, string ConfigCode)
            {
                // Checks, without changing anything, whether a discharge of kind ConfigCode at
                // process step Step is next. In this class "IN1" serves the scales and "IN0" the
                // rubber station. The first entry with code IN0 or IN1 and ProcessState 0 must
                // match both, so the two sides take turns in list order. Example: pending [IN0
                // step 1, IN1 step 1] rejects (1, "IN1") until IN0 step 1 is marked done.
                try
                {
                    if (CurrentWorkOrder.WorkOrderNo == null || CurrentWorkOrder.WorkOrderNo == "")
                    {

                    }
                    else
                    {
                        // While the process display runs for a different work order, no step is
                        // confirmed. With no current work-order number, this check is skipped.
                        if (RealTimeValue.processNotify.ProcessRun && RealTimeValue.processNotify.WorkOrderNo != CurrentWorkOrder.WorkOrderNo)
                        {
                            return false;
                        }
                    }

                    // ProcessState 0 marks a step not yet done; UpdateProcessState and the
                    // single-argument overload set it to 1.
                    WorkOrderProcessNotify itemWorkOrderProcessNotify =
                            RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => (configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0") && configcode.ProcessState == 0).FirstOrDefault();
                    if (itemWorkOrderProcessNotify != null)
                    {
                        if (itemWorkOrderProcessNotify.ConfigCode == ConfigCode && itemWorkOrderProcessNotify.StepNo == Step)
                        {
                            return true;
                        }
                        else
                        {

                            return false;
                        }

                    }
                    else
                    {

                        return false;
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                    return false;
                }
            }

            // 排料工艺确认
            private bool ProcessConfirmation(string ConfigCode)
            {
                // Marks the next pending IN0/IN1 step done when its code matches, whatever its
                // StepNo, and refreshes the display. Returns false and changes nothing when
                // another code is due or no step is pending.
                try
                {
                    WorkOrderProcessNotify itemWorkOrderProcessNotify =
                            RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => (configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0") && configcode.ProcessState == 0).FirstOrDefault();
                    if (itemWorkOrderProcessNotify != null)
                    {
                        if (itemWorkOrderProcessNotify.ConfigCode == ConfigCode)
                        {
                            // Blocks the calling thread for one second before marking the step.
                            Thread.Sleep(1000);

							itemWorkOrderProcessNotify.ProcessState = 1;
							RealTimeValue.processNotify.UpdateShowProcess();
							// 开始结束 时间
							return true;
                        }
                        else
                        {

                            return false;
                        }

                    }
                    else
                    {

                        return false;
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                    return false;
                }
            }

            // 更新时间属性
            private bool UpdateProcessState(int Step, string ConfigCode)
            {
                // Marks the first pending entry with exactly this code and step as done, refreshes
                // the display and logs the batch and step. Returns false when no such entry is
                // pending, for example when it was already marked.
                try
                {
                    WorkOrderProcessNotify itemWorkOrderProcessNotify =
                        RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => configcode.ConfigCode == ConfigCode
                            && configcode.StepNo == Step && configcode.ProcessState == 0).FirstOrDefault();
                    if (itemWorkOrderProcessNotify != null)
                    {
                        itemWorkOrderProcessNotify.ProcessState = 1;

                        RealTimeValue.processNotify.UpdateShowProcess();

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("批次 {0}", RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(string.Format("工艺歩序 {0} 段数 {1}", ConfigCode, Step));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.H处理);

                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                    return false;
                }
            }

            /// <summary>
            /// 工艺开始
            /// </summary>
            /// <returns></returns>
            private bool FirstProcessConfirmation(int Step, string ConfigCode)
            {
                // Compares the process's first step with the given code and step and reports
                // whether they match; nothing is changed.
                try
                {
                    if (RealTimeValue.processNotify.FirstProcess.ConfigCode == ConfigCode && RealTimeValue.processNotify.FirstProcess.StepNo == Step)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                    return false;
                }
            }

            /// <summary>
            /// 工艺结束
            /// </summary>
            /// <returns></returns>
            private bool LastProcessConfirmation(int Step, string ConfigCode)
            {
                // When the given code and step are the process's last step, the whole process list
                // is cleared, which ends process tracking for the batch. ALLScaleDischargeComplete
                // and rubberScale_MiddleDischargeComplete call this right after
                // UpdateProcessState.
                try
                {
                    if (RealTimeValue.processNotify.LastProcess.ConfigCode == ConfigCode && RealTimeValue.processNotify.LastProcess.StepNo == Step)
                    {
                         RealTimeValue.processNotify.ClearProcess();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.异常日志);
                    return false;
                }
            }
        #endregion 
    }
}
