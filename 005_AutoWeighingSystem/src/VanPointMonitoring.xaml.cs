/*
 * Window that, once loaded, creates the business-layer monitoring object and points the
 * gdPointMonit grid's data context at its machine parameters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;

namespace AutoWeighingSystem
{
    /// <summary>
    /// VanPointMonitoring.xaml 的交互逻辑
    /// </summary>
    public partial class VanPointMonitoring : Window
    {
        /// <summary>
        /// Null until Window_Loaded runs, so code that reads it before then gets null.
        /// </summary>
        Mitsubishi.AutoWeighingSystem.Business.CustomMachine.VanPointMonitoring ct;
        public VanPointMonitoring()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ct = new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.VanPointMonitoring();
            // Bindings inside gdPointMonit resolve their paths against MachineParametersNotify
            // instead of the window.
            gdPointMonit.DataContext = ct.MachineParametersNotify;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
