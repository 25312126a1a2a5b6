/*
 * Automatic or manual discharge for a scale formula, with two alias names sharing those same
 * values.
 */
namespace AutoWeighingSystem.Business.CustomModel
{
    public enum ScaleFormulaTypeEnum
    {
        AutoDischarge = 0,
        ManualDischarge = 1,
        /// <summary>
        /// 药品配方（配方类型非"0"）：由秤自动排料
        /// </summary>
        Medicine = AutoDischarge,
        /// <summary>
        /// 胶料配方（配方类型"0"）：由胶料秤另行处理
        /// </summary>
        Rubber = ManualDischarge
    }
}
