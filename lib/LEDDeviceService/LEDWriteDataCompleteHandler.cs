namespace LEDDeviceServiceEx
{
    /// <summary>
    /// WriteLEDContent 写完一组区域：isSuc 为 true 表示每个区域控制卡都回了 "OK"。
    /// </summary>
    public delegate void LEDWriteDataCompleteHandler(object sender, bool isSuc);
}
