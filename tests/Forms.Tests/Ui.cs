/*
 * Helpers shared by the form tests. They give fresh codes and parameterised SQL for seeding and
 * checking rows, and use reflection to reach private fields and event handlers. A guard closes and
 * counts any dialog a form pops up while it is being shown or while a handler runs. On Linux an X
 * display has to exist before any form is created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AutoScale.DBUtility;

namespace Forms.Tests
{
    /// <summary>
    /// 测试用：种数据、打开窗体、调用其事件处理方法并关掉其间弹出的提示框
    /// </summary>
    internal static class Ui
    {
        public static string NewCode(string prefix)
        {
            // Adds the first 10 hex digits of a new GUID, so "F" becomes an 11-character code that
            // does not collide with existing rows.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static void Exec(string sql, params object[] values)
        {
            var ps = new MySqlConnector.MySqlParameter[values.Length];
            // Values are bound by position as @0, @1 and so on, so one value can be used several
            // times in the SQL.
            for (int i = 0; i < values.Length; i++) ps[i] = DbHelperMySQL.Param("@" + i, values[i]);
            DbHelperMySQL.ExecuteSql(sql, ps);
        }

        public static object Scalar(string sql, params object[] values)
        {
            var ps = new MySqlConnector.MySqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) ps[i] = DbHelperMySQL.Param("@" + i, values[i]);
            return DbHelperMySQL.GetSingle(sql, ps);
        }

        public static T Get<T>(object o, string field)
        {
            // Walks up the base types because GetField does not return private fields declared in
            // a base class; throws MissingFieldException when no type in the chain has the field.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        /// <summary>
        /// 显示窗体（运行 Load）
        /// </summary>
        public static T Open<T>(T f) where T : Form
        {
            WithDialogs(() => f.Show());
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// 调用窗体的事件处理方法（如 btnSave_Click），返回其间弹出的窗体数
        /// </summary>
        public static int Click(Form f, string handler)
        {
            // Only non-public instance methods are looked up; the handler is given a null sender
            // and EventArgs.Empty.
            return WithDialogs(() => f.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty }));
        }

        private static int WithDialogs(Action action)
        {
            EnsureDisplay();
            // Forms already open before the action runs are never counted or closed.
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int opened = 0;
            // A WinForms timer ticks on the UI thread, so it fires while a modal dialog pumps
            // messages and can close that dialog, which lets the blocked handler return.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form d in Application.OpenForms.Cast<Form>().Where(d => d.Visible && !known.Contains(d)).ToList())
                {
                    known.Add(d);
                    opened++;
                    d.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return opened;
        }

        private static Process xvfb;

        /// <summary>
        /// Mono 的 WinForms 需要 X 显示：没有 DISPLAY 时启动一个 Xvfb，测试进程结束时关闭
        /// </summary>
        public static void EnsureDisplay()
        {
            lock (typeof(Ui))
            {
                if (Environment.OSVersion.Platform != PlatformID.Unix || xvfb != null
                    || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
                int pid = Process.GetCurrentProcess().Id;
                // The display number comes from the process id; for example, pid 12345 gives 290 +
                // 45, which is display :335.
                int n = 290 + pid % 100;
                // The shell keeps Xvfb running while this process is alive, checking once a
                // second, and kills it once the process has exited.
                xvfb = Process.Start(new ProcessStartInfo("sh", "-c \"Xvfb :" + n + " -nolisten tcp & x=$!; while kill -0 " + pid + " 2>/dev/null; do sleep 1; done; kill $x\"") { UseShellExecute = false });
                // Waits up to 10 seconds for the display socket to appear before setting DISPLAY.
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + n); i++) Thread.Sleep(100);
                Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
            }
        }
    }
}
