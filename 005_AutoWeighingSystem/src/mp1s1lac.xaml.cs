/*
 * Drives a monitoring window for a weighing and mixing line. The constructor binds its controls to
 * shared objects in SystemClass.RealTimeValue, so updates made elsewhere show up here through data
 * binding. Window_Loaded finishes the layout, starts background loops for the clock and the
 * database check, and creates the process-control template ms plus the optional packing scale and
 * rubber-scale window. WorkOrderSechdule_Refresh reloads the work-order list into up to six
 * schedule rows; B_MainForm's RefreshWorkOrder event, the template's RefreshSchedule event, reset
 * and, optionally, a Modbus server event all call it. Menu items, function buttons and F8 pass
 * their work to ms, so those paths rely on Window_Loaded having created it.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using Common;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Model;
using WinForms = System.Windows.Forms;
using AutoScale.BLL.AWS;
using AutoScale.Model;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP1S1LAC.xaml 的交互逻辑
    /// </summary>
    public partial class MP1S1LAC : Window
    {
        /// <summary>
        /// Template chosen in Window_Loaded: TRSProcessControl when Mtd.UseConstantTempMixing is
        /// set, otherwise ProcessControl. It stays null until then, which is why most handlers
        /// check it before use.
        /// </summary>
        private CustomTemplate ms;
        /// <summary>
        /// Created only when Mtd.PackingScaleExist is set and left null otherwise;
        /// WorkOrderSechdule_Refresh checks the same flag before calling it.
        /// </summary>
        private ucPackingScale ps;

        public MP1S1LAC()
        {
            InitializeComponent();
            // Each control binds to the shared notify object itself, not to a snapshot of it, so
            // property changes raised on these objects by other code reach the screen without
            // further calls from this class.
            MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            this.ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            this.RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            this.GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            // The three process rows show the first, second and third work-order process
            // notifications in that order.
            this.MixerProcess1.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            this.MixerProcess2.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            this.MixerProcess3.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
            this.dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            this.RubberScale.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            this.GumToMixer.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            this.rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
            // Set points come from processNotify.CurrentProcess and actual readings from
            // mixerRealTimeParameterNotify. Each Binding's Source is the object held in that
            // property when the constructor runs, so these bindings stay attached to that
            // instance.
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActTime, new Binding("Time") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActCurrent, new Binding("Current") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(BanburyMonitor, ucBanburyMonitor.xActPower, new Binding("Power") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });

            // The door and ram indicators and the control-mode display all read flags from the
            // same mixerStateNotify object.
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xPaiLiao, new Binding("OpenDischargeDoorEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xRuJiaoMen, new Binding("FeedingDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyState, ucBanburyState.xShangDingShuan, new Binding("TopRamUpEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            BindingOperations.SetBinding(BanburyControlState, ucBanburyControlState.xControlState, new Binding("MixerControlMode") { Source = SystemClass.RealTimeValue.mixerStateNotify });
            this.ucBanburyWorkOrderBatch.DataContext = SystemClass.RealTimeValue.processNotify;
            this.SystemScaleFeedState.DataContext = SystemClass.RealTimeValue.systemParametersNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
              
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;
                // The machine number is shown with a leading "#", so a MachineID of 3 displays as
                // "#3".
                LineNo.Text ="#"+ Mtd.MachineID;
                RefreshLanguage();
                MasterScale.ShowRelayTankValue();
                // Without a rubber scale, the first column of ScaleArea shrinks to zero star
                // width, the third column gets one star share, and both rubber-scale panels are
                // hidden.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }
                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();
                // Clock loop that runs for as long as the process does. It runs on a worker
                // thread, so every second it writes the date and time through Dispatcher.Invoke,
                // because WPF elements may only be changed on their own UI thread.
                Task task = new Task(() =>
                {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime time = DateTime.Now;
                            EquipDate.Text = time.ToString("yyyy/MM/dd");
                            EquipTime.Text = time.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                task.Start();
                // Any RefreshWorkOrder raised by B_MainForm after this point reloads the schedule
                // shown in this window.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });


                // The first schedule load runs off the UI thread, because the refresh method
                // already marshals its control updates back through the dispatcher.
                Task task2 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                task2.Start();

                // Every 10 seconds this tests the database connection and sets the alarm's
                // DataBaseError flag to the opposite of Mtd.DatabaseConnectionOK, so a lost
                // connection raises the alarm within about 10 seconds.
                Task task3 = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }


                });
                task3.Start();

                if (Mtd.UseConstantTempMixing)
                {
                    ms = new TRSProcessControl();
                }
                else
                {
                    ms = new ProcessControl();
                }
                // The template's RefreshSchedule event leads back to WorkOrderSechdule_Refresh.
                // Adding the template to MasterScaleGrid puts it on screen.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                MasterScaleGrid.Children.Add(ms);

                // The packing scale shares MasterScaleGrid with the template but starts collapsed.
                // Each UpdateWorkBatch raised by the template pushes the mixer schedule to it.
                if (Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = System.Windows.Visibility.Collapsed;
                    ms.UpdateWorkBatch += new CustomTemplate.WorkBatchEventArgs(() =>
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    });
                }


                if (Mtd.RubberScaleExist)
                {
                    // The rubber-scale window opens only when more than one screen exists. It
                    // fills the working area of the first non-primary screen, and those bounds are
                    // logged as "top", "Left", "Width" and "Height" entries.
                    if (WinForms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale winRubberScale = new WinRubberScale(0);
                        WinForms.Screen pScreen = WinForms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();

                        if (pScreen != null)
                        {
                            System.Drawing.Rectangle pRec = pScreen.WorkingArea;
                            winRubberScale.Top = pRec.Top;
                            winRubberScale.Left = pRec.Left;
                            winRubberScale.Width = pScreen.WorkingArea.Width;
                            winRubberScale.Height = pScreen.WorkingArea.Height;
                            System.Collections.ArrayList infoList = new System.Collections.ArrayList();
                            infoList.Add(string.Format("top{0}", pRec.Top));
                            infoList.Add(string.Format("Left{0}", pRec.Left));
                            infoList.Add(string.Format("Width{0}", pScreen.WorkingArea.Width));
                            infoList.Add(string.Format("Height{0}", pScreen.WorkingArea.Height));
                            Log.GetIns().WriteReadmeLog(infoList, Log.LogType.BaseInfo, "wh");

                            winRubberScale.Show();
                        }
                    }
                }

                // This inner handler shows any failure from the Modbus subscription in a message
                // box, so that failure never reaches the outer catch.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        // The method group is subscribed directly, so the event's argument goes
                        // into the optional objs parameter, which the refresh never reads.
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += new Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOArgs(this.WorkOrderSechdule_Refresh);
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
        /// Reads display text from application resources through FindResource, which throws when a
        /// key is absent. It runs once on load and again on each language change from the menu.
        /// </summary>
        private void RefreshLanguage()
        {
            this.MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            this.MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // A longer header text gets style s4 and a shorter one gets s3. For example, a
            // six-character translation of ActualValue selects s4, and a four-character one
            // selects s3.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
            }
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Can be called from any thread: the data is read on the caller's thread and only the
        /// control writes go through the dispatcher. Every schedule row is cleared first, then the
        /// first min(rows, 6) are filled. Nine work orders show six; four leave the remaining rows
        /// blank. WoSchedule must hold at least that many ucWoSchedule children.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm bloMain = new B_MainForm();
                DataTable dt = bloMain.GetWorkOrderList();
                int showCnt = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                // Invoke blocks until the rows are written, so the packing-scale update below
                // always runs after the screen has been filled.
                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    for (int i = 0; i < this.WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)this.WoSchedule.Children[i];
                        uc.C0Text = string.Empty;
                        uc.C1Text = string.Empty;
                        uc.C2Text = string.Empty;
                        uc.BindData();
                    }
                    for (int i = 0; i < showCnt; i++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)this.WoSchedule.Children[i];
                        uc.C0Text = (i + 1).ToString();
                        uc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // The order states "3", "2" and "1" map to Finished, Running and Waiting.
                        // Any other value leaves the row's previous TbColor, because the clearing
                        // loop resets only the texts.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                uc.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                uc.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                uc.TbColor = WoScheduleColor.Waiting;
                                break;
                            default:
                                break;
                        }
                        uc.BindData();
                    }

                }));
                if (Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
               
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If GetWorkOrderList fails, the rows keep what
                // they showed before.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.FileProcess);
                return;
            }
        }

        /// <summary>
        /// Menu actions arrive as string codes with a loosely typed payload, and each case casts
        /// obj to the type it expects.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel m = (WorkOrderModel)obj;
                    // TargetBatchNum is read through .Value, so it must have a value. Passing true
                    // asks the template to apply the change to that work order's batch count.
                    ms.UpdateWorkOrderBatch(m.WorkOrderNo, m.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    // Reloads the formula detail for the work order currently in production.
                    // Nothing happens when there is none or when the template does not exist.
                    string wo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wo) && ms != null)
                    {
                        ms.UpdateFormulaDetail(wo);
                    }
                    break;
                case "UserLogin":
                    // After a login, the button states and the relay tank value are refreshed,
                    // since both were first set in Window_Loaded.
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // The payload's text form is used as the work order number for reloading
                        // formula detail.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
                default:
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

        /// <summary>
        /// Unloading this window shuts down the whole application.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Asks for confirmation using resource texts A600 and A601. On Yes, when the template
        /// exists, it resets the system and then reloads the schedule so the rows show the state
        /// after the reset. Errors are only logged.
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
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ConsolePrint);
            }
        }

        /// <summary>
        /// Switches between automatic and manual mode in the template; it does nothing until the
        /// template exists.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ms != null)
            {
                ms.AutoManual();
            }
        }

        /// <summary>
        /// Does nothing when the MachineType setting is "1". Otherwise it needs a current work
        /// order in processNotify and at least one next order from GetNextWorkOrder, showing
        /// message A597 or A596 when either is missing.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                B_MainForm bll = new B_MainForm();
                DataTable dtNextWO = bll.GetNextWorkOrder();
                string currentWO = string.Empty;
                string nextWO = string.Empty;
                int sortId = 0;
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                    currentWO = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dtNextWO.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                nextWO = dtNextWO.Rows[0]["WorkOrderNo"].ToString();
                // int.Parse throws for a SortID that is not numeric, and the catch below shows
                // that error as a message.
                sortId = int.Parse(dtNextWO.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?",
                    "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ms != null)
                {
                    // The current order is first set to its current batch with false, and only
                    // then is the next order's position saved through UpdateSortIDForChaDan. If
                    // the first call throws, the sort update never runs.
                    ms.UpdateWorkOrderBatch(currentWO, SystemClass.RealTimeValue.processNotify.CurrentBatch, false);
                    bll.UpdateSortIDForChaDan(currentWO, nextWO, sortId);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Also skipped for MachineType "1". It ends the current work order at its current batch:
        /// the template reports the resulting batch count through setNum, and that number is saved
        /// as text as the order's target batch.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                string currentWO = string.Empty;
                if (SystemClass.RealTimeValue.processNotify.WorkOrderNo != null)
                    currentWO = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                int currentBatch = SystemClass.RealTimeValue.processNotify.CurrentBatch;
                B_MainForm bll = new B_MainForm();
                if (ms != null)
                {
                    int setNum = 0;
                    // The out parameter gives the batch count the template settled on. That is the
                    // value UpdateTargetBatchNum stores, not currentBatch itself.
                    ms.UpdateWorkOrderBatch(currentWO, currentBatch, out setNum, true);
                    bll.UpdateTargetBatchNum(currentWO, setNum.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the same A600/A601 confirmation as the reset button, and any error is logged
        /// rather than shown.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ConsolePrint);
            }
        }

        /// <summary>
        /// F8 opens a modal manual-barcode dialog, but only once the template exists. The dialog's
        /// completion event goes straight to the template's ManualBarcode_DataReceived handler.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F8:
                    if (ms != null)
                    {
                        ManualBarcode scan = new ManualBarcode();
                        scan.manualBarcodeComplete += new ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                        scan.ShowDialog();
                    }
                    break;
            }
        }

    }
}
