/*
 * Drives the main screen for one machine. Window_Loaded fits the layout to configuration flags and
 * starts background loops for the clock, the database check and, with MES, schedule polling. It
 * then calls InitLoadOPC, which copies the application settings into OpcSystemSetting, builds the
 * object held in ct and binds the panels to ct's notify objects. WindowRendered registers deleg1
 * for permission checks, logs in and opens the rubber scale window on a second screen. Button and
 * menu handlers act through ct and the B_MainForm business class, and several then call
 * WorkOrderSechdule_Refresh, which redraws up to six schedule rows on the UI thread.
 */
using AutoWeighingSystem.Business;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using System.Data;
using Common;
using System.Data.SqlClient;
using AutoScale.BLL;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.Classes;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using AutoWeighingSystem.Business;
using System.ServiceProcess;
using System.Linq;
using System;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using UserAuthority.Common;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using System.Configuration;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1LHC_OPC.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1LHC_OPC : BaseWindow
    {

        /// <summary>
        /// Set once in InitLoadOPC to one of two classes chosen by UseLowMixerControl. The button
        /// and menu handlers below read its state and call its methods, and many of them test it
        /// for null first. If Window_Loaded throws before InitLoadOPC runs, its catch only shows a
        /// message, so the field stays null.
        /// </summary>
        OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;

        /// <summary>
        /// Built in InitLoadOPC from the business SystemSetting statics and Common.Mtd flags. This
        /// same instance is handed to ct, to every configuration dialog and to the manual window.
        /// deleg1 overwrites its OperatorID with the logged-in user name.
        /// </summary>
        OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting OpcSystemSetting;

        /// <summary>
        /// This field and the dialog fields below it get a new instance each time their menu code
        /// reaches OnMenuAfterMenuClick. Each dialog is then shown modally, so the menu handler
        /// waits until it closes.
        /// </summary>
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig frm_SystemConfig;

        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2 frm_SystemConfig2;

        OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig frm_FactoryConfig;

        OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryScrewConfig frm_FactoryScrewConfig;

        OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;

        /// <summary>
        /// Replaced by a fresh modal window on each scale click, but only while ct reports the
        /// Manual running state.
        /// </summary>
        OPC.AutoWeighingSystem.ManualWindowEx manualWindow;

        /// <summary>
        /// Assigned in Window_Loaded only when Common.Mtd.MESExist is true; otherwise it stays
        /// null.
        /// </summary>
        Business.StationUI.StationState ss = null;

        /// <summary>
        /// Created collapsed and added to MasterScaleGrid only when Common.Mtd.PackingScaleExist is
        /// true. WorkOrderSechdule_Refresh checks that same flag before calling into it.
        /// </summary>
        AutoWeighingSystem.UserControls.ucPackingScale ps;

        

        public SP1S1LHC_OPC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole start-up sequence inside one try. An exception at any step shows its
        /// message and skips every later step, including InitLoadOPC and the mixer layout change if
        /// they had not run yet.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                LM13.TbStyle = AutoWeighingSystem.UserControls.uc.UserControlStyles.DownSide;
                // The header shows the machine id after a '#' sign; for example, MachineID 3 gives
                // "#3".
                this.LineNo.Text = "#" + Common.Mtd.MachineID;
                RefreshLanguage();             
                MasterScale.ShowRelayTankValue();
                // Without a rubber scale, column 0 and row 1 shrink to zero and columns 1 and 3
                // take equal star shares, so the remaining scale panels fill the freed space.
                // Column 2 keeps its width from the XAML.
                if (!Common.Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                    this.RubberScaleGrid.Visibility = Visibility.Hidden;
                    this.RubberScale.Visibility = Visibility.Hidden;
                }

                // The clock loop runs on a worker task and never exits. Each pass marshals the
                // date and time writes onto the UI thread with Dispatcher.Invoke, because WPF
                // controls may only be changed on the thread that owns them.
                Task t = new Task(() =>
                {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(() =>
                        {
                            DateTime dtt = DateTime.Now;
                            this.EquipDate.Text = dtt.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = dtt.ToString("HH:mm:ss");
                        });

                        System.Threading.Thread.Sleep(1000);
                    }
                });
                t.Start();

                // Any code that raises the static RefreshWorkOrder event redraws this window's
                // schedule, whichever thread raises it.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += () =>
                {
                    WorkOrderSechdule_Refresh();
                };

                // The first schedule load runs on a worker task, so the database query does not
                // hold up loading. WorkOrderSechdule_Refresh marshals its own control updates.
                Task t2 = new Task(()=>
                {
                    WorkOrderSechdule_Refresh();
                });
                t2.Start();

                // 每10秒檢查一次資料連結狀態
                Task t3 = new Task(()=>
                {
                    while (true)
                    {
                        // After each TestDBConn call, DatabaseConnectionOK is read and its inverse
                        // is stored as the DataBaseError alarm flag. A working connection gives
                        // false, and a failed one gives true.
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                t3.Start();

                // Builds OpcSystemSetting and ct, then binds the mixer, scale and rubber panels to
                // ct. Every handler that works through ct depends on this call having finished.
                InitLoadOPC();

                // With MES present, the schedule is also polled every 15 seconds, on top of the
                // event-driven refreshes. The first poll comes 15 seconds after loading, because
                // the sleep comes before the refresh.
                if (Common.Mtd.MESExist)
                {
                    ss = new Business.StationUI.StationState();
                    Class1 ci = new Class1();

                    Task t4 = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    t4.Start();
                }

                if (Common.Mtd.PackingScaleExist)
                {
                    ps = new UserControls.ucPackingScale(); ps.Visibility = System.Windows.Visibility.Collapsed;
                    this.MasterScaleGrid.Children.Add(ps);
                }
                try
                {
                    // The Modbus server's custom function-code event triggers a schedule refresh
                    // only when the Modbus interface is enabled. This subscription has its own
                    // try, so a failure here is shown but the low-mixer layout step below still
                    // runs.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message); ;
                }

                // Without low-mixer control, the third column of the mixer grid is collapsed and
                // LowMixer is hidden, leaving only the high-mixer panel. The same flag decides in
                // InitLoadOPC which class ct gets.
                if (!Common.Mtd.UseLowMixerControl)
                {
                    gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    LowMixer.Visibility = Visibility.Collapsed;
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Converts the settings, creates ct and wires the UI to ct's notify objects. Both
        /// DataContext and Binding.Source capture the object instances present at this moment.
        /// Property changes on those instances reach the screen, but if ct later swaps in a
        /// different instance, the screen keeps showing the old one.
        /// </summary>
        private void InitLoadOPC()
        {



            OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel rm = new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
            // Rubber check entries are copied key by key into new objects of the OPC-side
            // RubberCheckModel type, carrying over only BuckleWeight, ExpirationDate and Rescan.
            // If the source map is null, the dictionary stays empty.
            Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> dicRubberCheck = new Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
            if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string str in AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    RubberCheckModel rmm = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel[str];
                    dicRubberCheck.Add(str, new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                    {
                        BuckleWeight = rmm.BuckleWeight,
                        ExpirationDate = rmm.ExpirationDate,
                        Rescan = rmm.Rescan
                    });
                }
            }

            // BU_Code is set to an empty string, and MESExist is set to false whatever
            // Common.Mtd.MESExist says. The mixer flags come from Common.Mtd, and the rest come
            // from the business SystemSetting statics. ScanRubberBarcode becomes true only for
            // exactly "Y", so "y" or "Yes" give false. OperatorID holds the user name known at
            // load time until deleg1 replaces it.
            OpcSystemSetting = new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting
            {
                BU_Code = "",
                liquidMSection = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.liquidSection,
                MachineID = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineID,
                MachineType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineType,
                MESExist = false,
                OperatorID = UserAuthority.Common.Mtd.UserName,
                RubberScaleExist = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberScaleExist,
                RubberSNum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberSNum,
                ScaleType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScaleType,
                BlankingWay = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BlankingWay,
                ScanBarcodeCOM = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                ChartXYMaximum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum,
                rubberCheckModel = dicRubberCheck,
                UseAutomaticControl = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.UseAutomaticControl,
                UseHighMixerControl=Common.Mtd.UseHighMixerControl,
                UseLowMixerControl=Common.Mtd.UseLowMixerControl,
                LowMixerBatch=Common.Mtd.LowMixerBatch,
                isHighMixerSpeed =Common.Mtd.isHighMixerSpeed
            };


            // True gives LM_SSRMachineProcessControl, and false gives HM_SSRMachineProcessControl.
            // Both are stored as CustomTemplateEx, so the rest of this window uses only the
            // members of that type.
            if (OpcSystemSetting.UseLowMixerControl)
                ct = new OPC.AutoWeighingSystem.Business.CustomMachine.LM_SSRMachineProcessControl(OpcSystemSetting);
            else
                ct = new OPC.AutoWeighingSystem.Business.CustomMachine.HM_SSRMachineProcessControl(OpcSystemSetting);
            // These handlers are attached at once, so that the first work order or licence event
            // is not missed.
            ct.WorkOrderChange += ct_WorkOrderChange;
            ct.LicenseEvent += ct_LicenseEvent;
            // The scale, material, batch and alarm panels take ct's notify objects as DataContext,
            // so their XAML bindings read properties straight from those objects.
            this.MasterScale.DataContext = ct.HostRealTimeValue;
            this.WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            this.ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            this.AlarmMsg.DataContext = ct.AlarmNotify;

            this.FunBtn.DataContext = ct.MachineParametersNotify;
            
            // Three rubber controls share the one RubberMachineParameterNotify instance, so all
            // three show the same values.
            this.rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
            this.dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
            this.RubberScale.DataContext = ct.RubberMachineParameterNotify;
            this.GumToMixer.DataContext = ct.RubberMachineParameterNotify;

            this.SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
            
            this.LackMaterialList1.DataContext = ct.MaterialStockNotify;

            #region HighMixer 繫結

            // SetBinding is used because xControlState and its siblings are dependency properties
            // declared on the mixer control type. Formula and batch values come from
            // CurrentProcessWorkOrder, set points from CurrentProcessConfig, and live readings
            // from mixerRealTimeParameterNotify. For example, xSetTemp and xActTemp both use the
            // path "Temperature" but read it from different sources.
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xHighMixerRunning, new Binding("HighMixerRunning") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentProcessWorkOrder });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = ct.CurrentProcessWorkOrder });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xBatch, new Binding("FinishBatch") { Source = ct.CurrentProcessWorkOrder });

            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
            BindingOperations.SetBinding(this.HighMixer, UserControls.ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });


            // The three high-mixer process rows are bound, in order, to the top, center and bottom
            // process configs, each showing its SN and ProcessMassage.
            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess1, UserControls.ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.TopProcessConfig });
            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess1, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.TopProcessConfig });

            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess2, UserControls.ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.CenterProcessConfig });
            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess2, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.CenterProcessConfig });

            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess3, UserControls.ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.BottomProcessConfig });
            BindingOperations.SetBinding(this.HighMixer.HighMixerProcess3, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.BottomProcessConfig });
            #endregion

            #region LowMixer 繫結
            // The low-mixer panel also reads HighMixerControlMode, so both panels show the same
            // control mode. Its running and discharge indicators use the low-side properties
            // instead.
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xLowMixerRunning, new Binding("LowMixerRunning") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = ct.CurrentLowProcessWorkOrder });


            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentLowProcessWorkOrder });
            // The five fixed batch slots map one to one: LowBatch1 feeds xBatch1, and so on up to
            // LowBatch5 and xBatch5.
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = ct.CurrentLowProcessWorkOrder });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = ct.CurrentLowProcessWorkOrder });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = ct.CurrentLowProcessWorkOrder });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = ct.CurrentLowProcessWorkOrder });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = ct.CurrentLowProcessWorkOrder });


            // Low-mixer set points come from CurrentLowProcessConfig and live readings from
            // mixerLowRealTimeParameterNotify, mirroring the high-mixer pairs above.
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });

            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
            BindingOperations.SetBinding(this.LowMixer, UserControls.ucHighLowMixer_L.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
            #endregion
        }

        /// <summary>
        /// Answers ct's licence query by running WORunEncryptDogCheck and returning
        /// EncryptDogState. Any exception from the check is turned into false, so the error never
        /// reaches ct. The obj argument is not read.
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
        /// Only the RUNNING state publishes the order number to currentProductionNotify; any other
        /// state value clears it to an empty string. For example, ("A12", RUNNING) shows "A12", and
        /// a later ("A12", any other state) clears it. The schedule is refreshed in both cases.
        /// </summary>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            if (OrderState == (int)Business.CustomModel.WorkOrderStateEnum.RUNNING)
            {
                Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }

            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Reads the column titles from the application resources, so it must run again after a
        /// language switch; OnChangeLanguage does that. FindResource throws when a key is missing,
        /// and the caller's catch then reports it.
        /// </summary>
        private void RefreshLanguage()
        {
            this.LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            this.LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            this.WorkingMaterial1.BindTitle();
        }

        /// <summary>
        /// Opens the rubber scale window only when a rubber scale exists and more than one screen
        /// is attached. It fills the working area of the first non-primary screen. The window
        /// receives ct's notify objects directly, so it shows the same live values as this screen.
        /// </summary>
        private void ShowRubberScaleWindow()
        {
            try
            {
                if (Common.Mtd.RubberScaleExist)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        Window win = new WinRubberScale(1, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder, ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig);
                        System.Windows.Forms.Screen sc = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (sc != null)
                        {
                            // WorkingArea leaves out taskbars and docked toolbars, so the window
                            // covers the usable part of that screen.
                            System.Drawing.Rectangle rec = sc.WorkingArea;
                            win.Top = rec.Top;
                            win.Left = rec.Left;
                            win.Width = sc.WorkingArea.Width;
                            win.Height = sc.WorkingArea.Height;
                            win.Show();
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
        /// Skipped in the designer. Both authority delegates are registered before MenuLoad and
        /// Login are called, so deleg1 is in place when the login flow applies permissions. The
        /// rubber scale window opens only after login returns.
        /// </summary>
        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    UserAuthority.BLL.B_Api clss = new UserAuthority.BLL.B_Api();
                    clss.SetFormAuthCheckDelegentEvent(deleg1);
                    clss.SetFormAuthInitDelegentEvent(deleg1);
                    xMenu.MenuLoad();
                    clss.Login();

                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

            }
        }
        /// <summary>
        /// Applies the logged-in user's rights. It first copies the user name into
        /// OpcSystemSetting.OperatorID. It then enables imgReset, imgChaDan and imgKanDan only if
        /// menu MI1001 holds the AuthNo Reset, Switch or Finish respectively, and shows relay tank
        /// values only if MI1002 holds Middle. The p argument is not read.
        /// </summary>
        private void deleg1(string[] p)
        {
            try
            {
                UserAuthority.BLL.B_Api clss = new UserAuthority.BLL.B_Api();
                this.OpcSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;
                List<UserAuthority.Model.AuthModel> listRightMiddle = clss.GetAuthByMenuNo("MI1001");
                List<UserAuthority.Model.AuthModel> listFinishMiddle = clss.GetAuthByMenuNo("MI1002");
                // Each flag starts false and turns true at the first match after trimming, which
                // is case-sensitive. For example, a list holding " Reset " and "Finish" enables
                // imgReset and imgKanDan but leaves imgChaDan disabled, and "reset" would not
                // count.
                bool check = false;
                foreach (UserAuthority.Model.AuthModel item in listRightMiddle)
                {
                    if (item.AuthNo.Trim() == "Reset")
                    {
                        check = true;
                        break;

                    }
                }
                FunBtn.imgReset.IsEnabled = check;

                check = false;
                foreach (UserAuthority.Model.AuthModel item in listRightMiddle)
                {
                    if (item.AuthNo.Trim() == "Switch")
                    {
                        check = true;
                        break;

                    }
                }
                FunBtn.imgChaDan.IsEnabled = check;

                check = false;
                foreach (UserAuthority.Model.AuthModel item in listRightMiddle)
                {
                    if (item.AuthNo.Trim() == "Finish")
                    {
                        check = true;
                        break;

                    }
                }
                FunBtn.imgKanDan.IsEnabled = check;
                
                bool IsRelayTank = false;
                foreach (UserAuthority.Model.AuthModel item1 in listFinishMiddle)
                {
                    if (item1.AuthNo.Trim() == "Middle")
                    {
                        IsRelayTank = true;
                        break;
                    }
                }
                MasterScale.ShowRelayTankValue(IsRelayTank);
            }
            catch
            {
                // Rethrowing keeps the original stack trace and passes the error back to the
                // authority code that invoked the delegate.
                throw;
            }
        }

        /// <summary>
        /// Called from worker tasks, from the Modbus and RefreshWorkOrder events and from UI
        /// handlers. The query therefore runs on whatever thread calls it, and only the control
        /// updates are marshalled through Dispatcher.Invoke. Errors are logged under DataControl
        /// and not shown, so a failed query leaves the schedule as it was.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                AutoScale.BLL.AWS.B_MainForm clss = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = clss.GetWorkOrderList();

                // Caps the display at six rows: 10 rows gives i1 = 6, and 4 rows gives i1 = 4. The
                // loops cast WoSchedule.Children by index, so the panel must hold at least that
                // many ucWoSchedule children and nothing of any other type.
                int i1 = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every slot is blanked first, so slots beyond the new row count do not keep
                    // an order from the previous refresh.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule u = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        u.C0Text = string.Empty;
                        u.C1Text = string.Empty;
                        u.C2Text = string.Empty;
                        u.BindData();
                    }

                    for (int i = 0; i < i1; i++)
                    {
                        UserControls.ucWoSchedule u = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        u.C0Text = (i + 1).ToString();
                        u.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        u.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // The OrderState text "3" maps to Finished, "2" to Running and "1" to
                        // Waiting. Any other value leaves the slot's colour as it was before.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                u.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                u.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                u.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                            default:
                                break;
                        }
                        u.BindData();
                    }
                }));

                // Dispatcher.Invoke is synchronous, so the grid has already been redrawn when the
                // packing scale control is updated. That control exists only when the same flag
                // was true at load.
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataControl);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Asks for confirmation using resource texts A600 and A601. On Yes it calls
        /// ct.PCControlReset(true); on No it returns without acting. Any exception is logged under
        /// OPCInvokeMethod rather than shown.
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
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCInvokeMethod);
            }
        }

        /// <summary>
        /// Passes straight through to ct.AutoManual, with no confirmation dialog and no try block
        /// of its own.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Requires a current order on ct and at least one row from GetNextWorkOrder, whose first
        /// row supplies the next order and its SortID. After a Yes confirmation it calls
        /// UpdateWorkOrderBatch with the current batch and false. Only if that returns true does it
        /// write the new sort order through UpdateSortIDForChaDan, refresh the schedule and show
        /// the success text.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // MachineType "1" returns at once. If the MachineType key is missing, the indexer
                // returns null, and the resulting exception is shown by the catch.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;//平秤機不具有
                AutoScale.BLL.AWS.B_MainForm clss = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dtW = clss.GetNextWorkOrder();
                string wo = string.Empty, woNext = string.Empty;
                int sortid = 0;
                if (ct != null) wo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(wo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dtW.Rows.Count > 0)
                {
                    woNext = dtW.Rows[0]["WorkOrderNo"].ToString();
                }
                else
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                // SortID must parse as an integer. Empty or non-numeric text throws
                // FormatException, which the catch shows before any change is made.
                sortid = int.Parse(dtW.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                
                if (ct != null)
                {
                    int targetBatch;
                    // Only a true result leads to the sort write, the refresh and the message; a
                    // false result ends the handler without any notice.
                    if (ct.UpdateWorkOrderBatch(wo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, false))
                    {
                        clss.UpdateSortIDForChaDan(wo, woNext, sortid);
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
        /// Finishes the current order at its current batch; the batch returned by the update is
        /// saved as the order's target batch number.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;//平秤機不具有
                string wo = string.Empty;

                if (ct != null) wo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(wo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                AutoScale.BLL.AWS.B_MainForm clss = new AutoScale.BLL.AWS.B_MainForm();
                if (ct != null)
                {
                    int targetBatch;
                    // The last argument is true here and false in FunBtn_ClickChaDan; that is the
                    // only difference between the two calls. A false result shows nothing and
                    // writes nothing.
                    if (ct.UpdateWorkOrderBatch(wo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, true))
                    {
                        clss.UpdateTargetBatchNum(wo, targetBatch.ToString());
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
        /// Follows the same confirm-then-act pattern as ucFuncButton_ClickReset but calls
        /// ct.OnMixerReset on Yes. Exceptions are logged under OPCInvokeMethod.
        /// </summary>
        private void HighMixer_HMixerReset()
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCInvokeMethod);
            }
        }

        /// <summary>
        /// Works the same way for the low mixer, calling ct.OnLowMixerReset after a Yes
        /// confirmation.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnLowMixerReset();
                    }
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPCInvokeMethod);
            }
        }

        /// <summary>
        /// A scale click opens the modal manual window only while ct reports Manual; in any other
        /// state, or with ct null, the click does nothing. The window gets the settings and the
        /// host, deputy and liquid real-time objects, the same ones the calibration dialog
        /// receives.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Manual)
                    {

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

        #region 選單返回值
        /// <summary>
        /// Only forwards to the base class; the try turns any exception from it into a message box.
        /// </summary>
        protected override void OnMenuClickEvent(string pMenuNo, List<UserAuthority.Model.AuthModel> pListAuth)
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

        #endregion

        #region 選單按下事件
        /// <summary>
        /// Switches the menu language, reloads the titles, sets the current thread's UI culture and
        /// then notifies ct. An unknown code makes new CultureInfo throw CultureNotFoundException.
        /// The catch reports it, but by then the menu and titles have already switched and ct has
        /// not been told.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                this.xMenu._changeLanguage(LanguageCode);
                this.RefreshLanguage();
                string cult = Thread.CurrentThread.CurrentUICulture.Name;
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageCode);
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
        #endregion

        #region 選單返回值
        /// <summary>
        /// Dispatches on the code sent after a menu item completes. For WoBatchChanged and
        /// StartPacking, obj must be a WorkOrderModel; for WorkingParameterChanged, its text is
        /// passed to OnUpdateFormulaDetail in the same way as an order number. MaterialAndBucket
        /// and unknown codes do nothing, and any exception is shown by the catch.
        /// </summary>
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            try
            {
                switch (MenuCode)
                {
                    case "Exit":
                        this.xMenu_MenuExit(null);
                        break;

                    case "MaterialAndBucket"://物料編碼/桶料號維護
                        break;
                    case "WoBatchChanged":
                        WorkOrderModel woBatchChangedWorkOrderModel = (WorkOrderModel)obj;
                        int targetBatch;
                        // TargetBatchNum is nullable, so .Value throws InvalidOperationException
                        // when the model has no target batch; the catch then shows the error.
                        if (ct.UpdateWorkOrderBatch(woBatchChangedWorkOrderModel.WorkOrderNo, woBatchChangedWorkOrderModel.TargetBatchNum.Value, out targetBatch, true))
                        {
                        }

                        break;

                    case "StartPacking":
                        ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                        break;

                    case "TankNoChanged"://下拉料槽選項
                        string currentWo = string.Empty;
                        // A tank change reloads formula details only for the order currently
                        // loaded in ct; with no current order it does nothing.
                        if (ct != null) currentWo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                        if (!string.IsNullOrEmpty(currentWo))
                        {
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(currentWo);
                            }
                        }
                        break;

                    case "WorkingParameterChanged"://工作目錄變更
                        if (ct != null)
                        {
                            ct.OnUpdateFormulaDetail(obj.ToString());
                        }
                        break;

                    case "SystemConfig":
                        frm_SystemConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig(OpcSystemSetting);
                        frm_SystemConfig.ShowDialog();
                        break;

                    case "SystemConfig2":
                        frm_SystemConfig2 = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2(OpcSystemSetting);
                        frm_SystemConfig2.ShowDialog();
                        break;

                    case "ScaleCalibration"://重量校正
                        // The second argument is true only when ct exists and is in Manual state;
                        // it is false in every other state.
                        frm_CalibrationForMitsubishi = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Manual, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        frm_CalibrationForMitsubishi.ShowDialog();
                        break;

                    case "FactoryConfig":
                        frm_FactoryConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig(OpcSystemSetting);
                        frm_FactoryConfig.ShowDialog();
                        break;

                    case "FactoryScrewConfig":
                        frm_FactoryScrewConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryScrewConfig(OpcSystemSetting);
                        frm_FactoryScrewConfig.ShowDialog();
                        break;

                    // These two windows are held in locals rather than fields. Each receives the
                    // shared OpcSystemSetting and is shown modally.
                    case "HelixFillRun":
                        OPC.AutoWeighingSystem.WindowR windowR = new OPC.AutoWeighingSystem.WindowR(OpcSystemSetting);
                        windowR.ShowDialog();
                        break;

                    case "SuctionSetting":
                        OPC.AutoWeighingSystem.WindowS windowS = new OPC.AutoWeighingSystem.WindowS(OpcSystemSetting);
                        windowS.ShowDialog();
                        break;

                    default:
                        break;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Exit is allowed only from the Manual or IDLE state and after a Yes confirmation. It then
        /// disconnects the OPC server before calling Application.Current.Shutdown. Any other state
        /// shows the A602 text and returns, and with ct null the request does nothing.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {

                    if (ct.MState != OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Manual && ct.MState != OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.IDLE)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }

                    MessageBoxResult rsl = System.Windows.MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (rsl != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.OPCSystemSetting.DisConnectServer();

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

        private void Menu1_AfterMenuClick(string MenuCode)
        {


        }

        private void Menu1_ChangeLang(string MenuCode)
        {

        }

      
    }
}
