using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using AutoScale.BLL.AWS;
using System.Data;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using System.Threading;
using Common;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Forms.Classes;
using CustomTemplate = AutoWeighingSystem.Business.CustomMachine.CustomTemplate;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S1LAC.xaml 的交互逻辑
    /// </summary>
    public partial class SP2S1LAC : Window
    {
        CustomTemplate ms;
        StationState ss;
        AutoWeighingSystem.UserControls.ucPackingScale ps;

        public SP2S1LAC()
        {
            InitializeComponent();
            #region 绑定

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
            // Each Source is the object present at this moment. If CurrentProcess or
            // mixerRealTimeParameterNotify is replaced later, these bindings stay on the old
            // object. Set values come from the process recipe and actual values from the live
            // mixer readings.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new Binding("Temperature") { Source = RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new Binding("Pressure") { Source = RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new Binding("Speed") { Source = RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new Binding("MixingTime") { Source = RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new Binding("Temperature") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new Binding("Pressure") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new Binding("Speed") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new Binding("Time") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new Binding("Current") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new Binding("Power") { Source = RealTimeValue.mixerRealTimeParameterNotify });
            #region 密炼机阀门
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new Binding("OpenDischargeDoorEnough") { Source = RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new Binding("FeedingDoorOpenEnough") { Source = RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new Binding("TopRamUpEnough") { Source = RealTimeValue.mixerStateNotify });
            #endregion
            BindingOperations.SetBinding(BanburyControlState, ucBanburyControlState.xControlState, new Binding("MixerControlMode") { Source = RealTimeValue.mixerStateNotify });
            ucBanburyWorkOrderBatch.DataContext = RealTimeValue.processNotify;
            SystemScaleFeedState.DataContext = RealTimeValue.systemParametersNotify;
            #endregion
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;

                LineNo.Text = "#" + Mtd.MachineID;

                RefreshLanguage();
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                // Without a rubber scale, column 0 (rubber list and rubber scale) is collapsed to
                // 0*. The three remaining panes get equal 1* widths instead of 2*.
                if (!Mtd.RubberScaleExist)
                {
                    //界面调整
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);

                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }

                xMenu.MenuLoad();

                FunBtn.SetButtonStatus();

                // The clock ticks once per second. Dispatcher.Invoke waits until the UI thread has
                // drawn the time, and the loop never ends.
                Task TaskDateTeime = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                TaskDateTeime.Start();

                B_MainForm.RefreshWorkOrder += delegate()
                {
                    WorkOrderSechdule_Refresh();
                };
                // The first schedule fill runs off the UI thread. WorkOrderSechdule_Refresh moves
                // its own control updates onto the dispatcher.
                Task taskWO = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                taskWO.Start();


                // The database connection is probed every 10 seconds, and a failed probe raises
                // the DataBaseError alarm.
                Task taskSQL = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();

                        RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                taskSQL.Start();

                // The liquid-section setting picks which process controller runs. Both are used
                // only through CustomTemplate.
                if (SystemSetting.liquidSection)
                {
                    ms = new SP_ML_RMachineProcessControl();
                }
                else
                {
                    ms = new SSRMachineProcessControl();
                }
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);

                // With MES, material changes are forwarded to mesClass and the schedule is polled
                // every 15 seconds. The first poll comes 15 seconds after load.
                if (Mtd.MESExist)
                {
                    ss = new StationState();
                    Class1 mesClass = new Class1();
                    ms.RubberMaterialChange += (MaterialNo, MaterialWeight, Batch) =>
                    {
                        mesClass.ms_RubberMaterialChange(MaterialNo, MaterialWeight, Batch);
                    };
                    ms.HostMaterialChange += (MaterialNo, MaterialWeight, Batch) =>
                    {
                        mesClass.ms_HostMaterialChange(MaterialNo, MaterialWeight, Batch);
                    };

                    Task taskMES = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    taskMES.Start();
                }

                // ms stays null until this point, and stays null if anything above throws. That is
                // why the handlers check ms before use.
                MasterScaleGrid.Children.Add(ms);

                // The packing scale is added hidden. Each batch update from the controller
                // refreshes its copy of the mixer schedule.
                if (Mtd.PackingScaleExist)
                {
                    ps = new AutoWeighingSystem.UserControls.ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                    ms.UpdateWorkBatch += delegate()
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    };
                }

                if (Mtd.RubberScaleExist)
                {
                    // The rubber-scale window opens only with more than one screen. It fills the
                    // working area of the first non-primary screen, and that area is written to
                    // the test log.
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale rubberWindow = new WinRubberScale(0);
                        System.Windows.Forms.Screen secondScreen = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (secondScreen != null)
                        {
                            System.Drawing.Rectangle area = secondScreen.WorkingArea;
                            rubberWindow.Top = area.Top;
                            rubberWindow.Left = area.Left;
                            rubberWindow.Width = secondScreen.WorkingArea.Width;
                            rubberWindow.Height = secondScreen.WorkingArea.Height;
                            System.Collections.ArrayList logLines = new System.Collections.ArrayList();
                            logLines.Add(string.Format("top{0}", area.Top));
                            logLines.Add(string.Format("Left{0}", area.Left));
                            logLines.Add(string.Format("Width{0}", secondScreen.WorkingArea.Width));
                            logLines.Add(string.Format("Height{0}", secondScreen.WorkingArea.Height));
                            Log.GetIns().WriteReadmeLog(logLines, Log.LogType.Test, "wh");
                            rubberWindow.Show();
                        }
                    }
                }

                // Modbus registration failures are reported on their own.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception exModbus)
                {
                    MessageBox.Show(exModbus.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();

            // Column indexes 0–2 follow the column order in the XAML.
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // The header style depends on the length of the translated "ActualValue" text. Five or
            // more characters use s4, four or fewer use s3.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
            }
        }

        void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新生产计划
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetWorkOrderList();
                // Only six schedule slots exist (WO1–WO6). With 9 pending orders only the first 6
                // are shown; with 2 orders, slots 3–6 stay blank from the clearing pass below.
                int len = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                // This method is called from background tasks and external events, so the controls
                // are changed only through the dispatcher. The database query above runs on the
                // calling thread.
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every slot is blanked first so orders that left the list since the last
                    // refresh do not stay on screen. The colour is not reset here.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule wos = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        wos.C0Text = string.Empty;
                        wos.C1Text = string.Empty;
                        wos.C2Text = string.Empty;
                        wos.BindData();
                    }

                    for (int i = 0; i < len; i++)
                    {

                        UserControls.ucWoSchedule wos = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        wos.C0Text = (i + 1).ToString();
                        wos.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wos.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // States other than 1, 2 or 3 leave the slot's colour as it was.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                wos.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                wos.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                wos.TbColor = WoScheduleColor.Waiting;
                                break;
                        }

                        wos.BindData();
                    }
                }));
                // ps exists only when a packing scale is configured.
                if (Mtd.PackingScaleExist) ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
            }
        }

        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    // obj must be a WorkOrderModel whose TargetBatchNum has a value. Otherwise
                    // .Value throws.
                    AutoScale.Model.WorkOrderModel woChg = (AutoScale.Model.WorkOrderModel)obj;
                    ms.UpdateWorkOrderBatch(woChg.WorkOrderNo, woChg.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo,false);
                    break;
                case "TankNoChanged":
                    // With no current work order there is no formula to reload.
                    if (RealTimeValue.currentProductionNotify.WorkOrderNo == null) return;
                    string wo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(wo);
                    }
                    break;
                // The button states and relay tank values depend on the logged-in user, so they
                // are refreshed after login.
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "HelixFillRun":

                    WindowR windoR = new WindowR();
                    windoR.ShowDialog();
                    break;
                case "SuctionSetting":

                    WindowS windoW = new WindowS();
                    windoW.ShowDialog();
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, including the rubber-scale window on the second monitor
            // and the endless loop tasks started in Window_Loaded.
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // A reset needs a Yes answer and a created controller. The schedule is reloaded
                // after the reset. Errors are logged but not shown.
                if (MessageBox.Show(Application.Current.FindResource("A600") + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.SystemReset();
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Device);
            }
           
        }


        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual(!SystemClass.RealTimeValue.autoNotify.AutoModel);
            }
        }



        private void FunBtn_ClickChaDan()
        {
            try
            {
                // Order insertion is disabled when MachineType is "1". AppSettings must contain
                // MachineType, or the ToString call throws.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetNextWorkOrder();
                string currentWO = string.Empty;
                string nextWO = string.Empty;
                int nextWOsortID = 0;

                // An insert needs both a running work order and a next order to move forward.
                if (RealTimeValue.processNotify.WorkOrderNo != null) currentWO = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                nextWO = dt.Rows[0]["WorkOrderNo"].ToString();
                // SortID must parse as an integer. A bad value throws, and the catch below shows
                // its message.
                nextWOsortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString()+ "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ms != null)
                {
                    // The current order's batch is updated first, and then the sort IDs of the
                    // current and next orders are swapped by the data layer.
                    ms.UpdateWorkOrderBatch(currentWO, RealTimeValue.processNotify.CurrentBatch, false);
                    b.UpdateSortIDForChaDan(currentWO, nextWO, nextWOsortID);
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
                // Same MachineType rule as order insertion.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string currentWO = string.Empty;
                if (RealTimeValue.processNotify.WorkOrderNo != null) currentWO = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // The current batch becomes the order's target batch count. For example, at batch
                // 7 of 20 the target becomes 7.
                int i = RealTimeValue.processNotify.CurrentBatch;

                B_MainForm b = new B_MainForm();

                if (ms != null)
                {
                    // The controller is updated before the stored target batch. Both steps are
                    // skipped when no controller exists.
                    ms.UpdateWorkOrderBatch(currentWO, i, true);
                    b.UpdateTargetBatchNum(currentWO, i.ToString());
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
                // This uses the same confirmation texts as the system reset, but it resets only
                // the mixer.
                if (MessageBox.Show(Application.Current.FindResource("A600") + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Device);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // F8 opens the modal manual barcode entry. The entered code goes to the controller
                // as if it had been scanned, which needs ms to exist.
                case Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode m = new ManualBarcode();
                        m.manualBarcodeComplete += new ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                        m.ShowDialog();
                    }
                    break;
            }
        }

       

    }
}
