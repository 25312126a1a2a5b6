/*
 * Runs the main WPF window of the weighing machine. It wires the templated status cells, the run
 * button and the function buttons to the engine object held in ct. It turns menu commands, keys
 * and production events into engine calls, dialogs, LED board writes and operation-log records.
 * OnApplyTemplate fetches the template parts and hooks the Loaded, ContentRendered and KeyDown
 * events; OnBinding needs ct already set, then copies the global settings into OpcSystemSetting,
 * creates the LED board and binds each found part to ct's notify objects. Most handlers check ct
 * and the parts for null, so a missing part or engine turns the related feature into a no-op
 * instead of an error. Errors are mostly shown in message boxes, while LED writes and a 10-second
 * database check loop run on tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;


using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using AutoWeighingSystem.Business.Common;
using Common;
using AutoWeighingSystem.UserControls;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using CustomControl;
using UserAuthority;
using System.Collections.Concurrent;
using System.Threading;


namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_LblFormulaNo", Type = typeof(CustomControl.ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentWorkOrderNo", Type = typeof(CustomControl.ccSingleCell))]
    [TemplatePart(Name = "PART_CurrentBatch", Type = typeof(CustomControl.ccSingleCell))]
    [TemplatePart(Name = "PART_TotalBatch", Type = typeof(CustomControl.ccSingleCell))]
    [TemplatePart(Name = "PART_ErrorMessage", Type = typeof(SingleCell1))]
    [TemplatePart(Name = "PART_RUN", Type = typeof(CustomControl.ccSRun))]
    [TemplatePart(Name = "PART_SystemFeedState", Type = typeof(ucBanburyControlState))]
    [TemplatePart(Name = "PART_FunBtn", Type = typeof(ucFuncButton))]
    public partial class OPCWindow : BaseMWindow
    {
        /// <summary>
        /// Engine object that the handlers below delegate to. It is not created in this class, so
        /// OnBinding must run after it is assigned. Each use checks it for null, so the window
        /// still opens without it.
        /// </summary>
        public CustomTemplateEx ct;
        /// <summary>
        /// Copy of the global system settings, made by InitLoadSystemSetting and handed to the
        /// configuration, calibration and manual dialogs. MainInterfaceRole updates its OperatorID.
        /// It stays null if InitLoadSystemSetting fails or has not run yet.
        /// </summary>
        public OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting OpcSystemSetting;
        /// <summary>
        /// Created in OnBinding only when ct is set. The LED write tasks check it for null when
        /// they run, not when they are queued.
        /// </summary>
        public LEDBoard ledBoard;
        static OPCWindow()
        {
            // Points the window at the BaseMWindow default style, so it uses that style's
            // template, which has to supply the PART_ elements read in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OPCWindow), new FrameworkPropertyMetadata(typeof(BaseMWindow)));
        }

        /// <summary>
        /// 配置文件
        /// </summary>
        protected virtual void InitLoadSystemSetting()
        {
            // Any exception while copying is shown in a message box and leaves OpcSystemSetting as
            // it was, which is null on the first call.
            try
            {
                {

                    SystemSetting.RubberCheckModel rubberCheckModel = new SystemSetting.RubberCheckModel();
                    // Each rubber check entry is copied into a new OPC-side model object under the
                    // same key. When the global dictionary is null, this copy is left empty rather
                    // than null.
                    Dictionary<string, SystemSetting.RubberCheckModel> rubberCheckModels = new Dictionary<string, SystemSetting.RubberCheckModel>();
                    if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel != null)
                    {
                        // Keys come from one source dictionary and are therefore unique, so Add
                        // cannot fail on a duplicate here.
                        foreach (string keys in AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel.Keys)
                        {
                            AutoWeighingSystem.Business.Common.SystemClass.RubberCheckModel modelValue = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.rubberCheckModel[keys];
                            rubberCheckModels.Add(keys, new SystemSetting.RubberCheckModel
                            {
                                BuckleWeight = modelValue.BuckleWeight,
                                ExpirationDate = modelValue.ExpirationDate,
                                Rescan = modelValue.Rescan,
                                IsCheck = modelValue.IsCheck
                            });
                        }
                    }

                    // Every field is read from the static globals at this moment, so later
                    // reassignments of the globals do not reach this copy. ScanRubberBarcode
                    // becomes true only for the exact string "Y": "y", null or any other text
                    // gives false. OperatorID is taken from the logged-in user name.
                    OpcSystemSetting = new SystemSetting
                    {
                        BU_Code = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BU_Code,
                        liquidMSection = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.liquidSection,
                        MachineID = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineID,
                        MachineType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineType,
                        MESExist = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MESExist,
                        OperatorID = UserAuthority.Common.Mtd.UserName,
                        RubberScaleExist = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberScaleExist,
                        RubberSNum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RubberSNum,
                        ScaleType = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScaleType,
                        BlankingWay = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BlankingWay,
                        ScanBarcodeCOM = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanBarcodeCOM,
                        ScanGeneralBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanGeneralBarcode,
                        ScanRubberBarcode = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ScanRubberBarcode == "Y" ? true : false,
                        ChartXYMaximum = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.ChartXYMaximum,
                        rubberCheckModel = rubberCheckModels,
                        UseAutomaticControl = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.UseAutomaticControl,
                        isAutoCheckScale = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.isAutoCheckScale,
                        PowderScaleCalibrationWeight = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.PowderScaleCalibrationWeight,
                        LiquidScaleCalibrationWeight = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.LiquidScaleCalibrationWeight,
                        AutoCheckScaleTolerance = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.AutoCheckScaleTolerance,
                        FanSupplySystem = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.FanSupplySystem,
                        UseHighMixerControl = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.UseHighMixerControl,
                        UseLowMixerControl = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.UseLowMixerControl,
                        LowMixerBatch = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.LowMixerBatch,
                        isHighMixerSpeed = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.isHighMixerSpeed,
                        FoolProofing = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.FoolProofing,
                        BucketLock = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BucketLock,
                        BucketLowGaugeValue = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.BucketLowGaugeValue,
                        RS232ToNetIP = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.RS232ToNetIP
                    };
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
  
        /// <summary>
        /// Empty hook for derived windows. OnBinding calls it right after the settings copy is
        /// made, so an override can already read OpcSystemSetting.
        /// </summary>
        protected virtual void InitLoadPLC()
        {

        }

        /// <summary>
        /// 用于开机校验使用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected bool ct_LicenseEvent(object obj)
        {
            // Returns the dog state after a fresh check. Any exception during the check counts as
            // a failed check and gives false.
            try
            {
                EncryptDogMtd encryptDog = new EncryptDogMtd();
                encryptDog.WORunEncryptDogCheck();
                return encryptDog.EncryptDogState;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// 切换工单
        /// </summary>
        /// <param name="strWorkOrderNo"></param>
        /// <param name="OrderState"></param>
        protected void ct_WorkOrderChange(string strWorkOrderNo, int OrderState)
        {
            try
            {
                // Only state 2 makes the order current in the shared production notify; any other
                // state clears the number. For example, ("WO1", 2) stores "WO1", while ("WO1", 1)
                // stores an empty string.
                if (OrderState == 2)
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = strWorkOrderNo;
                }
                else
                {
                    AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = "";
                }


                // The schedule is refreshed in both cases so the display matches the value just
                // written.
                WorkOrderSechdule_Refresh(null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 投料开始
        /// </summary>
        /// <param name="obj"></param>
        protected void ct_EProStart(object obj)
        {
            try
            {
                //LEDBoard
                if (Mtd.LEDboard)
                {
                    AutoScale.Model.LEDBoardModel ledmodel = new AutoScale.Model.LEDBoardModel();
                    // Under automatic control the order in process is CurrentProcessWorkOrder,
                    // otherwise it is CurrentWorkOrder. The model takes the number, formula and
                    // batch counts at this moment, so the board shows the values at the time of
                    // the event.
                    if (Mtd.UseAutomaticControl)
                    {
                        ledmodel = new AutoScale.Model.LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentProcessWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentProcessWorkOrder.FormulaName,
                            CurBatch = ct.CurrentProcessWorkOrder.CurrentBatch,
                            Batch = ct.CurrentProcessWorkOrder.Batch,
                            ProductionState = AutoScale.Model.ProductionState.Run
                        };
                    }
                    else
                    {
                        ledmodel = new AutoScale.Model.LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentWorkOrder.FormulaName,
                            CurBatch = ct.CurrentWorkOrder.CurrentBatch,
                            Batch = ct.CurrentWorkOrder.Batch,
                            ProductionState = AutoScale.Model.ProductionState.Run
                        };
                    }
                    // The board write runs on a pool task so a slow board does not hold the UI
                    // thread. The try block here covers only building and starting the task, not
                    // the write itself.
                    Task task = new Task(() =>
                    {
                        // The null check runs inside the task, so it sees ledBoard as it is when
                        // the write happens.
                        if (ledBoard != null)
                            ledBoard.WriteLEDBoardContent(ledmodel);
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
        /// 开始生产
        /// </summary>
        /// <param name="obj"></param>
        protected void ct_EProBatchUpt(object obj)
        {
            try
            {
                //LEDBoard
                if (Mtd.LEDboard)
                {
                    AutoScale.Model.LEDBoardModel ledmodel = new AutoScale.Model.LEDBoardModel();
                    // Same choice of work order as ct_EProStart, but the state sent to the board
                    // is Running instead of Run.
                    if (Mtd.UseAutomaticControl)
                    {
                        ledmodel = new AutoScale.Model.LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentProcessWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentProcessWorkOrder.FormulaName,
                            CurBatch = ct.CurrentProcessWorkOrder.CurrentBatch,
                            Batch = ct.CurrentProcessWorkOrder.Batch,
                            ProductionState = AutoScale.Model.ProductionState.Running
                        };
                    }
                    else
                    {
                        ledmodel = new AutoScale.Model.LEDBoardModel()
                        {
                            WorkOrderNo = ct.CurrentWorkOrder.WorkOrderNo,
                            FormulaNo = ct.CurrentWorkOrder.FormulaNo,
                            FormulaName = ct.CurrentWorkOrder.FormulaName,
                            CurBatch = ct.CurrentWorkOrder.CurrentBatch,
                            Batch = ct.CurrentWorkOrder.Batch,
                            ProductionState = AutoScale.Model.ProductionState.Running
                        };
                    }
                    // Written on a pool task for the same reason as in ct_EProStart.
                    Task task = new Task(() =>
                    {
                        if (ledBoard != null)
                            ledBoard.WriteLEDBoardContent(ledmodel);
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
        /// 投料完成
        /// </summary>
        /// <param name="obj"></param>
        protected void ct_EProEnd(object obj)
        {
            try
            {
                //LEDBoard
                if (Mtd.LEDboard)
                {
                    // The finish message carries only the state; work order, formula and batch
                    // fields stay at their defaults.
                    AutoScale.Model.LEDBoardModel ledmodel = new AutoScale.Model.LEDBoardModel()
                    {
                        ProductionState = AutoScale.Model.ProductionState.Finish
                    };
                    // obj must be a boxed bool, and anything else throws here and ends in the
                    // message box. Only true sends the Finish state; false writes nothing to the
                    // board.
                    if ((bool)obj)
                    {
                        Task task = new Task(() =>
                        {
                            if (ledBoard != null)
                                ledBoard.WriteLEDBoardContent(ledmodel);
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

        /// <summary>
        /// Template parts read in OnApplyTemplate. Each is null when the template has no element of
        /// that name, and later code checks for that before use.
        /// </summary>
        ccSingleCell pLblFormulaNo;
        ccSingleCell pCurrentWorkOrderNo;
        ccSingleCell pCurrentBatch;
        ccSingleCell pTotalBatch;
        ccSRun pccSRun;
        SingleCell1 pErrorMessage;
        ucBanburyControlState pSystemFeedState;
        ucFuncButton pFunBtn;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild gives null for a missing name, which later checks allow for. An
                // element of another type makes the cast throw, which skips every later line of
                // this block, including the event hooks.
                pLblFormulaNo = (ccSingleCell)this.GetTemplateChild("PART_LblFormulaNo");
                pCurrentWorkOrderNo = (ccSingleCell)this.GetTemplateChild("PART_CurrentWorkOrderNo");
                pCurrentBatch = (ccSingleCell)this.GetTemplateChild("PART_CurrentBatch");
                pTotalBatch = (ccSingleCell)this.GetTemplateChild("PART_TotalBatch");
                pErrorMessage = (SingleCell1)this.GetTemplateChild("PART_ErrorMessage");
                pccSRun = (ccSRun)this.GetTemplateChild("PART_RUN");
                pSystemFeedState = (ucBanburyControlState)this.GetTemplateChild("PART_SystemFeedState");
                pFunBtn = (ucFuncButton)this.GetTemplateChild("PART_FunBtn");

                if (pLblFormulaNo != null)
                {
                    // The label text is a string read from application resources, so it follows
                    // the current language only when this choice runs. OnBinding and
                    // OnChangeLanguage repeat it.
                    if (Mtd.ShowFormulaName)
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaName").ToString();
                    else
                        pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaNo").ToString();
                }

                // These handlers are hooked only when the parts were read without an exception. If
                // the template is applied again, they are added again.
                this.KeyDown += OPCWindow_KeyDown;
                this.Loaded += OPCWindow_Loaded;
                ContentRendered += OPCWindow_ContentRendered;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected virtual void OnBinding()
        {
            try
            {
                // Settings load first so that InitLoadPLC and the dialogs opened later can see
                // OpcSystemSetting.
                InitLoadSystemSetting();
                InitLoadPLC();

                // The LED board object exists only when an engine is present. Without ct, the LED
                // tasks later find ledBoard null and write nothing.
                if (ct != null)
                    ledBoard = new LEDBoard();

                if (ct != null)
                {
                    if (pLblFormulaNo != null)
                    {
                        if (Mtd.ShowFormulaName)
                            pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaName").ToString();
                        else
                            pLblFormulaNo.ContentNo = Application.Current.FindResource("FormulaNo").ToString();
                    }

                    // Each part gets a Binding with no explicit source, so it reads its path from
                    // the DataContext set just before. The path strings must match the property
                    // names of the engine's notify objects, or the cell stays empty.
                    if (pCurrentWorkOrderNo != null)
                    {
                        // This cell shows the formula name or formula number of CurrentWorkOrder,
                        // chosen by ShowFormulaName, not the work order number.
                        pCurrentWorkOrderNo.DataContext = ct.CurrentWorkOrder;
                        if (Mtd.ShowFormulaName)
                            BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new Binding("FormulaName"));
                        else
                            BindingOperations.SetBinding(pCurrentWorkOrderNo, ccSingleCell.ContentNoProperty, new Binding("FormulaNo"));
                    }


                    if (pCurrentBatch != null)
                    {
                        pCurrentBatch.DataContext = ct.CurrentWorkOrder;
                        BindingOperations.SetBinding(pCurrentBatch, ccSingleCell.ContentNoProperty, new Binding("CurrentBatch"));
                    }

                    if (pTotalBatch != null)
                    {
                        pTotalBatch.DataContext = ct.CurrentWorkOrder;
                        // The total batch cell displays FinishBatch of the current work order.
                        BindingOperations.SetBinding(pTotalBatch, ccSingleCell.ContentNoProperty, new Binding("FinishBatch"));

                    }

                    if (pErrorMessage != null)
                    {
                        pErrorMessage.DataContext = ct.AlarmNotify;
                        BindingOperations.SetBinding(pErrorMessage, SingleCell1.xuText, new Binding("ErrorMassage"));
                    }

                    if (pccSRun != null)
                    {
                        pccSRun.DataContext = ct.MachineParametersNotify;
                        // The run button's click and state-change events drive the start, pause
                        // and reset logic in pccSRun_ccClick and pccSRun_ccRunStateChange.
                        pccSRun.ccClick += pccSRun_ccClick;
                        pccSRun.ccRunStateChange += pccSRun_ccRunStateChange;
                    }

                    if (pFunBtn != null)
                    {
                        // The run button, the function buttons and the feed state all share
                        // MachineParametersNotify as DataContext, so they follow the same machine
                        // state.
                        pFunBtn.DataContext = ct.MachineParametersNotify;
                        pFunBtn.ClickReset += pFunBtn_ClickReset;
                        pFunBtn.ClickChaDan += pFunBtn_ClickChaDan;
                        pFunBtn.ClickKanDan += pFunBtn_ClickKanDan;
                        pFunBtn.AutoManualMode += pFunBtn_AutoManualMode;

                    }
                    if (pSystemFeedState != null)
                    {
                        pSystemFeedState.DataContext = ct.MachineParametersNotify;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        protected override void OnMenuAfterMenuClick(Business.Common.SystemClass.MenuEnum MenuCode, object obj)
        {
            // Sends a menu command to the engine or opens a dialog. This method has no try block,
            // so an exception from a cast, a null obj or a dialog reaches the caller.
            switch (MenuCode)
            {
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.Exit:
                    xMenu_MenuExit(null);
                    break;
                // Reloads material and bucket stock through the engine; ChannalTankChanged does
                // the same.
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.MaterialAndBucket:
                    if (ct != null)
                    {
                        ct.GetMaterialBucketsStock(false);
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.WoBatchChanged:
                    {
                        // obj must be a WorkOrderModel whose TargetBatchNum has a value; a null
                        // target throws. Without ct, no batch is updated.
                        WorkOrderModel workOrder = (WorkOrderModel)obj;
                        int targetBatch;
                        if (ct != null && ct.UpdateWorkOrderBatch(workOrder.WorkOrderNo, workOrder.TargetBatchNum.Value, out targetBatch, true))
                        {
                        }
                    }
                    break;
                // StartPacking takes no action in this window.
                case Business.Common.SystemClass.MenuEnum.StartPacking:
                    break;
                case Business.Common.SystemClass.MenuEnum.TankNoChanged:
                    {
                        // Formula details are reloaded only for an order in process. With no
                        // engine or an empty process order number, nothing happens.
                        // ct.CurrentProcessWorkOrder must not be null when ct is set.
                        string workOrderNo = string.Empty;
                        if (ct != null)
                            workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;

                        if (!string.IsNullOrEmpty(workOrderNo))
                        {
                            if (ct != null)
                            {
                                ct.OnUpdateFormulaDetail(workOrderNo);
                            }
                        }
                        break;
                    }
                // obj is turned into text and used as the work order number whose formula details
                // are reloaded, so obj must be non-null.
                case Business.Common.SystemClass.MenuEnum.WorkingParameterChanged:
                    if (ct != null)
                    {
                        ct.OnUpdateFormulaDetail(obj.ToString());
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.SystemConfig:
                    {
                        // obj must be the user's list of authorisation models. The cast throws for
                        // any other type, while a null passes through as a null list.
                        frm_SystemConfig frm = new frm_SystemConfig(OpcSystemSetting);
                        frm.listAuthModel = (List<UserAuthority.Model.AuthModel>)obj;
                        frm.ShowDialog();
                    }
                    break;
                case Business.Common.SystemClass.MenuEnum.FactoryConfig:
                    {
                        frm_FactoryConfig frm = new frm_FactoryConfig(OpcSystemSetting);
                        frm.ShowDialog();
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.HelixFillRun:
                    {
                        // Owner is set on this dialog and the next one, so WPF keeps them in front
                        // of the main window.
                        OPC.AutoWeighingSystem.WindowR windowR = new OPC.AutoWeighingSystem.WindowR(OpcSystemSetting);
                        windowR.Owner = this;
                        windowR.ShowDialog();
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.SuctionSetting:
                    {
                        OPC.AutoWeighingSystem.WindowS windowS = new OPC.AutoWeighingSystem.WindowS(OpcSystemSetting);
                        windowS.Owner = this;
                        windowS.ShowDialog();
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.SystemConfig2:
                    if (ct != null)
                    {
                        // SystemConfig2 and FoolProofing forms are opened by the engine instead of
                        // being built here.
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.frm_systemconfig2);
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.ScaleCalibration:
                    {
                        if (ct != null)
                        {
                            // Calibration opens only with an engine. The running flag is true only
                            // when MState is Running, and the host, deputy and liquid real-time
                            // value objects are passed to the dialog.
                            frm_CalibrationForMitsubishi frm = new frm_CalibrationForMitsubishi(OpcSystemSetting, ct == null ? false : (ct.MState == SystemEnum.RunningState.Running ? true : false), ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                            frm.ShowDialog();
                        }
                        break;
                    }
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.FactoryScrewConfig:
                    {
                        frm_FactoryScrewConfig frm = new frm_FactoryScrewConfig(OpcSystemSetting);
                        frm.ShowDialog();
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.FoolProofing:
                    if (ct != null)
                    {
                        ct.ShowDialogForm(SystemEnum.ShowDialogEnum.FoolProofing);
                    }
                    break;
                case AutoWeighingSystem.Business.Common.SystemClass.MenuEnum.ChannalTankChanged:
                    if (ct != null)
                    {
                        ct.GetMaterialBucketsStock(false);
                    }
                    break;
            }
        }

        protected override void OnChangeLanguage(string LanguageCode)
        {
            // The base class handles the language change first. The engine is then told the new
            // code, and the label is read again because ContentNo holds a copied string, not a
            // live resource reference.
            base.OnChangeLanguage(LanguageCode);
            try
            {
                if (ct != null)
                {
                    ct.OnSystemLanguageChange(LanguageCode);
                }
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
        /// 实时监控当前数据库连接
        /// </summary>
        protected void OnChangeDBConn()
        {
            // Starts an endless loop on a pool task. Every 10000 ms (10 s) it tests the connection
            // and sets the engine's DataBaseError flag to the inverse of DatabaseConnectionOK. The
            // loop has no exit, so it runs until the process ends, and each call starts another
            // loop.
            Task task = new Task(() =>
            {
                while (true)
                {
                    try
                    {
                        Mtd.TestDBConn();

                        if (ct != null)
                        {
                            ct.AlarmNotify.DataBaseError = !Mtd.DatabaseConnectionOK;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed test or flag update is only logged; the loop goes on to the
                        // next round.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.system);
                    }
                    // The sleep blocks this task's own thread, not the UI thread.
                    Thread.Sleep(10000);
                }
            });
            task.Start();
        }


        private void xMenu_MenuExit(object obj)
        {
            try
            {
                // Without a run button part, this method does nothing at all.
                if (pccSRun != null)
                {
                    // Exit is offered only when NormalState is Start or Running. In any other
                    // state only the A602 message is shown and the program keeps running.
                    if (pccSRun.NormalState == SRunEnum.Start || pccSRun.NormalState == SRunEnum.Running)
                    {
                        MessageBoxResult meresult = MessageBox.Show(Application.Current.FindResource("A603").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (meresult == MessageBoxResult.Yes)
                        {
                            // Environment.Exit ends the process at once with code 0, without going
                            // through the normal window closing path.
                            Environment.Exit(0);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.FindResource("A602").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        private void pFunBtn_ClickKanDan()
        {
            try
            {
                // MachineType must exist in the app settings. A missing key makes ToString throw,
                // and that ends in the message box below.
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")//密炼机没有看单业务
                    return;

                // This step needs an order in process. With no engine or an empty number, the A597
                // message is shown and nothing changes.
                string workOrderNo = string.Empty;
                if (ct != null)
                    workOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(workOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;
                }

                B_MainForm b_MainForm = new B_MainForm();
                if (ct != null)
                {
                    int targetBatch;
                    // The in-process order's target is set to its current batch by passing
                    // CurrentBatch with the true flag. Only on success is the resulting
                    // targetBatch stored through B_MainForm.
                    if (ct.UpdateWorkOrderBatch(workOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, true))
                    {
                        b_MainForm.UpdateTargetBatchNum(workOrderNo, targetBatch.ToString());
                        //record operation history start
                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {
                            try
                            {
                                // The log stores one operation header plus one field entry each
                                // for the order number and the batch change. For example, Batch 10
                                // and CurrentBatch 6 give old value "10" and new value "6". A
                                // logging failure goes to the operation error log and does not
                                // stop the flow.
                                OperationLog Ope = new OperationLog();
                                List<OperationLog> f = new List<OperationLog>();
                                Ope.Operator = UserAuthority.Common.Mtd.UserName;
                                Ope.OperatingForm = "W1242";
                                Ope.OperatingType = "W1241";
                                Ope.OperatingContent = "W1242";
                                Ope.OperatingTime = DateTime.Now;
                                OperationLog eachFiled = new OperationLog();
                                eachFiled.Field = "W0084";
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                f.Add(eachFiled);
                                eachFiled = new OperationLog();
                                eachFiled.Field = "W0101";
                                eachFiled.OldValve = ct.CurrentProcessWorkOrder.Batch.ToString();
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                f.Add(eachFiled);
                                new B_OperationLog().AddOperationLogs(f, Ope);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.operation);
                            }
                        }
                        //record operation history end
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                        // The schedule is refreshed after the operator closes the success message.
                        WorkOrderSechdule_Refresh(null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void pFunBtn_ClickChaDan()
        {
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString() == "1")//密炼机没有插单业务
                    return;

                B_MainForm b_MainForm = new B_MainForm();
                // The next order is read from the database before any other check, even when the
                // method then returns early.
                DataTable dt = b_MainForm.GetNextWorkOrder();

                string currentWorkOrderNo = string.Empty, nextWorkOrderNo = string.Empty;
                int currentSortID = 0;
                if (ct != null)
                    currentWorkOrderNo = ct.CurrentProcessWorkOrder.WorkOrderNo;
                if (string.IsNullOrEmpty(currentWorkOrderNo))
                {
                    MessageBox.Show(Application.Current.FindResource("A597").ToString());
                    return;

                }
                // An empty result means there is no waiting order to move forward, so A596 is
                // shown and nothing changes.
                if (dt.Rows.Count <= 0)
                {
                    MessageBox.Show(Application.Current.FindResource("A596").ToString());
                    return;
                }


                // Only the first row is used. currentSortID holds that row's SortID, not the
                // SortID of the order in process. int.Parse throws for a non-numeric value, which
                // the outer catch shows.
                nextWorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                currentSortID = int.Parse(dt.Rows[0]["SortID"].ToString());

                if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (ct != null)
                {
                    int targetBatch;
                    // Unlike pFunBtn_ClickKanDan, the flag passed is false and targetBatch is not
                    // written back. On success the order sequence is changed by
                    // UpdateSortIDForChaDan with both order numbers and the SortID read above.
                    if (ct.UpdateWorkOrderBatch(currentWorkOrderNo, ct.CurrentProcessWorkOrder.CurrentBatch, out targetBatch, false))
                    {
                        b_MainForm.UpdateSortIDForChaDan(currentWorkOrderNo, nextWorkOrderNo, currentSortID);
                        //record operation history start
                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {
                            try
                            {
                                OperationLog Ope = new OperationLog();
                                List<OperationLog> f = new List<OperationLog>();
                                Ope.Operator = UserAuthority.Common.Mtd.UserName;
                                Ope.OperatingForm = "W1242";
                                Ope.OperatingType = "W1240";
                                Ope.OperatingContent = "W1242";
                                Ope.OperatingTime = DateTime.Now;
                                OperationLog eachFiled = new OperationLog();
                                eachFiled.Field = "W0084";
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                f.Add(eachFiled);
                                eachFiled = new OperationLog();
                                eachFiled.Field = "W0101";
                                // This log records only the new CurrentBatch, with no old value
                                // for the batch.
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                f.Add(eachFiled);
                                new B_OperationLog().AddOperationLogs(f, Ope);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.operation);
                            }
                        }
                        //record operation history end
                        WorkOrderSechdule_Refresh(null);
                        // Here the schedule was refreshed before the success message, the reverse
                        // of the order in pFunBtn_ClickKanDan.
                        MessageBox.Show(Application.Current.FindResource("A599").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        private void pFunBtn_AutoManualMode()
        {
            try
            {
                if (ct != null)
                {
                    // Switching between automatic and manual mode is left entirely to the engine.
                    // Errors are only logged, with no message to the operator.
                    ct.AutoManual();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.system);
            }
        }

        private void pFunBtn_ClickReset()
        {
            try
            {
                // The reset needs a Yes answer. The log entries are written only after
                // PCControlReset returns. CurrentProcessWorkOrder must be non-null, or the outer
                // catch logs the error.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.PCControlReset(true);
                        //record operation history start
                        if (ct.CurrentProcessWorkOrder.WorkOrderNo != null)
                        {
                            try
                            {
                                OperationLog Ope = new OperationLog();
                                List<OperationLog> f = new List<OperationLog>();
                                Ope.Operator = UserAuthority.Common.Mtd.UserName;
                                Ope.OperatingForm = "W1242";
                                Ope.OperatingType = "W1239";
                                Ope.OperatingContent = "W1242";
                                Ope.OperatingTime = DateTime.Now;
                                OperationLog eachFiled = new OperationLog();
                                eachFiled.Field = "W0084";
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.WorkOrderNo;
                                f.Add(eachFiled);
                                eachFiled = new OperationLog();
                                eachFiled.Field = "W0101";
                                eachFiled.NewValue = ct.CurrentProcessWorkOrder.CurrentBatch.ToString();
                                f.Add(eachFiled);
                                new B_OperationLog().AddOperationLogs(f, Ope);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.operation);
                            }
                        }
                        //record operation history end
                    }
                    else
                    {
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.system);
            }
        }

        private void pccSRun_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.Start:
                            // rEnable guards against repeated Start clicks. It is cleared before
                            // the slow steps, so a second click while they run does nothing.
                            if (ct.MachineParametersNotify.rEnable == true)
                            {
                                ct.MachineParametersNotify.rEnable = false;

                                EncryptDogMtd encryptDog = new EncryptDogMtd();
                                encryptDog.WORunEncryptDogCheck();

                                // When the dog check fails, the method returns with rEnable still
                                // false. This handler does not set it back;
                                // pccSRun_ccRunStateChange does.
                                if (!encryptDog.EncryptDogState)
                                    return;

                                // The result decides the next step. False sets rEnable back to
                                // true and, under automatic or high-mixer control, calls
                                // CreateProcessDataBase. True leaves rEnable false until the
                                // state-change handler sets it.
                                bool analysisResult = ct.PCReadRun();

                                if (!analysisResult)
                                {
                                    ct.MachineParametersNotify.rEnable = true;

                                    if (Mtd.UseAutomaticControl || Mtd.UseHighMixerControl)
                                        CreateProcessDataBase();
                                }
                            }
                            break;
                        // Running and End need no action from this handler.
                        case SRunEnum.Running:
                            break;
                        case SRunEnum.Reset:
                            // A reset from the run button goes straight to the engine without
                            // confirmation or an operation log, unlike pFunBtn_ClickReset.
                            ct.PCControlReset(true);
                            break;
                        // Pause and Continued map to Pause(true) and Pause(false) on the engine.
                        case SRunEnum.Pause:
                            ct.Pause(true);
                            break;
                        case SRunEnum.Continued:
                            ct.Pause(false);
                            break;
                        case SRunEnum.End:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void pccSRun_ccRunStateChange(SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    // Any state change re-enables the guard set in pccSRun_ccClick. The new state
                    // name is then written to the readme log under "RunState" and stored in the
                    // shared RealTimeValue.RunState.
                    ct.MachineParametersNotify.rEnable = true;
                }
                ArrayList records = new ArrayList();
                records.Add(sRun.ToString());
                Log.GetIns().WriteReadmeLog(records, Common.Log.LogType.system, "RunState");
                AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue.RunState = sRun;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        /// <summary>
        /// ScaleClick事件
        /// 暂时弹出一个通用窗口来执行手动操作
        /// </summary>
        /// <param name="ScaleNo"></param>
        protected virtual void Scale_ScaleClick(int ScaleNo)
        {
            try
            {
                // The manual window opens only while the run button reports Running and an engine
                // exists. The scale number is passed as text, together with the settings copy and
                // the three real-time value objects.
                if (pccSRun != null && pccSRun.RunState == SRunEnum.Running)
                {
                    if (ct != null)
                    {
                        OPC.AutoWeighingSystem.ManualWindowEx window = new OPC.AutoWeighingSystem.ManualWindowEx(ScaleNo.ToString(), OpcSystemSetting, ct.HostRealTimeValue, ct.DeputyRealTimeValue, ct.LiquidRealTimeValue);
                        window.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 权限管理中心
        /// </summary>
        /// <param name="dicRole"></param>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // The base role handling runs first, and then the operator name in the settings copy
            // follows the role data.
            base.MainInterfaceRole(dicRole);
            try
            {
                //获取系统登录账号用户
                if (OpcSystemSetting != null)
                {
                    //操作工
                    if (dicRole.ContainsKey("UserName"))
                    {
                        // When the settings copy does not exist yet, the name is not stored here.
                        // A later InitLoadSystemSetting reads OperatorID from
                        // UserAuthority.Common.Mtd.UserName instead.
                        OpcSystemSetting.OperatorID = dicRole["UserName"];
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        protected virtual void OPCWindow_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // Login starts only after the window's content has been rendered, so the window is
                // already visible. Without UserApi, nothing happens.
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

        private void OPCWindow_Loaded(object sender, RoutedEventArgs e)
        {
            OnChangeDBConn();//开启实时监控数据库连接
        }

        /// <summary>
        /// 按键处理（与 FatekWindow_KeyDown 相同）
        /// </summary>
        private void OPCWindow_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.F8:
                        {
                            if (ct != null)
                            {
                                // The dialog is modal, and its completion event is wired to the
                                // engine's barcode handler before it opens. Without an engine, F8
                                // does nothing.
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
                            // A null user name makes ToUpper throw here, and the catch below shows
                            // the message.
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

        protected void ShowRubberScaleWindow()
        {
            try
            {
                // The rubber scale window opens only when a rubber scale exists, an engine is set
                // and more than one screen is attached.
                if (Mtd.RubberScaleExist && ct != null)
                {
                    if (System.Windows.Forms.Screen.AllScreens.Length > 1)
                    {
                        // The window is built before the screen lookup, from the engine's mixer,
                        // rubber material and process-config objects; the first argument is 1.
                        WinRubberScale frm = new WinRubberScale(1, ct.MixerRealTimeValueNotify, ct.CurrentProcessWorkOrder
                            , ct.RubberMachineParameterNotify, ct.MixerStateNotify, ct.ListRubberMaterialNotifys, ct.TopProcessConfig, ct.CenterProcessConfig, ct.BottomProcessConfig);

                        // Uses the first screen that is not primary. Its working area, which
                        // excludes the taskbar, sets the position and size, and the window is
                        // shown non-modally.
                        var screen = System.Windows.Forms.Screen.AllScreens.Where(p => p.Primary == false).FirstOrDefault();
                        if (screen != null)
                        {
                            System.Drawing.Rectangle rec = screen.WorkingArea;
                            frm.Top = rec.Top;
                            frm.Left = rec.Left;
                            frm.Width = screen.WorkingArea.Width;
                            frm.Height = screen.WorkingArea.Height;
                            frm.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public override void UptWoBatch(string strWorkOrderNO, int Batch)
        {
            if (ct != null)
            {
                int targetBatch;
                // Updates the order's batch through the engine with the true flag, as the
                // WoBatchChanged menu case does. The success result and targetBatch are not used,
                // and without an engine the call does nothing.
                ct.UpdateWorkOrderBatch(strWorkOrderNO, Batch, out targetBatch, true);
            }
        }
    }





}
