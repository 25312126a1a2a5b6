/*
 * A WPF user control for a single assistant scale that shows a weighing bucket, an arrow into the
 * bucket, an arrow to the mixer and a bound weighing value string. Each bool state arrives through
 * a registered dependency property whose change callback calls a CLR setter. That setter stores
 * the value in a separate attached Grade property and swaps the image; for the bucket alarm it
 * picks P or L tank art from Common.Mtd.AssistantScaleType. Loaded sets the base tank art and the
 * mixer arrow margin, then replays an active alarm. A click on the weighing area opens the manual
 * window only in the MANUAL running state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls{
    /// <summary>
    /// ucAssistantScale_SP.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale_SP : UserControl
    {
        /// <summary>
        /// 称量值
        /// </summary>
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucAssistantScale_SP));

        /// <summary>
        /// 添加从缓冲料仓到配料仓附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucAssistantScale_SP), new UIPropertyMetadata(false));
        /// <summary>
        /// 原料倒入配料桶
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register("ArrowToBucket",
           typeof(bool),
           typeof(ucAssistantScale_SP),
           new PropertyMetadata(false, (p, args) =>
           {
               // A bound value reaches the ArrowToBucket CLR setter through this callback and is
               // stored in the attached Grade1 property, which the getter reads. The callback runs
               // only on a change, so the default false does not set an image from here.
               ucAssistantScale_SP ucScale = (ucAssistantScale_SP)p;
               ucScale.ArrowToBucket = (bool)args.NewValue;
           }));

        /// <summary>
        /// 添加从配料仓到搅拌机附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucAssistantScale_SP), new UIPropertyMetadata(false));
        /// <summary>
        /// 倒入搅拌机
        /// </summary>
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register("ArrowToMixer",
            typeof(bool),
            typeof(ucAssistantScale_SP),
            new PropertyMetadata(false, (p, args) =>
            {
                // Same forwarding pattern; the value is kept in Grade3 and drives imgArrowToMixer.
                ucAssistantScale_SP ucScale = (ucAssistantScale_SP)p;
                ucScale.ArrowToMixer = (bool)args.NewValue;
            }));
        /// <summary>
        /// 添加配料桶报警附件属性
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucAssistantScale_SP), new UIPropertyMetadata(false));
        /// <summary>
        /// 配料桶报警
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register("WeighingBucketAlarm",
            typeof(bool),
            typeof(ucAssistantScale_SP),
            new PropertyMetadata(false, (p, args) =>
            {
                // Forwards to the WeighingBucketAlarm setter, which stores into Grade4 and picks
                // alarm or normal tank art.
                ucAssistantScale_SP ucScale = (ucAssistantScale_SP)p;
                ucScale.WeighingBucketAlarm = (bool)args.NewValue;
            }));
        public ucAssistantScale_SP()
        {
            InitializeComponent();
        }

        #region 称量值
        /// <summary>
        /// Plain wrapper with no change callback; the string is stored exactly as given.
        /// </summary>
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        #endregion 称量值
        #region 原料倒入配料桶
        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The value is stored before the image is built, so it stays set even if creating
                // the image throws; the empty catch leaves the previous image.
                SetValue(GradeProperty1, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    // This arrow uses the Arrow4 pair: g for true, w for false.
                    if (value)
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow4g.png", UriKind.Relative));
                        imgArrowToBucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow4w.png", UriKind.Relative));
                        imgArrowToBucket.Source = MyBitmapImage;

                    }
                }
                catch (System.Exception eeee)
                {
                }
            }
        }
        #endregion 原料倒入配料桶
        #region 原料转入搅拌机
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    BitmapImage MyBitmapImage;
                    // The mixer arrow uses its own Arrow7 pair rather than the bucket arrow's
                    // images.
                    if (value)
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow7g.png", UriKind.Relative));
                        imgArrowToMixer.Source = MyBitmapImage;
                    }
                    else
                    {
                        MyBitmapImage = new BitmapImage(new System.Uri("../Images/Arrow7w.png", UriKind.Relative));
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
                        // Only "P" selects the P error art; any other AssistantScaleType value
                        // selects the L art.
                        MyBitmapImage = global::Common.Mtd.AssistantScaleType == "P" ?
                            new BitmapImage(new System.Uri("../Images/WeighingTank_P_Error.png", UriKind.Relative)) :
                            new BitmapImage(new System.Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = MyBitmapImage;
                    }
                    else
                    {
                        // Clearing the alarm restores the normal art of the same tank type.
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

        /// <summary>
        /// Runs each time the control is loaded into the visual tree; the tank art and the arrow
        /// margin both follow AssistantScaleType.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage MyBitmapImage;
                if (global::Common.Mtd.AssistantScaleType == "L")
                {
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = MyBitmapImage;

                    // Left -40 with right 40 shifts the mixer arrow 40 units left without changing
                    // its width; the P branch instead uses 20 and -20 to shift it 20 units right.
                    imgArrowToMixer.Margin = new Thickness(-40, 0, 40, 0);
                }
                else
                {
                    MyBitmapImage = new BitmapImage(new System.Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = MyBitmapImage; 

                    imgArrowToMixer.Margin = new Thickness(20, 0, -20, 0);
                }
                // Loaded has just set the normal tank art, so an alarm already true would be lost;
                // calling the setter again redraws the error image.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
            }
            catch (System.Exception ee)
            {
                // Errors during load are shown to the user, and any steps after the failing one
                // are skipped.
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
            // Outside the MANUAL running state the click is ignored; this control checks no
            // CommType and raises no click event.
            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.runningState != AutoWeighingSystem.Business.PropertyUI.RunningState.MANUAL)
                return;

            ManualWindow2 aaa = new ManualWindow2();
            // ShowDialog is modal, so the handler returns only after the manual window closes.
            aaa.ShowDialog();

        }
    }
}
