/*
 * Lets an operator watch and switch one scale's feeder outputs by hand. Two background loops read
 * I/O points from the device held in ds once a second, and their read-complete handlers turn each
 * returned value into flags on BucketRealValue and three FlagStateNotify objects that the XAML
 * binds to. Click handlers read those flags, apply interlocks and write the opposite value back,
 * so a change shows on screen only after the next poll reads it. The constructor wires the
 * protocol objects and then calls InitLoad, which starts both loops. isRead and readGeneration,
 * shared by the loops, let Unloaded, Dispose and Loaded stop and restart them.
 */
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using DeviceService;

namespace AutoWeighingSystem.UserControls3
{
    public partial class ucManualInterfaceP5Ex : UserControl, IDisposable
    {
        /// <summary>
        /// 称量控件编号
        /// </summary>
        public string ScaleNo { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();

        /// <summary>
        /// 设备组
        /// </summary>
        Group gg;

        /// <summary>
        /// Device group titled HelixSuctionSetting, looked up in InitLoad. ReadHelixSuctionSetting
        /// polls its addresses, and its device titles decide which valve-setting flag a read value
        /// goes to. It stays null if InitLoad fails before reaching it, and Loaded then skips that
        /// loop.
        /// </summary>
        Group gHelixSuctionSetting;

        /// <summary>
        /// DeviceGroup Name
        /// </summary>
        string DeviceGroupName = string.Empty;

        /// <summary>
        /// Used only by the button-status loop. Its ReadMixedDataComplete handler applies the
        /// values of the gg group's points to the bound flags.
        /// </summary>
        FatekProtocol fpReadButtonStatus;

        /// <summary>
        /// Each write path has its own protocol object with its own write-complete handler, and
        /// none of those handlers acts on the result. This one serves the blowdown and low-speed
        /// clicks.
        /// </summary>
        FatekProtocol fpOtherValveWrite;
        /// <summary>
        /// Used by Run_MouseLeftButtonDown, which may send the run output and the matching Stir
        /// output in a single call.
        /// </summary>
        FatekProtocol fpRunSignalWrite;
        /// <summary>
        /// Used by Suction_MouseLeftButtonDown for its three-point write: area number, bucket
        /// number and valve output.
        /// </summary>
        FatekProtocol fpSuctionValveWrite;
        /// <summary>
        /// Used by Vibration_MouseLeftButtonDown, which writes only the Stir output of one bucket.
        /// </summary>
        FatekProtocol fpVibrationWrite;

        /// <summary>
        /// Used by OffButtonStatus to write "0" to every address of the gg group at once.
        /// </summary>
        FatekProtocol fpOffButtonStatusWrite;

        /// <summary>
        /// Protocol object for the second polling loop. Its handler maps the HelixSuctionSetting
        /// group's points onto the three AbsorbingMaterialValveSetting flags of each bucket.
        /// </summary>
        FatekProtocol fpReadHelixSuctionSetting;

        B_MainForm bm = new B_MainForm();

        /// <summary>
        /// 是否读取标志
        /// 长时间离开此界面应该取消读取PLC线程，要不会导致程序错误
        /// </summary>
        bool isRead = false;
        /// <summary>
        /// Raised by Loaded before it starts the loops again, so loops of an earlier start end.
        /// </summary>
        int readGeneration = 0;

        /// <summary>
        /// Channel configuration loaded once in the constructor for the machine ID in
        /// Mtd.MachineID. Only its first table is read, in UpdateAreaNoAndPLCBucketNo, to fill each
        /// bucket's AreaNo and PLCBucketNo.
        /// </summary>
        DataSet dsTanksConfig;

        /// <summary>
        /// 料仓设置
        /// </summary>
        B_TanksConfig btc = new B_TanksConfig();

        /// <summary>
        /// Bucket真实值
        /// NO_01~NO_12
        /// </summary>
        BucketRealValueNotify BucketRealValue;

        /// <summary>
        /// Bound to the weighing-tank blowdown image. It is set from the polled BlowdownValve value
        /// and read by imgOtherValve_MouseLeftButtonDown to choose the toggled value.
        /// </summary>
        FlagStateNotify DischargeFlagState;
        /// <summary>
        /// Bound to the relay-tank blowdown image. It is set from the polled RelayTankBlowdownValve
        /// value and toggled the same way as the weighing-tank flag.
        /// </summary>
        FlagStateNotify MiddleScaleDischargeFlagState;
        /// <summary>
        /// Bound to GridLowSpeed. It is set from the polled LowSpeed point and read by
        /// OtherValve_MouseLeftButtonDown to decide whether to write "0" or "1".
        /// </summary>
        FlagStateNotify LowSpeedFlagState;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ScaleCode">切换点位为：1#称量还是 2#称量</param>
        public ucManualInterfaceP5Ex(string ScaleCode)
        {
            // InitializeComponent must run first. BucketGrid, imgBlowdownWeighingTank,
            // imgBlowdownRelayTank and GridLowSpeed get their DataContext below and are null
            // before this call.
            InitializeComponent();

            // Every handler is attached before InitLoad starts the loops, so the results of the
            // first poll already reach a subscriber.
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

            // Only ReadButtonStatus calls this object, with the gg addresses. Its completion
            // handler therefore only sees points of that group.
            fpReadButtonStatus = new FatekProtocol();
            fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

            // BucketRealValue has to exist before InitLoad. UpdateAreaNoAndPLCBucketNo reflects
            // over it, and both read handlers write into it.
            BucketRealValue = new BucketRealValueNotify();
            BucketGrid.DataContext = BucketRealValue;

            //排料
            DischargeFlagState = new FlagStateNotify();
            MiddleScaleDischargeFlagState = new FlagStateNotify();

            // The two blowdown images and the low-speed grid each bind to their own
            // FlagStateNotify. A poll that changes one flag updates only its element.
            imgBlowdownWeighingTank.DataContext = DischargeFlagState;
            imgBlowdownRelayTank.DataContext = MiddleScaleDischargeFlagState;

            LowSpeedFlagState = new FlagStateNotify();
            GridLowSpeed.DataContext = LowSpeedFlagState;

            // Created before InitLoad, like the other protocol objects, because InitLoad ends by
            // starting the loop that reads through it.
            fpReadHelixSuctionSetting = new FatekProtocol();
            fpReadHelixSuctionSetting.ReadMixedDataComplete += fpReadHelixSuctionSetting_ReadMixedDataComplete;

            // ScaleNo is set before InitLoad because the scale choice there, the row filter in
            // UpdateAreaNoAndPLCBucketNo and the title set in the valve-setting handler all depend
            // on it.
            ScaleNo = ScaleCode;
            // Mtd.MachineID must parse as an integer. This line is outside InitLoad's try, so a
            // FormatException leaves the constructor.
            dsTanksConfig = btc.GetMachineChannels(int.Parse(Mtd.MachineID));
            InitLoad();
        }

        /// <summary>
        /// Binds the scale displays, starts the button-status loop, fills area and PLC bucket
        /// numbers, then starts the valve-setting loop, in that order. Any exception is logged and
        /// ends the method, so later steps do not run. Examples are ds being null because no device
        /// service is named Scale01, or a group being missing. If the HelixSuctionSetting group is
        /// missing, only the first loop runs.
        /// </summary>
        private void InitLoad()
        {
            try
            {
                // Only "1" and "2" bind the scale value displays. Any other ScaleNo leaves their
                // DataContext unchanged.
                switch (ScaleNo)
                {
                    case "1":
                        // For scale 1 both displays bind to the same host value object.
                        ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;

                    case "2":
                        // Scale 2 binds both displays to the deputy value object instead.
                        ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                }

                // Every ScaleNo other than "1" selects the AS_ group, so "2" and unexpected codes
                // behave alike from here on.
                DeviceGroupName = ScaleNo == "1" ? "MS_HelixManualMode" : "AS_HelixManualMode";

                // gg stays null if no group has that name. The loop below then throws, the catch
                // logs it, and no polling starts.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                List<string> sList = new List<string>();
                // Collects each device's IO_Address in list order. The resulting array is the
                // exact point list the loop requests on every cycle.
                foreach (Device d in gg.listDevices)
                {
                    sList.Add(d.IO_Address);
                }
                string[] DeviceArrs = sList.ToArray();

                // Starting the loop here sets isRead to true. As a result, the first Loaded after
                // construction returns early instead of starting a second pair of loops.
                ReadButtonStatus(DeviceArrs);

                // Passes the table loaded in the constructor. Inside that method the parameter is
                // also named ds and hides the device field.
                UpdateAreaNoAndPLCBucketNo(dsTanksConfig);

                // The group name does not depend on ScaleNo. The split between scales happens
                // later, in the read handler, by device title.
                gHelixSuctionSetting = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting").FirstOrDefault();
                List<string> sList2 = new List<string>();
                foreach (Device d in gHelixSuctionSetting.listDevices)
                {
                    sList2.Add(d.IO_Address);
                }
                string[] DeviceArrs2 = sList2.ToArray();

                // Started last, so this loop runs only when every earlier step in the try
                // succeeded.
                ReadHelixSuctionSetting(DeviceArrs2);
            }
            catch (Exception ex)
            {
                // Errors are only logged. The control stays on screen with whatever steps had
                // completed.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// 读取IO
        /// </summary>
        /// <param name="strArr"></param>
        private void ReadButtonStatus(string[] strArr)
        {
            try
            {
                // isRead is shared with the valve-setting loop, so clearing it in Unloaded or
                // Dispose stops both.
                isRead = true;
                // The generation is captured once per start. Loaded raises readGeneration before
                // restarting, so a loop from an earlier start fails the check on its next pass
                // even when isRead is true again.
                int generation = readGeneration;
                // new Task followed by Start runs the loop on the default task scheduler, and the
                // caller returns at once.
                Task task = new Task(() =>
                {
                    try
                    {
                        // Both conditions are checked once per pass. After a stop the loop may
                        // still send one more read, and it ends within about a second.
                        while (isRead && generation == readGeneration)
                        {
                            // Port must parse as an integer; otherwise the exception is logged
                            // and the loop tries again on the next cycle.
                            try
                            {
                                // strArr is the same array on every pass. Reads use CommandType1,
                                // while every write in this control uses CommandType2.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType1, strArr);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
                            }
                            // The one-second pause also follows a failed read, so a device that
                            // keeps failing is retried at that rate rather than in a tight loop.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                        // Anything escaping the inner catch ends the loop silently. Nothing
                        // restarts it until Loaded runs after isRead has gone false.
                        return;
                    }
                });
                task.Start();
            }
            catch (Exception)
            {
            }
        }

        #region 按钮状态反写事件
        //按钮状态反写事件
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Dispatcher.Invoke runs the updates on the control's UI thread and waits for them
                // to finish before the handler returns.
                this.Dispatcher.Invoke
                (new Action
                    (() =>
                    {
                        // pointValue is keyed by IO address, and every returned point is compared
                        // with every device in gg. A point whose address several devices share
                        // updates each of them. Points with no device, or devices whose Title has
                        // no case below, change nothing.
                        foreach (var pv in pointValue)
                        {
                            // gg is assigned only in InitLoad, so the device list read here is the
                            // one the loop was started with.
                            foreach (Device d in gg.listDevices)
                            {
                                if (pv.Key == d.IO_Address)
                                {
                                    // The Title picks the target. Run_nn sets RunSignal,
                                    // SuctionValve_nn sets SuctionValveSignal and Stir_nn sets
                                    // VibrationSignal on bucket NO_nn, for nn from 01 to 12.
                                    switch (d.Title)
                                    {
                                        #region 螺旋运行
                                        case "Run_01":
                                            // Only the exact string "1" gives true. "0", "01", an
                                            // empty string or any other text gives false.
                                            BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_02":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_03":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_04":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_05":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_06":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_07":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_08":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_09":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_10":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_11":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Run_12":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        #endregion 螺旋运行

                                        #region 吸风阀
                                        // Suction valve points follow the same pattern: the
                                        // two-digit suffix of the title selects the bucket object.
                                        case "SuctionValve_01":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_02":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_03":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_04":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_05":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_06":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_07":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_08":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_09":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_10":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_11":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "SuctionValve_12":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        #endregion 吸风阀

                                        #region 震动状态
                                        // Stir points feed VibrationSignal, which
                                        // Vibration_MouseLeftButtonDown reads to choose the
                                        // toggled value.
                                        case "Stir_01":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_02":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_03":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_04":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_05":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_06":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_07":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_08":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_09":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_10":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_11":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "Stir_12":
                                            BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal = pv.Value.ToString() == "1" ? true : false;
                                            break;
                                        #endregion 震动状态

                                        // The two blowdown points and LowSpeed go to the single
                                        // flags bound to their images and grid, not to a bucket.
                                        case "BlowdownValve":
                                            DischargeFlagState.Value = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        case "RelayTankBlowdownValve":
                                            MiddleScaleDischargeFlagState.Value = pv.Value.ToString() == "1" ? true : false;
                                            break;

                                        //慢速选择
                                        case "LowSpeed":
                                            LowSpeedFlagState.Value = pv.Value.ToString() == "1" ? true : false;
                                            break;
                                    }

                                }

                            }

                        }
                    }
                    )
                 );
            }
            catch (Exception ex)
            {
                // A failure here is logged and also shown to the operator in a message box.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 按钮状态反写事件

        /// <summary>
        /// 读取IO
        /// </summary>
        /// <param name="DeviceArrs"></param>
        private void ReadHelixSuctionSetting(string[] DeviceArrs)
        {
            try
            {
                // Same loop shape as ReadButtonStatus, with the same isRead flag and generation
                // check. One Unloaded or Loaded therefore stops or restarts both loops together.
                isRead = true;
                int generation = readGeneration;
                Task task = new Task(() =>
                {
                    try
                    {
                        while (isRead && generation == readGeneration)
                        {
                            try
                            {
                                // Polls the HelixSuctionSetting addresses. A failed parse of
                                // ds.Port or a failed read is logged and retried after the pause.
                                fpReadHelixSuctionSetting.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType1, DeviceArrs);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                        // Same silent exit as the button-status loop.
                        return;
                    }
                });
                task.Start();
            }
            catch (Exception e)
            {
                // Only failures while creating or starting the task reach this catch.
                Log.GetIns().WriteErrorLog(e, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// 读取螺旋吸风门反写
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void fpReadHelixSuctionSetting_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Flags are set here directly, without going through the Dispatcher.
            try
            {
                // For each returned point, every device of the group is checked by address, as in
                // the button-status handler.
                foreach (var pv in pointValue)
                {
                    foreach (Device d in gHelixSuctionSetting.listDevices)
                    {
                        if (pv.Key == d.IO_Address)
                        {
                            // Scale 1 matches titles starting with MS-, and every other ScaleNo
                            // matches titles starting with AS-. A title from the other scale's set
                            // falls through its switch and changes nothing.
                            if (ScaleNo == "1")
                            {
                                // Titles have the form MS-r-c. r is 1, 2 or 3 and picks
                                // AbsorbingMaterialValveSetting_01, _02 or _03, and c picks the
                                // bucket. For example, MS-2-7 sets
                                // AbsorbingMaterialValveSetting_02 of NO_07, and the titles ending
                                // in -0 set bucket NO_10.
                                switch (d.Title)
                                {
                                    case "MS-1-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-1-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-2-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "MS-3-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                            else
                            {
                                // AS- titles use the same layout. For example, AS-3-11 sets
                                // AbsorbingMaterialValveSetting_03 of NO_11.
                                switch (d.Title)
                                {
                                    case "AS-1-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-1-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_01 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-2-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_02 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-1": BucketRealValue.BucketRealTimeValueNotify_NO_01.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-2": BucketRealValue.BucketRealTimeValueNotify_NO_02.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-3": BucketRealValue.BucketRealTimeValueNotify_NO_03.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-4": BucketRealValue.BucketRealTimeValueNotify_NO_04.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-5": BucketRealValue.BucketRealTimeValueNotify_NO_05.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-6": BucketRealValue.BucketRealTimeValueNotify_NO_06.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-7": BucketRealValue.BucketRealTimeValueNotify_NO_07.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-8": BucketRealValue.BucketRealTimeValueNotify_NO_08.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-9": BucketRealValue.BucketRealTimeValueNotify_NO_09.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-0": BucketRealValue.BucketRealTimeValueNotify_NO_10.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-11": BucketRealValue.BucketRealTimeValueNotify_NO_11.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;

                                    case "AS-3-12": BucketRealValue.BucketRealTimeValueNotify_NO_12.AbsorbingMaterialValveSetting_03 = pv.Value.ToString() == "1" ? true : false;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in this handler are shown in a message box only.
                MessageBox.Show(ex.Message);
            }
        }

        #region 显示领域号和PLC料仓号
        /// <summary>
        /// Copies AreaNo and PLCBucketNo from the channel table onto this scale's bucket objects.
        /// For each row of the first table whose ChannelType text equals ScaleNo, it walks
        /// BucketRealValue's public properties by reflection. It stops at the first
        /// BucketRealTimeValueNotify whose BucketNo equals the row's ChannelNo. Example: on scale
        /// 1, a row with ChannelType 1, ChannelNo 3, AreaNo 2 and PLCBucketNo 7 gives the bucket
        /// whose BucketNo is 3 an AreaNo of 2 and a PLCBucketNo of 7. Rows for scale 2 are skipped.
        /// </summary>
        private void UpdateAreaNoAndPLCBucketNo(DataSet ds)
        {
            try
            {
                // A null DataSet, or one without tables, leaves every bucket unchanged.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    Type t = BucketRealValue.GetType();
                    // The property list is read once and reused for every row.
                    System.Reflection.PropertyInfo[] properties = t.GetProperties();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // The comparison is on text, so a ChannelType stored as 1 matches ScaleNo
                        // "1". A table without this column throws and ends the whole mapping in
                        // the catch.
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == ScaleNo)
                        {
                            foreach (var property in properties)
                            {
                                if (property != null)
                                {
                                    // A property whose value is null makes the GetType call below
                                    // throw. The catch logs it, and no later rows are applied.
                                    var obj = property.GetValue(BucketRealValue, null);

                                    // Properties of any other type are passed over by this check
                                    // on the runtime type name.
                                    if (obj.GetType().Name == "BucketRealTimeValueNotify")
                                    {
                                        BucketRealTimeValueNotify brt = (BucketRealTimeValueNotify)obj;

                                        if (brt != null)
                                        {
                                            // ChannelNo, AreaNo and PLCBucketNo must parse as
                                            // integers. A bad value is logged and ends the method,
                                            // so rows after it are not applied.
                                            if (brt.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                // These two numbers are the ones the suction-valve
                                                // click later sends to the AreaNo and BucketNo
                                                // registers.
                                                brt.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());

                                                brt.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());

                                                // Ends the property scan for this row once a bucket
                                                // matches. If no bucket has that number, the row
                                                // changes nothing.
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }
        #endregion 显示领域号和PLC料仓号

        /// <summary>
        /// Toggles one of the blowdown points from its image. The image's Tag must equal a device
        /// Title in gg. The value sent is the opposite of the last polled flag: when BlowdownValve
        /// last read "1", the click writes "0". The flag itself changes only when the next poll
        /// reads the point back.
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be an Image, and the cast throws for any other element.
                Image img = (Image)sender;
                string Title = img.Tag.ToString();
                // If no device has that Title, d is null and the next line throws. The catch shows
                // and logs the error, and nothing is written.
                Device d = gg.listDevices.Where(t => t.Title == Title).FirstOrDefault();

                string outputAddress = d.IO_Address;

                string inputV = "";

                // Only the two blowdown titles set a value here.
                switch (Title)
                {
                    case "BlowdownValve":
                        inputV = DischargeFlagState.Value ? "0" : "1";
                        break;

                    case "RelayTankBlowdownValve":
                        inputV = MiddleScaleDischargeFlagState.Value ? "0" : "1";
                        break;
                }

                // A single address/value pair sent with CommandType2. The completion handler does
                // nothing, so the outcome is seen only through polling.
                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { outputAddress, inputV } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// Grid version of the same pattern. The Tag names a device in gg, and LowSpeed is toggled
        /// against LowSpeedFlagState.
        /// </summary>
        private void OtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a Grid, and the cast throws for any other element.
                Grid grid = (Grid)sender;
                string Title = grid.Tag.ToString();
                Device d = gg.listDevices.Where(t => t.Title == Title).FirstOrDefault();

                string outputAddress = d.IO_Address;

                string inputV = "";

                switch (Title)
                {
                    case "Fan_01":
                    case "Fan_02":
                    case "Fan_03": break;

                    //慢速
                    case "LowSpeed":
                        // Example: LowSpeed last read "1", so Value is true and the click writes
                        // "0".
                        inputV = LowSpeedFlagState.Value ? "0" : "1";
                        break;
                }

                fpOtherValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { outputAddress, inputV } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// Nothing runs on completion. The displayed state follows the polled read-back, not the
        /// write.
        /// </summary>
        private void fpOtherValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// Starts or stops one bucket's run output from its grid. The Tag names a Run_nn device in
        /// gg. The group must also hold devices titled AreaNo and BucketNo, because their addresses
        /// are looked up first. If either is missing, the lookup throws into the catch before
        /// anything is written.
        /// </summary>
        private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string Address_Stir = "";
                Grid grid = (Grid)sender;
                string Title = grid.Tag.ToString();

                // The output address comes from the Title in the Tag. An unknown Tag throws here.
                string outputAddress = gg.listDevices.Where(t => t.Title == Title).FirstOrDefault().IO_Address;

                string inputV = "0";

                string Addr_AreaNo = gg.listDevices.Where(t => t.Title == "AreaNo").FirstOrDefault().IO_Address;
                int AreaNo = 0;

                string Addr_BucketNo = gg.listDevices.Where(t => t.Title == "BucketNo").FirstOrDefault().IO_Address;
                int BucketNo = 0;

                // Every case takes the same steps for its bucket. It refuses a start while another
                // run is counted, picks the toggled value, reads the bucket's AreaNo and
                // PLCBucketNo, and finds the Stir_nn address of the same bucket.
                switch (Title)
                {
                    #region 螺旋运行
                    case "Run_01":
                        // The interlock applies only to starting. Example: clicking Run_01 while
                        // NO_01 reads stopped and GetRunStateTrueCount returns 1 shows the message
                        // and returns. Clicking Run_03 while NO_03 reads running sends a stop,
                        // whatever the count.
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        // The value is the opposite of the last polled RunSignal, which can be up
                        // to about a second old.
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        // The Stir address is used only when stopping. Even so, a missing Stir_nn
                        // device throws here for a start as well.
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_01").FirstOrDefault().IO_Address;
                        break;

                    case "Run_02":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_02").FirstOrDefault().IO_Address;
                        break;

                    case "Run_03":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_03").FirstOrDefault().IO_Address;
                        break;

                    case "Run_04":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_04").FirstOrDefault().IO_Address;
                        break;

                    case "Run_05":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_05").FirstOrDefault().IO_Address;
                        break;

                    case "Run_06":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_06").FirstOrDefault().IO_Address;
                        break;

                    case "Run_07":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_07").FirstOrDefault().IO_Address;
                        break;

                    case "Run_08":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_08").FirstOrDefault().IO_Address;
                        break;

                    case "Run_09":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_09").FirstOrDefault().IO_Address;
                        break;

                    case "Run_10":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_10").FirstOrDefault().IO_Address;
                        break;

                    case "Run_11":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_11").FirstOrDefault().IO_Address;
                        break;

                    case "Run_12":
                        if (!BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal && (BucketRealValue.GetRunStateTrueCount() > 0))
                        {
                            MessageBox.Show("其它螺旋已启动");
                            return;
                        }
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal ? "0" : "1";
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        BucketNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        Address_Stir = gg.listDevices.Where(t => t.Title == "Stir_12").FirstOrDefault().IO_Address;
                        break;
                        #endregion 螺旋运行
                }

                //如果选择关闭，同时关闭震动
                if (inputV == "0")
                {
                    // A stop writes both the run output and the same bucket's Stir output as "0"
                    // in one call. For example, stopping Run_05 sends {Run_05 address, "0"} and
                    // {Stir_05 address, "0"}.
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { outputAddress, inputV }, { Address_Stir, "0" } });
                }
                else
                {
                    // A start sends only the run output and leaves the Stir output as it is.
                    fpRunSignalWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { outputAddress, inputV } });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// The try block is empty, so the catch never runs and nothing happens on completion.
        /// </summary>
        private void fpRunSignalWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// Opens or closes one bucket's suction valve. Opening is refused while
        /// GetSuctionValveStateTrueCount, given the bucket's GetFanNo, counts any valve for that
        /// fan. Closing is always sent. The write also carries the bucket's AreaNo and PLCBucketNo
        /// to the AreaNo and BucketNo registers.
        /// </summary>
        private void Suction_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grid = (Grid)sender;
                string Title = grid.Tag.ToString();

                // The Tag must name a SuctionValve_nn device in gg. An unknown Tag throws here
                // into the catch.
                string outputAddress = gg.listDevices.Where(t => t.Title == Title).FirstOrDefault().IO_Address;

                // A missing AreaNo or BucketNo device throws here, and nothing is written.
                string Addr_AreaNo = gg.listDevices.Where(t => t.Title == "AreaNo").FirstOrDefault().IO_Address;
                int AreaNo = 0;

                string Addr_BucketNo = gg.listDevices.Where(t => t.Title == "BucketNo").FirstOrDefault().IO_Address;
                int BucketNo1 = 0;

                string inputV = "0";
                bool HaveActive = false;

                // Each case reads the same four values for bucket NO_nn: the toggled value, the
                // fan conflict, AreaNo and PLCBucketNo.
                switch (Title)
                {
                    case "SuctionValve_01":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_01.SuctionValveSignal ? "0" : "1";
                        // HaveActive is computed for a close as well, but it matters only when
                        // inputV is "1".
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_01.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_01.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_01.PLCBucketNo;
                        break;

                    case "SuctionValve_02":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_02.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_02.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_02.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_02.PLCBucketNo;
                        break;

                    case "SuctionValve_03":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_03.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_03.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_03.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_03.PLCBucketNo;
                        break;

                    case "SuctionValve_04":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_04.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_04.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_04.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_04.PLCBucketNo;
                        break;

                    case "SuctionValve_05":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_05.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_05.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_05.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_05.PLCBucketNo;
                        break;

                    case "SuctionValve_06":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_06.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_06.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_06.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_06.PLCBucketNo;
                        break;

                    case "SuctionValve_07":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_07.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_07.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_07.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_07.PLCBucketNo;
                        break;

                    case "SuctionValve_08":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_08.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_08.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_08.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_08.PLCBucketNo;
                        break;

                    case "SuctionValve_09":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_09.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_09.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_09.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_09.PLCBucketNo;
                        break;

                    case "SuctionValve_10":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_10.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_10.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_10.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_10.PLCBucketNo;
                        break;

                    case "SuctionValve_11":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_11.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_11.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_11.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_11.PLCBucketNo;
                        break;

                    case "SuctionValve_12":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_12.SuctionValveSignal ? "0" : "1";
                        HaveActive = BucketRealValue.GetSuctionValveStateTrueCount(BucketRealValue.BucketRealTimeValueNotify_NO_12.GetFanNo()) > 0;
                        AreaNo = BucketRealValue.BucketRealTimeValueNotify_NO_12.AreaNo;
                        BucketNo1 = BucketRealValue.BucketRealTimeValueNotify_NO_12.PLCBucketNo;
                        break;
                }

                // Example: NO_04 reads closed and another valve on the same fan is counted. inputV
                // is "1" and HaveActive is true, so the message is shown and no write happens.
                if ((inputV == "1") && HaveActive)
                {
                    // The message text is looked up as the application resource keyed A595.
                    string s = AutoWeighingSystem.App.Current.FindResource("A595") == null ? "请先关闭同一风机其他启动的吸风阀" : AutoWeighingSystem.App.Current.FindResource("A595").ToString();

                    MessageBox.Show(s);
                    return;
                }

                // Sends three pairs in one call, with the area number and bucket number ahead of
                // the valve output. Both numbers pass through Function.Convert10To16 with 4 as the
                // second argument. They are the values UpdateAreaNoAndPLCBucketNo stored, or
                // whatever the bucket object held if no row matched.
                fpSuctionValveWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { Addr_AreaNo, new Function().Convert10To16(AreaNo, 4), }, { Addr_BucketNo, new Function().Convert10To16(BucketNo1, 4), }, { outputAddress, inputV } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        /// <summary>
        /// Nothing runs on completion. The valve flag changes only when the next poll reads it
        /// back.
        /// </summary>
        private void fpSuctionValveWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// Turns one bucket's Stir output on or off. Turning it on needs the same bucket's last
        /// polled RunSignal to be true, while turning it off is always sent. Example: for Stir_02
        /// with NO_02 not running and vibration off, inputV is "1" and HaveActive is false, so the
        /// message is shown and nothing is written.
        /// </summary>
        private void Vibration_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grid = (Grid)sender;
                string Title = grid.Tag.ToString();

                // The Tag must name a device in gg. An unknown Tag throws here into the catch.
                string outputAddress = gg.listDevices.Where(t => t.Title == Title).FirstOrDefault().IO_Address;

                string inputV = "0";
                bool HaveActive = false;

                switch (Title)
                {
                    case "Stir_01":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_01.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_01.RunSignal;
                        break;

                    case "Stir_02":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_02.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_02.RunSignal;
                        break;

                    case "Stir_03":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_03.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_03.RunSignal;
                        break;

                    case "Stir_04":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_04.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_04.RunSignal;
                        break;

                    case "Stir_05":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_05.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_05.RunSignal;
                        break;

                    case "Stir_06":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_06.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_06.RunSignal;
                        break;

                    case "Stir_07":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_07.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_07.RunSignal;
                        break;

                    case "Stir_08":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_08.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_08.RunSignal;
                        break;

                    case "Stir_09":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_09.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_09.RunSignal;
                        break;

                    case "Stir_10":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_10.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_10.RunSignal;
                        break;

                    case "Stir_11":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_11.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_11.RunSignal;
                        break;

                    case "Stir_12":
                        inputV = BucketRealValue.BucketRealTimeValueNotify_NO_12.VibrationSignal ? "0" : "1";
                        HaveActive = BucketRealValue.BucketRealTimeValueNotify_NO_12.RunSignal;
                        break;
                }

                if (inputV == "1")
                {
                    if (!HaveActive)
                    {
                        // The message text is looked up as the application resource keyed A593.
                        string s = AutoWeighingSystem.App.Current.FindResource("A593") == null ? "请选启动螺旋" : AutoWeighingSystem.App.Current.FindResource("A593").ToString();

                        MessageBox.Show(s);
                        return;
                    }
                }

                // Only the Stir output is written, and the run output is left untouched.
                fpVibrationWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, new string[,] { { outputAddress, inputV } });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        private void fpVibrationWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// Writes "0" to every address in gg in one call, including the area and bucket number
        /// registers if they are in the group. It does nothing when gg is null or empty. It leaves
        /// the HelixSuctionSetting points alone and keeps polling running. Unloaded and Dispose do
        /// not call it.
        /// </summary>
        public void OffButtonStatus()
        {
            try
            {
                if (gg != null && gg.listDevices.Count > 0)
                {
                    // Rows follow list order. For three devices, p holds {addr1, "0"}, {addr2,
                    // "0"} and {addr3, "0"}.
                    string[,] p = new string[gg.listDevices.Count, 2];
                    int i = 0;
                    foreach (Device d in gg.listDevices)
                    {
                        p[i, 0] = d.IO_Address;
                        p[i, 1] = "0";
                        i++;
                    }
                    // The result is not checked here. The next poll shows which outputs read back
                    // as 0.
                    fpOffButtonStatusWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.CommandType2, p);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, with no message to the operator.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.WPF);
            }
        }

        private void fpOffButtonStatusWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Back in the visual tree after Unloaded: both polling loops start again.
            if (isRead) return;
            // Example: the constructor starts both loops with generation 0, and Unloaded then
            // clears isRead. If Loaded comes back within the one-second pause, this raises
            // readGeneration to 1. The old loops, still sleeping, compare 0 against 1 and end
            // instead of running beside the new pair.
            readGeneration++;
            // Each group's addresses are taken again from its device list. A null group, left by a
            // failed InitLoad, means that loop is not restarted. ReadButtonStatus sets isRead back
            // to true.
            if (gg != null) ReadButtonStatus(gg.listDevices.Select(d => d.IO_Address).ToArray());
            if (gHelixSuctionSetting != null) ReadHelixSuctionSetting(gHelixSuctionSetting.listDevices.Select(d => d.IO_Address).ToArray());
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only stops polling, until Loaded starts it again. Outputs are not reset here;
            // OffButtonStatus has to be called for that.
            isRead = false;
        }

        /// <summary>
        /// Only clears isRead, so both loops end after their current pause. readGeneration is
        /// unchanged, so a later Loaded would start them again.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
