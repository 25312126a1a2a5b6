/*
 * Code-behind for a WPF user control that switches pictures on two tank images and three arrow
 * images, and exposes their state as dependency properties. Each bool property pairs a registered
 * property with an attached Grade property: the registered property's change callback forwards the
 * new value to the CLR setter, which writes the attached value, read back by the getter, and then
 * swaps the matching image. Tank pictures depend on Mtd.AssistantScaleType, which the Loaded
 * handler also uses to pick arrow margins before it re-applies any active alarm. Two public
 * methods show or collapse a set of border and text elements, with Mtd.UserLevel deciding which
 * ones appear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common;
using Common;
namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucAssistantScale2.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale2 : UserControl
    {
        /// <summary>
        /// These four string properties have no metadata, so they default to null and have no
        /// change callback; nothing in this class reacts when their values change.
        /// </summary>
        public static readonly DependencyProperty xSettingValue = DependencyProperty.Register("SettingValue",typeof(string), typeof(ucAssistantScale2));
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucAssistantScale2));
        public static readonly DependencyProperty xRelayWeighingValue = DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucAssistantScale2));
        public static readonly DependencyProperty xRecordedValue = DependencyProperty.Register("RecordedValue", typeof(string), typeof(ucAssistantScale2));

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


        /// <summary>
        /// Storage that the ArrowToBucket CLR accessor reads and writes, registered as attached
        /// with default false. The registered property below is the one a binding would target, and
        /// its callback copies each change here through the setter.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
        DependencyProperty.RegisterAttached("Grade1", typeof(bool),
        typeof(ucAssistantScale2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToBucket =
        DependencyProperty.Register("ArrowToBucket", typeof(bool),
        typeof(ucAssistantScale2), new PropertyMetadata(false, (p, args) => {
            ucAssistantScale2 u = (ucAssistantScale2)p;
            u.ArrowToBucket = (bool)args.NewValue;
        }));
        /// <summary>
        /// Setting this CLR property directly writes only Grade1, not xArrowToBucket, but the image
        /// swap happens either way: true loads Arrow8g.png and false loads Arrow8w.png.
        /// </summary>
        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception while building or assigning the image is caught with no action, so
                // the previous picture stays.
                try
                {
                    if (value )
                    {
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToBucket.Source = bi;
                    }
                    else
                    {
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToBucket.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// Storage for ArrowToMiddleBucket, paired with the registered property below in the same
        /// way as Grade1 is paired with ArrowToBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
        DependencyProperty.RegisterAttached("Grade2", typeof(bool),
        typeof(ucAssistantScale2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMiddleBucket =
        DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool),
        typeof(ucAssistantScale2), new PropertyMetadata(false, (p, args) => {
            ucAssistantScale2 u = (ucAssistantScale2)p;
            u.ArrowToMiddleBucket = (bool)args.NewValue;
        }));
        /// <summary>
        /// Same swap as ArrowToBucket, applied to imgArrowToMiddleBucket.
        /// </summary>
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
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = bi;
                    }
                    else
                    {
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// Storage for ArrowToMixer, paired in the same way as Grade1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
        DependencyProperty.RegisterAttached("Grade3", typeof(bool),
        typeof(ucAssistantScale2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMixer =
        DependencyProperty.Register("ArrowToMixer", typeof(bool),
        typeof(ucAssistantScale2), new PropertyMetadata(false, (p, args) => {
            ucAssistantScale2 u = (ucAssistantScale2)p;
            u.ArrowToMixer = (bool)args.NewValue;
        }));
        /// <summary>
        /// Same swap as ArrowToBucket, applied to imgArrowToMixer.
        /// </summary>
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
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMixer.Source = bi;
                    }
                    else
                    {
                        BitmapImage bi = new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMixer.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Storage for WeighingBucketAlarm, paired in the same way as Grade1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
        DependencyProperty.RegisterAttached("Grade4", typeof(bool),
        typeof(ucAssistantScale2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xWeighingBucketAlarm =
        DependencyProperty.Register("WeighingBucketAlarm", typeof(bool),
        typeof(ucAssistantScale2), new PropertyMetadata(false, (p, args) => {
            ucAssistantScale2 u = (ucAssistantScale2)p;
            u.WeighingBucketAlarm = (bool)args.NewValue;
        }));
        /// <summary>
        /// A scale type of "P" selects the _P pictures, and any other value, including null, falls
        /// to the _L pictures. True picks the _Error variant: for example, type "P" with the alarm
        /// set loads WeighingTank_P_Error.png.
        /// </summary>
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    if (value)
                    {
                        var bi = Mtd.AssistantScaleType == "P" ? new BitmapImage(new Uri("../Images/WeighingTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        imgWeighingBucket.Source = bi;
                    }
                    else
                    {
                        var bi = Mtd.AssistantScaleType == "P" ? new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                        imgWeighingBucket.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// The unnumbered Grade property is the storage for MiddleBucketAlarm and follows the same
        /// pairing as Grade1 to Grade4.
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
        DependencyProperty.RegisterAttached("Grade", typeof(bool),
        typeof(ucAssistantScale2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xMiddleBucketAlarm =
        DependencyProperty.Register("MiddleBucketAlarm", typeof(bool),
        typeof(ucAssistantScale2), new PropertyMetadata(false, (p, args) => {
            ucAssistantScale2 u = (ucAssistantScale2)p;
            u.MiddleBucketAlarm = (bool)args.NewValue;
        }));
        /// <summary>
        /// Same selection as WeighingBucketAlarm, but it uses the RelayTank pictures and assigns
        /// them to imgMiddlebucket.
        /// </summary>
        public bool MiddleBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                SetValue(GradeProperty, value);
                try
                {
                    if (value)
                    {
                        var bi = Mtd.AssistantScaleType == "P" ? new BitmapImage(new Uri("../Images/RelayTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/RelayTank_L_Error.png", UriKind.Relative));
                        imgMiddlebucket.Source = bi;
                    }
                    else
                    {
                        var bi = Mtd.AssistantScaleType == "P" ? new BitmapImage(new Uri("../Images/RelayTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri("../Images/RelayTank_L.png", UriKind.Relative));
                        imgMiddlebucket.Source = bi;
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// InitializeComponent creates the named image and text elements that the setters and
        /// methods below assign to.
        /// </summary>
        public ucAssistantScale2()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {              
                // Loaded can run again each time the control re-enters the visual tree. Each run
                // resets both tank images to the non-alarm pictures, then re-applies any alarm
                // value that is still true.
                if (Mtd.AssistantScaleType == "L")
                {
                    BitmapImage bi = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = bi;

                    bi = new BitmapImage(new Uri("../Images/RelayTank_L.png", UriKind.Relative));
                    imgMiddlebucket.Source = bi;

                    // With type "L", the two lower arrows get no horizontal margin.
                    imgArrowToMiddleBucket.Margin = new Thickness(0, 5, 0, 5);
                    imgArrowToMixer.Margin = new Thickness(0, 5, 0, 5);
                }
                else
                {
                    BitmapImage bi = new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = bi;

                    bi = new BitmapImage(new Uri("../Images/RelayTank_P.png", UriKind.Relative));
                    imgMiddlebucket.Source = bi;

                    // A left margin of 35 with a right margin of -35 moves each arrow 35 units to
                    // the right without narrowing its layout slot. This branch runs for every type
                    // other than "L".
                    imgArrowToMiddleBucket.Margin = new Thickness(35, 5, -35, 5);
                    imgArrowToMixer.Margin = new Thickness(35, 5, -35, 5);
                }

                // Assigning true to a property that is already true re-runs the CLR setter, which
                // replaces the plain picture just loaded with the error picture. The registered
                // property's callback does not fire here because no value changes.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
                if (MiddleBucketAlarm) MiddleBucketAlarm = true;

            }
            catch (Exception ex)
            {
                // The error is shown to the user instead of leaving the Loaded event handler.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks made outside the MANUAL running state do nothing. ShowDialog is modal, so
            // this handler returns only after the window closes.
            if (RealTimeValue.runningState != RunningState.MANUAL) return;
            ManualWindow2 w = new ManualWindow2();
            w.ShowDialog();
        }

        public void ShowRelayTankValue()
        {
            try
            {
                // Users below Mtd.LevelOfRelayTankValue see only bd1v2, bd2v2 and tbv2; at or
                // above that level, the v1 borders and text are shown as well. For example,
                // UserLevel 1 against a threshold of 2 takes the first branch. vbv1 stays
                // collapsed in both branches.
                if (Mtd.UserLevel < Mtd.LevelOfRelayTankValue)
                {
                    vbv1.Visibility = Visibility.Collapsed;
                    bd1v1.Visibility = Visibility.Collapsed;
                    bd2v1.Visibility = Visibility.Collapsed;
                    tbv1.Visibility = Visibility.Collapsed;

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
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Collapses all seven elements that ShowRelayTankValue touches, so calling it after either
        /// branch of that method leaves every one of them collapsed.
        /// </summary>
        public void HideRelayTankValue()
        {
            try
            {
                vbv1.Visibility = Visibility.Collapsed;

                bd1v1.Visibility = Visibility.Collapsed;
                bd2v1.Visibility = Visibility.Collapsed;
                tbv1.Visibility = Visibility.Collapsed;

                bd1v2.Visibility = Visibility.Collapsed;
                bd2v2.Visibility = Visibility.Collapsed;
                tbv2.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
