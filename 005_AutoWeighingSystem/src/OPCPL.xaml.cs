/*
 * Sets up a weighing screen that shows up to three scale controls and four stock-process template
 * parts, all driven by shared system settings. When the window loads, it rebinds the stock parts
 * and reads the machine type and the scale-type string. For each character of that string it sets
 * the PORL flag and the middle-section visibility on the matching scale, then sizes six grid
 * columns to fit the scale count. After that it binds each scale to its real-time value on ct,
 * which InitLoadPLC assigns to a machine object chosen by machine type. OnApplyTemplate fills the
 * pSP fields that OnBinding needs, and any part still null at binding time is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(CustomControl.ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(CustomControl.ccStockProcess))]
    public partial class OPCPL : OPCWindow
    {
        #region 部品定义

        /// <summary>
        /// Template part fetched in OnApplyTemplate; stays null until then, or if the template has
        /// no part of this name, and OnBinding checks for null before using any of the four.
        /// </summary>
        CustomControl.ccStockProcess pSP00;
        CustomControl.ccStockProcess pSP01;
        CustomControl.ccStockProcess pSP02;
        CustomControl.ccStockProcess pSP03;

        #endregion

        #region local variable
        /// <summary>
        /// Default of "2" is used only until OnWindowLoaded overwrites it from the system settings;
        /// the scale branches below compare against this local copy.
        /// </summary>
        private string MachineType = "2";
        #endregion

        public OPCPL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs OnBinding first, then configures each scale from ScaleType, one character per scale
        /// in the order host, deputy, liquid, and finally attaches data contexts. Any exception
        /// stops the remaining steps at that point and is shown in a message box.
        /// </summary>
        private void OPCWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Called again here so the stock parts are bound once the template has been
                // applied and ct may have been created by InitLoadPLC.
                OnBinding();

                MachineType = Business.Common.SystemClass.SystemSetting.MachineType;
                // Only lengths 1, 2 and 3 are handled. A longer or empty string leaves the scales
                // and column widths as the XAML sets them, and a null string throws, which the
                // catch below reports.
                switch (Business.Common.SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        // Rule for a 'P' scale: PORL becomes true. For machine types "0" and "1",
                        // the middle section is Hidden, which keeps its layout space, only when
                        // the string contains an 'L' somewhere and liquidSection is on; otherwise
                        // it is Collapsed. Types "2" and "3" always show it, and any other type
                        // leaves it unchanged.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            this.HostScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                // Example: ScaleType "PL" with MachineType "1" and liquidSection
                                // true gives the host Hidden here, while the deputy 'L' branch
                                // makes its middle section Visible.
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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
                        // One scale: the stars total 2, so column 1 takes 1/2 of the width and
                        // columns 0 and 2 each take 1/4 as side padding; columns 3 to 5 get
                        // nothing. The grid must have at least six column definitions, or the
                        // index throws.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        // Same per-character rules as the one-scale case, applied to the host
                        // scale from the first character.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            this.HostScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        // The second character drives the deputy scale with the same 'P' and 'L'
                        // rules. The 'L' check still scans the whole string, so "PL" hides rather
                        // than collapses the host middle section.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            this.DeputyScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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
                        // Two scales: the stars total 0.2+1+0.2+1+0+0.2 = 2.6, so columns 1 and 3
                        // each get 1/2.6, about 38%. The three 0.2 columns share the rest as gaps,
                        // and column 4 is closed.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.2, GridUnitType.Star);
                        break;
                    case 3:
                        // Three scales repeat the same rules for the host, deputy and liquid
                        // scales from characters 0, 1 and 2.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            this.HostScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.HostScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            this.DeputyScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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

                        // The third character drives the liquid scale; even a 'P' here follows the
                        // 'P' rule and sets PORL true.
                        if (Business.Common.SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            this.LiquidScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.ScaleType.Contains('L') && Business.Common.SystemClass.SystemSetting.liquidSection)
                                {
                                    this.LiquidScale.MiddleScale = Visibility.Hidden;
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
                        }
                        else if (Business.Common.SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (Business.Common.SystemClass.SystemSetting.liquidSection)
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
                        // Three scales: columns 1, 3 and 4 each take one third of the width with
                        // no padding columns. Column 4 is opened only in this case.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }


                // All three scales get data contexts whatever the scale count, so a hidden or
                // zero-width scale is still bound. Each block checks ct separately.
                if (ct != null)
                {
                    this.HostScale.DataContext = ct.HostRealTimeValue;
                    // MaterialNo binds to the MaterialName property of the real-time value.
                    // MaterialTitle uses a dynamic resource reference under the key
                    // "MaterialName", so it follows any later change to that resource.
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(this.HostScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.HostScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    this.DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(this.DeputyScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.DeputyScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                if (ct != null)
                {
                    this.LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Common.Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(this.LiquidScale, CustomControl.ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        this.LiquidScale.SetResourceReference(CustomControl.ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // The HighMixer panel gets the current work order only when the setting is "1";
                // for other machine types its DataContext is left as it was.
                if (ct != null && Business.Common.SystemClass.SystemSetting.MachineType == "1")
                {
                    this.HighMixer.DataContext = ct.CurrentWorkOrder;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the four stock-process parts after the base template is applied.
        /// GetTemplateChild yields null for a missing part, and casting null succeeds, so that
        /// field simply stays null. A part of another type makes the cast throw, and the message
        /// box reports it without assigning the parts after it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            try
            {
                pSP00 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP00");
                pSP01 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP01");
                pSP02 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP02");
                pSP03 = (CustomControl.ccStockProcess)this.GetTemplateChild("PART_SP03");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Binds the stock parts. pSP00 takes its serial and content text from the resource keys
        /// "TankNo" and "Stock", so it is set up even when ct is null. pSP01 to pSP03 share
        /// ct.MaterialStockNotify as their DataContext and read its numbered properties 1, 2 and 3,
        /// which happens only when ct exists.
        /// </summary>
        protected override void OnBinding()
        {
            base.OnBinding();

            try
            {
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(CustomControl.ccStockProcess.ContentNoProperty, "Stock");
                }
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        // All three parts point at the same object, so each binding pair picks its
                        // own numbered BucketNo and MaterialStock properties from it.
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
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies role settings to the relay-weighing display after the base handling, which runs
        /// outside the try block. If the "Middle" key is present with value "1", all three scales
        /// show the value; if it is present with any other value, nothing changes; if it is absent,
        /// all three are collapsed.
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            base.MainInterfaceRole(dicRole);
            try
            {
                if (dicRole.ContainsKey("Middle"))
                {
                    // A value such as "0" falls through with no change, so the visibility stays
                    // whatever it was before.
                    if (dicRole["Middle"] == "1")
                    {
                        this.HostScale.ShowRelayWeighingValue = Visibility.Visible;
                        this.DeputyScale.ShowRelayWeighingValue = Visibility.Visible;
                        this.LiquidScale.ShowRelayWeighingValue = Visibility.Visible;
                    }
                }
                else
                {
                    this.HostScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    this.DeputyScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    this.LiquidScale.ShowRelayWeighingValue = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Creates the machine object by matching MachineType "0", "1" or "2" to one of three
        /// machine classes built from OpcSystemSetting. Any other value, "3" included, assigns
        /// nothing, so ct keeps its previous value and no events are subscribed if it is null.
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                if (Business.Common.SystemClass.SystemSetting.MachineType == "0")
                {
                    ct = new OPC.AutoWeighingSystem.Business.CustomMachine.SP_MSL_Machine(OpcSystemSetting);
                }
                else if (Business.Common.SystemClass.SystemSetting.MachineType == "1")
                {
                    ct = new OPC.AutoWeighingSystem.Business.CustomMachine.SP_MLML_Machine(OpcSystemSetting);
                }
                else if (Business.Common.SystemClass.SystemSetting.MachineType == "2")
                {
                    ct = new OPC.AutoWeighingSystem.Business.CustomMachine.MSMachine(OpcSystemSetting);
                }

                // Five handlers are attached only to a newly assigned or already present ct. Each
                // call on a non-null ct adds them again, because nothing here removes earlier
                // subscriptions.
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
        /// Passes the clicked scale number straight to the base handler and adds no behavior of its
        /// own.
        /// </summary>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            base.Scale_ScaleClick(ScaleNo);
        }
    }
}
