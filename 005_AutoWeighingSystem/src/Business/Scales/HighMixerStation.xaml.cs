/*
 * Drives one mixer station over a PLC connection: it writes recipe process parameters, runs start,
 * reset, end, cancel and continue handshakes, reads back uploaded parameters, and sets or clears a
 * discharge-ready flag. When run as the high-process instance, it also polls live alarms, states
 * and readings into the shared RealTimeValue model. When the device service is found, the
 * constructor looks up groups by name and wires every protocol, handshake and reader object to a
 * completion handler in this class. Public methods start an operation, and the matching handler
 * raises an event carrying the station's HighProcessTypeEnum. Writes and the upload read wait up
 * to ten seconds for a flag that their handler sets; if it is still unset, they restart themselves
 * on a BackgroundWorker.
 */
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.StationUI;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.Scales
{
    /// <summary>
    /// HighMixerStation.xaml 的交互逻辑
    /// </summary>
    public partial class HighMixerStation : UserControl, IDisposable
    {
        #region  参数
        /// <summary>
        /// Device service whose Name equals StationName. Its IP, Port, StationNo and LineNo address
        /// every write and read, and every group is looked up by name in its listGroups. It stays
        /// null if no service matches, and the constructor then returns before wiring anything.
        /// </summary>
        private DeviceService.Device.DeviceService deviceService;

        /// <summary>
        /// Fixed to the same service name for both process types, so high and low instances use one
        /// connection description and differ only in the group names taken from
        /// HighLowMixerGroupParamModel.
        /// </summary>
        private string StationName = "";

        /// <summary>
        /// Lookup tables for RealTimeReadValue_DeviceActionComplete. An incoming address is matched
        /// against the IO_Address of these groups' devices to find the device Title that names the
        /// RealTimeValue property to set. GetRealTimeReadValue fills them, and it runs only for the
        /// high-process instance.
        /// </summary>
        private Group gMixerState;

        private Group gMixerAlarm;

        private Group gMixerRealTimeParameter;

        /// <summary>
        /// Lookup table for UpLoadReadValue_DeviceActionComplete, taken from
        /// UpLoadMixerProcessParameterGroupName. It maps uploaded addresses to titles such as HType
        /// or LTime.
        /// </summary>
        private Group gMixerProcessParameter;

        /// <summary>
        /// Scratch list that is rebuilt before each log call. WriteReadmeLog receives the lines
        /// added since the last reassignment.
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// Supplies the group names, plus the HighProcessTypeEnum that selects which branch of each
        /// method runs and is passed out with every event.
        /// </summary>
        private HighLowMixerGroupParamModel HighLowMixerGroupParamModel;

        /// <summary>
        /// Log channel for WriteReadmeLog: HighProcessStation or LowProcessStation, chosen in the
        /// constructor.
        /// </summary>
        private string ProcessLogName = "";

        /// <summary>
        /// Holds one entry per parameter address written by the current WriteProcess pass; each
        /// entry starts with isSetComplete false. The write completion handler marks entries and
        /// treats a list with no false entry as a finished download. WriteProcess and the handler
        /// both lock on this list.
        /// </summary>
        private List<FormulaSetComplete> listFormula = new List<FormulaSetComplete>();

        /// <summary>
        /// Five writers, one per parameter kind: type, time, temperature, speed and condition. All
        /// share FpProcess_WriteSeriesDataComplete, which tells replies apart only by the address
        /// they carry.
        /// </summary>
        private FatekProtocol FpProcessType;

        private FatekProtocol FpProcessTime;

        private FatekProtocol FpProcessTemperature;

        private FatekProtocol FpProcessSpeed;

        private FatekProtocol FpProcessCondition;

        /// <summary>
        /// Each Group and PCRequestHandshake pair below drives one handshake on the group named in
        /// the model. An unmatched name leaves the Group null, and it is passed to the handshake as
        /// is. The Run methods check only the handshake field for null.
        /// </summary>
        private Group ProcessStartGroup;

        private PCRequestHandshake H_ProcessStart;

        private Group ProcessResetGroup;

        private PCRequestHandshake H_ProcessReset;

        private Group ProcessEndGroup;

        private PCRequestHandshake H_ProcessEnd;

        private Group ProcessCancelGroup;

        private PCRequestHandshake H_ProcessCancel;

        private Group ProcessContinueGroup;

        private PCRequestHandshake H_ProcessContinue;

        /// <summary>
        /// These monitors are fed the HighMixerPause and LowMixerPause bits by the real-time
        /// handler through DeviceValue. Their DeviceActionComplete handlers raise
        /// ProcessPauseComplete when the argument reads "1".
        /// </summary>
        private MonitorDevice highMixerPauseDevice;

        private MonitorDevice lowMixerPauseDevice;

        /// <summary>
        /// Reader for every device in the MixerRealTime group. GetRealTimeReadValue polls it about
        /// every 500 ms, and each result's Title picks the branch of the completion handler that
        /// processes it.
        /// </summary>
        private MoreDeviceRead RealTimeReadValue;

        /// <summary>
        /// Reader for the upload group, run on demand by GetUpLoadReadValue.
        /// </summary>
        private MoreDeviceRead UpLoadReadValue;

        /// <summary>
        /// Writes zeros to every address of the reset-signal group. MixerResetSignalRun reruns it.
        /// </summary>
        private MoreDeviceWrite MDRMixerReset;

        /// <summary>
        /// Single-bit writers for the discharge-ready flag. Each has its own completion handler, so
        /// the on and off waits track separate flags.
        /// </summary>
        private FatekProtocol FpDischargeReadyFlagOn;

        private FatekProtocol FpDischargeReadyFlagOff;

        //写入状态
        private bool isDownload = true;

        /// <summary>
        /// GetUpLoadReadValue sets this false and its completion handler sets it true, and the 10 s
        /// wait loop polls it. isDownload plays the same role for WriteProcess, and Dispose also
        /// forces isDownload to true.
        /// </summary>
        private bool isUpLoadReadValue = false;

        /// <summary>
        /// Flags for DischargeReadyFlagOn and DischargeReadyFlagOff. Each is cleared before its
        /// write and set by the matching completion handler; they start true, so nothing is pending
        /// before the first call.
        /// </summary>
        private bool isDischargeReadyFlagOn = true;

        private bool isDischargeReadyFlagOff = true;
        #endregion

        /// <summary>
        /// Builds every device object for the station from the model, and deviceService must be
        /// resolved first. If no service is found, the constructor returns, and every protocol,
        /// handshake and reader field stays null. The reset-signal, MixerRealTime and upload groups
        /// are dereferenced directly, so these groups must exist in the device configuration or
        /// construction throws. The high-process instance finishes by starting real-time polling
        /// and the reset signal on a background task.
        /// </summary>
        public HighMixerStation(HighLowMixerGroupParamModel highLowMixerGroupParamModel)
        {
            InitializeComponent();

            HighLowMixerGroupParamModel = highLowMixerGroupParamModel;

            // Only HighProcess selects the high log name; any other enum value logs under
            // LowProcessStation.
            if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
            {
                ProcessLogName = "HighProcessStation";
            }
            else
            {
                ProcessLogName = "LowProcessStation";
            }


            //列队化
            StationName = "HighLowMixerScale01";

            // FirstOrDefault takes the first service with a matching Name, so any later services
            // with the same name are ignored.
            deviceService = Common.SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();

            if (deviceService == null) return;

            //工艺参数写入
            FpProcessType = new FatekProtocol();
            ((FatekProtocolYH)FpProcessType).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpProcess_WriteSeriesDataComplete);

            FpProcessTime = new FatekProtocol();
            ((FatekProtocolYH)FpProcessTime).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpProcess_WriteSeriesDataComplete);

            FpProcessTemperature = new FatekProtocol();
            ((FatekProtocolYH)FpProcessTemperature).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpProcess_WriteSeriesDataComplete);

            FpProcessSpeed = new FatekProtocol();
            ((FatekProtocolYH)FpProcessSpeed).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpProcess_WriteSeriesDataComplete);

            FpProcessCondition = new FatekProtocol();
            ((FatekProtocolYH)FpProcessCondition).WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpProcess_WriteSeriesDataComplete);

            #region 工艺启动
            // All five handshakes use the names from the model, an empty second argument, and the
            // same IP, Port and StationNo. Each subscribes its own completion handler, which
            // forwards the station type through a public event.
            ProcessStartGroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.ProcessStartGroupName).FirstOrDefault();

            H_ProcessStart = new PCRequestHandshake(ProcessStartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);

            H_ProcessStart.DeviceActionComplete += H_ProcessStart_DeviceActionComplete;
            #endregion

            #region 工艺复归
            ProcessResetGroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.MixerResetGroupName).FirstOrDefault();

            H_ProcessReset = new PCRequestHandshake(ProcessResetGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);

            H_ProcessReset.DeviceActionComplete += H_ProcessReset_DeviceActionComplete;
            #endregion

            #region 工艺初始化
            ProcessEndGroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.MixerProcessEndGroupName).FirstOrDefault();

            H_ProcessEnd = new PCRequestHandshake(ProcessEndGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);

            H_ProcessEnd.DeviceActionComplete += H_ProcessEnd_DeviceActionComplete;
            #endregion

            #region 工艺取消
            ProcessCancelGroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.MixerProcessCancelGroupName).FirstOrDefault();

            H_ProcessCancel = new PCRequestHandshake(ProcessCancelGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);

            H_ProcessCancel.DeviceActionComplete += H_ProcessCancel_DeviceActionComplete;
            #endregion

            #region 当前工艺继续
            ProcessContinueGroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.MixerProcessContinueGroupName).FirstOrDefault();

            H_ProcessContinue = new PCRequestHandshake(ProcessContinueGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);

            H_ProcessContinue.DeviceActionComplete += H_ProcessContinue_DeviceActionComplete;
            #endregion

            #region  工艺参数暂停写入
            // Both monitors log under the station's channel. Their handlers react only to the
            // value passed in ActionEventArgs, not to MonitorName.
            highMixerPauseDevice = new MonitorDevice(ProcessLogName);
            highMixerPauseDevice.DeviceActionComplete += highMixerPauseDevice_DeviceActionComplete;
            highMixerPauseDevice.MonitorName = "高混机暂停";

            lowMixerPauseDevice = new MonitorDevice(ProcessLogName);
            lowMixerPauseDevice.DeviceActionComplete += lowMixerPauseDevice_DeviceActionComplete;
            lowMixerPauseDevice.MonitorName = "高混机暂停";
            #endregion

            #region  工艺复归交握读值
            // Builds the reset write list: one MoreDeviceValue per device in the reset-signal
            // group, each holding dv.Length strings of "0". For example, a device of Length 2 gets
            // {"0","0"}. The group lookup has no null check, so the group named by
            // MixerResetSignalGroupName must exist.
            List<MoreDeviceValue> MixerResetSignalValueList = new List<MoreDeviceValue>();
            foreach (DeviceService.Device.Device dv in deviceService.listGroups.Where(n => n.Name == HighLowMixerGroupParamModel.MixerResetSignalGroupName).FirstOrDefault().listDevices)
            {
                MoreDeviceValue moreDeviceValue = new MoreDeviceValue();
                moreDeviceValue.IO_Address = dv.IO_Address;
                moreDeviceValue.DataType = dv.DataType;
                moreDeviceValue.Value = new string[dv.Length];
                for (int i = 0; i < dv.Length; i++)
                {
                    moreDeviceValue.Value[i] = "0";
                }
                MixerResetSignalValueList.Add(moreDeviceValue);
            }
            // The list is built once here. MixerResetSignalRun creates no new list; it only
            // disposes and reruns this writer.
            MDRMixerReset = new MoreDeviceWrite(MixerResetSignalValueList, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MDRMixerReset.DeviceActionComplete += MDRMixerReset_DeviceActionComplete;
            #endregion

            #region  排料备妥旗标ON
            // Separate on and off writers let each completion handler know which flag to set.
            FpDischargeReadyFlagOn = new FatekProtocol();
            ((FatekProtocolYH)FpDischargeReadyFlagOn).WriteSeriesDataComplete += FpDischargeReadyFlagOn_WriteSeriesDataComplete;
            #endregion

            #region 排料备妥旗标OFF
            FpDischargeReadyFlagOff = new FatekProtocol();
            ((FatekProtocolYH)FpDischargeReadyFlagOff).WriteSeriesDataComplete += FpDischargeReadyFlagOff_WriteSeriesDataComplete;
            #endregion

            #region 高混机实时参数读值
            // Each read entry copies address, data type, byte width, decimal digits, length, step
            // and title from a device in the MixerRealTime group; this group name is fixed in code
            // rather than taken from the model. The completion handler acts only on the titles
            // MixerAlarm, MixerState and MixerRealTimeParameter, so a device with another title is
            // read but ignored.
            var group = deviceService.listGroups.Where(g => g.Name == "MixerRealTime").ToList().FirstOrDefault();
            List<MoreDeviceValue> hMixerRealTimeReadValue = new List<MoreDeviceValue>();
            foreach (DeviceService.Device.Device dv in group.listDevices)
            {
                MoreDeviceValue moreDeviceValue = new MoreDeviceValue();
                moreDeviceValue.IO_Address = dv.IO_Address;
                moreDeviceValue.DataType = dv.DataType;
                moreDeviceValue.Byte = dv.Byte;
                moreDeviceValue.DecimalDigit = dv.DecimalDigit;
                moreDeviceValue.IsComplete = false;
                moreDeviceValue.Length = dv.Length;
                moreDeviceValue.Step = dv.Step;
                moreDeviceValue.Title = dv.Title;
                hMixerRealTimeReadValue.Add(moreDeviceValue);
            }
            RealTimeReadValue = new MoreDeviceRead(hMixerRealTimeReadValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
            RealTimeReadValue.DeviceActionComplete += RealTimeReadValue_DeviceActionComplete;
            #endregion

            #region 工艺参数上传读值
            // Builds the same kind of read list for the group named by
            // UpLoadMixerParameterGroupName. The handler acts only on the titles
            // UpLoadHighMixerProcessParameter and UpLoadLowMixerProcessParameter.
            var upLoadgroup = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.UpLoadMixerParameterGroupName).ToList().FirstOrDefault();
            List<MoreDeviceValue> UpLoadMixerParameterReadValue = new List<MoreDeviceValue>();
            foreach (DeviceService.Device.Device dv in upLoadgroup.listDevices)
            {
                MoreDeviceValue moreDeviceValue = new MoreDeviceValue();
                moreDeviceValue.IO_Address = dv.IO_Address;
                moreDeviceValue.DataType = dv.DataType;
                moreDeviceValue.Byte = dv.Byte;
                moreDeviceValue.DecimalDigit = dv.DecimalDigit;
                moreDeviceValue.IsComplete = false;
                moreDeviceValue.Length = dv.Length;
                moreDeviceValue.Step = dv.Step;
                moreDeviceValue.Title = dv.Title;
                UpLoadMixerParameterReadValue.Add(moreDeviceValue);
            }
            UpLoadReadValue = new MoreDeviceRead(UpLoadMixerParameterReadValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
            UpLoadReadValue.DeviceActionComplete += UpLoadReadValue_DeviceActionComplete;

            #endregion
            // Uploaded addresses are decoded through this group, which comes from a different
            // model name, UpLoadMixerProcessParameterGroupName, than the read list above. An
            // address missing from this group is read but not decoded.
            gMixerProcessParameter = deviceService.listGroups.Where(g => g.Name == HighLowMixerGroupParamModel.UpLoadMixerProcessParameterGroupName).ToList().FirstOrDefault();

            //初始化实时参数
            if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
            {
                // Only the high-process instance polls live values and sends the reset signal at
                // start; a low-process instance starts neither. GetRealTimeReadValue returns as
                // soon as its loop task starts, so MixerResetSignalRun follows at once on this
                // same task.
                Task task = new Task(() =>
                    {
                        GetRealTimeReadValue();
                        MixerResetSignalRun();
                    });
                task.Start();
            }
        }
        /// <summary>
        /// 循环获取实时值
        /// </summary>
        private void GetRealTimeReadValue()
        {
            try
            {
                // The three lookup groups are assigned before the loop starts, so the handler can
                // resolve addresses from the first poll. If a name is missing, that field stays
                // null, and the matching branch of the handler throws inside its own try and is
                // logged.
                gMixerAlarm = deviceService.listGroups.Where(g => g.Name == "MixerAlarm").ToList().FirstOrDefault();
                gMixerRealTimeParameter = deviceService.listGroups.Where(g => g.Name == "MixerRealTimeParameter").ToList().FirstOrDefault();
                gMixerState = deviceService.listGroups.Where(g => g.Name == "MixerState").ToList().FirstOrDefault();
                // The loop has no exit condition and runs for the life of the process at about two
                // reads per second; no handle to its Task is kept. Each pass calls Dispose on the
                // reader and then GetMoreDeviceValue, the same order GetUpLoadReadValue uses.
                // Results arrive through RealTimeReadValue_DeviceActionComplete rather than as a
                // return value.
                Task task = new Task(() =>
                    {
                        while (true)
                        {
                            RealTimeReadValue.Dispose();
                            RealTimeReadValue.GetMoreDeviceValue();
                            System.Threading.Thread.Sleep(500);
                        }
                    });
                task.Start();
            }
            catch (Exception ex)
            {
                // Only exceptions from the group lookups or from starting the task reach this
                // catch; exceptions thrown inside the loop do not.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Routes one batch of real-time reads into the shared RealTimeValue model. Each
        /// MoreDeviceValue is handled by its Title. For each address key, the device with the same
        /// IO_Address in the matching lookup group gives a second Title that names the property to
        /// set. Entries with null AddressValue are skipped, and a key with no matching device or an
        /// unlisted title changes nothing.
        /// </summary>
        private void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            
            try
            {
                foreach (MoreDeviceValue mdv in moreDeviceValue)
                {
                    if (mdv.AddressValue != null)
                    {
                        switch (mdv.Title)
                        {
                            #region  报警
                            case "MixerAlarm":
                                try
                                {
                                    // For each key, the inner loop stops at the first device with
                                    // that address, so duplicate addresses in the group resolve to
                                    // the first device's title. A value of "1" sets the flag true;
                                    // any other string, including "0" or empty, sets it false.
                                    foreach (string k in mdv.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device dv in gMixerAlarm.listDevices)
                                        {
                                            if (dv.IO_Address == k)
                                            {
                                                switch (dv.Title)
                                                {
                                                    case "HMixerFeedingDoorAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HMixerFeedingDoorAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HDischargeDoorAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HDischargeDoorAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LDischargeDoorAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.LDischargeDoorAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HMotorAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HMotorAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LMotorAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.LMotorAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HMixerCurrentTooHigh":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCurrentTooHigh = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LMixerCurrentTooHigh":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.LMixerCurrentTooHigh = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HMixerTemperatureTooHigh":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HMixerTemperatureTooHigh = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LMixerTemperatureTooHigh":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.LMixerTemperatureTooHigh = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HighConditionsNotSatisfied":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HighConditionsNotSatisfied = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LowConditionsNotSatisfied":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.LowConditionsNotSatisfied = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "ScaleCommunicationAbnormal":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.ScaleCommunicationAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "MixerCommunicationAbnormal":
                                                        // The device title MixerCommunicationAbnormal maps
                                                        // to the property HMixerCommunicationAbnormal, so
                                                        // search by the device title when tracing this
                                                        // alarm.
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HMixerCommunicationAbnormal = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HWaitDischarge":
                                                        Common.SystemClass.RealTimeValue.MachineAlarm.HWaitDischarge = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                }
                                                break;
                                            }

                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure here abandons the remaining alarm keys of this
                                    // entry, but later entries in the batch are still handled.
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                                }
                                break;
                            #endregion
                            #region  状态
                            case "MixerState":
                                try
                                {
                                    // State bits follow the same rule: "1" is true and anything
                                    // else is false. Each key is resolved against the MixerState
                                    // group.
                                    foreach (string k in mdv.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device dv in gMixerState.listDevices)
                                        {
                                            if (dv.IO_Address == k)
                                            {
                                                switch (dv.Title)
                                                {
                                                    case "HMixerFeedingDoorOpenEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorOpenEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HMixerFeedingDoorCloseEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HMixerFeedingDoorCloseEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HDischargeDoorOpenEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorOpenEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HDischargeDoorCloseEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HDischargeDoorCloseEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LDischargeDoorOpenEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorOpenEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LDischargeDoorCloseEnough":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.LDischargeDoorCloseEnough = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "MixerDischarge":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HighLowMixerDischarge = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HandFeedingComplete":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HandFeedingComplete = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    // One control-mode bit is copied to three places:
                                                    // Auto on both the high and low parameter notifiers,
                                                    // and MixerControlMode on the state notifier. All
                                                    // three therefore always hold the same value.
                                                    case "MixerControlMode":
                                                        Common.SystemClass.RealTimeValue.HMixerParametersNotify.Auto = mdv.AddressValue[k] == "1" ? true : false;
                                                        Common.SystemClass.RealTimeValue.LMixerParametersNotify.Auto = mdv.AddressValue[k] == "1" ? true : false;
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HHostMotorRun":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LHostMotorRun":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.LHostMotorRun = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    // Pause bits go both to the state model and to the
                                                    // pause monitors, whose handlers decide whether
                                                    // ProcessPauseComplete is raised.
                                                    case "HighMixerPause":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HighMixerPause = mdv.AddressValue[k] == "1" ? true : false;
                                                        highMixerPauseDevice.DeviceValue = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "LowMixerPause":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.LowMixerPause = mdv.AddressValue[k] == "1" ? true : false;
                                                        lowMixerPauseDevice.DeviceValue = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HighMixerRunning":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HighMixerRunning = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                    case "HighMixerHighSpeed":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.HighMixerHighSpeed = mdv.AddressValue[k] == "1" ? true : false;
                                                        // The speed text is set only when MixerControlMode
                                                        // and HHostMotorRun are both true. It uses their
                                                        // current values: from this batch if their keys came
                                                        // earlier, otherwise from the previous poll.
                                                        // Resource W1016 is used when HighMixerHighSpeed is
                                                        // true and W1017 when it is false. If the condition
                                                        // fails, the text becomes an empty string.
                                                        if (Common.SystemClass.RealTimeValue.mixerStateNotify.MixerControlMode && Common.SystemClass.RealTimeValue.mixerStateNotify.HHostMotorRun)
                                                        {

                                                            if (Common.SystemClass.RealTimeValue.mixerStateNotify.HighMixerHighSpeed)
                                                            {
                                                                Common.SystemClass.RealTimeValue.processNotify.HighLowSpeed = Application.Current.FindResource("W1016").ToString();
                                                            }
                                                            else
                                                            {
                                                                Common.SystemClass.RealTimeValue.processNotify.HighLowSpeed = Application.Current.FindResource("W1017").ToString();
                                                            }
                                                        }
                                                        else
                                                            Common.SystemClass.RealTimeValue.processNotify.HighLowSpeed = "";

                                                        break;
                                                    case "LowMixerRunning":
                                                        Common.SystemClass.RealTimeValue.mixerStateNotify.LowMixerRunning = mdv.AddressValue[k] == "1" ? true : false;
                                                        break;
                                                }
                                                break;
                                            }

                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                                }
                                break;
                            #endregion
                            #region  实时值
                            case "MixerRealTimeParameter":
                                try
                                {
                                    // Live readings are parsed with decimal.Parse exactly as
                                    // received, with no DecimalDigit scaling. A non-numeric string
                                    // throws and ends this entry's handling for the batch.
                                    foreach (string k in mdv.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device dv in gMixerRealTimeParameter.listDevices)
                                        {
                                            if (dv.IO_Address == k)
                                            {
                                                switch (dv.Title)
                                                {
                                                    case "HTemperature":
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Temperature = decimal.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "LTemperature":
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowTemperature = decimal.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "HCurrent":
                                                        // High current is reduced by 5 when the parsed
                                                        // reading exceeds 5: a reading of 12 is stored as 7,
                                                        // while 5 or 4 is stored unchanged. The raw value is
                                                        // assigned first and then overwritten with the
                                                        // adjusted one.
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current = decimal.Parse(mdv.AddressValue[k]); Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current = Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current > 5 ? Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current - 5 : Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Current;
                                                        break;
                                                    case "LCurrent":
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent = decimal.Parse(mdv.AddressValue[k]);
                                                        // Low current uses a different rule: readings above
                                                        // 10 are reduced by 8. So 15 becomes 7, 11 becomes
                                                        // 3, and 10 stays 10.
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent = Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent > 10 ? Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent - 8 : Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowCurrent;
                                                        break;
                                                    case "HTime":
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.Time = decimal.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "LTime":
                                                        Common.SystemClass.RealTimeValue.mixerRealTimeParameterNotify.LowTime = decimal.Parse(mdv.AddressValue[k]);
                                                        break;
                                                }
                                                break;
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                                }
                                break;
                                #endregion
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Catches only failures outside the three per-title try blocks, such as reading
                // mdv.Title.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);

            }
        }
        #region 工艺复归交握
        /// <summary>
        /// 工艺复归启动交握启动
        /// </summary>
        public void MixerResetSignalRun()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺复归PC交握讯号");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Dispose runs before the reset write. It sets isDownload true, which makes a
                // pending WriteProcess wait end without a retry, and disposes the five handshakes
                // and the upload reader. The reset writer is then disposed and run again, in the
                // same dispose-then-act order the readers use.
                Dispose();
                if (MDRMixerReset != null)
                {
                    MDRMixerReset.Dispose();
                    MDRMixerReset.WriteMixedValue();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 工艺复归交握启动完成事件
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void MDRMixerReset_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺复归PC交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Only a fixed message is logged; the values in the result list are not checked.
                // Subscribers receive only this station's process type.
                if (MixerResetSignalComplete != null)
                {
                    MixerResetSignalComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised after the reset-signal write reports completion, including the write started by
        /// the constructor.
        /// </summary>
        public event ScaleEventArgs MixerResetSignalComplete;

        #endregion
        #region   工艺参数写入,工艺启动交握
        /// <summary>
        /// Sends the current recipe step to the PLC and waits for every write to be confirmed. It
        /// reads CurrentProcess from processNotify (high) or processLowNotify (low), writes each
        /// parameter whose device title matches, and records the address in listFormula. It then
        /// blocks up to 10 s for FpProcess_WriteSeriesDataComplete to set isDownload. If isDownload
        /// is still false, the whole method runs again on a BackgroundWorker, and this repeats
        /// until a pass completes or Dispose sets the flag.
        /// </summary>
        public void WriteProcess()
        {
            try
            {
                // Cleared before any write is sent, so only a completion from this pass, or
                // Dispose, can set it back.
                isDownload = false;

                // group is used inside the loop without a null check. A missing
                // MixerProcessParameterGroupName throws into the outer catch, which logs it and
                // skips the retry code.
                var group = deviceService.listGroups.Where(n => n.Name == HighLowMixerGroupParamModel.MixerProcessParameterGroupName).FirstOrDefault();
                // The completion handler takes the same lock. A reply that arrives while this loop
                // is still sending therefore waits until every address of the pass is listed.
                // Without the lock, an early reply could find a one-entry list fully set and end
                // the download too soon.
                lock (listFormula)
                {
                // Clearing drops entries from an earlier pass. A late reply from that pass still
                // marks an entry if its address is written again in this pass.
                listFormula.Clear();
                //发写入下载
                foreach (DeviceService.Device.Device dv in group.listDevices)
                {
                    if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                    {
                        switch (dv.Title)
                        {
                            case "HType":
                                string[] _value = new string[1];
                                Function function = Function.GetIns();
                                var cc = Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type;
                                // Type is written unscaled. Convert10To16 gets a width argument of
                                // 4 when the device's Byte is 1 and 8 otherwise. One string is
                                // written per address; dv.Length only appears in the log line.
                                _value[0] = function.Convert10To16(cc, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessType).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type + ":" + Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage, Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "HMixingTime":
                                string[] _value1 = new string[1];
                                Function function1 = Function.GetIns();
                                // Time is scaled by 10 to the power of DecimalDigit, because
                                // "1".PadRight(DecimalDigit + 1, '0') gives "1" for 0, "10" for 1
                                // and "100" for 2. For example, MixingTime 12.37 with DecimalDigit
                                // 1 gives 123.7, floored to 123, then converted and written. A
                                // product outside the int range makes int.Parse throw, which ends
                                // the pass in the outer catch with no retry.
                                var cc1 = int.Parse(Math.Floor(Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime * int.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                _value1[0] = function1.Convert10To16(cc1, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessTime).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value1);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.MixingTime, Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "HTemperature":
                                string[] _value2 = new string[1];
                                Function function2 = Function.GetIns();
                                // Temperature uses the same scaling as time: 85.56 with
                                // DecimalDigit 1 becomes 855.6, floored to 855.
                                var cc2 = int.Parse(Math.Floor(Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature * int.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString()); 
                                _value2[0] = function2.Convert10To16(cc2, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessTemperature).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value2);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Temperature, Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "HSpeed":
                                string[] _value3 = new string[1];
                                Function function3 = Function.GetIns();
                                var cc3 = Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.HighLowSpeed;
                                // The written value is CurrentProcess.HighLowSpeed, unscaled,
                                // converted with the same width rule as type.
                                _value3[0] = function3.Convert10To16(cc3, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessSpeed).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value3);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Speed, Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "HCondition":
                                string[] _value4 = new string[1];
                                Function function4 = Function.GetIns();
                                var cc4 = Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition;
                                // Condition is written unscaled, like type.
                                _value4[0] = function4.Convert10To16(cc4, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessCondition).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value4);
                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Condition, Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            // Devices with other titles get no write and no listFormula entry, so
                            // they are never waited for.
                            default:
                                break;
                        }
                    }
                    else if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                    {
                        // The low branch handles LType, LMixingTime, LTemperature and LCondition,
                        // using the same scaling rules as the high branch. It has no speed case,
                        // so a speed device in the group is neither written nor awaited.
                        switch (dv.Title)
                        {
                            case "LType":
                                string[] _value = new string[1];
                                Function function = Function.GetIns();
                                var cc = Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type;
                                _value[0] = function.Convert10To16(cc, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessType).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type + ":" + Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage, Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "LMixingTime":
                                string[] _value1 = new string[1];
                                Function function1 = Function.GetIns();
                                var cc1 =int.Parse(Math.Floor(Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.MixingTime * int.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                _value1[0] = function1.Convert10To16(cc1, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessTime).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value1);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.MixingTime, Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "LTemperature":
                                string[] _value2 = new string[1];
                                Function function2 = Function.GetIns();
                                var cc2 =int.Parse(Math.Floor(Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Temperature * int.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                _value2[0] = function2.Convert10To16(cc2, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessTemperature).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value2);

                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Temperature, Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            case "LCondition":
                                string[] _value4 = new string[1];
                                Function function4 = Function.GetIns();
                                var cc4 = Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Condition;
                                _value4[0] = function4.Convert10To16(cc4, dv.Byte == 1 ? 4 : 8);
                                ((FatekProtocolYH)FpProcessCondition).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE, dv.IO_Address, _value4);
                                arrLog = new ArrayList();
                                arrLog.Add(String.Format("产线:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", deviceService.LineNo, dv.Title, dv.IO_Address, dv.Length, Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Condition, Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo, Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.INFO, ProcessLogName);

                                listFormula.Add(new Business.StationUI.FormulaSetComplete() { IO_Address = dv.IO_Address, isSetComplete = false });
                                break;
                            default:
                                break;
                        }
                    }

                }
                }
                //循环返回的点位，全数写入，返回工艺值就启动工艺启动交握

                //开始计时
                using (Task task = new Task(() =>
                {
                    // The wait checks isDownload every 100 ms, at most 100 times (i runs from 0 to
                    // 99 while i*100 < 10000), or about 10 s. task.Wait blocks the calling thread
                    // for that whole time.
                    int i = 0;
                    while (i * 100 < 10 * 1000)
                    {
                        if (isDownload) break;
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                //不完整成功就重新写入
                if (!isDownload)
                {
                    // The retry reruns WriteProcess from the top on a worker thread, so it resends
                    // every parameter, not just unconfirmed ones. This call returns without
                    // waiting for the retry.
                    using (BackgroundWorker bw=new BackgroundWorker())
                    {
                         bw.DoWork+= (object send, DoWorkEventArgs args)=> 
                        {
                            WriteProcess();
                        };
                        bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args)=> 
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Handles replies from all five parameter writers. It logs every returned address and
        /// value, marks the listFormula entry for the reply's first key, and when no entry is still
        /// false sets isDownload and raises ProcessWriteComplete. Only the first key is matched, so
        /// a reply carrying several addresses confirms one entry. A reply for an address not in the
        /// list marks nothing but still triggers the completeness check.
        /// </summary>
        private void FpProcess_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string k in pointValue.Keys)
                {
                    arrLog.Add(deviceService.LineNo + "工艺写入 " + k + " " + pointValue[k]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);

                bool allComplete;
                lock (listFormula)
                {
                // pointValue.Keys.First() throws on an empty reply; the outer catch logs it, and
                // nothing is marked.
                FormulaSetComplete formualSetComplete = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (formualSetComplete != null)
                {
                    formualSetComplete.isSetComplete = true;
                }
                allComplete = listFormula.Where(isc => isc.isSetComplete == false).Count() == 0;
                }

                if (allComplete)
                {
                    isDownload = true;

                    //工艺启动
                    try
                    {
                        if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(String.Format("{0},{1}:工艺写入成功", Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type, Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                        }
                        else if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(String.Format("{0},{1}:工艺写入成功", Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type, Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                        }
                        // Raising ProcessWriteComplete does not start the process; the start
                        // handshake is the separate public ProcessStartRun.
                        if (ProcessWriteComplete != null)
                        {
                            ProcessWriteComplete(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when every listed parameter of a WriteProcess pass has been confirmed.
        /// </summary>
        public event ScaleEventArgs ProcessWriteComplete;
        /// <summary>
        /// 工艺启动交握启动
        /// </summary>
        public void ProcessStartRun()
        {
            try
            {
                // Does nothing when the handshake was never built, such as after the constructor
                // returned early. The log line reads the current process from the notifier that
                // matches the station type.
                if (H_ProcessStart != null)
                {
                    if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(String.Format("{0},{1}:工艺启动交握启动", Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type.ToString(), Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    }
                    else if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add(String.Format("{0},{1}:工艺启动交握启动", Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type.ToString(), Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    }
                    // The handshake's completion is reported through
                    // H_ProcessStart_DeviceActionComplete, not by this call.
                    H_ProcessStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 工艺启动交握启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // The ActionEventArgs argument is not read. The handler logs the current process
                // of the matching notifier and forwards only the station type.
                if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(String.Format("{0},{1}:工艺启动交握启动完成", Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.Type.ToString(), Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                }
                else if (HighLowMixerGroupParamModel.HighProcessTypeEnum == HighProcessTypeEnum.LowProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(String.Format("{0},{1}:工艺启动交握启动完成", Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.Type.ToString(), Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                }
                if (ProcessStartComplete != null)
                {
                    ProcessStartComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when the start handshake reports completion.
        /// </summary>
        public event ScaleEventArgs ProcessStartComplete;
        #endregion

        #region 工艺复归交握
        /// <summary>
        /// 工艺复归启动交握启动
        /// </summary>
        public void ProcessResetRun()
        {
            try
            {
                // Calling Dispose before the reset handshake also sets isDownload, so a pending
                // WriteProcess wait ends without a retry. It also disposes H_ProcessReset, which
                // is then used for DeviceAction.
                Dispose();
                if (H_ProcessReset != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺复归启动交握启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    H_ProcessReset.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 工艺复归交握启动完成事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessReset_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺复归启动交握启动完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // ProcessResetComplete carries only the station type; the handshake's argument is
                // not passed on.
                if (ProcessResetComplete != null)
                {
                    ProcessResetComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when the reset handshake reports completion.
        /// </summary>
        public event ScaleEventArgs ProcessResetComplete;

        #endregion

        #region 工艺初始化

        /// <summary>
        /// 工艺初始化交握启动
        /// </summary>
        public void ProcessEndRun()
        {
            try
            {
                // Unlike reset, the end, cancel and continue handshakes do not call Dispose first,
                // so a pending WriteProcess wait keeps running alongside them.
                if (H_ProcessEnd != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺初始化启动交握启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    H_ProcessEnd.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }

        }
        /// <summary>
        /// 工艺初始化 交握启动完成事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessEnd_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺初始化启动交握启动完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Subscribers get the station type only; the handshake argument is ignored.
                if (ProcessEndComplete != null)
                {
                    ProcessEndComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when the end handshake reports completion.
        /// </summary>
        public event ScaleEventArgs ProcessEndComplete;

        #endregion

        #region  工艺取消
        /// <summary>
        /// 工艺取消交握启动
        /// </summary>
        public void ProcessCancelRun()
        {
            try
            {
                // Does nothing when the handshake was never built; otherwise it logs and starts
                // the cancel handshake.
                if (H_ProcessCancel != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺取消启动交握启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    H_ProcessCancel.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Logs completion of the cancel handshake and raises ProcessCancelComplete with the
        /// station type; the argument is not read.
        /// </summary>
        private void H_ProcessCancel_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺取消启动交握启动完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                if (ProcessCancelComplete != null)
                {
                    ProcessCancelComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when the cancel handshake reports completion.
        /// </summary>
        public event ScaleEventArgs ProcessCancelComplete;


        #endregion

        #region 当前工艺继续

        /// <summary>
        /// 当前工艺继续交握启动
        /// </summary>
        public void ProcessContinueRun()
        {
            try
            {
                // Does nothing when the handshake was never built; otherwise it logs and starts
                // the continue handshake.
                if (H_ProcessContinue != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前工艺继续启动交握启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    H_ProcessContinue.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 当前工艺继续启动交握启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void H_ProcessContinue_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("当前工艺继续启动交握启动完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Forwards only the station type; the argument is ignored.
                if (ProcessContinueComplete != null)
                {
                    ProcessContinueComplete.Invoke(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised when the continue handshake reports completion.
        /// </summary>
        public event ScaleEventArgs ProcessContinueComplete;
        #endregion

        #region 工艺参数暂停写入

        /// <summary>
        /// 高混机暂停工艺参数写入启动
        /// </summary>
        private void highMixerPauseDevice_DeviceActionComplete(object ActionEventArgs)
        {
            // ActionEventArgs.ToString() equal to "1" means paused: the handler logs and raises
            // ProcessPauseComplete with HighProcess. Any other value is logged as a pause cancel
            // and raises nothing. The type passed is fixed to HighProcess rather than taken from
            // the model. A null argument throws on ToString and is logged.
            try
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("高混工艺暂停");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    if (ProcessPauseComplete != null)
                    {
                        ProcessPauseComplete.Invoke(HighProcessTypeEnum.HighProcess);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("高混工艺暂停取消");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 低混机暂停工艺参数写入启动
        /// </summary>
        private void lowMixerPauseDevice_DeviceActionComplete(object ActionEventArgs)
        {
            // Same rule as the high monitor, but the type passed is fixed to LowProcess.
            try
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混工艺暂停");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    if (ProcessPauseComplete != null)
                    {
                        ProcessPauseComplete.Invoke(HighProcessTypeEnum.LowProcess);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混工艺暂停取消");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised only when a pause begins, not when it is cancelled; the argument says which mixer
        /// paused.
        /// </summary>
        public event ScaleEventArgs ProcessPauseComplete;

        #endregion

        #region 工艺参数上传读值
        /// <summary>
        /// 工艺参数上传读值
        /// </summary>
        public void GetUpLoadReadValue()
        {
            try
            {
                // Clears the flag and then resets and rereads the upload group. The handler sets
                // the flag as its first step, so any reply ends the wait, even one whose entries
                // all have null AddressValue and raise no event.
                isUpLoadReadValue = false;
                // The reader is disposed just before each read, the same order the real-time loop
                // uses.
                UpLoadReadValue.Dispose();
                UpLoadReadValue.GetMoreDeviceValue();
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    // Waits at most 100 checks of 100 ms, about 10 s, and blocks the caller for
                    // that time.
                    while (i * 100 < 10 * 1000)
                    {
                        if (isUpLoadReadValue) break;
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                //不完整成功就重新读取
                if (!isUpLoadReadValue)
                {
                    // On timeout, the whole read restarts on a BackgroundWorker and repeats until
                    // a reply arrives. Dispose releases the reader but does not change this flag.
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            GetUpLoadReadValue();
                        };
                        bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Builds one ProcessParameters for each entry whose Title names the high or low upload.
        /// SN, work order and batch come from that side's notifier, and each address is decoded
        /// through gMixerProcessParameter by device title. The event gets the station's own type,
        /// not one derived from the matched title.
        /// </summary>
        private void UpLoadReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                // Set before anything is parsed, so a parse failure below still ends the wait in
                // GetUpLoadReadValue without a retry. The error is logged, and no event is raised
                // for the failing entry or any entry after it.
                isUpLoadReadValue = true;
                foreach (MoreDeviceValue mdv in moreDeviceValue)
                {
                    if (mdv.AddressValue != null)
                    {
                        switch (mdv.Title)
                        {
                            case "UpLoadHighMixerProcessParameter":
                                {
                                    ProcessParameters processParameters = new ProcessParameters();
                                    processParameters.SN = Common.SystemClass.RealTimeValue.processNotify.CurrentProcess.SN;
                                    processParameters.WorkOrderNo = Common.SystemClass.RealTimeValue.processNotify.WorkOrderNo;
                                    processParameters.Batch = Common.SystemClass.RealTimeValue.processNotify.CurrentBatch;
                                    foreach (string k in mdv.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device dv in gMixerProcessParameter.listDevices)
                                        {
                                            if (dv.IO_Address == k)
                                            {
                                                switch (dv.Title)
                                                {
                                                    case "HType":
                                                        // Type, speed and condition are parsed as whole
                                                        // numbers with int.Parse, so text with a decimal
                                                        // point throws.
                                                        processParameters.Type = int.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "HTime":
                                                        // Scaled values are divided by 10 to the power of
                                                        // DecimalDigit: "1234" with DecimalDigit 2 gives
                                                        // 1234 / 100 = 12.34. The division is done in
                                                        // double, and the result's text is parsed back to
                                                        // decimal. If the double prints in exponent form,
                                                        // such as 1E-05, decimal.Parse throws.
                                                        processParameters.Time = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "HTemperature":
                                                        processParameters.Temperature = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "HCurrent":
                                                        processParameters.Current = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "HSpeed":
                                                        processParameters.Speed = int.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "HCondition":
                                                        processParameters.Condition = int.Parse(mdv.AddressValue[k]);
                                                        break;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    if (UpLoadReadValueComplete != null)
                                    {
                                        UpLoadReadValueComplete(HighLowMixerGroupParamModel.HighProcessTypeEnum, processParameters);
                                    }
                                }
                                break;
                            // The low upload fills the same fields from processLowNotify and
                            // decodes L titles. It has no speed case, so Speed is never assigned
                            // here.
                            case "UpLoadLowMixerProcessParameter":
                                {
                                    ProcessParameters processParameters = new ProcessParameters();
                                    processParameters.SN = Common.SystemClass.RealTimeValue.processLowNotify.CurrentProcess.SN;
                                    processParameters.WorkOrderNo = Common.SystemClass.RealTimeValue.processLowNotify.WorkOrderNo;
                                    processParameters.Batch = Common.SystemClass.RealTimeValue.processLowNotify.CurrentBatch;
                                    foreach (string k in mdv.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device dv in gMixerProcessParameter.listDevices)
                                        {
                                            if (dv.IO_Address == k)
                                            {
                                                switch (dv.Title)
                                                {
                                                    case "LType":
                                                        processParameters.Type = int.Parse(mdv.AddressValue[k]);
                                                        break;
                                                    case "LTime":
                                                        processParameters.Time = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "LTemperature":
                                                        processParameters.Temperature = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "LCurrent":
                                                        processParameters.Current = decimal.Parse((double.Parse(mdv.AddressValue[k]) / double.Parse("1".PadRight(dv.DecimalDigit + 1, '0'))).ToString());
                                                        break;
                                                    case "LCondition":
                                                        processParameters.Condition = int.Parse(mdv.AddressValue[k]);
                                                        break;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    if (UpLoadReadValueComplete != null)
                                    {
                                        UpLoadReadValueComplete(HighLowMixerGroupParamModel.HighProcessTypeEnum, processParameters);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised once per matching upload entry, so a reply carrying both upload titles raises it
        /// twice.
        /// </summary>
        public event ProcessParameterEventArgs UpLoadReadValueComplete;

        #endregion

        #region   排料备妥旗标ON
        /// <summary>
        /// 排料备妥旗标ON，启动写入
        /// </summary>
        public void DischargeReadyFlagOn()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("排料备妥旗标ON写入开始");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Cleared before the write, so only this write's completion can end the wait.
                isDischargeReadyFlagOn = false;
                // Targets the device in the fixed group HighMixerWaitDischarge whose Title equals
                // WaitDischargeItemName. Both lookups are dereferenced, so a missing group or item
                // throws and is logged, and no retry starts. A single "1" is then sent with the
                // WRITE_DISCRETE command, not WRITE.
                var waitDischargeDevice = deviceService.listGroups.Where(g => g.Name == "HighMixerWaitDischarge").ToList().FirstOrDefault().listDevices.Where(t => t.Title == HighLowMixerGroupParamModel.WaitDischargeItemName).FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyFlagOn).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_DISCRETE, waitDischargeDevice.IO_Address, new string[] { "1" });

                //开始计时
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    // Polls the flag every 100 ms, at most 100 times, about 10 s, while blocking
                    // the caller.
                    while (i * 100 < 10 * 1000)
                    {
                        if (isDischargeReadyFlagOn) break;
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                //不完整成功就重新写入
                if (!isDischargeReadyFlagOn)
                {
                    // On timeout, the method reruns from the top: it logs the start message again,
                    // repeats the lookups and rewrites the bit, and this repeats until a
                    // completion arrives.
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            DischargeReadyFlagOn();
                        };
                        bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        private void FpDischargeReadyFlagOn_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Any reply from this writer counts as success; the returned point values are not
                // examined.
                isDischargeReadyFlagOn = true;
                arrLog = new ArrayList();
                arrLog.Add("排料备妥旗标ON写入成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                if (DischargeReadyFlagOnComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("执行排料旗标ON写入完成事件");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    DischargeReadyFlagOnComplete(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised after the discharge-ready bit has been written on.
        /// </summary>
        public event ScaleEventArgs DischargeReadyFlagOnComplete;
        #endregion

        #region   排料备妥旗标OFF
        /// <summary>
        /// 排料备妥旗标OFF，启动写入
        /// </summary>
        public void DischargeReadyFlagOff()
        {
            try
            {

                arrLog = new ArrayList();
                arrLog.Add("排料备妥旗标OFF写入开始");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                // Mirrors DischargeReadyFlagOn but writes "0" to the same device. Its separate
                // flag means an on call and an off call can wait at the same time without
                // releasing each other.
                isDischargeReadyFlagOff = false;
                var waitDischargeDevice = deviceService.listGroups.Where(g => g.Name == "HighMixerWaitDischarge").ToList().FirstOrDefault().listDevices.Where(t => t.Title == HighLowMixerGroupParamModel.WaitDischargeItemName).FirstOrDefault();
                ((FatekProtocolYH)FpDischargeReadyFlagOff).WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WRITE_DISCRETE, waitDischargeDevice.IO_Address, new string[] { "0" });
                //开始计时
                using (Task task = new Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 10 * 1000)
                    {
                        // Same 100 ms by 100-check wait as the on write, about 10 s.
                        if (isDischargeReadyFlagOff) break;
                        System.Threading.Thread.Sleep(100);
                        i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                //不完整成功就重新写入
                if (!isDischargeReadyFlagOff)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (object send, DoWorkEventArgs args) =>
                        {
                            DischargeReadyFlagOff();
                        };
                        bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        private void FpDischargeReadyFlagOff_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Any reply from the off writer counts as success; the point values are ignored.
                isDischargeReadyFlagOff = true;
                arrLog = new ArrayList();
                arrLog.Add("排料备妥旗标OFF写入成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                if (DischargeReadyFlagOffComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("执行排料旗标OFF写入完成事件");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, ProcessLogName);
                    DischargeReadyFlagOffComplete(HighLowMixerGroupParamModel.HighProcessTypeEnum);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raised after the discharge-ready bit has been written off.
        /// </summary>
        public event ScaleEventArgs DischargeReadyFlagOffComplete;

        #endregion

        #region   自定义委托 工艺参数事件
        /// <summary>
        /// Event signature for every station event except the upload; it carries only which process
        /// the station serves.
        /// </summary>
        public delegate void ScaleEventArgs(HighProcessTypeEnum processTypeEnum);
        /// <summary>
        /// Used by UpLoadReadValueComplete; it adds the parameters decoded from the upload read.
        /// </summary>
        public delegate void ProcessParameterEventArgs(HighProcessTypeEnum processTypeEnum, ProcessParameters processParameters);

        #endregion
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Besides ending use of the station, Dispose is called by MixerResetSignalRun and
            // ProcessResetRun before they act, and the handshakes are used again afterwards.
            // Setting isDownload makes a running WriteProcess wait stop at its next 100 ms check,
            // and WriteProcess then returns without a retry.
            isDownload = true;

            // Only the five handshakes and the upload reader are disposed. The real-time reader
            // and its polling loop, the reset writer, the pause monitors and the protocol writers
            // are left as they are. The handshake fields have no null checks, so calling this
            // after the constructor returned early throws.
            H_ProcessCancel.Dispose();
            H_ProcessContinue.Dispose();
            H_ProcessEnd.Dispose();
            H_ProcessReset.Dispose();
            H_ProcessStart.Dispose();
            UpLoadReadValue.Dispose();
        }
    }
}
