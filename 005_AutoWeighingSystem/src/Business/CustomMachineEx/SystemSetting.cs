/*
 * Holds the settings and enums shared by the Mitsubishi and OPC engines. The Mitsubishi
 * SystemSetting is a plain property bag with no validation, so arrays and the dictionary may be
 * null. The OPC SystemSetting derives from it and adds nothing, so an OPC setting can be passed
 * wherever a Mitsubishi one is expected. Each line has its own SystemEnum. The two RunningState
 * lists are kept in the same order because the OPC engine converts between them by number.
 * OPCSystemSetting.DisConnectServer only forwards to OpcGateway.Disconnect.
 */
using System.Collections.Generic;

namespace Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass
{
    /// <summary>
    /// 三菱线体的系统配置：窗口（MitsubishiWindow.InitLoadSystemSetting）从全局 SystemSetting 复制一份交给引擎和窗体
    /// </summary>
    public class SystemSetting
    {
        /// <summary>
        /// 胶料检查设定（与全局的 RubberCheckModel 相同）
        /// </summary>
        public class RubberCheckModel : global::AutoWeighingSystem.Business.Common.SystemClass.RubberCheckModel
        {
        }

        public string BU_Code { get; set; }
        public bool liquidMSection { get; set; }
        public int MachineID { get; set; }
        public string MachineType { get; set; }
        public char[] BlankingWay { get; set; }
        public bool MESExist { get; set; }
        public string OperatorID { get; set; }
        public bool RubberScaleExist { get; set; }
        public int RubberSNum { get; set; }
        /// <summary>
        /// Holds one character per scale. The calibration form builds a row for each character, up
        /// to three.
        /// </summary>
        public char[] ScaleType { get; set; }
        public string ScanBarcodeCOM { get; set; }
        public string ScanGeneralBarcode { get; set; }
        public bool ScanRubberBarcode { get; set; }
        public int[] ChartXYMaximum { get; set; }
        public Dictionary<string, RubberCheckModel> rubberCheckModel { get; set; }
        public bool UseAutomaticControl { get; set; }
        public bool ValveForLiquid { get; set; }
        public bool FoolProofing { get; set; }
        public string BarcodeCheckingType { get; set; }
        public bool MaterialNeedExpDate { get; set; }
        public int BucketLockCloseTime { get; set; }
        public int BucketLowGaugeValue { get; set; }
        public bool BucketLock { get; set; }
        public string ScanFoolBarcodeCOM { get; set; }
        public string RS232ToNetIP { get; set; }
        public bool isAutoCheckScale { get; set; }
        public decimal PowderScaleCalibrationWeight { get; set; }
        public decimal LiquidScaleCalibrationWeight { get; set; }
        public decimal AutoCheckScaleTolerance { get; set; }
        public bool FanSupplySystem { get; set; }
        public bool ManualScaleUse { get; set; }
        public string ScaleCOM { get; set; }
        public bool UseHighMixerControl { get; set; }
        public bool UseLowMixerControl { get; set; }
        public int LowMixerBatch { get; set; }
        public bool isHighMixerSpeed { get; set; }
    }
}

namespace Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage
{
    /// <summary>
    /// Nested enums scope these values to the Mitsubishi line; the OPC namespace declares its own
    /// SystemEnum with different members.
    /// </summary>
    public class SystemEnum
    {
        /// <summary>
        /// 秤：1 主称，2 副称，3 液体称
        /// </summary>
        public enum ScaleType
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 matches no named scale.
            /// </summary>
            HostScale = 1,
            DeputyScale = 2,
            LiquidScale = 3
        }

        /// <summary>
        /// 引擎打开的对话框
        /// </summary>
        public enum ShowDialogEnum
        {
            /// <summary>
            /// These numbers don't line up with the OPC ShowDialogEnum: SystemConfig2 is 2 here,
            /// but frm_systemconfig2 is 0 there.
            /// </summary>
            SystemConfig,
            FacConfig,
            SystemConfig2,
            ScaleCalibration,
            FactoryScrewConfig,
            FoolProofing
        }

        /// <summary>
        /// 引擎运行状态（与 Business.PropertyUI.RunningState 对应，次序同 OPC 的 RunningState）
        /// </summary>
        public enum RunningState
        {
            /// <summary>
            /// IDLE is 0 and Error is 5. If this order changes, the numeric conversion in the OPC
            /// engine's MState maps states to the wrong values.
            /// </summary>
            IDLE,
            Ready,
            Running,
            Pause,
            Manual,
            Error
        }
    }
}

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass
{
    /// <summary>
    /// OPC线体的系统配置，栏位是三菱那份的子集（OPCWindow.InitLoadSystemSetting 复制全局配置）
    /// </summary>
    public class SystemSetting : Mitsubishi.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting
    {
    }

    /// <summary>
    /// OPC服务器的连线
    /// </summary>
    public static class OPCSystemSetting
    {
        /// <summary>
        /// 主动断开与OPC服务器的连线（退出程序前）
        /// </summary>
        public static void DisConnectServer()
        {
            // Connected clients are dropped, and any later PLC request through an OpcGateway
            // connects again.
            OPC.AutoWeighingSystem.Business.CustomMachine.OpcGateway.Disconnect();
        }
    }
}

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage
{
    public class SystemEnum
    {
        public enum ShowDialogEnum
        {
            /// <summary>
            /// Only frm_systemconfig2 leads CustomTemplateEx.ShowDialogForm to open a form.
            /// </summary>
            frm_systemconfig2,
            FoolProofing
        }

        /// <summary>
        /// 引擎运行状态（与 Business.PropertyUI.RunningState 对应）
        /// </summary>
        public enum RunningState
        {
            /// <summary>
            /// Must stay in step with the Mitsubishi RunningState order, because values pass
            /// between the two by number.
            /// </summary>
            IDLE,
            Ready,
            Running,
            Pause,
            Manual,
            Error
        }
    }
}
