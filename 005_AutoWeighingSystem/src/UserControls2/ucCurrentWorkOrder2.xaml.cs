/*
 * Code-behind for a second work order view that only loads its XAML and adds no properties or
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucCurrentWorkOrder2.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentWorkOrder2 : UserControl
    {
        public ucCurrentWorkOrder2()
        {
            InitializeComponent();
        }
    }
}
