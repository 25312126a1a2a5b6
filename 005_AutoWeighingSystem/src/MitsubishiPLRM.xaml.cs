/*
 * Builds the runtime screen for up to three weighing scales, an optional rubber or manual scale
 * panel, and the mixer's process, state and work order. Nearly all of it is wired by data binding
 * to objects exposed by ct. InitLoadPLC creates ct from SystemSetting.MachineType and subscribes
 * to its events. OnApplyTemplate and the Loaded handler then bind template parts, mixer panels and
 * scales to ct's notify objects, and they skip a binding wherever ct is still null. Click handlers
 * forward mixer commands and the reset request to ct. Each handler catches its own exceptions and
 * reports them, so one failed step does not propagate out of the window.
 */
using Common;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MitsubishiPLRM.xaml 的交互逻辑
    /// </summary>
    [TemplatePart(Name = "PART_SP00", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(CustomControl.ccSRun))]
    public partial class MitsubishiPLRM : MitsubishiWindow
    {
        #region 控件模板
        /// <summary>
        /// Template parts looked up by the names declared in the TemplatePart attributes. Because
        /// the lookup uses 'as', each one stays null when the template has no element of that name
        /// or the element is of another type, and every later use checks for null first.
        /// </summary>
        CustomControl.ccStockProcess pSP00;
        CustomControl.ccStockProcess pSP01;
        CustomControl.ccStockProcess pSP02;
        CustomControl.ccStockProcess pSP03;
        CustomControl.ccSRun p_MixerRUN;
        #endregion

        /// <summary>
        /// A local copy of SystemSetting.MachineType, refreshed at the start of the Loaded handler,
        /// so the "2" here only holds before that runs. The Loaded branches treat "0" and "1" as
        /// one group and "2" and "3" as another. Any other value matches neither group and leaves
        /// MiddleScale unchanged.
        /// </summary>
        private string MachineType = "2";

        #region 构造函数
        public MitsubishiPLRM()
        {
            // Builds the XAML tree, so named elements such as HostScale, GridScale and
            // gRubberScale exist from here on.
            InitializeComponent();
        }
        #endregion

        #region 画面初始化
        /// <summary>
        /// Sets each scale's PORL flag and MiddleScale visibility from one character of ScaleType
        /// (index 0 host, 1 deputy, 2 liquid). It then sizes the GridScale columns for the scale
        /// count, binds the scales to ct's real-time values and adds the rubber or manual scale
        /// panel. Any exception, including one from a null ScaleType, stops the rest of the method
        /// and is shown in a message box.
        /// </summary>
        void MitsubishiWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Read once here, so later changes to the setting do not affect the layout until
                // the handler runs again.
                MachineType = Business.Common.SystemClass.SystemSetting.MachineType;
                // The length of ScaleType is the scale count: 1 configures only HostScale, 2 adds
                // DeputyScale and 3 adds LiquidScale. A length of 0 or above 3 matches no case, so
                // no flag or column width is changed and the grid keeps its XAML widths.
                switch (Business.Common.SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        // 'P' sets PORL true and 'L' sets it false. Any other character leaves
                        // both PORL and MiddleScale as they were.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            // For MachineType "0" or "1", a 'P' scale's middle area is Hidden (its
                            // space kept) only when ScaleType contains an 'L' anywhere and
                            // liquidSection is on; otherwise it is Collapsed. For "2" and "3" it
                            // is always Visible. With ScaleType "P", Contains('L') is false, so
                            // the result is Collapsed.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                // For an 'L' scale under MachineType "0" or "1", visibility
                                // follows liquidSection alone: Visible when it is true, Collapsed
                                // when false. The 'P' branch above uses Hidden instead of Visible.
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }
                        // Star widths are relative. Weights of 0.2, 1 and 0.2 give column 1 a
                        // share of 1/1.4, about 71% of the width, with about 14% on each side.
                        // Columns 3 to 5 get weight 0 and take no space.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        // The same per-character rules as the one-scale case apply to the host
                        // scale. Because Contains('L') looks at the whole string, with "PL" the
                        // host 'P' scale becomes Hidden under MachineType "0" or "1" when
                        // liquidSection is on.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }
                        // Index 1 drives DeputyScale with the same rules as the host. For example,
                        // with "LP" the deputy gets PORL true, and Contains('L') finds the host's
                        // 'L', so it is Hidden when liquidSection is on.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    DeputyScale.MiddleScale = Visibility.Hidden;

                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }
                        // The weights 0.1, 1, 0.1, 1, 0 and 0.1 sum to 2.3. Columns 1 and 3 each
                        // get 1/2.3, about 43%, and columns 0, 2 and 5 each give a gap of about
                        // 4%. Column 4 takes no space.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    case 3:
                        // Repeats the host and deputy rules unchanged, then applies them to index
                        // 2 for LiquidScale.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    DeputyScale.MiddleScale = Visibility.Hidden;

                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }
                        // The third character may be 'P' as well as 'L', so LiquidScale can end up
                        // with PORL true under the same rules as the other scales.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)//判断是否有液体称,并且液体线已选择
                                {
                                    LiquidScale.MiddleScale = Visibility.Hidden;

                                }
                                else
                                {
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    LiquidScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }
                            LiquidScale.PORL = false;
                        }
                        // The weights 0, 1, 0, 1, 1 and 0 give columns 1, 3 and 4 one third each,
                        // with no gaps between them.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }
                // All three scales are bound regardless of ScaleType's length, each to its own
                // real-time object, so bindings inside a scale control resolve against that
                // object. When ct is null, nothing is set and each scale keeps whatever
                // DataContext it inherits.
                if (ct != null)
                {
                    this.HostScale.DataContext = ct.HostRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        // MaterialNo is bound to the MaterialName path of the scale's real-time
                        // object. The title is a dynamic resource reference to the "MaterialName"
                        // key, so it follows that resource if it is replaced. Without
                        // ShowPartName, both properties keep their template values.
                        this.HostScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.HostScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    this.DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        this.DeputyScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.DeputyScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    this.LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        this.LiquidScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.LiquidScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // ManualScaleUse is checked before RubberScaleExist, so when both are set only the
                // manual panel is built. The new control sets no DataContext of its own. Its paths
                // (ScaleValue, ScaleTValue and the rest) therefore resolve against the DataContext
                // it inherits once it is added to gRubberScale.
                if (Business.Common.SystemClass.SystemSetting.ManualScaleUse)
                {
                    var ucScale = new UserControls.ucManualScale();
                    ucScale.SetBinding(UserControls.ucManualScale.xWeighingValue, new Binding("ScaleValue"));
                    ucScale.SetBinding(UserControls.ucManualScale.xWeighingTValue, new Binding("ScaleTValue"));
                    ucScale.SetBinding(UserControls.ucManualScale.xWeighingLightSignal, new Binding("WeighingLightSignal"));
                    ucScale.SetBinding(UserControls.ucManualScale.xPLCOnlineState, new Binding("isPLCOnlineState"));
                    ucScale.SetBinding(UserControls.ucManualScale.xScaleOnlineState, new Binding("isScaleOnlineState"));
                    this.gRubberScale.Children.Add(ucScale);
                }
                else if (Business.Common.SystemClass.SystemSetting.RubberScaleExist)
                {
                    // Built only when manual mode is off. Its four paths also resolve against the
                    // DataContext inherited from gRubberScale.
                    var ucScale = new UserControls.ucRubberScale();
                    ucScale.SetBinding(UserControls.ucRubberScale.xWeighingValue, new Binding("ScaleValue"));
                    ucScale.SetBinding(UserControls.ucRubberScale.xRubberBarcode, new Binding("RubberBarcode"));
                    ucScale.SetBinding(UserControls.ucRubberScale.xScalePS, new Binding("RubberLaser"));
                    ucScale.SetBinding(UserControls.ucRubberScale.xConveyorPS, new Binding("DeliverRubberLaser"));
                    this.gRubberScale.Children.Add(ucScale);
                }
                else
                {
                    // With neither panel, the first two ScaleArea columns are set to zero width
                    // and RubberBodyGrid is collapsed, so the rubber area takes no space.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    RubberBodyGrid.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Reports the failure and leaves any settings made before it in place.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 重写加载控件模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Parts are looked up after the base call. GetTemplateChild returns null for a missing
            // name, and each section below then skips that part.
            base.OnApplyTemplate();

            try
            {
                //基本工位信息
                pSP00 = GetTemplateChild("PART_SP00") as CustomControl.ccStockProcess;
                // The remaining parts are fetched the same way. If one lookup throws, the catch
                // shows the message and no part after it is bound.
                pSP01 = GetTemplateChild("PART_SP01") as CustomControl.ccStockProcess;
                pSP02 = GetTemplateChild("PART_SP02") as CustomControl.ccStockProcess;
                pSP03 = GetTemplateChild("PART_SP03") as CustomControl.ccStockProcess;
                p_MixerRUN = GetTemplateChild("PART_MixerRUN") as CustomControl.ccSRun;

                #region PART_SP00
                // pSP00 gets no DataContext. Its text comes from the "No" and "ProcessFlow"
                // resource keys, so it is set even when ct is null.
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.SerialNoProperty, "No");
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.ContentNoProperty, "ProcessFlow");
                }
                #endregion

                #region PART_SP01
                // SP01, SP02 and SP03 each take one of the three process configs of
                // MixerRealTimeValueNotify (top, centre, bottom). Each binds SN and
                // ProcessMassage, so one control type shows three separate process lines. A null
                // MixerRealTimeValueNotify makes the property read throw, which skips every later
                // section.
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        pSP01.DataContext = ct.MixerRealTimeValueNotify.TopProcessConfig;
                        pSP01.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP01.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }
                }
                #endregion

                #region PART_SP02
                if (ct != null)
                {
                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.MixerRealTimeValueNotify.CenterProcessConfig;
                        pSP02.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP02.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }

                }
                #endregion

                #region PART_SP03
                if (ct != null)
                {

                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.MixerRealTimeValueNotify.BottomProcessConfig;
                        pSP03.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP03.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }

                }
                #endregion

                #region PART_MixerRUN
                // The run control is bound to MixerParametersNotify, and its clicks go to
                // p_MixerRUN_ccClick. It is made Visible only here, so without ct or the part it
                // keeps its template visibility.
                if (ct != null)
                {
                    if (p_MixerRUN != null)
                    {
                        p_MixerRUN.DataContext = ct.MixerParametersNotify;
                        p_MixerRUN.ccClick += p_MixerRUN_ccClick;
                        p_MixerRUN.Visibility = Visibility.Visible;
                    }
                }
                #endregion
                #region 密炼机
                // These named elements are set directly rather than fetched as template parts.
                // RubberBodyGrid and rubberGridCurrent share RubberMachineParameterNotify, and
                // BanburyState and BanburyControlState share MixerStateNotify. Nothing is bound
                // when ct is null.
                if (ct != null)
                {
                    RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                    rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
                    BanburyState.DataContext = ct.MixerStateNotify;
                    BanburyControlState.DataContext = ct.MixerStateNotify;

                    // The title's resource key and the value's binding path switch together, so
                    // the heading always names what the cell shows. The binding resolves against
                    // the DataContext ccMixerFormulaNo inherits.
                    if (Mtd.ShowFormulaName)
                    {
                        ccMixerFormulaTitle.SetResourceReference(CustomControl.ccSingleCell.ContentNoProperty, "FormulaName");
                        ccMixerFormulaNo.SetBinding(CustomControl.ccSingleCell.ContentNoProperty, new Binding("FormulaName"));
                    }
                    else
                    {
                        ccMixerFormulaTitle.SetResourceReference(CustomControl.ccSingleCell.ContentNoProperty, "FormulaNo");
                        ccMixerFormulaNo.SetBinding(CustomControl.ccSingleCell.ContentNoProperty, new Binding("FormulaNo"));
                    }
                    //工单显示
                    MixerWorkOrderGrid.DataContext = ct.CurrentProcessWorkOrder;
                }

                #endregion

            }
            catch (Exception ex)
            {
                // Any failure ends binding at that step and is reported to the user.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 页面加载完成
        protected override void MitsubishiWindow_ContentRendered(object sender, EventArgs e)
        {
            // The base handler runs first, then the rubber scale window is opened. This test reads
            // only RubberScaleExist, so it runs even when the Loaded handler chose the manual
            // panel.
            base.MitsubishiWindow_ContentRendered(sender, e);
            try
            {
                if (Business.Common.SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 密炼机按钮事件

        /// <summary>
        /// Acts only when ct exists and the shared RealTimeValue.RunState is PAUSE; at any other
        /// run state every click is ignored. The clicked state then decides the call: IDEL calls
        /// PCMixerIDEL, SETTING calls PCMixerReady and PAUSE calls PCMixerRuning. For example, with
        /// RunState PAUSE, a PAUSE click calls PCMixerRuning. RUN, STOP and STOPED do nothing.
        /// </summary>
        void p_MixerRUN_ccClick(CustomControl.SRunEnum sRun)
        {
            try
            {
                if (ct != null && Business.Common.SystemClass.RealTimeValue.RunState == CustomControl.SRunEnum.PAUSE)
                {
                    switch (sRun)
                    {
                        case CustomControl.SRunEnum.IDEL:
                            ct.PCMixerIDEL();
                            break;
                        case CustomControl.SRunEnum.RUN:
                            break;
                        case CustomControl.SRunEnum.SETTING:
                            ct.PCMixerReady();
                            break;
                        case CustomControl.SRunEnum.PAUSE:
                            ct.PCMixerRuning();
                            break;
                        case CustomControl.SRunEnum.STOP:
                            break;
                        case CustomControl.SRunEnum.STOPED:
                            break;
                        default:
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 界面权限
        /// <summary>
        /// Applied after the base handling. A "Middle" entry of "1" shows the relay weighing value
        /// on all three scales, and a missing key collapses it on all three. A "Middle" entry with
        /// any other value leaves them as they were.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                if (dicRole.ContainsKey("Middle"))
                {
                    if (dicRole["Middle"] == "1")
                    {
                        HostScale.ShowRelayWeighingValue = Visibility.Visible;
                        DeputyScale.ShowRelayWeighingValue = Visibility.Visible;
                        LiquidScale.ShowRelayWeighingValue = Visibility.Visible;
                    }
                }
                else
                {
                    HostScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    DeputyScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    LiquidScale.ShowRelayWeighingValue = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 加载控制模式事件
        protected override void InitLoadPLC()
        {
            try
            {
                // MachineType "0" and "2" each create a different control class from
                // subSystemSetting. Any other value creates nothing here, so ct keeps its prior
                // value.
                if (Business.Common.SystemClass.SystemSetting.MachineType == "0")
                {
                    ct = new SP_ML_RMachineProcessControl(subSystemSetting);
                }
                else if (Business.Common.SystemClass.SystemSetting.MachineType == "2")
                {
                    ct = new MSRMachineProcessControl(subSystemSetting);
                }
                if (ct != null)
                {
                    // These events are subscribed only when ct is non-null. An exception while
                    // creating ct skips the subscriptions and is shown in a message box.
                    ct.WorkOrderChange += ct_WorkOrderChange;
                    ct.LicenseEvent += ct_LicenseEvent;
                    ct.EProStart += ct_EProStart;
                    ct.EProBatchUpt += ct_EProBatchUpt;
                    ct.EProEnd += ct_EProEnd;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 备用秤
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            // Passes the scale number to the base class unchanged.
            base.Scale_ScaleClick(ScaleNo);
        }
        #endregion

        #region 密炼机重置
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // Asks for confirmation with text and caption taken from application resources,
                // adding "?" to the text. A Yes answer resets through ct only when ct exists; No
                // returns without acting.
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
                // Errors here, such as FindResource throwing for a missing key, are written to the
                // system log instead of a message box, so the user sees no message.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemLog);
            }
        }
        #endregion
    }

}
