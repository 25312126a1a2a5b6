/*
 * Exposes RealTimeValue's systemParametersNotify as MachineParametersNotify. The static field is
 * read on every access, so a reassigned notifier is seen.
 */
using AutoWeighingSystem.Business.PropertyUI;
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 阀点监控窗体(VanPointMonitoring)的数据源:三菱线体的系统参数通知,与 CustomTemplateEx.MachineParametersNotify 相同
    /// </summary>
    public class VanPointMonitoring
    {
        public SystemParametersNotify MachineParametersNotify { get { return RealTimeValue.systemParametersNotify; } }
    }
}
