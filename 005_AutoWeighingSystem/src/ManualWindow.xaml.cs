/*
 * Shows and prepares a manual-mode panel for one scale. The scale number is passed to the
 * constructor and kept in a field. When the window loads, that number, the scale's type setting
 * and Common.Mtd.MachineType pick exactly one of five hidden user controls. The chosen control is
 * made visible, given the scale number, loaded and then has OffButtonStatus called on it. On
 * unload, OffButtonStatus runs again on any visible control, and all five controls are disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

//UC使用
using AutoWeighingSystem.UserControls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// ManualWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ManualWindow : Window
    {
        /// <summary>
        /// Holds the scale number from the constructor. Only the values "1", "2" and "3" select a
        /// panel in Window_Loaded.
        /// </summary>
        private string ScaleNo = string.Empty;
        /// <summary>
        /// The scale number is stored before InitializeComponent, so it is already set by the time
        /// the Loaded handler reads it.
        /// </summary>
        public ManualWindow(string _ScaleNo)
        {
            ScaleNo = _ScaleNo;
            InitializeComponent();
        }
        #region Event

        #region Window_Loaded
        /// <summary>
        /// Any exception from the selection or the control calls is caught and shown in a message
        /// box. If one is thrown before the title line, the title stays unchanged.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any other value matches no case, so every panel stays hidden. The title is still
                // set afterwards.
                switch (ScaleNo)
                {
                    // Scale "1" reads MasterScaleType. Any value other than "P" falls to the
                    // branch that uses MI_L3 or MI_L1.
                    case "1":
                        if (Common.Mtd.MasterScaleType == "P") //定量手動
                        {
                            // With type "P", MachineType 2 or 3 selects MI_P1, 0 selects MI_P2 and
                            // 1 selects MI_P3. Any other MachineType leaves every panel hidden.
                            if (Common.Mtd.MachineType == 2 || Common.Mtd.MachineType == 3) //恆速, 量多
                            {
                                MI_P1.Visibility = System.Windows.Visibility.Visible;
                                MI_P1.ScaleNo = ScaleNo;
                                MI_P1.UcLoad();
                                MI_P1.OffButtonStatus();
                            }
                            else if (Common.Mtd.MachineType == 0) //粗餵
                            {
                                MI_P2.Visibility = System.Windows.Visibility.Visible;
                                MI_P2.ScaleNo = ScaleNo;
                                MI_P2.UcLoad();
                                MI_P2.OffButtonStatus();
                            }
                            else if (Common.Mtd.MachineType == 1) //精餵
                            {
                                MI_P3.Visibility = System.Windows.Visibility.Visible;
                                MI_P3.ScaleNo = ScaleNo;
                                MI_P3.UcLoad();
                                MI_P3.OffButtonStatus();
                            }
                        }
                        else
                        {
                            // Outside type "P", only MachineType 1 selects MI_L3. Every other
                            // value, including ones outside 0 to 3, selects MI_L1.
                            if (Common.Mtd.MachineType == 1) //精餵
                            {
                                MI_L3.Visibility = System.Windows.Visibility.Visible;
                                MI_L3.ScaleNo = ScaleNo;
                                MI_L3.UcLoad();
                                MI_L3.OffButtonStatus();
                            }
                            else //粗餵, 恆速皆有累計
                            {
                                MI_L1.Visibility = System.Windows.Visibility.Visible;
                                MI_L1.ScaleNo = ScaleNo;
                                MI_L1.UcLoad();
                                MI_L1.OffButtonStatus();
                            }
                        }
                        break;
                    // Same selection as scale "1", but it reads AssistantScaleType. For example,
                    // "2" with AssistantScaleType "P" and MachineType 0 shows MI_P2, and the title
                    // becomes "2 - Manual mode".
                    case "2":
                        if (Common.Mtd.AssistantScaleType == "P") //定量手動
                        {
                            if (Common.Mtd.MachineType == 2 || Common.Mtd.MachineType == 3) //恆速, 量多
                            {
                                MI_P1.Visibility = System.Windows.Visibility.Visible;
                                MI_P1.ScaleNo = ScaleNo;
                                MI_P1.UcLoad();
                                MI_P1.OffButtonStatus();
                            }
                            else if (Common.Mtd.MachineType == 0) //粗餵
                            {
                                MI_P2.Visibility = System.Windows.Visibility.Visible;
                                MI_P2.ScaleNo = ScaleNo;
                                MI_P2.UcLoad();
                                MI_P2.OffButtonStatus();
                            }
                            else if (Common.Mtd.MachineType == 1) //精餵
                            {
                                MI_P3.Visibility = System.Windows.Visibility.Visible;
                                MI_P3.ScaleNo = ScaleNo;
                                MI_P3.UcLoad();
                                MI_P3.OffButtonStatus();
                            }
                        }
                        else
                        {
                            if (Common.Mtd.MachineType == 1) //精餵
                            {
                                MI_L3.Visibility = System.Windows.Visibility.Visible;
                                MI_L3.ScaleNo = ScaleNo;
                                MI_L3.UcLoad();
                                MI_L3.OffButtonStatus();
                            }
                            else //粗餵, 恆速皆有累計
                            {
                                MI_L1.Visibility = System.Windows.Visibility.Visible;
                                MI_L1.ScaleNo = ScaleNo;
                                MI_L1.UcLoad();
                                MI_L1.OffButtonStatus();
                            }
                        }

                        break;
                    // Scale "3" ignores both scale-type settings and chooses only between MI_L3
                    // (MachineType 1) and MI_L1 (everything else).
                    case "3":
                        if (Common.Mtd.MachineType == 1) //精餵
                        {
                            MI_L3.Visibility = System.Windows.Visibility.Visible;
                            MI_L3.ScaleNo = ScaleNo;
                            MI_L3.UcLoad();
                            MI_L3.OffButtonStatus();
                        }
                        else
                        {
                            MI_L1.Visibility = System.Windows.Visibility.Visible;
                            MI_L1.ScaleNo = ScaleNo;
                            MI_L1.UcLoad();
                            MI_L1.OffButtonStatus();
                        }
                        break;
                }

                // For example, ScaleNo "3" gives the title "3 - Manual mode".
                this.Title = ScaleNo + " - Manual mode";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Window_Unloaded
        /// <summary>
        /// Calls run in a fixed order: OffButtonStatus on visible panels first, then Dispose on all
        /// five. An exception from any call skips the calls after it and is shown in a message box.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the panel made visible in Window_Loaded gets OffButtonStatus. Hidden panels
                // were never loaded.
                if (MI_P1.Visibility == System.Windows.Visibility.Visible) MI_P1.OffButtonStatus();
                if (MI_P2.Visibility == System.Windows.Visibility.Visible) MI_P2.OffButtonStatus();
                if (MI_P3.Visibility == System.Windows.Visibility.Visible) MI_P3.OffButtonStatus();
                if (MI_L1.Visibility == System.Windows.Visibility.Visible) MI_L1.OffButtonStatus();
                if (MI_L3.Visibility == System.Windows.Visibility.Visible) MI_L3.OffButtonStatus();
                // Dispose is called on every panel, whether or not it was shown.
                if (MI_P1 != null)
                { MI_P1.Dispose(); }
                if (MI_P2 != null)
                { MI_P2.Dispose(); }
                if (MI_P3 != null)
                { MI_P3.Dispose(); }
                if (MI_L1 != null)
                { MI_L1.Dispose(); }
                if (MI_L3 != null)
                { MI_L3.Dispose(); }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #endregion
    }
}
