/*
 * Drives the main operator window of a weighing line. The constructor points each panel at a
 * shared live-value object from RealTimeValue, so the XAML bindings follow whatever other code
 * writes there. Window_Loaded lays out the screen and starts background loops for the clock and a
 * database check. It also picks a master-scale control depending on whether a rubber scale is
 * configured, and hooks work-order refresh requests from the business layer, that control and,
 * optionally, the Modbus server. WorkOrderSechdule_Refresh is the common path that reloads up to
 * six work orders into the schedule rows, and menu, button and key handlers pass operator actions
 * to the scale control held in ms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.CustomMachine;
using System.ComponentModel;
using AutoScale.Model;
using System.Threading.Tasks;
using System.Threading;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoScale.BLL.AWS;
using System.Windows.Input;
using System.Configuration;
using AutoWeighingSystem.Business.Common.ModbusClass;


namespace AutoWeighingSystem
{
    /// <summary>
    /// MP1S1L.xaml 的交互逻辑
    /// </summary>
    public partial class MP1S1L : Window
    {     

        /// <summary>
        /// Master-scale control created in Window_Loaded; handlers test it for null because it does
        /// not exist before loading, or if loading throws before it is created.
        /// </summary>
        CustomTemplate ms;
        /// <summary>
        /// Packing-scale control, created only when Common.Mtd.PackingScaleExist is set; it stays
        /// null otherwise.
        /// </summary>
        UserControls.ucPackingScale ps;

        public MP1S1L()
        {
            InitializeComponent();            
            // Each panel's DataContext is a shared object in RealTimeValue, so its bindings show
            // live values without this window copying anything.
            MasterScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            WorkingMaterial1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.HostRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify;
            AlarmMsg.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.MachineAlarm;
            FunBtn.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.autoNotify;

            RubberScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;

            // The three mixer-process rows bind to three separate notify objects, one per process
            // slot.
            MixerProcess1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
            MixerProcess2.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
            MixerProcess3.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;

            LackMaterialList1.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.materialStockNotify;
            dgRubberlist.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.listRubberMaterialNotifys;

            RubberScale.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            GumToMixer.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
            // The current-rubber grid shares the same notify object as the rubber scale panels, so
            // all three show the same rubber data.
            rubberGridCurrent.DataContext = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentRubberNotify;
           
        }

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = UserControls.uc.WoScheduleColor.Running;

                // The line label is the configured machine ID with a leading '#', e.g. ID 3 shows
                // "#3".
                LineNo.Text = "#" + Common.Mtd.MachineID;               
                RefreshLanguage();
                MasterScale.ShowRelayTankValue();
                
                // Without a rubber scale, column 0 shrinks to zero stars and column 2 takes one
                // star, so the scale area shifts into the space the hidden rubber panels leave.
                if (!Common.Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }

                xMenu.MenuLoad();
                // SetButtonStatus runs again after each user login in xMenu_AfterMenuClick.
                FunBtn.SetButtonStatus();
                
                //更新时间.
                Task t01 = new Task(() =>
                {
                    // The clock loop runs on a background task for the life of the process and
                    // sets the text through the Dispatcher, since WPF controls may only be changed
                    // on the UI thread; it updates once a second.
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime date = DateTime.Now;
                            EquipDate.Text = date.ToString("yyyy/MM/dd");
                            EquipTime.Text = date.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                t01.Start();

                //刷新工单进度
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += () =>
                {
                    // The business layer raises this event, possibly off the UI thread, which
                    // WorkOrderSechdule_Refresh handles by doing its control updates through the
                    // Dispatcher.
                    WorkOrderSechdule_Refresh();
                };

                Task t02 = new Task(() =>
                {
                    // The first schedule load runs on a background task so the database query does
                    // not hold up window loading.
                    WorkOrderSechdule_Refresh();
                });
                t02.Start();

                Task t04 = new Task(() =>
                {
                    while (true)
                    {
                        // Every ten seconds the connection is tested and the result is written to
                        // MachineAlarm.DataBaseError, which the alarm panel bound in the
                        // constructor displays.
                        Common.Mtd.TestDBConn();
                        AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(1000 * 10);
                    }
                });
                t04.Start();

                //当前生产信息通知
                if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberScaleExist)
                {
                    // With a rubber scale the MSRMachine control is used, otherwise MSMachine;
                    // both are held as CustomTemplate, so the rest of the window calls only that
                    // base type.
                    ms = new MSRMachine();
                }
                else
                {
                    ms = new MSMachine();
                }
                // The scale control requests schedule refreshes through this event, which reaches
                // WorkOrderSechdule_Refresh via ms_RefreshSchedule.
                ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                this.MasterScaleGrid.Children.Add(ms);
               

                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing control goes into the same grid but starts collapsed; whenever
                    // the scale control reports a batch update, the packing control refreshes its
                    // mixer schedule.
                    ps = new AutoWeighingSystem.UserControls.ucPackingScale();
                    this.MasterScaleGrid.Children.Add(ps);                    

                    ps.Visibility = System.Windows.Visibility.Collapsed;

                    ms.UpdateWorkBatch += () =>
                    {
                        ps.UpdateMixerWorkOrderSchedule();
                    };
                }

                #region  使用modbus进行客户端对接
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // When the Modbus interface is enabled, a custom function code received by
                        // the Modbus server also triggers the schedule refresh, with the
                        // delegate's argument landing in the optional objs parameter.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(this.WorkOrderSechdule_Refresh);
                    }


                }
                catch (Exception ex_InitModbus)
                {
                    MessageBox.Show(ex_InitModbus.Message);
                }
                #endregion   

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);    
            }
      
        }

        void RefreshLanguage()
        {
            // Texts come from application resources looked up by key, so calling this again after
            // a language switch (xMenu_ChangeLang) rewrites every header in the new language.
            LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();

            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();

            // The header style depends on the length of the translated "ActualValue" text: more
            // than four characters selects s4, otherwise s3, so a five-character text gets s4 and
            // a four-character one gets s3.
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
        /// Bridges the scale control's RefreshSchedule event to the shared schedule refresh.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// The query runs on the calling thread, and only the control updates go through
        /// Dispatcher.Invoke, so this can be called from background tasks, the business-layer event
        /// and Modbus alike. Errors go to the file log instead of a message box.
        /// </summary>
        void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm bll = new B_MainForm();
                System.Data.DataTable dt = bll.GetWorkOrderList();
                // Only the first six orders are shown, and rows are indexed directly, so
                // WoSchedule must hold at least six ucWoSchedule children.
                int rows = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is blanked first, so rows past the new count don't keep old
                    // orders; e.g. with four orders, rows five and six end up empty.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];

                        uc.C0Text = String.Empty;
                        uc.C1Text = String.Empty;
                        uc.C2Text = String.Empty;
                        uc.BindData();
                    }

                    for (int i = 0; i < rows; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        // Column 0 is the 1-based position, so the first order shows "1".
                        uc.C0Text = (i + 1).ToString();
                        uc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // OrderState 3, 2 and 1 pick the Finished, Running and Waiting colors; any
                        // other value leaves the row with whatever color it had before, because
                        // the blanking loop does not reset colors.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                uc.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                uc.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                uc.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                            default:
                                break;
                        }
                        uc.BindData();
                    }
                }));

                // Invoke is synchronous, so the packing schedule refresh runs after the rows above
                // are already updated.
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.FILE);
            }

        }

        /// <summary>
        /// Dispatches menu actions by code. obj is a WorkOrderModel for batch changes and packing
        /// starts, and is passed as text to UpdateFormulaDetail for working-parameter changes.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                //生产批次改变
                case "WoBatchChanged":
                    WorkOrderModel newModel = (WorkOrderModel)obj;
                    // TargetBatchNum is nullable and read through .Value, so it must hold a value
                    // when this menu code arrives.
                    ms.UpdateWorkOrderBatch(newModel.WorkOrderNo, newModel.TargetBatchNum.Value, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false); 
                    break;
                case "TankNoChanged":
                    string workOrderNo = string.Empty;

                    // Formula details are reloaded for the order currently in production; with no
                    // current order, nothing happens.
                    if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        workOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                    if (!string.IsNullOrEmpty(workOrderNo) && (ms != null))
                    {
                        ms.UpdateFormulaDetail(workOrderNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ms != null)
                    {
                        ms.UpdateFormulaDetail(obj.ToString());
                    }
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
            // Unloading this window shuts down the whole application.
            Application.Current.Shutdown();
            return;
        }

        #endregion


        #region 添加机台回复

        /// <summary>
        /// Asks for a Yes/No confirmation, then resets the scale control and reloads the schedule;
        /// errors are written to the weighing log.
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.WEIGHING);
            }
            
        }
        #endregion

        #region 自动手动模式

        /// <summary>
        /// Auto/manual switching is handed entirely to the scale control and does nothing before
        /// that control exists.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
 
            if (ms != null)
            {
       
                ms.AutoManual();
            }


        }
        #endregion

        #region 插单
        /// <summary>
        /// Needs a current order and at least one row from GetNextWorkOrder. After confirmation, it
        /// passes the current order and its current batch to UpdateWorkOrderBatch with false, then
        /// calls UpdateSortIDForChaDan with the next order's number and sort ID.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {          
            try
            {
                // When MachineType in the app config is "1", this command returns without doing
                // anything.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                B_MainForm bll = new B_MainForm();
                System.Data.DataTable dt = bll.GetNextWorkOrder();

                var workOrderNo = string.Empty;
                var nextWorkOrderNo = string.Empty;
                var nextSortID = 0;

                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    workOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                //更换生产批次
                nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // SortID must parse as an int; a non-numeric value throws and ends in the message
                // box below.
                nextSortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(workOrderNo, AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch, false);
                    //插单
                    bll.UpdateSortIDForChaDan(workOrderNo, nextWorkOrderNo, nextSortID);
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }               

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 看单
        /// <summary>
        /// Makes the batch now running the target batch of the current order, both in the scale
        /// control and in the database; e.g. while batch 5 runs, 5 becomes the target.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
             
                var workOrderNo = string.Empty;
                if (AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    workOrderNo = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo;

                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                int batchNumber = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch;
                B_MainForm b = new B_MainForm();

                if (ms != null)
                {
                    ms.UpdateWorkOrderBatch(workOrderNo, batchNumber, true);
                    b.UpdateTargetBatchNum(workOrderNo, batchNumber.ToString());
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion



        /// <summary>
        /// F8 opens the manual barcode dialog modally, and a barcode entered there is passed to the
        /// scale control's ManualBarcode_DataReceived; other keys are ignored.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F8:

                    if (ms == null)
                        return;

                   ManualBarcode manual = new ManualBarcode();
                   manual.manualBarcodeComplete += new AutoWeighingSystem.ManualBarcode.ManualBarcodeComplete(ms.ManualBarcode_DataReceived);
                   manual.ShowDialog();
                    
                    break;
                default:
                    break;
            }
        } 

    }
}
