/*
 * Code-behind for a user control whose only work is loading its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucCurrentRubberListHead.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentRubberListHead : UserControl
    {
        public ucCurrentRubberListHead()
        {
            InitializeComponent();
        }
    }
}
