/*
 * Shows one high-speed mixer station as a WPF panel. Four boolean status flags each switch an
 * on/off indicator image, string properties carry formula, batch, temperature, time, current and
 * speed values for bindings, and clicking the reset image raises HMixerReset for subscribers.
 * Bindings write the registered flag property, such as ControlState. Its change callback calls the
 * CLR setter, which copies the value into a separate attached property (Grade1 and similar) and
 * swaps the image. The CLR getter reads only that attached copy, so assigning the CLR property
 * from code updates the getter and image but leaves the bound property unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Common;
using static AutoWeighingSystem.UserControls.uc;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucHighLowMixer_H.xaml 的交互逻辑
    /// </summary>
    public partial class ucHighLowMixer_H : UserControl
    {
        /// <summary>
        /// 复位窗体委托定义
        /// </summary>
        public delegate void WindowEventArgs();
        /// <summary>
        /// 高速密炼机复位事件
        /// </summary>
        public event WindowEventArgs HMixerReset;
        public ucHighLowMixer_H()
        {
            // Creates the named child elements; the flag setters below use images such as
            // imgControlState, which exist only after this runs.
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each Loaded event, so this styling is applied again whenever the control is
            // reloaded. A failure is logged as a warning instead of propagating out of the event
            // handler.
            try
            {
                this.HighMixerProcess3.TbStyle = UserControlStyles.DownSide;
                this.HighMixerProcess1.TbColor = WoScheduleColor.Running;
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Warning);
            }
        }

        private void imgBanburyReset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The null check skips the call when nothing has subscribed. An exception thrown
                // inside a subscriber is caught here and logged as an error, so it does not escape
                // the mouse handler.
                if (HMixerReset != null)
                    HMixerReset();
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// Holds ControlState's value for the CLR getter. Bindings do not target this property; its
        /// default of false matches ControlState's default, so the getter reads false before any
        /// change.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucHighLowMixer_H), new UIPropertyMetadata(false));

        /// <summary>
        /// 控制状态
        /// </summary>
        public static readonly DependencyProperty xControlState = DependencyProperty.Register("ControlState", typeof(bool), typeof(ucHighLowMixer_H),
                new PropertyMetadata(false, (p, args) =>
                {
                    // WPF calls this only when the bound value actually changes. The default false
                    // never triggers it, so the indicator keeps its initial image until the first
                    // true. For example, a binding going false to true calls the setter with true;
                    // a second true does nothing.
                    ucHighLowMixer_H ucHighMixer = (ucHighLowMixer_H)p;
                    ucHighMixer.ControlState = (bool)args.NewValue;
                }));
        /// <summary>
        /// 设置控制状态
        /// </summary>
        public bool ControlState
        {
            set
            {
                // Stores the value before the image work, so the getter reflects the new value
                // even if loading the picture fails.
                SetValue(GradeProperty1, value);
                try
                {
                    // Builds a new BitmapImage from a relative URI on every change. Any exception
                    // is discarded, so the property keeps its new value while the previous picture
                    // stays on screen.
                    this.imgControlState.Source = value == true ? new BitmapImage(new System.Uri(@"../Images/G-on.png", System.UriKind.Relative)) : new BitmapImage(new System.Uri(@"../Images/G-off.png", System.UriKind.Relative));
                }
                catch (System.Exception) { }
            }
            // Reads the attached backing copy, not the registered ControlState property.
            get { return (bool)GetValue(GradeProperty1); }
        }


        /// <summary>
        /// Backing copy read by the FeedingDoorOpen getter, with the same role as Grade1 for
        /// ControlState.
        /// </summary>
        public static readonly DependencyProperty FeedingDoorOpenGradeProperty1 = DependencyProperty.RegisterAttached("FeedingDoorOpenGradeProperty1", typeof(bool), typeof(ucHighLowMixer_H), new UIPropertyMetadata(false));

        /// <summary>
        /// 下料斗门状态
        /// </summary>
        public static readonly DependencyProperty xFeedingDoorOpen = DependencyProperty.Register("FeedingDoorOpen", typeof(bool), typeof(ucHighLowMixer_H),
            new PropertyMetadata(false, (p, args) =>
            {
                // Follows the same path as ControlState: a bound change reaches the setter, which
                // records it in FeedingDoorOpenGradeProperty1 and swaps imgFeedingDoorOpen.
                ucHighLowMixer_H ucHighMixer = (ucHighLowMixer_H)p;
                ucHighMixer.FeedingDoorOpen = (bool)args.NewValue;
            }));
        /// <summary>
        /// 设置下料斗门状态
        /// </summary>
        public bool FeedingDoorOpen
        {
            set
            {
                SetValue(FeedingDoorOpenGradeProperty1, value);
                try
                {
                    // Uses the same on/off pictures as the other flags, so only the position of
                    // this image tells the flags apart.
                    this.imgFeedingDoorOpen.Source = value == true ? new BitmapImage(new System.Uri(@"../Images/G-on.png", System.UriKind.Relative)) : new BitmapImage(new System.Uri(@"../Images/G-off.png", System.UriKind.Relative));
                }
                catch (System.Exception) { }
            }
            get { return (bool)GetValue(FeedingDoorOpenGradeProperty1); }
        }


        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucHighLowMixer_H), new UIPropertyMetadata(false));

        /// <summary>
        /// 排料状态
        /// </summary>
        public static readonly DependencyProperty xDischargeState = DependencyProperty.Register("DischargeState", typeof(bool), typeof(ucHighLowMixer_H),
            new PropertyMetadata(false, (p, args) =>
            {
                // A bound DischargeState change is stored in Grade2 and shown through imgPaiLiao.
                ucHighLowMixer_H ucHighMixer = (ucHighLowMixer_H)p;
                ucHighMixer.DischargeState = (bool)args.NewValue;
            }));
        /// <summary>
        /// 设置排料状态
        /// </summary>
        public bool DischargeState
        {
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    this.imgPaiLiao.Source = value == true ? new BitmapImage(new System.Uri(@"../Images/G-on.png", System.UriKind.Relative)) : new BitmapImage(new System.Uri(@"../Images/G-off.png", System.UriKind.Relative));
                }
                catch (System.Exception) { }
            }
            // Like the other flags, this returns the Grade2 copy, which can differ from the bound
            // DischargeState after a direct code assignment.
            get { return (bool)GetValue(GradeProperty2); }
        }


        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucHighLowMixer_H), new UIPropertyMetadata(false));

        /// <summary>
        /// 密炼机运行状态
        /// </summary>
        public static readonly DependencyProperty xHighMixerRunning = DependencyProperty.Register("HighMixerRunning", typeof(bool), typeof(ucHighLowMixer_H),
            new PropertyMetadata(false, (p, args) =>
            {
                // A bound HighMixerRunning change is stored in Grade3 and shown through imgRuning.
                ucHighLowMixer_H ucHighMixer = (ucHighLowMixer_H)p;
                ucHighMixer.HighMixerRunning = (bool)args.NewValue;
            }));
        /// <summary>
        /// 设置密炼机运行状态
        /// </summary>
        public bool HighMixerRunning
        {
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    this.imgRuning.Source = value == true ? new BitmapImage(new System.Uri(@"../Images/G-on.png", System.UriKind.Relative)) : new BitmapImage(new System.Uri(@"../Images/G-off.png", System.UriKind.Relative));
                }
                catch (System.Exception) { }
            }
            // Returns the Grade3 copy, which starts at false.
            get { return (bool)GetValue(GradeProperty3); }
        }


        /// <summary>
        /// 配料方案编号
        /// </summary>
        public static readonly DependencyProperty xFormulaNo =
                DependencyProperty.Register("FormulaNo", typeof(string), typeof(ucHighLowMixer_H));

        /// <summary>
        /// 设置配料方案编号
        /// </summary>
        public string FormulaNo
        {
            set
            {
                // The string properties from here down are plain wrappers with no change
                // callbacks. Unless noted, each defaults to null and appears only through whatever
                // element binds to it.
                SetValue(xFormulaNo, value);
            }
            get { return (string)GetValue(xFormulaNo); }
        }

        /// <summary>
        /// 配料方案名称
        /// </summary>
        public static readonly DependencyProperty xFormulaName =
                DependencyProperty.Register("FormulaName", typeof(string), typeof(ucHighLowMixer_H), new PropertyMetadata(Application.Current.FindResource("FormulaNo")));

        /// <summary>
        /// 设置配料方案名称
        /// </summary>
        public string FormulaName
        {
            set
            {
                SetValue(xFormulaName, value);
            }
            // Until assigned, this returns the application resource keyed "FormulaNo". It is
            // looked up once, when the class's static fields initialize, so the key must already
            // exist then or FindResource throws. The value must also be a string for registration
            // to accept it as the default.
            get { return (string)GetValue(xFormulaName); }
        }
        /// <summary>
        /// 当前生产批次
        /// </summary>
        public static readonly DependencyProperty xCurrentBatch =
                DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 设置当前生产批次
        /// </summary>
        public string CurrentBatch
        {
            set
            {
                SetValue(xCurrentBatch, value);
            }
            // CurrentBatch and Batch are separate properties; setting one does not change the
            // other.
            get { return (string)GetValue(xCurrentBatch); }
        }
        /// <summary>
        /// 批次
        /// </summary>
        public static readonly DependencyProperty xBatch =
               DependencyProperty.Register("Batch", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 设置批次
        /// </summary>
        public string Batch
        {
            set
            {
                SetValue(xBatch, value);
            }
            get { return (string)GetValue(xBatch); }
        }
        /// <summary>
        /// 设置温度
        /// </summary>
        public static readonly DependencyProperty xSetTemp =
                DependencyProperty.Register("SetTemp", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        ///  设置温度
        /// </summary>
        public string SetTemp
        {
            set
            {
                // Temperatures are kept as text, so any units or number formatting must be applied
                // by the caller before assigning.
                SetValue(xSetTemp, value);
            }
            get { return (string)GetValue(xSetTemp); }
        }
        /// <summary>
        /// 实际温度
        /// </summary>
        public static readonly DependencyProperty xActTemp =
               DependencyProperty.Register("ActTemp", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 实际温度
        /// </summary>
        public string ActTemp
        {
            set
            {
                SetValue(xActTemp, value);
            }
            get { return (string)GetValue(xActTemp); }
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        public static readonly DependencyProperty xSetTime =
               DependencyProperty.Register("SetTime", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 设置时间
        /// </summary>
        public string SetTime
        {
            set
            {
                // Times are also text; nothing here parses or compares set and actual values.
                SetValue(xSetTime, value);
            }
            get { return (string)GetValue(xSetTime); }
        }

        /// <summary>
        /// 实际时间
        /// </summary>
        public static readonly DependencyProperty xActTime =
               DependencyProperty.Register("ActTime", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 实际时间
        /// </summary>
        public string ActTime
        {
            set
            {
                SetValue(xActTime, value);
            }
            get { return (string)GetValue(xActTime); }
        }

        /// <summary>
        /// 密炼机电流
        /// </summary>
        public static readonly DependencyProperty xActCurrent =
               DependencyProperty.Register("ActCurrent", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 密炼机电流
        /// </summary>
        public string ActCurrent
        {
            set
            {
                SetValue(xActCurrent, value);
            }
            get { return (string)GetValue(xActCurrent); }
        }

        /// <summary>
        /// 密炼机高低速
        /// </summary>
        public static readonly DependencyProperty xHighLowSpeed =
               DependencyProperty.Register("HighLowSpeed", typeof(string), typeof(ucHighLowMixer_H));
        /// <summary>
        /// 密炼机高低速
        /// </summary>
        public string HighLowSpeed
        {
            set
            {
                // Speed is stored as a string, so the caller chooses how high or low speed is
                // represented.
                SetValue(xHighLowSpeed, value);
            }
            get { return (string)GetValue(xHighLowSpeed); }
        }
    }
}
