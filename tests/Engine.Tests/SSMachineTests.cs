using System;
using System.Linq;
using System.Threading;
using System.Windows;
using AutoScale.DBUtility;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomMachine;
using FatekPLC;
using Xunit;

namespace Engine.Tests
{
    /// <summary>
    /// The Fatek engine that the shipped App.config selects (AutoScaleNews.InitLoadPLC: CommType 0, MachineType 0, no rubber
    /// scale, no liquid section: SSMachine), made under an Application as the window makes it, against the Fatek PLC stand-in
    /// with the program's device file (controller "Scale01" moved to the stand-in's port). Its constructor task resets the
    /// line, as at start-up; the reset then starts the restart handshake (Restart Start, M0500).
    /// </summary>
    [Collection("Scale01")]
    public class SSMachineTests : IDisposable
    {
        private readonly FatekPlcServer plc = new FatekPlcServer(0, 1);
        private readonly SSMachine engine;

        public SSMachineTests()
        {
            plc.Start();
            LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01").Port = plc.Port;
            if (Application.Current == null) new Application();
            engine = new SSMachine();
            // Now and then (about one run in ten here) the start-up reset starts no restart handshake while the earlier tests' engines still poll; a reset as the button makes it then does.
            if (!WaitFor(() => plc.Get("M0500") == "1")) engine.SystemReset();
            Assert.True(WaitFor(() => plc.Get("M0500") == "1"));
        }

        public void Dispose()
        {
            plc.Stop();
        }

        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        // One call from the PLC: CallStartA and CallRequestA (M0100, M0101) reach H_CallA through the engine's real-time read;
        // its event answers on the CallA Receive pair (M0520, M0521), which the engine clears once the PLC drops the request.
        private void CallA()
        {
            plc.Set("M0100", "1");
            plc.Set("M0101", "1");
            Assert.True(WaitFor(() => plc.Get("M0520") == "1" && plc.Get("M0521") == "1"));
            plc.Set("M0101", "0");
            plc.Set("M0100", "0");
            Assert.True(WaitFor(() => plc.Get("M0520") == "0" && plc.Get("M0521") == "0"));
        }

        [Fact]
        public void CallAIsAnsweredInTheCycleAfterAReset()
        {
            CallA();
            plc.Set("M0500", "0");
            engine.SystemReset();
            Assert.True(WaitFor(() => plc.Get("M0500") == "1"));   // the reset ran and started the restart handshake again
            CallA();
        }

        // The auto/manual switch writes two points from PLCAuto (to auto "1", "0"; to manual "0", "1"); CallingA, which the engine drives, is not one of them.
        [Fact]
        public void AutoManualLeavesCallingAAsItIs()
        {
            DeviceService.Device.Group other = LoadDeviceXml.listDeviceServices_1.First(d => d.Name == "Scale01").listGroups.First(g => g.Name == "OtherParameter");
            string plcAuto = other.listDevices.First(d => d.Title == "PLCAuto").IO_Address, callingA = other.listDevices.First(d => d.Title == "CallingA").IO_Address;
            plc.Set(callingA, "1");
            engine.AutoManual(false);
            Assert.True(WaitFor(() => plc.Get(plcAuto) == "1"));
            Assert.Equal("1", plc.Get(callingA));
        }

