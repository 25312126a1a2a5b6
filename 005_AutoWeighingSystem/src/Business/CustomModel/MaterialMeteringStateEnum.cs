/*
 * Metering progress states ordered 0 to 2; waiting is the default value.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public enum MaterialMeteringStateEnum
    {
        WaitMetering = 0,
        Metering = 1,
        MeteringComplete = 2
    }
}
