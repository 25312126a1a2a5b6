/*
 * Helpers shared by the AutoScale tests: unique codes, SQL with positional parameters run through
 * DbHelperMySQL, and DataGridView objects that hold only columns and are passed as the grid
 * argument of save methods. Grid first makes sure an X display exists on Unix. It starts one Xvfb
 * per test process and hands it to a shell loop that stops Xvfb once the test process has exited.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AutoScale.DBUtility;
using Xunit;

// 各测试类共用一个数据库；并行时 Mono 首次同时加载 MySqlConnector 偶尔失败（Method has zero rva）
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoScale.Tests
{
    /// <summary>
    /// 测试用：唯一编号、直接执行 SQL、按窗体设计建立只有列的表格
    /// </summary>
    internal static class Db
    {
        public static string NewCode(string prefix)
        {
            // Example: prefix "F" plus the first 10 hex digits of a new GUID gives an 11-character
            // code.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static void Exec(string sql, params object[] values)
        {
            var ps = new MySqlConnector.MySqlParameter[values.Length];
            // The SQL must name the values @0, @1 and so on, matching their argument positions.
            for (int i = 0; i < values.Length; i++) ps[i] = DbHelperMySQL.Param("@" + i, values[i]);
            DbHelperMySQL.ExecuteSql(sql, ps);
        }

        /// <summary>
        /// 表格的列：名称=DataPropertyName，名称前加 ! 表示只读列
        /// </summary>
        public static DataGridView Grid(params string[] columns)
        {
            EnsureDisplay();
            DataGridView dgv = new DataGridView();
            foreach (string c in columns)
            {
                string name = c.TrimStart('!');
                dgv.Columns.Add(new DataGridViewTextBoxColumn { Name = name, DataPropertyName = name, ReadOnly = c.StartsWith("!") });
            }
            return dgv;
        }

        private static Process xvfb;

        /// <summary>
        /// Mono 的 WinForms 控件需要 X 显示：没有 DISPLAY 时启动一个 Xvfb，测试进程结束时关闭
        /// </summary>
        private static void EnsureDisplay()
        {
            lock (typeof(Db))
            {
            // Returns at once off Unix, when this process has already started Xvfb, or when
            // DISPLAY is set, including the value a previous call set.
            if (Environment.OSVersion.Platform != PlatformID.Unix || xvfb != null
                || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            int pid = Process.GetCurrentProcess().Id;
            // Example: pid 12345 gives 12345 % 100 = 45, so display :135; for non-negative pids
            // the number lies between 90 and 189.
            int n = 90 + pid % 100;
            // 由 sh 看守：测试进程退出后关闭 Xvfb
            xvfb = Process.Start(new ProcessStartInfo("sh", "-c \"Xvfb :" + n + " -nolisten tcp & x=$!; while kill -0 " + pid + " 2>/dev/null; do sleep 1; done; kill $x\"") { UseShellExecute = false });
            // Waits for the Xvfb socket file for at most 100 × 100 ms = 10 s; DISPLAY is set
            // afterwards even if the file never appeared.
            for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + n); i++) Thread.Sleep(100);
            Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
            }
        }
    }
}
