/*
 * Code-behind for a WPF window that shows up to three weighing scales, stock gauges, a rubber list
 * and a mixer process view. When the window loads, the length of the SystemSetting.ScaleType
 * string chooses how many grid columns get width. Each 'P' or 'L' character in that string sets
 * the PORL flag and MiddleScale visibility of HostScale, DeputyScale or LiquidScale, and the
 * machine type also affects that visibility; each scale is then given a shared RealTimeValue
 * object as its data context. Applying the template wires the stock gauge parts. Overrides of
 * base-window hooks handle role-based display and open the rubber scale window once content has
 * rendered. InitLoadPLC picks which instance is assigned to ms from the machine type and attaches
 * four event handlers to it.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomMachine;
using AutoWeighingSystem.UserControls;
using CustomControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem
{
    /// <summary>
    /// FatekPLR.xaml 的交互逻辑
    /// </summary>
    [TemplatePart(Name = "PART_SP00", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP01", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP02", Type = typeof(ccStockProcess))]
    [TemplatePart(Name = "PART_SP03", Type = typeof(ccStockProcess))]
    public partial class FatekPLR : FatekWindow
    {
        /// <summary>
        /// the 炭黑管道
        /// </summary>
        private ccStockProcess pSP00;
        /// <summary>
        /// the 油膏1#
        /// </summary>
        private ccStockProcess pSP01;
        /// <summary>
        /// the 油膏2#
        /// </summary>
        private ccStockProcess pSP02;
        /// <summary>
        /// the 油膏3# 
        /// </summary>
        private ccStockProcess pSP03;

        /// <summary>
        /// Holds "2" until the Loaded handler copies SystemSetting.MachineType into it. The Loaded
        /// branches only test for "0" to "3"; any other value leaves every MiddleScale unchanged.
        /// InitLoadPLC reads SystemSetting.MachineType directly and does not use this field.
        /// </summary>
        private string MachineType = "2";//机型

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public FatekPLR()
        {
            // Builds the XAML-named elements (HostScale, GridScale, BanburyMixer and others) that
            // every later handler dereferences.
            InitializeComponent();
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FatekWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // This must run before the switch because every branch below compares this field.
                // Without it, the default "2" would make every configured scale's middle section
                // Visible.
                MachineType = SystemSetting.MachineType;

                //判断是否配置秤块大小（0设备维护里面禁用配料秤扩展区段显示，1一个扩展区段显示，2两个扩展区段显示，3三个扩展区段显示）
                switch (SystemSetting.ScaleType.Length)
                {
                    // Case 1 reads only ScaleType[0] and configures only HostScale. Example:
                    // ScaleType "L" with machine type "1" and liquidSection true sets MiddleScale
                    // to Visible and PORL to false.
                    case 1:
                        {
                            //判断秤块类型（P主配料秤，L液体秤）
                            if (SystemSetting.ScaleType[0] == 'P')
                            {
                                // PORL is true for a 'P' character and false for an 'L' character.
                                // Any other character skips both branches, so that scale's PORL
                                // and MiddleScale keep whatever values they already had.
                                this.HostScale.PORL = true;//配料秤还是液体秤
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    // Contains('L') searches the whole ScaleType string, not this
                                    // position. So a 'P' scale on machine type "0" or "1" is
                                    // Hidden only when some other scale is liquid and
                                    // liquidSection is on. Here the string is exactly "P", so this
                                    // branch always falls to Collapsed.
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)
                                    {
                                        // In WPF, Hidden keeps the middle section's layout space
                                        // without drawing it, while Collapsed removes that space
                                        // entirely.
                                        this.HostScale.MiddleScale = Visibility.Hidden;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                    else
                                    {
                                        this.HostScale.MiddleScale = Visibility.Collapsed;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    // Machine types "2" and "3" always show the middle section,
                                    // whatever the scale kind and whatever liquidSection is.
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[0] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    // For an 'L' scale on machine type "0" or "1", liquidSection
                                    // alone decides between Visible and Collapsed. Whether other
                                    // scales are liquid does not matter.
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
                                    {
                                        this.HostScale.MiddleScale = Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.HostScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }

                                // PORL is set after the visibility choice here, but before it in
                                // the 'P' branch. The two properties are assigned independently in
                                // either order.
                                this.HostScale.PORL = false;
                            }

                            //配料、扩展秤块布局
                            this.GridScale.ColumnDefinitions[0].Width = new GridLength(0.2, GridUnitType.Star);
                            // Star widths share space in proportion. Here the total is 0.2+1+0.2 =
                            // 1.4, so column 1 gets 1/1.4 ≈ 71% of the width and columns 0 and 2
                            // get about 14% each. Columns 3 to 5 get zero width.
                            this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[2].Width = new GridLength(0.2, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[3].Width = new GridLength(0, GridUnitType.Star);
                            this.GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                            this.GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                            break;
                        }
                    // Case 2 sets up HostScale from ScaleType[0] and DeputyScale from ScaleType[1]
                    // with the same rules. LiquidScale's PORL and MiddleScale are not touched.
                    case 2:
                        {
                            //判断秤块类型（P主配料秤，L液体秤）
                            if (SystemSetting.ScaleType[0] == 'P')
                            {
                                this.HostScale.PORL = true;//配料秤还是液体秤
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    {
                                        this.HostScale.MiddleScale = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        this.HostScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[0] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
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

                            // The second character drives DeputyScale. Example: "PL" with machine
                            // type "0" and liquidSection true leaves HostScale Hidden, because the
                            // string contains 'L', and makes DeputyScale Visible.
                            if (SystemSetting.ScaleType[1] == 'P')
                            {
                                this.DeputyScale.PORL = true;//配料秤还是液体秤
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Hidden;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                    else
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Collapsed;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[1] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                this.DeputyScale.PORL = false;
                            }

                            //配料、扩展秤块布局
                            this.GridScale.ColumnDefinitions[0].Width = new GridLength(0.1, GridUnitType.Star);
                            // The star total is 0.1+1+0.1+1+0+0.1 = 2.3. Columns 1 and 3 each get
                            // 1/2.3 ≈ 43.5% of the width, and each 0.1 column gets about 4.3%.
                            this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[2].Width = new GridLength(0.1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[4].Width = new GridLength(0, GridUnitType.Star);
                            this.GridScale.ColumnDefinitions[5].Width = new GridLength(0.1, GridUnitType.Star);
                            break;
                        }
                    // Case 3 sets up all three scales, reading ScaleType[0], [1] and [2] for
                    // HostScale, DeputyScale and LiquidScale in that order.
                    case 3:
                        {
                            //判断秤块类型（P主配料秤，L液体秤）
                            if (SystemSetting.ScaleType[0] == 'P')
                            {
                                this.HostScale.PORL = true;
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    {
                                        this.HostScale.MiddleScale = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        this.HostScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[0] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
                                    {
                                        this.HostScale.MiddleScale = Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.HostScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.HostScale.MiddleScale = Visibility.Visible;
                                }
                                this.HostScale.PORL = false;
                            }

                            if (SystemSetting.ScaleType[1] == 'P')
                            {
                                this.DeputyScale.PORL = true;//配料秤还是液体秤
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Hidden;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                    else
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Collapsed;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[1] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.DeputyScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.DeputyScale.MiddleScale = Visibility.Visible;
                                }
                                this.DeputyScale.PORL = false;
                            }
                            // LiquidScale follows its character, not its name. A 'P' in the third
                            // position sets its PORL to true and applies the same Hidden or
                            // Collapsed rule as the other 'P' scales.
                            if (SystemSetting.ScaleType[2] == 'P')
                            {
                                this.LiquidScale.PORL = true;//配料秤还是液体秤
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")//新混炼机、终炼机
                                {
                                    if (SystemSetting.ScaleType.Contains('L') && SystemSetting.liquidSection == true)
                                    {
                                        this.LiquidScale.MiddleScale = Visibility.Hidden;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                    else
                                    {
                                        this.LiquidScale.MiddleScale = Visibility.Collapsed;//是否配置了液体秤且配置了液体段是否显示中间隔断
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.LiquidScale.MiddleScale = Visibility.Visible;
                                }
                            }
                            else if (SystemSetting.ScaleType[2] == 'L')
                            {
                                //判断机型设备维护里面要根据机型来显示（1终炼机）
                                if (MachineType == "1" || MachineType == "0")
                                {
                                    if (SystemSetting.liquidSection == true)//是否配置了液体段是否显示中间隔断
                                    {
                                        this.LiquidScale.MiddleScale = Visibility.Visible;
                                    }
                                    else
                                    {
                                        this.LiquidScale.MiddleScale = Visibility.Collapsed;
                                    }
                                }
                                else if (MachineType == "2" || MachineType == "3")//密炼机还有密炼机的报警复位的界面
                                {
                                    this.LiquidScale.MiddleScale = Visibility.Visible;
                                }
                                this.LiquidScale.PORL = false;
                            }

                            //配料、扩展秤块布局
                            this.GridScale.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Star);
                            // Columns 1, 3 and 4 each get 1 star, so each takes a third of the
                            // width. Columns 0, 2 and 5 get zero width.
                            this.GridScale.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[2].Width = new GridLength(0, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[3].Width = new GridLength(1, GridUnitType.Star);

                            this.GridScale.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
                            this.GridScale.ColumnDefinitions[5].Width = new GridLength(0, GridUnitType.Star);
                            break;
                        }
                    // A ScaleType of length 0, or longer than 3, sets no PORL, visibility or
                    // column width, and execution still reaches the bindings below. If ScaleType
                    // is null, reading Length throws; the catch shows the message and the bindings
                    // below are skipped.
                    default: break;
                }

                //主配料秤，水油秤，液体秤 数据绑定
                this.HostScale.DataContext = RealTimeValue.HostRealTimeValue;//主配料秤
                // All three scales get a data context whatever the scale count, including scales
                // whose columns were given zero width above.
                this.DeputyScale.DataContext = RealTimeValue.DeputyRealTimeValue;//水油秤
                this.LiquidScale.DataContext = RealTimeValue.LiquidRealTimeValue;//液体秤

                // Only when ShowPartName is true does each scale's MaterialNo get bound to the
                // MaterialName property of its data context, through a Binding with no Source.
                // MaterialTitle becomes a dynamic resource reference to the key "MaterialName", so
                // it follows any replacement of that resource. When the flag is false, both
                // properties keep their values from XAML.
                if (Common.Mtd.ShowPartName == true)
                {
                    this.HostScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.HostScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    this.DeputyScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.DeputyScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");

                    this.LiquidScale.SetBinding(ccPLScale.MaterialNoProperty, new Binding("MaterialName"));
                    this.LiquidScale.SetResourceReference(ccPLScale.MaterialTitleProperty, "MaterialName");
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere above skips the rest of this handler. The message is shown
                // and the window stays open.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 应用样式
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template is applied first. The named parts below are then looked up in it.
            base.OnApplyTemplate();
            try
            {
                #region 料斗库存
                // the 炭黑管道 密度 炭黑名字
                //默认的状态
                this.pSP00 = (ccStockProcess)this.GetTemplateChild("PART_SP00");
                // GetTemplateChild returns null when the template has no part with that name, and
                // these null checks then skip the wiring. A part of another type makes the cast
                // throw; the catch then shows the message, and the remaining parts and data
                // contexts stay unset.
                if (pSP00 != null)
                {
                    // This gauge takes its values from resource keys "TankNo" and "Stock" through
                    // resource references, not from a binding to RealTimeValue. It updates only if
                    // those resources are replaced.
                    pSP00.SetResourceReference(ccStockProcess.SerialNoProperty, "TankNo");
                    pSP00.SetResourceReference(ccStockProcess.ContentNoProperty, "Stock");
                }

                //油膏1#
                this.pSP01 = (ccStockProcess)this.GetTemplateChild("PART_SP01");
                if (pSP01 != null)
                {
                    // The three stock gauges share one materialStockNotify data context, and each
                    // binds a numbered pair of paths: SP01 uses BucketNo1 and MaterialStock1, SP02
                    // uses pair 2, SP03 uses pair 3. To move a gauge to another bucket, change the
                    // number in both paths.
                    pSP01.DataContext = RealTimeValue.materialStockNotify;

                    pSP01.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo1"));
                    pSP01.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock1"));//油膏
                }

                //油膏2#
                this.pSP02 = (ccStockProcess)this.GetTemplateChild("PART_SP02");
                if (pSP02 != null)
                {
                    pSP02.DataContext = RealTimeValue.materialStockNotify;

                    pSP02.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo2"));
                    pSP02.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock2"));//油膏
                }

                //油膏3#
                this.pSP03 = (ccStockProcess)this.GetTemplateChild("PART_SP03");
                if (pSP03 != null)
                {
                    pSP03.DataContext = RealTimeValue.materialStockNotify;

                    pSP03.SetBinding(ccStockProcess.SerialNoProperty, new Binding("BucketNo3"));
                    pSP03.SetBinding(ccStockProcess.ContentNoProperty, new Binding("MaterialStock3"));//油膏
                }
                #endregion
                
                // RubberBodyGrid and rubberGridCurrent share the same currentRubberNotify object,
                // so both show the same current rubber. dgRubberlist and MixerProcess get their
                // own sources.
                this.RubberBodyGrid.DataContext = RealTimeValue.currentRubberNotify;

                //设置数据源
                this.dgRubberlist.DataContext = RealTimeValue.listRubberMaterialNotifys;
                this.rubberGridCurrent.DataContext = RealTimeValue.currentRubberNotify;
                this.MixerProcess.DataContext = RealTimeValue.processNotify;
            }
            catch (Exception ex)
            {
                // If a cast above throws, these later data context assignments are skipped along
                // with the remaining parts.
                MessageBox.Show(ex.Message);
            }
        }

       /// <summary>
        /// 重写界面权限
        /// </summary>
        protected override void MainInterfaceRole(Dictionary<string, string> dicRole)
        {
            // The base handling runs first, then ShowRelayWeighingValue is adjusted on all three
            // scales.
            base.MainInterfaceRole(dicRole);
            try
            {
                // Middle 控件显示中间的百分比 1 显示 0隐藏
                if (dicRole.ContainsKey("Middle"))
                {
                    // Three outcomes are possible. With no "Middle" key, all three are Collapsed.
                    // With "Middle" equal to "1", all three are Visible. Any other value, for
                    // example "0", changes nothing, so the scales keep what XAML or an earlier
                    // call set.
                    if (dicRole["Middle"] == "1")
                    {
                        HostScale.ShowRelayWeighingValue = Visibility.Visible; // 显示

                        DeputyScale.ShowRelayWeighingValue = Visibility.Visible; // 显示

                        LiquidScale.ShowRelayWeighingValue = Visibility.Visible; // 显示
                    }
                }
                else
                {
                    HostScale.ShowRelayWeighingValue = Visibility.Collapsed; // 隐藏

                    DeputyScale.ShowRelayWeighingValue = Visibility.Collapsed; // 隐藏

                    LiquidScale.ShowRelayWeighingValue = Visibility.Collapsed; // 隐藏
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void FatekWindow_ContentRendered(object sender, EventArgs e)
        {
            // The base handler runs first. The rubber scale window is then shown only when
            // SystemSetting.RubberScaleExist is true.
            base.FatekWindow_ContentRendered(sender, e);

            try
            {
                if (SystemSetting.RubberScaleExist)
                    ShowRubberScaleWindow();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// The instance assigned to ms depends on SystemSetting.MachineType. Type "0" gives
        /// SP_ML_RMachine when liquidSection is true and SSRMachine when it is false. Type "2"
        /// gives MSRMachine. Types "1", "3" and any other value assign nothing here.
        /// </summary>
        protected override void InitLoadPLC()
        {
            try
            {
                //判断配置文件获得是哪一种机
                if (SystemSetting.MachineType == "0")
                {
                    //判断是否配置了液体秤
                    if (SystemSetting.liquidSection == true)
                    {
                        ms = new SP_ML_RMachine(); //1C密炼机
                    }
                    else
                    {
                        ms = new SSRMachine(); //1C密炼机
                    }
                }
                else if (SystemSetting.MachineType == "2")
                {
                    ms = new MSRMachine();//新1C密炼机
                }

                // Handlers are attached only when ms is not null. The four events feed this
                // window's schedule, process start, batch update and process end handlers.
                if (ms != null)
                {
                    ms.RefreshSchedule += new CustomTemplate.RefreshScheduleEventArgs(ms_RefreshSchedule);//进度
                    ms.EProStart += new CustomTemplate.ProcessControlEventArgs(ct_EProStart);//工艺开始
                    ms.EProBatchUpt += new CustomTemplate.ProcessControlEventArgs(ct_EProBatchUpt);//约批更新
                    ms.EProEnd += new CustomTemplate.ProcessControlEventArgs(ct_EProEnd);//工艺结束

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 配料秤点击事件
        /// </summary>
        /// <param name="ScaleNo">秤的名称</param>
        protected override void Scale_ScaleClick(int ScaleNo)
        {
            // Passes ScaleNo to the base handling unchanged. This override adds no window-specific
            // behaviour.
            base.Scale_ScaleClick(ScaleNo);
        }

       
        /// <summary>
        /// 密炼机显示图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BanburyMixer_Loaded(object sender, RoutedEventArgs e)
        {
            // BitmapImage takes its settings, such as UriSource, between BeginInit and EndInit,
            // and EndInit applies them. A HighMixerORBanburyMixer value of 0 selects
            // Images/BanburyMixer.png; any other value selects Images/HighMixer.png.
            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            if(Common.Mtd.HighMixerORBanburyMixer == 0)
                logo.UriSource = new Uri("Images/BanburyMixer.png", UriKind.RelativeOrAbsolute);
            else
                logo.UriSource = new Uri("Images/HighMixer.png", UriKind.RelativeOrAbsolute);

            logo.EndInit();
            // The image is assigned only after EndInit, so the control receives a fully
            // initialized bitmap.
            this.BanburyMixer.Source = logo;
        }
    }
}
