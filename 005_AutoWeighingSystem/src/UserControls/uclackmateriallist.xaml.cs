/*
 * Code-behind for one list row, with ProcessSort and Process as bindable text and two text blocks
 * recoloured by schedule state. TbColor is write-only and recolours tb01 and tb02 as soon as it is
 * set. TbStyle is only read in the Loaded handler, so it must be set before the control loads for
 * its border shape to take effect. The default style draws square outer edges with inner bottom
 * rules, and DownSide closes the row with rounded bottom corners.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucLackMaterialList.xaml 的交互逻辑
    /// </summary>
    public partial class ucLackMaterialList : UserControl
    {

        // Using a DependencyProperty as the backing store for ProcessSort.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xProcessSort =
            DependencyProperty.Register("ProcessSort", typeof(string), typeof(ucLackMaterialList));

        // Using a DependencyProperty as the backing store for Process.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xProcess =
            DependencyProperty.Register("Process", typeof(string), typeof(ucLackMaterialList));



        /// <summary>
        /// ProcessSort 
        /// </summary>

        public string ProcessSort
        {
            get { return (string)GetValue(xProcessSort); }
            set { SetValue(xProcessSort, value); }
        }

        public string Process
        {
            get { return (string)GetValue(xProcess); }
            set { SetValue(xProcess, value); }
        }

        public ucLackMaterialList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain CLR property with no change notification, so changing it after Loaded does not
        /// redraw the borders.
        /// </summary>
        public uc.UserControlStyles TbStyle { get; set; }


        public uc.WoScheduleColor TbColor
        {
            set
            {
                // Any value other than Waiting, Running and Finished leaves the current foreground
                // brushes unchanged.
                switch (value)
                {

                    // Waiting and Running use explicit RGB values and Finished uses white; in each
                    // case tb01 and tb02 get the same colour.
                    case uc.WoScheduleColor.Waiting:
                        tb01.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));//黄色
                        tb02.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(230, 146, 4));//黄色
                        break;

                    case uc.WoScheduleColor.Running:
                        tb01.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(18, 250, 177));//绿色
                        tb02.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(18, 250, 177));//绿色
                        break;

                    case uc.WoScheduleColor.Finished:
                        tb01.Foreground = new SolidColorBrush(Colors.White);//白色
                        tb02.Foreground = new SolidColorBrush(Colors.White);//白色
                        break;
                }

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The default branch runs for every value except DownSide, including the enum's
            // default value.
            switch (TbStyle)
            {
                default:
                    // Only the left edge of bd110 and the right edge of bd112 are drawn, and the
                    // bottom line comes from the inner borders bd210 and bd212, with all corners
                    // square.
                    bd110.BorderThickness = new Thickness(2, 0, 0, 0);//左 上 右 下 
                    bd110.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd210.BorderThickness = new Thickness(0, 0, 0, 2);//左 上 右 下 
                    bd210.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd210.Margin = new Thickness(3, 0, 0, 0);

                    bd112.BorderThickness = new Thickness(0, 0, 2, 0);//左 上 右 下 
                    bd112.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd212.BorderThickness = new Thickness(0, 0, 0, 2);//左 上 右 下 
                    bd212.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd212.Margin = new Thickness(1, 0, 3, 0);
                    break;

                case uc.UserControlStyles.DownSide:
                    // DownSide moves the bottom line onto the outer borders, rounds their bottom
                    // corners by 3 and removes the inner rules. The inner margins gain 3 at the
                    // bottom.
                    bd110.BorderThickness = new Thickness(2, 0, 0, 2);//左 上 右 下 
                    bd110.CornerRadius = new CornerRadius(0, 0, 0, 3);
                    bd210.BorderThickness = new Thickness(0, 0, 0, 0);//左 上 右 下 
                    bd210.CornerRadius = new CornerRadius(0, 0, 0, 3);
                    bd210.Margin = new Thickness(3, 0, 0, 3);

                    bd112.BorderThickness = new Thickness(0, 0, 2, 2);//左 上 右 下 
                    bd112.CornerRadius = new CornerRadius(0, 0, 3, 0);
                    bd212.BorderThickness = new Thickness(0, 0, 0, 0);//左 上 右 下 
                    bd212.CornerRadius = new CornerRadius(0, 0, 3, 0);
                    bd212.Margin = new Thickness(1, 0, 3, 3);
                    break;
            }
        }


    }
}
