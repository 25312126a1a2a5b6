/*
 * Connects the rubber-feeding screen's child controls to shared live-data objects held in
 * SystemClass.RealTimeValue, so the screen updates through WPF data binding alone. Recipe
 * setpoints come from the current process, measured mixer values and door/ram states from their
 * own notifier objects, and the feeding-step panels and rubber scale views get those objects as
 * their DataContext. All wiring happens once in the constructor, and any failure is logged rather
 * than thrown.
 */
using AutoWeighingSystem.Business.Common;
using Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucFBSRubber.xaml 的交互逻辑
    /// </summary>
    public partial class ucFBSRubber : UserControl
    {
        public ucFBSRubber()
        {
            // Must run before the bindings below, because it creates the named elements
            // (BanburyMonitor, BanburyState and the rest); before this call those fields are null.
            InitializeComponent();
            try
            {
                // Source is read once here, so these four setpoint bindings follow property
                // changes on the object CurrentProcess held at construction time, not on an object
                // assigned to CurrentProcess later.
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new Binding() { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess, Path = new PropertyPath("Temperature") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new Binding() { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess, Path = new PropertyPath("Pressure") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new Binding() { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess, Path = new PropertyPath("Speed") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new Binding() { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess, Path = new PropertyPath("MixingTime") });


                // Measured values use a separate notifier; the actual time reads "Time" while the
                // setpoint above reads "MixingTime".
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Temperature") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Pressure") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Speed") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Time") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Current") });
                BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new Binding() { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify, Path = new PropertyPath("Power") });

                // Setting DataContext rather than explicit bindings lets that control's own XAML
                // bindings resolve their paths against processNotify.
                ucBanburyWorkOrderBatch.DataContext = SystemClass.RealTimeValue.processNotify;

                BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new Binding() { Source = SystemClass.RealTimeValue.mixerStateNotify, Path = new PropertyPath("OpenDischargeDoorEnough") });
                BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new Binding() { Source = SystemClass.RealTimeValue.mixerStateNotify, Path = new PropertyPath("FeedingDoorOpenEnough") });
                BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new Binding() { Source = SystemClass.RealTimeValue.mixerStateNotify, Path = new PropertyPath("TopRamUpEnough") });
                #region 加料
                // Each feeding-step panel gets its own work-order notifier, one per step.
                MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
                MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
                MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
                #endregion
                // These three views share one currentRubberNotify instance, so they always show
                // the same current rubber.
                GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
                this.RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
                this.dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
                this.rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
             
            }
            catch(Exception e)
            {
                // The exception is swallowed, so the control still appears, but every binding
                // after the failing statement stays unset.
                Log.GetIns().WriteErrorLog(e);
            }
        }
    }
}
