/*
 * Starts a background task that polls the database size every 30 minutes. On each pass it takes
 * the row whose "name" is "AMMWS", and if that row's second column is at least 8192 it shows a
 * Yes/No prompt on the UI thread. Yes opens the DBDataClear dialog in the current language. The
 * loop has no exit, so each call to verifyDatabaseSize starts another independent polling task.
 */
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace AutoWeighingSystem
{
    public class VerifyDatabaseSize
    {
        /// <summary>
        /// 资料库信息文件过大提示
        /// </summary>
        System.Data.DataTable dtSize = new System.Data.DataTable();
        public void verifyDatabaseSize()
        {
            try
            {
                var task = new System.Threading.Tasks.Task(() =>
                {
                    while (true)
                    {
                        decimal size;
                        // The dtSize field is replaced on every pass; an empty table skips the
                        // check and goes straight to the wait.
                        dtSize = new AutoScale.BLL.AWS.B_MainForm().getAMMWSSize();
                        if (dtSize.Rows.Count > 0)
                        {
                            // First throws if no row is named "AMMWS", and an exception inside the
                            // task ends the polling loop.
                            var db = dtSize.AsEnumerable().Where(w => w.Field<string>("name") == "AMMWS").First();
                            // Column index 1 is parsed with the current culture; for example,
                            // "9000.5" gives 9000.5, which is at least 8192 and triggers the
                            // prompt.
                            size = decimal.Parse(db[1].ToString());
                            if (size >= 8192)
                            {
                                // Invoke blocks this background task until the prompt and any
                                // cleanup dialog close, so the next 30-minute wait starts only
                                // after the user responds.
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    if (System.Windows.MessageBox.Show("资料库信息文件过大，请清理历史记录！未清理可能导致数据保存失败、设备无法正常运行!", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                                    {
                                        DBDataClear.DBDataClear d = new DBDataClear.DBDataClear(Common.Mtd.Language);
                                        d.ShowDialog();
                                    }
                                });
                            }
                        }
                        // 1000 × 60 × 30 = 1,800,000 ms.
                        System.Threading.Thread.Sleep(1000 * 60 * 30);//30分钟查询一次
                    }
                });
                task.Start();
            }
            catch
            {
                // This handler only covers creating and starting the task; exceptions thrown
                // inside the task body never reach it.
                throw;
            }
        }
    }
}
