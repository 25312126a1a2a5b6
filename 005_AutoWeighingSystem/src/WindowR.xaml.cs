using System.Windows;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WindowR.xaml 的交互逻辑
    /// </summary>
    public partial class WindowR : Window
    {
        /// <summary>
        /// Layout comes only from WindowR.xaml, which hosts the helix fill-run control (HelixFillRun).
        /// </summary>
        public WindowR()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// 三菱/OPC线体从菜单打开时带上线体的配置；窗口内容与上面相同
        /// </summary>
        public WindowR(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting setting) : this()
        {
        }
    }
}
