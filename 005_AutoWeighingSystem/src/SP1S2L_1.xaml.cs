/*
 * Runs the main screen of a weighing line. On load it styles the panels, starts background loops
 * for the clock and the database check, and fills the work order list. It then builds an OPC-side
 * setting object from the AWS settings and creates the machine controller `ct` from it, binding
 * the screen panels to the controller's notify objects. The work order list is rebuilt from
 * `B_MainForm` whenever the refresh event, the Modbus event, a controller work order change or a
 * batch edit fires. Menu and button handlers call into `ct` or open modal dialogs, and most of
 * them check `ct` for null because only `InitLoadOPC` assigns it.
 */
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using OPC.AutoWeighingSystem;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using SystemSetting = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting;
using AwsSystemSetting = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S2L_1.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S2L_1 : Window
    {
        /// <summary>
        /// 天平控制类
        /// </summary>
        private CustomTemplateEx ct;

        /// <summary>
        /// 系统设置表
        /// </summary>
        private SystemSetting OpcSystemSetting;
        /// <summary>
        /// 称量系统配置主界面
        /// </summary>
        private frm_SystemConfig frm_SystemConfig;
        /// <summary>
        /// 手动界面2
        /// </summary>
        private frm_SystemConfig2 frm_SystemConfig2;
        /// <summary>
        /// 工厂配置界面
        /// </summary>
        private frm_FactoryConfig frm_FactoryConfig;

        /// <summary>
        /// 1500校秤界面
        /// </summary>
        private frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi;
        /// <summary>
        /// Replaced by a new window on every scale click made while the machine is running.
        /// </summary>
        private ManualWindowEx manualWindow;
        public SP1S2L_1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Steps run in order inside one try. If any earlier step throws, e.g. a missing language
        /// resource, the rest are skipped and `ct` is never created.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
               
                this.WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                this.LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;

                // Shows the machine number with a leading "#", e.g. MachineID 3 gives "#3".
                LineNo.Text = "#" + Mtd.MachineID;
                this.RefreshLanguage();

                xMenu.MenuLoad();

                FunBtn.SetButtonStatus();

                // 更新时间
                Task taskTime = new Task(() => {
                    // The loop has no exit condition, so it runs on a pool thread for as long as
                    // the process lives, updating the clock about once a second.
                    while (true)
                    {
                        // The text blocks belong to the UI thread, so each tick is marshalled
                        // there. Invoke is synchronous and blocks the loop until the UI thread
                        // runs it.
                        GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            DateTime time = DateTime.Now;
                            EquipDate.Text = time.ToString("yyyy/MM/dd");
                            EquipTime.Text = time.ToString("HH:mm:ss");
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                taskTime.Start();

                // 订阅更新工单计划
                B_MainForm.RefreshWorkOrder += () =>
                {
                    // The handler is an anonymous lambda, so this subscription cannot be removed
                    // later. Each load adds another handler.
                    WorkOrderSechdule_Refresh();
                };

                //工单刷新
                Task task_wos = new Task(() => {
                    // Fills the list from a worker thread. This is possible because the refresh
                    // method does its own dispatch to the UI thread and does not use `ct`, which
                    // does not exist yet at this point.
                    this.WorkOrderSechdule_Refresh();
                });
                task_wos.Start();

                // 检测数据库连接
                Task taskDBCheck = new Task(() => {
                    // Polls the database every ten seconds. It raises the machine's database alarm
                    // while the connection test fails and clears it once the test succeeds.
                    while (true)
                    {
                        // 检测数据库连接
                        Mtd.TestDBConn();
                        RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        System.Threading.Thread.Sleep(10000);
                    }
                });
                taskDBCheck.Start();

                //载入OPC系统设置
                InitLoadOPC();
                //需要实现Modbus地址功能码刷新轮带订单切换
                try
                {
                    //如果是要实现实时信号自动切换轮带
                    if (Mtd.UseModbusInterface)
                    {
                        //订阅Modbus服务刷新工单信号
                        ModbusServer.CustomFunCodeRefreshWOEvent += this.WorkOrderSechdule_Refresh;
                    }
                }
                catch(Exception ex)
                {
                    // This inner catch keeps a failed Modbus subscription from being reported by
                    // the outer catch. Loading itself has already finished by this point.
                    MessageBox.Show(ex.Message);
                }
                
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

    

        /// <summary>
        /// 使用最新语言环境刷新自定义控件
        /// </summary>
        private void RefreshLanguage()
        {
            // Column headers come from the current resource dictionary. `FindResource` throws if a
            // key is missing, which aborts the rest of `Window_Loaded`.
            LMHead1.C0Text = App.Current.FindResource("TankNo").ToString();
            LMHead1.C1Text = App.Current.FindResource("Stock").ToString();

            WorkingMaterial1.BindTitle();
        }

        /// <summary>
        /// 刷新工单
        /// </summary>
        private void ms_RefreshSchedule()
        {
            // Forwards to the list refresh, using the default null argument.
            WorkOrderSechdule_Refresh();
        }


        /// <summary>
        ///     载入OPC相关设置
        /// </summary>
        private void InitLoadOPC()
        {
            SystemSetting.RubberCheckModel rcm = new SystemSetting.RubberCheckModel();
            // Copies each AWS rubber-check entry under the same key into the OPC model type,
            // carrying only BuckleWeight, ExpirationDate and Rescan. A null source gives an empty
            // dictionary.
            Dictionary<string, SystemSetting.RubberCheckModel> dicRCM = new Dictionary<string, SystemSetting.RubberCheckModel>();
            if(AwsSystemSetting.rubberCheckModel != null)
            {
                RubberCheckModel Rubbercheckmodel;
                foreach (string key in AwsSystemSetting.rubberCheckModel.Keys)
                {
                    Rubbercheckmodel = AwsSystemSetting.rubberCheckModel[key];
                    dicRCM.Add(key, new SystemSetting.RubberCheckModel
                    {
                        BuckleWeight = Rubbercheckmodel.BuckleWeight,
                        ExpirationDate = Rubbercheckmodel.ExpirationDate,
                        Rescan = Rubbercheckmodel.Rescan,
                    });
                }
            }
            // MES and automatic control are fixed off, and the BU code and operator are empty.
            // ScanRubberBarcode becomes true only for the exact string "Y", so "y", "N" or null
            // all give false.
            OpcSystemSetting = new SystemSetting
            {
                BU_Code = "",
                liquidMSection = AwsSystemSetting.liquidSection,
                MachineID = AwsSystemSetting.MachineID,
                MachineType = AwsSystemSetting.MachineType,
                MESExist = false, //不连接MES
                OperatorID = "",
                RubberScaleExist = AwsSystemSetting.RubberScaleExist,
                RubberSNum = AwsSystemSetting.RubberSNum,
                ScaleType = AwsSystemSetting.ScaleType,
                ScanBarcodeCOM = AwsSystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = AwsSystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = AwsSystemSetting.ScanRubberBarcode == "Y" ? true : false,
                rubberCheckModel = dicRCM,
                UseAutomaticControl = false
            };
            //ct 天平模板
            ct = new SP_MLML_Machine(OpcSystemSetting);
            // The work order handler is attached and the panels are bound to ct's notify objects.
            ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
            // These bindings point the panels at the controller's notify objects, so the panels
            // update as the controller changes those objects. They require that `ct` was just
            // created.
            MasterScale.DataContext = ct.HostRealTimeValue;
            WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            HighMixer.DataContext = ct.CurrentWorkOrder;
            ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            AlarmMsg.DataContext = ct.AlarmNotify;
            FunBtn.DataContext = ct.MachineParametersNotify;
            LackMaterialList1.DataContext = ct.MaterialStockNotify;
        }

        /// <summary>
        /// 生产工单更日变化
        /// </summary>
        /// <param name="strWorkOrderNo">工单号</param>
        /// <param name="OrderState">工单状态</param>
        private void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            // State 2 is the state the list colours as Running. Only that state publishes the
            // order number as current production, every other state clears it, and the list is
            // then redrawn.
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
        /// 工单列表刷新
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm baseBll = new B_MainForm();
                DataTable dt = baseBll.GetWorkOrderList();
                // Only the first six rows are shown, e.g. a nine-row table fills six slots and
                // drops the rest.
                int rowCount = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;

                // 重设
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every slot is blanked first so that a shorter list leaves no stale rows. For
                    // example, going from six rows to four leaves slots 5 and 6 empty. The colour
                    // is not reset here.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        uc.C0Text = string.Empty;
                        uc.C1Text = string.Empty;
                        uc.C2Text = string.Empty;
                        uc.BindData();
                    }

                    for (int i = 0; i < rowCount; i++)
                    {
                        UserControls.ucWoSchedule uc = (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        // The first column holds the 1-based position in the list.
                        uc.C0Text = (i + 1).ToString();
                        uc.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        uc.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // "3" means finished, "2" running and "1" waiting. Any other state leaves
                        // the slot with the colour it had from the previous refresh.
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
                        }
                        uc.BindData();
                    }
                }));
            }
            catch (Exception ex)
            {
                // Failures are only logged, with no dialog, because this method also runs from
                // background tasks and events.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Normal);
            }
        }

        /// <summary>
        ///     菜单子页面(refresh on 2019.12.20)
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            // Dispatches on the menu code string. Codes not listed here are ignored.
            switch (MenuCode)
            {
                case "WoBatchChanged":
                    WorkOrderModel model = (WorkOrderModel)obj;
                    // Applies the model's TargetBatchNum to the work order through the controller,
                    // passing true. The result and `originalBatchNum` are not used afterwards.
                    if (ct.UpdateWorkOrderBatch(model.WorkOrderNo, model.TargetBatchNum.Value, out int originalBatchNum, true))
                    {
                    }
                    break;
                case "TankNoChanged":
                    // The formula detail is reloaded only when the controller has a work order in
                    // process. An empty order number does nothing.
                    string currentWONo = string.Empty;
                    if(ct != null)
                        currentWONo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                    if (!string.IsNullOrEmpty(currentWONo))
                    {
                        if(ct != null)
                        {
                            ct.OnUpdateFormulaDetail(currentWONo);
                        }
                    }
                    break;
                case "UserLogin":
                    FunBtn.SetButtonStatus();
                    break;
                case "WorkingParameterChanged":
                    if (ct != null)
                    {
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case "SystemConfig":
                    // Each configuration dialog is created anew and shown modally with the shared
                    // OPC setting object, so this handler waits until the dialog closes.
                    this.frm_SystemConfig = new frm_SystemConfig(this.OpcSystemSetting);
                    this.frm_SystemConfig.ShowDialog();
                    break;
                case "SystemConfig2":
                    this.frm_SystemConfig2 = new frm_SystemConfig2(this.OpcSystemSetting);
                    this.frm_SystemConfig2.ShowDialog();
                    break;
                case "ScaleCalibration":
                    // When `ct` is null, the running flag is false and all three real-time values
                    // are passed as null.
                    this.frm_CalibrationForMitsubishi = new frm_CalibrationForMitsubishi(this.OpcSystemSetting, ct == null ? false : ct.MState == RunningState.Running, ct?.HostRealTimeValue, ct?.DeputyRealTimeValue, ct?.LiquidRealTimeValue);
                    this.frm_CalibrationForMitsubishi.ShowDialog();
                    break;
                case "FactoryConfig":
                    this.frm_FactoryConfig = new frm_FactoryConfig(this.OpcSystemSetting);
                    this.frm_FactoryConfig.ShowDialog();
                    break;
            }
        }

        /// <summary>
        ///     语言更改(refresh on 2019.12.20)
        /// </summary>
        /// <param name="MenuCode"></param>
        /// <param name="obj"></param>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            this.RefreshLanguage();
            string cultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            if (ct != null)
            {
                // The menu code is passed on to the controller as the language change argument.
                ct.OnSystemLanguageChange(MenuCode);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The reset runs only after the user answers Yes, and only when `ct` exists. Exceptions
        /// are logged under the Formula log type.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                //询问用户是否确认进行重置操作
                MessageBoxResult m = MessageBox.Show(App.Current.FindResource("A600").ToString() + "?", App.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (m == MessageBoxResult.Yes)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Formula);
            }
        }

        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }

        /// <summary>
        /// Moves the next work order ahead. It needs a current order in process and at least one
        /// row from `GetNextWorkOrder`, and only the first row is used. It is skipped when the
        /// MachineType app setting is "1". A missing setting makes `ToString` throw, which the
        /// catch shows as a message.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                B_MainForm baseBll = new B_MainForm();
                DataTable dt = baseBll.GetNextWorkOrder();

                string currentWoNo = string.Empty;
                string nextWoNo = string.Empty;
                int currentSeq = 0;

                if (ct != null)
                    currentWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWoNo))
                {
                    MessageBox.Show(App.Current.FindResource("A597").ToString());
                    return;
                }
                if (!(dt.Rows.Count > 0))
                {
                    MessageBox.Show(App.Current.FindResource("A596").ToString());
                    return;
                }

                nextWoNo = dt.Rows[0]["WorkOrderNo"].ToString();
                // `int.Parse` throws on a non-numeric SortID, and the catch reports it.
                currentSeq = int.Parse(dt.Rows[0]["SortID"].ToString());

                MessageBoxResult mbr = MessageBox.Show(App.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mbr == MessageBoxResult.No)
                    return;

                if(ct != null)
                {
                    // The current order is first updated to its current batch with the flag false.
                    // Only if that returns true are the sort IDs swapped, the list redrawn and
                    // success shown.
                    if (ct.UpdateWorkOrderBatch(currentWoNo, ct.CurrentProcessWorkOrder.CurrentBatch, out int errorBatch, false))
                    {
                        // 操作当前工单序号与下一个工单序号
                        baseBll.UpdateSortIDForChaDan(currentWoNo, nextWoNo, currentSeq);
                        WorkOrderSechdule_Refresh();
                        MessageBox.Show(App.Current.FindResource("A599").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ends the current order at its current batch, with the flag true. It has the same
        /// MachineType "1" skip and the same requirement of a current order as the method above.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;

                string currentWoNo = string.Empty;
                if (ct != null)
                    currentWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWoNo))
                {
                    MessageBox.Show(App.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm baseBll = new B_MainForm();
                if(ct != null)
                {
                    if (ct.UpdateWorkOrderBatch(currentWoNo, ct.CurrentProcessWorkOrder.CurrentBatch, out int batchNum, true))
                    {
                        // The batch number returned by the controller is stored as the order's
                        // target batch count.
                        baseBll.UpdateTargetBatchNum(currentWoNo, batchNum.ToString());
                        MessageBox.Show(App.Current.FindResource("A599").ToString());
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
        /// The manual window opens only while the machine is Running. In any other state, or with
        /// no controller, the click does nothing.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if(ct != null)
                {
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

        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {
                    // Exit is allowed only from IDLE or Running; any other state shows A602. When
                    // ct is null, nothing happens.
                    if (ct.MState != RunningState.IDLE && ct.MState != RunningState.Running)
                    {
                        MessageBox.Show(App.Current.FindResource("A602").ToString());
                        return;
                    }
                    MessageBoxResult mbr = MessageBox.Show(App.Current.FindResource("A603").ToString() + "?", App.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mbr != MessageBoxResult.Yes)
                        return;
                    // OPC断开登陆
                    OPCSystemSetting.DisConnectServer();
                    // Shutdown is reached only after `DisConnectServer` returns. If that call
                    // throws, the catch shows the message and the application keeps running.
                    App.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns the parameters with the current work order number, or an empty object when `ct`
        /// is null. On an exception it shows the message and returns null.
        /// </summary>
        private Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                Model.WinLoadParamter paramterInfo = new Model.WinLoadParamter();
                if(ct != null)
                {
                    paramterInfo.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }
                return paramterInfo;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
