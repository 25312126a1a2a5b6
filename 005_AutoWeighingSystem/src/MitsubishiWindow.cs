/*
 * Provides the WPF main window for a mixing and weighing line. It copies the application's global
 * settings into a subsystem settings object, finds named parts in its template, binds them to the
 * state objects exposed by ct, and routes button clicks, menu commands and function keys to ct's
 * operations. The public field ct must be assigned before the template is applied; if it is null
 * then, no LED board is created, no part is bound and no buttons or keys are wired. Production
 * start, batch update and end events push a snapshot of the current order to the LED board on a
 * background task. Most handlers catch every exception and show its message; the auto/manual and
 * reset handlers write it to the error log instead.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;
using CustomControl;
using Mitsubishi.AutoWeighingSystem;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    /// <summary>
    /// 三菱混炼通用界面
    /// </summary>
    [TemplatePart(Name = "PART_LblFormulaNo", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentWorkOrderNo", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentBatch", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_TotalBatch", Type = typeof(ccSingleCell))]
    [TemplatePart(Name = "PART_ErrorMessage", Type = typeof(SingleCell1))]
    [TemplatePart(Name = "PART_RUN", Type = typeof(ccSRun))]
    [TemplatePart(Name = "PART_SystemFeedState", Type = typeof(ucBanburyControlState))]
    [TemplatePart(Name = "PART_FunBtn", Type = typeof(ucFuncButton))]
    public partial class MitsubishiWindow : BaseMWindow
    {
        /// <summary>
        /// 定制模板
        /// </summary>
        public CustomTemplateEx ct;
        /// <summary>
        /// 系统配置
        /// </summary>
        public Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting subSystemSetting;
        /// <summary>
        /// LED板
        /// </summary>
        public LEDBoard ledBoard;

        /// <summary>
        /// Template parts, filled once in OnApplyTemplate by GetTemplateChild. Each stays null when
        /// the template has no element of that name, which is why every use checks for null first.
        /// An element of the wrong type makes the explicit cast throw, and the catch in
        /// OnApplyTemplate then reports it.
        /// </summary>
        private ccSingleCell pLblFormulaNo;
        private ccSingleCell pCurrentWorkOrderNo;
        private ccSingleCell pCurrentBatch;
        private ccSingleCell pTotalBatch;
        private ccSRun pccSRun;
        private SingleCell1 pErrorMessage;
        private ucBanburyControlState pSystemFeedState;
        private ucFuncButton pFunBtn;

        /// <summary>
        /// Runs once per type, before any instance is created.
        /// </summary>
        static MitsubishiWindow()
        {
            // Points this window's default style key at BaseMWindow, so it takes the base window's
            // style and template rather than needing its own. The PART_ names looked up in
            // OnApplyTemplate therefore have to exist in that shared template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MitsubishiWindow), new FrameworkPropertyMetadata(typeof(BaseMWindow)));
        }

        /// <summary>
        /// Construction does nothing; all setup waits for OnApplyTemplate, when template parts are
        /// available.
        /// </summary>
        public MitsubishiWindow()
        {
            
        }



        /// <summary>
        /// 工厂配置
        /// </summary>
        protected virtual void InitLoadSystemSetting()
        {
            // Builds subSystemSetting from the global SystemSetting; OnApplyTemplate calls it
            // before anything reads the field. WindowR and WindowS later receive this object.
            try
            {
                Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel TempRubberCheckModel = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel();
                // Converts the rubber check table entry by entry, because the subsystem uses its
                // own RubberCheckModel type. Only BuckleWeight, ExpirationDate, Rescan and IsCheck
                // are carried over. A null source table leaves the copy empty rather than null.
                Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel> TempMit_rubberCheckModel = new Dictionary<string, Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel>();
                if (SystemSetting.rubberCheckModel != null)
                {
                    RubberCheckModel rubbers;
                    foreach (string rubber in SystemSetting.rubberCheckModel.Keys)
                    {
                        rubbers = SystemSetting.rubberCheckModel[rubber];
                        TempMit_rubberCheckModel.Add(rubber, new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting.RubberCheckModel { BuckleWeight = rubbers.BuckleWeight, ExpirationDate = rubbers.ExpirationDate, Rescan = rubbers.Rescan, IsCheck = rubbers.IsCheck });
                    }
                }
                // Values are copied at this moment, so later changes to SystemSetting are not seen
                // here; OperatorID is the one field refreshed later, by MainInterfaceRole. The
                // source liquidSection goes into liquidMSection.
                this.subSystemSetting = new Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting
                {
                    BU_Code = SystemSetting.BU_Code,
                    liquidMSection = SystemSetting.liquidSection,
                    MachineID = SystemSetting.MachineID,
                    MachineType = SystemSetting.MachineType,
                    BlankingWay = SystemSetting.BlankingWay,
                    MESExist = SystemSetting.MESExist,
                    OperatorID = UserAuthority.Common.Mtd.UserName,
                    RubberScaleExist = SystemSetting.RubberScaleExist,
                    RubberSNum = SystemSetting.RubberSNum,
                    ScaleType = SystemSetting.ScaleType,
                    ScanBarcodeCOM = SystemSetting.ScanBarcodeCOM,
                    ScanGeneralBarcode = SystemSetting.ScanGeneralBarcode,
                    ScanRubberBarcode = SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                    ChartXYMaximum = SystemSetting.ChartXYMaximum,
                    rubberCheckModel = TempMit_rubberCheckModel,
                    UseAutomaticControl = SystemSetting.UseAutomaticControl,
                    ValveForLiquid = SystemSetting.ValveForLiquid,
                    FoolProofing = SystemSetting.FoolProofing,
                    BarcodeCheckingType = SystemSetting.BarcodeCheckingType,
                    MaterialNeedExpDate = SystemSetting.MaterialNeedExpDate,
                    BucketLockCloseTime = SystemSetting.BucketLockCloseTime,
                    BucketLowGaugeValue = SystemSetting.BucketLowGaugeValue,
                    BucketLock = SystemSetting.BucketLock,
                    ScanFoolBarcodeCOM = SystemSetting.ScanFoolBarcodeCOM,
                    RS232ToNetIP = SystemSetting.RS232ToNetIP,
                    isAutoCheckScale = SystemSetting.isAutoCheckScale,
                    PowderScaleCalibrationWeight = SystemSetting.PowderScaleCalibrationWeight,
                    LiquidScaleCalibrationWeight = SystemSetting.LiquidScaleCalibrationWeight,
                    AutoCheckScaleTolerance = SystemSetting.AutoCheckScaleTolerance,
                    FanSupplySystem = SystemSetting.FanSupplySystem,
                    ManualScaleUse = SystemSetting.ManualScaleUse,
                    ScaleCOM = SystemSetting.ScaleCOM,
                    UseHighMixerControl = SystemSetting.UseHighMixerControl,
                    UseLowMixerControl = SystemSetting.UseLowMixerControl,
                    LowMixerBatch = SystemSetting.LowMixerBatch,
                    isHighMixerSpeed = SystemSetting.isHighMixerSpeed
                };
            }
            catch (Exception ex)
            {
                // On any failure the message is shown, and subSystemSetting keeps its previous
                // value, which is null on the first call.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 加载PLC
        /// </summary>
        protected virtual void InitLoadPLC()
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 验证证书是否有效
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected bool ct_LicenseEvent(object obj)
        {
            // Runs the dongle check and returns EncryptDogState. Any exception, including one from
            // creating the checker, counts as false, so an unchecked license is treated as
            // invalid.
            try
            {
                EncryptDogMtd commonDog = new EncryptDogMtd();
                commonDog.WORunEncryptDogCheck();
                return commonDog.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 工单批次改变
        /// </summary>
        /// <param name="strWorkOrderNo"></param>
        /// <param name="OrderState"></param>
        protected void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            // Publishes the active work order number for other readers of RealTimeValue, then
            // refreshes the schedule view.
            try
            {

                // Only state 2 keeps the order number. Every other value, such as 0 or 3, clears
                // it to an empty string rather than null.
                if (OrderState == 2)
                {
                    RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
                }
                else
                {
                    RealTimeValue.currentProductionNotify.WorkOrderNo = "";
                }
                // The refresh runs whether the number was set or cleared.
                WorkOrderSechdule_Refresh(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 配方开始结束

        /// <summary>
        /// Sends the order in production to the LED board when the board is enabled. Under
        /// automatic control the order comes from CurrentProcessWorkOrder, otherwise from
        /// CurrentWorkOrder. Batch is filled from FinishBatch.
        /// </summary>
        protected void ct_EProStart(object obj)
        {
            try
            {
                if (Common.Mtd.LEDboard)
                {
                    // This first model is always replaced by one of the two branches below.
                    LEDBoardModel ledModel = new LEDBoardModel();
                    if (Common.Mtd.UseAutomaticControl)
                    {
                        ledModel = new LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentProcessWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentProcessWorkOrder.FormulaName,
                            CurBatch = ct.CurrentProcessWorkOrder.CurrentBatch,
                            Batch = ct.CurrentProcessWorkOrder.FinishBatch,
                            ProductionState = ProductionState.Producting
                        };
                    }
                    else
                    {
                        ledModel = new LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentWorkOrder.FormulaName,
                            CurBatch = ct.CurrentWorkOrder.CurrentBatch,
                            Batch = ct.CurrentWorkOrder.FinishBatch,
                            ProductionState = ProductionState.Producting
                        };
                    }

                    // The model is built on the calling thread before the task starts, so the task
                    // writes a fixed snapshot. Writing on a background task keeps the caller from
                    // waiting on the board. ledBoard is null when ct was null at template time;
                    // the check inside the task then skips the write. An exception thrown inside
                    // the task is not caught by this method's try block.
                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                    {
                        if (ledBoard != null)
                            ledBoard.WriteLEDBoardContent(ledModel);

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
        /// Same flow as ct_EProStart, but marks the state CallEnd when the batch count changes. It
        /// reads the same order source for automatic and manual control.
        /// </summary>
        protected void ct_EProBatchUpt(object obj)
        {
            try
            {
                if (Common.Mtd.LEDboard)
                {
                    LEDBoardModel ledModel = new LEDBoardModel();
                    if (Common.Mtd.UseAutomaticControl)
                    {
                        ledModel = new LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentProcessWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentProcessWorkOrder.FormulaName,
                            CurBatch = ct.CurrentProcessWorkOrder.CurrentBatch,
                            Batch = ct.CurrentProcessWorkOrder.FinishBatch,
                            ProductionState = ProductionState.CallEnd
                        };
                    }
                    else
                    {
                        ledModel = new LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentWorkOrder.FormulaName,
                            CurBatch = ct.CurrentWorkOrder.CurrentBatch,
                            Batch = ct.CurrentWorkOrder.FinishBatch,
                            ProductionState = ProductionState.CallEnd
                        };
                    }

                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                    {
                        if (ledBoard != null)
                            ledBoard.WriteLEDBoardContent(ledModel);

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
        /// Sends only the Finish state; the other model fields keep their defaults.
        /// </summary>
        protected void ct_EProEnd(object obj)
        {
            try
            {
                if(Common.Mtd.LEDboard)
                { 
                    LEDBoardModel ledModel = new LEDBoardModel();
                    ledModel.ProductionState = ProductionState.Finish;
                    // obj must be a boxed bool: null or another type throws here and is reported
                    // by the catch. Only true triggers a write; false sends nothing.
                    if ((bool)obj == true)
                    {
                        System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                        {
                            if (ledBoard != null)
                                ledBoard.WriteLEDBoardContent(ledModel);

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


        /// <summary>
        /// Setup order matters: the base template first, then the settings copy, then the PLC hook.
        /// The LED board is created only when ct is already set. After that the parts are looked up
        /// and bound to ct.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                this.InitLoadSystemSetting();
                this.InitLoadPLC();
                if (ct != null)
                    ledBoard = new LEDBoard();
                pLblFormulaNo = (ccSingleCell)this.GetTemplateChild("PART_LblFormulaNo");
                pCurrentWorkOrderNo = (ccSingleCell)this.GetTemplateChild("PART_CurrentWorkOrderNo");
                pCurrentBatch = (ccSingleCell)this.GetTemplateChild("PART_CurrentBatch");
                pTotalBatch = (ccSingleCell)this.GetTemplateChild("PART_TotalBatch");
                pErrorMessage = (SingleCell1)this.GetTemplateChild("PART_ErrorMessage");
                pccSRun = (ccSRun)this.GetTemplateChild("PART_RUN");
                pSystemFeedState = (ucBanburyControlState)this.GetTemplateChild("PART_SystemFeedState");

                this.pFunBtn = (ucFuncButton)this.GetTemplateChild("PART_FunBtn");

                // Chooses the label's resource key from ShowFormulaName; OnChangeLanguage repeats
                // the same choice because the resource text changes with the language.
                if (pLblFormulaNo != null)
                {
                    if (Common.Mtd.ShowFormulaName)
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaName").ToString();
                    else
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaNo").ToString();
                }
                if (ct != null)
                {
                    // This cell is bound to the formula name or number of ct.CurrentWorkOrder,
                    // following the same ShowFormulaName switch as the label.
                    if (pCurrentWorkOrderNo != null)
                    {
                        pCurrentWorkOrderNo.DataContext = ct.CurrentWorkOrder;
                        if (Common.Mtd.ShowFormulaName)
                            BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new Binding("FormulaName"));
                        else
                            BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new Binding("FormulaNo"));

                    }
                    // The current batch and finish batch cells both read from the same
                    // CurrentWorkOrder object.
                    if (pCurrentBatch != null)
                    {
                        pCurrentBatch.DataContext = ct.CurrentWorkOrder;
                        BindingOperations.SetBinding(pCurrentBatch, ccSingleCell.ContentNoProperty, new Binding("CurrentBatch"));
                    }
                    if (pTotalBatch != null)
                    {
                        pTotalBatch.DataContext = ct.CurrentWorkOrder;
                        BindingOperations.SetBinding(pTotalBatch, ccSingleCell.ContentNoProperty, new Binding("FinishBatch"));
                    }
                    // The error cell shows the ErrorMassage property of ct.AlarmNotify; the
                    // property name in the binding path must match that spelling.
                    if (pErrorMessage != null)
                    {
                        pErrorMessage.DataContext = ct.AlarmNotify;
                        BindingOperations.SetBinding(pErrorMessage, SingleCell1.xuText, new Binding("ErrorMassage"));
                    }
                    // The run button shares ct.MachineParametersNotify as its data context. Its
                    // click and state change events drive the start, pause and reset flow below.
                    if (pccSRun != null)
                    {
                        pccSRun.DataContext = ct.MachineParametersNotify;
                        pccSRun.ccClick += new ccSRun.OnClickEventArgs(pccSRun_ccClick);
                        pccSRun.ccRunStateChange += new ccSRun.OnClickEventArgs(pccSRun_ccRunStateChange);
                    }
                    // The function buttons share the same machine parameter object and forward
                    // reset, insert order, cut order and auto/manual requests to the handlers
                    // below.
                    if (pFunBtn != null)
                    {
                        pFunBtn.DataContext = ct.MachineParametersNotify;
                        pFunBtn.ClickReset += new ucFuncButton.ParamEventArgs(pFunBtn_ClickReset);
                        pFunBtn.ClickChaDan += new ucFuncButton.ParamEventArgs(pFunBtn_ClickChaDan);
                        pFunBtn.ClickKanDan += new ucFuncButton.ParamEventArgs(pFunBtn_ClickKanDan);
                        pFunBtn.AutoManualMode += new ucFuncButton.AutoManualEventArgs(pFunBtn_AutoManualMode);

                    }

                    if (pSystemFeedState != null)
                    {
                        pSystemFeedState.DataContext = ct.MachineParametersNotify;
                    }
                    // Function keys are wired only when ct exists, because each key action uses ct
                    // or role data tied to it.
                    this.KeyDown += new KeyEventHandler(MitsubishiWindow_KeyDown);

                }
                  
                // These two handlers are attached even when ct is null.
                this.Loaded += new RoutedEventHandler(MitsubishiWindow_Loaded);
                this.ContentRendered += MitsubishiWindow_ContentRendered;
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Routes a menu command to ct or to a dialog. There is no try block here, so an exception
        /// from a cast, from obj or from ct reaches the caller.
        /// </summary>
        protected override void OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum MenuCode, object obj)
        {
            switch (MenuCode)
            {
                case Business.Common.SystemClass.MenuEnum.Exit:
                    this.xMenu_MenuExit(null);
                    break;

                // Reloads material and bucket stock; ChannalTankChanged does the same.
                case Business.Common.SystemClass.MenuEnum.MaterialAndBucket:
                    if (ct != null)
                    {
                        ct.GetMaterialBucketsStock(false);
                    }
                    break;

                case Business.Common.SystemClass.MenuEnum.WoBatchChanged:
                    WorkOrderModel workOrderModel = (WorkOrderModel)obj;
                    int batch = 0;
                    // obj must be a WorkOrderModel with a TargetBatchNum value. Without ct, an
                    // order or a TargetBatchNum value, no batch is updated.
                    if (ct != null && workOrderModel != null && workOrderModel.TargetBatchNum.HasValue && ct.UpdateWorkOrderBatch(workOrderModel.WorkOrderNo, workOrderModel.TargetBatchNum.Value, out batch, true))
                    {
                    }
                    break;

                case Business.Common.SystemClass.MenuEnum.StartPacking:

                    break;

                // Reloads formula detail for the order now in process, and only when that order
                // has a non-empty number.
                case Business.Common.SystemClass.MenuEnum.TankNoChanged:
                    string WorkOrderNo = string.Empty;
                    if (ct != null)
                        WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                    if (!string.IsNullOrEmpty(WorkOrderNo) && ct != null)
                    {
                        ct.OnUpdateFormulaDetail(WorkOrderNo);
                    }
                    break;
                // obj is taken as the work order number through ToString; a null obj throws.
                case Business.Common.SystemClass.MenuEnum.WorkingParameterChanged:
                    if (ct != null)
                    {
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                // obj must be the list of AuthModel entries; it is stored on ct before the dialog
                // opens so the dialog can read it.
                case Business.Common.SystemClass.MenuEnum.SystemConfig:
                    if (ct != null)
                    {
                        ct.listAuthModel = (List<UserAuthority.Model.AuthModel>)obj;
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.SystemConfig);
                    }
                    break;

                case Business.Common.SystemClass.MenuEnum.FactoryConfig:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.FacConfig);
                    }
                    break;

                // WindowR and WindowS open as modal dialogs owned by this window, with
                // subSystemSetting, and they open even when ct is null.
                case Business.Common.SystemClass.MenuEnum.HelixFillRun:
                    WindowR windowR = new WindowR(this.subSystemSetting);
                    windowR.Owner = this;
                    windowR.ShowDialog();
                    break;

                case Business.Common.SystemClass.MenuEnum.SuctionSetting:
                    WindowS windowS = new WindowS(this.subSystemSetting);
                    windowS.Owner = this;
                    windowS.ShowDialog();
                    break;
                case Business.Common.SystemClass.MenuEnum.SystemConfig2:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.SystemConfig2);
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.ScaleCalibration:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.ScaleCalibration);
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.FactoryScrewConfig:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.FactoryScrewConfig);
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.FoolProofing:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ShowDialogEnum.FoolProofing);
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.ChannalTankChanged:
                    if (ct != null)
                    {
                        ct.GetMaterialBucketsStock(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The base language switch runs first, then ct's, then the label text is read again
        /// because FindResource now returns the new language's string. Bound cells need no update
        /// here.
        /// </summary>
        protected override void OnChangeLanguage(string LanguageCode)
        {
            base.OnChangeLanguage(LanguageCode);
            try
            {
                if (ct != null)
                {
                    ct.OnSystemLanguageChange(LanguageCode);
                }
                if (pLblFormulaNo != null)
                {
                    if (Common.Mtd.ShowFormulaName)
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
        /// Starts a background loop that never ends: every 10 seconds it tests the database and
        /// sets DataBaseError to the opposite of DatabaseConnectionOK. A failed test is written to
        /// the database log and the loop keeps going. Each call starts another loop.
        /// </summary>
        protected void OnChangeDBConn()
        {
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
            {
                while (true)
                {
                    try
                    {
                        Common.Mtd.TestDBConn();
                        if (ct != null)
                        {
                            ct.AlarmNotify.DataBaseError = !Common.Mtd.DatabaseConnectionOK;
                        }
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DataBase);
                    }
                    System.Threading.Thread.Sleep(10000);
                }

            });
            task.Start();
        }

        /// <summary>
        /// Exit is allowed only in the InitCompletion or Started state, and only after the user
        /// answers Yes. Environment.Exit ends the process at once. In any other state a message is
        /// shown and the window stays. With no run button, nothing happens.
        /// </summary>
        private void xMenu_MenuExit(object obj)
        {
            try
            {
                if (pccSRun != null)
                {
                    if (pccSRun.NormalState == SRunEnum.InitCompletion || pccSRun.NormalState == SRunEnum.Started)
                    {
                        MessageBoxResult result = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            System.Environment.Exit(0);
                        }
                        else
                        {
                            return;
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
        /// Cuts the current order at its current batch. It returns at once when the MachineType app
        /// setting is "1". A missing setting gives null there, so ToString throws and the catch
        /// shows the message.
        /// </summary>
        void pFunBtn_ClickKanDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                string workOrderNo = string.Empty;
                if (ct != null)
                    workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                // Needs an order in process; otherwise it shows a message and stops.
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm bll = new B_MainForm();
                if (ct != null)
                {
                    int i = 0;
                    // Asks ct to set the order's batch count to the current batch; i receives the
                    // batch value ct settles on, and that value is stored as the target batch. For
                    // example, stopping at batch 3 of 10 passes 3, and the log below records 10 as
                    // old and 3 as new.
                    if (ct.UpdateWorkOrderBatch(workOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out i, true))
                    {
                        bll.UpdateTargetBatchNum(workOrderNo, i.ToString());

                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {                            
                            // The operation log is written as a header plus one field entry per
                            // changed item. A logging failure goes to the error log and does not
                            // undo the batch change or block the messages after it.
                            try
                            {
                                OperationLog oModel = new OperationLog();
                                List<OperationLog> lModel = new List<OperationLog>();
                                oModel.Operator = UserAuthority.Common.Mtd.UserName;
                                oModel.OperatingForm = "W1242";
                                oModel.OperatingType = "W1241";
                                oModel.OperatingContent = "W1242";
                                oModel.OperatingTime = System.DateTime.Now;
                                OperationLog oModel1 = new OperationLog();
                                oModel1.Field = "W0084";
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                lModel.Add(oModel1);
                                oModel1 = new OperationLog();
                                oModel1.Field = "W0101";
                                oModel1.OldValve = ct.CurrentProcessWorkOrder.Batch.ToString();
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                lModel.Add(oModel1);
                                new B_OperationLog().AddOperationLogs(lModel, oModel);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ControlSystem);
                            }
                        }
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        WorkOrderSechdule_Refresh(null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Moves the next queued order ahead of the current one. It returns at once for MachineType
        /// "1".
        /// </summary>
        void pFunBtn_ClickChaDan()
        {
            try
            {
                if (ConfigurationManager.AppSettings["MachineType"].ToString() == "1") return;
                //打开插单窗口
                B_MainForm bll = new B_MainForm();
                // The queue is read before the current order is checked, so this query runs even
                // when the method then stops for a missing order.
                DataTable Dtbl = bll.GetNextWorkOrder();
                string workOrderNo = string.Empty;
                string newWorkOrderNo = string.Empty;
                int SortID = 0;
                if (ct != null)
                    workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                // An empty result stops with a message. Otherwise only the first row is used; a
                // SortID that is not an integer makes int.Parse throw, and the catch reports it.
                if (Dtbl.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }
                else
                {
                    newWorkOrderNo = Dtbl.Rows[0]["WorkOrderNo"].ToString();
                    SortID = int.Parse(Dtbl.Rows[0]["SortID"].ToString());
                }

                // Answering No cancels before anything changes.
                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                if (ct != null)
                {
                    int i = 0;
                    // Unlike the cut action, this passes false as the last argument. On success
                    // the next order takes over the SortID read above, relative to the current
                    // order.
                    if (ct.UpdateWorkOrderBatch(workOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out i, false))
                    {
                        bll.UpdateSortIDForChaDan(workOrderNo, newWorkOrderNo, SortID);

                        // The log records only the new batch value, with no old value.
                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {
                            try
                            {
                                OperationLog oModel = new OperationLog();
                                List<OperationLog> lModel = new List<OperationLog>();
                                oModel.Operator = UserAuthority.Common.Mtd.UserName;
                                oModel.OperatingForm = "W1242";
                                oModel.OperatingType = "W1240";
                                oModel.OperatingContent = "W1242";
                                oModel.OperatingTime = System.DateTime.Now;
                                OperationLog oModel1 = new OperationLog();
                                oModel1.Field = "W0084";
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                lModel.Add(oModel1);
                                oModel1 = new OperationLog();
                                oModel1.Field = "W0101";
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                lModel.Add(oModel1);
                                new B_OperationLog().AddOperationLogs(lModel, oModel);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ControlSystem);
                            }
                        }

                        // Here the schedule refreshes before the message, the reverse of the cut
                        // action.
                        WorkOrderSechdule_Refresh(null);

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
        /// Switches auto/manual mode according to the run button's state. InitCompletion passes
        /// false and Started passes true; the other states change nothing. Errors are written to
        /// the system log, not shown.
        /// </summary>
        void pFunBtn_AutoManualMode()
        {
            try
            {
                if (ct != null && pccSRun != null)
                {
                    switch (pccSRun.RunState)
                    {
                        case SRunEnum.InitCompletion:
                            ct.AutoManual(false);
                            break;
                        case SRunEnum.Started:
                            ct.AutoManual(true);
                            break;
                        case SRunEnum.Runing:
                            break;
                        case SRunEnum.Pause:
                            break;
                        case SRunEnum.Stop:
                            break;
                        case SRunEnum.Fault:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// Resets PC control after the user confirms. The operation log is written after
        /// PCControlReset returns, and only when an order number is set. Errors go to the system
        /// log.
        /// </summary>
        void pFunBtn_ClickReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.PCControlReset(true);

                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {
                            try
                            {
                                OperationLog oModel = new OperationLog();
                                List<OperationLog> lModel = new List<OperationLog>();
                                oModel.Operator = UserAuthority.Common.Mtd.UserName;
                                oModel.OperatingForm = "W1242";
                                oModel.OperatingType = "W1239";
                                oModel.OperatingContent = "W1242";
                                oModel.OperatingTime = System.DateTime.Now;
                                OperationLog oModel1 = new OperationLog();
                                oModel1.Field = "W0084";
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                lModel.Add(oModel1);
                                oModel1 = new OperationLog();
                                oModel1.Field = "W0101";
                                oModel1.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                lModel.Add(oModel1);
                                new B_OperationLog().AddOperationLogs(lModel, oModel);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ControlSystem);
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.System);
            }
        }

        /// <summary>
        /// Handles a run button click; sRun is the state the button reports, and each case maps it
        /// to one ct action.
        /// </summary>
        void pccSRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.InitCompletion://启动系统
                            // rEnable works as a latch: it is cleared before starting so repeated
                            // clicks are ignored. ccRunStateChange sets it again on the next state
                            // change. A failed dongle check returns here without starting.
                            if (ct.MachineParametersNotify.rEnable)
                            {
                                ct.MachineParametersNotify.rEnable = false;
                                //启动时先验证加密狗
                                EncryptDogMtd commonDog = new EncryptDogMtd();
                                commonDog.WORunEncryptDogCheck();
                                if (!commonDog.EncryptDogState) return;
                                bool result = ct.PCReadRun();
                                // When PCReadRun returns false, the latch is released at once.
                                // Under automatic or high-mixer control, CreateProcessDataBase
                                // then runs.
                                if (!result)
                                {
                                    ct.MachineParametersNotify.rEnable = true;
                                    if (Common.Mtd.UseAutomaticControl || Common.Mtd.UseHighMixerControl)
                                        CreateProcessDataBase();
                                }
                            }
                            break;
                        case SRunEnum.Started:
                            break;
                        case SRunEnum.Runing:
                            // A click while running resets PC control.
                            ct.PCControlReset(true);
                            break;
                        case SRunEnum.Pause: //暂停
                            ct.Pause(true);
                            break;
                        case SRunEnum.Stop:   //继续
                            ct.Pause(false);
                            break;
                        case SRunEnum.Fault:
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
        /// On every run state change it releases the start latch, writes the state name to the
        /// "RunState" readme log, and then publishes the state in RealTimeValue.RunState.
        /// </summary>
        void pccSRun_ccRunStateChange(SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    ct.MachineParametersNotify.rEnable = true;
                }
                //记录系统运行状态
                ArrayList strList = new ArrayList();
                strList.Add(sRun.ToString());
                Common.Log.GetIns().WriteReadmeLog(strList, Common.Log.LogType.System, "RunState");
                //运行状态
                RealTimeValue.RunState = sRun;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 称点击
        /// </summary>
        /// <param name="ScaleNo"></param>
        protected virtual void Scale_ScaleClick(int ScaleNo)
        {
            // A scale click opens the manual weighing dialog only in the Started state. The cast
            // accepts any int, so ScaleNo has to match a ScaleType value.
            try
            {
                if (pccSRun != null)
                {
                    if (pccSRun.RunState == SRunEnum.Started)
                    {
                        if (ct != null)
                        {
                            ct.ShowDialogManualWin((Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.ScaleType)ScaleNo);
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
        /// The base role handling runs first. The UserName entry, when present, becomes OperatorID
        /// in subSystemSetting, so dialogs opened later get the current operator. This does nothing
        /// before InitLoadSystemSetting has built the object.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                if (this.subSystemSetting != null)
                {
                    if (dicRole.ContainsKey("UserName"))
                    {
                        this.subSystemSetting.OperatorID = dicRole["UserName"];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Logs the user in through UserApi once the window content has been rendered, and only
        /// when UserApi is set.
        /// </summary>
        protected virtual void MitsubishiWindow_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                if (this.UserApi != null)
                {
                    this.UserApi.Login();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void MitsubishiWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 按键处理（与 FatekWindow_KeyDown 相同）
        /// </summary>
        private void MitsubishiWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only F8, F2 and F3 are handled; other keys fall through. A null UserName makes
                // the F2 and F3 comparisons throw, and the catch shows the message.
                switch (e.Key)
                {
                    case Key.F8:
                        {
                            if (ct != null)
                            {
                                // The dialog is modal, so barcodes entered in it reach ct before
                                // this handler returns.
                                ManualBarcode frm = new ManualBarcode();
                                // 手动输入的条码交给引擎，与扫码枪读到的一样处理
                                frm.manualBarcodeComplete += ct.ManualBarcode_DataReceived;
                                frm.ShowDialog();
                            }
                        }
                        break;
                    case Key.F2:
                        // F2、F3 的权限功能只给一个指定的用户（不分大小写）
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


        /// <summary>
        /// Holds the most recently opened rubber scale window; each call to ShowRubberScaleWindow
        /// replaces it.
        /// </summary>
        private WinRubberScale rubberScale;

        /// <summary>
        /// Opens the rubber scale view on a second monitor, non-modal. It needs a rubber scale, a
        /// set ct and more than one screen; otherwise it does nothing.
        /// </summary>
        protected void ShowRubberScaleWindow()
        {
            try
            {
                if (Common.Mtd.RubberScaleExist && ct != null)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        // The window receives ct's live order, real-time value, process
                        // configuration and alarm objects, so it shows the same state as this
                        // window.
                        rubberScale = new WinRubberScale(2, ct.CurrentWorkOrder, ct.HostRealTimeValue,
                            ct.DeputyRealTimeValue, ct.LiquidRealTimeValue, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder,
                            ct.RubberMachineParameterNotify,
                        ct.MixerStateNotify,
                        ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig, ct.MachineParametersNotify, ct.AlarmNotify);

                        // The first non-primary screen is used, and the window is sized to fill
                        // that screen's working area.
                        var screen = System.Windows.Forms.Screen.AllScreens.Where(p => !p.Primary).FirstOrDefault();
                        if (screen != null)
                        {
                            var workingArea = screen.WorkingArea;
                            rubberScale.Top = workingArea.Top;
                            rubberScale.Left = workingArea.Left;
                            rubberScale.Width = workingArea.Width;
                            rubberScale.Height = workingArea.Height;
                            rubberScale.Show();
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
        /// Sets a work order's batch count through ct with the last argument true; the result and
        /// the returned batch are discarded. With no ct it does nothing.
        /// </summary>
        public override void UptWoBatch(string strWorkOrderNO, int Batch)
        {
            if(ct != null)
            {
                int i;
                ct.UpdateWorkOrderBatch(strWorkOrderNO, Batch, out i, true);
            }
        }
    }
}
