/*
 * Runs the work delegate inside the constructor, on the calling thread, with the wait cursor
 * shown. The previous cursor is restored in finally even when the work throws.
 */
using System;
using System.Windows.Forms;

namespace AutoScale.BLL
{
    /// <summary>
    /// 等待框：构造时执行耗时的查询，执行期间显示等待光标；调用方在构造返回后即可使用结果，异常交给调用方
    /// </summary>
    public class frmWaitingBox : Form
    {
        public frmWaitingBox(EventHandler work)
        {
            Cursor old = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                work(this, EventArgs.Empty);
            }
            finally
            {
                Cursor.Current = old;
            }
        }
    }
}
