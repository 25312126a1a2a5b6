/*
 * Code-behind for a liquid scale diagram with two tank pictures, three flow arrows, four bindable
 * value strings and a clickable weighing area. Each of the five bool states follows one pattern. A
 * bindable property such as xArrowToBucket has a change callback that calls the matching CLR
 * setter, which stores the value in a separate attached property and swaps an image between two
 * pictures. Clicking the weighing area opens ManualWindow2 only in manual mode. ShowRelayTankValue
 * chooses, by user level, which of two display areas is used.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using AutoWeighingSystem.Model;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucLiquidScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucLiquidScale : UserControl
    {
        /// <summary>
        /// The four string properties are registered without metadata, so they default to null and
        /// run no code when changed.
        /// </summary>
        public static readonly DependencyProperty xSettingValue = DependencyProperty.Register(
                "SettingValue", typeof(string), typeof(ucLiquidScale));

        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register(
              "WeighingValue", typeof(string), typeof(ucLiquidScale));

        public static readonly DependencyProperty xRelayWeighingValue = DependencyProperty.Register(
            "RelayWeighingValue", typeof(string), typeof(ucLiquidScale));

        public static readonly DependencyProperty xRecordedValue = DependencyProperty.Register(
            "RecordedValue", typeof(string), typeof(ucLiquidScale));

        /// <summary>
        /// Holds the value that the ArrowToBucket getter returns; xArrowToBucket below only
        /// forwards changes into it through the setter its callback calls.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
        DependencyProperty.RegisterAttached("Grade1", typeof(Boolean), typeof(ucLiquidScale), new UIPropertyMetadata(false));
        
        /// <summary>
        /// 1左侧料斗箭头颜色状态
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket =
            DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucLiquidScale),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucLiquidScale c = (ucLiquidScale)p; c.ArrowToBucket = (bool)args.NewValue; })));

        /// <summary>
        /// Backing store read by ArrowToMiddleBucket and filled through xArrowToMiddleBucket's
        /// callback.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
        DependencyProperty.RegisterAttached("Grade2", typeof(Boolean), typeof(ucLiquidScale), new UIPropertyMetadata(false));

        /// <summary>
        ///  中间料斗箭头状态
        /// </summary>
        public static readonly DependencyProperty xArrowToMiddleBucket =
            DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ucLiquidScale),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucLiquidScale c = (ucLiquidScale)p; c.ArrowToMiddleBucket = (bool)args.NewValue; })));

        /// <summary>
        /// Backing store read by ArrowToMixer and filled through xArrowToMixer's callback.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
        DependencyProperty.RegisterAttached("Grade3", typeof(Boolean), typeof(ucLiquidScale), new UIPropertyMetadata(false));
        
        /// <summary>
        /// 3右侧箭头颜色状态
        /// </summary>
        public static readonly DependencyProperty xArrowToMixer =
            DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucLiquidScale),
            new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucLiquidScale c = (ucLiquidScale)p; c.ArrowToMixer = (bool)args.NewValue; })));
        
        /// <summary>
        /// Backing store read by WeighingBucketAlarm and filled through xWeighingBucketAlarm's
        /// callback.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
        DependencyProperty.RegisterAttached("Grade4", typeof(Boolean), typeof(ucLiquidScale), new UIPropertyMetadata(false));
        
        /// <summary>
        /// 3右侧罗茨泵秤 报警
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm =
        DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucLiquidScale),
        new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucLiquidScale c = (ucLiquidScale)p; c.WeighingBucketAlarm = (bool)args.NewValue; })));

        /// <summary>
        /// Backing store for MiddleBucketAlarm. Its name "Grade" is also registered by ucHighMixer,
        /// but the owner types differ, so the two registrations do not clash.
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
        DependencyProperty.RegisterAttached("Grade", typeof(Boolean), typeof(ucLiquidScale), new UIPropertyMetadata(false));
        
        /// <summary>
        /// 2中间料斗秤 报警
        /// </summary>
        public static readonly DependencyProperty xMiddleBucketAlarm =
        DependencyProperty.Register("MiddleBucketAlarm", typeof(bool), typeof(ucLiquidScale),
        new PropertyMetadata(false, new PropertyChangedCallback((p, args) => { ucLiquidScale c = (ucLiquidScale)p; c.MiddleBucketAlarm = (bool)args.NewValue; })));

        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }

        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }

        public string RelayWeighingValue
        {
            get { return (string)GetValue(xRelayWeighingValue); }
            set { SetValue(xRelayWeighingValue, value); }
        }

        public string RecordedValue
        {
            get { return (string)GetValue(xRecordedValue); }
            set { SetValue(xRecordedValue, value); }
        }

        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The value is stored before the image swap. If the swap throws, the exception is
                // discarded, the property keeps the new value and the arrow keeps its previous
                // picture.
                SetValue(GradeProperty1, value);
                try
                {
                    BitmapImage bi3;
                    // True shows Arrow8g.png and false shows Arrow8w.png; the middle and mixer
                    // arrows below use the same pair.
                    if (value == true)
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8g.png", System.UriKind.Relative));
                        imgArrowToBucket.Source = bi3;
                    }
                    else
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8w.png", System.UriKind.Relative));
                        imgArrowToBucket.Source = bi3;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    BitmapImage bi3;
                    if (value == true)
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8g.png", System.UriKind.Relative));
                        imgArrowToMiddleBucket.Source = bi3;
                    }
                    else
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8w.png", System.UriKind.Relative));
                        imgArrowToMiddleBucket.Source = bi3;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    BitmapImage bi3;
                    if (value == true)
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8g.png", System.UriKind.Relative));
                        imgArrowToMixer.Source = bi3;
                    }
                    else
                    {
                        bi3 = new BitmapImage(new Uri("../Images/Arrow8w.png", System.UriKind.Relative));
                        imgArrowToMixer.Source = bi3;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// WeighingBucketAlarm  报警  true 
        /// </summary>
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                // True swaps in the _Error variant of the weighing tank picture, and false
                // restores the normal one; errors are discarded as in the arrow setters.
                SetValue(GradeProperty4, value);
                try
                {
                    if (value)
                    {
                        imgWeighingBucket.Source = new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", System.UriKind.Relative));
                    }
                    else
                    {
                        imgWeighingBucket.Source = new BitmapImage(new Uri("../Images/WeighingTank_L.png", System.UriKind.Relative));
                    }

                }
                catch (Exception e)
                {
                }
            }
        }
        /// <summary>
        /// MiddleBucketAlarm 报警 true 
        /// </summary>
        public bool MiddleBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                // Same pattern as WeighingBucketAlarm, applied to the relay tank picture on
                // imgMiddlebucket.
                SetValue(GradeProperty, value);

                try
                {
                    if (value)
                    {
                        imgMiddlebucket.Source = new BitmapImage(new Uri("../Images/RelayTank_L_Error.png", System.UriKind.Relative));
                    }
                    else
                    {
                        imgMiddlebucket.Source = new BitmapImage(new Uri("../Images/RelayTank_L.png", System.UriKind.Relative));
                    }

                }
                catch (Exception e)
                {
                }
            }
        }

        public ucLiquidScale()
        {
            InitializeComponent();
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog opens only when the running state is MANUAL; in any other state a click
            // does nothing.
            if (RealTimeValue.runningState == RunningState.MANUAL)
            {
                ManualWindow2 window = new ManualWindow2();
                // ShowDialog returns only after the window closes, and until then the
                // application's other windows cannot take input.
                window.ShowDialog();
            }
        }
        /// <summary>
        /// Mtd.UserLevel is read once per call, so a later change of level takes effect only on the
        /// next call.
        /// </summary>
        public void ShowRelayTankValue()
        {
            try
            {
                // Levels below 9 move the display to the v2 area. vbv1 is Collapsed and gives up
                // its layout space, while the v1 borders and text are Hidden and keep theirs. For
                // example, level 8 shows tbv2 and level 9 shows tbv1.
                if (Mtd.UserLevel < 9)
                {
                    //隐藏区域
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    tbv1.Visibility = Visibility.Hidden;

                    //使用另一区域
                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
                else
                {
                    //使用区域
                    bd1v1.Visibility = Visibility.Visible;
                    // Only the v1 elements are set in this branch; vbv1 and the v2 elements keep
                    // whatever visibility they already had.
                    bd2v1.Visibility = Visibility.Visible;
                    tbv1.Visibility = Visibility.Visible;//原位置显示已称量值
                }
            }
            catch (Exception err)
            {
                // Unlike the property setters, which discard their errors, this method shows any
                // failure to the user in a message box.
                MessageBox.Show(err.Message);
            }
        }

    }
}
