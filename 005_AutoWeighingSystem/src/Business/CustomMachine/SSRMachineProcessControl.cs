/*
 * Drives an internal mixer's recipe steps from a WPF machine control, alongside the main-scale and
 * rubber-scale weighing of the SSRMachine base. MixerStation completion events form a chain: a
 * step is marked active and written, the write-complete handler starts it, and the start-complete
 * handler either calls a scale to feed or advances at once. Scale discharge completions call
 * UpdateProcessStateAndNextProcess, which closes the step, accounts batches, and either writes the
 * next step or ends the batch through MixerProcessEnd. Handlers share
 * SystemClass.RealTimeValue.processNotify, listWorkOrders and the feeding queues, and a background
 * loop samples live mixer values every ten seconds while running.
 */
using Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using AutoScale.Model;
using AutoScale.Model.XML;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using System.Collections.Generic;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.WindowsForm;
using System.Linq;
using System.Collections;
using DeviceService.Device;
using System.Threading.Tasks;
using System.Threading;
using System.ComponentModel;
using AutoScale.Model.AWS;
using LogType = Common.Log.LogType;
using WorkOrderModel = AutoScale.Model.WorkOrderModel;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// The control template must contain a Button named PART_ButtonProcess. OnApplyTemplate fetches
    /// it, and while it is absent btnProcess stays null, so every button update in the
    /// MStateProcess setter and the PLC state handler is skipped.
    /// </summary>
    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]
    public class SSRMachineProcessControl : SSRMachine
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList readmeLogstr;
        /// <summary>
        /// Created in OnChildConstructors, and every mixer handler below is wired to one of its
        /// completion events. Most calls into it check for null, but OnMixerReset does not, so
        /// OnChildConstructors must have run before a mixer reset is requested.
        /// </summary>
        protected MixerStation mixerStation;

        /// <summary>
        /// 密炼机暂停窗口
        /// </summary>
        private MixerPause mixerPasuse;

        /// <summary>
        /// 自动称量远程呼叫窗口
        /// </summary>
        private AutomaticScaleRemote CallRemote;

        /// <summary>
        /// 密炼机实时监控窗口
        /// </summary>
        private MixerChart mc;

        /// <summary>
        /// 工艺按钮
        /// </summary>
        private Button btnProcess;

        /// <summary>
        /// 密炼机暂停或结束时使用
        /// </summary>
        private bool isMixerPasuse = false;

        /// <summary>
        /// Mirror of the process state that the branching code reads: the start button, the process
        /// button and the data-collection loop. It starts as Error and is forced back to Error in
        /// OnChildConstructors and on a PLC disconnect. Otherwise it changes only inside the
        /// MStateProcess setter's dispatcher callback, so it keeps its old value when no button
        /// exists to restyle.
        /// </summary>
        public RunningState runningStateProcess = RunningState.Error;
        /// <summary>
        /// 机台运转设备
        /// </summary>
        public RunningState MStateProcess
        {
            // Returns the stored state, which keeps the last assigned value even while the button
            // shows the error look after a PLC disconnect. The reconnect handler relies on this to
            // restore the earlier state.
            get
            {
                return _MStateProcess;
            }
            // The setter stores the state and restyles the button: label from a resource key,
            // title text, background, foreground, enabled flag and runningStateProcess. It has no
            // equality check, so assigning the current value re-applies the whole look. The PLC
            // reconnect handler uses this to leave the error look.
            set
            {
                // Stored first, so the getter reports the new state even when there is no button
                // to restyle.
                _MStateProcess = value;
                if (btnProcess != null)
                {
                    // Dispatcher.Invoke runs the block synchronously on the button's UI thread.
                    // Callers on device threads therefore see runningStateProcess updated once the
                    // setter returns, and the dependency property writes happen on the thread that
                    // owns them.
                    btnProcess.Dispatcher.Invoke(new Action(() =>
                    {
                        // Only IDLE, Ready, RUNNING, Pause and MANUAL have cases. Any other value,
                        // such as Error, leaves the button and runningStateProcess as they were;
                        // the error look comes only from OnChildConstructors and the PLC
                        // disconnect path.
                        switch (value)
                        {
                            case RunningState.IDLE:
                                // SetResourceReference makes Content a local resource reference,
                                // which takes the place of the TitleNameProcess binding made in
                                // OnApplyTemplate. The label shown comes from the resource key,
                                // while TitleNameProcess still changes for anything else bound to
                                // it.
                                btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0510");
                                TitleNameProcess = "IDLE";
                                // IDLE and Pause use the same background and differ only in
                                // foreground, white for IDLE and black for Pause.
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.White);
                                // Each of the five handled states enables the button; only the
                                // error look disables it.
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.IDLE;
                                break;
                            case RunningState.Ready:
                                btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0511");
                                TitleNameProcess = "READY";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0, 51, 153));
                                f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Ready;
                                break;
                            case RunningState.RUNNING:
                                btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0512");
                                TitleNameProcess = "RUNNING";
                                // RUNNING and MANUAL share this background; RUNNING uses a black
                                // foreground and MANUAL a white one.
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.RUNNING;
                                break;
                            case RunningState.Pause:
                                btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0513");
                                TitleNameProcess = "PAUSE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = RunningState.Pause;
                                break;
                            case RunningState.MANUAL:
                                {
                                    btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0515");
                                    TitleNameProcess = "MANUAL";
                                    b_ColorProcess = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                    f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.White);
                                    btnEnableProcess = true;
                                    runningStateProcess = RunningState.MANUAL;
                                    break;
                                }
                        }
                    }));


                }
            }
        }
        /// <summary>
        /// 私有字段密炼机状态
        /// </summary>
        private RunningState _MStateProcess = RunningState.IDLE;

        /// <summary>
        /// Keeps the process button's font in proportion to the control: the new height divided by
        /// 2.5 becomes btnFontSizeProcess. A control 50 pixels high gets 20-point text, and one 30
        /// pixels high gets 12.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)//尺寸更改时
        {
            // The base layout handling runs before the early return below, so it still happens for
            // zero-sized changes.
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double itemWidth = sizeInfo.NewSize.Width;
                double itemHeight = sizeInfo.NewSize.Height;

                // A collapsed or not-yet-measured control reports a zero size; returning here
                // keeps the last font size instead of setting it to zero or a negative value.
                if (itemWidth <= 0 || itemHeight <= 0)
                   {
                return; }

                btnFontSizeProcess = (itemHeight / 2.5);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a layout pass never throws out of the
                // control.
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }

        #region 依赖属性
        /// <summary>
        /// 依赖属性
        /// </summary>
        public static readonly DependencyProperty xTitleNameProcess = DependencyProperty.Register("TitleNameProcess", typeof(string), typeof(SSRMachineProcessControl), new PropertyMetadata("IDEL", (p, args) =>
        {
            // Change callback for TitleNameProcess, which is registered with the default string
            // "IDEL". It writes the new value back through the CLR wrapper; WPF raises no change
            // for an equal value, so this does not loop. The four properties below follow the same
            // pattern.
            SSRMachineProcessControl c = (SSRMachineProcessControl)p;
            c.TitleNameProcess = (string)args.NewValue;
        }));
        /// <summary>
        /// 按钮背景色
        /// </summary>
        public static readonly DependencyProperty xb_ColorProcess = DependencyProperty.Register("b_ColorProcess", typeof(Brush), typeof(SSRMachineProcessControl), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4)), (p, args) =>
        {
            // Background brush. Its default matches the IDLE and Pause background, but
            // OnChildConstructors replaces it with the red error look until a state is applied.
            SSRMachineProcessControl c = (SSRMachineProcessControl)p;
            c.b_ColorProcess = (Brush)args.NewValue;
        }));
        /// <summary>
        /// 按钮前景色
        /// </summary>
        public static readonly DependencyProperty xf_ColorProcess = DependencyProperty.Register("f_ColorProcess", typeof(Brush), typeof(SSRMachineProcessControl), new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.White), (p, args) =>
        {
            // Foreground brush, white by default and in the error look.
            SSRMachineProcessControl c = (SSRMachineProcessControl)p;
            c.f_ColorProcess = (Brush)args.NewValue;
        }));

        /// <summary>
        /// 按钮是否可用
        /// </summary>
        public static readonly DependencyProperty xbtnEnableProcess = DependencyProperty.Register("btnEnableProcess", typeof(bool), typeof(SSRMachineProcessControl), new PropertyMetadata(true, (p, args) =>
        {
            // Enabled flag bound to the button's IsEnabled. OnChildConstructors sets it false, and
            // each state the MStateProcess setter handles turns it back on.
            SSRMachineProcessControl c = (SSRMachineProcessControl)p;
            c.btnEnableProcess = (bool)args.NewValue;
        }));

        /// <summary>
        /// Font size bound to the button; it stays 12.0 until OnRenderSizeChanged computes a value
        /// from the control height.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSizeProcess = DependencyProperty.Register("btnFontSizeProcess", typeof(double), typeof(SSRMachineProcessControl), new PropertyMetadata(12.0, (p, args) =>
        {
            SSRMachineProcessControl c = (SSRMachineProcessControl)p;
            c.btnFontSizeProcess = (double)args.NewValue;
        }));

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the implicit style for this type instead of
        /// the base class's; that style supplies the template containing PART_ButtonProcess.
        /// </summary>
        static SSRMachineProcessControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SSRMachineProcessControl), new FrameworkPropertyMetadata(typeof(SSRMachineProcessControl)));
        }
        /// <summary>
        /// Runs when the template is applied. It finds the button, hooks its click, and binds its
        /// content, colors, enabled state and font size to this control's dependency properties. It
        /// then shows the label for resource key "W0514", the same key the disconnected state uses.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null when the part is absent. A part of another type
                // throws on the cast, and the catch below logs it.
                btnProcess = (Button)this.GetTemplateChild("PART_ButtonProcess");
                if (btnProcess != null)
                {
                    // The click handler is attached to whichever button the current template
                    // supplies.
                    btnProcess.Click += new RoutedEventHandler(btnProcess_Click);
                    #region 绑定属性
                    // Source = this ties each binding to the control itself, independent of the
                    // button's DataContext.
                    btnProcess.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("TitleNameProcess") { Source = this });
                    btnProcess.SetBinding(Control.BackgroundProperty, new System.Windows.Data.Binding("b_ColorProcess") { Source = this });
                    btnProcess.SetBinding(Control.ForegroundProperty, new System.Windows.Data.Binding("f_ColorProcess") { Source = this });
                    btnProcess.SetBinding(UIElement.IsEnabledProperty, new System.Windows.Data.Binding("btnEnableProcess") { Source = this });
                    btnProcess.SetBinding(Button.FontSizeProperty, new System.Windows.Data.Binding("btnFontSizeProcess") { Source = this });
                    #endregion
                    // Set after the bindings, so this resource label replaces the TitleNameProcess
                    // binding until MStateProcess assigns another key.
                    btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0514");
                }


            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }

        /// <summary>
        /// 状态显示
        /// </summary>
        public string TitleNameProcess
        {
            // The wrappers go through GetValue and SetValue, which must run on the control's
            // thread. This is why MStateProcess and the PLC state handler marshal through the
            // dispatcher before assigning them.
            get { return (string)this.GetValue(xTitleNameProcess); }
            set { this.SetValue(xTitleNameProcess, value); }
        }
        /// <summary>
        /// 按钮背景色
        /// </summary>
        public Brush b_ColorProcess
        {
            get { return (Brush)this.GetValue(xb_ColorProcess); }
            set { this.SetValue(xb_ColorProcess, value); }
        }
        /// <summary>
        /// 按钮前景色
        /// </summary>
        public Brush f_ColorProcess
        {
            get { return (Brush)this.GetValue(xf_ColorProcess); }
            set { this.SetValue(xf_ColorProcess, value); }
        }
        /// <summary>
        /// 按钮是否可用
        /// </summary>
        public bool btnEnableProcess
        {
            get { return (bool)this.GetValue(xbtnEnableProcess); }
            set { this.SetValue(xbtnEnableProcess, value); }

        }
        /// <summary>
        /// 按钮上的字体大小
        /// </summary>
        public double btnFontSizeProcess
        {
            get { return (double)this.GetValue(xbtnFontSizeProcess); }
            set { this.SetValue(xbtnFontSizeProcess, value); }
        }

        #endregion


        /// <summary>
        /// Builds the helper windows and the mixer station, wires every mixer completion event to
        /// the chain in this class, starts the data-collection loop, and puts the button into its
        /// disabled error look. The button keeps that look until MStateProcess is assigned, or
        /// until a PLC connected report arrives while runningStateProcess is Error.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            mixerPasuse = new MixerPause() { };
            mixerPasuse.ProcessContinue += new MixerPause.WindowEventArgs(mixerPasuse_ProcessContinue);
            mixerPasuse.ProcessSkip += new MixerPause.WindowEventArgs(mixerPasuse_ProcessSkip);
            mixerPasuse.ProcessCancel += new MixerPause.WindowEventArgs(mixerPasuse_ProcessCancel);
            // With the main window as owner, the pause window stays in front of it and is
            // minimized and closed along with it.
            mixerPasuse.Owner = Application.Current.MainWindow;

            CallRemote = new AutomaticScaleRemote() { };
            CallRemote.Owner = Application.Current.MainWindow;

            mc = new MixerChart() { };
            mc.Owner = Application.Current.MainWindow;

            #region 密炼机相关事件

            // The station is created here once. Its events are the only way the step chain moves,
            // so removing a subscription stalls the matching stage of every batch.
            mixerStation = new MixerStation();
            mixerStation.PLCStateComplete += new MixerStation.MixerStationEventArgs(mixerStation_PLCStateComplete);
            // ProcessStartComplete decides, by step type, whether a scale is called or the next
            // step follows at once.
            mixerStation.ProcessStartComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessStartComplete);
            mixerStation.ProcessResetComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessResetComplete);
            mixerStation.ProcessEndComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessEndComplete);
            mixerStation.ProcessCancelComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessCancelComplete);
            mixerStation.ProcessContinueComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessContinueComplete);
            mixerStation.ProcessWriteComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessWriteComplete);
            mixerStation.ProcessPauseComplete += new MixerStation.ScaleEventArgs(mixerStation_ProcessPauseComplete);
            // The handshake-reset event leads into ProcessResetRun, which both a pause-window
            // cancel and OnMixerReset pass through.
            mixerStation.MixerResetSignalComplete += new MixerStation.ScaleEventArgs(mixerStation_MixerResetSignalComplete);
            //新添加工艺参数实时更新事件增加
            mixerStation.UpLoadReadValueComplete += new MixerStation.ProcessParameterEventArgs(mixerStation_UpLoadReadValueComplete);

            // Each call starts another endless sampling task, so this constructor step must run
            // once per control.
            AddProcessDataCollectionRealTime();
            #endregion

            // The disabled red look matches the PLC disconnect look. Because runningStateProcess
            // is Error, a later connected report from the station re-applies the stored state,
            // IDLE by default.
            btnEnableProcess = false;

            b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.White);

            runningStateProcess = RunningState.Error;
        }

        #region 工单自动检索设定，自动称量主界面
        /// <summary>
        /// Called when the PLC reports automatic running. The first work order's batch formula is
        /// loaded, and main-scale metering starts if the formula can be used. With a rubber scale,
        /// the rubber formula for the same order is reloaded, and rubber metering starts when a
        /// section has its formula downloaded and none is discharging. If either scale started, the
        /// machine goes RUNNING, order state 2 is written and the start LED command is sent;
        /// otherwise it goes IDLE and system ready is dropped.
        /// </summary>
        protected override void OnPLCRunning()//PLC自动运行
        {

            #region 密炼机出来的最开始位置，PC自动称量已ready
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    bool isCanToProcess = false;
                    // UpdateCurrentBatchFormula is given the first order's line number and reports
                    // whether a batch can be sent to the main scale.
                    bool IsCanToMixer = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);//初始化第一批工单
                    if (IsCanToMixer)
                    {
                        isCanToProcess = true;
                        BatchStartMetering();
                    }


                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // The previous rubber order is disposed before it is reloaded by order
                            // number, so sections from an earlier order are not kept.
                            CurrentRubberWorkOrder.Dispose();
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Rubber metering starts only with at least one DownloadFormula section
                        // and no Discharge section. Sections [DownloadFormula, DownloadFormula]
                        // start it; [DownloadFormula, Discharge] do not.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isCanToProcess = true;
                                OnRubberMeteringRun();
                            }
                        }

                    }
                    // Either scale alone is enough to switch the machine to RUNNING and mark the
                    // order started.
                    if (isCanToProcess)
                    {
                        try
                        {
                            MState = RunningState.RUNNING;
                            // Order state 2 is written for the first order only.
                            OnUpdateWorkOrderState(new WorkOrderModel { OrderState = 2, WorkOrderNo = listWorkOrders[0].WorkOrderNo });

                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            // A failure here is logged as an alarm, and the RUNNING state set just
                            // before stays in place.
                            Log.GetIns().WriteErrorLog(ex, LogType.警报信息);
                        }
                    }
                    else
                    {
                        // Neither scale could begin, so the machine returns to IDLE and drops
                        // system ready.
                        MState = RunningState.IDLE;
                        OnSystemReadyOFF();
                    }

                }
                else
                {
                    // With no orders loaded, the PLC run request only turns system ready off.
                    OnSystemReadyOFF();
                }

            }
            catch (Exception ex) { Log.GetIns().WriteErrorLog(ex, LogType.自动生产); }

            #endregion
        }

        /// <summary>
        /// Process recipes are requested for all loaded orders, but only the first order receives
        /// its own rows of the first result table. An empty result leaves its previous list in
        /// place.
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                #region 密炼机自动称量工单,工艺检索
                // Orders are loaded for the given line numbers first; recipe rows are requested
                // only when at least one order is present.
                GetWorkOrder(strLineNo);
                if (listWorkOrders.Count > 0)
                {
                    // One query carries every loaded order number, and only the first table of the
                    // result is read.
                    DataSet dataSet = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (dataSet.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dataSet.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();                   //当前工单之后的工艺参数
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the mixer's step list from the first order's recipe. Each recipe row becomes a
        /// WorkOrderProcessNotify in state 0, with execute mode ProcessContinue and a localized
        /// step text. The finished list is passed to UpdatelistWorkOrderProcessNotifys. If the
        /// first order has no recipe list, the previous step list stays; an empty order list throws
        /// on the index and is only logged.
        /// </summary>
        protected override void UpdateWorkProcessDetail()
        {
            #region 升舵年第一个工艺

            try
            {
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    // The "ProcessConfigTable" word-code group supplies the step texts. If no such
                    // group is configured, ProcessMassage is left unset for every step.
                    WordCodeGroupModel wordCodeGroupModel = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                    // A new list replaces the old one instead of clearing it, so code still
                    // holding the old list keeps the old steps.
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                    foreach (MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        WorkOrderProcessNotify workOrderProcessDetails = new WorkOrderProcessNotify();
                        workOrderProcessDetails.Condition = processModel.Condition;
                        workOrderProcessDetails.ConfigCode = processModel.ConfigCode;

                        workOrderProcessDetails.DownTime = processModel.DownTime;
                        workOrderProcessDetails.MixingTime = processModel.MixingTime;
                        workOrderProcessDetails.Pressure = processModel.Pressure;
                        // Every step starts in continue mode. The pause window's skip and cancel
                        // later change only the active copy in CurrentProcess.
                        workOrderProcessDetails.processExecute = ProcessExecute.ProcessContinue;
                        if (wordCodeGroupModel != null)
                            workOrderProcessDetails.ProcessMassage = string.Join("/", wordCodeGroupModel.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                        // State 0 marks a waiting step. UpdateCurrentProcessStep moves the first
                        // waiting step to 10, and UpdateCurrentProcessComplete moves 10 to 20.
                        workOrderProcessDetails.ProcessState = 0;
                        workOrderProcessDetails.SN = processModel.SN;
                        workOrderProcessDetails.Speed = processModel.Speed;
                        workOrderProcessDetails.StepNo = processModel.StepNo;
                        workOrderProcessDetails.Temperature = processModel.Temperature;
                        workOrderProcessDetails.TippingBucketTime = processModel.TippingBucketTime;
                        workOrderProcessDetails.Type = processModel.Type;
                        workOrderProcessDetails.UpTime = processModel.UpTime;
                        workOrderProcessDetails.WorkOrderNo = processModel.WorkOrderNo;
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(workOrderProcessDetails);
                    }
                    #region 更新工艺步序
                    // The rebuilt list is handed on once, after every step has been added.
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            #endregion
        }

        /// <summary>
        /// Acts on the machine state: IDLE tries to start, Ready cancels back to IDLE with a system
        /// reset, RUNNING requests a pause, and Pause releases it. Error and any other state do
        /// nothing.
        /// </summary>
        protected override void OnBtnStartClick()//开始按钮操作
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:

                        // A liquid pressure shortage alarm blocks the start silently, without a
                        // log entry.
                        if (SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage) return;

                        // A new check object is made on each click. WORunEncryptDogCheck sets
                        // EncryptDogState, and a false state ends the start without a log entry.
                        EncryptDogMtd dog = new EncryptDogMtd();
                        dog.WORunEncryptDogCheck();
                        if (!dog.EncryptDogState) return;

                        // Orders are reloaded only while the mixer process side is IDLE. A start
                        // while the mixer is Ready, RUNNING or in another state is ignored.
                        if (runningStateProcess == RunningState.IDLE)
                        {
                            // The list is cleared first, so that when no order is found it stays
                            // empty and system ready is not turned on.
                            listWorkOrders.Clear();
                            OnGetWorkOrder(strLineNo);

                            if (listWorkOrders.Count > 0)
                            {
                                OnSystemReadyON();
                            }
                        }

                        break;
                    case RunningState.Ready:
                        // MState goes to IDLE before the reset is issued.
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
            catch (Exception ex) { Log.GetIns().WriteErrorLog(ex, LogType.自动生产); }
        }
        #region 称量密炼机工艺相关的方法
        /// <summary>
        /// 排料叫料
        /// </summary>
        private void ProcessCallHost()
        {
            // In remote mode the mixer calls the main scale for the first line. A queue entry is
            // added once per line number, and the discharge judgment runs so material already
            // weighed can discharge at once. Nothing happens in local mode, with no line numbers,
            // or when the line is already queued. The queue is cleared after the discharge
            // completes or when the step is skipped.
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (strLineNo.Length > 0)
                    {
                        // The queue guards against a second call for the same line while one is
                        // pending.
                        if (!(FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0])))
                        {
                            FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });
                            MeteringCompleteDischargeJudge();
                        }
                    }

                }
            }
            catch (Exception ex) { Log.GetIns().WriteErrorLog(ex, LogType.自动生产); }
        }
        /// <summary>
        /// 胶排料叫料
        /// </summary>
        private void ProcessCallRubber()
        {
            // The rubber call uses the fixed key "Rubber", so at most one rubber call is pending.
            // The entry is added before OnRubberDischargeRun because that method acts only when
            // the queue is not empty. Local mode does nothing here.
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (!(RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber")))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                        OnRubberDischargeRun();
                    }
                }
            }
            catch (Exception ex) { Log.GetIns().WriteErrorLog(ex, LogType.自动生产); }
        }
        /// <summary>
        /// Runs the base judgment, then, for steps of type 2 or 3, asks DischargeJudge whether the
        /// main scale can discharge and at which step. If the mixer has already called, discharge
        /// starts now. If not, the discharge-ready light is turned on, and discharge waits until
        /// ProcessCallHost queues a call and runs this method again.
        /// </summary>
        protected override void MeteringCompleteDischargeJudge()
        {
            base.MeteringCompleteDischargeJudge();

            try
            {
                // Other step types leave this method here. A null CurrentProcess throws on this
                // test and is logged below.
                if (!(SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3)) return;
                int Step = 0;
                if (DischargeJudge(out Step))
                {
                    // The step found by DischargeJudge is kept in AutoScaleStep for the discharge
                    // call.
                    AutoScaleStep = Step;
                    if (FeedingSelectQueue.Count > 0)
                    {
                        MainSacleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        // A fresh list is made before each run-log write, so each WriteReadmeLog
                        // call receives only the lines just added. Every method in this class
                        // shares the one field for this.
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("没有排料讯号");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                        // Checking the light first sends the ready-on command only while the light
                        // is off.
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();

                        }

                    }

                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }

        }
        protected override void MainSacleDischarge(int Step)
        {
            base.MainSacleDischarge(Step);

        }
        /// <summary>
        /// A discharge call made while the mixer is not in control mode and the main scale is
        /// local. The line is queued only when DischargeJudge finds a step, and discharge then
        /// starts at once, so a refused call leaves no queue entry and can be repeated.
        /// </summary>
        protected override void OnCallA()//远程叫料
        {
            base.OnCallA();

            try
            {
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (strLineNo.Length > 0)
                    {
                        if (!(FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0])))
                        {
                            int Step = 0;
                            if (DischargeJudge(out Step))
                            {
                                AutoScaleStep = Step;
                                FeedingSelectQueue.Add(new CallSelectModel { LineNo = strLineNo[0] });
                                MainSacleDischarge(AutoScaleStep);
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 排料结束
        /// </summary>
        protected override void OnALLScaleDischargeComplete()
        {
            // Handles the end of a main-scale discharge. Batch weight is the sum of ActualValue
            // over every detail of every auto-discharge scale formula; two scales totalling 12.5
            // and 7.5 give 20. A complete batch is recorded in local mode, then either the order
            // ends or the next batch is loaded and metered. Finally the lights are switched off,
            // the call queue is cleared, and in remote mode the mixer step advances.
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                decimal CollectOuput = 0;
                bool isComplete = true;
                //计算总重
                foreach (ScaleFormulaModel scaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // One section not yet DischargeComplete marks the batch incomplete and stops
                    // the loop, leaving the sum partial. The sum is used only when the batch is
                    // complete.
                    if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isComplete = false;
                        break;
                    }
                    foreach (SectionFormulaModel sectionFormulas in scaleFormula.listSectionFormulas)
                    {
                        CollectOuput += sectionFormulas.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }



                if (isComplete)
                {
                    #region 更新工单完成批次至本地数据库
                    // Completion and the finish batch are written only in local mode with orders
                    // loaded. A failure is logged as an alarm and the flow continues.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {

                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                                workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                                workOrderCompletionModel.BatchWeight = CollectOuput;
                                AddWorkOrderCompletion(workOrderCompletionModel);
                                bool result = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            }
                            catch (Exception exc)
                            {

                                Log.GetIns().WriteErrorLog(exc, LogType.警报信息);
                            }
                        }
                    }
                    #endregion
                    //工单全部称重完成
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))//工单全部称重在计量磅上完成
                    {
                        //界面显示完成，PC Ready Off
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            readmeLogstr = new ArrayList();
                            readmeLogstr.Add("主磅计量结束");
                            Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                        }
                        // The order ends once CurrentBatch has reached FinishBatch: with
                        // FinishBatch 5, CurrentBatch 5 ends it and CurrentBatch 4 loads the next
                        // batch. Here the end check runs in both modes, whereas
                        // ALLScaleDischargeComplete runs it only in local mode.
                        LocalWorkOrderEnd(true);

                    }
                    else//即将执行下一批次
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // UpdateCurrentBatchFormula prepares the next batch, and metering
                            // starts only if it reports the batch can go.
                            bool IsCanToMixer = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (IsCanToMixer)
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
                }

                // Each light is turned off only if lit, so no command is sent for a light already
                // off.
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeOFF();
                }
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    OnADischargeReadyOFF();
                }

                // Clearing the queue lets the mixer's next call for this line be queued again.
                FeedingSelectQueue.Clear();
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // In remote mode the end of the main-scale discharge completes the mixer's
                    // feeding step and moves to the next one.
                    UpdateProcessStateAndNextProcess();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }

        }
        /// <summary>
        /// 排料完成操作
        /// </summary>
        /// <param name="disChargeComplete">true 为自动排料，false为手动排料</param>
        protected override void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            // Variant for a discharge finish reported as automatic or manual. It writes the
            // discharge end time first and records completion for a complete batch in either mode.
            // The finish-batch update and the order end happen only in local mode. The mixer step
            // advances only for an automatic finish in remote mode. Unlike
            // OnALLScaleDischargeComplete, it leaves the lights and the call queue alone.
            try
            {
                OnMixerDischargingEndTime();
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                decimal CollectOuput = 0;
                bool isComplete = true;
                //计算总重
                foreach (ScaleFormulaModel scaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isComplete = false;
                        break;
                    }
                    foreach (SectionFormulaModel sectionFormulas in scaleFormula.listSectionFormulas)
                    {
                        CollectOuput += sectionFormulas.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isComplete)
                {
                    // Completion is recorded here regardless of mode; the database finish-batch
                    // update below still requires local mode.
                    AutoScale.Model.AWS.WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    workOrderCompletionModel.BatchWeight = CollectOuput;
                    AddWorkOrderCompletion(workOrderCompletionModel);
                    #region 更新工单完成批次至本地数据库
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {

                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                bool result = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                            }
                            catch (Exception exc)
                            {

                                Log.GetIns().WriteErrorLog(exc, LogType.警报信息);
                            }
                        }
                    }
                    #endregion
                    //工单全部称重完成
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))//工单全部称重在计量磅上完成
                    {
                        //界面显示完成，PC Ready Off
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            readmeLogstr = new ArrayList();
                            readmeLogstr.Add("主磅计量结束");
                            Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                            // The order can end from this path only in local mode.
                            LocalWorkOrderEnd(true);
                        }

                    }
                    else//即将执行下一批次
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            bool IsCanToMixer = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (IsCanToMixer)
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
                }

                // A manual finish never advances the mixer step.
                if (disChargeComplete)
                {
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        UpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Sets one order's finish batch to the highest batch known anywhere: Batch 3 with main 4,
        /// rubber 2 and mixer 5 gives 5. In local mode without mixer control, the order must be the
        /// current main or rubber order; otherwise it must be the order the mixer is running.
        /// Returns true after updating, and false when the order is not loaded, the rule does not
        /// match, or anything throws. The last case is not logged.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            try
            {
                AutoWeighingSystem.Business.CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    // The maximum is taken before the mode check, so it covers main, rubber and
                    // mixer progress alike.
                    int CurrentMaxBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch,
                        SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            workOrderModel.FinishBatch = CurrentMaxBatch;
                            workOrderModel.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {

                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = CurrentMaxBatch;
                                SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentMaxBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = CurrentMaxBatch;
                            }

                            // The mixer's copy is updated only when it is running the same order.
                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = CurrentMaxBatch;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }
                            // The batch LED update is sent only in the local branch.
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
                            workOrderModel.FinishBatch = CurrentMaxBatch;
                            workOrderModel.isComplete = isComplete;
                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {

                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = CurrentMaxBatch;
                                SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentMaxBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = CurrentMaxBatch;
                            }

                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = CurrentMaxBatch;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the largest of four batch numbers by comparing each against a running maximum;
        /// (2, 7, 3, 7) returns 7. Any exception is logged and rethrown, and the caller's own catch
        /// turns it into false.
        /// </summary>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            int CurrentMaxBatch = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    CurrentMaxBatch = Batch_02;
                }
                if (CurrentMaxBatch < Batch_03)
                {
                    CurrentMaxBatch = Batch_03;
                }
                if (CurrentMaxBatch < Batch_04)
                {
                    CurrentMaxBatch = Batch_04;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
                throw;
            }
            return CurrentMaxBatch;
        }
        protected override void OnSystemReset()
        {
            base.OnSystemReset();
            try
            {
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// A manual finish of rubber metering. In remote mode it acts only during a rubber feeding
        /// step with a rubber call pending: the call is dropped, sections no longer in the default
        /// metering state are removed, and the mixer step advances. In local mode the same cleanup
        /// runs unconditionally, and LocalWorkOrderEnd(false) checks whether the whole order is
        /// done.
        /// </summary>
        protected override void OnRubberManualComplete()
        {
            #region 胶料手动完成
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)//手动按手动完成按钮//工艺自动完成按钮
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 1)
                    {
                        if (RubberFeedingQueue.Count > 0)
                        {
                            RubberFeedingQueue.Clear();
                            // RemoveAll keeps only sections whose metering state still equals the
                            // enum's default value.
                            CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != default(MeteringStateEnum));
                            UpdateProcessStateAndNextProcess();
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)//手动完成胶料自动称量
                {
                    RubberFeedingQueue.Clear();
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != default(MeteringStateEnum));
                    LocalWorkOrderEnd(false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            #endregion
        }
        /// <summary>
        /// In local mode without mixer control, a finished rubber weigh with a section waiting in
        /// the middle hopper queues one rubber call and starts the rubber discharge. An existing
        /// call is not duplicated.
        /// </summary>
        protected override void OnRubberCallComplete()
        {
            #region 胶料叫料完成（称量完成）
            try
            {
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        var sectionRubberFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionRubberFormulaModel != null)
                        {
                            if (!(RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber")))
                            {
                                RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                                OnRubberDischargeRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            #endregion
        }
        /// <summary>
        /// The discharge start time is written before the base starts the rubber scale discharge,
        /// so the timestamp comes first.
        /// </summary>
        protected override void OnRubberScaleDischargeRun()
        {
            OnMixerDischargingStartTime();
            base.OnRubberScaleDischargeRun();
        }
        /// <summary>
        /// With a rubber call pending, discharges the first section waiting in the middle hopper.
        /// In remote mode it proceeds only when the section's batch and section number match the
        /// mixer's current batch and step: mixer batch 3 step 2 against section batch 3 section 2
        /// discharges, but section 3 does not. A refusal keeps the queue entry. In local mode it
        /// discharges at once and sets isMiddleDischarge. With nothing in the hopper it only logs.
        /// </summary>
        protected override void OnRubberDischargeRun()
        {
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        var sectionRubberFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionRubberFormulaModel != null)
                        {
                            readmeLogstr = new ArrayList();

                            readmeLogstr.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionRubberFormulaModel.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                            readmeLogstr.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionRubberFormulaModel.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));

                            Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "process");
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                readmeLogstr = new ArrayList();
                                readmeLogstr.Add("主磅当前为远端叫料");
                                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                                // Comparing both numbers keeps rubber meant for one batch or step
                                // from entering the mixer during another.
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == sectionRubberFormulaModel.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == sectionRubberFormulaModel.Section)
                                {
                                    readmeLogstr = new ArrayList();
                                    readmeLogstr.Add("当前的胶料批次、段数和工艺的批次、段数相同，可以执行排料");
                                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                                    // The start time is recorded before the hopper opens.
                                    OnMixerDischargingStartTime();
                                    OnRubberMiddleDischargeRun();

                                }
                                else
                                {
                                    readmeLogstr = new ArrayList();
                                    readmeLogstr.Add("当前的胶料批次、段数和工艺的批次、段数不相同，不可以执行排料");
                                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                                }

                            }
                            else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                            {
                                readmeLogstr = new ArrayList();
                                readmeLogstr.Add("主磅当前为本地端叫料");
                                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                                OnRubberMiddleDischargeRun();
                                // The flag is cleared again in OnRubberMiddleDischargeComplete.
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("胶料中间桶没有可排的胶料");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        protected override void OnRubberMiddleDischargeRun()//中间桶开始执行开门动作
        {
            base.OnRubberMiddleDischargeRun();
        }
        /// <summary>
        /// Runs when the middle hopper has emptied. The pending call and the flag are cleared, and
        /// the first MiddleDischarge section is removed. In remote mode the end time is recorded
        /// and the mixer step advances. The rubber order ends when its batches are reached and no
        /// sections remain. If the scale still holds a section to discharge and the hopper holds
        /// fewer than RubberSNum sections, the scale discharges into the hopper; with RubberSNum 1
        /// and an empty hopper, it discharges.
        /// </summary>
        protected override void OnRubberMiddleDischargeComplete(string ScaleType)
        {
            try
            {

                RubberFeedingQueue.Clear();
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;

                var sectionRubberFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (sectionRubberFormulaModel != null)
                {
                    // The section is removed before the checks below, so the empty-list test and
                    // the hopper count both see the hopper as emptied.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(sectionRubberFormulaModel);

                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("中间桶排料完成，主磅当前为远端叫料，执行下一工艺步序");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess();

                    }
                    else
                    {
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("中间桶排料完成，主磅当前为本地端叫料");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                    }
                    // FinishBatch 4 with CurrentRubberBatch 4 and an empty section list ends the
                    // order; any remaining section keeps it open.
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch && CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        LocalWorkOrderEnd(false);
                }
                //如果计量磅还有胶料需要下，而且中间桶下完胶了叫料下计量磅
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    readmeLogstr = new ArrayList();

                    readmeLogstr.Add(string.Format("存在下料段数为：{0}", CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count()));

                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                    //如果计量磅的胶料总数小于可以允许的中间桶料斗容纳的最大的段数
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                    {
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                        OnRubberScaleDischargeRun();
                    }
                    else
                    {
                        readmeLogstr = new ArrayList();
                        readmeLogstr.Add("中间桶排料完成，计量磅需要排料，中间桶有料");
                        Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录, "0");
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Turns system ready off only when both scales are done, so whichever scale finishes last
        /// ends the order. With true (after main-scale completion) it needs the rubber batches
        /// reached and no rubber sections left, and writes CurrentWorkOrder's state. With false
        /// (rubber side) it needs the main batches reached and all auto-discharge sections
        /// DischargeComplete, and writes CurrentRubberWorkOrder's state. The state is 3 when
        /// FinishBatch reaches Batch or the order is complete, else 1: 5 of 5 gives 3, and 3 of 5
        /// incomplete gives 1.
        /// </summary>
        private void LocalWorkOrderEnd(bool isHostOrRubber)
        {
            try
            {
                if (isHostOrRubber)
                {
                    // Not greater means the current rubber batch has reached FinishBatch.
                    if (!(CurrentRubberWorkOrder.FinishBatch > CurrentRubberWorkOrder.CurrentRubberBatch))//工单全部称重在计量磅上完成
                    {
                        //检查是否还有胶料
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            readmeLogstr = new ArrayList();
                            readmeLogstr.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);
                            #region 更新机台运机记录表

                            try
                            {
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    OnUpdateWorkOrderState(new WorkOrderModel
                                    {
                                        OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : CurrentWorkOrder.isComplete ? 3 : 1,
                                        WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                    });

                                }
                            }
                            catch (Exception ex) { }
                            #endregion                  
                            // A failed state write is swallowed, and ready is still turned off.
                            OnSystemReadyOFF();
                        }
                    }
                }
                else
                {
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))//工单全部称重在计量磅上完成
                    {
                        bool isComplete = true;
                        // Same completeness rule as the discharge-complete handlers: any
                        // auto-discharge section not DischargeComplete keeps the order open.
                        foreach (ScaleFormulaModel scaleFormula in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            if (scaleFormula.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                isComplete = false;
                                break;
                            }
                        }

                        if (isComplete)
                        {
                            readmeLogstr = new ArrayList();
                            readmeLogstr.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.运行记录);

                            #region 更新机台运机记录表

                            try
                            {
                                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                                {
                                    OnUpdateWorkOrderState(new WorkOrderModel
                                    {
                                        OrderState = CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch ? 3 : CurrentRubberWorkOrder.isComplete ? 3 : 1,
                                        WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo
                                    });
                                }
                            }
                            catch (Exception ex) { }
                            #endregion
                            OnSystemReadyOFF();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        #endregion
        #region 密炼机相关工控程序
        /// <summary>
        /// Called when the mixer signals it has reset and is idle. It loads the first order into
        /// the mixer state, rebuilds the step list, and sets process state Ready and the Ready
        /// flag. When no mixer alarm is active and every interlock holds, it clears leftover
        /// records for that batch and starts the first step. Unlike the process button, it leaves
        /// the process state at Ready and also accepts the pin switch.
        /// </summary>
        public override void PCMixerIDEL()//密炼继机复归信号软件置status为Ready
        {
            try
            {

                // Clearing the cancel flag means a later reset does not end the batch unless the
                // pause window cancels again.
                isMixerPasuse = false;//密炼机暂停或结束时使用
                MStateProcess = RunningState.Ready;
                SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                // CurrentBatch is one past the batches the mixer has finished: CurrentProcessBatch
                // 2 gives batch 3.
                SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                UpdateWorkProcessDetail();
                SystemClass.RealTimeValue.MixerParametersNotify.Ready = true;
                // Any of these seven mixer alarms blocks the start with no further action.
                if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh &&
                    !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                {

                    // Motor running, ram fully up, feed door open, discharge door closed, mixer in
                    // control mode and the main scale in remote mode are all required.
                    if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun &&
                        SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough &&
                        SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough &&
                        SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough &&
                        SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                        && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        // The delete runs on a background worker and is not waited for.
                        DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                        // One of three confirmations is needed, tried in order: the
                        // reverse-or-fallen signal, the pin switch, or the discharge door lock.
                        // Without any of them, the not-in-place alarm is raised.
                        if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)//防反错判定，防反开关由出胶门决定，如果开关信号执行
                        {
                            SystemClass.RealTimeValue.MixerParametersNotify.Measurement = true;
                            ProcessInit();
                        }
                        else if (SystemClass.RealTimeValue.mixerStateNotify.PinSwitch)//判定材料正确状态(合开关)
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
                                SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                            }
                        }
                    }
                    else
                    {
                        // Each alarm takes the negation of its condition, so satisfied conditions
                        // clear their alarm and failing ones raise it. Motor running but ram not
                        // up gives MixerHostMotorStop false and MixerTopRamUpNoEnough true.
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

                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }



        }

        /// <summary>
        /// Returns the mixer side to IDLE: the six interlock alarms are cleared, the process state
        /// is set to IDLE, and the Ready and Measurement flags are dropped.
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

                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }

        /// <summary>
        /// Shows the live chart; ChartRun starts before Show, both on the chart window's
        /// dispatcher.
        /// </summary>
        public override void PCMixerRuning()
        {
            try
            {
                mc.Dispatcher.Invoke(
                  new Action(() =>
                  {
                      mc.ChartRun();
                      mc.Show();
                  }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Acts only while the machine is RUNNING, according to the process state. IDLE loads the
        /// first order like PCMixerIDEL and tries to start the first step. Ready cancels back to
        /// IDLE with the interlock alarms cleared. RUNNING opens the live chart, and other states
        /// do nothing.
        /// </summary>
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                isMixerPasuse = false;//密炼机暂停或结束时使用
                if (runningState == RunningState.RUNNING)
                {
                    switch (runningStateProcess)
                    {
                        case RunningState.IDLE:
                            // With no orders loaded this index throws, and the outer catch logs
                            // it.
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                            UpdateWorkProcessDetail();
                            // Ready is set before the checks, so a blocked start leaves the
                            // process in Ready, and the next click cancels it to IDLE.
                            MStateProcess = RunningState.Ready;

                            if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh &&
                                !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                            {

                                if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun &&
                                    SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough &&
                                    SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough &&
                                    SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough &&
                                    SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode
                                    && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                    // The pin switch is not checked on this path; the
                                    // reverse-or-fallen signal or the discharge door lock is
                                    // needed.
                                    if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                                    {
                                        // RUNNING is set before the step is written, which also
                                        // lets the sampling loop begin recording this batch.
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
                            // Cancelling from Ready only clears alarms and returns to IDLE; no
                            // mixer command is sent.
                            MStateProcess = RunningState.IDLE;

                            break;
                        case RunningState.RUNNING:
                            //密炼机监控
                            try
                            {
                                mc.Dispatcher.Invoke(
                                  new Action(() =>
                                  {
                                      mc.ChartRun();
                                      mc.Show();
                                  }));
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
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
                else
                { }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 初始化后检测可以执行第一个工艺
        /// </summary>
        private void ProcessInit()
        {
            // Starts a batch's step chain: the first waiting step becomes active and is written to
            // the mixer, whose write-complete event then starts it. With no waiting step nothing
            // is written, and the chain does not start.
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机初始化完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");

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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 密炼机状态（用来检查运行过程中的密炼机的js通讯状态）
        /// </summary>
        /// <param name="isConnection"></param>
        private void mixerStation_PLCStateComplete(bool isConnection)
        {
            // Reacts only to changes in the mixer link. A connected report while in Error
            // re-applies the stored state, and a lost link switches the button to the disabled
            // error look. Repeated reports of the same condition do nothing.
            try
            {

                if (isConnection)
                {
                    if (runningStateProcess == RunningState.Error)
                    {
                        // Assigning the property to itself re-runs the setter, which restores the
                        // look and runningStateProcess from the state kept in the backing field.
                        MStateProcess = MStateProcess;
                    }
                }
                else
                {
                    if (runningStateProcess != RunningState.Error)
                    {
                        if (btnProcess != null)
                        {
                            btnProcess.Dispatcher.Invoke(
                               new Action(() =>
                               {
                                   btnProcess.SetResourceReference(ContentControl.ContentProperty, "W0514");
                                   // Only runningStateProcess becomes Error; the backing field
                                   // keeps the earlier state for the reconnect above.
                                   runningStateProcess = RunningState.Error;
                                   btnEnableProcess = false;
                                   b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                                   f_ColorProcess = new SolidColorBrush(System.Windows.Media.Colors.White);
                               }));
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        private void mixerStation_ProcessEndComplete(string ScaleType)//密炼机当前批次当前密炼机结束时
        {
            // Reached after ProcessEndRun, which is sent when every step of the batch is finished
            // or after a cancel.
            MixerProcessEnd();
        }
        /// <summary>
        /// Runs when the mixer reports the active step done. It first asks for the step's actual
        /// values, then acts on the step type. When continuing, type 1 calls the rubber scale and
        /// types 2 and 3 call the main scale; the advance comes later from the discharge
        /// completion. A skip clears the matching queue and advances at once. Types 4 to 12 advance
        /// at once on continue or skip. A cancelled step or any other type does nothing here.
        /// </summary>
        private void mixerStation_ProcessStartComplete(string ScaleType)//密炼机工艺结束通知后执行的下一个任务
        {
            try
            {
                // The values arrive later through UpLoadReadValueComplete and are keyed by the
                // step that produced them.
                mixerStation.GetUpLoadReadValue();
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1://加胶工艺至此结束时判断更新工艺并判断写下一个工艺参数还是结束当前批次

                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue)
                        {
                            ProcessCallRubber();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
                        {
                            RubberFeedingQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case 2://加固体料结束时
                    case 3://加油料结束时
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
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessContinue || SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == ProcessExecute.ProcessSkip)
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Runs once the mixer has accepted a step's parameters. The step is logged and its
        /// setpoints and start time are saved; only then is the start command sent, so the saved
        /// start precedes the run.
        /// </summary>
        private void mixerStation_ProcessWriteComplete(string ScaleType)//工艺写入后执行启动密炼
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add(string.Format("{0},{1}:密炼机参数及命令写入完成", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
                OnMixerProcessStartParameter();//在启动密炼机前记录开始参数
                if (mixerStation != null)
                {
                    mixerStation.ProcessStartRun();

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Only logs the acknowledgment; no state changes here.
        /// </summary>
        private void mixerStation_ProcessContinueComplete(string ScaleType)//工艺继续密炼机完成后
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机工艺继续执行完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Only logs the acknowledgment. The skip mode set by the pause window is acted on in
        /// ProcessStartComplete.
        /// </summary>
        private void mixerStation_ProcessCancelComplete(string ScaleType)//工艺取消密炼机完成后
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机工艺取消执行完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 密炼机自动称量时继续运行事件
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessContinue(object EventArgs)
        {
            // Pause-window continue: only in mixer control mode does it set the active step to
            // continue and send the continue command, returning true. Otherwise it returns false
            // and does nothing.
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    readmeLogstr = new ArrayList();
                    readmeLogstr.Add("密炼机工艺继续");
                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");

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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
                return false;
            }
        }
        /// <summary>
        /// 密炼机跳过当前工艺
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessSkip(object EventArgs)
        {
            // Marks the active step as skipped before sending the cancel command, so when the step
            // reports done, ProcessStartComplete advances without calling a scale. Returns false
            // outside control mode.
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    readmeLogstr = new ArrayList();
                    readmeLogstr.Add("密炼机工艺取消");
                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");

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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
                return false;
            }
        }
        /// <summary>
        /// 密炼机跳过工艺并结束
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            // Ends the whole batch. It sets the flag and sends the handshake reset, which leads
            // through ProcessResetRun to ProcessResetComplete. There the flag causes ProcessEndRun
            // to be sent, and MixerProcessEnd follows. Outside control mode it logs a refusal and
            // returns false.
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    isMixerPasuse = true;
                    readmeLogstr = new ArrayList();
                    readmeLogstr.Add("密炼机工艺取消，密炼机复归");
                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
                    if (mixerStation != null)
                    {
                        // The cancel mode is set only when the station exists, together with the
                        // reset command.
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = ProcessExecute.ProcessCancel;
                        mixerStation.MixerResetSignalRun();
                    }
                    return true;
                }
                else
                {
                    readmeLogstr = new ArrayList();
                    readmeLogstr.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                    Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
                return false;

            }
        }
        /// <summary>
        /// Opens the pause window on its own dispatcher without blocking, so the operator can
        /// choose continue, skip or cancel while this handler returns.
        /// </summary>
        private void mixerStation_ProcessPauseComplete(string ScaleType)//密炼机工艺暂停完成
        {

            try
            {
                mixerPasuse.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        mixerPasuse.Show();
                    })
                    );


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }

        }
        /// <summary>
        /// 密炼机复归
        /// </summary>
        public override void OnMixerReset()
        {
            // Clears the mixer state, the six interlock alarms and the Ready and Measurement
            // flags, sends the handshake reset, and returns to IDLE. The cancel flag is not set
            // here, so the reset chain stops at ProcessResetComplete without ending a batch.
            try
            {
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
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        private void mixerStation_ProcessResetComplete(string ScaleType)//密炼机复归    软件写ready置status为idle
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机复归完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
                // Only a pause-window cancel sets the flag. It is cleared before ProcessEndRun, so
                // one cancel ends one batch.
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Both the cancel path and OnMixerReset continue here from the handshake reset to the
        /// process reset.
        /// </summary>
        private void mixerStation_MixerResetSignalComplete(string ScaleType)
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机交握讯号复归完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");

                if (mixerStation != null)
                {
                    mixerStation.ProcessResetRun();

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 更新当前工艺的所有工艺排放状态（status=10置20）
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            // Closes the active step: every step in state 10 becomes 20, the list is saved through
            // UpdatelistWorkOrderProcessNotifys, and the display is refreshed; [20, 10, 0] becomes
            // [20, 20, 0]. Returns true for any non-empty list, even with no step in state 10, and
            // false for a null or empty list.
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify workOrderProcessNotifys = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    if (workOrderProcessNotifys != null)
                    {
                        // ToList takes a snapshot before ForEach changes the states.
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss=>pss.ProcessState=20);
                    }

                    result = true;
                    #region 更新工艺步序

                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                    #endregion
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            return result;
        }
        /// <summary>
        /// 判断工艺是否执行完成
        /// </summary>
        /// <returns></returns>
        private bool CurrentProcessIsEnd()
        {
            // True only when the list has steps and none is waiting (0) or active (10). [20, 20,
            // 20] gives true and [20, 0] gives false; an empty or null list gives false, so having
            // no steps never counts as finished.
            bool result = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)//判断是否存在工艺数据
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            return result;
        }
        /// <summary>
        /// 更新等待执行的工艺为执行
        /// </summary>
        private bool UpdateCurrentProcessStep()
        {
            // Activates the first waiting step: its state becomes 10, and all its fields are
            // copied into CurrentProcess, which the write, the records and the type dispatch read.
            // Returns false when no step is waiting or the list is empty.
            bool result = false;
            try
            {

                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify workOrderProcessNotifys = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0).FirstOrDefault();
                    if (workOrderProcessNotifys != null)
                    {
                        workOrderProcessNotifys.ProcessState = 10;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = workOrderProcessNotifys.Condition;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = workOrderProcessNotifys.ConfigCode;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime = workOrderProcessNotifys.DownTime;
                        // Mixing time, pressure, speed and temperature go through text, double and
                        // text again into decimal, with both parses using the current culture; a
                        // value of 40 arrives as 40.
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(workOrderProcessNotifys.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure = decimal.Parse(double.Parse(workOrderProcessNotifys.Pressure.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = workOrderProcessNotifys.processExecute;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = workOrderProcessNotifys.ProcessMassage;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = workOrderProcessNotifys.ProcessState;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = workOrderProcessNotifys.SN;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed = decimal.Parse(double.Parse(workOrderProcessNotifys.Speed.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Sort = workOrderProcessNotifys.Sort;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = workOrderProcessNotifys.StepNo;

                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(workOrderProcessNotifys.Temperature.ToString()).ToString());

                        SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime = workOrderProcessNotifys.TippingBucketTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = workOrderProcessNotifys.Type;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime = workOrderProcessNotifys.UpTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = workOrderProcessNotifys.WorkOrderNo;
                        result = true;
                        #region 更新工艺步序

                        UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                        #endregion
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
                // The display is refreshed on every path except an exception.
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
            return result;
        }
        /// <summary>
        /// 称量模块
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            // Moves the mixer to its next step. The active step is closed first, so the end check
            // below does not count it as pending. When the batch's discharges are complete, the
            // batch is accounted, the order state is written once CurrentBatch reaches
            // FinishBatch, and ExcuteWorkOrderChange runs. Then ProcessEndRun is sent if no step
            // remains; otherwise the next waiting step is activated and written.
            try
            {
                UpdateCurrentProcessComplete();
                #region 批量完成后的次数累加
                try
                {
                    if (SystemClass.RealTimeValue.processNotify.DisChargeComplete())
                    {
                        // This calls the parameterless overload, not the three-argument override
                        // in this class.
                        UpdateWorkOrderBatch();//批次累加和更新工单
                        if ((SystemClass.RealTimeValue.processNotify.CurrentBatch >= SystemClass.RealTimeValue.processNotify.FinishBatch))
                        {
                            // The state is 3 when FinishBatch reaches Batch or the order is marked
                            // complete, else 1. FinishBatch 10 of 10 gives 3; 6 of 10 incomplete
                            // gives 1.
                            OnUpdateWorkOrderState(new WorkOrderModel
                            {
                                OrderState = SystemClass.RealTimeValue.processNotify.FinishBatch >= SystemClass.RealTimeValue.processNotify.Batch ? 3 : SystemClass.RealTimeValue.processNotify.isComplete ? 3 : 1,
                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo
                            });
                        }
                        ExcuteWorkOrderChange();
                    }
                }
                catch (Exception ex) { }
                #endregion


                // Errors in the batch accounting above are swallowed without a log, so the step
                // advance here runs regardless.
                if (CurrentProcessIsEnd())
                {
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessEndRun();
                    }
                }
                else
                {
                    if (UpdateCurrentProcessStep())//更新并验证下一步是否还有工艺等待执行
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
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }

        }
        /// <summary>
        /// Runs when all steps of a batch are done. The first order's CurrentProcessBatch counts up
        /// if it is the order being mixed. If CurrentBatch is below FinishBatch, the next batch
        /// starts from its first step, so 3 of 5 moves to 4. At 5 of 5 the mixer state is cleared
        /// and the process returns to IDLE.
        /// </summary>
        private void MixerProcessEnd()//密炼机结束
        {
            try
            {
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("密炼机当前批次所有工艺完成");
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "process");
                if (!string.IsNullOrWhiteSpace(SystemClass.RealTimeValue.processNotify.WorkOrderNo))
                {
                    if (listWorkOrders.Count > 0 && listWorkOrders[0].WorkOrderNo == SystemClass.RealTimeValue.processNotify.WorkOrderNo)
                        listWorkOrders[0].CurrentProcessBatch += 1;
                }
                if (SystemClass.RealTimeValue.processNotify.CurrentBatch < SystemClass.RealTimeValue.processNotify.FinishBatch)
                {

                    SystemClass.RealTimeValue.processNotify.CurrentBatch += 1;
                    // UpdateCurrentProcessStep can start the next batch only if ClearProcess
                    // leaves steps in the waiting state 0.
                    SystemClass.RealTimeValue.processNotify.ClearProcess();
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
                    // After this the mixer state holds no order, so the next run must load it
                    // again, as PCMixerIDEL and the process button do.
                    SystemClass.RealTimeValue.processNotify.Dispose();
                    SystemClass.RealTimeValue.MixerParametersNotify.Ready = false;
                    SystemClass.RealTimeValue.MixerParametersNotify.Measurement = false;
                    MStateProcess = RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Files the mixer's reported step values as records, then writes the same values to the
        /// parameters run log.
        /// </summary>
        private void mixerStation_UpLoadReadValueComplete(ProcessParameters processParameters)
        {
            try
            {
                OnMixerProcessCompleteParameter(processParameters);
                readmeLogstr = new ArrayList();
                readmeLogstr.Add("工单号：" + processParameters.WorkOrderNo);
                readmeLogstr.Add("批次：" + processParameters.Batch);
                readmeLogstr.Add("歩序：" + processParameters.Type);
                readmeLogstr.Add("时间：" + processParameters.Time);
                readmeLogstr.Add("功率：" + processParameters.Power);
                readmeLogstr.Add("压力：" + processParameters.Pressure);
                readmeLogstr.Add("速度：" + processParameters.Speed);
                readmeLogstr.Add("温度：" + processParameters.Temperature);
                readmeLogstr.Add("电流：" + processParameters.Current);
                Log.GetIns().WriteReadmeLog(readmeLogstr, LogType.密炼工艺, "Parameters");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }

        #endregion   
        /// <summary>
        /// Starts one task that loops with no exit condition. While the process is RUNNING, an
        /// order is set and a step is active, it saves five rows every ten seconds: pressure,
        /// speed, temperature, power and current, taken from the live mixer values. Each row
        /// carries the order, current batch, step type, LineID 1 and MachineType 1. The
        /// DataCollectionUseMysql setting is passed along with the rows.
        /// </summary>
        private void AddProcessDataCollectionRealTime()
        {
            try
            {
                // One list is reused: it is cleared and refilled on each pass, so it must not be
                // kept past the save call.
                List<ProcessDataCollectionModel> listProcessDataCollectionModels = new List<ProcessDataCollectionModel>();
                Task task = new Task(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // Sampling follows runningStateProcess, so it runs only while the
                                // button shows RUNNING and pauses in every other state.
                                if (runningStateProcess == RunningState.RUNNING)
                                {
                                    if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != ""
                                        && SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                                    {



                                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess != null)
                                        {
                                            listProcessDataCollectionModels.Clear();
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel
                                            {
                                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                                                Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type,
                                                AttributeID = "Pressure",
                                                AttributeName = "压力",
                                                AttributeValue = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Pressure.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel
                                            {
                                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                                                Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type,
                                                AttributeID = "Speed",
                                                AttributeName = "转速",
                                                AttributeValue = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Speed.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel
                                            {
                                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                                                Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type,
                                                AttributeID = "Temperature",
                                                AttributeName = "温度",
                                                AttributeValue = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel
                                            {
                                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                                                Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type,
                                                AttributeID = "Power",
                                                AttributeName = "功率",
                                                AttributeValue = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Power.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel
                                            {
                                                WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                                                Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type,
                                                AttributeID = "Current",
                                                AttributeName = "电流",
                                                AttributeValue = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current.ToString()
                                            });
                                            b_Process.AddProcessDataCollection(listProcessDataCollectionModels, SystemClass.SystemSetting.DataCollectionUseMysql);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed pass is logged, and the loop continues after the usual
                                // pause.
                                Log.GetIns().WriteErrorLog(ex, LogType.警报信息);
                            }
                            // Ten seconds pass between samples, so a 90-second step yields about
                            // nine sets of five rows.
                            Thread.Sleep(10000);
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.警报信息);
                    }

                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 密炼机工艺开始
        /// </summary>
        protected void OnMixerProcessStartParameter()
        {
            // Saves the setpoints of the step about to start as nine records keyed by the current
            // order, batch, step type and SN. The start time goes under ProcessTime/Start, and
            // eight setpoints go under AttributeID "Setting". It runs before the start command in
            // ProcessWriteComplete, while CurrentProcess still holds this step. The time text is
            // DateTime.Now in the current culture's format.
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModel = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "工艺开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "TippingBucketTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "翻斗次数";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DownTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "下降时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "UpTime";
                processTypeRecordModel.AttributeID = "Setting";
                processTypeRecordModel.AttributeName = "上升时间";
                processTypeRecordModel.AttributeValue = SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                AddProcessTypeRecord(listProcessTypeRecordModel);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }


        }
        /// <summary>
        /// 密炼机工艺完成
        /// </summary>
        /// <param name="processParameters"></param>
        protected void OnMixerProcessCompleteParameter(ProcessParameters processParameters)
        {
            // Saves the eight actual values a step reported: the end time under ProcessTime/End
            // and the rest under AttributeID "Actual". Keys come from the reported parameters, not
            // from processNotify, because ProcessStartComplete may move to the next step right
            // after requesting them.
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModel = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "工艺结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Time";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "时间";
                processTypeRecordModel.AttributeValue = processParameters.Time.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Speed";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "转速";
                processTypeRecordModel.AttributeValue = processParameters.Speed.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Pressure";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "压力";
                processTypeRecordModel.AttributeValue = processParameters.Pressure.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Temperature";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "温度";
                processTypeRecordModel.AttributeValue = processParameters.Temperature.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Condition";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "完成条件";
                processTypeRecordModel.AttributeValue = processParameters.Condition.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Current";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "电流";
                processTypeRecordModel.AttributeValue = processParameters.Current.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                processTypeRecordModel.AttributeGroup = "Power";
                processTypeRecordModel.AttributeID = "Actual";
                processTypeRecordModel.AttributeName = "功率";
                processTypeRecordModel.AttributeValue = processParameters.Power.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);


                AddProcessTypeRecord(listProcessTypeRecordModel);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Saves the discharge start time under DischargingTime/Start for the mixer's current
        /// order, batch and step. It is called before the middle hopper or the rubber scale
        /// discharges.
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModel = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "排料开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);

                AddProcessTypeRecord(listProcessTypeRecordModel);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Saves the matching end time. It is called when the middle hopper finishes in remote mode
        /// and from ALLScaleDischargeComplete.
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModel = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "排料结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModel.Add(processTypeRecordModel);

                AddProcessTypeRecord(listProcessTypeRecordModel);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// 增加称量工艺参数
        /// </summary>
        /// <param name="ListProcessTypeRecordModels"></param>
        protected void AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            // Hands the records to b_Process.AddProcessTypeRecord on a BackgroundWorker, so the
            // calling device or UI thread does not wait for storage; failures are logged as
            // alarms. The worker captures the list, so each caller here builds a fresh list and
            // must not change it afterwards.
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

                            Log.GetIns().WriteErrorLog(ex, LogType.警报信息);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        /// <summary>
        /// Removes stored records for the given order and batch on a BackgroundWorker. It is called
        /// from PCMixerIDEL and the process button just before that batch's first step is started.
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

                            Log.GetIns().WriteErrorLog(ex, LogType.警报信息);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.自动生产);
            }
        }
        protected override void OnUpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            base.OnUpdateWorkOrderState(workOrderModel);

        }
    }
}
