/*
 * Drives a WPF weighing window that can show up to three scale controls and four stock-bin
 * template parts. When the window loads, it reads the system settings and uses each character of
 * ScaleType to set the scale controls' P/L flag and middle-scale visibility, then sizes the six
 * GridScale columns by the number of scales. InitLoadPLC creates a machine object in the field ct
 * and attaches handlers to its work-order, license and process events. Loaded and OnApplyTemplate
 * bind the scale and stock-bin controls to ct's data only if ct is already set when they run.
 * MainInterfaceRole shows or collapses the relay-weighing value from the permission dictionary,
 * and every method shows any exception in a message box instead of letting it escape.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using AutoWeighingSystem.Business.Common;
using Common;
using Mitsubishi.AutoWeighingSystem.Business.CustomMachine;
using CustomControl;

namespace AutoWeighingSystem
{
    /// <summary>
    /// MitsubishiPL.xaml 的交互逻辑
    /// </summary>
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    public partial class MitsubishiPL : MitsubishiWindow
    {
        #region 全局变量

        /// <summary>
        /// Holds "2" until Loaded replaces it with the configured machine type. The branches below
        /// test only "0", "1", "2" and "3"; any other value leaves MiddleScale at whatever the XAML
        /// set.
        /// </summary>
        string MachineType = "2";    //称量机类型：SP_MSL型    MS型
        /// <summary>
        /// Filled by OnApplyTemplate through an "as" cast, so each stays null if the template has
        /// no part of that name or the part is not a ccStockProcess.
        /// </summary>
        ccStockProcess pSP00;
        ccStockProcess pSP01;
        ccStockProcess pSP02;
        ccStockProcess pSP03;

        #endregion

        #region 构造器

        /// <summary>
        /// InitializeComponent loads the XAML, so HostScale, DeputyScale, LiquidScale and GridScale
        /// exist only after it returns.
        /// </summary>
        public MitsubishiPL()
        {
            InitializeComponent();
        }

        #region 窗体

        /// <summary>
        /// The length of ScaleType picks how many scales are configured, and each character sets up
        /// the scale at that position: index 0 is HostScale, 1 is DeputyScale and 2 is LiquidScale.
        /// For example, with ScaleType "PL", MachineType "0" and liquidSection true, case 2 runs.
        /// HostScale gets PORL true and MiddleScale Hidden, because the string contains an 'L'.
        /// DeputyScale gets MiddleScale Visible and PORL false. Any other length takes the default
        /// branch, which changes no scale or column, but the data bindings further down still run.
        /// </summary>
        private void MitsubishiWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is read before the switch because every branch below compares against it.
                MachineType = SystemClass.SystemSetting.MachineType;

                // An empty ScaleType has length 0 and lands in default, so no index into the
                // string is attempted.
                switch (SystemClass.SystemSetting.ScaleType.Length)
                {
                    case 1:       //只有一路称量

                        #region 秤的类型

                        // A character other than 'P' or 'L' matches neither branch, so PORL and
                        // MiddleScale keep their XAML values.
                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            // In WPF, Hidden keeps the middle-scale area's layout space while
                            // Collapsed gives it none. That is what separates the two outcomes
                            // below.
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    // Contains('L') looks at the whole ScaleType string, not just
                                    // this position. With a one-character ScaleType of "P" the
                                    // string holds no 'L', so this case always ends in Collapsed.
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                // Types "2" and "3" show the middle scale whatever liquidSection
                                // says.
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            // For an 'L' scale on type "0" or "1", only liquidSection decides
                            // between Visible and Collapsed. Hidden is never used here.
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            // PORL is set to false only after MiddleScale is chosen. The order
                            // does not change the result, since the visibility branches read only
                            // the settings.
                            HostScale.PORL = false;
                        }

                        #endregion

                        #region 秤页面布局

                        //称量
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.5, GridUnitType.Star);   //左边
                        // With one scale the star widths are 0.5, 1, 0.5, 0, 0, 0, which total 2.
                        // Column 1 therefore gets 1/2 of the width, centred between two
                        // quarter-width margins, and columns 3 to 5 get none.
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);

                        #endregion

                        break;
                    // Same rules as the one-scale case for HostScale, plus the second character of
                    // ScaleType applied to DeputyScale.
                    case 2:       //二路称量
                        #region 秤的类型

                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }


                        // ScaleType[1] is safe to read here because this case runs only when the
                        // length is exactly 2.
                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            // As for HostScale, the 'L' check below spans the whole string. With
                            // "LP", the 'P' at index 1 still sees the 'L' at index 0, so on type
                            // "0" or "1" with liquidSection true DeputyScale becomes Hidden.
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            // DeputyScale's PORL is false only for an 'L' character. Any character
                            // other than 'P' or 'L' leaves it unchanged.
                            DeputyScale.PORL = false;
                        }

                        #endregion
                        #region 秤页面布局

                        //称量
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);   //左边
                        // Two-scale widths are 0.2, 1, 0.2, 1, 0, 0.2, which total 2.6. Columns 1
                        // and 3 each get 1/2.6, about 38% of the width, the three margins about
                        // 7.7% each, and column 4 gets none.
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0.2, GridUnitType.Star);
                        #endregion
                        break;
                    // All three positions are set here, and ScaleType[2] drives LiquidScale in the
                    // same way the first two characters drive the other scales.
                    case 3:       //三路称量

                        #region 秤的类型

                        if (SystemClass.SystemSetting.ScaleType[0] == 'P')
                        {
                            HostScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    HostScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    HostScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[0] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                HostScale.MiddleScale = Visibility.Visible;
                            }
                            HostScale.PORL = false;
                        }


                        if (SystemClass.SystemSetting.ScaleType[1] == 'P')
                        {
                            DeputyScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    DeputyScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    DeputyScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[1] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                DeputyScale.MiddleScale = Visibility.Visible;
                            }
                            DeputyScale.PORL = false;
                        }


                        // Reading index 2 is safe only because this case requires a length of
                        // exactly 3.
                        if (SystemClass.SystemSetting.ScaleType[2] == 'P')
                        {
                            LiquidScale.PORL = true;
                            if (MachineType == "1" || MachineType == "0")  //流量计型和喷雾龙感型
                            {
                                //中称有两种:一种 膨化  一种 流量计
                                if ((SystemClass.SystemSetting.ScaleType.Contains('L')) && (SystemClass.SystemSetting.liquidSection))
                                {
                                    LiquidScale.MiddleScale = Visibility.Hidden;
                                }
                                else
                                {
                                    LiquidScale.MiddleScale = Visibility.Collapsed;
                                }
                            }
                            else if (MachineType == "2" || MachineType == "3")//MS型和SP型
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }
                        }
                        else if (SystemClass.SystemSetting.ScaleType[2] == 'L')
                        {
                            if (MachineType == "1" || MachineType == "0")       //从左机型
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
                            else if (MachineType == "2" || MachineType == "3") //MS型和SP型
                            {
                                LiquidScale.MiddleScale = Visibility.Visible;
                            }
                            // After this, each of the three scales has its PORL and MiddleScale
                            // set, unless its character was neither 'P' nor 'L'.
                            LiquidScale.PORL = false;
                        }


                        #endregion

                        #region 秤页面布局


                        // Three-scale widths are 0, 1, 0, 1, 1, 0, so columns 1, 3 and 4 each take
                        // one third and there are no margins.
                        GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);   //左边
                        GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);
                        GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);     //称量显示
                        GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);





                        #endregion

                        break;
                    // Any other length changes no flag, visibility or column width, leaving the
                    // XAML defaults in place.
                    default:
                        break;
                }
                // If ct is still null here, none of the three scales gets a DataContext or
                // material-name binding. Each scale is bound whether or not the switch gave its
                // column any width.
                if (ct != null)
                {
                    // The Binding("MaterialName") below has no source, so it resolves against this
                    // DataContext, the host real-time value object.
                    HostScale.DataContext = ct.HostRealTimeValue;
                    if (Mtd.ShowPartName)//加载物料名字
                    {
                        // MaterialNo follows the MaterialName property of the data object, while
                        // MaterialTitle below is a dynamic resource reference to the resource key
                        // "MaterialName". The same text names two different lookups.
                        BindingOperations.SetBinding(HostScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // This repeats the host step for DeputyScale with the deputy real-time value
                // object. The separate null checks give the same result as a single one.
                if (ct != null)
                {
                    DeputyScale.DataContext = ct.DeputyRealTimeValue;
                    if (Mtd.ShowPartName)//加载物料名字
                    {
                        BindingOperations.SetBinding(DeputyScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
                // This repeats the host step for LiquidScale with the liquid real-time value
                // object.
                if (ct != null)
                {
                    LiquidScale.DataContext = ct.LiquidRealTimeValue;
                    if (Mtd.ShowPartName)//加载物料名字
                    {
                        BindingOperations.SetBinding(LiquidScale, ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                        LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        #endregion

        #endregion

        #region 加载模式

        /// <summary>
        /// 采用模板加载运行控件
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call must come first, because template parts can be fetched only after the
            // template has been applied.
            base.OnApplyTemplate();

            try
            {
                #region 仓位控件

                // GetTemplateChild can return null, and the "as" cast turns a part of the wrong
                // type into null, so every use below checks for null first.
                pSP00 = this.GetTemplateChild("PART_SP00") as ccStockProcess;
                pSP01 = this.GetTemplateChild("PART_SP01") as ccStockProcess;
                pSP02 = this.GetTemplateChild("PART_SP02") as ccStockProcess;
                pSP03 = this.GetTemplateChild("PART_SP03") as ccStockProcess;


                //仓位
                if (pSP00 != null)
                {
                    // pSP00 takes its serial and content values from the resource keys "TankNo"
                    // and "Stock" rather than from ct. It is therefore set up even when ct is
                    // null.
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }
                // pSP01 to pSP03 are bound only when ct exists at template time. Otherwise they
                // keep their template values.
                if (ct != null)
                {
                    if (pSP01 != null)
                    {
                        // All three bin controls share ct.MaterialStockNotify as their DataContext
                        // and differ only in the numbered property paths, 1 to 3.
                        pSP01.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP01, ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));       //（1#）
                        BindingOperations.SetBinding(pSP01, ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));
                    }
                    if (pSP02 != null)
                    {
                        pSP02.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP02, ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));       //（2#）
                        BindingOperations.SetBinding(pSP02, ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));
                    }
                    if (pSP03 != null)
                    {
                        pSP03.DataContext = ct.MaterialStockNotify;
                        BindingOperations.SetBinding(pSP03, ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));       //（3#）
                        BindingOperations.SetBinding(pSP03, ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));
                    }
                }
                #endregion
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }



        #endregion

        #region 业务处理

        /// <summary>
        /// 事件需要处理的页面
        /// </summary>
        /// <param name="dicRole">权限集合</param>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // The base handling runs before the scale visibility below is changed.
            base.MainInterfaceRole(dicRole);
            try
            {
                // The "Middle" key has three outcomes. If it is present with "1", all three scales
                // show the relay-weighing value. If it is present with any other value, nothing
                // changes. If it is absent, all three are collapsed. A null dicRole makes
                // ContainsKey throw, and the catch shows the message.
                if (dicRole.ContainsKey("Middle"))
                {
                    if (dicRole["Middle"] == "1")
                    {
                        HostScale.ShowRelayWeighingValue = Visibility.Visible;    //所有称的中称
                        DeputyScale.ShowRelayWeighingValue = Visibility.Visible;    //所有称的中称
                        LiquidScale.ShowRelayWeighingValue = Visibility.Visible;    //所有称的中称
                    }
                }
                else
                {
                    HostScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    DeputyScale.ShowRelayWeighingValue = Visibility.Collapsed;
                    LiquidScale.ShowRelayWeighingValue = Visibility.Collapsed;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        protected override void InitLoadPLC()
        {
            try
            {
                // Only type "0" creates an SP_MSL_Machine and only type "2" creates an MSMachine.
                // For "1", "3" or any other value, ct is not assigned here and keeps its previous
                // value.
                if (SystemClass.SystemSetting.MachineType == "0")       //液体机型
                {
                    ct = new SP_MSL_Machine(subSystemSetting);
                }
                else if (SystemClass.SystemSetting.MachineType == "2")      //自动称量 > 4吨
                {
                    ct = new MSMachine(subSystemSetting);
                }
                // Five handlers are attached: work-order change, license, and process start, batch
                // update and end. They are attached whenever ct is non-null at this point,
                // including when it was set before this call.
                if (ct != null)
                {
                    ct.WorkOrderChange += new CustomTemplateEx.WorkOrderChangeEventArgs(ct_WorkOrderChange);
                    ct.LicenseEvent += new CustomTemplateEx.CustomActionEventArgs(ct_LicenseEvent);     //授权事件
                    ct.EProStart += new CustomTemplateEx.ProcessControlEventArgs(ct_EProStart);         //工序开始信号
                    ct.EProBatchUpt += new CustomTemplateEx.ProcessControlEventArgs(ct_EProBatchUpt);   //工序回写信号
                    ct.EProEnd += new CustomTemplateEx.ProcessControlEventArgs(ct_EProEnd);             //工序结束信号
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 称量类型的点击事件
        /// </summary>
        /// <param name="ScaleNo">1-->主称，2-->副称，3-->液体</param>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            // Only defers to the base behaviour for the clicked scale number: 1 for the host
            // scale, 2 for the deputy scale, 3 for the liquid scale.
            base.Scale_ScaleClick(ScaleNo);
        }

        #endregion
    }
}