        // KanDan and ChaDan (AutoScaleNews, FatekWindow) act on RealTimeValue.processNotify.WorkOrderNo: the start loads the
        // waiting orders of the line and the engine puts the first, the one it produces, there.
        [Fact]
        public void StartPutsTheOrderItProducesWhereKanDanAndChaDanReadIt()
        {
            string code = "ENG" + DateTime.Now.Ticks;
            DbHelperMySQL.ExecuteSql("INSERT INTO Formula (GUID, FormulaCode, FormulaName) VALUES (@Code, @Code, 'engine test')", DbHelperMySQL.Param("@Code", code));
            DbHelperMySQL.ExecuteSql("INSERT INTO FormulaEntry (MFormulaGUID, ScaleNo, StepNo, MaterialNo, MaterialWeight) VALUES (@Code, 1, 1, 'P-1', 5)", DbHelperMySQL.Param("@Code", code));
            DbHelperMySQL.ExecuteSql("INSERT INTO WorkOrder (WorkOrderNo, LineID, ProductNo, OrderBatchNum, TargetBatchNum, OrderState, SortID) VALUES (@Code, 1, @Code, 2, 2, 1, -1)", DbHelperMySQL.Param("@Code", code));
            try
            {
                Assert.True(engine.OnSystemRun());
                Assert.Equal(code, RealTimeValue.processNotify.WorkOrderNo);
            }
            finally
            {
                DbHelperMySQL.ExecuteSql("DELETE FROM WorkOrder WHERE WorkOrderNo = @Code", DbHelperMySQL.Param("@Code", code));
                DbHelperMySQL.ExecuteSql("DELETE FROM FormulaEntry WHERE MFormulaGUID = @Code", DbHelperMySQL.Param("@Code", code));
                DbHelperMySQL.ExecuteSql("DELETE FROM Formula WHERE GUID = @Code", DbHelperMySQL.Param("@Code", code));
            }
        }

        // The start loads the process steps of every waiting order in one query; the order it produces gets only its own steps.
        [Fact]
        public void StartGivesTheOrderItProducesOnlyItsOwnProcessSteps()
        {
            string first = "ENGA" + DateTime.Now.Ticks, second = "ENGB" + DateTime.Now.Ticks;
            int sort = -3;
            DbHelperMySQL.ExecuteSql("INSERT INTO ProcessConfig (id, ConfigGroup, ConfigName, WordCode) VALUES (9901, 'T', 'engine test', 'W9901')");
            foreach (string code in new[] { first, second })
            {
                DbHelperMySQL.ExecuteSql("INSERT INTO Formula (GUID, FormulaCode, FormulaName) VALUES (@Code, @Code, 'engine test')", DbHelperMySQL.Param("@Code", code));
                DbHelperMySQL.ExecuteSql("INSERT INTO FormulaEntry (MFormulaGUID, ScaleNo, StepNo, MaterialNo, MaterialWeight) VALUES (@Code, 1, 1, 'P-1', 5)", DbHelperMySQL.Param("@Code", code));
                DbHelperMySQL.ExecuteSql("INSERT INTO FormulaProcess (MFormulaGUID, SN, StepNo, ActionID) VALUES (@Code, 1, 1, 9901), (@Code, 2, 2, 9901)", DbHelperMySQL.Param("@Code", code));
                DbHelperMySQL.ExecuteSql("INSERT INTO WorkOrder (WorkOrderNo, LineID, ProductNo, OrderBatchNum, TargetBatchNum, OrderState, SortID) VALUES (@Code, 1, @Code, 2, 2, 1, @Sort)",
                    DbHelperMySQL.Param("@Code", code), DbHelperMySQL.Param("@Sort", sort++));
            }
            try
            {
                Assert.True(engine.OnSystemRun());
                Assert.Equal(first, RealTimeValue.processNotify.WorkOrderNo);
                Assert.Equal(new[] { first, first }, RealTimeValue.processNotify.listWorkOrderProcessDetails.Select(p => p.WorkOrderNo));
            }
            finally
            {
                foreach (string code in new[] { first, second })
                {
                    DbHelperMySQL.ExecuteSql("DELETE FROM WorkOrder WHERE WorkOrderNo = @Code", DbHelperMySQL.Param("@Code", code));
                    DbHelperMySQL.ExecuteSql("DELETE FROM FormulaProcess WHERE MFormulaGUID = @Code", DbHelperMySQL.Param("@Code", code));
                    DbHelperMySQL.ExecuteSql("DELETE FROM FormulaEntry WHERE MFormulaGUID = @Code", DbHelperMySQL.Param("@Code", code));
                    DbHelperMySQL.ExecuteSql("DELETE FROM Formula WHERE GUID = @Code", DbHelperMySQL.Param("@Code", code));
                }
                DbHelperMySQL.ExecuteSql("DELETE FROM ProcessConfig WHERE id = 9901");
            }
        }
    }
}
