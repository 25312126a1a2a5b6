using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls3;
using FatekPLC;
using Xunit;

namespace Windows.Tests
{
    /// <summary>
    /// The helix fill-run screen (HelixFillRun, in WindowR): a click on a hopper of the A line writes its run bit, area number and
    /// PLC bucket number to the PLC. The control is made without its constructor (its XAML does not load under Mono), with the
    /// "HelixFillRun" group of the program's device file and a controller at the Fatek PLC stand-in.
    /// </summary>
    public class HelixFillRunTests
    {
        static void SetField(object o, string name, object value)
        {
            typeof(HelixFillRun).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        [Fact]
        public void AHopperClickWritesItsAreaAndBucketNumbers()
        {
            FatekPlcServer plc = new FatekPlcServer(0, 1);
            plc.Start();
            try
            {
                HelixFillRun run = (HelixFillRun)FormatterServices.GetUninitializedObject(typeof(HelixFillRun));
                SetField(run, "ds", new AutoWeighingSystem.Business.Common.SystemClass.DeviceService { IP = "127.0.0.1", Port = plc.Port.ToString(), StationNo = "1" });
                SetField(run, "gHelixFillRun", LoadDeviceXml.listDeviceServices.First(d => d.Name == "Scale01").listGroups.First(g => g.Name == "HelixFillRun"));
                FeederSettingNotify feeders = new FeederSettingNotify();
                feeders.BucketSettingNotify_01.BucketNo = 1;
                feeders.BucketSettingNotify_01.AreaNo = 10;
                feeders.BucketSettingNotify_01.PLCBucketNo = 12;
                SetField(run, "AFeederSettingNotify", feeders);
                ManualResetEvent written = new ManualResetEvent(false);
                global::DeviceService.FatekProtocol fp = new global::DeviceService.FatekProtocol();
                fp.WriteMixedDataComplete += (s, v) => written.Set();
                SetField(run, "fpASBucketWrite", fp);

                typeof(HelixFillRun).GetMethod("AccHopper_ccClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(run, new object[] { 51, 1 });

                Assert.True(written.WaitOne(5000), "nothing was written");
                // AS/ASA/ASB with Title 1 in DeviceSettings.xml
                Assert.Equal("1", plc.Get("M1280"));
                Assert.Equal(10, Convert.ToInt32(plc.Get("R01424"), 16));
                Assert.Equal(12, Convert.ToInt32(plc.Get("R01436"), 16));
            }
            finally
            {
                plc.Stop();
            }
        }
    }
}
