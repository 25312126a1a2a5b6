/*
 * Holds process-wide shared state for the weighing and mixing screens as static fields: run state,
 * the machine alarm notifier and its display list, real-time values for three scales, current
 * production info for each line, material, stock, signal-light and mixer notifiers, work-order
 * lists and the auto-calibration list. All of these objects are created once when the class is
 * first touched and are then changed in place, so code that holds a reference keeps seeing the
 * same instance. The static constructor connects MachineAlarm's AddMachineAlarm event to a
 * handler. The handler builds an AlarmModel, fills in the work order and batch from the notifier
 * that matches the scale type, and hands it to B_MainForm. ListAlarmChange rebuilds the alarm
 * display list from MachineAlarm.ErrorMassage on the UI dispatcher. DisposematerialNotify resets
 * the three batching material slots, and AutoCalibrateScaleModelInLoad resets the calibration
 * entries. lockClass provides a single shared lock object.
 */
using System;
using System.Collections.ObjectModel;
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using CustomControl;

namespace AutoWeighingSystem.Business.Common.SystemClass
{
    /// <summary>
    /// Every member is static, so all screens and services that use RealTimeValue read and write
    /// the same objects. Replacing a field with a new object, rather than changing its properties,
    /// cuts off anything still holding the old one, including the alarm subscription made in the
    /// static constructor.
    /// </summary>
    public class RealTimeValue
    {
        #region 运行状态

        /// <summary>
        /// 运行状态
        /// </summary>
        public static SRunEnum RunState = SRunEnum.Empty;

        #endregion

        #region 设备报警
        /// <summary>
        /// 设备报警
        /// </summary>
        public static AlarmNotify MachineAlarm = new AlarmNotify();

        /// <summary>
        /// 异常修复
        /// </summary>
        public static AbnormalRepairNotify AbnormalRepairNotify = new AbnormalRepairNotify();
        

        /// <summary>
        /// 设备报警ListView
        /// </summary>
        public static ObservableCollection<AlarmNotify> 
            listMachineAlarmNotifys = new ObservableCollection<AlarmNotify>();
      
        #endregion
       
        #region 实时值

        /// <summary>
        /// 主秤实时值
        /// </summary>
        public static ScaleRealTimeNotify HostRealTimeValue = new ScaleRealTimeNotify();

        /// <summary>
        /// 副秤实时值
        /// </summary>
        public static ScaleRealTimeNotify DeputyRealTimeValue = new ScaleRealTimeNotify();

        /// <summary>
        /// 液体秤实时值
        /// </summary>
        public static ScaleRealTimeNotify LiquidRealTimeValue = new ScaleRealTimeNotify();

        #endregion
        
        #region 炼胶当前生产信息

        /// <summary>
        /// 炼胶当前生产信息
        /// </summary>
        public static CurrentProductionNotify currentProductionNotify = new CurrentProductionNotify();
        #endregion

        #region 混炼胶当前生产信息
        /// <summary>
        /// 混炼胶当前生产信息
        /// </summary>
        public static CurrentRubberNotify currentRubberNotify = new CurrentRubberNotify();
        #endregion

        #region 混炼的

        /// <summary>
        /// 混炼物料1
        /// </summary>
        public static ObservableCollection<MaterialNotify> listRubberMaterialNotifys = new ObservableCollection<MaterialNotify>();

        /// <summary>
        ///配料物料1
        /// </summary>
        public static MaterialNotify materialNotify1 = new MaterialNotify();

        /// <summary>
        ///配料物料2
        /// </summary>
        public static MaterialNotify materialNotify2 = new MaterialNotify();

        /// <summary>
        ///配料物料3
        /// </summary>
        public static MaterialNotify materialNotify3 = new MaterialNotify();

        #endregion

        #region 炼胶的
        /// <summary>
        /// 炼胶物料
        /// </summary>
        public static ObservableCollection<MaterialNotify> listScaleMaterialNotifys = new ObservableCollection<MaterialNotify>();

