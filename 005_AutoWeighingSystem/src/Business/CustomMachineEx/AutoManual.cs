/*
 * Switches the wrapped machine between automatic and manual mode. The parameterless overload
 * toggles by reading the shared auto flag in RealTimeValue and passing its opposite as the target
 * mode.
 */
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx
    {
        /// <summary>
        /// 手自动切换：isAuto 为要切到的模式（MitsubishiWindow 启动状态下切手动，手动下切自动），机型要的是当前模式
        /// </summary>
        public void AutoManual(bool isAuto)
        {
            // The flag is inverted because the machine's call takes the mode being left. For
            // example, switching to automatic (isAuto true) passes false.
            ms.AutoManual(!isAuto);
        }

        /// <summary>
        /// 按钮每按一次切换一次（OPC线体，及三菱线体的 MP1S1LAC_Mitsubishi）：自动中切到手动，否则切到自动
        /// </summary>
        public void AutoManual()
        {
            AutoManual(!RealTimeValue.autoNotify.AutoModel);
        }
    }
}
