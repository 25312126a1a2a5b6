/*
 * Drives the main window of a weighing and mixing station: it fills the screen, starts background
 * loops and hands operator commands to the process controller `ct`. Window_Loaded starts three
 * loops: a clock every second, a database check every 10 seconds and, with MES, a work-order
 * refresh every 15 seconds. It then calls InitLoadOPC, which copies the global settings into
 * `subSystemSetting`, creates `ct` and binds most panels to `ct`'s notifying objects. After the
 * first render, WindowRendered registers deleg1 for authority callbacks, loads the menu, logs in
 * and may open the rubber scale window. WorkOrderSechdule_Refresh is called from background tasks,
 * events and buttons; it reads the database on the calling thread and updates the schedule rows
 * through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;
using AutoScale.BLL.AWS;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.StationUI;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage;
using Ins = AutoWeighingSystem.Business.Common.SystemClass;
using SysEnum = Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using static AutoWeighingSystem.UserControls.uc;
using AutoWeighingSystem.Forms.Classes;
using Common;
using UserAuthority;
using UserAuthority.Model;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using UserAuthority.BLL;
using UserAuthority.DAL;
using AutoWeighingSystem.UserControls;
using AutoScale.Model;

namespace AutoWeighingSystem
{
    /// <summary>
    /// Interaction logic for MP1S1LAC_Mitsubishi.xaml
    /// </summary>
    public partial class MP1S1LAC_Mitsubishi : BaseWindow
    {

        /// <summary>
        /// 称量控制器
        /// </summary>
        private Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;

        /// <summary>
        /// Settings object built in InitLoadOPC and passed to the controller's constructor; deleg1
        /// later overwrites its OperatorID with the logged-in user name.
        /// </summary>
        private Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting subSystemSetting;

        private StationState ss;

        /// <summary>
        /// Created in Window_Loaded only when Mtd.PackingScaleExist is true, so it stays null
        /// otherwise; the packing refresh and the StartPacking menu case both call into it.
        /// </summary>
        private AutoWeighingSystem.UserControls.ucPackingScale ps;
        public MP1S1LAC_Mitsubishi()
        {
            InitializeComponent();
        }

        //初始化
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception here shows a message and skips every later step of this method, so the
            // controller, MES loop or packing control may never be set up.
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;

                #region Show Basic Data

                // Prefixes the machine ID with a hash sign, so machine ID 3 is shown as "#3".
                this.LineNo.Text = "#" + Common.Mtd.MachineID;

                this.RefreshLanguage();

                // Called with no argument here; deleg1 calls it again after login with a flag
                // taken from the user's authority.
                this.MasterScale.ShowRelayTankValue();
                this.AssistantScale.ShowRelayTankValue();
                // Without a rubber scale, column 0 shrinks to zero star width and columns 1, 3 and
                // 5 each get one star, so they share the freed width equally.
                if (!Mtd.RubberScaleExist)
                {

                    this.ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    this.ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);

                    // Hidden rather than Collapsed, but the column holding these controls already
                    // has zero width.
                    this.RubberScaleGrid.Visibility = Visibility.Hidden;
                    this.RubberScale.Visibility = Visibility.Hidden;
                }


                // Endless clock loop on a pool task; each second it pushes the current date and
                // 24-hour time to the UI through the dispatcher, because the task thread cannot
                // touch the controls directly.
                Task tk = new Task(() =>
                {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            this.EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            this.EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                tk.Start();

                #endregion

                #region 工单显示

                //左边 工单排序刷新 不会消失显示
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                  {
                      // Runs on whichever thread raises the static event;
                      // WorkOrderSechdule_Refresh does its own dispatching, so no marshalling is
                      // needed here.
                      WorkOrderSechdule_Refresh();
                  });

                // One-off first fill of the schedule, run off the UI thread so the database query
                // does not hold up loading.
                Task tkWo = new Task(() =>
                  {
                      //后台工单排序 会消失再显示
                      WorkOrderSechdule_Refresh();
                  });

                tkWo.Start();

                #endregion

                #region 刷新数据库连接状态

                // Endless database watchdog: every 10 seconds it tests the connection and reports
                // the result through the shared alarm flag.
                Task tkMonitorDB = new Task(() =>
                  {
                      while (true)
                      {
                          Mtd.TestDBConn();

                          // The alarm flag is the inverse of the connection state: true when the
                          // connection test failed.
                          Ins.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;

                          System.Threading.Thread.Sleep(10000);
                      }
                  });

                tkMonitorDB.Start();

                #endregion


                #region Mitsubishi System Control

                // Creates `ct`; the bindings, menu handlers and buttons below all read from it,
                // and most of them check it for null in case this setup failed.
                InitLoadOPC();

                #endregion

                #region 加载接站界面通讯

                // The station state object and the background work-order loop exist only when MES
                // is configured.
                if (Mtd.MESExist)
                {
                    this.ss = new StationState();

                    new Class1();

                    //后台间歇性刷新工单信息
                    Task tkRefreshWo = new Task(() =>
                    {
                        // Sleeps before refreshing, so the first periodic refresh comes 15 seconds
                        // after load; the one-off task above covers the start.
                        while (true)
                        {
                            System.Threading.Thread.Sleep(15000);

                            WorkOrderSechdule_Refresh();
                        }
                    });

                    tkRefreshWo.Start();
                }

                #endregion

                #region Packing

                // The packing control is added to the master scale grid but starts Collapsed, so
                // it takes no layout space until its visibility is changed.
                if (Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();

                    this.MasterScaleGrid.Children.Add(ps);

                    ps.Visibility = Visibility.Collapsed;


                }

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the controller settings from the global SystemSetting, creates the controller,
        /// subscribes to its two events and binds each screen panel to the matching controller
        /// object.
        /// </summary>
        private void InitLoadOPC()
        {
            try
            {

                Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel rubberChkModel = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
                // Copies each global rubber check entry, under the same key, into the controller's
                // own model type, copying only BuckleWeight, ExpirationDate and Rescan; a null
                // source leaves the dictionary empty.
                Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> rubberChkModels = new Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
                if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RubberCheckModel TempModel;
                    foreach (string strKey in AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                    {
                        TempModel = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel[strKey];

                        rubberChkModels.Add(strKey, new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                        {
                            BuckleWeight = TempModel.BuckleWeight,
                            ExpirationDate = TempModel.ExpirationDate,
                            Rescan = TempModel.Rescan
                        });
                    }
                }

                // MESExist is always false and BU_Code always empty here, whatever the global
                // settings hold. ScanRubberBarcode is true only for the exact string "Y", so "y"
                // or "N" both give false.
                subSystemSetting = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting()
                {
                    BU_Code = "",
                    liquidMSection = Ins.SystemSetting.liquidSection,
                    MachineID = Ins.SystemSetting.MachineID,
                    MachineType = Ins.SystemSetting.MachineType,
                    MESExist = false,
                    OperatorID = UserAuthority.Common.Mtd.UserName,
                    RubberScaleExist = Ins.SystemSetting.RubberScaleExist,
                    RubberSNum = Ins.SystemSetting.RubberSNum,
                    ScaleType = new char[] { 'P', 'L' },
                    ScanBarcodeCOM = Ins.SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = Ins.SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = (Ins.SystemSetting.ScanRubberBarcode == "Y" ? true : false),
                    ChartXYMaximum = Ins.SystemSetting.ChartXYMaximum,
                    rubberCheckModel = rubberChkModels,
                    UseAutomaticControl = Ins.SystemSetting.UseAutomaticControl

                };

                // The concrete controller is an MSRMachineProcessControl held through its
                // CustomTemplateEx type, which is the type whose events are subscribed next.
                ct = new MSRMachineProcessControl(subSystemSetting);

                // Work-order changes reported by the controller update the current production
                // number and redraw the schedule.
                ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);

                // The controller asks for a license check through this event and gets a bool back
                // from ct_LicenseEvent.
                ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);

                // Host values drive the master scale and first material panel; the deputy values
                // below drive the assistant scale and second material panel.
                this.MasterScale.DataContext = ct.HostRealTimeValue;
                this.WorkingMaterial1.DataContext = ct.HostRealTimeValue;

                this.AssistantScale.DataContext = ct.DeputyRealTimeValue;
                this.WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;

                this.ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;

                this.AlarmMsg.DataContext = ct.AlarmNotify;
                //前端控制按钮
                FunBtn.DataContext = ct.MachineParametersNotify;

                // RubberMachineParameterNotify is shared by RubberScale, GumToMixer and
                // rubberGridCurrent, so all three show the same rubber bin state.
                this.RubberScale.DataContext = ct.RubberMachineParameterNotify;

                //橡胶料仓进胶状态
                this.GumToMixer.DataContext = ct.RubberMachineParameterNotify;

                //进胶工艺显示
                MixerProcess1.DataContext = ct.TopProcessConfig;
                // Each of the three process displays binds to its own process configuration: top,
                // center or bottom.
                MixerProcess2.DataContext = ct.CenterProcessConfig;
                MixerProcess3.DataContext = ct.BottomProcessConfig;

                //橡胶料仓料型
                this.dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                this.rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;

                //密炼机批次显示
                this.ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;

                // MachineParametersNotify also backs FunBtn, so the buttons and the feed-state
                // panel read the same object.
                this.SystemScaleFeedState.DataContext = ct.MachineParametersNotify;

                // MixerStateNotify is shared with BanburyControlState; the mixer's live values go
                // to BanburyMonitor.
                this.BanburyState.DataContext = ct.MixerStateNotify;

                this.BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;

                //密炼机控制状态
                this.BanburyControlState.DataContext = ct.MixerStateNotify;
            }
            catch (Exception ex)
            {
                // If this throws before the controller is assigned, `ct` stays null and the null
                // checks in the handlers turn those commands into no-ops.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens a full-size rubber scale window on a secondary monitor, only when a rubber scale
        /// exists and more than one screen is attached.
        /// </summary>
        private void ShowRubberScaleWindow()
        {
            try
            {
                if (Mtd.RubberScaleExist)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        // The window is built from the controller's objects before a screen is
                        // chosen; if `ct` is null these reads throw and the catch shows the
                        // message.
                        WinRubberScale winMixer = new WinRubberScale(2, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder, ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig);
                        // Takes the first non-primary screen; with none found the window is never
                        // shown.
                        System.Windows.Forms.Screen MoniScreen = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (MoniScreen != null)
                        {
                            // Sizes the window to the screen's working area, which leaves out the
                            // taskbar, so it fills the usable part of that monitor.
                            System.Drawing.Rectangle tempAreaRectangle = MoniScreen.WorkingArea;
                            winMixer.Top = tempAreaRectangle.Top;
                            winMixer.Left = tempAreaRectangle.Left;
                            winMixer.Width = MoniScreen.WorkingArea.Width;
                            winMixer.Height = MoniScreen.WorkingArea.Height;
                            winMixer.Show();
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
        /// Runs the dongle check and returns its state to the controller; any exception becomes
        /// false, so the controller sees a failed license instead of an exception.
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

        void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {

            // State 2 is the same code the schedule colors as Running; only then does the number
            // become the current production order, and any other state clears it to an empty
            // string. For example, ("W1", 2) sets "W1" and ("W1", 3) clears it.
            if (OrderState == 2)
            {
                Ins.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                Ins.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }

            //刷新工单数据
            this.WorkOrderSechdule_Refresh();
        }


        /// <summary>
        /// Sets the table header texts from application resources; FindResource throws if a key is
        /// missing. Called at load, on menu language change and from OnChangeLanguage.
        /// </summary>
        private void RefreshLanguage()
        {
            this.MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            this.MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            this.WorkingMaterial1.BindTitle();
            this.WorkingMaterial2.BindTitle();

        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Rebuilds the six-row work-order schedule. It is safe to call from any thread because
        /// only the control updates go through the dispatcher.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm bMF = new B_MainForm();

                // The query runs on the calling thread, which is often a background task, so the
                // UI is not blocked during the database call.
                DataTable dt = bMF.GetWorkOrderList();

                // Caps the rows shown at six: 9 returned orders show 6, and 4 orders show 4.
                // WoSchedule must hold at least k children.
                int k = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                // Invoke blocks the calling thread until the UI thread has applied the update.
                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                  {
                      // First blanks every row, so rows beyond k stay empty; with 4 orders, rows 5
                      // and 6 show nothing.
                      for (int i = 0; i < this.WoSchedule.Children.Count; i++)
                      {
                          // Each child is cast to ucWoSchedule; any other child type throws, and
                          // the catch only logs it.
                          ucWoSchedule ucObj = (ucWoSchedule)this.WoSchedule.Children[i];

                          ucObj.C0Text = string.Empty;
                          ucObj.C1Text = string.Empty;
                          ucObj.C2Text = string.Empty;
                          ucObj.BindData();
                      }

                      for (int i = 0; i < k; i++)
                      {
                          ucWoSchedule ucObj = (ucWoSchedule)this.WoSchedule.Children[i];

                          // Rows are numbered from 1 in table order.
                          ucObj.C0Text = (i + 1).ToString();
                          ucObj.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                          ucObj.C2Text = dt.Rows[i]["BatchNum"].ToString();

                          // State 3 is Finished, 2 is Running and 1 is Waiting. Any other value
                          // keeps whatever color the row had before, because the clearing loop
                          // does not reset TbColor.
                          switch (dt.Rows[i]["OrderState"].ToString())
                          {
                              case "3":
                                  ucObj.TbColor = WoScheduleColor.Finished;
                                  break;
                              case "2":
                                  ucObj.TbColor = WoScheduleColor.Running;
                                  break;
                              case "1":
                                  ucObj.TbColor = WoScheduleColor.Waiting;
                                  break;
                              default:
                                  break;
                          }



                          ucObj.BindData();
                      }
                  }));

                //Packing refresh
                if (Mtd.PackingScaleExist) ps.UpdateMixerWorkOrderSchedule();

            }
            catch (Exception ex)
            {
                // Errors are logged rather than shown, so repeated background refreshes produce
                // log entries instead of message boxes.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Init);
            }
        }

        /// <summary>
        /// Routes menu commands by code to the controller or to the packing control; "UserLogin" is
        /// handled only here, and "Exit" only in OnMenuAfterMenuClick.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":

                    // `obj` must be a WorkOrderModel; another type throws InvalidCastException,
                    // and a null TargetBatchNum throws when .Value is read.
                    AutoScale.Model.WorkOrderModel wo = (AutoScale.Model.WorkOrderModel)obj;

                    int _curBatch;

                    // Sends the work order's target batch count to the controller with the final
                    // flag true; the batch it reports back through the out parameter is not used
                    // here.
                    bool brs = ct.UpdateWorkOrderBatch((obj as WorkOrderModel).WorkOrderNo, (obj as WorkOrderModel).TargetBatchNum.Value, out _curBatch, true);

                    break;
                case "StartPacking":

                    // Depends on `ps`, which exists only when a packing scale is configured.
                    ps.UpdatePackingWorkOrder((obj as WorkOrderModel).WorkOrderNo, false);

                    break;
                case "TankNoChanged":

                    // Reloads formula detail for the work order currently in process, and only
                    // when the controller exists and that number is non-empty.
                    string WorkOrderNo = string.Empty;

                    if (ct != null)
                        WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                    if (!string.IsNullOrEmpty(WorkOrderNo) && this.ct != null)
                    {
                        ct.OnUpdateFormulaDetail(WorkOrderNo);
                    }
                    break;
                // After login, the function buttons refresh their state and both scales redraw
                // their relay tank values with the default argument.
                case "UserLogin":
                    //刷新按钮状态
                    this.FunBtn.SetButtonStatus();

                    this.MasterScale.ShowRelayTankValue();

                    this.AssistantScale.ShowRelayTankValue();

                    break;
                case "WorkingParameterChanged":

                    if (this.ct != null)
                    {
                        // The menu payload's string form is used as the work-order number for the
                        // formula reload.
                        this.ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                // The configuration codes each map to one controller dialog; "FactoryConfig" opens
                // the FacConfig dialog.
                case "SystemConfig":

                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.SystemConfig);
                    }

                    break;

                case "SystemConfig2":

                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.SystemConfig2);
                    }

                    break;
                case "ScaleCalibration":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.ScaleCalibration);
                    }

                    break;
                case "FactoryConfig":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.FacConfig);
                    }

                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// 菜单事件投管
        /// </summary>
        /// <param name="MenuCode">菜单码</param>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // Labels are refreshed first; MenuCode is then passed to the controller as the new
            // language code.
            this.RefreshLanguage();

            string strCurLang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;

            if (this.ct != null)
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


        /// <summary>
        /// Asks for confirmation using resource texts W005 and W006; only Yes sends
        /// PCControlReset(true) to the controller. Errors are logged, not shown.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("W005").ToString() + "?",
                    Application.Current.FindResource("W006").ToString(),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ct != null)
                    {
                        this.ct.PCControlReset(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ModbusMaster);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (this.ct != null)
            {
               // Does nothing when the controller was never created.
               ct.AutoManual();
            }
        }

        /// <summary>
        /// Moves the next queued work order ahead of the one in process after the operator
        /// confirms, but only when the controller accepts a batch update first.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // Returns silently when the MachineType app setting is "1"; a missing setting
                // makes ToString throw, and the catch shows the message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                B_MainForm bMF = new B_MainForm();
                DataTable dt = bMF.GetNextWorkOrder();
                string workOrderNo = string.Empty;
                string nextWorkOrderNo = string.Empty;
                int sortID = 0;
                // A current process work order is required; otherwise W002 is shown and nothing
                // changes.
                if (ct != null) workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("W002").ToString());
                    return;
                }
                // With no next work order, W001 is shown.
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("W001").ToString());
                    return;
                }

                // Only the first returned row is used; a non-numeric SortID makes int.Parse throw,
                // and the catch shows the message.
                nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                sortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("W003").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (this.ct != null)
                {
                    int _curBatch = 0;
                    // Sets the target to the batch currently reached, with the final flag false.
                    // The sort order is changed in the database only if this returns true, so a
                    // refused update leaves the queue as it was.
                    bool brs = ct.UpdateWorkOrderBatch(workOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out _curBatch, false);

                    if (brs)
                    {
                        bMF.UpdateSortIDForChaDan(workOrderNo, nextWorkOrderNo, sortID);

                        this.WorkOrderSechdule_Refresh();

                        MessageBox.Show(Application.Current.FindResource("W004").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ends the work order in process at its current batch after the controller accepts the
        /// update, then stores the new target in the database.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                // Same MachineType guard as FunBtn_ClickChaDan: setting "1" returns silently.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                string workOrderNo = string.Empty;

                if (ct != null) workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("W002").ToString());
                    return;
                }

                B_MainForm bmf = new B_MainForm();




                if (this.ct != null)
                {
                    int curBatch = 0;
                    // Same batch update as FunBtn_ClickChaDan but with the final flag true;
                    // curBatch is the batch number the controller reports back.
                    bool brs = ct.UpdateWorkOrderBatch(workOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out curBatch, true);

                    if (brs)
                    {
                        // Stores the reported batch as the new target, so a reported batch of 5
                        // writes "5". The success message appears before the schedule refresh
                        // here.
                        bmf.UpdateTargetBatchNum(workOrderNo, curBatch.ToString());
                        MessageBox.Show(Application.Current.FindResource("W004").ToString());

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
        /// Same confirmation texts as the PC reset button; Yes sends the reset to the mixer
        /// instead.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("W005").ToString() + "?",
                    Application.Current.FindResource("W006").ToString(),
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (this.ct != null)
                    {
                        this.ct.OnMixerReset();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ModbusMaster);
            }
        }


        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (this.ct != null)
                {
                    // The scale number text becomes an enum value by a plain cast, so "1" selects
                    // ScaleType value 1. Any integer casts even without a matching member, and
                    // non-numeric text throws FormatException, which the catch shows.
                    int scaleNo = int.Parse(strScaleNo);

                    ct.ShowDialogManualWin((Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ScaleType)scaleNo); 
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        private void xMenu_MenuExit(object obj)
        {
            try
            {

                // With no controller, exit does nothing at all: no message and no shutdown.
                if (this.ct != null)
                {
                    // Exit is refused while the machine state is anything other than 0 or stopped (both IDLE).
                    if (ct.MState != SysEnum.RunningState.IDLE)
                    {
                        // W007 is shown and the exit is refused unless the controller reports
                        // IDLE.
                        MessageBox.Show(Application.Current.FindResource("W007").ToString());
                        return;
                    }

                    MessageBoxResult msgResult = MessageBox.Show(Application.Current.FindResource("W008").ToString() + "?",
                        Application.Current.FindResource("W006").ToString(),
                        MessageBoxButton.YesNo, MessageBoxImage.Question);

                    // Only an explicit Yes shuts down the whole application.
                    if (msgResult != MessageBoxResult.Yes) return;

                    //退出程序
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Gives menu windows the number of the work order in process; it stays unset without a
        /// controller, and the method returns null after an exception, which callers must handle.
        /// </summary>
        private AutoWeighingSystem.Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                AutoWeighingSystem.Model.WinLoadParamter wlm = new AutoWeighingSystem.Model.WinLoadParamter();

                if (this.ct != null)
                {
                    wlm.WorkOrderNo = this.ct.CurrentProcessWorkOrder.WorkOrderNo;
                }

                return wlm;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                return null;
            }


        }

        private void WindowRendered(object sender, EventArgs e)
        {
            try
            {
                // Skipped in the designer so no login or database access runs there.
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    B_Api BApi = new B_Api();
                    // deleg1 is registered as both the authority-check and the authority-init
                    // callback before the menu loads and Login is called.
                    BApi.SetFormAuthCheckDelegentEvent(deleg1);
                    BApi.SetFormAuthInitDelegentEvent(deleg1);
                    xMenu.MenuLoad();
                    BApi.Login();
                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, stack trace included, unlike the other handlers.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Applies the logged-in user's authority to the screen; the argument is not read.
        /// </summary>
        private void deleg1(string[] p)
        {
            try
            {
                B_Api BApi = new B_Api();
                if (subSystemSetting != null)
                {
                    // Keeps the controller settings' operator in step with the user who just
                    // logged in.
                    subSystemSetting.OperatorID = UserAuthority.Common.Mtd.UserName;
                }
                List<UserAuthority.Model.AuthModel> lstAuthModel = BApi.GetAuthByMenuNo("MI1001");
                List<UserAuthority.Model.AuthModel> lstAuthModelMaster = BApi.GetAuthByMenuNo("MI1002");
                UserAuthority.Model.AuthModel tmpAuthModel;
                bool exists = false;
                #region 设置功用按钮权限
                // Each scan enables one button when the first list has a matching AuthNo after
                // trimming: Reset for imgReset, Switch for imgChaDan and Finish for imgKanDan. The
                // match is case-sensitive, so " Reset " matches but "reset" does not.
                foreach (UserAuthority.Model.AuthModel itemAuthModel in lstAuthModel)
                {
                    tmpAuthModel = itemAuthModel;
                    if (tmpAuthModel.AuthNo.Trim() == "Reset")
                    {
                        exists = true;
                        break;
                    }
                }
                this.FunBtn.imgReset.IsEnabled = exists;
                // `exists` is reset between scans so that one permission cannot carry over to the
                // next button.
                exists = false;
                foreach (UserAuthority.Model.AuthModel itemAuthModel in lstAuthModel)
                {
                    tmpAuthModel = itemAuthModel;
                    if (tmpAuthModel.AuthNo.Trim() == "Switch")
                    {
                        exists = true;
                        break;
                    }
                }
                this.FunBtn.imgChaDan.IsEnabled = exists;
                exists = false;
                foreach (UserAuthority.Model.AuthModel itemAuthModel in lstAuthModel)
                {
                    tmpAuthModel = itemAuthModel;
                    if (tmpAuthModel.AuthNo.Trim() == "Finish")
                    {
                        exists = true;
                        break;
                    }
                }
                this.FunBtn.imgKanDan.IsEnabled = exists;
                #endregion
                #region 设置标料下料权限
                // A "Middle" entry in the second list makes both scales show the middle tank
                // value.
                bool needShowMiddleTank = false;
                foreach (UserAuthority.Model.AuthModel itemAuthModel in lstAuthModelMaster)
                {
                    tmpAuthModel = itemAuthModel;
                    if (tmpAuthModel.AuthNo.Trim() == "Middle")
                    {
                        needShowMiddleTank = true;
                        break;
                    }
                }
                this.MasterScale.ShowRelayTankValue(needShowMiddleTank);
                this.AssistantScale.ShowRelayTankValue(needShowMiddleTank);
                #endregion
            }
            catch
            {
                // Rethrows with the original stack, so exceptions reach whatever invoked the
                // delegate.
                throw;
            }
        }

        protected override void OnMenuClickEvent(string pMenuNo, List<AuthModel> pListAuth)
        {
            try
            {
                // Only wraps the base handling so that an exception becomes a message box.
                base.OnMenuClickEvent(pMenuNo, pListAuth);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                // The menu changes language first, then the labels here, then the controller gets
                // the same language code.
                xMenu._changeLanguage(LanguageCode);
                this.RefreshLanguage();
                string strCurLang = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
                if (this.ct != null)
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
        /// Handles the same codes as xMenu_AfterMenuClick, plus "Exit", and accepts
        /// "MaterialAndBucket" with no action; "UserLogin" falls to default here.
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
                    // Unlike the other cases, this one does not check `ct` for null; a wrong
                    // payload type or a null TargetBatchNum throws as in xMenu_AfterMenuClick.
                    AutoScale.Model.WorkOrderModel wo = (AutoScale.Model.WorkOrderModel)obj;
                    int _curBatch;
                    bool brs = ct.UpdateWorkOrderBatch((obj as WorkOrderModel).WorkOrderNo, (obj as WorkOrderModel).TargetBatchNum.Value, out _curBatch, true);
                    break;
                case "StartPacking":
                    ps.UpdatePackingWorkOrder((obj as WorkOrderModel).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    string WorkOrderNo = string.Empty;
                    if (ct != null)
                        WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(WorkOrderNo) && this.ct != null)
                    {
                        ct.OnUpdateFormulaDetail(WorkOrderNo);
                    }
                    break;
                case "WorkingParameterChanged":
                    if (this.ct != null)
                    {
                        this.ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":

                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.SystemConfig);
                    }

                    break;

                case "SystemConfig2":

                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.SystemConfig2);
                    }

                    break;
                case "ScaleCalibration":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.ScaleCalibration);
                    }

                    break;
                case "FactoryConfig":
                    if (this.ct != null)
                    {
                        this.ct.ShowDialogForm(SysEnum.ShowDialogEnum.FacConfig);
                    }

                    break;
                default:

                    break;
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
