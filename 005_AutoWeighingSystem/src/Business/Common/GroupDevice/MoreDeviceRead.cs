/*
 * Reads several PLC address groups over the Fatek protocol and decodes each reply into that
 * group's Value and AddressValue. Each entry in moreDeviceValue gets its own FatekProtocol object
 * at the same index. GetMoreDeviceValue sends a read for every group not yet marked complete.
 * Every reply goes to one shared handler, which finds its group by address, decodes the data
 * according to DataType and marks the group complete. Once no group is left incomplete, isComplete
 * is set and DeviceActionComplete is raised with the whole list. Dispose clears the flags, so the
 * next GetMoreDeviceValue reads every group again.
 */
using Common;
using DeviceService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoWeighingSystem.Business.Common.GroupDevice
{
    /// <summary>
    /// 多个设备的读取
    /// </summary>
    public class MoreDeviceRead : IDisposable
    {
        private string IP = "";//设备IP
        /// <summary>
        /// The default is replaced by the constructor argument.
        /// </summary>
        private int Port = 500;//设备端口
        private string StationNo = "";//设备站号
        /// <summary>
        /// This is the caller's own list. The handler writes decoded results into its items in
        /// place.
        /// </summary>
        public List<MoreDeviceValue> moreDeviceValue;//设备值
        /// <summary>
        /// Entry i serves moreDeviceValue[i]. The read loop depends on that index pairing.
        /// </summary>
        private DeviceService.FatekProtocol[] FpService;//设备服务
        /// <summary>
        /// 返回全部值
        /// </summary>
        /// <param name="moreDeviceValue">设备值</param>
        /// <param name="IP">IP</param>
        /// <param name="Port">Port</param>
        /// <param name="StationNo">station</param>
        public MoreDeviceRead(List<MoreDeviceValue> moreDeviceValue, string IP, int Port, string StationNo)
        {
            // Exceptions here are logged, not rethrown. If construction fails, FpService can be
            // left null or partly built.
            try
            {
                this.moreDeviceValue = moreDeviceValue;
                this.IP = IP;
                this.Port = Port;
                this.StationNo = StationNo;
                // With a null or empty list no protocol objects are made. UpdateDevice also skips
                // that case, so GetMoreDeviceValue then fails and only logs.
                if (moreDeviceValue != null && moreDeviceValue.Count > 0)
                {
                    FpService = new FatekProtocol[moreDeviceValue.Count];
                    for (int i = 0; i < moreDeviceValue.Count; i++)
                    {
                        FpService[i] = new FatekProtocol();
                        // All protocol objects report to the same handler. It tells the groups
                        // apart by the reply's address, not by sender.
                        FpService[i].ReadSeriesDataComplete += MoreDeviceRead_ReadSeriesDataComplete;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        /// <summary>
        /// 当设备服务为空或者数量与DeviceValue不对是重新赋值
        /// </summary>
        private void UpdateDevice()
        {
            try
            {
                if (moreDeviceValue != null && moreDeviceValue.Count > 0)
                {
                    // The objects are rebuilt when the list's size has changed since they were
                    // made. For example, if a fourth group is added to three, four new objects
                    // replace the old array.
                    if (FpService == null || FpService.Count() != moreDeviceValue.Count)
                    {
                        FpService = new FatekProtocol[moreDeviceValue.Count];
                        for (int i = 0; i < moreDeviceValue.Count; i++)
                        {
                            FpService[i] = new FatekProtocol();
                            FpService[i].ReadSeriesDataComplete += MoreDeviceRead_ReadSeriesDataComplete;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        /// <summary>
        /// Starts one read per incomplete group. Results arrive through
        /// MoreDeviceRead_ReadSeriesDataComplete, not as a return value.
        /// </summary>
        public void GetMoreDeviceValue()
        {
            try
            {
                UpdateDevice();//更新（保证值是最新）
                for (int i = 0; i < moreDeviceValue.Count; i++)
                {
                    if (!moreDeviceValue[i].IsComplete)
                    {
                        // DataType 0 uses ReadMixedValue and any other type uses ReadDWordValue.
                        // The point count is Length × Step, so Length 10 with Step 4 requests 40
                        // points from IO_Address.
                        FpService[i].ReadSeriesData(IP, Port, StationNo, moreDeviceValue[i].DataType == 0 ? CommandCode.ReadMixedValue : CommandCode.ReadDWordValue, moreDeviceValue[i].IO_Address, moreDeviceValue[i].Length * moreDeviceValue[i].Step);
                    }
                    // The pause runs for skipped groups too, so a call over n groups blocks for
                    // about n × 50 ms.
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        /// <summary>
        /// 读取完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void MoreDeviceRead_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // An empty reply is ignored and marks nothing complete.
                if (pointValue.Count > 0)
                {
                    // The reply's first key, in enumeration order, must equal a group's IO_Address
                    // exactly. A reply matching no group is dropped. If two groups share an
                    // address, the first one in list order takes it.
                    var deviceValue = moreDeviceValue.Where(ioa => ioa.IO_Address == pointValue.Keys.FirstOrDefault()).FirstOrDefault();
                    if (deviceValue != null)
                    {
                        try
                        {
                            string stringValue = "";
                            //判断数据类型 0=混合，1=浮点，2=ascii字符
                            switch (deviceValue.DataType)
                            {
                                // Mixed type: the reply's values, sorted by key text, are joined
                                // into one string, and slot i takes Step characters starting at i
                                // × Step.
                                case 0:
                                    //初始化返回值
                                    deviceValue.Value = new string[deviceValue.Length];
                                    deviceValue.AddressValue = new Dictionary<string, string>();
                                    stringValue = string.Join("", pointValue.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value).Values);
                                    // i advances by one, so every slot of Value is filled from its
                                    // own Step-wide slice of the text.
                                    for (int i = 0; i < deviceValue.Value.Length; i++)
                                    {
                                        if (stringValue.Length >= (i * deviceValue.Step) + deviceValue.Step)
                                        {
                                            deviceValue.Value[i] = stringValue.Substring(i * deviceValue.Step, deviceValue.Step);
                                        }
                                        // The key takes the last four characters of IO_Address as
                                        // a number and adds i × Step. For example, IO_Address
                                        // "M0100" with Step 4 gives "M0100" for slot 0 and "M0104"
                                        // for slot 1, zero-padded to four digits.
                                        deviceValue.AddressValue.Add("M" + string.Format("{0:0000}", (int.Parse(deviceValue.IO_Address.Substring(deviceValue.IO_Address.Length - 4, 4)) + i * deviceValue.Step)), deviceValue.Value[i].ToString());
                                    }
                                    break;
                                // Numeric type: there are pointValue.Count / Step slots, using
                                // integer division, so leftover points are ignored. Each slot
                                // combines Step consecutive points.
                                case 1:
                                    //初始化返回值
                                    deviceValue.Value = new string[pointValue.Count / deviceValue.Step];
                                    deviceValue.AddressValue = new Dictionary<string, string>();
                                    for (int i = 0; i < deviceValue.Value.Length; i++)
                                    {
                                        for (int j = 0; j < deviceValue.Step; j++)
                                        {
                                            if (((i * deviceValue.Step) + j) < pointValue.Count)
                                            {
                                                // Each point is put in front of the text built so
                                                // far, so the later point ends up first. With Step
                                                // 2, points "0001" then "0002" give "00020001".
                                                deviceValue.Value[i] = pointValue.Values.ElementAt(i * deviceValue.Step + j) + deviceValue.Value[i];
                                            }
                                        }
                                        // The combined text goes through Convert16To10 and is then
                                        // divided by a power of ten. That divisor is "1" padded
                                        // with DecimalDigit zeros, so DecimalDigit 2 gives 100 and
                                        // a converted 12345 becomes "123.45".
                                        deviceValue.Value[i] = (double.Parse(global::Common.Function.GetIns().Convert16To10(deviceValue.Value[i]).ToString()) / double.Parse("1".PadRight(deviceValue.DecimalDigit + 1, '0'))).ToString();
                                        // All but the last five characters of IO_Address are kept
                                        // as a prefix, and i × Byte is added to the five-digit
                                        // number. For example, "D00100" with Byte 2 gives
                                        // "D00100", then "D00102".
                                        deviceValue.AddressValue.Add(deviceValue.IO_Address.Substring(0, deviceValue.IO_Address.Length - 5) + string.Format("{0:00000}", (int.Parse(deviceValue.IO_Address.Substring(deviceValue.IO_Address.Length - 5, 5)) + i * deviceValue.Byte)), deviceValue.Value[i].ToString());
                                    }
                                    break;
                                // Text type: each slot collects its Step points into its own
                                // dictionary. Those values are joined in key order and decoded
                                // four characters at a time.
                                case 2:
                                    //初始化返回值
                                    deviceValue.Value = new string[pointValue.Count / deviceValue.Step];
                                    deviceValue.AddressValue = new Dictionary<string, string>();
                                    Dictionary<string, string>[] dic = new Dictionary<string, string>[pointValue.Count / deviceValue.Step];
                                    for (int i = 0; i < dic.Count(); i++)
                                    {
                                        dic[i] = new Dictionary<string, string>();
                                        for (int j = 0; j < deviceValue.Step; j++)
                                        {
                                            // Points are taken Step per value here.
                                            if ((i * deviceValue.Step + j) < pointValue.Count)
                                            {
                                                dic[i].Add(pointValue.Keys.ElementAt(i * deviceValue.Step + j), pointValue.Values.ElementAt(i * deviceValue.Step + j));
                                            }
                                        }
                                        stringValue = string.Join("", dic[i].OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value).Values);
                                        if (stringValue.Length > 0)
                                        {
                                            // Only whole four-character chunks are decoded. A
                                            // joined text of 10 characters yields chunks at 0 and
                                            // 4, and its last two characters are skipped.
                                            for (int j = 0; j <= (stringValue.Length - 4); j += 4)
                                            {
                                                // Value[i] starts as null, and string concatenation
                                                // treats null as empty, so the first chunk simply
                                                // becomes the value. Each chunk is decoded by
                                                // ConvertASCIIToString and UpSideDown, then has null
                                                // characters removed and trailing spaces trimmed.
                                                deviceValue.Value[i] += global::Common.Function.GetIns().UpSideDown(global::Common.Function.GetIns().ConvertASCIIToString(stringValue.Substring(j, 4))).Replace("\0", "").TrimEnd();
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                        // This runs even when decoding threw and only logged the error. A group
                        // whose data failed to decode therefore counts as done and is not read
                        // again until Dispose resets it.
                        deviceValue.IsComplete = true;
                        //完成所有值读取
                        if (moreDeviceValue.Where(ic => ic.IsComplete == false).Count() == 0)
                        {
                            // isComplete is set whether or not a listener is attached.
                            isComplete = true;
                            if (DeviceActionComplete != null)
                            {
                                DeviceActionComplete(moreDeviceValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        /// <summary>
        /// Listeners get the same list the reader holds, with every group's decoded values filled
        /// in.
        /// </summary>
        public delegate void DeviceActionEventArgs(List<MoreDeviceValue> moreDeviceValue);
        /// <summary>
        /// 读取完成
        /// </summary>
        public event DeviceActionEventArgs DeviceActionComplete;
        /// <summary>
        /// Set once every group has finished; cleared by Dispose.
        /// </summary>
        public bool isComplete { get; set; }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only the flags are reset here. The protocol objects and their subscriptions stay in
            // place for the next round.
            isComplete = false;
            moreDeviceValue.ForEach(ic => ic.IsComplete = false);
        }
    }
    /// <summary>
    /// 多个设备值
    /// </summary>
    public class MoreDeviceValue
    {
        /// <summary>
        /// Set by the completion handler and cleared by Dispose. While it is true, the read or
        /// write loop skips this group.
        /// </summary>
        public bool IsComplete { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 读取地址
        /// </summary>
        public string IO_Address { get; set; }
        /// <summary>
        /// 读取返回值
        /// </summary>
        public string[] Value { get; set; }
        /// <summary>
        /// 地址和值
        /// </summary>
        public Dictionary<string, string> AddressValue { get; set; }
        /// <summary>
        /// 步长
        /// </summary>
        public int Step { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public int DataType { get; set; }
        /// <summary>
        /// 如果长度是4或者8 ，单为4为1，8为2
        /// </summary>
        public int Byte { get; set; }
        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecimalDigit { get; set; }
    }
}
