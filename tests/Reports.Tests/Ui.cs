/*
 * Test helpers for the report and window tests: they seed rows with positional SQL parameters,
 * read fields by reflection, run form handlers while a timer closes any new forms that appear, and
 * read grid text and exported CSV files. Click and Open both go through WithDialogs. WithDialogs
 * calls EnsureDisplay first, so on Unix without DISPLAY a virtual X server is running before any
 * form is shown. Export depends on Click. ViewerGrid depends on Get.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoScale.DBUtility;

namespace Reports.Tests
{
    /// <summary>
    /// 测试用：种数据、打开报表窗体、点按钮、关掉其间弹出的窗体（提示框、报表查看器）
    /// </summary>
    internal static class Ui
    {
        public static string NewCode(string prefix)
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first 10 are kept, so
            // NewCode("WO") returns "WO" followed by 10 hex characters.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static void Exec(string sql, params object[] values)
        {
            var ps = new MySqlConnector.MySqlParameter[values.Length];
            // Parameters are named by position, so the SQL must use @0, @1, and so on. For
            // example, Exec("DELETE FROM T WHERE A=@0 AND B=@1", "x", 2).
            for (int i = 0; i < values.Length; i++) ps[i] = DbHelperMySQL.Param("@" + i, values[i]);
            DbHelperMySQL.ExecuteSql(sql, ps);
        }

        public static T Get<T>(object o, string field)
        {
            // Walks up the base types because this lookup does not return private fields declared
            // on a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        /// <summary>
        /// 调用窗体的事件处理方法（如 btnQuery_Click），其间弹出的窗体交给 onDialog 后关闭
        /// </summary>
        public static List<Form> Click(Form f, string handler, Action<Form> onDialog = null)
        {
            // Only non-public instance handlers are found. The handler gets a null sender and
            // EventArgs.Empty. Exceptions thrown by the handler arrive wrapped in
            // TargetInvocationException.
            return WithDialogs(() => f.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty }), onDialog);
        }

        /// <summary>
        /// 显示窗体（Load/Shown 中的查询），等到 ready 成立
        /// </summary>
        public static void Open(Form f, Func<bool> ready = null)
        {
            WithDialogs(() => f.Show(), null);
            // With no ready check, Pump stops after its first pass.
            Pump(ready ?? (() => true));
        }

        public static void Pump(Func<bool> until)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The loop always pumps at least once. After 10 seconds it stops without failing, so
            // the caller must check the condition itself.
            do { Application.DoEvents(); Thread.Sleep(20); }
            while (!until() && sw.ElapsedMilliseconds < 10000);
        }

        private static List<Form> WithDialogs(Action action, Action<Form> onDialog)
        {
            EnsureDisplay();
            // Forms that are already open are never treated as dialogs.
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<Form> opened = new List<Form>();
            // A WinForms timer ticks only while messages are pumped, as inside a modal dialog or
            // message box. Closing the dialog lets the action carry on.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(d => d.Visible && !known.Contains(d)).ToList())
                {
                    // The form is marked as known before it is closed, so one that is still
                    // visible on the next tick is not handed over twice.
                    known.Add(d);
                    opened.Add(d);
                    // The callback runs while the dialog is still open, so it can read the
                    // dialog's controls.
                    onDialog?.Invoke(d);
                    d.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            // Dialogs that appear after the action returns are not caught, because the timer has
            // already been disposed.
            return opened;
        }

        /// <summary>
        /// 表格中的文字（按行、按列名）
        /// </summary>
        public static List<Dictionary<string, string>> Rows(DataGridView dgv)
        {
            // The new-row placeholder is skipped. Keys are column names, not header text. Null and
            // DBNull cell values become "".
            return dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => dgv.Columns.Cast<DataGridViewColumn>()
                .ToDictionary(c => c.Name, c => Convert.ToString(r.Cells[c.Index].Value))).ToList();
        }

        /// <summary>
        /// 报表查看器（stubs/ReportViewer）为每个数据源显示的表格
        /// </summary>
        public static DataGridView ViewerGrid(Form viewer)
        {
            Control rv = Get<Control>(viewer, "reportViewer1");
            // Single throws unless the first child control holds exactly one grid.
            return rv.Controls[0].Controls.OfType<DataGridView>().Single();
        }

        /// <summary>
        /// 按导出按钮，返回写出的各 CSV 的行。路径为 WorkOrderCompletionPath\Export\…：
        /// MONO_IOMAP=all 时落在 File/Export/ 下，否则文件名本身带反斜线
        /// </summary>
        public static string[] Export(Form f)
        {
            Directory.CreateDirectory("File/Export");
            // Collects both layouts and compares full paths, so a file found both ways counts
            // once.
            Func<string[]> files = () => Directory.GetFiles("File/Export").Concat(Directory.GetFiles(".", "File\\Export\\*")).Select(Path.GetFullPath).Distinct().ToArray();
            string[] before = files();
            Click(f, "btnExport_Click");
            // Only files that appeared during the click are kept. They are sorted by name so the
            // lines come back in a fixed order.
            string[] csvs = files().Except(before).OrderBy(n => n).ToArray();
            string[] lines = csvs.SelectMany(csv => File.ReadAllLines(csv, System.Text.Encoding.Default)).ToArray();
            // The files are deleted so the next Export starts from an empty set.
            foreach (string csv in csvs) File.Delete(csv);
            return lines;
        }

        /// <summary>
        /// Set once per process and never cleared, so later calls do not start a second server.
        /// </summary>
        private static Process xvfb;

        /// <summary>
        /// Mono 的 WinForms 需要 X 显示：没有 DISPLAY 时启动一个 Xvfb，测试进程结束时关闭
        /// </summary>
        public static void EnsureDisplay()
        {
            // The lock stops parallel tests from starting two servers.
            lock (typeof(Ui))
            {
                if (Environment.OSVersion.Platform != PlatformID.Unix || xvfb != null
                    || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
                int pid = Process.GetCurrentProcess().Id;
                // The display number falls in 190–289. For example, pid 12345 gives 190 + 45 =
                // 235.
                int n = 190 + pid % 100;
                // The shell runs Xvfb in the background, checks every second whether this process
                // is still alive, and kills Xvfb once it has exited.
                xvfb = Process.Start(new ProcessStartInfo("sh", "-c \"Xvfb :" + n + " -nolisten tcp & x=$!; while kill -0 " + pid + " 2>/dev/null; do sleep 1; done; kill $x\"") { UseShellExecute = false });
                // Waits up to 100 × 100 ms for the X socket, then goes on even if it has not
                // appeared.
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + n); i++) Thread.Sleep(100);
                Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
            }
        }
    }
}
