/*
 * Runs the main screen of one weighing machine and keeps it in step with the machine object `ct`
 * and the database. On load it starts three background loops: a one-second clock, a one-time
 * work-order schedule refresh, and a ten-second database check that sets an alarm flag. It then
 * builds `ct` in `InitLoadOPC` and binds the screen's panels to its notify objects. Menu and
 * function-button handlers forward user actions to `ct` and to `B_MainForm`. Work-order changes
 * raised by `ct`, by the BLL's static `RefreshWorkOrder` event or by the Modbus server all end in
 * `WorkOrderSechdule_Refresh`, which redraws at most six schedule rows on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;

namespace AutoWeighingSystem
{
    /// <summary>
    /// SP1S1L_1.xaml 的交互逻辑
    /// </summary>
    public partial class SP1S1L_1 : Window
    {
        /// <summary>
        /// Stays null until `InitLoadOPC` assigns it. Most handlers test it against null first, so
        /// clicks arriving before that point do nothing.
        /// </summary>
        OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx ct = null;
        /// <summary>
        /// Built once in `InitLoadOPC`. The same instance is handed to every configuration dialog
        /// and to the manual window, so it is null if those open before loading finishes.
        /// </summary>
        OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting OpcSystemSetting = null;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig frm_SystemConfig = null;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2 frm_SystemConfig2 = null;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig frm_FactoryConfig = null;
        OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi frm_CalibrationForMitsubishi = null;
        /// <summary>
        /// Replaced with a new window on each permitted scale click.
        /// </summary>
        OPC.AutoWeighingSystem.ManualWindowEx manualWindow = null;
        public SP1S1L_1()
        {
            InitializeComponent();
        }

        #region Window事件

        /// <summary>
        /// Runs the startup steps in order. An exception anywhere in the outer try shows its
        /// message and skips every later step. For example, a failure in `InitLoadOPC` means the
        /// Modbus handler is never subscribed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WO6.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                this.LM13.TbStyle = UserControls.uc.UserControlStyles.DownSide;
                LineNo.Text = "#" + Common.Mtd.MachineID;

                #region ucMenu初始化加载
                RefreshLanguage();
                this.xMenu.MenuLoad();
                this.FunBtn.SetButtonStatus();
                #endregion ucMenu初始化加载

                #region Task 加载
                // Loops for the life of the process. `Dispatcher.Invoke` is needed because the
                // text blocks belong to the UI thread. `Invoke` waits for the update, so each tick
                // is one UI update followed by a one-second sleep.
                Task TimerDisplayTask = new Task(new Action(() =>
                {
                    while (true)
                    {
                        this.GridTime.Dispatcher.Invoke(new Action(() =>
                        {
                            var dtserver = DateTime.Now;
                            EquipDate.Text = dtserver.ToString("yyyy/MM/dd");
                            EquipTime.Text = dtserver.ToString("HH:mm:ss");
                        }));
                        Thread.Sleep(1000);
                    }
                }));
                TimerDisplayTask.Start();

                // The BLL's static event can fire from any thread. That is harmless here because
                // `WorkOrderSechdule_Refresh` marshals its UI work itself.
                AutoScale.BLL.AWS.B_MainForm.RefreshWorkOrder += new AutoScale.BLL.AWS.B_MainForm.ParamEventArgs(() =>
                {
                    this.WorkOrderSechdule_Refresh();  //刷新生产工单
                });
                // Runs the first schedule refresh on a pool task, so the load handler does not
                // wait for the database query.
                Action action = () =>
                {
                    this.WorkOrderSechdule_Refresh();   //刷新生产工单
                };
                Task task = new Task(action);
                task.Start();

                // Every ten seconds this calls `TestDBConn`, then reads `DatabaseConnectionOK`.
                // The alarm flag is the negation, so it is true while the connection is reported
                // as down.
                Task CheckDBTask = new Task(new Action(() =>
                {
                    while (true)
                    {
                        Common.Mtd.TestDBConn();
                        Business.Common.SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        Thread.Sleep(10000);
                    }
                }));
                CheckDBTask.Start();
                // Called after the background tasks start. None of those tasks read `ct`, so their
                // order relative to it does not matter.
                InitLoadOPC();
                #endregion Task 加载

                #region 手自动事件
                try
                {
                    // The subscription only happens when the Modbus interface is enabled. Its own
                    // try keeps a failure here from being reported by the outer catch.
                    if (Common.Mtd.UseModbusInterface)
                    {
                        Business.Common.ModbusClass.ModbusServer.CustomFunCodeRefreshWOEvent += WorkOrderSechdule_Refresh;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                #endregion 手自动事件
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads the column titles by resource key from application resources. `FindResource`
        /// throws if a key is missing. Runs at load and again on every language change.
        /// </summary>
        private void RefreshLanguage()
        {
            this.LMHead1.C0Text = Application.Current.FindResource("TankNo").ToString();
            this.LMHead1.C1Text = Application.Current.FindResource("Stock").ToString();
            this.WorkingMaterial1.BindTitle();
        }

        /// <summary>
        /// 刷新生产工单
        /// </summary>
        private void ms_RefreshSchedule()
        {
            this.WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// Copies the business-layer settings into a new OPC-layer settings object and creates the
        /// machine from it. `ct` stays null if this throws.
        /// </summary>
        private void InitLoadOPC()
        {
            //配方规格设置的药品追溯码有效期
            Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> rubberModels =
            new Dictionary<string, OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
            // A null source leaves `rubberModels` empty rather than null, so the machine always
            // receives a dictionary.
            if (Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
            {
                foreach (string key in Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                {
                    var rubberCheck = Business.Common.SystemClass.SystemSetting.rubberCheckModel[key];
                    // Each entry is rebuilt as a new OPC-side model with only these three fields,
                    // under the same key.
                    rubberModels.Add(key, new OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel
                    {
                        BuckleWeight = rubberCheck.BuckleWeight,
                        ExpirationDate = rubberCheck.ExpirationDate,
                        Rescan = rubberCheck.Rescan
                    });
                }
            }
            
            // `BU_Code` and `OperatorID` are fixed to empty, and `MESExist` and
            // `UseAutomaticControl` to false, whatever the business settings hold.
            // `ScanRubberBarcode` becomes true only for the exact string "Y", so "y" or "N" give
            // false.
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
                ScaleType = Business.Common.SystemClass.SystemSetting.ScaleType,
                ScanBarcodeCOM = Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                ScanGeneralBarcode = Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                ScanRubberBarcode = Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                rubberCheckModel = rubberModels,
                UseAutomaticControl = false
            };
            // The concrete machine is created here and held through the base type, so the rest of
            // the window uses only base-type members.
            ct = new OPC.AutoWeighingSystem.Business.CustomMachine.SP_ML_Machine(OpcSystemSetting);

            // Subscribed before the bindings below, so order changes reach this window from here
            // on.
            ct.WorkOrderChange += new OPC.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);

            // `MasterScale` and `WorkingMaterial1` share one real-time object, so both show the
            // same host values.
            MasterScale.DataContext = ct.HostRealTimeValue;
            WorkingMaterial1.DataContext = ct.HostRealTimeValue;
            ucCurrentWorkOrderBatch.DataContext = ct.CurrentWorkOrder;
            AlarmMsg.DataContext = ct.AlarmNotify;
            FunBtn.DataContext = ct.MachineParametersNotify;
            LackMaterialList1.DataContext = ct.MaterialStockNotify;
        }

        /// <summary>
        /// State 2 is the value `WorkOrderSechdule_Refresh` colours as Running. Only then is the
        /// order number published. Any other state clears it, and the schedule is redrawn in both
        /// cases.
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
            this.WorkOrderSechdule_Refresh();
        }

        /// <summary>
        /// 刷新生产工单
        /// </summary>
        private void WorkOrderSechdule_Refresh(object objs = null)
        {
            // Errors from the query or the UI update are written to the log instead of shown, so a
            // failed refresh leaves the rows as they were when it stopped.
            try
            {
                AutoScale.BLL.AWS.B_MainForm bll = new AutoScale.BLL.AWS.B_MainForm();
                // The query runs on the calling thread, which may be a background task. Only the
                // control updates below are marshalled.
                DataTable dt = bll.GetWorkOrderList();

                // Caps the rows shown at six, for example nine rows give 6 and four rows give 4.
                // `WoSchedule` must hold at least that many children, all of type `ucWoSchedule`,
                // or the index or cast fails.
                int Count = dt.Rows.Count > 6 ? 6 : dt.Rows.Count;
                WoSchedule.Dispatcher.Invoke(new Action(() =>
                {
                    // Every row is blanked first so that a shorter list leaves no stale entries.
                    // For example, six rows followed by two leaves rows three to six empty.
                    for (int i = 0; i < WoSchedule.Children.Count; i++)
                    {
                        UserControls.ucWoSchedule wo =
                            (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        wo.C0Text = string.Empty;
                        wo.C1Text = string.Empty;
                        wo.C2Text = string.Empty;
                        wo.BindData();
                    }
                    for (int i = 0; i < Count; i++)
                    {
                        UserControls.ucWoSchedule wo =
                            (UserControls.ucWoSchedule)WoSchedule.Children[i];
                        // The position shown is 1-based.
                        wo.C0Text = (i + 1).ToString();
                        wo.C1Text = dt.Rows[i]["WorkOrderNo"].ToString();
                        wo.C2Text = dt.Rows[i]["BatchNum"].ToString();
                        // States 3, 2 and 1 map to Finished, Running and Waiting. The blanking
                        // loop never resets `TbColor`, so any other state keeps the colour the row
                        // had from an earlier refresh.
                        switch (dt.Rows[i]["OrderState"].ToString())
                        {
                            case "3":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Finished;
                                break;
                            case "2":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Running;
                                break;
                            case "1":
                                wo.TbColor = UserControls.uc.WoScheduleColor.Waiting;
                                break;
                        }
                        wo.BindData();
                    }
                }));
            }
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// Dispatches on the menu code string. Unknown codes fall through the switch and do
        /// nothing.
        /// </summary>
        private  void xMenu_AfterMenuClick(string MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case "MaterialAndBucket":
                    {
                        if (ct != null)
                        {
                            ct.GetMaterialBucketsStock(false);   //刷新物料和料桶信息
                            
                        }
                        break;
                    }
                case "WoBatchChanged":
                    {
                        // `obj` must be a `WorkOrderModel` here, or the cast throws. This handler
                        // has no try of its own.
                        AutoScale.Model.WorkOrderModel wo = (AutoScale.Model.WorkOrderModel)obj;
                        int targetBatch=0;
                        // Passes true as the last argument, as the KanDan button does, whereas the
                        // ChaDan button passes false.
                        if(ct != null && ct.UpdateWorkOrderBatch(wo.WorkOrderNo, wo.TargetBatchNum.Value,out targetBatch,true)) 
                        {
                           
                        }
                        break;
                    }
                case "TankNoChanged":
                    {
                        string currentWoNo = string.Empty;
                        // An empty order number means no order is in process. In that case the
                        // formula detail is not reloaded.
                        if (ct != null) currentWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                        if (!string.IsNullOrEmpty(currentWoNo))
                        {
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(currentWoNo);
                            }
                        }
                        break;
                    }
                case "UserLogin"://用户更改
                    {
                        this.FunBtn.SetButtonStatus();
                        break;
                    }
                case "WorkingParameterChanged":
                    {
                      
                        if (ct != null)
                        {
                            // Here `obj`'s text is passed where the TankNoChanged case passes a
                            // work order number. A null `obj` throws.
                            ct.OnUpdateFormulaDetail(obj.ToString());
                        }
                        break;
                    }
                case "SystemConfig":
                    {
                        // Each configuration dialog is created anew per click and shown modally.
                        // The handler blocks until the dialog closes, and all dialogs edit the
                        // shared `OpcSystemSetting`.
                        frm_SystemConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig(OpcSystemSetting);
                        frm_SystemConfig.ShowDialog();
                        break;
                    }
                case "SystemConfig2":
                    {
                        frm_SystemConfig2 = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_SystemConfig2(OpcSystemSetting);
                        frm_SystemConfig2.ShowDialog();
                        break;
                    }
                case "ScaleCalibration":
                    {
                        // When `ct` is null the dialog is told the machine is not paused and gets
                        // null real-time objects instead of the live ones.
                        frm_CalibrationForMitsubishi = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_CalibrationForMitsubishi(OpcSystemSetting,
                                                        ct == null ? false : ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Pause,
                                                        ct == null ? null : ct.HostRealTimeValue,
                                                        ct == null ? null : ct.DeputyRealTimeValue,
                                                        ct == null ? null : ct.LiquidRealTimeValue);
                        frm_CalibrationForMitsubishi.ShowDialog();
                        break;
                    }
                case "FactoryConfig":
                    {
                        frm_FactoryConfig = new OPC.AutoWeighingSystem.Business.SystemConfig.frm_FactoryConfig(OpcSystemSetting);
                        frm_FactoryConfig.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Relabels the local columns first, then passes the menu code to the machine as its
        /// language-change argument.
        /// </summary>
        private void xMenu_ChangeLang(string MenuCode, object obj)
        {
            RefreshLanguage();
            string language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            if (ct != null)
            {
                ct.OnSystemLanguageChange(MenuCode);
            }
        }
        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion Window事件

        #region ucFuncButton事件
        /// <summary>
        /// Asks for confirmation with resource texts A600 and A601. Only Yes sends a forced reset.
        /// Exceptions are logged as FATAL instead of shown.
        /// </summary>
        private void ucFuncButton_ClickReset()
        {
            try
            {
                MessageBoxResult r = MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                    Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (r == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.PCControlReset(true);  //强制复位复位整机
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception er)
            {
                Common.Log.GetIns().WriteErrorLog(er, Common.Log.LogType.FATAL);
            }
        }

        /// <summary>
        /// Forwards the mode button to the machine; nothing happens before `ct` exists.
        /// </summary>
        private void FunBtn_AutoManualMode()
        {
            if (ct != null)
            {
                ct.AutoManual();
            }
        }
        #endregion ucFuncButton事件

        /// <summary>
        /// Does nothing when the app setting `MachineType` is "1". A missing key makes `ToString`
        /// throw, which the catch shows as a message.
        /// </summary>
        private void FunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                {
                    return;
                }
                AutoScale.BLL.AWS.B_MainForm bll = new AutoScale.BLL.AWS.B_MainForm();
                // The next order is fetched before any checks, so the query runs even when no
                // current order exists.
                DataTable NextWOInfo = bll.GetNextWorkOrder();
                string strCurrentWoNo = string.Empty;
                string strNextWoNo = string.Empty;
                int iNextSortID = 0;
                if (ct != null) strCurrentWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(strCurrentWoNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString()); 
                    return;
                }
                // Only the first returned row is used. `int.Parse` throws on a non-integer
                // `SortID`, which reaches the message-box catch.
                if (NextWOInfo.Rows.Count > 0)
                {
                    strNextWoNo = NextWOInfo.Rows[0]["WorkOrderNo"].ToString();
                    iNextSortID = int.Parse(NextWOInfo.Rows[0]["SortID"].ToString());
                }
                else
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString()); 
                    return;
                }
                MessageBoxResult r = MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?",
                       "", MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Any answer but No continues.
                if (r == MessageBoxResult.No) return;
                if (ct != null)
                {
                    int tmp = 0;
                    // The sort order is changed only when this batch update reports success. A
                    // false result ends the action silently with no message.
                    if (ct.UpdateWorkOrderBatch(strCurrentWoNo, ct.CurrentProcessWorkOrder.CurrentBatch,out tmp, false))//将工单的目标批次数改为完成批次数
                    {
                        // Passes the current and next order numbers with the next order's `SortID`
                        // to reorder them in the database.
                        bll.UpdateSortIDForChaDan(strCurrentWoNo, strNextWoNo, iNextSortID);
                        // Refreshes before the modal confirmation, so the new order is already
                        // visible while the message is open.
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
        /// Keeps the same `MachineType` guard and current-order check as the ChaDan button, but
        /// needs no next order and changes no sort order.
        /// </summary>
        private void FunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                {
                    return;
                }
                string strCurrentWoNo = string.Empty;
                if (ct != null) strCurrentWoNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(strCurrentWoNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                
                AutoScale.BLL.AWS.B_MainForm bll = new AutoScale.BLL.AWS.B_MainForm();
                if (ct != null)
                {
                    int targetBatch = 0;
                    // The target batch count is set to the current batch, and the value returned
                    // through targetBatch is written back as the target batch number before
                    // the schedule is refreshed.
                    if (ct.UpdateWorkOrderBatch(strCurrentWoNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, true))//将工单的目标批次数改为完成批次数
                    {
                        // The database update runs only after the machine accepted the batch
                        // change.
                        bll.UpdateTargetBatchNum(strCurrentWoNo, targetBatch.ToString());
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        // Comes after the modal message returns, so the schedule updates only once
                        // the user dismisses it.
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
        /// Opens the manual window for the clicked scale only while the machine is paused. In any
        /// other state, or before `ct` exists, the click is ignored without a message.
        /// </summary>
        private void MasterScale_ScaleClick(string strScaleNo)
        {
            try
            {
                if (ct != null)
                {
                    if (ct.MState == OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Pause)
                    {
                        manualWindow = new OPC.AutoWeighingSystem.ManualWindowEx(strScaleNo, OpcSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        manualWindow.ShowDialog();
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// When `ct` is null the exit menu does nothing, so the application cannot be closed this
        /// way before loading finishes.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (ct != null)
                {
                    // Exit is allowed only in the Error or Pause state. The OPC server is
                    // disconnected before shutdown, and nothing happens when ct is null.
                    if (ct.MState != OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Error &&
                        ct.MState != OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.RunningState.Pause)//不是处于 停机 和 异常 状态
                    {
                        // Shows resource text A602 and leaves the application running.
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }
                    else
                    {
                        MessageBoxResult r = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?",
                                                                Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        // Any answer other than Yes cancels the exit.
                        if (r != MessageBoxResult.Yes) return;
                        OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.OPCSystemSetting.DisConnectServer();//主动断开opc
                        Application.Current.Shutdown();
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Supplies the menu with the work order to open windows for. It stays at the model's
        /// default when `ct` is null, and null is returned after an exception, so the caller must
        /// accept null.
        /// </summary>
        private Model.WinLoadParamter xMenu_WinLoadParam(string MenuCode, object obj)
        {
            try
            {
                Model.WinLoadParamter WinLoadParam = new Model.WinLoadParamter();
                if (ct != null)
                {
                    WinLoadParam.WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                }

                return WinLoadParam;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return null;
            }
        }
    }
}
