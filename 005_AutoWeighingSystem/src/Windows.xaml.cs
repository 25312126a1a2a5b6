using AutoScaleEncryptDogMtd;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// Windows.xaml 的交互逻辑
    /// </summary>
    public partial class WindowS : Window
    {
        /// <summary>
        /// Window whose root grid hosts the suction (fan supply) settings control, usSuctionSetting.
        /// </summary>
        public WindowS()
        {
            InitializeComponent();

        }

        /// <summary>
        /// 三菱/OPC线体从菜单打开时带上线体的配置；窗口内容与上面相同
        /// </summary>
        public WindowS(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting setting) : this()
        {
        }
    }
}
