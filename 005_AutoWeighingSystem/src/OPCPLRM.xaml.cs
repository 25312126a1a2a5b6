/*
 * Runs a mixer monitoring window. On load it lays out up to three scale panels from the scale-type
 * string and the machine type. It points the scales, the stock-process template parts, the mixer
 * panels and the rubber area at data objects held by the process-control object ct, and it hides
 * the rubber area when no rubber scale is configured. OnApplyTemplate caches the template parts
 * first, so OnBinding, called from the Loaded handler, can bind them; beyond the base binding,
 * OnBinding binds only what it finds set. InitLoadPLC picks the process-control class from
 * SystemSetting.MachineType and subscribes to its events, and clicks on the run control and the
 * reset image are sent to ct as mixer commands.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;
using Common;
using CustomControl;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(ccSRun))]

    /// <summary>
    /// OPCPLRM.xaml 的交互逻辑
    /// </summary>
    public partial class OPCPLRM : OPCWindow
    {
        /// <summary>
        /// Template parts looked up by name in OnApplyTemplate. Each stays null if the template has
        /// no element of that name, and OnBinding checks for null before using any of them.
        /// </summary>
        private ccStockProcess pSP00;
        private ccStockProcess pSP01;
        private ccStockProcess pSP02;
        private ccStockProcess pSP03;
        /// <summary>
        /// Run-state control from PART_MixerRUN. Its clicks reach p_MixerRUN_ccClick only after
        /// OnBinding has run with both this part and ct set.
        /// </summary>
        private ccSRun p_MixerRUN;

        /// <summary>
        /// Starts as "2", but the Loaded handler overwrites it from SystemSetting.MachineType
        /// before the scale layout reads it.
        /// </summary>
        private string MachineType = "2";
        public OPCPLRM()
        {
            // Loads the XAML, which creates the named elements such as GridScale, the three scales
            // and the rubber grids used by the Loaded handler and OnBinding.
            InitializeComponent();
        }

        /// <summary>
        /// Loaded handler. Binding comes first, then each character of SystemSetting.ScaleType
        /// configures one scale panel in order: index 0 is HostScale, index 1 is DeputyScale and
        /// index 2 is LiquidScale. 'P' sets PORL true and 'L' sets it false; any other character
        /// leaves that panel as it was. An empty string or one longer than three characters matches
        /// no case, so the panels and column widths keep their XAML values.
        /// </summary>
        private void OPCWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                OnBinding();
                MachineType  = SystemSetting.MachineType;
                //默认称量部位
                switch (SystemSetting.ScaleType.Length)
                {
                    // Single scale: only HostScale is configured, and DeputyScale and LiquidScale
                    // keep their current state.
                    case 1:
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            // P scale on machine type 0 or 1: the middle area is Hidden, keeping
                            // its space, when the string also holds an 'L' and a liquid section is
                            // configured, and Collapsed otherwise. Types 2 and 3 always show it,
                            // and any other type leaves MiddleScale unchanged.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else HostScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            // L scale on machine type 0 or 1: the middle area is Visible only with
                            // a liquid section and Collapsed without one. Types 2 and 3 always
                            // show it.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;
                            HostScale.PORL = false;

                        }
                        // Star widths 0.2, 1, 0.2, 0, 0, 0 add up to 1.4, so column 1 takes 1/1.4
                        // (about 71%) of the grid width, with narrow margins on both sides, and
                        // columns 3 to 5 collapse.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else HostScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;
                            HostScale.PORL = false;
                        }
                        // The second character drives DeputyScale with the same P and L rules as
                        // the first.
                        if (SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                else DeputyScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                DeputyScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) DeputyScale.MiddleScale = Visibility.Visible;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                DeputyScale.MiddleScale = Visibility.Visible;
                            DeputyScale.PORL = false;
                        }
                        // Two scales: widths 0.1, 1, 0.1, 1, 0, 0.1 add up to 3.3 stars. Columns 1
                        // and 3 each get about 30% of the width, column 4 collapses, and thin
                        // spacers sit around and between them.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    case 3:
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else HostScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                HostScale.MiddleScale = Visibility.Visible;
                            HostScale.PORL = false;
                        }
                        if (SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                else DeputyScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                DeputyScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) DeputyScale.MiddleScale = Visibility.Visible;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                DeputyScale.MiddleScale = Visibility.Visible;
                            DeputyScale.PORL = false;
                        }
                        // The third character drives LiquidScale. For example, "PPL" on machine
                        // type 0 with liquidSection true gives Host and Deputy PORL true with
                        // MiddleScale Hidden, and LiquidScale PORL false with MiddleScale Visible.
                        if (SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
                                    LiquidScale.MiddleScale = Visibility.Hidden;
                                else LiquidScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                                LiquidScale.MiddleScale = Visibility.Visible;

                        }
                        else if (SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection) LiquidScale.MiddleScale = Visibility.Visible;
                                else
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                                LiquidScale.MiddleScale = Visibility.Visible;
                            LiquidScale.PORL = false;
                        }
                        // Three scales: columns 1, 3 and 4 get one star each, a third of the width
                        // apiece, and spacer columns 0, 2 and 5 shrink to zero.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }


                // Each scale reads its live values from its own ct object. Without ct, the scales
                // keep their current DataContext.
                if (ct != null)
                {
                    HostScale.DataContext = ct.HostRealTimeValue;
              
                    // With ShowPartName, the material field binds to the MaterialName property of
                    // that scale's real-time value and the title takes the resource keyed
                    // "MaterialName". Otherwise both keep their XAML setting.
                    if (Mtd.ShowPartName)
                    {
                        HostScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        DeputyScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        LiquidScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }

                // With a rubber scale, the layout is left as in XAML and OPCWindow_ContentRendered
                // opens the rubber scale window later. Without one, both rubber columns shrink to
                // zero and the rubber body grid is taken out of layout.
                if (SystemSetting.RubberScaleExist)
                {
                                   }
                else
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    RubberBodyGrid.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // A failure in binding or layout is only shown to the user. Steps already done
                // before the exception stay applied, and the remaining steps are skipped.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Caches the named parts of the window's template. A part missing from the template yields
        /// null. A part of another type throws on the cast; the throw is caught, and that field and
        /// the ones after it are left unassigned.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                pSP00 = (ccStockProcess)GetTemplateChild("PART_SP00");
                pSP01 = (ccStockProcess)GetTemplateChild("PART_SP01");
                pSP02 = (ccStockProcess)GetTemplateChild("PART_SP02");
                pSP03 = (ccStockProcess)GetTemplateChild("PART_SP03");

                p_MixerRUN = (ccSRun)GetTemplateChild("PART_MixerRUN");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 复写绑定方法
        /// </summary>
        protected override void OnBinding()
        {
            // The base binding runs outside the try, so its exceptions go to the caller instead of
            // the message box below.
            base.OnBinding();
            try
            {
                // PART_SP00 shows header text from the resources "No" and "ProcessFlow", so it
                // does not depend on ct. The parts below need ct for their data.
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "No");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "ProcessFlow");
                }
                if (ct != null)
                {
                    // Parts 01, 02 and 03 show the top, center and bottom process configurations,
                    // each binding SN and ProcessMassage of its own object.
                    if (pSP01 != null)
                    {
                        pSP01.DataContext = ct.TopProcessConfig;
                        pSP01.SetBinding(ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP01.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }
                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.CenterProcessConfig;
                        pSP02.SetBinding(ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP02.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }
                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.BottomProcessConfig;
                        pSP03.SetBinding(ccStockProcess.SerialNoProperty, new Binding("SN"));
                        pSP03.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                    }
                    // The run control is shown and wired only when both the part and ct exist. Its
                    // click handler sends mixer commands to ct.
                    if (p_MixerRUN != null)
                    {
                        p_MixerRUN.DataContext = ct.MixerParametersNotify;
                        p_MixerRUN.ccClick += p_MixerRUN_ccClick;
                        p_MixerRUN.Visibility = Visibility.Visible;
                    }
                    // The rubber panels and the Banbury monitor, state and control panels take
                    // their data straight from ct and are used without a null check.
                    RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                    rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    BanburyMonitor.DataContext = ct.MixerRealTimeValueNotify;
                    BanburyState.DataContext = ct.MixerStateNotify;
                    BanburyControlState.DataContext = ct.MixerStateNotify;
                    // ShowFormulaName switches both formula cells together between formula name
                    // and formula number, so the title resource always matches the bound value.
                    if (Mtd.ShowFormulaName)
                    {
                        ccMixerFormulaTitle.SetResourceReference(ccSingleCell.ContentNoProperty, "FormulaName");
                        ccMixerFormulaNo.SetBinding(ccSingleCell.ContentNoProperty, new Binding("FormulaName"));
                    }
                    else
                    {
                        ccMixerFormulaTitle.SetResourceReference(ccSingleCell.ContentNoProperty, "FormulaNo");
                        ccMixerFormulaNo.SetBinding(ccSingleCell.ContentNoProperty, new Binding("FormulaNo"));
                    }
                    // DataContext receives the work-order object as it is at this moment. If
                    // ct.CurrentProcessWorkOrder is later replaced, the grid does not pick it up
                    // unless OnBinding runs again.
                    MixerWorkOrderGrid.DataContext = ct.CurrentProcessWorkOrder;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// After the first render, opens the rubber scale window only when a rubber scale is
        /// configured. This matches the Loaded handler, which keeps the rubber area only in that
        /// case.
        /// </summary>
        protected override void OPCWindow_ContentRendered(object sender, EventArgs e)
        {
            base.OPCWindow_ContentRendered(sender, e);
            try
            {
                if (SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Commands reach the mixer only when ct exists and RealTimeValue.RunState is Runing;
        /// otherwise every click is ignored. Reset sends PCMixerIDEL, Ready sends PCMixerReady and
        /// Runing sends PCMixerRuning, while Pause, Termianting and Interval send nothing.
        /// </summary>
        private void p_MixerRUN_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ct != null && RealTimeValue.RunState == SRunEnum.Runing)
                {
                    switch (sRun)
                    {
                        case SRunEnum.Reset:
                            ct.PCMixerIDEL(); break;
                        case SRunEnum.Pause:
                            break;
                        case SRunEnum.Ready:
                            ct.PCMixerReady(); break;
                        case SRunEnum.Runing:
                            ct.PCMixerRuning(); break;
                        case SRunEnum.Termianting:
                            break;
                        case SRunEnum.Interval:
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
        /// 在主界面显示的设备
        /// </summary>
        /// <param name="dicRole"></param>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // The "Middle" role sets the relay weighing value on all three scales. A value of "1"
            // shows it, a missing key hides it, and any other value leaves the current visibility.
            // A null dicRole that gets past the base call fails at ContainsKey and ends in the
            // message box.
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

        /// <summary>
        /// 根据机型加载不同
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                // Only machine types "0" and "2" create a process-control object here. For any
                // other type ct is left as it was; while it stays null, the subscriptions below
                // and every ct-guarded step in the window are skipped.
                if (SystemSetting.MachineType == "0")
                {
                    ct = new SP_ML_RMachineProcessControl(OpcSystemSetting);
                }
                else if (SystemSetting.MachineType == "2")
                {
                    ct = new MSRMachineProcessControl(OpcSystemSetting);
                }
                // The handlers are attached right after creation so that events raised by the new
                // ct reach this window.
                if (ct != null)
                {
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

        /// <summary>
        /// Adds nothing to the base behavior; scale clicks are handled entirely by OPCWindow.
        /// </summary>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            base.Scale_ScaleClick(ScaleNo);
        }

        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Asks for confirmation, using resource A600 followed by a question mark as the
                // text and A601 as the caption. Only a Yes answer with ct set calls OnMixerReset.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString()+"?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnMixerReset();
                    }
                }
                else
                {
                    // A No answer leaves without sending anything.
                    return;
                }
            }
            catch (Exception ex)
            {
                // A missing resource key makes FindResource throw. That error, like any error from
                // the reset, goes to the OPC_Interface log instead of a message box.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.OPC_Interface);
            }
        }
    }
}
