/*
 * Code-behind for a station window that shows a weighing and mixing line and forwards operator
 * commands to a process-control object. Window_Loaded adapts the layout and starts background
 * loops: a clock every second, a database check every ten seconds and, with MES, a schedule
 * refresh every fifteen seconds. It then calls InitLoadOPC, which builds OpcSystemSetting, creates
 * ct and binds the panels to ct's notify objects. WorkOrderSechdule_Refresh reads up to six orders
 * and redraws the schedule on the UI thread. Business-layer, Modbus and ct events call it, and so
 * do the work order buttons. Menu and button handlers confirm first where asked, then call ct,
 * which they test for null because it exists only after InitLoadOPC.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Forms.Classes;
using AutoWeighingSystem.Model;

namespace AutoWeighingSystem
{
    public partial class SP2S1LAC_1 : Window
    {

        #region 类成员变量

        /// <summary>
        /// Created as an SP_ML_RMachineProcessControl in InitLoadOPC. Its notify objects are the
        /// DataContexts of most panels, so replacing it would leave those bindings on the old
        /// instance.
        /// </summary>
        private CustomTemplateEx ct;

        /// <summary>
        /// Built once in InitLoadOPC. The same instance goes to ct, the manual window and every
        /// configuration dialog.
        /// </summary>
        private OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting OpcSystemSetting;

        /// <summary>
        /// Each of these holds only the most recent dialog; every menu click replaces it with a new
        /// instance.
        /// </summary>
        private frm_SystemConfig frm_SystemConfig;
        private frm_SystemConfig2 frm_SystemConfig2;
        private frm_FactoryConfig frm_FactoryConfig;
        private frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        private OPC.AutoWeighingSystem.ManualWindowEx manualWindow;
        private StationState ss;
        /// <summary>
        /// Created only when Common.Mtd.PackingScaleExist is set and null otherwise.
        /// WorkOrderSechdule_Refresh tests the same flag before calling it.
        /// </summary>
        private UserControls.ucPackingScale ps;
        #endregion

        #region 界面相关

        public SP2S1LAC_1()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess3.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                MixerProcess1.TbColor = UserControls.uc.WoScheduleColor.Running;

                LineNo.Text = "#" + Common.Mtd.MachineID;
                RefreshLanguage();

                // Without a rubber scale, column 0 shrinks to zero width and columns 1, 3 and 5
                // each get one equal star share, so the other scale panels fill the freed space.
                if (!Common.Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[5].Width = new GridLength(1, GridUnitType.Star);
                    this.RubberScaleGrid.Visibility = Visibility.Hidden;
                    this.RubberScale.Visibility = Visibility.Hidden;
                }

                // Menus and button states are prepared before any background task starts.
                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();

                // Runs forever on a pool thread. Each pass marshals the text update to the UI
                // thread with Dispatcher.Invoke, because the text blocks may only be touched
                // there. Invoke waits for that update, then the loop sleeps one second.
                System.Threading.Tasks.Task ttime = new System.Threading.Tasks.Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime now = DateTime.Now;
                            EquipDate.Text = now.ToString("yyyy/MM/dd");
                            EquipTime.Text = now.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                });
                ttime.Start();

                //刷新工单排程
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += () => { WorkOrderSechdule_Refresh(); };//新增刷新界面工单排产方法
                // The first fill of the schedule runs on a pool thread, so the database read does
                // not hold up loading. The static RefreshWorkOrder subscription above covers later
                // refreshes asked for by the business layer.
                System.Threading.Tasks.Task t1 = new System.Threading.Tasks.Task(() =>
                {
                    WorkOrderSechdule_Refresh();
                });
                t1.Start();

                //检查数据库连接状态
                System.Threading.Tasks.Task t2 = new System.Threading.Tasks.Task(() =>
                {
                    // The connection is tested every ten seconds. DataBaseError is set to the
                    // opposite of DatabaseConnectionOK, so the alarm clears again once a later
                    // test succeeds.
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                });
                t2.Start();

                // Runs after the tasks above have started. Events from ct can reach
                // WorkOrderSechdule_Refresh from any thread, because that method marshals its UI
                // work itself.
                InitLoadOPC();

                // With MES, the schedule is also redrawn by a loop that waits fifteen seconds
                // before each refresh, so its first refresh comes fifteen seconds after load.
                if (Common.Mtd.MESExist)
                {
                    ss = new StationState();
                    Class1 ms = new Class1();
                    System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(15000);
                            WorkOrderSechdule_Refresh();
                        }
                    });
                    t.Start();
                }

                // The packing scale control is added to MasterScaleGrid but collapsed, so it takes
                // no space while hidden.
                if (Common.Mtd.PackingScaleExist)//如果是打包机配置
                {
                    ps = new UserControls.ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Collapsed;
                }

                //初始化应用自定公功能码接口
                try
                {
                    // WorkOrderSechdule_Refresh can be attached here as a method group because its
                    // object parameter fits the event's one-argument delegate.
                    if (Common.Mtd.UseModbusInterface)
                    {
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

        /// <summary>
        /// Copies each business-layer rubber check model into an OPC-layer model under the same
        /// key, taking BuckleWeight, ExpirationDate and Rescan. A null source dictionary gives an
        /// empty one. It then fills OpcSystemSetting, mostly from the business settings but with
        /// fixed values for BU_Code, OperatorID, MESExist, ScaleType and UseAutomaticControl. Last
        /// it creates ct and sets the bindings.
        /// </summary>
        private void InitLoadOPC()
        {
            OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel model = new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
            Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> list = new Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
            AutoWeighingSystem.Business.Common.SystemClass.RubberCheckModel oldmodel;
            if (Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string key in Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    oldmodel = Business.Common.SystemClass.SystemSetting.rubberCheckModel[key];
                    list.Add(key, new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                    {
                        BuckleWeight = oldmodel.BuckleWeight,
                        ExpirationDate = oldmodel.ExpirationDate,
                        Rescan = oldmodel.Rescan
                    });
                }
            }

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
                ScaleType = new char[] { 'P', 'L' },
                BlankingWay = Business.Common.SystemClass.SystemSetting.BlankingWay,
                ScanBarcodeCOM = Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = (Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false),
                ChartXYMaximum = Business.Common.SystemClass.SystemSetting.ChartXYMaximum,
                rubberCheckModel = list,
                UseAutomaticControl = true
            };

            // Every binding below reads a property of ct, so they must all follow its
            // construction.
            ct = new SP_ML_RMachineProcessControl(OpcSystemSetting);
            // Subscribe at once so that no order change is missed.
            ct.WorkOrderChange += ct_WorkOrderChange;

            //手动投料控制与OPC绑定
            MasterScale.DataContext = ct.HostRealTimeValue;
            // Host values drive the master scale and the first working-material panel. Deputy
            // values drive the assistant scale and the second panel.
            WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            AssistantScale.DataContext = ct.DeputyRealTimeValue;
            WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            AlarmMsg.DataContext = ct.AlarmNotify;
            FunBtn.DataContext = ct.MachineParametersNotify;

            // One rubber parameter object feeds the rubber scale, the gum-to-mixer view and
            // rubberGridCurrent.
            RubberScale.DataContext = ct.RubberMachineParameterNotify;
            GumToMixer.DataContext = ct.RubberMachineParameterNotify;

            // The top, center and bottom process configs go to MixerProcess1, 2 and 3 in that
            // order.
            MixerProcess1.DataContext = ct.TopProcessConfig;
            MixerProcess2.DataContext = ct.CenterProcessConfig;
            MixerProcess3.DataContext = ct.BottomProcessConfig;

            dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
            rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
            ucBanburyWorkOrderBatch.DataContext = ct.CurrentProcessWorkOrder;

            // MachineParametersNotify is shared with FunBtn, and MixerStateNotify is shared by
            // BanburyState and BanburyControlState.
            SystemScaleFeedState.DataContext = ct.MachineParametersNotify;
            BanburyState.DataContext = ct.MixerStateNotify;
            BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
            BanburyControlState.DataContext = ct.MixerStateNotify;
        }

        /// <summary>
        /// With OrderState 2, the code the schedule paints as Running, the order number is stored,
        /// for example "WO01" with state 2 gives "WO01". Any other state clears it to an empty
        /// string. Both paths then redraw the schedule.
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
        /// Headings are read from application resources on every call, so calling this again picks
        /// up whatever those resources hold at that time. FindResource throws if a key is missing,
        /// which here ends in the catch of its caller.
        /// </summary>
        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();

            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
        }

        /// <summary>
        /// Forwards to WorkOrderSechdule_Refresh with no argument.
        /// </summary>
        private void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// The database read runs on the calling thread and only the control updates go through the
        /// dispatcher, so any thread may call this. A new B_MainForm is created on each call.
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                AutoScale.BLL.AWS.B_MainForm bll = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = new DataTable();
                dt = bll.GetWorkOrderList();
                int mincount;
                // Caps the list at six rows. For example, 9 orders show the first 6, while 4
                // orders fill 4 controls and leave the rest blank.
                if (dt.Rows.Count > 6)
                {
                    mincount = 6;
                }
                else
                {
                    mincount = dt.Rows.Count;
                }


                WoSchedule.Dispatcher.Invoke(new System.Action(() =>
                {
                    // Every child is blanked first, so rows from an earlier, longer list do not
                    // stay on screen. TbColor is not reset here, so a blank row keeps its last
                    // colour.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule wo = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }

                    // Row i fills child i, and C0Text is the 1-based position; for example, the
                    // third row shows "3".
                    for (int i = 0; i < mincount; i++)
                    {
                        UserControls.ucWoSchedule wo = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();

                        // State 3 paints Finished, 2 Running and 1 Waiting. Any other value leaves
                        // the control's earlier colour in place.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3": wo.TbColor = UserControls.uc.WoScheduleColor.Finished; break;
                            case "2": wo.TbColor = UserControls.uc.WoScheduleColor.Running; break;
                            case "1": wo.TbColor = UserControls.uc.WoScheduleColor.Waiting; break;
                            default: break;
                        }

                        wo.BindData();
                    }
                }));

                // The packing scale update runs after Invoke has returned and on the calling
                // thread, not inside the dispatcher call.
                if (Common.Mtd.PackingScaleExist) ps.UpdateMixerWorkOrderSchedule();

            }
            catch (Exception ex)
            {
                // Errors are written to the database log and not shown, so background callers
                // never open message boxes.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Database);
            }
        }

        //更换语言
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            // The window's own texts are refreshed first, then ct gets the menu code. Before ct
            // exists, only the window texts change.
            RefreshLanguage();
            string lan = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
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

        /// <summary>
        /// Asks with resource texts A600 and A601. Only Yes calls PCControlReset(true), and errors
        /// go to the device log rather than a message box.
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
                else return;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Device);
            }

        }

        /// <summary>
        /// Forwards to ct.AutoManual; before ct exists the click does nothing.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Returns at once when the MachineType app setting is "1". It needs a current process work
        /// order and at least one row from GetNextWorkOrder, whose first row gives the next order
        /// number and SortID. After Yes, the current batch goes to UpdateWorkOrderBatch with false.
        /// Only on success are the sort IDs changed in the database and the schedule redrawn. A
        /// SortID that is not an integer makes int.Parse throw, and that message is shown.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                AutoScale.BLL.AWS.B_MainForm b = new AutoScale.BLL.AWS.B_MainForm();
                DataTable dt = b.GetNextWorkOrder();
                string WorkOrderNo = string.Empty;
                string nextWorkOrderNo = string.Empty;
                int newSortID = 0;
                if (ct != null) WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(WorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString()); return;
                }

                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString()); return;
                }
                else
                {
                    nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                    newSortID = int.Parse(dt.Rows[0]["SortID"].ToString());
                }


                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ct != null)
                {
                    int cb = 0;
                    if (ct.UpdateWorkOrderBatch(WorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out cb, false))
                    {
                        // The database sort change depends on ct accepting the batch update first,
                        // so a refused update leaves the order sequence unchanged.
                        b.UpdateSortIDForChaDan(WorkOrderNo, nextWorkOrderNo, newSortID);
                        WorkOrderSechdule_Refresh();
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }

        }
        /// <summary>
        /// Uses the same MachineType and current-order guards as FunBtn_ClickChaDan, but passes
        /// true and asks for no confirmation.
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
                AutoScale.BLL.AWS.B_MainForm b = new AutoScale.BLL.AWS.B_MainForm();
                if (ct != null)
                {
                    int cb = 0;
                    if (ct.UpdateWorkOrderBatch(WorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out cb, true))
                    {
                        // The batch count that ct returns becomes the stored target. For example,
                        // cb = 5 saves "5" as the target batch number.
                        b.UpdateTargetBatchNum(WorkOrderNo, cb.ToString());
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        WorkOrderSechdule_Refresh();
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Uses the same confirmation and error logging as ucFuncButton_ClickReset but resets the
        /// mixer through OnMixerReset.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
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
                else return;
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.Device);
            }
        }

        /// <summary>
        /// Manual dosing opens only while ct is Running. Otherwise the click is ignored
        /// without a message. ShowDialog blocks until the window closes.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == RunningState.Running)
                    {
                        manualWindow = new OPC.AutoWeighingSystem.ManualWindowEx(strScaleNo, OpcSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Exit is allowed only in the Error or Running state; every other state shows A602
        /// and returns. The OPC server is disconnected before shutdown. With ct null, the menu item
        /// does nothing.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState != RunningState.Error && ct.MState != RunningState.Running)
                    {

                        MessageBox.Show(Application.Current.FindResource("A602").ToString()); return;
                    }
                    else
                    {
                        MessageBoxResult r = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (r != MessageBoxResult.Yes) return;
                        OPCSystemSetting.DisConnectServer();
                        Application.Current.Shutdown();
                    }
                }
                else { }

            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                // obj must be a WorkOrderModel whose TargetBatchNum holds a value, or .Value
                // throws. ct is used here without a null test, and its boolean result changes
                // nothing.
                case "WoBatchChanged":
                    {
                        AutoScale.Model.WorkOrderModel w = (AutoScale.Model.WorkOrderModel)obj;
                        int cb = 0;

                        if (ct.UpdateWorkOrderBatch(w.WorkOrderNo, w.TargetBatchNum.Value, out cb, true))
                        {//手动输入追加批次后 不在重新加载工单
                        }
                    }
                    break;
                case "StartPacking":
                    // obj must be a WorkOrderModel. Its order number goes to the packing scale
                    // together with false.
                    ps.UpdatePackingWorkOrder(((AutoScale.Model.WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                // Reloads the formula detail for the current process work order. Nothing happens
                // when ct is null or no order is current.
                case "TankNoChanged":
                    {
                        string workOrderNo = string.Empty;
                        if (ct != null) workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                        if (!string.IsNullOrEmpty(workOrderNo))
                        {
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(workOrderNo);
                            }
                        }
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                // obj's string form goes where TankNoChanged passes a work order number.
                case "WorkingParameterChanged":
                    //改变配方参数后Reload
                    if (ct != null)
                    {
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;

                case "SystemConfig":
                    // Each configuration dialog gets the shared OpcSystemSetting and is modal, so
                    // the menu waits until it closes.
                    frm_SystemConfig = new frm_SystemConfig(OpcSystemSetting);
                    frm_SystemConfig.ShowDialog();
                    break;
                case "SystemConfig2":
                    frm_SystemConfig2 = new frm_SystemConfig2(OpcSystemSetting);
                    frm_SystemConfig2.ShowDialog();
                    break;
                case "ScaleCalibration":
                    // The second argument tells the calibration form whether ct is Running.
                    frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : ct.MState == RunningState.Running, ct?.HostRealTimeValue, ct?.DeputyRealTimeValue, ct?.LiquidRealTimeValue);
                    frm_CalibrationForMitsubishi.ShowDialog();
                    break;
                case "FactoryConfig":
                    frm_FactoryConfig = new frm_FactoryConfig(OpcSystemSetting);
                    frm_FactoryConfig.ShowDialog();
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Returns a WinLoadParamter with the current process order number. When ct is null the
        /// object is left as its constructor made it. On an exception the message is shown and null
        /// is returned.
        /// </summary>
        private AutoWeighingSystem.Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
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
            catch (Exception ex) { MessageBox.Show(ex.Message); return null; }
        }
        #endregion


    }
}
