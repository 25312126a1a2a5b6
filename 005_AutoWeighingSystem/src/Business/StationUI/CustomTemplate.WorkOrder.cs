/*
 * Handles the work-order side of the weighing-station template control, plus the virtual signal
 * hooks, reset and start-button logic around it. The start button drives a switch on runningState:
 * from IDLE it asks the work-order business layer for pending rows, and GetWorkOrder regroups them
 * into work order, scale formula type, section and material-detail trees held in listWorkOrders,
 * then starts the system if anything was loaded. Later steps take one order at a time.
 * UpdateCurrentBatchFormula copies an order into CurrentWorkOrder for its next batch,
 * UpdateCurrentBatchRubberFormula queues rubber sections in listRubberSectionFormulaModels, and
 * UpdateWorkerProcess publishes process steps into the shared SystemClass.RealTimeValue notifies.
 * The ON_ hooks forward signal changes to the matching device actions. Reset and completion saving
 * run on background workers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Common;
using AutoScale.Model.AWS;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// CustomTemplate.cs
    /// 定制模块基类,使用该模块作为模板用来组件称重站
    /// </summary>
    public partial class CustomTemplate : Control
    {
        #region 方法WarFunction
        protected virtual void ON_Reset()
        {
            // Maps a reset notification onto the station state. The first call after loading only
            // clears isInitLoad and probes the PLC. Later calls keep an Error state, showing the
            // red ERROR title with disabled buttons. A manual station stays MANUAL, and every
            // other state drops to IDLE through MState. Exceptions are logged and swallowed.
            try
            {
                // isInitLoad makes the initial PLC probe happen exactly once. Without clearing it
                // here, every reset would probe again and never reach the state mapping below.
                if (isInitLoad)
                {
                    isInitLoad = false;
                    TestPLCState();
                    return;
                }
                else
                {
                    if (runningState == RunningState.Error)
                    {
                        // Only Error is handled by writing runningState and the display fields
                        // directly: white text on red (255, 0, 0) with the button disabled. The
                        // other branches go through MState.
                        TitleName = "ERROR";
                        runningState = RunningState.Error;
                        btnEnable = false;
                        f_Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        b_Color = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));

                    }
                    else if (runningState == RunningState.MANUAL)//手动
                    {
                        // A reset while in manual mode keeps the station manual instead of sending
                        // it back to IDLE.
                        MState = RunningState.MANUAL;                        
                    }
                    else
                    {
                        MState = RunningState.IDLE;                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed reset leaves the state as it was before the
                // call.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        protected virtual void ON_SystemReadyOFF()
        {
            // Virtual hook so a derived station can add work around the system-ready-off signal.
            // By default it only forwards.
            SystemReadyOFF();
        }
        /// <summary>
        /// 当该对象为新建工单时发送到另一个对象中
        /// </summary>
        protected virtual void ON_UpdateWorkBatch()
        {
            // The null check skips raising UpdateWorkBatch when nothing is subscribed.
            // UpdateCurrentBatchFormula raises the same delegate after rebuilding
            // CurrentWorkOrder.
            if (UpdateWorkBatch != null)
            {
                UpdateWorkBatch();
            }
        }
        protected virtual void ON_ScaleMeteringFlag(bool BMetering)
        {
            // Keeps the shared A-metering lamp in step with a scale's metering flag. Turning on
            // only calls ON_AMeteringON while the lamp is not lit yet, so repeated true flags send
            // a single command.
            if (BMetering)
            {
                if (!SystemClass.RealTimeValue.lightsNotify.AMetering)
                {
                    ON_AMeteringON();
                }
            }
            else
            {
                // Turning off waits until the host, deputy and liquid scales all report no
                // suction. One scale finishing therefore does not switch A-metering off while
                // another is still drawing material, and the command is sent only if the lamp is
                // currently lit.
                if ((!SystemClass.RealTimeValue.HostRealTimeValue.isSuction) && (!SystemClass.RealTimeValue.DeputyRealTimeValue.isSuction) && (!SystemClass.RealTimeValue.LiquidRealTimeValue.isSuction))
                {
                    if (SystemClass.RealTimeValue.lightsNotify.AMetering)
                    {
                        ON_AMeteringOFF();
                    }
                }
            }
        }
        protected virtual void ON_ACallON()
        {
            // From here on, each ON_ method forwards one-to-one to its A/B call, metering,
            // discharge or discharge-ready action. Because they are virtual, a derived station can
            // replace a single signal without touching the others.
            ACallON();
        }
        protected virtual void ON_ACallOFF()
        {
            ACallOFF();
        }
        protected virtual void ON_BCallON()
        {
            BCallON();
        }
        protected virtual void ON_BCallOFF()
        {
            BCallOFF();
        }
        protected virtual void ON_AMeteringON()
        {
            AMeteringON();
        }
        protected virtual void ON_AMeteringOFF()
        {
            AMeteringOFF();
        }
        protected virtual void ON_BMeteringON()
        {
            BMeteringON();
        }
        protected virtual void ON_BMeteringOFF()
        {
            BMeteringOFF();
        }
        protected virtual void ON_ADischargeON()
        {
            ADischargeON();
        }
        protected virtual void ON_ADischargeOFF()
        {
            ADischargeOFF();
        }
        protected virtual void ON_BDischargeON()
        {
            BDischargeON();
        }
        protected virtual void ON_BDischargeOFF()
        {
            BDischargeOFF();
        }
        protected virtual void ON_ADischargeReadyON()
        {
            ADischargeReadyON();
        }
        protected virtual void ON_ADischargeReadyOFF()
        {
            ADischargeReadyOFF();
        }
        protected virtual void ON_BDischargeReadyON()
        {
            BDischargeReadyON();
        }
        protected virtual void ON_BDischargeReadyOFF()
        {
            BDischargeReadyOFF();
        }
        public virtual void ON_MixerReset()
        {

        }
        #endregion
        /// <summary>
        /// Rubber upload and call handshake flags, auto/manual mode and laser states, as virtual
        /// auto-properties. A derived station can back them with its own signals; until then each
        /// reads false.
        /// </summary>
        protected virtual Boolean RubberUploadStart { get; set; }
        protected virtual Boolean RubberUploadRequest { get; set; }
        protected virtual Boolean RubberCallStart { get; set; }
        protected virtual Boolean RubberCallRequest { get; set; }
        protected virtual Boolean Rubber_AUTO { get; set; }
        protected virtual Boolean Rubber_MANUAL { get; set; }
        protected virtual Boolean RubberLaser { get; set; }
        protected virtual Boolean RubberDeliverLaser { get; set; }
        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        private Boolean InitFunction()
        {
            // Prepares conduit labels and the line list, and returns whether enough lines are
            // configured. Each slot of strConduitNo gets a two-digit label, and
            // listEmptyFormulaDetails gets one blank detail per slot. Index 4, for example, gives
            // label NO.05, ConduitNoSort 5 and Sequence 4. Any exception is logged and reported as
            // false.
            try
            {
                // Cleared first so that calling initialisation again does not append a second set
                // of blank details.
                listEmptyFormulaDetails.Clear();
                FormulaDetail entity;
                for (int i = 0; i < strConduitNo.Length; i++)
                {
                    // The "00" format pads to two digits: index 0 gives NO.01 and index 9 gives
                    // NO.10. Auto-discharge sections later match formula rows against exactly
                    // these labels.
                    strConduitNo[i] = "NO." + (i + 1).ToString("00");
                    entity = new FormulaDetail();
                    entity.ConduitNo = "NO." + (i + 1).ToString("00");
                    entity.ConduitNoSort = i + 1;
                    entity.Sequence = i;
                    listEmptyFormulaDetails.Add(entity);
                }
                // LineNo is a comma-separated setting; "1,2", for example, splits into two line
                // numbers. GetWorkOrder queries with this array when the start button is pressed.
                strLineNo = SystemClass.SystemSetting.LineNo.Split(',');
                // Machine type "2" needs at least two configured lines. Every other machine type
                // needs at least one.
                if (SystemClass.SystemSetting.MachineType == "2")
                {
                    if (strLineNo.Length < 2)
                        return false;
                    return true;  
                }
                else
                {
                    if (strLineNo.Length < 1)
                        return false;
                    return true;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base call runs first, so the control's own size handling is never skipped by the
            // font update below.
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                // Scales the button font with the control. nHeight holds the new width and dWidth
                // the new height, and only the height feeds the font. A control 40 units high, for
                // example, gets btnFontSize 16. Zero or negative sizes return early, so the font
                // is never set to 0.
                double nHeight = sizeInfo.NewSize.Width;
                double dWidth = sizeInfo.NewSize.Height;
                if (nHeight <= 0 || dWidth <= 0)
                    return;
                btnFontSize = dWidth / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        /// <summary>
        /// 自动启动程序
        /// </summary>
        public void SystemRun()
        {
            // Auto start only sends the system-ready-on signal. btnStart_Click calls this after at
            // least one work order has been loaded.
            SystemReadyON();
        }
        /// <summary>
        /// 复位
        /// </summary>
        public void SystemReset()
        {
            // A station in Error cannot be reset from here. ON_Reset likewise keeps Error.
            if (runningState == RunningState.Error)
                return;
            try
            {
                // The flag reset and the reset-off write run on a background worker, off the
                // calling thread. The completion handler disposes the worker.
                using (System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker())
                {
                    backgroundWorker.DoWork += (System.Object send, DoWorkEventArgs args) =>
                    {
                        // ResetBool runs before SystemResetOFF, so every is* flag is already true
                        // when the reset-off signal goes out.
                        ResetBool();
                        SystemResetOFF();
                    };
                    backgroundWorker.RunWorkerCompleted += (System.Object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only failures while setting up or starting the worker land here. An exception
                // thrown inside DoWork is not caught by this block.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }

        }
        public void AutoManual()
        {
            try
            {
                // Toggles between automatic and manual. From IDLE it writes {"0", "1"}, and from
                // MANUAL it writes {"1", "0"}. In Ready, RUNNING, Pause or Error nothing is
                // written.
                if (runningState == RunningState.IDLE)
                {
                    AutoManualWrite(new string[] { "0", "1" });
                }
                else if (runningState == RunningState.MANUAL)
                {
                    AutoManualWrite(new string[] { "1", "0" });
                }
            }
            catch(Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        private void ResetBool()
        {
            // Sets each of the is* flags to true. SystemReset calls this on its worker thread just
            // before the reset-off signal.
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
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // The start button's action depends on runningState. IDLE loads work orders and starts
            // only if at least one was found. Ready cancels back to IDLE with a reset, RUNNING
            // pauses, Pause resumes, and Error does nothing.
            switch (runningState)
            {
                case RunningState.IDLE:
                    // Cleared before loading because GetWorkOrder only appends. Without this, a
                    // second start would carry the earlier orders twice.
                    listWorkOrders.Clear();
                    GetWorkOrder(strLineNo);
                    // If the query returns no rows, or GetWorkOrder logs an exception, the list
                    // stays empty and the station remains IDLE.
                    if (listWorkOrders.Count > 0)
                    {
                        SystemRun();
                    }

                    break;
                case RunningState.Ready:
                    // MState is set to IDLE before SystemReset runs. SystemReset then proceeds
                    // because runningState is not Error.
                    MState = RunningState.IDLE;
                    SystemReset();
                    break;
                case RunningState.RUNNING:
                    PauseON();
                    break;
                case RunningState.Pause:
                    PauseOFF();
                    break;
                case RunningState.Error:
                    break;
            }
        }
        /// <summary>
        /// 获取工单
        /// </summary>
        /// <returns></returns>
        protected virtual void GetWorkOrder(string[] strLineNo)
        {
            // Reads pending order rows for the given lines and appends them to listWorkOrders as a
            // tree. A null result or a data set without tables adds nothing. An exception is
            // logged as production info and leaves any orders already appended in place.
            try
            {
                DataSet ds = b_WorkOrder.GetWorkOrderDetail(strLineNo);
                if (ds != null && ds.Tables.Count > 0)
                {
                    List<FormulaDetail> ltWorksFormula = chFormulaModel.ConvertToList(ds.Tables[0]);
                    // Grouping on an anonymous type compares all six keys. Two rows of the same
                    // order with different CurrentBatch values, for example, become two separate
                    // WorkOrder entries.
                    var groupWorks = ltWorksFormula.GroupBy(lw => new
                    {
                        lw.LineNo,
                        lw.WorkOrderNo,
                        lw.Batch,
                        lw.CurrentBatch,
                        lw.StartBatch,
                        lw.FormulaNo
                    });
                    WorkOrder entity;
                    ScaleFormulaType entityScaleFormulas;
                    SectionFormula entitySectionFormulas;
                    FormulaDetail entityFormulaDetails;
                    foreach (var item in groupWorks)
                    {
                        entity = new WorkOrder();
                        entity.listScaleFormulas = new List<ScaleFormulaType>();
                        
                        entity.LineNo = item.Key.LineNo;
                        entity.WorkOrderNo = item.Key.WorkOrderNo;
                        entity.FormulaNo = item.Key.FormulaNo;
                        entity.Batch = item.Key.Batch;
                        // FinishBatch starts equal to the planned Batch, and isComplete starts
                        // true. RubberCurrentBatch mirrors CurrentBatch from the rows.
                        entity.FinishBatch = item.Key.Batch;
                        entity.isComplete = true;
                        entity.CurrentBatch = item.Key.CurrentBatch;
                        entity.RubberCurrentBatch = item.Key.CurrentBatch;
                        entity.StartBatch = item.Key.StartBatch;
                        
                        entity.FormulaNo = item.Key.FormulaNo;
                        // The shared rubber batch counter is overwritten for every order, so after
                        // the loop it holds the CurrentBatch of the last group enumerated.
                        // UpdateCurrentBatchRubberFormula counts up from this value.
                        SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch = item.Key.CurrentBatch;
                        // Inside one order, rows are split by formula type. The key is an
                        // anonymous type so that it compares by value.
                        var groupFormulaTypes = item.ToList().GroupBy(ft => new { ft.FormulaType });
                        foreach (var item1 in groupFormulaTypes)
                        {
                            entityScaleFormulas = new ScaleFormulaType();
                            entityScaleFormulas.FormulaType = item1.Key.FormulaType;
                            entityScaleFormulas.listSectionFormulas = new List<SectionFormula>();
                            // Each formula type is split again by the pair of Section and
                            // Interval. The same section number with a different interval
                            // therefore yields two SectionFormula entries.
                            var groupSectionTypes = item1.ToList().GroupBy(se => new { se.Section, se.Interval});
                            foreach (var item2 in groupSectionTypes)
                            {
                                entitySectionFormulas = new SectionFormula();
                                entitySectionFormulas.Section = item2.Key.Section;
                                entitySectionFormulas.Interval = item2.Key.Interval;
                                entitySectionFormulas.listFormulaDetails = new List<FormulaDetail>();
                                foreach (var item3 in item2.ToList())
                                {
                                    // Each detail is a new object filled field by field from the
                                    // converted row, including Inch, MaterialType, Sequence and
                                    // both bucket numbers.
                                    entityFormulaDetails = new FormulaDetail();
                                    entityFormulaDetails.MaterialNo = item3.MaterialNo;
                                    entityFormulaDetails.MaterialName = item3.MaterialName;
                                    entityFormulaDetails.MaterialType = item3.MaterialType;
                                    entityFormulaDetails.Weight = item3.Weight;
                                    entityFormulaDetails.AreaNo = item3.AreaNo;
                                    entityFormulaDetails.BarrelNo = item3.BarrelNo;
                                    entityFormulaDetails.Batch = item3.Batch;
                                    entityFormulaDetails.ConduitNo = item3.ConduitNo;
                                    entityFormulaDetails.ConduitNoSort = item3.ConduitNoSort;
                                    entityFormulaDetails.CurrentBatch = item3.CurrentBatch;
                                    entityFormulaDetails.Drop = item3.Drop;
                                    entityFormulaDetails.FormulaType = item3.FormulaType;
                                    entityFormulaDetails.LineNo = item3.LineNo;
                                    entityFormulaDetails.OverproofDown = item3.OverproofDown;
                                    entityFormulaDetails.OverproofUp = item3.OverproofUp;
                                    entityFormulaDetails.Section = item3.Section;
                                    entityFormulaDetails.Speed = item3.Speed;
                                    entityFormulaDetails.StopValue = item3.StopValue;
                                    entityFormulaDetails.Inch = item3.Inch;
                                    entityFormulaDetails.WorkOrderNo = item3.WorkOrderNo;
                                    entityFormulaDetails.Sequence = item3.Sequence;
                                    entityFormulaDetails.BucketNo = item3.BucketNo;
                                    entityFormulaDetails.BucketGroupNo = item3.BucketGroupNo;
                                    entitySectionFormulas.listFormulaDetails.Add(entityFormulaDetails);
                                }
                                entityScaleFormulas.listSectionFormulas.Add(entitySectionFormulas);
                            }
                            entity.listScaleFormulas.Add(entityScaleFormulas);
                        }
                        listWorkOrders.Add(entity);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ProductionInfo);
            }
        }
        protected virtual Boolean UpdateCurrentBatchFormula(String LineNo)
        {
            try
            {
                // Builds CurrentWorkOrder for the next batch of the first order on the given line.
                // CurrentWorkOrder is cleared even when no order matches, and in that case the
                // method returns false. On a match it returns true after raising UpdateWorkBatch.
                // An exception is logged and returns false.
                WorkOrder work = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                CurrentWorkOrder.WorkOrderClear();
                if (work != null)
                {
                    CurrentWorkOrder.LineNo = work.LineNo;
                    CurrentWorkOrder.WorkOrderNo = work.WorkOrderNo;
                    CurrentWorkOrder.Batch = work.Batch;
                    CurrentWorkOrder.isComplete = work.isComplete;
                    CurrentWorkOrder.FinishBatch = work.FinishBatch;
                    // The working batch is one past the stored count: an order holding
                    // CurrentBatch 3 is prepared and announced as batch 4. This method does not
                    // change the order's own CurrentBatch.
                    CurrentWorkOrder.CurrentBatch = work.CurrentBatch + 1;
                    CurrentWorkOrder.StartBatch = work.StartBatch;
                    //工單號就需要与当前工单号一致
                    //开始单位进行重量设置
                    SystemClass.RealTimeValue.currentProductionNotify.LineNo = work.LineNo;
                    SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = work.WorkOrderNo;
                    SystemClass.RealTimeValue.currentProductionNotify.FormulaNo = work.FormulaNo;
                    // The production notify's Batch takes FinishBatch, which GetWorkOrder set
                    // equal to the planned Batch.
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = work.FinishBatch;
                    SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch = work.CurrentBatch + 1;
                    ScaleFormulaType entityScaleFormulas;
                    SectionFormula entitySectionFormulas;
                    FormulaDetail entityFormulaDetails;
                    CurrentWorkOrder.listScaleFormulas = new List<ScaleFormulaType>();
                    // New lists replace whatever WorkOrderClear left behind. The process list is
                    // left empty by this method.
                    CurrentWorkOrder.listWorkOrderProcess = new List<WorkOrderProcess>();
                    foreach (ScaleFormulaType entityFormulaType in work.listScaleFormulas)
                    {
                        entityScaleFormulas = new ScaleFormulaType();
                        entityScaleFormulas.listSectionFormulas = new List<SectionFormula>();
                        entityScaleFormulas.FormulaType = entityFormulaType.FormulaType;
                        // Formula types "1", "2" and "3" select auto discharge. Any other value,
                        // including "0", which the rubber path filters on, selects manual
                        // discharge.
                        switch (entityFormulaType.FormulaType)
                        {
                            case "1":
                                entityScaleFormulas.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "2":
                                entityScaleFormulas.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "3":
                                entityScaleFormulas.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            default:
                                //默认
                                entityScaleFormulas.FormulaTypeSelection = FormulaTypes.ManualDischarge;
                                break;
                        }

                        foreach (SectionFormula entitySectionFormula in entityFormulaType.listSectionFormulas)
                        {
                            entitySectionFormulas = new SectionFormula();
                            entitySectionFormulas.Section = entitySectionFormula.Section;
                            entitySectionFormulas.Interval = entitySectionFormula.Interval;
                            // Every section copied for the current batch starts in the
                            // DownloadFormula metering state.
                            entitySectionFormulas.meteringState = MeteringState.DownloadFormula;
                            entitySectionFormulas.listFormulaDetails = new List<FormulaDetail>();
                            if (entityScaleFormulas.FormulaTypeSelection == FormulaTypes.AutoDischarge)
                            {
                                // Auto-discharge sections get one detail per conduit slot, in
                                // strConduitNo order. A conduit the formula does not use still
                                // gets an entry carrying only its label, its 1-based sort and
                                // Sequence 13.
                                for (int i = 0; i < strConduitNo.Length; i++)
                                {
                                    entityFormulaDetails = new FormulaDetail();
                                    entityFormulaDetails.ConduitNoSort = i + 1;
                                    entityFormulaDetails.ConduitNo = strConduitNo[i];
                                    entityFormulaDetails.Sequence = 13;
                                    foreach (var item in entitySectionFormula.listFormulaDetails)
                                    {
                                        //找到配方中的各個細項并傳遞給權重記錄站
                                        if (item.ConduitNo == strConduitNo[i])
                                        {
                                            entityFormulaDetails.AreaNo = item.AreaNo;
                                            entityFormulaDetails.BarrelNo = item.BarrelNo;
                                            entityFormulaDetails.Batch = item.Batch;
                                            // CurrentBatch comes from CurrentWorkOrder, meaning
                                            // the incremented batch, not from the stored row.
                                            entityFormulaDetails.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                            entityFormulaDetails.Drop = item.Drop;
                                            entityFormulaDetails.FormulaType = item.FormulaType;
                                            entityFormulaDetails.LineNo = item.LineNo;
                                            entityFormulaDetails.MaterialNo = item.MaterialNo;
                                            entityFormulaDetails.MaterialName = item.MaterialName;
                                            entityFormulaDetails.OverproofDown = item.OverproofDown;
                                            entityFormulaDetails.OverproofUp = item.OverproofUp;
                                            entityFormulaDetails.Section = item.Section;
                                            entityFormulaDetails.Sequence = item.Sequence;
                                            entityFormulaDetails.Speed = item.Speed;
                                            entityFormulaDetails.StopValue = item.StopValue;
                                            entityFormulaDetails.Inch = item.Inch;
                                            entityFormulaDetails.Weight = item.Weight;
                                            entityFormulaDetails.WorkOrderNo = item.WorkOrderNo;
                                            entityFormulaDetails.BucketNo = item.BucketNo;
                                            entityFormulaDetails.BucketGroupNo = item.BucketGroupNo;
                                        }
                                    }
                                    entitySectionFormulas.listFormulaDetails.Add(entityFormulaDetails);
                                }
                            }
                            else
                            {
                                // Manual-discharge sections copy only the formula's own rows, in
                                // stored order, without adding blank conduits. Inch and BucketNo
                                // are not copied on this path.
                                foreach (var item in entitySectionFormula.listFormulaDetails)
                                {
                                    entityFormulaDetails = new FormulaDetail();
                                    entityFormulaDetails.ConduitNoSort = item.ConduitNoSort;
                                    entityFormulaDetails.ConduitNo = item.ConduitNo;
                                    entityFormulaDetails.AreaNo = item.AreaNo;
                                    entityFormulaDetails.BarrelNo = item.BarrelNo;
                                    entityFormulaDetails.Batch = item.Batch;
                                    entityFormulaDetails.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                    entityFormulaDetails.Drop = item.Drop;
                                    entityFormulaDetails.FormulaType = item.FormulaType;
                                    entityFormulaDetails.LineNo = item.LineNo;
                                    entityFormulaDetails.MaterialNo = item.MaterialNo;
                                    entityFormulaDetails.MaterialName = item.MaterialName;
                                    entityFormulaDetails.OverproofDown = item.OverproofDown;
                                    entityFormulaDetails.OverproofUp = item.OverproofUp;
                                    entityFormulaDetails.Section = item.Section;
                                    entityFormulaDetails.Sequence = item.Sequence;
                                    entityFormulaDetails.Speed = item.Speed;
                                    entityFormulaDetails.StopValue = item.StopValue;
                                    entityFormulaDetails.Weight = item.Weight;
                                    entityFormulaDetails.WorkOrderNo = item.WorkOrderNo;
                                    entityFormulaDetails.BucketGroupNo = item.BucketGroupNo;
                                    entitySectionFormulas.listFormulaDetails.Add(entityFormulaDetails);
                                }
                            }
                            entityScaleFormulas.listSectionFormulas.Add(entitySectionFormulas);
                        }
                        CurrentWorkOrder.listScaleFormulas.Add(entityScaleFormulas);
                    }
                    if (UpdateWorkBatch != null)
                    {
                        // Subscribers are told only after CurrentWorkOrder is fully rebuilt, so
                        // they see the complete next batch.
                        UpdateWorkBatch();
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// 更新混炼胶阶算
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <returns></returns>
        protected virtual Boolean UpdateCurrentBatchRubberFormula(String WorkOrderNo)
        {
            try
            {
                // Queues the next rubber batch for the order with this number. If its type "0"
                // formula exists and the shared counter is below FinishBatch, the counter is
                // advanced and each section is added to listRubberSectionFormulaModels. For
                // example, counter 2 with FinishBatch 5 queues batch 3, while counter 5 queues
                // nothing. The method returns false only when the order lacks a type "0" formula
                // or an exception is logged. An unknown order number or an already finished count
                // still returns true.
                WorkOrder work = listWorkOrders.Where(ln => ln.WorkOrderNo == WorkOrderNo).FirstOrDefault();
                if (work != null)
                {
                    ScaleFormulaType entityScaleFormulas = work.listScaleFormulas.Where(ft => ft.FormulaType == "0").FirstOrDefault();
                    if (entityScaleFormulas != null)
                    {
                        if (SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch < work.FinishBatch)
                        {
                            // Incremented once before the section loop, so every section queued by
                            // this call carries the same batch number.
                            SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch++;

                            SectionFormula entitySectionFormulas;
                            FormulaDetail entityFormulaDetails;
                            foreach (SectionFormula entitySectionFormula in entityScaleFormulas.listSectionFormulas)
                            {
                                entitySectionFormulas = new SectionFormula();
                                //工單號就需要与当前工单号一致
                                //开始单位进行重量设置
                                SystemClass.RealTimeValue.currentRubberNotify.WorkOrderNo = work.WorkOrderNo;
                                SystemClass.RealTimeValue.currentRubberNotify.Batch = work.Batch;
                                SystemClass.RealTimeValue.currentRubberNotify.FinishBatch = work.FinishBatch;
                                SystemClass.RealTimeValue.currentRubberNotify.FormulaNo = work.FormulaNo;
                                if (entityScaleFormulas.listSectionFormulas.Count > 0)
                                {
                                    // CurrentRubberMaxSection holds the highest Section number in
                                    // the formula; sections 1, 2 and 3, for example, give 3. The
                                    // Count check keeps Max from throwing on an empty sequence.
                                    SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberMaxSection = entityScaleFormulas.listSectionFormulas.Max(sm => sm.Section);
                                }
                                entitySectionFormulas.CurrentBatch = SystemClass.RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                                entitySectionFormulas.Section = entitySectionFormula.Section;
                                entitySectionFormulas.Interval = entitySectionFormula.Interval;
                                // Rubber sections track progress in rubberMeteringState rather
                                // than meteringState, starting at DownloadFormula. Each material
                                // starts at WaitMetering.
                                entitySectionFormulas.rubberMeteringState = MeteringState.DownloadFormula;
                                entitySectionFormulas.listFormulaDetails = new List<FormulaDetail>();
                                foreach (var item in entitySectionFormula.listFormulaDetails)
                                {
                                    entityFormulaDetails = new FormulaDetail();
                                    entityFormulaDetails.ConduitNo = item.ConduitNo;
                                    entityFormulaDetails.ConduitNoSort = item.ConduitNoSort;
                                    entityFormulaDetails.AreaNo = item.AreaNo;
                                    entityFormulaDetails.BarrelNo = item.BarrelNo;
                                    entityFormulaDetails.Batch = item.Batch;
                                    entityFormulaDetails.CurrentBatch = entitySectionFormulas.CurrentBatch;
                                    entityFormulaDetails.Drop = item.Drop;
                                    entityFormulaDetails.FormulaType = item.FormulaType;
                                    entityFormulaDetails.LineNo = item.LineNo;
                                    entityFormulaDetails.MaterialNo = item.MaterialNo;
                                    entityFormulaDetails.MaterialName = item.MaterialName;
                                    entityFormulaDetails.MaterialType = item.MaterialType;
                                    entityFormulaDetails.OverproofDown = item.OverproofDown;
                                    entityFormulaDetails.OverproofUp = item.OverproofUp;
                                    entityFormulaDetails.Section = item.Section;
                                    entityFormulaDetails.Sequence = item.Sequence;
                                    entityFormulaDetails.Speed = item.Speed;
                                    entityFormulaDetails.StopValue = item.StopValue;
                                    entityFormulaDetails.Weight = item.Weight;
                                    entityFormulaDetails.WorkOrderNo = item.WorkOrderNo;
                                    entityFormulaDetails.materialMeteringState = MaterialMeteringState.WaitMetering;
                                    entitySectionFormulas.listFormulaDetails.Add(entityFormulaDetails);
                                }
                                // Sections are appended. This method never removes entries, so
                                // sections from earlier calls stay in the list.
                                listRubberSectionFormulaModels.Add(entitySectionFormulas);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        /// <summary>
        /// 更新工序
        /// </summary>
        /// <param name="WorkderOrderNo"></param>
        /// <returns></returns>
        protected virtual Boolean UpdateWorkerProcess(String WorkderOrderNo)
        {
            try
            {

                // Publishes the process steps of the matching order into the shared process
                // notify. It clears the previous details, sets order number, batch and StartBatch
                // as the current batch, records the first and last IN0/IN1 steps, raises
                // ProcessRun and copies every step. It returns true whether or not the order was
                // found or an exception was logged.
                WorkOrder work = listWorkOrders.Where(ln => ln.WorkOrderNo == WorkderOrderNo).FirstOrDefault();
                if (work != null)
                {
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Clear();
                    SystemClass.RealTimeValue.processNotify.WorkOrderNo = work.WorkOrderNo;
                    SystemClass.RealTimeValue.processNotify.Batch = work.Batch;
                    SystemClass.RealTimeValue.processNotify.CurrentBatch = work.StartBatch;
                    // The first step in list order whose ConfigCode is IN1 or IN0 becomes
                    // FirstProcess. LastOrDefault over the same filter below gives LastProcess.
                    WorkOrderProcess entity = work.listWorkOrderProcess.Where(configcode => configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0").FirstOrDefault();
                    if (entity != null)
                    {
                        SystemClass.RealTimeValue.processNotify.FirstProcess.SN = entity.SN;
                        SystemClass.RealTimeValue.processNotify.FirstProcess.StepNo = entity.StepNo;
                        SystemClass.RealTimeValue.processNotify.FirstProcess.ConfigCode = entity.ConfigCode;
                    }
                    var endProcess = work.listWorkOrderProcess.Where(configcode => configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0").LastOrDefault();
                    if (entity != null)
                    {
                        SystemClass.RealTimeValue.processNotify.LastProcess.SN = endProcess.SN;
                        SystemClass.RealTimeValue.processNotify.LastProcess.StepNo = endProcess.StepNo;
                        SystemClass.RealTimeValue.processNotify.LastProcess.ConfigCode = endProcess.ConfigCode;
                        // LastProcess.MixingTime is the sum of MixingTime over steps whose SN is
                        // at or after the last IN step. If that sum is 0, the value falls back to
                        // 180. For example, qualifying times of 0, 60 and 90 give 150. When no
                        // step qualifies, 240 is used.
                        if (work.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Count() > 0)
                        {
                            SystemClass.RealTimeValue.processNotify.LastProcess.MixingTime = work.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Sum(mt => mt.MixingTime) == 0 ? 180 : work.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Sum(mt => mt.MixingTime);
                        }
                        else
                        {
                            SystemClass.RealTimeValue.processNotify.LastProcess.MixingTime = 240;
                        }
                    }
                    // ProcessRun is raised for any order that is found, even when no IN0/IN1 step
                    // exists and First and Last were not updated.
                    SystemClass.RealTimeValue.processNotify.ProcessRun = true;
                    foreach (var item in work.listWorkOrderProcess)
                    {
                        // Each step is copied into a new WorkOrderProcessNotify entry, so the
                        // notify list holds its own objects rather than the order's process
                        // entries.
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(new WorkOrderProcessNotify()
                        {
                            WorkOrderNo = item.WorkOrderNo,
                            SN = item.SN,
                            StepNo = item.StepNo,
                            ConfigCode = item.ConfigCode,
                            MixingTime = item.MixingTime,
                            ProcessMassage = item.ProcessMassage
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
            return true;
        }

        protected virtual void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                // Saves a completion record through the weighing-record layer on a background
                // worker, and the caller returns immediately. Failures inside the worker are
                // logged as production info, while failures starting the worker are logged as
                // errors. The completion handler disposes the worker.
                using (System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker())
                {
                    backgroundWorker.DoWork += (System.Object send, DoWorkEventArgs args) =>
                    {
                        try
                        {
                            b_WeighingRecord.AddWorkOrderCompletion(workOrderCompletionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ProductionInfo);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (System.Object send, RunWorkerCompletedEventArgs args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
    }
}
