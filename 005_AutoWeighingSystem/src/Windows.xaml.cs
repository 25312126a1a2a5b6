using AutoScaleEncryptDogMtd;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// Windows.xaml 的交互逻辑
    /// </summary>
    public partial class WindowS : Window
    {
        /// <summary>
        /// Window whose root grid hosts the suction (fan supply) settings control, usSuctionSetting.
        /// </summary>
        public WindowS()
        {
            InitializeComponent();

        }
    }
}
