/*
 * Drives the main monitoring window of the weighing line. The constructor binds its display
 * controls to the shared notify objects in SystemClass.RealTimeValue, so background code updates
 * the screen by changing those objects. Window_Loaded sets the layout and starts endless
 * background loops for the clock and the database check. It then creates the process-control
 * element `ms` and, if configured, the packing scale `ps`, and subscribes work-order refreshes to
 * several event sources. WorkOrderSechdule_Refresh reads the work-order list and fills up to six
 * schedule slots through the Dispatcher. Menu, button and key handlers mostly forward to `ms`, so
 * they check it for null first.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Data;
using AutoWeighingSystem.Business.CustomMachine;
using Common;
using System.Linq;
using System.Collections;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1LAC.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1LAC : Window
    {
        /// <summary>
        /// Process-control element created in Window_Loaded, either the liquid-section variant or
        /// the other one; it stays null until then, or if loading fails before that step.
        /// </summary>
        CustomTemplate ms;
        /// <summary>
        /// Created only when Common.Mtd.PackingScaleExist is true; every use outside Window_Loaded
        /// is guarded by that same flag or reached through a menu code.
        /// </summary>
        ucPackingScale ps;
        /// <summary>
        /// Only wires data contexts and bindings here; controls, tasks and event hooks that need
        /// the loaded window are set up in Window_Loaded.
        /// </summary>
        public SP1S1LAC()
        {
            InitializeComponent();
            // Each control gets a shared RealTimeValue object as its DataContext, so property
            // changes raised on those objects reach the screen without code in this window.
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
            dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            //混炼段1密炼机数据绑定
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new Binding() { Path = new PropertyPath("Temperature"), Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            // Each Binding captures the CurrentProcess object held at construction time as its
            // Source. These setpoint bindings follow property changes on that instance, but a
            // later replacement of processNotify.CurrentProcess would not be seen.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new Binding() { Path = new PropertyPath("Pressure"), Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new Binding() { Path = new PropertyPath("Speed"), Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new Binding() { Path = new PropertyPath("MixingTime"), Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            // Actual mixer values come from mixerRealTimeParameterNotify and sit beside the
            // setpoints above on the same BanburyMonitor control.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new Binding() { Path = new PropertyPath("Temperature"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际温度
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new Binding() { Path = new PropertyPath("Pressure"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际压力
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new Binding() { Path = new PropertyPath("Speed"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际转速
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new Binding() { Path = new PropertyPath("Time"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际混炼时间
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new Binding() { Path = new PropertyPath("Current"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际电流
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new Binding() { Path = new PropertyPath("Power"), Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });//实际功率

            // Door and ram position flags are read from mixerStateNotify, the same source as the
            // control-mode binding below.
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new Binding() { Path = new PropertyPath("OpenDischargeDoorEnough"), Source = SystemClass.RealTimeValue.mixerStateNotify });//排料门状态
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new Binding() { Path = new PropertyPath("FeedingDoorOpenEnough"), Source = SystemClass.RealTimeValue.mixerStateNotify });//入胶口状态
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new Binding() { Path = new PropertyPath("TopRamUpEnough"), Source = SystemClass.RealTimeValue.mixerStateNotify });//上顶栓状态

            BindingOperations.SetBinding(BanburyControlState, ucBanburyControlState.xControlState, new Binding() { Path = new PropertyPath("MixerControlMode"), Source = SystemClass.RealTimeValue.mixerStateNotify });//控制模式

            // Bound to the whole processNotify object rather than to one of its per-process
            // sub-objects.
            ucBanburyWorkOrderBatch.DataContext = SystemClass.RealTimeValue.processNotify;

            SystemScaleFeedState.DataContext = SystemClass.RealTimeValue.systemParametersNotify;
        }

        /// <summary>
        /// The steps run in order inside one try block, so an exception at any step skips all later
        /// ones; for example, a failure in MenuLoad leaves `ms` null and starts no background
        /// tasks.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;

                // Shows the configured machine number, prefixed with "#".
                LineNo.Text = "#" + Common.Mtd.MachineID;

                RefreshLanguage();

                // Without a rubber scale, column 0 gets a zero star share and column 2 a one-star
                // share, so the scale area space moves away from the hidden rubber scale controls.
                if (!Common.Mtd.RubberScaleExist)//胶料秤不存在
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }

                //菜单栏加载
                xMenu.MenuLoad();//载入菜单栏

                // Button states are set once here and again after a "UserLogin" menu event.
                FunBtn.SetButtonStatus();

                // Runs on a thread-pool thread with no exit condition. Dispatcher.Invoke marshals
                // each text update onto the UI thread, and the one-second sleep sets the refresh
                // rate.
                Task tDateTime = new Task(() =>//时间状态灯
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dateNow = DateTime.Now;
                            EquipDate.Text = dateNow.ToString("yyyy/MM/dd");
                            EquipTime.Text = dateNow.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                tDateTime.Start();

                // Static event on B_MainForm; the handler runs on whatever thread raises it, which
                // is acceptable because WorkOrderSechdule_Refresh marshals its own UI writes.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                // The first schedule fill runs off the UI thread, so the database query does not
                // block window loading.
                Task refreshWO = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                refreshWO.Start();

                // Every ten seconds the connection is tested, and the alarm flag is set to the
                // negation of DatabaseConnectionOK, so a lost connection raises DataBaseError on
                // the next pass.
                Task tDBState = new Task(() =>//监控数据库状态
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();

                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                tDBState.Start();

                #region 生产机型控制调用程序
                // The liquidSection setting picks which CustomTemplate subclass runs production.
                // Both are added to MasterScaleGrid as visual children, so the chosen one also
                // forms part of the screen.
                if (SystemClass.SystemSetting.liquidSection)//液体称重
                {
                    ms = new SP_ML_RMachineProcessControl();
                }
                else
                {
                    ms = new SSRMachineProcessControl();
                }
                // Lets the process control ask this window to reload the work-order schedule.
                ms.RefreshSchedule += ms_RefreshSchedule;
                MasterScaleGrid.Children.Add(ms);

                // The packing scale control is added collapsed. After each UpdateWorkBatch raised
                // by `ms`, its mixer schedule is refreshed.
                if (Common.Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                    ms.UpdateWorkBatch += () =>
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    };
                }
                #endregion

                // The separate rubber scale window opens only when more than one screen exists. It
                // fills the working area of the first non-primary screen found; if no such screen
                // is returned, the window is never shown.
                if (Common.Mtd.RubberScaleExist)//胶料秤存在
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale win1 = new WinRubberScale(0);
                        //找到非主显示器
                        var secondary = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (secondary != null)
                        {
                            var r = secondary.WorkingArea;
                            win1.Top = r.Top;
                            win1.Left = r.Left;
                            win1.Width = secondary.WorkingArea.Width;
                            win1.Height = secondary.WorkingArea.Height;
                            //标记：方便定位 看不见bug  
                            ArrayList msg = new ArrayList();
                            msg.Add(string.Format("top{0}", r.Top));
                            msg.Add(string.Format("Left{0}", r.Left));
                            msg.Add(string.Format("Width{0}", secondary.WorkingArea.Width));
                            msg.Add(string.Format("Height{0}", secondary.WorkingArea.Height));
                            Log.GetIns().WriteReadmeLog(msg, Log.LogType.AlarmLog, "wh");
                            win1.Show();
                        }
                    }
                }
                #region modbus
                // Has its own try block, so a failure while hooking the Modbus event shows a
                // message without reaching the outer catch.
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // WorkOrderSechdule_Refresh takes an optional object parameter, which lets
                        // it fit this delegate and still be called with no argument elsewhere.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                #endregion

            }
            catch (Exception err)
            {
                // Any earlier step that throws ends loading with only this message box.
                MessageBox.Show(err.Message);
            }
        }

        #region 密炼机工作状态
        /// <summary>
        /// 多语言刷新
        /// </summary>
        private void RefreshLanguage()
        {
            // FindResource reads the current language's strings, so calling this again after a
            // language switch rewrites all these headers.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            //工作物料
            WorkingMaterial1.BindTitle();

            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();//物料编号
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();//设定值
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();//实际值

            // The header style depends on the length of the translated "ActualValue" text: a
            // 6-character text selects "s4", and a 4-character text selects "s3".
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            else
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
        }

        /// <summary>
        /// 刷新工单列表
        /// </summary>
        void ms_RefreshSchedule()
        {
            // Forwards the RefreshSchedule event from `ms`.
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新工单列表
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // Can run on any thread: the database query runs on the caller's thread, and only the
            // slot updates are marshalled through Dispatcher.Invoke, which runs inline when the
            // caller is already on the UI thread.
            try
            {

                AutoScale.BLL.AWS.B_MainForm b_MainForm = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = b_MainForm.GetWorkOrderList();
                // At most six rows are shown; for example, 9 rows give totalNum 6, while 4 rows
                // give 4 and leave slots 5 and 6 blank. WoSchedule must hold at least totalNum
                // ucWoSchedule children for the casts below.
                int totalNum = (dt.Rows.Count > 6 ? 6 : dt.Rows.Count);


                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing every slot first stops a shorter list from leaving old entries in
                    // the slots beyond it. TbColor is not touched here, so a slot keeps its last
                    // colour until it is filled again.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }

                    for (int i = 0; i < totalNum; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        // Slot numbers are 1-based positions in the returned order.
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // An OrderState other than these three leaves TbColor as it was.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3"://已完成
                                wo.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2"://正在运行
                                wo.TbColor = WoScheduleColor.Running;
                                break;
                            case "1"://等待中
                                wo.TbColor = WoScheduleColor.Waiting;
                                break;
                        }
                        wo.BindData();
                    }
                }));

                // Runs after the UI update on the caller's thread, not inside the Invoke.
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                // Failures are only written to the database log; the slots keep whatever state
                // they reached.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DatabaseLog);
            }
        }

        #region 操作控件事件
        /// <summary>
        /// 1、菜单栏切换事件
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            // Each case casts obj to the type it expects; a mismatched object throws
            // InvalidCastException, which nothing here catches.
            switch (MenuCode)//当obj：xxx时都应该进入此事件
            {
                case "WoBatchChanged":
                    AutoScale.Model.WorkOrderModel woModel = (AutoScale.Model.WorkOrderModel)obj;
                    // TargetBatchNum is nullable, and .Value throws if the model carries no target
                    // batch.
                    ms.UpdateWorkOrderBatch(woModel.WorkOrderNo, woModel.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    // Uses currentProductionNotify, unlike the ChaDan and KanDan handlers, which
                    // read processNotify; nothing is done while that work order is empty or `ms`
                    // is not yet created.
                    string woNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        woNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                    if (!string.IsNullOrEmpty(woNo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(woNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // The event's object is converted to text and passed as the work-order
                        // number, in the same way TankNoChanged passes woNo.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// 2、多语言切换事件
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts the whole application down, which also ends the endless
            // task loops, because they run on background pool threads.
            Application.Current.Shutdown();
        }
        /// <summary>
        /// 系统复位
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Only a Yes answer continues; any exception from the reset is logged to the check
                // log instead of being shown.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question)
              == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
                        // Called on the UI thread here, so its Dispatcher.Invoke runs inline.
                        WorkOrderSechdule_Refresh();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.CheckLog);
            }
        }
        /// <summary>
        /// 自动模式
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                // Does nothing before `ms` exists.
                ms.AutoManual();
            }
        }
        /// <summary>
        /// 炒单
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // Returns silently when the MachineType setting is "1". A missing setting makes
                // ToString throw, and the catch below shows that message.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                AutoScale.BLL.AWS.B_MainForm b_MainForm = new AutoScale.BLL.AWS.B_MainForm();
                // Only the first returned row is used as the next work order.
                DataTable dt = b_MainForm.GetNextWorkOrder();
                string woNo = string.Empty;
                string nextWoNo = string.Empty;
                int sortId = 0;
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                    woNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(woNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                nextWoNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // int.Parse throws if SortID is not an integer, and the catch shows that message.
                sortId = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    // The process control is updated first with the current batch and a false
                    // flag, then the database sort order is updated from the current work order,
                    // the next one and the next one's SortID. With `ms` null, neither step runs
                    // and no message is shown.
                    ms.UpdateWorkOrderBatch(woNo, SystemClass.RealTimeValue.processNotify.CurrentBatch, false);

                    b_MainForm.UpdateSortIDForChaDan(woNo, nextWoNo, sortId);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 看单
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string woNo = string.Empty;
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                    woNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(woNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // The current batch becomes the target batch; for example, batch 7 is sent to `ms`
                // as 7 and to the database as "7".
                int batchNum = SystemClass.RealTimeValue.processNotify.CurrentBatch;

                AutoScale.BLL.AWS.B_MainForm b_MainForm = new AutoScale.BLL.AWS.B_MainForm();
                if (ms != null)
                {
                    // Memory is updated before the database, so a database failure after this line
                    // leaves `ms` already changed, and the catch then shows the error.
                    ms.UpdateWorkOrderBatch(woNo, batchNum, true);
                    b_MainForm.UpdateTargetBatchNum(woNo, batchNum.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 工单管理

        /// <summary>
        /// Uses the same confirmation text as the system reset, but calls OnMixerReset and does not
        /// reload the work-order schedule.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question)
              == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.OnMixerReset();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.CheckLog);
            }
        }

       

        #endregion

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // F8 opens a modal manual-barcode dialog only once `ms` exists. The dialog's
                // completion event is subscribed on each new dialog instance and feeds `ms`
                // directly.
                case Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode mb = new ManualBarcode();
                        mb.manualBarcodeComplete += ms.ManualBarcode_DataReceived;
                        mb.ShowDialog();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
