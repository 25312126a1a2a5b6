/*
 * Composes the controller with MEF from the assembly holding ServiceEnum plus this test assembly,
 * whose three IOperation exports carry the Symbol metadata FAKE, OTHER and AGAIN. The controller's
 * DeviceSwitch, ReadRun and WriteRun are called by symbol, and its OperationComplete event is
 * counted to see which driver answered and how often. One test checks that switching to the same
 * driver twice does not double the results. The other checks that calls reach only the driver
 * whose Symbol matches, and that an unknown symbol reaches none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using DriverObject;
using Operation;
using Xunit;

namespace CymeTor.Tests
{
    [Export(typeof(IOperation))]
    [ExportMetadata("Symbol", "FAKE")]
    public class FakeOperation : IOperation
    {
        /// <summary>
        /// Static, and shared with OtherOperation, which inherits these members. Each entry records
        /// the runtime type name, so a call to OTHER would show as OtherOperation. Nothing clears
        /// the list between tests.
        /// </summary>
        public static List<string> Calls = new List<string>();
        public event Action<bool, List<SubItem>> OperationComplete;
        public void Connect(Device<Group<Item>> ServerItem) { Calls.Add(GetType().Name + " Connect " + ServerItem.Name); }
        /// <summary>
        /// Read reports true and write reports false as the first event argument, which is how the
        /// results are told apart.
        /// </summary>
        public void ReadRun(string DeviceName, List<SubItem> ItemValues) { Calls.Add(GetType().Name + " Read " + DeviceName); OperationComplete?.Invoke(true, ItemValues); }
        public void WriteRun(string DeviceName, List<SubItem> ItemValues) { Calls.Add(GetType().Name + " Write " + DeviceName); OperationComplete?.Invoke(false, ItemValues); }
    }

    /// <summary>
    /// Same behaviour under another Symbol; the exact Calls list proves it receives nothing when
    /// FAKE is used.
    /// </summary>
    [Export(typeof(IOperation))]
    [ExportMetadata("Symbol", "OTHER")]
    public class OtherOperation : FakeOperation
    {
    }

    /// <summary>
    /// Records no calls; only the number of events it raises is observed.
    /// </summary>
    [Export(typeof(IOperation))]
    [ExportMetadata("Symbol", "AGAIN")]
    public class AgainOperation : IOperation
    {
        public event Action<bool, List<SubItem>> OperationComplete;
        public void Connect(Device<Group<Item>> ServerItem) { }
        public void ReadRun(string DeviceName, List<SubItem> ItemValues) { OperationComplete?.Invoke(true, ItemValues); }
        public void WriteRun(string DeviceName, List<SubItem> ItemValues) { }
    }

    public class SubDeviceTests
    {
        [Fact]
        public void Switching_to_the_same_driver_again_delivers_each_result_once()
        {
            // Each test builds its own container, so the two tests do not share a controller.
            var container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(ServiceEnum).Assembly), new AssemblyCatalog(typeof(AgainOperation).Assembly)));
            IController controller = container.GetExportedValue<IController>();
            int results = 0;
            controller.OperationComplete += (rw, items) => results++;

            controller.DeviceSwitch("AGAIN", new Device<Group<Item>> { Name = "PLC1" });
            // The second switch uses the same symbol and device. If it added another
            // OperationComplete subscription, the single read below would be counted twice.
            controller.DeviceSwitch("AGAIN", new Device<Group<Item>> { Name = "PLC1" });
            controller.ReadRun("AGAIN", "PLC1", new List<SubItem> { new SubItem() });

            Assert.Equal(1, results);
        }

        [Fact]
        public void Calls_reach_only_the_driver_with_that_Symbol()
        {
            // As SubDeviceRun composes it, with this assembly standing in for the Device folder.
            var container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(ServiceEnum).Assembly), new AssemblyCatalog(typeof(FakeOperation).Assembly)));
            IController controller = container.GetExportedValue<IController>();
            var results = new List<string>();
            controller.OperationComplete += (rw, items) => results.Add(rw + " " + items.Count);
            var values = new List<SubItem> { new SubItem() };

            controller.DeviceSwitch("FAKE", new Device<Group<Item>> { Name = "PLC1" });
            controller.ReadRun("FAKE", "PLC1", values);
            controller.WriteRun("FAKE", "PLC1", values);
            // NONE matches no export, so it adds neither a call nor a result.
            controller.ReadRun("NONE", "PLC1", values);

            // Connect is expected exactly once, from DeviceSwitch, and before the read and the
            // write.
            Assert.Equal(new[] { "FakeOperation Connect PLC1", "FakeOperation Read PLC1", "FakeOperation Write PLC1" }, FakeOperation.Calls);
            Assert.Equal(new[] { "True 1", "False 1" }, results);
        }
    }
}
