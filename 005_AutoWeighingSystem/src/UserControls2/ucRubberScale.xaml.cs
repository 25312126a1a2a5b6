using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucRubberScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucRubberScale : UserControl
    {
        /// <summary>
        /// Shared by every instance. ScalePS and ConveyorPS switch between these two, so no image
        /// is loaded on each update.
        /// </summary>
        private static BitmapImage LaserOnImageSource = new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative));                // 激光指示灯开启图片源
        private static BitmapImage LaserOffImageSource = new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));              // 激光指示灯关闭图片源
        /// <summary>
        /// Shared by the three GumArrow properties. The off image matches the starting source each
        /// arrow image has in XAML.
        /// </summary>
        private static readonly BitmapImage ArrowOnImageSource = new BitmapImage(new Uri("../Images2/arrow4g.png", UriKind.Relative));   // 指示灯开启图片源
        private static readonly BitmapImage ArrowOffImageSource = new BitmapImage(new Uri("../Images2/arrow4w.png", UriKind.Relative));  // 指示灯关闭图片源

        #region 胶料称量信息
        // Using a DependencyProperty as the backing store for Weighing.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register(nameof(WeighingValue), typeof(string), typeof(ucRubberScale));
        /// <summary>
        /// 胶料称量值
        /// </summary>
        public string WeighingValue
        {
            // Bound as text to RubberScaleValue, so the reading appears exactly as the caller
            // formats it. Null shows an empty box.
            get { return (string)GetValue(xWeighingValue); }
            set
            {
                SetValue(xWeighingValue, value);
            }
        }

        // Using a DependencyProperty as the backing store for RubberBarcode.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xRubberBarcode = DependencyProperty.Register(nameof(RubberBarcode), typeof(string), typeof(ucRubberScale));
        /// <summary>
        /// 小料条码
        /// </summary>
        public string RubberBarcode
        {
            get { return (string)GetValue(xRubberBarcode); }
            set
            {
                SetValue(xRubberBarcode, value);
            }
        }

        // Using a DependencyProperty as the backing store for Grade1.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty1 =
        DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucRubberScale), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for Scale_PS.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xScalePS = DependencyProperty.Register(nameof(ScalePS), typeof(bool), typeof(ucRubberScale), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                // Bindings and styles write xScalePS, and this callback passes the new value to
                // the CLR setter so the laser image follows. The callback runs only when the value
                // changes, so an initial false leaves the XAML off image in place.
                if (p is ucRubberScale ctrl)
                    ctrl.ScalePS = (bool)args.NewValue;
            }));
        /// <summary>
        /// 小料称重激光指示灯状态
        /// </summary>
        public bool ScalePS
        {
            // The value lives in GradeProperty1, not xScalePS, so reading ScalePS returns what the
            // setter last wrote.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The setter writes GradeProperty1 rather than xScalePS, so it does not raise the
                // xScalePS callback again.
                SetValue(GradeProperty1, value);
                try
                {
                    if (value)
                    {
                        imgRubberLaser.Source = LaserOnImageSource;
                    }
                    else
                    {
                        imgRubberLaser.Source = LaserOffImageSource;
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Using a DependencyProperty as the backing store for Grade2.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty2 =
        DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucRubberScale), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for Conveyor_PS.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xConveyorPS = DependencyProperty.Register(nameof(ConveyorPS), typeof(bool), typeof(ucRubberScale), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                // This forwards the same way as ScalePS: the bound value is passed to ConveyorPS
                // so imgDeliverRubberLaser updates.
                if (p is ucRubberScale ctrl)
                    ctrl.ConveyorPS = (bool)args.NewValue;
            }));

        /// <summary>
        /// 胶料皮带激光指示灯状态
        /// </summary>
        public bool ConveyorPS
        {
            // Backed by GradeProperty2. The setter writes there, so the xConveyorPS callback is
            // not raised a second time.
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    if (value)
                    {
                        imgDeliverRubberLaser.Source = LaserOnImageSource;
                    }
                    else
                    {
                        imgDeliverRubberLaser.Source = LaserOffImageSource;
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Using a DependencyProperty as the backing store for GradeGumGumToRubber.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradePropertyGumToRubber =
        DependencyProperty.RegisterAttached("GradeGumGumToRubber", typeof(bool), typeof(ucRubberScale), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for GumArrowToRubber.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xGumArrowToRubber = DependencyProperty.Register(nameof(GumArrowToRubber), typeof(bool), typeof(ucRubberScale), new PropertyMetadata(false,
           (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
           {
               // All three arrow properties work this way: the registered property takes the
               // binding, and its callback calls the CLR setter that swaps the arrow image.
               if (p is ucRubberScale ctrl) ctrl.GumArrowToRubber = (bool)args.NewValue;
           }));

        /// <summary>
        /// 小料上辅机到小料称指示灯状态
        /// </summary>
        public bool GumArrowToRubber
        {
            // Reads GradePropertyGumToRubber, which holds the last value passed through the
            // setter.
            get { return (bool)GetValue(GradePropertyGumToRubber); }
            set
            {
                SetValue(GradePropertyGumToRubber, value);
                try
                {
                    if (value) // 上辅机到小料称
                    {
                        imgGumToRubber.Source = ArrowOnImageSource;
                    }
                    else
                    {
                        imgGumToRubber.Source = ArrowOffImageSource;
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Using a DependencyProperty as the backing store for GradeGumGumToConveyor.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradePropertyGumToConveyor =
        DependencyProperty.RegisterAttached("GradeGumGumToConveyor", typeof(bool), typeof(ucRubberScale), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for GumArrowToConveyor.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xGumArrowToConveyor = DependencyProperty.Register(nameof(GumArrowToConveyor), typeof(bool), typeof(ucRubberScale), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                if (p is ucRubberScale ctrl) ctrl.GumArrowToConveyor = (bool)args.NewValue;
            }));

        /// <summary>
        /// 小料上辅机到皮带指示灯状态
        /// </summary>
        public bool GumArrowToConveyor
        {
            get { return (bool)GetValue(GradePropertyGumToConveyor); }
            set
            {
                SetValue(GradePropertyGumToConveyor, value);
                try
                {
                    if (value)  // 上辅机上小料皮带
                    {
                        imgGumToConveyor.Source = ArrowOnImageSource;
                    }
                    else
                    {
                        imgGumToConveyor.Source = ArrowOffImageSource;
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Using a DependencyProperty as the backing store for GradeGumToMixer.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradePropertyGumToMixer =
        DependencyProperty.RegisterAttached("GradeGumToMixer", typeof(bool), typeof(ucRubberScale), new UIPropertyMetadata(false));

        // Using a DependencyProperty as the backing store for GumArrowToMixer.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xGumArrowToMixer = DependencyProperty.Register(nameof(GumArrowToMixer), typeof(bool), typeof(ucRubberScale), new PropertyMetadata(false,
            (DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                if (p is ucRubberScale ctrl) ctrl.GumArrowToMixer = (bool)args.NewValue;
            }));

        /// <summary>
        /// 小料上辅机到密炼室指示灯状态
        /// </summary>
        public bool GumArrowToMixer
        {
            get { return (bool)GetValue(GradePropertyGumToMixer); }
            set
            {
                SetValue(GradePropertyGumToMixer, value);
                try
                {
                    if (value)  // 上辅机倒密炼
                    {
                        imgGumToMixer.Source = ArrowOnImageSource;
                    }
                    else
                    {
                        imgGumToMixer.Source = ArrowOffImageSource;
                    }
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Registered without metadata, so the default is 0 and the aisle number shows 0 until a
        /// value is set. tbStepNo and ntbStepNo both bind to it, so the visible and collapsed
        /// labels always show the same number.
        /// </summary>
        public static readonly DependencyProperty xRubberSection = DependencyProperty.Register(nameof(RubberSection), typeof(int), typeof(ucRubberScale));
        // Using a DependencyProperty as the backing store for WeighingRubberSection.  
        // This enables animation, styling, binding, etc...
        /// <summary>
        /// 小料走道
        /// </summary>
        public int RubberSection
        {
            get { return (int)GetValue(xRubberSection); }
            set
            {
                SetValue(xRubberSection, value);
            }
        }
        #endregion
        public ucRubberScale()
        {
            InitializeComponent();
        }
    }
}
