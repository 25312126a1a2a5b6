/*
 * Draws the master scale panel: a weighing-value text property, two arrow images and a
 * weighing-bucket image whose pictures follow bool dependency properties. A Loaded handler fits
 * the bucket image and the mixer arrow to the scale type, and a click handler opens the manual
 * window. Each bool state is registered twice: a public property (ArrowToBucket, ArrowToMixer,
 * WeighingBucketAlarm) whose change callback forwards the new value into the CLR setter, and an
 * attached GradeN property where that setter stores it and the getter reads it. Because the setter
 * does the image swap, binding updates and direct assignments in code both change the picture the
 * same way.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMasterScale_SP.xaml 的交互逻辑
    /// </summary>
    public partial class ucMasterScale_SP : UserControl
    {
        public ucMasterScale_SP()
        {
            InitializeComponent();
        }

        #region 物料称重区显示值
        /// <summary>
        /// Plain string dependency property with no change callback; the control only stores the
        /// value.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue =
                DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucMasterScale_SP));
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        #endregion

        #region 0.中间箭头(至称量斗)
        /// <summary>
        /// Backing store read by the ArrowToBucket getter; the current value lives here, not in
        /// xArrowToBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucMasterScale_SP),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty xArrowToBucket =
                DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucMasterScale_SP), new PropertyMetadata(false,
                    new PropertyChangedCallback((DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                    {
                        // When a binding or SetValue changes ArrowToBucket, this callback calls
                        // the CLR setter so the image follows; it fires only on a real change, so
                        // writing the same value through the dependency property does not refresh
                        // the image.
                        ucMasterScale_SP ucScale = (ucMasterScale_SP)p;
                        ucScale.ArrowToBucket = (bool)args.NewValue;
                    })));
        public bool ArrowToBucket
        {
            // Reads Grade1, so code sees the last value written by the setter, whether it came
            // from the callback or from a direct assignment.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception while creating or assigning the image is swallowed and the
                // previous Source stays; Grade1 has already been updated by then.
                try
                {
                    BitmapImage image;
                    if (value)
                    {
                        // True shows Arrow3g, false shows Arrow3w.
                        image = new BitmapImage(new Uri($"../Images/Arrow3g.png", UriKind.Relative));
                        imgArrowToBucket.Source = image;
                    }
                    else
                    {
                        image = new BitmapImage(new Uri($"../Images/Arrow3w.png", UriKind.Relative));
                        imgArrowToBucket.Source = image;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region 1.称量斗至搅拌机箭头
        /// <summary>
        /// Same two-property pattern as the bucket arrow: Grade2 holds the value and the
        /// ArrowToMixer callback drives the setter.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
            DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucMasterScale_SP),
            new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMixer =
                DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucMasterScale_SP), new PropertyMetadata(false,
                    new PropertyChangedCallback((DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                    {
                        ucMasterScale_SP ucScale = (ucMasterScale_SP)p;
                        ucScale.ArrowToMixer = (bool)args.NewValue;
                    })));
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    BitmapImage image;
                    if (value)
                    {
                        // True shows Arrow1g, false shows Arrow1w.
                        image = new BitmapImage(new Uri($"../Images/Arrow1g.png", UriKind.Relative));
                        imgArrowToMixer.Source = image;
                    }
                    else
                    {
                        image = new BitmapImage(new Uri($"../Images/Arrow1w.png", UriKind.Relative));
                        imgArrowToMixer.Source = image;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region 4.称量斗
        /// <summary>
        /// Same pattern again for the bucket alarm: Grade4 holds the value and the setter picks the
        /// tank picture.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
            DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucMasterScale_SP),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty xWeighingBucketAlarm =
                DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucMasterScale_SP), new PropertyMetadata(false,
                    new PropertyChangedCallback((DependencyObject p, DependencyPropertyChangedEventArgs args) =>
                    {
                        ucMasterScale_SP ucScale = (ucMasterScale_SP)p;
                        ucScale.WeighingBucketAlarm = (bool)args.NewValue;
                    })));
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    BitmapImage image;
                    if (value)
                    {
                        // The picture depends on the scale type: "P" picks the P tank and any
                        // other value picks the L tank, e.g. type "L" with the alarm on shows
                        // WeighingTank_L_Error.png.
                        image = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri($"../Images/WeighingTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri($"../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = image;
                    }
                    else
                    {
                        image = Common.Mtd.MasterScaleType == "P" ? new BitmapImage(new Uri($"../Images/WeighingTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri($"../Images/WeighingTank_L.png", UriKind.Relative));
                        imgWeighingBucket.Source = image;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        /// <summary>
        /// Type "L" picks the L tank and moves the mixer arrow 35 left (margins -35 and 35); any
        /// other type picks the P tank and moves it 20 right.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage image;
                if (Common.Mtd.MasterScaleType == "L")
                {
                    image = new BitmapImage(new Uri($"../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = image;
                    imgArrowToMixer.Margin = new Thickness(-35, 0, 35, 0);
                }
                else
                {
                    image = new BitmapImage(new Uri($"../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = image;
                    imgArrowToMixer.Margin = new Thickness(20, 0, -20, 0);
                }
                // The tank picture just set is the normal one, so if the alarm is already on,
                // assigning true again reruns the setter and restores the error picture; a direct
                // assignment runs the setter even though the value does not change.
                if (WeighingBucketAlarm)
                {
                    WeighingBucketAlarm = true;
                }
            }
            catch (Exception ex)
            {
                // Unlike the property setters, failures here are shown to the user rather than
                // ignored.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the weighing area do nothing unless the system's running state is MANUAL.
            if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.runningState != RunningState.MANUAL) return;
            ManualWindow2 manualInterface = new ManualWindow2();
            // ShowDialog blocks this handler until the manual window is closed.
            manualInterface.ShowDialog();
        }
    }
}
