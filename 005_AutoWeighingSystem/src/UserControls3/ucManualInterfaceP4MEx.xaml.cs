/*
 * Runs a manual control panel for one scale. Two background loops poll PLC points once a second
 * and write their states into notify objects bound to the view. Click handlers toggle run,
 * suction, vibration, fan, discharge and low-speed points by writing the opposite of the last
 * polled state. The constructor creates one FatekProtocol per operation, binds the notify objects,
 * loads the machine's channel table and calls InitLoad. InitLoad picks the device groups by
 * ScaleNo and starts both loops. The shared isRead flag and readGeneration counter let Dispose,
 * Unloaded and Loaded stop and restart the loops.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;


namespace AutoWeighingSystem.UserControls3
{
    public partial class ucManualInterfaceP4MEx : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Scale selector, set from the constructor argument. InitLoad and the helix-setting
        /// handler compare it with the strings "1" and "2". UpdateAreaNoAndPLCBucketNo compares it
        /// with the ChannelType column text, so it must be written exactly as that column is; for
        /// example "01" would match no row and would also select the AS groups.
        /// </summary>
        public string ScaleNo { get; set; }
        /// <summary>
        /// The device service whose Name is "Scale01", taken once from
        /// LoadDeviceXml.listDeviceServices when the control is created. Every PLC read and write
        /// uses its IP, Port and StationNo, and InitLoad finds both device groups in its
        /// listGroups. If no entry has that name it is null: the first use in InitLoad throws, the
        /// exception is logged, and no loop starts.
        /// </summary>
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// Manual-mode device group chosen in InitLoad. Its devices give the addresses polled by
        /// the button loop and, looked up by Title, the address each click handler writes. It stays
        /// null until InitLoad finds it; OffButtonStatus and Loaded check for that, while the click
        /// handlers and the read handler assume it is set.
        /// </summary>
        Group gg;
        /// <summary>
        /// Group looked up by the fixed name HelixSuctionSetting for either scale. Its read handler
        /// tells the two scales apart by the MS or AS prefix of each device Title.
        /// </summary>
        Group gHelixSuctionSetting = null;//蠕旋稳定性设置点
        /// <summary>
        /// Name of the group loaded into gg: MS_HelixManualMode when ScaleNo is "1",
        /// AS_HelixManualMode for any other value.
        /// </summary>
        String DeviceGroupName = string.Empty;
        B_MainForm bm = new B_MainForm();
        /// <summary>
        /// Each kind of operation has its own FatekProtocol instance, with its own completion
        /// handler wired in the constructor, so a reply is handled only by the handler for that
        /// operation. The two readers are driven from the polling tasks; the writers are driven
        /// from the click handlers and from OffButtonStatus.
        /// </summary>
        private FatekProtocol fpReadButtonStatus;
        private FatekProtocol fpOtherValveWrite;
        private FatekProtocol fpRunSignalWrite;
        private FatekProtocol fpSuctionValveWrite;
        private FatekProtocol fpVibrationWrite;
        private FatekProtocol fpOffButtonStatusWrite;
        private FatekProtocol fpReadHelixSuctionSetting = null;

        /// <summary>
        /// Shared run flag for both polling loops. Each Read... method sets it true when it starts
        /// a loop, and Dispose and Unloaded set it false. Loaded reads it to tell whether loops are
        /// already running. Both loops test the same flag, so clearing it ends both; there is no
        /// way to stop only one.
        /// </summary>
        private bool isRead = false;
        /// <summary>
        /// Raised by Loaded before it starts the loops again, so loops of an earlier start end.
        /// </summary>
        private int readGeneration = 0;
        /// <summary>
        /// Source of the machine's channel table. The constructor fills dsTanksConfig from it once,
        /// using the integer value of Common.Mtd.MachineID. InitLoad passes that table to
        /// UpdateAreaNoAndPLCBucketNo, which sets each bucket's AreaNo and PLCBucketNo; the suction
        /// handler later writes those numbers to the PLC.
        /// </summary>
        B_TanksConfig btc = new B_TanksConfig();
        DataSet dsTanksConfig;

        //Bucket的实时值
        private BucketRealValueNotify BucketRealValue;

        //下料阀标识
        private FlagStateNotify DischargeFlagState;
        /// <summary>
        /// Pairs with DischargeFlagState: that one follows the BlowdownValve point and this one the
        /// RelayTankBlowdownValve point. Both are set on every button poll and read by
        /// imgOtherValve_MouseLeftButtonDown to choose the value to write.
        /// </summary>
        private FlagStateNotify MiddleScaleDischargeFlagState;
        //低速下料标识
        private FlagStateNotify LowSpeedFlagState;
        //风机标识
        private FlagStateNotify ManualSuction_01_FlagState;
        /// <summary>
        /// The three fan flags are each bound to their own grid in the constructor. Each button
        /// poll sets them from the Fan_01 to Fan_03 points, and OtherValve_MouseLeftButtonDown
        /// inverts them to choose what to write.
        /// </summary>
        private FlagStateNotify ManualSuction_02_FlagState;
        private FlagStateNotify ManualSuction_03_FlagState;

        /// <summary>
        /// ScaleCode becomes ScaleNo. The order of the steps below matters. The protocol objects
        /// and their handlers exist before InitLoad starts polling. The notify objects exist and
        /// are bound before any poll result is written into them. dsTanksConfig is loaded before
        /// InitLoad hands it on. A non-numeric MachineID makes int.Parse throw outside any try, so
        /// construction itself fails.
        /// </summary>
        public ucManualInterfaceP4MEx(string ScaleCode)
        {
            InitializeComponent();

            #region 

            // The writers are created first. Each completion handler is subscribed here once, in
            // the constructor, so it stays attached for as long as the control exists.
            fpOtherValveWrite = new FatekProtocol();
            fpOtherValveWrite.WriteMixedDataComplete += fpOtherValveWrite_WriteMixedDataComplete;

            fpRunSignalWrite = new FatekProtocol();
            fpRunSignalWrite.WriteMixedDataComplete += fpRunSignalWrite_WriteMixedDataComplete;

            fpSuctionValveWrite = new FatekProtocol();
            fpSuctionValveWrite.WriteMixedDataComplete += fpSuctionValveWrite_WriteMixedDataComplete;

            fpVibrationWrite = new FatekProtocol();
            fpVibrationWrite.WriteMixedDataComplete += fpVibrationWrite_WriteMixedDataComplete;

            fpOffButtonStatusWrite = new FatekProtocol();
            fpOffButtonStatusWrite.WriteMixedDataComplete += fpOffButtonStatusWrite_WriteMixedDataComplete;

            // Reader for the manual-mode points. Its results go to
            // fpReadButtonStatus_ReadMixedDataComplete, which needs gg and the notify objects
            // created below to be set before the first poll runs.
            fpReadButtonStatus = new FatekProtocol();
            fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;
            #endregion

            //实时数据的回写
            //Bucket的AreaNo 和 PLCBuctetNo 后续通过tanksConfig来初始化

            BucketRealValue = new BucketRealValueNotify();
            // Handlers write polled values into these objects, and the view reads them through the
            // DataContexts set here. The instances must therefore stay the ones bound now:
            // replacing one later would leave the view showing the old instance.
            BucketGrid.DataContext = BucketRealValue;

            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            // The weighing-tank and relay-tank discharge images get separate flag objects, so each
            // shows only its own valve's polled state.
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;
            imgBlowdownRelayTank.DataContext = MiddleScaleDischargeFlagState;

            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;

            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;

            //新改进蠕旋稳定性设置点位
            fpReadHelixSuctionSetting = new FatekProtocol();
            // Created after the bindings but before InitLoad, because InitLoad starts the loop
            // that calls ReadMixedData on it.
            fpReadHelixSuctionSetting.ReadMixedDataComplete += fpReadHelixSuctionSetting_ReadMixedDataComplete;

            ScaleNo = ScaleCode;
            // Loaded here rather than in InitLoad, and before InitLoad runs, because InitLoad
            // passes it to UpdateAreaNoAndPLCBucketNo. A null set, or a table with no rows, leaves
            // every bucket's AreaNo and PLCBucketNo unchanged.
            dsTanksConfig = btc.GetMachineChannels(int.Parse(Common.Mtd.MachineID));
            // Starts both polling loops and sets isRead. If Loaded runs after this, its isRead
            // check returns at once instead of starting a second pair of loops.
            InitLoad();
        }

        /// <summary>
        /// Only clears isRead, which ends both polling loops on their next check. The protocol
        /// objects and event subscriptions are left as they are. A later Loaded sees isRead false
        /// and starts the loops again.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }

        /// <summary>
        /// //数据初始化
        /// </summary>
        private void InitLoad()
        {
            // The steps run in one try, in this order: button polling, bucket numbering,
            // helix-setting polling. An exception at any step, such as a missing device group or a
            // null device service, is logged and the later steps are skipped. A loop that already
            // started keeps running.
            try
            {
                #region 读取PLC点位
                // Scale "1" binds both value displays to HostRealTimeValue and scale "2" binds
                // them to DeputyRealTimeValue. Any other ScaleNo leaves both DataContexts unset,
                // but InitLoad still goes on to the device lookups.
                switch (ScaleNo)
                {
                    case "1":
                        ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                }
                #endregion

                #region 读所有的手动模式点位
                // Unlike the switch above, this is a two-way choice: every ScaleNo other than "1",
                // unexpected values included, selects the AS group.
                if (ScaleNo == "1")
                    DeviceGroupName = "MS_HelixManualMode";
                else
                    DeviceGroupName = "AS_HelixManualMode";

                // FirstOrDefault yields null when no group has this name. The foreach below then
                // throws, and the catch ends InitLoad before anything is polled.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();
                List<string> lDeviceList = new List<string>();
                // Every device of the group is polled. Titles that have no case in the read
                // handler's switch, such as the AreaNo and BucketNo devices the click handlers
                // look up, are read each second and then ignored.
                foreach (Device d in gg.listDevices)
                {
                    lDeviceList.Add(d.IO_Address.ToString());
                }
                string[] strArr = lDeviceList.ToArray();
                // The addresses are copied into an array once here. A device added to gg later is
                // not polled until Loaded builds a new array from the group.
                ReadButtonStatus(strArr);
                #endregion

                #region 根据tanksConfig的AreaNo和BucketNo来初始化Bucket中的AreaNo和PLCBucketNo
                //初始AreaNo和PLCBucketNo
                UpdateAreaNoAndPLCBucketNo(dsTanksConfig);
                #endregion

                #region 蠕旋稳定性设置

                // Looked up by a fixed name, not by ScaleNo. If the group is missing, the foreach
                // throws and the helix loop never starts, while the button loop started above
                // keeps running.
                gHelixSuctionSetting = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting").FirstOrDefault();
                List<string> lDeviceList1 = new List<string>();
                foreach (Device d in gHelixSuctionSetting.listDevices)
                {
                    lDeviceList1.Add(d.IO_Address.ToString());
                }
                string[] DeviceArrs = lDeviceList1.ToArray();
                // This call sets isRead again and captures the same readGeneration value as the
                // button loop, so anything that stops one loop stops both.
                ReadHelixSuctionSetting(DeviceArrs);

                #endregion

            }
            catch (Exception ex)
            {
                // Errors are only logged. The control still appears, with whatever bindings and
                // loops were set up before the failure.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        #region 读取运行按钮点位
        /// <summary>
        /// 查询所有开关按钮的状态信号
        /// </summary>
        /// <param name="strArr"></param>
        private void ReadButtonStatus(String[] strArr)
        {
            try
            {
                // Set before the task starts, so the loop condition holds on its first check.
                isRead = true;
                // The current generation is captured here. When Loaded later increments
                // readGeneration, this loop fails its test on its next check even if a new start
                // has set isRead true again. The old loop therefore ends after at most one more
                // pass instead of polling beside the new one.
                int generation = readGeneration;
                // The task is created unstarted and started at the end of this method. Because it
                // sleeps between passes instead of awaiting, it occupies one thread for as long as
                // the loop runs.
                Task task = new Task(() =>
                {
                    try
                    {
                        // The flag is checked once per pass, so a loop ends within about a second
                        // of the flag being cleared. An exception from a single read is logged and
                        // the read is retried on the next pass.
                        while (isRead && generation == readGeneration)
                        {
                            // The port is parsed on every pass, so a non-numeric port throws here
                            // and is logged on each pass.
                            try
                            {
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Read, strArr);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
                            }
                            // One-second pause between reads. The view therefore trails the PLC by
                            // up to about a second. A click right after a write still sees the old
                            // flag until the next poll brings the new value back, so a quick
                            // second click sends the same value again.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    { }
                });
                // ReadButtonStatus returns right after this. Results reach the view only through
                // fpReadButtonStatus_ReadMixedDataComplete.
                task.Start();
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Applies one batch of polled values, given as a map from IO address to value text. Each
        /// key is compared with the address of every device in gg, and the matching device's Title
        /// decides which property to set. Only the exact text "1" counts as on; "0", an empty
        /// string or any other text gives false.
        /// </summary>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The updates run on the UI thread through Dispatcher.Invoke, which blocks the
                // calling thread until they finish, because the properties set here feed bindings.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Work per batch is keys times devices. A key that matches no device address
                    // changes nothing. If two devices share an address, each device's Title is
                    // applied in turn.
                    foreach (KeyValuePair<string, string> kvp in pointValue)
                    {
                        foreach (Device d in gg.listDevices)
                        {
                            if (kvp.Key == d.IO_Address)
                            {
                                // Run, SuctionValve and Stir titles end in a bucket number from 01
                                // to 12 and set the same-numbered BucketRealTimeValueNotify. The
                                // Fan, BlowdownValve, RelayTankBlowdownValve and LowSpeed titles
                                // set the separate flag objects. Titles with no case are ignored.
                                switch (d.Title)
                                {
                                    //运行
                                    case "Run_01":
                                        // Example: a reply of "1" at the Run_01 address sets
                                        // bucket 01's RunSignal true. The next click on Run_01
                                        // then writes "0", and any other Run button is refused
                                        // while this stays true.
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_02":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_03":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_04":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_05":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_06":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_07":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_08":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_09":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_10":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //吸风阀状态
                                    case "SuctionValve_01":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_02":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_03":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_04":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_05":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_06":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_07":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_08":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_09":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_10":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //振动状态
                                    case "Stir_01":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_02":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_03":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_04":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_05":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_06":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_07":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_08":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_09":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_10":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //风机状态
                                    case "Fan_01":
                                        // Fan states go to the three ManualSuction flag objects,
                                        // not to any bucket. The bucket objects only give a fan
                                        // number through GetFanNo, which the suction handler uses
                                        // for its per-fan check.
                                        ManualSuction_01_FlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Fan_02":
                                        ManualSuction_02_FlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Fan_03":
                                        ManualSuction_03_FlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //下料阀
                                    case "BlowdownValve":
                                        DischargeFlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "RelayTankBlowdownValve":
                                        MiddleScaleDischargeFlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //低速下料状态
                                    case "LowSpeed":
                                        LowSpeedFlagState.Value = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                        }
                    };
                }));
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 蠕旋稳定性设置的读写

        /// <summary>
        /// 循环读取蠕旋稳定性设置点位
        /// </summary>
        /// <param name="DeviceArrs"></param>
        private void ReadHelixSuctionSetting(String[] DeviceArrs)
        {
            try
            {
                // Sets the same isRead flag as ReadButtonStatus, so clearing it anywhere stops
                // this loop and the button loop together.
                isRead = true;
                // Captured for the same reason as in ReadButtonStatus: when Loaded increments
                // readGeneration, this loop exits on its next check.
                int generation = readGeneration;
                Task task = new Task(() =>
                {
                    try
                    {
                        while (isRead && generation == readGeneration)
                        {
                            try
                            {
                                // The port is parsed on every pass here too. A failed read is
                                // logged, and the loop tries again after the pause below.
                                fpReadHelixSuctionSetting.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Read, DeviceArrs);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    { }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        /// <summary>
        /// Applies polled helix settings. Keys are matched to gHelixSuctionSetting devices by IO
        /// address, as in the button handler, and the matching device's Title is then decoded
        /// according to ScaleNo. The MS titles are used only when ScaleNo is "1" and the AS titles
        /// for every other ScaleNo. A title with the other prefix matches no case and changes
        /// nothing. "1" means true and anything else false.
        /// </summary>
        private void fpReadHelixSuctionSetting_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                foreach (KeyValuePair<string, string> kvp in pointValue)
                {
                    foreach (Device d in gHelixSuctionSetting.listDevices)
                    {
                        if (kvp.Key == d.IO_Address)
                        {
                            // Titles have the form prefix-speed-bucket. The middle digit 1, 2 or 3
                            // selects AbsorbingMaterialValveSetting_01, _02 or _03, and the last
                            // part selects the bucket. Example: MS-2-7 with value "1" sets bucket
                            // 07's AbsorbingMaterialValveSetting_02 to true.
                            if (ScaleNo == "1")
                            {
                                switch (d.Title)
                                {
                                    //速度1
                                    case "MS-1-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    // Bucket 10 is matched by the title ending in -0, not -10,
                                    // while buckets 11 and 12 use -11 and -12. The same pattern
                                    // holds for all three speeds and for the AS titles below, so a
                                    // device titled MS-1-10 would match no case.
                                    case "MS-1-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //速度2
                                    case "MS-2-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //速度3
                                    case "MS-3-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                            else
                            {
                                // Same mapping as the MS switch, for titles with the AS prefix. It
                                // runs for every ScaleNo other than "1".
                                switch (d.Title)
                                {
                                    //速度1
                                    case "AS-1-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //速度2
                                    case "AS-2-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    //速度3
                                    case "AS-3-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = kvp.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown in a message box but, unlike in the button handler, not
                // written to the log.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region  //数据更新

        /// <summary>
        /// 通过tanksConfig的数据来更新实时数据中的PLCBucketNo
        /// </summary>
        /// <param name="ds"></param>
        private void UpdateAreaNoAndPLCBucketNo(DataSet ds)
        {
            // Copies AreaNo and PLCBucketNo from the channel table into the bucket objects,
            // matched by bucket number. Inside this method ds is the DataSet parameter, which
            // hides the device-service field of the same name. For each row whose ChannelType text
            // equals ScaleNo, it walks BucketRealValue's public properties by reflection and
            // updates the first bucket whose BucketNo equals the row's ChannelNo.
            try
            {
                // A null set or a set without tables does nothing. Only Tables[0] is read.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    Type type = BucketRealValue.GetType();
                    System.Reflection.PropertyInfo[] fieldInfos;
                    fieldInfos = type.GetProperties();
                    // Example: with ScaleNo "1", a row with ChannelType "1", ChannelNo "3", AreaNo
                    // "2" and PLCBucketNo "7" sets AreaNo 2 and PLCBucketNo 7 on the bucket whose
                    // BucketNo is 3. A row with ChannelType "2" is skipped.
                    for (int m = 0; m < ds.Tables[0].Rows.Count; m++)
                    {
                        if (ds.Tables[0].Rows[m]["ChannelType"].ToString() == ScaleNo)
                        {
                            foreach (System.Reflection.PropertyInfo property in fieldInfos)
                            {
                                if (property != null)
                                {
                                    // Properties of other types are read as well and then passed
                                    // over by the type-name test below. A property whose value is
                                    // null throws at GetType, which ends the whole update through
                                    // the catch, so later rows are not applied.
                                    object obj = property.GetValue(BucketRealValue, null);
                                    // The test compares the short name of the runtime type, so
                                    // only objects of exactly BucketRealTimeValueNotify pass, not
                                    // instances of a derived type.
                                    if (obj.GetType().Name == "BucketRealTimeValueNotify")
                                    {
                                        BucketRealTimeValueNotify value = (BucketRealTimeValueNotify)obj;
                                        if (value != null)
                                        {
                                            // ChannelNo is parsed again for every bucket property
                                            // compared, and AreaNo and PLCBucketNo are parsed on a
                                            // match. An empty or non-numeric cell throws and stops
                                            // the update through the catch.
                                            if (value.BucketNo == int.Parse(ds.Tables[0].Rows[m]["ChannelNo"].ToString()))
                                            {
                                                value.AreaNo = int.Parse(ds.Tables[0].Rows[m]["AreaNo"].ToString());
                                                value.PLCBucketNo = int.Parse(ds.Tables[0].Rows[m]["PLCBucketNo"].ToString());
                                                // Leaves the property loop after the first match, so
                                                // one row updates at most one bucket. If several
                                                // rows for this scale share a ChannelNo, the last of
                                                // them decides the values.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. Buckets updated before the failure keep their new
                // numbers; the rest keep their old ones.
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }
        #endregion

        #region 其它阀值
        /// <summary>
        /// 更新下料阀的阀值
        /// 1、称量罐下料阀
        /// 2、中转罐下料阀
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgOtherValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Toggles a discharge valve. The Image's Tag is both the device Title used to find the
            // write address and the key that chooses which flag to invert. The flag holds the last
            // polled state, so true writes "0" and false writes "1". A Tag with no matching device
            // makes dev null, and reading dev.IO_Address throws into the message box.
            try
            {
                System.Windows.Controls.Image imgBucket = (System.Windows.Controls.Image)sender;
                string tag = imgBucket.Tag.ToString();
                Device dev = gg.listDevices.Where(d => d.Title == tag).FirstOrDefault();
                string pointAddress = dev.IO_Address;
                string strValue = "";
                switch (tag)
                {
                    case "BlowdownValve":
                        strValue = DischargeFlagState.Value ? "0" : "1";
                        break;
                    case "RelayTankBlowdownValve":
                        strValue = MiddleScaleDischargeFlagState.Value ? "0" : "1";
                        break;
                }
                // One point is written. The completion handler is empty, so the image changes only
                // when the next poll reads the new value back.
                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, new string[,] { { pointAddress, strValue } });
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        /// <summary>
        /// Same toggle as the discharge images, for the three fan grids and the low-speed grid,
        /// keyed by the Grid's Tag. These writes also go through fpOtherValveWrite.
        /// </summary>
        private void OtherValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Grid Grid = (Grid)sender;
                string tag = Grid.Tag.ToString();
                Device dev = gg.listDevices.Where(d => d.Title == tag).FirstOrDefault();
                string pointAddress = dev.IO_Address;
                string strValue = "";
                switch (tag)
                {
                    case "Fan_01":
                        strValue = ManualSuction_01_FlagState.Value ? "0" : "1";
                        break;
                    case "Fan_02":
                        strValue = ManualSuction_02_FlagState.Value ? "0" : "1";
                        break;
                    case "Fan_03":
                        strValue = ManualSuction_03_FlagState.Value ? "0" : "1";
                        break;
                    case "LowSpeed":
                        strValue = LowSpeedFlagState.Value ? "0" : "1";
                        break;
                }
                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, new string[,] { { pointAddress, strValue } });
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        /// <summary>
        /// Empty: write replies are not examined. The polling loop is what updates the shown state.
        /// </summary>
        private void fpOtherValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        #region 运行按钮

        /// <summary>
        /// 启动停止按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Run_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Starts or stops one screw. The Grid's Tag names the run point. A start is refused
            // while any bucket reports RunSignal true, so this panel starts at most one screw at a
            // time. A stop writes "0" to both the run point and that bucket's Stir point in one
            // write, so vibration goes off with the screw. A start writes only the run point.
            try
            {
                string pointAddressAdd = "";
                Grid Grid = (Grid)sender;
                string tag = Grid.Tag.ToString();
                // All three lookups must succeed before the switch. A Tag with no matching Title,
                // or a group without AreaNo or BucketNo devices, throws here and nothing is
                // written.
                string pointAddress = gg.listDevices.Where(d => d.Title == tag).FirstOrDefault().IO_Address;
                string strValue = "0";
                String areaNoPoi = gg.listDevices.Where(d => d.Title == "AreaNo").FirstOrDefault().IO_Address;
                int areaNo = 0;
                String BucketNoPoi = gg.listDevices.Where(d => d.Title == "BucketNo").FirstOrDefault().IO_Address;
                int bucketNo = 0;
                switch (tag)
                {
                    case "Run_01":
                        // The interlock applies only when this bucket is not running. A running
                        // bucket can always be stopped, whatever the other buckets report.
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        // Example: RunSignal true gives "0", a stop. RunSignal false with no run
                        // flag set on any bucket gives "1", a start.
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        // Address of the same bucket's Stir point, used only by the stop branch
                        // below.
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_01").FirstOrDefault().IO_Address;
                        break;
                    case "Run_02":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_02").FirstOrDefault().IO_Address;
                        break;
                    case "Run_03":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_03").FirstOrDefault().IO_Address;
                        break;
                    case "Run_04":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_04").FirstOrDefault().IO_Address;
                        break;
                    case "Run_05":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_05").FirstOrDefault().IO_Address;
                        break;
                    case "Run_06":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_06").FirstOrDefault().IO_Address;
                        break;
                    case "Run_07":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_07").FirstOrDefault().IO_Address;
                        break;
                    case "Run_08":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_08").FirstOrDefault().IO_Address;
                        break;
                    case "Run_09":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_09").FirstOrDefault().IO_Address;
                        break;
                    case "Run_10":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_10").FirstOrDefault().IO_Address;
                        break;
                    case "Run_11":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_11").FirstOrDefault().IO_Address;
                        break;
                    case "Run_12":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal)
                        {
                            if (BucketRealValue.GetRunStateTrueCount() > 0)
                            {
                                System.Windows.MessageBox.Show("其它螺旋已启动");
                                return;
                            }
                        }
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal ? "0" : "1";
                        areaNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        bucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        pointAddressAdd = gg.listDevices.Where(d => d.Title == "Stir_12").FirstOrDefault().IO_Address;
                        break;
                }
                // Stop branch: the run point and the Stir point go out in one array, in that
                // order, both as "0".
                if (strValue == "0")
                {
                    String[,] str = { { pointAddress, strValue }, { pointAddressAdd, "0" } };
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, str);
                }
                else
                {
                    //启动按钮
                    String[,] str = { { pointAddress, strValue } };
                    // Start branch: vibration is left as it is. Vibration_MouseLeftButtonDown
                    // allows switching it on once a poll shows this bucket's run signal.
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, str);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        /// <summary>
        /// Write replies are not examined. Whether the run state changed shows only on the next
        /// poll.
        /// </summary>
        private void fpRunSignalWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }
        #endregion

        #region 吸风阀
        /// <summary>
        /// 具体吸风阀门
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Suction_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Toggles one suction valve. Before opening, it refuses when any suction valve on
                // the same fan as this bucket is already open; closing is always allowed. The
                // write also carries the bucket's AreaNo and PLCBucketNo, taken from the values
                // UpdateAreaNoAndPLCBucketNo set from the channel table.
                Grid Grid = (Grid)sender;
                string tag = Grid.Tag.ToString();
                string pointAddress = gg.listDevices.Where(d => d.Title == tag).FirstOrDefault().IO_Address;
                string pointAreaNoAddress = gg.listDevices.Where(d => d.Title == "AreaNo").FirstOrDefault().IO_Address;
                string pointBucketNoAddress = gg.listDevices.Where(d => d.Title == "BucketNo").FirstOrDefault().IO_Address;
                int AreaNo = 0;
                int PLCBucketNo = 0;
                string strValue = "0";

                bool isChangeImg = false;
                switch (tag)
                {
                    case "SuctionValve_01":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal ? "0" : "1";
                        // isChangeImg is true when GetSuctionValveStateTrueCount reports at least
                        // one open valve for this bucket's fan number. It is consulted only when
                        // opening, and in that case this bucket's own polled valve flag is false.
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_01.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        break;
                    case "SuctionValve_02":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_02.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        break;
                    case "SuctionValve_03":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_03.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        break;
                    case "SuctionValve_04":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_04.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        break;
                    case "SuctionValve_05":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_05.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        break;
                    case "SuctionValve_06":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_06.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        break;
                    case "SuctionValve_07":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_07.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        break;
                    case "SuctionValve_08":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_08.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        break;
                    case "SuctionValve_09":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_09.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        break;
                    case "SuctionValve_10":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_10.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        break;
                    case "SuctionValve_11":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_11.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        break;
                    case "SuctionValve_12":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_12.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        PLCBucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        break;
                }
                // Example: buckets 01 and 02 report the same fan number, and valve 02 is open.
                // Clicking 01 gives "1" and a count above zero, so the message shows and nothing
                // is written. Clicking 02 gives "0" and closes it.
                if ((strValue == "1") && isChangeImg)
                {
                    // The text comes from application resource A595, with a built-in text used
                    // when the lookup returns null.
                    string strMsg = Application.Current.FindResource("A595") == null ? "请先关闭同一风机其他启动的吸风阀" : Application.Current.FindResource("A595").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }

                // One write of three points, in this order: AreaNo, PLCBucketNo, then the valve.
                // Both numbers go through Convert10To16 with width 4, while the valve value stays
                // "0" or "1". If the channel table had no row for this bucket, the numbers sent
                // are whatever the bucket object started with.
                fpSuctionValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, new string[,] { { pointAreaNoAddress, new Common.Function().Convert10To16(AreaNo, 4) }, { pointBucketNoAddress, new Common.Function().Convert10To16(PLCBucketNo, 4) }, { pointAddress, strValue } });
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        /// <summary>
        /// Empty like the other write handlers; the valve image follows the next poll.
        /// </summary>
        private void fpSuctionValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        #region 振动
        /// <summary>
        /// 振动开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Vibration_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Toggles vibration for one bucket. Switching it on needs the bucket's polled
            // RunSignal to be true. Switching it off has no condition, so vibration can also be
            // stopped while the screw is idle.
            try
            {
                Grid Grid = (Grid)sender;
                string tag = Grid.Tag.ToString();
                string pointAddress = gg.listDevices.Where(d => d.Title == tag).FirstOrDefault().IO_Address;
                string strValue = "0";
                bool isChangeImg = false;
                switch (tag)
                {
                    case "Stir_01":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal ? "0" : "1";
                        // Here isChangeImg holds the bucket's run state, not a count of open
                        // valves as in Suction_MouseLeftButtonDown.
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal;
                        break;
                    case "Stir_02":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal;
                        break;
                    case "Stir_03":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal;
                        break;
                    case "Stir_04":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal;
                        break;
                    case "Stir_05":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal;
                        break;
                    case "Stir_06":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal;
                        break;
                    case "Stir_07":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal;
                        break;
                    case "Stir_08":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal;
                        break;
                    case "Stir_09":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal;
                        break;
                    case "Stir_10":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal;
                        break;
                    case "Stir_11":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal;
                        break;
                    case "Stir_12":
                        strValue = BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal ? "0" : "1";
                        isChangeImg = BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal;
                        break;
                }
                // Example: Stir_03 with VibrationSignal false gives "1". If bucket 03's RunSignal
                // is false, the message from resource A593 shows and nothing is written. If
                // RunSignal is true, the "1" is written.
                if (strValue == "1")
                {
                    if (!isChangeImg)
                    {
                        string strMsg = Application.Current.FindResource("A593") == null ? "请选启动螺旋" : Application.Current.FindResource("A593").ToString();
                        MessageBox.Show(strMsg);
                        return;
                    }

                }
                // Only the Stir point is written. Run_MouseLeftButtonDown also sets this point to
                // "0" when it stops the screw.
                fpVibrationWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, new string[,] { { pointAddress, strValue } });
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        private void fpVibrationWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        #region 关闭所有
        /// <summary>
        /// 关闭所有手动按钮
        /// </summary>
        public void OffButtonStatus()
        {
            // Public: writes "0" to every device of gg in one write, in list order, including the
            // AreaNo and BucketNo devices if the group has them. Nothing is sent before InitLoad
            // has found gg, or when the group has no devices. Failures are only logged, with no
            // message box.
            try
            {
                if (gg != null && gg.listDevices.Count > 0)
                {
                    // One row per device: column 0 holds the address and column 1 the value.
                    string[,] str = new string[gg.listDevices.Count, 2];
                    int i = 0;
                    foreach (Device dev in gg.listDevices)
                    {
                        str[i, 0] = dev.IO_Address;
                        str[i, 1] = "0";
                        i++;
                    }
                    // The flags on screen stay as they are until the next poll reads the zeros
                    // back.
                    fpOffButtonStatusWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.P4_Write, str);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.SYS);
            }
        }

        private void fpOffButtonStatusWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Back in the visual tree after Unloaded: both polling loops start again.
            if (isRead) return;
            // The generation is incremented before the new loops start. A loop from before
            // Unloaded that is still sleeping sees a different value on its next check and exits,
            // even though the new start sets isRead true again.
            readGeneration++;
            // The address arrays are rebuilt from the current groups. A group that InitLoad never
            // found stays null, and its loop is not restarted. If both groups are null, isRead
            // stays false, so the next Loaded tries again.
            if (gg != null) ReadButtonStatus(gg.listDevices.Select(d => d.IO_Address).ToArray());
            if (gHelixSuctionSetting != null) ReadHelixSuctionSetting(gHelixSuctionSetting.listDevices.Select(d => d.IO_Address).ToArray());
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Leaving the visual tree stops both polling loops the same way Dispose does. Loaded
            // starts them again if the control is loaded again.
            isRead = false;
        }

    }
}
