/*
 * Drives the main station window of a weighing and mixing line. On load it lays out the screen
 * from configuration and starts endless background loops: one for the clock, one for the database
 * check and, with MES, one for a work order refresh. It then builds the machine-control object ct
 * from the line settings and binds the displays to ct's notify objects. After the first render it
 * logs in, applies menu authorities and opens the rubber scale window on a second screen. Button
 * and menu handlers route to ct or B_MainForm, and several of them, along with ct's work order
 * event, redraw the work order schedule.
 */
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.UserControls;
using Common;
using Mitsubishi.AutoWeighingSystem;
using ManualWindowEx = OPC.AutoWeighingSystem.ManualWindowEx;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using UserAuthority.BLL;
using UserAuthority.Model;
using Application = System.Windows.Application;
using Screen = System.Windows.Forms.Screen;
using SystemSetting = Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;
using LineSystemSetting = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1LHC_Mitsubishi.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1LHC_Mitsubishi : BaseWindow
    {
        /// <summary>
        /// Machine-control object used by most handlers. InitLoadOPC creates it once, as either the
        /// low- or the high-mixer variant. It is null until then, which is why most handlers check
        /// it first.
        /// </summary>
        Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;
        /// <summary>
        /// Settings handed to ct and to the manual, helix fill and suction windows. It is built in
        /// InitLoadOPC, and deleg1 fills in OperatorID after login.
        /// </summary>
        SystemSetting subSystemSetting;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig frm_SystemConfig;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2 frm_SystemConfig2;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig frm_FactoryConfig;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        /// <summary>
        /// Manual recipe window, opened modally from MasterScale_ScaleClick and only in Manual
        /// running state.
        /// </summary>
        ManualWindowEx manualWindow;
        StationState ss;
        /// <summary>
        /// Packing scale control. It exists only when PackingScaleExist is set, so any code that
        /// touches it must run under that same setting.
        /// </summary>
        UserControls.ucPackingScale ps;
        /// <summary>
        /// Rubber scale window that ShowRubberScaleWindow places on a secondary screen.
        /// </summary>
        WinRubberScale rubberScale;

        public SP1S1LHC_Mitsubishi()
        {
            InitializeComponent();



        }

        /// <summary>
        /// Runs once the window is loaded and does all setup that does not need a logged-in user.
        /// Any exception stops the remaining steps and is shown in a message box. If the failure
        /// comes before InitLoadOPC creates ct, ct stays null.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                this.LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                // The header shows the machine number prefixed with '#', so MachineID 3 gives
                // "#3".
                this.LineNo.Text = "#" + Common.Mtd.MachineID;

                RefreshLanguage();

                // Without a rubber scale, column 0 and rows 1 and 2 shrink to zero star size, and
                // column 2 takes a full star share so the remaining area fills the grid.
                if (!Common.Mtd.RubberScaleExist)
                {
                    this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    this.ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    this.ScaleArea.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);

                    this.RubberScaleGrid.Visibility = Visibility.Hidden;
                    this.RubberScale.Visibility = Visibility.Hidden;

                }

                // 1. Refresh EquipDate
                Task EquipDateTask = new Task(() =>
                {
                    // This loop has no exit condition, so the clock updates once a second for as
                    // long as the process runs. Dispatcher.Invoke moves each update onto the UI
                    // thread and waits for it to finish before the loop sleeps.
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            this.EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));

                        Thread.Sleep(1000);
                    }
                });
                EquipDateTask.Start();

                // 2. Refresh WorkOrderSchdule
                B_MainForm.RefreshWorkOrder += () =>
                {
                    // Each RefreshWorkOrder raised by B_MainForm redraws the schedule. The refresh
                    // does its own dispatching for control updates, so the event can come from any
                    // thread.
                    this.WorkOrderSechdule_Refresh();
                };
                // The first schedule fill runs in a task, so the database query does not run
                // inside the Loaded handler. The grid update inside it still goes through the
                // dispatcher.
                Task WorkOrderTask = new Task(() =>
                    {
                        this.WorkOrderSechdule_Refresh();
                    });
                WorkOrderTask.Start();

                Task DBTask = new Task(() =>
                {
                    // Every 10 seconds this probes the database and copies the result into the
                    // DataBaseError alarm flag. The flag is true when the connection test failed
                    // and false when it passed.
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10 * 1000);
                    }
                });
                DBTask.Start();

                // 3. Init Load The OPC Control
                this.InitLoadOPC();

                // 4. Init Load MES Custome Control if necessary
                if (Common.Mtd.MESExist)
                {
                    this.ss = new StationState(); ;

                    AutoWeighingSystem.Forms.Classes.Class1 mesHelper = new AutoWeighingSystem.Forms.Classes.Class1();
                    Task mesTask = new Task(() =>
                    {
                        // With MES present the schedule is also re-read every 15 seconds. The loop
                        // sleeps first, so the first extra refresh comes 15 seconds after load.
                        while (true)
                        {
                            Thread.Sleep(15 * 1000);
                            this.WorkOrderSechdule_Refresh();
                        }
                    });
                    mesTask.Start();
                }

                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing scale control is added to the master scale grid collapsed, so it
                    // takes no space until made visible. WorkOrderSechdule_Refresh and the
                    // StartPacking menu case depend on it being created here.
                    this.ps = new UserControls.ucPackingScale();
                    this.MasterScaleGrid.Children.Add(this.ps);
                    this.ps.Visibility = Visibility.Collapsed;
                }

                try
                {
                    // With the Modbus interface on, a custom Modbus function code also triggers a
                    // schedule refresh. A failure here is shown but does not stop the rest of the
                    // setup.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                // Without low-mixer control, the low mixer column gets zero width and its panel is
                // collapsed, leaving only the high mixer panel.
                if (!Common.Mtd.UseLowMixerControl)
                {
                    this.gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    this.LowMixer.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the settings object for the machine-control library from the line settings and
        /// Common.Mtd, creates ct, and wires the UI to ct. The two SystemSetting types are
        /// distinct, as the aliases at the top show, so values are copied field by field instead of
        /// passing one object through.
        /// </summary>
        private void InitLoadOPC()
        {
            // Rubber check entries are re-created in the library's own RubberCheckModel type,
            // keyed as in the line settings. A null source dictionary gives an empty dictionary,
            // not null.
            Dictionary<string, SystemSetting.RubberCheckModel> tmpRMS = new Dictionary<string, SystemSetting.RubberCheckModel>();

            if (LineSystemSetting.rubberCheckModel != null)
            {
                foreach (string key in LineSystemSetting.rubberCheckModel.Keys)
                {
                    var tmp = LineSystemSetting.rubberCheckModel[key];
                    tmpRMS.Add(key, new SystemSetting.RubberCheckModel
                    {
                        BuckleWeight = tmp.BuckleWeight,
                        ExpirationDate = tmp.ExpirationDate,
                        Rescan = tmp.Rescan
                    });
                }
            }

            // MESExist and UseAutomaticControl are forced off and OperatorID starts empty.
            // ScanRubberBarcode becomes true only for the exact string "Y"; "y", "N" or null all
            // give false. ScaleType is passed as its characters, so "12" becomes ['1','2'].
            subSystemSetting = new SystemSetting
            {
                BU_Code = "",
                liquidMSection = LineSystemSetting.liquidSection,
                MachineID = LineSystemSetting.MachineID,
                MachineType = LineSystemSetting.MachineType,
                MESExist = false,
                OperatorID = "",
                RubberScaleExist = LineSystemSetting.RubberScaleExist,
                RubberSNum = LineSystemSetting.RubberSNum,
                ScaleType = Common.Mtd.ScaleType.ToCharArray(),
                ScanBarcodeCOM = LineSystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = LineSystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = LineSystemSetting.ScanRubberBarcode == "Y" ? true : false,
                rubberCheckModel = tmpRMS,
                UseAutomaticControl = false,
                UseHighMixerControl = Common.Mtd.UseHighMixerControl,
                UseLowMixerControl = Common.Mtd.UseLowMixerControl,
                LowMixerBatch = Common.Mtd.LowMixerBatch,
                isHighMixerSpeed = Common.Mtd.isHighMixerSpeed
            };

            // The low-mixer variant is built when low-mixer control is on, otherwise the
            // high-mixer variant. Both are used only through CustomTemplateEx members, so the rest
            // of the window does not depend on which one was built.
            if (subSystemSetting.UseLowMixerControl)
                ct = new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.LM_SSRMachineProcessControl(subSystemSetting);
            else
                ct = new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.HM_SSRMachineProcessControl(subSystemSetting);

            // Work order changes raised by ct go to ct_WorkOrderChange, which updates the current
            // production work order and redraws the schedule.
            ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);

            // These DataContext assignments let child controls bind by path to ct's notify
            // objects. Some controls share a source; for example, RubberMachineParameterNotify
            // feeds three controls, so one change shows in all three.
            this.MasterScale.DataContext = ct.HostRealTimeValue;
            this.WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            this.ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            this.AlarmMsg.DataContext = ct.AlarmNotify;
            this.FunBtn.DataContext = ct.MachineParametersNotify;
            this.rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
            this.dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
            this.RubberScale.DataContext = ct.RubberMachineParameterNotify;
            this.GumToMixer.DataContext = ct.RubberMachineParameterNotify;
            this.SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
            this.LackMaterialList1.DataContext = ct.MaterialStockNotify;
            // Explicit binding sources let one mixer panel take values from several ct objects.
            // Set temperature and time come from the current process config, while actual
            // temperature, time and current come from the real-time parameter notify.
            this.HighMixer.SetBinding(ucHighLowMixer_H.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xHighMixerRunning, new Binding("HighMixerRunning") { Source = ct.MixerStateNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = ct.MixerStateNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentProcessWorkOrder });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = ct.CurrentProcessWorkOrder });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xBatch, new Binding("FinishBatch") { Source = ct.CurrentProcessWorkOrder });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
            this.HighMixer.SetBinding(ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
            // The three process rows of the high mixer show the top, center and bottom process
            // configs, each as its SN and ProcessMassage.
            this.HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.TopProcessConfig });
            this.HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.TopProcessConfig });
            this.HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.CenterProcessConfig });
            this.HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.CenterProcessConfig });
            this.HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.BottomProcessConfig });
            this.HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.BottomProcessConfig });
            // The low mixer's control state binds to the same HighMixerControlMode property and
            // source as the high mixer panel.
            this.LowMixer.SetBinding(ucHighLowMixer_L.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerRunning, new Binding("LowMixerRunning") { Source = ct.MixerStateNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentLowProcessWorkOrder });
            // Five low batch values are bound, one per slot, LowBatch1 to LowBatch5, all from the
            // current low process work order.
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = ct.CurrentLowProcessWorkOrder });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
            this.LowMixer.SetBinding(ucHighLowMixer_L.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
        }

        /// <summary>
        /// Handles ct's work order change event. State 2, the value the schedule draws as Running,
        /// makes strWorkOrderNo the current production work order. Any other state clears it, and
        /// the schedule is redrawn in both cases.
        /// </summary>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            if (OrderState == 2)
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }

            this.WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Reloads the captions that come from resources. It is called on load and after each
        /// language change, so new resource values show without reopening the window.
        /// </summary>
        private void RefreshLanguage()
        {
            this.LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            this.LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            this.WorkingMaterial1.BindTitle();
        }

        /// <summary>
        /// Opens the rubber scale window only when a rubber scale is configured and more than one
        /// screen is attached. The window fills the working area of the first non-primary screen
        /// and receives ct's notify objects, so both windows show the same live values. ct must
        /// already exist; this runs from WindowRendered, which follows Window_Loaded.
        /// </summary>
        private void ShowRubberScaleWindow()
        {
            try
            {
                if (Common.Mtd.RubberScaleExist)
                {
                    if (Screen.AllScreens.Length > 1)
                    {
                        this.rubberScale = new WinRubberScale(2, this.ct.CurrentWorkOrder,
                                           ct.HostRealTimeValue,
                                           ct.DeputyRealTimeValue,
                                           ct.LiquidRealTimeValue,
                                           ct.MixerRealTimeValueNotify,
                                           ct.CurrentProcessWorkOrder,
                                           ct.RubberMachineParameterNotify,
                                           this.ct.MixerStateNotify,
                                           ct.ListRubberMaterialNotifys,
                                           ct.TopProcessConfig,
                                           ct.CenterProcessConfig,
                                           ct.BottomProcessConfig,
                                           ct.MachineParametersNotify,
                                           ct.AlarmNotify);

                        // If no non-primary screen is found, the window is built but never shown.
                        Screen scnSE = Screen.AllScreens.Where(p => p.Primary != true).FirstOrDefault();
                        if (scnSE != null)
                        {
                            System.Drawing.Rectangle r = scnSE.WorkingArea;
                            rubberScale.Top = r.Top;
                            rubberScale.Left = r.Left;
                            rubberScale.Width = scnSE.WorkingArea.Width;
                            rubberScale.Height = scnSE.WorkingArea.Height;

                            rubberScale.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// After the first render, and only outside the designer, this registers deleg1 as both the
        /// authority check and the authority init callback. It then loads the menu and calls Login,
        /// so the callbacks and menu are in place before login. The rubber scale window opens last.
        /// </summary>
        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    B_Api ba = new B_Api();
                    ba.SetFormAuthCheckDelegentEvent(deleg1);
                    ba.SetFormAuthInitDelegentEvent(deleg1);
                    this.xMenu.MenuLoad();
                    ba.Login();

                    this.ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 初始化权限
        /// </summary>
        /// <param name="p"></param>
        private void deleg1(string[] p)
        {
            try
            {
                // Applies the logged-in user's authorities. OperatorID takes the login name. The
                // function menu's items enable or disable the Reset, imgChaDan and imgKanDan
                // buttons, and the display menu's items decide whether the master scale shows the
                // relay tank value. A control is enabled only if some item's trimmed AuthNo equals
                // its code exactly: " Reset " matches, "reset" does not.
                B_Api b = new B_Api();

                // The guard covers a call that arrives before InitLoadOPC has built the settings
                // object.
                if (this.subSystemSetting != null)
                {
                    this.subSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;
                }

                //1. 功能
                List<AuthModel> ListFunctionAuth = b.GetAuthByMenuNo("MI1001");
                //2. 显示
                List<AuthModel> ListDisplayAuth = b.GetAuthByMenuNo("MI1002");

                //1. 功能键
                //1.1 功能-复位
                bool authReset = false;
                foreach (AuthModel item in ListFunctionAuth)
                {
                    if (item.AuthNo.Trim() == "Reset")
                    {
                        authReset = true;
                        break;
                    }
                }
                this.FunBtn.imgReset.IsEnabled = authReset;
                //1.2 功能-切单
                authReset = false;
                foreach (AuthModel item in ListFunctionAuth)
                {
                    if (item.AuthNo.Trim() == "Switch")
                    {
                        authReset = true;
                        break;
                    }
                }
                this.FunBtn.imgChaDan.IsEnabled = authReset;
                //1.3 功能-看单
                authReset = false;
                foreach (AuthModel item in ListFunctionAuth)
                {
                    if (item.AuthNo.Trim() == "Finish")
                    {
                        authReset = true;
                        break;
                    }
                }
                this.FunBtn.imgKanDan.IsEnabled = authReset;

                //2. 显示
                //2.1 中间快称下方的显示
                bool showTankValue = false;
                foreach (AuthModel item in ListDisplayAuth)
                {
                    if (item.AuthNo.Trim() == "Middle")
                    {
                        showTankValue = true;
                        break;
                    }
                }
                this.MasterScale.ShowRelayTankValue(showTankValue);
            }
            catch
            {
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the manual window for the clicked scale only in Manual running state. In any other
        /// state, or before ct exists, the click does nothing. ShowDialog blocks until the window
        /// closes.
        /// </summary>
        private void MasterScale_ScaleClick(String strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    //只有手动操作是才允许调出这个配方设定参数的操作
                    if (ct.MState == SystemEnum.RunningState.Manual)
                    {
                        this.manualWindow = new ManualWindowEx(strScaleNo, subSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        this.manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Redraws the work order schedule from the database and can be called from any thread. The
        /// query runs on the caller's thread, and only the control updates go through the
        /// dispatcher. At most six rows are filled: 9 orders fill rows 1 to 6, while 2 orders fill
        /// two rows and leave the rest blank. Errors are logged instead of shown, so the background
        /// loops that call this raise no dialogs.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bm = new B_MainForm();
                DataTable dt = bm.GetWorkOrderList();

                int iLength = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing every row control first means rows from a longer earlier list do
                    // not stay on screen when the list shrinks.
                    for (int i = 0; i < this.WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule curUC = (ucWoSchedule)this.WoSchedule.Children[i];
                        curUC.C0Text = string.Empty;
                        curUC.C1Text = string.Empty;
                        curUC.C2Text = string.Empty;
                        curUC.BindData();
                    }

                    for (int j = 0; j < iLength; j++)
                    {
                        ucWoSchedule curUC = (ucWoSchedule)this.WoSchedule.Children[j];
                        // C0Text holds the 1-based position, C1Text the work order number and
                        // C2Text the batch number.
                        curUC.C0Text = (j + 1).ToString();
                        curUC.C1Text = dt.Rows[j]["WorkOrderNo"].ToString();
                        curUC.C2Text = dt.Rows[j]["BatchNum"].ToString();
                        // OrderState 3, 2 and 1 select the Finished, Running and Waiting colours.
                        // Any other value keeps the colour the control already had.
                        switch (dt.Rows[j]["OrderState"].ToString())
                        {
                            case "3":
                                curUC.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                curUC.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                curUC.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }
                        curUC.BindData();
                    }
                }));

                // The packing scale schedule is updated after the main grid, and only when a
                // packing scale exists, which is the same condition under which ps is created.
                if (Common.Mtd.PackingScaleExist)
                    this.ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ProgramError);
            }
        }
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
        /// Switches the menu language, reloads the captions and sets the calling thread's UI
        /// culture to the code, such as "en-US". It then forwards the code to ct if ct exists. An
        /// unknown culture code throws after the menu and captions have already changed, and the
        /// error is shown.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                xMenu._changeLanguage(LanguageCode);
                this.RefreshLanguage();
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LanguageCode);
                if(ct != null)
                {
                    ct.OnSystemLanguageChange(LanguageCode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region Menu START

        /// <summary>
        /// Acts on a menu entry's code after the menu has handled it. obj carries the entry's data,
        /// and its type depends on the code. Codes not listed here are ignored.
        /// </summary>
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "Exit":
                    this.xMenu_MenuExit(null);
                    break;
                case "MaterialAndBucket":
                    break;
                case "WoBatchChanged":
                    // obj must be a WorkOrderModel with TargetBatchNum set, because .Value throws
                    // on an empty nullable. The batch update passes true as its last argument, as
                    // the KanDan button does.
                    AutoScale.Model.WorkOrderModel model = (AutoScale.Model.WorkOrderModel)obj;
                    int oldBatch;
                    if (this.ct.UpdateWorkOrderBatch(model.WorkOrderNo, model.TargetBatchNum.Value, out oldBatch, true))
                    {
                    }
                    break;
                case "StartPacking":
                    // This requires ps, which exists only when PackingScaleExist is set.
                    this.ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    // On a tank number change, the formula detail is reloaded for the work order
                    // ct is processing, but only if there is one.
                    string strWorkOrderNo = string.Empty;
                    if (this.ct != null)
                        strWorkOrderNo = this.ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(strWorkOrderNo))
                    {
                        if (this.ct != null)
                        {
                            this.ct.OnUpdateFormulaDetail(strWorkOrderNo);
                        }
                    }
                    break;
                case "WorkingParameterChanged":
                    if (this.ct != null)
                    {
                        // Here the string form of obj is passed directly as the work order number.
                        this.ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    if (this.ct != null)
                    {
                        // ct opens the configuration and calibration dialogs, each chosen by its
                        // ShowDialogEnum value.
                        this.ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig);
                    }
                    break;
                case "SystemConfig2":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig2);
                    }
                    break;
                case "ScaleCalibration":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SystemEnum.ShowDialogEnum.ScaleCalibration);
                    }
                    break;
                case "FactoryConfig":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SystemEnum.ShowDialogEnum.FacConfig);
                    }
                    break;
                case "HelixFillRun":
                    // The helix fill and suction windows receive the same settings object as ct
                    // and open modally.
                    WindowR wR = new WindowR(this.subSystemSetting);
                    wR.ShowDialog();
                    break;
                case "SuctionSetting":
                    WindowS wind3 = new WindowS(this.subSystemSetting);
                    wind3.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Exit is refused while ct is in any state other than IDLE or Manual. Otherwise, answering
        /// Yes on the confirmation shuts down the whole application. If ct is null, nothing
        /// happens.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (this.ct != null)
                {
                    if (ct.MState != SystemEnum.RunningState.IDLE &&
                        ct.MState != SystemEnum.RunningState.Manual)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }

                    if (MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?",
                                     Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Menu1_AfterMenuClick(string MenuCode)
        {
        }

        private void Menu1_ChangeLang(string MenuCode)
        {
        }
        #endregion

        /// <summary>
        /// Asks for confirmation, then has ct reset through PCControlReset(true). Errors go to the
        /// machine-control log and are not shown to the user.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ct != null)
                    {
                        this.ct.PCControlReset(true);
                    }
                }
                else { return; }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineControl);
            }
        }

        /// <summary>
        /// Forwards the auto/manual button to ct.AutoManual(true); before ct exists, the button
        /// does nothing.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (this.ct != null)
            {
                this.ct.AutoManual(true);
            }
        }

        /// <summary>
        /// Takes the first row of GetNextWorkOrder as the target order and passes it, the current
        /// order and its SortID to UpdateSortIDForChaDan. It needs a current work order and at
        /// least one next order; otherwise it shows a resource message and stops. It also asks for
        /// confirmation before changing anything.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // AppSettings gives null for a missing key, so the MachineType setting must exist
                // or ToString throws and the error is shown. The value "1" skips the whole action.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                B_MainForm BaseBusEntry = new B_MainForm();
                DataTable dt = BaseBusEntry.GetNextWorkOrder();

                string SourceWorkOrderNo = string.Empty;
                string TargetWorkOrderNo = string.Empty;
                int SortID = 0;

                if (ct != null)
                    SourceWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(SourceWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }

                // Only the first returned row is used, and its SortID must parse as an int, such
                // as "5", or int.Parse throws.
                TargetWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                SortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ct != null)
                {
                    int intCurBatch = 0;
                    // The current batch goes to ct with false as the last argument, unlike the
                    // KanDan path. The sort IDs change and the schedule is redrawn only when ct
                    // accepts the update, so a refused update changes nothing in the database.
                    if (ct.UpdateWorkOrderBatch(SourceWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out intCurBatch, false))
                    {
                        BaseBusEntry.UpdateSortIDForChaDan(SourceWorkOrderNo, TargetWorkOrderNo, SortID);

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
        /// Like FunBtn_ClickChaDan, this skips when MachineType is "1" and requires a current work
        /// order. It passes the current batch to ct with true. On success, the value returned
        /// through OldBatch is saved as the order's new target batch count in string form (4
        /// becomes "4"), and the schedule is redrawn.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string curworkorderno = string.Empty;
                if (ct != null)
                    curworkorderno = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(curworkorderno))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm BaseBusEntry = new B_MainForm();

                if (this.ct != null)
                {
                    int OldBatch = 0;
                    if (ct.UpdateWorkOrderBatch(curworkorderno, ct.CurrentProcessWorkOrder.CurrentBatch, out OldBatch, true))
                    {
                        BaseBusEntry.UpdateTargetBatchNum(curworkorderno, OldBatch.ToString());
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        this.WorkOrderSechdule_Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation, then resets the high mixer through ct. As in
        /// ucFuncButton_ClickReset, errors are logged, not shown.
        /// </summary>
        private void HighMixer_HMixerReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ct != null)
                    {
                        this.ct.OnMixerReset();
                    }
                }
                else { return; }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineControl);
            }
        }

        /// <summary>
        /// Uses the same confirmation and logging as HighMixer_HMixerReset, but resets the low
        /// mixer through OnLowMixerReset.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ct != null)
                    {
                        this.ct.OnLowMixerReset();
                    }
                }
                else { return; }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineControl);
            }
        }
    }
}
