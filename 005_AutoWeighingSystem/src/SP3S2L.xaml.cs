/*
 * Binds the scale, material, alarm, button and batch panels to shared real-time value objects,
 * then on load starts endless background loops for the clock and the database check, fills a
 * five-row work-order schedule and hosts the machine control kept in ms. The schedule is reloaded
 * from several places: once at load, on the business layer's RefreshWorkOrder event, on the
 * machine control's RefreshSchedule event and, when Modbus is enabled, on the Modbus server's
 * event. Menu and function-button handlers pass work-order, formula, reset and mode commands to
 * ms, which exists only after Window_Loaded has run. Unloading the window shuts down the whole
 * application.
 */
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoScale.BLL.AWS;
using System;
using AutoWeighingSystem.Business.Common;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common;
using AutoWeighingSystem.UserControls;
using AutoScale.Model;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP3S2L.xaml 的交互逻辑
    /// </summary>
    public partial class SP3S2L : Window
    {
        /// <summary>
        /// The machine control created in Window_Loaded; it is null until then, which is why most
        /// handlers check it before use.
        /// </summary>
        CustomTemplate ms;

        public SP3S2L()
        {
            InitializeComponent();

            // Each display and its working-material panel share one source object, so they update
            // together; HighMixer and ucCurrentWorkOrderBatch both follow currentProductionNotify.
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            HighMixer.DataContext = SystemClass.RealTimeValue.currentProductionNotify;                      

            AssistantScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;

            LiquidScale.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;
            WorkingMaterial3.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;

            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;

            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
        }

        /// <summary>
        /// The tasks started here loop with while(true) and never return; they run until
        /// Application.Current.Shutdown in Window_Unloaded ends the process.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO5.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                
                LM13.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;

                LineNo.Text = "#" + Mtd.MachineID;

                RefreshLanguage();

                xMenu.MenuLoad();

                FunBtn.SetButtonStatus();

                //顶部日期时间刷新
                Task TimeTask = new Task(() =>
                {
                    while (true)
                    {
                        // The task runs off the UI thread, so the text boxes are written through
                        // GridTime.Dispatcher.Invoke; without it WPF would throw a cross-thread
                        // exception. The display updates about once a second.
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime SystemTime = DateTime.Now;
                            EquipDate.Text = SystemTime.ToString("yyyy/MM/dd");
                            EquipTime.Text = SystemTime.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                TimeTask.Start();

                //注册业务层刷新工单事件. 刷新
                B_MainForm.RefreshWorkOrder += () =>
                {
                    // The business layer can raise this event from any thread;
                    // WorkOrderSechdule_Refresh does its own dispatching, so calling it directly
                    // is enough.
                    WorkOrderSechdule_Refresh();
                };

                // The first schedule fill runs on a task, so its database query does not hold up
                // the window while it loads.
                Task WorkOrderTask = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                WorkOrderTask.Start();

                //监测DB连接
                Task dbtk = new Task(() =>
                {
                    while (true)
                    {
                        // About every 1.1 s the connection is tested and DatabaseConnectionOK is
                        // inverted into MachineAlarm.DataBaseError, so the alarm panel bound to
                        // MachineAlarm shows the error while the check fails.
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(1100);
                    }
                });
                dbtk.Start();

                // The machine control is created and added to MasterScaleGrid only here; through
                // its RefreshSchedule event it can ask for the schedule list to be reloaded.
                ms = new SP_MLML_Machine();
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                MasterScaleGrid.Children.Add(ms);

                try
                {
                    ///////////////以下为供MODBUS指令使用的共用函数
                    //打开工单时，务必使现在的工单更新为新打开的工单.
                    if (Mtd.UseModbusInterface)
                    {
                        // The handler's object parameter is unused, but it lets the method be
                        // attached directly to this event. This inner try makes a failure here
                        // show its own message without skipping the rest of the load.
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

        private void RefreshLanguage()
        {
            // Texts are read from application resources each time this runs, so a later call after
            // a language change picks up the new strings. FindResource throws when a key is
            // missing.
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        /// <summary>
        /// Raised by the machine control in ms; the schedule is reloaded from the database.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            //刷新工单列表
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 工单计划 刷新
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // The list is queried on the calling thread, and only the control updates go through
            // the dispatcher. At most five rows are shown: 8 rows gives 5 slots filled; 3 rows
            // fills slots 0–2 and leaves the rest blank. Each WoSchedule child must be a
            // ucWoSchedule, and there must be at least as many children as rows shown, or the cast
            // or index fails. Errors are only logged.
            try
            {
                B_MainForm bl_mform = new B_MainForm();
                DataTable WorkOrderDT = bl_mform.GetWorkOrderList();

                int WorkOrderAmount = WorkOrderDT.Rows.Count > 5 ? 5 : WorkOrderDT.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                    {
                        //一旦刷新，先把工单计划数据初始化为""。
                        //再把最多5条工单赋值
                        for (int i = 0; i < WoSchedule.Children.Count; i++)
                        {
                            // Clearing every slot first blanks rows left over from a longer
                            // earlier list.
                            ucWoSchedule uwo = (ucWoSchedule)WoSchedule.Children[i];
                            uwo.C0Text = string.Empty;
                            uwo.C1Text = string.Empty;
                            uwo.C2Text = string.Empty;
                            uwo.BindData();
                        }

                        for (int i = 0; i < WorkOrderAmount; i++)
                        {
                            ucWoSchedule uwo = (ucWoSchedule)WoSchedule.Children[i];

                            // The first column is the one-based position: row 0 shows "1".
                            uwo.C0Text = (i + 1).ToString();
                            uwo.C1Text = WorkOrderDT.Rows[i]["WorkOrderNo"].ToString();
                            uwo.C2Text = WorkOrderDT.Rows[i]["BatchNum"].ToString();

                            //工单状态: 1未下发, 2生产中, 3已生产
                            switch (WorkOrderDT.Rows[i]["OrderState"].ToString())
                            {
                                case "3":
                                    uwo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Finished;
                                    break;
                                case "2":
                                    uwo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Running;
                                    break;
                                case "1":
                                    uwo.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Waiting;
                                    break;
                            }
                            uwo.BindData();
                        }
                    })
                );
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// What obj holds depends on MenuCode: a WorkOrderModel for WoBatchChanged, a work-order
        /// number for WorkingParameterChanged, and it is unused otherwise.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                //工单变更
                case "WoBatchChanged":
                    WorkOrderModel wo = (WorkOrderModel)(obj);
                    // TargetBatchNum is nullable and .Value is read, so the model must carry a
                    // target batch count or an InvalidOperationException is thrown.
                    ms.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value, true);
                    break;
                //配方设定 TankNo 发生变更时 
                case "TankNoChanged":
                    string workOrderNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                    // With no current work order the formula detail is not reloaded.
                    if (!string.IsNullOrEmpty(workOrderNo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(workOrderNo);
                    }
                    break;
                case "UserLogin":
                    // After a login the buttons are re-enabled or disabled for the new user.
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        //从菜单控件发出的语言切换消息
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            //界面关闭时结束整个Process.
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // The reset needs a Yes on the confirmation; the title and text come from
                // resources A600 and A601. Errors go to the console and file log, not to a message
                // box.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ConsoleAndFile);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                // Does nothing before the machine control exists.
                ms.AutoManual();
            }
        }

        //工单切换
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // A missing MachineType setting makes ToString throw, and the catch below shows
                // that as a message box.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return; //2018/3/20增加自动模式下不允许切单.

                B_MainForm bl_mform = new B_MainForm();
                // Only the first row of the next-order query is used. Example: current WO-A at
                // batch 3, first row WO-B with SortID 7 gives UpdateWorkOrderBatch("WO-A", 3,
                // false) and then UpdateSortIDForChaDan("WO-A", "WO-B", 7).
                DataTable WorkOrderDT = bl_mform.GetNextWorkOrder();

                string currentWorkOrderNo = string.Empty;
                string nextWorkOrderNo = string.Empty;
                int nextSortID = 0;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    currentWorkOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                // The checks run in order: a current order (A597), then a next order (A596). Each
                // failure shows a message and stops before anything is changed.
                if (string.IsNullOrEmpty(currentWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (WorkOrderDT.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                nextWorkOrderNo = WorkOrderDT.Rows[0]["WorkOrderNo"].ToString();
                // An empty or non-numeric SortID makes int.Parse throw FormatException, which is
                // shown by the catch.
                nextSortID = int.Parse(WorkOrderDT.Rows[0]["SortID"].ToString());


                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                // If ms is null, nothing is changed after the confirmation and no success message
                // appears.
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(currentWorkOrderNo, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    bl_mform.UpdateSortIDForChaDan(currentWorkOrderNo, nextWorkOrderNo, nextSortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        //工单坎单
        private void FunBtn_ClickKanDan()
        {
            // Unlike the switch above, there is no confirmation step. The target batch count is
            // set to the current batch both in the machine control (flag true) and in the
            // database: at current batch 4, the target becomes 4.
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return; //2018/3/20增加自动模式下不允许切单.

                string currentWorkOrderNo = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    currentWorkOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(currentWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                int currentBatch = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm bl_mform = new B_MainForm();

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(currentWorkOrderNo, currentBatch, true);
                    // The database update takes the batch count as a string, so the int is
                    // converted here.
                    bl_mform.UpdateTargetBatchNum(currentWorkOrderNo, currentBatch.ToString());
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
