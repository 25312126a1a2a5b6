using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucCurrentWorkOrder2.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentWorkOrder2 : UserControl
    {
        public ucCurrentWorkOrder2()
        {
            InitializeComponent();
        }

        // Using a DependencyProperty as the backing store for WorkOrderNo.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xWorkOrderNo =
            DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ucCurrentWorkOrder2));

        /// <summary>
        /// These cells bind through the UserControl ancestor, so they ignore the DataContext. None
        /// of these properties registers a default, so each starts null and its cell stays blank
        /// until set.
        /// </summary>
        public string WorkOrderNo
        {
            get
            {
                return (string)GetValue(xWorkOrderNo);
            }
            set
            {
                SetValue(xWorkOrderNo, value);
            }
        }

        // Using a DependencyProperty as the backing store for FormulaNo.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xFormulaNo =
            DependencyProperty.Register("FormulaNo", typeof(string), typeof(ucCurrentWorkOrder2));

        public string FormulaNo
        {
            get
            {
                return (string)GetValue(xFormulaNo);
            }
            set
            {
                SetValue(xFormulaNo, value);
            }
        }

        // Using a DependencyProperty as the backing store for Batch.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xBatch =
            DependencyProperty.Register("Batch", typeof(string), typeof(ucCurrentWorkOrder2));

        /// <summary>
        /// Batch and CurrentBatch share one row as Batch/CurrentBatch, with the planned count
        /// first, so 12 and 5 show as 12/5. While either is null that side is empty, which leaves
        /// 12/.
        /// </summary>
        public string Batch
        {
            get
            {
                return (string)GetValue(xBatch);
            }
            set
            {
                SetValue(xBatch, value);
            }
        }

        // Using a DependencyProperty as the backing store for CurrentBatch.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xCurrentBatch =
            DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucCurrentWorkOrder2));

        public string CurrentBatch
        {
            get
            {
                return (string)GetValue(xCurrentBatch);
            }
            set
            {
                SetValue(xCurrentBatch, value);
            }
        }
    }
}
