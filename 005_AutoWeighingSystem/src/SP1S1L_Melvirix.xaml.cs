/*
 * Drives the main screen of one weighing station. On load it copies the global SystemClass
 * settings into a separate SystemSetting object, builds an SP_ML_Machine control from it and binds
 * that control's notify objects to the screen panels. It also starts endless background loops for
 * the clock, the database check and, when MES exists, a work order refresh.
 * WorkOrderSechdule_Refresh is the shared sink: the machine's work-order event, the B_MainForm and
 * Modbus refresh events, the MES loop and the batch actions all call it. Menu and button handlers
 * forward to the machine control, ct.
 */
using AutoScale.BLL.AWS;
using AutoScale.BLL.BarcodeScan;
using AutoScale.BLL.RubberModule;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemManage;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Records;
using AutoWeighingSystem.Business.SystemConfig;
using AutoWeighingSystem.Forms;
using AutoWeighingSystem.Forms.Models;
using AutoWeighingSystem.UserControls;
using AutoWeighingSystem.UserControls.uc;
using Common;
using Melvirix.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1L_Melvirix.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1L_Melvirix : Window
    {
        /// <summary>
        /// Created in InitLoadOPC; it stays null if Window_Loaded throws before that call, which is
        /// why most handlers test it before use.
        /// </summary>
        private Melvirix.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct;
        /// <summary>
        /// Built once in InitLoadOPC and handed to the machine control and to every config,
        /// calibration and manual window, so they all work on this same instance.
        /// </summary>
        private Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting subSystemSetting; //系统设置参数
        /// <summary>
        /// Each dialog field is replaced by a new window every time its menu entry is chosen, so it
        /// holds only the latest one opened.
        /// </summary>
        private Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig frm_SystemConfig;
        private Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2 frm_SystemConfig2;
        private Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig frm_FactoryConfig;
        private Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMelvirix frm_CalibrationForMelvirix;
        private Melvirix.AutoWeighingSystem.ManualWindowEx manualWindow;
        Business.StationUI.StationState ss;
        /// <summary>
        /// Assigned only when Mtd.PackingScaleExist is true; the schedule refresh calls it only
        /// under that same flag.
        /// </summary>
        UserControls.ucPackingScale ps;
        public SP1S1L_Melvirix()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                // Prefixes the machine number with "#", e.g. MachineID 3 shows as "#3".
                LineNo.Text = "#" + Mtd.MachineID;

                RefreshLanguage();
                xMenu.MenuLoad();
                FunBtn.SetButtonStatus();


                // This loop never ends. UI elements may only be touched on their own thread, so
                // each tick goes through Dispatcher.Invoke. Invoke waits for the update, so each
                // cycle takes one second plus the UI time.
                Task taskDateTime = new Task(() =>
                {
                    while (true)
                    {
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime dtNow = DateTime.Now;
                            EquipDate.Text = dtNow.ToString("yyyy/MM/dd");
                            EquipTime.Text = dtNow.ToString("HH:mm:ss");

                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                taskDateTime.Start();


                ///工单刷新
                B_MainForm.RefreshWorkOrder += (() => { WorkOrderSechdule_Refresh(); });

                // The first load of the schedule runs on a task, so the database query does not
                // hold up the window while it opens.
                Task task1 = new Task(() => { WorkOrderSechdule_Refresh(); });
                task1.Start();

                // Every 10 seconds this re-tests the database and sets the DataBaseError alarm
                // flag to the opposite of DatabaseConnectionOK.
                Task taskConn = new Task(() =>
                {
                    while (true)
                    {
                        Mtd.TestDBConn();
                        SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;

                        Thread.Sleep(10000);
                    }
                });
                taskConn.Start();


                // This must run before the packing scale block, because it creates ct and adds it
                // to MasterScaleGrid first.
                InitLoadOPC();

                // With MES present the schedule is polled again. The sleep comes before the
                // refresh, so the first poll happens 15 seconds after load.
                if (Mtd.MESExist)
                {
                    ss = new Business.StationUI.StationState();
                    Forms.Classes.Class1 mesClass = new Forms.Classes.Class1();
                    ///Thread循环工单
                    Task taskRead = new Task(() =>
                    {
                        while (true)
                        {
                            System.Threading.Thread.Sleep(15 * 1000);
                            WorkOrderSechdule_Refresh();

                        }

                    });
                    taskRead.Start();
                }
                if (Mtd.PackingScaleExist)
                {
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    // The packing scale control goes into the same grid as ct but starts
                    // collapsed.
                    ps.Visibility = System.Windows.Visibility.Collapsed;
                }
                // The Modbus subscription has its own try, so its error is shown as its own
                // message. Both catch blocks leave the window open with whatever setup already
                // finished.
                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception msg)
                {
                    MessageBox.Show(msg.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Rubber check entries are copied one by one into the Melvirix type, keeping BuckleWeight,
        /// ExpirationDate and Rescan under the same keys. If the global dictionary is null, an
        /// empty one is used instead.
        /// </summary>
        private void InitLoadOPC()
        {
            Dictionary<string, Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> rubberCheckModels = new Dictionary<string, Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
            if (SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string key in SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    SystemClass.RubberCheckModel source = SystemClass.SystemSetting.rubberCheckModel[key];
                    rubberCheckModels.Add(key, new Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel()
                    {
                        BuckleWeight = source.BuckleWeight,
                        ExpirationDate = source.ExpirationDate,
                        Rescan = source.Rescan
                    });
                }
            }
            // In this copy MESExist is always false and BU_Code is empty. ScanRubberBarcode
            // becomes true only for the exact string "Y", so "y" or "N" both give false.
            // OperatorID is the user logged in at load time.
            subSystemSetting = new Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting()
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
                rubberCheckModel = rubberCheckModels,
                UseAutomaticControl = SystemClass.SystemSetting.UseAutomaticControl
            };
            // The two event handlers are attached right after construction. WorkOrderChange leads
            // into the schedule refresh, and LicenseEvent lets the machine ask for the key check.
            ct = new Melvirix.AutoWeighingSystem.Business.CustomMachine.SP_ML_Machine(subSystemSetting);
            ct.Margin = new Thickness(10);
            ct.WorkOrderChange += new Melvirix.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
            ct.LicenseEvent += new Melvirix.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);

            // MasterScale and WorkingMaterial1 both bind to the same HostRealTimeValue object, so
            // they show the same live values.
            MasterScale.DataContext = ct.HostRealTimeValue;
            WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            // These casts throw InvalidCastException if the notify object does not implement
            // INotifyPropertyChanged. The exception is caught in Window_Loaded and shown as a
            // message.
            AlarmMsg.DataContext = (INotifyPropertyChanged)ct.AlarmNotify;
            FunBtn.DataContext = (INotifyPropertyChanged)ct.MachineParametersNotify;
            LackMaterialList1.DataContext = (INotifyPropertyChanged)ct.MaterialStockNotify;

            // Adding ct to the grid is what makes the machine control visible; it sits before the
            // packing scale control in the grid's children.
            MasterScaleGrid.Children.Add(ct);
        }

        /// <summary>
        /// Returns the result of the key check. Any exception during the check returns false, so a
        /// check that cannot run counts as not licensed.
        /// </summary>
        private bool ct_LicenseEvent(object obj)        ///加密狗验证
        {
            try
            {
                EncryptDogMtd dogMtd = new EncryptDogMtd();
                dogMtd.WORunEncryptDogCheck();
                return dogMtd.EncryptDogState;

            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Only state 2 puts the order number on the screen; any other state clears it. For
        /// example, ("WO1", 2) shows WO1, while ("WO1", 3) shows an empty number. The schedule is
        /// refreshed in both cases.
        /// </summary>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)        ///订阅精炼机配料工单修改事件
        {
            ///正在进料，赋值工单号到页面
            if (OrderState == 2)
            {
                SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
            }
            else
            {
                SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
            }
            this.WorkOrderSechdule_Refresh();
        }
        /// <summary>
        /// Only the WorkingMaterial1 titles are rebound here; the machine control's own text is
        /// changed through OnSystemLanguageChange.
        /// </summary>
        private void RefreshLanguage()
        {
            WorkingMaterial1.BindTitle();
        }

        private void ms_RefreshSchedule()
        {
            this.WorkOrderSechdule_Refresh();
        }

        #region [工单列表绑定]
        /// <summary>
        /// The query runs on the caller's thread, which may be a background task; only the control
        /// updates are sent to the UI thread. Any exception, including a bad cast of a child, is
        /// logged under the database type and nothing is shown to the user.
        /// </summary>
        private void WorkOrderSechdule_Refresh()
        {
            try
            {
                B_MainForm B = new B_MainForm();
                DataTable dt = B.GetWorkOrderList();
                // At most six rows are shown: 8 orders give 6 rows, 2 orders give 2.
                int rowCount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                WoSchedule.Dispatcher.Invoke(new Action(delegate
                {
                    // Every child is blanked first, so rows beyond the new count show empty.
                    // TbColor is not reset here, though.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        ucWoSchedule obj = (ucWoSchedule)WoSchedule.Children[i];
                        obj.C0Text = string.Empty;
                        obj.C1Text = string.Empty;
                        obj.C2Text = string.Empty;
                        obj.BindData();
                    }
                    // This loop expects WoSchedule to hold at least rowCount ucWoSchedule
                    // children. With too few children, the index error is caught and logged.
                    for (int i = 0; i < rowCount; i++)
                    {
                        ucWoSchedule obj = (ucWoSchedule)WoSchedule.Children[i];
                        obj.C0Text = (i + 1).ToString();
                        obj.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        obj.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // OrderState "3", "2" and "1" pick a colour. Any other value leaves the
                        // row with the colour it had before.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            //已完成
                            case "3":
                                {
                                    obj.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Finished;
                                    break;
                                }
                            //进行中
                            case "2":
                                {
                                    obj.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Running;
                                    break;
                                }
                            //等待
                            case "1":
                                {
                                    obj.TbColor = AutoWeighingSystem.UserControls.uc.WoScheduleColor.Waiting;
                                    break;
                                }

                        }
                        obj.BindData();
                    }
                }));
                // The packing scale schedule is updated after the UI pass, outside Invoke, on the
                // caller's thread.
                if (Mtd.PackingScaleExist) ps.UpdateMixerWorkOrderSchedule();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库);
            }

        }

        #endregion
        #region [菜单事件]
        /// <summary>
        /// The menu sends a code plus a payload object; the object's type depends on the code.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)                  //菜单点击
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":              ///修改炸胶批次值
                    {
                        WorkOrderModel wom = (WorkOrderModel)obj;
                        Int32 currentori;
                        // The order's TargetBatchNum is cast to int and passed with the last flag
                        // set to true.
                        if (ct.UpdateWorkOrderBatch(wom.WorkOrderNo, (int)wom.TargetBatchNum, out currentori, true))
                        {
                        }
                        break;
                    }
                case "StartPacking":
                    {
                        ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                        break;
                    }

                // The formula detail is reloaded only when there is a current process work order
                // with a non-empty number.
                case "TankNoChanged":        ///重置手动页面配料罐投料个数
                    {
                        String mWO = String.Empty;
                        if (ct != null) mWO = ct.CurrentProcessWorkOrder.WorkOrderNo;
                        if (!String.IsNullOrEmpty(mWO))
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(mWO);   ///加载该配方配料列表
                            }
                        break;
                    }
                case "UserLogin":
                    {
                        FunBtn.SetButtonStatus();    ///设置按钮状态
                        break;
                    }
                case "WorkingParameterChanged":
                    {
                        if (ct != null)
                        {
                            // Here the payload is a work order number, read with ToString.
                            ct.OnUpdateFormulaDetail(obj.ToString());   ///加载该配方配料列表
                        }
                        break;
                    }
                case "SystemConfig":
                    {
                        frm_SystemConfig = new Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig(this.subSystemSetting);
                        frm_SystemConfig.ShowDialog();
                        break;
                    }
                case "SystemConfig2":
                    {
                        frm_SystemConfig2 = new Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2(this.subSystemSetting);
                        frm_SystemConfig2.ShowDialog();
                        break;
                    }
                case "ScaleCalibration":
                    {
                        // The manual-mode flag passed to calibration is true only when ct exists
                        // and is in manual mode.
                        frm_CalibrationForMelvirix = new Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMelvirix(subSystemSetting, ct == null ? false : ct.MState == Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.手动模式 ? true : false, ct.HostRealTimeValue, ct.DeputyRealTimeValue ,ct.LiquidRealTimeValue);
                        frm_CalibrationForMelvirix.ShowDialog();
                        break;
                    }
                case "FactoryConfig":               ///液体阀隔离门，快速阀配置
                    {
                        frm_FactoryConfig = new Melvirix.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig(this.subSystemSetting);
                        frm_FactoryConfig.ShowDialog();
                        break;
                    }
            }
        }

        /// <summary>
        /// The screen's own labels are refreshed first, then the machine control is told the new
        /// language code.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();

            if (ct != null)
            {
                ct.OnSystemLanguageChange(MenuCode);        ///通知各个子类改变显示语言类型
            }

        }


        #endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The user must confirm with the A600/A601 texts. Only Yes sends PCControlReset(true).
        /// Errors are logged under the electrical and equipment type.
        /// </summary>
        private void ucFuncButton_ClickReset()                                          //一键复位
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.电控和设备);
            }
        }
        /// <summary>
        /// Every press calls ct.AutoManual(true); the machine control decides the resulting mode.
        /// </summary>
        private void FunBtn_AutoManualMode()                                                        //自动手动模式切换
        {
            if (ct != null)
            {
                ct.AutoManual(true);
            }
        }

        /// <summary>
        /// This action needs both a running order and at least one next order; each missing case
        /// shows its own message and stops. Only the first row of the next-order table is used.
        /// </summary>
        private void FunBtn_ClickChaDan()                                        //插胶  功能
        {
            try
            {
                // When the app setting MachineType is "1", the action returns without any message.
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;   ///配料秤不支持

                B_MainForm B = new B_MainForm();

                DataTable dtNextWO = B.GetNextWorkOrder();


                string strRunningWONo = string.Empty;
                string strNextWONo = string.Empty;
                int sortid = 0;
                if (ct != null) strRunningWONo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(strRunningWONo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dtNextWO.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                ///执行到此行，当前工单的执行批次增加1，并且将下一工单设置为当前进行工单
                strNextWONo = dtNextWO.Rows[0]["WorkOrderNo"].ToString();
                // A non-numeric SortID makes int.Parse throw. The exception is caught below and
                // shown as a message.
                sortid = int.Parse(dtNextWO.Rows[0]["SortID"].ToString());
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                if (ct != null)
                {
                    int resBatch = 0;
                    // The last flag is false, unlike the view action. The sort IDs are changed
                    // only when the batch update succeeds, so a failed update leaves the order
                    // sequence untouched.
                    if (ct.UpdateWorkOrderBatch(strRunningWONo, ct.CurrentProcessWorkOrder.CurrentBatch, out resBatch, false))
                    {
                        B.UpdateSortIDForChaDan(strRunningWONo, strNextWONo, sortid);
                        this.WorkOrderSechdule_Refresh();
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
        /// Requires a running order. The batch update is called with the flag set to true, and the
        /// batch it returns is written back as the order's target batch number.
        /// </summary>
        private void FunBtn_ClickKanDan()                                           ///看胶
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;   ///配料机不支持

                string strRunningWONo = string.Empty;
                if (ct != null) strRunningWONo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(strRunningWONo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                B_MainForm B = new B_MainForm();

                if (ct != null)
                {
                    Int32 resBatch = 0;
                    if (ct.UpdateWorkOrderBatch(strRunningWONo, ct.CurrentProcessWorkOrder.CurrentBatch, out resBatch, true))
                    {
                        // resBatch is stored as text, e.g. a returned 5 is saved as "5". After
                        // that the success message is shown and then the schedule is refreshed.
                        B.UpdateTargetBatchNum(strRunningWONo, resBatch.ToString());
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
        /// This uses the same confirmation texts as the one-key reset, but it calls the mixer reset
        /// instead.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)                         //密炼机复位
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.电控和设备);
            }
        }

        private void MasterScale_ScaleClick(string strScaleNo)                                          //手动模式
        {
            try
            {
                if (ct != null)
                {
                    // Outside manual mode, a click on a scale does nothing.
                    if (ct.MState == Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.手动模式)       ///手动模式下才能进入界面，进行操作
                    {
                        manualWindow = new Melvirix.AutoWeighingSystem.ManualWindowEx(strScaleNo, subSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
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
        /// Exit is refused with the A602 message unless the machine is stopped or in manual mode.
        /// After a Yes answer the whole application shuts down. When ct is null, nothing happens at
        /// all.
        /// </summary>
        private void xMenu_MenuExit(object obj)                                     ///退出事件
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState != Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.停止 && ct.MState != Melvirix.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.手动模式)
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }
                    MessageBoxResult mbr = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mbr != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    Application.Current.Shutdown();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns a parameter object holding the current work order number, or a default object
        /// when ct is null. On an exception it shows the message and returns null, so callers must
        /// handle null.
        /// </summary>
        private Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)           ///查询使用
        {
            try
            {
                Model.WinLoadParamter paramter = new Model.WinLoadParamter();
                if (ct != null)
                {
                    paramter.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }
                return paramter;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
