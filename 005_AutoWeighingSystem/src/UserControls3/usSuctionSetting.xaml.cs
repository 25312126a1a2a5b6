using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using DeviceService;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// usSuctionSetting.xaml 的交互逻辑
    /// </summary>
    public partial class usSuctionSetting : UserControl
    {
        /// <summary>
        /// 配置的筒仓组
        /// </summary>
        Business.Common.SystemClass.Group gg;

        /// <summary>
        /// 设备服务
        /// </summary>
        Business.Common.SystemClass.DeviceService ds = AutoWeighingSystem
        .Business
        .Common
        .SystemClass
        .LoadDeviceXml
        .listDeviceServices
        .Where(g => g.Name == "Scale01")
        .FirstOrDefault();

        /// <summary>
        /// Fatek协议 读按钮对象
        /// </summary>
        DeviceService.FatekProtocol fpReadButtonStatus;

        /// <summary>
        /// Fatek协议 写对象
        /// </summary>
        DeviceService.FatekProtocol fpWrite;

        /// <summary>
        /// 详细配置 第1风机
        /// </summary>
        SuctionSettingNotify M_01;

        /// <summary>
        /// 详细配置 第2风机
        /// </summary>
        SuctionSettingNotify M_02;

        /// <summary>
        /// 详细配置 第3风机
        /// </summary>
        SuctionSettingNotify M_03;

        /// <summary>
        /// 详细配置 第4风机
        /// </summary>
        SuctionSettingNotify A_01;

        /// <summary>
        /// 详细配置 第5风机
        /// </summary>
        SuctionSettingNotify A_02;

        /// <summary>
        /// 详细配置 第6风机
        /// </summary>
        SuctionSettingNotify A_03;

        /// <summary>
        /// 不断读取否
        /// </summary>
        bool isRead = false;

        /// <summary>
        /// Construction order matters here. The field initializers, including the lookup that sets
        /// ds to the "Scale01" device service or to null when none has that name, run before this
        /// body. The body then builds the visual tree and only after that loads the data.
        /// </summary>
        public usSuctionSetting()
        {
            // Creates Grid_M_01 through Grid_A_03 from the XAML. This has to come first, because
            // DataInitialization assigns their DataContext and would fail on null grids.
            InitializeComponent();
            // Resolves gg, creates both protocol objects with their event handlers, and fills the
            // six fan models. UserControl_Loaded and the click handler both depend on this state,
            // so it has to be complete before either runs. Any failure is logged, and the fields
            // that were not yet assigned stay null.
            DataInitialization();
        }

        #region 数控按钮单击
        /// <summary>
        /// 按钮单击
        /// </summary>
        /// <param name="ScaleNo">料号</param>
        /// <param name="FanNo">风机号</param>
        /// <param name="BucketNo">筒仓号</param>
        private void ccSuctionBucket_ccClick(int ScaleNo, int FanNo, int BucketNo)
        {
            // Toggles one bucket slot of one fan on the PLC. The key for the fan is built from
            // ScaleNo and FanNo, and the slot's current state comes from the DeviceState last
            // stored by the polling handler. The result is a single address/value pair written
            // with the WR command. Switching a slot off is never checked. Switching it on is
            // refused when a sibling fan in the same group already has that BucketNo on, or when
            // this fan already has four slots on. Any exception, such as a null fan model or an
            // unparsable port, is logged and nothing is written.
            try
            {
                // w1 receives the point address of the slot. It stays empty when no case matches
                // or a check returns early, and that alone suppresses the write at the end.
                string w1 = "";
                // w2 receives the value to write: "1" switches the slot on and "0" switches it
                // off.
                string w2 = "";
                // ScaleNo 1 selects the M group and any other value selects the A group. FanNo is
                // preceded by a literal "0", so ScaleNo 2 with FanNo 3 gives "A_03". FanNo 0 gives
                // "M_00", and FanNo 10 or more gives keys such as "M_010"; all of these fall to
                // default and write nothing.
                switch (string.Format("{0}_0{1}", ScaleNo == 1 ? "M" : "A", FanNo))
                {
                    // The six cases share one pattern. If the slot is off in this fan, it may be
                    // turned on only when neither sibling in the same group has that BucketNo on
                    // and this fan has fewer than four slots on. If the slot is already on, it is
                    // turned off with no checks at all.
                    case "M_01":
                        // This is the state last copied in by
                        // fpReadButtonStatus_ReadMixedDataComplete. The click handler never sets
                        // DeviceState itself, so the grid shows the change only after the next
                        // poll returns, roughly within a second.
                        if (!M_01.GetDeviceStateByBucketNo(BucketNo))
                        {
                            // Only M_02 and M_03 are checked as siblings. A fans holding the same
                            // BucketNo are not consulted, so the one-fan-per-bucket rule applies
                            // within one group only.
                            if (M_02.GetDeviceStateByBucketNo(BucketNo) || M_03.GetDeviceStateByBucketNo(BucketNo))
                            {
                                // Shows the "another fan already has this screw" message.
                                // Returning here leaves w1 empty, so nothing is sent to the PLC.
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                // The count covers this fan's slots that are currently on. For
                                // example, with slots 01, 02, 05 and 09 on, the count is 4, so a
                                // click on slot 03 shows the limit message and returns. With three
                                // on, the fourth is allowed.
                                if (M_01.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            // On the allowed path, the slot's own address is paired with "1" to
                            // switch it on.
                            w1 = M_01.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            // The slot is already on, so "0" is written to the same address. This
                            // path ignores the sibling and count rules, so a slot can always be
                            // switched off.
                            w1 = M_01.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // Same rules as M_01, with M_01 and M_03 as the siblings checked for the same
                    // BucketNo.
                    case "M_02":
                        if (!M_02.GetDeviceStateByBucketNo(BucketNo))
                        {

                            if (M_01.GetDeviceStateByBucketNo(BucketNo) || M_03.GetDeviceStateByBucketNo(BucketNo))
                            {
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                if (M_02.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            w1 = M_02.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            w1 = M_02.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // Same rules, with M_01 and M_02 as the siblings.
                    case "M_03":
                        if (!M_03.GetDeviceStateByBucketNo(BucketNo))
                        {
                            if (M_01.GetDeviceStateByBucketNo(BucketNo) || M_02.GetDeviceStateByBucketNo(BucketNo))
                            {
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                if (M_03.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            w1 = M_03.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            w1 = M_03.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // The A group follows the same rules. For A_01 only A_02 and A_03 are checked,
                    // so an M fan with the same BucketNo does not block it.
                    case "A_01":
                        if (!A_01.GetDeviceStateByBucketNo(BucketNo))
                        {
                            if (A_02.GetDeviceStateByBucketNo(BucketNo) || A_03.GetDeviceStateByBucketNo(BucketNo))
                            {
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                if (A_01.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            w1 = A_01.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            w1 = A_01.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // Same rules, with A_01 and A_03 as the siblings.
                    case "A_02":
                        if (!A_02.GetDeviceStateByBucketNo(BucketNo))
                        {
                            if (A_01.GetDeviceStateByBucketNo(BucketNo) || A_03.GetDeviceStateByBucketNo(BucketNo))
                            {
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                if (A_02.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            w1 = A_02.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            w1 = A_02.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // Same rules, with A_01 and A_02 as the siblings.
                    case "A_03":
                        if (!A_03.GetDeviceStateByBucketNo(BucketNo))
                        {
                            if (A_01.GetDeviceStateByBucketNo(BucketNo) || A_02.GetDeviceStateByBucketNo(BucketNo))
                            {
                                MessageBox.Show("其它风机已配置了该螺旋");
                                return;
                            }
                            else
                            {
                                if (A_03.GetDeviceStateTrueCount() >= 4)
                                {
                                    MessageBox.Show("一个风机最多配置4个螺旋");
                                    return;
                                }
                            }
                            w1 = A_03.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "1";
                        }
                        else
                        {
                            w1 = A_03.GetDeviceAddressByBucketNo(BucketNo);
                            w2 = "0";
                        }
                        break;
                    // An unmatched key leaves w1 and w2 empty, so the guard below skips the PLC
                    // write without any message.
                    default:

                        break;
                }
                // Both parts must be non-empty before anything is sent. Beyond the early returns
                // and the default case, this also skips the write if GetDeviceAddressByBucketNo
                // gives a null or empty address for a slot that no device filled.
                if (!string.IsNullOrEmpty(w1) && !string.IsNullOrEmpty(w2))
                {
                    // Sends one address/value row with the WR command to the Scale01 PLC, using
                    // its IP, parsed port and station number. int.Parse throws on a non-numeric
                    // port, and that exception lands in the catch below. Completion is reported to
                    // fpWrite_WriteMixedDataComplete, whose body is empty, so the new state
                    // becomes visible only through polling.
                    fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WR, new string[,] { { w1, w2 } });
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged at ERROR level. The user gets no message, unlike
                // the rule refusals above.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }
        #endregion

        /// <summary>
        /// 助记符读写完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// 视图加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Collects the IO address of every device in the configured group and starts the
            // polling task with them. If DataInitialization failed and gg is null, the exception
            // is logged here and no polling starts, so every slot keeps its initial state.
            try
            {
                #region 读按键点动对象的状态
                // Addresses are gathered in the group's list order. Devices whose names matched no
                // fan slot are included as well; their values come back but are ignored by the
                // read handler.
                List<string> rl = new List<string>();
                foreach (Business.Common.SystemClass.Device dd in gg.listDevices)
                {
                    rl.Add(dd.IO_Address);
                }
                // The polling task's closure captures this array and sends it unchanged on every
                // cycle.
                string[] strArr = rl.ToArray();
                // Each call starts a new polling task that runs while isRead stays true.
                // UserControl_Unloaded and Dispose clear the flag to stop it.
                ReadButtonStatus(strArr);
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged only; the control stays visible without live states.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 初始化操作
        /// </summary>
        private void DataInitialization()
        {
            // Resolves the group, wires the write and read protocol objects, and copies the
            // identity of each device into its fan slot. Everything else in the control reads the
            // fields set here: gg, fpWrite, fpReadButtonStatus and the six fan models. If ds is
            // null, the exception comes at the group lookup. If the group is missing, it comes at
            // the device loop, after the protocol objects and fan models already exist. Either way
            // it is logged.
            try
            {
                #region 配置的筒仓组
                // FirstOrDefault yields null when no group has this name. The resulting
                // NullReferenceException then surfaces at the device loop below and is caught.
                gg = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting").FirstOrDefault();
                #endregion

                #region 装载按键点动对象
                // Writing and polling use separate FatekProtocol instances, each with its own
                // completion event. Write results therefore never reach the read handler.
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;
                // The read handler is attached before UserControl_Loaded can start polling, so the
                // first results already have a subscriber.
                fpReadButtonStatus = new FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

                // All six models are created before any device is examined. A fan with no devices
                // in the group still gets a model and a bound grid, with its slots left unfilled.
                M_01 = new SuctionSettingNotify();
                M_02 = new SuctionSettingNotify();
                M_03 = new SuctionSettingNotify();
                A_01 = new SuctionSettingNotify();
                A_02 = new SuctionSettingNotify();
                A_03 = new SuctionSettingNotify();

                // Each device lands in a slot chosen only by its Name, in the form group-fan-slot:
                // "MS-2-7" fills slot 07 of M_02. Names outside the 72 listed cases (2 groups × 3
                // fans × 12 slots) are skipped silently. A repeated name overwrites the earlier
                // device's data in the same slot.
                foreach (Business.Common.SystemClass.Device dd in gg.listDevices)
                {
                    switch (dd.Name)
                    {
                        case "MS-1-1":
                            // Sets Title as the shown number, Name as the device name, and
                            // IO_Address as the address used for polling and matched against each
                            // read result.
                            M_01.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_01.DeviceName = dd.Name;
                            M_01.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-2":
                            M_01.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_02.DeviceName = dd.Name;
                            M_01.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-3":
                            M_01.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_03.DeviceName = dd.Name;
                            M_01.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-4":
                            M_01.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_04.DeviceName = dd.Name;
                            M_01.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-5":
                            M_01.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_05.DeviceName = dd.Name;
                            M_01.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-6":
                            M_01.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_06.DeviceName = dd.Name;
                            M_01.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-7":
                            M_01.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_07.DeviceName = dd.Name;
                            M_01.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-8":
                            M_01.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_08.DeviceName = dd.Name;
                            M_01.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-9":
                            M_01.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_09.DeviceName = dd.Name;
                            M_01.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-10":
                            M_01.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_10.DeviceName = dd.Name;
                            M_01.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-11":
                            M_01.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_11.DeviceName = dd.Name;
                            M_01.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-1-12":
                            M_01.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            M_01.BucketValueNotify_12.DeviceName = dd.Name;
                            M_01.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;

                        // Names starting with "MS-2-" fill the twelve slots of M_02 in the same
                        // way.
                        case "MS-2-1":
                            M_02.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_01.DeviceName = dd.Name;
                            M_02.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-2":
                            M_02.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_02.DeviceName = dd.Name;
                            M_02.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-3":
                            M_02.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_03.DeviceName = dd.Name;
                            M_02.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-4":
                            M_02.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_04.DeviceName = dd.Name;
                            M_02.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-5":
                            M_02.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_05.DeviceName = dd.Name;
                            M_02.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-6":
                            M_02.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_06.DeviceName = dd.Name;
                            M_02.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-7":
                            M_02.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_07.DeviceName = dd.Name;
                            M_02.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-8":
                            M_02.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_08.DeviceName = dd.Name;
                            M_02.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-9":
                            M_02.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_09.DeviceName = dd.Name;
                            M_02.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-10":
                            M_02.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_10.DeviceName = dd.Name;
                            M_02.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-11":
                            M_02.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_11.DeviceName = dd.Name;
                            M_02.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-2-12":
                            M_02.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            M_02.BucketValueNotify_12.DeviceName = dd.Name;
                            M_02.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;

                        // Names starting with "MS-3-" fill M_03.
                        case "MS-3-1":
                            M_03.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_01.DeviceName = dd.Name;
                            M_03.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-2":
                            M_03.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_02.DeviceName = dd.Name;
                            M_03.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-3":
                            M_03.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_03.DeviceName = dd.Name;
                            M_03.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-4":
                            M_03.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_04.DeviceName = dd.Name;
                            M_03.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-5":
                            M_03.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_05.DeviceName = dd.Name;
                            M_03.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-6":
                            M_03.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_06.DeviceName = dd.Name;
                            M_03.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-7":
                            M_03.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_07.DeviceName = dd.Name;
                            M_03.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-8":
                            M_03.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_08.DeviceName = dd.Name;
                            M_03.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-9":
                            M_03.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_09.DeviceName = dd.Name;
                            M_03.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-10":
                            M_03.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_10.DeviceName = dd.Name;
                            M_03.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-11":
                            M_03.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_11.DeviceName = dd.Name;
                            M_03.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "MS-3-12":
                            M_03.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            M_03.BucketValueNotify_12.DeviceName = dd.Name;
                            M_03.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;


                        // Names starting with "AS-" fill the A group. "AS-1-" goes to A_01, and
                        // the rest follow the same numbering.
                        case "AS-1-1":
                            A_01.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_01.DeviceName = dd.Name;
                            A_01.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-2":
                            A_01.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_02.DeviceName = dd.Name;
                            A_01.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-3":
                            A_01.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_03.DeviceName = dd.Name;
                            A_01.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-4":
                            A_01.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_04.DeviceName = dd.Name;
                            A_01.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-5":
                            A_01.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_05.DeviceName = dd.Name;
                            A_01.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-6":
                            A_01.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_06.DeviceName = dd.Name;
                            A_01.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-7":
                            A_01.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_07.DeviceName = dd.Name;
                            A_01.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-8":
                            A_01.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_08.DeviceName = dd.Name;
                            A_01.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-9":
                            A_01.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_09.DeviceName = dd.Name;
                            A_01.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-10":
                            A_01.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_10.DeviceName = dd.Name;
                            A_01.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-11":
                            A_01.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_11.DeviceName = dd.Name;
                            A_01.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-1-12":
                            A_01.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            A_01.BucketValueNotify_12.DeviceName = dd.Name;
                            A_01.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;

                        // Names starting with "AS-2-" fill A_02.
                        case "AS-2-1":
                            A_02.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_01.DeviceName = dd.Name;
                            A_02.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-2":
                            A_02.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_02.DeviceName = dd.Name;
                            A_02.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-3":
                            A_02.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_03.DeviceName = dd.Name;
                            A_02.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-4":
                            A_02.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_04.DeviceName = dd.Name;
                            A_02.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-5":
                            A_02.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_05.DeviceName = dd.Name;
                            A_02.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-6":
                            A_02.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_06.DeviceName = dd.Name;
                            A_02.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-7":
                            A_02.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_07.DeviceName = dd.Name;
                            A_02.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-8":
                            A_02.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_08.DeviceName = dd.Name;
                            A_02.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-9":
                            A_02.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_09.DeviceName = dd.Name;
                            A_02.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-10":
                            A_02.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_10.DeviceName = dd.Name;
                            A_02.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-11":
                            A_02.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_11.DeviceName = dd.Name;
                            A_02.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-2-12":
                            A_02.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            A_02.BucketValueNotify_12.DeviceName = dd.Name;
                            A_02.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;

                        // Names starting with "AS-3-" fill A_03.
                        case "AS-3-1":
                            A_03.BucketValueNotify_01.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_01.DeviceName = dd.Name;
                            A_03.BucketValueNotify_01.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-2":
                            A_03.BucketValueNotify_02.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_02.DeviceName = dd.Name;
                            A_03.BucketValueNotify_02.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-3":
                            A_03.BucketValueNotify_03.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_03.DeviceName = dd.Name;
                            A_03.BucketValueNotify_03.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-4":
                            A_03.BucketValueNotify_04.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_04.DeviceName = dd.Name;
                            A_03.BucketValueNotify_04.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-5":
                            A_03.BucketValueNotify_05.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_05.DeviceName = dd.Name;
                            A_03.BucketValueNotify_05.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-6":
                            A_03.BucketValueNotify_06.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_06.DeviceName = dd.Name;
                            A_03.BucketValueNotify_06.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-7":
                            A_03.BucketValueNotify_07.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_07.DeviceName = dd.Name;
                            A_03.BucketValueNotify_07.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-8":
                            A_03.BucketValueNotify_08.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_08.DeviceName = dd.Name;
                            A_03.BucketValueNotify_08.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-9":
                            A_03.BucketValueNotify_09.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_09.DeviceName = dd.Name;
                            A_03.BucketValueNotify_09.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-10":
                            A_03.BucketValueNotify_10.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_10.DeviceName = dd.Name;
                            A_03.BucketValueNotify_10.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-11":
                            A_03.BucketValueNotify_11.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_11.DeviceName = dd.Name;
                            A_03.BucketValueNotify_11.DeviceAddress = dd.IO_Address;
                            break;
                        case "AS-3-12":
                            A_03.BucketValueNotify_12.DeviceTitleNo = dd.Title;
                            A_03.BucketValueNotify_12.DeviceName = dd.Name;
                            A_03.BucketValueNotify_12.DeviceAddress = dd.IO_Address;
                            break;
                    }
                }

                // Each grid is bound to one fan model, Grid_M_01 to M_01 through Grid_A_03 to
                // A_03. The read handler later updates these same objects, so what each grid shows
                // follows the polled PLC values.
                Grid_M_01.DataContext = M_01;
                Grid_M_02.DataContext = M_02;
                Grid_M_03.DataContext = M_03;
                Grid_A_01.DataContext = A_01;
                Grid_A_02.DataContext = A_02;
                Grid_A_03.DataContext = A_03;
                #endregion
            }
            catch (Exception ex)
            {
                // A failure part-way leaves the later fields unset. For example, when gg is null
                // the fan models exist but the grids get no DataContext.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 读按钮工作状态线程
        /// </summary>
        private void ReadButtonStatus(string[] strArr)
        {
            // Reads all the given addresses with the RR command, then waits 1000 ms, and repeats
            // while isRead is true. Nothing is returned to the caller. Each result arrives through
            // the ReadMixedDataComplete event of fpReadButtonStatus, which this control has
            // already subscribed.
            try
            {
                // The flag is set before the task starts, so the loop's first check sees true.
                // Clearing it from UserControl_Unloaded or Dispose ends the loop at its next
                // check, which is at most one read plus one second later.
                isRead = true;
                // The loop runs inside a task, so its blocking reads and sleeps do not hold the
                // thread that raised the Loaded event.
                Task tt = new Task(new Action(() =>
                {
                    try
                    {
                        // The only exit from the loop is isRead becoming false. There is no
                        // cancellation token and no limit on the number of cycles.
                        while (isRead)
                        {
                            // Per-cycle error handling: a failed read, including a port that
                            // cannot be parsed, is logged, and the loop carries on with the next
                            // cycle. A temporary loss of the PLC connection therefore costs only
                            // those cycles.
                            try
                            {
                                // Connection details are read from ds on every cycle rather than
                                // cached. The address array is the one built in
                                // UserControl_Loaded.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.RR, strArr);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ERROR);
                            }
                            // Sets the poll period to about one second plus the duration of the
                            // read itself.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }));
                // The task is created unstarted and launched here. No reference to it is kept, so
                // the isRead flag is the only way to stop it.
                tt.Start();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies each polled point into the DeviceState of the slot whose device has that address.
        /// A value of exactly "1" gives true, and anything else, such as "0", gives false. Keys
        /// that match no device, or match a device whose name fits no slot, are ignored.
        /// </summary>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Dispatcher.Invoke runs the update on the control's UI thread, where the bound
                // fan models are changed, and blocks the calling thread until it finishes. An
                // exception thrown inside the delegate is rethrown by Invoke and caught below.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Each returned key is expected to be one of the address strings passed to
                    // ReadMixedData. The comparison below is an exact, case-sensitive string match
                    // against IO_Address.
                    foreach (var item in pointValue)
                    {
                        // For every returned point the whole device list is scanned, so n points
                        // and m devices cost n × m comparisons. A device sharing an address with
                        // another device is updated too.
                        foreach (Business.Common.SystemClass.Device dd in gg.listDevices)
                        {
                            if (item.Key == dd.IO_Address)
                            {
                                // Uses the same name-to-slot mapping as the switch in
                                // DataInitialization. A device therefore reaches the same slot in
                                // both places, and the two switches have to be changed together.
                                switch (dd.Name)
                                {
                                    case "MS-1-1":
                                        // For example, a value of "1" for the address of device
                                        // MS-1-1 turns slot 01 of M_01 on, and "0" turns it off.
                                        // The click handler sees this state on its next call.
                                        M_01.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-2":
                                        M_01.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-3":
                                        M_01.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-4":
                                        M_01.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-5":
                                        M_01.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-6":
                                        M_01.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-7":
                                        M_01.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-8":
                                        M_01.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-9":
                                        M_01.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-10":
                                        M_01.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-11":
                                        M_01.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-12":
                                        M_01.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // States of the "MS-2-" devices go to M_02.
                                    case "MS-2-1":
                                        M_02.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-2":
                                        M_02.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-3":
                                        M_02.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-4":
                                        M_02.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-5":
                                        M_02.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-6":
                                        M_02.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-7":
                                        M_02.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-8":
                                        M_02.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-9":
                                        M_02.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-10":
                                        M_02.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-11":
                                        M_02.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-12":
                                        M_02.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // States of the "MS-3-" devices go to M_03.
                                    case "MS-3-1":
                                        M_03.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-2":
                                        M_03.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-3":
                                        M_03.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-4":
                                        M_03.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-5":
                                        M_03.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-6":
                                        M_03.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-7":
                                        M_03.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-8":
                                        M_03.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-9":
                                        M_03.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-10":
                                        M_03.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-11":
                                        M_03.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-12":
                                        M_03.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // States of the "AS-1-" devices go to A_01.
                                    case "AS-1-1":
                                        A_01.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-2":
                                        A_01.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-3":
                                        A_01.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-4":
                                        A_01.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-5":
                                        A_01.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-6":
                                        A_01.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-7":
                                        A_01.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-8":
                                        A_01.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-9":
                                        A_01.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-10":
                                        A_01.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-11":
                                        A_01.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-12":
                                        A_01.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // States of the "AS-2-" devices go to A_02.
                                    case "AS-2-1":
                                        A_02.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-2":
                                        A_02.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-3":
                                        A_02.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-4":
                                        A_02.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-5":
                                        A_02.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-6":
                                        A_02.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-7":
                                        A_02.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-8":
                                        A_02.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-9":
                                        A_02.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-10":
                                        A_02.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-11":
                                        A_02.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-12":
                                        A_02.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // States of the "AS-3-" devices go to A_03.
                                    case "AS-3-1":
                                        A_03.BucketValueNotify_01.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-2":
                                        A_03.BucketValueNotify_02.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-3":
                                        A_03.BucketValueNotify_03.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-4":
                                        A_03.BucketValueNotify_04.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-5":
                                        A_03.BucketValueNotify_05.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-6":
                                        A_03.BucketValueNotify_06.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-7":
                                        A_03.BucketValueNotify_07.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-8":
                                        A_03.BucketValueNotify_08.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-9":
                                        A_03.BucketValueNotify_09.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-10":
                                        A_03.BucketValueNotify_10.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-11":
                                        A_03.BucketValueNotify_11.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-12":
                                        A_03.BucketValueNotify_12.DeviceState = item.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this control, this one shows errors in a message
                // box and does not log them. Because it runs once per poll, an error that repeats
                // shows up once per cycle.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stops polling by clearing isRead. The running loop exits at its next check, and a later
        /// load starts a fresh task through UserControl_Loaded and ReadButtonStatus.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isRead = false;
        }

        /// <summary>
        /// A public method with the same effect as unloading: it only clears isRead. The class does
        /// not declare IDisposable, so this runs only when a caller invokes it directly.
        /// </summary>
        public void Dispose()
        {
            // After this, no further reads start once the current cycle ends. A read already in
            // progress may still raise one last completion event.
            isRead = false;
        }
    }
}
