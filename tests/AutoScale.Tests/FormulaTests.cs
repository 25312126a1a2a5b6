/*
 * Drives B_Formula the way the formula forms do; each test creates its own formula with a unique
 * code and deletes it in finally. One test saves entry rows through a grid and reads them back,
 * including the formula's recalculated total weight. The other test writes process steps directly
 * into FormulaProcess. It then checks the result codes of CheckFormulaProcess and how the steps
 * are renumbered after a delete.
 */
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Xunit;

namespace AutoScale.Tests
{
    public class FormulaTests
    {
        private readonly B_Formula bfa = new B_Formula();

        /// <summary>
        /// The existence check before and after AddFormula makes the helper fail if the code
        /// already exists or if the insert cannot be read back.
        /// </summary>
        private FormulaModel AddFormula()
        {
            // frm_FormulaAdd: 先查重，再新增
            FormulaModel fm = new FormulaModel { FormulaCode = Db.NewCode("F"), FormulaName = "测试配方", FormulaGroupNo = "", MachineCode = "1", ProcCode = "" };
            Assert.False(bfa.isFormulaExisting(fm));
            bfa.AddFormula(fm);
            Assert.True(bfa.isFormulaExisting(fm));
            return fm;
        }

        [Fact]
        public void FormulaEntriesAreSavedFromTheGridAndReadBack()
        {
            FormulaModel fm = AddFormula();
            try
            {
                // frm_Formula: 选中配方后读明细，在表格中编辑后保存
                DataRow formula = bfa.GetFormula(string.Empty).Rows.Cast<DataRow>().Single(r => r["FormulaCode"].ToString() == fm.FormulaCode);
                FormulaEntryModel fem = new FormulaEntryModel { MFormulaGUID = formula["GUID"].ToString() };
                // The new formula's entry table starts empty; the added row leaves id and PartName
                // unset, matching the read-only columns of the grid.
                DataTable dt = bfa.GetFormulaEntryParam(fem);
                var dgv = Db.Grid("!id", "MaterialNo", "!PartName", "ScaleNo", "MaterialWeight", "StepNo", "Speed1", "DropDiff", "Tolerance", "Inch");
                DataRow added = dt.NewRow();
                added["MaterialNo"] = "M1"; added["ScaleNo"] = 1; added["MaterialWeight"] = 12.5m; added["StepNo"] = "2";
                dt.Rows.Add(added);
                bfa.SaveFormulaEntry(dt, dgv, fem.MFormulaGUID);

                dt = bfa.GetFormulaEntryParam(fem);
                Assert.Single(dt.Rows);
                // StepNo comes back as the string "2" and MaterialWeight as a decimal, so these
                // asserts depend on the column types returned.
                Assert.Equal("2", dt.Rows[0]["StepNo"]);
                Assert.Equal(12.5m, (decimal)dt.Rows[0]["MaterialWeight"]);

                dt.Rows[0]["MaterialWeight"] = 20m;
                // This save uses a grid where MaterialNo is read-only; afterwards MaterialNo is
                // expected to stay "M1" and MaterialTotalWeight to become 20, the weight of the
                // only entry.
                bfa.SaveFormulaEntry(dt, Db.Grid("!id", "!MaterialNo", "MaterialWeight"), fem.MFormulaGUID);
                formula = bfa.GetFormula(string.Empty).Rows.Cast<DataRow>().Single(r => r["FormulaCode"].ToString() == fm.FormulaCode);
                Assert.Equal(20m, (decimal)formula["MaterialTotalWeight"]);
                Assert.Equal("M1", bfa.GetFormulaEntryParam(fem).Rows[0]["MaterialNo"]);
            }
            finally { bfa.DeleteFormula(fm); }
        }

        [Fact]
        public void CheckFormulaProcessNeedsDischargeLastAndNoFloatingFeedOnPowder()
        {
            FormulaModel fm = AddFormula();
            try
            {
                Assert.Equal(1, bfa.CheckFormulaProcess(fm));      // 没有工艺
                Db.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, StepNo, ConfigCode, ActionID, PlatformID, ClosingConditionID) VALUES (@0, 1, 1, 'IN2', 3, 41, 31)", fm.GUID);
                Db.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, ConfigCode, ActionID, ClosingConditionID) VALUES (@0, 2, '', 11, 31)", fm.GUID);
                Assert.Equal(1, bfa.CheckFormulaProcess(fm));      // 最后一步不是排料
                Db.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, ConfigCode, ActionID, ClosingConditionID) VALUES (@0, 3, '', 24, 31)", fm.GUID);

                // MasterScaleType is static and shared with other code; the same three steps give
                // 2 with "P" and 0 with "L", and the test leaves the value at "L".
                global::Common.Mtd.MasterScaleType = "P";
                Assert.Equal(2, bfa.CheckFormulaProcess(fm));      // 粉体大磅秤用浮动入料
                global::Common.Mtd.MasterScaleType = "L";
                Assert.Equal(0, bfa.CheckFormulaProcess(fm));

                // 删除第 2 步后，第 3 步前移为第 2 步
                DataTable dt = bfa.GetProcessEntry(fm.GUID, "");
                // Rows[1] is taken to be the SN 2 step, so GetProcessEntry is expected to return
                // steps in SN order; after the delete, the old SN 3 step (ActionID 24) becomes SN
                // 2.
                bfa.DeleteFormulaProcess(dt.Rows[1]["id"].ToString(), "2", fm.GUID);
                dt = bfa.GetProcessEntry(fm.GUID, "");
                Assert.Equal(new[] { 1, 2 }, dt.Rows.Cast<DataRow>().Select(r => (int)r["SN"]).ToArray());
                Assert.Equal(24, (int)dt.Rows[1]["ActionID"]);
            }
            finally { bfa.DeleteFormula(fm); }
        }
    }
}
