/*
 * Lays out and binds a WPF window that shows up to three scales, stock bins and high- and
 * low-speed mixer panels, and passes operator commands on to the object held in ct. InitLoadPLC
 * assigns ct and subscribes to its events. OnApplyTemplate stores the named template parts in
 * fields. The Loaded handler calls OnBinding first and then sizes the scale grid from the
 * ScaleType and MachineType settings. OnBinding only works once ct is set and the parts were
 * found, since it skips anything null. The run-button and reset handlers only call into ct, and
 * MainInterfaceRole shows or collapses the relay weighing value from a role dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using System.Windows.Data;
using Microsoft.Reporting.WinForms;
using CustomControl;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.UserControls;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(ccSRun))]
    [TemplatePart(Name = "PART_LMixerRUN", Type = typeof(ccSRun))]
    /// <summary>
    /// MitsubishiPLRHM.xaml 的互動邏輯
    /// </summary>
    public partial class MitsubishiPLRHM : MitsubishiWindow
    {
        #region 全局声明
        public MitsubishiPLRHM()
        {
            InitializeComponent();
        }
        #endregion

        #region 控件讀寫
        /// <summary>
        /// Template parts filled by OnApplyTemplate. A field stays null if the template has no part
        /// of that name, and OnBinding then skips it. pSP00 gets only resource-based labels, while
        /// pSP01 to pSP03 are bound to numbered stock properties.
        /// </summary>
        ccStockProcess pSP00;
        ccStockProcess pSP01;
        ccStockProcess pSP02;
        ccStockProcess pSP03;
        /// <summary>
        /// Run-button parts for the high and low mixers. OnBinding routes their ccClick events to
        /// p_MixerRUN_ccClick and p_LMixerRUN_ccClick and makes them visible.
        /// </summary>
        ccSRun p_MixerRUN;
        ccSRun p_LMixerRUN;
        /// <summary>
        /// Starts as "2" but is overwritten from SystemSetting.MachineType on load, before any
        /// scale rule reads it. The scale rules treat "0" and "1" alike and "2" and "3" alike. Any
        /// other value leaves MiddleScale as it was.
        /// </summary>
        string MachineType = "2";
        #region 加载
        /// <summary>
        /// OnBinding runs before the layout step, so the template-part bindings are in place first.
        /// Any exception stops all remaining steps and is shown in a message box. An out-of-range
        /// column or row index also counts, because GridScale is indexed up to column 5.
        /// </summary>
        private void MitsubishiWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //獲取機型
                OnBinding();
                // Read after OnBinding, so it affects only the scale visibility rules below, not
                // the bindings.
                MachineType = SystemClass.SystemSetting.MachineType;
                // The length of ScaleType sets how many scales are configured. The characters, 'P'
                // or 'L', apply to HostScale, DeputyScale and LiquidScale in that order. Lengths
                // other than 1, 2 or 3 match no case, so no scale is configured and GridScale
                // keeps the widths it already has.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        //磅秤配置
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            // For a 'P' scale on machine type "0" or "1", MiddleScale is Hidden
                            // when ScaleType also contains an 'L' and liquidSection is set, and
                            // Collapsed otherwise. Hidden keeps the element's layout space, while
                            // Collapsed gives it up. Example: ScaleType "PL", machine type "1",
                            // liquidSection true gives HostScale Hidden and DeputyScale Visible.
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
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
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            // For an 'L' scale on machine type "0" or "1", MiddleScale follows
                            // liquidSection alone, and types "2" and "3" always show it. PORL is
                            // set false after the visibility choice, whereas 'P' sets it true
                            // first. Any character other than 'P' or 'L' leaves both properties
                            // untouched.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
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

                        // With one scale, only column 1 has real width. Star values 0.2, 1 and 0.2
                        // give it 1/1.4, about 71 percent of the grid, with 0.2/1.4, about 14
                        // percent, on each side. Columns 3 to 5 get zero width.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Two scales: HostScale takes ScaleType[0] and DeputyScale takes ScaleType[1],
                    // with the same 'P' and 'L' rules as the one-scale case. The Contains('L')
                    // test checks the whole string, so in "PL" the P scale's middle part is Hidden
                    // because of the other scale's L. LiquidScale is not configured here.
                    case 2:
                        //磅秤配置
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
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
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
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

                        // DeputyScale reads the second character. Apart from the scale it targets,
                        // this block repeats the HostScale rules unchanged.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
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
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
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

                        // Star widths 0.1, 1, 0.1, 1, 0 and 0.1 sum to 2.3. Columns 1 and 3 each
                        // get 1/2.3, about 43 percent, with gaps of 0.1/2.3, about 4 percent,
                        // around them. Column 4 is zero.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    // Three scales: the third character configures LiquidScale with the same
                    // rules. LiquidScale can therefore still be set up as a 'P' scale.
                    case 3:
                        //磅秤配置
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if(MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
                                {
                                    HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if(MachineType == "2" || MachineType == "3")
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
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
                                {
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if(MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
                                {
                                    DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if(MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }

                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection == true)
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
                        else if (SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection == true)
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

                        // Scale columns 1, 3 and 4 each get star width 1, a third of the grid
                        // each. Spacer columns 0, 2 and 5 are zeroed, so columns 3 and 4 sit side
                        // by side with no gap.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }
                // Each scale's DataContext is set to its own real-time value object from ct,
                // whether or not that scale was configured above. With ShowPartName set,
                // MaterialNo is bound to MaterialName on that object. The title becomes a dynamic
                // resource reference that follows any replacement of the "MaterialName" resource.
                // Without ShowPartName, MaterialNo and MaterialTitle are not touched here.
                if (ct != null)
                {
                    HostScale.DataContext = ct.HostRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        HostScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        DeputyScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        LiquidScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // Without a rubber scale, ScaleArea's column 0 gets zero star width, column 1 zero
                // pixels and row 1 zero star height. The rest of ScaleArea then takes that space.
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
                else
                {
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                }
                // This reads Common.Mtd.UseLowMixerControl. When it is off, columns 1 and 2 of
                // gdHighLowMixer are zeroed, leaving only column 0 with width. OnBinding instead
                // tests SystemClass.SystemSetting.UseLowMixerControl before wiring p_LMixerRUN.
                if (!Common.Mtd.UseLowMixerControl)
                {
                    gdHighLowMixer.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }

        #endregion
        #region OnApplyTemplate

        /// <summary>
        /// WPF normally applies the template before Loaded, so these fields are usually set by the
        /// time OnBinding reads them. GetTemplateChild returns null for a name not in the template,
        /// and the cast passes null through. A part of another type throws InvalidCastException:
        /// the message is shown and the fields after it stay unassigned.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                pSP00 = (ccStockProcess)this.GetTemplateChild("PART_SP00");
                pSP01 = (ccStockProcess)this.GetTemplateChild("PART_SP01");
                pSP02 = (ccStockProcess)this.GetTemplateChild("PART_SP02");
                pSP03 = (ccStockProcess)this.GetTemplateChild("PART_SP03");
                p_MixerRUN = (ccSRun)this.GetTemplateChild("PART_MixerRUN");
                p_LMixerRUN = (ccSRun)this.GetTemplateChild("PART_LMixerRUN");
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }
        #endregion
        #region OnBinding
        /// <summary>
        /// Wires the template parts and mixer user controls to objects reached through ct. Only the
        /// pSP00 labels work without ct, since they come from the "TankNo" and "Stock" resources
        /// and have no data source. Each Binding with an explicit Source holds the object the ct
        /// property returned at this call. If ct later replaces, say, CurrentProcessWorkOrder, the
        /// control keeps reading the old object until OnBinding runs again.
        /// </summary>
        protected void OnBinding()
        {
            try
            {
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        // Bins 1 to 3 share MaterialStockNotify as DataContext and differ only in
                        // numbered property names. For example, pSP02 reads BucketNo2 and
                        // MaterialStock2.
                        pSP01.DataContext = ct.MaterialStockNotify;
                        pSP01.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));
                        pSP01.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));
                    }
                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.MaterialStockNotify;
                        pSP02.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));
                        pSP02.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));
                    }
                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.MaterialStockNotify;
                        pSP03.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));
                        pSP03.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));
                    }
                    // The high mixer button is wired and shown whenever the part exists. The low
                    // mixer button is wired and shown only when SystemSetting.UseLowMixerControl
                    // is also set.
                    if (p_MixerRUN != null)
                    {
                        p_MixerRUN.DataContext = ct.HMixerParametersNotify;
                        p_MixerRUN.ccClick += new ccSRun.OnClickEventArgs(p_MixerRUN_ccClick);
                        p_MixerRUN.Visibility = Visibility.Visible;
                    }
                    if (SystemClass.SystemSetting.UseLowMixerControl)
                    {
                        if (p_LMixerRUN != null)
                        {
                            p_LMixerRUN.DataContext = ct.LMixerParametersNotify;
                            p_LMixerRUN.ccClick += new ccSRun.OnClickEventArgs(p_LMixerRUN_ccClick);
                            p_LMixerRUN.Visibility = Visibility.Visible;
                        }
                    }
                    //SK区域
                    RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    // The rubber area uses DataContext rather than explicit sources.
                    // RubberBodyGrid and rubberGridCurrent share RubberMachineParameterNotify, and
                    // dgRubberlist gets ListRubberMaterialNotifys, so relative paths in their
                    // children resolve against these objects.
                    dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;

                    rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    //单阶密炼机
                    HighMixer.SetBinding(ucHighLowMixer_H.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
                    // Motor running, feeding door, discharge door and speed all come from
                    // MixerStateNotify. The control-mode binding just above reads
                    // HighMixerControlMode on that same object.
                    HighMixer.SetBinding(ucHighLowMixer_H.xHighMixerRunning, new Binding("HHostMotorRun") { Source = ct.MixerStateNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xFeedingDoorOpen, new Binding("HMixerFeedingDoorOpenEnough") { Source = ct.MixerStateNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = ct.MixerStateNotify });
                    // ShowFormulaName switches the title resource key and the bound
                    // CurrentProcessWorkOrder property together. The caption therefore always
                    // names the kind of value shown: formula name or formula number.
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
                    HighMixer.SetBinding(ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = ct.CurrentProcessWorkOrder });
                    HighMixer.SetBinding(ucHighLowMixer_H.xBatch, new Binding("FinishBatch") { Source = ct.CurrentProcessWorkOrder });
                    // The xSet values read from CurrentProcessConfig, while the xAct values read
                    // same-named properties, such as Temperature, from
                    // mixerRealTimeParameterNotify. Both objects are fetched through
                    // ct.MixerRealTimeValueNotify once, at this call.
                    HighMixer.SetBinding(ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
                    HighMixer.SetBinding(ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentProcessConfig });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    HighMixer.SetBinding(ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerRealTimeParameterNotify });
                    // The three process rows show SN and ProcessMassage from TopProcessConfig,
                    // CenterProcessConfig and BottomProcessConfig in that order.
                    HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.TopProcessConfig });
                    HighMixer.HighMixerProcess1.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.TopProcessConfig });
                    HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.CenterProcessConfig });
                    HighMixer.HighMixerProcess2.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.CenterProcessConfig });
                    HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcessSort, new Binding("SN") { Source = ct.BottomProcessConfig });
                    HighMixer.HighMixerProcess3.SetBinding(ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = ct.BottomProcessConfig });

                    //單阶低速
                    LowMixer.SetBinding(ucHighLowMixer_L.xControlState, new Binding("HighMixerControlMode") { Source = ct.MixerStateNotify });
                    // The low mixer takes its control mode from the same HighMixerControlMode
                    // property as the high mixer. Its running and discharge state come from the
                    // L-prefixed properties. Its work-order values come from
                    // CurrentLowProcessWorkOrder.
                    LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerRunning, new Binding("LHostMotorRun") { Source = ct.MixerStateNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = ct.MixerStateNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = ct.CurrentLowProcessWorkOrder });
                    if (Common.Mtd.ShowFormulaName)
                    {
                        LowMixer.SetResourceReference(ucHighLowMixer_L.xFormulaName, "FormulaName");
                        LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaName") { Source = ct.CurrentLowProcessWorkOrder });
                    }
                    else
                    {
                        LowMixer.SetResourceReference(ucHighLowMixer_L.xFormulaName, "FormulaNo");
                        LowMixer.SetBinding(ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = ct.CurrentLowProcessWorkOrder });
                    }
                    // The five batch fields map one to one onto LowBatch1 to LowBatch5.
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = ct.CurrentLowProcessWorkOrder });
                    LowMixer.SetBinding(ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = ct.CurrentLowProcessWorkOrder });
                    // These mirror the high mixer's set and actual bindings but use
                    // CurrentLowProcessConfig and mixerLowRealTimeParameterNotify.
                    LowMixer.SetBinding(ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
                    LowMixer.SetBinding(ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = ct.MixerRealTimeValueNotify.CurrentLowProcessConfig });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActTemp, new Binding("Temperature") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActTime, new Binding("Time") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                    LowMixer.SetBinding(ucHighLowMixer_L.xActCurrent, new Binding("Current") { Source = ct.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify });
                }
            }
            catch (Exception me)
            {
                // Unlike the other handlers, a failure here is only logged through Common.Log with
                // LogType.Nlog and no message box appears. Bindings after the failing statement
                // are not made.
                Common.Log.GetIns().WriteErrorLog(me, Common.Log.LogType.Nlog);
            }
        }
        #endregion

        #region PART_MixerRUN_ccClick

        /// <summary>
        /// Maps a run-button state to a call on ct: IDEL, READY and RUN call PCMixerIDEL,
        /// PCMixerReady and PCMixerRuning. INITIAL, PAUSE, STOP and any other value do nothing. A
        /// click is ignored while ct is null, and an exception from ct is shown in a message box.
        /// </summary>
        void p_MixerRUN_ccClick(CustomControl.SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.IDEL:
                            ct.PCMixerIDEL();
                            break;
                        case SRunEnum.INITIAL:
                            break;
                        case SRunEnum.READY:
                            ct.PCMixerReady();
                            break;
                        case SRunEnum.RUN:
                            ct.PCMixerRuning();
                            break;
                        case SRunEnum.PAUSE:
                            break;
                        case SRunEnum.STOP:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }

        #endregion

        #region PART_LMixerRUN_ccClick

        /// <summary>
        /// Low-mixer counterpart of p_MixerRUN_ccClick, calling PCLMixerIDEL, PCLMixerReady and
        /// PCLMixerRuning for the same three states. OnBinding hooks it up only when
        /// SystemSetting.UseLowMixerControl is set.
        /// </summary>
        void p_LMixerRUN_ccClick(CustomControl.SRunEnum sRun)
        {
            try
            {
                if (ct != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.IDEL:
                            ct.PCLMixerIDEL();
                            break;
                        case SRunEnum.INITIAL:
                            break;
                        case SRunEnum.READY:
                            ct.PCLMixerReady();
                            break;
                        case SRunEnum.RUN:
                            ct.PCLMixerRuning();
                            break;
                        case SRunEnum.PAUSE:
                            break;
                        case SRunEnum.STOP:
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }

        #endregion

        #region MainInterfaceRole
        /// <summary>
        /// 添加权限
        /// </summary>
        /// <param name="dicRole"></param>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // The base implementation runs first, then the "Middle" entry sets
            // ShowRelayWeighingValue on all three scales.
            base.MainInterfaceRole(dicRole);
            try
            {
                // There are three outcomes. The key present with "1" shows the value, and the key
                // absent collapses it. The key present with any other string, such as "0", changes
                // nothing, so the scales keep their current setting. The comparison is an exact
                // string match.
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
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }
        #endregion
        #endregion

        #region 类步成核心加栽
        /// <summary>
        /// Creates ct only when SystemSetting.MachineType is "0": an LM_SSRMachineProcessControl if
        /// Common.Mtd.UseLowMixerControl is set, otherwise an HM_SSRMachineProcessControl, both
        /// from subSystemSetting. For any other machine type, ct keeps its existing value. The
        /// handlers ct_WorkOrderChange and ct_LicenseEvent are subscribed only if ct is non-null
        /// afterwards.
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                if (SystemClass.SystemSetting.MachineType == "0")
                {
                    if (Common.Mtd.UseLowMixerControl)
                        ct = new LM_SSRMachineProcessControl(subSystemSetting);
                    else
                        ct = new HM_SSRMachineProcessControl(subSystemSetting);
                }
                if (ct != null)
                {
                    ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                    ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);
                }
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message);
            }
        }
        #endregion

        #region 对话框计数回调函数
        /// <summary>
        /// Asks for confirmation of a high-mixer reset with a Yes/No dialog. Its text is the "A600"
        /// resource plus a question mark, and its caption is "A601". Only Yes with a non-null ct
        /// calls OnMixerReset. FindResource throws when no resource has the key; that or any reset
        /// failure is logged with LogType.All, not shown.
        /// </summary>
        private void HighMixer_HMixerReset()
        {
            try
            {
                if (MessageBox.Show((Application.Current.FindResource("A600")).ToString() + "?", (Application.Current.FindResource("A601")).ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnMixerReset();
                    }
                }
            }
            catch (Exception me)
            {
                Common.Log.GetIns().WriteErrorLog(me, Common.Log.LogType.All);
            }
        }
        /// <summary>
        /// Low-mixer counterpart of HighMixer_HMixerReset, with the same dialog resources and
        /// logging, ending in OnLowMixerReset.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                if (MessageBox.Show((Application.Current.FindResource("A600")).ToString() + "?", (Application.Current.FindResource("A601")).ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ct != null)
                    {
                        ct.OnLowMixerReset();
                    }
                }
            }
            catch (Exception me)
            {
                Common.Log.GetIns().WriteErrorLog(me, Common.Log.LogType.All);
            }
        }
        #endregion
    }
}
