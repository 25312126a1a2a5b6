/*
 * Shows a master weighing scale as a WPF control. Two string dependency properties carry the
 * setting and weighed values, and three bool properties swap the bucket-arrow, mixer-arrow and
 * weighing-tank images. Each bool is registered twice: the bindable dependency property's change
 * callback calls the CLR setter, which stores the value in a separate attached property that the
 * getter reads and then loads the matching image. On load the tank image and mixer-arrow offset
 * are chosen from Common.Mtd.MasterScaleType, and a left click on the weighing area opens
 * ManualWindow2 only in manual running state.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMasterScale_SP2.xaml 的交互逻辑
    /// </summary>
    public partial class ucMasterScale_SP2 : UserControl
    {
        /// <summary>
        /// These have no metadata or change callback, so setting them only stores the value;
        /// nothing in this code-behind reads them.
        /// </summary>
        public static readonly DependencyProperty xSettingValue = DependencyProperty.Register("SettingValue", typeof(String), typeof(ucMasterScale_SP2));
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(String), typeof(ucMasterScale_SP2));

        public ucMasterScale_SP2()
        {
            InitializeComponent();
        }

        public string SettingValue
        {
            get
            {
                return (string)GetValue(xSettingValue);
            }
            set
            {
                SetValue(xSettingValue, value);
            }
        }

        public string WeighingValue
        {
            get
            {
                return (string)GetValue(xWeighingValue);
            }
            set
            {
                SetValue(xWeighingValue, value);
            }
        }
        /// <summary>
        /// Backing store read by the ArrowToBucket getter; the bound value lives in xArrowToBucket,
        /// whose callback forwards each change here through the setter.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucMasterScale_SP2), new UIPropertyMetadata(false));
        /// <summary>
        /// The callback runs only when the value changes, so with the default of false a first
        /// assignment of false loads no image.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucMasterScale_SP2), new PropertyMetadata(false, (p, args) =>
        {
            ucMasterScale_SP2 obj = (ucMasterScale_SP2)p;
            obj.ArrowToBucket = (bool)args.NewValue;
        }));
        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    // Arrow8g.png for true and Arrow8w.png for false; any exception while building
                    // the image is swallowed, leaving the previous source shown.
                    imgArrowToBucket.Source = value ? new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/Arrow8g.png", UriKind.Relative)) : new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/Arrow8w.png", UriKind.Relative));
                }
                catch (Exception)
                {

                }
            }
        }
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucMasterScale_SP2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucMasterScale_SP2), new PropertyMetadata(false, (p, args) =>
        {
            ucMasterScale_SP2 obj = (ucMasterScale_SP2)p;
            obj.ArrowToMixer = (bool)args.NewValue;
        }));
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                // Same pattern as ArrowToBucket, using the Grade2 store and the mixer arrow image.
                SetValue(GradeProperty2, value);
                try
                {
                    imgArrowToMixer.Source = value ? new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/Arrow8g.png", UriKind.Relative)) : new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/Arrow8w.png", UriKind.Relative));
                }
                catch (Exception)
                {

                }
            }
        }
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucMasterScale_SP2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucMasterScale_SP2), new PropertyMetadata(false, (p, args) =>
        {
            ucMasterScale_SP2 obj = (ucMasterScale_SP2)p;
            obj.WeighingBucketAlarm = (bool)args.NewValue;
        }));
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                // The value is stored before the image is swapped, so the getter reflects it even
                // if the image load fails.
                SetValue(GradeProperty4, value);
                try
                {
                    System.Windows.Media.Imaging.BitmapImage bi;
                    // True selects an error tank image and false the normal one; a scale type of
                    // "P" uses the P images and any other type the L images.
                    if (value)
                    {
                        bi = Common.Mtd.MasterScaleType == "P" ? new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_P_Error.png", UriKind.Relative)) : new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = bi;
                    }
                    else
                    {
                        bi = Common.Mtd.MasterScaleType == "P" ? new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative)) : new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                        imgWeighingBucket.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Sets the starting tank image and arrow position once the control is loaded, replacing
        /// whatever the alarm setter may have set earlier.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Media.Imaging.BitmapImage bi;
                if (Common.Mtd.MasterScaleType == "L")
                {
                    bi = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = bi;
                    // An L scale keeps the mixer arrow at its XAML position.
                    imgArrowToMixer.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    bi = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = bi;
                    // Any other type shifts the mixer arrow 45 pixels right, with the negative
                    // right margin keeping its width unchanged.
                    imgArrowToMixer.Margin = new Thickness(45, 0, -45, 0);
                }
                // The lines above always install the normal tank image, so an alarm raised before
                // loading is reapplied by calling the setter directly; the dependency callback
                // would not fire because the value is unchanged.
                if (WeighingBucketAlarm)
                    WeighingBucketAlarm = true;
            }
            catch (Exception ex)
            {
                // Unlike the property setters, a failure here is reported to the user in a message
                // box.
                MessageBox.Show(ex.Message);
            }
        }

        
        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored unless the system is in manual running state.
            if (SystemClass.RealTimeValue.runningState != RunningState.MANUAL)
                return;
            ManualWindow2 manualWindow2 = new ManualWindow2();
            // ShowDialog blocks this handler until the manual window closes.
            manualWindow2.ShowDialog();
        }
    }
}
