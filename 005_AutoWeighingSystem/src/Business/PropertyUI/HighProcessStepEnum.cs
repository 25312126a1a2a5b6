/*
 * Process steps numbered 21–27, so the default value 0 matches no named step.
 */
namespace AutoWeighingSystem.Business.PropertyUI
{
    public enum HighProcessStepEnum
    {
        ManualFeedin = 21,
        RubberFeedin = 22,
        MainFeedin = 23,
        HighMixed = 24,
        HighDischarge = 25,
        LowMixed = 26,
        LowDischarge = 27
    }
}
