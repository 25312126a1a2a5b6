namespace LEDDeviceService
{
    /// <summary>
    /// WriteData 的命令代码，原样放进报文第一栏。控制卡按 代码+行号 存放那一行：
    /// CL 是标题行，BG 是数据行（见 ucPackingScale 的两组写入）。
    /// </summary>
    public enum CommandCode
    {
        BG,
        CL
    }
}
