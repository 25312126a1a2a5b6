/*
 * A WPF user control that exposes a collection of work order notifications as a dependency
 * property, so a parent view can set or bind the list it receives.
 */
using AutoWeighingSystem.Business.PropertyUI;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucWorkOrderList.xaml 的交互逻辑
    /// </summary>
    public partial class ucWorkOrderList: UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value is null until a parent sets or binds it.
        /// </summary>
        public static readonly DependencyProperty ListWorkOrderDetailsProperty =
            DependencyProperty.Register("ListWorkOrderDetails", typeof(ObservableCollection<WorkOrderNotify>), typeof(ucWorkOrderList));

        public ObservableCollection<WorkOrderNotify> ListWorkOrderDetails
        {
            get { return (ObservableCollection<WorkOrderNotify>)GetValue(ListWorkOrderDetailsProperty); }
            set { SetValue(ListWorkOrderDetailsProperty, value); }
        }

        public ucWorkOrderList()
        {
            InitializeComponent();
        }
    }
}
