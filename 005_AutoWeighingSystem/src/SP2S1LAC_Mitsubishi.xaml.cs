/*
 * Main operator window for a weighing and mixing line. On load it adapts the layout, starts
 * background loops for the clock, the database check and optional periodic refreshes, and builds a
 * settings object from the static system settings. That settings object is passed to a
 * process-control object, ct, whose exposed notify objects become the DataContexts of the scale,
 * mixer and work-order panels. Menu and button handlers forward resets, mode changes and
 * work-order edits to ct, and open dialogs only when its running state allows. After most changes
 * they repaint the schedule panel through WorkOrderSechdule_Refresh, which is also triggered by
 * events, timers and worker tasks.
 */
using Mitsubishi.AutoWeighingSystem;
using Mitsubishi.AutoWeighingSystem.Business.Common;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using ManualWindowEx = OPC.AutoWeighingSystem.ManualWindowEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S1LAC_Mitsubishi.xaml 的交互逻辑
    /// </summary>
    public partial class SP2S1LAC_Mitsubishi : Window
    {
        /// <summary>
        /// Assigned once in InitLoadOPC during Window_Loaded; most handlers test it for null before
        /// use because a failed load leaves it unset.
        /// </summary>
        private CustomTemplateEx ct;
        /// <summary>
        /// Built in InitLoadOPC; handed to ct's constructor and to the configuration, calibration
        /// and manual-weighing dialogs.
        /// </summary>
        private SystemSetting subSystemSetting;
        /// <summary>
        /// These dialog fields are replaced each time the matching menu item is clicked and keep
        /// only the last instance opened.
        /// </summary>
        private frm_SystemConfig frm_SystemConfig;
        private frm_SystemConfig2 frm_SystemConfig2;
        private frm_FactoryConfig frm_FactoryConfig;
        private frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        private ManualWindowEx manualWindow;
        private Business.StationUI.StationState ss;
        private UserControls.ucPackingScale ps;
        

        /// <summary>
        /// Only builds the XAML tree; all runtime setup waits for Window_Loaded, when the named
        /// elements and the application resources can be used.
        /// </summary>
        public SP2S1LAC_Mitsubishi()
        {
            InitializeComponent();
        }
        #region ==============   基础事件   ==============

        /// <summary>
        /// Any exception in the outer block is shown in a message box and ends the rest of the
        /// setup. Steps after the failing one never run, so a failure inside InitLoadOPC leaves ct
        /// null.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = UserControls.uc.WoScheduleColor.Running;

                LineNo.Text = "#" + Common.Mtd.MachineID;

                RefreshLanguage();
                // Without a rubber scale its column is given zero star width, and columns 1, 3 and
                // 5 get one star each, so the remaining scale panels share the freed width
                // equally.
                if (!Common.Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Hidden;
                    RubberScale.Visibility = Visibility.Hidden;
                }

                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();

                // Background clock loop: once per second it writes the date as yyyy/MM/dd and the
                // 24-hour time. Dispatcher.Invoke is required because the TextBlocks belong to the
                // UI thread; it blocks the task until the UI thread has run the update.
                Task t = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dt = DateTime.Now;
                            EquipDate.Text = dt.ToString("yyyy/MM/dd");
                            EquipTime.Text = dt.ToString("HH:mm:ss");
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                t.Start();
                // Lets other code that raises B_MainForm.RefreshWorkOrder repaint this schedule.
                // The handler runs on the raising thread, which is acceptable because the refresh
                // marshals its UI work itself.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += () =>
                {
                    WorkOrderSechdule_Refresh();
                };

                // The first schedule load runs on a worker task, so the database query does not
                // hold up the window's first render.
                Task th1 = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                th1.Start();

                // Every 10 seconds the connection is tested and the DataBaseError alarm flag is
                // set to the opposite of DatabaseConnectionOK.
                Task th = new Task(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);
                    }
                });
                th.Start();

                InitLoadOPC();

                // With MES present, the schedule is re-read every 15 seconds. The sleep comes
                // first, so the first MES-driven refresh happens 15 seconds after load.
                if (Common.Mtd.MESExist)
                {
                    ss = new Business.StationUI.StationState();
                    Forms.Classes.Class1 c1 = new Forms.Classes.Class1();
                    Task MESth = new Task(() =>
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(15000);   //15秒
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    MESth.Start();
                }
                //2020-09-23 自动执行销售订单打包功能
                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing control is added to MasterScaleGrid but collapsed, so it takes
                    // no layout space. Each schedule refresh still calls its
                    // UpdateMixerWorkOrderSchedule.
                    ps = new UserControls.ucPackingScale();
                    this.MasterScaleGrid.Children.Add(this.ps);
                    this.ps.Visibility = Visibility.Collapsed;
                }

                //Modbus接口
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // The refresh method's optional object parameter is what allows it to
                        // subscribe to this event, which supplies one argument. Other callers
                        // invoke the same method with no arguments.
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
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

        //初始化 加载
        private void InitLoadOPC()
        {
            Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> dictionary = new Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();

            if (Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string key in Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    var dd = Business.Common.SystemClass.SystemSetting.rubberCheckModel[key];
                    dictionary.Add(key, new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                    {
                        BuckleWeight = dd.BuckleWeight,
                        ExpirationDate = dd.ExpirationDate,
                        Rescan = dd.Rescan
                    });
                }
            }

            // Some values are fixed rather than read from settings: BU_Code and OperatorID are
            // empty, MESExist is false even when Common.Mtd.MESExist is true, ScaleType is P and
            // L, and automatic control is on. ScanRubberBarcode becomes true only for the exact
            // string "Y"; any other value, null included, gives false.
            subSystemSetting = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting
            {
                BU_Code = "",
                liquidMSection = Business.Common.SystemClass.SystemSetting.liquidSection,
                MachineID = Business.Common.SystemClass.SystemSetting.MachineID,
                MachineType = Business.Common.SystemClass.SystemSetting.MachineType,
                MESExist = false,
                OperatorID = "",
                RubberScaleExist = Business.Common.SystemClass.SystemSetting.RubberScaleExist,
                RubberSNum = Business.Common.SystemClass.SystemSetting.RubberSNum,
                ScaleType = new char[] { 'P', 'L' },
                ScanBarcodeCOM = Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = (Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false),
                rubberCheckModel = dictionary,
                UseAutomaticControl = true,
            };

            // The DataContexts are set only after ct exists and point at objects it exposes, so
            // several panels share one source. For example, MasterScale and WorkingMaterial1 both
            // show HostRealTimeValue, and three panels show RubberMachineParameterNotify.
            ct = new SP_ML_RMachineProcessControl(subSystemSetting);

            ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
            this.MasterScale.DataContext = ct.HostRealTimeValue;
            this.WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            this.AssistantScale.DataContext = ct.DeputyRealTimeValue;
            this.WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;
            this.ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            this.AlarmMsg.DataContext = ct.AlarmNotify;
            this.FunBtn.DataContext = ct.MachineParametersNotify;
            this.RubberScale.DataContext = ct.RubberMachineParameterNotify;
            this.GumToMixer.DataContext = ct.RubberMachineParameterNotify;
            this.MixerProcess1.DataContext = ct.TopProcessConfig;
            this.MixerProcess2.DataContext = ct.CenterProcessConfig;
            this.MixerProcess3.DataContext = ct.BottomProcessConfig;
            this.dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
            this.rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
            this.ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;
            this.SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
            this.BanburyState.DataContext = ct.MixerStateNotify;
            this.BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
            this.BanburyControlState.DataContext = ct.MixerStateNotify;
        }

        /// <summary>
        /// State 2 is the same code the schedule paints as Running. Only that state publishes the
        /// work-order number to currentProductionNotify; any other state clears it to an empty
        /// string. The schedule is repainted in both cases.
        /// </summary>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            if (OrderState == 2)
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
        /// Reads localized header texts from the application resources and rebinds the two material
        /// panels' titles. Runs at load and on each language change from the menu.
        /// </summary>
        private void RefreshLanguage()
        {
            //配料进度
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 生产指令进度刷新
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {

                AutoScale.BLL.AWS.B_MainForm bc = new AutoScale.BLL.AWS.B_MainForm();

                DataTable dt = bc.GetWorkOrderList();
                int rowcount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                this.WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row's text is blanked first so rows past the new count do not keep
                    // text from an earlier refresh. TbColor is not reset here.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        uc.C0Text = string.Empty;
                        uc.C1Text = string.Empty;
                        uc.C2Text = string.Empty;
                        uc.BindData();
                    }
                    for (int i = 0; i < rowcount; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        uc.C0Text = (i + 1).ToString();
                        uc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // States 3, 2 and 1 map to Finished, Running and Waiting. Any other value
                        // leaves the row with whatever colour it had before.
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

                //2020-09-23 自动执行销售订单打包功能
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DeviceError);
            }
        }


        /// <summary>
        /// Dispatches menu actions by code string; unrecognised codes do nothing.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":  //变更数量
                    AutoScale.Model.WorkOrderModel wom = (AutoScale.Model.WorkOrderModel)obj;
                    int bnum;
                    // The success result and the returned batch number are not used here. The last
                    // argument is true, as in FunBtn_ClickKanDan.
                    if (ct.UpdateWorkOrderBatch(wom.WorkOrderNo, wom.TargetBatchNum.Value, out bnum, true))
                    {
                    }
                    break;
                case "StartPacking"://手动下单   2020-09-24
                    // ps exists only when PackingScaleExist was set at load.
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                // Reloads formula detail only when a process work order is currently set.
                case "TankNoChanged":
                    string curWorkOrderNo = string.Empty;
                    if (ct != null)
                        curWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(curWorkOrderNo) && ct != null)
                    {
                        ct.OnUpdateFormulaDetail(curWorkOrderNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ct != null)
                    {
                        // For this code, the menu passes the work-order number as obj and it is
                        // used through ToString.
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    frm_SystemConfig = new frm_SystemConfig(subSystemSetting);
                    frm_SystemConfig.ShowDialog();
                    break;
                case "SystemConfig2":
                    frm_SystemConfig2 = new frm_SystemConfig2(subSystemSetting);
                    frm_SystemConfig2.ShowDialog();
                    break;
                case "ScaleCalibration":
                    // Calibration is opened writable only when the machine is stopped (IDLE); without
                    // ct no real-time values are passed.
                    frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(subSystemSetting, (ct == null ? false : ct.MState == Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.IDLE ? true : false), ct?.HostRealTimeValue, ct?.DeputyRealTimeValue, ct?.LiquidRealTimeValue);
                    frm_CalibrationForMitsubishi.ShowDialog();
                    break;
                case "FactoryConfig":
                    frm_FactoryConfig = new frm_FactoryConfig(subSystemSetting);
                    frm_FactoryConfig.ShowDialog();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Relabels this window first, then passes the menu code on to ct so it can switch its own
        /// texts.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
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
        }

        #endregion ==============   基础事件   ==============

        /// <summary>
        /// 复位
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("A600").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DispensingExecption);
            }
        }

        /// <summary>
        /// 设置自动模式、手动模式
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual(true);
            }
        }

        #region ==============   混炼任务   ==============

        /// <summary>
        /// 插单
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                AutoScale.BLL.AWS.B_MainForm df = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = df.GetNextWorkOrder();
                string nowWorkOrderNo = string.Empty;
                string nextWorkOrderNo = string.Empty;
                int nextSortID = 0;
                if (ct != null)
                    nowWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(nowWorkOrderNo))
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
                // int.Parse throws on an empty or non-numeric SortID; the catch below shows that
                // message.
                nextSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ct != null)
                {
                    int targetBatchNum;
                    if (ct.UpdateWorkOrderBatch(nowWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatchNum, false))
                    {
                        df.UpdateSortIDForChaDan(nowWorkOrderNo, nextWorkOrderNo, nextSortID);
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
        /// 砍单
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;

                string nowWorkOrderNo = string.Empty;
                if (ct != null)
                    nowWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(nowWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                AutoScale.BLL.AWS.B_MainForm df = new AutoScale.BLL.AWS.B_MainForm();

                if (ct != null)
                {
                    int targetBatchNum;
                    if (ct.UpdateWorkOrderBatch(nowWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatchNum, true))
                    {
                        df.UpdateTargetBatchNum(nowWorkOrderNo, targetBatchNum.ToString());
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

        #endregion ==============   混炼任务   ==============

        #region ==============   混炼机   ==============

        /// <summary>
        /// 复位
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("A600").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DispensingExecption);
            }
        }

        #endregion ==============   混炼机   ==============

        /// <summary>
        /// The clicked scale number is passed unchanged to the manual window together with the
        /// host, deputy and liquid real-time values. A click while not IDLE, or with ct null, is
        /// ignored without a message.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    // Manual weighing opens only when the machine is stopped (IDLE).
                    if (ct.MState == Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.IDLE)
                    {
                        manualWindow = new ManualWindowEx(strScaleNo, subSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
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
        /// 退出系统
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {

                if (ct != null)
                {
                    // Exit is refused while the machine is in any state other than uninitialised
                    // or stopped (both IDLE in the engine).
                    if (ct.MState != Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.IDLE)
                    {
                        MessageBox.Show(System.Windows.Application.Current.FindResource("A602").ToString());
                        return;
                    }
                    MessageBoxResult rs = MessageBox.Show(System.Windows.Application.Current.FindResource("A603").ToString() + "?", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (rs == MessageBoxResult.Yes)
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Gives windows opened from the menu the current process work-order number. With ct null,
        /// WorkOrderNo stays at its default. On an exception the message is shown and null is
        /// returned, so callers must handle a null result.
        /// </summary>
        private AutoWeighingSystem.Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                AutoWeighingSystem.Model.WinLoadParamter wlp = new Model.WinLoadParamter();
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
    }
}
