/*
 * Reads and edits the Parts and Buckets tables through DbHelperMySQL. It covers material lists
 * joined to their class names, checks used before adding or deleting a material, bucket
 * assignments and bucket stock. Every value is bound as a MySqlParameter; the only SQL text built
 * from input is the list of parameter names in GetMaterials. Callers are expected to ask
 * isPartNoExisting before AddParts, because AddParts inserts without looking for an existing part
 * number.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AutoScale.DBUtility;
using AutoScale.Model;
using AutoScale.Model.AWS;
using MySqlConnector;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 物料与料桶
    /// </summary>
    public class B_MaterialAndTanks
    {
        #region 物料
        /// <summary>
        /// 类别在 partClasses 中的物料；PartClassName 为词库 PartClass 组中的类别名称
        /// </summary>
        public DataTable GetMaterials(List<string> partClasses)
        {
            List<MySqlParameter> ps = new List<MySqlParameter>();
            for (int i = 0; i < partClasses.Count; i++) ps.Add(DbHelperMySQL.Param("@c" + i, partClasses[i]));
            // Each class gets its own parameter, @c0, @c1 and so on, so classes ["A","B"] give IN
            // (@c0, @c1). An empty list gives IN (''), which keeps the statement valid instead of
            // producing IN ().
            string inList = ps.Count == 0 ? "''" : string.Join(", ", ps.Select(p => p.ParameterName));
            // The LEFT JOIN keeps parts whose class code has no PartClass entry in WordBank; their
            // PartClassName comes back NULL.
            return DbHelperMySQL.QueryTable(
                "SELECT p.id, p.PartNo, p.PartName, p.PartClass, w.WordName AS PartClassName, p.Units, p.UnitBagWeight, p.UnitBarcodeWeight, p.BarcodeFormat, " +
                "p.UsefulLife, p.Notes, p.ValidFlag, p.EditTime FROM Parts p LEFT JOIN WordBank w ON w.WordGroup = 'PartClass' AND w.WordCode = p.PartClass " +
                "WHERE p.PartClass IN (" + inList + ") ORDER BY p.PartNo", ps.ToArray());
        }

        /// <summary>
        /// 没有配方使用的物料才可删除
        /// </summary>
        public bool CanBeDelete(string partNo)
        {
            // Looks for any formula entry whose MaterialNo equals the part number and inverts the
            // answer, so true means no formula refers to the part.
            return !DbHelperMySQL.Exists("SELECT COUNT(1) FROM FormulaEntry WHERE MaterialNo = @PartNo", DbHelperMySQL.Param("@PartNo", partNo));
        }

        /// <summary>
        /// 保存表格中修改、删除的物料
        /// </summary>
        public int SaveParts(DataTable dt, DataGridView dgv)
        {
            // Passes the edited table and grid to GridSaveHelper with table name Parts and key
            // column id; the returned count comes from that helper.
            return GridSaveHelper.Save("Parts", "id", dt, dgv);
        }

        public bool isPartNoExisting(PartsModel pm)
        {
            // Matches PartNo exactly; the other fields of pm are ignored.
            return DbHelperMySQL.Exists("SELECT COUNT(1) FROM Parts WHERE PartNo = @PartNo", DbHelperMySQL.Param("@PartNo", pm.PartNo));
        }

        public int AddParts(PartsModel pm)
        {
            // New parts are always written with ValidFlag 1 and the server's current time.
            // BarcodeFormat and Notes, which GetMaterials reads, are not set here.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO Parts (PartNo, PartName, PartClass, Units, UnitBagWeight, UnitBarcodeWeight, UsefulLife, ValidFlag, EditTime) " +
                "VALUES (@PartNo, @PartName, @PartClass, @Units, @UnitBagWeight, @UnitBarcodeWeight, @UsefulLife, 1, NOW())",
                DbHelperMySQL.Param("@PartNo", pm.PartNo), DbHelperMySQL.Param("@PartName", pm.PartName), DbHelperMySQL.Param("@PartClass", pm.PartClass),
                DbHelperMySQL.Param("@Units", pm.Units), DbHelperMySQL.Param("@UnitBagWeight", pm.UnitBagWeight),
                DbHelperMySQL.Param("@UnitBarcodeWeight", pm.UnitBarcodeWeight), DbHelperMySQL.Param("@UsefulLife", pm.UsefulLife));
        }
        #endregion

        #region 料桶
        /// <summary>
        /// 料桶与所放物料（id, AreaNo, BucketGroup, BucketNo, PartNo）
        /// </summary>
        public DataTable GetBuckets()
        {
            // Sorted by area, then bucket number, with id breaking ties so buckets with equal
            // numbers keep a stable order.
            return DbHelperMySQL.QueryTable("SELECT id, AreaNo, BucketGroup, BucketNo, PartNo FROM Buckets ORDER BY AreaNo, BucketNo, id");
        }

        /// <summary>
        /// 料桶 id 改放物料 partNo
        /// </summary>
        public int UpdateTanksMaterial(string id, string partNo)
        {
            // Also stamps UpdateTime. The result is ExecuteSql's count, so an id that matches no
            // bucket changes nothing.
            return DbHelperMySQL.ExecuteSql("UPDATE Buckets SET PartNo = @PartNo, UpdateTime = NOW() WHERE id = @id",
                DbHelperMySQL.Param("@PartNo", partNo), DbHelperMySQL.Param("@id", id));
        }

        /// <summary>
        /// 料桶 id 改为料桶组 bucketGroup
        /// </summary>
        public int UpdateBucketGroup(string id, string bucketGroup)
        {
            return DbHelperMySQL.ExecuteSql("UPDATE Buckets SET BucketGroup = @BucketGroup, UpdateTime = NOW() WHERE id = @id",
                DbHelperMySQL.Param("@BucketGroup", bucketGroup), DbHelperMySQL.Param("@id", id));
        }

        /// <summary>
        /// 料桶的库存：表 0 为 MaterialQty，表 1 为当前物料条码 Barcode；
        /// 引擎传入的 AreaNo 是料桶的区号加 1（同称量记录的 AreaNo）
        /// </summary>
        public DataSet GetMaterialQty(BucketsModel bucketsModel)
        {
            // The SQL subtracts 1 from the area passed in, so AreaNo 2 with PlcBucketNo 5 reads
            // the bucket stored with AreaNo 1 and PlcBucketNo 5. The second statement drops rows
            // whose Barcode is NULL or empty, so table 1 has no rows when no barcode is loaded.
            return DbHelperMySQL.Query(
                "SELECT MaterialQty FROM Buckets WHERE AreaNo = @AreaNo - 1 AND PlcBucketNo = @PlcBucketNo; " +
                "SELECT Barcode FROM Buckets WHERE AreaNo = @AreaNo - 1 AND PlcBucketNo = @PlcBucketNo AND IFNULL(Barcode, '') <> ''",
                DbHelperMySQL.Param("@AreaNo", bucketsModel.AreaNo), DbHelperMySQL.Param("@PlcBucketNo", bucketsModel.PlcBucketNo));
        }

        /// <summary>
        /// 各料桶库存（BucketNo, MaterialStock），按料桶号排序
        /// </summary>
        public DataSet GetMaterialStock()
        {
            // Part number and quantity are renamed to MaterialNo and MaterialStock; the DataSet
            // holds this one table.
            return DbHelperMySQL.Query("SELECT BucketNo, PartNo AS MaterialNo, MaterialQty AS MaterialStock FROM Buckets ORDER BY BucketNo, id");
        }
        #endregion
    }
}
