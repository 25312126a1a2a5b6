/*
 * Base form that, when it loads, replaces control, grid-column and strip-item texts with word-bank
 * entries fetched by the form's Name, and hides grid columns listed in an XML file. SetLanguage
 * drives this: it reads the XML and loads dtLang, walks the control tree recursively through
 * ChgLang, then reaches menus and status strips through reflection in ChgLang2. Menu authority
 * filtering through SetAuth is available, but the load handler does not call it, so a derived form
 * must call it after setting listAuthModel. AddtOperationLog compares two DataTables by a key
 * column on a background worker, and AddOperationLogs writes a prepared batch directly.
 */
using AutoScale.BLL;
using AutoScale.Model;
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms.frmTemplates
{
    public partial class FrmTemp2 : Form
    {
        /// <summary>
        /// Replaced on load by the word-bank table for this form's Name. The translation code reads
        /// its ControlName and ControlText columns, and the change log reads column index 2 as a
        /// label.
        /// </summary>
        protected DataTable dtLang = new DataTable();
        /// <summary>
        /// Filled from XML/ReportColumnDisplay.xml. Each table is named form Name plus grid Name
        /// and carries ColumnName and Visible columns.
        /// </summary>
        private DataSet dsReportColumnDisplay = new DataSet();
        /// <summary>
        /// Filled by a derived form and passed to AddOperationLogs, which empties it after the
        /// write.
        /// </summary>
        public List<OperationLog> listOper = new List<OperationLog>();
        /// <summary>
        /// Stays null until a caller assigns it, and SetAuth ignores a null list.
        /// </summary>
        public List<UserAuthority.Model.AuthModel> listAuthModel = null;

        public FrmTemp2()
        {
            InitializeComponent();
            // Subscribed in the base constructor, so it runs before Load handlers added by a
            // derived form's InitializeComponent.
            Load += AfterLoad;
        }

        /// <summary>
        /// Only translation happens on load here. Authority filtering waits for an explicit SetAuth
        /// call.
        /// </summary>
        private void AfterLoad(object sender, EventArgs e)
        {
            SetLanguage();
        }

        #region 语言转换
        //语言转换  
        protected void SetLanguage()
        {
            // A failure anywhere in the translation pass is shown in a message box, and the rest
            // of the pass is skipped.
            try
            {
                // Must come before ChgLang, which applies column visibility as it meets each grid.
                GetReportColumnDisplayDataSet();
                AutoScale.BLL.B_WordBank bwordbank = new AutoScale.BLL.B_WordBank();
                dtLang = bwordbank.GetMultiLanguageWords(Name);

                // A null or empty word bank leaves all designer texts as they are.
                if (dtLang != null && dtLang.Rows.Count > 0)
                {
                    ChgLang(this, dtLang);
                    ChgLang2(dtLang);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Recursively sets texts on a control and its descendants from the first row whose
        /// ControlName equals the control's Name. Controls that are exactly Label, Button or
        /// CheckBox are set by their parent's loop, with escaped line breaks expanded. Grids also
        /// get column visibility and header texts.
        /// </summary>
        private void ChgLang(Control ctl, DataTable dt)
        {
            string str = string.Empty;
            str = ctl.Name;

            DataRow[] rows = dt.Select("ControlName='" + str + "'");
            // The type checks are exact, so a subclass of Label, Button or CheckBox is handled
            // here without the line-break expansion.
            if (rows.Length != 0 && ctl.GetType() != typeof(Label) && ctl.GetType() != typeof(Button) && ctl.GetType() != typeof(CheckBox))
                ctl.Text = rows[0]["ControlText"].ToString();

            foreach (var _ct in ctl.Controls)
            {
                if (_ct.GetType() == typeof(Label))
                {
                    str = (_ct as Label).Name;
                    rows = dt.Select("ControlName='" + str + "'");
                    if (rows.Length != 0)
                    {
                        string str2 = rows[0]["ControlText"].ToString();
                        StringBuilder sb = new StringBuilder(str2);
                        // Replaces the literal backslash-r-backslash-n sequence from the word bank
                        // with a real line break, so Net\r\nWeight displays on two lines.
                        sb.Replace("\\r\\n", "\r\n");
                        (_ct as Label).Text = sb.ToString();
                    }

                }
                else if (_ct.GetType() == typeof(Button))
                {
                    str = (_ct as Button).Name;
                    rows = dt.Select("ControlName='" + str + "'");
                    if (rows.Length != 0)
                    {
                        string str2 = rows[0]["ControlText"].ToString();
                        StringBuilder sb = new StringBuilder(str2);
                        sb.Replace("\\r\\n", "\r\n");
                        (_ct as Button).Text = sb.ToString();
                    }

                }
                else if (_ct.GetType() == typeof(DataGridView))
                {
                    // Visibility is applied first. Header translation below still runs for hidden
                    // columns.
                    SetReportColumnDisplay(_ct as DataGridView);
                    // Columns are looked up by Name, not by header text.
                    foreach (DataGridViewColumn dgvc in (_ct as DataGridView).Columns)
                    {
                        str = dgvc.Name;
                        rows = dt.Select("ControlName='" + str + "'");
                        if (rows.Length != 0)
                        {
                            string str2 = rows[0]["ControlText"].ToString();
                            StringBuilder sb = new StringBuilder(str2);
                            sb.Replace("\\r\\n", "\r\n");
                            dgvc.HeaderText = sb.ToString();
                        }
                    }
                }
                else if (_ct.GetType() == typeof(CheckBox))
                {
                    str = (_ct as CheckBox).Name;
                    rows = dt.Select("ControlName='" + str + "'");
                    if (rows.Length != 0)
                    {
                        string str2 = rows[0]["ControlText"].ToString();
                        StringBuilder sb = new StringBuilder(str2);
                        sb.Replace("\\r\\n", "\r\n");
                        (_ct as CheckBox).Text = sb.ToString();
                    }
                }

                // The recursion reaches nested containers such as panels and group boxes, and it
                // also sets a grid's own Text if the grid's name has a row.
                ChgLang((Control)_ct, dt);
            }
        }

        /// <summary>
        /// Reaches components outside the Controls tree by reflecting over the runtime type's
        /// non-public instance fields, which include the derived form's designer fields. The field
        /// type's short name must match exactly.
        /// </summary>
        private void ChgLang2(DataTable dt)
        {
            System.Reflection.FieldInfo[] fiArr = GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < fiArr.Length; i++)
            {
                switch (fiArr[i].FieldType.Name)
                {
                    case "ContextMenuStrip":
                        ContextMenuStrip _cm = (ContextMenuStrip)fiArr[i].GetValue(this);
                        // Every top-level item is translated, including separators and non-menu
                        // items. Nested DropDownItems are not visited.
                        foreach (ToolStripItem _ctm in _cm.Items)
                        {
                            DataRow[] rows = dt.Select("ControlName='" + _ctm.Name + "'");
                            if (rows.Length != 0)
                            {
                                string str2 = rows[0]["ControlText"].ToString();
                                StringBuilder sb = new StringBuilder(str2);
                                sb.Replace("\\r\\n", "\r\n");
                                _ctm.Text = sb.ToString();
                            }

                        }
                        break;
                    case "StatusStrip":
                        StatusStrip _stu = (StatusStrip)fiArr[i].GetValue(this);
                        foreach (var _s in _stu.Items)
                        {
                            // Only exact ToolStripStatusLabel items change, and they get no
                            // line-break expansion.
                            if (_s.GetType() == typeof(ToolStripStatusLabel))
                            {
                                ToolStripStatusLabel _sl = (ToolStripStatusLabel)_s;
                                DataRow[] rows = dt.Select("ControlName='" + _sl.Name + "'");
                                if (rows.Length != 0)
                                    _sl.Text = rows[0]["ControlText"].ToString();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A missing file leaves the DataSet empty, so grids keep their designer visibility. Read
        /// errors are both shown and logged.
        /// </summary>
        private void GetReportColumnDisplayDataSet()
        {
            try
            {
                if (File.Exists(Application.StartupPath + "/XML/ReportColumnDisplay.xml"))
                {
                    dsReportColumnDisplay.ReadXml(Application.StartupPath + "/XML/ReportColumnDisplay.xml");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Message);
            }
        }

        private void SetReportColumnDisplay(DataGridView dgv)
        {
            try
            {
                // Looks for a table whose name is the form Name followed by the grid Name, for
                // example FrmB plus dgvMain gives FrmBdgvMain.
                if (dsReportColumnDisplay.Tables.Count > 0 && dsReportColumnDisplay.Tables.Contains(Name + dgv.Name))
                {
                    SetDataGridViewColumnDisplay(dsReportColumnDisplay.Tables[Name + dgv.Name], dgv);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Message);
            }
        }

        /// <summary>
        /// Each row names a column and its flag. Unknown names are skipped, and unlisted columns
        /// are untouched.
        /// </summary>
        private void SetDataGridViewColumnDisplay(DataTable dt, DataGridView dgv)
        {
            try
            {
                string columnName = "";
                foreach (DataRow dr in dt.Rows)
                {
                    columnName = dr["ColumnName"].ToString();
                    if (dgv.Columns.Contains(columnName))
                    {
                        // Only the exact value Y makes a column visible. Any other value,
                        // including y or an empty string, hides it.
                        dgv.Columns[columnName].Visible = dr["Visible"].ToString() == "Y" ? true : false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Message);
            }
        }

        #endregion 语言转换

        #region 父子窗体通讯

        /// <summary>
        /// 委托
        /// </summary>
        /// <param name="p"></param>
        public delegate void DelegCommon(String[] p);

        /// <summary>
        /// 委托事件
        /// </summary>
        public event DelegCommon doDelegCommon;

        /// <summary>
        /// 委托调用判断
        /// </summary>
        /// <param name="p"></param>
        public void DoDelegCommon(String[] p)
        {
            try
            {
                // Does nothing without subscribers. Handlers run on the calling thread, and their
                // exceptions propagate to the caller.
                if (doDelegCommon != null)
                {
                    doDelegCommon(p);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 设置权限
        /// <summary>
        /// 设置权限
        /// </summary>
        protected void SetAuth()
        {
            try
            {
                // A null list disables filtering, while an empty list hides every tagged item.
                if (listAuthModel != null)
                {
                    _SetAuth();
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Sets each tagged top-level context-menu item visible only when its trimmed Tag equals a
        /// trimmed AuthNo. For example, Tag "B02 " matches AuthNo "B02". All item kinds are
        /// checked, but untagged or blank-tagged items are left alone.
        /// </summary>
        private void _SetAuth()
        {
            try
            {
                System.Reflection.FieldInfo[] fiArr = GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                for (int i = 0; i < fiArr.Length; i++)
                {

                    switch (fiArr[i].FieldType.Name)
                    {
                        case "ContextMenuStrip":
                            ContextMenuStrip _cms = (ContextMenuStrip)fiArr[i].GetValue(this);
                            foreach (ToolStripItem item in _cms.Items)
                            {
                                if (item.Tag != null && item.Tag.ToString().Trim() != "")
                                {
                                    bool flag = false;
                                    foreach (UserAuthority.Model.AuthModel item2 in listAuthModel)
                                    {
                                        if (item2.AuthNo.Trim() == item.Tag.ToString().Trim())
                                        {
                                            flag = true;
                                            break;
                                        }
                                    }
                                    // Assigned both ways, so a designer-hidden item becomes
                                    // visible when the user holds its code.
                                    item.Visible = flag;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region 日志

        #region 日志比较新增内容，方法一 效率高
        /// <summary>
        /// 日志比较新增内容，方法一 效率高
        /// </summary> 
        public void AddtOperationLog(DataTable olddt, DataTable dt, DataGridView dgv,
            string OpFormCode, string OpObjiect
            , string Value = null
            , string ValueCode = null)
        {
            try
            {
                // Work runs on a BackgroundWorker, so the caller does not wait. Old and new tables
                // must share column order, because values are compared by index. Only
                // non-read-only columns of dgv with matching names are compared, and rows added
                // only to dt are never logged.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            // A per-call list that shadows the listOper field. It is cleared after
                            // every write.
                            List<OperationLog> listOper = new List<OperationLog>();
                            foreach (DataRow dataRow in olddt.Rows)
                            {
                                // Ensures the optional Value entry and the key entry are added
                                // once per old row, ahead of its changed fields.
                                bool iFlag = true;//获取操作数据对象编号

                                OperationLog operationLog = new OperationLog();
                                operationLog.Operator = UserAuthority.Common.Mtd.UserNickName;
                                operationLog.OperatingForm = OpFormCode;
                                operationLog.OperatingContent = OpFormCode;
                                // Single quotes in the key are doubled for the filter, so A'1 is
                                // searched as 'A''1'.
                                DataRow[] dataRows = dt.Select(dt.Columns[OpObjiect].ColumnName + "= '" + dataRow[OpObjiect].ToString().Replace("'", "''") + "'");
                                // A found key yields a W1231 batch of differing fields. A missing
                                // key yields a W1230 batch holding only the key.
                                if (dataRows.Count() > 0)
                                {

                                    operationLog.OperatingType = "W1231";
                                    foreach (DataRow dataRow1 in dataRows)
                                    {
                                        // Iterates the new row's columns and indexes the old row
                                        // with the same i.
                                        for (int i = 0; i < dataRow1.ItemArray.Count(); i++)
                                        {
                                            if (dgv.Columns.Contains(dt.Columns[i].ColumnName)
                                                && !dgv.Columns[dt.Columns[i].ColumnName].ReadOnly)
                                            {
                                                // Raw string values are compared here, before the
                                                // formatting below.
                                                if (dataRow[i].ToString() != dataRow1[i].ToString())
                                                {
                                                    OperationLog ol = new OperationLog();
                                                    if (iFlag)
                                                    {
                                                        // The Value/ValueCode pair is added only when Value
                                                        // is non-null.
                                                        if (Value != null)
                                                        {
                                                            ol.Field = ValueCode;
                                                            ol.NewValue = Value;
                                                            listOper.Add(ol);
                                                        }

                                                        ol = new OperationLog();
                                                        DataRow[] dataRows1 = dtLang.Select(string.Format("ControlName = '{0}'", dt.Columns[OpObjiect].ColumnName));
                                                        // Uses the third column of the key's word-bank row.
                                                        // A missing row falls back to the key column name.
                                                        ol.Field = dataRows1.Length > 0 ? dataRows1[0][2].ToString() : dt.Columns[OpObjiect].ColumnName;
                                                        // The key value identifies the changed record in the
                                                        // log.
                                                        ol.NewValue = dataRow[OpObjiect].ToString();
                                                        listOper.Add(ol);
                                                        iFlag = false;
                                                    }//end if

                                                    ol = new OperationLog();
                                                    // The label comes from word-bank column index 2 for
                                                    // this column, otherwise from the grid's header
                                                    // text.
                                                    var dataRows2 = dtLang.Select(string.Format("ControlName = '{0}'", dt.Columns[i].ColumnName));
                                                    if (dataRows2.Count() > 0)
                                                    {
                                                        ol.Field = dataRows2[0][2].ToString();
                                                    }
                                                    else
                                                    {
                                                        ol.Field = dgv.Columns[dt.Columns[i].ColumnName].HeaderText;
                                                    }
                                                    // Numbers accepted by isFloat are formatted with
                                                    // 0.#, so 7.25 becomes 7.3 and 8.0 becomes 8. Empty
                                                    // text is logged as 0.
                                                    ol.OldValve = new Mtd().isFloat(dataRow[i].ToString()) ? Convert.ToDecimal(dataRow[i].ToString()).ToString("0.#") : dataRow[i].ToString() != "" ? dataRow[i].ToString() : "0";
                                                    ol.NewValue = new Mtd().isFloat(dataRow1[i].ToString()) ? Convert.ToDecimal(dataRow1[i].ToString()).ToString("0.#") : dataRow1[i].ToString() != "" ? dataRow1[i].ToString() : "0";

                                                    listOper.Add(ol);

                                                }
                                            }

                                        }
                                    }

                                    // Adds 500 ms per matched row before its timestamp is taken;
                                    // ten matched rows add five seconds in total.
                                    System.Threading.Thread.Sleep(500);
                                    operationLog.OperatingTime = DateTime.Now;
                                    // Written even when no field differed, in which case the entry
                                    // list is empty.
                                    new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(listOper, operationLog);
                                    listOper.Clear();
                                }
                                else
                                {
                                    //删除
                                    OperationLog ol = new OperationLog();
                                    // For an unmatched key, the batch holds one entry with the
                                    // key's label and its old value.
                                    DataRow[] dataRows1 = dtLang.Select(string.Format("ControlName = '{0}'", dt.Columns[OpObjiect].ColumnName));
                                    ol.Field = dataRows1.Length > 0 ? dataRows1[0][2].ToString() : dt.Columns[OpObjiect].ColumnName;
                                    ol.NewValue = dataRow[OpObjiect].ToString();
                                    listOper.Add(ol);
                                    operationLog.OperatingType = "W1230";
                                    operationLog.OperatingTime = DateTime.Now;
                                    new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(listOper, operationLog);
                                    listOper.Clear();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The first exception ends processing of the remaining rows and is
                            // only written to the log.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Message);
                        }
                    };
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        //执行完毕销毁
                        bw.Dispose();
                    };

                    //执行线程
                    bw.RunWorkerAsync();


                }   /*bw using 结束*/


            }
            catch (Exception ex)
            {
                // Catches only failures in setting up or starting the worker. DoWork errors are
                // handled inside it.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Message);
            }


        }
        #endregion

        #region 日志添加
        /// <summary>
        /// 日志添加
        /// </summary>
        /// <param name="OperatingForm">操作窗体</param>
        /// <param name="OperatingType">操作方式</param>
        /// <param name="OperatingContent">操作描述</param>
        /// <param name="listOper">操作记录集合</param>
        public void AddOperationLogs(String OperatingForm, String OperatingType, String OperatingContent, List<OperationLog> listOper)
        {
            // Writes synchronously with the current time, using UserName as Operator rather than
            // the nickname used by AddtOperationLog.
            OperationLog operationLog = new OperationLog();
            operationLog.Operator = UserAuthority.Common.Mtd.UserName;
            operationLog.OperatingForm = OperatingForm;
            operationLog.OperatingType = OperatingType;

            operationLog.OperatingContent = OperatingContent;
            operationLog.OperatingTime = DateTime.Now;

            new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(listOper, operationLog);

            // Empties the caller's list after the write so it can be reused for the next batch.
            listOper.Clear();
        }
        #endregion
        #endregion//日志

        #region 数据DGV小数位处理
        /// <summary>
        /// 数据DGV小数位处理
        /// </summary>
        /// <param name="ctl">DGV上一级容器，groupbox等</param>
        public void SetDecimalDigit(Control ctl)
        {
            try
            {
                // Recursion reaches grids at any depth under ctl. Load does not call this method.
                foreach (Control _ct in ctl.Controls)
                {
                    if (_ct is DataGridView)
                    {
                        DataGridView dgv = (DataGridView)_ct;
                        foreach (DataGridViewColumn dc in dgv.Columns)
                        {
                            if (dc.ValueType != null
                                && (dc.ValueType.ToString() == "System.Decimal" || dc.ValueType.ToString() == "System.Double"))
                            {
                                // For example, a DecimalDigit_J of 3 gives format N3, so 2.5 shows
                                // as 2.500 using the current culture's separators. Only Decimal
                                // and Double columns are changed.
                                dc.DefaultCellStyle.Format = "N" + Common.Mtd.DecimalDigit_J;
                            }
                        }
                    }
                    SetDecimalDigit(_ct);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown but not logged, and formatting stops for the controls not yet
                // visited.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
