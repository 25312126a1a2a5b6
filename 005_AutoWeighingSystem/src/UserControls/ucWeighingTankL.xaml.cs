/*
 * Displays a tank with one text reading. WeighingValue is a string dependency property with no
 * metadata, so it starts as null, and its CLR wrapper only forwards to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucWeighingTankL.xaml 的交互逻辑
    /// </summary>
    public partial class ucWeighingTankL : UserControl
    {
        public ucWeighingTankL()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty xWeighingValue =
        DependencyProperty.Register("WeighingValue", typeof(string), typeof(ucWeighingTankL));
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
