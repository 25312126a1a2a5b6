using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using AutoScale.DBUtility;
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
            AutomaticScales scale = HostScale(new WorkOrderModel());
            scale.DischargeFlag("2");
            string address = ds.listGroups.First(g => g.Name == "HostFunctionFlag").listDevices.First(d => d.Title == "DischargeFlag").IO_Address;
            Assert.Equal(2, Convert.ToInt32(plc.Get(address), 16));
        }

        // With constant-temperature mixing on, the PLC's formula request first sends the formula's P/I/D and speed limits to the mixer.
        [Fact]
        public void TheFormulaRequestSendsTheConstantTempMixingParamsToTheMixer()
        {
            string code = "ENG" + DateTime.Now.Ticks;
            DbHelperMySQL.ExecuteSql("INSERT INTO Formula (GUID, FormulaCode, P, I, D, MinRotatingSpeed, MaxRotatingSpeed) VALUES (@Code, @Code, 3, 4, 5, 6, 7)", DbHelperMySQL.Param("@Code", code));
            LoadDeviceXml.listDeviceServices.First(d => d.Name == "MixerScale01").Port = plc.Port.ToString();
            SystemSetting.UseConstantTempMixing = true;
            RealTimeValue.runningState = AutoWeighingSystem.Business.PropertyUI.RunningState.IDLE;   // not MANUAL, which only acknowledges the request
            try
            {
                AutomaticScales scale = HostScale(new WorkOrderModel { FormulaNo = code });
                typeof(AutomaticScales).GetMethod("FpDownloadON_WriteSeriesDataComplete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scale, new object[] { null, new Dictionary<string, string>() });
                Assert.Equal(new[] { 3, 4, 5, 6, 7 }, new[] { "R02190", "R02191", "R02192", "R02193", "R02194" }.Select(a => Convert.ToInt32(plc.Get(a), 16)));
            }
            finally
            {
                SystemSetting.UseConstantTempMixing = false;
                DbHelperMySQL.ExecuteSql("DELETE FROM Formula WHERE FormulaCode = @Code", DbHelperMySQL.Param("@Code", code));
            }
        }

        // CustomTemplate's HostScaleParam
        private AutomaticScales HostScale(WorkOrderModel workOrder)
        {
            return new AutomaticScales(new ScaleGroupParamModel
            {
                ConduitNo = "HostConduitNo", DischargeStart = "HostDischargeStart", DownLoadFormula = "HostDownLoadFormula", Fromula = "Formula_Host",
                FunctionFlag = "HostFunctionFlag", GetWeighings = "HostGetWeighings", Measurement = "HostMeasurement", MeasurementConduitNo = "HostMeasurementConduitNo",
                MeteringStart = "HostMeteringStart", MiddleCheck = "HostMiddleCheck", MiddleDischargeStart = "HostMiddleDischargeStart", RealTime = "", ScaleType = "1",
                UploadWeighings = "HostUploadWeighings", GetSpeeds = "HostGetSpeedTimes", SpeedItems = "HostSpeedTimes"
            }, ds, workOrder, new SystemParameterModel());
        }
    }
}
