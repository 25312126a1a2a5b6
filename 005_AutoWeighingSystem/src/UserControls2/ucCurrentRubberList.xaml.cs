/*
 * Shows one material line (number, name, barcode, set value and actual value) and recolors its
 * text blocks to reflect either a metering state or a work order schedule color. The string values
 * are plain dependency properties for binding. MeteringState is split across two registrations:
 * bindings write the "MeteringState" property, whose change callback calls the CLR setter, which
 * stores the value in the property registered as "Grade" and repaints the tb00–tb04 and
 * ntb00–ntb04 foregrounds. TbColor is a write-only setter that repaints only the first four pairs,
 * using the same palette.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static AutoWeighingSystem.UserControls.uc;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucCurrentRubberList.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentRubberList : UserControl
    {
        
        public ucCurrentRubberList()
        {
            InitializeComponent();
           
        }

        #region 依赖属性
        public string MaterialNo
        {
            get { return (string)GetValue(xMaterialNo); }
            set { SetValue(xMaterialNo, value); }
        }

        /// <summary>
        /// The string dependency properties in this class have no metadata, so each defaults to
        /// null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty xMaterialNo =
            DependencyProperty.Register("MaterialNo", typeof(string), typeof(ucCurrentRubberList));


        public string MaterialName
        {
            get { return (string)GetValue(xMaterialName); }
            set { SetValue(xMaterialName, value); }
        }

        public static readonly DependencyProperty xMaterialName =
            DependencyProperty.Register("MaterialName", typeof(string), typeof(ucCurrentRubberList));

        public string SettingValue
        {
            get { return (string)GetValue(xSettingValue); }
            set { SetValue(xSettingValue, value); }
        }

        public static readonly DependencyProperty xSettingValue =
            DependencyProperty.Register("SettingValue", typeof(string), typeof(ucCurrentRubberList));

        public string ActualValue
        {
            get { return (string)GetValue(xActualValue); }
            set { SetValue(xActualValue, value); }
        }

        public static readonly DependencyProperty xActualValue =
            DependencyProperty.Register("ActualValue", typeof(string), typeof(ucCurrentRubberList));

        /// <summary>
        /// Backing store that the MeteringState CLR property reads and writes. It is registered
        /// under the name "Grade" with default 0 and has no callback, so the setter's SetValue on
        /// it does not loop back into the setter.
        /// </summary>
        public static readonly DependencyProperty MeteringStateProperty =
            DependencyProperty.RegisterAttached("Grade", typeof(int), 
            typeof(ucCurrentRubberList), new PropertyMetadata(0));

        /// <summary>
        /// The property that bindings and XAML target as "MeteringState". WPF sets dependency
        /// properties directly without calling the CLR wrapper, so this callback forwards the new
        /// value to the setter to get the recoloring. The callback fires only when the value
        /// changes, so a first value of 0, equal to the default, repaints nothing and leaves the
        /// XAML colors in place.
        /// </summary>
        public static readonly DependencyProperty xMeteringState =
            DependencyProperty.Register("MeteringState", typeof(int), typeof(ucCurrentRubberList),
            new PropertyMetadata(0, new PropertyChangedCallback((DependencyObject p, DependencyPropertyChangedEventArgs args) =>
            {
                ucCurrentRubberList uc = (ucCurrentRubberList)p;
                uc.MeteringState = (int)args.NewValue;
            })));
        /// <summary>
        /// The getter reads the "Grade" store, not xMeteringState. A direct assignment in code
        /// updates only the "Grade" store, so the two hold the same number only after a change has
        /// come through the callback.
        /// </summary>
        public int MeteringState
        {
            get { return (int)GetValue(MeteringStateProperty); }
            set
            {
                SetValue(MeteringStateProperty, value);
                Color thisColor = Colors.Black;
                // Values map to colors as follows: 0 is white, 1 is cyan (0,255,255) and 2 is
                // orange (255,102,0). Any other value is still stored but leaves the current
                // foregrounds unchanged. Each text block gets its own new brush.
                switch (value)
                {
                    case 0:
                        thisColor = Colors.White;
                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);
                        tb04.Foreground = new SolidColorBrush(thisColor);
                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);
                        ntb04.Foreground = new SolidColorBrush(thisColor);

                        break;
                    case 1:
                        thisColor = Color.FromRgb(0, 255, 255);//浅蓝色
                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);
                        tb04.Foreground = new SolidColorBrush(thisColor);
                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);
                        ntb04.Foreground = new SolidColorBrush(thisColor);

                        break;
                    case 2:
                        thisColor = Color.FromRgb(255, 102, 0);//浅橙色
                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);
                        tb04.Foreground = new SolidColorBrush(thisColor);
                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);
                        ntb04.Foreground = new SolidColorBrush(thisColor);

                        break;
                    default:
                        break;

                }
            }
        }

        public string MaterialBarcode
        {
            get { return (string)GetValue(xMaterialBarcode); }
            set { SetValue(xMaterialBarcode, value); }
        }

        public static readonly DependencyProperty xMaterialBarcode =
            DependencyProperty.Register("MaterialBarcode", typeof(string), typeof(ucCurrentRubberList));

        /// <summary>
        /// A plain CLR auto-property, not a dependency property, so it cannot be a binding target,
        /// and nothing in this class reads it.
        /// </summary>
        public UserControlStyles TbStyle
        {
            get; set;
        }
        /// <summary>
        /// Write-only: there is no getter, so the value is not kept. It uses the same colors as
        /// MeteringState, with Waiting orange like 2, Running cyan like 1 and Finished white like
        /// 0. It repaints only tb00–tb03 and ntb00–ntb03, so tb04 and ntb04 keep whatever color
        /// they had. Enum values outside these three change nothing.
        /// </summary>
        public WoScheduleColor TbColor
        {
            set
            {
                Color thisColor = Colors.Black;
                switch (value)
                {
                    case WoScheduleColor.Waiting:
                        thisColor = Color.FromRgb(255, 102, 0);//浅橙色

                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);

                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);

                        break;
                    case WoScheduleColor.Running:
                        thisColor = Color.FromRgb(0, 255, 255);//浅蓝色
                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);

                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);

                        break;
                    case WoScheduleColor.Finished:
                        thisColor = Colors.White;
                        tb00.Foreground = new SolidColorBrush(thisColor);
                        tb01.Foreground = new SolidColorBrush(thisColor);
                        tb02.Foreground = new SolidColorBrush(thisColor);
                        tb03.Foreground = new SolidColorBrush(thisColor);

                        ntb00.Foreground = new SolidColorBrush(thisColor);
                        ntb01.Foreground = new SolidColorBrush(thisColor);
                        ntb02.Foreground = new SolidColorBrush(thisColor);
                        ntb03.Foreground = new SolidColorBrush(thisColor);

                        break;
                }
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
