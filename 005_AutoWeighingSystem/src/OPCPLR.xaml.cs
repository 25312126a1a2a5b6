/*
 * Runs a WPF window that shows up to three weighing scales, four stock-level parts, rubber
 * parameter panels and a mixer picture. It is configured from SystemClass.SystemSetting and fed by
 * the machine object held in ct. InitLoadPLC builds that machine object from the machine type and
 * hooks its work-order, license and process events. OnApplyTemplate captures the stock template
 * parts, and OnBinding ties them and the rubber panels to the machine's notify objects. On load
 * the window sizes the scale grid from the ScaleType string, one character per scale, and binds
 * each scale to its real-time value.
 */
using AutoWeighingSystem.Business.Common;
using Common;
using AutoWeighingSystem.UserControls;
using CustomControl;
using OPC.AutoWeighingSystem.Business;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
namespace AutoWeighingSystem
{
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    public partial class OPCPLR : OPCWindow
    {
        public OPCPLR()
        {
            // Creates the XAML-named elements such as HostScale, DeputyScale, LiquidScale,
            // GridScale and BanburyMixer, which every handler below uses directly.
            InitializeComponent();
        }

        /// <summary>
        /// Stays "2" until the Loaded handler copies the configured machine type in. Only the
        /// layout code in that handler reads this field; InitLoadPLC reads the setting itself.
        /// </summary>
        private string MachineType = "2";



        #region 窗体事件
        /// <summary>
        /// 2017.01.28 窗体加载事件
        /// </summary>
        private void OPCWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Bindings are made before any layout work, so the stock parts and rubber panels
                // get their data contexts even if the scale setup below throws. Such an exception
                // would, however, skip the real-time data contexts assigned after the switch.
                OnBinding();
                MachineType = SystemClass.SystemSetting.MachineType;

                // ScaleType holds one character per scale: index 0 configures HostScale, 1
                // DeputyScale and 2 LiquidScale. 'P' sets PORL true and 'L' sets it false. A
                // length of 1, 2 or 3 decides how many scales are configured and how the grid
                // columns are sized. Any other length, including an empty string, leaves both
                // untouched, and a null string throws into the catch.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:
                        // Example: ScaleType "P" with machine type "0" sets PORL true and
                        // collapses the middle section, because the string holds no 'L'. With
                        // machine type "2" the middle section is shown instead.
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;

                            // Machine types other than "0" to "3" match neither branch and leave
                            // MiddleScale at whatever value the control already had.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                // Hidden, unlike Collapsed, keeps the section's layout space. A P
                                // scale therefore keeps that room whenever the string also holds
                                // an 'L' and the liquid section is switched on, and drops it
                                // otherwise.
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                            // For an L scale on machine types "0" and "1", the middle section
                            // appears only when liquidSection is on; types "2" and "3" always show
                            // it.
                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.liquidSection)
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
                        // Six star-sized columns. With one scale, column 1 takes 1 star between
                        // 0.2-star margins, so of the 1.4-star total it gets about 71% of the
                        // width; columns 3 to 5 shrink to zero.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                    case 2:
                        // The first character gets exactly the same P/L rules as in the
                        // single-scale case.
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                                if (SystemClass.SystemSetting.liquidSection)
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

                        // The second character configures DeputyScale by the same rules, and a
                        // character other than 'P' or 'L' leaves that scale unchanged. Example:
                        // "PL" on machine type "0" with liquidSection on gives the host a Hidden
                        // middle section and PORL true, and gives the deputy a Visible one and
                        // PORL false.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                                if (SystemClass.SystemSetting.liquidSection)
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
                        // Two scales: columns 1 and 3 get 1 star each, with 0.1-star gaps in
                        // columns 0, 2 and 5. Of the 2.3-star total, each wide column takes 1/2.3,
                        // about 43% of the width.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                        break;
                    case 3:
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                                if (SystemClass.SystemSetting.liquidSection)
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

                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                                if (SystemClass.SystemSetting.liquidSection)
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

                        // The third character configures LiquidScale the same way. Its 'P' branch
                        // still tests the whole string for an 'L', so another scale being an L
                        // scale decides between Hidden and Collapsed.
                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;

                            if (MachineType == "1" || MachineType == "0")
                            {
                                if (SystemClass.SystemSetting.ScaleType.Contains('L') && SystemClass.SystemSetting.liquidSection)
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
                                if (SystemClass.SystemSetting.liquidSection)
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
                        // Three scales: columns 1, 3 and 4 take one third of the width each, and
                        // every margin column drops to zero.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                        break;
                }

