using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// For one HighProcessTypeEnum value, bundles the names of the groups used to download, upload,
    /// start, reset, end, cancel and continue a mixer process, plus the wait-for-discharge item
    /// name. Only names are stored here, never signal values, so a wrong name cannot be detected by
    /// this class.
    /// </summary>
    public class HighLowMixerGroupParamModel
    {
        /// <summary>
        /// 高低速类型
        /// </summary>
        public HighProcessTypeEnum HighProcessTypeEnum { get; set; }
        /// <summary>
        /// 密炼机工艺参数组名
        /// </summary>
        public string MixerProcessParameterGroupName { get; set; }
        /// <summary>
        /// PLC上载密炼机工艺参数组名
        /// </summary>
        public string UpLoadMixerParameterGroupName { get; set; }
        /// <summary>
        /// PLC上载密炼工艺参数步数信息组名
        /// </summary>
        public string UpLoadMixerProcessParameterGroupName { get; set; }
        /// <summary>
        /// 密炼工艺开始组名
        /// </summary>
        public string ProcessStartGroupName { get; set; }
        /// <summary>
        /// 密炼机密炼工艺复位组名
        /// </summary>
        public string MixerResetGroupName { get; set; }
        /// <summary>
        /// 密炼机工艺结束信号组名
        /// </summary>
        public string MixerProcessEndGroupName { get; set; }
        /// <summary>
        /// 密炼机工艺取消信号组名
        /// </summary>
        public string MixerProcessCancelGroupName { get; set; }
        /// <summary>
        /// 密炼机工艺继续执行信号组名
        /// </summary>
        public string MixerProcessContinueGroupName { get; set; }
        /// <summary>
        /// 密炼机复位信号组名
        /// </summary>
        public string MixerResetSignalGroupName { get; set; }
        /// <summary>
        /// 等待放料
        /// </summary>
        public string WaitDischargeItemName { get; set; }
    }
}
