/*
 * Plain data classes mirror a Modbus address table: a PLC holds groups, and each group holds
 * points with their Modbus address, data type, decimals and function code. FunctionHelper turns
 * hex register text into integers.
 */
using System;
using System.Collections.Generic;

namespace DriverServiceEx
{
    /// <summary>
    /// OPC服务
    /// </summary>
    public interface IOPCServer
    {
    }

    /// <summary>
    /// Modbus地址表中的DeviceService节点（PLC）
    /// </summary>
    public class DeviceServiceModel
    {
        public string IP { get; set; }
        /// <summary>
        /// Port is text here, unlike the int Port on Device.
        /// </summary>
        public string Port { get; set; }
        public string StationNo { get; set; }
        public List<DeviceGroupModel> ListDeviceGroup { get; set; }
    }

    /// <summary>
    /// Modbus地址表中的分组节点，一次连续读取
    /// </summary>
    public class DeviceGroupModel
    {
        public string Name { get; set; }
        public string IO_Address { get; set; }
        public int Length { get; set; }
        public string IOType { get; set; }
        public string ScanType { get; set; }
        public List<DeviceModel> ListDevice { get; set; }
    }

    /// <summary>
    /// Modbus地址表中的点位节点
    /// </summary>
    public class DeviceModel
    {
        public string IO_Address { get; set; }
        public string ModbusAddress { get; set; }
        public string DataType { get; set; }
        public int Decimals { get; set; }
        public string FunctionCode { get; set; }
        public string Title { get; set; }
        public string ClientHandle { get; set; }
    }

    public class FunctionHelper
    {
        static readonly FunctionHelper ins = new FunctionHelper();

        public static FunctionHelper GetIns()
        {
            return ins;
        }

        /// <summary>
        /// 十六进制转十进制；bSigned为true时按字符串位数（4位16位、8位32位）取补码
        /// </summary>
        public int Convert16To10(string strHex, bool bSigned)
        {
            long v = Convert.ToInt64(strHex, 16);
            // Each hex digit counts as 4 bits, so "FFFE" is treated as a 16-bit value and
            // "0000FFFE" as a 32-bit one.
            int bits = strHex.Length * 4;
            // Signed example: "FFFE" is 65534 with bit 15 set, so 65536 is subtracted to give -2,
            // while "7FFF" stays 32767.
            if (bSigned && bits < 64 && (v & (1L << (bits - 1))) != 0) v -= 1L << bits;
            // The cast keeps the low 32 bits, so an unsigned 8-digit value above 7FFFFFFF comes
            // out negative.
            return (int)v;
        }
    }
}
