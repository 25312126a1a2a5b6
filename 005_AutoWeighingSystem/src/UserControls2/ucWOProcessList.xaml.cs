/*
 * Shows the detail rows of a work order's process steps, held in one bindable collection property.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucWOProcessList.xaml 的交互逻辑
    /// </summary>
    public partial class ucWOProcessList : UserControl
    {

        /// <summary>
        /// Registered without metadata, so the value is null until a collection is set or bound.
        /// Replacing the collection notifies as a property change, while adds and removes are
        /// signalled by the ObservableCollection itself.
        /// </summary>
        public static readonly DependencyProperty ListWOProcessDetailsProperty
     = DependencyProperty.Register(nameof(ListWOProcessDetails), typeof(ObservableCollection<WorkOrderProcessNotify>), typeof(ucWOProcessList));
        /// <summary>
        /// 工步步骤详细信息
        /// </summary>
        public ObservableCollection<WorkOrderProcessNotify> ListWOProcessDetails
        {

            get { return (ObservableCollection<WorkOrderProcessNotify>)GetValue(ListWOProcessDetailsProperty); }
            set
            {
                SetValue(ListWOProcessDetailsProperty, value);
            }

        }
        /// <summary>
        /// 工步步骤详细信息
        /// </summary>
        public ucWOProcessList()
        {
            InitializeComponent();
        }
    }
}
