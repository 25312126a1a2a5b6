/*
 * Binds the rubber and mixer panels of this view to the notify objects passed to the constructor,
 * with no timers or queries of its own. Several panels share one object, so they show the same
 * instance, and any setup error is logged rather than thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.PropertyUI;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using RubberMachineParameterNotify = AutoWeighingSystem.Business.PropertyUI.CurrentRubberNotify;
using RubberMaterialNotify = AutoWeighingSystem.Business.PropertyUI.MaterialNotify;
using ProcessConfigModel = AutoWeighingSystem.Business.PropertyUI.WorkOrderProcessNotify;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;
using System.Collections.ObjectModel;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucOPCRubber.xaml 的交互逻辑
    /// </summary>
    public partial class ucOPCRubber : UserControl
    {
        /// <summary>
        /// References kept from the constructor; the panels read the data through their
        /// DataContext, not through these fields.
        /// </summary>
        private MixerRealTimeValueNotify MixerRealTimeValueNotify;
        private WorkOrderModel CurrentProcessWorkOrder;
        private WorkOrderModel CurrentWorkOrder;
        private RubberMachineParameterNotify RubberMachineParameterNotify;
        private MixerStateNotify MixerStateNotify;
        private ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys;
        private ProcessConfigModel TopProcessConfig;
        private ProcessConfigModel CenterProcessConfig;
        private ProcessConfigModel BottomProcessConfig;

        public ucOPCRubber( MixerRealTimeValueNotify MixerRealTimeValueNotify, WorkOrderModel CurrentProcessWorkOrder, RubberMachineParameterNotify RubberMachineParameterNotify, MixerStateNotify MixerStateNotify, ObservableCollection<RubberMaterialNotify> ListRubberMaterialNotifys, ProcessConfigModel TopProcessConfig, ProcessConfigModel CenterProcessConfig, ProcessConfigModel BottomProcessConfig)
        {
            // Runs first because it creates the named panels that the assignments below use.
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
                // RubberMachineParameterNotify backs RubberScale, GumToMixer and rubberGridCurrent
                // together.
                RubberScale.DataContext = RubberMachineParameterNotify;
                GumToMixer.DataContext = RubberMachineParameterNotify;
                // Top, center and bottom process configs go to MixerProcess1, 2 and 3 in that
                // order.
                MixerProcess1.DataContext = TopProcessConfig;
                MixerProcess2.DataContext = CenterProcessConfig;
                MixerProcess3.DataContext = BottomProcessConfig;
                // The material grid gets the whole collection as its DataContext.
                dgRubberlist.DataContext = ListRubberMaterialNotifys;
                rubberGridCurrent.DataContext = RubberMachineParameterNotify;
                ucBanburyWorkOrderBatch.DataContext = CurrentProcessWorkOrder;   
                // BanburyState reads mixer state and BanburyMonitor the real-time mixer values.
                BanburyState.DataContext = MixerStateNotify;
                BanburyMonitor.DataContext = MixerRealTimeValueNotify;               
            }
            catch (Exception ex)
            {
                // A failure stops the remaining assignments, leaving later panels unbound, and is
                // logged under the Elegram type.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Elegram);
            }
        }


    }
}
