namespace AutoWeighingSystem.Business.Common
{
    /// <summary>
    /// 设备 XML 文件（Device.xml / DeviceSource.xml）读写共用的锁
    /// </summary>
    public class lockClass
    {
        public static readonly object lockres = new object();
    }
}
