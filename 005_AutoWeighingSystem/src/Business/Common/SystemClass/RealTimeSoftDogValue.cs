/*
 * Holds one shared SoftDogNotify instance in a static field, created when the class is first used.
 */
using AutoWeighingSystem.Business.PropertyUI;

namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// 加密狗实时状态（EncryptDogMtd 写入，软件狗状态图示绑定）
    /// </summary>
    public static class RealTimeSoftDogValue
    {
        public static SoftDogNotify RealTimeSoftDogNotify = new SoftDogNotify();
    }
}
