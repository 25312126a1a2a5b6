/*
 * Step states spaced by ten; an unset field reads Default.
 */
namespace AutoWeighingSystem.Business.PropertyUI
{
    public enum ProcessStepStateEnum
    {
        Default = 0,
        Running = 10,
        Complete = 20
    }
}
