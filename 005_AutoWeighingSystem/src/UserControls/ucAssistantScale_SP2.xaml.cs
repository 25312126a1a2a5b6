/*
 * Shows an assistant weighing scale as a tank image, two arrow images and two text values, and
 * swaps the images when its boolean dependency properties change. Each boolean is registered
 * twice: the registered property's change callback passes the new value to the CLR setter, which
 * stores it in a separate attached property and loads the matching image. The tank picture depends
 * on Common.Mtd.AssistantScaleType, which is read once on load and again on every alarm change.
 * Releasing the left mouse button over the weighing area opens a manual window, but only in manual
 * mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucAssistantScale_SP2.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale_SP2 : UserControl
    {
        public ucAssistantScale_SP2()
        {
            InitializeComponent();
        }

        #region Dependency Properties
        /// <summary>
        /// SettingValue and WeighingValue are plain string properties with no default and no
        /// callback, so setting them only stores the value.
        /// </summary>
        public static readonly DependencyProperty xSettingValue =
            DependencyProperty.Register("SettingValue", typeof(string), typeof(UserControls.ucAssistantScale_SP2));

        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }

        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(UserControls.ucAssistantScale_SP2));

        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }
        /// <summary>
        /// Backing store that the ArrowToBucket getter and setter actually read and write,
        /// registered as attached property Grade1 with default false and kept apart from
        /// xArrowToBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new UIPropertyMetadata(false));
        /// <summary>
        /// Bindings or styles that set ArrowToBucket change this property, and the callback then
        /// runs the CLR setter so the image follows. The callback fires only on a real change, so
        /// setting false while the value is already false runs nothing.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket =
            DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new PropertyMetadata(false, new PropertyChangedCallback((d, e) =>
            {
                var wBScale = (UserControls.ucAssistantScale_SP2)d;
                wBScale.ArrowToBucket = (bool)e.NewValue;
            })));

        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                SetValue(GradeProperty1, value);
                try
                {
                    // True shows Arrow8g.png and false shows Arrow8w.png; any exception raised
                    // while building the image is caught and dropped.
                    if (value)
                    { imgArrowToBucket.Source = new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative)); }
                    else
                    { imgArrowToBucket.Source = new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative)); }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same pattern as Grade1: Grade3 holds the ArrowToMixer value that the xArrowToMixer
        /// callback forwards.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMixer =
            DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new PropertyMetadata(false, new PropertyChangedCallback((d, e) =>
            {
                var wBScale = (UserControls.ucAssistantScale_SP2)d;
                wBScale.ArrowToMixer = (bool)e.NewValue;
            })));

        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    if (value)
                    { imgArrowToMixer.Source = new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative)); }
                    else
                    { imgArrowToMixer.Source = new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative)); }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Grade4 holds the WeighingBucketAlarm value in the same way.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xWeighingBucketAlarm =
            DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(UserControls.ucAssistantScale_SP2), new PropertyMetadata(false, new PropertyChangedCallback((d, e) =>
            {
                var wBScale = (UserControls.ucAssistantScale_SP2)d;
                wBScale.WeighingBucketAlarm = (bool)e.NewValue;
            })));

        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    // This chooses between four images: scale type "P" takes the WeighingTank_P
                    // pair and any other type takes the _L pair, and a true alarm takes the _Error
                    // variant of either.
                    if (value)
                    {
                        if (Common.Mtd.AssistantScaleType == "P")
                        {
                            var img = new BitmapImage(new Uri("../Images/WeighingTank_P_Error.png", UriKind.Relative));
                            imgWeighingBucket.Source = img;
                        }
                        else
                        {
                            var img = new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));
                            imgWeighingBucket.Source = img;
                        }
                    }
                    else
                    {
                        if (Common.Mtd.AssistantScaleType == "P")
                        {
                            var img = new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                            imgWeighingBucket.Source = img;
                        }
                        else
                        {
                            var img = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                            imgWeighingBucket.Source = img;
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Here only "L" selects the L tank, and every other type falls through to the P
                // branch.
                if (Common.Mtd.AssistantScaleType == "L")
                {
                    var img = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = img;
                    imgArrowToMixer.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    var img = new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = img;
                    // For non-L scales the mixer arrow moves 45 units right. A left margin of 45
                    // paired with a right margin of -45 shifts it without changing the space it
                    // takes.
                    imgArrowToMixer.Margin = new Thickness(45, 0, 45 * -1, 0);
                }
                // The tank image was just reset to the normal picture, so an alarm already set
                // before load is reassigned to run the setter again and restore the error image.
                // Calling the CLR setter directly runs even though the value does not change. A
                // false alarm needs nothing, because the normal image is already shown.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
            }
            catch (Exception ex)
            {
                // Any error during load is shown in a message box and not rethrown.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //手动下料
            if (SystemClass.RealTimeValue.runningState != RunningState.MANUAL) return;

            var manualWindow = new ManualWindow2();
            // ShowDialog blocks this handler until the manual window closes.
            manualWindow.ShowDialog();
        }
    }
}
