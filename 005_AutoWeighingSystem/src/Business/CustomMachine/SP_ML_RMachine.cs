/*
 * Adds a rubber weighing scale to the base machine and runs its cycle. The cycle is metering,
 * discharge into a middle bucket, then middle-bucket discharge into the mixer, driven by the
 * meteringState of each entry in CurrentRubberWorkOrder.listRubberSectionFormulas.
 * OnChildConstructors builds rubberScale and wires its events. OnPLCRunning starts the first
 * metering, and each completion event then picks the next step: metering complete leads to scale
 * discharge, scale discharge complete leads to a middle-bucket attempt plus new metering, and
 * middle discharge complete removes the section and releases any held load. RubberFeedingQueue and
 * currentRubberNotify.isMiddleDischarge are shared flags that gate middle discharge between the
 * call, discharge and mixer-process handlers. Property overrides copy PLC signals into the scale
 * or into the shared real-time notify objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using AutoScale.Model;
using AutoScale.Model.XML;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.PropertyUI;
using DeviceService.Device;
using Common;
using static Common.Log;
using System.Collections;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 手传料系统-配方设备逻辑
    /// </summary>
    public class SP_ML_RMachine : SP_MSL_Machine
    {
        /// <summary>
        /// Filled in OnChildConstructors and handed to the RubberScales constructor; each property
        /// holds the name of a signal the rubber scale uses.
        /// </summary>
        private ScaleGroupParamModel rubberScaleGroupParamModel;
        /// <summary>
        /// Created in OnChildConstructors, so the property setters and handlers that dereference it
        /// need that method to have run first; only ManualBarcode_DataReceived checks it for null.
        /// </summary>
        private RubberScales rubberScale;

        /// <summary>
        /// Holds at most one entry, with LineNo "Rubber", because every Add is guarded by a
        /// Contains check. A non-empty queue means a call for rubber is pending, and
        /// OnRubberDischargeRun refuses to start a middle discharge without it. It is cleared on
        /// middle discharge complete, on manual complete and on system reset.
        /// </summary>
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();

        /// <summary>
        /// Runs once for the type, before any instance is created, so every SP_ML_RMachine control
        /// resolves its default style from the CustomTemplate key.
        /// </summary>
        static SP_ML_RMachine()
        {
            //这个OverrideMetadata会将DependencyProperty依赖属性的默认Style改变为你设定的类型的。
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_RMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        #region Override
        /// <summary>
        /// Calls the base first, then builds the rubber parameter set and the scale, and subscribes
        /// to the scale's events last; events the scale raises inside its own constructor therefore
        /// reach none of the handlers here.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);

            // Most names carry a "Rubber" prefix so this scale's signals stay apart from the base
            // machine's; RealTime is left empty and ScaleType is "0".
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
                ScanBarcodeStart = "RubberScanBarcodeStart",
            };

            // The scale receives the current rubber work order object, and the handlers below read
            // the same object to decide the next step.
            rubberScale = new RubberScales(rubberScaleGroupParamModel, deviceService, CurrentRubberWorkOrder);
            // Every handler receives the scale's ScaleType string; most of them ignore it and
            // forward to a virtual On... method that subclasses can override.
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
        /// PLC运行，下发配方并启动计量
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                // The base runs before the rubber logic so its own start steps happen first; an
                // exception anywhere below is logged as RUNNING and leaves MState unchanged.
                base.OnPLCRunning();

                // With no queued work order nothing can start, so only the ready signal is
                // dropped.
                if (listWorkOrders.Count > 0)
                {
                    bool isStarted = false;
                    // Only the first work order is used. A true result means the main batch
                    // formula was updated, so main-scale metering starts and the machine counts as
                    // started.
                    bool formulaUpdated = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (formulaUpdated)
                    {
                        isStarted = true;
                        BatchStartMetering();
                    }

                    // The rubber scale is left alone entirely when the system setting says it does
                    // not exist.
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The current rubber order is disposed before the formula of the first
                            // work order is reloaded into it.
                            CurrentRubberWorkOrder.Dispose();
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Metering starts only when a section still waits for metering and no
                        // section holds a weighed load waiting for scale discharge. For example,
                        // states [DownloadFormula, DownloadFormula] start metering, while
                        // [Discharge, DownloadFormula] do not.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isStarted = true;
                                rubberScale.MeteringRun();
                            }
                        }
                    }

                    // isStarted is true if either the main formula or the rubber metering started.
                    // In that case the order is set to state 2 and the mixer process and LED are
                    // started; failures in this block are logged as DATABASE so they stay apart
                    // from the outer RUNNING log.
                    if (isStarted)
                    {
                        try
                        {
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = 2,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.DATABASE);
                        }
                    }
                    else
                    {
                        // If neither scale started, the machine returns to IDLE and drops the
                        // ready signal.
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
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 取得工单
        /// </summary>
        /// <param name="strLineNo"></param>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                // Runs the base first; listWorkOrders is read only after that call.
                base.OnGetWorkOrder(strLineNo);

                // Work-order numbers for every loaded order go into one query, but only rows of
                // the first order are kept. For example, orders A and B return rows for both, and
                // A's listMixerProcessModels receives only A's rows.
                if (listWorkOrders.Count > 0)
                {
                    //取得工单配方内容
                    DataSet dsProcess = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());

                    if (dsProcess.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dsProcess.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();

                            // Rebuilds the displayed process steps from the list just filtered.
                            UpdateWorkProcessDetail();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// Turns the first work order's mixer process rows into WorkOrderProcessNotify entries. It
        /// throws, and logs the error, when listWorkOrders is empty.
        /// </summary>
        protected virtual void UpdateWorkProcessDetail()
        {
            try
            {
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    //查询控件化学品代码
                    WordCodeGroupModel group = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();
                    // A fresh list replaces the old one, so steps of a previous order do not
                    // remain.
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                    foreach (MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        WorkOrderProcessNotify workOrderProcess = new WorkOrderProcessNotify();

                        workOrderProcess.Condition = processModel.Condition;
                        workOrderProcess.ConfigCode = processModel.ConfigCode;
                        workOrderProcess.DownTime = processModel.DownTime;
                        workOrderProcess.MixingTime = processModel.MixingTime;
                        workOrderProcess.Pressure = processModel.Pressure;
                        workOrderProcess.processExecute = ProcessExecute.ProcessContinue;
                        if (group != null)
                        {
                            // WordCode is split on commas, and the texts of the matching controls
                            // in the current UI culture are joined with "/". For example, WordCode
                            // "A,B" with texts "x" and "y" gives "x/y". The culture test is a
                            // substring match on LanguageCode.
                            workOrderProcess.ProcessMassage = string.Join("/", group.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(Thread.CurrentThread.CurrentUICulture.Name))
                           .Select(code => code.LanguageText));
                        }
                        // Every step starts with ProcessState 0 and ProcessContinue.
                        workOrderProcess.ProcessState = 0;
                        workOrderProcess.SN = processModel.SN;
                        workOrderProcess.Speed = processModel.Speed;
                        workOrderProcess.StepNo = processModel.StepNo;
                        workOrderProcess.Temperature = processModel.Temperature;
                        workOrderProcess.TippingBucketTime = processModel.TippingBucketTime;
                        workOrderProcess.Type = processModel.Type;
                        workOrderProcess.UpTime = processModel.UpTime;
                        workOrderProcess.WorkOrderNo = processModel.WorkOrderNo;

                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(workOrderProcess);
                    }
                    // Publishes the whole rebuilt list after the loop.
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// Returns true only when the order is in listWorkOrders and is the current main or current
        /// rubber order; any exception also returns false.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                CustomModel.WorkOrderModel workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    // An order that is loaded but not current is rejected without any change.
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        workOrder.FinishBatch = Batch;
                        workOrder.isComplete = isComplete;

                        // Either current order, or both, may match. For example, if the number
                        // matches only the rubber order, the list entry and CurrentRubberWorkOrder
                        // are updated and currentProductionNotify.Batch is left as it was.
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
                return false;
            }
        }

        #region 胶料属性

        /// <summary>
        /// The setter writes the value into the scale's upload handshake before storing it in the
        /// base, so setting it before OnChildConstructors throws. The getter only reads the base.
        /// </summary>
        protected override bool RubberUploadStart
        {
            get { return base.RubberUploadStart; }
            set
            {
                rubberScale.H_RubberUpLoad.Start = value;
                base.RubberUploadStart = value;
            }
        }

        /// <summary>
        /// Mirrors the upload request into the scale's upload handshake, then stores it in the
        /// base.
        /// </summary>
        protected override bool RubberUploadRequest
        {
            get { return base.RubberUploadRequest; }
            set
            {
                rubberScale.H_RubberUpLoad.Request = value;
                base.RubberUploadRequest = value;
            }
        }

        /// <summary>
        /// Mirrors the call start into the scale's call handshake, then stores it in the base.
        /// </summary>
        protected override bool RubberCallStart
        {
            get { return base.RubberCallStart; }
            set
            {
                rubberScale.H_RubberCall.Start = value;
                base.RubberCallStart = value;
            }
        }

        /// <summary>
        /// Mirrors the call request into the scale's call handshake, then stores it in the base.
        /// </summary>
        protected override bool RubberCallRequest
        {
            get { return base.RubberCallRequest; }
            set
            {
                rubberScale.H_RubberCall.Request = value;
                base.RubberCallRequest = value;
            }
        }

        /// <summary>
        /// Copies the auto mode signal into the scale's rubberAuto device value.
        /// </summary>
        protected override bool Rubber_AUTO
        {
            get { return base.Rubber_AUTO; }
            set
            {
                rubberScale.rubberAuto.DeviceValue = value;
                base.Rubber_AUTO = value;
            }
        }

        /// <summary>
        /// Copies the manual mode signal into the scale's rubberManual device value.
        /// </summary>
        protected override bool Rubber_MANUAL
        {
            get { return base.Rubber_MANUAL; }
            set
            {
                rubberScale.rubberManual.DeviceValue = value;
                base.Rubber_MANUAL = value;
            }
        }

        /// <summary>
        /// Copies the value into currentRubberNotify so real-time views see it; reads still come
        /// from the base.
        /// </summary>
        protected override bool RubberLaser
        {
            get { return base.RubberLaser; }
            set
            {
                SystemClass.RealTimeValue.currentRubberNotify.RubberLaser = value;
                base.RubberLaser = value;
            }
        }

        /// <summary>
        /// Stored in currentRubberNotify as DeliverRubberLaser.
        /// </summary>
        protected override bool RubberDeliverLaser
        {
            get { return base.RubberDeliverLaser; }
            set
            {
                SystemClass.RealTimeValue.currentRubberNotify.DeliverRubberLaser = value;
                base.RubberDeliverLaser = value;
            }
        }

        /// <summary>
        /// Published in currentRubberNotify as isSuction.
        /// </summary>
        protected override bool MeasuringConveyor
        {
            get { return base.MeasuringConveyor; }
            set
            {
                SystemClass.RealTimeValue.currentRubberNotify.isSuction = value;
                base.MeasuringConveyor = value;
            }
        }

        /// <summary>
        /// Published in currentRubberNotify as isDischarge.
        /// </summary>
        protected override bool FeedingConveyor
        {
            get { return base.FeedingConveyor; }
            set
            {
                SystemClass.RealTimeValue.currentRubberNotify.isDischarge = value;
                base.FeedingConveyor = value;
            }
        }
        #endregion
        #endregion

        #region 方法

        #region 回调函数

        /// <summary>
        /// 排料完成
        /// </summary>
        private void RubberDischargeRun()
        {
            // Routes through the virtual OnRubberDischargeRun, which may start the middle-bucket
            // discharge, so a subclass override is honoured.
            OnRubberDischargeRun();
        }


        /// <summary>
        /// 叫料完成啊
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_CallComplete(string ScaleType)
        {
            // Any exception from the call logic is logged here so it does not escape into the
            // scale's event raise.
            try
            {
                OnRubberCallComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 自动时胶料磅完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            // Applies the same start rule as OnPLCRunning. When no section waits for metering and
            // CurrentRubberBatch is below FinishBatch, the next formula is loaded and the rule is
            // tried again. For example, with CurrentRubberBatch 2 and FinishBatch 3 the formula is
            // reloaded; with 3 and 3 nothing happens.
            try
            {
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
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
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 胶料秤手动完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            // Not wrapped here; OnRubberManualComplete catches and logs its own errors.
            OnRubberManualComplete();
        }

        /// <summary>
        /// 胶料计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            //胶料计量磅计量完成
            OnRubberMeteringComplete();  //找到需要排料的工艺配方。
        }

        /// <summary>
        /// 胶料排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            //胶料计量磅排料完成
            OnRubberDischargeComplete();
        }

        /// <summary>
        /// 胶料秤中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            //处理中间桶秤 工艺
            OnRubberMiddleDischargeComplete(ScaleType);
        }

        /// <summary>
        /// 添加胶料称重实绩
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Passes the rubber scale's records to the shared record method.
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// 添加胶料计量磅的称重实绩，在生成条码之前，将称重数据保存到数据库中
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is used. For an empty list both calls receive null.
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }
        #endregion

        /// <summary>
        /// 通知中间桶可以排料了
        /// </summary>
        protected virtual void OnRubberCallComplete()
        {
            // Handles a rubber call by queuing it and, when allowed, starting middle-bucket
            // discharge.
            try
            {
                // A call that arrives while the middle bucket is discharging is logged and
                // dropped, without being queued.
                if (SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge)
                {
                    ArrayList message = new ArrayList();
                    message.Add("启动胶料叫料讯号时，胶料正在排料中");
                    Log.GetIns().WriteReadmeLog(message, LogType.ERROR);
                    return;
                }

                // In local mode the call is acted on only during a type 1 step that has a section
                // in MiddleDischarge.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                                .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();

                            if (sectionFormulaModel != null)
                            {
                                // The discharge starts only when the entry is newly added, so a
                                // repeated call while "Rubber" is queued does nothing.
                                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                                {
                                    RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                                    RubberDischargeRun();
                                }
                            }
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // In remote mode the call is queued whatever the step type, so
                    // OnMixerProcessRunComplete can act on it later.
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                    }
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {

                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                                .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (sectionFormulaModel != null)
                            {
                                ArrayList message = new ArrayList();
                                message.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormulaModel.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                message.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormulaModel.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                                Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "process");

                                message = new ArrayList();
                                message.Add("主磅当前为远端叫料");
                                Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "0");
                                // Discharge starts only when the section belongs to the running
                                // batch and step. For example, a section with CurrentBatch 3 and
                                // Section 2 discharges during batch 3 step 2; during step 1 it
                                // stays queued.
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionFormulaModel.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionFormulaModel.Section)
                                {
                                    RubberDischargeRun();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 启动开始计量
        /// </summary>
        protected virtual void OnRubberMeteringRun()
        {
            // Thin virtual hook so subclasses can change how metering starts.
            rubberScale.MeteringRun();
        }

        /// <summary>
        /// 启动计量磅排料
        /// </summary>
        protected virtual void OnRubberScaleDischargeRun()
        {
            // Thin virtual hook for the scale's own discharge.
            rubberScale.DischargeRun();
        }

        /// <summary>
        /// 胶料计量磅排料完成，通知中间桶排料并继续下一次计量
        /// </summary>
        protected virtual void OnRubberDischargeComplete()
        {
            // Called after the scale has emptied into the middle bucket. It first tries to send
            // that load on, then starts the next metering.
            try
            {
                RubberDischargeRun();

                // Same start rule as elsewhere: some section waits for metering and none waits for
                // scale discharge.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        rubberScale.MeteringRun();
                    }
                }
                else if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                {
                    //本批次胶料配方已计量完，取得下一批次配方
                    if (listWorkOrders.Count > 0)
                    {
                        UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                    }
                    bool hasDownload = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0;
                    bool hasDischarge = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0;
                    if (hasDownload && !hasDischarge)
                    {
                        rubberScale.MeteringRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 当胶料计量磅计量完成，依据当前配方工艺工序，决定下一个动作
        /// </summary>
        protected virtual void OnRubberMeteringComplete()
        {
            try
            {
                // Holds the weighed load on the scale while the middle bucket already has
                // RubberSNum sections waiting. For example, with RubberSNum 2 and one section in
                // MiddleDischarge the scale discharges, but with two it waits until
                // OnRubberMiddleDischargeComplete releases it.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                    {
                        rubberScale.DischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 通知排料到中间桶
        /// </summary>
        protected virtual void OnRubberDischargeRun()
        {
            // Starts a middle-bucket discharge only if a call is queued and a section waits in the
            // middle bucket.
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                            .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            // Local mode needs no step match. Remote mode needs a type 1 step
                            // whose batch and step number equal the section's CurrentBatch and
                            // Section.
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal
                                || (SystemClass.RealTimeValue.systemParametersNotify.MainRemote
                                    && SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1
                                    && SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionFormulaModel.CurrentBatch
                                    && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionFormulaModel.Section))
                            {
                                //给换料桶发排料讯号
                                ArrayList message = new ArrayList();
                                message.Add("主磅当前为本地端叫料");
                                Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "0");

                                OnRubberMiddleDischargeRun();
                                // The flag is set after the discharge starts; OnRubberCallComplete
                                // drops calls while it is set, until
                                // OnRubberMiddleDischargeComplete clears it.
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                        // A queued call with nothing in the middle bucket is only logged, and it
                        // stays queued.
                        ArrayList message = new ArrayList();
                        message.Add("胶料中间桶没有可排的胶料");
                        Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 启动中间桶排料
        /// </summary>
        protected virtual void OnRubberMiddleDischargeRun()
        {
            // Thin virtual hook for starting the middle-bucket discharge.
            rubberScale.MiddleDischargeRun();
        }

        /// <summary>
        /// 胶料中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                // Clears the pending call and the in-progress flag first, so the next call is
                // accepted.
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;

                SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                        .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();

                if (sectionFormulaModel != null)
                {
                    // Removing the finished section shrinks the list; OnMixerProcessEnd relies on
                    // an empty list to treat rubber as complete.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionFormulaModel);
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        ArrayList message = new ArrayList();
                        message.Add("中间桶排料完成，主磅当前为本地端叫料");
                        Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "0");
                    }
                }

                //当胶料中间桶排料完成准备完成后，还需要继续排料
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {

                    ArrayList message = new ArrayList();
                    message.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                    Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "0");
                    rubberScale.DischargeRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 胶料秤手动完成
        /// </summary>
        protected virtual void OnRubberManualComplete()
        {
            try
            {
                // A manual finish drops any pending call; the step advances only in local mode
                // during a type 1 step.
                RubberFeedingQueue.Clear();
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal) //本地
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        //当前步骤结束 切换工步
                        OnUpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void OnMixerProcessRun()
        {
            base.OnMixerProcessRun();
        }

        /// <summary>
        /// 混炼工艺执行完成
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                //根据工艺的不同需求 执行不同的下一步
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1://本段胶料混炼
                        {
                            ArrayList message = new ArrayList();
                            message.Add("胶料工艺执行中，开始执行胶料排料动作,MS");
                            Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "process");

                            // For a type 1 step, only remote mode with a queued call acts;
                            // OnRubberCallComplete then rechecks the batch and step before
                            // discharging. In local mode nothing happens here.
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                if (RubberFeedingQueue.Count > 0)
                                {
                                    message = new ArrayList();
                                    message.Add("胶料工艺执行中，开始执行胶料排料动作,执行中间桶排料");
                                    Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "process");

                                    OnRubberCallComplete(); //启动叫料讯号，查询对应的排料胶
                                }
                                else
                                {
                                    message = new ArrayList();
                                    message.Add("胶料工艺执行中，开始执行胶料排料动作,没有排料讯号");
                                    Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "process");
                                }
                            }
                        }
                        break;
                    case 2://中梅排料
                    case 3://1段排料
                        {
                            ArrayList message = new ArrayList();
                            message.Add("主磅工艺执行中，开始执行主磅排料动作");
                            Log.GetIns().WriteReadmeLog(message, LogType.ERROR, "process");

                            // Types 2 and 3 call MeteringCompleteDischargeJudge only in remote
                            // mode.
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)    //本地为计量磅执行工艺
                            {
                                MeteringCompleteDischargeJudge();
                            }
                        }
                        break;
                    case 4://升温
                    case 5://降温
                    case 6://停止
                    case 7://暂停
                    case 8://MB排料
                    case 9://下胶
                    case 10://延时
                        // These step types need no scale action, so the process moves straight to
                        // the next step.
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 密炼机工艺流程执行完成
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            try
            {
                // The base runs first. Rubber counts as complete only when its batch goal is
                // reached and no section formulas remain; main counts as complete when its batch
                // goal is reached.
                base.OnMixerProcessEnd();
                bool RubberComplate = false;
                bool Complate = false;

                if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        RubberComplate = true;
                    }
                }
                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                {
                    Complate = true;
                }
                //系统配方结束
                if (RubberComplate && Complate)
                {
                    try
                    {
                        // The state is 3 when FinishBatch reaches Batch or the order is flagged
                        // complete, and 1 otherwise. For example, Batch 10, FinishBatch 6 and
                        // isComplete false give 1.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                        {
                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                            OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch
                                    ? 3
                                    : CurrentWorkOrder.isComplete ?
                                    3 : 1//达到指定batch 工单完成
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.DATABASE);
                    }

                    ArrayList message = new ArrayList();
                    message.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(message, LogType.ERROR);

                    // Clears the process notify before dropping the ready signal.
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    OnSystemReadyOFF();
                }
                else
                {
                    // If either side still has work, the step list is cleared and the mixer
                    // process starts again for the next batch.
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    OnMixerProcessRun();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 执行完成 切换至配方下一步工艺工序
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            // Adds nothing to the base behaviour.
            base.OnUpdateProcessStateAndNextProcess();
        }

        /// <summary>
        /// 系统重置细节
        /// </summary>
        protected override void OnSystemReset()
        {
            // Runs outside the try, so an exception from the base reset propagates and skips the
            // rubber cleanup.
            base.OnSystemReset();
            try
            {
                // Clears the pending call, the scale, the rubber real-time notify and the rubber
                // work order in that order; errors are logged.
                RubberFeedingQueue.Clear();

                rubberScale.Dispose();

                SystemClass.RealTimeValue.currentRubberNotify.Dispose();

                CurrentRubberWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.RUNNING);
            }
        }

        /// <summary>
        /// 手持条码机使用
        /// </summary>
        /// <param name="data"></param>
        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                // Scanned data goes only to the rubber scale, and only once it exists. An
                // exception is shown to the operator in a message box rather than logged.
                if (rubberScale != null) rubberScale.ManualBarcode_DataReceived(data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
    }
}
