/*
 * Metering cycle states matching MeteringStateEnum, except that it has no NotDo or None member at
 * -1.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    public enum MeteringState
    {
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
