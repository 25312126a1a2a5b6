/*
 * Appends timestamped lines to one file per log type per day, in a Log folder under the
 * application base directory. The single shared instance and one static lock serialize writes from
 * all threads. Any exception inside Write is swallowed, so a failed log write never reaches the
 * caller.
 */
using System;
using System.Collections;
using System.IO;

namespace DriverObject
{
    /// <summary>
    /// 日志：按日期写入程序目录下Log文件夹，驱动(CymeTor)和Modbus接口共用
    /// </summary>
    public class Log
    {
        public enum LogType
        {
            Error,
            Readme,
            Modbus
        }

        static readonly Log ins = new Log();
        static readonly object locker = new object();

        public static Log GetIns()
        {
            return ins;
        }

        public void WriteReadmeLog(ArrayList arrLog)
        {
            // Elements are joined with single spaces using their ToString text.
            Write(LogType.Readme, string.Join(" ", arrLog.ToArray()));
        }

        public void WriteErrorLog(Exception ex)
        {
            WriteErrorLog(ex, LogType.Error);
        }

        public void WriteErrorLog(Exception ex, LogType type)
        {
            Write(type, ex.ToString());
        }

        void Write(LogType type, string text)
        {
            try
            {
                lock (locker)
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                    Directory.CreateDirectory(dir);
                    // Files are named like Error_yyyyMMdd.log, so each type gets its own file and
                    // a new one starts each day.
                    File.AppendAllText(Path.Combine(dir, type + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
