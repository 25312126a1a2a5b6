/*
 * Main window of an automatic weighing station that feeds a mixer. On load it sets up the screen
 * and starts background loops: a clock refreshed every second, a database check every 10 seconds
 * and, when MES is enabled, a schedule refresh every 15 seconds. It copies the static system
 * settings into an OpcSystemSetting and uses it to build the process-control object ct, whose
 * notify objects become the DataContext of the scale, mixer, alarm and work-order controls.
 * WorkOrderSechdule_Refresh redraws up to six queued work orders and can be called from any
 * thread. Many paths call it: the initial task, B_MainForm and Modbus events, ct.WorkOrderChange
 * and the work-order buttons. Menu items open modal configuration dialogs that share
 * OpcSystemSetting. ct is only assigned inside InitLoadOPC, so handlers check it for null before
 * use.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.Classes;
using AutoWeighingSystem.UserControls;
using static AutoWeighingSystem.UserControls.uc;
using Common;
using DeviceService;
using OPC.AutoWeighingSystem;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SystemSetting = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;

namespace AutoWeighingSystem
{
    public partial class MP2S1LAC_1 : Window
    {
        /// <summary>
        /// Rebuilt on every packing-scale schedule refresh and passed to Log.WriteReadmeLog holding
        /// one message.
        /// </summary>
        protected System.Collections.ArrayList arrLog;//保存用于记录log文件的数据
        /// <summary>
        /// Set in InitLoadOPC and stays null until then, or for good if its construction throws,
        /// which is why most handlers check it first.
        /// </summary>
        private CustomTemplateEx ct;
        /// <summary>
        /// Settings snapshot built once in InitLoadOPC; the same instance goes to ct and to every
        /// configuration, calibration and manual dialog.
        /// </summary>
        private SystemSetting OpcSystemSetting;
        /// <summary>
        /// These dialog fields are replaced with a new instance each time their menu item or scale
        /// is clicked; each is shown modally.
        /// </summary>
        private frm_SystemConfig frm_SystemConfig;
        private frm_SystemConfig2 frm_SystemConfig2;
        private frm_FactoryConfig frm_FactoryConfig;
        private frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        private ManualWindowEx manualWindow;


        /// <summary>
        /// Created only when PackingScaleExist is true; WorkOrderSechdule_Refresh tests the same
        /// flag before calling it.
        /// </summary>
        private ucPackingScale ps;
        /// <summary>
        /// Created only when MESExist is true.
        /// </summary>
        private Business.StationUI.StationState ss;

        public MP2S1LAC_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Step order matters here: the background refresh loops start before InitLoadOPC creates
        /// ct, which works only because those loops never touch ct.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                WO6.TbStyle = UserControlStyles.DownSide;

                MixerProcess1.TbColor = WoScheduleColor.Running;
                MixerProcess3.TbStyle = UserControlStyles.DownSide;
                // Shows the line number as "#" followed by the machine ID, e.g. machine ID 3
                // displays "#3".
                LineNo.Text = "#" + Mtd.MachineID;
                //在这里更改界面语言
                RefreshLanguage();

                //显示上次的共混方式
                MasterScale.ShowRelayTankValue();
                AssistantScale.ShowRelayTankValue();

                // Without a rubber scale, the first column of the scale area is given zero star
                // width, so the remaining columns share all of the space.
                if (!Common.Mtd.RubberScaleExist)
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    RubberScaleGrid.Visibility = Visibility.Collapsed;
                    RubberScale.Visibility = Visibility.Collapsed;
                }
                xMenu.MenuLoad();

                FunBtn.SetButtonStatus();

                // Clock loop on a thread-pool task. Each tick uses Dispatcher.Invoke because the
                // text blocks belong to the UI thread. Invoke waits for the update, and the 1000
                // ms sleep then gives roughly one refresh per second.
                System.Threading.Tasks.Task taskTime = new System.Threading.Tasks.Task(() =>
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
                taskTime.Start();

                // Static event raised by the business layer. The handler may run on any thread,
                // which is acceptable because WorkOrderSechdule_Refresh marshals its UI work
                // itself.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                //启动刷新工单线程
                System.Threading.Tasks.Task taskSecdule = new System.Threading.Tasks.Task(() =>
                {
                    // The first schedule load runs off the UI thread, so the database query does
                    // not hold up window loading.
                    WorkOrderSechdule_Refresh();
                });
                taskSecdule.Start();

                // 刷新数据库连接状态
                System.Threading.Tasks.Task taskDB = new System.Threading.Tasks.Task(() =>
                {
                    while (true)
                    {
                        // Every 10 seconds the connection is re-tested and the database alarm flag
                        // is set to the inverse of the result. For example, a lost connection
                        // raises DataBaseError within at most one interval.
                        Mtd.TestDBConn();    // 刷新数据库连接状态
                        RealTimeValue.MachineAlarm.DataBaseError =
                            !Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);    // 10s轮询检测数据库是否连接正常
                    }
                });
                taskDB.Start();



                if (Common.Mtd.MESExist)
                {
                    ss = new Business.StationUI.StationState();
                    Class1 c1 = new Class1();
                    System.Threading.Tasks.Task taskSing = new System.Threading.Tasks.Task(() =>
                    {
                        while (true)
                        {
                            // The sleep comes first, so the first MES-driven refresh happens 15
                            // seconds after load; the initial task above covers the schedule until
                            // then.
                            System.Threading.Thread.Sleep(15000);

                            WorkOrderSechdule_Refresh();
                        }

                    });
                    taskSing.Start();
                }



                if (Common.Mtd.PackingScaleExist)
                {
                    // The packing-scale control is added to the master scale grid but hidden. It
                    // exists so that schedule refreshes and the StartPacking menu item can call
                    // into it.
                    ps = new ucPackingScale();
                    MasterScaleGrid.Children.Add(ps);
                    ps.Visibility = Visibility.Hidden;
                }

                InitLoadOPC();   // Load 加载数据到 Opc

                try
                {
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // The Modbus delegate passes one object argument, which matches the
                        // optional objs parameter of WorkOrderSechdule_Refresh.
                        AutoWeighingSystem.Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(WorkOrderSechdule_Refresh);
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
        /// 初始化加载opc界面
        /// </summary>
        private void InitLoadOPC()
        {
            try
            {
                SystemSetting.RubberCheckModel rcm = new SystemSetting.RubberCheckModel();
                Dictionary<string, SystemSetting.RubberCheckModel> dict = new Dictionary<string, SystemSetting.RubberCheckModel>();

                // Copies each rubber check entry from the static settings into the OPC model type
                // under the same key. When the static map is null, the dictionary stays empty.
                if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
                {
                    foreach (var item in Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                    {
                        RubberCheckModel rm = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel[item];
                        dict.Add(item, new SystemSetting.RubberCheckModel()
                        {
                            BuckleWeight = rm.BuckleWeight,
                            ExpirationDate = rm.ExpirationDate,
                            Rescan = rm.Rescan,
                        });
                    }
                }

                // 通过静态变量对opc界面参数赋值
                OpcSystemSetting = new SystemSetting()
                {
                    BU_Code = string.Empty,
                    liquidMSection = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.liquidSection,
                    MachineID = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineID,
                    MachineType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineType,
                    MESExist = false,
                    OperatorID = string.Empty,
                    RubberScaleExist = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberScaleExist,
                    RubberSNum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberSNum,
                    ScaleType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScaleType,
                    BlankingWay = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BlankingWay,
                    ScanBarcodeCOM = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                    ChartXYMaximum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum,
                    rubberCheckModel = dict,
                    UseAutomaticControl = true
                };

                // The settings built above force MESExist to false and UseAutomaticControl to
                // true, and turn ScanRubberBarcode into a bool that is true only for exactly "Y"
                // ("y" or "N" give false). ct subscribes to WorkOrderChange before any bindings
                // are made.
                ct = new MSRMachineProcessControl(OpcSystemSetting);                // 人机界面初始化
                ct.WorkOrderChange += ct_WorkOrderChange;
                // Some notify objects are shared by more than one control, such as the master
                // scale and its working-material panel, so both always show the same live values.
                MasterScale.DataContext = ct.HostRealTimeValue;//主料称
                WorkingMaterial1.DataContext = ct.HostRealTimeValue;//主料称
                AssistantScale.DataContext = ct.DeputyRealTimeValue;//辅料称
                WorkingMaterial2.DataContext = ct.DeputyRealTimeValue;//辅料称
                ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;//当前打包工单
                AlarmMsg.DataContext = ct.AlarmNotify;//报警消息显示
                FunBtn.DataContext = ct.MachineParametersNotify;//系统控制按钮
                this.RubberScale.DataContext = ct.RubberMachineParameterNotify;//炭黑料称显示
                GumToMixer.DataContext = ct.RubberMachineParameterNotify;// 胶料秤到密炼机开门指示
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


                if (Common.Mtd.RubberScaleExist == true)
                {
                    // The separate rubber-scale window opens only when more than one screen is
                    // attached. It receives the same mixer, work-order and process-config objects
                    // that this window binds to.
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale rs = new WinRubberScale(1, ct.MixerRealTimeValueNotify,
                                                                   ct.CurrentProcessWorkOrder,
                                                                   ct.RubberMachineParameterNotify,
                                                                   ct.MixerStateNotify,
                                                                   ct.ListRubberMaterialNotifys,
                                                                   ct.TopProcessConfig,
                                                                   ct.CenterProcessConfig,
                                                                   ct.BottomProcessConfig
                                                                   );
                        // Takes the first screen that is not primary and fills its working area.
                        // If none is found, the window opens at its default position and size.
                        var screen = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();     // 取出左边屏幕
                        if (screen != null)
                        {
                            System.Drawing.Rectangle r = screen.WorkingArea;
                            rs.Top = r.Top;
                            rs.Left = r.Left;
                            rs.Width = screen.WorkingArea.Width;    // soc屏幕工作区域的宽度 = 1920，
                            rs.Height = screen.WorkingArea.Height;  // soc屏幕工作区域的高度 = 1020
                        }
                        rs.Show();
                    }

                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// OrderState 2 is the value the schedule colours as Running. Only then is the work order
        /// recorded as the current production; any other state blanks it. The schedule is redrawn
        /// in both cases.
        /// </summary>
        void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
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
        /// Reloads header texts from the application resources, so it must run again after every
        /// language switch.
        /// </summary>
        private void RefreshLanguage()
        {
            MixerPrecessHead.C0Text = Application.Current.FindResource("No").ToString();
            MixerPrecessHead.C1Text = Application.Current.FindResource("ProcessFlow").ToString();
            WorkingMaterial1.BindTitle();
            WorkingMaterial2.BindTitle();
            dgRubberlist.Columns[0].Header = Application.Current.FindResource("MaterialCode").ToString();
            dgRubberlist.Columns[1].Header = Application.Current.FindResource("SettingValue2").ToString();
            dgRubberlist.Columns[2].Header = Application.Current.FindResource("ActualValue").ToString();
            // Header style depends on the length of the localized "ActualValue" text. For example,
            // a 6-character text selects s5, while a 4-character text selects s4.
            if (Application.Current.FindResource("ActualValue").ToString().Length > 4)
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s5");
            else
                dgRubberlist.SetResourceReference(DataGrid.ColumnHeaderStyleProperty, "s4");
        }

        void ms_RefreshSchedule()
        {
            WorkOrderSechdule_Refresh();
        }
        /// <summary>
        /// 刷新工单的排程
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // objs is ignored; the parameter exists only so the method matches the Modbus refresh
            // delegate.
            try
            {
                B_MainForm bm = new B_MainForm();
                System.Data.DataTable dt = bm.GetWorkOrderList();
                // At most six orders are shown: 9 rows give count 6 and 4 rows give 4. WoSchedule
                // must hold at least that many ucWoSchedule children, because rows are matched to
                // children by index.
                int count = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // All rows are blanked first so that leftovers from a longer earlier list
                    // disappear. For example, going from 5 orders to 3 clears rows 4 and 5.
                    for (int index = 0; index < WoSchedule.Children.Count; index++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)WoSchedule.Children[index];
                        uc.C0Text = string.Empty;
                        uc.C1Text = string.Empty;
                        uc.C2Text = string.Empty;
                        uc.BindData();
                    }
                    for (int index = 0; index < count; index++)
                    {
                        ucWoSchedule uc = (ucWoSchedule)WoSchedule.Children[index];
                        uc.C0Text = (index + 1).ToString();
                        uc.C1Text = dt.Rows[index]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[index]["BatchNum"].ToString();
                        // States 3, 2 and 1 map to Finished, Running and Waiting. Any other value
                        // keeps the row's previous colour, because the clearing pass above resets
                        // only the texts.
                        switch (dt.Rows[index]["OrderState"].ToString())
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
                        }
                        uc.BindData();
                    }
                }));

                // Runs outside the Dispatcher call, on whatever thread invoked this refresh, and
                // mirrors the schedule onto the packing-scale control.
                if (Common.Mtd.PackingScaleExist == true)
                {
                    ps.UpdateMixerWorkOrderSchedule();
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add($"上辅机工单排程刷新时，刷新包装秤人机上的密炼机排程");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.上辅机工单排程刷新时);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, not shown, so failures during background refreshes do
                // not open dialogs from worker threads.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.工单排程时);
            }
        }

        /// <summary>
        /// Dispatches on the menu code string. The meaning of obj depends on the code: a
        /// WorkOrderModel, a work order number, or nothing.
        /// </summary>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel wom = (WorkOrderModel)obj;
                    int batch;
                    // TargetBatchNum is read with .Value, so the menu must supply a model where it
                    // is set.
                    if (ct.UpdateWorkOrderBatch(wom.WorkOrderNo, wom.TargetBatchNum.Value, out batch, true))
                    {
                    }
                    break;
                case "StartPacking":
                    // Starts packing for the chosen work order on the packing-scale control, which
                    // exists only when PackingScaleExist is true.
                    ps.UpdatePackingWorkOrder(((WorkOrderModel)obj).WorkOrderNo, false);
                    break;
                case "TankNoChanged":
                    //密炼机切换配方罐，清除当前配方的信息，让当前配方的配比值立即重算 
                    //获得当前工单
                    string strWO = string.Empty;
                    // When the mixer switches formula tank, the current order's formula detail is
                    // reloaded so that ratios are recalculated. Nothing happens when no order is
                    // running.
                    if (ct != null)
                        strWO = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(strWO) && ct != null)
                    {
                        ct.OnUpdateFormulaDetail(strWO);
                    }
                    break;
                case "UserLogin":
                    // After a login, the function buttons and the relay tank values of both scales
                    // are refreshed.
                    FunBtn.SetButtonStatus();
                    MasterScale.ShowRelayTankValue();
                    AssistantScale.ShowRelayTankValue();

                    break;
                case "WorkingParameterChanged":
                    //修改工艺参数前刷新页面的配方配比。
                    if (ct != null)
                    {
                        // obj carries the work order number whose formula detail is reloaded
                        // before its process parameters are edited.
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;

                case "SystemConfig":
                    frm_SystemConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig(OpcSystemSetting);
                    frm_SystemConfig.ShowDialog();
                    break;

                case "SystemConfig2":
                    frm_SystemConfig2 = new frm_SystemConfig2(OpcSystemSetting);
                    frm_SystemConfig2.ShowDialog();
                    break;
                case "ScaleCalibration":

                    // The running flag is false when ct is null and otherwise true only in the
                    // Running state. The real-time value objects are null when ct is null.
                    frm_CalibrationForMitsubishi = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Running ? true : false, ct?.HostRealTimeValue, ct?.DeputyRealTimeValue, ct?.LiquidRealTimeValue);
                    frm_CalibrationForMitsubishi.ShowDialog();
                    break;
                case "FactoryConfig":

                    frm_FactoryConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig(OpcSystemSetting);
                    frm_FactoryConfig.ShowDialog();

                    break;
                case "HelixFillRun":
                    OPC.AutoWeighingSystem.WindowR window = new OPC.AutoWeighingSystem.WindowR(OpcSystemSetting);
                    window.ShowDialog();
                    break;
                case "SuctionSetting":
                    OPC.AutoWeighingSystem.WindowS window2 = new OPC.AutoWeighingSystem.WindowS(OpcSystemSetting);
                    window2.ShowDialog();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates this window's texts first, then passes the menu code to ct so its own bound
        /// texts change too.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
            // usercontrol换语言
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
            // Unloading the main window ends the whole application, including any open
            // rubber-scale window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Asks for confirmation using the A600/A601 resource texts and resets through ct only on
        /// Yes. Exceptions are logged rather than shown.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统Reset时);
            }
        }

        /// <summary>
        /// Passes the auto/manual switch to ct; does nothing before ct exists.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Moves the next queued order ahead. It requires a running current order and a next order,
        /// then asks the operator to confirm. The current order is ended at its current batch (flag
        /// false), and only if ct accepts that are the two orders' sort IDs swapped, the schedule
        /// redrawn and a success message shown.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                // A MachineType app setting of "1" returns without action. A missing setting makes
                // ToString throw, which the catch below reports as a message.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return; //发货机没有上辅机，所以没权限
                B_MainForm bm = new B_MainForm();
                System.Data.DataTable dt = bm.GetNextWorkOrder();

                string strWorkOrderNo1 = string.Empty;
                string strWorkOrderNo2 = string.Empty;
                int curSortid = 0;

                //获得当前工单号
                if (ct != null)
                    strWorkOrderNo1 = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(strWorkOrderNo1))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    strWorkOrderNo2 = dt.Rows[0]["WorkOrderNo"].ToString();
                    // int.Parse throws on an empty or non-numeric SortID; the outer catch then
                    // shows the exception text.
                    curSortid = int.Parse(dt.Rows[0]["SortID"].ToString());
                }
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

                if (ct != null)
                {
                    int trueBatch;
                    if (ct.UpdateWorkOrderBatch(strWorkOrderNo1, ct.CurrentProcessWorkOrder.CurrentBatch, out trueBatch, false))
                    {
                        bm.UpdateSortIDForChaDan(strWorkOrderNo1, strWorkOrderNo2, curSortid);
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
        /// Cuts the running order short. ct closes it at its current batch (flag true), and the
        /// batch count ct reports back is stored as the order's new target before the schedule is
        /// redrawn.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string strWorkOrderNo = string.Empty;
                if (ct != null)
                    strWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(strWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                B_MainForm bm = new B_MainForm();
                if (ct != null)
                {
                    int trueBatch;
                    if (ct.UpdateWorkOrderBatch(strWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out trueBatch, true))
                    {
                        bm.UpdateTargetBatchNum(strWorkOrderNo, trueBatch.ToString());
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
        /// Resets the mixer after a Yes/No confirmation; exceptions go to the mixer-reset error
        /// log.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.密炼机Reset时);
            }
        }

        private void xMenu_MenuExit(object obj)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Opens the manual operation window for the clicked scale only while ct is Running; in any
        /// other state, or before ct exists, the click does nothing.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Running)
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
