/*
 * Draws a scale panel with a weighing tank, a relay tank and three arrows, all driven through
 * dependency properties. The four string properties carry values and run no code here. Each of the
 * five boolean properties pairs a registered property with a change callback that calls a CLR
 * setter. That setter stores the value in a separate attached property and swaps the matching
 * image between two files. Loaded reads Common.Mtd.MasterScaleType to set the default tank images
 * and arrow margins, then redraws any alarm already raised, while a click in manual mode opens a
 * dialog and ShowRelayTankValue sets element visibility by user level.
 */
using AutoWeighingSystem.Business.Common;
using System;
using System.Windows;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMasterScale2.xaml 的交互逻辑
    /// </summary>
    public partial class ucMasterScale2
    {
        public ucMasterScale2()
        {
            // Builds the XAML tree and connects the named images and borders; every setter and
            // handler below uses these fields, so none of them may run before this call returns.
            InitializeComponent();
        }

        #region 属性绑定

        /// <summary>
        /// Registered with no metadata, so the default is null and a change runs no code in this
        /// class; the same holds for the other three string properties below.
        /// </summary>
        public static readonly DependencyProperty xSettingValue =
            DependencyProperty.Register(nameof(SettingValue), typeof(string), typeof(ucMasterScale2));

        public string SettingValue
        {
            get { return (string)this.GetValue(xSettingValue); }
            set { this.SetValue(xSettingValue, value); }
        }//设定值


        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register(nameof(WeighingValue), typeof(string), typeof(ucMasterScale2));

        public string WeighingValue
        {
            get { return (string)this.GetValue(xWeighingValue); }
            set { this.SetValue(xWeighingValue, value); }
        }//实时称重值



        public static readonly DependencyProperty xRelayWeighingValue =
            DependencyProperty.Register(nameof(RelayWeighingValue), typeof(string), typeof(ucMasterScale2));

        public string RelayWeighingValue
        {
            get { return (string)this.GetValue(xRelayWeighingValue); }
            set { this.SetValue(xRelayWeighingValue, value); }
        }//中继罐实时称重值




        public static readonly DependencyProperty xRecordedValue =
            DependencyProperty.Register(nameof(RecordedValue), typeof(string), typeof(ucMasterScale2));
        public string RecordedValue
        {
            get { return (string)this.GetValue(xRecordedValue); }
            set { this.SetValue(xRecordedValue, value); }
        }//落料值


        /// <summary>
        /// Backing store for ArrowToBucket: the CLR getter and setter read and write this attached
        /// property, not xArrowToBucket, so it holds the value last passed through the setter, with
        /// a default of false.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
            DependencyProperty.RegisterAttached("Grade1", typeof(bool),
                typeof(ucMasterScale2), new UIPropertyMetadata(false));

        /// <summary>
        /// A change to this property, for example from a binding, reaches the image only through
        /// this callback, which forwards the new value to the CLR setter. WPF runs the callback
        /// only when the value actually changes, so the default false at startup never calls the
        /// setter.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket =
            DependencyProperty.Register(nameof(ArrowToBucket),
                typeof(bool), typeof(ucMasterScale2), new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
                {
                    ucMasterScale2 ucScale= (ucMasterScale2)p;
                    ucScale.ArrowToBucket = (bool)args.NewValue;
                })));

        public bool ArrowToBucket
        {
            // Reads GradeProperty1, so a value written to xArrowToBucket shows up here only after
            // the callback has forwarded it.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                // The value is stored before the image is built, so the getter reflects it even if
                // loading the image below throws.
                SetValue(GradeProperty1, value);
                // Any exception while building the image is caught and ignored, leaving the
                // previous Source in place.
                try
                {
                    UriKind urikind = UriKind.Relative;
                    Uri uriImageClose = new Uri("../Images/Arrow8g.png", urikind);
                    System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                    // True selects Arrow8g.png and false selects Arrow8w.png; the Uri built above
                    // is used only on the true branch.
                    if (value)
                    {
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToBucket.Source = myBitmapImage;

                    }
                    else
                    {
                        uriImageClose = new Uri("../Images/Arrow8w.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToBucket.Source = myBitmapImage;

                    }
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// Same pattern as ArrowToBucket: GradeProperty2 stores the value, and the callback of
        /// xArrowToMiddleBucket forwards changes to the setter, which swaps imgArrowToMiddleBucket.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
            DependencyProperty.RegisterAttached("Grade2", typeof(bool),
                typeof(ucMasterScale2), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xArrowToMiddleBucket =
            DependencyProperty.Register(nameof(ArrowToMiddleBucket),
                typeof(bool), typeof(ucMasterScale2), new PropertyMetadata(false,
                    new PropertyChangedCallback((p, args) =>
                    {
                        ucMasterScale2 ucScale = (ucMasterScale2)p;
                        ucScale.ArrowToMiddleBucket = (bool)args.NewValue;
                    })));

        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(GradeProperty2); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    UriKind urikind = UriKind.Relative;
                    Uri uriImageClose = new Uri("../Images/Arrow8g.png", urikind);
                    System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                    if (value)
                    {
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToMiddleBucket.Source = myBitmapImage;

                    }
                    else
                    {
                        uriImageClose = new Uri("../Images/Arrow8w.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToMiddleBucket.Source = myBitmapImage;

                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Same pattern again: GradeProperty3 stores the value, and changes to xArrowToMixer reach
        /// the setter through its callback, which swaps imgArrowToMixer.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
            DependencyProperty.RegisterAttached("Grade3", typeof(bool),
                typeof(ucMasterScale2), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xArrowToMixer =
            DependencyProperty.Register(nameof(ArrowToMixer), typeof(bool), typeof(ucMasterScale2),
                new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
                {
                    ucMasterScale2 ucScale = (ucMasterScale2)p;
                    ucScale.ArrowToMixer = (bool)args.NewValue;
                })));

        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    UriKind urikind = UriKind.Relative;
                    Uri uriImageClose = new Uri("../Images/Arrow8g.png", urikind);
                    System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                    if (value)
                    {
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToMixer.Source = myBitmapImage;

                    }
                    else
                    {
                        uriImageClose = new Uri("../Images/Arrow8w.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgArrowToMixer.Source = myBitmapImage;

                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// GradeProperty4 stores the value of WeighingBucketAlarm, and the callback of
        /// xWeighingBucketAlarm forwards changes to its setter, which picks one of four tank
        /// images.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
                    DependencyProperty.RegisterAttached("Grade4", typeof(bool),
                        typeof(ucMasterScale2), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xWeighingBucketAlarm =
            DependencyProperty.Register(nameof(WeighingBucketAlarm),
                typeof(bool), typeof(ucMasterScale2), new PropertyMetadata(
                    false, new PropertyChangedCallback((p, args) =>
                    {
                        ucMasterScale2 ucScale = (ucMasterScale2)p;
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
                    UriKind urikind = UriKind.Relative;
                    Uri uriImageClose =null;
                    System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                    if (value)
                    {
                        // Any MasterScaleType other than "P", null included, picks the L image.
                        // For example, "P" with an alarm gives WeighingTank_P_Error.png, and "L"
                        // gives WeighingTank_L_Error.png.
                        uriImageClose = Common.Mtd.MasterScaleType=="P"? new Uri("../Images/WeighingTank_P_Error.png", urikind): new Uri("../Images/WeighingTank_L_Error.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgWeighingBucket.Source = myBitmapImage;
                    }
                    else
                    {
                        // With no alarm, the normal tank image for the same type is restored,
                        // using the same "P"-or-else test.
                        uriImageClose = Common.Mtd.MasterScaleType == "P" ? new Uri("../Images/WeighingTank_P.png", urikind) : new Uri("../Images/WeighingTank_L.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgWeighingBucket.Source = myBitmapImage;

                    }
                }
                catch (Exception)
                {

                }
            }
        }



        /// <summary>
        /// This attached property, registered as "Grade" with no number, stores the value of
        /// MiddleBucketAlarm.
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
                            DependencyProperty.RegisterAttached("Grade", typeof(bool),
                                typeof(ucMasterScale2), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xMiddleBucketAlarm =
            DependencyProperty.Register(nameof(MiddleBucketAlarm),
                typeof(bool), typeof(ucMasterScale2), new PropertyMetadata(
                    false, new PropertyChangedCallback((p, args) =>
                    {
                        ucMasterScale2 ucScale = (ucMasterScale2)p;
                        ucScale.MiddleBucketAlarm = (bool)args.NewValue;
                    })));

        public bool MiddleBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty); }
            set
            {
                SetValue(GradeProperty, value);
                try
                {
                    UriKind urikind = UriKind.Relative;
                    Uri uriImageClose = null;
                    System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                    if (value)
                    {
                        // Same selection as for the weighing tank: "P" gives the RelayTank_P
                        // images, and any other value gives the L ones.
                        uriImageClose = Common.Mtd.MasterScaleType == "P" ? new Uri("../Images/RelayTank_P_Error.png", urikind) : new Uri("../Images/RelayTank_L_Error.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgMiddlebucket.Source = myBitmapImage;
                    }
                    else
                    {
                        uriImageClose = Common.Mtd.MasterScaleType == "P" ? new Uri("../Images/RelayTank_P.png", urikind) : new Uri("../Images/RelayTank_L.png", urikind);
                        myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                        this.imgMiddlebucket.Source = myBitmapImage;

                    }
                }
                catch (Exception)
                {

                }
            }
        }

        #endregion


        /// <summary>
        /// The tank images have no Source in the XAML, so they stay empty until this runs. The
        /// images set here are the non-alarm ones, and an alarm already raised is then shown again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UriKind urikind = UriKind.Relative;
                Uri uriImageClose = null;
                System.Windows.Media.Imaging.BitmapImage myBitmapImage;
                // Here the test is for "L", so any other value, null included, takes the P branch,
                // whereas the alarm setters use the L images for any value other than "P".
                if (Common.Mtd.MasterScaleType == "L")
                {
                    uriImageClose = new Uri("../Images/WeighingTank_L.png", urikind);
                    myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                    this.imgWeighingBucket.Source = myBitmapImage;

                    uriImageClose = new Uri("../Images/RelayTank_L.png", urikind);
                    myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                    this.imgMiddlebucket.Source = myBitmapImage;

                    // In the L layout, both arrows keep a zero horizontal margin.
                    this.imgArrowToMiddleBucket.Margin= new Thickness(0,5,0,5);
                    this.imgArrowToMixer.Margin = new Thickness(0, 5, 0,5);

                }
                else
                {
                    uriImageClose = new Uri("../Images/WeighingTank_P.png", urikind);
                    myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                    this.imgWeighingBucket.Source = myBitmapImage;

                    uriImageClose = new Uri("../Images/RelayTank_P.png", urikind);
                    myBitmapImage = new System.Windows.Media.Imaging.BitmapImage(uriImageClose);
                    this.imgMiddlebucket.Source = myBitmapImage;

                    // Thickness is left, top, right, bottom, so a left of 35 paired with a right
                    // of -35 moves the arrow 35 units right without shrinking its width; the mixer
                    // arrow moves 40.
                    this.imgArrowToMiddleBucket.Margin = new Thickness(35, 5, -35, 5);
                    this.imgArrowToMixer.Margin = new Thickness(40, 5, -40, 5);

                }
                // The tank images set just above have replaced any error image. Writing true
                // through the CLR setter redraws it, because the stored value is unchanged and a
                // change callback would not fire.
                if (this.WeighingBucketAlarm) this.WeighingBucketAlarm = true;
                if (this.MiddleBucketAlarm) this.MiddleBucketAlarm = true;
            }
            catch (Exception ex)
            {
                // Unlike the property setters, which ignore failures, this handler reports a
                // failure to the user in a message box.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click opens ManualWindow2 only when the shared running state is MANUAL; in any
            // other state the click does nothing.
            if (Business.Common.SystemClass.RealTimeValue.runningState == Business.PropertyUI.RunningState.MANUAL)
            {
                ManualWindow2 win = new ManualWindow2();
                // ShowDialog is modal and blocks this handler until the window closes.
                win.ShowDialog();
            }
        }

        public void ShowRelayTankValue() 
        {
            try
            {
                // Users below LevelOfRelayTankValue see only the v2 group. For example, a
                // UserLevel of 1 with a threshold of 2 hides bd1v1, bd2v1 and tbv1, while a level
                // equal to or above the threshold shows both groups.
                if (Common.Mtd.UserLevel < Common.Mtd.LevelOfRelayTankValue)
                {
                    // vbv1 is collapsed in both branches, so it takes no layout space at any
                    // level.
                    vbv1.Visibility = Visibility.Collapsed;

                    // Hidden, unlike Collapsed, keeps the space of the v1 elements, so the layout
                    // around them does not shift when they disappear.
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    tbv1.Visibility = Visibility.Hidden;
                    bd1v2.Visibility = Visibility.Visible;
                    bd2v2.Visibility = Visibility.Visible;
                    tbv2.Visibility = Visibility.Visible;
                }
                else
                {
                    // At or above the threshold, all six border and text elements are made
                    // visible, and vbv1 stays collapsed.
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
                // Any exception while setting visibility is shown in a message box, and the
                // elements set before it keep their new state.
                MessageBox.Show(ex.Message);
            }
        
        }
    }
}
