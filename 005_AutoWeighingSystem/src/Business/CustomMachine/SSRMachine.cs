/*
 * Adds a rubber scale to a two-host weighing machine. It builds the rubber scale's signal-name
 * bindings, subscribes to its completion events, and mirrors the rubber flag properties onto the
 * scale and the shared real-time notify objects. Control moves as a chain of events: a finished
 * metering may discharge the scale into the buffer bin, a finished discharge restarts metering
 * while sections still wait in DownloadFormula, and a rubber call during a Type 1 process step
 * triggers the middle discharge from the bin. RubberFeedingQueue holds at most one "Rubber"
 * pending-call marker, and the section list of CurrentRubberWorkOrder is the state all handlers
 * read. OnChildConstructors must run before any overridden property setter or handler, because
 * they dereference rubberScale.
 */
using System.Collections;
using System.Collections.Generic;
using AutoWeighingSystem.Business.CustomModel;
using System.Linq;
using AutoWeighingSystem.Business.CustomScale;
using System;
using System.Windows;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 双主机带胶料系统
    /// </summary>
    public class SSRMachine : SSMachine
    {
        /// <summary>胶料</summary>
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();
        /// <summary>胶料绑定参数</summary>
        private ScaleGroupParamModel rubberScaleGroupParamModel;
        /// <summary>胶料 磅控制类</summary>
        private RubberScales rubberScale;
        /// <summary>
        /// Overrides the default style key with the CustomTemplate type, so WPF applies the style
        /// keyed on CustomTemplate instead of looking for one keyed on SSRMachine.
        /// </summary>
        static SSRMachine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SSRMachine),
                new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// Nothing is set up here; the rubber scale and its bindings are created in
        /// OnChildConstructors.
        /// </summary>
        public SSRMachine()
        {
        }
        #region 虚方法
        /// <summary>
        /// Runs the base setup first, then creates the rubber scale and wires every rubber event to
        /// the private handlers below. Until this method has run, rubberScale is null, so property
        /// setters and barcode input would fail.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            // Maps each scale function to the name of its rubber-specific signal or formula entry;
            // ScaleType "0" is the value the scale passes back to the handlers as ScaleType.
            rubberScaleGroupParamModel = new ScaleGroupParamModel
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
                ScanBarcodeStart = "RubberScanBarcodeStart"
            };
            // The scale is given CurrentRubberWorkOrder, so it works on the same section list that
            // the handlers here test for DownloadFormula, Discharge and MiddleDischarge states.
            rubberScale = new RubberScales(rubberScaleGroupParamModel, deviceService, CurrentRubberWorkOrder);
            // Each subscription ties a scale event to one handler; the handlers decide the next
            // step (meter, discharge to bin, discharge from bin) from the section states.
            rubberScale.AutoComplete += rubberScale_AutoComplete;
            rubberScale.CallComplete += rubberScale_CallComplete;
            rubberScale.MeteringComplete += rubberScale_MeteringComplete;
            rubberScale.DischargeComplete += rubberScale_DischargeComplete;
            rubberScale.WeighingRecord += rubberScale_WeighingRecord;
            rubberScale.ScaleWeighingRecordBarcode += rubberScale_ScaleWeighingRecordBarcode;
            rubberScale.MiddleDischargeComplete += rubberScale_MiddleDischargeComplete;
            rubberScale.ManualComplete += rubberScale_ManualComplete;
        }

        /// <summary>
        /// Starts a run for the first work order in the list. The main side starts when its batch
        /// formula downloads; the rubber side starts when the rubber scale is enabled and a section
        /// is ready to meter. If either side starts, the machine goes RUNNING and the mixer process
        /// begins; otherwise it goes IDLE and the ready signal is turned off.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    bool isRun = false;
                    // The main formula is chosen by the first order's LineNo, and metering starts
                    // only when the update reports success.
                    bool isUpdate = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);//开启配方下载
                    if (isUpdate)
                    {
                        isRun = true;
                        BatchStartMetering();//开启计量
                    }
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The rubber work order is disposed before UpdateRubberFormula reloads
                            // it from the first order's WorkOrderNo, so sections from an earlier
                            // run do not mix with the new ones.
                            CurrentRubberWorkOrder.Dispose();
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Metering starts only when at least one section waits in DownloadFormula
                        // and no section is in Discharge, that is, when the scale holds no weighed
                        // load still waiting to go to the bin. The event handlers below use the
                        // same rule.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isRun = true;
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                    if (isRun)
                    {
                        try
                        {
                            // All four start steps share one try, so an exception stops the
                            // remaining ones and is written to the exception log, while MState
                            // stays RUNNING.
                            this.MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)WorkOrderStateEnum.RUNNING, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常系统日志);
                        }
                    }
                    else
                    {
                        // Neither side could start, for example because the formula update failed
                        // and the rubber scale is disabled.
                        this.MState = RunningState.IDLE;
                        OnSystemReadyOFF();
                    }
                }
                else
                {
                    // With no work orders the ready signal is dropped and MState is left
                    // unchanged.
                    OnSystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The base reset runs first. The rubber queue, the scale, every real-time notify object
        /// and both current work orders are then cleared in one try block, so an exception in one
        /// Dispose skips the ones after it.
        /// </summary>
        protected override void OnSystemReset()
        {

            base.OnSystemReset();
            try
            {
                RubberFeedingQueue.Clear();
                rubberScale.Dispose();
                SystemClass.RealTimeValue.currentRubberNotify.Dispose();
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                CurrentRubberWorkOrder.Dispose();
                CurrentWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 处理搜索的实绩
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="Batch"></param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                // Returns false when the order is not in the list, or when it is neither the
                // current main nor the current rubber order; only a match updates anything.
                CustomModel.WorkOrderModel currentRecord = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (currentRecord != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        // The list record is always updated, but each current order is updated
                        // only when its own number matches. For example, if only
                        // CurrentRubberWorkOrder matches, CurrentWorkOrder and the production
                        // notify batch stay as they were.
                        currentRecord.FinishBatch = Batch;
                        currentRecord.isComplete = isComplete;
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = Batch;
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = Batch;
                        }
                        // The LED batch display is refreshed only after a successful update.
                        OnLed_ProBatchUpt();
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
            catch (Exception)
            {
                // Any exception is reported as false instead of being thrown to the caller.
                return false;
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// 上传胶料请求
        /// </summary>
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            // Each overridden setter in this region pushes the value to the rubber scale or to the
            // rubber notify object first, then stores it in the base.
            set
            {
                // The upload handshake Start flag is forwarded to the scale's H_RubberUpLoad
                // object.
                rubberScale.H_RubberUpLoad.Start = value;
                base.RubberUploadStart = value;
            }
        }
        /// <summary>
        /// 上传胶料请求
        /// </summary>
        protected override bool RubberUploadRequest
        {
            get
            {
                return base.RubberUploadRequest;
            }
            set
            {
                // Forwards the upload Request flag to the same H_RubberUpLoad object.
                rubberScale.H_RubberUpLoad.Request = value;
                base.RubberUploadRequest = value;
            }
        }
        /// <summary>
        /// 叫胶料请求
        /// </summary>
        protected override bool RubberCallStart
        {
            get
            {
                return base.RubberCallStart;
            }
            set
            {
                // The call handshake uses a separate H_RubberCall object from the upload
                // handshake.
                rubberScale.H_RubberCall.Start = value;
                base.RubberCallStart = value;
            }
        }
        /// <summary>
        /// 叫胶料请求
        /// </summary>
        protected override bool RubberCallRequest
        {
            get
            {
                return base.RubberCallRequest;
            }
            set
            {
                // Forwards the call Request flag to H_RubberCall.
                rubberScale.H_RubberCall.Request = value;
                base.RubberCallRequest = value;
            }
        }
        /// <summary>
        /// 胶料电磁铁自动
        /// </summary>
        protected override bool Rubber_AUTO
        {
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
                // The auto and manual magnet flags go to two separate scale devices through
                // DeviceValue.
                rubberScale.rubberAuto.DeviceValue = value;
                base.Rubber_AUTO = value;
            }
        }
        /// <summary>
        /// 胶料电磁铁手动
        /// </summary>
        protected override bool Rubber_MANUAL
        {
            get
            {
                return base.Rubber_MANUAL;
            }
            set
            {
                // Forwards the manual magnet flag to the scale's rubberManual device.
                rubberScale.rubberManual.DeviceValue = value;
                base.Rubber_MANUAL = value;
            }
        }

        /// <summary>
        /// 胶料输送激光
        /// </summary>
        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
            set
            {
                // This property and RubberDeliverLaser set two different fields on
                // currentRubberNotify: RubberLaser and DeliverRubberLaser.
                SystemClass.RealTimeValue.currentRubberNotify.RubberLaser = value;
                base.RubberLaser = value;
            }
        }

        /// <summary>
        /// 胶料输送激光
        /// </summary>
        protected override bool RubberDeliverLaser
        {
            get
            {
                return base.RubberDeliverLaser;
            }
            set
            {
                // Updates the delivery laser field on the rubber notify object.
                SystemClass.RealTimeValue.currentRubberNotify.DeliverRubberLaser = value;
                base.RubberDeliverLaser = value;
            }
        }


        /// <summary>
        /// 计量输送
        /// </summary>
        protected override bool MeasuringConveyor
        {
            get
            {
                return base.MeasuringConveyor;
            }
            set
            {
                // The measuring conveyor state is shown on the notify object as isSuction.
                SystemClass.RealTimeValue.currentRubberNotify.isSuction = value;
                base.MeasuringConveyor = value;
            }
        }
        /// <summary>
        /// 排料输送
        /// </summary>
        protected override bool FeedingConveyor
        {
            get
            {
                return base.FeedingConveyor;
            }
            set
            {
                // The feeding conveyor state is shown on the notify object as isDischarge.
                SystemClass.RealTimeValue.currentRubberNotify.isDischarge = value;
                base.FeedingConveyor = value;
            }
        }
        #endregion
        #region 控制方法
        /// <summary>
        /// Calls the virtual OnRubberDischargeRun, so a subclass override also applies to the
        /// discharge triggered from rubberScale_DischargeComplete and OnRubberCallComplete.
        /// </summary>
        private void RubberDischargeRun()
        {
            OnRubberDischargeRun();//胶料排料
        }
        #endregion
        #region 事件
        /// <summary>
        /// 称量称叫料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_CallComplete(string ScaleType)
        {
            // Exceptions from the call handling are logged so they do not propagate into the
            // scale's event raise.
            try
            {
                OnRubberCallComplete();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 称自动完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            // When the scale finishes its automatic cycle, metering restarts if a section still
            // waits for download and the scale holds nothing in Discharge. If no section waits but
            // CurrentRubberBatch is below FinishBatch, the formula is reloaded from the first
            // order and the same test is run again. For example, with CurrentRubberBatch 3,
            // FinishBatch 5 and no DownloadFormula sections, a reload happens and metering starts
            // if the reload produced DownloadFormula sections.
            try
            {
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        rubberScale.MeteringRun();//计量开启
                    }
                }
                else
                {
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 称手动完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            // No try here; OnRubberManualComplete catches its own exceptions.
            OnRubberManualComplete();
        }
        /// <summary>
        /// 称量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            try
            {
                // The scale discharges into the buffer bin only when fewer than RubberSNum sections
                // are in MiddleDischarge and at least one is in Discharge. With RubberSNum 2 and
                // two sections in MiddleDischarge, this returns without discharging. The held load
                // is discharged later by OnRubberMiddleDischargeComplete.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() >= SystemClass.SystemSetting.RubberSNum)//没有空间，不排料 
                {
                    return;
                }
                // If no section is in Discharge, a finished metering leaves the scale as it is.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)//如果有需要排料则排料
                {
                    rubberScale.DischargeRun();//称量完成排料
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            // After the scale empties into the bin, the bin-to-mixer discharge is tried first; it
            // only acts when a call marker is queued and the current process step is Type 1.
            // Metering then continues by the same rules as in rubberScale_AutoComplete.
            try
            {
                RubberDischargeRun();
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 胶料中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            // The ScaleType from the event is passed through; the cleanup in
            // OnRubberMiddleDischargeComplete does not use it.
            OnRubberMiddleDischargeComplete(ScaleType);//排料清理
        }
        /// <summary>
        /// 称保存实绩
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Every record in the list is stored through AddWeighingRecord.
            AddWeighingRecord(listWeighingRecordModels);
        }
        /// <summary>
        /// 胶料保存实绩
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record of the list is used for the real-time value and the rubber
            // value; an empty list passes null to both calls.
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }
        #endregion
        #region 虚方法
        /// <summary>
        /// 胶料叫料完成
        /// </summary>
        protected virtual void OnRubberCallComplete()
        {
            // A rubber call is ignored and logged while a middle discharge is in progress. In
            // local mode the call discharges at once, but only during a Type 1 process step with a
            // MiddleDischarge section and when no marker is queued yet. In remote mode the marker
            // is always queued, and discharge happens only when the process batch and step match
            // the section's CurrentBatch and Section.
            try
            {
                if (SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动胶料叫料讯号时，胶料正在排料中");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志);
                    return;
                }
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)//如果为本地端叫料
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        // When several sections are in MiddleDischarge, only the first in list
                        // order is considered.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel currentRecord = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (currentRecord != null)
                            {
                                // The "Rubber" marker is added only once; a repeated local call
                                // while it is queued starts no second discharge.
                                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                                {
                                    RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                                    RubberDischargeRun();//胶料排料
                                }
                            }
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)//如果为服务器叫料
                {
                    // In remote mode the marker is queued even when the step is not Type 1, so
                    // OnMixerProcessRunComplete can later call this method again for the waiting
                    // request.
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                    }
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel currentRecord = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (currentRecord != null)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", currentRecord.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", currentRecord.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "process");
                                arrLog = new ArrayList();
                                arrLog.Add("主磅当前为远端叫料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                                // For example, a section with CurrentBatch 2 and Section 3 is
                                // discharged when the process is on batch 2, step 3. At step 4
                                // only the logs are written and the marker stays queued.
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == currentRecord.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == currentRecord.Section)
                                {
                                    RubberDischargeRun();//胶料排料
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 胶料称量开启
        /// </summary>
        protected virtual void OnRubberMeteringRun()
        {
            // Starts metering on the rubber scale without the section-state checks that the event
            // handlers apply.
            rubberScale.MeteringRun();//计量泵启动执行计量
        }
        /// <summary>
        /// 胶料称量排料开启
        /// </summary>
        protected virtual void OnRubberScaleDischargeRun()
        {
            // Starts the scale discharge into the bin without checking for free space in it.
            rubberScale.DischargeRun();
        }
        /// <summary>
        /// 胶料排料开启
        /// </summary>
        protected virtual void OnRubberDischargeRun()
        {
            // Acts only when a call marker is queued and the current process step is Type 1. It
            // starts the middle discharge for the first MiddleDischarge section and sets
            // isMiddleDischarge, which makes OnRubberCallComplete ignore further calls until
            // OnRubberMiddleDischargeComplete clears the flag.
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type != 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("当前工艺非胶料排料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                        return;
                    }
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel currentRecord = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (currentRecord != null)
                        {
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                            OnRubberMiddleDischargeRun();//不论是否有胶料请求，都要执行胶料中分排料动作
                            // The flag is set after the discharge command, so it is true only
                            // after a middle discharge was actually started.
                            SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                        }
                    }
                    else
                    {
                        // A queued call with nothing in MiddleDischarge only writes a log entry,
                        // and the marker stays queued.
                        arrLog = new ArrayList();
                        arrLog.Add("胶料中间桶没有可排的胶料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 胶料中分排料开启
        /// </summary>
        protected virtual void OnRubberMiddleDischargeRun()
        {
            // Thin wrapper so a subclass can change how the middle discharge is started.
            rubberScale.MiddleDischargeRun();
        }

        /// <summary>
        /// 胶料排料结束
        /// </summary>
        protected virtual void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            // The queue and isMiddleDischarge are cleared first, so a new rubber call is accepted
            // afterwards. The first MiddleDischarge section is then removed, which frees one
            // buffer slot counted against RubberSNum in rubberScale_MeteringComplete. The process
            // moves to its next step, and a scale load still in Discharge is sent to the freed
            // slot.
            try
            {
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel currentRecord = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (currentRecord != null)
                {
                    // Removing the section makes it count as done: OnMixerProcessEnd treats the
                    // rubber order as finished once batches match and the list is empty.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(currentRecord);
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为远端端叫料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                    }
                    // The process advances only when a section was actually removed.
                    OnUpdateProcessStateAndNextProcess();
                }
                // This is where a load held back by a full buffer gets discharged.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)//如果有需要排料则排料
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "0");
                    rubberScale.DischargeRun();//称量完成排料
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 手动排料结束
        /// </summary>
        protected virtual void OnRubberManualComplete()
        {
            // Any manual finish clears the call marker. The process advances only in local mode
            // during a Type 1 step; in remote mode this handler does not advance it.
            try
            {
                RubberFeedingQueue.Clear();
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)//如果为本地端叫料
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        OnUpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Pure pass-through to the base mixer process.
        /// </summary>
        protected override void OnMixerProcessRun()
        {
            base.OnMixerProcessRun();
        }
        /// <summary>
        /// 混合机工作结束
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            // Decides whether the run is over. The rubber side is done when FinishBatch is below
            // CurrentRubberBatch, or equal to it with no sections left; the main side is done when
            // FinishBatch is at most CurrentBatch. For example, rubber 5 and 5 with an empty list
            // and main 5 and 5 end the run. Rubber 5 and 5 with one section left starts the next
            // mixer process instead.
            try
            {
                bool isNoMoreData = false, isNoMoreWorkOrder = false;
                if (CurrentRubberWorkOrder.FinishBatch < CurrentRubberWorkOrder.CurrentRubberBatch) { isNoMoreData = true; }
                else
                {
                    if (CurrentRubberWorkOrder.FinishBatch == CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            isNoMoreData = true;
                        }
                    }
                }
                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch) { isNoMoreWorkOrder = true; }
                if (isNoMoreData && isNoMoreWorkOrder)
                {
                    //批次做完，更新下批次，改生产状态为完成同时发送READY OFF信号
                    try
                    {
                        // Each end step has its own try, so a failed finish-batch update still
                        // lets the state update and the ready-off signal run.
                        bool result = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常系统日志);
                    }
                    try
                    {
                        // The order becomes FINISH when FinishBatch has reached Batch or
                        // isComplete is set, and ISSUED otherwise. For example, Batch 10,
                        // FinishBatch 6 and isComplete false gives ISSUED.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)WorkOrderStateEnum.FINISH : CurrentWorkOrder.isComplete ? (int)WorkOrderStateEnum.FINISH : (int)WorkOrderStateEnum.ISSUED, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常系统日志);
                    }
                    arrLog = new ArrayList();
                    arrLog.Add("PC Ready 讯号 OFF 启动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志);
                    // At the end of the run the process notify is disposed; between batches it is
                    // only cleared with ClearProcess before the next mixer process starts.
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    OnSystemReadyOFF();
                }
                else
                {
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    OnMixerProcessRun();//继续开下一个批次
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Chooses the follow-up step by the current process Type. For Type 1, only remote mode
        /// with a queued marker calls OnRubberCallComplete again, which rechecks the batch and step
        /// match; local mode does nothing here. Types 2 and 3 run MeteringCompleteDischargeJudge
        /// when either mode flag is set. Types 4 to 10 advance at once, and any other Type does
        /// nothing.
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1://胶料工艺杯称量
                        arrLog = new ArrayList();
                        arrLog.Add("胶料工艺执行中，开始执行胶料排料动作 SSR");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "process");
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)//如果为服务器叫料
                        {
                            if (RubberFeedingQueue.Count > 0)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("胶料工艺执行中，开始执行胶料排料动作,执行中间桶排料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "process");
                                // This retry lets a remote call that arrived before its matching
                                // step discharge once the step is reached.
                                OnRubberCallComplete();//中分叫料完后需要，验证是否排最后一个空桶的料
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("胶料工艺执行中，开始执行胶料排料动作,没有排料讯号");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "process");
                            }
                        }
                        break;
                    case 2://主磅称量
                    case 3:
                        arrLog = new ArrayList();
                        arrLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.动作系统日志, "process");
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)//如果是远端叫料
                        {
                            // Remote and local both run the same judgement; when neither flag is
                            // set, nothing happens for Types 2 and 3.
                            MeteringCompleteDischargeJudge();//称量完成时判断是否排料
                        }
                        else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)//本地叫料
                        {
                            MeteringCompleteDischargeJudge();//称量完成时判断是否排料
                        }
                        break;
                    case 4://主机称量
                    case 5://主机称量
                    case 6://主机称量
                    case 7://液体称量
                    case 8://粉料称量
                    case 9://油料称量
                    case 10://外加剂称量
                        // These step types have nothing to discharge here, so the process moves
                        // straight to its next step.
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        protected override void OnUpdateProcessStateAndNextProcess()
        {

            // Pure pass-through to the base implementation.
            base.OnUpdateProcessStateAndNextProcess();
        }
        #endregion
        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                // Barcode data goes only to the rubber scale, and is dropped while the scale is
                // not yet created; an exception is shown to the user in a message box instead of
                // being logged.
                if (rubberScale != null) rubberScale.ManualBarcode_DataReceived(data);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
    }
}
