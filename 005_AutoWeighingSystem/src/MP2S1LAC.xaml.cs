/*
 * Code-behind for a WPF station window that displays and drives a mixer with its weighing scales.
 * The constructor binds each display control to shared objects on RealTimeValue, so the controls
 * update as those objects change. Window_Loaded then sets the layout for the configured scale mode
 * and starts endless background loops for the clock, the database check and, with MES, polling of
 * the work order list. It also creates the process controller held in `ms` and hosts it in
 * MasterScaleGrid. WorkOrderSechdule_Refresh redraws the six-row work order table; it runs from
 * startup, controller, menu, Modbus and timer paths. Menu, button and key handlers hand their work
 * to `ms`, which stays null until Window_Loaded has run.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using Common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CustomTemplate = AutoWeighingSystem.Business.CustomMachine.CustomTemplate;

namespace AutoWeighingSystem
{
    /// <summary>
    /// mp2s1lac.xaml 的交互逻辑
    /// </summary>
    public partial class MP2S1LAC : Window
    {
        /// <summary>
        /// Process controller, created in Window_Loaded as a TRSProcessControl or a ProcessControl;
        /// most handlers check it for null because events can arrive before it exists.
        /// </summary>
        CustomTemplate ms;
        StationState ss;
        /// <summary>
        /// Packing scale control, created only when PackingScaleExist is set; code that uses it
        /// must be reached only under that same flag.
        /// </summary>
        UserControls.ucPackingScale ps;
        public MP2S1LAC()
        {
            InitializeComponent();
            // The main scale and the first material panel share HostRealTimeValue, while the
            // assistant scale and the second panel share DeputyRealTimeValue, so each pair always
            // shows the same scale's data.
            MasterScale.DataContext = RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = RealTimeValue.HostRealTimeValue;
            AssistantScale.DataContext = RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = RealTimeValue.DeputyRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = RealTimeValue.MachineAlarm;
            FunBtn.DataContext = RealTimeValue.autoNotify;
            RubberScale.DataContext = RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = RealTimeValue.currentRubberNotify;
            MixerProcess1.DataContext = RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = RealTimeValue.processNotify.workOrderProcessNotify3;
            dgRubberlist.DataContext = RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = RealTimeValue.currentRubberNotify;
            rubberGridCurrent.DataContext = RealTimeValue.currentRubberNotify;
            // Set values come from the object in processNotify.CurrentProcess, actual values from
            // mixerRealTimeParameterNotify. Because Source is an object reference taken here, each
            // binding follows that particular object.
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new System.Windows.Data.Binding("Temperature") { Source = RealTimeValue.processNotify.CurrentProcess });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new System.Windows.Data.Binding("Pressure") { Source = RealTimeValue.processNotify.CurrentProcess });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new System.Windows.Data.Binding("Speed") { Source = RealTimeValue.processNotify.CurrentProcess });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new System.Windows.Data.Binding("MixingTime") { Source = RealTimeValue.processNotify.CurrentProcess });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new System.Windows.Data.Binding("Temperature") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new System.Windows.Data.Binding("Pressure") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new System.Windows.Data.Binding("Speed") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new System.Windows.Data.Binding("Time") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new System.Windows.Data.Binding("Current") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new System.Windows.Data.Binding("Power") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            // The door and ram indicators and the control mode read flags from mixerStateNotify.
            System.Windows.Data.BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new System.Windows.Data.Binding("OpenDischargeDoorEnough") { Source = RealTimeValue.mixerStateNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new System.Windows.Data.Binding("FeedingDoorOpenEnough") { Source = RealTimeValue.mixerStateNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new System.Windows.Data.Binding("TopRamUpEnough") { Source = RealTimeValue.mixerStateNotify });
            System.Windows.Data.BindingOperations.SetBinding(BanburyControlState, ucBanburyControlState.xControlState, new System.Windows.Data.Binding("MixerControlMode") { Source = RealTimeValue.mixerStateNotify });
            // The batch panel takes the whole processNotify as its context, not one of its
            // sub-objects.
            ucBanburyWorkOrderBatch.DataContext = RealTimeValue.processNotify;
            SystemScaleFeedState.DataContext = RealTimeValue.systemParametersNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styles are fixed in code before data arrives: the last schedule row and the
                // third process row use the down-side style, and the first process row is coloured
                // as running.
                WO6.TbStyle = UserControlStyles.DownSide;//最後工單期序為向下
                MixerProcess3.TbStyle = UserControlStyles.DownSide;//班次要求生產的配方與工單期序為向下
                MixerProcess1.TbColor = WoScheduleColor.Running;
                // The machine ID is shown with a leading '#', so an ID of 3 shows as "#3".
                LineNo.Text = "#" + Common.Mtd.MachineID;
                // Headers are localised first so that the controls built after this point start
                // with current texts.
                RefreshLanguage();
                MasterScale.ShowRelayTankValue();//初始化顯示貯罐秤桶號
                AssistantScale.ShowRelayTankValue();//初始化顯示貯罐秤桶號
                //沒有四秤模式
                if (!Common.Mtd.RubberScaleExist)
                {
                    // Without the rubber scale, column 0 gets zero width and columns 1, 3 and 5
                    // get one star each. They therefore split the freed width equally, while
                    // columns 2 and 4 keep their XAML sizes.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }
                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();
                // The clock loop never ends. It marshals each update through Dispatcher.Invoke
                // because the text blocks belong to the UI thread, and Invoke blocks the loop
                // until the update has run.
                Task t = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime datetime = DateTime.Now;
                            EquipDate.Text = datetime.ToString("yyyy/MM/dd");
                            EquipTime.Text = datetime.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                t.Start();
                //工單調整後重新刷新下方顯示
                B_MainForm.RefreshWorkOrder += () =>
                {
                    WorkOrderSechdule_Refresh();
                };
                //初始化工單數據
                Task tWo = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                tWo.Start();
                // Every 10 seconds the connection is tested and the inverse of
                // DatabaseConnectionOK goes into the alarm object, which AlarmMsg shows through
                // its binding.
                Task tStatus = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10 * 1000);
                    }
                });
                tStatus.Start();
                //根據配置Common.Mtd.UseConstantTempMixing判断使用TRSProcessControl还是ProcessControl
                if (Common.Mtd.UseConstantTempMixing)
                {
                    ms = new TRSProcessControl();
                }
                else
                {
                    ms = new ProcessControl();
                }
                // Events from the controller that change the schedule redraw the work order table.
                ms.RefreshSchedule += ms_RefreshSchedule;
                if (Common.Mtd.MESExist)
                {
                    ss = new StationState();
                    var st = new AutoWeighingSystem.Forms.Classes.Class1();
                    // Material changes from the controller are passed on to the helper instance
                    // `st`. The lambdas capture it, so it lives as long as these subscriptions do.
                    ms.RubberMaterialChange += (string MaterialNo, decimal MaterialWeight, int Batch) => { st.ms_RubberMaterialChange(MaterialNo, MaterialWeight, Batch); };
                    ms.HostMaterialChange += (string MaterialNo, decimal MaterialWeight, int Batch) => { st.ms_HostMaterialChange(MaterialNo, MaterialWeight, Batch); };

                    // MES can change orders from outside, so the list is polled. Each pass sleeps
                    // first, so the first poll comes 15 seconds after load.
                    Task tWoModify = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(1000 * 15);//每15秒更新一次工單列表
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    tWoModify.Start();
                }
                // The controller is a UI element, so it can appear only once it is added to the
                // grid, which happens after its events are wired.
                MasterScaleGrid.Children.Add(ms);
                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing scale sits in the same grid but starts collapsed. A batch update
                    // from the controller also refreshes its schedule.
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                    ms.UpdateWorkBatch += () => { ps.UpdateMixerWorkOrderSchedule(); };
                }
                if (Common.Mtd.RubberScaleExist)  //有四秤模式
                {
                    // The rubber scale window opens only with at least two screens. It fills the
                    // working area of the first non-primary screen, and its geometry is logged as
                    // entries such as "top0" and "Left1920".
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        var wind = new WinRubberScale(0);
                        var screen = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (screen != null)
                        {  
                            var area = screen.WorkingArea;
                            wind.Top = area.Top;
                            wind.Left = area.Left;
                            wind.Width = screen.WorkingArea.Width;
                            wind.Height = screen.WorkingArea.Height;
                            var paraList = new ArrayList();
                            paraList.Add(string.Format("top{0}", area.Top));
                            paraList.Add(string.Format("Left{0}", area.Left));
                            paraList.Add(string.Format("Width{0}", screen.WorkingArea.Width));
                            paraList.Add(string.Format("Height{0}", screen.WorkingArea.Height));
                            Common.Log.GetIns().WriteReadmeLog(paraList, Common.Log.LogType.System, "wh");
                            wind.Show();
                        }
                    }
                }
                // In Modbus mode a custom function code from a client triggers the same table
                // refresh. A failure to subscribe shows a message without aborting the rest of the
                // load.
                try
                {
                    //"FunCodeWoSchedule"指令更新工單顯示
                    if (Common.Mtd.UseModbusInterface)
                    {
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent
                                                += new Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Any exception here skips every setup step after the failing one; the window
                // stays open with only what had already been set up.
                MessageBox.Show(ex.Message);
            }
        }
        //刷新語言
        private void RefreshLanguage()
        {
            // Texts are looked up in the application resources by key. FindResource throws when a
            // key is missing, and callers do not catch that.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();

            // The header style depends on the length of the localised "ActualValue" text: a
            // five-character label gets style s4, a four-character one gets s3.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
            }
        }

        /// <summary>
        /// Adapts the controller's parameterless event to the shared refresh method.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新工单显示   
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                // Work orders are read on the calling thread and at most six are shown. With 9
                // orders, rows 0–5 are filled; with 4 orders, rows 0–3 are filled and the rest
                // stay blank.
                var bll = new B_MainForm();
                var dt = bll.GetWorkOrderList();
                var rowsCount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is blanked first, so rows left over from a longer earlier list do
                    // not keep stale text. Every child of WoSchedule must be a ucWoSchedule, or
                    // the cast throws.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        var childWo = (ucWoSchedule)WoSchedule.Children[i];
                        childWo.C0Text = string.Empty;
                        childWo.C1Text = string.Empty;
                        childWo.C2Text = string.Empty;
                        childWo.BindData();
                    }

                    for (int i = 0; i < rowsCount; i++)
                    {
                        var childWo = (ucWoSchedule)WoSchedule.Children[i];
                        childWo.C0Text = (i + 1).ToString();
                        childWo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        childWo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // OrderState "3" marks a row finished, "2" running and "1" waiting. Any
                        // other value leaves the row's colour as it was.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                childWo.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                childWo.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                childWo.TbColor = WoScheduleColor.Waiting;
                                break;
                        }
                        childWo.BindData();
                    }
                }));
                // The packing scale refreshes after the table, since Invoke has already returned
                // by this point.
                if (Common.Mtd.PackingScaleExist) ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown. Because they are caught here, the polling loops
                // that call this method keep running after a failed read.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Operation);
            }
        }

        /// <summary>
        /// Menu commands arrive as a code plus an argument whose type depends on the code.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    {
                        var order = (WorkOrderModel)obj;
                        // The menu sends a WorkOrderModel. TargetBatchNum must have a value,
                        // because .Value on a null throws InvalidOperationException.
                        ms.UpdateWorkOrderBatch(order.WorkOrderNo, order.TargetBatchNum.Value, true);
                        break;
                    }
                case "StartPacking":
                    {
                        // This relies on `ps` existing, which holds only when PackingScaleExist is
                        // set.
                        ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                        break;
                    }
                case "TankNoChanged":
                    {
                        string workOrderNo = string.Empty;
                        // After a tank number change, the formula detail reloads for the order in
                        // production; without a current order nothing happens.
                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null) workOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        if (!string.IsNullOrEmpty(workOrderNo) && ms != null)
                        {
                            ms.UpdateFormulaDetail(workOrderNo);
                        }
                        break;
                    }
                case "UserLogin":
                    // After a login, the button states and relay tank numbers are redrawn, since
                    // both can depend on the user.
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // For this code the argument is converted to a string and used as the work
                        // order number for reloading the formula detail.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // After a language change, the texts set in code are re-read, since they are not bound
            // to resources.
            RefreshLanguage();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts the application down, which also stops the endless
            // background loops.
            Application.Current.Shutdown();
        }

        #region Button
        /// <summary>
        /// Asks with the localised prompt A600 plus "?" and the title A601. On Yes the controller
        /// resets and the table is redrawn to match.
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
                        WorkOrderSechdule_Refresh();
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }
        /// <summary>
        /// Mode switching belongs entirely to the controller; before it exists, the button does
        /// nothing.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // MachineType "1" disables this action. A missing key gives null, and ToString
                // then throws, which the catch shows as a message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                var bll = new B_MainForm();
                var dtNextWorkOrder = bll.GetNextWorkOrder();
                string workOrder = string.Empty;
                string nextWorkOrder = string.Empty;
                int sortID = 0;
                // The running order comes from processNotify, and the next order is the first row
                // from GetNextWorkOrder. If either is missing, a localised message is shown and
                // the method stops.
                if (RealTimeValue.processNotify.WorkOrderNo != null) workOrder = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrder))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dtNextWorkOrder.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                nextWorkOrder = dtNextWorkOrder.Rows[0]["WorkOrderNo"].ToString();
                // SortID must parse as an integer; otherwise int.Parse throws and the message box
                // reports it.
                sortID = int.Parse(dtNextWorkOrder.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ms != null)
                {
                    // The current order's batch count is passed to the controller with the flag
                    // false. The sort order is then changed using the next order and its SortID,
                    // and A599 confirms success.
                    ms.UpdateWorkOrderBatch(workOrder, RealTimeValue.processNotify.CurrentBatch, false);
                    bll.UpdateSortIDForChaDan(workOrder, nextWorkOrder, sortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void FunBtn_ClickKanDan()
        {
            try
            {
                // The same MachineType and current-order checks apply as for the previous button.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string workOrder = string.Empty;
                if (RealTimeValue.processNotify.WorkOrderNo != null) workOrder = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrder))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                // The target becomes the batch in progress. For example, a CurrentBatch of 12 sets
                // the target to 12 in the controller (flag true) and stores "12" through
                // UpdateTargetBatchNum.
                int targetBatch = RealTimeValue.processNotify.CurrentBatch;
                var bll = new B_MainForm();
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(workOrder, targetBatch, true);
                    bll.UpdateTargetBatchNum(workOrder, targetBatch.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This uses the same confirmation texts as the system reset, but resets only the
                // mixer through the controller.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.OnMixerReset();
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// F8 opens the manual barcode dialog. Each press creates a new dialog whose completion
        /// event feeds the controller, and ShowDialog blocks until it closes.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                //手动加料
                case Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode winManualBarcode = new ManualBarcode();

                        winManualBarcode.manualBarcodeComplete += ms.ManualBarcode_DataReceived;
                        winManualBarcode.ShowDialog();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
