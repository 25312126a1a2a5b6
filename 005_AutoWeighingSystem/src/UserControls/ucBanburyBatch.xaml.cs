/*
 * Shows the current Banbury batch through one string dependency property, CurrentBatch, which has
 * no default value and no change callback, so setting it only stores the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucBanburyBatch.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyBatch : UserControl
    {
        public ucBanburyBatch()
        {
            InitializeComponent();
        }

        #region Dependency Properties
        public static readonly DependencyProperty xCurrentBatch =
            DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucBanburyBatch));

        public string CurrentBatch
        {
            get { return (string)GetValue(xCurrentBatch); }
            set { SetValue(xCurrentBatch, value); }
        }
        #endregion
    }

}
