/*
 * Exercises the formula forms against the live database: copying a formula, adding entry rows,
 * inserting a process step and moving a formula between groups. Each test seeds rows under fresh
 * codes from Ui.NewCode, opens the form with Ui.Open, fills private controls or tables through
 * Ui.Get and runs the handler through Ui.Click. Ui.Click returns how many dialogs popped up, so a
 * result of 1 marks a save the form refused with a message, after which the database is checked
 * for what was or was not written.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Forms;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// 配方：复制、新增明细、插入工艺步骤、配方组
    /// </summary>
    public class FormulaTests
    {
        /// <summary>
        /// Runs before each test, since xUnit builds a new instance per test; after the first call
        /// has set DISPLAY, EnsureDisplay returns at once.
        /// </summary>
        public FormulaTests()
        {
            Ui.EnsureDisplay();
        }

        private static string NewFormula()
        {
            string f = Ui.NewCode("F");
            // GUID and FormulaCode get the same value, and P is set to 1.5 so the copy test can
            // find the copied row by P.
            Ui.Exec("INSERT INTO Formula (GUID, FormulaCode, FormulaName, P) VALUES (@0, @0, 'name', 1.5)", f);
            return f;
        }

        [Fact]
        public void CopyTakesEntriesProcessAndBlowdownAndRefusesAnExistingCode()
        {
            string f = NewFormula(), copy = Ui.NewCode("C");
            Ui.Exec("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight) VALUES (@0, 'M1', 1, 1, 2), (@0, 'M2', 2, 1, 3)", f);
            Ui.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, ConfigCode, ActionID) VALUES (@0, 1, 'IN1', 2), (@0, 2, 'OUT', 24)", f);
            // Interval is quoted with backticks because INTERVAL is a reserved word in MySQL.
            Ui.Exec("INSERT INTO FormulaBlowdown (MFormulaGUID, StepNo, ScaleNo, `Interval`) VALUES (@0, 1, 1, 4)", f);
            FormulaModel fm = new FormulaModel { GUID = f, FormulaCode = f, FormulaName = "name" };
            using (frm_FormulaCopy frm = Ui.Open(new frm_FormulaCopy(fm)))
            {
                string copied = null;
                frm.EndCopyFormula += s => copied = s;
                Ui.Get<TextBox>(frm, "txtFormulaCode").Text = f;
                // Saving under the source formula's own code must show one message and raise no
                // EndCopyFormula.
                Assert.Equal(1, Ui.Click(frm, "btnSave_Click"));
                Assert.Null(copied);

                Ui.Get<TextBox>(frm, "txtFormulaCode").Text = copy;
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal(copy, copied);
            }
            // The copy has its own GUID, read back here to count the child rows copied under it;
            // matching P = 1.5 also checks that the header field was carried over.
            string guid = (string)Ui.Scalar("SELECT GUID FROM Formula WHERE FormulaCode = @0 AND P = 1.5", copy);
            Assert.Equal(2L, Ui.Scalar("SELECT COUNT(*) FROM FormulaEntry WHERE MFormulaGUID = @0", guid));
            Assert.Equal(2L, Ui.Scalar("SELECT COUNT(*) FROM FormulaProcess WHERE MFormulaGUID = @0", guid));
            Assert.Equal(4m, Ui.Scalar("SELECT `Interval` FROM FormulaBlowdown WHERE MFormulaGUID = @0", guid));
        }

        [Fact]
        public void EntryAddRefusesAZeroWeightOnAScaleAndSavesTheRows()
        {
            string f = NewFormula();
            using (frm_FormulaEntryAdd frm = Ui.Open(new frm_FormulaEntryAdd(new FormulaModel { GUID = f, FormulaCode = f })))
            {
                int added = 0;
                frm.AfterAdd += () => added++;
                DataTable dt = Ui.Get<DataTable>(frm, "dt");
                // A weight of "0" is expected to be refused, with one message and no FormulaEntry
                // row written.
                dt.Rows.Add("M1", "1", "1", "0");
                Assert.Equal(1, Ui.Click(frm, "btnSave_Click"));
                Assert.Equal(0L, Ui.Scalar("SELECT COUNT(*) FROM FormulaEntry WHERE MFormulaGUID = @0", f));

                // Fixing the first row and adding a second must save both with one click and raise
                // AfterAdd only once.
                dt.Rows[0]["MaterialWeight"] = "2.5";
                dt.Rows.Add("M2", "2", "2", "1");
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal(1, added);
            }
            DataTable entries = new B_Formula().GetFormulaEntryParam(new AutoScale.Model.AWS.FormulaEntryModel { MFormulaGUID = f });
            Assert.Equal(2, entries.Rows.Count);
            Assert.Equal(2.5m, entries.Rows[0]["MaterialWeight"]);
            Assert.NotEqual(System.DBNull.Value, entries.Rows[0]["CreateTime"]);
        }

        [Fact]
        public void ProcessAddInsertsAfterTheSelectedStep()
        {
            string f = NewFormula();
            Ui.Exec("INSERT INTO FormulaProcess (MFormulaGUID, SN, ConfigCode, ActionID) VALUES (@0, 1, 'IN1', 2), (@0, 2, 'OUT', 24)", f);
            using (frm_FormulaProcessAdd frm = Ui.Open(new frm_FormulaProcessAdd(f, "1", f)))
            {
                string sn = null;
                frm.AfterAdd += s => sn = s;
                // The form was opened with step "1" selected, so the new step should take SN 2 and
                // push OUT from 2 to 3; AfterAdd is expected to report "2".
                Ui.Get<ComboBox>(frm, "cmbAction").SelectedValue = 11;
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal("2", sn);
            }
            DataTable dt = new B_Formula().GetProcessEntry(f, "");
            // Rows are checked in the order GetProcessEntry returns them: IN1, the inserted MIX
            // step, then OUT.
            Assert.Equal(new[] { "IN1", "MIX", "OUT" }, new[] { dt.Rows[0]["ConfigCode"], dt.Rows[1]["ConfigCode"], dt.Rows[2]["ConfigCode"] });
            Assert.Equal(3, dt.Rows[2]["SN"]);
            Assert.Equal(31, dt.Rows[1]["ClosingConditionID"]);
        }

        [Fact]
        public void GroupInUseCannotBeDeletedAndGroupChangeMovesTheFormula()
        {
            string f = NewFormula(), g = Ui.NewCode("G");
            using (frm_FormulaGroup frm = Ui.Open(new frm_FormulaGroup()))
            {
                Ui.Get<TextBox>(frm, "txtGroupNo").Text = g;
                Ui.Click(frm, "btnAdd_Click");
            }
            FormulaModel fm = new FormulaModel { FormulaCode = f, FormulaGroupNo = "" };
            using (frm_FormulaGroupChange frm = Ui.Open(new frm_FormulaGroupChange(fm)))
            {
                Ui.Get<ComboBox>(frm, "cmbFormulaGroup").SelectedValue = g;
                Ui.Click(frm, "btnSave_Click");
            }
            Assert.Equal(g, Ui.Scalar("SELECT FormulaGroupNo FROM Formula WHERE FormulaCode = @0", f));
            using (frm_FormulaGroup frm = Ui.Open(new frm_FormulaGroup()))
            {
                DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvFormulaGroup");
                foreach (DataGridViewRow r in dgv.Rows) r.Selected = r.Cells["GroupNo"].Value.ToString() == g;
                // g now holds formula f, so deleting it is expected to show one message and leave
                // its FormulaGroup row in place.
                Assert.Equal(1, Ui.Click(frm, "tsmiDelete_Click"));
            }
            Assert.Equal(1L, Ui.Scalar("SELECT COUNT(*) FROM FormulaGroup WHERE GroupNo = @0", g));
        }
    }
}
