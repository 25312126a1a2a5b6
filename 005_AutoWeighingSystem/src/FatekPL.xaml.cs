/*
 * Sets up a WPF weighing screen for up to three scales and four stock displays from system
 * settings, and picks the machine object whose events drive the screen. When the window loads,
 * each character of SystemSetting.ScaleType configures one scale control in turn (HostScale,
 * DeputyScale, LiquidScale) as 'P' or 'L'. The machine type and the liquidSection flag decide
 * whether each scale's middle section is shown, hidden or collapsed, and the string's length picks
 * the grid column widths. The handler then gives each scale its RealTimeValue source as
 * DataContext. OnApplyTemplate wires the stock-process template parts, MainInterfaceRole toggles
 * relay weighing values from a role dictionary, and InitLoadPLC creates the machine and subscribes
 * to its events, each catching exceptions into a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomMachine;
using CustomControl;
using MessageBox = System.Windows.MessageBox;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof (ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof (ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof (ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof (ccStockProcess))]
    public partial class FatekPL : FatekWindow
    {
        /// <summary>
        /// Stock-process template parts looked up in OnApplyTemplate; each stays null when the
        /// template has no part of that name, and every use below checks for null first.
        /// </summary>
        private ccStockProcess pSP00;
        private ccStockProcess pSP01;
        private ccStockProcess pSP02;
        private ccStockProcess pSP03;

        /// <summary>
        /// Machine type code, overwritten from SystemSetting when the window loads, so "2" only
        /// holds before that. In the load handler codes "0" and "1" share one visibility rule and
        /// "2" and "3" share another; any other code leaves MiddleScale as it was.
        /// </summary>
        private string MachineType = "2";

        public FatekPL()
        {
            // Creates the XAML-named controls (HostScale, DeputyScale, LiquidScale, GridScale,
            // HighMixer) that the handlers below use; they are null before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Configures the scales in one pass from current settings: a per-scale branch on 'P' or
        /// 'L', then fixed column widths for the scale count, then data contexts and optional name
        /// bindings.
        /// </summary>
        private void FatekPL_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Read once here so every branch below compares against the current setting rather
                // than the initial "2".
                this.MachineType = SystemSetting.MachineType;
                // One character per scale, in the order host, deputy, liquid. An empty string or a
                // length above 3 matches no case, so PORL, MiddleScale and the column widths stay
                // as they are while the DataContext steps still run; a null ScaleType throws and
                // is caught below, skipping everything after it.
                switch (SystemSetting.ScaleType.Length)
                {
                    // Only HostScale is configured; DeputyScale and LiquidScale keep their
                    // defaults and their columns get zero width below.
                    case 1:
                        //是否有主称
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            // PORL is true for a 'P' scale and false for an 'L' scale; any other
                            // character sets neither PORL nor MiddleScale.
                            HostScale.PORL = true;
                            if (MachineType == "1"||MachineType=="0")
                            {
                                // Contains scans the whole ScaleType string, not just this
                                // character. Hidden keeps the middle section's layout space while
                                // Collapsed removes it, so with liquidSection on and an 'L'
                                // anywhere in the string a 'P' scale reserves the space that an
                                // 'L' scale in the same setup shows as Visible.
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                                // For machine types "2" and "3" the middle section is always
                                // shown, whatever liquidSection or the other characters are.
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            // An 'L' scale on machine types "0" and "1" shows its middle section
                            // only when liquidSection is on; there is no Hidden case for 'L'.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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


                        // Star widths 0.5 + 1 + 0.5 = 2, so column 1 gets half the width, centred
                        // between two quarter-width spacers, and columns 3 to 5 take no space.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Same host rules as the one-scale case, plus the deputy scale from the second
                    // character.
                    case 2:
                        // Example: ScaleType "PL", MachineType "0", liquidSection on gives
                        // HostScale PORL true with MiddleScale Hidden (the string contains 'L'),
                        // and DeputyScale PORL false with MiddleScale Visible.
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (this.MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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

                        // The deputy scale follows the same rules as the host; a 'P' here is
                        // Hidden or Collapsed by whether any character in the string is 'L'.
                        if (SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                        else if (SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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

                        // Star widths add to 0.2 + 1 + 0.2 + 1 + 0 + 0.2 = 3.6, so columns 1 and 3
                        // each get 1/3.6, about 27.8% of the width, with 0.2-star gaps around them
                        // and column 4 unused.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.2, GridUnitType.Star);
                        break;
                    // All three scales are configured, each from its own character with the same
                    // rules as above.
                    case 3:
                        if (SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                        else if (SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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

                        if (SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                        else if (SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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

                        // LiquidScale is set from the third character by the same rules, so a 'P'
                        // there still makes it a 'P' scale despite its name.
                        if (SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection)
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
                        else if (SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemSetting.liquidSection)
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

                        // Columns 1, 3 and 4 each get one star, giving three equal thirds with no
                        // spacer columns.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                // Every scale gets its data source regardless of how many scales ScaleType lists,
                // so the zero-width ones are bound as well.
                HostScale.DataContext = RealTimeValue.HostRealTimeValue;
                DeputyScale.DataContext = RealTimeValue.DeputyRealTimeValue;
                LiquidScale.DataContext = RealTimeValue.LiquidRealTimeValue;

                // Compares SystemSetting directly, which equals the field after the copy above;
                // only machine type "1" gives HighMixer a data context.
                if (SystemSetting.MachineType == "1")
                {
                    HighMixer.DataContext = RealTimeValue.currentProductionNotify;
                }

                // The MaterialNo binding has a relative path, so it resolves against each scale's
                // DataContext set above; MaterialTitle follows the "MaterialName" resource and
                // updates if that resource is replaced.
                if (Common.Mtd.ShowPartName)
                {
                    BindingOperations.SetBinding(HostScale, ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                    HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    BindingOperations.SetBinding(DeputyScale, ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                    DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    BindingOperations.SetBinding(LiquidScale, ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                    LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the handler at that point; for example a GridScale with fewer
                // than six columns throws before the DataContext assignments, leaving the scales
                // unbound.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs after the template is applied and wires each stock-process part found to its labels
        /// and data; missing parts are skipped one by one.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild returns null for a missing name, which the checks below handle,
                // but a part of another type makes the cast throw, so the remaining parts are left
                // unwired and the message box reports it.
                this.pSP00 = (ccStockProcess)this.GetTemplateChild("PART_SP00");
                this.pSP01 = (ccStockProcess)this.GetTemplateChild("PART_SP01");
                this.pSP02 = (ccStockProcess)this.GetTemplateChild("PART_SP02");
                this.pSP03 = (ccStockProcess)this.GetTemplateChild("PART_SP03");

                if (this.pSP00 != null)
                {
                    // The first part shows values from resources rather than data: its serial and
                    // content follow the "TankNo" and "Stock" resources.
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }

                if (this.pSP01 != null)
                {
                    // Parts 1 to 3 share one notifier object and differ only in the numbered
                    // property pair each reads, BucketNoN and MaterialStockN.
                    pSP01.DataContext = RealTimeValue.materialStockNotify;
                    pSP01.SetBinding(ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo1"));
                    pSP01.SetBinding(ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock1"));
                }

                if (this.pSP02 != null)
                {
                    pSP02.DataContext = RealTimeValue.materialStockNotify;
                    pSP02.SetBinding(ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo2"));
                    pSP02.SetBinding(ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock2"));
                }

                if (this.pSP03 != null)
                {
                    pSP03.DataContext = RealTimeValue.materialStockNotify;
                    pSP03.SetBinding(ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo3"));
                    pSP03.SetBinding(ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock3"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies role rights to the screen after the base class has processed them, using only
        /// the "Middle" entry.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                // Three outcomes: "Middle" equal to "1" shows relay weighing values on all three
                // scales, a missing key collapses them, and any other value leaves them as they
                // already were.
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
        /// Creates the machine object held in ms for the configured machine type and routes its
        /// events to the window's handlers.
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                // Type "0" picks SP_ML_Machine with liquidSection on and SSMachine otherwise; "1"
                // picks SP_MLML_Machine and "2" picks MSMachine. For "3" or any other code ms is
                // not assigned here and keeps whatever it already held.
                if (SystemSetting.MachineType == "0")
                {
                    if (SystemSetting.liquidSection)
                    {
                        ms = new SP_ML_Machine();
                    }
                    else
                    {
                        ms = new SSMachine();
                    }
                }
                else if (SystemSetting.MachineType == "1")
                {
                    ms = new SP_MLML_Machine();
                }
                else if (SystemSetting.MachineType == "2")
                {
                    ms = new MSMachine();
                }
                // When no machine has been assigned ms stays null and no events are subscribed, so
                // the schedule and process handlers never fire.
                if (ms != null)
                {
                    // Schedule refresh, process start, batch update and process end events all go
                    // to handlers that take the matching delegate types.
                    ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);
                    ms.EProStart += new CustomTemplate.ProcessControlEventArgs(ct_EProStart);
                    ms.EProBatchUpt += new CustomTemplate.ProcessControlEventArgs(ct_EProBatchUpt);
                    ms.EProEnd += new CustomTemplate.ProcessControlEventArgs(ct_EProEnd);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Passes the clicked scale number to the base behaviour with no added handling.
        /// </summary>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            base.Scale_ScaleClick(ScaleNo);
        }
    }
}
