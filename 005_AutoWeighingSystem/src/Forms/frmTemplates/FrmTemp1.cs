/*
 * Base form that, when it loads, replaces control texts with word-bank entries fetched by the
 * form's Name, hides grid columns listed in an XML file, and hides context-menu items the user has
 * no authority code for. SetLanguage reads the XML and loads dtLang, then walks the control tree
 * recursively through ChgLang. It then reaches menus and status strips through reflection in
 * ChgLang2. The dtLang table it leaves behind later supplies field labels to AddtOperationLog,
 * which compares an old and a new DataTable by a key column on a BackgroundWorker.
 * AddOperationLogs writes a caller-built batch directly. listAuthModel must be set before Load for
 * SetAuth to act, and SetDecimalDigit and DoDelegCommon run only when a derived form calls them.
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
    public partial class FrmTemp1 : Form
    {
        /// <summary>
        /// SetLanguage replaces this with the table returned for this form's Name. ChgLang reads
        /// its ControlName and ControlText columns, while AddtOperationLog reads column index 2 as
        /// a field label.
        /// </summary>
        protected DataTable dtLang = new DataTable();
        /// <summary>
        /// Filled from XML/ReportColumnDisplay.xml. Each table is named form Name plus grid Name
        /// and has ColumnName and Visible columns.
        /// </summary>
        private DataSet dsReportColumnDisplay = new DataSet();
        /// <summary>
        /// A batch a derived form can fill and pass to AddOperationLogs, which clears it after
        /// writing. AddtOperationLog builds its own local list instead of using this one.
        /// </summary>
        public List<OperationLog> listOper = new List<OperationLog>();
        /// <summary>
        /// The current user's authority codes. While this is null SetAuth does nothing, so it must
        /// be assigned before Load fires for menu items to be filtered.
        /// </summary>
        public List<UserAuthority.Model.AuthModel> listAuthModel = null;
        public FrmTemp1()
        {
            InitializeComponent();
            // This is subscribed in the base constructor, before a derived form's
            // InitializeComponent runs. It therefore runs ahead of any Load handler the derived
            // form adds.
            Load += AfterLoad;
        }

        /// <summary>
        /// Translation runs first, then authority filtering. SetLanguage shows its own errors in a
        /// message box, while an exception from SetAuth propagates out of this Load handler.
        /// </summary>
        private void AfterLoad(object sender, EventArgs e)
        {
            SetLanguage();
            SetAuth();
        }
         
        #region 语言转换
        //语言转换  
        protected void SetLanguage()
        {
            // Any failure while loading or applying the word bank is shown to the user and ends
            // the rest of the translation. This includes reflection hitting a menu field that is
            // still null.
            try
            {
                // The visibility XML must be read before the tree walk, because ChgLang applies it
                // when it reaches each DataGridView.
                GetReportColumnDisplayDataSet();
                AutoScale.BLL.B_WordBank bwordbank = new AutoScale.BLL.B_WordBank();
                dtLang = bwordbank.GetMultiLanguageWords(Name);

                // A null or empty result leaves every designer-set text unchanged.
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
        /// Translates a control and all of its descendants. The control's own Text comes from the
        /// first row whose ControlName equals its Name, except for controls that are exactly Label,
        /// Button or CheckBox. Their parent's loop sets those, with escaped line breaks expanded.
        /// If names repeat in the word bank, only the first row counts.
        /// </summary>
        private void ChgLang(Control ctl, DataTable dt)
        {
            string str = string.Empty;
            str = ctl.Name;

            DataRow[] rows = dt.Select("ControlName='" + str + "'");
            // The type checks compare exact types, so a class derived from Label, Button or
            // CheckBox lands in this branch. It gets its text here without line-break expansion.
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
                        // Converts the literal four characters backslash, r, backslash, n stored
                        // in the word bank into a real line break. For example, stored
                        // Net\r\nWeight displays as two lines.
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
                    // Column visibility from the XML is applied before headers are translated.
                    // Headers are still set on hidden columns.
                    SetReportColumnDisplay(_ct as DataGridView);
                    // Columns are matched on their Name, not on their header text or data
                    // property.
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

                // Recurses into every child, including labels and buttons, so controls nested
                // inside panels or group boxes are reached. A grid's own Text is also set here if
                // a row names the grid.
                ChgLang((Control)_ct, dt);
            }
        }

        /// <summary>
        /// Handles components that are not in the Controls tree. It reflects over the non-public
        /// instance fields of the runtime form type, which include the derived form's
        /// designer-generated private fields. Each field's type short name must match exactly, so
        /// subclasses of these strips are skipped.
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
                        // Only top-level ToolStripMenuItem entries are translated. OfType skips
                        // separators and other item kinds, and nested DropDownItems are never
                        // visited.
                        foreach (ToolStripMenuItem _ctm in _cm.Items.OfType<ToolStripMenuItem>())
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
                            // Only items whose exact type is ToolStripStatusLabel are translated,
                            // and their text is set without line-break expansion.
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
        /// Reads the file from the application's startup folder only if it exists. A missing file
        /// leaves the DataSet empty, so no grid column visibility changes. Read errors are both
        /// shown and logged.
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
                // The table name joins the form and grid Names. For example, form FrmA with grid
                // dgvList looks for a table named FrmAdgvList.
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
        /// Driven by the rows: each row names a column and a Visible flag. Names absent from the
        /// grid are ignored, and grid columns without a row keep their designer visibility.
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
                        // Only the exact string Y shows a column. Lowercase y, Yes, an empty value
                        // or anything else hides it.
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
                // With no subscriber this call does nothing. Handlers run synchronously on the
                // caller's thread, and any exception they throw reaches the caller unchanged.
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
                // When no list was supplied, all menu items keep their designed visibility. An
                // empty list instead hides every tagged item.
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
        /// Shows a tagged top-level context-menu item only when its trimmed Tag equals some trimmed
        /// AuthNo, and hides it otherwise. Items with a null or blank Tag are left alone. For
        /// example, Tag " A01 " with AuthNo "A01" stays visible. Menus are found through the same
        /// field reflection as ChgLang2.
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
                            foreach (ToolStripMenuItem item in _cms.Items.OfType<ToolStripMenuItem>())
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
                                    // Visible is assigned both ways, so an item the designer had
                                    // hidden becomes visible when the user holds its code.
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
                // Runs the comparison on a BackgroundWorker so the caller returns at once. Values
                // are compared by column index, so olddt and dt must share column order. Only
                // columns whose name matches a non-read-only column of dgv are compared, and rows
                // present only in dt are never visited.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                     {
                         try
                         {
                             // This local list shadows the public listOper field. It is cleared
                             // after each write so one list serves every old row.
                             List<OperationLog> listOper = new List<OperationLog>();
                             foreach (DataRow dataRow in olddt.Rows)
                             {
                                 // Stays true until this old row's first changed field is logged.
                                 // That way the optional Value entry and the key entry head each
                                 // batch exactly once.
                                 bool iFlag = true;//获取操作数据对象编号

                                 OperationLog operationLog = new OperationLog();
                                 operationLog.Operator = UserAuthority.Common.Mtd.UserNickName;
                                 operationLog.OperatingForm = OpFormCode;
                                 operationLog.OperatingContent = OpFormCode;
                                 // Finds the new row with the same key. Single quotes are doubled
                                 // so the filter stays valid; for example, the key O'Neil becomes
                                 // 'O''Neil'.
                                 DataRow[] dataRows = dt.Select(dt.Columns[OpObjiect].ColumnName + "= '" + dataRow[OpObjiect].ToString().Replace("'", "''") + "'");
                                 // A matched key produces a W1231 batch of changed fields. An
                                 // unmatched key goes to the else branch, which records only the
                                 // key under W1230.
                                 if (dataRows.Count() > 0)
                                 {

                                     operationLog.OperatingType = "W1231";
                                     foreach (DataRow dataRow1 in dataRows)
                                     {
                                         // Walks the new row's columns and reads the same index
                                         // from the old row.
                                         for (int i = 0; i < dataRow1.ItemArray.Count(); i++)
                                         {
                                             if (dgv.Columns.Contains(dt.Columns[i].ColumnName)
                                                 && !dgv.Columns[dt.Columns[i].ColumnName].ReadOnly)
                                             {
                                                 // The comparison is on raw ToString values, before
                                                 // the number formatting applied below.
                                                 if (dataRow[i].ToString() != dataRow1[i].ToString())
                                                 {
                                                     OperationLog ol = new OperationLog();
                                                     if (iFlag)
                                                     {
                                                         // The caller's pair is logged only when Value is
                                                         // non-null, with ValueCode as the field and Value as
                                                         // the new value.
                                                         if (Value != null)
                                                         {
                                                             ol.Field = ValueCode;
                                                             ol.NewValue = Value;
                                                             listOper.Add(ol);
                                                         }

                                                         ol = new OperationLog();
                                                         DataRow[] dataRows1 = dtLang.Select(string.Format("ControlName = '{0}'", dt.Columns[OpObjiect].ColumnName));
                                                         // The label comes from the third column of the
                                                         // word-bank row for the key column. With no such row
                                                         // the key column name is used.
                                                         ol.Field = dataRows1.Length > 0 ? dataRows1[0][2].ToString() : dt.Columns[OpObjiect].ColumnName;
                                                         // The old row's key value identifies which record
                                                         // changed.
                                                         ol.NewValue = dataRow[OpObjiect].ToString();
                                                         listOper.Add(ol);
                                                         iFlag = false;
                                                     }//end if

                                                     ol = new OperationLog();
                                                     // The label comes from column index 2 of the
                                                     // word-bank row named after the column. Without such
                                                     // a row, the grid column's header text is used.
                                                     var dataRows2 = dtLang.Select(string.Format("ControlName = '{0}'", dt.Columns[i].ColumnName));
                                                     if (dataRows2.Count() > 0)
                                                     {
                                                         ol.Field = dataRows2[0][2].ToString();
                                                     }
                                                     else
                                                     {
                                                         ol.Field = dgv.Columns[dt.Columns[i].ColumnName].HeaderText;
                                                     }
                                                     // Text that isFloat accepts is rounded through
                                                     // decimal to at most one decimal place: 12.50
                                                     // becomes 12.5, 3.00 becomes 3 and 2.46 becomes 2.5.
                                                     // Empty text is logged as 0.
                                                     ol.OldValve = new Mtd().isFloat(dataRow[i].ToString()) ? Convert.ToDecimal(dataRow[i].ToString()).ToString("0.#") : dataRow[i].ToString() != "" ? dataRow[i].ToString() : "0";
                                                     ol.NewValue = new Mtd().isFloat(dataRow1[i].ToString()) ? Convert.ToDecimal(dataRow1[i].ToString()).ToString("0.#") : dataRow1[i].ToString() != "" ? dataRow1[i].ToString() : "0";

                                                     listOper.Add(ol);

                                                 }
                                             }

                                         }
                                     }

                                     // Each matched row waits 500 ms before its timestamp is
                                     // taken, so n matched rows take at least n half-seconds.
                                     // Unmatched rows do not wait.
                                     System.Threading.Thread.Sleep(500);
                                     operationLog.OperatingTime = DateTime.Now;
                                     // The batch is written even when no compared field differed,
                                     // in which case listOper is empty.
                                     new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(listOper, operationLog);
                                     listOper.Clear();
                                 }
                                 else
                                 {
                                     //删除
                                     OperationLog ol = new OperationLog();
                                     // For an unmatched key, a single entry with the key column's
                                     // label and its old value is the whole batch.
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
                             // An exception here stops the remaining rows and is only logged,
                             // never shown to the user.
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
                // Only errors from creating or starting the worker arrive here. Errors inside
                // DoWork are handled by the inner catch.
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
            // Writes the caller's entries as one batch on the calling thread, stamped with the
            // current time. Unlike AddtOperationLog, it records UserName rather than UserNickName
            // as Operator.
            OperationLog operationLog = new OperationLog();
            operationLog.Operator = UserAuthority.Common.Mtd.UserName;
            operationLog.OperatingForm = OperatingForm;
            operationLog.OperatingType = OperatingType;

            operationLog.OperatingContent = OperatingContent;
            operationLog.OperatingTime = DateTime.Now;

            new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(listOper, operationLog);

            // Clears the caller's list after the write, so a reused list such as the listOper
            // field starts empty for the next batch.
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
                // Visits every control under ctl recursively, so grids nested in panels or group
                // boxes are reached. Load does not call this, so a derived form calls it once its
                // grids have columns.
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
                                // Uses the N format with DecimalDigit_J places. For example, 2
                                // gives N2, and 1234.5 displays as 1,234.50 with the current
                                // culture's separators. Columns of other types or with no
                                // ValueType are left alone.
                                dc.DefaultCellStyle.Format = "N" + Common.Mtd.DecimalDigit_J;
                            }
                        }
                    }
                    SetDecimalDigit(_ct);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown but not logged, and they stop formatting of the remaining
                // controls.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
