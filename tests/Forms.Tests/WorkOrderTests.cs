/*
 * Tests the work order forms: adding an order, changing its target batches, reordering the
 * dispatch sequence, editing working parameters and choosing among several tank groups. The tests
 * seed Formula, FormulaEntry, Buckets and WorkOrder rows under fresh codes and drive the forms
 * through Ui. Results are read back through the business classes or with direct SQL. Two tests
 * leave a grid row in edit mode before saving, to check that the save commits the pending edit.
 */
using System.Data;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Forms.Tests
{
    /// <summary>
    /// 工单维护（新建、目标批次、派工顺序）与多机组选择
    /// </summary>
    public class WorkOrderTests
    {
        public WorkOrderTests()
        {
            Ui.EnsureDisplay();
        }

        [Fact]
        public void AddSavesTheOrderOnceAndRefusesTheSameNumberAgain()
        {
            string f = Ui.NewCode("F"), wo = Ui.NewCode("W");
            Ui.Exec("INSERT INTO Formula (GUID, FormulaCode) VALUES (@0, @0)", f);
            using (frm_WorkOrderAdd frm = Ui.Open(new frm_WorkOrderAdd()))
            {
                int ended = 0;
                frm.EndAddWorkOrder += () => ended++;
                Ui.Get<TextBox>(frm, "txtWorkOrderNo").Text = wo;
                Ui.Get<ComboBox>(frm, "cmbProductNo").SelectedValue = f;
                Ui.Get<TextBox>(frm, "txtOrderBatchNum").Text = "5";
                Ui.Get<CheckBox>(frm, "cbClose").Checked = false;
                // A first save under a new number shows no message and raises EndAddWorkOrder
                // once.
                Assert.Equal(0, Ui.Click(frm, "btnSave_Click"));
                Assert.Equal(1, ended);

                // 同一工单号再存一次：提示失败，不加第二行
                Ui.Get<TextBox>(frm, "txtWorkOrderNo").Text = wo;
                Assert.Equal(1, Ui.Click(frm, "btnSave_Click"));
                Assert.Equal(1, ended);
            }
            // The txtOrderBatchNum value of 5 is expected to appear as TargetBatchNum 5 on the
            // single saved row.
            DataTable dt = new B_WorkOrder().GetWorkOrder(f, null, null, null, false);
            Assert.Single(dt.Rows);
            Assert.Equal(wo, dt.Rows[0]["WorkOrderNo"]);
            Assert.Equal(5, dt.Rows[0]["TargetBatchNum"]);
            Assert.Equal(1, dt.Rows[0]["OrderState"]);
        }

        [Fact]
        public void ModBatchRefusesATargetBelowTheFinishedBatches()
        {
            string wo = Ui.NewCode("W");
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, OrderBatchNum, TargetBatchNum, FinishBatchNum, OrderState) VALUES (@0, 'P', 5, 5, 3, 2)", wo);
            WorkOrderModel wom = new WorkOrderModel { WorkOrderNo = wo, ProductNo = "P", OrderBatchNum = 5, TargetBatchNum = 5, FinishBatchNum = 3 };
            using (frm_WorkOrderModBatch frm = Ui.Open(new frm_WorkOrderModBatch(wom)))
            {
                WorkOrderModel changed = null;
                frm.ChangeTargetBatch += w => changed = w;
                Ui.Get<TextBox>(frm, "txtTargetBatchNum").Text = "2";
                // With 3 batches finished, a target of 2 is refused: one message, no
                // ChangeTargetBatch, and TargetBatchNum stays at 5.
                Assert.Equal(1, Ui.Click(frm, "btnSave_Click"));
                Assert.Null(changed);
                Assert.Equal(5, Ui.Scalar("SELECT TargetBatchNum FROM WorkOrder WHERE WorkOrderNo = @0", wo));

                // A target of 3, equal to the finished count, is accepted and written.
                Ui.Get<TextBox>(frm, "txtTargetBatchNum").Text = "3";
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal(3, changed.TargetBatchNum);
                Assert.Equal(3, Ui.Scalar("SELECT TargetBatchNum FROM WorkOrder WHERE WorkOrderNo = @0", wo));
            }
        }

        [Fact]
        public void ModSortMovesAnOrderDownAndSavesTheOrder()
        {
            string a = Ui.NewCode("W"), b = Ui.NewCode("W");
            // One insert gives a the next SortID after the current maximum and b the one after
            // that, so a sorts just before b.
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, SortID) SELECT @0, 'P', IFNULL(MAX(SortID), 0) + 1 FROM WorkOrder UNION ALL SELECT @1, 'P', IFNULL(MAX(SortID), 0) + 2 FROM WorkOrder", a, b);
            using (frm_WorkOrderModSort frm = Ui.Open(new frm_WorkOrderModSort()))
            {
                int ended = 0;
                frm.EndModifyWorkOrderSort += () => ended++;
                DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvWorkOrder");
                foreach (DataGridViewRow r in dgv.Rows)
                    if (r.Cells["WorkOrderNo"].Value.ToString() == a) dgv.CurrentCell = r.Cells["WorkOrderNo"];
                Ui.Click(frm, "tsmiDown_Click");
                Ui.Click(frm, "tsmiSave_Click");
                Assert.Equal(1, ended);
            }
            int sa = (int)Ui.Scalar("SELECT SortID FROM WorkOrder WHERE WorkOrderNo = @0", a);
            int sb = (int)Ui.Scalar("SELECT SortID FROM WorkOrder WHERE WorkOrderNo = @0", b);
            // After a is moved down and the order saved, a's SortID must be greater than b's.
            Assert.True(sa > sb);
        }

        [Fact]
        public void ModSortSavesASortIdStillOpenInItsRow()
        {
            string wo = Ui.NewCode("W");
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo, SortID) SELECT @0, 'P', IFNULL(MAX(SortID), 0) + 1 FROM WorkOrder", wo);
            int sort = (int)Ui.Scalar("SELECT SortID FROM WorkOrder WHERE WorkOrderNo = @0", wo);
            using (frm_WorkOrderModSort frm = Ui.Open(new frm_WorkOrderModSort()))
            {
                // 格中改过 SortID、还停在这一行时就存：GridSaveHelper 按行状态存档
                DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvWorkOrder");
                foreach (DataGridViewRow r in dgv.Rows)
                    if (r.Cells["WorkOrderNo"].Value.ToString() == wo) dgv.CurrentCell = r.Cells["WorkOrderNo"];
                // BeginEdit with no EndEdit leaves the row in edit mode, with SortID raised by 5,
                // when the save runs.
                DataRowView drv = (DataRowView)dgv.CurrentRow.DataBoundItem;
                drv.BeginEdit();
                drv["SortID"] = sort + 5;
                Ui.Click(frm, "tsmiSave_Click");
            }
            Assert.Equal(sort + 5, Ui.Scalar("SELECT SortID FROM WorkOrder WHERE WorkOrderNo = @0", wo));
        }

        [Fact]
        public void WorkingParameterSavesAnEditStillOpenInItsRow()
        {
            string f = Ui.NewCode("F"), wo = Ui.NewCode("W");
            Ui.Exec("INSERT INTO Formula (GUID, FormulaCode) VALUES (@0, @0)", f);
            Ui.Exec("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight, Tolerance) VALUES (@0, 'M', 1, 1, 2, 0.1)", f);
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo) VALUES (@0, @1)", wo, f);
            // 不显示：Load 读 SystemSetting，它在 Mono 上要 WPF
            using (frm_WorkingParameterModify frm = new frm_WorkingParameterModify(new AutoWeighingSystem.Model.WinLoadParamter { WorkOrderNo = wo }))
            {
                // 格中改过公差、还停在这一行时（行仍在编辑中）就存
                DataRowView drv = (DataRowView)Ui.Get<DataGridView>(frm, "dgvWorkingParameter").Rows[0].DataBoundItem;
                drv.BeginEdit();
                drv["Tolerance"] = 0.5m;
                Ui.Click(frm, "tsmiSave_Click");
            }
            // A value of 0.5 in the database shows that the save committed the pending edit rather
            // than keeping the seeded 0.1.
            Assert.Equal(0.5m, Ui.Scalar("SELECT Tolerance FROM FormulaEntry WHERE MFormulaGUID = @0", f));
        }

        [Fact]
        public void MultiTankChoiceMakesTheOrderUseTheChosenTankGroup()
        {
            string f = Ui.NewCode("F"), m = Ui.NewCode("M"), wo = Ui.NewCode("W"), ga = Ui.NewCode("A"), gb = Ui.NewCode("B");
            Ui.Exec("INSERT INTO Formula (GUID, FormulaCode) VALUES (@0, @0)", f);
            Ui.Exec("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight) VALUES (@0, @1, 1, 1, 2)", f, m);
            // Both buckets hold material m, one in group ga and one in group gb, so the order has
            // two tank groups to choose from.
            Ui.Exec("INSERT INTO Buckets (BucketGroup, BucketNo, ChannelType, PartNo) VALUES (@0, 1, '1', @2), (@1, 2, '1', @2)", ga, gb, m);
            Ui.Exec("INSERT INTO WorkOrder (WorkOrderNo, ProductNo) VALUES (@0, @1)", wo, f);
            try
            {
                // Before any choice is made, the formula detail is expected to use ga.
                Assert.Equal(ga, new B_WorkOrder().GetUpdateFormulaDetail(wo).Tables[0].Rows[0]["BucketGroupNo"]);
                using (frm_MultiTankChoice frm = Ui.Open(new frm_MultiTankChoice()))
                {
                    int modified = 0;
                    frm.AfterModify += () => modified++;
                    // Choosing gb and saving must raise AfterModify once and switch the order's
                    // detail to gb.
                    Ui.Get<ComboBox>(frm, "cmbBucketGroup").SelectedValue = gb;
                    Ui.Click(frm, "btnSave_Click");
                    Assert.Equal(1, modified);
                }
                Assert.Equal(gb, new B_WorkOrder().GetUpdateFormulaDetail(wo).Tables[0].Rows[0]["BucketGroupNo"]);
            }
            finally
            {
                // Runs even after a failed assertion, passing UpdateTankGroup an empty group so
                // the choice of gb is not left for later tests.
                new B_TanksConfig().UpdateTankGroup(string.Empty);
            }
        }
    }
}
