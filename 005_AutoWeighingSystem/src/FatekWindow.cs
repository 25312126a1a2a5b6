/*
 * Runs the main window of a weighing machine in WPF. It binds template controls to shared
 * RealTimeValue notify objects, turns run-button, function-button, key and menu events into calls
 * on ms, and pushes production state to an LED board and an MQTT broker. The constructor starts a
 * background loop that publishes one snapshot per second on topics under
 * monitor/json/M/{MachineID}, but only if icmqttRealTime is already set when the constructor body
 * runs. OnApplyTemplate calls the two Init hooks before it creates the LED board, so ms must be
 * assigned by then for LED output to happen. Loaded starts a database check that repeats every ten
 * seconds, and the rEnable flag on systemParametersNotify coordinates the run-button click handler
 * with the state-change handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using AutoWeighingSystem.Forms;
using CustomControl;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using Color = System.Drawing.Color;
using MessageBox = System.Windows.MessageBox;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using MQTTJsonFormat;
using Newtonsoft.Json;

namespace AutoWeighingSystem
{
    #region 模板声明
    // Declares the named parts the applied template is expected to contain. OnApplyTemplate looks
    // each one up by exactly these names and casts it to the listed type, so a name that differs
    // between this list, the lookup and the template leaves that control unwired.
    [TemplatePart(Name = "PART_LblFormulaNo", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentWorkOrderNo", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentBatch", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_TotalBatch", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_ErrorMessage", Type = typeof(UserControls.SingleCell1))]
    [TemplatePart(Name = "PART_RUN", Type = typeof(ccSRun))]
    [TemplatePart(Name = "PART_SystemFeedState", Type = typeof(UserControls.ucBanburyControlState))]
    [TemplatePart(Name = "PART_FunBtn", Type = typeof(UserControls.ucFuncButton))]
    #endregion

    public class FatekWindow : BaseMWindow
    {
        /// <summary>
        /// Points the default style key at BaseMWindow, so this window and any subclass use the
        /// BaseMWindow style and its template, which must supply the PART_ names declared above.
        /// </summary>
        static FatekWindow()
        {
            // OverrideMetadata runs once per type in the static constructor, before any instance
            // exists, which is the point at which WPF accepts a new default style key for this
            // class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FatekWindow), new FrameworkPropertyMetadata(typeof(BaseMWindow)));
        }

        public FatekWindow()
        {
            // Starts the MQTT publishing loop during construction. If icmqttRealTime is null at
            // this moment the loop is never started, and nothing else in this class starts it
            // later.
            SendMQTT();
        }
        /// <summary>
        /// 自定义数控
        /// </summary>
        public Business.CustomMachine.CustomTemplate ms;
        /// <summary>
        /// led灯板
        /// </summary>
        LEDBoard ledBoard;
        /// <summary>
        /// 配方号控件
        /// </summary>
        private ccSingleCell pLblFormulaNo;
        /// <summary>
        /// 当前配方号
        /// </summary>
        private ccSingleCell pCurrentWorkOrderNo;
        /// <summary>
        /// 当前称量批次
        /// </summary>
        private ccSingleCell pCurrentBatch;
        /// <summary>
        /// 目标称量批次
        /// </summary>
        private ccSingleCell pTotalBatch;
        /// <summary>
        /// 运行按钮控件
        /// </summary>
        private ccSRun pccSRun;

        /// <summary>
        /// Bound in OnApplyTemplate to the ErrorMassage property of RealTimeValue.MachineAlarm, the
        /// same text that SendAlarm publishes over MQTT.
        /// </summary>
        private UserControls.SingleCell1 pErrorMessage;
        /// <summary>
        /// 供料皮带控制状态控件
        /// </summary>
        private UserControls.ucBanburyControlState pSystemFeedState;
        /// <summary>
        /// 功能按钮控件
        /// </summary>
        private UserControls.ucFuncButton pFunBtn;

        /// <summary>
        /// 初始加载系统数据
        /// </summary>
        protected virtual void  InitLoadSystemSetting()
        {
            // Empty hook that runs first in OnApplyTemplate. An override replaces this whole body,
            // so this catch applies only if the base body is kept or called.
            try
            {

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Empty hook that runs right after InitLoadSystemSetting and before the LED board check in
        /// OnApplyTemplate, so an override that assigns ms here also enables LED output.
        /// </summary>
        protected virtual void InitLoadPLC() { 
            try
            {

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 业务处理

        /// <summary>
        /// Runs WORunEncryptDogCheck on a fresh EncryptDogMtd and returns its EncryptDogState
        /// afterwards. Any exception during the check yields false, so a caller sees the same
        /// result for a failed check and for an error.
        /// </summary>
        protected bool ct_LicenseEvent(object obj)
        {
            try
            {
                EncryptDogMtd dogMd = new EncryptDogMtd();
                dogMd.WORunEncryptDogCheck();
                return dogMd.EncryptDogState;
            }
            catch
            {
                return false;
            }
          
        }


        protected void ms_RefreshSchedule()
        {
            try
            {
                // Passes null to the schedule refresh; an exception is shown to the operator in a
                // message box and not rethrown to the caller.
                WorkOrderSechdule_Refresh(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends a Start frame to the LED board when Mtd.LEDboard is on. The order fields are
        /// copied into a new model here on the calling thread, so the background write sends the
        /// values as they were when the event arrived.
        /// </summary>
        protected void ct_EProStart(object obj)
        {
            try
            {
             if (Mtd.LEDboard)
             {   LEDBoardModel ledBoardModel = new LEDBoardModel();
                  // The source depends on the control mode: processNotify under automatic control,
                  // currentProductionNotify otherwise. SendMixerCurrentProduction and
                  // SendCurrentProduction read the same two objects for MQTT.
                  if (Mtd.UseAutomaticControl)
                  {
                      ledBoardModel = new LEDBoardModel();
                      ledBoardModel.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                      ledBoardModel.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                      ledBoardModel.FormulaName = RealTimeValue.processNotify.FormulaName;
                      ledBoardModel.CurBatch = RealTimeValue.processNotify.CurrentBatch;
                      ledBoardModel.Batch = RealTimeValue.processNotify.Batch;
                      ledBoardModel.ProductionState = ProductionState.Start;
                  }
                  else
                  {
                      ledBoardModel = new LEDBoardModel();
                      ledBoardModel.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                      ledBoardModel.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                      ledBoardModel.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                      ledBoardModel.CurBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                      ledBoardModel.Batch = RealTimeValue.currentProductionNotify.Batch;
                      ledBoardModel.ProductionState = ProductionState.Start;
                  }
                  // The board write runs on a thread-pool task so the caller is not held up by the
                  // board. An exception thrown inside the task is not seen by the surrounding try,
                  // which only covers building and starting the task.
                  Task task = new Task(() =>
                  {
                      if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                  });
                  task.Start();
            }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as ct_EProStart, with the same choice between processNotify and
        /// currentProductionNotify, but the frame is marked ProductionState.BatchUpt.
        /// </summary>
        protected void ct_EProBatchUpt(object obj)
        {
            try
            {
                if (Mtd.LEDboard)
                {
                    LEDBoardModel ledBoardModel = new LEDBoardModel();
                    if (Mtd.UseAutomaticControl)
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.processNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.processNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.processNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.BatchUpt;
                    }
                    else
                    {
                        ledBoardModel = new LEDBoardModel();
                        ledBoardModel.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        ledBoardModel.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                        ledBoardModel.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                        ledBoardModel.CurBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                        ledBoardModel.Batch = RealTimeValue.currentProductionNotify.Batch;
                        ledBoardModel.ProductionState = ProductionState.BatchUpt;
                    }
                    // As in ct_EProStart, ledBoard is read inside the task, so the null test
                    // happens on the worker thread at the time of the write.
                    Task task = new Task(() =>
                    {
                        if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                    });
                    task.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// obj must be a boxed bool; null or any other type throws on the cast, and the catch shows
        /// the message. Only true sends the End frame, which carries no order, formula or batch
        /// values, just the state.
        /// </summary>
        protected void ct_EProEnd(object obj)
        {
            try
            {
                if (Mtd.LEDboard)
                {
                    LEDBoardModel ledBoardModel = new LEDBoardModel();
                    ledBoardModel.ProductionState = ProductionState.End;
                    if ((bool)obj)
                    {
                        Task task = new Task(() =>
                        {
                            if (ledBoard != null) ledBoard.WriteLEDBoardContent(ledBoardModel);
                        });
                        task.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region virtual 方法
        /// <summary>
        /// 以下函数由子类调用
        /// 子类若是不处理该函数，那就不需要重写
        /// 子类若是处理该函数，那就重写该函数
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first so that GetTemplateChild below can find the
            // parts.
            base.OnApplyTemplate();
            try
            {
                InitLoadSystemSetting();

                InitLoadPLC();

                if (ms != null) ledBoard = new LEDBoard();

                // GetTemplateChild returns null for a missing part, which the checks below skip. A
                // part of a different type throws InvalidCastException here, and the catch then
                // skips all remaining wiring, including the KeyDown, Loaded and ContentRendered
                // handlers, so the database check would never start.
                pLblFormulaNo = (ccSingleCell)this.GetTemplateChild("PART_LblFormulaNo");
                pCurrentWorkOrderNo = (ccSingleCell)this.GetTemplateChild("PART_CurrentWorkOrderNo");
                pCurrentBatch = (ccSingleCell)this.GetTemplateChild("PART_CurrentBatch");
                pTotalBatch = (ccSingleCell)this.GetTemplateChild("PART_TotalBatch");
                pErrorMessage = (UserControls.SingleCell1)this.GetTemplateChild("PART_ErrorMessage");
                pccSRun = (ccSRun)this.GetTemplateChild("PART_RUN");
                pSystemFeedState = (UserControls.ucBanburyControlState)this.GetTemplateChild("PART_SystemFeedState");
                pFunBtn = (UserControls.ucFuncButton)this.GetTemplateChild("PART_FunBtn");

                // The caption follows Mtd.ShowFormulaName, matching the bound value below that
                // shows FormulaName or FormulaNo. FindResource throws if the key is absent, which
                // ends template wiring through the catch.
                if (pLblFormulaNo != null)
                {
                    if (Mtd.ShowFormulaName)
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaName").ToString();
                    else
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaNo").ToString();
                }

                if (pCurrentWorkOrderNo != null)
                {
                    // Each binding resolves its path by name against the shared
                    // currentProductionNotify object. By WPF binding rules a misspelled path
                    // raises no exception and just leaves the cell without a value.
                    pCurrentWorkOrderNo.DataContext = RealTimeValue.currentProductionNotify;
                    if (Mtd.ShowFormulaName)
                        BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new System.Windows.Data.Binding("FormulaName"));
                    else
                        BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new System.Windows.Data.Binding("FormulaNo"));
                }

                // CurrentBatch and Batch feed two separate cells; for example, a current batch of
                // 3 in an order of 10 batches shows 3 here and 10 in the total cell.
                if (pCurrentBatch != null)
                {
                    pCurrentBatch.DataContext = RealTimeValue.currentProductionNotify;
                    BindingOperations.SetBinding(pCurrentBatch, ccSingleCell.ContentNoProperty, new System.Windows.Data.Binding("CurrentBatch"));
                }

                if (pTotalBatch != null)
                {
                    pTotalBatch.DataContext = RealTimeValue.currentProductionNotify;
                    BindingOperations.SetBinding(pTotalBatch, ccSingleCell.ContentNoProperty, new System.Windows.Data.Binding("Batch"));
                }

                // The binding path has to match the ErrorMassage property name on MachineAlarm
                // exactly.
                if (pErrorMessage != null)
                {
                    pErrorMessage.DataContext = RealTimeValue.MachineAlarm;
                    BindingOperations.SetBinding(pErrorMessage, UserControls.SingleCell1.xuText, new System.Windows.Data.Binding("ErrorMassage"));
                }

                if (pccSRun != null)
                {
                    // The run control shares systemParametersNotify as its context. Its click and
                    // state-change events drive the rEnable handshake between pccSRun_ccClick and
                    // pccSRun_ccRunStateChange.
                    pccSRun.DataContext = RealTimeValue.systemParametersNotify;
                    pccSRun.ccClick += pccSRun_ccClick;
                    pccSRun.ccRunStateChange += pccSRun_ccRunStateChange;
                }


                if (pFunBtn != null)
                {
                    // The function buttons use the same systemParametersNotify context and route
                    // reset, ChaDan, KanDan and auto/manual clicks to the private handlers below.
                    pFunBtn.DataContext = RealTimeValue.systemParametersNotify;
                    pFunBtn.ClickReset += pFunBtn_ClickReset;
                    pFunBtn.ClickChaDan += pFunBtn_ClickChaDan;
                    pFunBtn.ClickKanDan += pFunBtn_ClickKanDan;
                    pFunBtn.AutoManualMode += pFunBtn_AutoManualMode;
                }


                if (pSystemFeedState != null)
                {
                    pSystemFeedState.DataContext = RealTimeValue.systemParametersNotify;
                }



                // These subscriptions come after every part is wired. Loaded starts the database
                // check and ContentRendered calls UserApi.Login.
                this.KeyDown += new KeyEventHandler(FatekWindow_KeyDown);
                Loaded += new RoutedEventHandler(FatekWindow_Loaded);
                this.ContentRendered += new EventHandler(FatekWindow_ContentRendered);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 以下函数由UI线程调用，因此如果方法里面有耗时的操作将会出现界面卡顿假死
        /// </summary>
        protected override void OnMenuAfterMenuClick(SystemClass.MenuEnum MenuCode, object obj)
        {
            // Not wrapped in a try, so an exception here, such as a failed cast of obj, goes back
            // to the base class caller. Cases that open dialogs use ShowDialog, which blocks until
            // the dialog closes. MaterialAndBucket, StartPacking and ScaleCalibration are accepted
            // and do nothing.
            switch (MenuCode)
            {
                case SystemClass.MenuEnum.Exit:
                    {
                        // Exit goes through the same run-state check and confirmation as
                        // xMenu_MenuExit, so the menu cannot end the program in an unsuitable
                        // state.
                        xMenu_MenuExit(null);
                    }
                    break;
                case SystemClass.MenuEnum.MaterialAndBucket:
                    {
                    }
                    break;
                case SystemClass.MenuEnum.WoBatchChanged:
                    {
                        // obj must be a WorkOrderModel here. TargetBatchNum is cast to int before
                        // it goes to ms.UpdateWorkOrderBatch with the flag set to true, the same
                        // call UptWoBatch makes.
                        WorkOrderModel m = (WorkOrderModel)obj;
                        if (ms != null)
                        {
                            ms.UpdateWorkOrderBatch(m.WorkOrderNo, (int)m.TargetBatchNum, true);
                        }
                    }
                    break;
                case SystemClass.MenuEnum.StartPacking:
                    {
                    }
                    break;
                case SystemClass.MenuEnum.TankNoChanged:
                    {
                        // Uses the current order from currentProductionNotify; with no current
                        // order, null or empty, nothing is updated.
                        string strWorkOrderNO = string.Empty;
                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null) strWorkOrderNO = RealTimeValue.currentProductionNotify.WorkOrderNo;
                        if (!string.IsNullOrEmpty(strWorkOrderNO))
                        {
                            if (this.ms != null)
                            {
                                this.ms.UpdateFormulaDetail(strWorkOrderNO);

                            }
                        }
                    }
                    break;

                case SystemClass.MenuEnum.WorkingParameterChanged:
                    {
                        if (this.ms != null)
                        {
                            // Here obj itself carries the work order number and is turned into
                            // text with ToString, so a null obj throws and ends the method with
                            // that exception.
                            this.ms.UpdateFormulaDetail(obj.ToString());

                        }
                    }
                    break;

                case SystemClass.MenuEnum.SystemConfig:
                    {
                        frm_SystemConfig frm = new frm_SystemConfig();
                        // obj must be the caller's list of AuthModel entries. It is handed to the
                        // dialog before the dialog opens.
                        frm.listAuthModel = (List<UserAuthority.Model.AuthModel>)obj;
                        frm.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.FactoryConfig:
                    {
                        frm_FactoryConfig frm = new frm_FactoryConfig();
                        frm.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.HelixFillRun:
                    {
                        WindowR w = new WindowR();
                        // Owner is set on these two windows only, so each one stays above this
                        // window while it is open.
                        w.Owner = this;
                        w.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.SuctionSetting:
                    {
                        WindowS w = new WindowS();
                        w.Owner = this;
                        w.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.SystemConfig2:
                    {
                        frm_SystemConfig2 frm = new frm_SystemConfig2();
                        frm.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.ScaleCalibration:
                    {
                    }
                    break;
                case SystemClass.MenuEnum.FactoryScrewConfig:
                    {
                        frm_FactoryScrewConfig frm = new frm_FactoryScrewConfig();
                        frm.ShowDialog();
                    }
                    break;
                case SystemClass.MenuEnum.FactoryFeedingConfig:
                    {
                        frm_FactoryFeedingConfig frm = new frm_FactoryFeedingConfig();
                        frm.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// After a language switch the caption is read again from the resources, because
        /// OnApplyTemplate stored a plain string and not a resource reference.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            base.OnChangeLanguage(LanguageCode);
            try
            {
                if (pLblFormulaNo != null)
                {
                    if (Mtd.ShowFormulaName)
                       pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaName").ToString();
                    else
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaNo").ToString();
                }
            } 
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 启动数据库是否链接线程
        /// </summary>
        protected void OnChangeDBConn()
        {
            // The task never ends. Every ten seconds it tests the connection and sets
            // MachineAlarm.DataBaseError to the opposite of DatabaseConnectionOK, so a lost
            // connection shows up as an alarm within about ten seconds. Errors are logged under
            // the database log type and the loop keeps going.
            Task task = new Task(() =>
                {
                    while (true)
                    {
                        try
                        {
                            Mtd.TestDBConn();
                            SystemClass.RealTimeValue.MachineAlarm.DataBaseError = !Mtd.DatabaseConnectionOK;
                        }
                        catch (Exception ex) { Log.GetIns().WriteErrorLog(ex, Log.LogType.DataBase); }
                        Thread.Sleep(10000);
                    }
                });
            task.Start();
        }

        ///<summary>
        ///系统退出
        ///<summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                // Exit is allowed only while the run control is in Ready or AutoEnable and the
                // operator confirms. In any other state a notice is shown instead, and when
                // pccSRun is null nothing happens at all.
                if (pccSRun != null)
                {
                    if (pccSRun.NormalState == SRunEnum.Ready || pccSRun.NormalState == SRunEnum.AutoEnable)
                    {
                        MessageBoxResult dr = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (dr != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        else
                        {
                            // Environment.Exit ends the process at once with code 0, without the
                            // normal WPF window closing sequence.
                            Environment.Exit(0);

                        }
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 砍单按钮
        /// </summary>
        private void pFunBtn_ClickKanDan()
        {
            // When the MachineType app setting is "1" the button does nothing. If the setting is
            // missing, ToString on null throws and the outer catch shows the message.
            try
            {
                //FATEK不让弄下去了
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                // The order to cut comes from processNotify. With no order number there the
                // operator gets a notice and nothing changes.
                string strWorkOrderNO = string.Empty;
                if (RealTimeValue.processNotify.WorkOrderNo != null) strWorkOrderNO = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(strWorkOrderNO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                int currentBatch = RealTimeValue.processNotify.CurrentBatch;
                B_MainForm bll = new B_MainForm();

                if (ms != null)
                {
                    int targetBatch;

                    // ms receives the order and its current batch and reports the resulting target
                    // through targetBatch. That number is then written to the database as text
                    // through B_MainForm, so the two records agree only if both calls succeed.
                    ms.UpdateWorkOrderBatch(strWorkOrderNO, currentBatch, out targetBatch, true);

                    bll.UpdateTargetBatchNum(strWorkOrderNO, targetBatch.ToString());

                    // The log records the current order, with the total Batch as the old value and
                    // CurrentBatch as the new one. A logging failure only goes to the error log,
                    // so the confirmation below still appears.
                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        try
                        {
                            List<OperationLog> listOper = new List<OperationLog>();
                            OperationLog oper = new OperationLog();
                            oper.Field = "W0084";
                            oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                            listOper.Add(oper);
                            oper = new OperationLog();
                            oper.Field = "W0101";
                            oper.OldValve = RealTimeValue.currentProductionNotify.Batch.ToString();
                            oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                            listOper.Add(oper);
                            AddOperationLogs("W1242", "W1241", "W1242", listOper);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
                        }
                    }

                    // If ms is null the handler ends after the order check without any update and
                    // without this confirmation.
                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 插单按钮
        /// </summary>
        private void pFunBtn_ClickChaDan()
        {
            try
            {
                //FATEK不让弄下去了
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")
                    return;
                B_MainForm bll = new B_MainForm();
                // The candidate list is read before any check, so the database is queried even
                // when a check below then returns.
                DataTable dtNextWOList = bll.GetNextWorkOrder();
                string strWorkOrderNO = string.Empty;
                string strNextWorkOrderNo = string.Empty;
                int nextSortID = 0;
                if (RealTimeValue.processNotify.WorkOrderNo != null) strWorkOrderNO = RealTimeValue.processNotify.WorkOrderNo;
                if (string.IsNullOrEmpty(strWorkOrderNO))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }
                // An empty list means there is no order to insert, so the operator gets a notice.
                // Only the first row is used; a SortID that is not an integer makes int.Parse
                // throw, and the outer catch shows the message.
                if (dtNextWOList.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                strNextWorkOrderNo = dtNextWOList.Rows[0]["WorkOrderNo"].ToString();
                nextSortID = int.Parse(dtNextWOList.Rows[0]["SortID"].ToString());
                // The question offers Yes and No only, so only No stops the insert.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ms != null)
                {
                    int targetBatch;
                    // The current order's batch goes to ms with the flag false, where KanDan
                    // passes true. Then UpdateSortIDForChaDan receives both order numbers and the
                    // SortID read from the first row.
                    ms.UpdateWorkOrderBatch(strWorkOrderNO, RealTimeValue.processNotify.CurrentBatch, out targetBatch, false);
                    bll.UpdateSortIDForChaDan(strWorkOrderNO, strNextWorkOrderNo, nextSortID);
                    if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                    {
                        try
                        {
                            // Unlike KanDan, this log entry records no old batch value, only the
                            // current batch as the new one.
                            List<OperationLog> listOper = new List<OperationLog>();
                            OperationLog oper = new OperationLog();
                            oper.Field = "W0084";
                            oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                            listOper.Add(oper);
                            oper = new OperationLog();
                            oper.Field = "W0101";
                            oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                            listOper.Add(oper);
                            AddOperationLogs("W1242", "W1240", "W1242", listOper);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
                        }
                    }

                    MessageBox.Show(Application.Current.FindResource("A599").ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 自动/手动模式切换
        /// </summary>
        private void pFunBtn_AutoManualMode()
        {
            try
            {
                // Only two states toggle the mode: Ready calls ms.AutoManual(true) and AutoEnable
                // calls ms.AutoManual(false). The other states are listed but ignored. Errors go
                // to the log here, not to a message box.
                if (ms != null && pccSRun != null)
                {
                    switch (pccSRun.RunState)
                    {
                        case SRunEnum.Ready:
                            ms.AutoManual(true);
                            break;
                        case SRunEnum.AutoEnable:
                            ms.AutoManual(false);
                            break;
                        case SRunEnum.ManualEnable:
                            break;
                        case SRunEnum.Run:
                            break;
                        case SRunEnum.Pause:
                            break;
                        case SRunEnum.Stop:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.启动);
            }
        }

        /// <summary>
        /// 重启按钮
        /// </summary>
        private void pFunBtn_ClickReset()
        {
            try
            {
                // After the operator confirms, the order and batch are logged before
                // ms.SystemReset runs, so the log holds the values from before the reset. The
                // schedule view is refreshed last, after the reset.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        if (RealTimeValue.currentProductionNotify.WorkOrderNo != null)
                        {
                            try
                            {
                                List<OperationLog> listOper = new List<OperationLog>();
                                OperationLog oper = new OperationLog();
                                oper.Field = "W0084";
                                oper.NewValue = RealTimeValue.currentProductionNotify.WorkOrderNo;
                                listOper.Add(oper);
                                oper = new OperationLog();
                                oper.Field = "W0101";
                                oper.NewValue = RealTimeValue.currentProductionNotify.CurrentBatch.ToString();
                                listOper.Add(oper);
                                AddOperationLogs("W1242", "W1239", "W1242", listOper);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
                            }
                        }

                        ms.SystemReset();
                        WorkOrderSechdule_Refresh(null);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.启动);
            }
        }

        /// <summary>
        /// 运行按钮点击
        /// </summary>
        /// <param name="sRun"></param>
        private void pccSRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ms != null)
                {
                    // sRun is the state the control reports at the click, so one button does
                    // different things by state: Ready requests a run, ManualEnable calls
                    // ms.SystemReset, Run calls ms.OnPauseON and Pause calls ms.OnPauseOFF.
                    // AutoEnable and Stop do nothing.
                    switch (sRun)
                    {
                        case SRunEnum.Ready:
                            // rEnable acts as a one-shot guard against double clicks. It is
                            // cleared before the run request. It is set back to true here when
                            // the liquid pressure alarm drops the request or OnSystemRun returns
                            // false, and otherwise when the run-state change event fires.
                            if (RealTimeValue.systemParametersNotify.rEnable)
                            {
                                RealTimeValue.systemParametersNotify.rEnable = false;

                                if (RealTimeValue.MachineAlarm.LiquidStressShortage) { RealTimeValue.systemParametersNotify.rEnable = true; return; }
                                //以下进行加密狗运行检查
                                EncryptDogMtd dogMd = new EncryptDogMtd();
                                dogMd.WORunEncryptDogCheck();
                                // A failed check returns before ms.OnSystemRun is called.
                                if (!dogMd.EncryptDogState) return;
                                bool flag = ms.OnSystemRun();
                                if (!flag)
                                {
                                    RealTimeValue.systemParametersNotify.rEnable = true;
                                    // When the run request is refused and either automatic or high
                                    // mixer control is in use, CreateProcessDataBase is also
                                    // called.
                                    if (Mtd.UseAutomaticControl || Mtd.UseHighMixerControl) CreateProcessDataBase();
                                }
                            }
                            break;
                        case SRunEnum.AutoEnable:
                            break;
                        case SRunEnum.ManualEnable:
                            ms.SystemReset();

                            break;
                        case SRunEnum.Run:
                            ms.OnPauseON();
                            break;
                        case SRunEnum.Pause:
                            ms.OnPauseOFF();
                            break;
                        case SRunEnum.Stop:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }

        }

        /// <summary>
        /// 运行按钮状态改变
        /// </summary>
        /// <param name="sRun"></param>
        private void pccSRun_ccRunStateChange(SRunEnum sRun)
        {
            try
            {
                //放开并发控制
                RealTimeValue.systemParametersNotify.rEnable = true;
                // The new state is written to the readme log under RunState as its enum name and
                // then stored in RealTimeValue.RunState for use elsewhere.
                System.Collections.ArrayList array = new System.Collections.ArrayList();
                array.Add(sRun.ToString());
                Log.GetIns().WriteReadmeLog(array, Log.LogType.启动, "RunState");
                RealTimeValue.RunState = sRun;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 秤单击事件
        /// </summary>
        /// <param name="ScaleNo"></param>
        protected virtual void Scale_ScaleClick(int ScaleNo)
        {
            try
            {
                // A scale click opens the manual dialog only in AutoEnable; in any other state, or
                // without the run control, the click is ignored. The dialog is modal, so this
                // handler returns only after it closes.
                if (pccSRun != null && pccSRun.RunState == SRunEnum.AutoEnable)
                {

                    ManualWindow2 frm = new ManualWindow2();
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 权限

        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 按键处理
        /// </summary>
        private void FatekWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F8 opens the manual barcode dialog and connects its completion event to
                // ms.ManualBarcode_DataReceived before showing it; without ms the key does
                // nothing.
                switch (e.Key)
                {
                    case Key.F8:
                        {
                            if (ms != null)
                            {
                                ManualBarcode frm = new ManualBarcode();
                                frm.manualBarcodeComplete += ms.ManualBarcode_DataReceived;
                                frm.ShowDialog();
                            }
                        }
                        break;
                    case Key.F2:
                        // F2 and F3 act only for one fixed user name, compared without regard to
                        // case by upper-casing both sides. A null UserName throws here and the
                        // catch shows the message.
                        if (UserAuthority.Common.Mtd.UserName.ToUpper() == "lantebex".ToUpper())
                        {
                            this.InitRoleAuth();
                        }
                        break;
                    case Key.F3:
                        if (UserAuthority.Common.Mtd.UserName.ToUpper() == "lantebex".ToUpper())
                        {
                            InitReserRoleAuth();
                        }
                        break;
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected virtual void FatekWindow_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // Login runs once the window content has been rendered, and only when UserApi is
                // set. The method is virtual, so a subclass can replace this step.
                if (UserApi != null)
                {
                    UserApi.Login();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Loaded is subscribed at the end of OnApplyTemplate, so the database check starts only if
        /// template wiring got that far.
        /// </summary>
        private void FatekWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //启动数据库是否链接提醒
            this.OnChangeDBConn();
        }

        protected void ShowRubberScaleWindow()
        {
            try
            {
                // Opens the rubber scale window only when that scale exists and more than one
                // screen is attached. It goes to the first screen that is not primary and takes
                // that screen's working area; if no such screen is found, the window is created
                // but never shown.
                if (Mtd.RubberScaleExist)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        WinRubberScale ws = new WinRubberScale(0);
                        System.Windows.Forms.Screen rightScreen = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (rightScreen != null)
                        {
                            var rect = rightScreen.WorkingArea;
                            ws.Top = rect.Top;
                            ws.Left = rect.Left;
                            ws.Width = rightScreen.WorkingArea.Width;
                            ws.Height = rightScreen.WorkingArea.Height;
                            ws.Show();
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
        /// 增加操作日志记录
        /// </summary>
        /// <param name="operatingForm"></param>
        /// <param name="operatingType"></param>
        /// <param name="operatingContent"></param>
        public  void AddOperationLogs(String OperatingForm, String OperatingType, String OperatingContent,List<OperationLog> listOper)
        {
            // Builds one header entry with the current user and the current time and passes it
            // with the detail list to B_OperationLog. The three handlers above pass the same value
            // for form and content and a different operation type each.
            OperationLog ol = new OperationLog();
            ol.Operator = UserAuthority.Common.Mtd.UserName;
            ol.OperatingForm = OperatingForm;
            ol.OperatingType = OperatingType;
            ol.OperatingContent = OperatingContent;
            ol.OperatingTime = DateTime.Now;
            B_OperationLog BLL_Operlog = new B_OperationLog();
            
            BLL_Operlog.AddOperationLogs(listOper,ol);
            // Clearing empties the caller's list as well, because the same list object was passed
            // in.
            listOper.Clear();
        }

        #endregion

        #region 采集信息传输给mqtt
        /// <summary>
        /// 发送mqtt
        /// </summary>
        private void SendMQTT()
        {
            // The loop has no exit and no try of its own. Each Send method catches and logs its
            // own errors, so one failing topic does not stop the others or the loop. One pass
            // publishes every topic and then sleeps one second, so the real interval is one second
            // plus publishing time.
            try
            {
                if (icmqttRealTime == null) return;
                Task taskFM = new Task(() =>
                    {
                        while (true)
                        {
                            SendRunButton();
                            SendCurrentProduction();
                            SendBucketStock();
                            // The number of entries in SystemSetting.ScaleType decides the scale
                            // topics: one sends the host scale, two adds the deputy scale, three
                            // adds the liquid scale. Any other count, zero included, sends no
                            // scale topic.
                            switch (SystemSetting.ScaleType.Length)
                            {
                                case 1:
                                    SendHostScale();
                                    break;
                                case 2:
                                    SendHostScale();
                                    SendDeputyScale();
                                    break;
                                case 3:
                                    SendHostScale();
                                    SendDeputyScale();
                                    SendLiquidScale();
                                    break;

                            }

                            // Rubber data goes out when the rubber scale exists, or under
                            // automatic control when it does not, so it is published once per pass
                            // if either setting is on.
                            if (SystemSetting.RubberScaleExist)
                            {
                                SendRubberCurrentProduction();
                                SendRubberList();
                                SendRubberRealTime();
                                SendMixerProcessType();
                            }

                            if (SystemSetting.UseAutomaticControl)
                            {
                                if(!SystemSetting.RubberScaleExist){
                                    SendRubberCurrentProduction();
                                    SendRubberList();
                                    SendRubberRealTime();
                                }
                                //将密炼状态信息发给mqtt
                                SendMixerRunButton();
                                SendMixerCurrentProduction();
                                SendMixerProcessRealTime();
                                SendMixerProcessType();
                                SendMixerState();

                            }


                            // Alarm and schedule are published on every pass, whatever the
                            // settings.
                            SendAlarm();
                            SendWoSchedule();
                            Thread.Sleep(1000);
                        }

                    });
                taskFM.Start();
                
            }
            catch(Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }

        }

        /// <summary>
        /// 发送系统按钮状态
        /// </summary>
        private void SendRunButton()
        {
            try
            {
                if (icmqttRealTime == null) return;
                  
                // Topic example: with MachineID 7 this publishes to monitor/json/M/7/RunButton.
                // MainLocal and MainRemote are renamed to Local and Remote in the payload.
                string topic = string.Format("monitor/json/M/{0}/RunButton", SystemSetting.MachineID);
                RealTimeSystem system = new RealTimeSystem();
                system.Auto = RealTimeValue.systemParametersNotify.Auto;
                system.Local = RealTimeValue.systemParametersNotify.MainLocal;
                system.Manual = RealTimeValue.systemParametersNotify.Manual;
                system.Measurement = RealTimeValue.systemParametersNotify.Measurement;
                system.Pause = RealTimeValue.systemParametersNotify.Pause;
                system.PCError = RealTimeValue.systemParametersNotify.PCError;
                system.PLCError = RealTimeValue.systemParametersNotify.PLCError;
                system.Ready = RealTimeValue.systemParametersNotify.Ready;
                system.Remote = RealTimeValue.systemParametersNotify.MainRemote;
                string payload = JsonConvert.SerializeObject(system);

                // AtMostOnce is MQTT QoS 0, so a message lost in transit is not resent; the next
                // pass a second later sends fresh values.
                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送当前生产
        /// </summary>
        private void SendCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Reads currentProductionNotify, while SendMixerCurrentProduction sends the same
                // shape from processNotify on the CurrentProductionM topic.
                string topic = string.Format("monitor/json/M/{0}/CurrentProduction", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction currentProduction = new MQTTJsonFormat.MWS.CurrentProduction();
                currentProduction.Batch = RealTimeValue.currentProductionNotify.Batch;
                currentProduction.CurrentBatch = RealTimeValue.currentProductionNotify.CurrentBatch;
                currentProduction.FormulaName = RealTimeValue.currentProductionNotify.FormulaName;
                currentProduction.FormulaNo = RealTimeValue.currentProductionNotify.FormulaNo;
                currentProduction.WorkOrderNo = RealTimeValue.currentProductionNotify.WorkOrderNo;
                string payload = JsonConvert.SerializeObject(currentProduction);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送物料斗信息
        /// </summary>
        private void SendBucketStock()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/BucketStock", SystemSetting.MachineID);
                // Always three entries, buckets 1 to 3 in that order, serialized as one JSON
                // array.
                List<MQTTJsonFormat.MWS.MaterialStock> materialStocks = new List<MQTTJsonFormat.MWS.MaterialStock>();
                MQTTJsonFormat.MWS.MaterialStock materialStock1 = new MQTTJsonFormat.MWS.MaterialStock();
                materialStock1.BucketNo = RealTimeValue.materialStockNotify.BucketNo1;
                materialStock1.Stock = RealTimeValue.materialStockNotify.MaterialStock1;
                materialStocks.Add(materialStock1);

                MQTTJsonFormat.MWS.MaterialStock materialStock2 = new MQTTJsonFormat.MWS.MaterialStock();
                materialStock2.BucketNo = RealTimeValue.materialStockNotify.BucketNo2;
                materialStock2.Stock = RealTimeValue.materialStockNotify.MaterialStock2;
                materialStocks.Add(materialStock2);

                MQTTJsonFormat.MWS.MaterialStock materialStock3 = new MQTTJsonFormat.MWS.MaterialStock();
                materialStock3.BucketNo = RealTimeValue.materialStockNotify.BucketNo3;
                materialStock3.Stock = RealTimeValue.materialStockNotify.MaterialStock3;
                materialStocks.Add(materialStock3);

                string payload = JsonConvert.SerializeObject(materialStocks);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送主秤实时信息
        /// </summary>
        private void SendHostScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Scale topics end in /1, /2 and /3 for the host, deputy and liquid scale. All
                // three use the ScaleRealTime shape, with twelve fields copied one to one from the
                // matching real-time object.
                string topic = string.Format("monitor/json/M/{0}/ScaleRealTime/1", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime scaleRealTime = new MQTTJsonFormat.MWS.ScaleRealTime();
                scaleRealTime.BucketNo = RealTimeValue.HostRealTimeValue.BucketNo;
                scaleRealTime.isDischarge = RealTimeValue.HostRealTimeValue.isDischarge;
                scaleRealTime.isMiddleDischarge = RealTimeValue.HostRealTimeValue.isMiddleDischarge;
                scaleRealTime.isSuction = RealTimeValue.HostRealTimeValue.isSuction;
                scaleRealTime.MaterialNo = RealTimeValue.HostRealTimeValue.MaterialNo;
                scaleRealTime.MaterialWeight = RealTimeValue.HostRealTimeValue.MaterialWeight;
                scaleRealTime.MiddleScaleAlarm = RealTimeValue.HostRealTimeValue.MiddleScaleAlarm;
                scaleRealTime.MiddleScaleValue = RealTimeValue.HostRealTimeValue.MiddleScaleValue;
                scaleRealTime.ScaleAlarm = RealTimeValue.HostRealTimeValue.ScaleAlarm;
                scaleRealTime.ScaleValue = RealTimeValue.HostRealTimeValue.ScaleValue;
                scaleRealTime.SetValue = RealTimeValue.HostRealTimeValue.SetValue;
                scaleRealTime.TotalMeteringValue = RealTimeValue.HostRealTimeValue.TotalMeteringValue;
                string payload = JsonConvert.SerializeObject(scaleRealTime);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送副秤实时信息
        /// </summary>
        private void SendDeputyScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Same twelve fields as SendHostScale, read from DeputyRealTimeValue; sent only
                // when ScaleType has two or three entries.
                string topic = string.Format("monitor/json/M/{0}/ScaleRealTime/2", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime scaleRealTime = new MQTTJsonFormat.MWS.ScaleRealTime();
                scaleRealTime.BucketNo = RealTimeValue.DeputyRealTimeValue.BucketNo;
                scaleRealTime.isDischarge = RealTimeValue.DeputyRealTimeValue.isDischarge;
                scaleRealTime.isMiddleDischarge = RealTimeValue.DeputyRealTimeValue.isMiddleDischarge;
                scaleRealTime.isSuction = RealTimeValue.DeputyRealTimeValue.isSuction;
                scaleRealTime.MaterialNo = RealTimeValue.DeputyRealTimeValue.MaterialNo;
                scaleRealTime.MaterialWeight = RealTimeValue.DeputyRealTimeValue.MaterialWeight;
                scaleRealTime.MiddleScaleAlarm = RealTimeValue.DeputyRealTimeValue.MiddleScaleAlarm;
                scaleRealTime.MiddleScaleValue = RealTimeValue.DeputyRealTimeValue.MiddleScaleValue;
                scaleRealTime.ScaleAlarm = RealTimeValue.DeputyRealTimeValue.ScaleAlarm;
                scaleRealTime.ScaleValue = RealTimeValue.DeputyRealTimeValue.ScaleValue;
                scaleRealTime.SetValue = RealTimeValue.DeputyRealTimeValue.SetValue;
                scaleRealTime.TotalMeteringValue = RealTimeValue.DeputyRealTimeValue.TotalMeteringValue;
                string payload = JsonConvert.SerializeObject(scaleRealTime);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 发送液体秤实时信息
        /// </summary>
        private void SendLiquidScale()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Same twelve fields, read from LiquidRealTimeValue; sent only when ScaleType has
                // three entries.
                string topic = string.Format("monitor/json/M/{0}/ScaleRealTime/3", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.ScaleRealTime scaleRealTime = new MQTTJsonFormat.MWS.ScaleRealTime();
                scaleRealTime.BucketNo = RealTimeValue.LiquidRealTimeValue.BucketNo;
                scaleRealTime.isDischarge = RealTimeValue.LiquidRealTimeValue.isDischarge;
                scaleRealTime.isMiddleDischarge = RealTimeValue.LiquidRealTimeValue.isMiddleDischarge;
                scaleRealTime.isSuction = RealTimeValue.LiquidRealTimeValue.isSuction;
                scaleRealTime.MaterialNo = RealTimeValue.LiquidRealTimeValue.MaterialNo;
                scaleRealTime.MaterialWeight = RealTimeValue.LiquidRealTimeValue.MaterialWeight;
                scaleRealTime.MiddleScaleAlarm = RealTimeValue.LiquidRealTimeValue.MiddleScaleAlarm;
                scaleRealTime.MiddleScaleValue = RealTimeValue.LiquidRealTimeValue.MiddleScaleValue;
                scaleRealTime.ScaleAlarm = RealTimeValue.LiquidRealTimeValue.ScaleAlarm;
                scaleRealTime.ScaleValue = RealTimeValue.LiquidRealTimeValue.ScaleValue;
                scaleRealTime.SetValue = RealTimeValue.LiquidRealTimeValue.SetValue;
                scaleRealTime.TotalMeteringValue = RealTimeValue.LiquidRealTimeValue.TotalMeteringValue;
                string payload = JsonConvert.SerializeObject(scaleRealTime);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送炼胶称当前生产信息
        /// </summary>
        private void SendRubberCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Reuses the CurrentProduction shape on the CurrentProductionR topic, with
                // CurrentBatch filled from CurrentRubberBatch of currentRubberNotify.
                string topic = string.Format("monitor/json/M/{0}/CurrentProductionR", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction currentProduction = new MQTTJsonFormat.MWS.CurrentProduction();

                currentProduction.WorkOrderNo = RealTimeValue.currentRubberNotify.WorkOrderNo;
                currentProduction.Batch = RealTimeValue.currentRubberNotify.Batch;
                currentProduction.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                currentProduction.FormulaName = RealTimeValue.currentRubberNotify.FormulaName;
                currentProduction.FormulaNo = RealTimeValue.currentRubberNotify.FormulaNo;

                string payload = JsonConvert.SerializeObject(currentProduction);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 发送炼胶称胶料信息
        /// </summary>
        private void SendRubberList()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/RubberList", SystemSetting.MachineID);

                MQTTJsonFormat.MWS.RubberModel rubberModel = new MQTTJsonFormat.MWS.RubberModel();
                rubberModel.rubberMaterials = new List<MQTTJsonFormat.MWS.RubberMaterial>();
                List<MQTTJsonFormat.MWS.RubberMaterial> materials = new List<MQTTJsonFormat.MWS.RubberMaterial>();
                // The shared list is enumerated on the background thread. If it changes during the
                // loop, the enumerator throws InvalidOperationException and this pass's RubberList
                // message is skipped through the catch.
                foreach (Business.PropertyUI.MaterialNotify item in RealTimeValue.listRubberMaterialNotifys)
                {
                    MQTTJsonFormat.MWS.RubberMaterial material = new MQTTJsonFormat.MWS.RubberMaterial();
                    material.ActualValue = item.ActualValue;
                    material.MaterialNo = item.MaterialNo;
                    material.MeteringState = item.MeteringState;
                    material.PlanValue = item.PlanValue;
                    materials.Add(material);
                }
                rubberModel.rubberMaterials = materials;
                // Batch and section numbers come from currentRubberNotify and go out in the same
                // payload as the material list.
                rubberModel.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                rubberModel.CurrentSection = RealTimeValue.currentRubberNotify.CurrentRubberSection;
                string payload = JsonConvert.SerializeObject(rubberModel);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送炼胶称实时信息
        /// </summary>
        private void SendRubberRealTime()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // isDischarge on currentRubberNotify becomes Discharge in the payload; the other
                // four fields keep their names.
                string topic = string.Format("monitor/json/M/{0}/RubberRealTime", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.RubberState rubberState = new MQTTJsonFormat.MWS.RubberState();
                rubberState.RubberLaser = RealTimeValue.currentRubberNotify.RubberLaser;
                rubberState.ScaleValue = RealTimeValue.currentRubberNotify.ScaleValue;
                rubberState.RubberBarcode = RealTimeValue.currentRubberNotify.RubberBarcode;
                rubberState.DeliverRubberLaser = RealTimeValue.currentRubberNotify.DeliverRubberLaser;
                rubberState.Discharge = RealTimeValue.currentRubberNotify.isDischarge;
                string payload = JsonConvert.SerializeObject(rubberState);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 发送密炼机开机命令
        /// </summary>
        private void SendMixerRunButton()
        {
            try
            {
                if (icmqttRealTime == null) return;

                // Same RealTimeSystem shape and field mapping as SendRunButton, but read from
                // MixerParametersNotify and sent on RunButtonM.
                string topic = string.Format("monitor/json/M/{0}/RunButtonM", SystemSetting.MachineID);
                RealTimeSystem system = new RealTimeSystem();
                system.Auto = RealTimeValue.MixerParametersNotify.Auto;
                system.Local = RealTimeValue.MixerParametersNotify.MainLocal;
                system.Manual = RealTimeValue.MixerParametersNotify.Manual;
                system.Measurement = RealTimeValue.MixerParametersNotify.Measurement;
                system.Pause = RealTimeValue.MixerParametersNotify.Pause;
                system.PCError = RealTimeValue.MixerParametersNotify.PCError;
                system.PLCError = RealTimeValue.MixerParametersNotify.PLCError;
                system.Ready = RealTimeValue.MixerParametersNotify.Ready;
                system.Remote = RealTimeValue.MixerParametersNotify.MainRemote;
                string payload = JsonConvert.SerializeObject(system);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送密炼机当前生产
        /// </summary>
        private void SendMixerCurrentProduction()
        {
            try
            {
                if (icmqttRealTime == null) return;
                // Reads processNotify, the same source ct_EProStart uses under automatic control.
                string topic = string.Format("monitor/json/M/{0}/CurrentProductionM", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.CurrentProduction currentProduction = new MQTTJsonFormat.MWS.CurrentProduction();
                currentProduction.Batch = RealTimeValue.processNotify.Batch;
                currentProduction.CurrentBatch = RealTimeValue.processNotify.CurrentBatch;
                currentProduction.FormulaName = RealTimeValue.processNotify.FormulaName;
                currentProduction.FormulaNo = RealTimeValue.processNotify.FormulaNo;
                currentProduction.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                string payload = JsonConvert.SerializeObject(currentProduction);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        /// <summary>
        /// 发送密炼机混炼实时信息
        /// </summary>
        private void SendMixerProcessRealTime()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/ProcessRealTime", SystemSetting.MachineID);
                MQTTJsonFormat.MWS.MixerMonitor mixerMonitor = new MQTTJsonFormat.MWS.MixerMonitor();
                // Set values come from the current process step in processNotify and actual values
                // from mixerRealTimeParameterNotify. If CurrentProcess is null this line throws
                // and nothing is published this pass. Current and power have actual values only.
                mixerMonitor.SetTemp = RealTimeValue.processNotify.CurrentProcess.Temperature;
                mixerMonitor.ActTemp = RealTimeValue.mixerRealTimeParameterNotify.Temperature;
                mixerMonitor.SetPressure = RealTimeValue.processNotify.CurrentProcess.Pressure;
                mixerMonitor.ActPressure = RealTimeValue.mixerRealTimeParameterNotify.Pressure;
                mixerMonitor.SetSpeed = RealTimeValue.processNotify.CurrentProcess.Speed;
                mixerMonitor.ActSpeed = RealTimeValue.mixerRealTimeParameterNotify.Speed;
                mixerMonitor.SetTime = RealTimeValue.processNotify.CurrentProcess.MixingTime;
                mixerMonitor.ActTime = RealTimeValue.mixerRealTimeParameterNotify.Time;
                mixerMonitor.ActCurrent = RealTimeValue.mixerRealTimeParameterNotify.Current;
                mixerMonitor.ActPower = RealTimeValue.mixerRealTimeParameterNotify.Power;
                string payload = JsonConvert.SerializeObject(mixerMonitor);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 密炼机工艺配方信息
        /// </summary>
        private void SendMixerProcessType()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/ProcessType", SystemSetting.MachineID);
                // Always three entries, one each from workOrderProcessNotify1 to 3 in that order.
                // A null entry throws and the whole message is skipped for this pass.
                List<MQTTJsonFormat.MWS.ProcessType> processTypes = new List<MQTTJsonFormat.MWS.ProcessType>();
                MQTTJsonFormat.MWS.ProcessType processType1 = new MQTTJsonFormat.MWS.ProcessType();
                processType1.SN = RealTimeValue.processNotify.workOrderProcessNotify1.SN;
                processType1.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify1.ProcessMassage;
                processTypes.Add(processType1);
                MQTTJsonFormat.MWS.ProcessType processType2 = new MQTTJsonFormat.MWS.ProcessType();
                processType2.SN = RealTimeValue.processNotify.workOrderProcessNotify2.SN;
                processType2.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify2.ProcessMassage;
                processTypes.Add(processType2);
                MQTTJsonFormat.MWS.ProcessType processType3 = new MQTTJsonFormat.MWS.ProcessType();
                processType3.SN = RealTimeValue.processNotify.workOrderProcessNotify3.SN;
                processType3.ProcessMassage = RealTimeValue.processNotify.workOrderProcessNotify3.ProcessMassage;
                processTypes.Add(processType3);

                string payload = JsonConvert.SerializeObject(processTypes);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 密炼机配合、药品秤状态
        /// </summary>
        private void SendMixerState()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/MixerState", SystemSetting.MachineID);
                // The three flags are read one after another from mixerStateNotify, not as a
                // single locked snapshot.
                MQTTJsonFormat.MWS.MixerState mixerState = new MQTTJsonFormat.MWS.MixerState();
                mixerState.TopRamUpEnough = RealTimeValue.mixerStateNotify.TopRamUpEnough;
                mixerState.FeedingDoorOpenEnough = RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough;
                mixerState.OpenDischargeDoorEnough = RealTimeValue.mixerStateNotify.OpenDischargeDoorEnough;
                string payload = JsonConvert.SerializeObject(mixerState);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 发送报警
        /// </summary>
        private void SendAlarm()
        {
            try
            {
                if (icmqttRealTime == null) return;
                string topic = string.Format("monitor/json/M/{0}/Alarm", SystemSetting.MachineID);

                // Only the alarm text goes out; the on-screen error cell is bound to the same
                // ErrorMassage string.
                MQTTJsonFormat.Alarm alarm = new MQTTJsonFormat.Alarm();
                alarm.ErrorMassage = RealTimeValue.MachineAlarm.ErrorMassage;
                string payload = JsonConvert.SerializeObject(alarm);
                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }

        /// <summary>
        /// 发送工单调度信息
        /// </summary>
        private void SendWoSchedule()
        {
            try
            {
                if (icmqttRealTime == null) return;

                List<MQTTJsonFormat.WoSchedule> schedules = new List<MQTTJsonFormat.WoSchedule>();
                // The shared schedule list is enumerated on the background thread. OrderState is
                // parsed from text with Int32.Parse, so a null or non-numeric state throws and no
                // schedule is published on that pass.
                foreach (WindowClass.WorkOrderNotify item in RealTimeValue.listWinClassWorkOrderNotifys)
                {
                    MQTTJsonFormat.WoSchedule schedule = new MQTTJsonFormat.WoSchedule();
                    schedule.SerialNo = item.SerialNo;
                    schedule.WorkOrderNo = item.WorkOrderNo;
                    schedule.Batch = item.Batch;
                    schedule.FormulaName = item.FormulaName;
                    schedule.FormulaNo = item.FormulaCode;
                    schedule.OrderState = Int32.Parse(item.OrderState);
                    schedules.Add(schedule);
                }

                //数目不够的补空
                for (int i = schedules.Count; i < 6; i++)
                {
                    // Pads the list to six entries with blank rows whose OrderState is 1. With
                    // four orders, two blanks are added; with six or more, none are added and
                    // nothing is cut off.
                    schedules.Add(new MQTTJsonFormat.WoSchedule() { SerialNo = string.Empty, WorkOrderNo = string.Empty, FormulaName = string.Empty, FormulaNo = string.Empty, Batch = string.Empty, OrderState = 1 });
                }

                string topic = string.Format("monitor/json/M/{0}/WoSchedule", SystemSetting.MachineID);
                // The whole list, padding included, is serialized as one JSON array, so a receiver
                // gets at least six rows on every pass.
                string payload = JsonConvert.SerializeObject(schedules);

                icmqttRealTime.Publish(topic, payload, global::MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.系统参数改变);
            }
        }
        #endregion

        /// <summary>
        /// 称方法执行，更新工单和批次
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="Batch"></param>
        public override void UptWoBatch(string strWorkOrderNO, int Batch)
        {
            // Forwards the order number and batch to ms with the flag true, the same call the
            // WoBatchChanged menu case makes; without ms nothing happens.
            if (ms != null)
                ms.UpdateWorkOrderBatch(strWorkOrderNO, Batch, true);
        }
    }
}
