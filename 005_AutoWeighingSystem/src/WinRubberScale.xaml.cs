/*
 * Second-screen WPF window. Once InitializeComponent has created the named elements, it binds
 * RubberScale to RealTimeValue.currentRubberNotify and hands dgRubberlist the shared
 * RealTimeValue.listRubberMaterialNotifys.
 */
using System.Windows;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// 原材料秤副屏（第二个屏幕上的原材料秤）
    /// </summary>
    public partial class WinRubberScale : Window
    {
        /// <summary>
        /// 0 = 永宏（Fatek）：显示 RealTimeValue 的当前原材料与原材料列表
        /// </summary>
        public WinRubberScale(int CommType)
        {
            InitializeComponent();
            this.RubberScale.DataContext = RealTimeValue.currentRubberNotify;
            this.dgRubberlist.ListRubberDetails = RealTimeValue.listRubberMaterialNotifys;
        }
    }
}
