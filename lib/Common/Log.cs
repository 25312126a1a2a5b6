/*
 * Appends timestamped text entries to per-category files under a date-named folder, through one
 * lazily created shared instance. WriteErrorLog formats an exception chain and WriteReadmeLog
 * formats a list; both hand the text to Write, which chooses the file from the category name. One
 * lock object guards both instance creation and every append, so entries from different threads in
 * this process do not interleave. Failures inside Write are swallowed, so callers never see an
 * exception from logging.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// 日志类：错误日志与说明日志写到程序目录下的 Log\yyyyMMdd\ 文件夹
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 日志类别，每一类写到各自的文件
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// The member name itself becomes part of the file name through ToString, so each
            /// member gets its own file; on a case-insensitive file system such as the Windows
            /// default, members that differ only in case, like Error and ERROR, share one file.
            /// </summary>
            Readme, Error, ERROR, 顯示, Exception, FileAndDBOnly, DEBUG, 常规,
            OnlyFileType, MIX, Process, NORMAL, 自动生产, 异常, 双称LogType, WITHALL,
            Info, Local, 异常内容, System, Run, Instance, 错误, 顺控程序,
            FileAndUpload, COMMON_ERROR, 异常日志, 文件, AUTORUN, Machine_Info, 配方讯息表, PLCCommLog,
            SerialPort, 接受, 系统参数改变, 系统ERROR, 下料LogType, DEVICE, ManualAutomatic, SCALE,
            IO, Flow, 运行记录, 实时数据过程, FeedingLog, ProcessCheckingSteel, DetaiFileReadme, COMMON,
            MachineAction, 流程, AWS, WeighingReadme, Communicat, WritePlc, DBLog, Recorder,
            MyError, PLCLog, 校称记, PLC, RUNNING, 动作系统日志, MachineEroor, Event,
            实时数据, 物料误差PLC日志, 工序LogType, ProcessWrite, PROCESS, 密炼工艺, DeviceCommand, DataBaseLog,
            Recordings_argumentation, AutoWeighingSystem_App, SystemError, NormalServicesError, SYS, MainWindow, WPF, Message,
            Main, BIZ, INFO, BLL, Ext, SYSTEM, MixerLog, WeighingRecordBLLErrorError,
            Database, 数据库, Normal, Info_critico, 其它, NONE, 程式日志, START_STOP,
            MachineTestLog, Parsing, Warning, OnlyDBType, MONITOR, E抽粉風扇控制, ReadmeLog, WriteTestDataLog,
            ProcessExecResultSteel, 警报信息, WorkOrder, OperationLog, DATABASE, SpectatorsScreen, ALARM, Permissions,
            RunLog, HardwareLog, Break, 实时, Device, operation, ErrorLog, FormulaAddLogs,
            DataProcessing, MainEroor, DataBase, 数据库操作记录, WriteDataBaseLog, 服务, Dispose, CrucialProcessValue,
            OPERATE, Monitor, 启动, 程序, Operation, ControlSystem, OPCInvokeMethod, OP_Reset,
            MachineControl, system, 错误日志, DATA_BASE_ERROR, 工厂模式, 工单状态LogType, WriteSQLExceptionLog, 异常系统日志,
            E, 錯誤, Modbus, Problem, DispensingExecption, IOLog, 电控和设备, DataAccess,
            ConsolePrint, LOGIN, VIEWMODEL, PackingScale, MachineReset, ModbusMaster, Serial, CheckLog,
            TurnTable, All, MachineStatus, 参数修改记录, ManualOperate, Exp, ServerException, ProductionInfo,
            DEVICE_SERVICE, SIGNAL, 采集, Express, Elegram, PARAMETER, OPERATION, Master,
            DeviceError, mission, SystemLog, 上辅机工单排程刷新时, 工单排程时, 系统Reset时, 密炼机Reset时, DataControl,
            Machine, OP_DataGrid_WorkOrderScheduleList, ProductionRecord, SystemMalfunction, OPC_Interface, StackTrace, PrintReportError, ProgramError,
            Hardware, Task, BaseInfo, FileProcess, Init, InformationWrite, DataBaseError, Business,
            表结构异常日志, PLCCONTROLLOG, AlarmLog, DatabaseLog, ConsoleAndFile, UI, RefreshWO, WorkOrderSchedule,
            DataUploadToMixer, Test, FILE, WEIGHING, Nlog, COMMON_ERROR_F, DetailedException, Formula,
            FATAL, 页面错误, Log_System_Error, DataBaseOperation, Frm, 事件, 业务层, Bus,
            Abr, H处理, ProcessLog, 胶料过程, ComNotWriteLog, Publish, Abnormal, ProductLog,
            WriteDiscDataLog, AWSAdvExceptionSteel, ScaleDetail, Custom, SQLException, WindowsForm, 胶料称量状态, 通訊,
            數據庫, Weighing, OPC
        }

        private static Log ins;
        /// <summary>
        /// Shared by GetIns and Write, so a GetIns call made while another thread is appending
        /// waits for that append to finish.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// 日志根目录
        /// </summary>
        public static string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// 取得日志实例
        /// </summary>
        public static Log GetIns()
        {
            lock (lockObj)
            {
                if (ins == null)
                    ins = new Log();
                return ins;
            }
        }

        /// <summary>
        /// 写错误日志：Error_类别.log
        /// </summary>
        public void WriteErrorLog(Exception ex, LogType logType = LogType.Error)
        {
            StringBuilder sb = new StringBuilder();
            // Walks from the outer exception inward, so a wrapped error is logged as two blocks,
            // outer first; a null ex writes an entry with only the timestamp.
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                // StackTrace is null for an exception object that was never thrown, so only its
                // type and message appear.
                if (e.StackTrace != null)
                    sb.AppendLine(e.StackTrace);
            }
            // For example LogType.DataBase goes to Error_DataBase.log.
            Write("Error_" + logType, sb.ToString());
        }

        /// <summary>
        /// 写说明日志：类别[_秤别].log，每个元素一行
        /// </summary>
        public void WriteReadmeLog(IList list, LogType logType = LogType.Readme, string ScaleType = "")
        {
            StringBuilder sb = new StringBuilder();
            // A null list is allowed and writes only the timestamp line; a null item becomes an
            // empty line.
            if (list != null)
            {
                foreach (object item in list)
                    sb.AppendLine(Convert.ToString(item));
            }
            // With ScaleType "P" and the default category the file is Readme_P.log; a null or
            // empty ScaleType gives Readme.log.
            Write(string.IsNullOrEmpty(ScaleType) ? logType.ToString() : logType + "_" + ScaleType, sb.ToString());
        }

        private void Write(string fileName, string text)
        {
            try
            {
                lock (lockObj)
                {
                    // The folder is named from the local date on each call, so writes after
                    // midnight start a new folder; Mtd.ClearLogs parses this yyyyMMdd name to
                    // decide what to delete.
                    string dir = Path.Combine(LogPath, DateTime.Now.ToString("yyyyMMdd"));
                    Directory.CreateDirectory(dir);
                    // Each entry is a millisecond timestamp line followed by the text, appended as
                    // UTF-8, with the file opened and closed on every call.
                    File.AppendAllText(Path.Combine(dir, fileName + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + Environment.NewLine + text, Encoding.UTF8);
                }
            }
            catch
            {
                // 日志写入失败不影响程序运行
            }
        }
    }
}
