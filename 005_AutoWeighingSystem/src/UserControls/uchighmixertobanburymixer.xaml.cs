/*
 * Code-behind for a control that only loads its XAML layout and adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucHighMixerToBanburyMixer.xaml 的交互逻辑
    /// </summary>
    public partial class ucHighMixerToBanburyMixer : UserControl
    {
        public ucHighMixerToBanburyMixer()
        {
            InitializeComponent();
        }


    }
}
