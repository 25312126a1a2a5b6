/*
 * Guards rubber-scale scanning with the MaterialBarcode table. A scanned code is first checked
 * against the expected material, its used flag and, if asked, its expiry date, and is then marked
 * used once consumed. The two grid methods list and save the registered codes.
 */
using AutoScale.DBUtility;
using AutoScale.Model.AWS;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 原料条码（胶料秤扫码防呆）
    /// </summary>
    public class B_MaterialBarcode
    {
        /// <summary>
        /// 条码已登记为该原料且未用过；BarcodeShelfLife 为 true 时还须未过保质期
        /// </summary>
        public bool CheckRubberScaleBarcode(MaterialBarcodeModel mb)
        {
            // The bool BarcodeShelfLife binds as 0 or 1. With 0 the expiry test is skipped; with 1
            // a row passes when ExpiryDate is NULL or is today or later.
            return DbHelperMySQL.Exists(
                "SELECT COUNT(1) FROM MaterialBarcode WHERE Barcode = @Barcode AND MaterialNo = @MaterialNo AND IsUsed = 0 " +
                "AND (@ShelfLife = 0 OR ExpiryDate IS NULL OR ExpiryDate >= CURDATE())",
                DbHelperMySQL.Param("@Barcode", mb.Barcode), DbHelperMySQL.Param("@MaterialNo", mb.MaterialNo), DbHelperMySQL.Param("@ShelfLife", mb.BarcodeShelfLife));
        }

        /// <summary>
        /// 记下条码已在胶料秤用掉
        /// </summary>
        public bool UpdateRubberScaleBarcode(MaterialBarcodeModel mb)
        {
            // Matches on barcode and material without looking at IsUsed, so a repeated call still
            // returns true and moves UseTime forward. True means ExecuteSql reported at least one
            // row.
            return DbHelperMySQL.ExecuteSql("UPDATE MaterialBarcode SET IsUsed = 1, UseTime = NOW() WHERE Barcode = @Barcode AND MaterialNo = @MaterialNo",
                DbHelperMySQL.Param("@Barcode", mb.Barcode), DbHelperMySQL.Param("@MaterialNo", mb.MaterialNo)) > 0;
        }

        /// <summary>
        /// 登记的原料条码，新登记的在前
        /// </summary>
        public System.Data.DataTable GetMaterialBarcode()
        {
            // Sorted by id descending, so the latest registered codes come first.
            return DbHelperMySQL.QueryTable("SELECT id, Barcode, MaterialNo, Weight, ExpiryDate, IsUsed, UseTime, CreateTime FROM MaterialBarcode ORDER BY id DESC");
        }

        /// <summary>
        /// 保存表格中新增、修改、删除的原料条码
        /// </summary>
        public int SaveMaterialBarcode(System.Data.DataTable dt, System.Windows.Forms.DataGridView dgv)
        {
            return GridSaveHelper.Save("MaterialBarcode", "id", dt, dgv);
        }
    }
}
