/*
 * Operator main window for a weighing and mixing line. The constructor binds the on-screen
 * controls to shared real-time objects in SystemClass.RealTimeValue, so values updated elsewhere
 * show up through WPF bindings. Window_Loaded sets up the layout, starts endless background loops
 * for the clock and the database check, and picks a process-control template (ms). It can also add
 * a packing view (ps) and open a rubber-scale window on a second monitor, and it hooks several
 * events to the work-order schedule refresh. Menu clicks, function buttons and the F8 key mostly
 * forward to ms, which stays null until Window_Loaded has created it.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using Common;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AutoWeighingSystem.Business.CustomMachine;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP3S1LAC.xaml 的交互逻辑
    /// </summary>
    public partial class SP3S1LAC : Window
    {
        //包装信息画面
        ucPackingScale ps;
        /// <summary>
        /// Process-control template created in Window_Loaded; several handlers check it for null
        /// before forwarding to it.
        /// </summary>
        CustomTemplate ms;

        /// <summary>
        /// Only wires data contexts and bindings; no data is loaded here, and the bound objects are
        /// the shared instances that other code keeps updating.
        /// </summary>
        public SP3S1LAC()
        {
            InitializeComponent();

            //连接到实时数值、报警及运行消息对象
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            // Each material panel uses the same real-time object as its scale (host, deputy,
            // liquid), so the panel and the scale display always show the same scale's data.
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;

            AssistantScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;

            LiquidScale.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;
            WorkingMaterial3.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;

            ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;

            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;

            //胶料投料清单
            dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

            // Set-point values come from the current process step's object, while the actual
            // values below come from the mixer's live parameters; Source pins each binding to the
            // object held at this moment, so the property path is only read from that instance.
            BanburyMonitor.SetBinding(ucBanburyMonitor.xSetTemp, new Binding("Temperature")
            {
                Source = SystemClass.RealTimeValue.processNotify.CurrentProcess
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xSetPressure, new Binding("Pressure")
            {
                Source = SystemClass.RealTimeValue.processNotify.CurrentProcess
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xSetSpeed, new Binding("Speed")
            {
                Source = SystemClass.RealTimeValue.processNotify.CurrentProcess
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xSetTime, new Binding("MixingTime")
            {
                Source = SystemClass.RealTimeValue.processNotify.CurrentProcess
            });
            // Actual temperature, pressure, speed, time, current and power all read from
            // mixerRealTimeParameterNotify; note that actual time binds "Time" while the set value
            // binds "MixingTime".
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActTemp, new Binding("Temperature")
            {
                Source =SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActPressure, new Binding("Pressure")
            {
                Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActSpeed, new Binding("Speed")
            {
                Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActTime, new Binding("Time")
            {
                Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActCurrent, new Binding("Current")
            {
                Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });
            BanburyMonitor.SetBinding(ucBanburyMonitor.xActPower, new Binding("Power")
            {
                Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify
            });

            // Door and ram position indicators read their flags from mixerStateNotify.
            BanburyState.SetBinding(ucBanburyState.xPaiLiao, new Binding("OpenDischargeDoorEnough")
            {
                Source = SystemClass.RealTimeValue.mixerStateNotify
            });
            BanburyState.SetBinding(ucBanburyState.xRuJiaoMen, new Binding("FeedingDoorOpenEnough")
            {
                Source = SystemClass.RealTimeValue.mixerStateNotify
            });
            BanburyState.SetBinding(ucBanburyState.xShangDingShuan, new Binding("TopRamUpEnough")
            {
                Source = SystemClass.RealTimeValue.mixerStateNotify
            });


            // The control-mode display reads MixerControlMode from the same mixer state object as
            // the door and ram flags.
            BanburyControlState.SetBinding(ucBanburyControlState.xControlState, new Binding("MixerControlMode")
            {
                Source = SystemClass.RealTimeValue.mixerStateNotify
            });

            // Gets the whole processNotify object as context, unlike the mixer process rows, which
            // each take one of its three work-order process objects.
            ucBanburyWorkOrderBatch.DataContext = SystemClass.RealTimeValue.processNotify;

            // Feed state display context is the shared system parameters object.
            SystemScaleFeedState.DataContext = SystemClass.RealTimeValue.systemParametersNotify;
        }

        /// <summary>
        /// Everything runs inside one try, so an exception in any step skips all later steps
        /// (templates, packing view, second screen, Modbus hook) and is only shown in a message
        /// box.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Style settings for specific schedule rows; these are applied before the first
                // schedule refresh fills them.
                WO6.TbStyle = UserControlStyles.DownSide;

                
                MixerProcess1.TbColor= WoScheduleColor.Running;
                MixerProcess3.TbStyle= UserControlStyles.DownSide;


                // Shows the machine number with a "#" prefix, e.g. MachineID 3 gives "#3".
                LineNo.Text = "#" + Mtd.MachineID;

                // Headers are set before the templates are added, so the first display already
                // uses the current language resources.
                RefreshLanguage();
                // Without a rubber scale, its grid column gets zero star width so the remaining
                // columns take the space, and both rubber controls are hidden.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }
                xMenu.MenuLoad();
                // Button states are set once at load; the "UserLogin" menu code sets them again
                // later.
                FunBtn.SetButtonStatus();
                //机台,Running,time
                Task taskLine = new Task(() =>
                {
                    while (true)
                    {
                        // The loop runs off the UI thread, so text boxes are only touched through
                        // Dispatcher.Invoke; Invoke waits for the UI thread, so each tick finishes
                        // before the one-second sleep.
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime result = DateTime.Now;
                            // Date as year/month/day and time in 24-hour form (HH), rebuilt from
                            // the clock every second.
                            EquipDate.Text = result.ToString("yyyy/MM/dd");
                            EquipTime.Text = result.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                // The loop has no exit condition and keeps running for the whole process lifetime.
                taskLine.Start();

                // Subscribes to a static event, so refresh requests raised through B_MainForm
                // reach this window's schedule.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                // The first schedule load runs on a background task; the method itself marshals
                // its UI changes to the dispatcher.
                Task task = new Task(() => { WorkOrderSechdule_Refresh(); });
                task.Start();

                //数据库连接检查
                Task task3 = new Task(() =>
                {
                    while (true)
                    {
                        // Every 10 seconds the connection is tested and the alarm flag is set to
                        // the inverse of DatabaseConnectionOK, so the alarm clears by itself once
                        // the connection works again.
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                task3.Start();


                //打开车间称重界面
                #region

                if (SystemClass.SystemSetting.liquidSection)
                {
                    //开炼机（双液体称）
                    ms = new SP_ML_RMachineProcessControl();
                }
                else
                {
                    // Used when liquidSection is off; with it on, the liquid-section template is
                    // chosen instead.
                    ms = new SSRMachineProcessControl();
                }

                // The template can ask for a schedule reload through this event, which ends in
                // WorkOrderSechdule_Refresh.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);

                // The template is placed into MasterScaleGrid, the same grid that may later also
                // hold the packing view.
                MasterScaleGrid.Children.Add(ms);

                #endregion

                //打开包装界面
                #region

                if (Mtd.PackingScaleExist)
                {
                    // Created only when a packing scale exists; code that calls ps relies on this
                    // flag being set.
                    ps = new ucPackingScale();

                    MasterScaleGrid.Children.Add(ps);

                    // Collapsed, so it takes no layout space next to the template; the template's
                    // UpdateWorkBatch event is still wired to it just below.
                    ps.Visibility = System.Windows.Visibility.Collapsed;

                    //刷新混炼机工单/胶料排班
                    ms.UpdateWorkBatch += new CustomTemplate.WorkBatchEventArgs(() => { ps.UpdateMixerWorkOrderSchedule(); });

                }

                #endregion

                //双屏胶料显示
                if (Mtd.RubberScaleExist)
                {
                    // The rubber-scale window only opens when more than one monitor is attached.
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale wrs = new WinRubberScale(0);

                        // Takes the first non-primary screen; if none is found, no window is
                        // opened.
                        System.Windows.Forms.Screen scr = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (scr != null)
                        {
                            System.Drawing.Rectangle screen = scr.WorkingArea;

                            wrs.Top = screen.Top;
                            wrs.Left = screen.Left;
                            // Uses the working area, so the window fills the monitor minus taskbar
                            // space.
                            wrs.Width = scr.WorkingArea.Width;
                            wrs.Height = scr.WorkingArea.Height;

                            ArrayList Params1 = new ArrayList();
                            Params1.Add(string.Format("top{0}", screen.Top));
                            Params1.Add(string.Format("Left{0}", screen.Left));
                            Params1.Add(string.Format("Width{0}", scr.WorkingArea.Width));
                            Params1.Add(string.Format("Height{0}", scr.WorkingArea.Height));

                            // Writes the chosen position and size to the log, tagged with the
                            // Error log type.
                            Log.GetIns().WriteReadmeLog(Params1, Log.LogType.Error,"wh");

                            // Opened non-modally, so it stays open beside this window.
                            wrs.Show();
                        }
                    }
                }

                #region "MODBUS"
                // Has its own try, so a failure while hooking Modbus shows its own message.
                try
                {
                    //当modbus自定义功能码要求刷新工单时，刷新主界面的工单排班。
                    if (Mtd.UseModbusInterface)
                    {
                        // The Modbus event passes an argument, which is why
                        // WorkOrderSechdule_Refresh takes an optional object parameter that it
                        // never reads.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 刷新当前界面中文显示
        /// </summary>
        private void RefreshLanguage()
        {
            // FindResource throws if a key is missing from the application resources; the caller's
            // try then stops the rest of Window_Loaded.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
            WorkingMaterial3.BindTitle();

            // Column indexes 0 to 2 assume the grid defines at least three columns in that order.
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // Header style depends on the length of the translated "ActualValue" text: a text of,
            // say, 12 characters is longer than 4 and gives s5; 4 or fewer gives s4.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s5");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
        }
        /// <summary>
        /// 刷新工单排班
        /// </summary>
        void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }
        /// <summary>
        /// Called from the UI thread and from background tasks; the database query runs on the
        /// caller's thread and only the control updates go through the dispatcher.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetWorkOrderList();

                // Shows at most six orders: 9 rows give 6, 4 rows give 4, and the remaining rows
                // stay blank.
                int rowcount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is cleared first, so rows filled by an earlier refresh with more
                    // orders do not keep stale text.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }
                    for (int i = 0; i < rowcount; i++)
                    {
                        // Indexes up to rowcount assume WoSchedule holds at least that many
                        // ucWoSchedule children; a cast or index error is caught below and logged.
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];

                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // State "3" means finished, "2" running and "1" waiting; any other value
                        // keeps the row's previous color, because the clearing loop does not reset
                        // colors.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3": wo.TbColor = WoScheduleColor.Finished; break;
                            case "2": wo.TbColor = WoScheduleColor.Running; break;
                            case "1": wo.TbColor = WoScheduleColor.Waiting; break;
                        }
                        wo.BindData();
                    }
                }));

                //刷新包装界面工单排班
                if (Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                // Errors from the query, the UI update or the packing refresh are logged only,
                // with no message to the operator.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Business);
            }
        }
        /// <summary>
        /// 菜单加载
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            // Dispatches on the menu's string code; unknown codes do nothing.
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel wmt = (WorkOrderModel)obj;
                    // The target batch count is cast to int before being passed to the template,
                    // with true as the flag.
                    ms.UpdateWorkOrderBatch(wmt.WorkOrderNo, (int)wmt.TargetBatchNum, true);
                    break;
                case "StartPacking":
                    // The work order taken from obj is sent to the packing view with false as the
                    // flag.
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);

                    break;
                case "TankNoChanged":
                    //刷新机台参数
                    string ctWoNo = string.Empty;
                    // A null work order number becomes empty, so the IsNullOrEmpty check below
                    // also covers null.
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        ctWoNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                    if (!string.IsNullOrEmpty(ctWoNo) && ms != null)
                    {
                        // Reloads formula details for the current production order when the tank
                        // number changes.
                        ms.UpdateFormulaDetail(ctWoNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged"://选择工艺参数
                    if (ms != null)
                    {
                        // Passes obj's string form straight to the template; a null obj would
                        // throw here, since this handler has no try.
                        ms.UpdateFormulaDetail( obj.ToString());
                    }
                    break;
            }
        }
        /// <summary>
        /// 菜单换语言
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // Runs the same header refresh as at load, so texts follow the newly selected
            // language.
            RefreshLanguage();
        }
        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the whole application, including the endless
            // background loops.
            Application.Current.Shutdown();
        }
        /// <summary>
        /// 系统复位功能按钮事件
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Only Yes goes on; MessageBoxButton.YesNo can only return Yes or No.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        // After the system reset, the schedule is reloaded so the displayed order
                        // states match the database.
                        ms.SystemReset();

                        WorkOrderSechdule_Refresh();
                    }
                }
                else return;
            }
            catch (Exception ex)
            {
                // Errors are logged with the Serial log type and not shown.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Serial);
            }

        }
        /// <summary>
        /// 自动手动切换
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                // Mode switching happens only inside the template; this window only forwards the
                // click.
                ms.AutoManual();
            }
        }
        /// <summary>
        /// 工单拆分
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // MachineType "1" turns this function off; a missing setting makes ToString throw,
                // and the catch below shows the message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                B_MainForm b = new B_MainForm();
                // Fetches the next queued order, whose WorkOrderNo and SortID are used below.
                DataTable dt1 = b.GetNextWorkOrder();
                string workOrderNo = string.Empty;
                string afterWoNo = string.Empty;
                int sortId = 0;

                // Takes the order number from processNotify, while the merge handler below reads
                // it from currentProductionNotify.
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)

                    workOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                // With no next order, the operator gets a message and nothing changes.
                if (!(dt1.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                afterWoNo = dt1.Rows[0]["WorkOrderNo"].ToString();
                // int.Parse throws on a non-numeric SortID; the catch shows the exception text.
                sortId = int.Parse(dt1.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    // The template gets the current order with its current batch and false as the
                    // flag, and then the sort order in the database is updated using the next
                    // order's number and SortID.
                    ms.UpdateWorkOrderBatch(workOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch, false);

                    b.UpdateSortIDForChaDan(workOrderNo, afterWoNo, sortId);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 工单合并
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                // Same MachineType gate as the split handler.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string workOrderNo = string.Empty;

                if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)

                    workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // The current batch becomes the new target: for example, an order at batch 4 gets
                // its target set to 4, both in the template (flag true) and, as text, in the
                // database.
                int cbatch = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm b = new B_MainForm();

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(workOrderNo, cbatch, true);
                    b.UpdateTargetBatchNum(workOrderNo, cbatch.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same confirmation as the system reset, but this one only resets the mixer
                // through the template and does not reload the schedule.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.OnMixerReset();
                    }
                }
                else return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Serial);
            }
        }

        /// <summary>
        /// Only F8 is handled; all other keys fall through.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F8:
                  
                    if (ms != null)
                    {
                        ManualBarcode mb = new ManualBarcode();
                        // A new dialog is created on each press, and its completion event sends
                        // the entered barcode to the template; ShowDialog blocks until the dialog
                        // closes.
                        mb.manualBarcodeComplete += new ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                        mb.ShowDialog();
                    }
                   
                    break;
                default:
                    break;

            }
        }
    }
}
