/*
 * Four classes hold live state for data binding: mixer signal flags, the current work order's
 * process steps and batch counters, live scale readings, and a work-order row. Each class
 * implements INotifyPropertyChanged by hand. MixerStateNotify, ProcessNotify and WorkOrderNotify
 * raise PropertyChanged on every set, while ScaleRealTimeNotify raises it only when the value
 * actually changes. ProcessNotify keeps a step cache, listWorkOrderProcessDetails, and copies up
 * to three Waiting or Low steps into three fixed display slots; its clear methods reset step
 * states and then refresh those slots. The Dispose methods of ProcessNotify, ScaleRealTimeNotify
 * and WorkOrderNotify set fields back to default values and free nothing, so an instance can be
 * filled again after Dispose.
 */
using ELBELOR.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ELBELOR.Model;
using AutoWeighingSystem.Business.Common;
using System.Windows;

namespace AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 密炼机采集状态
    /// </summary>
    public class MixerStateNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with the property's name by every setter below, even when the new value equals
        /// the old one, so each write, repeats included, reaches subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the call does nothing. The string passed must match the property
        /// name exactly, because listeners match on that name.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// All flags start false, so until the first write every signal reads as off.
        /// </summary>
        private bool _FeedingDoorOpenEnough = false;
        public bool FeedingDoorOpenEnough
        {
            get { return _FeedingDoorOpenEnough; }
            set { _FeedingDoorOpenEnough = value; OnPropertyChanged("FeedingDoorOpenEnough"); }
        }
        private bool _PinSwitch = false;
        public bool PinSwitch
        {
            get { return _PinSwitch; }
            set { _PinSwitch = value; OnPropertyChanged("PinSwitch"); }
        }

        private bool _FeedingDoorCloseEnough = false;
        public bool FeedingDoorCloseEnough
        {
            get { return _FeedingDoorCloseEnough; }
            set { _FeedingDoorCloseEnough = value; OnPropertyChanged("FeedingDoorCloseEnough"); }
        }
        private bool _TopRamUpEnough = false;
        public bool TopRamUpEnough
        {
            get { return _TopRamUpEnough; }
            set { _TopRamUpEnough = value; OnPropertyChanged("TopRamUpEnough"); }
        }

        private bool _TopRamMiddleEnough = false;
        public bool TopRamMiddleEnough
        {
            get { return _TopRamMiddleEnough; }
            set { _TopRamMiddleEnough = value; OnPropertyChanged("TopRamMiddleEnough"); }
        }
        private bool _OpenDischargeDoorEnough = false;
        public bool OpenDischargeDoorEnough
        {
            get { return _OpenDischargeDoorEnough; }
            set { _OpenDischargeDoorEnough = value; OnPropertyChanged("OpenDischargeDoorEnough"); }
        }
        private bool _CloseDischargeDoorEnough = false;
        public bool CloseDischargeDoorEnough
        {
            get { return _CloseDischargeDoorEnough; }
            set { _CloseDischargeDoorEnough = value; OnPropertyChanged("CloseDischargeDoorEnough"); }
        }
        private bool _MixerControlMode = false;
        public bool MixerControlMode
        {
            get { return _MixerControlMode; }
            set { _MixerControlMode = value; OnPropertyChanged("MixerControlMode"); }
        }
        private bool _DischargeDoorLockEnough = false;
        public bool DischargeDoorLockEnough
        {
            get { return _DischargeDoorLockEnough; }
            set { _DischargeDoorLockEnough = value; OnPropertyChanged("DischargeDoorLockEnough"); }
        }

        private bool _DischargeDoorUnLockEnough = false;
        public bool DischargeDoorUnLockEnough
        {
            get { return _DischargeDoorUnLockEnough; }
            set { _DischargeDoorUnLockEnough = value; OnPropertyChanged("DischargeDoorUnLockEnough"); }
        }
        private bool _HostMotorStop = false;
        public bool HostMotorStop
        {
            get { return _HostMotorStop; }
            set { _HostMotorStop = value; OnPropertyChanged("HostMotorStop"); }
        }
        private bool _HostMotorRun = false;
        public bool HostMotorRun
        {
            get { return _HostMotorRun; }
            set { _HostMotorRun = value; OnPropertyChanged("HostMotorRun"); }
        }
        private bool _MixerPause = false;
        public bool MixerPause
        {
            get { return _MixerPause; }
            set { _MixerPause = value; OnPropertyChanged("MixerPause"); }
        }
        /// <summary>
        /// The plain-named flags such as FeedingDoorOpen are stored separately from their ...Enough
        /// counterparts. Nothing in this class ties one to the other, so each must be written on
        /// its own.
        /// </summary>
        private bool _FeedingDoorOpen = false;
        public bool FeedingDoorOpen
        {
            get { return _FeedingDoorOpen; }
            set { _FeedingDoorOpen = value; OnPropertyChanged("FeedingDoorOpen"); }
        }
        private bool _FeedingDoorClose = false;
        public bool FeedingDoorClose
        {
            get { return _FeedingDoorClose; }
            set { _FeedingDoorClose = value; OnPropertyChanged("FeedingDoorClose"); }
        }
        private bool _TopRamUp = false;
        public bool TopRamUp
        {
            get { return _TopRamUp; }
            set { _TopRamUp = value; OnPropertyChanged("TopRamUp"); }
        }
        private bool _TopRamDown = false;
        public bool TopRamDown
        {
            get { return _TopRamDown; }
            set { _TopRamDown = value; OnPropertyChanged("TopRamDown"); }
        }
        private bool _OpenDischargeDoor = false;
        public bool OpenDischargeDoor
        {
            get { return _OpenDischargeDoor; }
            set { _OpenDischargeDoor = value; OnPropertyChanged("OpenDischargeDoor"); }
        }
        private bool _CloseDischargeDoor = false;
        public bool CloseDischargeDoor
        {
            get { return _CloseDischargeDoor; }
            set { _CloseDischargeDoor = value; OnPropertyChanged("CloseDischargeDoor"); }
        }
        private bool _DischargeDoorLock = false;
        public bool DischargeDoorLock
        {
            get { return _DischargeDoorLock; }
            set { _DischargeDoorLock = value; OnPropertyChanged("DischargeDoorLock"); }
        }

        private bool _DischargeDoorUnLock = false;
        public bool DischargeDoorUnLock
        {
            get { return _DischargeDoorUnLock; }
            set { _DischargeDoorUnLock = value; OnPropertyChanged("DischargeDoorUnLock"); }
        }

        private bool _ReverseOrFallen = false;
        public bool ReverseOrFallen
        {
            get { return _ReverseOrFallen; }
            set { _ReverseOrFallen = value; OnPropertyChanged("ReverseOrFallen"); }
        }

        private bool _HighMixerRunning = false;
        public bool HighMixerRunning
        {
            get { return _HighMixerRunning; }
            set { _HighMixerRunning = value; OnPropertyChanged("HighMixerRunning"); }
        }

        private bool _LowMixerRunning = false;
        public bool LowMixerRunning
        {
            get { return _LowMixerRunning; }
            set { _LowMixerRunning = value; OnPropertyChanged("LowMixerRunning"); }
        }

        private bool _HighMixerHighSpeed = false;
        public bool HighMixerHighSpeed
        {
            get { return _HighMixerHighSpeed; }
            set { _HighMixerHighSpeed = value; OnPropertyChanged("HighMixerHighSpeed"); }
        }

        private bool _HighMixerPause = false;
        public bool HighMixerPause
        {
            get { return _HighMixerPause; }
            set { _HighMixerPause = value; OnPropertyChanged("HighMixerPause"); }
        }

        private bool _LowMixerPause = false;
        public bool LowMixerPause
        {
            get { return _LowMixerPause; }
            set { _LowMixerPause = value; OnPropertyChanged("LowMixerPause"); }
        }

        /// <summary>
        /// The flags prefixed H and L are independent values as well. This class derives none of
        /// them from the unprefixed flags above.
        /// </summary>
        private bool _HMixerFeedingDoorOpenEnough = false;
        public bool HMixerFeedingDoorOpenEnough
        {
            get { return _HMixerFeedingDoorOpenEnough; }
            set { _HMixerFeedingDoorOpenEnough = value; OnPropertyChanged("HMixerFeedingDoorOpenEnough"); }
        }

        private bool _HMixerFeedingDoorCloseEnough = false;
        public bool HMixerFeedingDoorCloseEnough
        {
            get { return _HMixerFeedingDoorCloseEnough; }
            set { _HMixerFeedingDoorCloseEnough = value; OnPropertyChanged("HMixerFeedingDoorCloseEnough"); }
        }

        private bool _HDischargeDoorOpenEnough = false;
        public bool HDischargeDoorOpenEnough
        {
            get { return _HDischargeDoorOpenEnough; }
            set { _HDischargeDoorOpenEnough = value; OnPropertyChanged("HDischargeDoorOpenEnough"); }
        }

        private bool _HDischargeDoorCloseEnough = false;
        public bool HDischargeDoorCloseEnough
        {
            get { return _HDischargeDoorCloseEnough; }
            set { _HDischargeDoorCloseEnough = value; OnPropertyChanged("HDischargeDoorCloseEnough"); }
        }

        private bool _LDischargeDoorOpenEnough = false;
        public bool LDischargeDoorOpenEnough
        {
            get { return _LDischargeDoorOpenEnough; }
            set { _LDischargeDoorOpenEnough = value; OnPropertyChanged("LDischargeDoorOpenEnough"); }
        }

        private bool _LDischargeDoorCloseEnough = false;
        public bool LDischargeDoorCloseEnough
        {
            get { return _LDischargeDoorCloseEnough; }
            set { _LDischargeDoorCloseEnough = value; OnPropertyChanged("LDischargeDoorCloseEnough"); }
        }

        private bool _HighLowMixerDischarge = false;
        public bool HighLowMixerDischarge
        {
            get { return _HighLowMixerDischarge; }
            set { _HighLowMixerDischarge = value; OnPropertyChanged("HighLowMixerDischarge"); }
        }

        private bool _HandFeedingComplete = false;
        public bool HandFeedingComplete
        {
            get { return _HandFeedingComplete; }
            set { _HandFeedingComplete = value; OnPropertyChanged("HandFeedingComplete"); }
        }

        private bool _HHostMotorRun = false;
        public bool HHostMotorRun
        {
            get { return _HHostMotorRun; }
            set { _HHostMotorRun = value; OnPropertyChanged("HHostMotorRun"); }
        }

        private bool _LHostMotorRun = false;
        public bool LHostMotorRun
        {
            get { return _LHostMotorRun; }
            set { _LHostMotorRun = value; OnPropertyChanged("LHostMotorRun"); }
        }
        /// <summary>
        /// Set like the others, with no side effect. The HighDischargeReady step state used by
        /// ProcessNotify is a separate value, and this class does not link the two.
        /// </summary>
        private bool _HighDischargeReady = false;
        public bool HighDischargeReady
        {
            get { return _HighDischargeReady; }
            set { _HighDischargeReady = value; OnPropertyChanged("HighDischargeReady"); }
        }
    }
    /// <summary>
    /// 当前密炼机工艺的结构体
    /// </summary>
    public class ProcessNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised only by the wrapped properties, on every write. The public bool fields below and
        /// the auto-properties isComplete and BU_Code raise nothing, so a binding to them is never
        /// told of changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// WorkOrderNo starts as an empty string, but Dispose sets it to null, so readers must
        /// handle both.
        /// </summary>
        private String _WorkOrderNo = "";
        private String _FormulaNo = "";
        private int _CurrentBatch = 0;
        private int _Batch = 0;
        private int _FinishBatch = 0;
        private int _BatchTime = 0;
        private int _MixedTime = 0;
        /// <summary>
        /// These are plain public fields, not properties. Writes to them raise no PropertyChanged,
        /// so a binding will not see their changes.
        /// </summary>
        public Boolean ProcessRun = false;
        public bool isProcessEnd = false;
        /// <summary>
        /// Starts true, unlike the flags around it, yet Dispose sets it to false. A fresh instance
        /// and a disposed one therefore differ here.
        /// </summary>
        public bool isDischargeProcessEnd = true;
        public bool isLastProcess = false;
        public bool isSectionProcesRun = false;
        public bool isSectionMixingProcesRun = false;
        public bool isSectionMixingSliceProcesRun = false;
        public bool isSectionCoolingProcesRun = false;
        /// <summary>
        /// Creates the three display slots up front, so UpdateShowProcess, UpdateShowHighProcess
        /// and Dispose can call Dispose on them without null checks. Replacing a slot later through
        /// its setter raises no notification.
        /// </summary>
        public ProcessNotify()
        {
            workOrderProcessNotify1 = new WorkOrderProcessNotify();
            workOrderProcessNotify2 = new WorkOrderProcessNotify();
            workOrderProcessNotify3 = new WorkOrderProcessNotify();
        }
        public String WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }
        public String FormulaNo
        {
            get { return _FormulaNo; }
            set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
        }
        /// <summary>
        /// CurrentBatch, Batch and FinishBatch are stored as given. No check keeps CurrentBatch or
        /// FinishBatch within Batch.
        /// </summary>
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { _CurrentBatch = value; OnPropertyChanged("CurrentBatch"); }
        }
        public int Batch
        {
            get { return _Batch; }
            set { _Batch = value; OnPropertyChanged("Batch"); }
        }
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { _FinishBatch = value; OnPropertyChanged("FinishBatch"); }
        }
        /// <summary>
        /// BatchTime and MixedTime are plain ints with no unit or range enforced here, and Dispose
        /// leaves both unchanged.
        /// </summary>
        public int BatchTime
        {
            get { return _BatchTime; }
            set { _BatchTime = value; OnPropertyChanged("BatchTime"); }
        }
        public int MixedTime
        {
            get { return _MixedTime; }
            set { _MixedTime = value; OnPropertyChanged("MixedTime"); }
        }
        /// <summary>
        /// 全部工序是否执行完
        /// </summary>
        public Boolean isComplete { get; set; }
        /// <summary>
        /// 部门编码
        /// </summary>
        public String BU_Code { get; set; }
        /// <summary>
        /// 首个投入的物料的工序
        /// </summary>
        public WorkOrderProcessNotify FirstProcess = new WorkOrderProcessNotify();

        /// <summary>
        /// LastProcess and CurrentProcess are plain fields created per instance. Dispose resets
        /// CurrentProcess only and leaves FirstProcess and LastProcess as they were.
        /// </summary>
        public WorkOrderProcessNotify LastProcess = new WorkOrderProcessNotify();

        public WorkOrderProcessNotify CurrentProcess = new WorkOrderProcessNotify();
        /// <summary>
        /// 当前工作单的工序缓存
        /// </summary>
        public List<WorkOrderProcessNotify> listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();

        /// <summary>
        /// 显示的工序1
        /// </summary>
        public WorkOrderProcessNotify workOrderProcessNotify1 { get; set; }

        /// <summary>
        /// 显示的工序2
        /// </summary>
        public WorkOrderProcessNotify workOrderProcessNotify2 { get; set; }

        /// <summary>
        /// 显示的工序3
        /// </summary>
        public WorkOrderProcessNotify workOrderProcessNotify3 { get; set; }


        /// <summary>
        /// 缓存中刷新显示的工序
        /// </summary>
        public void UpdateShowProcess()
        {
            // i is the 1-based slot number for the next matching step. When more than three steps
            // match, i keeps growing past 3 and the switch ignores those steps, so only the first
            // three Waiting or Low steps in list order are shown.
            int i = 1;

            // Each slot is disposed before refilling. A slot that gets no matching step below is
            // left in whatever state Dispose puts it.
            workOrderProcessNotify1.Dispose();
            workOrderProcessNotify2.Dispose();
            workOrderProcessNotify3.Dispose();
            // Filters by state only and keeps list order. Example: for steps in states Working,
            // Waiting, Low, Waiting, Waiting, slot 1 gets the second step's message, slot 2 the
            // third, slot 3 the fourth, and the fifth is not shown.
            foreach (WorkOrderProcessNotify process in listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Waiting || ps.ProcessState == ProcessState.Low))
            {
                switch (i)
                {
                    case 1:
                        // Sort is set to the slot number, not copied from the source step, so
                        // filled slots read 1, 2, 3 in order.
                        workOrderProcessNotify1.Sort = 1;
                        workOrderProcessNotify1.ProcessMassage = process.ProcessMassage;
                        break;
                    case 2:
                        workOrderProcessNotify2.Sort = 2;
                        workOrderProcessNotify2.ProcessMassage = process.ProcessMassage;
                        break;
                    case 3:
                        workOrderProcessNotify3.Sort = 3;
                        workOrderProcessNotify3.ProcessMassage = process.ProcessMassage;
                        break;
                }
                i++;
            }
        }
        /// <summary>
        /// 判断是否全部排胶完成
        /// </summary>
        /// <returns>全部完成返回True,没有完成返回False</returns>
        public Boolean DisChargeComplete()
        {
            // Any exception raised during the queries is swallowed and reported as false. For
            // example, a null entry in the list makes a lambda throw.
            try
            {
                // Any Waiting step whose Type is at or below (short)IndexPageProcessType.排胶 makes
                // the result false at once, whatever else is Working.
                if (listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Waiting && ps.Type <= (short)IndexPageProcessType.排胶).Count() > 0)
                {
                    return false;
                }

                // With no such Waiting step, the answer depends on the Working steps. If no step
                // is Working, the result is false.
                if (listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Working).Count() > 0)
                {
                    // Only the last Working step in list order counts. Example: if Working steps
                    // with Types at or below 排胶 are followed by one above it, the result is false;
                    // with that order reversed, the result is true.
                    if (listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Working).LastOrDefault().Type <= (short)IndexPageProcessType.排胶)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 清空工序
        /// </summary>
        public void ClearProcess()
        {
            // Resets every cached step, finished ones included, to Waiting with ProcessContinue,
            // so all of them match the display filter again. The list itself is kept.
            listWorkOrderProcessDetails.ForEach(ps =>
            {
                ps.ProcessState = ProcessState.Waiting;
                ps.processExecute = ProcessExecute.ProcessContinue;
            });
            // The refresh must follow the reset, so that the three slots show the first three
            // steps of the reset list rather than the earlier selection.
            UpdateShowProcess();
            // Also clears the two first-start flags. HighClearProcess and Dispose clear the same
            // pair.
            isFirstFeedingStart = false;
            isFirstPressStart = false;
        }

        /// <summary>
        /// Public fields with no notification. ClearProcess, HighClearProcess and Dispose reset
        /// them.
        /// </summary>
        public bool isFirstFeedingStart = false;

        public bool isFirstPressStart = false;

        private string _FormulaName = "";
        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
        }

        /// <summary>
        /// 刷新高速槽上物料
        /// </summary>
        public void UpdateShowHighProcess(Boolean isDischargeReady = false)
        {
            // Fills the slots the same way as UpdateShowProcess, except for slot 1 when
            // isDischargeReady is true.
            int i = 1;

            workOrderProcessNotify1.Dispose();
            workOrderProcessNotify2.Dispose();
            workOrderProcessNotify3.Dispose();

            // Slot 1 is written only inside this loop. If isDischargeReady is true but no step is
            // Waiting or Low, slot 1 keeps its post-Dispose state and the ready step is not shown.
            foreach (WorkOrderProcessNotify process in listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Waiting || ps.ProcessState == ProcessState.Low))
            {
                switch (i)
                {
                    case 1:
                        // With isDischargeReady true, slot 1 shows the first HighDischargeReady
                        // step instead of the first match. That first match is then not shown at
                        // all, because slots 2 and 3 still take the second and third matches.
                        // Example: a ready step R and waiting steps A, B, C give slots R, B, C.
                        if (isDischargeReady)
                        {
                            workOrderProcessNotify1.Sort = 1;
                            // Precondition: when isDischargeReady is true, a HighDischargeReady
                            // step must exist. Otherwise FirstOrDefault yields null, reading
                            // ProcessMassage throws NullReferenceException, and slots 2 and 3 are
                            // never filled.
                            workOrderProcessNotify1.ProcessMassage = listWorkOrderProcessDetails.Where(w => w.ProcessState == ProcessState.HighDischargeReady).FirstOrDefault().ProcessMassage;
                        }
                        else
                        {
                            workOrderProcessNotify1.Sort = 1;
                            workOrderProcessNotify1.ProcessMassage = process.ProcessMassage;
                        }
                        break;
                    case 2:
                        workOrderProcessNotify2.Sort = 2;
                        workOrderProcessNotify2.ProcessMassage = process.ProcessMassage;
                        break;
                    case 3:
                        workOrderProcessNotify3.Sort = 3;
                        workOrderProcessNotify3.ProcessMassage = process.ProcessMassage;
                        break;
                }
                i++;
            }
        }

        /// <summary>
        /// 清空高速槽用料
        /// </summary>
        public void HighClearProcess()
        {
            // Steps already in HighDischargeReady keep their state and execute setting; all others
            // go back to Waiting with ProcessContinue. Example: the states Working,
            // HighDischargeReady, Low become Waiting, HighDischargeReady, Waiting.
            listWorkOrderProcessDetails.ForEach(ps =>
            {
                if (ps.ProcessState != ProcessState.HighDischargeReady)
                {
                    ps.ProcessState = ProcessState.Waiting;
                    ps.processExecute = ProcessExecute.ProcessContinue;
                }

            });
            // Called with the default false, so slot 1 shows the first Waiting step, not the
            // preserved ready step.
            UpdateShowHighProcess();
            isFirstFeedingStart = false;
            isFirstPressStart = false;
        }

        /// <summary>
        /// 显示低速槽时工序
        /// </summary>
        public void UpdateShowLowProcess()
        {
            // The catch rethrows the exception unchanged, so exceptions reach the caller as if
            // there were no try.
            try
            {
                // Cleared first, so that with no Low step the property ends as an empty string.
                // Each assignment raises PropertyChanged, so when a step is found, subscribers get
                // two notifications.
                LowMixerProcess = "";
                // Only the first Low step in list order is shown; any further Low steps are
                // ignored.
                var processNotify = listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Low).FirstOrDefault();
                if (processNotify != null) LowMixerProcess = processNotify.ProcessMassage;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A text value with no rules applied here; Dispose resets it to an empty string.
        /// </summary>
        private string _HighLowSpeed = "";
        public string HighLowSpeed
        {
            get { return _HighLowSpeed; }
            set { _HighLowSpeed = value; OnPropertyChanged("HighLowSpeed"); }
        }

        /// <summary>
        /// Raised on each write. Neither Dispose nor either clear method resets it.
        /// </summary>
        private int _HighDischargeBatch = 0;
        /// <summary>
        /// 高速槽交换低速槽的批次
        /// </summary>
        public int HighDischargeBatch
        {
            get { return _HighDischargeBatch; }
            set { _HighDischargeBatch = value; OnPropertyChanged("HighDischargeBatch"); }
        }

        private string _LowMixerProcess = "";
        /// <summary>
        /// 显示在低速机的工序
        /// </summary>
        public string LowMixerProcess
        {
            get { return _LowMixerProcess; }
            set { _LowMixerProcess = value; OnPropertyChanged("LowMixerProcess"); }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, and the list is exposed directly, so adding to it
        /// or replacing it is invisible to bindings. LowBatch1 to LowBatch5 are separate notifying
        /// values, and nothing here derives them from this list.
        /// </summary>
        private List<int> _LowBatchList = new List<int>();
        /// <summary>
        /// 低速槽的批次信息
        /// </summary>
        public List<int> LowBatchList
        {
            get { return _LowBatchList; }
            set { _LowBatchList = value; }
        }

        private int _LowBatch1 = 0;

        public int LowBatch1
        {
            get { return _LowBatch1; }
            set { _LowBatch1 = value; OnPropertyChanged("LowBatch1"); }
        }


        private int _LowBatch2 = 0;

        public int LowBatch2
        {
            get { return _LowBatch2; }
            set { _LowBatch2 = value; OnPropertyChanged("LowBatch2"); }
        }

        private int _LowBatch3 = 0;

        public int LowBatch3
        {
            get { return _LowBatch3; }
            set { _LowBatch3 = value; OnPropertyChanged("LowBatch3"); }
        }

        private int _LowBatch4 = 0;

        public int LowBatch4
        {
            get { return _LowBatch4; }
            set { _LowBatch4 = value; OnPropertyChanged("LowBatch4"); }
        }


        private int _LowBatch5 = 0;

        public int LowBatch5
        {
            get { return _LowBatch5; }
            set { _LowBatch5 = value; OnPropertyChanged("LowBatch5"); }
        }

        /// <summary>
        /// Resets the instance for reuse rather than freeing anything. It leaves untouched
        /// BatchTime, MixedTime, HighDischargeBatch, isProcessEnd, isComplete, BU_Code, the section
        /// flags, FirstProcess and LastProcess.
        /// </summary>
        public void Dispose()
        {
            // WorkOrderNo becomes null, not an empty string like FormulaNo and FormulaName.
            WorkOrderNo = null;
            CurrentBatch = 0;
            Batch = 0;
            FinishBatch = 0;
            ProcessRun = false;
            FormulaNo = "";
            FormulaName = "";
            isLastProcess = false;
            // Set to false here, although the field starts as true.
            isDischargeProcessEnd = false;
            isFirstFeedingStart = false;
            isFirstPressStart = false;
            // With the cache empty, later calls to UpdateShowProcess fill no slot until steps are
            // added again.
            listWorkOrderProcessDetails.Clear();
            // The shared SystemClass.RealTimeValue.listWorkOrderProcessNotifys is cleared through
            // BeginInvoke on the application dispatcher. The clear therefore runs later on that
            // dispatcher's thread, after Dispose returns, and a read right after Dispose may still
            // see old entries. Application.Current must not be null when this line runs.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Clear();
            }));
            workOrderProcessNotify1.Dispose();
            workOrderProcessNotify2.Dispose();
            workOrderProcessNotify3.Dispose();
            CurrentProcess.Dispose();
            HighLowSpeed = "";
            LowMixerProcess = "";
            // Replaces the list with a new empty one instead of clearing it, so a caller still
            // holding the old list keeps its contents.
            LowBatchList = new List<int>();
            LowBatch1 = 0;
            LowBatch2 = 0;
            LowBatch3 = 0;
            LowBatch4 = 0;
            LowBatch5 = 0;
        }

    }

    /// <summary>
    /// 实时的计量秤的数据
    /// </summary>
    public class ScaleRealTimeNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every setter in this class compares the new value with the stored one and raises
        /// PropertyChanged only on a real change, so writing the same reading again is silent.
        /// Strings compare by value.
        /// </summary>
        private string _oldBucketNo;
        /// <summary>
        /// 之前料桶号
        /// </summary>
        public string oldBucketNo
        {
            get { return _oldBucketNo; }
            set
            {
                if (_oldBucketNo != value)
                {
                    _oldBucketNo = value;
                    OnPropertyChanged("oldBucketNo");
                }
            }
        }
        private string _oldMaterialNo;
        /// <summary>
        /// 之前物料编码
        /// </summary>
        public string oldMaterialNo
        {
            get { return _oldMaterialNo; }
            set
            {
                if (_oldMaterialNo != value)
                {
                    _oldMaterialNo = value;
                    OnPropertyChanged("oldMaterialNo");
                }
            }
        }
        private string _oldMaterialName;
        /// <summary>
        /// 之前物料名称
        /// </summary>
        public string oldMaterialName
        {
            get { return _oldMaterialName; }
            set
            {
                if (_oldMaterialName != value)
                {
                    _oldMaterialName = value;
                    OnPropertyChanged("oldMaterialName");
                }
            }
        }
        /// <summary>
        /// _oldMaterialWeight and _MaterialWeight start as empty strings, while the other string
        /// fields start as null. Weights are held as text here, not as numbers.
        /// </summary>
        private string _oldMaterialWeight = "";
        /// <summary>
        /// 之前物料重量
        /// </summary>
        public string oldMaterialWeight
        {
            get { return _oldMaterialWeight; }
            set
            {
                if (_oldMaterialWeight != value)
                {
                    _oldMaterialWeight = value;
                    OnPropertyChanged("oldMaterialWeight");
                }
            }
        }
        /// <summary>
        /// 料桶号
        /// </summary>
        private string _BucketNo;
        public string BucketNo
        {
            get { return _BucketNo; }
            set
            {
                if (_BucketNo != value)
                {
                    _BucketNo = value;
                    OnPropertyChanged("BucketNo");
                }
            }
        }
        private string _MaterialNo;

        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                if (_MaterialNo != value)
                {
                    _MaterialNo = value;
                    OnPropertyChanged("MaterialNo");
                }
            }
        }
        private string _MaterialName;
        /// <summary>
        /// 物料名称
        /// </summary>
        public string MaterialName
        {
            get { return _MaterialName; }
            set
            {
                if (_MaterialName != value)
                {
                    _MaterialName = value;
                    OnPropertyChanged("MaterialName");
                }
            }
        }
        private string _MaterialWeight = "";

        public string MaterialWeight
        {
            get { return _MaterialWeight; }
            set
            {
                if (_MaterialWeight != value)
                {
                    _MaterialWeight = value;
                    OnPropertyChanged("MaterialWeight");
                }
            }
        }
        private string _MaterialBarcode;

        /// <summary>
        /// 用料条码
        /// </summary>
        public string MaterialBarcode
        {
            get { return _MaterialBarcode; }
            set
            {
                if (_MaterialBarcode != value)
                {
                    _MaterialBarcode = value;
                    OnPropertyChanged("MaterialBarcode");
                }
            }
        }

        /// <summary>
        /// Decimal comparison is numeric. For example, setting SetValue from 1.0m to 1.00m raises
        /// no event, because the two are equal even though their scale differs.
        /// </summary>
        private decimal _SetValue = 0.00m;
        /// <summary>
        /// 计量值
        /// </summary>
        public decimal SetValue
        {
            get { return _SetValue; }
            set
            {
                if (_SetValue != value)
                {
                    _SetValue = value;
                    OnPropertyChanged("SetValue");
                }
            }
        }
        private decimal _TotalMeteringValue = 0.00m;
        /// <summary>
        /// 总计量值
        /// </summary>
        public decimal TotalMeteringValue
        {
            get { return _TotalMeteringValue; }
            set
            {
                if (_TotalMeteringValue != value)
                {
                    _TotalMeteringValue = value;
                    OnPropertyChanged("TotalMeteringValue");
                }
            }
        }
        private bool _isSuction = false;
        /// <summary>
        /// 是否吸附完成
        /// </summary>
        public bool isSuction
        {
            get { return _isSuction; }
            set
            {
                if (_isSuction != value)
                {
                    _isSuction = value;
                    OnPropertyChanged("isSuction");
                }
            }
        }
        private bool _isDischarge = false;
        /// <summary>
        /// 是否排胶完成
        /// </summary>
        public bool isDischarge
        {
            get { return _isDischarge; }
            set
            {
                if (_isDischarge != value)
                {
                    _isDischarge = value;
                    OnPropertyChanged("isDischarge");
                }
            }
        }

        private bool _isMiddleDischarge = false;
        /// <summary>
        /// 是否排胶完成
        /// </summary>
        public bool isMiddleDischarge
        {
            get { return _isMiddleDischarge; }
            set
            {
                if (_isMiddleDischarge != value)
                {
                    _isMiddleDischarge = value;
                    OnPropertyChanged("isMiddleDischarge");
                }
            }
        }
        /// <summary>
        /// Neither ScaleValue nor MiddleScaleValue is reset by Dispose, so each keeps its last
        /// reading.
        /// </summary>
        private decimal _ScaleValue = 0.00m;
        /// <summary>
        /// 当前计量秤值
        /// </summary>
        public decimal ScaleValue
        {
            get { return _ScaleValue; }
            set
            {
                if (_ScaleValue != value)
                {
                    _ScaleValue = value;
                    OnPropertyChanged("ScaleValue");
                }
            }
        }

        private decimal _MiddleScaleValue = 0.00m;
        /// <summary>
        /// 当前中间秤值
        /// </summary>
        public decimal MiddleScaleValue
        {
            get { return _MiddleScaleValue; }
            set
            {
                if (_MiddleScaleValue != value)
                {
                    _MiddleScaleValue = value;
                    OnPropertyChanged("MiddleScaleValue");
                }
            }
        }
        private bool _ScaleAlarm = false;
        /// <summary>
        /// 计量秤警报
        /// </summary>
        public bool ScaleAlarm
        {
            get { return _ScaleAlarm; }
            set
            {
                if (_ScaleAlarm != value)
                {
                    _ScaleAlarm = value;
                    OnPropertyChanged("ScaleAlarm");
                }
            }
        }

        private bool _MiddleScaleAlarm = false;
        /// <summary>
        /// 中间秤警报
        /// </summary>
        public bool MiddleScaleAlarm
        {
            get { return _MiddleScaleAlarm; }
            set
            {
                if (_MiddleScaleAlarm != value)
                {
                    _MiddleScaleAlarm = value;
                    OnPropertyChanged("MiddleScaleAlarm");
                }
            }
        }

        /// <summary>
        /// ValveState and BlowerState are plain flags. Nothing in this class links them to the
        /// alarms or the scale values.
        /// </summary>
        private bool _ValveState = false;
        /// <summary>
        /// 阀门关闭状态
        /// </summary>
        public bool ValveState
        {
            get { return _ValveState; }
            set
            {
                if (_ValveState != value)
                {
                    _ValveState = value;
                    OnPropertyChanged("ValveState");
                }
            }
        }

        private bool _BlowerState = false;
        /// <summary>
        /// 打散机状态
        /// </summary>
        public bool BlowerState
        {
            get { return _BlowerState; }
            set
            {
                if (_BlowerState != value)
                {
                    _BlowerState = value;
                    OnPropertyChanged("BlowerState");
                }
            }
        }
        /// <summary>
        /// Declared after the properties but works as in the classes above. The change check in
        /// each setter is what limits how often it fires.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Resets the current and previous reading. oldMaterialName, ScaleValue and
        /// MiddleScaleValue are left as they were. Strings become empty rather than their initial
        /// null, and fields already at the reset value raise no event.
        /// </summary>
        public void Dispose()
        {
            oldBucketNo = "";
            oldMaterialNo = "";
            oldMaterialWeight = "";
            BucketNo = "";
            isDischarge = false;
            isMiddleDischarge = false;
            isSuction = false;
            MaterialBarcode = "";
            MaterialNo = "";
            MaterialName = "";
            MaterialWeight = "";
            MiddleScaleAlarm = false;
            ScaleAlarm = false;
            SetValue = 0;
            TotalMeteringValue = 0;
            ValveState = false;
            BlowerState = false;
        }
    }

    /// <summary>
    /// 实时的工单的数据,放入工单队列总显示
    /// </summary>
    public class WorkOrderNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised on every write, as in MixerStateNotify, whether or not the value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// NO is a plain string set by the caller; nothing here assigns or checks it.
        /// </summary>
        private string _NO = "";
        public string NO
        {
            get { return _NO; }
            set { _NO = value; OnPropertyChanged("NO"); }
        }
        private string _WorkOrderNo = "";

        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }
        private string _FormulaNo = "";

        public string FormulaNo
        {
            get { return _FormulaNo; }
            set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
        }
        private string _FormulaName = "";

        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
        }

        private int _Batch = 0;

        public int Batch
        {
            get { return _Batch; }
            set { _Batch = value; OnPropertyChanged("Batch"); }
        }
        private int _FinishBatch = 0;

        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { _FinishBatch = value; OnPropertyChanged("FinishBatch"); }
        }
        private string _CusWorkOrderNo = "";

        public string CusWorkOrderNo
        {
            get { return _CusWorkOrderNo; }
            set { _CusWorkOrderNo = value; OnPropertyChanged("CusWorkOrderNo"); }
        }
        /// <summary>
        /// Stored as a raw int. No check keeps it within the listed states, and Dispose does not
        /// reset it.
        /// </summary>
        private int _OrderState = 0;
        /// <summary>
        /// 工单状态：
        /// 0-已创建待下发调度作业，
        /// 1-已下发调度作业待接收确认，
        /// 2-已响应等待执行，
        /// 3-正在执行，
        /// 4-已暂停，
        /// 5-已完成，
        /// 6-已取消
        /// </summary>
        public int OrderState
        {
            get { return _OrderState; }
            set { _OrderState = value; OnPropertyChanged("OrderState"); }
        }
        /// <summary>
        /// The backing field is public, so a direct write to _OrderWeight skips PropertyChanged.
        /// Write through OrderWeight so that bound views update.
        /// </summary>
        public decimal _OrderWeight = 0M;
        /// <summary>
        /// 需要炼胶总量
        /// </summary>
        public decimal OrderWeight
        {
            get { return _OrderWeight; }
            set { _OrderWeight = value; OnPropertyChanged("OrderWeight"); }
        }

        /// <summary>
        /// Direct writes to this field also raise no event, and nothing here keeps FinishWeight at
        /// or below OrderWeight.
        /// </summary>
        public decimal _FinishWeight = 0M;
        /// <summary>
        /// 已经炼胶总量
        /// </summary>
        public decimal FinishWeight
        {
            get { return _FinishWeight; }
            set { _FinishWeight = value; OnPropertyChanged("FinishWeight"); }
        }

        /// <summary>
        /// Resets the row's values. WorkOrderNo becomes null while the other strings become empty,
        /// and OrderState keeps its last value.
        /// </summary>
        public void Dispose()
        {
            NO = "";
            WorkOrderNo = null;
            FormulaNo = "";
            FormulaName = "";
            Batch = 0;
            FinishBatch = 0;
            CusWorkOrderNo = "";
            OrderWeight = 0;
            FinishWeight = 0;
        }

    }

}
