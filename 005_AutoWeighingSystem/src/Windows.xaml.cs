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
        /// Window with an empty root grid, so it shows nothing until content is added.
        /// </summary>
        public WindowS()
        {
            InitializeComponent();

        }
    }
}
