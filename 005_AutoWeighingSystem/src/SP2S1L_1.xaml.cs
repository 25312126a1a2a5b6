/*
 * Runs a weighing-station window. The constructor binds the scale, material, alarm,
 * function-button and work-order panels to shared notify objects in SystemClass.RealTimeValue. On
 * load the window picks one of four controllers by the liquid-section and rubber-scale settings
 * and hosts it in MasterScaleGrid. It also starts background tasks for a one-second clock, a
 * ten-second database check and an initial load of the work-order schedule. Button, menu and key
 * handlers mostly hand their work to the controller held in ms, and the ones that use it check it
 * for null first. WorkOrderSechdule_Refresh is called from several event sources and sends its UI
 * updates through the dispatcher.
 */
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.UserControls;
using AutoWeighingSystem.UserControls.uc;
using Common;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace AutoWeighingSystem
{
    public partial class SP2S1L_1 : Window
    {
        /// <summary>
        /// The active machine controller, assigned once in Window_Loaded. It stays null if loading
        /// throws before the assignment, which is why every use of it is guarded.
        /// </summary>
        private AutoWeighingSystem.Business.CustomMachine.CustomTemplate ms;
        private StationState ss;

        public SP2S1L_1()
        {
            // Must run first, because the named controls used by the DataContext assignments below
            // are only created here.
            this.InitializeComponent();
            // The master scale and the first working-material panel share one host value object,
            // so both show the same live readings. The assistant scale and the second material
            // panel share the deputy object in the same way.
            this.MasterScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            this.WorkingMaterial1.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
            this.AssistantScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            this.WorkingMaterial2.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
            this.ucCurrentWorkOrderBatch.DataContext = SystemClass.RealTimeValue.currentProductionNotify;
            this.AlarmMsg.DataContext = SystemClass.RealTimeValue.MachineAlarm;
            this.FunBtn.DataContext = SystemClass.RealTimeValue.autoNotify;
            this.LackMaterialList1.DataContext = SystemClass.RealTimeValue.materialStockNotify;
            this.dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
            this.rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WO6.TbStyle = UserControlStyles.DownSide;
                this.LM13.TbStyle = UserControlStyles.DownSide;
                this.LineNo.Text = "#" + Mtd.MachineID;
                this.RefreshLanguage();
                // Without a rubber scale, column 0 drops to zero width and columns 1, 3 and 5 each
                // get an equal 1* share, so the remaining scale panels widen to fill the row.
                if (!Mtd.RubberScaleExist)
                {
                    this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0d, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[1].Width = new GridLength(1d, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[3].Width = new GridLength(1d, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[5].Width = new GridLength(1d, GridUnitType.Star);
                    this.RubberScaleGrid.Visibility = Visibility.Hidden;
                    this.RubberScale.Visibility = Visibility.Hidden;
                }
                this.xMenu.MenuLoad();
                this.FunBtn.SetButtonStatus();

                // Loops for the life of the process. Dispatcher.Invoke is needed because the date
                // and time text blocks can only be changed on the UI thread, and Invoke blocks
                // this loop until each update is done.
                Task clockTask = new Task(() =>
                {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime now = DateTime.Now;
                            this.EquipDate.Text = now.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = now.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                clockTask.Start();

                // Subscribes to a static event, so the handler runs on whatever thread raises it.
                // WorkOrderSechdule_Refresh copes with this by marshalling its UI work itself.
                B_MainForm.RefreshWorkOrder += () =>
                {
                    this.WorkOrderSechdule_Refresh();
                };

                // Runs the first schedule load on a background thread, so the work-order query
                // does not block the window while it opens.
                Task scheduleTask = new Task(() =>
                {
                    this.WorkOrderSechdule_Refresh();
                });
                scheduleTask.Start();

                // Every ten seconds this tests the database connection and sets the DataBaseError
                // alarm to the inverse of the result, which the AlarmMsg panel shows through its
                // binding.
                Task dbCheckTask = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                dbCheckTask.Start();

                this.AssistantScale.ShowRelayTankValue();
                // Picks the controller by two settings: liquid section with rubber scale gives
                // SP_ML_RMachine, liquid section alone gives SP_MSL_Machine, rubber scale alone
                // gives SSRMachine, and neither gives SSMachine. The layout check above reads
                // Mtd.RubberScaleExist, while this check reads
                // SystemClass.SystemSetting.RubberScaleExist.
                if (SystemClass.SystemSetting.liquidSection)
                {
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        this.ms = new SP_ML_RMachine();
                    }
                    else
                    {
                        this.ms = new SP_MSL_Machine();
                    }
                }
                else
                {
                    if (SystemClass.SystemSetting.RubberScaleExist)
                    {
                        this.ms = new SSRMachine();
                    }
                    else
                    {
                        this.ms = new SSMachine();
                    }
                }
                this.ms.RefreshSchedule += this.ms_RefreshSchedule;
                // The cast through object compiles for any controller type. At runtime it throws
                // InvalidCastException if the instance is not a UIElement, and the outer catch
                // shows that message.
                this.MasterScaleGrid.Children.Add((UIElement)(object)this.ms);
                // A Modbus subscription failure gets its own message box. By this point the
                // controller is already created and placed in the grid.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += this.WorkOrderSechdule_Refresh;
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

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing this window ends the whole application.
            Application.Current.Shutdown();
        }

        private void FunBtn_AutoManualMode()
        {
            if (this.ms != null)
            {
                this.ms.AutoManual();
            }
        }

        /// <summary>
        /// Runs only when the MachineType app setting is not "1". If that key is missing, ToString
        /// on null throws and the message is shown by the catch. It takes the first row of
        /// GetNextWorkOrder and, after confirmation, updates the current work order's batch through
        /// the controller with false. It then passes both work-order numbers and the next order's
        /// SortID to UpdateSortIDForChaDan.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() != "1")
                {
                    B_MainForm bLL = new B_MainForm();
                    DataTable list = bLL.GetNextWorkOrder();
                    string workOrderNo = string.Empty;
                    string cWorkOrderNo = string.Empty;
                    int cSortId = 0;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    }
                    // Either an empty current work order or an empty next-order table stops the
                    // action, each with its own resource message.
                    if (string.IsNullOrEmpty(workOrderNo))
                        MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    else if (list.Rows.Count <= 0)
                        MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    else
                    {
                        cWorkOrderNo = list.Rows[0]["WorkOrderNo"].ToString();
                        // int.Parse throws FormatException on an empty or non-numeric SortID. That
                        // exception lands in the catch below before any confirmation is asked.
                        cSortId = int.Parse(list.Rows[0]["SortID"].ToString());
                        if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                        // With no controller, a confirmed action does nothing and shows no
                        // message.
                        if (this.ms != null)
                        {
                            this.ms.UpdateWorkOrderBatch(workOrderNo, SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                            bLL.UpdateSortIDForChaDan(workOrderNo, cWorkOrderNo, cSortId);
                            MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets the target batch count to the current batch number, both in the controller (passing
        /// true) and in the database as a string. For example, with the order at batch 7 of 10, the
        /// target becomes 7.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() != "1")
                {
                    string workOrderNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    }
                    if (string.IsNullOrEmpty(workOrderNo))
                    {
                        MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    }
                    else
                    {
                        int currentBatch = SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                        B_MainForm bLL = new B_MainForm();
                        if (this.ms != null)
                        {
                            this.ms.UpdateWorkOrderBatch(workOrderNo, currentBatch, true);
                            bLL.UpdateTargetBatchNum(workOrderNo, currentBatch.ToString());
                            MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ms_RefreshSchedule()
        {
            this.WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Can be called from the UI thread or from background threads, so the query runs on the
        /// caller's thread and only the row updates go through Invoke.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bLL = new B_MainForm();
                DataTable list = bLL.GetWorkOrderList();
                // At most six rows are shown. A list of 9 orders fills all six rows, while a list
                // of 3 fills rows 0 to 2 and leaves the rest blank. WoSchedule must have at least
                // as many children as count.
                int count = list.Rows.Count > 6 ? 6 : list.Rows.Count;
                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Clears every row first, so entries from an earlier, longer list do not
                    // remain below the new ones.
                    for (int i = 0; i < this.WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule row = (ucWoSchedule)this.WoSchedule.Children[i];
                        row.C0Text = string.Empty;
                        row.C1Text = string.Empty;
                        row.C2Text = string.Empty;
                        row.BindData();
                    }
                    for (int i = 0; i < count; i++)
                    {
                        ucWoSchedule row = (ucWoSchedule)this.WoSchedule.Children[i];
                        row.C0Text = (i + 1).ToString();
                        row.C1Text = list.Rows[i]["WorkOrderNo"].ToString();
                        row.C2Text = list.Rows[i]["BatchNum"].ToString();
                        // OrderState "3", "2" and "1" map to finished, running and waiting. Any
                        // other value leaves the row's previous colour unchanged.
                        switch (list.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                row.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                row.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                row.TbColor = WoScheduleColor.Waiting;
                                break;
                        }
                        row.BindData();
                    }
                }));
            }
            catch (Exception exception)
            {
                // Errors are written to the log instead of shown in a message box, since this
                // often runs off the UI thread.
                Log.GetIns().WriteErrorLog(exception, Log.LogType.WorkOrderSchedule);
            }
        }

        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    // For this menu code, obj must be a WorkOrderModel, otherwise the cast throws.
                    // The batch update is skipped when TargetBatchNum has no value.
                    WorkOrderModel workOrder = (WorkOrderModel)obj;
                    if (this.ms != null && workOrder.TargetBatchNum.HasValue)
                    {
                        this.ms.UpdateWorkOrderBatch(workOrder.WorkOrderNo, workOrder.TargetBatchNum.Value, true);
                    }
                    break;
                case "TankNoChanged":
                    // A tank change reloads the formula detail for the current work order, and
                    // only when one is set.
                    string workOrderNo = string.Empty;
                    if (SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        workOrderNo = SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    }
                    if (!string.IsNullOrEmpty(workOrderNo) && this.ms != null)
                    {
                        this.ms.UpdateFormulaDetail(workOrderNo);
                    }
                    break;
                // After a login, the function buttons and the relay-tank display are refreshed,
                // since both can depend on the logged-in user.
                case "UserLogin":
                    this.FunBtn.SetButtonStatus();
                    this.AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (this.ms != null)
                    {
                        // Here obj's string form is passed as the work-order number whose formula
                        // detail is reloaded.
                        this.ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            this.RefreshLanguage();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // The reset runs only after the user answers Yes. Answering No returns without
                // changing anything.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ms != null)
                    {
                        this.ms.SystemReset();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.DataUploadToMixer);
            }
        }

        /// <summary>
        /// Reapplies localized resource text to the headers, so it must run again after each
        /// language change.
        /// </summary>
        private void RefreshLanguage()
        {
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            this.WorkingMaterial1.BindTitle();
            this.WorkingMaterial2.BindTitle();
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // The header style depends on how long the localized "ActualValue" text is. Text
            // longer than four characters uses style s4, so a six-character translation gets s4
            // and a four-character one gets s3.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3");
            }
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // F8 opens the manual barcode dialog modally. Its completion event is wired to the
                // controller before ShowDialog so the entered code reaches the controller, and
                // nothing opens when there is no controller.
                case Key.F8:
                    if (ms != null)
                    {
                        var maBarCodrWin = new ManualBarcode();
                        maBarCodrWin.manualBarcodeComplete += ms.ManualBarcode_DataReceived;
                        maBarCodrWin.ShowDialog();
                    }
                    break;
            }
        }


    }
}
