using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucRubberWorkOrder.xaml 的交互逻辑
    /// </summary>
    public partial class ucRubberWorkOrder : UserControl
    {
        // Using a DependencyProperty as the backing store for WorkOrder.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xWorkOrderNo = DependencyProperty.Register(nameof(WorkOrderNo), typeof(string), typeof(ucRubberWorkOrder));


        /// <summary>
        /// 胶料工单号
        /// </summary>
        public string WorkOrderNo
        {
            // Every text box binds to this control through RelativeSource, so the values show
            // whatever DataContext the host sets. All five properties default to null, which shows
            // as an empty box.
            get { return (string)GetValue(xWorkOrderNo); }
            set
            {
                SetValue(xWorkOrderNo, value);
            }
        }

        // Using a DependencyProperty as the backing store for FormulaCode.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xFormulaNo = DependencyProperty.Register(nameof(FormulaNo), typeof(string), typeof(ucRubberWorkOrder));

        /// <summary>
        /// 自动配方编号
        /// </summary>
        public string FormulaNo
        {
            get { return (string)GetValue(xFormulaNo); }
            set
            {
                SetValue(xFormulaNo, value);
            }
        }
        // Using a DependencyProperty as the backing store for FormulaName.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xFormulaName = DependencyProperty.Register(nameof(FormulaName), typeof(string), typeof(ucRubberWorkOrder));

        /// <summary>
        /// 自动配方名称
        /// </summary>
        public string FormulaName
        {
            get { return (string)GetValue(xFormulaName); }
            set
            {
                SetValue(xFormulaName, value);
            }
        }

        // Using a DependencyProperty as the backing store for BatchWeight.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xBatch = DependencyProperty.Register(nameof(Batch), typeof(string), typeof(ucRubberWorkOrder));

        /// <summary>
        /// 批重
        /// </summary>
        public string Batch
        {
            // Kept as a string, so the batch weight is shown exactly as supplied, with units and
            // format chosen by the caller.
            get { return (string)GetValue(xBatch); }
            set
            {
                SetValue(xBatch, value);
            }
        }

        // Using a DependencyProperty as the backing store for ProduceCurrentPreparInfo.  
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xCurrentBatch = DependencyProperty.Register(nameof(CurrentBatch), typeof(string), typeof(ucRubberWorkOrder));

        /// <summary>
        /// 胶料料平台当前任务信息
        /// </summary>
        public string CurrentBatch
        {
            // Shown in the 当前任务 row as given, with no parsing or formatting.
            get { return (string)GetValue(xCurrentBatch); }
            set
            {
                SetValue(xCurrentBatch, value);
            }
        }

        /// <summary>
        /// 胶料工单信息
        /// </summary>
        public ucRubberWorkOrder()
        {
            InitializeComponent();
        }
    }
}
