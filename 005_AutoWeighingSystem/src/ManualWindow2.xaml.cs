/*
 * Builds a manual-operation window that shows one control panel per scale, side by side in
 * equal-width columns. The constructor sizes the window from the primary screen width and from the
 * scale count, which it takes from Mtd.ScaleType. Window_Loaded then adds one column per scale
 * and, for positions 1 to 3, picks a panel type from SystemSetting.BlankingWay, the master or
 * assistant scale type, Mtd.MachineType, SystemSetting.liquidSection and the FanSupplySystem app
 * setting. The panel fields keep only the last panel built of each type. Window_Unloaded therefore
 * also walks MainGrid.Children to reach the earlier panels, calling OffButtonStatus and then
 * Dispose on each panel it finds.
 */
using AutoWeighingSystem.UserControls;
using AutoWeighingSystem.UserControls3;
using Common;
using System;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SystemSetting = AutoWeighingSystem.Business.Common.SystemClass.SystemSetting;


namespace AutoWeighingSystem
{
    /// <summary>
    /// ManualWindow2.xaml 的交互逻辑
    /// </summary>
    public partial class ManualWindow2 : Window
    {
        /// <summary>
        /// Each panel field holds the most recent panel of its type. If positions 1 and 2 both
        /// build, for example, a P1 panel, the field ends up pointing at the position 2 panel, and
        /// the position 1 panel is reached only through MainGrid.Children.
        /// </summary>
        UserControls.ucManualInterfaceP1 MIP1;
        UserControls.ucManualInterfaceP2 MIP2;
        UserControls.ucManualInterfaceP3 MIP3;
        UserControls.ucManualInterfaceL1 MIL1;
        UserControls.ucManualInterfaceL2 MIL2;
        /// <summary>
        /// A second field of the L2 type, filled only at position 3, so an L2 panel built at
        /// position 2 stays referenced by MIL2.
        /// </summary>
        UserControls.ucManualInterfaceL2 MILY2;
        UserControls.ucManualInterfaceL3 MIL3;

        /// <summary>
        /// The three blanking-way panel types are built with the scale number passed to their
        /// constructor, while the other panel types get ScaleNo set as a property.
        /// </summary>
        ucManualInterfaceP4Ex P4;
        ucManualInterfaceP4MEx PM4;
        ucManualInterfaceP5Ex P5;
        /// <summary>
        /// The default of 1 is always replaced in the constructor, before Window_Loaded reads the
        /// value to decide how many columns and panels to build.
        /// </summary>
        int ScaleQty = 1;

