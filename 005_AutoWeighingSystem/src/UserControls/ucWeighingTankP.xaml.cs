/*
 * Displays a tank with one text reading. WeighingValue is registered without metadata, so it
 * defaults to null, and a binding updates it without calling the CLR wrapper, which only forwards
 * to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWeighingTankP.xaml 的交互逻辑
    /// </summary>
    public partial class ucWeighingTankP : UserControl
    {
        public ucWeighingTankP()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty xWeighingValue =
        DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucWeighingTankP));
        public string WeighingValue
        {
            set
            {
                SetValue(xWeighingValue, value);
            }
            get { return (string)GetValue(xWeighingValue); }
        }
    }
}
