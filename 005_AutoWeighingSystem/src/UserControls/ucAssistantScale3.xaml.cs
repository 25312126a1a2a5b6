/*
 * A WPF user control that draws an assistant scale with a weighing bucket, a relay (pause) bucket
 * and three flow arrows, and shows setting, weighing, relay and recorded values as bound strings.
 * Each bool state arrives through a registered dependency property whose change callback calls a
 * CLR setter. That setter stores the value in a separate attached Grade property and swaps the
 * matching image, picking P or L tank art from Common.Mtd.AssistantScaleType. The Loaded handler
 * sets base tank art, margins, hidden elements and grid row heights from Common.Mtd settings, then
 * replays any alarm already on so its error image is kept. Clicks on the weighing area open the
 * manual window or raise ScaleClick depending on Common.Mtd.CommType, and ShowRelayTankValue
 * chooses which value boxes are visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls{
    /// <summary>
    /// ucAssistantScale3.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale3 : UserControl
    {
        /// <summary>
        /// 输入值
        /// </summary>
        public static readonly DependencyProperty xSettingValue = DependencyProperty.Register("SettingValue", typeof(string), typeof(ucAssistantScale3));
        /// <summary>
        /// 称量值
        /// </summary>
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucAssistantScale3));
        /// <summary>
        /// 暂停桶称量值
        /// </summary>
        public static readonly DependencyProperty xRelayWeighingValue = DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucAssistantScale3));
        /// <summary>
        /// 记录值
        /// </summary>
        public static readonly DependencyProperty xRecordedValue = DependencyProperty.Register("RecordedValue", typeof(string), typeof(ucAssistantScale3));

        /// <summary>
        /// 添加从缓冲料仓到配料仓附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucAssistantScale3), new UIPropertyMetadata(false));
        /// <summary>
        /// 原料倒入配料桶
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register("ArrowToBucket",
           typeof(bool),
           typeof(ucAssistantScale3),
           new PropertyMetadata(false, (p, args) =>
           {
               // A bound value reaches the ArrowToBucket CLR setter through this callback, and
               // that setter stores it in the attached Grade1 property (GradeProperty1), not in
               // this property; the getter also reads Grade1. The callback runs only when this
               // property's value changes, so its default of false never triggers it, and the
               // arrow image is not set from here until the first change arrives.
               ucAssistantScale3 ucScale = (ucAssistantScale3)p;
               ucScale.ArrowToBucket = (bool)args.NewValue;
           }));
        /// <summary>
        /// 添加原料倒入暂停桶附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucAssistantScale3), new UIPropertyMetadata(false));
        /// <summary>
        /// 原料倒入暂停桶
        /// </summary>
        public static readonly DependencyProperty xArrowToMiddleBucket = DependencyProperty.Register("ArrowToMiddleBucket",
           typeof(bool),
           typeof(ucAssistantScale3),
           new PropertyMetadata(false, (p, args) =>
           {
               // Same forwarding as ArrowToBucket: the value ends up in Grade2 and switches
               // imgArrowToMiddleBucket.
               ucAssistantScale3 ucScale = (ucAssistantScale3)p;
               ucScale.ArrowToMiddleBucket = (bool)args.NewValue;
           }));
        /// <summary>
        /// 添加从配料仓到搅拌机附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucAssistantScale3), new UIPropertyMetadata(false));
        /// <summary>
        /// 倒入搅拌机
        /// </summary>
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register("ArrowToMixer",
            typeof(bool),
            typeof(ucAssistantScale3),
            new PropertyMetadata(false, (p, args) =>
            {
                // Same forwarding pattern; the value is kept in Grade3 and drives imgArrowToMixer.
                ucAssistantScale3 ucScale = (ucAssistantScale3)p;
                ucScale.ArrowToMixer = (bool)args.NewValue;
            }));
        /// <summary>
        /// 添加配料桶报警附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucAssistantScale3), new UIPropertyMetadata(false));
        /// <summary>
        /// 配料桶报警
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register("WeighingBucketAlarm",
            typeof(bool),
            typeof(ucAssistantScale3),
            new PropertyMetadata(false, (p, args) =>
            {
                // Forwards to the WeighingBucketAlarm setter, which stores into Grade4 and picks
                // alarm or normal weighing tank art.
                ucAssistantScale3 ucScale = (ucAssistantScale3)p;
                ucScale.WeighingBucketAlarm = (bool)args.NewValue;
            }));
        /// <summary>
        /// 添加暂停桶报警附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty = DependencyProperty.RegisterAttached("Grade", typeof(bool), typeof(ucAssistantScale3), new UIPropertyMetadata(false));
        /// <summary>
        /// 暂停桶报警
        /// </summary>
        public static readonly DependencyProperty xMiddleBucketAlarm = DependencyProperty.Register("MiddleBucketAlarm",
            typeof(bool),
            typeof(ucAssistantScale3),
            new PropertyMetadata(false, (p, args) =>
            {
                // Forwards to the MiddleBucketAlarm setter, whose value lives in the attached
                // Grade property (GradeProperty) and drives imgMiddlebucket.
                ucAssistantScale3 ucScale = (ucAssistantScale3)p;
                ucScale.MiddleBucketAlarm = (bool)args.NewValue;
            }));
        /// <summary>
        /// 秤斗单击事件
        /// </summary>
        public event ScaleClickArgs ScaleClick;
        /// <summary>
        /// Subscribers receive a scale number as a string; this control only ever raises it with
        /// "2".
        /// </summary>
        public delegate void ScaleClickArgs(string strScaleNo);
        public ucAssistantScale3()
        {
            InitializeComponent();
        }

        #region 输入值
        /// <summary>
        /// The four string properties are plain wrappers with no change callback, so values are
        /// stored exactly as given, with no conversion or validation.
        /// </summary>
        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }
        #endregion 输入值
        #region 称量值
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        #endregion 称量值
        #region 暂停桶称量值
        public string RelayWeighingValue
        {
            get { return (string)GetValue(xRelayWeighingValue); }
            set { SetValue(xRelayWeighingValue, value); }
        }
        #endregion 暂停桶称量值
        #region 记录值
        public string RecordedValue
        {
            get { return (string)GetValue(xRecordedValue); }
            set { SetValue(xRecordedValue, value); }
        }
        #endregion 记录值
        #region 原料倒入配料桶
        public bool ArrowToBucket
        {
            // Reads Grade1, so it reflects both direct assignments and values forwarded from the
            // xArrowToBucket callback.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The value is stored before the image is built, so it remains set even if
                // creating the image throws; the catch discards the exception and leaves the
                // previous image in place.
                SetValue(GradeProperty1, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    // true selects the g-suffixed arrow image and false the w-suffixed one; the
                    // same Arrow8 pair is used for all three arrows in this control.
                    if (value)
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToBucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToBucket.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                   
                }              
            
            }
        }
        #endregion 原料倒入配料桶
        #region 原料倒入暂停桶
        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                // Stored in Grade2 first, then imgArrowToMiddleBucket gets the g image for true or
                // the w image for false.
                SetValue(GradeProperty2, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    if (value)
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                   
                }              
            
            }
        }
        #endregion 原料倒入暂停桶
        #region 原料转入搅拌机
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                // Stored in Grade3 first, then imgArrowToMixer gets the matching Arrow8 image.
                SetValue(GradeProperty3, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    if (value)
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMixer.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMixer.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                }            
            }
        }
        #endregion 原料转入搅拌机
        #region 称量桶警报
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    if (value)
                    {
                        // Only "P" selects the P error art; any other value of AssistantScaleType,
                        // including "L", selects the L error art.
                        MyBitmapImage = global::Common.Mtd.AssistantScaleType == "P" ?
                            new BitmapImage(new System.Uri("../Images/WeighingTank_P_Error.png", UriKind.Relative)) :
                            new BitmapImage(new System.Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        // Clearing the alarm restores the normal tank art of the same type, so the
                        // error and normal images always come in matching pairs.
                        MyBitmapImage = global::Common.Mtd.AssistantScaleType == "P" ?
                            new BitmapImage(new System.Uri("../Images/WeighingTank_P.png", UriKind.Relative)) :
                            new BitmapImage(new System.Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                        imgWeighingBucket.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                }
            }
        }
        #endregion 称量桶警报
        #region 暂停桶警报
        public bool MiddleBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                SetValue(GradeProperty, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    if (value)
                    {
                        // Same P/L choice as the weighing tank, applied to the relay tank image
                        // imgMiddlebucket.
                        MyBitmapImage = global::Common.Mtd.AssistantScaleType == "P" ?
                            new BitmapImage(new System.Uri("../Images/RelayTank_P_Error.png", UriKind.Relative)) :
                            new BitmapImage(new System.Uri("../Images/RelayTank_L_Error.png", UriKind.Relative));
                        imgMiddlebucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = global::Common.Mtd.AssistantScaleType == "P" ?
                            new BitmapImage(new System.Uri("../Images/RelayTank_P.png", UriKind.Relative)) :
                            new BitmapImage(new System.Uri("../Images/RelayTank_L.png", UriKind.Relative));
                        imgMiddlebucket.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                }
            }
        }
        #endregion 暂停桶警报

        /// <summary>
        /// Runs each time the control is loaded into the visual tree, so every step here must stay
        /// repeatable; all image, margin, visibility and row changes come from Common.Mtd settings
        /// read at that moment.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage MyBitmapImage;
                // Only "L" takes this branch; every other AssistantScaleType value is laid out
                // with the P art below.
                if (global::Common.Mtd.AssistantScaleType == "L")
                {
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = MyBitmapImage;
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/RelayTank_L.png", UriKind.Relative));
                    imgMiddlebucket.Source = MyBitmapImage;

                    // With L art both lower arrows keep equal 0 left and right margins, while the
                    // P branch uses left 30 and right -30, which shifts each arrow 30 units to the
                    // right without changing its width.
                    imgArrowToMiddleBucket.Margin = new Thickness(0, 5, 0, 5);
                    imgArrowToMixer.Margin = new Thickness(0, 5, 0, 5);
                    // MachineType 0 or 1 hides the v1 value group; Hidden keeps the space those
                    // elements occupy in the layout.
                    if (global::Common.Mtd.MachineType < 2)
                    {
                        vbv1.Visibility = Visibility.Hidden;
                        bd1v1.Visibility = Visibility.Hidden;
                        bd2v1.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = MyBitmapImage;
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/RelayTank_P.png", UriKind.Relative));
                    imgMiddlebucket.Source = MyBitmapImage;

                    imgArrowToMiddleBucket.Margin = new Thickness(30, 5, -30, 5);
                    imgArrowToMixer.Margin = new Thickness(30, 5, -30, 5);
                    // For P art on a low MachineType, the relay tank and the mixer arrow are
                    // hidden as well as the v1 value group.
                    if (global::Common.Mtd.MachineType < 2)
                    {
                        imgMiddlebucket.Visibility = Visibility.Hidden;
                        imgArrowToMixer.Visibility = Visibility.Hidden;
                        vbv1.Visibility = Visibility.Hidden;
                        bd1v1.Visibility = Visibility.Hidden;
                        bd2v1.Visibility = Visibility.Hidden;
                    }                
                }
                // The steps above just replaced both tank images with normal art, which would drop
                // an alarm that was already true; calling the setter again with true redraws the
                // error image. A false alarm needs no action because the normal art is already in
                // place.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
                if (MiddleBucketAlarm) MiddleBucketAlarm = true;
                // When ScaleType contains no "L", or liquidMSection is false, row 5 is given a
                // 3-star share and rows 7 through 11 get zero height, so their contents take no
                // space. MainGrid must define at least 12 rows, otherwise the indexer throws and
                // the catch below shows the message.
                if((global::Common.Mtd.ScaleType.IndexOf("L") < 0) || (!global::Common.Mtd.liquidMSection))
                {
                    MainGrid.RowDefinitions[5].Height = new GridLength(3, GridUnitType.Star);
                    MainGrid.RowDefinitions[7].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[9].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[10].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[11].Height = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (System.Exception ee)
            {
                // Unlike the silent catches in the setters, a failure here is shown to the user,
                // and every step after the failing one is skipped.
                MessageBox.Show(ee.Message);                
            }
        }
        /// <summary>
        /// 配料桶单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           
            // CommType "0" opens the manual window directly, "1" and "2" raise ScaleClick with
            // "2", and any other value makes the click do nothing.
            if (global::Common.Mtd.CommType == "0")
            {
                // Outside the MANUAL running state the click is ignored.
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.runningState != AutoWeighingSystem.Business.PropertyUI.RunningState.MANUAL)
                    return;

                ManualWindow2 aaa = new ManualWindow2();
                // ShowDialog is modal, so this handler does not return until the manual window
                // closes.
                aaa.ShowDialog();
            }
            else if (global::Common.Mtd.CommType == "1")
            {
                // With no subscribers the event is null and the click has no effect.
                if (ScaleClick != null)
                {
                    ScaleClick("2");
                }
            }
            else if (global::Common.Mtd.CommType == "2")
            {
                if (ScaleClick != null)
                {
                    ScaleClick("2");
                }
            }
        }
        /// <summary>
        /// 用于显示暂停桶值
        /// </summary>
        public void ShowRelayTankValue()
        {
            try
            {
                // MachineType 0 or 1 combined with P art or with liquidMSection off returns at
                // once, leaving the visibility that Loaded set.
                if((global::Common.Mtd.MachineType < 2) && (global::Common.Mtd.AssistantScaleType == "P" || !global::Common.Mtd.liquidMSection))
                    return;

                // A user below the required level sees only the v2 group, with the v1 border and
                // text hidden; otherwise both groups are shown. For example, UserLevel 1 against
                // LevelOfRelayTankValue 3 takes the first branch. vbv1 is collapsed in both
                // branches.
                if (global::Common.Mtd.UserLevel < global::Common.Mtd.LevelOfRelayTankValue)
                {
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    tbv1.Visibility = Visibility.Hidden;

                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
                else
                {
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Visible;
                    bd2v1.Visibility = Visibility.Visible;
                    tbv1.Visibility = Visibility.Visible;

                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception eeee)
            {
                MessageBox.Show(eeee.Message);
            }
        }
        /// <summary>
        /// 用于显示暂停桶值
        /// </summary>
        public void ShowRelayTankValue(bool isMiddle)
        {
            try
            {
                // Same early-return guard as the parameterless overload.
                if((global::Common.Mtd.MachineType < 2) && (global::Common.Mtd.AssistantScaleType == "P" || !global::Common.Mtd.liquidMSection))
                    return;

                // Here the caller's flag replaces the user-level check: false shows only the v2
                // group and true shows both groups, with vbv1 collapsed either way.
                if (!isMiddle)
                {
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    tbv1.Visibility = Visibility.Hidden;

                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
                else
                {
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Visible;
                    bd2v1.Visibility = Visibility.Visible;
                    tbv1.Visibility = Visibility.Visible;

                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
            }
            catch (System.Exception eeee)
            {
                MessageBox.Show(eeee.Message);
            }
        }
    }
}
