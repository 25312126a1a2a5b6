/*
 * Code-behind for a WPF user control that only loads its XAML; everything it shows comes through
 * bindings on its DataContext.
 */
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucSoftDogState.xaml 的交互逻辑：加密狗状态（DataContext 为 RealTimeSoftDogNotify）
    /// </summary>
    public partial class ucSoftDogState : UserControl
    {
        public ucSoftDogState()
        {
            InitializeComponent();
        }
    }
}
