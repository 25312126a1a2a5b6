/*
 * This window is an operator screen. Its constructor points its display controls at shared
 * real-time value objects. Loading then sets styles and texts, hides the rubber-scale area when it
 * isn't configured, and starts three background tasks: a clock, a first work-order schedule fill
 * and a database check. Loading also creates the ms control and wires it and other sources to
 * redraw the schedule. The ms field stays null until loading reaches that step, so most menu and
 * button handlers check it before use. Those handlers pass work to ms and B_MainForm and then
 * refresh the schedule.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AutoScale.BLL.AWS;
using System.Data;
using System.ComponentModel;
using System.Configuration;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S1L.xaml 的互動邏輯
    /// </summary>
    public partial class SP2S1L : Window
    {
        /// <summary>
        /// Set in Window_Loaded to an SP_MSL_Machine when SystemSetting.liquidSection is true,
        /// otherwise to an SSMachine, and added to MasterScaleGrid there.
        /// </summary>
        AutoWeighingSystem.Business.CustomMachine.CustomTemplate ms;//MasterScale

        public SP2S1L()
        {
            InitializeComponent();


            // Each scale display shares its source object with the matching working-material
            // control, so both show values from the same host or deputy object.
            MasterScale.DataContext = Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;

            AssistantScale.DataContext = Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = Business.Common.SystemClass.RealTimeValue.DeputyRealTimeValue;


            ucCurrentWorkOrderBatch.DataContext = Business.Common.SystemClass.RealTimeValue.currentProductionNotify;

            AlarmMsg.DataContext = Business.Common.SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext=Business.Common.SystemClass.RealTimeValue.autoNotify;

            RubberScale.DataContext = Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = Business.Common.SystemClass.RealTimeValue.currentRubberNotify;

            // The three mixer process rows each bind to a separate process notify object, in order
            // one to three.
            MixerProcess1.DataContext = Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;

            LackMaterialList1.DataContext = Business.Common.SystemClass.RealTimeValue.materialStockNotify;

            dgRubberlist.DataContext = Business.Common.SystemClass.RealTimeValue.listRubberMaterialNotifys;
            RubberScale.DataContext = Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            rubberGridCurrent.DataContext = Business.Common.SystemClass.RealTimeValue.currentRubberNotify;

        }
        /// <summary>
        /// Runs the setup steps in order inside one try; if a step throws, its message is shown and
        /// the steps after it are skipped.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Three controls get the DownSide style, and the first mixer process row is
                // coloured as Running from the start.
                WO6.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                MixerProcess3.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;

                MixerProcess1.TbColor = UserControls.uc.WoScheduleColor.Running;


                //文字相關
                LineNo.Text = "#" + Common.Mtd.MachineID;
                // Also called again by xMenu_ChangeLang, so these texts follow a language switch.
                RefreshLanguage();


                //C隔膠量初始化
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();

                //无C胶配置，隐藏掉c胶
                if (!Common.Mtd.RubberScaleExist)
                {
                    // With no rubber scale, column 0 gets zero star weight and so no star space,
                    // while columns 1, 3 and 5 get equal one-star weights and split that space
                    // evenly.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Collapsed;
                    RubberScale.Visibility = Visibility.Collapsed;                
                }

                //menu start
                xMenu.MenuLoad();

                //button
                FunBtn.SetButtonStatus();

                //時間顯示
                Task TimeTask = new Task(() =>
                {
                    // Endless loop on a pool thread; the text boxes belong to the UI thread, so
                    // each update goes through Dispatcher.Invoke, about once a second.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(() =>
                        {
                            DateTime dt = DateTime.Now;
                            this.EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = dt.ToString("HH:mm:ss");
                        });
                        Thread.Sleep(1000);
                    }
                });
                TimeTask.Start();

                //工單排成表
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() => { this.WorkOrderSechdule_Refresh(); });
                // Fills the schedule once off the UI thread; the RefreshWorkOrder subscription
                // just above redraws it again each time that event is raised.
                Task WorkOrderTask = new Task(() => 
                {
                    WorkOrderSechdule_Refresh();                                   
                });
                WorkOrderTask.Start();

                //DataBase connect test
                Task DbConnTask = new Task(() =>
                    {
                        // Tests the connection every 10 seconds and sets
                        // MachineAlarm.DataBaseError to true while DatabaseConnectionOK is false,
                        // and back to false when it recovers.
                        while (true)
                        {
                            Common.Mtd.TestDBConn();
                            Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError =
                            (Common.Mtd.DatabaseConnectionOK == false);
                            Thread.Sleep(10000);
                        }
                    });
                DbConnTask.Start();


                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                    ms = new Business.CustomMachine.SP_MSL_Machine();
                else ms = new Business.CustomMachine.SSMachine();

                // The subscription is made before the control is added to the grid, so a
                // RefreshSchedule raised by ms redraws the work-order schedule.
                ms.RefreshSchedule += new Business.CustomMachine.CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                this.MasterScaleGrid.Children.Add(ms);

                // Only when Common.Mtd.UseModbusInterface is set, a refresh request from the
                // Modbus server also redraws the schedule; failure here is shown in its own
                // message.
                try
                {
                    //modbus interface
                    //工單更改即時刷新控制端
                    if (Common.Mtd.UseModbusInterface)
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent +=
                        new Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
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
        /// Header texts come from application resources by key, so FindResource throws when a key
        /// is missing, and that exception reaches the caller.
        /// </summary>
        private void RefreshLanguage()
        {
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            this.WorkingMaterial1.BindTitle();
            this.WorkingMaterial2.BindTitle();
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // The header style depends on the length of the ActualValue text: a six-character text
            // picks style s4, a four-character text picks s3.
            if(Application.Current.FindResource("ActualValue").ToString().Length>4)
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            else
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s3"); 
        }
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }
        /// <summary>
        /// Called from the loading task, from events, from the reset button and from the Modbus
        /// server, so it may run on any thread; it reads the list first and then does all control
        /// updates in one Dispatcher.Invoke.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm B_MainForm = new B_MainForm();
                DataTable dt = B_MainForm.GetWorkOrderList();
                // At most six rows are shown: with nine work orders only the first six appear, and
                // with two orders the count is two.
                int TableMaxRow = (dt.Rows.Count > 6 ? 6 : dt.Rows.Count);
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is cleared first, so rows past the new count don't keep the text
                    // of an older, longer list.
                    for (int Row = 0; Row < WoSchedule.Children.Count; Row++)
                    {
                        UserControls.ucWoSchedule UC = (UserControls.ucWoSchedule)WoSchedule.Children[Row];
                        UC.C0Text = string.Empty;
                        UC.C1Text = string.Empty;
                        UC.C2Text = string.Empty;
                        UC.BindData();

                    }
                    // Rows are numbered from 1; WoSchedule needs at least TableMaxRow children, or
                    // the index throws and the error is logged below.
                    for (int Row = 0; Row < TableMaxRow; Row++)
                    {
                        UserControls.ucWoSchedule UC = (UserControls.ucWoSchedule)WoSchedule.Children[Row];

                        UC.C0Text = (Row + 1).ToString();
                        UC.C1Text = dt.Rows[Row]["WorkOrderNo"].ToString();
                        UC.C2Text = dt.Rows[Row]["BatchNum"].ToString();
                        // OrderState 3, 2 and 1 map to Finished, Running and Waiting; any other
                        // value leaves the row's previous colour.
                        switch (dt.Rows[Row]["OrderState"].ToString())
                        {
                            case "3": UC.TbColor = UserControls.uc.WoScheduleColor.Finished; break;
                            case "2": UC.TbColor = UserControls.uc.WoScheduleColor.Running; break;
                            case "1": UC.TbColor = UserControls.uc.WoScheduleColor.Waiting; break;
                        }

                        UC.BindData();

                    }
                }));
            }
            catch (Exception ex)
            {
                // Errors, including those thrown inside the dispatched update, are logged under
                // PARAMETER and not shown to the operator.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PARAMETER);
            }

        }

        /// <summary>
        /// Dispatches menu actions by code; codes not listed here are ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    // obj must be a WorkOrderModel whose TargetBatchNum has a value, or the cast
                    // or .Value throws.
                    AutoScale.Model.WorkOrderModel MdWorkOrder = (AutoScale.Model.WorkOrderModel)obj;
                    ms.UpdateWorkOrderBatch(MdWorkOrder.WorkOrderNo, MdWorkOrder.TargetBatchNum.Value, true);
                    break;
                case "TankNoChanged":
                    string s = string.Empty;
                    // Uses the work order now in production; nothing happens when there is none or
                    // ms is not yet set.
                    if (Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) s = Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                    if (!string.IsNullOrEmpty(s) && ms != null)
                    {
                        ms.UpdateFormulaDetail(s);
                    };
                    break;
                case "UserLogin":
                    // After a login the function buttons and both relay tank values are refreshed.
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        // The menu passes its value as obj, and its ToString result is given to
                        // ms.
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "HelixFillRun":
                    // HelixFillRun and SuctionSetting open modal windows, so this handler waits
                    // until they close.
                    WindowR r = new WindowR();
                    r.ShowDialog();
                    break;
                case "SuctionSetting":
                    WindowS ws = new WindowS();//防尘盖帽设定
                    ws.ShowDialog();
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
            // Unloading this window ends the whole application.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Asks for confirmation; on Yes, and only when ms is set, calls SystemReset and then
        /// redraws the schedule. Errors are logged under OPERATION.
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
                else return;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.OPERATION);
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
        /// Does nothing when the MachineType setting is "1". Otherwise it needs a current work
        /// order and at least one row from GetNextWorkOrder, and it uses that first row's
        /// WorkOrderNo and SortID.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // A missing MachineType key makes ToString throw, which the catch below shows as a
                // message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                B_MainForm B_MainForm = new B_MainForm();                
                DataTable dt = B_MainForm.GetNextWorkOrder();
                string strWoNo = string.Empty;
                string strWoNoSelected = string.Empty;
                int intSortID = 0;
                if (Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) strWoNo = Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(strWoNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    strWoNoSelected = dt.Rows[0]["WorkOrderNo"].ToString();
                    // SortID must parse as an integer, or int.Parse throws and the message is
                    // shown.
                    intSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                }
                // Answering No stops here, before any change is made.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ms != null)
                {
                    int batch = Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                    // The current work order is first set to its current batch with false, and
                    // then the sort IDs of the current and selected work orders are changed.
                    ms.UpdateWorkOrderBatch(strWoNo, batch, false);
                    B_MainForm.UpdateSortIDForChaDan(strWoNo, strWoNoSelected, intSortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Also skipped when MachineType is "1". It sets the current work order's target to the
        /// batch now running, so with CurrentBatch 4 the target becomes "4" in the database.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                string strWoNo = string.Empty;
                if (Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null) strWoNo = Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(strWoNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                int batch = Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm B_MainForm = new B_MainForm();
                if (ms != null)
                {
                    // Unlike the handler above, this passes true, then stores the same batch as
                    // the target batch number.
                    ms.UpdateWorkOrderBatch(strWoNo, batch, true);
                    B_MainForm.UpdateTargetBatchNum(strWoNo, batch.ToString());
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
