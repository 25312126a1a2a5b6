/*
 * Draws one master scale as a WPF control. It shows two weight readings as text, a weighing tank
 * and a relay tank image that change to an error picture on alarm, and three arrow images that
 * each switch between two pictures. Each of the five flags has a registered property that bindings
 * write; its change callback calls the matching CLR setter, which stores the value under a
 * separate Grade property and swaps the image. The tank pictures come in two sets chosen by
 * Common.Mtd.MasterScaleType. On load the tank images and one arrow offset are set for that type,
 * and a click on the weighing area opens a manual window only in manual mode.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMasterScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucMasterScale : UserControl
    {
        public ucMasterScale()
        {
            InitializeComponent();
        }
      
        /// <summary>
        /// Holds the weight as text with no change callback, so setting it runs no code in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue = DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucMasterScale));
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }

        /// <summary>
        /// Same as WeighingValue, for the relay reading.
        /// </summary>
        public static readonly DependencyProperty xRelayWeighingValue = DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucMasterScale));
        public string RelayWeighingValue
        {
            get { return (string)GetValue(xRelayWeighingValue); }
            set { SetValue(xRelayWeighingValue, value); }
        }


        /// <summary>
        /// Backing store for ArrowToBucket. The CLR getter and setter use this property, not
        /// xArrowToBucket, so the two can hold different values.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ucMasterScale), new UIPropertyMetadata(false));
        /// <summary>
        /// Bindings target this property under the name ArrowToBucket. Its callback runs only when
        /// the value changes, so the default false never reaches the setter and the arrow image
        /// stays untouched until the first true arrives.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket = DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucMasterScale),
         new PropertyMetadata(false, (p, args) =>
         {
             var target = (ucMasterScale)p;
             // Going through the CLR setter records the value in GradeProperty1 and swaps the
             // picture. Setting ArrowToBucket directly from code takes the same setter but leaves
             // xArrowToBucket unchanged.
             target.ArrowToBucket = (bool)args.NewValue;
         }));
        public bool ArrowToBucket
        {
            // Returns the value last passed to the setter, which can differ from xArrowToBucket if
            // code set the property directly.
            get { return (bool)GetValue(GradeProperty1); }
            set
            {
                this.SetValue(GradeProperty1, value);
                try
                {
                    // True loads Arrow3g.png and false loads Arrow3w.png. A new BitmapImage is
                    // built on every set, even when the value has not changed.
                    if (value)
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow3g.png", UriKind.Relative));
                        this.imgArrowToBucket.Source = bitmapImage;
                    }
                    else
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow3w.png", UriKind.Relative));
                        this.imgArrowToBucket.Source = bitmapImage;
                    }
                }
                catch (Exception ex)
                {

                }

            }
        }
        /// <summary>
        /// Same pair pattern as ArrowToBucket: xArrowToMiddleBucket receives bindings and
        /// GradeProperty2 stores the value that the getter returns.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ucMasterScale), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMiddleBucket = DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ucMasterScale),
            new PropertyMetadata(false, (p, args) =>
          {
              var target = (ucMasterScale)p;
              target.ArrowToMiddleBucket = (bool)args.NewValue;
          }));
        public bool ArrowToMiddleBucket
        {
            get { return (bool)GetValue(GradeProperty2); }

            set
            {
                this.SetValue(GradeProperty2, value);
                try
                {
                    // Chooses between Arrow1g.png and Arrow1w.png for imgArrowToMiddleBucket.
                    if (value)
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow1g.png", UriKind.Relative));
                        this.imgArrowToMiddleBucket.Source = bitmapImage;
                    }
                    else
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow1w.png", UriKind.Relative));
                        this.imgArrowToMiddleBucket.Source = bitmapImage;
                    }
                }
                catch (Exception ex)
                {

                }


            }
        }
        /// <summary>
        /// Same pair pattern again, with GradeProperty3 backing ArrowToMixer.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ucMasterScale), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xArrowToMixer = DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucMasterScale),
          new PropertyMetadata(false, (p, args) =>
          {
              var target = (ucMasterScale)p;
              target.ArrowToMixer = (bool)args.NewValue;
          }));
        public bool ArrowToMixer
        {
            get { return (bool)GetValue(GradeProperty3); }

            set
            {
                this.SetValue(GradeProperty3, value);
                try
                {
                    // Chooses between Arrow2g.png and Arrow2w.png for imgArrowToMixer.
                    if (value)
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow2g.png", UriKind.Relative));
                        this.imgArrowToMixer.Source = bitmapImage;
                    }
                    else
                    {
                        BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/Arrow2w.png", UriKind.Relative));
                        this.imgArrowToMixer.Source = bitmapImage;
                    }
                }
                catch (Exception ex)
                {

                }


            }
        }
        /// <summary>
        /// The alarm flags use the same pair pattern, and GradeProperty4 backs WeighingBucketAlarm.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ucMasterScale), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xWeighingBucketAlarm = DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucMasterScale),
          new PropertyMetadata(false, (p, args) =>
          {
              var target = (ucMasterScale)p;
              target.WeighingBucketAlarm = (bool)args.NewValue;
          }));
        public bool WeighingBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty4); }

            set
            {
                this.SetValue(GradeProperty4, value);
                try
                {
                    // The picture depends on both the alarm and the scale type. MasterScaleType
                    // "P" selects the P files, and any other value selects the L files. For
                    // example, type "L" with the alarm raised shows WeighingTank_L_Error.png.
                    if (value)
                    {
                        BitmapImage bitmapImage = (Common.Mtd.MasterScaleType == "P") ? new BitmapImage(new Uri(@"../Images/WeighingTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        this.imgWeighingBucket.Source = bitmapImage;
                    }
                    else
                    {
                        BitmapImage bitmapImage = (Common.Mtd.MasterScaleType == "P") ? new BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                        this.imgWeighingBucket.Source = bitmapImage;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// The unnumbered Grade property backs MiddleBucketAlarm in the same pair pattern.
        /// </summary>
        public static readonly DependencyProperty GradeProperty = DependencyProperty.RegisterAttached("Grade", typeof(bool), typeof(ucMasterScale), new UIPropertyMetadata(false));
        public static readonly DependencyProperty xMiddleBucketAlarm = DependencyProperty.Register("MiddleBucketAlarm", typeof(bool), typeof(ucMasterScale),
         new PropertyMetadata(false, (p, args) =>
         {
             var target = (ucMasterScale)p;
             target.MiddleBucketAlarm = (bool)args.NewValue;
         }));
        public bool MiddleBucketAlarm
        {
            get { return (bool)GetValue(GradeProperty); }

            set
            {
                this.SetValue(GradeProperty, value);
                try
                {
                    // Mirrors WeighingBucketAlarm, using the RelayTank files in imgMiddlebucket
                    // with the same "P" test.
                    if (value)
                    {
                        BitmapImage bitmapImage = (Common.Mtd.MasterScaleType == "P") ? new BitmapImage(new Uri(@"../Images/RelayTank_P_Error.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/RelayTank_L_Error.png", UriKind.Relative));
                        this.imgMiddlebucket.Source = bitmapImage;
                    }
                    else
                    {
                        BitmapImage bitmapImage = (Common.Mtd.MasterScaleType == "P") ? new BitmapImage(new Uri(@"../Images/RelayTank_P.png", UriKind.Relative)) : new BitmapImage(new Uri(@"../Images/RelayTank_L.png", UriKind.Relative));
                        this.imgMiddlebucket.Source = bitmapImage;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// The XAML leaves both tank images empty, so they first appear here, and an alarm already
        /// raised is shown again. After that, only an alarm change replaces them.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // Here only "L" selects the L files, and every other type value gets the P set.
                if (Common.Mtd.MasterScaleType == "L")
                {
                    BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/WeighingTank_L.png", UriKind.Relative));
                    this.imgWeighingBucket.Source = bitmapImage;
                    bitmapImage = new BitmapImage(new Uri(@"../Images/RelayTank_L.png", UriKind.Relative));
                    this.imgMiddlebucket.Source = bitmapImage;
                    // Thickness takes left, top, right, bottom. For type L the middle-bucket arrow
                    // shifts 20 units left, and the P branch shifts it 35 units right. The equal
                    // and opposite right margin keeps the total margin at zero, so only the
                    // position changes.
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(-20, 0, 20, 0);
                }
                else
                {
                    BitmapImage bitmapImage = new BitmapImage(new Uri(@"../Images/WeighingTank_P.png", UriKind.Relative));
                    this.imgWeighingBucket.Source = bitmapImage;
                    bitmapImage = new BitmapImage(new Uri(@"../Images/RelayTank_P.png", UriKind.Relative));
                    this.imgMiddlebucket.Source = bitmapImage;
                    imgArrowToMiddleBucket.Margin = new System.Windows.Thickness(35, 0, -35, 0);
                }
                // The lines above have just drawn the normal pictures, so a flag that is already
                // true is assigned again to rerun the setter and draw the error picture. A false
                // flag needs nothing, because the normal picture is already correct.
                if (this.WeighingBucketAlarm) this.WeighingBucketAlarm = true;
                if (this.MiddleBucketAlarm) this.MiddleBucketAlarm = true;
            }
            catch (Exception ex)
            {
                // Any failure while setting up the images is shown in a message box instead of
                // leaving the Loaded handler.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored unless the running state is MANUAL.
            if (SystemClass.RealTimeValue.runningState != RunningState.MANUAL) return;
            ManualWindow2 mw = new ManualWindow2();
            // Each click creates a new window, and ShowDialog blocks this handler until that
            // window closes.
            mw.ShowDialog();
        }
    }
}
