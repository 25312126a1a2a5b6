/*
 * Shows the current batch and formula number through two string dependency properties with no
 * defaults or callbacks, so values set by code or bindings are only stored.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucBanburyFormula.xaml 的交互逻辑
    /// </summary>
    public partial class ucBanburyFormula : UserControl
    {
        public ucBanburyFormula()
        {
            InitializeComponent();
        }

        #region Dependency Properties
        /// <summary>
        /// Registers CurrentBatch under the same name as ucBanburyBatch does. Each registration is
        /// keyed by its owner type, so the two can coexist.
        /// </summary>
        public static readonly DependencyProperty xCurrentBatch =
            DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucBanburyFormula));

        public string CurrentBatch
        {
            get { return (string)GetValue(xCurrentBatch); }
            set { SetValue(xCurrentBatch, value); }
        }

        public static readonly DependencyProperty xCurrentFormulaNo =
            DependencyProperty.Register("CurrentFormulaNo", typeof(string), typeof(ucBanburyFormula));

        public string CurrentFormulaNo
        {
            get { return (string)GetValue(xCurrentFormulaNo); }
            set { SetValue(xCurrentFormulaNo, value); }
        }
        #endregion
    }

}
