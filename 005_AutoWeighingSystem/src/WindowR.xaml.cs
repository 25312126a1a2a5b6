using System.Windows;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WindowR.xaml 的交互逻辑
    /// </summary>
    public partial class WindowR : Window
    {
        /// <summary>
        /// Layout comes only from WindowR.xaml, which hosts the helix fill-run control (HelixFillRun).
        /// </summary>
        public WindowR()
        {
            InitializeComponent();
            
        }
    }
}
