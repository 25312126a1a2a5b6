using AutoWeighingSystem.Business.Common.ModbusClass;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {

        /// <summary>
        /// 字典汇总真正存在的报警
        /// </summary>
        public Dictionary<string, string> ImportantAlarm = new Dictionary<string, string>();
        /// <summary>
        /// 报警信息列表中 A1~A8，A244，A323,A439,A523 合并为1项
        /// </summary>
        private string _ErrorMassage = "";
        /// <summary>
        /// 报警信息
        /// </summary>
        private string _AlarmMassage = "";
        /// <summary>
        /// 报警编号
        /// </summary>
        private string _AlarmNo = "";
        /// <summary>
        /// 报警时间
        /// </summary>
        private string _AlarmTime = "";
        /// <summary>
        /// 重要报警
        /// </summary>
        private string _ImportantMassage = "";
        #region 主机称量报警
        /// <summary>
        ///主称量工业读取超时
        /// </summary>
        private bool _HostTimeout = false;
        /// <summary>
        /// 主料称气流冲击系统过载
        /// </summary>
        private bool _HostBlowerOverload = false;
        /// <summary>
        /// 主料称振动电机过载报警
        /// </summary>
        private bool _HostVibrationMotorOverload = false;
        /// <summary>
        /// 主料称给定值与读取值偏差超范围
        /// </summary>
        private bool _HostSaidReadValueOverRange = false;
        /// <summary>
        /// 主称量PLC通讯异常报警
        /// </summary>
        private bool _HostCommunicationAnomaly = false;
        /// <summary>
        /// 主料称气动蝶阀电机过载报警
        /// </summary>
        private bool _HostMiddleBucketMotionMotorOverload = false;
        /// <summary>
        /// 主料称卸料工业报警
        /// </summary>
        private bool _HostScrap = false;
        /// <summary>
        /// 主料称中转斗卸料工业报警
        /// </summary>
        private bool _HostmiddleBucketScrap = false;
        /// <summary>
        /// 主料称储料斗振动电机过载报警
        /// </summary>
        private bool _HostStorageBucketVibrationMotorOverload = false;
        #endregion

        #region 副机称量报警
        /// <summary>
        /// 副称量工业读取超时
        /// </summary>
        private bool _DeputyTimeout = false;
        /// <summary>
        /// 副料称气流冲击系统过载
        /// </summary>
        private bool _DeputyBlowerOverload = false;
        /// <summary>
        /// 副料称振动电机过载报警
        /// </summary>
        private bool _DeputyVibrationMotorOverload = false;
        /// <summary>
        /// 副料称给定值与读取值偏差超范围
        /// </summary>
        private bool _DeputySaidReadValueOverRange = false;
        /// <summary>
        /// 副称量PLC通讯异常报警
        /// </summary>
        private bool _DeputyCommunicationAnomaly = false;
        /// <summary>
        /// 副料称气动蝶阀电机过载报警
        /// </summary>
        private bool _DeputyMiddleBucketMotionMotorOverload = false;
        /// <summary>
        /// 副料称卸料工业报警
        /// </summary>
        private bool _DeputyScrap = false;
        /// <summary>
        /// 副料称中转斗卸料工业报警
        /// </summary>
        private bool _DeputymiddleBucketScrap = false;
        /// <summary>
        /// 副料称储料斗振动电机过载报警
        /// </summary>
        private bool _DeputyStorageBucketVibrationMotorOverload = false;
        #endregion

        #region 液体称量报警
        /// <summary>
        /// 液体称量工业读取超时
        /// </summary>
        private bool _LiquidTimeout = false;
        /// <summary>
        /// 液体称量主料电机过载报警
        /// </summary>
        private bool _LiquidMotorOverload = false;
        /// <summary>
        /// 液体称量压力不足报警
        /// </summary>
        private bool _LiquidStressShortage = false;
        /// <summary>
        /// 液体称量给定值与读取值偏差超范围
        /// </summary>
        private bool _LiquidSaidReadValueOverRange = false;
        /// <summary>
        /// 液体称量PLC通讯异常报警
        /// </summary>
        private bool _LiquidCommunicationAnomaly = false;
        /// <summary>
        /// 液体称量液体急停报警
        /// </summary>
        private bool _LiquidEmergencyStop = false;
        /// <summary>
        /// 液体称量液体卸料工业报警
        /// </summary>
        private bool _LiquidScrap = false;
        /// <summary>
        /// 液体称量液体中转斗卸料工业报警
        /// </summary>
        private bool _LiquidmiddleBucketScrap = false;
        #endregion

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_1 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_2 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_3 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_4 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_5 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_6 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_7 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_8 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_9 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_10 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_11 = false;

        /// <summary>
        /// 主料称料斗计量超差
        /// </summary>
        private bool _HostMeteringOverproof_NO_12 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_1 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_2 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_3 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_4 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_5 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_6 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_7 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_8 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_9 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_10 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_11 = false;

        /// <summary>
        /// 副料称料斗计量超差
        /// </summary>
        private bool _DeputyMeteringOverproof_NO_12 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_1 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_2 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_3 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_4 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_5 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_6 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_7 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_8 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_9 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_10 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_11 = false;

        /// <summary>
        /// 液体称料斗计量超差
        /// </summary>
        private bool _LiquidMeteringOverproof_NO_12 = false;

        #region 主机高料位报警
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_01 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_02 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_03 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_04 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_05 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_06 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_07 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_08 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_09 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_10 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_11 = false;
        /// <summary>
        /// 主料称储料斗高位报警
        /// </summary>
        private bool _HostSpiralStorageBucketHighbinlevel_12 = false;
        #endregion
        #region 副料称出现高料位报警
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_01 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_02 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_03 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_04 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_05 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_06 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_07 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_08 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_09 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_10 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_11 = false;
        /// <summary>
        /// 副料称储料斗高位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketHighbinlevel_12 = false;
        #endregion
        #region 主料辅机低料位报警
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_01 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_02 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_03 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_04 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_05 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_06 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_07 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_08 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_09 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_10 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_11 = false;
        /// <summary>
        /// 主料称储料斗低位报警
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_12 = false;
        #endregion
        #region 副料称出现低料位报警
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_01 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_02 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_03 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_04 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_05 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_06 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_07 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_08 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_09 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_10 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_11 = false;
        /// <summary>
        /// 副料称储料斗低位报警
        /// </summary>
        private bool _DeputySpiralStorageBucketLowbinlevel_12 = false;
        #endregion


        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_1 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_2 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_3 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_4 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_5 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_6 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_7 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_8 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_9 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_10 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_11 = false;
        /// <summary>
        /// 一区料仓下料位报警
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_12 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_1 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_2 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_3 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_4 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_5 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_6 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_7 = false;

        /// <summary>
        /// 一区液体储料仓-下料位报警
        /// </summary>
        private bool _OneAreaLiquidLowDataLevel_NO_8 = false;

        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_1 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_2 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_3 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_4 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_5 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_6 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_7 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_8 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_9 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_10 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_11 = false;
        /// <summary>
        /// 二区料仓下料位报警
        /// </summary>
        private bool _TwoAreaLowDataLevel_NO_12 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_1 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_2 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_3 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_4 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_5 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_6 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_7 = false;

        /// <summary>
        /// 二区液体储料仓-下料位报警
        /// </summary>
        private bool _TwoAreaLiquidLowDataLevel_NO_8 = false;


        /// <summary>
        /// 一区控制柜故障报警
        /// </summary>
        private bool _OneAreaControlBoxError = false;
        /// <summary>
        /// 一区振动电机过载报警
        /// </summary>
        private bool _OneAreaVibrationMotorOverload = false;
        /// <summary>
        /// 一区搅拌电机过载报警
        /// </summary>
        private bool _OneAreaStirMotorOverload = false;
        /// <summary>
        /// 一区油环润滑电机过载报警
        /// </summary>
        private bool _OneAreaOilingMotorOverload = false;
        /// <summary>
        /// 一区除尘器电机过载报警
        /// </summary>
        private bool _DustCollectorMotorOfZoneOneOverload = false;
        /// <summary>
        /// 二区除尘器电机过载报警
        /// </summary>
        private bool _DustCollectorMotorOfZoneTwoOverload = false;
        /// <summary>
        /// 二区控制柜故障报警
        /// </summary>
        private bool _TwoAreaControlBoxError = false;
        /// <summary>
        /// 二区振动电机过载报警
        /// </summary>
        private bool _TwoAreaVibrationMotorOverload = false;
        /// <summary>
        /// 二区搅拌电机过载报警
        /// </summary>
        private bool _TwoAreaStirMotorOverload = false;
        /// <summary>
        /// 二区油环润滑电机过载报警
        /// </summary>
        private bool _TwoAreaOilingMotorOverload = false;

        /// <summary>
        /// 一区降尘器满
        /// </summary>
        private bool _OneAreaPrecipitronFull = false;
        /// <summary>
        /// 二区降尘器满
        /// </summary>
        private bool _TwoAreaPrecipitronFull = false;

        /// <summary>
        /// 进料送料机A行电机过载
        /// </summary>
        private bool _A_LineFeedOverload = false;
        /// <summary>
        /// 进料送料机B行电机过载
        /// </summary>
        private bool _B_LineFeedOverload = false;
        /// <summary>
        /// 粉料称A线局部料多报警
        /// </summary>
        private bool _A_LinePowderPartialError = false;
        /// <summary>
        /// 粉料称B线局部料多报警
        /// </summary>
        private bool _B_LinePowderPartialError = false;
        /// <summary>
        /// 液体称A线局部料多报警
        /// </summary>
        private bool _A_LineLiquidPartialError = false;
        /// <summary>
        /// 液体称B线局部料多报警
        /// </summary>
        private bool _B_LineLiquidPartialError = false;
        #region 主料辅料风机报警
        /// <summary>
        /// 主称量风机过载报警
        /// </summary>
        private bool _HostFanOverload = false;
        /// <summary>
        /// 副称量风机过载报警
        /// </summary>
        private bool _DeputyFanOverload = false;
        /// <summary>
        /// 主料称卸料异常
        /// </summary>
        private bool _HostDischargeError = false;
        /// <summary>
        /// 中转斗主料称卸料异常
        /// </summary>
        private bool _HostMiddleBucketDischargeError = false;
        /// <summary>
        /// 副料称卸料异常
        /// </summary>
        private bool _DeputyDischargeError = false;
        /// <summary>
        /// 中转斗副料称卸料异常
        /// </summary>
        private bool _DeputyMiddleBucketDischargeError = false;
        /// <summary>
        /// 液体称卸料异常
        /// </summary>
        private bool _LiquidDischargeError = false;
        /// <summary>
        /// 中转斗液体称卸料异常
        /// </summary>
        private bool _LiquidMiddleBucketDischargeError = false;
        #endregion
        /// <summary>
        /// 一区进料阀箱通讯故障
        /// </summary>
        private bool _OneAreaMaterialBoxCommunicationError = false;
        /// <summary>
        /// 二区进料阀箱通讯故障
        /// </summary>
        private bool _TwoAreaMaterialBoxCommunicationError = false;
        /// <summary>
        /// 一区阀箱通讯故障
        /// </summary>
        private bool _OneAreaValveBoxCommunicationError = false;
        /// <summary>
        /// 二区阀箱通讯故障
        /// </summary>
        private bool _TwoAreaValveBoxCommunicationError = false;


        /// <summary>
        /// 进料系统 落料时主机急停被拉动报警
        /// </summary>
        private bool _HostCallLocal = false;

        #region "1#密炼机"
        /// <summary>
        /// 整体设备的急停报警，包含胶料称、胶皮称，其他称不会显示，要求该报警会停止当前称量批次
        /// </summary>
        private bool _RubberEmergencyStop = false;
        /// <summary>
        ///  密炼机称正转反转电机过载报警
        /// </summary>
        private bool _RubberMotorOverload1 = false;

        /// <summary>
        /// 密炼机称压合电机过载报警
        /// </summary>
        private bool _RubberMotorOverload2 = false;
        /// <summary>
        ///  液体管体电机过载报警
        /// </summary>
        private bool _RubberMotorOverload3 = false;

        /// <summary>
        /// 密炼机自动卸料报警
        /// </summary>
        private bool _RubberScrap = false;

        /// <summary>
        /// 开门卸料输送带报警
        /// </summary>
        private bool _RubberDeliveryScrap = false;

        /// <summary>
        ///  胶料称工业读取超时
        /// </summary>
        private bool _RubberMeasurementTimeout = false;

        /// <summary>
        /// 胶料称PLC通讯异常
        /// </summary>
        private bool _RubberCommunicationError = false;

        /// <summary>
        /// 胶料称称量表通讯异常
        /// </summary>
        private bool _RubberTableCommunicationError = false;

        /// <summary>
        ///  白炭黑数据库写入异常
        /// </summary>
        private bool _DataBaseError = false;

        /// <summary>
        /// 密炼机称量过程中提示
        /// </summary>
        private bool _RubberMeteringProcess = false;

        #endregion


        #region"四号密炼机"
        /// <summary>
        /// 胶料称橡胶进料门运行时异常
        /// </summary>
        private bool _MixerRubberFeedingGateAbnormal = false;
        /// <summary>
        /// 密炼机上顶栓运行时异常
        /// </summary>
        private bool _MixerTopRamAbnormal = false;
        /// <summary>
        /// 密炼机卸料门运行时异常
        /// </summary>
        private bool _MixerDischargeGateAbnormal = false;
        /// <summary>
        /// 密炼卸料门螺杆运行时异常
        /// </summary>
        private bool _MixerDischargeGateBoltAbnormal = false;
        /// <summary>
        /// 密炼机温度过高
        /// </summary>
        private bool _MixerTemperatureTooHigh = false;
        /// <summary>
        /// 密炼机电流过高
        /// </summary>
        private bool _MixerCurrentTooHigh = false;
        /// <summary>
        /// 密炼机通讯异常
        /// </summary>
        private bool _MixerCommunicationAbnormal = false;
        /// <summary>
        /// 密炼机功率过高
        /// </summary>
        private bool _MixerPowerTooHigh = false;
        /// <summary>
        /// 料框未放置
        /// </summary>
        private bool _ConditionsNotSatisfied = false;
        /// <summary>
        /// 密炼机高速段通讯异常
        /// </summary>
        private bool _MixerHighCommunicationAbnormal = false;
        /// <summary>
        /// 密炼机主机电机运行时异常停机
        /// </summary>
        private bool _MixerHostMotorShutdownAbnormally = false;
        /// <summary>
        /// 密炼机主机电机停机（称量）
        /// </summary>
        private bool _MixerHostMotorStop = false;
        /// <summary>
        /// 密炼机上顶栓上位限位未到位
        /// </summary>
        private bool _MixerTopRamUpNoEnough = false;
        /// <summary>
        /// 密炼机进料门下放不到位
        /// </summary>
        private bool _MixerFeedingDoorNoOpenEnough = false;
        /// <summary>
        /// 密炼机排料门下放不到位
        /// </summary>
        private bool _MixerDischargeDoorNoOPenEnough = false;
        /// <summary>
        /// 加料提示
        /// </summary>
        private bool _MixerAdvanceNotPlace = false;
        /// <summary>
        /// 控制方式切换
        /// </summary>
        private bool _MixerControlMode = false;
        #endregion

        #region"白炭黑"
        /// <summary>
        /// 机下刮板机1电机过载
        /// </summary>
        private bool _TheMainFanMotorOverload_01 = false;

        /// <summary>
        /// 机下刮板机2电机过载
        /// </summary>
        private bool _TheMainFanMotorOverload_02 = false;

        /// <summary>
        /// 机下刮板机3电机过载
        /// </summary>
        private bool _TheMainFanMotorOverload_03 = false;

        /// <summary>
        /// 机下刮板机4电机过载
        /// </summary>
        private bool _TheDeputyFanMotorOverload_01 = false;

        /// <summary>
        /// 机下刮板机5电机过载
        /// </summary>
        private bool _TheDeputyFanMotorOverload_02 = false;

        /// <summary>
        /// 机下刮板机6电机过载
        /// </summary>
        private bool _TheDeputyFanMotorOverload_03 = false;

        /// <summary>
        /// 送料系统(1)系统压力超载
        /// </summary>
        private bool _TheMainFanPressureOverload_01 = false;

        /// <summary>
        /// 送料系统(2)系统压力超载
        /// </summary>
        private bool _TheMainFanPressureOverload_02 = false;

        /// <summary>
        /// 送料系统(3)系统压力超载
        /// </summary>
        private bool _TheMainFanPressureOverload_03 = false;

        /// <summary>
        /// 送料系统(4)系统压力超载
        /// </summary>
        private bool _TheDeputyFanPressureOverload_01 = false;

        /// <summary>
        /// 送料系统(5)系统压力超载
        /// </summary>
        private bool _TheDeputyFanPressureOverload_02 = false;

        /// <summary>
        /// 送料系统(6)系统压力超载
        /// </summary>
        private bool _TheDeputyFanPressureOverload_03 = false;

        /// <summary>
        /// 机下绞龙电机过载
        /// </summary>
        private bool _TheMainSpiralMotorOverload = false;

        /// <summary>
        /// 搅拌器电机过载
        /// </summary>
        private bool _TheMainStirMotorOverload = false;

        /// <summary>
        /// 机下绞龙电机过载
        /// </summary>
        private bool _TheDeputySpiralMotorOverload = false;

        /// <summary>
        /// 搅拌器电机过载
        /// </summary>
        private bool _TheDeputyStirMotorOverload = false;

        #region 主料机下绞龙输送系统出现高料位
        /// <summary>
        /// 主料机下绞龙输送系统出现料(1)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_01 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(2)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_02 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(3)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_03 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(4)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_04 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(5)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_05 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(6)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_06 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(7)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_07 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(8)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_08 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(9)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_09 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(10)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_10 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(11)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_11 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(12)号高料位
        /// </summary>
        private bool _TheMainHelixHighLevel_12 = false;
        #endregion
        #region 副料机下绞龙输送系统出现高料位
        /// <summary>
        /// 副料机下绞龙输送系统出现料(1)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_01 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(2)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_02 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(3)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_03 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(4)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_04 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(5)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_05 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(6)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_06 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(7)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_07 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(8)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_08 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(9)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_09 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(10)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_10 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(11)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_11 = false;


        /// <summary>
        /// 副料机下绞龙输送系统出现料(12)号高料位
        /// </summary>
        private bool _TheDeputyHelixHighLevel_12 = false;
        #endregion

        #region 主料机下绞龙输送系统出现低料位
        /// <summary>
        /// 主料机下绞龙输送系统出现料(1)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_01 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(2)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_02 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(3)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_03 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(4)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_04 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(5)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_05 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(6)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_06 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(7)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_07 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(8)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_08 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(9)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_09 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(10)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_10 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(11)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_11 = false;

        /// <summary>
        /// 主料机下绞龙输送系统出现料(12)号低料位
        /// </summary>
        private bool _TheMainHelixLowLevel_12 = false;
        #endregion

        #region 副料机下绞龙输送系统出现低料位
        /// <summary>
        /// 副料机下绞龙输送系统出现料(1)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_01 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(2)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_02 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(3)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_03 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(4)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_04 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(5)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_05 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(6)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_06 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(7)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_07 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(8)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_08 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(9)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_09 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(10)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_10 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(11)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_11 = false;

        /// <summary>
        /// 副料机下绞龙输送系统出现料(12)号低料位
        /// </summary>
        private bool _TheDeputyHelixLowLevel_12 = false;
        #endregion
        /// <summary>
        /// 主机变频器过载
        /// </summary>
        private bool _TheMainInverterOverload = false;
        /// <summary>
        /// 副机变频器过载
        /// </summary>
        private bool _TheDeputyInverterOverload = false;
        /// <summary>
        /// 集尘系统(1)故障自动挡板阀无法关闭
        /// </summary>
        private bool _AbsorptionSystemAbnormal = false;
        #endregion

        #region"副机正极料"
        /// <summary>
        /// 条件不满足信号报警
        /// </summary>
        private bool _HighConditionsNotSatisfied = false;

        /// <summary>
        /// 条件不满足信号报警
        /// </summary>
        private bool _LowConditionsNotSatisfied = false;

        /// <summary>
        /// 密炼机进料门或卸料门运行时异常
        /// </summary>
        private bool _HMixerFeedingDoorAbnormal = false;
        /// <summary>
        /// 密炼机进料门或卸料门运行时异常
        /// </summary>
        private bool _HDischargeDoorAbnormal = false;
        /// <summary>
        /// 密炼机进料门或卸料门运行时异常
        /// </summary>
        private bool _LDischargeDoorAbnormal = false;

        /// <summary>
        /// 密炼机主机电机运行时异常停机
        /// </summary>
        private bool _HMotorAbnormal = false;
        /// <summary>
        /// 密炼机主机电机运行时异常停机
        /// </summary>
        private bool _LMotorAbnormal = false;
        /// <summary>
        /// 密炼机电流过高
        /// </summary>
        private bool _HMixerCurrentTooHigh = false;
        /// <summary>
        /// 密炼机电流过高
        /// </summary>
        private bool _LMixerCurrentTooHigh = false;
        /// <summary>
        /// 密炼机温度过高
        /// </summary>
        private bool _HMixerTemperatureTooHigh = false;
        /// <summary>
        /// 密炼机温度过高
        /// </summary>
        private bool _LMixerTemperatureTooHigh = false;
        /// <summary>
        /// 左边电子秤通讯异常
        /// </summary>
        private bool _ScaleCommunicationAbnormal = false;
        /// <summary>
        /// 密炼机高速段通讯异常
        /// </summary>
        private bool _HMixerCommunicationAbnormal = false;
        /// <summary>
        /// 等待卸料报警
        /// </summary>
        private bool _HWaitDischarge = false;
        /// <summary>
        /// 密炼机主机电机停机（称量）
        /// </summary>
        private bool _HMixerHostMotorStop = false;
        /// <summary>
        /// 密炼机主机电机停机（称量）
        /// </summary>
        private bool _LMixerHostMotorStop = false;
        /// <summary>
        /// 密炼机卸料门下放不到位  
        /// </summary>
        private bool _HMixerDischargeDoorNoOPenEnough = false;
        /// <summary>
        /// 密炼机卸料门下放不到位  
        /// </summary>
        private bool _LMixerDischargeDoorNoOPenEnough = false;
        /// <summary>
        /// 控制方式切换
        /// </summary>
        private bool _HMixerControlMode = false;
        /// <summary>
        /// 密炼机进料门下放不到位
        /// </summary>
        private bool _HMixerFeedingDoorNoOpenEnough = false;
        #endregion

        #region"校秤提示"
        /// <summary>
        /// 主机校秤是否抬落不正常提示
        /// </summary>
        private bool _HostCalibrateUpDownAbnormal = false;
        /// <summary>
        /// 副机校秤是否抬落不正常提示
        /// </summary>
        private bool _DeputyCalibrateUpDownAbnormal = false;
        /// <summary>
        /// 液体校秤是否抬落不正常提示
        /// </summary>
        private bool _LiquidCalibrateUpDownAbnormal = false;
        /// <summary>
        /// 校秤系统通信异常提示
        /// </summary>
        private bool _CalibrationPlcCommunicationAbnormal = false;
        #endregion
        /// <summary>
        /// 进料系统变频器过载报警
        /// </summary>
        private bool _FeedingMotorOverload = false;
        /// <summary>
        /// 进料系统变频器通讯故障
        /// </summary>
        private bool _ElectricBoxCommunicationError = false;
        /// <summary>
        /// 进料防撞系统1号触屏通信故障
        /// </summary>
        private bool _FeedingProofingCommunicationError = false;
        /// <summary>
        /// 进料防撞系统1号变频器通信故障
        /// </summary>
        private bool _FeedingProofingInverterCommunicationError = false;

        /// <summary>
        /// 主称变频器通讯异常
        /// </summary>
        private bool _Host_FrequencyConverterCommunicationAbnormal = false;
        /// <summary>
        /// 副称变频器通讯异常
        /// </summary>
        private bool _Deputy_FrequencyConverterCommunicationAbnormal = false;

        /// <summary>
        /// 液体校秤是否抬落不正常提示
        /// </summary>
        public bool LiquidCalibrateUpDownAbnormal
        {
            get { return _LiquidCalibrateUpDownAbnormal; }
            set
            {
                // Only a real change reaches RefreshImportantAlarm. Setting the same value again
                // adds nothing and raises no notification.
                if (_LiquidCalibrateUpDownAbnormal != value)
                {
                    // The alarm summary is refreshed before the backing field is stored. A handler
                    // of AddMachineAlarm that reads this property during the call still sees the
                    // old value.
                    RefreshImportantAlarm("LiquidCalibrateUpDownAbnormal", value, "3", "A561");
                    _LiquidCalibrateUpDownAbnormal = value;
                }
            }
        }

        /// <summary>
        /// 校秤系统通信异常提示
        /// </summary>
        public bool CalibrationPlcCommunicationAbnormal
        {
            get { return _CalibrationPlcCommunicationAbnormal; }
            set
            {
                if (_CalibrationPlcCommunicationAbnormal != value)
                {
                    // Same order as the other alarm setters: refresh first, then store. "A564"
                    // must exist as an application resource, or the lookup fails when the alarm
                    // turns on.
                    RefreshImportantAlarm("CalibrationPlcCommunicationAbnormal", value, "3", "A564");
                    _CalibrationPlcCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// 进料系统变频器过载报警
        /// </summary>
        public bool FeedingMotorOverload
        {
            get { return _FeedingMotorOverload; }
            set
            {
                if (_FeedingMotorOverload != value)
                {
                    // Scale type "0" is passed through as given. The alarm code "A630" doubles as
                    // the resource key for the message text.
                    RefreshImportantAlarm("FeedingMotorOverload", value, "0", "A630");
                    _FeedingMotorOverload = value;
                }
            }
        }

        /// <summary>
        /// 进料系统变频器通讯故障
        /// </summary>
        public bool ElectricBoxCommunicationError
        {
            get { return _ElectricBoxCommunicationError; }
            set
            {
                if (_ElectricBoxCommunicationError != value)
                {
                    // Scale type "0" and code "A631". The dictionary key is the property name, so
                    // each property can hold at most one entry.
                    RefreshImportantAlarm("ElectricBoxCommunicationError", value, "0", "A631");
                    _ElectricBoxCommunicationError = value;
                }
            }
        }

        /// <summary>
        /// 进料防撞系统1号触屏通信故障
        /// </summary>
        public bool FeedingProofingCommunicationError
        {
            get { return _FeedingProofingCommunicationError; }
            set
            {
                if (_FeedingProofingCommunicationError != value)
                {
                    // Scale type "40". This setter shares code "A632"'s pattern with its
                    // neighbour, which uses "A634".
                    RefreshImportantAlarm("FeedingProofingCommunicationError", value, "40", "A632");
                    _FeedingProofingCommunicationError = value;
                }
            }
        }

        /// <summary>
        /// 进料防撞系统1号变频器通信故障
        /// </summary>
        public bool FeedingProofingInverterCommunicationError
        {
            get { return _FeedingProofingInverterCommunicationError; }
            set
            {
                if (_FeedingProofingInverterCommunicationError != value)
                {
                    // Scale type "40" and code "A634". The entry is removed again when the value
                    // returns to false.
                    RefreshImportantAlarm("FeedingProofingInverterCommunicationError", value, "40", "A634");
                    _FeedingProofingInverterCommunicationError = value;
                }
            }
        }

        /// <summary>
        /// 主称变频器通讯异常
        /// </summary>
        public bool Host_FrequencyConverterCommunicationAbnormal
        {
            get { return _Host_FrequencyConverterCommunicationAbnormal; }
            set
            {
                if (_Host_FrequencyConverterCommunicationAbnormal != value)
                {
                    // Scale type "10" and code "A484". Keeping the key string equal to the
                    // property name keeps raising and clearing matched to the same entry.
                    RefreshImportantAlarm("Host_FrequencyConverterCommunicationAbnormal", value, "10", "A484");
                    _Host_FrequencyConverterCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// 副称变频器通讯异常
        /// </summary>
        public bool Deputy_FrequencyConverterCommunicationAbnormal
        {
            get { return _Deputy_FrequencyConverterCommunicationAbnormal; }
            set
            {
                if (_Deputy_FrequencyConverterCommunicationAbnormal != value)
                {
                    // Scale type "10" and code "A485". A key string that differs from the one used
                    // for clearing would leave a stale entry in the summary.
                    RefreshImportantAlarm("Deputy_FrequencyConverterCommunicationAbnormal", value, "10", "A485");
                    _Deputy_FrequencyConverterCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// 更新重要报警汇总，新出现的报警同时通知报警记录
        /// </summary>
        /// <param name="alarmKey">报警项名称</param>
        /// <param name="isAlarm">是否报警</param>
        /// <param name="scaleType">称类型</param>
        /// <param name="alarmNo">报警编号</param>
        private void RefreshImportantAlarm(string alarmKey, bool isAlarm, string scaleType, string alarmNo)
        {
            // This always works on the dictionary of RealTimeValue.MachineAlarm, whichever
            // AlarmNotify instance calls it. The ImportantAlarm field of this object only changes
            // when this object is that shared instance.
            Dictionary<string, string> importantAlarm = RealTimeValue.MachineAlarm.ImportantAlarm;
            if (isAlarm)
            {
                // The key check keeps one entry per alarm. It also stops a second notification if
                // the same key is raised again while still present, for example from another
                // instance sharing the dictionary.
                if (!importantAlarm.ContainsKey(alarmKey))
                {
                    // FindResource throws when the resource key is missing, and
                    // Application.Current is null outside a running WPF application. Either case
                    // throws before the entry is added and before any notification is raised. The
                    // text is captured once, so a later language switch does not change an
                    // existing entry.
                    importantAlarm.Add(alarmKey, Application.Current.FindResource(alarmNo).ToString());
                    // Only a newly added alarm is reported. With no subscriber the
                    // null-conditional call does nothing.
                    AddMachineAlarm?.Invoke(scaleType, alarmNo);
                }
            }
            else if (importantAlarm.ContainsKey(alarmKey))
            {
                // Clearing removes the entry silently. No notification is raised for an alarm
                // going off.
                importantAlarm.Remove(alarmKey);
            }
            // Runs on every call, both raise and clear. The key only triggers the setter, which
            // rebuilds the summary from the text of the alarms still listed.
            RealTimeValue.MachineAlarm.ImportantMassage = alarmKey;
        }
    }
}
