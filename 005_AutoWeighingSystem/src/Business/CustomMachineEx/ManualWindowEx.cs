/*
 * Gives the Mitsubishi and OPC lines a manual weighing window built on ManualWindow2.
 * ShowDialogManualWin opens a new ManualWindow2 modally, and ManualWindowEx derives from it. Its
 * constructor takes a scale number, a setting and three scale notifiers, and it runs the base
 * parameterless constructor.
 */
using AutoWeighingSystem.Business.PropertyUI;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage;

namespace Mitsubishi.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx
    {
        /// <summary>
        /// 手动称量窗口（与 FatekWindow 的秤单击相同，窗口从全局实时值里取各秤）
        /// </summary>
        public void ShowDialogManualWin(SystemEnum.ScaleType scaleType)
        {
            // ShowDialog blocks the caller until the user closes the window.
            new global::AutoWeighingSystem.ManualWindow2().ShowDialog();
        }
    }
}

namespace OPC.AutoWeighingSystem
{
    /// <summary>
    /// OPC线体（三菱线体同样）的手动称量窗口：就是 ManualWindow2，它读的全局实时值与传进来的秤是同一批对象
    /// </summary>
    public class ManualWindowEx : global::AutoWeighingSystem.ManualWindow2
    {
        public ManualWindowEx(string scaleNo, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting setting, ScaleRealTimeNotify host, ScaleRealTimeNotify deputy, ScaleRealTimeNotify liquid)
        {
        }
    }
}
