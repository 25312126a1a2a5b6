/*
 * Gives the cell's XAML a bindable text value through the uText dependency property, along with a
 * plain FontColor setting of type CellFontColor.
 */
using static AutoWeighingSystem.UserControls.uc;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// SingleCell.xaml 的交互逻辑
    /// </summary>
    public partial class SingleCell : UserControl
    {
        public string uText
        {
            get { return (string)GetValue(xuText); }
            set { SetValue(xuText, value); }
        }
        public static readonly DependencyProperty xuText =
            DependencyProperty.Register("uText", typeof(string), typeof(SingleCell));

        /// <summary>
        /// FontColor is an ordinary property, so unlike uText it cannot be a binding target and
        /// raises no change notice.
        /// </summary>
        public CellFontColor FontColor { get; set; }

        public SingleCell()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
