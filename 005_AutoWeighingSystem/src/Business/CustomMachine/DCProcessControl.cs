/*
 * Tracks each rubber batch through three stages, which the code calls Mixer, Mixing and Cooling,
 * and stores sampled PLC readings for each batch in the database. A background task polls the
 * "RealTime" device group once a second, and its completion callback decodes bit values and scaled
 * numbers into the shared dataCollectionModel. A separate loop wakes every
 * DataCollectionIntervalTime seconds, builds attribute rows tagged MachineType 1, 2 or 3 for each
 * stage that holds a work order and batch, and passes them to background workers that update and
 * insert them. A batch moves from ProcessMixerChange and ProcessMixerEnd to ProcessMixingChange,
 * then by timer or by the next batch to ProcessCoolingChange, and the processNotify flags in
 * SystemClass.RealTimeValue mark which stages are active. OnChildConstructors must run first,
 * because it creates the timers, the reader and both loops that everything else uses.
 */
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections;
using Common;
using System.Threading;
using DeviceService.Device;
using DeviceService.Handshake;
using DeviceService;
using System.Timers;
using AutoScale.Model.AWS;
using AutoScaleEncryptDogMtd;
using AutoWeighingSystem.Business.Common.GroupDevice;
using LogType = Common.Log.LogType;
using DataCollectionModel = AutoScale.Model.AWS.DataCollectionModel;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Subclass of ProcessControl that overrides the mixer batch start and end hooks and adds the
    /// mixing and cooling stages, their timers, the PLC polling loop and the database collection
    /// loop.
    /// </summary>
    public class DCProcessControl : ProcessControl
    {
        /// <summary>
        /// Name of the device service to look up; OnChildConstructors sets it before the lookup, so
        /// the empty starting value is never used in a search.
        /// </summary>
        private string StationName = "";
        /// <summary>
        /// Latest decoded PLC values, shared between threads: the read callback writes them on the
        /// polling side and the AddRealValue loop reads them every cycle. A field keeps its last
        /// value until a later read overwrites it, so a row can carry a value from an earlier poll.
        /// </summary>
        private CustomModel.DataCollectionModel dataCollectionModel = new CustomModel.DataCollectionModel();
        /// <summary>
        /// Database access object used for man-hour start and end records, for inserting collected
        /// rows and for updating the stored real-time values.
        /// </summary>
        private AutoScale.BLL.AWS.B_WeighingRecord b_WeighingRecord = new AutoScale.BLL.AWS.B_WeighingRecord();
        /// <summary>
        /// 采集机口密炼机工艺数保存
        /// </summary>
        private ProcessParameters mixerParameters = new ProcessParameters();
        /// <summary>
        /// 采集机口开炼机工艺数保存
        /// </summary>
        private ProcessParameters mixingParameters = new ProcessParameters();
        /// <summary>
        /// 采集机口冷却机工艺数保存
        /// </summary>
        private ProcessParameters coolingParameters = new ProcessParameters();

        /// <summary>
        /// 设备组
        /// </summary>
        private DeviceService.Device.DeviceService DataCollectiondeviceService;
        private MonitorDevice DischargeDevice;
        private PLCMonitorDevice PLCMonitorDevice;
        private FatekProtocol fpRubberTemperature;
        private Device tDevice;
        /// <summary>
        /// Scratch list for log messages; each log write puts a new ArrayList into this field
        /// before adding its lines.
        /// </summary>
        ArrayList arrLog;
        /// <summary>
        /// Resolved in GetRealTimeReadValue; the read callback searches their device lists to turn
        /// a returned IO address back into a device title that selects a model field.
        /// </summary>
        Group gByteCollection, gDataCollection;
        /// <summary>
        /// 读取实时值
        /// </summary>
        private MoreDeviceRead RealTimeReadValue;
        /// <summary>
        /// Started for each new mixing batch; after MixingCollectionTime seconds its handler marks
        /// the mixing stage as finished.
        /// </summary>
        private System.Timers.Timer mixingTimer; 
        /// <summary>
        /// Started together with mixingTimer for each new mixing batch; when it fires, the current
        /// mixing batch is handed on to the cooling stage.
        /// </summary>
        private System.Timers.Timer mixingSliceTimer;
        /// <summary>
        /// Restarted for every batch handed to cooling; after ColdCollectionTime seconds its
        /// handler marks the cooling stage as finished.
        /// </summary>
        private System.Timers.Timer coolongTimer;

        /// <summary>
        /// Setup hook: finds the data collection device service, creates the three stage timers,
        /// builds one read descriptor per real-time device, then starts the polling task and the
        /// database loop in that order.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            StationName = "MixerRubberDataCollection";
            // FirstOrDefault gives null when no entry in listDeviceServices_1 carries this name;
            // when several share the name, the first one is used.
            DataCollectiondeviceService = SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();
            // Without that service the method returns here, so this instance gets no timers, no
            // reader, no polling task and no collection loop.
            if (DataCollectiondeviceService == null) return;

            // All three timers start disabled; ProcessMixingChange and ProcessCoolingChange start
            // them only when a batch arrives.
            mixingTimer = new System.Timers.Timer();
            mixingTimer.Enabled = false;
            // The setting is in seconds and Interval is in milliseconds, so a MixingCollectionTime
            // of 60 gives 60000.
            mixingTimer.Interval = SystemClass.SystemSetting.MixingCollectionTime * 1000;
            mixingTimer.Elapsed += new ElapsedEventHandler(mixingTimer_Elapsed);

            mixingSliceTimer = new System.Timers.Timer();
            mixingSliceTimer.Enabled = false;
            // When MixingSliceTime is below MixingCollectionTime it is used as is: slice 30 with
            // collection 60 gives 30000 ms. Otherwise DataCollectionIntervalTime is taken off
            // first: slice 90, collection 60 and interval 10 give (90 - 10) * 1000 = 80000 ms.
            mixingSliceTimer.Interval = SystemClass.SystemSetting.MixingSliceTime < SystemClass.SystemSetting.MixingCollectionTime ? SystemClass.SystemSetting.MixingSliceTime * 1000 : (SystemClass.SystemSetting.MixingSliceTime - SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000;
            mixingSliceTimer.Elapsed += new ElapsedEventHandler(mixingSliceTimer_Elapsed);

            coolongTimer = new System.Timers.Timer();
            coolongTimer.Enabled = false;
            // ColdCollectionTime is also in seconds; 120 would give a cooling period of 120000 ms.
            coolongTimer.Interval = SystemClass.SystemSetting.ColdCollectionTime * 1000;
            coolongTimer.Elapsed += new ElapsedEventHandler(coolongTimer_Elapsed);

            // Devices of the group named "RealTime" define what each poll reads; when several
            // groups share that name, the first one is used.
            var realTimeDeviceGroup = DataCollectiondeviceService.listGroups.Where(g => g.Name == "RealTime").ToList().FirstOrDefault();

            // One MoreDeviceValue per real-time device; the order of the list follows the order of
            // the group's devices.
            List<MoreDeviceValue> listMoreDeviceValue = new List<MoreDeviceValue>();
            MoreDeviceValue tMoreDeviceValue;
            // Each device's address, data type, byte, decimal digits, length, step and title are
            // copied into its read descriptor, and IsComplete starts false for every entry.
            foreach (DeviceService.Device.Device device in realTimeDeviceGroup.listDevices)
            {
                tMoreDeviceValue = new MoreDeviceValue();
                tMoreDeviceValue.IO_Address = device.IO_Address;
                tMoreDeviceValue.DataType = device.DataType;
                tMoreDeviceValue.Byte = device.Byte;
                tMoreDeviceValue.DecimalDigit = device.DecimalDigit;
                tMoreDeviceValue.IsComplete = false;
                tMoreDeviceValue.Length = device.Length;
                tMoreDeviceValue.Step = device.Step;
                // The callback switches on MoreDeviceValue.Title and decodes only the titles
                // "ByteCollection" and "DataCollection", so other titles here are read but not
                // used.
                tMoreDeviceValue.Title = device.Title;

                listMoreDeviceValue.Add(tMoreDeviceValue);

            }
            // A single reader covers every real-time device and talks to the IP, port and station
            // number of the data collection service.
            RealTimeReadValue = new MoreDeviceRead(listMoreDeviceValue, DataCollectiondeviceService.IP, DataCollectiondeviceService.Port, DataCollectiondeviceService.StationNo);
            // The handler is attached before polling starts, so results from the very first read
            // reach the callback.
            RealTimeReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(RealTimeReadValue_DeviceActionComplete);
            // Polling starts before the collection loop; both loop without end, so this setup is
            // meant to run once per instance.
            GetRealTimeReadValue();
            AddRealValue();
        }
        /// <summary>
        /// Mixer batch end: closes the man-hour record of the finished batch when its start was
        /// seen, clears the mixer flag, then hands that batch to the mixing stage.
        /// </summary>
        protected override void ProcessMixerEnd(string WorkOrderNo, int Batch)
        {
            base.ProcessMixerEnd(WorkOrderNo, Batch);
            try
            {
                // ProcessMixerChange sets this flag when a new batch starts, so the end time is
                // written only for a batch whose start this class saw.
                if (SystemClass.RealTimeValue.processNotify.isSectionProcesRun)
                {
                    // The log line reads mixerParameters.Batch, the stored batch, not the Batch
                    // argument of this call.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("密炼机工艺批次{0}结束", mixerParameters.Batch));
                    Log.GetIns().WriteReadmeLog(arrLog);
                    try
                    {
                        // UpdateManHours gets the stored work order, batch and BU_Code plus
                        // SystemSetting.AddSeconds. Its result is not checked, and a thrown error
                        // is logged here without stopping the hand-off that follows.
                        bool result = b_WeighingRecord.UpdateManHours(new AutoScale.Model.AWS.ManHours
                        {
                            Batch = mixerParameters.Batch,
                            Corp = mixerParameters.BU_Code,
                            MachineID = SystemClass.SystemSetting.MachineID,
                            WorkOrderNo = mixerParameters.WorkOrderNo,
                            AddSeconds = SystemClass.SystemSetting.AddSeconds
                        });
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("更新密炼机工艺批次{0}完成时间", mixerParameters.Batch));
                        Log.GetIns().WriteReadmeLog(arrLog);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.Database);
                    }
                }
                // Cleared even when it was already false, so a second end call for the same batch
                // skips the man-hour update.
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = false;
                // The arguments are read before Dispose runs on mixerParameters, so the mixing
                // stage receives the finished batch's work order and number. A repeat end for the
                // same batch changes nothing there, since ProcessMixingChange ignores a batch it
                // already holds.
                ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                mixerParameters.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }

        /// <summary>
        /// 读取实时值
        /// </summary>
        private void GetRealTimeReadValue()
        {
            try
            {
                // Logged once per setup, not once per poll.
                arrLog = new ArrayList();
                arrLog.Add(string.Format("获取实时数据"));
                Log.GetIns().WriteReadmeLog(arrLog);
                // Both groups must be resolved before the polling task starts, because the
                // callback reads gByteCollection and gDataCollection while decoding.
                gByteCollection = DataCollectiondeviceService.listGroups.Where(g => g.Name == "ByteCollection").ToList().FirstOrDefault();
                gDataCollection = DataCollectiondeviceService.listGroups.Where(g => g.Name == "DataCollection").ToList().FirstOrDefault();
                // Polls the PLC once a second for the life of the process. An exception inside the
                // loop is logged and polling continues; the try/catch around it covers only the setup.
                Task task = new Task((() => {
                    while (true)
                    {
                        try
                        {
                            // Each pass calls Dispose on the reader and then GetMoreDeviceValue;
                            // the decoded results reach RealTimeReadValue_DeviceActionComplete
                            // through the DeviceActionComplete event attached during setup.
                            RealTimeReadValue.Dispose();
                            RealTimeReadValue.GetMoreDeviceValue();
                        }
                        catch (Exception loopEx)
                        {
                            Log.GetIns().WriteErrorLog(loopEx, LogType.DBLog);
                        }
                        // The one-second pause also follows a failed pass, so errors are logged at
                        // most about once a second.
                        Thread.Sleep(1000);
                    }
                }));
                // Start returns at once; the loop then runs on a thread pool thread, apart from
                // this method.
                task.Start();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }

        /// <summary>
        /// 获取实时值完成
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Decodes one read result into dataCollectionModel: entries titled ByteCollection
            // carry bit values and entries titled DataCollection carry scaled integers, both keyed
            // by IO address.
            try
            {
                foreach (MoreDeviceValue value in moreDeviceValue)
                {
                    // An entry without an address map is skipped, and the model keeps its earlier
                    // values for those fields.
                    if (value.AddressValue == null) continue;
                    // Titles other than the two cases below fall through the switch and are
                    // ignored.
                    switch (value.Title)
                    {
                        case "ByteCollection":
                            try
                            {
                                // For each returned address, the matching device in the
                                // ByteCollection group supplies the title that picks the boolean
                                // model field.
                                foreach (string key in value.AddressValue.Keys)
                                {
                                    foreach (var device in gByteCollection.listDevices)
                                    {

                                        // Devices with another address are passed over; the break
                                        // after the switch stops at the first match, so when two
                                        // devices share an address only the first one's title is
                                        // used.
                                        if (device.IO_Address != key) continue;
                                        switch (device.Title)
                                        {
                                            case "MixerFeedingOpening":
                                                // Only the exact string "1" sets a flag; "0", "True"
                                                // or any other text gives false. The same rule
                                                // applies to every bit field below.
                                                dataCollectionModel.MixerFeedingOpening = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixerFallDown":
                                                dataCollectionModel.MixerFallDown = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixerRunStop":
                                                dataCollectionModel.MixerRunStop = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixerError":
                                                dataCollectionModel.MixerError = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixingRunStop":
                                                dataCollectionModel.MixingRunStop = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixingError":
                                                dataCollectionModel.MixingError = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixingZeroThickness":
                                                dataCollectionModel.MixingZeroThickness = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixingSpare1":
                                                dataCollectionModel.MixingSpare1 = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "MixingPromoteOk":
                                                dataCollectionModel.MixingPromoteOk = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "CoolingRunStop":
                                                dataCollectionModel.CoolingRunStop = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "CoolingError":
                                                dataCollectionModel.CoolingError = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "CoolingTemperatureTooHigh":
                                                dataCollectionModel.CoolingTemperatureTooHigh = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                            case "CoolingMaterialReceivingTemperatureTooHigh":
                                                dataCollectionModel.CoolingMaterialReceivingTemperatureTooHigh = value.AddressValue[key] == "1" ? true : false;
                                                break;
                                        }
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure here abandons this entry's remaining addresses but not
                                // the other entries in the list.
                                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
                            }
                            break;
                        // Numeric readings are matched the same way against the DataCollection
                        // group's devices.
                        case "DataCollection":
                            try
                            {
                                foreach (string key in value.AddressValue.Keys)
                                {
                                    foreach (var device in gDataCollection.listDevices)
                                    {
                                        if (device.IO_Address != key) continue;
                                        switch (device.Title)
                                        {
                                            case "MixerHostCurrent":
                                                // The raw reading is divided by ten to the power
                                                // DecimalDigit: "1234" with DecimalDigit 1 gives
                                                // 123.4, and with 0 gives 1234. The same formula
                                                // serves every numeric case below; decimal.Parse
                                                // throws on empty or non-numeric text, which ends
                                                // this entry's loop through the catch.
                                                dataCollectionModel.MixerHostCurrent = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixerSpeed":
                                                dataCollectionModel.MixerSpeed = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixerTemperature":
                                                dataCollectionModel.MixerTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixerWaterTemperature":
                                                dataCollectionModel.MixerWaterTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixerOutletTemperature":
                                                dataCollectionModel.MixerOutletTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixerInputState":
                                                dataCollectionModel.MixerInputState = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "Spare01":
                                                dataCollectionModel.Spare01 = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "Spare02":
                                                dataCollectionModel.Spare02 = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "Spare03":
                                                dataCollectionModel.Spare03 = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingHostCurrent":
                                                dataCollectionModel.MixingHostCurrent = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingSpeed":
                                                dataCollectionModel.MixingSpeed = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingTemperature":
                                                dataCollectionModel.MixingTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingFilmThicknessR":
                                                dataCollectionModel.MixingFilmThicknessR = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingFilmThicknessL":
                                                dataCollectionModel.MixingFilmThicknessL = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingWaterTemperature":
                                                dataCollectionModel.MixingWaterTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingOutletTemperature":
                                                dataCollectionModel.MixingOutletTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "MixingInputState":
                                                dataCollectionModel.MixingInputState = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "Spare04":
                                                dataCollectionModel.Spare04 = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "CoolingWaterTemperature":
                                                dataCollectionModel.CoolingWaterTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "CoolingOutletTemperature":
                                                dataCollectionModel.CoolingOutletTemperature = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                            case "CoolingInputState":
                                                dataCollectionModel.CoolingInputState = decimal.Parse(value.AddressValue[key]) / (decimal)(Math.Pow(10, device.DecimalDigit));
                                                break;
                                        }
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // As with bit values, a parse failure ends this entry's remaining
                                // addresses only.
                                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }

        /// <summary>
        /// Mixer batch start hook: acts only when the batch number differs from the stored one, so
        /// repeated calls for the same batch insert no further man-hour record.
        /// </summary>
        protected override void ProcessMixerChange(string WorkOrderNo, int Batch, string BU_Code)
        {
            base.ProcessMixerChange(WorkOrderNo, Batch, BU_Code);
            try
            {
                // Only the batch number is compared; a new work order with an unchanged batch
                // number is not treated as a new batch.
                if (mixerParameters.Batch != Batch)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("密炼机批次改变为{0}", Batch));
                    Log.GetIns().WriteReadmeLog(arrLog);
                    // Marks the mixer section as running; ProcessMixerEnd checks this before
                    // writing the end time.
                    SystemClass.RealTimeValue.processNotify.isSectionProcesRun = true;
                    // Stored before the insert, so the AddRealValue loop starts mixer rows for
                    // this batch on its next cycle even when the insert fails, provided the work
                    // order is non-empty and the batch is not zero.
                    mixerParameters.WorkOrderNo = WorkOrderNo;
                    mixerParameters.Batch = Batch;
                    mixerParameters.BU_Code = BU_Code;

                    try
                    {
                        // The start record carries no AddSeconds; only the end update in
                        // ProcessMixerEnd passes that setting.
                        b_WeighingRecord.AddManHours(new AutoScale.Model.AWS.ManHours
                        {
                            Batch = Batch,
                            Corp = BU_Code,
                            MachineID = SystemClass.SystemSetting.MachineID,
                            WorkOrderNo = WorkOrderNo
                        });
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("插入密炼机工艺批次{0}开始时间记录", mixerParameters.Batch));
                        Log.GetIns().WriteReadmeLog(arrLog);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.Database);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }
        /// <summary>
        /// Mixing stage start: takes the batch passed on from the mixer end, ignores it when it
        /// matches the current mixing batch, and otherwise moves the previous batch along and
        /// restarts both mixing timers.
        /// </summary>
        private void ProcessMixingChange(string WorkOrderNo, int Batch)
        {
            try
            {
                if (mixingParameters.Batch != Batch)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("开炼机批次改变为{0}", Batch));
                    Log.GetIns().WriteReadmeLog(arrLog);
                    // Set for every new batch; mixingTimer_Elapsed clears it when the collection
                    // time runs out.
                    SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = true;

                    // If the slice timer of the previous mixing batch has not fired yet, that
                    // batch is pushed to cooling now, while mixingParameters still hold it;
                    // otherwise the slice handler has already moved it.
                    if (SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun)
                    {
                        ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
                    }
                    // The new batch now owns the slice flag, which the slice handler clears before
                    // moving it to cooling, so the same batch is not handed over by both paths.
                    SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = true;
                    // Overwritten only after the early hand-off above, which has to read the
                    // previous batch first.
                    mixingParameters.WorkOrderNo = WorkOrderNo;
                    mixingParameters.Batch = Batch;
                    // Both timers restart their count for the new batch, and any period still
                    // running for the previous batch is dropped.
                    mixingTimer.Close();
                    mixingTimer.Stop();
                    mixingTimer.Start();
                    mixingSliceTimer.Close();
                    mixingSliceTimer.Stop();
                    mixingSliceTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }
        /// <summary>
        /// Cooling stage start: unlike the other stages there is no batch comparison, so every call
        /// overwrites coolingParameters and restarts the cooling period, even for the batch already
        /// held.
        /// </summary>
        private void ProcessCoolingChange(string WorkOrderNo, int Batch)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("冷却机批次改变为{0}", Batch));
                Log.GetIns().WriteReadmeLog(arrLog);
                // Marks cooling as running until coolongTimer_Elapsed clears it.
                SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = true;
                coolingParameters.WorkOrderNo = WorkOrderNo;
                coolingParameters.Batch = Batch;
                coolongTimer.Close();
                coolongTimer.Stop();
                coolongTimer.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }


        /// <summary>
        /// Fires MixingCollectionTime seconds after the latest mixing batch started and marks the
        /// mixing stage as finished for that batch.
        /// </summary>
        private void mixingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Clearing this flag does not move the batch to cooling; the slice handler or
                // ProcessMixingChange does that.
                SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = false;
                mixingTimer.Close();
                // Stopped so the handler runs once per batch rather than every interval;
                // ProcessMixingChange starts it again for the next batch.
                mixingTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add(string.Format("开炼机批次{0}结束时间到", mixingParameters.Batch));
                Log.GetIns().WriteReadmeLog(arrLog);

                // Dispose is called after the log line, so the message still shows the finished
                // batch number.
                mixingParameters.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }


        /// <summary>
        /// Fires when the slice time of the current mixing batch has passed and hands that batch to
        /// cooling.
        /// </summary>
        private void mixingSliceTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Cleared before the hand-off, so a following ProcessMixingChange does not pass
                // the same batch to cooling a second time.
                SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = false;
                // Uses whatever work order and batch mixingParameters hold when the timer fires,
                // which is the latest mixing batch.
                ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
                mixingSliceTimer.Close();
                // Stopped so the hand-off happens once per mixing batch; ProcessMixingChange
                // starts the timer again for the next one.
                mixingSliceTimer.Stop();
                arrLog = new ArrayList();
                arrLog.Add(string.Format("出片批次{0}时间到", mixingParameters.Batch));
                Log.GetIns().WriteReadmeLog(arrLog);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }

        /// <summary>
        /// Fires ColdCollectionTime seconds after the latest cooling start and marks the cooling
        /// stage as finished.
        /// </summary>
        private void coolongTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The flag is cleared first, then the timer is stopped so this handler runs once per
            // cooling batch.
            SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = false;


            coolongTimer.Close();
            coolongTimer.Stop();
            arrLog = new ArrayList();
            arrLog.Add(string.Format("冷却批次{0}时间到", coolingParameters.Batch));
            Log.GetIns().WriteReadmeLog(arrLog);
            // Dispose runs after the log line, which still reads the finished batch number.
            coolingParameters.Dispose();

        }

        /// <summary>
        /// 将采集资料存到 Table:DataCollection
        /// </summary>
        private void AddRealValue()
        {
            // Starts the database collection loop on a BackgroundWorker; RunWorkerAsync returns at
            // once and the loop keeps running after this method exits.
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += delegate (object send, DoWorkEventArgs rags)
                    {
                        try
                        {
                            // Each cycle builds a fresh list from the current dataCollectionModel
                            // and the three stage parameter sets, sends it, then sleeps. An
                            // exception escaping the loop body is caught outside the loop, so it
                            // is logged and collection ends.
                            while (true)
                            {

                                List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                                // Mixer rows are built only while a non-empty work order and a
                                // non-zero batch are stored; this block adds 12 rows, all with
                                // MachineType 1.
                                if (mixerParameters.WorkOrderNo != "" && mixerParameters.Batch != 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("抓取密炼机批次{0}资料", mixerParameters.Batch));
                                    Log.GetIns().WriteReadmeLog(arrLog);

                                    // Every row repeats the stage's work order and batch, uses
                                    // SystemSetting.MachineID as LineID, and puts the same text in
                                    // AttributeID and AttributeName.
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "HostCurrent",
                                        AttributeName = "HostCurrent",
                                        AttributeValue = dataCollectionModel.MixerHostCurrent.ToString(),//主机电流
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "Speed",
                                        AttributeName = "Speed",
                                        AttributeValue = dataCollectionModel.MixerSpeed.ToString(),
                                    });//转速
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "Temperature",
                                        AttributeName = "Temperature",
                                        AttributeValue = dataCollectionModel.MixerTemperature.ToString(),
                                    });//温度
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "WaterTemperature",
                                        AttributeName = "WaterTemperature",
                                        AttributeValue = dataCollectionModel.MixerWaterTemperature.ToString(),
                                    });//入水温度
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "OutletTemperature",
                                        AttributeName = "OutletTemperature",
                                        AttributeValue = dataCollectionModel.MixerOutletTemperature.ToString(),
                                    });//排水温度
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "InputState",
                                        AttributeName = "InputState",
                                        AttributeValue = dataCollectionModel.MixerInputState.ToString(),
                                    });//进料状态
                                    // FeedingOpening and FallDown use bool.ToString and are stored
                                    // as "True" or "False", while RunStop, DischargeOk and Error
                                    // below are stored as "1" or "0", so the table holds both
                                    // forms for flags.
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "FeedingOpening",
                                        AttributeName = "FeedingOpening",
                                        AttributeValue = dataCollectionModel.MixerFeedingOpening.ToString(),
                                    });//投料门开
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "FallDown",
                                        AttributeName = "FallDown",
                                        AttributeValue = dataCollectionModel.MixerFallDown.ToString(),
                                    });//落料
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "RunStop",
                                        AttributeName = "RunStop",
                                        AttributeValue = dataCollectionModel.MixerRunStop ? "1" : "0",
                                    });//运行停止
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "DischargeOk",
                                        AttributeName = "DischargeOk",
                                        AttributeValue = dataCollectionModel.MixerDischargeOk ? "1" : "0",
                                    });//卸料完成
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "Error",
                                        AttributeName = "Error",
                                        AttributeValue = dataCollectionModel.MixerError ? "1" : "0",
                                    });//初始不正常
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixerParameters.WorkOrderNo,
                                        Batch = mixerParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = "Batch",
                                        AttributeName = "Batch",
                                        AttributeValue = mixerParameters.Batch.ToString(),
                                    });//密炼机批次

                                }

                                // Mixing rows use mixingParameters, MachineType 2 and 13
                                // attributes. The three blocks are independent, so one cycle can
                                // hold rows for all three stages, each with its own batch.
                                if (mixingParameters.WorkOrderNo != "" && mixingParameters.Batch != 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("抓取开炼机批次{0}资料", mixingParameters.Batch));
                                    Log.GetIns().WriteReadmeLog(arrLog);
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "RunStop",
                                        AttributeName = "RunStop",
                                        AttributeValue = dataCollectionModel.MixingRunStop ? "1" : "0",
                                    });//开炼机运行停止
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "Error",
                                        AttributeName = "Error",
                                        AttributeValue = dataCollectionModel.MixingError ? "1" : "0",
                                    });//初始不正常
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "ZeroThickness",
                                        AttributeName = "ZeroThickness",
                                        AttributeValue = dataCollectionModel.MixingZeroThickness.ToString(),
                                    });//零厚度到位
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "PromoteOk",
                                        AttributeName = "PromoteOk",
                                        AttributeValue = dataCollectionModel.MixingPromoteOk ? "1" : "0",
                                    });//提升完成
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "Batch",
                                        AttributeName = "Batch",
                                        AttributeValue = mixingParameters.Batch.ToString(),
                                    });//开炼机批次
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "HostCurrent",
                                        AttributeName = "HostCurrent",
                                        AttributeValue = dataCollectionModel.MixingHostCurrent.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "Speed",
                                        AttributeName = "Speed",
                                        AttributeValue = dataCollectionModel.MixingSpeed.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "Temperature",
                                        AttributeName = "Temperature",
                                        AttributeValue = dataCollectionModel.MixingTemperature.ToString(),
                                    });
                                    // Right and left film thickness are stored as two separate
                                    // attributes of the same batch.
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "FilmThicknessR",
                                        AttributeName = "FilmThicknessR",
                                        AttributeValue = dataCollectionModel.MixingFilmThicknessR.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "FilmThicknessL",
                                        AttributeName = "FilmThicknessL",
                                        AttributeValue = dataCollectionModel.MixingFilmThicknessL.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "WaterTemperature",
                                        AttributeName = "WaterTemperature",
                                        AttributeValue = dataCollectionModel.MixingWaterTemperature.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "OutletTemperature",
                                        AttributeName = "OutletTemperature",
                                        AttributeValue = dataCollectionModel.MixingOutletTemperature.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = mixingParameters.WorkOrderNo,
                                        Batch = mixingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 2,
                                        AttributeID = "InputState",
                                        AttributeName = "InputState",
                                        AttributeValue = dataCollectionModel.MixingInputState.ToString(),
                                    });
                                }

                                // Cooling rows use coolingParameters, MachineType 3 and 8
                                // attributes, gated the same way on a non-empty work order and
                                // non-zero batch.
                                if (coolingParameters.WorkOrderNo != "" && coolingParameters.Batch != 0)
                                {
                                    arrLog = new ArrayList();
                                    arrLog.Add(string.Format("抓取冷却机批次{0}资料", coolingParameters.Batch));
                                    Log.GetIns().WriteReadmeLog(arrLog);
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "RunStop",
                                        AttributeName = "RunStop",
                                        AttributeValue = dataCollectionModel.CoolingRunStop ? "1" : "0",
                                    });//冷却机运行停止
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "Error",
                                        AttributeName = "Error",
                                        AttributeValue = dataCollectionModel.CoolingError ? "1" : "0",
                                    });//初始不正常
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "TemperatureTooHigh",
                                        AttributeName = "TemperatureTooHigh",
                                        AttributeValue = dataCollectionModel.CoolingTemperatureTooHigh.ToString(),
                                    });//温度过高
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "MaterialReceivingTemperatureTooHigh",
                                        AttributeName = "MaterialReceivingTemperatureTooHigh",
                                        AttributeValue = dataCollectionModel.CoolingMaterialReceivingTemperatureTooHigh.ToString(),
                                    });//接料温度过高
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "Batch",
                                        AttributeName = "Batch",
                                        AttributeValue = coolingParameters.Batch.ToString(),
                                    });//冷却批次
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "WaterTemperature",
                                        AttributeName = "WaterTemperature",
                                        AttributeValue = dataCollectionModel.CoolingWaterTemperature.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "OutletTemperature",
                                        AttributeName = "OutletTemperature",
                                        AttributeValue = dataCollectionModel.CoolingOutletTemperature.ToString(),
                                    });
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = coolingParameters.WorkOrderNo,
                                        Batch = coolingParameters.Batch,
                                        LineID = SystemClass.SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = "InputState",
                                        AttributeName = "InputState",
                                        AttributeValue = dataCollectionModel.CoolingInputState.ToString(),
                                    });
                                }
                                // Nothing is sent when no stage holds a batch, so idle cycles only
                                // sleep.
                                if (listDataCollectionModel.Count > 0)
                                {
                                    DataCollectionComplete(listDataCollectionModel);
                                }
                                // DataCollectionIntervalTime is in seconds: 5 gives 5000 ms, and
                                // zero or a negative value falls back to 10000 ms.
                                Thread.Sleep(SystemClass.SystemSetting.DataCollectionIntervalTime > 0 ? SystemClass.SystemSetting.DataCollectionIntervalTime * 1000 : 10000);
                            }

                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
                        }
                    };

                    // Disposes the worker once DoWork returns, which here happens only after the
                    // loop has ended through the catch.
                    bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }
        }


        /// <summary>
        /// 保存到数据库
        /// </summary>
        /// <param name="listDataCollectionModels"></param>
        protected void DataCollectionComplete(List<DataCollectionModel> listDataCollectionModels)
        {
            // Stores one cycle's rows on a BackgroundWorker: it first starts the real-time update,
            // then inserts the same rows, and logs every row after a successful insert.
            try
            {

                // An empty list starts no worker.
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            try
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("将收集资料更新与插入数据库"));
                                Log.GetIns().WriteReadmeLog(arrLog);
                                // RealTimeDataCollection starts its own worker and returns at
                                // once, so UpdateDataCollection and AddDataCollection can run at
                                // the same time and finish in either order, both reading the same
                                // list object.
                                RealTimeDataCollection(listDataCollectionModels);
                                //插入数据库
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("将收集资料插入数据库"));
                                Log.GetIns().WriteReadmeLog(arrLog);
                                // If the insert throws, the catch below logs it under
                                // LogType.Database and the per-row log is skipped.
                                b_WeighingRecord.AddDataCollection(listDataCollectionModels);
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("成功插入数据库收集资料"));
                                // One log line per row, with all seven fields, is collected and
                                // written in a single call.
                                foreach (var item in listDataCollectionModels)
                                {
                                    arrLog.Add(string.Format("LineID:{0},MachineType:{1},WorkOrderNo:{2},Batch:{3},AttributeID:{4},AttributeName:{5},AttributeValue:{6},",
                                    item.LineID,
                                    item.MachineType,
                                    item.WorkOrderNo,
                                    item.Batch,
                                    item.AttributeID,
                                    item.AttributeName,
                                    item.AttributeValue));
                                }
                                Log.GetIns().WriteReadmeLog(arrLog);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.Database);
                            }
                        };
                        bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }

                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }

        /// <summary>
        /// Updates the stored real-time values from the same rows on a separate BackgroundWorker,
        /// so the caller does not wait for the database.
        /// </summary>
        private void RealTimeDataCollection(List<DataCollectionModel> listDataCollectionModels)
        {
            try
            {

                // An empty list starts no worker, as in DataCollectionComplete.
                if (listDataCollectionModels.Count > 0)
                {
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        bw.DoWork += delegate (object send, DoWorkEventArgs args)
                        {
                            try
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("更新数据库实时值"));
                                Log.GetIns().WriteReadmeLog(arrLog);
                                // On success every row is logged in the same format as the insert;
                                // an exception is logged under LogType.Database and the rows are
                                // not retried.
                                b_WeighingRecord.UpdateDataCollection(listDataCollectionModels);
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("成功更新数据库实时值"));
                                foreach (var item in listDataCollectionModels)
                                {
                                    arrLog.Add(string.Format("LineID:{0},MachineType:{1},WorkOrderNo:{2},Batch:{3},AttributeID:{4},AttributeName:{5},AttributeValue:{6},",
                                    item.LineID,
                                    item.MachineType,
                                    item.WorkOrderNo,
                                    item.Batch,
                                    item.AttributeID,
                                    item.AttributeName,
                                    item.AttributeValue));
                                }
                                Log.GetIns().WriteReadmeLog(arrLog);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.Database);
                            }
                        };
                        bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                        {
                            bw.Dispose();
                        };
                        bw.RunWorkerAsync();
                    }

                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }

        /// <summary>
        /// Overload for one model; its parameter hides the dataCollectionModel field, so the shared
        /// field is not touched. It updates the machine state for the model's own MachineType, then
        /// again with MachineType 3.
        /// </summary>
        private void RealTimeDataCollection(DataCollectionModel dataCollectionModel)
        {
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += delegate (object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                            // The assignment changes the caller's object, so any later use of it
                            // sees MachineType 3.
                            dataCollectionModel.MachineType = 3;
                            b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.Database);
                        }
                    };
                    bw.RunWorkerCompleted += delegate (object send, RunWorkerCompletedEventArgs args)
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DBLog);
            }

        }
    }
}
