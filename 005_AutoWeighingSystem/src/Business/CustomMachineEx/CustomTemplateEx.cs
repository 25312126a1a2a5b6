/*
 * Wraps a machine of the other CustomMachine namespace so it can run on the Mitsubishi line. Each
 * wrapper subclass passes a factory for one Machines class. The base constructor joins the PLC
 * gateway before calling that factory, then relays the machine's schedule and process events
 * outward. Real-time properties read the static RealTimeValue objects on every call, so every
 * instance exposes the same shared state. Action methods forward straight to the machine. The
 * current work order is reached through the nested IMachine interface, which the factory's product
 * must implement.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Forms;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using Fatek = AutoWeighingSystem.Business.CustomMachine;
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 三菱线体（CommType 2）的引擎。里面跑的是同名的永宏机型（Business/CustomMachine）：
    /// 实时数据就是 RealTimeValue 里的那些通知对象，动作转给机型，PLC读写经 McGateway 到三菱PLC。
    /// </summary>
    public partial class CustomTemplateEx
    {
        /// <summary>
        /// This is the handler signature for WorkOrderChange. The state argument is 0 when no work
        /// order number is set and 2 otherwise, as computed in the constructor.
        /// </summary>
        public delegate void WorkOrderChangeEventArgs(string strWorkOrderNo, int OrderState);
        public delegate bool CustomActionEventArgs(object obj);
        public delegate void ProcessControlEventArgs(object obj);

        /// <summary>
        /// 工单变化（机型刷新排程时；状态 2 为生产中）
        /// </summary>
        public event WorkOrderChangeEventArgs WorkOrderChange;
        /// <summary>
        /// 启动前的授权检查
        /// </summary>
        public event CustomActionEventArgs LicenseEvent;
        /// <summary>
        /// These three events are relayed unchanged from the machine's events of the same names,
        /// and the payload object passes through as is.
        /// </summary>
        public event ProcessControlEventArgs EProStart;
        public event ProcessControlEventArgs EProBatchUpt;
        public event ProcessControlEventArgs EProEnd;

        /// <summary>
        /// 机型（永宏引擎）
        /// </summary>
        protected readonly Fatek.CustomTemplate ms;
        /// <summary>
        /// This setting is passed to the scale calibration dialog in ShowDialogForm.
        /// </summary>
        protected readonly SystemSetting setting;

        /// <summary>
        /// 机型的当前工单（CustomTemplate.CurrentWorkOrder 是 protected，由 Machines 里的子类交出）
        /// </summary>
        protected internal interface IMachine
        {
            WorkOrderModel Order { get; }
        }

        /// <summary>
        /// The public constructor always uses a new McGateway. The protected overload lets a
        /// subclass supply another PlcGateway.
        /// </summary>
        public CustomTemplateEx(Func<Fatek.CustomTemplate> machine, SystemSetting setting) : this(machine, setting, new McGateway())
        {
        }

        protected CustomTemplateEx(Func<Fatek.CustomTemplate> machine, SystemSetting setting, PlcGateway gateway)
        {
            this.setting = setting;
            // 机型在构造时就开始读写PLC，所以先接好接口
            gateway.Join();
            // The factory delays creating the machine until after Join. A machine built before
            // this point would start PLC access before the gateway is connected.
            ms = machine();
            // On each schedule refresh, the work order number is read from the shared production
            // notification rather than from the machine. A null or empty number raises state 0,
            // while a number such as "A12" raises ("A12", 2).
            ms.RefreshSchedule += () =>
            {
                string no = RealTimeValue.currentProductionNotify.WorkOrderNo;
                WorkOrderChange?.Invoke(no, string.IsNullOrEmpty(no) ? 0 : 2);
            };
            // Each relay uses a null-conditional invoke, so the machine's events are simply
            // dropped when no outer handler is attached.
            ms.EProStart += obj => EProStart?.Invoke(obj);
            ms.EProBatchUpt += obj => EProBatchUpt?.Invoke(obj);
            ms.EProEnd += obj => EProEnd?.Invoke(obj);
        }

        #region 实时数据

        /// <summary>
        /// This cast throws InvalidCastException if the machine does not implement IMachine. Every
        /// factory in the wrapper subclasses below returns a Machines class that does implement it.
        /// </summary>
        public WorkOrderModel CurrentWorkOrder { get { return ((IMachine)ms).Order; } }

        /// <summary>
        /// 机型的运行状态
        /// </summary>
        public SystemEnum.RunningState MState
        {
            get
            {
                // Maps the machine's RunningState onto SystemEnum's, noting the casing changes
                // (RUNNING to Running, MANUAL to Manual). Any value not listed here becomes Error.
                switch (ms.MState)
                {
                    case RunningState.IDLE: return SystemEnum.RunningState.IDLE;
                    case RunningState.Ready: return SystemEnum.RunningState.Ready;
                    case RunningState.RUNNING: return SystemEnum.RunningState.Running;
                    case RunningState.Pause: return SystemEnum.RunningState.Pause;
                    case RunningState.MANUAL: return SystemEnum.RunningState.Manual;
                    default: return SystemEnum.RunningState.Error;
                }
            }
        }
        /// <summary>
        /// These properties return the static RealTimeValue objects themselves, so all
        /// CustomTemplateEx instances expose the same shared objects.
        /// </summary>
        public ProcessNotify CurrentProcessWorkOrder { get { return RealTimeValue.processNotify; } }
        public ProcessNotify CurrentLowProcessWorkOrder { get { return RealTimeValue.processLowNotify; } }
        public ScaleRealTimeNotify HostRealTimeValue { get { return RealTimeValue.HostRealTimeValue; } }
        public ScaleRealTimeNotify DeputyRealTimeValue { get { return RealTimeValue.DeputyRealTimeValue; } }
        public ScaleRealTimeNotify LiquidRealTimeValue { get { return RealTimeValue.LiquidRealTimeValue; } }
        public MaterialStockNotify MaterialStockNotify { get { return RealTimeValue.materialStockNotify; } }
        public CurrentRubberNotify RubberMachineParameterNotify { get { return RealTimeValue.currentRubberNotify; } }
        public ObservableCollection<MaterialNotify> ListRubberMaterialNotifys { get { return RealTimeValue.listRubberMaterialNotifys; } }
        public MixerStateNotify MixerStateNotify { get { return RealTimeValue.mixerStateNotify; } }
        public SystemParametersNotify MachineParametersNotify { get { return RealTimeValue.systemParametersNotify; } }
        public SystemParametersNotify MixerParametersNotify { get { return RealTimeValue.MixerParametersNotify; } }
        public SystemParametersNotify HMixerParametersNotify { get { return RealTimeValue.HMixerParametersNotify; } }
        public SystemParametersNotify LMixerParametersNotify { get { return RealTimeValue.LMixerParametersNotify; } }
        public AlarmNotify AlarmNotify { get { return RealTimeValue.MachineAlarm; } }
        /// <summary>
        /// Top, center and bottom map to workOrderProcessNotify1, 2 and 3 of the high-speed process
        /// notification. MixerRealTimeValueNotify repeats the same mapping.
        /// </summary>
        public WorkOrderProcessNotify TopProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify1; } }
        public WorkOrderProcessNotify CenterProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify2; } }
        public WorkOrderProcessNotify BottomProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify3; } }
        /// <summary>
        /// This object is created once per instance. Its low-speed member subscribes to the shared
        /// notification when it is constructed.
        /// </summary>
        public MixerRealTimeValueNotify MixerRealTimeValueNotify { get; } = new MixerRealTimeValueNotify();

        /// <summary>
        /// 系统配置窗体的权限
        /// </summary>
        public List<UserAuthority.Model.AuthModel> listAuthModel { get; set; }

        #endregion

        #region 动作

        /// <summary>
        /// 启动：先问授权，再由机型取工单、置 Ready。返回 false 表示没有启动。
        /// </summary>
        public bool PCReadRun()
        {
            // Having no subscriber counts as a refusal: with LicenseEvent null, the start is
            // rejected and the machine is never called.
            if (LicenseEvent == null || !LicenseEvent(null))
            {
                return false;
            }
            return ms.OnSystemRun();
        }

        public void Pause(bool pause)
        {
            // The flag only selects pause-on or pause-off; the current state is not checked here.
            if (pause)
                ms.OnPauseON();
            else
                ms.OnPauseOFF();
        }

        public void PCControlReset(bool reset)
        {
            // Only a true value reaches the machine; passing false does nothing.
            if (reset)
                ms.SystemReset();
        }

        /// <summary>
        /// This is a pure pass-through, so CurrentBatch holds whatever the machine writes out.
        /// </summary>
        public bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            return ms.UpdateWorkOrderBatch(strWorkOrderNO, Batch, out CurrentBatch, isComplete);
        }

        public void OnUpdateFormulaDetail(string strWorkOrderNO)
        {
            ms.UpdateFormulaDetail(strWorkOrderNO);
        }

        /// <summary>
        /// These mixer state commands cover the high-speed mixer (PCMixer…) and the low-speed mixer
        /// (PCLMixer…), and each one is forwarded unchanged.
        /// </summary>
        public void PCMixerIDEL() { ms.PCMixerIDEL(); }
        public void PCMixerReady() { ms.PCMixerReady(); }
        public void PCMixerRuning() { ms.PCMixerRuning(); }
        public void PCLMixerIDEL() { ms.PCLMixerIDEL(); }
        public void PCLMixerReady() { ms.PCLMixerReady(); }
        public void PCLMixerRuning() { ms.PCLMixerRuning(); }
        public void OnMixerReset() { ms.OnMixerReset(); }
        public void OnLowMixerReset() { ms.OnLowMixerReset(); }

        /// <summary>
        /// No checks are made here; the scanned string goes straight to the machine.
        /// </summary>
        public void ManualBarcode_DataReceived(string data)
        {
            ms.ManualBarcode_DataReceived(data);
        }

        /// <summary>
        /// 料仓库存（物料入库、出库、料桶配置之后）：同永宏引擎，重读各料桶的库存到 MaterialStockNotify
        /// </summary>
        public void GetMaterialBucketsStock(bool isAll)
        {
            ms.GetMaterialStock();
        }

        /// <summary>
        /// 切换语言：引擎里没有随语言变化的内容
        /// </summary>
        public void OnSystemLanguageChange(string LanguageCode)
        {
        }

        /// <summary>
        /// 打开配置窗体（与 FatekWindow 的菜单相同；防呆没有窗体）
        /// </summary>
        public void ShowDialogForm(SystemEnum.ShowDialogEnum dialog)
        {
            // Each handled case opens a modal dialog, which blocks the caller until it closes.
            // FoolProofing, or any value not listed, opens nothing.
            switch (dialog)
            {
                case SystemEnum.ShowDialogEnum.SystemConfig:
                    {
                        frm_SystemConfig frm = new frm_SystemConfig();
                        // The form receives whatever permissions list was assigned to this
                        // instance, which is null if listAuthModel was never set.
                        frm.listAuthModel = listAuthModel;
                        frm.ShowDialog();
                    }
                    break;
                case SystemEnum.ShowDialogEnum.FacConfig:
                    new frm_FactoryConfig().ShowDialog();
                    break;
                case SystemEnum.ShowDialogEnum.SystemConfig2:
                    new frm_SystemConfig2().ShowDialog();
                    break;
                case SystemEnum.ShowDialogEnum.ScaleCalibration:
                    // The calibration form gets the setting, a RUNNING flag read once when the
                    // form opens, and the host, deputy and liquid scale objects.
                    new OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi(setting, ms.MState == RunningState.RUNNING, HostRealTimeValue, DeputyRealTimeValue, LiquidRealTimeValue).ShowDialog();
                    break;
                case SystemEnum.ShowDialogEnum.FactoryScrewConfig:
                    new frm_FactoryScrewConfig().ShowDialog();
                    break;
                case SystemEnum.ShowDialogEnum.FoolProofing:
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// 密炼机实时值：高速机和低速机（低速机的值在同一个通知对象的 Low… 栏位里）
    /// </summary>
    public class MixerRealTimeValueNotify
    {
        /// <summary>
        /// High-speed values come straight from the shared notification. Low-speed values go
        /// through LowMixerRealTimeParameter so they appear under unprefixed names.
        /// </summary>
        public MixerRealTimeParameterNotify mixerRealTimeParameterNotify { get { return RealTimeValue.mixerRealTimeParameterNotify; } }
        /// <summary>
        /// Each MixerRealTimeValueNotify builds its own wrapper, and every wrapper adds its own
        /// handler to the shared notification.
        /// </summary>
        public LowMixerRealTimeParameter mixerLowRealTimeParameterNotify { get; } = new LowMixerRealTimeParameter();
        public WorkOrderProcessNotify CurrentProcessConfig { get { return RealTimeValue.processNotify.CurrentProcess; } }
        /// <summary>
        /// The low-speed current process is read from processLowNotify, while the Top, Center and
        /// Bottom properties below always read the high-speed processNotify.
        /// </summary>
        public WorkOrderProcessNotify CurrentLowProcessConfig { get { return RealTimeValue.processLowNotify.CurrentProcess; } }
        public WorkOrderProcessNotify TopProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify1; } }
        public WorkOrderProcessNotify CenterProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify2; } }
        public WorkOrderProcessNotify BottomProcessConfig { get { return RealTimeValue.processNotify.workOrderProcessNotify3; } }
    }

    /// <summary>
    /// 低速机的温度、时间、电流，以 Temperature/Time/Current 的名字给界面绑定
    /// </summary>
    public class LowMixerRealTimeParameter : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public LowMixerRealTimeParameter()
        {
            // Only property names starting with Low are relayed, with the three-character prefix
            // stripped. For example, LowTemperature is raised as Temperature and LowTime as Time,
            // while a name like Temperature itself is not relayed.
            RealTimeValue.mixerRealTimeParameterNotify.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName.StartsWith("Low"))
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName.Substring(3)));
            };
        }

        /// <summary>
        /// These getters read the shared notification live, so the relayed change event is all a
        /// binding needs to fetch the new value.
        /// </summary>
        public decimal Temperature { get { return RealTimeValue.mixerRealTimeParameterNotify.LowTemperature; } }
        public decimal Time { get { return RealTimeValue.mixerRealTimeParameterNotify.LowTime; } }
        public decimal Current { get { return RealTimeValue.mixerRealTimeParameterNotify.LowCurrent; } }
    }

    /// <summary>
    /// Each wrapper from here down only chooses which Machines class the factory builds; the rest
    /// of construction follows the base. For example, MSRMachineProcessControl builds
    /// Machines.ProcessControl.
    /// </summary>
    public class SP_MSL_Machine : CustomTemplateEx
    {
        public SP_MSL_Machine(SystemSetting setting) : base(() => new Machines.SP_MSL_Machine(), setting) { }
    }

    public class SP_ML_Machine : CustomTemplateEx
    {
        public SP_ML_Machine(SystemSetting setting) : base(() => new Machines.SP_ML_Machine(), setting) { }
    }

    public class MSMachine : CustomTemplateEx
    {
        public MSMachine(SystemSetting setting) : base(() => new Machines.MSMachine(), setting) { }
    }

    public class SP_ML_RMachine : CustomTemplateEx
    {
        public SP_ML_RMachine(SystemSetting setting) : base(() => new Machines.SP_ML_RMachine(), setting) { }
    }

    public class MSRMachine : CustomTemplateEx
    {
        public MSRMachine(SystemSetting setting) : base(() => new Machines.MSRMachine(), setting) { }
    }

    public class SP_ML_RMachineProcessControl : CustomTemplateEx
    {
        public SP_ML_RMachineProcessControl(SystemSetting setting) : base(() => new Machines.SP_ML_RMachineProcessControl(), setting) { }
    }

    /// <summary>
    /// 大机型带工序控制：永宏引擎里是 ProcessControl（FatekPLRM 的机型2同样）
    /// </summary>
    public class MSRMachineProcessControl : CustomTemplateEx
    {
        public MSRMachineProcessControl(SystemSetting setting) : base(() => new Machines.ProcessControl(), setting) { }
    }

    public class LM_SSRMachineProcessControl : CustomTemplateEx
    {
        public LM_SSRMachineProcessControl(SystemSetting setting) : base(() => new Machines.LM_SSRMachineProcessControl(), setting) { }
    }

    public class HM_SSRMachineProcessControl : CustomTemplateEx
    {
        public HM_SSRMachineProcessControl(SystemSetting setting) : base(() => new Machines.HM_SSRMachineProcessControl(), setting) { }
    }
}

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine.Machines
{
    // 永宏机型本身，只多交出当前工单
    internal class SP_ML_Machine : Fatek.SP_ML_Machine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    /// <summary>
    /// Every class in this namespace has the same one-line Order body, exposing its base machine's
    /// protected CurrentWorkOrder; the classes differ only in the machine they derive from.
    /// </summary>
    internal class SP_MSL_Machine : Fatek.SP_MSL_Machine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class SP_MLML_Machine : Fatek.SP_MLML_Machine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class MSMachine : Fatek.MSMachine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class SP_ML_RMachine : Fatek.SP_ML_RMachine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class MSRMachine : Fatek.MSRMachine, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class SP_ML_RMachineProcessControl : Fatek.SP_ML_RMachineProcessControl, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class ProcessControl : Fatek.ProcessControl, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class LM_SSRMachineProcessControl : Fatek.LM_SSRMachineProcessControl, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
    internal class HM_SSRMachineProcessControl : Fatek.HM_SSRMachineProcessControl, CustomTemplateEx.IMachine { public WorkOrderModel Order { get { return CurrentWorkOrder; } } }
}
