/*
 * A WPF user control for the liquid weighing area of a process flow diagram. It shows bound string
 * values and switches arrow and tank images from boolean flags. Each flag has two registered
 * properties: a named one that bindings target, whose change callback calls the matching CLR
 * setter, and an attached "Grade" property that the setter writes and the getter reads. Clicks
 * open a manual window or raise ScaleClick, depending on Mtd.CommType. ShowRelayTankValue and the
 * Loaded handler both set the visibility of vbv1, bd1v1 and bd2v1, so whichever runs last decides
 * what is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AutoWeighingSystem.Business.Common;
using Common;
using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// 按钮流程图中的液体称重流程区域
    /// </summary>
    public partial class ucLiquidScale2 : UserControl
    {
        #region Fields
        /// <summary>
        /// These four string properties have no change callback, so they only store text for
        /// bindings in the control's XAML; the control never reads them itself.
        /// </summary>
        public static readonly DependencyProperty xSettingValue =
            DependencyProperty.Register("SettingValue", typeof(string), typeof(ucLiquidScale2));

        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucLiquidScale2));

        public static readonly DependencyProperty xRelayWeighingValue =
            DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucLiquidScale2));

        public static readonly DependencyProperty xRecordedValue =
         DependencyProperty.Register("RecordedValue", typeof(string), typeof(ucLiquidScale2));

        /// <summary>
        /// Backing store for the ArrowToBucket CLR property. Only that property's setter writes it,
        /// and its getter reads it, so it stays apart from the value held in xArrowToBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
           DependencyProperty.RegisterAttached(name: "Grade1", propertyType: typeof(bool), ownerType: typeof(AutoWeighingSystem.UserControls.ucLiquidScale2), defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        //箭头1 流入称重斗
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register(name: "ArrowToBucket",
            propertyType: typeof(bool), ownerType: typeof(ucLiquidScale2),
            typeMetadata: new PropertyMetadata(defaultValue: false,
                propertyChangedCallback: (p, args) =>
                {
                    // The callback runs only when the value actually changes. The default false
                    // therefore never calls the setter, and the starting image comes from the XAML
                    // until the first change to true.
                    ucLiquidScale2 ucScale = (ucLiquidScale2)p;
                    // This routes a bound value into the CLR setter, which stores it in
                    // GradeProperty1 and swaps the image. Assigning ArrowToBucket directly does
                    // not go back through xArrowToBucket.
                    ucScale.ArrowToBucket = (bool)(args.NewValue);
                }));

        /// <summary>
        /// Backing store read and written only by ArrowToMiddleBucket, kept apart from
        /// xArrowToMiddleBucket in the same way.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
           DependencyProperty.RegisterAttached(name: "Grade2", propertyType: typeof(bool), ownerType: typeof(AutoWeighingSystem.UserControls.ucLiquidScale2), defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        //箭头2 流入中间斗
        public static readonly DependencyProperty xArrowToMiddleBucket = DependencyProperty.Register(name: "ArrowToMiddleBucket",
           propertyType: typeof(bool), ownerType: typeof(ucLiquidScale2),
           typeMetadata: new PropertyMetadata(defaultValue: false,
               propertyChangedCallback: (p, args) =>
               {
                   ucLiquidScale2 ucScale = (ucLiquidScale2)p;
                   ucScale.ArrowToMiddleBucket = (bool)(args.NewValue);
               }));

        /// <summary>
        /// Backing store read and written only by ArrowToMixer.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
           DependencyProperty.RegisterAttached(name: "Grade3", propertyType: typeof(bool), ownerType: typeof(AutoWeighingSystem.UserControls.ucLiquidScale2), defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        //箭头3 流入搅拌区
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register(name: "ArrowToMixer",
           propertyType: typeof(bool), ownerType: typeof(ucLiquidScale2),
           typeMetadata: new PropertyMetadata(defaultValue: false,
               propertyChangedCallback: (p, args) =>
               {
                   ucLiquidScale2 ucScale = (ucLiquidScale2)p;
                   ucScale.ArrowToMixer = (bool)(args.NewValue);
               }));

        /// <summary>
        /// Backing store read and written only by WeighingBucketAlarm.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
           DependencyProperty.RegisterAttached(name: "Grade4", propertyType: typeof(bool), ownerType: typeof(AutoWeighingSystem.UserControls.ucLiquidScale2), defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        //称量斗报警
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register(name: "WeighingBucketAlarm",
        propertyType: typeof(bool), ownerType: typeof(ucLiquidScale2),
        typeMetadata: new PropertyMetadata(defaultValue: false,
            propertyChangedCallback: (p, args) =>
            {
                ucLiquidScale2 ucScale = (ucLiquidScale2)p;
                ucScale.WeighingBucketAlarm = (bool)(args.NewValue);
            }));

        /// <summary>
        /// Backing store read and written only by MiddleBucketAlarm, under the attached name
        /// "Grade".
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
           DependencyProperty.RegisterAttached(name: "Grade", propertyType: typeof(bool), ownerType: typeof(AutoWeighingSystem.UserControls.ucLiquidScale2), defaultMetadata: new UIPropertyMetadata(defaultValue: false));

        // 中间斗报警
        public static readonly DependencyProperty xMiddleBucketAlarm = DependencyProperty.Register(name: "MiddleBucketAlarm",
        propertyType: typeof(bool), ownerType: typeof(ucLiquidScale2),
        typeMetadata: new PropertyMetadata(defaultValue: false,
            propertyChangedCallback: (p, args) =>
            {
                ucLiquidScale2 ucScale = (ucLiquidScale2)p;
                ucScale.MiddleBucketAlarm = (bool)(args.NewValue);
            }));

        #endregion

        public ucLiquidScale2()
        {
            InitializeComponent();
        }
        #region 自定义事件
        /// <summary>
        /// The handler receives a scale number as a string. This control only ever passes "3".
        /// </summary>
        public delegate void ScaleClickArgs(string strScaleNo);
        public event ScaleClickArgs ScaleClick;
        #endregion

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
        /// The getter reads GradeProperty1, not xArrowToBucket. After a direct assignment the two
        /// can hold different values, and a binding to "ArrowToBucket" sees only xArrowToBucket.
        /// </summary>
        public bool ArrowToBucket
        {
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The flag is stored before the image is loaded, so it keeps the new value even if
                // the image step below throws.
                SetValue(GradeProperty1, value);

                // Any exception thrown while building or assigning the image is ignored, and the
                // previous image stays on screen.
                try
                {
                    if (value)
                    {
                        // true selects Arrow8g.png and false selects Arrow8w.png. The relative URI
                        // resolves against the control's base URI.
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToBucket.Source = imageOnlyRead;
                    }
                    else
                    {
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToBucket.Source = imageOnlyRead;
                    }

                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same pattern as ArrowToBucket, with GradeProperty2 as the store and
        /// imgArrowToMiddleBucket as the image.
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
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = imageOnlyRead;
                    }
                    else
                    {
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = imageOnlyRead;
                    }

                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Same pattern again, with GradeProperty3 as the store and imgArrowToMixer as the image.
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
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8g.png", UriKind.Relative));
                        imgArrowToMixer.Source = imageOnlyRead;
                    }
                    else
                    {
                        BitmapImage imageOnlyRead =
                            new BitmapImage(new Uri("../Images/Arrow8w.png", UriKind.Relative));
                        imgArrowToMixer.Source = imageOnlyRead;
                    }
                }
                catch (Exception) { }
            }
        }


        /// <summary>
        /// true shows WeighingTank_L_Error.png on imgWeighingBucket and false restores
        /// WeighingTank_L.png. The value is stored in GradeProperty4 before the image is swapped.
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
                        BitmapImage imageOnlyRead = new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));

                        imgWeighingBucket.Source = imageOnlyRead;
                    }
                    else
                    {
                        BitmapImage imageOnlyRead = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));

                        imgWeighingBucket.Source = imageOnlyRead;
                    }

                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// true shows RelayTank_L_Error.png on imgMiddlebucket and false restores RelayTank_L.png.
        /// The value is stored in GradeProperty before the image is swapped.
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
                        BitmapImage imageOnlyRead = new BitmapImage(new Uri("../Images/RelayTank_L_Error.png", UriKind.Relative));

                        imgMiddlebucket.Source = imageOnlyRead;
                    }
                    else
                    {
                        BitmapImage imageOnlyRead = new BitmapImage(new Uri("../Images/RelayTank_L.png", UriKind.Relative));

                        imgMiddlebucket.Source = imageOnlyRead;
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Mtd.CommType is compared as a string. "0" may open the manual window, "1" raises
        /// ScaleClick, and any other value makes a click do nothing.
        /// </summary>
        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Mtd.CommType == "0")
            {
                // The manual window opens only while the running state is MANUAL. In any other
                // state the click is ignored.
                if (SystemClass.RealTimeValue.runningState != RunningState.MANUAL)
                    return;

                ManualWindow2 wd = new ManualWindow2();
                // ShowDialog is modal, so this handler does not return until the window is closed.
                wd.ShowDialog();
            }
            else if (Mtd.CommType == "1")
            {
                // The null-conditional call skips the raise when no handler is subscribed.
                ScaleClick?.Invoke("3");
            }
        }

        /// <summary>
        /// Sets visibility by comparing Mtd.UserLevel with Mtd.LevelOfRelayTankValue. For example,
        /// level 1 against a threshold of 2 takes the first branch. The v2 group is made visible in
        /// both branches, so only the v1 group depends on the level.
        /// </summary>
        public void ShowRelayTankValue()
        {
            try
            {
                if (Mtd.UserLevel < Mtd.LevelOfRelayTankValue)
                {
                    // Collapsed removes vbv1 from layout, while Hidden keeps space for the other
                    // three elements.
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
                    // At or above the threshold, every element in both groups is made visible.
                    // This can undo the hiding done in UserControl_Loaded if this method is called
                    // after it.
                    vbv1.Visibility = Visibility.Visible;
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
                // An exception here is shown to the user in a message box rather than passed to
                // the caller.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs when the control is loaded, which is separate from the constructor call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only MachineType 0 changes anything: it hides vbv1, bd1v1, bd2v1 and vbv2, and
                // other types keep the XAML defaults. Unlike ShowRelayTankValue, this leaves tbv1
                // alone, and vbv2 becomes Hidden rather than Collapsed.
                if (Mtd.MachineType == 0)
                {
                    vbv1.Visibility = Visibility.Hidden;
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    vbv2.Visibility = Visibility.Hidden;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

}
