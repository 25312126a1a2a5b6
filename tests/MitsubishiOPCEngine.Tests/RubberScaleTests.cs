using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using DeviceService;
using MitsubishiPLC;
using Xunit;

namespace MitsubishiOPCEngine.Tests
{
    /// <summary>
    /// The rubber scale of the Mitsubishi engine (MSRMachine's RubberScales, the same class as on the Fatek line) on a Mitsubishi PLC:
    /// the gateway joined as CustomTemplateEx joins it, the program's device file ("Scale01") pointed at the MC-protocol stand-in.
    /// </summary>
    [Collection("PLC gateway")]
    public class RubberScaleTests : IDisposable
    {
        private readonly McPlcServer plc = new McPlcServer(0);

        public RubberScaleTests()
        {
            plc.Start();
            new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.McGateway().Join();
        }

        public void Dispose()
        {
            FatekProtocolYH.Gateway = null;
            plc.Stop();
        }

        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Fact]
        public void FormulaIsWrittenToTheMitsubishiPlcAndTheWeightIsReadBack()
        {
            DeviceService.Device.DeviceService ds = LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01");
            ds.Port = plc.Port;
            WorkOrderModel workOrder = new WorkOrderModel { WorkOrderNo = "MC" + DateTime.Now.Ticks, Batch = 1, CurrentBatch = 1 };
            SectionFormulaModel section = new SectionFormulaModel { CurrentBatch = 1, Section = 1 };
            section.listFormulaDetails.Add(new FormulaDetailModel { MaterialNo = "R-001", SetValue = 12.34m });
            workOrder.listRubberSectionFormulas.Add(section);
            RubberScales scale = new RubberScales(new ScaleGroupParamModel
            {
                ConduitNo = "RubberConduitNo", DischargeStart = "RubberDischargeStart", DownLoadFormula = "RubberDownLoadFormula", Fromula = "Formula_Rubber",
                FunctionFlag = "RubberFunctionFlag", GetWeighings = "RubberGetWeighings", Measurement = "RubberMeasurement", MeasurementConduitNo = "RubberMeasurementConduitNo",
                MeteringStart = "RubberMeteringStart", MiddleCheck = "RubberMiddleCheck", MiddleDischargeStart = "RubberMiddleDischargeStart", RealTime = "", ScaleType = "0",
                UploadWeighings = "RubberUploadWeighings", ScanBarcodeStart = "RubberScanBarcodeStart"
            }, ds, workOrder);
            List<WeighingRecordModel> records = new List<WeighingRecordModel>();
            scale.WeighingRecord += (type, list) => records.AddRange(list);

            scale.MeteringRun();
            Assert.True(WaitFor(() => plc.GetM(810)));    // RubberMeteringStart (M0810) after the download
            Assert.Equal(1234, plc.GetD(1032));            // SetValue (R01032), hundredths

            plc.SetD(990, 1232);                           // the scale weighed 12.32 (R00990)
            scale.H_RubberUpLoad.Start = true;
            scale.H_RubberUpLoad.Request = true;
            Assert.True(WaitFor(() => records.Count == 1));
            Assert.Equal(12.32m, records[0].WeighingValue);
            Assert.True(WaitFor(() => plc.GetM(850)));    // upload received (M0850)
        }
    }
}
