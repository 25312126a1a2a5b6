/*
 * Discharge modes whose values match AutoDischarge and ManualDischarge in ScaleFormulaTypeEnum.
 */
namespace AutoWeighingSystem.Business.StationUI
{
    public enum FormulaTypes
    {
        AutoDischarge = 0,
        ManualDischarge = 1
    }
}
