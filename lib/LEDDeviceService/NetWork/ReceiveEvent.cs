using System.Collections.Generic;

namespace LEDDeviceService.NetWork.ReceiveEvent
{
    /// <summary>
    /// LED控制卡应答：键是行号（WriteData 的 RowNo），值是控制卡回的文字，"OK" 为写入成功。
    /// </summary>
    public delegate void PLCRespondHandler(object sender, Dictionary<string, string> pointValue);
}
