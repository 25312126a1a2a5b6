/*
 * Main WPF screen for a one-scale line. It binds its panels to shared objects in
 * SystemClass.RealTimeValue. On load it starts a one-second clock loop and a ten-second database
 * check loop, fills the work-order list, and places an SSMachine control in MasterScaleGrid.
 * WorkOrderSechdule_Refresh redraws the list and is called from B_MainForm.RefreshWorkOrder, from
 * the machine control's RefreshSchedule event, and from the Modbus event when that is enabled.
 * Menu clicks and function buttons forward their work to ms, which is assigned only in
 * Window_Loaded.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.CustomMachine;
using Common;
using AutoWeighingSystem.UserControls;
using System;
using System.Configuration;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1L.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1L
    {
        /// <summary>
        /// Null until Window_Loaded creates the machine control, which is why the handlers below
        /// check it before use.
        /// </summary>
        CustomTemplate ms;

        #region 初始窗口
        public SP1S1L()
        {
            InitializeComponent();
            // The panels take their DataContext from the shared real-time objects, so their
            // bindings follow whatever changes those objects report.
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            HighMixer.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
        }
        #endregion

        #region 窗口載入
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = uc.UserControlStyles.DownSide;
                LM13.TbStyle = uc.UserControlStyles.DownSide;
                // Shows the machine ID with a leading "#", e.g. ID 3 is shown as "#3".
                LineNo.Text = "#" + Mtd.MachineID;
                RefreshLanguage();

                //菜单加载
                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();

                //更新时间
                Task task = new Task(() =>
                {
                    // This loop never ends and runs on a pool thread started by Task.Start. It
                    // updates the text blocks through GridTime.Dispatcher because they belong to
                    // the UI thread.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(() =>
                        {
                            DateTime date = DateTime.Now;
                            EquipDate.Text = date.ToString("yyyy/MM/dd");
                            EquipTime.Text = date.ToString("HH:mm:ss");
                        });
                        // Waiting one second between passes makes the seconds field advance about
                        // once per pass.
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                task.Start();

                //刷新工单
                B_MainForm.RefreshWorkOrder += delegate ()
                {
                    // Runs whenever B_MainForm raises RefreshWorkOrder. The refresh marshals its
                    // own control updates, so the calling thread does not matter.
                    WorkOrderSechdule_Refresh();
                };

                // The first fill runs on a background task so that the database query does not
                // block loading; only the control updates go through the dispatcher.
                Task task1 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                task1.Start();

                //检测数据库连接状态
                Task task2 = new Task(() =>
                {
                    while (true)
                    {
                        // Every ten seconds the connection is retested, and DataBaseError is set
                        // to the inverse of DatabaseConnectionOK for the alarm panel bound to
                        // MachineAlarm.
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);
                    }
                });
                task2.Start();

                // Until this line ms is null. The control's RefreshSchedule event is wired before
                // the control is added to the grid, so the event is connected before the control
                // can show anything.
                ms = new SSMachine();
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                MasterScaleGrid.Children.Add(ms);

                //有使用ModbusInterface 類別做操作
                try
                {
                    // The Modbus refresh event is subscribed only when UseModbusInterface is true.
                    // A failure here gets its own message box, and the outer catch covers the rest
                    // of loading.
                    if (Mtd.UseModbusInterface == true)
                    {
                        //Modbus接口刷新工单
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region -刷新語言-
        private void RefreshLanguage()
        {
            //缺料監視表頭語言刷新
            LMHead1.C0Text = System.Windows.Application.Current.FindResource("TankNo").ToString();
            // Header texts are looked up in the application resources on each call, so calling
            // this again after a language switch picks up the new strings.
            LMHead1.C1Text = System.Windows.Application.Current.FindResource("Stock").ToString();
            //投料流量資訊語言刷新
            WorkingMaterial1.BindTitle();
        }
        #endregion

        #region 手動修改配方事件(刷新工單)
        /// <summary> 定義手動修改配方事件(刷新工單)
        /// 
        /// </summary>
        private void ms_RefreshSchedule()
        {
            // Raised by the machine control; it reuses the same list refresh as the other
            // triggers.
            WorkOrderSechdule_Refresh();
        }
        #endregion

        #region 工单列表刷新
        /// <summary> 工单列表刷新
        /// 
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                // The optional parameter lets the other triggers call this method with no
                // argument. It may run on any thread; only the code inside Dispatcher.Invoke
                // touches controls.
                B_MainForm b_eq = new B_MainForm();
                DataTable dt = b_eq.GetWorkOrderList();
                // At most six orders are shown. With 9 rows the first 6 are shown; with 4 rows,
                // slots 0 to 3 are filled and the other slots stay blank.
                int rowsCount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(() =>
                {
                    // Every slot is cleared first so that entries from a longer earlier list do
                    // not remain after the list shrinks.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }

                    for (int i = 0; i < rowsCount; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        // Column 0 is the one-based position, column 1 the work-order number and
                        // column 2 the batch count.
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // OrderState values "3", "2" and "1" map to Finished, Running and Waiting.
                        // Any other value leaves TbColor as the previous refresh set it, because
                        // the clearing loop does not reset colours.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                wo.TbColor = uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                wo.TbColor = uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                wo.TbColor = uc.WoScheduleColor.Waiting;
                                break;
                        }
                        wo.BindData();
                    }
                });
            }
            catch (Exception ex)
            {
                // Errors are only logged, under ProductionRecord, because this method often runs
                // off the UI thread with no user waiting.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ProductionRecord);
            }
        }
        #endregion

        #region 菜单事件
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            // MenuCode selects the action, and obj's meaning depends on it: a WorkOrderModel for
            // WoBatchChanged, or a work-order number read through ToString for
            // WorkingParameterChanged. Unlisted codes do nothing.
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel o = (WorkOrderModel)obj;
                    // Sends the chosen target batch count to the machine control with the flag set
                    // to true, as the KanDan button also does.
                    ms.UpdateWorkOrderBatch(o.WorkOrderNo, o.TargetBatchNum.Value, true);
                    break;
                case "TankNoChanged":
                    // The formula detail is reloaded only when a current work order number exists
                    // and the machine control has been created.
                    string workOrderNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(workOrderNo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(workOrderNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "HelixFillRun":
                    {
                        // Both tools open as modal dialogs; ShowDialog blocks this handler until
                        // the dialog closes.
                        WindowR windowR = new WindowR();
                        windowR.ShowDialog();
                    }
                    break;
                case "SuctionSetting":
                    {
                        WindowS windowS = new WindowS();
                        windowS.ShowDialog();
                    }
                    break;
            }
        }
        #endregion

        #region 切换语言
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // A language change only needs the resource-based texts read again.
            RefreshLanguage();
        }
        #endregion

        #region 窗体closing事件
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        #endregion

        #region 窗体Unload事件
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the whole application.
            App.Current.Shutdown(); //to close the application
        }
        #endregion

        #region 重置按钮
        private void ucFuncButton_ClickReset()
        {
            try
            {
                // The reset runs only after Yes on a confirmation whose text comes from resource
                // A600 plus "?" and whose caption comes from A601.
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("A600").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as SystemMalfunction and not shown to the user.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemMalfunction);
            }

        }
        #endregion

        #region 自动手动按钮
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                // The mode switch is done entirely by the machine control.
                ms.AutoManual();
            }
        }
        #endregion

        #region 插单
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // When the MachineType app setting is "1" the button does nothing. Otherwise it
                // needs a current work order (else A597) and a next order from GetNextWorkOrder
                // (else A596), then asks for confirmation with A598.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                B_MainForm wOrder = new B_MainForm();
                DataTable dt = wOrder.GetNextWorkOrder();
                string workOrderNo = string.Empty;
                string newWorkOrderNo = string.Empty;
                int SortID = 0;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    newWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                    // A SortID that is not a number throws FormatException, which the catch below
                    // shows in a message box.
                    SortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                }
                //询问是否要插单
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                //执行插单操作
                if (ms != null)
                {
                    // First the current batch is sent as the target with the flag set to false.
                    // Then the two orders' sort positions are updated in the database, and A599 is
                    // shown. All three steps are skipped when ms is null.
                    ms.UpdateWorkOrderBatch(workOrderNo, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    wOrder.UpdateSortIDForChaDan(workOrderNo, newWorkOrderNo, SortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 看单
        private void FunBtn_ClickKanDan()
        {
            try
            {
                // Uses the same MachineType guard and current-order check as the insert button.
                // The target batch is set to the current batch both in the machine control and in
                // the database; e.g. current batch 4 is stored as "4".
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string WorkOrderNo = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    WorkOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(WorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                int targetBatchNum = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm objWO = new B_MainForm();
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(WorkOrderNo, targetBatchNum, true);
                    objWO.UpdateTargetBatchNum(WorkOrderNo, targetBatchNum.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
