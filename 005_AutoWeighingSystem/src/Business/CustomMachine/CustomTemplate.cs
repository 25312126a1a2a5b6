/*
 * A WPF custom control whose template supplies a start button. It exposes five dependency
 * properties for the button's caption, background, foreground, enabled flag and font size, and
 * binds each of them onto the button once the template is applied. Setting MState restyles the
 * button for idle, ready, running, pause or manual, and copies the state into a shared real-time
 * value. The font size follows the rendered height. The class also declares fields for PLC groups,
 * protocol bits, handshakes and three weighing scales, and events for progress and material
 * updates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common;
using Common;
using System.Windows.Media;
using System.Windows.Data;
using AutoWeighingSystem.Business.CustomModel;
using System.Data;
using System.Collections;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.PropertyUI;
using DeviceService.Device;
using DeviceService.Handshake;
using DeviceService.Protocol;
using AutoWeighingSystem.Model;
using DeviceService;
using AutoWeighingSystem.Business.Common.GroupDevice;
using DeviceService.Protocol.FatekProtocol;
using DBDataClear;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 自定义模板---废弃
    /// </summary>
    [TemplatePart(Name = "PART_ButtonStart", Type = typeof(Button))]
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// The default value is the string "IDEL". OnApplyTemplate binds the button's Content to
        /// this property but then replaces that binding with a resource reference, so this value
        /// does not reach the button after the template is applied.
        /// </summary>
        public static readonly DependencyProperty xTitleName = DependencyProperty.Register("TitleName", typeof(string), typeof(CustomTemplate), new PropertyMetadata("IDEL", delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
        {
            CustomTemplate titleName = (CustomTemplate)p;
            titleName.TitleName = (string)args.NewValue;
        }));

        /// <summary>
        /// The default background is the same orange (230,146,4) that MState applies for IDLE and
        /// Pause.
        /// </summary>
        public static readonly DependencyProperty xb_Color = DependencyProperty.Register("b_Color", typeof(Brush), typeof(CustomTemplate),
             new PropertyMetadata(new SolidColorBrush(Color.FromRgb(230, 146, 4))
             , delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
             {
                 CustomTemplate b_Color = (CustomTemplate)p;
                 b_Color.b_Color = (Brush)args.NewValue;
             }
         ));

        /// <summary>
        /// The default foreground is white, matching the IDLE, Ready and MANUAL branches of MState.
        /// </summary>
        public static readonly DependencyProperty xf_Color = DependencyProperty.Register("f_Color", typeof(Brush), typeof(CustomTemplate),
          new PropertyMetadata(new SolidColorBrush(Colors.White)
          , delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
          {
              CustomTemplate f_Color = (CustomTemplate)p;
              f_Color.f_Color = (Brush)args.NewValue;
          }
      ));

        /// <summary>
        /// This is bound to the start button's IsEnabled. Every branch of MState sets it to true.
        /// </summary>
        public static readonly DependencyProperty xbtnEnable = DependencyProperty.Register("btnEnable", typeof(bool), typeof(CustomTemplate),
            new PropertyMetadata(true
            , delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
            {
                CustomTemplate btnEnable = (CustomTemplate)p;
                btnEnable.btnEnable = (bool)args.NewValue;
            }
        ));

        /// <summary>
        /// It starts at 12 but is replaced by OnRenderSizeChanged as soon as the control has a
        /// positive size.
        /// </summary>
        public static readonly DependencyProperty xbtnFontSize = DependencyProperty.Register("btnFontSize", typeof(double), typeof(CustomTemplate),
            new PropertyMetadata(12d
            , delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
            {
                CustomTemplate btnFontSize = (CustomTemplate)p;
                btnFontSize.btnFontSize = (double)args.NewValue;
            }
        ));

        #region 画面全局变量定义
        private Button btnStart;//启动按钮
        protected string[] strLineNo;
        protected ArrayList arrLog;
        /// <summary>
        /// These are string codes, so compare them as strings, for example "1" and not 1. Host,
        /// deputy and liquid match the three scale field pairs declared below.
        /// </summary>
        protected const string hostFormulaType = "1";
        protected const string deputyFormulaType = "2";
        protected const string liquidFormulaType = "3";
        protected const string rubberFormulaType = "0";

        #endregion

        #region PLC通信定义
        private DeviceService.Device.DeviceService deviceService;
        //定义标尺重量地址组存
        private DeviceService.Device.Group gScaleValue;
        //定义测量数据组地址
        private DeviceService.Device.Group gMeasurement;
        //定义PLC报警组（串罐等过程报警）
        private DeviceService.Device.Group gAlarm;
        //定义吸气风机报警组
        private DeviceService.Device.Group gHelixFanAlarm;
        //握手组
        private DeviceService.Device.Group gHandshake;
        //定义接料系统故障报警组(气动球阀、滑轨、接料旋转风机、转输旋转风机、搅拌电机、料位低阀、料位高阀故障)
        private DeviceService.Device.Group gHelixMaterialLevelAlarm;
        //系统参数组
        private DeviceService.Device.Group gSystemDoubleParameter;
        //成品罐料位探测(标定、电器、探测)
        private DeviceService.Device.Group gAutoCalibrateAlarm;
        //暂存罐故障报警
        private DeviceService.Device.Group gStoragebucketAlarm;
        //储料斗故障报警
        private DeviceService.Device.Group gSpiralStoragebucketAlarm;
        //加料电机故障报警
        private DeviceService.Device.Group gFeedingMotorAlarm;
        //气动球阀、系统风机
        private DeviceService.Device.Group gValveAndBlowerState;
        //实时读取的PLC地址
        private MoreDeviceRead RealTimeReadValue;
        //联接状态
        FatekProtocol FpConnectionStatus;
        //master运行状态
        private MonitorDevice MDPLCRUNNING;
        //供料系统运行
        FatekProtocol FpPauseON;
        //供料系统停止
        FatekProtocol FpPauseOFF;
        //PLC自动状态
        private MonitorDevice MDPLCAUTO;
        //PLC手动状态
        private MonitorDevice MDPLCManual;
        //处于运行移动并执切换手动信号默认false(单机手动)
        FatekProtocol FpAutoManual;
        //切换到本地按钮（远程投入）
        private MonitorDevice MDCallLocal;
        //切换到远程按钮（远程切除）
        private MonitorDevice MDCallRemote;
        //本机正常统计
        FatekProtocol FpCall_AON;
        //切除本机统计
        FatekProtocol FpCall_AOFF;
        //远程机正常统计
        FatekProtocol FpCall_BON;
        //切除远程机统计
        FatekProtocol FpCall_BOFF;
        //调用A请求(提新配方)
        private PLCRepuestHandshake H_CallA;
        //调用B请求(提新配方)
        private PLCRepuestHandshake H_CallB;
        //调用本机处理配方
        FatekProtocol FpACallON;
        //调用本机处理配方复位
        FatekProtocol FpACallOFF;
        //调用远程处理配方
        FatekProtocol FpBCallON;
        //调用远程处理配方复位
        FatekProtocol FpBCallOFF;
        //处于指令有效时PC可以准备指令
        //启动A秤称量
        FatekProtocol FpAMeteringON;
        //关闭A称称量
        FatekProtocol FpAMeteringOFF;
        //启动B秤称量
        FatekProtocol FpBMeteringON;
        //关闭B称称量
        FatekProtocol FpBMeteringOFF;
        //启动A称下料
        FatekProtocol FpADischargeON;
        //关闭A称下料
        FatekProtocol FpADischargeOFF;
        //启动B称下料
        FatekProtocol FpBDischargeON;
        //关闭B称下料
        FatekProtocol FpBDischargeOFF;
        //允许A称下料回话
        FatekProtocol FpDischargeReadyON;
        //关闭A称下料回话
        FatekProtocol FpDischargeReadyOFF;
        //允许B称下料回话
        FatekProtocol FpDischargeBReadyON;
        //关闭B称下料回话
        FatekProtocol FpDischargeBReadyOFF;
        //本机下料完成
        private Group DischargeCompleteGroup;
        /// <summary>
        /// This uses the PCRequestHandshake type, while the call requests H_CallA and H_CallB use
        /// PLCRepuestHandshake.
        /// </summary>
        private PCRequestHandshake H_DischargeComplete;
        //远程下料完成
        private Group RemoteDischargeCompleteGroup;
        private PCRequestHandshake H_RemoteDischargeComplete;
        //处于开工准备且无PLC启动请求信号时，PC允许PLC启动
        //启动成功
        FatekProtocol FpSystemReadyON;
        //启动还是失败
        FatekProtocol FpSystemReadyOFF;
        //开工允许回话
        private Group RestartGroup;
        private PCRequestHandshake H_Restart;
        //PLC复位位
        private Group SystemResetGroup;
        private MoreDeviceWrite SystemResetValue;
        //PLc暂停请求
        private Group MeteringStopGroup;
        private PCRequestHandshake H_MeteringStop;
        #endregion

        #region 主材料计量秤操作变量
        //定义主材料计量秤的参数对象（地址信息、数据）
        private ScaleGroupParamModel HostScaleParam;
        //定义主材料计量秤对象
        protected AutomaticScales HostScale;
        #endregion

        #region 副材料计量秤操作变量
        //定义副材料计量秤的参数对象（地址信息、数据）
        private ScaleGroupParamModel DeputyScaleParam;
        //定义副材料计量秤对象
        protected AutomaticScales DeputyScale;
        #endregion

        #region 液料计量秤操作变量
        //定义液料计量秤的参数对象（地址信息、数据）
        private ScaleGroupParamModel LiquidScaleParam;
        //定义液料计量秤对象
        protected AutomaticScales LiquidScale;
        #endregion

        /// <summary>
        /// Overriding the default style key makes WPF look up the style keyed by the CustomTemplate
        /// type. That style must supply a template containing PART_ButtonStart, or the button setup
        /// below is skipped.
        /// </summary>
        static CustomTemplate()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTemplate), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null when the template has no PART_ButtonStart. If the
                // part exists but is not a Button, the cast throws and the catch logs it, leaving
                // btnStart unchanged.
                btnStart = (Button)GetTemplateChild("PART_ButtonStart");
                if (btnStart != null)
                {
                    // Click is wired only here, so the button does nothing until the template has
                    // been applied.
                    btnStart.Click += new RoutedEventHandler(btnStart_Click);
                    // Source = this ties each button property to this control's dependency
                    // property, so assigning b_Color, f_Color, btnEnable or btnFontSize restyles
                    // the button directly.
                    BindingOperations.SetBinding(btnStart, ContentControl.ContentProperty, new Binding("TitleName") { Source = this });
                    BindingOperations.SetBinding(btnStart, Button.BackgroundProperty, new Binding("b_Color") { Source = this });
                    BindingOperations.SetBinding(btnStart, Button.ForegroundProperty, new Binding("f_Color") { Source = this });
                    BindingOperations.SetBinding(btnStart, Button.IsEnabledProperty, new Binding("btnEnable") { Source = this });
                    BindingOperations.SetBinding(btnStart, Button.FontSizeProperty, new Binding("btnFontSize") { Source = this });
                    // Setting a resource reference on Content replaces the TitleName binding made
                    // a few lines above. From then on the caption follows resource key W0514 until
                    // MState switches it to another key.
                    btnStart.SetResourceReference(ContentControl.ContentProperty, "W0514");
                }
            }
            catch (Exception ex)
            {
                // Template errors are logged rather than thrown, so the control still loads
                // without a working button.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        public string TitleName
        {
            get { return (string)this.GetValue(xTitleName); }
            set { this.SetValue(xTitleName, value); }
        }


        public System.Windows.Media.Brush b_Color
        {
            get { return (Brush)this.GetValue(xb_Color); }
            set { this.SetValue(xb_Color, value); }
        }

        public System.Windows.Media.Brush f_Color
        {
            get { return (Brush)this.GetValue(xf_Color); }
            set { this.SetValue(xf_Color, value); }
        }

        public bool btnEnable
        {
            get { return (bool)this.GetValue(xbtnEnable); }
            set { this.SetValue(xbtnEnable, value); }
        }

        public double btnFontSize
        {
            get { return (double)this.GetValue(xbtnFontSize); }
            set { this.SetValue(xbtnFontSize, value); }
        }
        /// <summary>
        /// 制作自适应
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double newWidth = sizeInfo.NewSize.Width;
                double newHeight = sizeInfo.NewSize.Height;
                // Zero or negative sizes return early, so the font size is never set to zero or
                // below.
                if (newWidth <= 0 || newHeight <= 0) { return; }
                // The font size is 40% of the height: a control 50 pixels high gets 50 / 2.5 = 20.
                // The width is read but does not affect the result.
                btnFontSize = newHeight / 2.5;

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
      
        /// <summary>
        /// 切换系统状态
        /// </summary>
        public RunningState MState
        {
            get { return _MState; }
            set
            {
                // _MState is stored even when btnStart is null. In that case runningState and
                // SystemClass.RealTimeValue.runningState are not updated, so a state set before
                // the template is applied is neither shown nor shared until it is set again.
                _MState = value;
                if (btnStart != null)
                {
                    // Dispatcher.Invoke runs the restyling synchronously on the button's UI
                    // thread, so MState can be set from a worker thread. The caller blocks until
                    // that work finishes.
                    btnStart.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each case sets a caption resource key, the two colours and the enabled
                        // flag, then copies the state into runningState and
                        // SystemClass.RealTimeValue.runningState. A RunningState value with no
                        // case here changes only _MState.
                        switch (value)
                        {
                            case RunningState.IDLE:
                                btnStart.SetResourceReference(ContentControl.ContentProperty, "W0510");
                                // IDLE restores the same orange-and-white look as the dependency
                                // property defaults.
                                b_Color = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_Color = new SolidColorBrush(Colors.White);
                                btnEnable = true;
                                runningState = RunningState.IDLE;
                                SystemClass.RealTimeValue.runningState = RunningState.IDLE;
                                break;
                            case RunningState.Ready:
                                btnStart.SetResourceReference(ContentControl.ContentProperty, "W0511");
                                // Ready is the only state with a blue background (0,51,153).
                                b_Color = new SolidColorBrush(Color.FromRgb(0, 51, 153));
                                f_Color = new SolidColorBrush(Colors.White);
                                btnEnable = true;
                                runningState = RunningState.Ready;
                                SystemClass.RealTimeValue.runningState = RunningState.Ready;
                                break;
                            case RunningState.RUNNING:
                                btnStart.SetResourceReference(ContentControl.ContentProperty, "W0512");
                                // RUNNING is the only state that uses a green background with
                                // black text.
                                b_Color = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_Color = new SolidColorBrush(Colors.Black);
                                btnEnable = true;
                                runningState = RunningState.RUNNING;
                                SystemClass.RealTimeValue.runningState = RunningState.RUNNING;
                                break;
                            case RunningState.Pause:
                                btnStart.SetResourceReference(ContentControl.ContentProperty, "W0513");
                                // Pause reuses the IDLE orange background but with black text, so
                                // the two states differ only by text colour and caption.
                                b_Color = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                                f_Color = new SolidColorBrush(Colors.Black);
                                btnEnable = true;
                                runningState = RunningState.Pause;
                                SystemClass.RealTimeValue.runningState = RunningState.Pause;
                                break;
                            case RunningState.MANUAL:
                                btnStart.SetResourceReference(ContentControl.ContentProperty, "W0515");
                                // MANUAL shares RUNNING's green background (102,204,0) but uses
                                // white text instead of black.
                                b_Color = new SolidColorBrush(Color.FromRgb(102, 204, 0));
                                f_Color = new SolidColorBrush(Colors.White);
                                btnEnable = true;
                                runningState = RunningState.MANUAL;
                                SystemClass.RealTimeValue.runningState = RunningState.MANUAL;
                                break;
                        }
                    }));
                }
            }
        }
        #region 画面自定义事件定义
        /// <summary>
        /// 刷新加料进度事件
        /// </summary>
        public event RefreshScheduleEventArgs RefreshSchedule;
        /// <summary>
        /// 刷新暂存罐容量事件
        /// </summary>
        public event RefreshScheduleEventArgs RefreshBucketStock;
        /// <summary>
        /// 更新生产作业批次
        /// </summary>
        public event WorkBatchEventArgs UpdateWorkBatch;
        /// <summary>
        /// 副料计量结束事件
        /// </summary>
        public event MaterialMeterChangeEventArgs RubberMaterialChange;
        /// <summary>
        /// 主料计量结束事件
        /// </summary>
        public event MaterialMeterChangeEventArgs HostMaterialChange;
        #endregion
    }
}
