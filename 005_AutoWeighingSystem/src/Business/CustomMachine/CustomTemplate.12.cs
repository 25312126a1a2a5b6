namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate
    {
        /// <summary>
        /// 手自动切换：true 写 PLCAuto = 1（自动），false 写 0（手动）
        /// </summary>
        public void AutoManual(bool isAuto)
        {
            AutoManualWrite(new string[] { isAuto ? "1" : "0" });
        }
    }
}
