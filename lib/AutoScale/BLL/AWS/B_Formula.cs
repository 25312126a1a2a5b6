/*
 * Data access for formulas on MySQL through DbHelperMySQL: groups and headers live in Formula,
 * weighing entries in FormulaEntry, process steps in FormulaProcess and discharge intervals in
 * FormulaBlowdown. The child tables point at Formula.GUID through MFormulaGUID. Work orders reach
 * a formula by FormulaCode instead, so each method keys on GUID or code as shown. Most
 * multi-statement changes are built as an ordered list of SQL and parameter pairs and passed to
 * ExecuteSqlTran, with children written after their header and deleted before it. Process steps
 * carry an SN order per formula and mixer type, which AddFormulaProcess and DeleteFormulaProcess
 * shift to make room or close gaps.
 */
using System;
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
    /// 配方：配方主档、配方明细（称量项）、工艺步骤、排料路线与恒温混炼参数
    /// </summary>
    public class B_Formula
    {
        /// <summary>
        /// Shorthand used by every query in this class to build a named MySqlParameter.
        /// </summary>
        private static MySqlParameter P(string name, object value)
        {
            return DbHelperMySQL.Param(name, value);
        }

        #region 配方
        /// <summary>
        /// 配方组（GroupNo, GroupName）；addBlank 为 true 时第一行为空白，表示全部
        /// </summary>
        public DataTable GetFormulaGroup(bool addBlank)
        {
            DataTable dt = DbHelperMySQL.QueryTable("SELECT GroupNo, GroupName FROM FormulaGroup ORDER BY GroupNo");
            // The blank row leaves GroupName null and sets GroupNo to an empty string, which
            // GetFormula treats as no filter, so choosing it lists every formula.
            if (addBlank)
            {
                DataRow dr = dt.NewRow();
                dr["GroupNo"] = string.Empty;
                dt.Rows.InsertAt(dr, 0);
            }
            return dt;
        }

        /// <summary>
        /// 配方列表；groupNo 为空时取全部。MaterialTotalWeight 为配方明细重量合计
        /// </summary>
        public DataTable GetFormula(string groupNo)
        {
            // The correlated subquery sums entry weights per formula, and IFNULL turns the NULL
            // sum of a formula without entries into 0.
            string sql = "SELECT f.GUID, f.FormulaCode, f.FormulaName, f.ReviewState, f.FormulaGroupNo, f.FormulaVersion, " +
                "IFNULL((SELECT SUM(e.MaterialWeight) FROM FormulaEntry e WHERE e.MFormulaGUID = f.GUID), 0) AS MaterialTotalWeight, " +
                "f.MachineCode, f.CreateTime, f.UpdateTime, f.ReviewTime, f.P, f.I, f.D, f.MinRotatingSpeed, f.MaxRotatingSpeed FROM Formula f";
            // The @GroupNo parameter is always passed, but the WHERE clause that uses it is
            // appended only for a non-empty group number.
            if (!string.IsNullOrEmpty(groupNo)) sql += " WHERE f.FormulaGroupNo = @GroupNo";
            return DbHelperMySQL.QueryTable(sql + " ORDER BY f.FormulaCode", P("@GroupNo", groupNo));
        }

        public int AddFormulaGroup(string groupNo, string groupName)
        {
            // INSERT IGNORE skips a row that would break a unique key instead of failing, so a
            // duplicate group number keeps the existing name and reports 0 affected rows.
            return DbHelperMySQL.ExecuteSql("INSERT IGNORE INTO FormulaGroup (GroupNo, GroupName) VALUES (@GroupNo, @GroupName)", P("@GroupNo", groupNo), P("@GroupName", groupName));
        }

        /// <summary>
        /// 没有配方使用的配方组才可删除
        /// </summary>
        public bool CanBeDeleteFormulaGroup(string groupNo)
        {
            // A group is deletable only while no Formula row refers to it; DeleteFormulaGroup does
            // not repeat this check, so callers run this first.
            return !DbHelperMySQL.Exists("SELECT COUNT(1) FROM Formula WHERE FormulaGroupNo = @GroupNo", P("@GroupNo", groupNo));
        }

        public int DeleteFormulaGroup(string groupNo)
        {
            return DbHelperMySQL.ExecuteSql("DELETE FROM FormulaGroup WHERE GroupNo = @GroupNo", P("@GroupNo", groupNo));
        }

        /// <summary>
        /// 配方 fm.FormulaCode 改到配方组 fm.FormulaGroupNo
        /// </summary>
        public int UpdateFormulaGroup(FormulaModel fm)
        {
            // Matched by FormulaCode, not GUID; a null group number is stored as an empty string,
            // the same value the blank group row uses.
            return DbHelperMySQL.ExecuteSql("UPDATE Formula SET FormulaGroupNo = @FormulaGroupNo, UpdateTime = NOW() WHERE FormulaCode = @FormulaCode",
                P("@FormulaGroupNo", fm.FormulaGroupNo ?? string.Empty), P("@FormulaCode", fm.FormulaCode));
        }

        /// <summary>
        /// 复制配方 source（GUID）为新配方 target（编号、名称），连同明细、工艺与排料路线；新配方未审核，GUID 写回 target.GUID
        /// </summary>
        public int CopyFormula(FormulaModel source, FormulaModel target)
        {
            // The new GUID is written to target before any SQL runs, so the caller has it even
            // though only the ExecuteSqlTran result reports the outcome.
            target.GUID = Guid.NewGuid().ToString();
            // Local function that builds a fresh parameter array for each statement; every
            // statement gets all four values whether or not its SQL names them.
            MySqlParameter[] ps() { return new[] { P("@Source", source.GUID), P("@GUID", target.GUID), P("@FormulaCode", target.FormulaCode), P("@FormulaName", target.FormulaName) }; }
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Header first: group, version, machine, process code, PID values and speed limits
            // come from the source, while code and name come from target and both timestamps are
            // reset; review columns are not copied.
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO Formula (GUID, FormulaCode, FormulaName, FormulaGroupNo, FormulaVersion, MachineCode, ProcCode, P, I, D, MinRotatingSpeed, MaxRotatingSpeed, CreateTime, UpdateTime) " +
                "SELECT @GUID, @FormulaCode, @FormulaName, FormulaGroupNo, FormulaVersion, MachineCode, ProcCode, P, I, D, MinRotatingSpeed, MaxRotatingSpeed, NOW(), NOW() FROM Formula WHERE GUID = @Source", ps()));
            // Entries, then process steps, then blowdown rows are inserted under the new GUID;
            // ORDER BY id copies rows in source id order, so the new ids keep that order.
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight, Speed1, DropDiff, Tolerance, Inch, WeighingSequenceNo, CreateTime, UpdateTime) " +
                "SELECT @GUID, MaterialNo, ScaleNo, StepNo, MaterialWeight, Speed1, DropDiff, Tolerance, Inch, WeighingSequenceNo, NOW(), NOW() FROM FormulaEntry WHERE MFormulaGUID = @Source ORDER BY id", ps()));
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO FormulaProcess (MFormulaGUID, MixerType, SN, StepNo, ConfigCode, ActionID, MixingTime, MixingTemp, RotateSpeed, Pressure, PlatformID, ClosingConditionID, HighLowSpeedID, TurningTimes, RisingTime, FallingTime) " +
                "SELECT @GUID, MixerType, SN, StepNo, ConfigCode, ActionID, MixingTime, MixingTemp, RotateSpeed, Pressure, PlatformID, ClosingConditionID, HighLowSpeedID, TurningTimes, RisingTime, FallingTime FROM FormulaProcess WHERE MFormulaGUID = @Source ORDER BY id", ps()));
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO FormulaBlowdown (MFormulaGUID, StepNo, ScaleNo, `Interval`) SELECT @GUID, StepNo, ScaleNo, `Interval` FROM FormulaBlowdown WHERE MFormulaGUID = @Source", ps()));
            // If the source GUID matches no formula, each INSERT ... SELECT inserts nothing.
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        public bool isFormulaExisting(FormulaModel fm)
        {
            // Existence is judged by FormulaCode, the key that work orders use.
            return DbHelperMySQL.Exists("SELECT COUNT(1) FROM Formula WHERE FormulaCode = @FormulaCode", P("@FormulaCode", fm.FormulaCode));
        }

        /// <summary>
        /// 新增配方，GUID 由此生成并写回 fm.GUID
        /// </summary>
        public int AddFormula(FormulaModel fm)
        {
            // The GUID is generated and assigned to fm before the insert, so the caller can add
            // entries with fm.GUID afterwards, as ImportFormula does.
            fm.GUID = Guid.NewGuid().ToString();
            // IFNULL falls back to version '1' when the version parameter reaches MySQL as NULL; a
            // null group becomes an empty string.
            return DbHelperMySQL.ExecuteSql(
                "INSERT INTO Formula (GUID, FormulaCode, FormulaName, FormulaGroupNo, FormulaVersion, MachineCode, ProcCode, CreateTime, UpdateTime) " +
                "VALUES (@GUID, @FormulaCode, @FormulaName, @FormulaGroupNo, IFNULL(@FormulaVersion, '1'), @MachineCode, @ProcCode, NOW(), NOW())",
                P("@GUID", fm.GUID), P("@FormulaCode", fm.FormulaCode), P("@FormulaName", fm.FormulaName), P("@FormulaGroupNo", fm.FormulaGroupNo ?? string.Empty),
                P("@FormulaVersion", fm.FormulaVersion), P("@MachineCode", fm.MachineCode), P("@ProcCode", fm.ProcCode));
        }

        /// <summary>
        /// 没有工单使用的配方才可删除
        /// </summary>
        public bool CanBeDeleteFormula(FormulaModel fm)
        {
            // Work orders refer to formulas through ProductNo = FormulaCode, so a formula named by
            // any work order, in any state, cannot be deleted.
            return !DbHelperMySQL.Exists("SELECT COUNT(1) FROM WorkOrder WHERE ProductNo = @FormulaCode", P("@FormulaCode", fm.FormulaCode));
        }

        /// <summary>
        /// 删除配方及其明细、工艺与排料路线
        /// </summary>
        public int DeleteFormula(FormulaModel fm)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Rows of the three detail tables are removed before the header, so the header goes
            // only after its details.
            foreach (string table in new[] { "FormulaEntry", "FormulaProcess", "FormulaBlowdown" })
            {
                list.Add(new KeyValuePair<string, MySqlParameter[]>("DELETE FROM " + table + " WHERE MFormulaGUID = @GUID", new[] { P("@GUID", fm.GUID) }));
            }
            list.Add(new KeyValuePair<string, MySqlParameter[]>("DELETE FROM Formula WHERE GUID = @GUID", new[] { P("@GUID", fm.GUID) }));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 审核配方
        /// </summary>
        public int VerifyFormula(FormulaModel fm)
        {
            // Sets ReviewState to 1 without checks of its own; CheckFormulaProcess is the separate
            // test of the process steps.
            return DbHelperMySQL.ExecuteSql("UPDATE Formula SET ReviewState = 1, ReviewTime = NOW() WHERE GUID = @GUID", P("@GUID", fm.GUID));
        }

        /// <summary>
        /// 由 CSV 导入配方，每行一个称量项：FormulaCode, FormulaName, FormulaGroupNo, MaterialNo, ScaleNo, StepNo, MaterialWeight。
        /// 已存在的配方编号不导入。返回导入的配方数
        /// </summary>
        public int ImportFormula(DataTable data)
        {
            int count = 0;
            // Rows are grouped by trimmed FormulaCode, so several CSV lines with one code become
            // one formula with several entries; e.g. rows A, A, B with B already stored import A
            // with two entries and return 1.
            foreach (IGrouping<string, DataRow> group in data.Rows.Cast<DataRow>().GroupBy(r => r["FormulaCode"].ToString().Trim()))
            {
                FormulaModel fm = new FormulaModel();
                fm.FormulaCode = group.Key;
                // Blank codes and codes already in Formula skip the whole group, with none of its
                // entries written.
                if (string.IsNullOrEmpty(fm.FormulaCode) || isFormulaExisting(fm)) continue;
                // Name and group come from the group's first row; the FormulaGroupNo column is
                // optional and gives an empty string when absent.
                DataRow first = group.First();
                fm.FormulaName = first["FormulaName"].ToString();
                fm.FormulaGroupNo = data.Columns.Contains("FormulaGroupNo") ? first["FormulaGroupNo"].ToString() : string.Empty;
                // The machine code is taken from Common.Mtd.MachineID.
                fm.MachineCode = global::Common.Mtd.MachineID;
                fm.ProcCode = string.Empty;
                // AddFormula fills fm.GUID, which the entry inserts below depend on.
                AddFormula(fm);
                foreach (DataRow dr in group)
                {
                    // Each entry is its own statement, outside any transaction; ScaleNo, StepNo
                    // and MaterialWeight go through int.Parse and decimal.Parse, so a value that
                    // does not parse throws after the header and earlier entries of that formula
                    // are stored.
                    DbHelperMySQL.ExecuteSql(
                        "INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight, CreateTime, UpdateTime) VALUES (@GUID, @MaterialNo, @ScaleNo, @StepNo, @MaterialWeight, NOW(), NOW())",
                        P("@GUID", fm.GUID), P("@MaterialNo", dr["MaterialNo"].ToString()), P("@ScaleNo", int.Parse(dr["ScaleNo"].ToString())),
                        P("@StepNo", int.Parse(dr["StepNo"].ToString())), P("@MaterialWeight", decimal.Parse(dr["MaterialWeight"].ToString())));
                }
                // count counts formulas, not entry rows.
                count++;
            }
            return count;
        }
        #endregion

        #region 配方明细
        /// <summary>
        /// 配方 fem.MFormulaGUID 的称量项；StepNo 以文字返回，与下拉列表的 WordCode 相符
        /// </summary>
        public DataTable GetFormulaEntryParam(FormulaEntryModel fem)
        {
            // LEFT JOIN on Parts keeps entries whose material is missing from Parts, with a null
            // PartName; rows are ordered by scale, step, weighing sequence, then id.
            return DbHelperMySQL.QueryTable(
                "SELECT e.id, e.MFormulaGUID, e.MaterialNo, p.PartName, e.ScaleNo, e.MaterialWeight, CAST(e.StepNo AS CHAR) AS StepNo, e.Speed1, e.DropDiff, e.Tolerance, e.Inch, " +
                "e.WeighingSequenceNo, e.CreateTime, e.UpdateTime FROM FormulaEntry e LEFT JOIN Parts p ON p.PartNo = e.MaterialNo " +
                "WHERE e.MFormulaGUID = @GUID ORDER BY e.ScaleNo, e.StepNo, e.WeighingSequenceNo, e.id",
                P("@GUID", fem.MFormulaGUID));
        }

        /// <summary>
        /// 保存表格中修改的称量项
        /// </summary>
        public int SaveFormulaEntry(DataTable dt, DataGridView dgv, string formulaGUID)
        {
            // The extra dictionary hands GridSaveHelper this formula's MFormulaGUID as a column
            // value; the header's UpdateTime is then refreshed even if no row changed.
            int rows = GridSaveHelper.Save("FormulaEntry", "id", dt, dgv, new Dictionary<string, object> { { "MFormulaGUID", formulaGUID } });
            DbHelperMySQL.ExecuteSql("UPDATE Formula SET UpdateTime = NOW() WHERE GUID = @GUID", P("@GUID", formulaGUID));
            return rows;
        }

        /// <summary>
        /// 删除称量项；该段序已没有称量项时，一并删除该段序的入料工艺
        /// </summary>
        public int DelFormulaEntry(FormulaEntryModel fem)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The step is read before the delete because the row is gone afterwards; id and
            // formula GUID must both match.
            object step = DbHelperMySQL.GetSingle("SELECT StepNo FROM FormulaEntry WHERE id = @id AND MFormulaGUID = @GUID", P("@id", fem.id), P("@GUID", fem.MFormulaGUID));
            list.Add(new KeyValuePair<string, MySqlParameter[]>("DELETE FROM FormulaEntry WHERE id = @id AND MFormulaGUID = @GUID", new[] { P("@id", fem.id), P("@GUID", fem.MFormulaGUID) }));
            // When the entry is not found, only the delete is queued, and it removes nothing.
            if (step != null)
            {
                // This runs after the entry delete in the same list, so NOT EXISTS no longer sees
                // the deleted row: feed steps IN0, IN1 and IN2 of that step go only when no other
                // entry remains on it. E.g. deleting one of two entries on step 2 keeps the feed
                // step; deleting the last removes it.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "DELETE FROM FormulaProcess WHERE MFormulaGUID = @GUID AND StepNo = @StepNo AND ConfigCode IN ('IN0', 'IN1', 'IN2') " +
                    "AND NOT EXISTS (SELECT 1 FROM FormulaEntry e WHERE e.MFormulaGUID = @GUID AND e.StepNo = @StepNo)",
                    new[] { P("@GUID", fem.MFormulaGUID), P("@StepNo", step) }));
            }
            return DbHelperMySQL.ExecuteSqlTran(list);
        }
        #endregion

        #region 工艺
        /// <summary>
        /// 工艺设定项（id, ConfigGroup, ConfigCode, ConfigName, SN）：A 动作，B 结束条件，C 平台，R 结束条件兼平台，H 高混动作，S 转速
        /// </summary>
        public DataTable GetProcessConfig()
        {
            // Ordered by group, then SN, then id, so a caller can filter one group and keep its
            // display order.
            return DbHelperMySQL.QueryTable("SELECT id, ConfigGroup, ConfigCode, ConfigName, SN FROM ProcessConfig ORDER BY ConfigGroup, SN, id");
        }

        /// <summary>
        /// 工艺设定项的 SN；找不到时为 0
        /// </summary>
        public int GetProcessConfigSnByID(string id)
        {
            object obj = DbHelperMySQL.GetSingle("SELECT SN FROM ProcessConfig WHERE id = @id", P("@id", id));
            // An unknown id returns 0 instead of throwing.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 平台的 SN：1 大磅秤，2 小磅秤，3 复合，4 搅拌（5、6、7 为主磅、配料秤、小磅秤）
        /// </summary>
        public int GetPlatformConfigSN(int platformID)
        {
            // Platform ids are ProcessConfig ids, so this is the general SN lookup with the id as
            // text.
            return GetProcessConfigSnByID(platformID.ToString());
        }

        /// <summary>
        /// Column list shared by GetProcessEntry and GetProcessEntryByFormula; each appends its own
        /// form of the four id columns.
        /// </summary>
        private const string ProcessColumns = "p.id, p.MFormulaGUID, p.SN, p.StepNo, p.ConfigCode, p.MixingTime, p.MixingTemp, p.RotateSpeed, p.Pressure, p.TurningTimes, p.RisingTime, p.FallingTime";

        /// <summary>
        /// 配方的工艺步骤；mixerType 为 "" 一般工艺，"HM" 高混，"LM" 低混
        /// </summary>
        public DataTable GetProcessEntry(string formulaGUID, string mixerType)
        {
            // A null mixerType is treated as the empty string of the ordinary process; rows come
            // in SN order, with id breaking ties.
            return DbHelperMySQL.QueryTable(
                "SELECT " + ProcessColumns + ", p.ActionID, p.PlatformID, p.ClosingConditionID, p.HighLowSpeedID FROM FormulaProcess p " +
                "WHERE p.MFormulaGUID = @GUID AND p.MixerType = @MixerType ORDER BY p.SN, p.id",
                P("@GUID", formulaGUID), P("@MixerType", mixerType ?? string.Empty));
        }

        /// <summary>
        /// 工单所用配方的工艺步骤，动作、条件与平台以名称返回
        /// </summary>
        public DataTable GetProcessEntryByFormula(string workOrderNo, string mixerType)
        {
            // Resolves work order to formula by ProductNo = FormulaCode; each id column is
            // replaced by its ProcessConfig name through a LEFT JOIN, so an id with no config row
            // gives null, and the closing condition name appears twice, as ClosingConditionID and
            // ConditionID.
            return DbHelperMySQL.QueryTable(
                "SELECT " + ProcessColumns + ", a.ConfigName AS ActionID, c.ConfigName AS ClosingConditionID, c.ConfigName AS ConditionID, " +
                "pf.ConfigName AS PlatformID, s.ConfigName AS HighLowSpeedID FROM WorkOrder w JOIN Formula f ON f.FormulaCode = w.ProductNo " +
                "JOIN FormulaProcess p ON p.MFormulaGUID = f.GUID LEFT JOIN ProcessConfig a ON a.id = p.ActionID LEFT JOIN ProcessConfig c ON c.id = p.ClosingConditionID " +
                "LEFT JOIN ProcessConfig pf ON pf.id = p.PlatformID LEFT JOIN ProcessConfig s ON s.id = p.HighLowSpeedID " +
                "WHERE w.WorkOrderNo = @WorkOrderNo AND p.MixerType = @MixerType ORDER BY p.SN, p.id",
                P("@WorkOrderNo", workOrderNo), P("@MixerType", mixerType ?? string.Empty));
        }

        /// <summary>
        /// 保存表格中修改的工艺步骤
        /// </summary>
        public int SaveFormulaProcess(DataTable dt, DataGridView dgv)
        {
            // Rows are written by GridSaveHelper keyed on id; SN shifting happens only in
            // AddFormulaProcess and DeleteFormulaProcess.
            return GridSaveHelper.Save("FormulaProcess", "id", dt, dgv);
        }

        /// <summary>
        /// 在序号 sn 之后（sn 为空时在最后）插入工艺步骤（动作、结束条件、平台、转速），其后的步骤序号依次后移；返回新步骤的序号
        /// </summary>
        public int AddFormulaProcess(string formulaGUID, string mixerType, string sn, string actionID, string closingConditionID, string platformID, string highLowSpeedID, object stepNo)
        {
            // Highest SN for this formula and mixer type, used only when sn is empty.
            object max = DbHelperMySQL.GetSingle("SELECT MAX(SN) FROM FormulaProcess WHERE MFormulaGUID = @GUID AND MixerType = @MixerType", P("@GUID", formulaGUID), P("@MixerType", mixerType));
            // The new SN is one past sn, or one past the maximum (0 when GetSingle gives null) if
            // sn is empty. E.g. with steps 1 to 5 and sn "2", newSN is 3, the update below moves 3
            // to 5 to 4 to 6 and the new row takes 3; with sn empty, newSN is 6 and nothing moves.
            int newSN = (string.IsNullOrEmpty(sn) ? (max == null ? 0 : Convert.ToInt32(max)) : int.Parse(sn)) + 1;
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The shift is queued before the insert so the new row is not itself moved.
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "UPDATE FormulaProcess SET SN = SN + 1 WHERE MFormulaGUID = @GUID AND MixerType = @MixerType AND SN >= @SN",
                new[] { P("@GUID", formulaGUID), P("@MixerType", mixerType), P("@SN", newSN) }));
            // The row is built by selecting the action from ProcessConfig and copying its
            // ConfigCode and id, so a row is added only when actionID exists there; null
            // condition, platform and speed ids are stored as "0".
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "INSERT INTO FormulaProcess (MFormulaGUID, MixerType, SN, StepNo, ConfigCode, ActionID, ClosingConditionID, PlatformID, HighLowSpeedID) " +
                "SELECT @GUID, @MixerType, @SN, @StepNo, ConfigCode, id, @ClosingConditionID, @PlatformID, @HighLowSpeedID FROM ProcessConfig WHERE id = @ActionID",
                new[] { P("@GUID", formulaGUID), P("@MixerType", mixerType), P("@SN", newSN), P("@StepNo", stepNo), P("@ActionID", actionID),
                    P("@ClosingConditionID", closingConditionID ?? "0"), P("@PlatformID", platformID ?? "0"), P("@HighLowSpeedID", highLowSpeedID ?? "0") }));
            // The ExecuteSqlTran result is discarded; the method returns the computed SN.
            DbHelperMySQL.ExecuteSqlTran(list);
            return newSN;
        }

        /// <summary>
        /// 删除工艺步骤，其后的步骤序号依次前移
        /// </summary>
        public int DeleteFormulaProcess(string id, string sn, string formulaGUID)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The mixer type is read before the delete so renumbering stays within the same HM, LM
            // or ordinary sequence; a missing row gives the empty mixer type.
            object mixerType = DbHelperMySQL.GetSingle("SELECT MixerType FROM FormulaProcess WHERE id = @id", P("@id", id));
            list.Add(new KeyValuePair<string, MySqlParameter[]>("DELETE FROM FormulaProcess WHERE id = @id", new[] { P("@id", id) }));
            // Later steps move up by one, e.g. deleting SN 3 of 1 to 5 turns 4 and 5 into 3 and 4;
            // sn must parse as an integer.
            list.Add(new KeyValuePair<string, MySqlParameter[]>(
                "UPDATE FormulaProcess SET SN = SN - 1 WHERE MFormulaGUID = @GUID AND MixerType = @MixerType AND SN > @SN",
                new[] { P("@GUID", formulaGUID), P("@MixerType", mixerType ?? string.Empty), P("@SN", int.Parse(sn)) }));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 两个工艺步骤对调序号
        /// </summary>
        public int SortingFormulaProcess(int id, int sn, int idNext, int snNext)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Each row takes the other's SN: row id gets snNext and row idNext gets sn.
            list.Add(new KeyValuePair<string, MySqlParameter[]>("UPDATE FormulaProcess SET SN = @SN WHERE id = @id", new[] { P("@SN", snNext), P("@id", id) }));
            list.Add(new KeyValuePair<string, MySqlParameter[]>("UPDATE FormulaProcess SET SN = @SN WHERE id = @id", new[] { P("@SN", sn), P("@id", idNext) }));
            return DbHelperMySQL.ExecuteSqlTran(list);
        }

        /// <summary>
        /// 入料方式切换：IN1 固定入料，IN2 浮动入料，动作随之改为同编码的动作
        /// </summary>
        public int SwitchFeedType(string processEntryID, string configCode)
        {
            // ActionID becomes the first group A action whose ConfigCode equals the new code;
            // IFNULL keeps the old ActionID when there is no such action, while ConfigCode changes
            // either way.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE FormulaProcess SET ConfigCode = @ConfigCode, ActionID = IFNULL((SELECT c.id FROM ProcessConfig c WHERE c.ConfigGroup = 'A' AND c.ConfigCode = @ConfigCode LIMIT 1), ActionID) WHERE id = @id",
                P("@ConfigCode", configCode), P("@id", processEntryID));
        }

        /// <summary>
        /// 审核前检查工艺：0 通过；1 最后一步不是排料（OUT）；2 浮动入料（IN2）用在非液体磅秤上
        /// </summary>
        public int CheckFormulaProcess(FormulaModel fm)
        {
            // Only ordinary and HM steps are checked, in SN order; PlatformSN is the SN of the
            // step's platform row in ProcessConfig.
            DataTable dt = DbHelperMySQL.QueryTable(
                "SELECT p.ConfigCode, a.ConfigCode AS ActionCode, pf.SN AS PlatformSN FROM FormulaProcess p LEFT JOIN ProcessConfig a ON a.id = p.ActionID " +
                "LEFT JOIN ProcessConfig pf ON pf.id = p.PlatformID WHERE p.MFormulaGUID = @GUID AND p.MixerType IN ('', 'HM') ORDER BY p.SN, p.id",
                P("@GUID", fm.GUID));
            // A formula with no steps also returns 1, since there is no last step whose action is
            // OUT.
            if (dt.Rows.Count == 0 || dt.Rows[dt.Rows.Count - 1]["ActionCode"].ToString() != "OUT") return 1;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ConfigCode"].ToString() != "IN2") continue;
                // Steps with no platform row get 0 and pass the checks below.
                int sn = dr["PlatformSN"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PlatformSN"]);
                // SN 5, 6 and 7 fold onto 1, 2 and 3, so platform SN 6 is tested like 2, against
                // the assistant scale type.
                if (sn > 4) sn -= 4;
                bool masterL = global::Common.Mtd.MasterScaleType == "L";
                bool assistantL = global::Common.Mtd.AssistantScaleType == "L";
                // Floating feed needs a type L scale: 1 needs the master, 2 the assistant, 3 both,
                // and 4 or other values pass; the first failing step returns 2 at once.
                if ((sn == 1 && !masterL) || (sn == 2 && !assistantL) || (sn == 3 && !(masterL && assistantL))) return 2;
            }
            return 0;
        }
        #endregion

        #region 排料路线
        /// <summary>
        /// 配方各段序、各磅秤的排料间隔（id, MFormulaGUID, StepNo, ScaleNo, Interval）；段序与磅秤取自配方明细
        /// </summary>
        public DataTable GetBlowdownRouting(string formulaGUID)
        {
            // The derived table lists each distinct step and scale pair from the formula's
            // entries, so the grid shows just the pairs entries use; a pair with no saved interval
            // comes back with null id and Interval 0.
            return DbHelperMySQL.QueryTable(
                "SELECT b.id, s.MFormulaGUID, s.StepNo, s.ScaleNo, IFNULL(b.`Interval`, 0) AS `Interval` FROM " +
                "(SELECT DISTINCT MFormulaGUID, StepNo, ScaleNo FROM FormulaEntry WHERE MFormulaGUID = @GUID) s " +
                "LEFT JOIN FormulaBlowdown b ON b.MFormulaGUID = s.MFormulaGUID AND b.StepNo = s.StepNo AND b.ScaleNo = s.ScaleNo ORDER BY s.StepNo, s.ScaleNo",
                P("@GUID", formulaGUID));
        }

        /// <summary>
        /// 保存排料间隔
        /// </summary>
        public int SaveBlowdownRouting(DataTable dt, DataGridView dgv)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (DataRow dr in dt.Rows)
            {
                // Deleted rows are skipped because a deleted DataRow's current values cannot be
                // read; every other row is upserted, changed or not.
                if (dr.RowState == DataRowState.Deleted) continue;
                // ON DUPLICATE KEY UPDATE replaces Interval when the insert hits an existing
                // unique key, instead of failing.
                list.Add(new KeyValuePair<string, MySqlParameter[]>(
                    "INSERT INTO FormulaBlowdown (MFormulaGUID, StepNo, ScaleNo, `Interval`) VALUES (@GUID, @StepNo, @ScaleNo, @Interval) ON DUPLICATE KEY UPDATE `Interval` = VALUES(`Interval`)",
                    new[] { P("@GUID", dr["MFormulaGUID"]), P("@StepNo", dr["StepNo"]), P("@ScaleNo", dr["ScaleNo"]), P("@Interval", dr["Interval"]) }));
            }
            // An empty list returns 0 without calling ExecuteSqlTran.
            return list.Count == 0 ? 0 : DbHelperMySQL.ExecuteSqlTran(list);
        }
        #endregion

        #region 恒温混炼参数
        public int UpdateFormulaConstantTemperatureParam(ConstantTemperatureParamModel model)
        {
            // PID values and speed limits are stored on the Formula header row, matched by GUID.
            return DbHelperMySQL.ExecuteSql(
                "UPDATE Formula SET P = @P, I = @I, D = @D, MinRotatingSpeed = @MinRotatingSpeed, MaxRotatingSpeed = @MaxRotatingSpeed, UpdateTime = NOW() WHERE GUID = @GUID",
                P("@P", model.P), P("@I", model.I), P("@D", model.D), P("@MinRotatingSpeed", model.MinRotatingSpeed), P("@MaxRotatingSpeed", model.MaxRotatingSpeed), P("@GUID", model.FormulaGUID));
        }

        /// <summary>
        /// 配方编号 formulaNo 的恒温混炼参数（P, I, D, MinRotatingSpeed, MaxRotatingSpeed）
        /// </summary>
        public DataTable GetFormulaConstantTempMixingParams(string formulaNo)
        {
            // Looked up by FormulaCode, so an unknown code returns an empty table.
            return DbHelperMySQL.QueryTable("SELECT P, I, D, MinRotatingSpeed, MaxRotatingSpeed FROM Formula WHERE FormulaCode = @FormulaCode", P("@FormulaCode", formulaNo));
        }
        #endregion
    }
}
