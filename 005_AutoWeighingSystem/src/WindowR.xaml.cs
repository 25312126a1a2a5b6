using System.Windows;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WindowR.xaml 的交互逻辑
    /// </summary>
    public partial class WindowR : Window
    {
        /// <summary>
        /// Layout comes only from WindowR.xaml, which defines an empty grid.
        /// </summary>
        public WindowR()
        {
            InitializeComponent();
            
        }
    }
}
