/*
 * Coordinates a mixer's step-by-step process with the host, deputy and liquid scales and a rubber
 * scale, reacting to PLC events from the base class and to completion events from MixerStation and
 * RubberStation. Mixer steps come from processNotify.listWorkOrderProcessDetails. A step is copied
 * into CurrentProcess, written to the PLC and started, and when its feed or discharge finishes,
 * UpdateProcessStateAndNextProcess advances to the next step, the next batch or an idle reset.
 * Feeding and discharge are gated by shared state: the two call queues, the per-section metering
 * states of the work order formulas and the rubber sections, and the MainRemote/MainLocal and
 * MixerControlMode flags. A templated button shows the process state through five dependency
 * properties that the MStateProcess setter changes on the button's dispatcher.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.WindowsForm;
using Common;
using DeviceService.Device;
using Mitsubishi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LogType = global::Common.Log.LogType;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// C# WPF中实用自定义的按钮控件
    /// </summary>

    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]

    public class MasterProcess : CustomTemplate
    {
        /// <summary>
        /// 用于记录信息
		/// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// Pending rubber discharge calls. Every add site first checks that no "Rubber" entry
        /// exists, so the list holds at most one entry, and RubberDischargeRun acts only while it
        /// is non-empty. It is cleared by a local call of "1", by reset, by skipping a type 1 step,
        /// by manual rubber completion and by rubber middle-discharge completion.
        /// </summary>
        protected List<CallSelect> RubberFeedingQueue = new List<CallSelect>();
        
        /// <summary>
        /// 胶料称参数
		/// </summary>
        private ScaleGroupParam RubberScaleParam;
        /// <summary>
        /// Rubber scale driver built in ON_ChildConstructors from RubberScaleParam. Its completion
        /// events feed the rubberScale_* handlers, and the Rubber* property setters copy PLC
        /// handshake values into it.
        /// </summary>
        private RubberStation rubberScale;
        /// <summary>
        /// Rubber sections for the current batch, each with a rubberMeteringState. The handlers
        /// move a section from DownloadFormula to Metering, call the scale according to the states
        /// they find, and remove MiddleDischarge entries once the bucket is emptied. It is cleared
        /// in rubberScale_AutoComplete and ON_Reset, and it is read again right after each
        /// UpdateCurrentBatchRubberFormula call.
        /// </summary>
        private List<SectionFormula> listRubberSectionFormulaModels;
        #region 密炼机工艺状态
        
        /// <summary>
        /// The process state the button currently shows. It is written only inside the dispatched
        /// blocks of MStateProcess, in the PLC-disconnect handler and at construction. The click
        /// handler and ON_CallRemote read it to decide whether to act. It starts as Error.
        /// </summary>
        public RunningState runningStateProcess = RunningState.Error;
        /// <summary>
        /// Last state requested through MStateProcess, stored before any display update. The PLC
        /// reconnect handler re-applies it to bring the button out of Error.
        /// </summary>
        private RunningState _MStateProcess = RunningState.IDLE;
        #endregion
        /// <summary>
        /// Title text bound to the button content in OnApplyTemplate. The change callback assigns
        /// the new value through the CLR setter. That stores an equal value, so WPF does not raise
        /// the callback again.
        /// </summary>
        public static readonly DependencyProperty xTitleNameProcess =
            DependencyProperty.Register("TitleNameProcess", typeof(string),
            typeof(MasterProcess),
            new PropertyMetadata("IDEL", (p, args) =>
            {
                MasterProcess uc = (MasterProcess)p;
                uc.TitleNameProcess = (string)args.NewValue;
            }));
        /// <summary>
        /// Background brush bound to the button. MStateProcess and the disconnect handler assign a
        /// new SolidColorBrush on each state change, so every change creates a fresh brush
        /// instance.
        /// </summary>
        public static readonly DependencyProperty xb_ColorProcess =
            DependencyProperty.Register("b_ColorProcess", typeof(Brush),
            typeof(MasterProcess), new PropertyMetadata(
            new SolidColorBrush(Color.FromRgb(0xE6, 0x92, 0x04)),
            (p, args) =>
            {
                MasterProcess uc = (MasterProcess)p;
                uc.b_ColorProcess = (Brush)args.NewValue;
            }));

        /// <summary>
        /// Foreground brush bound to the button. Each state case picks a white or black text brush
        /// to go with its background.
        /// </summary>
        public static readonly DependencyProperty xf_ColorProcess =
            DependencyProperty.Register("f_ColorProcess", typeof(Brush),
            typeof(MasterProcess), new PropertyMetadata(
            new SolidColorBrush(Colors.White),
            (p, args) =>
            {
                MasterProcess uc = (MasterProcess)p;
                uc.f_ColorProcess = (Brush)args.NewValue;
            }));
        /// <summary>
        /// Enable flag bound to the button's IsEnabled. Only the PLC-disconnect handler sets it
        /// false, and every MStateProcess case sets it true again.
        /// </summary>
        public static readonly DependencyProperty xbtnEnableProcess =
            DependencyProperty.Register("btnEnableProcess", typeof(bool),
            typeof(MasterProcess),
            new PropertyMetadata(true,
            (p, args) =>
            {
                MasterProcess uc = (MasterProcess)p;
                uc.btnEnableProcess = (bool)args.NewValue;
            }));

        /// <summary>
        /// Font size bound to the button. It is recomputed from the control height in
        /// OnRenderSizeChanged, and the default of 12 applies until the first layout pass with a
        /// positive size.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSizeProcess =
            DependencyProperty.Register("btnFontSizeProcess", typeof(double),
            typeof(MasterProcess), new PropertyMetadata(12.0,
            (p, args) =>
            {
                MasterProcess uc = (MasterProcess)p;
                uc.btnFontSizeProcess = (double)args.NewValue;
            }));
        /// <summary>
        /// Template part located in OnApplyTemplate. It stays null when the template has no
        /// PART_ButtonProcess, and while it is null the MStateProcess setter and the disconnect
        /// handler skip every display update and every runningStateProcess change.
        /// </summary>
        private Button btnProcess;
        #region 密炼机
        /// <summary>
        /// 密炼机
        /// </summary>
        protected MixerStation mixerStation;
        /// <summary>
        /// 密炼机工步暂停窗口
        /// </summary>
        private MixerPause mixerPasuse;
        /// <summary>
        /// Call window shown by ON_CallRemote when the PLC calls in control mode and the current
        /// step is past the lowest pending section. Its ProcessContinueNext event lets the operator
        /// complete the step by hand.
        /// </summary>
        AutomaticScaleRemote CallRemote;
        /// <summary>
        /// Mixing animation window, started and shown by clicking the button while the process is
        /// RUNNING.
        /// </summary>
        MixerChart mc;
        /// <summary>
        /// 用于记录密炼机暂停状态
        /// </summary>
        bool isMixerPasuse = false;
        #endregion
        /// <summary>
        /// Points the default style key at MasterProcess so the control uses the style and template
        /// defined for this type. OnApplyTemplate looks for the PART_ButtonProcess button in that
        /// template.
        /// </summary>
        static MasterProcess()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterProcess),
                        new FrameworkPropertyMetadata(typeof(MasterProcess)));
        }
        /// <summary>
        /// Wires the template's button. The click goes to btnProcess_Click, and five bindings with
        /// this control as Source carry the title, colors, enable flag and font size into the
        /// button. The state setter only touches these dependency properties, so the button follows
        /// every state change through the bindings.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.btnProcess = (Button)this.GetTemplateChild("PART_ButtonProcess");
            #region 按钮事件触发
            if (this.btnProcess != null)
            {
                #region 按钮事件注册

                this.btnProcess.Click += new RoutedEventHandler(this.btnProcess_Click);
                
                #endregion
                #region 事件绑定
                // 文字对象双向绑定
                this.btnProcess.SetBinding(Button.ContentProperty, new Binding("TitleNameProcess") { Source = this });
                this.btnProcess.SetBinding(Button.BackgroundProperty, new Binding("b_ColorProcess") { Source = this });
                this.btnProcess.SetBinding(Button.ForegroundProperty, new Binding("f_ColorProcess") { Source = this });
                this.btnProcess.SetBinding(Button.IsEnabledProperty, new Binding("btnEnableProcess") { Source = this });
                this.btnProcess.SetBinding(Button.FontSizeProperty, new Binding("btnFontSizeProcess") { Source = this });
                #endregion
            }
            #endregion
        }
        #region 密炼机属性
        /// <summary>
        /// The five CLR wrappers below only read or write their registered dependency property, so
        /// the bindings see every assignment made from code.
        /// </summary>
        public string TitleNameProcess
        {
            get
            {
                return (string)this.GetValue(xTitleNameProcess);
            }
            set
            {
                this.SetValue(xTitleNameProcess, value);
            }

        }
        public Brush b_ColorProcess
        {
            get
            {
                return (Brush)this.GetValue(xb_ColorProcess);
            }
            set
            {
                this.SetValue(xb_ColorProcess, value);
            }
        }
        public Brush f_ColorProcess
        {
            get
            {
                return (Brush)this.GetValue(xf_ColorProcess);
            }
            set
            {
                this.SetValue(xf_ColorProcess, value);
            }
        }
        public bool btnEnableProcess
        {
            get
            {
                return (bool)this.GetValue(xbtnEnableProcess);
            }
            set
            {
                this.SetValue(xbtnEnableProcess, value);
            }
        }
        public double btnFontSizeProcess
        {
            get
            {
                return (double)this.GetValue(xbtnFontSizeProcess);
            }
            set
            {
                SetValue(xbtnFontSizeProcess, value);
            }
        }
        /// <summary>
        /// Keeps the button text proportional to the control height: the font size is the height
        /// divided by 2.5, so a control 40 units tall gets size 16. A zero or negative width or
        /// height returns early and keeps the previous size.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            //字体大小随着控件大小的改变而改变
            try
            {
                double W = sizeInfo.NewSize.Width;
                double H = sizeInfo.NewSize.Height;
                if (W <= 0 || H <= 0)
                    return;
                btnFontSizeProcess = H / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                return;
            }
        }
        #endregion
        #region 系统色彩,条件及状态属性
        #region 密炼机工艺状态
        /// <summary>
        /// Stores the requested state. Then, for IDLE, Ready, RUNNING, Pause and MANUAL, it sets
        /// the title, colors and enable flag and copies the state into runningStateProcess on the
        /// button's dispatcher. Dispatcher.Invoke is synchronous, so a caller on another thread
        /// waits until the UI thread has run the block. Error and any other value only update the
        /// stored field and leave the display as it is.
        /// </summary>
        public RunningState MStateProcess
        {
            get
            {
                return _MStateProcess;
            }
            set
            {
                _MStateProcess = value;
                switch (value)
                {
                    // IDLE is where ON_MixerReset, MixerProcessEnd and a click in Ready return the
                    // process. From IDLE the next click attempts a new start.
                    case RunningState.IDLE:
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "IDLE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0xE6, 0x92, 0x04));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.IDLE;
                            }));
                        break;
                    // Ready is shown during a start attempt in btnProcess_Click and stays if any
                    // check fails. The next click then clears the start alarms and returns to
                    // IDLE.
                    case RunningState.Ready:
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "READY";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0x00, 0x33, 0x99));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Ready;
                            }));
                        break;
                    // RUNNING is the state that lets ON_CallRemote open the call window. A click
                    // in this state shows the mixing animation.
                    case RunningState.RUNNING:
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "RUNNING";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.RUNNING;
                            }));
                        break;
                    // Pause and MANUAL have their own display, but the click handler takes no
                    // action in either state.
                    case RunningState.Pause:
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "PAUSE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0xE6, 0x92, 0x04));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Pause;
                            }));
                        break;
                    case RunningState.MANUAL:
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "MANUAL";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.MANUAL;
                            }));
                        break;
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 系统控制器构造函数
        /// </summary>
        /// <param name="deviceService">用于创建设备服务</param>
        /// <param name="listRubberSectionFormulaModels">胶料称配方</param>
        protected override void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            // Builds the mixer-side windows and station and the rubber scale after the base class
            // has set itself up with the device service. The event subscriptions here connect
            // MixerStation, RubberStation and the three windows to the handlers of this class.
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);
            #region 密炼机
            #region 密炼机工概暂停窗口
            // Pause window raised by mixerStation_ProcessPauseComplete. Its continue, skip and
            // cancel events map to the three mixerPasuse_* handlers, and each handler refuses to
            // act outside control mode.
            mixerPasuse = new MixerPause();
            mixerPasuse.ProcessContinue += new MixerPause.WindowEventArgs(mixerPasuse_ProcessContinue);
            mixerPasuse.ProcessSkip += new MixerPause.WindowEventArgs(mixerPasuse_ProcessSkip);
            mixerPasuse.ProcessCancel += new MixerPause.WindowEventArgs(mixerPasuse_ProcessCancel);
            // Making the main window the owner keeps this window in front of it and ties its
            // minimize and close to the main window. The call window and the animation window get
            // the same owner.
            mixerPasuse.Owner = Application.Current.MainWindow;
            #endregion
            #region 密炼机叫料窗口
            CallRemote = new AutomaticScaleRemote();
            CallRemote.ProcessContinueNext += new AutomaticScaleRemote.WindowEventArgs(CallRemote_ProcessContinueNext);
            CallRemote.Owner = Application.Current.MainWindow;
            #endregion
            #region 密炼机混炼动画
            mc = new MixerChart();
            mc.Owner = Application.Current.MainWindow;
            #endregion
            #region 密炼机工步
            // Mixer PLC driver. Its events drive the step cycle WriteProcess,
            // ProcessWriteComplete, ProcessStartRun and ProcessStartComplete, plus the end, reset,
            // reset-signal, pause, continue and cancel paths handled below.
            mixerStation = new MixerStation();
            mixerStation.PLCStateComplete += new MixerStation.MixerStationEventArgs(mixerStation_PLCStateComplete);
            mixerStation.ProcessStartComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessStartComplete);
            mixerStation.ProcessResetComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessResetComplete);
            
            mixerStation.ProcessEndComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessEndComplete);
            mixerStation.ProcessCancelComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessCancelComplete);
            mixerStation.ProcessContinueComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessContinueComplete);
            mixerStation.ProcessWriteComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessWriteComplete);
            mixerStation.ProcessPauseComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessPauseComplete);
            mixerStation.MixerResetSignalComplete += new MixerStation.ScaleEventArgs(mixerStation_MixerResetSignalComplete);

            mixerStation.UpLoadReadValueComplete += new MixerStation.ProcessParameterEventArgs(mixerStation_UpLoadReadValueComplete);
            #endregion
            #endregion
            // Starts in the Error look with runningStateProcess set to Error. In that state
            // ON_CallRemote and the click handler take no action until the PLC connection handler
            // or a state change replaces it.
            TitleNameProcess = "ERROR";
            b_ColorProcess = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
            f_ColorProcess = new SolidColorBrush(Colors.White);
            runningStateProcess = RunningState.Error;
            //工序
            this.listRubberSectionFormulaModels = listRubberSectionFormulaModels;
            // String keys handed to RubberStation, one for each signal kind: metering, discharge,
            // measurement, function flag, weighing read and upload, formula download, middle
            // discharge, conduit numbers and middle check. Its ScaleType "0" differs from the "1",
            // "2" and "3" this class uses for the host, deputy and liquid scales.
            RubberScaleParam = new ScaleGroupParam()
            {
                MeteringStart = "RubberMeteringStart",
                DischargeStart = "RubberDischargeStart",
                Measurement = "RubberMeasurement",
                FunctionFlag = "RubberFunctionFlag",
                GetWeighings = "RubberGetWeighings",
                UploadWeighings = "RubberUploadWeighings",
                DownLoadFormula = "RubberDownLoadFormula",
                Fromula = "Formula_Rubber",
                MiddleDischargeStart = "RubberMiddleDischargeStart",
                ConduitNo = "RubberConduitNo",
                MeasurementConduitNo = "RubberMeasurementConduitNo",
                MiddleCheck = "RubberMiddleCheck",
                RealTime = "",
                ScaleType = "0",
            };
            // Each RubberStation event goes to a rubberScale_* handler. Auto reloads the rubber
            // formula, Metering and Discharge move the sections on, MiddleDischarge advances the
            // mixer, Call queues a local call, Manual completes a feed, and the two record events
            // store weighing data.
            rubberScale = new RubberStation(RubberScaleParam, deviceService, CurrentWorkOrder, listRubberSectionFormulaModels);
            rubberScale.AutoComplete += new RubberStation.ScaleEventArgs(rubberScale_AutoComplete);
            rubberScale.CallComplete += new RubberStation.ScaleEventArgs(rubberScale_CallComplete);
            rubberScale.MeteringComplete += new RubberStation.ScaleEventArgs(rubberScale_MeteringComplete);
            rubberScale.DischargeComplete += new RubberStation.ScaleEventArgs(rubberScale_DischargeComplete);
            rubberScale.WeighingRecord += new RubberStation.WeighingRecordEventArgs(rubberScale_WeighingRecord);
            rubberScale.ScaleWeighingRecordBarcode += new RubberStation.WeighingRecordEventArgs(rubberScale_ScaleWeighingRecordBarcode);
            rubberScale.MiddleDischargeComplete += new RubberStation.ScaleEventArgs(rubberScale_MiddleDischargeComplete);
            rubberScale.ManualComplete += new RubberStation.ScaleEventArgs(rubberScale_ManualComplete);
            #region 密炼机参数上传
            // Requests a parameter read from the mixer. The result arrives at
            // mixerStation_UpLoadReadValueComplete, which logs it. The same request is repeated
            // each time a step start completes.
            mixerStation.GetUpLoadReadValue();
            #endregion
        }

        /// <summary>
        /// PLC运行
        /// </summary>
        protected override void ON_PLCRunning()
        {
            // Runs when the PLC reports running. With a pending work order it loads the batch
            // formula, passes order state 2, starts scale metering and, when a rubber scale
            // exists, loads the rubber formula and starts the first rubber section, then sets the
            // station RUNNING. If the formula load fails, the station goes IDLE and system ready
            // is switched off. With no work order, only system ready is switched off.
            try
            {
                base.ON_PLCRunning();
                if (listWorkOrders.Count > 0)
                {
                    //更新配方设定
                    bool result = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (result)
                    {
                        try
                        {
                            //更新工单状态
                            ON_UpdateWorkOrderState(new WorkOrderModel() { OrderState = 2, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            // A failed order-state update is logged under its own category and
                            // does not stop metering from starting.
                            Log.GetIns().WriteErrorLog(ex, LogType.工单状态LogType);
                        }

                        //启动或持续化计量
                        BatchStartMetering();
                        
                        // The rubber path runs only when the system setting says a rubber scale
                        // exists. Otherwise only the scale metering above is started.
                        if (SystemClass.SystemSetting.RubberScaleExist)
                        {
                            if (listWorkOrders.Count > 0)
                            {
                                //更新配方设定
                                UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                            }
                            
                            #region 胶料PLC Metering启动顺序控制
                            // Rubber metering starts only if a section waits in DownloadFormula
                            // and no section is in Discharge or Metering. The first waiting
                            // section in list order is then promoted. Example: states
                            // [MiddleDischarge, DownloadFormula, DownloadFormula] promote the
                            // second entry, while [Metering, DownloadFormula] start nothing.
                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                            {
                                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                                {
                                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                                    {
                                        // FirstOrDefault cannot be null here because the outer
                                        // check found at least one DownloadFormula section.
                                        listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                        // The Metering count was zero before the promotion, so the
                                        // section found is the one just promoted, and its Section
                                        // becomes the displayed current rubber section.
                                        SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                                        rubberScale.MeteringRun();
                                    }
                                }
                            }
                            #endregion
                        }
                        // MState is the base-class station state, separate from MStateProcess. The
                        // click handler and ON_CallRemote check the station state (runningState)
                        // for RUNNING before acting.
                        MState = RunningState.RUNNING;
                    }
                    else
                    {
                        MState = RunningState.IDLE;
                        ON_SystemReadyOFF();
                    }
                }
                else
                {
                    ON_SystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        #region PLC讯号状态lights
        /// <summary>
        /// Each lights override here only forwards to the base class. MiddleStartDischarge,
        /// MainSacleMiddleDischarge and ON_ScaleMiddleDischargeComplete call the A discharge ones
        /// only after checking lightsNotify, so each light is switched only when its current value
        /// differs.
        /// </summary>
        protected override void ON_ACallOFF()
        {
            base.ON_ACallOFF();
        }

        protected override void ON_ACallON()
        {
            base.ON_ACallON();
        }

        protected override void ON_ADischargeOFF()
        {
            base.ON_ADischargeOFF();
        }

        protected override void ON_ADischargeON()
        {
            base.ON_ADischargeON();
        }

        protected override void ON_ADischargeReadyOFF()
        {
            base.ON_ADischargeReadyOFF();
        }

        protected override void ON_ADischargeReadyON()
        {
            base.ON_ADischargeReadyON();
        }

        protected override void ON_AMeteringOFF()
        {
            base.ON_AMeteringOFF();
        }

        protected override void ON_AMeteringON()
        {
            base.ON_AMeteringON();
        }

        protected override void ON_BCallOFF()
        {
            base.ON_BCallOFF();
        }

        protected override void ON_BCallON()
        {
            base.ON_BCallON();
        }

        protected override void ON_BDischargeOFF()
        {
            base.ON_BDischargeOFF();
        }

        protected override void ON_BDischargeON()
        {
            base.ON_BDischargeON();
        }

        protected override void ON_BDischargeReadyOFF()
        {
            base.ON_BDischargeReadyOFF();
        }

        protected override void ON_BDischargeReadyON()
        {
            base.ON_BDischargeReadyON();
        }

        protected override void ON_BMeteringOFF()
        {
            base.ON_BMeteringOFF();
        }

        protected override void ON_BMeteringON()
        {
            base.ON_BMeteringON();
        }
        #endregion

        /// <summary>
        /// When the argument's text is "1", both call queues are emptied, so the next call or
        /// completion starts with no request pending. Any other value leaves the queues as they
        /// are.
        /// </summary>
        protected override void ON_CallLocal(object ActionEventArgs)
        {
            try
            {
                base.ON_CallLocal(ActionEventArgs);
                if (ActionEventArgs.ToString() == "1")
                {
                    //排料队列非空，表明有排料讯号在排队等候
                    FeedingSelectQueue.Clear();
                    RubberFeedingQueue.Clear();

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// A "1" from the PLC opens the call window only when the station and the process are both
        /// RUNNING, the mixer is in control mode, and the current step is past the lowest pending
        /// rubber or scale section. Any other value closes the window.
        /// </summary>
        protected override void ON_CallRemote(object ActionEventArgs)
        {
            try
            {
                base.ON_CallRemote(ActionEventArgs);

                if (ActionEventArgs.ToString() == "1")
                {

                    if (runningState == RunningState.RUNNING)
                    {
                        if (runningStateProcess == RunningState.RUNNING)
                        {
                            if (RealTimeValue.mixerStateNotify.MixerControlMode)
                            {

                                #region 投料控制
                                // Type 1 steps are checked against the rubber sections: the lowest
                                // batch among them, then the lowest section within that batch. The
                                // window opens when the process batch has reached that batch, its
                                // step number is greater than that section and no rubber call is
                                // queued. Example: sections (batch 3, section 2) and (batch 3,
                                // section 4) with the process at batch 3 step 3 give minStep 2,
                                // and the window opens.
                                if (RealTimeValue.processNotify.CurrentProcess.Type == 1)
                                {
                                    // Min throws on an empty sequence, so this count check guards
                                    // both Min calls below.
                                    if (listRubberSectionFormulaModels.Count > 0)
                                    {
                                        int minBatch = listRubberSectionFormulaModels.Min(batch => batch.CurrentBatch);
                                        if (RealTimeValue.processNotify.CurrentBatch >= minBatch)
                                        {
                                            if (listRubberSectionFormulaModels.Where(b => b.CurrentBatch == minBatch).Count() > 0)
                                            {
                                                int minStep = listRubberSectionFormulaModels.Where(b => b.CurrentBatch == minBatch).Min(s => s.Section);

                                                //不同段投料控制
                                                if (RealTimeValue.processNotify.CurrentProcess.StepNo > minStep)
                                                {

                                                    //排料队列为空时可继续讯号处理
                                                    if (RubberFeedingQueue.Count == 0)
                                                    {
                                                        CallRemote.Dispatcher.Invoke(new Action(
                                                            () =>
                                                            {
                                                                CallRemote.Show();
                                                            }));
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    else { }
                                }
                                #endregion
                                #region 排料控制
                                else if (RealTimeValue.processNotify.CurrentProcess.Type == 2)
                                {
                                    // Type 2 steps are checked against the lowest pending scale
                                    // section that MiddleDischargeJudge reports in Step. The
                                    // window opens when the process batch has reached the
                                    // production batch, the step number is greater than that
                                    // section and no scale call is queued.
                                    if (RealTimeValue.processNotify.CurrentBatch >= RealTimeValue.currentProductionNotify.CurrentBatch)
                                    {
                                        int Step = 0;
                                        MiddleDischargeJudge(out Step);
                                        if (RealTimeValue.processNotify.CurrentProcess.StepNo > Step)
                                        {
                                            //排料队列为空时可继续讯号处理
                                            if (FeedingSelectQueue.Count == 0)
                                            {
                                                CallRemote.Dispatcher.Invoke(new Action(
                                                    () =>
                                                    {
                                                        CallRemote.Show();
                                                    }));
                                            }
                                        }
                                        else { }
                                    }
                                }
                                #endregion
                                else { }
                            }
                        }
                    }

                }
                else
                {
                    // Closing goes through the window's dispatcher, which works whether or not the
                    // PLC event arrives on the UI thread.
                    CallRemote.Dispatcher.Invoke(new Action(
                                                       () =>
                                                       {
                                                           CallRemote.Close();
                                                       }));
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// Continue handler of the call window. In control mode it completes the current step,
        /// starts the next one and returns true. Otherwise it returns false and changes nothing.
        /// </summary>
        private bool CallRemote_ProcessContinueNext(Object EventArgs)
        {
            if (RealTimeValue.mixerStateNotify.MixerControlMode)
            {
                //完成当前工艺状态，并切换下一工艺
                UpdateProcessStateAndNextProcess();
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// 主机A段叫料
        /// </summary>
        protected override void ON_CallA()
        {
            base.ON_CallA();

            #region 呼叫投料
            // Local-mode call for section A. It applies only when the mixer is not in control
            // mode, MainLocal is set, a line number exists and that first line is not already
            // queued. The judge must also allow a middle discharge; only then is the line queued
            // and MiddleStartDischarge run. A refused judge leaves the queue unchanged, so a later
            // call can try again.
            if (!RealTimeValue.mixerStateNotify.MixerControlMode && RealTimeValue.systemParametersNotify.MainLocal)
            {
                if (strLineNo.Length > 0)
                {

                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                    {
                        int Step = 0;
                        if (MiddleDischargeJudge(out Step))
                        {
                            FeedingSelectQueue.Add(new CallSelect()
                            {
                                LineNo = strLineNo[0],
                            });
                            MiddleStartDischarge();
                        }
                    }

                }
            }
            else { }
            #endregion


        }

        /// <summary>
        /// 主机B段叫料
        /// </summary>
        protected override void ON_CallB()
        {
            // Section B calls only reach the base class. No scale discharge is queued from here.
            base.ON_CallB();
        }

        //呼叫投料
        private void ProcessCallHost()
        {
            try
            {
                // Remote counterpart of ON_CallA, run when a type 2 step starts with
                // ProcessContinue. It queues the first line number once and leaves the decision to
                // MiddleStartDischarge, which runs the judge itself.
                if (RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (strLineNo.Length > 0)
                    {

                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            FeedingSelectQueue.Add(new CallSelect()
                            {
                                LineNo = strLineNo[0],
                            });

                            MiddleStartDischarge();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 称量机胶料进料呼叫流程
        /// </summary>
        private void ProcessCallRubber()
        {
            try
            {
                
                // Remote rubber call, run when a type 1 step starts with ProcessContinue. It
                // queues the single "Rubber" entry if absent and tries RubberDischargeRun. If the
                // section and the process step do not match yet, the entry stays queued, and
                // rubberScale_DischargeComplete tries again later.
                if (RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelect()
                        {
                            LineNo = "Rubber",
                        });

                        RubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// Pass-through. ON_ScaleMiddleDischargeComplete calls it after every scale has emptied the
        /// current section's middle bucket.
        /// </summary>
        protected override void ON_DischargeCompleteRun()
        {
            base.ON_DischargeCompleteRun();
        }

        protected override void ON_RemoteDischargeCompleteRun()
        {
            base.ON_RemoteDischargeCompleteRun();
        }
        /// <summary>
        /// 重置
        /// </summary>
        protected override void ON_Reset()
        {
            // After the base reset, clears or disposes the runtime data: the rubber queue, the
            // rubber scale, the rubber display values, the rubber section list, the process data
            // and the current step. All of this runs in one try block, so an exception stops the
            // remaining steps and is logged.
            try
            {
                base.ON_Reset();
                RubberFeedingQueue.Clear();

                rubberScale.Dispose();
                RealTimeValue.currentRubberNotify.Dispose();
                listRubberSectionFormulaModels.Clear();
                //密炼机实时数据清零
                RealTimeValue.processNotify.Dispose();
                RealTimeValue.processNotify.CurrentProcess.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        #region 计量启动 进料判断 

        /// <summary>
        /// 计量
        /// </summary>
        /// <param name="ScaleType">称种类</param>
        protected override void ON_ScaleMeteringComplete(string ScaleType)
        {
            // After a scale finishes metering, its group in the current work order decides the
            // next move. If one of its sections is still in MiddleDischarge, which the log
            // describes as material in the middle bucket, that section becomes
            // MoreSectionDischargeWait. Otherwise the scale's discharge flag is written "0".
            // ScaleType "1", "2" and "3" select the host, deputy and liquid scale; other values
            // and types absent from the order do nothing.
            try
            {
                base.ON_ScaleMeteringComplete(ScaleType);

                #region 中间桶发送讯号

                ScaleFormulaType meteringGroup = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (meteringGroup != null)
                {
                    SectionFormula itemSf = meteringGroup.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                    if (itemSf != null)
                    {
                        // MiddleDischargeJudge accepts MoreSectionDischargeWait like
                        // MiddleDischarge, so the waiting section still lets the bucket discharge
                        // be started.
                        itemSf.meteringState = MeteringState.MoreSectionDischargeWait;

                        arrLog = new ArrayList();
                        arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);
                    }
                    else
                    {
                        switch (ScaleType)
                        {
                            case "1":
                                arrLog = new ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);

                                HostScale.DischargeFlag("0");
                                break;
                            case "2":
                                arrLog = new ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);
                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":
                                arrLog = new ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);
                                LiquidScale.DischargeFlag("0");
                                break;
                        }
                    }
                }
                else { }

                #endregion

                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// 下料 
        /// </summary>
        /// <param name="ScaleType">称种类</param>
        protected override void ON_ScaleDischargeComplete(string ScaleType)
        {
            // When a scale has discharged, it is asked to check-weigh, which the log describes as
            // reading the middle bucket weight and its tolerance. The base handler runs before the
            // try block, so an exception from it is not logged here.
            base.ON_ScaleDischargeComplete(ScaleType);
            try
            {
                switch (ScaleType)
                {
                    case "1":
                        arrLog = new ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);

                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        arrLog = new ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);

                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        arrLog = new ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, ScaleType);
                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// PLC中间桶秤量完成
        /// </summary>
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            // After the middle check, a group that still has sections in DownloadFormula gets its
            // metering flag set to "1", which the BatchStartMetering log describes as telling the
            // PLC to download the new formula. MiddleStartDischarge then decides whether the
            // bucket may discharge. Example: host sections 1 (checked) and 2 (DownloadFormula) set
            // the host metering flag before the judge runs.
            base.ON_ScaleMiddleCheckComplete(ScaleType);

            try
            {
                #region 配方第二次下载
                ScaleFormulaType meteringGroup = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (meteringGroup != null)
                {
                    if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).Count() > 0)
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
                }

                #endregion

                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 中间桶下料启动
        /// </summary>
        private void MiddleStartDischarge()
        {
            // Central gate for a middle-bucket discharge. When the judge allows it, AutoScaleStep
            // becomes the lowest pending section. With a queued call the discharge starts: in
            // remote mode only if the work order batch and step equal the process batch and step,
            // in local mode at once. Without a queued call, the A discharge-ready light is
            // switched on. ON_CallA, ProcessCallHost and ON_ScaleMiddleCheckComplete call this
            // method.
            try
            {
                int Step = 0;
                if (MiddleDischargeJudge(out Step))
                {
                    AutoScaleStep = Step;
                    
                    if (FeedingSelectQueue.Count > 0)
                    {
                        #region 启动中间桶排料

                        arrLog = new ArrayList();
                        arrLog.Add(String.Format("主磅当前批次:{0},工艺当前批次：{1}", CurrentWorkOrder.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(String.Format("主磅当前段:{0},工艺当前段：{1}", AutoScaleStep, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, "process");
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            // Example: work order batch 5 and process batch 5, with AutoScaleStep
                            // 2 and process step 2, start the discharge. With process step 1
                            // nothing starts and the call stays queued.
                            if (CurrentWorkOrder.CurrentBatch == SystemClass.RealTimeValue.processNotify.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == AutoScaleStep)
                                MainSacleMiddleDischarge(AutoScaleStep);
                            else
                            { }
                        }
                        else
                        {
                            MainSacleMiddleDischarge(AutoScaleStep);
                        }
                        #endregion

                    }
                    else
                    {
                        //更新状态
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);

                        if (!RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            ON_ADischargeReadyON();
                        }

                    }
                }
                else
                { }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// PLC中间排料
        /// </summary>
        /// <param name="Step">当前工艺段</param>
        private void MainSacleMiddleDischarge(int Step)
        {
            // For each auto-discharge group that has a section numbered Step, starts that scale's
            // middle discharge on a BackgroundWorker after the section's Interval in seconds, so
            // the caller is not held by the wait; Interval 3 sleeps 3000 ms. The A discharge light
            // is switched on afterwards, whether or not any group matched.
            try
            {
                foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (meteringGroup.listSectionFormulas != null)
                    {
                        // itemSf is declared inside the loop, so each worker's closure reads its
                        // own section's Interval.
                        SectionFormula itemSf = meteringGroup.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (meteringGroup.FormulaType)
                            {
                                case "1":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        //处理工作
                                        b.DoWork += new DoWorkEventHandler(
                                        delegate(object send, DoWorkEventArgs args)
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("主磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                            // The scale's isMiddleDischarge flag is read after the
                                            // delay, so a discharge that began during the wait is
                                            // not started again.
                                            if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                //启动中间桶排料
                                                HostScale.MiddleDischargeStartRun();
                                            args.Result = 0; ;
                                        });
                                        //处理完成
                                        b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                        delegate(object send, RunWorkerCompletedEventArgs args)
                                        {
                                            // BackgroundWorker catches exceptions thrown in DoWork
                                            // and hands them over here as args.Error, where they
                                            // are logged.
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, LogType.双称LogType);
                                            }
                                            b.Dispose();
                                        });
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                case "2":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        //处理工作
                                        b.DoWork += new DoWorkEventHandler(
                                        delegate(object send, DoWorkEventArgs args)
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("副磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                            if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                                DeputyScale.MiddleDischargeStartRun();
                                            args.Result = 0; ;
                                        });
                                        //处理完成
                                        b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                        delegate(object send, RunWorkerCompletedEventArgs args)
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, LogType.双称LogType);
                                            }
                                            b.Dispose();
                                        });
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                case "3":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        //处理工作
                                        b.DoWork += new DoWorkEventHandler(
                                        delegate(object send, DoWorkEventArgs args)
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("液磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                            if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                LiquidScale.MiddleDischargeStartRun();
                                            args.Result = 0; ;
                                        });
                                        //处理完成
                                        b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                        delegate(object send, RunWorkerCompletedEventArgs args)
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, LogType.双称LogType);
                                            }
                                            b.Dispose();
                                        });
                                        b.RunWorkerAsync();
                                    }
                                    break;
                            }
                        }
                        else { }
                    }
                }
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    ON_ADischargeON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// 中间桶
        /// </summary>
        /// <param name="Step">工艺段，当返回True时有效</param>
        /// <returns>允许启动为true，否则为false</returns>
        private bool MiddleDischargeJudge(out int Step)
        {
            
            // Finds the lowest section number not yet MiddleDischargeComplete across all
            // auto-discharge groups and returns it in Step. The result is true unless some group
            // has a section with that number in a state other than MiddleDischarge or
            // MoreSectionDischargeWait. Example: host sections 1 (complete) and 2
            // (MiddleDischarge) with deputy sections 2 (Metering) and 3 give Step 2 and false. If
            // every section is complete or no group qualifies, Step is 0 and the result is true.
            // On an exception, Step keeps what was found and the result is false.
            bool result = true;
            int mSection = 0;
            try
            {
                // isFind stays true until the first group with a pending section sets mSection.
                // After that, later groups can only lower it. Groups whose section list is null
                // are skipped.
                bool isFind = true;

                foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (meteringGroup.listSectionFormulas != null)
                    {
                        if (isFind)
                        {
                            if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                mSection = meteringGroup.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                isFind = false;
                            }
                        }
                        else
                        {
                            if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                int strep = meteringGroup.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                if (strep < mSection)
                                {
                                    mSection = strep;
                                }
                            }
                        }
                    }
                }
                // Only groups that have a section numbered mSection can block the result. A group
                // without one has nothing to wait for at that step.
                if (!isFind)
                {
                    foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (meteringGroup.listSectionFormulas != null)
                        {
                            SectionFormula itemFormula = meteringGroup.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (itemFormula != null)
                            {
                                if (itemFormula.meteringState != MeteringState.MiddleDischarge && itemFormula.meteringState != MeteringState.MoreSectionDischargeWait)
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
                Step = mSection;
                return result;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 中间桶排料结束
        /// </summary>
        /// <param name="ScaleType">当前排料的称种类</param>
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            // When a scale's middle bucket has emptied, checks whether every auto-discharge group
            // has finished section AutoScaleStep. Only then are the A discharge and ready lights
            // switched off, the scale call queue cleared and the discharge-complete handshake run.
            base.ON_ScaleMiddleDischargeComplete(ScaleType);
            try
            {
                //获取工序完成讯号，并切换工序讯号状态
                bool midllDischargeComplete = true;
                foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // A group counts as unfinished if any of its sections numbered AutoScaleStep
                    // is not MiddleDischargeComplete. The first such group ends the scan.
                    if (meteringGroup.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                    {
                        midllDischargeComplete = false;
                        break;
                    }
                }
                if (midllDischargeComplete)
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
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);


                    //清除队列
                    FeedingSelectQueue.Clear();

                    //执行排料完成交握讯号(上称)
                    ON_DischargeCompleteRun();

                }
                // Runs even when the section is not yet complete on every scale, so scales with
                // sections ready in Discharge still get their discharge flags. The flag passed in
                // decides whether the mixer step advances.
                ALLScaleDischargeComplete(midllDischargeComplete);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// 单称全部完成
        /// </summary>
        private void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            try
            {
                // Checks whether the whole batch is discharged, which requires every section of
                // every auto-discharge group to be MiddleDischargeComplete. If so, the batch
                // weight is recorded and the finished batch stored; then either the order state is
                // updated after its last batch, or the next batch formula is loaded and metering
                // restarts. Otherwise, scales with sections in Discharge get their discharge flag
                // written "0".
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);

                // allBatchWeight sums the ActualValue of every formula detail in every section of
                // the complete groups, and it is used only when all groups are complete. Example:
                // host details 10.5 and 20 with liquid detail 5 give 35.5. With no auto-discharge
                // groups, isGroup stays true and the weight is 0.
                decimal allBatchWeight = new decimal();
                bool isGroup = true;
                foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // Any section not yet MiddleDischargeComplete makes the batch incomplete and
                    // stops the summing.
                    if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                    {
                        isGroup = false;
                        break;
                    }
                    else
                    {
                        foreach (SectionFormula sms in meteringGroup.listSectionFormulas)
                        {
                            allBatchWeight += sms.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }

                if (isGroup)
                {
                    WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    workOrderCompletionModel.BatchWeight = allBatchWeight;
                    
                    AddWorkOrderCompletion(workOrderCompletionModel);
                    // The finished batch is first written to storage and then copied into
                    // listWorkOrders[0]. A storage failure is logged, and the in-memory copy is
                    // still updated.
                    if (listWorkOrders.Count > 0)
                    {
                        try
                        {
                            //更新完成批次次数
                            bool result = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.工单状态LogType);
                        }

                        //更工单中已完成批次
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }
                    // Example: FinishBatch 10 with CurrentBatch 10 closes the order, while
                    // CurrentBatch 7 loads the next batch instead. The state passed is 3 when
                    // FinishBatch is at least Batch or the order is flagged complete, and 1
                    // otherwise.
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        //更新工单状态-已完成
                        try
                        {
                            bool result = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel() { OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete ? 3 : 1, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            
                        }
                        catch
                        { }

                        arrLog = new ArrayList();
                        arrLog.Add("PC Ready 讯号 OFF 启动");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);

                    }
                    else
                    {
                        // Next batch: reloads the formula for the first order's line. If that
                        // succeeds, BatchStartMetering writes the metering flags; a failed load
                        // starts nothing.
                        if (listWorkOrders.Count > 0)
                        {
                            //更新配方设定
                            bool result = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (result)
                            {
                                //启动或持续化计量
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
                    //PLC 排料复归
                    foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        // Groups that are waiting, discharging their middle bucket or checking it
                        // are left alone. Only a group with a section ready in Discharge is told
                        // to discharge.
                        if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MoreSectionDischargeWait || sms.meteringState == MeteringState.MiddleDischarge || sms.meteringState == MeteringState.MiddleChecking).Count() > 0)
                        {
                            //下料等待，中间桶排料中，中间桶校秤中三种就不处理
                        }
                        else if (meteringGroup.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).Count() > 0)
                        {
                            switch (meteringGroup.FormulaType)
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

                // In remote mode, a section completed on all scales also completes the current
                // mixer step and starts the next one.
                if (disChargeComplete)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        //完成当前工艺状态，并切换下一工艺
                        UpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        #endregion
        /// <summary>
        /// Pass-through. This class calls it when there is no work order, no formula for the batch
        /// or no scale to meter.
        /// </summary>
        protected override void ON_SystemReadyOFF()
        {
            base.ON_SystemReadyOFF();
        }

        protected override void ON_UpdateWorkBatch()
        {
            base.ON_UpdateWorkBatch();
        }

        protected override void ON_UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            base.ON_UpdateWorkOrderState(workOrderModel);
        }
                
        /// <summary>
        /// 获取配方
        /// </summary>
        /// <param name="strLineNo"></param>

        protected override void GetWorkOrder(string[] strLineNo)
        {
            // After the base loads the work orders, reads the mixer steps for all of them and
            // seeds processNotify from the first order. It sets that order's number, StartBatch as
            // the current batch, FinishBatch as the last batch, and only that order's step rows.
            // With no orders or an empty DataSet, processNotify keeps its previous contents.
            try
            {
                base.GetWorkOrder(strLineNo);
                #region 读取当前密炼机工艺
                /*读取当前密炼机工艺*/

                if (listWorkOrders.Count > 0)
                {
                    DataSet dsWorkOrderProcessDetail = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (dsWorkOrderProcessDetail.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].StartBatch;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = chWorkOrderProcessNotify.ConvertToList(dsWorkOrderProcessDetail.Tables[0]).Where(p => p.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();

                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 更新当前批次配方
        /// </summary>
        /// <param name="LineNo"></param>
        /// <returns></returns>
        protected override bool UpdateCurrentBatchFormula(string LineNo)
        {
            // Returns the base result unchanged. ON_PLCRunning treats false as a reason to go
            // IDLE, and ALLScaleDischargeComplete treats it as nothing to meter.
            return base.UpdateCurrentBatchFormula(LineNo);
        }

        protected override bool UpdateCurrentBatchRubberFormula(string WorkOrderNo)
        {
            return base.UpdateCurrentBatchRubberFormula(WorkOrderNo);
        }
        /// <summary>
        /// 批次计量启动
        /// </summary>
        private void BatchStartMetering()
        {
            #region 计量启动
            // Writes metering flag "1" to each scale whose auto-discharge group has a section in
            // DownloadFormula. If no scale gets a flag, system ready is switched off. A
            // FormulaType other than "1", "2" or "3" neither writes a flag nor counts as started.
            bool isStartMetering = false;
            foreach (ScaleFormulaType meteringGroup in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
            {
                if (meteringGroup.listSectionFormulas != null)
                {
                    if (meteringGroup.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        switch (meteringGroup.FormulaType)
                        {
                            case "1":
                                isStartMetering = true;
                                HostScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                break;
                            case "2":
                                isStartMetering = true;
                                DeputyScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                break;
                            case "3":
                                isStartMetering = true;
                                LiquidScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType);
                                break;
                        }
                    }
                }
            }
            if (!isStartMetering)
            {
                //停止设备运行
                ON_SystemReadyOFF();
            }
            else
            { }
            #endregion
        }

        protected override bool UpdateWorkerProcess(string WorkderOrderNo)
        {
            return base.UpdateWorkerProcess(WorkderOrderNo);
        }

        protected override void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            base.AddWorkOrderCompletion(workOrderCompletionModel);
        }

        public override bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            return base.UpdateFormulaDetail(strWorkOrderNO);
        }

        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            return base.UpdateWorkOrderBatch(strWorkOrderNO, Batch, isComplete);
        }
        #region PLC交握处理
        /// <summary>
        /// The rubber handshake setters below copy the value into the matching field of the rubber
        /// scale's upload or call handshake object before the base stores it. The getters only read
        /// the base.
        /// </summary>
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            set
            {
                //胶料交互成功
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
                //胶料交互成功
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
                //胶料交互成功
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
                //胶料交互成功
                rubberScale.H_RubberCall.Request = value;
                base.RubberCallRequest = value;
            }
        }

        /// <summary>
        /// Rubber_AUTO and Rubber_MANUAL only pass through to the base; nothing in this class
        /// reacts to them.
        /// </summary>
        protected override bool Rubber_AUTO
        {
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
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
                base.Rubber_MANUAL = value;
            }
        }

        /// <summary>
        /// The laser values are copied into currentRubberNotify for display before the base stores
        /// them.
        /// </summary>
        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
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
        #endregion
        #region 当前胶料称动作
        /// <summary>
        /// 当前胶料称动作
        /// </summary>
        private void RubberDischargeRun()
        {
            // Starts a rubber middle discharge for the first section in MiddleDischarge, but only
            // while a rubber call is queued. In remote mode the section's batch and number must
            // equal the process batch and step, so section 3 of batch 4 waits while the process is
            // at step 2 of batch 4. Local mode discharges at once. isMiddleDischarge is set after
            // each start and cleared by rubberScale_MiddleDischargeComplete.
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    #region 投料控制
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                    {
                        SectionFormula itemSf = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                        if (itemSf != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(String.Format("胶料当前批次:{0},工艺当前批次：{1}",itemSf.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                            arrLog.Add(String.Format("胶料当前段:{0},工艺当前段：{1}",itemSf.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.下料LogType, "process");
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == itemSf.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == itemSf.Section)
                                {
                                    
                                    rubberScale.MiddleDischargeRun();
                                    SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                                }
                                else
                                { }
                            }
                            else
                            {
                                rubberScale.MiddleDischargeRun();
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }

                        }
                    }
                    else
                    { }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        #region 胶料秤方法
        /// <summary>
        /// 叫料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_CallComplete(string ScaleType)
        {
            // Local-mode rubber call from the scale. When the mixer is not in control mode,
            // MainLocal is set and a section is in MiddleDischarge, the single "Rubber" entry is
            // queued and a discharge tried. If an entry already exists, a repeated call does
            // nothing.
            try
            {
                if (!RealTimeValue.mixerStateNotify.MixerControlMode &&SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                    {
                        SectionFormula itemSf = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                        if (itemSf != null)
                        {
                            if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                            {
                                RubberFeedingQueue.Add(new CallSelect()
                                {
                                    LineNo = "Rubber",
                                });

                                RubberDischargeRun();
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 获取配方完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            // Restarts rubber dosing from the order's first batch. It clears the section list,
            // sets the displayed rubber batch to StartBatch and reloads the rubber formula, then
            // starts the first DownloadFormula section unless a section is already in Metering.
            // Unlike ON_PLCRunning, a section in Discharge does not block the start here.
            try
            {
                //清除以往的配方
                listRubberSectionFormulaModels.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.StartBatch;
                if (listWorkOrders.Count > 0)
                {
                    //更新配方设定
                    UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                }
                #region 胶料PLC Metering启动顺序控制
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                    {
                        // Not null, because the DownloadFormula count checked above was positive.
                        listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                        SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                        rubberScale.MeteringRun();
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }

        }

        /// <summary>
        /// 人工计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            // Manual rubber dosing counts as the feed for a type 1 step. The rubber queue is
            // cleared and, in remote mode, the mixer moves to its next step. For other step types
            // nothing happens.
            try
            {
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                {
                    RubberFeedingQueue.Clear();

                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        //完成当前工艺状态，并切换下一工艺
                        UpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 下料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            // After the rubber scale empties into its bucket, a queued call is tried again, then
            // the next waiting section starts metering if no section is in Discharge. When no
            // section waits and the displayed rubber batch is below the finish batch, the rubber
            // formula is reloaded and its first section started the same way. Example: rubber
            // batch 2 with finish batch 5 reloads; batch 5 stops. The batch counter is not
            // incremented here.
            try
            {
                //继续叫料
                RubberDischargeRun();
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                    {
                        // Guarded by the DownloadFormula count above, so FirstOrDefault returns a
                        // section.
                        listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                        SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    if (SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch < SystemClass.RealTimeValue.currentRubberNotify.FinishBatch)
                    {

                        if (listWorkOrders.Count > 0)
                        {
                            //更新配方设定
                            UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        #region 继续下一批次
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                        {
                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                            {
                                listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                                rubberScale.MeteringRun();
                            }
                        }
                        #endregion
                    }
                    else
                    { }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            // A metered rubber section is sent to the bucket only if no section is in
            // MiddleDischarge and some section is in Discharge. While the bucket is busy,
            // rubberScale_MiddleDischargeComplete starts that discharge later.
            try
            {
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                { }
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
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            // The rubber bucket has emptied into the mixer. The queue and isMiddleDischarge are
            // cleared, and the mixer step advances in remote mode if a section was in
            // MiddleDischarge. Every MiddleDischarge section is then removed and, if a section
            // waits in Discharge, the next scale discharge starts. The lookup must come before
            // RemoveAll, which leaves no MiddleDischarge section to find.
            try
            {
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormula itemSf = listRubberSectionFormulaModels.Where(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                if (itemSf != null)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        //完成当前工艺状态，并切换下一工艺
                        UpdateProcessStateAndNextProcess();
                    }
                }
                listRubberSectionFormulaModels.RemoveAll(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge);
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                {
                    rubberScale.DischargeRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 称量记录完成
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Passes the rubber weighing records to the base-class storage unchanged.
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// 称重记录完成
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is passed on, or the type's default value when the list is
            // empty.
            AddWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
        }
        #endregion

        #endregion

        #region 密炼机
        #region 密炼机界面事件
        /// <summary>
        /// 密炼机启动按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {
            // The button acts only while the station is RUNNING, and then by the displayed process
            // state. IDLE attempts a start, Ready returns to IDLE and clears the start alarms,
            // RUNNING shows the mixing animation, and the other states do nothing. isMixerPasuse
            // is cleared on every click, so a later reset completion will not end the process.
            try
            {
                #region 密炼机工概暂停
                isMixerPasuse = false;
                #endregion
                if (runningState == RunningState.RUNNING)
                {
                    switch (runningStateProcess)
                    {
                        case RunningState.IDLE:
                            #region 密炼机操作
                            #region 从当前工单中获取第一批信息（抛砖引玉）
                            // processNotify is seeded from the current work order before any
                            // check, so a failed start still leaves the order, batch and last
                            // batch set.
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = CurrentWorkOrder.StartBatch;
                            SystemClass.RealTimeValue.processNotify.Batch = CurrentWorkOrder.FinishBatch;

                            #endregion
                            // The state passes through Ready first. Any active mixer alarm skips
                            // all further checks and leaves it Ready, as does an unmet start
                            // condition. The next click then returns it to IDLE.
                            MStateProcess = RunningState.Ready;
                            //检查报警
                            if (!RealTimeValue.MachineAlarm.MixerCommunicationAbnormal
                                && !RealTimeValue.MachineAlarm.MixerCurrentTooHigh
                                && !RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal
                                && !RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal
                                && !RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal
                                && !RealTimeValue.MachineAlarm.MixerTemperatureTooHigh
                                && !RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                            {
                                //检查需要条件
                                if (RealTimeValue.mixerStateNotify.HostMotorRun
                                    && RealTimeValue.mixerStateNotify.TopRamUpEnough
                                    && RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough
                                    && RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough
                                    && RealTimeValue.mixerStateNotify.MixerControlMode)
                                {
                                    #region 删除上次运行因蓝码异常中断引起的可能残留的实绩
                                    // Old step records for this order and batch are deleted in the
                                    // background while the start goes on without waiting.
                                    DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                    #endregion
                                    // ReverseOrFallen alone allows the start. Otherwise the
                                    // discharge door lock must be reached; if it is not, the
                                    // advance-not-in-place alarm is raised and the state stays
                                    // Ready.
                                    if (RealTimeValue.mixerStateNotify.ReverseOrFallen)
                                    {
                                        MStateProcess = RunningState.RUNNING;
                                        ProcessInit();
                                    }
                                    else
                                    {
                                        if (RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                                        {
                                            MStateProcess = RunningState.RUNNING;
                                            ProcessInit();
                                        }
                                        else
                                        {
                                            //密炼机前进未到位
                                            RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                                        }
                                    }
                                }
                                else
                                {
                                    // Each unmet start condition raises its matching alarm, and
                                    // each met one is written false, so these alarms reflect only
                                    // the latest attempt.
                                    RealTimeValue.MachineAlarm.MixerHostMotorStop = !RealTimeValue.mixerStateNotify.HostMotorRun;
                                    RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = !RealTimeValue.mixerStateNotify.TopRamUpEnough;
                                    RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = !RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                                    RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = !RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough;
                                    RealTimeValue.MachineAlarm.MixerControlMode = !RealTimeValue.mixerStateNotify.MixerControlMode;
                                }
                            }

                            #endregion
                            break;
                        case RunningState.Ready:
                            #region 密炼机操作
                            // Clears the five start-condition alarms a failed start may have
                            // raised and returns to IDLE. The advance-not-in-place alarm is not
                            // cleared here.
                            RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                            RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                            RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                            RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                            RealTimeValue.MachineAlarm.MixerControlMode = false;
                            //按下无法初始化 则转为IDEL
                            MStateProcess = RunningState.IDLE;
                            #endregion
                            break;
                        case RunningState.RUNNING:
                            #region 密炼机操作
                            try
                            {
                                // The animation is started and shown through the window's
                                // dispatcher. A failure is logged and does not affect the process
                                // state.
                                mc.Dispatcher.Invoke(new Action(() =>
                                {
                                    mc.ChartRun();
                                    mc.Show();
                                }));
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                            }
                            #endregion
                            break;
                        case RunningState.Pause:
                            break;
                        case RunningState.MANUAL:
                            break;
                        case RunningState.Error:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// 密炼机初始化
        /// </summary>
        private void ProcessInit()
        {
            // Starts the first step of the batch. UpdateCurrentProcessStep promotes the first step
            // in state 0 and copies it into CurrentProcess, then WriteProcess sends it to the PLC,
            // and mixerStation_ProcessWriteComplete continues the chain. With no step in state 0
            // nothing is written, and the state stays RUNNING.
            try
            {
                #region 密炼机工艺初始化 
                arrLog = new ArrayList();
                arrLog.Add("密炼机初始化完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");

                #region 第一工序首先运行
                if (UpdateCurrentProcessStep())
                {
                    if (mixerStation != null)
                    {

                        mixerStation.WriteProcess();
                    }
                }
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        #endregion
        #region 密炼机事件处理
        /// <summary>
        /// PLC连接断开
        /// </summary>
        /// <param name="isConnection"></param>
        private void mixerStation_PLCStateComplete(bool isConnection)
        {
            // On reconnect, an Error display is replaced by re-applying the stored MStateProcess,
            // which restores the matching look, for example IDLE. On disconnect, the button shows
            // Error and is disabled, while _MStateProcess keeps the state to restore.
            try
            {
                if (isConnection)
                {
                    if (runningStateProcess == RunningState.Error)
                    {
                        MStateProcess = MStateProcess;
                    }
                }
                else
                {
                    //报错
                    if (runningStateProcess != RunningState.Error)
                    {
                        if (btnProcess != null)
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                TitleNameProcess = "ERROR";
                                runningStateProcess = RunningState.Error;
                                btnEnableProcess = false;
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                            }));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 工艺结束
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessEndComplete(string ScaleType)
        {
            // Passes the end-of-process event to MixerProcessEnd, which starts the next batch or
            // resets.
            MixerProcessEnd();
        }

        /// <summary>
        /// 工艺开始完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessStartComplete(string ScaleType)
        {
            // After a step starts, the mixer parameters are read back and the step type decides
            // what follows. For type 1 or 2 marked ProcessContinue, rubber or the scales are
            // called; if marked ProcessSkip, the queue is cleared and the process advances. Types
            // 3 to 10 advance only when marked ProcessCancel or ProcessSkip. Other types and other
            // markings cause nothing here.
            try
            {
                mixerStation.GetUpLoadReadValue();

                #region 读取当前工序，并呼叫投料流程
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            //进行呼叫投料
                            ProcessCallRubber();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            RubberFeedingQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case 2:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            //进行呼叫投料
                            ProcessCallHost();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            FeedingSelectQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }


                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessCancel || SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 工艺数据写入完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessWriteComplete(string ScaleType)
        {
            // Once the step data is written to the PLC, logs its type and message and starts the
            // step at once, so each WriteProcess leads to ProcessStartRun.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(String.Format("{0},{1}:密炼机参数及命令写入完成", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                if (mixerStation != null)
                {
                    mixerStation.ProcessStartRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 密炼机工艺继续 
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessContinueComplete(string ScaleType)
        {
            // Only logs. The continue itself was requested by mixerPasuse_ProcessContinue.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺继续执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 密炼机工艺取消
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessCancelComplete(string ScaleType)
        {
            // Only logs. The cancel request comes from mixerPasuse_ProcessSkip.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺取消执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// Continue from the pause window. In control mode it marks the step ProcessContinue, asks
        /// the PLC to continue and returns true. Outside control mode it returns false without
        /// logging.
        /// </summary>
        private bool mixerPasuse_ProcessContinue(Object EventArgs)
        {
            try
            {
                if (RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺继续");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessContinue;
                if (mixerStation != null)
                {
                    mixerStation.ProcessContinueRun();
                }
                return true;
                }
                return false;
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                return false;
            }

        }
        /// <summary>
        /// Skip from the pause window. In control mode it marks the step ProcessSkip, then asks the
        /// PLC to cancel and returns true. A step start marked ProcessSkip is treated by
        /// mixerStation_ProcessStartComplete as done for step types 1 to 10.
        /// </summary>
        private bool mixerPasuse_ProcessSkip(Object EventArgs)
        {
            try
            {
                if (RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessSkip;
                if (mixerStation != null)
                {
                    mixerStation.ProcessCancelRun();
                }
                return true;
                }
                return false;
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                return false;
            }
        }
        /// <summary>
        /// Cancel from the pause window ends the whole run. It sets isMixerPasuse, marks the step
        /// ProcessCancel and resets the handshake signals. MixerResetSignalComplete then requests a
        /// process reset, and ProcessResetComplete sees the flag and calls ProcessEndRun. Outside
        /// control mode it logs the refusal and returns false.
        /// </summary>
        private bool mixerPasuse_ProcessCancel(Object EventArgs)
        {
            try
            {
                if (RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    isMixerPasuse = true;
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机复归");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                if (mixerStation != null)
                {
                    SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessCancel;
                    mixerStation.MixerResetSignalRun();
                }
                return true;
                }
                arrLog = new ArrayList();
                arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                return false;
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
                return false;
            }
        }
        /// <summary>
        /// 工艺暂停
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessPauseComplete(string ScaleType)
        {
            // Shows the pause window through its dispatcher when the PLC reports a pause. The
            // operator's choice returns through the three mixerPasuse_* handlers.
            try
            {
                mixerPasuse.Dispatcher.Invoke(new Action(()=> { mixerPasuse.Show(); }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 密炼机复归
        /// </summary>
        public override void ON_MixerReset()
        {
            // Asks the PLC to reset and sets the display to IDLE right away. Unless a pause-window
            // cancel is pending, the reset completion only logs and does not end the process.
            mixerStation.ProcessResetRun();
            MStateProcess = RunningState.IDLE;
        }

        /// <summary>
        /// 工艺复归
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessResetComplete(string ScaleType)
        {
            // Only a reset that follows a pause-window cancel ends the process. The flag is
            // cleared first, so a later reset does not end it again.
            try
            {
                #region 当前批次工艺计算
                arrLog = new ArrayList();
                arrLog.Add("密炼机复归完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                if (isMixerPasuse)
                {
                    isMixerPasuse = false;
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessEndRun();
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        /// <summary>
        /// 工控交互讯号复归完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_MixerResetSignalComplete(string ScaleType)
        {
            // Second stage of a cancel: once the handshake signals are reset, the process reset is
            // requested.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机交握讯号复归完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                if (mixerStation != null)
                {
                    mixerStation.ProcessResetRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        #endregion
        #region 密炼机方法
        /// <summary>
        /// 更新当前工艺状态为完成并更新界面显示
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            // Marks every step in state 10, the state UpdateCurrentProcessStep gives the current
            // step, as 20, then refreshes the displayed steps. Returns true whenever the step list
            // exists and is non-empty, even if no step was in state 10.
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify item = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(
                        ps => ps.ProcessState == 10
                        ).FirstOrDefault();
                    if (item != null)
                    {
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(
                            ps => ps.ProcessState == 10
                            ).ToList().ForEach(pss => pss.ProcessState = 20);
                    }
                    result = true;

                }
                else
                { result = false; }

                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
            return result;
        }

        /// <summary>
        /// 检测当前工单状态是否已经完成
        /// </summary>
        /// <returns></returns>
        private bool CurrentProcessIsEnd()
        {
            // True only when the step list is non-empty and no step is in state 0 or 10. A null or
            // empty list counts as not finished, so UpdateProcessStateAndNextProcess tries to
            // promote a step, finds none and writes nothing.
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {

                    if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                            result = true;
                        else
                        { result = false; }

                    }
                    else
                    { result = false; }
                }
                else
                { result = false; }
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
            return result;
        }

        /// <summary>
        /// 更新当前工艺状态为执行中
        /// </summary>
        /// <returns></returns>
        private bool UpdateCurrentProcessStep()
        {
            // Promotes the first step in state 0, in list order, to state 10 and copies its fields
            // into CurrentProcess, which the PLC write and the call handlers read. Mixing time,
            // pressure, speed and temperature go through their text forms into double and then
            // decimal; text that does not parse throws, and the method returns false. It also
            // returns false when no step is in state 0 or the list is empty.
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify item = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(
                        ps => ps.ProcessState == 0
                        ).FirstOrDefault();
                    if (item != null)
                    {
                        item.ProcessState = 10;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = item.Condition;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = item.ConfigCode;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime = item.DownTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(item.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure = decimal.Parse(double.Parse(item.Pressure.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = item.processExecute;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = item.ProcessMassage;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = item.ProcessState;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = item.SN;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed = decimal.Parse(double.Parse(item.Speed.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Sort = item.Sort;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = item.StepNo;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(item.Temperature.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime = item.TippingBucketTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = item.Type;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime = item.UpTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = item.WorkOrderNo;

                        result = true;
                    }
                    else
                    { result = false; }

                }
                else
                { result = false; }
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
            return result;
        }

        /// <summary>
        /// Central step advance, used by the scale, rubber, manual, call-window and skip paths. It
        /// completes the current step, then asks the PLC to end the process if no step remains in
        /// state 0 or 10, or otherwise promotes and writes the next step. Example: steps in states
        /// 20, 10, 0 become 20, 20, 10, and the third step is written.
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            try
            {

                //更新当前工艺状态为完成
                UpdateCurrentProcessComplete();

                //检测当前工艺是否已经完成
                if (CurrentProcessIsEnd())
                {
                    //整个工艺过程结束
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessEndRun();
                    }
                }
                else
                {

                    //完成当前工艺，切换至下一工艺
                    if (UpdateCurrentProcessStep())
                    {
                        if (mixerStation != null)
                        {

                            mixerStation.WriteProcess();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// Runs when the PLC reports that every step has ended. Below the last batch, the batch
        /// counter goes up, processNotify.ClearProcess runs, and the first step found in state 0 is
        /// promoted and written. At the last batch, SystemResetOFF is called and the display
        /// returns to IDLE. Example: CurrentBatch 4 of Batch 5 moves on to 5, while 5 of 5 stops.
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "process");
                #region 判断是否还有下一批次
                if (SystemClass.RealTimeValue.processNotify.CurrentBatch < SystemClass.RealTimeValue.processNotify.Batch)
                {
                    SystemClass.RealTimeValue.processNotify.CurrentBatch++;
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    if (UpdateCurrentProcessStep())
                    {
                        if (mixerStation != null)
                        {

                            mixerStation.WriteProcess();
                        }
                    }

                }
                else
                {
                    //PLC 复归
                    SystemResetOFF();
                    MStateProcess = RunningState.IDLE;

                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }

        /// <summary>
        /// 参数读取完成 
        /// </summary>
        /// <param name="processParameters"></param>
        private void mixerStation_UpLoadReadValueComplete(ProcessParameters processParameters)
        {
            // Writes the parameters read from the mixer to the log, one entry per value, under the
            // "Parameters" category. Nothing else in this class reads them.
            try
            {
                //Parameters
                arrLog = new ArrayList();
                arrLog.Add("工单号：" + processParameters.WorkOrderNo);
                arrLog.Add("批次：" + processParameters.Batch);
                arrLog.Add("歩序：" + processParameters.Type);
                arrLog.Add("时间：" + processParameters.Time);
                arrLog.Add("功率：" + processParameters.Power);
                arrLog.Add("压力：" + processParameters.Pressure);
                arrLog.Add("速度：" + processParameters.Speed);
                arrLog.Add("温度：" + processParameters.Temperature);
                arrLog.Add("电流：" + processParameters.Current);
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工序LogType, "Parameters");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        #endregion
        #region 删除可能的工单工序实绩记录
        /// <summary>
        /// 删除可能的工单工序实绩记录
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            // Deletes leftover step records for the given order and batch on a BackgroundWorker,
            // so the caller does not wait on storage. Errors from the delete are logged inside the
            // worker, and the caller goes on without waiting for the delete to finish.
            try
            {
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    //处理工作
                    b.DoWork += new DoWorkEventHandler(
                    delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            //实绩表删除
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.工单状态LogType);
                        }
                    });

                    //处理完成
                    b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate(object send, RunWorkerCompletedEventArgs args)
                    {
                        b.Dispose();
                    });
                    b.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.双称LogType);
            }
        }
        #endregion
        #endregion
    }
}
