/*
 * Runs the main monitoring window for a weighing line with scale panels, stock tanks and a
 * high/low mixer pair, all driven through the control object ct. InitLoadPLC creates ct for
 * machine type 0 and hooks its events. OnApplyTemplate fetches the named template parts, and
 * OnBinding attaches those parts and the two mixer panels to ct's notify objects. When the window
 * loads, OnBinding runs first; the Loaded handler then lays out one to three scale panels from the
 * ScaleType string, MachineType and liquidSection, gives each scale its live values, and shrinks
 * the rubber-scale and low-mixer areas when they are not used. The click and reset handlers turn
 * operator actions into calls on ct, and MainInterfaceRole shows or hides relay weighing values
 * according to the user's role dictionary.
 */
using DataBackupRestore;
using DeviceService;
using EncryptDogCancel;
using Microsoft.Win32;
using ModbusInterface;
using LEDDeviceService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ScreenMonitor;
using System.Windows.Threading;
using UserAuthority;
using UserAuthority.Common;
using AutoWeighingSystem.UserControls;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using Newtonsoft.Json;

namespace AutoWeighingSystem
{
    /// <summary>
    /// OPCPLRHM.xaml 的交互逻辑
    /// </summary>
    [TemplatePart(Name = "PART_SP00", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(CustomControl.ccSRun))]
    [TemplatePart(Name = "PART_LMixerRUN", Type = typeof(CustomControl.ccSRun))]
    public partial class OPCPLRHM : OPCWindow
    {
        /// <summary>
        /// Stock-process template parts set in OnApplyTemplate. Each one stays null when the
        /// template has no part of that name, so OnBinding checks every one before using it.
        /// </summary>
        private CustomControl.ccStockProcess pSP00;
        private CustomControl.ccStockProcess pSP01;
        private CustomControl.ccStockProcess pSP02;
        private CustomControl.ccStockProcess pSP03;
        /// <summary>
        /// Run-state buttons for the high and low mixers. OnBinding routes their ccClick events to
        /// p_MixerRUN_ccClick and p_LMixerRUN_ccClick, and makes them visible only when ct and the
        /// part both exist.
        /// </summary>
        private CustomControl.ccSRun p_MixerRUN;
        private CustomControl.ccSRun p_LMixerRUN;

        public OPCPLRHM()
        {
            // Creates the XAML-named children (HostScale, GridScale, HighMixer, LowMixer and the
            // rest) that the other methods use by name. Template parts are not available yet and
            // are fetched later in OnApplyTemplate.
            InitializeComponent();
        }

        #region 初始化

        /// <summary>
        /// Holds "2" until the Loaded handler copies the configured machine type into it. Only the
        /// layout code in that handler reads this field; InitLoadPLC reads the setting directly.
        /// </summary>
        string MachineType = "2";

