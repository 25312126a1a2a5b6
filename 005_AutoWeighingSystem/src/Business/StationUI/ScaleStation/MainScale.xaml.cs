/*
 * Drives one scale station through a chain of PLC handshakes: recipe download, result upload,
 * metering start, discharge, middle-bucket discharge, check weighing and per-conduit readback. Two
 * ReadMoreMonitor callbacks start the download and upload chains when watched points change. Every
 * later step is chained by completion events: a boolean is cleared, a request goes out, and the
 * matching handler sets the boolean again and starts the next step. The work order's section list
 * is the shared state, and each stage moves one section to its next MeteringState. Outer code
 * follows progress through the public events and drives the flag, check-weigh and conduit steps
 * through the public methods.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI.ScaleStation
{
    /// <summary>
    /// MainScale.xaml 的交互逻辑
    /// </summary>
    public partial class MainScale : UserControl, IDisposable
    {
        #region 泛型

        #region 装置服务

        /// <summary>
        /// 装置服务
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService;

        #endregion 装置服务

        #region 下载配方

        /// <summary>
        /// 远程连接操系统
        /// </summary>
        private ReadMoreMonitor RMMDownload = null;

        /// <summary>
        /// 配方下载讯号 ON
        /// </summary>
        private FatekProtocol FpDownloadON = null;

        /// <summary>
        /// 配方下载 PLC Conduit No
        /// </summary>
        private FatekProtocol FpDownloadConduitNo = null;

        /// <summary>
        /// 配方下载 PLC SetValue
        /// </summary>
        private FatekProtocol FpDownloadSetValue = null;

        /// <summary>
        /// 配方下载 PLC Speed1
        /// </summary>
        private FatekProtocol FpDownloadSpeed1 = null;

        /// <summary>
        /// 配方下载 PLC Drop
        /// </summary>
        private FatekProtocol FpDownloadDrop = null;

        /// <summary>
        /// 配方下载 PLC StopValue
        /// </summary>
        private FatekProtocol FpDownloadStopValue = null;

        /// <summary>
        /// 配方下载 PLC OverproofUp
        /// </summary>
        private FatekProtocol FpDownloadOverproofUp = null;

        /// <summary>
        /// 配方下载 PLC OverproofDown
        /// </summary>
        private FatekProtocol FpDownloadOverproofDown = null;

        /// <summary>
        /// 配方下载 PLC AreaNo
        /// </summary>
        private FatekProtocol FpDownloadAreaNo = null;

        /// <summary>
        /// 配方下载 PLC BarrelNo
        /// </summary>
        private FatekProtocol FpDownloadBarrelNo = null;

        /// <summary>
        /// 配方下载讯号 OFF
        /// </summary>
        private FatekProtocol FpDownloadOFF = null;

        #region 配方写入状态

        /// <summary>
        /// 下载配方成功状态
        /// </summary>
        private List<FormulaSetComplete> listFormula = null;

        #endregion 配方写入状态

        #region 配方下载装置

        /// <summary>
        /// 配方下载装置
        /// </summary>
        private Device DownloadDevice = null;

        /// <summary>
        /// 配方下载装置通知
        /// </summary>
        private RequestNotify RNDownloadDevice = null;

        #endregion 配方下载装置

        #endregion 下载配方

        #region 上传数据

        /// <summary>
        /// 远程连接操系统
        /// </summary>
        private ReadMoreMonitor RMMUpLoad = null;

        /// <summary>
        /// 数据上传开始讯号 ON
        /// </summary>
        private FatekProtocol FpUpLoadON = null;

        /// <summary>
        /// 数据上传下载 PLC
        /// </summary>
        private FatekProtocol FpUpLoad = null;

        /// <summary>
        /// 数据上传 OFF
        /// </summary>
        private FatekProtocol FpUpLoadOFF = null;

        #region 获取数据上传交握装置

        /// <summary>
        /// 获取数据上传交握装置
        /// </summary>
        private Device UpLoadDevice = null;

        /// <summary>
        /// 获取数据上传交握装置
        /// </summary>
        private RequestNotify RNUpLoadDevice = null;

        #endregion 获取数据上传交握装置

        #endregion 上传数据

        #region 交握开始计量

        /// <summary>
        /// 开始计量交握装置群组
        /// </summary>
        private Group MeteringStartGroup = null;

        /// <summary>
        /// 开始计量交握装置
        /// </summary>
        private MasterNotify MNMeteringStart = null;

        #endregion 开始计量

        #region 交握排料

        /// <summary>
        /// 排料交握装置群组
        /// </summary>
        private Group DischargeStartGroup = null;

        /// <summary>
        /// 排料交握装置
        /// </summary>
        private MasterNotify MNDischargeStart = null;

        #endregion 交握排料

        #region 交握中间桶排料

        /// <summary>
        /// 中间桶排料交握装置群组
        /// </summary>
        private Group MiddleDischargeStartGroup = null;

        /// <summary>
        /// 中间桶排料交握装置
        /// </summary>
        private MasterNotify MNMiddleDischargeStart = null;

        #endregion 交握中间桶排料

        #region 获取启动检重

        /// <summary>
        /// 获取启动检重
        /// </summary>
        private FatekProtocol FpCheckWeighing = null;

        /// <summary>
        /// 启动检重
        /// </summary>
        public event DataUploadRunEventArgs DataUploadRun;

        /// <summary>
        /// 计量启动通知完成 delegate
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void MeteringRunCompleteEventArgs(string ScaleType);

        #endregion 获取启动检重

        #region 写入计量旗标

        /// <summary>
        /// Writes the single metering-flag word found under the SignalFlag group. Its completion
        /// handler raises MeteringFlagComplete and then starts the metering-start handshake through
        /// MeteringRun.
        /// </summary>
        private FatekProtocol FpMeteringFlag = null;

        #endregion 写入计量旗标

        #region 开始排料信号

        /// <summary>
        /// 开始排料信号
        /// </summary>
        private FatekProtocol FpDischargeFlag = null;

        /// <summary>
        /// 排料启动
        /// </summary>
        public event DischargeStartEventArgs DischargeStart;

        /// <summary>
        /// 排料完成
        /// </summary>
        public event DischargeCompleteEventArgs DischargeComplete;

        /// <summary>
        /// 排料判断
        /// </summary>
        public event DischargeCheckEventArgs DischargeCheck;

        /// <summary>
        ///中间桶排料启动
        /// </summary>
        public event MiddleDischargeStartEventArgs MiddleDischargeStart;

        /// <summary>
        /// 中间桶排料完成
        /// </summary>
        public event MiddleDischargeCompleteEventArgs MiddleDischargeComplete;

        /// <summary>
        /// 中间桶排料判断
        /// </summary>
        public event MiddleDischargeCheckEventArgs MiddleDischargeCheck;

        /// <summary>
        /// 通知计量完成
        /// </summary>
        public event MeteringFlagCompleteEventArgs MeteringFlagComplete;

        /// <summary>
        /// 计量启动通知完成
        /// </summary>
        public event MeteringRunCompleteEventArgs MeteringRunComplete;

        /// <summary>
        /// 排料启动通知完成
        /// </summary>
        public event DischargeRunCompleteEventArgs DischargeRunComplete;

        /// <summary>
        /// 排料旗标通知完成
        /// </summary>
        public event DischargeFlagCompleteEventArgs DischargeFlagComplete;

        /// <summary>
        /// 中间桶检重完成
        /// </summary>
        public event MiddleCheckEventArgs MiddleCheckComplete;

        #endregion 开始排料信号

        #region 管道实际值()

        /// <summary>
        /// 管道实际值
        /// </summary>
        private FatekProtocol FpConduitWeighingValue = null;

        /// <summary>
        /// 称量数据集合
        /// </summary>
        public Queue<WeighingRecordModel> listWeighingRecordModels = new Queue<WeighingRecordModel>();

        /// <summary>
        /// 单段称量记录
        /// </summary>
        public event WeighingRecordEventArgs ScaleWeighingRecord;

        /// <summary>
        /// 生成分批次的称量记录
        /// </summary>
        public event WeighingRecordBarcodeEventArgs ScaleWeighingRecordBarcode;

        #endregion 管道实际值

        /// <summary>
        /// 日誌记录列表
        /// </summary>
        private ArrayList arrLog = null;

        #region 磅秤装置参数

        /// <summary>
        /// 装置参数
        /// </summary>
        private DeviceParam deviceParam = null;

        /// <summary>
        /// 当前工单
        /// </summary>
        private WorkOrder CurrentWorkOrder = new WorkOrder();

        /// <summary>
        /// 为配方建立磅秤排料的原料管道、参考管道值列表
        /// </summary>
        private List<FormulaDetail> listEmptyFormulaDetails = new List<FormulaDetail>();

        /// <summary>
        /// B_WeighingRecord
        /// </summary>
        private B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();

        #endregion 磅秤装置参数

        #region 动作复归信号状态

        /// <summary>
        /// 配方下载讯号是否复归
        /// </summary>
        private bool isDownloadON = true;

        /// <summary>
        /// 配方下载状态
        /// </summary>
        private bool isDownload = true;

        /// <summary>
        /// 配方下载讯号是否复归
        /// </summary>
        private bool isDownloadOFF = true;

        /// <summary>
        /// 数据上传讯号是否复归
        /// </summary>
        private bool isUpLoadON = true;

        /// <summary>
        /// 上一批计量是否完成
        /// </summary>
        private bool isWeighingComplete = true;

        /// <summary>
        /// 数据上传讯号是否复归
        /// </summary>
        private bool isUpLoadOFF = true;

        /// <summary>
        /// 中间桶检重状态
        /// </summary>
        private bool isCheckWeighing = true;

        /// <summary>
        /// 写入计量旗标状态
        /// </summary>
        private bool isMeteringFlag = true;

        /// <summary>
        /// 排料启动信号是否复归
        /// </summary>
        private bool isDischargeFlag = true;

        /// <summary>
        /// 获取管道值状态
        /// </summary>
        private bool isConduitWeighing = true;

        #endregion 动作复归信号状态

        #endregion 泛型

        /// <summary>
        /// Builds the control without any device wiring. Every protocol, monitor and notify field
        /// keeps its null default, so only the four-argument constructor connects the control to
        /// the PLC.
        /// </summary>
        public MainScale()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Attaches each PLC request object to its completion handler; nothing is sent here.
        /// Traffic starts when a watched point changes or when outer code calls one of the public
        /// methods. The device service supplies the IP, port and station number that every request
        /// reuses, and its group list is searched by name for the three handshake groups.
        /// </summary>
        public MainScale(DeviceParam deviceParam, List<FormulaDetail> listEmptyFormulaDetails, AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService, WorkOrder CurrentWorkOrder)
        {
            this.InitializeComponent();

            // The four arguments are stored first because the monitors, notify objects and
            // handlers below read the station name, point names, connection settings and work
            // order from these fields.
            this.deviceService = deviceService;

            this.deviceParam = deviceParam;

            this.listEmptyFormulaDetails = listEmptyFormulaDetails;

            this.CurrentWorkOrder = CurrentWorkOrder;

            #region 下载配方部分

            // Watches this station's download signal and download handshake points.
            // RMMDownload_DeviceChange starts the download only when both report "1".
            this.RMMDownload = new ReadMoreMonitor(deviceParam.StationName, new string[]
            {
                this.deviceParam.DownloadSignal,
                this.deviceParam.DownloadHandshake
            });
            this.RMMDownload.DeviceChange += RMMDownload_DeviceChange;

            // ON and OFF use separate request objects so that each write gets its own completion
            // handler. The ON handler moves on to the formula download, while the OFF handler only
            // logs the end of the cycle. Each handler is attached through the FatekProtocolYH
            // cast.
            this.FpDownloadON = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadON).WriteMixedDataComplete += FpDownloadON_WriteMixedDataComplete;

            this.FpDownloadOFF = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadOFF).WriteMixedDataComplete += FpDownloadOFF_WriteMixedDataComplete;

            // All nine column writers share FpDownload_WriteSeriesDataComplete. That handler tells
            // the columns apart by the first returned address and ticks the matching listFormula
            // entry, so the download counts as done only after every column has answered.
            this.FpDownloadConduitNo = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadConduitNo).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadSetValue = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadSetValue).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadSpeed1 = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadSpeed1).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadDrop = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadDrop).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadStopValue = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadStopValue).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadOverproofUp = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadOverproofUp).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadOverproofDown = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadOverproofDown).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadAreaNo = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadAreaNo).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            this.FpDownloadBarrelNo = new FatekProtocol();
            ((FatekProtocolYH)this.FpDownloadBarrelNo).WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            // Pending-write list for the current download. DownloadFormula clears and refills it
            // on every attempt, retries included.
            this.listFormula = new List<FormulaSetComplete>();

            // Handshake on the download handshake point with value "0". When its action completes,
            // RNDownloadDevice_DeviceActionComplete resets the two interaction points through
            // DownloadOFF.
            this.RNDownloadDevice = new RequestNotify(deviceParam.StationName, deviceParam.DownloadHandshake, "0");
            this.RNDownloadDevice.DeviceActionComplete += new RequestNotify.DeviceActionEventArgs(RNDownloadDevice_DeviceActionComplete);

            #endregion 下载配方部分

            #region 上传数据部分

            // Same pattern as the download monitor, applied to the upload signal and upload
            // handshake points. Both must read "1" before the upload starts.
            this.RMMUpLoad = new ReadMoreMonitor(deviceParam.StationName, new string[]
                 {
                        this.deviceParam.UploadSignal,
                        this.deviceParam.UploadHandshake
                 });
            this.RMMUpLoad.DeviceChange += RMMUpLoad_DeviceChange;

            // The upload also uses separate ON and OFF write objects. The ON reply leads to the
            // weight read, and the OFF reply advances the section to Discharge.
            this.FpUpLoadON = new FatekProtocol();
            ((FatekProtocolYH)this.FpUpLoadON).WriteMixedDataComplete += FpUpLoadON_WriteMixedDataComplete;

            // FpUpLoad reads rather than writes. It fetches the per-conduit actual weights that
            // FpUpLoad_ReadMixedDataComplete stores into the section currently being metered.
            this.FpUpLoad = new FatekProtocol();
            ((FatekProtocolYH)this.FpUpLoad).ReadMixedDataComplete += FpUpLoad_ReadMixedDataComplete;

            this.FpUpLoadOFF = new FatekProtocol();
            ((FatekProtocolYH)this.FpUpLoadOFF).WriteMixedDataComplete += FpUpLoadOFF_WriteMixedDataComplete;

            // Upload handshake, mirroring RNDownloadDevice. Its completion leads to UpLoadOFF.
            this.RNUpLoadDevice = new RequestNotify(deviceParam.StationName, deviceParam.UploadHandshake, "0");
            this.RNUpLoadDevice.DeviceActionComplete += new RequestNotify.DeviceActionEventArgs(RNUpLoadDevice_DeviceActionComplete);

            #endregion 上传数据部分

            #region 启动计量

            // FirstOrDefault gives null when no group bears the configured name, and that null is
            // handed to MasterNotify unchanged. The same lookup is repeated below for the
            // discharge and middle-bucket discharge groups.
            this.MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.MeteringStart).FirstOrDefault();

            // Each MasterNotify gets the same IP, port and station number as the protocol
            // requests. Its DeviceActionComplete handler is the only place that reacts to the end
            // of that handshake.
            this.MNMeteringStart = new MasterNotify(this.MeteringStartGroup, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.MNMeteringStart.DeviceActionComplete += new MasterNotify.DeviceActionEventArgs(MNMeteringStart_DeviceActionComplete);

            #endregion 启动计量

            #region 排料部分

            this.DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.DischargeStart).FirstOrDefault();

            this.MNDischargeStart = new MasterNotify(this.DischargeStartGroup, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.MNDischargeStart.DeviceActionComplete += new MasterNotify.DeviceActionEventArgs(MNDischargeStart_DeviceActionComplete);

            #endregion 排料部分

            #region 中间桶排料

            this.MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.MiddleDischargeStart).FirstOrDefault();

            this.MNMiddleDischargeStart = new MasterNotify(this.MiddleDischargeStartGroup, this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo);
            this.MNMiddleDischargeStart.DeviceActionComplete += new MasterNotify.DeviceActionEventArgs(MNMiddleDischargeStart_DeviceActionComplete);

            #endregion 中间桶排料

            #region 获取检重

            // Reads the middle-bucket scale value and the tolerance in one mixed read;
            // CheckWeighing sends it and FpCheckWeighing_ReadMixedDataComplete consumes it.
            this.FpCheckWeighing = new FatekProtocol();
            ((FatekProtocolYH)this.FpCheckWeighing).ReadMixedDataComplete += FpCheckWeighing_ReadMixedDataComplete;

            #endregion 获取检重

            #region 写入计量完成旗标

            // Single-value series write for the metering flag, and below it the matching one for
            // the discharge flag. Each acknowledgement starts a handshake: MeteringRun for
            // metering, DischargeRun for discharge.
            this.FpMeteringFlag = new FatekProtocol();
            ((FatekProtocolYH)this.FpMeteringFlag).WriteSeriesDataComplete += FpMeteringFlag_WriteSeriesDataComplete;

            #endregion 写入计量完成旗标

            #region 通知排料启动信号

            this.FpDischargeFlag = new FatekProtocol();
            ((FatekProtocolYH)this.FpDischargeFlag).WriteSeriesDataComplete += FpDischargeFlag_WriteSeriesDataComplete;

            #endregion 通知排料启动信号

            #region 管道实际值获取

            // Reads one word per call for the conduit whose record sits at the head of
            // listWeighingRecordModels; see GetConduitWeighingValue.
            this.FpConduitWeighingValue = new FatekProtocol();
            ((FatekProtocolYH)this.FpConduitWeighingValue).ReadSeriesDataComplete += FpConduitWeighingValue_ReadSeriesDataComplete;

            #endregion 管道实际值获取
        }

        #region 下载配方

        #region 板块变化

        /// <summary>
        /// 板块变化
        /// </summary>
        /// <param name="DeviceValue"></param>
        private void RMMDownload_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                // Each callback first logs every watched point with its current value to both the
                // detail log and the run log, and only then checks whether to act.
                this.arrLog = new ArrayList();

                foreach (var Dev in DeviceValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + " 配方下载讯号  " + Dev + " " + DeviceValue[Dev]);
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // Counts the points that read exactly "1". For example, {signal:"1",
                // handshake:"0"} gives 1 of 2 and nothing happens, while {"1","1"} gives 2 of 2
                // and DownloadON runs. An empty dictionary also passes, since 0 equals 0.
                var onValue = DeviceValue.Where(pair => DeviceValue[pair.Key] == "1");

                // 按段下载配方

                if (onValue.Count() == DeviceValue.Count)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("开始写入下载配方讯号 ON");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    // DownloadON blocks this callback for up to about 10 s while it waits for the
                    // ON write to be acknowledged.
                    this.DownloadON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Download ON
        /// </summary>
        private void DownloadON()
        {
            try
            {
                // Cleared before the write so that the wait below can tell when
                // FpDownloadON_WriteMixedDataComplete has answered. Only that handler and Dispose
                // set the flag back to true.
                this.isDownloadON = false;

                // Both points are looked up by title in the group named "Interaction". If the
                // group or either title is absent, the chained calls throw and the catch below
                // logs the error. No retry is scheduled in that case, because the exception skips
                // both the wait and the retry steps.
                Device DownLoadDevice1 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.INDownLoad).FirstOrDefault();

                Device DownLoadDevice2 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.DownLoadComplete).FirstOrDefault();

                ((FatekProtocolYH)this.FpDownloadON).WriteMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteMixedData,
                    new string[,] { { DownLoadDevice1.IO_Address, "1" }, { DownLoadDevice2.IO_Address, "1" } });

                // Polls the flag every 100 ms for at most 100 rounds, about 10 s in total. The
                // rounds run from st = 0 to 99, since 100 × 100 is not below 10000. The loop stops
                // early once the completion handler sets the flag. Because of Start followed by
                // Wait, this method blocks its caller for that whole time.
                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isDownloadON)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                // A flag still false after the wait means no acknowledgement arrived. A
                // BackgroundWorker then calls DownloadON again, which resends both "1" writes and
                // waits another 10 s. No attempt counter is kept, so this repeats until an
                // acknowledgement lands within a wait, or until Dispose sets the flag during one.
                if (!this.isDownloadON)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.DownloadON();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 板块变化

        #region 配方下载 ON

        private void FpDownloadON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The flag is set first so that the waiting DownloadON stops polling even if the
                // logging or the next step below throws.
                this.isDownloadON = true;

                this.arrLog = new ArrayList();

                foreach (var Dev in pointValue.Keys)
                {
                    // Logs each written point with its returned value, converted by Convert16To10.
                    this.arrLog.Add(this.deviceParam.StationName + "  " + Dev + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[Dev]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme);

                // arrLog still holds the per-point lines, so the run log receives those lines plus
                // the messages added here. In any mode other than MANUAL, the formula columns are
                // written next. In MANUAL no values are sent; the handshake is completed straight
                // away through DownloadDeviceRun, so the PLC still sees the cycle close.
                if (RealTimeValue.runningState != RunningState.MANUAL)
                {
                    this.arrLog.Add("开始下载配方信号 ON 成功");

                    this.arrLog.Add("开始下载配方");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.DownloadFormula();
                }
                else
                {
                    this.arrLog.Add("当前状态为手动");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.DownloadDeviceRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #region 下载配方

        private void DownloadFormula()
        {
            try
            {
                // Cleared before any write. FpDownload_WriteSeriesDataComplete sets it again once
                // every pending column has been acknowledged.
                this.isDownload = false;

                // The group named by Formula_Type holds one device per recipe column, and the
                // device titles decide which writer is used below.
                Group downloadFormula = deviceService.listGroups.Where(n => n.Name == deviceParam.Formula_Type).FirstOrDefault();

                this.listFormula.Clear();

                List<FormulaDetail> listFormulaDetailsDownload = null;

                // 查询当前工单称量计划内需要称量的配方
                var scaleType1 = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                  where ft.FormulaType == this.deviceParam.ScaleType
                                  select ft).FirstOrDefault();

                // Chooses the source rows: the first section of this scale's formula that is still
                // in DownloadFormula state, ordered by Sequence. If the work order has no formula
                // for this ScaleType, or no section is left to download, the placeholder
                // listEmptyFormulaDetails is sent instead. Every column is built from the same
                // ordered list, so element i of each column belongs to the same row.
                if (scaleType1 != null)
                {
                    var section1 = (from sms in scaleType1.listSectionFormulas
                                    where sms.meteringState == MeteringState.DownloadFormula
                                    select sms).FirstOrDefault();

                    //如果当前称量计划所选设备还有未计量段落
                    if (section1 != null)
                    {
                        listFormulaDetailsDownload = section1.listFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                    else
                    {
                        listFormulaDetailsDownload = this.listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                }
                else
                {
                    listFormulaDetailsDownload = this.listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                }

                // Devices whose Title matches no case are ignored and get no listFormula entry. If
                // the group named by Formula_Type is missing, this throws and the error is logged
                // with no retry.
                // Each column's start address is registered as pending before any write goes out.
                // The shared completion handler marks it done, and the download counts as
                // finished only when no entry is left pending.
                foreach (Device dev in downloadFormula.listDevices.Where(d => new string[] { "ConduitNo", "SetValue", "Speed1", "Drop", "StopValue", "OverproofUp", "OverproofDown", "AreaNo", "BarrelNo" }.Contains(d.Title)))
                {
                    this.listFormula.Add(new FormulaSetComplete() { IO_Address = dev.IO_Address, isSetComplete = false });
                }

                // Sends one series write per recognised column, starting at that device's
                // IO_Address and carrying one value per row. The writes go out back to back
                // without waiting for each other, so acknowledgements may arrive in any order;
                // they are matched by address.
                foreach (Device dev in downloadFormula.listDevices)
                {
                    switch (dev.Title)
                    {
                        case "ConduitNo":
                            // Conduit numbers are taken from ConduitNoSort as integers and passed
                            // to Convert10To16 with width 4, in Sequence order.
                            string[] Barrel_Number_c = listFormulaDetailsDownload.Select(scaleSet => scaleSet.ConduitNoSort.ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadConduitNo).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Barrel_Number_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());

                            this.arrLog = new ArrayList();

                            // The detail log records the device's configured Length next to the
                            // number of values actually sent, so the two can be compared there.
                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Barrel_Number_c.Length + "  值" + string.Join(",", Barrel_Number_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "SetValue":

                            // Weights are scaled to hundredths and floored before conversion with
                            // width 8. For example, Weight 12.345 becomes 1234.5, which is floored
                            // to 1234, and 1234 is the value converted. The same ×100-and-floor
                            // rule applies to Speed, Drop, StopValue, OverproofUp and
                            // OverproofDown below.
                            string[] Gate_Open_Time_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.Weight * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadSetValue).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Gate_Open_Time_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Gate_Open_Time_c.Length + "  值" + string.Join(",", Gate_Open_Time_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "Speed1":

                            string[] Gate_Open1_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.Speed * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadSpeed1).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Gate_Open1_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Gate_Open1_c.Length + "  值" + string.Join(",", Gate_Open1_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "Drop":

                            string[] Gate_Open2_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.Drop * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadDrop).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Gate_Open2_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Gate_Open2_c.Length + "  值" + string.Join(",", Gate_Open2_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "StopValue":

                            string[] Target_Value_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.StopValue * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadStopValue).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Target_Value_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Target_Value_c.Length + "  值" + string.Join(",", Target_Value_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "OverproofUp":

                            string[] Target_Value_Threshold_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.OverproofUp * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadOverproofUp).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Target_Value_Threshold_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Target_Value_Threshold_c.Length + "  值" + string.Join(",", Target_Value_Threshold_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "OverproofDown":

                            string[] Batch_Count_c = listFormulaDetailsDownload.Select(scaleSet => (Math.Floor(scaleSet.OverproofDown * 100)).ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadOverproofDown).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Batch_Count_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Batch_Count_c.Length + "  值" + string.Join(",", Batch_Count_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "AreaNo":

                            // AreaNo, and BarrelNo after it, are sent as plain integers with width
                            // 4, without the ×100 scaling.
                            string[] Speed_c = listFormulaDetailsDownload.Select(scaleSet => scaleSet.AreaNo.ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadAreaNo).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Speed_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Speed_c.Length + "  值" + string.Join(",", Speed_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;

                        case "BarrelNo":

                            string[] Auto_Adjust_Value_c = listFormulaDetailsDownload.Select(scaleSet => scaleSet.BarrelNo.ToString()).ToArray();

                            ((FatekProtocolYH)this.FpDownloadBarrelNo).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData, dev.IO_Address, Auto_Adjust_Value_c.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());

                            this.arrLog = new ArrayList();

                            this.arrLog.Add(deviceParam.StationName + "  " + dev.IO_Address + " 长度" + dev.Length + "    " + Auto_Adjust_Value_c.Length + "  值" + string.Join(",", Auto_Adjust_Value_c) + "   Send");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                            break;
                    }
                }

                // Same 10 s polling wait as in DownloadON, this time keyed on isDownload.
                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isDownload)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                // A timeout repeats the whole download: listFormula is cleared and refilled, and
                // every column is written again, not only the columns still pending. If no device
                // title matched, no write goes out and no acknowledgement can arrive, so each
                // attempt ends in a timeout followed by a new attempt.
                if (!this.isDownload)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.DownloadFormula();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 下载配方

        #region 配方下载  数据写入

        private void FpDownload_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Called once for each column write that the PLC acknowledges.
                this.arrLog = new ArrayList();

                foreach (var Dev in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + " 下载配方  " + Dev + " " + pointValue[Dev]);
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme);

                // The first returned address identifies which column answered; it equals the
                // IO_Address registered for that column in DownloadFormula. An empty pointValue
                // makes First throw, and the outer catch logs it, leaving the column pending.
                var fsc = this.listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();

                // A returned address with no listFormula entry is logged above but marks nothing.
                if (fsc != null)
                {
                    fsc.isSetComplete = true;
                }

                // 判断数字
                if (this.listFormula.Where(isc => !isc.isSetComplete).Count() == 0)
                {
                    // Reached once no entry is pending. The flag is set to release the wait in
                    // DownloadFormula. The section that was downloaded then moves from
                    // DownloadFormula to Metering, so the next download picks the following
                    // section. When the placeholder rows were sent there is no such section, and
                    // no state changes.
                    this.isDownload = true;

                    try
                    {
                        var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                         where ft.FormulaType == this.deviceParam.ScaleType
                                         select ft).FirstOrDefault();

                        if (scaleType != null)
                        {
                            var section = (from sms in scaleType.listSectionFormulas
                                           where sms.meteringState == MeteringState.DownloadFormula
                                           select sms).FirstOrDefault();

                            if (section != null)
                            {
                                section.meteringState = MeteringState.Metering;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                        this.arrLog = new ArrayList();

                        this.arrLog.Add("下载配方成功");

                        global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                        this.arrLog = new ArrayList();

                        this.arrLog.Add("下载配方讯号 OFF");

                        global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                        // Closes the download through the handshake; its completion resets the
                        // interaction points through DownloadOFF.
                        this.DownloadDeviceRun();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 配方下载  数据写入

        #endregion 配方下载 ON

        #region 配方下载交握 ON

        /// <summary>
        /// 配方下载 PLC 交握OFF
        /// </summary>
        private void DownloadDeviceRun()
        {
            try
            {
                // Skipped without a log when the handshake object is null, which happens only on
                // an instance built with the parameterless constructor.
                if (this.RNDownloadDevice != null)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("配方下载PLC 交握OFF");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    // The end of the action is reported through the DeviceActionComplete handler
                    // attached in the constructor, not through a return value.
                    this.RNDownloadDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs when the download handshake action finishes. It starts the last download step,
        /// which writes "0" to both interaction points.
        /// </summary>
        private void RNDownloadDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                this.arrLog = new ArrayList();

                this.arrLog.Add("配方下载 PLC 交握OFF Complete");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                this.DownloadOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 配方下载交握 ON

        #region 配方下载讯号 OFF

        /// <summary>
        /// 配方下载讯号 OFF
        /// </summary>
        private void DownloadOFF()
        {
            try
            {
                // Mirror of DownloadON: the same Interaction lookup and the same 10 s
                // wait-and-retry, but it writes "0" to both points and waits on isDownloadOFF.
                this.isDownloadOFF = false;

                Device DownLoadDevice1 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.INDownLoad).FirstOrDefault();

                Device DownLoadDevice2 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.DownLoadComplete).FirstOrDefault();

                ((FatekProtocolYH)this.FpDownloadOFF).WriteMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteMixedData,
                    new string[,] { { DownLoadDevice1.IO_Address, "0" }, { DownLoadDevice2.IO_Address, "0" } });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isDownloadOFF)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isDownloadOFF)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.DownloadOFF();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpDownloadOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Ends the download cycle. Nothing is chained from here, so the next download
                // starts only on a new change of the watched points.
                this.isDownloadOFF = true;

                this.arrLog = new ArrayList();

                foreach (var Dev in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + " 下载配方  " + Dev + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[Dev]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                // The run log receives the per-point lines already held in arrLog, plus this
                // message.
                this.arrLog.Add("配方下载信号 OFF 成功 ");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 配方下载讯号 OFF

        #endregion 下载配方

        #region 上传数据

        #region 板块变化

        /// <summary>
        /// 板块变化
        /// </summary>
        /// <param name="DeviceValue"></param>
        private void RMMUpLoad_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                this.arrLog = new ArrayList();

                foreach (var Dev in DeviceValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + "  " + Dev + " " + DeviceValue[Dev]);
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // Same all-points-"1" rule as the download monitor. DataUploadRun is raised before
                // UpLoadON, so subscribers learn that PLC metering has finished before the ON
                // write is even sent.
                var onValue = DeviceValue.Where(pair => DeviceValue[pair.Key] == "1");

                if (onValue.Count() == DeviceValue.Count)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("PLC 计量完成，数据上传讯号 ON");

                    // 通知秤状态变化
                    if (this.DataUploadRun != null)
                    {
                        this.DataUploadRun(this.deviceParam.ScaleType);
                    }

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.UpLoadON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// UpLoad ON
        /// </summary>
        private void UpLoadON()
        {
            try
            {
                // Same write-and-wait pattern as DownloadON, here using the INUpLoad and
                // UpLoadComplete points of the Interaction group and the isUpLoadON flag. A 10 s
                // timeout resends both "1" writes from a BackgroundWorker.
                this.isUpLoadON = false;

                Device UpLoadDevice1 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.INUpLoad).FirstOrDefault();

                Device UpLoadDevice2 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.UpLoadComplete).FirstOrDefault();

                ((FatekProtocolYH)this.FpUpLoadON).WriteMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteMixedData,
                    new string[,] { { UpLoadDevice1.IO_Address, "1" }, { UpLoadDevice2.IO_Address, "1" } });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isUpLoadON)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isUpLoadON)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.UpLoadON();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 板块变化

        #region 数据上传讯号 ON

        /// <summary>
        /// 数据上传讯号 ON
        /// </summary>
        private void FpUpLoadON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.isUpLoadON = true;

                this.arrLog = new ArrayList();

                foreach (var Dev in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + "数据上传  " + Dev + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[Dev]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                // Outside MANUAL, the actual weights are read before the handshake is closed. In
                // MANUAL the read is skipped, no ActualValue is updated, and the handshake goes
                // straight to UpLoadDeviceRun.
                if (RealTimeValue.runningState != RunningState.MANUAL)
                {
                    this.arrLog.Add("数据上传信号 ON 成功");

                    this.arrLog.Add("数据开始上传");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.GetWeighing();
                }
                else
                {
                    this.arrLog.Add("当前状态为手动");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.UpLoadDeviceRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #region 获取PLC 值

        private void GetWeighing()
        {
            try
            {
                // Cleared before the read; FpUpLoad_ReadMixedDataComplete sets it when the reply
                // arrives.
                this.isWeighingComplete = false;

                var scaleFormulaType = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();

                var weighing_parameter = "";

                // Collects, in the group's own device order, the addresses of the devices titled
                // "01" to "12" in the GetWeighing group, joined into one comma-separated string.
                // For example, matches at A, B and C give "A,B,C", which is split back into three
                // addresses for the read. With no match the string stays empty, and Split yields a
                // single empty address.
                foreach (var dev in scaleFormulaType.listDevices)
                {
                    switch (dev.Title)
                    {
                        case "01":
                        case "02":
                        case "03":
                        case "04":
                        case "05":
                        case "06":
                        case "07":
                        case "08":
                        case "09":
                        case "10":
                        case "11":
                        case "12":

                            weighing_parameter = weighing_parameter == "" ? dev.IO_Address : weighing_parameter + "," + dev.IO_Address;
                            break;
                    }
                }

                ((FatekProtocolYH)this.FpUpLoad).ReadMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.ReadMixedData, weighing_parameter.Split(','));

                // Waits up to 10 s for the reply. On timeout the whole read is sent again from a
                // BackgroundWorker.
                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isWeighingComplete)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isWeighingComplete)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.GetWeighing();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpUpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The flag is set first so that the waiting GetWeighing stops even if parsing
                // below fails.
                this.isWeighingComplete = true;

                var scaleFormulaType = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();

                // Each returned address is matched back to its device, whose two-digit title is
                // the row number. For example, device "03" returning a value that Convert16To10
                // turns into 1250 stores 12.50 as the ActualValue of the third row by Sequence.
                foreach (var iap in pointValue.Keys)
                {
                    foreach (var dev in scaleFormulaType.listDevices)
                    {
                        if (iap == dev.IO_Address)
                        {
                            try
                            {
                                // Only positive weights are stored, so a zero or negative reading
                                // leaves the row's previous ActualValue in place. A value that
                                // fails to parse, or a title that is not a number, is dropped by
                                // the empty catch without stopping the remaining points.
                                if (decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[iap]).ToString()) / (decimal)100 > 0)
                                {
                                    //上传实际秤量     通知秤值
                                    this.updateScaleActualValue(this.deviceParam.ScaleType, int.Parse(dev.Title), decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[iap]).ToString()) / (decimal)100);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                this.arrLog = new ArrayList();

                this.arrLog.Add("数据上传成功");

                this.arrLog.Add("数据上传讯号 OFF");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // The handshake is closed whether or not any weight was stored.
                this.UpLoadDeviceRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 更新磅秤实际计量
        /// </summary>
        /// <param name="strScaleType"></param>
        /// <param name="setIndex"></param>
        /// <param name="MeteringWeight"></param>
        private void updateScaleActualValue(string strScaleType, int setIndex, decimal MeteringWeight)
        {
            try
            {
                // Writes into the first section of this scale's formula that is in Metering state.
                // If there is no formula or no such section, the weight is dropped without a log.
                var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                 where ft.FormulaType == strScaleType
                                 select ft).FirstOrDefault();

                if (scaleType != null)
                {
                    var section = (from sms in scaleType.listSectionFormulas
                                   where sms.meteringState == MeteringState.Metering
                                   select sms).FirstOrDefault();

                    if (section != null)
                    {
                        // setIndex is 1-based. For example, with 5 rows, index 5 writes the last
                        // row and index 6 returns here. An index below 1 is not checked here; it
                        // fails on the list access below, and the catch logs it.
                        if (section.listFormulaDetails.Count < setIndex)
                        {
                            return;
                        }

                        var iIndex = setIndex;

                        // Rows are ordered by Sequence so that the index lines up with the order
                        // in which the columns were downloaded.
                        var detail = section.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList();

                        detail[iIndex - 1].ActualValue = MeteringWeight;

                        this.arrLog = new ArrayList();

                        // The log sorts the rows again to fetch the ConduitNo of the same row.
                        this.arrLog.Add(strScaleType + "称量记录  " + section.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[iIndex - 1].ConduitNo + " " + MeteringWeight.ToString());

                        global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 获取PLC 值

        #endregion 数据上传讯号 ON

        #region 获取数据上传通知 ON

        /// <summary>
        /// 获取数据上传交握 PLC ON
        /// </summary>
        private void UpLoadDeviceRun()
        {
            try
            {
                // Same null guard as DownloadDeviceRun; the handshake completion leads to
                // UpLoadOFF.
                if (this.RNUpLoadDevice != null)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("获取PLC 交握OFF");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.RNUpLoadDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs when the upload handshake action finishes and starts resetting the two upload
        /// interaction points.
        /// </summary>
        private void RNUpLoadDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                this.arrLog = new ArrayList();

                this.arrLog.Add("获取PLC 交握OFF Complete");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                this.UpLoadOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 获取数据上传通知 ON

        #region 数据上传讯号 OFF

        /// <summary>
        /// 数据上传讯号 OFF
        /// </summary>
        private void UpLoadOFF()
        {
            try
            {
                // Mirror of UpLoadON that writes "0" to INUpLoad and UpLoadComplete, with the same
                // 10 s wait on isUpLoadOFF and a resend on timeout.
                this.isUpLoadOFF = false;

                Device UpLoadDevice1 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.INUpLoad).FirstOrDefault();

                Device UpLoadDevice2 = this.deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.UpLoadComplete).FirstOrDefault();

                ((FatekProtocolYH)this.FpUpLoadOFF).WriteMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteMixedData,
                    new string[,] { { UpLoadDevice1.IO_Address, "0" }, { UpLoadDevice2.IO_Address, "0" } });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isUpLoadOFF)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isUpLoadOFF)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.UpLoadOFF();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpUpLoadOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.isUpLoadOFF = true;

                // The metered section moves from Metering to Discharge only after the upload
                // points have been reset. MNDischargeStart_DeviceActionComplete later looks for a
                // section in exactly that state.
                var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                 where ft.FormulaType == this.deviceParam.ScaleType
                                 select ft).FirstOrDefault();

                if (scaleType != null)
                {
                    var section = (from sms in scaleType.listSectionFormulas
                                   where sms.meteringState == MeteringState.Metering
                                   select sms).FirstOrDefault();

                    if (section != null)
                    {
                        section.meteringState = MeteringState.Discharge;
                    }
                    else
                    {
                    }
                }
                else
                {
                }

                this.arrLog = new ArrayList();

                foreach (var Dev in pointValue.Keys)
                {
                    this.arrLog.Add(this.deviceParam.StationName + "数据上传  " + Dev + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[Dev]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.DetaiFileReadme, this.deviceParam.ScaleType);

                this.arrLog.Add("数据上传信号 OFF 成功");

                this.arrLog.Add("计量完成，数据上传完成，执行磅秤排料判断");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // 判断排料是否为排完状态
                if (this.DischargeCheck != null)
                {
                    // Hands control to outer code, which decides whether discharge may begin. The
                    // discharge handshake itself starts only after outer code calls DischargeFlag
                    // and its write is acknowledged.
                    this.DischargeCheck(this.deviceParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 数据上传讯号 OFF

        #region 启动计量

        /// <summary>
        /// 启动计量
        /// </summary>
        private void MeteringRun()
        {
            try
            {
                // Reached only from FpMeteringFlag_WriteSeriesDataComplete, so metering starts
                // only after the metering flag write has been acknowledged.
                if (this.MNMeteringStart != null)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("启动开始计量讯号已启动");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    this.MNMeteringStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Runs when the metering-start handshake finishes. Its only follow-up is the
        /// MeteringRunComplete event.
        /// </summary>
        private void MNMeteringStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                this.arrLog = new ArrayList();

                this.arrLog.Add("启动开始计量讯号成功");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                if (this.MeteringRunComplete != null)
                {
                    this.MeteringRunComplete(this.deviceParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 启动计量

        #region 排料动作

        /// <summary>
        /// 启动排料
        /// </summary>
        private void DischargeRun()
        {
            try
            {
                if (this.MNDischargeStart != null)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("排料讯号开始执行");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    // DischargeStart can veto the discharge. With no subscriber the handshake
                    // runs; otherwise it runs only if the delegate returns true. When several
                    // handlers are attached, C# returns the value of the last one invoked.
                    var ee = true;

                    if (this.DischargeStart != null)
                    {
                        ee = this.DischargeStart(this.deviceParam.ScaleType);
                    }

                    // When vetoed, no handshake is started, so neither
                    // MNDischargeStart_DeviceActionComplete nor any of the events it raises
                    // follow.
                    if (ee)
                    {
                        this.MNDischargeStart.DeviceAction();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void MNDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                this.arrLog = new ArrayList();

                // Finds the section that FpUpLoadOFF_WriteMixedDataComplete moved to Discharge.
                var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                 where ft.FormulaType == this.deviceParam.ScaleType
                                 select ft).FirstOrDefault();

                if (scaleType != null)
                {
                    var section = (from sms in scaleType.listSectionFormulas
                                   where sms.meteringState == MeteringState.Discharge
                                   select sms).FirstOrDefault();

                    // With no section in Discharge, the records and per-section events are
                    // skipped, but the log line and DischargeRunComplete below still fire.
                    if (section != null)
                    {
                        // 检测中间桶：中间桶排料完成不用检测、多段自动上料：中间桶排料完成不用检测
                        if (AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineType == "2" || AutoWeighingSystem.Business.Common.SystemClass.SystemSetting.MachineType == "3")
                        {
                            this.arrLog.Add("多段中间桶校磅");

                            section.meteringState = MeteringState.MiddleChecking;
                        }
                        else
                        {
                            this.arrLog.Add("单段排料完成");
                            // Any other MachineType value ends the section here with
                            // DischargeComplete, and no middle-bucket check follows.
                            section.meteringState = MeteringState.DischargeComplete;
                        }

                        // 生成本次排料称量记录
                        var detailsWithWeighingValue = section.listFormulaDetails;

                        // One record is made per row with a positive ActualValue. Rows never read
                        // back, or read as zero, are left out, so the list may be empty;
                        // ScaleWeighingRecord is raised with it even then.
                        var listWeighingRecordModel = new List<WeighingRecordModel>();

                        foreach (FormulaDetail detail in detailsWithWeighingValue)
                        {
                            if (detail.ActualValue > 0)
                            {
                                var fd = new WeighingRecordModel();

                                fd.WorkOrderNo = detail.WorkOrderNo;

                                fd.WeighingValue = detail.ActualValue;

                                // AreaNo is shifted by one in the record. For example, AreaNo 0 on
                                // the row becomes AreaNo 1 in the record.
                                fd.AreaNo = detail.AreaNo + 1;

                                // Batch is taken from the work order at the moment the discharge
                                // completes, not from the row.
                                fd.Batch = this.CurrentWorkOrder.CurrentBatch;

                                fd.BucketNo = detail.BarrelNo;

                                fd.ChannelNo = detail.ConduitNoSort;

                                fd.MaterialNo = detail.MaterialNo;

                                fd.ScaleNo = this.deviceParam.ScaleType;

                                // StepNo is the section number, so records from different sections
                                // of one batch stay apart.
                                fd.StepNo = section.Section;

                                listWeighingRecordModel.Add(fd);
                            }
                        }

                        // 单段称量完成
                        if (this.ScaleWeighingRecord != null)
                        {
                            // The records are handed over before DischargeComplete, so subscribers
                            // have them when they hear that the section is done.
                            this.ScaleWeighingRecord(listWeighingRecordModel);
                        }

                        // 通知上层，本段排料完成
                        if (this.DischargeComplete != null)
                        {
                            this.DischargeComplete(this.deviceParam.ScaleType);
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }

                this.arrLog.Add("排料讯号执行完成");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                if (this.DischargeRunComplete != null)
                {
                    // Raised after every discharge handshake, with or without a matching section.
                    this.DischargeRunComplete(this.deviceParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 排料动作

        #region 中间桶排料动作

        /// <summary>
        /// 中间桶排料启动
        /// </summary>
        public void MiddleDischargeRun()
        {
            try
            {
                // Public entry for the middle-bucket discharge. Unlike DischargeStart,
                // MiddleDischargeStart returns nothing and cannot stop the handshake, which starts
                // right after the event.
                if (this.MNMiddleDischargeStart != null)
                {
                    this.arrLog = new ArrayList();

                    this.arrLog.Add("中间桶排料启动");

                    global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                    if (this.MiddleDischargeStart != null)
                    {
                        this.MiddleDischargeStart(this.deviceParam.ScaleType);
                    }

                    this.MNMiddleDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void MNMiddleDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                // 获取当前工单称量计划

                var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                 where ft.FormulaType == this.deviceParam.ScaleType
                                 select ft).FirstOrDefault();

                if (scaleType != null)
                {
                    // Accepts a section in MiddleDischarge, which the check-weigh handler sets, or
                    // in MoreSectionDischargeWait, which this class never sets itself. The first
                    // match in list order moves to MiddleDischargeComplete. With neither state
                    // present, nothing is logged or raised.
                    var section = (from sms in scaleType.listSectionFormulas
                                   where sms.meteringState == MeteringState.MiddleDischarge || sms.meteringState == MeteringState.MoreSectionDischargeWait
                                   select sms).FirstOrDefault();

                    if (section != null)
                    {
                        section.meteringState = MeteringState.MiddleDischargeComplete;

                        this.arrLog = new ArrayList();

                        this.arrLog.Add("中间桶排料完成");

                        global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                        // 通知中间桶排料完成
                        if (this.MiddleDischargeComplete != null)
                        {
                            this.MiddleDischargeComplete(this.deviceParam.ScaleType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 中间桶排料动作

        #region 检重

        /// <summary>
        /// 获取检重秤值极限
        /// </summary>
        public void CheckWeighing()
        {
            try
            {
                // Public entry for the middle-bucket check weigh. It reads the two OtherParameter
                // points named by MiddleScaleValue and MiddleTolerance in one mixed read, waits up
                // to 10 s on isCheckWeighing, and resends the read from a BackgroundWorker on
                // timeout.
                this.isCheckWeighing = false;

                // 中间桶秤值
                Device middleScale = deviceService.listGroups.Where(g => g.Name == "OtherParameter").
                    ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.MiddleScaleValue).FirstOrDefault();

                // 中间桶设定值的公差
                Device middleTolerance = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.MiddleTolerance).FirstOrDefault();

                ((FatekProtocolYH)this.FpCheckWeighing).ReadMixedData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.ReadMixedData,
                new string[] { middleScale.IO_Address, middleTolerance.IO_Address });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isCheckWeighing)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isCheckWeighing)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.CheckWeighing();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpCheckWeighing_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The same two devices are looked up again to tell the returned addresses apart.
                // isCheckWeighing is set only after both lookups succeed; if either throws, the
                // waiting CheckWeighing runs out its 10 s and reads again.
                Device middleScale = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().
                    FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.MiddleScaleValue).FirstOrDefault();

                Device middleTolerance = deviceService.listGroups.Where(g => g.Name == "OtherParameter").ToList().
                    FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.MiddleTolerance).FirstOrDefault();

                this.isCheckWeighing = true;

                decimal MiddleScale = 0;

                decimal MiddleTolerance = 0;

                this.arrLog = new ArrayList();

                // Values are converted and divided by 100, as elsewhere; for example, a reading
                // that Convert16To10 turns into 5230 gives 52.30. A point missing from the reply
                // leaves its value at 0.
                foreach (var Dev in pointValue.Keys)
                {
                    if (Dev == middleScale.IO_Address)
                    {
                        MiddleScale = decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[Dev]).ToString()) / (decimal)100;
                    }
                    else if (Dev == middleTolerance.IO_Address)
                    {
                        MiddleTolerance = decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[Dev]).ToString()) / (decimal)100;
                    }
                }

                this.arrLog.Add("秤值和允差值获取成功");
                this.arrLog.Add("中间桶值:" + MiddleScale);
                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.ScaleDetail, this.deviceParam.ScaleType);

                var scaleType = (from ft in this.CurrentWorkOrder.listScaleFormulas
                                 where ft.FormulaType == this.deviceParam.ScaleType
                                 select ft).FirstOrDefault();

                if (scaleType != null)
                {
                    // Only a section in MiddleChecking takes part; that state is set in
                    // MNDischargeStart_DeviceActionComplete for MachineType 2 or 3. The section
                    // moves to MiddleDischarge so that the middle-bucket discharge completion can
                    // find it.
                    var section = (from sms in scaleType.listSectionFormulas
                                   where sms.meteringState == MeteringState.MiddleChecking
                                   select sms).FirstOrDefault();

                    if (section != null)
                    {
                        section.meteringState = MeteringState.MiddleDischarge;

                        // If any section of this scale is still waiting for download, the metering
                        // flag is written with "1", and its acknowledgement starts the next
                        // metering. This handler blocks here until that write is acknowledged or
                        // 10 s pass, before the middle-bucket events below are raised.
                        if (scaleType.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                        {
                            this.arrLog = new ArrayList();

                            this.arrLog.Add("存在下一段要计量的数据，写入计量旗标");

                            global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                            this.MeteringFlag("1");
                        }

                        if (this.MiddleDischargeCheck != null)
                        {
                            this.MiddleDischargeCheck(this.deviceParam.ScaleType);
                        }

                        if (this.MiddleCheckComplete != null)
                        {
                            try
                            {
                                // The recheck record compares three totals for the section. For
                                // example, rows with Weight 10 and 5 and ActualValue 9.98 and 5.01
                                // give SettingValue 15 and WeighingValue 14.99, and
                                // RecheckingValue is the middle-bucket reading. ScaleNo needs a
                                // numeric ScaleType; a parse failure is logged by the inner catch
                                // and does not stop the OK log below.
                                this.MiddleCheckComplete(deviceParam.ScaleType, new WeighingRecheckRecordModel()
                                {
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                    Batch = CurrentWorkOrder.CurrentBatch,
                                    ScaleNo = int.Parse(deviceParam.ScaleType),
                                    StepNo = section.Section,
                                    SettingValue = section.listFormulaDetails.Sum(w => w.Weight),
                                    WeighingValue = section.listFormulaDetails.Sum(w => w.ActualValue),
                                    RecheckingValue = MiddleScale
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                            }
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }

                // Logged whenever the reply was parsed, even when no section was in
                // MiddleChecking.
                this.arrLog = new ArrayList();

                this.arrLog.Add("检重OK");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 检重

        #region 写入计量旗标

        public void MeteringFlag(string strValue)
        {
            try
            {
                // Public entry that writes strValue as the single value at the SignalFlag device
                // named by MeteringFlag. It uses the same 10 s wait, on isMeteringFlag, and a
                // retry resends the same strValue.
                this.isMeteringFlag = false;
                var devMeteringFlag = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.MeteringFlag).FirstOrDefault();

                ((FatekProtocolYH)this.FpMeteringFlag).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData,
                devMeteringFlag.IO_Address, new string[] { strValue });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isMeteringFlag)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isMeteringFlag)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.MeteringFlag(strValue);
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpMeteringFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.isMeteringFlag = true;

                this.arrLog = new ArrayList();

                // The log text names value 1 whatever strValue was written.
                this.arrLog.Add("Write 计量旗标 1(通知PLC下载新的配方) 写入成功");

                this.arrLog.Add("启动开始计量讯号");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // Subscribers hear of the flag write before MeteringRun begins the metering-start
                // handshake.
                if (this.MeteringFlagComplete != null)
                {
                    this.MeteringFlagComplete(this.deviceParam.ScaleType);
                }
                this.MeteringRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 写入计量旗标

        #region 开始排料信号

        /// <summary>
        /// 排料旗标
        /// </summary>
        public void DischargeFlag(string strValue)
        {
            try
            {
                // Public mirror of MeteringFlag for the SignalFlag device named by DischargeFlag,
                // waiting on isDischargeFlag. Its acknowledgement is the only path into
                // DischargeRun.
                this.isDischargeFlag = false;

                var devDischargeFlag = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == this.deviceParam.DischargeFlag).FirstOrDefault();

                ((FatekProtocolYH)this.FpDischargeFlag).WriteSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.WriteSeriesData,
                devDischargeFlag.IO_Address, new string[] { strValue });

                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isDischargeFlag)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isDischargeFlag)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.DischargeFlag(strValue);
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpDischargeFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // 工控机写入PLC 排料旗标 1 ,通知PLC 可以开始排料动作
                this.isDischargeFlag = true;

                this.arrLog = new ArrayList();

                this.arrLog.Add("排料旗标通知成功");

                this.arrLog.Add("排料交握讯号启动");

                global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);

                // 旗标写入完毕
                if (this.DischargeFlagComplete != null)
                {
                    // DischargeFlagComplete is raised before DischargeRun, and therefore before
                    // DischargeStart gets its chance to veto the discharge.
                    this.DischargeFlagComplete(this.deviceParam.ScaleType);
                }

                this.DischargeRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 开始排料信号

        #region 获取PLC 管道称量值

        /// <summary>
        /// 获取PLC 管道称量值
        /// </summary>
        public void GetConduitWeighingValue()
        {
            try
            {
                // Reads one conduit weight per call, for the record at the head of the queue. The
                // record stays queued until the reply arrives.
                if (this.listWeighingRecordModels.Count > 0)
                {
                    this.isConduitWeighing = false;

                    // The device is found by formatting MeasurementIndex with two digits to match
                    // the "01" to "12" titles; for example, MeasurementIndex 7 looks for title
                    // "07".
                    var device = deviceService.listGroups.Where(g => g.Name == deviceParam.GetWeighing).FirstOrDefault().listDevices.
                             Where(t => t.Title == this.listWeighingRecordModels.Peek().MeasurementIndex.ToString("00")).FirstOrDefault();

                    if (device != null)
                    {
                        ((FatekProtocolYH)this.FpConduitWeighingValue).ReadSeriesData(this.deviceService.IP, int.Parse(this.deviceService.Port), this.deviceService.StationNo, CommandCode.ReadSeriesData,
                            device.IO_Address, 1);
                    }
                    else
                    {
                        // A missing device, or an empty queue, sets the flag at once, so the wait
                        // below ends on its first check and no retry is scheduled. The head record
                        // is not removed in that case, so the next call peeks at it again.
                        this.isConduitWeighing = true;
                    }
                }
                else
                {
                    this.isConduitWeighing = true;
                }

                // Otherwise waits up to 10 s for the read; a timeout reads the same head record
                // again from a BackgroundWorker.
                using (var wait = new System.Threading.Tasks.Task(() =>
                {
                    for (int st = 0; st * 100 < 10000; st++)
                    {
                        if (this.isConduitWeighing)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                }))
                {
                    wait.Start();

                    wait.Wait();

                    wait.Dispose();
                }

                if (!this.isConduitWeighing)
                {
                    using (var worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            this.GetConduitWeighingValue();
                        };

                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };

                        worker.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpConduitWeighingValue_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The flag is set first so that the wait ends even if the parse below fails.
                this.isConduitWeighing = true;

                // Only the first returned value is used, since the read asks for a single word,
                // and the record removed is the current head of the queue.
                if (pointValue.Keys.Count > 0)
                {
                    if (this.listWeighingRecordModels.Count > 0)
                    {
                        WeighingRecordModel recordModel = this.listWeighingRecordModels.Dequeue();

                        // The weight is stored in hundredths as elsewhere: a value that
                        // Convert16To10 turns into 860 sets WeighingValue to 8.60 before
                        // ScaleWeighingRecordBarcode is raised with the record.
                        recordModel.WeighingValue = decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / (decimal)100;

                        if (this.ScaleWeighingRecordBarcode != null)
                        {
                            this.ScaleWeighingRecordBarcode(recordModel);
                        }

                        this.arrLog = new ArrayList();

                        this.arrLog.Add("管道获取值:" + decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / (decimal)100);

                        global::Common.Log.GetIns().WriteReadmeLog(this.arrLog, Log.LogType.Run, this.deviceParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #endregion 获取PLC 管道称量值

        #endregion 上传数据

        #region 释放

        /// <summary>
        /// 复归所有等待状态并重置交握装置
        /// </summary>
        public void Dispose()
        {
            // Setting every wait flag to true makes any wait loop still polling exit on its next
            // 100 ms check and skip its retry, because each retry runs only while its flag is
            // still false.
            this.isCheckWeighing = true;

            this.isConduitWeighing = true;

            this.isDownload = true;

            this.isDownloadOFF = true;

            this.isDischargeFlag = true;

            this.isDownloadON = true;

            this.isMeteringFlag = true;

            this.isUpLoadOFF = true;

            this.isUpLoadON = true;

            this.isWeighingComplete = true;

            // Each handshake object is then reset through InitLoad. These calls sit outside any
            // try block and require the four-argument constructor to have run.
            this.RNDownloadDevice.InitLoad();

            this.RNUpLoadDevice.InitLoad();

            this.MNMeteringStart.InitLoad();

            this.MNDischargeStart.InitLoad();

            this.MNMiddleDischargeStart.InitLoad();
        }

        #endregion 释放

        #region 中间桶排料完成

        /// <summary>
        /// 中间桶排料完成
        /// </summary>
        public delegate void MiddleDischargeCompleteEventArgs(string ScaleType);

        /// <summary>
        /// 检重判断开始
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void MiddleDischargeCheckEventArgs(string ScaleType);

        /// <summary>
        /// 启动排料开始
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate bool DischargeStartEventArgs(string ScaleType);

        /// <summary>
        /// 中间桶排料启动
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void MiddleDischargeStartEventArgs(string ScaleType);

        /// <summary>
        /// 排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void DischargeCompleteEventArgs(string ScaleType);

        /// <summary>
        /// 确定常规配方(有效)排完(立即换新卡)
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void DischargeCheckEventArgs(string ScaleType);

        /// <summary>
        /// 单段称量记录
        /// </summary>
        /// <param name="listWeighingRecordModels"></param>
        public delegate void WeighingRecordEventArgs(List<WeighingRecordModel> listWeighingRecordModels);

        /// <summary>
        /// 生成分批次的称量记录 delegate
        /// </summary>
        /// <param name="weighingRecordModel"></param>
        public delegate void WeighingRecordBarcodeEventArgs(WeighingRecordModel weighingRecordModel);

        /// <summary>
        /// 启动检重
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void DataUploadRunEventArgs(string ScaleType);

        /// <summary>
        /// 写入计量旗标 delegate
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void MeteringFlagCompleteEventArgs(string ScaleType);

        /// <summary>
        /// 排料通知完成 delegate
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void DischargeRunCompleteEventArgs(string ScaleType);

        /// <summary>
        /// 排料旗标通知完成
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void DischargeFlagCompleteEventArgs(string ScaleType);

        /// <summary>
        /// 中间桶检重 delegate
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="weighingRecheckRecordModel">检重记录</param>
        public delegate void MiddleCheckEventArgs(string ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel);

        #endregion 中间桶排料完成
    }
}
