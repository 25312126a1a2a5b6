/*
 * Drives multi-section automatic weighing for one station by reacting to scale and line signals
 * and moving each section formula of the current work order through its metering states. When the
 * PLC starts running, it loads the first queued work order's formula and raises metering flags on
 * the host, deputy and liquid scales. Scale completion callbacks then move sections from metering
 * to discharge, to the middle-bucket check and to middle-bucket discharge. MiddleDischargeJudge
 * gates each middle discharge on the lowest unfinished section number, which is kept in
 * AutoScaleStep, and on a line call held in FeedingSelectQueue. When every auto-discharge section
 * is done, the batch is recorded and the next batch starts, or the PC Ready signal is turned off.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.CWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService.Device;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// Multi-section station template whose overrides share CurrentWorkOrder, listWorkOrders,
    /// FeedingSelectQueue and AutoScaleStep with the CustomTemplate base, and whose callbacks may
    /// fire in any order as signals arrive.
    /// </summary>
    public class MasterMulti : CustomTemplate
    {
        #region 启动

        static MasterMulti()
        {
            // Points the default style key at CustomTemplate, so this control is drawn with the
            // base template's style instead of needing a style keyed to MasterMulti.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterMulti), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        #endregion

        #region 变数

        /// <summary>
        /// Shared log buffer that each logging step replaces with a new ArrayList before writing;
        /// the background workers build their own local list instead of touching this field.
        /// </summary>
        private ArrayList arrLog;

        #endregion



        #region 父类回传委派

        /// <summary>
        /// Pure pass-through, so all construction from the device service and the section formulas
        /// happens in the base.
        /// </summary>
        protected override void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);
        }

        /// <summary>
        /// Runs the base handling first, then starts production only when a work order is queued;
        /// otherwise the PC Ready signal is turned off and nothing is metered.
        /// </summary>
        protected override void ON_PLCRunning()
        {
            base.ON_PLCRunning();

            // 如果配方队列中，有配方
            if (listWorkOrders.Count > 0)
            {
                // 更换配方
                bool flag = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                // A false result means the formula for the queued line could not be loaded, so the
                // station drops to IDLE instead of starting a batch.
                if (flag)
                {
                    // A failure to mark the order as in production is only logged, so metering
                    // still starts even if the upper database was not updated.
                    try
                    {
                        //改变配方状态 - 进行中
                        ON_UpdateWorkOrderState(new WorkOrderModel
                        {
                            OrderState = (int)EnumConstant.WorkOrderState.Producting,
                            WorkOrderNo = listWorkOrders[0].WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.ServerException);
                    }

                    // 一段启动添加批次 - 
                    BatchStartMetering();
                    // The state is set to RUNNING only after the metering flags have been written
                    // by BatchStartMetering.
                    MState = RunningState.RUNNING;
                }
                else
                {
                    MState = RunningState.IDLE;
                    // Turns PC Ready off because the formula switch failed and there is nothing to
                    // run.
                    ON_SystemReadyOFF();
                }
            }
            else
            {
                // An empty work-order queue also turns PC Ready off, just as a failed formula
                // switch does.
                ON_SystemReadyOFF();
            }
        }

        // A呼叫信号  OFF
        protected override void ON_ACallOFF()
        {
            base.ON_ACallOFF();
        }

        // A呼叫信号  ON
        protected override void ON_ACallON()
        {
            base.ON_ACallON();
        }

        // A排料信号  OFF
        protected override void ON_ADischargeOFF()
        {
            base.ON_ADischargeOFF();
        }

        // A排料信号  ON
        protected override void ON_ADischargeON()
        {
            base.ON_ADischargeON();
        }

        // A排料准备完成信号 OFF
        protected override void ON_ADischargeReadyOFF()
        {
            base.ON_ADischargeReadyOFF();
        }

        // A排料准备完成信号 ON
        protected override void ON_ADischargeReadyON()
        {
            base.ON_ADischargeReadyON();
        }

        // A计量准备完成信号  OFF
        protected override void ON_AMeteringOFF()
        {
            base.ON_AMeteringOFF();
        }

        // A计量准备完成信号  ON
        protected override void ON_AMeteringON()
        {
            base.ON_AMeteringON();
        }

        // B呼叫信号  OFF
        protected override void ON_BCallOFF()
        {
            base.ON_BCallOFF();
        }

        // B呼叫信号  ON
        protected override void ON_BCallON()
        {
            base.ON_BCallON();
        }

        // B排料信号  OFF
        protected override void ON_BDischargeOFF()
        {
            base.ON_BDischargeOFF();
        }

        // B排料信号  ON
        protected override void ON_BDischargeON()
        {
            base.ON_BDischargeON();
        }

        // B排料准备完成信号 OFF
        protected override void ON_BDischargeReadyOFF()
        {
            base.ON_BDischargeReadyOFF();
        }

        // B排料准备完成信号 ON
        protected override void ON_BDischargeReadyON()
        {
            base.ON_BDischargeReadyON();
        }

        // B计量准备完成信号  OFF
        protected override void ON_BMeteringOFF()
        {
            base.ON_BMeteringOFF();
        }

        // B计量准备完成信号  ON
        protected override void ON_BMeteringON()
        {
            base.ON_BMeteringON();
        }

        // 呼叫产线A
        protected override void ON_CallA()
        {
            // strLineNo may be empty, and only its first entry is treated as line A, so an empty
            // array makes the call a no-op.
            if (strLineNo.Length > 0)
            {
                // A line already in FeedingSelectQueue is not queued again, so repeated call
                // signals for the same line do not start a second discharge.
                if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                {
                    int Step = 0;
                    // The line is queued only if the judge says every auto-discharge scale is
                    // ready at the lowest unfinished section; otherwise the call is ignored until
                    // the signal comes again.
                    if (MiddleDischargeJudge(out Step))
                    {
                        FeedingSelectQueue.Add(new CallSelect
                        {
                            LineNo = strLineNo[0]
                        });

                        // MiddleStartDischarge re-runs the judge and, now that the queue is
                        // non-empty, starts the middle discharge for that section.
                        MiddleStartDischarge();
                    }
                }
            }
        }

        // 呼叫产线B
        protected override void ON_CallB()
        {
            base.ON_CallB();
        }

        // 重置
        protected override void ON_Reset()
        {
            base.ON_Reset();
        }

        // 手动计量完成
        protected override void ON_ScaleMeteringComplete(string ScaleType)
        {
            // Called when a scale finishes metering; it decides whether that scale can discharge
            // now or must wait for its middle bucket.
            try
            {
                base.ON_ScaleMeteringComplete(ScaleType);

                // ScaleType "1", "2" or "3" is matched to FormulaType to find this scale's
                // formula; any other value finds nothing and the method does nothing.
                var currentScaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (currentScaleFormula != null)
                {
                    // If a section of this scale is still in MiddleDischarge, the bucket below is
                    // not empty, so the section is parked in MoreSectionDischargeWait instead of
                    // discharging.
                    var mSectionFormula = currentScaleFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MiddleDischarge).FirstOrDefault();

                    if (mSectionFormula != null)
                    {
                        mSectionFormula.meteringState = MeteringState.MoreSectionDischargeWait;

                        arrLog = new ArrayList();
                        arrLog.Add(ScaleType + "中间桶有料,磅秤等待下料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                    }
                    else
                    {
                        // With no middle discharge pending, the scale's discharge flag is written
                        // as "0"; the three cases differ only in the scale object and the log
                        // text.
                        switch (ScaleType)
                        {
                            case "1":
                                arrLog = new ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                                HostScale.DischargeFlag("0");
                                break;
                            case "2":
                                arrLog = new ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":
                                arrLog = new ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                                LiquidScale.DischargeFlag("0");
                                break;
                        }
                    }
                }
                else
                {
                    //没有该种计量设定
                }
            }
            catch (Exception ex)
            {
                // Errors here, including a null CurrentWorkOrder, are logged under the SerialPort
                // log type and not rethrown.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        // 手动下料完成
        protected override void ON_ScaleDischargeComplete(string ScaleType)
        {
            // Called when a scale finishes discharging into its middle bucket; each known scale
            // type starts its check weighing, which later leads to ON_ScaleMiddleCheckComplete.
            base.ON_ScaleDischargeComplete(ScaleType);

            try
            {
                // An unknown ScaleType matches no case, so no check weighing starts and no
                // middle-check callback follows for that scale.
                switch (ScaleType)
                {
                    case "1":
                        arrLog = new ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        arrLog = new ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        arrLog = new ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog, ScaleType);
                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        // 手动下料中间桶校磅完成
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            // After the middle bucket check, the scale starts metering its next section if one is
            // waiting, and then middle discharge is tried for the station.
            base.ON_ScaleMiddleCheckComplete(ScaleType);

            try
            {
                var currentScaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (currentScaleFormula != null)
                {
                    //配方下载完成并中间桶下料完成
                    var count = currentScaleFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).Count();
                    // Any section still in DownloadFormula means the formula for a later section
                    // is loaded, so metering flag "1" is raised to start metering it.
                    if (count > 0)
                    {
                        switch (ScaleType)
                        {
                            case "1":
                                HostScale.MeteringFlag("1");
                                break;
                            case "2":
                                DeputyScale.MeteringFlag("1");
                                break;
                            case "3":
                                LiquidScale.MeteringFlag("1");
                                break;
                        }
                    }
                }
                // Runs even if this scale has no formula, because this check may be the last
                // condition the judge was waiting for.
                MiddleStartDischarge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// 所有动作均采用子线程处理，以免互相影响时间
        /// </summary>

        #region 中間桶排料判斷

        private bool MiddleDischargeJudge(out int Step)
        {
            // Starts true, so the judge passes unless a scale at the chosen section is found not
            // ready.
            bool flag_md = true;
            // Lowest section number not yet MiddleDischargeComplete across all auto-discharge
            // scales; it stays 0 when every section is complete.
            int mSection = 0;
            try
            {
                // True until the first scale with an unfinished section sets mSection; later
                // scales can only lower it.
                bool b = true;//首次比对
                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (item.listSectionFormulas != null)
                    {
                        if (b)
                        {
                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                // Example: host sections 1 complete and 2 waiting, liquid sections
                                // 1 unfinished; host gives 2, then liquid lowers mSection to 1.
                                mSection = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                b = false;
                            }
                        }
                        else
                        {
                            //后面次比对
                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                int tmp = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);
                                if (tmp < mSection)
                                {
                                    mSection = tmp;
                                }
                            }
                        }
                    }
                }

                // When no scale had an unfinished section, the readiness check is skipped and the
                // judge returns true with Step 0.
                if (!b)
                {
                    foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (item.listSectionFormulas != null)
                        {
                            // Scales that do not have this section number are ignored, so they
                            // never block the discharge.
                            var itemSf = item.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();

                            if (itemSf != null)
                            {
                                // Every scale at the section must be either in MiddleDischarge or
                                // parked in MoreSectionDischargeWait; any other state, such as
                                // still metering, fails the judge.
                                if ( itemSf.meteringState!= MeteringState.MiddleDischarge && itemSf.meteringState != MeteringState.MoreSectionDischargeWait)
                                {
                                    // Example: host section 2 is MoreSectionDischargeWait but
                                    // liquid section 2 is Discharge, so the result is false and
                                    // nothing starts.
                                    flag_md = false;
                                }
                            }
                        }

                    }
                } // end b

                Step = mSection;
                return flag_md;
            }
            catch (Exception ex)
            {
                // On any error the judge returns false with Step set to whatever section had been
                // found so far, so no discharge starts.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// Middle discharge is started only when the judge passes and a line has called; if no line
        /// has called, the discharge-ready light is raised so a call can come in.
        /// </summary>
        private void MiddleStartDischarge()
        {
            try
            {
                int STep = 0;

                if (MiddleDischargeJudge(out STep))
                {
                    // Stores the section being discharged so that ON_ScaleMiddleDischargeComplete
                    // can later check whether that step is finished.
                    AutoScaleStep = STep;

                    if (FeedingSelectQueue.Count > 0)
                    {
                        // Only sections whose number equals AutoScaleStep are started.
                        MainSacleMiddleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("没有排料讯号");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);

                        // The light is turned on only when it is off, so repeated checks do not
                        // resend the ON signal.
                        if (!RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            ON_ADischargeReadyON();
                        }
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// 主称中间捅排料
        /// </summary>
        /// <param name="Step"></param>
        private void MainSacleMiddleDischarge(int Step)
        {
            try
            {
                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {

                    if (item.listSectionFormulas != null)
                    {
                        SectionFormula itemSf = item.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();

                        if (itemSf != null)
                        {
                            switch (item.FormulaType)
                            {
                                case "1":
                                    // The three cases differ only in the scale object, its
                                    // real-time value and the log text.
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (object send, DoWorkEventArgs args) =>
                                        {
                                            // Interval is in seconds, so an Interval of 3 sleeps
                                            // 3000 ms before the discharge starts.
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            var arrLog = new ArrayList();
                                            arrLog.Add("主磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);

                                            // Skips the start command when the real-time value
                                            // already shows this scale's middle bucket
                                            // discharging, so the command is not sent twice.
                                            if (!RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                            {
                                                HostScale.MiddleDischargeStartRun();
                                            }

                                            args.Result = 0;
                                        };
                                        // An exception thrown in DoWork reaches this handler
                                        // through args.Error, and this is where it is logged.
                                        b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SerialPort);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                case "2":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (object send, DoWorkEventArgs args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            var arrLog = new ArrayList();
                                            arrLog.Add("副磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);

                                            if (!RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                            {
                                                DeputyScale.MiddleDischargeStartRun();
                                            }
                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SerialPort);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;
                                case "3":
                                    using (BackgroundWorker b = new BackgroundWorker())
                                    {
                                        b.DoWork += (object send, DoWorkEventArgs args) =>
                                        {
                                            Thread.Sleep(itemSf.Interval * 1000);

                                            var arrLog = new ArrayList();
                                            arrLog.Add("液磅中间桶排料启动");
                                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);

                                            if (!RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                            {
                                                LiquidScale.MiddleDischargeStartRun();
                                            }
                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SerialPort);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }

                }

                // The discharge light is set right after the workers are queued; it does not wait
                // for their delays to end.
                if (!RealTimeValue.lightsNotify.ADischarge)
                {
                    //排料信号 ON
                    ON_ADischargeON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// 主称中间桶排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            base.ON_ScaleMiddleDischargeComplete(ScaleType);

            try
            {
                bool IsSectionComplete = true;

                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {

                    // Stops at the first scale that still has an unfinished section at this step.
                    if (item.listSectionFormulas.Count(sms => sms.DischargeIndex == AutoScaleStep && sms.meteringState != MeteringState.MiddleDischargeComplete) > 0)
                    {
                        IsSectionComplete = false;
                        break;
                    }
                }

                if (IsSectionComplete)
                {
                    // Both A lights are turned off only if they are on, ending the discharge
                    // handshake for this step.
                    if (RealTimeValue.lightsNotify.ADischarge)
                    {
                        ON_ADischargeOFF();
                    }

                    if (RealTimeValue.lightsNotify.ADischargeReady)
                    {
                        ON_ADischargeReadyOFF();
                    }
                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");

                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);
                    // Clearing the queue lets the next line call be accepted by ON_CallA for the
                    // following section.
                    FeedingSelectQueue.Clear();
                    ON_DischargeCompleteRun();

                }

                // Called even when the step is not finished, because other scales may still have
                // pending discharge flags to write.
                ALLScaleDischargeComplete(IsSectionComplete);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }

        /// <summary>
        /// 主称下料完成
        /// </summary>
        /// <param name="isBatchComplete"></param>
        private void ALLScaleDischargeComplete(bool isBatchComplete)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);

                // Sum of ActualValue over every formula detail of every section; for example,
                // sections with details 10.5 and 4.5 plus one of 2 give 17.
                decimal BatchWeight = 0;
                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // Any section not yet MiddleDischargeComplete marks the batch incomplete and
                    // stops the sum, so a partial weight is never recorded.
                    if (item.listSectionFormulas.Count(sms => sms.meteringState != MeteringState.MiddleDischargeComplete) > 0)
                    {
                        isBatchComplete = false;
                        break;
                    }
                    else
                    {
                        foreach (SectionFormula sms in item.listSectionFormulas)
                        {
                            BatchWeight += sms.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }

                if (isBatchComplete)
                {

                    WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    workOrderCompletionModel.BatchWeight = BatchWeight;
                    // The completion record takes the current batch number and the summed weight.
                    AddWorkOrderCompletion(workOrderCompletionModel);

                    if (listWorkOrders.Count > 0)
                    {
                        //配方回写成功，存储在本地记录中当前生产批次
                        try
                        {

                            // The finished batch is written through b_WorkOrder; a failure is
                            // logged and production continues.
                            bool flag = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel
                            {
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });

                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.ServerException);
                        }

                        // Keeps the first queued order's batch counter in step with the current
                        // work order.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    // Example: FinishBatch 5 and CurrentBatch 5 end the order; the state is
                    // Complete when FinishBatch is at least Batch or isComplete is set, and
                    // YesWorkOrder otherwise.
                    if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        //订单状态回写处理中
                        try
                        {
                            bool flag = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel
                            {
                                OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)EnumConstant.WorkOrderState.Complete : CurrentWorkOrder.isComplete ? (int)EnumConstant.WorkOrderState.Complete : (int)EnumConstant.WorkOrderState.YesWorkOrder,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception)
                        {

                        }

                        arrLog = new ArrayList();
                        arrLog.Add("PC Ready 讯号 OFF 启动");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);
                        SystemResetOFF();
                    }
                    else
                    {
                        // 如果配方队列中，有配方
                        if (listWorkOrders.Count > 0)
                        {
                            // 更换配方
                            bool flag = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (flag)
                            {
                                BatchStartMetering();
                            }
                            else
                            {

                            }
                        }
                        else
                        {

                        }
                    }
                }
                else
                {
                    // The batch is not complete, so each auto-discharge scale is checked to see
                    // whether a section can now discharge.
                    foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        // A scale still busy in its middle stage (waiting, discharging or
                        // checking) is skipped even if it also has sections in Discharge.
                        if (item.listSectionFormulas.Count(sms => sms.meteringState == MeteringState.MoreSectionDischargeWait || sms.meteringState == MeteringState.MiddleDischarge || sms.meteringState == MeteringState.MiddleChecking) > 0)
                        {
                            //同份配方同时段次继续排料
                            continue;
                        }
                        else if (item.listSectionFormulas.Count(sms => sms.meteringState == MeteringState.Discharge) > 0)
                        {
                            // Writes discharge flag "0" for any scale that has sections in
                            // Discharge, releasing them now that the middle bucket is free.
                            switch (item.FormulaType)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SerialPort);
            }
        }


        #endregion

        // 配方一段排料完成，通知系统
        protected override void ON_DischargeCompleteRun()
        {
            // Pass-through to the base discharge-complete handshake, which
            // ON_ScaleMiddleDischargeComplete calls after clearing the queue.
            base.ON_DischargeCompleteRun();
        }

        // 远程下料完成 
        protected override void ON_RemoteDischargeCompleteRun()
        {
            base.ON_RemoteDischargeCompleteRun();
        }

        // PC Ready 讯号 OFF 
        protected override void ON_SystemReadyOFF()
        {
            // Pass-through; called whenever no batch can be started, whether the queue is empty,
            // the formula switch fails or no scale has a section to meter.
            base.ON_SystemReadyOFF();
        }

        // 更新工单批次 ( 上位 DB ) 。
        protected override void ON_UpdateWorkBatch()
        {
            base.ON_UpdateWorkBatch();
        }

        // 更新工單狀態 ( 上位 DB )
        protected override void ON_UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            base.ON_UpdateWorkOrderState(workOrderModel);
        }

        #endregion

        #region 父类回传方法

        // 抓取工单信息
        protected override void GetWorkOrder(string[] strLineNo)
        {
            base.GetWorkOrder(strLineNo);
        }

        // 更换检量配方至PLC
        protected override bool UpdateCurrentBatchFormula(string LineNo)
        {
            // Pass-through; its boolean result decides in ON_PLCRunning and
            // ALLScaleDischargeComplete whether metering starts.
            return base.UpdateCurrentBatchFormula(LineNo);
        }

        // 更换配方至PLC
        protected override bool UpdateCurrentBatchRubberFormula(string WorkOrderNo)
        {
            return base.UpdateCurrentBatchRubberFormula(WorkOrderNo);
        }

        // 更換設備程序號
        protected override bool UpdateWorkerProcess(string WorkderOrderNo)
        {
            return base.UpdateWorkerProcess(WorkderOrderNo);
        }

        // 手形成完成
        protected override void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            base.AddWorkOrderCompletion(workOrderCompletionModel);
        }


        // 存储配方数据
        public override bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            return base.UpdateFormulaDetail(strWorkOrderNO);
        }

        // 存储工单批次信息
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            return base.UpdateWorkOrderBatch(strWorkOrderNO, Batch, isComplete);
        }

        #endregion

        #region 子类自有方法

        /// <summary>
        /// Raises metering flag "1" on each auto-discharge scale that has a section in
        /// DownloadFormula; when no scale qualifies, PC Ready is turned off because this batch has
        /// nothing to meter.
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            bool isRun = false;

            foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
            {
                if (item.listSectionFormulas != null)
                {
                    // Only scales with a section in DownloadFormula get the flag; scales with null
                    // section lists are skipped.
                    if (item.listSectionFormulas.Count(ms => ms.meteringState == MeteringState.DownloadFormula) > 0)
                    {
                        switch (item.FormulaType)
                        {
                            case "1":
                                isRun = true;
                                //下新配方
                                HostScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);
                                break;
                            case "2":
                                isRun = true;
                                //下新配方
                                DeputyScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);
                                break;
                            case "3":
                                isRun = true;
                                //下新配方
                                LiquidScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.FeedingLog);
                                break;
                        }
                    }
                }
            }

            // isRun stays false when no case matched, including when FormulaType is not "1", "2"
            // or "3".
            if (!isRun)
            {
                ON_SystemReadyOFF();
            }
            else
            {

            }
        }

        #endregion
    }
}
