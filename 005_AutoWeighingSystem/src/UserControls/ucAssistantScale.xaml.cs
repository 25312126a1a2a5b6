/*
 * Shows an assistant scale as a weighing tank, a relay tank and three arrow images, and swaps each
 * image between two files as a bool flag changes. Each bool flag is a registered dependency
 * property whose change callback passes the new value to the matching CLR setter. That setter
 * stores the value in a separate attached property, which the getter reads, and then loads the
 * matching picture. Tank pictures come in a P set and an L set, chosen by Mtd.AssistantScaleType.
 * On load the control draws the normal tank set, places the middle arrow and re-applies any alarm
 * already raised; in MANUAL mode a click on the weighing area opens a manual dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.UserControls;
using Common;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucAssistantScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucAssistantScale : UserControl
    {
        /// <summary>
        /// String reading for the weighing tank, registered without metadata, so it defaults to
        /// null and has no change callback.
        /// </summary>
        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucAssistantScale));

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
        /// Same as WeighingValue, holding the relay tank reading.
        /// </summary>
        public static readonly DependencyProperty xRelayWeighingValue =
            DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ucAssistantScale));

        public string RelayWeighingValue
        {
            get
            {
                return (string)GetValue(xRelayWeighingValue);
            }
            set
            {
                SetValue(xRelayWeighingValue, value);
            }
        }


        /// <summary>
        /// Storage for the ArrowToBucket flag, read by its getter and written by its setter, with a
        /// default of false.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 = DependencyProperty.RegisterAttached("Grade1",
            typeof(bool), typeof(ucAssistantScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Setting ArrowToBucket through the dependency system, for example by a binding, runs this
        /// callback, which calls the CLR setter to store the flag and swap the arrow image. The
        /// callback fires only when the value changes, so the default of false never runs it and
        /// leaves the image as it is.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket =
            DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ucAssistantScale),
                new PropertyMetadata(false, delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                {
                    ucAssistantScale ucScale = (ucAssistantScale)p;
                    ucScale.ArrowToBucket = (bool)args.NewValue;
                })
                );

        
        /// <summary>
        /// Uses Grade1, not xArrowToBucket, so assigning this CLR property in code changes the
        /// image without changing the registered property or raising its callback.
        /// </summary>
        public bool ArrowToBucket
        {
            get
            {
                return (bool)GetValue(GradeProperty1);
            }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception while building or assigning the image is swallowed, leaving the
                // previous image in place, although the flag above has already been stored.
                try
                {
                    // True loads the file ending in g, false the file ending in w.
                    if (value == true)
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow4g.png", UriKind.Relative));
                        imgArrowToBucket.Source = image4gc;
                    }
                    else
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow4w.png", UriKind.Relative));
                        imgArrowToBucket.Source = image4gc;
                    }

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Storage for ArrowToMiddleBucket, used in the same way as Grade1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 = DependencyProperty.RegisterAttached("Grade2",
            typeof(bool), typeof(ucAssistantScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Passes changes of the registered property to the CLR setter, as the ArrowToBucket
        /// callback does.
        /// </summary>
        public static readonly DependencyProperty xArrowToMiddleBucket =
            DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ucAssistantScale),
                new PropertyMetadata(false, delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                {
                    ucAssistantScale ucScale = (ucAssistantScale)p;
                    ucScale.ArrowToMiddleBucket = (bool)args.NewValue;
                })
                );

        /// <summary>
        /// Same pattern as ArrowToBucket, stored in Grade2 and drawn into imgArrowToMiddleBucket
        /// with the Arrow1 files.
        /// </summary>
        public bool ArrowToMiddleBucket
        {
            get
            {
                return (bool)GetValue(GradeProperty2);
            }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    if (value == true)
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow1g.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = image4gc;
                    }
                    else
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow1w.png", UriKind.Relative));
                        imgArrowToMiddleBucket.Source = image4gc;
                    }

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Storage for ArrowToMixer, used in the same way as Grade1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 = DependencyProperty.RegisterAttached("Grade3",
            typeof(bool), typeof(ucAssistantScale), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xArrowToMixer =
            DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ucAssistantScale),
                new PropertyMetadata(false, delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                {
                    ucAssistantScale ucScale = (ucAssistantScale)p;
                    ucScale.ArrowToMixer = (bool)args.NewValue;
                })
                );

        /// <summary>
        /// Same pattern as ArrowToBucket, stored in Grade3 and drawn into imgArrowToMixer with the
        /// Arrow6 files.
        /// </summary>
        public bool ArrowToMixer
        {
            get
            {
                return (bool)GetValue(GradeProperty3);
            }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    if (value == true)
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow6g.png", UriKind.Relative));
                        imgArrowToMixer.Source = image4gc;
                    }
                    else
                    {
                        BitmapImage image4gc = new BitmapImage(new Uri("../Images/Arrow6w.png", UriKind.Relative));
                        imgArrowToMixer.Source = image4gc;
                    }

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Storage for WeighingBucketAlarm, used in the same way as Grade1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 = DependencyProperty.RegisterAttached("Grade4",
            typeof(bool), typeof(ucAssistantScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Passes changes of the registered alarm property to the CLR setter so that the tank
        /// picture follows it.
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm =
            DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ucAssistantScale),
                new PropertyMetadata(false, delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                {
                    ucAssistantScale ucScale = (ucAssistantScale)p;
                    ucScale.WeighingBucketAlarm = (bool)args.NewValue;
                })
                );

        /// <summary>
        /// Stored in Grade4. True shows the error picture of the weighing tank, and false shows the
        /// normal one.
        /// </summary>
        public bool WeighingBucketAlarm
        {
            get
            {
                return (bool)GetValue(GradeProperty4);
            }
            set
            {
                SetValue(GradeProperty4, value);
                try
                {
                    if (value == true)
                    {
                        BitmapImage imageBitmapImage;
                        // Only the exact string "P" selects the P pictures; any other value, null
                        // included, selects the L pictures.
                        if (Mtd.AssistantScaleType == "P")
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_P_Error.png", UriKind.Relative));
                        }
                        else
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_L_Error.png", UriKind.Relative));
                        }
                        imgWeighingBucket.Source = imageBitmapImage;
                    }
                    else if (value == false)
                    {
                        BitmapImage imageBitmapImage;
                        if (Mtd.AssistantScaleType == "P")
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                        }
                        else
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                        }
                        imgWeighingBucket.Source = imageBitmapImage;
                    }

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Storage for MiddleBucketAlarm; its name carries no number, unlike the other four.
        /// </summary>
        public static readonly DependencyProperty GradeProperty = DependencyProperty.RegisterAttached("Grade",
            typeof(bool), typeof(ucAssistantScale), new UIPropertyMetadata(false));

        public static readonly DependencyProperty xMiddleBucketAlarm =
            DependencyProperty.Register("MiddleBucketAlarm", typeof(bool), typeof(ucAssistantScale),
                new PropertyMetadata(false, delegate (DependencyObject p, DependencyPropertyChangedEventArgs args)
                {
                    ucAssistantScale ucScale = (ucAssistantScale)p;
                    ucScale.MiddleBucketAlarm = (bool)args.NewValue;
                })
                );


        /// <summary>
        /// Same as WeighingBucketAlarm, but it draws the RelayTank pictures into imgMiddlebucket
        /// and stores the flag in Grade.
        /// </summary>
        public bool MiddleBucketAlarm
        {
            get
            {
                return (bool)GetValue(GradeProperty);
            }
            set
            {
                SetValue(GradeProperty, value);
                try
                {
                    if (value == true)
                    {
                        BitmapImage imageBitmapImage;
                        if (Mtd.AssistantScaleType == "P")
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_P_Error.png", UriKind.Relative));
                        }
                        else
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_L_Error.png", UriKind.Relative));
                        }
                        imgMiddlebucket.Source = imageBitmapImage;
                    }
                    else
                    {
                        BitmapImage imageBitmapImage;
                        if (Mtd.AssistantScaleType == "P")
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_P.png", UriKind.Relative));
                        }
                        else
                        {
                            imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_L.png", UriKind.Relative));
                        }
                        imgMiddlebucket.Source = imageBitmapImage;
                    }
                }
                catch (Exception)
                {

                }
            }
        }


        public ucAssistantScale()
        {
            // Creates the named image elements that every setter writes to; a setter that runs
            // before this fails inside its try and changes nothing visible.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Here only the exact string "L" selects the L pictures; any other value takes the
                // P pictures.
                if (Mtd.AssistantScaleType == "L")
                {
                    BitmapImage imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_L.png", UriKind.Relative));
                    imgWeighingBucket.Source = imageBitmapImage;

                    imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_L.png", UriKind.Relative));
                    imgMiddlebucket.Source = imageBitmapImage;

                    // A Thickness is left, top, right, bottom, so -20 and 20 move the middle arrow
                    // 20 units left, while the P branch's 35 and -35 move it 35 units right.
                    imgArrowToMiddleBucket.Margin = new Thickness(-20, 0, 20, 0);
                }
                else
                {
                    BitmapImage imageBitmapImage = new BitmapImage(new Uri("../Images/WeighingTank_P.png", UriKind.Relative));
                    imgWeighingBucket.Source = imageBitmapImage;

                    imageBitmapImage = new BitmapImage(new Uri("../Images/RelayTank_P.png", UriKind.Relative));
                    imgMiddlebucket.Source = imageBitmapImage;
                    imgArrowToMiddleBucket.Margin = new Thickness(35, 0, -35, 0);
                }
                // The lines above have just put the normal pictures into both tanks, which would
                // hide an alarm that was already true. Assigning true again reruns the setter and
                // restores the error picture. False needs no repeat because the normal picture is
                // already showing.
                if (WeighingBucketAlarm) WeighingBucketAlarm = true;
                if (MiddleBucketAlarm) MiddleBucketAlarm = true;

            }
            catch (Exception ex)
            {
                // Unlike the setters, which swallow failures, a failure while loading is shown to
                // the user in a message box.
                MessageBox.Show(ex.Message);
            }
        }

        private void gWeighingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks do nothing unless the shared running state is MANUAL. ShowDialog blocks this
            // handler until the manual window closes.
            if (SystemClass.RealTimeValue.runningState == RunningState.MANUAL)
            {
                ManualWindow2 manualWindow = new ManualWindow2();
                manualWindow.ShowDialog();
            }
        }
    }
}
