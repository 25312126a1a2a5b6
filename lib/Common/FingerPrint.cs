/*
 * Reads the machine's product UUID through a WMI query and returns it trimmed, or an empty string
 * when nothing can be read.
 */
using System;
using System.Management;

namespace Common
{
    /// <summary>
    /// 本机硬件识别码
    /// </summary>
    public static class FingerPrint
    {
        /// <summary>
        /// 主板 UUID（Win32_ComputerSystemProduct.UUID）；取不到时返回空字符串
        /// </summary>
        public static string GetUUID()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    // Returns the first result's UUID; an empty result set falls through to the
                    // empty string, and any exception is logged to the Error log first.
                    foreach (ManagementObject mo in searcher.Get())
                        return mo["UUID"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            return string.Empty;
        }
    }
}
