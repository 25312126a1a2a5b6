/*
 * Drives the mixer process steps of a weighing station and loads the work orders it runs. The
 * confirmation methods check an incoming step number and config code against the shared
 * RealTimeValue.processNotify state. Entries in its process-detail list with ProcessState 0 are
 * treated as pending, and they are set to 1 once handled. A first-step confirmation records
 * man-hours and starts the mixer read once per section. A last-step confirmation starts the
 * discharge watch and a background countdown over the last process's mixing time; when that
 * countdown completes it may end the work order and restart the mixing-value read. GetWorkOrder
 * builds nested work order, scale formula, section and detail lists from a data set and attaches
 * each order's mixer processes, while GetMaterialQty fetches a scale's material quantity and
 * barcode in the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ServiceProcess;
using System.Threading;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using Mitsubishi;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using OPC;
using UserAuthority;
using MessageBox = System.Windows.Forms.MessageBox;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest
    {
        #region 

        /// <summary>
        /// 第一段工艺确认量完成
        /// </summary>
        /// <param name="Step"></param>
        /// <param name="ConfigCode"></param>
        /// <returns></returns>
        private bool FirstProcessConfirmation(int Step, string ConfigCode)
        {
            // Confirms the first process step: returns true only when both the step number and the
            // config code match processNotify.FirstProcess. Exceptions are logged and reported as
            // false.
            try
            {
                // Both values must match. For example, with FirstProcess {IN1, 2}, a call with
                // Step 2 and "IN0" returns false and changes no state.
                if (RealTimeValue.processNotify.FirstProcess.ConfigCode == ConfigCode && RealTimeValue.processNotify.FirstProcess.StepNo == Step)
                {
                    // A section that is already running was flagged at the later
                    // isSectionProcesRun assignment by an earlier confirmation. Setting
                    // isProcessEnd here makes a countdown loop that is still running return early,
                    // without clearing the section flag.
                    if (RealTimeValue.processNotify.isSectionProcesRun)
                    {
                        RealTimeValue.processNotify.isProcessEnd = true;
                    }
                    // Resets the last-step flag and refreshes the batch counters from the current
                    // work order. Batch takes the work order's FinishBatch and is later compared
                    // with CurrentBatch in the countdown's completion handler to detect the final
                    // batch.
                    RealTimeValue.processNotify.isLastProcess = false;
                    RealTimeValue.processNotify.ClearProcess();
                    RealTimeValue.processNotify.CurrentBatch = this.CurrentWorkOrder.CurrentBatch;
                    RealTimeValue.processNotify.Batch = this.CurrentWorkOrder.FinishBatch;
                    // Man-hours are recorded on every matching confirmation while data collection
                    // is on, even when the section is already running.
                    if (SystemSetting.DataCollection)
                    {
                        b_WeighingRecord.AddManHours(new AutoScale.Model.AWS.ManHours()
                        {
                            Batch = CurrentWorkOrder.CurrentBatch,
                            Corp = this.CurrentWorkOrder.BU_Code,
                            MachineID = SystemSetting.MachineID,
                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                        });

                        // Returning here keeps the mixer read from being started a second time for
                        // the same section.
                        if (RealTimeValue.processNotify.isSectionProcesRun)
                        {
                            return true;
                        }

                        // The flag is set before the read starts and is cleared only by the
                        // countdown once mixing time elapses or discharge completes. It stays set
                        // even when masterDc is null.
                        RealTimeValue.processNotify.isSectionProcesRun = true;

                        if (masterDc != null)
                        {

                            masterDc.mixerReadValueRun();
                        }
                    }
                    return true;
                }

                // No match with the first process step.
                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return false;
            }
        }

        /// <summary>
        /// 最后一段工艺确认量完成
        /// </summary>
        /// <param name="Step"></param>
        /// <param name="ConfigCode"></param>
        /// <returns></returns>
        private bool LastProcessConfirmation(int Step, string ConfigCode)
        {
            // Confirms the last process step against processNotify.LastProcess. On a match it
            // marks the last step, optionally starts the discharge watch, and launches the
            // countdown. It returns true as soon as the countdown has been started, without
            // waiting for the mixing time.
            try
            {
                if (RealTimeValue.processNotify.LastProcess.ConfigCode == ConfigCode && RealTimeValue.processNotify.LastProcess.StepNo == Step)
                {
                    // The countdown's completion handler ends the work order only while this flag
                    // is still true.
                    RealTimeValue.processNotify.isLastProcess = true;

                    RealTimeValue.processNotify.BU_Code = this.CurrentWorkOrder.BU_Code;

                    RealTimeValue.processNotify.ClearProcess();

                    if (SystemSetting.DataCollection)
                    {
                        if (masterDc != null)
                        {
                            // The discharge-end flag is reset before DischargeOkRun is started, so
                            // the countdown loop only breaks on a discharge signal that arrives
                            // after this point.
                            RealTimeValue.processNotify.isDischargeProcessEnd = false;
                            arrLog = new ArrayList();
                            // Writes a Mixer business log entry before the discharge read starts.
                            arrLog.Add("main开始获取排料到位");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Bus, "Mixer");
                            masterDc.DischargeOkRun();
                        }
                    }

                    //发送工艺通知
                    ProcessNotify process = new ProcessNotify();
                    // These four values are copied into a separate ProcessNotify, which is the
                    // object the countdown completion later passes to mixingReadValueRun.
                    process.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                    process.Batch = RealTimeValue.processNotify.Batch;
                    process.CurrentBatch = RealTimeValue.processNotify.CurrentBatch;
                    process.BU_Code = RealTimeValue.processNotify.BU_Code;
                    ProcessCountdown(process);

                    return true;
                }

                // No match with the last process step.
                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return false;
            }
        }

        private bool ProcessConfirmation(int Step, string ConfigCode)
        {
            // Returns true only when the first pending IN1 or IN0 entry in list order has exactly
            // the given config code and step. Confirmations therefore have to arrive in the order
            // of the list.
            try
            {
                // Rejects the step when a process is running for a different work order than the
                // station's current one. For example, running "A" while the current order is "B"
                // returns false. The check is skipped when the current work order number is empty.
                if (!string.IsNullOrEmpty(CurrentWorkOrder.WorkOrderNo) && RealTimeValue.processNotify.ProcessRun && RealTimeValue.processNotify.WorkOrderNo != CurrentWorkOrder.WorkOrderNo)
                {
                    return false;
                }

                // FirstOrDefault takes the earliest pending entry of either code, so a pending IN1
                // placed before an IN0 blocks the IN0 from matching.
                WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => (configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0") && configcode.ProcessState == 0).FirstOrDefault();

                if (process != null)
                {
                    if (process.ConfigCode == ConfigCode && process.StepNo == Step)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return false;
            }
        }

        private bool ProcessConfirmation(string ConfigCode)
        {
            // Handles the IN0 step as one unit. If the first pending IN0 entry matches, it runs
            // the first confirmation, sleeps one second on the calling thread, marks the entry
            // done, runs the last confirmation and refreshes the display.
            try
            {
                WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => configcode.ConfigCode == "IN0" && configcode.ProcessState == 0).FirstOrDefault();

                if (process != null)
                {
                    if (process.ConfigCode == ConfigCode)
                    {
                        // The results of the first and last confirmations are ignored, so the
                        // method returns true whenever the pending IN0 entry matched.
                        FirstProcessConfirmation(process.StepNo, "IN0");

                        Thread.Sleep(1000);

                        // The entry is marked done before the last confirmation, so any later
                        // lookup that filters on ProcessState 0 skips it.
                        process.ProcessState = 1;

                        LastProcessConfirmation(process.StepNo, "IN0");

                        RealTimeValue.processNotify.UpdateShowProcess();

                        return true;
                    }
                }

                // Returns false when there is no pending IN0 entry or when ConfigCode is not
                // "IN0".
                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return false;
            }
        }

        #endregion



        #region

        /// <summary>
        /// 返回胶料工艺段数 
        /// </summary>
        /// <returns></returns>
        private int RubberProcessStep()
        {
            // Returns the step number of the first pending IN0 entry. It returns -1 when no IN0 is
            // pending but at least one IN1 is, and 0 when nothing is pending or an exception
            // occurs.
            try
            {
                // For example, with the list [IN1 step 1 done, IN1 step 2 pending, IN0 step 3
                // pending] the result is 3. With the same list but step 3 already done, the result
                // is -1.
                WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => configcode.ConfigCode == "IN0" && configcode.ProcessState == 0).FirstOrDefault();

                if (process != null)
                {
                    return process.StepNo;
                }

                if (RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => configcode.ConfigCode == "IN1" && configcode.ProcessState == 0).Count() > 0)
                {
                    return -1;
                }



                return 0;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return 0;
            }
        }
        #endregion

        /// <summary>
        /// 更新工艺状态
        /// </summary>
        /// <param name="Step"></param>
        /// <param name="ConfigCode"></param>
        /// <returns></returns>
        private bool UpdateProcessState(int Step, string ConfigCode)
        {
            // Marks the first pending entry with this config code and step as done, refreshes the
            // display and logs the batch and step. A second call for the same step finds no
            // pending entry and returns false.
            try
            {
                WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(configcode => configcode.ConfigCode == ConfigCode && configcode.StepNo == Step && configcode.ProcessState == 0).FirstOrDefault();

                if (process != null)
                {
                    process.ProcessState = 1;

                    RealTimeValue.processNotify.UpdateShowProcess();

                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("批次 {0}", RealTimeValue.processNotify.CurrentBatch));
                    arrLog.Add(string.Format("工艺歩序 {0} 段数 {1}", ConfigCode, Step));
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Abr);

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);

                return false;
            }
        }



        #region 工艺倒计时



        /// <summary>
        /// 工艺倒计时
        /// </summary>
        private void ProcessCountdown(ProcessNotify process)
        {
            // Without data collection, isProcessEnd is set first. This makes the worker loop
            // return on its first pass, as long as the mixing time is positive and discharge has
            // not ended, so the completion handler runs almost at once.
            try
            {
                if (!SystemSetting.DataCollection)
                {
                    RealTimeValue.processNotify.isProcessEnd = true;
                }

                using (BackgroundWorker bkNotify = new BackgroundWorker())
                {
                    //do work
                    bkNotify.DoWork += (send, args) =>
                    {
                        // Counts 100 ms ticks against MixingTime * 1000, which treats MixingTime
                        // as seconds. For example, MixingTime 45 allows up to 450 ticks, about 45
                        // seconds plus sleep overhead.
                        int i = 0;

                        while (i * 100 < RealTimeValue.processNotify.LastProcess.MixingTime * 1000)
                        {
                            // A discharge-end signal breaks out of the loop and goes on to clear
                            // the flags. A process-end signal returns instead and leaves
                            // isSectionProcesRun unchanged.
                            if (RealTimeValue.processNotify.isDischargeProcessEnd)
                            {
                                break;
                            }
                            if (RealTimeValue.processNotify.isProcessEnd)
                            {
                                return;
                            }
                            Thread.Sleep(100);
                            i++;
                        }

                        // Reached when the full mixing time has elapsed or discharge has completed. Clearing the section flag
                        // lets the next first confirmation start the mixer read again.
                        if (i * 100 >= RealTimeValue.processNotify.LastProcess.MixingTime * 1000 || RealTimeValue.processNotify.isDischargeProcessEnd)
                        {
                            RealTimeValue.processNotify.isProcessEnd = false;

                            RealTimeValue.processNotify.isSectionProcesRun = false;
                        }
                    };

                    //run completed
                    bkNotify.RunWorkerCompleted += (send, args) =>
                {
                    // BackgroundWorker raises RunWorkerCompleted on the synchronization context
                    // that was captured when the worker started. When the worker is started from
                    // the UI thread, this handler runs on that thread.
                    try
                    {

                        // The work order ends only on the final batch of the last step. For
                        // example, Batch 10 with CurrentBatch 10 ends it, while CurrentBatch 9
                        // does not.
                        if (RealTimeValue.processNotify.Batch <= RealTimeValue.processNotify.CurrentBatch && RealTimeValue.processNotify.isLastProcess)
                        {
                            // The number is captured before Dispose so that the following
                            // comparison uses the work order that just finished.
                            string currentWorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;

                            RealTimeValue.processNotify.Dispose();
                            RealTimeValue.processNotify.ProcessRun = false;
                            //结束工单排程表里的作业
                            if (!string.IsNullOrEmpty(this.CurrentWorkOrder.WorkOrderNo) && this.CurrentWorkOrder.WorkOrderNo != "" && this.CurrentWorkOrder.WorkOrderNo != currentWorkOrderNo)
                            {
                                UpdateWorkerProcess(this.CurrentWorkOrder.WorkOrderNo);

                                RealTimeValue.processNotify.UpdateShowProcess();
                            }
                        }
                        // These flags are reset on every completion, final batch or not, so the
                        // next last-step confirmation starts from a clean state.
                        RealTimeValue.processNotify.isLastProcess = false;
                        RealTimeValue.processNotify.isProcessEnd = false;

                        if (RealTimeValue.processNotify.isDischargeProcessEnd)
                        {
                            RealTimeValue.processNotify.isDischargeProcessEnd = false;
                        }


                        //启动回转称读取值、称量结束值线程
                        if (SystemSetting.DataCollection)
                        {
                            if (masterDc != null)
                            {
                                //结束称量一次实际值线程
                                if (!RealTimeValue.processNotify.isSectionProcesRun)
                                {
                                    masterDc.DischargeOkStop();
                                }
                                // Restarts the mixing-value read with the snapshot that was taken
                                // when the last step was confirmed.
                                masterDc.mixingReadValueRun(process, true);

                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);
                    }

                    bkNotify.Dispose();
                };

                    // RunWorkerAsync returns immediately, and the countdown continues on a
                    // thread-pool thread.
                    bkNotify.RunWorkerAsync();

                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);
            }
        }

        #endregion 工艺倒计时

        #region 工单关联

        /// <summary>
        /// 获取所有工单
        /// </summary>
        /// <param name="strLineNo"></param>
        private void GetWorkOrder(string[] strLineNo)
        {
            // Loads the detail rows for the given line numbers and appends one WorkOrder per group
            // to listWorkOrders, which is not cleared here. It then attaches the mixer process
            // steps to each order. Exceptions are logged with the Exp type.
            try
            {
                DataSet ds = b_WorkOrder.GetWorkOrderDetail(strLineNo);

                if (ds != null && ds.Tables.Count > 0)
                {

                    List<FormulaDetail> listFormulaModel = chFormulaModel.ConvertToList(ds.Tables[0]);

                    // Rows that share line, BU code, work order, batch, current batch, start batch
                    // and formula number form a single work order.
                    var listWorkOrderFormulas = listFormulaModel
                        .GroupBy(lw => new { lw.LineNo, lw.BU_Code, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch, lw.StartBatch, lw.FormulaNo });

                    WorkOrder workOrder;

                    ScaleFormulaType scaleFormula;

                    SectionFormula sectionFormula;

                    FormulaDetail scaleFormulaType;

                    //工单配方信息赋值
                    foreach (var wof in listWorkOrderFormulas)
                    {
                        workOrder = new WorkOrder();

                        workOrder.listScaleFormulas = new List<ScaleFormulaType>();

                        workOrder.BU_Code = wof.Key.BU_Code;

                        workOrder.LineNo = wof.Key.LineNo;

                        workOrder.WorkOrderNo = wof.Key.WorkOrderNo;

                        workOrder.FormulaNo = wof.Key.FormulaNo;

                        workOrder.Batch = wof.Key.Batch;

                        // FinishBatch starts equal to the planned Batch, and RubberCurrentBatch
                        // starts equal to CurrentBatch. Each loaded order is marked complete.
                        workOrder.FinishBatch = wof.Key.Batch;

                        workOrder.isComplete = true;

                        workOrder.CurrentBatch = wof.Key.CurrentBatch;

                        workOrder.RubberCurrentBatch = wof.Key.CurrentBatch;

                        workOrder.StartBatch = wof.Key.StartBatch;

  
                        //配方投入品种
                        workOrder.FormulaNo = wof.Key.FormulaNo;

                        // currentRubberNotify is overwritten on every group, so after the loop it
                        // holds the values of the last group only.
                        RealTimeValue.currentRubberNotify.CurrentRubberBatch = wof.Key.CurrentBatch;

                        RealTimeValue.currentRubberNotify.FinishBatch = wof.Key.Batch;

                        // Second level: rows are grouped by formula type into a ScaleFormulaType.
                        // Third level: they are grouped by section and interval into a
                        // SectionFormula.
                        var listScaleFormulaTypes = wof.ToList()
                        .GroupBy(ft => new { ft.FormulaType });

                        foreach (var ft in listScaleFormulaTypes)
                        {
                            scaleFormula = new ScaleFormulaType();

                            scaleFormula.FormulaType = ft.Key.FormulaType;

                            scaleFormula.listSectionFormulas = new List<SectionFormula>();

                            var listSectionFormulaDetails = ft.ToList()
                            .GroupBy(se => new { se.Section, se.Interval });

                            foreach (var se in listSectionFormulaDetails)
                            {
                                sectionFormula = new SectionFormula();

                                sectionFormula.Section = se.Key.Section;

                                sectionFormula.Interval = se.Key.Interval;

                                sectionFormula.listFormulaDetails = new List<FormulaDetail>();

                                foreach (var sf in se.ToList())
                                {
                                    // Each row is copied into a new FormulaDetail. Fields not
                                    // listed below keep their default values.
                                    scaleFormulaType = new FormulaDetail();

                                    scaleFormulaType.MaterialNo = sf.MaterialNo;

                                    scaleFormulaType.MaterialType = sf.MaterialType;

                                    scaleFormulaType.Weight = sf.Weight;

                                    scaleFormulaType.AreaNo = sf.AreaNo;

                                    scaleFormulaType.BarrelNo = sf.BarrelNo;

                                    scaleFormulaType.Batch = sf.Batch;

                                    scaleFormulaType.ConduitNo = sf.ConduitNo;

                                    scaleFormulaType.ConduitNoSort = sf.ConduitNoSort;

                                    scaleFormulaType.CurrentBatch = sf.CurrentBatch;

                                    scaleFormulaType.Drop = sf.Drop;

                                    scaleFormulaType.FormulaType = sf.FormulaType;

                                    scaleFormulaType.LineNo = sf.LineNo;

                                    scaleFormulaType.OverproofDown = sf.OverproofDown;

                                    scaleFormulaType.OverproofUp = sf.OverproofUp;

                                    scaleFormulaType.Section = sf.Section;

                                    scaleFormulaType.Speed = sf.Speed;

                                    scaleFormulaType.StopValue = sf.StopValue;

                                    scaleFormulaType.Inch = sf.Inch;

                                    scaleFormulaType.WorkOrderNo = sf.WorkOrderNo;

                                    scaleFormulaType.Sequence = sf.Sequence;

                                    scaleFormulaType.BucketNo = sf.BucketNo;

                                    scaleFormulaType.BucketGroupNo = sf.BucketGroupNo;

                                    sectionFormula.listFormulaDetails.Add(scaleFormulaType);
                                }

                                scaleFormula.listSectionFormulas.Add(sectionFormula);
                            }

                            workOrder.listScaleFormulas.Add(scaleFormula);
                        }

                        listWorkOrders.Add(workOrder);
                    }

                    //工艺赋值
                    if (listWorkOrders.Count > 0)
                    {
                        // A single query covers every work order number in listWorkOrders,
                        // including orders that were already in the list before this call.
                        DataSet ds1 = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());

                        if (ds1.Tables.Count > 0)
                        {
                            // Process rows are grouped by work order number so that each order
                            // receives its full list of steps.
                            List<WorkOrderProcess> listWorkOrderProcess = chWorkOrderProcess.ConvertToList(ds1.Tables[0]);

                            var listWorkOrderProcesses = listWorkOrderProcess
                            .GroupBy(lw => new { lw.WorkOrderNo });

                            foreach (var wop in listWorkOrderProcesses)
                            {
                                // Only the first work order with a given number receives the list,
                                // and its previous process list is replaced rather than appended
                                // to.
                                WorkOrder workOrderFirst = listWorkOrders.Where(wn => wn.WorkOrderNo == wop.Key.WorkOrderNo).FirstOrDefault();

                                if (workOrderFirst != null)
                                {
                                    workOrderFirst.listWorkOrderProcess = new List<WorkOrderProcess>();

                                    WorkOrderProcess wp;

                                    foreach (var p in wop.ToList())
                                    {
                                        wp = new WorkOrderProcess()
                                       {
                                           WorkOrderNo = p.WorkOrderNo,
                                           SN = p.SN,
                                           StepNo = p.StepNo,
                                           ConfigCode = p.ConfigCode,
                                           MixingTime = p.MixingTime,
                                           ProcessMassage = p.ProcessMassage
                                       };
                                        workOrderFirst.listWorkOrderProcess.Add(wp);
                                    }

                                }
                            }

                        }
                        else
                        {
                            // When the process query returns no tables, the whole work order list
                            // is cleared, including orders added before this call.
                            listWorkOrders.Clear();
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exp);
            }
        }

        /// <summary>
        /// 获取物料量
        /// </summary>
        /// <param name="bucketsModel"></param>
        /// <returns></returns>
        private void GetMaterialQty(string strScale, AutoScale.Model.AWS.BucketsModel bucketsModel)
        {
            // Queries the material quantity and barcode on a background thread. strScale "1", "2"
            // and "3" select the host, deputy and liquid real-time values, and any other value
            // changes nothing.
            try
            {
                using (System.ComponentModel.BackgroundWorker bkCurrent = new System.ComponentModel.BackgroundWorker())
                {
                    //do work
                    bkCurrent.DoWork += (send, args) =>
                    {
                        try
                        {
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);

                            // Both tables are required: table 0 supplies MaterialQty and table 1
                            // supplies Barcode. Only the first row of each is read.
                            if (ds != null && ds.Tables.Count > 1)
                            {
                                switch (strScale)
                                {
                                    case "1":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.HostRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            // An empty table blanks only its own field and leaves
                                            // the other field's result in place.
                                            RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            RealTimeValue.HostRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case "2":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.DeputyRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            RealTimeValue.DeputyRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case "3":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.LiquidRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            RealTimeValue.LiquidRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    default: break;
                                }
                            }
                            else
                            {
                                // With a null data set or fewer than two tables, both weight and
                                // barcode are blanked for the selected scale.
                                switch (strScale)
                                {
                                    case "1":
                                        RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                                        RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case "2":
                                        RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                                        RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case "3":
                                        RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                                        RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                                        break;
                                    default: break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are caught inside DoWork, so the completion handler never
                            // receives them as an error.
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Exp);

                        }

                    };

                    //run completed
                    bkCurrent.RunWorkerCompleted += (send, args) =>
                    {
                        bkCurrent.Dispose();
                    };

                    bkCurrent.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Ext);
            }
        }

        #endregion 工单关联
    }
}
