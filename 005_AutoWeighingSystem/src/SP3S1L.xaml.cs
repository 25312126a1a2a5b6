/*
 * Main operator window for a weighing line. The constructor binds each panel to a shared real-time
 * notification object. Window_Loaded then starts a one-second clock loop, a ten-second database
 * check that drives the DataBaseError alarm, and a first load of the work-order schedule. It picks
 * one of two machine controls by the liquidSection setting, hosts it in MasterScaleGrid and keeps
 * it in ms, which menu and function-button handlers later call. The schedule panel is redrawn by
 * WorkOrderSechdule_Refresh when the static B_MainForm event, the machine control or, with Modbus
 * enabled, a Modbus custom function code asks for it.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Media;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using System.Timers;
using AutoWeighingSystem.Business.CustomMachine;
using AutoScale.BLL.AWS;
using System.Configuration;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP3S1L.xaml 的交互逻辑
    /// </summary>
    public partial class SP3S1L : System.Windows.Window
    {
        /// <summary>
        /// Machine control created in Window_Loaded; it stays null until then, which is why most
        /// handlers test it before use.
        /// </summary>
        private Business.CustomMachine.CustomTemplate ms = null;

        public SP3S1L()
        {
            InitializeComponent();

            // Bindings are set before the window loads, so the panels show the shared
            // RealTimeValue objects from the first render; panels that share an object, such as
            // MasterScale and WorkingMaterial1, show the same live data.
            MasterScale.DataContext = RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = RealTimeValue.HostRealTimeValue;
            HighMixer.DataContext = RealTimeValue.currentProductionNotify;
            AssistantScale.DataContext = RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = RealTimeValue.DeputyRealTimeValue;
            LiquidScale.DataContext = RealTimeValue.LiquidRealTimeValue;
            WorkingMaterial3.DataContext = RealTimeValue.LiquidRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = RealTimeValue.MachineAlarm;
            FunBtn.DataContext = RealTimeValue.autoNotify;
            LackMaterialList1.DataContext = RealTimeValue.materialStockNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                // The line label is the machine ID with a leading #, so ID 3 gives #3.
                LineNo.Text = "#" + Mtd.MachineID;

                RefreshLanguage();

                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();

                // The clock loop runs for the life of the process. UI text can only be set on the
                // UI thread, hence Dispatcher.Invoke, and then the loop sleeps one second.
                System.Threading.Tasks.Task Tsk_GetTime = new System.Threading.Tasks.Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(delegate
                        {
                            DateTime dtNow = System.DateTime.Now;
                            EquipDate.Text = dtNow.ToString("yyyy/MM/dd");
                            EquipTime.Text = dtNow.ToString("HH:mm:ss");
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                Tsk_GetTime.Start();

                // The event is static, so any code raising B_MainForm.RefreshWorkOrder redraws
                // this window's schedule. The first load runs on a task, so its database query
                // does not block window loading.
                B_MainForm.RefreshWorkOrder += delegate () { WorkOrderSechdule_Refresh(); };
                System.Threading.Tasks.Task Tsk_RefreshWorkOrder = new System.Threading.Tasks.Task(() =>
                 {
                     WorkOrderSechdule_Refresh();
                 });
                Tsk_RefreshWorkOrder.Start();
                // Polls the database every ten seconds and copies the result into the alarm
                // object, so the alarm display clears itself once the connection is back.
                System.Threading.Tasks.Task Tsk_TestDBConn = new System.Threading.Tasks.Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);
                    }
                });
                Tsk_TestDBConn.Start();

                // Both choices derive from CustomTemplate, so the rest of the window uses only the
                // template's members whichever control is hosted.
                if (SystemClass.SystemSetting.liquidSection)
                {
                    ms = new SP_ML_Machine();
                }
                else
                {
                    ms = new SSMachine();
                }
                // The hosted control asks for schedule redraws through this event.
                ms.RefreshSchedule += ms_RefreshSchedule;
                MasterScaleGrid.Children.Add(ms);

                // Modbus errors are reported on their own here; by this point the machine control
                // is already in place.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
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
        /// Re-reads the tank and stock headings from the current application resources. It is
        /// called on load and after every language change from the menu.
        /// </summary>
        private void RefreshLanguage()
        {
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }



        #region WorkOrderSechdule

        /// <summary>
        /// Reads the pending list on the calling thread, which may be a background task, and only
        /// touches the panel inside Dispatcher.Invoke. Errors are logged, not shown.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {

                B_MainForm bsMainForm = new B_MainForm();
                System.Data.DataTable dtWoSchedule = bsMainForm.GetWorkOrderList();
                // At most six rows are shown. With 9 rows, the first 6 are shown; with 4 rows,
                // slots 0 to 3 are filled.
                int iRows = dtWoSchedule.Rows.Count > 6 ? 6 : dtWoSchedule.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(delegate
                {
                    // Every slot is blanked first so that rows left over from a longer earlier
                    // list disappear. TbColor is not reset here, so an emptied slot keeps its last
                    // color setting.
                    for (int j = 0; j < WoSchedule.Children.Count; j++)
                    {
                        UserControls.ucWoSchedule wo = (UserControls.ucWoSchedule)WoSchedule.Children[j];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }
                    // Assumes the panel holds at least iRows children and that all of them are
                    // ucWoSchedule; otherwise the cast or index throws and the exception is
                    // logged.
                    for (int x = 0; x < iRows; x++)
                    {
                        UserControls.ucWoSchedule wo = (UserControls.ucWoSchedule)WoSchedule.Children[x];
                        // Column 0 is a 1-based position, so the first row shows 1.
                        wo.C0Text = (x + 1).ToString();
                        wo.C1Text = dtWoSchedule.Rows[x]["WorkOrderNo"].ToString();
                        wo.C2Text = dtWoSchedule.Rows[x]["BatchNum"].ToString();
                        // OrderState 3, 2 and 1 map to Finished, Running and Waiting; any other
                        // value leaves the slot's color as it was.
                        switch (dtWoSchedule.Rows[x]["OrderState"].ToString())
                        {
                            case "3":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }
                        wo.BindData();
                    }
                }));
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Machine);
            }
        }

        #endregion

        /// <summary>
        /// Handles menu actions by their code string; obj carries a payload whose type depends on
        /// the code.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    // obj must be a WorkOrderModel with a TargetBatchNum value, because a null
                    // TargetBatchNum makes .Value throw. Unlike the other branches, this one does
                    // not check ms for null.
                    AutoScale.Model.WorkOrderModel wom = (AutoScale.Model.WorkOrderModel)obj;
                    ms.UpdateWorkOrderBatch(wom.WorkOrderNo, wom.TargetBatchNum.Value, true);
                    break;
                case "TankNoChanged":
                    // Formula detail is reloaded only when a current work order is set.
                    string wocode = string.Empty;
                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        wocode = RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(wocode)&&ms!=null)
                    {
                        ms.UpdateFormulaDetail(wocode);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // Here obj itself is passed on as the work order number through ToString.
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

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Unloading this window ends the whole application.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Reset runs only after the user answers Yes. Any exception is logged as an
                // operation error rather than shown.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                       Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question)
                    == MessageBoxResult.Yes)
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Operation);
            }
        }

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
                // Returns without a message when the MachineType setting equals 1. A missing
                // setting makes ToString throw, and the catch shows that message.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;//上配无此功能
                
                B_MainForm bsMainForm = new B_MainForm();
                System.Data.DataTable dtWO;
                // Only the first returned row is used as the order to move ahead.
                dtWO = bsMainForm.GetNextWorkOrder();
                string wocode = string.Empty;
                string nextwocode = string.Empty;
                int sortid = 0;
                if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wocode = RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(wocode))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dtWO.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                nextwocode = dtWO.Rows[0]["WorkOrderNo"].ToString();
                // SortID must be numeric text; otherwise Convert throws and the message box shows
                // the error.
                sortid = Convert.ToInt32(dtWO.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ms != null)
                {
                    // The current order's batch is updated with the current batch count before the
                    // sort IDs are swapped. With ms null, neither update happens and no success
                    // message appears.
                    ms.UpdateWorkOrderBatch(wocode, RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    bsMainForm.UpdateSortIDForChaDan(wocode, nextwocode, sortid);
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
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;//上配无此功能
                string wocode = string.Empty;
                if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    wocode = RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(wocode))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                // The running batch becomes the new target batch: with batch 3 of 10 running, the
                // target is set to 3.
                int batch = RealTimeValue.currentProductionNotify.CurrentBatch;
                
                B_MainForm bsMainForm = new B_MainForm();
                // The machine control and then the stored target batch are updated, and only when
                // a machine control exists.
                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(wocode, batch, true);
                    bsMainForm.UpdateTargetBatchNum(wocode, batch.ToString());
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
