/*
 * Test helpers for the production tests: unique codes, SQL run through DbHelperMySQL with
 * positional @0, @1 parameters, and a fixed set of base data keyed by one code. AddFormula writes
 * a formula whose GUID and code both equal the given code, together with three parts, three
 * entries and one bucket. Clean removes everything derived from that code and matches work orders
 * and parts by prefix.
 */
using System;
using AutoScale.DBUtility;
using Xunit;

// 各测试类共用一个数据库；并行时 Mono 首次同时加载 MySqlConnector 偶尔失败（Method has zero rva）
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoScaleProduction.Tests
{
    /// <summary>
    /// 测试用：唯一编号与直接执行 SQL（准备基础资料、清理）
    /// </summary>
    internal static class Db
    {
        public static string NewCode(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static void Exec(string sql, params object[] values)
        {
            var ps = new MySqlConnector.MySqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) ps[i] = DbHelperMySQL.Param("@" + i, values[i]);
            DbHelperMySQL.ExecuteSql(sql, ps);
        }

        /// <summary>
        /// 配方 code（秤 1 两步原料、秤 0 一个胶料），原料 1 放在秤 1 第 3 管道的料桶中
        /// </summary>
        public static void AddFormula(string code)
        {
            Exec("INSERT INTO Formula (GUID, FormulaCode, FormulaName) VALUES (@0, @0, 'test')", code);
            Exec("INSERT INTO Parts (PartNo, PartName) VALUES (@0, 'M1'), (@1, 'M2'), (@2, 'R')", code + "M1", code + "M2", code + "R");
            // Entries: M1 on scale 1 step 1 (2.5, tolerance 0.1), M2 on scale 1 step 2 (1.5, 0.1),
            // R on scale 0 step 1 (20, 0.5).
            Exec("INSERT INTO FormulaEntry (MFormulaGUID, MaterialNo, ScaleNo, StepNo, MaterialWeight, Tolerance) VALUES " +
                "(@0, @1, 1, 1, 2.5, 0.1), (@0, @2, 1, 2, 1.5, 0.1), (@0, @3, 0, 1, 20, 0.5)", code, code + "M1", code + "M2", code + "R");
            // The bucket holds 80 of M1; the tests later expect 80 to be read back, and 77.51
            // after 2.49 is taken off.
            Exec("INSERT INTO Buckets (AreaNo, BucketNo, PlcBucketNo, ChannelType, ChannelNo, PartNo, MaterialQty) VALUES (1, 7, 7, '1', 3, @0, 80)", code + "M1");
        }

        public static void Clean(string code)
        {
            // Work orders are named as the code plus a suffix, so LIKE code% catches a test's
            // orders and their records.
            foreach (string table in new[] { "WorkOrder", "WeighingRecord", "RealTimeWeighingRecord", "WeighingRecheckRecord", "WorkOrderCompletion" })
                Exec("DELETE FROM " + table + " WHERE WorkOrderNo LIKE @0", code + "%");
            Exec("DELETE FROM FormulaEntry WHERE MFormulaGUID = @0", code);
            Exec("DELETE FROM FormulaProcess WHERE MFormulaGUID = @0", code);
            Exec("DELETE FROM Formula WHERE GUID = @0", code);
            Exec("DELETE FROM Parts WHERE PartNo LIKE @0", code + "%");
            Exec("DELETE FROM Buckets WHERE PartNo LIKE @0", code + "%");
        }
    }
}
