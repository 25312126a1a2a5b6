using CustomControl;
using Xunit;

namespace CustomControl.Tests
{
    // WPF 不在 Mono 上运行，只测控件用的规则(StateRule)。
    public class StateRuleTests
    {
        // 运行按钮：系统参数的初值(PLCError、PCError 为 true)是通讯故障；PLC 应答后按标志给出状态，
        // AutoScaleNews 的 PccSRun_ccClick 按这些状态启动(ON)、复位(OFF)、暂停(Pause)、继续(GoingOnPause00)。
        [Fact]
        public void RunButtonFollowsSystemFlags()
        {
            Assert.Equal(SRunEnum.GoingOnPause01, StateRule.GetRunState(StateRule.GetNormalState(false, false, false, false, false), true, true));
            Assert.Equal(SRunEnum.Local, StateRule.GetNormalState(false, false, false, false, false));
            Assert.Equal(SRunEnum.ON, StateRule.GetRunState(StateRule.GetNormalState(true, false, false, false, false), false, false));
            Assert.Equal(SRunEnum.Pause, StateRule.GetNormalState(true, false, true, false, false));
            Assert.Equal(SRunEnum.GoingOnPause00, StateRule.GetNormalState(true, true, true, false, false));
        }

        // 计量中优先于手动，手动优先于就绪；就地时就绪也不能启动；任一通讯故障都盖过其他状态。
        [Fact]
        public void RunButtonPriorities()
        {
            Assert.Equal(SRunEnum.Pause, StateRule.GetNormalState(false, false, true, true, true));
            Assert.Equal(SRunEnum.OFF, StateRule.GetNormalState(true, false, false, true, false));
            Assert.Equal(SRunEnum.Local, StateRule.GetNormalState(true, false, false, false, true));
            Assert.Equal(SRunEnum.GoingOnPause01, StateRule.GetRunState(SRunEnum.Pause, true, false));
            Assert.Equal(SRunEnum.GoingOnPause01, StateRule.GetRunState(SRunEnum.Pause, false, true));
        }

        // 状态到文字和底色；ccSRun 不给出的名字显示名字本身。
        [Fact]
        public void StateTextAndColour()
        {
            Assert.Equal("运行中", StateRule.GetStateText(SRunEnum.Pause));
            Assert.Equal("LimeGreen", StateRule.GetStateColor(SRunEnum.Pause));
            Assert.Equal("通讯故障", StateRule.GetStateText(SRunEnum.GoingOnPause01));
            Assert.Equal("Red", StateRule.GetStateColor(SRunEnum.GoingOnPause01));
            Assert.Equal("Run", StateRule.GetStateText(SRunEnum.Run));
            Assert.Equal("Gainsboro", StateRule.GetStateColor(SRunEnum.Run));
            Assert.Equal("自动", StateRule.GetModeText(true));
            Assert.Equal("手动", StateRule.GetModeText(false));
        }

        // ScaleClick 的秤号来自 XAML 的 x:Name；MitsubishiWindow 把它转成秤类型，OPCWindow 交给手动窗体。
        [Fact]
        public void ScaleNoFromControlName()
        {
            Assert.Equal(1, StateRule.ScaleNoOf("HostScale"));
            Assert.Equal(2, StateRule.ScaleNoOf("DeputyScale"));
            Assert.Equal(3, StateRule.ScaleNoOf("LiquidScale"));
            Assert.Equal(0, StateRule.ScaleNoOf(""));
        }
    }
}
