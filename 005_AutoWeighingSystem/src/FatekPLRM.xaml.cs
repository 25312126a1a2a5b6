/*
 * Code-behind for a WPF monitoring window derived from FatekWindow that shows up to three weighing
 * scales, a rubber weighing area and a mixer (Banbury) panel. On load it reads
 * SystemClass.SystemSetting to decide which scale panels appear, how each one is styled and how
 * wide the grid columns are. OnApplyTemplate then binds template parts and named controls to the
 * shared notify objects in SystemClass.RealTimeValue, which drive every live value on screen.
 * InitLoadPLC picks the process controller held in the inherited ms field from MachineType. The
 * mixer run button and the reset image forward user commands to that controller, and they do
 * nothing while ms is null.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using static AutoWeighingSystem.Business.CustomMachine.CustomTemplate;
using AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Timers;
using CustomControl;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.UserControls;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;

namespace AutoWeighingSystem
{
    /// <summary>
    /// FatekPLRM.xaml 的交互逻辑
    /// </summary>
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(ccSRun))]
    public partial class FatekPLRM : FatekWindow
    {
        /// <summary>
        /// Template parts looked up by name in OnApplyTemplate; each stays null when the template
        /// has no part of that name, so every use is guarded by a null check.
        /// </summary>
        private ccStockProcess pSP00;
        private ccStockProcess pSP01;
        private ccStockProcess pSP02;
        private ccStockProcess pSP03;
        /// <summary>
        /// Mixer run/state button part whose ccClick is routed to p_MixerRUN_ccClick.
        /// </summary>
        private ccSRun p_MixerRUN;

        /// <summary>
        /// Machine type code compared as a string against "0" to "3"; the initial "2" is replaced
        /// by SystemSetting.MachineType in FatekWindow_Loaded before any branch reads it.
        /// </summary>
        string MachineType = "2";

        public FatekPLRM() : base()
        {
            InitializeComponent();
        }

        private void FatekWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MachineType = SystemClass.SystemSetting.MachineType;
                // The length of ScaleType is the number of scales: character 0 configures
                // HostScale, 1 DeputyScale and 2 LiquidScale. A length of 0 or more than 3 matches
                // no case, so no PORL, MiddleScale or column width is set and the XAML defaults
                // stay. A character other than 'P' or 'L' leaves that scale untouched.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        // 'P' sets PORL true. For machine types "0"/"1" the middle part is Hidden,
                        // which keeps its space reserved, only when the string also contains an
                        // 'L' and liquidSection is on; otherwise it is Collapsed and takes no
                        // space. Types "2"/"3" always show it, and any other type leaves
                        // MiddleScale as it was.
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                // Example: ScaleType "PL", MachineType "1", liquidSection true
                                // gives HostScale Hidden here and DeputyScale Visible in the 'L'
                                // branch, so both panels reserve the same middle space.
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;

                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }

                            HostScale.PORL = false;
                        }
                        // Star widths with one scale: 0.2 + 1 + 0.2 = 1.4 stars, so column 1 gets
                        // 1/1.4, about 71% of the width, and columns 3 to 5 get nothing.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0.0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0.0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Two scales: index 0 is handled exactly as in the one-scale case, then index
                    // 1 applies the same rules to DeputyScale.
                    case 2:
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }

                            HostScale.PORL = false;
                        }
                        // Same P/L rules as index 0, applied to DeputyScale.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Visible;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }

                            DeputyScale.PORL = false;
                        }
                        // Two scales: 0.1 + 1 + 0.1 + 1 + 0 + 0.1 = 2.3 stars, so columns 1 and 3
                        // each get 1/2.3, about 43%, with thin padding columns around them.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    // Three scales: indexes 0 and 1 repeat the two-scale logic and index 2 adds
                    // LiquidScale.
                    case 3:
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Hidden;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    HostScale.MiddleScale = Visibility.Visible;
                                else
                                    HostScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }

                            HostScale.PORL = false;
                        }
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    DeputyScale.MiddleScale = Visibility.Visible;
                                else
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }

                            DeputyScale.PORL = false;
                        }
                        // Same P/L rules again, applied to LiquidScale.
                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                    LiquidScale.MiddleScale = Visibility.Hidden;
                                else
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                    LiquidScale.MiddleScale = Visibility.Visible;
                                else
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }

                            LiquidScale.PORL = false;
                        }

                        // Three scales: the padding columns drop to zero and columns 1, 3 and 4
                        // each get one of three equal stars, one third of the width.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                // DataContexts are set whatever the scale count, so unused panels are still bound
                // to their real-time objects.
                HostScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
                DeputyScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
                LiquidScale.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;

                // With ShowPartName, MaterialNo shows the MaterialName of each scale's DataContext
                // instead of its XAML default. The title uses a dynamic resource reference, so it
                // follows changes to the "MaterialName" resource, for example a language switch.
                if (Common.Mtd.ShowPartName)
                {
                    //原料代码名称
                    this.HostScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    this.DeputyScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    this.LiquidScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                }
              
                // Nothing is changed when a rubber scale exists. Otherwise both rubber columns
                // shrink to zero, one in star units and one in pixels, and the rubber grid is
                // collapsed, so the scales take the whole area.
                if (SystemClass.SystemSetting.RubberScaleExist)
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
                // An exception skips all remaining layout and binding steps in this handler and is
                // shown to the user.
                MessageBox.Show(ex.Message);
            }
        }

        // 应用程序代码或此特性类型的任何子级能用来处理模板实例化的 OnApplyTemplate 方法。
        public override void OnApplyTemplate()
        {
            // The base template is applied first so GetTemplateChild can find the PART_ elements.
            base.OnApplyTemplate();

            try
            {
                // GetTemplateChild returns null for a missing part. An element of the wrong type
                // makes the explicit cast throw, and the catch then skips every binding below.
                pSP00 = (ccStockProcess)this.GetTemplateChild("PART_SP00");
                pSP01 = (ccStockProcess)this.GetTemplateChild("PART_SP01");
                pSP02 = (ccStockProcess)this.GetTemplateChild("PART_SP02");
                pSP03 = (ccStockProcess)this.GetTemplateChild("PART_SP03");
                p_MixerRUN = (ccSRun)this.GetTemplateChild("PART_MixerRUN");

                if (pSP00 != null)
                {
                    // SP00 is filled from dynamic resources "No" and "ProcessFlow", so it shows
                    // fixed labels; SP01 to SP03 instead bind to live work-order process rows.
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "No");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "ProcessFlow");
                }

                if (pSP01 != null)
                {
                    // Each of SP01 to SP03 binds Sort and ProcessMassage on its own
                    // workOrderProcessNotify object, numbered 1 to 3 in the same order.
                    pSP01.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1;
                    pSP01.SetBinding(ccStockProcess.SerialNoProperty, new Binding("Sort"));
                    pSP01.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                }

                if (pSP02 != null)
                {
                    pSP02.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2;
                    pSP02.SetBinding(ccStockProcess.SerialNoProperty, new Binding("Sort"));
                    pSP02.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                }

                if (pSP03 != null)
                {
                    pSP03.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3;
                    pSP03.SetBinding(ccStockProcess.SerialNoProperty, new Binding("Sort"));
                    pSP03.SetBinding(ccStockProcess.ContentNoProperty, new Binding("ProcessMassage"));
                }

                if (p_MixerRUN != null)
                {
                    // The run button's state comes from MixerParametersNotify, and its clicks are
                    // sent to the process controller through p_MixerRUN_ccClick.
                    p_MixerRUN.DataContext = SystemClass.RealTimeValue.MixerParametersNotify;
                    p_MixerRUN.ccClick += new ccSRun.OnClickEventArgs(p_MixerRUN_ccClick);
                    p_MixerRUN.Visibility = Visibility.Visible;
                }

                // RubberBodyGrid and rubberGridCurrent share currentRubberNotify, while the list
                // grid binds the rubber material list.
                RubberBodyGrid.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
                dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;
                rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

                //密炼机监控画面绑定
                //胶料温度、压强到转速
                BanburyMonitor.SetBinding(ucBanburyMonitor.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
                // Set values are read from processNotify.CurrentProcess. The Source is the object
                // CurrentProcess holds when this line runs, not a path through processNotify, so
                // the bindings follow property changes on that object only.
                BanburyMonitor.SetBinding(ucBanburyMonitor.xSetPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xSetSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });

                // Actual values come from mixerRealTimeParameterNotify. The actual time uses path
                // "Time", while the set time uses "MixingTime" on the process object.
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActPressure, new Binding("Pressure") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActSpeed, new Binding("Speed") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActTime, new Binding("Time") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActCurrent, new Binding("Current") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BanburyMonitor.SetBinding(ucBanburyMonitor.xActPower, new Binding("Power") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });

                // The state display and the control-state display read the same mixerStateNotify
                // object.
                BanburyState.DataContext = SystemClass.RealTimeValue.mixerStateNotify;
                BanburyControlState.DataContext = SystemClass.RealTimeValue.mixerStateNotify;

                // With ShowFormulaName the header text comes from the "FormulaName" resource and
                // the cell shows FormulaName; otherwise only the cell binding changes, to
                // FormulaNo.
                if (Common.Mtd.ShowFormulaName)
                {
                    ccMixerFormulaTitle.SetResourceReference(ccSingleCell.ContentNoProperty, "FormulaName");
                    ccMixerFormulaNo.SetBinding(ccSingleCell.ContentNoProperty, new Binding("FormulaName"));
                }
                else
                    ccMixerFormulaNo.SetBinding(ccSingleCell.ContentNoProperty, new Binding("FormulaNo"));

                // The work-order grid binds to processNotify itself, so its paths resolve against
                // the whole process notify object.
                MixerWorkOrderGrid.DataContext = SystemClass.RealTimeValue.processNotify;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        protected override void FatekWindow_ContentRendered(object sender, EventArgs e)
        {
            // Base handling runs first. The rubber scale step waits until content is rendered and
            // runs only when RubberScaleExist is set.
            base.FatekWindow_ContentRendered(sender, e);

            try
            {
                if (SystemClass.SystemSetting.RubberScaleExist)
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
        /// 密炼机操作
        /// </summary>
        /// <param name="sRun"></param>
        private void p_MixerRUN_ccClick(SRunEnum sRun)
        {
            try
            {
                // If ms is null, for instance after InitLoadPLC met a MachineType other than "0"
                // or "2", the click is ignored.
                if (ms != null)
                {
                    // Only IDEL, Ready and Run send a command to the controller; WaitReady, Away
                    // and Failure are accepted but do nothing.
                    switch (sRun)
                    {
                        case SRunEnum.IDEL://白色：密炼机空闲
                            ms.PCMixerIDEL();//人为确定复位，白色
                            break;
                        case SRunEnum.WaitReady://红色：密炼机等待就绪     一段时间后会自动变红，无需操作
                            break;
                        case SRunEnum.Ready://灰色：密炼机已经就绪                      手动就绪灰色
                            ms.PCMixerReady();
                            break;
                        case SRunEnum.Run://绿色：密炼机运行  手动合料绿色               如果系统未控制，人为再次确定，可以在打料状态下确定，绿色
                            ms.PCMixerRuning();
                            break;
                        case SRunEnum.Away:
                            break;
                        case SRunEnum.Failure:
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
        /// 动态角色控制
        /// </summary>
        /// <param name="dicRole"></param>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // Base role handling runs before the relay weighing value visibility is adjusted.
            base.MainInterfaceRole(dicRole);

            try
            {
                // A "Middle" key with value "1" shows the relay weighing value on all three
                // scales. The key with any other value leaves visibility unchanged, and a missing
                // key collapses it on all three.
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

        protected override void InitLoadPLC()
        {
            try
            {
                // Reads SystemSetting.MachineType directly rather than the MachineType field. "0"
                // picks between two controllers by liquidSection, "2" uses ProcessControl, and
                // other codes create none, so ms keeps whatever value it already had.
                if (SystemClass.SystemSetting.MachineType == "0")
                {
                    if (SystemClass.SystemSetting.liquidSection)
                        ms = new SP_ML_RMachineProcessControl();
                    else
                        ms = new SSRMachineProcessControl();
                }
                else if (SystemClass.SystemSetting.MachineType == "2")
                {
                    ms = new ProcessControl();
                }

                if (ms != null)
                {
                    // Subscribes the schedule refresh handler and the process start, batch update
                    // and end handlers to the chosen controller; with no controller nothing is
                    // subscribed.
                    ms.RefreshSchedule += new RefreshScheduleEventArgs(ms_RefreshSchedule);
                    ms.EProStart += new ProcessControlEventArgs(ct_EProStart);
                    ms.EProBatchUpt += new ProcessControlEventArgs(ct_EProBatchUpt);
                    ms.EProEnd += new ProcessControlEventArgs(ct_EProEnd);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void Scale_ScaleClick(int ScaleNo)
        {
            // Only forwards to the base, so scale clicks behave as in FatekWindow.
            base.Scale_ScaleClick(ScaleNo);
        }

        /// <summary>
        /// 密炼机急停画面上复位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Asks for confirmation with resource A600 plus "?" as the text and A601 as the
                // caption, and calls OnMixerReset only on Yes and only when a controller exists.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                    Application.Current.FindResource("A601").ToString(),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.OnMixerReset();
                    }
                }
                else
                    return;
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, errors here, including a missing A600/A601 resource,
                // are written to the PLC control log rather than shown in a message box.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.PLCCONTROLLOG);
            }
        }
    }
}
