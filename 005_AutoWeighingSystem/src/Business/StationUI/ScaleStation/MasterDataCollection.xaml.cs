/*
 * Collects PLC process data for one mixing line along five paths: a discharge-done signal, mixer
 * operator values, mixing parameters, cooling values and a periodic temperature point. The
 * constructor builds one multi-point reader per configured device group and wires each reader's
 * completion event to a handler here. Each reader handler turns the returned points into
 * DataCollectionModel rows and raises DataCollectionComplete. It then sleeps on a
 * BackgroundWorker, and in RunWorkerCompleted calls its run method again, so a loop lasts while
 * its guard flag stays set. The mixing, cooling and temperature loops are bounded by windows
 * counted in 100 ms ticks, and the mixing window starts cooling collection at the slice time. The
 * discharge signal instead saves a discharge-temperature row and man hours for the current batch
 * through B_WeighingRecord, and marks the batch's discharge step as ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using CustomControl;
using DeviceService;
using MQTTJsonFormat;
using Newtonsoft.Json;
using Log = Common.Log;
using LogType = Common.Log.LogType;
using Function = Common.Function;

namespace AutoWeighingSystem.Business.StationUI.ScaleStation
{
    /// <summary>
    /// MasterDataCollection.xaml 的交互逻辑
    /// </summary>
    public partial class MasterDataCollection : UserControl
    {
        //定义委托需要传入采集数据列表
        public delegate void DataCollectionEventArgs(List<DataCollectionModel> listDataCollectionModels);
        /// <summary>
        /// Raised from inside a BackgroundWorker's DoWork, so subscribers run on a worker thread.
        /// MachineType marks the source: 1 mixer operator, 2 mixing parameters, 3 cooling, 4
        /// temperature. The list can be empty when a read returned null or no reply key matched.
        /// </summary>
        public event DataCollectionEventArgs DataCollectionComplete;

        /// <summary>
        /// 排料到位接收
        /// </summary>
        private Device DischargeDevice;
        /// <summary>
        /// Waits for the DischargeOk point; its completion event drives the discharge record. It is
        /// null only when the parameterless constructor was used or the constructor threw before
        /// this assignment.
        /// </summary>
        private ReceiveNotify RNDischargeDevice;

        /// <summary>
        /// 密炼机读值
        /// </summary>
        private MoreDeviceRead mixerReadValue;

        /// <summary>
        /// 密炼参数采集
        /// </summary>
        private MoreDeviceRead mixingReadValue;
        /// <summary>
        /// Work order and batch stamped on mixing-parameter rows. mixingReadValueRun overwrites
        /// these fields on every restart, so rows built after a restart carry the new batch.
        /// </summary>
        private ProcessNotify process = new ProcessNotify();
        /// <summary>
        /// Batch snapshot set by mixingTimer on each restart. It is handed to cooling collection
        /// when the slice time is reached, so cooling gets the batch that opened or last extended
        /// the mixing window.
        /// </summary>
        private ProcessNotify WaitColdProcess = new ProcessNotify();

        /// <summary>
        /// 冷片机数据
        /// </summary>
        private MoreDeviceRead coldReadValue;
        /// <summary>
        /// Work order and batch stamped on cooling rows; re-copied from the caller on every
        /// coldReadValueRun restart.
        /// </summary>
        private ProcessNotify ColdProcess = new ProcessNotify();

        /// <summary>
        /// Reader for the periodic temperature loop driven by ReadTemperature.
        /// </summary>
        private FatekProtocol fpTemperature;
        /// <summary>
        /// Separate instance with its own completion handler, so a discharge-temperature reply goes
        /// only to fpRubberTemperature_ReadSeriesDataComplete and never into the periodic loop.
        /// </summary>
        private FatekProtocol fpRubberTemperature;

        /// <summary>
        /// Supplies the PLC address (IP, Port, StationNo) and the device groups that the
        /// constructor looks up by name.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService;
        /// <summary>
        /// 全局日志
        /// </summary>
        private ArrayList arrLog;
        /// <summary>
        /// Persists man hours and the discharge temperature row; the reader loops only raise
        /// DataCollectionComplete.
        /// </summary>
        B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// Window counters in 100 ms ticks: each timer worker sleeps 100 ms and increments, so 300
        /// means about 30 s elapsed. Restarts set them back to 0, which lengthens a running window.
        /// </summary>
        private int tMixingTime = 0,tcoldTime = 0;
        /// <summary>
        /// 全局开启状态值定义
        /// </summary>
        private bool isMixing = false, isMixingExecution = false;
        /// <summary>
        /// isCold is true while the cooling window is open. iscoldExecution is true while a
        /// read-and-sleep chain runs, so a restart does not start a second chain. The mixing pair
        /// above follows the same pattern.
        /// </summary>
        private bool isCold = false, iscoldExecution = false;
        /// <summary>
        /// The Temperature point of the MixerCollection group; both temperature reads use its
        /// address, length and decimal digits.
        /// </summary>
        private Device tDevice;
        /// <summary>
        /// One row reused for every discharge. The DischargeOk handler fills its identity fields,
        /// and the rubber temperature handler adds DischargeTemp before saving it. Fields are never
        /// cleared, so they keep the previous discharge's values until overwritten.
        /// </summary>
        private DataCollectionModel DataCollectionModelDischargeTemp = new DataCollectionModel();
        /// <summary>
        /// Temperature window counter in 100 ms ticks, compared against
        /// SystemSetting.TemperatureTime in seconds.
        /// </summary>
        private int tTemperatureTime = 0;
        /// <summary>
        /// Work order and batch stamped on periodic temperature rows.
        /// </summary>
        private ProcessNotify TProcess = new ProcessNotify();
        /// <summary>
        /// Same window and chain flag pair as the mixing and cooling loops, used for the
        /// temperature loop.
        /// </summary>
        private bool isTemperature = false, isTemperatureExecution = false;

        /// <summary>
        /// Leaves every reader and device null. DischargeOkRun and DischargeOkStop check for that;
        /// the other run methods throw a null reference that their own catch logs.
        /// </summary>
        public MasterDataCollection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor builds the readers, so collection works only on controls created
        /// through it.
        /// </summary>
        public MasterDataCollection(AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService)
        {
            InitializeComponent();
            // If a named group is absent, FirstOrDefault yields null and the listDevices access
            // throws. The catch logs it, and every field assigned after that point stays null. A
            // non-numeric Port fails the same way at int.Parse.
            try
            {
                this.deviceService = deviceService;
                // DischargeOk is found by Title inside MixerCollection; if no device has that
                // title, null is passed to ReceiveNotify.
                DischargeDevice = deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices.Where(d => d.Title == "DischargeOk").FirstOrDefault();
                // ReceiveNotify takes the port as the raw string, while the MoreDeviceRead readers
                // below take it parsed to int.
                RNDischargeDevice = new ReceiveNotify(DischargeDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
                // The handler fires when the signal arrives and performs the whole discharge
                // record.
                RNDischargeDevice.DeviceActionComplete += new ReceiveNotify.DeviceActionEventArgs(RNDischargeDevice_DeviceActionComplete);

                // Every MixerCollection device, including DischargeOk and Temperature, is copied
                // into a fresh MoreDeviceValue with IsComplete false, so one mixer read covers the
                // whole group.
                List<MoreDeviceValue> listMixerOperationDevice = new List<MoreDeviceValue>();
                MoreDeviceValue mMixerOperationDevice;
                foreach (Device device in deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices)
                {
                    mMixerOperationDevice = new MoreDeviceValue();
                    mMixerOperationDevice.DataType = device.DataType;
                    mMixerOperationDevice.DecimalDigit = device.DecimalDigit;
                    mMixerOperationDevice.IO_Address = device.IO_Address;
                    mMixerOperationDevice.IsComplete = false;
                    mMixerOperationDevice.Length = device.Length;
                    mMixerOperationDevice.Step = device.Step;
                    mMixerOperationDevice.Title = device.Title;
                    listMixerOperationDevice.Add(mMixerOperationDevice);
                }

                // One reader per group; its DeviceActionComplete returns the point list to the
                // handler wired on the next line.
                mixerReadValue = new MoreDeviceRead(listMixerOperationDevice,
                   deviceService.IP,
                   int.Parse(deviceService.Port),
                   deviceService.StationNo);
                mixerReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(mixerReadValue_DeviceActionComplete);


                // Mixing-parameter points, built the same way from the MixingCollection group.
                List<MoreDeviceValue> listMixingOperationDevice = new List<MoreDeviceValue>();
                MoreDeviceValue mMixingOperationDevice;
                foreach (Device device in deviceService.listGroups.Where(g => g.Name == "MixingCollection").FirstOrDefault().listDevices)
                {
                    mMixingOperationDevice = new MoreDeviceValue();
                    mMixingOperationDevice.DataType = device.DataType;
                    mMixingOperationDevice.DecimalDigit = device.DecimalDigit;
                    mMixingOperationDevice.IO_Address = device.IO_Address;
                    mMixingOperationDevice.IsComplete = false;
                    mMixingOperationDevice.Length = device.Length;
                    mMixingOperationDevice.Step = device.Step;
                    mMixingOperationDevice.Title = device.Title;
                    listMixingOperationDevice.Add(mMixingOperationDevice);
                }

                mixingReadValue = new MoreDeviceRead(listMixingOperationDevice,
                   deviceService.IP,
                   int.Parse(deviceService.Port),
                   deviceService.StationNo);
                mixingReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(mixingReadValue_DeviceActionComplete);


                // Cooling points, built the same way from the CoolingCollection group.
                List<MoreDeviceValue> listColdOperationDevice = new List<MoreDeviceValue>();
                MoreDeviceValue mColdOperationDevice;
                foreach (Device device in deviceService.listGroups.Where(g => g.Name == "CoolingCollection").FirstOrDefault().listDevices)
                {
                    mColdOperationDevice = new MoreDeviceValue();
                    mColdOperationDevice.DataType = device.DataType;
                    mColdOperationDevice.DecimalDigit = device.DecimalDigit;
                    mColdOperationDevice.IO_Address = device.IO_Address;
                    mColdOperationDevice.IsComplete = false;
                    mColdOperationDevice.Length = device.Length;
                    mColdOperationDevice.Step = device.Step;
                    mColdOperationDevice.Title = device.Title;
                    listColdOperationDevice.Add(mColdOperationDevice);
                }

                coldReadValue = new MoreDeviceRead(listColdOperationDevice,
                   deviceService.IP,
                   int.Parse(deviceService.Port),
                   deviceService.StationNo);
                coldReadValue.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(coldReadValue_DeviceActionComplete);

                // Same group lookup as DischargeOk. A missing Temperature title leaves tDevice
                // null, which makes both temperature reads throw and log.
                tDevice = deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices.Where(d => d.Title == "Temperature").FirstOrDefault();
                fpTemperature = new FatekProtocol();
                // Reply handlers are attached once here; each later ReadSeriesData on that
                // instance reports back through them.
                fpTemperature.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpTemperature_ReadSeriesDataComplete);
                fpRubberTemperature = new FatekProtocol();
                fpRubberTemperature.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpRubberTemperature_ReadSeriesDataComplete);

            }
            catch (Exception ex)
            {
                // Failures above are only logged; the control is still created with whatever
                // fields were set before the throw.
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }



        #region 排料到位

        /// <summary>
        /// 排料到位重启执行
        /// </summary>
        public void DischargeOkRun()
        {
            try
            {

                // A new list is created for each log write because arrLog is a shared field that
                // the worker threads also replace.
                arrLog = new ArrayList();
                arrLog.Add("开始获取排料到位信号");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");


                // Restart sequence: reset the listener on a worker thread, wait 1.5 s, then re-arm
                // it with DeviceAction in RunWorkerCompleted. This way the listener is re-armed
                // only after the reset and the pause.
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    //等待1.5秒
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        DischargeOkStop();
                        System.Threading.Thread.Sleep(1500);
                    });
                    //等待完成后重启执行具体方法
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Null when construction failed before the listener was built; the restart
                        // then does nothing beyond the first log line.
                        if (RNDischargeDevice != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("开始执行获取排料到位信号");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");
                            RNDischargeDevice.DeviceAction();
                        }

                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }

        }

        /// <summary>
        /// Runs when DischargeOk turns on. It fills the shared discharge row, starts the
        /// asynchronous discharge temperature read, updates man hours and marks the discharge step
        /// ended. The row itself is saved later by the temperature reply handler on a worker, so
        /// isDischargeProcessEnd can be set before that row is written.
        /// </summary>
        void RNDischargeDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("排料到位信号ON");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");

                // Batch identity is copied at signal time, so the saved row keeps the batch that
                // was current when DischargeOk arrived, even if RealTimeValue moves on before the
                // temperature reply.
                DataCollectionModelDischargeTemp.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                DataCollectionModelDischargeTemp.Batch = RealTimeValue.processNotify.CurrentBatch;
                DataCollectionModelDischargeTemp.LineID = SystemSetting.MachineID;
                // MachineType 4 is also used by the periodic temperature rows.
                DataCollectionModelDischargeTemp.MachineType = 4;
                DataCollectionModelDischargeTemp.AttributeID = "DischargeOk";
                DataCollectionModelDischargeTemp.AttributeName = "M1507";
                DataCollectionModelDischargeTemp.AttributeValue = "1";
                // This only issues the read; DischargeTemp is filled and the row saved in
                // fpRubberTemperature_ReadSeriesDataComplete.
                GetRubberTemperature();
                //发送工时
                
                bool isSuccess = b_WeighingRecord.UpdateManHours(new ManHours()
                {
                    Batch = RealTimeValue.processNotify.CurrentBatch,
                    Corp = RealTimeValue.processNotify.BU_Code,
                    MachineID = SystemSetting.MachineID,
                    WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo
                });
                // The man-hours result is only logged. The line after this block marks the
                // discharge step ended whether isSuccess is true or false.
                arrLog = new ArrayList();
                arrLog.Add(string.Format("更新工时,Corp:{0}", RealTimeValue.processNotify.BU_Code));
                arrLog.Add(string.Format("更新工时,Batch:{0}", RealTimeValue.processNotify.CurrentBatch));
                arrLog.Add(string.Format("更新工时,MachineID:{0}", SystemSetting.MachineID));
                arrLog.Add(string.Format("更新工时,WorkOrderNo:{0}", RealTimeValue.processNotify.WorkOrderNo));
                arrLog.Add(string.Format("更新工时,是否成功:{0}", isSuccess.ToString()));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");

                //发送成功后该批次数据采集完成
                RealTimeValue.processNotify.isDischargeProcessEnd = true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }


        /// <summary>
        /// 排放到位重启
        /// </summary>
        public void DischargeOkStop()
        {
            // InitLoad resets the listener; nothing happens if construction failed before it was
            // built.
            if (RNDischargeDevice != null)
            {
                RNDischargeDevice.InitLoad();
            }
        }

        #endregion

        #region 密炼机操作员采集
        /// <summary>
        /// 调用密炼机数据采集
        /// </summary>
        public void mixerReadValueRun()
        {
            try
            {
                // The loop runs only while the section process flag is set. The completion handler
                // checks the same flag before calling back here, so clearing it ends the loop
                // after the current interval.
                if (RealTimeValue.processNotify.isSectionProcesRun==false)
                {
                    return;
                }
                // The reader is reused on every cycle, so its own flag and every point's
                // IsComplete are reset before each read.
                mixerReadValue.isComplete = false;
                mixerReadValue.moreDeviceValue.ForEach(ic => ic.IsComplete = false);
                mixerReadValue.GetMoreDeviceValue();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        /// <summary>
        /// Converts each read into MachineType 1 rows stamped with RealTimeValue's batch at build
        /// time and raises DataCollectionComplete. It then waits DataCollectionIntervalTime seconds
        /// and reads again while the section runs. For example, an interval of 5 gives one read
        /// about every 5 s plus the read time.
        /// </summary>
        private void mixerReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("密炼机");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.CrucialProcessValue);
                        List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                        // A null result still raises the event, with an empty list.
                        if (moreDeviceValue != null)
                        {
                            foreach (MoreDeviceValue value in moreDeviceValue)
                            {
                                // The point's Value elements are concatenated with no separator
                                // into one AttributeValue string.
                                listDataCollectionModel.Add(
                                    new DataCollectionModel
                                    {
                                        WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo,
                                        Batch = RealTimeValue.processNotify.CurrentBatch,
                                        LineID = SystemSetting.MachineID,
                                        MachineType = 1,
                                        AttributeID = value.Title,
                                        AttributeName = value.IO_Address,
                                        AttributeValue = string.Join("", value.Value)
                                    });
                            }
                        }
                        if (DataCollectionComplete != null)
                            DataCollectionComplete(listDataCollectionModel);
                        // The sleep sits inside DoWork, so RunWorkerCompleted, and with it the
                        // next read, comes only after the interval.
                        System.Threading.Thread.Sleep(SystemSetting.DataCollectionIntervalTime * 1000);
                    });
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Checked again after the sleep, so a section stopped during the wait gets
                        // no further read.
                        if (RealTimeValue.processNotify.isSectionProcesRun)
                            mixerReadValueRun();
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        #endregion

        #region 密炼参数采集

        /// <summary>
        /// Opens or extends the mixing window. It always resets the tick counter and records the
        /// batch for the slice-time cooling start, but only with isRunAsync true does it start a
        /// counting worker. With false, the worker already running counts on from 0, so the window
        /// is lengthened instead of doubled.
        /// </summary>
        void mixingTimer(ProcessNotify process, bool isRunAsync)
        {
            try
            {
                tMixingTime = 0;
                WaitColdProcess.CurrentBatch = process.CurrentBatch;
                WaitColdProcess.WorkOrderNo = process.WorkOrderNo;
                if (isRunAsync)
                {
                    isMixing = true;
                    using (BackgroundWorker work = new BackgroundWorker())
                    {
                        work.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            // Runs MixingCollectionTime seconds in 100 ms ticks; for example, 60
                            // gives 600 ticks.
                            while (tMixingTime * 100 < SystemSetting.MixingCollectionTime * 1000)
                            {
                                System.Threading.Thread.Sleep(100);
                                tMixingTime++;
                                //密炼参数执行时间达到设定的切片时间时开启冷片机
                                if (tMixingTime * 100 == SystemSetting.MixingSliceTime * 1000)
                                {
                                    // Called on the worker thread with WaitColdProcess. The test
                                    // is an exact match, so it fires once per counter run; for
                                    // example, MixingSliceTime 20 fires at tick 200. A restart
                                    // that zeroes the counter lets it fire again for the new
                                    // batch. A slice time of 0, or one beyond the collection time,
                                    // never fires.
                                    coldReadValueRun(WaitColdProcess, true);
                                }
                            }
                        });
                        work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            // Closing the window ends the read chain: the mixing completion
                            // handler then sees isMixing false and clears isMixingExecution.
                            isMixing = false;
                            tMixingTime = 0;
                            work.Dispose();
                        });
                        work.RunWorkerAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        /// <summary>
        /// 调用密炼机数据采集
        /// </summary>
        public void mixingReadValueRun(ProcessNotify process, bool Restart)
        {
            try
            {
                // Restart marks a new batch. If a window is open and the slice time is not yet
                // reached, cooling starts now for the previous batch still held in this.process,
                // since after the counter reset the timer's slice call fires only for the new
                // batch. For example, with slice 20 s and a restart at tick 150, 15000 < 20000, so
                // cooling starts immediately.
                if (Restart)
                {
                    if (isMixing)
                    {
                        //密炼参数执行时间未到设定的切片时间时，进行下一次采集就先采集冷片机
                        if (tMixingTime * 100 < SystemSetting.MixingSliceTime * 1000)
                            if (this.process != null)
                                coldReadValueRun(this.process, true);
                        // This must follow the cooling call: coldReadValueRun copies this.process
                        // into ColdProcess first, and only then is this.process overwritten with
                        // the new batch.
                        this.process.WorkOrderNo = process.WorkOrderNo;
                        this.process.CurrentBatch = process.CurrentBatch;
                        // Set here and in mixingTimer, so the read section below sees an open
                        // window in both branches.
                        isMixing = true;
                        mixingTimer(this.process, false);
                    }
                    else
                    {
                        this.process.WorkOrderNo = process.WorkOrderNo;
                        this.process.CurrentBatch = process.CurrentBatch;
                        isMixing = true;
                        mixingTimer(this.process, true);
                    }
                    // Logs the batch now held in this.process, which mixing rows will carry from
                    // here on.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("当前执行的批次是：{0}", this.process.CurrentBatch));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.CrucialProcessValue, "Mixing");
                }
                // On Restart a read chain starts only if none is running. A call without Restart
                // comes from the completion handler, which is the running chain continuing, so it
                // reads unconditionally. With Restart false the process argument is never touched,
                // which is why the handler can pass null.
                if (isMixing)
                {
                    if (Restart)
                    {
                        if (!isMixingExecution)
                        {
                            isMixingExecution = true;
                            mixingReadValue.isComplete = false;
                            mixingReadValue.moreDeviceValue.ForEach(ic => ic.IsComplete = false);
                            mixingReadValue.GetMoreDeviceValue();
                        }
                    }
                    else
                    {
                        isMixingExecution = true;
                        mixingReadValue.isComplete = false;
                        mixingReadValue.moreDeviceValue.ForEach(ic => ic.IsComplete = false);
                        mixingReadValue.GetMoreDeviceValue();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        /// <summary>
        /// 密炼机参数数据读取完成
        /// </summary>
        /// <param name="moreDeviceValue"></param>
        private void mixingReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            // Builds MachineType 2 rows from the field this.process, because this method has no
            // parameter of that name. The rows take that field's values at build time, so a read
            // that finishes after a restart is stamped with the new batch.
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        // The try sits inside DoWork, so a failing row build or subscriber is
                        // logged and the interval sleep below still runs before the next read.
                        try
                        {
                            List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                            if (moreDeviceValue != null)
                            {
                                foreach (MoreDeviceValue value in moreDeviceValue)
                                {
                                    listDataCollectionModel.Add(
                                        new DataCollectionModel
                                        {
                                            WorkOrderNo = process == null ? "" : process.WorkOrderNo,
                                            Batch = process == null ? 0 : process.CurrentBatch,
                                            LineID = SystemSetting.MachineID,
                                            MachineType = 2,
                                            AttributeID = value.Title,
                                            AttributeName = value.IO_Address,
                                            AttributeValue = string.Join("", value.Value)
                                        });
                                }
                            }

                            if (DataCollectionComplete != null)
                                DataCollectionComplete(listDataCollectionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
                        }
                        System.Threading.Thread.Sleep(SystemSetting.DataCollectionIntervalTime * 1000);


                    });
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Continues while the window is open; otherwise it clears
                        // isMixingExecution so the next Restart can start a fresh chain.
                        if (isMixing)
                            mixingReadValueRun(null, false);
                        else
                            isMixingExecution = false;
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        #endregion

        #region 冷片机操作员采集

        /// <summary>
        /// Opens the cooling window for ColdCollectionTime seconds in 100 ms ticks.
        /// coldReadValueRun zeroes tcoldTime on every restart, so a running worker counts again
        /// from 0 and the window is extended. For example, 90 keeps isCold true for about 900 ticks
        /// after the last restart.
        /// </summary>
        void coldTimer()
        {
            try
            {
                tcoldTime = 0;
                isCold = true;
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        while (tcoldTime * 100 < SystemSetting.ColdCollectionTime * 1000)
                        {
                            System.Threading.Thread.Sleep(100);
                            tcoldTime++;
                        }

                    });
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Closing the window lets the cooling completion handler stop the chain
                        // and clear iscoldExecution.
                        isCold = false;
                        tcoldTime = 0;
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        /// <summary>
        /// 冷片机参数采集启动
        /// </summary>
        public void coldReadValueRun(ProcessNotify process,bool Restart)
        {
            try
            {
                // A restart always zeroes the counter and starts the window worker only if none is
                // running. It then re-stamps ColdProcess from the caller, copying Batch as well as
                // CurrentBatch and WorkOrderNo.
                if (Restart)
                {
                    tcoldTime = 0;
                    if (!isCold)
                    {
                        isCold = true;
                        coldTimer();
                    }
                    ColdProcess.Batch = process.Batch;
                    ColdProcess.CurrentBatch = process.CurrentBatch;
                    ColdProcess.WorkOrderNo = process.WorkOrderNo;
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("当前执行的批次是：{0}", ColdProcess.CurrentBatch));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.CrucialProcessValue, "Cold");
                }
                // Same chain guard as mixingReadValueRun: a restart reads only when no chain is
                // running. The handler's continuation, which has Restart false and a null process,
                // always reads.
                if (isCold)
                {
                    if (Restart)
                    {
                        if (!iscoldExecution)
                        {
                            iscoldExecution = true;
                            coldReadValue.isComplete = false;
                            coldReadValue.moreDeviceValue.ForEach(ic => ic.IsComplete = false);
                            coldReadValue.GetMoreDeviceValue();
                        }
                    }
                    else
                    {
                        iscoldExecution = true;
                        coldReadValue.isComplete = false;
                        coldReadValue.moreDeviceValue.ForEach(ic => ic.IsComplete = false);
                        coldReadValue.GetMoreDeviceValue();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        /// <summary>
        /// Builds MachineType 3 rows stamped from ColdProcess at build time, raises the event,
        /// waits DataCollectionIntervalTime seconds, and continues while isCold holds.
        /// </summary>
        private void coldReadValue_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("冷片机");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.CrucialProcessValue);
                        List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                        if (moreDeviceValue != null)
                        {
                            foreach (MoreDeviceValue value in moreDeviceValue)
                            {
                                listDataCollectionModel.Add(
                                    new DataCollectionModel
                                    {
                                        WorkOrderNo = ColdProcess == null ? "" : ColdProcess.WorkOrderNo,
                                        Batch = ColdProcess == null ? 0 : ColdProcess.CurrentBatch,
                                        LineID = SystemSetting.MachineID,
                                        MachineType = 3,
                                        AttributeID = value.Title,
                                        AttributeName = value.IO_Address,
                                        AttributeValue = string.Join("", value.Value)
                                    });
                            }
                        }
                        if (DataCollectionComplete != null)
                            DataCollectionComplete(listDataCollectionModel);
                        System.Threading.Thread.Sleep(SystemSetting.DataCollectionIntervalTime * 1000);
                    });
                    // An exception thrown in DoWork skips the sleep; BackgroundWorker passes it
                    // here, where it is not inspected and the isCold check still decides whether
                    // to read again.
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        if (isCold)
                            coldReadValueRun(null, false);
                        else
                            iscoldExecution = false;
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        #endregion

        #region 温度采集
        /// <summary>
        /// 卸料温度采集
        /// </summary>
        void GetRubberTemperature()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("开始获取卸料温度");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");

                // Reads tDevice.Length points from tDevice.IO_Address with command RB, and the
                // reply arrives in fpRubberTemperature_ReadSeriesDataComplete. If this throws, it
                // is logged and no discharge row is saved for this discharge.
                fpRubberTemperature.ReadSeriesData(deviceService.IP,
                                        int.Parse(deviceService.Port),
                                        deviceService.StationNo,
                                        CommandCode.RB,
                                        tDevice.IO_Address,
                                        tDevice.Length);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        private void fpRubberTemperature_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("卸料温度返回");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");
                // Only a non-empty reply leads to a saved row; an empty reply leaves this
                // discharge unsaved.
                if (pointValue.Count > 0)
                {
                    using (BackgroundWorker work = new BackgroundWorker())
                    {
                        work.DoWork += new DoWorkEventHandler((send, args) =>
                        {
                            try
                            {
                                List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                                if (pointValue != null)
                                {
                                    foreach (string key in pointValue.Keys)
                                    {
                                        // The key check decides only whether DischargeTemp is
                                        // updated, and the value is taken from the dictionary's
                                        // first key. The row is saved below even when no key
                                        // matched, with DischargeTemp left from the previous
                                        // discharge or at its default.
                                        if (key == tDevice.IO_Address)
                                        {
                                            // The divisor is 1 followed by DecimalDigit zeros. For
                                            // example, DecimalDigit 1 gives "10", so a converted
                                            // reading of 1235 becomes 123.5; DecimalDigit 0 gives
                                            // "1" and leaves the value unchanged.
                                            DataCollectionModelDischargeTemp.DischargeTemp = decimal.Parse(Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / decimal.Parse("1".PadRight(tDevice.DecimalDigit + 1, '0'));
                                            //写入Log
                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("卸料温度{0},批次:{1}", DataCollectionModelDischargeTemp.DischargeTemp, DataCollectionModelDischargeTemp.Batch));
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.ProcessExecResultSteel, "Mixer");
                                        }
                                    }
                                }
                                // The shared row object itself is added, so later discharges write
                                // into the same instance.
                                listDataCollectionModel.Add(DataCollectionModelDischargeTemp);

                                // Saved directly through B_WeighingRecord, not through
                                // DataCollectionComplete; failures are logged under
                                // AWSAdvExceptionSteel.
                                b_WeighingRecord.AddDataCollection(listDataCollectionModel);

                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.AWSAdvExceptionSteel);
                            }
                        });
                        work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                        {
                            work.Dispose();
                        });
                        work.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        /// <summary>
        /// Temperature window worker for TemperatureTime seconds in 100 ms ticks. The counter is
        /// not zeroed here: ReadTemperature zeroes it before calling, and each later restart zeroes
        /// it again to extend the window.
        /// </summary>
        void TemperatureTimer()
        {
            try
            {
                isTemperature = true;
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {
                        while (tTemperatureTime * 100 < SystemSetting.TemperatureTime * 1000)
                        {
                            System.Threading.Thread.Sleep(100);
                            tTemperatureTime++;
                        }
                    });
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        isTemperature = false;
                        tTemperatureTime = 0;
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        /// <summary>
        /// 读取温度
        /// </summary>
        /// <param name="Restart"></param>
        void ReadTemperature(ProcessNotify TProcess, bool Restart)
        {
            // Same restart and chain pattern as coldReadValueRun, but each read is a single RB
            // read of tDevice, and the reply handler drives the continuation.
            try
            {
                if (Restart)
                {
                    tTemperatureTime = 0;
                    if (!isTemperature)
                    {
                        isTemperature = true;
                        TemperatureTimer();
                    }
                    // The parameter shadows the field, so this. is required. Only CurrentBatch and
                    // WorkOrderNo are copied.
                    this.TProcess.CurrentBatch = TProcess.CurrentBatch;
                    this.TProcess.WorkOrderNo = TProcess.WorkOrderNo;
                }
                if (isTemperature)
                {
                    if (Restart)
                    {
                        // Starts a chain only if none is running, so overlapping restarts do not
                        // stack reads.
                        if (!isTemperatureExecution)
                        {
                            isTemperatureExecution = true;
                            fpTemperature.ReadSeriesData(deviceService.IP,
                                                int.Parse(deviceService.Port),
                                                deviceService.StationNo,
                                                CommandCode.RB,
                                                tDevice.IO_Address,
                                                tDevice.Length);
                        }
                    }
                    else
                    {
                        isTemperatureExecution = true;
                        fpTemperature.ReadSeriesData(deviceService.IP,
                                                int.Parse(deviceService.Port),
                                                deviceService.StationNo,
                                                CommandCode.RB,
                                                tDevice.IO_Address,
                                                tDevice.Length);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }

        /// <summary>
        /// 温度数据采集
        /// </summary>
        private void fpTemperature_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Builds one MachineType 4 row for each reply key equal to tDevice.IO_Address. The
            // value is passed through Convert16To10 with no decimal scaling, and the rows are
            // stamped from TProcess.
            try
            {
                using (BackgroundWorker work = new BackgroundWorker())
                {
                    work.DoWork += new DoWorkEventHandler((send, args) =>
                    {

                        arrLog = new ArrayList();
                        // 采集温度返回
                        List<DataCollectionModel> listDataCollectionModel = new List<DataCollectionModel>();
                        if (pointValue != null)
                        {
                            foreach (string key in pointValue.Keys)
                            {
                                if (key == tDevice.IO_Address)
                                {
                                    listDataCollectionModel.Add(new DataCollectionModel
                                    {
                                        WorkOrderNo = TProcess == null ? "" : TProcess.WorkOrderNo,
                                        Batch = TProcess == null ? 0 : TProcess.CurrentBatch,
                                        LineID = SystemSetting.MachineID,
                                        MachineType = 4,
                                        AttributeID = tDevice.Title,
                                        AttributeName = tDevice.IO_Address,
                                        AttributeValue = Function.GetIns().Convert16To10(pointValue[key].ToString()).ToString()
                                    });
                                }
                            }
                        }
                        if (DataCollectionComplete != null)
                            DataCollectionComplete(listDataCollectionModel);
                        // The wait here is TemperatureIntervalTime times 100 ms, while the other
                        // loops multiply their interval by 1000. For example, 5 gives 500 ms
                        // between reads.
                        System.Threading.Thread.Sleep(SystemSetting.TemperatureIntervalTime * 100);
                    });
                    work.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                    {
                        // Continues while the window is open; the null argument is not used when
                        // Restart is false. Otherwise it clears the chain flag so a later restart
                        // can begin again.
                        if (isTemperature)
                            ReadTemperature(null, false);
                        else
                            isTemperatureExecution = false;
                        work.Dispose();
                    });
                    work.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.ProcessCheckingSteel);
            }
        }
        #endregion
    }
}
