/*
 * Builds and checks FACON text frames, and maps PLC addresses to the characters they take in a
 * frame. Build adds the hex station number, the LRC and STX/ETX to a request. ParseReply checks a
 * reply's framing, LRC, station, command and error code, then returns only its data. FatekAddress
 * tells contacts (one character each) from 16-bit and 32-bit registers, steps to later addresses
 * and formats values to write.
 */
using System;
using System.Globalization;
using System.Text;

namespace DeviceService.Protocol.FatekProtocol
{
    /// <summary>
    /// FACON报文：STX(02H) 站号(2位十六进制) 命令(2) 数据 LRC(2位十六进制) ETX(03H)。
    /// LRC是从STX到最后一个数据字元的ASCII码之和的低8位。
    /// 应答在命令之后多一个错误码字元，'0' 表示正常。
    /// </summary>
    public static class FatekFrame
    {
        public const char STX = '\x02';
        public const char ETX = '\x03';

        /// <summary>
        /// 从STX到数据末尾的校验和
        /// </summary>
        public static string Lrc(string text)
        {
            int sum = 0;
            foreach (char c in text)
            {
                sum += c;
            }
            // Only the low byte of the character-code sum is kept. For example, STX+"01"+"40" is
            // 2+48+49+52+48 = 199, which gives "C7".
            return (sum & 0xFF).ToString("X2");
        }

        /// <summary>
        /// 组请求报文。站号是十进制文字（如 "1"），发送时为两位十六进制。
        /// </summary>
        public static string Build(string stationNo, string command, string data)
        {
            // The station is decimal text printed as two hex digits, so "10" becomes "0A".
            // Build("1","40","") gives STX "0140C7" ETX.
            string head = STX + int.Parse(stationNo).ToString("X2") + command + data;
            return head + Lrc(head) + ETX;
        }

        /// <summary>
        /// 拆应答报文并核对站号、命令和LRC，返回错误码之后的数据。
        /// 格式不对或LRC不符时抛出 FormatException；错误码不是 '0' 时抛出 InvalidOperationException。
        /// </summary>
        public static string ParseReply(string frame, string stationNo, string command)
        {
            // STX + 站号2 + 命令2 + 错误码1 + LRC2 + ETX 至少8个字元
            if (frame == null || frame.Length < 8 || frame[0] != STX || frame[frame.Length - 1] != ETX)
            {
                throw new FormatException("Fatek reply is not framed by STX/ETX: " + Show(frame));
            }
            // body runs from STX through the last data character, the span the LRC covers; the
            // last three characters are the LRC pair and ETX.
            string body = frame.Substring(0, frame.Length - 3);
            string lrc = frame.Substring(frame.Length - 3, 2);
            // Case is ignored, so a lowercase LRC still matches.
            if (!string.Equals(Lrc(body), lrc, StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("Fatek reply LRC " + lrc + " does not match " + Lrc(body) + ": " + Show(frame));
            }
            // The reply's station is hex while the argument is decimal, so station "10" expects
            // "0A".
            int station = int.Parse(frame.Substring(1, 2), NumberStyles.HexNumber);
            if (station != int.Parse(stationNo) || !string.Equals(frame.Substring(3, 2), command, StringComparison.OrdinalIgnoreCase))
            {
                throw new FormatException("Fatek reply is for station/command " + frame.Substring(1, 4) + ", not " + int.Parse(stationNo).ToString("X2") + command);
            }
            if (frame[5] != '0')
            {
                throw new InvalidOperationException("Fatek PLC error code " + frame[5] + " for command " + command);
            }
            // Data lies between the error code at index 5 and the LRC. A 13-character reply has a
            // 10-character body, so Substring(6, 4) returns its 4 data characters; an 8-character
            // reply returns "".
            return frame.Substring(6, body.Length - 6);
        }

        private static string Show(string frame)
        {
            return frame == null ? "(null)" : frame.Replace(STX, '<').Replace(ETX, '>');
        }
    }

    /// <summary>
    /// PLC地址：接点是一个字母加4位数字（X Y M S T C，如 M0100），每点一个字元；
    /// 其他都是暂存器（R00100、D00010、RT0001、WM0000…），每个4位十六进制；
    /// 以 D 加字母开头的（DR、DD、DRT、DWM…）是32位暂存器，每个8位十六进制。
    /// </summary>
    public static class FatekAddress
    {
        public static bool IsDiscrete(string address)
        {
            // "M0100" and "t0001" are contacts; "RT0001" and "WM0000" are not, because R and W are
            // not in the list.
            return address.Length > 1 && "XYMSTC".IndexOf(char.ToUpperInvariant(address[0])) >= 0 && char.IsDigit(address[1]);
        }

        /// <summary>
        /// 一个点在报文里占的字元数
        /// </summary>
        public static int Width(string address)
        {
            if (IsDiscrete(address))
            {
                return 1;
            }
            // "DR00100" is 8 wide, while "D00010" (D followed by a digit) stays 4.
            return address.Length > 1 && char.ToUpperInvariant(address[0]) == 'D' && char.IsLetter(address[1]) ? 8 : 4;
        }

        /// <summary>
        /// 往后第 offset 个地址，前缀和数字位数不变：M0100+2 => M0102
        /// </summary>
        public static string Offset(string address, int offset)
        {
            int i = address.Length;
            while (i > 0 && char.IsDigit(address[i - 1]))
            {
                i--;
            }
            string digits = address.Substring(i);
            // The padding keeps the digit count but never shortens it: "R00100"+5 gives "R00105"
            // and "M9999"+1 gives "M10000". An address with no trailing digits makes int.Parse
            // throw.
            return address.Substring(0, i) + (int.Parse(digits) + offset).ToString().PadLeft(digits.Length, '0');
        }

        /// <summary>
        /// 写入值转成报文里的形式：接点取 "0"/"1"，暂存器是十六进制并补足位数。
        /// </summary>
        public static string Data(string address, string value)
        {
            if (IsDiscrete(address))
            {
                return value == "1" ? "1" : "0";
            }
            // Short values are zero-padded ("1A" becomes "001A" or "0000001A"), and longer ones
            // pass through unchanged.
            return value.PadLeft(Width(address), '0');
        }

        /// <summary>
        /// 写入16位暂存器的值超过4位十六进制时，按PLC的32位暂存器写（地址前加 D）。
        /// </summary>
        public static string ForValue(string address, string value)
        {
            // Writing "12345" to "R00100" returns "DR00100", whose Width is 8. Contacts, 32-bit
            // addresses and null values keep their address.
            if (!IsDiscrete(address) && Width(address) == 4 && value != null && value.Length > 4)
            {
                return "D" + address;
            }
            return address;
        }
    }
}
