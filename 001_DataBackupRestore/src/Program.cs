/*
 * Configures Windows Forms rendering, then runs a PCDataBackRestore form on the STA main thread
 * until that form closes.
 */
namespace DataBackupRestore
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new PCDataBackRestore());
        }
    }
}
