using System;
using System.Reflection;
using System.Runtime.Serialization;
using AutoWeighingSystem;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using CustomControl;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The run button (CustomControl.ccSRun) of each line. Its DataContext is the SystemParametersNotify that AutoScaleNews hands it
    /// (RealTimeValue.systemParametersNotify) and MitsubishiWindow/OPCWindow hand it as ct.MachineParametersNotify (the same object);
    /// the line is Mtd.CommType, by which App_Startup opens the window. ccSRun binds these flags and takes its state from StateRule;
    /// WPF does not run under Mono, so the test hands the flags on as the bindings do.
    /// </summary>
    public class RunButtonTests
    {
        private static SRunEnum StateOf(string commType, SystemParametersNotify p)
        {
            SRunEnum normal;
            return StateRule.GetRunState(commType, p.Ready, p.Pause, p.Measurement, p.Auto, p.PLCError, p.PCError, out normal);
        }

        // Each window's handler: start (dongle check, then OnSystemRun/PCReadRun) in auto; the auto/manual button switches from that
        // state to manual and back from the manual state (AutoScaleNews ON/Local, MitsubishiWindow InitCompletion/Started), where a
        // scale click opens the manual window; once ready a press resets, while weighing it pauses, when paused it continues.
        [Fact]
        public void EachLineGivesTheStatesItsWindowSwitchesOn()
        {
            // per CommType, the states for: auto, manual, ready, weighing, paused
            string[] commTypes = { "0", "2", "1" };
            SRunEnum[][] states =
            {
                new[] { SRunEnum.ON, SRunEnum.Local, SRunEnum.OFF, SRunEnum.Pause, SRunEnum.GoingOnPause00 },
                new[] { SRunEnum.InitCompletion, SRunEnum.Started, SRunEnum.Runing, SRunEnum.Pause, SRunEnum.Stop },
                new[] { SRunEnum.Start, SRunEnum.Running, SRunEnum.Reset, SRunEnum.Pause, SRunEnum.Continued },
            };
            for (int i = 0; i < commTypes.Length; i++)
            {
                string commType = commTypes[i];
                SRunEnum[] line = states[i];
                SystemParametersNotify p = new SystemParametersNotify { PLCError = false, PCError = false };
                Assert.Equal(line[0], StateOf(commType, p));
                p.Auto = false;
                p.Manual = true;
                Assert.Equal(line[1], StateOf(commType, p));
                p.Auto = true;
                p.Manual = false;
                p.Ready = true;
                Assert.Equal(line[2], StateOf(commType, p));
                p.Measurement = true;
                Assert.Equal(line[3], StateOf(commType, p));
                p.Pause = true;
                Assert.Equal(line[4], StateOf(commType, p));
            }
        }

        // PLCError and PCError are true until the PLC answers. With either one, whatever the other flags, every line's button is
        // Fault, which no window's handler starts on (nor the start states above, nor AutoScaleNews' GoingOnPause01, whose
        // handler runs OnSystemRun without the dongle check).
        [Fact]
        public void ACommunicationFaultGivesNoStateThatStartsARun()
        {
            foreach (string commType in new[] { "0", "1", "2" })
            {
                Assert.Equal(SRunEnum.Fault, StateOf(commType, new SystemParametersNotify()));
                for (int i = 0; i < 64; i++)
                {
                    SystemParametersNotify p = new SystemParametersNotify
                    {
                        Ready = (i & 1) != 0, Pause = (i & 2) != 0, Measurement = (i & 4) != 0, Auto = (i & 8) != 0,
                        PLCError = (i & 16) != 0, PCError = (i & 32) != 0
                    };
                    if (p.PLCError || p.PCError) Assert.Equal(SRunEnum.Fault, StateOf(commType, p));
                }
            }
        }

        // A run click while the liquid pressure shortage alarm is on is dropped before the dongle check. The run button is enabled
        // by rEnable, and no state change follows, so rEnable must be back on for a run once the alarm clears.
        [Fact]
        public void ARunDroppedForLiquidPressureLeavesTheButtonEnabled()
        {
            FieldInfo alarm = RealTimeValue.MachineAlarm.GetType().GetField("_LiquidStressShortage", BindingFlags.Instance | BindingFlags.NonPublic);
            alarm.SetValue(RealTimeValue.MachineAlarm, true);
            try
            {
                foreach (Type window in new[] { typeof(AutoScaleNews), typeof(FatekWindow) })
                {
                    object w = FormatterServices.GetUninitializedObject(window);
                    window.GetField("ms", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .SetValue(w, FormatterServices.GetUninitializedObject(typeof(AutoWeighingSystem.Business.CustomMachine.CustomTemplate)));
                    RealTimeValue.systemParametersNotify.rEnable = true;
                    MethodInfo click = window.GetMethod(window == typeof(AutoScaleNews) ? "PccSRun_ccClick" : "pccSRun_ccClick", BindingFlags.Instance | BindingFlags.NonPublic);
                    click.Invoke(w, new object[] { window == typeof(AutoScaleNews) ? SRunEnum.ON : SRunEnum.Ready });
                    Assert.True(RealTimeValue.systemParametersNotify.rEnable, window.Name);
                }
            }
            finally
            {
                alarm.SetValue(RealTimeValue.MachineAlarm, false);
            }
        }
    }
}
