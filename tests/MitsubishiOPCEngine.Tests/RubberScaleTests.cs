using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using DeviceService;
using MitsubishiPLC;
using OPCServer;
using Xunit;

namespace MitsubishiOPCEngine.Tests
{
    /// <summary>
    /// The rubber scale of the Mitsubishi and OPC engines (MSRMachine's RubberScales, the same class as on the Fatek line) on their PLC:
    /// the gateway joined as CustomTemplateEx joins it, the program's device file ("Scale01") pointed at the stand-in.
    /// </summary>
    [Collection("PLC gateway")]
    public class RubberScaleTests : IDisposable
    {
        private McPlcServer plc;
        private OpcItemServer opc;
        private Func<string, int> word;
        private Func<string, bool> bit;
        private Action<string, int> setWord;

        private int Join(string line)
        {
            if (line == "Mitsubishi")
            {
                plc = new McPlcServer(0);
                plc.Start();
                new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.McGateway().Join();
                word = a => plc.GetD(int.Parse(a.Substring(1)));
                bit = a => plc.GetM(int.Parse(a.Substring(1)));
                setWord = (a, v) => plc.SetD(int.Parse(a.Substring(1)), (short)v);
                return plc.Port;
            }
            opc = new OpcItemServer(0);
            opc.LoadDeviceFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceSettings.xml"));
            opc.Start();
            new OPC.AutoWeighingSystem.Business.CustomMachine.OpcGateway().Join();
            word = a => int.Parse(opc.Get(a));
            bit = a => opc.Get(a) == "True";
            setWord = (a, v) => opc.Set(a, v.ToString());
            return opc.Port;
        }

        public void Dispose()
        {
            FatekProtocolYH.Gateway = null;
            if (plc != null) plc.Stop();
            if (opc != null) opc.Stop();
        }

        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Theory]
        [InlineData("Mitsubishi")]
        [InlineData("OPC")]
        public void FormulaIsWrittenToThePlcAndTheWeightIsReadBack(string line)
        {
            DeviceService.Device.DeviceService ds = LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01");
            ds.Port = Join(line);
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
            Assert.True(WaitFor(() => bit("M0810")));     // RubberMeteringStart after the download
            Assert.Equal(1234, word("R01032"));            // SetValue, hundredths

            setWord("R00990", 1232);                       // the scale weighed 12.32
            scale.H_RubberUpLoad.Start = true;
            scale.H_RubberUpLoad.Request = true;
            Assert.True(WaitFor(() => records.Count == 1));
            Assert.Equal(12.32m, records[0].WeighingValue);
            Assert.True(WaitFor(() => bit("M0850")));     // upload received
        }
    }
}
