/*
 * Draws one master scale panel and keeps its images in step with bound state: the weighing tank,
 * the middle (relay) tank, three flow arrows and the value boxes. Each bool state has two
 * dependency properties: the public one that bindings write, and a separate attached "Grade"
 * property that the CLR wrapper stores into and reads back, with the change callback joining the
 * two. On Loaded, Common.Mtd settings choose the "L" or "P" image set, shift the arrows, hide
 * parts for MachineType below 2 and collapse rows when there is no liquid section. Clicks on the
 * weighing area either open a manual window or raise ScaleClick, depending on CommType.
 */
using AutoWeighingSystem.Business;
using AutoWeighingSystem.Business.Common;
using Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMasterScale3.xaml 的交互逻辑
    /// </summary>
    public partial class ucMasterScale3 : UserControl
    {
        #region 变量
        //设定值
        public static readonly DependencyProperty xSettingValue =
        DependencyProperty.Register("SettingValue", typeof(string), typeof(ucMasterScale3));
        //称量值
        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucMasterScale3));
        //中间仓称量值
        public static readonly DependencyProperty xRelayWeighingValue =
            DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucMasterScale3));
        //记录值
        public static readonly DependencyProperty xRecordedValue =
            DependencyProperty.Register("RecordedValue", typeof(string), typeof(ucMasterScale3));
        #region 箭头 1做料仓 2中间仓 3混料器
        //箭头指向
        public static readonly DependencyProperty GradeProperty1 =
                DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucMasterScale3), new UIPropertyMetadata(false));
        //箭头指向
        public static readonly DependencyProperty xArrowToBucket =
            DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucMasterScale3), new PropertyMetadata(false, (p, args) =>
            {
                // Bindings write to "ArrowToBucket"; this callback forwards the new value to the
                // CLR property so its setter swaps the image. Setting the CLR property from code
                // goes the other way only into Grade1, so this dependency property keeps its old
                // value.
                var xv = (ucMasterScale3)p;
                xv.ArrowToBucket = (bool)args.NewValue;
            }));
        //箭头指向
        public static readonly DependencyProperty GradeProperty2 =
                DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucMasterScale3), new UIPropertyMetadata(false));
        //箭头指向
        public static readonly DependencyProperty xArrowToMiddleBucket =
            DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ucMasterScale3), new PropertyMetadata(false, (p, args) =>
            {
                // Same forwarding as ArrowToBucket: a bound change reaches the ArrowToMiddleBucket
                // setter, which writes Grade2 and swaps imgArrowToMiddleBucket.
                var xv = (ucMasterScale3)p;
                xv.ArrowToMiddleBucket = (bool)args.NewValue;
            }));
        //箭头指向
        public static readonly DependencyProperty GradeProperty3 =
                DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucMasterScale3), new UIPropertyMetadata(false));
        //箭头指向
        public static readonly DependencyProperty xArrowToMixer =
            DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucMasterScale3), new PropertyMetadata(false, (p, args) =>
            {
                // Same forwarding as ArrowToBucket: a bound change reaches the ArrowToMixer
                // setter, which writes Grade3 and swaps imgArrowToMixer.
                var xv = (ucMasterScale3)p;
                xv.ArrowToMixer = (bool)args.NewValue;
            }));
        #endregion

        #region 料仓报警  重量报警  1WeighingBucket 2Middlebucket
        //料仓报警
        public static readonly DependencyProperty GradeProperty4 =
                DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucMasterScale3), new UIPropertyMetadata(false));
        //料仓
        public static readonly DependencyProperty xWeighingBucketAlarm =
            DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucMasterScale3), new PropertyMetadata(false, (p, args) =>
            {
                // A bound alarm change runs the WeighingBucketAlarm setter, which stores into
                // Grade4 and picks the error or normal tank image.
                var xv = (ucMasterScale3)p;
                xv.WeighingBucketAlarm = (bool)args.NewValue;
            }));
        //中间仓报警
        public static readonly DependencyProperty GradeProperty =
                DependencyProperty.RegisterAttached("Grade", typeof(bool), typeof(ucMasterScale3), new UIPropertyMetadata(false));
        //中间仓
        public static readonly DependencyProperty xMiddleBucketAlarm =
            DependencyProperty.Register("MiddleBucketAlarm", typeof(bool), typeof(ucMasterScale3), new PropertyMetadata(false, (p, args) =>
            {
                // A bound alarm change runs the MiddleBucketAlarm setter, which stores into the
                // attached "Grade" property and picks the relay tank image.
                var xv = (ucMasterScale3)p;
                xv.MiddleBucketAlarm = (bool)args.NewValue;
            }));
        #endregion
        #region 属性
        #region 设定值
        /// <summary>
        /// The four string values are plain wrappers over their dependency properties with no
        /// callback, so the XAML binds straight to them and no code runs on change.
        /// </summary>
        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }
        #endregion
        #region 称量值
        //称量值
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        #endregion
        #region 中间仓称量值
        //称量值
        public string RelayWeighingValue
        {
            get { return (string)GetValue(xRelayWeighingValue); }
            set { SetValue(xRelayWeighingValue, value); }
        }
        #endregion
        #region 记录值
        //记录值
        public string RecordedValue
        {
            get { return (string)GetValue(xRecordedValue); }
            set { SetValue(xRecordedValue, value); }
        }
        #endregion
        #region 箭头 1做料仓 2中间仓 3混料器
        //箭头指向
        public bool ArrowToBucket
        {
            // The getter reads Grade1, not xArrowToBucket, so it returns the last value that
            // passed through this setter.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The value is stored before the image work, so a failed image load still leaves
                // the new state readable.
                SetValue(GradeProperty1, value);
                try
                {
                    if (value)
                    {
                        // True shows Arrow8g.png and false shows Arrow8w.png; the same pair is
                        // used by all three arrows. Any exception from building the image is
                        // swallowed, which leaves the previous image in place.
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToBucket.Source = ImageBitmapSource;
                    }
                    else
                    {
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToBucket.Source = ImageBitmapSource;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        //箭头指向
        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    if (value)
                    {
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = ImageBitmapSource;
                    }
                    else
                    {
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = ImageBitmapSource;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        //箭头指向
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    if (value)
                    {
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMixer.Source = ImageBitmapSource;
                    }
                    else
                    {
                        BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMixer.Source = ImageBitmapSource;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion
        #region 料仓报警  重量报警  1WeighingBucket 2Middlebucket
        //料仓
        public bool WeighingBucketAlarm
        {
            // Reads Grade4, which only this setter writes.
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    // The image depends on both the alarm flag and MasterScaleType: "P" gives the
                    // _P files and any other value gives the _L files, e.g. alarm true with type
                    // "L" gives WeighingTank_L_Error.png.
                    if (value)
                    {
                        //报警状态
                        BitmapImage ImageBitmapSource = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri(@"../Images/WeighingTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = ImageBitmapSource;
                    }
                    else
                    {
                        //正常状态
                        BitmapImage ImageBitmapSource = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                        imgWeighingBucket.Source = ImageBitmapSource;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        //中间仓
        public bool MiddleBucketAlarm
        {
            // Reads the attached "Grade" property, which only this setter writes.
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                SetValue(GradeProperty, value);
                try
                {
                    // Same choice as the weighing tank, on the RelayTank images: "P" gives
                    // RelayTank_P or RelayTank_P_Error, and any other type gives the _L pair.
                    if (value)
                    {
                        //报警状态
                        BitmapImage ImageBitmapSource = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri(@"../Images/RelayTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/RelayTank_L_Error.png", UriKind.Relative));
                        imgMiddlebucket.Source = ImageBitmapSource;
                    }
                    else
                    {
                        //正常状态
                        BitmapImage ImageBitmapSource = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri(@"../Images/RelayTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/RelayTank_L.png", UriKind.Relative));
                        imgMiddlebucket.Source = ImageBitmapSource;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Handlers get a scale number as a string; this control only ever raises it with "1".
        /// </summary>
        public delegate void ScaleClickArgs(string strScaleNo);
        public event ScaleClickArgs ScaleClick;
        /// <summary>
        /// Image elements named in the setters exist only after InitializeComponent, so any bound
        /// value set before it would hit the setter's catch and show no image.
        /// </summary>
        public ucMasterScale3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the base images and layout from Common.Mtd when the control is loaded; any failure
        /// here is shown to the user in a message box, unlike the property setters which fail
        /// silently.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //初始化图片地址
                if (Common.Mtd.MasterScaleType == "L")
                {
                    // The "L" branch is taken only for exactly "L"; every other MasterScaleType,
                    // including an empty one, falls to the "P" image set below.
                    BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = ImageBitmapSource;
                    ImageBitmapSource = new BitmapImage(new Uri(@"../Images/RelayTank_L.png", UriKind.Relative));
                    imgMiddlebucket.Source = ImageBitmapSource;
                    // With the L images the lower arrows sit centred with a 5-unit gap above and
                    // below.
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(0, 5, 0, 5);
                    imgArrowToMixer.Margin = new System.Windows.Thickness(0, 5, 0, 5);
                    // For MachineType 0 or 1 the value boxes are hidden, but the relay tank image
                    // and arrows stay visible in this branch.
                    if (Common.Mtd.MachineType<2)
                    {
                        vbv1.Visibility = System.Windows.Visibility.Hidden;
                        bd1v1.Visibility = System.Windows.Visibility.Hidden;
                        bd2v1.Visibility = System.Windows.Visibility.Hidden;
                        vbv2.Visibility = System.Windows.Visibility.Hidden;
                    }
                    
                }
                else
                {
                    BitmapImage ImageBitmapSource = new BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = ImageBitmapSource;
                    ImageBitmapSource = new BitmapImage(new Uri(@"../Images/RelayTank_P.png", UriKind.Relative));
                    imgMiddlebucket.Source = ImageBitmapSource;
                    // A left margin of 30 with a right margin of -30 moves each arrow 30 units to
                    // the right while leaving its layout width unchanged, lining it up with the P
                    // tank images.
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(30, 5, -30, 5);
                    imgArrowToMixer.Margin = new System.Windows.Thickness(30, 5, -30, 5);
                    // In the P branch MachineType below 2 also hides the relay tank image and the
                    // mixer arrow, in addition to the same value boxes as the L branch.
                    if (Common.Mtd.MachineType < 2)
                    {
                        imgMiddlebucket.Visibility = System.Windows.Visibility.Hidden;
                        imgArrowToMixer.Visibility = System.Windows.Visibility.Hidden;
                        vbv1.Visibility = System.Windows.Visibility.Hidden;
                        bd1v1.Visibility = System.Windows.Visibility.Hidden;
                        bd2v1.Visibility = System.Windows.Visibility.Hidden;
                        vbv2.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                // The normal tank images above overwrite whatever a bound alarm set before
                // loading; re-assigning true runs the setter again so the error image comes back.
                // A false alarm needs no step because the normal image is already shown.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
                if (MiddleBucketAlarm) MiddleBucketAlarm = true;
                // Rows 7 to 11 are collapsed when ScaleType has no "L" or there is no liquid
                // section, e.g. ScaleType "P" with liquidMSection true still collapses them.
                if (Common.Mtd.ScaleType.IndexOf("L") < 0 || !Common.Mtd.liquidMSection)//非液体称
                {
                    // Row 5 grows to 3 star so the remaining rows take up the space freed by the
                    // zero-height rows.
                    MainGrid.RowDefinitions[5].Height = new GridLength(3, GridUnitType.Star);
                    MainGrid.RowDefinitions[7].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[9].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[10].Height = new GridLength(0, GridUnitType.Star);
                    MainGrid.RowDefinitions[11].Height = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Runs on left-button release over the weighing area; the action depends on
        /// Common.Mtd.CommType.
        /// </summary>
        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // For CommType "0" the control opens the manual window itself instead of raising
            // ScaleClick.
            if (Common.Mtd.CommType == "0")
            {
                // The window opens only when the running state is MANUAL; in any other state the
                // click is ignored.
                if (SystemClass.RealTimeValue.runningState != Business.PropertyUI.RunningState.MANUAL) //设备状态为手动时才可操作
                {
                    return;
                }
                // ShowDialog blocks until the manual window closes.
                var window = new ManualWindow2();
                window.ShowDialog();
            }
            else if(Common.Mtd.CommType=="1")
            {
                // CommType "1" and "2" both raise ScaleClick with "1", leaving the action to the
                // owner; with no subscriber, or any other CommType, the click does nothing.
                if (ScaleClick != null)
                {
                    ScaleClick("1");
                }
            }
            else if (Common.Mtd.CommType == "2")
            {
                if (ScaleClick != null)
                {
                    ScaleClick("1");
                }
            }
            
        }
        /// <summary>
        /// 根据用户级别进行调整 
        /// </summary>
        public void ShowRelayTankValue() 
        {
            try
            {
                // Returns without changes for MachineType below 2 when the scale is "P" or there
                // is no liquid section; in the "P" case these boxes were already hidden on Loaded.
                // For "L" with a liquid section the method goes on and can show them again.
                if (Common.Mtd.MachineType<2 && (Common.Mtd.MasterScaleType == "P" || !Common.Mtd.liquidMSection)) return;
                // Users below LevelOfRelayTankValue see only the v2 box; others see both v1 and
                // v2. vbv1 is collapsed in both branches.
                if (Common.Mtd.UserLevel < Common.Mtd.LevelOfRelayTankValue)
                {
                    // Hidden rather than Collapsed keeps the v1 cells' layout space, so the v2 box
                    // does not move when v1 is switched off.
                    vbv1.Visibility = System.Windows.Visibility.Collapsed;
                    bd1v1.Visibility = System.Windows.Visibility.Hidden;
                    bd2v1.Visibility = System.Windows.Visibility.Hidden;
                    tbv1.Visibility = System.Windows.Visibility.Hidden;
                    bd1v2.Visibility = System.Windows.Visibility.Visible;
                    bd2v2.Visibility = System.Windows.Visibility.Visible;
                    tbv2.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    vbv1.Visibility = System.Windows.Visibility.Collapsed;
                    bd1v1.Visibility = System.Windows.Visibility.Visible;
                    bd2v1.Visibility = System.Windows.Visibility.Visible;
                    tbv1.Visibility = System.Windows.Visibility.Visible;
                    bd1v2.Visibility = System.Windows.Visibility.Visible;
                    bd2v2.Visibility = System.Windows.Visibility.Visible;
                    tbv2.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 根据是否显示中间仓进行调整 
        /// </summary>
        public void ShowRelayTankValue(bool isMiddle)
        {
            // Same early return and same two layouts as the user-level overload, but the caller
            // chooses the layout with isMiddle.
            try
            {
                if (Common.Mtd.MachineType < 2 && (Common.Mtd.MasterScaleType == "P" || !Common.Mtd.liquidMSection)) return;

                // false gives the low-level layout (v2 only) and true gives the full layout (v1
                // and v2), matching the two branches of ShowRelayTankValue().
                if (!isMiddle)
                {
                    vbv1.Visibility = System.Windows.Visibility.Collapsed;
                    bd1v1.Visibility = System.Windows.Visibility.Hidden;
                    bd2v1.Visibility = System.Windows.Visibility.Hidden;
                    tbv1.Visibility = System.Windows.Visibility.Hidden;
                    bd1v2.Visibility = System.Windows.Visibility.Visible;
                    bd2v2.Visibility = System.Windows.Visibility.Visible;
                    tbv2.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    vbv1.Visibility = System.Windows.Visibility.Collapsed;
                    bd1v1.Visibility = System.Windows.Visibility.Visible;
                    bd2v1.Visibility = System.Windows.Visibility.Visible;
                    tbv1.Visibility = System.Windows.Visibility.Visible;
                    bd1v2.Visibility = System.Windows.Visibility.Visible;
                    bd2v2.Visibility = System.Windows.Visibility.Visible;
                    tbv2.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
