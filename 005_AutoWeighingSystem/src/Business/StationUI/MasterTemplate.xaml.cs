/*
 * WPF user control whose code-behind only loads its XAML-defined layout; its unload, resize and
 * button click handlers have empty bodies, so those events change nothing here.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// masterTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTemplate : UserControl
    {
        public MasterTemplate()
        {
            // Builds the controls declared in the paired XAML markup; named elements stay null
            // until this call runs.
            InitializeComponent();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
        
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            
        }
        private void btnManual_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
