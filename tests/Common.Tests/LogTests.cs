/*
 * Checks the Log singleton and Mtd.ClearLogs against real files under Log.LogPath. One test writes
 * readme and error lines and reads them back from today's day folder. The other creates day
 * folders on both sides of the keep window, plus a folder whose name is not a date, and expects
 * only the old one to be removed. Both tests share LogPath and today's folder, so lines from
 * earlier runs may already be there; the assertions only look for contained text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common;
using Xunit;

namespace Common.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Today's day folder, named yyyyMMdd under LogPath; for example, 5 March 2025 gives
        /// LogPath\20250305. It is worked out on each access.
        /// </summary>
        private static string Today => Path.Combine(Log.LogPath, DateTime.Now.ToString("yyyyMMdd"));

        [Fact]
        public void ReadmeAndErrorLinesGoToTheirFilesUnderTheExeFolder()
        {
            // The test expects the file name to come from the LogType name and the last argument,
            // so LogType.顯示 with "P" lands in 顯示_P.log, while the plain list overload lands in
            // Readme.log.
            Log.GetIns().WriteReadmeLog(new ArrayList { "启动主磅叫料讯号" }, Log.LogType.顯示, "P");
            Log.GetIns().WriteReadmeLog(new List<string> { "plain readme" });
            // The error file must also hold the inner exception's message, since the assertion
            // looks for "inner".
            Log.GetIns().WriteErrorLog(new InvalidOperationException("PLC 无回应", new TimeoutException("inner")), Log.LogType.PLCCommLog);

            Assert.StartsWith(AppDomain.CurrentDomain.BaseDirectory, Log.LogPath);
            Assert.Contains("启动主磅叫料讯号", File.ReadAllText(Path.Combine(Today, "顯示_P.log")));
            Assert.Contains("plain readme", File.ReadAllText(Path.Combine(Today, "Readme.log")));
            string error = File.ReadAllText(Path.Combine(Today, "Error_PLCCommLog.log"));
            Assert.Contains("PLC 无回应", error);
            Assert.Contains("inner", error);
        }

        [Fact]
        public void ClearLogsDeletesOnlyDayFoldersOlderThanTheKeptDays()
        {
            // With a LogKeepDays of 7, old is today minus 8 days and kept is today minus 6, one
            // day on each side of the limit.
            string old = Path.Combine(Log.LogPath, DateTime.Today.AddDays(-Mtd.LogKeepDays - 1).ToString("yyyyMMdd"));
            string kept = Path.Combine(Log.LogPath, DateTime.Today.AddDays(-Mtd.LogKeepDays + 1).ToString("yyyyMMdd"));
            // Not a date, so ClearLogs is expected to leave it.
            string other = Path.Combine(Log.LogPath, "keep-me");
            foreach (string d in new[] { old, kept, other })
                Directory.CreateDirectory(d);

            new Mtd().ClearLogs();

            Assert.False(Directory.Exists(old));
            Assert.True(Directory.Exists(kept));
            Assert.True(Directory.Exists(other));
        }
    }
}