        /// <summary>
        /// 炼胶的自动程序状态通知类
        /// </summary>
        public static AutoNotify autoNotify =new AutoNotify();
        #endregion

        #region 混炼的

        /// <summary>
        /// 混炼的自动程序状态通知类
        /// </summary>
        public static AutoNotify autoRubberNotify = new AutoNotify();
        #endregion

        #region 炼胶

        /// <summary>
        /// 炼胶机状态
        /// </summary>
        public static WorkOrderProcessNotify workOrderProcessNotify1 = new WorkOrderProcessNotify();
        
        /// <summary>
        /// 炼胶机状态
        /// </summary>
        public static WorkOrderProcessNotify workOrderProcessNotify2 = new WorkOrderProcessNotify();
        
        /// <summary>
        /// 炼胶机状态
        /// </summary>
        public static WorkOrderProcessNotify workOrderProcessNotify3 = new WorkOrderProcessNotify();
        
        /// <summary>
        /// 炼胶机工序
        /// </summary>
        public static ProcessNotify processNotify = new ProcessNotify();
        /// <summary>
        /// 低速炼胶机工序
        /// </summary>
        public static ProcessNotify processLowNotify = new ProcessNotify();
        /// <summary>
        /// 炼胶时的工序
        /// </summary>
        public static ObservableCollection<WorkOrderProcessNotify> listWorkOrderProcessNotifys = new ObservableCollection<WorkOrderProcessNotify>();
        #endregion
                              
        #region 称量的当前生产信息

        /// <summary>
        /// 称量的当前生产信息
        /// </summary>
        public static CurrentMeteringNotify currentMeteringNotify = new CurrentMeteringNotify();
        #endregion
                          
        #region 料仓信息

        /// <summary>
        /// 物料料仓信息
        /// </summary>
        public static MaterialStockNotify materialStockNotify = new MaterialStockNotify();

        /// <summary>
        /// 胶料料仓信息
        /// </summary>
        public static  ObservableCollection<BucketStockNotify> listBucketStockNotifys =new ObservableCollection<BucketStockNotify>();
        
        #endregion
      
        #region 信号灯
        /// <summary>
        /// 信号灯状态
        /// </summary>
        public static LightsNotify lightsNotify = new LightsNotify();
        #endregion
 
        #region 密炼机
        /// <summary>
        /// 密炼机状态
        /// </summary>
        public static MixerStateNotify mixerStateNotify = new MixerStateNotify();

        /// <summary>
        /// 密炼机实时状态参数
        /// </summary>
        public static MixerRealTimeParameterNotify mixerRealTimeParameterNotify = new MixerRealTimeParameterNotify();
        #endregion
        
        #region 系统参数状态
        /// <summary>
        /// 系统参数
        /// </summary>
        public static SystemParametersNotify systemParametersNotify = new SystemParametersNotify();
        #endregion

        #region 密炼机系统参数状态
        /// <summary>
        /// 密炼机1仓参数
        /// </summary>
        public static SystemParametersNotify MixerParametersNotify = new SystemParametersNotify();
        #endregion
        
        #region 密炼机2仓
        /// <summary>
        /// 密炼机2仓系统参数
        /// </summary>
        public static SystemParametersNotify HMixerParametersNotify = new SystemParametersNotify();
        #endregion

        #region 开炼机

        /// <summary>
        /// 开炼机系统参数
        /// </summary>
        public static SystemParametersNotify LMixerParametersNotify = new SystemParametersNotify();
        #endregion
        
        /// <summary>
        /// 一键开关机运行状态
        /// </summary>
        public static RunningState runningState = RunningState.Error;

        #region 生产指令列表
        /// <summary>
        /// 生产指令列表
        /// </summary>
        public static ObservableCollection<WorkOrderNotify> 
            listWorkOrderNotifys = new ObservableCollection<WorkOrderNotify>();
        
        /// <summary>
        /// 生产指令列表
        /// </summary>
        public static ObservableCollection<WindowClass.WorkOrderNotify>
            listWinClassWorkOrderNotifys = new ObservableCollection<WindowClass.WorkOrderNotify>();

