/*
 * Four formula kinds numbered 0–3; the default value 0 is mixed rubber.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public enum FormulaTypeEnum
    {
        rubberFormulaType = 0,//混炼配方类型
        hostFormulaType = 1,//固体配方类型
        deputyFormulaType = 2,//辅料配方类型
        liquidFormulaType = 3//液体配方类型
    }
}
