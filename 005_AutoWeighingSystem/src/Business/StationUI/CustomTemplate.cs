/*
 * Provides a templated WPF control. Its one template part is a button, and bindings set up in
 * OnApplyTemplate make that button mirror five dependency properties: caption, background,
 * foreground, enabled state and font size. The MState property maps each running state to a
 * caption and colour set and applies them on the button's dispatcher. It also copies the state
 * into runningState and into the shared SystemClass.RealTimeValue. The class also keeps fields for
 * device-service groups, PLC signal channels, handshake objects and per-material scale stations,
 * and declares events for schedule, batch and material changes. OnApplyTemplate must run before
 * MState has any visible or shared effect, because every state branch is skipped while btnStart is
 * null.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.Business.StationUI {
    [TemplatePart(Name = "PART_ButtonStart", Type = typeof(Button))]
    public partial class CustomTemplate : Control {
        //启动/暂停
        public static readonly DependencyProperty xTitleName =
               DependencyProperty.Register("TitleName",
               typeof(string), typeof(CustomTemplate),
               new PropertyMetadata("IDEL",
               delegate (DependencyObject p, DependencyPropertyChangedEventArgs args) {
                   // The callback casts the owner back to CustomTemplate and writes the new value
                   // through the TitleName wrapper; that value equals the one already stored, so
                   // WPF sees no change and does not run the callback again.
                   CustomTemplate Btn = (CustomTemplate)p;
                   Btn.TitleName = (string)args.NewValue;
               }));
        //背景色
        public static readonly DependencyProperty xb_Color =
              DependencyProperty.Register("b_Color",
              typeof(Brush), typeof(CustomTemplate),
              new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4)),
              delegate (DependencyObject p, DependencyPropertyChangedEventArgs args) {
                  // Same write-back pattern as TitleName; this default brush is the same colour
                  // MState uses for IDLE and Pause.
                  CustomTemplate Btn = (CustomTemplate)p;
                  Btn.b_Color = (Brush)args.NewValue;
              }));
        //文本颜色
        public static readonly DependencyProperty xf_Color =
              DependencyProperty.Register("f_Color",
              typeof(Brush), typeof(CustomTemplate),
              new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.White),
              delegate (DependencyObject p, DependencyPropertyChangedEventArgs args) {
                  CustomTemplate Btn = (CustomTemplate)p;
                  Btn.f_Color = (Brush)args.NewValue;
              }));

        /// <summary>
        /// Defaults to true, so the bound button starts enabled; every MState branch also sets it
        /// back to true.
        /// </summary>
        public static readonly DependencyProperty xbtnEnable =
              DependencyProperty.Register("btnEnable",
              typeof(bool), typeof(CustomTemplate),
              new PropertyMetadata(true,
              delegate (DependencyObject p, DependencyPropertyChangedEventArgs args) {
                  CustomTemplate Btn = (CustomTemplate)p;
                  Btn.btnEnable = (bool)args.NewValue;
              }));

        /// <summary>
        /// The default must stay the double literal 12.0, because WPF rejects a default whose type
        /// differs from the registered property type; an int 12 would throw when the type is
        /// initialized.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSize =
              DependencyProperty.Register("btnFontSize",
              typeof(double), typeof(CustomTemplate),
              new PropertyMetadata(12.0,
              delegate (DependencyObject p, DependencyPropertyChangedEventArgs args) {
                  CustomTemplate Btn = (CustomTemplate)p;
                  Btn.btnFontSize = (double)args.NewValue;
              }));

        static CustomTemplate() {
            // Points DefaultStyleKey at this type, so WPF finds the control's style, and with it
            // the template holding PART_ButtonStart, under the CustomTemplate type key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTemplate), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }
        /// <summary>
        /// Holds the template's button once OnApplyTemplate finds it; it stays null until then, and
        /// MState uses that null to skip its UI updates.
        /// </summary>
        private Button btnStart = null;

        /// <summary>
        /// 每次应用模板时都会引发此事件
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // The as cast gives null when the template has no element named PART_ButtonStart or
            // that element is not a Button; in that case no handler or binding is attached.
            btnStart = this.GetTemplateChild("PART_ButtonStart") as Button;
            if (btnStart != null) {
                // The Click handler goes on whichever button the current template supplies; a
                // reapplied template yields a new button, which gets its own handler here.
                btnStart.Click += new System.Windows.RoutedEventHandler(btnStart_Click);
                // Each binding uses this control as source and the registered name as path, so
                // these strings must match the names passed to DependencyProperty.Register, not
                // static field names such as xTitleName; a mismatch leaves the button property
                // silently unbound.
                btnStart.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding("TitleName") { Source = this });
                btnStart.SetBinding(Button.BackgroundProperty, new System.Windows.Data.Binding("b_Color") { Source = this });
                btnStart.SetBinding(Button.ForegroundProperty, new System.Windows.Data.Binding("f_Color") { Source = this });
                btnStart.SetBinding(Button.IsEnabledProperty, new System.Windows.Data.Binding("btnEnable") { Source = this });
                btnStart.SetBinding(Button.FontSizeProperty, new System.Windows.Data.Binding("btnFontSize") { Source = this });
            }
        }
        /// <summary>
        /// XAML and bindings set the value directly on the dependency property, so any logic added
        /// to this setter would be skipped for them.
        /// </summary>
        public string TitleName {
            get {
                return (string)GetValue(xTitleName);
            }
            set {
                SetValue(xTitleName, value);
            }
        }

        /// <summary>
        /// Bound to the button's Background; MState replaces it with a new SolidColorBrush on each
        /// handled state change.
        /// </summary>
        public Brush b_Color {
            get {
                return (Brush)GetValue(xb_Color);
            }
            set {
                SetValue(xb_Color, value);
            }
        }

        public Brush f_Color {
            get {
                return (Brush)GetValue(xf_Color);
            }
            set {
                SetValue(xf_Color, value);
            }
        }
        /// <summary>
        /// Bound to the button's IsEnabled; false greys out the template button and blocks its
        /// clicks.
        /// </summary>
        public bool btnEnable {
            get {
                return (bool)GetValue(xbtnEnable);
            }
            set {
                SetValue(xbtnEnable, value);
            }
        }
        public double btnFontSize {
            get {
                return (double)GetValue(xbtnFontSize);
            }
            set {
                SetValue(xbtnFontSize, value);
            }
        }
        /// <summary>
        /// Formula type codes are string constants, with "1", "2" and "3" for the three weighed
        /// kinds and "0" for rubber, as the line comments name them.
        /// </summary>
        protected const string hostFormulaType = "1";    //主料
        protected const string deputyFormulaType = "2";  //副料
        protected const string liquidFormulaType = "3";  //液体
        protected const string rubberFormulaType = "0";  //胶料
        //创建设备组
        private DeviceService.Device.DeviceService deviceService = null;

        /// <summary>
        /// Scale readings, weighing status, alarm status and handshake signals are kept in four
        /// separate groups.
        /// </summary>
        private Group gScaleValue = null;   //磅秤数据采集组
        private Group gMeasurement;         //称量状态
        private Group gAlarm;               //报警状态
        private Group gHandshake;           //握手信号

        protected string[] strLineNo;
        /// <summary>
        /// Created with the control, so it is non-null from construction; its items are typed
        /// object and must be cast when read.
        /// </summary>
        private ArrayList arrLog = new ArrayList();

        private FatekProtocol FpConnectionStatus = null;         //上位机连接

        //实时采集大量变量信号
        private MoreDeviceRead RealTimeReadValue;
        #region 消息通知信号处理
        private MonitorDevice MDPLCRUNNING;                      //称量机工作状态
        /// <summary>
        /// These fields come in pairs named ON and OFF for one signal; the ready, call, metering,
        /// discharge and discharge-ready regions below follow the same naming.
        /// </summary>
        private FatekProtocol FpPauseON = null;         //投料暂停
        private FatekProtocol FpPauseOFF = null;         //投料暂停
        #endregion
        #region 称量机状态信号处理
        private MonitorDevice MDCallLocal;                      //本体投料
        private MonitorDevice MDCallRemote;                     //远程投料
        private MonitorDevice MDPLCAUTO;                        //PLC自动状态
        private MonitorDevice MDPLCManual;                      //PLC手动状态
        #endregion

        #region 系统手动、自动
        private FatekProtocol FpAutoManual = null;        //系统控制方式：手动、自动
        #endregion

        #region 系统就绪
        private FatekProtocol FpSystemReadyON = null;        //系统就绪ON
        private FatekProtocol FpSystemReadyOFF = null;        //系统就绪OFF
        #endregion

        #region 上位机重启设定值状态
        /// <summary>
        /// Restart, metering stop, discharge complete and remote discharge complete each pair their
        /// own Group with their own PCRequestHandshake.
        /// </summary>
        private Group RestartGroup = null;               //上位机重启组
        private PCRequestHandshake H_Restart = null;     //上位机重启握手信号
        #endregion

        #region 复位
        private Group SystemResetGroup = null;           //复位组
        private MoreDeviceWrite SystemResetValue;
        #endregion

        #region 投料暂停
        private Group MeteringStopGroup = null;          //投料暂停组
        private PCRequestHandshake H_MeteringStop = null;   //投料暂停握手
        #endregion
		
       #region 称量机呼叫
        /// <summary>
        /// Scales A and B each have an ON/OFF call pair plus a separate PLCRepuestHandshake
        /// confirmation, H_CallA and H_CallB.
        /// </summary>
        private FatekProtocol FpCall_AON = null;         //AM ON S0505
        private FatekProtocol FpCall_AOFF = null;        //AM OFF S0505
        private FatekProtocol FpCall_BON = null;         //BM ON S0510
        private FatekProtocol FpCall_BOFF = null;        //BM OFF S0510

        private PLCRepuestHandshake H_CallA = null;      //称量机呼叫确认A
        private PLCRepuestHandshake H_CallB = null;      //称量机呼叫确认B
        #endregion
		
        #region A称量机物料控制通道
        /// <summary>
        /// The call, metering and discharge channels each hold four fields: ON and OFF for scale A
        /// and ON and OFF for scale B.
        /// </summary>
        private FatekProtocol FpACallON = null;          // A称量机投料 ON
        private FatekProtocol FpACallOFF = null;         // A称量机投料 OFF
        private FatekProtocol FpBCallON = null;         // B称量机投料 ON
        private FatekProtocol FpBCallOFF = null;        // B称量机投料 OFF
        #endregion
        #region B称量机物料控制通道
        private FatekProtocol FpAMeteringON = null;      // A称量机称量 ON
        private FatekProtocol FpAMeteringOFF = null;     // A称量机称量 OFF
        private FatekProtocol FpBMeteringON = null;      // B称量机称量 ON
        private FatekProtocol FpBMeteringOFF = null;     // B称量机称量 OFF
        #endregion
        #region A称量机出料控制通道
        private FatekProtocol FpADischargeON = null;         //A称量机出料 ON
        private FatekProtocol FpADischargeOFF = null;        //A称量机出料 OFF
        private FatekProtocol FpBDischargeON = null;         //B称量机出料 ON
        private FatekProtocol FpBDischargeOFF = null;        //B称量机出料 OFF
        #endregion
        #region 出料就绪控制通道
        /// <summary>
        /// FpDischargeReady* and FpDischargeBReady* are two separate ON/OFF pairs, although their
        /// line comments read the same.
        /// </summary>
        private FatekProtocol FpDischargeReadyON = null;         //出料就绪 ON
        private FatekProtocol FpDischargeReadyOFF = null;        //出料就绪 OFF
        private FatekProtocol FpDischargeBReadyON = null;         //出料就绪 ON
        private FatekProtocol FpDischargeBReadyOFF = null;        //出料就绪 OFF
        #endregion

        #region 本体投料完成
        private Group DischargeCompleteGroup = null;             //投料完成组
        private PCRequestHandshake H_DischargeComplete = null;     //投料完成握手
        #endregion

        #region 远程投料完成
        private Group RemoteDischargeCompleteGroup = null;             //投料完成组
        private PCRequestHandshake H_RemoteDischargeComplete = null;     //投料完成握手
        #endregion
		
        #region 配方数据定义
        //主料
        private ScaleGroupParam HostScaleParam = null;        //定义组
        /// <summary>
        /// Each material kind pairs a private ScaleGroupParam with a protected AutomaticStation, so
        /// derived code can reach the stations but not the group parameters.
        /// </summary>
        protected AutomaticStation HostScale = null;          //定义磅秤
        //副料
        private ScaleGroupParam DeputyScaleParam = null;      //定义组
        protected AutomaticStation DeputyScale = null;        //定义磅秤
        //液体
        private ScaleGroupParam LiquidScaleParam = null;      //定义组
        protected AutomaticStation LiquidScale = null;        //定义磅秤
        #endregion
         #region 界面显示信号及方法
        public RunningState MState {
            get {
                return _MState;
            }
            set {
                // The value is stored in _MState first, on the calling thread, so the getter
                // returns the new state even when the UI update below is skipped.
                _MState = value;
                // Values not matched by any case change only _MState; neither the button nor the
                // shared state is touched.
                switch (value) {
                    case RunningState.IDLE:
                    if (btnStart != null) {
                        // Dispatcher.Invoke runs the block synchronously on the button's thread,
                        // so a background caller waits until caption, brushes, runningState and
                        // SystemClass.RealTimeValue.runningState are all set; a call from the UI
                        // thread runs it inline.
                        btnStart.Dispatcher.Invoke(new Action(delegate (){
                            TitleName = "IDLE";
                            b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));
                            f_Color = new SolidColorBrush(System.Windows.Media.Colors.White);
                            btnEnable = true;
                            // runningState and SystemClass.RealTimeValue.runningState are updated
                            // only inside this block, so while btnStart is null they keep their
                            // old values even though _MState has changed.
                            runningState = RunningState.IDLE;
                            SystemClass.RealTimeValue.runningState = RunningState.IDLE;
                        }));

                    }
                    break;
                // For example, MState = Ready with the template applied gives caption READY,
                // background RGB 0,51,153, white text and an enabled button.
                case RunningState.Ready:
                    if(btnStart !=null) {
                        btnStart.Dispatcher.Invoke(new Action(delegate () {
                            TitleName = "READY";
                            b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 51, 153));
                            f_Color = new SolidColorBrush(System.Windows.Media.Colors.White);
                            btnEnable = true;
                            runningState = RunningState.Ready;
                            SystemClass.RealTimeValue.runningState = RunningState.Ready;
                        }));
                    }
                    break;
                // RUNNING and MANUAL share the 102,204,0 background but differ in text colour:
                // black for RUNNING and white for MANUAL.
                case RunningState.RUNNING:
                     if (btnStart != null) {
                        btnStart.Dispatcher.Invoke(new Action(delegate (){
                            TitleName = "RUNNING";
                            b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 204, 0));
                            f_Color = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            btnEnable = true;
                            runningState = RunningState.RUNNING;
                            SystemClass.RealTimeValue.runningState = RunningState.RUNNING;
                        }));
                    }
                    break;
                // Pause reuses the IDLE background and differs from IDLE only in its caption and
                // black text.
                case RunningState.Pause:
                     if (btnStart != null) {
                        btnStart.Dispatcher.Invoke(new Action(delegate (){
                           
                            TitleName = "PAUSE";
                            b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));
                            f_Color = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            btnEnable = true;
                            runningState = RunningState.Pause;
                            SystemClass.RealTimeValue.runningState = RunningState.Pause;
                        }));
                    }
                    break;
                case RunningState.MANUAL:
                    if (btnStart != null) {
                        btnStart.Dispatcher.Invoke(new Action(delegate () {

                            TitleName = "MANUAL";
                            b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102 , 204 , 0));
                            f_Color = new SolidColorBrush(System.Windows.Media.Colors.White);
                            btnEnable = true;
                            runningState = RunningState.MANUAL;
                            SystemClass.RealTimeValue.runningState = RunningState.MANUAL;
                        }));
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Each event stays null until a subscriber attaches, so any raise must check for null
        /// first.
        /// </summary>
        public event RefreshScheduleEventArgs RefreshSchedule;
        public event WorkBatchEventArgs UpdateWorkBatch;
        /// <summary>
        /// 手工配料数据
        /// </summary>
        public event MaterialMeterChangeEventArgs RubberMaterialChange;
        /// <summary>
        /// Shares the MaterialMeterChangeEventArgs delegate type with RubberMaterialChange, so one
        /// handler method can subscribe to both.
        /// </summary>
        public event MaterialMeterChangeEventArgs HostMaterialChange;
       
        #endregion
    }
}
