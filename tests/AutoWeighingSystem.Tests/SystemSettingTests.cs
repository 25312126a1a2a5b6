using AutoWeighingSystem.Business.Common.SystemClass;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    public class SystemSettingTests
    {
        // The static constructor of SystemSetting loads the shipped App.config; the first bad key would end the load,
        // so the late keys (ScaleCOM, HighLowMixerConfig, RubberCheck, EachWeight) show that every key was read.
        [Fact]
        public void ShippedConfigReachesSystemSettingThroughItsStaticConstructor()
        {
            Assert.Equal("A1", SystemSetting.BU_Code);
            Assert.Equal(new[] { 'P', 'L' }, SystemSetting.ScaleType);
            Assert.Equal(new[] { 600, 200 }, SystemSetting.ChartXYMaximum);
            Assert.False(SystemSetting.liquidSection);

            // FoolProofing "N-1-N-20-30-N"
            Assert.False(SystemSetting.FoolProofing);
            Assert.Equal(20, SystemSetting.BucketLowGaugeValue);
            Assert.Equal(30, SystemSetting.BucketLockCloseTime);

            Assert.Equal("COM1", SystemSetting.ScaleCOM);
            Assert.Equal(1, SystemSetting.LowMixerBatch);
            Assert.Equal(25m, SystemSetting.ScaleEachWeight["A"]);
            Assert.True(SystemSetting.rubberCheckModel.ContainsKey("R1"));
        }
    }
}
