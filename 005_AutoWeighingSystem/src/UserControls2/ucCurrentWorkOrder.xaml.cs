/*
 * Displays the current work order's header fields: title, work order number, formula number and
 * name, batch and current batch. Each is a string dependency property with no metadata, so the
 * XAML can bind to it and it defaults to null. There are no callbacks or other logic, so setting a
 * value only updates whatever is bound to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucCurrentWorkOrder.xaml 的交互逻辑
    /// </summary>
    public partial class ucCurrentWorkOrder : UserControl
    {
        public ucCurrentWorkOrder()
        {
            InitializeComponent();
        }
        #region 依赖属性
        public string Title
        {
            get { return (string)GetValue(xTitle); }
            set { SetValue(xTitle, value); }
        }

        /// <summary>
        /// Registered with this control as owner and with no default, so Title stays null until a
        /// value or binding supplies one.
        /// </summary>
        public static readonly DependencyProperty xTitle =
            DependencyProperty.Register("Title", typeof(string), typeof(ucCurrentWorkOrder));

        public string WorkOrderNo
        {
            get { return (string)GetValue(xWorkOrderNo); }
            set { SetValue(xWorkOrderNo, value); }
        }

        public static readonly DependencyProperty xWorkOrderNo =
            DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ucCurrentWorkOrder));

        public string FormulaNo
        {
            get { return (string)GetValue(xFormulaNo); }
            set { SetValue(xFormulaNo, value); }
        }

        public static readonly DependencyProperty xFormulaNo =
            DependencyProperty.Register("FormulaNo", typeof(string), typeof(ucCurrentWorkOrder));

        public string FormulaName
        {
            get { return (string)GetValue(xFormulaName); }
            set { SetValue(xFormulaName, value); }
        }

        public static readonly DependencyProperty xFormulaName =
            DependencyProperty.Register("FormulaName", typeof(string), typeof(ucCurrentWorkOrder));

        /// <summary>
        /// Batch and CurrentBatch are held as strings, so any counting or comparison of batches has
        /// to parse them first.
        /// </summary>
        public string Batch
        {
            get { return (string)GetValue(xBatch); }
            set { SetValue(xBatch, value); }
        }

        public static readonly DependencyProperty xBatch =
            DependencyProperty.Register("Batch", typeof(string), typeof(ucCurrentWorkOrder));

        public string CurrentBatch
        {
            get { return (string)GetValue(xCurrentBatch); }
            set { SetValue(xCurrentBatch, value); }
        }

        public static readonly DependencyProperty xCurrentBatch =
            DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucCurrentWorkOrder));
        #endregion
        }
}
