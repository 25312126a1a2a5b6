/*
 * Drives the main station window for a weighing and mixer line: it sets up the screen, builds the
 * process controller and binds its live data to the on-screen controls. Window_Loaded starts
 * endless background loops for the clock, the database check and, when MES exists, a periodic
 * work-order refresh. It then calls InitLoadOPC, which copies the global SystemSetting into a
 * settings object, creates the controller stored in ct and points each control's DataContext at
 * one of ct's notify objects. Menus, function buttons and ct's own events call into ct or into
 * WorkOrderSechdule_Refresh, which redraws at most six schedule rows on the UI thread. After the
 * first render, WindowRendered registers the permission callback, logs in and may open a
 * second-screen rubber scale window. Most handlers check ct for null because it stays unset if
 * InitLoadOPC fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;
using System.Threading.Tasks;
using System.Threading;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Business.CustomMachine;
using AutoScale.BLL.AWS;
using CustomControl;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using UserAuthority.BLL;
using UserAuthority.Model;
using UserAuthority.DAL;
using System.Windows.Markup;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage;
using System.Data;
using System.Security.Cryptography;
using AutoWeighingSystem.Forms.Classes;
using static AutoWeighingSystem.UserControls.uc;
using System.Configuration;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MP2S1LAC_Mitsubishi 的交互逻辑
    /// </summary>
    public partial class MP2S1LAC_Mitsubishi : BaseWindow
    {
        /// <summary>
        /// Process controller created in InitLoadOPC. Its notify objects are the DataContexts of
        /// most controls, so the whole UI reads live values through it.
        /// </summary>
        private CustomTemplateEx ct;
        /// <summary>
        /// Settings built once in InitLoadOPC and handed to the controller and to the HelixFillRun
        /// and SuctionSetting dialogs. deleg1 later overwrites OperatorID on this same instance.
        /// </summary>
        private Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting subSystemSetting;
        private StationState ss;
        /// <summary>
        /// Created only when Mtd.PackingScaleExist is true; until then it is null.
        /// </summary>
        private ucPackingScale ps;
        /// <summary>
        /// Window created by ShowRubberScaleWindow only when there is a rubber scale and a second
        /// screen.
        /// </summary>
        private WinRubberScale rubberScale;
        public MP2S1LAC_Mitsubishi()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Sets the layout, starts the background loops, builds the controller through InitLoadOPC
        /// and subscribes the work-order refresh to outside triggers. Any exception in the outer
        /// block stops the remaining steps and shows its message.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;
                LineNo.Text = "#" + Mtd.MachineID;
                RefreshLanguage();
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();
                // Without a rubber scale, column 0 shrinks to zero width and columns 1, 3 and 5
                // get one star each, so the scale panels share the space it leaves.
                if (!Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }
                // Clock loop with no exit condition. It runs on a worker thread, so it writes the
                // date and time through the Dispatcher and then waits one second before the next
                // update.
                Task tTime = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            this.EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                tTime.Start();
                #region add 20210702
                // Lets other parts of the program ask this window to redraw its schedule through
                // the static RefreshWorkOrder event.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                // First schedule fill runs off the UI thread. WorkOrderSechdule_Refresh sends its
                // control updates through the Dispatcher itself.
                Task tRefreshWO = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                tRefreshWO.Start();
                // Checks the database every 10 seconds and turns the result into the DataBaseError
                // alarm flag, which is true when the connection is not OK.
                Task tTestDBConn = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                tTestDBConn.Start();
                // Must run before anything uses ct, including the MES refresh loop below, which
                // calls WorkOrderSechdule_Refresh.
                InitLoadOPC();

                if (Mtd.MESExist)
                {
                    ss = new StationState();
                    Class1 cls = new Class1();

                    // Polling loop that sleeps before each refresh, so the first MES-driven
                    // refresh comes 15 seconds after load and then one follows every 15 seconds.
                    Task tStationState = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    tStationState.Start();
                }
                if (Mtd.PackingScaleExist)
                {
                    // The packing scale control is added to the master scale grid but starts
                    // collapsed, so it takes no space until something makes it visible.
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                }

                try
                {
                    // Has its own try block, so a failure hooking the Modbus event only shows a
                    // message and does not skip earlier steps.
                    if (Mtd.UseModbusInterface == true)
                    {
                        // A custom Modbus function code can now trigger the same schedule redraw
                        // as the other sources.
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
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

        /// <summary>
        /// Builds subSystemSetting from the global SystemSetting, creates the controller and binds
        /// the controls. On an exception the message is shown and ct can stay null, which is why
        /// later handlers test it.
        /// </summary>
        private void InitLoadOPC()
        {
            try
            {
                Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel tmpRCM = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
                Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> tmpRCD = new Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
                // When the global rubber check table is null, the controller gets an empty
                // dictionary, not null.
                if (SystemSetting.rubberCheckModel!=null)
                {
                    // Copies each entry field by field into the model type the controller expects,
                    // carrying over only BuckleWeight, ExpirationDate and Rescan.
                    foreach (string key in SystemSetting.rubberCheckModel.Keys)
                    {
                        AutoWeighingSystem.Business.Common.SystemClass.RubberCheckModel fromValue = SystemSetting.rubberCheckModel[key];
                        tmpRCD.Add(key, new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                        {
                            BuckleWeight = fromValue.BuckleWeight,
                            ExpirationDate = fromValue.ExpirationDate,
                            Rescan = fromValue.Rescan
                        });
                    }
                }
               
                // MESExist is always false here whatever Mtd.MESExist holds, and ScaleType is
                // always P and L. ScanRubberBarcode becomes true only for the exact string "Y", so
                // "y" or an empty value gives false. OperatorID is the user known at this moment
                // and is refreshed later by deleg1.
                subSystemSetting = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting()
                {
                    BU_Code = "",
                    liquidMSection = SystemSetting.liquidSection,
                    MachineID = SystemSetting.MachineID,
                    MachineType = SystemSetting.MachineType,
                    BlankingWay = SystemSetting.BlankingWay,
                    MESExist = false,
                    OperatorID = UserAuthority.Common.Mtd.UserName,
                    RubberScaleExist = SystemSetting.RubberScaleExist,
                    RubberSNum = SystemSetting.RubberSNum,
                    ScaleType = new char[] { 'P', 'L' },
                    ScanBarcodeCOM = SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                    ChartXYMaximum=SystemSetting.ChartXYMaximum,
                    rubberCheckModel = tmpRCD,
                    UseAutomaticControl = SystemSetting.UseAutomaticControl
                    
                };
                // Both event handlers are attached right after construction and before the
                // bindings are set.
                ct = new MSRMachineProcessControl(subSystemSetting);
                ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);
                #region Content
                // Several controls share one notify object; for example
                // RubberMachineParameterNotify feeds RubberScale, GumToMixer and
                // rubberGridCurrent. A change raised by that object shows in all of them.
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
                ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;
                SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
                BanburyState.DataContext = ct.MixerStateNotify;
                BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
                BanburyControlState.DataContext = ct.MixerStateNotify;
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the rubber scale window full-size on the working area of the first non-primary
        /// screen. The window gets the same ct notify objects as this window, so both show the same
        /// live data. If ct is null, the exception becomes a message box.
        /// </summary>
        private void ShowRubberScaleWindow()
        {
            try
            {
                if (Mtd.RubberScaleExist)
                {
                    //胶料称量窗口
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        // The window is built as soon as more than one screen exists. It is shown
                        // only if a non-primary screen is actually found.
                        rubberScale = new WinRubberScale(2, ct.CurrentWorkOrder, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder, ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig, ct.MachineParametersNotify, ct.AlarmNotify);
                        var out_screen = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (out_screen != null)
                        {
                            System.Drawing.Rectangle tmpr = out_screen.WorkingArea;
                            rubberScale.Top = tmpr.Top;
                            rubberScale.Left = tmpr.Left;
                            rubberScale.Width = out_screen.WorkingArea.Width;
                            rubberScale.Height = out_screen.WorkingArea.Height;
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
        /// Answers the controller's license question with the result of the dongle check. Any
        /// exception counts as no license, so the answer is false, not an error.
        /// </summary>
        private bool ct_LicenseEvent(object obj)
        {
            try
            {
                EncryptDogMtd encryptDog = new EncryptDogMtd();
                encryptDog.WORunEncryptDogCheck();
                return encryptDog.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// OrderState 2 matches the Running colour in WorkOrderSechdule_Refresh. Only then is the
        /// order number published; every other state clears it to an empty string.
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
            
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Looks up localized captions by resource key; FindResource throws if a key is missing.
        /// Called on load and after each language change.
        /// </summary>
        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        #region 工单调度
        /// <summary>
        /// Reads the work-order list on the calling thread, which is often a worker thread, and
        /// changes the controls only inside Dispatcher.Invoke. Errors are written to the PLC log,
        /// not shown.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bll = new B_MainForm();
                DataTable dt = bll.GetWorkOrderList();
                // Limits the display to six rows: 9 orders show 6, and 2 orders fill two slots
                // while the other cleared slots stay blank. WoSchedule needs at least this many
                // ucWoSchedule children.
                int loopLen = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // First pass blanks every slot's text so rows left from a longer earlier list
                    // disappear. TbColor is not reset here.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)WoSchedule.Children[i];
                        uc.C0Text = string.Empty;
                        uc.C1Text = string.Empty;
                        uc.C2Text = string.Empty;
                        uc.BindData();
                    }
                    for (int i = 0; i < loopLen; i++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)WoSchedule.Children[i];
                        uc.C0Text = (i + 1).ToString();
                        uc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // OrderState "3" is Finished, "2" Running and "1" Waiting. Any other value
                        // leaves the slot with whatever colour it had before.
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
                //生产界面更新包装称工单显示
                if (Mtd.PackingScaleExist == true)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.PLCLog);
            }
        }
        #endregion

        #region Menu
        /// <summary>
        /// Maps menu codes to controller actions. Codes not listed are ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, Object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    var WoInfo = ((AutoScale.Model.WorkOrderModel)obj);
                    {
                        int Result;
                        // The batch update's result and its out value are not used for anything
                        // further here.
                        if (ct.UpdateWorkOrderBatch(WoInfo.WorkOrderNo, WoInfo.TargetBatchNum.Value, out Result, true))
                        {

                        }
                    }
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                // Reloads the formula detail only when a current process work order exists.
                case "TankNoChanged":
                    string workOrderNo = string.Empty;
                    if (ct != null)
                        workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(workOrderNo))
                    {
                        if (ct != null)
                        {
                            ct.OnUpdateFormulaDetail(workOrderNo);
                        }
                    }
                    break;
                // After a login, the button states and the relay tank value display of both scales
                // are redrawn for the new user.
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();
                    break;
                case "WorkingParameterChanged":
                    if (ct != null)
                    {
                        // The object's string form is passed the same way as the work order number
                        // in TankNoChanged.
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig);
                    }
                    break;
                case "SystemConfig2":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig2);
                    }
                    break;
                case "ScaleCalibration":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.ScaleCalibration);
                    }
                    break;
                case "FactoryConfig":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.FacConfig);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Redraws local captions, then passes the menu code to the controller as the new language.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, Object obj)
        {
            RefreshLanguage();

            string lang = Thread.CurrentThread.CurrentUICulture.Name;
            if (ct != null)
            {
                ct.OnSystemLanguageChange(MenuCode);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region  确认清除急停
        /// <summary>
        /// Clears the emergency stop through the controller after a yes answer; any other answer
        /// does nothing. Errors go to the IO log.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.IOLog);
            }
        }

        /// <summary>
        /// Passes true to the controller's AutoManual switch; with no controller nothing happens.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual(true);
            }
        }

        /// <summary>
        /// Moves the current process work order behind the next queued one. The current batch is
        /// written back first, and the sort order changes only if that succeeds.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                //94需求工单不允许调度
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                B_MainForm bll = new B_MainForm();
                // Queried before the checks below, so the database is read even when there is no
                // current order.
                DataTable dt = bll.GetNextWorkOrder();
                string tmpWorkOrder = string.Empty;
                string nextWorkOrder = string.Empty;
                int nextSortID = 0;
                if (ct != null)
                    tmpWorkOrder = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(tmpWorkOrder))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                nextWorkOrder = dt.Rows[0]["WorkOrderNo"].ToString();
                // The next order's SortID must be an integer string; otherwise int.Parse throws
                // and the message is shown.
                nextSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ct != null)
                {
                    int lastBatchNum = 0;
                    // False as the last argument, whereas KanDan passes true; the flag's effect
                    // lies inside the controller.
                    if (ct.UpdateWorkOrderBatch(tmpWorkOrder, ct.CurrentProcessWorkOrder.CurrentBatch, out lastBatchNum, false))
                    {
                        bll.UpdateSortIDForChaDan(tmpWorkOrder, nextWorkOrder, nextSortID);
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
        /// Finishes the current process work order early. The controller returns the last batch
        /// number, and that number becomes the order's target batch count in the database.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                //94需求工单不允许调度
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                string tmpWorkOrder = string.Empty;
                if (ct != null)
                    tmpWorkOrder = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(tmpWorkOrder))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                B_MainForm bll = new B_MainForm();
                if (ct != null)
                {
                    int lastBatchNum = 0;
                    if (ct.UpdateWorkOrderBatch(tmpWorkOrder, ct.CurrentProcessWorkOrder.CurrentBatch, out lastBatchNum, true))
                    {
                        // Example: if the controller reports 4 as the last batch, the target is
                        // stored as the string "4".
                        bll.UpdateTargetBatchNum(tmpWorkOrder, lastBatchNum.ToString());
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
        /// Same confirmation as the emergency reset, but it resets the mixer through OnMixerReset.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.IOLog);
            }
        }

        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    // The scale number must be numeric; any integer then casts to ScaleType, even
                    // one with no named member.
                    int ScaleNo = int.Parse(strScaleNo);
                    ct.ShowDialogManualWin((SystemEnum.ScaleType)ScaleNo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion Main

        #region Menu

        private void xMenu_MenuExit(Object obj)
        {
            try
            {
                if (ct != null)
                {
                    // Exit is allowed only while the machine is initializing or on standby (both IDLE).
                    // Nothing happens at all when ct is null.
                    if (ct.MState != SystemEnum.RunningState.IDLE)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }
                    else
                    {
                        MessageBoxResult CloseResult = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (CloseResult != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    // Ends the whole application, not just this window.
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Supplies the parameters for windows opened from the menu, carrying the current process
        /// work order number when ct exists. Returns null after showing the error.
        /// </summary>
        private Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                Model.WinLoadParamter winParam = new Model.WinLoadParamter();
                if (ct != null)
                {
                    winParam.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }

                return winParam;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Skipped in the designer. deleg1 is registered for both the permission check and the
        /// permission init before the menu loads and the user logs in, and the rubber scale window
        /// opens last.
        /// </summary>
        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
                {
                    B_Api bll = new B_Api();
                    bll.SetFormAuthCheckDelegentEvent(deleg1);
                    bll.SetFormAuthInitDelegentEvent(deleg1);
                    xMenu.MenuLoad();
                    bll.Login();
                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Applies the logged-in user's permissions: Reset, Switch and Finish under MI1001 enable
        /// the reset, reorder (ChaDan) and finish-early (KanDan) buttons, and Middle under MI1002
        /// toggles the relay tank value display. The match is on trimmed, case-sensitive auth
        /// numbers.
        /// </summary>
        private void deleg1(string[] p)
        {
            try
            {
                B_Api bll = new B_Api();
                // Keeps the operator recorded in the controller's settings object in step with the
                // current login.
                if (subSystemSetting != null)
                    subSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;
                var li = bll.GetAuthByMenuNo("MI1001");
                var li2 = bll.GetAuthByMenuNo("MI1002");
                bool flag = false;
                //手动操作
                foreach (AuthModel item in li)
                {
                    if (item.AuthNo.Trim() == "Reset")
                    {
                        flag = true;
                        break;
                    }
                }
                FunBtn.imgReset.IsEnabled = flag;
                flag = false;
                foreach (AuthModel item in li)
                {
                    if (item.AuthNo.Trim() == "Switch")
                    {
                        flag = true;
                        break;
                    }
                }
                FunBtn.imgChaDan.IsEnabled = flag;
                flag = false;
                foreach (AuthModel item in li)
                {
                    if (item.AuthNo.Trim() == "Finish")
                    {
                        flag = true;
                        break;
                    }
                }

                FunBtn.imgKanDan.IsEnabled = flag;
                bool flag2 = false;
                foreach (AuthModel item in li2)
                {
                    if (item.AuthNo.Trim() == "Middle")
                    {
                        flag2 = true;
                        break;
                    }
                }
                MasterScale.ShowRelayTankValue(flag2);
                AssistantScale.ShowRelayTankValue(flag2);
            }
            catch { }
        }

        /// <summary>
        /// Wraps the base menu handling so an exception becomes a message box.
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
        /// Switches the menu language first, then the local captions, then the controller's texts.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                xMenu._changeLanguage(LanguageCode);
                RefreshLanguage();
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
        /// Handles the same codes as xMenu_AfterMenuClick except UserLogin, and adds Exit,
        /// HelixFillRun and SuctionSetting. MaterialAndBucket is accepted but does nothing.
        /// </summary>
        protected override void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "Exit"://退出
                    // The argument is ignored by xMenu_MenuExit, so null is enough.
                    xMenu_MenuExit(null);
                    break;
                case "MaterialAndBucket":
                    break;
                case "WoBatchChanged":
                    var WoInfo = ((AutoScale.Model.WorkOrderModel)obj);
                    {
                        int Result;
                        if (ct.UpdateWorkOrderBatch(WoInfo.WorkOrderNo, WoInfo.TargetBatchNum.Value, out Result,true))
                        {

                        }
                    }
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    string workOrderNo=string.Empty;
                    if (ct != null)
                        workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(workOrderNo))
                    {
                        if (ct != null)
                        {
                            ct.OnUpdateFormulaDetail(workOrderNo);
                        }
                    }
                    break;
                case "WorkingParameterChanged":
                    if (ct != null)
                    {
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig);
                    }
                    break;
                case "SystemConfig2":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.SystemConfig2);
                    }
                    break;
                case "ScaleCalibration":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.ScaleCalibration);
                    }
                    break;
                case "FactoryConfig":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.FacConfig);
                    }
                    break;
                case "HelixFillRun":
                    // Both dialogs get the same subSystemSetting instance the controller uses, and
                    // each call blocks until its dialog closes.
                    var winHelixFill = new WindowR(subSystemSetting);
                    winHelixFill.ShowDialog();
                    break;
                case "SuctionSetting":
                    var winSuction = new WindowS(subSystemSetting);
                    winSuction.ShowDialog();
                    break;
            }
        }
        #endregion

        private void Menu1_AfterMenuClick(string MenuCode)
        {
        }

        private void Menu1_ChangeLang(string MenuCode)
        {
        }

    }
}
