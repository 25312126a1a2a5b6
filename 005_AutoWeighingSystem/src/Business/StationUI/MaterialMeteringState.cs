/*
 * Mirrors MaterialMeteringStateEnum's three states with identical values.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    public enum MaterialMeteringState
    {
        WaitMetering = 0,
        Metering = 1,
        MeteringComplete = 2
    }
}
