/*
 * Drives one mixer PLC as a WPF control: the constructor finds the device service named
 * MixerScale01, builds a protocol writer per recipe setpoint, a handshake per process command, a
 * zero-writer for the reset signal and two multi-address readers from the service's named groups,
 * then starts background loops. One loop sends a loopback about every 5 s to report connection
 * state, and another reads real-time values every second and copies alarms, states and readings
 * into SystemClass.RealTimeValue. Public Run methods start a handshake or write, and each
 * completion handler logs and raises the matching event. WriteProcess, WriteRotatingSpeed and
 * GetUpLoadReadValue share one pattern: clear a flag, send, block up to 10 s polling the flag that
 * their completion handler sets, and, if it is still clear, run themselves again on a
 * BackgroundWorker. Dispose sets isDownload, which ends a pending recipe wait, and it is also
 * called at the start of the reset methods.
 */
namespace AutoWeighingSystem.Business.Scales
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Common;
    using Common.GroupDevice;
    using DeviceService;
    using DeviceService.Device;
    using DeviceService.Handshake;
    using Log = global::Common.Log;
    using Function = global::Common.Function;
    using NetWork = global::DeviceService.NetWork;
    using ProcessParameters = AutoWeighingSystem.Business.CustomData.ProcessParameters;
    using CommonFormulaSetComplete = AutoWeighingSystem.Business.StationUI.FormulaSetComplete;
    using System.Threading.Tasks;
    using System.ComponentModel;

    public partial class MixerStation : UserControl, IDisposable
    {
        // 设备名
        private string StationName = "";
        /// <summary>
        /// Source of IP, Port, StationNo, LineNo and the named groups that every reader, writer and
        /// handshake here is built from; it stays null when no service named StationName exists,
        /// and the constructor then returns before building anything else.
        /// </summary>
        private DeviceService deviceService;

        // PLC状态信号
        private Group gMixerState;
        /// <summary>
        /// Filled by GetRealTimeReadValue before the polling loop starts, so that
        /// RealTimeReadValue_DeviceActionComplete can map each IO address in a reply back to a
        /// device Title; the same holds for gMixerState and gMixerRealTimeParameter.
        /// </summary>
        private Group gMixerAlarm;
        /// <summary>
        /// Its devices' titles select which property of mixerRealTimeParameterNotify receives a
        /// parsed reading.
        /// </summary>
        private Group gMixerRealTimeParameter;

        // 工艺参数
        private Group gMixerProcessParameter;
        /// <summary>
        /// Scratch list for log lines; each logging step assigns a new ArrayList to it, adds its
        /// lines and passes it to WriteReadmeLog.
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// Used only for the loopback heartbeat in TestPLCState; its LoopBackComplete handler sets
        /// isState.
        /// </summary>
        private FatekProtocol FpConnectionStatus;
        /// <summary>
        /// Each recipe setpoint has its own protocol object, and the constructor wires all nine
        /// (FpProcessType through FpProcessUpTime) to FpProcess_WriteSeriesDataComplete, which
        /// tells the writes apart only by the IO address in the reply.
        /// </summary>
        private FatekProtocol FpProcessType;
        private FatekProtocol FpProcessTime;
        private FatekProtocol FpProcessTemperature;
        private FatekProtocol FpProcessSpeed;
        private FatekProtocol FpProcessPressure;
        private FatekProtocol FpProcessCondition;
        private FatekProtocol FpProcessTippingBucketTime;
        private FatekProtocol FpProcessDownTime;
        private FatekProtocol FpProcessUpTime;
        /// <summary>
        /// Kept apart from the recipe writers because its completion goes to
        /// FpRotatingSpeed_WriteSeriesDataComplete and sets isRotatingSpeed, not isDownload.
        /// </summary>
        private FatekProtocol FpRotatingSpeed;

        // 工艺启动/复归/初始化/取消/继续
        private Group ProcessStartGroup;
        /// <summary>
        /// Each handshake pairs with the Group it was built from; ProcessStartRun calls
        /// DeviceAction on it and H_ProcessStart_DeviceActionComplete raises ProcessStartComplete.
        /// </summary>
        private PCRequestHandshake H_ProcessStart;

        /// <summary>
        /// Built from the group named MixerReset; the separate MixerHSReset zero-write is
        /// MDRMixerReset, not this handshake.
        /// </summary>
        private Group ProcessResetGroup;
        private PCRequestHandshake H_ProcessReset;

        /// <summary>
        /// Built from the group named MixerProcessEnd, and its completion raises
        /// ProcessEndComplete.
        /// </summary>
        private Group ProcessEndGroup;
        private PCRequestHandshake H_ProcessEnd;

        private Group ProcessCancelGroup;
        private PCRequestHandshake H_ProcessCancel;

        private Group ProcessContinueGroup;
        private PCRequestHandshake H_ProcessContinue;

        // 工艺暂停
        private MonitorDevice mixerPauseDevice;

        // 读取实时数值
        private MoreDeviceRead RealTimeReadValue;

        // 读取上传工艺参数
        private MoreDeviceRead UpLoadReadValue;

        // 写入密炼机复归讯号
        private MoreDeviceWrite MDRMixerReset;

        /// <summary>
        /// One entry per setpoint sent by WriteProcess, keyed by IO address; completion handlers
        /// mark entries, and the recipe counts as written once no entry is left unmarked. Every
        /// access happens under lock on this list.
        /// </summary>
        private List<CommonFormulaSetComplete> listFormula = new List<CommonFormulaSetComplete>();
        /// <summary>
        /// Starts true; WriteProcess clears it before sending and polls it,
        /// FpProcess_WriteSeriesDataComplete sets it once every entry in listFormula is marked, and
        /// Dispose also sets it.
        /// </summary>
        private bool isDownload = true;
        /// <summary>
        /// Starts true; cleared by WriteRotatingSpeed before its write and set by
        /// FpRotatingSpeed_WriteSeriesDataComplete.
        /// </summary>
        private bool isRotatingSpeed = true;
        /// <summary>
        /// Cleared by GetUpLoadReadValue before each read and set as the first step of
        /// UpLoadReadValue_DeviceActionComplete.
        /// </summary>
        private bool isUpLoadReadValue = false;
        /// <summary>
        /// Heartbeat flag: TestPLCState clears it before each loopback, and
        /// FpConnectionStatus_LoopBackComplete sets it when the reply is not empty.
        /// </summary>
        private bool isState = false;
        /// <summary>
        /// Delay before each loopback; 0 at start so the first probe goes out at once, then set to
        /// 5000 ms after every probe.
        /// </summary>
        private int sleepTime = 0;

        /// <summary>
        /// Signatures of the public events: a connection flag, a string argument (the handlers in
        /// this class always pass "10"), and a filled ProcessParameters for the upload.
        /// </summary>
        public delegate void MixerStationEventArgs(bool isConnection);
        public delegate void ScaleEventArgs(string ScaleType);
        public delegate void ProcessParameterEventArgs(ProcessParameters processParameters);

        /// <summary>
        /// 密炼机周期通讯完成事件
        /// </summary>
        public event MixerStationEventArgs PLCStateComplete;

        /// <summary>
        /// 工艺下载完成
        /// </summary>
        public event ScaleEventArgs ProcessWriteComplete;

        /// <summary>
        /// 工艺启动操作完成
        /// </summary>
        public event ScaleEventArgs ProcessStartComplete;

        /// <summary>
        /// 工艺复归操作成功
        /// </summary>
        public event ScaleEventArgs ProcessResetComplete;

        /// <summary>
        ///  密炼机复归信号完成
        /// </summary>
        public event ScaleEventArgs MixerResetSignalComplete;

        /// <summary>
        /// 工艺初始化完成
        /// </summary>
        public event ScaleEventArgs ProcessEndComplete;

        /// <summary>
        /// 工艺取消完成事件
        /// </summary>
        public event ScaleEventArgs ProcessCancelComplete;

        /// <summary>
        /// 工艺继续开始事件
        /// </summary>
        public event ScaleEventArgs ProcessContinueComplete;

        /// <summary>
        /// 工艺暂停完成
        /// </summary>
        public event ScaleEventArgs ProcessPauseComplete;
        
        /// <summary>
        /// 工艺上传参数完成
        /// </summary>
        public event ProcessParameterEventArgs UpLoadReadValueComplete;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MixerStation()
        {
            // Builds the XAML part first; everything below is device wiring and runs only when the
            // device service is found.
            this.InitializeComponent();

            // The station name is fixed, so every instance of this control binds to the same entry
            // in listDeviceServices_1.
            this.StationName = "MixerScale01";
            // FirstOrDefault keeps the first match when several services share the name and gives
            // null when none does.
            this.deviceService = SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == this.StationName).FirstOrDefault();
            // With no device service the control shows but has no readers, writers or background
            // loops, and its other methods then reach null fields and throw.
            if (this.deviceService == null)
            {
                return;
            }

            // 工艺配方属性
            this.FpProcessType = new FatekProtocol();
            // Every setpoint writer shares this handler, which marks the listFormula entry for the
            // first address in the reply.
            this.FpProcessType.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺时间
            this.FpProcessTime = new FatekProtocol();
            this.FpProcessTime.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺温度
            this.FpProcessTemperature = new FatekProtocol();
            this.FpProcessTemperature.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺速度
            this.FpProcessSpeed = new FatekProtocol();
            this.FpProcessSpeed.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺压力
            this.FpProcessPressure = new FatekProtocol();
            this.FpProcessPressure.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺条件
            this.FpProcessCondition = new FatekProtocol();
            this.FpProcessCondition.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 翻斗时间
            this.FpProcessTippingBucketTime = new FatekProtocol();
            this.FpProcessTippingBucketTime.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺下降时间
            this.FpProcessDownTime = new FatekProtocol();
            this.FpProcessDownTime.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺上升时间
            this.FpProcessUpTime = new FatekProtocol();
            this.FpProcessUpTime.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpProcess_WriteSeriesDataComplete);

            // 工艺温升斜率控制转速
            this.FpRotatingSpeed = new FatekProtocol();
            // Rotating speed has a handler of its own so that its flag and event stay separate
            // from the recipe download.
            this.FpRotatingSpeed.WriteSeriesDataComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpRotatingSpeed_WriteSeriesDataComplete);

            // 工艺启动
            this.ProcessStartGroup = this.deviceService.listGroups.Where(g => g.Name == "ProcessStart").FirstOrDefault();
            // The handshake gets the group plus the device service's IP, Port and StationNo; the
            // group comes from FirstOrDefault and is null if the configuration has no group named
            // ProcessStart.
            this.H_ProcessStart = new PCRequestHandshake(this.ProcessStartGroup, "", this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.H_ProcessStart.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(this.H_ProcessStart_DeviceActionComplete);

            // 工艺复归
            this.ProcessResetGroup = this.deviceService.listGroups.Where(g => g.Name == "MixerReset").FirstOrDefault();
            // Same construction for the reset handshake, using the group found by the name
            // MixerReset.
            this.H_ProcessReset = new PCRequestHandshake(this.ProcessResetGroup, "", this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.H_ProcessReset.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(this.H_ProcessReset_DeviceActionComplete);

            // 工艺初始化
            this.ProcessEndGroup = this.deviceService.listGroups.Where(g => g.Name == "MixerProcessEnd").FirstOrDefault();
            // Same construction for the process-end handshake, using the group named
            // MixerProcessEnd.
            this.H_ProcessEnd = new PCRequestHandshake(this.ProcessEndGroup, "", this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.H_ProcessEnd.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(this.H_ProcessEnd_DeviceActionComplete);

            // 工艺取消
            this.ProcessCancelGroup = this.deviceService.listGroups.Where(g => g.Name == "MixerProcessCancel").FirstOrDefault();
            // Same construction for the cancel handshake, using the group named
            // MixerProcessCancel.
            this.H_ProcessCancel = new PCRequestHandshake(this.ProcessCancelGroup, "", this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.H_ProcessCancel.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(this.H_ProcessCancel_DeviceActionComplete);

            // 工艺继续
            this.ProcessContinueGroup = this.deviceService.listGroups.Where(g => g.Name == "MixerProcessContinue").FirstOrDefault();
            // Same construction for the continue handshake, using the group named
            // MixerProcessContinue.
            this.H_ProcessContinue = new PCRequestHandshake(this.ProcessContinueGroup, "", this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.H_ProcessContinue.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(this.H_ProcessContinue_DeviceActionComplete);

            // 工艺暂停
            this.mixerPauseDevice = new MonitorDevice("process");
            // Pause is not a handshake: RealTimeReadValue_DeviceActionComplete feeds the
            // MixerPause bit into this monitor's DeviceValue, and the monitor reports through
            // mixerPauseDevice_DeviceActionComplete.
            this.mixerPauseDevice.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(this.mixerPauseDevice_DeviceActionComplete);
            // The monitor name is a display label, "mixer pause".
            this.mixerPauseDevice.MonitorName = "密炼机暂停";

            // 密炼机复归
            Group gMixerReset = this.deviceService.listGroups.Where(n => n.Name == "MixerHSReset").FirstOrDefault();
            // Builds one write item per device in the MixerHSReset group; a missing group makes
            // the foreach below throw a NullReferenceException that the constructor does not
            // catch.
            List<MoreDeviceValue> listMixerReset = new List<MoreDeviceValue>();
            // Only address, data type and the value array are copied, because this list is only
            // ever written, never read.
            foreach (Device d in gMixerReset.listDevices)
            {
                MoreDeviceValue item = new MoreDeviceValue();
                item.IO_Address = d.IO_Address;
                item.DataType = d.DataType;
                // One string per word of the device's Length, so a device with Length 3 is written
                // as three values.
                item.Value = new string[d.Length];
                for (int k = 0; k < d.Length; k++)
                {
                    // Every word is set to "0", so MixerResetSignalRun always writes zeros to all
                    // reset addresses.
                    item.Value[k] = "0";
                }

                listMixerReset.Add(item);
            }

            // The writer is built once and reused; MixerResetSignalRun calls Dispose on it before
            // each WriteMixedValue.
            this.MDRMixerReset = new MoreDeviceWrite(listMixerReset, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.MDRMixerReset.DeviceActionComplete += new MoreDeviceWrite.DeviceActionEventArgs(this.MDRMixerReset_DeviceActionComplete);

            // 读取通讯状态
            this.FpConnectionStatus = new FatekProtocol();
            // Only LoopBackComplete is handled on this object, because TestPLCState uses it for
            // nothing but the loopback command.
            this.FpConnectionStatus.LoopBackComplete += new NetWork.ReceiveEvent.PLCRespondHandler(this.FpConnectionStatus_LoopBackComplete);

            // 读取实时数值
            Group gMixerRealTime = this.deviceService.listGroups.Where(g => g.Name == "MixerRealTime").ToList().FirstOrDefault();
            // The MixerRealTime group lists the read blocks; each item carries the device's Title,
            // and that Title is what the completion handler switches on (MixerAlarm, MixerState,
            // MixerRealTimeParameter).
            List<MoreDeviceValue> listRealTime = new List<MoreDeviceValue>();
            // Byte, DecimalDigit, Length and Step are copied so the reader knows how many words to
            // fetch and how to format them; IsComplete starts false for each block.
            foreach (Device d in gMixerRealTime.listDevices)
            {
                MoreDeviceValue item = new MoreDeviceValue();
                item.IO_Address = d.IO_Address;
                item.DataType = d.DataType;
                item.Byte = d.Byte;
                item.DecimalDigit = d.DecimalDigit;
                item.IsComplete = false;
                item.Length = d.Length;
                item.Step = d.Step;
                item.Title = d.Title;
                listRealTime.Add(item);
            }

            // One reader for all real-time blocks; its DeviceActionComplete delivers every item
            // with its AddressValue dictionary of address to value.
            this.RealTimeReadValue = new MoreDeviceRead(listRealTime, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.RealTimeReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(this.RealTimeReadValue_DeviceActionComplete);

            // 读取上传工艺参数
            Group gUpLoadMixerParameter = this.deviceService.listGroups.Where(g => g.Name == "UpLoadMixerParameter").ToList().FirstOrDefault();
            // Same item building for the upload read, whose block Title must be
            // UpLoadMixerProcessParameter for the completion handler to use it.
            List<MoreDeviceValue> listUpLoad = new List<MoreDeviceValue>();
            foreach (Device d in gUpLoadMixerParameter.listDevices)
            {
                MoreDeviceValue item = new MoreDeviceValue();
                item.IO_Address = d.IO_Address;
                item.DataType = d.DataType;
                item.Byte = d.Byte;
                item.DecimalDigit = d.DecimalDigit;
                item.IsComplete = false;
                item.Length = d.Length;
                item.Step = d.Step;
                item.Title = d.Title;
                listUpLoad.Add(item);
            }

            // The upload reader is rebuilt neither here nor later; GetUpLoadReadValue calls
            // Dispose on it and then reads again.
            this.UpLoadReadValue = new MoreDeviceRead(listUpLoad, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.UpLoadReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(this.UpLoadReadValue_DeviceActionComplete);

            // 工艺参数
            this.gMixerProcessParameter = this.deviceService.listGroups.Where(g => g.Name == "UpLoadMixerProcessParameter").ToList().FirstOrDefault();

            // The three calls run in order on one task: TestPLCState and GetRealTimeReadValue each
            // start their own endless task and return at once, so MixerResetSignalRun follows
            // almost immediately.
            Task t = new Task(() =>
            {
                TestPLCState();
                GetRealTimeReadValue();
                MixerResetSignalRun();
            });
            // The constructor does not wait for this task, so the control finishes construction
            // before the first heartbeat, read or reset write.
            t.Start();

        }

        /// <summary>
        /// 读取实时状态
        /// </summary>
        private void GetRealTimeReadValue()
        {
            // A failure while looking up groups or starting the task is only logged, and no
            // real-time polling runs.
            try
            {
                // These groups are assigned before the loop starts so the completion handler can
                // resolve addresses on the first reply; a missing group leaves the field null, and
                // the handler's inner catch then logs each reply of that block.
                this.gMixerAlarm = this.deviceService.listGroups.Where(g => g.Name == "MixerAlarm").ToList().FirstOrDefault();
                this.gMixerRealTimeParameter = this.deviceService.listGroups.Where(g => g.Name == "MixerRealTimeParameter").ToList().FirstOrDefault();
                this.gMixerState = this.deviceService.listGroups.Where(g => g.Name == "MixerState").ToList().FirstOrDefault();
                // The polling task is not stored or awaited, so nothing here stops it.
                Task task = new Task(() =>
                {
                    // One read per pass with a fixed 1 s pause afterwards, so the interval between
                    // reads is 1 s plus however long GetMoreDeviceValue takes to return.
                    while (true)
                    {
                        // The reader is disposed and then used again right away on every pass;
                        // GetMoreDeviceValue is called on the same object each time.
                        this.RealTimeReadValue.Dispose();
                        this.RealTimeReadValue.GetMoreDeviceValue();
                        // This sleep is the only throttle; the loop has no exit condition and no
                        // exception handling of its own.
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 实时数值读取完成
        /// </summary>
        /// <param name="moreDeviceValue">位置值集合</param>
        private void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // The outer catch covers a null list or a failure outside the per-block handlers; each
            // block also has its own try, so one bad block does not stop the others.
            try
            {
                // Items with a null AddressValue are skipped; the reader leaves that property null
                // when no values came back.
                foreach (MoreDeviceValue item in moreDeviceValue)
                {
                    // Only blocks with values are dispatched by their Title below.
                    if (item.AddressValue != null)
                    {
                        // Titles that match none of the three cases are ignored.
                        switch (item.Title)
                        {
                            // Alarm bits: a value of "1" sets the alarm true, and any other
                            // string, including "0" or an empty one, sets it false.
                            case "MixerAlarm": // 密炼机异常信息
                                {
                                    try
                                    {
                                        // For each returned address the group's devices are
                                        // searched in order; the inner break stops at the first
                                        // device with that address, so duplicate addresses in the
                                        // group map only the first device's Title.
                                        foreach (string key in item.AddressValue.Keys)
                                        {
                                            // gMixerAlarm is set by GetRealTimeReadValue; if it
                                            // were null, this loop would throw and the catch below
                                            // would log and drop the whole alarm block.
                                            foreach (Device d in this.gMixerAlarm.listDevices)
                                            {
                                                // The comparison is an exact string match, so the
                                                // address format in the reader's reply must equal
                                                // the configured IO_Address.
                                                if (d.IO_Address == key)
                                                {
                                                    switch (d.Title)
                                                    {
                                                        // Each case writes one named flag of
                                                        // SystemClass.RealTimeValue.MachineAlarm; titles not
                                                        // listed fall to default and change nothing.
                                                        case "MixerRubberFeedingGateAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerRubberFeedingGateAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerTopRamAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerTopRamAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerDischargeGateAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerDischargeGateBoltAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerDischargeGateBoltAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerTemperatureTooHigh":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerTemperatureTooHigh = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerCurrentTooHigh":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerCurrentTooHigh = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerCommunicationAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerCommunicationAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerPowerTooHigh":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerPowerTooHigh = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "ConditionsNotSatisfied":
                                                            SystemClass.RealTimeValue.MachineAlarm.ConditionsNotSatisfied = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerHighCommunicationAbnormal":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerHighCommunicationAbnormal = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerHostMotorShutdownAbnormally":
                                                            SystemClass.RealTimeValue.MachineAlarm.MixerHostMotorShutdownAbnormally = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    // Leaves the device search once the address is
                                                    // matched, whether or not its Title had a case.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logging here keeps the MixerState and
                                        // MixerRealTimeParameter blocks in the same reply
                                        // processed.
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
                                    }

                                    break;
                                }

                            // State bits follow the same rule: "1" gives true and anything else
                            // gives false, written into mixerStateNotify.
                            case "MixerState": // 密炼机状态
                                {
                                    try
                                    {
                                        foreach (string key in item.AddressValue.Keys)
                                        {
                                            foreach (Device d in this.gMixerState.listDevices)
                                            {
                                                if (d.IO_Address == key)
                                                {
                                                    switch (d.Title)
                                                    {
                                                        case "FeedingDoorOpenEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpenEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "PinSwitch":
                                                            SystemClass.RealTimeValue.mixerStateNotify.PinSwitch = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "FeedingDoorCloseEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorCloseEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "TopRamUpEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.TopRamUpEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "TopRamMiddleEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.TopRamMiddleEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "OpenDischargeDoorEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.OpenDischargeDoorEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "CloseDischargeDoorEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoorEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "MixerControlMode":
                                                            SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "DischargeDoorLockEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLockEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "DischargeDoorUnLockEnough":
                                                            SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorUnLockEnough = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "HostMotorStop":
                                                            SystemClass.RealTimeValue.mixerStateNotify.HostMotorStop = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "HostMotorRun":
                                                            SystemClass.RealTimeValue.mixerStateNotify.HostMotorRun = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        // MixerPause is the only state that does two things:
                                                        // besides the shared state object it drives
                                                        // mixerPauseDevice, whose handler logs the pause and
                                                        // raises ProcessPauseComplete.
                                                        case "MixerPause":
                                                            SystemClass.RealTimeValue.mixerStateNotify.MixerPause = item.AddressValue[key] == "1" ? true : false;
                                                            // The same comparison is evaluated again rather than
                                                            // reusing the value just stored, so both targets get
                                                            // the same bool from the same reply.
                                                            this.mixerPauseDevice.DeviceValue = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "FeedingDoorOpen":
                                                            SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorOpen = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "FeedingDoorClose":
                                                            SystemClass.RealTimeValue.mixerStateNotify.FeedingDoorClose = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "TopRamUp":
                                                            SystemClass.RealTimeValue.mixerStateNotify.TopRamUp = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "TopRamDown":
                                                            SystemClass.RealTimeValue.mixerStateNotify.TopRamDown = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "OpenDischargeDoor":
                                                            SystemClass.RealTimeValue.mixerStateNotify.OpenDischargeDoor = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "CloseDischargeDoor":
                                                            SystemClass.RealTimeValue.mixerStateNotify.CloseDischargeDoor = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "DischargeDoorLock":
                                                            SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorLock = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "DischargeDoorUnLock":
                                                            SystemClass.RealTimeValue.mixerStateNotify.DischargeDoorUnLock = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                        case "ReverseOrFallen":
                                                            SystemClass.RealTimeValue.mixerStateNotify.ReverseOrFallen = item.AddressValue[key] == "1" ? true : false;
                                                            break;
                                                    }

                                                    // Stops searching once the address matches;
                                                    // unmatched addresses fall through and are ignored.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
                                    }

                                    break;
                                }

                            // Readings are stored with decimal.Parse of the raw string and, unlike
                            // the upload path, are not divided by DecimalDigit here.
                            case "MixerRealTimeParameter": // 密炼机实时参数
                                {
                                    try
                                    {
                                        foreach (string key in item.AddressValue.Keys)
                                        {
                                            foreach (Device d in this.gMixerRealTimeParameter.listDevices)
                                            {
                                                if (d.IO_Address == key)
                                                {
                                                    switch (d.Title)
                                                    {
                                                        case "Pressure":
                                                            // A value that decimal.Parse rejects throws; the
                                                            // catch below logs it and skips the rest of this
                                                            // block for this reply, so later readings keep their
                                                            // previous values.
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Pressure = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Speed":
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Speed = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Temperature":
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Current":
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Power":
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Power = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Time":
                                                            SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Time = decimal.Parse(item.AddressValue[key]);
                                                            break;
                                                    }

                                                    // Same first-match rule as the alarm and state
                                                    // blocks.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
                                    }

                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        #region 容积线处理
        /// <summary>
        /// 向PLC写入工艺信息
        /// </summary>
        public void WriteProcess()
        {
            // Blocks the calling thread for up to 10 s; an exception at any step is only logged.
            try
            {
                // Cleared before any write is sent, so a completion arriving during sending cannot
                // be lost by a later reset.
                this.isDownload = false;

                // This local shadows the gMixerProcessParameter field: writes use the group named
                // MixerProcessParameter, while the field holds UpLoadMixerProcessParameter, which
                // is used for the upload.
                Group gMixerProcessParameter = this.deviceService.listGroups.Where(n => n.Name == "MixerProcessParameter").FirstOrDefault();

                // The lock is held while all writes are sent, so
                // FpProcess_WriteSeriesDataComplete, which takes the same lock, cannot compute
                // allSet from a list that has only some of its entries yet.
                lock (this.listFormula)
                {
                this.listFormula.Clear();
                // Only devices whose Title matches a case are written and added to listFormula;
                // other devices in the group are ignored.
                foreach (Device d in gMixerProcessParameter.listDevices)
                {
                    // The nine titles select which CurrentProcess value is sent and which
                    // FpProcess writer sends it; every case logs the send and then adds its
                    // address to listFormula as not yet set.
                    switch (d.Title)
                    {
                        case "Type": // 工艺属性
                            // Type is sent as-is without scaling; the width argument to
                            // Convert10To16 is 4 when the device's Byte is 1 and 8 otherwise.
                            this.FpProcessType.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { Function.GetIns().Convert10To16(SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, d.Byte == 1 ? 4 : 8) });
                            this.arrLog = new ArrayList();
                            // The log line records line, title, address, length, the value with
                            // its message text, work order and batch, so each sent setpoint can be
                            // matched to its confirmation.
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.Type + ":" + SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            // The entry is added after the write is sent; the held lock is what
                            // keeps an early reply from finding the list incomplete.
                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "MixingTime": // 混合时间
                            // The value is scaled by 10 to the power DecimalDigit, since "1"
                            // padded with DecimalDigit zeros is that factor, then floored:
                            // MixingTime 12.34 with DecimalDigit 1 gives 123.4, floored to 123,
                            // and 123 goes to Convert10To16. A result outside int range makes
                            // int.Parse throw, and the method then ends in the outer catch before
                            // its wait, with no retry.
                            this.FpProcessTime.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "Temperature": // 混合温度
                            // Same scaling as mixing time: Temperature 85.5 with DecimalDigit 1
                            // becomes 855; with DecimalDigit 0 the factor is 1 and the fraction is
                            // dropped, so 85.5 is sent as 85.
                            this.FpProcessTemperature.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "Speed": // 混合速度
                            this.FpProcessSpeed.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "Pressure": // 上顶栓压力
                            this.FpProcessPressure.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.Pressure, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "Condition": // 排胶条件
                            // Condition is sent unscaled like Type.
                            this.FpProcessCondition.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { Function.GetIns().Convert10To16(SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition, d.Byte == 1 ? 4 : 8) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "TippingBucketTime": // 翻斗时间
                            // Tipping bucket time is also sent unscaled, unlike the down and up
                            // times below.
                            this.FpProcessTippingBucketTime.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { Function.GetIns().Convert10To16(SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime, d.Byte == 1 ? 4 : 8) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.TippingBucketTime, SystemClass.RealTimeValue.processNotify.WorkOrderNo,SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "DownTime": // 下降时间
                            // Scaled and floored like the other times: DownTime 2.5 with
                            // DecimalDigit 2 gives 250.
                            this.FpProcessDownTime.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.DownTime, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                        case "UpTime": // 上升时间
                            this.FpProcessUpTime.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, d.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime * int.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString())), d.Byte == 1 ? 4 : 8)) });
                            this.arrLog = new ArrayList();
                            this.arrLog.Add(string.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", new object[] { this.deviceService.LineNo, d.Title, d.IO_Address, d.Length, SystemClass.RealTimeValue.processNotify.CurrentProcess.UpTime, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch }));
                            Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                            this.listFormula.Add(new CommonFormulaSetComplete { IO_Address = d.IO_Address, isSetComplete = false });
                            break;
                    }
                }
                }

                // The wait runs on a separate task, but task.Wait keeps the calling thread blocked
                // until isDownload becomes true or the time runs out.
                using (Task task = new Task(() =>
                {
                    int i = 0; //此水印控制超时时间
                    // The wait allows 100 polls of 100 ms, about 10 s; polling stops early as soon
                    // as the completion handler or Dispose sets isDownload.
                    while (i * 100 < 10000) //设置超时时间为10秒钟
                    {
                        if (this.isDownload)
                        {
                            return;
                        }

                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    // After this returns, isDownload alone decides between finishing and retrying.
                    task.Wait();
                    task.Dispose();
                }

                // If not every setpoint was confirmed in time, the whole recipe is sent again, not
                // only the missing addresses, and listFormula is rebuilt from scratch under the
                // lock.
                if (!this.isDownload)
                {
                    // The retry runs on a BackgroundWorker, so this call returns while the next
                    // attempt runs its own send and 10 s wait; retries go on until an attempt is
                    // fully confirmed.
                    using (BackgroundWorker EndLoadtask = new BackgroundWorker())
                    {
                        EndLoadtask.DoWork += (send, args) =>
                        {
                            // The retry reads CurrentProcess afresh, so if the process changed in
                            // the meantime the new values are sent.
                            this.WriteProcess();
                        };
                        EndLoadtask.RunWorkerCompleted += (send, args) =>
                        {
                            EndLoadtask.Dispose();
                        };
                        EndLoadtask.RunWorkerAsync();
                    }
                }
                else
                {
                    // Reached when every write was confirmed (or Dispose ran);
                    // ProcessWriteComplete has already been raised by the completion handler in
                    // the confirmed case.
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 值写入完成
        /// </summary>
        private void FpProcess_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Called once per setpoint reply; the reply dictionary maps address to written value.
            try
            {
                this.arrLog = new ArrayList();
                // Every address in the reply is logged, even though only the first one is used
                // below to mark progress.
                foreach (string IO_Address in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceService.LineNo + "工艺写入 " + IO_Address + " " + pointValue[IO_Address]);
                }

                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");
                
                // 成功写入
                bool allSet;
                // Takes the same lock as WriteProcess, so marking and counting see a stable list.
                lock (this.listFormula)
                {
                    // Only the first key of the reply is matched; an empty dictionary makes First
                    // throw, the outer catch logs it, and no entry is marked. A reply for an
                    // address not in the list marks nothing.
                    var succeedSCI = this.listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                    if (succeedSCI != null)
                    {
                        succeedSCI.isSetComplete = true;
                    }

                    // allSet is true only when no entry is still false: with three setpoints sent
                    // and two replies so far, one entry is false and allSet stays false.
                    allSet = this.listFormula.Where(isc => isc.isSetComplete == false).Count() == 0;
                }

                // 所有数据都已写入
                if (allSet)
                {
                    // Setting isDownload here is what ends WriteProcess's wait early and stops it
                    // from scheduling a retry.
                    this.isDownload = true;
                    try
                    {
                        this.arrLog = new ArrayList();
                        this.arrLog.Add(string.Format("{0},{1}:工艺写入成功", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                        Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                        if (this.ProcessWriteComplete != null)
                        {
                            // Raised once per fully confirmed recipe with the string "10"; a later
                            // duplicate reply finds the list still all set and raises it again.
                            this.ProcessWriteComplete("10");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }
        #endregion

        #region 温升斜率控制转速
        /// <summary>
        /// 温升斜率控制转速写入完成
        /// </summary>
        public Action RotatingSpeedWriteComplete;

        /// <summary>
        /// 温升斜率控制转速
        /// </summary>
        /// <param name="RotatingSpeed"></param>
        public void WriteRotatingSpeed(decimal RotatingSpeed)
        {
            // Same send, wait up to 10 s and retry pattern as WriteProcess, for one value only.
            try
            {
                // Cleared before the write so the completion handler's set cannot be overwritten
                // afterwards.
                this.isRotatingSpeed = false;
                // Needs the group TemperatureRiseSlopeParameter with a device titled
                // RotatingSpeed; if either is missing, the null dereference throws and the catch
                // logs it with no write and no retry.
                Device dS = this.deviceService.listGroups.Where(n => n.Name == "TemperatureRiseSlopeParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "RotatingSpeed").ToList().FirstOrDefault();
                // The speed is scaled by 10 to the power DecimalDigit and floored: 45.67 with
                // DecimalDigit 1 gives 456.7, sent as 456.
                this.FpRotatingSpeed.WriteSeriesData(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.WriteSeriesData, dS.IO_Address, new string[] { (Function.GetIns().Convert10To16((int.Parse(Math.Floor(RotatingSpeed * int.Parse("1".PadRight(dS.DecimalDigit + 1, '0'))).ToString())), dS.Byte == 1 ? 4 : 8)) });
                this.arrLog = new ArrayList();
                this.arrLog.Add(string.Format("温升斜率控制产线:{0},工单:{1},批次:{2},点位:{3}，长度:{4},转速值:{5} send", new object[] { this.deviceService.LineNo, SystemClass.RealTimeValue.processNotify.WorkOrderNo, SystemClass.RealTimeValue.processNotify.CurrentBatch, dS.IO_Address, dS.Length, RotatingSpeed }));
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                // The calling thread waits here for up to about 10 s.
                using (Task task = new Task(() =>
                {
                    int i = 0; //此水印控制超时时间
                    while (i * 100 < 10000) //设置超时时间为10秒钟
                    {
                        if (this.isRotatingSpeed)
                        {
                            return;
                        }

                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // Unconfirmed writes are repeated on a BackgroundWorker with the same
                // RotatingSpeed argument, so a repeated call always sends the originally requested
                // value.
                if (!this.isRotatingSpeed)
                {
                    using (BackgroundWorker EndLoadtask = new BackgroundWorker())
                    {
                        EndLoadtask.DoWork += (send, args) =>
                        {
                            // The recursive call starts again by clearing isRotatingSpeed and
                            // sending.
                            this.WriteRotatingSpeed(RotatingSpeed);
                        };
                        EndLoadtask.RunWorkerCompleted += (send, args) =>
                        {
                            EndLoadtask.Dispose();
                        };
                        EndLoadtask.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 写入成功
        /// </summary>
        private void FpRotatingSpeed_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Set before logging so that WriteRotatingSpeed's wait ends even if logging or the
                // callback throws.
                this.isRotatingSpeed = true;
                this.arrLog = new ArrayList();
                foreach (string IO_Address in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceService.LineNo + "温升斜率控制转速成功写入 " + IO_Address + " " + pointValue[IO_Address]);
                }

                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DeviceCommand, "process");

                // RotatingSpeedWriteComplete is a public Action field, not an event, so any caller
                // can replace or clear it.
                if (this.RotatingSpeedWriteComplete != null)
                {
                    this.RotatingSpeedWriteComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        #endregion

        #region 工艺启动复归 初始化 取消

        /// <summary>
        /// 工艺启动处理
        /// </summary>
        public void ProcessStartRun()
        {
            // Does nothing when the handshake was not built, which happens when the constructor
            // returned early.
            try
            {
                // H_ProcessStart is null only when the constructor stopped for a missing device
                // service.
                if (this.H_ProcessStart != null)
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add(string.Format("{0},{1}:工艺启动交握启动", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type.ToString(), SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                    // Starts the PC-request handshake; its completion arrives at
                    // H_ProcessStart_DeviceActionComplete, and this method does not wait for it.
                    this.H_ProcessStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessStart_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs completion with the current process type and message, then raises
            // ProcessStartComplete.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add(string.Format("{0},{1}:工艺启动交握启动完成", SystemClass.RealTimeValue.processNotify.CurrentProcess.Type.ToString(), SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.ProcessStartComplete != null)
                {
                    // The argument is always "10", like the other completion events in this class.
                    this.ProcessStartComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺复归启动
        /// </summary>
        public void ProcessResetRun()
        {
            // Reset begins by calling Dispose on this control, which sets isDownload and disposes
            // every handshake and the upload reader, before the reset handshake is started.
            try
            {
                // Because Dispose sets isDownload, a WriteProcess wait still in progress returns
                // without scheduling a retry.
                this.Dispose();
                if (this.H_ProcessReset != null)
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("工艺复归启动交握启动");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                    this.H_ProcessReset.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺复归完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessReset_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs and raises ProcessResetComplete when the MixerReset handshake completes.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("工艺复归启动交握启动完成");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.ProcessResetComplete != null)
                {
                    this.ProcessResetComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 密炼机复归讯号
        /// </summary>
        public void MixerResetSignalRun()
        {
            // Writes zeros to every MixerHSReset address; the constructor's startup task also
            // calls it once.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("工艺复归PC交握讯号");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                // Dispose runs before the write, with the same effects as in ProcessResetRun,
                // including ending a pending recipe wait.
                this.Dispose();
                if (this.MDRMixerReset != null)
                {
                    // The writer is disposed and then used right away; WriteMixedValue sends the
                    // all-"0" values prepared in the constructor.
                    this.MDRMixerReset.Dispose();
                    this.MDRMixerReset.WriteMixedValue();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// Runs when the zero-write finishes; it logs and raises MixerResetSignalComplete with "10"
        /// without looking at the returned values.
        /// </summary>
        private void MDRMixerReset_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("工艺复归PC交握讯号完成");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.MixerResetSignalComplete != null)
                {
                    this.MixerResetSignalComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺初始化启动
        /// </summary>
        public void ProcessEndRun()
        {
            // Starts the MixerProcessEnd handshake when it exists; completion is reported through
            // H_ProcessEnd_DeviceActionComplete.
            try
            {
                if (this.H_ProcessEnd != null)
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("工艺初始化启动交握启动");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                    this.H_ProcessEnd.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺初始化完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessEnd_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs and raises ProcessEndComplete when the process-end handshake completes.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("工艺初始化启动交握启动完成");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.ProcessEndComplete != null)
                {
                    this.ProcessEndComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺取消启动
        /// </summary>
        public void ProcessCancelRun()
        {
            // Starts the MixerProcessCancel handshake when it exists; it does not call Dispose,
            // unlike the reset methods.
            try
            {
                if (this.H_ProcessCancel != null)
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("工艺取消启动交握启动");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                    this.H_ProcessCancel.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺取消完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessCancel_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs and raises ProcessCancelComplete when the cancel handshake completes.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("工艺取消启动交握启动完成");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.ProcessCancelComplete != null)
                {
                    this.ProcessCancelComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺继续启动
        /// </summary>
        public void ProcessContinueRun()
        {
            // Starts the MixerProcessContinue handshake when it exists.
            try
            {
                if (this.H_ProcessContinue != null)
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("当前工艺继续启动交握启动");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                    this.H_ProcessContinue.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺继续启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessContinue_DeviceActionComplete(object ActionEventArgs)
        {
            // Logs and raises ProcessContinueComplete when the continue handshake completes.
            try
            {
                this.arrLog = new ArrayList();
                this.arrLog.Add("当前工艺继续启动交握启动完成");
                Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");

                if (this.ProcessContinueComplete != null)
                {
                    this.ProcessContinueComplete("10");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺暂停
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void mixerPauseDevice_DeviceActionComplete(object ActionEventArgs)
        {
            // The monitor passes a value whose string form decides the branch: "1" means paused,
            // and anything else is logged as pause cancelled.
            try
            {
                // Only the paused branch raises ProcessPauseComplete; ending the pause is only
                // logged.
                if (ActionEventArgs.ToString() == "1")
                {
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("工艺暂停");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                    if (this.ProcessPauseComplete != null)
                    {
                        this.ProcessPauseComplete("10");
                    }
                }
                else
                {
                    // No event is raised here, so listeners learn that the pause ended only from
                    // other signals such as the state notify object.
                    this.arrLog = new ArrayList();
                    this.arrLog.Add("工艺暂停取消");
                    Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Process, "process");
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        #endregion

        #region 读取工艺参数 返回UI
        /// <summary>
        /// 工艺上传参数
        /// </summary>
        public void GetUpLoadReadValue()
        {
            // Same send, wait up to 10 s and retry pattern as WriteProcess, for reading back the
            // process parameters.
            try
            {
                // Cleared before the read so the handler's set marks this read, not an earlier
                // one.
                this.isUpLoadReadValue = false;
                // The reader is disposed and then used again, as in the real-time loop.
                this.UpLoadReadValue.Dispose();
                this.UpLoadReadValue.GetMoreDeviceValue();

                // The calling thread blocks here for up to about 10 s.
                using (Task task = new Task(() =>
                {
                    int i = 0; //此水印控制超时时间
                    while (i * 100 < 10000) //设置超时时间为10秒钟
                    {
                        if (this.isUpLoadReadValue)
                        {
                            return;
                        }

                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // If no reply arrived in time, the read is repeated on a BackgroundWorker until
                // one does.
                if (!this.isUpLoadReadValue)
                {
                    using (BackgroundWorker EndLoadtask = new BackgroundWorker())
                    {
                        EndLoadtask.DoWork += (send, args) =>
                        {
                            // Each repeated call clears the flag, reads and waits again.
                            this.GetUpLoadReadValue();
                        };
                        EndLoadtask.RunWorkerCompleted += (send, args) =>
                        {
                            EndLoadtask.Dispose();
                        };
                        EndLoadtask.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 工艺上传参数完成
        /// </summary>
        /// <param name="moreDeviceValue">位置值集合</param>
        private void UpLoadReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Turns the raw upload reply into a ProcessParameters tagged with the current SN, work
            // order and batch, and hands it to UpLoadReadValueComplete.
            try
            {
                // Set first, so a reply that later fails to parse still counts as received and
                // GetUpLoadReadValue does not retry it.
                this.isUpLoadReadValue = true;
                foreach (MoreDeviceValue item in moreDeviceValue)
                {
                    if (item.AddressValue != null)
                    {
                        switch (item.Title)
                        {
                            // Only the block titled UpLoadMixerProcessParameter produces a result;
                            // other blocks in the reply are ignored.
                            case "UpLoadMixerProcessParameter": // 工艺参数
                                {
                                    try
                                    {
                                        // SN, work order and batch come from the current process
                                        // state at reply time, not from the PLC.
                                        ProcessParameters processParameters = new ProcessParameters();
                                        processParameters.SN = SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                                        processParameters.WorkOrderNo = SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                                        processParameters.Batch = SystemClass.RealTimeValue.processNotify.CurrentBatch;

                                        foreach (string key in item.AddressValue.Keys)
                                        {
                                            // Addresses are resolved against the
                                            // UpLoadMixerProcessParameter group in the field, the
                                            // first matching device winning.
                                            foreach (Device d in this.gMixerProcessParameter.listDevices)
                                            {
                                                if (d.IO_Address == key)
                                                {
                                                    switch (d.Title)
                                                    {
                                                        case "Type": // 配方属性
                                                            // Type and Condition are parsed as plain integers
                                                            // with no decimal scaling.
                                                            processParameters.Type = int.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Time":// 时间
                                                            // Scaled values are divided by 10 to the power
                                                            // DecimalDigit: a raw "1234" with DecimalDigit 2
                                                            // becomes 12.34. The quotient goes through double
                                                            // and its string form before decimal.Parse, and an
                                                            // unparsable raw value throws into the catch below,
                                                            // so no event is raised for that reply.
                                                            processParameters.Time = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                        case "Temperature": // 温度
                                                            processParameters.Temperature = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                        case "Speed":// 速度
                                                            processParameters.Speed = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                        case "Pressure": // 压力
                                                            processParameters.Pressure = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                        case "Condition": // 条件
                                                            processParameters.Condition = int.Parse(item.AddressValue[key]);
                                                            break;
                                                        case "Current":// 电流
                                                            processParameters.Current = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                        case "Power":// 电能
                                                            processParameters.Power = decimal.Parse((double.Parse(item.AddressValue[key]) / double.Parse("1".PadRight(d.DecimalDigit + 1, '0'))).ToString());
                                                            break;
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        // Raised once per usable reply, after all addresses are
                                        // mapped; fields with no matching device keep
                                        // ProcessParameters' defaults.
                                        if (this.UpLoadReadValueComplete != null)
                                        {
                                            this.UpLoadReadValueComplete(processParameters);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
                                    }

                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        #endregion

        /// <summary>
        /// 设备连接交握
        /// </summary>
        private void TestPLCState()
        {
            // Starts the heartbeat loop and returns at once; only a failure to start the task is
            // caught here.
            try
            {
                // Each pass sends one loopback and either hears a reply within 5 s or reports the
                // connection as lost.
                Task PLCStateT = new Task(() =>
                {
                    while (true)
                    {
                        // sleepTime is 0 on the first pass, so the first probe goes out at once;
                        // every later pass waits 5 s first.
                        System.Threading.Thread.Sleep(this.sleepTime);
                        // Cleared before the send so that only a reply to this probe can end the
                        // wait below.
                        this.isState = false;
                        System.GC.Collect();

                        // The fixed payload "ABC" is sent as the loopback data; the reply is
                        // checked only for being non-empty.
                        this.FpConnectionStatus.LoopBack(this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo, CommandCode.LoopBack, "ABC");
                        // From here on every cycle is 5 s of sleep plus up to 5 s of waiting, so a
                        // lost connection is reported at most about every 10 s.
                        this.sleepTime = 5000;
                        int i = 0; //此水印控制超时时间
                        // The wait allows 50 polls of 100 ms, about 5 s.
                        while (i * 100 < 5000) //设置超时时间为5秒中
                        {
                            if (this.isState)
                            {
                                break;
                            }

                            System.Threading.Thread.Sleep(100);
                            i++;
                        }

                        // A reply has already raised PLCStateComplete(true) in the handler, so the
                        // loop moves straight on to the next cycle.
                        if (isState)
                        {
                            continue;
                        }

                        // Reached only on timeout; listeners get false once per failed cycle, as
                        // long as the PLC stays silent.
                        if (this.PLCStateComplete != null)
                        {
                            this.PLCStateComplete(false);
                        }
                    }
                });
                PLCStateT.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// 读取状态信息
        /// </summary>
        private void FpConnectionStatus_LoopBackComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Handles the loopback reply on FpConnectionStatus.
            try
            {
                // An empty reply is ignored, so the heartbeat loop times out and reports false.
                if (pointValue.Count > 0)
                {
                    this.isState = true;
                    if (this.PLCStateComplete != null)
                    {
                        this.PLCStateComplete(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Instance);
            }
        }

        /// <summary>
        /// Besides being the IDisposable method, it is called by ProcessResetRun and
        /// MixerResetSignalRun; neither the real-time loop, the heartbeat loop nor the other
        /// readers and writers are stopped here.
        /// </summary>
        public void Dispose()
        {
            // Setting isDownload first lets any WriteProcess wait return and keeps it from
            // scheduling a retry.
            this.isDownload = true;
            // Each handshake is disposed in turn; a null handshake, as after the constructor's
            // early return, makes this throw before the rest are reached.
            this.H_ProcessCancel.Dispose();
            this.H_ProcessContinue.Dispose();
            this.H_ProcessEnd.Dispose();
            this.H_ProcessReset.Dispose();
            this.H_ProcessStart.Dispose();
            this.UpLoadReadValue.Dispose();
        }
    }
}
