/*
 * Extends the base mixing machine with a rubber scale. It builds the scale's PLC tag names,
 * subscribes to the scale's completion events, and drives a cycle of metering, scale discharge and
 * middle-bucket discharge for the current rubber work order. The next step is chosen by the
 * meteringState values (DownloadFormula, Discharge, MiddleDischarge) of the sections in
 * CurrentRubberWorkOrder.listRubberSectionFormulas. RubberFeedingQueue marks a pending feed
 * request and isMiddleDischarge marks a discharge in progress; the completion handlers clear both.
 * Branches depend on whether a rubber conveyor exists and whether the main scale is in local or
 * remote call mode.
 */
using AutoScale.BLL;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Machine variant with a rubber scale. The work order list, the current main and rubber work
    /// orders and the process callbacks it overrides come from MSMachine.
    /// </summary>
    public class MSRMachine : MSMachine
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList loggingMessages;
        /// <summary>
        /// Pending rubber feed requests. Every add in this class first checks that no entry with
        /// LineNo "Rubber" exists, so the queue holds at most one entry; a non-empty queue means a
        /// feed has been requested.
        /// </summary>
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();
        /// <summary>
        /// Holds the PLC tag names for the rubber scale's roles. It is built in OnChildConstructors
        /// and handed to the scale there.
        /// </summary>
        private ScaleGroupParamModel rubberScaleGroupParamModel;
        private RubberScales rubberScale;
        /// <summary>
        /// Points the WPF default style key at CustomTemplate, so this control uses that template
        /// rather than one keyed to MSRMachine.
        /// </summary>
        static MSRMachine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSRMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// Runs the base setup first, then builds the rubber scale from its tag names, the device
        /// service and the current rubber work order, and subscribes the handlers that move the
        /// cycle forward. rubberScale stays null until this runs, so the property setters and
        /// handlers that touch it need this to have run first.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            // RealTime is left empty and ScaleType is "0". The other entries name the
            // rubber-prefixed tags used for each stage of the scale.
            rubberScaleGroupParamModel = new ScaleGroupParamModel()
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
            rubberScale = new RubberScales(rubberScaleGroupParamModel, deviceService, CurrentRubberWorkOrder);
            // These event subscriptions are how the scale's progress reaches this class. Each
            // completion handler below decides the next scale or process step.
            rubberScale.AutoComplete += new RubberScales.ScaleEventArgs(rubberScale_AutoComplete);
            rubberScale.CallComplete += new RubberScales.ScaleEventArgs(rubberScale_CallComplete);
            rubberScale.MeteringComplete += new RubberScales.ScaleEventArgs(rubberScale_MeteringComplete);
            rubberScale.DischargeComplete += new RubberScales.ScaleEventArgs(rubberScale_DischargeComplete);
            rubberScale.WeighingRecord += new RubberScales.WeighingRecordEventArgs(rubberScale_WeighingRecord);
            rubberScale.ScaleWeighingRecordBarcode += new RubberScales.WeighingRecordEventArgs(rubberScale_ScaleWeighingRecordBarcode);
            rubberScale.MiddleDischargeComplete += new RubberScales.ScaleEventArgs(rubberScale_MiddleDischargeComplete);
            rubberScale.ManualComplete += new RubberScales.ScaleEventArgs(rubberScale_ManualComplete);
        }

        #region 停机讯号中允许启动之后检测重写
        /// <summary>
        /// 当系统允许继续时之前检测
        /// </summary>
        protected override void OnPLCRunning()
        {
            // Both the main batch and the rubber scale may be restarted here. If either one
            // starts, the machine goes RUNNING and the first order is marked RUN; if neither
            // starts, it returns to IDLE.
            try
            {
                // The first queued work order drives both sides. With no order queued, only the
                // ready signal is turned off and MState is left as it is.
                if (listWorkOrders.Count > 0)
                {
                    bool isMTrun = false;
                    // Loads the batch formula for the first order's line. A true result means
                    // metering for the main batch can start.
                    bool validateResult = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (validateResult)
                    {
                        isMTrun = true;
                        BatchStartMetering();
                    }
                    // The rubber formula is reloaded only when a rubber scale is configured.
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // 初始化工单

                            CurrentRubberWorkOrder.Dispose();
                            // The rubber order is disposed just before this and then reloaded from
                            // the first queued work order number.
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Rubber metering starts only when some section is waiting in
                        // DownloadFormula and none is in Discharge, because a weighed section
                        // still on the scale blocks a new weighing. The same test guards every
                        // call in this class that starts metering.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isMTrun = true;
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                    // isMTrun is true when either the main batch or the rubber scale started. One
                    // side is enough to mark the machine running.
                    if (isMTrun)
                    {
                        #region
                        try
                        {
                            MState = RunningState.RUNNING;
                            // MState is already RUNNING at this point. If marking the order,
                            // starting the mixer process or starting the LED throws, the error is
                            // logged as a database error and the state stays RUNNING.
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = (int)WorkOrderStateEnum.RUN, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.DataBase);
                        }
                        #endregion
                    }
                    else
                    {
                        // Neither side could start, so the machine goes idle and turns the ready
                        // signal off.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 远端下载
        /// </summary>
        protected override void OnCallB()
        {
            base.OnCallB();
        }
        #endregion

        /// <summary>
        /// Runs after the base reset. Each disposal sits in one try block, so a failure skips the
        /// disposals after it and is only logged.
        /// </summary>
        protected override void OnSystemReset()
        {
            base.OnSystemReset();
            try
            {
                // Dropping the pending request means a call signal that arrives after the reset
                // starts a fresh feed.
                RubberFeedingQueue.Clear();
                rubberScale.Dispose();
                SystemClass.RealTimeValue.currentRubberNotify.Dispose();
                SystemClass.RealTimeValue.processNotify.Dispose();
                CurrentRubberWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        /// <summary>
        /// 更新工单完成批数
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="Batch"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                // Looks the order up by number among the queued orders. Returns false when the
                // order is not queued, when it is neither the current main nor the current rubber
                // order, or when any exception occurs.
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    // One order can be current on both sides at once. Each matching side receives
                    // the new count and completion flag; only the main side also pushes the count
                    // to the production display.
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        // The queued copy is updated as well as the current order, so both report
                        // the same FinishBatch.
                        workOrderModel.FinishBatch = Batch;
                        workOrderModel.isComplete = isComplete;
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
                        // The LED batch display is refreshed once for each successful update, just
                        // before true is returned.
                        OnLed_ProBatchUpt();
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region 重新定义PLC地址

        /// <summary>
        /// Each setter in this region writes the PLC flag into the matching rubber scale handshake
        /// before storing it in the base, so the scale sees PLC changes through these properties.
        /// Each getter only reads the base.
        /// </summary>
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            set
            {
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

        /// <summary>
        /// The auto and manual mode flags go to the scale's device values in the same way.
        /// </summary>
        protected override bool Rubber_AUTO
        {
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
                rubberScale.rubberAuto.DeviceValue = value;
                base.Rubber_AUTO = value;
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
                rubberScale.rubberManual.DeviceValue = value;
                base.Rubber_MANUAL = value;
            }
        }

        #endregion 重新定义PLC地址

        /// <summary>
        /// 胶料激光头
        /// </summary>
        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
            // This setter and the conveyor and laser setters below copy the value into the shared
            // real-time rubber state before storing it in the base.
            set
            {
                SystemClass.RealTimeValue.currentRubberNotify.RubberLaser = value;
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
                SystemClass.RealTimeValue.currentRubberNotify.DeliverRubberLaser = value;
                base.RubberDeliverLaser = value;
            }
        }

        /// <summary>
        /// 计量接料机吸料
        /// </summary>
        protected override bool MeasuringConveyor
        {
            get
            {
                return base.MeasuringConveyor;
            }
            set
            {
                // Suction of the measuring conveyor is stored as isSuction on the rubber notify
                // object.
                SystemClass.RealTimeValue.currentRubberNotify.isSuction = value;
                base.MeasuringConveyor = value;
            }
        }

        /// <summary>
        /// 投接料机排料
        /// </summary>
        protected override bool FeedingConveyor
        {
            get
            {
                return base.FeedingConveyor;
            }
            set
            {
                // Discharge of the feeding conveyor is stored as isDischarge on the rubber notify
                // object.
                SystemClass.RealTimeValue.currentRubberNotify.isDischarge = value;
                base.FeedingConveyor = value;
            }
        }

        #region 胶料相关操作
        /// <summary>
        /// 胶料排料动作
        /// </summary>
        private void RubberDischargeRun()
        {
            // Calls the virtual OnRubberDischargeRun, so a subclass override also applies to
            // discharges started from inside this class.
            OnRubberDischargeRun();
        }
        #region 胶料自动投料
        /// <summary>
        /// The scale's call signal has completed, so try to pass the weighed rubber on.
        /// </summary>
        private void rubberScale_CallComplete(string ScaleType)
        {
            RubberProcessDischargeRun();
        }
        /// <summary>
        /// Decides whether a rubber feed may start now, and does nothing while a discharge is
        /// already running. With a conveyor and local call, it needs a rubber process step and a
        /// section in MiddleDischarge. With remote call it records the request first and discharges
        /// only when the process batch and step match that section. Without a conveyor it needs
        /// local call and a section in Discharge.
        /// </summary>
        private void RubberProcessDischargeRun()
        {
            try
            {
                // isMiddleDischarge is set true when a discharge starts and false when one
                // completes, so it works as the busy flag that prevents a second start.
                if (SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge)
                {
                    loggingMessages = new ArrayList();
                    loggingMessages.Add("启动胶料叫料讯号时，胶料正在排料中");
                    Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme);
                    return;
                }
                //有接料机模式
                if (SystemClass.SystemSetting.RubberConveyorExist)
                {
                    // In local call mode the feed is queued and started at once, but only during a
                    // rubber process step; at any other step the request is not recorded at all.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type != (int)ProcessTypeEnum.Rubber)
                        {
                            return;
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (sectionFormula != null)
                            {
                                // Because of the queue check, a repeated call signal does nothing
                                // while a feed is pending.
                                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                                {
                                    RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                                    RubberDischargeRun();
                                }
                            }
                        }
                    }
                    else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        // In remote mode the request is queued even if the process has not reached
                        // a rubber step. OnMixerProcessRunComplete later sees the non-empty queue
                        // and calls back into this method.
                        if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                        {
                            RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                        }
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (int)ProcessTypeEnum.Rubber)//当前工艺类型为胶料
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)//当前工艺配方集合中状态为中间桶排料的记录条数大于0
                            {
                                SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                                if (sectionFormula != null)
                                {
                                    loggingMessages = new ArrayList();
                                    // The batch and step of both sides are written to the process
                                    // log before they are compared.
                                    loggingMessages.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormula.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                    loggingMessages.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormula.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                                    Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "process");
                                    loggingMessages = new ArrayList();
                                    loggingMessages.Add("主磅当前为远端叫料");
                                    Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                                    // Discharges only when the process is at the same batch and
                                    // step the section was weighed for. For example, process batch
                                    // 3 step 2 matches a section with CurrentBatch 3 and Section
                                    // 2. Any mismatch leaves the request queued for a later retry.
                                    if (SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionFormula.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionFormula.Section)
                                    {
                                        RubberDischargeRun();
                                    }
                                }

                            }
                        }
                    }
                }
                else
                {//无接料机模式
                    // Without a conveyor, both branches need local call and a section in
                    // Discharge, and then do the same thing. The mixer control mode only decides
                    // which branch runs.
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)//如果装置为不控制台模式并且主磅为取料模式
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)//胶料工单集合中存在排料讯号条数大于0
                        {
                            SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();//将胶料工单集合中排料状态的第一条数据添加到胶料配方集合类
                            if (sectionFormula != null)
                            {
                                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))//如果胶料供料分配列队的线路中没有胶料线线路的数据
                                {
                                    RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });//将胶料线路数据添加到胶料线线路列队
                                    // Calls the virtual step directly; without a conveyor that
                                    // step discharges the scale itself.
                                    OnRubberDischargeRun();//胶料排料启动
                                }
                            }
                        }
                    }
                    else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)  //如果装置为控制台模式并且主磅为取料模式
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                        {
                            SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                            if (sectionFormula != null)
                            { 
                                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                                {
                                    RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                                    OnRubberDischargeRun();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        #endregion 胶料自动投料
        #region 胶料秤的动作相关方法

        /// <summary>
        /// When the scale's automatic step completes, the next section is metered if one is
        /// waiting. If none is and CurrentRubberBatch is below FinishBatch, the formula is reloaded
        /// from the first work order and the same test is tried again. For example, with
        /// CurrentRubberBatch 2 and FinishBatch 5 the next batch is loaded; with both at 5 nothing
        /// more is weighed.
        /// </summary>
        private void rubberScale_AutoComplete(string ScaleType)
        {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Ends a manual cycle by dropping pending feeds. In local mode during a rubber process
        /// step, it removes every section whose state is not None and advances the process;
        /// sections still in None are kept.
        /// </summary>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            try
            {
                RubberFeedingQueue.Clear();
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (int)ProcessTypeEnum.Rubber)
                    {
                        CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.None);
                        OnUpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// With a conveyor, the weighed rubber is discharged from the scale only while the
        /// MiddleDischarge sections number fewer than RubberSNum. For example, with RubberSNum 1, no
        /// section may be in that state. Without a conveyor it goes straight to the mixer.
        /// </summary>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            try
            {
                if (SystemClass.SystemSetting.RubberConveyorExist)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                    {
                        // The scale discharges only when a section is marked Discharge; otherwise
                        // the weighed load stays on the scale until a later event.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                        {
                            rubberScale.DischargeRun();
                        }
                    }
                }
                else
                {
                    // Without a conveyor the virtual discharge step is used, and it checks for a
                    // Discharge section itself.
                    OnRubberDischargeRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Runs after the scale has emptied. Both paths then start the next weighing, reloading the
        /// next batch's formula first when no section waits in DownloadFormula and batches remain.
        /// </summary>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            try
            {
                if (SystemClass.SystemSetting.RubberConveyorExist)
                {
                    // With a conveyor, a finished scale discharge first tries to empty the middle
                    // bucket. That only happens if a feed is queued, the process is at a rubber
                    // step and a section is in MiddleDischarge.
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
                        // The next batch is loaded only while CurrentRubberBatch is below
                        // FinishBatch; once it reaches FinishBatch the scale stays idle.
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
                else
                {
                    try
                    {
                        // Without a conveyor, the scale discharge is the last step of a feed. The
                        // queue and isMiddleDischarge are therefore reset here instead of in
                        // OnRubberMiddleDischargeComplete.
                        RubberFeedingQueue.Clear();
                        SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                // Goes through the virtual OnRubberMeteringRun, so a subclass can
                                // change how metering starts on this path.
                                OnRubberMeteringRun();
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
                                        OnRubberMeteringRun();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// Middle-bucket completion is sent to a virtual method so a subclass can replace it.
        /// </summary>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            OnRubberMiddleDischargeComplete(ScaleType);
        }

        /// <summary>
        /// Weighing records from the rubber scale are passed to the shared AddWeighingRecord.
        /// </summary>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// Only the first record in the list is used, both for the real-time value and for the
        /// rubber value; an empty list passes null to both.
        /// </summary>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }

        /// <summary>
        /// These virtual steps wrap the scale calls so a subclass can change how metering or
        /// discharge starts.
        /// </summary>
        protected virtual void OnRubberMeteringRun()
        {
            rubberScale.MeteringRun();
        }

        protected virtual void OnRubberScaleDischargeRun()
        {
            rubberScale.DischargeRun();
        }

        /// <summary>
        /// Starts the physical discharge for the stage that holds the rubber. With a conveyor it
        /// needs a queued feed and a rubber process step, then empties the middle bucket for the
        /// first MiddleDischarge section. Without a conveyor it discharges the scale for the first
        /// Discharge section. Either start sets isMiddleDischarge.
        /// </summary>
        protected virtual void OnRubberDischargeRun()
        {
            try
            {
                if (SystemClass.SystemSetting.RubberConveyorExist)
                {
                    if (RubberFeedingQueue.Count > 0)
                    {
                        // A queued feed outside a rubber process step is logged and returns; the
                        // request stays in the queue.
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type != (int)ProcessTypeEnum.Rubber)
                        {
                            loggingMessages = new ArrayList();
                            loggingMessages.Add("当前工艺非胶料排料");
                            Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                            return;
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                        {
                            SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (sectionFormula != null)
                            {
                                Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                                OnRubberMiddleDischargeRun();
                                // The flag is set after the start call, so if the start throws,
                                // the flag stays false and the catch only logs the error.
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                        else
                        {
                            // With no MiddleDischarge section there is nothing to empty; the
                            // request stays queued and only a log line is written.
                            loggingMessages = new ArrayList();
                            loggingMessages.Add("胶料中间桶没有可排的胶料");
                            Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                        }
                    }
                }
                else
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)//胶料工单集合里的配方有状态为排料的数据记录
                    {
                        SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                        if (sectionFormula != null)
                        {
                            loggingMessages = new ArrayList();
                            loggingMessages.Add("主磅当前为本地端叫料");
                            Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                            OnRubberScaleDischargeRun();
                            // Without a conveyor the same flag marks a scale discharge in
                            // progress; rubberScale_DischargeComplete clears it.
                            SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;//确认胶料任务类 当前配方是否是中间桶启动装态变量为true
                        }
                    }
                    else
                    {
                        loggingMessages = new ArrayList();
                        loggingMessages.Add("没有投料输送机,没有可排的胶料");
                        Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }

        /// <summary>
        /// 中间桶模式下央视中间排料
        /// </summary>
        protected virtual void OnRubberMiddleDischargeRun()
        {
            rubberScale.MiddleDischargeRun();
        }

        /// <summary>
        /// Finishes a middle-bucket discharge. It clears the queue and the busy flag, removes the
        /// first MiddleDischarge section, logs the call mode and advances the process.
        /// </summary>
        protected virtual void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (sectionFormula != null)
                {
                    // Removing the section lowers the MiddleDischarge count that
                    // rubberScale_MeteringComplete compares against RubberSNum.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionFormula);
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        loggingMessages = new ArrayList();
                        loggingMessages.Add("中间桶排料完成，主磅当前为本地端叫料");
                        Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                    }
                    else
                    {
                        loggingMessages = new ArrayList();
                        loggingMessages.Add("中间桶排料完成，主磅当前为远端端叫料");
                        Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                    }
                    // The process advances only when a section was actually removed.
                    OnUpdateProcessStateAndNextProcess();
                }
                // A section still waiting in Discharge was held back on the scale while the bucket
                // was occupied. It is released here, and the scale is discharged.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    loggingMessages = new ArrayList();
                    loggingMessages.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                    Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "0");
                    rubberScale.DischargeRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        #endregion
        #endregion 胶料相关操作
        #region 配方投料重写
        protected override void OnMixerProcessRun()
        {
            base.OnMixerProcessRun();
        }

        #region 工艺投料相关
        /// <summary>
        /// Decides at the end of a process run whether to stop or to run again. Ready goes off only
        /// when both the rubber side and the main side are done; otherwise the process is cleared
        /// and started again.
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            try
            {
                bool isRubberOk = false;
                bool isMiddleOk = false;
                // The rubber side is done when CurrentRubberBatch has reached FinishBatch and no
                // section remains. Any remaining section, whatever its state, keeps it from
                // finishing.
                if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        isRubberOk = true;
                    }
                }
                // The main side is done when CurrentBatch has reached FinishBatch.
                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                {
                    isMiddleOk = true;
                }
                if (isRubberOk && isMiddleOk)
                {
                    loggingMessages = new ArrayList();
                    loggingMessages.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme);
                    try
                    {
                        // The state is STOP when the finished count has reached the order's Batch
                        // or the order is marked complete, and DISPOSE otherwise. For example,
                        // Batch 10 with FinishBatch 7 and isComplete false gives DISPOSE. A
                        // database error here is logged and the shutdown continues.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = (CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch) ? (int)WorkOrderStateEnum.STOP : (CurrentWorkOrder.isComplete ? (int)WorkOrderStateEnum.STOP : (int)WorkOrderStateEnum.DISPOSE), WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.DataBase);
                    }
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    OnSystemReadyOFF();
                }
                else
                {
                    // Here the process is cleared with ClearProcess rather than disposed, and a
                    // new process run starts at once.
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        }
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                // Acts on the type of the step that just completed. Types not listed here do
                // nothing.
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case (int)ProcessTypeEnum.Rubber:
                        loggingMessages = new ArrayList();
                        loggingMessages.Add("胶料工艺执行中，开始执行胶料排料动作 MSR");
                        Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "process");
                        // In local mode RubberProcessDischargeRun starts a feed as soon as the
                        // call arrives, so only remote mode needs this retry of a queued request.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            if (RubberFeedingQueue.Count > 0)
                            {
                                loggingMessages = new ArrayList();
                                loggingMessages.Add("胶料工艺执行中，开始执行胶料排料动作,执行中间桶排料");
                                Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "process");
                                RubberProcessDischargeRun();
                            }
                            else
                            {
                                loggingMessages = new ArrayList();
                                loggingMessages.Add("胶料工艺执行中，开始执行胶料排料动作,没有排料讯号");
                                Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "process");
                            }
                        }
                        break;
                    case (int)ProcessTypeEnum.Former:
                    case (int)ProcessTypeEnum.Middle:
                        loggingMessages = new ArrayList();
                        loggingMessages.Add("主磅工艺执行中，开始执行主磅排料动作");
                        Log.GetIns().WriteReadmeLog(loggingMessages, Log.LogType.Readme, "process");
                        // Main-scale steps start the main discharge in both remote and local mode;
                        // if neither mode is set, nothing happens.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            //远端叫料模式下主磅工艺排料处理方式
                            MiddleStartDischarge();
                        }
                        else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            MiddleStartDischarge();
                        }
                        break;
                    case (int)ProcessTypeEnum.Additive:
                    case (int)ProcessTypeEnum.DispatchDelay:
                    case (int)ProcessTypeEnum.DispatchWork:
                    case (int)ProcessTypeEnum.LoopReturn:
                    case (int)ProcessTypeEnum.SerialNumber:
                    case (int)ProcessTypeEnum.SectionReturn:
                    case (int)ProcessTypeEnum.End:
                        // These step types need no scale action, so the process simply advances.
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.System);
            }
        } 
        #endregion
        /// <summary>
        /// A pass-through to the base, kept as an override.
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            base.OnUpdateProcessStateAndNextProcess();
        }
        #endregion
        /// <summary>
        /// 电子秤手动输入触发函数
        /// </summary>
        /// <param name="data"></param>
        public override void ManualBarcode_DataReceived(string data)
        {
            // Passes manually entered scale data to the rubber scale once it exists. Any error is
            // shown in a message box instead of being logged.
            try
            {
                if (rubberScale != null)
                    rubberScale.ManualBarcode_DataReceived(data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
