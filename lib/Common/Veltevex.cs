namespace Common
{
    /// <summary>
    /// 用户控件读取的系统参数，与 Mtd 相同
    /// </summary>
    public static class Veltevex
    {
        public static string MasterScaleType => Mtd.MasterScaleType;
        public static string AssistantScaleType => Mtd.AssistantScaleType;
        public static string CommType => Mtd.CommType;
        public static int MachineType => Mtd.MachineType;
        public static int UserLevel => Mtd.UserLevel;
        public static int LevelOfRelayTankValue => Mtd.LevelOfRelayTankValue;
    }
}
