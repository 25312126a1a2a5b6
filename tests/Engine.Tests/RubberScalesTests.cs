/*
 * Runs one rubber scale through download, weighing upload and barcode checks against an in-process
 * PLC server on a local port. The constructor starts the server, points the shared device entry
 * for the controller at it, and builds the scale with the rubber point groups, so each test begins
 * with an empty section and a fresh work order. Tests play the PLC by setting registers and
 * switching the scale's upload handshake, then wait for the scale's writes and events. Dispose
 * stops the server and deletes the weighing records and barcode this work order left in the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoScale.BLL.AWS;
using AutoScale.DBUtility;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using FatekPLC;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The rubber scale of the Fatek engine against the Fatek PLC stand-in, with the program's device file
    /// (DeviceSettings.xml, controller "Scale01", moved to the stand-in's port) and the PLC points MSRMachine gives it.
    /// </summary>
    [Collection("Scale01")]
    public class RubberScalesTests : IDisposable
    {
        private readonly FatekPlcServer plc = new FatekPlcServer(0, 1);
        /// <summary>
        /// The tick count gives each instance its own order number; the barcode test reuses it as a
        /// barcode, which Dispose deletes afterwards.
        /// </summary>
        private readonly WorkOrderModel workOrder = new WorkOrderModel { WorkOrderNo = "ENG" + DateTime.Now.Ticks, Batch = 2, CurrentBatch = 1 };
        private readonly SectionFormulaModel section = new SectionFormulaModel { CurrentBatch = 1, Section = 1 };
        private readonly RubberScales scale;

        public RubberScalesTests()
        {
            plc.Start();
            DeviceService.Device.DeviceService ds = LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01");
            // The device list is shared, so its port is moved to this test's server before the
            // scale is built on it.
            ds.Port = plc.Port;
            // The section is added to the order before the scale is built, and each test fills its
            // materials afterwards.
            workOrder.listRubberSectionFormulas.Add(section);
            // MSRMachine.OnChildConstructors
            scale = new RubberScales(new ScaleGroupParamModel
            {
                ConduitNo = "RubberConduitNo", DischargeStart = "RubberDischargeStart", DownLoadFormula = "RubberDownLoadFormula", Fromula = "Formula_Rubber",
                FunctionFlag = "RubberFunctionFlag", GetWeighings = "RubberGetWeighings", Measurement = "RubberMeasurement", MeasurementConduitNo = "RubberMeasurementConduitNo",
                MeteringStart = "RubberMeteringStart", MiddleCheck = "RubberMiddleCheck", MiddleDischargeStart = "RubberMiddleDischargeStart", RealTime = "", ScaleType = "0",
                UploadWeighings = "RubberUploadWeighings", ScanBarcodeStart = "RubberScanBarcodeStart"
            }, ds, workOrder);
        }

        public void Dispose()
        {
            plc.Stop();
            DbHelperMySQL.ExecuteSql("DELETE FROM WeighingRecord WHERE WorkOrderNo = @WorkOrderNo", DbHelperMySQL.Param("@WorkOrderNo", workOrder.WorkOrderNo));
            DbHelperMySQL.ExecuteSql("DELETE FROM MaterialBarcode WHERE Barcode = @Barcode", DbHelperMySQL.Param("@Barcode", workOrder.WorkOrderNo));
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Up to 100 checks 100 ms apart, about 10 s, with a final check after the loop.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        // The PLC asks for the upload: the machine passes RubberUploadStart/RubberUploadRequest to the scale's handshake.
        private void PlcUploadRequest(bool on)
        {
            // Start is set before Request, so the handshake sees both on when Request changes.
            scale.H_RubberUpLoad.Start = on;
            scale.H_RubberUpLoad.Request = on;
        }

        [Fact]
        public void FormulaGoesToThePlcTheWeighingHandshakeCompletesAndTheRecordIsSaved()
        {
            // Set value, drop and overproof limits go to the PLC as hundredths, which the asserts
            // below read back.
            section.listFormulaDetails.Add(new FormulaDetailModel { MaterialNo = "R-001", SetValue = 12.34m, Drop = 0.5m, OverproofUp = 2m, OverproofDown = 1m });
            List<WeighingRecordModel> records = new List<WeighingRecordModel>();
            bool meteringComplete = false;
            // what CustomTemplate.AddWeighingRecord does with the scale's records
            scale.WeighingRecord += (type, list) => { records.AddRange(list); new B_WeighingRecord().AddWeighingRecord(list); };
            scale.MeteringComplete += type => meteringComplete = true;

            // MeteringRun downloads the first material, then turns on the metering start point
            // that the next line waits for.
            scale.MeteringRun();

            Assert.True(WaitFor(() => plc.Get("M0810") == "1"));   // RubberMeteringStart after the download
            // 12.34 becomes 1234 and 0.5 becomes 50; registers hold hex text, so the asserts read
            // them with base 16.
            Assert.Equal(1234, Convert.ToInt32(plc.Get("R01032"), 16));   // SetValue, hundredths
            Assert.Equal(50, Convert.ToInt32(plc.Get("R01068"), 16));     // Drop
            Assert.Equal(200, Convert.ToInt32(plc.Get("R01116"), 16));    // OverproofUp
            Assert.Equal(100, Convert.ToInt32(plc.Get("R01140"), 16));    // OverproofDown
            Assert.Equal(MeteringStateEnum.Metering, section.meteringState);

            // 1232 as four hex digits is "04D0", which the scale reads back as 12.32.
            plc.Set("R00990", (1232).ToString("X4"));   // the scale weighed 12.32
            PlcUploadRequest(true);

            // The upload handshake makes the scale read the weight and raise WeighingRecord once
            // with one record.
            Assert.True(WaitFor(() => records.Count == 1));
            Assert.Equal("1", plc.Get("M0850"));   // upload received
            Assert.Equal("R-001", records[0].MaterialNo);
            Assert.Equal(12.32m, records[0].WeighingValue);
            Assert.Equal(workOrder.WorkOrderNo, records[0].WorkOrderNo);
            // Once the only material is weighed the scale writes 2 to the metering flag and moves
            // the section to Discharge.
            Assert.True(WaitFor(() => Convert.ToInt32(plc.Get("R00944"), 16) == 2));   // metering flag 2: the section is weighed
            Assert.Equal(MeteringStateEnum.Discharge, section.meteringState);

            // Dropping Start and Request ends the handshake: the scale clears the receive point
            // and only then raises MeteringComplete.
            PlcUploadRequest(false);
            Assert.True(WaitFor(() => meteringComplete));
            Assert.Equal("0", plc.Get("M0850"));
            // The record reaches the database through the handler above, so the test waits for
            // exactly one saved row.
            Assert.True(WaitFor(() => DbHelperMySQL.QueryTable("SELECT WeighingValue FROM WeighingRecord WHERE WorkOrderNo = @WorkOrderNo AND MaterialNo = 'R-001'",
                DbHelperMySQL.Param("@WorkOrderNo", workOrder.WorkOrderNo)).Rows.Count == 1));
        }

        [Fact]
        public void AfterTheFirstMaterialTheNextOneIsDownloadedAndTheSectionKeepsMetering()
        {
            section.listFormulaDetails.Add(new FormulaDetailModel { MaterialNo = "R-001", SetValue = 12.34m });
            section.listFormulaDetails.Add(new FormulaDetailModel { MaterialNo = "R-002", SetValue = 5m });
            bool meteringComplete = false;
            scale.MeteringComplete += type => meteringComplete = true;

            scale.MeteringRun();
            Assert.True(WaitFor(() => plc.Get("M0810") == "1"));
            plc.Set("R00990", (1234).ToString("X4"));
            PlcUploadRequest(true);

            // After the first upload the scale downloads R-002 into the same set-value register: 5
            // becomes 500 hundredths.
            Assert.True(WaitFor(() => Convert.ToInt32(plc.Get("R01032"), 16) == 500));   // R-002's set value
            Assert.Equal(MaterialMeteringStateEnum.MeteringComplete, section.listFormulaDetails[0].materialMeteringState);
            Assert.Equal(12.34m, section.listFormulaDetails[0].ActualValue);
            Assert.Equal(MaterialMeteringStateEnum.Metering, section.listFormulaDetails[1].materialMeteringState);
            // One material is still open, so the section stays in Metering instead of moving to
            // Discharge.
            Assert.Equal(MeteringStateEnum.Metering, section.meteringState);

            PlcUploadRequest(false);
            Assert.True(WaitFor(() => plc.Get("M0850") == "0"));
            // A short pause gives a late MeteringComplete the chance to fire; it must not, since
            // R-002 is not weighed yet.
            Thread.Sleep(300);
            Assert.False(meteringComplete);
        }
    
        // F8 → ManualBarcode → machine.ManualBarcode_DataReceived → the scale: the barcode must be a stocked, unused one of the
        // material being weighed (or start with ScanGeneralBarcode, "N" in App.config); ScanBarcodeFlag tells the PLC.
        [Fact]
        public void AManualBarcodeIsRefusedUnlessItIsAStockedBarcodeOfTheMaterialBeingWeighed()
        {
            section.listFormulaDetails.Add(new FormulaDetailModel { MaterialNo = "R-001", SetValue = 1m });
            // The order number is not in MaterialBarcode yet, so the first attempt has to be
            // refused.
            string barcode = workOrder.WorkOrderNo;   // does not start with "N"
            scale.MeteringRun();
            Assert.True(WaitFor(() => plc.Get("M0810") == "1"));
            FormulaDetailModel material = section.listFormulaDetails[0];

            scale.ManualBarcode_DataReceived(barcode);
            // A refusal writes 1 to the scan flag register and leaves the material unscanned.
            Assert.Equal(1, Convert.ToInt32(plc.Get("R00945"), 16));
            Assert.Equal(BarcodeScanStateEnum.NotScanning, material.BarcodeState);
            Assert.True(WaitFor(() => plc.Get("M0861") == "1"));   // then the scan-start handshake (RubberScanBarcodeStart) asks the PLC

            // Stocks the barcode for R-001, the material being weighed, so the second attempt is
            // accepted.
            DbHelperMySQL.ExecuteSql("INSERT INTO MaterialBarcode (Barcode, MaterialNo) VALUES (@Barcode, 'R-001')", DbHelperMySQL.Param("@Barcode", barcode));
            scale.ManualBarcode_DataReceived(barcode);
            // Acceptance writes 0 to the flag, stores the barcode on the material and marks the
            // stocked row as used.
            Assert.Equal(0, Convert.ToInt32(plc.Get("R00945"), 16));
            Assert.Equal(BarcodeScanStateEnum.ScanComplete, material.BarcodeState);
            Assert.Equal(barcode, material.Barcode);
            Assert.True(DbHelperMySQL.Exists("SELECT COUNT(1) FROM MaterialBarcode WHERE Barcode = @Barcode AND IsUsed = 1", DbHelperMySQL.Param("@Barcode", barcode)));
        }
    }
}
