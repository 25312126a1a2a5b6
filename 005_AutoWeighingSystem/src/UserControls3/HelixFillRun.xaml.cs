/*
 * Shows and controls the two helix feeder lines, M and A, against one PLC device service. It
 * mirrors the bucket layout, the fan and bucket switches, the level and pause signals and the
 * suction state into notify objects bound to GridM, GridA and GridTank. At construction, one block
 * read of the suction-setting group decides which buckets each row shows. Its handler then loads
 * channel rows from the database to attach tank and material numbers to the buckets and to lay out
 * the tank list. Two background loops poll the run and state groups once a second, and their
 * handlers update the notify objects on the UI thread. Click handlers write toggled values back to
 * the PLC; Loaded and Unloaded start and stop the loops through the shared isRead flag and
 * readGeneration counter.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// HelixFillRun.xaml 的交互逻辑
    /// </summary>
    public partial class HelixFillRun : UserControl
    {
        /// <summary>
        /// Source of the machine's channel rows. GetMachineChannels is called once, from the
        /// suction-setting handler, to attach tank, material, PLC bucket and area numbers to the
        /// buckets and to fill the tank list.
        /// </summary>
        private AutoScale.BLL.AWS.B_TanksConfig btc = new AutoScale.BLL.AWS.B_TanksConfig();
        /// <summary>
        /// Point groups of the device service. Each device gives an IO_Address plus a Name and
        /// Title that the handlers switch on. They are set once in the constructor and then read
        /// both on the UI thread and on the polling threads.
        /// </summary>
        private Group gHelixSuctionSetting;
        private Group gHelixFillRun;
        private Group gHelixFillRunState;
        /// <summary>
        /// Resolved during field initialisation, before the constructor body runs. The constructor
        /// dereferences it at once, so a device service named "Scale01" must exist or construction
        /// throws. Its IP, Port and StationNo address every read and write in this control.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// Notify object for the M line, bound to GridM. It holds twelve bucket slots
        /// (BucketSettingNotify_01 to _12), three fan switches, pause flags and suction states.
        /// Several methods walk its public properties by reflection to reach the bucket slots.
        /// </summary>
        private FeederSettingNotify MFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// Same shape for the A line, bound to GridA. Every M-side rule holds here with the AS/AF
        /// device names and channel type 2.
        /// </summary>
        private FeederSettingNotify AFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// Each purpose has its own protocol object, so each completion event reaches only the
        /// handler wired to it in the constructor. There are two fan writers, two bucket writers,
        /// and one reader for each of the three point groups.
        /// </summary>
        private DeviceService.FatekProtocol fpMSFanWrite;
        private DeviceService.FatekProtocol fpASFanWrite;
        private DeviceService.FatekProtocol fpMSBucketWrite;
        private DeviceService.FatekProtocol fpASBucketWrite;
        private DeviceService.FatekProtocol fpReadHelixSuctionSetting;
        private DeviceService.FatekProtocol fpReadHelixFillRun;
        private DeviceService.FatekProtocol fpReadHelixFillRunState;
        /// <summary>
        /// True while the polling loops should keep running. Each loop starter sets it, and
        /// Unloaded clears it. Loaded reads it so that it does not start a second pair of loops.
        /// </summary>
        private bool isRead = false;
        /// <summary>
        /// Raised by Loaded before it starts the loops again, so loops of an earlier start end.
        /// </summary>
        private int readGeneration = 0;
        /// <summary>
        /// Bucket number reported for each of the three suction channels of the M line; the index
        /// is the channel number minus one. Every entry is 0 until the first state read fills it.
        /// </summary>
        private int[] MSuctionBucketNo = new int[3];
        /// <summary>
        /// A-line counterpart, filled from the ASuctionBucketNo01 to 03 points.
        /// </summary>
        private int[] ASuctionBucketNo = new int[3];
        /// <summary>
        /// Tank list bound to GridTank. Each public property is treated as a TankNotify entry:
        /// entries are matched by IndexNo when the list is laid out, and by TankNo when a tank is
        /// marked running.
        /// </summary>
        private ArrTankNotify ArrTankNotify = new ArrTankNotify();

        /// <summary>
        /// Looks up the three point groups, creates the protocol objects and wires each to its
        /// handler, then calls InitLoaded. The wiring must come first, because InitLoaded issues
        /// reads whose results are delivered to these handlers.
        /// </summary>
        public HelixFillRun()
        {
            InitializeComponent();
            // FirstOrDefault yields null for a missing group. That null surfaces as an exception
            // in InitLoaded or in a handler, where it is logged or shown.
            gHelixSuctionSetting = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting").FirstOrDefault();
            gHelixFillRun = ds.listGroups.Where(d => d.Name == "HelixFillRun").FirstOrDefault();
            gHelixFillRunState = ds.listGroups.Where(d => d.Name == "HelixFillRunState").FirstOrDefault();
            fpMSFanWrite = new DeviceService.FatekProtocol();
            fpMSFanWrite.WriteMixedDataComplete += new PLCRespondHandler(fpMSFanWrite_WriteMixedDataComplete);
            fpASFanWrite = new DeviceService.FatekProtocol();
            fpASFanWrite.WriteMixedDataComplete += new PLCRespondHandler(fpASFanWrite_WriteMixedDataComplete);
            fpMSBucketWrite = new DeviceService.FatekProtocol();
            fpMSBucketWrite.WriteMixedDataComplete += new PLCRespondHandler(fpMSBucketWrite_WriteMixedDataComplete);
            fpASBucketWrite = new DeviceService.FatekProtocol();
            fpASBucketWrite.WriteMixedDataComplete += new PLCRespondHandler(fpASBucketWrite_WriteMixedDataComplete);
            fpReadHelixSuctionSetting = new DeviceService.FatekProtocol();
            fpReadHelixSuctionSetting.ReadMixedDataComplete += new PLCRespondHandler(fpReadHelixSuctionSetting_ReadMixedDataComplete);
            fpReadHelixFillRun = new DeviceService.FatekProtocol();
            fpReadHelixFillRun.ReadMixedDataComplete += new PLCRespondHandler(fpReadHelixFillRun_ReadMixedDataComplete);
            fpReadHelixFillRunState = new DeviceService.FatekProtocol();
            fpReadHelixFillRunState.ReadMixedDataComplete += new PLCRespondHandler(fpReadHelixFillRunState_ReadMixedDataComplete);
            // Called last, once every completion handler is attached.
            InitLoaded();
        }

        /// <summary>
        /// Sets fixed values on both notify objects and binds them to the grids. It then issues the
        /// one-shot suction-setting read and starts the two polling loops, in that order. An
        /// exception, such as a missing group, is logged and skips the remaining steps. If that
        /// happens before the first loop starts, isRead stays false, so a later Loaded still starts
        /// the loops.
        /// </summary>
        private void InitLoaded()
        {
            try
            {
                // Fixed client handles and fill numbers for the three fans of each line, written
                // before the objects become DataContexts.
                MFeederSettingNotify.ClientHandle_1 = 41;
                MFeederSettingNotify.ClientHandle_2 = 42;
                MFeederSettingNotify.ClientHandle_3 = 43;
                MFeederSettingNotify.FillNo_1 = 1;
                MFeederSettingNotify.FillNo_2 = 2;
                MFeederSettingNotify.FillNo_3 = 3;
                AFeederSettingNotify.ClientHandle_1 = 51;
                AFeederSettingNotify.ClientHandle_2 = 52;
                AFeederSettingNotify.ClientHandle_3 = 53;
                AFeederSettingNotify.FillNo_1 = 1;
                AFeederSettingNotify.FillNo_2 = 2;
                AFeederSettingNotify.FillNo_3 = 3;
                // From here on the grids read these objects. Later changes come only from the read
                // handlers, which run on the UI thread through the Dispatcher.
                GridM.DataContext = MFeederSettingNotify;
                GridA.DataContext = AFeederSettingNotify;
                GridTank.DataContext = ArrTankNotify;
                //读取供料器单斗编号
                List<string> listHelixSuctionSetting = new List<string>();
                // Every address in the suction-setting group goes into a single block read, done
                // only this once. Its handler decides which buckets are shown.
                foreach (var item in gHelixSuctionSetting.listDevices)
                {
                    listHelixSuctionSetting.Add(item.IO_Address);
                }
                string[] strArr = listHelixSuctionSetting.ToArray();
                ReadHelixSuctionSetting(strArr);
                //读取供料器控制信号
                List<string> listHelixFillRun = new List<string>();
                foreach (var item in gHelixFillRun.listDevices)
                {
                    // Only addresses beginning with "M" are polled, so other devices of this group
                    // never reach the run handler.
                    if (item.IO_Address.StartsWith("M"))
                        listHelixFillRun.Add(item.IO_Address);
                }
                string[] strArrR = listHelixFillRun.ToArray();
                ReadHelixFillRunStatus(strArrR);
                //读取供料器状态
                List<string> listHelixFillRunState = new List<string>();
                // The state group is polled in full, bit and numeric points alike. Its handler
                // tells them apart by device Name.
                foreach (var item in gHelixFillRunState.listDevices)
                {
                    listHelixFillRunState.Add(item.IO_Address);
                }
                string[] strArrS = listHelixFillRunState.ToArray();
                // isRead is already true from the previous call, and both loops capture the same
                // generation value.
                ReadHelixFillRunStateStatus(strArrS);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Issues one block read of the given addresses; the result arrives in
        /// fpReadHelixSuctionSetting_ReadMixedDataComplete. A non-numeric Port makes int.Parse
        /// throw, which is logged, and no read is sent.
        /// </summary>
        private void ReadHelixSuctionSetting(string[] DeviceArrs)
        {
            try
            {
                fpReadHelixSuctionSetting.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Read, DeviceArrs);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Builds the bucket layout from the suction-setting read. For each of the three rows per
        /// line, it fills bucket slots in name order from the devices whose value is "1" and
        /// collapses rows with none. It then sizes the M and A sections by their visible row
        /// counts, loads the channel rows and lays out the tank list. Only the constructor triggers
        /// this read, so the layout stays as first read for the life of the control.
        /// </summary>
        private void fpReadHelixSuctionSetting_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Invoke runs the body on the UI thread and waits for it, since the body changes
                // grid row heights and bound objects. An exception inside it comes back here and
                // is shown in a message box.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    #region MSuction供料器单斗编号
                    // r is the next slot (1 to 4) within the current row. h and a count the
                    // visible rows of the M and A sections; each starts at three and drops by one
                    // per empty row.
                    int r = 1;
                    int h = 3;
                    int a = 3;
                    // Example: devices named MS-1-2, MS-1-5 and MS-1-7 with values 1, 0 and 1.
                    // Slot 1 gets bucket number 2, slot 2 gets bucket number 7, r ends at 3, and
                    // the row is kept. The order is string order of the whole name, so a name
                    // ending in -10 comes before one ending in -2.
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("MS-1")).OrderBy(d => d.Name))
                    {
                        // Only a point returned for this exact address with the value "1" counts.
                        // A missing address or any other value leaves the slot unfilled and does
                        // not advance r.
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            // Each row has slots 1 to 4. A fifth active device still advances r
                            // but matches no case, so it is not placed.
                            switch (r)
                            {
                                case 1:
                                    // The bucket number is the text after the last "-" in the
                                    // device name; non-numeric text makes int.Parse throw and ends
                                    // the whole handler. Row one fills BucketSettingNotify_01 to
                                    // _04, row two fills _05 to _08 and row three fills _09 to
                                    // _12.
                                    MFeederSettingNotify.BucketSettingNotify_01.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;
                                    break;
                                case 2:
                                    MFeederSettingNotify.BucketSettingNotify_02.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;
                                    break;
                                case 3:
                                    MFeederSettingNotify.BucketSettingNotify_03.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;
                                    break;
                                case 4:
                                    MFeederSettingNotify.BucketSettingNotify_04.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    // If r is still 1, no device of this row read "1". The row's height is set to
                    // zero and h drops by one.
                    if (r == 1)
                    {
                        GridM.RowDefinitions[0].Height = new GridLength(0);
                        h--;
                    }
                    r = 1;
                    // Second M row, filling slots 5 to 8 by the same rules.
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("MS-2")).OrderBy(d => d.Name))
                    {
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            switch (r)
                            {
                                case 1:
                                    MFeederSettingNotify.BucketSettingNotify_05.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;
                                    break;
                                case 2:
                                    MFeederSettingNotify.BucketSettingNotify_06.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                    break;
                                case 3:
                                    MFeederSettingNotify.BucketSettingNotify_07.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                    break;
                                case 4:
                                    MFeederSettingNotify.BucketSettingNotify_08.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    if (r == 1)
                    {
                        GridM.RowDefinitions[1].Height = new GridLength(0);
                        h--;
                    }
                    r = 1;
                    // Third M row, filling slots 9 to 12.
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("MS-3")).OrderBy(d => d.Name))
                    {
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            switch (r)
                            {
                                case 1:
                                    MFeederSettingNotify.BucketSettingNotify_09.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                    break;
                                case 2:
                                    MFeederSettingNotify.BucketSettingNotify_10.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                    break;
                                case 3:
                                    MFeederSettingNotify.BucketSettingNotify_11.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                    break;
                                case 4:
                                    MFeederSettingNotify.BucketSettingNotify_12.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    MFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    if (r == 1)
                    {
                        GridM.RowDefinitions[2].Height = new GridLength(0);
                        h--;
                    }
                    #endregion
                    // r is reset before the A rows. These follow the same rules with the names
                    // AS-1 to AS-3 and write to AFeederSettingNotify.
                    r = 1;
                    #region ASuction供料器单斗编号
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("AS-1")).OrderBy(d => d.Name))
                    {
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            switch (r)
                            {
                                case 1:
                                    AFeederSettingNotify.BucketSettingNotify_01.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_01.ShowBucket = false;
                                    break;
                                case 2:
                                    AFeederSettingNotify.BucketSettingNotify_02.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_02.ShowBucket = false;
                                    break;
                                case 3:
                                    AFeederSettingNotify.BucketSettingNotify_03.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_03.ShowBucket = false;
                                    break;
                                case 4:
                                    AFeederSettingNotify.BucketSettingNotify_04.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_04.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    // An empty A row collapses and lowers a, just as on the M side.
                    if (r == 1)
                    {
                        GridA.RowDefinitions[0].Height = new GridLength(0);
                        a--;
                    }
                    r = 1;
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("AS-2")).OrderBy(d => d.Name))
                    {
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            switch (r)
                            {
                                case 1:
                                    AFeederSettingNotify.BucketSettingNotify_05.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_05.ShowBucket = false;
                                    break;
                                case 2:
                                    AFeederSettingNotify.BucketSettingNotify_06.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_06.ShowBucket = false;
                                    break;
                                case 3:
                                    AFeederSettingNotify.BucketSettingNotify_07.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_07.ShowBucket = false;
                                    break;
                                case 4:
                                    AFeederSettingNotify.BucketSettingNotify_08.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_08.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    if (r == 1)
                    {
                        GridA.RowDefinitions[1].Height = new GridLength(0);
                        a--;
                    }
                    r = 1;
                    foreach (var item in gHelixSuctionSetting.listDevices.Where(d => d.Name.Contains("AS-3")).OrderBy(d => d.Name))
                    {
                        var blList = pointValue.Where(p => p.Key == item.IO_Address && p.Value.ToString() == "1").ToList();
                        if (blList != null && blList.Count > 0)
                        {
                            switch (r)
                            {
                                case 1:
                                    AFeederSettingNotify.BucketSettingNotify_09.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_09.ShowBucket = false;
                                    break;
                                case 2:
                                    AFeederSettingNotify.BucketSettingNotify_10.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_10.ShowBucket = false;
                                    break;
                                case 3:
                                    AFeederSettingNotify.BucketSettingNotify_11.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_11.ShowBucket = false;
                                    break;
                                case 4:
                                    AFeederSettingNotify.BucketSettingNotify_12.BucketNo = int.Parse(item.Name.Substring(item.Name.LastIndexOf("-") + 1));
                                    AFeederSettingNotify.BucketSettingNotify_12.ShowBucket = false;
                                    break;
                            }
                            r++;
                        }
                    }
                    if (r == 1)
                    {
                        GridA.RowDefinitions[2].Height = new GridLength(0);
                        a--;
                    }
                    #endregion
                    // The M and A sections get star heights equal to their visible row counts. For
                    // example, h = 2 and a = 3 share the space 2 : 3, and a count of 0 gives that
                    // section zero height.
                    GridBody.RowDefinitions[1].Height = new GridLength(h, GridUnitType.Star);
                    GridBody.RowDefinitions[2].Height = new GridLength(a, GridUnitType.Star);
                    // This local ds is the DataSet of channel rows and hides the device-service
                    // field inside the lambda. MachineID must parse as an int, or the handler ends
                    // in a message box.
                    DataSet ds = btc.GetMachineChannels(int.Parse(Common.Mtd.MachineID));
                    // Must follow the slot filling above, because ShowBucektMS matches rows to
                    // buckets by the BucketNo values just assigned.
                    ShowBucektMS(ds);
                    // ArrScale lists the channel types whose tanks are shown: 1 for the M line and
                    // 2 for the A line, the same codes ShowBucektMS uses. A line with no visible
                    // rows is left out. When neither line has a visible row, type 1 is used.
                    int[] ArrScale;
                    if (h > 0 && a > 0)
                    {
                        ArrScale = new int[2] { 1, 2 };
                    }
                    else if (h > 0)
                    {
                        ArrScale = new int[1] { 1 };
                    }
                    else if (a > 0)
                    {
                        ArrScale = new int[1] { 2 };
                    }
                    else
                    {
                        ArrScale = new int[1] { 1 };
                    }
                    if (ArrScale.Count() > 0)
                    {
                        // The tank layout uses the same DataSet as the bucket data. Row order
                        // decides which tank entry each row fills.
                        ShowTanksMS(ds, ArrScale);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Errors on this path are shown to the user, not logged.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts a thread-pool loop that block-reads the given run addresses once a second; each
        /// result reaches fpReadHelixFillRun_ReadMixedDataComplete. The loop ends when isRead turns
        /// false or when readGeneration moves past the value captured here.
        /// </summary>
        private void ReadHelixFillRunStatus(string[] strArr)
        {
            try
            {
                // Set on the calling thread before the task starts. A Loaded that follows at once
                // therefore already sees the loops as running and does not start another pair.
                isRead = true;
                // Captured once per loop. Example: the constructor's loops capture 0. After
                // Unloaded and a new Loaded the counter is 1, so an old loop that was still
                // sleeping exits at its next check, even though isRead is true again.
                int generation = readGeneration;
                System.Threading.Tasks.Task task = new Task(() =>
                {
                    try
                    {
                        // Checked once per pass, before the read. A loop therefore stops within
                        // one pass, about a second, after the flag or the generation changes.
                        while (isRead && generation == readGeneration)
                        {
                            try
                            {
                                // The same captured address array is sent on every pass.
                                fpReadHelixFillRun.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Read, strArr);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
                            }
                            // One read per second per loop. A failed read is logged and polling
                            // goes on.
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                task.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies one run-group read. For each returned point it finds the first device with that
        /// address and uses the device's Name to update either a bucket switch (MS/AS) or a fan
        /// switch (MF/AF) of the matching line. Names not listed are ignored. A Title that is not
        /// an integer makes int.Parse throw and ends the pass in a message box.
        /// </summary>
        private void fpReadHelixFillRun_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // Each pass compares every returned point with every device of the group. The
                    // break at the match makes the first device with a given address the only one
                    // used.
                    foreach (var item in pointValue)
                    {
                        foreach (var item1 in gHelixFillRun.listDevices)
                        {
                            if (item.Key == item1.IO_Address)
                            {
                                switch (item1.Name)
                                {
                                    case "MS":
                                        // For MS and AS the Title is the bucket number.
                                        // ShowBucektState sets that bucket's BucketSetting, with
                                        // "1" meaning true.
                                        ShowBucektState(true, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false);
                                        break;
                                    case "AS":
                                        ShowBucektState(false, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false);
                                        break;
                                    case "MF":
                                        // Title "1" to "3" selects fan switch 1 to 3, and other
                                        // titles change nothing. These are the flags that
                                        // MccPump_ccClick and AccPump_ccClick invert when they
                                        // write.
                                        if (item1.Title == "1")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_1 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        else if (item1.Title == "2")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_2 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        else if (item1.Title == "3")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_3 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        break;
                                    case "AF":
                                        if (item1.Title == "1")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_1 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        else if (item1.Title == "2")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_2 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        else if (item1.Title == "3")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_3 = item.Value.ToString() == "1" ? true : false;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // Stops at the first device with this address.
                                break;
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Second polling loop, for the state group; its results go to
        /// fpReadHelixFillRunState_ReadMixedDataComplete. It shares isRead and the generation value
        /// with the run loop, so one Unloaded stops both loops.
        /// </summary>
        private void ReadHelixFillRunStateStatus(string[] strArr)
        {
            try
            {
                isRead = true;
                int generation = readGeneration;
                System.Threading.Tasks.Task task = new Task(() =>
                {
                    try
                    {
                        while (isRead && generation == readGeneration)
                        {
                            try
                            {
                                fpReadHelixFillRunState.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Read, strArr);
                            }
                            catch (Exception ex)
                            {
                                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
                            }
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                task.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies one state-group read on the UI thread, switching on device Name. Level bits go
        /// to ShowBucektLevel, and pause bits and suction states go to the per-fan fields. Suction
        /// bucket numbers go to the arrays that drive ShowBucketSuctionState. For bit points "1"
        /// means true; numeric points go through Convert16To10.
        /// </summary>
        private void fpReadHelixFillRunState_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var item in pointValue)
                    {
                        foreach (var item1 in gHelixFillRunState.listDevices)
                        {
                            if (item.Key == item1.IO_Address)
                            {
                                switch (item1.Name)
                                {
                                    // The H and L names carry the high and low level bits. The
                                    // Title is the bucket number, and the leading M or A picks the
                                    // line.
                                    case "MSH":
                                        ShowBucektLevel(true, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false, true);
                                        break;
                                    case "MSL":
                                        ShowBucektLevel(true, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false, false);
                                        break;
                                    case "ASH":
                                        ShowBucektLevel(false, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false, true);
                                        break;
                                    case "ASL":
                                        ShowBucektLevel(false, int.Parse(item1.Title), item.Value.ToString() == "1" ? true : false, false);
                                        break;
                                    // Pause bits for fans 1 to 3 of each line; any value other
                                    // than "1" reads as false.
                                    case "MFPause01":
                                        this.MFeederSettingNotify.Pause_1 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MFPause02":
                                        this.MFeederSettingNotify.Pause_2 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "MFPause03":
                                        this.MFeederSettingNotify.Pause_3 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AFPause01":
                                        this.AFeederSettingNotify.Pause_1 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AFPause02":
                                        this.AFeederSettingNotify.Pause_2 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    case "AFPause03":
                                        this.AFeederSettingNotify.Pause_3 = item.Value.ToString() == "1" ? true : false;
                                        break;
                                    // Suction state of M fans 1 to 3, stored as the int returned
                                    // by Convert16To10.
                                    case "MSuctionState01":
                                        this.MFeederSettingNotify.SuctionState_1 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    case "MSuctionState02":
                                        this.MFeederSettingNotify.SuctionState_2 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    case "MSuctionState03":
                                        this.MFeederSettingNotify.SuctionState_3 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    // Each suction bucket number point stores its slot and then
                                    // recomputes the draw flag of every bucket on that line. A
                                    // read carrying all three points therefore runs three full
                                    // passes.
                                    case "MSuctionBucketNo01":
                                        if (MSuctionBucketNo.Count() > 0)
                                        {
                                            this.MSuctionBucketNo[0] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(true);
                                        }
                                        break;
                                    case "MSuctionBucketNo02":
                                        if (MSuctionBucketNo.Count() > 1)
                                        {
                                            this.MSuctionBucketNo[1] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(true);
                                        }
                                        break;
                                    case "MSuctionBucketNo03":
                                        if (MSuctionBucketNo.Count() > 2)
                                        {
                                            this.MSuctionBucketNo[2] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(true);
                                        }
                                        break;
                                    // A-line suction states, handled like the M ones.
                                    case "ASuctionState01":
                                        this.AFeederSettingNotify.SuctionState_1 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    case "ASuctionState02":
                                        this.AFeederSettingNotify.SuctionState_2 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    case "ASuctionState03":
                                        this.AFeederSettingNotify.SuctionState_3 = Common.Function.GetIns().Convert16To10(item.Value);
                                        break;
                                    // A-line suction bucket numbers; each point triggers
                                    // ShowBucketSuctionState(false).
                                    case "ASuctionBucketNo01":
                                        if (ASuctionBucketNo.Count() > 0)
                                        {
                                            this.ASuctionBucketNo[0] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(false);
                                        }
                                        break;
                                    case "ASuctionBucketNo02":
                                        if (ASuctionBucketNo.Count() > 1)
                                        {
                                            this.ASuctionBucketNo[1] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(false);
                                        }
                                        break;
                                    case "ASuctionBucketNo03":
                                        if (ASuctionBucketNo.Count() > 2)
                                        {
                                            this.ASuctionBucketNo[2] = Common.Function.GetIns().Convert16To10(item.Value);
                                            ShowBucketSuctionState(false);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // Stops at the first device with this address.
                                break;
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Marks which buckets of one line are drawing (the M line when M is true). A bucket draws
        /// when the suction channel of its fan reports its BucketNo. The result is copied to the
        /// tank with the same TankNo, as MRuning or ARuning. Any exception is logged and ends the
        /// pass, so later buckets keep their previous flags.
        /// </summary>
        private void ShowBucketSuctionState(bool M)
        {
            try
            {
                Type FeederSettingNotify;
                if (M)
                {
                    FeederSettingNotify = MFeederSettingNotify.GetType();
                }
                else
                {
                    FeederSettingNotify = AFeederSettingNotify.GetType();
                }
                // GetProperties returns every public property, non-bucket ones included; the
                // runtime type name test below filters them. A property whose value is null throws
                // at GetType and ends the pass.
                PropertyInfo[] BucketSettingNotifyArr = FeederSettingNotify.GetProperties();
                BucketSettingNotify bsn = null;

                // The tank properties are fetched once and then scanned for each bucket.
                Type r_ArrTankNotify = ArrTankNotify.GetType();
                PropertyInfo[] r_TankNotifyArr = r_ArrTankNotify.GetProperties();
                TankNotify tn = null;

                foreach (PropertyInfo r_BucketSettingNotify in BucketSettingNotifyArr)
                {
                    if (r_BucketSettingNotify != null)
                    {
                        object o_BucketSettingNotify;
                        if (M)
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.MFeederSettingNotify, null);
                        }
                        else
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.AFeederSettingNotify, null);
                        }
                        if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                        {
                            bsn = null;
                            bsn = (BucketSettingNotify)o_BucketSettingNotify;
                            if (bsn != null)
                            {
                                if (M)
                                {
                                    // FanNo selects the suction channel. Example: with
                                    // MSuctionBucketNo = {5, 0, 0}, a bucket with FanNo 1 and
                                    // BucketNo 5 draws. A bucket with FanNo 2 and BucketNo 5 does
                                    // not, since slot 2 holds 0.
                                    switch (bsn.FanNo)
                                    {
                                        case 1:
                                            bsn.BucketDraw = MSuctionBucketNo.Count() > 0 && MSuctionBucketNo[0] == bsn.BucketNo;
                                            break;
                                        case 2:
                                            bsn.BucketDraw = MSuctionBucketNo.Count() > 1 && MSuctionBucketNo[1] == bsn.BucketNo;
                                            break;
                                        case 3:
                                            bsn.BucketDraw = MSuctionBucketNo.Count() > 2 && MSuctionBucketNo[2] == bsn.BucketNo;
                                            break;
                                        default:
                                            // Any other FanNo counts as drawing when any of the
                                            // three channels reports this BucketNo.
                                            bsn.BucketDraw = this.MSuctionBucketNo.Contains(bsn.BucketNo);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (bsn.FanNo)
                                    {
                                        case 1:
                                            bsn.BucketDraw = ASuctionBucketNo.Count() > 0 && ASuctionBucketNo[0] == bsn.BucketNo;
                                            break;
                                        case 2:
                                            bsn.BucketDraw = ASuctionBucketNo.Count() > 1 && ASuctionBucketNo[1] == bsn.BucketNo;
                                            break;
                                        case 3:
                                            bsn.BucketDraw =ASuctionBucketNo.Count() > 2 && ASuctionBucketNo[2] == bsn.BucketNo;
                                            break;
                                        default:
                                            bsn.BucketDraw = this.ASuctionBucketNo.Contains(bsn.BucketNo);
                                            break;
                                    }
                                }
                                // Each public property of ArrTankNotify is cast to TankNotify, so
                                // all of them must hold one or the cast throws. Tanks with a null
                                // or empty TankNo are never matched.
                                foreach (PropertyInfo r_TankNotify in r_TankNotifyArr)
                                {
                                    if (r_TankNotify != null)
                                    {
                                        object o_TankNotify = r_TankNotify.GetValue(this.ArrTankNotify, null);
                                        tn = null;
                                        tn = (TankNotify)o_TankNotify;
                                        // On both sides TankNo comes from the BucketNo column of
                                        // the channel rows, through ShowBucektMS and ShowTanksMS.
                                        // That shared column is what links a bucket to its tank.
                                        if (tn.TankNo == bsn.TankNo && tn.TankNo != null && tn.TankNo != "")
                                        {
                                            if (M)
                                            {
                                                tn.MRuning = bsn.BucketDraw;
                                            }
                                            else
                                            {
                                                tn.ARuning = bsn.BucketDraw;
                                            }
                                            // Only the first tank with this TankNo is updated.
                                            break;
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Sets BucketSetting on the first bucket of one line whose BucketNo equals the given
        /// number. With no match nothing changes. Exceptions are logged.
        /// </summary>
        private void ShowBucektState(bool M, int BucketNo, bool Value)
        {
            try
            {
                Type FeederSettingNotify;
                if (M)
                {
                    FeederSettingNotify = MFeederSettingNotify.GetType();
                }
                else
                {
                    FeederSettingNotify = AFeederSettingNotify.GetType();
                }
                PropertyInfo[] BucketSettingNotifyArr = FeederSettingNotify.GetProperties();
                BucketSettingNotify bsn=null;

                foreach (PropertyInfo r_BucketSettingNotify in BucketSettingNotifyArr)
                {
                    if (r_BucketSettingNotify != null)
                    {
                        object o_BucketSettingNotify;
                        if (M)
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.MFeederSettingNotify, null);
                        }
                        else
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.AFeederSettingNotify, null);
                        }
                        // Only bucket slots pass this test; the other properties of the notify
                        // object are skipped.
                        if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                        {
                            bsn = null;
                            bsn = (BucketSettingNotify)o_BucketSettingNotify;
                            if(bsn!=null)
                            {
                                // A bucket number assigned to two slots updates only the first
                                // slot in property order.
                                if(bsn.BucketNo==BucketNo)
                                {
                                    bsn.BucketSetting = Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Same search as ShowBucektState, but it sets HighLevel when IsHigh is true and LowLevel
        /// otherwise.
        /// </summary>
        private void ShowBucektLevel(bool M, int BucketNo, bool Value,bool IsHigh)
        {
            try
            {
                Type FeederSettingNotify;
                if (M)
                {
                    FeederSettingNotify = MFeederSettingNotify.GetType();
                }
                else
                {
                    FeederSettingNotify = AFeederSettingNotify.GetType();
                }
                PropertyInfo[] BucketSettingNotifyArr = FeederSettingNotify.GetProperties();
                BucketSettingNotify bsn = null;

                foreach (PropertyInfo r_BucketSettingNotify in BucketSettingNotifyArr)
                {
                    if (r_BucketSettingNotify != null)
                    {
                        object o_BucketSettingNotify;
                        if (M)
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.MFeederSettingNotify, null);
                        }
                        else
                        {
                            o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.AFeederSettingNotify, null);
                        }
                        if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                        {
                            bsn = null;
                            bsn = (BucketSettingNotify)o_BucketSettingNotify;
                            if (bsn != null)
                            {
                                if (bsn.BucketNo == BucketNo)
                                {
                                    if (IsHigh)
                                    {
                                        bsn.HighLevel = Value;
                                    }
                                    else
                                    {
                                        bsn.LowLevel = Value;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Copies channel data onto the bucket slots. Each row of the first table goes to the M or
        /// A line by ChannelType, and to the first bucket whose BucketNo equals its ChannelNo. Rows
        /// of another type, or with no matching bucket, are skipped. A value that fails to parse
        /// throws and ends the pass with a log entry, leaving later rows unapplied.
        /// </summary>
        private void ShowBucektMS(DataSet ds)
        {
            try
            {
                // A null DataSet, or one without tables, changes nothing.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    //供料器信息类 属性
                    Type FeederSettingNotify = MFeederSettingNotify.GetType();
                    Type FeederSettingNotify1 = AFeederSettingNotify.GetType();
                    // The property arrays are taken once and reused for every row.
                    PropertyInfo[] r_FeederSettingNotify = FeederSettingNotify.GetProperties();
                    PropertyInfo[] r_FeederSettingNotify1 = FeederSettingNotify1.GetProperties();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Channel type 1 is the M line and 2 is the A line; rows of other types
                        // are ignored.
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "1")//MScale
                        {
                            //供料信息类
                            foreach (PropertyInfo r_BucketSettingNotify in r_FeederSettingNotify)
                            {
                                if (r_BucketSettingNotify != null)
                                {
                                    object o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.MFeederSettingNotify, null);
                                    if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bsn = (BucketSettingNotify)o_BucketSettingNotify;
                                        if (bsn != null)
                                        {
                                            // ChannelNo is parsed again for each slot compared. It
                                            // must equal the bucket number the suction-setting
                                            // read assigned to a slot.
                                            if (bsn.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                // TankNo takes the BucketNo column, the key
                                                // ShowBucketSuctionState later uses to find the
                                                // tank. PLCBucketNo and AreaNo are the values the
                                                // hopper clicks write to the PLC.
                                                bsn.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                bsn.MaterialNo = ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bsn.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                bsn.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
                                                // Stops at the first bucket with this number.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "2")//AScale
                        {
                            //供料信息类
                            foreach (PropertyInfo r_BucketSettingNotify in r_FeederSettingNotify1)
                            {
                                if (r_BucketSettingNotify != null)
                                {
                                    object o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.AFeederSettingNotify, null);
                                    if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bsn = (BucketSettingNotify)o_BucketSettingNotify;
                                        if (bsn != null)
                                        {
                                            if (bsn.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bsn.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                bsn.MaterialNo = ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bsn.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                bsn.AreaNo = int.Parse(ds.Tables[0].Rows[i]["AreaNo"].ToString());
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
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Fills the tank list from the enabled channel rows of the shown channel types, by row
        /// position: row i goes to the TankNotify whose IndexNo is i + 1. It then aligns one entry
        /// to the left. It collapses the second tank row when six or fewer tanks are shown.
        /// </summary>
        private void ShowTanksMS(DataSet ds, int[] ArrScale)
        {
            try
            {
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    //已配置料斗信息类 属性
                    Type ArrTankNotify = this.ArrTankNotify.GetType();
                    PropertyInfo[] r_TankNotifyArr = ArrTankNotify.GetProperties();
                    // n counts the tanks filled, which decides whether the second tank row is
                    // kept.
                    int n = 0;
                    TankNotify tn = null;
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // ArrScale is tested first, so IsEnabled is parsed only for rows of shown
                        // types. bool.Parse accepts only "True" or "False" text, in any case.
                        // Anything else throws and ends the layout with a log entry.
                        if (ArrScale.Contains(int.Parse(ds.Tables[0].Rows[i]["ChannelType"].ToString())) && bool.Parse(ds.Tables[0].Rows[i]["IsEnabled"].ToString()))//MScale & AScale
                        {
                            //已配置料斗信息类
                            foreach (PropertyInfo r_TankNotify in r_TankNotifyArr)
                            {
                                if (r_TankNotify != null)
                                {
                                    object o_TankNotify = r_TankNotify.GetValue(this.ArrTankNotify, null);
                                    if (o_TankNotify.GetType().Name == "TankNotify")
                                    {
                                        tn = null;
                                        tn = (TankNotify)o_TankNotify;
                                        if (tn != null)
                                        {
                                            // Positions count all rows, shown or not, so skipped
                                            // rows leave gaps. Example: if only the rows at index
                                            // 0 and 2 qualify, the tanks with IndexNo 1 and 3 are
                                            // filled and the tank with IndexNo 2 keeps its earlier
                                            // state.
                                            if (i + 1 == tn.IndexNo)
                                            {
                                                tn.TankNo = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                                // Example: BucketNo 7 and MaterialNo 105 show as
                                                // "7-105".
                                                tn.ShowMsg = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                tn.ShowTank = Visibility.Visible;
                                                n++;
												break;
											}
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // tn is the last TankNotify cast. That is the tank filled for the last
                    // qualifying row, or the last entry scanned if that row matched none. It is
                    // null when no row qualified.
                    if (tn != null)
                    {
                        tn.Horizontal = HorizontalAlignment.Left;
                    }
                    // Example: five tanks shown give n = 5, so the second row of GridTank
                    // collapses and GridBody row 0 gets one star. With seven tanks both rows stay.
                    if (n <= 6)
                    {
                        GridTank.RowDefinitions[1].Height = new GridLength(0);
                        GridBody.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// Handles a click on an M bucket; Index is the bucket number. It is used both as the
        /// device Title and to find the slot with that BucketNo. The method writes the inverted
        /// bucket switch, the bucket's area number and its PLC bucket number in one block write.
        /// </summary>
        private void MccHopper_ccClick(int ClientHanle, int Index)
        {
            try
            {
                // Each lookup needs a device with that Name and Title. If one is missing, reading
                // IO_Address throws, the exception is logged and nothing is written.
                string buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "MS" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//按钮
                string areaNoStr = gHelixFillRun.listDevices.Where(d => d.Name == "MSA" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//斗位区域
                string bucketNoStr = gHelixFillRun.listDevices.Where(d => d.Name == "MSB" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//料斗号

                Type FeederSettingNotify = MFeederSettingNotify.GetType();
                PropertyInfo[] r_BucketSettingNotifyArr = FeederSettingNotify.GetProperties();
                BucketSettingNotify bsn = null;
                foreach (PropertyInfo r_BucketSettingNotify in r_BucketSettingNotifyArr)
                {
                    if (r_BucketSettingNotify != null)
                    {
                        object o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.MFeederSettingNotify, null);
                        if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                        {
                            bsn = null;
                            bsn = (BucketSettingNotify)o_BucketSettingNotify;
                            if (bsn != null)
                            {
                                if (bsn.BucketNo == Index)
                                {
                                    // The new switch value inverts BucketSetting as last polled;
                                    // for example, true writes "0". AreaNo and PLCBucketNo were
                                    // set by ShowBucektMS.
                                    string[,] dicWrite = new string[3, 2] { { buttonStr, bsn.BucketSetting ? "0" : "1" }, { areaNoStr, new Common.Function().Convert10To16(bsn.AreaNo, 4) }, { bucketNoStr, new Common.Function().Convert10To16(bsn.PLCBucketNo, 4) } };
                                    // Sent through fpMSBucketWrite. The switch shown on screen
                                    // changes only when the next poll of the run group reads it
                                    // back.
                                    fpMSBucketWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Write, dicWrite);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// The write result is not applied here; the bound state follows the polled values.
        /// </summary>
        private void fpMSBucketWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// A-line mirror of MccHopper_ccClick. It uses the AS, ASA and ASB devices with Title equal
        /// to Index, and the AFeederSettingNotify slot whose BucketNo equals Index.
        /// </summary>
        private void AccHopper_ccClick(int ClientHanle, int Index)
        {
            try
            {
                // A missing device makes the lookup throw; the exception is logged and nothing is
                // written.
                string buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "AS" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//按钮
                string areaNoStr = gHelixFillRun.listDevices.Where(d => d.Name == "ASA" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//斗位区域
                string bucketNoStr = gHelixFillRun.listDevices.Where(d => d.Name == "ASB" && d.Title == Index.ToString()).FirstOrDefault().IO_Address;//料斗号
                Type FeederSettingNotify = AFeederSettingNotify.GetType();
                PropertyInfo[] r_BucketSettingNotifyArr = FeederSettingNotify.GetProperties();
                BucketSettingNotify bsn = null;
                Dictionary<int, object> dicAR_Write = new Dictionary<int, object>();
                foreach (PropertyInfo r_BucketSettingNotify in r_BucketSettingNotifyArr)
                {
                    if (r_BucketSettingNotify != null)
                    {
                        object o_BucketSettingNotify = r_BucketSettingNotify.GetValue(this.AFeederSettingNotify, null);
                        if (o_BucketSettingNotify.GetType().Name == "BucketSettingNotify")
                        {
                            bsn = null;
                            bsn = (BucketSettingNotify)o_BucketSettingNotify;
                            if (bsn != null)
                            {
                                if (bsn.BucketNo == Index)
                                {
                                    // As on the M line, area and bucket numbers are sent here as
                                    // 4-digit hexadecimal text.
                                    string[,] dicWrite = new string[3, 2] { { buttonStr, bsn.BucketSetting ? "0" : "1" }, { areaNoStr, new Common.Function().Convert10To16(bsn.AreaNo, 4) }, { bucketNoStr, new Common.Function().Convert10To16(bsn.PLCBucketNo, 4) } };
                                    // Sent through fpASBucketWrite; the result shows on screen
                                    // after the next poll.
                                    fpASBucketWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Write, dicWrite);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        private void fpASBucketWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// Toggles one M fan switch. Index 1 to 3 picks the MF device with that Title and the
        /// inverse of BucketSetting_1 to _3 as last polled, then writes "1" or "0" to that device.
        /// Exceptions from the lookup or the write are not caught here and reach the caller.
        /// </summary>
        private void MccPump_ccClick(int ClientHanle, int Index)
        {
            bool blValue = false;
            string buttonStr = "";
            switch (Index)
            {
                case 1:
                    blValue = !MFeederSettingNotify.BucketSetting_1;
                    buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "1").FirstOrDefault().IO_Address;
                    break;
                case 2:
                    blValue = !MFeederSettingNotify.BucketSetting_2;
                    buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "2").FirstOrDefault().IO_Address;
                    break;
                case 3:
                    blValue = !MFeederSettingNotify.BucketSetting_3;
                    buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "3").FirstOrDefault().IO_Address;
                    break;
            }
            // Example: with BucketSetting_2 true and Index 2, this writes "0" to the MF device
            // titled "2".
            fpMSFanWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Write, new string[1, 2] { { buttonStr, blValue ? "1" : "0" } });
        }

        private void fpMSFanWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// A-line counterpart, using the AF devices and fpASFanWrite. Here exceptions are caught
        /// and logged.
        /// </summary>
        private void AccPump_ccClick(int ClientHanle, int Index)
        {
            try
            {
                bool blValue = false;
                string buttonStr = "";
                switch (Index)
                {
                    case 1:
                        blValue = !AFeederSettingNotify.BucketSetting_1;
                        buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "1").FirstOrDefault().IO_Address;
                        break;
                    case 2:
                        blValue = !AFeederSettingNotify.BucketSetting_2;
                        buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "2").FirstOrDefault().IO_Address;
                        break;
                    case 3:
                        blValue = !AFeederSettingNotify.BucketSetting_3;
                        buttonStr = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "3").FirstOrDefault().IO_Address;
                        break;
                }
                // The written value shows up in AFeederSettingNotify only after the next poll
                // reads it back.
                fpASFanWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Block_Write, new string[1, 2] { { buttonStr, blValue ? "1" : "0" } });
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        private void fpASFanWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        /// <summary>
        /// On the first load the loops started by the constructor are already running and isRead is
        /// true, so this returns at once. After Unloaded, it raises the generation and starts new
        /// loops with the same address filters as InitLoaded.
        /// </summary>
        private void HelixFillRun_Loaded(object sender, RoutedEventArgs e)
        {
            if (isRead)
                return;
            readGeneration++;
            try
            {
                // Only the run and state groups are read again. The bucket layout from the
                // one-shot suction-setting read is kept.
                string[] strArrR = gHelixFillRun.listDevices.Where(d => d.IO_Address.StartsWith("M")).Select(d => d.IO_Address).ToArray();
                string[] strArrS = gHelixFillRunState.listDevices.Select(d => d.IO_Address).ToArray();
                ReadHelixFillRunStatus(strArrR);
                ReadHelixFillRunStateStatus(strArrS);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.DEBUG);
            }
        }

        /// <summary>
        /// A read that has already passed its loop check still completes, and its handler still
        /// runs after this.
        /// </summary>
        private void HelixFillRun_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops both polling loops; Loaded starts them again if the control is loaded again.
            isRead = false;
        }
	}
}
