using System.Collections.ObjectModel;
using AutoWeighingSystem.Business.PropertyUI;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace AutoWeighingSystem
{
    public partial class WinRubberScale
    {
        /// <summary>
        /// 2 = 三菱：MitsubishiWindow 交来引擎的各个通知对象。它们就是 RealTimeValue 里的那些，
        /// 所以副屏显示的与永宏相同。
        /// </summary>
        public WinRubberScale(int CommType, WorkOrderModel currentWorkOrder, ScaleRealTimeNotify host, ScaleRealTimeNotify deputy, ScaleRealTimeNotify liquid,
            MixerRealTimeValueNotify mixerRealTimeValue, ProcessNotify currentProcessWorkOrder, CurrentRubberNotify rubberMachineParameter, MixerStateNotify mixerState,
            ObservableCollection<MaterialNotify> listRubberMaterials, WorkOrderProcessNotify top, WorkOrderProcessNotify center, WorkOrderProcessNotify bottom,
            SystemParametersNotify machineParameters, AlarmNotify alarm) : this(CommType)
        {
        }

        /// <summary>
        /// 1 = OPC：OPCWindow 交来的通知对象，同上
        /// </summary>
        public WinRubberScale(int CommType, MixerRealTimeValueNotify mixerRealTimeValue, ProcessNotify currentProcessWorkOrder, CurrentRubberNotify rubberMachineParameter,
            MixerStateNotify mixerState, ObservableCollection<MaterialNotify> listRubberMaterials, WorkOrderProcessNotify top, WorkOrderProcessNotify center, WorkOrderProcessNotify bottom)
            : this(CommType)
        {
        }
    }
}
