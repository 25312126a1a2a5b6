/*
 * Tests the shift, group and menu-level maintenance forms. Each test edits the form's bound
 * DataTable or grid directly, runs the save handler through Ui.Click and then checks the database
 * tables; the group test also waits for the operation log, which is written in the background.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// 班组与班别维护
    /// </summary>
    public class GroupShiftTests
    {
        public GroupShiftTests()
        {
            Ui.EnsureDisplay();
        }

        [Fact]
        public void ShiftsSaveAddedRowsAndDeleteRemovedOnes()
        {
            string s = Ui.NewCode("S");
            using (frm_Shifts frm = Ui.Open(new frm_Shifts()))
            {
                DataTable dt = Ui.Get<DataTable>(frm, "dt");
                DataRow dr = dt.NewRow();
                // Start and end times of 0 minutes are enough for the shift row to be saved.
                dr["ShiftName"] = s; dr["StartTimeMinutes"] = 0; dr["EndTimeMinutes"] = 0;
                dt.Rows.Add(dr);
                Ui.Click(frm, "tsmiSave_Click");
            }
            Assert.Equal(1L, Ui.Scalar("SELECT COUNT(*) FROM Shifts WHERE ShiftName = @0", s));
            using (frm_Shifts frm = Ui.Open(new frm_Shifts()))
            {
                DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvShifts");
                foreach (DataGridViewRow r in dgv.Rows)
                    if (!r.IsNewRow && r.Cells["ShiftName"].Value.ToString() == s) dgv.CurrentCell = r.Cells["ShiftName"];
                // Delete acts on the current cell's row, and the save that follows is what the
                // test expects to remove it from Shifts.
                Ui.Click(frm, "tsmiDelete_Click");
                Ui.Click(frm, "tsmiSave_Click");
            }
            Assert.Equal(0L, Ui.Scalar("SELECT COUNT(*) FROM Shifts WHERE ShiftName = @0", s));
        }

        [Fact]
        public void GroupsSaveAnEditedNameAndLogIt()
        {
            string g = Ui.NewCode("G");
            Ui.Exec("INSERT INTO `Groups` (GroupNo, GroupName) VALUES (@0, 'old')", g);
            using (frm_Groups frm = Ui.Open(new frm_Groups()))
            {
                foreach (DataRow dr in Ui.Get<DataTable>(frm, "dt").Rows)
                    if (dr["GroupNo"].ToString() == g) dr["GroupName"] = "甲班";
                Ui.Click(frm, "tsmiSave_Click");
                // FrmTemp1.AddtOperationLog（后台线程，窗体开着时，每行旧数据等 0.5 秒）：关键列的字段名取词库第三列
                for (int i = 0; i < 600 && Ui.Scalar("SELECT Field FROM OperationLog WHERE NewValue = @0", g) == null; i++) Thread.Sleep(100);
            }
            Assert.Equal("甲班", Ui.Scalar("SELECT GroupName FROM `Groups` WHERE GroupNo = @0", g));
            Assert.Equal("班组编号", Ui.Scalar("SELECT Field FROM OperationLog WHERE NewValue = @0", g));
            // The name change must be logged exactly once, with the same OperatingTime as the key
            // column's entry, which ties both entries to the one save.
            Assert.Equal(1L, Ui.Scalar("SELECT COUNT(*) FROM OperationLog WHERE OldValue = 'old' AND NewValue = '甲班' AND OperatingTime = (SELECT OperatingTime FROM OperationLog WHERE NewValue = @0)", g));
        }

        [Fact]
        public void SubFormMenuLevelsStayInTheSubFormAfterASave()
        {
            string menu = Ui.NewCode("M");
            // The finally block deletes the MenuLevels row even when an assertion fails, so the
            // test menu is not left behind.
            try
            {
                using (frm_FactoryConfigSub frm = Ui.Open(new frm_FactoryConfigSub()))
                {
                    DataTable dt = Ui.Get<DataTable>(frm, "dtMenuLevels");
                    dt.Rows.Add(null, menu, "子菜单", 2);
                    Ui.Click(frm, "tsmiSave2_Click");
                    // After the save, the new row must be in dtMenuLevels exactly once, and the
                    // database must flag it with IsSub = 1.
                    Assert.Single(Ui.Get<DataTable>(frm, "dtMenuLevels").Select("MenuName = '" + menu + "'"));
                }
                Assert.Equal(1, Convert.ToInt32(Ui.Scalar("SELECT IsSub FROM MenuLevels WHERE MenuName = @0", menu)));
            }
            finally { Ui.Exec("DELETE FROM MenuLevels WHERE MenuName = @0", menu); }
        }
    }
}
