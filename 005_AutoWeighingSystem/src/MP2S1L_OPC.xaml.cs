/*
 * Drives the main window of the weighing-line station, linking on-screen panels to one machine
 * object and keeping a work-order schedule panel current. Window_Loaded sets up the display and
 * starts background loops for the clock, the database check and optional MES polling. It then
 * calls InitLoadOPC, which copies the application settings into one OpcSystemSetting object,
 * builds ct from it and binds the panels to ct's notify objects. After rendering, the login
 * callback deleg1 enables buttons by permission. Menu and button handlers send their work to ct or
 * to dialogs that share OpcSystemSetting, and many paths end in WorkOrderSechdule_Refresh.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using OPC.AutoWeighingSystem;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static AutoWeighingSystem.UserControls.uc;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using System.Collections;
using UserAuthority.DAL;
using UserAuthority.BLL;
using AutoWeighingSystem.Business.Common.ModbusClass;
using UserAuthority.Model;
using System.Collections.Generic;
using System.Data;
using AutoScale.BLL.AWS;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Configuration;
using AutoScale.Model;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using System.ComponentModel;
using SystemSetting = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting;
using OpcSetting = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP2S1L_OPC.xaml 的交互逻辑
    /// </summary>
    public partial class MP2S1L_OPC : BaseWindow
    {
        /// <summary>
        /// Holds the log lines for one packing-scale log entry; WorkOrderSechdule_Refresh creates
        /// it anew before each write.
        /// </summary>
        protected ArrayList arrLog;
        /// <summary>
        /// Created only in InitLoadOPC and null before then, or if that method fails before
        /// assigning it, which is why most handlers check it for null.
        /// </summary>
        CustomTemplateEx ct;
        /// <summary>
        /// Built once in InitLoadOPC and handed by reference to ct and to every settings dialog;
        /// deleg1 writes the logged-in user into its OperatorID.
        /// </summary>
        OpcSetting OpcSystemSetting;

        /// <summary>
        /// Dialog fields are replaced with a new instance each time their menu entry is clicked.
        /// </summary>
        frm_SystemConfig frm_SystemConfig;
        frm_SystemConfig2 frm_SystemConfig2;
        frm_FactoryConfig frm_FactoryConfig;
        frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        ManualWindowEx manualWindow;

        /// <summary>
        /// Created only when Mtd.PackingScaleExist is true and null otherwise; the schedule refresh
        /// checks the same flag before using it.
        /// </summary>
        UserControls.ucPackingScale ps;
        /// <summary>
        /// Assigned only in the MES branch of Window_Loaded.
        /// </summary>
        AutoWeighingSystem.Business.StationUI.StationState ss;

        public MP2S1L_OPC()
        {
            InitializeComponent();
            // Bound in the constructor, before Loaded, so the soft-dog indicator follows the
            // shared RealTimeSoftDogNotify object from the first render.
            SoftDogState.DataContext = RealTimeSoftDogValue.RealTimeSoftDogNotify;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fixed display styles for particular tiles of the schedule and mixer-process
                // panels, set before data arrives.
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;

                // Shows the machine number with a leading hash, for example "#3" when MachineID is
                // 3.
                LineNo.Text = "#" + Mtd.MachineID;
                // 初始化系统的语言
                RefreshLanguage();

                // Called with no argument here; deleg1 calls these again with the user's "Middle"
                // permission once login completes.
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                // With no rubber scale, the first column of ScaleArea gets zero star width so the
                // other columns take its space, and both rubber panels are hidden.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }
                //根据系统类型显示界面
                FunBtn.SetButtonStatus();

                // Clock loop on a pool thread: each second it marshals to the UI thread through
                // the dispatcher, because the text blocks may only be set there; Invoke waits for
                // the UI update before sleeping.
                Task task = new Task(() =>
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
                task.Start();

                // Subscribes to the static RefreshWorkOrder event so work-order changes raised
                // through B_MainForm redraw this schedule.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                // First schedule fill runs off the UI thread; WorkOrderSechdule_Refresh does its
                // database query here and sends only the panel updates through the dispatcher.
                Task task2 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                task2.Start();

                #region 检查数据库连接
                //检查数据库连接
                Task task3 = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                task3.Start();
                #endregion
                #region MES
                //软称MES终端
                if (Mtd.MESExist)
                {
                    ss = new Business.StationUI.StationState();
                    Forms.Classes.Class1 c1 = new Forms.Classes.Class1();
                    // MES polling sleeps first, so the first refresh comes 15 seconds after load
                    // and then every 15 seconds.
                    Task task5 = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15 * 1000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    task5.Start();
                }
                #endregion

                #region 包装称

                if (Mtd.PackingScaleExist)
                {
                    // The packing-scale control is added to the master scale grid but collapsed,
                    // so it exists for schedule updates without being shown.
                    ps = new UserControls.ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = System.Windows.Visibility.Collapsed;
                }

                #endregion

                // Runs after the language and layout setup; from here on ct exists and the panels
                // are bound to it.
                InitLoadOPC();

                #region 给modbus接口添加刷新工单排成系统的事件
                // Own try block, so a failure hooking the Modbus event shows its message without
                // reaching the outer handler.
                try
                {
                    if (Mtd.UseModbusInterface)
                    {
                        // A custom Modbus function code can now trigger a schedule refresh; the
                        // refresh marshals its own UI work, so it can be called from the server's
                        // thread.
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
        private void InitLoadOPC()
        {
            try
            {
                OpcSetting.RubberCheckModel rubberCheckModel = new OpcSetting.RubberCheckModel();
                Dictionary<string, OpcSetting.RubberCheckModel> rubberCheckModelDict = new Dictionary<string, OpcSetting.RubberCheckModel>();
                // Copies each work order's rubber-check settings from the application settings
                // into the OPC model type under the same work-order key; with no source
                // dictionary, ct gets an empty one.
                if (SystemSetting.rubberCheckModel != null)
                {
                    foreach (string wono in SystemSetting.rubberCheckModel.Keys)
                    {
                        RubberCheckModel rubberCheckModelSys = SystemSetting.rubberCheckModel[wono];
                        rubberCheckModelDict.Add(wono, new OpcSetting.RubberCheckModel
                        {
                            BuckleWeight = rubberCheckModelSys.BuckleWeight,
                            ExpirationDate = rubberCheckModelSys.ExpirationDate,
                            Rescan = rubberCheckModelSys.Rescan
                        });
                    }
                }

                // BU_Code and OperatorID start empty (deleg1 fills OperatorID after login) and
                // MESExist is always false here; ScanRubberBarcode becomes true only for the exact
                // string "Y", so "y", "N" or null all give false.
                OpcSystemSetting = new OpcSetting
                {
                    BU_Code = "",
                    liquidMSection = SystemSetting.liquidSection,
                    MachineID = SystemSetting.MachineID,
                    MachineType = SystemSetting.MachineType,
                    MESExist = false,
                    OperatorID = "",
                    RubberScaleExist = SystemSetting.RubberScaleExist,
                    RubberSNum = SystemSetting.RubberSNum,
                    ScaleType = SystemSetting.ScaleType,
                    BlankingWay = SystemSetting.BlankingWay,
                    ScanBarcodeCOM = SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                    ChartXYMaximum = SystemSetting.ChartXYMaximum,
                    rubberCheckModel = rubberCheckModelDict,
                    UseAutomaticControl = SystemSetting.UseAutomaticControl
                };

                // The machine class is chosen by whether a rubber scale exists; both are used only
                // through the CustomTemplateEx members below.
                if (SystemSetting.RubberScaleExist)
                {
                    ct = new MSRMachine(OpcSystemSetting);
                }
                else
                {
                    ct = new MSMachine(OpcSystemSetting);
                }
                // These events are hooked at once, so early work-order changes and license checks
                // reach this window.
                ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);
                // Each panel is bound to the object ct exposes at this moment: master-side panels
                // to HostRealTimeValue, assistant-side panels to DeputyRealTimeValue, and the
                // three mixer-process rows to top, center and bottom configs.
                MasterScale.DataContext = ct.HostRealTimeValue;
                WorkingMaterial1.DataContext = ct.HostRealTimeValue;
                AssistantScale.DataContext = ct.DeputyRealTimeValue;
                WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;
                ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
                AlarmMsg.DataContext = ct.AlarmNotify;
                FunBtn.DataContext = ct.MachineParametersNotify;
                RubberScale.DataContext = ct.RubberMachineParameterNotify;
                GumToMixer.DataContext = ct.RubberMachineParameterNotify;
                MixerProcess1.DataContext = ct.TopProcessConfig;
                MixerProcess2.DataContext = ct.CenterProcessConfig;
                MixerProcess3.DataContext = ct.BottomProcessConfig;
                dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
                LackMaterialList1.DataContext = ct.MaterialStockNotify;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Answers ct's license query by running the encrypt-dog check and returning its state; any
        /// exception during the check is reported as false.
        /// </summary>
        bool ct_LicenseEvent(object obj)
        {
            try
            {
                EncryptDogMtd EncryptDogMtd = new EncryptDogMtd();
                EncryptDogMtd.WORunEncryptDogCheck();
                return EncryptDogMtd.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// OrderState 2 matches the "Running" state used in the schedule colors; only then is the
        /// work order recorded as the current production order, and any other state clears it to an
        /// empty string.
        /// </summary>
        void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            if (OrderState == 2)
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }
            // Redraws the schedule after every work-order state change reported by ct.
            WorkOrderSechdule_Refresh();
        }
        /// <summary>
        /// 刷新所有文本的语言
        /// </summary>
        private void RefreshLanguage()
        {
            // FindResource throws for a missing key; callers wrap this method in try blocks that
            // show the message.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            // Working-material panels rebuild their own titles from the current language
            // resources.
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();

            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();

            // Picks the header style by the length of the localized "ActualValue" text: six
            // characters selects "s5", three selects "s4". SetResourceReference keeps the style
            // linked to the resource key.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s5");
            }
            else
            {
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
            }
        }
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Reads the work-order list on the calling thread, then fills at most six tiles on the UI
        /// thread; errors are logged rather than shown, since it also runs from background loops.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetWorkOrderList();
                // Caps the shown orders at six: nine rows give six tiles, four rows give four.
                int max = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every tile is cleared first, so tiles beyond the current row count stay
                    // blank instead of keeping earlier orders.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule tbcc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        tbcc.C0Text = string.Empty;
                        tbcc.C1Text = string.Empty;
                        tbcc.C2Text = string.Empty;
                        tbcc.BindData();
                    }
                    // Tiles are filled in table order with a one-based sequence number; this
                    // assumes the panel holds at least max children.
                    for (int i = 0; i < max; i++)
                    {
                        UserControls.ucWoSchedule tbcc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        tbcc.C0Text = (i + 1).ToString();
                        tbcc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        tbcc.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // States "3", "2" and "1" map to finished, running and waiting colors; any
                        // other value keeps the tile's previous color.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                tbcc.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                tbcc.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                tbcc.TbColor = WoScheduleColor.Waiting;
                                break;
                        }
                        tbcc.BindData();
                    }
                }));

                #region 刷新包装秤工单排程
                // When a packing scale exists, its copy of the mixer schedule is refreshed as well
                // and the refresh is written to the packing-scale log.
                if (Mtd.PackingScaleExist)
                {
                    ps.UpdateMixerWorkOrderSchedule();
                    arrLog = new ArrayList();
                    arrLog.Add("上辅机工单排程刷新时，刷新包装秤人机上的密炼机排程");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PackingScale);
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DetailedException);
            }
        }

        /// <summary>
        /// Skipped in the designer; the permission callbacks are registered before the menu loads
        /// and Login runs, so the login can call deleg1.
        /// </summary>
        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    B_Api B_Api = new B_Api();
                    B_Api.SetFormAuthCheckDelegentEvent((p) => deleg1(p));
                    B_Api.SetFormAuthInitDelegentEvent((p) => deleg1(p));
                    xMenu.MenuLoad();
                    B_Api.Login();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Login callback: stores the user name as operator, then enables function buttons from
        /// menu MI1001's permissions and the relay-tank display from MI1002's.
        /// </summary>
        void deleg1(string[] p)
        {
            try
            {
                UserAuthority.BLL.B_Api B_Api = new UserAuthority.BLL.B_Api();
                OpcSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;
                List<AuthModel> lst = B_Api.GetAuthByMenuNo("MI1001");
                List<AuthModel> lstMidMaterial = B_Api.GetAuthByMenuNo("MI1002");
                bool bAuth = false;
                // Each scan looks for one trimmed AuthNo and stops at the first match; bAuth is
                // reset between scans. With "Reset " and "Finish" present, reset and KanDan are
                // enabled and ChaDan is disabled; an empty list disables all three.
                foreach (AuthModel m in lst)
                {
                    switch (m.AuthNo.Trim())
                    {
                        case "Reset":
                            bAuth = true;
                            break;
                    }
                    if (bAuth) break;
                }
                FunBtn.imgReset.IsEnabled = bAuth;
                bAuth = false;

                foreach (AuthModel m in lst)
                {
                    switch (m.AuthNo.Trim())
                    {
                        case "Switch":
                            bAuth = true;
                            break;
                    }
                    if (bAuth) break;
                }
                FunBtn.imgChaDan.IsEnabled = bAuth;
                bAuth = false;

                foreach (AuthModel m in lst)
                {
                    switch (m.AuthNo.Trim())
                    {
                        case "Finish":
                            bAuth = true;
                            break;
                    }
                    if (bAuth) break;
                }
                FunBtn.imgKanDan.IsEnabled = bAuth;
                bool bAuth2 = false;
                // A "Middle" entry under MI1002 turns on the relay-tank value on both scales;
                // otherwise it is passed as false.
                foreach (AuthModel m in lstMidMaterial)
                {
                    switch (m.AuthNo.Trim())
                    {
                        case "Middle":
                            bAuth2 = true;
                            break;
                    }
                    if (bAuth2) break;
                }
                MasterScale.ShowRelayTankValue(bAuth2);
                AssistantScale.ShowRelayTankValue(bAuth2);
            }
            catch { throw; }
        }
        //转跳菜单, 刷新语言, 退出系统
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
        //修改语言
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                // Updates the menu text first, then this window's text, then lets ct switch its
                // own language-dependent content.
                xMenu._changeLanguage(LanguageCode);
                RefreshLanguage();
                string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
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
        //菜单点击后
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            try
            {
                string strWorkOrderNo;
                // Routes the menu code; codes without a case, and "MaterialAndBucket", do nothing.
                switch (MenuCode)
                {
                    #region 退出系统
                    case "Exit":
                        xMenu_MenuExit(null);
                        break;
                    #endregion
                    #region 添加物料及斗数
                    case "MaterialAndBucket":
                        break;
                    #endregion
                    #region 批次修改事件
                    case "WoBatchChanged":
                        // obj must be a WorkOrderModel whose TargetBatchNum has a value; otherwise
                        // the cast or Value throws and the catch below shows the message.
                        WorkOrderModel m = (WorkOrderModel)obj;
                        int batch;
                        if (ct.UpdateWorkOrderBatch(m.WorkOrderNo, m.TargetBatchNum.Value, out batch, true))
                        {

                        }
                        break;
                    #endregion
                    #region 启动包装秤
                    case "StartPacking":
                        ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                        break;
                    #endregion
                    #region 料罐号修改
                    // Uses the work order ct is currently processing; formula details are reloaded
                    // only when that number is not empty.
                    case "TankNoChanged":
                        strWorkOrderNo = string.Empty;
                        if (ct != null) strWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                        if (!string.IsNullOrEmpty(strWorkOrderNo))
                        {
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(strWorkOrderNo);
                            }
                        }
                        break;
                    #endregion
                    #region 工作参数修改
                    case "WorkingParameterChanged":
                        if (ct != null)
                        {
                            // Here obj's string form is taken as the work-order number for the
                            // formula-detail reload.
                            ct.OnUpdateFormulaDetail(obj.ToString());
                        }
                        break;
                    #endregion
                    #region 配置
                    // Every settings dialog gets the shared OpcSystemSetting object and is modal,
                    // so the handler returns only after the dialog closes.
                    case "SystemConfig":
                        frm_SystemConfig = new frm_SystemConfig(OpcSystemSetting);
                        frm_SystemConfig.ShowDialog();
                        break;
                    case "SystemConfig2":
                        frm_SystemConfig2 = new frm_SystemConfig2(OpcSystemSetting);
                        frm_SystemConfig2.ShowDialog();
                        break;
                    #endregion
                    #region 校正
                    case "ScaleCalibration":
                        // The calibration dialog is told whether ct is running and gets the host,
                        // deputy and liquid real-time values.
                        frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : ct.MState == RunningState.Running, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        frm_CalibrationForMitsubishi.ShowDialog();
                        break;
                    #endregion
                    #region 工厂配置
                    case "FactoryConfig":
                        frm_FactoryConfig = new frm_FactoryConfig(OpcSystemSetting);
                        frm_FactoryConfig.ShowDialog();
                        break;
                    #endregion
                    #region 手动测试 自动加料
                    case "HelixFillRun":
                        WindowR windowR = new WindowR(OpcSystemSetting);
                        windowR.ShowDialog();
                        break;
                    #endregion
                    #region 风机配置
                    case "SuctionSetting":
                        WindowS windowS = new WindowS(OpcSystemSetting);
                        windowS.ShowDialog();
                        break;
                    #endregion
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

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading this window ends the whole application.
            Application.Current.Shutdown();
        }

        private void ucFuncButton_ClickReset()
        {
            try
            {
                // Anything other than Yes in the confirmation returns without resetting; only then
                // is ct asked for the PC-side reset, and errors go to the machine-status log.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                }
                else
                {
                    return;
                }
                if (ct != null)
                {
                    ct.PCControlReset(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineStatus);
            }
        }

        /// <summary>
        /// The auto/manual mode button has no effect until ct exists.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        private void FunBtn_ClickChaDan()
        {
            try
            {
                // MachineType "1" in the application settings disables this function silently; a
                // missing key throws here and its message is shown by the catch.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                B_MainForm b = new B_MainForm();
                DataTable dt = b.GetNextWorkOrder();
                string strCurrentWorkOrderNo = string.Empty, nextWorkOrderNo = string.Empty;
                int sortID = 0;
                if (ct != null)
                    strCurrentWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                // Needs both a work order currently in process and a next work order; each missing
                // case shows its own localized message and stops.
                if (string.IsNullOrEmpty(strCurrentWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                // Takes the first returned row as the next order; a non-numeric SortID makes
                // int.Parse throw, which the catch reports.
                nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                sortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ct != null)
                {
                    int bat = 0;
                    // Sort order is swapped and the schedule redrawn only if ct accepts setting
                    // the batch to the current batch with false as the last argument.
                    if (ct.UpdateWorkOrderBatch(strCurrentWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out bat, false))
                    {
                        b.UpdateSortIDForChaDan(strCurrentWorkOrderNo, nextWorkOrderNo, sortID);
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

        private void FunBtn_ClickKanDan()
        {
            try
            {
                // Same configuration gate and current-order check as the ChaDan handler above.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string strCurrentWorkOrderNo = string.Empty;
                if (ct != null)
                    strCurrentWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(strCurrentWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                B_MainForm b = new B_MainForm();

                if (ct != null)
                {
                    int bat = 0;
                    // On success the batch number returned by ct in bat is stored as the order's
                    // new target batch, then the schedule is redrawn.
                    if (ct.UpdateWorkOrderBatch(strCurrentWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out bat, true))
                    {
                        b.UpdateTargetBatchNum(strCurrentWorkOrderNo, bat.ToString());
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

        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the same confirmation prompt as the PC reset, but on Yes asks ct for the
                // mixer reset instead.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                }
                else
                {
                    return;
                }
                if (ct != null)
                {
                    ct.OnMixerReset();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineStatus);
            }
        }

        //自定义程序退出

        #region 退出系统

        private void xMenu_MenuExit(object obj)
        {
            // The Exit menu entry ends the whole application.
            Application.Current.Shutdown();
        }
        #endregion

        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    // The manual window opens only while ct reports Running, for the scale number
                    // the clicked control passed in; otherwise the click does nothing.
                    if (ct.MState == RunningState.Running)
                    {
                        manualWindow = new ManualWindowEx(strScaleNo, OpcSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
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
