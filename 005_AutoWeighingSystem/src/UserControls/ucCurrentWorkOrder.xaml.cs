using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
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

        // Using a DependencyProperty as the backing store for WorkOrderNo.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xWorkOrderNo =
            DependencyProperty.Register("WorkOrderNo", typeof(string), typeof(ucCurrentWorkOrder));

        /// <summary>
        /// tbWorkOrder binds to this through the UserControl ancestor, so the panel shows it
        /// whatever the DataContext is. No default is registered, so it starts null and the cell
        /// stays blank until set.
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

        // Using a DependencyProperty as the backing store for Batch.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty xBatch =
            DependencyProperty.Register("Batch", typeof(string), typeof(ucCurrentWorkOrder));

        /// <summary>
        /// Planned batch count, held as text and shown exactly as given; nothing checks that it is
        /// a number.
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
            DependencyProperty.Register("CurrentBatch", typeof(string), typeof(ucCurrentWorkOrder));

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
