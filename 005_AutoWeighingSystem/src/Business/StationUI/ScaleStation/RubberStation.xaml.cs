/*
 * Drives one rubber weighing scale through its PLC handshakes: downloading the set weight and
 * tolerances of the current material, starting metering, checking the material's barcode, reading
 * back the weighed value, and discharging to the scale and then the middle bucket. Each step sends
 * a PLC write or action through a FatekProtocol, MasterNotify, ReceiveNotify or RequestNotify
 * object built in the constructor. The next step starts from that object's completion event, so
 * control hops from callback to callback instead of running in one method. Most writes are
 * confirmed through bool flags that a completion handler sets; the sender blocks polling its flag
 * for up to 10 s (5 s for the material call) and re-sends on a BackgroundWorker if the flag is
 * still unset. Progress lives in the shared section list: the current material is the first detail
 * in Metering state of the first section in Metering, and sections then move on to Discharge and
 * MiddleDischarge.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using Common;
using DeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CustomControl;
using AutoWeighingSystem.Business.PropertyUI;
using System.Threading;
using System.Threading.Tasks;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.GroupDevice;

using System.IO.Ports;
using System.ComponentModel;


namespace AutoWeighingSystem.Business.StationUI.ScaleStation
{
    /// <summary>
    /// RubberStation.xaml 的互動邏輯
    /// </summary>
    public partial class RubberStation : UserControl, IDisposable
    {
        /// <summary>
        /// Holds the station name, scale type and the titles of the groups and devices that every
        /// lookup below searches for. Only the parameterized constructor sets it, together with all
        /// device objects.
        /// </summary>
        private DeviceParam deviceParam = null;
        /// <summary>
        /// Supplies the work order number that is written into each weighing record.
        /// </summary>
        private WorkOrder CurrentWorkOrder = new WorkOrder();
        /// <summary>
        /// Holds the caller's list itself, not a copy, so state changes made here and the RemoveAll
        /// on switching to manual are seen by the caller. A section moves Metering → Discharge →
        /// MiddleDischarge and is removed when the PLC switches to manual.
        /// </summary>
        private List<SectionFormula> listRubberSectionFormulaModels = new List<SectionFormula>();
        /// <summary>
        /// Validates scanned barcodes against stored material data and records accepted ones.
        /// </summary>
        B_MaterialBarcode bMaterialBarcode = new B_MaterialBarcode();
        B_WeighingRecord bWeighingRecord = new B_WeighingRecord();
        /// <summary>
        /// Cleared and then set to the chosen material number on each call to
        /// RubberMaterialMetering.
        /// </summary>
        string MaterialNo = "";
        #region 事件
        /// <summary>
        /// Raised once for each weighed material, always with a one-element list built from the
        /// weight read back from the PLC.
        /// </summary>
        public event WeighingRecordEventArgs WeighingRecord;
        /// <summary>
        /// Raised with the same record right after WeighingRecord, from inside the same try block.
        /// </summary>
        public event WeighingRecordBarcodeEventArgs ScaleWeighingRecordBarcode;
        /// <summary>
        /// Raised from two places: after the upload handshake is cleared while any section waits in
        /// Discharge, and after a middle-bucket discharge completes.
        /// </summary>
        public event MeteringCompleteEventArgs MeteringComplete;
        /// <summary>
        /// Raised as soon as the middle-bucket laser action is started, not when it completes.
        /// </summary>
        public event MiddleDischargeStartEventArgs MiddleDischargeStart;
        public event MiddleDischargeCompleteEventArgs MiddleDischargeComplete;
        /// <summary>
        /// Raised after both material-call coils have been confirmed back at 0.
        /// </summary>
        public event CallCompleteEventArgs CallComplete;
        /// <summary>
        /// Raised after the scale discharge action completes and the last Discharge section has
        /// moved to MiddleDischarge.
        /// </summary>
        public event DischargeCompleteEventArgs DischargeComplete;
        /// <summary>
        /// Raised at the end of the manual-switch handling, after the reset writes and the section
        /// cleanup.
        /// </summary>
        public event ManualEventArgs ManualComplete;
        /// <summary>
        /// Raised only when the PLC auto point reads "1" and the global run state is Running.
        /// </summary>
        public event AutoEventArgs AutoComplete;
        /// <summary>
        /// Carries the chosen material number, its planned weight and the current batch from the
        /// shared rubber notify object.
        /// </summary>
        public event MaterialMeterChangeEventArgs RubberMaterialChange;
        #endregion
        #region 委托
        public delegate void WeighingRecordEventArgs(List<WeighingRecordModel> listWeighingRecordModels);
        public delegate void WeighingRecordBarcodeEventArgs(WeighingRecordModel weighingRecordModel);
        public delegate void MeteringCompleteEventArgs();
        public delegate void MiddleDischargeStartEventArgs(string ScaleType);
        public delegate void MiddleDischargeCompleteEventArgs(string ScaleType);
        public delegate void CallCompleteEventArgs();
        public delegate void DischargeCompleteEventArgs();
        public delegate void ManualEventArgs();
        public delegate void AutoEventArgs();
        /// <summary>
        /// Signature of RubberMaterialChange; the weight is the planned weight from the formula,
        /// not a measured value.
        /// </summary>
        public delegate void MaterialMeterChangeEventArgs(string MaterialNo, decimal MaterialWeight, int Batch);
        #endregion
        #region 胶料变量声明
        //配方下载
        FatekProtocol FpDownloadFpMeteringFlag;
        /// <summary>
        /// The five plain writers serve a download with isRunOrEnd true, and their completion
        /// starts metering. The five _Next writers serve downloads for following materials, and
        /// their completion goes to the upload handshake instead.
        /// </summary>
        FatekProtocol FpDownloadSetValue;
        FatekProtocol FpDownloadDrop;
        FatekProtocol FpDownloadOverproofUp;
        FatekProtocol FpDownloadOverproofDown;
        FatekProtocol FpDownloadFpMeteringFlag_Next;
        FatekProtocol FpDownloadSetValue_Next;
        FatekProtocol FpDownloadDrop_Next;
        FatekProtocol FpDownloadOverproofUp_Next;
        FatekProtocol FpDownloadOverproofDown_Next;
        /// <summary>
        /// Holds one entry per register address in the current download; a completion handler marks
        /// an entry by address, and the download counts as done once none is unmarked.
        /// </summary>
        List<FormulaSetComplete> listFormula;
        //数据上传
        ReadMoreMonitor RMMUpLoad;
        /// <summary>
        /// Three separate protocol objects are used so that each completion event maps to exactly
        /// one step: coils ON, weight read, coils OFF.
        /// </summary>
        FatekProtocol FpUpLoadON;
        FatekProtocol FpUpLoad;
        FatekProtocol FpUpLoadOFF;
        /// <summary>
        /// The upload handshake point is watched through RNUpLoadDevice; its completion starts
        /// UpLoadOFF.
        /// </summary>
        SystemClass.Device UpLoadDevice;
        ReceiveNotify RNUpLoadDevice;
        //计量开始
        FatekProtocol FpMeteringFlag;
        /// <summary>
        /// The group whose action tells the PLC to begin metering after a first download is
        /// confirmed.
        /// </summary>
        SystemClass.Group MeteringStartGroup;
        MasterNotify MNMeteringStart;
        //扫描条码
        NetRs232 netBarcode;
        /// <summary>
        /// Writes the barcode verdict register; its completion triggers MNScanBarcodeStart.
        /// </summary>
        FatekProtocol FpScanBarcodeFlag;
        SystemClass.Group ScanBarcodeStartGroup;
        MasterNotify MNScanBarcodeStart;
        //胶料排料
        SystemClass.Device DischargeLaserDevice;
        /// <summary>
        /// One ReceiveNotify per laser point, scale and middle bucket; each completion starts the
        /// matching MasterNotify discharge group.
        /// </summary>
        ReceiveNotify RNDischargeLaserDevice;
        SystemClass.Device MiddleDischargeLaserDevice;
        ReceiveNotify RNMiddleDischargeLaserDevice;
        SystemClass.Group DischargeStartGroup;
        MasterNotify MNDischargeStart;
        SystemClass.Group MiddleDischargeStartGroup;
        MasterNotify MNMiddleDischargeStart;

        //自动手动
        public ReadMonitor RMPLCManual;
        /// <summary>
        /// Public so that outside code can reach the monitors of the PLC auto and manual points.
        /// </summary>
        public ReadMonitor RMPLCAuto;
        FatekProtocol FpAutoManual;
        //复位
        MoreDeviceWrite MDRRubberReset;

        //胶料叫料
        ReadMoreMonitor RMMRubberCall;
        /// <summary>
        /// The call handshake mirrors the upload one: coils ON, wait for the PLC handshake through
        /// RNRubberCallDevice, then coils OFF.
        /// </summary>
        FatekProtocol FpRubberCallON;
        FatekProtocol FpRubberCallOFF;
        SystemClass.Device RubberCallDevice;
        RequestNotify RNRubberCallDevice;
        #endregion

        /// <summary>
        /// Each flag is true when no write of its kind is outstanding. A sender sets it false
        /// before writing, its completion handler sets it back to true, and the sender's wait loop
        /// and retry decision read it. Dispose forces all of them to true.
        /// </summary>
        bool isDownload = true;
        bool isUpLoadON = true;
        bool isWeighingComplete = true;
        bool isUpLoadOFF = true;
        bool isMeteringFlag = true;
        bool isScanBarcodeFlag = true;
        bool isAutoManual = true;
        bool isRubberCallON = true;
        bool isRubberCallOFF = true;

        /// <summary>
        /// Shared message buffer; most steps replace it with a new ArrayList before building a log
        /// entry, and several threads write it.
        /// </summary>
        ArrayList arrLog;
        /// <summary>
        /// Provides the configured groups and devices plus the PLC address, port and station
        /// number; Port is a string and is parsed with int.Parse on every call.
        /// </summary>
        SystemClass.DeviceService deviceService;

        /// <summary>
        /// Only loads the XAML; every device object stays null, so the PLC methods and Dispose need
        /// an instance built by the other constructor.
        /// </summary>
        public RubberStation()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Builds and wires every PLC object up front. Lookups use FirstOrDefault and are then
        /// dereferenced, so a missing "Interaction", "RubberReset" or formula group makes this
        /// constructor throw a NullReferenceException. A device title that is not found leaves a
        /// null device that fails only when it is used.
        /// </summary>
        public RubberStation(DeviceParam deviceParam, SystemClass.DeviceService deviceService, WorkOrder CurrentWorkOrder, List<SectionFormula> listRubberSectionFormulaModels)
        {
            #region 参数赋值
            InitializeComponent();
            this.deviceService = deviceService;
            this.deviceParam = deviceParam;
            this.CurrentWorkOrder = CurrentWorkOrder;
            this.listRubberSectionFormulaModels = listRubberSectionFormulaModels;
            #endregion

            #region 配方下载
            // All five first-download writers share one completion handler, which identifies the
            // register by the address key it receives.
            FpDownloadSetValue = new FatekProtocol();
            FpDownloadSetValue.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadDrop = new FatekProtocol();
            FpDownloadDrop.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadOverproofUp = new FatekProtocol();
            FpDownloadOverproofUp.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadOverproofDown = new FatekProtocol();
            FpDownloadOverproofDown.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadFpMeteringFlag = new FatekProtocol();
            FpDownloadFpMeteringFlag.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            listFormula = new List<FormulaSetComplete>();
            FpDownloadSetValue_Next = new FatekProtocol();
            FpDownloadSetValue_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadDrop_Next = new FatekProtocol();
            FpDownloadDrop_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadOverproofUp_Next = new FatekProtocol();
            FpDownloadOverproofUp_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadOverproofDown_Next = new FatekProtocol();
            FpDownloadOverproofDown_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadFpMeteringFlag_Next = new FatekProtocol();
            FpDownloadFpMeteringFlag_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            #endregion

            #region 胶磅数据上传
            // Watches the upload signal and handshake points together; the handler gets both
            // values and acts only when both are "1".
            RMMUpLoad = new ReadMoreMonitor(deviceParam.StationName, new string[] { deviceParam.UploadSignal, deviceParam.UploadHandshake });
            RMMUpLoad.DeviceChange += RMMUpLoad_DeviceChange;
            FpUpLoadON = new FatekProtocol();
            FpUpLoadON.WriteMixedDataComplete += FpUpLoadON_WriteMixedDataComplete;
            FpUpLoad = new FatekProtocol();
            FpUpLoad.ReadMixedDataComplete += FpUpLoad_ReadMixedDataComplete;
            FpUpLoadOFF = new FatekProtocol();
            FpUpLoadOFF.WriteMixedDataComplete += FpUpLoadOFF_WriteMixedDataComplete;
            // Finds the handshake point by title inside the "Interaction" group; the same lookup
            // pattern is used for both laser points below.
            UpLoadDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == deviceParam.UploadHandshake).FirstOrDefault();
            // Configured with target value "0", matching the handshake-OFF step that
            // UpLoadDeviceRun performs.
            RNUpLoadDevice = new ReceiveNotify(UpLoadDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "0");
            RNUpLoadDevice.DeviceActionComplete += RNUpLoadDevice_DeviceActionComplete;
            FpMeteringFlag = new FatekProtocol();
            FpMeteringFlag.WriteSeriesDataComplete += FpMeteringFlag_WriteSeriesDataComplete;
            #endregion

            #region 计量开
            // The group is looked up by the configured name; a null group is passed on to
            // MasterNotify as it is.
            MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.MeteringStart).FirstOrDefault();
            MNMeteringStart = new MasterNotify(MeteringStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MNMeteringStart.DeviceActionComplete += MNMeteringStart_DeviceActionComplete;
            #endregion

            #region 扫描条码
            // The scanner is optional: a setting without exactly five fields opens nothing and
            // netBarcode stays null, and any parse or open error is logged while construction goes
            // on.
            try
            {
                string[] strCom = SystemSetting.ScanBarcodeCOM.Split(',');
                if (strCom.Count() == 5)
                {
                    // The fields are read as port name, integer, Parity value, integer and
                    // StopBits value; for example "COM3,9600,0,8,1" gives Parity.None and
                    // StopBits.One.
                    netBarcode = new NetRs232(strCom[0], int.Parse(strCom[1]), (Parity)int.Parse(strCom[2]), int.Parse(strCom[3]), (StopBits)int.Parse(strCom[4]));
                    netBarcode.DataReceived += netBarcode_DataReceived;
                    netBarcode.Open();
                }
            }
            catch (Exception e)
            {
                Log.GetIns().WriteErrorLog(e, Log.LogType.ERROR);
            }
            FpScanBarcodeFlag = new FatekProtocol();
            FpScanBarcodeFlag.WriteSeriesDataComplete += FpScanBarcodeFlag_WriteSeriesDataComplete;
            ScanBarcodeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.RubberScanBarcodeStart).FirstOrDefault();
            MNScanBarcodeStart = new MasterNotify(ScanBarcodeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MNScanBarcodeStart.DeviceActionComplete += MNScanBarcodeStart_DeviceActionComplete;
            #endregion

            #region 排料
            // Both laser points use target value "1", unlike the handshake notifiers, which use
            // "0".
            DischargeLaserDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == deviceParam.Laser).FirstOrDefault();
            RNDischargeLaserDevice = new ReceiveNotify(DischargeLaserDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
            RNDischargeLaserDevice.DeviceActionComplete += RNDischargeLaserDevice_DeviceActionComplete;
            MiddleDischargeLaserDevice = deviceService.listGroups.Where(g => g.Name == "Interaction").FirstOrDefault().listDevices.Where(d => d.Title == deviceParam.DeliverLaser).FirstOrDefault();
            RNMiddleDischargeLaserDevice = new ReceiveNotify(MiddleDischargeLaserDevice, deviceService.IP, deviceService.Port, deviceService.StationNo, "1");
            RNMiddleDischargeLaserDevice.DeviceActionComplete += RNMiddleDischargeLaserDevice_DeviceActionComplete;
            DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.DischargeStart).FirstOrDefault();
            MNDischargeStart = new MasterNotify(DischargeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MNDischargeStart.DeviceActionComplete += MNDischargeStart_DeviceActionComplete;
            MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == deviceParam.MiddleDischargeStart).FirstOrDefault();
            MNMiddleDischargeStart = new MasterNotify(MiddleDischargeStartGroup, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MNMiddleDischargeStart.DeviceActionComplete += MNMiddleDischargeStart_DeviceActionComplete;
            #endregion

            #region 自动手动
            // The auto and manual points are monitored under fixed names, not names from
            // deviceParam.
            RMPLCAuto = new ReadMonitor(deviceParam.StationName, "RubberPLCAUTO");
            RMPLCAuto.DeviceChange += RMPLCAuto_DeviceChange;
            RMPLCManual = new ReadMonitor(deviceParam.StationName, "RubberPLCMANUAL");
            RMPLCManual.DeviceChange += RMPLCManual_DeviceChange;
            FpAutoManual = new FatekProtocol();
            FpAutoManual.WriteSeriesDataComplete += FpAutoManual_WriteSeriesDataComplete;
            #endregion

            #region 复位
            // Builds one write entry per device of the "RubberReset" group, each filled with "0"
            // for its whole length; for example a device of Length 3 gets {"0","0","0"}.
            List<MoreDeviceValue> listRubberReset = new List<MoreDeviceValue>();
            MoreDeviceValue rReset;
            foreach (SystemClass.Device dReset in deviceService.listGroups.Where(n => n.Name == "RubberReset").FirstOrDefault().listDevices)
            {
                rReset = new MoreDeviceValue();
                rReset.IO_Address = dReset.IO_Address;
                rReset.DataType = dReset.DataType;
                rReset.Value = new string[dReset.Length];
                for (int i = 0; i < dReset.Length; i++)
                {
                    rReset.Value[i] = "0";
                }
                listRubberReset.Add(rReset);
            }
            // Port is parsed once here; an unparsable port throws and aborts construction.
            MDRRubberReset = new MoreDeviceWrite(listRubberReset, deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo);
            MDRRubberReset.DeviceActionComplete += MDRRubberReset_DeviceActionComplete;
            #endregion

            #region 胶料叫料
            // Watches the call signal and call handshake points; the handler requires both to read
            // "1".
            RMMRubberCall = new ReadMoreMonitor(deviceParam.StationName, new string[] { "RubberCallSignal", "RubberCallHandshake" });
            RMMRubberCall.DeviceChange += RMMRubberCall_DeviceChange;
            FpRubberCallON = new FatekProtocol();
            FpRubberCallON.WriteMixedDataComplete += FpRubberCallON_WriteMixedDataComplete;
            FpRubberCallOFF = new FatekProtocol();
            FpRubberCallOFF.WriteMixedDataComplete += FpRubberCallOFF_WriteMixedDataComplete;
            // Waits on the call handshake point with value "0", like RNUpLoadDevice does for the
            // upload.
            RNRubberCallDevice = new RequestNotify(deviceParam.StationName, "RubberCallHandshake", "0");
            RNRubberCallDevice.DeviceActionComplete += RNRubberCallDevice_DeviceActionComplete;
            #endregion
        }
        /// <summary>
        /// Chooses the material to weigh and refreshes the UI list. It leaves a detail already in
        /// Metering as the current one, and otherwise advances the first WaitMetering detail; in
        /// both cases the barcode state is reset to NotScanning. When no section is in Metering,
        /// nothing changes. The returned flag is the local variable, not the field.
        /// </summary>
        private bool RubberMaterialMetering()
        {
            bool isDownload = false;
            try
            {
                MaterialNo = "";
                #region 获取计量物料
                // The first section in Metering is the active one; every other method here uses
                // the same rule, so the order of the list decides which section runs.
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                FormulaDetail fd = null;
                if (sf != null)
                {
                    // A detail still in Metering is reused, so calling this twice without a weight
                    // read in between keeps the same material.
                    fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (fd != null)
                    {
                        fd.materialMeteringState = MaterialMeteringState.Metering;
                        MaterialNo = fd.MaterialNo;
                        fd.BarcodeState = BarcodeScanState.NotScanning;
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("当前计量料号为:{0}", fd.MaterialNo));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                    }
                    else
                    {
                        // Advancing only the first WaitMetering detail keeps at most one detail in
                        // Metering, which every other lookup relies on.
                        fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.WaitMetering).FirstOrDefault();
                        if (fd != null)
                        {
                            fd.materialMeteringState = MaterialMeteringState.Metering;
                            MaterialNo = fd.MaterialNo;
                            fd.BarcodeState = BarcodeScanState.NotScanning;
                        }
                    }
                    // Raised outside the branches so that either way of choosing a material
                    // reports it; no event is raised when all details are complete.
                    if (fd != null)
                    {
                        if (RubberMaterialChange != null)
                            RubberMaterialChange(fd.MaterialNo, fd.Weight, RealTimeValue.currentRubberNotify.CurrentRubberBatch);
                    }
                #endregion

                    #region 显示在UI界面
                    try
                    {
                        // Rebuilds the bound list on the UI thread through BeginInvoke, so the
                        // refresh runs after this method returns and sees the states as they are
                        // at that time.
                        Application.Current.Dispatcher.BeginInvoke(new Action(
                            delegate ()
                            {
                                RealTimeValue.listRubberMaterialNotifys.Clear();
                                foreach (FormulaDetail s in sf.listFormulaDetails)
                                {
                                    MaterialNotify mn = new MaterialNotify();
                                    mn.MaterialNo = s.MaterialNo;
                                    mn.PlanValue = Convert.ToDouble(s.Weight).ToString();
                                    mn.ActualValue = Convert.ToDouble(s.ActualValue).ToString();
                                    // Maps metering states to display codes: WaitMetering 2,
                                    // Metering 1, complete and anything else 0. The weight
                                    // read-back looks for rows with code 1.
                                    switch (s.materialMeteringState)
                                    {
                                        case MaterialMeteringState.WaitMetering: mn.MeteringState = 2; break;
                                        case MaterialMeteringState.Metering: mn.MeteringState = 1; break;
                                        case MaterialMeteringState.MeteringComplete: mn.MeteringState = 0; break;
                                        default: mn.MeteringState = 0; break;
                                    }
                                    RealTimeValue.listRubberMaterialNotifys.Add(mn);
                                }
                            }));
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                }
                return isDownload;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                return isDownload;
            }
        }
        /// <summary>
        /// Writes the current detail's set weight, drop and tolerances plus the metering flag to
        /// the registers of the Formula_Type group. isRunOrEnd true uses the first writers, whose
        /// completion starts metering; false uses the _Next writers, whose completion goes to the
        /// upload handshake. The method blocks for up to 10 s waiting for all confirmations and
        /// otherwise repeats itself on a background worker.
        /// </summary>
        private void DownloadFormula(string MeteringFlag, bool isRunOrEnd)
        {
            try
            {
                isDownload = false;
                // A missing group yields null, and the loops below throw into the outer catch,
                // which logs without retrying.
                SystemClass.Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.Formula_Type).FirstOrDefault();
                string[] strValue;
                listFormula.Clear();
                #region 获取计量物料配方
                // Without an active section or detail a blank FormulaDetail is used, so the writes
                // carry whatever default values that type has.
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                FormulaDetail fd = null;
                if (sf != null)
                {
                    fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (fd == null)
                    {
                        fd = new FormulaDetail();
                    }
                }
                else
                {
                    fd = new FormulaDetail();
                }
                arrLog = new ArrayList();
                arrLog.Add(string.Format("配方开始下载，料号为：{0}", fd.MaterialNo));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                #endregion
                #region 循环下载配方
                // Each address to be sent gets an unconfirmed entry before any write goes out. The
                // completion handlers mark entries by address and set isDownload once none is
                // left. If the group holds none of the five titles, listFormula stays empty, no
                // write can confirm, and the download is resent every 10 s.
                foreach (SystemClass.Device dt in group.listDevices.Where(dv => new string[] { "SetValue", "Drop", "OverproofUp", "OverproofDown", "RubberMeteringFlag" }.Contains(dv.Title)))
                {
                    listFormula.Add(new FormulaSetComplete() { IO_Address = dt.IO_Address, isSetComplete = false });
                }
                // Walks every device of the group; titles other than the five known ones reach the
                // default branch and are skipped.
                foreach (SystemClass.Device di in group.listDevices)
                {
                    strValue = new string[1];
                    decimal logValue = fd.Weight;
                    switch (di.Title)
                    {
                        case "SetValue":
                            if (isRunOrEnd)
                            {
                                // Values are scaled by 100 and floored before conversion: a weight
                                // of 12.345 becomes 1234.5, then 1234, and is passed to
                                // Convert10To16 with 8. A scaled value above int.MaxValue makes
                                // int.Parse throw; the outer catch logs it, and no retry follows.
                                FpDownloadSetValue.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new string[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.Weight * 100).ToString()), 8) });
                                break;
                            }
                            else
                            {
                                FpDownloadSetValue_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new string[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.Weight * 100).ToString()), 8) });
                                break;
                            }
                        case "Drop":
                            logValue = fd.Drop;
                            if (isRunOrEnd)
                            {
                                FpDownloadDrop.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.Drop * 100).ToString()), 8) });
                                break;
                            }
                            else
                            {
                                FpDownloadDrop_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.Drop * 100).ToString()), 8) });
                                break;
                            }
                        case "OverproofUp":
                            logValue = fd.OverproofUp;
                            if (isRunOrEnd)
                            {
                                FpDownloadOverproofUp.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.OverproofUp * 100).ToString()), 8) });
                                break;
                            }
                            else
                            {
                                FpDownloadOverproofUp_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.OverproofUp * 100).ToString()), 8) });
                                break;
                            }
                        case "OverproofDown":
                            logValue = fd.OverproofDown;
                            if (isRunOrEnd)
                            {
                                FpDownloadOverproofDown.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.OverproofDown * 100).ToString()), 8) });
                                break;
                            }
                            else
                            {
                                FpDownloadOverproofDown_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new String[] { Function.GetIns().Convert10To16(int.Parse(Math.Floor(fd.OverproofDown * 100).ToString()), 8) });
                                break;
                            }
                        // The flag argument is a decimal string, converted with 4 instead of 8;
                        // "1" becomes int 1 before conversion.
                        case "RubberMeteringFlag":
                            logValue = fd.OverproofDown;
                            if (isRunOrEnd)
                            {
                                FpDownloadFpMeteringFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new string[] { Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4) });
                                break;
                            }
                            else
                            {
                                FpDownloadFpMeteringFlag_Next.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, di.IO_Address, new string[] { Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4) });
                                break;
                            }
                        // continue skips the send log for devices that were not written.
                        default:
                            continue;
                    }
                    arrLog = new ArrayList();
                    arrLog.Add(deviceParam.StationName + "  " + di.IO_Address + " 长度" + di.Length + "    " + strValue.Length + "  值" + logValue + "   Send");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                }
                #endregion

                // Polls isDownload every 100 ms for at most 100 rounds, so the calling thread
                // blocks up to 10 s; the completion handler that sets the flag runs on another
                // thread.
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isDownload)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                // On timeout the whole download is resent from a background worker, so the caller
                // returns while the retry chain repeats every 10 s until a full set of
                // confirmations arrives or Dispose sets the flag.
                if (!isDownload)
                {
                    try
                    {
                        // The worker only calls this method again; the outer call returns right
                        // after RunWorkerAsync.
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                DownloadFormula(MeteringFlag, isRunOrEnd);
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
                return;
            }
        }
        /// <summary>
        /// Completion for first-download writes. It marks the entry whose address equals the first
        /// key of the reply and, once every entry is marked, sets isDownload and starts metering
        /// through MNMeteringStartRun.
        /// </summary>
        private void FpDownload_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 下载配方  " + key + " " + pointValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                // Only the first key is matched, so each reply confirms one register; a reply for
                // an address not in listFormula marks nothing.
                FormulaSetComplete f = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (f != null)
                {
                    f.isSetComplete = true;
                }
                // Count 0 is reached once per download when the last entry is marked. If
                // listFormula is empty, any reply would meet it, but no write is sent for such a
                // group.
                if (listFormula.Where(isc => isc.isSetComplete == false).Count() == 0)
                {
                    isDownload = true;
                    #region MeteringStart
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方下载成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                        // Metering starts only after every register of the first download is
                        // confirmed, so the PLC never begins with a partial formula.
                        MNMeteringStartRun();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Same bookkeeping as the first-download handler, but on completion it goes to the upload
        /// handshake-off step, because the previous material's upload is still open.
        /// </summary>
        private void FpDownload_Next_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + " 下载配方  " + key + " " + pointValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                FormulaSetComplete f = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (f != null)
                {
                    f.isSetComplete = true;
                }
                if (listFormula.Where(isc => isc.isSetComplete == false).Count() == 0)
                {
                    isDownload = true;
                    #region MeteringStart
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("配方下载成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                        // Here the download happened inside the upload sequence, so finishing it
                        // means clearing the handshake rather than starting metering again.
                        UpLoadDeviceRun();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Reacts to a change of the upload signal or handshake. When both read "1", metering has
        /// finished on the PLC side and the barcode check decides whether the upload can start now
        /// or must wait for a scan.
        /// </summary>
        private void RMMUpLoad_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in DeviceValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + " " + DeviceValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                #region UpLoad ON
                // For example {signal "1", handshake "0"} gives 1 match against 2 entries, so
                // nothing happens; only {"1","1"} goes on.
                var pairs = from pair in DeviceValue
                            where DeviceValue[pair.Key] == "1"
                            select pair;
                if (pairs.Count() == DeviceValue.Count())
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料计量完成，胶料数据上传讯号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    arrLog = new ArrayList();
                    arrLog.Add("计量完成,等待数据上传");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                    ScanBarcodeCheckRun();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Sets the upload input and upload-complete coils to 1 and waits up to 10 s for
        /// confirmation, resending from a background worker on timeout. The completion handler
        /// continues the sequence.
        /// </summary>
        private void UpLoadON()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传交握信号开始ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                isUpLoadON = false; ;
                // Both coils are looked up by the configured titles in the "Interaction" group; a
                // missing title leaves a null device, and its IO_Address access throws into the
                // outer catch without a retry.
                SystemClass.Device dInput = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                SystemClass.Device dIPC = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();
                FpUpLoadON.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteMixedValue, new string[,] {
                    { dInput.IO_Address, "1" },
                    { dIPC.IO_Address, "1"}
                });
                // Same 100 ms × 100 polling as the download, on isUpLoadON.
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isUpLoadON)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                // A resend writes both coils again; a confirmation of either copy sets the flag.
                if (!isUpLoadON)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                UpLoadON();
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Confirms the coils-ON write. Outside MANUAL running state it reads the weight next; in
        /// MANUAL it skips the read and goes straight to the handshake-off step, so no weight is
        /// recorded and no detail changes state.
        /// </summary>
        private void FpUpLoadON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isUpLoadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  ON 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                arrLog.Add("胶磅数据上传信号 ON 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                // arrLog is appended to after the debug write, so the NORMAL log entry also
                // repeats the per-address lines gathered above.
                if (RealTimeValue.runningState != RunningState.MANUAL)
                {
                    arrLog.Add("手工磅数据上传信号 ON  成功");
                    arrLog.Add("手工磅数据开始上传");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    // GetWeighing blocks this completion callback for up to 10 s while it waits
                    // for the read.
                    GetWeighing();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    UpLoadDeviceRun();
                }
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传交握信号 ON 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Reads the registers of the devices titled "01" in the GetWeighing group and waits up to
        /// 10 s for the reply, resending the read from a background worker on timeout.
        /// </summary>
        private void GetWeighing()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("开始获取计量重量");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                isWeighingComplete = false;
                SystemClass.Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();
                string deviceAddress = "";
                // Joins the matching addresses with commas and splits them again for the read;
                // with devices A and B this gives "A,B" and then {A, B}. With no "01" device the
                // read gets a single empty address.
                foreach (SystemClass.Device di in group.listDevices)
                {
                    switch (di.Title)
                    {
                        case "01":
                            deviceAddress = deviceAddress == "" ? di.IO_Address : deviceAddress + "," + di.IO_Address;
                            break;
                        default:
                            break;
                    }
                }
                // The reply goes to FpUpLoad_ReadMixedDataComplete, which records the weight and
                // chooses the next step.
                FpUpLoad.ReadMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.ReadMixedValue, deviceAddress.Split(','));

                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isWeighingComplete)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isWeighingComplete)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                GetWeighing();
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Turns the weight reply into the next step. For each address in the GetWeighing group it
        /// marks the current detail complete with the read value, raises the record events and
        /// shows the value. It then chooses the next material download (isNext "1") or the
        /// end-of-metering flag (isNext "2").
        /// </summary>
        private void FpUpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isWeighingComplete = true;
                // "2" is the default, so a reply with no matching address or no active section
                // ends metering through MeteringFlag("2").
                string isNext = "2";
                SystemClass.Group group = deviceService.listGroups.Where(n => n.Name == deviceParam.GetWeighing).FirstOrDefault();
                // The inner loop breaks at the first matching device, so each returned address is
                // handled once. A second matching address finds the detail already complete, takes
                // the fd-null branch and moves the section to Discharge.
                foreach (string IO_Address in pointValue.Keys)
                {
                    foreach (SystemClass.Device di in group.listDevices)
                    {
                        if (IO_Address == di.IO_Address)
                        {
                            SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                            FormulaDetail fd = null;
                            if (sf != null)
                            {
                                fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                                #region 显示在UI界面
                                try
                                {
                                    // The display update is queued to the UI thread and changes
                                    // the row shown as metering (code 1), which
                                    // RubberMaterialMetering set up.
                                    Application.Current.Dispatcher.BeginInvoke(new Action(
                                        delegate ()
                                        {
                                            var finds = from findItem in RealTimeValue.listRubberMaterialNotifys
                                                        where findItem.MeteringState == 1
                                                        select findItem;
                                            MaterialNotify find = finds.FirstOrDefault();
                                            if (find != null)
                                            {
                                                // The raw value is converted with Convert16To10 and
                                                // divided by 100, undoing the ×100 scaling of the
                                                // download; a converted value of 1234 shows as
                                                // 12.34.
                                                find.ActualValue = (decimal.Parse(Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString()) / 100).ToString();
                                            }
                                        }));
                                }
                                catch (Exception)
                                {
                                }
                                #endregion
                                if (fd != null)
                                {
                                    // Marking the detail complete before building the record means
                                    // a failure in the record block does not stop the sequence.
                                    fd.materialMeteringState = MaterialMeteringState.MeteringComplete;
                                    fd.ActualValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString()) / 100;
                                    #region 记录胶料计量重量
                                    // A failure while building or raising the record is caught
                                    // and logged. The state change above stays, and the sequence
                                    // goes on.
                                    try
                                    {
                                        WeighingRecordModel wrm = new WeighingRecordModel();
                                        wrm.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                        wrm.ScaleNo = deviceParam.ScaleType;
                                        wrm.StepNo = sf.Section;
                                        wrm.Batch = sf.CurrentBatch;
                                        wrm.ChannelNo = int.Parse(fd.Sequence.ToString());
                                        wrm.MaterialNo = fd.MaterialNo;
                                        wrm.WeighingValue = fd.ActualValue;
                                        wrm.Barcode = fd.Barcode;
                                        wrm.BucketNo = 0;
                                        wrm.AreaNo = 0;
                                        if (WeighingRecord != null)
                                        {
                                            WeighingRecord(new List<WeighingRecordModel> { wrm });
                                        }
                                        if (ScaleWeighingRecordBarcode != null)
                                        {
                                            ScaleWeighingRecordBarcode(wrm);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                                    }
                                    #endregion

                                    // Mirrors the value into slot 1 or 2 depending on which
                                    // metering flag is set on the shared notify object; with
                                    // neither set it is not mirrored.
                                    if (RealTimeValue.currentRubberNotify.CurrentMatering1)
                                    {
                                        RealTimeValue.currentRubberNotify.ActualValue1 = fd.ActualValue.ToString();
                                    }
                                    else if (RealTimeValue.currentRubberNotify.CurrentMatering2)
                                    {
                                        RealTimeValue.currentRubberNotify.ActualValue2 = fd.ActualValue.ToString();
                                    }
                                    else
                                    {

                                    }
                                }
                                else
                                {
                                    // No detail in Metering means nothing was pending for this
                                    // read, so the section is sent toward discharge.
                                    sf.rubberMeteringState = MeteringState.Discharge;//如果没有发现扫码计量完成，则直接执行排料操作
                                    isNext = "2";
                                }
                                #region 判断是否全部计量，如果为全部计量完成排料状态，如果未全部计量完则继续计量
                                // Runs in both branches above, so it decides isNext even after the
                                // fd-null branch; for example 3 details with 2 complete give a
                                // count of 1 and isNext "1".
                                if (sf.listFormulaDetails.Where(wm => wm.materialMeteringState != MaterialMeteringState.MeteringComplete).Count() == 0)
                                {
                                    sf.rubberMeteringState = MeteringState.Discharge;
                                    isNext = "2";
                                }
                                else
                                {
                                    isNext = "1";
                                }
                            }
                            else
                            {
                                isNext = "2";
                            }
                            #endregion
                            break;
                        }
                    }
                }
                arrLog = new ArrayList();
                arrLog.Add("获取计量重量成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                arrLog = new ArrayList();
                arrLog.Add("胶磅数据上传成功");
                arrLog.Add("胶磅数据上传讯号 OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                // "1" picks the next material and downloads it through the _Next writers, whose
                // completion clears the upload handshake. "2" writes the end flag, whose
                // completion also clears the handshake. Either way the handshake is cleared only
                // after the PLC has its next instruction.
                if (isNext == "1")
                {
                    RubberMaterialMetering();
                    // The metering flag register gets "1" here, because isNext is "1" on this
                    // branch.
                    DownloadFormula(isNext, false);
                }
                else
                {
                    // The string is written to the flag register as it is, without the conversion
                    // DownloadFormula applies.
                    MeteringFlag(isNext);
                }
            }            
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Resets both upload coils to 0 with the same 10 s wait and background retry as UpLoadON;
        /// its completion closes the upload cycle.
        /// </summary>
        private void UpLoadOFF()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传交握信号开始OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                isUpLoadOFF = false;
                SystemClass.Device dInput = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.INUpLoad).FirstOrDefault();
                SystemClass.Device dIPC = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.UpLoadComplete).FirstOrDefault();
                // The same two coils as UpLoadON, now with "0".
                FpUpLoadOFF.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteMixedValue, new string[,] {
                    { dInput.IO_Address, "0" },
                    { dIPC.IO_Address, "0"}
                });
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isUpLoadOFF)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isUpLoadOFF)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                UpLoadOFF();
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Closes an upload cycle: clears the displayed barcode and raises MeteringComplete when
        /// any section is waiting in Discharge, which is how outside code learns a batch is ready
        /// to discharge.
        /// </summary>
        private void FpUpLoadOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "胶磅数据上传  " + key + "  OFF 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                arrLog.Add("胶磅数据上传信号 OFF 成功");
                arrLog.Add("胶磅计量完成，数据上传完成，执行磅秤排料判断");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                arrLog = new ArrayList();
                arrLog.Add("PC 数据上传交握信号开始OFF 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                // Clearing the barcode here means the next material's display starts empty.
                RealTimeValue.currentRubberNotify.RubberBarcode = "";
                // A section still in Metering raises nothing; the cycle continues with the next
                // download or metering start already sent to the PLC.
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                {
                    if (MeteringComplete != null)
                    {
                        MeteringComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Shared entry to the handshake-off wait, reached after a _Next download, after the
        /// end-of-metering flag and after a MANUAL-state coils-ON.
        /// </summary>
        private void UpLoadDeviceRun()
        {
            try
            {
                if (RNUpLoadDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手工磅获取PLC 交握OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RNUpLoadDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Once the PLC handshake reaches the configured value, the PC side clears its own coils
        /// through UpLoadOFF.
        /// </summary>
        private void RNUpLoadDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("手工磅获取PLC 交握OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                UpLoadOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Writes the end-of-metering flag (called with "2" in the shown code) to the SignalFlag
        /// register named by deviceParam, with the same 10 s wait and background retry as the other
        /// writes.
        /// </summary>
        private void MeteringFlag(string strValue)
        {
            try
            {
                isMeteringFlag = false;
                SystemClass.Device deviceMF = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.MeteringFlag).FirstOrDefault();
                // A missing "SignalFlag" group or flag title throws into the outer catch, which
                // logs without retrying.
                FpMeteringFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, deviceMF.IO_Address, new string[] { strValue });//通知PLC下载新的配方，或者停止计量
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isMeteringFlag)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isMeteringFlag)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                MeteringFlag(strValue);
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Confirms the flag write and moves on to the handshake-off wait; the message put in
        /// arrLog is not written to the log here.
        /// </summary>
        private void FpMeteringFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isMeteringFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 胶磅计量旗标 1(通知PLC下载新的配方或停止) 写入成功");
                UpLoadDeviceRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Public start of a batch: picks the first material, then downloads it through the first
        /// writers, so confirmation leads to MNMeteringStartRun.
        /// </summary>
        public void MeteringRun()
        {
            RubberMaterialMetering();
            DownloadFormula("1", true);
        }
        /// <summary>
        /// Public so the PLC metering start can also be triggered from outside; it does nothing if
        /// the notifier was not built.
        /// </summary>
        public void MNMeteringStartRun()
        {
            try
            {
                if (MNMeteringStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动胶磅开始计量讯号已启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    MNMeteringStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Only logs; after this the PLC's upload signal and handshake drive the next step through
        /// RMMUpLoad_DeviceChange.
        /// </summary>
        private void MNMeteringStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("启动胶磅开始计量讯号成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Handles a scan from the serial scanner for the current material. A barcode starting with
        /// the general prefix is accepted at once; any other is checked through bMaterialBarcode,
        /// with a shelf-life check for material type "2". Accepted scans write "0" to the scan flag
        /// and rejections "1". A scan that arrives after metering waits in WaitScanning also starts
        /// the upload.
        /// </summary>
        private void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
                // Returns a fresh FormulaDetail holding only the number and type of the current
                // material, so the scan is judged against the material being weighed.
                FormulaDetail fd = GetScanMaterialNo();
                // A scan with no current material is dropped without any PLC write.
                if (fd.MaterialNo == "") return;
                // The same static lock guards ScanBarcodeCheckRun, so a scan and the end of
                // metering cannot both decide the barcode state at once. UpLoadON runs inside this
                // lock and may hold it for up to 10 s.
                lock (scanBarcodeState)
                {
                    // NotScanning means metering is still running; an accepted barcode only marks
                    // the detail, and the upload later starts from ScanBarcodeCheckRun.
                    if (GetIsScanBarcode() == BarcodeScanState.NotScanning)
                    {
                        RealTimeValue.currentRubberNotify.RubberBarcode = data;
                        #region 写数据库
                        MaterialBarcodeModel mbm = new MaterialBarcodeModel();
                        mbm.Barcode = data;
                        mbm.MaterialNo = fd.MaterialNo;
                        mbm.BarcodeShelfLife = false;
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("计量未完成，条码已扫描成功:{0}", data));
                        // Prefix match ignoring case: with the setting "ABC", the scan "abc123"
                        // has length 6 ≥ 3 and its first three characters upper-case to "ABC", so
                        // it is treated as general and skips the database check.
                        if (mbm.Barcode.Length >= SystemSetting.ScanGeneralBarcode.Length && mbm.Barcode.Substring(0, SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemSetting.ScanGeneralBarcode.ToUpper())
                        {
                            UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                            ScanBarcodeFlag("0");
                            arrLog.Add("计量未完成，通用条码");
                        }
                        else
                        {
                            // Material type "2" sets BarcodeShelfLife, which is passed to the
                            // check together with the barcode.
                            if (fd.MaterialType == "2") mbm.BarcodeShelfLife = true;
                            // The verdict comes from CheckRubberScaleBarcode alone; the later
                            // UpdateRubberScaleBarcode result is not used.
                            bool isSuccess = bMaterialBarcode.CheckRubberScaleBarcode(mbm);
                            if (isSuccess)
                            {
                                try
                                {
                                    UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                                    ScanBarcodeFlag("0");
                                    bool isSuccess2 = bMaterialBarcode.UpdateRubberScaleBarcode(mbm);
                                    arrLog.Add("计量未完成，数据库条码");
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // "1" on the scan flag marks a rejected barcode; the detail stays
                                // NotScanning, so a new scan is judged again.
                                ScanBarcodeFlag("1");
                                arrLog.Add("计量未完成，错误条码");
                            }
                        }
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                        #endregion
                    }
                    else if (GetIsScanBarcode() == BarcodeScanState.WaitScanning)
                    {
                        // WaitScanning means metering finished before a valid scan, so an accepted
                        // barcode here also starts the upload that ScanBarcodeCheckRun held back.
                        RealTimeValue.currentRubberNotify.RubberBarcode = data;
                        #region 写数据库
                        MaterialBarcodeModel mbm = new MaterialBarcodeModel();
                        mbm.Barcode = data;
                        mbm.MaterialNo = fd.MaterialNo;
                        mbm.BarcodeShelfLife = false;
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("计量完成，条码已扫描成功:{0}", data));
                        if (mbm.Barcode.Length >= SystemSetting.ScanGeneralBarcode.Length && mbm.Barcode.Substring(0, SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemSetting.ScanGeneralBarcode.ToUpper())
                        {
                            UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                            ScanBarcodeFlag("0");
                            // UpLoadON blocks up to 10 s here, inside the lock and before this log
                            // entry is written.
                            UpLoadON();
                            arrLog.Add("计量完成，通用条码");
                        }
                        else
                        {
                            if (fd.MaterialType == "2") mbm.BarcodeShelfLife = true;
                            bool isSuccess = bMaterialBarcode.CheckRubberScaleBarcode(mbm);
                            if (isSuccess)
                            {
                                try
                                {
                                    ScanBarcodeFlag("0");
                                    UpdateScanBarcode(BarcodeScanState.ScanComplete, data);
                                    UpLoadON();
                                    bool isSuccess2 = bMaterialBarcode.UpdateRubberScaleBarcode(mbm);
                                    arrLog.Add("计量完成，数据库条码");
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                ScanBarcodeFlag("1");
                                arrLog.Add("计量完成，错误条码");
                            }
                        }
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                        #endregion
                    }
                    else
                    {
                        // Any other state, ScanComplete in practice, means the material already
                        // has a barcode; the scan is answered with "1" and changes nothing.
                        ScanBarcodeFlag("1");
                        arrLog = new ArrayList();
                        arrLog.Add("该原料已扫描完成");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL, deviceParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Never returns null; without an active section or detail, or after an exception, the
        /// returned object carries FormulaDetail's default fields.
        /// </summary>
        private FormulaDetail GetScanMaterialNo()
        {
            FormulaDetail fm = new FormulaDetail();
            try
            {
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetail fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (fd != null)
                    {
                        fm.MaterialNo = fd.MaterialNo;
                        fm.MaterialType = fd.MaterialType;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
            return fm;
        }
        /// <summary>
        /// Writes the scan verdict ("0" accepted, "1" rejected) to the SignalFlag register titled
        /// by deviceParam, with the same 10 s wait and background retry; the completion then
        /// signals the scanner group.
        /// </summary>
        private void ScanBarcodeFlag(string strValue)
        {
            try
            {
                isScanBarcodeFlag = false;
                SystemClass.Device deviceMF = deviceService.listGroups.Where(g => g.Name == "SignalFlag").ToList().FirstOrDefault().listDevices.Where(t => t.Title == deviceParam.RubberScanBarcodeFlag).FirstOrDefault();
                FpScanBarcodeFlag.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteRegisterValue, deviceMF.IO_Address, new string[] { strValue });
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isScanBarcodeFlag)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isScanBarcodeFlag)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                ScanBarcodeFlag(strValue);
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Signals the scanner group only after the verdict register is confirmed, so the PLC reads
        /// the new value first.
        /// </summary>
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Public so outside code can trigger the scanner group action; skipped when the notifier
        /// is null.
        /// </summary>
        public void ScanBarcodeRunAction()
        {
            try
            {
                if (MNScanBarcodeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫描发送启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    MNScanBarcodeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        private void MNScanBarcodeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫描发送完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// 检查条码是否已扫描
        /// </summary>
        public void ScanBarcodeCheckRun()
        {
            try
            {
                // With scanning not set to "Y", the upload starts at once and barcodes play no
                // part.
                if (SystemSetting.ScanRubberBarcode == "Y")
                {
                    lock (scanBarcodeState)
                    {
                        // A barcode accepted during metering lets the upload go at once; otherwise
                        // the detail is marked WaitScanning and the upload waits for
                        // netBarcode_DataReceived.
                        if (GetIsScanBarcode() == BarcodeScanState.ScanComplete)
                        {
                            UpLoadON();
                        }
                        else
                        {
                            // The barcode is reset to empty along with the state, so a later
                            // accepted scan fills it in.
                            UpdateScanBarcode(BarcodeScanState.WaitScanning, "");
                        }
                    }
                }
                else
                {
                    UpLoadON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Reports the barcode state of the current detail. With no active section or detail, or on
        /// error, it answers ScanComplete, so ScanBarcodeCheckRun goes straight to the upload.
        /// </summary>
        private BarcodeScanState GetIsScanBarcode()
        {
            try
            {
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetail fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (fd != null)
                        return fd.BarcodeState;
                    else
                        return BarcodeScanState.ScanComplete;
                }
                return BarcodeScanState.ScanComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
                return BarcodeScanState.ScanComplete;
            }
        }
        /// <summary>
        /// Static, so one lock is shared by every RubberStation instance in the process.
        /// </summary>
        private static object scanBarcodeState = new Object();
        /// <summary>
        /// Sets state and barcode on the current detail only; without one nothing changes, and the
        /// write is silently skipped.
        /// </summary>
        private void UpdateScanBarcode(BarcodeScanState barcodeState, string Barcode)
        {
            try
            {
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetail fd = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringState.Metering).FirstOrDefault();
                    if (fd != null)
                    {
                        fd.BarcodeState = barcodeState;
                        fd.Barcode = Barcode;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Public start of the scale discharge: first the scale laser point is awaited, then the
        /// discharge group runs from its completion.
        /// </summary>
        public void DischargeLaserDeviceRun()
        {
            try
            {
                if (RNDischargeLaserDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料雷射信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RNDischargeLaserDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        private void RNDischargeLaserDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料雷射信号 ON Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                DischargeRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Runs the discharge group only after the laser condition has completed.
        /// </summary>
        private void DischargeRun()
        {
            try
            {
                if (MNDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶磅排料讯号开始执行");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    MNDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Clears the UI material list and the shared notify object on the UI thread, then moves a
        /// section to MiddleDischarge and raises DischargeComplete.
        /// </summary>
        private void MNDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(
                                    delegate ()
                                    {
                                        RealTimeValue.listRubberMaterialNotifys.Clear();
                                        RealTimeValue.currentRubberNotify.DisposeList();
                                    }));
                arrLog = new ArrayList();
                // LastOrDefault picks the most recently listed section in Discharge; with none,
                // the event is still raised.
                SectionFormula sf = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).LastOrDefault();
                if (sf != null)
                {
                    sf.rubberMeteringState = MeteringState.MiddleDischarge;
                }
                arrLog.Add("胶磅排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                if (DischargeComplete != null)
                {
                    DischargeComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Public start of the middle-bucket discharge through the middle laser point.
        /// </summary>
        public void MiddleDischargeLaserDeviceRun()
        {
            try
            {
                if (RNMiddleDischargeLaserDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料中间桶雷射信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RNMiddleDischargeLaserDevice.DeviceAction();
                    // Raised right after DeviceAction is called, so listeners hear of the start
                    // before the laser condition completes.
                    if (MiddleDischargeStart != null)
                    {
                        MiddleDischargeStart(deviceParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// The middle discharge group runs only after the middle laser condition completes.
        /// </summary>
        private void RNMiddleDischargeLaserDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料中间桶雷射信号 ON Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                MiddleDischargeRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Skipped when the middle discharge notifier was not built.
        /// </summary>
        private void MiddleDischargeRun()
        {
            try
            {
                if (MNMiddleDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶磅中间桶排料启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    MNMiddleDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Raises MiddleDischargeComplete and then MeteringComplete, so listeners can start the
        /// next cycle. The MiddleDischarge section stays in the list; only the manual switch
        /// removes such sections.
        /// </summary>
        private void MNMiddleDischargeStart_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                if (MiddleDischargeComplete != null)
                {
                    MiddleDischargeComplete(deviceParam.ScaleType);
                }
                if (MeteringComplete != null)
                {
                    MeteringComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Only a "1" reading acts: it sets auto mode for display and raises AutoComplete while the
        /// system is Running; other values are ignored.
        /// </summary>
        private void RMPLCAuto_DeviceChange(string PointAddress, string PointValue)
        {
            try
            {
                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RealTimeValue.autoRubberNotify.AutoModel = true;
                    if (RealTimeValue.RunState == SRunEnum.Running)
                    {
                        if (AutoComplete != null)
                        {
                            AutoComplete();
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// A "1" reading switches the station to manual: it clears auto mode and process flags,
        /// drops the UI list and stops pending waits. It then writes the reset values, removes
        /// sections in MiddleDischarge and raises ManualComplete. Other values are ignored.
        /// </summary>
        private void RMPLCManual_DeviceChange(string PointAddress, string PointValue)
        {
            try
            {
                if (PointValue == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RealTimeValue.autoRubberNotify.AutoModel = false;
                    RealTimeValue.MachineAlarm.RubberMeteringProcess = false;
                    RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                    Application.Current.Dispatcher.BeginInvoke(new Action(
                        delegate ()
                        {
                            RealTimeValue.listRubberMaterialNotifys.Clear();
                        }));
                    // Dispose sets all wait flags to true, so running wait loops exit at their
                    // next 100 ms check without scheduling a retry, and it reinitialises the
                    // notifiers.
                    Dispose();
                    // Writes "0" to every device of the RubberReset group through MDRRubberReset.
                    RRubberResetRun();
                    // Sections still in Metering or Discharge are kept; only MiddleDischarge ones
                    // are removed from the caller's list.
                    listRubberSectionFormulaModels.RemoveAll(meterState => meterState.rubberMeteringState == MeteringState.MiddleDischarge);
                    if (ManualComplete != null)
                    {
                        ManualComplete();
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Writes the given values as coils starting at the "PLCAuto" address of the "Interaction"
        /// group, with the same 10 s wait and background retry on isAutoManual.
        /// </summary>
        private void AutoManualWrite(string[] strValue)
        {
            try
            {
                isAutoManual = false;
                SystemClass.Device d = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "PLCAuto").FirstOrDefault();
                // Uses the coil write command, unlike the register writes used for formula and
                // flag values.
                FpAutoManual.WriteSeriesData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteCoilStatus, d.IO_Address, strValue);
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 10000)
                    {
                        if (isAutoManual)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isAutoManual)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                AutoManualWrite(strValue);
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Only confirms the write and logs; it starts no further step.
        /// </summary>
        private void FpAutoManual_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isAutoManual = true;
                arrLog = new ArrayList();
                arrLog.Add("手自动切换完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Calls Dispose on the writer before WriteMixedValue, the same order Dispose uses, so each
        /// reset starts from that state.
        /// </summary>
        private void RRubberResetRun()
        {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Reset completion starts nothing; the manual switch continues without waiting for it.
        /// </summary>
        private void MDRRubberReset_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
        }
        /// <summary>
        /// Same both-points-at-"1" rule as the upload signal: for example {"1","0"} gives 1 match
        /// against 2 entries and is ignored.
        /// </summary>
        private void RMMRubberCall_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in DeviceValue.Keys)
                {
                    arrLog.Add(deviceParam.StationName + "  " + key + " " + DeviceValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                #region RubberCall ON
                var pairs = from pair in DeviceValue
                            where DeviceValue[pair.Key] == "1"
                            select pair;
                if (pairs.Count() == DeviceValue.Count())
                {
                    RubberCallON();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// Sets the two call-receive coils to 1 and waits for confirmation; the completion then
        /// waits for the PLC's call handshake.
        /// </summary>
        private void RubberCallON()
        {
            try
            {
                isRubberCallON = false;
                SystemClass.Device dInput = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "RubberCallRecive").FirstOrDefault();
                SystemClass.Device dIPC = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "RubberCallReciveComplete").FirstOrDefault();
                FpRubberCallON.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteMixedValue, new string[,] {
                    { dInput.IO_Address, "1" },
                    { dIPC.IO_Address, "1"}
                });
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    // The limit is 5000 ms here, so the call handshake retries after 5 s instead
                    // of 10 s.
                    while (i * 100 < 5000)
                    {
                        if (isRubberCallON)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isRubberCallON)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                RubberCallON();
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// No try block here: an exception thrown by RubberCallDeviceRun's logging is caught inside
        /// that method, and the flag is set before it.
        /// </summary>
        private void FpRubberCallON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isRubberCallON = true;
            RubberCallDeviceRun();
        }
        /// <summary>
        /// Skipped when the notifier is null, in which case the call sequence stops with the coils
        /// still at 1.
        /// </summary>
        private void RubberCallDeviceRun()
        {
            try
            {
                if (RNRubberCallDevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料叫料 PLC 交握 OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                    RNRubberCallDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// After the PLC handshake reaches the configured value, the PC coils are cleared.
        /// </summary>
        private void RNRubberCallDevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料叫料 PLC 交握 OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NORMAL);
                RubberCallOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        /// <summary>
        /// The same coils as RubberCallON, reset to "0" with a 5 s wait and background retry.
        /// </summary>
        private void RubberCallOFF()
        {
            try
            {
                isRubberCallOFF = false;
                SystemClass.Device dInput = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "RubberCallRecive").FirstOrDefault();
                SystemClass.Device dIPC = deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "RubberCallReciveComplete").FirstOrDefault();
                FpRubberCallOFF.WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.WriteMixedValue, new string[,] {
                    { dInput.IO_Address, "0" },
                    { dIPC.IO_Address, "0"}
                });
                Task.WaitAll(Task.Factory.StartNew(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isRubberCallOFF)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                    }
                }));

                if (!isRubberCallOFF)
                {
                    try
                    {
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += delegate (object send, DoWorkEventArgs args)
                            {
                                RubberCallOFF();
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
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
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
        /// Completes the call cycle by raising CallComplete once the coils are confirmed at 0.
        /// </summary>
        private void FpRubberCallOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isRubberCallOFF = true;
            if (CallComplete != null)
            {
                CallComplete();
            }
        }
        /// <summary>
        /// Resets the station's state for reuse rather than releasing it: all wait flags go true,
        /// every notifier is reinitialised, the reset writer is disposed and the UI list is
        /// cleared. It is also called from the manual switch, so the instance keeps working
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            // Setting the flags to true makes every wait loop in progress exit and skip its retry,
            // which ends the resend chains.
            isAutoManual = true;
            isDownload = true;
            isUpLoadOFF = true;
            isUpLoadON = true;
            isWeighingComplete = true;
            isMeteringFlag = true;
            isScanBarcodeFlag = true;
            isRubberCallON = true;
            isRubberCallOFF = true;
            // These calls have no null checks, so Dispose throws on an instance from the
            // parameterless constructor.
            RNDischargeLaserDevice.InitLoad();
            RNMiddleDischargeLaserDevice.InitLoad();
            RNUpLoadDevice.InitLoad();
            MNDischargeStart.InitLoad();
            MNMeteringStart.InitLoad();
            MNMiddleDischargeStart.InitLoad();
            MNScanBarcodeStart.InitLoad();
            RNRubberCallDevice.InitLoad();
            // RRubberResetRun also calls Dispose on this writer right before each reset write.
            MDRRubberReset.Dispose();
            // Queued to the UI thread, so the list is cleared after Dispose returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(
                                    delegate ()
                                    {
                                        RealTimeValue.listRubberMaterialNotifys.Clear();
                                    }));
        }
    }
}
