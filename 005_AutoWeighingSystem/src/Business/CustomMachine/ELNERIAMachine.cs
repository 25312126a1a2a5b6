/*
 * Follows each production batch through successive sections named mixer, mixing, slice and
 * cooling, and keeps a model of live PLC values up to date. OnChildConstructors finds the
 * "MixerRubberDataCollection" device service and builds one timer per section. It also starts a
 * background loop that reads the "RealTime" group once a second, and
 * RealTimeReadValue_DeviceActionComplete decodes each reply into dataCollectionModel. A batch
 * enters the mixer in OnUpdateProcessStateAndNextProcess and leaves it on a discharge value of "1"
 * or when timersTimer elapses; it then moves to mixing through ProcessMixingChange and to cooling
 * through ProcessCoolingChange. The busy flags live in the shared
 * SystemClass.RealTimeValue.processNotify, while each section keeps its work order and batch in
 * its own ProcessParameters.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.CustomData;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService.Device;
using DeviceService.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public class ELNERIAMachine : MSRMachine
    {
      

        string StationName = "";
        /// <summary>
        /// Found by StationName; when no service has that name, OnChildConstructors returns before
        /// any timer, monitor or reader is created, so those fields stay null.
        /// </summary>
        DeviceService.Device.DeviceService DataCollectiondeviceService;//数据采集服务
        /// <summary>
        /// Its completion event ends the mixer section early, but only when the reported value
        /// reads "1" while the mixer section is busy.
        /// </summary>
        DeviceService.Handshake.MonitorDevice DischargeDevice;//监视排料
        /// <summary>
        /// Holds only the latest values: each field is overwritten in place as replies arrive, so
        /// it reflects the last reading for every title, not a history.
        /// </summary>
        DataCollectionModel dataCollectionModel = new DataCollectionModel();

        B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// Sets the default of DefaultStyleKey to the CustomTemplate type, so WPF applies the
        /// implicit style keyed to CustomTemplate to this control instead of one keyed to this
        /// class.
        /// </summary>
        static ELNERIAMachine()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ELNERIAMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }
        /// <summary>
        /// Runs the base setup, then wires this machine to its data-collection service. The order
        /// matters: the timers must exist before any batch handler stops or starts them, and the
        /// polling loop starts last, once RealTimeReadValue and its event handler are in place.
        /// </summary>
        protected override void OnChildConstructors(DeviceService.Device.DeviceService deviceService)
        {
            base.OnChildConstructors(deviceService);
            StationName = "MixerRubberDataCollection";
            // If several services share the name, FirstOrDefault takes the first one in list
            // order.
            DataCollectiondeviceService = SystemClass.LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == StationName).FirstOrDefault();
            if (DataCollectiondeviceService == null)
                return;

            timersTimer = new System.Timers.Timer();     //超时倒计时
            timersTimer.Enabled = false;            //取消对象响应计数器的时间间隔而引发的 Elapsed 事件  
            // The mixer hold time is fixed at 60000 ms (one minute) and does not depend on
            // SystemSetting, unlike the other sections.
            timersTimer.Interval = 60000;        //发生 Elapsed 事件的间隔（以毫秒为单位   1分钟计算一次 
            timersTimer.Elapsed += new System.Timers.ElapsedEventHandler(timersTimer_Elapsed);

            mixingTimer = new System.Timers.Timer();     //超时倒计时
            mixingTimer.Enabled = false;            //取消对象响应计数器的时间间隔而引发的 Elapsed 事件  
            // The settings are in seconds, so a MixingCollectionTime of 120 gives 120000 ms.
            mixingTimer.Interval = (SystemClass.SystemSetting.MixingCollectionTime * 1000);        //发生 Elapsed 事件的间隔（以毫秒为单位  
            mixingTimer.Elapsed += new System.Timers.ElapsedEventHandler(mixingTimer_Elapsed);

            mixingSliceTimer = new System.Timers.Timer();     //超时倒计时
            mixingSliceTimer.Enabled = false;            //取消对象响应计数器的时间间隔而引发的 Elapsed 事件  
            // A MixingSliceTime shorter than MixingCollectionTime is used as is; otherwise
            // DataCollectionIntervalTime is subtracted first. Example: slice 30 and collection 60
            // give 30000 ms, while slice 90, collection 60 and interval 10 give 80000 ms. The
            // result must stay above zero, because System.Timers.Timer throws on an interval of
            // zero or less.
            mixingSliceTimer.Interval = SystemClass.SystemSetting.MixingSliceTime < SystemClass.SystemSetting.MixingCollectionTime ? SystemClass.SystemSetting.MixingSliceTime * 1000 : (SystemClass.SystemSetting.MixingSliceTime - SystemClass.SystemSetting.DataCollectionIntervalTime) * 1000;        //发生 Elapsed 事件的间隔（以毫秒为单位  
            mixingSliceTimer.Elapsed += new System.Timers.ElapsedEventHandler(mixingSliceTimer_Elapsed);


            coolongTimer = new System.Timers.Timer();     //超时倒计时
            coolongTimer.Enabled = false;            //取消对象响应计数器的时间间隔而引发的 Elapsed 事件  
            coolongTimer.Interval = (SystemClass.SystemSetting.ColdCollectionTime * 1000);        //发生 Elapsed 事件的间隔（以毫秒为单位  
            coolongTimer.Elapsed += new System.Timers.ElapsedEventHandler(coolongTimer_Elapsed);


            DischargeDevice = new MonitorDevice("123");
            DischargeDevice.DeviceActionComplete += DischargeDevice_DeviceActionComplete;
            DischargeDevice.MonitorName = "DischargeSign";
            // The entries of the RealTime group are what each cycle polls. Their Title values,
            // such as "DataCollection" or "ByteCollection", later choose how each reply entry is
            // decoded.
            Group gRealTime = DataCollectiondeviceService.listGroups.Where(g => g.Name == "RealTime").ToList().FirstOrDefault();
            List<MoreDeviceValue> listmoreDeviceValue = new List<MoreDeviceValue>();
            // Each group device is copied into a new MoreDeviceValue with IsComplete false, so the
            // reader works on its own list rather than on the configuration objects.
            foreach (var item in gRealTime.listDevices)
            {
                MoreDeviceValue moreDevice = new MoreDeviceValue();
                moreDevice.IO_Address = item.IO_Address;
                moreDevice.DataType = item.DataType;
                moreDevice.Byte = item.Byte;
                moreDevice.DecimalDigit = item.DecimalDigit;
                moreDevice.IsComplete = false;
                moreDevice.Length = item.Length;
                moreDevice.Step = item.Step;
                moreDevice.Title = item.Title;
                listmoreDeviceValue.Add(moreDevice);
            }
            // The reader reaches the PLC through the service's IP, Port and StationNo.
            RealTimeReadValue = new MoreDeviceRead(listmoreDeviceValue, DataCollectiondeviceService.IP, DataCollectiondeviceService.Port, DataCollectiondeviceService.StationNo);
            RealTimeReadValue.DeviceActionComplete += RealTimeReadValue_DeviceActionComplete;
            //设备返回事件
            GetRealTimeReadValue();
        }

        
        /// <summary>
        /// Ends the mixer section on a discharge value. It clears the mixer flag before anything
        /// else, so a repeated "1" is ignored until a new batch sets the flag again. It then does
        /// the same work as timersTimer_Elapsed: it sends the mixer's batch to mixing, stops the
        /// mixer timer, logs, and disposes mixerParameters.
        /// </summary>
        private void DischargeDevice_DeviceActionComplete(object ActionEventArgs)
        {
            //排料信号
            if (SystemClass.RealTimeValue.processNotify.isSectionProcesRun == true)
            {
                if (ActionEventArgs.ToString() == "1")
                {
                    SystemClass.RealTimeValue.processNotify.isSectionProcesRun = false;
                    // This must run before mixerParameters.Dispose, because it reads the work
                    // order and batch from that object.
                    ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                    timersTimer.Close();
                    timersTimer.Stop();
                    Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("密炼机结束 排料到位{0}", mixerParameters.Batch) }, Log.LogType.MixerLog);
                    mixerParameters.Dispose();
                }
            }

        }
        /// <summary>
        /// These test hooks write the discharge monitor's value directly: false here and true in
        /// test2.
        /// </summary>
        public override void test1()
        {
            DischargeDevice.DeviceValue = false;
        }
        public override void test2()
        {
            DischargeDevice.DeviceValue = true;
        }


        
        protected override void OnPLCRunning()
        {//ppLC在线
            base.OnPLCRunning();
            try
            {
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }

        }
        /// <summary>
        /// Created in OnChildConstructors and polled by the loop started in GetRealTimeReadValue.
        /// </summary>
        private MoreDeviceRead RealTimeReadValue;
        /// <summary>
        /// Caches the two groups that the reply handler uses for decoding, then starts an endless
        /// background loop. Each pass calls Dispose and then GetMoreDeviceValue on the same reader,
        /// logs any exception so the loop keeps running, and waits 1000 ms. Results arrive through
        /// DeviceActionComplete rather than as a return value.
        /// </summary>
        void GetRealTimeReadValue()
        {
            try
            {
                // These groups must be set before the loop starts, because every reply is matched
                // against their device addresses.
                gByteCollection = DataCollectiondeviceService.listGroups.Where(g => g.Name == "ByteCollection").ToList().FirstOrDefault();
                gDataCollection = DataCollectiondeviceService.listGroups.Where(g => g.Name == "DataCollection").ToList().FirstOrDefault();
                Action action = () =>
                {
                    while (true)
                    {
                        try
                        {
                            RealTimeReadValue.Dispose();
                            RealTimeReadValue.GetMoreDeviceValue();
                        }
                        catch (Exception loopEx)
                        {
                            Log.GetIns().WriteErrorLog(loopEx, Log.LogType.PLCLog);
                        }
                        Thread.Sleep(1000);
                    }
                };
                // The task is held only in a local variable and is never awaited or cancelled, so
                // the loop runs for as long as the process does.
                Task task = new Task(action);
                task.Start();


            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }

        //强密炼机
        Group gByteCollection;
        /// <summary>
        /// Both groups are cached by GetRealTimeReadValue and read by
        /// RealTimeReadValue_DeviceActionComplete.
        /// </summary>
        Group gDataCollection;
        /// <summary>
        /// Decodes one polling reply into dataCollectionModel. For a "DataCollection" entry, each
        /// address is matched against the ByteCollection group and read as a bit. For a
        /// "ByteCollection" entry, each address is matched against the DataCollection group and
        /// parsed as a Decimal. Entries whose AddressValue is null are skipped, and entries or
        /// group devices with other titles are ignored.
        /// </summary>
        void RealTimeReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                foreach (var device in moreDeviceValue)
                {
                    if (device.AddressValue != null)
                        switch (device.Title)
                        {
                            case "DataCollection":
                                // Each entry has its own try, so a failure stops only the
                                // remaining addresses of that entry. Later entries are still
                                // decoded, and if a group is missing, the resulting exception is
                                // logged here.
                                try
                                {
                                    foreach (string address in device.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device item in gByteCollection.listDevices)
                                        {
                                            if (item.IO_Address == address)
                                            {
                                                switch (item.Title)
                                                {
                                                    case "MixerFeedingOpening":
                                                        // Only the exact text "1" gives true; "0", "true" or
                                                        // any other text gives false.
                                                        dataCollectionModel.MixerFeedingOpening = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixerFallDown":
                                                        dataCollectionModel.MixerFallDown = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixerRunStop":
                                                        dataCollectionModel.MixerRunStop = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixerDischargeOk":
                                                        dataCollectionModel.MixerDischargeOk = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixerError":
                                                        dataCollectionModel.MixerError = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixingRunStop":
                                                        dataCollectionModel.MixingRunStop = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixingError":
                                                        dataCollectionModel.MixingError = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixingZeroThickness":
                                                        dataCollectionModel.MixingZeroThickness = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixingSpare1":
                                                        dataCollectionModel.MixingSpare1 = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "MixingPromoteOk":
                                                        dataCollectionModel.MixingPromoteOk = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "CoolingRunStop":
                                                        dataCollectionModel.CoolingRunStop = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "CoolingError":
                                                        dataCollectionModel.CoolingError = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "CoolingTemperatureTooHigh":
                                                        dataCollectionModel.CoolingTemperatureTooHigh = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                    case "CoolingMaterialReceivingTemperatureTooHigh":
                                                        dataCollectionModel.CoolingMaterialReceivingTemperatureTooHigh = device.AddressValue[address] == "1" ? true : false;
                                                        break;
                                                }
                                                // Stops at the first device with this address, so a
                                                // later device in the group with the same IO_Address
                                                // is never used.
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception W)
                                {
                                    Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
                                }
                                break;
                            case "ByteCollection":
                                try
                                {
                                    foreach (string address in device.AddressValue.Keys)
                                    {
                                        foreach (DeviceService.Device.Device item in gDataCollection.listDevices)
                                        {
                                            if (item.IO_Address == address)
                                            {
                                                switch (item.Title)
                                                {
                                                    case "MixerHostCurrent":
                                                        // Decimal.Parse uses the current culture: "12.5"
                                                        // gives 12.5 where the decimal separator is a dot.
                                                        // Text that is not a number throws FormatException,
                                                        // and the catch below logs it. Fields already set
                                                        // from this reply keep their new values.
                                                        dataCollectionModel.MixerHostCurrent = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixerSpeed":
                                                        dataCollectionModel.MixerSpeed = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixerTemperature":
                                                        dataCollectionModel.MixerTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixerWaterTemperature":
                                                        dataCollectionModel.MixerWaterTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixerOutletTemperature":
                                                        dataCollectionModel.MixerOutletTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixerInputState":
                                                        dataCollectionModel.MixerInputState = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "Spare01":
                                                        dataCollectionModel.Spare01 = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "Spare02":
                                                        dataCollectionModel.Spare02 = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "Spare03":
                                                        dataCollectionModel.Spare03 = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingHostCurrent":
                                                        dataCollectionModel.MixingHostCurrent = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingSpeed":
                                                        dataCollectionModel.MixingSpeed = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingTemperature":
                                                        dataCollectionModel.MixingTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingFilmThicknessR":
                                                        dataCollectionModel.MixingFilmThicknessR = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingFilmThicknessL":
                                                        dataCollectionModel.MixingFilmThicknessL = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingWaterTemperature":
                                                        dataCollectionModel.MixingWaterTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingOutletTemperature":
                                                        dataCollectionModel.MixingOutletTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "MixingInputState":
                                                        dataCollectionModel.MixingInputState = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "Spare04":
                                                        dataCollectionModel.Spare04 = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "CoolingWaterTemperature":
                                                        dataCollectionModel.CoolingWaterTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "CoolingOutletTemperature":
                                                        dataCollectionModel.CoolingOutletTemperature = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                    case "CoolingInputState":
                                                        dataCollectionModel.CoolingInputState = Decimal.Parse(device.AddressValue[address]);
                                                        break;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception W)
                                {
                                    Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
                                }
                                break;
                        }
                }

            }
            catch (Exception W)
            {

                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }
        protected override void OnSystemReadyOFF()
        {//系統準備好
            base.OnSystemReadyOFF();
            try
            {
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }
        /// <summary>
        /// Loads the fixed test order from Testload, then starts the mixer process at once, so
        /// isProcessRun becomes true and the next IN0 or IN1 update counts a batch.
        /// </summary>
        public override void OnMixerReset()//複位密炼机
        {
            Testload();
            //立即执行炼胶工序
            OnMixerProcessRun();
        }
        /// <summary>
        /// All three arguments are ignored. The method only advances the process through
        /// OnUpdateProcessStateAndNextProcess and reports true.
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {//手动将批次修改指定批次
            //自動執行下一個工序
            OnUpdateProcessStateAndNextProcess();
            return true;
        }
        /// <summary>
        /// Replaces the shared process state with order "Test111", batch 1, and two steps: type 1
        /// with code "IN0", then type 8 with code "0". IN0 is one of the two codes that
        /// OnUpdateProcessStateAndNextProcess treats as a new mixer batch.
        /// </summary>
        public void Testload()
        {
            SystemClass.RealTimeValue.processNotify.WorkOrderNo = "Test111";

            SystemClass.RealTimeValue.processNotify.CurrentBatch = 1;
            // A new list is assigned, so any steps loaded earlier are dropped rather than appended
            // to.
            SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
            WorkOrderProcessNotify workOrderProcess = new WorkOrderProcessNotify();
            workOrderProcess.Type = 1;
            //上辅料 提起挡块
            workOrderProcess.ConfigCode = "IN0";
            SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(workOrderProcess);
            workOrderProcess = new WorkOrderProcessNotify();
            workOrderProcess.Type = 8;
            workOrderProcess.ConfigCode = "0";
            SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(workOrderProcess);
        }
        /// <summary>
        /// Set by OnMixerProcessRun and cleared when a batch is counted or the mixer process ends,
        /// so at most one batch is counted per run.
        /// </summary>
        bool isProcessRun = false;

        protected override void OnMixerProcessRun()
        {//密炼机生产
            base.OnMixerProcessRun();
            isProcessRun = true;
        }
        /// <summary>
        /// Batch number handed to the mixer. It is only ever incremented and never reset, so
        /// numbering carries on across work orders.
        /// </summary>
        int mixerBatchCount = 0;
        /// <summary>
        /// Clears isProcessRun, so a later IN0 or IN1 update no longer counts a batch. It then
        /// starts the one-minute countdown, after which timersTimer_Elapsed moves the batch to
        /// mixing unless the discharge signal did so first. If OnChildConstructors returned early,
        /// timersTimer is null and the resulting exception is logged.
        /// </summary>
        protected override void OnMixerProcessEnd()
        {//密炼机结束
            isProcessRun = false;
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("密炼机工艺结束开始计时") }, Log.LogType.MixerLog);
                timersTimer.Close();
                timersTimer.Stop();
                timersTimer.Start();
                
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }

        /// <summary>
        /// Shows the current step's code in a modal message box, so the method waits until the box
        /// is closed. Example: after OnMixerProcessRun, an IN0 step raises mixerBatchCount from 0
        /// to 1 and calls ProcessMixerChange with batch 1. A following IN1 step in the same run
        /// does nothing, because isProcessRun was cleared. The base method runs last, after the
        /// batch is registered.
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            MessageBox.Show(SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode);
            if (isProcessRun == true)
            {
                if (SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN1" || SystemClass.RealTimeValue.processNotify.CurrentProcess.ConfigCode == "IN0")
                {
                    isProcessRun = false;
                    mixerBatchCount++;
                    ProcessMixerChange(SystemClass.RealTimeValue.processNotify.WorkOrderNo, mixerBatchCount);
                }
            }
            base.OnUpdateProcessStateAndNextProcess();
        }
        /// <summary>
        /// Holds the work order and batch currently in the mixer; both are read when the batch
        /// moves on to mixing.
        /// </summary>
        ProcessParameters mixerParameters = new ProcessParameters();
        System.Timers.Timer timersTimer = null;
        /// <summary>
        /// Puts a new batch into the mixer. If the mixer still holds a batch, that batch goes to
        /// mixing first; this must happen before mixerParameters is overwritten, or its work order
        /// and batch would be lost. The mixer timer is stopped here and is started again only in
        /// OnMixerProcessEnd.
        /// </summary>
        private void ProcessMixerChange(string WorkOrderNo,int Batch)
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("密炼机批次改变{0}", Batch) }, Log.LogType.MixerLog);
                if (SystemClass.RealTimeValue.processNotify.isSectionProcesRun)
                {
                    ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                }
                // The flag is set after the check above, so that check saw the mixer's state from
                // before this batch.
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = true;
                timersTimer.Close();
                timersTimer.Stop();
                mixerParameters.WorkOrderNo = WorkOrderNo;
                mixerParameters.Batch = Batch;
        
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }

        }
        /// <summary>
        /// Holds the work order and batch in the mixing section; the slice timer later forwards
        /// them to cooling.
        /// </summary>
        ProcessParameters mixingParameters = new ProcessParameters();
        System.Timers.Timer mixingTimer = null;
        /// <summary>
        /// Both timers run for the same batch: mixingTimer ends the mixing section, and
        /// mixingSliceTimer hands the batch to cooling.
        /// </summary>
        System.Timers.Timer mixingSliceTimer = null;
        /// <summary>
        /// Puts a batch into the mixing section and restarts both of its timers. If the slice step
        /// still holds the previous batch, that batch goes to cooling before mixingParameters is
        /// overwritten. It is called from the mixer's exit paths: ProcessMixerChange, the discharge
        /// handler and timersTimer_Elapsed.
        /// </summary>
        private void ProcessMixingChange(string WorkOrderNo,int Batch)
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("开炼机批次改变{0}", Batch) }, Log.LogType.MixerLog);
                SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = true;
                if (SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun)
                {
                    ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
                }
                SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = true;
                mixingParameters.WorkOrderNo = WorkOrderNo;
                mixingParameters.Batch = Batch;
                mixingTimer.Close();
                mixingTimer.Stop();
                mixingTimer.Start();
                mixingSliceTimer.Close();
                mixingSliceTimer.Stop();
                mixingSliceTimer.Start();
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }

        }


        /// <summary>
        /// Cooling hold timer with an interval of ColdCollectionTime seconds; it stays null if the
        /// service was not found.
        /// </summary>
        System.Timers.Timer coolongTimer = null;


        /// <summary>
        /// Overwritten by each new batch, because no later section exists to receive the old one.
        /// </summary>
        ProcessParameters coolingParameters = new ProcessParameters();



        /// <summary>
        /// Puts a batch into cooling and restarts the cooling timer. Unlike the earlier sections,
        /// it does not check whether cooling is still busy, so a batch already cooling is replaced
        /// and the countdown begins again.
        /// </summary>
        private void ProcessCoolingChange(string WorkOrderNo, int Batch)
        {
            try
            {
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("冷却机批次改变{0}", Batch) }, Log.LogType.MixerLog);
                //更新本流程正在生产的工艺
                SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = true;
                coolingParameters.WorkOrderNo = WorkOrderNo;
                coolingParameters.Batch = Batch;
                coolongTimer.Close();
                coolongTimer.Stop();
                coolongTimer.Start();
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }

        //密炼机时间到
        private void timersTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Ends the mixer section when the one-minute hold runs out before any discharge
            // signal. It clears the mixer flag, sends the batch to mixing, and stops the timer so
            // AutoReset does not fire it again. It then logs and disposes mixerParameters. Elapsed
            // runs on a thread-pool thread, apart from the discharge event and the polling loop.
            try
            {
                SystemClass.RealTimeValue.processNotify.isSectionProcesRun = false;
                ProcessMixingChange(mixerParameters.WorkOrderNo, mixerParameters.Batch);
                timersTimer.Close();
                timersTimer.Stop();
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("密炼机结束时间到{0}", mixerParameters.Batch) }, Log.LogType.MixerLog);
                mixerParameters.Dispose();
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }

        }

        //开炼机时间到
        private void mixingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Ends the mixing section after MixingCollectionTime seconds. It does not forward the
            // batch, because the slice timer feeds cooling instead. Stopping the timer prevents
            // repeated firing, and mixingParameters is disposed after its batch is logged.
            try
            {
                SystemClass.RealTimeValue.processNotify.isSectionMixingProcesRun = false;
                mixingTimer.Close();
                mixingTimer.Stop();
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("开炼机结束时间到{0}", mixingParameters.Batch) }, Log.LogType.MixerLog);
                mixingParameters.Dispose();
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }

        }

        //切片
        private void mixingSliceTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // After the slice interval, clears the slice flag and sends the mixing batch to
            // cooling. Clearing the flag first stops the next ProcessMixingChange from sending the
            // same batch to cooling a second time.
            try
            {
                SystemClass.RealTimeValue.processNotify.isSectionMixingSliceProcesRun = false;
                ProcessCoolingChange(mixingParameters.WorkOrderNo, mixingParameters.Batch);
                mixingSliceTimer.Close();
                mixingSliceTimer.Stop();
                Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("出片时间到{0}", mixingParameters.Batch) }, Log.LogType.MixerLog);
            }
            catch (Exception W)
            {
                Log.GetIns().WriteErrorLog(W, Log.LogType.PLCLog);
            }
        }


        /// <summary>
        /// Ends cooling after ColdCollectionTime seconds. It clears the cooling flag, stops the
        /// timer, logs the batch and disposes coolingParameters. Unlike the other timer handlers,
        /// it has no try/catch.
        /// </summary>
        private void coolongTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            SystemClass.RealTimeValue.processNotify.isSectionCoolingProcesRun = false;
            coolongTimer.Close();
            coolongTimer.Stop();
            Log.GetIns().WriteReadmeLog(new ArrayList() { string.Format("冷却时间到{0}", coolingParameters.Batch) }, Log.LogType.MixerLog);
            coolingParameters.Dispose();
        }
    }
}
