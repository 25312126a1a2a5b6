using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using AutoWeighingSystem.Business;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.WindowsForm;
using Common;
using DeviceService.Device;
using EncryptDog;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 带工艺的称控制类
    /// </summary>
    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]
    public class ProcessControl : CustomTemplate
    {
        #region 成员变量
        /// <summary>
        /// Names of the rubber-scale device parameters. It is filled in OnChildConstructors and
        /// handed to the RubberScales constructor, and is not read anywhere else in this control.
        /// </summary>
        private ScaleGroupParamModel rubberScaleGroupParamModel;
        /// <summary>
        /// Rubber scale driver, created in OnChildConstructors. Its events are routed to the
        /// rubberScale_* handlers, and the Rubber* property overrides write into it, so it is null
        /// until that method has run and any earlier property write would throw.
        /// </summary>
        private RubberScales rubberScale;

        /// <summary>
        /// 驱动密炼机处理类
        /// </summary>
        protected MixerStation mixerStation;
        /// <summary>
        /// 胶料下料队列集合
        /// </summary>
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();

        /// <summary>
        /// 工艺运行状态
        /// </summary>
        public RunningState runningStateProcess = RunningState.Error;

        /// <summary>
        /// Pause dialog owned by the main window. mixerStation_ProcessPauseComplete shows it; its
        /// Continue, Skip and Cancel events reach the mixerPasuse_* handlers, each of which returns
        /// false and does nothing when the mixer is not in control mode. OnMixerReset closes it.
        /// </summary>
        private MixerPause mixerPasuse;
        /// <summary>
        /// Dialog whose ProcessContinueNext event moves the process to its next step through
        /// CallRemote_ProcessContinueNext, which only acts while mixerStateNotify.MixerControlMode
        /// is set.
        /// </summary>
        private AutomaticScaleRemote CallRemote;

        /// <summary>
        /// Flag that links a cancel to the end of the batch. mixerPasuse_ProcessCancel sets it so
        /// that mixerStation_ProcessResetComplete also issues ProcessEndRun; that handler clears
        /// it, and PCMixerIDEL and every process-button click clear it as well.
        /// </summary>
        private bool isMixerPasuse = false;
        #endregion

        #region 公共属性
        /// <summary>
        /// Backing field of MStateProcess. It starts at IDLE while runningStateProcess starts at
        /// Error, so the two can disagree until the setter's dispatcher block has run with a button
        /// present.
        /// </summary>
        private RunningState _MStateProcess = RunningState.IDLE;
        /// <summary>
        /// 远程运行状态
        /// </summary>
        public RunningState MStateProcess
        {
            get { return _MStateProcess; }
            set
            {
                // The field is stored even when no button exists yet. The visuals and
                // runningStateProcess follow only when OnApplyTemplate has found btnProcess;
                // before that, setting MStateProcess leaves runningStateProcess at whatever it
                // held.
                _MStateProcess = value;
                if (btnProcess != null)
                {
                    // Dispatcher.Invoke runs the block synchronously on the button's UI thread, so
                    // the setter can be called from any thread while the brushes and dependency
                    // properties are still created and set on the thread that owns them.
                    btnProcess.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each listed state sets a resource key for the content, a title,
                        // background and foreground brushes, enables the button and copies the
                        // state into runningStateProcess. Error has no case here; it is applied
                        // directly in OnChildConstructors and mixerStation_PLCStateComplete.
                        switch (value)
                        {
                            case RunningState.IDLE:
                                // SetResourceReference replaces the Content binding to
                                // TitleNameProcess that OnApplyTemplate set up, so the button
                                // shows the resource text for this key and TitleNameProcess is
                                // only stored as a value.
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0510");
                                TitleNameProcess = "IDLE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                // runningStateProcess changes only inside this dispatcher block.
                                // btnProcess_Click, OnBtnStartClick and the ten-second collection
                                // loop all branch on it, so it must be kept in step with the state
                                // shown on the button.
                                runningStateProcess = RunningState.IDLE;
                                break;

                            case RunningState.Ready:
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0511");
                                TitleNameProcess = "READY";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0, 51, 153));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Ready;
                                break;

                            case RunningState.RUNNING:
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0512");
                                TitleNameProcess = "RUNNING";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.RUNNING;
                                break;

                            case RunningState.Pause:
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0513");
                                TitleNameProcess = "PAUSE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Pause;
                                break;

                            case RunningState.MANUAL:
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0515");
                                TitleNameProcess = "MANUAL";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.MANUAL;
                                break;

                            // Error and any other unlisted value leave both the visuals and
                            // runningStateProcess as they were.
                            default:
                                break;
                        }
                    }));
                }
            }
        }

        #endregion

        #region 控件自适应
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                // The font follows the control's height: a control 50 pixels high gives 50 / (3 -
                // 0.5) = 20 for btnFontSizeProcess, which the FontSize binding set up in
                // OnApplyTemplate pushes onto the button.
                double width = sizeInfo.NewSize.Width;
                double height = sizeInfo.NewSize.Height;

                // A zero or negative width or height returns early, so the font size is never set
                // to zero or to a negative value.
                if (width <= 0 || height <= 0) return;

                btnFontSizeProcess = height / (3 - 0.5);
            }
            catch (Exception ex)
            {
                // Errors in resizing are written to the exception log and not rethrown, so layout
                // carries on.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion

        #region 控件TEMPLATE端属性
        //控件TEMPLATE端属性
        public static readonly DependencyProperty xTitleNameProcess = DependencyProperty.Register(
                "TitleNameProcess", typeof(string), typeof(ProcessControl), new PropertyMetadata("IDEL",
                       new PropertyChangedCallback((p, args) =>
                       {
                           // The change callback writes the new value back into the same property.
                           // SetValue with a value equal to the current one raises no further
                           // change, so the callback does not recurse.
                           ProcessControl c = (ProcessControl)p;
                           c.TitleNameProcess = (string)args.NewValue;
                       })
                ));

        /// <summary>
        /// Title text that MStateProcess sets to IDLE, READY, RUNNING, PAUSE or MANUAL. Once a
        /// resource reference has replaced the Content binding, the value is kept here but no
        /// longer shown on the button.
        /// </summary>
        public string TitleNameProcess
        {
            get { return (string)GetValue(xTitleNameProcess); }
            set { SetValue(xTitleNameProcess, value); }
        }

        /// <summary>
        /// Background brush of the process button. Its default is the same orange (230, 146, 4)
        /// that the IDLE and Pause states use; OnChildConstructors and a lost PLC connection switch
        /// it to red.
        /// </summary>
        public static readonly DependencyProperty xb_ColorProcess = DependencyProperty.Register(
               "b_ColorProcess", typeof(Brush), typeof(ProcessControl), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4)),
                      new PropertyChangedCallback((p, args) =>
                      {
                          ProcessControl c = (ProcessControl)p;
                          c.b_ColorProcess = (Brush)args.NewValue;
                      })
               ));

        public Brush b_ColorProcess
        {
            get { return (Brush)GetValue(xb_ColorProcess); }
            set { SetValue(xb_ColorProcess, value); }
        }

        /// <summary>
        /// Foreground brush of the process button, white by default; RUNNING and Pause switch it to
        /// black.
        /// </summary>
        public static readonly DependencyProperty xf_ColorProcess = DependencyProperty.Register(
               "f_ColorProcess", typeof(Brush), typeof(ProcessControl), new PropertyMetadata(new SolidColorBrush(Colors.White),
                      new PropertyChangedCallback((p, args) =>
                      {
                          ProcessControl c = (ProcessControl)p;
                          c.f_ColorProcess = (Brush)args.NewValue;
                      })
               ));

        public Brush f_ColorProcess
        {
            get { return (Brush)GetValue(xf_ColorProcess); }
            set { SetValue(xf_ColorProcess, value); }
        }

        /// <summary>
        /// Enable flag bound to the button's IsEnabled. Every state that MStateProcess handles sets
        /// it true; OnChildConstructors and a lost PLC connection set it false.
        /// </summary>
        public static readonly DependencyProperty xbtnEnableProcess = DependencyProperty.Register(
                "btnEnableProcess", typeof(bool), typeof(ProcessControl), new PropertyMetadata(true,
                       new PropertyChangedCallback((p, args) =>
                       {
                           ProcessControl c = (ProcessControl)p;
                           c.btnEnableProcess = (bool)args.NewValue;
                       })
                ));

        public bool btnEnableProcess
        {
            get { return (bool)GetValue(xbtnEnableProcess); }
            set { SetValue(xbtnEnableProcess, value); }
        }


        /// <summary>
        /// Font size bound to the button. It starts at 12 and is recalculated from the control
        /// height on every render-size change.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSizeProcess = DependencyProperty.Register(
                 "btnFontSizeProcess", typeof(double), typeof(ProcessControl), new PropertyMetadata(12d,
                        new PropertyChangedCallback((p, args) =>
                        {
                            ProcessControl c = (ProcessControl)p;
                            c.btnFontSizeProcess = (double)args.NewValue;
                        })
                 ));

        public double btnFontSizeProcess
        {
            get { return (double)GetValue(xbtnFontSizeProcess); }
            set { SetValue(xbtnFontSizeProcess, value); }
        }

        /// <summary>
        /// Template part PART_ButtonProcess, null until OnApplyTemplate finds it. The code that
        /// touches it checks for null first, so a template without this part just leaves the
        /// button-related updates undone.
        /// </summary>
        private Button btnProcess;

        #endregion

        #region 构造函数，寻找Template重写方法，回调函数
        static ProcessControl()
        {
            // Points the default style key at ProcessControl, so WPF looks up the theme style and
            // template registered for this type, which must contain the PART_ButtonProcess part,
            // instead of the style of CustomTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProcessControl),
                new FrameworkPropertyMetadata(typeof(ProcessControl)));
        }

        public ProcessControl() { }

        /// <summary>
        /// 从xaml模板找中的内元素
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // GetTemplateChild returns null when the template has no part of this name, and
                // the direct cast throws if the part is not a Button; that exception is caught and
                // logged below.
                btnProcess = (Button)this.GetTemplateChild("PART_ButtonProcess");
                if (btnProcess != null)
                {
                    //绑定单击事件
                    btnProcess.Click += new RoutedEventHandler(btnProcess_Click);

                    //绑定标题名
                    BindingOperations.SetBinding(btnProcess, Button.ContentProperty, new Binding("TitleNameProcess") { Source = this });
                    //绑定背景色
                    BindingOperations.SetBinding(btnProcess, Button.BackgroundProperty, new Binding("b_ColorProcess") { Source = this });
                    //绑定前景色
                    BindingOperations.SetBinding(btnProcess, Button.ForegroundProperty, new Binding("f_ColorProcess") { Source = this });
                    //绑定是否启用
                    BindingOperations.SetBinding(btnProcess, Button.IsEnabledProperty, new Binding("btnEnableProcess") { Source = this });
                    //绑定文字Size
                    BindingOperations.SetBinding(btnProcess, Button.FontSizeProperty, new Binding("btnFontSizeProcess") { Source = this });

                    // Applied after the bindings, this resource reference replaces the Content
                    // binding just set, so the button starts with the text for key W0514, the same
                    // key mixerStation_PLCStateComplete shows when the PLC connection drops.
                    btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        #endregion

        #region 构造函数调用
        /// <summary>
        /// Builds the dialogs, the mixer station and the rubber scale and subscribes all their
        /// handlers. The base call runs first, and the deviceService passed in is handed on to
        /// RubberScales.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);

            mixerPasuse = new MixerPause();
            mixerPasuse.ProcessContinue += new MixerPause.WindowEventArgs(mixerPasuse_ProcessContinue);
            mixerPasuse.ProcessSkip += new MixerPause.WindowEventArgs(mixerPasuse_ProcessSkip);
            mixerPasuse.ProcessCancel += new MixerPause.WindowEventArgs(mixerPasuse_ProcessCancel);
            // Owner ties each dialog to the application's main window, so
            // Application.Current.MainWindow must already exist when this method runs.
            mixerPasuse.Owner = Application.Current.MainWindow;

            CallRemote = new AutomaticScaleRemote();
            CallRemote.ProcessContinueNext += new AutomaticScaleRemote.WindowEventArgs(CallRemote_ProcessContinueNext);
            CallRemote.Owner = Application.Current.MainWindow;

            mc = new MixerChart();
            mc.Owner = Application.Current.MainWindow;

            // The mixer station events form the handshake cycle handled in this control: write
            // completion calls ProcessStartRun, start completion calls GetUpLoadReadValue, the
            // read values feed ProcessRunComplete, and the reset and end events close a batch.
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

            //工艺开始后每10秒记录采集一次工艺数据
            AddProcessDataCollectionRealTime();

            // Until a PLC connection event arrives, the button is disabled and red and
            // runningStateProcess is Error; mixerStation_PLCStateComplete(true) later reapplies
            // MStateProcess to restore the normal look and state.
            btnEnableProcess = false;
            b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            f_ColorProcess = new SolidColorBrush(Colors.White);
            runningStateProcess = RunningState.Error;

            // Maps each rubber-scale function to a named parameter string. RealTime is left empty
            // and ScaleType is "0", unlike the FormulaType codes "1", "2" and "3" that the other
            // scales use in this control.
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
            // The rubber scale is built from the parameter map, the device service and the current
            // rubber work order, and each of its events is routed to the matching rubberScale_*
            // handler below.
            rubberScale = new RubberScales(rubberScaleGroupParamModel, deviceService, CurrentRubberWorkOrder);
            rubberScale.AutoComplete += new RubberScales.ScaleEventArgs(rubberScale_AutoComplete);
            rubberScale.CallComplete += new RubberScales.ScaleEventArgs(rubberScale_CallComplete);
            rubberScale.MeteringComplete += new RubberScales.ScaleEventArgs(rubberScale_MeteringComplete);
            rubberScale.DischargeComplete += new RubberScales.ScaleEventArgs(rubberScale_DischargeComplete);
            rubberScale.WeighingRecord += new RubberScales.WeighingRecordEventArgs(rubberScale_WeighingRecord);
            rubberScale.ScaleWeighingRecordBarcode += new RubberScales.WeighingRecordEventArgs(rubberScale_ScaleWeighingRecordBarcode);

            rubberScale.MiddleDischargeComplete += new RubberScales.ScaleEventArgs(rubberScale_MiddleDischargeComplete);

            rubberScale.ManualComplete += new RubberScales.ScaleEventArgs(rubberScale_ManualComplete);
        }
        #endregion

        #region 控件的属性必须子类实现
        /// <summary>
        /// 启动运行后
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                // The base handler runs first; everything after it depends on listWorkOrders,
                // which OnBtnStartClick filled through OnGetWorkOrder before raising ready.
                base.OnPLCRunning();

                // With no work order loaded, the PC ready signal is simply turned off. Otherwise
                // the main scales and, when configured, the rubber scale are started, and the
                // mixer is marked RUNNING only if at least one of them began metering.
                if (listWorkOrders.Count > 0)
                {
                    bool isNext = false;
                    // UpdateCurrentBatchFormula reports whether a batch formula was loaded for the
                    // first order's line number; only then are the main scales told to meter
                    // through BatchStartMetering.
                    bool isOK = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (isOK)
                    {
                        isNext = true;
                        //更新主磅批料配方，下料
                        BatchStartMetering();
                    }

                    // The rubber branch runs only when the system settings say a rubber scale
                    // exists. The rubber work order is cleared and reloaded from the first order's
                    // number before its sections are inspected.
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            //清除胶料工单
                            CurrentRubberWorkOrder.Dispose();

                            //获取配方
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }

                        //存在下料配方
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            // Rubber metering starts only when some section waits to download and
                            // none is in Discharge, so a scale still holding weighed material is
                            // not given the next section.
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isNext = true;
                                //更新主磅批料配方，下料
                                rubberScale.MeteringRun();
                            }
                        }
                    }

                    // isNext is true when either the main scales or the rubber scale started
                    // metering; a successful rubber start alone is enough.
                    if (isNext)
                    {
                        try
                        {
                            // The scale side goes to RUNNING and the first work order is stored
                            // with OrderState 2; LocalWorkOrderEnd and
                            // UpdateProcessStateAndNextProcess later write 3 or 1 for the same
                            // order.
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = 2,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                        }
                    }
                    else
                    {
                        // Nothing could be metered: the scale side returns to IDLE and the ready
                        // signal is turned off, so the operator must start again.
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 启动换状态按钮
        /// </summary>
        protected override void OnBtnStartClick()
        {
            try
            {
                // One start button cycles the scale side: IDLE loads work orders and raises ready,
                // Ready resets back to IDLE, RUNNING pauses, Pause resumes, and Error does
                // nothing.
                switch (runningState)
                {
                    case RunningState.IDLE:
                        // A liquid pressure shortage alarm blocks starting from IDLE; the click is
                        // ignored without any message.
                        if (SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage)
                            return;

                        //检查加密狗是否连接
                        EncryptDogMtd encryptDogMtd = new EncryptDogMtd();
                        // The encryption-dog check runs on every start click from IDLE; when
                        // EncryptDogState is false the click is ignored.
                        encryptDogMtd.WORunEncryptDogCheck();
                        if (!encryptDogMtd.EncryptDogState)
                            return;

                        // Work orders are reloaded only when the process side is IDLE too; in any
                        // other process state the click changes nothing.
                        if (runningStateProcess == RunningState.IDLE)
                        {
                            //清空工单
                            listWorkOrders.Clear();
                            // The overridden OnGetWorkOrder refills listWorkOrders and attaches
                            // the mixer process steps to the first order; ready is raised only if
                            // at least one order was found.
                            OnGetWorkOrder(strLineNo);
                            if (listWorkOrders.Count > 0)
                            {
                                OnSystemReadyON();
                            }
                        }
                        break;
                    case RunningState.Ready:
                        // From Ready the scale side goes back to IDLE first and SystemReset
                        // follows, so no metering is started.
                        MState = RunningState.IDLE;
                        SystemReset();
                        break;
                    case RunningState.RUNNING:
                        OnPauseON();
                        break;
                    case RunningState.Pause:
                        OnPauseOFF();
                        break;
                    case RunningState.Error:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 获取工单
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                // The base call fills listWorkOrders. Process steps are then queried for every
                // loaded order, but only the rows whose WorkOrderNo matches the first order are
                // kept on it.
                base.OnGetWorkOrder(strLineNo);

                if (listWorkOrders.Count > 0)
                {
                    //获取工艺数据
                    DataSet ds = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    // When the query returns no table, listMixerProcessModels of the first order
                    // keeps whatever it held before.
                    if (ds.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(ds.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// Rebuilds processNotify.listWorkOrderProcessDetails from the first order's process
        /// models. Each step starts with ProcessState 0 and ProcessContinue, so
        /// UpdateCurrentProcessStep later takes them one by one in list order.
        /// </summary>
        private void UpdateWorkProcessDetail()
        {

            try
            {
                // Callers must have at least one work order loaded; with an empty list the index
                // throws and the exception is only logged, leaving the old step list in place.
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    // The word-code group named ProcessConfigTable supplies localized step texts;
                    // when the group is missing, ProcessMassage is left unset for every step.
                    WordCodeGroupModel mapWordCodeGroup = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                    // A fresh list replaces the previous one, so any step states from an earlier
                    // batch are discarded here.
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                    foreach (var processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        WorkOrderProcessNotify workOrderProcessNotify = new WorkOrderProcessNotify();
                        workOrderProcessNotify.Condition = processModel.Condition;
                        workOrderProcessNotify.ConfigCode = processModel.ConfigCode;
                        workOrderProcessNotify.DownTime = processModel.DownTime;
                        workOrderProcessNotify.MixingTime = processModel.MixingTime;
                        workOrderProcessNotify.Pressure = processModel.Pressure;
                        workOrderProcessNotify.processExecute = ProcessExecute.ProcessContinue;

                        if (mapWordCodeGroup != null)
                        {
                            // ProcessMassage joins with "/" the texts of every code whose
                            // ControlName appears in the comma-separated WordCode and whose
                            // LanguageCode contains the current UI culture name; WordCode "A,B"
                            // with both codes matched gives "textA/textB".
                            workOrderProcessNotify.ProcessMassage = string.Join("/", mapWordCodeGroup.ListWordCodeModels
                                .Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(Thread.CurrentThread.CurrentUICulture.Name))
                                .Select(code => code.LanguageText));
                        }
                        // 0 marks a step not yet started; UpdateCurrentProcessStep moves it to 10
                        // when it becomes current, and UpdateCurrentProcessComplete moves it to 20
                        // when it is done.
                        workOrderProcessNotify.ProcessState = 0;
                        workOrderProcessNotify.SN = processModel.SN;
                        workOrderProcessNotify.Speed = processModel.Speed;
                        workOrderProcessNotify.StepNo = processModel.StepNo;
                        workOrderProcessNotify.Temperature = processModel.Temperature;
                        workOrderProcessNotify.TippingBucketTime = processModel.TippingBucketTime;
                        workOrderProcessNotify.Type = processModel.Type;
                        workOrderProcessNotify.UpTime = processModel.UpTime;
                        workOrderProcessNotify.WorkOrderNo = processModel.WorkOrderNo;

                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(workOrderProcessNotify);
                    }
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }


            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion

        #region 主磅下料处理

        /// <summary>
        /// 批料开始计量
        /// </summary>
        void BatchStartMetering()
        {
            // hasFormula turns true once any auto-discharge scale with a section waiting to
            // download has been given a metering flag; only then is OnAMeteringON called.
            bool hasFormula = false;

            //添加配方
            foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                // Scales with no sections, or with no section still at DownloadFormula, are
                // skipped. FormulaType picks the scale that receives MeteringFlag("1"): "1"
                // HostScale, "2" DeputyScale, "3" LiquidScale.
                if (item.listSectionFormulas != null && item.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    //主磅计量开始
                    switch (item.FormulaType)
                    {
                        case "1":
                            hasFormula = true;
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "1");
                            HostScale.MeteringFlag("1");

                            break;
                        case "2":
                            hasFormula = true;
                            arrLog = new ArrayList();
                            arrLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "2");
                            DeputyScale.MeteringFlag("1");

                            break;
                        case "3":
                            hasFormula = true;
                            arrLog = new ArrayList();
                            arrLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "3");
                            LiquidScale.MeteringFlag("1");

                            break;
                        // An unknown formula type writes nothing and does not count toward
                        // hasFormula; the list refresh below still runs for it.
                        default:
                            break;
                    }
                }

                //刷新显示
                ScaleMeteringListRefreshShow();
            }

            // With no scale started, the metering signal stays off and the method returns.
            if (!hasFormula) return;

            OnAMeteringON();
        }

        /// <summary>
        /// 称计量完成通知下料
        /// </summary>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            try
            {
                base.OnScaleMeteringComplete(ScaleType);

                // The scale's formula is found by FormulaType equal to the scale code passed in;
                // when no formula matches, nothing else happens.
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    //中间桶有料等待下料
                    //执行下级配方
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                    // A section of this scale still in MiddleDischarge means its bucket is full.
                    // That section is switched to MoreSectionDischargeWait and no discharge flag
                    // is written; MiddleDischargeJudge treats this state as ready to release and
                    // ALLScaleDischargeComplete as waiting.
                    if (sectionFormulaModel != null)
                    {
                        sectionFormulaModel.meteringState = MeteringStateEnum.MoreSectionDischargeWait;

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("{0}中间桶有料,磅秤等待下料", ScaleType));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                    }
                    else
                    {
                        #region 下料
                        // With the bucket free, the matching scale gets DischargeFlag("0"), the
                        // same call ALLScaleDischargeComplete makes for scales left in Discharge.
                        switch (ScaleType)
                        {
                            case "1":
                                arrLog = new ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                                HostScale.DischargeFlag("0");
                                break;
                            case "2":
                                arrLog = new ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":
                                arrLog = new ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                                LiquidScale.DischargeFlag("0");
                                break;
                            default:
                                break;
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        #endregion

        #region 主磅排料处理
        /// <summary>
        /// 称排料完成通知中间桶下料
        /// </summary>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            // Order matters: the base handler, then ScaleDischargeComplete records the weighings
            // and moves the discharged section to MiddleChecking, and only then is CheckWeighing
            // issued on the matching scale.
            base.OnScaleDischargeComplete(ScaleType);

            //直接配方当次走记录完成
            ScaleDischargeComplete(ScaleType);
            //PLC进行摆放校磅
            //进行排料校磅动作

            try
            {
                // Scale code "1", "2" or "3" selects the scale to check; any other code skips the
                // check.
                switch (ScaleType)
                {
                    case "1":
                        arrLog = new ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        arrLog = new ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        arrLog = new ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);
                        LiquidScale.CheckWeighing();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        /// <summary>
        /// 称排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeComplete(string ScaleType)
        {
            try
            {
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    // Only the first section in Discharge is recorded. It is switched to
                    // MiddleChecking before its records are built, so a second completion for the
                    // same scale does not record it again.
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("多段中间桶开始较磅");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);

                        //校磅开始
                        sectionFormulaModel.meteringState = MeteringStateEnum.MiddleChecking;

                        List<WeighingRecordModel> listWeighingRecordModels = new List<WeighingRecordModel>();
                        foreach (var item in sectionFormulaModel.listFormulaDetails)
                        {
                            WeighingRecordModel weighingRecordModel;
                            // Details with ActualValue of zero or less produce no record, so
                            // AddWeighingRecord may receive an empty list.
                            if (item.ActualValue > 0)
                            {
                                weighingRecordModel = new WeighingRecordModel();

                                weighingRecordModel.WorkOrderNo = item.WorkOrderNo;
                                weighingRecordModel.WeighingValue = item.ActualValue;
                                // AreaNo is stored one higher than in the detail: a detail in area
                                // 0 is recorded as area 1.
                                weighingRecordModel.AreaNo = item.AreaNo + 1;
                                // Batch comes from the work order's current batch rather than from
                                // the detail, and StepNo below comes from the section number.
                                weighingRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                                weighingRecordModel.BucketNo = item.BarrelNo;
                                weighingRecordModel.ChannelNo = item.ConduitNoSort;
                                weighingRecordModel.MaterialNo = item.MaterialNo;
                                weighingRecordModel.ScaleNo = ScaleType;
                                weighingRecordModel.StepNo = sectionFormulaModel.Section;

                                weighingRecordModel.StartTime = item.StartTime;
                                weighingRecordModel.HighSpeedTime = item.HighSpeedTime;
                                weighingRecordModel.LowSpeedTime = item.LowSpeedTime;


                                listWeighingRecordModels.Add(weighingRecordModel);

                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("准备保存称量记录，料号：{0}开始时间：{1}高速：{2}低速：{3}",
                                    item.MaterialNo, item.StartTime, item.HighSpeedTime, item.LowSpeedTime));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);

                            }
                        }
                        //投入记录计量
                        AddWeighingRecord(listWeighingRecordModels);
                    }
                }

                // This line is logged even when no formula or no Discharge section was found.
                arrLog = new ArrayList();
                arrLog.Add("排料讯号执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, ScaleType);

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        /// <summary>
        /// 称排料校磅完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleCheckComplete(string ScaleType)
        {
            base.OnScaleMiddleCheckComplete(ScaleType);
            try
            {
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    // After a check, a scale that still has sections waiting to download gets
                    // MeteringFlag("1") so it weighs the next section. MiddleStartDischarge then
                    // runs whatever the scale code, to see whether the bucket can be released.
                    if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                    {
                        //通知称重系统，重新下载配方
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
                            default:
                                break;
                        }
                    }
                }

                //校磅完成判断当前一段锤排料完成
                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        #endregion

        #region 密炼机中间桶下料

        /// <summary>
        /// 中间桶下料
        /// </summary>
        private void MiddleStartDischarge()
        {
            try
            {
                int Step = 0;
                // MiddleDischargeJudge returns the lowest unfinished section number over the
                // auto-discharge scales and whether every scale holding that section has it in its
                // bucket; AutoScaleStep keeps it for OnScaleMiddleDischargeComplete.
                if (MiddleDischargeJudge(out Step))
                {
                    AutoScaleStep = Step;
                    //平台可以取料
                    //密炼机工控端可以放料
                    if (FeedingSelectQueue.Count > 0)
                    {
                        // FeedingSelectQueue is filled by OnCallA and ProcessCallHost; with an
                        // entry present the bucket contents may be released, and the log pairs the
                        // scale's batch and step with the process's.
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("主磅当前批次:{0},工艺当前批次：{1}", CurrentWorkOrder.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(string.Format("主磅当前段:{0},工艺当前段：{1}", AutoScaleStep, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "process");

                        // In remote mode the release also waits until the process batch and step
                        // equal the work order's current batch and AutoScaleStep; scale batch 3
                        // step 2 against process batch 3 step 1 releases nothing until the process
                        // reaches step 2.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            if (CurrentWorkOrder.CurrentBatch == SystemClass.RealTimeValue.processNotify.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == AutoScaleStep)
                            {
                                // Only the remote path starts the first-feeding timer through
                                // FirstFeedingStartJudge; the local path releases without it.
                                MainSacleMiddleDischarge(AutoScaleStep);
                                FirstFeedingStartJudge();
                            }
                        }
                        else
                        {
                            MainSacleMiddleDischarge(AutoScaleStep);
                        }


                    }
                    else
                    {
                        // No call is queued yet: the discharge-ready signal is raised if it is not
                        // already on, and the release waits for a later call.
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);

                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// Records the discharge start, then for each auto-discharge scale that has a section
        /// numbered Step starts a background worker that waits that section's Interval seconds and
        /// starts the bucket discharge.
        /// </summary>
        private void MainSacleMiddleDischarge(int Step)
        {
            try
            {
                OnMixerDischargingStartTime();

                foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (scaleFormulaModel.listSectionFormulas != null)
                    {
                        // Scales with no section of this number are left alone for this release.
                        SectionFormulaModel itemSf = scaleFormulaModel.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (scaleFormulaModel.FormulaType)
                            {
                                case "1":
                                    // Each scale gets its own worker, so the Interval delays run
                                    // side by side and the calling thread does not block on
                                    // Thread.Sleep.
                                    using (BackgroundWorker bkM1Work = new BackgroundWorker())
                                    {
                                        bkM1Work.DoWork += (send, args) =>
                                        {
                                            // Interval is in seconds: an Interval of 5 sleeps 5000
                                            // ms on the worker thread before the start command is
                                            // sent.
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("主磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "1");
                                            // The start is skipped when the scale's real-time
                                            // value already reports isMiddleDischarge, so a bucket
                                            // discharge in progress is not started twice.
                                            if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                HostScale.MiddleDischargeStartRun();

                                            args.Result = 0;
                                        };
                                        bkM1Work.RunWorkerCompleted += (send, args) =>
                                        {
                                            // Exceptions thrown inside DoWork arrive here through
                                            // args.Error and are only logged.
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Exception);
                                            }
                                            bkM1Work.Dispose();
                                        };
                                        bkM1Work.RunWorkerAsync();
                                    }
                                    break;
                                case "2":
                                    using (BackgroundWorker bkM2Work = new BackgroundWorker())
                                    {
                                        bkM2Work.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("副磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "2");
                                            if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                                DeputyScale.MiddleDischargeStartRun();

                                            args.Result = 0;
                                        };
                                        bkM2Work.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Exception);
                                            }
                                            bkM2Work.Dispose();
                                        };
                                        bkM2Work.RunWorkerAsync();
                                    }
                                    break;
                                case "3":
                                    using (BackgroundWorker bkM3Work = new BackgroundWorker())
                                    {
                                        bkM3Work.DoWork += (send, args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("液磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "3");
                                            if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                LiquidScale.MiddleDischargeStartRun();

                                            args.Result = 0;
                                        };
                                        bkM3Work.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Exception);
                                            }
                                            bkM3Work.Dispose();
                                        };
                                        bkM3Work.RunWorkerAsync();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // The discharge signal is raised right after the workers are launched, without
                // waiting for their delays to pass.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeON();
                }
                //等待中间桶下料校磅完成
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 中间桶排料判定
        /// </summary>
        private bool MiddleDischargeJudge(out int Step)
        {

            // The answer starts as true; any scale whose entry at the lowest section is not yet in
            // its bucket (MiddleDischarge or MoreSectionDischargeWait) turns it false.
            bool isMStartDischarge = true;
            int mSection = 0;

            try
            {
                //判断最小段数模式
                bool isBeginning = true;
                // First pass finds mSection, the smallest Section number not yet
                // MiddleDischargeComplete over all auto-discharge scales; host sections {1 done,
                // 2, 3} and liquid sections {2, 3} give mSection 2.
                foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (scaleFormulaModel.listSectionFormulas != null)
                    {
                        // isBeginning stays true until the first scale with unfinished sections
                        // sets mSection; later scales can only lower it.
                        if (isBeginning)
                        {
                            if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                mSection = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section);
                                isBeginning = false;
                            }
                        }
                        else
                        {
                            if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                int temp = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section);
                                if (temp < mSection) mSection = temp;
                            }
                        }
                    }
                }

                //判断料的判断
                if (!isBeginning)
                {
                    // Second pass: every scale that has a section with that number must hold it in
                    // MiddleDischarge or MoreSectionDischargeWait; scales without such a section
                    // do not block the release.
                    foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (scaleFormulaModel.listSectionFormulas != null)
                        {
                            SectionFormulaModel itemSf = scaleFormulaModel.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (itemSf != null && itemSf.meteringState != MeteringStateEnum.MiddleDischarge && itemSf.meteringState != MeteringStateEnum.MoreSectionDischargeWait)
                            {
                                isMStartDischarge = false;
                            }
                        }
                    }
                }

                // mSection stays 0 when every section is MiddleDischargeComplete, so a finished
                // batch never triggers a release; a section actually numbered 0 gets the same
                // false answer.
                if (mSection == 0) isMStartDischarge = false;

                Step = mSection;
                return isMStartDischarge;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                // On an exception Step still receives the mSection reached so far and the answer
                // is false.
                Step = mSection;
                return false;
            }
        }


        /// <summary>
        /// 中间桶排料完成执行PLC交握
        /// </summary>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            base.OnScaleMiddleDischargeComplete(ScaleType);
            //进行下料交握
            try
            {
                // isMDischarge stays true only when no auto-discharge scale has a section at
                // AutoScaleStep that is not yet MiddleDischargeComplete, that is, the whole step
                // has been released into the mixer.
                bool isMDischarge = true;
                foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // Every auto-discharge scale must have a non-null section list here; a null
                    // list throws and the catch only logs it, skipping both completion steps.
                    if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isMDischarge = false;
                        break;
                    }
                }

                // The step is finished on every scale: both discharge signals are turned off if on
                // and the handshake is sent. ALLScaleDischargeComplete runs either way, with
                // isMDischarge telling it whether the step ended.
                if (isMDischarge)
                {
                    if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                    {
                        OnADischargeOFF();
                    }
                    if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                    {
                        OnADischargeReadyOFF();
                    }

                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);

                    // Clearing FeedingSelectQueue means the next section needs a fresh call from
                    // OnCallA or ProcessCallHost before MiddleStartDischarge will release it.
                    FeedingSelectQueue.Clear();

                    // The discharge end time is recorded before the discharge-complete handshake
                    // is sent.
                    OnMixerDischargingEndTime();
                    OnDischargeCompleteRun();
                }

                //本地计量完成
                ALLScaleDischargeComplete(isMDischarge);

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }




        /// <summary>
        /// 投料完成计量完成的相关处理
        /// </summary>
        private void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);

                //本批次实际重量
                decimal BatchWeight;
                // BatchWeight sums ActualValue over every detail of every section of the
                // auto-discharge scales; host details 12.5 and 3.0 with liquid 1.2 give 16.7. The
                // loop stops once an unfinished scale is found, and the weight is then unused.
                BatchWeight = 0;
                // isHostBatchComplete means every section of every auto-discharge scale has
                // reached MiddleDischargeComplete.
                bool isHostBatchComplete = true;
                foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isHostBatchComplete = false;
                        break;
                    }
                    foreach (var sectionFormulaModel in scaleFormulaModel.listSectionFormulas)
                    {
                        BatchWeight += sectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isHostBatchComplete)
                {
                    // The completion record and the finished-batch update are written only when
                    // the main scale is in local mode; in remote mode
                    // UpdateProcessStateAndNextProcess handles batch counting.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        int Batch;
                        Batch = CurrentWorkOrder.CurrentBatch;

                        #region 保存工单当前批次完成明细
                        //保存完成批次量 Start
                        WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                        workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        workOrderCompletionModel.Batch = Batch;
                        workOrderCompletionModel.BatchWeight = BatchWeight;
                        // Saves the completion record for this batch with the work order number,
                        // batch and summed weight.
                        AddWorkOrderCompletion(workOrderCompletionModel);
                        //保存完成批次量 End
                        #endregion

                        //更新工单完成批数量
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                // The work order's finished batch count in the database is set to
                                // the current batch of the main work order.
                                bool f = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel()
                                {
                                    FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                            }
                        }
                    }

                    // FinishBatch at or below CurrentBatch (finish 10, current 10) means the main
                    // side is done, and LocalWorkOrderEnd(true) checks whether the rubber side is
                    // done too; otherwise the next batch formula is loaded and metering restarts.
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量结束");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);
                        }
                        LocalWorkOrderEnd(true);
                    }
                    else
                    {
                        //计量量还不够，继续更新配方
                        if (listWorkOrders.Count > 0)
                        {
                            // Same gate as in OnPLCRunning: metering restarts only when a formula
                            // for the first order's line was loaded.
                            bool isFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (isFormula)
                            {
                                BatchStartMetering();
                            }
                        }
                    }
                }
                else
                {
                    // The batch is not finished: scales whose bucket is neither full nor being
                    // checked, but that hold a weighed section in Discharge, are told to discharge
                    // now; scales with an occupied bucket keep waiting.
                    foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        //中间桶有料或正在校磅，该磅等待
                        if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait || sms.meteringState == MeteringStateEnum.MiddleDischarge
                            || sms.meteringState == MeteringStateEnum.MiddleChecking).Count() > 0)
                        {
                            continue;
                        }

                        if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                        {
                            switch (scaleFormulaModel.FormulaType)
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
                                default:
                                    break;
                            }
                        }
                    }
                }


                // Only when the step has finished and the main scale is remote does the process
                // move on to its next step.
                if (disChargeComplete)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        //更新工艺状态和下一工艺
                        UpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 更新工单完成批量
        /// </summary>
        /// <param name="Batch">批次量</param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                //获取工单
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                // Only orders present in listWorkOrders can be updated; an unknown number returns
                // false and changes nothing.
                if (workOrderModel != null)
                {
                    // max is the largest of the requested batch and the main, rubber and process
                    // counters, so the finished count never drops below what any side has reached;
                    // Batch 4 with counters 5, 3 and 6 gives 6.
                    int max = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch);

                    //如何是主磅本地(平台:此条件无下段程序执行，等待叫料或远端下料；平台:此条件需继续往下执行)
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        // In local mode with the mixer not under control, the update applies only
                        // to the order running on the main or rubber scale; the production display
                        // receives max.
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            workOrderModel.FinishBatch = max;
                            workOrderModel.isComplete = isComplete;

                            //主磅工单
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = max;

                                SystemClass.RealTimeValue.currentProductionNotify.Batch = max;
                            }

                            //胶磅工单
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = max;
                            }

                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = max;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }

                            OnLed_ProBatchUpt();
                            return true;
                        }

                        // Local mode but the order is on neither scale: nothing is changed and
                        // false is returned.
                        return false;
                    }
                    else if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        // Otherwise the order must be the one the process runs. In this branch the
                        // production display receives the requested Batch, not max.
                        workOrderModel.FinishBatch = max;
                        workOrderModel.isComplete = isComplete;

                        //主磅工单
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = max;

                            //保存工单批次完成记录
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                        }

                        //胶磅工单
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = max;
                        }

                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            SystemClass.RealTimeValue.processNotify.FinishBatch = max;
                            SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                        }
                        OnLed_ProBatchUpt();
                        return true;
                    }
                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                return false;
            }

        }

        /// <summary>
        /// 更新工单完成批量
        /// </summary>
        /// <param name="Batch"></param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // Same rules as the three-argument overload, but CurrentBatch returns the applied max
            // (0 when nothing was updated), OnLed_ProBatchUpt is not called, and the process
            // branch leaves the production display untouched.
            CurrentBatch = 0;
            try
            {
                //获取工单
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    int max = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch);

                    //如何是主磅本地(平台:此条件无下段程序执行，等待叫料或远端下料；平台:此条件需继续往下执行)
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            workOrderModel.FinishBatch = max;
                            workOrderModel.isComplete = isComplete;

                            //主磅工单
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = max;

                                SystemClass.RealTimeValue.currentProductionNotify.Batch = max;
                            }

                            //胶磅工单
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = max;
                            }

                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = max;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }

                            CurrentBatch = max;
                            return true;
                        }

                        return false;
                    }
                    else if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        workOrderModel.FinishBatch = max;
                        workOrderModel.isComplete = isComplete;

                        //主磅工单
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = max;
                        }

                        //胶磅工单
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = max;
                        }

                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            SystemClass.RealTimeValue.processNotify.FinishBatch = max;
                            SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                        }

                        CurrentBatch = max;
                        return true;
                    }
                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                return false;
            }
        }
        /// <summary>
        /// 获取最大批次
        /// </summary>
        /// <param name="Batch_01"></param>
        /// <param name="Batch_02"></param>
        /// <param name="Batch_03"></param>
        /// <returns></returns>
        int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            // Returns the largest of four counters by successive comparison; (2, 5, 3, 4) gives 5
            // and (7, 1, 1, 1) gives 7.
            int max = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    max = Batch_02;
                }

                if (max < Batch_03)
                {
                    max = Batch_03;
                }

                if (max < Batch_04)
                {
                    max = Batch_04;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                throw;
            }

            return max;
        }

        #endregion

        #region 系统复位
        /// <summary>
        /// PC计量系统复位
        /// </summary>
        protected override void OnSystemReset()
        {
            // After the base reset, the rubber scale, rubber queue, per-scale real-time values,
            // production notifiers and both work orders are disposed or cleared; the fields still
            // refer to the same objects afterwards.
            base.OnSystemReset();
            try
            {
                //清空并释放内存
                rubberScale.Dispose();

                //清空胶料队列
                RubberFeedingQueue.Clear();

                //清除实时数据
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                SystemClass.RealTimeValue.currentRubberNotify.Dispose();
                //清除配方
                CurrentWorkOrder.Dispose();
                CurrentRubberWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        #endregion

        #region 远程叫料

        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
                // A call from the mixer is accepted here only in local scale mode with the mixer
                // not under control; ProcessCallHost covers the remote case.
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (strLineNo.Length > 0)
                    {
                        // FeedingSelectQueue holds at most one entry per line number, so repeated
                        // calls while one is pending are ignored.
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            int Step = 0;
                            // The call is queued only when a bucket release is already possible;
                            // otherwise it is dropped rather than kept for later, and the mixer
                            // must call again.
                            if (MiddleDischargeJudge(out Step))
                            {
                                FeedingSelectQueue.Add(new CallSelectModel()
                                {
                                    LineNo = strLineNo[0]
                                });
                                MiddleStartDischarge();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        protected override void OnCallB()
        {
            base.OnCallB();
        }

        /// <summary>
        /// 本地叫料
        /// </summary>
        protected override void OnCallLocal(object ActionEventArgs)
        {
            try
            {
                base.OnCallLocal(ActionEventArgs);
                // An argument whose string form is "1" clears both the feeding and the rubber
                // queues; any other value leaves them as they are.
                if (ActionEventArgs.ToString() == "1")
                {
                    FeedingSelectQueue.Clear();
                    RubberFeedingQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 远程叫料
        /// </summary>
        protected override void OnCallRemote(object ActionEventArgs)
        {
            try
            {
                base.OnCallRemote(ActionEventArgs);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// Returns true after moving to the next process step when MixerControlMode is set, and
        /// false otherwise or on an error.
        /// </summary>
        private bool CallRemote_ProcessContinueNext(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    UpdateProcessStateAndNextProcess();

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);

                return false;
            }
        }

        /// <summary>
        /// 设备叫料
        /// </summary>
        private void ProcessCallHost()
        {
            try
            {
                //只有主磅是远程叫料状态才执行叫料
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // Remote counterpart of OnCallA: it queues the first line number and tries a
                    // release without first calling MiddleDischargeJudge, since
                    // MiddleStartDischarge applies that test itself and the queued entry stays for
                    // the next attempt.
                    if (strLineNo.Length > 0)
                    {
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            FeedingSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[0]
                            });
                            MiddleStartDischarge();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 胶料叫料
        /// </summary>
        private void ProcessCallRubber()
        {
            try
            {
                //只有主磅是远程叫料状态才执行叫料
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // The rubber queue uses the Rubber enum name as its single key, so a second
                    // call before the bucket discharge completes is ignored.
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains(ScaleTypeEnum.Rubber.ToString()))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel()
                        {
                            LineNo = ScaleTypeEnum.Rubber.ToString()
                        });
                        RubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        ///  工单结束
        /// </summary>
        /// <param name="isHostOrRubber"></param>
        private void LocalWorkOrderEnd(bool isHostOrRubber)
        {
            try
            {
                // isHostOrRubber true means the main scales have just finished and the rubber side
                // is checked; false means the rubber side finished and the main scales are
                // checked. Ready is turned off only when both sides are done.
                if (isHostOrRubber)
                {
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                        // The rubber side also needs its section list empty, since
                        // rubberScale_MiddleDischargeComplete removes each section once its bucket
                        // discharge completes.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);

                            try
                            {
                                // OrderState is 3 when FinishBatch reaches the planned Batch or
                                // the order is flagged complete, otherwise 1; 8 finished out of 10
                                // without isComplete gives 1. Errors in this write are swallowed
                                // so ready is still turned off.
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    //更新工单状态
                                    OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                    {
                                        OrderState = ((CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch) ? 3 : ((CurrentWorkOrder.isComplete) ? 3 : 1)),
                                        WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                    });
                                }
                            }
                            catch (Exception)
                            {

                            }

                            OnSystemReadyOFF();
                        }
                    }
                }
                else
                {
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        bool isFinish = true;
                        foreach (var scaleFormulaModel in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            // The main side counts as finished only when every auto-discharge
                            // section is MiddleDischargeComplete.
                            if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                isFinish = false;
                                break;
                            }
                        }
                        if (isFinish)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local);

                            try
                            {
                                // In this branch the order state is computed from the rubber work
                                // order's counters, with the same 3-or-1 rule.
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    //更新工单状态
                                    OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                    {
                                        OrderState = ((CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch) ? 3 : ((CurrentRubberWorkOrder.isComplete) ? 3 : 1)),
                                        WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo
                                    });
                                }
                            }
                            catch (Exception)
                            {

                            }

                            OnSystemReadyOFF();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        #endregion

        #region 胶磅操作

        /// <summary>
        /// Each rubber override mirrors the value into the rubber scale before storing it in the
        /// base, so these setters require rubberScale from OnChildConstructors.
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

        protected override bool Rubber_AUTO
        {
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
                // The auto and manual flags are passed to the rubber scale as DeviceValue of
                // rubberAuto and rubberManual.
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
        /// <summary>
        /// The two laser flags go to the rubber notifier instead of the rubber scale.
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


        /// <summary>
        /// 执行胶磅排料
        /// </summary>
        private void RubberDischargeRun()
        {
            try
            {
                // Nothing happens without a queued rubber call.
                if (RubberFeedingQueue.Count > 0)
                {
                    // Only the first section in MiddleDischarge, the one sitting in the rubber
                    // bucket, is released.
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                            .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormulaModel.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                            arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormulaModel.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "process");

                            // Remote mode releases only when the process batch and step equal the
                            // section's CurrentBatch and Section; section batch 2 step 3 against
                            // process batch 2 step 3 discharges, step 2 does not.
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("主磅当前为远端叫料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionFormulaModel.CurrentBatch
                                    && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionFormulaModel.Section)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前的胶料批次、段数和工艺的批次、段数相同，可以执行排料");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                                    // The discharge start time is recorded before the command, and
                                    // the first-feeding timer check runs after it.
                                    OnMixerDischargingStartTime();
                                    rubberScale.MiddleDischargeRun();
                                    FirstFeedingStartJudge();
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前的胶料批次、段数和工艺的批次、段数不相同，不可以执行排料");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                                }
                            }
                            else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("主磅当前为本地端叫料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");

                                //本地叫料
                                rubberScale.MiddleDischargeRun();

                                // In local mode the notifier's isMiddleDischarge is set here and
                                // cleared in rubberScale_MiddleDischargeComplete; the remote path
                                // leaves it alone.
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                        // The queue entry stays when nothing is in the bucket, so
                        // rubberScale_DischargeComplete can release it once the next section
                        // arrives.
                        arrLog = new ArrayList();
                        arrLog.Add("胶料中间桶没有可排的胶料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 胶磅叫料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_CallComplete(string ScaleType)
        {
            try
            {
                // Local, non-controlled mode only: the rubber call is queued once and released at
                // once when a section is already in the bucket.
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                            .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains(ScaleTypeEnum.Rubber.ToString()))
                            {
                                RubberFeedingQueue.Add(new CallSelectModel()
                                {
                                    LineNo = ScaleTypeEnum.Rubber.ToString()
                                });
                                RubberDischargeRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// 胶磅计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            try
            {
                // Keeps the rubber scale busy: with sections waiting to download and none in
                // Discharge the next one starts; with none left the formula is reloaded while
                // CurrentRubberBatch is below FinishBatch and the same test is applied.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    //等待队列清空时下料
                    //采用分时下料
                    if ((CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0))
                    {
                        //等待排料
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    //重新取配方
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        //获取配方
                        if (listWorkOrders.Count > 0)
                        {
                            // The reload uses the first work order's number, the same order used
                            // in OnPLCRunning.
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if ((CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0))
                            {
                                //等待排料
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 胶磅人工操作完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            try
            {
                // A manual rubber operation replaces the automatic sequence: the rubber queue is
                // cleared and every section not in NotDo is removed.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // In remote mode this applies only while the current step is type 1, the type
                    // that ProcessRunComplete answers with a rubber call, and a call is pending;
                    // the process then moves to its next step.
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        if (RubberFeedingQueue.Count > 0)
                        {
                            //清空自动排料相关的信号
                            RubberFeedingQueue.Clear();
                            CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.NotDo);
                            UpdateProcessStateAndNextProcess();
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal && CurrentRubberWorkOrder != null && CurrentRubberWorkOrder.WorkOrderNo != "")
                {
                    //清空自动排料相关的信号
                    RubberFeedingQueue.Clear();

                    // In local mode the rubber side is then checked for the end of the work order
                    // with LocalWorkOrderEnd(false).
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.NotDo);

                    LocalWorkOrderEnd(false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        ///  胶磅计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            try
            {
                // Weighed rubber is discharged only while fewer sections are in the bucket than
                // RubberSNum allows and at least one is in Discharge; RubberSNum 2 with one
                // section in the bucket still allows a discharge.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                    {
                        rubberScale.DischargeRun();//胶磅排料讯号
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 胶磅排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            try
            {
                // First tries to release the bucket for a pending call, then restarts metering
                // with the same rules as rubberScale_AutoComplete.
                RubberDischargeRun();

                #region 继续下料
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if ((CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0))
                    {
                        //等待排料
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    //重新取配方
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        //获取配方
                        if (listWorkOrders.Count > 0)
                        {
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if ((CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0))
                            {
                                //等待排料
                                rubberScale.MeteringRun();
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// 胶磅中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            try
            {
                //执行下一管工艺，清空合理数据
                RubberFeedingQueue.Clear();
                // The queue and the isMiddleDischarge flag are reset before the finished section
                // is looked up, so a new call can be queued at once.
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;

                // The section still marked MiddleDischarge is the one just emptied; it is removed
                // from the list.
                SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas
                          .Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();


                if (sectionFormulaModel != null)
                {
                    //当前胶料已下料完成则清除
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionFormulaModel);

                    // In remote mode the discharge end time is recorded and the process moves to
                    // its next step; in local mode only a log line is written.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为远端叫料，执行下一工艺步序");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");

                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                    }

                    // After the removal, the rubber side ends the work order when its batches are
                    // done and no sections remain.
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch && CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        LocalWorkOrderEnd(false);
                }


                #region 比较排料量是否是达到设定排料量，并进行排料
                // Then any weighed section in Discharge is sent to the bucket if the RubberSNum
                // limit allows.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("存在下料段数为：{0}", CurrentRubberWorkOrder.listRubberSectionFormulas
                        .Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count()));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");

                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");

                        rubberScale.DischargeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，中间桶有料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Local, "0");
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// 胶磅称记录完成
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Rubber weighing records go to the same AddWeighingRecord store as the main scales'
            // records.
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// 胶磅称查询了工艺来的条码
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is used; with an empty list both calls receive null.
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }

        #endregion

        #region 密炼机控制

        /// <summary>
        /// 密炼机IDEL状态
        /// </summary>
        public override void PCMixerIDEL()
        {
            try
            {
                // Going to IDLE discards a pending cancel-to-end request.
                isMixerPasuse = false;

                //密炼机IDEL等待工艺执行
                MStateProcess = RunningState.Ready;

                // The process notifier takes the first order's data; CurrentBatch is one past
                // CurrentProcessBatch, so 4 finished process batches give batch 5.
                SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;

                // The step list is rebuilt with every step back at state 0.
                UpdateWorkProcessDetail();

                //密炼机启动寄存器
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = true;

                //报警监控
                if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal
                && !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh
                && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal
                && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal
                && !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal
                && !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh
                && !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                {
                    // With no mixer alarm, the process starts only when the motor runs, the top
                    // ram is up, the feeding door is open, the discharge door closed, the mixer
                    // under control and the main scale remote; otherwise each unmet condition sets
                    // its own alarm flag.
                    if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun
                        && SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough
                        && SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough
                        && SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough
                        && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                        && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        //删除可能的残料
                        DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                        // Any one of ReverseOrFallen, PinSwitch or DischargeDoorLockEnough lets
                        // the process start; the three branches set Measurement and call
                        // ProcessInit the same way.
                        if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                        {
                            //复归状态
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else if (SystemClass.RealTimeValue.mixerStateNotify.PinSwitch)
                        {
                            //检查锁闩是否锁好
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else if (SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                        {
                            //检查排料门锁闩是否锁好
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else
                        {
                            //不在位报警
                            SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                        }
                    }
                    else
                    {
                        //自动加载不成功
                        SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun;
                        // Each alarm is the negation of its condition, so conditions that are met
                        // clear their alarm in the same pass.
                        SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = !SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough;
                        SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = !SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                        SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough;
                        SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = !SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                        SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// 准备就绪
        /// </summary>
        public override void PCMixerReady()
        {
            // Clears the start-condition alarms, returns the process to IDLE and drops the mixer's
            // Ready and Measurement registers.
            try
            {
                //清除报警
                SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                MStateProcess = RunningState.IDLE;

                //密炼机关闭启动寄存器
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// 正在运行中
        /// </summary>
        public override void PCMixerRuning()
        {
            try
            {
                mc.Dispatcher.Invoke(new Action(() =>
                {
                    mc.ChartRun();
                    mc.Show();
                }));

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        #endregion

        #region 工艺控制按钮处理
        private MixerChart mc;

        /// <summary>
        /// 控制按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Any click discards a pending cancel-to-end request.
                isMixerPasuse = false;

                // The process button acts only while the scale side is RUNNING.
                if (runningState == RunningState.RUNNING)
                {
                    switch (runningStateProcess)
                    {
                        // IDLE: same preparation and start checks as PCMixerIDEL, except that
                        // MStateProcess becomes RUNNING when the process starts and the Ready and
                        // Measurement registers are not written.
                        case RunningState.IDLE:
                            //密炼机切换到自动模式
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;

                            UpdateWorkProcessDetail();

                            MStateProcess = RunningState.Ready;

                            //报警监控
                            if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh
                            && !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                            {
                                if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun
                                    && SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough
                                    && SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough
                                    && SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough
                                    && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                                    && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    //删除可能的残料
                                    DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                    if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                                    {
                                        //复归状态
                                        MStateProcess = RunningState.RUNNING;
                                        ProcessInit();
                                    }
                                    else if (SystemClass.RealTimeValue.mixerStateNotify.PinSwitch)
                                    {
                                        //检查锁闩是否锁好
                                        MStateProcess = RunningState.RUNNING;
                                        ProcessInit();
                                    }
                                    else if (SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                                    {
                                        //检查排料门锁闩是否锁好
                                        MStateProcess = RunningState.RUNNING;
                                        ProcessInit();
                                    }
                                    else
                                    {
                                        //不在位报警
                                        SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                                    }
                                }
                                else
                                {
                                    //自动加载不成功
                                    SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = !SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = !SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = !SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                                    SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                                }
                            }
                            break;
                        // Ready: alarms are cleared and the process returns to IDLE, without
                        // touching the mixer registers that PCMixerReady clears.
                        case RunningState.Ready:
                            //密炼机切换到手动模式

                            //清除报警
                            SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                            SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                            MStateProcess = RunningState.IDLE;
                            break;
                        case RunningState.RUNNING:
                            //开启运行图表
                            try
                            {
                                mc.Dispatcher.Invoke(new Action(() =>
                                {
                                    mc.ChartRun();
                                    mc.Show();
                                }));

                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                            }

                            break;
                        // Pause, MANUAL and Error clicks do nothing.
                        case RunningState.Pause:
                            break;
                        case RunningState.MANUAL:
                            break;
                        case RunningState.Error:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 初始化密炼机
        /// </summary>
        private void ProcessInit()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机初始化完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");
                // Only when a step at state 0 exists is it made current and sent to the mixer with
                // WriteProcess; the write completion then starts it.
                if (UpdateCurrentProcessStep())//检查是否第一工艺指示
                {
                    if (mixerStation != null)
                    {
                        mixerStation.WriteProcess();
                    }

                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }

        /// <summary>
        /// PC状态改变
        /// </summary>
        /// <param name="isConnection"></param>
        private void mixerStation_PLCStateComplete(bool isConnection)
        {
            try
            {
                // On reconnect, assigning MStateProcess to itself reruns the setter and restores
                // the button from the error look; on disconnect the button goes red and disabled
                // unless already in Error.
                if (isConnection)
                {
                    if (runningStateProcess == RunningState.Error)
                    {
                        MStateProcess = MStateProcess;
                    }
                }
                else
                {
                    if (runningStateProcess != RunningState.Error)
                    {
                        if (btnProcess != null)
                        {
                            // runningStateProcess is set inside the dispatcher call, so it changes
                            // only when the button exists.
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                                runningStateProcess = RunningState.Error;
                                btnEnableProcess = false;
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 执行工艺结束通知
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessEndComplete(string ScaleType)
        {
            // The end event closes the batch through MixerProcessEnd.
            MixerProcessEnd();
        }

        /// <summary>
        /// 执行工艺开始通讯结束
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessStartComplete(string ScaleType)
        {
            try
            {
                // Start completion asks for the step's actual values; their arrival runs
                // mixerStation_UpLoadReadValueComplete.
                mixerStation.GetUpLoadReadValue();//上传计量值开始
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 读取上传计量值结束,执行下一工艺
        /// </summary>
        private void ProcessRunComplete()
        {
            try
            {
                // Dispatch on step type: 1 calls the rubber scale, 2 and 3 call the main scales, 4
                // to 12 advance at once; unknown types, and execution modes other than Continue
                // and Skip, do nothing here.
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            // Continue calls for material and the step advances later when the
                            // bucket discharge finishes; Skip clears the queue and advances
                            // immediately.
                            ProcessCallRubber();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            RubberFeedingQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case 2:
                    case 3:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            ProcessCallHost();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            FeedingSelectQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        // MixerDischargingComplete stops the batch timer on type 10 before the
                        // step advances.
                        MixerDischargingComplete();
                        if ((SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue) ||
                            SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 启动写参写命令完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessWriteComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(SystemClass.RealTimeValue.processNotify.CurrentProcess.Type + "," + SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage + ":密炼机参数及命令写入完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                // Setting records are stored before the start command, so a step's start timestamp
                // precedes its results.
                OnMixerProcessStartParameter();
                if (mixerStation != null)
                {
                    mixerStation.ProcessStartRun();//启动工艺命令执行
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 工艺继续执行完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessContinueComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺继续执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 工艺取消执行完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessCancelComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺取消执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 工艺继续
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessContinue(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺继续");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                    // The execution mode is stored on the current step before continuing, so
                    // ProcessRunComplete later calls for material.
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                return false;
            }

        }

        /// <summary>
        /// 工艺取消
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessSkip(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                    // ProcessSkip makes ProcessRunComplete clear the queue and advance without
                    // feeding.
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                return false;
            }

        }

        /// <summary>
        /// 密炼机复归
        /// </summary>
        /// <param name="EventArgs"></param>
        private bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    // Sets isMixerPasuse so the handlers here continue the reset:
                    // mixerStation_MixerResetSignalComplete calls ProcessResetRun, and
                    // mixerStation_ProcessResetComplete then calls ProcessEndRun because the flag
                    // is set.
                    isMixerPasuse = true;
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机复归");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                    if (mixerStation != null)
                    {

                        // ProcessCancel matches neither Continue nor Skip in ProcessRunComplete,
                        // so no material is called and no step advances there.
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessCancel;
                        mixerStation.MixerResetSignalRun();//交握命令复归
                    }

                    return true;
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
                return false;
            }

        }

        private void mixerStation_ProcessPauseComplete(string ScaleType)
        {
            try
            {
                // Shown modelessly on its own dispatcher; the dialog's buttons call back into the
                // three handlers above.
                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Show();
                }));

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        public override void OnMixerReset()
        {
            try
            {
                // Full mixer reset: timers stop, the process notifier is cleared, start alarms
                // drop, the handshake reset is sent and the pause dialog closes.
                ProcessTimersModel.BatchtimerStop();
                SystemClass.RealTimeValue.processNotify.Dispose();
                SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                // isMixerPasuse is not set here, so unless an earlier cancel set it, the reset
                // chain stops at ProcessResetComplete without ending the batch.
                mixerStation.MixerResetSignalRun();

                MStateProcess = RunningState.IDLE;
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;

                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Close();
                }));


            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 密炼机工艺复归
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessResetComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机复归完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                // The flag is cleared before ProcessEndRun, so a later reset does not end the
                // batch again.
                if (isMixerPasuse)
                {
                    isMixerPasuse = false;
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessEndRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 密炼机复归交握讯号
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_MixerResetSignalComplete(String ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机交握讯号复归完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                // Handshake reset done: the process reset follows, and its completion arrives at
                // mixerStation_ProcessResetComplete.
                if (mixerStation != null)
                {
                    mixerStation.ProcessResetRun();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 更新当前工艺的完成状态
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            bool isOk = false;
            try
            {
                // Every step at state 10 becomes 20; the result is true whenever the list has
                // entries, even if no step was current.
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify workOrderProcessNotify = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails
                        .Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    if (workOrderProcessNotify != null)
                    {
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList()
                        .ForEach(pss => pss.ProcessState = 20);

                    }
                    isOk = true;
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
                else
                {
                    isOk = false;
                }
                // The display refresh runs in every case except an exception.
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                isOk = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
            return isOk;
        }

        /// <summary>
        /// 当前段数工艺是否执行完成
        /// </summary>
        /// <returns></returns>
        private bool CurrentProcessIsEnd()
        {
            bool isEnd = false;
            try
            {
                // True only when the list has entries and none is at state 0 or 10; an empty or
                // null list counts as not ended.
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails
                        .Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails
                        .Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                        {
                            isEnd = true;
                        }
                        else
                        {
                            isEnd = false;
                        }
                    }
                    else
                    {
                        isEnd = false;
                    }
                }
                else
                {
                    isEnd = false;
                }
            }
            catch (Exception ex)
            {
                isEnd = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
            return isEnd;
        }

        /// <summary>
        /// 更新下一个工艺
        /// </summary>
        /// <returns></returns>
        private bool UpdateCurrentProcessStep()
        {
            bool isOk = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify workOrderProcessNotify = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails
                        .Where(ps => ps.ProcessState == 0).FirstOrDefault();
                    // The first step still at 0 in list order becomes current (10) and is copied
                    // into CurrentProcess; with none left the method returns false.
                    if (workOrderProcessNotify != null)
                    {
                        workOrderProcessNotify.ProcessState = 10;

                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = workOrderProcessNotify.Condition;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = workOrderProcessNotify.ConfigCode;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime = workOrderProcessNotify.DownTime;
                        // Numeric fields go through ToString, Double.Parse and Decimal.Parse, all
                        // with the current culture, so 45.5 becomes 45.5m.
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = Decimal.Parse(Double.Parse(workOrderProcessNotify.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure = Decimal.Parse(Double.Parse(workOrderProcessNotify.Pressure.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = workOrderProcessNotify.processExecute;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = workOrderProcessNotify.ProcessMassage;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = workOrderProcessNotify.ProcessState;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = workOrderProcessNotify.SN;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed = Decimal.Parse(Double.Parse(workOrderProcessNotify.Speed.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Sort = workOrderProcessNotify.Sort;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = workOrderProcessNotify.StepNo;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = Decimal.Parse(Double.Parse(workOrderProcessNotify.Temperature.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime = workOrderProcessNotify.TippingBucketTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = workOrderProcessNotify.Type;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime = workOrderProcessNotify.UpTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = workOrderProcessNotify.WorkOrderNo;

                        // The timer check runs after CurrentProcess.Type is set, since it tests
                        // the new step's type.
                        MixerTotalTimersJudge();

                        // ProcessMixerChange is a virtual hook with an empty body here; it
                        // receives the step's work order, the process batch and the main order's
                        // BU_Code.
                        ProcessMixerChange(workOrderProcessNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch, CurrentWorkOrder.BU_Code);

                        isOk = true;
                        UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    }
                    else
                    {
                        isOk = false;
                    }
                }
                else
                {
                    isOk = false;
                }
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                isOk = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
            return isOk;
        }
        /// <summary>
        /// 投入MES
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        /// <param name="BU_Code"></param>
        protected virtual void ProcessMixerChange(string WorkOrderNo, int Batch, string BU_Code)
        {
        }
        /// <summary>
        /// 更新工艺状态及下一工艺
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            try
            {
                // Marks the current step done, may close the batch count, then either ends the
                // batch or sends the next step.
                UpdateCurrentProcessComplete();

                try
                {
                    // DisChargeComplete on the notifier decides whether the finished-batch update
                    // and the 3-or-1 work-order state are written; exceptions there are swallowed
                    // so the finally block still advances the process.
                    if (SystemClass.RealTimeValue.processNotify.DisChargeComplete())
                    {
                        UpdateWorkOrderBatch();

                        //工单批次已全做完修改工单状态
                        if (SystemClass.RealTimeValue.processNotify.CurrentBatch >= SystemClass.RealTimeValue.processNotify.FinishBatch)
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = ((SystemClass.RealTimeValue.processNotify.FinishBatch >= SystemClass.RealTimeValue.processNotify.Batch) ? 3 : ((SystemClass.RealTimeValue.processNotify.isComplete) ? 3 : 1)),
                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo
                            });
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    // With no step at 0 or 10 left, the batch ends through the ProcessMixerEnd
                    // hook and ProcessEndRun, whose completion calls MixerProcessEnd; otherwise
                    // the next step is written.
                    if (CurrentProcessIsEnd())
                    {
                        ProcessMixerEnd(CurrentWorkOrder.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessEndRun();

                        }
                    }
                    else
                    {
                        if (UpdateCurrentProcessStep())//检查是否下一工艺指示
                        {
                            if (mixerStation != null)
                            {
                                mixerStation.WriteProcess();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        /// <summary>
        /// 当前批次已完成
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        protected virtual void ProcessMixerEnd(string WorkOrderNo, int Batch)
        {
        }
        /// <summary>
        /// 密炼机当前所有工艺执行完成
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "process");

                #region 工艺完成批次加1
                // CurrentProcessBatch of the first order advances only when it is the order the
                // process runs; PCMixerIDEL and the IDLE click compute the next CurrentBatch from
                // it.
                if (!string.IsNullOrWhiteSpace(SystemClass.RealTimeValue.processNotify.WorkOrderNo))
                {
                    if (listWorkOrders.Count > 0 && listWorkOrders[0].WorkOrderNo == SystemClass.RealTimeValue.processNotify.WorkOrderNo)
                        listWorkOrders[0].CurrentProcessBatch++;
                }
                #endregion

                // With batches remaining, CurrentBatch goes up by one (3 of 5 becomes 4),
                // ClearProcess resets the current-step data, and UpdateCurrentProcessStep looks
                // for a step at state 0 to write.
                if (SystemClass.RealTimeValue.processNotify.CurrentBatch < SystemClass.RealTimeValue.processNotify.FinishBatch)
                {
                    SystemClass.RealTimeValue.processNotify.CurrentBatch++;

                    //清除当前工艺相关信息
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    //进行下一次投料单批次动作
                    if (UpdateCurrentProcessStep())//检查是否下一工艺指示
                    {
                        OnLed_ProBatchUpt();//更新laser

                        if (mixerStation != null)
                        {
                            mixerStation.WriteProcess();
                        }
                    }
                }
                else
                {
                    //清除工艺数据
                    SystemClass.RealTimeValue.processNotify.Dispose();

                    // Last batch: the notifier is disposed and the mixer registers dropped,
                    // returning the process to IDLE.
                    SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                    SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;

                    MStateProcess = RunningState.IDLE;
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 读取的上传参数完成
        /// </summary>
        /// <param name="processParameters"></param>
        private void mixerStation_UpLoadReadValueComplete(ProcessParameters processParameters)
        {
            try
            {
                // Actual values are stored and logged before ProcessRunComplete acts on the
                // finished step.
                OnMixerProcessCompleteParameter(processParameters);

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
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessWrite, "Parameters");
                ProcessRunComplete();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion

        #region 添加投料实时添加记录
        /// <summary>
        /// 添加投料实时添加记录
        /// </summary>
        private void AddProcessDataCollectionRealTime()
        {
            try
            {
                // Each call starts one task that samples process data every 10 seconds while
                // runningStateProcess is RUNNING; the loop has no exit condition.
                Task task = new Task(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                if (runningStateProcess == RunningState.RUNNING)
                                {
                                    AddProcessDataCollection();
                                }
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                            }


                            // The sleep follows each pass, so the first sample is taken as soon as
                            // the task starts if the process is RUNNING.
                            Thread.Sleep(10000);//等待10秒后获取PLC数值并添加到DB
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion


        #region 第一料下料启动时间
        /// <summary>
        /// 第一料下料启动时间
        /// </summary>
        private void FirstFeedingStartJudge()
        {
            try
            {
                // The batch timer starts once per batch, at the first release during a step whose
                // ConfigCode is IN1 or IN0; MixerDischargingComplete clears the flag on type 10.
                if (!SystemClass.RealTimeValue.processNotify.isFirstFeedingStart)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN1" || SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN0")
                    {
                        SystemClass.RealTimeValue.processNotify.isFirstFeedingStart = true;
                        ProcessTimersModel.BatchtimerStart();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion

        #region 密炼机落料判断投入一批物料
        /// <summary>
        /// 密练机落料
        /// </summary>
        private void MixerDischargingComplete()
        {
            try
            {
                // Type 10 steps end the batch timing and allow the next batch to start it again.
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 10)
                {
                    SystemClass.RealTimeValue.processNotify.isFirstFeedingStart = false;
                    ProcessTimersModel.BatchtimerStop();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        #endregion

        #region 密炼机加压批次时
        /// <summary>
        /// 加压批次时间
        /// </summary>
        private void MixerTotalTimersJudge()
        {
            try
            {
                // The mixing timer starts on the first step of type 4, 5 or 6 and stops when a
                // type 10 step becomes current.
                if (!SystemClass.RealTimeValue.processNotify.isFirstPressStart)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 4 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 5 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 6)
                    {
                        SystemClass.RealTimeValue.processNotify.isFirstPressStart = true;
                        ProcessTimersModel.MixedtimerStart();
                    }
                }

                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 10)
                {
                    SystemClass.RealTimeValue.processNotify.isFirstPressStart = false;
                    ProcessTimersModel.MixedtimerStop();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion

        #region 工艺请求参数写入数据库AWS
        /// <summary>
        /// 工艺开始请求参数存入数据库AWS
        /// </summary>
        protected void OnMixerProcessStartParameter()
        {
            try
            {
                // Builds one record per setting of the current step, all keyed by work order,
                // process batch, step type and SN; only the first is a start timestamp, the rest
                // carry AttributeID Setting.
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();

                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "工艺开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "TippingBucketTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "翻斗次数";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DownTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "下降时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "UpTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "上升时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                // Records are written on a background worker; AddProcessDataCollection then
                // samples at once.
                AddProcessTypeRecord(listProcessTypeRecordModels);

                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        /// <summary>
        /// 工艺参数完成，写入数据库完成参数
        /// </summary>
        /// <param name="processParameters"></param>
        protected void OnMixerProcessCompleteParameter(ProcessParameters processParameters)
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();

                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                // Keys come from the uploaded parameters, not from the notifier, so they describe
                // the step the mixer reported.
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                // Types 1 to 3, the feeding steps, are stamped Complete; every other type is
                // stamped End, both in the ProcessTime group.
                switch (processParameters.Type)
                {
                    case 1:
                    case 2:
                    case 3:
                        processTypeRecordModel.AttributeGroup = "ProcessTime";
                        processTypeRecordModel.AttributeID = "Complete";
                        processTypeRecordModel.AttributeName = "工艺完成时间";
                        break;
                    default:

                        processTypeRecordModel.AttributeGroup = "ProcessTime";
                        processTypeRecordModel.AttributeID = "End";
                        processTypeRecordModel.AttributeName = "工艺结束时间";
                        break;
                }
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeValue = processParameters.Time.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = processParameters.Speed.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = processParameters.Pressure.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = processParameters.Temperature.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = processParameters.Condition.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Current";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "电流";
                processTypeRecordModel.AttributeValue = processParameters.Current.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Power";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "功率";
                processTypeRecordModel.AttributeValue = processParameters.Power.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                AddProcessTypeRecord(listProcessTypeRecordModels);

                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        /// <summary>
        /// 密炼机工艺排料开始
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            try
            {
                // A single DischargingTime/Start record for the current step.
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();

                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "排料开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                AddProcessTypeRecord(listProcessTypeRecordModels);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        /// <summary>
        /// 密炼机工艺排料结束
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();

                // Writes the discharge end and a ProcessTime/End record for the same step, then
                // samples process data.
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "排料结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "工艺结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);

                AddProcessTypeRecord(listProcessTypeRecordModels);

                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }

        /// <summary>
        /// 添加工艺记录
        /// </summary>
        /// <param name="ListProcessTypeRecordModels"></param>
        protected void AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            try
            {
                // The write runs on a worker thread and captures the list reference, so callers
                // must not change the list afterwards; failures are logged.
                using (BackgroundWorker bkProcessTypeRecordWork = new BackgroundWorker())
                {
                    bkProcessTypeRecordWork.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_Process.AddProcessTypeRecord(ListProcessTypeRecordModels, false);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                        }
                    };
                    bkProcessTypeRecordWork.RunWorkerCompleted += (send, args) =>
                    {
                        bkProcessTypeRecordWork.Dispose();
                    };
                    bkProcessTypeRecordWork.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }

        }
        /// <summary>
        /// 删除工艺因停电残留的记录
        /// </summary>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            try
            {
                // Runs asynchronously, so the deletion may still be running when ProcessInit
                // writes the first step.
                using (BackgroundWorker bkDeleteRemainsWork = new BackgroundWorker())
                {
                    bkDeleteRemainsWork.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Permissions);
                        }
                    };
                    bkDeleteRemainsWork.RunWorkerCompleted += (send, args) =>
                    {
                        bkDeleteRemainsWork.Dispose();
                    };
                    bkDeleteRemainsWork.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exception);
            }
        }
        #endregion


        #region 工单状态改变

        protected override void OnUpdateWorkOrderState(AutoScale.Model.WorkOrderModel workOrderModel)
        {
            base.OnUpdateWorkOrderState(workOrderModel);
        }

        #endregion


        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                // Scanner input is forwarded to the rubber scale; errors are shown in a message
                // box instead of the log.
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
