/*
 * Adds a class 5 part with a unique number and renames it through a grid-driven SaveParts. It then
 * shows that a part named in a formula entry cannot be deleted, and that a row marked as deleted
 * is removed when saved. The finally block deletes the part directly in case an assert stopped the
 * test before that save.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Xunit;

namespace AutoScale.Tests
{
    public class MaterialTests
    {
        [Fact]
        public void MaterialIsAddedEditedInTheGridAndSaved()
        {
            B_MaterialAndTanks bll = new B_MaterialAndTanks();
            // frm_MaterialsAdd
            PartsModel pm = new PartsModel { PartNo = Db.NewCode("P"), PartName = "原料", PartClass = "5", Units = "kg", UnitBagWeight = 0, UnitBarcodeWeight = 25m, UsefulLife = 30 };
            Assert.False(bll.isPartNoExisting(pm));
            bll.AddParts(pm);
            Assert.True(bll.isPartNoExisting(pm));
            try
            {
                // frm_Materials: 类别 2 和 5 的物料，在表格中改名后保存
                DataTable dt = bll.GetMaterials(new List<string> { "2", "5" });
                DataRow row = dt.Rows.Cast<DataRow>().Single(r => r["PartNo"].ToString() == pm.PartNo);
                // PartClassName carries the name of class 5, and the same part is absent when only
                // class 2 is requested.
                Assert.Equal("色母", row["PartClassName"]);
                row["PartName"] = "改名";
                bll.SaveParts(dt, Db.Grid("!id", "!PartNo", "PartName", "PartClass", "Units", "UnitBagWeight", "UnitBarcodeWeight", "BarcodeFormat", "UsefulLife", "Notes", "!PartClassName", "ValidFlag", "!EditTime"));
                row = bll.GetMaterials(new List<string> { "5" }).Rows.Cast<DataRow>().Single(r => r["PartNo"].ToString() == pm.PartNo);
                Assert.Equal("改名", row["PartName"]);
                // UnitBarcodeWeight was not edited, so it keeps 25 after the save.
                Assert.Equal(25m, (decimal)row["UnitBarcodeWeight"]);
                Assert.DoesNotContain(bll.GetMaterials(new List<string> { "2" }).Rows.Cast<DataRow>(), r => r["PartNo"].ToString() == pm.PartNo);

                // 配方使用中的物料不可删除；删除的行在保存时删除
                Assert.True(bll.CanBeDelete(pm.PartNo));
                // A single FormulaEntry row naming the part is enough to make CanBeDelete false;
                // the row is removed straight after.
                Db.Exec("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo) VALUES ('test-guid', @0)", pm.PartNo);
                Assert.False(bll.CanBeDelete(pm.PartNo));
                Db.Exec("DELETE FROM FormulaEntry WHERE MFormulaGUID = 'test-guid'");
                dt = bll.GetMaterials(new List<string> { "5" });
                dt.Rows.Cast<DataRow>().Single(r => r["PartNo"].ToString() == pm.PartNo).Delete();
                // The grid here has only id and PartName, and the deleted row is still removed on
                // save.
                bll.SaveParts(dt, Db.Grid("!id", "PartName"));
                Assert.False(bll.isPartNoExisting(pm));
            }
            finally { Db.Exec("DELETE FROM Parts WHERE PartNo = @0", pm.PartNo); }
        }
    }
}
