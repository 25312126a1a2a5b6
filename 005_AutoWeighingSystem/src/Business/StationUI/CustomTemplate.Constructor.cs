/*
 * Builds the station control for the scale station named Scale01. It finds that station's device
 * service, runs InitFunction and the subclass hook, then creates one writer, monitor or handshake
 * object per PLC signal and wires each completion event to a handler of this class. Three
 * AutomaticStation instances for the host, deputy and liquid scales are set up from group-name
 * strings and share one set of Scale_* handlers. The control starts in a red ERROR state, and a
 * background task then resets the station, reads live values and stock, and asks each configured
 * scale for its live measurement. TestPLCState runs an endless loop that sends a loopback probe
 * and waits up to 5 s for FpConnectionStatus_LoopBackComplete to set the shared isState flag. When
 * the flag stays false, it reports lost communication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Dt = System.Data;
using Forms = System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;



using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common.SystemClass;

using CustomControl;
using AutoWeighingSystem.Business.Scales;
using Common;

using AutoScale.Model.AWS;
using AutoScale.BLL.AWS;
using AutoScale.Model;

using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;

using Newtonsoft.Json;
using System.Windows.Threading;
using System.Configuration.Assemblies;
using UserAuthority;
using Device = DeviceService.Device.Device;
using Group = DeviceService.Device.Group;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// 工站界面基类
    /// </summary>
    public partial class CustomTemplate : System.Windows.Controls.Control
    {
        #region ====================变量定义====================
        #region ----------当前工站状态----------
        /// <summary>
        /// 当前工站状态
        /// </summary>
        public RunningState runningState = RunningState.Error;
        /// <summary>
        /// 主称状态
        /// </summary>
        private RunningState _MState = RunningState.IDLE;
        /// <summary>
        /// 工站名称
        /// </summary>
        private string StationName = "";
        /// <summary>
        /// 空称配方列表
        /// </summary>
        private List<FormulaDetail> listEmptyFormulaDetails = new List<FormulaDetail>();
        #endregion

        #region ----------生产执行----------
        /// <summary>
        /// 胶料段配方条码号
        /// </summary>
        protected string[] strConduitNo = new string[12];
        /// <summary>
        /// 当前工单
        /// </summary>
        protected WorkOrder CurrentWorkOrder = new WorkOrder();
        /// <summary>
        /// 配方列表
        /// </summary>
        private List<SectionFormula> listRubberSectionFormulaModels = new List<SectionFormula>();
        /// <summary>
        /// 工单队列
        /// </summary>
        protected List<WorkOrder> listWorkOrders = new List<WorkOrder>();
        /// <summary>
        /// 自动称量过程步序
        /// </summary>
        protected int AutoScaleStep = 0;

        /// <summary>
        /// 是否第一次加载
        /// </summary>
        private Boolean isInitLoad = true;
        /// <summary>
        /// 叫料点击队列
        /// </summary>
        protected List<CallSelect> CallSelectQueue = new List<CallSelect>();
        /// <summary>
        /// 加料点击队列
        /// </summary>
        protected List<CallSelect> FeedingSelectQueue = new List<CallSelect>();
        #endregion

        #region ----------数据访问方式对象----------  

        /// <summary>
        /// A 主称工单数据访问对象
        /// </summary>
        protected B_WorkOrder b_WorkOrder = new B_WorkOrder();

        /// <summary>
        /// A 工序数据访问对象
        /// </summary>
        protected B_Process b_Process = new B_Process();
    
        #endregion

        #region ----------数据转换对象----------        

        /// <summary>
        /// 配方转换对象
        /// </summary>
        protected ConvertHelper<FormulaDetail> chFormulaModel = new ConvertHelper<FormulaDetail>();

        /// <summary>
        /// 工单转换对象
        /// </summary>
        protected ConvertHelper<WorkOrderProcess> chWorkOrderProcess = new ConvertHelper<WorkOrderProcess>();

        /// <summary>
        /// 通知转换对象
        /// </summary>
        protected ConvertHelper<WorkOrderProcessNotify> chWorkOrderProcessNotify = new ConvertHelper<WorkOrderProcessNotify>();
        #endregion

        #region ----------其他数据访问操作对象----------
        /// <summary>
        /// 物料仓/料罐库存数据表
        /// </summary>
        private B_MaterialAndTanks b_MaterialAndTanks = new B_MaterialAndTanks();
        private B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        #endregion

        #region ----------开关量控制对象及变量----------
 
        /// <summary>
        /// Reply flag shared by the probe loop in TestPLCState and the loopback handler. The loop
        /// clears it before each probe and polls it every 100 ms, and the handler sets it when a
        /// non-empty reply arrives.
        /// </summary>
        private bool isState = false;
        /// <summary>
        /// 获取PLC通讯状态的触发时间=5秒*1000毫秒
        /// </summary>
        private int sleepTime = 0;
        /// <summary>
        /// Each flag is named after one of the switch writers created in the constructor, for
        /// example isPauseON for FpPauseON and isAutoManual for FpAutoManual. All of them start
        /// true.
        /// </summary>
        private bool isAutoManual = true;
        private bool isPauseON = true;
        private bool isPauseOFF = true;
        private bool isReadyON = true;
        private bool isReadyOFF = true;
        private bool isCall_AON = true;
        private bool isCall_AOFF = true;
        private bool isCall_BON = true;
        private bool isCall_BOFF = true;
        private bool isACallON = true;
        private bool isACallOFF = true;
        private bool isBCallON = true;
        private bool isBCallOFF = true;
        private bool isAMeteringON = true;
        private bool isAMeteringOFF = true;
        private bool isBMeteringON = true;
        private bool isBMeteringOFF = true;
        private bool isADischargeON = true;
        private bool isADischargeOFF = true;
        private bool isBDischargeON = true;
        private bool isBDischargeOFF = true;
        private bool isDischargeReadyON = true;
        private bool isDischargeReadyOFF = true;
        private bool isDischargeBReadyON = true;
        private bool isDischargeBReadyOFF = true;
        #endregion
        #endregion
        #region ====================构造函数====================
        /// <summary>
        /// Order matters here. The device service must be found first, because every later object
        /// is built from its IP, Port, StationNo and groups. InitFunction and the subclass hook run
        /// next, then the PLC signal objects and scales are created, and the background read task
        /// is started last.
        /// </summary>
        public CustomTemplate()
        {
            #region ==========初始条件判断==========
            StationName = "Scale01";
            // The station name is fixed to Scale01, so every instance binds to the same entry.
            // FirstOrDefault yields null when no entry has that name.
            deviceService = LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();
            if (deviceService == null)
            {
                // Returning here leaves every protocol object, handshake and scale field
                // unassigned, and runningState keeps its initial Error value, so those fields are
                // still null when construction ends.
                return;
            }
            #endregion

            #region ==========初始化主称数据结构==========
            //获取货物编号
            //绑定主称配方列表
            //获取称量状态
            Boolean boolTF = InitFunction();
            if (boolTF == false)
            {
                // A false result from InitFunction also ends construction, before the subclass
                // hook runs and before any PLC object exists.
                return;
            }
            #endregion

            #region ==========初始化子构造函数==========
            // The hook runs before any PLC object or scale below is created, so an override sees
            // those fields as null. It is called from the base constructor, so a derived class's
            // own constructor body has not yet run when the override executes.
            ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);
            #endregion

            #region ==========检查PLC是否连接正常==========
            // TestPLCState sends its loopback probes through this object. The LoopBackComplete
            // handler wired here is what sets isState and reports communication as working.
            this.FpConnectionStatus = new FatekProtocol();
            this.FpConnectionStatus.LoopBackComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpConnectionStatus_LoopBackComplete);

            //列出实时监控组的设备
            Group RealTime = deviceService.listGroups.Where(g => g.Name == "RealTime").ToList().FirstOrDefault();

            //封装实时监控值的DeviceValue类
            List<AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue> listValue = new List<AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue>();

            //将实时监控组的设备数量，拷贝给DeviceValue类
            foreach (Device device in RealTime.listDevices)
            {
                // Each device of the RealTime group gets a MoreDeviceValue copying its address,
                // type, byte, decimal digits, length, step and title, with IsComplete starting
                // false. A device service without a RealTime group makes this loop throw, so
                // construction ends with an exception.
                AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue deviceValue = new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue();
                deviceValue.IO_Address = device.IO_Address;
                deviceValue.DataType = device.DataType;
                deviceValue.Byte = device.Byte;
                deviceValue.DecimalDigit = device.DecimalDigit;
                deviceValue.IsComplete = false;
                deviceValue.Length = device.Length;
                deviceValue.Step = device.Step;
                deviceValue.Title = device.Title;
                listValue.Add(deviceValue);
            }

            //实例化实时监控组
            RealTimeReadValue = new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceRead(listValue,deviceService.IP,deviceService.Port,deviceService.StationNo);
            // RealTimeReadValue reads all the copied addresses together from the station's IP,
            // port and station number, and reports through RealTimeReadValue_DeviceActionComplete.
            RealTimeReadValue.DeviceActionComplete += new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceRead.DeviceActionEventArgs(RealTimeReadValue_DeviceActionComplete);
            #endregion

            #region ==========PLC RUNNING监控值==========
             //监控量
            MDPLCRUNNING = new MonitorDevice("");
            // The monitors are built with an empty argument and told apart by MonitorName. Each
            // one reports through its own handler.
            MDPLCRUNNING.MonitorName = "PLC RUNNING";
            MDPLCRUNNING.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(MDPLCRUNNING_DeviceActionComplete);
            #endregion

            #region ==========PLC自动手动监控值==========
            //监控量
            MDPLCAUTO = new MonitorDevice("");
            MDPLCAUTO.MonitorName = "AUTO";
            MDPLCAUTO.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(MDPLCAUTO_DeviceActionComplete);

            //监控量
            MDPLCManual = new MonitorDevice("");
            MDPLCManual.MonitorName = "Manual";
            MDPLCManual.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(MDPLCManual_DeviceActionComplete);

            //自动/手动开关量
            this.FpAutoManual = new FatekProtocol();
            // Auto/manual has a single writer for both modes, unlike the signals below, which have
            // separate ON and OFF writers.
            this.FpAutoManual.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpAutoManual_WriteSeriesDataComplete);
            #endregion

            #region ==========本地/远程监控值==========
            //监控量
            MDCallLocal = new MonitorDevice("");
            // Unlike the other monitors, the local and remote call monitors get no MonitorName
            // here.
            MDCallLocal.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(MDCallLocal_DeviceActionComplete);
            
            //监控量
            MDCallRemote = new MonitorDevice("");
            MDCallRemote.DeviceActionComplete += new MonitorDevice.DeviceActionEventArgs(MDCallRemote_DeviceActionComplete);
            #endregion

            #region ==========暂停PAUSE==========
            //暂停量
            this.FpPauseON = new FatekProtocol();
            // Each switch signal has one writer for ON and one for OFF, each with its own
            // completion handler, so the handler that runs tells which state was written.
            this.FpPauseON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpPauseON_WriteSeriesDataComplete);
            this.FpPauseOFF = new FatekProtocol();
            this.FpPauseOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpPauseOFF_WriteSeriesDataComplete);
            #endregion

            #region ==========称量系统准备完成SystemReady==========
            //准备完成量
            this.FpSystemReadyON = new FatekProtocol();
            this.FpSystemReadyON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpSystemReadyON_WriteSeriesDataComplete);
            this.FpSystemReadyOFF = new FatekProtocol();
            this.FpSystemReadyOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpSystemReadyOFF_WriteSeriesDataComplete);
            #endregion


            #region ==========重启/重置==========
            //重启/重置
            RestartGroup = deviceService.listGroups.Where(g => g.Name == "Restart").FirstOrDefault();
            // The handshakes take the group found by name. FirstOrDefault gives null when the
            // group is missing, and that null is passed into the handshake as it is.
            H_Restart = new PCRequestHandshake(RestartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_Restart.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_Restart_DeviceActionComplete);
            #endregion

            #region ==========系统重置值==========
            SystemResetGroup = deviceService.listGroups.Where(g => g.Name == "SystemReset").FirstOrDefault();
            List<AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue> listValue_ = new List<AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue>();
            foreach (Device device in SystemResetGroup.listDevices)
            {
                AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue deviceValue = new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceValue();
                deviceValue.IO_Address = device.IO_Address;
                deviceValue.DataType = device.DataType;
                // Every address of the SystemReset group gets a value array of its own Length
                // filled with "0", so the write built below zeroes each element. For a device with
                // Length 3 the array is {"0","0","0"}, and Length 0 gives an empty array. A
                // missing SystemReset group makes this loop throw.
                deviceValue.Value = new string[device.Length];
                for(int i = 0; i < device.Length; i++)
                {
                    deviceValue.Value[i] = "0";
                }
                listValue_.Add(deviceValue);
            }
            //实例化系统重置组
            SystemResetValue = new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceWrite(listValue_,deviceService.IP,deviceService.Port,deviceService.StationNo);
            // SystemResetValue is the write counterpart of RealTimeReadValue and reports through
            // SystemResetValue_DeviceActionComplete.
            SystemResetValue.DeviceActionComplete += new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceWrite.DeviceActionEventArgs(SystemResetValue_DeviceActionComplete);
            #endregion

            #region ==========停止称量MeteringStop==========
            MeteringStopGroup = deviceService.listGroups.Where(g => g.Name == "MeteringStop").FirstOrDefault();
            // MeteringStop follows the same pattern as Restart: a named group from the device
            // service wrapped in a PCRequestHandshake with its own handler.
            H_MeteringStop = new PCRequestHandshake(MeteringStopGroup, "", deviceService.IP,deviceService.Port,deviceService.StationNo);
            H_MeteringStop.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_MeteringStop_DeviceActionComplete);
            #endregion

            #region ==========A/A2叫料CallA/Call_A==========
            //叫料握手组
            H_CallA = new PLCRepuestHandshake("");
            // StartName and RequestName are both CallA. The two events go to separate handlers,
            // one for the device action and one for the request action.
            H_CallA.StartName = "CallA";
            H_CallA.RequestName = "CallA";
            H_CallA.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_CallA_DeviceActionComplete);
            H_CallA.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_CallA_RequestActionComplete);

            //叫料开关量组
            this.FpCall_AON = new FatekProtocol();
            this.FpCall_AON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpCall_AON_WriteSeriesDataComplete);
            this.FpCall_AOFF = new FatekProtocol();
            this.FpCall_AOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpCall_AOFF_WriteSeriesDataComplete);
            #endregion

            #region ==========B/B2叫料CallB/Call_B==========
            //叫料握手组
            H_CallB = new PLCRepuestHandshake("");
            // CallB mirrors CallA with its own names, handshake object and handlers, so the two
            // call paths share no state here.
            H_CallB.StartName = "CallB";
            H_CallB.RequestName = "CallB";
            H_CallB.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_CallB_DeviceActionComplete);
            H_CallB.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(H_CallB_RequestActionComplete);

            //叫料开关组
            this.FpCall_BON = new FatekProtocol();
            this.FpCall_BON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpCall_BON_WriteSeriesDataComplete);
            this.FpCall_BOFF = new FatekProtocol();
            this.FpCall_BOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpCall_BOFF_WriteSeriesDataComplete);
            #endregion

            #region ==========请求加料==========
            //请求A秤
            this.FpACallON = new FatekProtocol();
            this.FpACallON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpACallON_WriteSeriesDataComplete);
            this.FpACallOFF = new FatekProtocol();
            this.FpACallOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpACallOFF_WriteSeriesDataComplete);
            //请求B秤
            this.FpBCallON = new FatekProtocol();
            this.FpBCallON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBCallON_WriteSeriesDataComplete);
            this.FpBCallOFF = new FatekProtocol();
            this.FpBCallOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBCallOFF_WriteSeriesDataComplete);
            #endregion

            #region ==========加料中==========
            //A称加料中
            this.FpAMeteringON = new FatekProtocol();
            this.FpAMeteringON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpAMeteringON_WriteSeriesDataComplete);
            this.FpAMeteringOFF = new FatekProtocol();
            this.FpAMeteringOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpAMeteringOFF_WriteSeriesDataComplete);

            //B称加料中
            this.FpBMeteringON = new FatekProtocol();
            this.FpBMeteringON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBMeteringON_WriteSeriesDataComplete);
            this.FpBMeteringOFF = new FatekProtocol();
            this.FpBMeteringOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBMeteringOFF_WriteSeriesDataComplete);
            #endregion
            #region ==========排料中==========
            //A称排料中
            this.FpADischargeON = new FatekProtocol();
            this.FpADischargeON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpADischargeON_WriteSeriesDataComplete);
            this.FpADischargeOFF = new FatekProtocol();
            this.FpADischargeOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpADischargeOFF_WriteSeriesDataComplete);

            //B称排料中
            this.FpBDischargeON = new FatekProtocol();
            this.FpBDischargeON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBDischargeON_WriteSeriesDataComplete);
            this.FpBDischargeOFF = new FatekProtocol();
            this.FpBDischargeOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpBDischargeOFF_WriteSeriesDataComplete);

            // DischargeReady and DischargeBReady follow the same pair-of-writers pattern as the A
            // and B discharge signals.
            this.FpDischargeReadyON = new FatekProtocol();
            this.FpDischargeReadyON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDischargeReadyON_WriteSeriesDataComplete);
            this.FpDischargeReadyOFF = new FatekProtocol();
            this.FpDischargeReadyOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDischargeReadyOFF_WriteSeriesDataComplete);

            this.FpDischargeBReadyON = new FatekProtocol();
            this.FpDischargeBReadyON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDischargeBReadyON_WriteSeriesDataComplete);
            this.FpDischargeBReadyOFF = new FatekProtocol();
            this.FpDischargeBReadyOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDischargeBReadyOFF_WriteSeriesDataComplete);


            //送料完成
            DischargeCompleteGroup = deviceService.listGroups.Where(g => g.Name == "DischargeComplete").FirstOrDefault();
            // DischargeComplete and RemoteDischargeComplete are separate groups with separate
            // handshakes and handlers, so each completion is reported on its own path.
            H_DischargeComplete = new PCRequestHandshake(DischargeCompleteGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_DischargeComplete.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_DischargeComplete_DeviceActionComplete);

            //优先送料完成
            RemoteDischargeCompleteGroup = deviceService.listGroups.Where(g => g.Name == "RemoteDischargeComplete").FirstOrDefault();
            H_RemoteDischargeComplete = new PCRequestHandshake(RemoteDischargeCompleteGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_RemoteDischargeComplete.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_RemoteDischargeComplete_DeviceActionComplete);

            #endregion

            #region ==========配置自动称量功能==========

            #region ==========主秤==========
            // ScaleType "1" is the host scale. The other properties are group-name strings handed
            // to AutomaticStation, prefixed Host so the three scales can share one device service
            // without name clashes. RealTime is left empty for all three scales.
            HostScaleParam = new ScaleGroupParam()
            {
                ScaleType = "1",
                ConduitNo = "HostConduitNo",
                DownLoadFormula = "HostDownLoadFormula",
                Fromula = "Formula_Host",
                FunctionFlag = "HostFunctionFlag",
                GetWeighings = "HostGetWeighings",
                Measurement = "HostMeasurement",
                MeasurementConduitNo = "HostMeasurementConduitNo",
                MeteringStart = "HostMeteringStart",
                MiddleCheck = "HostMiddleCheck",
                MiddleDischargeStart = "HostMiddleDischargeStart",
                RealTime = "",
                UploadWeighings = "HostUploadWeighings",
                DischargeStart = "HostDischargeStart"
            };
            // All three scales are built from the same device service and CurrentWorkOrder and
            // wired to one shared set of Scale_* handlers, so each handler serves whichever scale
            // raised the event.
            HostScale = new AutomaticStation(HostScaleParam, deviceService,CurrentWorkOrder);
            HostScale.MeteringStart += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringStart);
            HostScale.MeteringComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringComplete);
            HostScale.DischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeStart);
            HostScale.DischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeComplete);
            HostScale.MiddleDischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeStart);
            HostScale.MiddleDischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeComplete);
            HostScale.MiddleCheckComplete += new AutomaticStation.MiddleCheckEventArgs(Scale_MiddleCheckComplete);
            HostScale.WeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_WeighingRecord);
            HostScale.BarcodeWeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_BarcodeWeighingRecord);
            HostScale.MeasurementONComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementONComplete);
            HostScale.MeasurementOFFComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementOFFComplete);
            #endregion
            #region ==========副秤==========
            // Same layout as the host scale, with ScaleType "2" and the Deputy prefix on every
            // group name.
            DeputyScaleParam = new ScaleGroupParam()
            {
                ScaleType = "2",
                ConduitNo = "DeputyConduitNo",
                DownLoadFormula = "DeputyDownLoadFormula",
                Fromula = "Formula_Deputy",
                FunctionFlag = "DeputyFunctionFlag",
                GetWeighings = "DeputyGetWeighings",
                Measurement = "DeputyMeasurement",
                MeasurementConduitNo = "DeputyMeasurementConduitNo",
                MeteringStart = "DeputyMeteringStart",
                MiddleCheck = "DeputyMiddleCheck",
                MiddleDischargeStart = "DeputyMiddleDischargeStart",
                RealTime = "",
                UploadWeighings = "DeputyUploadWeighings",
                DischargeStart = "DeputyDischargeStart"
            };
            DeputyScale = new AutomaticStation(DeputyScaleParam, deviceService,CurrentWorkOrder);
            DeputyScale.MeteringStart += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringStart);
            DeputyScale.MeteringComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringComplete);
            DeputyScale.DischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeStart);
            DeputyScale.DischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeComplete);
            DeputyScale.MiddleDischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeStart);
            DeputyScale.MiddleDischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeComplete);
            DeputyScale.MiddleCheckComplete += new AutomaticStation.MiddleCheckEventArgs(Scale_MiddleCheckComplete);
            DeputyScale.WeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_WeighingRecord);
            DeputyScale.BarcodeWeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_BarcodeWeighingRecord);
            DeputyScale.MeasurementONComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementONComplete);
            DeputyScale.MeasurementOFFComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementOFFComplete);
            #endregion
            #region ==========液体秤==========
            // Same layout again, with ScaleType "3" and the Liquid prefix on every group name.
            LiquidScaleParam = new ScaleGroupParam()
            {
                ScaleType = "3",
                ConduitNo = "LiquidConduitNo",
                DownLoadFormula = "LiquidDownLoadFormula",
                Fromula = "Formula_Liquid",
                FunctionFlag = "LiquidFunctionFlag",
                GetWeighings = "LiquidGetWeighings",
                Measurement = "LiquidMeasurement",
                MeasurementConduitNo = "LiquidMeasurementConduitNo",
                MeteringStart = "LiquidMeteringStart",
                MiddleCheck = "LiquidMiddleCheck",
                MiddleDischargeStart = "LiquidMiddleDischargeStart",
                RealTime = "",
                UploadWeighings = "LiquidUploadWeighings",
                DischargeStart = "LiquidDischargeStart"
            };
            LiquidScale = new AutomaticStation(LiquidScaleParam, deviceService,CurrentWorkOrder);
            LiquidScale.MeteringStart += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringStart);
            LiquidScale.MeteringComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MeteringComplete);
            LiquidScale.DischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeStart);
            LiquidScale.DischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_DischargeComplete);
            LiquidScale.MiddleDischargeStart += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeStart);
            LiquidScale.MiddleDischargeComplete += new AutomaticStation.ScaleActionEventArgs(Scale_MiddleDischargeComplete);
            LiquidScale.MiddleCheckComplete += new AutomaticStation.MiddleCheckEventArgs(Scale_MiddleCheckComplete);
            LiquidScale.WeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_WeighingRecord);
            LiquidScale.BarcodeWeighingRecord += new AutomaticStation.WeighingEventArgs(Scale_BarcodeWeighingRecord);
            LiquidScale.MeasurementONComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementONComplete);
            LiquidScale.MeasurementOFFComplete += new AutomaticStation.MeasurementActionEventArgs(Scale_MeasurementOFFComplete);
            #endregion

            #endregion

            #region ==========获取工站设备当前状态==========
            // Until live state is read, the control shows ERROR with its buttons disabled, in
            // white text on a pure red (255,0,0) background.
            TitleName = "ERROR";
            runningState = RunningState.Error;
            this.btnEnable = false;
            this.b_Color = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255,0,0));
            this.f_Color = new SolidColorBrush(System.Windows.Media.Colors.White);

            // The startup reads run in a task so the constructor returns without waiting on PLC
            // traffic. The steps inside run one after another on that task: reset, live values,
            // stock, then the scale measurements.
            System.Threading.Tasks.Task t = new Task(() =>
            {
                //称重工站异常结束处理
                SystemResetOFF();
                //获取实时监控值
                GetRealTimeReadValue();
                //获取物料库存
                GetMaterialStock();
                // A null ScaleType skips the live measurement requests entirely.
                if (SystemSetting.ScaleType != null)
                {
                    // The length of ScaleType picks how many scales are queried, in host, deputy,
                    // liquid order. Length 1 queries the host only, 2 adds the deputy, and 3 adds
                    // the liquid scale, so a two-character value queries host and deputy. Any
                    // other length, including 0, queries none.
                    switch (SystemSetting.ScaleType.Length)
                    {
                        case 1:
                            if (HostScale != null)
                            {
                                HostScale.GetRealTimeMeasurement();
                            }
                            break;
                        case 2:
                            if (HostScale != null)
                            {
                                HostScale.GetRealTimeMeasurement();
                            }
                            if (DeputyScale != null)
                            {
                                DeputyScale.GetRealTimeMeasurement();
                            }
                            break;
                        case 3:
                            if (HostScale != null)
                            {
                                HostScale.GetRealTimeMeasurement();
                            }
                            if (DeputyScale != null)
                            {
                                DeputyScale.GetRealTimeMeasurement();
                            }
                            if(LiquidScale !=null)
                            {
                                LiquidScale.GetRealTimeMeasurement();
                            }
                            break;
                    }
                }
            });
            t.Start();
            #endregion
        }
        #endregion

        /// <summary>
        /// 初始化子构造函数
        /// </summary>
        protected virtual void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {

        }

        #region ==========判断通讯是否正常==========
        /// <summary>
        /// Starts an endless loop on a background task that probes the PLC with a loopback request
        /// (command RC, payload "ABC"). It calls isPLCStateChange(false) each time no non-empty
        /// reply arrives within about 5 s, while a good reply is reported by
        /// FpConnectionStatus_LoopBackComplete. It uses FpConnectionStatus and deviceService, so it
        /// depends on the constructor having passed its early returns. Each call starts another
        /// independent loop.
        /// </summary>
        private void TestPLCState()
        {
            try
            {
                Task t = new Task(() =>
                {
                    while (true)
                    {
                        try
                        {
                        // This sleep is 0 on the first pass and 5000 ms on every later pass.
                        System.Threading.Thread.Sleep(this.sleepTime);
                        // Cleared before the probe is sent, so only a reply arriving after this
                        // point ends the wait below.
                        isState = false;
                        GC.Collect();
                        this.FpConnectionStatus.LoopBack(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.RC, "ABC");
                        sleepTime = 5000;
                        int i = 0;
                        // Polls the flag every 100 ms for at most 50 rounds (i runs from 0 to 49,
                        // since 50*100 is not below 5000), which is about 5 s. A reply after 300
                        // ms ends the wait at i = 3.
                        while (i * 100 < 5000)
                        {
                            if (isState)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(100);
                            i++;
                        }
                        // Only the timeout case is reported here. The loop then goes on, so lost
                        // communication is reported again on every failed cycle until a reply
                        // arrives.
                        if (isState == false)
                        {
                            isPLCStateChange(false);
                        }
                        }
                        catch (Exception loopEx)
                        {
                            // Errors in one probe pass are logged, and the loop keeps running,
                            // since nothing ends it once started.
                            global::Common.Log.GetIns().WriteErrorLog(loopEx, global::Common.Log.LogType.PLC);
                            // A probe that throws before sleepTime is set still waits 5 s before
                            // the next one, so a failing first pass does not spin.
                            sleepTime = 5000;
                        }
                    }
                });
                t.Start();
            }
            catch (Exception ex)
            {
                // Only creating and starting the task is inside this try; the probe loop itself
                // runs on the task and logs its own errors.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
            }
        }
        /// <summary>
        /// 检查PLC连接是否状态，PLC联机状态为FALSE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpConnectionStatus_LoopBackComplete(object sender, Dictionary<string, string> pointValue)
        {
            // An empty reply dictionary leaves isState false, so the probe loop times out and
            // reports failure. A null dictionary throws inside this try and is only logged.
            try
            {
                //PLC通讯正常
                if(pointValue.Count>0)
                {
                    // The flag is set before isPLCStateChange, so the waiting probe loop stops
                    // polling even if the state-change call throws.
                    this.isState = true;
                    isPLCStateChange(true);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.PLC);
            }
        }
        #endregion
    }
}
