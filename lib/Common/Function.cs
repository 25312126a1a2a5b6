/*
 * Converts between integers, text and the hexadecimal strings used as PLC register values, one
 * register being four hex digits. A single shared instance, created on the first GetIns call,
 * serves all callers; the methods keep no state.
 */
using System;
using System.Text;

namespace Common
{
    /// <summary>
    /// PLC 数据转换：暂存器的值以十六进制文字收发（一个字 4 位，双字 8 位）
    /// </summary>
    public class Function
    {
        private static Function ins;
        private static readonly object lockObj = new object();

        public static Function GetIns()
        {
            lock (lockObj)
            {
                if (ins == null)
                    ins = new Function();
                return ins;
            }
        }

        /// <summary>
        /// 十六进制转十进制，按位数取有符号值："FFFF" → -1，"0000FFFF" → 65535
        /// </summary>
        public int Convert16To10(string value)
        {
            string hex = value.Trim();
            // Up to four digits are read as one 16-bit register and cast to short, so "8000" gives
            // -32768; longer text is read as 32 bits, and more than eight digits throws
            // OverflowException.
            if (hex.Length <= 4)
                return (short)Convert.ToUInt16(hex, 16);
            return (int)Convert.ToUInt32(hex, 16);
        }

        /// <summary>
        /// 十进制转十六进制，补零到 length 位；负数取补码：(-1, 4) → "FFFF"。
        /// length 为点位的 Byte（1 = 一个暂存器，2 = 两个）时按 4 位、8 位
        /// </summary>
        public string Convert10To16(int value, int length)
        {
            // A length below 4 is taken as a register count: 1 becomes 4 digits, 2 becomes 8.
            if (length < 4) length *= 4;
            string hex = value.ToString("X").PadLeft(length, '0');
            // Keeping only the rightmost digits also drops the high digits of values that are too
            // wide: (0x12345, 4) gives "2345".
            return hex.Substring(hex.Length - length);
        }

        /// <summary>
        /// 字符串倒序（暂存器中两个字元高低位互换）
        /// </summary>
        public string UpSideDown(string value)
        {
            char[] arr = value.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        /// <summary>
        /// 十六进制 ASCII 码转字符串："4142" → "AB"
        /// </summary>
        public string ConvertASCIIToString(string value)
        {
            StringBuilder sb = new StringBuilder();
            // Each two-digit pair becomes one character; an odd trailing digit is ignored, so
            // "414" gives "A".
            for (int i = 0; i + 1 < value.Length; i += 2)
                sb.Append((char)Convert.ToByte(value.Substring(i, 2), 16));
            return sb.ToString();
        }

        /// <summary>
        /// 字符串转十六进制 ASCII 码，分成 count 个 length 位的暂存器值，不足补 \0。
        /// 每个暂存器内字元高低位互换，与读取时 UpSideDown(ConvertASCIIToString(x)) 相反
        /// </summary>
        public string[] ConvertStringToASCII(string[] values, int length, int count)
        {
            int chars = length / 2;
            string text = string.Concat(values).PadRight(count * chars, '\0');
            string[] result = new string[count];
            for (int i = 0; i < count; i++)
            {
                StringBuilder sb = new StringBuilder();
                // Trace with values {"ABC"}, length 4, count 2: text "ABC\0" splits into "AB" and
                // "C\0", which reverse to "BA" and "\0C" and encode as "4241" and "0043".
                foreach (char c in UpSideDown(text.Substring(i * chars, chars)))
                    sb.Append(((byte)c).ToString("X2"));
                result[i] = sb.ToString();
            }
            return result;
        }
    }
}