        /// <summary>
        /// Binds data, then configures the scale panels and the surrounding grids. The whole body
        /// sits in one try block, so an exception at any step shows its message and skips every
        /// later step. For example, a ColumnDefinitions index that is out of range leaves the scale
        /// contexts and the rubber-scale layout unset.
        /// </summary>
        private void OPCWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Binding runs before any layout work, so a failure in the layout code below
                // cannot stop the bindings from being made.
                OnBinding();
                // Replaces the default "2". Every MiddleScale choice below compares against this
                // value. Machine types other than "0" to "3" match no branch and leave MiddleScale
                // as it was.
                MachineType = Business.Common.SystemClass.SystemSetting.MachineType;
                //初始化秤量控件
                switch (Business.Common.SystemClass.SystemSetting.ScaleType.Length)
                {
                    // The length of ScaleType sets how many scale panels are used, one character
                    // per scale in the order host, deputy, liquid. Lengths other than 1, 2 or 3,
                    // an empty string included, match no case. In that case no panel is configured
                    // and GridScale keeps the widths from its XAML.
                    case 1:
                        // A 'P' sets PORL true and an 'L' sets it false. Any other character
                        // leaves this scale's PORL and MiddleScale unchanged.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            // On machine types 0 and 1, a 'P' scale uses Hidden when some scale in
                            // ScaleType is 'L' and liquidSection is on. Hidden keeps the middle
                            // area's layout space but draws nothing; otherwise the area is
                            // Collapsed and takes no space. Example: ScaleType "PL", type "1",
                            // liquidSection true gives the host Hidden.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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
                                // For an 'L' scale on types 0 and 1, the middle area follows
                                // liquidSection alone: Visible when it is on, Collapsed when it is
                                // off.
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
                            // In this branch PORL is assigned after the MiddleScale choice, but
                            // neither value depends on the other, so the order has no effect.
                            HostScale.PORL = false;
                        }
                        // Star weights 0.2, 1 and 0.2 plus three zeros total 1.4. Column 1
                        // therefore takes 1/1.4, about 71% of the width, and columns 3 to 5 take
                        // none.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Two scales. Character 0 drives HostScale exactly as in the one-scale case,
                    // and character 1 drives DeputyScale by the same rules. LiquidScale is not
                    // touched.
                    case 2:
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        // The Contains('L') test looks at the whole string, so the other scale's
                        // character counts. Example: "LP" on type "0" with liquidSection on makes
                        // the deputy 'P' Hidden, while "PP" collapses both middle areas.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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
                        // Weights 0.1, 1, 0.1, 1, 0 and 0.1 total 2.3. Columns 1 and 3 each take
                        // 1/2.3, about 43% of the width, and column 4 takes none.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    // Three scales. Characters 0, 1 and 2 drive HostScale, DeputyScale and
                    // LiquidScale, each under the same per-character rules.
                    case 3:
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        // LiquidScale follows the same 'P'/'L' rules as the other two scales. A
                        // 'P' in position 2 sets its PORL to true, even though the control is
                        // named LiquidScale.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        // Weights 0, 1, 0, 1, 1 and 0. Columns 1, 3 and 4 each take a third of the
                        // width, and the remaining columns take none.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                // Each scale's DataContext is the matching live-value object on ct. When ct is
                // null, the scale keeps whatever context it inherits and no material-name binding
                // is made.
                if (ct != null)
                {
                    HostScale.DataContext = ct.HostRealTimeValue;
                    // With ShowPartName on, MaterialNo is bound to the live value's MaterialName,
                    // and the title is taken from the resource keyed "MaterialName". With it off,
                    // both properties are left as they are.
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(HostScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        HostScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }

                // The deputy and liquid scales get their contexts no matter how long ScaleType is,
                // so a scale with no grid width still receives live values.
                if (ct != null)
                {
                    DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(DeputyScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        DeputyScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // The same pattern as the host scale, applied to the liquid live values.
                if (ct != null)
                {
                    LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(LiquidScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        LiquidScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }

                // With a rubber scale, ShowRubberScaleWindow handles its display. Without one,
                // ScaleArea's first column, second column (pixel-sized, so 0 px) and second row
                // are all shrunk to nothing.
                if (Business.Common.SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
                else
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                }
                //小料混练机窗口
                if (Common.Mtd.UseLowMixerControl==false)
                {
                    // This layout follows Common.Mtd.UseLowMixerControl, while the low-mixer run
                    // button in OnBinding follows SystemSetting.UseLowMixerControl. The two are
                    // therefore governed by separate settings.
                    gdHighLowMixer.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                    
                }
            }
            catch (Exception ex)
            {
                // Only shows the message. The window stays open with whatever layout was applied
                // before the failure.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 控件模板化

        /// <summary>
        /// Fetches the named template parts after the base template has been applied.
        /// GetTemplateChild returns null for a missing name, and casting null succeeds, so the
        /// field simply stays null. A part of the wrong type throws on its cast; the error goes to
        /// a message box and every later field stays unassigned.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                pSP00 = (CustomControl.ccStockProcess)GetTemplateChild("PART_SP00");
                pSP01 = (CustomControl.ccStockProcess)GetTemplateChild("PART_SP01");
                pSP02 = (CustomControl.ccStockProcess)GetTemplateChild("PART_SP02");
                pSP03 = (CustomControl.ccStockProcess)GetTemplateChild("PART_SP03");
                p_MixerRUN = (CustomControl.ccSRun)GetTemplateChild("PART_MixerRUN");
                p_LMixerRUN = (CustomControl.ccSRun)GetTemplateChild("PART_LMixerRUN");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 数据绑定

        /// <summary>
        /// Attaches the stock parts, run buttons, rubber grids and both mixer panels to ct's notify
        /// objects. Most bindings give an explicit Source, taken when the call runs. If ct later
        /// replaces one of those objects, the binding keeps pointing at the old instance until
        /// OnBinding runs again. Failures are written to the BLL log and not shown to the user.
        /// </summary>
        protected override void OnBinding()
        {
            base.OnBinding();
            try
            {
                // pSP00 shows text from the resource keys "TankNo" and "Stock" rather than live
                // data, and it is set even when ct is null. SetResourceReference follows later
                // changes to those resources.
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.ContentNoProperty, "Stock");
                }
                // Everything below needs ct. With ct null, only pSP00 is configured.
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        // The three stock parts share one MaterialStockNotify context and differ
                        // only in the property suffix 1, 2 or 3.
                        pSP01.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP01, CustomControl.ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));
                        BindingOperations.SetBinding(pSP01, CustomControl.ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));
                    }
                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP02, CustomControl.ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));
                        BindingOperations.SetBinding(pSP02, CustomControl.ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));
                    }
                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP03, CustomControl.ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));
                        BindingOperations.SetBinding(pSP03, CustomControl.ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));
                    }
                    if (p_MixerRUN != null)
                    {
                        p_MixerRUN.DataContext = ct.HMixerParametersNotify;
                        // Clicks go to p_MixerRUN_ccClick, which turns the selected run state into
                        // a call on ct.
                        p_MixerRUN.ccClick += p_MixerRUN_ccClick;

                        // Visibility is set only here. The button keeps its template visibility
                        // when ct or the part is missing.
                        p_MixerRUN.Visibility = Visibility.Visible;
                    }
                    // The low-mixer button needs SystemSetting.UseLowMixerControl, a non-null ct
                    // and the template part.
                    if (Business.Common.SystemClass.SystemSetting.UseLowMixerControl)
                    {
                        if (p_LMixerRUN != null)
                        {
                            p_LMixerRUN.DataContext = ct.LMixerParametersNotify;
                            p_LMixerRUN.ccClick += p_LMixerRUN_ccClick;

                            p_LMixerRUN.Visibility = Visibility.Visible;
                        }
                    }
                    // RubberBodyGrid and rubberGridCurrent share the machine-parameter object,
                    // while dgRubberlist receives the rubber material list.
                    RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                    rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    //小料混练机状态
                    HighMixer.SetBinding(ucHighLowMixer_H.xControlState, new Binding("HighMixerControlMode") {Source = ct.MixerStateNotify });
                    // The high-mixer state, motor, door and speed properties each bind one named
                    // property of MixerStateNotify. Because Source is explicit, the panel's own
                    // DataContext plays no part in these bindings.
                    HighMixer.SetBinding(ucHighLowMixer_H.xHighMixerRunning, new Binding("HHostMotorRun") {  Source = ct.MixerStateNotify});
                    HighMixer.SetBinding(ucHighLowMixer_H.xFeedingDoorOpen, new Binding("HMixerFeedingDoorOpenEnough") { Source = ct.MixerStateNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") {  Source = ct.MixerStateNotify});
                    HighMixer.SetBinding(ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = ct.MixerStateNotify });
                    // ShowFormulaName chooses both the label resource and the work-order property.
                    // When it is on, FormulaName is used for both; when it is off, FormulaNo is
                    // used for both.
                    if (Common.Mtd.ShowFormulaName)
                    {
                        HighMixer.SetResourceReference(ucHighLowMixer_H.xFormulaName, "FormulaName");
                        HighMixer.SetBinding(ucHighLowMixer_H.xFormulaNo, new Binding("FormulaName") { Source = ct.CurrentProcessWorkOrder });
                    }
                    else
                    {
                        HighMixer.SetResourceReference(ucHighLowMixer_H.xFormulaName, "FormulaNo");
                        HighMixer.SetBinding(ucHighLowMixer_H.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentProcessWorkOrder });
                    }
                    // The current and finished batch counts come from the same
                    // CurrentProcessWorkOrder as the formula.
                    HighMixer.SetBinding(ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = ct.CurrentProcessWorkOrder });
                    HighMixer.SetBinding(ucHighLowMixer_H.xBatch, new Binding("FinishBatch") { Source = ct.CurrentProcessWorkOrder });
                    // Set-point temperature and time come from CurrentProcessConfig; actual
                    // temperature, time and current come from mixerRealTimeParameterNotify. Both
                    // are read once from MixerRealTimeValueNotify when this code runs. If
                    // MixerRealTimeValueNotify is null, the exception here skips every remaining
                    // binding and goes to the log.
                    HighMixer.SetBinding(ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
                    HighMixer.SetBinding(ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    // The three process rows show SN and ProcessMassage from the top, center and
                    // bottom process configs, in that order.
                    HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.TopProcessConfig });
                    HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.TopProcessConfig });
                    HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.CenterProcessConfig });
                    HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.CenterProcessConfig });
                    HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.BottomProcessConfig });
                    HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.BottomProcessConfig });

                    //小料混练机状态
                    LowMixer.SetBinding(ucHighLowMixer_L.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
                    // Run and discharge state use the L-prefixed properties of the shared
                    // MixerStateNotify. The low panel's work-order values come from
                    // CurrentLowProcessWorkOrder, not CurrentProcessWorkOrder.
                    LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerRunning, new Binding("LHostMotorRun") { Source = ct.MixerStateNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = ct.CurrentLowProcessWorkOrder });
                    // Both branches bind xFormulaNo to FormulaNo, so ShowFormulaName changes only
                    // the low panel's label resource.
                    if (Common.Mtd.ShowFormulaName)
                    {
                        LowMixer.SetResourceReference(ucHighLowMixer_L.xFormulaName, "FormulaName");
                        LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentLowProcessWorkOrder });
                    }
                    else
                    {
                        LowMixer.SetResourceReference(ucHighLowMixer_L.xFormulaName, "FormulaNo");
                        LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentLowProcessWorkOrder });
                    }

                    // Each of the five batch slots binds its own property, LowBatch1 through
                    // LowBatch5, on the low work order.
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = ct.CurrentLowProcessWorkOrder });
                    // Set points and actual readings use the Low variants of the config and
                    // real-time objects on MixerRealTimeValueNotify. A null
                    // MixerRealTimeValueNotify ends binding here, and the error is logged.
                    LowMixer.SetBinding(ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
                    LowMixer.SetBinding(ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                }
              
            }
            catch (Exception ex)
            {
                // Unlike the Loaded and click handlers, binding errors are logged under BLL and
                // not shown to the user.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.BLL);
            }
        }

        #endregion

        //小料混练机启停按钮事件
        private void p_MixerRUN_ccClick(CustomControl.SRunEnum sRun)
        {
            // Maps the high-mixer button state to ct: IDEL, Ready and Running call PCMixerIDEL,
            // PCMixerReady and PCMixerRuning. PAUSE, RC and RP are accepted but do nothing, and so
            // does any click while ct is null. Exceptions from ct are shown in a message box.
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case CustomControl.SRunEnum.IDEL:
                            ct.PCMixerIDEL();
                            break;
                        case CustomControl.SRunEnum.PAUSE:
                            break;
                        case CustomControl.SRunEnum.Ready:
                            ct.PCMixerReady();
                            break;
                        case CustomControl.SRunEnum.Running:
                            ct.PCMixerRuning();
                            break;
                        case CustomControl.SRunEnum.RC:
                            break;
                        case CustomControl.SRunEnum.RP:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        //小料混练机启停按钮事件
        private void p_LMixerRUN_ccClick(CustomControl.SRunEnum sRun)
        {
            // Uses the same state mapping as the high-mixer handler but calls the PCLMixer
            // methods, so each button acts only on its own mixer.
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case CustomControl.SRunEnum.IDEL:
                            ct.PCLMixerIDEL();
                            break;
                        case CustomControl.SRunEnum.PAUSE:
                            break;
                        case CustomControl.SRunEnum.Ready:
                            ct.PCLMixerReady();
                            break;
                        case CustomControl.SRunEnum.Running:
                            ct.PCLMixerRuning();
                            break;
                        case CustomControl.SRunEnum.RC:
                            break;
                        case CustomControl.SRunEnum.RP:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 用户角色菜单设置规则

        /// <summary>
        /// 默认菜单按键规则
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string,string> dicRole)
        {
            // The base role rules run first, outside the try block. The "Middle" entry then
            // decides relay weighing value visibility for all three scales together.
            base.MainInterfaceRole(dicRole);
            try
            {
                // A "Middle" value of "1" shows the value on all three scales, any other value
                // leaves the current visibility unchanged, and a missing key collapses it.
                // Example: {"Middle":"0"} changes nothing, while an empty dictionary hides all
                // three.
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

        #region 控件设置

        /// <summary>
        /// 控制类实例初始化加载
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                // Only machine type "0" creates a control object here. It uses the low-mixer
                // variant when Common.Mtd.UseLowMixerControl is set and the high-mixer variant
                // otherwise. Type "2" and every other type leave ct unchanged.
                if (Business.Common.SystemClass.SystemSetting.MachineType == "0")
                {
                    if (Common.Mtd.UseLowMixerControl)
                        ct = new LM_SSRMachineProcessControl(OpcSystemSetting);
                    else
                        ct = new HM_SSRMachineProcessControl(OpcSystemSetting); 
                }
                else if (Business.Common.SystemClass.SystemSetting.MachineType == "2")
                {
                }
                // Work-order changes and license events from ct are routed to ct_WorkOrderChange
                // and ct_LicenseEvent. Both are hooked whenever ct is non-null, including a ct
                // that this method did not create.
                if (ct != null)
                {
                    ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                    ct.LicenseEvent += ct_LicenseEvent;
                }
            }
            catch (Exception ex)
            {
                // If the control object's constructor throws, ct keeps its previous value, and the
                // null checks elsewhere decide what still binds or runs.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 复位

        /// <summary>
        /// Asks for confirmation, using the resource "A600" followed by a question mark as the text
        /// and "A601" as the caption. Only a Yes answer with a non-null ct calls OnMixerReset.
        /// FindResource throws for a missing key; that error, like any failure in the reset itself,
        /// is logged under VIEWMODEL and not shown.
        /// </summary>
        private void HighMixer_HMixerReset()
        {
            try
            {
                if (System.Windows.MessageBox.Show((System.Windows.Application.Current.FindResource("A600").ToString()) + "?", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                    == System.Windows.MessageBoxResult.Yes)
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
                Common.Log.GetIns().WriteErrorLog(ex,Common.Log.LogType.VIEWMODEL);
            }
        }
        /// <summary>
        /// The low-mixer counterpart. It uses the same prompt and error handling but calls
        /// OnLowMixerReset.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                if (System.Windows.MessageBox.Show((System.Windows.Application.Current.FindResource("A600").ToString()) + "?", System.Windows.Application.Current.FindResource("A601").ToString(), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
                    == System.Windows.MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnLowMixerReset();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.VIEWMODEL);
            }
        }
        #endregion
    }
}
