using System;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Common;
using CustomControl;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest : UserControl
    {
        #region 全部磅秤排料完成
        /// <summary>
        /// 全部磅秤排料完成及数据保存
        /// </summary>
        /// <param name="isBatchComplete"></param>
        void ALLScaleDischargeComplete(bool isBatchComplete)
        {
            try
            {
                // arrLog is a shared field that is replaced with a new list before each log write,
                // so each entry holds only its own message; the same pattern repeats throughout
                // these methods.
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                // The discharge-ready signal is turned off before the MachineType branch runs, so
                // it is dropped even when no case matches or a later step throws.
                DischargeReadyOFF();
                // MachineType is compared as a string code; any value other than "0", "1" or "2"
                // matches no case, and the method ends after the log entry and DischargeReadyOFF.
                switch (SystemSetting.MachineType)
                {
                    case "0":
                        // In single-line mode the whole feeding queue is emptied rather than
                        // popped, because only listWorkOrders[0] is tracked here.
                        FeedingSelectQueue.Clear();
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                // The finished batch count is persisted first. A failure is logged
                                // and swallowed, so the in-memory batch copy below is still
                                // updated and the flow carries on. bResult is not examined.
                                bool bResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel()
                                {
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                    FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainEroor);
                            }
                            // Mirrors the batch counter into the first work order, whose LineNo is
                            // later passed to UpdateCurrentBatchFormula.
                            listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                            arrLog = new ArrayList();
                            arrLog.Add("当前批次" + CurrentWorkOrder.CurrentBatch);
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.ComNotWriteLog);
                        }
                        // Completion test: with FinishBatch 5, CurrentBatch 5 ends the order,
                        // while CurrentBatch 4 goes to the else branch to load and meter the next
                        // batch.
                        if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                        {
                            try
                            {
                                // OrderState is 3 when FinishBatch reaches the planned Batch count
                                // or isComplete is set, otherwise 1. For example, Batch 10,
                                // FinishBatch 5 and isComplete false give 1.
                                bool bResult = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel()
                                {
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                    OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.MainEroor);
                            }
                            // RefreshSchedule may have no subscriber, so it is checked for null
                            // before it is invoked.
                            if (RefreshSchedule != null)
                            {
                                RefreshSchedule();
                            }
                            // No further batch is due for this order, so the PC ready signal is
                            // dropped.
                            SystemReadyOFF();
                        }
                        else
                        {
                            if (listWorkOrders.Count > 0)
                            {
                                // Loads the next batch's formula for the first order's line. The
                                // scales are re-armed only when this succeeds, so a failed load
                                // leaves every metering flag untouched.
                                bool isUpdateSuccess = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                                if (isUpdateSuccess)
                                {
                                    // Only scale types selected for auto discharge are re-armed.
                                    // FormulaType "1", "2" and "3" map to HostScale, DeputyScale
                                    // and LiquidScale, and any other code is ignored.
                                    foreach (ScaleFormulaType t in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                    {
                                        switch (t.FormulaType)
                                        {
                                            case "1":
                                                {
                                                    HostScale.MeteringFlag("1");
                                                    break;
                                                }
                                            case "2":
                                                {
                                                    DeputyScale.MeteringFlag("1");
                                                    break;
                                                }
                                            case "3":
                                                {
                                                    LiquidScale.MeteringFlag("1");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "1":
                        // Multi-line mode delegates the batch bookkeeping, the queue handling and
                        // the choice between continuing production and dropping ready to
                        // MoreLineDischargeComplete.
                        MoreLineDischargeComplete();
                        break;
                    case "2":
                        {
                            // Sums the actual weight of every formula detail across the
                            // auto-discharge sections. For example, one scale with sections
                            // totalling 2.5 and 1.5 plus another at 3.0 gives 7.0.
                            decimal BatchWeight = 0M;
                            foreach (ScaleFormulaType t in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                            {
                                // Any section not yet in MiddleDischargeComplete means the batch
                                // is still running. isBatchComplete is forced false and the scan
                                // stops, and the partial BatchWeight is then not used. A true from
                                // the caller therefore stands only when every section has
                                // finished.
                                if (t.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                                {
                                    isBatchComplete = false;
                                    break;
                                }
                                foreach (SectionFormula sf in t.listSectionFormulas)
                                {
                                    BatchWeight += sf.listFormulaDetails.Sum(av => av.ActualValue);
                                }
                            }
                            // Both the caller's flag and the section scan must agree before the
                            // batch is recorded. A caller passing false skips the record even when
                            // every section is done.
                            if (isBatchComplete)
                            {
                                WorkOrderCompletionModel model = new WorkOrderCompletionModel();
                                model.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                model.Batch = CurrentWorkOrder.CurrentBatch;
                                model.BatchWeight = BatchWeight;
                                // The completion record carrying the summed weight is added before
                                // the finished batch count is persisted.
                                AddWorkOrderCompletion(model);

                                if (listWorkOrders.Count > 0)
                                {
                                    try
                                    {
                                        bool bResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel()
                                        {
                                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                            FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.MainEroor);
                                    }
                                    // Keeps listWorkOrders[0] in step with CurrentWorkOrder, as in
                                    // single-line mode.
                                    listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                }
                                // Same completion rule as mode "0": the order ends once
                                // FinishBatch <= CurrentBatch.
                                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                                {
                                    try
                                    {
                                        // Same OrderState rule as above. Here a failure to persist
                                        // it is swallowed without a log entry.
                                        bool bResult = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel()
                                        {
                                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                            OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
                                        });
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    if (RefreshSchedule != null)
                                    {
                                        RefreshSchedule();
                                    }
                                    arrLog = new ArrayList();
                                    arrLog.Add("PC Ready 讯号 OFF 启动");
                                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                                    // The order is finished, so the PC ready signal is turned off
                                    // after its log entry.
                                    SystemReadyOFF();
                                }
                                else
                                {
                                    if (listWorkOrders.Count > 0)
                                    {
                                        // Loads the next batch formula for the first order's line.
                                        // The re-arming below runs only if this succeeds.
                                        bool isUpdateSuccess = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                                        if (isUpdateSuccess)
                                        {
                                            foreach (ScaleFormulaType t in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                            {
                                                switch (t.FormulaType)
                                                {
                                                    case "1":
                                                        {
                                                            HostScale.MeteringFlag("1");
                                                            break;
                                                        }
                                                    case "2":
                                                        {
                                                            DeputyScale.MeteringFlag("1");
                                                            break;
                                                        }
                                                    case "3":
                                                        {
                                                            LiquidScale.MeteringFlag("1");
                                                            break;
                                                        }
                                                }
                                            }
                                            // Unlike mode "0", this mode also raises the
                                            // A-metering signal after flagging the scales, which
                                            // starts the next batch's metering.
                                            AMeteringON();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The batch is not complete yet, so each auto-discharge scale is
                                // handled on its own. Only idle scales that have a section in
                                // Discharge get their discharge flag cleared.
                                foreach (ScaleFormulaType t in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                {
                                    // A section that is waiting, discharging mid-batch, metering
                                    // or checking marks its scale as busy, and that scale is
                                    // skipped unchanged.
                                    if (t.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MoreSectionDischargeWait || sms.meteringState == MeteringState.MiddleDischarge || sms.meteringState == MeteringState.Metering || sms.meteringState == MeteringState.MiddleChecking).Count() > 0)
                                    {
                                        continue;
                                    }
                                    // A scale with a section in Discharge state, and none busy,
                                    // has its discharge flag reset to "0" through its FormulaType
                                    // code.
                                    if (t.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).Count() > 0)
                                    {
                                        switch (t.FormulaType)
                                        {
                                            case "1":
                                                HostScale.DischargeFlag("0");
                                                break;
                                            case "2":
                                                DeputyScale.DischargeFlag("0");
                                                break;
                                            case "3":
                                                LiquidScale.DischargeFlag("0");
                                                break;
                                        }
                                        continue;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the branches ends up here and is logged as a machine error.
                // Steps already taken, such as DischargeReadyOFF, are not undone.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        #endregion
        #region 出料机出料完成
        /// <summary>
        /// 出料机出料完成
        /// </summary>
        void MoreLineDischargeComplete()
        {
            try
            {
                // The head of FeedingSelectQueue names the line whose discharge just finished. An
                // empty queue skips the batch bookkeeping and goes straight to the call queue and
                // the running check.
                if (FeedingSelectQueue.Count > 0)
                {
                    // The work order is matched by LineNo. If no order matches, nothing is
                    // persisted, but the queue entry is still removed below.
                    WorkOrder work = listWorkOrders.Where(ln => ln.LineNo == FeedingSelectQueue[0].LineNo).FirstOrDefault();

                    if (work != null)
                    {
                        // Copies CurrentWorkOrder's batch counter into the matched line's order
                        // before persisting, so the isRunning scan below sees the new value.
                        work.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                        try
                        {
                            bool bResult = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel()
                            {
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                            });
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MainEroor);
                        }
                        // Same completion test as single-line mode. Ready is not dropped here;
                        // that choice is made below from all lines together.
                        if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                        {
                            try
                            {
                                // OrderState is 3 once FinishBatch reaches Batch or isComplete is
                                // set, otherwise 1. An exception while persisting it is swallowed
                                // silently.
                                bool bResult = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel()
                                {
                                    WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                    OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
                                });
                            }
                            catch (Exception ex)
                            {
                            }
                            if (RefreshSchedule != null)
                            {
                                RefreshSchedule();
                            }
                        }
                    }
                    // The served feeding request is popped whether or not a matching order was
                    // found, so the next queued line becomes the head.
                    FeedingSelectQueue.RemoveAt(0);
                }
                //处理呼叫队列
                if (CallSelectQueue.Count > 0)
                {
                    // Each discharge completion also consumes one call request, when there is one.
                    CallSelectQueue.RemoveAt(0);
                }
                // Production goes on while any line has CurrentBatch < FinishBatch. Lines at 3/5
                // and 5/5 keep running, and both at 5/5 drop ready. An empty listWorkOrders counts
                // as not running.
                bool isRunning = false;
                foreach (WorkOrder workOrder in listWorkOrders)
                {
                    if (workOrder.CurrentBatch < workOrder.FinishBatch)
                    {
                        isRunning = true;
                    }
                }
                if (isRunning)
                {

                    // Hands control back to RunningProduction to serve the remaining unfinished
                    // lines.
                    RunningProduction();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                    // Every line has reached its FinishBatch, so the PC ready signal is turned off
                    // after its log entry.
                    SystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        #endregion
        #region 交握讯号Start
        /// <summary>
        /// 本地排料完成交握开始
        /// </summary>
        void DischargeCompleteRun()
        {
            try
            {
                // MNDischargeComplete is a device action object. When it is null the handshake is
                // skipped without a log entry.
                if (MNDischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("本地排料完成交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                    // DeviceAction starts the local handshake. Its completion comes back through
                    // MNDischargeComplete_DeviceActionComplete.
                    MNDischargeComplete.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        /// <summary>
        /// 本地排料完成交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNDischargeComplete_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                // The completion handler only writes a log entry; ActionEventArgs is not read.
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        /// <summary>
        /// 远端排料完成交握开始
        /// </summary>
        void RemoteDischargeCompleteRun()
        {
            try
            {
                // Same as the local handshake: a null MNRemoteDischargeComplete skips the remote
                // handshake silently.
                if (MNRemoteDischargeComplete != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("远端排料完成交握讯号启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                    // Starts the remote handshake. MNRemoteDischargeComplete_DeviceActionComplete
                    // reports its completion.
                    MNRemoteDischargeComplete.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        /// <summary>
        /// 远端排料完成交握完成
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void MNRemoteDischargeComplete_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                // Remote completion is only logged; the argument is not used and no state changes.
                arrLog = new ArrayList();
                arrLog.Add("远端排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        #endregion
        #region ResetBool
        /// <summary>
        /// 初始重置状态
        /// </summary>
        private void ResetBool()
        {
            // Sets every signal guard flag to true as the initial state. Each assignment is
            // independent, so their order does not matter.
            isAutoManual = true;
            isCall_AOFF = true;
            isCall_AON = true;
            isCall_BOFF = true;
            isCall_BON = true;
            isDischargeReadyOFF = true;
            isDischargeReadyON = true;
            isPauseOFF = true;
            isPauseON = true;
            isReadyOFF = true;
            isReadyON = true;
            isACallON = true;
            isCall_AOFF = true;
            isBCallON = true;
            isBCallOFF = true;
            isAMeteringON = true;
            isAMeteringOFF = true;
            isBMeteringON = true;
            isBMeteringOFF = true;
            isADischargeON = true;
            isADischargeOFF = true;
            isBDischargeON = true;
            isBDischargeOFF = true;
        }
        #endregion

        /// <summary>
        /// 初始定义
        /// </summary>
        /// <returns></returns>
        bool InitFunction()
        {
            try
            {
                // The blank detail list is cleared first, so calling this again rebuilds it and
                // does not add duplicates.
                listEmptyFormulaDetails.Clear();
                // One blank detail per slot in strConduitNo, with two-digit 1-based names: index 0
                // becomes "NO.01" and index 11 becomes "NO.12". ConduitNoSort is 1-based and
                // Sequence is 0-based.
                for (int i = 0; i < strConduitNo.Length; i++)
                {
                    strConduitNo[i] = "NO." + (i + 1).ToString("00");
                    FormulaDetail fd = new FormulaDetail();
                    fd.ConduitNo = "NO." + (i + 1).ToString("00");
                    fd.ConduitNoSort = i + 1;
                    fd.Sequence = i;
                    listEmptyFormulaDetails.Add(fd);
                }
                // The LineNo setting is comma-separated; "1,2" yields two line numbers.
                strLineNo = SystemSetting.LineNo.Split(',');
                // Machine type "2" needs at least two line numbers, so "1,2" returns true and "1"
                // returns false. Other types need only one.
                if (SystemSetting.MachineType == "2")
                {
                    if (strLineNo.Length < 2)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    if (strLineNo.Length < 1)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
                // An exception returns false, the same as a short line list, so a caller cannot
                // tell the two apart.
                return false;
            }
        }

        #region 物料下发开始
        /// <summary>
        /// 计量开始
        /// </summary>
        /// <param name="strScale">磅秤No.</param>
        /// <param name="MeasurementIndex">计量序列索引</param>
        void MeasurementON(string strScale, int MeasurementIndex)
        {
            try
            {
                // Logs the scale code and the metering index before the background work starts.
                arrLog = new ArrayList();
                arrLog.Add("计量开始");
                arrLog.Add("磅秤：" + strScale);
                arrLog.Add("计量顺序：" + MeasurementIndex);
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.NONE);
                // The lookup and GetMaterialQty run on a BackgroundWorker. The method returns
                // right after RunWorkerAsync, so callers must not rely on the set values being
                // written yet.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            FormulaDetail formula = null;
                            // strScale uses the same codes as FormulaType: "1" host, "2" deputy,
                            // "3" liquid.
                            ScaleFormulaType stf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (stf != null)
                            {
                                // Only the first section in Metering state is used; sections in
                                // other states are ignored.
                                SectionFormula sf = stf.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (sf != null)
                                {
                                    // MeasurementIndex is 1-based. With three details, index 3
                                    // selects the third and index 4 leaves formula null.
                                    if (sf.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        // Details are sorted by Sequence, so the index follows
                                        // metering order whatever the list order.
                                        formula = sf.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        BucketsModel bucket = new BucketsModel();
                                        // AreaNo is offset by one for the bucket request, so area
                                        // 0 is sent as 1. The same offset is used in
                                        // oldMeasurementOFF and MeasurementOFF.
                                        bucket.AreaNo = formula.AreaNo + 1;
                                        bucket.MaterialNo = formula.MaterialNo;
                                        bucket.PlcBucketNo = formula.BarrelNo;
                                        bucket.BucketGroup = formula.BucketGroupNo;
                                        GetMaterialQty(strScale, bucket);
                                    }
                                }
                            }
                            switch (strScale)
                            {
                                case "1":
                                    // When no detail was found, the scale's set value becomes 0
                                    // and its bucket and material become empty.
                                    RealTimeValue.HostRealTimeValue.SetValue = formula == null ? 0M : Convert.ToDecimal(formula.Weight);
                                    RealTimeValue.HostRealTimeValue.BucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.HostRealTimeValue.MaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                                case "2":
                                    RealTimeValue.DeputyRealTimeValue.SetValue = formula == null ? 0M : Convert.ToDecimal(formula.Weight);
                                    RealTimeValue.DeputyRealTimeValue.BucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.DeputyRealTimeValue.MaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                                case "3":
                                    RealTimeValue.LiquidRealTimeValue.SetValue = formula == null ? 0M : Convert.ToDecimal(formula.Weight);
                                    RealTimeValue.LiquidRealTimeValue.BucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.LiquidRealTimeValue.MaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                            }
                            if (HostMaterialChange != null)
                            {
                                // HostMaterialChange is raised for every scale code, not only the
                                // host scale, with the batch number taken from
                                // currentProductionNotify.
                                HostMaterialChange(formula.MaterialNo, formula.Weight, RealTimeValue.currentProductionNotify.CurrentBatch);
                            }
                            // Result 0 is set only when the body finishes. Exceptions are logged
                            // inside the worker and never reach the caller.
                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
                        }
                    };
                    bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        // The worker disposes itself when the work completes.
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        #endregion
        #region 旧料号更新
        /// <summary>
        /// 旧料号更新
        /// </summary>
        /// <param name="strScale">磅秤No.</param>
        /// <param name="MeasurementIndex">计量序列索引</param>
        void oldMeasurementOFF(string strScale, int MeasurementIndex)
        {
            try
            {
                // Runs the same detail lookup as MeasurementON but records the detail as the
                // scale's previous bucket and material through GetOldMaterialQty. SetValue is left
                // untouched.
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            FormulaDetail formula = null;
                            ScaleFormulaType stf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (stf != null)
                            {
                                SectionFormula sf = stf.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (sf != null)
                                {
                                    if (sf.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        // The index is 1-based and follows Sequence order, as in
                                        // MeasurementON.
                                        formula = sf.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        BucketsModel bucket = new BucketsModel();
                                        bucket.AreaNo = formula.AreaNo + 1;
                                        bucket.MaterialNo = formula.MaterialNo;
                                        bucket.PlcBucketNo = formula.BarrelNo;
                                        bucket.BucketGroup = formula.BucketGroupNo;
                                        // GetOldMaterialQty receives the same bucket description
                                        // that MeasurementON would build for this index.
                                        GetOldMaterialQty(strScale, bucket);
                                    }
                                }
                            }
                            switch (strScale)
                            {
                                case "1":
                                    // When no detail matched, the old bucket and material are
                                    // cleared to empty strings.
                                    RealTimeValue.HostRealTimeValue.oldBucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.HostRealTimeValue.oldMaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                                case "2":
                                    RealTimeValue.DeputyRealTimeValue.oldBucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.DeputyRealTimeValue.oldMaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                                case "3":
                                    RealTimeValue.LiquidRealTimeValue.oldBucketNo = formula == null ? "" : formula.BucketNo;
                                    RealTimeValue.LiquidRealTimeValue.oldMaterialNo = formula == null ? "" : formula.MaterialNo;
                                    break;
                            }
                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
                        }
                    };
                    bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        /// <summary>
        /// Closes one metering step: it builds a WeighingRecordModel for the detail at
        /// MeasurementIndex in the Metering section and queues it on the matching scale on a
        /// background thread.
        /// </summary>
        void MeasurementOFF(string strScale, int MeasurementIndex)
        {
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            FormulaDetail formula = null;
                            ScaleFormulaType stf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (stf != null)
                            {
                                SectionFormula sf = stf.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (sf != null)
                                {
                                    if (sf.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        formula = sf.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        WeighingRecordModel model = new WeighingRecordModel();
                                        // isLastMeter is true when no next detail exists or when
                                        // the next one by Sequence has Weight 0. With weights 5,
                                        // 3, 0, 0, index 2 gives true and index 1 gives false.
                                        if (sf.listFormulaDetails.Count > (MeasurementIndex))
                                        {
                                            // Because MeasurementIndex is 1-based, using it as a
                                            // 0-based position picks the detail right after the
                                            // current one.
                                            if (sf.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex].Weight == 0M)
                                            {
                                                model.isLastMeter = true;
                                            }
                                            else
                                            {
                                                model.isLastMeter = false;
                                            }
                                        }
                                        else
                                        {
                                            model.isLastMeter = true;
                                        }
                                        model.WorkOrderNo = formula.WorkOrderNo;
                                        model.AreaNo = formula.AreaNo + 1;
                                        // The batch comes from CurrentWorkOrder at the moment the
                                        // worker runs, not at the moment the method was called.
                                        model.Batch = CurrentWorkOrder.CurrentBatch;
                                        model.BucketNo = formula.BarrelNo;
                                        // ChannelNo takes the 1-based ConduitNoSort, matching the
                                        // "NO.xx" numbering built in InitFunction.
                                        model.ChannelNo = formula.ConduitNoSort;
                                        model.MaterialNo = formula.MaterialNo;
                                        model.StepNo = sf.Section;
                                        // WeighingValue starts at 0 and is not set anywhere in
                                        // this method.
                                        model.WeighingValue = 0M;
                                        model.MeasurementIndex = MeasurementIndex;
                                        model.BucketGroupNo = formula.BucketGroupNo;
                                        switch (strScale)
                                        {
                                            case "1":
                                                model.ScaleNo = "1";
                                                // The record is enqueued before
                                                // GetConduitWeighingValue is called, so it is
                                                // already in the scale's queue when the read begins.
                                                HostScale.listWeighingRecordModels.Enqueue(model);
                                                HostScale.GetConduitWeighingValue();
                                                break;
                                            case "2":
                                                model.ScaleNo = "2";
                                                DeputyScale.listWeighingRecordModels.Enqueue(model);
                                                DeputyScale.GetConduitWeighingValue();
                                                break;
                                            case "3":
                                                model.ScaleNo = "3";
                                                LiquidScale.listWeighingRecordModels.Enqueue(model);
                                                LiquidScale.GetConduitWeighingValue();
                                                break;
                                        }

                                    }
                                }
                            }
                            // Result 0 is set even when no detail matched and nothing was
                            // enqueued.
                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
                        }
                    };
                    bw.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                    {
                        // The worker disposes itself once DoWork has finished.
                        bw.Dispose();
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // This catch covers only setting up and starting the worker; errors inside DoWork
                // are logged by the inner handler.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.MachineEroor);
            }
        }
        #endregion
    }
}
