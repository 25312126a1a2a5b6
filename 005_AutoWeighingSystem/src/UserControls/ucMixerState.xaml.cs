/*
 * Shows three mixer signals as on or off images. Each signal has a registered property for binding
 * and an attached GradeN property that holds the value. A change to the bound property runs its
 * callback, which calls the CLR setter, and the setter stores the value in GradeN and swaps the
 * image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucMixerState.xaml 的交互逻辑
    /// </summary>
    public partial class ucMixerState : UserControl
    {
        public ucMixerState()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both images are static, so every instance shares the same two bitmaps; true shows the on
        /// image and false the off image.
        /// </summary>
        static BitmapImage LaserOnImageSource = new BitmapImage(new Uri("../Images/G-on.png", UriKind.Relative));
        static BitmapImage LaserOffImageSource = new BitmapImage(new Uri("../Images/G-off.png", UriKind.Relative));

        /// <summary>
        /// Attached holder for the ShangDingShuan value, default false.
        /// </summary>
        public static readonly DependencyProperty GradeProperty1 =
     DependencyProperty.RegisterAttached("Grade1",
     typeof(bool),
     typeof(ucMixerState),
     new UIPropertyMetadata(false)
         );
        /// <summary>
        /// The callback fires only when the value changes, so with the default false this code sets
        /// no image until the first change.
        /// </summary>
        public static readonly DependencyProperty xShangDingShuan = DependencyProperty.Register("ShangDingShuan",
            typeof(bool),
            typeof(ucMixerState),//所有者  
            new PropertyMetadata(false, (p, args) =>
            {
                ucMixerState owner = (ucMixerState)p;
                owner.ShangDingShuan = (bool)args.NewValue;
            })
            );
        /// <summary>
        /// Reads and writes Grade1 rather than the bound property; setting this property directly
        /// leaves the bound value untouched.
        /// </summary>
        public bool ShangDingShuan
        {
            get { return (bool)(GetValue(GradeProperty1)); }
            set
            {
                SetValue(GradeProperty1, value);
                // Any exception while setting the image is discarded, so the stored value still
                // changes.
                try
                {
                    imgShangDingShuan.Source = value ? LaserOnImageSource : LaserOffImageSource;
                }
                catch (Exception ex)
                {


                }
            }
        }

        public static readonly DependencyProperty GradeProperty2 =
           DependencyProperty.RegisterAttached("Grade2",
           typeof(bool),
           typeof(ucMixerState),
           new UIPropertyMetadata(false)
           );
        /// <summary>
        /// Same pattern as ShangDingShuan, driving imgRuJiaoMen through Grade2.
        /// </summary>
        public static readonly DependencyProperty xRuJiaoMen = DependencyProperty.Register("RuJiaoMen",
            typeof(bool),
            typeof(ucMixerState),//所有者  
            new PropertyMetadata(false, (p, args) =>
            {
                ucMixerState owner = (ucMixerState)p;
                owner.RuJiaoMen = (bool)args.NewValue;
            })
            );
        public bool RuJiaoMen
        {
            get { return (bool)(GetValue(GradeProperty2)); }
            set
            {
                SetValue(GradeProperty2, value);
                try
                {
                    imgRuJiaoMen.Source = value ? LaserOnImageSource : LaserOffImageSource;
                }
                catch (Exception ex)
                {


                }
            }
        }

        public static readonly DependencyProperty GradeProperty3 =
           DependencyProperty.RegisterAttached("Grade3",
           typeof(bool),
           typeof(ucMixerState),
           new UIPropertyMetadata(false)
           );
        /// <summary>
        /// Same pattern again, driving imgPaiLiao through Grade3.
        /// </summary>
        public static readonly DependencyProperty xPaiLiao = DependencyProperty.Register("PaiLiao",
            typeof(bool),
            typeof(ucMixerState),//所有者  
            new PropertyMetadata(false, (p, args) =>
            {
                ucMixerState owner = (ucMixerState)p;
                owner.PaiLiao = (bool)args.NewValue;
            })
            );
        public bool PaiLiao
        {
            get { return (bool)(GetValue(GradeProperty3)); }
            set
            {
                SetValue(GradeProperty3, value);
                try
                {
                    imgPaiLiao.Source = value ? LaserOnImageSource : LaserOffImageSource;
                }
                catch (Exception ex)
                {


                }
            }
        }

    }
}
