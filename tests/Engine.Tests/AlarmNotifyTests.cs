/*
 * Checks that each scale's alarm lamp stays lit while any alarm belonging to that scale is still
 * set, and goes out only when the last one clears. The alarms live in the static RealTimeValue,
 * and the xUnit collection keeps this class from running in parallel with the other classes that
 * share that state.
 */
using System.Windows;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The machine alarms the engine sets from the PLC's alarm bits (CustomTemplate), and the scale alarm lamps they drive.
    /// </summary>
    [Collection("Scale01")]
    public class AlarmNotifyTests
    {
        public AlarmNotifyTests()
        {
            // WPF allows only one Application per AppDomain, so one is made only when none exists
            // yet.
            if (Application.Current == null) new Application();
        }

        [Fact]
        public void AScaleAlarmStaysOnWhileAnotherAlarmOfThatScaleIsListed()
        {
            AlarmNotify alarm = RealTimeValue.MachineAlarm;
            alarm.HostMeteringOverproof_NO_1 = true;
            alarm.TheMainFanMotorOverload_02 = true;
            alarm.LiquidMeteringOverproof_NO_1 = true;
            alarm.LiquidMeteringOverproof_NO_10 = true;

            alarm.HostMeteringOverproof_NO_1 = false;
            alarm.LiquidMeteringOverproof_NO_1 = false;
            // The fan overload alarm still holds the host lamp, and liquid alarm 10 still holds
            // the liquid lamp.
            Assert.True(RealTimeValue.HostRealTimeValue.ScaleAlarm);
            Assert.True(RealTimeValue.LiquidRealTimeValue.ScaleAlarm);

            alarm.TheMainFanMotorOverload_02 = false;
            alarm.LiquidMeteringOverproof_NO_10 = false;
            Assert.False(RealTimeValue.HostRealTimeValue.ScaleAlarm);
            Assert.False(RealTimeValue.LiquidRealTimeValue.ScaleAlarm);
        }
    }
}
