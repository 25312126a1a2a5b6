namespace DeviceService
{
    /// <summary>
    /// 永宏PLC通讯。调用方 new FatekProtocol() 后也把它当 FatekProtocolYH 用（强制转换或赋给该类型的栏位），
    /// 所以它就是那个类，全部读写都在 FatekProtocolYH 里。
    /// </summary>
    public class FatekProtocol : FatekProtocolYH
    {
    }
}
