/*
 * Shows a liquid weighing scale as a WPF user control: two string properties hold the setting and
 * weighing values, and three bool properties each swap an image between two pictures. Each bool is
 * stored twice: a registered property whose change callback calls the plain property setter, and
 * an attached "Grade" property that the setter writes and the getter reads. A left click on the
 * weighing area opens a manual window, but only while the system's running state is MANUAL.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CustomControl;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common;
using System.Windows.Threading;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucLiquidScale_SP.xaml 的交互逻辑
    /// </summary>
    public partial class ucLiquidScale_SP : UserControl
    {
        #region "Constructor"
        public ucLiquidScale_SP()
        {
            // Creates the named image elements that the setters below write to.
            InitializeComponent();
        }
        #endregion

        #region "Change Mode PartAB Related"
        /// <summary>
        /// Registered with no default value or callback, so this reads null until it is set or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty xSettingValue = DependencyProperty.Register(
          "SettingValue", typeof(string), typeof(ucLiquidScale_SP));
        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }

        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register(
          "WeighingValue", typeof(string), typeof(ucLiquidScale_SP));
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        #endregion 

        #region "Arrow To Bucket"
        /// <summary>
        /// Backing store for ArrowToBucket: the getter reads this, not xArrowToBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached(
                          "Grade1", typeof(bool), typeof(ucLiquidScale_SP), new UIPropertyMetadata(false));
        /// <summary>
        /// The callback copies the new value into the plain setter. It runs only on a real change,
        /// so with the default false the image stays as built until the first true arrives.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucLiquidScale_SP),
                            new PropertyMetadata(false, (p, args) =>
                            {
                                ucLiquidScale_SP ucScale = (ucLiquidScale_SP)p;
                                ucScale.ArrowToBucket = (bool)args.NewValue;
                            }));
        /// <summary>
        /// The setter stores the value first and then changes the image, so a failed image load
        /// still leaves the value stored.
        /// </summary>
        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    // True shows Arrow8g.png and false shows Arrow8w.png; a new BitmapImage is
                    // built on each set, and any exception from it is caught here.
                    imgArrowToBucket.Source = value ? new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region "Arrow To Principal Tank"
        /// <summary>
        /// Backing store read by the ArrowToMixer getter.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached(
                          "Grade3", typeof(bool), typeof(ucLiquidScale_SP), new UIPropertyMetadata(false));
        /// <summary>
        /// Same pattern as ArrowToBucket, but drives imgArrowToMixer.
        /// </summary>
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    imgArrowToMixer.Source = value ? new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Changes to this property pass through the callback into the ArrowToMixer setter, which
        /// mirrors the value into Grade3.
        /// </summary>
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucLiquidScale_SP),
                           new PropertyMetadata(false, (p, args) =>
                           {
                               ucLiquidScale_SP ucScale = (ucLiquidScale_SP)p;
                               ucScale.ArrowToMixer = (bool)args.NewValue;
                           }));
        #endregion

        #region "Weighing Bucket"
        /// <summary>
        /// Backing store read by the WeighingBucketAlarm getter.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached(
                          "Grade4", typeof(bool), typeof(ucLiquidScale_SP), new UIPropertyMetadata(false));
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    // True shows the error picture of the weighing tank; false restores the normal
                    // one.
                    imgWeighingBucket.Source = value ? new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Setting this from true to false calls the setter with false, which puts the normal tank
        /// picture back.
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucLiquidScale_SP),
                          new PropertyMetadata(false, (p, args) =>
                          {
                              ucLiquidScale_SP ucScale = (ucLiquidScale_SP)p;
                              ucScale.WeighingBucketAlarm = (bool)args.NewValue;
                          }));

        #endregion

        /// <summary>
        /// ShowDialog blocks this handler until the manual window closes; in any state other than
        /// MANUAL the click does nothing.
        /// </summary>
        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SystemClass.RealTimeValue.runningState == Business.PropertyUI.RunningState.MANUAL)
            {
                ManualWindow2 manualWindow = new ManualWindow2();
                manualWindow.ShowDialog();
            }
        }
    }
}
