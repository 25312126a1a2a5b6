/*
 * Wires a rubber-weighing and mixer display panel to data objects passed in by its creator. The
 * constructor keeps each object in a field and makes it the DataContext of a named child control,
 * so that control's XAML bindings show the object's values; one machine-parameter object feeds
 * three controls.
 */
using Common;
using Mitsubishi.AutoWeighingSystem.Business;
using AutoWeighingSystem.Business.PropertyUI;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using RubberMachineParameterNotify = AutoWeighingSystem.Business.PropertyUI.CurrentRubberNotify;
using RubberMaterialNotify = AutoWeighingSystem.Business.PropertyUI.MaterialNotify;
using ProcessConfigModel = AutoWeighingSystem.Business.PropertyUI.WorkOrderProcessNotify;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls
{
    public partial class ucMitsubishiRubber : UserControl
    {
        private MixerRealTimeValueNotify MixerRealTimeValueNotify;
        private WorkOrderModel CurrentProcessWorkOrder;
        private WorkOrderModel CurrentWorkOrder;
        private RubberMachineParameterNotify RubberMachineParameterNotify;
        private MixerStateNotify MixerStateNotify;
        private System.Collections.ObjectModel.ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys;
        private ProcessConfigModel TopProcessConfig;

        private ProcessConfigModel CenterProcessConfig;

        private ProcessConfigModel BottomProcessConfig;

        public ucMitsubishiRubber(MixerRealTimeValueNotify MixerRealTimeValueNotify,
            WorkOrderModel CurrentProcessWorkOrder,
            RubberMachineParameterNotify RubberMachineParameterNotify
            , MixerStateNotify MixerStateNotify,
            System.Collections.ObjectModel.ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys,
            ProcessConfigModel TopProcessConfig,
            ProcessConfigModel CenterProcessConfig,
            ProcessConfigModel BottomProcessConfig)
        {
            // Must run first: the named controls used below are created by it.
            InitializeComponent();
            try
            {
                this.MixerRealTimeValueNotify = MixerRealTimeValueNotify;
                this.CurrentProcessWorkOrder = CurrentProcessWorkOrder;
                this.RubberMachineParameterNotify = RubberMachineParameterNotify;
                this.MixerStateNotify = MixerStateNotify;
                this.ListRubberMaterialNotifys = ListRubberMaterialNotifys;
                this.TopProcessConfig = TopProcessConfig;
                this.CenterProcessConfig = CenterProcessConfig;
                this.BottomProcessConfig = BottomProcessConfig;
                // The same machine-parameter object backs RubberScale, GumToMixer and
                // rubberGridCurrent, so all three show one state.
                RubberScale.DataContext = RubberMachineParameterNotify;
                GumToMixer.DataContext = RubberMachineParameterNotify;
                // Top, Center and Bottom configs go to MixerProcess1, 2 and 3 in that order.
                MixerProcess1.DataContext = TopProcessConfig;
                MixerProcess2.DataContext = CenterProcessConfig;
                MixerProcess3.DataContext = BottomProcessConfig;
                // An ObservableCollection raises change events, so the grid follows items added or
                // removed later.
                dgRubberlist.DataContext = ListRubberMaterialNotifys;
                rubberGridCurrent.DataContext = RubberMachineParameterNotify;
                ucBanburyWorkOrderBatch.DataContext = CurrentProcessWorkOrder;
                BanburyState.DataContext = MixerStateNotify;
                BanburyMonitor.DataContext = MixerRealTimeValueNotify;
            }
            catch (Exception ex)
            {
                // Failures are logged, not thrown, so the control is still created; contexts after
                // the failing assignment stay unset.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.胶料称量状态);
            }
        }
    }
}
