/*
 * Runs the main window of a weighing and mixing station. On load it sets up the scale layout and
 * starts background loops for the clock, the work-order schedule and a database check. It then
 * builds a process-control object from a copy of the system settings, and most panels take their
 * DataContext from that object's notify properties, so they show whatever it publishes. Work-order
 * actions, resets, manual weighing and the configuration dialogs all go through the same object,
 * and most of them then reload the six-row schedule list. Login permissions enable the function
 * buttons, and OnMenuAfterMenuClick dispatches the menu codes.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.ModbusClass;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using AutoWeighingSystem.Business.StationUI;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using Common;
using AutoWeighingSystem.Forms.Classes;
using AutoWeighingSystem.Model;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shell;
using UserAuthority.BLL;
using UserAuthority.DAL;
using UserAuthority.Model;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S1LAC_OPC.xaml 的交互逻辑
    /// </summary>
    public partial class SP2S1LAC_OPC : BaseWindow
    {
        /// <summary>
        /// Process-control object created in InitLoadOPC; it is null until then, which is why most
        /// handlers check it before use.
        /// </summary>
        OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;

        /// <summary>
        /// Settings snapshot built in InitLoadOPC and passed to the control object, the manual
        /// window and every configuration dialog; deleg1 refreshes its OperatorID after login.
        /// </summary>
        SystemSetting OpcSystemSetting;
        /// <summary>
        /// Each dialog field gets a new instance every time its menu item is chosen, replacing
        /// whatever it held before.
        /// </summary>
        frm_SystemConfig frm_SystemConfig;
        frm_SystemConfig2 frm_SystemConfig2;
        frm_FactoryConfig frm_FactoryConfig;
        frm_FactoryScrewConfig frm_FactoryScrewConfig;
        frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        OPC.AutoWeighingSystem.ManualWindowEx manualWindow;

        /// <summary>
        /// Assigned only when MESExist is set in Window_Loaded; otherwise it stays null.
        /// </summary>
        StationState ss;
        /// <summary>
        /// Packing-scale panel, created only when PackingScaleExist is set and null otherwise;
        /// WorkOrderSechdule_Refresh calls it only under that same flag.
        /// </summary>
        ucPackingScale ps;

        public SP2S1LAC_OPC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Startup sequence. Except for the Modbus hookup, which has its own catch, any exception
        /// shows a message box and skips the remaining steps.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fixed style and colour presets applied in code before any data arrives.
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;

                // Machine number shown with a leading '#', so MachineID 3 displays as "#3".
                LineNo.Text = "#" + Mtd.MachineID;

                // Localized headers are applied here and again on every language change.
                RefreshLanguage();

                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();

                // Without a rubber scale, column 0 shrinks to zero width and columns 1, 3 and 5
                // each get 1*, so they split the row equally; columns 2 and 4 keep their widths
                // from the markup.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    // Hidden stops the elements from being drawn, but they keep their place in
                    // layout.
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }

                // Clock loop. Every second it moves onto the UI thread through the dispatcher,
                // because the text blocks can only be changed there. The loop never returns.
                Task t1 = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime cn = DateTime.Now;

                            // HH:mm:ss is a 24-hour format, so half past two in the afternoon
                            // shows as 14:30:00.
                            EquipDate.Text = cn.ToString("yyyy/MM/dd");
                            EquipTime.Text = cn.ToString("HH:mm:ss");
                        }));

                        System.Threading.Thread.Sleep(1000);
                    }
                });
                t1.Start();

                // Any refresh raised through B_MainForm.RefreshWorkOrder reloads the schedule; the
                // handler is added on each load.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                // The first schedule load runs off the UI thread so the list query does not block
                // the window; the refresh moves its own control updates onto the dispatcher.
                Task t2 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                t2.Start();

                // Database watchdog: every 10 seconds it tests the connection and copies the
                // result into the shared DataBaseError alarm flag, which is true when the
                // connection is not OK.
                Task t3 = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;

                        System.Threading.Thread.Sleep(10 * 1000);
                    }
                });
                t3.Start();

                // 初始化通信
                InitLoadOPC();

                // MES mode adds a refresh loop that sleeps first, so its first refresh comes 15
                // seconds after load, on top of the immediate one from t2.
                if (Mtd.MESExist)
                {
                    ss = new StationState();

                    Class1 c = new Class1();

                    // 刷新工單列表
                    Task t = new Task(() =>
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(15 * 1000);

                            WorkOrderSechdule_Refresh();
                        }
                    });
                    t.Start();

                }

                // The packing panel is added to the master scale grid but starts collapsed, taking
                // no space.
                if (Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = System.Windows.Visibility.Collapsed;
                }

                // This step has its own catch to report errors; it is also the last step, so
                // nothing after it is skipped either way.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        // A custom Modbus function code can also trigger a refresh on whatever
                        // thread raises it; the refresh routes its UI work through the dispatcher
                        // itself.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);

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
        /// Builds the settings snapshot and the controller, then binds the panels. Handlers that
        /// read ct or OpcSystemSetting see null until this has run.
        /// </summary>
        private void InitLoadOPC()
        {
            SystemSetting.RubberCheckModel rubberCheckModel = new SystemSetting.RubberCheckModel();
            // Copies each rubber-check entry into a new dictionary and new models, carrying only
            // BuckleWeight, ExpirationDate and Rescan. A null source leaves the copy empty.
            Dictionary<string, SystemSetting.RubberCheckModel> opcrubberCheckModel = new Dictionary<string, SystemSetting.RubberCheckModel>();
            if (SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string key in SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    var v = SystemClass.SystemSetting.rubberCheckModel[key];
                    opcrubberCheckModel.Add(key, new SystemSetting.RubberCheckModel() { BuckleWeight = v.BuckleWeight, ExpirationDate = v.ExpirationDate, Rescan = v.Rescan });
                }
            }
            // MESExist is always false and BU_Code always empty in this snapshot, whatever the
            // shared settings say. ScanRubberBarcode becomes true only for exactly "Y", so "y" or
            // "Yes" give false.
            OpcSystemSetting = new SystemSetting
            {
                BU_Code = "",
                liquidMSection = SystemClass.SystemSetting.liquidSection,
                MachineID = SystemClass.SystemSetting.MachineID,
                MachineType = SystemClass.SystemSetting.MachineType,
                MESExist = false,
                OperatorID = UserAuthority.Common.Mtd.UserName,
                RubberScaleExist = SystemClass.SystemSetting.RubberScaleExist,
                RubberSNum = SystemClass.SystemSetting.RubberSNum,
                ScaleType = SystemClass.SystemSetting.ScaleType,
                BlankingWay = SystemClass.SystemSetting.BlankingWay,
                ScanBarcodeCOM = SystemClass.SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = SystemClass.SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                ChartXYMaximum = SystemClass.SystemSetting.ChartXYMaximum,
                rubberCheckModel= opcrubberCheckModel,
                UseAutomaticControl = SystemClass.SystemSetting.UseAutomaticControl
            };



            // The concrete controller takes the snapshot; the work-order and license handlers are
            // attached before any panel is bound.
            ct = new SP_ML_RMachineProcessControl(OpcSystemSetting);
            ct.WorkOrderChange += new OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
            ct.LicenseEvent += new OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);

            // The host and deputy real-time values each feed a scale panel and its
            // working-material list, so each pair updates from one object.
            MasterScale.DataContext = ct.HostRealTimeValue;
            WorkingMaterial1.DataContext = ct.HostRealTimeValue;

            AssistantScale.DataContext = ct.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;

            ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;

            AlarmMsg.DataContext = ct.AlarmNotify;
            FunBtn.DataContext = ct.MachineParametersNotify;

            RubberScale.DataContext = ct.RubberMachineParameterNotify;
            GumToMixer.DataContext = ct.RubberMachineParameterNotify;


            // The three mixer process panels bind to the top, centre and bottom process configs in
            // that order.
            MixerProcess1.DataContext = ct.TopProcessConfig;
            MixerProcess2.DataContext = ct.CenterProcessConfig;
            MixerProcess3.DataContext = ct.BottomProcessConfig;

            dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
            rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
            ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;
            SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
            txtTimeLimited.DataContext = ct.MachineParametersNotify;

            // The mixer state object feeds both the state panel and the control-state panel.
            BanburyState.DataContext = ct.MixerStateNotify;
            BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;

            BanburyControlState.DataContext = ct.MixerStateNotify;
        }

        /// <summary>
        /// Opens a rubber-scale window that fills the working area of a secondary monitor. This
        /// happens only when a rubber scale is configured and more than one screen exists. The
        /// window is built from the same notify objects as the main panels, so both show the same
        /// live data. ct must already be set, because its properties are passed in directly.
        /// </summary>
        private void ShowRubberScaleWindow()
        {
            try
            {
                if (Mtd.RubberScaleExist)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale frm = new WinRubberScale(1, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder, ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig);


                        // Takes the first non-primary screen; if none is found, the window is
                        // created but never shown.
                        System.Windows.Forms.Screen s = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (s != null)
                        {
                            // The working area excludes taskbars, so a 1920x1080 screen with a
                            // 40-pixel bottom taskbar gives a 1920x1040 window.
                            Rectangle rect = s.WorkingArea;
                            frm.Top = rect.Top;
                            frm.Left = rect.Left;
                            frm.Width = s.WorkingArea.Width;
                            frm.Height = s.WorkingArea.Height;

                            frm.Show();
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
        /// Answers the controller's license query: it runs WORunEncryptDogCheck on a new
        /// EncryptDogMtd and returns EncryptDogState. Any exception returns false.
        /// </summary>
        private bool ct_LicenseEvent(object obj)
        {
            try
            {
                EncryptDogMtd encryptDogMtd = new EncryptDogMtd();
                encryptDogMtd.WORunEncryptDogCheck();

                return encryptDogMtd.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Called by the controller when an order changes state. Only state 2, the value the
        /// schedule colours as Running, publishes the order number to the shared production notify;
        /// any other state clears it to empty. The schedule reloads in both cases.
        /// </summary>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            if (OrderState == 2)
            {
                SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }

            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// FindResource throws when a key is missing, so both header keys must exist in every
        /// loaded language dictionary.
        /// </summary>
        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        /// <summary>
        /// Same effect as calling WorkOrderSechdule_Refresh directly.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Reloads the order list and fills the schedule rows. It can be called from any thread:
        /// the query runs on the caller's thread, and all control changes go through WoSchedule's
        /// dispatcher. Errors are written to the RefreshWO log, not shown.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bll = new B_MainForm();
                DataTable dt = bll.GetWorkOrderList();

                // At most six orders are shown, so 9 rows give 6 and 4 rows give 4; WoSchedule
                // needs at least that many ucWoSchedule children.
                int rows = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is cleared and rebound first, so shorter lists leave no stale
                    // rows; going from 5 orders to 3 blanks rows 4 and 5.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule uw =  (ucWoSchedule)WoSchedule.Children[i];

                        uw.C0Text = string.Empty;
                        uw.C1Text = string.Empty;
                        uw.C2Text = string.Empty;

                        uw.BindData();
                    }

                    for (int i = 0; i < rows; i++)
                    {
                        ucWoSchedule uw = (ucWoSchedule)WoSchedule.Children[i];

                        // The row number is 1-based, so the first order shows "1".
                        uw.C0Text = (i + 1).ToString();
                        uw.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uw.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // "3" maps to Finished, "2" to Running and "1" to Waiting. Any other value
                        // keeps the row's previous colour, because clearing resets only the text.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                uw.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                uw.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                uw.TbColor = WoScheduleColor.Waiting;
                                break;
                        }

                        uw.BindData();
                    }
                }));

                // Invoke is synchronous, so the packing panel updates after every row is filled,
                // on the caller's thread.
                if (Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.RefreshWO);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// After a Yes it calls PCControlReset(true) on the controller; No returns without action.
        /// Errors go to the TurnTable log.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
            catch(Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.TurnTable);
            }
        }

        /// <summary>
        /// Passes the auto/manual request to the controller; before ct exists the click does
        /// nothing.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Does nothing when the MachineType app setting is "1", and a missing key throws into the
        /// catch. It needs a current process order and at least one row from GetNextWorkOrder, and
        /// it takes that row's WorkOrderNo and SortID. After a Yes, UpdateSortIDForChaDan runs only
        /// if the controller's batch update succeeds.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                B_MainForm bll = new B_MainForm();
                DataTable dt = bll.GetNextWorkOrder();

                string curWorkOrderNo = string.Empty;
                string nextWorkOrderNo = string.Empty;
                int nextWoSortID = 0;

                if (ct != null)
                    curWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(curWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // SortID must parse as an int; a non-numeric value throws and the catch shows the
                // message.
                nextWoSortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ct != null)
                {
                    int b = 0;
                    // false is passed as the last argument here and the out value b is not read,
                    // unlike the finish action below.
                    if (ct.UpdateWorkOrderBatch(curWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out b, false))
                    {
                        bll.UpdateSortIDForChaDan(curWorkOrderNo, nextWorkOrderNo, nextWoSortID);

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
        /// Same MachineType and current-order checks as the previous action, but there is no
        /// confirmation. The controller call passes true, and its out value b is stored as the
        /// order's target batch count before the schedule reloads.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string curWorkOrderNo = string.Empty;

                if (ct != null)
                    curWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(curWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm bll = new B_MainForm();

                if (ct != null)
                {
                    int b = 0;
                    if (ct.UpdateWorkOrderBatch(curWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out b, true))
                    {
                        // b is written as text, so an out value of 12 stores "12".
                        bll.UpdateTargetBatchNum(curWorkOrderNo, b.ToString());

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

        /// <summary>
        /// Same confirm-then-act pattern as the function-button reset, but it calls OnMixerReset;
        /// errors go to the same TurnTable log.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.TurnTable);
            }
        }

        /// <summary>
        /// Opens the manual window modally for the clicked scale only while the controller is
        /// Running; in any other state, or before ct exists, the click does nothing. The window
        /// shares the controller's host, deputy and liquid real-time values.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == RunningState.Running)
                    {
                        manualWindow = new OPC.AutoWeighingSystem.ManualWindowEx(strScaleNo, OpcSystemSetting,
                            ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exit is allowed only in IDLE or Running; other states show a message and return. After a
        /// Yes it disconnects the server before shutting down the application; with ct null nothing
        /// happens.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState != RunningState.IDLE && ct.MState != RunningState.Running)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }

                    MessageBoxResult result = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    OPCSystemSetting.DisConnectServer();
                    Application.Current.Shutdown();
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the parameter object for menu windows and fills in the current process order
        /// number once the controller exists. On error it shows the message and returns null.
        /// </summary>
        private WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                WinLoadParamter wlp = new WinLoadParamter();

                if (ct != null)
                {
                    wlp.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }

                return wlp;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Skipped in the designer. Both authority delegates are registered before the menu loads
        /// and Login is called, and the rubber-scale window opens last. This handler shows the full
        /// exception text rather than only the message.
        /// </summary>
        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    //用於身份驗證及菜單按鈕權限加載
                    B_Api aa = new B_Api();
                    aa.SetFormAuthCheckDelegentEvent(new D_Api.DelegEvent(deleg1));       //按鈕權限管理
                    aa.SetFormAuthInitDelegentEvent(new D_Api.DelegEvent(deleg1));        //菜單權限管理

                    xMenu.MenuLoad();
                    aa.Login();

                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Applies the logged-in user's rights and refreshes OperatorID in the snapshot, so
        /// InitLoadOPC must have run. MI1001 rights Reset, Switch and Finish enable the reset,
        /// ChaDan and KanDan buttons; MI1002 right Middle shows the relay tank value on both
        /// scales. Codes are trimmed before comparing, so " Reset " matches. Errors are rethrown to
        /// the caller.
        /// </summary>
        private void deleg1(string[] p)
        {
            try
            {
                B_Api aa = new B_Api();

                OpcSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;

                List<AuthModel> lm = aa.GetAuthByMenuNo("MI1001");
                List<AuthModel> lm1 = aa.GetAuthByMenuNo("MI1002");

                bool isEnabled = false;

                foreach (AuthModel am in lm)
                {
                    if (am.AuthNo.Trim() == "Reset")
                    {
                        isEnabled = true;
                        break;
                    }
                }
                // Each flag starts false and the button stays disabled unless a matching code is
                // found.
                FunBtn.imgReset.IsEnabled = isEnabled;

                isEnabled = false;
                foreach (AuthModel am in lm)
                {
                    if (am.AuthNo.Trim() == "Switch")
                    {
                        isEnabled = true;
                        break;
                    }
                }
                FunBtn.imgChaDan.IsEnabled = isEnabled;

                isEnabled = false;
                foreach (AuthModel am in lm)
                {
                    if (am.AuthNo.Trim() == "Finish")
                    {
                        isEnabled = true;
                        break;
                    }
                }
                FunBtn.imgKanDan.IsEnabled = isEnabled;

                bool middleVisabile = false;
                foreach (AuthModel am in lm1)
                {
                    if (am.AuthNo.Trim() == "Middle")
                    {
                        middleVisabile = true;
                        break;
                    }
                }
                MasterScale.ShowRelayTankValue(middleVisabile);
                AssistantScale.ShowRelayTankValue(middleVisabile);

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps the base menu handling and turns any exception into a message box.
        /// </summary>
        protected override void OnMenuClickEvent(string pMenuNo, List<AuthModel> pListAuth)
        {
            try
            {
                base.OnMenuClickEvent(pMenuNo, pListAuth);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Switches the menu language and reapplies the local headers, then passes the code to the
        /// controller so its texts follow.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                xMenu._changeLanguage(LanguageCode);
                RefreshLanguage();


                string b = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

                if (ct != null)
                {
                    ct.OnSystemLanguageChange(LanguageCode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Maps each menu code to one action; codes not listed here, and MaterialAndBucket, do
        /// nothing. The configuration dialogs open modally with the settings snapshot.
        /// </summary>
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            try
            {
                switch (MenuCode)
                {
                    case "Exit":
                        xMenu_MenuExit(null);
                        break;
                    case "MaterialAndBucket":
                        break;
                    // obj must be a WorkOrderModel with TargetBatchNum set; Value throws on null,
                    // and the catch shows the message.
                    case "WoBatchChanged":
                        WorkOrderModel wo = (WorkOrderModel)obj;
                        int b = 0;
                        if (ct.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value, out b, true))
                        {

                        }
                        break;
                    // obj carries the WorkOrderModel whose number is sent to the packing panel.
                    case "StartPacking":
                        ps.UpdatePackingWorkOrder((((WorkOrderModel)obj).WorkOrderNo), false);
                        break;
                    // Reloads formula detail only for the current process order; with no current
                    // order nothing happens.
                    case "TankNoChanged":
                        {
                            string curWorkOrderNo = string.Empty;

                            if (ct != null)
                                curWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                            if (!string.IsNullOrEmpty(curWorkOrderNo))
                            {
                                if (ct != null)
                                {
                                    ct.OnUpdateFormulaDetail(curWorkOrderNo);
                                }
                            }
                        }
                        break;
                    // Here obj is the order number itself, passed as its string form.
                    case "WorkingParameterChanged":
                        if (ct != null)
                        {
                            ct.OnUpdateFormulaDetail(obj.ToString());
                        }
                        break;
                    case "SystemConfig":
                        frm_SystemConfig = new frm_SystemConfig(OpcSystemSetting);
                        frm_SystemConfig.ShowDialog();
                        break;
                    case "SystemConfig2":
                        frm_SystemConfig2 = new frm_SystemConfig2(OpcSystemSetting);
                        frm_SystemConfig2.ShowDialog();
                        break;
                    case "ScaleCalibration":
                        // The running flag is true only when ct exists and is Running, while the
                        // three real-time values are read from ct directly.
                        frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(OpcSystemSetting,
                            ct == null ? false : ct.MState == RunningState.Running ? true : false,
                            ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        frm_CalibrationForMitsubishi.ShowDialog();
                        break;
                    case "FactoryConfig":
                        frm_FactoryConfig = new frm_FactoryConfig(OpcSystemSetting);
                        frm_FactoryConfig.ShowDialog();
                        break;
                    case "FactoryScrewConfig":
                        frm_FactoryScrewConfig = new frm_FactoryScrewConfig(OpcSystemSetting);
                        frm_FactoryScrewConfig.ShowDialog();
                        break;
                    case "HelixFillRun":
                        OPC.AutoWeighingSystem.WindowR frmr = new OPC.AutoWeighingSystem.WindowR(OpcSystemSetting);
                        frmr.ShowDialog();
                        break;
                    case "SuctionSetting":
                        OPC.AutoWeighingSystem.WindowS frms = new OPC.AutoWeighingSystem.WindowS(OpcSystemSetting);
                        frms.ShowDialog();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Menu1_AfterMenuClick(string MenuCode)
        {

        }

        private void Menu1_ChangeLang(string MenuCode)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
