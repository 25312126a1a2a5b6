/*
 * Builds a full-screen monitoring window that tiles one to four scale monitor controls according
 * to the count string in MonitorSetting.monitorScaleF. When the window loads, Window_Loaded pins
 * the window to the work area, adds row and column tracks to mainGrid for the chosen layout, and
 * places the controls with thin black separators between them. Each control comes from getProValue
 * or getProValueT, which copy connection and topic settings from the entry of
 * monitorScaleF.monitorScales at a zero-based position. Layouts "1" and "4" use ccMonitorScales,
 * while "2" and "3" use ccMonitorScalesT.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using ModbusInterface;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AutoWeighingSystem
{
    /// <summary>
    /// WinMonitorF.xaml 的交互逻辑
    /// </summary>
    public partial class WinMonitorF : Window
    {
        public WinMonitorF()
        {
            // Loads the window's markup; mainGrid has no monitor controls until Window_Loaded adds
            // them.
            InitializeComponent();
        }
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fixing the size and origin to SystemParameters.WorkArea makes the window cover the
            // desktop minus the taskbar, so the star-sized tracks below split exactly that area.
            ResizeMode = ResizeMode.NoResize; //不可改变窗体大小
            this.Left = 0.0;
            this.Top = 0.0;
            this.Width = SystemParameters.WorkArea.Width;
            this.Height = SystemParameters.WorkArea.Height;

            // The layout is chosen by a string, not a number; any value other than "1" to "4"
            // matches no case and leaves mainGrid empty.
            switch (SystemClass.MonitorSetting.monitorScaleF.num)
            {
                case "1":
                    // With a single control and no row or column definitions, the control fills
                    // the whole grid.
                    var control = getProValue(0);
                    this.mainGrid.Children.Add(control);
                    break;
                case "2":
                    // Two equal star columns sit on either side of a fixed 5-pixel column; on a
                    // 1920-pixel-wide work area each monitor column gets (1920 − 5) / 2 = 957.5
                    // pixels.
                    ColumnDefinition gridCol1 = new ColumnDefinition();
                    gridCol1.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol1);
                    ColumnDefinition gridCol2 = new ColumnDefinition();
                    gridCol2.Width = new GridLength(5, GridUnitType.Pixel);
                    this.mainGrid.ColumnDefinitions.Add(gridCol2);
                    ColumnDefinition gridCol3 = new ColumnDefinition();
                    gridCol3.Width = new GridLength(1, GridUnitType.Star);//百分比
                    this.mainGrid.ColumnDefinitions.Add(gridCol3);

                    // Positions 0 and 1 of monitorScales feed the left and right controls.
                    var control1 = getProValueT(0);
                    this.mainGrid.Children.Add(control1);
                    Grid.SetColumn(control1, 0);

                    // The black Grid in the 5-pixel column is the visible divider between the two
                    // monitors.
                    Grid grid1 = new Grid();
                    grid1.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid1);
                    Grid.SetColumn(grid1, 1);

                    var control2 = getProValueT(1);
                    this.mainGrid.Children.Add(control2);
                    Grid.SetColumn(control2, 2);
                    break;
                case "3":
                    // Five columns alternate star, 5 px, star, 5 px, star; controls go in columns
                    // 0, 2 and 4 and dividers in 1 and 3, so each monitor gets a third of the
                    // width left after the 10 divider pixels.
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

                    var control3 = getProValueT(0);
                    this.mainGrid.Children.Add(control3);
                    Grid.SetColumn(control3, 0);

                    Grid grid2 = new Grid();
                    grid2.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid2);
                    Grid.SetColumn(grid2, 1);

                    var control4 = getProValueT(1);
                    this.mainGrid.Children.Add(control4);
                    Grid.SetColumn(control4, 2);

                    Grid grid3 = new Grid();
                    grid3.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid3);
                    Grid.SetColumn(grid3, 3);

                    var control5 = getProValueT(2);
                    this.mainGrid.Children.Add(control5);
                    Grid.SetColumn(control5, 4);
                    break;
                case "4":
                    // Three rows and three columns, each with a 5-pixel middle track, leave four
                    // star cells at (0,0), (0,2), (2,0) and (2,2).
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

                    // Entries 0 to 3 are placed row by row: 0 top-left, 1 top-right, 2
                    // bottom-left, 3 bottom-right.
                    var control6 = getProValue(0);
                    this.mainGrid.Children.Add(control6);
                    Grid.SetRow(control6, 0);
                    Grid.SetColumn(control6, 0);

                    Grid grid4 = new Grid();
                    grid4.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid4);
                    Grid.SetRow(grid4, 0);
                    Grid.SetColumn(grid4, 1);

                    var control7 = getProValue(1);
                    this.mainGrid.Children.Add(control7);
                    Grid.SetRow(control7, 0);
                    Grid.SetColumn(control7, 2);

                    // This divider spans all three columns of the middle row and forms one
                    // unbroken horizontal line. grid4 and grid6 fill only the middle column of the
                    // top and bottom rows, so the vertical line is made of two pieces that meet
                    // it.
                    Grid grid5 = new Grid();
                    grid5.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid5);
                    Grid.SetRow(grid5, 1);
                    Grid.SetColumnSpan(grid5, 3);

                    var control8 = getProValue(2);
                    this.mainGrid.Children.Add(control8);
                    Grid.SetRow(control8, 2);
                    Grid.SetColumn(control8, 0);

                    Grid grid6 = new Grid();
                    grid6.Background = new SolidColorBrush(Colors.Black);
                    this.mainGrid.Children.Add(grid6);
                    Grid.SetRow(grid6, 2);
                    Grid.SetColumn(grid6, 1);

                    var control9 = getProValue(3);
                    this.mainGrid.Children.Add(control9);
                    Grid.SetRow(control9, 2);
                    Grid.SetColumn(control9, 2);
                    break;
            }

        }
        /// <summary>
        /// 按配置创建秤监控控件
        /// </summary>
        private ScreenMonitor.MModule.cControl.ccMonitorScales getProValue(int i)
        {
            // Reads monitorScales[i] directly with no count check, so the setting must hold at
            // least i + 1 entries (four for layout "4").
            ScreenMonitor.MModule.cControl.ccMonitorScales control = new ScreenMonitor.MModule.cControl.ccMonitorScales();
            // LineNo receives lineNo converted to an int. MonitorScale also receives the whole
            // entry, so the control gets both the separate fields and the full configuration
            // object.
            control.LineNo = Convert.ToInt32(SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].lineNo);
            control.IP = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].IP;
            control.port = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].port;
            control.pwd = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].pwd;
            control.uid = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].uid;
            control.format = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].format;
            control.SubTopic = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].SubTopic;
            control.MonitorScale = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i];
            return control;
        }
        private ScreenMonitor.MModule.cControl.ccMonitorScalesT getProValueT(int i)
        {
            // Copies the same eight values as getProValue, but builds the ccMonitorScalesT variant
            // used by the two- and three-monitor layouts.
            ScreenMonitor.MModule.cControl.ccMonitorScalesT control = new ScreenMonitor.MModule.cControl.ccMonitorScalesT();
            control.LineNo = Convert.ToInt32(SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].lineNo);
            control.IP = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].IP;
            control.port = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].port;
            control.pwd = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].pwd;
            control.uid = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].uid;
            control.format = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].format;
            control.SubTopic = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i].SubTopic;
            control.MonitorScale = SystemClass.MonitorSetting.monitorScaleF.monitorScales[i];
            return control;
        }
    }
}
