using System.Collections.Generic;

namespace DeviceService.NetWork.ReceiveEvent
{
    /// <summary>
    /// PLC应答：键是PLC地址（与请求中的写法相同），值是该地址的内容
    /// （接点 "0"/"1"，16位暂存器4位十六进制，32位暂存器8位十六进制）。
    /// </summary>
    public delegate void PLCRespondHandler(object sender, Dictionary<string, string> pointValue);

    /// <summary>
    /// 串口收到一段文字
    /// </summary>
    public delegate void StringDataReceivedHandler(object sender, string data);
}
