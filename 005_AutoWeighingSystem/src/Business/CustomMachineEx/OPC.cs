/*
 * Builds the OPC line engines on top of the Mitsubishi engine. CustomTemplateEx passes a new
 * OpcGateway to the base, so the engine's PLC reads and writes go to an OPC server. Each machine
 * subclass only chooses which Mitsubishi machine its factory lambda creates. MState re-types the
 * base state into the OPC RunningState by number. ShowDialogForm opens the second system
 * configuration form and no other form.
 */
using System;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Forms;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using Fatek = AutoWeighingSystem.Business.CustomMachine;
using Machines = Mitsubishi.AutoWeighingSystem.Business.CustomMachine.Machines;
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// OPC线体（CommType 1）的引擎：与三菱线体同一个引擎面，PLC读写经 OpcGateway 到OPC服务器。
    /// </summary>
    public partial class CustomTemplateEx : Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx
    {
        /// <summary>
        /// Each engine gets its own gateway object, but OpcGateway keeps server connections in a
        /// static dictionary, so engines aimed at the same ip:port share one client.
        /// </summary>
        public CustomTemplateEx(Func<Fatek.CustomTemplate> machine, SystemSetting setting) : base(machine, setting, new OpcGateway())
        {
        }

        /// <summary>
        /// 运行状态：两个 RunningState 的状态次序相同
        /// </summary>
        public new SystemEnum.RunningState MState
        {
            // The conversion goes by number: both RunningState enums list IDLE through Error in
            // the same order, so Pause (3) stays Pause (3).
            get { return (SystemEnum.RunningState)base.MState; }
        }

        /// <summary>
        /// OPC的配置窗体（系统配置2；防呆没有窗体）
        /// </summary>
        public void ShowDialogForm(SystemEnum.ShowDialogEnum dialog)
        {
            // Every other value, including FoolProofing, returns without showing anything.
            if (dialog == SystemEnum.ShowDialogEnum.frm_systemconfig2)
            {
                // Through the AutoWeighingSystem.Forms using, this resolves to the parameterless
                // shared form, not to the setting-taking subclass in the SystemConfig namespace.
                new frm_SystemConfig2().ShowDialog();
            }
        }
    }

    /// <summary>
    /// The factory is passed as a Func, so the base receives a way to create the machine rather
    /// than a ready instance.
    /// </summary>
    public class SP_MSL_Machine : CustomTemplateEx
    {
        public SP_MSL_Machine(SystemSetting setting) : base(() => new Machines.SP_MSL_Machine(), setting) { }
    }

    public class SP_ML_Machine : CustomTemplateEx
    {
        public SP_ML_Machine(SystemSetting setting) : base(() => new Machines.SP_ML_Machine(), setting) { }
    }

    public class SP_MLML_Machine : CustomTemplateEx
    {
        public SP_MLML_Machine(SystemSetting setting) : base(() => new Machines.SP_MLML_Machine(), setting) { }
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

    public class MSRMachineProcessControl : CustomTemplateEx
    {
        /// <summary>
        /// This engine pairs with Machines.ProcessControl; no Machines type with a matching name is
        /// used here.
        /// </summary>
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
