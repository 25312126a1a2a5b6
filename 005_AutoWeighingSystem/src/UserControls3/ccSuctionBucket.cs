/*
 * Defines a templated control that draws itself from a style keyed to its own type and reports
 * clicks on one grid inside that template. It also defines two converters that map a bool to an
 * image or to a brush for bindings. The static constructor points WPF at the default style.
 * OnApplyTemplate then finds the grid named PART_GridSetting and hooks its left-button press,
 * which raises ccClick with the control's ScaleNo, FanNo and BucketNo. The other dependency
 * properties only carry radii, thicknesses, brushes, a title and a flag for the template to bind
 * to.
 */
using System;
using System.Text;
using System.Windows.Controls;
 
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// Tells designers and tools that the template should supply a Grid named PART_GridSetting. WPF
    /// does not enforce it, and a template without that part gives a control that never raises
    /// ccClick.
    /// </summary>
    [TemplatePart(Name = "PART_GridSetting", Type = typeof(System.Windows.Controls.Grid))]
    public class ccSuctionBucket : Control
    {
        /// <summary>
        /// Holds the grid found in the current template; it stays null when the part is absent.
        /// </summary>
        private Grid buttonGrid;

        public event OnClickEventArgs ccClick;
        /// <summary>
        /// Arguments arrive in the order scale, fan, bucket, each read from the property of the
        /// same name when the click happens.
        /// </summary>
        public delegate void OnClickEventArgs(int ScaleNo , int FanNo , int BucketNo);
       
        #region 依赖属性

        /// <summary>
        /// The Outside/Inside pairs default to zero radius and zero thickness, so borders stay
        /// invisible until a style or the host sets them. Each brush default is created once in
        /// static metadata and shared as the default by every instance.
        /// </summary>
        public static readonly DependencyProperty OutsideCornerRadiusProperty =
            DependencyProperty.Register("OutsideCornerRadius", typeof(CornerRadius), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty OutsideThicknessProperty =
            DependencyProperty.Register("OutsideThickness", typeof(Thickness), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty OutsideBrushProperty =
            DependencyProperty.Register("OutsideBrush", typeof(Brush), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));

        public static readonly DependencyProperty InsideCornerRadiusProperty =
            DependencyProperty.Register("InsideCornerRadius", typeof(CornerRadius), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty InsideThicknessProperty =
            DependencyProperty.Register("InsideThickness", typeof(Thickness), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty InsideBrushProperty =
            DependencyProperty.Register("InsideBrush", typeof(Brush), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(0xAA, 0xAA, 0xAA))));

        public static readonly DependencyProperty BackgroundRowProperty =
           DependencyProperty.Register("BackgroundRow", typeof(Brush), typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x44, 0x4d, 0x56))));

        /// <summary>
        /// BackgroundRow2 and BackgroundRow3 start with the same colour, so they look alike until
        /// one of them is set.
        /// </summary>
        public static readonly DependencyProperty BackgroundRow2Property =
           DependencyProperty.Register("BackgroundRow2", typeof(Brush), typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x2b, 0x34, 0x3d))));

        public static readonly DependencyProperty BackgroundRow3Property =
           DependencyProperty.Register("BackgroundRow3", typeof(Brush), typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x2b, 0x34, 0x3d))));
        
        public static readonly DependencyProperty TitleNoProperty =
            DependencyProperty.Register("TitleNo", typeof(string), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(""));

        public static readonly DependencyProperty SettingFlagProperty =
           DependencyProperty.Register("SettingFlag", typeof(bool), typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(false));

        public static readonly DependencyProperty BucketNoProperty =
            DependencyProperty.Register("BucketNo", typeof(int), typeof(ccSuctionBucket),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty ScaleNoProperty =
           DependencyProperty.Register("ScaleNo", typeof(int), typeof(ccSuctionBucket),
                                       new UIPropertyMetadata(0));

        public static readonly DependencyProperty FanNoProperty =
          DependencyProperty.Register("FanNo", typeof(int), typeof(ccSuctionBucket),
                                      new UIPropertyMetadata(0));
 
        #endregion

        /// <summary>
        /// Overriding DefaultStyleKey makes WPF look up the style keyed by this type, by convention
        /// in Themes/Generic.xaml. Without it, the style for the base Control type would apply and
        /// this control's own template would not be used.
        /// </summary>
        static ccSuctionBucket()
        {
            
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSuctionBucket),
                new FrameworkPropertyMetadata(typeof(ccSuctionBucket)));
        }


        /// <summary>
        /// Runs each time a template is applied, calling the base first. The part lookup belongs
        /// here because template children do not exist before a template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // The cast throws InvalidCastException if the part exists but is not a Grid. The
                // catch below logs that exception under the DEVICE log type instead of letting it
                // escape template application.
                buttonGrid = (System.Windows.Controls.Grid)this.GetTemplateChild("PART_GridSetting");
                // A missing part comes back as null, so no handler is attached and clicks are
                // ignored without an error.
                if (buttonGrid != null)
                {
                    buttonGrid.MouseLeftButtonDown += this.buttonGrid_MouseLeftButtonDown;
                }
            }
            catch (Exception err)
            {
                Common.Log.GetIns().WriteErrorLog(err, Common.Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// Reads ScaleNo, FanNo and BucketNo at the moment of the press, so a host that changes
        /// them later gets the new values; e.g. ScaleNo 1, FanNo 2 and BucketNo 4 raise (1, 2, 4).
        /// Nothing is raised when no handler is attached.
        /// </summary>
        void buttonGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ccClick != null)
            {
                ccClick(ScaleNo,FanNo,BucketNo);
            }
        }

        #region 属性

        /// <summary>
        /// Plain wrappers over GetValue/SetValue. Bindings bypass them, so logic added here would
        /// not run for bound values.
        /// </summary>
        public CornerRadius OutsideCornerRadius
        {
            get { return (CornerRadius)GetValue(OutsideCornerRadiusProperty); }
            set { SetValue(OutsideCornerRadiusProperty, value); }
        }

        public Thickness OutsideThickness
        {
            get { return (Thickness)GetValue(OutsideThicknessProperty); }
            set { SetValue(OutsideThicknessProperty, value); }
        }

        public Brush OutsideBrush
        {
            get { return (Brush)GetValue(OutsideBrushProperty); }
            set { SetValue(OutsideBrushProperty, value); }
        }

        public CornerRadius InsideCornerRadius
        {
            get { return (CornerRadius)GetValue(InsideCornerRadiusProperty); }
            set { SetValue(InsideCornerRadiusProperty, value); }
        }

        public Thickness InsideThickness
        {
            get { return (Thickness)GetValue(InsideThicknessProperty); }
            set { SetValue(InsideThicknessProperty, value); }
        }

        public Brush InsideBrush
        {
            get { return (Brush)GetValue(InsideBrushProperty); }
            set { SetValue(InsideBrushProperty, value); }
        }

        public Brush BackgroundRow
        {
            get { return (Brush)GetValue(BackgroundRowProperty); }
            set { SetValue(BackgroundRowProperty, value); }
        }

        public Brush BackgroundRow2
        {
            get { return (Brush)GetValue(BackgroundRow2Property); }
            set { SetValue(BackgroundRow2Property, value); }
        }

        public Brush BackgroundRow3
        {
            get { return (Brush)GetValue(BackgroundRow3Property); }
            set { SetValue(BackgroundRow3Property, value); }
        }
          
        public string TitleNo
        {
            get { return (string)GetValue(TitleNoProperty); }
            set { SetValue(TitleNoProperty, value); }
        }

        public bool SettingFlag
        {
            get { return (bool)GetValue(SettingFlagProperty); }
            set { SetValue(SettingFlagProperty, value); }
        }

        public int BucketNo
        {
            get { return (int)GetValue(BucketNoProperty); }
            set { SetValue(BucketNoProperty, value); }
        }

        public int ScaleNo
        {
            get { return (int)GetValue(ScaleNoProperty); }
            set { SetValue(ScaleNoProperty, value); }
        }

        public int FanNo
        {
            get { return (int)GetValue(FanNoProperty); }
            set { SetValue(FanNoProperty, value); }
        }
 
        #endregion

    }


    /// <summary>
    /// Chooses between two images for a bool binding. The two BitmapImage objects are created once,
    /// when the type is first used, and the same instances are returned to every binding.
    /// </summary>
    public class BoolConvert : IValueConverter
    {
        static System.Windows.Media.Imaging.BitmapImage TrueImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Images/ManualButton4.png", UriKind.Relative));
        static System.Windows.Media.Imaging.BitmapImage FalseImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Images/ManualButton3.png", UriKind.Relative));

        #region IValueConverter 成员

        /// <summary>
        /// Implemented explicitly, so it is reached through IValueConverter, which is how WPF
        /// bindings call it. A null value falls back to the false image; any other non-bool value
        /// makes the unboxing cast throw InvalidCastException.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return FalseImageSource;
            bool prop = (bool)value;
            if (prop) {
                return TrueImageSource;
            }
            else {
                return FalseImageSource;
            }
        }

        /// <summary>
        /// Returns null, so the converter gives no value back to the source and fits one-way
        /// bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Picks a brush from a bool: true or null gives Blue, and false gives Yellow. A new brush is
    /// built on every call rather than shared.
    /// </summary>
    public class ForegroundConvert : IValueConverter
    {
        #region IValueConverter 成员

        /// <summary>
        /// The null check must come before the cast, because unboxing null to bool throws
        /// NullReferenceException; a non-bool value still throws InvalidCastException.
        /// </summary>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return new SolidColorBrush(System.Windows.Media.Colors.Blue);
            bool prop = (bool)value;
            if (prop)
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Blue);
            }
            else
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Yellow);
            }
        }

        /// <summary>
        /// Returns null like BoolConvert.ConvertBack, so this converter also suits one-way bindings
        /// only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
