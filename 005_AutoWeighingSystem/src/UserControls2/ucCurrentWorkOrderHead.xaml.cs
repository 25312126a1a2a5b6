/*
 * Code-behind for the work order header view, which only loads its XAML and has no properties or
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucCurrentWorkOrderHead.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentWorkOrderHead : UserControl
    {
        public ucCurrentWorkOrderHead()
        {
            InitializeComponent();
        }
    }
}
