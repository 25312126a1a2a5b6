/*
 * Builds the main full-screen monitoring window, tiling one to four line monitor controls
 * according to MonitorSetting.screenScales.num. Window_Loaded sizes the window to the work area,
 * adds grid tracks and 5-pixel black separators to mainGrid, and asks Set_ucMonitor_H or
 * Set_ucMonitor_V for each tile by one-based position. Those helpers read the matching entry of
 * screenScales.scalesMQTTList and copy its line, IP, port, credentials, SubTopic and format onto a
 * new control. When the list is too short, they return the control without any of those values.
 * Layouts "1" and "4" use the H control, and "2" and "3" use the V control.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WinMonitorMain.xaml 的交互逻辑
    /// </summary>
    public partial class WinMonitorMain : Window
    {
        public WinMonitorMain()
        {
            // Loads the markup; mainGrid stays without monitor tiles until Window_Loaded runs.
            InitializeComponent();
        }
      
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Pinning the window to the work-area rectangle lets the star-sized tracks below
            // divide exactly the usable desktop.
            ResizeMode = ResizeMode.NoResize; //不可改变窗体大小
            this.Left = 0.0;
            this.Top = 0.0;
            this.Width = SystemParameters.WorkArea.Width;
            this.Height = SystemParameters.WorkArea.Height;

            // Only the exact strings "1" to "4" are handled; any other value, including one with
            // spaces, leaves the window without tiles.
            switch (SystemClass.MonitorSetting.screenScales.num)
            {
                case "1":
                    // Set_ucMonitor_H takes one-based positions, so 1 here means the first list
                    // entry, unlike the zero-based indexes used in WinMonitorF.
                    var control = Set_ucMonitor_H(1);
                    this.mainGrid.Children.Add(control);
                    break;
                case "2":
                    // Widths of star, 5 px and star split the width evenly around the divider; for
                    // example, 1366 pixels gives (1366 − 5) / 2 = 680.5 pixels per monitor.
                    ColumnDefinition gridCol1 = new ColumnDefinition();
                    gridCol1.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol1);
                    ColumnDefinition gridCol2 = new ColumnDefinition();
                    gridCol2.Width = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.ColumnDefinitions.Add(gridCol2);
                    ColumnDefinition gridCol3 = new ColumnDefinition();
                    gridCol3.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol3);

                    // The two-column layout uses the V control for entries 1 and 2.
                    var control1 = Set_ucMonitor_V(1);
                    this.mainGrid.Children.Add(control1);
                    Grid.SetColumn(control1, 0);

                    // A Grid with a black background in the fixed-width column draws the separator
                    // line.
                    Grid grid1 = new Grid();
                    grid1.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid1);
                    Grid.SetColumn(grid1, 1);

                    var control2 = Set_ucMonitor_V(2);
                    this.mainGrid.Children.Add(control2);
                    Grid.SetColumn(control2, 2);
                    break;
                case "3":
                    // Three star columns are separated by two 5-pixel columns; entries 1, 2 and 3
                    // go to columns 0, 2 and 4.
                    ColumnDefinition gridCol4 = new ColumnDefinition();
                    gridCol4.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol4);
                    ColumnDefinition gridCol5 = new ColumnDefinition();
                    gridCol5.Width = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.ColumnDefinitions.Add(gridCol5);
                    ColumnDefinition gridCol6 = new ColumnDefinition();
                    gridCol6.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol6);
                    ColumnDefinition gridCol7 = new ColumnDefinition();
                    gridCol7.Width = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.ColumnDefinitions.Add(gridCol7);
                    ColumnDefinition gridCol8 = new ColumnDefinition();
                    gridCol8.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol8);

                    var control3 = Set_ucMonitor_V(1);
                    this.mainGrid.Children.Add(control3);
                    Grid.SetColumn(control3, 0);

                    Grid grid2 = new Grid();
                    grid2.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid2);
                    Grid.SetColumn(grid2, 1);

                    var control4 = Set_ucMonitor_V(2);
                    this.mainGrid.Children.Add(control4);
                    Grid.SetColumn(control4, 2);

                    Grid grid3 = new Grid();
                    grid3.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid3);
                    Grid.SetColumn(grid3, 3);

                    var control5 = Set_ucMonitor_V(3);
                    this.mainGrid.Children.Add(control5);
                    Grid.SetColumn(control5, 4);
                    break;
                case "4":
                    // Three rows and three columns with 5-pixel middle tracks leave four equal
                    // cells for entries 1 to 4, filled left to right and top to bottom.
                    RowDefinition gridRow0 = new RowDefinition();
                    gridRow0.Height = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.RowDefinitions.Add(gridRow0);
                    RowDefinition gridRow00 = new RowDefinition();
                    gridRow00.Height = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.RowDefinitions.Add(gridRow00);
                    RowDefinition gridRow1 = new RowDefinition();
                    gridRow1.Height = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.RowDefinitions.Add(gridRow1);
                    ColumnDefinition gridCol0 = new ColumnDefinition();
                    gridCol0.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol0);
                    ColumnDefinition gridCol00 = new ColumnDefinition();
                    gridCol00.Width = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.ColumnDefinitions.Add(gridCol00);
                    ColumnDefinition gridCol000 = new ColumnDefinition();
                    gridCol000.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol000);

                    // Entries 1 and 2 fill the top row and entries 3 and 4 fill the bottom row,
                    // each in columns 0 and 2.
                    var control6 = Set_ucMonitor_H(1);
                    this.mainGrid.Children.Add(control6);
                    Grid.SetRow(control6, 0);
                    Grid.SetColumn(control6, 0);

                    Grid grid4 = new Grid();
                    grid4.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid4);
                    Grid.SetRow(grid4, 0);
                    Grid.SetColumn(grid4, 1);

                    var control7 = Set_ucMonitor_H(2);
                    this.mainGrid.Children.Add(control7);
                    Grid.SetRow(control7, 0);
                    Grid.SetColumn(control7, 2);

                    // This horizontal divider spans all three columns, so it runs across the
                    // middle column where the vertical dividers grid4 and grid6 stop.
                    Grid grid5 = new Grid();
                    grid5.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid5);
                    Grid.SetRow(grid5, 1);
                    Grid.SetColumnSpan(grid5, 3);

                    var control8 = Set_ucMonitor_H(3);
                    this.mainGrid.Children.Add(control8);
                    Grid.SetRow(control8, 2);
                    Grid.SetColumn(control8, 0);

                    Grid grid6 = new Grid();
                    grid6.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid6);
                    Grid.SetRow(grid6, 2);
                    Grid.SetColumn(grid6, 1);

                    var control9 = Set_ucMonitor_H(4);
                    this.mainGrid.Children.Add(control9);
                    Grid.SetRow(control9, 2);
                    Grid.SetColumn(control9, 2);
                    break;
            }
        }

        private ScreenMonitor.MModule.cControl.ccMonitorMainH Set_ucMonitor_H(int index)
        {
            ScreenMonitor.MModule.cControl.ccMonitorMainH control = new ScreenMonitor.MModule.cControl.ccMonitorMainH();
            // Guards against a short list. With 3 entries, index 4 gives 3 < 4, and the method
            // returns a control with no line or connection values set; that tile is still added to
            // the grid, just unconfigured.
            if (SystemClass.MonitorSetting.screenScales.scalesMQTTList.Count() <= 0 || SystemClass.MonitorSetting.screenScales.scalesMQTTList.Count() < index)
            {
                return control;
            }
            List<ScreenMonitor.Common.ScreenScalesMQTT> scalesMQTTList = SystemClass.MonitorSetting.screenScales.scalesMQTTList;
            // index is one-based, so index 1 reads list position 0.
            ScreenMonitor.Common.ScreenScalesMQTT configScalesMQTT = scalesMQTTList[index - 1];
            // The line value is kept as given in LineNoStr and converted in LineNo; a non-numeric
            // line string makes Convert.ToInt32 throw a FormatException, which ends Window_Loaded
            // before the remaining tiles are added.
            control.LineNoStr = configScalesMQTT.line;
            control.LineNo = Convert.ToInt32(configScalesMQTT.line);
            control.IP = configScalesMQTT.IP;
            control.port = configScalesMQTT.port;
            control.pwd = configScalesMQTT.pwd;
            control.uid = configScalesMQTT.uid;
            control.SubTopic = configScalesMQTT.SubTopic;
            control.format = configScalesMQTT.format;
            return control;
        }

        private ScreenMonitor.MModule.cControl.ccMonitorMainV Set_ucMonitor_V(int index)
        {
            // Follows the same guard and copying steps as Set_ucMonitor_H, but builds the
            // ccMonitorMainV variant used by the two- and three-column layouts.
            ScreenMonitor.MModule.cControl.ccMonitorMainV control = new ScreenMonitor.MModule.cControl.ccMonitorMainV();
            if (SystemClass.MonitorSetting.screenScales.scalesMQTTList.Count() <= 0 || SystemClass.MonitorSetting.screenScales.scalesMQTTList.Count() < index)
            {
                return control;
            }
            List<ScreenMonitor.Common.ScreenScalesMQTT> scalesMQTTList = SystemClass.MonitorSetting.screenScales.scalesMQTTList;
            ScreenMonitor.Common.ScreenScalesMQTT configScalesMQTT = scalesMQTTList[index - 1];
            control.LineNoStr = configScalesMQTT.line;
            control.LineNo = Convert.ToInt32(configScalesMQTT.line);
            control.IP = configScalesMQTT.IP;
            control.port = configScalesMQTT.port;
            control.pwd = configScalesMQTT.pwd;
            control.uid = configScalesMQTT.uid;
            control.SubTopic = configScalesMQTT.SubTopic;
            control.format = configScalesMQTT.format;
            return control;
        }
    }
}
