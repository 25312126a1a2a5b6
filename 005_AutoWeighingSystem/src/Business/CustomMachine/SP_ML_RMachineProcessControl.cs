/*
 * Adds a mixer process layer to the SP_ML_RMachine weighing control: a second templated button
 * whose text, colours, enabled flag and font size follow MStateProcess, and a chain of
 * MixerStation callbacks that steps through the mixer recipe. A step is promoted by
 * UpdateCurrentProcessStep, written with WriteProcess, started by ProcessStartRun, read back
 * through GetUpLoadReadValue and closed in ProcessRunComplete. That handler either advances to the
 * next step, ends the batch through ProcessEndRun, or waits for a main-scale or rubber-scale
 * discharge to finish. The shared state is SystemClass.RealTimeValue.processNotify, whose detail
 * rows move from ProcessState 0 to 10 to 20.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.WindowsForm;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// OnApplyTemplate looks this part up by name and casts it to Button. Every later use of
    /// btnProcess checks for null, so a template without the part still works, but it has no
    /// process button and the setter's UI branches are skipped.
    /// </summary>
    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]
    public class SP_ML_RMachineProcessControl : SP_ML_RMachine
    {
        /// <summary>
        /// Created in OnChildConstructors together with all its event subscriptions. Its completion
        /// events form the step chain, and it stays null until that method runs, which is why most
        /// calls into it are guarded.
        /// </summary>
        protected MixerStation mixerStation;
        /// <summary>
        /// Pause dialog shown from mixerStation_ProcessPauseComplete. Its ProcessContinue,
        /// ProcessSkip and ProcessCancel events are answered by the three mixerPasuse_ handlers,
        /// each of which only acts while the mixer is in PC control mode.
        /// </summary>
        private MixerPause mixerPasuse;
        /// <summary>
        /// Dialog created in OnChildConstructors with the main window as owner; its
        /// ProcessContinueNext event is routed to CallRemote_ProcessContinueNext.
        /// </summary>
        private AutomaticScaleRemote CallRemote;
        /// <summary>
        /// Created in OnChildConstructors with the main window as owner. PCMixerRuning and the
        /// RUNNING case of the process button call ChartRun and Show on it through its own
        /// Dispatcher.
        /// </summary>
        private MixerChart mc;
        /// <summary>
        /// Null until OnApplyTemplate finds PART_ButtonProcess. It also supplies the Dispatcher
        /// that the MStateProcess setter uses to reach the UI thread.
        /// </summary>
        private Button btnProcess;
        /// <summary>
        /// Set only by mixerPasuse_ProcessCancel and read in mixerStation_ProcessResetComplete:
        /// when true, the reset that follows a cancel also ends the batch through ProcessEndRun.
        /// PCMixerIDEL and the button click clear it, so a new start never inherits a pending
        /// cancel.
        /// </summary>
        private bool isMixerPasuse = false;
        #region 依赖属性
        /// <summary>
        /// Text the process button is bound to; MStateProcess sets it to IDLE, READY, RUNNING,
        /// PAUSE or MANUAL. The changed callback writes the new value back through the CLR wrapper,
        /// and because the value is unchanged WPF raises no second change, so the callback does not
        /// recurse.
        /// </summary>
        public static readonly DependencyProperty xTitleNameProcess = DependencyProperty.Register("TitleNameProcess",
                                                                       typeof(string), typeof(SP_ML_RMachineProcessControl),
                                                                       new PropertyMetadata("IDEL", (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                                                                       {
                                                                           var ctrl = (SP_ML_RMachineProcessControl)p;
                                                                           ctrl.TitleNameProcess = (string)args.NewValue;
                                                                       }));

        /// <summary>
        /// Background brush for the process button. The default is the same colour the IDLE and
        /// Pause states use, but OnChildConstructors replaces it with red until the PLC connection
        /// is reported.
        /// </summary>
        public static readonly DependencyProperty xb_ColorProcess = DependencyProperty.Register("b_ColorProcess",
                                                                      typeof(Brush), typeof(SP_ML_RMachineProcessControl),
                                                                      new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4)), (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                                                                      {
                                                                          var ctrl = (SP_ML_RMachineProcessControl)p;
                                                                          ctrl.b_ColorProcess = (Brush)args.NewValue;
                                                                      }));
        /// <summary>
        /// Foreground brush: black for RUNNING and Pause, white otherwise, as set by MStateProcess
        /// and by the PLC disconnect handler.
        /// </summary>
        public static readonly DependencyProperty xf_ColorProcess = DependencyProperty.Register("f_ColorProcess",
                                                                      typeof(Brush), typeof(SP_ML_RMachineProcessControl),
                                                                      new PropertyMetadata(new SolidColorBrush(Colors.White), (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                                                                      {
                                                                          var ctrl = (SP_ML_RMachineProcessControl)p;
                                                                          ctrl.f_ColorProcess = (Brush)args.NewValue;
                                                                      }));

        /// <summary>
        /// Bound to the button's IsEnabled. The default is true, yet OnChildConstructors sets it to
        /// false, and only a PLC connection report that replays MStateProcess, or a later state
        /// change, turns it back on.
        /// </summary>
        public static readonly DependencyProperty xbtnEnableProcess = DependencyProperty.Register("btnEnableProcess",
                                                                       typeof(bool), typeof(SP_ML_RMachineProcessControl),
                                                                       new PropertyMetadata(true, (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                                                                       {
                                                                           var ctrl = (SP_ML_RMachineProcessControl)p;
                                                                           ctrl.btnEnableProcess = (bool)args.NewValue;
                                                                       }));
        /// <summary>
        /// Font size bound to the button. The 12.0 default holds until the first render size
        /// change, after which OnRenderSizeChanged keeps it proportional to the control's height.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSizeProcess = DependencyProperty.Register("btnFontSizeProcess",
                                                                       typeof(double), typeof(SP_ML_RMachineProcessControl),
                                                                       new PropertyMetadata(12.0, (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                                                                       {
                                                                           var ctrl = (SP_ML_RMachineProcessControl)p;
                                                                           ctrl.btnFontSizeProcess = (double)args.NewValue;
                                                                       }));
        #endregion 依赖属性
        /// <summary>
        /// State read by OnBtnStartClick, btnProcess_Click, the PLC connection handler and the
        /// ten-second collection loop. It starts at Error and only changes inside the UI-thread
        /// callbacks of the MStateProcess setter or the PLC disconnect handler, so it stays
        /// unchanged while btnProcess is null.
        /// </summary>
        public RunningState runningStateProcess = RunningState.Error;
        /// <summary>
        /// Backing field for MStateProcess. It starts at IDLE while runningStateProcess starts at
        /// Error, and the PLC disconnect handler leaves it untouched, so reassigning MStateProcess
        /// to itself after a reconnect restores the last requested state.
        /// </summary>
        private RunningState _MStateProcess = RunningState.IDLE;
        /// <summary>
        /// Setting this stores the value, then synchronously on the button's dispatcher switches
        /// the button's resource text key, title, brushes and enabled flag, and copies the state
        /// into runningStateProcess. Dispatcher.Invoke blocks the calling thread until the UI
        /// thread has run the block, so PLC callbacks that set it wait for the UI. For example,
        /// Ready applies key W0511, title READY and the RGB(0, 51, 153) background.
        /// </summary>
        public RunningState MStateProcess
        {
            get
            {
                return _MStateProcess;
            }

            set
            {
                // Stored before the switch so the getter reports the new value even when
                // btnProcess is null or the value falls into the default branch.
                _MStateProcess = value;
                switch (value)
                {
                    // IDLE is the state OnBtnStartClick requires before it reloads work orders, so
                    // reaching it here allows a fresh start.
                    case RunningState.IDLE:
                        if (btnProcess != null)
                        {
                            // Dependency properties can only be set on the thread that owns the
                            // control, and this setter is reached from PLC event handlers, so
                            // every branch marshals through Dispatcher.Invoke.
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0510");
                                TitleNameProcess = "IDLE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.IDLE;
                            }));
                        }
                        break;

                    // Ready keeps the button enabled so a second click can reach the button's
                    // Ready case, which clears the interlock alarms and returns to IDLE.
                    case RunningState.Ready:
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0511");
                                TitleNameProcess = "READY";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0, 51, 153));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Ready;
                            }));
                        }
                        break;

                    // RUNNING is the only value for which the background loop started in
                    // OnChildConstructors calls AddProcessDataCollection.
                    case RunningState.RUNNING:
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0512");
                                TitleNameProcess = "RUNNING";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.RUNNING;
                            }));
                        }
                        break;

                    // Pause shares IDLE's background brush but uses a black foreground.
                    case RunningState.Pause:
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0513");
                                TitleNameProcess = "PAUSE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Pause;
                            }));
                        }
                        break;

                    // MANUAL uses the RUNNING background with a white foreground.
                    case RunningState.MANUAL:
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0515");
                                TitleNameProcess = "MANUAL";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.MANUAL;
                            }));
                        }
                        break;

                    // Error and any other value only update the backing field; the red, disabled
                    // look for Error is applied by mixerStation_PLCStateComplete instead.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the process button text scaled to the control: the font size is the new height
        /// divided by 2.5, so a 40-unit-high control gets 16 and a 25-unit one gets 10. Zero or
        /// negative sizes are skipped, so the font size is never set to a non-positive value.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double dWindth = sizeInfo.NewSize.Width;
                double dHeight = sizeInfo.NewSize.Height;
                if (dWindth <= 0 || dHeight <= 0)
                {
                    return;
                }
                btnFontSizeProcess = dHeight / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the default style, and with it the template
        /// that must contain PART_ButtonProcess, keyed by this type rather than by the base class.
        /// </summary>
        static SP_ML_RMachineProcessControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_RMachineProcessControl), new FrameworkPropertyMetadata(typeof(SP_ML_RMachineProcessControl)));
        }
        /// <summary>
        /// 遍历VisualTree
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template handling runs first. Afterwards the process button is located, its
            // Click handler attached and its visual properties bound to this control's dependency
            // properties.
            base.OnApplyTemplate();
            try
            {
                // If the named part exists but is not a Button, the cast throws and the exception
                // is logged, leaving btnProcess as it was.
                btnProcess = (Button)GetTemplateChild("PART_ButtonProcess");
                if (btnProcess != null)
                {
                    // Each binding uses Source = this with the registered property name, so later
                    // assignments from MStateProcess or the PLC handler reach the button without
                    // touching it directly.
                    btnProcess.Click += btnProcess_Click;
                    System.Windows.Data.BindingOperations.SetBinding(btnProcess, Button.ContentProperty, new System.Windows.Data.Binding("TitleNameProcess") { Source = this });
                    System.Windows.Data.BindingOperations.SetBinding(btnProcess, Button.BackgroundProperty, new System.Windows.Data.Binding("b_ColorProcess") { Source = this });
                    System.Windows.Data.BindingOperations.SetBinding(btnProcess, Button.ForegroundProperty, new System.Windows.Data.Binding("f_ColorProcess") { Source = this });
                    System.Windows.Data.BindingOperations.SetBinding(btnProcess, Button.IsEnabledProperty, new System.Windows.Data.Binding("btnEnableProcess") { Source = this });
                    System.Windows.Data.BindingOperations.SetBinding(btnProcess, Button.FontSizeProperty, new System.Windows.Data.Binding("btnFontSizeProcess") { Source = this });
                    // W0514 is the same resource key the PLC disconnect handler uses, matching the
                    // Error state that runningStateProcess holds until the station reports a
                    // connection.
                    btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        #region Public Property
        /// <summary>
        /// CLR wrappers over the dependency properties. Like all dependency properties they must be
        /// set on the UI thread, which is why the state setter and the PLC handler set them inside
        /// Dispatcher.Invoke.
        /// </summary>
        public string TitleNameProcess
        {
            get { return (string)GetValue(xTitleNameProcess); }
            set { SetValue(xTitleNameProcess, value); }
        }

        public Brush b_ColorProcess
        {
            get { return (Brush)GetValue(xb_ColorProcess); }
            set { SetValue(xb_ColorProcess, value); }
        }
        public Brush f_ColorProcess
        {
            get { return (Brush)GetValue(xf_ColorProcess); }
            set { SetValue(xf_ColorProcess, value); }
        }
        public bool btnEnableProcess
        {
            get { return (bool)GetValue(xbtnEnableProcess); }
            set { SetValue(xbtnEnableProcess, value); }
        }
        public double btnFontSizeProcess
        {
            get { return (double)GetValue(xbtnFontSizeProcess); }
            set { SetValue(xbtnFontSizeProcess, value); }
        }
        #endregion Public Property
        /// <summary>
        /// Builds the helper windows and the MixerStation after the base has set up its devices.
        /// Each dialog takes Application.Current.MainWindow as owner, so this must run after the
        /// main window exists. The station's events are subscribed before anything can call into
        /// it. Then the collection loop is started and the button is put into the disconnected look
        /// until mixerStation_PLCStateComplete reports a connection.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            mixerPasuse = new MixerPause();
            mixerPasuse.ProcessContinue += new MixerPause.WindowEventArgs(mixerPasuse_ProcessContinue);
            mixerPasuse.ProcessSkip += new MixerPause.WindowEventArgs(mixerPasuse_ProcessSkip);
            mixerPasuse.ProcessCancel += new MixerPause.WindowEventArgs(mixerPasuse_ProcessCancel);
            mixerPasuse.Owner = Application.Current.MainWindow;
            CallRemote = new AutomaticScaleRemote();
            CallRemote.ProcessContinueNext += new AutomaticScaleRemote.WindowEventArgs(CallRemote_ProcessContinueNext);
            CallRemote.Owner = Application.Current.MainWindow;
            mc = new MixerChart();
            mc.Owner = Application.Current.MainWindow;

            // Every mixer step is driven from these subscriptions: the PLC state, write, start,
            // read-back, pause, continue, cancel, reset signal, reset and end completions each
            // route to a handler below.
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
            // Each call starts another polling task that runs for the life of the process.
            AddProcessDataCollectionRealTime();
            // The red, disabled look and the Error value match what the PLC disconnect handler
            // applies. The connect handler's Error check therefore replays MStateProcess,
            // initially IDLE, once the PLC reports in.
            btnEnableProcess = false;
            b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            f_ColorProcess = new SolidColorBrush(Colors.White);
            runningStateProcess = RunningState.Error;
        }
        /// <summary>
        /// Runs the weighing start for the first queued work order. The main scale starts metering
        /// when UpdateCurrentBatchFormula finds a batch for its line. When a rubber scale is
        /// configured, the rubber formula is reloaded and metering starts only if a section waits
        /// in DownloadFormula and none is already in Discharge. Either start sets MState to
        /// RUNNING, marks the order with OrderState 2 and lights the start LED. If neither starts,
        /// the machine returns to IDLE and system ready is turned off, as it also is when no work
        /// order is loaded.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    bool bMetering = false;
                    // The return value of UpdateCurrentBatchFormula decides whether the main scale
                    // has a batch to meter for the first order's line.
                    bool bhost = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (bhost)
                    {
                        bMetering = true;
                        BatchStartMetering();
                    }

                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // Disposed and reloaded from listWorkOrders[0] so the section checks
                            // below see that order's rubber sections.
                            CurrentRubberWorkOrder.Dispose();
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Only a section in Discharge blocks a new start. With sections in
                        // DownloadFormula and Discharge, rubber metering does not start; with
                        // DownloadFormula and MiddleDischarge it does.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => (sms.meteringState == MeteringStateEnum.DownloadFormula)).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => (sms.meteringState == MeteringStateEnum.Discharge)).Count() == 0)
                            {
                                bMetering = true;
                                OnRubberMeteringRun();
                            }
                        }
                    }
                    if (bMetering)
                    {
                        try
                        {
                            MState = RunningState.RUNNING;
                            // This block has its own try, so a failed state update or LED call is
                            // logged as an error without undoing the metering already started; a
                            // failure in the update does skip the LED call.
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = 2,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            OnLed_ProStart();
                        }
                        catch (Exception e)
                        {
                            Log.GetIns().WriteErrorLog(e, Log.LogType.ERROR);
                        }
                    }
                    else
                    {
                        // Reached when the first order has neither a main-scale batch nor rubber
                        // work to start.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// 按键动作 
        /// </summary>
        protected override void OnBtnStartClick()
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:
                        if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage)
                        {
                            return;
                        }
                        EncryptDogMtd encryptDogMtd = new EncryptDogMtd();
                        encryptDogMtd.WORunEncryptDogCheck();
                        if (encryptDogMtd.EncryptDogState)
                        {
                            if (runningStateProcess == RunningState.IDLE)
                            {
                                // Cleared first so a start never runs on orders from an earlier
                                // load. The OnGetWorkOrder override below also attaches the mixer
                                // steps to the first order.
                                listWorkOrders.Clear();
                                OnGetWorkOrder(strLineNo);
                                if (listWorkOrders.Count > 0)
                                {
                                    OnSystemReadyON();
                                }
                            }
                        }
                        break;

                    case RunningState.Ready:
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Decides whether the main scale may discharge now. DischargeJudge supplies the step,
        /// which becomes AutoScaleStep, and a discharge needs a pending call in FeedingSelectQueue.
        /// In remote mode the scale's batch and step must both equal the process's: scale batch 3
        /// step 2 against process batch 3 StepNo 2 discharges, while process StepNo 1 leaves it
        /// waiting. In local mode it discharges at once. Without a call, the discharge-ready light
        /// is turned on if it is not already on.
        /// </summary>
        protected override void MeteringCompleteDischargeJudge()
        {
            try
            {
                int iStep = 0;
                // When DischargeJudge says no, nothing happens, not even the ready light.
                if (DischargeJudge(out iStep))
                {
                    AutoScaleStep = iStep;
                    if (FeedingSelectQueue.Count > 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("主磅当前批次:{0},工艺当前批次：{1}", CurrentWorkOrder.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(string.Format("主磅当前段:{0},工艺当前段：{1}", AutoScaleStep, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "process");
                        // MainRemote selects the batch-and-step match; otherwise the discharge
                        // proceeds directly.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            if (CurrentWorkOrder.CurrentBatch == SystemClass.RealTimeValue.processNotify.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == AutoScaleStep)
                            {
                                MainSacleDischarge(AutoScaleStep);
                            }
                        }
                        else
                        {
                            MainSacleDischarge(AutoScaleStep);
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE);
                        // Checking the current light state first avoids sending the same ON
                        // command again on each judgement.
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// The discharge start time is recorded before the base discharge so the timestamp comes
        /// before the action. Any exception from the base discharge is logged here rather than
        /// reaching the caller.
        /// </summary>
        protected override void MainSacleDischarge(int Step)
        {
            try
            {
                OnMixerDischargingStartTime();
                base.MainSacleDischarge(Step);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Runs once every main-scale discharge has reported. For each AutoDischarge scale formula,
        /// FormulaType "1", "2" or "3" selects entry 0, 1 or 2 of the ScaleType setting, and any
        /// other type uses 0. Formulas on an "L" scale must have every section in
        /// MiddleDischargeComplete, others in DischargeComplete, and their actual weights are
        /// summed. Only if all pass is the batch recorded and the order either ended or moved to
        /// the next batch. The remote-mode advance, light resets and queue clearing happen either
        /// way.
        /// </summary>
        protected override void OnALLScaleDischargeComplete()
        {
            try
            {
                OnMixerDischargingEndTime();
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE);
                // Running total of the actual values of fully discharged formulas. It is only read
                // when every formula passed, so a partial total from an early break is never
                // stored.
                decimal ActualValue = 0;
                bool result = true;
                foreach (ScaleFormulaModel scaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    int icool = 0;
                    switch (scaleFormula.FormulaType)
                    {
                        case "1":
                            icool = 0;
                            break;

                        case "2":
                            icool = 1;
                            break;

                        case "3":
                            icool = 2;
                            break;

                        default:
                            break;
                    }
                    // A formula whose index falls outside the ScaleType setting is skipped,
                    // neither blocking completion nor adding weight. With two configured entries,
                    // FormulaType "3" maps to index 2 and is ignored.
                    if (SystemClass.SystemSetting.ScaleType.Count() > icool)
                    {
                        // ToUpper makes the comparison accept "l" as well as "L".
                        if (SystemClass.SystemSetting.ScaleType[icool].ToString().ToUpper() == "L")
                        {
                            // A single section not yet in the expected final state marks the whole
                            // batch unfinished and stops the loop; for example, sections in
                            // MiddleDischargeComplete and MiddleDischarge give false.
                            if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                result = false;
                                break;
                            }
                            else
                            {
                                foreach (SectionFormulaModel sectionFormulaModel in scaleFormula.listSectionFormulas)
                                {
                                    ActualValue += sectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                                }
                            }
                        }
                        else
                        {
                            if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                result = false;
                                break;
                            }
                            else
                            {
                                foreach (SectionFormulaModel sectionFormulaModel in scaleFormula.listSectionFormulas)
                                {
                                    ActualValue += sectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                                }
                            }
                        }
                    }
                }
                // When some formula is unfinished, the batch is neither recorded nor advanced, but
                // the code after this block still runs.
                if (result)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                                workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                                workOrderCompletionModel.BatchWeight = ActualValue;
                                // The completion record carries the summed ActualValue as the
                                // batch weight for the current order and batch.
                                AddWorkOrderCompletion(workOrderCompletionModel);
                                bool resultUpt = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                                {
                                    FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                            }
                            try
                            {
                                bool resultUpt = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                                {
                                    FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                            }
                        }
                    }
                    // The order ends once the current batch reaches the planned finish batch.
                    // FinishBatch 5 with CurrentBatch 5 ends it, while CurrentBatch 4 loads and
                    // starts the next batch.
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量结束");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE);
                        }

                        // Passing true tells LocalWorkOrderEnd that the main scale finished, so it
                        // checks the rubber side before turning system ready off.
                        LocalWorkOrderEnd(true);
                    }
                    else
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // Same loading step as in OnPLCRunning: the next batch only meters
                            // when a batch formula is found for the first order's line.
                            bool bhost = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (bhost)
                            {
                                BatchStartMetering();
                            }
                        }
                    }
                }

                // In remote mode the mixer process moves to its next step whenever this handler
                // runs, whether or not every formula passed.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    UpdateProcessStateAndNextProcess();
                }
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeOFF();
                }
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    OnADischargeReadyOFF();
                }
                // Clearing the queue lets OnCallA and ProcessCallHost enqueue the line again,
                // since both refuse a line that is already queued.
                FeedingSelectQueue.Clear();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        protected override void OnSystemReset()
        {
            base.OnSystemReset();
        }
        /// <summary>
        /// Local-mode feeding call. After the base handling, it acts only when the mixer is not in
        /// PC control and the main scale is local. The first configured line is queued once, and
        /// only if DischargeJudge already allows a discharge; then MeteringCompleteDischargeJudge
        /// runs. A second call for the same line while the first is still queued does nothing.
        /// </summary>
        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
                // In remote mode ProcessCallHost queues the call instead, so this path ignores
                // remote calls.
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    // strLineNo may be empty; only its first entry is ever queued.
                    if (strLineNo.Length > 0)
                    {
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            int iStep = 0;
                            // This DischargeJudge result only gates the enqueue;
                            // MeteringCompleteDischargeJudge calls it again and uses that result.
                            if (DischargeJudge(out iStep))
                            {
                                FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });
                                MeteringCompleteDischargeJudge();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        protected override void OnCallB()
        {
            base.OnCallB();
        }

        /// <summary>
        /// The base handler runs first. An argument whose text is "1" then clears both the feeding
        /// queue and the rubber queue. A null argument throws on ToString and is only logged.
        /// </summary>
        protected override void OnCallLocal(object ActionEventArgs)
        {
            try
            {
                base.OnCallLocal(ActionEventArgs);
                if (ActionEventArgs.ToString() == "1")
                {
                    FeedingSelectQueue.Clear();
                    RubberFeedingQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// The base handling is wrapped so its exceptions are logged as MIX errors instead of
        /// propagating.
        /// </summary>
        protected override void OnCallRemote(object ActionEventArgs)
        {
            try
            {
                base.OnCallRemote(ActionEventArgs);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        private bool CallRemote_ProcessContinueNext(object EventArgs)
        {
            try
            {
                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                return false;
            }
        }

        /// <summary>
        /// Remote-mode counterpart of OnCallA, reached from ProcessRunComplete when a type 2 step
        /// continues. It queues the first line without a prior DischargeJudge check, so the call
        /// stays queued until OnALLScaleDischargeComplete clears the queue.
        /// </summary>
        private void ProcessCallHost()
        {
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (strLineNo.Length > 0)
                    {
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });
                            MeteringCompleteDischargeJudge();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Remote-mode rubber call from a type 1 step. "Rubber" is a fixed queue entry, so at most
        /// one rubber call can be pending. OnRubberDischargeRun only acts while the queue holds an
        /// entry, and the discharge-complete handlers clear it.
        /// </summary>
        private void ProcessCallRubber()
        {
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                        OnRubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// 更新完成批次
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    // Example: Batch 3, main-scale batch 4, rubber batch 2 and process batch 5
                    // give 5, so the finished count follows whichever side is furthest ahead.
                    int iFinished = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    // Chooses which identity the order must match: the current main or rubber
                    // order when the mixer is not in PC control and the main scale is local,
                    // otherwise the process's order.
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            workOrderModel.FinishBatch = iFinished;
                            workOrderModel.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = iFinished;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = iFinished;
                            }
                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = iFinished;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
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
                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            workOrderModel.FinishBatch = iFinished;
                            workOrderModel.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = iFinished;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = iFinished;
                            }
                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = iFinished;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }

                            OnLed_ProBatchUpt();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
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
        /// <summary>
        /// Returns the largest of four batch numbers by comparing them in turn. For (2, 7, 1, 4)
        /// the maximum becomes 7 at the first comparison and stays there.
        /// </summary>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            int maxValue = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    maxValue = Batch_02;
                }
                if (maxValue < Batch_03)
                {
                    maxValue = Batch_03;
                }
                if (maxValue < Batch_04)
                {
                    maxValue = Batch_04;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                throw;
            }
            return maxValue;
        }

        #region 胶磅排料
        /// <summary>
        /// Handles the end of a manual rubber operation. In remote mode it acts only during a type
        /// 1 step with a rubber call pending; in local mode it always acts. Both clear the rubber
        /// queue and drop every rubber section not still waiting in DownloadFormula. Remote mode
        /// then advances the process, and local mode checks whether the main side lets the order
        /// end.
        /// </summary>
        protected override void OnRubberManualComplete()
        {
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        if (RubberFeedingQueue.Count > 0)
                        {
                            RubberFeedingQueue.Clear();
                            // Example: sections in Discharge, DownloadFormula and MiddleDischarge
                            // leave only the DownloadFormula one.
                            CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.DownloadFormula);
                            UpdateProcessStateAndNextProcess();
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    RubberFeedingQueue.Clear();
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.DownloadFormula);
                    LocalWorkOrderEnd(false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Local-mode rubber call. It queues the fixed "Rubber" entry and starts a discharge only
        /// when some section is in the state the configuration discharges from and no rubber call
        /// is already pending.
        /// </summary>
        protected override void OnRubberCallComplete()
        {
            try
            {
                // 有投料输送机时排中间桶，否则直接排胶磅
                MeteringStateEnum dischargeState = SystemClass.SystemSetting.RubberConveyorExist ? MeteringStateEnum.MiddleDischarge : MeteringStateEnum.Discharge;
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == dischargeState).FirstOrDefault();
                    if (sectionFormula != null && !RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                        OnRubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Without a conveyor the weighed rubber goes straight to discharge. OnRubberDischargeRun
        /// still does nothing unless a rubber call is queued, and that call comes from
        /// OnRubberCallComplete or ProcessCallRubber.
        /// </summary>
        protected override void OnRubberMeteringComplete()
        {
            if (SystemClass.SystemSetting.RubberConveyorExist)
            {
                base.OnRubberMeteringComplete();
            }
            else
            {
                OnRubberDischargeRun();
            }
        }

        /// <summary>
        /// Setups with a conveyor use the base handling. Otherwise the rubber queue and
        /// middle-discharge flag are cleared and the first section in MiddleDischarge is removed.
        /// Remote mode records the discharge end and advances the process, and the order may end.
        /// Rubber metering then restarts for a section in DownloadFormula when none is in
        /// Discharge. When no section is pending and batches remain, the rubber formula is first
        /// reloaded from the first work order and the same check runs.
        /// </summary>
        protected override void OnRubberDischargeComplete()
        {
            if (SystemClass.SystemSetting.RubberConveyorExist)
            {
                base.OnRubberDischargeComplete();
                return;
            }
            try
            {
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (sectionFormula != null)
                {
                    // Removing the section is what lets the empty-list check below end the rubber
                    // side.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionFormula);
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有投料输送机，投料完成，主磅当前为远端叫料，执行下一工艺步序");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有投料输送机，投料完成，主磅当前为本地端叫料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                    }
                    // The rubber side is done only when its batch count is reached and no section
                    // remains. False tells LocalWorkOrderEnd to check the main scale before
                    // ending.
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch && CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        LocalWorkOrderEnd(false);
                    }
                }
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        OnRubberMeteringRun();
                    }
                }
                else if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                {
                    // Example: CurrentRubberBatch 2 and FinishBatch 4 with no pending sections
                    // load the next rubber batch for listWorkOrders[0].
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        protected override void OnRubberScaleDischargeRun()
        {
            base.OnRubberScaleDischargeRun();
        }

        /// <summary>
        /// Starts a rubber discharge for the pending call. The section is the first in
        /// MiddleDischarge when a conveyor exists, otherwise the first in Discharge. In remote mode
        /// it proceeds only when the process batch and StepNo equal the section's CurrentBatch and
        /// Section, and the start time is recorded first. In local mode it proceeds at once and
        /// sets isMiddleDischarge. The queue entry is not removed here, so a refused attempt stays
        /// pending until a discharge-complete handler clears it.
        /// </summary>
        protected override void OnRubberDischargeRun()
        {
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    bool conveyorExist = SystemClass.SystemSetting.RubberConveyorExist;
                    MeteringStateEnum dischargeState = conveyorExist ? MeteringStateEnum.MiddleDischarge : MeteringStateEnum.Discharge;
                    SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == dischargeState).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormula.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormula.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "process");
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅当前为远端叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                            // Example: process batch 2 StepNo 3 against a section with
                            // CurrentBatch 2 and Section 3 discharges; StepNo 4 only logs and
                            // waits.
                            if (SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionFormula.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionFormula.Section)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("当前的胶料批次、段数和工艺的批次、段数相同，可以执行排料");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                                OnMixerDischargingStartTime();
                                if (conveyorExist)
                                {
                                    OnRubberMiddleDischargeRun();
                                }
                                else
                                {
                                    OnRubberScaleDischargeRun();
                                }
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("当前的胶料批次、段数和工艺的批次、段数不相同，不可以执行排料");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                            }
                        }
                        else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅当前为本地端叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                            if (conveyorExist)
                            {
                                OnRubberMiddleDischargeRun();
                            }
                            else
                            {
                                OnRubberScaleDischargeRun();
                            }
                            // Set after the discharge command in local mode only; both
                            // discharge-complete handlers reset it.
                            SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(conveyorExist ? "胶料中间桶没有可排的胶料" : "没有投料输送机,没有可排的胶料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        protected override void OnRubberMiddleDischargeRun()
        {
            base.OnRubberMiddleDischargeRun();
        }

        /// <summary>
        /// Runs after the middle bucket has emptied. The queue and flag are cleared and the first
        /// MiddleDischarge section is removed. Remote mode records the end time and advances the
        /// process, and the order may end. If a weighed section still sits in Discharge, the rubber
        /// scale discharges into the bucket when fewer sections are in MiddleDischarge than the
        /// RubberSNum setting. For example, 0 against 1 discharges, while 1 against 1 waits.
        /// </summary>
        protected override void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel sectionFormula = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (sectionFormula != null)
                {
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionFormula);
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为远端叫料，执行下一工艺步序");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                    }
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch && CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        LocalWorkOrderEnd(false);
                    }
                }
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    // Only used for the log line; the condition below counts the same value again.
                    int middleCount = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count();
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("存在下料段数为：{0}", middleCount));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                        OnRubberScaleDischargeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，中间桶有料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        #endregion 胶磅排料

        /// <summary>
        /// Prepares the mixer process for the first work order. isMixerPasuse is cleared, the state
        /// set to Ready, and the process header copied with CurrentBatch one past
        /// CurrentProcessBatch (2 done gives batch 3). With no mixer alarm and every interlock
        /// holding, leftovers for that batch are deleted. ProcessInit then runs when
        /// ReverseOrFallen, PinSwitch or DischargeDoorLockEnough holds; otherwise
        /// MixerAdvanceNotPlace is raised. This path sets Measurement rather than moving
        /// MStateProcess to RUNNING. An empty work-order list throws on the first index and is
        /// logged after the state is already Ready.
        /// </summary>
        public override void PCMixerIDEL()
        {
            try
            {
                isMixerPasuse = false;
                MStateProcess = RunningState.Ready;
                // The process header always comes from listWorkOrders[0], the order OnGetWorkOrder
                // attached mixer steps to.
                SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                UpdateWorkProcessDetail();
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = true;
                // Any of these alarm flags stops the start silently: the state stays Ready and no
                // interlock alarm is touched.
                if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh && !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                {
                    // All six must hold, including PC control mode and the main scale in remote
                    // mode; if any fails, the else branch reports each failing one.
                    if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough && SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough && SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        // Clears records already stored for this order and batch on a background
                        // worker before the first step is written.
                        DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                        if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                        {
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else if (SystemClass.RealTimeValue.mixerStateNotify.PinSwitch)
                        {
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else
                        {
                            if (SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                            {
                                SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                                ProcessInit();
                            }
                            else
                            {
                                // Inside this branch DischargeDoorLockEnough is false, so the
                                // alarm is always raised here.
                                SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                            }
                        }
                    }
                    else
                    {
                        // Each alarm becomes the inverse of its condition, so conditions that now
                        // hold also clear alarms left from an earlier attempt.
                        SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun;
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Reverses PCMixerIDEL: clears the six interlock alarms it may have raised, returns the
        /// process state to IDLE and drops the Ready and Measurement flags.
        /// </summary>
        public override void PCMixerReady()
        {
            try
            {
                SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;
                MStateProcess = RunningState.IDLE;
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Calls ChartRun and Show on mc through mc's own Dispatcher, blocking until they have run;
        /// failures are logged.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        #region Process Button动作

        /// <summary>
        /// 按键动作 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any click clears a pending cancel, so the next reset completion will not end the
                // batch.
                isMixerPasuse = false;
                if (runningState == RunningState.RUNNING)
                {
                    switch (runningStateProcess)
                    {
                        case RunningState.IDLE:
                            // listWorkOrders[0] throws on an empty list; the outer catch logs it
                            // before any state changes.
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                            UpdateWorkProcessDetail();
                            // Ready is applied before the checks, so a start that fails them
                            // leaves the button in READY rather than IDLE.
                            MStateProcess = RunningState.Ready;
                            if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal && !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh && !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                            {
                                if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough && SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough && SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                    if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                                    {
                                        MStateProcess = RunningState.RUNNING;
                                        ProcessInit();
                                    }
                                    else
                                    {
                                        if (SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                                        {
                                            MStateProcess = RunningState.RUNNING;
                                            ProcessInit();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                                        }
                                    }
                                }
                                else
                                {
                                    SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = !SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = !SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = !SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                                    SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                                }
                            }
                            break;

                        case RunningState.Ready:
                            SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                            SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;
                            MStateProcess = RunningState.IDLE;
                            break;

                        case RunningState.RUNNING:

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
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                            }
                            break;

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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 工艺执行初始化
        /// </summary>
        private void ProcessInit()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机初始化完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                if (UpdateCurrentProcessStep())
                {
                    if (mixerStation != null)
                    {
                        // The write's completion arrives in mixerStation_ProcessWriteComplete,
                        // which starts the step.
                        mixerStation.WriteProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Connection reports from the station. On connect, a control still in Error reassigns
        /// MStateProcess to itself, which replays the setter and restores the stored state's look
        /// and runningStateProcess; at start-up this turns the red, disabled button into the
        /// enabled IDLE one. On disconnect, the red, disabled look and Error are applied once. The
        /// Error checks on both sides keep repeated reports from redoing the work.
        /// </summary>
        private void mixerStation_PLCStateComplete(bool isConnection)
        {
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
                    if (!(runningStateProcess == RunningState.Error))
                    {
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                                // Only runningStateProcess becomes Error; _MStateProcess keeps the
                                // last requested state for the reconnect replay.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 密炼机操作完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessEndComplete(string ScaleType)
        {
            MixerProcessEnd();
        }

        /// <summary>
        /// 工艺开始
        /// </summary>
        private void mixerStation_ProcessStartComplete(string ScaleType)
        {
            try
            {
                mixerStation.GetUpLoadReadValue();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 密炼机当前工艺执行完成
        /// </summary>
        private void ProcessRunComplete()
        {
            try
            {
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1:
                        #region 投料输送机上料

                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            ProcessCallRubber();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            RubberFeedingQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }

                        #endregion 投料输送机上料

                        break;

                    case 2:
                        #region 投料机排料

                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            ProcessCallHost();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            FeedingSelectQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }

                        #endregion 投料机排料

                        break;

                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        #region 各种步序
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue || SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            UpdateProcessStateAndNextProcess();
                        }
                        #endregion 各种步序

                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 工艺参数和命令写入完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessWriteComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0},{1}:密炼机参数及命令写入完成", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");

                OnMixerProcessStartParameter();
                if (mixerStation != null)
                {
                    mixerStation.ProcessStartRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 密炼机工艺继续执行完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessContinueComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺继续执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        private void mixerStation_ProcessCancelComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺取消执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// 密炼机工艺继续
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
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                    SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessContinue;
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessContinueRun();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                return false;
            }
        }
        /// <summary>
        ///密炼机工艺取消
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
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                    SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessSkip;
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessCancelRun();
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                return false;
            }
        }
        /// <summary>
        /// 密炼机工艺取消复归
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    isMixerPasuse = true;
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机复归");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                    if (mixerStation != null)
                    {
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessCancel;
                        mixerStation.MixerResetSignalRun();
                    }
                    return true;
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
                return false;
            }
        }

        /// <summary>
        /// 密炼机暂停
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessPauseComplete(string ScaleType)
        {
            try
            {
                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Show();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 密炼机复归
        /// </summary>
        public override void OnMixerReset()
        {
            try
            {
                // Disposed before the reset signal, as MixerProcessEnd does after the final batch.
                SystemClass.RealTimeValue.processNotify.Dispose();
                SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;
                mixerStation.MixerResetSignalRun();
                MStateProcess = RunningState.IDLE;
                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Close();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Clearing the flag before ProcessEndRun means only the first reset completion after a
        /// cancel ends the batch; other resets only log.
        /// </summary>
        private void mixerStation_ProcessResetComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机复归完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Second link of the reset chain: the handshake signal reset is followed by the process
        /// reset.
        /// </summary>
        private void mixerStation_MixerResetSignalComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机交握讯号复归完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                if (mixerStation != null)
                {
                    mixerStation.ProcessResetRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Marks the running step finished: every row in ProcessState 10 becomes 20, the list is
        /// persisted and the display refreshed. Returns true whenever the list has rows, even if
        /// none was in state 10, and false for a null or empty list.
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify temp = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    if (temp != null)
                    {
                        // ToList materializes the matches so List.ForEach can update them; every
                        // row in state 10 changes, not only the first.
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss => pss.ProcessState = 20);
                    }
                    result = true;
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
                else
                {
                    result = false;
                }
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
            return result;
        }
        /// <summary>
        /// True only when the list has rows and none is in ProcessState 0 or 10: states 20, 20, 20
        /// give true, while 20, 20, 0 give false. A null or empty list gives false, so an empty
        /// process never ends through this check.
        /// </summary>
        private bool CurrentProcessIsEnd()
        {
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
            return result;
        }

        /// <summary>
        /// Promotes the first row, in list order, still in ProcessState 0 to state 10 and copies
        /// its fields into processNotify.CurrentProcess, which the write, record and
        /// discharge-matching code all read. Returns false when no such row exists, which stops the
        /// caller from writing. The display is refreshed either way unless an exception occurs.
        /// </summary>
        private bool UpdateCurrentProcessStep()
        {
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify temp = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0).FirstOrDefault();
                    if (temp != null)
                    {
                        // Changed on the shared row before the copy, so
                        // CurrentProcess.ProcessState reads 10 and CurrentProcessIsEnd sees the
                        // step as in progress.
                        temp.ProcessState = 10;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = temp.Condition;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = temp.ConfigCode;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime = temp.DownTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(temp.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure = decimal.Parse(double.Parse(temp.Pressure.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = temp.processExecute;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = temp.ProcessMassage;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = temp.ProcessState;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = temp.SN;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed = decimal.Parse(double.Parse(temp.Speed.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Sort = temp.Sort;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = temp.StepNo;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(temp.Temperature.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime = temp.TippingBucketTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = temp.Type;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime = temp.UpTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = temp.WorkOrderNo;
                        result = true;
                        UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
            return result;
        }

        /// <summary>
        /// Closes the current step and moves on. If processNotify then reports the discharge
        /// complete, the batch is updated, the order state is written once the process reaches its
        /// finish batch, and the work-order change runs. Errors in that part are swallowed so
        /// stepping continues. Then ProcessEndRun is sent when no step remains; otherwise the next
        /// step is promoted and written.
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            try
            {
                UpdateCurrentProcessComplete();
                try
                {
                    if (SystemClass.RealTimeValue.processNotify.DisChargeComplete())
                    {
                        UpdateWorkOrderBatch();
                        // OrderState is 3 when the finish batch reaches the planned Batch or the
                        // order is flagged complete, otherwise 1. FinishBatch 10 of 10 gives 3; 8
                        // of 10 and not complete gives 1.
                        if (SystemClass.RealTimeValue.processNotify.CurrentBatch >= SystemClass.RealTimeValue.processNotify.FinishBatch)
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = SystemClass.RealTimeValue.processNotify.FinishBatch >= SystemClass.RealTimeValue.processNotify.Batch ? 3 : (SystemClass.RealTimeValue.processNotify.isComplete ? 3 : 1),
                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo
                            });
                        ExcuteWorkOrderChange();
                    }
                }
                catch (Exception)
                {
                }
                // Example: rows in states 20, 20, 10 all become 20 above, so the batch ends; with
                // 20, 10, 0 the third row becomes the next step.
                if (CurrentProcessIsEnd())
                {
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessEndRun();
                    }
                }
                else
                {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// End of all steps for a batch. The first work order's CurrentProcessBatch is counted up
        /// when it is the process's order. While CurrentBatch is below FinishBatch, for example 3
        /// of 5, the batch moves to 4, the step list is reset through ClearProcess and the first
        /// step of the new batch is written. After the last batch, the process state is disposed,
        /// the flags cleared and the button returned to IDLE.
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");
                if (!string.IsNullOrWhiteSpace(SystemClass.RealTimeValue.processNotify.WorkOrderNo))
                {
                    // Counted only when the first work order is the one the process ran, so
                    // CurrentProcessBatch + 1 gives the next batch for PCMixerIDEL and the button.
                    if (listWorkOrders.Count > 0 && listWorkOrders[0].WorkOrderNo == SystemClass.RealTimeValue.processNotify.WorkOrderNo)
                        listWorkOrders[0].CurrentProcessBatch++;
                }
                if (SystemClass.RealTimeValue.processNotify.CurrentBatch < SystemClass.RealTimeValue.processNotify.FinishBatch)
                {
                    SystemClass.RealTimeValue.processNotify.CurrentBatch++;
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
                    // If no step is in ProcessState 0 after ClearProcess, nothing is written and
                    // the chain stops here.
                    if (UpdateCurrentProcessStep())
                    {
                        OnLed_ProBatchUpt();
                        if (mixerStation != null)
                        {
                            mixerStation.WriteProcess();
                        }
                    }
                }
                else
                {
                    //状态改为空态
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                    SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;
                    MStateProcess = RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// 上传密炼机优势参数
        /// </summary>
        /// <param name="processParameters"></param>
        private void mixerStation_UpLoadReadValueComplete(ProcessParameters processParameters)
        {
            try
            {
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
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "Parameters");
                ProcessRunComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Starts one task that loops for the life of the process, calling AddProcessDataCollection
        /// every 10 000 ms while runningStateProcess is RUNNING. Exceptions inside an iteration are
        /// logged and the loop continues; nothing stops the loop.
        /// </summary>
        private void AddProcessDataCollectionRealTime()
        {
            try
            {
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
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                            }
                            // The sleep runs after each iteration whatever the state, so
                            // collection starts up to ten seconds after the state becomes RUNNING.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Stores the start record for a step: a start timestamp plus eight setting values
        /// (MixingTime, Speed, Pressure, Temperature, Condition, TippingBucketTime, DownTime and
        /// UpTime). All are keyed by the process's order, CurrentBatch, step Type and SN. It must
        /// run after UpdateCurrentProcessStep has filled CurrentProcess, which ProcessWriteComplete
        /// ensures. The records are saved on a background worker, then one data collection is
        /// added.
        /// </summary>
        protected void OnMixerProcessStartParameter()
        {
            try
            {
                List<ProcessTypeRecordModel> ListProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "工艺开始时间";
                // DateTime.Now.ToString uses the current culture's format, so the stored text
                // depends on the machine's settings.
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                // A new instance is needed for each record; reusing the previous one would add the
                // same object repeatedly, and every entry would end up with the last values.
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "TippingBucketTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "翻斗次数";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DownTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "下降时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "UpTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "上升时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);
                AddProcessTypeRecord(ListProcessTypeRecordModels);
                // One immediate collection at step start, in addition to the ten-second loop.
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Stores the actual values read back from the PLC: an end timestamp plus time, speed,
        /// pressure, temperature, condition, current and power, each with AttributeID "Actual".
        /// Keys come from processParameters rather than processNotify, so they describe the step
        /// that reported. For the groups both share, matching AttributeGroup names pair them with
        /// the start record's "Setting" rows.
        /// </summary>
        protected void OnMixerProcessCompleteParameter(ProcessParameters processParameters)
        {
            try
            {
                List<ProcessTypeRecordModel> ListProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "工艺结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeValue = processParameters.Time.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = processParameters.Speed.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = processParameters.Pressure.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = processParameters.Temperature.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = processParameters.Condition.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Current";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "电流";
                processTypeRecordModel.AttributeValue = processParameters.Current.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Power";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "功率";
                processTypeRecordModel.AttributeValue = processParameters.Power.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);

                AddProcessTypeRecord(ListProcessTypeRecordModels);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Discharge start timestamp keyed by the process's order, batch and current step, so in
        /// remote mode it attaches to the step that called for the discharge.
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            try
            {
                List<ProcessTypeRecordModel> ListProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "排料开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);
                AddProcessTypeRecord(ListProcessTypeRecordModels);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        /// <summary>
        /// Discharge end timestamp with the same keys, followed by one data collection.
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            try
            {
                List<ProcessTypeRecordModel> ListProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "排料结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                ListProcessTypeRecordModels.Add(processTypeRecordModel);
                AddProcessTypeRecord(ListProcessTypeRecordModels);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Saves the records on a BackgroundWorker and returns at once; failures are logged as
        /// ERROR and never reach the caller. The worker captures the list, so each caller builds a
        /// new list rather than reusing one. Two calls run on separate workers with no ordering
        /// between them.
        /// </summary>
        protected void AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            try
            {
                using (BackgroundWorker bgWorker = new BackgroundWorker())
                {
                    bgWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            b_Process.AddProcessTypeRecord(ListProcessTypeRecordModels, false);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                        }
                    };
                    bgWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bgWorker.Dispose();
                    };
                    bgWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Same background pattern as AddProcessTypeRecord, here deleting records stored for this
        /// order and batch; the caller continues before the delete finishes.
        /// </summary>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            try
            {
                using (BackgroundWorker bgWorker = new BackgroundWorker())
                {
                    bgWorker.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                        }
                    };
                    bgWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bgWorker.Dispose();
                    };
                    bgWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Ends the order when both sides are done; the argument tells which side just finished.
        /// True means the main scale finished, so the rubber side must have reached its finish
        /// batch with no section left. False means the rubber scale finished, so the main side must
        /// have reached its finish batch with every AutoDischarge formula fully discharged, using
        /// the same ScaleType mapping as OnALLScaleDischargeComplete. Then, in local mode only, the
        /// order state is written, and system ready is turned off.
        /// </summary>
        private void LocalWorkOrderEnd(bool isHostOrRubber)
        {
            try
            {
                if (isHostOrRubber)
                {
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE);
                            try
                            {
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    // OrderState is 3 when the finish batch reaches Batch or the
                                    // order is complete, otherwise 1. Failures of this update are
                                    // ignored, so system ready still goes off.
                                    OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                    {
                                        OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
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
                        bool bend = true;
                        foreach (ScaleFormulaModel scaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            int icool = 0;
                            switch (scaleFormula.FormulaType)
                            {
                                case "1":
                                    icool = 0;
                                    break;

                                case "2":
                                    icool = 1;
                                    break;

                                case "3":
                                    icool = 2;
                                    break;

                                default:
                                    break;
                            }
                            // Formulas outside the configured ScaleType entries are skipped, as in
                            // OnALLScaleDischargeComplete.
                            if (SystemClass.SystemSetting.ScaleType.Count() > icool)
                            {
                                if (SystemClass.SystemSetting.ScaleType[icool].ToString().ToUpper() == "L")
                                {
                                    if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                                    {
                                        bend = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                                    {
                                        bend = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (bend)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SCALE);
                            try
                            {
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    // In this branch the order state and number come from
                                    // CurrentRubberWorkOrder rather than CurrentWorkOrder.
                                    OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                    {
                                        OrderState = CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch ? 3 : (CurrentRubberWorkOrder.isComplete ? 3 : 1),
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }

        /// <summary>
        /// Process steps from the first table are attached only to the first work order, which
        /// gets only its own rows. With three orders loaded, only listWorkOrders[0] gets steps.
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                // GetWorkOrder fills listWorkOrders; the mixer steps are then fetched for all
                // loaded order numbers in one query.
                GetWorkOrder(strLineNo);
                if (listWorkOrders.Count > 0)
                {
                    DataSet dt = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    // A result without tables leaves the first order's listMixerProcessModels
                    // unchanged.
                    if (dt.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dt.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MIX);
            }
        }
        protected override void OnUpdateWorkOrderState(AutoScale.Model.WorkOrderModel workOrderModel)
        {
            base.OnUpdateWorkOrderState(workOrderModel);
        }
        #endregion Process Button动作
    }
}
