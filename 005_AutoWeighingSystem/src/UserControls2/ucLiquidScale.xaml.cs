/*
 * On load, hides four named elements when Common.Mtd.MachineType is 0 or 1 and leaves them visible
 * for any other value. Any exception is shown in a message box instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucLiquidScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucLiquidScale : UserControl
    {
        public ucLiquidScale()
        {
            InitializeComponent();
        }

        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //L称量电池
                if (Common.Mtd.MachineType == 0 || Common.Mtd.MachineType == 1)
                {
                    // Hidden rather than Collapsed keeps the space these elements take, so the
                    // surrounding layout does not shift.
                    vbv1.Visibility = Visibility.Hidden;
                    bd1v1.Visibility = Visibility.Hidden;
                    bd2v1.Visibility = Visibility.Hidden;
                    vbv2.Visibility = Visibility.Hidden;
                }          
            }
            catch (Exception se)
            {
                MessageBox.Show(se.Message);
            }
        }
    }
}
