/*
 * Extends the mixing-station multi-scale control with a rubber scale and a mixer process sequence.
 * On setup it builds a RubberStation from rubber tag names and subscribes to its events, and each
 * rubber event handler moves sections of the rubber section list between DownloadFormula,
 * Metering, Discharge and MiddleDischarge before starting the next rubber action. Middle discharge
 * for the host, deputy and liquid scales is keyed to the lowest unfinished section across all
 * auto-discharge formulas. When a whole batch finishes, a completion record is written and either
 * the next batch is loaded or the work order state is updated. Process steps in processNotify move
 * from state 0 to 10 (current) to 20 (done), so the current step must be closed before the next
 * state-0 step is taken.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data;

using Common;
using static Common.Log;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.Scales;
using AutoScale.Model;
using AutoScale.Model.AWS;

using DataBackupRestore;


namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// 混炼站带有胶料秤的整合控制项
    /// </summary>
    public class MasterMultiRubber : MasterMulti
    {
        /// <summary>
        /// Shared buffer for readme log entries. Each log site on the main path assigns a new
        /// ArrayList before adding its messages, so earlier entries are never written twice.
        /// </summary>
        ArrayList arrLog;
        #region Variable

        /// <summary>
        /// Tag names for the rubber scale, filled in ON_ChildConstructors and handed to
        /// RubberStation there.
        /// </summary>
        ScaleGroupParam RubberScaleParam;

        /// <summary>
        /// 胶料秤
        /// </summary>
        RubberStation rubberScale;

        /// <summary>
        /// 各段胶料主列表
        /// </summary>
        List<SectionFormula> listRubberSectionFormulaModels;

        #region Process Relation

        /// <summary>
        /// Minimal event relay. ProcessRun raises ProcessComplete synchronously, so calling it runs
        /// ProcessStep_ProcessComplete on the caller's thread before ProcessRun returns.
        /// </summary>
        class ProcessStepControlled
        {
            public delegate void ProcessCompleteEventArgs();
            public event ProcessCompleteEventArgs ProcessComplete;

            public void ProcessRun()
            {
                // With no subscriber ProcessRun does nothing; the only subscription is added in
                // ON_ChildConstructors.
                if (ProcessComplete != null)
                    ProcessComplete();
            }
        }

        /// <summary>
        /// Created in ON_ChildConstructors. ProcessStartRun and UpdateProcessStateAndNextProcess
        /// check it for null, so process steps started before that point are only marked current
        /// and never completed through this relay.
        /// </summary>
        ProcessStepControlled ProcessStep;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once per type, before any instance is created.
        /// </summary>
        static MasterMultiRubber()
        {
            // Overrides the default style key with typeof(CustomTemplate), so WPF resolves the
            // default style registered for CustomTemplate instead of one keyed to
            // MasterMultiRubber.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterMultiRubber), new FrameworkPropertyMetadata(typeof(CustomTemplate)));     
        }
        #endregion

        #region Override EventHandler

        /// <summary>
        /// 入口函数-子类初始化
        /// </summary>
        protected override void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            // Base initialization runs first; the rubber-specific setup below depends on members
            // the base class manages, such as CurrentWorkOrder passed to RubberStation.
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);

            //胶料秤相关
            ProcessStep = new ProcessStepControlled();
            // Every ProcessStep.ProcessRun call from now on routes into
            // ProcessStep_ProcessComplete, which decides by step type whether the process advances
            // immediately.
            ProcessStep.ProcessComplete += ProcessStep_ProcessComplete;

            // The field holds the same list object that was passed in, and that reference is also
            // given to RubberStation below. Clear and RemoveAll in this class therefore act on
            // that one list instance.
            this.listRubberSectionFormulaModels = listRubberSectionFormulaModels;

            #region ScaleGroupParam
            // Maps each scale role to a rubber-prefixed tag name. RealTime is left empty, and
            // ScaleType is "0", which differs from the "1", "2" and "3" codes handled by the scale
            // switches elsewhere in this class.
            RubberScaleParam = new ScaleGroupParam()
            {
                ConduitNo = "RubberConduitNo",
                DischargeStart = "RubberDischargeStart",
                DownLoadFormula = "RubberDownLoadFormula",
                Fromula = "Formula_Rubber",
                FunctionFlag = "RubberFunctionFlag",
                GetWeighings = "RubberGetWeighings",
                Measurement = "RubberMeasurement",
                MeasurementConduitNo = "RubberMeasurementConduitNo",
                MeteringStart = "RubberMeteringStart",
                MiddleCheck = "RubberMiddleCheck",
                MiddleDischargeStart = "RubberMiddleDischargeStart",
                RealTime = "",
                ScaleType = "0",
                UploadWeighings = "RubberUploadWeighings",
            };

            #endregion

            // The station receives the tag names, the device service, the current work order and
            // the rubber section list. All rubber metering and discharge commands in this class go
            // through this instance.
            rubberScale = new RubberStation(RubberScaleParam, deviceService, CurrentWorkOrder, this.listRubberSectionFormulaModels);

            // Each handler below reacts to one finished rubber action and decides the next one, so
            // these subscriptions form the rubber scale's state machine.
            rubberScale.AutoComplete += rubberScale_AutoComplete;
            rubberScale.CallComplete += rubberScale_CallComplete;
            rubberScale.MeteringComplete += rubberScale_MeteringComplete;
            rubberScale.DischargeComplete += rubberScale_DischargeComplete;
            rubberScale.WeighingRecord += rubberScale_WeighingRecord;
            rubberScale.ScaleWeighingRecordBarcode += rubberScale_ScaleWeighingRecordBarcode;
            rubberScale.MiddleDischargeComplete += rubberScale_MiddleDischargeComplete;
            rubberScale.ManualComplete += rubberScale_ManualComplete;
        }

        /// <summary>
        /// 入口函数-PLC运行
        /// </summary>
        protected override void ON_PLCRunning()
        {
            // Nothing starts without a queued work order; an empty queue only switches the
            // system-ready signal off.
            if (listWorkOrders.Count > 0)
            {
                // Only the first queued work order's line is used; a false result means no formula
                // was downloaded and the machine is set IDLE below.
                bool isDownLoad = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                if (isDownLoad)
                {
                    #region 设置工单状态
                    try
                    {
                        // Sets order state code 2 for the first work order. A database failure is
                        // logged and metering still starts.
                        ON_UpdateWorkOrderState(new WorkOrderModel() { OrderState = 2, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, LogType.ErrorLog);
                    }
                    #endregion

                    #region ON_BatchStartMetering
                    // Starts metering on the scales handled by the base class before any rubber or
                    // process work.
                    BatchStartMetering();
                    #endregion

                    // Rubber metering and the process chain run only when the rubber scale is
                    // configured. MState still becomes RUNNING without it.
                    if (SystemSetting.RubberScaleExist)
                    {
                        #region Rubber
                        if (listWorkOrders.Count > 0)
                        {
                            // Reloads the rubber formula sections for the current batch of the
                            // first work order into listRubberSectionFormulaModels.
                            UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }

                        // Starts rubber metering only when at least one section is waiting at
                        // DownloadFormula, none is discharging and none is metering, so at most
                        // one section meters and never while a discharge is pending.
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                        {
                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                            {
                                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                                {
                                    // Promotes the first DownloadFormula section in list order.
                                    // For example, with sections 1 and 2 both at DownloadFormula,
                                    // section 1 becomes Metering and the next line publishes
                                    // CurrentRubberSection = 1.
                                    listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                    RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                                    rubberScale.MeteringRun();
                                }
                            }
                        }
                        #endregion

                        #region Process

                        // Starts the mixer process chain by taking the first pending step; see
                        // ProcessStartRun.
                        ProcessStartRun();

                        #endregion
                    }
                    
                    MState = RunningState.RUNNING;
                }
                else
                {
                    // The formula download failed, so the machine goes IDLE and system ready is
                    // switched off.
                    MState = RunningState.IDLE;
                    ON_SystemReadyOFF();
                }
            }
            else
            {
                ON_SystemReadyOFF();
            }
        }

        /// <summary>
        /// 入口函数-复位
        /// </summary>
        protected override void ON_Reset()
        {
            try
            {
                // Base reset runs first, then the rubber station and both notify objects are
                // disposed. An exception at any step is logged to the PLC communication log and
                // skips the disposals after it.
                base.ON_Reset();

                rubberScale.Dispose();

                RealTimeValue.currentRubberNotify.Dispose();
                RealTimeValue.processNotify.Dispose();
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }

        }

        #endregion

        #region Call Method

        protected override void ON_CallA()
        {
            // Handles a call-A request for the first configured line number only; an empty line
            // array is ignored.
            if (strLineNo.Length > 0)
            {
                // A line already in FeedingSelectQueue is not queued again, so repeated call
                // signals before the discharge completes add nothing.
                if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                {
                    int Step = 0;
                    // The request is queued only when the lowest unfinished section is ready for
                    // middle discharge and that section number equals the current process step
                    // number.
                    if (MiddleDischargeJudge(out Step))
                    {
                        if (RealTimeValue.processNotify.CurrentProcess.StepNo == Step)
                        {
                            FeedingSelectQueue.Add(new CallSelect() { LineNo = strLineNo[0] });

                            // With the line now in FeedingSelectQueue, MiddleStartDischarge takes
                            // its queued branch and actually starts the discharge.
                            MiddleStartDischarge();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when a scale finishes its middle check. If that scale's formula still has
        /// sections waiting at DownloadFormula, its metering flag is set to "1" so the scale can
        /// meter the next section; a middle discharge is then attempted in every case.
        /// </summary>
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            try
            {
                #region Scale MiddleDischarge

                // ScaleType is matched against FormulaType. When no formula of that type exists,
                // no flag is set and the method goes straight to the discharge attempt.
                ScaleFormulaType scaleFormulaType = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();

                if (scaleFormulaType != null)
                {
                    if (scaleFormulaType.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        // "1" is the host scale, "2" the deputy scale and "3" the liquid scale;
                        // any other code sets no flag.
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

                // Runs even when no flag was set, because the middle check finishing may be the
                // last condition MiddleDischargeJudge was waiting for.
                MiddleStartDischarge();

                #endregion
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Finds the lowest Section number not yet MiddleDischargeComplete across all
        /// auto-discharge formulas and returns it through Step. Returns true only if every formula
        /// that has a section with that number has it at MiddleDischarge or
        /// MoreSectionDischargeWait. Example: host sections {1 complete, 2 MiddleDischarge} and
        /// liquid {2 Metering} give Step 2 and false, because liquid section 2 is still metering.
        /// </summary>
        private bool MiddleDischargeJudge(out int Step)
        {
            bool isMiddleDischarge = true;
            int minSection = 0;

            try
            {
                #region Judge

                // The first formula with an unfinished section seeds minSection; later formulas
                // can only lower it.
                bool isFinding = true;

                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (item.listSectionFormulas != null)
                    {
                        if (isFinding)
                        {
                            #region Find
                            // Formulas whose sections are all MiddleDischargeComplete are skipped
                            // and never seed the minimum.
                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                minSection = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);

                                isFinding = false;
                            }
                            #endregion
                        }
                        else
                        {
                            #region Check More Section                                             

                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                            {
                                int smallestSection = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Min(s => s.Section);

                                // Example: the seed is 3 from the host formula and the deputy
                                // formula's lowest unfinished section is 2, so minSection becomes
                                // 2.
                                if (smallestSection < minSection)
                                {
                                    minSection = smallestSection;
                                }
                            }

                            #endregion
                        }
                    }
                }

                // If no formula has an unfinished section, the readiness check is skipped and the
                // method returns true with Step 0.
                if (!isFinding)
                {
                    #region Judge IsMiddleDischarge

                    foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (item.listSectionFormulas != null)
                        {
                            // A formula without a section numbered minSection does not block the
                            // discharge.
                            SectionFormula itemSF = item.listSectionFormulas.Where(sec => sec.Section == minSection).FirstOrDefault();

                            if (itemSF != null)
                            {
                                // Any other state at the shared section, such as still metering,
                                // makes the whole step not ready.
                                if (!((itemSF.meteringState == MeteringState.MiddleDischarge) || (itemSF.meteringState == MeteringState.MoreSectionDischargeWait)))
                                {
                                    isMiddleDischarge = false;
                                }
                            }
                        }
                    }

                    #endregion
                }

                // Step is the lowest unfinished section in both the true and the false result, so
                // callers can compare it with the current process step either way.
                Step = minSection;

                return isMiddleDischarge;

                #endregion
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);

                // On an exception Step holds whatever minimum was found so far, and false prevents
                // any discharge.
                Step = minSection;

                return false;
            }
        }

        /// <summary>
        /// When the lowest unfinished section is ready, its number is stored in AutoScaleStep,
        /// which ON_ScaleMiddleDischargeComplete later reads. A queued call-A request starts the
        /// discharge; without one, and only when that section is the current process step, a readme
        /// entry is logged and the A discharge-ready light is turned on.
        /// </summary>
        private void MiddleStartDischarge()
        {
            try
            {
                int Step = 0;
                if (MiddleDischargeJudge(out Step))
                {
                    // AutoScaleStep must be set before the discharge starts, because the
                    // completion handler matches sections against it.
                    AutoScaleStep = Step;

                    if (FeedingSelectQueue.Count > 0)
                    {
                        // A queued call-A request is the go-ahead; the queue is cleared only when
                        // a whole step finishes discharging.
                        MainSacleMiddleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        if (RealTimeValue.processNotify.CurrentProcess.StepNo == Step)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("没有排料讯号");
                            Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                            // The light is switched on only when it is off, so repeated calls send
                            // a single ON command.
                            if (!RealTimeValue.lightsNotify.ADischargeReady)
                            {
                                ON_ADischargeReadyON();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// For each auto-discharge formula that has a section numbered Step, starts a background
        /// worker for that formula's scale. The worker waits the section's Interval in seconds and
        /// then starts that scale's middle discharge. The A discharge light is turned on right
        /// away, without waiting for the workers.
        /// </summary>
        private void MainSacleMiddleDischarge(int Step)
        {
            try
            {
                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    if (item.listSectionFormulas != null)
                    {
                        // Formulas without a section for this step start no worker.
                        SectionFormula itemSF = item.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSF != null)
                        {
                            // "1" runs the host scale, "2" the deputy scale and "3" the liquid
                            // scale; other formula types start nothing.
                            switch (item.FormulaType)
                            {
                                case "1":
                                    {
                                        // DoWork runs on a thread-pool thread, so the delay does
                                        // not block the caller. An exception thrown in DoWork
                                        // arrives in RunWorkerCompleted as args.Error and is
                                        // logged there.
                                        using (BackgroundWorker bwt = new BackgroundWorker())
                                        {
                                            bwt.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // Interval is in seconds and converted to
                                                // milliseconds. For example, Interval 3 sleeps 3000
                                                // ms. itemSF is declared inside the loop, so each
                                                // worker reads its own section's interval.
                                                System.Threading.Thread.Sleep(itemSF.Interval * 1000);

                                                #region Function

                                                // A local list is used, so the worker thread does
                                                // not touch the shared arrLog field.
                                                var arrLog = new ArrayList();
                                                arrLog.Add("主磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                                                // Skips the start when the host scale already
                                                // reports a middle discharge in progress, so it is
                                                // not started twice.
                                                if (!RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                {
                                                    HostScale.MiddleDischargeStartRun();
                                                }


                                                #endregion

                                                args.Result = 0;
                                            });

                                            bwt.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.PLCCommLog);
                                                }
                                                bwt.Dispose();
                                            });

                                            // RunWorkerAsync returns immediately, so the loop goes
                                            // on to the next formula while this worker waits.
                                            bwt.RunWorkerAsync();
                                        }

                                        break;
                                    }
                                case "2":
                                    {
                                        using (BackgroundWorker bwt = new BackgroundWorker())
                                        {
                                            bwt.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // Same seconds-to-milliseconds delay as for the host
                                                // scale, using the deputy section's Interval.
                                                System.Threading.Thread.Sleep(itemSF.Interval * 1000);

                                                #region Function

                                                var arrLog = new ArrayList();
                                                arrLog.Add("副磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                                                // Skips the start when the deputy scale already
                                                // reports a middle discharge in progress.
                                                if (!RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                                {
                                                    DeputyScale.MiddleDischargeStartRun();
                                                }

                                                #endregion

                                                args.Result = 0;
                                            });

                                            bwt.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.PLCCommLog);
                                                }
                                                bwt.Dispose();
                                            });

                                            bwt.RunWorkerAsync();
                                        }

                                        break;
                                    }
                                case "3":
                                    {
                                        using (BackgroundWorker bwt = new BackgroundWorker())
                                        {
                                            bwt.DoWork += new DoWorkEventHandler(
                                            delegate(object send, DoWorkEventArgs args)
                                            {
                                                // Same delay rule, using the liquid section's
                                                // Interval.
                                                System.Threading.Thread.Sleep(itemSF.Interval * 1000);

                                                #region Function

                                                var arrLog = new ArrayList();
                                                arrLog.Add("液磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                                                // Skips the start when the liquid scale already
                                                // reports a middle discharge in progress.
                                                if (!RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                {
                                                    LiquidScale.MiddleDischargeStartRun();
                                                }

                                                #endregion

                                                args.Result = 0;
                                            });

                                            bwt.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                            delegate(object send, RunWorkerCompletedEventArgs args)
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error, LogType.PLCCommLog);
                                                }
                                                bwt.Dispose();
                                            });

                                            bwt.RunWorkerAsync();
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }

                // Switched on only when it is off, and only after every worker has been queued.
                if (!RealTimeValue.lightsNotify.ADischarge)
                {
                    ON_ADischargeON();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Called when one scale finishes its middle discharge. The step counts as finished only
        /// when no auto-discharge section whose DischargeIndex equals AutoScaleStep is still short
        /// of MiddleDischargeComplete. A finished step switches the A lights off, clears the call
        /// queue and sends the discharge-complete handshake. The batch check then runs in every
        /// case.
        /// </summary>
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                bool disChargeComplete = true;

                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // Matching is on DischargeIndex rather than Section. The first formula with a
                    // pending match settles the result, so the loop stops there.
                    if (item.listSectionFormulas.Where(sms => (sms.DischargeIndex == AutoScaleStep) && (sms.meteringState != MeteringState.MiddleDischargeComplete)).Count() > 0)
                    {
                        disChargeComplete = false;
                        break;
                    }
                }

                if (disChargeComplete)
                {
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
                    Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                    // Clearing the queue lets the next call-A request be accepted for the next
                    // step.
                    FeedingSelectQueue.Clear();

                    ON_DischargeCompleteRun();
                }

                // Runs whether or not this step finished, so per-scale discharge flags can still
                // be reset while other scales are busy.
                ALLScaleDischargeComplete(disChargeComplete);
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }
        /// <summary>
        /// A batch counts as finished only when every section of every auto-discharge formula is
        /// MiddleDischargeComplete. Batch weight is the sum of all detail ActualValue entries.
        /// Example: one formula with details 10.5 and 4.5 and another with 20 gives 35. When the
        /// current step finished, the process moves to its next step.
        /// </summary>
        private void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);

                decimal allBatchWeight = 0;
                bool isSucceed = true;

                foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // The first unfinished formula ends the loop. The partial weight is then
                    // discarded, because the completion record is written only on success.
                    if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                    {
                        isSucceed = false;
                        break;
                    }
                    else
                    {
                        foreach (SectionFormula itemSection in item.listSectionFormulas)
                        {
                            allBatchWeight += itemSection.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }

                if (isSucceed)
                {
                    #region WorkOrderCompletionModel

                    // The completion record carries the work order, the batch just finished and
                    // the summed weight.
                    AutoScale.Model.AWS.WorkOrderCompletionModel workOrderCompletionModel = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    workOrderCompletionModel.BatchWeight = allBatchWeight;

                    AddWorkOrderCompletion(workOrderCompletionModel);

                    #endregion

                    #region WorkOrder

                    if (listWorkOrders.Count > 0)
                    {
                        #region FinishBatchNum

                        try
                        {
                            // The finished batch count is written to the database; a failure is
                            // logged and the local work order is still updated below.
                            b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, LogType.ErrorLog);
                        }

                        // Keeps the first queued work order's batch number in step with
                        // CurrentWorkOrder.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;

                        #endregion
                    }

                    #region ON_UpdateWorkOrderState

                    // When FinishBatch is not above CurrentBatch, the order's final state is
                    // written; otherwise the next batch formula is downloaded and metering starts.
                    // Example: FinishBatch 5 and CurrentBatch 5 write the state, while
                    // CurrentBatch 3 loads batch 4's formula.
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                    {
                        try
                        {
                            // State code 3 is written when FinishBatch has reached Batch or the
                            // order is flagged complete, otherwise code 1. A failure here is
                            // ignored.
                            b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel() { OrderState = (CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch) ? 3 : (CurrentWorkOrder.isComplete ? 3 : 1), WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (System.Exception)
                        { }

                        arrLog = new ArrayList();
                        arrLog.Add("PC Ready 讯号 OFF 启动");
                        Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ReadmeLog);
                    }
                    else
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // Uses the first queued order's line, as ON_PLCRunning does. Metering
                            // starts only if the download succeeded.
                            bool isDownLoad = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);

                            if (isDownLoad)
                            {
                                BatchStartMetering();
                            }
                        }
                    }

                    #endregion

                    #endregion
                }
                else
                {
                    // The batch is not finished. Any formula with no section in
                    // MoreSectionDischargeWait, MiddleDischarge or MiddleChecking, but with a
                    // section at Discharge, has its scale's discharge flag reset to "0".
                    foreach (ScaleFormulaType item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                    {
                        if (item.listSectionFormulas.Where(sms => (sms.meteringState == MeteringState.MoreSectionDischargeWait) || (sms.meteringState == MeteringState.MiddleDischarge) || (sms.meteringState == MeteringState.MiddleChecking)).Count() > 0)
                        { }
                        else
                        {
                            if (item.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Discharge).Count() > 0)
                            {
                                // Same scale codes as elsewhere: "1" host, "2" deputy, "3" liquid.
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

                if (disChargeComplete)
                {
                    // The mixer process advances only once the whole step has finished
                    // discharging, not after each scale.
                    UpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }
        #endregion

        #region Process

        /// <summary>
        /// After the base class loads the work orders, fetches the mixer process rows for every
        /// queued order. Only the current work order's rows are kept in processNotify, together
        /// with its batch numbers.
        /// </summary>
        protected override void GetWorkOrder(string[] strLineNo)
        {
            try
            {
                base.GetWorkOrder(strLineNo);

                #region 获取工单状态

                if (listWorkOrders.Count > 0)
                {
                    // All queued work order numbers go in one query; an empty queue skips the
                    // query.
                    DataSet dt = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());

                    if (dt.Tables.Count > 0)
                    {
                        RealTimeValue.processNotify.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        RealTimeValue.processNotify.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                        // The notify's Batch is taken from FinishBatch, not from the order's total
                        // batch count.
                        RealTimeValue.processNotify.Batch = CurrentWorkOrder.FinishBatch;
                        // Rows for other work orders are dropped, so the process list holds
                        // exactly one order's steps, in the order the table returns them.
                        RealTimeValue.processNotify.listWorkOrderProcessDetails = chWorkOrderProcessNotify.ConvertToList(dt.Tables[0]).Where(p => p.WorkOrderNo == CurrentWorkOrder.WorkOrderNo).ToList();
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        #endregion

        #region Rubber

        /// <summary>
        /// Each rubber signal property reads from the base class, while its setter also copies the
        /// value into the rubber station's upload handshake, so both stay in step.
        /// </summary>
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            set
            {
                rubberScale.H_RubberUpLoad.Start = value;
                base.RubberUploadStart = value;
            }
        }

        /// <summary>
        /// The setter copies the upload request into the rubber station before storing it in the
        /// base class.
        /// </summary>
        protected override bool RubberUploadRequest
        {
            get
            {
                return base.RubberUploadRequest;
            }
            set
            {
                rubberScale.H_RubberUpLoad.Request = value;
                base.RubberUploadRequest = value;
            }
        }

        /// <summary>
        /// The setter copies the call start into the rubber station's call handshake before storing
        /// it in the base class.
        /// </summary>
        protected override bool RubberCallStart
        {
            get
            {
                return base.RubberCallStart;
            }
            set
            {
                rubberScale.H_RubberCall.Start = value;
                base.RubberCallStart = value;
            }
        }

        /// <summary>
        /// The setter copies the call request into the rubber station's call handshake before
        /// storing it in the base class.
        /// </summary>
        protected override bool RubberCallRequest
        {
            get
            {
                return base.RubberCallRequest;
            }
            set
            {
                rubberScale.H_RubberCall.Request = value;
                base.RubberCallRequest = value;
            }
        }

        /// <summary>
        /// Stores the value in the base class first, then sets the rubber station's automatic-mode
        /// device value.
        /// </summary>
        protected override bool Rubber_AUTO
        {
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
                base.Rubber_AUTO = value;

                rubberScale.rubberAuto.DeviceValue = value;
            }
        }

        /// <summary>
        /// Stores the value in the base class first, then sets the rubber station's manual-mode
        /// device value.
        /// </summary>
        protected override bool Rubber_MANUAL
        {
            get
            {
                return base.Rubber_MANUAL;
            }
            set
            {
                base.Rubber_MANUAL = value;

                rubberScale.rubberManual.DeviceValue = value;
            }
        }

        /// <summary>
        /// Sets RubberLaser on the rubber notify before the base class, so the notify shows the
        /// same value.
        /// </summary>
        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
            set
            {
                RealTimeValue.currentRubberNotify.RubberLaser = value;
                base.RubberLaser = value;
            }

        }

        /// <summary>
        /// Sets DeliverRubberLaser on the rubber notify before the base class, so the notify shows
        /// the same value.
        /// </summary>
        protected override bool RubberDeliverLaser
        {
            get
            {
                return base.RubberDeliverLaser;
            }
            set
            {
                RealTimeValue.currentRubberNotify.DeliverRubberLaser = value;

                base.RubberDeliverLaser = value;
            }
        }

        #endregion

        #region rubberScale

        /// <summary>
        /// Starts the rubber middle discharge only when a section is waiting at MiddleDischarge and
        /// its Section number equals the current process step. Otherwise nothing happens and the
        /// section keeps waiting.
        /// </summary>
        private void rubberScale_CallComplete(string ScaleType)
        {
            try
            {
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                {
                    SectionFormula sectionModels = listRubberSectionFormulaModels.Where(sms => (sms.rubberMeteringState == MeteringState.MiddleDischarge)).FirstOrDefault();

                    if (sectionModels != null)
                    {
                        if (RealTimeValue.processNotify.CurrentProcess.StepNo == sectionModels.Section)
                        {
                            // The in-progress flag is set before the run command;
                            // rubberScale_MiddleDischargeComplete clears it again.
                            RealTimeValue.currentRubberNotify.isMiddleDischarge = true;
                            rubberScale.MiddleDischargeRun();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Restarts rubber handling from the order's start batch. It empties the section list, sets
        /// CurrentRubberBatch to StartBatch, reloads the formula sections and starts metering the
        /// first DownloadFormula section when none is metering.
        /// </summary>
        private void rubberScale_AutoComplete(string ScaleType)
        {
            try
            {
                #region First Run

                // Clearing first drops sections left from an earlier run, so only the freshly
                // loaded formula remains.
                listRubberSectionFormulaModels.Clear();

                RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.StartBatch;

                if (listWorkOrders.Count > 0)
                {
                    UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                }

                #endregion

                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                {
                    // Unlike ON_PLCRunning, no Discharge check is made here, because the list was
                    // just rebuilt.
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                    {
                        // The first DownloadFormula section in list order becomes Metering, and
                        // its Section number is published as the current rubber section.
                        listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                        RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                        rubberScale.MeteringRun();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// A manual rubber action completes the current process step only when that step is type 1,
        /// because ProcessStep_ProcessComplete never advances type 1 by itself.
        /// </summary>
        private void rubberScale_ManualComplete(string ScaleType)
        {
            try
            {
                if (RealTimeValue.processNotify.CurrentProcess.Type == 1)
                {
                    UpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// When a section is waiting at MiddleDischarge, the discharge is left to
        /// rubberScale_MiddleDischargeComplete. Otherwise a section at Discharge is discharged
        /// right away.
        /// </summary>
        private void rubberScale_MeteringComplete(string ScaleType)
        {
            try
            {
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.MiddleDischarge).Count() > 0)
                {
                    //is middledischarging
                }
                else
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                    {
                        rubberScale.DischargeRun();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// After a rubber discharge, the next DownloadFormula section is metered if no section is
        /// still at Discharge. When no section is waiting to download and the rubber batch is below
        /// FinishBatch, the next batch's formula is loaded and its first section metered. At
        /// FinishBatch nothing is started.
        /// </summary>
        private void rubberScale_DischargeComplete(string ScaleType)
        {
            try
            {
                #region Normal

                if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                {
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                    {
                        // Promotes the first waiting section in list order to Metering and
                        // publishes its Section number.
                        listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                        RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                        rubberScale.MeteringRun();
                    }
                }
                else
                {
                    // Example: CurrentRubberBatch 2 and FinishBatch 3 load the next rubber
                    // formula; at 3 and 3 nothing is loaded.
                    if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < RealTimeValue.currentRubberNotify.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                        }

                        // Same single-section start rule as above, applied to the newly loaded
                        // sections.
                        if (listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                        {
                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                            {
                                listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;

                                rubberScale.MeteringRun();
                            }
                        }
                    }
                    else
                    { }
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Clears the in-progress flag. If a section was at MiddleDischarge and MainRemote is on,
        /// the current process step is completed. All MiddleDischarge sections are then removed
        /// from the list, and a section at Discharge, if any, is discharged.
        /// </summary>
        private void rubberScale_MiddleDischargeComplete(string ScaleType)
        {
            try
            {
                RealTimeValue.currentRubberNotify.isMiddleDischarge = false;

                SectionFormula sectionModels = listRubberSectionFormulaModels.Where(sms => (sms.rubberMeteringState == MeteringState.MiddleDischarge)).FirstOrDefault();

                if (sectionModels != null)
                {
                    // Without MainRemote the process step is not advanced here.
                    if (RealTimeValue.systemParametersNotify.MainRemote)
                    {
                        UpdateProcessStateAndNextProcess();
                    }
                }

                // Removal comes after the check above, so the check still sees the section that
                // just finished.
                listRubberSectionFormulaModels.RemoveAll(sms => (sms.rubberMeteringState == MeteringState.MiddleDischarge));

                // Covers the case left waiting by rubberScale_MeteringComplete, which skips
                // discharging while a middle discharge is pending.
                if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() > 0)
                {
                    rubberScale.DischargeRun();
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        private void rubberScale_ScaleWeighingRecordBarcode(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only the first record is used as the real-time value; an empty list passes null.
            AddWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
        }

        private void rubberScale_WeighingRecord(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // The whole list is handed on to be recorded.
            AddWeighingRecord(listWeighingRecordModels);
        }

        #endregion

        #region Metering

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void BatchStartMetering()
        {
            base.BatchStartMetering();
        }
        #endregion

        #region Process

        #region Update CurrentProcess and NextProcess

        /// <summary>
        /// Takes the first step in list order with ProcessState 0, marks it 10 and makes it
        /// CurrentProcess. Returns false when the list is null, empty or has no state-0 step. The
        /// display refresh runs in every case except an exception.
        /// </summary>
        private bool UpdateCurrentProcessStep()
        {
            bool isSucceed = false;
            try
            {
                if (RealTimeValue.processNotify.listWorkOrderProcessDetails != null && RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0).FirstOrDefault();

                    if (process != null)
                    {
                        process.ProcessState = 10;
                        RealTimeValue.processNotify.CurrentProcess = process;

                        isSucceed = true;
                    }
                    else
                    {
                        isSucceed = false;
                    }
                }
                else
                {
                    isSucceed = false;
                }

                RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (System.Exception ex)
            {
                isSucceed = false;
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }

            return isSucceed;
        }

        /// <summary>
        /// Checks whether no step has started yet, then takes the next pending step. For the very
        /// first step it calls ProcessMixerChange, and in every case it runs the step through
        /// ProcessStep.
        /// </summary>
        private void ProcessStartRun()
        {
            bool isFirst = false;

            // Must be checked before UpdateCurrentProcessStep, which sets a step to 10 and would
            // make this check return false.
            if (CurrentProcessIsFirst())
            {
                isFirst = true;
            }
            else
            {
                isFirst = false;
            }

            if (UpdateCurrentProcessStep())
            {
                if (isFirst)
                {
                    ProcessMixerChange(RealTimeValue.processNotify.WorkOrderNo, RealTimeValue.processNotify.CurrentBatch);
                }

                if (ProcessStep != null)
                {
                    // Raises ProcessComplete synchronously. For step types 3 to 10 this completes
                    // the step at once and may chain through further steps.
                    ProcessStep.ProcessRun();
                }
            }
        }

        /// <summary>
        /// Marks the current step done. If no pending or current step remains, runs the countdown
        /// hook and ends the batch's process; otherwise takes and runs the next pending step. Steps
        /// of types 3 to 10 complete immediately, so consecutive ones are worked through by nested
        /// calls.
        /// </summary>
        private void UpdateProcessStateAndNextProcess()
        {
            try
            {
                // Must come first, because CurrentProcessIsEnd counts state-10 steps as
                // unfinished.
                UpdateCurrentProcessComplete();

                if (CurrentProcessIsEnd())
                {
                    // The countdown hook receives the work order and batch stored in
                    // processNotify.
                    ProcessCountdown(RealTimeValue.processNotify.WorkOrderNo, RealTimeValue.processNotify.CurrentBatch);
                    MixerProcessEnd();
                }
                else
                {
                    if (UpdateCurrentProcessStep())
                    {
                        if (ProcessStep != null)
                        {
                            ProcessStep.ProcessRun();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Moves every step at state 10 to 20. Returns true whenever the list has steps, even if
        /// none was at 10, and refreshes the display.
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            bool isSucceed = false;
            try
            {
                if (RealTimeValue.processNotify.listWorkOrderProcessDetails != null && RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).FirstOrDefault();

                    if (process != null)
                    {
                        // ToList snapshots the matches before the states change, so each matching
                        // step is updated once.
                        RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 10).ToList().ForEach(pss => pss.ProcessState = 20);
                    }

                    isSucceed = true;
                }
                else
                {
                    isSucceed = false;
                }

                RealTimeValue.processNotify.UpdateShowProcess();
            }
            catch (System.Exception ex)
            {
                isSucceed = false;
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }

            return isSucceed;
        }

        /// <summary>
        /// True only when the list has steps and every one is still at state 0. Example: states [0,
        /// 0, 0] give true and [20, 0, 0] give false. A null or empty list gives false.
        /// </summary>
        private bool CurrentProcessIsFirst()
        {
            bool isFirst = false;
            try
            {
                #region CurrentProcessIsFirst

                if (RealTimeValue.processNotify.listWorkOrderProcessDetails != null && RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    if (RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState != 0) != null)
                    {
                        if (RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState != 0).Count() == 0)
                        {
                            isFirst = true;
                        }
                        else
                        {
                            isFirst = false;
                        }
                    }
                    else
                    {
                        isFirst = false;
                    }
                }
                else
                {
                    isFirst = false;
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                isFirst = false;
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }

            return isFirst;
        }

        /// <summary>
        /// True only when the list has steps and none is at 0 or 10. Example: [20, 20] gives true
        /// and [20, 10] gives false. A null or empty list gives false, so the process end is never
        /// reached without steps.
        /// </summary>
        private bool CurrentProcessIsEnd()
        {
            bool isEnd = false;
            try
            {
                if (RealTimeValue.processNotify.listWorkOrderProcessDetails != null && RealTimeValue.processNotify.listWorkOrderProcessDetails.Count > 0)
                {
                    if (RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10) != null)
                    {
                        if (RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == 0 || ps.ProcessState == 10).Count() == 0)
                        {
                            isEnd = true;
                        }
                        else
                        {
                            isEnd = false;
                        }
                    }
                    else
                    {
                        isEnd = false;
                    }
                }
                else
                {
                    isEnd = false;
                }
            }
            catch (System.Exception ex)
            {
                isEnd = false;
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }

            return isEnd;
        }

        /// <summary>
        /// Logs the end of the batch's process. If the production batch is below the total, it
        /// clears the process list and starts the chain again; otherwise it switches system reset
        /// off.
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ProcessLog, "process");

                // Reads the batch numbers from currentProductionNotify rather than processNotify.
                if (RealTimeValue.currentProductionNotify.CurrentBatch < RealTimeValue.currentProductionNotify.Batch)
                {
                    // ClearProcess must run before ProcessStartRun so that the next step can be
                    // found at state 0 again.
                    RealTimeValue.processNotify.ClearProcess();

                    ProcessStartRun();
                }
                else
                {
                    SystemResetOFF();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }

        /// <summary>
        /// Step types 1 and 2 wait for outside events, such as a manual rubber completion or a
        /// middle discharge finishing, to move on. Types 3 to 10 complete at once. Any other type
        /// is left as the current step with nothing to advance it.
        /// </summary>
        private void ProcessStep_ProcessComplete()
        {
            try
            {
                switch (RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    case 1:
                    case 2:
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        UpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.PLCCommLog);
            }
        }
        #endregion

        /// <summary>
        /// Empty hooks for subclasses. This class calls ProcessMixerChange when the first process
        /// step starts and ProcessCountdown when all steps of a batch are done.
        /// </summary>
        protected virtual void ProcessMixerChange(string WorkOrderNo, int Batch)
        { }

        protected virtual void ProcessMixingChange(string WorkOrderNo, int Batch)
        { }

        protected virtual void ProcessCoolingChange(string WorkOrderNo, int Batch)
        { }

        protected virtual void ProcessCountdown(string WorkOrderNo, int Batch)
        { }
        #endregion
    }
}
