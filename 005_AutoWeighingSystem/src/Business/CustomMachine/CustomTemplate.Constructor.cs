/*
 * Sets up the scale station control: it finds the "Scale01" device service, loads work-order data,
 * then creates the PLC monitors, write commands and handshakes and attaches their completion
 * events to handler methods. Three AutomaticScales objects (host, deputy, liquid) are built from
 * named parameter sets and share the same device service, current work order and system parameter
 * objects, and the same set of handlers. The control starts in the Error state with a red
 * background, then a background task checks the PLC, resets it, starts real-time reads and loads
 * material stock. The task then starts real-time measurement on as many scales as
 * SystemSetting.ScaleType has characters. If the device service is missing or InitFunction fails,
 * the constructor returns before any of this wiring happens.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.PropertyUI;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using System.Data;
using Device = DeviceService.Device.Device;
using Group = DeviceService.Device.Group;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 定义自定义整体控件
    /// </summary>
    public partial class CustomTemplate : System.Windows.Controls.Control
    {
        #region Member Variables
        /// <summary>
        /// CustomTemplate状态
        /// </summary>
        public RunningState runningState = RunningState.Error;

        /// <summary>
        /// 运行中指令
        /// </summary>
        private RunningState _MState = RunningState.IDLE;

        /// <summary>
        /// 自动称量步骤 0：随机分配料罐管道  1：A秤读到物料性质   2: B秤读到物料性质  
        /// </summary>
        protected string[] strConduitNo = new string[12];//当前分配到的管道号（0:host,1:deputy,2:liquid）
        /// <summary>
        /// Starts at 0, the first step in the summary above. The array above has 12 slots, and its
        /// trailing comment names indexes 0 to 2 for the host, deputy and liquid scales.
        /// </summary>
        protected int AutoScaleStep = 0;

        /// <summary>
        /// 初次加载标志
        /// </summary>
        private bool isInitLoad = true;

        /// <summary>
        /// 当前的工单信息
        /// </summary>
        protected WorkOrderModel CurrentWorkOrder = new WorkOrderModel();
        /// <summary>
        /// 当前的胶皮工单信息
        /// </summary>
        protected WorkOrderModel CurrentRubberWorkOrder = new WorkOrderModel();

        /// <summary>
        /// 站号
        /// </summary>
        private string StationName = "";
        /// <summary>
        /// 呼叫列管任务队列
        /// </summary>
        protected List<CallSelectModel> CallSelectQueue = new List<CallSelectModel>();
        /// <summary>
        /// 投料站任务队列
        /// </summary>
        protected List<CallSelectModel> FeedingSelectQueue = new List<CallSelectModel>();

        /// <summary>
        /// 投料信息保存
        /// </summary>
        private List<FormulaDetailModel> listEmptyFormulaDetails = new List<FormulaDetailModel>();

        /// <summary>
        /// 工单相关的
        /// </summary>
        protected B_WorkOrder b_WorkOrder = new B_WorkOrder();
        /// <summary>
        /// 投料工序相关类
        /// </summary>
        protected B_Process b_Process = new B_Process();
        /// <summary>
        /// Three ConvertHelper instances, one for each model type this control converts: formula
        /// details, mixer processes and work-order process notifications.
        /// </summary>
        protected ConvertHelper<FormulaDetailModel> chFormulaDetailModel = new ConvertHelper<FormulaDetailModel>();
        protected ConvertHelper<MixerProcessModel> chMixerProcessModel = new ConvertHelper<MixerProcessModel>();
        protected ConvertHelper<WorkOrderProcessNotify> chWorkOrderProcessNotify = new ConvertHelper<WorkOrderProcessNotify>();
        /// <summary>
        /// Business helpers for material and tank data and for weighing records, created once for
        /// each control instance.
        /// </summary>
        private B_MaterialAndTanks b_MaterialAndTanks = new B_MaterialAndTanks();
        private B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// This same object is passed to all three AutomaticScales in the constructor, so the
        /// scales share one set of system parameters.
        /// </summary>
        public SystemParameterModel systemParameterModel = new SystemParameterModel();

        /// <summary>
        /// 当前工单信息：全部工单信息
        /// </summary>
        protected List<WorkOrderModel> listWorkOrders = new List<WorkOrderModel>();
        #region 控件启动工作流程的信号
        /// <summary>
        /// The pause ON/OFF flags start as true and the state flag starts as false. The FpPauseON
        /// and FpPauseOFF writers built in the constructor have matching names.
        /// </summary>
        private bool isPauseON = true;

        /// <summary>
        /// Pairs with isPauseON above, starting true as well.
        /// </summary>
        private bool isPauseOFF = true;

        /// <summary>
        /// The only flag in this region that starts as false.
        /// </summary>
        private bool isState = false;
        #endregion

        /// <summary>
        /// Starts at zero.
        /// </summary>
        private int sleepTime = 0;

        /// <summary>
        /// Starts true. The MDPLCAUTO and MDPLCManual monitors and the FpAutoManual writer are
        /// created in the constructor.
        /// </summary>
        private bool isAutoManual = true;



        /// <summary>
        ///呼叫管1秤机下料点动作动作
        /// </summary>
        private bool isCall_AON = true;

        /// <summary>
        /// Second half of the scale-1 call pair, also starting true.
        /// </summary>
        private bool isCall_AOFF = true;

        /// <summary>
        ///呼叫管2秤机下料点动作动作
        /// </summary>
        private bool isCall_BON = true;

        /// <summary>
        /// Second half of the scale-2 call pair, also starting true.
        /// </summary>
        private bool isCall_BOFF = true;

        /// <summary>
        /// Every ON/OFF flag pair from here down starts as true, and each has FatekProtocol writers
        /// with matching names in the constructor.
        /// </summary>
        private bool isACallON = true;
        /// <summary>
        /// OFF half of the A-call pair.
        /// </summary>
        private bool isACallOFF = true;

        /// <summary>
        /// Call flag pair for side B, matching FpBCallON and FpBCallOFF.
        /// </summary>
        private bool isBCallON = true;
        /// <summary>
        /// OFF half of the B-call pair.
        /// </summary>
        private bool isBCallOFF = true;

        /// <summary>
        /// Metering flag pair for side A, matching FpAMeteringON and FpAMeteringOFF.
        /// </summary>
        private bool isAMeteringON = true;
        /// <summary>
        /// OFF half of the A-metering pair.
        /// </summary>
        private bool isAMeteringOFF = true;

        /// <summary>
        /// Metering flag pair for side B.
        /// </summary>
        private bool isBMeteringON = true;
        /// <summary>
        /// OFF half of the B-metering pair.
        /// </summary>
        private bool isBMeteringOFF = true;

        /// <summary>
        /// Discharge flag pairs for sides A and B, matching the FpADischarge and FpBDischarge
        /// writers.
        /// </summary>
        private bool isADischargeON = true;
        /// <summary>
        /// OFF half of the A-discharge pair.
        /// </summary>
        private bool isADischargeOFF = true;
        /// <summary>
        /// ON half of the B-discharge pair.
        /// </summary>
        private bool isBDischargeON = true;
        /// <summary>
        /// OFF half of the B-discharge pair.
        /// </summary>
        private bool isBDischargeOFF = true;

        /// <summary>
        /// Discharge-ready flag pair, matching FpDischargeReadyON and FpDischargeReadyOFF.
        /// </summary>
        private bool isDischargeReadyON = true;
        /// <summary>
        /// OFF half of the discharge-ready pair.
        /// </summary>
        private bool isDischargeReadyOFF = true;

        /// <summary>
        /// Discharge-ready flag pair for side B.
        /// </summary>
        private bool isDischargeBReadyON = true;
        /// <summary>
        /// OFF half of the side-B discharge-ready pair.
        /// </summary>
        private bool isDischargeBReadyOFF = true;

        /// <summary>
        /// Ready flag pair, also starting true.
        /// </summary>
        private bool isReadyON = true;
        /// <summary>
        /// OFF half of the ready pair.
        /// </summary>
        private bool isReadyOFF = true;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomTemplate()
        {


            // Everything below runs inside one try block. An exception is logged and the
            // constructor still finishes, which can leave the control partly wired. runningState
            // then keeps its initial Error value.
            try
            {
                //DeviceService初始化
                StationName = "Scale01";
                // Takes the first service whose Name is exactly "Scale01" from the loaded device
                // list. Every later PLC object uses this service's groups, IP, Port and StationNo.
                deviceService = LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();
                // With no matching service the constructor stops here, so no monitors, handshakes
                // or scales are created.
                if (deviceService == null) return;
                //工单相关数据初始化
                bool b = InitFunction();
                // If InitFunction reports failure, the constructor stops before
                // OnChildConstructors and before any PLC wiring.
                if (b == false)
                {
                    // Early exit; fields that were not yet assigned stay null.
                    return;
                }


                //子类定义
                OnChildConstructors(deviceService);

                /******************************************界面状态监视相关定义开始******************************************/
                //实时数据监视
                Group GroupDeviceRealTime = deviceService.listGroups.Where(g => g.Name == "RealTime").ToList().FirstOrDefault();
                // Builds one read request per device in the "RealTime" group. If that group is
                // missing, GroupDeviceRealTime is null, the loop throws, and the catch block only
                // logs the error.
                List<MoreDeviceValue> listRealTimeValue = new List<MoreDeviceValue>();
                foreach (DeviceService.Device.Device device in GroupDeviceRealTime.listDevices)
                {
                    // Each entry copies the device's address, data type, byte, decimal digits,
                    // length, step and title. IsComplete starts false so the read is not treated
                    // as done yet.
                    MoreDeviceValue moreDeviceValue = new MoreDeviceValue();
                    moreDeviceValue.IO_Address = device.IO_Address;
                    moreDeviceValue.DataType = device.DataType;
                    moreDeviceValue.Byte = device.Byte;
                    moreDeviceValue.DecimalDigit = device.DecimalDigit;
                    moreDeviceValue.IsComplete = false;
                    moreDeviceValue.Length = device.Length;
                    moreDeviceValue.Step = device.Step;
                    moreDeviceValue.Title = device.Title;
                    listRealTimeValue.Add(moreDeviceValue);
                }
                // A single MoreDeviceRead covers all the real-time devices at once, at the
                // station's IP, port and station number.
                RealTimeReadValue = new MoreDeviceRead(listRealTimeValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
                // The results of the real-time read arrive through this handler.
                RealTimeReadValue.DeviceActionComplete += RealTimeReadValue_DeviceActionComplete;
                //PLC连接状态测试
                FpConnectionStatus = new FatekProtocol();
                // The connection test works through a loopback exchange, and its result arrives
                // through this handler.
                FpConnectionStatus.LoopBackComplete += FpConnectionStatus_LoopBackComplete;

                //PLC启动状态相关的定义
                //PLC运行状态
                MDPLCRUNNING = new MonitorDevice("");
                // Monitor of the PLC running state. The constructor argument is empty; the monitor
                // is identified by MonitorName.
                MDPLCRUNNING.MonitorName = "PLC RUNNING";
                MDPLCRUNNING.DeviceActionComplete += MDPLCRUNNING_DeviceActionComplete;
                // Separate FatekProtocol instances are used for pause ON and pause OFF, so each
                // write reports completion to its own handler.
                FpPauseON = new FatekProtocol();
                FpPauseON.WriteSeriesDataComplete += FpPauseON_WriteSeriesDataComplete;
                FpPauseOFF = new FatekProtocol();
                FpPauseOFF.WriteSeriesDataComplete += FpPauseOFF_WriteSeriesDataComplete;

                /******************************************界面状态监视相关定义结束******************************************/

                //呼叫工业码头A侧放料进斗相关的相关定义
                H_CallA = new PLCRepuestHandshake("");
                // The start name and the request name are both "CallA". This handshake reports
                // both device actions and request actions.
                H_CallA.StartName = "CallA";
                H_CallA.RequestName = "CallA";
                // Device action completion for side A.
                H_CallA.DeviceActionComplete += H_CallA_DeviceActionComplete;
                // Request completion for side A.
                H_CallA.RequestActionComplete += H_CallA_RequestActionComplete;
                // As with pause, the ON and OFF writes for side A each get their own protocol
                // object and handler.
                FpCall_AON = new FatekProtocol();
                FpCall_AON.WriteSeriesDataComplete += FpCall_AON_WriteSeriesDataComplete;
                FpCall_AOFF = new FatekProtocol();
                FpCall_AOFF.WriteSeriesDataComplete += FpCall_AOFF_WriteSeriesDataComplete;
                //呼叫工业码头B侧放料进斗相关的相关定义
                H_CallB = new PLCRepuestHandshake("");
                // Same setup as side A, with both names set to "CallB".
                H_CallB.StartName = "CallB";
                H_CallB.RequestName = "CallB";
                H_CallB.DeviceActionComplete += H_CallB_DeviceActionComplete;
                H_CallB.RequestActionComplete += H_CallB_RequestActionComplete;
                // ON and OFF writes for side B, each with its own protocol object.
                FpCall_BON = new FatekProtocol();
                FpCall_BON.WriteSeriesDataComplete += FpCall_BON_WriteSeriesDataComplete;
                FpCall_BOFF = new FatekProtocol();
                FpCall_BOFF.WriteSeriesDataComplete += FpCall_BOFF_WriteSeriesDataComplete;
                // Auto and Manual are watched by two separate monitors. The FpAutoManual writer
                // below has its own completion handler.
                MDPLCAUTO = new MonitorDevice("");
                MDPLCAUTO.MonitorName = "AUTO";
                MDPLCAUTO.DeviceActionComplete += MDPLCAUTO_DeviceActionComplete;
                MDPLCManual = new MonitorDevice("");
                MDPLCManual.MonitorName = "Manual";
                MDPLCManual.DeviceActionComplete += MDPLCManual_DeviceActionComplete;
                // Writer tied to the auto/manual switch.
                FpAutoManual = new FatekProtocol();
                FpAutoManual.WriteSeriesDataComplete += FpAutoManual_WriteSeriesDataComplete;

                // Unlike the monitors above, the local and remote call monitors get no MonitorName
                // here.
                MDCallLocal = new MonitorDevice("");
                MDCallLocal.DeviceActionComplete += MDCallLocal_DeviceActionComplete;
                MDCallRemote = new MonitorDevice("");
                MDCallRemote.DeviceActionComplete += MDCallRemote_DeviceActionComplete;
                // From here on, every ON and every OFF command gets its own FatekProtocol object,
                // so a completion handler always knows which write finished.
                FpACallON = new FatekProtocol();
                FpACallON.WriteSeriesDataComplete += FpACallON_WriteSeriesDataComplete;
                FpACallOFF = new FatekProtocol();
                FpACallOFF.WriteSeriesDataComplete += FpACallOFF_WriteSeriesDataComplete;
                FpBCallON = new FatekProtocol();
                FpBCallON.WriteSeriesDataComplete += FpBCallON_WriteSeriesDataComplete;
                FpBCallOFF = new FatekProtocol();
                FpBCallOFF.WriteSeriesDataComplete += FpBCallOFF_WriteSeriesDataComplete;

                // Metering ON and OFF writers for sides A and B.
                FpAMeteringON = new FatekProtocol();
                FpAMeteringON.WriteSeriesDataComplete += FpAMeteringON_WriteSeriesDataComplete;
                FpAMeteringOFF = new FatekProtocol();
                FpAMeteringOFF.WriteSeriesDataComplete += FpAMeteringOFF_WriteSeriesDataComplete;
                FpBMeteringON = new FatekProtocol();
                FpBMeteringON.WriteSeriesDataComplete += FpBMeteringON_WriteSeriesDataComplete;
                FpBMeteringOFF = new FatekProtocol();
                FpBMeteringOFF.WriteSeriesDataComplete += FpBMeteringOFF_WriteSeriesDataComplete;

                // Discharge ON and OFF writers for sides A and B.
                FpADischargeON = new FatekProtocol();
                FpADischargeON.WriteSeriesDataComplete += FpADischargeON_WriteSeriesDataComplete;
                FpADischargeOFF = new FatekProtocol();
                FpADischargeOFF.WriteSeriesDataComplete += FpADischargeOFF_WriteSeriesDataComplete;
                FpBDischargeON = new FatekProtocol();
                FpBDischargeON.WriteSeriesDataComplete += FpBDischargeON_WriteSeriesDataComplete;
                FpBDischargeOFF = new FatekProtocol();
                FpBDischargeOFF.WriteSeriesDataComplete += FpBDischargeOFF_WriteSeriesDataComplete;


                // Discharge-ready ON and OFF writers, first for side A and then for side B.
                FpDischargeReadyON = new FatekProtocol();
                FpDischargeReadyON.WriteSeriesDataComplete += FpDischargeReadyON_WriteSeriesDataComplete;
                FpDischargeReadyOFF = new FatekProtocol();
                FpDischargeReadyOFF.WriteSeriesDataComplete += FpDischargeReadyOFF_WriteSeriesDataComplete;
                FpDischargeBReadyON = new FatekProtocol();
                FpDischargeBReadyON.WriteSeriesDataComplete += FpDischargeBReadyON_WriteSeriesDataComplete;
                FpDischargeBReadyOFF = new FatekProtocol();
                FpDischargeBReadyOFF.WriteSeriesDataComplete += FpDischargeBReadyOFF_WriteSeriesDataComplete;

                // These handshakes take a whole device group by name. FirstOrDefault gives null if
                // the group is absent, and that null is passed straight into the handshake.
                DischargeCompleteGroup = deviceService.listGroups.Where(g => g.Name == "DischargeComplete").FirstOrDefault();
                // Built with the same IP, Port and StationNo as every other connection here.
                H_DischargeComplete = new PCRequestHandshake(DischargeCompleteGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
                H_DischargeComplete.DeviceActionComplete += H_DischargeComplete_DeviceActionComplete;

                // Same pattern for the "RemoteDischargeComplete" group.
                RemoteDischargeCompleteGroup = deviceService.listGroups.Where(g => g.Name == "RemoteDischargeComplete").FirstOrDefault();
                H_RemoteDischargeComplete = new PCRequestHandshake(RemoteDischargeCompleteGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
                H_RemoteDischargeComplete.DeviceActionComplete += H_RemoteDischargeComplete_DeviceActionComplete;

                // System-ready ON and OFF writers.
                FpSystemReadyON = new FatekProtocol();
                FpSystemReadyON.WriteSeriesDataComplete += FpSystemReadyON_WriteSeriesDataComplete;
                FpSystemReadyOFF = new FatekProtocol();
                FpSystemReadyOFF.WriteSeriesDataComplete += FpSystemReadyOFF_WriteSeriesDataComplete;
                // Restart handshake, built from the "Restart" group.
                RestartGroup = deviceService.listGroups.Where(g => g.Name == "Restart").FirstOrDefault();
                H_Restart = new PCRequestHandshake(RestartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
                H_Restart.DeviceActionComplete += H_Restart_DeviceActionComplete;

                // Builds a write list from the "SystemReset" group in which every word is set to
                // "0". A missing group throws on the loop below and ends up in the catch.
                SystemResetGroup = deviceService.listGroups.Where(g => g.Name == "SystemReset").FirstOrDefault();
                List<MoreDeviceValue> listSystemResetDevice = new List<MoreDeviceValue>();
                foreach (DeviceService.Device.Device device in SystemResetGroup.listDevices)
                {
                    // Only the address, data type and values are filled in here; byte, decimal
                    // digits, step and title are not copied. The real-time read list above does
                    // copy them.
                    MoreDeviceValue moreDeviceValue = new MoreDeviceValue();
                    moreDeviceValue.IO_Address = device.IO_Address;
                    moreDeviceValue.DataType = device.DataType;
                    // The value array has one entry per unit of device.Length. For example, Length
                    // 3 gives {"0","0","0"}, and Length 0 gives an empty array.
                    moreDeviceValue.Value = new string[device.Length];
                    for (int i = 0; i < device.Length; i++)
                    {
                        moreDeviceValue.Value[i] = "0";
                    }
                    listSystemResetDevice.Add(moreDeviceValue);
                }
                // One MoreDeviceWrite sends all the zeroed reset values to the station.
                SystemResetValue = new MoreDeviceWrite(listSystemResetDevice, deviceService.IP, deviceService.Port, deviceService.StationNo);
                SystemResetValue.DeviceActionComplete += SystemResetValue_DeviceActionComplete;

                // Metering-stop handshake, built from the "MeteringStop" group.
                MeteringStopGroup = deviceService.listGroups.Where(g => g.Name == "MeteringStop").FirstOrDefault();
                H_MeteringStop = new PCRequestHandshake(MeteringStopGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
                H_MeteringStop.DeviceActionComplete += H_MeteringStop_DeviceActionComplete;

                #region 初始化秤控件
                // Each string names the host scale's device or group for one function. ScaleType
                // "1" marks this as the first scale.
                HostScaleParam = new ScaleGroupParamModel()
                {
                    //--------管道---------
                    ConduitNo = "HostConduitNo",
                    //--------卸料开始-------
                    DischargeStart = "HostDischargeStart",
                    //---------配方下载---------
                    DownLoadFormula = "HostDownLoadFormula",
                    Fromula = "Formula_Host",
                    //---------功能标记---------
                    FunctionFlag = "HostFunctionFlag",
                    //---------获取称量数据----------
                    GetWeighings = "HostGetWeighings",
                    //---称量-----
                    Measurement = "HostMeasurement",
                    MeasurementConduitNo = "HostMeasurementConduitNo",
                    //--计量开始--
                    MeteringStart = "HostMeteringStart",
                    //---标定开始--
                    MiddleCheck = "HostMiddleCheck",
                    //--中间仓卸料---
                    MiddleDischargeStart = "HostMiddleDischargeStart",
                    RealTime = "",
                    ScaleType = "1",
                    //----------上传称量数据---------
                    UploadWeighings = "HostUploadWeighings",
                    //上传速度
                    GetSpeeds = "HostGetSpeedTimes",
                    SpeedItems = "HostSpeedTimes",
                    //螺旋反转
                    IsHelix = SystemSetting.BlankingWay != null && SystemSetting.BlankingWay.Count() > 0 && SystemSetting.BlankingWay[0] == 'Y' ? true : false,
                };
                // All three scales get the same deviceService, CurrentWorkOrder and
                // systemParameterModel objects, so a change made through one is seen by the
                // others.
                HostScale = new AutomaticScales(HostScaleParam, deviceService, CurrentWorkOrder, systemParameterModel);
                // The same fifteen handlers are attached to the host, deputy and liquid scales.
                // Each handler can therefore be called by any of the three scales.
                HostScale.MeteringStart += Scale_MeteringStart;
                HostScale.MeteringComplete += Scale_MeteringComplete;
                HostScale.DischargeFlagWriteComplete += Scale_DischargeFlagWriteComplete;
                HostScale.DischargeStart += Scale_DischargeStart;
                HostScale.DischargeComplete += Scale_DischargeComplete;
                HostScale.MiddleCheckStart += Scale_MiddleCheckStart;
                HostScale.MiddleCheckComplete += Scale_MiddleCheckComplete;
                HostScale.MiddleDischargeStart += Scale_MiddleDischargeStart;
                HostScale.MiddleDischargeComplete += Scale_MiddleDischargeComplete;
                HostScale.MeasurementONComplete += Scale_MeasurementONComplete;
                HostScale.MeasurementOFFComplete += Scale_MeasurementOFFComplete;
                HostScale.WeighingRecord += Scale_WeighingRecord;
                HostScale.BarcodeWeighingRecord += Scale_BarcodeWeighingRecord;
                HostScale.MiddleCheckWeighingRecord += Scale_MiddleCheckWeighingRecord;
                HostScale.UpdateWeighing += Scale_UpdateWeighing;


                // Same layout as the host, with "Deputy" names and ScaleType "2". IsHelix reads
                // the second character of BlankingWay. For example, "YN" gives host true and
                // deputy false.
                DeputyScaleParam = new ScaleGroupParamModel()
                {
                    //--------管道---------
                    ConduitNo = "DeputyConduitNo",
                    //--------卸料开始-------
                    DischargeStart = "DeputyDischargeStart",
                    //---------配方下载---------
                    DownLoadFormula = "DeputyDownLoadFormula",
                    Fromula = "Formula_Deputy",
                    //---------功能标记---------
                    FunctionFlag = "DeputyFunctionFlag",
                    //---------获取称量数据----------
                    GetWeighings = "DeputyGetWeighings",
                    //---称量-----
                    Measurement = "DeputyMeasurement",
                    MeasurementConduitNo = "DeputyMeasurementConduitNo",
                    //--计量开始--
                    MeteringStart = "DeputyMeteringStart",
                    //---标定开始--
                    MiddleCheck = "DeputyMiddleCheck",
                    //--中间仓卸料---
                    MiddleDischargeStart = "DeputyMiddleDischargeStart",
                    RealTime = "",
                    ScaleType = "2",
                    //----------上传称量数据---------
                    UploadWeighings = "DeputyUploadWeighings",
                    //上传速度
                    GetSpeeds = "DeputyGetSpeedTimes",
                    SpeedItems = "DeputySpeedTimes",
                    //螺旋反转
                    IsHelix = SystemSetting.BlankingWay != null && SystemSetting.BlankingWay.Count() >= 2 && SystemSetting.BlankingWay[1] == 'Y' ? true : false,
                };
                // The deputy scale shares the same objects and handlers as the host.
                DeputyScale = new AutomaticScales(DeputyScaleParam, deviceService, CurrentWorkOrder, systemParameterModel);
                DeputyScale.MeteringStart += Scale_MeteringStart;
                DeputyScale.MeteringComplete += Scale_MeteringComplete;
                DeputyScale.DischargeFlagWriteComplete += Scale_DischargeFlagWriteComplete;
                DeputyScale.DischargeStart += Scale_DischargeStart;
                DeputyScale.DischargeComplete += Scale_DischargeComplete;
                DeputyScale.MiddleCheckStart += Scale_MiddleCheckStart;
                DeputyScale.MiddleCheckComplete += Scale_MiddleCheckComplete;
                DeputyScale.MiddleDischargeStart += Scale_MiddleDischargeStart;
                DeputyScale.MiddleDischargeComplete += Scale_MiddleDischargeComplete;
                DeputyScale.MeasurementONComplete += Scale_MeasurementONComplete;
                DeputyScale.MeasurementOFFComplete += Scale_MeasurementOFFComplete;
                DeputyScale.WeighingRecord += Scale_WeighingRecord;
                DeputyScale.BarcodeWeighingRecord += Scale_BarcodeWeighingRecord;
                DeputyScale.MiddleCheckWeighingRecord += Scale_MiddleCheckWeighingRecord;
                DeputyScale.UpdateWeighing += Scale_UpdateWeighing;
                // Same layout with "Liquid" names and ScaleType "3". IsHelix needs at least three
                // characters, so "YN" gives false for the liquid scale.
                LiquidScaleParam = new ScaleGroupParamModel()
                {
                    //--------管道---------
                    ConduitNo = "LiquidConduitNo",
                    //--------卸料开始-------
                    DischargeStart = "LiquidDischargeStart",
                    //---------配方下载---------
                    DownLoadFormula = "LiquidDownLoadFormula",
                    Fromula = "Formula_Liquid",
                    //---------功能标记---------
                    FunctionFlag = "LiquidFunctionFlag",
                    //---------获取称量数据----------
                    GetWeighings = "LiquidGetWeighings",
                    //---称量-----
                    Measurement = "LiquidMeasurement",
                    MeasurementConduitNo = "LiquidMeasurementConduitNo",
                    //--计量开始--
                    MeteringStart = "LiquidMeteringStart",
                    //---标定开始--
                    MiddleCheck = "LiquidMiddleCheck",
                    //--中间仓卸料---
                    MiddleDischargeStart = "LiquidMiddleDischargeStart",
                    RealTime = "",
                    ScaleType = "3",
                    //----------上传称量数据---------
                    UploadWeighings = "LiquidUploadWeighings",
                    //上传速度
                    GetSpeeds = "LiquidGetSpeedTimes",
                    SpeedItems = "LiquidSpeedTimes",
                    //螺旋反转
                    IsHelix = SystemSetting.BlankingWay != null && SystemSetting.BlankingWay.Count() >= 3 && SystemSetting.BlankingWay[2] == 'Y' ? true : false,
                };
                // The liquid scale is wired exactly like the other two.
                LiquidScale = new AutomaticScales(LiquidScaleParam, deviceService, CurrentWorkOrder, systemParameterModel);
                LiquidScale.MeteringStart += Scale_MeteringStart;
                LiquidScale.MeteringComplete += Scale_MeteringComplete;
                LiquidScale.DischargeFlagWriteComplete += Scale_DischargeFlagWriteComplete;
                LiquidScale.DischargeStart += Scale_DischargeStart;
                LiquidScale.DischargeComplete += Scale_DischargeComplete;
                LiquidScale.MiddleCheckStart += Scale_MiddleCheckStart;
                LiquidScale.MiddleCheckComplete += Scale_MiddleCheckComplete;
                LiquidScale.MiddleDischargeStart += Scale_MiddleDischargeStart;
                LiquidScale.MiddleDischargeComplete += Scale_MiddleDischargeComplete;
                LiquidScale.MeasurementONComplete += Scale_MeasurementONComplete;
                LiquidScale.MeasurementOFFComplete += Scale_MeasurementOFFComplete;
                LiquidScale.WeighingRecord += Scale_WeighingRecord;
                LiquidScale.BarcodeWeighingRecord += Scale_BarcodeWeighingRecord;
                LiquidScale.MiddleCheckWeighingRecord += Scale_MiddleCheckWeighingRecord;
                LiquidScale.UpdateWeighing += Scale_UpdateWeighing;
                #endregion

                // The display starts in the Error state: buttons disabled, a pure red (255,0,0)
                // background and white text. This holds until the handlers change it.
                runningState = RunningState.Error;
                btnEnable = false;

                // Red background brush.
                b_Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
                // White text brush.
                f_Color = new System.Windows.Media.SolidColorBrush(Colors.White);
                //thread 线程
                Task task = new Task(() =>
                {
                    // Order of start-up steps: check the PLC link, reset the station, start the
                    // real-time read, then load material stock.
                    TestPLCState();
                    SystemReset();
                    GetRealTimeReadValue();
                    GetMaterialStock();
                    #region 定时读取，进行数据监听
                    // If ScaleType is null, no scale starts real-time measurement.
                    if (SystemSetting.ScaleType != null)
                    {
                        // The number of scales is the length of the ScaleType string. For example,
                        // "12" has length 2, so the host and deputy scales are started. Any length
                        // other than 1, 2 or 3 starts none.
                        switch (SystemSetting.ScaleType.Length)
                        {
                            // One scale: only the host.
                            case 1:
                                //初始化平衡状态
                                if (HostScale != null)
                                {
                                    HostScale.GetRealTimeMeasurement();
                                }
                                break;
                            // Two scales: host and deputy.
                            case 2:
                                //初始化平衡状态
                                if (HostScale != null)
                                {
                                    HostScale.GetRealTimeMeasurement();
                                }
                                if (DeputyScale != null)
                                {
                                    DeputyScale.GetRealTimeMeasurement();
                                }
                                break;
                            // Three scales: host, deputy and liquid.
                            case 3:
                                //初始化平衡状态
                                if (HostScale != null)
                                {
                                    HostScale.GetRealTimeMeasurement();
                                }
                                if (DeputyScale != null)
                                {
                                    DeputyScale.GetRealTimeMeasurement();
                                }
                                if (LiquidScale != null)
                                {
                                    LiquidScale.GetRealTimeMeasurement();
                                }
                                break;
                        }
                    }
                    #endregion
                });
                // Starts the background start-up sequence after all the handlers are attached, so
                // events from these calls reach wired handlers.
                task.Start();
            }
            catch (Exception ex)
            {
                // Errors from the wiring above are logged with the Custom log type and are not
                // rethrown.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Custom);
            }
        }
    }
}
