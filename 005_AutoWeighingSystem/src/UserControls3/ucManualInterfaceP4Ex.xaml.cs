/*
 * Drives a manual-mode control panel for a screw-feed weighing scale. Once a second it polls a PLC
 * for the on/off state of each bucket's run, suction-valve and stirrer outputs, the three fans,
 * the two discharge valves and low speed, and it also polls a block of suction-valve setting bits.
 * Each value goes into notify objects that the XAML elements bind to. A click reads the state
 * currently shown, applies an interlock, and writes the inverted bit back through a FatekProtocol
 * instance kept for that kind of output. Writes never update the view themselves; the new state
 * appears only when the next poll reads it back, and both polling loops are started and stopped
 * through the shared isRead flag and the readGeneration counter.
 */
using Common;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Group = AutoWeighingSystem.Business.Common.SystemClass.Group;
using Log = Common.Log;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// ucManualInterfaceP4EX.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceP4Ex : UserControl, IDisposable
    {
        /// <summary>
        /// 设备分组（手动模式 每仓下的设备)
        /// </summary>
        Group gg;

        /// <summary>
        /// 读吸料阀设定值的组
        /// </summary>
        private Group gHelixSuctionSetting;

        /// <summary>
        /// 读取开关状态的对象
        /// </summary>  
        FatekProtocol fpReadButtonStatus;

        /// <summary>
        /// 写其它阀
        /// </summary>
        FatekProtocol fpOtherValveWrite;

        /// <summary>
        /// 写运行信号
        /// </summary>
        FatekProtocol fpRunSignalWrite;

        /// <summary>
        /// 写吸料阀
        /// </summary>
        FatekProtocol fpSuctionValveWrite;

        /// <summary>
        /// 写振动器
        /// </summary>
        FatekProtocol fpVibrationWrite;

        /// <summary>
        /// 写手动按钮复位
        /// </summary>  
        FatekProtocol fpOffButtonStatusWrite;

        /// <summary>
        /// 料仓配置表
        /// </summary>
        DataSet dsTanksConfig;

        /// <summary>
        /// 读吸料阀设定值
        /// </summary>
        private FatekProtocol fpReadHelixSuctionSetting;

        /// <summary>
        /// 料仓状态通知类
        /// </summary>
        BucketRealValueNotify BucketRealValue = null;

        /// <summary>
        /// 卸料闸门_主称状态
        /// </summary>
        FlagStateNotify DischargeFlagState = null;

        /// <summary>
        /// 卸料闸门_中间称 状态
        /// </summary>
        FlagStateNotify MiddleScaleDischargeFlagState = null;

        /// <summary>
        /// 低速状态
        /// </summary>
        FlagStateNotify LowSpeedFlagState = null;

        /// <summary>
        /// 吸料阀01
        /// </summary>
        FlagStateNotify ManualSuction_01_FlagState = null;

        /// <summary>
        /// 吸料阀02
        /// </summary>
        FlagStateNotify ManualSuction_02_FlagState = null;

        /// <summary>
        /// 吸料阀03
        /// </summary>
        FlagStateNotify ManualSuction_03_FlagState = null;

        /// <summary>
        /// 称号
        /// </summary>
        public string ScaleNo { get; set; }

        /// <summary>
        /// 秤设备
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01")?.FirstOrDefault();

        /// <summary>
        /// 设备分组名称   MS_HelixManualMode / AS_HelixManualMode  每仓手动模式的名称
        /// </summary>
        string DeviceGroupName = string.Empty;
        B_MainForm bm = new B_MainForm();

        /// <summary>
        /// 读取按钮和指示灯开关
        /// </summary>
        bool isRead = false;

        /// <summary>
        /// 轮询代次，重新启动轮询时递增，使旧的轮询退出
        /// </summary>
        int readGeneration = 0;

        /// <summary>
        /// Data-access object used once, in the constructor, to load this machine's channel table
        /// into dsTanksConfig.
        /// </summary>
        private B_TanksConfig btc = new B_TanksConfig();

        /// <summary>
        /// ScaleCode "1" selects the main-scale groups and host weight values; any other code
        /// selects the auxiliary groups, and weight values are bound only for "2". The order of the
        /// steps below matters: the named XAML elements must exist before they get DataContexts,
        /// and every FatekProtocol and notify object must exist, with its completion handler
        /// attached, before InitLoad starts the polling tasks that use them.
        /// </summary>
        public ucManualInterfaceP4Ex(string ScaleCode)
        {
            // Creates the named elements such as BucketGrid and ScaleValue, which the following
            // lines give DataContexts.
            InitializeComponent();
            // One writer serves both the discharge-image handler and the fan and low-speed grid
            // handler.
            fpOtherValveWrite = new FatekProtocol();
            // Each output kind has its own FatekProtocol, so each completion event can be handled
            // on its own; the write handlers attached here have empty bodies.
            fpOtherValveWrite.WriteMixedDataComplete += fpOtherValveWrite_WriteMixedDataComplete;
            fpRunSignalWrite = new FatekProtocol();
            // Used only by Run_MouseLeftButtonDown, which may send the run bit and the stirrer bit
            // together in one call.
            fpRunSignalWrite.WriteMixedDataComplete += fpRunSignalWrite_WriteMixedDataComplete;
            fpSuctionValveWrite = new FatekProtocol();
            // Used only by Suction_MouseLeftButtonDown, whose writes also carry the area and PLC
            // bucket numbers.
            fpSuctionValveWrite.WriteMixedDataComplete += fpSuctionValveWrite_WriteMixedDataComplete;
            fpVibrationWrite = new FatekProtocol();
            // Used only by Vibration_MouseLeftButtonDown.
            fpVibrationWrite.WriteMixedDataComplete += fpVibrationWrite_WriteMixedDataComplete;
            fpOffButtonStatusWrite = new FatekProtocol();
            // Used by OffButtonStatus for the batch write that sets every address of the group to
            // 0.
            fpOffButtonStatusWrite.WriteMixedDataComplete += fpOffButtonStatusWrite_WriteMixedDataComplete;
            fpReadButtonStatus = new FatekProtocol();
            // The status callback is attached before polling begins, so the results of the first
            // cycle already reach the view.
            fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

            // BucketRealValue holds one BucketRealTimeValueNotify per bucket, NO_01 to NO_12. Both
            // read callbacks and all click handlers go through it, and UpdateAreaNoAndPLCBucketNo
            // fills it during InitLoad, so it has to exist before that call.
            BucketRealValue = new BucketRealValueNotify();
            BucketGrid.DataContext = this.BucketRealValue;

            // Two separate flag objects, so the main-scale discharge image and the relay-tank
            // discharge image can show different states.
            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;
            imgBlowdownRelayTank.DataContext = MiddleScaleDischargeFlagState;

            // Bound to the low-speed grid; OtherValve_MouseLeftButtonDown inverts this flag's
            // value when the grid is clicked.
            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;

            // The three fan grids bind to these flags, which the status callback fills from the
            // Fan_01 to Fan_03 titles.
            ManualSuction_01_FlagState = new FlagStateNotify();
            ManualSuction_01Grid.DataContext = ManualSuction_01_FlagState;
            ManualSuction_02_FlagState = new FlagStateNotify();
            ManualSuction_02Grid.DataContext = ManualSuction_02_FlagState;
            ManualSuction_03_FlagState = new FlagStateNotify();
            ManualSuction_03Grid.DataContext = ManualSuction_03_FlagState;
            // Created after the other readers but still before InitLoad, whose second polling task
            // calls it.
            fpReadHelixSuctionSetting = new FatekProtocol();
            fpReadHelixSuctionSetting.ReadMixedDataComplete += fpReadHelixSuctionSetting_ReadMixedDataComplete;
            // ScaleNo must be set before InitLoad, which chooses bindings and device groups from
            // it, and before any callback compares device titles against it.
            this.ScaleNo = ScaleCode;
            // MachineID is parsed outside any try block, so a non-numeric value makes the
            // constructor throw. The first table of the returned DataSet supplies ChannelType,
            // ChannelNo, AreaNo and PLCBucketNo for each row.
            this.dsTanksConfig = btc.GetMachineChannels(int.Parse(Common.Mtd.MachineID));
            // Starts both polling loops, which sets isRead to true. The Loaded handler therefore
            // returns at once the first time the control is shown, and restarts polling only after
            // an unload has cleared the flag.
            this.InitLoad();
            this.Loaded += ucManualInterfaceP4Ex_Loaded;
        }

        #region 界面初始加载
        /// <summary>
        /// 界面初始加载
        /// </summary>
        private void InitLoad()
        {
            // A failure at any step below is logged and leaves the later steps undone. If gg is
            // not found, for example, no polling starts and no area or bucket numbers are set.
            try
            {
                // 称重值绑定
                switch (this.ScaleNo)
                {
                    // For a given scale, both weight displays bind to the same value object: host
                    // values for "1", deputy values for "2". Any other code leaves them unbound.
                    case "1":
                        this.ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        this.ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;

                }
                // Only "1" picks the main-scale group; every other ScaleNo, "2" included, uses the
                // auxiliary group.
                this.DeviceGroupName = this.ScaleNo == "1" ? "MS_HelixManualMode" : "AS_HelixManualMode";//主称 MS_HelixManualMode 副秤 AS_HelixManualMode

                // gg is the per-bucket manual-mode device list. Its Titles, such as Run_01,
                // SuctionValve_05, AreaNo or BucketNo, are the keys used by the status callback
                // and the click handlers, and its IO_Address values are what the PLC is asked for.
                // FirstOrDefault gives null when no group has this name.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName)?.FirstOrDefault();
                List<string> list = new List<string>();
                // With gg null this loop throws a NullReferenceException; the catch below logs it
                // and none of the later steps run.
                foreach (var item in gg.listDevices)
                {
                    list.Add(item.IO_Address);
                }
                // All addresses of the group are gathered, so each cycle fetches them with one
                // mixed read.
                string[] str = list.ToArray();
                // Starts the status loop under the current readGeneration, which is 0 when called
                // from the constructor.
                this.ReadButtonStatus(str);

                // 更新料仓区域和料仓编号
                this.UpdateAreaNoAndPLCBucketNo(this.dsTanksConfig);

                // 取得吸料阀设定值

                this.gHelixSuctionSetting = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting")?.FirstOrDefault();
                // HelixSuctionSetting is a single group shared by both scales; the setting
                // callback tells MS titles from AS titles by ScaleNo.
                List<string> Setting = new List<string>();
                // If this group is missing, the exception lands here. The status loop started
                // above keeps running and the bucket numbers are already set; only the setting
                // loop is skipped.
                foreach (var item in gHelixSuctionSetting.listDevices)
                {
                    Setting.Add(item.IO_Address);
                }
                string[] strArr = Setting.ToArray();
                // Starts the second loop. It sets isRead again, which is already true at this
                // point.
                this.ReadHelixSuctionSetting(strArr);
            }
            catch (Exception ex)
            {

                // Only logged: the panel still shows, but without whatever the failing step and
                // the steps after it would have set up.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        #endregion

        #region 读写方法

        /// <summary>
        /// 读螺旋称 按钮工作状态 (读取阀/运行状态)
        /// </summary>
        /// <param name="strArr"></param>
        private void ReadButtonStatus(string[] strArr)
        {
            // Starts a background loop that requests every address in strArr from the PLC that ds
            // describes (IP, port, station) and then sleeps one second. One cycle therefore takes
            // about one second plus the read time.
            try
            {
                // Set before the task starts, so the loop condition already holds on its first
                // check.
                this.isRead = true;
                // The loop captures the generation it was started under. If the Loaded handler
                // later increments readGeneration, this loop ends at its next check even though
                // isRead has become true again. Example: a loop starts under 0; an unload sets
                // isRead false; a reload sets readGeneration to 1 and isRead back to true. The old
                // loop, waking from its sleep, sees 0 != 1 and exits instead of polling alongside
                // the new one.
                int generation = this.readGeneration;
                // new Task followed by Start queues the loop on the thread pool. The task is
                // neither stored nor awaited, so the only ways to stop it are isRead and
                // readGeneration.
                Task task = new Task(() =>
                {
                    try
                    {
                        // A failed read is logged and the loop keeps polling.
                        while (this.isRead && generation == this.readGeneration)
                        {
                            try
                            {
                                // ds.Port is parsed again on every cycle. The values come back
                                // through fpReadButtonStatus_ReadMixedDataComplete as a dictionary
                                // keyed by address.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, strArr);
                            }
                            catch (Exception ex)
                            {
                                // Also catches a FormatException from parsing ds.Port, so a bad
                                // port only fills the log once per second and never ends the loop.
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
                            }
                            // The pause is also the longest time the loop can take to notice that
                            // isRead has turned false.
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {


            }
        }

        /// <summary>
        /// 读开关状态 回调方法
        /// </summary>
        /// <param name="pointValue"></param>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            ///更新开关状态
            try
            {
                // Dispatcher.Invoke runs the updates synchronously on the control's dispatcher
                // thread, where changes to the bound notify objects reach the XAML. The polling
                // thread waits until they are done.
                this.Dispatcher.Invoke(() =>
                {
                    // Each returned address is compared with every device in gg, and the matching
                    // device's Title decides which flag gets the value. An address that is not in
                    // gg, or a Title that has no case, is ignored.
                    foreach (var item in pointValue)
                    {
                        foreach (Device Dvvalue in gg.listDevices)
                        {
                            if (item.Key == Dvvalue.IO_Address)
                            {
                                switch (Dvvalue.Title)
                                {
                                    // Only the exact string "1" counts as on; "0", an empty string
                                    // or any other text gives false. Example: a Run_01 device read
                                    // back as "1" sets bucket 1's RunSignal to true, and the Run
                                    // interlock then counts it as a running screw.
                                    case "Run_01":
                                        // A device reaches its bucket only through its Title; the
                                        // address itself is never parsed for a bucket number.
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_02":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_03":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_04":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_05":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_06":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_07":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_08":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_09":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_10":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_11":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Run_12":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // SuctionValveSignal is the value Suction_MouseLeftButtonDown
                                    // inverts, and the one GetSuctionValveStateTrueCount counts
                                    // per fan.
                                    case "SuctionValve_01":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_02":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_03":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_04":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_05":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_06":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_07":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_08":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_09":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_10":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_11":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "SuctionValve_12":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // Stir titles feed VibrationSignal, the state
                                    // Vibration_MouseLeftButtonDown toggles once the same bucket's
                                    // RunSignal is true.
                                    case "Stir_01":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_02":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_03":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_04":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_05":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_06":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_07":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_08":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_09":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_10":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_11":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Stir_12":
                                        this.BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // Fan titles drive the ManualSuction flags bound to the three
                                    // fan grids; OtherValve_MouseLeftButtonDown inverts these same
                                    // flags.
                                    case "Fan_01":
                                        this.ManualSuction_01_FlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Fan_02":
                                        this.ManualSuction_02_FlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "Fan_03":
                                        this.ManualSuction_03_FlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // The two discharge valve states feed the flags that
                                    // imgOtherValve_MouseLeftButtonDown reads to pick the next
                                    // value.
                                    case "BlowdownValve":
                                        this.DischargeFlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "RelayTankBlowdownValve":
                                        this.MiddleScaleDischargeFlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;

                                    // A single low-speed flag serves the whole panel rather than
                                    // one per bucket.
                                    case "LowSpeed":
                                        this.LowSpeedFlagState.Value = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                    }
                });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
                // The exception is logged and also shown to the operator.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 读/写吸料阀 开度设定值

        /// <summary>
        /// 读取吸料阀设定值
        /// </summary>
        /// <param name="DeviceArrs"></param>
        private void ReadHelixSuctionSetting(string[] DeviceArrs)
        {
            // A second polling loop built like ReadButtonStatus, but it reads the setting
            // addresses through fpReadHelixSuctionSetting. Both loops set and test the same isRead
            // flag, so Unloaded or Dispose stops both of them.
            try
            {
                // This flag is shared with ReadButtonStatus; setting it again does nothing to the
                // loop that is already running.
                this.isRead = true;
                // Captures the generation, so a restart from the Loaded handler ends this loop as
                // well, in the same way as in ReadButtonStatus.
                int generation = this.readGeneration;
                // A second, separate task. The two loops run side by side, each with its own
                // FatekProtocol instance.
                Task task = new Task(() =>
                {
                    try
                    {
                        // A failed read is logged and the loop keeps polling.
                        while (this.isRead && generation == this.readGeneration)
                        {
                            try
                            {
                                // Results arrive through
                                // fpReadHelixSuctionSetting_ReadMixedDataComplete.
                                fpReadHelixSuctionSetting.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadMixedData, DeviceArrs);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
                            }
                            // One-second pause between setting reads, separate from the status
                            // loop's timing.
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                // Only a failure while creating or starting the task ends up here; errors inside
                // the loop are logged by the inner catch.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// 回调 读取螺旋号吸料阀号(称一样所以可以合成一个方法)
        /// </summary>
        /// <param name="pointValue"></param>
        private void fpReadHelixSuctionSetting_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Exceptions raised while mapping the settings are shown in a message box and not
            // written to the log.
            try
            {
                // Uses the same address-to-Title matching as the status callback, but against
                // gHelixSuctionSetting.
                foreach (var item in pointValue)
                {
                    foreach (Device Dvvalue in gHelixSuctionSetting.listDevices)
                    {
                        if (item.Key == Dvvalue.IO_Address)
                        {
                            // The group holds titles for both scales, and only the prefix for this
                            // panel's scale is matched, so the other scale's bits fall to default
                            // and are ignored. A title has the form prefix-setting-bucket: MS-2-7
                            // sets AbsorbingMaterialValveSetting_02 of bucket 7.
                            if(ScaleNo == "1")
                            {
                                switch (Dvvalue.Title)
                                {
                                    case "MS-1-1":
                                        // Setting bits follow the same rule as the status flags:
                                        // only "1" gives true.
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // Bucket 10 is matched by a title ending in "-0", not "-10";
                                    // MS-2-0 and MS-3-0 below take the same form, while buckets 11
                                    // and 12 use "-11" and "-12".
                                    case "MS-1-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-1-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // The -2- series fills AbsorbingMaterialValveSetting_02 of
                                    // buckets 1 to 12, in the same order as the -1- series.
                                    case "MS-2-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-2-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // The -3- series fills AbsorbingMaterialValveSetting_03 in the
                                    // same order.
                                    case "MS-3-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MS-3-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // Any ScaleNo other than "1" reads the AS titles, which mirror the
                                // MS mapping one for one, including AS-x-0 for bucket 10.
                                switch (Dvvalue.Title)
                                {
                                    case "AS-1-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-1-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-2-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-1":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-2":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-3":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-4":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-5":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-6":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-7":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-8":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-9":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-0":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-11":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AS-3-12":
                                        BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shown to the operator but not logged, unlike most other handlers in this
                // control.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 更新料仓区域和料仓编号
        /// </summary>
        /// <param name="ds"></param>
        private void UpdateAreaNoAndPLCBucketNo(DataSet ds)
        {
            // The parameter ds hides the device-service field of the same name; here it is the
            // tank-configuration DataSet. A null DataSet, or one with no tables, changes nothing.
            try
            {
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    // Reflection lists every public property of BucketRealValue, so each
                    // per-bucket notify object can be found by its BucketNo value instead of by
                    // its property name.
                    Type type = this.BucketRealValue.GetType();
                    PropertyInfo[] properties = type.GetProperties();

                    // Only rows whose ChannelType text equals ScaleNo are applied, so each panel
                    // takes just its own scale's channels.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == this.ScaleNo)
                        {
                            foreach (PropertyInfo property in properties)
                            {
                                if (property != null)
                                {
                                    // A property whose value is not a BucketRealTimeValueNotify is
                                    // skipped by the runtime type-name check below.
                                    var propertyValue = property.GetValue(this.BucketRealValue, null);
                                    if (propertyValue.GetType().Name == "BucketRealTimeValueNotify")
                                    {
                                        BucketRealTimeValueNotify bucket = (BucketRealTimeValueNotify)propertyValue;
                                        if (bucket != null)
                                        {
                                            // ChannelNo must equal the bucket's BucketNo. Example:
                                            // with ScaleNo "1", a row with ChannelType 1,
                                            // ChannelNo 3, AreaNo 2 and PLCBucketNo 7 gives the
                                            // bucket whose BucketNo is 3 AreaNo 2 and PLCBucketNo
                                            // 7. The Suction handler later sends these two numbers
                                            // to the PLC.
                                            if (bucket.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bucket.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                bucket.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                // Stops scanning properties after the first match. A
                                                // row whose ChannelNo matches no bucket changes
                                                // nothing.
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
                // A non-numeric ChannelNo, AreaNo or PLCBucketNo throws out of both loops, so the
                // rows after it are not applied; the error is only logged.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        #endregion

        #region 手动模式写方法
        /// <summary>
        ///  卸料阀 打开或关闭(主称、中间称)
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles one discharge valve. The clicked image's Tag must equal the Title of a
            // device in gg.
            try
            {
                var img = sender as Image;
                string key = img.Tag.ToString();

                // FirstOrDefault gives null when no device has the Tag as its Title; reading
                // IO_Address then throws and the catch shows the message.
                Device Dvvalue = gg.listDevices.Where(d => d.Title == key)?.FirstOrDefault();
                string devname = Dvvalue.IO_Address;
                string isValve = "";

                switch (key)
                {
                    case "BlowdownValve":
                        // Writes the inverse of the displayed state: a flag of false gives "1",
                        // and true gives "0".
                        isValve = !DischargeFlagState.Value == true ? "1" : "0";
                        break;
                    case "RelayTankBlowdownValve":
                        isValve = !MiddleScaleDischargeFlagState.Value == true ? "1" : "0";
                        break;
                    default:
                        break;
                }
                // Sends a single address/value pair. The image changes only once the next status
                // poll reads the new value, because the write handler does nothing.
                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { devname, isValve } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }


        /// <summary>
        /// 低速、风机
        /// </summary>
        private void OtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the same toggle pattern as the discharge images, for the three fan grids and
            // the low-speed grid, and sends through the same writer.
            try
            {
                var grid = sender as Grid;
                string key = grid.Tag.ToString();
                // The grid's Tag has to be one of Fan_01, Fan_02, Fan_03 or LowSpeed, and it has
                // to exist as a Title in gg.
                Device Dvvalue = gg.listDevices.Where(d => d.Title == key)?.FirstOrDefault();

                string devname = Dvvalue.IO_Address;
                string isValve = "";

                switch (key)
                {
                    case "Fan_01":
                        // Example: Fan_01 shown as off (Value false) sends "1"; shown as on, it
                        // sends "0".
                        isValve = !ManualSuction_01_FlagState.Value == true ? "1" : "0";
                        break;
                    case "Fan_02":
                        isValve = !ManualSuction_02_FlagState.Value == true ? "1" : "0";
                        break;
                    case "Fan_03":
                        isValve = !ManualSuction_03_FlagState.Value == true ? "1" : "0";
                        break;
                    case "LowSpeed":
                        isValve = !LowSpeedFlagState.Value == true ? "1" : "0";
                        break;
                    default:
                        break;
                }
                // Fans and low speed have no interlock, so the write goes out as soon as the value
                // is chosen.
                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { devname, isValve } });

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// Write results for the discharge, fan and low-speed outputs are not examined; the display
        /// follows polling.
        /// </summary>
        private void fpOtherValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

        }


        /// <summary>
        /// Starts or stops one bucket's screw. A start is refused while
        /// BucketRealValue.GetRunStateTrueCount() is above zero. Stopping a running bucket is never
        /// blocked, and it also writes 0 to that bucket's Stir output.
        /// </summary>
        private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {

                // Gets the Stir address of the clicked bucket; it is written only when stopping.
                string devname1 = "";
                var grid = sender as Grid;
                string key = grid.Tag.ToString();
                // The clicked grid's Tag is a Run_xx Title. A Tag with no matching device throws
                // before anything is written, and the catch reports it.
                string devname = gg.listDevices.Where(d => d.Title == key).FirstOrDefault().IO_Address;

                string isRun = "0";

                // The AreaNo and BucketNo devices must exist in gg, or these lookups throw before
                // any write, even though the values gathered for them are not part of the write
                // below.
                string AreaNoName = gg.listDevices.Where(d => d.Title == "AreaNo").FirstOrDefault().IO_Address;
                int AreaNo = 0;//区域编号

                string PLCBucketNoName = gg.listDevices.Where(d => d.Title == "BucketNo").FirstOrDefault().IO_Address;
                int PLCBucketNo = 0;//配料仓编号

                switch (key)
                {
                    case "Run_01":
                        // A true condition means this bucket is stopped while something else
                        // already runs, so the start is refused. Example: bucket 3 is running and
                        // Run_01 is clicked; bucket 1's RunSignal is false and the count is 1, so
                        // the message appears and nothing is written. Clicking Run_03 instead
                        // finds its RunSignal true, and isRun becomes "0".
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            // The inverse of the displayed run state: false gives "1" (start),
                            // true gives "0" (stop).
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal == true ? "1" : "0";

                        }

                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        // The stirrer of the same bucket, which is switched off together with its
                        // screw.
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_01").FirstOrDefault().IO_Address;

                        break;
                    // Each Run_xx case repeats the same steps with its own NO_xx object and its
                    // own Stir_xx title.
                    case "Run_02":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_02").FirstOrDefault().IO_Address;

                        break;
                    case "Run_03":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal == true ? "1" : "0";
                        }

                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_03").FirstOrDefault().IO_Address;

                        break;
                    case "Run_04":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_04").FirstOrDefault().IO_Address;

                        break;
                    case "Run_05":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal == true ? "1" : "0";
                        }

                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_05").FirstOrDefault().IO_Address;

                        break;
                    case "Run_06":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_06").FirstOrDefault().IO_Address;

                        break;
                    case "Run_07":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_07").FirstOrDefault().IO_Address;

                        break;
                    case "Run_08":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_08").FirstOrDefault().IO_Address;

                        break;
                    case "Run_09":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_09").FirstOrDefault().IO_Address;

                        break;
                    case "Run_10":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_10").FirstOrDefault().IO_Address;

                        break;
                    case "Run_11":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_11").FirstOrDefault().IO_Address;

                        break;
                    case "Run_12":
                        if (!this.BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal && this.BucketRealValue.GetRunStateTrueCount() > 0)
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        else
                        {
                            isRun = !this.BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal == true ? "1" : "0";
                        }
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        devname1 = gg.listDevices.Where(d => d.Title == "Stir_12").FirstOrDefault().IO_Address;

                        break;
                    default:
                        break;
                }
                // A stop sends two pairs in one write: the run bit and the stirrer bit, both 0. A
                // start sends only the run bit, and the operator starts the stirrer afterwards,
                // which Vibration_MouseLeftButtonDown allows only once polling reads RunSignal as
                // true.
                if (isRun == "0")
                {
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { devname, isRun }, { devname1, "0" } });
                }
                else
                {
                    // A start leaves the stirrer output untouched.
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { devname, isRun } });


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// The try block is empty, so completed run writes have no effect here; the screw state
        /// shown comes from polling alone.
        /// </summary>
        private void fpRunSignalWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }



        }

        /// <summary>
        /// 打开或关闭吸料阀
        /// </summary>
        private void Suction_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens or closes one bucket's suction valve. Opening is refused while the count for
            // that bucket's fan is above zero; closing is never blocked.
            try
            {
                var grid = sender as Grid;
                string key = grid.Tag.ToString();
                // The Tag has to be a SuctionValve_xx Title present in gg.
                string devname = gg.listDevices.Where(d => d.Title == key).FirstOrDefault().IO_Address;
                // The AreaNo and BucketNo titles give the PLC addresses that receive the bucket's
                // identity ahead of the valve bit.
                string AreaNoName = gg.listDevices.Where(d => d.Title == "AreaNo").FirstOrDefault().IO_Address;
                string PLCBucketNoName = gg.listDevices.Where(d => d.Title == "BucketNo").FirstOrDefault().IO_Address;

                int AreaNo = 0;//区域编号
                int PLCBucketNo = 0;//配料仓编号
                string isVal = "0";//设备开关状态

                bool TurnOnOtherValves = false;//同风机是否已有阀打开
                switch (key)
                {
                    case "SuctionValve_01":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal == true ? "1" : "0";
                        // GetFanNo links the bucket to a fan number, and
                        // GetSuctionValveStateTrueCount for that number decides whether an open
                        // valve blocks this request.
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_01.GetFanNo()) > 0;
                        // The area and PLC bucket numbers come from the tank configuration that
                        // UpdateAreaNoAndPLCBucketNo applied during InitLoad.
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        break;
                    case "SuctionValve_02":
                        // Every case runs the same four steps for its bucket; only the NO_xx
                        // object differs.
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_02.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        break;
                    case "SuctionValve_03":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_03.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        break;
                    case "SuctionValve_04":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_04.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        break;
                    case "SuctionValve_05":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_05.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        break;
                    case "SuctionValve_06":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_06.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        break;
                    case "SuctionValve_07":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_07.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        break;
                    case "SuctionValve_08":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_08.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        break;
                    case "SuctionValve_09":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_09.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        break;
                    case "SuctionValve_10":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_10.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        break;
                    case "SuctionValve_11":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_11.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        break;
                    case "SuctionValve_12":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal == true ? "1" : "0";
                        TurnOnOtherValves = this.BucketRealValue.GetSuctionValveStateTrueCount(this.BucketRealValue.BucketRealTimeValueNotify_NO_12.GetFanNo()) > 0;
                        AreaNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        PLCBucketNo = this.BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        break;
                    default:
                        break;
                }
                // Only an open request is checked. A close (isVal "0") goes straight to the write,
                // even if other valves on the fan are open. Example: bucket 5 shown closed while
                // the count for its fan is 1 gives isVal "1" with TurnOnOtherValves true, so the
                // message appears and nothing is sent.
                if (isVal == "1" && TurnOnOtherValves)
                {
                    string Msg = null;
                    // The message text comes from application resource A595 when the lookup yields
                    // a non-null value; otherwise the built-in Chinese text is used.
                    Msg = (Application.Current.FindResource("A595") == null ? "请先关闭同一风机其他启动的吸风阀" : Application.Current.FindResource("A595").ToString());
                    MessageBox.Show(Msg);
                    return;
                }
                // One write carries three pairs in this order: the AreaNo address with the area
                // number, the BucketNo address with the PLC bucket number (each passed through
                // Function.Convert10To16 with width 4), and then the valve bit. Unlike Run, every
                // suction command sends the area and bucket numbers, whether it opens or closes
                // the valve.
                fpSuctionValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { AreaNoName, new Function().Convert10To16(AreaNo, 4) }, { PLCBucketNoName, new Function().Convert10To16(PLCBucketNo, 4) }, { devname, isVal } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// Suction write results are ignored; the valve display follows the next status poll.
        /// </summary>
        private void fpSuctionValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// 振动器 状态控制
        /// </summary>
        private void Vibration_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles one bucket's stirrer. Turning it on requires that bucket's RunSignal to be
            // true; turning it off is always allowed.
            try
            {
                var grid = sender as Grid;
                string key = grid.Tag.ToString();
                // The Tag has to be a Stir_xx Title that exists in gg.
                string devname = gg.listDevices.Where(d => d.Title == key).FirstOrDefault().IO_Address;

                string isVal = "0";//设备开关状态
                bool isRun = false;//运行状态

                switch (key)
                {
                    case "Stir_01":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal == true ? "1" : "0";
                        // The run state of the same bucket, as the last status poll left it.
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal;
                        break;
                    case "Stir_02":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal;
                        break;
                    case "Stir_03":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal;
                        break;
                    case "Stir_04":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal;
                        break;
                    case "Stir_05":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal;
                        break;
                    case "Stir_06":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal;
                        break;
                    case "Stir_07":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal;
                        break;
                    case "Stir_08":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal;
                        break;
                    case "Stir_09":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal;
                        break;
                    case "Stir_10":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal;
                        break;
                    case "Stir_11":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal;
                        break;
                    case "Stir_12":
                        isVal = !this.BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal == true ? "1" : "0";
                        isRun = this.BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal;
                        break;
                    default:
                        break;
                }

                // Example: Stir_04 shown off while bucket 4 is not running gives isVal "1" and
                // isRun false, so the A593 message appears and nothing is written. With bucket 4
                // running, "1" is written.
                if (isVal == "1")
                {
                    if (!isRun)
                    {
                        string Msg = null;
                        // Resource A593 supplies the text when the lookup yields a value;
                        // otherwise the fallback string is used.
                        Msg = (Application.Current.FindResource("A593") == null ? "请选启动螺旋" : Application.Current.FindResource("A593").ToString());
                        MessageBox.Show(Msg);
                        return;
                    }
                }
                // Writes a single pair; the stirrer display changes once polling reads it back.
                fpVibrationWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, new string[,] { { devname, isVal } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// Vibration write results are ignored.
        /// </summary>
        private void fpVibrationWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

        }

        #endregion

        #region 控制"手动按钮"的点动效果

        /// <summary>
        /// 控制"手动按钮"的点动效果
        /// </summary>
        public void OffButtonStatus()
        {
            // Writes 0 to every address in gg in one batch. This turns off all run, suction,
            // stirrer, fan, discharge and low-speed outputs listed in the group, and it also
            // writes 0 to the AreaNo and BucketNo addresses, since those are members of gg too.
            try
            {
                // Nothing is sent before InitLoad has found the group, or when the group has no
                // devices.
                if (gg != null && gg.listDevices.Count > 0)
                {
                    // Each row of the two-column array is one address/value pair, one row per
                    // device in list order; a group of 40 devices gives 40 rows.
                    string[,] strValue = new string[gg.listDevices.Count, 2];
                    int i = 0;
                    foreach (Device DVvalue in gg.listDevices)
                    {
                        strValue[i, 0] = DVvalue.IO_Address;
                        strValue[i, 1] = "0";
                        i++;
                    }
                    // Uses the panel's device service ds for the address, port and station, like
                    // every other write.
                    fpOffButtonStatusWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteMixedData, strValue);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; unlike the click handlers, no message box is shown.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainWindow);
            }
        }

        /// <summary>
        /// Results of the batch clear are ignored.
        /// </summary>
        private void fpOffButtonStatusWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

        }

        #endregion

        #region 卸载读
        /// <summary>
        /// 重新显示时重新启动轮询
        /// </summary>
        private void ucManualInterfaceP4Ex_Loaded(object sender, RoutedEventArgs e)
        {
            // If isRead is still true, polling never stopped (for example on the first Loaded
            // after the constructor), so nothing is restarted.
            if (this.isRead)
            {
                return;
            }
            // Raising the generation first makes any loop still asleep from before the unload exit
            // at its next check, so only the loops started below keep running.
            this.readGeneration++;
            // The null checks cover an InitLoad that failed before finding a group; a loop whose
            // group is missing is simply not started.
            if (gg != null)
            {
                // Rebuilds the address list from the group, the same way InitLoad did.
                this.ReadButtonStatus(gg.listDevices.Select(d => d.IO_Address).ToArray());
            }
            if (gHelixSuctionSetting != null)
            {
                // Restarts the setting loop from the same group InitLoad used.
                this.ReadHelixSuctionSetting(gHelixSuctionSetting.listDevices.Select(d => d.IO_Address).ToArray());
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing isRead ends both loops after their current read and sleep, and it lets the
            // next Loaded restart them.
            this.isRead = false;
        }

        /// <summary>
        /// Stops both polling loops the same way Unloaded does, and changes no other field.
        /// </summary>
        public void Dispose()
        {
            this.isRead = false;
        }
        #endregion
    }
}
