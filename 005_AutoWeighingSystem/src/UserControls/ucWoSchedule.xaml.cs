/*
 * Shows one row of three text cells whose border shape and text colour come from plain properties.
 * Callers set TbStyle, TbColor and the three C*Text values first. When the Loaded handler runs, it
 * reshapes the outer and inner borders for the chosen style and then calls BindData to colour and
 * fill the texts. These are ordinary CLR properties with no change notification, so later changes
 * appear only if BindData is called again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWoSchedule.xaml 的交互逻辑
    /// </summary>
    public partial class ucWoSchedule : UserControl
    {
        public ucWoSchedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read only in UserControl_Loaded; any value other than DownSide gets the Default layout.
        /// </summary>
        public uc.UserControlStyles TbStyle { get; set; }
        /// <summary>
        /// Read by BindData; a value other than Finished, Running or Waiting leaves the current
        /// foreground unchanged.
        /// </summary>
        public uc.WoScheduleColor TbColor { get; set; }
        /// <summary>
        /// C0Text, C1Text and C2Text are copied into tb01, tb02 and tb03 in that order by BindData.
        /// </summary>
        public string C0Text { get; set; }
        public string C1Text { get; set; }
        public string C2Text { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {            
            switch (TbStyle)
            {
                // DownSide closes the bottom edge: the outer borders draw a 2-px bottom line, with
                // a 2-px left edge on bd001 and a 2-px right edge on bd003, and the two outermost
                // bottom corners are rounded by 3. The inner borders draw no lines and get a
                // bottom margin of 3, so they sit above that outer line.
                case uc.UserControlStyles.DownSide:
                    bd001.BorderThickness = new Thickness(2, 0, 0, 2);
                    bd001.CornerRadius = new CornerRadius(0, 0, 0, 3);
                    bd011.BorderThickness = new Thickness(0, 0, 0, 0);
                    bd011.CornerRadius = new CornerRadius(0, 0, 0, 3);
                    bd011.Margin = new Thickness(3, 0, 0, 3);
                    bd002.BorderThickness = new Thickness(0, 0, 0, 2);
                    bd002.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd012.BorderThickness = new Thickness(0, 0, 0, 0);
                    bd012.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd012.Margin = new Thickness(1, 0, 0, 3);
                    bd003.BorderThickness = new Thickness(0, 0, 2, 2);
                    bd003.CornerRadius = new CornerRadius(0, 0, 3, 0);
                    bd013.BorderThickness = new Thickness(0, 0, 0, 0);
                    bd013.CornerRadius = new CornerRadius(0, 0, 3, 0);
                    bd013.Margin = new Thickness(1, 0, 3, 3);
                    break;
                case uc.UserControlStyles.Default:
                // Default draws only the outer side edges (2 px left on bd001, 2 px right on
                // bd003); each inner border draws its own 2-px bottom line, with square corners
                // and no bottom margin.
                default:
                    bd001.BorderThickness = new Thickness(2, 0, 0, 0);
                    bd001.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd011.BorderThickness = new Thickness(0, 0, 0, 2);
                    bd011.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd011.Margin = new Thickness(3, 0, 0, 0);
                    bd002.BorderThickness = new Thickness(0, 0, 0, 0);
                    bd002.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd012.BorderThickness = new Thickness(0, 0, 0, 2);
                    bd012.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd012.Margin = new Thickness(1, 0, 0, 0);
                    bd003.BorderThickness = new Thickness(0, 0, 2, 0);
                    bd003.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd013.BorderThickness = new Thickness(0, 0, 0, 2);
                    bd013.CornerRadius = new CornerRadius(0, 0, 0, 0);
                    bd013.Margin = new Thickness(1, 0, 3, 0);
                    break;
            }
            // Runs after the layout so the texts and colours are set on first display.
            BindData();
        }

        /// <summary>
        /// Public so a caller can refresh colour and texts after changing TbColor or the C*Text
        /// values; it leaves the border layout alone.
        /// </summary>
        public void BindData()
        {            
            switch (TbColor)
            {
                case uc.WoScheduleColor.Finished:
                    tb01.Foreground = new SolidColorBrush(Colors.White);
                    tb02.Foreground = new SolidColorBrush(Colors.White);
                    tb03.Foreground = new SolidColorBrush(Colors.White);
                    break;
                case uc.WoScheduleColor.Running:
                    tb01.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
                    tb02.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
                    tb03.Foreground = new SolidColorBrush(Color.FromRgb(18, 250, 177));
                    break;
                case uc.WoScheduleColor.Waiting:
                    tb01.Foreground = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                    tb02.Foreground = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                    tb03.Foreground = new SolidColorBrush(Color.FromRgb(230, 146, 4));
                    break;
                default:
                    break;
            }
            
            tb01.Text = C0Text;
            tb02.Text = C1Text;
            tb03.Text = C2Text;
        }
    }
}
