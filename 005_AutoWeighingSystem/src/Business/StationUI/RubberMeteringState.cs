/*
 * Two rubber metering modes; automatic, value zero, is the default.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    public enum RubberMeteringState
    {
        Auto = 0,
        Manual = 1
    }
}
