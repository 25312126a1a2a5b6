/*
 * Tests the bucket, part and stock forms: channel configuration, part search, putting a part into
 * a bucket, stock receipt and adjustment, and barcode registration. Each test seeds its own
 * Buckets, Parts or barcode rows under fresh codes and drives the form through Ui.Get and
 * Ui.Click. It then checks both how often the form's events were raised and the values stored in
 * the database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Forms;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// 料桶与管道、选取物料；物料入库、库存调整、物料条码
    /// </summary>
    public class TankTests
    {
        public TankTests()
        {
            Ui.EnsureDisplay();
        }

        [Fact]
        public void TanksConfigSavesAnAddedChannelAndRaisesAfterModify()
        {
            string g = Ui.NewCode("G");
            using (frm_TanksConfig frm = Ui.Open(new frm_TanksConfig()))
            {
                int modified = 0;
                frm.AfterModify += () => modified++;
                DataTable dt = Ui.Get<DataTable>(frm, "dt");
                DataRow dr = dt.NewRow();
                // PLCBucketNo 71 differs from BucketNo 70, so the later query proves which of the
                // two values lands in PlcBucketNo.
                dr["MachineID"] = 1; dr["ChannelType"] = "2"; dr["ChannelNo"] = 7; dr["AreaNo"] = 3; dr["BucketGroup"] = g; dr["BucketNo"] = 70; dr["PLCBucketNo"] = 71;
                dt.Rows.Add(dr);
                Ui.Click(frm, "tsmiSave_Click");
                Assert.Equal(1, modified);
            }
            Assert.Equal(71, Ui.Scalar("SELECT PlcBucketNo FROM Buckets WHERE BucketGroup = @0 AND ChannelType = '2' AND ChannelNo = 7", g));
        }

        [Fact]
        public void PartsSearchFiltersAndHandsBackThePartNo()
        {
            string p = Ui.NewCode("P");
            // Both parts share class 5, the class the search form is opened with, and only their
            // last letter tells them apart.
            Ui.Exec("INSERT INTO Parts (PartNo, PartName, PartClass) VALUES (@0, 'x', '5'), (@1, 'y', '5')", p + "A", p + "B");
            using (frm_PartsSearch frm = Ui.Open(new frm_PartsSearch(new List<string> { "5" }, "1", "")))
            {
                string chosen = null;
                frm.FinishSearch += s => chosen = s;
                // Setting the text is expected to filter the grid at once, leaving only p + "B" of
                // the two parts.
                Ui.Get<TextBox>(frm, "txtSearch").Text = p + "B";
                DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvParts");
                Assert.Equal(1, dgv.Rows.Count);
                dgv.Rows[0].Selected = true;
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal(p + "B", chosen);
            }
        }

        [Fact]
        public void PartBeforeTheOldPartsDashIsShownAfterItIsPutInTheBucket()
        {
            string p = Ui.NewCode("P");
            // The bucket starts out holding p + "-2", and after SaveMaterial(id, p) the form's
            // dtBucket must show p for that bucket.
            Ui.Exec("INSERT INTO Buckets (AreaNo, BucketNo, BucketGroup, PartNo) VALUES (1, 1, '1', @0)", p + "-2");
            string id = Ui.Scalar("SELECT id FROM Buckets WHERE PartNo = @0", p + "-2").ToString();
            using (frm_MaterialAndTanks frm = Ui.Open(new frm_MaterialAndTanks()))
            {
                Ui.Get<DataGridView>(frm, "dgvBucket").Rows.Cast<DataGridViewRow>().First(r => r.Cells["id"].Value.ToString() == id).Selected = true;
                // SaveMaterial is private, so it is reached by reflection and given the bucket id
                // and the part number.
                typeof(frm_MaterialAndTanks).GetMethod("SaveMaterial", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { id, p });
                Assert.Equal(p, Ui.Get<DataTable>(frm, "dtBucket").Select("id = " + id)[0]["PartNo"]);
            }
        }

        [Fact]
        public void StockAddAndAdjustChangeTheBucketStock()
        {
            string m = Ui.NewCode("M");
            Ui.Exec("INSERT INTO Buckets (AreaNo, BucketNo, PartNo, MaterialQty) VALUES (1, 1, @0, 10)", m);
            int id = (int)Ui.Scalar("SELECT id FROM Buckets WHERE PartNo = @0", m);
            using (frm_TankStorageAdd frm = Ui.Open(new frm_TankStorageAdd()))
            {
                int added = 0;
                frm.FinishStockAdd += () => added++;
                Ui.Get<ComboBox>(frm, "cmbBucket").SelectedValue = id;
                Ui.Get<TextBox>(frm, "txtQty").Text = "-1";
                // A quantity of -1 is refused with one message and no FinishStockAdd.
                Assert.Equal(1, Ui.Click(frm, "btnSave_Click"));
                Ui.Get<TextBox>(frm, "txtQty").Text = "5";
                Ui.Get<TextBox>(frm, "txtBarcode").Text = m + "BC";
                Ui.Click(frm, "btnSave_Click");
                Assert.Equal(1, added);
            }
            // The 10 seeded plus the 5 received gives 15.
            Assert.Equal(15m, Ui.Scalar("SELECT MaterialQty FROM Buckets WHERE id = @0", id));
            Assert.Equal(m + "BC", Ui.Scalar("SELECT Barcode FROM Buckets WHERE id = @0", id));

            using (frm_BucketStockAdjust frm = Ui.Open(new frm_BucketStockAdjust()))
            {
                int adjusted = 0;
                frm.FinishStockAdjust += () => adjusted++;
                DataTable dt = Ui.Get<DataTable>(frm, "dt");
                foreach (DataRow dr in dt.Rows)
                    if (dr["MaterialNo"].ToString() == m) dr["Qty2"] = 4.5m;
                Ui.Click(frm, "tsmiSave_Click");
                Assert.Equal(1, adjusted);
            }
            Assert.Equal(4.5m, Ui.Scalar("SELECT MaterialQty FROM Buckets WHERE id = @0", id));
        }

        [Fact]
        public void RegisteredBarcodePassesTheScaleCheck()
        {
            string m = Ui.NewCode("M");
            MaterialBarcodeModel mb = new MaterialBarcodeModel { Barcode = m + "-1", MaterialNo = m };
            // An unregistered barcode must fail the check first, so the later true can only come
            // from the saved row.
            Assert.False(new B_MaterialBarcode().CheckRubberScaleBarcode(mb));
            using (frm_MaterialBarcode frm = Ui.Open(new frm_MaterialBarcode()))
            {
                DataTable dt = Ui.Get<DataTable>(frm, "dt");
                DataRow dr = dt.NewRow();
                dr["Barcode"] = mb.Barcode; dr["MaterialNo"] = m; dr["Weight"] = 25m;
                dt.Rows.Add(dr);
                Ui.Click(frm, "tsmiSave_Click");
            }
            Assert.True(new B_MaterialBarcode().CheckRubberScaleBarcode(mb));
        }
    }
}
