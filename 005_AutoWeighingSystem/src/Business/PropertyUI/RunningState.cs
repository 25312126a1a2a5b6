/*
 * Run states 0 to 4, with Error set apart at 10.
 */
namespace AutoWeighingSystem.Business.PropertyUI
{
    public enum RunningState
    {
        IDLE = 0,
        Ready = 1,
        RUNNING = 2,
        Pause = 3,
        MANUAL = 4,
        Error = 10
    }
}
