/*
 * Adds a second, template-supplied button to the high-mixer process control and uses it to drive
 * and show the low-mixer stage. The LowMStateProcess setter maps each non-error low-mixer state to
 * button text, colours and enabled flag, and records that state in runningLowStateProcess. The
 * dependency properties carry those visuals to the button through bindings set in OnApplyTemplate.
 * The low stage reaches RUNNING from the button click or from PCLMixerIDEL; both paths check alarm
 * and machine flags in SystemClass.RealTimeValue and then start high-mixer discharge. Low-mixer
 * steps live in processLowNotify.listWorkOrderProcessDetails and move through ProcessState 0, 10
 * and 20, while mixerLowStation writes each step to the machine and resets it. OnChildConstructors
 * must have run before OnLowMixerReset, which closes the pause dialog created there.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.WindowsForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Common;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using DeviceService.Device;
using static System.Windows.Controls.ContentControl;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// LM_SSRMachineProcessControl.xaml 的互動邏輯
    /// </summary>
    [TemplatePart(Name = "PART_LMButtonProcess", Type = typeof(Button))]
    public class LM_SSRMachineProcessControl : HM_SSRMachineProcessControl
    {
        //低混机工艺处理               
        public static readonly DependencyProperty xTitleNameProcess = DependencyProperty.Register("LMTitleNameProcess", typeof(string), typeof(LM_SSRMachineProcessControl), new PropertyMetadata("IDEL",
                   new PropertyChangedCallback((p, args) =>
                   {
                       // The title keeps this default text until the state setter first assigns
                       // one. The callback copies each new value into the LMTitleNameProcess
                       // wrapper.
                       LM_SSRMachineProcessControl s = (LM_SSRMachineProcessControl)p;
                       s.LMTitleNameProcess = (string)args.NewValue;
                   })));

        /// <summary>
        /// Background brush of the low-mixer button. Its default orange (230,146,4) is the same
        /// colour the state setter uses for IDLE and Pause.
        /// </summary>
        public static readonly DependencyProperty xb_ColorProcess = DependencyProperty.Register("b_LMColorProcess", typeof(Brush), typeof(LM_SSRMachineProcessControl), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4)),
                   new PropertyChangedCallback((p, args) =>
                   {
                       LM_SSRMachineProcessControl s = (LM_SSRMachineProcessControl)p;
                       s.b_LMColorProcess = (Brush)args.NewValue;
                   })));
        /// <summary>
        /// Foreground brush of the low-mixer button. It is white by default, and the state setter
        /// switches it to black only for RUNNING and Pause.
        /// </summary>
        public static readonly DependencyProperty xf_ColorProcess = DependencyProperty.Register("f_LMColorProcess", typeof(Brush), typeof(LM_SSRMachineProcessControl), new PropertyMetadata(new SolidColorBrush(Colors.White),
                   new PropertyChangedCallback((p, args) =>
                   {
                       LM_SSRMachineProcessControl s = (LM_SSRMachineProcessControl)p;
                       s.f_LMColorProcess = (Brush)args.NewValue;
                   })));

        /// <summary>
        /// Bound to the button's IsEnabled. It is false only in the red Error look set by
        /// OnChildConstructors and isPLCStateChange; every state in the setter enables it again.
        /// </summary>
        public static readonly DependencyProperty xbtnEnableProcess = DependencyProperty.Register("btnLMEnableProcess", typeof(bool), typeof(LM_SSRMachineProcessControl), new PropertyMetadata(true,
                   new PropertyChangedCallback((p, args) =>
                   {
                       LM_SSRMachineProcessControl s = (LM_SSRMachineProcessControl)p;
                       s.btnLMEnableProcess = (bool)args.NewValue;
                   })));

        /// <summary>
        /// Registered under the name btnFontSizeProcess, while the wrapper property is
        /// btnLMFontSizeProcess. The FontSize binding in OnApplyTemplate uses the registered name,
        /// and OnRenderSizeChanged sets the value from the control height.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSizeProcess = DependencyProperty.Register("btnFontSizeProcess", typeof(double), typeof(LM_SSRMachineProcessControl), new PropertyMetadata((double)12,
                   new PropertyChangedCallback((p, args) =>
                   {
                       LM_SSRMachineProcessControl s = (LM_SSRMachineProcessControl)p;
                       s.btnLMFontSizeProcess = (double)args.NewValue;
                   })));

        /// <summary>
        /// Holds the template part PART_LMButtonProcess. It stays null until OnApplyTemplate finds
        /// it, and each method here that touches it checks for null first.
        /// </summary>
        Button btnLMProcess;
        //低混机信号状态
        RunningState _LowMStateProcess = RunningState.IDLE;
        /// <summary>
        /// Low-mixer state. The setter always stores the value, but it updates the visuals and
        /// runningLowStateProcess only when the button exists. That update runs synchronously on
        /// the button's dispatcher, so callers on worker threads are served. Before the template is
        /// applied, runningLowStateProcess keeps its old value. Error has no case in the switch, so
        /// assigning Error changes only the field; the red Error look comes from
        /// OnChildConstructors and isPLCStateChange.
        /// </summary>
        public RunningState LowMStateProcess
        {
            get
            {
                return _LowMStateProcess;
            }
            set
            {
                _LowMStateProcess = value;                
                if (btnLMProcess != null)
                {
                    btnLMProcess.Dispatcher.Invoke(() =>
                    {                        
                        // Each case picks a resource key for the content, a title, a background
                        // and a foreground, and records the state in runningLowStateProcess. The
                        // click handler switches on runningLowStateProcess.
                        switch (value)
                        {
                            // IDLE is orange with white text.
                            case RunningState.IDLE:
                                btnLMProcess.SetResourceReference(ContentProperty, "W0510");
                                LMTitleNameProcess = "IDLE";
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_LMColorProcess = new SolidColorBrush(Colors.White);
                                btnLMEnableProcess = true;
                                runningLowStateProcess = RunningState.IDLE;
                                break;
                            // Ready is dark blue (0,51,153) with white text. The low mixer stays
                            // in this look when its start checks fail.
                            case RunningState.Ready:
                                btnLMProcess.SetResourceReference(ContentProperty, "W0511");
                                LMTitleNameProcess = "READY";
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(0, 51, 153));
                                f_LMColorProcess = new SolidColorBrush(Colors.White);
                                btnLMEnableProcess = true;
                                runningLowStateProcess = RunningState.Ready;
                                break;
                            // RUNNING is green (102,204,0) with black text. The button stays
                            // enabled so that a click can open the low-mixer chart.
                            case RunningState.RUNNING:
                                btnLMProcess.SetResourceReference(ContentProperty, "W0512");
                                LMTitleNameProcess = "RUNNING";
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_LMColorProcess = new SolidColorBrush(Colors.Black);
                                btnLMEnableProcess = true;
                                runningLowStateProcess = RunningState.RUNNING;
                                break;
                            // Pause uses the IDLE orange but black text; apart from the key and
                            // the title, the text colour is its only visual difference from IDLE.
                            case RunningState.Pause:
                                btnLMProcess.SetResourceReference(ContentProperty, "W0513");
                                LMTitleNameProcess = "PAUSE";
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_LMColorProcess = new SolidColorBrush(Colors.Black);
                                btnLMEnableProcess = true;
                                runningLowStateProcess = RunningState.Pause;
                                break;
                            // MANUAL uses the RUNNING green but white text.
                            case RunningState.MANUAL:
                                btnLMProcess.SetResourceReference(ContentProperty, "W0515");
                                LMTitleNameProcess = "MANUAL";
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_LMColorProcess = new SolidColorBrush(Colors.White);
                                btnLMEnableProcess = true;
                                runningLowStateProcess = RunningState.MANUAL;
                                break;
                        }
                    });

                }
            }
        }
        /// <summary>
        /// Scales the button font with the control height. A height of 40 gives 40 / 2.5 = 16. A
        /// zero width or height leaves the previous font size unchanged.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double width = sizeInfo.NewSize.Width;
                double height = sizeInfo.NewSize.Height;

                if ((width > 0) && (height > 0))
                {
                    btnLMFontSizeProcess = height / 2.5;
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }

        /// <summary>
        /// Points the default style key at this class, so the template, and with it
        /// PART_LMButtonProcess, comes from the style defined for this type rather than for the
        /// base class.
        /// </summary>
        static LM_SSRMachineProcessControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LM_SSRMachineProcessControl), new FrameworkPropertyMetadata(typeof(LM_SSRMachineProcessControl)));
        }

        /// <summary>
        /// Finds the low-mixer button in the template, attaches the click handler, and binds the
        /// button's content, colours, enabled flag and font size to this control's dependency
        /// properties. If the template has no such part, nothing is wired, and the state setter
        /// then updates only its backing field.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // The direct cast throws if the part exists but is not a Button. The catch below
                // then logs the error, and the field keeps its previous value.
                btnLMProcess = (Button)this.GetTemplateChild("PART_LMButtonProcess");
                if (btnLMProcess != null)
                {
                    btnLMProcess.Click += btnLMProcess_Click;
                    BindingOperations.SetBinding(btnLMProcess, ContentControl.ContentProperty, new Binding() { Source = this, Path = new PropertyPath("LMTitleNameProcess") });
                    BindingOperations.SetBinding(btnLMProcess, Button.BackgroundProperty, new Binding() { Source = this, Path = new PropertyPath("b_LMColorProcess") });
                    BindingOperations.SetBinding(btnLMProcess, Button.ForegroundProperty, new Binding() { Source = this, Path = new PropertyPath("f_LMColorProcess") });
                    BindingOperations.SetBinding(btnLMProcess, Button.IsEnabledProperty, new Binding() { Source = this, Path = new PropertyPath("btnLMEnableProcess") });
                    BindingOperations.SetBinding(btnLMProcess, Button.FontSizeProperty, new Binding() { Source = this, Path = new PropertyPath("btnFontSizeProcess") });
                    // Sets the content to the same resource key that isPLCStateChange uses for the
                    // Error look, so the button shows that text until a state is assigned.
                    btnLMProcess.SetResourceReference(ContentProperty, "W0514");
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        /// <summary>
        /// CLR wrappers over the dependency properties above. The state setter and isPLCStateChange
        /// write through them, and the button bindings read the same properties.
        /// </summary>
        public string LMTitleNameProcess
        {
            get { return (string)GetValue(xTitleNameProcess); }
            set { SetValue(xTitleNameProcess, value); }
        }
        public Brush b_LMColorProcess
        {
            get { return (Brush)GetValue(xb_ColorProcess); }
            set { SetValue(xb_ColorProcess, value); }
        }
        public Brush f_LMColorProcess
        {
            get { return (Brush)GetValue(xf_ColorProcess); }
            set { SetValue(xf_ColorProcess, value); }
        }
        public bool btnLMEnableProcess
        {
            get { return (bool)GetValue(xbtnEnableProcess); }
            set { SetValue(xbtnEnableProcess, value); }
        }
        public double btnLMFontSizeProcess
        {
            get { return (double)GetValue(xbtnFontSizeProcess); }
            set { SetValue(xbtnFontSizeProcess, value); }
        }

        /// <summary>
        /// Builds the low-mixer collaborators after the base class has built its own. It creates a
        /// pause dialog owned by the main window and routes its continue, skip and cancel events to
        /// the inherited handlers. It also creates a HighMixerStation configured for the low
        /// process and routes each of its completion events to the inherited mixerStation_
        /// handlers. Finally, the button is put into the red, disabled Error look, where it stays
        /// until a state is assigned through LowMStateProcess.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            // The dialog title comes from application resource W1027. FindResource throws if the
            // key is missing, and nothing in this method catches that, so the rest of the setup
            // would not run.
            mixerLowPasuse = new HighMixerPause(Application.Current.FindResource("W1027").ToString(), HighProcessTypeEnum.LowProcess);
            mixerLowPasuse.ProcessContinue += mixerPasuse_ProcessContinue;
            mixerLowPasuse.ProcessSkip += mixerPasuse_ProcessSkip;
            mixerLowPasuse.ProcessCancel += mixerPasuse_ProcessCancel;
            //主视窗弹框
            mixerLowPasuse.Owner = Application.Current.MainWindow;

            // The L-prefixed group and item names are what set this station apart from the
            // high-mixer one. The model is passed to the station constructor on the next
            // statement.
            LowMixerGroupParamModel = new HighLowMixerGroupParamModel()
            {
                HighProcessTypeEnum = HighProcessTypeEnum.LowProcess,
                MixerProcessParameterGroupName = "LMixerProcessParameter",
                UpLoadMixerParameterGroupName = "UpLoadLMixerParameter",
                UpLoadMixerProcessParameterGroupName = "UpLoadLowMixerProcessParameter",
                ProcessStartGroupName = "LProcessStart",
                MixerResetGroupName = "LMixerReset",
                MixerProcessEndGroupName = "LMixerProcessEnd",
                MixerProcessCancelGroupName = "LMixerProcessCancel",
                MixerProcessContinueGroupName = "LMixerProcessContinue",
                MixerResetSignalGroupName = "LMixerResetSignal",
                WaitDischargeItemName = "LWaitDischarge"
            };
            // The station subscriptions below must be in place before any WriteProcess or
            // MixerResetSignalRun call, or their completion events go unhandled here.
            mixerLowStation = new HighMixerStation(LowMixerGroupParamModel);
            mixerLowStation.ProcessWriteComplete += mixerStation_ProcessWriteComplete;
            mixerLowStation.ProcessStartComplete += mixerStation_ProcessStartComplete;
            mixerLowStation.ProcessResetComplete += mixerStation_ProcessResetComplete;
            mixerLowStation.ProcessEndComplete += mixerStation_ProcessEndComplete;
            mixerLowStation.ProcessCancelComplete += mixerStation_ProcessCancelComplete;
            mixerLowStation.ProcessContinueComplete += mixerStation_ProcessContinueComplete;
            mixerLowStation.ProcessPauseComplete += mixerStation_ProcessPauseComplete;
            mixerLowStation.MixerResetSignalComplete += mixerStation_MixerResetSignalComplete;

            mixerLowStation.UpLoadReadValueComplete += mixerStation_UpLoadReadValueComplete;
            //初始化

            btnLMEnableProcess = false;
            // Starts the button in Error with red background and disabled state. The first
            // reconnect handled by isPLCStateChange then re-runs the setter with the stored IDLE
            // value.
            b_LMColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            f_LMColorProcess = new SolidColorBrush(Colors.White);
            runningLowStateProcess = RunningState.Error;
        }

        /// <summary>
        /// Runs the base reset first, then the low-mixer reset, so a system reset also returns the
        /// low stage to IDLE.
        /// </summary>
        protected override void OnSystemReset()
        {
            base.OnSystemReset();
            OnLowMixerReset();
        }
        /// <summary>
        /// Handles the main start button according to the overall runningState, which is separate
        /// from the high and low stage states. IDLE tries to start a job, Ready backs out to IDLE,
        /// RUNNING pauses and Pause resumes. Error does nothing.
        /// </summary>
        protected override void OnBtnStartClick()
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:
                        // An active LiquidStressShortage alarm blocks the start, with no message
                        // or log.
                        if (SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage)
                            return;

                        //加密狗验证
                        EncryptDogMtd mtd = new EncryptDogMtd();
                        // The dongle check must pass. A failed check also returns silently.
                        mtd.WORunEncryptDogCheck();
                        if (!mtd.EncryptDogState)
                        {
                            return;
                        }

                        // Work orders are fetched only while the high stage is IDLE; with the high
                        // stage in any other state this click does nothing. The list is cleared
                        // first so that no earlier list is reused, and Ready is entered only if at
                        // least one order came back.
                        if (runningHighStateProcess == RunningState.IDLE)
                        {
                            listWorkOrders.Clear();
                            //执行作业过站与工单状态检查
                            OnGetWorkOrder(strLineNo);
                            if (listWorkOrders.Count > 0)
                            {
                                OnSystemReadyON();
                            }

                        }
                        break;
                    case RunningState.Ready:
                        // From Ready, the overall state is set back to IDLE before SystemReset
                        // runs.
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
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        /// <summary>
        /// Rebuilds processLowNotify.listWorkOrderProcessDetails from the first work order's mixer
        /// steps, keeping only those flagged IsLowMixer. Each step starts at ProcessState 0 with
        /// ProcessContinue, so UpdateCurrentLowProcessStep picks them up in list order. An empty
        /// work-order list throws inside the try and is only logged. A work order without a step
        /// list leaves the low list as it was.
        /// </summary>
        protected override void UpdateWorkLowProcessDetail()
        {
            try
            {
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    //将装置中的数据模型和工单中的数据模型进行比较，装置中原来存在的提示取消，并更新数据模型的提示信息
                    var tableGroup = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();
                    // A new list replaces the old one, so steps from an earlier build do not
                    // remain in it.
                    SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                    WorkOrderProcessNotify workOrderProcessDetail;
                    foreach (var processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        // Steps for the high mixer are skipped; they are handled through
                        // processNotify, not processLowNotify.
                        if (!processModel.IsLowMixer)
                            continue;

                        workOrderProcessDetail = new WorkOrderProcessNotify();
                        workOrderProcessDetail.WorkOrderNo = processModel.WorkOrderNo;
                        workOrderProcessDetail.SN = processModel.SN;
                        workOrderProcessDetail.StepNo = processModel.StepNo;
                        workOrderProcessDetail.ConfigCode = processModel.ConfigCode;
                        workOrderProcessDetail.Type = processModel.Type;
                        workOrderProcessDetail.MixingTime = processModel.MixingTime;
                        workOrderProcessDetail.Temperature = processModel.Temperature;
                        workOrderProcessDetail.HighLowSpeed = processModel.HighLowSpeed;
                        workOrderProcessDetail.Condition = processModel.Condition;
                        workOrderProcessDetail.processExecute = ProcessExecute.ProcessContinue;
                        workOrderProcessDetail.ProcessState = 0;
                        if (tableGroup != null)
                        {
                            // Splits the step's comma-separated WordCode and keeps the table
                            // entries whose ControlName is in that list and whose LanguageCode
                            // contains the current UI culture name, joining their texts with a
                            // slash. For WordCode "A,B" with both codes present for the culture,
                            // the result is textA/textB in table order, not WordCode order. Codes
                            // with no match are dropped.
                            workOrderProcessDetail.ProcessMassage = string.Join("/", tableGroup.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                        }
                        SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Add(workOrderProcessDetail);
                    }
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }

        /// <summary>
        /// Overrides the high-mixer button so that starting the high stage also requires the low
        /// mixer to pass its checks. Nothing happens unless the overall state is RUNNING; the
        /// high-stage state then decides the action.
        /// </summary>
        protected override void btnHMProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the high-mixer pause-cancel flag on every click, including clicks that
                // then do nothing.
                isMixerPasuseCancel = false;
                if (runningState == RunningState.RUNNING)
                {
                    switch (runningHighStateProcess)
                    {
                        case RunningState.IDLE:
                            //将工单号和当前批次赋值
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            // The batch about to run is one past the processed count. With
                            // CurrentProcessBatch 3 the notify shows batch 4, and batch 4 is also
                            // the one whose leftovers are deleted before the run starts.
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                            UpdateWorkProcessDetail();
                            //开始检查混炼机状所有状态
                            HighMStateProcess = RunningState.Ready;
                            bool isOk = false;
                            //检查高混机器磨具是否全开 
                            if (!SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HDischargeDoorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMotorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.HMixerTemperatureTooHigh
                                && !SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal)
                            {
                                // Second high-mixer gate: the motor must be running, the feeding
                                // door open, the discharge door closed, and the control mode and
                                // remote flags set. Otherwise each false input raises its own
                                // alarm, so the operator can see which one failed.
                                if (SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough &&
                                    SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    isOk = true;
                                }
                                else
                                {
                                    SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun;
                                    SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = !SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = !SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                                    SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !SystemClass.RealTimeValue.systemParametersNotify.MainRemote;

                                }
                            }
                            if (isOk)
                            {
                                // The low-mixer gate is checked only after the high-mixer gate
                                // passed, and isOk is reset so both must pass. On failure only the
                                // motor and discharge-door alarms are raised; a false control mode
                                // or remote flag fails here without an alarm.
                                isOk = false;
                                if (!SystemClass.RealTimeValue.MachineAlarm.LDischargeDoorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMotorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.LMixerTemperatureTooHigh
                                     && !SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal)
                                {
                                    if (SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough &&
                                        SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                    {
                                        isOk = true;
                                    }
                                    else
                                    {
                                        SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun;
                                        SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough;
                                    }
                                }
                            }

                            if (isOk)
                            {
                                // Deletes leftovers for this work order and batch before the high
                                // stage is marked RUNNING and ProcessRunStart is called.
                                DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                HighMStateProcess = RunningState.RUNNING;
                                ProcessRunStart();
                            }
                            break;
                        case RunningState.Ready:
                            // Ready works as a cancel. It clears every alarm the checks above may
                            // have raised for either mixer and returns the high stage to IDLE.
                            SystemClass.RealTimeValue.MachineAlarm.HMixerHostMotorStop = false;
                            SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorNoOpenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.HMixerDischargeDoorNoOPenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.HMixerControlMode = false;
                            SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                            SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = false;
                            SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = false;
                            HighMStateProcess = RunningState.IDLE;
                            break;
                        case RunningState.RUNNING:
                            try
                            {
                                // While the high stage is running, a click only starts and shows
                                // the high-mixer chart on the chart's own dispatcher. A failure
                                // there is logged by the inner catch, and the handler carries on.
                                highMixerChart.Dispatcher.Invoke(() =>
                                {
                                    highMixerChart.ChartRun();
                                    highMixerChart.Show();
                                });
                            }
                            catch (Exception exp)
                            {
                                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
                            }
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
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        
        /// <summary>
        /// Returns the low stage to IDLE. It logs the start, clears the low-process notify data and
        /// the two low-mixer alarms, and sends the reset signal when the station exists. It then
        /// closes the pause dialog on the dialog's dispatcher. If OnChildConstructors has not
        /// created the dialog, the exception is caught and logged after the state is already IDLE.
        /// </summary>
        public override void OnLowMixerReset()
        {
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add("低混工艺复归开始");
                Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                // Disposing processLowNotify here means the step list must be rebuilt before the
                // low stage can run again.
                SystemClass.RealTimeValue.processLowNotify.Dispose();
                SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = false;
                if (mixerLowStation != null)
                {
                    mixerLowStation.MixerResetSignalRun();
                }
                LowMStateProcess = RunningState.IDLE;
                mixerLowPasuse.Dispatcher.Invoke(() =>
                {
                    mixerLowPasuse.Close();
                });
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        
        //低混机IDLE状态，检查是否存在PC讯号
        public override void PCLMixerIDEL()
        {
            try
            {
                // Acts only when the low-mixer rEnable flag and the high-mixer Measurement flag
                // are both set. rEnable is cleared and Ready raised before the checks. If the
                // checks fail, the low stage stays in Ready and later calls skip this branch until
                // PCLMixerReady sets rEnable again. If they pass, rEnable and the low Measurement
                // flag are set, the state becomes RUNNING, and high-mixer discharge starts.
                if (SystemClass.RealTimeValue.LMixerParametersNotify.rEnable)
                {
                    if (SystemClass.RealTimeValue.HMixerParametersNotify.Measurement)
                    {
                        SystemClass.RealTimeValue.processLowNotify.Dispose();
                        SystemClass.RealTimeValue.LMixerParametersNotify.rEnable = false;
                        SystemClass.RealTimeValue.LMixerParametersNotify.Ready = true;
                        //开始首先检查混炼机状所有状态
                        LowMStateProcess = RunningState.Ready;

                        //开始检查混炼机状所有状态                   
                        if (!SystemClass.RealTimeValue.MachineAlarm.LDischargeDoorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMotorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.LMixerTemperatureTooHigh
                            && !SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal)
                        {
                            if (SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough &&
                                SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                SystemClass.RealTimeValue.LMixerParametersNotify.rEnable = true;
                                SystemClass.RealTimeValue.LMixerParametersNotify.Measurement = true;
                                LowMStateProcess = RunningState.RUNNING;
                                // HighMixerDischargeRun gets false on both paths in this class
                                // that put the low stage into RUNNING.
                                HighMixerDischargeRun(false);
                            }
                            else
                            {
                                SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun;
                                SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough;
                            }
                        }
                    }                    
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }

        //低混机ready状态，检查是否存在PC讯号
        //如果PC讯号关闭，设备复位
        public override void PCLMixerReady()
        {
            try
            {
                // Undoes the Ready handshake. It sets rEnable again so PCLMixerIDEL can retry,
                // drops Ready and Measurement, clears the low-mixer alarms and returns to IDLE. It
                // checks no signal itself, so the caller decides when this runs.
                SystemClass.RealTimeValue.LMixerParametersNotify.rEnable = true;
                SystemClass.RealTimeValue.LMixerParametersNotify.Ready = false;
                SystemClass.RealTimeValue.LMixerParametersNotify.Measurement = false;
                SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = false;
                LowMStateProcess = RunningState.IDLE;              
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        //低混机RUNNING运行状态，显示低混机曲线
        public override void PCLMixerRuning()
        {
            try
            {
                // Starts and shows the low-mixer chart on the chart's dispatcher, so the call also
                // works from a worker thread.
                lowMixerChart.Dispatcher.Invoke(() =>
                {
                    lowMixerChart.ChartRun();
                    lowMixerChart.Show();
                });
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
       

        /// <summary>
        /// Click handler for the low-mixer button, switching on runningLowStateProcess as recorded
        /// by the state setter. From IDLE it starts the low stage only while both the overall
        /// process and the high stage are RUNNING. It uses the same alarm and state gate as
        /// PCLMixerIDEL but leaves the rEnable, Ready and Measurement flags untouched. Ready
        /// cancels back to IDLE, RUNNING opens the chart, and Pause, MANUAL and Error do nothing.
        /// </summary>
        private void btnLMProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the low-mixer pause-cancel flag on every click.
                isLowMixerPasuseCancel = false;
                switch (runningLowStateProcess)
                {
                    case RunningState.IDLE:
                        if (runningState == RunningState.RUNNING && runningHighStateProcess == RunningState.RUNNING)
                        {                            
                            // Clears the previous low-process notify data before the state moves
                            // to Ready.
                            SystemClass.RealTimeValue.processLowNotify.Dispose();
                            //开始首先检查混炼机状所有状态
                            LowMStateProcess = RunningState.Ready;

                            //开始检查混炼机状所有状态                   
                            if (!SystemClass.RealTimeValue.MachineAlarm.LDischargeDoorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMotorAbnormal && !SystemClass.RealTimeValue.MachineAlarm.LMixerCurrentTooHigh && !SystemClass.RealTimeValue.MachineAlarm.LMixerTemperatureTooHigh
                                && !SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal && !SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal)
                            {
                                if (SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough &&
                                    SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    LowMStateProcess = RunningState.RUNNING;
                                    HighMixerDischargeRun(false);
                                }
                                else
                                {
                                    SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun;
                                    SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough;
                                }
                            }
                        }
                        break;
                    case RunningState.Ready:
                        SystemClass.RealTimeValue.MachineAlarm.LMixerHostMotorStop = false;
                        SystemClass.RealTimeValue.MachineAlarm.LMixerDischargeDoorNoOPenEnough = false;
                        LowMStateProcess = RunningState.IDLE;
                        break;
                    case RunningState.RUNNING:
                        try
                        {
                            lowMixerChart.Dispatcher.Invoke(() =>
                            {
                                lowMixerChart.ChartRun();
                                lowMixerChart.Show();
                            });
                        }
                        catch (Exception exp)
                        {
                            Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
                        }
                        break;
                    case RunningState.Pause:
                        break;
                    case RunningState.MANUAL:
                        break;
                    case RunningState.Error:
                        break;
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        /// <summary>
        /// 取消程序执行
        /// </summary>
        protected override void LowMixerProcessCancel()
        {
            // The cancel is sent to the machine only when MixerControlMode is set. Otherwise it is
            // logged as not executable and nothing else changes.
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add("高混新批次排料，工艺复归PC交握讯号执行开始");
                    Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                    if (mixerLowStation != null)
                    {
                        // The current step is marked ProcessCancel before the reset signal goes
                        // out, so the step already carries that mark when the station reports the
                        // reset.
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute = ProcessExecute.ProcessCancel;
                        mixerLowStation.MixerResetSignalRun();
                    }
                }
                else
                {
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add("本控端，工艺复归PC交握讯号无法执行");
                    Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        protected override void LowMixerProcessStart(bool isNewStart)
        {
            // isNewStart only chooses which line is logged. Both paths record any pending
            // high-mixer discharge batch and then load and write the next step.
            try
            {
                //工艺开始启动
                if (isNewStart)
                {
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add("低混工艺重新开始，更新工艺明细");
                    Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                }
                else
                {
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add("低混工艺新批次开始，不更新工艺明细");
                    Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                }

                if (SystemClass.RealTimeValue.processNotify.HighDischargeBatch > 0)
                {
                    // A pending high-mixer discharge batch is moved into the low batch list and
                    // then zeroed, so the same batch is not added twice.
                    SystemClass.RealTimeValue.processLowNotify.LowBatchList.Add(SystemClass.RealTimeValue.processNotify.HighDischargeBatch);
                    SystemClass.RealTimeValue.processNotify.HighDischargeBatch = 0;
                    // Copies the first five list entries into LowBatch1 to LowBatch5. For a list
                    // of [7, 8] after adding 8, LowBatch1 is 7 and LowBatch2 is 8. Entries after
                    // the fifth are not copied.
                    for (int i = 0; i < SystemClass.RealTimeValue.processLowNotify.LowBatchList.Count; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                SystemClass.RealTimeValue.processLowNotify.LowBatch1 = SystemClass.RealTimeValue.processLowNotify.LowBatchList[0];
                                break;
                            case 1:
                                SystemClass.RealTimeValue.processLowNotify.LowBatch2 = SystemClass.RealTimeValue.processLowNotify.LowBatchList[1];
                                break;
                            case 2:
                                SystemClass.RealTimeValue.processLowNotify.LowBatch3 = SystemClass.RealTimeValue.processLowNotify.LowBatchList[2];
                                break;
                            case 3:
                                SystemClass.RealTimeValue.processLowNotify.LowBatch4 = SystemClass.RealTimeValue.processLowNotify.LowBatchList[3];
                                break;
                            case 4:
                                SystemClass.RealTimeValue.processLowNotify.LowBatch5 = SystemClass.RealTimeValue.processLowNotify.LowBatchList[4];
                                break;
                        }
                    }
                }

                //初始化下载工艺讯号                
                LowProcessInit();
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }
        /// <summary>
        /// 更新当前工步
        /// </summary>
        protected override bool UpdateCurrentLowProcessStep()
        {
            // Moves the first pending step (ProcessState 0) to 10, copies it into
            // processLowNotify.CurrentProcess and returns true. With no pending step, or no list,
            // it returns false and CurrentProcess keeps the previous step. The display refresh
            // below runs in either case and uses whatever CurrentProcess now holds.
            bool flag = false;
            try
            {
                if (SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    // Steps are taken in list order, which is the order UpdateWorkLowProcessDetail
                    // built them from the work order.
                    WorkOrderProcessNotify currentProcessDetail = SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Where(ps =>  ps.ProcessState == 0).FirstOrDefault();
                    //设定待执行的工序的状态为已加载到机台中执行中
                    if (currentProcessDetail != null)
                    {
                        // State 10 marks the step as loaded; UpdateCurrentLowProcessComplete later
                        // moves every step in state 10 to 20.
                        currentProcessDetail.ProcessState = 10;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.WorkOrderNo = currentProcessDetail.WorkOrderNo;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN = currentProcessDetail.SN;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.StepNo = currentProcessDetail.StepNo;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ConfigCode = currentProcessDetail.ConfigCode;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type = currentProcessDetail.Type;
                        // MixingTime and Temperature reach decimal through their string forms via
                        // double, using the current culture for both formatting and parsing.
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(currentProcessDetail.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(currentProcessDetail.Temperature.ToString()).ToString());
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.HighLowSpeed = currentProcessDetail.HighLowSpeed;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Condition = currentProcessDetail.Condition;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.processExecute = currentProcessDetail.processExecute;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessState = currentProcessDetail.ProcessState;
                        SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage = currentProcessDetail.ProcessMassage;

                        flag = true;

                        UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }

                // For a step of Type 27 the display is refreshed only once the low batch list
                // holds exactly Mtd.LowMixerBatch entries; with 2 entries and a LowMixerBatch of
                // 3, nothing is refreshed. Any other type refreshes at once.
                if (SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type == 27)
                {
                    if (SystemClass.RealTimeValue.processLowNotify.LowBatchList.Count() == Mtd.LowMixerBatch)
                    {
                        SystemClass.RealTimeValue.processLowNotify.UpdateShowLowProcess();
                    }
                    else
                    {

                    }
                }
                else
                {
                    SystemClass.RealTimeValue.processLowNotify.UpdateShowLowProcess();
                }               
            }
            catch (Exception exp)
            {
                // Any exception makes the method report that no step was loaded, though a step may
                // already have been moved to state 10.
                flag = false;
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
            return flag;
        }

        /// <summary>
        /// 初始化下载工艺讯号
        /// </summary>
        private void LowProcessInit()
        {
            // Loads the next pending step and, if one was loaded, writes it to the machine through
            // the station. When no step is pending, nothing is written and only the first log line
            // appears.
            try
            {
                ArrayList arrayList = new ArrayList();
                arrayList.Add("当前工艺信息，初始化开始");
                Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                if (UpdateCurrentLowProcessStep())
                {
                    arrayList = new ArrayList();
                    arrayList.Add("当前工艺信息，初始化完成");
                    Log.GetIns().WriteReadmeLog(arrayList, Log.LogType.Process, ProcessLowLogName);
                    if (mixerLowStation != null)
                    {
                        mixerLowStation.WriteProcess();
                    }
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
        }

        /// <summary>
        ///  低混机当前工步执行完成
        /// </summary>
        protected override bool UpdateCurrentLowProcessComplete()
        {
            // Marks every step in state 10 as finished (20). Returns true whenever the list exists
            // and has entries, even if no step was in state 10. Returns false only for a missing
            // or empty list or an exception.
            bool flag = false;
            try
            {
                if (SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify currentProcessDetail = SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    //设定正在运行的工序的状态为执行完成
                    if (currentProcessDetail != null)
                    {
                        // Every step in state 10 is moved, not only the first, so a list with more
                        // than one loaded step is fully settled.
                        SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss => pss.ProcessState = 20);
                    }
                    flag = true;
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception exp)
            {
                flag = false;
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
            return flag;
        }

        /// <summary>
        /// 整个工艺是否已经执行完成
        /// </summary>
        protected override bool CurrentLowProcessIsEnd()
        {
            // True only when the list has entries and none of them is pending (0) or loaded (10).
            // The outcome rests on the count of such steps: one step still at 0 gives false. An
            // empty or missing list counts as not finished.
            bool flag = false;
            try
            {
                if (SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    if (SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (SystemClass.RealTimeValue.processLowNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception exp)
            {
                flag = false;
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }
            return flag;
        }

        /// <summary>
        /// Runs the base handling first, then updates the low-mixer button. Setting the Error look
        /// leaves _LowMStateProcess untouched, which is what lets a reconnect restore the earlier
        /// look. Without a button, neither branch changes anything visible or changes
        /// runningLowStateProcess.
        /// </summary>
        protected override void isPLCStateChange(bool isConnection)
        {
            try
            {
                base.isPLCStateChange(isConnection);

                if (isConnection)
                {
                    if (runningLowStateProcess == RunningState.Error)
                    {
                        // Assigning the property to itself re-runs the setter with the stored
                        // state. A low stage that was RUNNING before the link dropped shows
                        // RUNNING again, and right after OnChildConstructors the stored IDLE
                        // replaces the red start-up look.
                        LowMStateProcess = LowMStateProcess;
                    }
                }
                else
                {
                    // The Error look is applied only once per disconnection, since a low stage
                    // already in Error skips this branch.
                    if (runningLowStateProcess != RunningState.Error)
                    {
                        if (btnLMProcess != null)
                        {
                            // The Error state, the disabled flag and the red colours are all set
                            // in one dispatcher call, using the same content key applied in
                            // OnApplyTemplate.
                            btnLMProcess.Dispatcher.Invoke(() =>
                            {
                                btnLMProcess.SetResourceReference(ContentProperty, "W0514");
                                runningLowStateProcess = RunningState.Error;
                                btnLMEnableProcess = false;
                                b_LMColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                f_LMColorProcess = new SolidColorBrush(Colors.White);
                            });
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, Log.LogType.IO);
            }

        }
    }
}
