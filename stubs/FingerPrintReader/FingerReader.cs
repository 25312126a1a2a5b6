// Stand-in for the USB fingerprint reader (its driver and SDK) that UserAuthority uses for
// fingerprint log-in and for enrolling fingers. There is no reader on this machine: the finger
// "on the glass" is the file SamplePath. Capture gives its bytes as the finger template, or
// null when no finger lies there; Match compares two templates.
using System;
using System.IO;

namespace FingerPrintReader
{
    public class FingerReader
    {
        /// <summary>
        /// 指纹采样文件(代替读头的采集面)
        /// </summary>
        public static string SamplePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "finger.dat");

        /// <summary>
        /// 采集指纹,无手指时返回null
        /// </summary>
        public byte[] Capture()
        {
            if (!File.Exists(SamplePath)) return null;
            byte[] data = File.ReadAllBytes(SamplePath);
            return data.Length == 0 ? null : data;
        }

        /// <summary>
        /// 比对两枚指纹模板
        /// </summary>
        public bool Match(byte[] template1, byte[] template2)
        {
            if (template1 == null || template2 == null || template1.Length != template2.Length) return false;
            for (int i = 0; i < template1.Length; i++)
            {
                if (template1[i] != template2[i]) return false;
            }
            return true;
        }
    }
}
