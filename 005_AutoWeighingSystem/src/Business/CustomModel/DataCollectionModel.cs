namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// Snapshot of signals from three units: the mixer, the first-stage mill and the cooling line.
    /// Each unit follows the same shape: bool run/stop and error flags, a work order number string,
    /// an int batch number, then decimal readings. Before any value is set, the flags are false,
    /// the numbers are 0 and the work order numbers are null, so a null work order number means
    /// this snapshot was never filled for that unit, not that an empty order was read. Input states
    /// are stored as decimal, like the readings, not as bool flags. Spare01 to Spare03 sit in the
    /// mixer part, Spare04 in the mill part and Spare05 to Spare10 in the cooling part, so one
    /// numbering runs across all three units. MixingSpare1 is a bool in the mill part and is
    /// separate from that decimal series. The class holds no logic, so nothing here keeps a unit's
    /// work order number and batch in step.
    /// </summary>
    public class DataCollectionModel
    {
        #region 密炼机部分
        /// <summary>
        /// 上顶栓存料开关
        /// </summary>
        public bool MixerFeedingOpening { get; set; }

        /// <summary>
        /// 翻板跌落开关
        /// </summary>
        public bool MixerFallDown { get; set; }

        /// <summary>
        /// 密炼运行停止标志
        /// </summary>
        public bool MixerRunStop { get; set; }

        /// <summary>
        /// 进料完毕（放料结束信号）
        /// </summary>
        public bool MixerDischargeOk { get; set; }

        /// <summary>
        /// 密炼报错
        /// </summary>
        public bool MixerError { get; set; }

        /// <summary>
        /// 密炼机工艺序列号
        /// </summary>
        public string MixerWorkOrderNo { get; set; }

        /// <summary>
        /// 密炼机工艺批号
        /// </summary>
        public int MixerBatch { get; set; }

        /// <summary>
        /// 密炼机-主机电流
        /// </summary>
        public decimal MixerHostCurrent { get; set; }
        /// <summary>
        /// 密炼机-转速
        /// </summary>
        public decimal MixerSpeed { get; set; }
        /// <summary>
        /// 密炼机-温度
        /// </summary>
        public decimal MixerTemperature { get; set; }
        /// <summary>
        /// 密炼机-进水温度
        /// </summary>
        public decimal MixerWaterTemperature { get; set; }
        /// <summary>
        /// 密炼机-出水温度
        /// </summary>
        public decimal MixerOutletTemperature { get; set; }
        /// <summary>
        /// 密炼机-输入状态
        /// </summary>
        public decimal MixerInputState { get; set; }
        /// <summary>
        /// 密炼机-备用
        /// </summary>
        public decimal Spare01 { get; set; }
        /// <summary>
        /// 密炼机-备用
        /// </summary>
        public decimal Spare02 { get; set; }
        /// <summary>
        /// 密炼机-备用
        /// </summary>
        public decimal Spare03 { get; set; }

        #endregion 密炼机部分

        #region 一段混炼机部分

        /// <summary>
        /// 一段运行停止
        /// </summary>
        public bool MixingRunStop { get; set; }

        /// <summary>
        /// 一段报错
        /// </summary>
        public bool MixingError { get; set; }

        /// <summary>
        /// 一段零厚度
        /// </summary>
        public bool MixingZeroThickness { get; set; }

        /// <summary>
        /// 一段吸收带
        /// </summary>
        public bool MixingSpare1 { get; set; }

        /// <summary>
        /// 一段促进剂完毕
        /// </summary>
        public bool MixingPromoteOk { get; set; }

        /// <summary>
        /// 一段工艺序列号
        /// </summary>
        public string MixingWorkOrderNo { get; set; }
        /// <summary>
        /// 一段工艺批号
        /// </summary>
        public int MixingBatch { get; set; }
        /// <summary>
        /// 一段-主机电流
        /// </summary>
        public decimal MixingHostCurrent { get; set; }
        /// <summary>
        /// 一段-转速
        /// </summary>
        public decimal MixingSpeed { get; set; }
        /// <summary>
        /// 一段-温度
        /// </summary>
        public decimal MixingTemperature { get; set; }
        /// <summary>
        /// 一段-膜厚R
        /// </summary>
        public decimal MixingFilmThicknessR { get; set; }
        /// <summary>
        /// 一段-膜厚L
        /// </summary>
        public decimal MixingFilmThicknessL { get; set; }
        /// <summary>
        /// 一段-进水温度
        /// </summary>
        public decimal MixingWaterTemperature { get; set; }
        /// <summary>
        /// 一段-出水温度
        /// </summary>
        public decimal MixingOutletTemperature { get; set; }
        /// <summary>
        /// 一段-输入状态
        /// </summary>
        public decimal MixingInputState { get; set; }
        /// <summary>
        /// 一段-备用
        /// </summary>
        public decimal Spare04 { get; set; }

        #endregion 一段混炼机部分

        #region 冷却线部分

        /// <summary>
        /// 冷却线运行停止
        /// </summary>
        public bool CoolingRunStop { get; set; }

        /// <summary>
        /// 冷却线报错
        /// </summary>
        public bool CoolingError { get; set; }

        /// <summary>
        /// 冷却水温度过高
        /// </summary>
        public bool CoolingTemperatureTooHigh { get; set; }

        /// <summary>
        /// 来料温度过高
        /// </summary>
        public bool CoolingMaterialReceivingTemperatureTooHigh { get; set; }


       /// <summary>
       /// 冷却线工艺序列号
       /// </summary>
        public string CoolingWorkOrderNo { get; set; }
        /// <summary>
        /// 冷却线工艺批号
        /// </summary>
        public int CoolingBatch { get; set; }
        /// <summary>
        /// 冷却线-进水温度
        /// </summary>
        public decimal CoolingWaterTemperature { get; set; }
        /// <summary>
        /// 冷却线-出水温度
        /// </summary>
        public decimal CoolingOutletTemperature { get; set; }
        /// <summary>
        /// 冷却线-输入状态
        /// </summary>
        public decimal CoolingInputState { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare05 { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare06 { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare07 { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare08 { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare09 { get; set; }
        /// <summary>
        /// 冷却线-备用
        /// </summary>
        public decimal Spare10 { get; set; }



        #endregion 冷却线部分
    }
}