        public ManualWindow2()
        {
            InitializeComponent();
            // The length of Mtd.ScaleType is the number of scales. Every later step, from window
            // width to column count to panel creation, depends on this value.
            ScaleQty = Mtd.ScaleType.Length;
            // The window takes one third of the screen width per scale. For a primary screen 1920
            // wide, one scale gives 640, two give 1280 and three give 1920. Any other count leaves
            // Width as it was.
            switch (Mtd.ScaleType.Length)
            {
                case 1: this.Width = SystemParameters.PrimaryScreenWidth / 3.0; break;
                case 2: this.Width = SystemParameters.PrimaryScreenWidth * 2.0 / 3.0; break;
                case 3: this.Width = SystemParameters.PrimaryScreenWidth; break;
            }
            // Height follows the screen width rather than the screen height. For a 1920-wide
            // screen it is 1920 / 3.65, about 526, whatever the scale count.
            this.Height = SystemParameters.PrimaryScreenWidth / 3.65 ;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The fan-supply flag is true only when the setting is exactly "Y". If the key is
                // absent, AppSettings returns null and ToString throws. The catch below then shows
                // the message, and no columns or panels are built.
                var fansystem = System.Configuration.ConfigurationManager.AppSettings["FanSupplySystem"].ToString() == "Y";
                // Adds one star-sized column per scale, so each panel gets an equal share of the
                // window width. Grid.SetColumn below relies on these columns existing: position 1
                // uses column 0, position 2 column 1 and position 3 column 2.
                for (int i = 0; i < ScaleQty; i++)
                {
                    ColumnDefinition w = new ColumnDefinition();
                    w.Width = new GridLength(1, GridUnitType.Star);
                    MainGrid.ColumnDefinitions.Add(w);
                }

                // Scale positions start at 1, so i.ToString() gives the scale number that each
                // panel receives. Positions above 3 fall to the default case and leave their
                // column empty.
                for (int i = 1; i <= ScaleQty; i++)
                {
                    switch (i)
                    {
                        case 1:
                            // The Count() check guards the index, so an empty or too-short
                            // BlankingWay skips this branch instead of throwing. A 'Y' at index 0
                            // makes scale 1 use a blanking panel, and the scale type is not
                            // consulted.
                            if (SystemSetting.BlankingWay.Count() >= 1 && SystemSetting.BlankingWay[0] == 'Y')
                            {
                                // Machine types 2 and 3 get the P4MEx panel. Any other machine
                                // type gets P4Ex when the fan-supply setting is "Y" and P5Ex
                                // otherwise.
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3)
                                {
                                    PM4 = new UserControls3.ucManualInterfaceP4MEx("1");
                                    MainGrid.Children.Add(PM4); PM4.Visibility = Visibility.Visible;
                                    PM4.OffButtonStatus();
                                    Grid.SetColumn(PM4, 0);
                                }
                                else
                                {
                                    if (fansystem)
                                    {
                                        P4 = new UserControls3.ucManualInterfaceP4Ex("1");
                                        MainGrid.Children.Add(P4); P4.Visibility = Visibility.Visible;
                                        P4.OffButtonStatus();
                                        Grid.SetColumn(P4, 0);
                                    }
                                    else
                                    {
                                        P5 = new UserControls3.ucManualInterfaceP5Ex("1");
                                        MainGrid.Children.Add(P5); P5.Visibility = Visibility.Visible;
                                        P5.OffButtonStatus();
                                        Grid.SetColumn(P5, 0);
                                    }
                                }
                            }
                            else if (Mtd.MasterScaleType == "P")
                            {
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3)
                                {
                                    MIP1 = new UserControls.ucManualInterfaceP1();
                                    // ScaleNo is assigned before UcLoad, so the scale number is
                                    // already set when UcLoad runs. OffButtonStatus is called
                                    // right after loading, on each panel type.
                                    MIP1.ScaleNo = i.ToString();
                                    MIP1.UcLoad();
                                    MIP1.OffButtonStatus();
                                    MainGrid.Children.Add(MIP1);
                                    Grid.SetColumn(MIP1, 0);
                                }
                                else if (Mtd.MachineType == 0)
                                {
                                    MIP2 = new UserControls.ucManualInterfaceP2();
                                    MIP2.ScaleNo = i.ToString();
                                    MIP2.UcLoad();
                                    MIP2.OffButtonStatus();
                                    MainGrid.Children.Add(MIP2);
                                    Grid.SetColumn(MIP2, 0);
                                }
                                else if (Mtd.MachineType == 1)
                                {
                                    MIP3 = new UserControls.ucManualInterfaceP3();
                                    MIP3.ScaleNo = i.ToString();
                                    MIP3.UcLoad();
                                    MIP3.OffButtonStatus();
                                    MainGrid.Children.Add(MIP3);
                                    Grid.SetColumn(MIP3, 0);
                                }
                            }
                            else
                            {
                                // Any scale type other than "P" gets an L panel. Machine types 2
                                // or 3, or a set liquidSection flag, give L1; otherwise machine
                                // type 1 gives L3 and every other value gives L2. Unlike the P
                                // branch, this branch always adds a panel.
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3 ||
                                    SystemSetting.liquidSection
                                    )
                                {
                                    MIL1 = new UserControls.ucManualInterfaceL1();
                                    MIL1.ScaleNo = i.ToString();
                                    MIL1.UcLoad();
                                    MIL1.OffButtonStatus();
                                    MainGrid.Children.Add(MIL1);
                                    Grid.SetColumn(MIL1, 0);
                                }
                                else if (Mtd.MachineType == 1)
                                {
                                    MIL3 = new UserControls.ucManualInterfaceL3();
                                    MIL3.ScaleNo = i.ToString();
                                    MIL3.UcLoad();
                                    MIL3.OffButtonStatus();
                                    MainGrid.Children.Add(MIL3);
                                    Grid.SetColumn(MIL3, 0);
                                }
                                else
                                {
                                    MIL2 = new UserControls.ucManualInterfaceL2();
                                    MIL2.ScaleNo = i.ToString();
                                    MIL2.UcLoad();
                                    MIL2.OffButtonStatus();
                                    MainGrid.Children.Add(MIL2);
                                    Grid.SetColumn(MIL2, 0);
                                }
                            }
                            break;
                        case 2:
                            // This is the same selection as position 1, but it reads index 1 of
                            // BlankingWay and the assistant scale type, and places the panel in
                            // column 1. For example, with BlankingWay "NY", machine type 0 and
                            // FanSupplySystem "Y", scale 2 gets a P4Ex built with "2".
                            if (SystemSetting.BlankingWay.Count() >= 2 && SystemSetting.BlankingWay[1] == 'Y')
                            {
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3)
                                {
                                    PM4 = new UserControls3.ucManualInterfaceP4MEx("2");
                                    MainGrid.Children.Add(PM4); PM4.Visibility = Visibility.Visible;
                                    PM4.OffButtonStatus();
                                    Grid.SetColumn(PM4, 1);
                                }
                                else
                                {
                                    if (fansystem)
                                    {
                                        P4 = new UserControls3.ucManualInterfaceP4Ex("2");
                                        MainGrid.Children.Add(P4); P4.Visibility = Visibility.Visible;
                                        P4.OffButtonStatus();
                                        Grid.SetColumn(P4, 1);
                                    }
                                    else
                                    {
                                        P5 = new UserControls3.ucManualInterfaceP5Ex("2");
                                        MainGrid.Children.Add(P5); P5.Visibility = Visibility.Visible;
                                        P5.OffButtonStatus();
                                        Grid.SetColumn(P5, 1);
                                    }
                                }
                            }
                            else if (Mtd.AssistantScaleType == "P")
                            {
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3)
                                {
                                    MIP1 = new UserControls.ucManualInterfaceP1();
                                    MIP1.ScaleNo = i.ToString();
                                    MIP1.UcLoad();
                                    MIP1.OffButtonStatus();
                                    MainGrid.Children.Add(MIP1);
                                    Grid.SetColumn(MIP1, 1);
                                }
                                else if (Mtd.MachineType == 0)
                                {
                                    MIP2 = new UserControls.ucManualInterfaceP2();
                                    MIP2.ScaleNo = i.ToString();
                                    MIP2.UcLoad();
                                    MIP2.OffButtonStatus();
                                    MainGrid.Children.Add(MIP2);
                                    Grid.SetColumn(MIP2, 1);
                                }
                                else if (Mtd.MachineType == 1)
                                {
                                    MIP3 = new UserControls.ucManualInterfaceP3();
                                    MIP3.ScaleNo = i.ToString();
                                    MIP3.UcLoad();
                                    MIP3.OffButtonStatus();
                                    MainGrid.Children.Add(MIP3);
                                    Grid.SetColumn(MIP3, 1);
                                }
                            }
                            else
                            {
                                if (Mtd.MachineType == 2 || Mtd.MachineType == 3 ||
                                     SystemSetting.liquidSection)
                                {
                                    MIL1 = new UserControls.ucManualInterfaceL1();
                                    MIL1.ScaleNo = i.ToString();
                                    MIL1.UcLoad();
                                    MIL1.OffButtonStatus();
                                    MainGrid.Children.Add(MIL1);
                                    Grid.SetColumn(MIL1, 1);
                                }
                                else if (Mtd.MachineType == 1)
                                {
                                    MIL3 = new UserControls.ucManualInterfaceL3();
                                    MIL3.ScaleNo = i.ToString();
                                    MIL3.UcLoad();
                                    MIL3.OffButtonStatus();
                                    MainGrid.Children.Add(MIL3);
                                    Grid.SetColumn(MIL3, 1);
                                }
                                else
                                {
                                    MIL2 = new UserControls.ucManualInterfaceL2();
                                    MIL2.ScaleNo = i.ToString();
                                    MIL2.UcLoad();
                                    MIL2.OffButtonStatus();
                                    MainGrid.Children.Add(MIL2);
                                    Grid.SetColumn(MIL2, 1);
                                }
                            }
                            break;
                        case 3:
                            // Position 3 checks neither BlankingWay nor a scale type, so a third
                            // scale always gets an L1, L3 or L2 panel, chosen by the same
                            // machine-type and liquidSection rules.
                            if (Mtd.MachineType == 2 || Mtd.MachineType == 3 ||
                                  SystemSetting.liquidSection)
                            {
                                MIL1 = new UserControls.ucManualInterfaceL1();
                                MIL1.ScaleNo = i.ToString();
                                MIL1.UcLoad();
                                MIL1.OffButtonStatus();
                                MainGrid.Children.Add(MIL1);
                                Grid.SetColumn(MIL1, 2);
                            }
                            else if (Mtd.MachineType == 1)
                            {
                                MIL3 = new UserControls.ucManualInterfaceL3();
                                MIL3.ScaleNo = i.ToString();
                                MIL3.UcLoad();
                                MIL3.OffButtonStatus();
                                MainGrid.Children.Add(MIL3);
                                Grid.SetColumn(MIL3, 2);
                            }
                            else
                            {
                                // This stores the panel in MILY2 instead of MIL2, so an L2 panel
                                // already built at position 2 keeps its own field.
                                MILY2 = new UserControls.ucManualInterfaceL2();
                                MILY2.ScaleNo = i.ToString();
                                MILY2.UcLoad();
                                MILY2.OffButtonStatus();
                                MainGrid.Children.Add(MILY2);
                                Grid.SetColumn(MILY2, 2);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the failing position. Panels already added stay
                // in the grid, and later columns stay empty.
                MessageBox.Show(ex.Message);
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Handles each panel type in two steps. First it takes grid children of that type
                // that the field no longer points to, such as a position 1 panel replaced in the
                // field by position 2. Then it handles the panel the field points to. ToList takes
                // a snapshot of the matching children before any panel is disposed.
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceP1>().Where(x => x != MIP1).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                // The null check covers panel types that were never built in this window.
                if (MIP1 != null)
                {
                    MIP1.OffButtonStatus();
                    MIP1.Dispose();
                }
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceP2>().Where(x => x != MIP2).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (MIP2 != null)
                {
                    MIP2.OffButtonStatus();
                    MIP2.Dispose();
                }
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceP3>().Where(x => x != MIP3).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (MIP3 != null)
                {
                    MIP3.OffButtonStatus();
                    MIP3.Dispose();
                }
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceL1>().Where(x => x != MIL1).ToList())
                {
                    p.OffButtonStatus();
                    p.Dispose();
                }
                if (MIL1 != null)
                {
                    MIL1.OffButtonStatus();
                    MIL1.Dispose();
                }
                // Both L2 fields are left out of the grid scan, because each of them is disposed
                // separately below. Without this, a panel held by one of the fields would be
                // switched off and disposed twice.
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceL2>().Where(x => x != MIL2 && x != MILY2).ToList())
                {
                    p.OffButtonStatus();
                    p.Dispose();
                }
                if (MIL2 != null)
                {
                    MIL2.OffButtonStatus();
                    MIL2.Dispose();
                }
                if (MILY2 != null)
                {
                    MILY2.OffButtonStatus();
                    MILY2.Dispose();
                }
                foreach (var p in MainGrid.Children.OfType<UserControls.ucManualInterfaceL3>().Where(x => x != MIL3).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (MIL3 != null)
                {
                    MIL3.OffButtonStatus();
                    MIL3.Dispose();
                }

                // The blanking-way panels follow the same pattern: first the panels only the grid
                // holds, then the panel the field holds. Each one gets OffButtonStatus before
                // Dispose.
                foreach (var p in MainGrid.Children.OfType<ucManualInterfaceP4Ex>().Where(x => x != P4).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (P4 != null) { P4.OffButtonStatus(); P4.Dispose(); }
                foreach (var p in MainGrid.Children.OfType<ucManualInterfaceP4MEx>().Where(x => x != PM4).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (PM4 != null) { PM4.OffButtonStatus(); PM4.Dispose(); }
                foreach (var p in MainGrid.Children.OfType<ucManualInterfaceP5Ex>().Where(x => x != P5).ToList()) { p.OffButtonStatus(); p.Dispose(); }
                if (P5 != null) { P5.OffButtonStatus(); P5.Dispose(); }
            }
            catch (Exception ex)
            {
                // An exception from any panel ends the cleanup at that point, so the panels after
                // it in this sequence are neither switched off nor disposed.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
