/*
 * Runs the main window of a weighing-machine station. Window_Loaded lays out the screen, starts
 * endless background loops (a clock every second, a database check every 10 seconds, and a
 * schedule refresh every 15 seconds when MES is enabled), and calls InitLoadOPC. InitLoadOPC
 * copies the global settings into a Mitsubishi settings object, picks a machine class, and binds
 * the screen controls to that machine's notify objects. Menu, button and scale handlers then pass
 * user actions to the machine object ct, and most of them do nothing while ct is still null.
 * WorkOrderSechdule_Refresh is shared by load, events, timers and handlers, and redraws at most
 * six schedule rows on the UI thread.
 */
using Mitsubishi.AutoWeighingSystem;
using Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using ManualWindowEx = OPC.AutoWeighingSystem.ManualWindowEx;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;

using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Forms.Classes;

using AutoScale.BLL.AWS;
using AutoScale.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UserAuthority;
using SystemSetting = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP2S1L_Mitsubishi.xaml 的交互逻辑
    /// </summary>
    public partial class SP2S1L_Mitsubishi : Window
    {
        #region 变量
        /// <summary>
        /// Machine control object, assigned once in InitLoadOPC. It stays null if Window_Loaded
        /// throws before reaching that call, which is why most handlers test it before use.
        /// </summary>
        CustomTemplateEx ct;
        /// <summary>
        /// Settings snapshot built in InitLoadOPC. It is passed to the machine constructor and
        /// later to every manual weighing window.
        /// </summary>
        Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting subSystemSetting;
        frm_SystemConfig frm_SystemConfig;
        frm_SystemConfig2 frm_SystemConfig2;
        frm_FactoryConfig frm_FactoryConfig;
        frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        ManualWindowEx manualWindow;
        /// <summary>
        /// Assigned only when Common.Mtd.MESExist is set.
        /// </summary>
        StationState ss;
        /// <summary>
        /// Packing scale control. It stays null unless Common.Mtd.PackingScaleExist is set.
        /// </summary>
        ucPackingScale ps;
        #endregion

        #region 1.功能
        public SP2S1L_Mitsubishi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All steps share one try block, so an exception in any step shows its message and skips
        /// every later step. For example, if InitLoadOPC throws, ct stays null and the MES and
        /// packing scale set-up never run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                MixerProcess1.TbColor = WoScheduleColor.Running;
                // Prefixes the machine number with a hash; a MachineID of 3 shows as "#3".
                LineNo.Text = "#" + Common.Mtd.MachineID;

                // Sets the schedule header and material titles from the current language resources
                // before the rest of the layout is built.
                RefreshLanguage();

                AssistantScale.ShowRelayTankValue();
                if(!Common.Mtd.RubberScaleExist)
                {
                    // Without a rubber scale, column 0 shrinks to zero width and columns 1, 3 and
                    // 5 get one star each, so the remaining scales share the freed width equally.
                    // Columns 2 and 4 keep their widths.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    RubberScaleGrid.Visibility = System.Windows.Visibility.Hidden;
                    RubberScale.Visibility = System.Windows.Visibility.Hidden;
                }
                xMenu.MenuLoad();

                // Also called after a user login, so the button states can follow the logged-in
                // user.
                FunBtn.SetButtonStatus();

                //时间
                Task t = new Task(() =>
                {
                    // The clock loop has no exit and runs until the process ends.
                    while (true)
                    {
                        // Dispatcher.Invoke runs the update on the UI thread and blocks this
                        // worker until it finishes, so updates cannot pile up faster than one per
                        // second.
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime nowDateTime = DateTime.Now;
                            EquipDate.Text = nowDateTime.ToString("yyyy/MM/dd");
                            EquipTime.Text = nowDateTime.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                t.Start();

                //工单排程刷新
                B_MainForm.RefreshWorkOrder += () =>
                {
                    // A handler for a static event, added each time the window loads. It may run
                    // on any thread, because the refresh marshals its own UI work.
                    WorkOrderSechdule_Refresh();
                };

                // The first schedule fill runs on a worker thread so the database query does not
                // hold up window loading.
                Task tWorkOrderSechdule = new Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                tWorkOrderSechdule.Start();

                //历史异常/数据库连接状态
                Task tError = new Task(() =>
                {
                    while (true)
                    {
                        // Every 10 seconds the connection is tested and the machine alarm flag is
                        // set to the opposite of the result, so a lost connection raises
                        // DataBaseError.
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;

                        System.Threading.Thread.Sleep(10000);
                    }
                });
                tError.Start();

                InitLoadOPC();

                #region MES
                if (Common.Mtd.MESExist)
                {
                    ss = new StationState();
                    Class1 c = new Class1();

                    // The first MES refresh comes only after the first 15-second wait, and later
                    // refreshes follow every 15 seconds.
                    Task tProdListRefresh = new Task(() =>
                    {
                        while (true)
                        {
                            Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    tProdListRefresh.Start();
                }
                #endregion

                #region 启用打包秤功能
                if (Common.Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    // The packing scale control is added to the master scale grid but starts
                    // collapsed, so it takes no space until it is shown.
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                }
                #endregion

                // This inner try keeps a failed Modbus subscription from reaching the outer
                // handler, so only its own message appears.
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // A custom Modbus function code can trigger a schedule redraw through this
                        // subscription.
                        ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// 初始化OPC设置项
        /// </summary>
        private void InitLoadOPC()
        {
            // Converts each global rubber check model into the Mitsubishi nested type, copying
            // only BuckleWeight, ExpirationDate and Rescan under the same key. When the global
            // dictionary is null, the machine gets an empty dictionary.
            Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> rubberCheckModel = new Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
            if (SystemSetting.rubberCheckModel != null)
            {
                RubberCheckModel m;

                foreach (string key in SystemSetting.rubberCheckModel.Keys)
                {
                    m = SystemSetting.rubberCheckModel[key];
                    rubberCheckModel.Add(key, new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel
                    {
                        BuckleWeight = m.BuckleWeight,
                        ExpirationDate = m.ExpirationDate,
                        Rescan = m.Rescan
                    });
                }
            }

            // Fields are copied once at load, so later changes to SystemSetting or a later login
            // do not reach the machine. BU_Code is empty and MESExist is false whatever
            // Common.Mtd.MESExist says. ScanRubberBarcode is true only for the exact string "Y",
            // so "y" or null gives false.
            subSystemSetting = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting
            {
                BU_Code = "",
                liquidMSection = SystemSetting.liquidSection,
                MachineID = SystemSetting.MachineID,
                MachineType = SystemSetting.MachineType,
                MESExist = false,
                OperatorID = UserAuthority.Common.Mtd.UserName,
                RubberScaleExist = SystemSetting.RubberScaleExist,
                RubberSNum = SystemSetting.RubberSNum,
                ScaleType = SystemSetting.ScaleType,
                BlankingWay = SystemSetting.BlankingWay,

                ScanBarcodeCOM = SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                ChartXYMaximum = SystemSetting.ChartXYMaximum,
                rubberCheckModel = rubberCheckModel,
                UseAutomaticControl = SystemSetting.UseAutomaticControl
            };

            // The liquid section flag chooses the machine class. Both classes are used only
            // through the CustomTemplateEx surface.
            if (SystemSetting.liquidSection)
            {
                ct = new SP_MSL_Machine(subSystemSetting);
            }
            else
            {
                ct = new SP_ML_Machine(subSystemSetting);
            }
            // The machine's work-order and license callbacks are connected before any bindings are
            // set.
            ct.WorkOrderChange += ct_WorkOrderChange;
            ct.LicenseEvent += ct_LicenseEvent;

            // Host values drive the master scale and the first material panel, and deputy values
            // drive the assistant scale and the second material panel. Rubber parameters feed
            // three controls, and the three mixer process panels map to top, center and bottom
            // configs.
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

            LackMaterialList1.DataContext = ct.MaterialStockNotify;
            
        }

        /// <summary>
        /// License callback for the machine. It returns the state reported by a fresh encrypt-dog
        /// check, and any exception counts as no license.
        /// </summary>
        bool ct_LicenseEvent(object obj)
        {
            try
            {
                EncryptDogMtd e = new EncryptDogMtd();
                e.WORunEncryptDogCheck();
                return e.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }

        void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            // State 2 is the state the schedule colors as Running. Only that state records the
            // order as current production, and any other state clears it.
            if (OrderState == 2)
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }
            // The schedule is redrawn after every work-order change reported by the machine.
            WorkOrderSechdule_Refresh();
        }


        private void RefreshLanguage()
        {
            // FindResource throws if a key is missing from the loaded resource dictionaries.
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        #region 工单排程
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Fetches the work-order list, clears every schedule row, then fills at most six rows.
        /// Errors are written to the master log and not shown to the user. WoSchedule must hold
        /// only ucWoSchedule children, at least as many as the rows it fills.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm bll = new B_MainForm();

                DataTable dt = bll.GetWorkOrderList();
                // Caps the visible rows at six. With 9 orders, rows 0 to 5 show numbers 1 to 6;
                // with 2 orders, rows 2 and up stay blank.
                int c = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Clearing empties the text but does not reset TbColor.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule item = (ucWoSchedule)WoSchedule.Children[i];
                        item.C0Text = string.Empty;
                        item.C1Text = string.Empty;
                        item.C2Text = string.Empty;
                        item.BindData();

                    }

                    for (int i = 0; i < c; i++)
                    {
                        ucWoSchedule item = (ucWoSchedule)WoSchedule.Children[i];
                        item.C0Text = (i + 1).ToString();
                        item.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        item.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // States "3", "2" and "1" map to Finished, Running and Waiting. Any other
                        // state leaves the row with whatever color it had before.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                item.TbColor = WoScheduleColor.Finished;
                                break;
                            case "2":
                                item.TbColor = WoScheduleColor.Running;
                                break;
                            case "1":
                                item.TbColor = WoScheduleColor.Waiting;
                                break;
                        }
                        item.BindData();
                    }
                }));

                #region 启用打包秤功能
                // Runs on the calling thread after the UI update returns, not inside the
                // dispatcher call.
                if (Common.Mtd.PackingScaleExist)
                    ps.UpdateMixerWorkOrderSchedule();
                #endregion

            }
            catch (Exception e)
            {
                Common.Log.GetIns().WriteErrorLog(e, Common.Log.LogType.Master);
            }
        }

        #endregion

        #region 主界面菜单
        /// <summary>
        /// Routes menu events by code string. Codes not listed here are ignored.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    // Passes the requested target batch to the machine with true as the last flag.
                    WorkOrderModel wom = (WorkOrderModel)obj;
                    int newBatch;
                    if (ct.UpdateWorkOrderBatch(wom.WorkOrderNo, wom.TargetBatchNum.Value, out newBatch, true))
                    {
                    }
                    break;
                case "StartPacking":
                    // Starts packing for the selected order. It uses ps directly.
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    string woNo = string.Empty;
                    // The formula is reloaded only when a process work order is running.
                    if (ct != null) woNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(woNo) && ct != null)
                    {
                        ct.OnUpdateFormulaDetail(woNo);
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ct != null)
                    {
                        // Here the menu argument's string form is the work order number.
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    if (ct != null)
                    {
                        // Each configuration menu code maps to a ShowDialogEnum value.
                        // FactoryConfig maps to FacConfig and ScaleCalibration to
                        // ScaleCalibration, and the machine opens the dialog.
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.SystemConfig);
                    }
                    break;
                case "SystemConfig2":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.SystemConfig2);
                    }
                    break;
                case "ScaleCalibration":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.ScaleCalibration);
                    }
                    break;
                case "FactoryConfig":
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.FacConfig);
                    }
                    break;
            }
        }

        /// <summary>
        /// Relabels this window first, then passes the menu code to the machine as the new
        /// language.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
            string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            if (ct != null)
            {
                ct.OnSystemLanguageChange(MenuCode);
            }
        }

        #endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region 2.功能区域
        /// <summary>
        /// After the user confirms, asks the machine for a PC-control reset with true. Declining
        /// returns without action, and exceptions go to the problem log.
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
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Problem);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                // The mode change is handed to the machine with true, and nothing else on the
                // screen is updated here.
                ct.AutoManual(true);
            }
        }

        /// <summary>
        /// Moves the next waiting order ahead of the running one. It needs both a running order and
        /// a next order. Parsing the first row's SortID throws if it is not an integer, and a
        /// missing MachineType setting throws on ToString; both cases end in the message box below.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;  //Inter类型不允许插单

                B_MainForm bll = new B_MainForm();

                DataTable dt = bll.GetNextWorkOrder();

                string firstWoNo = string.Empty, captureWoNo = string.Empty;
                int captureSortID = 0;
                if (ct != null) firstWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(firstWoNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                // Only the first returned row is used as the order to bring forward.
                captureWoNo = dt.Rows[0]["WorkOrderNo"].ToString();
                captureSortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ct != null)
                {
                    int targetBatch;
                    // Ends the running order at its current batch with false as the last flag. The
                    // database sort order changes only if the machine accepts that.
                    if (ct.UpdateWorkOrderBatch(firstWoNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, false))
                    {
                        bll.UpdateSortIDForChaDan(firstWoNo, captureWoNo, captureSortID);
                        WorkOrderSechdule_Refresh();
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                    }
                }

            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Uses the same guards as FunBtn_ClickChaDan, but calls UpdateWorkOrderBatch with true and
        /// then stores a new target batch instead of reordering.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;  //Inter类型不允许砍单

                string woNo = string.Empty;
                if (ct != null) woNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(woNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm bll = new B_MainForm();

                if (ct != null)
                {
                    int targetBatch;
                    // Cuts the running order at its current batch; the target batch number stored
                    // in the database is the batch returned by the machine control, not the
                    // current batch.
                    if (ct.UpdateWorkOrderBatch(woNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, true))
                    {
                        bll.UpdateTargetBatchNum(woNo, targetBatch.ToString());
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        WorkOrderSechdule_Refresh();
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        #endregion

        #region 3.作业区域
        #region 混炼
        //混炼机复位
        private void imgBanburyReset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Shows the same confirmation keys as the control reset, then asks the machine to
            // reset the mixer.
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
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.Problem);
            }
        }
        #endregion

        #region 胶料/上次称量
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    // Opens the manual weighing window only when the machine is Ready. In any
                    // other state the click is ignored without a message.
                    if (ct.MState == Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Ready)
                    {
                        // A new modal window replaces the field on every click. It receives the
                        // settings snapshot and the host, deputy and liquid live values.
                        manualWindow = new ManualWindowEx(strScaleNo, subSystemSetting, ct.HostRealTimeValue,
                            ct.DeputyRealTimeValue,
                            ct.LiquidRealTimeValue//液体接口参数
                            );
                        manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }
        #endregion
        #endregion

        #region 4.未分区业务
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {
                    // Exit is refused while the machine is in any state other than IDLE or Ready.
                    if (ct.MState != Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.IDLE && ct.MState != Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Ready)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }

                    MessageBoxResult msg = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (msg != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    // Shutdown ends the whole application, not just this window.
                    Application.Current.Shutdown();
                }
                else
                {

                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Gives menu-opened windows the running work order number. When ct is null the number
        /// keeps its default value, and after an exception the method returns null, so callers must
        /// handle null.
        /// </summary>
        private Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                Model.WinLoadParamter wlp = new Model.WinLoadParamter();
                if (ct != null)
                {
                    wlp.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }
                return wlp;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return null;
            }
        }
        #endregion
    }
}
