/*
 * Main window for a line with one master scale. It binds its panels to shared real-time state
 * objects and starts background loops for the clock and the database check. It also places an
 * SP_MLML_Machine control in the scale grid and keeps a five-row work order schedule matched to
 * the database. Schedule reloads come from window load, from B_MainForm.RefreshWorkOrder, from the
 * machine control's RefreshSchedule and, when the Modbus interface is on, from ModbusServer. Menu
 * and function-button handlers forward batch, formula, reset and mode commands to the machine
 * control and write order changes through B_MainForm.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Common.ModbusClass;
using Common;
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S2L.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S2L : Window
    {
        /// <summary>
        /// Machine control shown in MasterScaleGrid; it stays null until Window_Loaded creates it,
        /// which is why several command handlers check it first.
        /// </summary>
        CustomTemplate ms = null;
        public SP1S2L()
        {
            InitializeComponent();

            // Each panel's DataContext is one of the shared RealTimeValue objects, so its bindings
            // read the same instances that other code updates.
            MasterScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            HighMixer.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify;
            ucCurrentWorkOrderBatch.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.autoNotify;
            LackMaterialList1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.materialStockNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO5.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                // Shows the machine ID with a leading '#', for example '#3' for ID 3.
                LineNo.Text = "#" + Common.Mtd.MachineID;

                RefreshLanguage();

                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();

                // Clock loop: Dispatcher.Invoke waits for the UI thread to write the labels before
                // the one-second sleep, so the date and time are rewritten about once a second.
                // The loop has no exit condition.
                Task tDateTime = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime DateTimeNowDT = DateTime.Now;

                            EquipDate.Text = DateTimeNowDT.ToString("yyyy/MM/dd");
                            EquipTime.Text = DateTimeNowDT.ToString("HH:mm:ss");
                        }));

                        Thread.Sleep(1000);
                    }
                });
                tDateTime.Start();

                //刷新工单计划
                B_MainForm.RefreshWorkOrder += () =>
                {
                    // WorkOrderSechdule_Refresh does its own Dispatcher.Invoke for the UI work, so
                    // this handler can be called from any thread.
                    WorkOrderSechdule_Refresh();
                };

                // The first schedule load runs on a worker task so its database query does not
                // hold up the rest of window loading.
                Task tInit = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                tInit.Start();

                //连接数据库
                Task tDBConn = new Task(() =>
                {
                    while (true)
                    {
                        // Polls the database about every 1.1 seconds and copies the result into
                        // MachineAlarm.DataBaseError, which AlarmMsg is bound to; true means the
                        // last test failed.
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = (Common.Mtd.DatabaseConnectionOK == false);

                        Thread.Sleep(1100);
                    }
                });
                tDBConn.Start();

                // Its RefreshSchedule event is routed to the same schedule reload as the other
                // triggers.
                ms = new SP_MLML_Machine();
                ms.RefreshSchedule += ms_RefreshSchedule;
                MasterScaleGrid.Children.Add(ms);

                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // With the Modbus interface on, the custom function code event from
                        // ModbusServer also reloads the schedule.
                        ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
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

        /// <summary>
        /// Re-reads the localized header texts from application resources; called on load and again
        /// whenever the menu changes language.
        /// </summary>
        private void RefreshLanguage()
        {
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            WorkingMaterial1.BindTitle();
        }

        void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Queries the order list on the calling thread, then on the UI thread blanks every row
        /// control in WoSchedule and fills the first min(count, 5) rows in list order. With 8
        /// orders only rows 1 to 5 are filled; with 3 orders rows 1 to 3 are filled and the rest
        /// stay blank. The objs argument is not read. Errors, including those from the query, go to
        /// the log and are not shown to the user.
        /// </summary>
        void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                //加载工单计划
                B_MainForm B_MainForm = new B_MainForm();
                System.Data.DataTable dt = B_MainForm.GetWorkOrderList();

                int iMaxRows = dt.Rows.Count > 5 ? 5 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing every row first removes stale entries when the list has become
                    // shorter than on the last reload.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule wo = (UserControls.ucWoSchedule)WoSchedule.Children[i];

                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }

                    for (int i = 0; i < iMaxRows; i++)
                    {
                        UserControls.ucWoSchedule row = (UserControls.ucWoSchedule)WoSchedule.Children[i];

                        // C0 is the 1-based position, C1 the work order number and C2 the batch
                        // count.
                        row.C0Text = (i + 1).ToString();
                        row.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        row.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // OrderState is compared as text; any value other than 1, 2 or 3 leaves
                        // the row's colour as it was from the previous reload.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3"://已完成
                                row.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2"://进行中
                                row.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1"://等待中
                                row.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }

                        row.BindData();
                    }
                }));


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.StackTrace);
            }
        }

        /// <summary>
        /// Dispatches menu results by code. For WoBatchChanged obj is a WorkOrderModel, and for
        /// WorkingParameterChanged its text is passed to UpdateFormulaDetail; unknown codes are
        /// ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel V_WorkOrder = (WorkOrderModel)obj;
                    // Passes true as the third argument, the same flag KanDan uses, whereas ChaDan
                    // passes false.
                    ms.UpdateWorkOrderBatch(V_WorkOrder.WorkOrderNo, V_WorkOrder.TargetBatchNum.Value, true);
                    break;
                case "TankNoChanged":
                    {
                        // Reloads formula details for the running work order, and does nothing
                        // when no order is running or the machine control does not exist yet.
                        string WorkOrderNo = string.Empty;
                        if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                            WorkOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                        if (!string.IsNullOrEmpty(WorkOrderNo) && ms != null)
                        {
                            ms.UpdateFormulaDetail(WorkOrderNo);
                        }
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus(); break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the whole application.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Resets the machine only after the user answers Yes; No returns without action. Errors
        /// are written to the log rather than shown.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PrintReportError);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
               ms.AutoManual();
            }
        }

        /// <summary>
        /// Moves the next order ahead of the running one. It needs a running order and at least one
        /// next order, and asks for confirmation. It then passes the current batch to the machine
        /// control with false and updates sort IDs through UpdateSortIDForChaDan. Only the first
        /// row from GetNextWorkOrder is used.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // A MachineType setting of "1" makes this button do nothing.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                //查询后继工单
                B_MainForm V_B_MainForm = new B_MainForm();
                System.Data.DataTable dt = V_B_MainForm.GetNextWorkOrder();
                string WorkOrderNo = string.Empty;
                string NextWorkOrderNo = string.Empty;
                int NextSortID = 0;

                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    WorkOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(WorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                //没有后继工单的情况
                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    NextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                    // SortID must parse as an int; a non-numeric value throws and is shown by the
                    // catch below.
                    NextSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                }

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                // When the machine control is null, nothing is written and no success message
                // appears.
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(WorkOrderNo, AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    V_B_MainForm.UpdateSortIDForChaDan(WorkOrderNo, NextWorkOrderNo, NextSortID); 
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ends the running order at its current batch. The machine control gets the current batch
        /// with true, and the order's target batch count is set to that number, so a target of 10
        /// becomes 4 when batch 4 is running. There is no confirmation prompt.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string WorkOrderNo = string.Empty;
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    WorkOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(WorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // Read once so the machine update and the database update use the same batch
                // number.
                int CurrentBatch = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                //改变工单实际完成批次
                B_MainForm bll = new B_MainForm();

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(WorkOrderNo, CurrentBatch, true);
                    bll.UpdateTargetBatchNum(WorkOrderNo, CurrentBatch.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
