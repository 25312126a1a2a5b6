/*
 * A view with no code-behind logic; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucWorkingMaterial.xaml 的交互逻辑
    /// </summary>
    public partial class ucWorkingMaterial : UserControl
    {
        public ucWorkingMaterial()
        {
            InitializeComponent();
        }
    }
}
