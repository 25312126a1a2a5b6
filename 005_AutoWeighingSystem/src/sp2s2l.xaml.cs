/*
 * Runs the main weighing window: it binds its panels to shared real-time notify objects, then on
 * load starts background loops that update the clock every second, check the database every 1.1
 * seconds and refresh bucket stock every 5 seconds. The work-order schedule is loaded once at
 * startup. It is redrawn when the data layer, the production control or, if enabled, the Modbus
 * server raises a refresh event. Menu events and function buttons pass work on to the production
 * control created in Window_Loaded, and most handlers check that it exists first. Unloading the
 * window shuts down the whole application.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.UserControls;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Threading;
using System.Threading.Tasks;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Common.ModbusClass;
using static AutoWeighingSystem.UserControls.uc;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S2L.xaml 的交互逻辑
    /// </summary>
    public partial class SP2S2L : Window
    {
        /// <summary>
        /// Assigned in Window_Loaded to a new SP_MLML_Machine that is also placed in
        /// MasterScaleGrid; it stays null until then, which is why the handlers below test it
        /// before use.
        /// </summary>
        AutoWeighingSystem.Business.CustomMachine.CustomTemplate ms;

        /// <summary>
        /// Each panel's DataContext is a shared object in SystemClass.RealTimeValue, so the panels
        /// show whatever other code writes there; each scale shares its value object with its
        /// working-material panel, and HighMixer shares currentProductionNotify with the batch
        /// panel.
        /// </summary>
        public SP2S2L()
        {
            InitializeComponent();
            //主秤數據  
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            HighMixer.DataContext = SystemClass.RealTimeValue.currentProductionNotify;

            //副秤數據
            AssistantScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;

            //工單批次
            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;

            //報警消息數據 
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;

            //自動
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;

            // GetMaterialStock writes the three bucket and stock pairs into this object, which is
            // how the lack-material list receives its values.
            LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO5.TbStyle = UserControlStyles.DownSide;
                LM13.TbStyle = UserControlStyles.DownSide;

                //显示线体编号
                LineNo.Text = "#" + Common.Mtd.MachineID;
                //刷新所有標題語言文字
                RefreshLanguage();
                //顯示主秤副秤氣動小料倉數量
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                //載入選單
                xMenu.MenuLoad();
                //按钮初始化设置
                FunBtn.SetButtonStatus();


                //當前時間    
                Task taskCurrentTime = new Task(() =>
                {
                    // Loops for the life of the process on a pool thread, so the text is written
                    // through GridTime's Dispatcher, because WPF controls may only be changed on
                    // the thread that owns them.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = System.DateTime.Now;
                            EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                taskCurrentTime.Start();

                //工單日程表
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(() => { WorkOrderSechdule_Refresh(); });
                // The first load runs off the UI thread; WorkOrderSechdule_Refresh sends its own
                // control updates through the dispatcher, and the RefreshWorkOrder subscription
                // above handles later changes.
                Task taskWo = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                taskWo.Start();

                //檢測資料庫連接狀態
                Task taskCheckDatabaseConn = new Task(() =>
                  {
                      while (true)
                      {
                          Common.Mtd.TestDBConn();
                          // Turns the connection flag into the alarm flag, so the alarm panel
                          // bound to MachineAlarm follows the database state within about 1.1
                          // seconds.
                          SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                          System.Threading.Thread.Sleep(1100);
                      }
                  }
                  );
                taskCheckDatabaseConn.Start();
                //刷新默料桶

                Task GetLackMaterialStatus = new Task(() =>
                {
                    while (true)
                    {
                        // GetMaterialStock only starts a BackgroundWorker and returns at once, so
                        // this loop sets the pace of the refresh and does not wait for the query.
                        GetMaterialStock();
                        System.Threading.Thread.Sleep(5000);

                    }
                });
                GetLackMaterialStatus.Start();

                //初始化業務主控類別
                ms = new SP_MLML_Machine();
                // Refresh requests raised by the production control redraw the schedule through
                // ms_RefreshSchedule.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);

                //生產流程
                MasterScaleGrid.Children.Add(ms);

                // The inner try means a failure while hooking the Modbus event is reported on its
                // own; all earlier setup has already run by then.
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // The optional object parameter lets WorkOrderSechdule_Refresh serve
                        // directly as this handler, and the argument it receives is ignored.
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
                // A failure at any step shows its message and skips the steps after it; loops that
                // have already started keep running.
                MessageBox.Show(ex.Message);
            }
        }

        //刷新所有標題語言文字
        void RefreshLanguage()
        {
            // FindResource throws if a key is missing; during Window_Loaded the surrounding try
            // catches this, but the language-change handler has no try of its own.
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        /// <summary>
        /// Wraps the refresh for the control's RefreshSchedule event, which passes no argument.
        /// </summary>
        void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        //刷新工單日程表
        void WorkOrderSechdule_Refresh(object objs = null)
        {
            // Can be called from any thread: the query runs on the caller's thread, and only the
            // control updates go through WoSchedule's Dispatcher, where Invoke waits until they
            // finish.
            try
            {


                //工单日程表
                AutoScale.BLL.AWS.B_MainForm BLL = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = BLL.GetWorkOrderList();
                // At most five rows are shown. For example, 8 rows give j = 5 and 3 rows give j =
                // 3. WoSchedule must hold at least j children, all of type ucWoSchedule, or the
                // cast or index below throws.
                int j = dt.Rows.Count > 5 ? 5 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row's text is blanked first, so going from 5 orders to 2 leaves rows 3
                    // to 5 empty instead of showing old orders.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }
                    for (int i = 0; i < j; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // Chooses the row colour from OrderState; any other value leaves the
                        // colour the row already had.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3": wo.TbColor = WoScheduleColor.Finished; break;
                            case "2": wo.TbColor = WoScheduleColor.Running; break;
                            case "1": wo.TbColor = WoScheduleColor.Waiting; break;
                        }
                        wo.BindData();
                    }
                }));

            }
            catch (Exception ex)
            {
                // Failures, including a missing column, are only logged as data-access errors and
                // nothing is shown to the user.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DataAccess);
            }
        }


        //刷新默料報警
        void GetMaterialStock()
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    // The query and the field updates run on the worker's thread, and this method
                    // returns without waiting for them.
                    worker.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            //刷新值        
                            SystemClass.RealTimeValue.materialStockNotify.Dispose();
                            AutoScale.BLL.AWS.B_MaterialAndTanks BLL = new AutoScale.BLL.AWS.B_MaterialAndTanks();
                            DataSet ds = BLL.GetMaterialStock();
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                // Only the first three rows are used, with row i filling slot i+1;
                                // extra rows are ignored, and if there are fewer rows the later
                                // slots are not written.
                                switch (i)
                                {
                                    case 0:
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo1 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        // Parsing and formatting again normalises the stock text,
                                        // for example "12.50" becomes "12.5". A non-numeric value
                                        // throws, and the catch below stops filling the remaining
                                        // slots.
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock1 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 1:
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo2 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock2 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 2:
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo3 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock3 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DataAccess);
                        }
                    };
                    worker.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only failures while setting up or starting the worker reach this handler; errors
                // inside DoWork are logged by the inner catch.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Hardware);
            }
        }

        #region 既定義
        /// <summary>
        /// Handles menu notifications by their code, and unknown codes do nothing. obj carries a
        /// WorkOrderModel for WoBatchChanged and is passed on as text to UpdateFormulaDetail for
        /// WorkingParameterChanged.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "MaterialAndBucket":
                    // GetMaterialStock starts its own worker, so this Invoke only moves the start
                    // onto the list's thread.
                    LackMaterialList1.Dispatcher.Invoke(new Action(() =>
                    {
                        GetMaterialStock();
                    }));
                    break;
                case "WoBatchChanged":
                    // The cast throws InvalidCastException for any other type, and TargetBatchNum
                    // is nullable, so .Value throws when it has no value.
                    AutoScale.Model.WorkOrderModel wo = (AutoScale.Model.WorkOrderModel)obj;
                    ms.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value, true);
                    break;

                case "TankNoChanged":
                    string orderNo = string.Empty;
                    // The formula is reloaded only while an order is running; if there is no order
                    // number, nothing happens.
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) orderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(orderNo) && ms != null)
                    {
                        //修改罐重新加载配方到主秤
                        ms.UpdateFormulaDetail(orderNo);
                    }
                    break;
                case "UserLogin":
                    // After a login the button states and relay tank counts are redrawn, as they
                    // are on load.
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    //配方参数模块发生修改事件，修改名称为数量；所以此处自动称料通过更新参数模块重新加载配方信息；
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // Any language change redraws the headers; the menu code and argument are not used.
            RefreshLanguage();
        }
        #endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing this window ends the application, which also ends the endless background
            // loops.
            Application.Current.Shutdown();
        }

        #region 按鈕事件
        /// <summary>
        /// reset按鈕
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Only a Yes answer resets the control; No returns without touching it.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Task);
            }
        }

        /// <summary>
        /// 手動/自動切換按鈕
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }

        /// <summary>
        /// 查單按鈕
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // Does nothing when the MachineType setting is "1"; if the key is missing,
                // ToString throws and the catch shows the message.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                AutoScale.BLL.AWS.B_MainForm BLL = new AutoScale.BLL.AWS.B_MainForm();
                // The next order is fetched before the checks; its first row supplies the order
                // number and SortID that UpdateSortIDForChaDan uses to move the current order.
                DataTable dt = BLL.GetNextWorkOrder();
                string orderNo = string.Empty;
                string sortOrderNo = string.Empty;
                int sortID = 0;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) orderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(orderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                sortOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // int.Parse throws on a non-integer SortID, and the error is shown by the catch
                // below.
                sortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ms != null)
                {
                    // The control is updated first with false, where the KanDan button passes
                    // true. If the sort update then fails, the control keeps the change and the
                    // error is shown.
                    ms.UpdateWorkOrderBatch(orderNo, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    BLL.UpdateSortIDForChaDan(orderNo, sortOrderNo, sortID);

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 看單按鈕
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                string orderNo = string.Empty;
                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) orderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(orderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                // The current batch is stored as the target, so an order on batch 3 gets a target
                // batch number of 3, both in the control and in the database.
                int batchNum = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                AutoScale.BLL.AWS.B_MainForm BLL = new AutoScale.BLL.AWS.B_MainForm();

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(orderNo, batchNum, true);
                    BLL.UpdateTargetBatchNum(orderNo, batchNum.ToString());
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
