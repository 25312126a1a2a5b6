/*
 * States of a metering cycle, from formula download through discharge, plus a time-formula value
 * set apart at 100.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public enum MeteringStateEnum
    {
        /// <summary>
        /// 不处理（没有段处于此状态，RemoveAll(!= NotDo) 即清除全部段）
        /// </summary>
        NotDo = -1,
        /// <summary>
        /// None is an alias of NotDo, so both equal -1.
        /// </summary>
        None = NotDo,
        DownloadFormula = 0,
        Metering = 1,
        Discharge = 2,
        DischargeComplete = 3,
        MiddleChecking = 4,
        MiddleDischarge = 5,
        MiddleDischargeComplete = 6,
        MoreSectionDischargeWait = 7,
        TimeFormula = 100
    }
}
