/*
 * Drives one scale's PLC handshakes over a FatekProtocol link. It downloads the work order's
 * formula section to the PLC, reads back weights and high/low speed times, writes the metering and
 * discharge flags, checks and discharges the intermediate bucket, and watches twelve per-conduit
 * metering bits. Most steps follow one pattern: clear a bool flag, send a write or read, block for
 * up to 10 s polling that flag every 100 ms, and rerun the whole step on a BackgroundWorker if the
 * completion callback never set it. The PLC-initiated handshakes (H_DownLoadFormula,
 * H_UploadWeighing) go through ON signal, data transfer, request OFF and OFF signal, while the
 * PC-initiated ones (metering, discharge, intermediate discharge) start from public methods.
 * Section states on CurrentWorkOrder move from DownloadFormula to Metering to Discharge, and from
 * MiddleChecking to MiddleDischarge, and results leave through the class's events and a public
 * queue of weighing records that this class only reads and dequeues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DeviceService.NetWork;
using DeviceService.Device;
using DeviceService.Handshake;
using DeviceService;
using AutoWeighingSystem.Business.WindowsForm;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.Common;
using System.Threading;
using System.Threading.Tasks;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common.GroupDevice;
using System.ComponentModel;
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using System.Data;

namespace AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// Interaction logic for AutomaticScales.xaml
    /// </summary>
    public partial class AutomaticScales : UserControl,IDisposable
    {
        /// <summary>
        /// Handler type for the scale phase events, called with this scale's ScaleType. Only
        /// DischargeStart's return value is read: DischargeStartRun skips the discharge handshake
        /// when it returns false. The bool results of the other events are discarded.
        /// </summary>
        public delegate bool ScaleActionEventArgs(string ScaleType);

        /// <summary>
        /// Handler type for MeasurementONComplete and MeasurementOFFComplete. MeasurementIndex is
        /// the 1-based conduit number (1 to 12) of the Measurement_NO_n property whose bit changed.
        /// </summary>
        public delegate void MeasurementActionEventArgs(string ScaleType, int MeasurementIndex);

        /// <summary>
        /// Handler type for the record events. BarcodeWeighingRecord and UpdateWeighing each pass a
        /// list holding exactly one record.
        /// </summary>
        public delegate void WeighingRecordEventArgs(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels);

        /// <summary>
        /// Handler type for MiddleCheckWeighingRecord. The record carries the set total, the actual
        /// total and the intermediate-bucket reading for the section being checked.
        /// </summary>
        public delegate void MiddleCheckWeighingRecordEventArgs(string ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel);

        /// <summary>
        /// 计量启动 事件
        /// </summary>
        public event ScaleActionEventArgs MeteringStart;

        /// <summary>
        /// 计量完成 事件
        /// </summary>
        public event ScaleActionEventArgs MeteringComplete;

        /// <summary>
        /// 排料启动 事件
        /// </summary>
        public event ScaleActionEventArgs DischargeStart;

        /// <summary>
        /// 排料完成 事件
        /// </summary>
        public event ScaleActionEventArgs DischargeComplete;

        /// <summary>
        /// 排料旗标写入完成 事件
        /// </summary>
        public event ScaleActionEventArgs DischargeFlagWriteComplete;

        /// <summary>
        /// 中间桶检重启动 事件
        /// </summary>
        public event ScaleActionEventArgs MiddleCheckStart;

        /// <summary>
        /// 中间桶检重完成 事件
        /// </summary>
        public event ScaleActionEventArgs MiddleCheckComplete;

        /// <summary>
        /// 中间桶排料启动 事件
        /// </summary>
        public event ScaleActionEventArgs MiddleDischargeStart;

        /// <summary>
        /// 中间桶排料完成 事件
        /// </summary>
        public event ScaleActionEventArgs MiddleDischargeComplete;

        /// <summary>
        /// 计量开始事件
        /// </summary>
        public event MeasurementActionEventArgs MeasurementONComplete;

        /// <summary>
        /// 计量结束事件
        /// </summary>
        public event MeasurementActionEventArgs MeasurementOFFComplete;
        /// <summary>
        /// 计量记录 事件
        /// </summary>
        public event WeighingRecordEventArgs WeighingRecord;

        /// <summary>
        /// Raised by updateScaleActualValue during a weight upload, with the oldest queued record
        /// after its WeighingValue has been set to the conduit weight read from the PLC.
        /// </summary>
        public event WeighingRecordEventArgs BarcodeWeighingRecord;

        /// <summary>
        /// 中间桶检重记录 事件
        /// </summary>
        public event MiddleCheckWeighingRecordEventArgs MiddleCheckWeighingRecord;

        /// <summary>
        /// 更新重量 事件
        /// </summary>
        public event WeighingRecordEventArgs UpdateWeighing;


        /// <summary>
        /// The PLC endpoint. Every read and write goes to its IP, Port and StationNo, and the group
        /// names in scaleGroupParamModel select entries from its listGroups.
        /// </summary>
        DeviceService.Device.DeviceService deviceService;

        /// <summary>
        /// Live readings for this scale, picked by ScaleType in the constructor. TheScaleReading
        /// logs ScaleValue, and H_MiddleDischargeStart_DeviceActionComplete compares
        /// MiddleScaleValue with the zero setting. The field stays null for a ScaleType other than
        /// "1", "2" or "3", and reads of it then throw inside the callers' try blocks.
        /// </summary>
        private ScaleRealTimeNotify RealTimeValue;

        /// <summary>
        /// Holds the per-scale intermediate-bucket zero thresholds read after each intermediate
        /// discharge.
        /// </summary>
        private SystemParameterModel systemParameterModel;

        /// <summary>
        /// Dialog shown when the intermediate bucket still reads above its zero setting after a
        /// discharge. Its continue, skip and cancel buttons are wired to the dischargeAffirm_
        /// handlers in the constructor.
        /// </summary>
        private DischargeAffirm dischargeAffirm;

        /// <summary>
        /// Log line buffer shared by all methods and callbacks of this instance. Each step assigns
        /// a new ArrayList before adding lines and passing it to WriteReadmeLog.
        /// </summary>
        private ArrayList arrLog;

        /// <summary>
        /// Per-scale configuration: ScaleType, the formula group name in Fromula, IsHelix, and the
        /// name of every PLC device group this class looks up.
        /// </summary>
        ScaleGroupParamModel scaleGroupParamModel;

        /// <summary>
        /// Replaced by the constructor argument. The handlers change section meteringState values
        /// on it and write ActualValue, HighSpeedTime and LowSpeedTime into its formula details.
        /// </summary>
        WorkOrderModel CurrentWorkOrder = new WorkOrderModel();

        /// <summary>
        /// 配方下载交握讯号
        /// </summary>
        public PLCRepuestHandshake H_DownLoadFormula;

        /// <summary>
        /// Relay writer for the ON half of the download handshake. DownloadON writes "1","1" to the
        /// download group's Receive device, and the completion sets isDownloadON and starts the
        /// data part of the download.
        /// </summary>
        FatekProtocol _FpDownloadON;
        /// <summary>
        /// ON讯号
        /// </summary>
        FatekProtocol FpDownloadON
        {
            get
            {
                return _FpDownloadON;
            }
            set
            {
                if (this._FpDownloadON != value)
                    this._FpDownloadON = value;
            }
        }

        /// <summary>
        /// This writer and the nine FpDownload writers after it each send one formula column to one
        /// register series. All of them report to FpDownload_WriteSeriesDataComplete, which tells
        /// them apart by the first address in the reply.
        /// </summary>
        FatekProtocol _FpDownloadConduitNo;
        FatekProtocol FpDownloadConduitNo
        {
            get
            {
                return _FpDownloadConduitNo;
            }
            set
            {
                _FpDownloadConduitNo = value;
            }
        }

        FatekProtocol _FpDownloadSetValue;
        FatekProtocol FpDownloadSetValue
        {
            get
            {
                return _FpDownloadSetValue;
            }
            set
            {
                _FpDownloadSetValue = value;
            }
        }

        FatekProtocol _FpDownloadSpeed1;
        FatekProtocol FpDownloadSpeed1
        {
            get
            {
                return _FpDownloadSpeed1;
            }
            set
            {
                _FpDownloadSpeed1 = value;
            }
        }

        FatekProtocol _FpDownloadDrop;
        FatekProtocol FpDownloadDrop
        {
            get
            {
                return _FpDownloadDrop;
            }
            set
            {
                _FpDownloadDrop = value;
            }
        }

        FatekProtocol _FpDownloadStopValue;
        FatekProtocol FpDownloadStopValue
        {
            get
            {
                return _FpDownloadStopValue;
            }
            set
            {
                _FpDownloadStopValue = value;
            }
        }

        FatekProtocol _FpDownloadOverproofUp;
        FatekProtocol FpDownloadOverproofUp
        {
            get
            {
                return _FpDownloadOverproofUp;
            }
            set
            {
                _FpDownloadOverproofUp = value;
            }
        }

        FatekProtocol _FpDownloadOverproofDown;
        FatekProtocol FpDownloadOverproofDown
        {
            get
            {
                return _FpDownloadOverproofDown;
            }
            set
            {
                _FpDownloadOverproofDown = value;
            }
        }

        /// <summary>
        /// AreaNo and BarrelNo are written only for scales with IsHelix false.
        /// </summary>
        FatekProtocol _FpDownloadAreaNo;
        FatekProtocol FpDownloadAreaNo
        {
            get
            {
                return _FpDownloadAreaNo;
            }
            set
            {
                _FpDownloadAreaNo = value;
            }
        }

        FatekProtocol _FpDownloadBarrelNo;
        FatekProtocol FpDownloadBarrelNo
        {
            get
            {
                return _FpDownloadBarrelNo;
            }
            set
            {
                _FpDownloadBarrelNo = value;
            }
        }

        /// <summary>
        /// Inch is written only for scales with IsHelix true, in place of AreaNo and BarrelNo.
        /// </summary>
        FatekProtocol _FpDownloadInch;
        FatekProtocol FpDownloadInch
        {
            get
            {
                return _FpDownloadInch;
            }
            set
            {
                _FpDownloadInch = value;
            }
        }

        private string[] strConduitNo = new string[12];

        /// <summary>
        /// Relay writer for the OFF half of the download handshake. DownloadOFF writes "0","0" to
        /// the same Receive device that DownloadON set.
        /// </summary>
        FatekProtocol _FpDownloadOFF;
        /// <summary>
        /// OFF讯号
        /// </summary>
        FatekProtocol FpDownloadOFF
        {
            get
            {
                return _FpDownloadOFF;
            }
            set
            {
                if (this._FpDownloadOFF != value)
                    this._FpDownloadOFF = value;
            }
        }

        /// <summary>
        /// Holds one entry per formula column to be written, keyed by IO_Address. DownloadFormula
        /// rebuilds it, each write completion marks its own entry, and the download counts as
        /// finished once no unmarked entry is left.
        /// </summary>
        List<FormulaSetCompleteModel> listFormula;

        /// <summary>
        /// 获取称量数据交握讯号
        /// </summary>
        public PLCRepuestHandshake H_UploadWeighing;

        /// <summary>
        /// Relay writer for the ON half of the weight-upload handshake, aimed at the Receive device
        /// of the UploadWeighings group.
        /// </summary>
        FatekProtocol _FpUpLoadON;
        /// <summary>
        /// ON讯号
        /// </summary>
        FatekProtocol FpUpLoadON
        {
            get
            {
                return _FpUpLoadON;
            }
            set
            {
                if (this._FpUpLoadON != value)
                    this._FpUpLoadON = value;
            }
        }


        /// <summary>
        /// Reads the SpeedTimes register series. It shares FpUpLoad_ReadSeriesDataComplete with
        /// FpUpLoad, so that handler has to tell the two replies apart by address.
        /// </summary>
        FatekProtocol _FpUpLoadSpeed;
        FatekProtocol FpUpLoadSpeed
        {
            get
            {
                return _FpUpLoadSpeed;
            }
            set
            {
                _FpUpLoadSpeed = value;
            }
        }

        FatekProtocol _FpUpLoad;
        /// <summary>
        /// Reads the Weighings register series during GetWeighing.
        /// </summary>
        FatekProtocol FpUpLoad
        {
            get
            {
                return _FpUpLoad;
            }
            set
            {
                if (this._FpUpLoad != value)
                    this._FpUpLoad = value;
            }
        }

        /// <summary>
        /// Relay writer for the OFF half of the upload handshake. Its completion raises
        /// MeteringComplete.
        /// </summary>
        FatekProtocol _FpUpLoadOFF;
        /// <summary>
        /// OFF讯号
        /// </summary>
        FatekProtocol FpUpLoadOFF
        {
            get
            {
                return _FpUpLoadOFF;
            }
            set
            {
                if (this._FpUpLoadOFF != value)
                    this._FpUpLoadOFF = value;
            }
        }

        /// <summary>
        /// Register writer for the MeteringFlag device in the FunctionFlag group. Its completion
        /// chains into the metering start handshake.
        /// </summary>
        FatekProtocol _FpMeteringFlag;
        FatekProtocol FpMeteringFlag
        {
            get
            {
                return _FpMeteringFlag;
            }
            set
            {
                _FpMeteringFlag = value;
            }
        }

        /// <summary>
        /// Group named by scaleGroupParamModel.MeteringStart. FirstOrDefault leaves it null when no
        /// group has that name, and it is passed to PCRequestHandshake unchanged.
        /// </summary>
        Group MeteringStartGroup;

        /// <summary>
        /// PC-initiated handshake that MeteringStartRun starts once the metering flag write has
        /// completed.
        /// </summary>
        private PCRequestHandshake H_MeteringStart;


        /// <summary>
        /// Register writer for the DischargeFlag device. Its completion only raises
        /// DischargeFlagWriteComplete and does not start the discharge handshake.
        /// </summary>
        FatekProtocol _FpDischargeFlag;
        FatekProtocol FpDischargeFlag
        {
            get
            {
                return _FpDischargeFlag;
            }
            set
            {
                _FpDischargeFlag = value;
            }
        }

        /// <summary>
        /// Group named by scaleGroupParamModel.DischargeStart, used by H_DischargeStart.
        /// </summary>
        Group DischargeStartGroup;
        /// <summary>
        /// PC-initiated discharge handshake. It is started only from DischargeStartRun, and only
        /// when a DischargeStart subscriber returns true.
        /// </summary>
        private PCRequestHandshake H_DischargeStart;


        /// <summary>
        /// Reads every device of the MiddleCheck group in one request. listCheckValue holds one
        /// entry per device, copied from the group in the constructor with IsComplete false.
        /// </summary>
        MoreDeviceRead MdrCheck;
        private List<MoreDeviceValue> listCheckValue = new List<MoreDeviceValue>();
        /// <summary>
        /// Scale factor for PLC integer registers; the constructor sets it from the formula group's
        /// decimal digits. The conduit readback in FpConduitWeighingValue_ReadSeriesDataComplete
        /// divides by this value as well.
        /// </summary>
        int multiple = 100;

        /// <summary>
        /// 中间桶排料
        /// </summary>
        Group MiddleDischargeStartGroup;
        /// <summary>
        /// 中间桶排料  的交握
        /// </summary>
        private PCRequestHandshake H_MiddleDischargeStart;


        /// <summary>
        /// Relay reader for the per-conduit metering bits. GetRealTimeMeasurement fires it once a
        /// second, and FpMeasurement_ReadSeriesDataComplete maps each bit onto a Measurement_NO_n
        /// property.
        /// </summary>
        FatekProtocol _FpMeasurement;
        FatekProtocol FpMeasurement
        {
            get
            {
                return _FpMeasurement;
            }
            set
            {
                if (this._FpMeasurement != value)
                    this._FpMeasurement = value;
            }
        }

        /// <summary>
        /// Reads one register holding the conduit weight for the newest queued weighing record.
        /// </summary>
        FatekProtocol _FpConduitWeighingValue;
        FatekProtocol FpConduitWeighingValue
        {
            get
            {
                return _FpConduitWeighingValue;
            }
            set
            {
                _FpConduitWeighingValue = value;
            }
        }

        bool _Measurement_NO_1 = false;
        /// <summary>
        /// Set-only and edge-triggered: MeasurementON or MeasurementOFF runs only when the new
        /// value differs from the stored one. Example: stored false and a poll reads "1", so
        /// MeasurementON(1) runs and true is stored. A second "1" does nothing, and a later "0"
        /// runs MeasurementOFF(1).
        /// </summary>
        public bool Measurement_NO_1
        {
            set
            {
                // The callback runs before the new value is stored. If a subscriber throws, the
                // field keeps its old value and the next poll with the same bit triggers the edge
                // again.
                if (this._Measurement_NO_1 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(1);
                    }
                    else
                    {
                        MeasurementOFF(1);
                    }
                    this._Measurement_NO_1 = value;
                }
            }
        }

        bool _Measurement_NO_2 = false;
        /// <summary>
        /// Conduits 2 to 12 below repeat the Measurement_NO_1 setter, each with its own backing
        /// field and index.
        /// </summary>
        public bool Measurement_NO_2
        {
            set
            {
                if (this._Measurement_NO_2 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(2);
                    }
                    else
                    {
                        MeasurementOFF(2);
                    }
                    this._Measurement_NO_2 = value;
                }
            }
        }

        bool _Measurement_NO_3 = false;
        public bool Measurement_NO_3
        {
            set
            {
                if (this._Measurement_NO_3 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(3);
                    }
                    else
                    {
                        MeasurementOFF(3);
                    }
                    this._Measurement_NO_3 = value;
                }
            }
        }

        bool _Measurement_NO_4 = false;
        public bool Measurement_NO_4
        {
            set
            {
                if (this._Measurement_NO_4 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(4);
                    }
                    else
                    {
                        MeasurementOFF(4);
                    }
                    this._Measurement_NO_4 = value;
                }
            }
        }

        bool _Measurement_NO_5 = false;
        public bool Measurement_NO_5
        {
            set
            {
                if (this._Measurement_NO_5 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(5);
                    }
                    else
                    {
                        MeasurementOFF(5);
                    }
                    this._Measurement_NO_5 = value;
                }
            }
        }

        bool _Measurement_NO_6 = false;
        public bool Measurement_NO_6
        {
            set
            {
                if (this._Measurement_NO_6 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(6);
                    }
                    else
                    {
                        MeasurementOFF(6);
                    }
                    this._Measurement_NO_6 = value;
                }
            }
        }

        bool _Measurement_NO_7 = false;
        public bool Measurement_NO_7
        {
            set
            {
                if (this._Measurement_NO_7 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(7);
                    }
                    else
                    {
                        MeasurementOFF(7);
                    }
                    this._Measurement_NO_7 = value;
                }
            }
        }

        bool _Measurement_NO_8 = false;
        public bool Measurement_NO_8
        {
            set
            {
                if (this._Measurement_NO_8 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(8);
                    }
                    else
                    {
                        MeasurementOFF(8);
                    }
                    this._Measurement_NO_8 = value;
                }
            }
        }

        bool _Measurement_NO_9 = false;
        public bool Measurement_NO_9
        {
            set
            {
                if (this._Measurement_NO_9 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(9);
                    }
                    else
                    {
                        MeasurementOFF(9);
                    }
                    this._Measurement_NO_9 = value;
                }
            }
        }

        bool _Measurement_NO_10 = false;
        public bool Measurement_NO_10
        {
            set
            {
                if (this._Measurement_NO_10 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(10);
                    }
                    else
                    {
                        MeasurementOFF(10);
                    }
                    this._Measurement_NO_10 = value;
                }
            }
        }

        bool _Measurement_NO_11 = false;
        public bool Measurement_NO_11
        {
            set
            {
                if (this._Measurement_NO_11 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(11);
                    }
                    else
                    {
                        MeasurementOFF(11);
                    }
                    this._Measurement_NO_11 = value;
                }
            }
        }

        bool _Measurement_NO_12 = false;
        public bool Measurement_NO_12
        {
            set
            {
                if (this._Measurement_NO_12 != value)
                {
                    if (value == true)
                    {
                        MeasurementON(12);
                    }
                    else
                    {
                        MeasurementOFF(12);
                    }
                    this._Measurement_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// 条码称量记录
        /// </summary>
        public Queue<WeighingRecordModel> listWeighingRecordModels = new Queue<WeighingRecordModel>();

        /// <summary>
        /// Always empty. It stands in for the detail list when the work order has no formula for
        /// this scale or no section in the DownloadFormula state, so each column write then gets an
        /// empty value array.
        /// </summary>
        List<FormulaDetailModel> listEmptyFormulaDetails = new List<FormulaDetailModel>();

        /// <summary>
        /// Wait flag for DownloadON. Each is* flag below, and MiddleCheckValue, follows one rule:
        /// the step sets it false before its write or read, and only that step's completion
        /// callback sets it true again. The 10 s wait loop polls it.
        /// </summary>
        bool isDownloadON = true;

        B_Formula b_B_Formula = new B_Formula();

        /// <summary>
        /// Device service named "MixerScale01" from the loaded device XML, resolved when the object
        /// is created. It is null when no such entry exists, and the constant-temperature parameter
        /// download then fails inside its try block.
        /// </summary>
        Common.SystemClass.DeviceService dsConstantTempMixingParams = Common.SystemClass.LoadDeviceXml.listDeviceServices.Where(g => g.Name == "MixerScale01").FirstOrDefault();

        /// <summary>
        /// ConstantTempMixingParams group of the mixer device, looked up again on every parameter
        /// download.
        /// </summary>
        Common.SystemClass.Group gConstantTempMixingParams;

        /// <summary>
        /// Wait flag for DownloadConstantTempMixingParams. The WriteMixedData completion sets it
        /// true.
        /// </summary>
        bool isDownloadConstantTempMixingParams = true;

        /// <summary>
        /// Wait flag for DownloadFormula. FpDownload_WriteSeriesDataComplete sets it true only
        /// after every column in listFormula has been confirmed.
        /// </summary>
        bool isDownload = true;
        bool isDownloadOFF = true;
        bool isUpLoadON = true;

        /// <summary>
        /// The two reads GetWeighing waits for, Weighings and SpeedTimes. Each is keyed by
        /// IO_Address and marked when its reply arrives.
        /// </summary>
        List<WeighingModel> listUpload = new List<WeighingModel>();

        /// <summary>
        /// Wait flag for GetWeighing. It is set true only once both entries in listUpload are
        /// marked.
        /// </summary>
        bool isWeighingComplete = true;
        bool isUpLoadOFF = true;
        bool isMeteringFlag = true;

        bool isDischargeFlag = true;

        /// <summary>
        /// Wait flag polled by GetMiddleCheckValue and set true by MdrCheck_DeviceActionComplete.
        /// </summary>
        bool MiddleCheckValue = true;

        /// <summary>
        /// 1-based count of intermediate-bucket discharge attempts for the current section. A
        /// discharge that leaves weight above zero adds one, and a completed or skipped discharge
        /// resets it to 1.
        /// </summary>
        int MiddleDischargeTime = 1;

        /// <summary>
        /// Wait flag for GetConduitWeighingValue. It is set true at once when there is nothing to
        /// read, and otherwise by the read completion.
        /// </summary>
        bool isConduitWeighing = true;

        /// <summary>
        /// Precondition: the groups named by MiddleCheck must exist in deviceService, because the
        /// constructor reads that group's device list without a null check. A missing group throws
        /// here, out of the constructor.
        /// </summary>
        public AutomaticScales(ScaleGroupParamModel scaleGroupParamModel, DeviceService.Device.DeviceService deviceService, WorkOrderModel CurrentWorkOrder, SystemParameterModel systemParameterModel)
        {
            InitializeComponent();
            this.scaleGroupParamModel = scaleGroupParamModel;
            this.deviceService = deviceService;

            this.CurrentWorkOrder = CurrentWorkOrder;

            // Picks the register scale from the formula group's decimal digits. Example:
            // Formula_Deputy with DecimalDigit_D 3 gives 10^3 = 1000, so 1.2345 kg is later
            // written as 1234. Any other Fromula value keeps the default 100.
            switch (this.scaleGroupParamModel.Fromula)
            {
                case "Formula_Host":
                    multiple = (int)Math.Pow(10, global::Common.Mtd.DecimalDigit_H);
                    break;
                case "Formula_Deputy":
                    multiple = (int)Math.Pow(10, global::Common.Mtd.DecimalDigit_D);
                    break;
                case "Formula_Liquid":
                    multiple = (int)Math.Pow(10, global::Common.Mtd.DecimalDigit_L);
                    break;
            }

            #region 配方下载

            // Start and request names are the ScaleType joined to the step name, for example
            // "1-DownLoadFormula" for scale 1.
            H_DownLoadFormula = new PLCRepuestHandshake(scaleGroupParamModel.ScaleType);
            this.H_DownLoadFormula.StartName = string.Format("{0}-{1}", scaleGroupParamModel.ScaleType, "DownLoadFormula");
            this.H_DownLoadFormula.RequestName = string.Format("{0}-{1}", scaleGroupParamModel.ScaleType, "DownLoadFormula");
            // DeviceActionComplete fires when the PLC raises its download request and starts the
            // ON signal. RequestActionComplete fires once the PLC drops the request after
            // GetRequestOFF, and starts the OFF signal.
            this.H_DownLoadFormula.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(DownLoadFormula_DeviceActionComplete);
            this.H_DownLoadFormula.RequestActionComplete += DownLoadFormula_RequestActionComplete;


            this.FpDownloadON = new FatekProtocol();
            this.FpDownloadON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownloadON_WriteSeriesDataComplete);
            this.FpDownloadOFF = new FatekProtocol();
            this.FpDownloadOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownloadOFF_WriteSeriesDataComplete);


            // All column writers share one completion handler, which finds the written column by
            // address in listFormula.
            this.FpDownloadConduitNo = new FatekProtocol();
            this.FpDownloadConduitNo.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            this.FpDownloadSetValue = new FatekProtocol();
            this.FpDownloadSetValue.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadSpeed1 = new FatekProtocol();
            this.FpDownloadSpeed1.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadDrop = new FatekProtocol();
            this.FpDownloadDrop.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadStopValue = new FatekProtocol();
            this.FpDownloadStopValue.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadOverproofUp = new FatekProtocol();
            this.FpDownloadOverproofUp.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadOverproofDown = new FatekProtocol();
            this.FpDownloadOverproofDown.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadAreaNo = new FatekProtocol();
            this.FpDownloadAreaNo.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadBarrelNo = new FatekProtocol();
            this.FpDownloadBarrelNo.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            this.FpDownloadInch = new FatekProtocol();
            this.FpDownloadInch.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDownload_WriteSeriesDataComplete);
            // The constant-temperature parameters go out as address/value pairs in one mixed
            // write, so this writer reports through WriteMixedDataComplete rather than
            // WriteSeriesDataComplete.
            this.fpLoadConstantTempMixingParams = new FatekProtocol();
            this.fpLoadConstantTempMixingParams.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpLoadConstantTempMixingParams_WriteMixedDataComplete);

            // Created once here. DownloadFormula clears and refills it on every download attempt.
            this.listFormula = new List<FormulaSetCompleteModel>();
            #endregion

            #region 获取PLC称量数据
            // Same naming scheme as the download handshake, for example "2-UploadWeighing" for
            // scale 2.
            H_UploadWeighing = new PLCRepuestHandshake(scaleGroupParamModel.ScaleType);
            this.H_UploadWeighing.StartName = string.Format("{0}-{1}", scaleGroupParamModel.ScaleType, "UploadWeighing");
            this.H_UploadWeighing.RequestName = string.Format("{0}-{1}", scaleGroupParamModel.ScaleType, "UploadWeighing");
            this.H_UploadWeighing.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(UploadWeighing_DeviceActionComplete);
            this.H_UploadWeighing.RequestActionComplete += UploadWeighing_RequestActionComplete;

            this.FpUpLoadON = new FatekProtocol();
            this.FpUpLoadON.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpUpLoadON_WriteSeriesDataComplete);
            // FpUpLoadSpeed and FpUpLoad are subscribed to the same handler, which marks
            // listUpload by the reply's first address.
            this.FpUpLoadSpeed = new FatekProtocol();
            this.FpUpLoadSpeed.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpUpLoad_ReadSeriesDataComplete);
            this.FpUpLoad = new FatekProtocol();
            this.FpUpLoad.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpUpLoad_ReadSeriesDataComplete);
            this.FpUpLoadOFF = new FatekProtocol();
            this.FpUpLoadOFF.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpUpLoadOFF_WriteSeriesDataComplete);

            #endregion

            #region 计量
            this.FpMeteringFlag = new FatekProtocol();
            this.FpMeteringFlag.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpMeteringFlag_WriteSeriesDataComplete);
            // The MeteringStart, DischargeStart and MiddleDischargeStart groups are looked up by
            // name once. Each PCRequestHandshake is built against the same PLC endpoint.
            MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParamModel.MeteringStart).FirstOrDefault();
            H_MeteringStart = new PCRequestHandshake(MeteringStartGroup, this.scaleGroupParamModel.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MeteringStart.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_MeteringStart_DeviceActionComplete);
            #endregion

            #region 排料
            this.FpDischargeFlag = new FatekProtocol();
            this.FpDischargeFlag.WriteSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpDischargeFlag_WriteSeriesDataComplete);
            DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParamModel.DischargeStart).FirstOrDefault();
            H_DischargeStart = new PCRequestHandshake(DischargeStartGroup, this.scaleGroupParamModel.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_DischargeStart.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_DischargeStart_DeviceActionComplete);
            #endregion

            #region 中间桶检重

            // Copies each MiddleCheck device's addressing and format into a MoreDeviceValue so
            // that MdrCheck can read them all together. The Title is kept so the completion can
            // find MiddleValue and ToleranceValue.
            foreach (Device device in deviceService.listGroups.Where(g => g.Name == this.scaleGroupParamModel.MiddleCheck).FirstOrDefault().listDevices)
            {
                listCheckValue.Add(new MoreDeviceValue() { DataType = device.DataType, DecimalDigit = device.DecimalDigit, IO_Address = device.IO_Address, IsComplete = false, Length = device.Length, Step = device.Step, Title = device.Title });
            }
            MdrCheck = new MoreDeviceRead(listCheckValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MdrCheck.DeviceActionComplete += new MoreDeviceRead.DeviceActionEventArgs(MdrCheck_DeviceActionComplete);

            #endregion

            #region 中间桶排料
            MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParamModel.MiddleDischargeStart).FirstOrDefault();
            H_MiddleDischargeStart = new PCRequestHandshake(MiddleDischargeStartGroup, this.scaleGroupParamModel.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MiddleDischargeStart.DeviceActionComplete += new PCRequestHandshake.DeviceActionEventArgs(H_MiddleDischargeStart_DeviceActionComplete);
            #endregion

            this.FpMeasurement = new FatekProtocol();
            this.FpMeasurement.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpMeasurement_ReadSeriesDataComplete);

            this.FpConduitWeighingValue = new FatekProtocol();
            this.FpConduitWeighingValue.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(FpConduitWeighingValue_ReadSeriesDataComplete);

            this.systemParameterModel = systemParameterModel;
            // The dialog's continue, skip and cancel events are routed to the handlers at the end
            // of this class.
            dischargeAffirm = new DischargeAffirm(scaleGroupParamModel);
            dischargeAffirm.DischargeContinue += new DischargeAffirm.WindowEventArgs(dischargeAffirm_DischargeContinue);
            dischargeAffirm.DischargeSkip += new DischargeAffirm.WindowEventArgs(dischargeAffirm_DischargeSkip);
            dischargeAffirm.DischargeCancel += new DischargeAffirm.WindowEventArgs(dischargeAffirm_DischargeCancel);
            // Owned by the application's main window.
            dischargeAffirm.Owner = Application.Current.MainWindow;

            // ScaleType "1", "2" and "3" select the host, deputy and liquid real-time readings.
            // The same three codes choose the zero threshold in
            // H_MiddleDischargeStart_DeviceActionComplete.
            switch (scaleGroupParamModel.ScaleType)
            {
                case "1":
                    RealTimeValue = Common.SystemClass.RealTimeValue.HostRealTimeValue;
                    break;
                case "2":
                    RealTimeValue = Common.SystemClass.RealTimeValue.DeputyRealTimeValue;
                    break;
                case "3":
                    RealTimeValue = Common.SystemClass.RealTimeValue.LiquidRealTimeValue;
                    break;
            }
        }

        #region 配方下载

        #region 配方下载交握

        /// <summary>
        /// First step of the download handshake, run when the PLC requests a formula download. It
        /// logs and sends the ON signal, and the rest continues in
        /// FpDownloadON_WriteSeriesDataComplete.
        /// </summary>
        private void DownLoadFormula_DeviceActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到 PLC 配方下载请求");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("配方下载 PC 交握信号 ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 发送ON讯号
                DownloadON();
                #endregion

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Writes the ON signal and blocks the calling thread until the write completion sets
        /// isDownloadON, checking every 100 ms for up to 100 checks, about 10 s. If no completion
        /// arrives, the whole method reruns on a BackgroundWorker, which writes again and waits
        /// again. It keeps doing this every 10 s until a completion arrives.
        /// </summary>
        private void DownloadON()
        {
            try
            {
                // Cleared before the write so that a completion arriving at any point after the
                // write is seen by the wait loop.
                isDownloadON = false;
                // Precondition: the group named by DownLoadFormula must exist and hold a device
                // titled "Receive". Otherwise this throws, the catch logs it, and no retry is
                // scheduled.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.DownLoadFormula).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive").FirstOrDefault();
                // Relay write of two "1" values starting at the Receive address.
                FpDownloadON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站继电器写入, device.IO_Address, new string[] { "1", "1" });
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    // waitCount * 100 < 10000 allows waitCount 0 to 99, so at most 100 sleeps of
                    // 100 ms.
                    while (waitCount * 100 < 10000)
                    {
                        if (isDownloadON == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    // Wait blocks the thread that called DownloadON until the flag is set or the
                    // 10 s run out.
                    task.Wait();
                    task.Dispose();
                }

                // Still false means no completion within 10 s. The retry runs asynchronously, so
                // this call returns at once without waiting for it.
                if (isDownloadON == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            DownloadON();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the ON write. The flag is set first so the waiting DownloadON returns,
        /// then the data phase is chosen by the run mode.
        /// </summary>
        void FpDownloadON_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isDownloadON = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParamModel.ScaleType + "  " + key + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("配方下载 PC 交握信号 ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 交握信号ON成功

                // In manual mode no formula data is written and the handshake goes straight to
                // asking the PLC to drop its request.
                if (Common.SystemClass.RealTimeValue.runningState != RunningState.MANUAL)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 开始写入配方详细资料");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                    // With constant-temperature mixing turned on, the PID and speed parameters for
                    // the work order's formula go first, and their write completion then calls
                    // DownloadFormula. Without a parameter row, or with the setting off, the
                    // formula is written directly.
                    if (Common.SystemClass.SystemSetting.UseConstantTempMixing)
                    {
                        DataTable dtConstantTempMixing = b_B_Formula.GetFormulaConstantTempMixingParams(CurrentWorkOrder.FormulaNo);
                        if (dtConstantTempMixing != null && dtConstantTempMixing.Rows.Count > 0)
                        {
                            // Only the first row is used. Each column is parsed from its string
                            // form, so a missing or non-numeric value throws, and the formula
                            // download does not start.
                            decimal P = decimal.Parse(dtConstantTempMixing.Rows[0]["P"].ToString());
                            decimal I = decimal.Parse(dtConstantTempMixing.Rows[0]["I"].ToString());
                            decimal D = decimal.Parse(dtConstantTempMixing.Rows[0]["D"].ToString());
                            decimal MinRotatingSpeed = decimal.Parse(dtConstantTempMixing.Rows[0]["MinRotatingSpeed"].ToString());
                            decimal MaxRotatingSpeed = decimal.Parse(dtConstantTempMixing.Rows[0]["MaxRotatingSpeed"].ToString());

                            arrLog = new ArrayList();
                            arrLog.Add("PC 开始写入恒温炼胶参数下载");
                            arrLog.Add(string.Format("P:{0},I:{1},D:{2},MinRotatingSpeed:{3},MaxRotatingSpeed:{4}", P, I, D, MinRotatingSpeed, MaxRotatingSpeed));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                            DownloadConstantTempMixingParams(P, I, D, MinRotatingSpeed, MaxRotatingSpeed);
                        }
                        else
                        {
                            DownloadFormula();
                        }
                    }
                    else
                    {
                        DownloadFormula();
                    }
                }
                else
                {
                    // Manual mode: this appends to the arrLog that already holds the ON message.
                    arrLog.Add("当前状态为手动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    DownLoadFormulaRequest();
                }

                #endregion

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Sends the PID and rotating-speed limits to the MixerScale01 device's
        /// ConstantTempMixingParams group in one mixed write, then waits for the reply with the same 10 s poll-and-retry as the other handshake steps.
        /// </summary>
        private void DownloadConstantTempMixingParams(decimal paramP, decimal paramI, decimal paramD, decimal minRotatingSpeed, decimal maxRotatingSpeed)
        {
            // paramP and the other values are scaled per device by 10^DecimalDigit and truncated
            // to int. Example: P = 1.25 with DecimalDigit 1 gives 12.5, cast to 12, then converted
            // with the device's Byte width.
            try
            {
                isDownloadConstantTempMixingParams = false;
                // Looked up on every call, so a changed device list is picked up at the next
                // download.
                gConstantTempMixingParams = dsConstantTempMixingParams.listGroups.Where(g => g.Name == "ConstantTempMixingParams").FirstOrDefault();

                #region 写入数据
                // One row per group device: column 0 holds the IO address and column 1 the
                // converted value. Devices whose Title is none of the five names leave their row
                // null.
                string[,] strValue = new string[gConstantTempMixingParams.listDevices.Count, 2];

                int i = 0;
                foreach (Common.SystemClass.Device device in gConstantTempMixingParams.listDevices)
                {
                    switch (device.Title)
                    {
                        case "P":
                            strValue[i, 0] = device.IO_Address;
                            strValue[i, 1] = global::Common.Function.GetIns().Convert10To16((int)(paramP * (decimal)Math.Pow(10, device.DecimalDigit)), device.Byte);
                            break;
                        case "I":
                            strValue[i, 0] = device.IO_Address;
                            strValue[i, 1] = global::Common.Function.GetIns().Convert10To16((int)(paramI * (decimal)Math.Pow(10, device.DecimalDigit)), device.Byte);
                            break;
                        case "D":
                            strValue[i, 0] = device.IO_Address;
                            strValue[i, 1] = global::Common.Function.GetIns().Convert10To16((int)(paramD * (decimal)Math.Pow(10, device.DecimalDigit)), device.Byte);
                            break;
                        case "MinRotatingSpeed":
                            strValue[i, 0] = device.IO_Address;
                            strValue[i, 1] = global::Common.Function.GetIns().Convert10To16((int)(minRotatingSpeed * (decimal)Math.Pow(10, device.DecimalDigit)), device.Byte);
                            break;
                        case "MaxRotatingSpeed":
                            strValue[i, 0] = device.IO_Address;
                            strValue[i, 1] = global::Common.Function.GetIns().Convert10To16((int)(maxRotatingSpeed * (decimal)Math.Pow(10, device.DecimalDigit)), device.Byte);
                            break;
                    }

                    i++;
                }
                // This endpoint is the mixer device's, not deviceService's, and its Port is stored
                // as a string and parsed here.
                fpLoadConstantTempMixingParams.WriteMixedData(dsConstantTempMixingParams.IP, int.Parse(dsConstantTempMixingParams.Port), dsConstantTempMixingParams.StationNo, CommandCode.从站暂存器混合写入, strValue);

                #endregion

                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isDownloadConstantTempMixingParams == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // The retry calls itself with the same five values, so the same payload is resent
                // every 10 s until a completion arrives.
                if (isDownloadConstantTempMixingParams == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            DownloadConstantTempMixingParams(paramP, paramI, paramD, minRotatingSpeed, maxRotatingSpeed);
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        FatekProtocol fpLoadConstantTempMixingParams;

        /// <summary>
        /// Completion of the parameter write. It releases the wait and then starts the formula
        /// download on the thread that delivered the completion. Errors here are shown in a message
        /// box instead of the error log.
        /// </summary>
        private void fpLoadConstantTempMixingParams_WriteMixedDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isDownloadConstantTempMixingParams = true;
                DownloadFormula();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Writes the current download section to the PLC, one register series per formula column,
        /// and blocks up to 10 s for FpDownload_WriteSeriesDataComplete to confirm every column.
        /// Without full confirmation it reruns itself on a BackgroundWorker, which rebuilds
        /// listFormula and writes every column again.
        /// </summary>
        private void DownloadFormula()
        {
            try
            {
                isDownload = false;
                // The formula group is named by scaleGroupParamModel.Fromula. Its devices' Titles
                // decide which columns exist and where each one is written.
                Group group = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.Fromula).FirstOrDefault();

                listFormula.Clear();
                List<FormulaDetailModel> lsitFormula;
                // Uses the first scale formula whose FormulaType equals this ScaleType, and in it
                // the first section still in the DownloadFormula state.
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        // Sorted by Sequence so that array position i holds the i-th detail in
                        // ascending Sequence. The conduit and speed readbacks use the same
                        // ordering with 1-based indexes.
                        lsitFormula = sectionFormulaModel.listFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                    else
                    {
                        lsitFormula = listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                }
                else
                {
                    lsitFormula = listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                }

                #region 初始化配方下载项目
                // All tracking entries are added before any write is sent. If a write were sent
                // first, an early completion could find every entry already marked and finish the
                // download too soon.
                foreach (Device device in group.listDevices)
                {
                    switch (device.Title)
                    {
                        case "ConduitNo":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "SetValue":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "Speed1":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "Drop":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "StopValue":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "OverproofUp":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "OverproofDown":
                            listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            break;
                        case "AreaNo":
                            // Helix scales take Inch in place of AreaNo and BarrelNo. Tracking
                            // here and the writes below use the same IsHelix test, so every
                            // tracked entry gets a write.
                            if (!scaleGroupParamModel.IsHelix)
                            {
                                listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            }
                            break;
                        case "BarrelNo":
                            if (!scaleGroupParamModel.IsHelix)
                            {
                                listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            }
                            break;
                        case "Inch":
                            if (scaleGroupParamModel.IsHelix)
                            {
                                listFormula.Add(new FormulaSetCompleteModel { IO_Address = device.IO_Address, isSetComplete = false });
                            }
                            break;
                    }
                }

                #endregion

                #region 配方下载

                foreach (Device device in group.listDevices)
                {
                    switch (device.Title)
                    {
                        case "ConduitNo":

                            // ConduitNoSort is sent unscaled, converted with width 4.
                            string[] arrConduitNo = lsitFormula.Select(scaleSet => scaleSet.ConduitNoSort.ToString()).ToArray();
                            FpDownloadConduitNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrConduitNo.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());

                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrConduitNo), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;

                        case "SetValue":
                            // Weights are scaled by multiple and floored before conversion with
                            // width 8. Example: multiple 100 and SetValue 12.345 give 1234.5,
                            // floored to 1234, then converted with Convert10To16(1234, 8).
                            string[] arrSetValue = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.SetValue * multiple).ToString()).ToArray();
                            FpDownloadSetValue.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrSetValue.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrSetValue), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;

                        case "Speed1":
                            // Speed, Drop, StopValue, OverproofUp and OverproofDown use the same
                            // multiple scaling and width 8 as SetValue.
                            string[] arrSpeed1 = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.Speed * multiple).ToString()).ToArray();
                            FpDownloadSpeed1.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrSpeed1.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrSpeed1), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;
                        case "Drop":
                            string[] arrDrop = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.Drop * multiple).ToString()).ToArray();
                            FpDownloadDrop.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrDrop.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrDrop), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;
                        case "StopValue":
                            string[] arrStopValue = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.StopValue * multiple).ToString()).ToArray();
                            FpDownloadStopValue.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrStopValue.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrStopValue), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;
                        case "OverproofUp":
                            string[] arrOverproofUp = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.OverproofUp * multiple).ToString()).ToArray();
                            FpDownloadOverproofUp.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrOverproofUp.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrOverproofUp), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;
                        case "OverproofDown":
                            string[] arrOverproofDown = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.OverproofDown * multiple).ToString()).ToArray();
                            FpDownloadOverproofDown.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrOverproofDown.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrOverproofDown), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            break;
                        case "AreaNo":
                            if (!scaleGroupParamModel.IsHelix)
                            {
                                // AreaNo and BarrelNo are sent unscaled, with width 4.
                                string[] arrAreaNo = lsitFormula.Select(scaleSet => scaleSet.AreaNo.ToString()).ToArray();
                                FpDownloadAreaNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrAreaNo.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrAreaNo), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            }
                            break;
                        case "BarrelNo":
                            if (!scaleGroupParamModel.IsHelix)
                            {
                                string[] arrBarrelNo = lsitFormula.Select(scaleSet => scaleSet.BarrelNo.ToString()).ToArray();
                                FpDownloadBarrelNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrBarrelNo.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrBarrelNo), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            }
                            break;
                        case "Inch":

                            if (scaleGroupParamModel.IsHelix)
                            {
                                // Inch is scaled by multiple like the weights, but converted with
                                // width 4.
                                string[] arrInch = lsitFormula.Select(scaleSet => Math.Floor(scaleSet.Inch * multiple).ToString()).ToArray();
                                FpDownloadInch.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, arrInch.Select(v => global::Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParamModel.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", arrInch), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                            }
                            break;
                    }
                }

                #endregion

                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isDownload == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // The retry rebuilds listFormula from the current section. If another path has
                // already moved the section out of DownloadFormula, the rewrite sends empty
                // columns.
                if (isDownload == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            DownloadFormula();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Runs once per column write reply. The reply's first key is taken as the written address
        /// and its listFormula entry is marked. The reply that marks the last entry finishes the
        /// download.
        /// </summary>
        void FpDownload_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParamModel.ScaleType + " 下载配方  " + key + " " + pointValue[key]);
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                // A reply whose first address matches no entry changes nothing but still goes
                // through the completion check below.
                FormulaSetCompleteModel formulaSetCompleteModel = listFormula.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (formulaSetCompleteModel != null)
                {
                    formulaSetCompleteModel.isSetComplete = true;
                }
                // Example: a non-helix group with all ten titles tracks nine columns (Inch is left
                // out), so the ninth distinct reply reaches this branch.
                if (listFormula.Where(isc => isc.isSetComplete == false).Count() == 0)
                {
                    // Setting the flag releases DownloadFormula's wait before the section state is
                    // changed below.
                    isDownload = true;

                    #region 保存数据库
                    try
                    {
                        ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                        if (scaleFormulaModel != null)
                        {
                            SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).FirstOrDefault();
                            if (sectionFormulaModel != null)
                            {
                                // Moves the downloaded section to Metering. GetWeighing's upload,
                                // updateScaleActualValue and the speed readback all look for a
                                // section in that state.
                                sectionFormulaModel.meteringState = MeteringStateEnum.Metering;

                                arrLog = new ArrayList();
                                arrLog.Add("PC 写入配方详细资料成功,修改段配方状态");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("段配方为空，当前逻辑有问题");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("磅秤配方为空，当前逻辑有问题");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        }

                        arrLog = new ArrayList();
                        arrLog.Add("PC 写入配方详细资料成功");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                        // Next step: ask the PLC to drop its download request. The handshake
                        // reports that through DownLoadFormula_RequestActionComplete.
                        DownLoadFormulaRequest();
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Hands control to H_DownLoadFormula to watch for the PLC's request going OFF. Both the
        /// finished download and the manual-mode branch end here.
        /// </summary>
        private void DownLoadFormulaRequest()
        {
            try
            {
                #region PLC 配方下载请求交握

                arrLog = new ArrayList();
                arrLog.Add("获取PLC 配方下载请求 Request讯号 OFF ");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                if (H_DownLoadFormula != null)
                {
                    H_DownLoadFormula.GetRequestOFF();
                }

                #endregion

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        #endregion

        #region 配方下载交握 ON 请求

        /// <summary>
        /// Runs when the PLC has dropped its download request, and finishes the handshake by
        /// clearing the PC's Receive relay.
        /// </summary>
        private void DownLoadFormula_RequestActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 配方下载请求 Request讯号 OFF 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("PC 启动写入配方 交握信号 OFF");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 发送OFF讯号
                DownloadOFF();
                #endregion
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Same write-then-wait-then-retry pattern as DownloadON, writing "0","0" to the same
        /// Receive address.
        /// </summary>
        private void DownloadOFF()
        {
            try
            {
                isDownloadOFF = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.DownLoadFormula).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive").FirstOrDefault();
                FpDownloadOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站继电器写入, device.IO_Address, new string[] { "0", "0" });
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isDownloadOFF == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isDownloadOFF == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            DownloadOFF();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// End of the download handshake. Nothing further is chained and no event is raised, so the
        /// next step is the metering flag written from outside through MeteringFlag.
        /// </summary>
        void FpDownloadOFF_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isDownloadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParamModel.ScaleType + " PC 启动写入配方 交握信号 OFF   " + key + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }

                arrLog = new ArrayList();
                arrLog.Add("PC 启动写入配方 交握信号 OFF 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #endregion

        #region 获取PLC称量数据

        #region 获取PLC称量数据交握

        /// <summary>
        /// First step of the weight-upload handshake, run when the PLC asks the PC to fetch the
        /// weighing results.
        /// </summary>
        private void UploadWeighing_DeviceActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到PLC 获取称量请求");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("PC 写入称量数据 交握信号 ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 发送ON讯号
                UpLoadON();

                #endregion
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Same write-then-wait-then-retry pattern as DownloadON, on the Receive device of the
        /// UploadWeighings group.
        /// </summary>
        private void UpLoadON()
        {
            try
            {
                isUpLoadON = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.UploadWeighings).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive").FirstOrDefault();
                FpUpLoadON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站继电器写入, device.IO_Address, new string[] { "1", "1" });

                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isUpLoadON == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isUpLoadON == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            UpLoadON();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the upload ON write. Outside manual mode it reads the weights. In manual
        /// mode it only logs, and unlike the download path it does not request the PLC's request
        /// OFF.
        /// </summary>
        void FpUpLoadON_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isUpLoadON = true;

                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParamModel.ScaleType + "称量数据  " + key + "  ON 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("PC 写入称量数据 交握信号 ON 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                #region 交握信号ON成功

                if (Common.SystemClass.RealTimeValue.runningState != RunningState.MANUAL)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 开始获取称量数据");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType); ;

                    GetWeighing();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                }

                #endregion
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }



        /// <summary>
        /// Reads the Weighings and SpeedTimes series and blocks up to 10 s until
        /// FpUpLoad_ReadSeriesDataComplete has seen a reply for both. If not, it reruns on a
        /// BackgroundWorker, which clears listUpload and reads both again.
        /// </summary>
        private void GetWeighing()
        {
            try
            {
                isWeighingComplete = false;
                // Entries are added before the reads are sent, so either reply finds its entry
                // whichever arrives first.
                listUpload.Clear();
                // Preconditions: the GetWeighings group has a "Weighings" device and the GetSpeeds
                // group has a "SpeedTimes" device. Otherwise this throws and is logged without a
                // retry.
                Device device = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.GetWeighings).FirstOrDefault().listDevices.Where(t => t.Title == "Weighings").FirstOrDefault();
                Device deviceSpeedTimes = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.GetSpeeds).FirstOrDefault().listDevices.Where(t => t.Title == "SpeedTimes").FirstOrDefault();
                listUpload.Add(new WeighingModel { IO_Address = device.IO_Address, ISWeighing = false });
                listUpload.Add(new WeighingModel { IO_Address = deviceSpeedTimes.IO_Address, ISWeighing = false });
                // Both reads start at their device's address and cover the device's Length.
                FpUpLoad.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器读取, device.IO_Address, device.Length);
                FpUpLoadSpeed.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器读取, deviceSpeedTimes.IO_Address, deviceSpeedTimes.Length);
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isWeighingComplete == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }


                if (isWeighingComplete == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            GetWeighing();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Handles replies from both upload reads. It marks listUpload, copies speed times and
        /// conduit weights into the section in the Metering state, and once both replies are in,
        /// moves that section to Discharge and asks the PLC to drop its request.
        /// </summary>
        void FpUpLoad_ReadSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                // The reply is identified by its first key only. A reply whose first key matches
                // neither entry marks nothing.
                WeighingModel weighingModel = listUpload.Where(ia => ia.IO_Address == pointValue.Keys.First()).FirstOrDefault();
                if (weighingModel != null)
                {
                    weighingModel.ISWeighing = true;
                }

                #region 高低速
                Group groupSpeedItem = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.SpeedItems).FirstOrDefault();
                // The speed update runs only when the reply's first address belongs to the
                // SpeedItems group, so a Weighings reply skips this block.
                if (groupSpeedItem.listDevices.Where(iw => iw.IO_Address == pointValue.Keys.First()).Count() > 0)
                {
                    try
                    {
                        foreach (string key in pointValue.Keys)
                        {
                            foreach (Device item in groupSpeedItem.listDevices)
                            {
                                if (key == item.IO_Address)
                                {
                                    try
                                    {
                                        ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                                        if (scaleFormulaModel != null)
                                        {
                                            SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                                            if (sectionFormulaModel != null)
                                            {
                                                // Titles "01" to "12" address high-speed times and
                                                // "13" to "24" low-speed times of the same 12
                                                // details. Example: Title "15" gives index 15, minus
                                                // 12 is 3, so the third detail by Sequence gets
                                                // LowSpeedTime.
                                                var index = int.Parse(item.Title);
                                                if (index > 12)
                                                    index = index - 12;

                                                // A section with fewer details than the index is
                                                // skipped. This break leaves the device loop and
                                                // moves on to the next key.
                                                if (sectionFormulaModel.listFormulaDetails.Count < index) break;

                                                switch (item.Title)
                                                {
                                                    case "01":
                                                        // The register value is converted by Convert16To10
                                                        // and parsed as int. Every case writes into a fresh
                                                        // Sequence-ordered list, but the list holds the
                                                        // section's own detail objects, so the value lands
                                                        // on the section's detail.
                                                        var orderItemsHighSpeedTime = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "02":
                                                        var orderItemsHighSpeedTime1 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "03":
                                                        var orderItemsHighSpeedTime2 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "04":
                                                        var orderItemsHighSpeedTime3 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "05":
                                                        var orderItemsHighSpeedTime4 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "06":
                                                        var orderItemsHighSpeedTime5 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "07":
                                                        var orderItemsHighSpeedTime6 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "08":
                                                        var orderItemsHighSpeedTime7 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "09":
                                                        var orderItemsHighSpeedTime8 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "10":
                                                        var orderItemsHighSpeedTime9 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "11":
                                                        var orderItemsHighSpeedTime10 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "12":
                                                        var orderItemsHighSpeedTime11 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].HighSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "13":
                                                        var orderItemsLowSpeedTime = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "14":
                                                        var orderItemsLowSpeedTime1 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "15":
                                                        var orderItemsLowSpeedTime2 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "16":
                                                        var orderItemsLowSpeedTime3 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "17":
                                                        var orderItemsLowSpeedTime4 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "18":
                                                        var orderItemsLowSpeedTime5 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "19":
                                                        var orderItemsLowSpeedTime6 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "20":
                                                        var orderItemsLowSpeedTime7 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "21":
                                                        var orderItemsLowSpeedTime8 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "22":
                                                        var orderItemsLowSpeedTime9 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "23":
                                                        var orderItemsLowSpeedTime10 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                    case "24":
                                                        var orderItemsLowSpeedTime11 = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].LowSpeedTime = int.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString());
                                                        break;
                                                }

                                                arrLog = new ArrayList();
                                                arrLog.Add(scaleGroupParamModel.ScaleType + "高低速记录  " + sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[index - 1].ConduitNo + " " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("获取高低速，段配方为空,程序逻辑有问题");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                                            }
                                        }
                                        else
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("获取高低速，磅秤配方为空,程序逻辑有问题");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    break;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
                    }

                }
                #endregion

                #region 管道
                // The conduit weights arrive in the reply whose first address belongs to the
                // ConduitNo group, which GetConduitWeighingValue also reads one register at a
                // time.
                Group groupConduitNo = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.ConduitNo).FirstOrDefault();
                if (groupConduitNo.listDevices.Where(iw => iw.IO_Address == pointValue.Keys.First()).Count() > 0)
                {
                    try
                    {
                        foreach (string key in pointValue.Keys)
                        {
                            foreach (Device item in groupConduitNo.listDevices)
                            {
                                if (key == item.IO_Address)
                                {
                                    try
                                    {

                                        // Only weights above zero are applied. Example: multiple
                                        // 100 and a raw 1234 give 12.34, passed with the device
                                        // Title as index ("03" becomes 3), while a raw 0 is
                                        // skipped and does not dequeue a record.
                                        if (decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString()) / multiple > decimal.Zero)
                                        {
                                            updateScaleActualValue(scaleGroupParamModel.ScaleType, int.Parse(item.Title), decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[key]).ToString()) / multiple);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    break;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
                    }

                }
                #endregion

                // The first of the two replies returns here. Only the reply that completes
                // listUpload goes on to change the section state and end the handshake, so all
                // readback writes happen while the section is still Metering.
                if (listUpload.Where(iw => iw.ISWeighing == false).Count() == 0)
                {
                    isWeighingComplete = true;
                }
                else
                {
                    return;
                }

                #region 获取称量数据成功
                arrLog = new ArrayList();
                arrLog.Add("PC 开始获取称量数据 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                #region 修改段配方计量状态
                // Moves the section from Metering to Discharge. TheScaleReading's bucket-discharge
                // log looks for a section in that state.
                ScaleFormulaModel scaleFormulaModelMetering = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                if (scaleFormulaModelMetering != null)
                {
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModelMetering.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        sectionFormulaModel.meteringState = MeteringStateEnum.Discharge;

                        arrLog = new ArrayList();
                        arrLog.Add("PC 修改段计量状态为排料状态");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("段配方为空,程序逻辑有问题");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("磅秤配方为空,程序逻辑有问题");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                }
                #endregion

                #endregion

                // Next step: ask the PLC to drop the upload request.
                // UploadWeighing_RequestActionComplete picks up from there.
                UploadWeighingRequest();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Stores one conduit weight on the Metering section's detail at setIndex (1-based, by
        /// Sequence), then gives the same weight to the oldest queued weighing record and raises
        /// BarcodeWeighingRecord with it.
        /// </summary>
        private void updateScaleActualValue(string strScaleType, int setIndex, decimal MeteringWeight)
        {
            try
            {
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        // An index past the detail count is ignored, with no record dequeued and
                        // no event.
                        if (sectionFormulaModel.listFormulaDetails.Count < setIndex) return;

                        sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[setIndex - 1].ActualValue = MeteringWeight;

                        // Takes the oldest record. With an empty queue, Queue.Dequeue throws
                        // InvalidOperationException, which the catch logs. ActualValue is already
                        // set by then, and no event is raised.
                        WeighingRecordModel weighingRecordModel = listWeighingRecordModels.Dequeue();
                        weighingRecordModel.WeighingValue = MeteringWeight;

                        //触发条码称量事件
                        if (BarcodeWeighingRecord != null)
                        {
                            BarcodeWeighingRecord(scaleGroupParamModel.ScaleType, new List<WeighingRecordModel> { weighingRecordModel });
                        }

                        arrLog = new ArrayList();
                        arrLog.Add(strScaleType + "称量记录  " + sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[setIndex - 1].ConduitNo + " " + MeteringWeight);
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("段配方为空,程序逻辑有问题");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("磅秤配方为空,程序逻辑有问题");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Hands control to H_UploadWeighing to watch for the PLC's upload request going OFF.
        /// </summary>
        private void UploadWeighingRequest()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取数据上传Requst OFF");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                if (H_UploadWeighing != null)
                {
                    H_UploadWeighing.GetRequestOFF();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }


        /// <summary>
        /// Runs when the PLC has dropped its upload request, and clears the PC's Receive relay for
        /// the upload.
        /// </summary>
        private void UploadWeighing_RequestActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取数据上传Requst OFF 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("开始写入数据上传交握 OFF");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                UpLoadOFF();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }

        }

        /// <summary>
        /// Same write-then-wait-then-retry pattern as UpLoadON, writing "0","0".
        /// </summary>
        private void UpLoadOFF()
        {
            try
            {
                isUpLoadOFF = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.UploadWeighings).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "Receive").FirstOrDefault();
                FpUpLoadOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站继电器写入, device.IO_Address, new string[] { "0", "0" });
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isUpLoadOFF == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isUpLoadOFF == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            UpLoadOFF();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// End of the upload handshake. MeteringComplete is raised only here, after the relay is
        /// confirmed OFF, so subscribers see the section already in Discharge with weights filled
        /// in.
        /// </summary>
        void FpUpLoadOFF_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (string key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParamModel.ScaleType + "数据上传  " + key + "  OFF 返回值   " + global::Common.Function.GetIns().Convert16To10(pointValue[key]));
                }

                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("开始写入数据上传交握 OFF 成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 交握信号OFF完成 
                if (MeteringComplete != null)
                {
                    //触发交握完成事件
                    arrLog = new ArrayList();
                    arrLog.Add("触发计量完成事件");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    MeteringComplete(scaleGroupParamModel.ScaleType);
                }
                #endregion
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion
        #endregion

        #region 计量

        /// <summary>
        /// Writes strValue unchanged as the single value of the MeteringFlag register, then waits
        /// and retries like the handshake writes. Its completion starts the metering handshake, so
        /// callers only need this one call.
        /// </summary>
        public void MeteringFlag(string strValue)
        {
            try
            {
                isMeteringFlag = false;
                // Precondition: the FunctionFlag group has a "MeteringFlag" device. Otherwise this
                // throws and is logged without a retry.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.FunctionFlag).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "MeteringFlag").FirstOrDefault();
                FpMeteringFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, new string[] { strValue });
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isMeteringFlag == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isMeteringFlag == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            MeteringFlag(strValue);
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the metering flag write. It releases MeteringFlag's wait and then starts
        /// the metering handshake from the callback's thread.
        /// </summary>
        void FpMeteringFlag_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isMeteringFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("计量旗标写入成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("执行计量启动交握");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                #region 计量启动交握
                MeteringStartRun();
                #endregion

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Starts H_MeteringStart and raises MeteringStart right after DeviceAction is called, not
        /// from the handshake's completion, which only logs.
        /// </summary>
        private void MeteringStartRun()
        {
            try
            {
                if (H_MeteringStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("开始计量启动交握");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                    H_MeteringStart.DeviceAction();
                    if (MeteringStart != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("触发计量启动事件");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        MeteringStart(scaleGroupParamModel.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        private void H_MeteringStart_DeviceActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(" 计量讯号已启动交握完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #region 排料

        /// <summary>
        /// Writes strValue to the DischargeFlag register with the same wait-and-retry as
        /// MeteringFlag. Unlike MeteringFlag, its completion does not start a handshake, and
        /// DischargeStartRun is a separate public call.
        /// </summary>
        public void DischargeFlag(string strValue)
        {
            try
            {
                isDischargeFlag = false;
                // Precondition: the FunctionFlag group has a "DischargeFlag" device.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.FunctionFlag).ToList().FirstOrDefault().listDevices.Where(t => t.Title == "DischargeFlag").FirstOrDefault();
                FpDischargeFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器写入, device.IO_Address, new string[] { strValue });
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isDischargeFlag == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (isDischargeFlag == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            DischargeFlag(strValue);
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the discharge flag write. It releases the wait and raises
        /// DischargeFlagWriteComplete.
        /// </summary>
        void FpDischargeFlag_WriteSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isDischargeFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("排料旗标写入成功");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                if (DischargeFlagWriteComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("执行排料旗标写入完成事件");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    DischargeFlagWriteComplete(scaleGroupParamModel.ScaleType);
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Starts the weigh-bucket discharge only when a DischargeStart subscriber returns true.
        /// With no subscriber, nothing happens beyond the first log line, even though isAction
        /// starts true.
        /// </summary>
        public void DischargeStartRun()
        {
            try
            {
                if (H_DischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("开始排料启动交握");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                    bool isAction = true;
                    if (DischargeStart != null)
                    {
                        isAction = DischargeStart(scaleGroupParamModel.ScaleType);
                        if (isAction)
                        {
                            // The start reading is logged before the handshake is started, so it
                            // records the scale value just before discharge.
                            TheScaleReading(EScaleReading.MeasuringPounds, EMaterialReading.Discharging, true, null);
                            H_DischargeStart.DeviceAction();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the discharge handshake. The end reading and DischargeComplete both happen
        /// only when DischargeComplete has a subscriber.
        /// </summary>
        private void H_DischargeStart_DeviceActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("开始排料启动交握完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                if (DischargeComplete != null)
                {
                    TheScaleReading(EScaleReading.MeasuringPounds, EMaterialReading.Discharging, false, null);

                    arrLog = new ArrayList();
                    arrLog.Add("触发排料交握完成事件");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    DischargeComplete(scaleGroupParamModel.ScaleType);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #region 中间桶检重
        /// <summary>
        /// Raises MiddleCheckStart, then reads the intermediate-bucket values. The result is
        /// handled in MdrCheck_DeviceActionComplete.
        /// </summary>
        public void CheckWeighing()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶检重");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                if (MiddleCheckStart != null)
                {
                    MiddleCheckStart(scaleGroupParamModel.ScaleType);
                }
                GetMiddleCheckValue();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Requests all MiddleCheck devices through MdrCheck and waits up to 10 s on
        /// MiddleCheckValue, rerunning itself on a BackgroundWorker if the flag is still false.
        /// </summary>
        private void GetMiddleCheckValue()
        {
            try
            {
                if (MdrCheck != null)
                {
                    MdrCheck.Dispose();
                    MdrCheck.GetMoreDeviceValue();
                }

                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;

                    while (waitCount * 100 < 10000)
                    {
                        if (MiddleCheckValue == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                if (MiddleCheckValue == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            GetMiddleCheckValue();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the intermediate-bucket read. It takes MiddleValue from the reply and
        /// applies it to the first section in the MiddleChecking state: the state moves to
        /// MiddleDischarge, a recheck record is raised, and then MiddleCheckComplete.
        /// </summary>
        void MdrCheck_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                MiddleCheckValue = true;
                Group groupCheck = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.MiddleCheck).FirstOrDefault();

                decimal SetValue;
                decimal ToleranceValue;

                SetValue = decimal.Zero;
                ToleranceValue = decimal.Zero;

                foreach (MoreDeviceValue mdv in moreDeviceValue)
                {
                    switch (mdv.Title)
                    {
                        case "MiddleValue":
                            // The first string of each value is parsed as decimal. A null or empty
                            // value array counts as zero.
                            SetValue = ((mdv.Value != null && mdv.Value.Count() > 0) ? decimal.Parse(mdv.Value[0]) : decimal.Zero);
                            break;
                        case "ToleranceValue":
                            ToleranceValue = ((mdv.Value != null && mdv.Value.Count() > 0) ? decimal.Parse(mdv.Value[0]) : decimal.Zero);
                            break;
                    }
                }
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                if (scaleFormulaModel != null)
                {
                    // Without a section in MiddleChecking, no state change and no event happen,
                    // and only the final OK line is logged.
                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleChecking).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("修改计量状态为中间桶排料状态");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        sectionFormulaModel.meteringState = MeteringStateEnum.MiddleDischarge;

                        arrLog = new ArrayList();
                        arrLog.Add("触发复秤记录保存");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        if (MiddleCheckWeighingRecord != null)
                        {
                            // Example: two details with SetValue 10 and 5 and ActualValue 9.9 and
                            // 5.1, read MiddleValue 15.2: SettingValue 15, WeighingValue 15.0,
                            // RecheckingValue 15.2. ScaleNo comes from parsing ScaleType, so it
                            // must be numeric.
                            MiddleCheckWeighingRecord(scaleGroupParamModel.ScaleType, new WeighingRecheckRecordModel { WorkOrderNo = CurrentWorkOrder.WorkOrderNo, Batch = CurrentWorkOrder.CurrentBatch, ScaleNo = int.Parse(scaleGroupParamModel.ScaleType), StepNo = sectionFormulaModel.Section, SettingValue = sectionFormulaModel.listFormulaDetails.Sum(w => w.SetValue), WeighingValue = sectionFormulaModel.listFormulaDetails.Sum(w => w.ActualValue), RecheckingValue = SetValue });
                        }

                        arrLog = new ArrayList();
                        arrLog.Add("触发中间桶较秤完成事件");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        if (MiddleCheckComplete != null)
                        {
                            MiddleCheckComplete(scaleGroupParamModel.ScaleType);
                        }
                    }
                }

                arrLog = new ArrayList();
                arrLog.Add("中间桶检重OK");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #region 中间桶排料
        /// <summary>
        /// Starts one intermediate-bucket discharge attempt: it logs the start reading with the
        /// attempt number, then starts H_MiddleDischargeStart. The dialog's continue button calls
        /// this again for later attempts.
        /// </summary>
        public void MiddleDischargeStartRun()
        {
            try
            {
                if (H_MiddleDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料启动");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);

                    TheScaleReading(EScaleReading.MiddleBarrel, EMaterialReading.Discharging, true, new ReadingParameter { DischargeTime = MiddleDischargeTime });

                    // Only the first attempt raises MiddleDischargeStart. Retries after a reading
                    // above zero have a MiddleDischargeTime of 2 or more and skip it.
                    if (MiddleDischargeStart != null && MiddleDischargeTime == 1)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("触发中间桶排料开始事件");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        MiddleDischargeStart(scaleGroupParamModel.ScaleType);
                    }
                    H_MiddleDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of an intermediate discharge. The bucket reading is compared with this
        /// scale's zero setting. Above it, the retry count goes up and the confirmation dialog
        /// opens. At or below it, the count resets and MiddleDischargeComplete is raised.
        /// </summary>
        private void H_MiddleDischargeStart_DeviceActionComplete(Object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);


                TheScaleReading(EScaleReading.MiddleBarrel, EMaterialReading.Discharging, false, new ReadingParameter { DischargeTime = MiddleDischargeTime });
                double ScreenTimeOut = 0;
                // Any ScaleType other than "1", "2" or "3" leaves the threshold at 0, so any
                // positive reading counts as not emptied.
                switch (scaleGroupParamModel.ScaleType)
                {
                    case "1":
                        ScreenTimeOut = systemParameterModel.HostMiddleScaleZero;
                        break;
                    case "2":
                        ScreenTimeOut = systemParameterModel.DeputyMiddleScaleZero;
                        break;
                    case "3":
                        ScreenTimeOut = systemParameterModel.LiquidMiddleScaleZero;
                        break;
                }

                arrLog = new ArrayList();
                arrLog.Add(string.Format("中间桶读数:{0},中间桶零点设定值为:{1}", RealTimeValue.MiddleScaleValue, ScreenTimeOut));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");

                // Example: zero setting 0.5 and reading 0.8 means 0.8 > 0.5, so the dialog opens
                // and the next attempt is logged as attempt 2. A reading of exactly 0.5 counts as
                // emptied.
                if (RealTimeValue.MiddleScaleValue > (decimal)ScreenTimeOut)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料异常，中间桶读数大于中间桶零点");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");

                    MiddleDischargeTime += 1;

                    // Show runs on the dialog's own dispatcher thread, whatever thread delivered
                    // this completion.
                    dischargeAffirm.Dispatcher.Invoke(new Action(() =>
                    {
                        dischargeAffirm.Show();
                    }));
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料正常，中间桶读数大于中间桶零点");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");

                    if (MiddleDischargeComplete != null)
                    {
                        // The count is reset only when MiddleDischargeComplete has a subscriber.
                        // Without one it keeps its value for the next discharge.
                        MiddleDischargeTime = 1;
                        arrLog = new ArrayList();
                        arrLog.Add("触发中间桶排料完成事件");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                        MiddleDischargeComplete(scaleGroupParamModel.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #region 接口
        //计量自动化

        public void GetRealTimeMeasurement()
        {
            // Starts an unawaited background task that reads the Measurement relay series once a
            // second. Replies go to FpMeasurement_ReadSeriesDataComplete. The loop has no exit
            // condition, so every call starts one more polling loop.
            try
            {
                Group groupMeasurement = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.Measurement).ToList().FirstOrDefault();
                // The relay series starts at the "Measurement" device and covers its Length.
                Device RealTimeMeasurement = groupMeasurement.listDevices.Where(t => t.Title == "Measurement").FirstOrDefault();


                Task task = new Task(new Action(() =>
                {

                    while (true)
                    {
                        FpMeasurement.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站继电器读取, RealTimeMeasurement.IO_Address, RealTimeMeasurement.Length);

                        Thread.Sleep(1000);
                    }
                }));

                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Maps each relay in a measurement reply onto Measurement_NO_1 to 12 by the Title of the
        /// MeasurementConduitNo device at that address. The setters turn changes into MeasurementON
        /// and MeasurementOFF calls.
        /// </summary>
        void FpMeasurement_ReadSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                Group groupConduitNo = deviceService.listGroups.Where(n => n.Name == scaleGroupParamModel.MeasurementConduitNo).FirstOrDefault();
                // A reply whose key count differs from the group's device count is ignored as a
                // whole, so partial replies change no bit.
                if (pointValue.Count == groupConduitNo.listDevices.Count)
                {
                    foreach (string key in pointValue.Keys)
                    {
                        foreach (Device device in groupConduitNo.listDevices)
                        {
                            if (key == device.IO_Address)
                            {
                                switch (device.Title)
                                {
                                    case "01":
                                        // Only the exact string "1" counts as on. Any other value,
                                        // including "0", sets the bit off.
                                        Measurement_NO_1 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "02":
                                        Measurement_NO_2 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "03":
                                        Measurement_NO_3 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "04":
                                        Measurement_NO_4 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "05":
                                        Measurement_NO_5 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "06":
                                        Measurement_NO_6 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "07":
                                        Measurement_NO_7 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "08":
                                        Measurement_NO_8 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "09":
                                        Measurement_NO_9 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "10":
                                        Measurement_NO_10 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "11":
                                        Measurement_NO_11 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "12":
                                        Measurement_NO_12 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// 磅桶号计量完成
        /// </summary>
        public void GetConduitWeighingValue()
        {
            try
            {
                // With an empty queue there is nothing to read. The flag is set true at once, so
                // the wait below returns on its first check and no retry follows.
                if (listWeighingRecordModels.Count > 0)
                {
                    isConduitWeighing = false;
                    // Looks up the ConduitNo device whose Title is the newest queued record's
                    // MeasurementIndex in two-digit form. Example: index 7 gives "07".
                    // LastOrDefault on the queue is the most recently enqueued record.
                    Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParamModel.ConduitNo).ToList().FirstOrDefault().listDevices.Where(t => t.Title == listWeighingRecordModels.LastOrDefault().MeasurementIndex.ToString("00")).FirstOrDefault();
                    if (device != null)
                    {
                        // Reads one register from that device. The reply is handled in
                        // FpConduitWeighingValue_ReadSeriesDataComplete.
                        FpConduitWeighingValue.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.从站暂存器读取, device.IO_Address, 1);
                    }
                    else
                    {
                        // No device for that index means nothing to read, so the wait ends at
                        // once.
                        isConduitWeighing = true;
                    }
                }
                else
                {
                    isConduitWeighing = true;
                }
                using (Task task = new Task(new Action(() =>
                {
                    int waitCount = 0;
                    while (waitCount * 100 < 10000)
                    {
                        if (isConduitWeighing == true)
                        {
                            return;
                        }
                        else
                        {
                            Thread.Sleep(100);
                            waitCount++;
                        }
                    }
                })))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // On timeout the method reruns and looks up the newest record again, which may
                // differ from the first attempt if the queue has changed.
                if (isConduitWeighing == false)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += new DoWorkEventHandler(delegate (Object send, DoWorkEventArgs args)
                        {
                            GetConduitWeighingValue();
                        });
                        bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (Object send, RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        });
                        bgw.RunWorkerAsync();
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Completion of the single conduit read. The flag is set first so
        /// GetConduitWeighingValue's wait ends. An empty reply or empty queue changes no record and
        /// raises no event.
        /// </summary>
        void FpConduitWeighingValue_ReadSeriesDataComplete(Object sender, Dictionary<String, String> pointValue)
        {
            try
            {
                isConduitWeighing = true;

                if (pointValue.Keys.Count > 0)
                {
                    if (listWeighingRecordModels.Count > 0)
                    {
                        WeighingRecordModel weighingRecordModel = listWeighingRecordModels.LastOrDefault();
                        // This readback is divided by multiple: with multiple 100, a raw 1234
                        // gives 12.34. It updates the newest queued record, while
                        // updateScaleActualValue consumes the oldest.
                        weighingRecordModel.WeighingValue = decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / multiple;

                        arrLog = new ArrayList();
                        arrLog.Add("管道获取值:" + (decimal.Parse(global::Common.Function.GetIns().Convert16To10(pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / multiple));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType);

                        // UpdateWeighing carries the newest record with its updated weight. The
                        // record stays in the queue for updateScaleActualValue to dequeue later.
                        if (UpdateWeighing != null)
                        {
                            UpdateWeighing(scaleGroupParamModel.ScaleType, new List<WeighingRecordModel> { weighingRecordModel });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }

        /// <summary>
        /// Which bucket a TheScaleReading entry describes: the weigh bucket (MeasuringPounds) or
        /// the intermediate bucket (MiddleBarrel).
        /// </summary>
        enum EScaleReading
        {
            MeasuringPounds=0,
            MiddleBarrel = 1,
        }

        /// <summary>
        /// Which phase an entry describes. Only MeasuringPounds entries tell Discharging from
        /// Measuring. MiddleBarrel entries always log as a discharge.
        /// </summary>
        enum EMaterialReading
        {
            Discharging,
            Measuring,
        }

        /// <summary>
        /// Extra data for intermediate-bucket entries. DischargeTime is logged as the attempt
        /// number, and a null parameter is logged as attempt 1.
        /// </summary>
        class ReadingParameter
        {
            public int DischargeTime { get; set; }
        }

        /// <summary>
        /// 磅秤开始计量
        /// </summary>
        /// <param name="MeasurementIndex"></param>
        private void MeasurementON(int MeasurementIndex)
        {
            // The start reading and the event both happen only when MeasurementONComplete has a
            // subscriber.
            if (MeasurementONComplete != null)
            {
                TheScaleReading(EScaleReading.MeasuringPounds, EMaterialReading.Measuring, true, null,MeasurementIndex);
                MeasurementONComplete(scaleGroupParamModel.ScaleType, MeasurementIndex);
            }
        }

        /// <summary>
        /// 磅秤结束计量
        /// </summary>
        /// <param name="MeasurementIndex"></param>
        private void MeasurementOFF(int MeasurementIndex)
        {
            // Mirror of MeasurementON for the falling edge. It logs the end reading for the same
            // detail index and raises MeasurementOFFComplete.
            if (MeasurementOFFComplete != null)
            {
                TheScaleReading(EScaleReading.MeasuringPounds, EMaterialReading.Measuring, false, null, MeasurementIndex);
                MeasurementOFFComplete(scaleGroupParamModel.ScaleType, MeasurementIndex);
            }
        }

        /// <summary>
        /// Writes the scale-reading log for one start or end point, keyed by which bucket (weigh
        /// bucket or intermediate bucket) and which phase (metering or discharging). It only reads
        /// the scale formula whose ScaleFormulaType is AutoDischarge for this scale type, so sections of
        /// other formula types never show up in these entries. Entries go to the log named
        /// ScaleType + "ScaleReading", kept apart from the handshake log. Any exception is logged
        /// and swallowed, so a logging failure never stops the handshake that called it.
        /// </summary>
        private void TheScaleReading(EScaleReading eScaleReading, EMaterialReading eMaterialReading, bool isStart, ReadingParameter readParameter,int MeasurementIndex=0)
        {
            try
            {
                // Only the AutoDischarge formula type of this scale is logged. Without one, the weigh
                // bucket entries carry no work order line and metering entries are skipped.
                ScaleFormulaModel scaleFormulaModel = CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge && fts.FormulaType == scaleGroupParamModel.ScaleType).FirstOrDefault();
                // Only the MeasuringPounds Measuring branch reads MeasurementIndex. Discharge
                // callers leave it at its default of 0.
                switch (eScaleReading)
                {
                    case EScaleReading.MeasuringPounds:
                        switch (eMaterialReading)
                        {
                            case EMaterialReading.Discharging:
                                arrLog = new ArrayList();
                                // The work order line is added only when a section in the
                                // Discharge state exists. The reading line is always written.
                                if (scaleFormulaModel != null && scaleFormulaModel.listSectionFormulas != null)
                                {
                                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sf => sf.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                                    if (sectionFormulaModel != null)
                                        arrLog.Add(string.Format("工单号{0},批次号{1},段{2}", new object[] { CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch, sectionFormulaModel.Section }));
                                }
                                // ScaleValue is read at the moment of logging. A null
                                // RealTimeValue throws here and is logged by the catch.
                                arrLog.Add(string.Format("磅桶排料{0},磅秤读数{1}", new object[] { isStart ? "开始" : "结束", RealTimeValue.ScaleValue }));
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");
                                break;
                            case EMaterialReading.Measuring:
                                FormulaDetailModel fd = null;
                                if (scaleFormulaModel != null)
                                {
                                    // Metering entries need the section in the Metering state.
                                    // Without it nothing is logged at all.
                                    SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                                    if (sectionFormulaModel != null)
                                    {
                                        // An index past the detail count skips the entry. This
                                        // break leaves the inner switch only. An index of 0 would
                                        // reach the indexer below and throw into the catch.
                                        if (sectionFormulaModel.listFormulaDetails.Count < MeasurementIndex) break;

                                        // MeasurementIndex n is the n-th detail by Sequence, the
                                        // same ordering the formula download used.
                                        fd = sectionFormulaModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];

                                        if (fd != null)
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add(string.Format("工单号{0},批次号{1},段{2}", new object[] { CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch, sectionFormulaModel.Section }));
                                            arrLog.Add(string.Format("磅秤计量{0},原料编号{1},设定重量{2},磅秤读数{3}", new object[] { isStart ? "开始" : "结束", fd.MaterialNo, fd.SetValue, RealTimeValue.ScaleValue }));
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                    case EScaleReading.MiddleBarrel:
                        arrLog = new ArrayList();
                        if (scaleFormulaModel != null && scaleFormulaModel.listSectionFormulas != null)
                        {
                            // Intermediate-bucket entries accept a section in either
                            // MiddleDischarge or MoreSectionDischargeWait for the work order line.
                            SectionFormulaModel sectionFormulaModel = scaleFormulaModel.listSectionFormulas.Where(sf => sf.meteringState == MeteringStateEnum.MiddleDischarge||sf.meteringState==MeteringStateEnum.MoreSectionDischargeWait).FirstOrDefault();
                            if (sectionFormulaModel != null)
                                arrLog.Add(string.Format("工单号{0},批次号{1},段{2}", new object[] { CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch, sectionFormulaModel.Section }));
                        }
                        arrLog.Add(string.Format("中间桶排料{0},磅秤读数{1},第{2}次排料", new object[] { isStart ? "开始" : "结束", RealTimeValue.MiddleScaleValue, readParameter == null ? 1 : readParameter.DischargeTime }));
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");
                        break;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
        }
        #endregion

        #region 中间桶排料判断异常
        /// <summary>
        /// 排料判断
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool dischargeAffirm_DischargeContinue(Object EventArgs)
        {
            // Continue in the dialog: another discharge attempt. MiddleDischargeTime was already
            // raised when the dialog opened, so this attempt logs the new number and does not
            // raise MiddleDischargeStart again. It always returns true.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料异常,点击再一次排料");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");

                MiddleDischargeStartRun();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
            return true;
        }

        /// <summary>
        /// 跳过排料
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool dischargeAffirm_DischargeSkip(Object EventArgs)
        {
            // Skip in the dialog: the discharge is treated as done despite the reading. The
            // counter is reset and MiddleDischargeComplete is raised, both only when it has a
            // subscriber. It always returns true.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料异常,点击跳过");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.接受, scaleGroupParamModel.ScaleType + "ScaleReading");

                if (MiddleDischargeComplete != null)
                {
                    MiddleDischargeTime = 1;
                    arrLog = new ArrayList();
                    arrLog.Add("触发中间桶排料完成事件");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.常规, scaleGroupParamModel.ScaleType);
                    MiddleDischargeComplete(scaleGroupParamModel.ScaleType);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.异常);
            }
            return true;
        }

        /// <summary>
        /// 取消排料
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        private bool dischargeAffirm_DischargeCancel(Object EventArgs)
        {
            // Cancel in the dialog: asks for confirmation with text from application resources.
            // Yes returns true and No returns false, and the result goes back to the dialog.
            // Nothing else changes here.
            if (MessageBox.Show(Application.Current.FindResource("A598").ToString() + "?", Application.Current.FindResource("A601").ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 释放资源
        public void Dispose()
        {
            // Setting every wait flag to true ends any pending 10 s wait on its next check without
            // starting a retry. isConduitWeighing is not in this list.
            isDownload = true;
            isDownloadConstantTempMixingParams = true;
            isDownloadOFF = true;
            isDischargeFlag = true;
            isDownloadON = true;
            isMeteringFlag = true;
            isUpLoadOFF = true;
            isUpLoadON = true;
            isWeighingComplete = true;
            MiddleCheckValue = true;

            // All five handshakes are created in the constructor, so none is null here. Each
            // Dispose call is the handshake's own.
            H_DischargeStart.Dispose();
            H_DownLoadFormula.Dispose();
            H_MeteringStart.Dispose();
            H_MiddleDischargeStart.Dispose();
            H_UploadWeighing.Dispose();

            // Close runs on the dialog's dispatcher, so Dispose can be called from any thread.
            dischargeAffirm.Dispatcher.Invoke(new Action(() =>
                {
                    dischargeAffirm.Close();
                }));
        }
        #endregion
    }
}
