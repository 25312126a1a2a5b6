/*
 * Two process kinds; high, value zero, is the default.
 */
namespace AutoWeighingSystem.Business.PropertyUI
{
    public enum HighProcessTypeEnum
    {
        HighProcess = 0,
        LowProcess = 1
    }
}
