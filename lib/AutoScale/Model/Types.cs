/*
 * Nested static classes hold compile-time int constants, so screens can compare against names
 * instead of bare numbers. Being const, the values are copied into calling assemblies when those
 * are compiled, so a change here needs those callers rebuilt.
 */
namespace AutoScale.Model
{
    /// <summary>
    /// 画面比较用的常量(MainWindow3):机型、工单状态、工艺步骤状态。
    /// 数值取自其他画面写的同一些数字:工单表 OrderState 2 为生产中;工艺步骤 10 为执行中、0 为等待(MainWindow4)
    /// </summary>
    public static class Types
    {
        public static class MachineType
        {
            public const int MachineType1 = 1;
            public const int MachineType2 = 2;
        }

        public static class WOState
        {
            public const int Running = 2;
        }

        public static class ProStep
        {
            public const int PSRunning = 10;
            public const int PSXwait = 0;
        }
    }
}
