/*
 * A WPF window, built on MitsubishiWindow, that lays out the weighing-scale panels and binds the
 * scale, stock, rubber and mixer views to the machine object ct. InitLoadPLC chooses ct's concrete
 * type from the MachineType setting and subscribes the window to its events. The Loaded handler
 * reads the ScaleType string to decide how many scales show and what mode each is in, then points
 * each scale at ct's real-time values. OnApplyTemplate fetches the four stock-process template
 * parts and binds them to ct's stock data. Every binding step checks ct first, so when ct is null
 * the views are laid out but left unbound.
 */
using AutoWeighingSystem.Business.Common;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Markup;
using AutoWeighingSystem.Model;
using AutoWeighingSystem.Business;
using OPC.AutoWeighingSystem;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(CustomControl.ccStockProcess))]
    public partial class MitsubishiPLR : MitsubishiWindow
    {
        /// <summary>
        /// 机台类型
        /// </summary>
        string MachineType = "2";
        public MitsubishiPLR()
        {
            // Loads the XAML and creates the named elements (HostScale, DeputyScale, LiquidScale,
            // GridScale and others) that every later handler uses, so it must run before any of
            // them.
            this.InitializeComponent();
        }

        /// <summary>
        /// Configures up to three scale panels from SystemSetting.ScaleType, one character per
        /// scale, then sets their DataContext. Each character is 'P' or 'L'; any other character
        /// leaves that scale's PORL and MiddleScale at their XAML values.
        /// </summary>
        private void MitsubishiWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Overwrites the field's default with the configured code. The branches below
                // group "0"/"1" and "2"/"3"; any other code leaves MiddleScale unchanged for every
                // scale.
                MachineType = SystemClass.SystemSetting.MachineType;

                // The string's length picks the number of scales: 1 configures HostScale, 2 adds
                // DeputyScale, and 3 adds LiquidScale. A length of 0 or more than 3 matches no
                // case, so no scale is configured and the grid column widths keep their XAML
                // values.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        //电子秤
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            // PORL true marks a 'P' scale; the 'L' branch sets it false after
                            // choosing the middle visibility.
                            this.HostScale.PORL = true;
                            // Types "0" and "1" show the middle value only when a liquid section
                            // is involved; types "2" and "3" always show it.
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                // Contains looks at the whole ScaleType string, not just this
                                // scale. So a 'P' scale reacts to an 'L' scale elsewhere. For
                                // example, with "PL", MachineType "1" and liquidSection true, the
                                // host gets Hidden and the deputy gets Visible. Hidden keeps the
                                // middle slot's layout space while drawing nothing; Collapsed
                                // removes the space.
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            // An 'L' scale on type "0"/"1" shows its middle value only when
                            // liquidSection is on, and collapses it otherwise.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                            this.HostScale.PORL = false;
                        }

                        // Six star-sized columns. Here only column 1 gets real width: 0.2 + 1 +
                        // 0.2 = 1.4 stars, so the scale takes 1/1.4, about 71% of the width, with
                        // equal margins. Columns 3 to 5 get zero.
                        this.GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    // Same host logic as case 1, followed by the same rules applied to DeputyScale
                    // using the second character.
                    case 2:
                        //电子秤
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            this.HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                // Again tests the whole string. With "LP", the deputy 'P' scale
                                // gets Hidden when liquidSection is on, because the host is 'L'.
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                            this.HostScale.PORL = false;
                        }

                        // The second character drives DeputyScale exactly as the first drives
                        // HostScale.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            this.DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            this.DeputyScale.PORL = false;
                        }

                        // Two scale columns at 1 star each, plus three 0.1-star gaps, total 3.3
                        // stars. Each scale column gets about 30% of the width and each gap about
                        // 3%.
                        this.GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    // Host and deputy are handled as in case 2. The third character then
                    // configures LiquidScale, which can also be 'P'.
                    case 3:
                        //电子秤
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            this.HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.HostScale.MiddleScale = Visibility.Visible;
                            }
                            this.HostScale.PORL = false;
                        }

                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            this.DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.DeputyScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            this.DeputyScale.PORL = false;
                        }

                        // LiquidScale is chosen by position, not by type. A 'P' in third place
                        // makes it a P-mode scale like the others.
                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            this.LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")   //密炼机、硫磺机
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
                                {
                                    this.LiquidScale.MiddleScale = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    this.LiquidScale.MiddleScale = System.Windows.Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")       // 多段机台电子秤三个数值全部显示
                            {
                                this.LiquidScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
                                {
                                    this.LiquidScale.MiddleScale = Visibility.Visible;
                                }
                                else
                                {
                                    this.LiquidScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")
                            {
                                this.LiquidScale.MiddleScale = Visibility.Visible;
                            }
                            this.LiquidScale.PORL = false;
                        }

                        // Three 1-star columns with no gaps, so each scale gets exactly one third
                        // of the width.
                        this.GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        this.GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }
                // Runs for every ScaleType length. LiquidScale is bound even when fewer than three
                // scales are configured.
                if (ct != null)
                {
                    this.HostScale.DataContext = ct.HostRealTimeValue;
                    // When ShowPartName is on, MaterialNo shows the bound MaterialName value from
                    // the real-time object. The title comes from a dynamic resource keyed
                    // "MaterialName", so it follows any replacement of that resource.
                    if (Common.Mtd.ShowPartName)
                    {
                        this.HostScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                        this.HostScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // The deputy scale gets the same treatment, using ct's deputy real-time object.
                if (ct != null)
                {
                    this.DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        this.DeputyScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                        this.DeputyScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // The liquid scale gets the same treatment, using ct's liquid real-time object.
                if (ct != null)
                {
                    this.LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        this.LiquidScale.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, new System.Windows.Data.Binding("MaterialName"));
                        this.LiquidScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the rest of the setup. The message is shown and the window
                // stays open with whatever was already configured.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stock-process parts fetched from the control template. A part stays null when the
        /// template lacks an element with that name.
        /// </summary>
        private CustomControl.ccStockProcess pSP00;
        private CustomControl.ccStockProcess pSP01;
        private CustomControl.ccStockProcess pSP02;
        private CustomControl.ccStockProcess pSP03;
        /// <summary>
        /// Runs when the template is applied. It looks up the four parts and wires them; parts
        /// absent from the template are skipped.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // The explicit casts throw InvalidCastException if a named part has another type.
                // The catch below turns that into a message box and skips the remaining wiring.
                this.pSP00 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP00");
                this.pSP01 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP01");
                this.pSP02 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP02");
                this.pSP03 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP03");
                // SP00 takes its serial and content text from resources keyed "TankNo" and "Stock"
                // rather than from ct, so it is set up even when ct is null.
                if (this.pSP00 != null)
                {
                    this.pSP00.SetResourceReference(CustomControl.ccStockProcess.SerialNoProperty, "TankNo");
                    this.pSP00.SetResourceReference(CustomControl.ccStockProcess.ContentNoProperty, "Stock");
                }
                // SP01 to SP03 share ct's MaterialStockNotify object. Each binds to its own
                // numbered pair of properties, for example BucketNo2/MaterialStock2 for SP02.
                if (ct != null)
                {
                    if (this.pSP01 != null)
                    {
                        this.pSP01.DataContext = ct.MaterialStockNotify;
                        this.pSP01.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo1"));
                        this.pSP01.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock1"));
                    }
                    if (this.pSP02 != null)
                    {
                        this.pSP02.DataContext = ct.MaterialStockNotify;
                        this.pSP02.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo2"));
                        this.pSP02.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock2"));
                    }
                    if (this.pSP03 != null)
                    {
                        this.pSP03.DataContext = ct.MaterialStockNotify;
                        this.pSP03.SetBinding(CustomControl.ccStockProcess.SerialNoProperty, new System.Windows.Data.Binding("BucketNo3"));
                        this.pSP03.SetBinding(CustomControl.ccStockProcess.ContentNoProperty, new System.Windows.Data.Binding("MaterialStock3"));
                    }
                    // The rubber parameter grid and the current-value grid share one notify
                    // object. The list and the mixer view each get their own.
                    this.RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    this.dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                    this.rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    this.MixerProcess.DataContext = ct.MixerRealTimeValueNotify;
                }
            }
            catch (Exception ex)
            {
                // Reports the failure. Parts assigned before the exception keep their bindings.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// Calls base first, then opens the rubber scale window only when the setting says one
        /// exists.
        /// </summary>
        protected override void MitsubishiWindow_ContentRendered(object sender, EventArgs e)
        {
            base.MitsubishiWindow_ContentRendered(sender, e);
            try
            {
                // 显示称量预留
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
            }
            catch (Exception ex)
            {
                // An exception here is shown to the user and does not stop the window from
                // rendering.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sets the relay weighing value on all three scales from the role dictionary, after the
        /// base class has applied its own role handling.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                // Three outcomes. "Middle" = "1" makes the values Visible. "Middle" present with
                // any other value changes nothing. "Middle" absent collapses them.
                if (dicRole.ContainsKey("Middle"))
                {
                    if (dicRole["Middle"] == "1") //表示可用
                    {
                        this.HostScale.ShowRelayWeighingValue = System.Windows.Visibility.Visible;
                        this.DeputyScale.ShowRelayWeighingValue = System.Windows.Visibility.Visible;
                        this.LiquidScale.ShowRelayWeighingValue = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    {
                        this.HostScale.ShowRelayWeighingValue = System.Windows.Visibility.Collapsed;
                        this.DeputyScale.ShowRelayWeighingValue = System.Windows.Visibility.Collapsed;
                        this.LiquidScale.ShowRelayWeighingValue = System.Windows.Visibility.Collapsed;
                    }
                }


            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Creates ct from the machine type code: "0" gives SP_ML_RMachine and "2" gives
        /// MSRMachine, both built from subSystemSetting. Any other code assigns nothing, so ct
        /// keeps its previous value.
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                // Reads the setting directly rather than the MachineType field, so it does not
                // depend on the Loaded handler having run.
                if (SystemClass.SystemSetting.MachineType == "0")
                    ct = new SP_ML_RMachine(this.subSystemSetting);
                else if (SystemClass.SystemSetting.MachineType == "2")
                    ct = new MSRMachine(this.subSystemSetting);
                // Subscribes only when a machine object exists. Every later binding in this window
                // also tests ct, so with no machine the screen stays unbound.
                if (ct != null)
                {
                    // Connects the machine's work-order, license, process start, batch update and
                    // process end events to this window's handlers.
                    ct.WorkOrderChange += new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                    ct.LicenseEvent += new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);
                    ct.EProStart += new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.ProcessControlEventArgs(ct_EProStart);
                    ct.EProBatchUpt += new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.ProcessControlEventArgs(ct_EProBatchUpt);
                    ct.EProEnd += new Mitsubishi.AutoWeighingSystem.Business.CustomMachine.CustomTemplateEx.ProcessControlEventArgs(ct_EProEnd);
                }
            }
            catch (Exception ex)
            {
                // A failure while creating the machine or subscribing to it is shown and
                // swallowed, leaving ct as far as it got.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Only forwards the clicked scale number to the base class.
        /// </summary>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            base.Scale_ScaleClick(ScaleNo);
        }

        /// <summary>
        /// Picks the mixer picture by HighMixerORBanburyMixer: 0 loads BanburyMixer.png, and any
        /// other value loads HighMixer.png. It has no try/catch, so a load failure reaches the
        /// caller.
        /// </summary>
        private void BanburyMixer_Loaded(object sender, RoutedEventArgs e)
        {
            BitmapImage bitmap = new BitmapImage();
            // The source must be set between BeginInit and EndInit, so the image is created once
            // with the chosen URI.
            bitmap.BeginInit();
            if (Common.Mtd.HighMixerORBanburyMixer == 0)
            {
                bitmap.UriSource = new Uri("Images/BanburyMixer.png", UriKind.RelativeOrAbsolute);
            }
            else
            {
                bitmap.UriSource = new Uri("Images/HighMixer.png", UriKind.RelativeOrAbsolute);
            }
            bitmap.EndInit();
            // Shows the chosen image in the BanburyMixer element that raised this Loaded event.
            this.BanburyMixer.Source = bitmap;
        }
    }
}
