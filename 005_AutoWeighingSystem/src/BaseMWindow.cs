/*
 * Provides a templated WPF base window for the weighing system's main screens. The constructor
 * runs the EncryptDogMtd and database-size checks, optionally creates an MQTT client, subscribes
 * to work-order refresh signals and starts a first background load of work orders. OnApplyTemplate
 * then finds the named template parts, binds the work-order, clock and PART_SoftDog grids to
 * shared notify objects, and loads the menu with its permission callbacks. Menu clicks are routed
 * by menu number either to a modal dialog or to the virtual OnMenuAfterMenuClick hook, so derived
 * windows can react to what those dialogs change.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms;
using AutoWeighingSystem.UserControls;
using AutoWeighingSystem.WindowClass;
using Common;
using DataBackupRestore;
using EncryptDogCancel;
using ICMQTT;
using LEDDeviceService;
using ModbusInterface;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using UserAuthority.BLL;
using UserAuthority.Common;
using UserAuthority.DAL;
using UserAuthority.FormsStyle2;
using UserAuthority.Model;

namespace AutoWeighingSystem
{
    /// <summary>
    /// These attributes declare the parts OnApplyTemplate fetches by name. Menu, work-order, clock,
    /// line-number and PART_SoftDog parts are each checked for null before use. PART_BtnGrid must
    /// exist with at least five column definitions whenever both high and low mixer control are
    /// enabled.
    /// </summary>
    [TemplatePart(Name = "PART_Menu", Type = typeof(ucMenu3))]
    [TemplatePart(Name = "PART_WoSchedule", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridTime", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_LineNo", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_SoftDog", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_BtnGrid", Type = typeof(Grid))]
    public class BaseMWindow : Window
    {
        /// <summary>
        /// Holds the six WorkOrderNotify slots that PART_WoSchedule binds to. It is created once in
        /// the constructor and refilled in place by WorkOrderSechdule_Refresh, so the DataContext
        /// set in OnApplyTemplate keeps pointing at the live object.
        /// </summary>
        WoSchedule WoScheduleRealTime;
        /// <summary>
        /// Data context for the PART_GridTime grid, created in the constructor before the template
        /// is applied.
        /// </summary>
        WinDateTime lblDateTime;
        /// <summary>
        /// Stays null unless SystemSetting.IsSendMQTT was true at construction, so derived classes
        /// must check it before use.
        /// </summary>
        protected ICClient icmqttRealTime;
        private ucMenu3 menu;
        private Grid gWorkOrder;
        private Grid gGridTime;
        private Grid gSoftDog;
        private Grid gBtnGrid;
        private TextBlock tbLineNo;
        /// <summary>
        /// Points the default style key at this type so WPF looks up the BaseMWindow style for the
        /// template; without a matching style, every GetTemplateChild call in OnApplyTemplate
        /// returns null.
        /// </summary>
        static BaseMWindow()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseMWindow), new FrameworkPropertyMetadata(typeof(BaseMWindow)));
        }
        /// <summary>
        /// The order matters: WoScheduleRealTime and lblDateTime must exist before the first
        /// refresh task and before OnApplyTemplate binds them. An exception in any step skips the
        /// remaining steps, and the outer catch only shows it in a message box, so the window still
        /// opens with whatever was set up before the failure.
        /// </summary>
        public BaseMWindow()
        {
            try
            {
                // Flags the shared soft-dog notify object as being in its initial load before the
                // check below runs.
                RealTimeSoftDogValue.RealTimeSoftDogNotify.isInitLoad = true;

                EncryptDogMtd SecurityDogMtd = new EncryptDogMtd();
                SecurityDogMtd.AppEncryptDogCheck();

                VerifyDatabaseSize verifyDbSize = new VerifyDatabaseSize();
                verifyDbSize.verifyDatabaseSize();

                if (SystemSetting.IsSendMQTT)
                {
                    // A new GUID on each construction gives every window its own client id; the
                    // broker address and credentials come from MQTTSetting.
                    icmqttRealTime = new ICClient(
                        new ClientOptions()
                        {
                            clientId = Guid.NewGuid().ToString(),
                            IP = MQTTSetting.IP,
                            port = MQTTSetting.port,
                            pwd = MQTTSetting.pwd,
                            uid = MQTTSetting.uid
                        });
                    // Connected is wired with the DisconnectedEventHandler delegate type, so both
                    // events share the same parameterless signature and both handlers only write a
                    // log entry.
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }

                WoScheduleRealTime = new WoSchedule();
                lblDateTime = new WinDateTime();
                // RefreshWorkOrder is static, so this subscription keeps the window reachable for
                // as long as it exists, and every subscribed window refreshes when the event
                // fires. objs stays null on this path, so UptWoBatch is not triggered.
                B_MainForm.RefreshWorkOrder += new B_MainForm.ParamEventArgs(() =>
                {
                    WorkOrderSechdule_Refresh();
                });

                //第一次加载工单
                Task t = new Task(new Action(() =>
                {
                    WorkOrderSechdule_Refresh();
                }));
                // Runs the first load on a thread-pool thread so the database query does not block
                // construction. It may finish before or after OnApplyTemplate; either way the grid
                // binds to the same WoScheduleRealTime object.
                t.Start();

                try
                {
                    // The Modbus subscription has its own try, so a failure here still lets the
                    // process-database step below run.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // Subscribed as a method group, so the event's argument arrives as objs. A
                        // value that converts to true can make the refresh call UptWoBatch.
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                // Process databases are only prepared when automatic or high-mixer control is
                // enabled.
                if (Common.Mtd.UseAutomaticControl || Common.Mtd.UseHighMixerControl) CreateProcessDataBase();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Reads the work-order list and copies up to six rows into the WorkOrderNotify_01 to _06
        /// properties of WoScheduleRealTime by reflection, while rebuilding
        /// RealTimeValue.listWinClassWorkOrderNotifys from the same objects. When objs converts to
        /// true and a row matches the current production order, that row's work-order number and
        /// parsed batch count go to UptWoBatch. Errors are only logged, never shown to the user.
        /// </summary>
        protected void WorkOrderSechdule_Refresh(object objs = null)
        {
            try
            {
                B_MainForm bMainForm = new B_MainForm();
                // The two arguments are passed through unchanged. Whatever the query returns, only
                // the first six rows are used below.
                DataTable dt = bMainForm.GetWorkOrderList(2, 6);

                //刷新窗口显示工单信息
                RealTimeValue.listWinClassWorkOrderNotifys = new ObservableCollection<WindowClass.WorkOrderNotify>();

                // The shared list has already been replaced with a new empty collection, so it
                // only holds entries from this refresh. If WoScheduleRealTime is null, the list
                // stays empty.
                if (WoScheduleRealTime != null)
                {
                    // Dispose is called on the slot object, which is then still used as the target
                    // of the property writes below, because the grid's DataContext refers to this
                    // instance.
                    WoScheduleRealTime.Dispose();
                    Type type = WoScheduleRealTime.GetType();

                    PropertyInfo propertyInf;
                    // Row index 0 fills WorkOrderNotify_01 and index 5 fills WorkOrderNotify_06;
                    // the loop breaks at index 6. With fewer than six rows, the remaining slots
                    // are not written by this loop.
                    for (int i = 0; i < dt.Rows.Count; ++i)
                    {
                        if (i < 6)
                        {
                            propertyInf = null;
                            // The {0:00} format pads to two digits, so i = 0 looks up
                            // "WorkOrderNotify_01" and i = 5 looks up "WorkOrderNotify_06". A slot
                            // property that does not exist is skipped silently.
                            propertyInf = type.GetProperties().FirstOrDefault(x => x.Name == string.Format("WorkOrderNotify_{0:00}", i + 1));
                            if (propertyInf != null)
                            {
                                object oj = propertyInf.GetValue(WoScheduleRealTime);
                                // The cast expects each slot property to hold a
                                // WindowClass.WorkOrderNotify. The object is changed in place
                                // rather than replaced, so the grid keeps referring to it.
                                WindowClass.WorkOrderNotify TempClass = (WindowClass.WorkOrderNotify)oj;
                                TempClass.SerialNo = (i + 1).ToString();
                                TempClass.WorkOrderNo = dt.Rows[i]["WorkOrderNo"].ToString();
                                // FormulaNo is the displayed value: the formula name when
                                // Common.Mtd.ShowFormulaName is set, otherwise the formula code.
                                // Both raw values are kept separately in FormulaCode and
                                // FormulaName.
                                TempClass.FormulaNo = Common.Mtd.ShowFormulaName ? dt.Rows[i]["FormulaName"].ToString() : dt.Rows[i]["FormulaCode"].ToString();
                                TempClass.FormulaCode = dt.Rows[i]["FormulaCode"].ToString();
                                TempClass.FormulaName = dt.Rows[i]["FormulaName"].ToString();
                                // Batch is stored as text and only parsed back with
                                // Convert.ToInt32 when it is passed to UptWoBatch. A non-numeric
                                // BatchNum therefore only matters on that path, where the
                                // exception ends in the log.
                                TempClass.Batch = dt.Rows[i]["BatchNum"].ToString();
                                TempClass.OrderState = dt.Rows[i]["OrderState"].ToString();

                                RealTimeValue.listWinClassWorkOrderNotifys.Add(TempClass);
                                // Only the row of the work order currently in production can
                                // trigger a batch update.
                                if (TempClass.WorkOrderNo == RealTimeValue.currentProductionNotify.WorkOrderNo)
                                {
                                    // objs is null for the first load and for RefreshWorkOrder. A
                                    // caller must pass something Convert.ToBoolean turns into
                                    // true, such as the boolean true or the string "True", to
                                    // request the batch update.
                                    if (objs != null && Convert.ToBoolean(objs))
                                    {
                                        UptWoBatch(TempClass.WorkOrderNo, Convert.ToInt32(TempClass.Batch));
                                    }
                                }
                            }
                        }
                        else { break; }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are written with LogType.LOGIN, as in the process-database task, and
                // nothing is shown on screen.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.LOGIN);
            }
        }
        /// <summary>
        /// Empty hook for derived windows. It receives the work-order number and its batch count,
        /// and runs on whichever thread raised the refresh, not necessarily the UI thread.
        /// </summary>
        public virtual void UptWoBatch(string strWorkOrderNO, int Batch)
        {

        }

        /// <summary>
        /// Called by WPF after the style's template is applied; base.OnApplyTemplate runs first,
        /// then the parts are fetched. Each GetTemplateChild result is cast directly, so a part of
        /// the wrong type throws, and every step after it is skipped and reported in a message box.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                menu = (ucMenu3)this.GetTemplateChild("PART_Menu");
                gWorkOrder = (Grid)this.GetTemplateChild("PART_WoSchedule");
                gGridTime = (Grid)this.GetTemplateChild("PART_GridTime");
                tbLineNo = (TextBlock)this.GetTemplateChild("PART_LineNo");
                gSoftDog = (Grid)this.GetTemplateChild("PART_SoftDog");
                gBtnGrid = (Grid)this.GetTemplateChild("PART_BtnGrid");

                #region 系统角色权限与菜单
                // Menu and permission setup only runs when the template contains PART_Menu. The
                // finger settings are copied into UserAuthority.Common.Mtd before B_Api is created
                // and the menu loads.
                if (menu != null)
                {
                    UserAuthority.Common.Mtd.IsUseFinger = Common.Mtd.IsUseFinger;
                    UserAuthority.Common.Mtd.IsFingerLogin = Common.Mtd.IsFingerLogin;

                    UserApi = new B_Api();
                    // The same SetFormAuth handler is registered for both the check and the init
                    // callbacks, so button permissions are rebuilt in either case.
                    UserApi.SetFormAuthCheckDelegentEvent(new UserAuthority.DAL.D_Api.DelegEvent(SetFormAuth));
                    UserApi.SetFormAuthInitDelegentEvent(new UserAuthority.DAL.D_Api.DelegEvent(SetFormAuth));
                    // Sequence: load the menu, attach the click handler, then adjust item
                    // visibility in OnMenuInitLoad.
                    menu.MenuLoad();
                    menu.MenuClickDeleg += new ucMenu3.MenuClickDelegType(OnMenuClickEvent);
                    OnMenuInitLoad();
                }
                #endregion

                #region 窗口
                if (gWorkOrder != null)
                {
                    // Binds to the object created in the constructor; the refresh fills that
                    // object and never replaces it.
                    gWorkOrder.DataContext = WoScheduleRealTime;
                }
                #region 工厂号
                if (tbLineNo != null)
                {
                    // A MachineID of 3, for example, shows as "#3".
                    tbLineNo.Text = "#" + Common.Mtd.MachineID;
                }
                #endregion
                if (gGridTime != null)
                {
                    gGridTime.DataContext = lblDateTime;
                }
                // Binds to the shared static notify object, so every window displays the same
                // state.
                if (gSoftDog != null) gSoftDog.DataContext = RealTimeSoftDogValue.RealTimeSoftDogNotify;

                // When both high and low mixer control are on, column 3 of PART_BtnGrid shrinks to
                // a 5-pixel gap and column 4 takes the remaining width. This needs PART_BtnGrid
                // present with at least five column definitions.
                if (SystemSetting.UseHighMixerControl && SystemSetting.UseLowMixerControl)
                {
                    gBtnGrid.ColumnDefinitions[3].Width = new GridLength(5, GridUnitType.Pixel);
                    gBtnGrid.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining steps of OnApplyTemplate, while the steps
                // already done stay applied.
                MessageBox.Show(ex.Message);
            }
        }

        #region 用户角色权限1
        /// <summary>
        /// Builds the role dictionary for MainInterfaceRole. UserName is always present; Reset,
        /// Switch and Finish come from the list for menu MI1001 and Middle from the list for
        /// MI1002, each added with value "1" only when found. For example, if MI1001 returns only
        /// Reset and Finish, the dictionary holds UserName, Reset and Finish.
        /// </summary>
        private void SetFormAuth(string[] p)
        {
            try
            {
                B_Api bapi = new B_Api();
                Dictionary<string, string> dicRole = new Dictionary<string, string>();
                //当前登录的用户名称
                dicRole.Add("UserName", UserAuthority.Common.Mtd.UserName);
                List<UserAuthority.Model.AuthModel> frm_AuthList = bapi.GetAuthByMenuNo("MI1001");
                List<UserAuthority.Model.AuthModel> frm_AuthList2 = bapi.GetAuthByMenuNo("MI1002");
                foreach (UserAuthority.Model.AuthModel authModel in frm_AuthList)
                {
                    // AuthNo is trimmed before the comparison, so a padded value such as "Reset "
                    // still matches. Each loop breaks on the first hit, so no key is added twice
                    // and Add cannot throw on a duplicate.
                    if (authModel.AuthNo.Trim() == "Reset")
                    {
                        dicRole.Add("Reset", "1");
                        break;
                    }
                }

                foreach (UserAuthority.Model.AuthModel authModel in frm_AuthList)
                {
                    if (authModel.AuthNo.Trim() == "Switch")
                    {
                        dicRole.Add("Switch", "1");
                        break;
                    }
                }

                foreach (UserAuthority.Model.AuthModel authModel in frm_AuthList)
                {
                    if (authModel.AuthNo.Trim() == "Finish")
                    {
                        dicRole.Add("Finish", "1");
                        break;
                    }
                }

                // Middle is the only permission read from the second menu's list.
                foreach (UserAuthority.Model.AuthModel authModel in frm_AuthList2)
                {
                    if (authModel.AuthNo.Trim() == "Middle")
                    {
                        dicRole.Add("Middle", "1");
                        break;
                    }
                }

                // Called whether or not any permission was found, so derived windows always
                // receive at least the UserName key.
                MainInterfaceRole(dicRole);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// The default does nothing. Overrides should test keys with ContainsKey or TryGetValue,
        /// because a missing permission has no entry at all rather than a "0".
        /// </summary>
        protected virtual void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            //用于主界面设置按钮权限功能界面不要求用
        }
        #endregion

        /// <summary>
        /// The default does nothing. The payload is a WorkOrderModel for batch changes and packing
        /// start, the dialog's string for working-parameter changes, the auth list for
        /// SystemConfig, and null for every other case.
        /// </summary>
        protected virtual void OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum MenuCode, object obj) { }
        /// <summary>
        /// The base version only relabels the menu, so an override that does not call it leaves the
        /// menu in the old language. It runs after the click handler has already set
        /// UserAuthority.Common.Mtd.Language.
        /// </summary>
        protected virtual void OnChangeLanguage(string LanguageCode)
        {
            try
            {
                if (menu != null)
                {
                    menu._changeLanguage(LanguageCode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 菜单响应
        /// <summary>
        /// Assigned only in OnApplyTemplate when PART_Menu exists; otherwise it stays null.
        /// </summary>
        protected B_Api UserApi;
        /// <summary>
        /// Dispatches on the menu number. Most entries open a modal dialog with ShowDialog, so the
        /// handler returns only after the dialog closes; other entries only forward a MenuEnum to
        /// OnMenuAfterMenuClick. Unknown numbers fall through to default and do nothing. Exceptions
        /// are shown in full through ex.ToString, including the stack trace.
        /// </summary>
        private void OnMenuClickEvent(string pMenuNo, List<UserAuthority.Model.AuthModel> pListAuth)//菜单点击
        {
            try
            {
                // Login and logout use this fresh B_Api instance, not UserApi.
                B_Api bapi = new B_Api();
                switch (pMenuNo)
                {
                    case "MI0101":
                        frm_Materials materials = new frm_Materials();
                        materials.ShowDialog();
                        break;
                    case "MI0102":
                        frm_MaterialAndTanks frmmt = new frm_MaterialAndTanks();
                        frmmt.ShowDialog();
                        break;
                    case "MI0103":
                        frm_Formula formula = new frm_Formula();
                        formula.ShowDialog();
                        break;
                    case "MI0104":
                        frm_Groups groups = new frm_Groups();
                        groups.ShowDialog();
                        break;
                    case "MI0105":
                        frm_Shifts shifts = new frm_Shifts();
                        shifts.ShowDialog();
                        break;
                    case "MI0109":
                        frm_FormulaGroup frm_FormulaGroup = new frm_FormulaGroup();
                        frm_FormulaGroup.ShowDialog();
                        break;
                    case "MI0106":
                        // MI0106 logs out and immediately starts a new login, while MI0107 only
                        // logs out.
                        bapi.Logout();
                        bapi.Login();

                        break;
                    case "MI0107":
                        bapi.Logout();
                        break;
                    case "MI0501":
                        UserAuthority.FormsStyle2.frm_UserChangePassword frm_UserChangePassword = new UserAuthority.FormsStyle2.frm_UserChangePassword();
                        frm_UserChangePassword.ShowDialog();
                        break;
                    case "MI0108":
                        // Exit is left to the derived window; this class closes nothing itself.
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.Exit, null);
                        break;
                    case "MI0201":
                        #region 物料条码管理
                        frm_MaterialBarcode materialBarcode = new frm_MaterialBarcode();
                        materialBarcode.ShowDialog();
                        #endregion
                        break;
                    case "MI0202":
                        #region 物料入库
                        frm_TankStorageAdd TankStorageAdd = new frm_TankStorageAdd();
                        // Dialog events are attached before ShowDialog because ShowDialog blocks,
                        // and the events fire while the dialog is still open.
                        TankStorageAdd.FinishStockAdd += () =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.MaterialAndBucket, null);
                        };
                        TankStorageAdd.ShowDialog();
                        #endregion
                        break;
                    case "MI0203":
                        #region 物料出库 
                        frm_BucketStockAdjust BucketStockAdjust = new frm_BucketStockAdjust();
                        BucketStockAdjust.FinishStockAdjust += () =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.MaterialAndBucket, null);
                        };
                        BucketStockAdjust.ShowDialog();
                        #endregion
                        break;
                    case "MI0204":
                        // This item is visible only when Common.Mtd.FoolProofing is set, as
                        // arranged in OnMenuInitLoad.
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.FoolProofing, null);
                        break;
                    case "MI0301":
                        #region 工单维护
                        frm_WorkOrder WorkOrder = new frm_WorkOrder();
                        // The work-order dialog receives the auth list that came with this menu
                        // click.
                        WorkOrder.listAuthModel = pListAuth;
                        WorkOrder.ChangeTargetBatch += (AutoScale.Model.WorkOrderModel pModel) =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.WoBatchChanged, pModel);
                        };
                        WorkOrder.StartPacking += (AutoScale.Model.WorkOrderModel pModel) =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.StartPacking, pModel);
                        };
                        WorkOrder.ShowDialog();
                        #endregion
                        break;
                    case "MI0302":
                        #region 多机组选择
                        frm_MultiTankChoice TankChoice = new frm_MultiTankChoice();
                        TankChoice.AfterModify += () =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.TankNoChanged, null);
                        };
                        TankChoice.ShowDialog();
                        #endregion
                        break;
                    case "MI0303":
                        #region 称参数调整
                        frm_WorkingParameterModify WorkingParameterModify = new frm_WorkingParameterModify();
                        // The string raised by the dialog is passed on unchanged as the payload.
                        WorkingParameterModify.AfterModify += (string s) =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.WorkingParameterChanged, s);
                        };
                        WorkingParameterModify.ShowDialog();
                        #endregion
                        break;
                    case "MI0401":
                        #region 称重记录
                        frm_Rpt_WeighingRecord WeighingRecord = new frm_Rpt_WeighingRecord();
                        WeighingRecord.ShowDialog();
                        #endregion
                        break;
                    case "MI0405":
                        #region 生产配料记录
                        frm_Rpt_WorkOrderBatch ProductionBatching = new frm_Rpt_WorkOrderBatch();
                        ProductionBatching.ShowDialog();
                        #endregion
                        break;
                    case "MI0403":
                        #region 异常记录查询
                        frm_Rpt_ErrorLog ErrorLog = new frm_Rpt_ErrorLog();
                        ErrorLog.ShowDialog();
                        #endregion
                        break;
                    case "MI0407"://物料接收记录
                        #region 物料接收记录
                        frm_Rpt_MaterialConsumption frm_MaterialConsumption = new frm_Rpt_MaterialConsumption();
                        frm_MaterialConsumption.ShowDialog();
                        #endregion
                        break;
                    case "MI0408"://线上原料明细
                        #region 线上原料明细
                        frm_Rpt_MaterialStoring frm_MaterialStoring = new frm_Rpt_MaterialStoring();
                        frm_MaterialStoring.ShowDialog();
                        #endregion
                        break;
                    case "MI0406":
                        #region 称重回滚记录
                        frm_Rpt_WeighingRecheckRecord WeighingRecheckRecord = new frm_Rpt_WeighingRecheckRecord();
                        WeighingRecheckRecord.ShowDialog();
                        #endregion
                        break;
                    case "MI0402":
                        #region 碎片化称重记录
                        frm_Rpt_FractionalWeighingRecord FractionalWeighingRecord = new frm_Rpt_FractionalWeighingRecord();
                        FractionalWeighingRecord.ShowDialog();
                        #endregion
                        break;
                    case "MI0409":
                        #region 数据分析
                        frm_Rpt_DataAnalyse DataAnalyse = new frm_Rpt_DataAnalyse();
                        DataAnalyse.ShowDialog();
                        #endregion
                        break;
                    case "MI0410"://TRS数据记录
                        #region TRS数据记录
                        frm_Rpt_TRSDataRecord frm_TRSDataRecord = new frm_Rpt_TRSDataRecord();
                        frm_TRSDataRecord.ShowDialog();
                        #endregion
                        break;
                    case "MI0411":
                        #region 自动校准记录
                        frm_Rpt_AutoCalibrateRecord AutoCalibrateRecord = new frm_Rpt_AutoCalibrateRecord();
                        AutoCalibrateRecord.ShowDialog();
                        #endregion
                        break;
                    case "MI0412":
                        #region 操作日志
                        frm_Rpt_OperationLog OperationLog = new frm_Rpt_OperationLog();
                        OperationLog.ShowDialog();
                        #endregion
                        break;
                    #region 中文简体
                    // Each language item sets the shared language code first and then calls
                    // OnChangeLanguage with the same culture name, so code that reads
                    // UserAuthority.Common.Mtd.Language during the switch already sees the new
                    // value.
                    case "MI050201":
                        UserAuthority.Common.Mtd.Language = "zh-CN";
                        OnChangeLanguage("zh-CN");
                        break;
                    #endregion
                    #region 中文繁体
                    case "MI050202":
                        UserAuthority.Common.Mtd.Language = "zh-TW";
                        OnChangeLanguage("zh-TW");
                        break;
                    #endregion
                    #region  英文
                    case "MI050203":
                        UserAuthority.Common.Mtd.Language = "en-US";
                        OnChangeLanguage("en-US");
                        break;
                    #endregion
                    #region  印尼
                    case "MI050204":
                        UserAuthority.Common.Mtd.Language = "id-ID";
                        OnChangeLanguage("id-ID");
                        break;
                    #endregion
                    #region  越南
                    case "MI050205":
                        UserAuthority.Common.Mtd.Language = "vi-VN";
                        OnChangeLanguage("vi-VN");
                        break;
                    #endregion
                    #region  泰国
                    case "MI050206":
                        UserAuthority.Common.Mtd.Language = "th-TH";
                        OnChangeLanguage("th-TH");
                        break;
                    #endregion
                    #region 西班牙
                    case "MI050207":
                        UserAuthority.Common.Mtd.Language = "es-ES";
                        OnChangeLanguage("es-ES");
                        break;
                    #endregion                          
                    case "MI051302":
                        UserAuthority.FormsStyle2.frm_UserGroup frm_UserGroup = new UserAuthority.FormsStyle2.frm_UserGroup();
                        frm_UserGroup.ShowDialog();
                        break;
                    case "MI051304":
                        UserAuthority.FormsStyle2.frm_GroupAuthUserWinform frm_GroupAuthUserWinform = new UserAuthority.FormsStyle2.frm_GroupAuthUserWinform();
                        frm_GroupAuthUserWinform.ShowDialog();
                        break;
                    case "MI051301":
                        UserAuthority.FormsStyle2.frm_User frm_User = new UserAuthority.FormsStyle2.frm_User();
                        frm_User.ShowDialog();
                        break;
                    case "MI051303":
                        UserAuthority.FormsStyle2.frm_UserGroupMapping frm_UserGroupMapping = new UserAuthority.FormsStyle2.frm_UserGroupMapping();
                        frm_UserGroupMapping.ShowDialog();
                        break;
                    case "MI051305":
                        // This item is visible only when Common.Mtd.IsUseFinger is set, as
                        // arranged in OnMenuInitLoad.
                        frm_UserFingerManage frm_UserFingerManage = new frm_UserFingerManage();
                        frm_UserFingerManage.ShowDialog();
                        break;
                    case "MI051306":
                        {
                            frm_Init frm_Init = new frm_Init();
                            frm_Init.ShowDialog();
                        }
                        break;
                    case "MI0505":
                        #region 产线产品设置
                        frm_FactoryConfig2 frm = new frm_FactoryConfig2();
                        frm.ShowDialog();
                        #endregion
                        break;
                    case "MI0512":
                        #region 机组绑定通道
                        frm_TanksConfig tanksConfig = new frm_TanksConfig();
                        tanksConfig.AfterModify += () =>
                        {
                            OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.ChannalTankChanged, null);
                        };
                        tanksConfig.ShowDialog();
                        #endregion
                        break;

                    case "MI0508":
                        #region 系统备份与恢复
                        // The backup and history-clear tools are opened with the language taken
                        // from Common.Mtd.Language.
                        PCDataBackRestore SysDataBack = new PCDataBackRestore(Common.Mtd.Language);
                        SysDataBack.ShowDialog();
                        #endregion
                        break;
                    case "MI0509":
                        #region 历史数据清理
                        DBDataClear.DBDataClear dbDataClear = new DBDataClear.DBDataClear(Common.Mtd.Language);
                        dbDataClear.ShowDialog();
                        #endregion
                        break;
                    case "MI0510":
                        #region 报表查看
                        frm_ReportView ViewReport = new frm_ReportView();
                        ViewReport.ShowDialog();
                        #endregion
                        break;
                    case "MI0503":
                        // SystemConfig is the only forwarded item that also passes the auth list.
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.SystemConfig, pListAuth);
                        break;
                    case "MI0504":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.FactoryConfig, null);
                        break;
                    case "MI0506":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.HelixFillRun, null);
                        break;
                    case "MI0507":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.SuctionSetting, null);
                        break;
                    case "MI0511":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.SystemConfig2, null);
                        break;
                    case "MI0514":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.ScaleCalibration, null);
                        break;
                    case "MI0515":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.FactoryScrewConfig, null);
                        break;
                    case "MI0516":
                        #region
                        frm_BucketParamSetting frm_BucketParam = new frm_BucketParamSetting();
                        frm_BucketParam.ShowDialog();
                        #endregion
                        break;
                    case "MI0517":
                        OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum.FactoryFeedingConfig, null);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 初始化用户角色权限
        /// </summary>
        protected void InitRoleAuth()
        {
            // Shows the group-authorisation dialog modally and reports any exception in a message
            // box.
            try
            {
                UserAuthority.FormsStyle2.frm_GroupAuthUserWinform frm_GroupAuthUserWinform = new UserAuthority.FormsStyle2.frm_GroupAuthUserWinform();
                frm_GroupAuthUserWinform.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 初始化系统角色权限
        /// </summary>
        protected void InitReserRoleAuth()
        {
            try
            {
                // Shows the authority library's frm_Init dialog modally, with the same exception
                // handling as InitRoleAuth.
                UserAuthority.FormsStyle2.frm_Init FRIntial = new UserAuthority.FormsStyle2.frm_Init();
                FRIntial.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 初始化窗口菜单
        /// </summary>
        protected void OnMenuInitLoad()
        {
            // Menu items are looked up through B_Api by number, and a null result is left alone.
            // MI051305 follows Common.Mtd.IsUseFinger and MI0204 follows Common.Mtd.FoolProofing.
            // Collapsed removes an item from the layout instead of only hiding it.
            try
            {
                B_Api bapi = new B_Api();
                MenuItem uiMenu = bapi.GetMenu("MI051305");
                if (uiMenu != null)
                {
                    uiMenu.Visibility = Common.Mtd.IsUseFinger ? Visibility.Visible : Visibility.Collapsed;
                }
                MenuItem m = bapi.GetMenu("MI0204");
                if (m != null)
                {
                    m.Visibility = Common.Mtd.FoolProofing ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Becomes true once B_Common reports the January database as created, so later calls on
        /// this instance skip that step. A false result leaves it false, and the next call tries
        /// again.
        /// </summary>
        bool isAdd01 = false;
        /// <summary>
        /// Works the same way for the July database.
        /// </summary>
        bool isAdd07 = false;
        /// <summary>
        /// Holds the name most recently requested from B_Common.
        /// </summary>
        string dbName = string.Empty;
        /// <summary>
        /// Shared by every CreateProcessDataBase call on this window.
        /// </summary>
        B_Common bCommon = new B_Common();
        /// <summary>
        /// Starts the work on a background task and returns at once. The outer catch only sees
        /// failures to start the task; errors inside the task are logged with LogType.LOGIN.
        /// Database names are "AMMWS" followed by a four-digit year and then 0101 or 0701.
        /// </summary>
        public void CreateProcessDataBase()
        {
            try
            {
                Task.Run(() =>
                {
                    try
                    {
                        DateTime dtNow = DateTime.Now;
                        //创建下一年（map上创建下一年的库）
                        DateTime ScriptDateTime1 = new DateTime(dtNow.Year, 01, 01);
                        DateTime ScriptDateTime2 = new DateTime(dtNow.Year, 07, 01);

                        // For a year Y: in mid-December the first branch requests AMMWS(Y+1)0101;
                        // in mid-March the second branch requests AMMWSY0101; between 1 July and 1
                        // December neither January name is requested.
                        if (dtNow > new DateTime(dtNow.Year, 12, 01))
                        {
                            //判断是否已经新建了创建下一年的脚本
                            if (isAdd01 == false)
                            {
                                dbName = "AMMWS" + (dtNow.Year + 1) + "0101";
                                isAdd01 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else if (dtNow < new DateTime(dtNow.Year, 7, 01))
                        {
                            if (isAdd01 == false)
                            {
                                dbName = "AMMWS" + dtNow.Year + "0101";
                                isAdd01 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }

                        // This check is separate from the branches above, so both can fire on one
                        // call. In mid-June both AMMWSY0101 and AMMWSY0701 are requested; in
                        // mid-December it is AMMWS(Y+1)0101 plus AMMWSY0701; in mid-March only the
                        // January name is requested.
                        if (dtNow > new DateTime(dtNow.Year, 6, 01) && dtNow <= new DateTime(dtNow.Year + 1, 1, 1))
                        {
                            if (isAdd07 == false)
                            {
                                dbName = "AMMWS" + dtNow.Year + "0701";
                                isAdd07 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.LOGIN);
                    }
                });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Both MQTT handlers only write a readme log entry, using LogType.ERROR even on success,
        /// and attempt no reconnect here.
        /// </summary>
        private void icmqttSystem_Connected()
        {
            Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接成功" }, Log.LogType.ERROR);
        }
        private void icmqttSystem_Disconnected()
        {
            Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接失败" }, Log.LogType.ERROR);
        }
    }
}