                // Without a machine object none of the three scales receives a real-time data
                // context, and the part-name bindings are skipped too.
                if (ct != null)
                {
                    (HostScale as ccPLScale).DataContext = ct.HostRealTimeValue;
                    // MaterialNo binds to the MaterialName property of the real-time value. The
                    // title is a dynamic resource reference to the "MaterialName" key, so it
                    // follows resource-dictionary changes at run time.
                    if (Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(HostScale as ccPLScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        ((ccPLScale)HostScale).SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }

                // The deputy scale is bound in the same way, against DeputyRealTimeValue.
                if (ct != null)
                {
                    (DeputyScale as ccPLScale).DataContext = ct.DeputyRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(DeputyScale as ccPLScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        ((ccPLScale)DeputyScale).SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }

                // LiquidScale, like DeputyScale, is bound whatever the ScaleType length, so a
                // scale the string does not configure still receives a data context.
                if (ct != null)
                {
                    (LiquidScale as ccPLScale).DataContext = ct.LiquidRealTimeValue;
                    if (Mtd.ShowPartName)
                    {
                        BindingOperations.SetBinding(LiquidScale as ccPLScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        ((ccPLScale)LiquidScale).SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining setup, while the settings and bindings already
                // applied before it stay in place.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region OnApplyTemplate
        /// <summary>
        /// Stock-process parts taken from the control template. Each stays null if the template
        /// lacks that part or holds another type there, and OnBinding checks for that.
        /// </summary>
        private ccStockProcess pSP00;
        private ccStockProcess pSP01;
        private ccStockProcess pSP02;
        private ccStockProcess pSP03;
        public override void OnApplyTemplate()
        {
            // The base template handling runs before the parts are looked up.
            base.OnApplyTemplate();
            try
            {
                // GetTemplateChild gives null for an unknown name and the as cast gives null for a
                // wrong type, so a missing part leaves its field null rather than throwing.
                pSP00 = this.GetTemplateChild("PART_SP00") as ccStockProcess;
                pSP01 = this.GetTemplateChild("PART_SP01") as ccStockProcess;
                pSP02 = this.GetTemplateChild("PART_SP02") as ccStockProcess;
                pSP03 = this.GetTemplateChild("PART_SP03") as ccStockProcess;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region OnBinding
        protected override void OnBinding()
        {
            // Base bindings come first. Part 0 then takes its labels from the dynamic resources
            // "TankNo" and "Stock" and does not depend on ct, while parts 1 to 3 and the rubber
            // and mixer panels need the machine object.
            base.OnBinding();
            try
            {
                if (pSP00 != null)
                {
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }

                // If this runs before the template is applied, the part fields are still null and
                // only the rubber and mixer data contexts are set.
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        // Parts 1 to 3 share one MaterialStockNotify object and differ only in the
                        // numbered property pair; for example, part 2 shows BucketNo2 and
                        // MaterialStock2.
                        pSP01.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP01, ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));
                        BindingOperations.SetBinding(pSP01, ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));
                    }

                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP02, ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));
                        BindingOperations.SetBinding(pSP02, ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));
                    }

                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP03, ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));
                        BindingOperations.SetBinding(pSP03, ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));
                    }

                    //胶料参数显示绑定
                    RubberBodyGrid.DataContext = ct.RubberMachineParameterNotify;
                    // The rubber body grid and the current-rubber grid share
                    // RubberMachineParameterNotify. The list grid gets the rubber material list,
                    // and the mixer process panel gets the mixer real-time values.
                    dgRubberlist.DataContext = ct.ListRubberMaterialNotifys;
                    rubberGridCurrent.DataContext = ct.RubberMachineParameterNotify;
                    MixerProcess.DataContext = ct.MixerRealTimeValueNotify;
                }
            }
            catch (Exception ex)
            {
                // A failure here skips every binding after it but leaves the earlier ones set.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        protected override void OPCWindow_ContentRendered(object sender, EventArgs e)
        {
            // The base handler runs first. The rubber scale window is then opened only when the
            // RubberScaleExist setting is on, after the window's content has rendered.
            base.OPCWindow_ContentRendered(sender, e);
            try
            {
                #region 后台加载料位计窗体
                if (SystemClass.SystemSetting.RubberScaleExist)
                {
                    ShowRubberScaleWindow();
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void MainInterfaceRole(System.Collections.Generic.Dictionary<string, string> dicRole)
        {
            // The base role handling runs before this window adjusts its three scales.
            base.MainInterfaceRole(dicRole);
            try
            {
                // There are three outcomes. Key "Middle" with value "1" shows the relay weighing
                // values on all three scales, and a missing key collapses them. A key present with
                // any other value leaves their visibility as it was. A null dictionary throws
                // after the base call and lands in the catch.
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
                // Machine type "0" builds SP_ML_RMachine and "2" builds MSRMachine. Any other
                // type, including "1" and "3", which the layout code does handle, leaves ct as it
                // was. When ct is null, the event hookups, OnBinding's machine bindings and the
                // scale data contexts are all skipped.
                if (SystemClass.SystemSetting.MachineType == "0")
                {
                    ct = new SP_ML_RMachine(OpcSystemSetting);
                }
                else if (SystemClass.SystemSetting.MachineType == "2")
                {
                    ct = new MSRMachine(OpcSystemSetting);
                }

                // The five events are hooked only when a machine object exists, routing work-order
                // changes, license actions and process start, batch update and end to this window.
                if (ct != null)
                {
                    ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                    ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);
                    ct.EProStart += new CustomTemplateEx.ProcessControlEventArgs(ct_EProStart);
                    ct.EProBatchUpt += new CustomTemplateEx.ProcessControlEventArgs(ct_EProBatchUpt);
                    ct.EProEnd += new CustomTemplateEx.ProcessControlEventArgs(ct_EProEnd);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 料位计点击
        /// </summary>
        /// <param name="ScaleNo"></param>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            // Does nothing beyond the base scale-click handling.
            base.Scale_ScaleClick(ScaleNo);
        }

        private void BanburyMixer_Loaded(object sender, RoutedEventArgs e)
        {
            BitmapImage bi = new BitmapImage();
            // UriSource is set between BeginInit and EndInit, the order that a BitmapImage built
            // with the default constructor requires.
            bi.BeginInit();
            // A HighMixerORBanburyMixer value of 0 picks the Banbury mixer picture. Every other
            // value, not only 1, picks the high mixer picture.
            if (Mtd.HighMixerORBanburyMixer == 0)
            {
                bi.UriSource = new System.Uri(@"Images/BanburyMixer.png", System.UriKind.RelativeOrAbsolute);
            }
            else
            {
                bi.UriSource = new System.Uri(@"Images/HighMixer.png", System.UriKind.RelativeOrAbsolute);
            }
            bi.EndInit();
            // The finished image replaces whatever source the BanburyMixer image element had when
            // it loaded.
            this.BanburyMixer.Source = bi;
        }
    }
}