        #endregion

        #region 自动校秤称重实时值
        /// <summary>
        /// 自动校秤称重实时值
        /// </summary>
        public static ObservableCollection<AutoCalibrateScaleModel> 
            listAutoCalibrateScaleModel = new ObservableCollection<AutoCalibrateScaleModel>();
        /// <summary>
        /// 自动校秤称重实时值前置处理
        /// </summary>
        public static void AutoCalibrateScaleModelInLoad()
        {
            // Resets every auto-calibration entry before calibration data is loaded; an empty list
            // leaves nothing to do.
            try
            {
                // The field is initialised at declaration but is public and assignable, so a null
                // value is skipped here instead of throwing.
                if (listAutoCalibrateScaleModel != null)
                {
                    foreach (var item in listAutoCalibrateScaleModel)
                    {
                        // Entries are changed in place and the collection is not cleared, so its
                        // count and order stay the same; each entry ends with a zero reading and
                        // the DisabledCalibrate state.
                        item.CalibrateRealValue = 0;
                        item.CalibrateState = CalibrateStateEnum.DisabledCalibrate;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 第二个密炼机操作变量

        /// <summary>
        /// 当前生产信息类
        /// </summary>
        public static CurrentProductionNotify currentProductionNotifyA =
            new CurrentProductionNotify();
        /// <summary>
        /// 当前生产信息类
        /// </summary>
        public static CurrentProductionNotify currentProductionNotifyB =
            new CurrentProductionNotify();
        #endregion

        #region 报警事件

        /// <summary>
        /// Runs once, before the first use of any static member, so the handler is attached exactly
        /// once to the MachineAlarm instance created above. If MachineAlarm is later assigned a new
        /// AlarmNotify, that new object has no handler attached.
        /// </summary>
        static RealTimeValue()
        {
            MachineAlarm.AddMachineAlarm += MachineAlarm_AddMachineAlarm;
        }
        /// <summary>
        /// Receives each alarm raised through MachineAlarm. ScaleType becomes the alarm group, and
        /// AlarmMessage is used both as the alarm code and as the key of the localized text
        /// resource.
        /// </summary>
        private static void MachineAlarm_AddMachineAlarm(string ScaleType, string AlarmMessage)
        {

            try
            {
                AlarmModel alarm =new AlarmModel();
                alarm.AlarmGroup = ScaleType;
                alarm.AlarmCode = AlarmMessage;
                // FindResource throws when the key is not found in the application resources; the
                // catch below then logs the error and the alarm is not passed on.
                alarm.AlarmMsg = App.Current.FindResource(AlarmMessage).ToString();
                alarm.WorkOrderNo = currentProductionNotify.WorkOrderNo;
                alarm.Batch = currentProductionNotify.CurrentBatch;
                // Chooses which notifier supplies the work order and batch, based on the scale
                // type string. "1", "2" and "3" read currentProductionNotify. "0" reads
                // currentRubberNotify and uses its CurrentRubberBatch. "10" and "20" read
                // processNotify, and "30" reads processLowNotify. Any other value, such as "5",
                // gets an empty work order and batch 0.
                switch (ScaleType)
                {
                    case "1":
                    case "2":
                    case "3":
                        alarm.WorkOrderNo = currentProductionNotify.WorkOrderNo;
                        alarm.Batch = currentProductionNotify.CurrentBatch;
                        break;
                    case "0":
                        alarm.WorkOrderNo = currentRubberNotify.WorkOrderNo;
                        alarm.Batch = currentRubberNotify.CurrentRubberBatch;
                        break;
                    case "10":
                        alarm.WorkOrderNo = processNotify.WorkOrderNo;
                        alarm.Batch = processNotify.CurrentBatch;
                        break;
                    case "20":
                        alarm.WorkOrderNo = processNotify.WorkOrderNo;
                        alarm.Batch = processNotify.CurrentBatch;
                        break;
                    case "30":
                        alarm.WorkOrderNo = processLowNotify.WorkOrderNo;
                        alarm.Batch = processLowNotify.CurrentBatch;
                        break;
                    default:
                        alarm.WorkOrderNo = "";
                        alarm.Batch = 0;
                        break;
                }

                // A new B_MainForm is created for each alarm, and the filled model is handed to
                // its AddAlarmMsg.
                new B_MainForm().AddAlarmMsg(alarm);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing resource lookup or save does
                // not propagate back to whatever raised AddMachineAlarm.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E);
            }
        }

        #endregion

        /// <summary>
        /// 销毁物料信息
        /// </summary>
        public static void DisposematerialNotify()
        {
            // Blanks the text fields of materialNotify1, materialNotify2 and materialNotify3 and
            // sets their MeteringState to 0. The same objects are kept rather than replaced, so
            // existing references to these slots see the cleared values.
            try
            {
                RealTimeValue.materialNotify1.MaterialNo = string.Empty;
                RealTimeValue.materialNotify1.MaterialName = string.Empty;
                RealTimeValue.materialNotify1.PlanValue = string.Empty;
                RealTimeValue.materialNotify1.ActualValue = string.Empty;
                RealTimeValue.materialNotify1.MeteringState = 0;
                RealTimeValue.materialNotify1.Barcode = string.Empty;

                RealTimeValue.materialNotify2.MaterialNo = string.Empty;
                RealTimeValue.materialNotify2.MaterialName = string.Empty;
                RealTimeValue.materialNotify2.PlanValue = string.Empty;
                RealTimeValue.materialNotify2.ActualValue = string.Empty;
                RealTimeValue.materialNotify2.MeteringState = 0;
                RealTimeValue.materialNotify2.Barcode = string.Empty;
                RealTimeValue.materialNotify3.MaterialNo = string.Empty;
                RealTimeValue.materialNotify3.MaterialName = string.Empty;
                RealTimeValue.materialNotify3.PlanValue = string.Empty;
                RealTimeValue.materialNotify3.ActualValue = string.Empty;
                RealTimeValue.materialNotify3.MeteringState = 0;
                RealTimeValue.materialNotify3.Barcode = string.Empty;
            }
            catch 
            {
                
                // A bare throw passes the exception on to the caller with its original stack
                // trace.
                throw;
            }
        }


        /// <summary>
        /// Rebuilds listMachineAlarmNotifys from the comma-separated text in
        /// MachineAlarm.ErrorMassage, creating one AlarmNotify per piece.
        /// </summary>
        public static void ListAlarmChange()
        {
            try
            {
                // BeginInvoke only queues the work on the application dispatcher and returns at
                // once. The list is rebuilt later on the dispatcher thread, and exceptions thrown
                // there never reach the outer catch, so the lambda has its own.
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clearing first makes the list match the current text exactly; a message
                        // that appears twice in the text produces two entries.
                        listMachineAlarmNotifys.Clear();
                        // For example, "A,B" gives two entries and an empty string gives one entry
                        // with empty text. A null ErrorMassage throws here after the clear, so the
                        // list stays empty and the error is logged.
                        string[] listAlarm = MachineAlarm.ErrorMassage.Split(',');
                        foreach (string alarmText in listAlarm)
                        {
                            AlarmNotify alarm = new AlarmNotify();
                            // The alarm number is looked up in reverse from the displayed language
                            // text, using a new B_WordBank for each entry.
                            alarm.AlarmNo = new B_WordBank().GetWordCodeByLanguageText(alarmText);
                            alarm.AlarmMassage = alarmText;
                            listMachineAlarmNotifys.Add(alarm);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs failures that happen inside the queued rebuild; entries added
                        // before the failure stay in the list.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.E);
                    }
                }));
                
            }
            catch (Exception ex)
            {
                // Only covers queuing the work, such as reaching App.Current.Dispatcher, not the
                // rebuild itself.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E);
            }
        }
    }

    /// <summary>
    /// A single object instance shared by the whole process; any code that locks on
    /// lockClass.lockres excludes every other block that locks on the same object.
    /// </summary>
    public static class lockClass
    {
        public static object lockres = new object();
    }
}
