/*
 * Main-window base class for the weighing system that derived windows build on. Its constructor
 * first runs a database size check. If the Modbus interface is enabled, it subscribes to the
 * Modbus work-order refresh event. If automatic or high-mixer control is on, it starts a
 * background job that creates the half-yearly process-data databases. If MQTT upload is on, it
 * builds an MQTT client whose connect and disconnect events are logged. OnMenuClickEvent maps menu
 * codes either to modal dialogs or, through string keys passed to the virtual OnMenuAfterMenuClick
 * and OnChangeLanguage hooks, to actions the derived window carries out.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using UserAuthority.BLL;
using UserAuthority.Common;
using UserAuthority.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using Newtonsoft.Json;
using ICMQTT;
using AutoWeighingSystem.Forms;
using UserAuthority.FormsStyle2;
using AutoScale.BLL;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.ModbusClass;

namespace AutoWeighingSystem
{
    /// <summary>
    /// Base for the application's windows: it holds the shared startup work, the MQTT client and
    /// the menu dispatch, while the virtual hooks below are left empty for subclasses to fill in.
    /// </summary>
    public class BaseWindow : Window
    {
        /// <summary>
        /// MQTT实时数据通讯对象
        /// </summary>
        protected ICClient icmqttRealTime;

        #region 需要自动生成的数据库配置

        /// <summary>
        /// 增加表是否生成变量01
        /// </summary>
        private bool isAdd01 = false;

        /// <summary>
        ///  增加表是否生成变量07
        /// </summary>
        private bool isAdd07 = false;

        /// <summary>
        /// 数据库名称
        /// </summary>
        private string dbName = string.Empty;

        #endregion
        /// <summary>
        /// B_Common
        /// </summary>
        B_Common bCommon = new B_Common();
        /// <summary>
        /// 基类构造器
        /// </summary>
        public BaseWindow()
        {
            // This outer handler catches whatever the inner handlers do not, such as a failure
            // while reading a setting or building the MQTT client. It shows only the message and
            // ends the constructor, so any later steps are skipped and icmqttRealTime can stay
            // null.
            try
            {
                // The catch below is empty, so a failure in the size check is swallowed silently
                // and startup goes on to the next steps.
                try
                {
                    // Created and used once here; the instance is not kept in a field.
                    VerifyDatabaseSize verifyDatabaseSize = new VerifyDatabaseSize();
                    verifyDatabaseSize.verifyDatabaseSize();
                }
                catch (Exception)
                {
                }

                //modbus控制时添加指令
                try
                {
                    // Reading this setting happens inside the try, so an exception from it goes to
                    // the message box below and does not stop the rest of the constructor.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        // The event is static, so it holds a reference to this window. Every
                        // BaseWindow that is constructed adds its own handler, and each raise
                        // calls the WorkOrderSechdule_Refresh override of every subscribed window.
                        ModbusServer.CustomFunCodeRefreshWOEvent += new ModbusServer.CustomFunCodeRefreshWOArgs(this.WorkOrderSechdule_Refresh);
                    }
                }
                catch (Exception ex)
                {
                    // Shows only the exception message; the constructor then carries on with
                    // database creation and MQTT setup.
                    MessageBox.Show(ex.Message);
                }

                #region 生成自动化配料和高混配料日志表(当年上半年和下半年的数据库)

                // Either control mode is enough to need the process-data databases.
                if (Common.Mtd.UseAutomaticControl || Common.Mtd.UseHighMixerControl)
                {
                    // Returns almost at once, because the work runs on a thread-pool task. The
                    // database may therefore still be under creation when the constructor
                    // finishes.
                    CreateProcessDataBase();


                }

                #endregion

                #region 初始化MQTT通讯相关/订阅MQTT对象

                //判断是否启用MQTT实时上传数据，以进行初始化
                if (SystemSetting.IsSendMQTT)
                {
                    //初始化MQTT_Client
                    this.icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = MQTTSetting.IP,
                        port = MQTTSetting.port,
                        pwd = MQTTSetting.pwd,
                        uid = MQTTSetting.uid
                    });
                    //断开服务器事件
                    this.icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    // 连接服务器事件
                    this.icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Reached when an exception escapes the inner handlers. With MQTT enabled,
                // icmqttRealTime is then left null or without its event handlers.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 工单进度刷新函数
        /// </summary>
        public virtual void WorkOrderSechdule_Refresh(object objs = null)
        {
        }

        /// <summary>
        /// 菜单栏点击完成事件函数
        /// </summary>
        /// <param name="MenuCode">菜单编号</param>
        /// <param name="obj">输入参数</param>
        protected virtual void OnMenuAfterMenuClick(string MenuCode, object obj)
        {
        }

        /// <summary>
        /// 菜单栏切换语言函数
        /// </summary>
        /// <param name="LanguageCode">语言编码</param>
        protected virtual void OnChangeLanguage(string LanguageCode)
        {
        }

        /// <summary>
        /// 菜单权限点击函数
        /// </summary>
        /// <param name="pMenuNo">菜单编号</param>
        /// <param name="pListAuth">操作权限列表</param>
        protected virtual void OnMenuClickEvent(string pMenuNo, List<AuthModel> pListAuth)
        {
            // Any exception from building or showing a dialog, or from an override called here, is
            // shown in full with its stack trace via ToString, unlike the constructor, which shows
            // only Message.
            try
            {
                // Created on every menu click, although only the switch-user (MI0106) and logout
                // (MI0107) cases use it.
                B_Api bApi = new B_Api();
                // Menu codes are grouped by prefix: MI01 file, MI02 storage, MI03 production, MI04
                // reports, MI0502xx language, MI0513xx user authority, and other MI05 codes for
                // settings. A code with no case does nothing. Cases either open a modal dialog, or
                // pass a string key to OnMenuAfterMenuClick for the derived window to act on.
                switch (pMenuNo)
                {
                    #region 文件

                    //字料管理
                    case "MI0101":
                        // ShowDialog is modal, so this method, and the menu click that called it,
                        // does not return until the form is closed.
                        var frm_Materials = new frm_Materials();
                        frm_Materials.ShowDialog();
                        break;
                    //字料罐对照表
                    case "MI0102":
                        var frm_MaterialAndTanks = new frm_MaterialAndTanks();
                        frm_MaterialAndTanks.ShowDialog();
                        break;
                    //配方管理
                    case "MI0103":
                        var frm_Formula = new frm_Formula();
                        frm_Formula.ShowDialog();
                        break;
                    //组别管理
                    case "MI0104":
                        var frm_Groups = new frm_Groups();
                        frm_Groups.ShowDialog();
                        break;
                    //班别管理
                    case "MI0105":
                        var frm_Shifts = new frm_Shifts();
                        frm_Shifts.ShowDialog();
                        break;
                    //直接以配方编号配料
                    case "MI0109":
                        var frm_FormulaGroup = new frm_FormulaGroup();
                        frm_FormulaGroup.ShowDialog();
                        break;
                    //切换用户
                    case "MI0106":
                        // Logout runs before Login, so the current session is ended before the
                        // login prompt for the next user.
                        bApi.Logout();
                        bApi.Login();
                        break;
                    //退出
                    case "MI0107":
                        // Only ends the session; closing the application is the separate MI0108
                        // case, handled by the derived window through the "Exit" key.
                        bApi.Logout();
                        break;
                    case "MI0501":
                        // Full namespace given because this form comes from the UserAuthority
                        // style-2 forms, not the local Forms namespace.
                        var userChangePassword = new UserAuthority.FormsStyle2.frm_UserChangePassword();
                        userChangePassword.ShowDialog();
                        break;
                    case "MI0108":
                        // No dialog is opened; the derived window's override decides what "Exit"
                        // does.
                        this.OnMenuAfterMenuClick("Exit", null);
                        break;
                    #endregion

                    #region 入库

                    //检斤入库(条码)
                    case "MI0201":
                        var frm_MaterialBarcode = new frm_MaterialBarcode();
                        frm_MaterialBarcode.ShowDialog();
                        break;

                    //添加字料
                    case "MI0202":
                        var frm_TankStorageAdd = new frm_TankStorageAdd();
                        // The handler must be attached before ShowDialog, because ShowDialog
                        // blocks until the form closes. The stock-adjust case below uses the same
                        // "MaterialAndBucket" key, so the derived window refreshes the same view
                        // for both.
                        frm_TankStorageAdd.FinishStockAdd += delegate()
                        {
                            OnMenuAfterMenuClick("MaterialAndBucket", null);
                        };
                        frm_TankStorageAdd.ShowDialog();
                        break;

                    //字料罐调库
                    case "MI0203":
                        var frm_BucketStockAdjust = new frm_BucketStockAdjust();


                        // Same pattern as stock add: the form's completion event is forwarded as
                        // "MaterialAndBucket" with no payload.
                        frm_BucketStockAdjust.FinishStockAdjust += delegate()
                        {
                            OnMenuAfterMenuClick("MaterialAndBucket", null);
                        };

                        frm_BucketStockAdjust.ShowDialog();
                        break;
                    //防呆工单
                    case "MI0204":
                        // Only forwards a key; the derived window opens or shows the fool-proofing
                        // work order itself.
                        OnMenuAfterMenuClick("FoolProofing", null);
                        break;
                    #endregion

                    #region 生产

                    //工单进度
                    case "MI0301":
                        frm_WorkOrder frmWorkOrder = new frm_WorkOrder();
                        // The caller's permission list is handed to the form before it is shown,
                        // so the form can act on the logged-in user's rights.
                        frmWorkOrder.listAuthModel = pListAuth;
                        // Each event forwards the WorkOrderModel it receives as the obj argument.
                        // The derived override must use the key to tell a batch change
                        // ("WoBatchChanged") from a packing start ("StartPacking").
                        frmWorkOrder.ChangeTargetBatch += delegate (WorkOrderModel workOrderModel)
                        {
                            OnMenuAfterMenuClick("WoBatchChanged", workOrderModel);
                        };
                        frmWorkOrder.StartPacking += delegate (WorkOrderModel workOrderModel)
                        {
                            OnMenuAfterMenuClick("StartPacking", workOrderModel);
                        };

                        frmWorkOrder.ShowDialog();
                        break;

                    //换罐配料
                    case "MI0302":
                        var frm_MultiTankChoice = new frm_MultiTankChoice();
                        // Fired by the form after the tank choice changes; the derived window is
                        // told through "TankNoChanged".
                        frm_MultiTankChoice.AfterModify += delegate()
                        {
                            OnMenuAfterMenuClick("TankNoChanged", null);
                        };

                        frm_MultiTankChoice.ShowDialog();
                        break;
                    //称重参数修改
                    case "MI0303":
                        var frm_WorkingParameterModify = new frm_WorkingParameterModify();
                        // This event carries a string, which is forwarded unchanged as obj under
                        // "WorkingParameterChanged".
                        frm_WorkingParameterModify.AfterModify += delegate (string s)
                        {
                            OnMenuAfterMenuClick("WorkingParameterChanged", s);
                        };
                        frm_WorkingParameterModify.ShowDialog();
                        break;
                    #endregion

                    #region 报表

                    //称重记录
                    case "MI0401":
                        // The report cases from here to MI0412 only open their report forms
                        // modally. None subscribes to events or passes data.
                        var frm_Rpt_WeighingRecord = new frm_Rpt_WeighingRecord();
                        frm_Rpt_WeighingRecord.ShowDialog();
                        break;
                    //生产配料记录表
                    case "MI0405":
                        var frm_Rpt_WorkOrderBatch = new frm_Rpt_WorkOrderBatch();
                        frm_Rpt_WorkOrderBatch.ShowDialog();
                        break;

                    //异常记录表
                    case "MI0403":
                        var frm_Rpt_ErrorLog = new frm_Rpt_ErrorLog();
                        frm_Rpt_ErrorLog.ShowDialog();
                        break;
                    //原料消耗统计
                    case "MI0407":
                        var frm_Rpt_MaterialConsumption = new frm_Rpt_MaterialConsumption();
                        frm_Rpt_MaterialConsumption.ShowDialog();
                        break;
                    //原料入库统计
                    case "MI0408":
                        var frm_Rpt_MaterialStoring = new frm_Rpt_MaterialStoring();
                        frm_Rpt_MaterialStoring.ShowDialog();
                        break;
                    //称重复检记录
                    case "MI0406":
                        var frm_Rpt_WeighingRecheckRecord = new frm_Rpt_WeighingRecheckRecord();
                        frm_Rpt_WeighingRecheckRecord.ShowDialog();
                        break;
                    //零散投料记录
                    case "MI0402":
                        var frm_Rpt_FractionalWeighingRecord = new frm_Rpt_FractionalWeighingRecord();
                        frm_Rpt_FractionalWeighingRecord.ShowDialog();
                        break;
                    //数据统计分析表
                    case "MI0409":
                        var frm_Rpt_DataAnalyse = new frm_Rpt_DataAnalyse();
                        frm_Rpt_DataAnalyse.ShowDialog();
                        break;
                    //功能数据表
                    case "MI0410":
                        var frm_Rpt_TRSDataRecord = new frm_Rpt_TRSDataRecord();
                        frm_Rpt_TRSDataRecord.ShowDialog();
                        break;
                    //自动校称记录表
                    case "MI0411":
                        var frm_Rpt_AutoCalibrateRecord = new frm_Rpt_AutoCalibrateRecord();
                        frm_Rpt_AutoCalibrateRecord.ShowDialog();
                        break;
                    //操作日志表
                    case "MI0412":
                        var frm_Rpt_OperationLog = new frm_Rpt_OperationLog();
                        frm_Rpt_OperationLog.ShowDialog();
                        break;
                    #endregion

                    #region 语言设置
                    //多语言菜单点击事件
                    //1)	中文简体
                    case "MI050201":
                        // The global language is set before the hook runs, so an override of
                        // OnChangeLanguage that reads Mtd.Language already sees the new culture
                        // name. The six cases below follow the same two steps with their own
                        // culture codes.
                        UserAuthority.Common.Mtd.Language = "zh-CN";
                        OnChangeLanguage("zh-CN");
                        break;
                    //2)	中文繁体
                    case "MI050202":
                        UserAuthority.Common.Mtd.Language = "zh-TW";
                        OnChangeLanguage("zh-TW");
                        break;
                    //3)	英语
                    case "MI050203":
                        UserAuthority.Common.Mtd.Language = "en-US";
                        OnChangeLanguage("en-US");
                        break;
                    //4)	印尼语
                    case "MI050204":
                        UserAuthority.Common.Mtd.Language = "id-ID";
                        OnChangeLanguage("id-ID");
                        break;
                    //5)	越南语
                    case "MI050205":
                        UserAuthority.Common.Mtd.Language = "vi-VN";
                        OnChangeLanguage("vi-VN");
                        break;
                    //6)	泰国语
                    case "MI050206":
                        UserAuthority.Common.Mtd.Language = "th-TH";
                        OnChangeLanguage("th-TH");
                        break;
                    //7)	西班牙语
                    case "MI050207":
                        UserAuthority.Common.Mtd.Language = "es-ES";
                        OnChangeLanguage("es-ES");
                        break;
                    #endregion

                    #region 权限管理

                    //用户组信息
                    case "MI051302":
                        // The user-authority cases open forms from the UserAuthority library. None
                        // of them passes data in or subscribes to events.
                        var userGroup = new UserAuthority.FormsStyle2.frm_UserGroup();
                        userGroup.ShowDialog();
                        break;
                    //用户组权限
                    case "MI051304":
                        var groupUserAuth = new UserAuthority.FormsStyle2.frm_GroupAuthUserWinform();
                        groupUserAuth.ShowDialog();
                        break;
                    //用户信息
                    case "MI051301":
                        var user = new UserAuthority.FormsStyle2.frm_User();
                        user.ShowDialog();
                        break;
                    //用户组映射关系
                    case "MI051303":
                        var UserGroupMapping = new UserAuthority.FormsStyle2.frm_UserGroupMapping();
                        UserGroupMapping.ShowDialog();
                        break;
                    //用户指纹管理
                    case "MI051305":
                        var userFingerManage = new UserAuthority.FormsStyle2.frm_UserFingerManage();
                        userFingerManage.ShowDialog();
                        break;
                    // Opens the same form as InitReserRoleAuth below.
                    case "MI051306":
                        var frm_Init = new UserAuthority.FormsStyle2.frm_Init();
                        frm_Init.ShowDialog();
                        break;
                    #endregion

                    #region 设置

                    //工厂配置
                    case "MI0505":
                        // Opens frm_FactoryConfig2, while MI0504 ("FactoryConfig") is passed on to
                        // the derived window instead.
                        var frm_FactoryConfig = new frm_FactoryConfig2();
                        frm_FactoryConfig.ShowDialog();
                        break;
                    //字料罐参数设置
                    case "MI0512":
                        var frm_TanksConfig = new frm_TanksConfig();
                        frm_TanksConfig.ShowDialog();
                        break;
                    //数据备份还原
                    case "MI0508":
                        // The current language is passed in through the constructor, so the backup
                        // form starts in that language.
                        var pcbak = new DataBackupRestore.PCDataBackRestore(Common.Mtd.Language);
                        pcbak.ShowDialog();
                        break;
                    //清空数据
                    case "MI0509":
                        var dbClear = new DBDataClear.DBDataClear(Common.Mtd.Language);
                        dbClear.ShowDialog();
                        break;
                    //报表模板设定
                    case "MI0510":
                        var rptViews = new frm_ReportView();
                        rptViews.ShowDialog();
                        break;

                    //系统参数
                    case "MI0503":
                        // The only settings key that passes the permission list as obj; the other
                        // forwarded settings keys pass null.
                        OnMenuAfterMenuClick("SystemConfig", pListAuth);
                        break;

                    //工厂设置
                    case "MI0504":
                        OnMenuAfterMenuClick("FactoryConfig", null);
                        break;
                    //螺旋清理
                    case "MI0506":
                        OnMenuAfterMenuClick("HelixFillRun", null);
                        break;
                    //抽料设置
                    case "MI0507":
                        OnMenuAfterMenuClick("SuctionSetting", null);
                        break;
                    //AGV配置
                    case "MI0511":
                        OnMenuAfterMenuClick("SystemConfig2", null);
                        break;
                    //校称界面(称台校称）
                    case "MI0514":
                        OnMenuAfterMenuClick("ScaleCalibration", null);
                        break;
                    //校称界面(螺旋校称）
                    case "MI0515":
                        OnMenuAfterMenuClick("FactoryScrewConfig", null);
                        break;
                    //校称界面(斗秤参数校称）
                    case "MI0516":
                        // Unlike the other calibration entries, which forward a key, this one
                        // opens its form here.
                        var bucketScale = new frm_BucketParamSetting();
                        bucketScale.ShowDialog();
                        break;
                    //校称界面(通用工厂联动模式）
                    case "MI0517":
                        OnMenuAfterMenuClick("FactoryFeedingConfig", null);
                        break;
                        #endregion
                }

            }
            catch (Exception ex)
            {
                // The full exception text, with stack trace, is shown to the user, and the menu
                // click then ends normally.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 主界面显示权限控制
        /// </summary>
        /// <param name="dicRole"></param>
        protected virtual void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
        }

        /// <summary>
        /// 初始化角色资源权限
        /// </summary>
        protected void InitRoleAuth()
        {
            // Opens the same group-authority form as menu code MI051304, for use by derived
            // windows outside the menu.
            try
            {
                var frmInitRoleAuth = new UserAuthority.FormsStyle2.frm_GroupAuthUserWinform();
                // Modal, so the calling code continues only after the form is closed.
                frmInitRoleAuth.ShowDialog();
            }
            catch (Exception ex)
            {
                // An exception is shown in full and not rethrown, so callers cannot tell that the
                // form failed.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the same initialisation form as menu code MI051306, with the same show-and-report
        /// pattern as InitRoleAuth.
        /// </summary>
        protected void InitReserRoleAuth()
        {
            try
            {
                var frmInitRoleAuth = new UserAuthority.FormsStyle2.frm_Init();
                // Modal: the caller resumes only after the form is closed.
                frmInitRoleAuth.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors are shown with their stack trace and not rethrown.
                MessageBox.Show(ex.ToString());
            }
        }

        #region 增加每年7月和次年1月的表
        /// <summary>
        /// 增加下半年的过程数据表
        /// </summary>
        public void CreateProcessDataBase()
        {
            // This try covers only starting the task; exceptions inside the task reach the inner
            // catch and are logged as table-structure errors. The isAdd01 and isAdd07 flags and
            // dbName are instance fields, so each new window starts with both flags false and
            // checks again. A flag becomes true only when B_Common.CreateProcessDataBase returns
            // true, so a false result leaves it clear for the next call.
            try
            {
                //开启上下半年创建过程评析数据库表(线程)
                System.Threading.Tasks.Task.Run(() =>
                {
                    // Worked dates: on 15 March 2024 only the "before 1 July" branch matches,
                    // giving AMMWS20240101. On 15 June 2024 both AMMWS20240101 and AMMWS20240701
                    // are made. On 1 September 2024 only AMMWS20240701 is made. From 1 December
                    // after midnight, AMMWS20250101 for the coming year is made together with
                    // AMMWS20240701. Both January branches share isAdd01, so an instance makes at
                    // most one January database.
                    try
                    {
                        //记录当前时间
                        DateTime dateTime = DateTime.Now;
                        //今年1月1日
                        DateTime janDate = new DateTime(dateTime.Year, 1, 1);
                        //今年7月1日
                        DateTime julDate = new DateTime(dateTime.Year, 7, 1);

                        //当前时间是否在12月1日之后(额外创建明年1月1日的表)
                        if (dateTime > new DateTime(dateTime.Year, 12, 1))
                        {
                            //创建一下数据库
                            if (!isAdd01)
                            {
                                //创建数据库名称
                                dbName = "AMMWS" + (dateTime.Year + 1).ToString() + "0101";
                                //创建数据库
                                isAdd01 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }//当前时间是否在7月1日之前
                        else if (dateTime < new DateTime(dateTime.Year, 7, 1))
                        {
                            //当前时间是否生成过今年1月1日的数据库
                            if (!isAdd01)
                            {
                                //创建数据库名称
                                dbName = "AMMWS" + dateTime.Year.ToString() + "0101";
                                //创建数据库
                                isAdd01 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else { }//当前时间在7月1日之后和12月1日之前时,不创建1月的数据库

                        //当前时间是否在6月1日之后
                        if (dateTime > new DateTime(dateTime.Year, 6, 1) && dateTime <= new DateTime(dateTime.Year + 1, 1, 1))
                        {
                            //今年是否生成过7月1日的数据库
                            if (!isAdd07)
                            {
                                //根据年月生成数据库
                                dbName = "AMMWS" + dateTime.Year.ToString() + "0701";
                                //创建数据库
                                isAdd07 = bCommon.CreateProcessDataBase(dbName);
                            }
                        }
                        else { }//当前时间在6月1日之前不生成7月的表

                    }
                    catch (Exception ex)
                    {
                        //写错误日志
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.表结构异常日志);
                    }
                });
            }
            catch (Exception ex)
            {
                //写错误日志
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.错误日志);
            }
        }

        #endregion

        #region MQTT服务器方法(暂时只记录实时数据)

        //连接服务器事件
        private void icmqttSystem_Connected()
        {
            //记录日志
            global::Common.Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接成功" }, Common.Log.LogType.错误日志);
        }

        //断开服务器事件
        private void icmqttSystem_Disconnected()
        {
            //记录日志
            global::Common.Log.GetIns().WriteReadmeLog(new List<string>() { "MQTT连接失败" }, Common.Log.LogType.错误日志);
        }

        #endregion
    }
}
