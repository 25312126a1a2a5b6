/*
 * Drives one rubber weighing scale through its PLC handshakes. For each material it writes the set
 * value, drop and tolerances to the PLC, starts metering, and reads the weighed result back. It
 * raises weighing records, then runs discharge and middle-bucket discharge. Almost every step is a
 * write whose completion callback starts the next step, so control passes from handler to handler
 * instead of through one method. Each write blocks its caller for up to about 10 s on a bool flag
 * that its completion handler sets, and repeats itself on a BackgroundWorker while the flag stays
 * false. Section and material progress lives in listRubberSectionFormulaModels, whose
 * MeteringState values decide most branches.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using CustomControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO.Ports;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;

namespace AutoWeighingSystem.Business.StationUI.ScaleStation
{
    /// <summary>
    /// RubberScale.xaml 的互動邏輯
    /// </summary>
    public partial class RubberScale : UserControl, IDisposable
    {
        #region 自定义委托
        /// <summary>
        /// Handler signatures for the events below. Despite the EventArgs suffix, each is a
        /// delegate type. The ones with parameters carry a scale type string, a list of weighing
        /// records, or a single weighing record.
        /// </summary>
        public delegate void DischargeCompleteEventArgs();
        public delegate void DischargeCheckEventArgs();
        public delegate void RubberClearEventArgs();
        public delegate void MiddleDischargeStartEventArgs(string ScaleType);
        public delegate void MiddleDischargeCompleteEventArgs(string ScaleType);
        public delegate void WeighingRecordEventArgs(List<WeighingRecordModel> listWeighingRecordModels);
        public delegate void WeighingRecordBarcodeEventArgs(WeighingRecordModel weighingRecordModel);
        public delegate void UpdateRubberListEventArgs();
        #endregion
        #region 事件
        /// <summary>
        /// 排料完成事件
        /// </summary>
        public event DischargeCompleteEventArgs DischargeComplete;
        /// <summary>
        /// 排料开始事件
        /// </summary>
        public event DischargeCheckEventArgs DischargeCheck;
        /// <summary>
        /// 胶料区清空事件
        /// </summary>
        public event RubberClearEventArgs RubberClear;
        /// <summary>
        /// 中间桶排料开始事件
        /// </summary>
        public event MiddleDischargeStartEventArgs MiddleDischargeStart;
        /// <summary>
        /// 中间桶排料完成事件
        /// </summary>
        public event MiddleDischargeCompleteEventArgs MiddleDischargeComplete;
        /// <summary>
        /// 称量记录
        /// </summary>
        public event WeighingRecordEventArgs ScaleWeighingRecord;
        /// <summary>
        /// 条码称量计量记录
        /// </summary>
        public event WeighingRecordBarcodeEventArgs ScaleWeighingRecordBarcode;

        /// <summary>
        /// Raised only by RestartRubberMetering, when no section is in Metering or DownloadFormula
        /// and the published rubber batch is behind the work order's batch. The code right after it
        /// expects handlers to have put a section into DownloadFormula in the shared list.
        /// </summary>
        public event UpdateRubberListEventArgs UpdateRubberList;
        #endregion

        /// <summary>
        /// 设备参数
        /// </summary>
        private DeviceParam deviceParam = null;
        /// <summary>
        /// 设备访问
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService;
        /// <summary>
        /// 工单
        /// </summary>
        private WorkOrder CurrentWorkOrder = new WorkOrder();
        /// <summary>
        /// Watches this station's DownloadSignal and DownloadHandshake points together. Its change
        /// handler only writes log lines.
        /// </summary>
        private AutoWeighingSystem.Business.Common.Device.ReadMoreMonitor RMMDownload;
        /// <summary>
        /// Writes the INDownLoad and DownLoadComplete points to 1 in one mixed write. Its
        /// completion sets isDownloadON.
        /// </summary>
        private DeviceService.FatekProtocol FpDownloadON;
        /// <summary>
        /// These five writers (metering flag, set value, drop, upper and lower tolerance) are used
        /// when DownloadFormula runs with isRunOrEnd true. They share one completion handler, which
        /// ends by starting metering.
        /// </summary>
        private DeviceService.FatekProtocol FpDownloadFpMeteringFlag;
        private DeviceService.FatekProtocol FpDownloadSetValue;
        private DeviceService.FatekProtocol FpDownloadDrop;
        private DeviceService.FatekProtocol FpDownloadOverproofUp;
        private DeviceService.FatekProtocol FpDownloadOverproofDown;
        /// <summary>
        /// Writes the same two download points back to 0 once the download handshake has been
        /// released.
        /// </summary>
        private DeviceService.FatekProtocol FpDownloadOFF;
        /// <summary>
        /// Holds one entry per formula point written by DownloadFormula. An entry is flagged when
        /// its write completes, and the download counts as finished when no entry is left
        /// unflagged.
        /// </summary>
        List<FormulaSetComplete> listFormula;
        /// <summary>
        /// The Interaction device whose title equals DownloadHandshake, wrapped by
        /// RNDownloadDevice.
        /// </summary>
        private Device DownloadDevice;
        private AutoWeighingSystem.Business.Common.Device.ReceiveNotify RNDownloadDevice;
        /// <summary>
        /// Twins of the five formula writers, used when isRunOrEnd is false. Their completion
        /// handler finishes the upload handshake instead of starting metering, which is how the
        /// next material of a section is loaded mid-cycle.
        /// </summary>
        private DeviceService.FatekProtocol FpDownloadFpMeteringFlag_Next;
        private DeviceService.FatekProtocol FpDownloadSetValue_Next;
        private DeviceService.FatekProtocol FpDownloadDrop_Next;
        private DeviceService.FatekProtocol FpDownloadOverproofUp_Next;
        private DeviceService.FatekProtocol FpDownloadOverproofDown_Next;

        /// <summary>
        /// Writes the metering flag after a result read. Its completion sets isMeteringFlag and
        /// releases the upload handshake.
        /// </summary>
        private DeviceService.FatekProtocol FpMeteringFlag;
        /// <summary>
        /// Writes the same metering flag point on the reset path. It has its own writer so that its
        /// completion continues the reset handshake instead of the normal one.
        /// </summary>
        private DeviceService.FatekProtocol FpMeteringResetFlag;


        /// <summary>
        /// Watches UploadSignal and UploadHandshake. When both read 1, the result upload starts.
        /// </summary>
        private AutoWeighingSystem.Business.Common.Device.ReadMoreMonitor RMMUpLoad;
        /// <summary>
        /// ON and OFF writers for the INUpLoad and UpLoadComplete points, plus FpUpLoad, a reader
        /// that fetches the weighed values.
        /// </summary>
        private DeviceService.FatekProtocol FpUpLoadON;
        private DeviceService.FatekProtocol FpUpLoad;
        private DeviceService.FatekProtocol FpUpLoadOFF;
        /// <summary>
        /// RNUpLoadDevice and RNUpLoadResetDevice both wrap the device found by the UploadHandshake
        /// title. The normal path and the reset path therefore release the same handshake point.
        /// </summary>
        private Device UpLoadDevice;
        private AutoWeighingSystem.Business.Common.Device.ReceiveNotify RNUpLoadDevice;

        /// <summary>
        /// Separate ON and OFF writers for the reset path. Their completions lead into
        /// MeteringResetFlag and the reset handshake rather than into reading results.
        /// </summary>
        private DeviceService.FatekProtocol FpUpLoadResetON;
        private DeviceService.FatekProtocol FpUpLoadResetOFF;
        private Device UpLoadResetDevice;
        private AutoWeighingSystem.Business.Common.Device.ReceiveNotify RNUpLoadResetDevice;

        /// <summary>
        /// Each MasterNotify here is built over a whole group named by a station parameter:
        /// metering start, discharge start and middle-bucket discharge start.
        /// </summary>
        private Group MeteringStartGroup;
        private AutoWeighingSystem.Business.Common.Device.MasterNotify MNMeteringStart;
        private Group DischargeStartGroup;
        private AutoWeighingSystem.Business.Common.Device.MasterNotify MNDischargeStart;
        private Group MiddleDischargeStartGroup;
        private AutoWeighingSystem.Business.Common.Device.MasterNotify MNMiddleDischargeStart;

        /// <summary>
        /// Writes 0 into every point of the RubberReset group. It is used by the one-key reset when
        /// the PLC switches to manual.
        /// </summary>
        private AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceWrite MDRRubberReset;
        /// <summary>
        /// Laser devices from the Interaction group for discharge and for middle-bucket discharge.
        /// The completion of each notifier fires the matching discharge group.
        /// </summary>
        private Device DischargeLaserDevice;
        private AutoWeighingSystem.Business.Common.Device.ReceiveNotify RNDischargeLaserDevice;
        private Device MiddleDischargeLaserDevice;
        private AutoWeighingSystem.Business.Common.Device.ReceiveNotify RNMiddleDischargeLaserDevice;

        /// <summary>
        /// 胶料分段配方
        /// </summary>
        private List<SectionFormula> listRubberSectionFormulaModels = new List<SectionFormula>();

        #region Scale
        /// <summary>
        /// Single-point monitors for the fixed RubberPLCMANUAL and RubberPLCAUTO point names of
        /// this station.
        /// </summary>
        private ReadMonitor RMPLCManual;
        private ReadMonitor RMPLCAuto;
        B_MaterialBarcode bMaterialBarcode = new B_MaterialBarcode();
        B_WeighingRecord bWeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// Writes the PLCAuto device of the Interaction group from AutoManualWrite.
        /// </summary>
        private DeviceService.FatekProtocol FpAutoManual;
        /// <summary>
        /// Writes the scan flag: "0" after an accepted scan, "1" for a scan that is not accepted.
        /// </summary>
        private DeviceService.FatekProtocol FpScanBarcodeFlag;
        /// <summary>
        /// Group named by RubberScanBarcodeStart. MNScanBarcodeStart fires it after every completed
        /// scan-flag write.
        /// </summary>
        Group ScanBarcodeStartGroup;
        MasterNotify MNScanBarcodeStart;
        /// <summary>
        /// One log buffer shared by every handler. Most log batches first replace it with a new
        /// ArrayList.
        /// </summary>
        ArrayList arrLog;
        #endregion
        /// <summary>
        /// Loads only the XAML. No device field is set and no handler is wired.
        /// </summary>
        public RubberScale()
        {
            InitializeComponent();
        }

        public RubberScale(DeviceParam deviceParam, AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService, WorkOrder CurrentWorkOrder, List<SectionFormula> listRubberSectionFormulaModels)
        {
            // Wires every monitor, PLC writer and notifier to its handler in one pass. Group and
            // device lookups use FirstOrDefault, so a missing Interaction or RubberReset group
            // throws where its listDevices is read. The outer catch logs that exception, and every
            // field assigned after that point stays null.
            try
            {
                InitializeComponent();
                this.deviceService = deviceService;
                this.deviceParam = deviceParam;
                this.CurrentWorkOrder = CurrentWorkOrder;
                // The section list is kept by reference, so every state change made here
                // (Metering, Discharge, MiddleDischarge, removal) is seen by whoever passed it in,
                // and their changes are seen here.
                this.listRubberSectionFormulaModels = listRubberSectionFormulaModels;

                // Both download points are watched together, so RMMDownload_DeviceChange receives
                // their current values as one dictionary.
                RMMDownload = new ReadMoreMonitor(deviceParam.StationName, new string[] { deviceParam.DownloadSignal, deviceParam.DownloadHandshake });
                RMMDownload.DeviceChange += RMMDownload_DeviceChange;
                // Only the ON and OFF writers report mixed-data completion. The formula writers
                // below report series-data completion.
                FpDownloadON = new DeviceService.FatekProtocol();
                FpDownloadON.WriteMixedDataComplete += FpDownloadON_WriteMixedDataComplete;
                FpDownloadOFF = new DeviceService.FatekProtocol();
                FpDownloadOFF.WriteMixedDataComplete += FpDownloadOFF_WriteMixedDataComplete;

                // The five first-material writers share FpDownload_WriteSeriesDataComplete. That
                // handler tells them apart by the first address in the returned dictionary.
                FpDownloadSetValue = new DeviceService.FatekProtocol();
                FpDownloadSetValue.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
                FpDownloadDrop = new DeviceService.FatekProtocol();
                FpDownloadDrop.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
                FpDownloadOverproofUp = new DeviceService.FatekProtocol();
                FpDownloadOverproofUp.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
                FpDownloadOverproofDown = new DeviceService.FatekProtocol();
                FpDownloadOverproofDown.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
                FpDownloadFpMeteringFlag = new DeviceService.FatekProtocol();
                FpDownloadFpMeteringFlag.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
                // listFormula starts empty. DownloadFormula clears and refills it on every
                // attempt.
                listFormula = new List<FormulaSetComplete>();

                // The later-material writers share FpDownload_Next_WriteSeriesDataComplete, which
                // differs from the first-material handler only in its final step.
                FpDownloadSetValue_Next = new DeviceService.FatekProtocol();
                FpDownloadSetValue_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
                FpDownloadDrop_Next = new DeviceService.FatekProtocol();
                FpDownloadDrop_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
                FpDownloadOverproofUp_Next = new DeviceService.FatekProtocol();
                FpDownloadOverproofUp_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
                FpDownloadOverproofDown_Next = new DeviceService.FatekProtocol();
                FpDownloadOverproofDown_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
                FpDownloadFpMeteringFlag_Next = new DeviceService.FatekProtocol();
                FpDownloadFpMeteringFlag_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;

                // Lookup pattern used for every handshake and laser device: take the first group
                // named Interaction, then the device whose Title equals the station parameter.
                DownloadDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == deviceParam.DownloadHandshake).FirstOrDefault();
                RNDownloadDevice = new AutoWeighingSystem.Business.Common.Device.ReceiveNotify(DownloadDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "0");
                RNDownloadDevice.DeviceActionComplete += RNDownloadDevice_DeviceActionComplete;

                FpMeteringFlag = new DeviceService.FatekProtocol();
                FpMeteringFlag.WriteSeriesDataComplete += FpMeteringFlag_WriteSeriesDataComplete;
                FpMeteringResetFlag = new DeviceService.FatekProtocol();
                FpMeteringResetFlag.WriteSeriesDataComplete += FpMeteringResetFlag_WriteSeriesDataComplete;


                // RMMUpLoad_DeviceChange starts the result upload only when every watched point
                // reads 1.
                RMMUpLoad = new ReadMoreMonitor(this.deviceParam.StationName, new string[] { this.deviceParam.UploadSignal, this.deviceParam.UploadHandshake });
                RMMUpLoad.DeviceChange += RMMUpLoad_DeviceChange;
                FpUpLoadON = new DeviceService.FatekProtocol();
                FpUpLoadON.WriteMixedDataComplete += FpUpLoadON_WriteMixedDataComplete;
                // FpUpLoad is a reader. Its ReadMixedDataComplete handler receives the weighed
                // values requested by GetWeighing.
                FpUpLoad = new DeviceService.FatekProtocol();
                FpUpLoad.ReadMixedDataComplete += FpUpLoad_ReadMixedDataComplete;
                FpUpLoadOFF = new DeviceService.FatekProtocol();
                FpUpLoadOFF.WriteMixedDataComplete += FpUpLoadOFF_WriteMixedDataComplete;

                UpLoadDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == this.deviceParam.UploadHandshake).FirstOrDefault();
                RNUpLoadDevice = new AutoWeighingSystem.Business.Common.Device.ReceiveNotify(UpLoadDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "0");
                RNUpLoadDevice.DeviceActionComplete += RNUpLoadDevice_DeviceActionComplete;

                FpUpLoadResetON = new DeviceService.FatekProtocol();
                FpUpLoadResetON.WriteMixedDataComplete += FpUpLoadResetON_WriteMixedDataComplete;
                FpUpLoadResetOFF = new DeviceService.FatekProtocol();
                FpUpLoadResetOFF.WriteMixedDataComplete += FpUpLoadResetOFF_WriteMixedDataComplete;

                // This is the same UploadHandshake device as UpLoadDevice, looked up again for the
                // reset notifier.
                UpLoadResetDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == this.deviceParam.UploadHandshake).FirstOrDefault();
                RNUpLoadResetDevice = new AutoWeighingSystem.Business.Common.Device.ReceiveNotify(UpLoadResetDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "0");
                RNUpLoadResetDevice.DeviceActionComplete += RNUpLoadResetDevice_DeviceActionComplete;

                // MeteringStart, DischargeStart and MiddleDischargeStart name whole groups, so
                // each of these MasterNotify objects is built over a group rather than one device.
                MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == this.deviceParam.MeteringStart).FirstOrDefault();
                MNMeteringStart = new AutoWeighingSystem.Business.Common.Device.MasterNotify(MeteringStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
                MNMeteringStart.DeviceActionComplete += MNMeteringStart_DeviceActionComplete;
                DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.DischargeStart).FirstOrDefault();
                MNDischargeStart = new AutoWeighingSystem.Business.Common.Device.MasterNotify(DischargeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
                MNDischargeStart.DeviceActionComplete += MNDischargeStart_DeviceActionComplete;
                MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.MiddleDischargeStart).FirstOrDefault();
                MNMiddleDischargeStart = new AutoWeighingSystem.Business.Common.Device.MasterNotify(MiddleDischargeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
                MNMiddleDischargeStart.DeviceActionComplete += MNMiddleDischargeStart_DeviceActionComplete;

                DischargeLaserDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == this.deviceParam.Laser).FirstOrDefault();
                RNDischargeLaserDevice = new ReceiveNotify(DischargeLaserDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
                RNDischargeLaserDevice.DeviceActionComplete += RNDischargeLaserDevice_DeviceActionComplete;
                MiddleDischargeLaserDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == this.deviceParam.DeliverLaser).FirstOrDefault();
                RNMiddleDischargeLaserDevice = new ReceiveNotify(MiddleDischargeLaserDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
                RNMiddleDischargeLaserDevice.DeviceActionComplete += RNMiddleDischargeLaserDevice_DeviceActionComplete;

                // Auto and manual mode use fixed point names instead of station parameters. Both
                // handlers act only when their point reads "1".
                RMPLCAuto = new ReadMonitor(this.deviceParam.StationName, "RubberPLCAUTO");
                RMPLCAuto.DeviceChange += RMPLCAuto_DeviceChange;
                RMPLCManual = new ReadMonitor(this.deviceParam.StationName, "RubberPLCMANUAL");
                RMPLCManual.DeviceChange += RMPLCManual_DeviceChange;
                FpAutoManual = new DeviceService.FatekProtocol();
                FpAutoManual.WriteSeriesDataComplete += FpAutoManual_WriteSeriesDataComplete;

                FpScanBarcodeFlag = new DeviceService.FatekProtocol();
                FpScanBarcodeFlag.WriteSeriesDataComplete += FpScanBarcodeFlag_WriteSeriesDataComplete;
                // The scan-start group is named by RubberScanBarcodeStart. ScanBarcodeRunAction
                // fires it after the scan flag has been written.
                ScanBarcodeStartGroup = deviceService.listGroups.Where(g => g.Name == this.deviceParam.RubberScanBarcodeStart).FirstOrDefault();
                MNScanBarcodeStart = new AutoWeighingSystem.Business.Common.Device.MasterNotify(ScanBarcodeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
                MNScanBarcodeStart.DeviceActionComplete += MNScanBarcodeStart_DeviceActionComplete;
                // Scanner setup has its own try, so a bad ScanBarcodeCOM setting is logged and the
                // RubberReset writer below is still built.
                try
                {
                    string[] ScanBarcodeCOM = SystemSetting.ScanBarcodeCOM.Split(new char[] { ',' });
                    // Exactly five comma-separated fields are required; any other count leaves
                    // netBarcode unset. Fields 1 and 3 are parsed as ints, and fields 2 and 4 are
                    // parsed as ints and cast to Parity and StopBits. For example,
                    // "COM3,9600,0,8,1" gives Parity.None and StopBits.One.
                    if (ScanBarcodeCOM.Count() == 5)
                    {
                        netBarcode = new DeviceService.NetRs232(ScanBarcodeCOM[0], int.Parse(ScanBarcodeCOM[1]), (Parity)int.Parse(ScanBarcodeCOM[2]), int.Parse(ScanBarcodeCOM[3]), (StopBits)int.Parse(ScanBarcodeCOM[4]));
                        netBarcode.DataReceived += new DeviceService.NetWork.ReceiveEvent.StringDataReceivedHandler(netBarcode_DataReceived);
                        netBarcode.Open();
                    }

                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex);
                }
                // Builds one zero-filled value set per device in the RubberReset group. A device
                // of Length 3 contributes {"0","0","0"} at its IO_Address.
                List<MoreDeviceValue> listMDV = new List<MoreDeviceValue>();
                MoreDeviceValue MDV;
                foreach (Device device in deviceService.listGroups.Where(n => n.Name == "RubberReset").FirstOrDefault().listDevices)
                {
             
                        MDV = new MoreDeviceValue();
                        MDV.IO_Address = device.IO_Address;
                        MDV.DataType = device.DataType;
                        MDV.Value = new string[device.Length];
                        for (int i = 0; i < device.Length; i++)
                        {
                            MDV.Value[i] = "0";
                        }
                        listMDV.Add(MDV);
                      
                    // The writer is rebuilt on every pass of the loop, so the field ends up
                    // holding the one constructed after the last device was added. With an empty
                    // group it stays null.
                    MDRRubberReset = new AutoWeighingSystem.Business.Common.GroupDevice.MoreDeviceWrite(listMDV, deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo);
                    MDRRubberReset.DeviceActionComplete += MDRRubberReset_DeviceActionComplete;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 监控到PLC 自动
        /// </summary>
        /// <param name="PointAddress"></param>
        /// <param name="PointValue"></param>
        private void RMPLCAuto_DeviceChange(string PointAddress, string PointValue)
        {
            // Reacts to the auto-mode point turning on. It marks the rubber side as automatic and,
            // when the system is running, resumes from wherever the section list stands. Values
            // other than "1" are ignored, so the point returning to 0 changes nothing here.
            try
            {

                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                    RealTimeValue.autoRubberNotify.AutoModel = true;
                    // Outside the running state, auto mode is only recorded. RestartRubberMetering
                    // chooses between resuming the current material, promoting a queued section
                    // and asking for a new batch.
                    if (RealTimeValue.RunState == SRunEnum.运行中)
                    {
                        RestartRubberMetering();
                    }
                }

            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 监控到PLC 手动
        /// </summary>
        /// <param name="PointAddress"></param>
        /// <param name="PointValue"></param>
        private void RMPLCManual_DeviceChange(string PointAddress, string PointValue)
        {
            // Switching to manual tears down the cycle in progress. It clears the auto flag, the
            // metering alarm and the middle-discharge flag, and empties the material list on the
            // UI thread. It then ends every pending wait, zeroes the RubberReset points, and, when
            // running, tells listeners to clear the rubber area.
            try
            {
                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                    RealTimeValue.autoRubberNotify.AutoModel = false;
                    RealTimeValue.MachineAlarm.RubberMeteringProcess = false;
                    RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                    // In this class the notify list is changed only through the dispatcher.
                    // BeginInvoke queues the clear and returns at once.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        RealTimeValue.listRubberMaterialNotifys.Clear();
                    }));
                    // Dispose sets every wait flag true. Any write method blocked in its polling
                    // task then returns at its next check instead of queueing a retry.
                    Dispose();
                    RRubberResetRun();
                    if (RealTimeValue.RunState == SRunEnum.运行中)
                    {
                        if (RubberClear != null)
                        {
                            RubberClear();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// 切换手自动写入
        /// </summary>
        /// <param name="strValue"></param>
        private void AutoManualWrite(string[] strValue)
        {
            // Writes strValue as a series to the Interaction device titled PLCAuto and waits for
            // FpAutoManual_WriteSeriesDataComplete. This is the retry pattern shared by every
            // write method in this class: clear the flag, send, block on a polling task, and if
            // the flag is still false, call itself again on a BackgroundWorker.
            try
            {
                isAutoManual = false;
                Device FpDOWrite = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PLCAuto").FirstOrDefault();
                FpAutoManual.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, FpDOWrite.IO_Address, strValue);
                // The task polls every 100 ms while RS * 100 < 10000. RS runs from 0 to 99, so the
                // wait lasts about 100 x 100 ms = 10 s. task.Wait blocks the calling thread for
                // that whole time unless the flag turns true first.
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isAutoManual)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // A timeout re-sends the same value on a worker thread, so retries repeat about
                // every 10 s until the completion arrives or Dispose forces the flag true. The
                // caller is not told about the retry; this method returns as soon as the worker is
                // queued.
                if (!isAutoManual)
                {
                    try
                    {
                        using (BackgroundWorker worker = new BackgroundWorker())
                        {
                            worker.DoWork += (send, args) =>
                            {
                                AutoManualWrite(strValue);
                            };
                            worker.RunWorkerCompleted += (send, args) =>
                            {
                                worker.Dispose();
                            };
                            worker.RunWorkerAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }


        /// <summary>
        /// PLC手自动写完成
        /// </summary>
        private void FpAutoManual_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Completion for the auto/manual write. Setting the flag releases the polling task in
            // AutoManualWrite.
            try
            {
                isAutoManual = true;
                arrLog = new ArrayList();
                arrLog.Add("手自动切换完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        #region 下载配方 
        /// <summary>
        /// 变化下载配方序列
        /// </summary>
        /// <param name="DeviceValue"></param>
        private void RMMDownload_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            // Logs every change of the download signal and handshake points to both the PLC log
            // and the WITHALL log. When all watched points read "1" it logs a start message; it
            // triggers no write from here.
            try
            {
                arrLog = new ArrayList();
                foreach (string key in DeviceValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 配方下载讯号  " + key + " " + DeviceValue[key]);
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);

                // This is true when every value equals "1". With {signal:"1", handshake:"0"}, one
                // of two values matches and only the first log runs. An empty dictionary would
                // count 0 == 0 and match.
                if (DeviceValue.Where(pair => DeviceValue[pair.Key] == "1").Count() == DeviceValue.Count)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("开始写入下载配方讯号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 下载配方 ON
        /// </summary>
        private void DownloadON()
        {
            // Raises INDownLoad and DownLoadComplete to 1 in one mixed bit write, then waits on
            // isDownloadON. FpDownloadON_WriteMixedDataComplete sets the flag, and a timeout
            // repeats the write about every 10 s.
            try
            {
                isDownloadON = false;
                // Both devices come from the Interaction group by title. A title with no device
                // gives null here, and the exception raised when its IO_Address is read is logged
                // with no retry.
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INDownLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.DownLoadComplete).FirstOrDefault();
                FpDownloadON.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "1" }, { FpRUMeteringFLAGDeivce.IO_Address, "1" } });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isDownloadON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // On timeout the same two writes are sent again from a worker thread.
                if (!isDownloadON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            DownloadON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// FP 下载信号ON
        /// </summary>
        private void FpDownloadON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Under RunningState.MANUAL, the ON acknowledgement goes straight on to releasing the
            // download handshake. In any other state it only logs and goes no further.
            try
            {
                isDownloadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "  " + key + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);

                if (RealTimeValue.runningState == PropertyUI.RunningState.MANUAL)
                {
                    arrLog.Add("当前状态为手动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                    DownloadDeviceRun();
                }
                else
                {
                    arrLog.Add("开始下载配方信号 ON 成功");
                    arrLog.Add("开始下载配方");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 下载配方 
        /// </summary>
        /// <param name="MeteringFlag"></param>
        /// <param name="isRunOrEnd"></param>
        private void DownloadFormula(string MeteringFlag, bool isRunOrEnd)
        {
            // Writes the current material's set value, drop, upper and lower tolerance and the
            // metering flag to the formula group named by Formula_Type, one series write per
            // point. isRunOrEnd selects the writer set: MeteringRun passes true, and those
            // completions start metering. A result read that leaves materials pending passes
            // false, and those completions release the upload handshake. The method then blocks
            // until every point has reported completion or about 10 s pass, and retries the whole
            // download on timeout.
            try
            {
                // Cleared before the writes. A completion handler sets it once every listFormula
                // entry is flagged.
                isDownload = false;
                Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.Formula_Type).FirstOrDefault();
                // Cleared on every attempt, so a retry starts with every point unflagged and needs
                // all of its completions again.
                listFormula.Clear();
                FormulaDetail formulaDetail;
                // Values come from the section in Metering and, within it, the material in
                // Metering. If either is missing, a freshly constructed FormulaDetail is written,
                // so the PLC receives that object's initial values.
                SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (Section != null)
                {
                    formulaDetail = Section.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (formulaDetail == null)
                    {
                        formulaDetail = new FormulaDetail();
                    }
                }
                else
                {
                    formulaDetail = new FormulaDetail();
                }
                // Only devices with one of these five titles are tracked and written. A group
                // missing some titles needs fewer completions. With none of them, listFormula
                // stays empty and no write is sent.
                foreach (Device device in group.listDevices.Where(dv => new string[] { "SetValue", "Drop", "OverproofUp", "OverproofDown", "RubberMeteringFlag" }.Contains(dv.Title)))
                {
                    listFormula.Add(new FormulaSetComplete() { IO_Address = device.IO_Address, isSetComplete = false });
                }
                foreach (Device device in group.listDevices)
                {
                    string[] strValue = new string[1];
                    switch (device.Title)
                    {
                        case "SetValue":
                            if (isRunOrEnd)
                            {
                                // Weights are sent as whole hundredths, rounded down by
                                // Math.Floor: a Weight of 12.345 becomes Math.Floor(1234.5) =
                                // 1234, which then goes through Convert10To16 with width 8. A
                                // floor that does not fit in an int makes int.Parse throw. That
                                // exception is logged and ends this attempt without a retry.
                                FpDownloadSetValue.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Weight * 100).ToString()), 8) });
                            }
                            else
                            {
                                FpDownloadSetValue_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Weight * 100).ToString()), 8) });
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(deviceParam.StationName + "  " + device.IO_Address + " 长度" + device.Length + "    " + strValue.Length + "  值" + formulaDetail.Weight + "   Send");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);
                            break;
                        // Drop uses the same scaling, so 0.5 is sent as 50.
                        case "Drop":

                            if (isRunOrEnd)
                            {
                                FpDownloadDrop.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Drop * 100).ToString()), 8) });
                            }
                            else
                            {
                                FpDownloadDrop_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Drop * 100).ToString()), 8) });
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(deviceParam.StationName + "  " + device.IO_Address + " 长度" + device.Length + "    " + strValue.Length + "  值" + formulaDetail.Drop + "   Send");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);

                            break;
                        // Both tolerance limits use the same scaling, so every weight field
                        // reaches the PLC in hundredths.
                        case "OverproofUp":
                            if (isRunOrEnd)
                            {
                                FpDownloadOverproofUp.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofUp * 100).ToString()), 8) });
                            }
                            else
                            {
                                FpDownloadOverproofUp_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofUp * 100).ToString()), 8) });
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(deviceParam.StationName + "  " + device.IO_Address + " 长度" + device.Length + "    " + strValue.Length + "  值" + formulaDetail.OverproofUp + "   Send");
                            global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);

                            break;
                        case "OverproofDown":

                            if (isRunOrEnd)
                            {
                                FpDownloadOverproofDown.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofDown * 100).ToString()), 8) });
                            }
                            else
                            {
                                FpDownloadOverproofDown_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofDown * 100).ToString()), 8) });
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(deviceParam.StationName + "  " + device.IO_Address + " 长度" + device.Length + "    " + strValue.Length + "  值" + formulaDetail.OverproofDown + "   Send");
                            global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);

                            break;
                        // The metering flag is not scaled. MeteringFlag is parsed as an int and
                        // converted with width 4, so "1" is sent as the integer 1.
                        case "RubberMeteringFlag":

                            if (isRunOrEnd)
                            {
                                FpDownloadFpMeteringFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4) });
                            }
                            else
                            {
                                FpDownloadFpMeteringFlag_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, device.IO_Address, new string[] { global::Common.Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4) });
                            }
                            arrLog = new ArrayList();
                            arrLog.Add(deviceParam.StationName + "  " + device.IO_Address + " 长度" + device.Length + "    " + strValue.Length + "  值" + formulaDetail.OverproofDown + "   Send");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);

                            break;
                    }
                }

                // Waits up to about 10 s for FpDownload_WriteSeriesDataComplete or its _Next twin
                // to find every entry flagged.
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isDownload)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // On timeout, the same MeteringFlag and isRunOrEnd are replayed on a worker. The
                // retry reads the current material again, so any change to the section list in
                // between changes what is resent.
                if (!isDownload)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            DownloadFormula(MeteringFlag, isRunOrEnd);
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// FP 写入配方完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDownload_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Completion for one first-material formula write. It flags the listFormula entry
            // whose IO_Address equals the first key of the returned dictionary. When no entry is
            // left unflagged, it releases DownloadFormula's wait and starts metering through
            // MNMeteringStartRun.
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 下载配方  " + key + " " + pointValue[key]);
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);

                // Only the first key is matched, so each completion flags at most one point, and a
                // key with no entry flags nothing. Example: of five entries, four are already
                // flagged; the completion for the fifth flags it, the unflagged count drops to 0,
                // and metering starts.
                FormulaSetComplete fc = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (fc != null)
                {
                    fc.isSetComplete = true;
                }
                if (listFormula.Where(isc => isc.isSetComplete == false).Count() == 0)
                {
                    isDownload = true;
                    try
                    {

                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                        MNMeteringStartRun();
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 运行
        /// </summary>
        private void DownloadDeviceRun()
        {
            // Releases the download handshake through RNDownloadDevice, whose completion runs
            // DownloadOFF. Nothing happens when the notifier was never built.
            try
            {
                if (RNDownloadDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("配方下载PLC 交握OFF");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    RNDownloadDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 配方下载交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void RNDownloadDevice_DeviceActionComplete(string ActionEventArgs)
        {
            // The handshake release is confirmed, so the download flag and download-complete
            // points are now written back to 0.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("配方下载 PLC 交握OFF Complete");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                DownloadOFF();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 下载配方 OFF
        /// </summary>
        private void DownloadOFF()
        {
            // Mirror of DownloadON. It writes 0 to INDownLoad and DownLoadComplete together and
            // waits for FpDownloadOFF_WriteMixedDataComplete, retrying about every 10 s.
            try
            {
                isDownloadOFF = false;
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INDownLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.DownLoadComplete).FirstOrDefault();

                FpDownloadOFF.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "0" }, { FpRUMeteringFLAGDeivce.IO_Address, "0" } });

                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isDownloadOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                // A timeout queues another full OFF write. The retries stop only when the
                // completion or Dispose sets the flag.
                if (!isDownloadOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            DownloadOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// FP 下载信号OFF
        /// </summary>
        private void FpDownloadOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Last step of the download handshake. It sets the flag and logs, and the chain ends
            // here.
            try
            {
                isDownloadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 下载配方  " + key + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);

                // Appends to the list already written to the PLC log, so the WITHALL log receives
                // the per-point lines together with this message.
                arrLog.Add("配方下载信号 OFF 成功 ");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);

            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// FP 写入配方完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDownload_Next_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Completion for one later-material formula write. Flag tracking works as in the
            // first-material handler. When every point is done, it calls UpLoadDeviceRun, which
            // releases the upload handshake left open by FpUpLoad_ReadMixedDataComplete.
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 下载配方  " + key + " " + pointValue[key]);
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);

                FormulaSetComplete fc = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (fc != null)
                {
                    fc.isSetComplete = true;
                }
                if (listFormula.Where(isc => isc.isSetComplete == false).Count() == 0)
                {
                    isDownload = true;
                    try
                    {

                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                        UpLoadDeviceRun();
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 胶料计量开始
        /// </summary>
        /// <returns></returns>
        private bool RubberMaterialMetering()
        {
            // Chooses the material of the Metering section that the next download will use, then
            // refreshes the UI material list. A material already in Metering is kept; otherwise
            // the first WaitMetering material is promoted, so this method puts at most one
            // material into Metering. MaterialNo is set to the chosen material and stays empty
            // when none is found, and an empty MaterialNo makes the scanner handler ignore input.
            bool isLastBatch = false;
            try
            {
                MaterialNo = "";
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetail formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        // Re-asserting Metering and resetting BarcodeState means that, when
                        // ScanRubberBarcode is "Y", a restarted material must be scanned again
                        // before its result is uploaded.
                        formulaDetail.materialMeteringState = MaterialMeteringState.Metering;
                        MaterialNo = formulaDetail.MaterialNo;
                        formulaDetail.BarcodeState = BarcodeScanState.NotScanning;
                    }
                    else
                    {
                        formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.WaitMetering).FirstOrDefault();
                        if (formulaDetail != null)
                        {
                            formulaDetail.materialMeteringState = MaterialMeteringState.Metering;
                            MaterialNo = formulaDetail.MaterialNo;
                            formulaDetail.BarcodeState = BarcodeScanState.NotScanning;
                        }
                    }
                    try
                    {
                        // The list is rebuilt from scratch on the UI thread after this method
                        // returns, using sf.listFormulaDetails as it stands at that moment.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            RealTimeValue.listRubberMaterialNotifys.Clear();
                            foreach (FormulaDetail WC in sf.listFormulaDetails)
                            {
                                MaterialNotify mn = new MaterialNotify();
                                mn.MaterialNo = WC.MaterialNo;
                                mn.PlanValue = Convert.ToDouble(WC.Weight).ToString();
                                mn.ActualValue = Convert.ToDouble(WC.ActualValue).ToString();
                                // Display codes are WaitMetering 2, Metering 1, and
                                // MeteringComplete or anything else 0.
                                // FpUpLoad_ReadMixedDataComplete finds the row to update by
                                // MeteringState == 1.
                                switch (WC.materialMeteringState)
                                {
                                    case MaterialMeteringState.WaitMetering:
                                        mn.MeteringState = 2;
                                        break;
                                    case MaterialMeteringState.Metering:
                                        mn.MeteringState = 1;
                                        break;
                                    case MaterialMeteringState.MeteringComplete:
                                        mn.MeteringState = 0;
                                        break;
                                    default:
                                        mn.MeteringState = 0;
                                        break;
                                }
                                RealTimeValue.listRubberMaterialNotifys.Add(mn);
                            }
                        }));
                    }
                    catch (Exception)
                    { }
                }
                return isLastBatch;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
                return isLastBatch;
            }
        }
        #endregion
        #region 获取计量结果
        /// <summary>
        /// PLC数据
        /// </summary>
        /// <param name="DeviceValue"></param>
        private void RMMUpLoad_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            // Entry point of the result cycle. When the upload signal and handshake both read "1",
            // the code treats metering as finished, and ScanBarcodeCheckRun decides whether to
            // upload now or wait for a barcode scan.
            try
            {

                arrLog = new ArrayList();
                foreach (string key in DeviceValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + " " + DeviceValue[key]);
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WritePlc);
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);

                // This is the same all-"1" test as in the download monitor. A partial change, such
                // as only the signal turning on, only logs.
                if (DeviceValue.Where(pair => DeviceValue[pair.Key] == "1").Count() == DeviceValue.Count())
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料计量完成，胶料数据上传讯号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    ScanBarcodeCheckRun();
                }
                
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 上传信号 ON
        /// </summary>
        private void UpLoadON()
        {
            // Raises INUpLoad and UpLoadComplete to 1 together and waits for
            // FpUpLoadON_WriteMixedDataComplete, retrying about every 10 s. It is called by
            // ScanBarcodeCheckRun and by the scanner handler once a required scan arrives.
            try
            {
                isUpLoadON = false;
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();
                FpUpLoadON.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "1" }, { FpRUMeteringFLAGDeivce.IO_Address, "1" } });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isUpLoadON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isUpLoadON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// 上传 ON 结果
        /// </summary>
        private void FpUpLoadON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // In any state except MANUAL, the ON acknowledgement goes on to read the weighed
            // values. In MANUAL it skips the read and goes straight to releasing the upload
            // handshake, so no weighing record is raised.
            try
            {
                isUpLoadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);
                arrLog.Add("胶磅数据上传信号 ON 成功");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);

                if (RealTimeValue.runningState != PropertyUI.RunningState.MANUAL)
                {
                    arrLog.Add("手工磅数据上传信号 ON  成功");
                    arrLog.Add("手工磅数据开始上传");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    GetWeighing();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                    UpLoadDeviceRun();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取实绩
        /// </summary>
        private void GetWeighing()
        {
            // Reads the result points of the group named by GetWeighing; only devices titled "01"
            // are included. Their addresses are joined with commas and split back into an array:
            // two "01" devices at A and B give "A,B" and then ["A","B"].
            // FpUpLoad_ReadMixedDataComplete sets isWeighingComplete, and the read repeats about
            // every 10 s until it does.
            try
            {
                isWeighingComplete = false;
                Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();

                string strValue = "";
                foreach (Device device in group.listDevices)
                {
                    switch (device.Title)
                    {
                        case "01":
                            // The ternary leaves out the comma before the first address.
                            strValue += strValue == "" ? device.IO_Address : "," + device.IO_Address;
                            break;
                    }
                }
                FpUpLoad.ReadMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, strValue.Split(','));
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isWeighingComplete)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isWeighingComplete)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            GetWeighing();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }  

        /// <summary>
        /// FP 数据上传 读取结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpUpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Turns the read values into a finished material and chooses the next step. For each
            // read address belonging to the GetWeighing group, it divides the reading by 100,
            // stores it on the material in Metering, raises the records, and checks whether the
            // section is done. first ends as "1" when materials remain, which loads the next
            // material, or "2" when the section moves to Discharge or no section is metering,
            // which writes the metering flag.
            try
            {
                // Set first, so GetWeighing's wait ends even if the processing below throws.
                isWeighingComplete = true;
                // Defaults to "2", so when no address matches, the metering-flag path runs.
                string first = "2";
                Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();

                foreach (string IO_Address in pointValue.Keys)
                {
                    foreach (Device device in group.listDevices)
                    {
                        if (IO_Address == device.IO_Address)
                        {
                            FormulaDetail formulaDetail;
                            // These lookups repeat for each matched key, so a second key sees the
                            // state the first key left behind, for example its material already in
                            // MeteringComplete.
                            SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                            if (Section != null)
                            {
                                formulaDetail = Section.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                                try
                                {
                                    // The UI update is queued to the UI thread, and any dispatcher
                                    // exception is swallowed. If Convert16To10 yields 1234, the
                                    // row in state 1 shows 12.34.
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        MaterialNotify materialNotify = RealTimeValue.listRubberMaterialNotifys.Where(wm => wm.MeteringState == 1).FirstOrDefault();
                                        if (materialNotify != null)
                                        {
                                            materialNotify.ActualValue = (decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString()) / 100).ToString();
                                        }
                                    }));
                                }
                                catch (Exception) { }
                                // Records are raised only for a material that was in Metering. The
                                // barcode record goes out before the weighing record, and an
                                // exception from either handler is logged.
                                if (formulaDetail != null)//计量
                                {
                                    // Dividing by 100 undoes DownloadFormula's ×100 scaling, so
                                    // ActualValue is in the same units as Weight.
                                    formulaDetail.materialMeteringState = MaterialMeteringState.MeteringComplete;
                                    formulaDetail.ActualValue = decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString()) / 100;
                                    try
                                    {
                                        // StepNo and Batch come from the section and ChannelNo
                                        // from the material's Sequence. BucketNo and AreaNo are
                                        // fixed at 0 for this scale.
                                        WeighingRecordModel weighingRecordModel = new WeighingRecordModel();
                                        weighingRecordModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                        weighingRecordModel.ScaleNo = deviceParam.ScaleType;
                                        weighingRecordModel.StepNo = Section.Section;
                                        weighingRecordModel.Batch = Section.CurrentBatch;
                                        weighingRecordModel.ChannelNo = int.Parse(formulaDetail.Sequence.ToString());
                                        weighingRecordModel.MaterialNo = formulaDetail.MaterialNo;
                                        weighingRecordModel.WeighingValue = formulaDetail.ActualValue;
                                        weighingRecordModel.BucketNo = 0;
                                        weighingRecordModel.AreaNo = 0;
                                        if (ScaleWeighingRecordBarcode != null)
                                        {
                                            ScaleWeighingRecordBarcode(weighingRecordModel);
                                        }
                                        if (ScaleWeighingRecord != null)
                                        {
                                            ScaleWeighingRecord(new List<WeighingRecordModel>() { weighingRecordModel });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        global::Common.Log.GetIns().WriteErrorLog(ex);
                                    }
                                    // At most one of ActualValue1 and ActualValue2 is updated,
                                    // chosen by which CurrentMatering flag is set. With neither
                                    // set, the value is not copied.
                                    if (RealTimeValue.currentRubberNotify.CurrentMatering1)
                                    {
                                        RealTimeValue.currentRubberNotify.ActualValue1 = formulaDetail.ActualValue.ToString();
                                    }
                                    else if (RealTimeValue.currentRubberNotify.CurrentMatering2)
                                    {
                                        RealTimeValue.currentRubberNotify.ActualValue2 = formulaDetail.ActualValue.ToString();
                                    }
                                }
                                else//排料
                                {
                                    // With no material in Metering, the section is marked
                                    // Discharge and no record is raised for this reading.
                                    Section.rubberMeteringState = MeteringState.Discharge;
                                    first = "2";
                                }
                                // Finish test: zero materials outside MeteringComplete. With
                                // states Complete, Complete, WaitMetering the count is 1, so first
                                // = "1" and the waiting material is loaded next. With Complete,
                                // Complete, Complete the count is 0, so the section becomes
                                // Discharge and first = "2".
                                if (Section.listFormulaDetails.Where(wm => wm.materialMeteringState != MaterialMeteringState.MeteringComplete).Count() == 0)
                                {
                                    Section.rubberMeteringState = MeteringState.Discharge;
                                    first = "2";
                                }
                                else
                                {
                                    first = "1";
                                }
                            }
                            else
                            {
                                first = "2";
                            }

                            // Stops scanning devices once the address has matched; the outer loop
                            // moves on to the next key.
                            break;
                        }
                    }
                }

                arrLog = new ArrayList();
                arrLog.Add("胶磅数据上传成功");
                arrLog.Add("胶磅数据上传讯号 OFF");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                // For "1", RubberMaterialMetering promotes the next WaitMetering material and
                // DownloadFormula sends it with the _Next writers, and the upload handshake is
                // released only after those writes complete. For "2", MeteringFlag writes "2", and
                // its completion releases the handshake.
                if (first == "1")
                {
                    RubberMaterialMetering();
                    DownloadFormula(first, false);
                }
                else
                {
                    MeteringFlag(first);
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// 运行
        /// </summary>
        private void UpLoadDeviceRun()
        {
            // Releases the upload handshake through RNUpLoadDevice, whose completion runs
            // UpLoadOFF. It is reached from the MANUAL branch, from MeteringFlag's completion and
            // from the _Next download completion.
            try
            {
                if (RNUpLoadDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手工磅获取PLC 交握OFF");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    RNUpLoadDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 数据上传交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void RNUpLoadDevice_DeviceActionComplete(string ActionEventArgs)
        {
            // The handshake release is confirmed, so both upload points are now written back to 0.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("手工磅获取PLC 交握OFF Complete");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                UpLoadOFF();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 上传 OFF
        /// </summary>
        private void UpLoadOFF()
        {
            // Writes 0 to INUpLoad and UpLoadComplete together and waits on isUpLoadOFF, with the
            // usual retry about every 10 s.
            try
            {

                isUpLoadOFF = false;
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();

                FpUpLoadOFF.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "0" }, { FpRUMeteringFLAGDeivce.IO_Address, "0" } });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isUpLoadOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isUpLoadOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 上传 OFF 结果
        /// </summary>
        private void FpUpLoadOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // End of the result cycle. It clears the displayed rubber barcode and, when any
            // section has reached Discharge, raises DischargeCheck. With no section in Discharge,
            // nothing further happens here.
            try
            {
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);

                arrLog.Add("胶磅数据上传信号 OFF 成功");
                arrLog.Add("胶磅计量完成，数据上传完成，执行磅秤排料判断");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                RealTimeValue.currentRubberNotify.RubberBarcode = "";
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                {
                    if (DischargeCheck != null)
                    {
                        DischargeCheck();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// 获取称量是否完成
        /// </summary>
        private void GetRubberScaleValue()
        {
            // Waits for the scale reading in currentRubberNotify.ScaleValue to reach 0, checking
            // every 100 ms for about 10 s and then retrying on a worker. On 0 it clears MaterialNo
            // and runs ResetMetering. The wait also ends when isGetRubberScaleValue is set
            // elsewhere, as the scanner handler and Dispose do.
            try
            {
                isGetRubberScaleValue = false;
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isGetRubberScaleValue)
                        {
                            return;
                        }
                        // The zero check runs inside the polling task, so ResetMetering runs on
                        // that task's thread while the caller is still blocked in task.Wait.
                        if (RealTimeValue.currentRubberNotify.ScaleValue == 0)
                        {
                            MaterialNo = "";
                            isGetRubberScaleValue = true;
                            ResetMetering();
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isGetRubberScaleValue)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            GetRubberScaleValue();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 重置计量状态
        /// </summary>
        private void ResetMetering()
        {
            // Returns the material in Metering to WaitMetering with its scan state reset, which
            // makes it eligible again for RubberMaterialMetering. It then raises the upload points
            // for the reset handshake. Without a Metering section or material, only the handshake
            // runs.
            try
            {
                FormulaDetail formulaDetail;
                SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (Section != null)
                {
                    formulaDetail = Section.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        formulaDetail.materialMeteringState = MaterialMeteringState.WaitMetering;
                        formulaDetail.BarcodeState = BarcodeScanState.NotScanning;
                    }
                }

                UpLoadResetON();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 上传复位 ON
        /// </summary>
        private void UpLoadResetON()
        {
            // Writes 1 to the same points as UpLoadON, but through the reset writer. Its
            // completion therefore leads to MeteringResetFlag("1") rather than to reading results.
            try
            {
                isUpLoadResetON = false;
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();
                FpUpLoadResetON.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "1" }, { FpRUMeteringFLAGDeivce.IO_Address, "1" } });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isUpLoadResetON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isUpLoadResetON)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadResetON();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Reset ON is acknowledged. It writes "1" to the metering flag, whose completion releases
        /// the reset handshake.
        /// </summary>
        private void FpUpLoadResetON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isUpLoadResetON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);
                arrLog.Add("胶磅数据上传信号 ON 成功");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                MeteringResetFlag("1");
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 运行
        /// </summary>
        private void UpLoadResetDeviceRun()
        {
            // Releases the handshake through RNUpLoadResetDevice, which wraps the same
            // UploadHandshake device as the normal path. Its completion runs UpLoadResetOFF.
            try
            {
                if (RNUpLoadResetDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手工磅获取PLC 交握OFF");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    RNUpLoadResetDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 上传复位交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void RNUpLoadResetDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("手工磅获取PLC 交握OFF Complete");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                UpLoadResetOFF();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 上传 OFF
        /// </summary>
        private void UpLoadResetOFF()
        {
            // Writes 0 to both upload points for the reset path, retrying about every 10 s until
            // FpUpLoadResetOFF_WriteMixedDataComplete sets the flag.
            try
            {

                isUpLoadResetOFF = false;
                Device FpMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                Device FpRUMeteringFLAGDeivce = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();

                FpUpLoadResetOFF.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BW, new string[,] { { FpMeteringFLAGDeivce.IO_Address, "0" }, { FpRUMeteringFLAGDeivce.IO_Address, "0" } });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isUpLoadResetOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isUpLoadResetOFF)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadResetOFF();
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 上传 OFF 结果
        /// </summary>
        private void FpUpLoadResetOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Last step of the reset path. Unlike FpUpLoadOFF_WriteMixedDataComplete, it neither
            // clears the barcode nor checks for Discharge sections.
            try
            {
                isUpLoadResetOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WritePlc);

                arrLog.Add("胶磅数据上传信号 OFF 成功");
                arrLog.Add("胶磅计量完成，数据上传完成，执行磅秤排料判断");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        #region PLC交互
        /// <summary>
        /// 写入计量标识
        /// </summary>
        /// <param name="strValue"></param>
        private void MeteringFlag(string strValue)
        {
            // Writes strValue as a single series value to the SignalFlag device titled by
            // MeteringFlag, then waits on isMeteringFlag with the retry about every 10 s. In the
            // flow above it receives "2" after a section finishes or when no section is metering.
            try
            {
                isMeteringFlag = false;
                Device FpDOWrite = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.MeteringFlag).FirstOrDefault();
                FpMeteringFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, FpDOWrite.IO_Address, new string[] { strValue });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isMeteringFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isMeteringFlag)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            MeteringFlag(strValue);
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入配方计量标识成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpMeteringFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The completion releases the wait and continues to UpLoadDeviceRun, so the upload
                // handshake is released only after the flag write has been acknowledged.
                isMeteringFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 胶磅计量旗标 1(通知PLC下载新的配方或停止) 写入成功");
                UpLoadDeviceRun();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入配方复位计量标识
        /// </summary>
        /// <param name="strValue"></param>
        private void MeteringResetFlag(string strValue)
        {
            // Writes the same metering flag point as MeteringFlag, but through its own writer so
            // its completion continues the reset handshake. With "2" it also clears the UI
            // material list and the current-rubber detail list before writing; the reset path
            // passes "1".
            try
            {
                if (strValue == "2")
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        RealTimeValue.listRubberMaterialNotifys.Clear();
                        RealTimeValue.currentRubberNotify.DisposeList();
                    }));
                }
                isMeteringResetFlag = false;
                Device FpDOWrite = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.MeteringFlag).FirstOrDefault();
                FpMeteringResetFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, FpDOWrite.IO_Address, new string[] { strValue });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isMeteringResetFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isMeteringResetFlag)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            MeteringResetFlag(strValue);
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入配方复位计量标识成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpMeteringResetFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases the wait and hands on to UpLoadResetDeviceRun.
                isMeteringResetFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 胶磅计量旗标 1(通知PLC下载新的配方或停止) 写入成功");
                UpLoadResetDeviceRun();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }


        #endregion

        #region 扫描配合剂
        /// <summary>
        /// 判断是否自动扫描胶料
        /// </summary>
        public void ScanBarcodeCheckRun()
        {
            // Gate between the finished-metering signal and the result upload. When
            // ScanRubberBarcode is "Y", the upload waits for the material's barcode: ScanComplete
            // uploads at once, and any other state is set to WaitScanning so
            // netBarcode_DataReceived starts the upload when a scan arrives. With any other
            // setting, the upload starts immediately.
            try
            {
                #region 自动称量判断
                if (SystemSetting.ScanRubberBarcode == "Y")
                {
                    // GetIsScanBarcode returns ScanComplete when no material is in Metering or its
                    // lookup throws, so in those cases the upload is not held back.
                    if (GetIsScanBarcode() == BarcodeScanState.ScanComplete)
                    {
                        UpLoadON();
                    }
                    else
                    {
                        UpdateScanBarcode(BarcodeScanState.WaitScanning, "");
                    }
                }
                else
                {
                    UpLoadON();
                }
                #endregion
            }
             catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 扫描胶料
        /// </summary>
        DeviceService.NetRs232 netBarcode;
        /// <summary>
        /// Handles one scanned barcode from the serial scanner. Scans are ignored while MaterialNo
        /// is empty, which is the case before RubberMaterialMetering chooses a material and after a
        /// scan has been accepted for it.
        /// </summary>
        private void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
               
                if (MaterialNo == "") return;
                
                // Stored for display before the state check, so a scan that is not accepted is
                // shown too.
                RealTimeValue.currentRubberNotify.RubberBarcode = data;
                // Three cases, by the current material's BarcodeState. NotScanning means the scan
                // came before the upload signal, so it is only recorded, and ScanBarcodeCheckRun
                // later finds ScanComplete. WaitScanning means the upload is already waiting, so
                // the scan is recorded and UpLoadON runs here. Anything else, including no
                // material in Metering, writes "1" to the scan flag.
                if (GetIsScanBarcode() == BarcodeScanState.NotScanning)
                {
                    UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                    // An accepted scan writes "0" to the scan flag. Clearing MaterialNo right
                    // after makes any further scan for this material return at the top.
                    ScanBarcodeFlag("0");
                    MaterialNo = "";
                }
                else if (GetIsScanBarcode() == BarcodeScanState.WaitScanning)
                {
                    // Stops a running GetRubberScaleValue wait at its next check, before its
                    // ScaleValue test can roll this material back.
                    isGetRubberScaleValue = true;
                    UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                    ScanBarcodeFlag("0");
                    MaterialNo = "";
                    UpLoadON();
                }
                else
                {
                    ScanBarcodeFlag("1");
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 写入称量标识
        /// </summary>
        /// <param name="strValue"></param>
        private void ScanBarcodeFlag(string strValue)
        {
            // Writes strValue to the SignalFlag device titled by RubberScanBarcodeFlag and waits
            // on isScanBarcodeFlag, with the retry about every 10 s. Its completion fires the
            // scan-start group whether the scan was accepted or not.
            try
            {
                isScanBarcodeFlag = false;
                Device FpDOWrite = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.RubberScanBarcodeFlag).FirstOrDefault();
                FpScanBarcodeFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, DeviceService.CommandCode.BR, FpDOWrite.IO_Address, new string[] { strValue });
                using (Task task = new Task(() =>
                {
                    int RS = 0;
                    while (RS * 100 < 10000)
                    {
                        if (isScanBarcodeFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                        RS++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (!isScanBarcodeFlag)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            ScanBarcodeFlag(strValue);
                        };
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入称量标识成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpScanBarcodeFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isScanBarcodeFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 扫描旗标写入完成");
                ScanBarcodeRunAction();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 扫描发送启动
        /// </summary>
        public void ScanBarcodeRunAction()
        {
            // Fires the scan-start group through MNScanBarcodeStart. The completion handler only
            // logs.
            try
            {
                if (MNScanBarcodeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫描发送启动");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    MNScanBarcodeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 扫描发送完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNScanBarcodeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫描发送完成");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 判断条码扫描是否完成
        /// </summary>
        /// <returns></returns>
        private BarcodeScanState GetIsScanBarcode()
        {
            // Reports the BarcodeState of the material in Metering within the Metering section.
            // With no such section or material, or on an exception, it returns ScanComplete, which
            // callers treat as nothing to wait for.
            try
            {
                SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (Section != null)
                {
                    FormulaDetail formulaDetail = Section.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        return formulaDetail.BarcodeState;
                    }
                    else
                    {
                        return BarcodeScanState.ScanComplete;
                    }
                }
                else
                {
                    return BarcodeScanState.ScanComplete;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
                return BarcodeScanState.ScanComplete;
            }
        }

        /// <summary>
        /// 更新条码扫描信息
        /// </summary>
        private void UpdateScanBarcode(BarcodeScanState barcodeState, string Barcode)
        {
            // Sets the state and barcode on the material in Metering. With no Metering section or
            // material, the call changes nothing. ScanBarcodeCheckRun passes "" as the barcode
            // when it only marks WaitScanning.
            try
            {
                SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (Section != null)
                {
                    FormulaDetail formulaDetail = Section.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        formulaDetail.BarcodeState = barcodeState;
                        formulaDetail.Barcode = Barcode;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 计量运行
        /// <summary>
        /// Starts metering for the section already in Metering: it picks the material, then
        /// downloads its formula with the first-material writers, whose completion runs
        /// MNMeteringStartRun. RestartRubberMetering promotes a section to Metering before calling
        /// this.
        /// </summary>
        public void MeteringRun()
        {
            RubberMaterialMetering();
            DownloadFormula("1", true);
        }

        /// <summary>
        /// 发送计量启动命令
        /// </summary>
        public void MNMeteringStartRun()
        {
            // Fires the metering-start group. Its completion only logs; the cycle continues in
            // RMMUpLoad_DeviceChange when the upload points both read 1.
            try
            {
                if (MNMeteringStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动胶磅开始计量讯号已启动");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    MNMeteringStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 胶磅开始计量启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNMeteringStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("启动胶磅开始计量讯号成功");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion
        #region 排料
        /// <summary>
        /// 发送排料雷射信号
        /// </summary>
        public void DischargeLaserDeviceRun()
        {
            // Starts the discharge sequence: the laser signal first, then, on its completion, the
            // DischargeStart group. Within this class, MNMiddleDischargeStart_DeviceActionComplete
            // calls it when more sections are waiting in Discharge.
            try
            {
                if (RNDischargeLaserDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料雷射信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    RNDischargeLaserDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料雷射信号 on
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void RNDischargeLaserDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料雷射信号 ON Complete");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                DischargeRun();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 发送排料启动命令
        /// </summary>
        private void DischargeRun()
        {
            // Fires the discharge-start group. MNDischargeStart_DeviceActionComplete then moves
            // the section on.
            try
            {
                if (MNDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶磅排料讯号开始执行");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                    MNDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            // Discharge is finished. It clears the UI lists, moves the last section in Discharge
            // to MiddleDischarge, and raises DischargeComplete. Only one section changes per
            // discharge, even when several are in Discharge: the one nearest the end of the list.
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RealTimeValue.listRubberMaterialNotifys.Clear();
                    RealTimeValue.currentRubberNotify.DisposeList();
                }));
                arrLog = new ArrayList();
                SectionFormula Section = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).LastOrDefault();
                if (Section != null)
                {
                    Section.rubberMeteringState = MeteringState.MiddleDischarge;
                }
                arrLog.Add("胶磅排料讯号执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                // Raised without a null check, so a handler must be attached. With none, the
                // exception is caught and logged after the state change above has already been
                // made.
                DischargeComplete();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 发送中间桶雷射信号
        /// </summary>
        public void MiddleDischargeLaserDeviceRun()
        {
            // Starts the middle-bucket discharge through the laser notifier. MiddleDischargeStart
            // is raised with this scale's type right after DeviceAction returns, not from the
            // laser completion handler.
            try
            {
                if (RNMiddleDischargeLaserDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料中间桶雷射信号 ON");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    RNMiddleDischargeLaserDevice.DeviceAction();
                    if (MiddleDischargeStart != null)
                    {
                        MiddleDischargeStart(deviceParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 中间桶排料雷射信号 on
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void RNMiddleDischargeLaserDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料中间桶雷射信号 ON Complete");
                global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                MiddleDischargeRun();
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 发送中间桶排料启动命令
        /// </summary>
        private void MiddleDischargeRun()
        {
            // Fires the middle-discharge group. Its completion removes the finished sections.
            try
            {
                if (MNMiddleDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶磅中间桶排料启动");
                    global::Common.Log.GetIns().WriteReadmeLog( arrLog, global::Common.Log.LogType.WITHALL);
                    MNMiddleDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 中间桶排料启动完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNMiddleDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            // Middle-bucket discharge is finished. Every MiddleDischarge section leaves the list,
            // listeners are told, and if more sections are waiting in Discharge, the next
            // discharge starts right away.
            try
            {
                // Loops backward so RemoveAt never shifts items not yet visited. For states
                // [MiddleDischarge, Discharge, MiddleDischarge], index 2 and then index 0 are
                // removed, leaving [Discharge], which then triggers DischargeLaserDeviceRun.
                for (int i = listRubberSectionFormulaModels.Count - 1; i >= 0; i--)
                {
                    if (listRubberSectionFormulaModels[i].rubberMeteringState == MeteringState.MiddleDischarge)
                    {
                        listRubberSectionFormulaModels.RemoveAt(i);
                    }
                }
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WITHALL);
                if (MiddleDischargeComplete != null)
                {
                    MiddleDischargeComplete(deviceParam.ScaleType);
                }
                if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                {
                    DischargeLaserDeviceRun();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion
        #region 按钮
        /// <summary>
        /// 重启运行
        /// PLC 手动切到自动模式
        /// </summary>
        private void RestartRubberMetering()
        {
            // Resumes after the PLC returns to auto, in priority order. A section already in
            // Metering is restarted from its current material. Otherwise the first DownloadFormula
            // section is promoted when the published rubber batch is within one of the work
            // order's batch. Otherwise, when the rubber batch is behind, UpdateRubberList is
            // raised and a DownloadFormula section is promoted. No metering starts while any
            // section is still in Discharge.
            try
            {

                if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.Metering).Count() > 0)
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                    {//排料完成
                        MeteringRun();
                    }
                }
                else if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                {
                    // Window check: with a work-order CurrentBatch of 5, rubber batches 4, 5 and 6
                    // pass, while 3 and 7 do not, and nothing starts.
                    if (RealTimeValue.currentRubberNotify.CurrentRubberBatch >= CurrentWorkOrder.CurrentBatch - 1
                        && RealTimeValue.currentRubberNotify.CurrentRubberBatch <= CurrentWorkOrder.CurrentBatch + 1)
                    {
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                        {
                            // Promotes the first DownloadFormula section and publishes its Section
                            // number before MeteringRun looks up the Metering section.
                            listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                            MeteringRun();
                        }
                    }
                }
                else
                {
                    #region 如果计划 > 实绩则再次一次
                    // Example: a rubber batch of 3 against a work-order batch of 4 passes; equal
                    // batches do not.
                    if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < CurrentWorkOrder.CurrentBatch)
                    {
                        if (UpdateRubberList != null)
                        {
                            UpdateRubberList();
                        }
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                        {
                            // Relies on UpdateRubberList handlers having added a DownloadFormula
                            // section to the shared list. With none, FirstOrDefault returns null,
                            // the resulting exception is logged, and nothing starts.
                            listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                            MeteringRun();
                        }
                    }
                    #endregion

                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 一键复位
        /// </summary>
        private void RRubberResetRun()
        {
            // Writes the zero set built in the constructor to the RubberReset points, calling
            // Dispose on the writer before WriteMixedValue. Nothing happens when the RubberReset
            // group had no devices and the writer was never built.
            try
            {
                if (MDRRubberReset != null)
                {
                    MDRRubberReset.Dispose();
                    MDRRubberReset.WriteMixedValue();
                }
            }
            catch (Exception ex)
            {

                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 清空PLC信息完成
        /// </summary>
        private void MDRRubberReset_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
        }
        #endregion

        /// <summary>
        /// Abandons every handshake in progress. Setting all wait flags true makes each blocked
        /// polling task return at its next 100 ms check and stops the timeout retries. The
        /// manual-mode handler also calls it, and the control stays usable afterwards because each
        /// write method clears its own flag again before sending.
        /// </summary>
        public void Dispose()
        {
            isAutoManual = true;
            isDownload = true;
            isDownloadOFF = true;
            isDownloadON = true;
            isUpLoadOFF = true;
            isUpLoadON = true;
            isWeighingComplete = true;
            isMeteringFlag = true;
            isScanBarcodeFlag = true;
            isGetRubberScaleValue = true;


            isUpLoadResetON = true;
            isUpLoadResetOFF = true;
            isMeteringResetFlag = true;

            #region 目的为了阻塞线程
            // InitLoad is called on each of the nine notifiers, covering every ReceiveNotify and
            // MasterNotify field, and then the reset writer is disposed.
            RNDischargeLaserDevice.InitLoad();
            RNDownloadDevice.InitLoad();
            RNMiddleDischargeLaserDevice.InitLoad();
            RNUpLoadDevice.InitLoad();

            MNDischargeStart.InitLoad();
            MNMeteringStart.InitLoad();
            MNMiddleDischargeStart.InitLoad();
            MNScanBarcodeStart.InitLoad();
            RNUpLoadResetDevice.InitLoad();
            MDRRubberReset.Dispose();

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                RealTimeValue.listRubberMaterialNotifys.Clear();
            }));
            #endregion
        }
        /// <summary>
        /// 是否切换手自动模式完成
        /// </summary>
        bool isAutoManual = true;
        /// <summary>
        /// Pairs DownloadON with FpDownloadON_WriteMixedDataComplete. Like every flag here, it
        /// starts true, meaning nothing is pending, and its method sets it false right before
        /// sending.
        /// </summary>
        bool isDownloadON = true;
        /// <summary>
        /// 是否下载配方完成
        /// </summary>
        bool isDownload = true;
        /// <summary>
        /// Pairs DownloadOFF with FpDownloadOFF_WriteMixedDataComplete.
        /// </summary>
        bool isDownloadOFF = true;

        /// <summary>
        /// isUpLoadON and isUpLoadOFF pair UpLoadON and UpLoadOFF with their completions.
        /// isWeighingComplete pairs GetWeighing with the result read.
        /// </summary>
        bool isUpLoadON = true;
        bool isWeighingComplete = true;
        bool isUpLoadOFF = true;
        /// <summary>
        /// Set by GetRubberScaleValue's own zero check, by an accepted scan in WaitScanning, and by
        /// Dispose.
        /// </summary>
        bool isGetRubberScaleValue = true;
        /// <summary>
        /// Reset-path flags for UpLoadResetON and UpLoadResetOFF.
        /// </summary>
        bool isUpLoadResetON = true;
        bool isUpLoadResetOFF = true;
        /// <summary>
        /// isMeteringFlag and isMeteringResetFlag are separate flags even though both writers
        /// target the same PLC point.
        /// </summary>
        bool isMeteringFlag = true;
        bool isMeteringResetFlag = true;
        /// <summary>
        /// Number of the material chosen by RubberMaterialMetering; while it is non-empty, barcode
        /// scans are processed. It is cleared by an accepted scan, by GetRubberScaleValue on a zero
        /// reading, and at the start of each RubberMaterialMetering.
        /// </summary>
        string MaterialNo = "";
        /// <summary>
        /// Pairs ScanBarcodeFlag with FpScanBarcodeFlag_WriteSeriesDataComplete.
        /// </summary>
        bool isScanBarcodeFlag = true;


    }
}
