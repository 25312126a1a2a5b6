/*
 * Lists the mixing process step types by the integer code carried in a process notification's Type
 * value, fixed at 1 through 10.
 */
namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// SSMachine 的混炼工艺类型（WorkOrderProcessNotify.Type）：1 胶料，2、3 主磅，4 到 10 不需秤动作的工艺
    /// </summary>
    public enum ProcessType
    {
        PlasticTime = 1,
        MainScale = 2,
        ThrowIngredient = 3,
        Parking = 4,
        Boost = 5,
        Reduce = 6,
        TempControl = 7,
        PressureControl = 8,
        DoorChange = 9,
        Mixing = 10
    }
}
