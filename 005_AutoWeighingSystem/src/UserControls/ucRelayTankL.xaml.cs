/*
 * Code-behind for a display-only control: it only builds its XAML content and has no properties or
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucRelayTankL.xaml 的交互逻辑
    /// </summary>
    public partial class ucRelayTankL : UserControl
    {
        public ucRelayTankL()
        {
            InitializeComponent();
        }
    }
}
