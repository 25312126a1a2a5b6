/*
 * Code-behind for a WPF window derived from FatekWindow. It lays out up to three scale controls,
 * fetches four stock-process parts and two run controls from the template, and binds the high and
 * low mixer panels to shared objects under SystemClass.RealTimeValue. OnApplyTemplate wires the
 * template parts and mixer bindings, while the Loaded handler sets scale visibility and column
 * widths from SystemSetting (ScaleType, MachineType, liquidSection). InitLoadPLC assigns the
 * controller object ms and subscribes to its events. The run-button and reset handlers then
 * forward operator actions to ms, and do nothing while ms is null.
 */
using static AutoWeighingSystem.Business.CustomMachine.CustomTemplate;
using AutoWeighingSystem.Business.Common;
using Common;
using AutoWeighingSystem.Model;
using CustomControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_MixerRUN", Type = typeof(ccSRun))]
    [TemplatePart(Name = "PART_LMixerRUN", Type = typeof(ccSRun))]
    public partial class FatekPLRHM : FatekWindow
    {
        /// <summary>
        /// Template parts looked up by name in OnApplyTemplate. Each stays null when the template
        /// has no element of that name, so every later use checks for null first.
        /// </summary>
        private ccStockProcess pSP00;
        private ccStockProcess pSP01;
        private ccStockProcess pSP02;
        private ccStockProcess pSP03;

        /// <summary>
        /// Run controls for the high mixer (PART_MixerRUN) and the low mixer (PART_LMixerRUN).
        /// Their ccClick events go to p_MixerRUN_ccClick and p_LMixerRUN_ccClick.
        /// </summary>
        private ccSRun p_MixerRUN;
        private ccSRun p_LMixerRUN;
        /// <summary>
        /// Starts as "2" and is replaced with SystemSetting.MachineType when the Loaded handler
        /// runs. The visibility branches below compare this copy, not the setting.
        /// </summary>
        string MachineType = "2";

        public FatekPLRHM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded handler: chooses how each scale control shows its middle value and sizes the
        /// scale grid columns from the number of characters in ScaleType. It then sets the scale
        /// DataContexts and optional bindings, and collapses the rubber-scale and low-mixer areas
        /// when they are not used.
        /// </summary>
        void FatekWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // MachineType values "0" and "1" share one rule below, and "2" and "3" share
                // another. Any other value leaves MiddleScale unchanged.
                MachineType = SystemClass.SystemSetting.MachineType;
                // Each character of ScaleType configures one control, by position: index 0 is
                // HostScale, 1 is DeputyScale, 2 is LiquidScale. A length of 0 or more than 3
                // matches no case, so no scale or grid column is changed. A null ScaleType throws
                // here, and the catch then skips all remaining setup, including the DataContexts.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    // With one character, only HostScale is configured. Worked example: for "P"
                    // with MachineType "1", Contains('L') is false, so MiddleScale becomes
                    // Collapsed and PORL becomes true.
                    case 1:
                        // A 'P' character sets PORL true. The MiddleScale choice depends on
                        // MachineType and on whether any 'L' appears anywhere in ScaleType. A
                        // character other than 'P' or 'L' leaves both properties untouched.
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            // Hidden keeps the middle element's layout space but draws nothing,
                            // while Collapsed removes the space. So a 'P' scale reserves room only
                            // when an 'L' scale with liquidSection is also present.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if(MachineType=="2" || MachineType=="3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            // For an 'L' character, MachineType "0" or "1" shows the middle value
                            // only when liquidSection is on. MachineType "2" or "3" always shows
                            // it.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            // PORL is set false only after MiddleScale, and only for 'L'. The 'P'
                            // branch sets it true before MiddleScale.
                            HostScale.PORL = false;
                        }
                        // Star widths 0.2 : 1 : 0.2 with columns 3 to 5 at zero. Of a total of 1.4
                        // stars, column 1 gets 1/1.4, about 71% of the width, and columns 0 and 2
                        // about 14% each.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Two characters configure HostScale and then DeputyScale with the same rules.
                    // Example: "PL" with MachineType "1" and liquidSection on gives HostScale PORL
                    // true with MiddleScale Hidden, and DeputyScale MiddleScale Visible with PORL
                    // false.
                    case 2:
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }
                        // The second character configures DeputyScale. The Contains('L') test
                        // still scans the whole ScaleType string, so an 'L' at index 0 also
                        // affects this scale.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }
                        // Stars 0.1, 1, 0.1, 1, 0, 0.1 total 2.3. Columns 1 and 3 each get 1/2.3,
                        // about 43%, and the three 0.1 columns about 4% each.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    // Three characters configure all three scales in order, using the same P/L
                    // rules as the shorter cases.
                    case 3:
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                HostScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                DeputyScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }
                        // The third character configures LiquidScale, even when it is 'P'. The
                        // same Hidden/Collapsed/Visible rules apply as for the other two scales.
                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains<char>('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    LiquidScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    LiquidScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    LiquidScale.MiddleScale = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    LiquidScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                LiquidScale.MiddleScale = System.Windows.Visibility.Visible;
                            }
                            LiquidScale.PORL = false;
                        }
                        // Columns 1, 3 and 4 each get one star and the spacer columns get zero, so
                        // each of the three wide columns takes a third of the width.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }
                
                // These DataContexts are set after the switch. Any binding created without a
                // Source on these three controls, including the MaterialName bindings below,
                // resolves against the matching RealTimeValue object.
                this.HostScale.DataContext = SystemClass.RealTimeValue.HostRealTimeValue;
                this.DeputyScale.DataContext = SystemClass.RealTimeValue.DeputyRealTimeValue;
                this.LiquidScale.DataContext = SystemClass.RealTimeValue.LiquidRealTimeValue;
                // With ShowPartName on, the material value is bound to the DataContext's
                // MaterialName property, and the title is a dynamic reference to the resource key
                // "MaterialName". The title therefore follows later changes to that resource. With
                // the flag off, neither property is set here.
                if (Common.Mtd.ShowPartName)
                {
                    BindingOperations.SetBinding(HostScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    BindingOperations.SetBinding(DeputyScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    BindingOperations.SetBinding(LiquidScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                }

                // With no rubber scale, the first column and second row of ScaleArea are shrunk to
                // zero. Their space goes to the remaining columns and rows of that grid.
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
                else
                {
                    // Column 0 is zeroed as a star width and column 1 as a fixed pixel width. Both
                    // end up taking no space.
                    ScaleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                    ScaleArea.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);
                    ScaleArea.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Star);
                }

                // Without low-mixer control, columns 1 and 2 of gdHighLowMixer are zeroed, so only
                // column 0 keeps space. This uses Common.Mtd.UseLowMixerControl, the same flag
                // InitLoadPLC reads.
                if (!Common.Mtd.UseLowMixerControl)
                {
                    gdHighLowMixer.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Pixel);

                    gdHighLowMixer.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the Loaded setup stops the remaining steps and is shown to the
                // operator as its message.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs when the control template is applied. It fetches the named parts, binds them and
        /// the mixer panels to the shared RealTimeValue objects, and hooks the run-control clicks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first, so GetTemplateChild can find the named parts.
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null for a missing name, which the casts pass through.
                // An element of the wrong type makes the cast throw, and the catch below then
                // skips all remaining bindings.
                pSP00 = (ccStockProcess)this.GetTemplateChild("PART_SP00");
                pSP01 = (ccStockProcess)this.GetTemplateChild("PART_SP01");
                pSP02 = (ccStockProcess)this.GetTemplateChild("PART_SP02");
                pSP03 = (ccStockProcess)this.GetTemplateChild("PART_SP03");

                p_MixerRUN = (ccSRun)this.GetTemplateChild("PART_MixerRUN");
                p_LMixerRUN = (ccSRun)this.GetTemplateChild("PART_LMixerRUN");
                 
                if (pSP00 != null)
                {
                    // pSP00 gets no data binding. Both properties are dynamic references to the
                    // resources "TankNo" and "Stock".
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }
                if (pSP01 != null)
                {
                    // pSP01 to pSP03 each take workOrderProcessNotify1, 2 or 3 as DataContext.
                    // Their SerialNo and ContentNo bind to the BucketNo and MaterialStock property
                    // carrying the same digit.
                    pSP01.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1; 
                    BindingOperations.SetBinding(pSP01, ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));
                    BindingOperations.SetBinding(pSP01, ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));
                }
                if (pSP02 != null)
                {
                    pSP02.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2; 
                    BindingOperations.SetBinding(pSP02, ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));
                    BindingOperations.SetBinding(pSP02, ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));
                }
                if (pSP03 != null)
                {
                    pSP03.DataContext = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3; 
                    BindingOperations.SetBinding(pSP03, ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));
                    BindingOperations.SetBinding(pSP03, ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));
                }

                // The high-mixer run control is shown and hooked whenever it exists. It reads
                // HMixerParametersNotify and sends clicks to p_MixerRUN_ccClick.
                if (p_MixerRUN != null)
                {
                    p_MixerRUN.DataContext = SystemClass.RealTimeValue.HMixerParametersNotify;
                    p_MixerRUN.ccClick += new ccSRun.OnClickEventArgs(p_MixerRUN_ccClick);
                    p_MixerRUN.Visibility = System.Windows.Visibility.Visible;
                }

                // The low-mixer run control is hooked and shown only when
                // SystemSetting.UseLowMixerControl is on. Note that this is a different flag
                // source from the Common.Mtd flag used by the Loaded handler and InitLoadPLC.
                if (SystemClass.SystemSetting.UseLowMixerControl)
                {
                    if (p_LMixerRUN != null)
                    {
                        p_LMixerRUN.DataContext = SystemClass.RealTimeValue.LMixerParametersNotify;
                        p_LMixerRUN.ccClick += new ccSRun.OnClickEventArgs(p_LMixerRUN_ccClick);
                        p_LMixerRUN.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                // RubberBodyGrid and rubberGridCurrent share currentRubberNotify as DataContext.
                // The rubber list takes listRubberMaterialNotifys.
                this.RubberBodyGrid.DataContext = SystemClass.RealTimeValue.currentRubberNotify;
                this.dgRubberlist.DataContext = SystemClass.RealTimeValue.listRubberMaterialNotifys;

                this.rubberGridCurrent.DataContext = SystemClass.RealTimeValue.currentRubberNotify;

                // Each binding sets an explicit Source, so it does not depend on HighMixer's
                // DataContext. Control mode and door or motor states come from mixerStateNotify,
                // and speed comes from processNotify.
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xControlState, new Binding("MixerControlMode") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xHighMixerRunning, new Binding("HHostMotorRun") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xFeedingDoorOpen, new Binding("HMixerFeedingDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xDischargeState, new Binding("HDischargeDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xHighLowSpeed, new Binding("HighLowSpeed") { Source = SystemClass.RealTimeValue.processNotify });

                // The resource key for the label and the bound property switch together between
                // FormulaName and FormulaNo, so the caption always matches the value shown.
                if (Common.Mtd.ShowFormulaName)
                {
                    HighMixer.SetResourceReference(UserControls.ucHighLowMixer_H.xFormulaName, "FormulaName");
                    BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xFormulaNo, new Binding("FormulaName") { Source = SystemClass.RealTimeValue.processNotify });
                }
                else
                {
                    HighMixer.SetResourceReference(UserControls.ucHighLowMixer_H.xFormulaName, "FormulaNo");
                    BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xFormulaNo, new Binding("FormulaNo") { Source = SystemClass.RealTimeValue.processNotify });
                }
                // Current batch and batch total come from processNotify.
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xCurrentBatch, new Binding("CurrentBatch") { Source = SystemClass.RealTimeValue.processNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xBatch, new Binding("Batch") { Source = SystemClass.RealTimeValue.processNotify });
                // The set-point Source is the object held in CurrentProcess at this moment. The
                // binding follows that object's Temperature and MixingTime, not whatever
                // CurrentProcess holds later.
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processNotify.CurrentProcess });
                // Actual high-mixer readings use Temperature, Time and Current of
                // mixerRealTimeParameterNotify. The low mixer below reads the Low-prefixed
                // properties of the same object.
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xActTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xActTime, new Binding("Time") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BindingOperations.SetBinding(HighMixer, UserControls.ucHighLowMixer_H.xActCurrent, new Binding("Current") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });

                // The three process rows inside HighMixer show Sort and ProcessMassage from the
                // same workOrderProcessNotify1 to 3 objects that pSP01 to pSP03 use.
                BindingOperations.SetBinding(HighMixer.HighMixerProcess1, UserControls.ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1 });
                BindingOperations.SetBinding(HighMixer.HighMixerProcess1, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify1 });
                BindingOperations.SetBinding(HighMixer.HighMixerProcess2, UserControls.ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2 });
                BindingOperations.SetBinding(HighMixer.HighMixerProcess2, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify2 });
                BindingOperations.SetBinding(HighMixer.HighMixerProcess3, UserControls.ucLackMaterialList.xProcessSort, new Binding("Sort") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3 });
                BindingOperations.SetBinding(HighMixer.HighMixerProcess3, UserControls.ucLackMaterialList.xProcess, new Binding("ProcessMassage") { Source = SystemClass.RealTimeValue.processNotify.workOrderProcessNotify3 });

                // The low mixer shares mixerStateNotify for control mode but reads the L-prefixed
                // motor and discharge states.
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xControlState, new Binding("MixerControlMode") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xLowMixerRunning, new Binding("LHostMotorRun") { Source = SystemClass.RealTimeValue.mixerStateNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xDischargeState, new Binding("LDischargeDoorOpenEnough") { Source = SystemClass.RealTimeValue.mixerStateNotify });

                // Process, formula, batches and set points for the low mixer all come from
                // processLowNotify, not processNotify.
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xLowMixerProcess, new Binding("LowMixerProcess") { Source = SystemClass.RealTimeValue.processLowNotify });
                if (Common.Mtd.ShowFormulaName)
                {
                    LowMixer.SetResourceReference(UserControls.ucHighLowMixer_L.xFormulaName, "FormulaName");
                    BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xFormulaNo, new Binding("FormulaName") { Source = SystemClass.RealTimeValue.processLowNotify });
                }
                else
                {
                    LowMixer.SetResourceReference(UserControls.ucHighLowMixer_L.xFormulaName, "FormulaNo");
                    BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xFormulaNo, new Binding("FormulaNo") { Source = SystemClass.RealTimeValue.processLowNotify });
                }
                // Five separate batch fields, LowBatch1 to LowBatch5, each map to their own panel
                // property.
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xBatch1, new Binding("LowBatch1") { Source = SystemClass.RealTimeValue.processLowNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xBatch2, new Binding("LowBatch2") { Source = SystemClass.RealTimeValue.processLowNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xBatch3, new Binding("LowBatch3") { Source = SystemClass.RealTimeValue.processLowNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xBatch4, new Binding("LowBatch4") { Source = SystemClass.RealTimeValue.processLowNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xBatch5, new Binding("LowBatch5") { Source = SystemClass.RealTimeValue.processLowNotify });
                // As with the high mixer, these bind to the object held in
                // processLowNotify.CurrentProcess at this moment.
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xSetTemp, new Binding("Temperature") { Source = SystemClass.RealTimeValue.processLowNotify.CurrentProcess });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xSetTime, new Binding("MixingTime") { Source = SystemClass.RealTimeValue.processLowNotify.CurrentProcess });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xActTemp, new Binding("LowTemperature") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xActTime, new Binding("LowTime") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
                BindingOperations.SetBinding(LowMixer, UserControls.ucHighLowMixer_L.xActCurrent, new Binding("LowCurrent") { Source = SystemClass.RealTimeValue.mixerRealTimeParameterNotify });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Maps a high-mixer run-control click to a command on ms: True calls PCMixerIDEL, Btn2
        /// calls PCMixerReady and Btn3 calls PCMixerRuning. Btn1, Btn4 and false1 do nothing.
        /// </summary>
        void p_MixerRUN_ccClick(SRunEnum sRun)
        {
            try
            {
                // ms is only assigned by InitLoadPLC, and only for MachineType "0". For other
                // machine types, or before that call, a click does nothing.
                if (ms != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.True:
                            ms.PCMixerIDEL();
                            break;
                        case SRunEnum.Btn1:
                            break;
                        case SRunEnum.Btn2:
                            ms.PCMixerReady();
                            break;
                        case SRunEnum.Btn3:
                            ms.PCMixerRuning();
                            break;
                        case SRunEnum.Btn4:
                            break;
                        case SRunEnum.false1:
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
        /// Same mapping as p_MixerRUN_ccClick, but it calls the low-mixer commands PCLMixerIDEL,
        /// PCLMixerReady and PCLMixerRuning.
        /// </summary>
        void p_LMixerRUN_ccClick(SRunEnum sRun)
        {
            try
            {
                if (ms != null)
                {
                    switch (sRun)
                    {
                        case SRunEnum.True:
                            ms.PCLMixerIDEL();
                            break;
                        case SRunEnum.Btn1:
                            break;
                        case SRunEnum.Btn2:
                            ms.PCLMixerReady();
                            break;
                        case SRunEnum.Btn3:
                            ms.PCLMixerRuning();
                            break;
                        case SRunEnum.Btn4:
                            break;
                        case SRunEnum.false1:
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
        /// Applies the role dictionary after the base class has handled it. The "Middle" entry
        /// controls whether all three scales show the relay weighing value.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                // A missing "Middle" key collapses the relay weighing value on all three scales.
                if (dicRole.ContainsKey("Middle"))
                {
                    // Only the exact string "1" makes them visible. Any other value under "Middle"
                    // leaves the three visibilities as they were before.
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
        /// Chooses the controller stored in ms and subscribes this window to its refresh and
        /// process events. The click and reset handlers depend on ms being set here.
        /// </summary>
        protected override void InitLoadPLC()
        {

            try
            {
                // Only MachineType "0" creates a controller in this method. The low-mixer or
                // high-mixer class is picked by Common.Mtd.UseLowMixerControl. For any other
                // MachineType, ms keeps whatever value it already had.
                if (SystemClass.SystemSetting.MachineType == "0")
                {
                    if (Common.Mtd.UseLowMixerControl)
                        ms = new Business.CustomMachine.LM_SSRMachineProcessControl();
                    else
                        ms = new Business.CustomMachine.HM_SSRMachineProcessControl();
                }
                else if (SystemClass.SystemSetting.MachineType == "2")
                {
                }

                // Events are subscribed only when a controller exists. With ms null, the window
                // receives no schedule or process notifications.
                if (ms != null)
                {
                    //订阅刷新事件
                    this.ms.RefreshSchedule += new RefreshScheduleEventArgs(ms_RefreshSchedule);
                    // Start of a process is reported through EProStart to ct_EProStart.
                    this.ms.EProStart += new ProcessControlEventArgs(ct_EProStart);
                    //更新炼胶工艺批数
                    this.ms.EProBatchUpt += new ProcessControlEventArgs(ct_EProBatchUpt);
                    //炼胶工艺正常完成
                    this.ms.EProEnd += new ProcessControlEventArgs(ct_EProEnd);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds no behaviour of its own and passes the scale number unchanged to the base class.
        /// </summary>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            base.Scale_ScaleClick(ScaleNo);
        }

        /// <summary>
        /// Asks for confirmation, then calls ms.OnMixerReset. Choosing No, or ms being null, sends
        /// nothing.
        /// </summary>
        private void imgBanburyReset_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The prompt text is resource A600 followed by "?", and the caption is resource
                // A601. FindResource throws if either key is missing, and that lands in the catch
                // below.
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                           Application.Current.FindResource("A601").ToString(),
                           MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (ms != null)
                    {
                        ms.OnMixerReset();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this window, errors here are written to the program
                // error log instead of being shown in a message box.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// Shows the same A600/A601 Yes/No confirmation as imgBanburyReset. Errors from resource
        /// lookup or the dialog go to the program error log.
        /// </summary>
        private void HighMixer_HMixerReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                           Application.Current.FindResource("A601").ToString(),
                           MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }

        /// <summary>
        /// Uses the same confirmation dialog and error logging as HighMixer_HMixerReset.
        /// </summary>
        private void LowMixer_LMixerReset()
        {
            try
            {
                if (MessageBox.Show(Application.Current.FindResource("A600").ToString() + "?",
                           Application.Current.FindResource("A601").ToString(),
                           MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {

                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.程序);
            }
        }
    }
}
