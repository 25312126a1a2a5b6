/*
 * Holds five string dependency properties for a work order: order number, formula code, formula
 * name, batch and current batch. Each is a plain GetValue/SetValue wrapper, so bindings and code
 * assignments share one store. No callbacks or defaults are registered, so each value reads null
 * until set, and nothing here reacts when a value changes.
 */
using System.Windows.Controls;
using System.Windows;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// Interaction logic for ucBanburyWorkOrder.xaml
    /// </summary>
    public partial class ucBanburyWorkOrder : UserControl
    {
        public ucBanburyWorkOrder()
        {
            // Creates the named elements from the markup. The five properties work even before
            // this call, because they live in the dependency property store rather than in those
            // elements.
            InitializeComponent();
        }

        /// <summary>
        /// 生产工单
        /// </summary>
        public static readonly DependencyProperty xWorkOrderNo = DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ucBanburyWorkOrder));
        /// <summary>
        /// 配方编码
        /// </summary>
        public static readonly DependencyProperty xFormulaNo = DependencyProperty.Register("FormulaNo", typeof(string), typeof(ucBanburyWorkOrder));
        /// <summary>
        /// 配方名称
        /// </summary>
        public static readonly DependencyProperty xFormulaName = DependencyProperty.Register("FormulaName", typeof(string), typeof(ucBanburyWorkOrder));
        /// <summary>
        /// 批次
        /// </summary>
        public static readonly DependencyProperty xBatch = DependencyProperty.Register("Batch", typeof(string), typeof(ucBanburyWorkOrder));
        /// <summary>
        /// 当前批次
        /// </summary>
        public static readonly DependencyProperty xCurrentBatch = DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucBanburyWorkOrder));


        /// <summary>
        /// 生产工单
        /// </summary>
        public string WorkOrderNo
        {
            get { return (string)GetValue(xWorkOrderNo); }
            set { SetValue(xWorkOrderNo, value); }
        }
        /// <summary>
        /// 配方编码
        /// </summary>
        public string FormulaNo
        {
            get { return (string)GetValue(xFormulaNo); }
            set { SetValue(xFormulaNo, value); }
        }
        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName
        {
            get { return (string)GetValue(xFormulaName); }
            set { SetValue(xFormulaName, value); }
        }
        /// <summary>
        /// 批次
        /// </summary>
        public string Batch
        {
            get { return (string)GetValue(xBatch); }
            set { SetValue(xBatch, value); }
        }
        /// <summary>
        /// 当前批次
        /// </summary>
        public string CurrentBatch
        {
            // Batch and CurrentBatch are independent strings; nothing here compares them or keeps
            // CurrentBatch within Batch.
            get { return (string)GetValue(xCurrentBatch); }
            set { SetValue(xCurrentBatch, value); }
        }
    }
}
