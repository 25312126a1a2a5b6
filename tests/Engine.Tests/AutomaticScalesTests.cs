using System;
using System.Linq;
using System.Windows;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using FatekPLC;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The host scale of the Fatek engine (AutomaticScales with the names CustomTemplate gives it), under an Application as in
    /// the program, against the Fatek PLC stand-in with the program's device file (controller "Scale01" moved to the stand-in's port).
    /// </summary>
    [Collection("Scale01")]
    public class AutomaticScalesTests : IDisposable
    {
        private readonly FatekPlcServer plc = new FatekPlcServer(0, 1);
        private readonly DeviceService.Device.DeviceService ds = LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01");

        public AutomaticScalesTests()
        {
            plc.Start();
            ds.Port = plc.Port;
            if (Application.Current == null) new Application();
        }

        public void Dispose()
        {
            plc.Stop();
        }

        // The engine writes its discharge flag as a value (SP_MLML_Machine gives "2"): the flag must be a register to hold it.
        [Fact]
        public void TheDischargeFlagHoldsTheValueTheEngineWrites()
        {
            // CustomTemplate's HostScaleParam
            AutomaticScales scale = new AutomaticScales(new ScaleGroupParamModel
            {
                ConduitNo = "HostConduitNo", DischargeStart = "HostDischargeStart", DownLoadFormula = "HostDownLoadFormula", Fromula = "Formula_Host",
                FunctionFlag = "HostFunctionFlag", GetWeighings = "HostGetWeighings", Measurement = "HostMeasurement", MeasurementConduitNo = "HostMeasurementConduitNo",
                MeteringStart = "HostMeteringStart", MiddleCheck = "HostMiddleCheck", MiddleDischargeStart = "HostMiddleDischargeStart", RealTime = "", ScaleType = "1",
                UploadWeighings = "HostUploadWeighings", GetSpeeds = "HostGetSpeedTimes", SpeedItems = "HostSpeedTimes"
            }, ds, new WorkOrderModel(), new SystemParameterModel());
            scale.DischargeFlag("2");
            string address = ds.listGroups.First(g => g.Name == "HostFunctionFlag").listDevices.First(d => d.Title == "DischargeFlag").IO_Address;
            Assert.Equal(2, Convert.ToInt32(plc.Get(address), 16));
        }
    }
}
