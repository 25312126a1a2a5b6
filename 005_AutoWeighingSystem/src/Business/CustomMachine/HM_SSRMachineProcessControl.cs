/*
 * Runs a high mixer's step-by-step process on top of the SSRMachine weighing flow: a templated
 * button shows and drives the mixer state, and a HighMixerStation sends each step to the PLC and
 * reports back through completion events. A start from the button or from PCMixerIDEL loads the
 * first work order's steps into processNotify. UpdateCurrentProcessStep then marks the next
 * pending step current, and WriteProcess leads through ProcessWriteComplete and
 * ProcessStartComplete to UpdateProcessStateAndNextProcess, which closes the step and either
 * writes the next one or runs ProcessEndRun to close the batch. Every handler reads and writes the
 * shared RealTimeValue notifiers and the inherited work order lists, so the order in which station
 * events arrive decides the state. Step settings, actual values, discharge times and sampled
 * temperature and current are stored through b_Process. The low branches act only through empty
 * virtual hooks and through mixerLowStation, which this class never assigns.
 */
using AutoWeighingSystem.Business.CustomModel;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Declares the Button part the control template must supply. OnApplyTemplate looks it up by
    /// this name. If the template has no such part, btnHMProcess stays null, HighMStateProcess only
    /// stores the state, and no clicks reach btnHMProcess_Click.
    /// </summary>
    [System.Windows.TemplatePart(Name = "PART_HMButtonProcess", Type = typeof(System.Windows.Controls.Button))]
    public class HM_SSRMachineProcessControl : SSRMachine
    {
        /// <summary>
        /// Station that performs every high-mixer command: write step, start, reset signal, reset,
        /// end, continue, cancel and the discharge-ready flag. It is created in
        /// OnChildConstructors, and each command answers through one of the events wired there.
        /// </summary>
        protected AutoWeighingSystem.Business.Scales.HighMixerStation mixerStation;
        /// <summary>
        /// Station for the low mixer. This class never assigns it, and the low branches test it for
        /// null before sending reset, end, continue, cancel and write commands.
        /// </summary>
        protected AutoWeighingSystem.Business.Scales.HighMixerStation mixerLowStation;
        /// <summary>
        /// Pause dialog for the high process, created once in OnChildConstructors. Its Continue,
        /// Skip and Cancel events call the mixerPasuse_ handlers below. It is shown by
        /// mixerStation_ProcessPauseComplete and closed by OnMixerReset.
        /// </summary>
        protected AutoWeighingSystem.Business.WindowsForm.HighMixerPause mixerPasuse;
        /// <summary>
        /// Pause dialog for the low process. This class only shows it, from
        /// mixerStation_ProcessPauseComplete, when low mixer control is enabled and the low mixer
        /// is measuring.
        /// </summary>
        protected AutoWeighingSystem.Business.WindowsForm.HighMixerPause mixerLowPasuse;
        /// <summary>
        /// Chart windows for each mixer, both owned by the main window. highMixerChart is started
        /// and shown by PCMixerRuning and by a click while the process is RUNNING. lowMixerChart is
        /// created here but not shown anywhere in this class.
        /// </summary>
        protected AutoWeighingSystem.Business.WindowsForm.HighMixerChart highMixerChart;
        protected AutoWeighingSystem.Business.WindowsForm.HighMixerChart lowMixerChart;
        /// <summary>
        /// Passed as the last argument of WriteReadmeLog, so high-process and low-process entries
        /// are written under separate log names.
        /// </summary>
        protected string ProcessHighLogName = "HighMixerProcess";
        protected string ProcessLowLogName = "LowMixerProcess";
        /// <summary>
        /// Replaced in OnChildConstructors by a model that holds the high-mixer group names. The
        /// station is built from that replacement, so this initial instance is only visible before
        /// OnChildConstructors runs. LowMixerGroupParamModel is never filled in this class.
        /// </summary>
        protected AutoWeighingSystem.Business.CustomModel.HighLowMixerGroupParamModel HighMixerGroupParamModel = new AutoWeighingSystem.Business.CustomModel.HighLowMixerGroupParamModel();
        protected AutoWeighingSystem.Business.CustomModel.HighLowMixerGroupParamModel LowMixerGroupParamModel = new AutoWeighingSystem.Business.CustomModel.HighLowMixerGroupParamModel();
        /// <summary>
        /// Set by mixerPasuse_ProcessCancel before the reset signal is sent, so that
        /// ProcessResetComplete follows the reset with ProcessEndRun. It is cleared by
        /// ProcessEndComplete and at the start of every button click.
        /// </summary>
        protected bool isMixerPasuseCancel = false;
        /// <summary>
        /// Low-mixer counterpart of isMixerPasuseCancel. It is set by the low cancel, read by the
        /// low reset and end handlers, and cleared once the low end completes.
        /// </summary>
        protected bool isLowMixerPasuseCancel = false;
        /// <summary>
        /// Copy of the state last applied to the button. It is written only inside the
        /// HighMStateProcess dispatcher block and by isPLCStateChange. It starts as Error, which
        /// the click handler ignores. The click switches on this value, not on HighMStateProcess.
        /// </summary>
        public AutoWeighingSystem.Business.PropertyUI.RunningState runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Error;
        /// <summary>
        /// Low-mixer counterpart of runningHighStateProcess; nothing in this class changes it from
        /// Error.
        /// </summary>
        public AutoWeighingSystem.Business.PropertyUI.RunningState runningLowStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Error;
        /// <summary>
        /// Set when a high batch ends on a step of type 25 with low mixer control on. The low reset
        /// handler then chains ProcessEndRun. The low end handler then clears the flag and restarts
        /// the low process instead of handing back to the high discharge.
        /// </summary>
        protected bool isLowMixerProcessStart = false;

        #region DependencyProperty

        /// <summary>
        /// Registered as HMTitleNameProcess with the default text IDEL. HighMStateProcess sets it
        /// for each state, and OnApplyTemplate binds the button Content to it by that registered
        /// name.
        /// </summary>
        public static readonly System.Windows.DependencyProperty xTitleNameProcess = System.Windows.DependencyProperty.Register("HMTitleNameProcess", typeof(string), typeof(HM_SSRMachineProcessControl), new System.Windows.PropertyMetadata("IDEL", (p, args) =>
        {
            HM_SSRMachineProcessControl s = (HM_SSRMachineProcessControl)p;
            s.HMTitleNameProcess = (string)args.NewValue;
        }));

        public string HMTitleNameProcess
        {
            get { return (string)GetValue(xTitleNameProcess); }
            set { SetValue(xTitleNameProcess, value); }
        }

        /// <summary>
        /// Button background, bound in OnApplyTemplate. The default orange (230,146,4) is the same
        /// colour HighMStateProcess uses for IDLE and Pause. OnChildConstructors and a PLC
        /// disconnect switch it to red.
        /// </summary>
        public static readonly System.Windows.DependencyProperty xb_ColorProcess = System.Windows.DependencyProperty.Register("b_HMColorProcess", typeof(System.Windows.Media.Brush), typeof(HM_SSRMachineProcessControl), new System.Windows.PropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4)), (p, args) =>
        {
            HM_SSRMachineProcessControl s = (HM_SSRMachineProcessControl)p;
            s.b_HMColorProcess = (System.Windows.Media.Brush)args.NewValue;
        }));

        public System.Windows.Media.Brush b_HMColorProcess
        {
            get { return (System.Windows.Media.Brush)GetValue(xb_ColorProcess); }
            set { SetValue(xb_ColorProcess, value); }
        }

        /// <summary>
        /// Button foreground, white by default. HighMStateProcess switches it to black for RUNNING
        /// and Pause and back to white for the other states.
        /// </summary>
        public static readonly System.Windows.DependencyProperty xf_ColorProcess = System.Windows.DependencyProperty.Register("f_HMColorProcess", typeof(System.Windows.Media.Brush), typeof(HM_SSRMachineProcessControl), new System.Windows.PropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White), (p, args) =>
        {
            HM_SSRMachineProcessControl s = (HM_SSRMachineProcessControl)p;
            s.f_HMColorProcess = (System.Windows.Media.Brush)args.NewValue;
        }));

        public System.Windows.Media.Brush f_HMColorProcess
        {
            get { return (System.Windows.Media.Brush)GetValue(xf_ColorProcess); }
            set { SetValue(xf_ColorProcess, value); }
        }

        /// <summary>
        /// Bound to the button's IsEnabled. Every HighMStateProcess case sets it true; only
        /// OnChildConstructors and a PLC disconnect set it false. The button therefore stays
        /// disabled until the PLC connects and a state is reapplied.
        /// </summary>
        public static readonly System.Windows.DependencyProperty xbtnEnableProcess = System.Windows.DependencyProperty.Register("btnHMEnableProcess", typeof(bool), typeof(HM_SSRMachineProcessControl), new System.Windows.PropertyMetadata(true, (p, args) =>
        {
            HM_SSRMachineProcessControl s = (HM_SSRMachineProcessControl)p;
            s.btnHMEnableProcess = (bool)args.NewValue;
        }));

        public bool btnHMEnableProcess
        {
            get { return (bool)GetValue(xbtnEnableProcess); }
            set { SetValue(xbtnEnableProcess, value); }
        }

        /// <summary>
        /// Font size, 12 by default. OnRenderSizeChanged recomputes it from the control height on
        /// every resize.
        /// </summary>
        public static readonly System.Windows.DependencyProperty xbtnFontSizeProcess = System.Windows.DependencyProperty.Register("btnFontSizeProcess", typeof(double), typeof(HM_SSRMachineProcessControl), new System.Windows.PropertyMetadata(12.0, (p, args) =>
        {
            HM_SSRMachineProcessControl s = (HM_SSRMachineProcessControl)p;
            s.btnHMFontSizeProcess = (double)args.NewValue;
        }));

        public double btnHMFontSizeProcess
        {
            get { return (double)GetValue(xbtnFontSizeProcess); }
            set { SetValue(xbtnFontSizeProcess, value); }
        }

        /// <summary>
        /// Template part found in OnApplyTemplate. It is null until then, so every writer checks it
        /// before using its Dispatcher.
        /// </summary>
        private System.Windows.Controls.Button btnHMProcess = null;

        /// <summary>
        /// 本控計量的工藝流程狀態
        /// </summary>
        private AutoWeighingSystem.Business.PropertyUI.RunningState _HighMStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE;

        /// <summary>
        /// State of the high process as the rest of the class sees it. The setter first stores the
        /// value in _HighMStateProcess, so the value holds even without a button. It then pushes
        /// the title, resource text, colours and runningHighStateProcess to the UI. Assigning Error
        /// only stores the field, because the switch has no Error case.
        /// </summary>
        public AutoWeighingSystem.Business.PropertyUI.RunningState HighMStateProcess
        {
            get { return _HighMStateProcess; }
            set
            {
                _HighMStateProcess = value;
                // Without the template part nothing below runs. runningHighStateProcess then keeps
                // its previous value, and the click logic still sees the old state.
                if (btnHMProcess != null)
                {
                    // Invoke blocks the caller until the UI thread has run the update, so station
                    // event threads that change the state wait here. When called from the UI
                    // thread, it runs inline.
                    btnHMProcess.Dispatcher.Invoke((Action)(() =>
                    {
                        // Each case pairs a resource key for the button content with a title and a
                        // background and foreground brush, enables the button, and records the
                        // state in runningHighStateProcess. IDLE is orange with white text, Ready
                        // is navy (0,51,153) with white, RUNNING is green (102,204,0) with black,
                        // Pause is orange with black, and MANUAL is green with white.
                        switch (value)
                        {
                            case AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE:
                                {
                                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0510");

                                    HMTitleNameProcess = "IDLE";
                                    b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));
                                    f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                    btnHMEnableProcess = true;
                                    runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE;
                                }
                                break;

                            case AutoWeighingSystem.Business.PropertyUI.RunningState.Ready:
                                {
                                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0511");

                                    HMTitleNameProcess = "READY";
                                    b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 51, 153));
                                    f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                    btnHMEnableProcess = true;
                                    runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Ready;
                                }
                                break;

                            case AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING:
                                {
                                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0512");

                                    HMTitleNameProcess = "RUNNING";
                                    b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 204, 0));
                                    f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                                    btnHMEnableProcess = true;
                                    runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING;
                                }
                                break;

                            case AutoWeighingSystem.Business.PropertyUI.RunningState.Pause:
                                {
                                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0513");

                                    HMTitleNameProcess = "PAUSE";
                                    b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));
                                    f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                                    btnHMEnableProcess = true;
                                    runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Pause;
                                }
                                break;

                            case AutoWeighingSystem.Business.PropertyUI.RunningState.MANUAL:
                                {
                                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0515");

                                    HMTitleNameProcess = "MANUAL";
                                    b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 204, 0));
                                    f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                    btnHMEnableProcess = true;
                                    runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.MANUAL;
                                }
                                break;
                        }
                    }));
                }
            }
        }

        #endregion DependencyProperty

        /// <summary>
        /// Scales the font to the control: for a control 40 pixels high, the font becomes 40 / 2.5
        /// = 16.
        /// </summary>
        protected override void OnRenderSizeChanged(System.Windows.SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double dWidth = sizeInfo.NewSize.Width;
                double dHeight = sizeInfo.NewSize.Height;

                // A collapsed or not yet measured control reports zero size. Skipping it avoids a
                // font size of 0, which WPF does not accept for FontSize.
                if (dWidth <= 0 || dHeight <= 0) return;

                btnHMFontSizeProcess = dHeight / 2.5d;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Points DefaultStyleKey at this type, so WPF looks up the default style keyed by this
        /// control type rather than the one for the base class.
        /// </summary>
        static HM_SSRMachineProcessControl()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HM_SSRMachineProcessControl), new System.Windows.FrameworkPropertyMetadata(typeof(HM_SSRMachineProcessControl)));
        }

        /// <summary>
        /// Runs when the template is applied. It finds the button part, hooks its Click, and binds
        /// the content, background, foreground, enabled state and font size to this control's
        /// properties, with this control as the binding source. A template part of another type
        /// makes the cast throw; the error is logged and the button stays unbound.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                btnHMProcess = (System.Windows.Controls.Button)this.GetTemplateChild("PART_HMButtonProcess");

                if (btnHMProcess != null)
                {
                    // Each template application hooks the button it has just found.
                    // btnHMProcess_Click is virtual, so a derived control can override the click
                    // handling.
                    btnHMProcess.Click += btnHMProcess_Click;

                    System.Windows.Data.Binding bingingContent = new System.Windows.Data.Binding("HMTitleNameProcess") { Source = this };
                    System.Windows.Data.BindingOperations.SetBinding(btnHMProcess, System.Windows.Controls.ContentControl.ContentProperty, bingingContent);

                    System.Windows.Data.Binding bingingBackground = new System.Windows.Data.Binding("b_HMColorProcess") { Source = this };
                    System.Windows.Data.BindingOperations.SetBinding(btnHMProcess, System.Windows.Controls.Button.BackgroundProperty, bingingBackground);

                    System.Windows.Data.Binding bingingForeground = new System.Windows.Data.Binding("f_HMColorProcess") { Source = this };
                    System.Windows.Data.BindingOperations.SetBinding(btnHMProcess, System.Windows.Controls.Button.ForegroundProperty, bingingForeground);

                    System.Windows.Data.Binding bingingIsEnabled = new System.Windows.Data.Binding("btnHMEnableProcess") { Source = this };
                    System.Windows.Data.BindingOperations.SetBinding(btnHMProcess, System.Windows.Controls.Button.IsEnabledProperty, bingingIsEnabled);

                    System.Windows.Data.Binding bingingFontSize = new System.Windows.Data.Binding("btnFontSizeProcess") { Source = this };
                    System.Windows.Data.BindingOperations.SetBinding(btnHMProcess, System.Windows.Controls.Button.FontSizeProperty, bingingFontSize);

                    // Setting a resource reference on ContentProperty replaces the Content binding
                    // made above. From here on, the button text comes from resource keys (W0514
                    // here, then one key per state in HighMStateProcess), not from
                    // HMTitleNameProcess.
                    btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0514");
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 初始化子類
        /// </summary>
        /// <param name="deviceService"></param>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            // Builds the dialogs, charts and high-mixer station once the base machine exists, then
            // wires all station events and starts the sampling loop. It shows the control as
            // disabled and red until the PLC reports a connection. The window titles come from
            // FindResource, which throws when a key is missing, and nothing here catches that
            // exception.
            base.OnChildConstructors(deviceService);

            highMixerChart = new Business.WindowsForm.HighMixerChart(System.Windows.Application.Current.FindResource("W1031").ToString(), AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess);
            // With the main window as Owner, the chart stays in front of it and is minimized and
            // closed together with it.
            highMixerChart.Owner = System.Windows.Application.Current.MainWindow;

            lowMixerChart = new Business.WindowsForm.HighMixerChart(System.Windows.Application.Current.FindResource("W1032").ToString(), AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.LowProcess);
            lowMixerChart.Owner = System.Windows.Application.Current.MainWindow;

            //继续工艺
            mixerPasuse = new Business.WindowsForm.HighMixerPause(System.Windows.Application.Current.FindResource("W1026").ToString(), AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess);
            // The three handlers return bool and also serve the low process. Each handler casts
            // its argument to HighProcessTypeEnum to choose between the high and the low branch.
            mixerPasuse.ProcessContinue += mixerPasuse_ProcessContinue;
            mixerPasuse.ProcessSkip += mixerPasuse_ProcessSkip;
            mixerPasuse.ProcessCancel += mixerPasuse_ProcessCancel;
            mixerPasuse.Owner = System.Windows.Application.Current.MainWindow;

            // The station is constructed from this model, so each name here sets what the station
            // uses for the matching command. Changing a name changes only the high station.
            HighMixerGroupParamModel = new Business.CustomModel.HighLowMixerGroupParamModel()
            {
                HighProcessTypeEnum = AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess,
                MixerProcessParameterGroupName = "HMixerProcessParameter",
                UpLoadMixerParameterGroupName = "UpLoadHMixerParameter",
                UpLoadMixerProcessParameterGroupName = "UpLoadHighMixerProcessParameter",
                ProcessStartGroupName = "HProcessStart",
                MixerResetGroupName = "HMixerReset",
                MixerProcessEndGroupName = "HMixerProcessEnd",
                MixerProcessCancelGroupName = "HMixerProcessCancel",
                MixerProcessContinueGroupName = "HMixerProcessContinue",
                MixerResetSignalGroupName = "HMixerResetSignal",
                WaitDischargeItemName = "HWaitDischarge"
            };

            mixerStation = new Business.Scales.HighMixerStation(HighMixerGroupParamModel);
            // These completion events drive the process chain. WriteProcess ends in
            // ProcessWriteComplete, which starts the step. ProcessStartComplete reads the uploaded
            // values and advances. MixerResetSignalRun ends in MixerResetSignalComplete, which
            // runs ProcessResetRun. ProcessResetComplete may call ProcessEndRun, and
            // ProcessEndComplete closes the batch through MixerProcessEnd.
            mixerStation.ProcessWriteComplete += mixerStation_ProcessWriteComplete;
            mixerStation.ProcessStartComplete += mixerStation_ProcessStartComplete;
            mixerStation.ProcessResetComplete += mixerStation_ProcessResetComplete;
            mixerStation.ProcessEndComplete += mixerStation_ProcessEndComplete;
            mixerStation.ProcessCancelComplete += mixerStation_ProcessCancelComplete;
            mixerStation.ProcessContinueComplete += mixerStation_ProcessContinueComplete;
            mixerStation.ProcessPauseComplete += mixerStation_ProcessPauseComplete;
            mixerStation.MixerResetSignalComplete += mixerStation_MixerResetSignalComplete;
            mixerStation.UpLoadReadValueComplete += mixerStation_UpLoadReadValueComplete;
            mixerStation.DischargeReadyFlagOnComplete += mixerStation_DischargeReadyFlagOnComplete;
            mixerStation.DischargeReadyFlagOffComplete += mixerStation_DischargeReadyFlagOffComplete;

            // Starts a loop that never ends and samples the mixers every 10 seconds. Running
            // OnChildConstructors a second time would start a second loop.
            AddProcessDataCollectionRealTime();

            //系統初始化
            btnHMEnableProcess = false;
            // Red, disabled look for the state before the PLC connects. isPLCStateChange reapplies
            // HighMStateProcess on connection, which restores the look of the stored state and
            // enables the button.
            b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
            f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

            //PLC未連接時工藝流程無效
            runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Error;
        }

        /// <summary>
        /// Starts a run when the PLC reports running. With MixerControlMode set, it prepares the
        /// first work order's next batch and, if a rubber scale exists, its rubber metering. Only
        /// when either of them starts does it mark the machine RUNNING and start the mixer;
        /// otherwise it drops the ready signal. Without MixerControlMode, it refreshes the step
        /// list and leaves the run to the base class.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                // MixerControlMode selects which flow runs: when set, this class prepares the
                // metering and starts the mixer itself; when cleared, the base class runs.
                if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"PLCRuning 当前为工控端，执行工控计量流程" }, Log.LogType.FileAndUpload);
                    // With no work order queued there is nothing to meter, so only the ready
                    // signal is dropped.
                    if (listWorkOrders.Count > 0)
                    {
                        bool bResult = false;
                        // Loads the batch formula for the first order's line. BatchStartMetering
                        // runs only when that load succeeds.
                        bool bResultProcess = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                        if (bResultProcess)
                        {
                            bResult = true;
                            BatchStartMetering();
                        }
                        if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberScaleExist)
                        {
                            if (listWorkOrders.Count > 0)
                            {
                                // The rubber order is disposed and reloaded from the first order's
                                // number before its sections are examined below.
                                CurrentRubberWorkOrder.Dispose();
                                UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                            }
                            // Rubber metering starts only when some section is in DownloadFormula
                            // and none is in Discharge. Sections [DownloadFormula, Discharge] give
                            // no start; [DownloadFormula] alone starts it.
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.DownloadFormula).Count() > 0)
                            {
                                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.Discharge).Count() == 0)
                                {
                                    bResult = true;
                                    OnRubberMeteringRun();
                                }
                            }
                        }

                        // True when either the batch formula or the rubber metering started, so a
                        // run with only rubber still marks the order and starts the mixer.
                        if (bResult)
                        {
                            try
                            {
                                MState = AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING;
                                // Marks the first work order with state 2 before the step list and
                                // the mixer run are set up. The order number is read from
                                // listWorkOrders[0], which the Count check above guarantees.
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = 2, WorkOrderNo = (string)listWorkOrders[0].WorkOrderNo });
                                UpdateWorkProcessDetail();
                                OnMixerProcessRun();
                                Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                                Business.Common.SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                                Business.Common.SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                            }
                        }
                        else
                        {
                            // Neither metering started, so the machine goes back to IDLE and the
                            // ready signal is dropped.
                            MState = AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE;
                            OnSystemReadyOFF();
                        }
                    }
                    else
                    {
                        OnSystemReadyOFF();
                    }
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"PLCRuning 当前为本控端，执行本控计量流程" }, Log.LogType.FileAndUpload);
                    //更新上料顺序和状态
                    UpdateWorkProcessDetail();
                    // The step list is rebuilt before the base run, so it reflects the current
                    // first work order when the base class starts.
                    base.OnPLCRunning();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Reacts to the base class reporting that the mixer run has completed, depending on the
        /// current step type. Types 21, 22 and 23 are only logged, since their discharge is driven
        /// by the rubber and main scale flows. Types 24 and 25 advance through the base
        /// OnUpdateProcessStateAndNextProcess. Any other type does nothing.
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                switch (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 21:
                    case 22:
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"胶料工艺执行中，开始执行胶料排料动作" }, Log.LogType.FileAndUpload, "process");
                        break;

                    case 23:
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"主磅工艺执行中，开始执行主磅排料动作" }, Log.LogType.FileAndUpload, "process");
                        break;

                    case 24:
                    case 25:
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Loads the work orders for the given lines first, because GetWorkOrderProcess attaches
        /// the process steps to listWorkOrders[0].
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                GetWorkOrder(strLineNo);
                GetWorkOrderProcess();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 更新上料顺序和状态
        /// </summary>
        protected override void UpdateWorkProcessDetail()
        {
            // Rebuilds processNotify.listWorkOrderProcessDetails from the first work order's mixer
            // steps, leaving out low-mixer steps, so any progress stored in the old list is
            // discarded. It needs listWorkOrders to be non-empty: an empty list throws at the
            // index, which is logged, and the old list stays in place.
            try
            {
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    // Optional table of display texts. When it is absent, the steps get no
                    // ProcessMassage.
                    AutoScale.Model.XML.WordCodeGroupModel wordCodeGroupModel = Business.Common.SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                    Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new System.Collections.Generic.List<Business.PropertyUI.WorkOrderProcessNotify>();
                    foreach (Business.CustomModel.MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        // Low-mixer steps are left out of the high step list.
                        if (processModel.IsLowMixer) continue;
                        var notifyModel = new Business.PropertyUI.WorkOrderProcessNotify();
                        notifyModel.WorkOrderNo = processModel.WorkOrderNo;
                        notifyModel.SN = processModel.SN;
                        notifyModel.StepNo = processModel.StepNo;
                        notifyModel.ConfigCode = processModel.ConfigCode;
                        notifyModel.Type = processModel.Type;
                        notifyModel.MixingTime = processModel.MixingTime;
                        notifyModel.Temperature = processModel.Temperature;
                        notifyModel.HighLowSpeed = processModel.HighLowSpeed;
                        notifyModel.Condition = processModel.Condition;
                        // Every step starts as ProcessContinue. The value is copied into
                        // CurrentProcess when the step becomes current, and ProcessStartComplete
                        // uses it to decide whether a step of type 22 or 23 calls its scale.
                        notifyModel.processExecute = Business.PropertyUI.ProcessExecute.ProcessContinue;
                        // The type -1 marker that GetWorkOrderProcess appends gets state -1.
                        // UpdateCurrentProcessStep only picks steps in state 0, so the marker is
                        // listed but never run.
                        if (processModel.Type == -1) notifyModel.ProcessState = -1;
                        else notifyModel.ProcessState = 0;

                        if (wordCodeGroupModel != null)
                        {
                            // Splits WordCode on commas, then joins with "/" the texts whose
                            // ControlName is one of those codes and whose LanguageCode contains
                            // the current UI culture name, in the table's order. For example,
                            // codes "A,B" with matching texts X and Y give "X/Y".
                            notifyModel.ProcessMassage = string.Join("/", wordCodeGroupModel.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                        }

                        Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(notifyModel);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        protected override void OnBtnStartClick()
        {
            base.OnBtnStartClick();
        }

        /// <summary>
        /// 主磅呼叫
        /// </summary>
        private void ProcessCallHost()
        {
            // Called when a step of type 23 starts with ProcessContinue. With the main scale
            // remote, it queues the first line once and runs the discharge judgement. A repeated
            // call finds the line already queued and does nothing, and an empty strLineNo queues
            // nothing. With the main scale local, it only logs.
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"主磅远端，执行入主副液工艺" }, Log.LogType.FileAndUpload);
                    if (strLineNo.Length > 0)
                    {
                        if (!(FeedingSelectQueue.Select(ln => ln.LineNo)).Contains(strLineNo[0]))
                        {
                            FeedingSelectQueue.Add(new Business.CustomModel.CallSelectModel { LineNo = strLineNo[0] });
                            MeteringCompleteDischargeJudge();
                        }
                    }
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"主磅本端，无法执行入主副液工艺" }, Log.LogType.FileAndUpload);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 計量完成排料判斷
        /// </summary>
        protected override void MeteringCompleteDischargeJudge()
        {
            // Decides whether the main scale may discharge now, but only while the current process
            // step is type 23; at any other step it returns at once. When DischargeJudge allows
            // it, a queued call starts the discharge at the returned step. Without a queued call,
            // the discharge-ready signal is turned on if it is off.
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type != 23) return;
                int step = 0;
                if (DischargeJudge(out step))
                {
                    // The step from DischargeJudge is kept in AutoScaleStep even when no call is
                    // queued yet.
                    AutoScaleStep = step;
                    //開始排料
                    if (FeedingSelectQueue.Count > 0)
                    {
                        MainSacleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList { "没有排料讯号" }, Log.LogType.FileAndUpload);
                        // Without a queued call the discharge waits, and the ready signal is
                        // turned on only when it is not already on.
                        if (!Business.Common.SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        protected override void MainSacleDischarge(int Step)
        {
            // Records the discharge start time under the current high-process step before the base
            // discharge runs.
            OnMixerDischargingStartTime();
            base.MainSacleDischarge(Step);
        }

        protected override void OnCallA()
        {
            try
            {
                // Acts only under local control of both the mixer and the main scale. The line is
                // queued only when DischargeJudge allows a discharge, so a refused call leaves the
                // queue empty and the next call is judged again.
                if (!Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (strLineNo.Length > 0)
                    {
                        if (!(FeedingSelectQueue.Select(ln => ln.LineNo)).Contains(strLineNo[0]))
                        {
                            int step = 0;
                            if (DischargeJudge(out step))
                            {
                                AutoScaleStep = step;
                                FeedingSelectQueue.Add(new Business.CustomModel.CallSelectModel { LineNo = strLineNo[0] });
                                MainSacleDischarge(AutoScaleStep);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Handles the end of a local discharge. It checks that every auto-discharge scale formula
        /// has finished, sums the actual weights, records the batch, and then starts the next batch
        /// or ends the order. The discharge signals and the call queue are reset and the mixer
        /// process advances whether or not the batch was complete.
        /// </summary>
        protected void OnALLScaleDischargeComplete2()
        {
            try
            {
                OnMixerDischargingEndTime();
                Log.GetIns().WriteReadmeLog(new ArrayList { "本地排料完成" }, Log.LogType.FileAndUpload);
                decimal count = 0M;
                bool mark = true;
                // Only AutoDischarge formulas count. One unfinished section stops the loop with
                // mark false and leaves count partial; count is only used when mark stays true.
                foreach (ScaleFormulaModel sfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    int iLine = 0;
                    // FormulaType "1", "2" and "3" select Mtd.ScaleType entries 0, 1 and 2; any
                    // other value keeps iLine at 0.
                    switch (sfm.FormulaType)
                    {
                        case "1":
                            iLine = 0;
                            break;

                        case "2":
                            iLine = 1;
                            break;

                        case "3":
                            iLine = 2;
                            break;
                    }
                    // A formula whose index is past the end of ScaleType is skipped entirely,
                    // neither blocking completion nor adding weight. With two ScaleType entries,
                    // FormulaType "3" gives iLine 2, and a Count of 2 is not greater than 2.
                    if (global::Common.Mtd.ScaleType.Count() > iLine)
                    {
                        // A scale typed "L" with liquidMSection on counts as finished at
                        // MiddleDischargeComplete; every other scale must reach DischargeComplete.
                        if (global::Common.Mtd.ScaleType[iLine].ToString().ToUpper() == "L" && global::Common.Mtd.liquidMSection == true)
                        {
                            if ((from sms in sfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.MiddleDischargeComplete select sms).Count() > 0)
                            {
                                mark = false;
                                break;
                            }
                            foreach (SectionFormulaModel sfml in sfm.listSectionFormulas)
                            {
                                // Adds every detail's ActualValue: two sections with actuals 10 +
                                // 5 and 8 + 7 give a count of 30.
                                count += sfml.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                        }
                        else
                        {
                            if ((from sms in sfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.DischargeComplete select sms).Count() > 0)
                            {
                                mark = false;
                                break;
                            }
                            foreach (SectionFormulaModel sfml in sfm.listSectionFormulas)
                            {
                                count += sfml.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                        }
                    }
                }

                if (mark)
                {
                    if (Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                var workOrderCompletionModel = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                                workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                                workOrderCompletionModel.BatchWeight = count;
                                AddWorkOrderCompletion(workOrderCompletionModel);

                                // An exception from this call or from AddWorkOrderCompletion is
                                // logged to the database log and does not stop the batch logic
                                // below.
                                bool bResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                            }
                        }
                    }
                    // While FinishBatch is still above CurrentBatch, the next batch formula is
                    // loaded and metered. With FinishBatch 5, CurrentBatch 3 starts another batch
                    // and CurrentBatch 5 ends the order.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            bool bResultProcess = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (bResultProcess)
                            {
                                BatchStartMetering();
                            }
                        }
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList { "主磅计量结束" }, Log.LogType.FileAndUpload);
                        }
                        // Passing true marks the main scale as the side that has finished.
                        // LocalWorkOrderEnd then checks the rubber order before dropping the ready
                        // signal.
                        LocalWorkOrderEnd(true);
                    }
                }
                // Each signal is turned off only when it is on, so the OFF command is not sent for
                // a signal that is already off.
                if (Business.Common.SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeOFF();
                }
                if (Business.Common.SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    OnADischargeReadyOFF();
                }
                // The call queue is cleared so that the next type 23 call can queue its line
                // again.
                FeedingSelectQueue.Clear();

                // A remote main scale advances the mixer through this class's
                // UpdateProcessStateAndNextProcess; a local one uses the base class's step
                // advance.
                if (Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"主磅远端，执行入主副液工艺" }, Log.LogType.FileAndUpload);
                    UpdateProcessStateAndNextProcess(Business.PropertyUI.HighProcessTypeEnum.HighProcess);
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"主磅投料完成 当前为本控端，执行本控工艺下一步" }, Log.LogType.FileAndUpload);
                    base.OnUpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 胶磅呼叫
        /// </summary>
        private void ProcessCallRubber()
        {
            // Called when a step of type 22 starts with ProcessContinue. With the main scale
            // remote, it puts the sentinel "Rubber" into RubberFeedingQueue once and runs the
            // rubber discharge. OnRubberDischargeRun requires that queue entry, and its presence
            // makes repeated calls do nothing until the queue is cleared.
            try
            {
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (!(RubberFeedingQueue.Select(ln => ln.LineNo)).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new Business.CustomModel.CallSelectModel { LineNo = "Rubber" });
                        OnRubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Ends a manual rubber run. Under remote control, it acts only while the step is type 22
        /// and a rubber call is queued: it clears the queue, drops every section whose state is not
        /// the enum's 0 value, and advances the mixer. Under local control, it does the same
        /// cleanup and then runs the end-of-order check for the rubber side. With neither flag set,
        /// nothing happens.
        /// </summary>
        protected override void OnRubberManualComplete()
        {
            try
            {
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 22)
                    {
                        if (RubberFeedingQueue.Count > 0)
                        {
                            RubberFeedingQueue.Clear();
                            // RemoveAll keeps only sections whose state converts to 0 and drops
                            // every other section, whatever stage it had reached.
                            CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => (int)meterState.meteringState != 0);
                            UpdateProcessStateAndNextProcess(Business.PropertyUI.HighProcessTypeEnum.HighProcess);
                        }
                    }
                }
                else if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    RubberFeedingQueue.Clear();
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => (int)meterState.meteringState != 0);
                    LocalWorkOrderEnd(false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 胶料结束呼叫
        /// </summary>
        protected override void OnRubberCallComplete()
        {
            // At the end of a rubber call under local control, queues the "Rubber" sentinel once
            // and starts the discharge when some section is waiting in MiddleDischarge. Without
            // such a section, or with the sentinel already queued, nothing happens.
            try
            {
                if (!AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sfm = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();

                        if (sfm != null)
                        {
                            if (!(RubberFeedingQueue.Select(ln => ln.LineNo)).Contains("Rubber"))
                            {
                                RubberFeedingQueue.Add(new AutoWeighingSystem.Business.CustomModel.CallSelectModel { LineNo = "Rubber" });
                                OnRubberDischargeRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Discharges the first MiddleDischarge section, but only while a rubber call is queued.
        /// Under remote control it discharges only when the rubber section's batch and section
        /// equal the process's current batch and step number: rubber batch 3 section 2 against
        /// process batch 3 step 2 discharges, while step 1 refuses and leaves the queue as it is.
        /// Under local control it discharges at once and sets isMiddleDischarge.
        /// </summary>
        protected override void OnRubberDischargeRun()
        {
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sfm = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sfm != null)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"胶料当前批次:{sfm.CurrentBatch},工艺当前批次：{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch}", $"胶料当前段:{sfm.Section},工艺当前段：{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo}" }, Log.LogType.FileAndUpload, ProcessHighLogName);
                            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"胶磅当前为远端叫料" }, Log.LogType.FileAndUpload, "0");

                                if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch == sfm.CurrentBatch && Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sfm.Section)
                                {
                                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前的胶料批次、段数和工艺的批次、段数相同，可以执行排料" }, Log.LogType.FileAndUpload, "0");
                                    // The discharge start is stamped under the current
                                    // high-process step before the middle discharge runs.
                                    OnMixerDischargingStartTime();
                                    OnRubberMiddleDischargeRun();
                                }
                                else
                                {
                                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前的胶料批次、段数和工艺的批次、段数不相同，不可以执行排料" }, Log.LogType.FileAndUpload, "0");
                                }
                            }
                            else if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"胶磅当前为本地端叫料" }, Log.LogType.FileAndUpload, "0");
                                OnRubberMiddleDischargeRun();
                                // Only the local path sets isMiddleDischarge;
                                // OnRubberMiddleDischargeComplete clears it.
                                AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"胶料中间桶没有可排的胶料" }, Log.LogType.FileAndUpload, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        protected override void OnRubberMiddleDischargeRun()
        {
            base.OnRubberMiddleDischargeRun();
        }

        /// <summary>
        /// Runs after the middle bucket has emptied. It clears the call queue and the
        /// middle-discharge flag, removes the discharged section, advances the mixer when the main
        /// scale is remote, and runs the rubber end check. If sections are still waiting in
        /// Discharge and fewer than RubberSNum sections sit in MiddleDischarge, the rubber scale
        /// then discharges into the middle bucket; otherwise it waits.
        /// </summary>
        protected override void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                RubberFeedingQueue.Clear();
                AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel sfm = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (sfm != null)
                {
                    // Removing the section is what marks it done; later lookups for
                    // MiddleDischarge no longer find it.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sfm);
                    if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"中间桶排料完成，主磅当前为远端叫料，执行下一工艺步序" }, Log.LogType.FileAndUpload, "0");
                        // The discharge end time is stamped before the step advances, so it is
                        // filed under the step that did the discharge.
                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess(Business.PropertyUI.HighProcessTypeEnum.HighProcess);
                        LocalWorkOrderEnd(false);
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"中间桶排料完成，主磅当前为本地端叫料" }, Log.LogType.FileAndUpload, "0");
                        LocalWorkOrderEnd(false);
                    }
                }

                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.Discharge).Count() > 0)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"存在下料段数为：{CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.MiddleDischarge).Count()}" }, Log.LogType.FileAndUpload, "0");
                    // With RubberSNum 1, the bucket that has just emptied leaves 0 MiddleDischarge
                    // sections, and 0 < 1, so the scale discharges. Any section still in
                    // MiddleDischarge makes it wait.
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.MiddleDischarge).Count() < AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberSNum)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"中间桶排料完成，计量磅需要排料，执行排料动作" }, Log.LogType.FileAndUpload, "0");
                        OnRubberScaleDischargeRun();
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"中间桶排料完成，计量磅需要排料，中间桶有料" }, Log.LogType.FileAndUpload, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        protected override void OnRubberScaleDischargeRun()
        {
            base.OnRubberScaleDischargeRun();
        }

        /// <summary>
        /// Drops the system-ready signal when both sides of the order have finished. The flag names
        /// the side that has just finished. True checks the rubber order: its finish batch is
        /// reached and no sections are left. False checks the main order: its finish batch is
        /// reached and every auto-discharge section is at DischargeComplete. If the side checked
        /// has not finished, nothing changes.
        /// </summary>
        private void LocalWorkOrderEnd(bool isHostOrRubber)
        {
            try
            {
                if (isHostOrRubber == true)
                {
                    // Empty branch: while the rubber order's FinishBatch is above its current
                    // batch, there is nothing to end.
                    if (CurrentRubberWorkOrder.FinishBatch > CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                    }
                    else
                    {
                        // The rubber side counts as finished only when no rubber section is left
                        // in the list.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList { "主磅计量和胶磅计量同时结束，PC Ready OFF" }, Log.LogType.FileAndUpload);

                            try
                            {
                                // The order state is 3 when FinishBatch is at least Batch or the
                                // order was marked complete, otherwise 1. For example, FinishBatch
                                // 5 of Batch 8 without isComplete gives 1.
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)(CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete ? 3 : 1), WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo });
                            }
                            catch (Exception ex)
                            {
                            }

                            // Runs even when the state update above throws, because that exception
                            // is caught and ignored.
                            OnSystemReadyOFF();
                        }
                    }
                }
                else
                {
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                    }
                    else
                    {
                        bool mark = true;
                        // Uses the same completion rule that OnALLScaleDischargeComplete2 applies
                        // to non-liquid scales: any section not at DischargeComplete keeps the
                        // order open.
                        foreach (ScaleFormulaModel sfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            if ((from sms in sfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.DischargeComplete select sms).Count() > 0)
                            {
                                mark = false;
                                break;
                            }
                        }
                        if (mark)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList { "主磅计量和胶磅计量同时结束，PC Ready OFF" }, Log.LogType.FileAndUpload);

                            try
                            {
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)(CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch ? 3 : CurrentRubberWorkOrder.isComplete ? 3 : 1), WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            }
                            catch (Exception ex)
                            {
                            }

                            OnSystemReadyOFF();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Holds the two end checks of LocalWorkOrderEnd, with the batch tests written directly as
        /// &lt;= comparisons instead of empty branches.
        /// </summary>
        private void LocalWorkOrderEnd2(bool isHostOrRubber)
        {
            try
            {
                if (isHostOrRubber)
                {
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList { "主磅计量和胶磅计量同时结束，PC Ready OFF" }, Log.LogType.FileAndUpload);

                            try
                            {
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)(CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete ? 3 : 1), WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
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
                        bool mark = true;
                        foreach (ScaleFormulaModel sfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            if ((from sms in sfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.DischargeComplete select sms).Count() > 0)
                            {
                                mark = false;
                                break;
                            }
                        }
                        if (mark)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList { "主磅计量和胶磅计量同时结束，PC Ready OFF" }, Log.LogType.FileAndUpload);

                            try
                            {
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)(CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch ? 3 : CurrentRubberWorkOrder.isComplete ? 3 : 1), WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo });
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 根据批次数修改内存记录，如果结束数大于工单批次，则等于批次数
        /// </summary>
        /// <param name="isComplete">是否是急停结束</param>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // Sets the finish batch of a work order held in memory and returns whether it was
            // applied. The new value is never below a batch already in progress, and the control
            // mode decides which orders may be changed.
            try
            {
                var model = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (model != null)
                {
                    // Takes the largest of the requested batch and the three batches in progress.
                    // Batch 2 with main 4, rubber 3 and process 5 gives 5, so the order ends after
                    // batch 5 rather than cutting off a running batch.
                    int iBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    // Under local control only the current main or rubber order may be changed;
                    // otherwise only the order the mixer process is running.
                    if (!Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            model.FinishBatch = iBatch;
                            model.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = iBatch;
                                Business.Common.SystemClass.RealTimeValue.currentProductionNotify.Batch = iBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = iBatch;
                            }
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                Business.Common.SystemClass.RealTimeValue.processNotify.FinishBatch = iBatch;
                                Business.Common.SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        if (Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            model.FinishBatch = iBatch;
                            model.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = iBatch;
                                Business.Common.SystemClass.RealTimeValue.currentProductionNotify.Batch = iBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = iBatch;
                            }
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                // This branch also sets processNotify.Batch to the new finish
                                // batch, which the local branch above leaves unchanged.
                                Business.Common.SystemClass.RealTimeValue.processNotify.Batch = iBatch;
                                Business.Common.SystemClass.RealTimeValue.processNotify.FinishBatch = iBatch;
                                Business.Common.SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }
                            return true;
                        }
                        else
                            return false;
                    }
                }
                else return false;
            }
            catch (Exception ex)
            {
                // Any exception while applying the change returns false.
                return false;
            }
        }

        /// <summary>
        /// Returns the largest of four batch numbers by comparing each one in turn against the
        /// running maximum. For (2, 4, 3, 5) it keeps 2, takes 4, keeps 4, then takes 5.
        /// </summary>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            int nResult = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    nResult = Batch_02;
                }
                if (nResult < Batch_03)
                {
                    nResult = Batch_03;
                }
                if (nResult < Batch_04)
                {
                    nResult = Batch_04;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
                // Anything caught is logged and rethrown to the caller.
                throw;
            }
            return nResult;
        }

        /// <summary>
        /// After the base reset, re-opens the PCMixerIDEL gate and resets the mixer process.
        /// </summary>
        protected override void OnSystemReset()
        {
            base.OnSystemReset();

            Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.rEnable = true;
            OnMixerReset();
        }

        /// <summary>
        /// 工艺复归
        /// </summary>
        public override void OnMixerReset()
        {
            // Returns the high process to idle. It re-opens the PCMixerIDEL gate, disposes
            // processNotify, clears the five start-condition indicators that IsHighProcessStart
            // sets, sends the reset signal and closes the pause dialog. The reset signal leads to
            // ProcessResetRun. When isMixerPasuseCancel is false, ProcessResetComplete then only
            // logs.
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺复归开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.rEnable = true;
                Business.Common.SystemClass.RealTimeValue.processNotify.Dispose();

                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;
                // The reset signal is sent only when the station exists; without it, only the
                // in-memory state is reset.
                if (mixerStation != null)
                {
                    mixerStation.MixerResetSignalRun();
                }

                // Setting IDLE restores the orange IDLE button and lets the next click prepare a
                // new run.
                HighMStateProcess = Business.PropertyUI.RunningState.IDLE;

                // Close only hides the window: HighMixerPause.OnClosing cancels it, so the pause
                // window, created once in OnChildConstructors, can be shown again.
                mixerPasuse.Dispatcher.Invoke((Action)(() =>
                {
                    mixerPasuse.Close();
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 工控进入一个批次IDLE
        /// </summary>
        public override void PCMixerIDEL()
        {
            // Starts a high batch when the machine reports IDLE. rEnable works as a gate: it is
            // cleared while the start runs and set again afterwards, so a call arriving while it
            // is false does nothing. Ready is set on every gated call, but the run starts only
            // when IsHighProcessStart passes. It uses the WorkOrderNo and CurrentBatch already
            // held in processNotify.
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.rEnable)
                {
                    Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.rEnable = false;
                    Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Ready = true;
                    if (IsHighProcessStart())
                    {
                        GetWorkOrderProcess();
                        UpdateWorkProcessDetail();
                        // Old records for this order and batch are deleted in the background
                        // before the first step is written.
                        DeletePossibleProcessRemains(Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch);
                        // Measurement true is what lets ProcessPauseComplete show the pause dialog
                        // and lets HighMixerDischargeRun write a held discharge step.
                        Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Measurement = true;
                        HighMStateProcess = Business.PropertyUI.RunningState.RUNNING;
                        ProcessRunStart();
                    }
                    Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.rEnable = true;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 判断启动工艺条件是否满足
        /// </summary>
        /// <returns></returns>
        protected bool IsHighProcessStart()
        {
            // Checks two levels of start conditions and returns true only when both hold. With any
            // alarm active it returns false and leaves the indicators alone. With no alarm but a
            // missing condition, it sets each indicator to the negation of its condition, so only
            // the missing ones turn on. For example, with the motor running, the doors ready and
            // control mode on but MainRemote false, only HostCallLocal is set. An exception
            // returns false.
            bool Result = false;
            try
            {
                if (
                    !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorAbnormal
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HDischargeDoorAbnormal
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMotorAbnormal
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCurrentTooHigh
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerTemperatureTooHigh
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal
                    && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal
                 )
                {
                    // Second level: the motor is running, the feeding door is open enough, the
                    // discharge door is closed, MixerControlMode is on, and the main scale is
                    // remote.
                    if (
                       Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun
                       && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough
                       && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough
                       && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                       && Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote
                     )
                    {
                        Result = true;
                    }
                    else
                    {
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun;
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough;
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough;
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
            return Result;
        }

        /// <summary>
        /// 工控進入一個Ready
        /// </summary>
        public override void PCMixerReady()
        {
            // Handles the mixer entering Ready. It clears the five indicators, drops Ready and
            // Measurement, and shows IDLE. With Measurement false, a later pause no longer opens
            // the pause dialog.
            try
            {
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = false;
                Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;
                Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Ready = false;
                Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Measurement = false;
                HighMStateProcess = Business.PropertyUI.RunningState.IDLE;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        public override void PCMixerRuning()
        {
            // Invoke runs ChartRun and Show on the chart's UI thread and blocks until they finish.
            try
            {
                highMixerChart.Dispatcher.Invoke((Action)(() =>
                {
                    highMixerChart.ChartRun();
                    highMixerChart.Show();
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Handles a button click, acting only while the machine's runningState is RUNNING, and
        /// switches on the last state applied to the button. IDLE prepares processNotify from the
        /// first order, shows Ready, and starts the run when the IsHighProcessStart conditions
        /// hold. Ready returns to IDLE and clears the indicators. RUNNING opens the chart. Pause,
        /// MANUAL and Error do nothing. An empty work order list throws at the index, and the error
        /// is logged.
        /// </summary>
        protected virtual void btnHMProcess_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // A click always clears a pending pause cancel, so an earlier cancel no longer
                // chains ProcessEndRun after a reset.
                isMixerPasuseCancel = false;

                if (runningState == AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING)
                {
                    switch (runningHighStateProcess)
                    {
                        case AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE:
                            Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            // The next batch follows the ones the process has already finished:
                            // with CurrentProcessBatch 2, batch 3 starts. MixerProcessEnd raises
                            // CurrentProcessBatch after each batch.
                            Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            Business.Common.SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            Business.Common.SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            Business.Common.SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            Business.Common.SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;

                            // Ready is shown first. If the checks below fail, the button stays in
                            // Ready, and the next click returns it to IDLE.
                            HighMStateProcess = Business.PropertyUI.RunningState.Ready;
                            // Same two-level check as IsHighProcessStart, written inline; while an
                            // alarm is active, no indicator is set.
                            if (
                                !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorAbnormal
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HDischargeDoorAbnormal
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMotorAbnormal
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCurrentTooHigh
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerTemperatureTooHigh
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal
                                && !Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal
                             )
                            {
                                if (
                                    Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun
                                    && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough
                                    && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough
                                    && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                                    && Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote
                                 )
                                {
                                    //更新工单对应的工艺流程
                                    GetWorkOrderProcess();
                                    //更新工艺流程详细
                                    UpdateWorkProcessDetail();
                                    //提前删除相应的工单残留记录
                                    DeletePossibleProcessRemains(Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch);


                                    HighMStateProcess = Business.PropertyUI.RunningState.RUNNING;
                                    ProcessRunStart();
                                }
                                else
                                {
                                    // Turns on only the indicators for the conditions that are
                                    // missing.
                                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun;
                                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough;
                                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough;
                                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = !Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                                    Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !Business.Common.SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                                }
                            }
                            break;

                        case AutoWeighingSystem.Business.PropertyUI.RunningState.Ready:
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = false;
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = false;
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = false;
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = false;
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                            HighMStateProcess = Business.PropertyUI.RunningState.IDLE;
                            break;

                        // While the process is running, a click only brings up the chart.
                        case AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING:
                            try
                            {
                                highMixerChart.Dispatcher.Invoke((Action)(() =>
                                {
                                    highMixerChart.ChartRun();
                                    highMixerChart.Show();
                                }));
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
                            }
                            break;

                        case AutoWeighingSystem.Business.PropertyUI.RunningState.Pause:
                            break;

                        case AutoWeighingSystem.Business.PropertyUI.RunningState.MANUAL:
                            break;

                        case AutoWeighingSystem.Business.PropertyUI.RunningState.Error:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 通過PC進入高混機重新啟動
        /// </summary>
        protected void ProcessRunStart()
        {
            // Logs the start, makes the first pending step current and writes it to the station.
            // When no step is pending, or the station is missing, nothing is written.
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混工艺开始启动" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                if (UpdateCurrentProcessStep())
                {
                    if (mixerStation != null)
                    {
                        mixerStation.WriteProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// PLC狀態改變
        /// </summary>
        /// <param name="isConnection"></param>
        protected override void isPLCStateChange(bool isConnection)
        {
            // Mirrors the PLC link in HMixerParametersNotify.PLCError before the base class
            // handles the change. On connect, if the button shows the Error look,
            // HighMStateProcess is assigned its own value to rerun the setter and restore the look
            // of the stored state. On disconnect, the button turns red and disabled with resource
            // W0514, and runningHighStateProcess becomes Error, while _HighMStateProcess keeps the
            // state to restore.
            try
            {
                Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.PLCError = !isConnection;
                base.isPLCStateChange(isConnection);
                if (isConnection)
                {
                    if (runningHighStateProcess == AutoWeighingSystem.Business.PropertyUI.RunningState.Error)
                    {
                        HighMStateProcess = HighMStateProcess;
                    }
                }
                else
                {
                    // Checked so that the disconnect look is applied once per disconnect rather
                    // than on every report.
                    if (runningHighStateProcess != AutoWeighingSystem.Business.PropertyUI.RunningState.Error)
                    {
                        if (btnHMProcess != null)
                        {
                            btnHMProcess.Dispatcher.Invoke((Action)(() =>
                            {
                                btnHMProcess.SetResourceReference(System.Windows.Controls.ContentControl.ContentProperty, "W0514");

                                runningHighStateProcess = AutoWeighingSystem.Business.PropertyUI.RunningState.Error;
                                btnHMEnableProcess = false;
                                b_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                                f_HMColorProcess = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 高混機參數寫完成方法
        /// </summary>
        protected void mixerStation_ProcessWriteComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Continues after the station has written a step. For the high process, it stores the
            // step's start settings and starts the step; at a type 25 step with the
            // discharge-ready flag on, it turns the flag off first. For the low process, it stores
            // the low settings and starts the low station.
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type},{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage}:高混机参数及命令写入完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);

                    OnHighMixerProcessStartSaveParameter();

                    if (mixerStation != null)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 25 && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HighDischargeReady)
                        {
                            //高混排料之前判断备档信号是否为ON状态，在ON状态下高混机无法进行排料，把信号改为OFF
                            mixerStation.DischargeReadyFlagOff();
                        }
                        // Starting the step leads to ProcessStartComplete.
                        mixerStation.ProcessStartRun();
                    }
                }
                else if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.LowProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"{Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type},{Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage}:高混机参数及命令写入完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);

                    OnLowMixerProcessStartSaveParameter();

                    if (mixerLowStation != null)
                    {
                        mixerLowStation.ProcessStartRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 高混机開始啟動完成方法
        /// </summary>
        protected void mixerStation_ProcessStartComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Continues after the station has started a step. It first requests the uploaded
            // values, which arrive in UpLoadReadValueComplete, then acts by step type. Type 22
            // calls the rubber scale and type 23 the main scale under ProcessContinue; under
            // ProcessSkip the matching queue is cleared and the process advances. Types 21, 24 and
            // 25 advance here only when Waiting or ProcessSkip. Under ProcessContinue, the value
            // every step starts with, they wait for another trigger. Other types do nothing here.
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    mixerStation.GetUpLoadReadValue();
                    switch (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                    {
                        case 22:
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessContinue)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺2入胶小料 启动完成，ProcessContinue，胶磅通过工艺叫料" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                ProcessCallRubber();
                            }
                            else if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessSkip)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺2入胶小料 启动完成，ProcessSkip，判断下一工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                RubberFeedingQueue.Clear();
                                UpdateProcessStateAndNextProcess(HighProcessTypeEnum);
                            }
                            break;

                        case 23:
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessContinue)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺入主副液 启动完成，ProcessContinue，主磅通过工艺叫料" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                ProcessCallHost();
                            }
                            else if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessSkip)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺入主副液 启动完成，ProcessSkip，判断下一工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                FeedingSelectQueue.Clear();
                                UpdateProcessStateAndNextProcess(HighProcessTypeEnum);
                            }
                            break;

                        case 21:
                        case 24:
                        case 25:
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.Waiting || Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessSkip)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type.ToString()} 启动完成，判断下一工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                UpdateProcessStateAndNextProcess(HighProcessTypeEnum);
                            }
                            break;
                    }
                }
                else
                {
                    // Low branch: types 26 and 27 advance the low process under the same
                    // Waiting-or-skip rule; other low types wait.
                    mixerLowStation.GetUpLoadReadValue();
                    switch (Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type)
                    {
                        case 26:
                        case 27:
                            if (Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.Waiting || Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute == Business.PropertyUI.ProcessExecute.ProcessSkip)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺{Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type.ToString()} 启动完成，判断下一工艺" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                                UpdateProcessStateAndNextProcess(HighProcessTypeEnum);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Runs after the station reset. For a cancelled process, the end routine follows, so the
        /// batch is closed through ProcessEndComplete; otherwise the reset only logs. For the low
        /// process, a restart after a high discharge also runs the end routine, and a plain reset
        /// drops the low Ready and Measurement flags.
        /// </summary>
        protected void mixerStation_ProcessResetComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    if (isMixerPasuseCancel)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺暂停取消，复归执行完成，工艺结束初始化执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessEndRun();
                        }
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺复归执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                    }
                }
                else
                {
                    if (isLowMixerPasuseCancel)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺暂停取消，复归执行完成，工艺结束初始化执行开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessEndRun();
                        }
                    }
                    else if (isLowMixerProcessStart)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混新批次排料，低混复归执行完成，工艺结束初始化执行开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessEndRun();
                        }
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺复归执行完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Ready = false;
                        Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Measurement = false;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Runs after the end routine. For the high process, a cancel only clears its flag, while a
        /// normal end at a type 25 step with low mixer control hands the batch to the low mixer;
        /// either way, MixerProcessEnd then closes the batch. For the low process, a cancel or a
        /// plain end disposes the low process and lets a held high discharge proceed. A restart
        /// after a high discharge starts the low process anew or for a new batch.
        /// </summary>
        protected void mixerStation_ProcessEndComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    if (isMixerPasuseCancel)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混工艺暂停取消，复归执行完成，工艺初始化执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        isMixerPasuseCancel = false;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混工艺结束初始化执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);

                        if (global::Common.Mtd.UseLowMixerControl == true && Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 25)
                        {
                            // HighDischargeBatch is taken from CurrentBatch before MixerProcessEnd
                            // below increments it. The low mixer therefore receives the batch that
                            // was just discharged: batch 3 is handed over even though the high
                            // mixer moves on to batch 4.
                            isLowMixerProcessStart = true;
                            // 当前批次
                            Business.Common.SystemClass.RealTimeValue.processNotify.HighDischargeBatch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                            // 当前工单号
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo = Business.Common.SystemClass.RealTimeValue.processNotify.FormulaNo;
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaName = Business.Common.SystemClass.RealTimeValue.processNotify.FormulaName;
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch = Business.Common.SystemClass.RealTimeValue.processNotify.HighDischargeBatch;
                            // The low step list is rebuilt after the low process gets the order
                            // and formula, and the low cancel then starts the low reset chain.
                            // Both are empty virtual hooks in this class.
                            UpdateWorkLowProcessDetail();
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混排料批次:{Business.Common.SystemClass.RealTimeValue.processNotify.HighDischargeBatch}，低混复归执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                            LowMixerProcessCancel();
                        }
                    }
                    // Runs for both a cancelled and a normal end, so a cancelled batch is still
                    // recorded and counted by MixerProcessEnd.
                    MixerProcessEnd();
                }
                else
                {
                    if (isLowMixerPasuseCancel)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺暂停取消，复归执行完成，工艺初始化执行完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        isLowMixerPasuseCancel = false;
                        Business.Common.SystemClass.RealTimeValue.processLowNotify.Dispose();
                        HighMixerDischargeRun(true);
                    }
                    else if (isLowMixerProcessStart)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"高混新批次排料，低混复归执行完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        isLowMixerProcessStart = false;
                        // An empty low formula means the low process holds nothing, so it starts
                        // anew. Otherwise every low step is set back to state 10 with
                        // ProcessContinue, and the low process starts a new batch on the same
                        // list.
                        if (string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo))
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混为空，低混工艺重新开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                            LowMixerProcessStart(true);
                        }
                        else
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混不为空，低混工艺新批次开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.ForEach(p => { p.ProcessState = 10; p.processExecute = AutoWeighingSystem.Business.PropertyUI.ProcessExecute.ProcessContinue; });
                            LowMixerProcessStart(false);
                        }
                    }
                    else
                    {
                        // Disposes the low process, then lets HighMixerDischargeRun either write a
                        // held high discharge or reset the low mixer.
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺结束初始化执行完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        Business.Common.SystemClass.RealTimeValue.processLowNotify.Dispose();
                        HighMixerDischargeRun(true);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Only logs the completed cancel, under the high or low log name.
        /// </summary>
        protected void mixerStation_ProcessCancelComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消执行完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Only logs the completed continue.
        /// </summary>
        protected void mixerStation_ProcessContinueComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺继续执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺继续执行完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Shows the pause dialog only for a process that is measuring. The high dialog needs
        /// HMixerParametersNotify.Measurement; the low dialog also needs low mixer control on. A
        /// pause outside a measured run opens nothing.
        /// </summary>
        protected void mixerStation_ProcessPauseComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Measurement && HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    mixerPasuse.Dispatcher.Invoke((Action)(() =>
                    {
                        mixerPasuse.Show();
                    }));
                }

                if (global::Common.Mtd.UseLowMixerControl == true && Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Measurement && HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.LowProcess)
                {
                    mixerLowPasuse.Dispatcher.Invoke((Action)(() =>
                    {
                        mixerLowPasuse.Show();
                    }));
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// After the handshake signal has been reset, runs the process reset on the same station,
        /// which ends in ProcessResetComplete.
        /// </summary>
        protected void mixerStation_MixerResetSignalComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"PC交握讯号复归完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessResetRun();
                    }
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"PC交握讯号复归完成" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                    if (mixerLowStation != null)
                    {
                        mixerLowStation.ProcessResetRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Stores and logs the values the station uploaded for a finished step. The values come
        /// from processParameters rather than processNotify, so they describe the step the station
        /// reported. An enum value of 0 is logged as high and any other value as low, and speed is
        /// logged only for the high process.
        /// </summary>
        protected void mixerStation_UpLoadReadValueComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum, AutoWeighingSystem.Business.CustomData.ProcessParameters processParameters)
        {
            try
            {
                //高混机过程完成保存参数
                OnMixerProcessCompleteSaveParameter(HighProcessTypeEnum, processParameters);

                ArrayList list = new ArrayList();
                list.Add("混合类型：" + ((int)HighProcessTypeEnum == 0 ? "高混" : "低混"));
                list.Add("工单号：" + processParameters.WorkOrderNo);
                list.Add("批次：" + processParameters.Batch);
                list.Add("歩序：" + processParameters.Type);
                list.Add("时间：" + processParameters.Time);
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                    list.Add("速度：" + processParameters.Speed);
                list.Add("温度：" + processParameters.Temperature);
                list.Add("电流：" + processParameters.Current);
                Log.GetIns().WriteReadmeLog(list, Log.LogType.FileAndDBOnly, "Parameters");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Mirrors the written flag into mixerStateNotify.HighDischargeReady, which
        /// ProcessWriteComplete and HighMixerDischargeRun read; the low process is ignored.
        /// </summary>
        protected void mixerStation_DischargeReadyFlagOnComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"排料备妥信号ON写入成功" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                    Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HighDischargeReady = true;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Clears the mirrored discharge-ready flag after the OFF write; the low process is
        /// ignored.
        /// </summary>
        protected void mixerStation_DischargeReadyFlagOffComplete(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum)
        {
            try
            {
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"排料备妥信号OFF写入成功" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                    Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HighDischargeReady = false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Handles Continue in the pause dialog. Only under MixerControlMode, it marks the current
        /// step ProcessContinue and sends the continue command to the matching station, returning
        /// true even when the station is missing. Outside that mode it logs and returns false. An
        /// argument that is not a HighProcessTypeEnum makes the cast throw, which is logged and
        /// returns false.
        /// </summary>
        protected bool mixerPasuse_ProcessContinue(object EventArgs)
        {
            try
            {
                AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum = (AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺继续执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessContinue;
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessContinueRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"继续工艺必须在工控状态下，本控状态下无法继续工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        return false;
                    }
                }
                else
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺继续执行开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessContinue;
                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessContinueRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"继续工艺必须在工控状态下，本控状态下无法继续工艺" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
                return false;
            }
        }

        /// <summary>
        /// Handles Skip in the pause dialog. It marks the current step ProcessSkip and sends the
        /// cancel command to the station; the ProcessSkip mark is what ProcessStartComplete tests
        /// to advance past steps of types 21 to 25. It returns false outside MixerControlMode or on
        /// an exception.
        /// </summary>
        protected bool mixerPasuse_ProcessSkip(object EventArgs)
        {
            try
            {
                AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum = (AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessSkip;
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessCancelRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"跳过工艺必须在工控状态下，本控状态下无法跳过工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        return false;
                    }
                }
                else
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消执行开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessSkip;
                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessCancelRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"跳过工艺必须在工控状态下，本控状态下无法跳过工艺" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
                return false;
            }
        }

        /// <summary>
        /// Handles Cancel in the pause dialog. Under MixerControlMode it sets the cancel flag,
        /// marks the step ProcessCancel and sends the reset signal. The chain of reset signal,
        /// reset and end then closes the batch through ProcessEndComplete and MixerProcessEnd. The
        /// flag is set even when the station is missing, and it then stays set until a click or an
        /// end clears it.
        /// </summary>
        protected bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            try
            {
                AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum = (AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        // The flag must be set before the reset signal is sent, because
                        // ProcessResetComplete reads it to decide whether to run the end routine.
                        isMixerPasuseCancel = true;
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消，准备复归" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        if (mixerStation != null)
                        {
                            // ProcessCancel is marked only when the station exists; the flag above
                            // is set regardless.
                            Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessCancel;
                            mixerStation.MixerResetSignalRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"取消工艺必须在工控状态下，本控状态下无法取消工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        return false;
                    }
                }
                else
                {
                    if (Business.Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                    {
                        isLowMixerPasuseCancel = true;
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"工艺取消，准备复归" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        if (mixerLowStation != null)
                        {
                            Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute = Business.PropertyUI.ProcessExecute.ProcessCancel;
                            mixerLowStation.MixerResetSignalRun();
                        }
                        return true;
                    }
                    else
                    {
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"取消工艺必须在工控状态下，本控状态下无法取消工艺" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
                return false;
            }
        }

        /// <summary>
        /// 获取工艺流程
        /// </summary>
        protected void GetWorkOrderProcess()
        {
            // Fetches the mixer steps for every queued order and keeps only the first order's
            // rows. With low mixer control on, it appends a non-low marker step of type -1, which
            // UpdateWorkProcessDetail lists with state -1. When the first order has no steps,
            // FirstOrDefault returns null and the marker line throws; the error is logged and the
            // empty list stays.
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    // One query covers all queued orders, but only the rows for listWorkOrders[0]
                    // are kept below.
                    System.Data.DataSet ds = b_Process.GetWorkOrderMixerProcess((from wop in listWorkOrders select wop.WorkOrderNo).ToArray());

                    if (ds.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = new System.Collections.Generic.List<Business.CustomModel.MixerProcessModel>();
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(ds.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();

                            if (global::Common.Mtd.UseLowMixerControl == true)
                            {
                                Business.CustomModel.MixerProcessModel mixerProcessModel = new Business.CustomModel.MixerProcessModel();
                                mixerProcessModel.WorkOrderNo = (from ls in listWorkOrders[0].listMixerProcessModels select ls).FirstOrDefault().WorkOrderNo;
                                mixerProcessModel.IsLowMixer = false;
                                mixerProcessModel.Type = -1;
                                mixerProcessModel.WordCode = "W1028";
                                listWorkOrders[0].listMixerProcessModels.Add(mixerProcessModel);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
            }
        }

        /// <summary>
        /// Returns true only when no discharge step is pending and the last finished step comes at
        /// or before the discharge. Any pending step (state 0) of type 22 or 23 gives false.
        /// Otherwise, when there are finished steps (state 20), the last one in list order decides:
        /// finished types 21, 22 and 23 give true, and a finished 24 after them gives false. With
        /// no finished step, or on any exception, it returns false.
        /// </summary>
        protected bool DischargeProcessComplete()
        {
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 && (ps.Type == 22 || ps.Type == 23)).Count() > 0)
                {//存在排料工艺
                    return false;
                }
                else if (Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 20).Count() > 0)
                {//多个已经完成的工艺中存在一个工艺歩数比排料大
                    if (Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 20).LastOrDefault().Type > 23)
                    {
                        return false;
                    }
                    else return true;
                }
                else
                {//排除以上的情况
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 更新当前工艺步骤歩数，成功返回true
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            // Moves the current step (state 10) to finished (state 20) and saves the list. It
            // returns true whenever the list has entries, even if no step was current, and false
            // for a null or empty list.
            bool bResult = false;
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    Business.PropertyUI.WorkOrderProcessNotify workOrderProcessNotify = Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    if (workOrderProcessNotify != null)
                    {
                        // Every state 10 entry is closed; UpdateCurrentProcessStep sets only one
                        // entry to 10 per call.
                        Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss => pss.ProcessState = 20);
                    }

                    bResult = true;
                    UpdatelistWorkOrderProcessNotifys(Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
                else
                {
                    bResult = false;
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
            return bResult;
        }

        protected bool UpdateCurrentProcessStep()
        {
            // Opens the first step still in state 0: it sets the step to 10, copies it into
            // processNotify.CurrentProcess and saves the list. It returns false when no such step
            // is left or the list is empty. It then sets the UpdateShowHighProcess flag, even when
            // no step was found, from whatever CurrentProcess.Type holds at that point.
            bool bResult = false;
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    Business.PropertyUI.WorkOrderProcessNotify workOrderProcessNotify = Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0).FirstOrDefault();
                    if (workOrderProcessNotify != null)
                    {
                        workOrderProcessNotify.ProcessState = 10;

                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = workOrderProcessNotify.WorkOrderNo;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = workOrderProcessNotify.SN;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = workOrderProcessNotify.StepNo;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = workOrderProcessNotify.ConfigCode;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = workOrderProcessNotify.Type;
                        // MixingTime and Temperature pass through string, double, string and
                        // decimal, all in the current culture, so a value that prints as 12.50
                        // ends up as 12.5.
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(workOrderProcessNotify.MixingTime.ToString()).ToString());
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(workOrderProcessNotify.Temperature.ToString()).ToString());
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.HighLowSpeed = workOrderProcessNotify.HighLowSpeed;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = workOrderProcessNotify.Condition;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = workOrderProcessNotify.processExecute;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = workOrderProcessNotify.ProcessState;
                        Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = workOrderProcessNotify.ProcessMassage;

                        bResult = true;
                        UpdatelistWorkOrderProcessNotifys(Business.Common.SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    }
                    else
                    {
                        bResult = false;
                    }
                }
                else
                {
                    bResult = false;
                }

                // The flag is true in exactly the cases where UpdateProcessStateAndNextProcess
                // raises the discharge-ready flag instead of writing a type 25 step: the low mixer
                // is not measuring, or it holds a different formula or a full set of batches. With
                // LowMixerBatch 3 and the same formula, 2 low batches give false and 3 give true.
                // An empty low formula, no low mixer control, or any other step type gives false.
                if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 25)
                {
                    if (global::Common.Mtd.UseLowMixerControl == true)
                    {
                        if (Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Measurement)
                        {
                            if (string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo))
                            {//低混工艺为空
                                Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(false);
                            }
                            else if (Business.Common.SystemClass.RealTimeValue.processNotify.FormulaNo == Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo && Business.Common.SystemClass.RealTimeValue.processLowNotify.LowBatchList.Count() < global::Common.Mtd.LowMixerBatch)
                            {//低混工艺不为空，工单号相同，批次小于三个批次，不可以排料
                                Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(false);
                            }
                            else
                            {//低混工艺不为空，新工单号，高混满足排料
                                Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(true);
                            }
                        }
                        else
                        {//低混机运行中叠加的批次
                            Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(true);
                        }
                    }
                    else
                    {//无低混工控机 
                        Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(false);
                    }
                }
                else
                {
                    Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(false);
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
            return bResult;
        }

        /// <summary>
        /// 更新并写当前高混机工艺歩数
        /// </summary>
        private void UpdateProcessStateAndNextProcess(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum processTypeEnum)
        {
            // Closes the current step and starts the next. For the high process, after
            // UpdateCurrentProcessComplete, the last step runs the end routine; otherwise the next
            // step is opened and written, except that a type 25 step under low mixer control may
            // be held by raising the discharge-ready flag. For the low process the pattern is the
            // same through the virtual low hooks, which in this class return false, so nothing
            // further happens.
            try
            {
                if (processTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    // The finished step is closed before CurrentProcessIsEnd checks for the end.
                    UpdateCurrentProcessComplete();
                    // When the base class's CurrentProcessIsEnd is true, ProcessEndRun leads to
                    // ProcessEndComplete and then MixerProcessEnd.
                    if (CurrentProcessIsEnd())
                    {//当是工艺的最后一个
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是最后工艺，工艺结束初始化执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessEndRun();
                        }
                    }
                    else
                    {//不是工艺的最后一个
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺不是最后工艺" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                        // When no pending step is found, nothing is written and the process waits.
                        if (UpdateCurrentProcessStep())
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"更新当前要执行的工艺CurrentProcess" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                            // Type 25 is the step the log calls the discharge step; whether it is
                            // written now depends on the low mixer.
                            if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 25)
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，排料工艺执行判断" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                if (global::Common.Mtd.UseLowMixerControl == false)
                                {
                                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，无低混机，高混排料" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                    if (mixerStation != null)
                                    {
                                        mixerStation.WriteProcess();
                                    }
                                }
                                else
                                {
                                    if (Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Measurement)
                                    {
                                        // With an empty low formula the low mixer holds nothing,
                                        // so the high discharge is written at once.
                                        if (string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo))
                                        {//低混工艺为空
                                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，有低混机，低混工艺为空，高混排料" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                            if (mixerStation != null)
                                            {
                                                mixerStation.WriteProcess();
                                            }
                                        }
                                        else if (Business.Common.SystemClass.RealTimeValue.processNotify.FormulaNo == Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo && Business.Common.SystemClass.RealTimeValue.processLowNotify.LowBatchList.Count() < global::Common.Mtd.LowMixerBatch)
                                        {
                                            // Same formula with fewer low batches than
                                            // LowMixerBatch, for example 2 of 3, so the discharge
                                            // is written at once.
                                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，有低混机，高混排料满足条件，高混排料" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                            if (mixerStation != null)
                                            {
                                                mixerStation.WriteProcess();
                                            }
                                        }
                                        else
                                        {
                                            // Otherwise the step is held: the flag is raised, and
                                            // when the low process ends HighMixerDischargeRun
                                            // writes the step, with ProcessWriteComplete turning
                                            // the flag off before the start.
                                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，有低混机，高混排料不满足条件，写排料备妥信号" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                            if (mixerStation != null)
                                            {
                                                mixerStation.DischargeReadyFlagOn();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A low mixer that is not measuring also holds the high
                                        // discharge behind the flag.
                                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，有低混机，低混机未运行, 写排料备妥信号" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                        if (mixerStation != null)
                                        {
                                            mixerStation.DischargeReadyFlagOn();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any step type other than 25 is written to the station at once.
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺:{Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type}，写工艺参数执行开始" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);
                                if (mixerStation != null)
                                {
                                    mixerStation.WriteProcess();
                                }
                            }
                        }
                    }
                }
                else
                {
                    UpdateCurrentLowProcessComplete();
                    if (CurrentLowProcessIsEnd())
                    {//当是工艺的最后一个
                        Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是最后工艺，工艺结束初始化执行开始" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessEndRun();
                        }
                    }
                    else
                    {//不是工艺的最后一个
                        if (UpdateCurrentLowProcessStep())
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"更新当前要执行的工艺CurrentProcess" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                            // The low discharge step (type 27) is written only when LowBatchList
                            // holds exactly LowMixerBatch batches; in every other case the low
                            // process waits.
                            if (Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type == 27 && (Business.Common.SystemClass.RealTimeValue.processLowNotify.LowBatchList.Count() == global::Common.Mtd.LowMixerBatch))
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，批次全部完成，低混排料" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                                if (mixerLowStation != null)
                                {
                                    mixerLowStation.WriteProcess();
                                }
                            }
                            else
                            {
                                Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前工艺是排料工艺，批次未完成，低混不排料" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 完成当前批次，判断是否结束全过程
        /// </summary>
        private void MixerProcessEnd()
        {
            // Closes a high batch. It records the batch's completion, counts it in
            // CurrentProcessBatch and stores the finish batch. While CurrentBatch is below
            // processNotify.FinishBatch, the next batch starts at its first step. Otherwise the
            // order state is written, processNotify is disposed, the ready signal drops and the
            // button returns to IDLE.
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { $"当前批次所有工艺完成" }, Log.LogType.FileAndDBOnly, ProcessHighLogName);

                if (listWorkOrders.Count > 0)
                {
                    try
                    {
                        var workOrderCompletionModel = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                        workOrderCompletionModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                        workOrderCompletionModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                        AddWorkOrderCompletion(workOrderCompletionModel);

                        // Raises the count that a later button click uses to pick the next batch
                        // number.
                        listWorkOrders[0].CurrentProcessBatch++;
                        bool bResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel { FinishBatchNum = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch, WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                    }
                }

                // With FinishBatch 3, CurrentBatch 2 starts batch 3, and CurrentBatch 3 ends the
                // order.
                if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch < Business.Common.SystemClass.RealTimeValue.processNotify.FinishBatch)
                {
                    Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch++;
                    // HighClearProcess runs before UpdateCurrentProcessStep picks the first state
                    // 0 step for the new batch.
                    Business.Common.SystemClass.RealTimeValue.processNotify.HighClearProcess();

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
                    // Applies the same state rule as LocalWorkOrderEnd to processNotify's values:
                    // 3 when FinishBatch reaches Batch or isComplete is set, otherwise 1.
                    OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel { OrderState = (int)(Business.Common.SystemClass.RealTimeValue.processNotify.FinishBatch >= Business.Common.SystemClass.RealTimeValue.processNotify.Batch ? 3 : Business.Common.SystemClass.RealTimeValue.processNotify.isComplete ? 3 : 1), WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo });
                    // Disposed only after the state update, which reads its values.
                    Business.Common.SystemClass.RealTimeValue.processNotify.Dispose();
                    OnSystemReadyOFF();
                    HighMStateProcess = Business.PropertyUI.RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 高混排料
        /// </summary>
        protected void HighMixerDischargeRun(bool isLowMixerEnd)
        {
            // Lets a held high discharge go ahead. With the high mixer measuring, at a type 25
            // step with the discharge-ready flag on, it clears the UpdateShowHighProcess flag and
            // writes the step; isLowMixerEnd only selects the log text. With the high mixer not
            // measuring, the low mixer is reset instead.
            try
            {
                if (Business.Common.SystemClass.RealTimeValue.HMixerParametersNotify.Measurement)
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混工艺结束，高混运行中" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);

                    if (Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 25 && Business.Common.SystemClass.RealTimeValue.mixerStateNotify.HighDischargeReady)
                    {
                        if (isLowMixerEnd)
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混工艺结束，高混排料" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        }
                        else
                        {
                            Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混运行启动，高混排料" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                        }
                        // The flag is cleared before the write, because the held discharge is now
                        // going ahead.
                        Business.Common.SystemClass.RealTimeValue.processNotify.UpdateShowHighProcess(false);
                        if (mixerStation != null)
                        {
                            mixerStation.WriteProcess();
                        }
                    }
                }
                else
                {
                    Log.GetIns().WriteReadmeLog(new ArrayList() { $"低混工艺结束，高混待机中，低混待机" }, Log.LogType.FileAndDBOnly, ProcessLowLogName);
                    OnLowMixerReset();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Low-mixer hooks. Here they do nothing or return false, so the low branches of
        /// UpdateProcessStateAndNextProcess and ProcessEndComplete reach no low step unless a
        /// derived class overrides them.
        /// </summary>
        protected virtual void LowMixerProcessCancel()
        {
        }

        protected virtual void LowMixerProcessStart(bool isNewStart)
        {
        }

        protected virtual bool UpdateCurrentLowProcessComplete()
        {
            return false;
        }

        protected virtual bool UpdateCurrentLowProcessStep()
        {
            return false;
        }

        protected virtual void UpdateWorkLowProcessDetail()
        {
        }

        protected virtual bool CurrentLowProcessIsEnd()
        {
            return false;
        }

        #region 工艺歩序下排料下料参数记录并缓存入库

        /// <summary>
        /// 当前状况：开始准备排料，此时批次、工艺歩序和排料料口已经已经更新, 工艺的修改发生在此之前
        /// </summary>
        protected void OnHighMixerProcessStartSaveParameter()
        {
            // Records the settings of the step that is about to start, each as its own row tagged
            // with the order, batch, step type and SN: start time, mixing time, temperature, speed
            // and completion condition. It is called from ProcessWriteComplete before the station
            // starts the step. The rows are stored in the background, then one sample of each
            // mixer is stored on the calling thread.
            try
            {
                var listRecordModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                var recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();

                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "ProcessTime";
                recordModel.AttributeID = "Start";
                recordModel.AttributeName = "工艺开始时间";
                // DateTime.Now.ToString uses the current culture's format, so the stored text
                // follows the machine's culture settings.
                recordModel.AttributeValue = DateTime.Now.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Time";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "时间";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Temperature";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "温度";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Speed";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "转速";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.HighLowSpeed.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Condition";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "完成条件";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition.ToString();
                listRecordModels.Add(recordModel);

                AddProcessTypeRecord(listRecordModels);
                AddHighProcessDataCollection();
                AddLowProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Low-process counterpart of OnHighMixerProcessStartSaveParameter. It reads
        /// processLowNotify and leaves out speed.
        /// </summary>
        protected void OnLowMixerProcessStartSaveParameter()
        {
            try
            {
                var listRecordModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                var recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();

                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "ProcessTime";
                recordModel.AttributeID = "Start";
                recordModel.AttributeName = "工艺开始时间";
                recordModel.AttributeValue = DateTime.Now.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Time";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "时间";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.MixingTime.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Temperature";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "温度";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Temperature.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "Condition";
                recordModel.AttributeID = "Setting";
                recordModel.AttributeName = "完成条件";
                recordModel.AttributeValue = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Condition.ToString();
                listRecordModels.Add(recordModel);

                AddProcessTypeRecord(listRecordModels);
                AddHighProcessDataCollection();
                AddLowProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 当前状况：开始完成一个批次，一个工艺歩序执行完成
        /// </summary>
        protected void OnMixerProcessCompleteSaveParameter(AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum HighProcessTypeEnum, AutoWeighingSystem.Business.CustomData.ProcessParameters processParameters)
        {
            // Records a finished step's actual values from the station's upload: end time, time,
            // temperature, current, speed (high process only) and completion condition. All rows
            // are tagged with the reported order, batch, type and SN, and both mixers are then
            // sampled.
            try
            {
                var listRecordModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                var recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();

                recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                recordModel.Batch = processParameters.Batch;
                recordModel.ProcessType = processParameters.Type;
                recordModel.ProcessSN = processParameters.SN;
                recordModel.AttributeGroup = "ProcessTime";
                recordModel.AttributeID = "End";
                recordModel.AttributeName = "工艺结束时间";
                recordModel.AttributeValue = DateTime.Now.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                recordModel.Batch = processParameters.Batch;
                recordModel.ProcessType = processParameters.Type;
                recordModel.ProcessSN = processParameters.SN;
                recordModel.AttributeGroup = "Time";
                recordModel.AttributeID = "Actual";
                recordModel.AttributeName = "时间";
                recordModel.AttributeValue = processParameters.Time.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                recordModel.Batch = processParameters.Batch;
                recordModel.ProcessType = processParameters.Type;
                recordModel.ProcessSN = processParameters.SN;
                recordModel.AttributeGroup = "Temperature";
                recordModel.AttributeID = "Actual";
                recordModel.AttributeName = "温度";
                recordModel.AttributeValue = processParameters.Temperature.ToString();
                listRecordModels.Add(recordModel);

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                recordModel.Batch = processParameters.Batch;
                recordModel.ProcessType = processParameters.Type;
                recordModel.ProcessSN = processParameters.SN;
                recordModel.AttributeGroup = "Current";
                recordModel.AttributeID = "Actual";
                recordModel.AttributeName = "电流";
                recordModel.AttributeValue = processParameters.Current.ToString();
                listRecordModels.Add(recordModel);

                if (HighProcessTypeEnum == AutoWeighingSystem.Business.PropertyUI.HighProcessTypeEnum.HighProcess)
                {
                    recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                    recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                    recordModel.Batch = processParameters.Batch;
                    recordModel.ProcessType = processParameters.Type;
                    recordModel.ProcessSN = processParameters.SN;
                    recordModel.AttributeGroup = "Speed";
                    recordModel.AttributeID = "Actual";
                    recordModel.AttributeName = "转速";
                    recordModel.AttributeValue = processParameters.Speed.ToString();
                    listRecordModels.Add(recordModel);
                }

                recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();
                recordModel.WorkOrderNo = processParameters.WorkOrderNo;
                recordModel.Batch = processParameters.Batch;
                recordModel.ProcessType = processParameters.Type;
                recordModel.ProcessSN = processParameters.SN;
                recordModel.AttributeGroup = "Condition";
                recordModel.AttributeID = "Actual";
                recordModel.AttributeName = "完成条件";
                recordModel.AttributeValue = processParameters.Condition.ToString();
                listRecordModels.Add(recordModel);
                AddProcessTypeRecord(listRecordModels);

                AddHighProcessDataCollection();
                AddLowProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 当前状况：开启准备排料指令，以此开时始
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            // Stamps one DischargingTime Start row under the current high step. The main scale and
            // rubber discharges both call it, so their times are filed under whichever high step
            // is current.
            try
            {
                var listRecordModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                var recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();

                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "DischargingTime";
                recordModel.AttributeID = "Start";
                recordModel.AttributeName = "排料开始时间";
                recordModel.AttributeValue = DateTime.Now.ToString();
                listRecordModels.Add(recordModel);

                AddProcessTypeRecord(listRecordModels);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 当前状况：收到开始准备排料完成信号，执行排料动作，同时此时收到工艺完成指令
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            // Stamps the DischargingTime End row, then samples both mixers.
            try
            {
                var listRecordModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                var recordModel = new AutoScale.Model.AWS.ProcessTypeRecordModel();

                recordModel.WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                recordModel.Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                recordModel.ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                recordModel.ProcessSN = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                recordModel.AttributeGroup = "DischargingTime";
                recordModel.AttributeID = "End";
                recordModel.AttributeName = "排料结束时间";
                recordModel.AttributeValue = DateTime.Now.ToString();
                listRecordModels.Add(recordModel);
                AddProcessTypeRecord(listRecordModels);

                AddHighProcessDataCollection();
                AddLowProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 添加高混机工艺歩序数据
        /// </summary>
        protected void AddProcessTypeRecord(System.Collections.Generic.List<AutoScale.Model.AWS.ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            // Stores the rows on a BackgroundWorker thread, so the caller does not wait for the
            // database; errors there go to the database log. The list is captured by reference, so
            // callers pass a new list each time, as every caller in this class does.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            b_Process.AddProcessTypeRecord(ListProcessTypeRecordModels, false);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                        }
                    };

                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();//执行完后就销毁【Disposes of resources】
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Starts a background loop that never exits. Every 10 seconds it samples the high mixer
        /// while HighMStateProcess is RUNNING and the low mixer while it is measuring.
        /// </summary>
        protected void AddProcessDataCollectionRealTime()
        {
            try
            {
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // Reads HighMStateProcess, the stored field, so sampling follows
                                // the state even when no button exists.
                                if (HighMStateProcess == AutoWeighingSystem.Business.PropertyUI.RunningState.RUNNING)
                                {
                                    AddHighProcessDataCollection();
                                }
                                if (Business.Common.SystemClass.RealTimeValue.LMixerParametersNotify.Measurement)
                                {
                                    AddLowProcessDataCollection();
                                }
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                            }
                            // The 10-second pause follows every pass, including a failed one,
                            // because the inner catch keeps the loop alive.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Stores one temperature row and one current row for the high mixer, synchronously on the
        /// calling thread. Nothing is stored without an order number, with a batch of 0 or below,
        /// or with a step type of 0 or below, which excludes the -1 marker step.
        /// </summary>
        protected void AddHighProcessDataCollection()
        {
            try
            {
                var ListProcessDataCollectionModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessDataCollectionModel>();
                if (!string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo) && Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch > 0 && Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type > 0)
                {
                    // LineID and MachineType are fixed at 1 for both rows.
                    ListProcessDataCollectionModels.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel { WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature.ToString() });
                    ListProcessDataCollectionModels.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel { WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Batch = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = Business.Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current.ToString() });
                    if (ListProcessDataCollectionModels.Count > 0) b_Process.AddProcessDataCollection(ListProcessDataCollectionModels, false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Low-mixer counterpart of AddHighProcessDataCollection. It reads processLowNotify and the
        /// low temperature and current, and it also needs a low formula number.
        /// </summary>
        protected void AddLowProcessDataCollection()
        {
            try
            {
                var ListProcessDataCollectionModels = new System.Collections.Generic.List<AutoScale.Model.AWS.ProcessDataCollectionModel>();
                if (!string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo) && !string.IsNullOrWhiteSpace(Business.Common.SystemClass.RealTimeValue.processLowNotify.FormulaNo) && Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch > 0 && Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type > 0)
                {
                    if (Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess != null)
                    {
                        ListProcessDataCollectionModels.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel { WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowTemperature.ToString() });
                        ListProcessDataCollectionModels.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel { WorkOrderNo = Business.Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Batch = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = Business.Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = Business.Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent.ToString() });
                        if (ListProcessDataCollectionModels.Count > 0) b_Process.AddProcessDataCollection(ListProcessDataCollectionModels, false);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// Deletes leftover records for an order and batch on a BackgroundWorker thread. The values
        /// are passed in, so later changes to processNotify do not affect the delete. Errors go to
        /// the database log.
        /// </summary>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyDBType);
                        }
                    };

                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();//执行完后就销毁【Disposes of resources】
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.OnlyFileType);
            }
        }

        #endregion 工艺歩序下排料下料参数记录并缓存入库
    }
}
