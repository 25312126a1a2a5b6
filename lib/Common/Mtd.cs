/*
 * Holds the program's settings as static properties shared by every caller, plus a database
 * connection test, removal of old log folders, and numeric and word-format checks on strings.
 * Static values keep their defaults (false, 0, null, or the initializers shown) until something
 * assigns them. TestDBConn records its outcome in DatabaseConnectionOK instead of throwing, and
 * ClearLogs depends on the yyyyMMdd folder names that Log writes. ClearLogs and the string checks
 * are instance methods, so callers need a Mtd object, while everything else is static.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Common
{
    /// <summary>
    /// 程序公用参数与方法：参数在 App_Startup 中由 App.config 写入
    /// </summary>
    public class Mtd
    {
        #region 系统参数
        /// <summary>
        /// 语言 zh-CN、en-US…
        /// </summary>
        public static string Language { get; set; }
        /// <summary>
        /// 通信模式 【fatek-0  opc-1  mitsubishi-2】
        /// </summary>
        public static string CommType { get; set; }
        /// <summary>
        /// 机台类型
        /// </summary>
        public static int MachineType { get; set; }
        /// <summary>
        /// 称的类型组合，如 "PL"
        /// </summary>
        public static string ScaleType { get; set; }
        /// <summary>
        /// 主称类型
        /// </summary>
        public static string MasterScaleType { get; set; }
        /// <summary>
        /// 副称类型
        /// </summary>
        public static string AssistantScaleType { get; set; }
        public static string BU_Code { get; set; }
        /// <summary>
        /// 线体号
        /// </summary>
        public static string MachineID { get; set; }
        public static bool PackingScaleExist { get; set; }
        public static bool RubberScaleExist { get; set; }
        public static bool MESExist { get; set; }
        public static bool FormulaNeedVerify { get; set; }
        public static bool TransferDataToERP { get; set; }
        public static bool DataCollectionUseMysql { get; set; }
        public static bool UseAutomaticControl { get; set; }
        /// <summary>
        /// "0" 时只有未用过的配方可删除
        /// </summary>
        public static string AllowDeleteFormula { get; set; }
        /// <summary>
        /// 中继罐显示所需的用户等级
        /// </summary>
        public static int LevelOfRelayTankValue { get; set; }
        public static bool UseConstantTempMixing { get; set; }
        public static bool liquidMSection { get; set; }
        /// <summary>
        /// 手动称用：0 密炼机…
        /// </summary>
        public static int HighMixerORBanburyMixer { get; set; }
        /// <summary>
        /// 工单完成度导出目录
        /// </summary>
        public static string ImportPath { get; set; }
        /// <summary>
        /// 是否整合版的数据库
        /// </summary>
        public static bool IntegratedDbMode { get; set; }
        public static bool UseElectValvePosit { get; set; }
        /// <summary>
        /// 电子秤防呆
        /// </summary>
        public static bool FoolProofing { get; set; }
        /// <summary>
        /// The only string setting with a non-null default, "1".
        /// </summary>
        public static string BarcodeCheckingType { get; set; } = "1";
        public static bool MaterialNeedExpDate { get; set; }
        public static int BucketLowGaugeValue { get; set; }
        public static bool UseModbusInterface { get; set; }
        /// <summary>
        /// 高低速密炼机控制
        /// </summary>
        public static bool UseHighMixerControl { get; set; }
        public static bool UseLowMixerControl { get; set; }
        public static int LowMixerBatch { get; set; }
        public static bool isHighMixerSpeed { get; set; }
        /// <summary>
        /// 基础数据是否存电脑
        /// </summary>
        public static bool BasicInfoStoragePC { get; set; }
        /// <summary>
        /// 自动校秤
        /// </summary>
        public static bool isAutoCheckScale { get; set; }
        public static decimal PowderScaleCalibrationWeight { get; set; }
        public static decimal LiquidScaleCalibrationWeight { get; set; }
        public static decimal AutoCheckScaleTolerance { get; set; }
        /// <summary>
        /// 指纹仪功能
        /// </summary>
        public static bool IsUseFinger { get; set; }
        public static bool IsFingerLogin { get; set; }
        public static bool ShowFormulaName { get; set; }
        public static bool ShowPartName { get; set; }
        /// <summary>
        /// 送风机控制地面恒温
        /// </summary>
        public static bool FanSupplySystem { get; set; }
        public static bool LEDboard { get; set; }
        public static string LEDboardIP { get; set; }
        /// <summary>
        /// 小数点显示位数 H-D-L-J
        /// </summary>
        public static int DecimalDigit_H { get; set; } = 2;
        public static int DecimalDigit_D { get; set; } = 2;
        public static int DecimalDigit_L { get; set; } = 2;
        public static int DecimalDigit_J { get; set; } = 2;
        /// <summary>
        /// 当前用户与等级
        /// </summary>
        public static string UserName { get; set; }
        public static int UserLevel { get; set; }
        #endregion

        #region 数据库连接
        /// <summary>
        /// 最近一次 TestDBConn 的结果
        /// </summary>
        public static bool DatabaseConnectionOK { get; set; }

        /// <summary>
        /// 打开 App.config 中 "AMMWS" 连接，测试数据库是否可用
        /// </summary>
        public static void TestDBConn()
        {
            try
            {
                // If App.config has no "AMMWS" entry, the indexer returns null and the property
                // access throws, which lands in the catch and reports false.
                using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["AMMWS"].ConnectionString))
                {
                    conn.Open();
                    // Set only after Open succeeds; the using block closes the connection right
                    // away, so the flag reflects that moment only.
                    DatabaseConnectionOK = true;
                }
            }
            catch (Exception ex)
            {
                DatabaseConnectionOK = false;
                // Failures go to Error_DataBase.log.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DataBase);
            }
        }
        #endregion

        #region 相关方法
        /// <summary>
        /// 日志保留天数
        /// </summary>
        public static int LogKeepDays = 30;

        /// <summary>
        /// 清空日志：删除超过保留天数的日志日期文件夹
        /// </summary>
        public void ClearLogs()
        {
            try
            {
                if (!Directory.Exists(Log.LogPath)) return;
                foreach (string dir in Directory.GetDirectories(Log.LogPath))
                {
                    DateTime day;
                    // Folders whose names are not a yyyyMMdd date are left alone. With LogKeepDays
                    // 30, a folder dated 31 days back is deleted while one exactly 30 days back
                    // stays, since the comparison is strict.
                    if (DateTime.TryParseExact(Path.GetFileName(dir), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out day)
                        && day < DateTime.Today.AddDays(-LogKeepDays))
                    {
                        // Deletes the folder with all its files; an exception here, such as a file
                        // still open, ends the loop and is logged, leaving the remaining folders
                        // for the next call.
                        Directory.Delete(dir, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 是否为数字（整数或小数）
        /// </summary>
        public bool isFloat(string str)
        {
            // The pattern needs digits on both sides of a dot and allows one leading sign: "+3"
            // and "-0.5" pass, "1.", ".5" and "1e5" fail, and null or empty is false.
            return str != null && Regex.IsMatch(str, @"^[+-]?\d+(\.\d+)?$");
        }

        /// <summary>
        /// 是否为大于零的数字
        /// </summary>
        public bool isFloatGreaterThanZero(string str)
        {
            // The parse runs only after isFloat passes and uses the invariant culture, whose dot
            // matches the pattern whatever the machine locale; "0", "0.00" and "-1" give false,
            // "0.01" true.
            return isFloat(str) && decimal.Parse(str, System.Globalization.CultureInfo.InvariantCulture) > 0;
        }

        /// <summary>
        /// 是否为正整数
        /// </summary>
        public bool isPosNum(string str)
        {
            // Needs at least one non-zero digit and allows leading zeros: "007" passes, while "0",
            // "+5" and "" fail.
            return str != null && Regex.IsMatch(str, @"^[0-9]*[1-9][0-9]*$");
        }

        /// <summary>
        /// 只能包含字母、数字、中线和下划线且必须以字母或数字开头
        /// </summary>
        public bool isRegularWords(string str)
        {
            // ASCII letters and digits only, with underscores or hyphens allowed after the first
            // character: "a-b_1" passes, "_a" and "" fail.
            return str != null && Regex.IsMatch(str, @"^[A-Za-z0-9][A-Za-z0-9_-]*$");
        }
        #endregion
    }
}
