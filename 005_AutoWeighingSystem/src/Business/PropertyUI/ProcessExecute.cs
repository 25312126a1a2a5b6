namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// Tells a running step whether to carry on, skip ahead, or stop and pause; zero, the default,
    /// means continue.
    /// </summary>
    public enum ProcessExecute
    {
        /// <summary>
        /// 继续当前步骤
        /// </summary>
        ProcessContinue = 0,
        /// <summary>
        /// 跳过当前步骤
        /// </summary>
        ProcessSkip = 1,
        /// <summary>
        /// 取消当前步骤，并暂停
        /// </summary>
        ProcessCancel = 2,
        /// <summary>
        /// 等待：启动确认后即进入下一工艺
        /// </summary>
        Waiting = 3
    }
}
