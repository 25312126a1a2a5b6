/*
 * Wraps an alarm list view and exposes its AlarmNotify items as the ListMachineAlarmDetails
 * dependency property, so a parent view can bind an observable collection of alarms to it.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls2
{
    /// <summary>
    /// ucAlarmList.xaml 的交互逻辑
    /// </summary>
    public partial class ucAlarmList : UserControl
    {
        public ucAlarmList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the value is null until a collection is assigned or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty ListMachineAlarmDetailsProperty = DependencyProperty.Register("ListMachineAlarmDetails", typeof(System.Collections.ObjectModel.ObservableCollection<AlarmNotify>), typeof(ucAlarmList));//datagrid
        public System.Collections.ObjectModel.ObservableCollection<AlarmNotify> ListMachineAlarmDetails
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<AlarmNotify>)GetValue(ListMachineAlarmDetailsProperty); }
            set { SetValue(ListMachineAlarmDetailsProperty, value); }
        }
    }
}
