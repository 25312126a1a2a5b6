namespace AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 系统参数模型
    /// </summary>
    public class SystemParameterModel
    {


        /// <summary>
        /// 主称量系统（水，油）最小称量值
        /// </summary>
        public double HostScaleLowLimit { get; set; }
        /// <summary>
        /// 主称量系统（水，油）最小称量值
        /// </summary>
        public double HostScaleZero { get; set; }

        #region 

        /// <summary>
        /// 主称量系统（水，油）最小称量值
        /// </summary>
        public double HostMiddleScaleLowLimit { get; set; }

        /// <summary>
        /// 主称量系统（水，油）最小称量值
        /// </summary>
        public double HostMiddleScaleZero { get; set; }

        #endregion

        /// <summary>
        /// 辅料系统（粉料）最小称量值
        /// </summary>
        public double DeputyScaleLowLimit { get; set; }
        /// <summary>
        /// 辅料系统（粉料）最小称量值
        /// </summary>
        public double DeputyScaleZero { get; set; }

        #region 主机过渡料仓

        /// <summary>
        /// 主机过渡料仓粉料称量系统（水，油）最小称量值
        /// </summary>
        public double DeputyMiddleScaleLowLimit { get; set; }

        /// <summary>
        /// 主机过渡料仓粉料称量系统（水，油）最小称量值
        /// </summary>
        public double DeputyMiddleScaleZero { get; set; }

        #endregion

        /// <summary>
        /// 液态物料系统最小称量值
        /// </summary>
        public double LiquidScaleLowLimit { get; set; }
        /// <summary>
        /// 液态物料系统最小称量值
        /// </summary>
        public double LiquidScaleZero { get; set; }

        #region 液态过渡料仓

        /// <summary>
        /// 液态过渡料仓粉料称量系统（水，油）最小称量值
        /// </summary>
        public double LiquidMiddleScaleLowLimit { get; set; }

        /// <summary>
        /// 液态过渡料仓粉料称量系统（水，油）最小称量值
        /// </summary>
        public double LiquidMiddleScaleZero { get; set; }

        #endregion

        /// <summary>
        /// 主机过渡料仓粉料称量超差值
        /// </summary>
        public double HostMiddleScaleTolerance { get; set; }

        /// <summary>
        /// 辅料过渡料仓粉料称量超差值
        /// </summary>
        public double DeputyMiddleScaleTolerance { get; set; }

        /// <summary>
        /// 液态配料过渡料仓粉料称量超差值
        /// </summary>
        public double LiquidMiddleScaleTolerance { get; set; }
    }
}
