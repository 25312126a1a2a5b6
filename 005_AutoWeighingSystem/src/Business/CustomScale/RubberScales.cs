/*
 * Runs one rubber scale through its PLC weighing cycle, its barcode scanner and its two discharge
 * steps, and keeps the progress in the current work order's rubber sections and their formula
 * details. MeteringRun chooses the section and detail, writes the formula registers and then
 * starts metering. When the PLC raises its upload request, the PC turns the Receive coils on,
 * reads the weight and records it. It then either writes the next detail's formula or writes the
 * metering flag, releases the handshake and turns the coils off. Each PLC write or read clears a
 * bool that its completion callback sets again; the caller polls that bool for a bounded time and
 * retries. Results leave through the events, each tagged with ScaleType.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.GroupDevice;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.CustomModel;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.Handshake;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// 胶料秤（CustomMachine 机台的胶磅）
    /// </summary>
    public class RubberScales : IDisposable
    {
        /// <summary>
        /// Supplies the group names used to look up devices (Fromula, UploadWeighings,
        /// GetWeighings, ConduitNo, FunctionFlag, MeteringStart, ScanBarcodeStart, DischargeStart,
        /// MiddleDischargeStart). It also supplies ScaleType, which names the log target, forms the
        /// handshake names and is the argument of every event this class raises.
        /// </summary>
        private ScaleGroupParamModel scaleGroupParam = null;

        /// <summary>
        /// 日志记录
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// 配方表(当前批次)
        /// </summary>
        private WorkOrderModel CurrentWorkOrder = new WorkOrderModel();

        /// <summary>
        /// 配方表(当前段码)：工单的胶料段集合（工单 Dispose 时会换新集合，所以每次从工单读取）
        /// </summary>
        private List<SectionFormulaModel> listRubberSectionFormulaModels { get { return CurrentWorkOrder.listRubberSectionFormulas; } }

        /// <summary>
        /// 条码业务
        /// </summary>
        private B_MaterialBarcode bMaterialBarcode = new B_MaterialBarcode();

        /// <summary>
        /// 称量记录业务
        /// </summary>
        private B_WeighingRecord bWeighingRecord = new B_WeighingRecord();

        /// <summary>
        /// 装运的原料
        /// </summary>
        private string MaterialNo = "";

        /// <summary>
        /// PLC通讯(胶磅)
        /// </summary>
        private DeviceService.Device.DeviceService deviceService = null;
        /// <summary>
        /// 下载配方指令(设定值)
        /// </summary>
        private FatekProtocol FpDownloadSetValue = null;
        /// <summary>
        /// 下载指令(吸收值)
        /// </summary>
        private FatekProtocol FpDownloadDrop = null;
        /// <summary>
        /// 下载指令(超差比率上限)
        /// </summary>
        private FatekProtocol FpDownloadOverproofUp = null;
        /// <summary>
        /// 下载指令(超差比率下限)
        /// </summary>
        private FatekProtocol FpDownloadOverproofDown = null;
        /// <summary>
        /// 下载配方指令(计量旗标)
        /// </summary>
        private FatekProtocol FpDownloadFpMeteringFlag = null;

        /// <summary>
        /// 下载配方指令(设定值)后续
        /// </summary>
        private FatekProtocol FpDownloadSetValue_Next = null;
        /// <summary>
        /// 下载指令(吸收值)后续
        /// </summary>
        private FatekProtocol FpDownloadDrop_Next = null;
        /// <summary>
        /// 下载指令(超差比率上限)后续
        /// </summary>
        private FatekProtocol FpDownloadOverproofUp_Next = null;
        /// <summary>
        /// 下载指令(超差比率下限)后续
        /// </summary>
        private FatekProtocol FpDownloadOverproofDown_Next = null;
        /// <summary>
        /// 下载配方指令(计量旗标)后续
        /// </summary>
        private FatekProtocol FpDownloadFpMeteringFlag_Next = null;

        /// <summary>
        /// 下载状态
        /// </summary>
        private bool isDownload = true;
        /// <summary>
        /// 下载点位
        /// </summary>
        private List<FormulaSetCompleteModel> listFormula = new List<FormulaSetCompleteModel>();

        /// <summary>
        /// 握手机制(写入)计量后数据上传
        /// </summary>
        public DeviceService.Handshake.PLCRepuestHandshake H_RubberUpLoad = null;
        /// <summary>
        /// 数据上传指令(ON)
        /// </summary>
        private FatekProtocol FpUpLoadON = null;
        /// <summary>
        /// 数据上传指令(OFF)
        /// </summary>
        private FatekProtocol FpUpLoadOFF = null;
        /// <summary>
        /// 数据上传指令(读取)
        /// </summary>
        private FatekProtocol FpUpLoad = null;
        /// <summary>
        /// 数据读取状态
        /// </summary>
        private bool isWeighingComplete = true;
        /// <summary>
        /// 数据上传状态(ON)
        /// </summary>
        private bool isUpLoadON = true;
        /// <summary>
        /// 数据上传状态(OFF)
        /// </summary>
        private bool isUpLoadOFF = true;

        /// <summary>
        /// 握手机制(写入)只能计量开始
        /// </summary>
        private DeviceService.Device.Group MeteringStartGroup = null;
        /// <summary>
        /// PC-side handshake on the MeteringStart group. MNMeteringStartRun fires it once every
        /// write of the first-pass formula set has completed. Its completion handler only logs.
        /// </summary>
        private DeviceService.Handshake.PCRequestHandshake H_MeteringStart = null;

        /// <summary>
        /// 计量控制字
        /// </summary>
        private FatekProtocol FpMeteringFlag = null;
        /// <summary>
        /// 写入计量旗标状态
        /// </summary>
        private bool isMeteringFlag = true;

        /// <summary>
        /// 条码枪
        /// </summary>
        NetRs232 netBarcode;

        /// <summary>
        /// 扫描旗标指令
        /// </summary>
        private FatekProtocol FpScanBarcodeFlag = null;

        /// <summary>
        /// 握手机制(信号交握)扫描启动
        /// </summary>
        private DeviceService.Device.Group ScanBarcodeStartGroup = null;
        /// <summary>
        /// PC-side handshake on the ScanBarcodeStart group. It fires after every scan flag write
        /// completes, whether the flag written was 0 (accepted) or 1 (rejected or repeated).
        /// </summary>
        private DeviceService.Handshake.PCRequestHandshake H_ScanBarcodeStart = null;
        /// <summary>
        /// (控制条码枪旗标)状态
        /// </summary>
        private bool isScanBarcodeFlag = true;

        /// <summary>
        /// 握手机制 胶磅排料
        /// </summary>
        private DeviceService.Device.Group DischargeStartGroup = null;
        /// <summary>
        /// Fired from DischargeRun's polling loop on the first check that sees RubberLaser true.
        /// Its completion moves the last section in Discharge to MiddleDischarge and raises
        /// DischargeComplete.
        /// </summary>
        private DeviceService.Handshake.PCRequestHandshake H_DischargeStart = null;
        /// <summary>
        /// 排料锁
        /// </summary>
        private bool isRubberDischarge = false;

        /// <summary>
        /// 接料桶排料
        /// </summary>
        private DeviceService.Device.Group MiddleDischargeStartGroup = null;
        /// <summary>
        /// Fired from MiddleDischargeRun's loop once DeliverRubberLaser is true. Its completion
        /// only logs and raises MiddleDischargeComplete; it changes no section state.
        /// </summary>
        private DeviceService.Handshake.PCRequestHandshake H_MiddleDischargeStart = null;
        /// <summary>
        /// 中间桶排料锁
        /// </summary>
        private bool isRubberMiddleDischarge = false;

        /// <summary>
        /// 呼叫ON
        /// </summary>
        private FatekProtocol FpRubberCallON = null;
        /// <summary>
        /// 呼叫OFF
        /// </summary>
        private FatekProtocol FpRubberCallOFF = null;
        /// <summary>
        /// 呼叫状态(ON)
        /// </summary>
        private bool isRubberCallON = true;
        /// <summary>
        /// 呼叫状态(OFF)
        /// </summary>
        private bool isRubberCallOFF = true;

        /// <summary>
        /// 握手机制 呼叫重置
        /// </summary>
        public DeviceService.Handshake.PLCRepuestHandshake H_RubberCall = null;

        /// <summary>
        /// 多点重置
        /// </summary>
        private MoreDeviceWrite MDRRubberReset = null;

        /// <summary>
        /// 状态监控(自动)
        /// </summary>
        public MonitorDevice rubberAuto = null;
        /// <summary>
        /// 状态监控(手动)
        /// </summary>
        public MonitorDevice rubberManual = null;

        /// <summary>
        /// Static, so this single lock object is shared by every RubberScales instance.
        /// </summary>
        private static object scanBarcodeState = new object();

        /// <summary>
        /// 称量记录委托事件
        /// </summary>
        public event WeighingRecordEventArgs WeighingRecord;
        /// <summary>
        /// 扫描条码记录委托事件
        /// </summary>
        public event WeighingRecordEventArgs ScaleWeighingRecordBarcode;
        /// <summary>
        /// 称量完成回调函数(下载，启动PLC)
        /// </summary>
        public event ScaleEventArgs MeteringComplete;
        /// <summary>
        /// Shape of the state events. Every raise in this class passes scaleGroupParam.ScaleType,
        /// so one listener serving several scales can tell which scale finished a step.
        /// </summary>
        public delegate void ScaleEventArgs(string ScaleType);
        /// <summary>
        /// 排料完成回调函数
        /// </summary>
        public event ScaleEventArgs DischargeComplete;
        /// <summary>
        /// 接料桶排料完成委托事件
        /// </summary>
        public event ScaleEventArgs MiddleDischargeComplete;
        /// <summary>
        /// Shape of the record events. FpUpLoad_ReadSeriesDataComplete gives WeighingRecord and
        /// ScaleWeighingRecordBarcode each a new one-element list, and both lists hold the same
        /// WeighingRecordModel instance, so a change made by one subscriber is seen by the other.
        /// </summary>
        public delegate void WeighingRecordEventArgs(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels);
        /// <summary>
        /// 呼叫完成
        /// </summary>
        public event ScaleEventArgs CallComplete;
        /// <summary>
        /// 自动模式
        /// </summary>
        public event ScaleEventArgs AutoComplete;
        /// <summary>
        /// 手动模式
        /// </summary>
        public event ScaleEventArgs ManualComplete;

        /// <summary>
        /// Builds every protocol writer, handshake, reset writer and monitor up front and
        /// subscribes their completion handlers, so later methods only send requests. Group lookups
        /// use FirstOrDefault, so a missing name leaves a group null. The RubberReset group is
        /// dereferenced at once outside any try block, so the device service must contain it or the
        /// constructor throws a NullReferenceException.
        /// </summary>
        public RubberScales(ScaleGroupParamModel scaleGroupParam, DeviceService.Device.DeviceService deviceService, WorkOrderModel CurrentWorkOrder)
        {
            this.scaleGroupParam = scaleGroupParam;
            this.deviceService = deviceService;
            // The work order is held by reference. listRubberSectionFormulaModels reads its
            // listRubberSectionFormulas on every access, so the section and detail states changed
            // here are the ones seen by every other holder of the same order.
            this.CurrentWorkOrder = CurrentWorkOrder;

            //下载配方(设定值)
            FpDownloadSetValue = new FatekProtocol();
            // All five first-pass writers report to one handler. That handler finds the written
            // address in listFormula, so a writer only has to report the address it wrote, not
            // which formula field it carried.
            FpDownloadSetValue.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            //下载配方(吸收值)
            FpDownloadDrop = new FatekProtocol();
            FpDownloadDrop.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            //下载配方(超差比率上限)
            FpDownloadOverproofUp = new FatekProtocol();
            FpDownloadOverproofUp.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            //下载配方(超差比率下限)
            FpDownloadOverproofDown = new FatekProtocol();
            FpDownloadOverproofDown.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            //下载旗标
            FpDownloadFpMeteringFlag = new FatekProtocol();
            FpDownloadFpMeteringFlag.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;

            // listFormula is only cleared and refilled inside DownloadFormula under its own lock.
            // Both completion handlers take the same lock to mark entries and count them.
            listFormula = new List<FormulaSetCompleteModel>();
            //下载配方（后续）
            FpDownloadSetValue_Next = new FatekProtocol();
            // The five _Next writers mirror the first five but report to
            // FpDownload_Next_WriteSeriesDataComplete. When every write is set, that handler
            // releases the upload handshake instead of starting metering. DownloadFormula's
            // isRunOrEnd argument picks which set is used.
            FpDownloadSetValue_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadDrop_Next = new FatekProtocol();
            FpDownloadDrop_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadOverproofUp_Next = new FatekProtocol();
            FpDownloadOverproofUp_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadOverproofDown_Next = new FatekProtocol();
            FpDownloadOverproofDown_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;
            FpDownloadFpMeteringFlag_Next = new FatekProtocol();
            FpDownloadFpMeteringFlag_Next.WriteSeriesDataComplete += FpDownload_Next_WriteSeriesDataComplete;

            //新胶交握
            H_RubberUpLoad = new DeviceService.Handshake.PLCRepuestHandshake(scaleGroupParam.ScaleType);
            // Handshake names are ScaleType plus a fixed suffix. For example, ScaleType "Rubber"
            // gives "Rubber-UploadWeighing", and the same string is used for the start name and
            // the request name.
            H_RubberUpLoad.StartName = string.Format("{0}-{1}", scaleGroupParam.ScaleType, "UploadWeighing");
            H_RubberUpLoad.RequestName = string.Format("{0}-{1}", scaleGroupParam.ScaleType, "UploadWeighing");
            // DeviceActionComplete, raised when the PLC asks to upload, starts the exchange with
            // UpLoadON. RequestActionComplete, which follows GetRequestOFF, ends it with
            // UpLoadOFF.
            H_RubberUpLoad.DeviceActionComplete += H_RubberUpLoad_DeviceActionComplete;
            H_RubberUpLoad.RequestActionComplete += H_RubberUpLoad_RequestActionComplete;

            FpUpLoadON = new FatekProtocol();
            //计量数据上传(MR0的ON)
            FpUpLoadON.WriteSeriesDataComplete += FpUpLoadON_WriteSeriesDataComplete;
            // FpUpLoad reads the weight registers. Its completion handler decides the rest of the
            // cycle: write the next detail's formula or write the metering flag.
            FpUpLoad = new FatekProtocol();
            //计量数据上传
            FpUpLoad.ReadSeriesDataComplete += FpUpLoad_ReadSeriesDataComplete;
            FpUpLoadOFF = new FatekProtocol();
            //计量数据上传(MR0的OFF)
            FpUpLoadOFF.WriteSeriesDataComplete += FpUpLoadOFF_WriteSeriesDataComplete;

            //计量启动
            MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.MeteringStart).FirstOrDefault();
            // If no group carries the configured MeteringStart name, MeteringStartGroup is null
            // and that null is what the handshake receives.
            H_MeteringStart = new DeviceService.Handshake.PCRequestHandshake(MeteringStartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MeteringStart.DeviceActionComplete += H_MeteringStart_DeviceActionComplete;

            //计量控制字
            FpMeteringFlag = new FatekProtocol();
            FpMeteringFlag.WriteSeriesDataComplete += FpMeteringFlag_WriteSeriesDataComplete;

            try
            {
                //胶磅RS232
                string[] para = SystemClass.SystemSetting.ScanBarcodeCOM.Split(',');
                // ScanBarcodeCOM must have exactly five comma-separated parts, e.g.
                // "COM3,9600,0,8,1". The first part is passed as a string and the second and
                // fourth as ints. The third and fifth are cast to the System.IO.Ports Parity and
                // StopBits enums, where 0 is Parity.None and 1 is StopBits.One. Any other count
                // leaves netBarcode null, so only ManualBarcode_DataReceived can reach the scan
                // handler.
                if (para.Count() == 5)
                {
                    netBarcode = new NetRs232(para[0], int.Parse(para[1]), (System.IO.Ports.Parity)int.Parse(para[2]), int.Parse(para[3]), (System.IO.Ports.StopBits)int.Parse(para[4]));
                    netBarcode.DataReceived += netBarcode_DataReceived;
                    netBarcode.Open();
                }
            }
            catch (Exception ex)
            {
                // An exception from parsing, from building NetRs232 or from Open is logged, and
                // construction goes on without a scanner subscription.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }

            //扫描旗标
            FpScanBarcodeFlag = new FatekProtocol();
            FpScanBarcodeFlag.WriteSeriesDataComplete += FpScanBarcodeFlag_WriteSeriesDataComplete;
            //扫描启动
            ScanBarcodeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.ScanBarcodeStart).FirstOrDefault();
            // The scan start handshake uses the same IP, port and station as the other PLC
            // handshakes, with an empty second argument.
            H_ScanBarcodeStart = new DeviceService.Handshake.PCRequestHandshake(ScanBarcodeStartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_ScanBarcodeStart.DeviceActionComplete += H_ScanBarcodeStart_DeviceActionComplete;

            //排料启动
            DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.DischargeStart).FirstOrDefault();
            H_DischargeStart = new DeviceService.Handshake.PCRequestHandshake(DischargeStartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_DischargeStart.DeviceActionComplete += H_DischargeStart_DeviceActionComplete;
            //中间桶排料启动
            MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.MiddleDischargeStart).FirstOrDefault();
            H_MiddleDischargeStart = new DeviceService.Handshake.PCRequestHandshake(MiddleDischargeStartGroup, "", deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MiddleDischargeStart.DeviceActionComplete += H_MiddleDischargeStart_DeviceActionComplete;

            //呼叫
            FpRubberCallON = new FatekProtocol();
            FpRubberCallON.WriteSeriesDataComplete += FpRubberCallON_WriteSeriesDataComplete;

            FpRubberCallOFF = new FatekProtocol();
            FpRubberCallOFF.WriteSeriesDataComplete += FpRubberCallOFF_WriteSeriesDataComplete;
            //信号交握 呼叫重置
            H_RubberCall = new PLCRepuestHandshake("");
            // Unlike H_RubberUpLoad, this handshake is built with an empty string, but its names
            // still carry ScaleType, e.g. "Rubber-RubberCall". DeviceActionComplete turns the call
            // coils on and RequestActionComplete turns them off.
            H_RubberCall.StartName = string.Format("{0}-{1}", scaleGroupParam.ScaleType, "RubberCall");
            H_RubberCall.RequestName = string.Format("{0}-{1}", scaleGroupParam.ScaleType, "RubberCall");
            H_RubberCall.DeviceActionComplete += H_RubberCall_DeviceActionComplete;
            H_RubberCall.RequestActionComplete += H_RubberCall_RequestActionComplete;

            //状态重置
            MoreDeviceValue moreDeviceValue;
            List<MoreDeviceValue> listMoreDeviceValue = new List<MoreDeviceValue>();
            // Every device in the RubberReset group gets one entry with its own address and data
            // type. Its value array holds one "0" per unit of Length, so a device of Length 3 gets
            // {"0","0","0"}.
            foreach (Device dr in deviceService.listGroups.Where(n => n.Name == "RubberReset").FirstOrDefault().listDevices)
            {
                moreDeviceValue = new MoreDeviceValue();
                moreDeviceValue.IO_Address = dr.IO_Address;
                moreDeviceValue.DataType = dr.DataType;
                moreDeviceValue.Value = new string[dr.Length];
                for (int i = 0; i < dr.Length; i++)
                {
                    moreDeviceValue.Value[i] = "0";
                }
                listMoreDeviceValue.Add(moreDeviceValue);
            }
            // The reset writer holds the whole zero list, so RRubberResetRun resets every
            // RubberReset device in one call.
            MDRRubberReset = new MoreDeviceWrite(listMoreDeviceValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MDRRubberReset.DeviceActionComplete += MDRRubberReset_DeviceActionComplete;

            //自动状态
            rubberAuto = new MonitorDevice("");
            // The two monitors only get a name and a handler here. Their handlers act only when
            // the argument's ToString is "1": Auto sets AutoModel, and Manual tears the cycle
            // down.
            rubberAuto.MonitorName = "Auto";
            rubberAuto.DeviceActionComplete += rubberAuto_DeviceActionComplete;
            //手动状态
            rubberManual = new MonitorDevice("");
            rubberManual.MonitorName = "Manual";
            rubberManual.DeviceActionComplete += rubberManual_DeviceActionComplete;
        }
        #region 下载配方
        /// <summary>
        /// 下载配方
        /// </summary>
        private void DownloadFormula(string MeteringFlag, bool isRunOrEnd)
        {
            // DownloadFormula writes the current detail's set value, drop, upper and lower
            // tolerance and the metering flag to the Fromula registers, then waits for every write
            // to be confirmed. isRunOrEnd true sends through the first-pass writers, whose
            // completion starts metering. False sends through the _Next writers, whose completion
            // releases the upload handshake. Writes not confirmed within the wait are all sent
            // again from a background worker.
            try
            {
                // isDownload is cleared before any write. The wait below then ends only when a
                // completion handler sees every entry of this attempt set, or when Dispose sets
                // the flag to true.
                isDownload = false;
                // The Fromula group lists the target registers, and each device's Title picks the
                // field to write. A Title outside the five known ones is skipped. If the group is
                // missing, the loop throws into the catch at the end, which logs and returns with
                // no retry.
                Group group = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.Fromula).FirstOrDefault();

                // The lock is held across every write and every entry added. A completion handler
                // arriving early on another thread therefore waits on this lock until the list is
                // complete before it marks and counts entries.
                lock (listFormula)
                {
                listFormula.Clear();
                FormulaDetailModel formulaDetail;

                // Only the first section in Metering and its first detail in Metering are used.
                // MeteringRun and RubberMaterialMetering set those states before this method is
                // called.
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                if (sf != null)
                {
                    formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                    if (formulaDetail == null)
                    {
                        // No detail of the section is in Metering, so a default FormulaDetailModel is
                        // written. The registers still get written, and the completion count can
                        // still reach zero.
                        formulaDetail = new FormulaDetailModel();
                    }
                }
                else
                {
                    // No section is in Metering. As above, a default FormulaDetailModel is written so
                    // the write set still completes.
                    formulaDetail = new FormulaDetailModel();
                }
                // Each device with a known Title gets one register write and one
                // FormulaSetCompleteModel with isSetComplete false. A group holding all five
                // Titles yields five entries, and isDownload returns to true only after callbacks
                // for five distinct addresses.
                foreach (Device d in group.listDevices)
                {
                    //下载设定值
                    if (d.Title == "SetValue" && isRunOrEnd)
                    {
                        // The value is scaled to hundredths and floored before conversion.
                        // SetValue 12.345 becomes 1234.5, which floors to 1234; that integer is
                        // passed to Convert10To16 with 8 as the second argument. A negative value
                        // floors downward, e.g. -0.005 gives -1.
                        FpDownloadSetValue.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.SetValue * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.SetValue}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        // The entry is added after its write is sent. A callback on another thread
                        // still finds it, because the lock taken above is held until the loop
                        // ends.
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    else if (d.Title == "SetValue" && isRunOrEnd == false)
                    {
                        // Same register and same scaled value as the first-pass branch. Only the
                        // writer differs, so completion continues with H_RubberUpLoadRequest
                        // rather than MNMeteringStartRun.
                        FpDownloadSetValue_Next.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.SetValue * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.SetValue}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    //下载吸收值
                    if (d.Title == "Drop" && isRunOrEnd)
                    {
                        // Drop is scaled the same way as the set value: 0.5 becomes 50 before
                        // conversion.
                        FpDownloadDrop.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Drop * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.Drop}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    else if (d.Title == "Drop" && isRunOrEnd == false)
                    {
                        FpDownloadDrop_Next.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.Drop * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.Drop}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }

                    //下载超差比率上限
                    if (d.Title == "OverproofUp" && isRunOrEnd)
                    {
                        // The tolerance limits use the same hundredths scaling, e.g. 1.25 becomes
                        // 125.
                        FpDownloadOverproofUp.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofUp * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.OverproofUp}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    else if (d.Title == "OverproofUp" && isRunOrEnd == false)
                    {
                        FpDownloadOverproofUp_Next.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofUp * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.OverproofUp}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }

                    //下载超差比率下限
                    if (d.Title == "OverproofDown" && isRunOrEnd)
                    {
                        FpDownloadOverproofDown.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofDown * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.OverproofDown}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    else if (d.Title == "OverproofDown" && isRunOrEnd == false)
                    {
                        FpDownloadOverproofDown_Next.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(Math.Floor(formulaDetail.OverproofDown * 100).ToString()), 8)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{formulaDetail.OverproofDown}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }

                    //下载计量旗标
                    if (d.Title == "RubberMeteringFlag" && isRunOrEnd)
                    {
                        // The flag is not scaled. MeteringFlag is parsed as an integer and
                        // converted with 4 as the second argument. Both shown callers pass "1"; a
                        // non-numeric string throws into the catch at the end of the method.
                        FpDownloadFpMeteringFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{MeteringFlag}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }
                    else if (d.Title == "RubberMeteringFlag" && isRunOrEnd == false)
                    {
                        FpDownloadFpMeteringFlag_Next.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, d.IO_Address, new[] { $"{ Function.GetIns().Convert10To16(int.Parse(MeteringFlag), 4)}" });
                        arrLog = new ArrayList();
                        arrLog.Add($"产线:{deviceService.LineNo},配方属性:{d.Title},点位:{d.IO_Address}，长度:{d.Length},值:{MeteringFlag}，工单:{CurrentWorkOrder.WorkOrderNo},批次:{CurrentWorkOrder.CurrentBatch} send");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                        listFormula.Add(new FormulaSetCompleteModel() { IO_Address = d.IO_Address, isSetComplete = false });
                    }

                }
                }
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    // Polls isDownload every 100 ms for at most 100 rounds, so the calling thread
                    // blocks for up to about 10 s. A confirmation arriving on another thread ends
                    // the wait early.
                    for (int i = 0; i < 100; i++)
                    {
                        if (isDownload)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // If any write is still unconfirmed, the whole method runs again on a
                // BackgroundWorker. listFormula is rebuilt and every register is written again,
                // not only the missing ones. This repeats after each wait until a completion
                // handler or Dispose sets isDownload.
                if (isDownload == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            DownloadFormula(MeteringFlag, isRunOrEnd);
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 下载配方返回值(First WriteSeriesData Over)
        /// </summary>
        /// <param name="sender">设定值,吸收值,超差比率上限,超差比率下限,写入启动旗标</param>
        /// <param name="pointValue">X点位,写入值</param>
        private void FpDownload_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                // Logs every address and value the writer reports. This line is written without
                // ScaleType, unlike the summary lines below.
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceService.LineNo + " 下载配方  " + key + " " + pointValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction);
                bool allSet;
                // Entries are marked and counted under the lock DownloadFormula holds while it
                // builds the list, so this count never runs over a half-built list from another
                // thread.
                lock (listFormula)
                {
                    // Only the first reported address is matched. An address with no entry changes
                    // nothing, but the count below still runs.
                    FormulaSetCompleteModel fsc = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First())?.FirstOrDefault();
                    if (fsc != null)
                    {
                        fsc.isSetComplete = true;
                    }
                    // allSet is true once no entry is left false. With five entries it turns true
                    // on the fifth distinct address; an empty list also counts as all set.
                    allSet = listFormula.Where(isc => isc.isSetComplete == false).Count() == 0;
                }
                if (allSet)
                {
                    // Setting isDownload here ends DownloadFormula's polling, which then returns
                    // without retrying.
                    isDownload = true;
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                        // This step runs only once the first-pass formula is fully written: it
                        // asks the PLC through the MeteringStart handshake to start weighing.
                        MNMeteringStartRun();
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

        /// <summary>
        /// Mirror of FpDownload_WriteSeriesDataComplete for the _Next writers, with the same
        /// marking, counting and isDownload rule. Only the step taken once every entry is set
        /// differs.
        /// </summary>
        private void FpDownload_Next_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceService.LineNo + " 下载配方  " + key + " " + pointValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction);
                bool allSet;
                lock (listFormula)
                {
                    FormulaSetCompleteModel fsc = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First())?.FirstOrDefault();
                    if (fsc != null)
                    {
                        fsc.isSetComplete = true;
                    }
                    allSet = listFormula.Where(isc => isc.isSetComplete == false).Count() == 0;
                }
                if (allSet)
                {
                    isDownload = true;
                    try
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                        arrLog = new ArrayList();
                        arrLog.Add("下载配方讯号 OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                        // After a following detail's formula is written, the upload handshake is
                        // released. The next steps are RequestActionComplete, then UpLoadOFF, and
                        // MeteringComplete is raised only if some section is in Discharge.
                        H_RubberUpLoadRequest();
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
        #endregion 
        #region 数据上传
        /// <summary>
        /// 数据上传
        /// </summary>
        private void H_RubberUpLoad_DeviceActionComplete(object ActionEventArgs)
        {
            // The PLC has raised its upload request, and the PC answers by turning the Receive
            // coils on.
            UpLoadON();
        }

        /// <summary>
        /// 上传ON
        /// </summary>
        private void UpLoadON()
        {
            try
            {
                // isUpLoadON is cleared before the write so the polling below waits for
                // FpUpLoadON_WriteSeriesDataComplete. Dispose also sets it to true to end the
                // wait.
                isUpLoadON = false;
                // Receive is the device of that Title in the UploadWeighings group. A missing
                // group or device throws into the catch, which logs and returns with no retry.
                Device ReceiveDevice = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.UploadWeighings).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                // Two coils starting at the Receive address are written 1 and 1. UpLoadOFF later
                // writes 0 and 0 to the same pair.
                FpUpLoadON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteMultipleCoils, ReceiveDevice.IO_Address, new[] { "1", "1" });
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    // Same bounded wait as in DownloadFormula: at most 100 checks 100 ms apart,
                    // about 10 s. After that a BackgroundWorker calls UpLoadON again, which
                    // rewrites both coils.
                    for (int i = 0; i < 100; i++)
                    {
                        if (isUpLoadON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isUpLoadON == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadON();
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 上传ON返回
        /// </summary>
        private void FpUpLoadON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Ends UpLoadON's wait before anything else, so an exception below is logged but
                // no retry of the coil write follows.
                isUpLoadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceService.LineNo + "胶磅数据上传  " + key + "  ON 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                //写入状态
                arrLog.Add("胶磅数据上传信号 ON 成功");
                // arrLog is not renewed after the first write, so this write and the next one
                // repeat the per-address lines ahead of the status text.
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                // Outside MANUAL the weight is read and the cycle goes on through GetWeighing. In
                // MANUAL the read is skipped and the handshake is released at once, so that cycle
                // leaves no weighing record.
                if (SystemClass.RealTimeValue.runningState != PropertyUI.RunningState.MANUAL)
                {
                    arrLog.Add("手工磅数据上传信号 ON  成功");
                    arrLog.Add("手工磅数据开始上传");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                    GetWeighing();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                    H_RubberUpLoadRequest();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 读取称量值
        /// </summary>
        private void GetWeighing()
        {
            try
            {
                // isWeighingComplete is cleared so the polling below waits for the read callback.
                // Dispose also sets it to true.
                isWeighingComplete = false;
                // The weight comes from the Weighings device of the GetWeighings group. Length
                // registers are read, starting at its address.
                Device WeighingDevice = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.GetWeighings).FirstOrDefault().listDevices.Where(t => t.Title == "Weighings")?.FirstOrDefault();
                FpUpLoad.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.ReadRegister, WeighingDevice.IO_Address, WeighingDevice.Length);
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    // Same wait shape: up to about 10 s, then a background retry that sends the
                    // read again.
                    for (int i = 0; i < 100; i++)
                    {
                        if (isWeighingComplete)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isWeighingComplete == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            GetWeighing();
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 获取称量值
        /// </summary>
        private void FpUpLoad_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // isWeighingComplete is set before any processing, so an exception later in this
                // handler is logged and does not cause a reread.
                isWeighingComplete = true;
                // The default "2" ends the run through MeteringFlag. It becomes "1" only when the
                // Metering section still has details that are not MeteringComplete.
                string FlageMetering = "2";

                //称量磅配方下载
                Group group = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.ConduitNo).FirstOrDefault();
                // Only returned addresses that also belong to a device in the ConduitNo group are
                // processed. If none match, the flag stays "2" and the metering flag is written.
                foreach (string IO_Address in pointValue.Keys)
                {
                    foreach (Device d in group.listDevices)
                    {
                        // The break stops at the first device with this address. Another returned
                        // address that also matches runs the whole block again against the then
                        // current detail.
                        if (IO_Address == d.IO_Address)
                        {
                            FormulaDetailModel formulaDetail;

                            // The same selection as in DownloadFormula, so the weight is applied
                            // to the detail whose formula was written.
                            SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                            if (sf != null)
                            {
                                formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                                // The UI change is queued on the dispatcher and runs later. It
                                // updates the first row with MeteringState 1, the row
                                // RubberMaterialMetering marked for the detail in Metering. Any
                                // exception from queueing is ignored.
                                try
                                {
                                    //UI更新称量实绩	
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        MaterialNotify materialNotify = SystemClass.RealTimeValue.listRubberMaterialNotifys.Where(wm => wm.MeteringState == 1)?.FirstOrDefault();
                                        if (materialNotify != null)
                                        {
                                            // The raw register text is converted and divided by
                                            // 100, so 1234 becomes 12.34. This undoes the
                                            // hundredths scaling used when writing.
                                            materialNotify.ActualValue = ((decimal.Parse(Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString())) / 100).ToString();
                                        }
                                    }));
                                }
                                catch (Exception)
                                {
                                }
                                if (formulaDetail != null)
                                {
                                    // The detail is marked complete before the record is built, so
                                    // the next RubberMaterialMetering call passes over it and
                                    // promotes the next WaitMetering detail.
                                    formulaDetail.materialMeteringState = MaterialMeteringStateEnum.MeteringComplete;
                                    // ActualValue is set here synchronously, so the table rebuilt
                                    // by RubberMaterialMetering for the next detail already shows
                                    // this weight.
                                    formulaDetail.ActualValue = decimal.Parse(Function.GetIns().Convert16To10(pointValue[IO_Address]).ToString()) / 100;
                                    //记录称量数据
                                    try
                                    {
                                        // The record takes Section and CurrentBatch from the
                                        // section, Sequence from the detail as the channel, and
                                        // fixed bucket and area numbers of 0. An exception thrown
                                        // by a subscriber is logged here and does not stop the
                                        // cycle.
                                        WeighingRecordModel WRM = new WeighingRecordModel();
                                        WRM.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                        WRM.ScaleNo = scaleGroupParam.ScaleType;
                                        WRM.StepNo = sf.Section;
                                        WRM.Batch = sf.CurrentBatch;
                                        WRM.ChannelNo = int.Parse(formulaDetail.Sequence.ToString());
                                        WRM.MaterialNo = formulaDetail.MaterialNo;
                                        WRM.WeighingValue = formulaDetail.ActualValue;
                                        WRM.BucketNo = 0;
                                        WRM.AreaNo = 0;
                                        if (WeighingRecord != null)
                                        {
                                            WeighingRecord(scaleGroupParam.ScaleType, new List<WeighingRecordModel>() { WRM });
                                        }
                                        if (ScaleWeighingRecordBarcode != null)
                                        {
                                            ScaleWeighingRecordBarcode(scaleGroupParam.ScaleType, new List<WeighingRecordModel>() { WRM });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                                    }
                                    // Only one display field is updated, chosen by which
                                    // CurrentMatering flag is set. With neither flag set, no
                                    // display value changes.
                                    if (SystemClass.RealTimeValue.currentRubberNotify.CurrentMatering1 == true)
                                    {
                                        SystemClass.RealTimeValue.currentRubberNotify.ActualValue1 = formulaDetail.ActualValue.ToString();
                                    }
                                    else if (SystemClass.RealTimeValue.currentRubberNotify.CurrentMatering2 == true)
                                    {
                                        SystemClass.RealTimeValue.currentRubberNotify.ActualValue2 = formulaDetail.ActualValue.ToString();
                                    }
                                }
                                else
                                {
                                    //任务置为排料
                                    sf.meteringState = MeteringStateEnum.Discharge;
                                    // With no detail in Metering the section is put into
                                    // Discharge. The check below still runs, though, and sets the
                                    // flag to "1" if any detail is not MeteringComplete; the
                                    // section then stays in Discharge.
                                    FlageMetering = "2";
                                }
                                //判断是否还有称量段
                                if (sf.listFormulaDetails.Where(wm => wm.materialMeteringState != MaterialMeteringStateEnum.MeteringComplete).Count() == 0)
                                {
                                    //任务置为排料
                                    sf.meteringState = MeteringStateEnum.Discharge;
                                    // Once every detail is MeteringComplete the section moves to
                                    // Discharge. FpUpLoadOFF_WriteSeriesDataComplete checks for
                                    // that state before raising MeteringComplete.
                                    FlageMetering = "2";
                                }
                                else
                                {
                                    // Details remain, for example three details with only the
                                    // first complete, so the flag is "1" and the next detail is
                                    // prepared.
                                    FlageMetering = "1";
                                }
                            }
                            else
                            {
                                FlageMetering = "2";
                            }
                            break;
                        }
                    }
                }

                arrLog = new ArrayList();
                arrLog.Add("胶磅数据上传成功");
                arrLog.Add("胶磅数据上传讯号 OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                // Flag "1" promotes the next detail and writes its formula through the _Next
                // writers. Flag "2" writes the metering flag register instead. Both paths release
                // the upload handshake once their writes are confirmed.
                if (FlageMetering == "1")
                {
                    //准备下一段胶重量
                    RubberMaterialMetering();
                    DownloadFormula(FlageMetering, false);
                }
                else
                {
                    // RubberMaterialMetering runs before the DownloadFormula call above because
                    // that call selects the detail in Metering; with the old detail already
                    // complete, it would otherwise write a default model.
                    MeteringFlag(FlageMetering);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 数据上传复位
        /// </summary>
        private void H_RubberUpLoadRequest()
        {
            // GetRequestOFF answers the PLC's upload request. Its RequestActionComplete callback
            // runs UpLoadOFF.
            if (H_RubberUpLoad != null)
            {
                H_RubberUpLoad.GetRequestOFF();
            }
        }

        /// <summary>
        /// 上传结束
        /// </summary>
        private void H_RubberUpLoad_RequestActionComplete(object ActionEventArgs)
        {
            UpLoadOFF();
        }

        /// <summary>
        /// 上传OFF
        /// </summary>
        private void UpLoadOFF()
        {
            try
            {
                // isUpLoadOFF is cleared so the polling waits for
                // FpUpLoadOFF_WriteSeriesDataComplete. Dispose sets it to true to end the wait.
                isUpLoadOFF = false;
                Device ReceiveDevice = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.UploadWeighings).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                // Writes 0 and 0 to the two Receive coils that UpLoadON set. It uses the same 10 s
                // wait and background retry.
                FpUpLoadOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteMultipleCoils, ReceiveDevice.IO_Address, new[] { "0", "0" });
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < 100; i++)
                    {
                        if (isUpLoadOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isUpLoadOFF == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            UpLoadOFF();
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 上传OFF返回后称量完成判断接下来操作
        /// </summary>
        private void FpUpLoadOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Ends UpLoadOFF's wait before any further step.
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(deviceService.LineNo + "胶磅数据上传  " + key + "  OFF 返回值   " + Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, scaleGroupParam.ScaleType);
                //写入状态
                arrLog.Add("胶磅数据上传信号 OFF 成功");
                arrLog.Add("胶磅计量完成，数据上传完成，执行磅秤排料判断");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                // The displayed barcode is cleared at the end of every upload, whether or not a
                // section finished.
                SystemClass.RealTimeValue.currentRubberNotify.RubberBarcode = "";
                //磅秤排料判断
                if (listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                {
                    // MeteringComplete fires whenever any section is in Discharge at this point,
                    // including one left there by an earlier cycle. A cycle that only moved on to
                    // the next detail raises nothing.
                    if (MeteringComplete != null)
                    {
                        MeteringComplete(scaleGroupParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
        #region 计量控制
        /// <summary>
        /// 计量命令执行
        /// </summary>
        public void MeteringRun()
        {
            // 机台只把段留在下载配方状态：没有计量中的段时，第一个下载配方的段开始计量
            if (listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering).Count() == 0)
            {
                // Takes the first section waiting in DownloadFormula only when none is in
                // Metering. For example, sections [MiddleDischarge, DownloadFormula,
                // DownloadFormula] make the second one Metering. A section already in Metering is
                // kept and used again.
                SectionFormulaModel next = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).FirstOrDefault();
                if (next != null)
                {
                    next.meteringState = MeteringStateEnum.Metering;
                }
            }
            // RubberMaterialMetering must run first so the detail to write is in Metering. The
            // following first-pass write starts metering once it is confirmed. With no section in
            // Metering, the registers receive a default FormulaDetailModel.
            RubberMaterialMetering();
            DownloadFormula("1", true);
        }
        #endregion
        #region 计量开始
        /// <summary>
        /// PLC LW1843置1
        /// </summary>
        public void MNMeteringStartRun()
        {
            try
            {
                // Only logs and fires the handshake. Confirmation arrives in
                // H_MeteringStart_DeviceActionComplete, which also only logs.
                if (H_MeteringStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动胶磅开始计量讯号已启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
                    H_MeteringStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 计量启动成功
        /// </summary>
        private void H_MeteringStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("启动胶磅开始计量讯号成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
        #region 控制字
        /// <summary>
        /// 计量旗标下载
        /// </summary>
        private void MeteringFlag(string strValue)
        {
            try
            {
                // isMeteringFlag is cleared so the polling waits for the write callback. Dispose
                // also sets it to true.
                isMeteringFlag = false;
                Device MeteringFlagDevice = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.FunctionFlag).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringFlag")?.FirstOrDefault();
                // The value is written as given, without the conversion DownloadFormula applies.
                // The shown caller passes "2". The target is the MeteringFlag device of the
                // FunctionFlag group.
                FpMeteringFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, MeteringFlagDevice.IO_Address, new string[] { strValue });
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    // At most about 10 s of waiting, then a background retry with the same value.
                    for (int i = 0; i < 100; i++)
                    {
                        if (isMeteringFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isMeteringFlag == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            MeteringFlag(strValue);
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 计量旗标下载成功
        /// </summary>
        private void FpMeteringFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Ends MeteringFlag's wait, then releases the upload handshake, which leads to
                // UpLoadOFF.
                isMeteringFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 胶磅计量旗标 1(通知PLC下载新的配方或停止) 写入成功");
                H_RubberUpLoadRequest();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
        #region 条码处理

        /// <summary>
        /// 获取当前配方胶料
        /// </summary>
        private bool RubberMaterialMetering()
        {
            bool flag = false;
            try
            {
                // MaterialNo is cleared first, so it stays empty when no section is in Metering or
                // no detail can be promoted.
                MaterialNo = "";
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                if (sf != null)
                {
                    // A detail already in Metering keeps that state but has its barcode state
                    // reset to NotScanning. Calling this again for the same detail therefore asks
                    // for a new scan.
                    FormulaDetailModel formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        formulaDetail.materialMeteringState = MaterialMeteringStateEnum.Metering;
                        MaterialNo = formulaDetail.MaterialNo;
                        formulaDetail.BarcodeState = BarcodeScanStateEnum.NotScanning;
                    }
                    else
                    {
                        // Otherwise the first WaitMetering detail in list order becomes Metering.
                        // For example, details [Complete, Wait, Wait] promote the second one.
                        formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.WaitMetering)?.FirstOrDefault();
                        if (formulaDetail != null)
                        {
                            formulaDetail.materialMeteringState = MaterialMeteringStateEnum.Metering;
                            MaterialNo = formulaDetail.MaterialNo;
                            formulaDetail.BarcodeState = BarcodeScanStateEnum.NotScanning;
                        }
                    }
                    // The table rebuild is queued on the UI dispatcher and reads the details when
                    // it runs. It shows their state at that moment, not at the moment of the call.
                    try
                    {
                        //UI更新实时计量表信息
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The whole table is cleared and rebuilt from the section's details,
                            // one row per detail in list order.
                            SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                            MaterialNotify mn;
                            foreach (FormulaDetailModel fd in sf.listFormulaDetails)
                            {

                                mn = new MaterialNotify();
                                mn.MaterialNo = fd.MaterialNo;
                                mn.PlanValue = Convert.ToDouble(fd.SetValue).ToString();
                                mn.ActualValue = Convert.ToDouble(fd.ActualValue).ToString();
                                // Row states are 1 for Metering, 2 for WaitMetering, and 0 for
                                // complete or any other state. The weight read handler finds the
                                // current row by MeteringState 1.
                                switch (fd.materialMeteringState)
                                {
                                    case MaterialMeteringStateEnum.WaitMetering:
                                        mn.MeteringState = 2;
                                        break;
                                    case MaterialMeteringStateEnum.Metering:
                                        mn.MeteringState = 1;
                                        break;
                                    case MaterialMeteringStateEnum.MeteringComplete:
                                        mn.MeteringState = 0;
                                        break;
                                    default:
                                        mn.MeteringState = 0;
                                        break;
                                }
                                SystemClass.RealTimeValue.listRubberMaterialNotifys.Add(mn);
                            }
                        }));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 扫描旗标下载
        /// </summary>
        private void ScanBarcodeFlag(string strValue)
        {
            try
            {
                // isScanBarcodeFlag is cleared so the polling waits for the write callback.
                // Dispose also sets it to true.
                isScanBarcodeFlag = false;
                Device ScanBarcodeFlagDevice = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.FunctionFlag).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "ScanBarcodeFlag")?.FirstOrDefault();
                // Writes "0" after an accepted scan and "1" after a rejected or repeated one, to
                // the ScanBarcodeFlag device of the FunctionFlag group. The wait and retry match
                // MeteringFlag.
                FpScanBarcodeFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteSingleRegister, ScanBarcodeFlagDevice.IO_Address, new string[] { strValue });
                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < 100; i++)
                    {
                        if (isScanBarcodeFlag)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isScanBarcodeFlag == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            ScanBarcodeFlag(strValue);
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 扫描旗标下载成功
        /// </summary>
        private void FpScanBarcodeFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                isScanBarcodeFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 扫描旗标写入完成");
                // Every confirmed flag write, whether 0 or 1, is followed by the ScanBarcodeStart
                // handshake.
                ScanBarcodeRunAction();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 条码扫描启动
        /// </summary>
        public void ScanBarcodeRunAction()
        {
            try
            {
                // Only logs and fires the handshake. Its completion handler also only logs.
                if (H_ScanBarcodeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("扫描发送启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
                    H_ScanBarcodeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 扫描发送条码动作完成回调
        /// </summary>
        private void H_ScanBarcodeStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("扫描发送完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 手动输入条码（ManualBarcode 窗口），与扫描枪收到的条码同样处理
        /// </summary>
        public void ManualBarcode_DataReceived(string data)
        {
            // Passes null as the sender; the scan handler does not read it, so a typed code and a
            // scanned code are handled the same way.
            netBarcode_DataReceived(null, data);
        }

        //无协议RS232
        private void netBarcode_DataReceived(object sender, string data)
        {
            try
            {
                // This local shadows the MaterialNo field and is filled from the detail in
                // Metering. With none, the scan is dropped without a flag write or a log line.
                string MaterialNo = "";
                //获取当前胶料
                MaterialNo = GetScanMaterialNo();
                if (MaterialNo == "") return;
                // The lock is static, so scans from every RubberScales instance are handled one
                // at a time. ScanBarcodeFlag can wait up to about 10 s inside the lock, and a
                // following scan waits that long.
                lock (scanBarcodeState)
                {
                    //判断当前料是否扫描过了
                    if (GetIsScanBarcode() == BarcodeScanStateEnum.NotScanning)
                    {
                        //给界面赋值显示条码
                        SystemClass.RealTimeValue.currentRubberNotify.RubberBarcode = data;
                        //扫描成功
                        MaterialBarcodeModel mb = new MaterialBarcodeModel();
                        // NotScanning means the detail is being weighed and has not been scanned
                        // yet. The barcode is shown before validation, so a rejected code also
                        // appears on screen.
                        mb.Barcode = data;
                        mb.MaterialNo = MaterialNo;
                        mb.BarcodeShelfLife = false;
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("计量未完成，条码已扫描成功:{0}", data));

                        // The length check keeps Substring in range. A code shorter than the
                        // general prefix goes straight to the database rule check.
                        if (mb.Barcode.Length >= SystemClass.SystemSetting.ScanGeneralBarcode.Length)
                        {
                            // The prefix match ignores case by upper-casing both sides, so a
                            // setting of "ab" accepts "AB12". Such a code skips the database check
                            // and the database update.
                            if (mb.Barcode.Substring(0, SystemClass.SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemClass.SystemSetting.ScanGeneralBarcode.ToUpper())
                            {
                                //更新当前扫描状态为已扫描
                                UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                // The detail is marked ScanComplete before flag 0 is written, so a
                                // repeated scan of the same detail falls through to the final else
                                // and is rejected.
                                ScanBarcodeFlag("0");
                                arrLog.Add("计量未完成，通用条码");
                            }
                            else
                            {
                                //判断条码规则
                                bool check = bMaterialBarcode.CheckRubberScaleBarcode(mb);
                                // CheckRubberScaleBarcode decides acceptance. On failure flag 1 is
                                // written and the detail's state is left unchanged, so the
                                // operator can scan again.
                                if (check)
                                {
                                    try
                                    {
                                        //更新当前扫描状态为已扫描
                                        UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                        ScanBarcodeFlag("0");
                                        //修改数据库条码状态
                                        bool iMaterialBarcode = bMaterialBarcode.UpdateRubberScaleBarcode(mb);
                                        // The database update runs after the flag write. If it
                                        // throws, the empty catch skips this log line, but the
                                        // detail is already ScanComplete.
                                        arrLog.Add("计量未完成，数据库条码");
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else
                                {
                                    ScanBarcodeFlag("1");
                                    arrLog.Add("计量未完成，错误条码");
                                }
                            }
                        }
                        else
                        {
                            //判断条码规则
                            bool check = bMaterialBarcode.CheckRubberScaleBarcode(mb);
                            if (check)
                            {
                                try
                                {
                                    //更新当前扫描状态为已扫描
                                    UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                    ScanBarcodeFlag("0");
                                    //修改数据库条码状态
                                    bool iMaterialBarcode = bMaterialBarcode.UpdateRubberScaleBarcode(mb);
                                    arrLog.Add("计量未完成，数据库条码");
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                ScanBarcodeFlag("1");
                                arrLog.Add("计量未完成，错误条码");
                            }
                        }
                        // The same entries go to the shared Barcode log and to the scale's own
                        // info log.
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                    }
                    //判断当前料是否在中间桶等待扫描(中间段)
                    else if (GetIsScanBarcode() == BarcodeScanStateEnum.WaitScanning)
                    {
                        //给界面赋值显示条码
                        SystemClass.RealTimeValue.currentRubberNotify.RubberBarcode = data;
                        //扫描成功
                        MaterialBarcodeModel mb = new MaterialBarcodeModel();
                        // WaitScanning means weighing is done and the upload waits for this scan.
                        // An accepted scan here also calls UpLoadON, which turns the Receive coils
                        // on and, outside MANUAL, leads to GetWeighing.
                        mb.Barcode = data;
                        mb.MaterialNo = MaterialNo;
                        mb.BarcodeShelfLife = false;
                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("计量完成，条码已扫描成功:{0}", data));

                        if (mb.Barcode.Length >= SystemClass.SystemSetting.ScanGeneralBarcode.Length)
                        {
                            if (mb.Barcode.Substring(0, SystemClass.SystemSetting.ScanGeneralBarcode.Length).ToUpper() == SystemClass.SystemSetting.ScanGeneralBarcode.ToUpper())
                            {
                                //更新当前扫描状态为已扫描
                                UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                ScanBarcodeFlag("0");
                                // This runs inside the static lock, so a later scan can wait up to
                                // about 10 s for the coil write on top of the flag write's wait.
                                UpLoadON();
                                arrLog.Add("计量完成，通用条码");
                            }
                            else
                            {
                                //判断条码规则
                                bool check = bMaterialBarcode.CheckRubberScaleBarcode(mb);
                                if (check)
                                {
                                    try
                                    {
                                        // In the rule-checked path the flag is written before the
                                        // state changes, the reverse of the general-barcode path.
                                        // Both paths end with ScanComplete and an upload.
                                        ScanBarcodeFlag("0");
                                        //更新当前扫描状态为已扫描
                                        UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                        UpLoadON();
                                        //修改数据库条码状态
                                        bool iMaterialBarcode = bMaterialBarcode.UpdateRubberScaleBarcode(mb);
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
                        }
                        else
                        {
                            //判断条码规则
                            bool check = bMaterialBarcode.CheckRubberScaleBarcode(mb);
                            if (check)
                            {
                                try
                                {
                                    ScanBarcodeFlag("0");
                                    //更新当前扫描状态为已扫描
                                    UpdateScanBarcode(BarcodeScanStateEnum.ScanComplete, data);
                                    UpLoadON();
                                    //修改数据库条码状态
                                    bool iMaterialBarcode = bMaterialBarcode.UpdateRubberScaleBarcode(mb);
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
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                    }
                    else
                    {
                        // Any other state, including ScanComplete, rejects the scan with flag 1
                        // and logs that the material is already done.
                        ScanBarcodeFlag("1");
                        arrLog = new ArrayList();
                        arrLog.Add("该原料已扫描完成");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MachineAction, "Barcode");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 获取当前扫描原料编码
        /// </summary>
        /// <returns></returns>
        private string GetScanMaterialNo()
        {
            string MaterialNo = "";
            try
            {
                // Reads the same detail that UpdateScanBarcode and GetIsScanBarcode use: the first
                // Metering detail of the first Metering section.
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetailModel formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        MaterialNo = formulaDetail.MaterialNo;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                MaterialNo = "";
            }
            return MaterialNo;
        }

        /// <summary>
        /// 获取当前胶料是否已扫描
        /// </summary>
        /// <returns></returns>
        private BarcodeScanStateEnum GetIsScanBarcode()
        {
            // The default is ScanComplete, so a missing section or detail, or an exception, is
            // treated as already scanned.
            BarcodeScanStateEnum barcodeScanState = BarcodeScanStateEnum.ScanComplete;
            try
            {
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetailModel formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        barcodeScanState = formulaDetail.BarcodeState;
                    }
                    else
                    {
                        barcodeScanState = BarcodeScanStateEnum.ScanComplete;
                    }

                }
                else
                {
                    barcodeScanState = BarcodeScanStateEnum.ScanComplete;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                barcodeScanState = BarcodeScanStateEnum.ScanComplete;
            }
            return barcodeScanState;
        }

        /// <summary>
        /// 更新当前扫描状态
        /// </summary>
        /// <returns></returns>
        private void UpdateScanBarcode(BarcodeScanStateEnum barcodeState, string Barcode)
        {
            try
            {
                // Changes the same detail that GetIsScanBarcode reads. With no section or detail
                // in Metering, nothing changes.
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Metering)?.FirstOrDefault();
                if (sf != null)
                {
                    FormulaDetailModel formulaDetail = sf.listFormulaDetails.Where(wm => wm.materialMeteringState == MaterialMeteringStateEnum.Metering)?.FirstOrDefault();
                    if (formulaDetail != null)
                    {
                        formulaDetail.BarcodeState = barcodeState;
                        formulaDetail.Barcode = Barcode;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
        #region 排料
        /// <summary>
        /// 排料流程启动
        /// </summary>
        public void DischargeRun()
        {
            try
            {
                // isRubberDischarge is cleared so the polling loop runs. Dispose sets it to true,
                // which ends the loop on its next check.
                isRubberDischarge = false;
                arrLog = new ArrayList();
                arrLog.Add("胶磅排料讯号开始执行");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    //后台执行
                    worker.DoWork += (send, args) =>
                    {
                        // Checks RubberLaser every 500 ms with no time limit. The handshake fires
                        // once, on the first check that sees it true, and the loop then ends.
                        while (true)
                        {
                            if (isRubberDischarge == true)
                                break;
                            if (SystemClass.RealTimeValue.currentRubberNotify.RubberLaser)
                            {
                                H_DischargeStart.DeviceAction();
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                    };
                    //后台执行完成
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void H_DischargeStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Queued on the dispatcher, so the lists are cleared after this handler has gone
                // on to update the sections.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                    SystemClass.RealTimeValue.currentRubberNotify.DisposeList();
                }));
                arrLog = new ArrayList();
                // LastOrDefault takes the last section in Discharge in list order and moves it to
                // MiddleDischarge. When several are in Discharge, only that one changes.
                SectionFormulaModel sf = listRubberSectionFormulaModels.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).LastOrDefault();
                if (sf != null)
                {
                    sf.meteringState = MeteringStateEnum.MiddleDischarge;
                }
                arrLog.Add("胶磅排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                // DischargeComplete is raised even when no section was found in Discharge.
                if (DischargeComplete != null)
                {
                    DischargeComplete(scaleGroupParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 中间桶排料启动
        /// </summary>
        public void MiddleDischargeRun()
        {
            try
            {
                // isRubberMiddleDischarge is cleared for the loop below and set to true by
                // Dispose, as in DischargeRun.
                isRubberMiddleDischarge = false;
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶排料启动");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    //后台执行
                    worker.DoWork += (send, args) =>
                    {
                        // Same polling as DischargeRun, but on DeliverRubberLaser, every 500 ms
                        // until it is seen true or Dispose stops the loop.
                        while (true)
                        {
                            if (isRubberMiddleDischarge == true)
                                break;
                            if (SystemClass.RealTimeValue.currentRubberNotify.DeliverRubberLaser)
                            {
                                H_MiddleDischargeStart.DeviceAction();
                                break;
                            }
                            else
                            {
                                Thread.Sleep(500);
                            }
                        }
                    };
                    //后台执行完成
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void H_MiddleDischargeStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶磅中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info, scaleGroupParam.ScaleType);
                // No section state changes here. In the shown code, sections in MiddleDischarge
                // are removed only by the manual-mode handler.
                if (MiddleDischargeComplete != null)
                {
                    MiddleDischargeComplete(scaleGroupParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
        #region 呼叫
        /// <summary>
        /// 信号交握 重置启动成功
        /// </summary>
        private void H_RubberCall_DeviceActionComplete(object ActionEventArgs)
        {
            // The PLC has raised its call request, and the PC answers by turning the call coils
            // on.
            RubberCallON();
        }

        /// <summary>
        /// 呼叫ON
        /// </summary>
        private void RubberCallON()
        {
            try
            {
                isRubberCallON = false;
                // The coils come from the fixed CallRubber group, not from a group named in
                // scaleGroupParam.
                Device ReceiveDevice = deviceService.listGroups.Where(g => g.Name == "CallRubber").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                // Writes 1 and 1 to the two coils starting at the Receive address; RubberCallOFF
                // writes 0 and 0 there.
                FpRubberCallON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteMultipleCoils, ReceiveDevice.IO_Address, new[] { "1", "1" });

                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    // Waits at most 50 rounds of 100 ms, about 5 s, half the wait of the other
                    // writes, and then retries in the background.
                    for (int i = 0; i < 50; i++)
                    {
                        if (isRubberCallON)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isRubberCallON == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            RubberCallON();
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpRubberCallON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isRubberCallON = true;
            // Releases the call handshake and raises CallComplete right after, without waiting for
            // the coils to be turned off. With no try block here, an exception thrown by a
            // subscriber reaches whoever invoked this callback.
            H_RubberCall_Request();
            if (CallComplete != null)
            {
                CallComplete(scaleGroupParam.ScaleType);
            }
        }

        /// <summary>
        /// 信号交握复位
        /// </summary>
        private void H_RubberCall_Request()
        {
            if (H_RubberCall != null)
            {
                // GetRequestOFF answers the call request. Its RequestActionComplete callback runs
                // RubberCallOFF.
                H_RubberCall.GetRequestOFF();
            }
        }
        /// <summary>
        /// 信号交握复位请求成功
        /// </summary>
        private void H_RubberCall_RequestActionComplete(object ActionEventArgs)
        {
            RubberCallOFF();
        }
        /// <summary>
        /// 呼叫OFF
        /// </summary>
        private void RubberCallOFF()
        {
            try
            {
                // isRubberCallOFF is cleared for the 5 s wait below and set to true by Dispose.
                isRubberCallOFF = false;
                Device ReceiveDevice = deviceService.listGroups.Where(g => g.Name == "CallRubber").ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive")?.FirstOrDefault();
                FpRubberCallOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.WriteMultipleCoils, ReceiveDevice.IO_Address, new[] { "0", "0" });

                //用任务实现超时机制（timeoutFlag）
                using (Task task = new Task(() =>
                {
                    for (int i = 0; i < 50; i++)
                    {
                        if (isRubberCallOFF)
                        {
                            return;
                        }
                        Thread.Sleep(100);
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }
                if (isRubberCallOFF == false)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        //后台执行
                        worker.DoWork += (send, args) =>
                        {
                            RubberCallOFF();
                        };
                        //后台执行完成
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void FpRubberCallOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Ends RubberCallOFF's wait; the call sequence has no further step.
            isRubberCallOFF = true;
        }
        private void RRubberResetRun()
        {
            try
            {
                if (MDRRubberReset != null)
                {
                    // Dispose is called on the writer before WriteMixedValue on the same object.
                    // The values written are the zero lists built in the constructor.
                    MDRRubberReset.Dispose();
                    MDRRubberReset.WriteMixedValue();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        private void MDRRubberReset_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {

        }
        #endregion

        /// <summary>
        /// 当前模式为自动
        /// </summary>
        private void rubberAuto_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Only the argument "1" is acted on. AutoModel is set in every run state, but
                // AutoComplete fires only while RunState is Running.
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("自动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
                    //写入状态
                    SystemClass.RealTimeValue.autoRubberNotify.AutoModel = true;
                    if (SystemClass.RealTimeValue.RunState == CustomControl.SRunEnum.Running)
                    {
                        if (AutoComplete != null)
                        {
                            AutoComplete(scaleGroupParam.ScaleType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 当前模式为手动
        /// </summary>
        private void rubberManual_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Manual mode ends the cycle. Display and alarm flags are cleared, Dispose ends
                // all waits and loops, the reset registers are zeroed, and sections in
                // MiddleDischarge are removed from the work order.
                if (ActionEventArgs.ToString() == "1")
                {
                    arrLog = new ArrayList();
                    arrLog.Add("手动信号 ON");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Machine_Info);
                    //写入状态
                    SystemClass.RealTimeValue.autoRubberNotify.AutoModel = false;
                    SystemClass.RealTimeValue.MachineAlarm.RubberMeteringProcess = false;
                    SystemClass.RealTimeValue.currentRubberNotify.isMiddleDischarge = false;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                    }));
                    //释放资源
                    Dispose();
                    // This runs after Dispose, which has already disposed MDRRubberReset once.
                    // RRubberResetRun disposes it again before writing.
                    RRubberResetRun();
                    //移除接料桶数据
                    listRubberSectionFormulaModels.RemoveAll(meterState => meterState.meteringState == MeteringStateEnum.MiddleDischarge);
                    // ManualComplete is raised after the sections are removed, so listeners see
                    // the order without its MiddleDischarge sections.
                    if (ManualComplete != null)
                    {
                        ManualComplete(scaleGroupParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Dispose sets every wait flag to true, so each polling task stops within 100 ms and skips
        /// its retry, and both discharge loops break on their next check. It then disposes the
        /// handshakes and the reset writer.
        /// </summary>
        public void Dispose()
        {
            try
            {
                //称量数据下载
                isDownload = true;
                //数据上传(OFF)
                isUpLoadOFF = true;
                //数据上传
                isUpLoadON = true;
                //数据读取
                isWeighingComplete = true;
                //计量控制字
                isMeteringFlag = true;

                //扫描旗标
                isScanBarcodeFlag = true;

                //排料启动
                isRubberDischarge = true;
                //中间桶排料启动
                isRubberMiddleDischarge = true;
                //呼叫
                isRubberCallON = true;
                isRubberCallOFF = true;

                // Disposal comes after the flag resets, so any wait ending now finds its flag set
                // and starts no retry against a disposed handshake.
                H_DischargeStart.Dispose();
                H_MeteringStart.Dispose();
                H_MiddleDischargeStart.Dispose();
                H_RubberCall.Dispose();
                H_RubberUpLoad.Dispose();
                MDRRubberReset.Dispose();

                // The clear is queued on the UI dispatcher, as is every other change this class
                // makes to that list.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SystemClass.RealTimeValue.listRubberMaterialNotifys.Clear();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
    }
}
