namespace AutoWeighingSystem.Business.CustomModel
{
    public enum ScaleFormulaTypeEnum
    {
        /// <summary>
        /// Zero is the default, so an unset value means automatic discharge.
        /// </summary>
        AutoDischarge = 0,
        ManualDischarge = 1
    }
}
