/*
 * Runs a rubber-mixing line from a templated WPF button. It coordinates the auto-discharge
 * weighing scales (formula types "1", "2" and "3"), a rubber scale and a mixer station through
 * chains of completion handlers. On the scale side, metering flags go out and discharge and
 * middle-check completions come back. MiddleDischargeJudge then decides which section may leave
 * the middle bins, and a finished batch moves the work order on. On the process side,
 * UpdateCurrentProcessStep makes the next step with ProcessState 0 current and
 * mixerStation.WriteProcess sends it; the write, start, upload and end completions loop through
 * UpdateProcessStateAndNextProcess and MixerProcessEnd until the last batch. State is shared
 * through SystemClass.RealTimeValue, CurrentWorkOrder, CurrentRubberWorkOrder and two call queues,
 * and it is read and written from UI, timer and worker threads.
 */
using AutoScale.BLL;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.CWS;
using AutoScale.Model.XML;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Scales;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 胶料程序控制项
    /// </summary>
    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]
    public class TRSProcessControl : CustomTemplate
    {
        /// <summary>
        /// Pending calls for the rubber scale. Every add is guarded by a Contains check on the
        /// marker line "Rubber", so the queue holds at most that one entry. RubberDischargeRun does
        /// nothing while it is empty. It is cleared on a rubber middle-discharge completion, on a
        /// skipped rubber step, on rubber manual completion, on a local call with argument "1" and
        /// on system reset.
        /// </summary>
        protected List<CallSelectModel> RubberFeedingQueue = new List<CallSelectModel>();
        /// <summary>
        /// Mirrors the state the process button currently shows. It starts as Error, and only
        /// OnChildConstructors and the PLC disconnect path set it to Error, because the
        /// MStateProcess setter has no Error case. btnProcess_Click, OnBtnStartClick and the
        /// data-collection loop all branch on this field, not on MStateProcess.
        /// </summary>
        public PropertyUI.RunningState runningStateProcess = PropertyUI.RunningState.Error;
        /// <summary>
        /// Backing value of MStateProcess. Painting the button red on a PLC disconnect leaves it
        /// untouched, so the reconnect path can restore the look that was shown before the fault.
        /// </summary>
        PropertyUI.RunningState _MStateProcess = PropertyUI.RunningState.IDLE;

        /// <summary>
        /// Fixed group of Rubber-prefixed strings handed to the rubber scale; filled once in
        /// OnChildConstructors.
        /// </summary>
        private ScaleGroupParamModel rubberScaleGroupParamModel;
        /// <summary>
        /// Created in OnChildConstructors; its eight events drive the rubber handlers in the 胶料处理
        /// region.
        /// </summary>
        private RubberScales rubberScale;
        /// <summary>
        /// Command channel to the mixer. Its completion events (write, start, upload, end, reset)
        /// form the loop that runs process steps one after another.
        /// </summary>
        protected MixerStation mixerStation;
        /// <summary>
        /// Pause dialog shown when the mixer reports a pause; its continue, skip and cancel events
        /// only act under mixer control.
        /// </summary>
        private WindowsForm.MixerPause mixerPasuse;
        private WindowsForm.AutomaticScaleRemote CallRemote;
        private WindowsForm.MixerChart mc;
        /// <summary>
        /// Set only by the pause window's cancel handler. mixerStation_ProcessResetComplete reads
        /// it, clears it and then ends the batch, so a plain reset without a cancel does not end
        /// it. btnProcess_Click also clears it on every click.
        /// </summary>
        private bool isMixerPasuse = false;

        /// <summary>
        /// 程序状态
        /// </summary>
        public PropertyUI.RunningState MStateProcess
        {
            get { return _MStateProcess; }
            set
            {
                // The state is stored first, then the button is repainted through its Dispatcher
                // with Invoke, so a caller on a worker or timer thread waits until the UI has
                // changed. While the template has not been applied (btnProcess null), only the
                // field changes.
                _MStateProcess = value;
                if(btnProcess!=null)
                {
                    btnProcess.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each case sets a content resource key, a plain title, background and
                        // foreground brushes, enables the button and copies the state into
                        // runningStateProcess. Error has no case, so assigning Error stores it
                        // without any visual change.
                        switch (value)
                        {
                            case PropertyUI.RunningState.IDLE://橙色
                                // SetResourceReference puts a resource reference in place of the
                                // Content binding made in OnApplyTemplate, so the text shown comes
                                // from the resource key. TitleNameProcess still receives the plain
                                // state name.
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0510");
                                TitleNameProcess = "IDLE";
                                // IDLE and Pause use the same orange background and differ only by
                                // text colour: white here, black for Pause.
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 0x92, 0x04));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = PropertyUI.RunningState.IDLE;
                                break;
                            case PropertyUI.RunningState.Ready://蓝色
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0511");
                                TitleNameProcess = "READY";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0x00, 0x33, 0x99));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = PropertyUI.RunningState.Ready;
                                break;
                            case PropertyUI.RunningState.RUNNING://绿色
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0512");
                                TitleNameProcess = "RUNNING";
                                // RUNNING and MANUAL share this green; RUNNING uses black text and
                                // MANUAL white.
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0x66, 0xcc, 0x00));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = PropertyUI.RunningState.RUNNING;
                                break;
                            case PropertyUI.RunningState.Pause://黄色
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0513");
                                TitleNameProcess = "PAUSE";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(230, 0x92, 0x04));
                                f_ColorProcess = new SolidColorBrush(Colors.Black);
                                btnEnableProcess = true;
                                runningStateProcess = PropertyUI.RunningState.Pause;
                                break;
                            case PropertyUI.RunningState.MANUAL://绿色
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0515");
                                TitleNameProcess = "MANUAL";
                                b_ColorProcess = new SolidColorBrush(Color.FromRgb(0x66, 0xcc, 0x00));
                                f_ColorProcess = new SolidColorBrush(Colors.White);
                                btnEnableProcess = true;
                                runningStateProcess = PropertyUI.RunningState.MANUAL;
                                break;
                        }
                    }));
                }
            }
        }

        #region 自行计算控件中的字体大小
        /// <summary>
        /// 画面显示大小异动时重新计算控件中的字体大小
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double newWidth = sizeInfo.NewSize.Width;
                double newHeight = sizeInfo.NewSize.Height;
                // A control that is collapsed or not yet measured reports zero size; returning
                // here keeps the previous font size instead of setting it to 0.
                if (newWidth <= 0 || newHeight <= 0) return;
                // Font size follows the height alone. A 40-pixel-high control gets 40 / 2.5 = 16,
                // and a 30-pixel one gets 12, the registered default.
                btnFontSizeProcess = newHeight / 2.5;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        /// <summary>
        /// Registers the five dependency properties the template button binds to, with the defaults
        /// title "IDEL", orange background, white text, enabled and font 12.0. It then points the
        /// default style key at this type so the theme style for TRSProcessControl is applied.
        /// </summary>
        static TRSProcessControl()
        {
            /* 標題 */
            xTitleNameProcess = System.Windows.DependencyProperty.Register("TitleNameProcess", typeof(string), typeof(TRSProcessControl), new System.Windows.PropertyMetadata("IDEL", (p, args) =>
            {
                TRSProcessControl ctrl = p as TRSProcessControl;
                ctrl.TitleNameProcess = args.NewValue as string;
            }));

            /* 背景顏色 */
            xb_ColorProcess = System.Windows.DependencyProperty.Register("b_ColorProcess", typeof(Brush), typeof(TRSProcessControl), new System.Windows.PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 0x92, 0x04)), (p, args) =>
            {
                TRSProcessControl ctrol = p as TRSProcessControl;
                ctrol.b_ColorProcess = args.NewValue as Brush;
            }));

            /* 前景顏色 */
            xf_ColorProcess = System.Windows.DependencyProperty.Register("f_ColorProcess", typeof(Brush), typeof(TRSProcessControl), new System.Windows.PropertyMetadata(new SolidColorBrush(Colors.White), (p, args) =>
            {
                TRSProcessControl ctrol = p as TRSProcessControl;
                ctrol.f_ColorProcess = args.NewValue as Brush;
            }));

            /* 按鈕開關 */
            xbtnEnableProcess = System.Windows.DependencyProperty.Register("btnEnableProcess", typeof(bool), typeof(TRSProcessControl), new System.Windows.PropertyMetadata(true, (p, args) =>
            {
                TRSProcessControl obj = p as TRSProcessControl;
                obj.btnEnableProcess = (bool)args.NewValue;
            }));

            /* 字體大小 */
            xbtnFontSizeProcess = DependencyProperty.Register("btnFontSizeProcess", typeof(double), typeof(TRSProcessControl), new PropertyMetadata(12.0, (p, args) =>
            {
                TRSProcessControl obj = p as TRSProcessControl;
                obj.btnFontSizeProcess = (double)args.NewValue;
            }));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TRSProcessControl), new FrameworkPropertyMetadata(typeof(TRSProcessControl)));
        }

        /// <summary>
        /// 模板转换
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                // Finds the button by the part name declared in the TemplatePart attribute. If the
                // template lacks it, btnProcess stays null and no click handler or binding is
                // attached.
                btnProcess = GetTemplateChild("PART_ButtonProcess") as Button;
                if (btnProcess != null)
                {
                    btnProcess.Click += new RoutedEventHandler(btnProcess_Click);
                    // Each binding uses this control as Source, so the template button follows
                    // whatever MStateProcess and the PLC handlers write into the dependency
                    // properties.
                    btnProcess.SetBinding(Button.ContentProperty, new Binding("TitleNameProcess") { Source = this });
                    btnProcess.SetBinding(Button.BackgroundProperty, new Binding("b_ColorProcess") { Source = this });
                    btnProcess.SetBinding(Button.ForegroundProperty, new Binding("f_ColorProcess") { Source = this });
                    btnProcess.SetBinding(Button.IsEnabledProperty, new Binding("btnEnableProcess") { Source = this });
                    btnProcess.SetBinding(Button.FontSizeProperty, new Binding("btnFontSizeProcess") { Source = this });
                    // Applied after the Content binding, this resource reference replaces it, so
                    // the button opens with this resource's text until MStateProcess sets another
                    // key.
                    btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        #region 依賴项属性
        /* 標題 */
        public static readonly DependencyProperty xTitleNameProcess;
        /// <summary>
        /// 標題控件的屬性
        /// </summary>
        public string TitleNameProcess
        {
            get { return (string)GetValue(xTitleNameProcess); }
            set { SetValue(xTitleNameProcess, value); }
        }

        /* 背景顏色 */
        public static readonly DependencyProperty xb_ColorProcess;
        /// <summary>
        /// 背景顏色控件的屬性
        /// </summary>
        public Brush b_ColorProcess
        {
            get { return (Brush)GetValue(xb_ColorProcess); }
            set { SetValue(xb_ColorProcess, value); }
        }

        /* 前景顏色 */
        public static readonly DependencyProperty xf_ColorProcess;
        /// <summary>
        /// 前景顏色控件的屬性
        /// </summary>
        public Brush f_ColorProcess
        {
            get { return (Brush)GetValue(xf_ColorProcess); }
            set { SetValue(xf_ColorProcess, value); }
        }

        /* 按鈕開關 */
        public static readonly DependencyProperty xbtnEnableProcess;
        /// <summary>
        /// 按鈕開關的屬性
        /// </summary>
        public bool btnEnableProcess
        {
            get { return (bool)GetValue(xbtnEnableProcess); }
            set { SetValue(xbtnEnableProcess, value); }
        }

        /* 字體大小 */
        public static readonly DependencyProperty xbtnFontSizeProcess;
        /// <summary>
        /// 字體大小的屬性
        /// </summary>
        public double btnFontSizeProcess
        {
            get { return (double)GetValue(xbtnFontSizeProcess); }
            set { SetValue(xbtnFontSizeProcess, value); }
        }

        #endregion 依赖属性

        #region 程序

        /// <summary>
        /// Null until OnApplyTemplate finds the part; every code path that paints it checks for
        /// null first.
        /// </summary>
        private Button btnProcess;
        /// <summary>
        /// Builds every collaborator once a device service exists: the pause, remote and chart
        /// windows owned by the main window, the mixer station with its completion handlers, the
        /// endless data-collection task and the rubber scale. All progress in this class arrives
        /// through the handlers attached here.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            mixerPasuse = new WindowsForm.MixerPause();
            // Continue, skip and cancel from the pause window map to mixerPasuse_ProcessContinue,
            // _ProcessSkip and _ProcessCancel, each of which refuses to act unless
            // MixerControlMode is true.
            mixerPasuse.ProcessContinue += new WindowsForm.MixerPause.WindowEventArgs(mixerPasuse_ProcessContinue);
            mixerPasuse.ProcessSkip += new WindowsForm.MixerPause.WindowEventArgs(mixerPasuse_ProcessSkip);
            mixerPasuse.ProcessCancel += new WindowsForm.MixerPause.WindowEventArgs(mixerPasuse_ProcessCancel);
            mixerPasuse.Owner = Application.Current.MainWindow;

            CallRemote = new WindowsForm.AutomaticScaleRemote();
            CallRemote.ProcessContinueNext += new WindowsForm.AutomaticScaleRemote.WindowEventArgs(CallRemote_ProcessContinueNext);
            CallRemote.Owner = Application.Current.MainWindow;

            mc = new WindowsForm.MixerChart();
            mc.Owner = Application.Current.MainWindow;

            mixerStation = new MixerStation();
            // PLCStateComplete repaints the button on connect and disconnect. The other events
            // form the step loop: write, start, upload values, end, plus the reset and speed-write
            // acknowledgements used by pause-cancel and slope control.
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
            mixerStation.RotatingSpeedWriteComplete += new Action(mixerStation_RotatingSpeedWriteComplete);

            // Starts the 10-second sampling loop now; it stays idle until runningStateProcess
            // becomes RUNNING.
            AddProcessDataCollectionRealTime();

            // The button starts disabled and red with runningStateProcess set to Error directly,
            // because MStateProcess cannot paint Error. The first PLC connect event then assigns
            // MStateProcess to itself, which paints the stored IDLE state.
            btnEnableProcess = false;
            b_ColorProcess = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            f_ColorProcess = new SolidColorBrush(Colors.White);
            runningStateProcess = PropertyUI.RunningState.Error;

            // Every entry is a fixed string prefixed with Rubber, except RealTime, which is empty,
            // and ScaleType, which is "0". ScaleType "0" matches the "0" log channel the rubber
            // handlers write to.
            rubberScaleGroupParamModel = new ScaleGroupParamModel();
            rubberScaleGroupParamModel.ConduitNo = "RubberConduitNo";
            rubberScaleGroupParamModel.DischargeStart = "RubberDischargeStart";
            rubberScaleGroupParamModel.DownLoadFormula = "RubberDownLoadFormula";
            rubberScaleGroupParamModel.Fromula = "Formula_Rubber";
            rubberScaleGroupParamModel.FunctionFlag = "RubberFunctionFlag";
            rubberScaleGroupParamModel.GetWeighings = "RubberGetWeighings";
            rubberScaleGroupParamModel.Measurement = "RubberMeasurement";
            rubberScaleGroupParamModel.MeasurementConduitNo = "RubberMeasurementConduitNo";
            rubberScaleGroupParamModel.MeteringStart = "RubberMeteringStart";
            rubberScaleGroupParamModel.MiddleCheck = "RubberMiddleCheck";
            rubberScaleGroupParamModel.MiddleDischargeStart = "RubberMiddleDischargeStart";
            rubberScaleGroupParamModel.RealTime = "";
            rubberScaleGroupParamModel.ScaleType = "0";
            rubberScaleGroupParamModel.UploadWeighings = "RubberUploadWeighings";
            rubberScaleGroupParamModel.ScanBarcodeStart = "RubberScanBarcodeStart";

            // The rubber scale gets the group model, the device service and
            // CurrentRubberWorkOrder; the handlers attached below react to its metering,
            // discharge, call and record events.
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

        protected override void OnPLCRunning()
        {
            try
            {
                base.OnPLCRunning();
                // Resumes after the PLC reports running. Only the first entry of listWorkOrders is
                // considered, and with no orders loaded the ready signal is simply dropped.
                if (listWorkOrders.Count > 0)
                {
                    bool isMetering = false;
                    // UpdateCurrentBatchFormula loads the next batch formula for the first order's
                    // line. A true result means there are sections to meter, so BatchStartMetering
                    // flags the auto-discharge scales.
                    bool isFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (isFormula)
                    {
                        isMetering = true;
                        BatchStartMetering();
                    }

                    // With a rubber scale configured, the rubber order is cleared and reloaded for
                    // the same work order before deciding whether rubber metering may start.
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            CurrentRubberWorkOrder.Dispose();
                            UpdateRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }
                        // Rubber metering starts only if some section still awaits download and
                        // none sits in Discharge, which the metering-complete handler treats as a
                        // metered section waiting on the scale.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                            {
                                isMetering = true;
                                rubberScale.MeteringRun();
                            }
                        }
                    }

                    // If either scale group started, the button state becomes RUNNING and the
                    // order is marked Producting. A failure of the order update is logged as a
                    // warning and does not stop the run.
                    if (isMetering)
                    {
                        try
                        {
                            MState = PropertyUI.RunningState.RUNNING;
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                            {
                                OrderState = (int)EnumConstant.WorkOrderState.Producting,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                        }
                        catch (Exception ex)
                        {
                            // AWS服务器没开启会报错
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                        }
                    }
                    else
                    {
                        // Nothing to meter on either side: the state goes idle and the ready
                        // signal is withdrawn.
                        MState = PropertyUI.RunningState.IDLE;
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        protected override void OnBtnStartClick()
        {
            try
            {
                // The start button walks the base running state. IDLE checks alarms and the
                // dongle, then loads orders and raises ready. Ready cancels back to IDLE with a
                // system reset. RUNNING pauses, Pause resumes, and Error does nothing.
                switch (runningState)
                {
                    case PropertyUI.RunningState.IDLE: //一阶段           蓝色            IDLE
                        //判断干油站液压是否正常
                        if (SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage) return;
                        //Dongle加密程序
                        EncryptDogMtd encryptDogMtd = new EncryptDogMtd();
                        // The dongle check runs on every press in IDLE; a failed check returns
                        // before any work order is loaded or any signal is sent.
                        encryptDogMtd.WORunEncryptDogCheck();
                        if (!encryptDogMtd.EncryptDogState) return;

                        // Readiness is requested only while the process button is IDLE, so a
                        // process that is Ready, RUNNING, paused, manual or faulted blocks a new
                        // start.
                        if (runningStateProcess == PropertyUI.RunningState.IDLE)
                        {
                            //PLC启动时检查界面上的工作号工艺是否存在
                            listWorkOrders.Clear();
                            // The list is emptied and refilled, so a press never reuses orders
                            // from an earlier load. Ready is raised only if at least one order
                            // came back.
                            OnGetWorkOrder(strLineNo);
                            if (listWorkOrders.Count > 0)
                            {
                                OnSystemReadyON();
                            }
                        }
                        break;
                    case PropertyUI.RunningState.Ready://二阶段              棕绿色           Ready
                        //取消一阶段已经触发的操作
                        MState = PropertyUI.RunningState.IDLE;
                        // Leaving Ready: the state goes to IDLE first, then SystemReset undoes
                        // what the IDLE stage had triggered.
                        SystemReset();
                        break;
                    case PropertyUI.RunningState.RUNNING://三阶段             绿色             RUNNING
                        OnPauseON();
                        break;
                    case PropertyUI.RunningState.Pause://四阶段            黄色             PAUSE
                        OnPauseOFF();
                        break;
                    case PropertyUI.RunningState.Error://错误状态
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 取得工单并取得工单工艺
        /// </summary>
        /// <param name="strLineNo"></param>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            try
            {
                base.OnGetWorkOrder(strLineNo);
                //获取工单工艺
                if (listWorkOrders.Count > 0)
                {
                    // Process recipes are fetched for all loaded orders in one call, but only rows
                    // whose WorkOrderNo equals the first order's are kept. A DataSet with no
                    // tables leaves listMixerProcessModels unchanged.
                    DataSet ds = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (ds.Tables.Count > 0)
                    {
                        //存在工艺数据
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(ds.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                            // Rebuilds the step list from the recipes just attached, so the
                            // notifier shows the steps of the first order.
                            UpdateWorkProcessDetail();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 取得工艺更新显示
        /// </summary>
        private void UpdateWorkProcessDetail()
        {
            try
            {
                // Reads only listWorkOrders[0]; with an empty list the indexer throws and the
                // catch logs it, leaving the previous step list in place.
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    // 实时工艺
                    WordCodeGroupModel groupCodes = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();
                    // The whole step list is replaced, so any step states from an earlier load are
                    // discarded.
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<PropertyUI.WorkOrderProcessNotify>();
                    foreach (MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        PropertyUI.WorkOrderProcessNotify wopn = new PropertyUI.WorkOrderProcessNotify();
                        wopn.Condition = processModel.Condition;
                        wopn.ConfigCode = processModel.ConfigCode;
                        wopn.DownTime = processModel.DownTime;
                        wopn.MixingTime = processModel.MixingTime;
                        wopn.Pressure = processModel.Pressure;
                        // Every step starts as ProcessContinue; the pause window can later switch
                        // the current one to skip or cancel.
                        wopn.processExecute = PropertyUI.ProcessExecute.ProcessContinue;
                        if (groupCodes != null)
                        {
                            // WordCode is a comma list of control names. The texts of matching
                            // codes whose LanguageCode contains the current UI culture name are
                            // joined with "/". For example, WordCode "A,B" with texts "x" for A
                            // and "y" for B gives "x/y".
                            wopn.ProcessMassage = string.Join("/", groupCodes.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                        }
                        // State 0 marks a step not taken yet. UpdateCurrentProcessStep moves the
                        // first 0 to 10 when it becomes current, and UpdateCurrentProcessComplete
                        // moves 10 to 20 when it is done.
                        wopn.ProcessState = 0;
                        wopn.SN = processModel.SN;
                        wopn.Speed = processModel.Speed;
                        wopn.StepNo = processModel.StepNo;
                        wopn.Temperature = processModel.Temperature;
                        wopn.TippingBucketTime = processModel.TippingBucketTime;
                        wopn.Type = processModel.Type;
                        wopn.UpTime = processModel.UpTime;
                        wopn.WorkOrderNo = processModel.WorkOrderNo;
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(wopn);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }

        }

        /// <summary>
        /// 开始主副液胶磅计量
        /// </summary>
        private void BatchStartMetering()
        {
            // Sends metering flag "1" to each auto-discharge scale whose formula still has a
            // section in DownloadFormula. FormulaType picks the scale: "1" HostScale, "2"
            // DeputyScale, "3" LiquidScale. Other types are skipped, and their sections are not
            // flagged.
            bool isMetering = false;
            foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                if (itemSF.listSectionFormulas != null && itemSF.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    switch (itemSF.FormulaType)
                    {
                        case "1"://主磅
                            isMetering = true;

                            // arrLog is a shared field reassigned before each log write; the
                            // background workers in MainSacleMiddleDischarge declare their own
                            // local list instead.
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "1");
                            HostScale.MeteringFlag("1");
                            break;
                        case "2":
                            isMetering = true;

                            arrLog = new ArrayList();
                            arrLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "2");
                            DeputyScale.MeteringFlag("1");
                            break;
                        case "3":
                            isMetering = true;

                            arrLog = new ArrayList();
                            arrLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "3");
                            LiquidScale.MeteringFlag("1");
                            break;
                    }
                }
            }
            // OnAMeteringON is raised once, and only when at least one scale was flagged.
            if (!isMetering) return;
            
            OnAMeteringON();
        }

        /// <summary>
        /// 计量完成，记录当前磅秤有料
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            try
            {
                base.OnScaleMeteringComplete(ScaleType);
                // Finds this scale's formula by FormulaType; a type with no formula ends the
                // handler without any flag.
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    // If an earlier section of this scale is still in the middle bin
                    // (MiddleDischarge), that section is moved to MoreSectionDischargeWait and the
                    // scale keeps its load, because MiddleDischargeJudge accepts either state.
                    // Otherwise the scale gets DischargeFlag("0") so it empties into the bin.
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        sectionFormulaModel.meteringState = MeteringStateEnum.MoreSectionDischargeWait;
                        arrLog = new ArrayList();
                        arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                    }
                    else
                    {
                        switch (ScaleType)
                        {
                            case "1":
                                arrLog = new ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                                HostScale.DischargeFlag("0");
                                break;
                            case "2":
                                arrLog = new ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":
                                arrLog = new ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                                LiquidScale.DischargeFlag("0");
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 排料完成，记录当前磅秤无料
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            base.OnScaleDischargeComplete(ScaleType);
            // ScaleDischargeComplete runs first, so the section is already in MiddleChecking and
            // its weighings are saved before CheckWeighing is sent.
            ScaleDischargeComplete(ScaleType);

            try
            {
                // The scale type picks which scale gets CheckWeighing; an unknown type only has
                // its weighings recorded.
                switch (ScaleType)
                {
                    case "1":
                        arrLog = new ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        arrLog = new ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        arrLog = new ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 排料完成，记录当前磅秤无料
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeComplete(string ScaleType)
        {
            try
            {
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    // Only the first section in Discharge is handled. It moves to MiddleChecking,
                    // and each of its details with a positive actual value becomes a weighing
                    // record.
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("多段中间桶开始较磅");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                        sectionFormulaModel.meteringState = MeteringStateEnum.MiddleChecking;
                        List<WeighingRecordModel> wrml = new List<WeighingRecordModel>();
                        foreach (FormulaDetailModel fd in sectionFormulaModel.listFormulaDetails)
                        {
                            // Details with ActualValue 0 or below produce no record, so materials
                            // not dosed in this section are left out.
                            if (fd.ActualValue > 0)
                            {
                                WeighingRecordModel weighingRecordModel = new WeighingRecordModel();
                                weighingRecordModel.WorkOrderNo = fd.WorkOrderNo;
                                weighingRecordModel.WeighingValue = fd.ActualValue;
                                // AreaNo is stored one higher than the detail's value: detail area
                                // 0 is saved as 1.
                                weighingRecordModel.AreaNo = fd.AreaNo + 1;
                                // The batch comes from CurrentWorkOrder.CurrentBatch, not from the
                                // detail, so all records of a section share the order's current
                                // batch.
                                weighingRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                                weighingRecordModel.BucketNo = fd.BarrelNo;
                                weighingRecordModel.ChannelNo = fd.ConduitNoSort;
                                weighingRecordModel.MaterialNo = fd.MaterialNo;
                                weighingRecordModel.ScaleNo = ScaleType;
                                weighingRecordModel.StepNo = sectionFormulaModel.Section;
                                weighingRecordModel.StartTime = fd.StartTime;
                                weighingRecordModel.HighSpeedTime = fd.HighSpeedTime;
                                weighingRecordModel.LowSpeedTime = fd.LowSpeedTime;
                                wrml.Add(weighingRecordModel);
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("准备保存称量记录，料号：{0}开始时间：{1}高速：{2}低速：{3}", fd.MaterialNo, fd.StartTime, fd.HighSpeedTime, fd.LowSpeedTime));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
                            }
                        }
                        // The list is saved even when no detail qualified, in which case it is
                        // empty.
                        AddWeighingRecord(wrml);

                    }
                }
                arrLog = new ArrayList();
                arrLog.Add("排料讯号执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, ScaleType);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 中间桶校磅完成调用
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
                    // After the check, if this scale still has sections to download, metering of
                    // the next one is flagged at once, while the checked section waits in the
                    // middle bin.
                    if (scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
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
                // Runs for every scale type, even one with no formula, so each completed check
                // gives the shared middle discharge a chance to start once all scales reach the
                // same section.
                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 中间桶准备完成，根据计量投料动作让PLC计时器启动（判断是本地还是远程）
        /// </summary>
        private void MiddleStartDischarge()
        {
            try
            {
                int Step = 0;
                // MiddleDischargeJudge returns the lowest unfinished section and whether every
                // scale holding that section is ready to release it.
                if (MiddleDischargeJudge(out Step))
                {
                    // AutoScaleStep remembers the section being discharged;
                    // OnScaleMiddleDischargeComplete compares each scale's sections against it.
                    AutoScaleStep = Step;
                    // A queued call is required to discharge. Without one, only the ready light is
                    // turned on, and the discharge waits for OnCallA or ProcessCallHost to queue a
                    // line and call back here.
                    if (FeedingSelectQueue.Count > 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("主磅当前批次:{0},工艺当前批次：{1}", CurrentWorkOrder.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                        arrLog.Add(string.Format("主磅当前段:{0},工艺当前段：{1}", AutoScaleStep, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "process");
                        // In remote mode the section must match the running process: the same
                        // batch as processNotify and a current step number equal to the section,
                        // e.g. batch 4 with step 2 and section 2. On a mismatch nothing starts and
                        // the call stays queued.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            if (CurrentWorkOrder.CurrentBatch == SystemClass.RealTimeValue.processNotify.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == AutoScaleStep)
                            {
                                MainSacleMiddleDischarge(AutoScaleStep);
                                // Starts the batch timer if this is the first feeding step of the
                                // batch; see FirstFeedingStartJudge.
                                FirstFeedingStartJudge();
                            }
                        }
                        else
                        {
                            //本地端排料
                            MainSacleMiddleDischarge(AutoScaleStep);
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)//一级投料中间桶准备
                        {
                            OnADischargeReadyON();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 主磅中间桶排料
        /// </summary>
        private void MainSacleMiddleDischarge(int Step)
        {
            try
            {
                // The discharge start time is stamped once for all scales, before any worker
                // starts.
                OnMixerDischargingStartTime();
                // Each auto-discharge scale that has a section numbered Step gets its own worker;
                // scales without such a section are skipped.
                foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSF.listSectionFormulas != null)
                    {
                        SectionFormulaModel itemSf = itemSF.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemSF.FormulaType)
                            {
                                case "1":
                                    using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
                                    {
                                        worker.DoWork += new System.ComponentModel.DoWorkEventHandler((object send, System.ComponentModel.DoWorkEventArgs args) =>
                                        {
                                            // Waits the section's Interval in seconds on a worker
                                            // thread, e.g. 3 gives 3000 ms, so each scale can open
                                            // after its own delay without blocking the caller.
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("主磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "1");
                                            // The start is skipped when the scale's real-time
                                            // value already reports a middle discharge, so
                                            // repeated calls do not restart one in progress.
                                            if (SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge == false)
                                            {
                                                HostScale.MiddleDischargeStartRun();
                                            }
                                            args.Result = int.Parse(0.ToString());
                                        });
                                        worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((object send, System.ComponentModel.RunWorkerCompletedEventArgs args) =>
                                        {
                                            // Exceptions thrown inside DoWork arrive here as
                                            // args.Error and are only logged; the other scales'
                                            // workers are unaffected.
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                            }
                                            worker.Dispose();
                                        });
                                        worker.RunWorkerAsync();
                                    }
                                    break;
                                case "2":
                                    using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
                                    {
                                        worker.DoWork += new System.ComponentModel.DoWorkEventHandler((object send, System.ComponentModel.DoWorkEventArgs args) =>
                                        {
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("副磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "2");
                                            // Same delayed start as the "1" case, guarded by the
                                            // deputy scale's own discharging flag.
                                            if (SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge == false)
                                            {
                                                DeputyScale.MiddleDischargeStartRun();
                                            }
                                            args.Result = int.Parse(0.ToString());
                                        });
                                        worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((object send, System.ComponentModel.RunWorkerCompletedEventArgs args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                            }
                                            worker.Dispose();
                                        });
                                        worker.RunWorkerAsync();
                                    }
                                    break;
                                case "3":
                                    using (System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker())
                                    {
                                        worker.DoWork += new System.ComponentModel.DoWorkEventHandler((object send, System.ComponentModel.DoWorkEventArgs args) =>
                                        {
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            var arrLog = new ArrayList();
                                            arrLog.Add("液磅中间桶排料启动");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "3");
                                            // Same delayed start for the liquid scale, guarded by
                                            // its own discharging flag.
                                            if (SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge == false)
                                            {
                                                LiquidScale.MiddleDischargeStartRun();
                                            }
                                            args.Result = int.Parse(0.ToString());
                                        });
                                        worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((object send, System.ComponentModel.RunWorkerCompletedEventArgs args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                            }
                                            worker.Dispose();
                                        });
                                        worker.RunWorkerAsync();
                                    }
                                    break;
                            }
                        }
                    }
                }
                // The first-feeding discharge light is turned on once;
                // OnScaleMiddleDischargeComplete turns it off when every scale has finished this
                // step.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)//一级投料
                {
                    OnADischargeON();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 判断是否允许排料，并返回应该排料的段数
        /// </summary>
        private bool MiddleDischargeJudge(out int Step)
        {
            // Across all auto-discharge scales, finds the smallest Section not yet
            // MiddleDischargeComplete. Discharge is then allowed only if every scale that has that
            // section holds it in MiddleDischarge or MoreSectionDischargeWait.
            bool isDisCharge = true;
            //最小段数
            int mSection = 0;
            try
            {
                // isMin stays true until the first scale with an unfinished section sets mSection;
                // scales after that can only lower it.
                bool isMin = true;
                foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSF.listSectionFormulas != null)
                    {
                        if (isMin)
                        {
                            if (itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                // E.g. the host has unfinished sections 2 and 3 and the deputy has
                                // 3: mSection becomes 2 here and stays 2.
                                mSection = itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section);
                                isMin = false;
                            }
                        }
                        else
                        {
                            if (itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                int tempSection = itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section);
                                if (tempSection < mSection)
                                {
                                    mSection = tempSection;
                                }
                            }
                        }
                    }
                }
                if (!isMin)
                {
                    // E.g. host section 1 done and 2 in MiddleDischarge, deputy section 1 done and
                    // 2 in Discharge: mSection is 2, the deputy's section 2 is not ready, and the
                    // result is false.
                    foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (itemSF.listSectionFormulas != null)
                        {
                            SectionFormulaModel smf = itemSF.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (smf != null)
                            {
                                if (smf.meteringState != MeteringStateEnum.MiddleDischarge && smf.meteringState != MeteringStateEnum.MoreSectionDischargeWait)
                                {
                                    isDisCharge = false;
                                }
                            }
                        }
                    }
                }
                // mSection 0 means no unfinished section was found (or the lowest unfinished one
                // is numbered 0), and discharge is refused.
                if (mSection == 0)
                {
                    isDisCharge = false;
                }
                Step = mSection;

                return isDisCharge;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                // On an exception, Step carries whatever minimum was found so far and the answer
                // is false.
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 中间桶排料完成(步序交握讯号在这发)
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            base.OnScaleMiddleDischargeComplete(ScaleType);
            try
            {
                // The step counts as done only when no auto-discharge scale still has a section at
                // AutoScaleStep short of MiddleDischargeComplete. One lagging scale keeps the
                // lights on and the queue filled.
                bool DisChargeComplete = true;
                foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSF.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        DisChargeComplete = false;
                        break;
                    }
                }

                if (DisChargeComplete)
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
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);

                    // Emptying the queue means the next section needs a fresh call before
                    // MiddleStartDischarge will release it.
                    FeedingSelectQueue.Clear();
                    OnMixerDischargingEndTime();
                    OnDischargeCompleteRun();
                }

                // Runs whether or not the step finished; the flag only decides the remote process
                // advance inside.
                ALLScaleDischargeComplete(DisChargeComplete);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 当前磅秤排料完成
        /// </summary>
        /// <param name="disChargeComplete"></param>
        private void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);
                decimal currentWeightBatch = 0;
                bool isLocalBatchComplete = true;
                // The batch is complete only when every section of every auto-discharge scale is
                // MiddleDischargeComplete. The weight sums all ActualValue, e.g. sections of 12.5
                // and 7.5 give 20. When the loop breaks early the partial sum is not used.
                foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isLocalBatchComplete = false;
                        break;
                    }
                    else
                    {
                        foreach (SectionFormulaModel itemSectionFormulaModel in itemSF.listSectionFormulas)
                        {
                            currentWeightBatch += itemSectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }
                if (isLocalBatchComplete)
                {

                    // Only local mode stores the finished batch with its weight and updates the
                    // order's finish count; a failed update is logged as a warning.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        //保存完成批次
                        WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                        workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                        workOrderCompletionModel.BatchWeight = currentWeightBatch;
                        AddWorkOrderCompletion(workOrderCompletionModel);
                        //更新完成批次状态
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                bool updateFinishBatch = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                                {
                                    FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception ex)
                            {
                                // AWS服务器没开启会报错
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                            }
                        }
                    }

                    //离线情况下判断离线状态
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        //编辑工序传递给客户端的批次数
                        if (listWorkOrders.Count > 0)
                        {
                            // While FinishBatch is above CurrentBatch, e.g. 5 over 3, the next
                            // batch formula is loaded and metering starts again. Otherwise, in
                            // local mode, the order may be over.
                            bool isFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (isFormula)
                            {
                                BatchStartMetering();
                            }
                        }
                    }
                    else
                    {
                        //本地端判断工单完成
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            //判断本地所有批次完成是否正确
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量结束");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);
                            // Passing true tells LocalWorkOrderEnd that the host side is finished,
                            // so it checks the rubber side before ending the order.
                            LocalWorkOrderEnd(true);
                        }
                    }
                }
                else
                {
                    //存在料且可重复计量
                    foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        // A scale with a section in the bin, waiting or being checked is left
                        // alone. One whose pending work is only a metered section in Discharge is
                        // told to discharge, so that section can move down into the bin.
                        if (itemSF.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait || sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MiddleChecking).Count() > 0)
                        {
                            //如果存在重复下料
                        }
                        else
                        {
                            if (itemSF.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                            {
                                switch (itemSF.FormulaType)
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
                // In remote mode a finished step also completes the current process step and moves
                // the mixer to the next one.
                if (disChargeComplete)
                {
                    //手动下拉工艺本地端无法同步更新状态，所有采用远端方法推送工艺变化
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        UpdateProcessStateAndNextProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 完成批次数
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="Batch"></param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {

            try
            {
                // Returns false for an order not in listWorkOrders, without touching any state.
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    //当前批次
                    int FinishBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    //手动和工艺完成数共存，未下载工艺就下载工艺的情况下读取工艺完成数
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            //手动磅记录批次
                            workOrderModel.FinishBatch = FinishBatch;
                            workOrderModel.isComplete = isComplete;

                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = FinishBatch;
                                SystemClass.RealTimeValue.currentProductionNotify.Batch = FinishBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = FinishBatch;
                            }
                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = FinishBatch;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        //系统模式那个及时更新完成批次数
                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != strWorkOrderNO)
                        {
                            return false;
                        }
                        //手动磅记录批次
                        workOrderModel.FinishBatch = FinishBatch;
                        workOrderModel.isComplete = isComplete;

                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = FinishBatch;
                            // In this branch the production display takes the passed Batch, while
                            // the manual branch above shows the computed FinishBatch.
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = FinishBatch;
                        }
                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            SystemClass.RealTimeValue.processNotify.FinishBatch = FinishBatch;
                            SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                        }
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 完成批次数
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="Batch">批次数</param>
        /// <param name="CurrentBatch">返回当前客户端的批次数</param>
        /// <param name="isComplete"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // Same rules as the overload above; CurrentBatch returns the chosen finish batch on
            // success and stays 0 on any refusal or exception.
            CurrentBatch = 0;
            try
            {
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    //当前批次
                    int FinishBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentRubberBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    //手动和工艺完成数共存，未下载工艺就下载工艺的情况下读取工艺完成数
                    if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO || CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            //手动磅记录批次
                            workOrderModel.FinishBatch = FinishBatch;
                            workOrderModel.isComplete = isComplete;

                            if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentWorkOrder.isComplete = isComplete;
                                CurrentWorkOrder.FinishBatch = FinishBatch;
                                SystemClass.RealTimeValue.currentProductionNotify.Batch = FinishBatch;
                            }
                            if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                            {
                                CurrentRubberWorkOrder.isComplete = isComplete;
                                CurrentRubberWorkOrder.FinishBatch = FinishBatch;
                            }
                            if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                            {
                                SystemClass.RealTimeValue.processNotify.FinishBatch = FinishBatch;
                                SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                            }
                            CurrentBatch = FinishBatch;
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        //系统模式那个及时更新完成批次数
                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != strWorkOrderNO)
                        {
                            return false;
                        }
                        //手动磅记录批次
                        workOrderModel.FinishBatch = FinishBatch;
                        workOrderModel.isComplete = isComplete;

                        // This branch does not touch currentProductionNotify.Batch.
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = FinishBatch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = FinishBatch;
                        }
                        if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                        {
                            SystemClass.RealTimeValue.processNotify.FinishBatch = FinishBatch;
                            SystemClass.RealTimeValue.processNotify.isComplete = isComplete;
                        }
                        CurrentBatch = FinishBatch;
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 返回最大批次
        /// </summary>
        /// <param name="Batch_01"></param>
        /// <param name="Batch_02"></param>
        /// <param name="Batch_03"></param>
        /// <param name="Batch_04"></param>
        /// <returns></returns>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            // Running maximum of four values, e.g. (3, 5, 2, 4) gives 5; equal values keep the
            // earlier one.
            int BatchMax = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    BatchMax = Batch_02;
                }
                if (BatchMax < Batch_03)
                {
                    BatchMax = Batch_03;
                }
                if (BatchMax < Batch_04)
                {
                    BatchMax = Batch_04;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                throw;
            }
            return BatchMax;
        }

        protected override void OnSystemReset()
        {
            // The base reset runs first. Then the rubber scale, the rubber queue, all real-time
            // notifiers and both current orders are cleared. FeedingSelectQueue is not emptied by
            // this override.
            base.OnSystemReset();
            try
            {
                //析构
                rubberScale.Dispose();
                //清空
                RubberFeedingQueue.Clear();
                //析构
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                SystemClass.RealTimeValue.currentRubberNotify.Dispose();
                SystemClass.RealTimeValue.processNotify.Dispose();
                CurrentWorkOrder.Dispose();
                CurrentRubberWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        #region A送料处理
        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
                // Handled only with manual mixer control and local calls; in remote mode calls
                // arrive through ProcessCallHost.
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    // strLineNo[0] is the line queued. If that line is already queued the call is
                    // ignored, so repeated calls cannot add it twice.
                    if (strLineNo.Length > 0)
                    {
                        //判断叫料界面数据是否存在，不存在登陆
                        if (FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0])) return;

                        //还没排料判断是否可以排料
                        int Step = 0;
                        // The call is queued only when a section is ready. A call made too early
                        // is dropped, and MiddleStartDischarge turns on the ready light once a
                        // judged section waits without a call.
                        if (MiddleDischargeJudge(out Step))
                        {
                            FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                            MiddleStartDischarge();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        #region B送料处理
        protected override void OnCallB()
        {
            base.OnCallB();
        }
        #endregion

        #region 叫料动作
        /// <summary>
        /// 呼叫本地A料（工作命令切换本地）
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected override void OnCallLocal(object ActionEventArgs)
        {
            try
            {
                base.OnCallLocal(ActionEventArgs);
                // Argument "1" empties both the feeding and rubber call queues; any other value
                // only runs the base.
                if (ActionEventArgs.ToString() == "1")
                {
                    FeedingSelectQueue.Clear();
                    RubberFeedingQueue.Clear();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 呼叫远程料（工作命令切换远端）
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected override void OnCallRemote(object ActionEventArgs)
        {
            try
            {
                // Remote calls need nothing more here; the process steps queue material through
                // ProcessCallHost and ProcessCallRubber.
                base.OnCallRemote(ActionEventArgs);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        #region 工艺及小料处理
        /// <summary>
        /// 工艺报表回到远程的时候跟新到下一个步序
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool CallRemote_ProcessContinueNext(object EventArgs)
        {
            try
            {
                // Moves to the next step only under mixer control and returns true; otherwise
                // nothing changes and false is returned.
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    UpdateProcessStateAndNextProcess();

                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 工艺料处理
        /// </summary>
        private void ProcessCallHost()
        {
            try
            {
                // Remote counterpart of OnCallA. The line is queued without judging first, since
                // MiddleStartDischarge judges the section and also checks batch and step against
                // the process.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    if (strLineNo.Length > 0)
                    {
                        //判断叫料界面数据是否存在，不存在登陆
                        if (FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0])) return;

                        FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                        MiddleStartDischarge();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料料处理
        /// </summary>
        private void ProcessCallRubber()
        {
            try
            {
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // The single "Rubber" marker keeps a second call from queuing while one is
                    // pending; RubberDischargeRun then checks batch and step.
                    if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                        //胶料排料处理
                        RubberDischargeRun();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        /// <summary>
        /// 本地端判断工单计量完成
        /// </summary>
        private void LocalWorkOrderEnd(bool isHostOrRubber)          
        {
            try
            {
                // true comes from the host scales finishing and checks the rubber side; false
                // comes from the rubber side finishing and checks the host scales. The order ends
                // only when the side not passed in is also done.
                if (isHostOrRubber)
                {              
                    //判断本地所有批次完成是否正确
                    if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch)
                    {
                        //判断混料磅是否无料
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);
                            try
                            {
                                // Complete when finished batches reach the order's batch count,
                                // e.g. 5 of 5, or when isComplete is set; otherwise YesWorkOrder.
                                // Update errors are swallowed and the ready signal still drops.
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                {
                                    OrderState = (CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch) ? (int)EnumConstant.WorkOrderState.Complete : CurrentWorkOrder.isComplete ? (int)EnumConstant.WorkOrderState.Complete : (int)EnumConstant.WorkOrderState.YesWorkOrder,
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception)
                            {
                                // AWS服务器没开启会报错
                            }
                            OnSystemReadyOFF();
                        }
                    }
                }
                else
                {
                    //判断本地所有批次完成是否正确
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        //判断主磅是否无料
                        bool isComplete = true;
                        foreach (ScaleFormulaModel itemSF in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                        {
                            if (itemSF.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                isComplete = false;
                                break;
                            }
                        }

                        if (isComplete)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量和胶磅计量同时结束，PC Ready OFF");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme);
                            try
                            {
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                                {
                                    OrderState = (CurrentRubberWorkOrder.FinishBatch >= CurrentRubberWorkOrder.Batch) ? (int)EnumConstant.WorkOrderState.Complete : CurrentRubberWorkOrder.isComplete ? (int)EnumConstant.WorkOrderState.Complete : (int)EnumConstant.WorkOrderState.YesWorkOrder,
                                    WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo
                                });
                            }
                            catch (Exception)
                            {
                                // AWS服务器没开启会报错
                            }
                            OnSystemReadyOFF();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        #region 胶料处理
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            set
            {
                // Each of these overrides hands the PLC value to the rubber scale's matching
                // handshake or mode object before storing it in the base, so the rubber scale sees
                // each change the moment it is set.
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

        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
            set
            {
                // The two laser signals go to the rubber real-time notifier rather than to the
                // rubber scale.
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
        /// 胶料排料处理
        /// </summary>
        private void RubberDischargeRun()
        {
            try
            {
                // Needs a queued rubber call and a section in the middle bin (MiddleDischarge);
                // the first such section in list order is the one released.
                if (RubberFeedingQueue.Count > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel smm = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (smm != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", smm.CurrentBatch, SystemClass.RealTimeValue.processNotify.CurrentBatch));
                            arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", smm.Section, SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "process");
                            //远程情况批次和段数比较
                            if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("主磅当前为远端叫料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                                // Remote: the bin is released only when processNotify's batch and
                                // step equal the section's batch and number, e.g. batch 4 step 3
                                // against a section for batch 4 section 3. A mismatch only logs
                                // and keeps the call queued.
                                if (SystemClass.RealTimeValue.processNotify.CurrentBatch == smm.CurrentBatch && SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo == smm.Section)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前的胶料批次、段数和工艺的批次、段数相同，可以执行排料");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                                    OnMixerDischargingStartTime();
                                    rubberScale.MiddleDischargeRun();
                                    FirstFeedingStartJudge();
                                }
                                else
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add("当前的胶料批次、段数和工艺的批次、段数不相同，不可以执行排料");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                                }
                            }
                            else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("主磅当前为本地端叫料");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                                //本地情况直接中间桶排料
                                rubberScale.MiddleDischargeRun();
                                // Local mode releases at once without a batch check and marks the
                                // rubber notifier as discharging;
                                // rubberScale_MiddleDischargeComplete clears the mark.
                                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            }
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料中间桶没有可排的胶料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }

        }

        /// <summary>
        /// 胶料叫料完成，本地端登记胶料排料
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_CallComplete(string ScaleType)
        {
            try
            {
                // 手动模式不触发
                if (!SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    // Local manual mode only: when the rubber scale reports a call while material
                    // waits in its middle bin, the single "Rubber" call is queued and a discharge
                    // is tried.
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel smm = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                        if (smm != null)
                        {
                            if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                            {
                                RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                                //胶料排料处理
                                RubberDischargeRun();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料更新配方完成判断是否需要计量
        /// </summary>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            try
            {
                // If sections still await download and none waits metered in Discharge, metering
                // resumes. With nothing to download but batches left, e.g. CurrentRubberBatch 2 of
                // FinishBatch 4, the next batch formula is loaded and checked the same way.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    //手动跑材料可能存在无操作如果无操作则进行下一个批次
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        //编辑工序传递给客户端的批次数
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料完全停止所有操作
        /// </summary>
        /// <param name="ScaleType"></param>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            try
            {
                //工艺有送料旗标(排料完成)
                if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // Remote: acts only while the current process step is of Rubber type and a
                    // rubber call is queued. It then drops every rubber section except those in
                    // Discharge and moves the process on. In local mode the same cleanup is
                    // followed by the order-end check.
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (short)MixerProcessModel.ProcessType.Rubber)
                    {
                        //胶料排料处理
                        if (RubberFeedingQueue.Count > 0)
                        {
                            //加入叫料
                            RubberFeedingQueue.Clear();
                            //清除投料队列
                            CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.Discharge);

                            //发送源泉工艺变化信息
                            UpdateProcessStateAndNextProcess();
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    //加入叫料
                    RubberFeedingQueue.Clear();
                    //清除投料队列
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.meteringState != MeteringStateEnum.Discharge);

                    //判断本地工单是否完成
                    LocalWorkOrderEnd(false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料计量完成处理
        /// </summary>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            try
            {
                // The scale discharges into the bin only when fewer than RubberSNum sections are in
                // the bin state and a metered section is waiting on the scale.
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum &&
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    // With RubberSNum 1 the scale discharges only when the middle bin is empty;
                    // with 2, one section may already wait in the bin.
                    rubberScale.DischargeRun();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料排料完成处理
        /// </summary>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            try
            {

                #region 胶料下料排料处理
                // The middle bin is tried first, then further metering is decided by the same
                // rules as rubberScale_AutoComplete.
                RubberDischargeRun();
                #endregion

                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() == 0)
                    {
                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    //手动跑材料可能存在无操作如果无操作则进行下一个批次
                    if (CurrentRubberWorkOrder.CurrentRubberBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        //编辑工序传递给客户端的批次数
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料中间桶排料完成处理
        /// </summary>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            try
            {
                //胶中间桶完成也要清掉胶料队列
                //胶料排料处理
                RubberFeedingQueue.Clear();
                // The queue and the discharging flag are cleared before the first MiddleDischarge
                // section is removed, so the next rubber release needs a new call.
                SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                SectionFormulaModel smr = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (smr != null)
                {
                    //清除中间桶数据
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Remove(smr);
                    // Remote: the discharge end time is stamped and the process advances. Local:
                    // the order-end check runs with the rubber side finished.
                    if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为远端叫料，执行下一工艺步序");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                        OnMixerDischargingEndTime();
                        UpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                        LocalWorkOrderEnd(false);
                    }
                }

                //检查是否存在下料==》
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("存在下料段数为：{0}", CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count()));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                    // A section still metered on the scale drops into the bin only while the bin's
                    // section count stays below RubberSNum.
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).Count() < SystemClass.SystemSetting.RubberSNum)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                        //检查是否存在下料==》
                        rubberScale.DischargeRun();
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("中间桶排料完成，计量磅需要排料，中间桶有料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Readme, "0");
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 胶料称量记录和讯号记录
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Rubber weighing records use the same save path as the auto-discharge scales.
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// 胶料扫描条码
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="listWeighingRecordModels"></param>
        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is used, both for the real-time display and for the rubber
            // value; an empty list passes null to both.
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }
        #endregion

        #region 工艺运转状态
        private void btnProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //程序暂停旗标默认为false
                isMixerPasuse = false;
                // The process button acts only while the scale side is RUNNING; in any other state
                // a click does nothing.
                if (runningState == PropertyUI.RunningState.RUNNING)
                {
                    switch (runningStateProcess)
                    {
                        case PropertyUI.RunningState.IDLE://橙色
                            //未选工单情况，选中直接下载工艺
                            //获取工单相关信息
                            //工艺选择
                            SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                            // The batch to run is one past the order's CurrentProcessBatch, e.g. 3
                            // done gives batch 4. Target and finished counts are copied from the
                            // first order.
                            SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                            SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                            SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                            SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                            SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                            UpdateWorkProcessDetail();
                            // Ready is shown before the checks run, so a failed check leaves the
                            // button at Ready with alarms set, and the next click clears them and
                            // returns to IDLE.
                            MStateProcess = PropertyUI.RunningState.Ready;
                            //判断是否异常
                            if (!SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh &&
                               !SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal)
                            {
                                //门到位没，且为远程控制才进行工艺开启
                                if (SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun && SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough && SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough && SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough && SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                                {
                                    //清除可能存在的工艺
                                    DeletePossibleProcessRemains(SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                                    // Leftovers for this order and batch are deleted in the
                                    // background first. Then one position signal is enough to
                                    // start, tested in this order: ReverseOrFallen, PinSwitch,
                                    // DischargeDoorLockEnough. With none of them, the
                                    // advance-not-in-place alarm is raised instead.
                                    if (SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen)
                                    {
                                        // ProcessInit writes the first step; from then on the
                                        // mixer station's completion events drive the loop.
                                        MStateProcess = PropertyUI.RunningState.RUNNING;
                                        //工艺初始化
                                        ProcessInit();
                                    }
                                    else
                                    {
                                        //上销到位没得话用这个
                                        if (SystemClass.RealTimeValue.mixerStateNotify.PinSwitch)
                                        {
                                            MStateProcess = PropertyUI.RunningState.RUNNING;
                                            //工艺初始化
                                            ProcessInit();
                                        }
                                        else
                                        {
                                            //移动密炼机下降到位
                                            if (SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough)
                                            {
                                                MStateProcess = PropertyUI.RunningState.RUNNING;
                                                //工艺初始化
                                                ProcessInit();
                                            }
                                            else
                                            {
                                                SystemClass.RealTimeValue.MachineAlarm.MixerAdvanceNotPlace = !SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Each failed start condition sets its own alarm, so every
                                    // blocking condition is flagged separately; a condition that
                                    // passed clears its alarm.
                                    SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = !SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = !SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = !SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = !SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough;
                                    SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = !SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode;
                                    SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = !SystemClass.RealTimeValue.systemParametersNotify.MainRemote;
                                }
                            }
                            break;
                        case PropertyUI.RunningState.Ready://蓝色
                            //清除所有工艺讯号
                            SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                            SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                            SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;
                            MStateProcess = PropertyUI.RunningState.IDLE;
                            break;
                        case PropertyUI.RunningState.RUNNING://绿色  工艺已下载的情况，显示工艺曲线
                            try
                            {
                                // The chart window is shown through its own dispatcher; a failure
                                // here is logged and the process keeps running.
                                mc.Dispatcher.Invoke(new Action(() =>
                                {
                                    mc.ChartRun();
                                    mc.Show();
                                }));
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                            }
                            break;
                        case PropertyUI.RunningState.Pause://黄色
                            break;
                        case PropertyUI.RunningState.MANUAL://绿色
                            break;
                        case PropertyUI.RunningState.Error://红色，通信异常
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺初始化
        /// </summary>
        private void ProcessInit()
        {
            try
            {

                arrLog = new ArrayList();
                arrLog.Add("密炼机初始化完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                // Writes to the mixer only when a step at state 0 was found and made current.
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// PLC工艺连接状态
        /// </summary>
        /// <param name="isConnection"></param>
        private void mixerStation_PLCStateComplete(bool isConnection)
        {
            //设备连接状态
            try
            {
                // On connect, a button painted red is restored to the stored state. On disconnect,
                // it is painted red once.
                if (isConnection)
                {
                    //异常删除
                    if (runningStateProcess == PropertyUI.RunningState.Error)
                    {
                        // Self-assignment reruns the setter, which repaints the stored state and
                        // sets runningStateProcess back from Error.
                        MStateProcess = MStateProcess;
                    }
                }
                else
                {
                    //异常设置
                    if (runningStateProcess != PropertyUI.RunningState.Error)
                    {
                        if (btnProcess != null)
                        {
                            // The disconnect look is applied on the UI thread; _MStateProcess is
                            // left as it was so a reconnect can restore it.
                            btnProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                btnProcess.SetResourceReference(Button.ContentProperty, "W0514");
                                runningStateProcess = PropertyUI.RunningState.Error;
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺报表最终处理
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessEndComplete(string ScaleType)
        {
            // The batch's last step has ended; MixerProcessEnd decides between the next batch and
            // finishing the order.
            MixerProcessEnd();
        }

        /// <summary>
        /// 工艺报表开始处理，在此处理需要记录的实时值
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessStartComplete(string ScaleType)
        {
            try
            {
                // Ends slope control for the step, then asks the station for its upload values;
                // mixerStation_UpLoadReadValueComplete continues from there.
                mixerStation_TemperatureRiseSlope(false);
                mixerStation.GetUpLoadReadValue();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺检查完成回传
        /// </summary>
        private void ProcessRunComplete()
        {
            try
            {
                // Decides what a finished step needs. Rubber steps call the rubber scale. Material
                // and rubber-master steps call the auto-discharge scales. The remaining listed
                // types advance at once. For feeder steps with Continue, the advance comes later
                // from the discharge handlers; Skip drops the queue and advances now.
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case (short)MixerProcessModel.ProcessType.Rubber:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessContinue)
                        {
                            ProcessCallRubber();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessSkip)
                        {
                            RubberFeedingQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case (short)(MixerProcessModel.ProcessType.RubberMaster):
                    case (short)MixerProcessModel.ProcessType.Material:
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessContinue)
                        {
                            ProcessCallHost();
                        }
                        else if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessSkip)
                        {
                            FeedingSelectQueue.Clear();
                            UpdateProcessStateAndNextProcess();
                        }
                        break;
                    case (short)MixerProcessModel.ProcessType.Discharge:
                    case (short)MixerProcessModel.ProcessType.Chemical1:
                    case (short)MixerProcessModel.ProcessType.Chemical2:
                    case (short)MixerProcessModel.ProcessType.Chemical3:
                    case (short)MixerProcessModel.ProcessType.Chemical4:
                    case (short)MixerProcessModel.ProcessType.Chemical5:
                    case (short)MixerProcessModel.ProcessType.Chemical6:
                    case (short)MixerProcessModel.ProcessType.Chemical7:
                    case (short)MixerProcessModel.ProcessType.Chemical8:
                    case (short)MixerProcessModel.ProcessType.TemperatureRiseSlope:
                        MixerDischargingComplete();
                        // Only Continue or Skip advance here; a cancelled step ends through the
                        // reset chain started by mixerPasuse_ProcessCancel.
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessContinue || SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute == PropertyUI.ProcessExecute.ProcessSkip) UpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 密炼机工艺数据写入完成肩跑工艺
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessWriteComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0},{1}:密炼机参数及命令写入完成", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");

                // The step's set points are saved, the step is started, then slope control starts.
                // Slope control does nothing unless the current step is of the
                // TemperatureRiseSlope type.
                OnMixerProcessStartParameter();

                if (mixerStation != null)
                {
                    mixerStation.ProcessStartRun();
                    mixerStation_TemperatureRiseSlope(true);
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        #region 温升斜率控制
        /// <summary>
        /// Low and high speed calibration points with their rise times. TRSParamInitialization
        /// loads them from XML, and they fix the line that links speed to rise rate.
        /// </summary>
        private decimal RotatingSpeed01 = 0;//低速转速1
        private decimal TemperatureRiseTime01 = 0;//低速转速温升时间1
        private decimal RotatingSpeed02 = 0;//高速转速2
        private decimal TemperatureRiseTime02 = 0;//高速转速温升时间2
        /// <summary>
        /// Sampling interval in seconds; the timer is re-armed with Intervals * 1000 ms.
        /// </summary>
        private decimal Intervals = 2; //采样间隔
        /// <summary>
        /// Largest speed change applied per sample, in either direction.
        /// </summary>
        private decimal RotateSpeedChangeRange = 5;//转速调整幅度
        /// <summary>
        /// OutputGain is added to every correction; ConversionFactor scales the temperature error.
        /// </summary>
        private decimal OutputGain = 0;//输出增益
        private decimal ConversionFactor = 1;//转换系数
        private decimal TemperatureTolerance = (decimal)0.2;//温度允差
        /// <summary>
        /// Upper clamp for every output speed; the lower clamp is 0.
        /// </summary>
        private decimal MaxRotatingSpeed = 35;//最大转速
        /// <summary>
        /// Slope and intercept of rise rate against speed, rate = EquationFactor01 * speed +
        /// EquationFactor02, recomputed at each slope step start.
        /// </summary>
        private decimal EquationFactor01 = 1;//方程因素01

        private decimal EquationFactor02 = 0;//方程因素02
   
        private decimal RotatingSpeed = 0;//实际最终转速
        /// <summary>
        /// InitialRotatingSpeed is the speed the fitted line gives for the target rise rate; every
        /// sample reports it as the theoretical speed.
        /// </summary>
        private decimal InitialRotatingSpeed = 0;//初始转速
        private decimal TemperatureRiseTime = 0;//温升累计时间
        private decimal Temperature = 0;//实际温度
        private decimal InitialTemperature = 0;//初始温度
        /// <summary>
        /// Target rise rate: (set temperature - initial temperature) / mixing time.
        /// </summary>
        private decimal TargetTemperatureSpeed = 1;//目标温度
        private List<TRS_DataCollection> listTRS_DataCollection = new List<TRS_DataCollection>();
        /// <summary>
        /// Samples of the current slope step; the last entry is the base for the next correction.
        /// </summary>
        private List<TRS_StepData> listTRS_StepData = new List<TRS_StepData>();
        /// <summary>
        /// Created disabled at step start and armed only by
        /// mixerStation_RotatingSpeedWriteComplete; Change(-1, -1) disables it.
        /// </summary>
        private Timer TRSTimer = null;

        /// <summary>
        /// 温升斜率计算及调速
        /// </summary>
        /// <param name="Start">开始还是结束</param>
        private void mixerStation_TemperatureRiseSlope(bool Start)
        {
            try
            {
                // Acts only while the current step is of the TemperatureRiseSlope type; for any
                // other step it only disables the timer.
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (short)MixerProcessModel.ProcessType.TemperatureRiseSlope)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("{0},{1}:温升斜率控制" + (Start ? "开始" : "结束"), SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");

                    if (Start)
                    {
                        // A missing file or parameter aborts the start, so no timer is created and
                        // no speed is written.
                        if (!TRSParamInitialization()) return;
                        listTRS_StepData.Clear();

                        //保存当前运行参数
                        TRS_Parameter tp = new TRS_Parameter()
                        {
                            TRS_WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                            TRS_Batch = SystemClass.RealTimeValue.processNotify.Batch,
                            TRS_LowSpeed = RotatingSpeed01,
                            TRS_LowTime = TemperatureRiseTime01,
                            TRS_HighSpeed = RotatingSpeed02,
                            TRS_HighTime = TemperatureRiseTime02,
                            TRS_IntervalTime = Intervals,
                            TRS_RotateSpeedChangeRange = RotateSpeedChangeRange,
                            TRS_C = ConversionFactor,
                            TRS_Gn = OutputGain
                        };
                        // The parameters in use are saved per work order and batch before any
                        // calculation.
                        Save_TRS_Parameter(tp);

                        // Fits a line through the two calibration points, using 1/rise time as the
                        // rate. With speed 10 at time 2 and speed 30 at time 1: EquationFactor01 =
                        // (1 - 0.5) / 20 = 0.025 and EquationFactor02 = 0.5 - 10 * 0.025 = 0.25.
                        // Equal speeds or a zero time throw DivideByZeroException, which the catch
                        // shows in a message box.
                        EquationFactor01 = (1 / TemperatureRiseTime02 - 1 / TemperatureRiseTime01) / (RotatingSpeed02 - RotatingSpeed01);
                        EquationFactor02 = 1 / TemperatureRiseTime01 - RotatingSpeed01 * EquationFactor01;

                        decimal temperature = SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature;
                        InitialTemperature = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature;
                        decimal OIS = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Speed;
                        decimal mixingTime = SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime;

                        // E.g. set temperature 100, current 60 and mixing time 80 give a target
                        // rate of (100 - 60) / 80 = 0.5. The line then gives (0.5 - 0.25) / 0.025
                        // = 10, clamped to 0..MaxRotatingSpeed. A zero mixing time throws.
                        TargetTemperatureSpeed = (temperature - InitialTemperature) / mixingTime;

                        InitialRotatingSpeed = (TargetTemperatureSpeed - EquationFactor02) / EquationFactor01;

                        if (InitialRotatingSpeed < 0) InitialRotatingSpeed = 0;
                        if (InitialRotatingSpeed > MaxRotatingSpeed) InitialRotatingSpeed = MaxRotatingSpeed;


                        RotatingSpeed = InitialRotatingSpeed;

                        // Sample 0 records the starting state with the computed speed as output;
                        // later samples add corrections to it.
                        TRS_StepData ts = new TRS_StepData()
                        {
                            Index = 0,
                            WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo,
                            Batch = SystemClass.RealTimeValue.processNotify.Batch,
                            SetTime = mixingTime,
                            SetTemperature = temperature,
                            CurrentTime = 0,
                            CurrentRotateSpeed = OIS,
                            CurrentTemperature = InitialTemperature,
                            TheoreticalRotateSpeed = InitialRotatingSpeed,
                            TheoreticalTemperature = InitialTemperature,
                            TheoreticalTemperatureRiseSpeed = TargetTemperatureSpeed,
                            TemperatureDeviation = 0,
                            TemperatureRiseSpeed = 0,
                            TemperatureRiseSpeedDeviation = 0,
                            RotateSpeedAdd = 0,
                            OutPutRotateSpeed = RotatingSpeed
                        };
                        listTRS_StepData.Add(ts);
                        Save_TRS_StepData(ts);

                        // Due time and period of -1 create the timer disabled; the speed write's
                        // completion arms it.
                        TRSTimer = new Timer(new TimerCallback(TRSTimerCallback), null, -1, -1);
                        mixerStation.WriteRotatingSpeed(RotatingSpeed);
                    }
                    else
                    {
                        // Stop path: disables the timer, then stores one closing sample if the
                        // step ever started.
                        if (TRSTimer != null)
                        {
                            TRSTimer.Change(-1, -1);
                        }
                        if (listTRS_StepData.Count > 0)
                        {
                            UpdateNextStepData();
                            TRS_StepData tss = listTRS_StepData.Last();
                            Save_TRS_StepData(tss);
                        }
                    }

                    
                }
                else
                {
                    if (TRSTimer != null)
                    {
                        TRSTimer.Change(-1, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 温升斜率定时运行方法
        /// </summary>
        private void TRSTimerCallback(object state)
        {
            try
            {
                // Each interval adds a sample, saves it and writes its speed. The timer is armed
                // again only after that write completes, so samples never overlap. If the step
                // type has changed, the timer is disabled and the chain ends.
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (short)MixerProcessModel.ProcessType.TemperatureRiseSlope)
                {
                    if (listTRS_StepData.Count > 0)
                    {
                        UpdateNextStepData();
                        TRS_StepData tss = listTRS_StepData.Last();
                        Save_TRS_StepData(tss);

                        mixerStation.WriteRotatingSpeed(tss.OutPutRotateSpeed);
                    }
                }
                else
                {
                    if (TRSTimer != null)
                    {
                        TRSTimer.Change(-1, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 更新下一步计算参数值
        /// </summary>
        private void UpdateNextStepData()
        {
            try
            {
                // TemperatureRiseTime takes the mixer's reported Time, which serves as the x axis
                // for all theoretical values.
                TemperatureRiseTime = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Time;
                int Index = listTRS_StepData.Count;
                // For the first correction the reported time must lie within Intervals of the
                // interval: with Intervals 2, a time above 4 (or below 0) skips the sample.
                if (Index == 1 && Math.Abs(Intervals - TemperatureRiseTime) > Intervals) return;
                // No sample is added while the reported time is 0 or less.
                if (Index > 0 && TemperatureRiseTime > 0)
                {
                    Temperature = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature;

                    TRS_StepData front = listTRS_StepData.Last();
                    TRS_StepData next = new TRS_StepData();
                    next.Index = listTRS_StepData.Count > 0 ? listTRS_StepData.Max(i => i.Index) + 1 : 0;
                    next.WorkOrderNo = front.WorkOrderNo;
                    next.Batch = front.Batch;
                    next.SetTime = front.SetTime;
                    next.SetTemperature = front.SetTemperature;
                    next.CurrentTime = TemperatureRiseTime;
                    next.CurrentRotateSpeed = SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Speed;
                    next.CurrentTemperature = Temperature;
                    next.TheoreticalRotateSpeed = InitialRotatingSpeed;
                    // The theoretical temperature grows linearly: initial 60, rate 0.5 and time 10
                    // give 65.
                    next.TheoreticalTemperature = InitialTemperature + TemperatureRiseTime * TargetTemperatureSpeed;
                    next.TheoreticalTemperatureRiseSpeed = TargetTemperatureSpeed;
                    // A positive deviation means the measured temperature is below the theoretical
                    // line.
                    next.TemperatureDeviation = next.TheoreticalTemperature - Temperature;

                    if (TemperatureRiseTime > front.CurrentTime)
                    {
                        // Measured rate over the last interval: 62 rising to 63 over 2 time units
                        // gives 0.5. Equal or earlier times give 0.
                        next.TemperatureRiseSpeed = (Temperature - front.CurrentTemperature) / (TemperatureRiseTime - front.CurrentTime);
                    }
                    else
                    {
                        next.TemperatureRiseSpeed = 0;
                    }
                    next.TemperatureRiseSpeedDeviation = TargetTemperatureSpeed - next.TemperatureRiseSpeed;

                    // Correction = error * ConversionFactor + OutputGain, clamped to
                    // ±RotateSpeedChangeRange. An error of 2 with factor 1 and gain 0 adds 2; an
                    // error of 8 adds 5 with range 5.
                    next.RotateSpeedAdd = next.TemperatureDeviation * ConversionFactor + OutputGain;
                    if (next.RotateSpeedAdd > RotateSpeedChangeRange) next.RotateSpeedAdd = RotateSpeedChangeRange;
                    if (next.RotateSpeedAdd < -RotateSpeedChangeRange) next.RotateSpeedAdd = -RotateSpeedChangeRange;

                    // The correction is added to the previous output, not to the measured speed,
                    // then kept within 0..MaxRotatingSpeed, e.g. 33 + 5 = 38 becomes 35.
                    next.OutPutRotateSpeed = front.OutPutRotateSpeed + next.RotateSpeedAdd;
                    if (next.OutPutRotateSpeed < 0) next.OutPutRotateSpeed = 0;

                    if (next.OutPutRotateSpeed > MaxRotatingSpeed) next.OutPutRotateSpeed = MaxRotatingSpeed;

                    listTRS_StepData.Add(next);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 转速写入完成回调
        /// </summary>
        private void mixerStation_RotatingSpeedWriteComplete()
        {
            try
            {
                if (TRSTimer != null)
                {
                    // This is a one-shot rearm: the timer is due after Intervals seconds and has
                    // no period. Each sample therefore waits until the previous speed write has
                    // completed, and samples follow one another instead of overlapping. Intervals
                    // 2 gives 2000 ms, and a value such as 0.5 gives 500 ms.
                    TRSTimer.Change((int)(Intervals * 1000), -1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <returns></returns>
        private bool TRSParamInitialization()
        {
            try
            {
                DataSet TRSSet = new DataSet();
                // The XML lives in the XML folder under the application's startup path; a missing
                // file returns false before any field changes.
                string strXml = System.Windows.Forms.Application.StartupPath + "\\XML\\TemperatureRiseSlope.xml";
                if (System.IO.File.Exists(strXml))
                {
                    TRSSet.ReadXml(strXml);
                }
                else
                {
                    return false;
                }

                // Each named row must exist, or the method returns false; fields read before the
                // missing row keep their new values.
                if (TRSSet.Tables.Count > 0 && TRSSet.Tables.Contains("row") && TRSSet.Tables["row"].Rows.Count > 0)
                {
                    DataRow[] dr = TRSSet.Tables["row"].Select("ParamName='RotatingSpeed1'");
                    if (dr.Length < 1) return false;
                    RotatingSpeed01 = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='RotatingSpeed2'");
                    if (dr.Length < 1) return false;
                    RotatingSpeed02 = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='RiseTime1'");
                    if (dr.Length < 1) return false;
                    TemperatureRiseTime01 = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='RiseTime2'");
                    if (dr.Length < 1) return false;
                    TemperatureRiseTime02 = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='SamplingInterval'");
                    if (dr.Length < 1) return false;
                    Intervals = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='RotateSpeedChangeRange'");
                    if (dr.Length < 1) return false;
                    // This value is parsed as int, so a fractional value such as 2.5 throws, which
                    // the catch turns into a message box and a false result.
                    RotateSpeedChangeRange = int.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='OutputGain'");
                    if (dr.Length < 1) return false;
                    OutputGain = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='ConversionFactor'");
                    if (dr.Length < 1) return false;
                    ConversionFactor = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='TemperatureTolerance'");
                    if (dr.Length < 1) return false;
                    TemperatureTolerance = decimal.Parse(dr[0]["ParamValue"].ToString());

                    dr = TRSSet.Tables["row"].Select("ParamName='MaxRotatingSpeed'");
                    if (dr.Length < 1) return false;
                    MaxRotatingSpeed = decimal.Parse(dr[0]["ParamValue"].ToString());
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 参数保存
        /// </summary>
        /// <returns></returns>
        private void TRSParamSave()
        {
            try
            {
                // Writes the current field values back into the same XML rows; missing rows are
                // skipped, and a missing or empty file writes nothing.
                DataSet TRSSet = new DataSet();
                string strXml = System.Windows.Forms.Application.StartupPath + "\\XML\\TemperatureRiseSlope.xml";
                if (System.IO.File.Exists(strXml))
                {
                    TRSSet.ReadXml(strXml);
                }
                if (TRSSet.Tables.Count > 0 && TRSSet.Tables.Contains("row") && TRSSet.Tables["row"].Rows.Count > 0)
                {
                    DataRow[] dr = TRSSet.Tables["row"].Select("ParamName='RotatingSpeed1'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = RotatingSpeed01;

                    dr = TRSSet.Tables["row"].Select("ParamName='RotatingSpeed2'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = RotatingSpeed02;

                    dr = TRSSet.Tables["row"].Select("ParamName='RiseTime1'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = TemperatureRiseTime01;

                    dr = TRSSet.Tables["row"].Select("ParamName='RiseTime2'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = TemperatureRiseTime02;

                    dr = TRSSet.Tables["row"].Select("ParamName='SamplingInterval'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = Intervals;

                    dr = TRSSet.Tables["row"].Select("ParamName='RotateSpeedChangeRange'");
                    if (dr.Length > 0)  dr[0]["ParamValue"] = RotateSpeedChangeRange;

                    dr = TRSSet.Tables["row"].Select("ParamName='OutputGain'");
                    if (dr.Length > 0) dr[0]["ParamValue"] = OutputGain;

                    dr = TRSSet.Tables["row"].Select("ParamName='ConversionFactor'");
                    if (dr.Length > 0) dr[0]["ParamValue"] = ConversionFactor;

                    dr = TRSSet.Tables["row"].Select("ParamName='TemperatureTolerance'");
                    if (dr.Length > 0) dr[0]["ParamValue"] = TemperatureTolerance;

                    dr = TRSSet.Tables["row"].Select("ParamName='MaxRotatingSpeed'");
                    if (dr.Length > 0) dr[0]["ParamValue"] = MaxRotatingSpeed;

                    TRSSet.WriteXml(strXml);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存采集数据
        /// </summary>
        /// <param name="td"></param>
        private void Save_TRS_DataCollection(AutoScale.Model.TRS_DataCollection td)
        {
            try
            {
                // Saves go through b_Process; a failure is logged and shown in a message box, and
                // the caller carries on.
                b_Process.AddTRS_DataCollection(td);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存步序数据
        /// </summary>
        /// <param name="sd"></param>
        private void Save_TRS_StepData(AutoScale.Model.TRS_StepData sd)
        {
            try
            {
                b_Process.AddTRS_StepData(sd);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="tp"></param>
        private void Save_TRS_Parameter(AutoScale.Model.TRS_Parameter tp)
        {
            try
            {
                b_Process.AddTRS_Parameter(tp);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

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
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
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
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺继续
        /// </summary>
        /// <returns></returns>
        private bool mixerPasuse_ProcessContinue(object EventArgs)
        {
            try
            {
                // Only under mixer control: marks the current step as continue and resumes the
                // mixer, so ProcessRunComplete later calls the step's feeder.
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺继续");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                    SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = PropertyUI.ProcessExecute.ProcessContinue;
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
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
                // Only under mixer control: marks the current step as skip and cancels it on the
                // mixer, so the next ProcessRunComplete drops the queue and advances.
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                    SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = PropertyUI.ProcessExecute.ProcessSkip;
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 工艺强制复归
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool mixerPasuse_ProcessCancel(object EventArgs)
        {
            try
            {
                if (SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode)
                {
                    // Cancel starts a chain: MixerResetSignalRun, then
                    // mixerStation_MixerResetSignalComplete calls ProcessResetRun, and
                    // mixerStation_ProcessResetComplete sees this flag and ends the batch with
                    // ProcessEndRun.
                    isMixerPasuse = true;
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机复归");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                    if (mixerStation != null)
                    {
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = PropertyUI.ProcessExecute.ProcessCancel;
                        mixerStation.MixerResetSignalRun();
                    }
                    return true;
                }
                // Outside mixer control the cancel is refused and only logged.
                arrLog = new ArrayList();
                arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// 工艺暂停，显示暂停画面
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessPauseComplete(string ScaleType)
        {
            try
            {
                // Invoke runs Show on the pause window's own thread.
                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Show();
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺讯号复归
        /// </summary>
        public override void OnMixerReset()
        {
            try
            {
                //工艺物料工作号时间重置
                ProcessTimersModel.BatchtimerStop();

                // The process notifier is cleared before the reset, so no step stays current once
                // the station has reset.
                SystemClass.RealTimeValue.processNotify.Dispose();

                //清除所有工艺讯号
                SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorStop = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerTopRamUpNoEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerFeedingDoorNoOpenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerDischargeDoorNoOPenEnough = false;
                SystemClass.RealTimeValue.MachineAlarm.MixerControlMode = false;
                SystemClass.RealTimeValue.MachineAlarm.HostCallLocal = false;

                //工艺初始化完成
                mixerStation.ProcessResetRun();

                // The button goes back to IDLE even though no step ran to completion.
                MStateProcess = PropertyUI.RunningState.IDLE;
                // Close only hides the pause window (MixerPause.OnClosing cancels it), so it can
                // be shown again.
                mixerPasuse.Dispatcher.Invoke(new Action(() =>
                {
                    mixerPasuse.Close();
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺讯号复归完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_ProcessResetComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机复归完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                // Only a reset started by a cancel from the pause window ends the batch; a plain
                // reset only logs.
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 交握讯号复归完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void mixerStation_MixerResetSignalComplete(string ScaleType)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机交握讯号复归完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                if (mixerStation != null)
                {
                    // Second link of the cancel chain: after the handshake reset, the process
                    // reset is sent.
                    mixerStation.ProcessResetRun();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 更新工艺
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            bool isComplete = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    // Every step at state 10 becomes 20. The result is true whenever the list is
                    // non-empty, even if no step was current.
                    PropertyUI.WorkOrderProcessNotify wop = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();
                    if (wop != null)
                    {
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss => pss.ProcessState = 20);
                    }
                    isComplete = true;
                }
                else
                {
                    isComplete = false;
                }
                // The display refresh runs on both paths, including an empty list.
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                isComplete = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
            return isComplete;
        }

        /// <summary>
        /// 更新工艺完成判断
        /// </summary>
        /// <returns></returns>
        private bool CurrentProcessIsEnd()
        {
            bool isComplete = false;
            try
            {
                //工艺为空判断
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    // The batch's steps are over when the list is non-empty and no step remains at
                    // 0 or 10; a null or empty list counts as not ended.
                    if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                        {
                            isComplete = true;
                        }
                        else
                        {
                            isComplete = false;
                        }
                    }
                    else
                    {
                        isComplete = false;
                    }
                }
                else
                {
                    isComplete = false;
                }
            }
            catch (Exception ex)
            {
                isComplete = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
            return isComplete;
        }

        private bool UpdateCurrentProcessStep()
        {
            bool isComplete = false;
            try
            {
                if (SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails != null && SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    // Takes the first step still at 0 in list order, marks it 10 and copies it
                    // into CurrentProcess; returns false when none is left.
                    PropertyUI.WorkOrderProcessNotify wop = SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0).FirstOrDefault();
                    if (wop != null)
                    {
                        wop.ProcessState = 10;

                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition = wop.Condition;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode = wop.ConfigCode;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime = wop.DownTime;
                        // Numeric set points pass through double and back to decimal, so their
                        // text must parse as double in the current culture.
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime = decimal.Parse(double.Parse(wop.MixingTime.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure = decimal.Parse(double.Parse(wop.Pressure.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.processExecute = wop.processExecute;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage = wop.ProcessMassage;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessState = wop.ProcessState;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.SN = wop.SN;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed = decimal.Parse(double.Parse(wop.Speed.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Sort = wop.Sort;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.StepNo = wop.StepNo;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature = decimal.Parse(double.Parse(wop.Temperature.ToString()).ToString());
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime = wop.TippingBucketTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type = wop.Type;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime = wop.UpTime;
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.WorkOrderNo = wop.WorkOrderNo;
                        //工艺物料料开始结束时间显示

                        MixerTotalTimersJudge();
                        // Hook called once per new step with the order, batch and BU_Code; the
                        // default below does nothing.
                        ProcessMixerChange(wop.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch, CurrentWorkOrder.BU_Code);
                        isComplete = true;
                    }
                    else
                    {
                        isComplete = false;
                    }
                }
                else
                {
                    isComplete = false;
                }
                SystemClass.RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (Exception ex)
            {
                isComplete = false;
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
            return isComplete;
        }

        protected virtual void ProcessMixerChange(string WorkOrderNo, int Batch, string BU_Code) { }

        /// <summary>
        /// 更新当前工艺为完成状态和读取下一个工艺
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            // Completes the current step, then either ends the batch (ProcessMixerEnd hook, then
            // ProcessEndRun, whose completion reaches MixerProcessEnd) or makes the next step
            // current and writes it to the mixer.
            try
            {
                //更新当前工艺状态
                UpdateCurrentProcessComplete();
                //判断工艺是否为最终步序
                if (CurrentProcessIsEnd())
                {
                    //本批工艺完成
                    ProcessMixerEnd(CurrentWorkOrder.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch);
                    //切换下一工艺批次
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺单批完成
        /// </summary>
        protected virtual void ProcessMixerEnd(string WorkOrderNo, int Batch) { }

        /// <summary>
        /// 一次批次工艺执行完成
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "process");
                // Completion is saved and CurrentProcessBatch raised by one only when an order is
                // loaded; failures are warnings and do not block the next batch.
                if (listWorkOrders.Count > 0)
                {
                    try
                    {
                        //保存完成批次
                        WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                        workOrderCompletionModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                        workOrderCompletionModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                        AddWorkOrderCompletion(workOrderCompletionModel);
                        //更新完成批次
                        listWorkOrders[0].CurrentProcessBatch = listWorkOrders[0].CurrentProcessBatch + 1;
                        bool isFinish = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                        {
                            FinishBatchNum = SystemClass.RealTimeValue.processNotify.CurrentBatch,
                            WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        //记录异常
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                    }
                }
                // Another batch follows while CurrentBatch is below FinishBatch, e.g. 4 of 5 moves
                // to 5. ClearProcess runs before the first step of the new batch is picked and
                // written.
                if (SystemClass.RealTimeValue.processNotify.CurrentBatch < SystemClass.RealTimeValue.processNotify.FinishBatch)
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
                    // Last batch: the order state is set as in LocalWorkOrderEnd, the notifier is
                    // cleared, ready drops and the button returns to IDLE.
                    try
                    {
                        //更新工序状态
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel
                        {
                            OrderState = (SystemClass.RealTimeValue.processNotify.FinishBatch >= SystemClass.RealTimeValue.processNotify.Batch) ? (int)EnumConstant.WorkOrderState.Complete : SystemClass.RealTimeValue.processNotify.isComplete ? (int)EnumConstant.WorkOrderState.Complete : (int)EnumConstant.WorkOrderState.YesWorkOrder,
                            WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo
                        });
                    }
                    catch (Exception)
                    {
                        // AWS服务器没开启会报错
                    }
                    //清空当前工艺
                    SystemClass.RealTimeValue.processNotify.Dispose();

                    OnSystemReadyOFF();
                    MStateProcess = PropertyUI.RunningState.IDLE;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        private void mixerStation_UpLoadReadValueComplete(ProcessParameters processParameters)
        {
            try
            {
                // Saves the actual values, logs them, then lets ProcessRunComplete choose what the
                // finished step needs next.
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
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Process, "Parameters");

                ProcessRunComplete();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 将密炼机实时参数写入工艺采集表
        /// </summary>
        private void AddProcessDataCollectionRealTime()
        {
            try
            {
                // One list is reused by the loop and cleared before each round of five records.
                List<ProcessDataCollectionModel> listProcessDataCollectionModels = new List<ProcessDataCollectionModel>();
                // Runs forever on a pool thread. An exception in one round is logged as a warning,
                // and the loop sleeps 10000 ms (10 s) before the next round either way.
                Task taskLevelgaugeValue = new Task(new Action(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // Samples only while the process button shows RUNNING and the
                                // notifier holds a non-empty work order.
                                if (runningStateProcess == PropertyUI.RunningState.RUNNING)
                                {
                                    if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != "" && SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                                    {

                                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess != null)
                                        {
                                            listProcessDataCollectionModels.Clear();
                                            //工艺参数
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

                                            // Pressure, speed, temperature, power and current are
                                            // stored as strings, tagged with the running step's
                                            // type, order and batch.
                                            b_Process.AddProcessDataCollection(listProcessDataCollectionModels, false);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                            }
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                    }
                }));
                taskLevelgaugeValue.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 判断是否为一或者零段工艺，开始一次投料准备
        /// </summary>
        private void FirstFeedingStartJudge()
        {
            try
            {
                // Starts the batch timer once per batch. The first step with config code "IN1" or
                // "IN0" sets isFirstFeedingStart, and MixerDischargingComplete resets it.
                if (!SystemClass.RealTimeValue.processNotify.isFirstFeedingStart)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN1" || SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN0")
                    {
                        SystemClass.RealTimeValue.processNotify.isFirstFeedingStart = true;
                        //区域可能控制时间
                        ProcessTimersModel.BatchtimerStart();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺排料完成(针对单个工艺)：
        /// 10:密炼工艺排料
        /// </summary>
        private void MixerDischargingComplete()
        {
            try
            {
                // Type 10 resets the first-feeding flag and stops the batch timer, so the next
                // batch can start it again.
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 10)
                {
                    SystemClass.RealTimeValue.processNotify.isFirstFeedingStart = false;
                    //重置开始结束时间
                    ProcessTimersModel.BatchtimerStop();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        private void MixerTotalTimersJudge()
        {
            try
            {
                // Runs each time a step becomes current. The mixed timer starts on the first step
                // of type 4, 5, 6 or 13, and it stops, with its flag reset, at type 10.
                if (!SystemClass.RealTimeValue.processNotify.isFirstPressStart)
                {
                    if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 4 || 
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 5 ||
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 6 ||
                        SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 13)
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
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺设定参数保存处理
        /// </summary>
        protected void OnMixerProcessStartParameter()
        {
            try
            {
                // Builds nine records for the current step, all keyed by order, batch, type and
                // SN: a start time, then time, speed, pressure, temperature, condition, tipping
                // count, down time and up time marked "Setting".
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();

                #region 开始时间
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "ProcessTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "工艺开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);
                #endregion

                #region 时间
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
                #endregion

                #region 转速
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
                #endregion

                #region 压力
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
                #endregion

                #region 温度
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
                #endregion

                #region 完成条件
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
                #endregion

                #region 翻斗次数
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
                #endregion

                #region 下降时间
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
                #endregion

                #region 上升时间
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
                #endregion

                // The records are saved on a worker thread, so this returns before the store has
                // written them.
                AddProcessTypeRecord(listProcessTypeRecordModels);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺完成后参数保存处理
        /// </summary>
        protected void OnMixerProcessCompleteParameter(ProcessParameters processParameters)
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();

                #region 完成时问
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = processParameters.WorkOrderNo;
                processTypeRecordModel.Batch = processParameters.Batch;
                processTypeRecordModel.ProcessType = processParameters.Type;
                processTypeRecordModel.ProcessSN = processParameters.SN;
                //处理除排料外的结束时间
                switch (processParameters.Type)
                {
                    case (int)MixerProcessModel.ProcessType.Rubber:
                    case (int)MixerProcessModel.ProcessType.Material:
                    case (int)MixerProcessModel.ProcessType.RubberMaster:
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
                #endregion

                #region 时间
                // The remaining seven records are the mixer's actual values, marked "Actual":
                // time, speed, pressure, temperature, condition, current and power.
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
                #endregion

                #region 转速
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
                #endregion

                #region 压力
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
                #endregion

                #region 温度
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
                #endregion

                #region 完成条件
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
                #endregion

                #region 电流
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
                #endregion

                #region 功率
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
                #endregion

                AddProcessTypeRecord(listProcessTypeRecordModels);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺排料开始处理
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();

                #region 排料开始时间
                processTypeRecordModel = new ProcessTypeRecordModel();
                // Keyed by the process step current when discharge starts, not by any scale
                // section.
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "Start";
                processTypeRecordModel.AttributeName = "排料开始时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);
                #endregion

                AddProcessTypeRecord(listProcessTypeRecordModels);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 工艺排料结束处理
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecordModels = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecordModel = new ProcessTypeRecordModel();

                #region 排料结束时间
                processTypeRecordModel = new ProcessTypeRecordModel();
                processTypeRecordModel.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                processTypeRecordModel.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                processTypeRecordModel.ProcessType = SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                processTypeRecordModel.ProcessSN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                processTypeRecordModel.AttributeGroup = "DischargingTime";
                processTypeRecordModel.AttributeID = "End";
                processTypeRecordModel.AttributeName = "排料结束时间";
                processTypeRecordModel.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecordModels.Add(processTypeRecordModel);
                #endregion

                #region 更新工艺结束时间
                // Besides the discharge end, the current step's process end time is stamped with
                // the same moment.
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
                #endregion

                AddProcessTypeRecord(listProcessTypeRecordModels);
                AddProcessDataCollection();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 添加工序运行参数记录
        /// </summary>
        protected void AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // The store call runs on a worker thread, so a slow or unreachable store does
                    // not block the caller; failures are logged as warnings.
                    worker.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        try
                        {
                            b_Process.AddProcessTypeRecord(ListProcessTypeRecordModels, false);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                        }
                    });
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        worker.Dispose();
                    });
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 删除可能残留的批次工艺数据
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <param name="Batch"></param>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        try
                        {
                            // Runs on a worker thread and logs failures as warnings;
                            // btnProcess_Click does not wait for it before writing the first step.
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Warning);
                        }
                    });
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        worker.Dispose();
                    });
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Error);
            }
        }
        #endregion
        #endregion 程序

        /// <summary>
        /// 更新工单状态
        /// </summary>
        /// <param name="workOrderModel"></param>
        protected override void OnUpdateWorkOrderState(AutoScale.Model.WorkOrderModel workOrderModel)
        {
            // Callers in this class wrap this call and handle its exceptions themselves.
            base.OnUpdateWorkOrderState(workOrderModel);
        }

        #region 扫描电子称2018-3-19使用
        /// <summary>
        /// 手动投料扫描条码，目的定位取消的时候弹出正确画面
        /// </summary>
        /// <param name="data"></param>
        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                // Forwarded to the rubber scale. Before OnChildConstructors has created it, the
                // data is ignored; errors are shown in a message box.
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
