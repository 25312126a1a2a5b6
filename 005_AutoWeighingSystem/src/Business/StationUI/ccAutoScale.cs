/*
 * Shows a weighing station as a templated WPF control: a weighing bucket, a middle bucket, three
 * flow arrows, a valve, a blower or motor, and text for material, bucket and weight values.
 * Callers set boolean states such as ArrowToBucket, WeighingBucketAlarm, ValveState or
 * BlowerState, usually by binding. Each registered property's change callback forwards to a CLR
 * setter, which stores the flag and swaps in a shared on/off image or brush. Images are exposed as
 * plain properties that raise PropertyChanged, while brushes and text are dependency properties.
 * OnApplyTemplate looks up the named parts, sizes the grids from ScaleTypes, ScaleType and
 * MachineType, and binds each part to these properties with the control itself as source. The
 * layout therefore reflects only the type values present when the template is applied.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// Parts are fetched by name in OnApplyTemplate, and any may be missing. In the layout cases it
    /// handles, though, that method uses PART_GridBody, imgMiddlebucket, imgArrowToMixer and
    /// imgBlower without null checks whenever PART_GridMain exists.
    /// </summary>
    [TemplatePart(Name = "PART_GridBody", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridMain", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridMiddlebucket", Type = typeof(Grid))]

    [TemplatePart(Name = "imgWeighingBucket", Type = typeof(Image))]
    [TemplatePart(Name = "imgMiddlebucket", Type = typeof(Image))]

    [TemplatePart(Name = "imgArrowToBucket", Type = typeof(Image))]
    [TemplatePart(Name = "imgArrowToMiddleBucket", Type = typeof(Image))]
    [TemplatePart(Name = "imgArrowToMixer", Type = typeof(Image))]

    [TemplatePart(Name = "PART_brValve", Type = typeof(Border))]
    [TemplatePart(Name = "PART_brBlower", Type = typeof(Border))]
    [TemplatePart(Name = "imgBlower", Type = typeof(Image))]

    [TemplatePart(Name = "PART_MaterialNo", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_MaterialName", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_BucketNo", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_SettingValue", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_WeighingValue", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_RelayWeighingValue", Type = typeof(TextBlock))]
    public class ccAutoScale : Control, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Bitmaps are created once, at type initialization, and shared by every instance. The P
        /// and L fields are picked by the ScaleType branches in the alarm setters and in
        /// OnApplyTemplate.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapImage WeighingBucketPImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/WeighingTank_P.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage WeighingBucketLImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/WeighingTank_P.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage WeighingBucketPErrorImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/WeighingTank_P_Error.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage WeighingBucketLErrorImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/WeighingTank_P_Error.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage MiddleBucketPImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/RelayTank_P.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage MiddleBucketLImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/RelayTank_P.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage MiddleBucketPErrorImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/RelayTank_P_Error.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage MiddleBucketLErrorImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/RelayTank_P_Error.png", UriKind.Relative));

        /// <summary>
        /// On/off pair used by all three arrow setters; each arrow starts on the off image.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapImage ArrowOnImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/arrow2g.png", UriKind.Relative));
        private static System.Windows.Media.Imaging.BitmapImage ArrowOffImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/arrow2w.png", UriKind.Relative));

        /// <summary>
        /// Valve and blower use the same colours: green (121, 242, 0) when on and grey (204, 204,
        /// 204) when off.
        /// </summary>
        private static System.Windows.Media.Brush ValveOnBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(121, 242, 0));
        private static System.Windows.Media.Brush ValveOffBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(204, 204, 204));

        private static System.Windows.Media.Brush BlowerOnBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(121, 242, 0));
        private static System.Windows.Media.Brush BlowerOffBrush = new System.Windows.Media.SolidColorBrush(Color.FromRgb(204, 204, 204));

        /// <summary>
        /// Replaces the blower image in OnApplyTemplate when ScaleType is "L".
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapImage MotorImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"../../Images2/motor.png", UriKind.Relative));

        /// <summary>
        /// Handler shape for ccClick: a bucket number, a work order number and an untyped payload.
        /// </summary>
        public delegate void OnClickEventArgs(string BucketNO, string WorkOrderNo, object obj);

        public event OnClickEventArgs ccClick;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises change notices for the CLR-only properties (the image sources and
        /// showMiddlebucketRelayWeighing), which the bindings made in OnApplyTemplate listen to.
        /// With no subscriber it does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Read once in OnApplyTemplate, where 0 and 1 together with ScaleType "P" select the
        /// compact powder layout; defaults to 0.
        /// </summary>
        public static readonly DependencyProperty xMachineType =
         DependencyProperty.Register("MachineType", typeof(int), typeof(ccAutoScale), new UIPropertyMetadata(0));
        public int MachineType
        {
            get { return (int)GetValue(xMachineType); }
            set { SetValue(xMachineType, value); }
        }

        //秤類型 L for linear(線性)  P for pwoder(粉狀)
        public static readonly DependencyProperty xScaleTypes =
         DependencyProperty.Register("ScaleTypes", typeof(string), typeof(ccAutoScale), new UIPropertyMetadata(""));
        /// <summary>
        /// OnApplyTemplate reads this only by its length and by whether it contains "L", so "P" and
        /// "PL" give different layouts. It must not be null at that point, or the length check
        /// throws.
        /// </summary>
        public string ScaleTypes
        {
            get { return (string)GetValue(xScaleTypes); }
            set { SetValue(xScaleTypes, value); }
        }

        //秤類型 L for linear(線性)  P for pwoder(粉狀)
        public static readonly DependencyProperty xScaleType =
         DependencyProperty.Register("ScaleType", typeof(string), typeof(ccAutoScale), new UIPropertyMetadata(""));
        /// <summary>
        /// Compared with "P" and "L". Any other value, including the empty default, takes the non-P
        /// branch in the alarm setters and neither layout branch in OnApplyTemplate.
        /// </summary>
        public string ScaleType
        {
            get { return (string)GetValue(xScaleType); }
            set { SetValue(xScaleType, value); }
        }


        /// <summary>
        /// Plain field with change notice rather than a dependency property. The default Collapsed
        /// hides PART_GridMiddlebucket once OnApplyTemplate binds its Visibility here.
        /// </summary>
        private Visibility _showMiddlebucketRelayWeighing = Visibility.Collapsed;
        public Visibility showMiddlebucketRelayWeighing
        {
            get { return _showMiddlebucketRelayWeighing; }
            set
            {
                _showMiddlebucketRelayWeighing = value;
                OnPropertyChanged("showMiddlebucketRelayWeighing");
            }
        }

        /// <summary>
        /// Storage for ArrowToBucket: the CLR property reads and writes this attached property,
        /// while bindings that name "ArrowToBucket" target xArrowToBucket instead.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
          DependencyProperty.RegisterAttached("Grade1", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Starts on the off image, so the arrow shows as off before any state is set.
        /// </summary>
        private System.Windows.Media.ImageSource _ArrowToBucketImageSource = ArrowOffImageSource;

        

        /// <summary>
        /// WPF bindings and SetValue bypass the CLR setter, so this callback is what runs the image
        /// swap. It fires only on a real change, so leaving the default false keeps the initial off
        /// image without calling the setter.
        /// </summary>
        public static readonly DependencyProperty xArrowToBucket =
          DependencyProperty.Register("ArrowToBucket", typeof(bool), typeof(ccAutoScale),
          new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
          {
              ccAutoScale dp = (ccAutoScale)p;
              dp.ArrowToBucket = (bool)args.NewValue;
          })));

        /// <summary>
        /// The getter returns GradeProperty1, not xArrowToBucket. The two agree only while changes
        /// flow through the callback; assigning this CLR property directly updates GradeProperty1
        /// and the image but leaves xArrowToBucket unchanged.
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

                try
                {
                    if (value)
                    {
                        this.ArrowToBucketImageSource = ArrowOnImageSource;
                    }
                    else
                    {
                        this.ArrowToBucketImageSource = ArrowOffImageSource;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Bound to imgArrowToBucket.Source in OnApplyTemplate; the change notice in the setter is
        /// what makes that Image redraw.
        /// </summary>
        public System.Windows.Media.ImageSource ArrowToBucketImageSource
        {
            get { return _ArrowToBucketImageSource; }
            set
            {
                _ArrowToBucketImageSource = value;
                OnPropertyChanged("ArrowToBucketImageSource");
            }
        }

        /// <summary>
        /// Storage for ArrowToMiddleBucket, following the same split as GradeProperty1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty2 =
  DependencyProperty.RegisterAttached("Grade2", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        private System.Windows.Media.ImageSource _ArrowToMiddleBucketImageSource = ArrowOffImageSource;



        /// <summary>
        /// Forwards binding-driven changes to the CLR setter so the middle-bucket arrow image
        /// follows the flag.
        /// </summary>
        public static readonly DependencyProperty xArrowToMiddleBucket =
          DependencyProperty.Register("ArrowToMiddleBucket", typeof(bool), typeof(ccAutoScale),
          new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
          {
              ccAutoScale dp = (ccAutoScale)p;
              dp.ArrowToMiddleBucket = (bool)args.NewValue;
          })));

        /// <summary>
        /// Reads and writes GradeProperty2; setting true shows the on arrow and false the off
        /// arrow.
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
                    if (value)
                    {
                        this.ArrowToMiddleBucketImageSource = ArrowOnImageSource;
                    }
                    else
                    {
                        this.ArrowToMiddleBucketImageSource = ArrowOffImageSource;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Bound to imgArrowToMiddleBucket.Source once the template is applied.
        /// </summary>
        public System.Windows.Media.ImageSource ArrowToMiddleBucketImageSource
        {
            get { return _ArrowToMiddleBucketImageSource; }
            set
            {
                _ArrowToMiddleBucketImageSource = value;
                OnPropertyChanged("ArrowToMiddleBucketImageSource");
            }
        }

        /// <summary>
        /// Storage for ArrowToMixer, following the same split as GradeProperty1.
        /// </summary>
        public static readonly DependencyProperty GradeProperty3 =
 DependencyProperty.RegisterAttached("Grade3", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        private System.Windows.Media.ImageSource _ArrowToMixerImageSource = ArrowOffImageSource;



        /// <summary>
        /// Forwards binding-driven changes to the CLR setter so the mixer arrow image follows the
        /// flag.
        /// </summary>
        public static readonly DependencyProperty xArrowToMixer =
          DependencyProperty.Register("ArrowToMixer", typeof(bool), typeof(ccAutoScale),
          new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
          {
              ccAutoScale dp = (ccAutoScale)p;
              dp.ArrowToMixer = (bool)args.NewValue;
          })));

        /// <summary>
        /// Reads and writes GradeProperty3; the image swap mirrors the other two arrows.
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
                    if (value)
                    {
                        this.ArrowToMixerImageSource = ArrowOnImageSource;
                    }
                    else
                    {
                        this.ArrowToMixerImageSource = ArrowOffImageSource;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Bound to imgArrowToMixer.Source; in the compact powder layout that Image is hidden, so
        /// the value has no visible effect there.
        /// </summary>
        public System.Windows.Media.ImageSource ArrowToMixerImageSource
        {
            get { return _ArrowToMixerImageSource; }
            set
            {
                _ArrowToMixerImageSource = value;
                OnPropertyChanged("ArrowToMixerImageSource");
            }
        }


        /// <summary>
        /// Storage for WeighingBucketAlarm; the CLR property reads and writes this rather than
        /// xWeighingBucketAlarm.
        /// </summary>
        public static readonly DependencyProperty GradeProperty4 =
 DependencyProperty.RegisterAttached("Grade4", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Starts on the normal P image whatever ScaleType is. OnApplyTemplate re-picks it by
        /// ScaleType when no alarm is set.
        /// </summary>
        private System.Windows.Media.ImageSource _WeighingBucketAlarmImageSource = WeighingBucketPImageSource;



        /// <summary>
        /// Change callback that routes alarm changes into the CLR setter, where the bucket image is
        /// chosen.
        /// </summary>
        public static readonly DependencyProperty xWeighingBucketAlarm =
          DependencyProperty.Register("WeighingBucketAlarm", typeof(bool), typeof(ccAutoScale),
          new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
          {
              ccAutoScale dp = (ccAutoScale)p;
              dp.WeighingBucketAlarm = (bool)args.NewValue;
          })));

        /// <summary>
        /// Picks one of four bucket images from the alarm flag and ScaleType.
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
                    if (value)
                    {
                        
                        // ScaleType is read at this moment. With ScaleType "P" and alarm true the
                        // P error image is used; with "" or "L" the L error image is used. A later
                        // ScaleType change does not update the image until the alarm changes again
                        // or the template is reapplied.
                        if (this.ScaleType == "P")
                            this.WeighingBucketAlarmImageSource = WeighingBucketPErrorImageSource;
                        else
                            this.WeighingBucketAlarmImageSource = WeighingBucketLErrorImageSource;
                    }
                    else
                    {
                        
                        // Clearing the alarm returns to the normal image for the current
                        // ScaleType.
                        if (this.ScaleType == "P")
                            this.WeighingBucketAlarmImageSource = WeighingBucketPImageSource;
                        else
                            this.WeighingBucketAlarmImageSource = WeighingBucketLImageSource;
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Bound to imgWeighingBucket.Source in OnApplyTemplate; the setter's change notice
        /// refreshes that Image.
        /// </summary>
        public System.Windows.Media.ImageSource WeighingBucketAlarmImageSource
        {
            get { return _WeighingBucketAlarmImageSource; }
            set
            {
                _WeighingBucketAlarmImageSource = value;
                OnPropertyChanged("WeighingBucketAlarmImageSource");
            }
        }

        /// <summary>
        /// Storage for MiddleBucketAlarm, following the same split as the other flags.
        /// </summary>
        public static readonly DependencyProperty GradeProperty =
 DependencyProperty.RegisterAttached("Grade", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Starts on the normal P middle-bucket image; OnApplyTemplate corrects it by ScaleType
        /// when no alarm is set.
        /// </summary>
        private System.Windows.Media.ImageSource _MiddleBucketAlarmImageSource = MiddleBucketPImageSource;



        /// <summary>
        /// Routes binding-driven alarm changes into the CLR setter below.
        /// </summary>
        public static readonly DependencyProperty xMiddleBucketAlarm =
          DependencyProperty.Register("MiddleBucketAlarm", typeof(bool), typeof(ccAutoScale),
          new PropertyMetadata(false, new PropertyChangedCallback((p, args) =>
          {
              ccAutoScale dp = (ccAutoScale)p;
              dp.MiddleBucketAlarm = (bool)args.NewValue;
          })));

        /// <summary>
        /// Same four-way choice as WeighingBucketAlarm, applied to the middle-bucket images.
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
                    if (value)
                    {
                        
                        // The ScaleType read here has the same timing rule as in the
                        // weighing-bucket setter: it takes the value current when the alarm
                        // changes.
                        if (this.ScaleType == "P")
                            this.MiddleBucketAlarmImageSource = MiddleBucketPErrorImageSource;
                        else
                            this.MiddleBucketAlarmImageSource = MiddleBucketLErrorImageSource;
                    }
                    else
                    {
                        
                        if (this.ScaleType == "P")
                            this.MiddleBucketAlarmImageSource = MiddleBucketPImageSource;
                        else
                            this.MiddleBucketAlarmImageSource = MiddleBucketLImageSource;

                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// Bound to imgMiddlebucket.Source; that Image is hidden in the compact powder layout.
        /// </summary>
        public System.Windows.Media.ImageSource MiddleBucketAlarmImageSource
        {
            get { return _MiddleBucketAlarmImageSource; }
            set
            {
                _MiddleBucketAlarmImageSource = value;
                OnPropertyChanged("MiddleBucketAlarmImageSource");
            }
        }



        /// <summary>
        /// Stores the valve flag that the ValveState getter returns; the change callback sits on
        /// xValveState.
        /// </summary>
        public static readonly DependencyProperty xValveStateBool =
DependencyProperty.Register("ValveStateBool", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Bindings that target "ValveState" land here, and OnValveStateValueChanged forwards them
        /// to the CLR setter.
        /// </summary>
        public static readonly DependencyProperty xValveState =
         DependencyProperty.Register("ValveState", typeof(bool), typeof(ccAutoScale), new PropertyMetadata(false, new PropertyChangedCallback(OnValveStateValueChanged)));

        /// <summary>
        /// Static initializers run in textual order, so ValveOffBrush is already created here. This
        /// one brush becomes the metadata default shared by every instance.
        /// </summary>
        private static Brush _ValveStateBrush = ValveOffBrush;

        /// <summary>
        /// Dependency property, so the binding on PART_brValve updates through normal change
        /// tracking without PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty xValveStateBrush =
          DependencyProperty.Register("ValveStateBrush", typeof(System.Windows.Media.Brush), typeof(ccAutoScale), new UIPropertyMetadata(_ValveStateBrush));

        /// <summary>
        /// Stores the blower flag that the BlowerState getter returns.
        /// </summary>
        public static readonly DependencyProperty xBlowerStateBool =
 DependencyProperty.Register("BlowerStateBool", typeof(bool), typeof(ccAutoScale), new UIPropertyMetadata(false));

        /// <summary>
        /// Bindings that target "BlowerState" land here, and OnBlowerValueChanged forwards them to
        /// the CLR setter.
        /// </summary>
        public static readonly DependencyProperty xBlowerState =
         DependencyProperty.Register("BlowerState", typeof(bool), typeof(ccAutoScale), new PropertyMetadata(false, new PropertyChangedCallback(OnBlowerValueChanged)));

        /// <summary>
        /// The default is ValveOffBrush, which has the same grey as BlowerOffBrush.
        /// </summary>
        private static Brush _BlowerStateBrush = ValveOffBrush;

        /// <summary>
        /// Bound to PART_brBlower.Background in OnApplyTemplate.
        /// </summary>
        public static readonly DependencyProperty xBlowerStateBrush =
          DependencyProperty.Register("BlowerStateBrush", typeof(System.Windows.Media.Brush), typeof(ccAutoScale), new UIPropertyMetadata(_BlowerStateBrush));

        /// <summary>
        /// Runs only on a real change. With the default false, the brush stays at its metadata
        /// default until the state first becomes true.
        /// </summary>
        private static void OnValveStateValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ccAutoScale del = (ccAutoScale)d;
            del.ValveState = (bool)e.NewValue;
        }


        /// <summary>
        /// The setter writes xValveStateBool, then sets ValveStateBrush to the on or off brush.
        /// Setting this CLR property directly does not change xValveState.
        /// </summary>
        public bool ValveState
        {
            get
            {
                return (bool)GetValue(xValveStateBool);
            }
            set
            {
                SetValue(xValveStateBool, value);

                if (value)
                {
                    this.ValveStateBrush = ValveOnBrush;
                }
                else
                {
                    this.ValveStateBrush = ValveOffBrush;
                }
            }
        }

        /// <summary>
        /// Thin wrapper over xValveStateBrush; any brush assigned here, not only the on/off pair,
        /// shows on the valve border.
        /// </summary>
        public System.Windows.Media.Brush ValveStateBrush
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(xValveStateBrush);
            }
            set
            {
                SetValue(xValveStateBrush, value);
            }
        }


        /// <summary>
        /// Routes binding-driven blower changes into the CLR setter, as OnValveStateValueChanged
        /// does for the valve.
        /// </summary>
        private static void OnBlowerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ccAutoScale del = (ccAutoScale)d;
            del.BlowerState = (bool)e.NewValue;
        }


        /// <summary>
        /// Same store-then-brush sequence as ValveState, using xBlowerStateBool and the blower
        /// brushes.
        /// </summary>
        public bool BlowerState
        {
            get
            {
                return (bool)GetValue(xBlowerStateBool);
            }
            set
            {
                SetValue(xBlowerStateBool, value);

                if (value)
                {
                    this.BlowerStateBrush = BlowerOnBrush;
                }
                else
                {
                    this.BlowerStateBrush = BlowerOffBrush;
                }
            }
        }

        /// <summary>
        /// Thin wrapper over xBlowerStateBrush; the border shows whatever brush is assigned.
        /// </summary>
        public System.Windows.Media.Brush BlowerStateBrush
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(xBlowerStateBrush);
            }
            set
            {
                SetValue(xBlowerStateBrush, value);
            }
        }

        /// <summary>
        /// The text properties are bound one-way to their TextBlocks in OnApplyTemplate. These
        /// three default to "".
        /// </summary>
        public static readonly DependencyProperty xBucketNO =
         DependencyProperty.Register("BucketNO", typeof(string), typeof(ccAutoScale), new UIPropertyMetadata(""));
        public string BucketNO
        {
            get { return (string)GetValue(xBucketNO); }
            set { SetValue(xBucketNO, value); }
        }

        public static readonly DependencyProperty xMaterialNO =
        DependencyProperty.Register("MaterialNO", typeof(string), typeof(ccAutoScale), new UIPropertyMetadata(""));
        public string MaterialNO
        {
            get { return (string)GetValue(xMaterialNO); }
            set { SetValue(xMaterialNO, value); }
        }

        public static readonly DependencyProperty xMaterialName =
            DependencyProperty.Register("MaterialName", typeof(string), typeof(ccAutoScale), new UIPropertyMetadata(""));
        public string MaterialName
        {
            get { return (string)GetValue(xMaterialName); }
            set { SetValue(xMaterialName, value); }
        }

        /// <summary>
        /// Registered without metadata, so this and the two weight values default to null; the
        /// bound TextBlock then shows nothing.
        /// </summary>
        public static readonly DependencyProperty xSettingValue =
            DependencyProperty.Register("SettingValue", typeof(string), typeof(ccAutoScale));
        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }

        public static readonly DependencyProperty xWeighingValue =
            DependencyProperty.Register("WeighingValue", typeof(string), typeof(ccAutoScale));
        public string WeighingValue
        {
            get { return (string)GetValue(xWeighingValue); }
            set { SetValue(xWeighingValue, value); }
        }

        public static readonly DependencyProperty xRelayWeighingValue =
            DependencyProperty.Register("RelayWeighingValue", typeof(string), typeof(ccAutoScale));
        public string RelayWeighingValue
        {
            get { return (string)GetValue(xRelayWeighingValue); }
            set { SetValue(xRelayWeighingValue, value); }
        }

        /// <summary>
        /// Points the default style key at this type, so the control takes its template from the
        /// theme style keyed by ccAutoScale.
        /// </summary>
        static ccAutoScale()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccAutoScale), new FrameworkPropertyMetadata(typeof(ccAutoScale)));
        }

        /// <summary>
        /// Does no work; parts are wired only once a template is applied.
        /// </summary>
        public ccAutoScale()
           : base()
        {
        }

        /// <summary>
        /// Filled by OnApplyTemplate. These stay null before the template is applied, or when the
        /// template lacks the named part.
        /// </summary>
        Grid GridBody;
        Grid GridMain;
        Grid GridMiddlebucket;

        Image WeighingBucketImage;
        Image MiddlebucketImage;

        Image ArrowToBucketImage;
        Image ArrowToMiddleBucketImage;
        Image ArrowToMixerImage;

        Border brValve;
        Border brBlower;
        Image BlowerImage;

        TextBlock MaterialNoTextBlock;
        TextBlock MaterialNameTextBlock;
        TextBlock BucketNoTextBlock;
        TextBlock SettingValueTextBlock;
        TextBlock WeighingValueTextBlock;
        TextBlock RelayWeighingValueTextBlock;

        /// <summary>
        /// Fetches the template parts and applies a layout chosen from ScaleTypes, ScaleType and
        /// MachineType. It then binds each found part to the matching control property, using the
        /// control as source. It can run again when the template changes, and each run recomputes
        /// the layout from the current values.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // One try covers everything, so a failing cast or a null part used in the layout ends
            // the method there. None of the later bindings are made, and nothing is reported.
            try
            {
                // A missing part gives null, which the cast allows. A part of another type throws
                // at the cast.
                GridBody = (Grid)this.GetTemplateChild("PART_GridBody");
                GridMain = (Grid)this.GetTemplateChild("PART_GridMain");
                GridMiddlebucket = (Grid)this.GetTemplateChild("PART_GridMiddlebucket");
                WeighingBucketImage = (Image)this.GetTemplateChild("imgWeighingBucket");
                MiddlebucketImage = (Image)this.GetTemplateChild("imgMiddlebucket");

                ArrowToBucketImage = (Image)this.GetTemplateChild("imgArrowToBucket");
                ArrowToMiddleBucketImage = (Image)this.GetTemplateChild("imgArrowToMiddleBucket");
                ArrowToMixerImage = (Image)this.GetTemplateChild("imgArrowToMixer");

                brBlower = (Border)this.GetTemplateChild("PART_brBlower");

                BlowerImage = (Image)this.GetTemplateChild("imgBlower");

                MaterialNoTextBlock = (TextBlock)this.GetTemplateChild("PART_MaterialNo");
                MaterialNameTextBlock = (TextBlock)this.GetTemplateChild("PART_MaterialName");
                BucketNoTextBlock = (TextBlock)this.GetTemplateChild("PART_BucketNo");
                SettingValueTextBlock = (TextBlock)this.GetTemplateChild("PART_SettingValue");
                WeighingValueTextBlock = (TextBlock)this.GetTemplateChild("PART_WeighingValue");
                RelayWeighingValueTextBlock = (TextBlock)this.GetTemplateChild("PART_RelayWeighingValue");

                // Layout changes happen only when PART_GridMain exists, yet they also touch
                // GridBody and several Images without checking them.
                if (GridMain != null)
                {
                    // Example: ScaleTypes "P" has length 1, so the body columns are resized.
                    // ScaleTypes "PL" has length 2, so the template's widths are kept.
                    if (this.ScaleTypes.Length == 1)
                    {
                        if ((this.MachineType == 0 || this.MachineType == 1) && this.ScaleType == "P")
                        {
                            // 0.5 + 2 + 0.5 = 3 stars, so the middle column gets two thirds of the
                            // width. GridBody needs at least three columns.
                            GridBody.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                            GridBody.ColumnDefinitions[1].Width = new GridLength(2, GridUnitType.Star);
                            GridBody.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                        }
                        else
                        {
                            // 0.8 + 1.4 + 0.8 = 3 stars, so the middle gets about 47% of the width
                            // and each side about 27%. This branch also covers MachineType values
                            // other than 0 and 1.
                            GridBody.ColumnDefinitions[0].Width = new GridLength(0.8, GridUnitType.Star);
                            GridBody.ColumnDefinitions[1].Width = new GridLength(1.4, GridUnitType.Star);
                            GridBody.ColumnDefinitions[2].Width = new GridLength(0.8, GridUnitType.Star);
                        }

                    }


                    // Only powder scales on MachineType 0 or 1 change GridMain; an "L" scale only
                    // swaps the blower image.
                    if (ScaleType == "P")
                    {
                        if ((MachineType == 0 || MachineType == 1))
                        {
                            // With ScaleTypes "P", column 0 becomes 6 stars and rows 7 to 10
                            // shrink to zero height, so GridMain needs at least 11 rows. With "PL"
                            // those rows keep their template sizes.
                            if (!this.ScaleTypes.Contains("L"))
                            {
                                GridMain.ColumnDefinitions[0].Width = new GridLength(6, GridUnitType.Star);
                                GridMain.RowDefinitions[7].Height = new GridLength(0, GridUnitType.Star);
                                GridMain.RowDefinitions[8].Height = new GridLength(0, GridUnitType.Star);
                                GridMain.RowDefinitions[9].Height = new GridLength(0, GridUnitType.Star);
                                GridMain.RowDefinitions[10].Height = new GridLength(0, GridUnitType.Star);
                            }
                            // Hidden rather than Collapsed, so these Images keep their layout
                            // space while not being drawn.
                            MiddlebucketImage.Visibility = Visibility.Hidden;
                            ArrowToMixerImage.Visibility = Visibility.Hidden;
                        }
                    }
                    else if (ScaleType == "L")
                    {
                        // An "L" scale shows the motor image in the blower slot. BlowerImage must
                        // exist here.
                        BlowerImage.Source = MotorImageSource;
                    }
                }

                // The field initializer always sets the P image, so the normal image is re-picked
                // by the current ScaleType. An active alarm keeps the error image its setter
                // already chose.
                if (WeighingBucketImage != null)
                {
                    if (WeighingBucketAlarm == false)
                    {
                        if (this.ScaleType == "P")
                            this.WeighingBucketAlarmImageSource = WeighingBucketPImageSource;
                        else
                            this.WeighingBucketAlarmImageSource = WeighingBucketLImageSource;
                    }
                    // Binds to the CLR property with the control as source, so updates arrive
                    // through PropertyChanged.
                    Binding bd = new Binding("WeighingBucketAlarmImageSource") { Source = this };
                    BindingOperations.SetBinding(WeighingBucketImage, Image.SourceProperty, bd);
                }

                // Same refresh-then-bind sequence for the middle bucket.
                if (MiddlebucketImage != null)
                {
                    if (MiddleBucketAlarm == false)
                    {
                        if (this.ScaleType == "P")
                            this.MiddleBucketAlarmImageSource = MiddleBucketPImageSource;
                        else
                            this.MiddleBucketAlarmImageSource = MiddleBucketLImageSource;
                    }
                    Binding bd = new Binding("MiddleBucketAlarmImageSource") { Source = this };
                    BindingOperations.SetBinding(MiddlebucketImage, Image.SourceProperty, bd);
                }

                // The arrow images need no refresh; their fields already hold the image for the
                // last state set.
                if (ArrowToBucketImage != null)
                {
                    Binding bd = new Binding("ArrowToBucketImageSource") { Source = this };
                    BindingOperations.SetBinding(ArrowToBucketImage, Image.SourceProperty, bd);
                }

                if (ArrowToMiddleBucketImage != null)
                {
                    Binding bd = new Binding("ArrowToMiddleBucketImageSource") { Source = this };
                    BindingOperations.SetBinding(ArrowToMiddleBucketImage, Image.SourceProperty, bd);
                }

                if (ArrowToMixerImage != null)
                {
                    Binding bd = new Binding("ArrowToMixerImageSource") { Source = this };
                    BindingOperations.SetBinding(ArrowToMixerImage, Image.SourceProperty, bd);
                }
                // Visibility follows showMiddlebucketRelayWeighing, which hides the grid by
                // default.
                if (GridMiddlebucket != null)
                {
                    Binding bd = new Binding("showMiddlebucketRelayWeighing") { Source = this };
                    BindingOperations.SetBinding(GridMiddlebucket, UIElement.VisibilityProperty, bd);
                }

                // Fetched here rather than with the other parts; the result is the same as long as
                // no earlier step throws.
                brValve = (Border)this.GetTemplateChild("PART_brValve");
                if (brValve != null)
                {
                    // Binds the border background to the brush property, so valve changes recolour
                    // it.
                    Binding bd = new Binding("ValveStateBrush") { Source = this };
                    BindingOperations.SetBinding(brValve, Border.BackgroundProperty, bd);
                }

                // The blower border follows BlowerStateBrush the same way.
                if (brBlower != null)
                {
                    Binding bd = new Binding("BlowerStateBrush") { Source = this };
                    BindingOperations.SetBinding(brBlower, Border.BackgroundProperty, bd);
                }

                // Text bindings flow one way, from the control's properties into the TextBlocks; a
                // part that is missing is skipped.
                if (MaterialNoTextBlock != null)
                {
                    Binding bd = new Binding("MaterialNO") { Source = this };
                    BindingOperations.SetBinding(MaterialNoTextBlock, TextBlock.TextProperty, bd);
                }
                if (MaterialNameTextBlock != null)
                {
                    Binding bd = new Binding("MaterialName") { Source = this };
                    BindingOperations.SetBinding(MaterialNameTextBlock, TextBlock.TextProperty, bd);
                }
                if (BucketNoTextBlock != null)
                {
                    Binding bd = new Binding("BucketNO") { Source = this };
                    BindingOperations.SetBinding(BucketNoTextBlock, TextBlock.TextProperty, bd);
                }
                if (SettingValueTextBlock != null)
                {
                    Binding bd = new Binding("SettingValue") { Source = this };
                    BindingOperations.SetBinding(SettingValueTextBlock, TextBlock.TextProperty, bd);
                }
                if (WeighingValueTextBlock != null)
                {
                    Binding bd = new Binding("WeighingValue") { Source = this };
                    BindingOperations.SetBinding(WeighingValueTextBlock, TextBlock.TextProperty, bd);
                }
                if (RelayWeighingValueTextBlock != null)
                {
                    Binding bd = new Binding("RelayWeighingValue") { Source = this };
                    BindingOperations.SetBinding(RelayWeighingValueTextBlock, TextBlock.TextProperty, bd);
                }
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// The base call runs first, so the normal size-change handling always happens.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {

            base.OnRenderSizeChanged(sizeInfo);

            try
            {

                // h holds the width and w the height.
                double h = sizeInfo.NewSize.Width;
                double w = sizeInfo.NewSize.Height;

                // Returns early when either dimension is zero or negative; otherwise the method
                // does nothing beyond the base call.
                if (h <= 0 || w <= 0)
                    return;

            }
            catch (Exception ex)
            {

            }
        }

    }
}
