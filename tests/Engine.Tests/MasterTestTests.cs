/*
 * Checks that, with WaitFeeding on, the engine confirms a feed step against the lowest section
 * still in Metering on the auto-discharge scales. The test fills the engine's private work order
 * and swaps in a single process step, calls the private check by reflection, and restores the
 * shared settings and step list in finally so that other tests in the collection see them
 * unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.StationUI;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The StationUI engine's MasterTest with WaitFeeding on: a feed call is confirmed against the lowest section still open
    /// on the auto-discharge scales.
    /// </summary>
    [Collection("Scale01")]
    public class MasterTestTests
    {
        /// <summary>
        /// Builds an auto-discharge scale with one section per given number, each already in the
        /// Metering state.
        /// </summary>
        private static ScaleFormulaType Scale(params int[] sections)
        {
            ScaleFormulaType scale = new ScaleFormulaType { FormulaTypeSelection = FormulaTypes.AutoDischarge };
            foreach (int section in sections)
                scale.listSectionFormulas.Add(new SectionFormula { Section = section, meteringState = MeteringState.Metering });
            return scale;
        }

        [Fact]
        public void FeedingIsConfirmedForTheLowestOpenSection()
        {
            MasterTest master = new MasterTest();
            // The engine keeps its work order in a private field, so the test reaches it by
            // reflection to add scales.
            WorkOrder order = (WorkOrder)typeof(MasterTest).GetField("CurrentWorkOrder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(master);
            order.listScaleFormulas.Add(Scale(2, 3));
            order.listScaleFormulas.Add(Scale(3));
            List<WorkOrderProcessNotify> steps = RealTimeValue.processNotify.listWorkOrderProcessDetails;
            // Sections 2, 3 and 3 are open; the lowest is 2, which matches this step's StepNo 2,
            // so the check should return true.
            RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify> { new WorkOrderProcessNotify { ConfigCode = "IN1", StepNo = 2 } };
            bool waitFeeding = SystemSetting.WaitFeeding;
            SystemSetting.WaitFeeding = true;
            try
            {
                Assert.True((bool)typeof(MasterTest).GetMethod("ISMoreSectionFeedingSelect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(master, null));
            }
            finally
            {
                SystemSetting.WaitFeeding = waitFeeding;
                RealTimeValue.processNotify.listWorkOrderProcessDetails = steps;
            }
        }
    }
}
