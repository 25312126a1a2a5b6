/*
 * Code-behind for a header control that only loads its markup and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWoScheduleHead.xaml 的交互逻辑
    /// </summary>
    public partial class ucWoScheduleHead : UserControl
    {
        public ucWoScheduleHead()
        {
            InitializeComponent();
        }
    }
}
