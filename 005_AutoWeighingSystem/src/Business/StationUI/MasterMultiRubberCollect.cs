/*
 * Collects process data for a three-stage rubber line, the mixer (MachineType 1), the mixing mill
 * (2) and the sheet cooler (3), from one PLC device service, and stores it by work order and
 * batch. Each stage has a run flag in SystemClass.RealTimeValue.processNotify. While that flag is
 * set, an endless polling task for the stage reads its device group every
 * DataCollectionIntervalTime seconds, and each completed read becomes DataCollectionModel rows
 * that overwrite live values and are appended to history. A batch moves forward through the
 * overridden Process*Change hooks: from mixer to mixing on the discharge signal or a 4-minute
 * fallback, and from mixing to cooling when the slice timer fires or the next mixing batch
 * arrives. Timers clear the flags to end each sampling window, and ON_ChildConstructors must run
 * before any Run method or hook because it builds every reader and timer.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService;
using DeviceService.Handshake;
using DeviceService.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AutoScale.Common;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    ///     四级胶片密炼机
    /// </summary>
    public class MasterMultiRubberCollect : MasterMultiRubber
    {
        #region 变量
        /// <summary>
        /// 当前工位名
        /// </summary>
        private string StationName = "";
        /// <summary>
        /// Business-layer object through which every record in this class is written: live values
        /// through UpdateDataCollection and UpdateMachineState, history through AddDataCollection.
        /// </summary>
        B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();

        /// <summary>
        /// Configuration entry titled DischargeOk in the MixerCollection group; it is only used to
        /// build MDDischargeDevice.
        /// </summary>
        private Device DischargeDevice;
        /// <summary>
        /// Watches the discharge signal. DischargeOkRun arms it, Dispose in ProcessMixerChange and
        /// in the fallback timer cancels it, and it raises DeviceActionComplete when the signal is
        /// seen.
        /// </summary>
        private PLCMonitorDevice MDDischargeDevice;
        /// <summary>
        /// Readers for the MixerCollection, MixingCollection and CoolingCollection groups. Each is
        /// polled by its own endless task and reports through its own DeviceActionComplete handler.
        /// </summary>
        private MoreDeviceRead mixerReadValue;
        private MoreDeviceRead mixingReadValue;
        private MoreDeviceRead coldReadValue;
        private FatekProtocol fpTemperature;
        /// <summary>
        /// Register reader for the discharge temperature; its result arrives in
        /// fpRubberTemperature_ReadSeriesDataComplete.
        /// </summary>
        private FatekProtocol fpRubberTemperature;
        /// <summary>
        /// The device service found by name in ON_ChildConstructors; it supplies IP, port and
        /// station number to every reader in this class.
        /// </summary>
        private DeviceService.Device.DeviceService deviceService;
        /// <summary>
        /// Device titled Temperature in the MixerCollection group. Its IO_Address and Length select
        /// the register read, and its DecimalDigit scales the result.
        /// </summary>
        private Device tDevice;
        /// <summary>
        /// Shared by every log step: each step assigns a fresh list, adds one message and passes it
        /// to WriteReadmeLog.
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// Fallback for a missed discharge signal. ProcessCountdown starts it, ProcessMixerChange
        /// or the discharge handler stops it, and if it fires it advances the mixer batch itself.
        /// </summary>
        private System.Timers.Timer timersTimer;
        /// <summary>
        /// Ends the mixing sampling window by clearing isSectionMixingProcesRun.
        /// </summary>
        private System.Timers.Timer mixingTimer;
        /// <summary>
        /// Moves the current mixing batch on to the cooling stage when it fires.
        /// </summary>
        private System.Timers.Timer mixingSliceTimer;
        /// <summary>
        /// Ends the cooling sampling window by clearing isSectionCoolingProcesRun.
        /// </summary>
        private System.Timers.Timer coolongTimer;

        /// <summary>
        /// Work order and batch currently owned by each stage. The completion handlers read them
        /// when building rows, and each Process*Change hook overwrites only its own stage's pair.
        /// </summary>
        private ProcessParameters mixerParameters = new ProcessParameters();
        private ProcessParameters mixingParameters = new ProcessParameters();
        private ProcessParameters coolingParameters = new ProcessParameters();
        #endregion

        #region  构造函数
        /// <summary>
        /// Makes the control look up its default style by the CustomTemplate type rather than by
        /// its own type.
        /// </summary>
        static MasterMultiRubberCollect() { DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterMultiRubberCollect), new FrameworkPropertyMetadata(typeof(CustomTemplate))); }
        /// <summary>
        /// Wires the readers, timers and event handlers the rest of the class relies on. If any
        /// lookup below finds no match, it leaves null, the next member access throws, and this
        /// method does not catch it.
        /// </summary>
        protected override void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);

            #region 初始化
            #region 【读值】初始化【密炼工位 设备服务】
            StationName = "DataCollection01"; // 树结构:密炼工段 加载默认工位名
            // The deviceService argument is replaced by the service named DataCollection01 from
            // the loaded device XML; the passed-in service is not used after this point.
            deviceService = SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();  // 当前工位 并赋值给【读值】设备服务
            this.deviceService = deviceService;
            // FirstOrDefault yields null if the MixerCollection group is missing, and the chained
            // listDevices access then throws.
            DischargeDevice = deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices.Where(d => d.Title == "DischargeOk").FirstOrDefault();
            MDDischargeDevice = new PLCMonitorDevice(DischargeDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
            // Discharge arrival is handled later through this event; DischargeOkRun only starts
            // the watch.
            MDDischargeDevice.DeviceActionComplete += MDDischargeDevice_DeviceActionComplete;//排料完成
            #endregion

            #region [计时器]初始化
            // All four timers are created disabled, so none runs until the hook for its stage
            // starts it.
            timersTimer = new System.Timers.Timer();
            timersTimer.Enabled = false;
            // 240000 ms is 4 minutes between ProcessCountdown and the forced mixer-to-mixing
            // handover.
            timersTimer.Interval = 240000;
            timersTimer.Elapsed += timersTimer_Elapsed;

            mixingTimer = new System.Timers.Timer();
            mixingTimer.Enabled = false;
            // Settings are in seconds; for example, MixingCollectionTime 90 gives a 90000 ms
            // mixing sampling window.
            mixingTimer.Interval = SystemClass.SystemSetting.MixingCollectionTime * 1000;
            mixingTimer.Elapsed += mixingTimer_Elapsed;

            mixingSliceTimer = new System.Timers.Timer();
            mixingSliceTimer.Enabled = false;
            // The slice delay is MixingSliceTime when that is shorter than the mixing window,
            // otherwise MixingSliceTime minus one collection interval. For example, slice 60 with
            // window 90 gives 60000 ms, and slice 120 with window 90 and interval 5 gives
            // (120-5)*1000 = 115000 ms.
            mixingSliceTimer.Interval = (SystemClass.SystemSetting.MixingSliceTime < SystemClass.SystemSetting.MixingCollectionTime ? SystemClass.SystemSetting.MixingSliceTime : SystemClass.SystemSetting.MixingSliceTime - SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000;
            mixingSliceTimer.Elapsed += mixingSliceTimer_Elapsed;

            coolongTimer = new System.Timers.Timer();
            coolongTimer.Enabled = false;
            // Cooling window length in seconds converted to milliseconds, as for the mixing timer.
            coolongTimer.Interval = SystemClass.SystemSetting.ColdCollectionTime * 1000;
            coolongTimer.Elapsed += coolongTimer_Elapsed;
            #endregion

            #region 密炼机
            //密炼机
            List<MoreDeviceValue> listMixerMoreDevice = new List<MoreDeviceValue>();
            // Copies each device of the group into a MoreDeviceValue carrying the address, type,
            // length, step, decimal digits and title the reader needs, marked not complete. The
            // three stage blocks differ only in group name and target reader.
            foreach (Device device in deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices)
            {
                MoreDeviceValue itemMoreDeviceValue = new MoreDeviceValue();
                itemMoreDeviceValue.DataType = device.DataType;
                itemMoreDeviceValue.DecimalDigit = device.DecimalDigit;
                itemMoreDeviceValue.IO_Address = device.IO_Address;
                itemMoreDeviceValue.IsComplete = false;
                itemMoreDeviceValue.Length = device.Length;
                itemMoreDeviceValue.Step = device.Step;
                itemMoreDeviceValue.Title = device.Title;
                listMixerMoreDevice.Add(itemMoreDeviceValue);
            }
            // One read of this reader returns values for every device in the group to
            // mixerReadValue_DeviceActionComplete.
            mixerReadValue = new MoreDeviceRead(listMixerMoreDevice, deviceService.IP, deviceService.Port, deviceService.StationNo);
            mixerReadValue.DeviceActionComplete += mixerReadValue_DeviceActionComplete;
            #endregion

            #region 密炼机混炼
            //混炼机
            List<MoreDeviceValue> listMixingMoreDevice = new List<MoreDeviceValue>();
            foreach (Device device in deviceService.listGroups.Where(g => g.Name == "MixingCollection").FirstOrDefault().listDevices)
            {
                MoreDeviceValue itemMoreDeviceValue = new MoreDeviceValue();
                itemMoreDeviceValue.DataType = device.DataType;
                itemMoreDeviceValue.DecimalDigit = device.DecimalDigit;
                itemMoreDeviceValue.IO_Address = device.IO_Address;
                itemMoreDeviceValue.IsComplete = false;
                itemMoreDeviceValue.Length = device.Length;
                itemMoreDeviceValue.Step = device.Step;
                itemMoreDeviceValue.Title = device.Title;
                listMixingMoreDevice.Add(itemMoreDeviceValue);
            }
            // Same construction for the mixing group, whose values are stored as MachineType 2.
            mixingReadValue = new MoreDeviceRead(listMixingMoreDevice, deviceService.IP, deviceService.Port, deviceService.StationNo);
            mixingReadValue.DeviceActionComplete += mixingReadValue_DeviceActionComplete;
            #endregion

            #region 冷却机
            //冷片机
            List<MoreDeviceValue> listColdMoreDevice = new List<MoreDeviceValue>();
            foreach (Device device in deviceService.listGroups.Where(g => g.Name == "CoolingCollection").FirstOrDefault().listDevices)
            {
                MoreDeviceValue itemMoreDeviceValue = new MoreDeviceValue();
                itemMoreDeviceValue.DataType = device.DataType;
                itemMoreDeviceValue.DecimalDigit = device.DecimalDigit;
                itemMoreDeviceValue.IO_Address = device.IO_Address;
                itemMoreDeviceValue.IsComplete = false;
                itemMoreDeviceValue.Length = device.Length;
                itemMoreDeviceValue.Step = device.Step;
                itemMoreDeviceValue.Title = device.Title;
                listColdMoreDevice.Add(itemMoreDeviceValue);
            }
            // Same construction for the cooling group, whose values are stored as MachineType 3.
            coldReadValue = new MoreDeviceRead(listColdMoreDevice, deviceService.IP, deviceService.Port, deviceService.StationNo);
            coldReadValue.DeviceActionComplete += coldReadValue_DeviceActionComplete;
            #endregion
            #region 排料
            // Chained on the same MixerCollection lookup as above, so a missing group throws here
            // as well.
            tDevice = deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices.Where(d => d.Title == "Temperature").FirstOrDefault();
            // The temperature reader is used through FatekProtocolYH members, both for this event
            // and for ReadSeriesData in GetRubberTemperature.
            fpRubberTemperature = new FatekProtocol();
            ((FatekProtocolYH)fpRubberTemperature).ReadSeriesDataComplete += fpRubberTemperature_ReadSeriesDataComplete;
            #endregion
            #endregion
        }
        #endregion

        #region PLC
        /// <summary>
        /// After the base handling, marks this machine ID as running ("1"); RealTimeDataCollection
        /// writes that state for MachineType 1 and 3. Any failure is only logged.
        /// </summary>
        protected override void ON_PLCRunning()
        {
            base.ON_PLCRunning();
            try
            {
                RealTimeDataCollection(new DataCollectionModel() { AttributeValue = "1", LineID = SystemClass.SystemSetting.MachineID, MachineType = 1 });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// Counterpart of ON_PLCRunning: writes state "0" for MachineType 1 and 3 after the base
        /// reset.
        /// </summary>
        protected override void ON_Reset()
        {
            base.ON_Reset();
            try
            {
                RealTimeDataCollection(new DataCollectionModel() { AttributeValue = "0", LineID = SystemClass.SystemSetting.MachineID, MachineType = 1 });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion

        #region 逻辑
        #region 排料到位
        /// <summary>
        /// Arms the discharge watch; the result arrives later in
        /// MDDischargeDevice_DeviceActionComplete, not from this call. ProcessCountdown calls it
        /// together with starting the fallback timer.
        /// </summary>
        public void DischargeOkRun()
        {
            try
            {
                arrLog = new ArrayList() { };
                arrLog.Add("开始获取排料到位信号");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时, "Mixer");
                // MDDischargeDevice is null only if ON_ChildConstructors has not run; then the
                // first log line is still written but nothing is armed.
                if (MDDischargeDevice != null)
                {
                    arrLog = new ArrayList() { };
                    arrLog.Add("开始执行获取排料到位信号");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时, "Mixer");
                    MDDischargeDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// The discharge signal means the batch has left the mixer. The flag is cleared first so
        /// the mixer loop stops sampling, the mixer's work order and batch are handed to mixing,
        /// the fallback timer is stopped so it cannot hand over the same batch again, and the
        /// discharge temperature is requested last.
        /// </summary>
        private void MDDischargeDevice_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList() { };
                arrLog.Add("排料到位信号ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时, "Mixer");
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = false;
                // mixerParameters still hold this batch, because ProcessMixerChange overwrites
                // them only when the next batch starts.
                ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                timersTimer.Close();
                timersTimer.Stop();
                GetRubberTemperature();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion
        #region 密炼机
        /// <summary>
        /// Starts a polling task that never ends; each call starts another one, so it is meant to
        /// be called once. While isSectionProcesRun is set, each pass disposes the reader's
        /// previous read and starts a new one, whose values come back through
        /// mixerReadValue_DeviceActionComplete.
        /// </summary>
        public void mixerReadValueRun()
        {
            try
            {
                Task tkResultCollection = new Task(new Action(() =>
                {
                    while (true)
                    {
                        if (SystemClass.RealTimeValue.processNotify.isSectionProcesRun)
                        {
                            mixerReadValue.Dispose();
                            mixerReadValue.GetMoreDeviceValue();
                        }
                        #region 延迟采集数据
                        // The sleep runs whether or not the flag is set. With an interval of 5,
                        // the flag is checked every 5 s, so sampling can start or stop up to 5 s
                        // after the flag changes.
                        System.Threading.Thread.Sleep((SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000);
                        #endregion
                    }
                }));
                tkResultCollection.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// 属性 采集完成事件
        /// 密炼机
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void mixerReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Runs on a BackgroundWorker so the reader's event returns at once. Each value becomes
            // one MachineType 1 row tagged with the mixer's work order and batch.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        arrLog = new ArrayList() { };
                        arrLog.Add("密炼机");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.采集);

                        List<DataCollectionModel> listDataCollectionModels = new List<DataCollectionModel>();
                        if (moreDeviceValue != null)
                        {
                            foreach (var dataModel in moreDeviceValue)
                            {
                                // Title is stored as AttributeID, IO_Address as AttributeName, and
                                // the value parts are joined with no separator. Work order and
                                // batch are read when the worker runs, so a batch change just
                                // before it tags these values with the new batch.
                                DataCollectionModel itemDCM = new DataCollectionModel()
                                {
                                    WorkOrderNo = mixerParameters.WorkOrderNo,
                                    Batch = mixerParameters.Batch,
                                    LineID = SystemClass.SystemSetting.MachineID,
                                    MachineType = 1,
                                    AttributeID = dataModel.Title,
                                    AttributeName = dataModel.IO_Address,
                                    AttributeValue = string.Join("", dataModel.Value)
                                };
                                listDataCollectionModels.Add(itemDCM);
                            }
                        }
                        // A null value list leaves the row list empty, which
                        // DataCollectionComplete ignores.
                        DataCollectionComplete(listDataCollectionModels);
                        #region 延迟采集数据
                        // This pause holds only the worker thread after reporting; the polling
                        // loop has its own sleep and does not wait for it.
                        System.Threading.Thread.Sleep((SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000);
                        #endregion
                    };//采集完成汇报  若要重新触发实时采集该状态需重置
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion

        #region 混炼
        /// <summary>
        /// Starts each mixing timer only if it is not already running, so a batch arriving
        /// mid-window does not extend it. Both the window and the slice delay count from the batch
        /// that started them.
        /// </summary>
        private void mixingResetRun()
        {
            try
            {
                if (!mixingTimer.Enabled)
                {
                    mixingTimer.Close();
                    mixingTimer.Stop();
                    mixingTimer.Start();
                }
                if (!mixingSliceTimer.Enabled)
                {
                    mixingSliceTimer.Close();
                    mixingSliceTimer.Stop();
                    mixingSliceTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        /// <summary>
        /// Window over: clearing the flag stops the mixing loop from sampling until the next
        /// ProcessMixingChange sets it again.
        /// </summary>
        private void mixingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = false;
                mixingTimer.Close();
                mixingTimer.Stop();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        /// <summary>
        /// Stops itself first so it fires once per start. It then clears
        /// isSectionMixingSliceProcesRun so ProcessMixingChange will not send the same batch to
        /// cooling again, and finally moves the mixing work order and batch to cooling.
        /// </summary>
        private void mixingSliceTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                mixingSliceTimer.Stop();
                SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = false;
                ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// Same endless loop pattern as mixerReadValueRun, gated by isSectionMixingProcesRun and
        /// reporting to mixingReadValue_DeviceActionComplete.
        /// </summary>
        public void mixingReadValueRun()
        {
            try
            {
                Task tkResultCollection = new Task(new Action(() =>
                {
                    while (true)
                    {
                        if (SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun)
                        {
                            mixingReadValue.Dispose();
                            mixingReadValue.GetMoreDeviceValue();
                        }
                        #region 延迟采集数据
                        System.Threading.Thread.Sleep((SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000);
                        #endregion
                    }
                }));
                tkResultCollection.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        /// <summary>
        /// 属性 采集完成事件
        /// 混炼机
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void mixingReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Builds MachineType 2 rows tagged with mixingParameters. Unlike the other two
            // handlers, it writes no log line, catches its own errors inside the worker and does
            // not pause after reporting.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            List<DataCollectionModel> listDataCollectionModels = new List<DataCollectionModel>();
                            if (moreDeviceValue != null)
                            {
                                foreach (var dataModel in moreDeviceValue)
                                {
                                    DataCollectionModel itemDCM = new DataCollectionModel()
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = dataModel.Title,
                                        AttributeName = dataModel.IO_Address,
                                        AttributeValue = string.Join("", dataModel.Value)
                                    };
                                    listDataCollectionModels.Add(itemDCM);
                                }
                            }
                            DataCollectionComplete(listDataCollectionModels);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
                        }
                    };//采集完成汇报  若要重新触发实时采集该状态需重置
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion
        #region 冷却
        /// <summary>
        /// Cooling window over: clearing the flag stops the cooling loop from sampling until
        /// ProcessCoolingChange sets it again.
        /// </summary>
        private void coolongTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = false;
            coolongTimer.Close();
            coolongTimer.Stop();
        }
        /// <summary>
        /// Same endless loop pattern as mixerReadValueRun, gated by isSectionCoolingProcesRun and
        /// reporting to coldReadValue_DeviceActionComplete.
        /// </summary>
        public void coldReadValueRun(ProcessNotify process, bool Restart)
        {
            try
            {
                Task tkResultCollection = new Task(new Action(() =>
                {
                    while (true)
                    {
                        if (SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun)
                        {
                            coldReadValue.Dispose();
                            coldReadValue.GetMoreDeviceValue();
                        }
                        #region 延迟采集数据
                        System.Threading.Thread.Sleep((SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000);
                        #endregion
                    }
                }));
                tkResultCollection.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        /// <summary>
        /// 属性 采集完成事件
        ///冷片机
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void coldReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Builds MachineType 3 rows tagged with coolingParameters, which hold the batch last
            // handed over by the mixing stage.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        arrLog = new ArrayList() { };
                        arrLog.Add("冷片机");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.采集);

                        List<DataCollectionModel> listDataCollectionModels = new List<DataCollectionModel>();
                        if (moreDeviceValue != null)
                        {
                            foreach (var dataModel in moreDeviceValue)
                            {
                                DataCollectionModel itemDCM = new DataCollectionModel()
                                {
                                    WorkOrderNo = coolingParameters.WorkOrderNo,
                                    Batch = coolingParameters.Batch,
                                    LineID = SystemClass.SystemSetting.MachineID,
                                    MachineType = 3,
                                    AttributeID = dataModel.Title,
                                    AttributeName = dataModel.IO_Address,
                                    AttributeValue = string.Join("", dataModel.Value)
                                };
                                listDataCollectionModels.Add(itemDCM);
                            }
                        }
                        // Same hand-off as the other stages: live overwrite plus history, skipped
                        // when no rows were built.
                        DataCollectionComplete(listDataCollectionModels);
                    };//采集完成汇报  若要重新触发实时采集该状态需重置
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion
        #region 排料
        /// <summary>
        /// Requests tDevice.Length registers starting at tDevice.IO_Address with ReadREG; the value
        /// arrives in fpRubberTemperature_ReadSeriesDataComplete. Only the discharge handler calls
        /// this, so a handover forced by the fallback timer records no discharge temperature.
        /// </summary>
        private void GetRubberTemperature()
        {
            try
            {
                arrLog = new ArrayList() { };
                arrLog.Add("开始获取卸料温度");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时, "Mixer");
                ((FatekProtocolYH)fpRubberTemperature).ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ReadREG, tDevice.IO_Address, tDevice.Length);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// Turns the returned register values into one discharge-temperature row for the mixer
        /// batch and appends it to history only; no live value is updated.
        /// </summary>
        private void fpRubberTemperature_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList() { };
                arrLog.Add("卸料温度返回");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时, "Mixer");
                // An empty result writes nothing.
                if (pointValue.Count > 0)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            try
                            {
                                List<DataCollectionModel> listDataCollectionModels = new List<DataCollectionModel>();
                                // Stays 0 when no returned key equals tDevice.IO_Address, and a
                                // row with temperature 0 is still added.
                                decimal dDischargeTemp = 0;
                                if (pointValue != null)
                                {
                                    foreach (var param in pointValue.Keys)
                                    {
                                        if (param == tDevice.IO_Address)
                                        {
                                            // Takes the value under the dictionary's first key,
                                            // converts it with Convert16To10, and divides by "1"
                                            // padded with DecimalDigit zeros, which is
                                            // 10^DecimalDigit. For example, DecimalDigit 2 gives
                                            // divisor 100, so a converted 1234 becomes 12.34;
                                            // DecimalDigit 0 gives divisor 1.
                                            dDischargeTemp = decimal.Parse(Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / decimal.Parse("1".PadRight(tDevice.DecimalDigit + 1, '0'));
                                        }
                                    }
                                }
                                // Only WorkOrderNo, Batch and DischargeTemp are set.
                                // mixerParameters are read when the worker runs, after the
                                // handover has already happened.
                                listDataCollectionModels.Add(new DataCollectionModel()
                                {
                                    WorkOrderNo = mixerParameters.WorkOrderNo,
                                    DischargeTemp = dDischargeTemp,
                                    Batch = mixerParameters.Batch
                                });
                                b_WeighingRecord.AddDataCollection(listDataCollectionModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.服务);
                            }
                        };//采集完成汇报  若要重新触发实时采集该状态需重置
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion
        #region 读值过程
        /// <summary>
        /// A new batch enters the mixer. If the previous batch is still flagged as in the mixer (no
        /// discharge signal and no fallback yet), it is first pushed on to mixing with its old work
        /// order and batch. That push must happen before mixerParameters are overwritten at the
        /// end.
        /// </summary>
        protected override void ProcessMixerChange(string WorkOrderNo, int Batch)
        {
            try
            {
                base.ProcessMixerChange(WorkOrderNo, Batch);
                //开箱触发上一条数据入库和排液
                if (SystemClass.RealTimeValue.processNotify.isSectionProcesRun)
                {
                    ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                }
                // Cancels any discharge watch left from the previous batch before the new one is
                // tracked.
                MDDischargeDevice.Dispose();
                // The flag is set before the new work order and batch are stored, so a mixer read
                // finishing between these steps is tagged with the previous batch.
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = true;
                timersTimer.Close();
                timersTimer.Stop();
                mixerParameters.WorkOrderNo = WorkOrderNo;
                mixerParameters.Batch = Batch;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }

        }
        /// <summary>
        /// The mixing stage takes a new batch and its sampling flag is set. If the slice flag is
        /// still set, the previous mixing batch has not reached cooling yet, so it is sent there
        /// now with its stored values, before they are overwritten. The slice flag is then set
        /// again for the new batch.
        /// </summary>
        protected override void ProcessMixingChange(string WorkOrderNo, int Batch)
        {
            try
            {
                base.ProcessMixingChange(WorkOrderNo, Batch);
                SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = true;
                //触发上一条冷却机数据入库(此时上条数据已入库)
                if (SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun)
                {
                    ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
                }
                SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = true;
                mixingParameters.WorkOrderNo = WorkOrderNo;
                mixingParameters.Batch = Batch;
                // Starts the mixing window and slice timers only if they are idle; running timers
                // are left as they are.
                mixingResetRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        /// <summary>
        /// Every call restarts the cooling timer, so unlike mixing the cooling window counts from
        /// the latest batch. For example, with ColdCollectionTime 60 and batches 40 s apart,
        /// cooling sampling never switches off.
        /// </summary>
        protected override void ProcessCoolingChange(string WorkOrderNo, int Batch)
        {
            try
            {
                base.ProcessCoolingChange(WorkOrderNo, Batch);
                SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = true;
                coolingParameters.WorkOrderNo = WorkOrderNo;
                coolingParameters.Batch = Batch;
                coolongTimer.Close();
                coolongTimer.Stop();
                coolongTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }

        }
        #endregion
        #endregion

        #region 冗余逻辑
        /// <summary>
        /// Fires 4 minutes after ProcessCountdown if neither the discharge signal nor a new mixer
        /// batch stopped it. It cancels the watch and does the same handover as the discharge
        /// handler, without the temperature read.
        /// </summary>
        private void timersTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                MDDischargeDevice.Dispose();
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = false;
                ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                timersTimer.Close();
                timersTimer.Stop();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }

        }
        #endregion

        /// <summary>
        /// The base call runs outside the try block. The fallback timer is started only if idle, so
        /// repeated countdowns do not push back the 4-minute limit.
        /// </summary>
        protected override void ProcessCountdown(string WorkOrderNo, int Batch)
        {
            base.ProcessCountdown(WorkOrderNo, Batch);
            try
            {
                DischargeOkRun();
                if (!timersTimer.Enabled)
                {
                    timersTimer.Close();
                    timersTimer.Stop();
                    timersTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }

        }

        #region   采集后集中入库
        /// <summary>
        /// Writes one read's rows twice: RealTimeDataCollection overwrites the live values and
        /// AddDataCollection appends history. The live update runs in its own worker, so the two
        /// writes have no fixed order; an empty list writes nothing.
        /// </summary>
        private void DataCollectionComplete(List<DataCollectionModel> listDataCollectionModels)
        {
            try
            {
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            try
                            {
                                //实时覆盖相同机型的各部件机台状态
                                RealTimeDataCollection(listDataCollectionModels);
                                //采集历史数据入库
                                b_WeighingRecord.AddDataCollection(listDataCollectionModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.服务);
                            }
                        };//采集完成汇报  若要重新触发实时采集该状态需重置
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// Overwrites the live values with UpdateDataCollection on a background worker; an empty
        /// list writes nothing.
        /// </summary>
        private void RealTimeDataCollection(List<DataCollectionModel> listDataCollectionModels)
        {
            try
            {
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += (send, args) =>
                        {
                            try
                            {
                                //实时覆盖相同机型的各部件机台状态
                                b_WeighingRecord.UpdateDataCollection(listDataCollectionModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.服务);
                            }
                        };//采集完成汇报  若要重新触发实时采集该状态需重置
                        bw.RunWorkerCompleted += (send, args) =>
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }

        /// <summary>
        /// Writes one machine state twice: first for the MachineType given, then for MachineType 3
        /// after changing that field on the caller's model. For example, the type 1 model from
        /// ON_PLCRunning sets the rows for types 1 and 3 to "1" and leaves type 2 untouched.
        /// </summary>
        private void RealTimeDataCollection(DataCollectionModel dataCollectionModel)
        {
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {

                            //实时覆盖相同机型的各部件机台状态
                            b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                            //单独修改冷却工位状态
                            dataCollectionModel.MachineType = 3;
                            b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.服务);
                        }
                    };//采集完成汇报  若要重新触发实时采集该状态需重置
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.文件);
            }
        }
        #endregion
    }
}
