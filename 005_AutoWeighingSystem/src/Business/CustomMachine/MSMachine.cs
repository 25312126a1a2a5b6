/*
 * Drives a multi-section weighing station through each batch. It tells the PLC when each scale
 * should meter, discharge into its middle bucket, check-weigh and release that bucket, then closes
 * the batch with completion records and starts the next batch or process. Scale codes "1", "2" and
 * "3" map to HostScale, DeputyScale and LiquidScale. Control arrives through overridden PLC event
 * handlers, which read and change the meteringState of the section formulas in CurrentWorkOrder,
 * so that state carries the sequence between handlers. MiddleDischargeJudge picks the lowest
 * unfinished section across all auto-discharge scales, and MiddleStartDischarge releases it only
 * when a call request is waiting in FeedingSelectQueue. Shared state includes FeedingSelectQueue,
 * AutoScaleStep, CurrentWorkOrder and the SystemClass.RealTimeValue signal flags.
 */
using Common;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Threading;
using System.ComponentModel;
using AutoWeighingSystem.Business;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.CustomModel;
using AutoScale.BLL;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 多段秤机台和PLC通讯接口实现类
    /// </summary>
    public class MSMachine: CustomTemplate
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList strRecord;
        /// <summary>
        /// Points the WPF default style key of this control at CustomTemplate, so MSMachine is
        /// drawn with the base class's theme style instead of needing a style of its own; a static
        /// constructor runs once, before the first instance exists.
        /// </summary>
        static MSMachine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

       

        #region  ## OnPLCRunning 设备加电 
        /// <summary>
        /// 设备加电
        /// </summary>
        protected override void OnPLCRunning()
        {
            // Runs when the PLC reports it is running. If a work order is queued, the current
            // batch formula for the first order's line is loaded. Only when that load succeeds are
            // the scales started, the machine set to RUNNING, the order set to state 2, and the
            // mixer process and LED start issued. With no order, or a failed load, the
            // system-ready signal is dropped.
            try
            {
                // The base handler runs first, so listWorkOrders is read after whatever the base
                // call does to it.
                base.OnPLCRunning();

                if (listWorkOrders.Count > 0)
                {
                    bool isUpdtMeteringFormula = false;
                    // Only the LineNo of listWorkOrders[0] is passed; the other queued orders play
                    // no part in this start.
                    bool isUpdate = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if (isUpdate)
                    {
                        isUpdtMeteringFormula = true;
                        // BatchStartMetering writes metering flag 1 to each scale that still has a
                        // section in DownloadFormula. It has no try block of its own, so a failure
                        // there lands in the outer catch and the RUNNING state below is never set.
                        BatchStartMetering();
                    }
                    if(isUpdtMeteringFormula)
                    {
                        try
                        {
                            // State change, order status, process start and LED start share one
                            // try. A database error while updating the order is logged as DATABASE
                            // instead of reaching the outer catch, but the steps after the failing
                            // call are skipped.
                            MState = RunningState.RUNNING;
                            // 更改配方状态码为生产中
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                            {
                                OrderState = 2,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            // 启动对应机台工艺
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.DATABASE);
                        }
                    }
                    else
                    {
                        // A formula that could not be loaded leaves the machine IDLE and withdraws
                        // ready. Apart from the state, this is the same outcome as having no work
                        // order at all.
                        MState = RunningState.IDLE;
                        OnSystemReadyOFF();
                    }
                    
                }
                else
                {
                    OnSystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region  ## OnCallA 启动叫料A  
        /// <summary>
        /// Handles the PLC's call-for-material signal A and queues the calling line number in
        /// FeedingSelectQueue, which MiddleStartDischarge requires before it releases anything. The
        /// base handler runs first.
        /// </summary>
        protected override void OnCallA()
        {
            base.OnCallA();
            try
            {
                // A call that arrives while the ADischarge light is on is only logged and dropped,
                // so this call starts no second release while the main scale is discharging.
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // strRecord is a class field that is replaced with a fresh list before each
                    // log write; each list is handed to WriteReadmeLog and is not reused
                    // afterwards in this class.
                    strRecord = new ArrayList();
                    strRecord.Add("启动主磅叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN);
                    return;
                    // 如果讯号逻辑出错,主磅排料过程中.执行禁用
                }

                // Local mode. The line is queued only when all of these hold: the process step is
                // a middle-bucket type (2 or 3), the line is not queued yet, and a section is
                // ready to release. Queueing and release happen together, so a call that arrives
                // before any section is ready is not remembered.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    // 模式判定
                    if (strLineNo.Length > 0)
                    {
                        // 启动叫料参数大于0
                       // 中间桶排料模式（路线）
                       if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3)
                       {
                           // 查找当前叫料队列中是否存在该路线记录,更新路线记录请件时间,以便叫料排序
                           if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                           {
                               #region 中间桶判断
                               int mSection = 0;
                               // MiddleDischargeJudge is true only when some section is unfinished
                               // and every auto-discharge scale holding that section number has it
                               // in MiddleDischarge or MoreSectionDischargeWait.
                               if (MiddleDischargeJudge(out mSection))
                               {
                                   this.FeedingSelectQueue.Add(new CallSelectModel()
                                   {
                                       LineNo = strLineNo[0]
                                   });
                                   // 中间桶排料工艺启动
                                   MiddleStartDischarge();
                               }
                               #endregion
                           }
                       } 
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // 远程自动模式
                    // 没有工艺作用也叫料成功讯号
                    if (strLineNo.Length > 0)
                    {
                        // 查找当前叫料队列中是否存在该路线记录,更新路线记录请件时间,以便叫料排序
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            // Remote mode queues the line whenever it is absent, whatever the
                            // process type or section readiness. A later MiddleStartDischarge,
                            // from OnScaleMiddleCheckComplete or OnMixerProcessRunComplete, can
                            // then still find the pending call. A repeated call for a queued line
                            // adds nothing, so this path keeps each line number at most once.
                            this.FeedingSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[0]
                            });
                        }
                        // 中间桶排料模式（路线）
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3)
                        {
                            #region 中间桶判断
                            int mSection = 0;
                            // An immediate release is tried only for middle-bucket process types;
                            // for other types the queued call just waits.
                            if (MiddleDischargeJudge(out mSection))
                            {
                                // 中间桶排料工艺启动
                                MiddleStartDischarge();
                            }
                            #endregion
                        } 
                  
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a null CurrentProcess, is logged as COMMON and the call is
                // dropped without being queued.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnCallB 启动叫料B
        /// <summary>
        /// Call B gets no multi-section handling; only the base behaviour runs.
        /// </summary>
        protected override void OnCallB()
        {
            base.OnCallB();
        }
        #endregion

        #region  ## OnScaleMeteringComplete(string ScaleType) 配方工艺计量结束(准备排料)
        /// <summary>
        /// 配方工艺计量结束
        /// </summary>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            // 执行排料条件
            // 1. 如果中间桶物料小于中间桶等待下一段排料(通知PLC)
            // 2. 如果中间桶物料没有物料,直接开始排料(通知PLC开始排料)

            ScaleFormulaModel itemSfm = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
            // The scale's formula is matched by FormulaType equal to the scale code, so an unknown
            // code finds nothing and the signal is ignored. This handler has no try block, so a
            // null CurrentWorkOrder or a null section list sends the exception to the caller.
            if (itemSfm != null)
            {
                // A section of this scale still in MiddleDischarge means its middle bucket has not
                // been emptied yet, so the newly weighed material must not be dropped on top of
                // it.
                SectionFormulaModel itemSFM = itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                if (itemSFM != null)
                {
                    // MoreSectionDischargeWait holds the scale back. MiddleDischargeJudge counts
                    // this state as ready to release, while OnMeteringScaleDischare skips any
                    // formula holding it, so no discharge flag is written for this scale there.
                    itemSFM.meteringState = MeteringStateEnum.MoreSectionDischargeWait;
                    strRecord = new ArrayList();
                    strRecord.Add(ScaleType + "中间桶有料,磅秤等待下料");
                    Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                }
                else
                {
                    // With the bucket free, discharge flag "0" goes to the matching scale; codes
                    // other than 1, 2 and 3 skip the write. Example: ScaleType "2" with no section
                    // in MiddleDischarge writes DeputyScale.DischargeFlag("0").
                    switch (ScaleType)
                    {
                        case "1":
                            strRecord = new ArrayList();
                            strRecord.Add("多段主磅开始通知PLC排料旗标");
                            Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                            HostScale.DischargeFlag("0");
                            break;
                        case "2":
                            strRecord = new ArrayList();
                            strRecord.Add("多段副磅开始通知PLC排料旗标");
                            Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                            DeputyScale.DischargeFlag("0");
                            break;
                        case "3":
                            strRecord = new ArrayList();
                            strRecord.Add("多段液磅开始通知PLC排料旗标");
                            Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                            LiquidScale.DischargeFlag("0");
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs after a scale has dumped its weighed material into the middle bucket. It takes the
        /// first section of that scale still in Discharge, moves it to MiddleChecking and writes
        /// one weighing record for each material with a positive ActualValue. When no such section
        /// exists, only the completion line is logged. Errors are caught here, so the caller goes
        /// on regardless.
        /// </summary>
        private void ScaleDischargeComplete(string ScaleType)
        {

            try
            {
                ScaleFormulaModel itemSfm = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemSfm != null)
                {

                    SectionFormulaModel itemSFM = itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (itemSFM != null)
                    {
                        strRecord = new ArrayList();
                        strRecord.Add("多段中间桶开始较磅");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                        // 中间桶执行较磅状态(中间桶较磅完成后玩下磅机台排料)
                        itemSFM.meteringState = MeteringStateEnum.MiddleChecking;
                        // 写入称量记录数据
                        List<WeighingRecordModel> listweighingRecordModels = new List<WeighingRecordModel>();
                        // The state is switched before the records are built, so a failure while
                        // building or saving them leaves the section in MiddleChecking and is only
                        // logged.
                        WeighingRecordModel weighingRecordModel;
                        foreach (FormulaDetailModel itemFormulaDetail in itemSFM.listFormulaDetails)
                        {
                            // Zero or negative actual values produce no record. Example: details
                            // with ActualValue 12.5, 0 and 3.2 give two records, and the 0 entry
                            // is left out.
                            if (itemFormulaDetail.ActualValue > 0)
                            {
                                weighingRecordModel = new WeighingRecordModel();
                                weighingRecordModel.WorkOrderNo = itemFormulaDetail.WorkOrderNo;
                                weighingRecordModel.WeighingValue = itemFormulaDetail.ActualValue;
                                // The record holds the detail's AreaNo plus one; for example, a
                                // detail AreaNo of 0 is stored as 1.
                                weighingRecordModel.AreaNo = itemFormulaDetail.AreaNo + 1;
                                // Batch comes from the work order, StepNo from the section and
                                // ScaleNo from the scale code, so every record from one call
                                // shares these three values.
                                weighingRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                                weighingRecordModel.BucketNo = itemFormulaDetail.BarrelNo;
                                weighingRecordModel.ChannelNo = itemFormulaDetail.ConduitNoSort;
                                weighingRecordModel.MaterialNo = itemFormulaDetail.MaterialNo;
                                weighingRecordModel.ScaleNo = ScaleType;
                                weighingRecordModel.StepNo = itemSFM.Section;
                                weighingRecordModel.StartTime = itemFormulaDetail.StartTime;
                                weighingRecordModel.HighSpeedTime = itemFormulaDetail.HighSpeedTime;
                                weighingRecordModel.LowSpeedTime = itemFormulaDetail.LowSpeedTime;
                                // 添加到称量记录数据集
                                listweighingRecordModels.Add(weighingRecordModel);
                            }
                        }
                        // 更新分段重量并重新记录称量记录    
                        AddWeighingRecord(listweighingRecordModels);
                    }
                }
                // This log line is written whether or not a Discharge section was found.
                strRecord = new ArrayList();
                strRecord.Add("排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }

        #region ## OnScaleDischargeComplete(string ScaleType) PLC主磅本地工艺排料完成(启动较磅过程)
        /// <summary>
        /// Order matters here. The base handler runs first. Then the section is switched to
        /// MiddleChecking and its weights are recorded. Only after that is the scale asked to
        /// check-weigh. ScaleDischargeComplete catches its own errors, so the check-weigh request
        /// is still sent when recording failed.
        /// </summary>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            base.OnScaleDischargeComplete(ScaleType);
            ScaleDischargeComplete(ScaleType);

            try
            {
                // Scale codes 1, 2 and 3 map to HostScale, DeputyScale and LiquidScale; any other
                // code logs nothing and sends no check request.
                switch (ScaleType)
                {
                    case "1":
                        strRecord = new ArrayList();
                        strRecord.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        strRecord = new ArrayList();
                        strRecord.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        strRecord = new ArrayList();
                        strRecord.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);
                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnScaleMiddleCheckComplete(string ScaleType) PLC校磅完成(通知PLC,开始下料)
        protected override void OnScaleMiddleCheckComplete(string ScaleType)
        {
            // Runs when a middle-bucket check is reported. A scale that still has a section in
            // DownloadFormula gets metering flag 1, so it can weigh its next section. A bucket
            // release is then tried whether or not a next section exists.
            base.OnScaleMiddleCheckComplete(ScaleType);

            try
            {
               ScaleFormulaModel itemSfm = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
               if (itemSfm != null)
               {
                  // 还有下一段直接通知PLC开始加料
                    if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                    {
                        // Example: scale "1" with section 1 in MiddleChecking and section 2 in
                        // DownloadFormula writes HostScale.MeteringFlag("1"). When every section
                        // of the scale is past DownloadFormula, no flag is written.
                        switch (ScaleType)
                        {
                            case "1":
                                // 主磅开始计量
                                HostScale.MeteringFlag("1");//PLC计量旗标  
                                break;
                            case "2":
                                // 副磅开始计量
                                DeputyScale.MeteringFlag("1");//PLC计量旗标  
                                break;
                            case "3":
                                LiquidScale.MeteringFlag("1");//PLC计量旗标  
                                // 液磅开始计量
                                break;
                        }
                    }
               }
                // 启动叫下一段料(判断配方数量是否存在,不存在无叫料状态)
                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                // An error in the lookup or the flag write is logged, and the MiddleStartDischarge
                // attempt for this signal is skipped because it comes after them in the try.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
 
        }
        #endregion

        #region ## MiddleStartDischarge() 中间桶排料模式
        /// <summary>
        /// 中间桶排料模式
        /// </summary>
        protected virtual void MiddleStartDischarge()
        {
            // Entry point for releasing middle buckets, called from call A, from check completion,
            // from all-discharge completion and from process start. It does nothing unless the
            // current process type is 2 or 3. It then asks MiddleDischargeJudge for the lowest
            // ready section, stores it in AutoScaleStep, and releases it only if a call request is
            // queued. Otherwise it lights ADischargeReady to show that material is waiting.
            try
            {
                // 排料工艺
                if (!(SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 2 || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == 3))
                {
                    // Process types other than 2 and 3 never release buckets through this method.
                    return;
                }

                #region 中间桶判断
                int mSection = 0;
                // AutoScaleStep is set before the queue is checked, so
                // OnScaleMiddleDischargeComplete compares section states against this step even
                // when no release followed.
                if (MiddleDischargeJudge(out mSection))
                {
                    // 主动自动模式下
                    AutoScaleStep = mSection;

                    // 有排料讯号启动排料讯号(必须有叫料信号才能完成放料)
                    if (FeedingSelectQueue.Count > 0)
                    {
                        // Local and remote modes release the same way here. If neither mode flag
                        // is set, nothing is released although a call is queued, and no ready
                        // light is switched on either.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            // 非自动运行正在进行中     //多段秤排料后还要更具主机状态排料
                            MainSacleMiddleDischarge(AutoScaleStep);
                        }
                        else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            MainSacleMiddleDischarge(AutoScaleStep);
                        }
                    }
                    else
                    {
                        // With no queued call the step is only announced. ADischargeReady is
                        // switched on when it is off, and the check against the light avoids
                        // writing it again.
                        strRecord = new ArrayList();
                        strRecord.Add("没有排料讯号");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN);
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            OnADischargeReadyON();
                        }
                    }
                } 
                #endregion
            }
            catch (Exception ex)
            {
                // Failures in the judge or in the release are logged; AutoScaleStep keeps whatever
                // value it had reached.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
 
        }
        #endregion

        #region ## MiddleDischargeJudge 中间桶判断
        /// <summary>
        /// 中间桶判断排料
        /// </summary>
        /// <returns></returns>
        protected virtual bool MiddleDischargeJudge(out int Step)
        {
            // Finds the release step and whether it is ready. The first pass takes the smallest
            // Section, over all auto-discharge scale formulas, that is not yet
            // MiddleDischargeComplete. The second pass requires each scale with a section of that
            // number to hold it in MiddleDischarge or MoreSectionDischargeWait. Step is returned
            // even when the result is false.
            bool isOk = true;
            // mSection stays 0 when nothing is unfinished, and 0 is treated as "no step", so a
            // section numbered 0 is never reported ready.
            int mSection = 0;   // 第一段分段 

            try
            {
                // 中间桶判断(第一段必须排料完成后下一段才能参与竞争排料)
                bool isFirstBreak = true;
                // The first scale with unfinished sections seeds mSection and clears isFirstBreak,
                // so later scales can only lower it. Scales with a null section list, or with
                // every section complete, are skipped.
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfm.listSectionFormulas != null)
                    {
                        // 榜上还存在几秤(所有完成/不参与)
                        if (isFirstBreak)
                        {
                            if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                mSection = itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section); // 必须后续没有排料分段才能放下一个分段的进来排料
                                isFirstBreak = false;
                            }
                        }
                        else
                        {
                            if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                // Example: scale 1 has unfinished sections {2, 3} and scale 2 has
                                // {1, 2}. Scale 1 seeds mSection with 2, and scale 2 lowers it to
                                // 1, so step 1 is judged.
                                int minSection = itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Min(s => s.Section);
                                if (minSection < mSection)
                                {
                                    mSection = minSection;
                                }
                            }
                        }
                    }
                }

                // The second pass runs only if some unfinished section was found. Example: for
                // step 2, scale 1 section 2 in MiddleDischarge and scale 2 section 2 in
                // MoreSectionDischargeWait give true. If scale 2 section 2 were still
                // MiddleChecking, the result would be false, so a step is released only when every
                // scale holding it is ready.
                if (!isFirstBreak)
                {
                    foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (itemSfm.listSectionFormulas != null)
                        {
                            SectionFormulaModel itemSf = itemSfm.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            // A scale with no section of this number does not block the release.
                            if (itemSf != null)
                            {
                                if (itemSf.meteringState == MeteringStateEnum.MiddleDischarge || itemSf.meteringState == MeteringStateEnum.MoreSectionDischargeWait) // 中间里料
                                { }
                                else
                                {
                                    isOk = false;
                                }
                            }
                        }
                    }
                }

                Step = mSection;
                // Step is assigned before the zero test, so callers get 0 together with false when
                // nothing is left to release.
                if (mSection == 0) isOk = false;
             }
            catch (Exception ex)
            {
                // On an exception the step found so far is still returned, together with false.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
                Step = mSection;
                return false;
            }

            return isOk;
        }
        #endregion
        
        #region ## MainSacleMiddleDischarge 主磅计量段排放中间桶
        /// <summary>
        /// 主磅计量段排放中间桶
        /// </summary>
        protected virtual void MainSacleMiddleDischarge(int Step)
        {
            // Releases the middle bucket of each auto-discharge scale that has a section numbered
            // Step. Each release runs on its own BackgroundWorker. The worker waits the section's
            // Interval in seconds, logs, and calls MiddleDischargeStartRun unless that scale's
            // realtime isMiddleDischarge flag is already set. This method does not wait for the
            // workers, so ADischarge is switched on before any delayed release fires.
            try
            {
                // 中间桶判断(第一段必须排料完成后下一段才能参与竞争排料)
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfm.listSectionFormulas != null)
                    {
                        SectionFormulaModel itemSf = itemSfm.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemSfm.FormulaType)
                            {
                                case "1":
                                    using (BackgroundWorker bgwHost = new BackgroundWorker())
                                    {
                                        bgwHost.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // Example: an Interval of 3 delays this scale's
                                                // release by 3000 ms, and an Interval of 0 starts it
                                                // at once. itemSf is declared inside the loop body,
                                                // so each worker reads its own section's Interval.
                                                Thread.Sleep(itemSf.Interval * 1000);    // 启动后等待间隔时间,避免启动后太快关闭,实现点动效果
                                                // A local list is used instead of the strRecord
                                                // field, so the worker thread does not share that
                                                // field with handlers running on other threads.
                                                var strRecord = new ArrayList();
                                                strRecord.Add("主磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "1");

                                                // 启动中间桶散落不执行启动
                                                if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                {
                                                    // isMiddleDischarge is read after the delay, so a
                                                    // release that another path started during the wait
                                                    // is not started a second time.
                                                    HostScale.MiddleDischargeStartRun();
                                                }
                                                args.Result = 0;
                                            }
                                            );
                                        bgwHost.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                // Exceptions thrown inside DoWork reach this handler
                                                // as args.Error and are logged here; they never
                                                // reach the catch of the enclosing method.
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.COMMON);
                                                }
                                                bgwHost.Dispose();
                                            }
                                            );
                                        bgwHost.RunWorkerAsync();
                                    }
                                    break;
                                case "2":
                                    using (BackgroundWorker bgwDeputy = new BackgroundWorker())
                                    {
                                        bgwDeputy.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // The deputy scale follows the same delayed
                                                // sequence, gated by
                                                // DeputyRealTimeValue.isMiddleDischarge.
                                                Thread.Sleep(itemSf.Interval * 1000);    // 启动后等待间隔时间,避免启动后太快关闭,实现点动效果
                                                var strRecord = new ArrayList();
                                                strRecord.Add("副磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "2");

                                                // 启动中间桶散落不执行启动
                                                if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                                {
                                                    DeputyScale.MiddleDischargeStartRun();
                                                }
                                                args.Result = 0;
                                            }
                                            );
                                        bgwDeputy.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.COMMON);
                                                }
                                                bgwDeputy.Dispose();
                                            }
                                            );
                                        bgwDeputy.RunWorkerAsync();
                                    }
                                    break;
                                case "3":
                                    using (BackgroundWorker bgwLiquid = new BackgroundWorker())
                                    {
                                        bgwLiquid.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // The liquid scale follows the same delayed
                                                // sequence, gated by
                                                // LiquidRealTimeValue.isMiddleDischarge.
                                                Thread.Sleep(itemSf.Interval * 1000);    // 启动后等待间隔时间,避免启动后太快关闭,实现点动效果
                                                var strRecord = new ArrayList();
                                                strRecord.Add("液磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "3");

                                                // 启动中间桶散落不执行启动
                                                if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                {
                                                    LiquidScale.MiddleDischargeStartRun();
                                                }
                                                args.Result = 0;
                                            }
                                            );
                                        bgwLiquid.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.COMMON);
                                                }
                                                bgwLiquid.Dispose();
                                            }
                                            );
                                        bgwLiquid.RunWorkerAsync();
                                    }
                                    break;
                            }
                        }
                    }
                }

                // ADischarge is switched on once per call if it is off, whether or not any scale
                // had a section numbered Step.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnScaleMiddleDischargeComplete 中间桶排料完成
        /// <summary>
        /// 中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            // Runs when one scale reports its middle bucket empty. OnMeteringScaleDischare first
            // lets that scale discharge any weight that is ready into the bucket. Then the step is
            // checked: only when no auto-discharge scale has a section equal to AutoScaleStep
            // outside MiddleDischargeComplete is the discharge-complete handshake sent.
            base.OnScaleMiddleDischargeComplete(ScaleType);

            try
            {
                #region   中间桶排料完成
                strRecord = new ArrayList();
                strRecord.Add("中间桶排料完成");
                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, ScaleType);



                OnMeteringScaleDischare(ScaleType);

                // Example: AutoScaleStep is 2, scale 1 section 2 is complete, and scale 2 section
                // 2 is still MiddleDischarge. boolComplete becomes false, and the handshake waits
                // for scale 2's own completion signal.
                bool boolComplete = true;
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfm.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        boolComplete = false;
                        break;
                    }
                }

                if (boolComplete)
                {
                    // 完成排料切换讯号更改
                    strRecord = new ArrayList();
                    strRecord.Add("一段排料完成");
                    strRecord.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN);
                    OnDischargeCompleteRun();
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnMeteringScaleDischare 排料完成准备下料
        /// <summary>
        /// 排料完成准备下料
        /// </summary>
        protected virtual void OnMeteringScaleDischare(string ScaleType)
        {
            // For the reporting scale's auto-discharge formula, writes discharge flag 0 when a
            // section is in Discharge and none is in MoreSectionDischargeWait, MiddleDischarge or
            // MiddleChecking. Any of those three states means the bucket path is still busy, so
            // that formula is skipped.
            try
            {

                // 不体现配方类型
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType && ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // 有条件放料
                    if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait || sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MiddleChecking).Count() > 0)
                    {
                        continue;
                    }
                    else
                    {
                        // 查询正常状态交握讯号
                        if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                        {
                            // Example: scale "3" with sections in MiddleDischargeComplete and
                            // Discharge writes LiquidScale.DischargeFlag("0"); if one of its
                            // sections were in MiddleChecking, nothing would be written.
                            switch (itemSfm.FormulaType)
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
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnALLScaleDischargeComplete 所有磅秤排放完成
        /// <summary>
        /// 所有磅秤排放完成
        /// </summary>
        protected virtual void OnALLScaleDischargeComplete()
        {
            #region 所有计量完成戳工单状态
          
            // Closes a batch after the PLC's discharge handshake. If every section of every
            // auto-discharge scale is MiddleDischargeComplete, the batch weight is summed and
            // recorded, the finished batch is stored, and the process advances. When FinishBatch
            // is still above CurrentBatch, the next batch formula is loaded and metering restarts.
            // The discharge lights are then reset and a release is tried again.
            try
            {
                // The call queue is cleared first, so call requests from this batch are not
                // carried into the next one.
                FeedingSelectQueue.Clear();
                // 判断所有排出写入对应的排出数量(Section == MeteringStateEnum.MiddleDischargeComplete)
                decimal sumValues = 0;
                bool isAllComplete = true;
                foreach (ScaleFormulaModel itemSf in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isAllComplete = false;
                        break;
                    }

                    // 胶料计量统计
                    foreach (SectionFormulaModel item in itemSf.listSectionFormulas)
                    {
                        sumValues += item.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isAllComplete)
                {
                    // 写入工单完成记录
                    WorkOrderCompletionModel itemWCM = new WorkOrderCompletionModel();
                    itemWCM.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    itemWCM.Batch = CurrentWorkOrder.CurrentBatch;
                    itemWCM.BatchWeight = sumValues;
                    AddWorkOrderCompletion(itemWCM);
                    // FinishBatchNum is taken from CurrentBatch, so the stored count is the batch
                    // just closed. A database error here is logged, and the rest of the closing
                    // still runs.
                    if (listWorkOrders.Count > 0)
                    {
                        try
                        {
                            // 记录当前工单完成
                            bool boolFinishBatch = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel()
                            {
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception ex1)
                        {
                            Log.GetIns().WriteErrorLog(ex1, Log.LogType.DATABASE);
                        }
                    }
                    // Both branches advance the process before any next-batch decision, so
                    // OnUpdateProcessStateAndNextProcess runs once per call when nothing throws.
                    OnUpdateProcessStateAndNextProcess();
                    // 判断是否是最后一锅 1、工单已经完成大于最大配方数量，下一工艺 ：2、未完成  分段配方重新添加 等待下次自动运行
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        // Example: FinishBatch 5 with CurrentBatch 3 loads the next formula,
                        // refreshes the LED batch count and restarts metering. FinishBatch 3 with
                        // CurrentBatch 3 loads nothing.
                        if (listWorkOrders.Count > 0)
                        {
                            bool isUpdateCurrentBatchFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (isUpdateCurrentBatchFormula)
                            {
                                // 刷新件数显示
                                OnLed_ProBatchUpt();
                                BatchStartMetering();
                            } 
                        }
                    }
                 }
                 else
                 {
                     OnUpdateProcessStateAndNextProcess();
                 }

                // 完成一个产缸的排料,关闭请料讯号
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // The lights are reset only after the batch bookkeeping, so an exception above
                    // skips both the reset and the following release attempt.
                    OnADischargeOFF();
                }
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    OnADischargeReadyOFF();
                }

                // 进行下一细胶工单
                MiddleStartDischarge();

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
            #endregion
        }

        /// <summary>
        /// Variant of the same completion check that lets the caller decide whether the process
        /// advances; disChargeComplete false keeps the current process. Unlike the parameterless
        /// form, it leaves FeedingSelectQueue and the discharge lights untouched. It sets the order
        /// state when no batch remains. While sections are unfinished, it sends discharge flag 0 to
        /// scales whose waiting states allow it.
        /// </summary>
        protected virtual void OnALLScaleDischargeComplete(bool disChargeComplete)
        {
            #region 所有计量完成戳工单状态
            try
            {
                // 判断所有排出写入对应的排出数量(Section == MeteringStateEnum.MiddleDischargeComplete)
                decimal sumValues = 0;
                bool isAllComplete = true;
                foreach (ScaleFormulaModel itemSf in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSf.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                    {
                        isAllComplete = false;
                        break;
                    }
                    // 胶料计量统计
                    foreach (SectionFormulaModel item in itemSf.listSectionFormulas)
                    {
                        sumValues += item.listFormulaDetails.Sum(av => av.ActualValue);
                    }
                }

                if (isAllComplete)
                {
                    // 写入工单完成记录
                    WorkOrderCompletionModel itemWCM = new WorkOrderCompletionModel();
                    itemWCM.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    itemWCM.Batch = CurrentWorkOrder.CurrentBatch;
                    itemWCM.BatchWeight = sumValues;
                    AddWorkOrderCompletion(itemWCM);
                     if (listWorkOrders.Count > 0)
                     {
                         try
                         {
                             // 记录当前工单完成
                             bool boolFinishBatch = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel()
                             {
                                 FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                 WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                             });
                         }
                         catch (Exception ex1)
                         {
                             Log.GetIns().WriteErrorLog(ex1, Log.LogType.DATABASE);
                         }
                     }
                    // 判断是否是最后一锅 1、工单已经完成大于最大配方数量，下一工艺 ：2、未完成  分段配方重新添加 等待下次自动运行
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                    {
                        // With no further batch, OrderState becomes 3 when FinishBatch reaches
                        // Batch or the order is flagged complete, and 1 otherwise. Example: Batch
                        // 10 with FinishBatch 10 gives 3, and FinishBatch 6 with isComplete false
                        // gives 1. Errors from this update are swallowed without a log entry.
                        try
                        {
                            // 更改配方状态码
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                            {
                                OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception)
                        {
                        }
                        if (disChargeComplete)
                        {
                            OnUpdateProcessStateAndNextProcess();
                        }
                    }
                    else
                    {
                        // More batches remain: the process may advance, then the next batch
                        // formula is loaded and metered, without the LED refresh that the
                        // parameterless form makes.
                        if (disChargeComplete)
                        {
                            OnUpdateProcessStateAndNextProcess();
                        }
                        if (listWorkOrders.Count > 0)
                        {
                            bool isUpdateCurrentBatchFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (isUpdateCurrentBatchFormula)
                            {                                
                                BatchStartMetering();
                            }
                        }
                    }
                }
                else
                {
                    // Not every section is complete. Each auto-discharge scale with a section in
                    // Discharge, and none in the three waiting states, gets discharge flag 0. This
                    // is the same rule as OnMeteringScaleDischare, applied to all scales instead
                    // of one.
                    foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        // 有条件放料
                        if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait || sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MiddleChecking).Count() > 0)
                        {
                            continue;
                        }
                        else
                        {
                            // 查询正常状态交握讯号
                            if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).Count() > 0)
                            {
                                switch (itemSfm.FormulaType)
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
                            }

                        }
                    }

                    if (disChargeComplete)
                    {
                        OnUpdateProcessStateAndNextProcess();
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
            #endregion
        }
        #endregion

        #region ## OnDischargeComplete() 本地工艺排料完成
        protected override void OnDischargeComplete()
        {
            try
            {
                // The PLC's discharge-complete handshake. After the base handler and a log line,
                // the parameterless OnALLScaleDischargeComplete closes the batch and triggers the
                // next release.
                base.OnDischargeComplete();
                strRecord = new ArrayList();
                strRecord.Add("本地排料完成交握讯号完成，执行下一个工艺");
                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN);
                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion 

        #region ## UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete) 更新工单件数
        /// <summary>
        /// 更新工单件数
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // Sets the finished batch count and the complete flag for the order named
            // strWorkOrderNO, but only when it is also the current work order. For another order,
            // an order missing from listWorkOrders, or an exception, the result is false.
            try
            {
                CustomModel.WorkOrderModel itemWO = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (itemWO != null)
                {
                     if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                     {
                         // The list entry and CurrentWorkOrder both get the values, and the
                         // realtime production batch shows Batch. Example: Batch 7 with isComplete
                         // true sets FinishBatch 7 on both and displays 7.
                         itemWO.FinishBatch = Batch;
                         itemWO.isComplete = isComplete;
                         if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                         {
                             CurrentWorkOrder.isComplete = isComplete;
                             CurrentWorkOrder.FinishBatch = Batch;

                             // 刷新实时件数
                             SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                         }
                        // 完工件数更改LED显示
                        OnLed_ProBatchUpt();
                        // The LED batch count is refreshed before true is returned.
                        return true;
                    }
                    else
                    {
                        // 其它工单             
                        return false;
                    }     
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 更新工单件数
        /// </summary>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch,out int CurrentBatch,bool isComplete)
        {
            // Same lookup rules as the overload above, but the count written is
            // CurrentWorkOrder.CurrentBatch, not the Batch argument, and it is returned through
            // CurrentBatch. Example: CurrentBatch 4 sets FinishBatch 4 and returns 4. Every false
            // path sets the out value to 0, and no LED refresh is made.
            try
            {
                CustomModel.WorkOrderModel itemWO = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (itemWO != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        CurrentBatch = CurrentWorkOrder.CurrentBatch;
                        itemWO.FinishBatch = CurrentBatch;
                        itemWO.isComplete = isComplete;
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = CurrentBatch;

                            // 刷新实时件数
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentBatch;
                        }
                        return true;
                    }
                    else
                    {
                        // 其它工单
                        CurrentBatch = 0;
                        return false;
                    }
                }
                else
                {
                    CurrentBatch = 0;
                    return false;
                }
            }
            catch (Exception)
            {
                CurrentBatch = 0;
                return false;
            }
        }
        #endregion

        #region ## OnSystemReset 复位
        protected override void OnSystemReset()
        {
            // After the base reset, the multi-section state is cleared: the call queue is emptied,
            // and Dispose is called on the three scales' realtime values, the production notify
            // object and CurrentWorkOrder. Everything sits in one try, so if one call throws, the
            // later ones are skipped and the error is logged.
            base.OnSystemReset();
            try
            {
                // 清楚多段流程的相关信号

                // 叫料选择队列
                FeedingSelectQueue.Clear();

                // 清楚物料投放流程
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                CurrentWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## BatchStartMetering 批计量启动(启动叫料)
        /// <summary>
        /// Starts weighing for the loaded batch. Each auto-discharge scale with at least one
        /// section in DownloadFormula gets metering flag 1, and the metering light goes on if any
        /// scale was flagged. There is no try block, so exceptions go to the catch of the calling
        /// handler.
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            #region 配方计量启动

            bool isMetering = false;
            foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                if (itemSfm.listSectionFormulas != null)
                {
                    // Example: scale 1 with sections in DownloadFormula and scale 3 with none
                    // flags only HostScale. If no scale qualifies, OnAMeteringON is not called.
                    if (itemSfm.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                    {
                        switch (itemSfm.FormulaType)
                        {
                            case "1":
                                isMetering = true;
                                strRecord = new ArrayList();
                                strRecord.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                                strRecord.Add("开始写入计量旗标");
                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "1");
                                HostScale.MeteringFlag("1");
                                break;
                            case "2":
                                isMetering = true;
                                strRecord = new ArrayList();
                                strRecord.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                                strRecord.Add("开始写入计量旗标");
                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "2");
                                DeputyScale.MeteringFlag("1");
                                break;
                            case "3":
                                isMetering = true;
                                strRecord = new ArrayList();
                                strRecord.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                                strRecord.Add("开始写入计量旗标");
                                Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "3");
                                LiquidScale.MeteringFlag("1");
                                break;
                        }
                    }
                }
            }

            if (isMetering)
            {
                OnAMeteringON();
            }

            #endregion
        }
        #endregion

        #region ## OnGetWorkOrder 工单获取
        /// <summary>
        /// 工单获取
        /// </summary>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            // After the base handler, fetches the mixer process steps of the first work order and
            // copies them into SystemClass.RealTimeValue.processNotify. The query covers every
            // order in listWorkOrders, but the rows are filtered to listWorkOrders[0]. A failure
            // is logged and leaves processNotify filled only up to the point reached.
            try
            {
                base.OnGetWorkOrder(strLineNo);

                // 获取当前工单混炼工艺
                if (listWorkOrders.Count > 0)
                {
                    // Only the first table of the result is converted; a DataSet with no tables
                    // leaves processNotify unchanged.
                    DataSet dt = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (dt.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(dt.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();

                            #region 转换工艺信息
                            if (listWorkOrders[0].listMixerProcessModels != null)
                            {
                                // 获取工艺配置表
                                WordCodeGroupModel itemWCGS = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                                #region 转换工艺信息并设置初始状态
                                // 转换工艺信息
                                SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                                // The header fields come from the first order, and the step list
                                // is replaced with a new empty list before steps are added, so
                                // steps of an earlier order do not remain.
                                SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch;
                                SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                                SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                                SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                                SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;
                                SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                                WorkOrderProcessNotify itemWOPN;
                                foreach (MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                                {
                                    itemWOPN = new WorkOrderProcessNotify();
                                    itemWOPN.Condition = processModel.Condition;
                                    itemWOPN.ConfigCode = processModel.ConfigCode;
                                    itemWOPN.DownTime = processModel.DownTime;
                                    itemWOPN.MixingTime = processModel.MixingTime;
                                    itemWOPN.Pressure = processModel.Pressure;
                                    // Every step starts with ProcessState 0 and ProcessContinue.
                                    itemWOPN.processExecute = ProcessExecute.ProcessContinue;
                                    // 工艺信息值转换
                                    if (itemWCGS != null)
                                    {
                                        // ProcessMassage joins with "/" the LanguageText of each
                                        // ProcessConfigTable code whose ControlName is in the
                                        // comma-separated WordCode and whose LanguageCode contains
                                        // the current UI culture name. Example: WordCode "A,B"
                                        // with both codes found gives "textA/textB", and with none
                                        // found gives an empty string. A null WordCode throws, and
                                        // the outer catch logs it.
                                        itemWOPN.ProcessMassage = string.Join("/", itemWCGS.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                                    }
                                    itemWOPN.ProcessState = 0;
                                    itemWOPN.SN = processModel.SN;
                                    itemWOPN.Speed = processModel.Speed;
                                    itemWOPN.StepNo = processModel.StepNo;
                                    itemWOPN.Temperature = processModel.Temperature;
                                    itemWOPN.TippingBucketTime = processModel.TippingBucketTime;
                                    itemWOPN.Type = processModel.Type;
                                    itemWOPN.UpTime = processModel.UpTime;
                                    itemWOPN.WorkOrderNo = processModel.WorkOrderNo;
                                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(itemWOPN);
                                }
                                #endregion
                            }
                            #endregion
                         }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnMixerProcessRun 混炼机工艺启动
        protected override void OnMixerProcessRun()
        {
            // Only the base process start runs; OnPLCRunning and OnMixerProcessEnd reach it
            // through this override.
            base.OnMixerProcessRun();
        }
        #endregion

        #region ## OnMixerProcessRunComplete() 混炼工艺启动完成
        /// <summary>
        /// 混炼工艺启动完成
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {


                // Reacts to a started process step by its type. Type 1 is only logged. Types 2 and
                // 3 start a middle-bucket release at once in remote mode, while in local mode
                // nothing is started here. Types 4 to 10 advance straight to the next process. Any
                // other type does nothing.
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1:
                        strRecord = new ArrayList();
                        strRecord.Add("胶料工艺执行中，开始执行胶料排料动作,MS");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "process");
                        break;
                    case 2:
                    case 3:
                        strRecord = new ArrayList();
                        strRecord.Add("主磅工艺执行中，开始执行主磅排料动作");
                        Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN, "process");
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            MiddleStartDischarge();
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }
        #endregion

        #region ## OnMixerProcessEnd 混炼机工艺结束
        /// <summary>
        /// 混炼机工艺结束
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            // Runs when the process sequence ends, and the batch counters decide what follows. If
            // FinishBatch is not above CurrentBatch, the order ends: processNotify is disposed,
            // the order state is set and system ready is dropped. Otherwise the process list is
            // cleared and the mixer process runs again for the next batch.
            try
            {
                // 当前工艺执行结束
                base.OnMixerProcessEnd();

                bool isComplete = false;
                // Example: FinishBatch 4 with CurrentBatch 4 ends the order, and FinishBatch 4
                // with CurrentBatch 2 reruns the process.
                if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                {
                    isComplete = true;
                }

                if (isComplete)
                {
                    strRecord = new ArrayList();
                    strRecord.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(strRecord, Log.LogType.AUTORUN);

                    // 工单整批清除
                    SystemClass.RealTimeValue.processNotify.Dispose();

                    // 更改配方状态码
                    try
                    {
                        // OrderState is 3 when FinishBatch reaches Batch or the order is flagged
                        // complete, and 1 otherwise. A database error is logged, and ready is
                        // still dropped afterwards.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                        {
                            OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1),
                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                        });
                    }
                    catch (Exception ex1)
                    {
                        Log.GetIns().WriteErrorLog(ex1, Log.LogType.DATABASE);
                    }

                    OnSystemReadyOFF();
                }
                else
                {
                   // For a rerun, processNotify is cleared with ClearProcess instead of being
                   // disposed before OnMixerProcessRun starts again.
                   SystemClass.RealTimeValue.processNotify.ClearProcess();
                   OnMixerProcessRun();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.COMMON);
            }
        }


        #endregion

        #region ## OnUpdateProcessStateAndNextProcess 更新工艺状态及开启下一个工艺
        /// <summary>
        /// 更新工艺状态及开启下一个工艺
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            // Only the base behaviour runs. Discharge completion and process types 4 to 10 advance
            // the process through this override.
            base.OnUpdateProcessStateAndNextProcess();
        }
        #endregion
    }    
}
