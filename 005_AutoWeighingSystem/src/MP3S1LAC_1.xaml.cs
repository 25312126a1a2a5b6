/*
 * Runs the main operator screen for a weighing line: on load it styles the layout, starts
 * background loops for the clock, the database check and, with MES configured, a timed schedule
 * refresh, then calls InitLoadOPC. InitLoadOPC copies the business settings into an OPC settings
 * object, builds the machine-control object ct from it and binds ct's notify objects as
 * DataContexts, so the scale, mixer and rubber panels follow live values.
 * WorkOrderSechdule_Refresh reads the work order list and fills up to six schedule tiles on the UI
 * thread; the load task, ct's work order change event, a static business event, the MES loop, the
 * Modbus hook and the function buttons all trigger it. Menu, button and scale-click handlers act
 * on the shared ct and OpcSystemSetting, and most of them check ct for null first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using ScreenMonitor;
using System.Threading.Tasks;
using System.Threading;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using AutoWeighingSystem.UserControls;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using System.Windows.Media;
using AutoWeighingSystem.Business.StationUI;
using System.Configuration;
namespace AutoWeighingSystem
{
    public partial class MP3S1LAC_1 : Window
    {
        /// <summary>
        /// Replaced with a new list each time WorkOrderSechdule_Refresh writes its packing-scale
        /// log entry.
        /// </summary>
        protected ArrayList arrLog;
        //密炼机控制模式
        OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;
        //系统设置
        OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting OpcSystemSetting;
        /// <summary>
        /// Each dialog field gets a new instance on every matching menu click and is shown modally
        /// with the shared OpcSystemSetting.
        /// </summary>
        frm_SystemConfig frm_SystemConfig;
        frm_SystemConfig2 frm_SystemConfig2;
        frm_FactoryConfig frm_FactoryConfig;
        frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;

        /// <summary>
        /// Created only when a scale is clicked while ct is in Manual running state.
        /// </summary>
        OPC.AutoWeighingSystem.ManualWindowEx manualWindow;

        /// <summary>
        /// Created only when the packing scale is configured, and then added to MasterScaleGrid
        /// collapsed; the schedule refresh and the StartPacking menu code call into it.
        /// </summary>
        ucPackingScale ps;

        /// <summary>
        /// Assigned only when MES is configured.
        /// </summary>
        StationState ss;

        public MP3S1LAC_1()
        {
            // All runtime setup waits for Window_Loaded, so named controls and resources are
            // available by then.
            InitializeComponent();
        }

        #region Window AND UserControl
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = uc.WoScheduleColor.Running;
                MixerProcess3.TbStyle = uc.UserControlStyles.DownSide;
          
                // Shows the configured machine ID with a leading "#", e.g. MachineID 3 gives "#3".
                LineNo.Text = "#" + Common.Mtd.MachineID;
                // Runs before any binding; it needs dgRubberlist to have at least three columns
                // and every resource key to exist, or FindResource throws and the outer catch
                // skips all later setup.
                RefreshLanguage();

                //显示继电器仓值
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                LiquidScale.ShowRelayTankValue();

                //没有胶料秤时，第一列宽度设为0，隐藏垂直线，隐藏胶料秤
                if (!Common.Mtd.RubberScaleExist)
                {
                    // A star width of 0 gives the first column no share of the space, so the other
                    // columns take the full width.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }
                xMenu.MenuLoad();//加载菜单
                FunBtn.SetButtonStatus();//设置按钮状态

                // Endless clock loop on a pool thread; Dispatcher.Invoke moves each update onto
                // the UI thread, because WPF controls can only be changed there, and the
                // one-second sleep sets the refresh rate.
                Task tDateTime = new Task(new Action(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime time = DateTime.Now;
                            EquipDate.Text = time.ToString("yyyy/MM/dd");
                            EquipTime.Text = time.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                }));
                tDateTime.Start();

                
                // Any code that raises this static business event refreshes this schedule; because
                // the refresh marshals its UI work through the Dispatcher, it may be raised from
                // any thread.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });


                // The first schedule load runs off the UI thread so the database query does not
                // hold up the window's appearance.
                Task tWorkOrder = new Task(new Action(() =>
                {
                    WorkOrderSechdule_Refresh();
                }));
                tWorkOrder.Start();

                // Every 10 seconds it tests the database and sets the DataBaseError alarm flag to
                // the inverse of the connection result, so a lost connection shows as an alarm
                // within about 10 seconds.
                Task tDataBaseConnect = new Task(new Action(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;


                        Thread.Sleep(10000);

                    }
                }));
                tDataBaseConnect.Start();


                // With MES configured, the schedule is also reloaded every 15 seconds; the sleep
                // comes before the refresh, so the first timed reload happens 15 seconds after
                // load.
                if (Common.Mtd.MESExist)
                {
                    ss = new StationState();
                    Forms.Classes.Class1 classInstance = new Forms.Classes.Class1();
                    Task t = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    t.Start();

                }

                // The packing scale control is only created here, so code that uses ps runs only
                // when this setting is on.
                if (Common.Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;

                }

                //初始化OPC
                InitLoadOPC();

               
                try
                {
                    // The Modbus hook has its own try/catch, so a failure here shows its own
                    // message and does not reach the outer handler.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += new Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch(Exception err)
                {
                    MessageBox.Show(err.Message);
                }
  
            }
            catch (Exception ex)
            {
                // An exception in any earlier step skips every step after it in this method,
                // including InitLoadOPC.
                MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// 初始化OPC
        /// </summary>
        private void InitLoadOPC()
        {
            try
            {
                #region 设置OPC参数

                OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel ParaRubberCheckModel = new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
                Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> OpcRubberCheckModel = new Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
                // Copies each rubber check entry from the business settings type into the OPC type
                // under the same key, carrying only BuckleWeight, ExpirationDate and Rescan; with
                // no source dictionary the OPC side gets an empty one.
                if (Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
                {
                    Business.Common.SystemClass.RubberCheckModel EmsRubberCheckModel;
                    foreach (string s in Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                    {
                        EmsRubberCheckModel = Business.Common.SystemClass.SystemSetting.rubberCheckModel[s];
                        OpcRubberCheckModel.Add(s, new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                        {
                            BuckleWeight = EmsRubberCheckModel.BuckleWeight,
                            ExpirationDate = EmsRubberCheckModel.ExpirationDate,
                            Rescan = EmsRubberCheckModel.Rescan,
                        });
                    }
                }
                // MESExist is fixed to false and BU_Code and OperatorID to empty here, whatever
                // the business settings hold; ScanRubberBarcode becomes true only for the exact
                // string "Y", and any other value, null included, gives false.
                OpcSystemSetting = new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting()
                {
                    BU_Code = "",
                    liquidMSection = Business.Common.SystemClass.SystemSetting.liquidSection,
                    MachineID = Business.Common.SystemClass.SystemSetting.MachineID,
                    MachineType = Business.Common.SystemClass.SystemSetting.MachineType,
                    MESExist = false,
                    OperatorID = "",
                    RubberScaleExist = Business.Common.SystemClass.SystemSetting.RubberScaleExist,
                    RubberSNum = Business.Common.SystemClass.SystemSetting.RubberSNum,
                    ScaleType = Business.Common.SystemClass.SystemSetting.ScaleType,

                    BlankingWay = Business.Common.SystemClass.SystemSetting.BlankingWay,
                    ScanBarcodeCOM = Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                    ChartXYMaximum = Business.Common.SystemClass.SystemSetting.ChartXYMaximum,
                    rubberCheckModel = OpcRubberCheckModel,
                    UseAutomaticControl = true,//自动称量,默认为true
                    
                };

                #endregion



                // The control object is built from the settings assembled above, so those values
                // must be final before this line; the dialogs opened from the menu get the same
                // settings instance.
                ct = new OPC.AutoWeighingSystem.Business.CustomMachine.MSRMachineProcessControl(OpcSystemSetting);




                // Subscribed before the bindings, so a work order change from ct updates the
                // current work order number and reloads the schedule.
                ct.WorkOrderChange += ct_WorkOrderChange;

                //设置投入秤
                MasterScale.DataContext = ct.HostRealTimeValue;
                // Each scale panel and its working-material panel share one real-time object, so
                // both always show the same values for that scale.
                WorkingMaterial1.DataContext = ct.HostRealTimeValue;

                AssistantScale.DataContext = ct.DeputyRealTimeValue;
                WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;

                LiquidScale.DataContext = ct.LiquidRealTimeValue;
                WorkingMaterial3.DataContext = ct.LiquidRealTimeValue;

                ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;

                AlarmMsg.DataContext = ct.AlarmNotify;
                FunBtn.DataContext = ct.MachineParametersNotify;

                // The rubber scale panel, the gum-to-mixer view and the current rubber grid all
                // share ct.RubberMachineParameterNotify.
                RubberScale.DataContext = ct.RubberMachineParameterNotify;
                GumToMixer.DataContext = ct.RubberMachineParameterNotify;
                MixerProcess1.DataContext = ct.TopProcessConfig;
                MixerProcess2.DataContext = ct.CenterProcessConfig;
                MixerProcess3.DataContext = ct.BottomProcessConfig;
                dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;


                   
                // The mixer panels bind to the process work order and to the mixer state and
                // real-time notify objects, which the second-screen window also receives below.
                ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;  
                SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
                BanburyState.DataContext = ct.MixerStateNotify;
                BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
                BanburyControlState.DataContext = ct.MixerStateNotify;




                //启动第2台屏幕
                if (Common.Mtd.RubberScaleExist)
                {

                    // The second window opens only when a rubber scale is configured and more than
                    // one screen is attached; it gets the same notify objects, so both screens
                    // show the same live data.
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale newWindow2 = new WinRubberScale(1, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder, ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig);
                        // This local ss hides the StationState field of the same name. The window
                        // is sized to the first non-primary screen's working area, and if none is
                        // found it keeps its default position.
                        System.Windows.Forms.Screen ss = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (ss != null)
                        {
                            System.Drawing.Rectangle rectangle = ss.WorkingArea;
                            newWindow2.Top = rectangle.Top;
                            newWindow2.Left = rectangle.Left;
                            newWindow2.Width = ss.WorkingArea.Width;
                            newWindow2.Height = ss.WorkingArea.Height;
                        }
                        newWindow2.Show();
                    }

                    
                }


            }
            catch (Exception ex)
            {

                // If the exception comes before ct is assigned, ct stays null and the handlers
                // that check it do nothing.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 工单改变引发刷新工单排程
        /// </summary>
        /// <param name="strWorkOrderNo"></param>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            // State 2 is the value the schedule shows as Running, so only a running work order is
            // recorded as current production; any other state clears it.
            if(OrderState == 2)
            {
                AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新语言
        /// </summary>
        private void RefreshLanguage()
        {
            // The labels come from application resources, so a language switch takes effect only
            // when this method runs again.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
            WorkingMaterial3.BindTitle();


            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // Picks the header style from the translated label's length, e.g. a 12-character
            // "ActualValue" text uses style s5 and a 4-character one uses s4.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s5");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
        }
        #endregion

        #region 工单排程
        /// <summary>
        /// 刷新排程
        /// </summary>
        private void ms_RefreshSchedule()
        {
            // Wraps the refresh with no argument.
            WorkOrderSechdule_Refresh();
        }
      
        /// <summary>
        /// 刷新排程
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm bMain = new B_MainForm();
                // The query runs on the calling thread, which is often a background task; only the
                // control updates below go to the UI thread.
                DataTable dt = bMain.GetWorkOrderList();

                // At most six work orders are shown, e.g. 9 rows show the first 6, and 4 rows fill
                // four tiles and leave the rest blank.
                int maxCount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                // Invoke blocks the calling thread until the UI thread finishes the update, so
                // background loops wait for it.
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every tile is blanked first, so a shorter list leaves no stale entries from
                    // the previous refresh.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData(); 
                    }

                    // Needs WoSchedule to hold at least maxCount children, all of type
                    // ucWoSchedule, or the index or the cast throws into the catch below.
                    for (int i = 0; i < maxCount; i++)
                    {
                        ucWoSchedule wo = (ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = (i+1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // States 3, 2 and 1 set the Finished, Running and Waiting colors; any
                        // other value keeps the tile's previous color.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                            wo.TbColor = uc.WoScheduleColor.Finished;
                            break;
                            case "2":
                            wo.TbColor = uc.WoScheduleColor.Running;
                            break;
                            case "1":
                            wo.TbColor = uc.WoScheduleColor.Waiting;
                            break;
                        }
                        wo.BindData();
                    }
                }));

                // After the screen update, the packing scale's copy of the mixer schedule is
                // refreshed as well, and each refresh writes a log entry under the PackingScale
                // log type.
                if (Common.Mtd.PackingScaleExist)
                {
                    ps.UpdateMixerWorkOrderSchedule();

                    arrLog = new ArrayList();
                    arrLog.Add("上辅机工单排程刷新时，刷新包装秤人机上的密炼机排程");
                    Common.Log.GetIns().WriteReadmeLog(arrLog, Common.Log.LogType.PackingScale);
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged, with no message box, because this method mostly runs on
                // background threads.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }


        }
        #endregion

        /// <summary>
        /// Dispatches menu actions by code string; codes not listed here are ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged"://生产量+1
                    WorkOrderModel wo = (WorkOrderModel)obj;
                    int dboBatchNum;
                    // The return value and the returned batch number are not used; the schedule
                    // refresh comes through ct's events if any.
                    if (ct.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value, out dboBatchNum,true))
                    {

                    }
                    break;
                case "StartPacking"://手动上工序开球门
                    // obj must be a WorkOrderModel here.
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged": // 油料修改
                    // The formula detail is reloaded only when ct exists and has a current process
                    // work order.
                    string WorkOrderNo = string.Empty;
                    if (ct != null) WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(WorkOrderNo))
                    {

                        if (ct != null)
                        {
                            ct.OnUpdateFormulaDetail(WorkOrderNo);
                        }
                    }
                    break;
                case "UserLogin":
                    // After a login, button states and relay tank values are refreshed, since both
                    // are set at load.
                    FunBtn.SetButtonStatus();
                    //显示继电器仓值
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    LiquidScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if(ct != null)
                    {
                        // Here obj's string form is used as the work order number.
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig"://系统配置
                    frm_SystemConfig = new frm_SystemConfig(OpcSystemSetting);
                    // Each configuration dialog is modal, so the main window waits until it
                    // closes.
                    frm_SystemConfig.ShowDialog();
                    break;
                case "SystemConfig2":
                    frm_SystemConfig2 = new frm_SystemConfig2(OpcSystemSetting);
                    frm_SystemConfig2.ShowDialog();
                    break;
                case "ScaleCalibration":
                    // Calibration is told whether the machine is in manual mode. Without ct the
                    // flag is false and no real-time values are passed.
                    frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Manual, ct?.HostRealTimeValue, ct?.DeputyRealTimeValue, ct?.LiquidRealTimeValue);
                    frm_CalibrationForMitsubishi.ShowDialog();
                    break;
                case "FactoryConfig":
                    frm_FactoryConfig = new frm_FactoryConfig(OpcSystemSetting);
                    frm_FactoryConfig.ShowDialog();
                    break;
                case "HelixFillRun":
                    // WindowR and WindowS are modal dialogs that receive the shared settings.
                    OPC.AutoWeighingSystem.WindowR mixer_test = new OPC.AutoWeighingSystem.WindowR(OpcSystemSetting);
                    mixer_test.ShowDialog();
                    break;
                case "SuctionSetting":
                    OPC.AutoWeighingSystem.WindowS mixer_suction = new OPC.AutoWeighingSystem.WindowS(OpcSystemSetting);
                    mixer_suction.ShowDialog();
                    break;
            }
        }

        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // Grid and panel labels are reloaded first, then the same language code is passed on
            // to ct for its control screens.
            RefreshLanguage();

            //刷新控制界面系统语言
            if (ct != null)
            {
                ct.OnSystemLanguageChange(MenuCode);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
   
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window shuts down the whole application, which ends the background
            // loops and closes the second-screen window too.
            Application.Current.Shutdown();
        }

        #region 功能键
        /// <summary>
        /// Asks for confirmation using resource texts and, on Yes, calls PCControlReset(true) on
        /// ct; failures are written to the MachineReset log, not shown.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                    Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.PCControlReset(true);
                    }
                }
                else
                {
                    return;
                }


            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.MachineReset);
            }
        }

        /// <summary>
        /// Switching between automatic and manual is done entirely by ct; nothing happens if ct was
        /// never created.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Does nothing when the MachineType app setting is "1". Otherwise it needs a current
        /// process work order and at least one next work order, asks for confirmation, closes the
        /// current order at its current batch count, and only if that succeeds swaps the sort order
        /// with the first next work order, reloads the schedule and confirms.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // A missing MachineType key makes ToString throw, which the catch below shows as a
                // message.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                
                    B_MainForm bMain = new B_MainForm();
                    DataTable dt = bMain.GetNextWorkOrder();

                    string havingDoneWorkOrderNo = string.Empty;
                    string nextWorkOrderNo = string.Empty;
                    int nextWorkOrderSortID = 0;
                    if (ct != null) havingDoneWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (string.IsNullOrEmpty(havingDoneWorkOrderNo))
                    {
                        MessageBox.Show(Application.Current.FindResource("A597").ToString());
                        return;
                    }
                    if (!(dt.Rows.Count > 0))
                    {
                        MessageBox.Show(Application.Current.FindResource("A596").ToString());
                        return;
                    }
                    nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                    // Only the first row of the next work order query is used; a non-numeric
                    // SortID makes int.Parse throw into the catch.
                    nextWorkOrderSortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                    if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                    if (ct != null)
                    {
                        int batchNum = 0;
                        if (ct.UpdateWorkOrderBatch(havingDoneWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out batchNum,false))
                        {
                            bMain.UpdateSortIDForChaDan(havingDoneWorkOrderNo, nextWorkOrderNo, nextWorkOrderSortID);
                            WorkOrderSechdule_Refresh();
                            MessageBox.Show(Application.Current.FindResource("A599").ToString());

                        }
                    }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same MachineType guard and current work order check as ClickChaDan. On success
        /// it stores the batch number returned by UpdateWorkOrderBatch as the target batch count,
        /// e.g. a returned 7 is written as "7", then reloads the schedule.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                string WorkOrderNo = string.Empty;
                if (ct != null) WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(WorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm bMain = new B_MainForm();
                if (ct != null)
                {
                    int batchNum = 0;
                    if (ct.UpdateWorkOrderBatch(WorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out batchNum,true))
                    {
                        bMain.UpdateTargetBatchNum(WorkOrderNo, batchNum.ToString());
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        WorkOrderSechdule_Refresh();

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 密炼机state

        #region 复位密炼机状态
        /// <summary>
        /// 复位密炼机状态
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same confirmation pattern as the control reset, but it calls OnMixerReset on ct;
            // failures go to the MachineReset log.
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                    Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnMixerReset();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {

                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.MachineReset);
            }
        }
        #endregion

        #endregion
        private void xMenu_MenuExit(object obj)
        {
            // Exiting from the menu shuts down the whole application, like unloading the window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// A scale click opens the manual weighing window only while ct is in Manual running state;
        /// in any other state the click is ignored.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Manual)
                    {
                        // The clicked scale number is passed on together with all three scales'
                        // real-time objects.
                        manualWindow = new OPC.AutoWeighingSystem.ManualWindowEx(strScaleNo, OpcSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

}
