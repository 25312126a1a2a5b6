/*
 * Drives one weighing-and-mixing machine on top of CustomTemplate by reacting to PLC callbacks.
 * When the PLC starts, it downloads the first queued order's formula, starts metering on each
 * auto-discharge scale and marks the order as in production. Feeding calls, metering completion
 * and process steps all go through DischargeJudge. It picks the lowest section not yet discharged
 * and allows discharge only when every scale holding that section is waiting in Discharge.
 * MainSacleDischarge then writes delayed discharge flags. Each scale's discharge completion
 * records its weights and closes the section. When the whole step is closed, a handshake leads to
 * OnALLScaleDischargeComplete, which saves the batch and either starts the next batch or ends the
 * order. The callbacks share listWorkOrders, CurrentWorkOrder, FeedingSelectQueue, AutoScaleStep
 * and the SystemClass.RealTimeValue signals.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoScale.Model.XML;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using ELBELOR.Model;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Machine whose scale types are told apart by the strings "1" (main), "2" (deputy) and "3"
    /// (liquid) in FormulaType and ScaleType. Only scale formulas whose ScaleFormulaType is
    /// AutoDischarge take part in discharge decisions.
    /// </summary>
    public class SSMachine : CustomTemplate
    {
        /// <summary>
        /// 运行记录日志内容
        /// </summary>
        private System.Collections.ArrayList arrReadme;
        #region 机台逻辑

        /// <summary>
        /// 2019/12/27
        /// 重写继承方法
        /// </summary>
        static SSMachine()
        {
            // 加载CustomTemplate模板
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SSMachine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }
        /// <summary>
        /// 机台开机回调
        /// </summary>
        protected override void OnPLCRunning()
        {
            // Any failure in the start sequence is logged and swallowed. State already set before
            // the failure, such as MState, stays as it is.
            try
            {
                // The base start-up runs first. listWorkOrders is only read after it returns.
                base.OnPLCRunning();

                // 此处的改动是为了能够多次点击“初始化启用”，在工单开始之前
                if (listWorkOrders.Count > 0)
                {
                    //2019.6.28
                    bool isStart = false;

                    #region
                    //开始计量
                    bool DownloadFormula = true;
                    // 根据工单下载配方，下载完成之后初始化当前配方详情
                    DownloadFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    // If UpdateCurrentBatchFormula reports failure, no metering starts and isStart
                    // stays false. Control then goes to the idle branch, which turns the Ready
                    // signal off.
                    if (DownloadFormula)
                    {
                        isStart = true;
                        // Writes the metering flag for each auto-discharge scale that still has a
                        // section in DownloadFormula and, if any was written, turns on the A
                        // metering signal.
                        BatchStartMetering();
                    }
                    #endregion
                    
                    // isStart is true only when the formula download succeeded.
                    if (isStart)
                    {
                        try
                        {
                            // 更新工单状态为生产中
                            MState = RunningState.RUNNING;
                            // The state change is sent only for listWorkOrders[0], with a model
                            // that carries just OrderState and WorkOrderNo.
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = (int)WorkOrder_State.InProduce, WorkOrderNo = listWorkOrders[0].WorkOrderNo });

                            // 执行生产信息
                            OnMixerProcessRun();

                            // LED显示列表处理
                            OnLed_ProStart();

                        }
                        catch (Exception ex)
                        {
                            // Failures in the state update, process run or LED step are logged
                            // under the WorkOrder log type and stop here. They do not reach the
                            // outer catch, so the Ready signal is not turned off for them.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
                        }
                    }
                    else 
                    {
                        // 关闭机台状态显示
                        MState = RunningState.IDLE;

                        // Ready 讯号 OFF 
                        OnSystemReadyOFF();
                    }
                }
                else
                {
                    // Ready 讯号 OFF
                    OnSystemReadyOFF();
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the base start-up and the formula download.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取工单后回调
        /// </summary>
        /// <param name="strLineNo">产线号 数组</param>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            // A failure in the base call or the process query is logged and the process display
            // keeps its previous content.
            try
            {
                // The base call runs first. The count check below reads listWorkOrders only after
                // it.
                base.OnGetWorkOrder(strLineNo);

                // With no queued orders, no process data is queried.
                if (listWorkOrders.Count > 0)
                {
                    // 生产工单查询工艺数据
                    DataSet ds = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());

                    // Process rows are requested for every queued order number in one query. An
                    // empty DataSet leaves the first order's steps unchanged.
                    if (ds.Tables.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            // Only the first table is read, and only its rows that belong to the
                            // first order become that order's steps.
                            listWorkOrders[0].listMixerProcessModels = chMixerProcessModel.ConvertToList(ds.Tables[0]).Where(mp => mp.WorkOrderNo == listWorkOrders[0].WorkOrderNo).ToList();
                            // Rebuilds the live process notification from the step list just
                            // assigned.
                            UpdateWorkProcessDetail();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 执行生产信息更新
        /// </summary>
        protected virtual void UpdateWorkProcessDetail()
        {
            // Every failure inside the rebuild, including one raised while reading
            // listWorkOrders[0], is only logged.
            try
            {
                // When the first order has no step list, nothing is touched, not even the header
                // fields below.
                if (listWorkOrders[0].listMixerProcessModels != null)
                {
                    // The "ProcessConfigTable" word-code group supplies the step message texts.
                    // When it is missing, ProcessMassage is left unset on every step.
                    WordCodeGroupModel groupModel = SystemClass.LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                    // 更新通知数据
                    SystemClass.RealTimeValue.processNotify.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                    // The header batch counters are copied from the first queued order, so the
                    // display follows that order rather than CurrentWorkOrder.
                    SystemClass.RealTimeValue.processNotify.CurrentBatch = listWorkOrders[0].CurrentProcessBatch;
                    SystemClass.RealTimeValue.processNotify.Batch = listWorkOrders[0].Batch;
                    SystemClass.RealTimeValue.processNotify.FinishBatch = listWorkOrders[0].FinishBatch;
                    SystemClass.RealTimeValue.processNotify.FormulaNo = listWorkOrders[0].FormulaNo;
                    SystemClass.RealTimeValue.processNotify.FormulaName = listWorkOrders[0].FormulaName;

                    // 更新每段生产信息
                    //定义信息
                    WorkOrderProcessNotify processMixerProcessNotify;
                    //初始化信息
                    SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails = new List<WorkOrderProcessNotify>();
                    // Builds one notification per step, in the same order as
                    // listMixerProcessModels. The list is replaced beforehand, so steps from an
                    // earlier order do not remain.
                    foreach (MixerProcessModel processModel in listWorkOrders[0].listMixerProcessModels)
                    {
                        // A fresh object per step keeps the entries independent, even though they
                        // share one variable.
                        processMixerProcessNotify = new WorkOrderProcessNotify();
                        processMixerProcessNotify.Condition = processModel.Condition;
                        processMixerProcessNotify.ConfigCode = processModel.ConfigCode;
                        processMixerProcessNotify.DownTime = processModel.DownTime;
                        processMixerProcessNotify.MixingTime = processModel.MixingTime;
                        processMixerProcessNotify.Pressure = processModel.Pressure;
                        // Every step starts as ProcessContinue with StepIdle. No step is marked as
                        // running at this point.
                        processMixerProcessNotify.processExecute = ProcessExecute.ProcessContinue;
                        if (groupModel != null) 
                        {
                            // Joins with "/" the LanguageText of each group code whose ControlName
                            // appears in the step's comma-separated WordCode and whose
                            // LanguageCode contains the current UI culture name. For example,
                            // WordCode "A,B" under culture "zh-CN", with both codes having such an
                            // entry, gives "textA/textB". The order follows the group list, not
                            // WordCode.
                            processMixerProcessNotify.ProcessMassage = string.Join("/", groupModel.ListWordCodeModels.Where(code => processModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode.Contains(System.Threading.Thread.CurrentThread.CurrentUICulture.Name)).Select(code => code.LanguageText));
                        }
                        // StepIdle is stored as its int value, as ProcessState is numeric.
                        processMixerProcessNotify.ProcessState = (int)ProcessState.StepIdle;
                        processMixerProcessNotify.SN = processModel.SN;
                        processMixerProcessNotify.Speed = processModel.Speed;
                        processMixerProcessNotify.StepNo = processModel.StepNo;
                        processMixerProcessNotify.Temperature = processModel.Temperature;
                        processMixerProcessNotify.TippingBucketTime = processModel.TippingBucketTime;
                        processMixerProcessNotify.Type = processModel.Type;
                        processMixerProcessNotify.UpTime = processModel.UpTime;
                        processMixerProcessNotify.WorkOrderNo = processModel.WorkOrderNo;
                        // The list being filled is the same object held by processNotify, so the
                        // display sees each step as it is added.
                        SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(processMixerProcessNotify);
                    }
                    // The completed list is passed on after the loop, so the receiver always gets
                    // every step of the order.
                    UpdatelistWorkOrderProcessNotifys(SystemClass.RealTimeValue.processNotify.listWorkOrderProcessDetails);
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised while building the step list.
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion

        #region 计量逻辑
        /// <summary>
        /// 启动 主磅/副磅/液磅 叫料讯号
        /// </summary>
        protected override void OnCallA()
        {
            // The base handling runs outside the try, so its exceptions are not caught by this
            // method.
            base.OnCallA();
            // Local and remote modes differ: local mode only remembers a call when discharge can
            // start at once, while remote mode queues every new call.
            try
            {
                // 如果当前排料讯号未完成则不允许进入排料流程
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // While the main scale is still discharging (ADischarge on), the call is only
                    // logged and dropped. It is not queued for later.
                    arrReadme = new ArrayList();
                    arrReadme.Add("启动主磅叫料讯号时，主磅正在排料中");
                    // The readme log records why the call was ignored.
                    Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);
                    return;
                }

                // MainLocal is checked before MainRemote, so local mode wins if both are set. With
                // neither set, the call does nothing.
                if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                {
                    // Only the first line number of strLineNo is used for the call.
                    if (strLineNo.Length > 0)
                    {
                        // A line already in the queue is ignored. A new line is queued only when
                        // DischargeJudge allows discharge, so a call that comes too early is not
                        // remembered in local mode.
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            // step receives the lowest open section from DischargeJudge.
                            int step = 0;
                            // Discharge starts only if every scale holding the lowest open section
                            // is waiting in Discharge.
                            if (DischargeJudge(out step)) 
                            {
                                // AutoScaleStep holds the section being discharged.
                                // ScaleDischargeCompleteJudge later checks that same section.
                                AutoScaleStep = step;
                                // The line is added to the queue before the discharge flags are
                                // written.
                                FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                                // Starts the discharge of section AutoScaleStep on each scale that
                                // has it.
                                MainSacleDischarge(AutoScaleStep);
                            }
                        }
                    }
                }
                else if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                {
                    // Remote mode also uses only the first line number.
                    if (strLineNo.Length > 0)
                    {
                        // Repeated calls from a line already queued are not added twice.
                        if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            // In remote mode a new line is queued even when discharge cannot start
                            // yet. MeteringCompleteDischargeJudge can then discharge later,
                            // because it needs a non-empty queue.
                            FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                        }

                        // Remote discharge starts only while the current process step is MainScale
                        // or ThrowIngredient. It is also tried again for a line that is already
                        // queued.
                        if (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (int)ProcessType.MainScale || SystemClass.RealTimeValue.processNotify.CurrentProcess.Type == (int)ProcessType.ThrowIngredient)
                        {
                            // step receives the lowest open section from DischargeJudge.
                            int step = 0;
                            // Discharge needs every scale with the lowest open section to be in
                            // Discharge.
                            if (DischargeJudge(out step))
                            {
                                // AutoScaleStep records the section now being discharged.
                                AutoScaleStep = step;
                                // Starts the discharge flags for section AutoScaleStep.
                                MainSacleDischarge(AutoScaleStep);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised while handling the call.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 启动 液磅 叫料讯号
        /// </summary>
        protected override void OnCallB()
        {
            // The liquid call needs nothing beyond the base handling.
            base.OnCallB();
        }

        /// <summary>
        /// 计量完成逻辑处理
        /// </summary>
        /// <param name="ScaleType">1主磅，2副磅，3液体</param>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            // A failure in the base handling also skips the discharge check.
            try
            {
                // The base handles the completion for the given scale first.
                base.OnScaleMeteringComplete(ScaleType);
                // After any scale finishes metering, checks whether the lowest section is now
                // ready on all scales that hold it.
                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 根据计量进度来检测是否有排料讯号要启动
        /// </summary>
        protected virtual void MeteringCompleteDischargeJudge() 
        {
            // Failures while checking or starting discharge are logged here.
            try 
            {
                // step receives the lowest open section from DischargeJudge.
                int step = 0;
                // Nothing happens unless every scale holding the lowest open section is waiting in
                // Discharge.
                if (DischargeJudge(out step))
                {
                    // AutoScaleStep is updated even when no call is queued, so the completion
                    // check later uses this section.
                    AutoScaleStep = step;

                    // Discharge starts only when a feeding call is waiting. Otherwise the ready
                    // signal below invites one.
                    if (FeedingSelectQueue.Count > 0)
                    {
                        // 排料
                        MainSacleDischarge(AutoScaleStep);
                    }
                    else
                    {
                        // Logs that no discharge call is queued.
                        arrReadme = new ArrayList();
                        arrReadme.Add("没有排料讯号");
                        // The readme log records the missing call.
                        Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);

                        // ADischargeReady is only turned on if it is off, so repeated checks do
                        // not write it again.
                        if (!SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            // 设置自动排料就绪讯号以供上料
                            OnADischargeReadyON();
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised while checking discharge.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 农化浆主磅排料
        /// </summary>
        protected virtual void MainSacleDischarge(int Step) 
        {
            // A failure anywhere, including from CurrentWorkOrder, also skips turning the
            // discharge signal on.
            try 
            {
                // 查询是否有需要启动的排料
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // Scales with no section list are skipped.
                    if (item.listSectionFormulas != null)
                    {
                        // Scales with no section numbered Step do nothing in this round.
                        SectionFormulaModel itemSf = item.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null) 
                        {
                            // Values other than "1", "2" and "3" match no case and write no flag.
                            switch (item.FormulaType) 
                            {
                                case "1": // 主磅
                                    {
                                        //2019.6.28
                                        using (BackgroundWorker bgdoA = new BackgroundWorker())
                                        {
                                            // The worker waits Interval seconds away from the
                                            // caller, then writes discharge flag "0" to the main
                                            // scale. For example, Interval 3 gives a 3000 ms sleep
                                            // before the write.
                                            bgdoA.DoWork += (send, args) =>
                                            {
                                                // itemSf is captured by the lambda, so each worker
                                                // uses its own section's Interval.
                                                Thread.Sleep(itemSf.Interval * 1000);
                                                // A local list is used inside the worker instead of
                                                // the shared arrReadme field.
                                                var arrReadme = new ArrayList();
                                                arrReadme.Add("主磅排料启动,开始写入排料旗标");
                                                // The flag is written before the log entry.
                                                HostScale.DischargeFlag("0");
                                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "1");
                                                // Sets the worker result to 0.
                                                args.Result = 0;
                                            };
                                            // An exception thrown in DoWork arrives here as
                                            // args.Error and is logged instead of being raised.
                                            bgdoA.RunWorkerCompleted += (send, args) =>
                                            {
                                                // Only a failed worker writes an error log.
                                                if (args.Error != null)
                                                {
                                                    // The error is logged under the AWS log type.
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.AWS);
                                                }
                                                // The worker is disposed once its work has
                                                // completed.
                                                bgdoA.Dispose();
                                            };
                                            // RunWorkerAsync returns at once, so the loop starts
                                            // every scale's wait side by side. Each flag is
                                            // written after that scale's own interval.
                                            bgdoA.RunWorkerAsync();
                                        }
                                    }
                                    // Leaves the switch after the main scale case.
                                    break;
                                // Same delayed flag write as the main scale, aimed at DeputyScale.
                                case "2": // 副磅
                                    {
                                        //2019.6.28
                                        using (BackgroundWorker bgdoB = new BackgroundWorker())
                                        {
                                            // Sleeps for this section's Interval in seconds, then
                                            // writes discharge flag "0" to the deputy scale.
                                            bgdoB.DoWork += (send, args) =>
                                            {
                                                // Interval is multiplied by 1000 because
                                                // Thread.Sleep takes milliseconds.
                                                Thread.Sleep(itemSf.Interval * 1000);
                                                // A local list is used for this log entry.
                                                var arrReadme = new ArrayList();
                                                arrReadme.Add("副磅排料启动,开始写入排料旗标");
                                                // Writes the deputy scale's discharge flag.
                                                DeputyScale.DischargeFlag("0");
                                                // The last argument "2" tags the log entry with the
                                                // deputy scale.
                                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "2");
                                                // Sets the worker result to 0.
                                                args.Result = 0;
                                            };
                                            // Worker failures are logged here rather than thrown.
                                            bgdoB.RunWorkerCompleted += (send, args) =>
                                            {
                                                // Only a failed worker writes an error log.
                                                if (args.Error != null)
                                                {
                                                    // The error is logged under the AWS log type.
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.AWS);
                                                }
                                                // Disposes the deputy scale's worker.
                                                bgdoB.Dispose();
                                            };
                                            // Starts the deputy scale's delayed write without
                                            // waiting for it.
                                            bgdoB.RunWorkerAsync();
                                        }
                                    }
                                    // Leaves the switch after the deputy scale case.
                                    break;
                                // Same delayed flag write, aimed at LiquidScale.
                                case "3": // 液体
                                    {
                                        //2019.6.28
                                        using (BackgroundWorker bgdoC = new BackgroundWorker())
                                        {
                                            // Sleeps for this section's Interval in seconds, then
                                            // writes discharge flag "0" to the liquid scale.
                                            bgdoC.DoWork += (send, args) =>
                                            {
                                                // Interval is converted from seconds to
                                                // milliseconds.
                                                Thread.Sleep(itemSf.Interval * 1000);
                                                // A local list is used for this log entry.
                                                var arrReadme = new ArrayList();
                                                arrReadme.Add("液磅排料启动,开始写入排料旗标");
                                                // Writes the liquid scale's discharge flag.
                                                LiquidScale.DischargeFlag("0");
                                                // The last argument "3" tags the log entry with the
                                                // liquid scale.
                                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "3");
                                                // Sets the worker result to 0.
                                                args.Result = 0;
                                            };
                                            // Worker failures are logged here rather than thrown.
                                            bgdoC.RunWorkerCompleted += (send, args) =>
                                            {
                                                // Only a failed worker writes an error log.
                                                if (args.Error != null)
                                                {
                                                    // The error is logged under the AWS log type.
                                                    Log.GetIns().WriteErrorLog(args.Error, Log.LogType.AWS);
                                                }
                                                // Disposes the liquid scale's worker.
                                                bgdoC.Dispose();
                                            };
                                            // Starts the liquid scale's delayed write without
                                            // waiting for it.
                                            bgdoC.RunWorkerAsync();
                                        }
                                    }
                                    // Leaves the switch after the liquid scale case.
                                    break;
                            }
                        }
                    }
                }

                // The discharge signal goes on right after the workers start, before any delayed
                // flag is written. It is also set when no scale matched Step, but only if it is
                // currently off.
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge) 
                {
                    // 排料讯号 ON
                    OnADischargeON();
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised while starting the discharge.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料检测
        /// </summary>
        /// <param name="Step">可排料的最低段</param>
        /// <returns></returns>
        protected virtual bool DischargeJudge(out int Step)
        {
            // The result starts as true and only becomes false on a state mismatch or when no
            // section is found.
            bool isDischarge = true;
            // 0 stands for "no open section found".
            int mSection = 0;

            try
            {
                #region 最低段判断
                // first stays true until some scale shows an open section. It therefore also means
                // "nothing left to discharge".
                bool first = true;
                // 查询是否有需要启动的排料
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (item.listSectionFormulas != null)
                    {
                        // The first scale with an open section sets the starting minimum.
                        if (first)
                        {
                            //判断段数是否存在可排段
                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                //获得可排段最低段
                                mSection = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                // Ends the first-scale phase. Later scales can only lower
                                // mSection.
                                first = false;
                            }
                        }
                        else
                        {
                            //判断段数是否存在可排段
                            if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                // Lowest open section on this scale.
                                int tmpSection = item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                // Keeps the smallest open section across all auto-discharge
                                // scales.
                                if (tmpSection < mSection)
                                {
                                    // For example, main open sections {2,3} and liquid {1} give
                                    // mSection 1.
                                    mSection = tmpSection;
                                }
                            }
                        }
                    }
                }
                #endregion
                // The state check runs only when some open section exists.
                if (!first)
                {
                    #region 检测
                    // Second pass over the same auto-discharge scales, this time comparing states
                    // at mSection.
                    foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        // Scales with no section list are skipped in this pass too.
                        if (item.listSectionFormulas != null)
                        {
                            // A scale that has no section numbered mSection does not block the
                            // discharge.
                            SectionFormulaModel itemSf = item.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (itemSf != null)
                            {
                                // Every scale holding that section must be in Discharge, that is,
                                // metered and waiting. For example, main section 2 in Discharge
                                // and liquid section 2 in DownloadFormula give false with Step 2.
                                if (itemSf.meteringState != MeteringStateEnum.Discharge)
                                {
                                    //磅式与段落对应不上
                                    isDischarge = false;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Step is returned even when the result is false. The callers shown only use it
                // when the result is true.
                Step = mSection;
                // A lowest section of 0 gives false, whether nothing was found or a section is
                // really numbered 0.
                if (mSection == 0)
                {
                    isDischarge = false;
                }
                // True only if an open section above 0 was found and every scale holding it is in
                // Discharge.
                return isDischarge;
            }
            catch (Exception ex)
            {
                // Logs the failure before the fallback values are returned.
                Log.GetIns().WriteErrorLog(ex);
                // On failure, Step holds whatever minimum was reached before the exception.
                Step = mSection;
                // A failure counts as "do not discharge".
                return false;
            }
        }

        /// <summary>
        /// 排料完成信号
        /// </summary>
        /// <param name="ScaleType">1主磅，2副磅，3液体</param>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            // A failure in the base handling also skips recording and the step check.
            try
            {
                // The base handles the signal for the given scale first.
                base.OnScaleDischargeComplete(ScaleType);
                // Records the weights and checks whether the whole step is now discharged.
                ScaleDischargeComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料完成执行
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeComplete(string ScaleType)
        {
            // A failure here skips both the record saving and the step completion check.
            try
            {
                // Finds the scale by FormulaType alone ("1", "2" or "3"), without filtering on
                // AutoDischarge.
                ScaleFormulaModel itemSf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemSf != null) 
                {
                    // The first section still in Discharge is treated as the one just finished. If
                    // several were in Discharge, only the first in list order would be closed.
                    SectionFormulaModel itemSs = itemSf.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (itemSs != null)
                    {
                        // Logs that one section has finished discharging.
                        arrReadme = new ArrayList();
                        arrReadme.Add("单段排料完成");
                        // The entry is tagged with the scale that reported.
                        Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, ScaleType);
                        // This state change lets DischargeJudge move past the section and lets
                        // ScaleDischargeCompleteJudge see the step as done.
                        itemSs.meteringState = MeteringStateEnum.DischargeComplete;

                        //保存称量记录
                        List<WeighingRecordModel> listWeighingRecordModels = new List<WeighingRecordModel>();
                        // One record is built per detail line that has a positive weight.
                        WeighingRecordModel weighingRecordModel;
                        // Each material line of the closed section may become one weighing record.
                        foreach (FormulaDetailModel formulaDetailModel in itemSs.listFormulaDetails)
                        {
                            // Details with an ActualValue of 0 or less are left out of the
                            // weighing records. They are still counted in the batch weight sum
                            // later.
                            if (formulaDetailModel.ActualValue > 0)
                            {
                                // A new record is created for each weighed material.
                                weighingRecordModel = new WeighingRecordModel();
                                // The record takes its order number from the detail line.
                                weighingRecordModel.WorkOrderNo = formulaDetailModel.WorkOrderNo;
                                // The measured weight is stored as the weighing value.
                                weighingRecordModel.WeighingValue = formulaDetailModel.ActualValue;
                                // The stored AreaNo is one higher than the detail's AreaNo, so
                                // detail area 0 becomes record area 1.
                                weighingRecordModel.AreaNo = formulaDetailModel.AreaNo + 1;
                                // The batch is taken from CurrentWorkOrder at the moment the
                                // discharge completes.
                                weighingRecordModel.Batch = CurrentWorkOrder.CurrentBatch;
                                // BarrelNo is stored as the record's BucketNo.
                                weighingRecordModel.BucketNo = formulaDetailModel.BarrelNo;
                                // ConduitNoSort is stored as the record's ChannelNo.
                                weighingRecordModel.ChannelNo = formulaDetailModel.ConduitNoSort;
                                // The material number is copied from the detail line.
                                weighingRecordModel.MaterialNo = formulaDetailModel.MaterialNo;
                                // ScaleNo keeps the same "1"/"2"/"3" string that came with the
                                // signal.
                                weighingRecordModel.ScaleNo = ScaleType;
                                // The section number becomes the record's StepNo.
                                weighingRecordModel.StepNo = itemSs.Section;
                                // StartTime comes from the detail line.
                                weighingRecordModel.StartTime = formulaDetailModel.StartTime;
                                // The high-speed feeding time is copied from the detail line.
                                weighingRecordModel.HighSpeedTime = formulaDetailModel.HighSpeedTime;
                                // The low-speed feeding time is copied from the detail line.
                                weighingRecordModel.LowSpeedTime = formulaDetailModel.LowSpeedTime;
                                // Adds the record to the list saved below.
                                listWeighingRecordModels.Add(weighingRecordModel);
                            }
                        }
                        // All records of the section are saved in one call, which is made even
                        // when the list is empty.
                        AddWeighingRecord(listWeighingRecordModels);
                    }
                    else 
                    {
                    }
                }
                else 
                {
                }

                // Logged and followed by the step check whether or not a section was closed above.
                arrReadme = new ArrayList();
                arrReadme.Add("排料讯号执行完成");
                // The log entry is tagged with the reporting scale.
                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, ScaleType);

                // Triggers this scale's next metering and checks whether every scale is done with
                // the current step.
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                // Logs any failure raised while recording the discharge.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 排料完成执行
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeCompleteJudge(string ScaleType) 
        {
            // Failures here are logged and the handshake is not started.
            try 
            {
                // Next metering is triggered before the step check, so a scale can start its next
                // section while others are still discharging.
                ScaleDischargeCompleteNextMetering(ScaleType);

                // Stays true unless some scale still has the current step open.
                bool dischargecomplete = true;
                // Only auto-discharge scales are checked against the current step.
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // The step is done only when no auto-discharge scale has section AutoScaleStep
                    // still open. Scales without that section count as done. For example, with
                    // step 2, main closed and liquid still in Discharge, the result is not done.
                    if (item.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0) 
                    {
                        // One open scale is enough to stop the check.
                        dischargecomplete = false;
                        // No further scales need checking once one is open.
                        break;
                    }
                }

                // Only a fully discharged step starts the handshake.
                if (dischargecomplete) 
                {
                    // Logs that the step is done and the handshake is starting.
                    arrReadme = new ArrayList();
                    arrReadme.Add("一段排料完成");
                    arrReadme.Add("执行排料完成交握讯号");
                    // The readme log records both lines.
                    Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);

                    // Clearing the queue means the next step needs a new feeding call.
                    FeedingSelectQueue.Clear();

                    // Starts the handshake. Its reply comes back through OnDischargeComplete.
                    OnDischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised during the step check.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 如果有下一段配方则触发计量
        /// </summary>
        private void ScaleDischargeCompleteNextMetering(string ScaleType)
        {
            // Failures are logged and do not stop the caller's step check, which follows in that
            // method.
            try
            {
                // Refreshes the metering list display before the scale's state is inspected.
                ScaleMeteringListRefreshShow();

                // Finds the scale that just discharged by its FormulaType.
                ScaleFormulaModel itemSf = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                // An unknown scale type does nothing.
                if (itemSf != null) 
                {
                    // MeteringFlag "1" is written only if this scale still has a section waiting
                    // in DownloadFormula.
                    if (itemSf.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0) 
                    {
                        // Picks the scale object matching the type string.
                        switch (ScaleType) 
                        {
                            // The main scale starts metering its next section.
                            case "1": HostScale.MeteringFlag("1"); break;
                            // The deputy scale starts metering its next section.
                            case "2": DeputyScale.MeteringFlag("1"); break;
                            // The liquid scale starts metering its next section.
                            case "3": LiquidScale.MeteringFlag("1"); break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised while triggering the next metering.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 本地排料完成判断
        /// </summary>
        protected virtual void ALLScaleDischargeComplete(bool disChargeComplete)
        {
            // Variant where the caller decides, through disChargeComplete, whether the process
            // advances.
            try
            {
                // Logs the start of the local completion.
                arrReadme = new ArrayList();
                arrReadme.Add("本地排料完成");
                // The readme log records this entry.
                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);

                #region 添加工单完成表
                // Sum of the weights of all auto-discharge scales for the batch.
                decimal WeighingValue = 0;
                // Becomes false as soon as any auto-discharge scale still has an open section.
                bool WeighingFlage = true;
                //添加工单完成记录
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // The batch counts as complete only if every auto-discharge scale has all
                    // sections in DischargeComplete. The first open scale stops the loop, and
                    // nothing is saved.
                    if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        // The batch is not complete.
                        WeighingFlage = false;
                        // No more scales are summed once one is open.
                        break;
                    }
                    else 
                    {
                        // Adds up every section of a fully discharged scale.
                        foreach(SectionFormulaModel sectionmodel in item.listSectionFormulas)
                        {
                            // BatchWeight adds every detail's ActualValue, zeros included. For
                            // example, main 10.5 + 4.5 and liquid 2.0 give 17.0.
                            WeighingValue = WeighingValue + sectionmodel.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }
                #endregion

                // The completion is saved only for a finished batch.
                if (WeighingFlage) 
                {
                    //添加工单完成表
                    WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                    // The completion row uses the current order's number.
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    // The row's batch is the batch now in production.
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    // The row's weight is the sum computed above.
                    workOrderCompletionModel.BatchWeight = WeighingValue;
                    // Saves the batch completion row.
                    AddWorkOrderCompletion(workOrderCompletionModel);

                    // Queue updates only happen when an order is queued.
                    if (listWorkOrders.Count > 0)
                    {
                        // 更新当前料桶号 和 已交付批次数
                        try
                        {
                            // The returned flag is not checked. A failed update is only logged,
                            // and processing continues.
                            bool UpdateWorkOrderSuccess = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            // Logged under the WorkOrder log type.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
                        }

                        // The in-memory first queued order gets the same batch count as
                        // CurrentWorkOrder.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    // When FinishBatch is not above CurrentBatch, no further batch is due and the
                    // final state is sent. It is Produced if FinishBatch ≥ Batch or isComplete is
                    // set, and Suppose otherwise. For example, Batch 10, FinishBatch 5,
                    // CurrentBatch 5 and isComplete false give Suppose.
                    if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                    {
                        // 更新工单状态
                        try
                        {
                            // Sends the order's final state.
                            OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                            {
                                OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)WorkOrder_State.Produced :
                                CurrentWorkOrder.isComplete ? (int)WorkOrder_State.Produced : (int)WorkOrder_State.Suppose
                                ,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception ex)
                        {
                            // Logged under the WorkOrder log type.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
                        }

                        // The process step advances only when the caller reports the discharge as
                        // complete.
                        if (disChargeComplete) 
                        {
                            // Marks the current process step and moves to the next one.
                            OnUpdateProcessStateAndNextProcess();
                        }
                    }
                    else
                    {
                        // The same rule applies before the next batch starts.
                        if (disChargeComplete)
                        {
                            // Marks the current process step and moves to the next one.
                            OnUpdateProcessStateAndNextProcess();
                        }

                        // The next batch needs a queued order to take the line number from.
                        if (listWorkOrders.Count > 0)
                        {
                            // Holds the result of the formula download below.
                            bool DownloadFormula = true;
                            // 根据工单下载配方，下载完成之后初始化当前配方详情
                            DownloadFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            // Metering restarts only after a successful download. On failure the
                            // machine waits.
                            if (DownloadFormula)
                            {
                                // Starts metering the new batch on every scale with a downloaded
                                // section.
                                BatchStartMetering();
                            }
                            else 
                            {
                                // 下载配方失败
                            }
                        }
                        else
                        {
                            // 工单已生产完成处理
                        }
                    }
                }
                else
                {
                    
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised during the completion.
                Log.GetIns().WriteErrorLog(ex);   
            }
        }

        /// <summary>
        /// 本地排料完成判断
        /// </summary>
        protected virtual void OnALLScaleDischargeComplete()
        {
            // Runs after the handshake reply. It saves the batch, moves the process on, resets the
            // discharge signals and checks discharge again.
            try
            {
                #region 添加工单完成表

                // Sum of all actual weights of the batch.
                decimal WeighingValue = 0;
                // Becomes false when any auto-discharge scale still has an open section.
                bool WeighingFlage = true;
                //添加工单完成记录
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // Same completeness rule as in ALLScaleDischargeComplete: every section of
                    // every auto-discharge scale must be DischargeComplete.
                    if (item.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        // The batch is not complete.
                        WeighingFlage = false;
                        // No more scales are checked once one is open.
                        break;
                    }
                    else 
                    {
                        // Adds up every section of a fully discharged scale.
                        foreach(SectionFormulaModel sectionmodel in item.listSectionFormulas)
                        {
                            // Includes zero weights, so the sum matches the whole batch.
                            WeighingValue = WeighingValue + sectionmodel.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }
                #endregion

                // Only a finished batch is saved and counted.
                if (WeighingFlage) 
                {
                    //添加工单完成表

                    WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                    // The completion row uses the current order's number.
                    workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    // The row's batch is the batch now in production.
                    workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                    // The row's weight is the sum computed above.
                    workOrderCompletionModel.BatchWeight = WeighingValue;
                    // Saves the batch completion row.
                    AddWorkOrderCompletion(workOrderCompletionModel);

                    // Queue updates only happen when an order is queued.
                    if (listWorkOrders.Count > 0)
                    {
                        // 更新当前料桶号 和 已交付批次数
                        try
                        {
                            // The result is not checked, and a failure only logs.
                            bool UpdateWorkOrderSuccess = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            // Logged under the WorkOrder log type.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
                        }

                        // Keeps the queued first order's batch count in step with
                        // CurrentWorkOrder.
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    // Here the process always advances for a finished batch, unlike
                    // ALLScaleDischargeComplete, where it depends on its argument.
                    OnUpdateProcessStateAndNextProcess();
                    // More batches are due while FinishBatch is above CurrentBatch. For example,
                    // FinishBatch 8 and CurrentBatch 5 start another batch.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        // The next batch needs a queued order to take the line number from.
                        if (listWorkOrders.Count > 0)
                        {
                            // Holds the result of the formula download below.
                            bool DownloadFormula = true;
                            // 根据工单下载配方，下载完成之后初始化当前配方详情
                            DownloadFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            // The order switch, LED update and metering run only after a
                            // successful download.
                            if (DownloadFormula)
                            {
                                // Switches to the new batch's order data.
                                ExcuteWorkOrderChange();
                                // LED显示列表处理
                                OnLed_ProBatchUpt();
                                // Metering starts last, after the order switch and display update.
                                BatchStartMetering();
                            }
                            else
                            {
                                // 下载配方失败
                            }
                        }
                        else
                        {
                        }
                    }
                }
                else 
                {
                    // An unfinished batch also moves the process on.
                    OnUpdateProcessStateAndNextProcess();
                }

                // 排料讯号 OFF 
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // Turned off only if it is on.
                    OnADischargeOFF();
                }

                // 自动排料就绪讯号 OFF  2019.9.6
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    // Turned off only if it is on, so the next discharge round starts with the
                    // ready signal off.
                    OnADischargeReadyOFF();
                }

                // 清除排料队列
                FeedingSelectQueue.Clear();

                // 重新排料讯号检测
                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                // Logs any failure raised during the completion.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 执行排料完成交握讯号回调
        /// </summary>
        protected override void OnDischargeComplete()
        {
            // Failures are logged and stop the completion sequence.
            try
            {
                // The base handles the handshake reply first.
                base.OnDischargeComplete();

                // Logs that the handshake finished and the next process step follows.
                arrReadme = new ArrayList();
                arrReadme.Add("本地排料完成交握讯号完成，执行下一个工艺");
                // The readme log records this entry.
                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);

                // 计量结束（排料完成）执行回调
                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                // Logs any failure raised after the handshake.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 系統重置 回调
        /// </summary>
        protected override void OnSystemReset()
        {
            // The base reset runs outside the try, so its exceptions propagate to the caller.
            base.OnSystemReset();

            // A failure partway leaves the remaining data uncleared.
            try
            {
                // 清空缓存讯号处理
                FeedingSelectQueue.Clear();

                // 清空计量中间数据
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                // The deputy scale's live data is cleared like the main scale's.
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                // The liquid scale's live data is cleared.
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();

                // 清空生产完成数据
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();

                // 清空生产中数据
                CurrentWorkOrder.Dispose();
            }
            catch (Exception ex)
            {
                // Logs any failure raised during the reset.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 工单批次更新
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="CurrentBatch"></param>
        /// <param name="Batch"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // 获取工单
            try
            {
                // Looks up the order in the queue by its number.
                CustomModel.WorkOrderModel item = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                // Orders that are not queued are refused.
                if (item != null)
                {
                    // Only the order in production is accepted. Any other order returns false with
                    // CurrentBatch 0.
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        // Delivery is capped at the batch now running. For example, CurrentBatch 4
                        // gives FinishBatch 4, so after batch 4 discharges, no next batch is
                        // downloaded and the final state is sent.
                        CurrentBatch = CurrentWorkOrder.CurrentBatch;

                        // 储存交付批次数
                        item.FinishBatch = CurrentBatch;
                        // isComplete later decides between Produced and Suppose when the order
                        // ends.
                        item.isComplete = isComplete;

                        // 储存当前生产批次数
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            // Mirrors the same cap onto CurrentWorkOrder, which the completion
                            // checks read.
                            CurrentWorkOrder.isComplete = isComplete;
                            // FinishBatch equal to CurrentBatch means no further batch is due.
                            CurrentWorkOrder.FinishBatch = CurrentBatch;
                            // The production display shows the capped batch count.
                            SystemClass.RealTimeValue.currentProductionNotify.Batch = CurrentBatch;
                        }
                        // Reports success with CurrentBatch set.
                        return true;
                    }
                    else 
                    {
                        // A queued order that is not in production is refused.
                        CurrentBatch = 0;
                        // Reports failure.
                        return false;
                    }
                }
                else
                {
                    // An unknown order is refused.
                    CurrentBatch = 0;
                    // Reports failure.
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception is turned into a refusal with CurrentBatch 0 and is not logged.
                CurrentBatch = 0;
                // Reports failure.
                return false;
            }
        }

        /// <summary>
        /// 工单批次更新
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <param name="CurrentBatch"></param>
        /// <param name="Batch"></param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // 获取工单
            try
            {
                // Looks up the order in the queue by its number.
                CustomModel.WorkOrderModel item = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                // Orders that are not queued are refused.
                if (item != null)
                {
                    // Only the order in production can have its target changed.
                    if (CurrentWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        // Returns false without changing anything.
                        return false;
                    }

                    // 储存交付批次数
                    item.FinishBatch = Batch;
                    // isComplete later decides between Produced and Suppose.
                    item.isComplete = isComplete;

                    // 储存当前生产批次数
                    CurrentWorkOrder.isComplete = isComplete;
                    // Batch becomes the new delivery target. Later batches keep running while it
                    // is above CurrentBatch, so Batch 8 with CurrentBatch 5 leaves three more.
                    CurrentWorkOrder.FinishBatch = Batch;
                    // The production display shows the new target.
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;
                    // The process display is updated only if it currently shows this order.
                    if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        // The process display gets the new target.
                        SystemClass.RealTimeValue.processNotify.Batch = Batch;
                    }

                    // Refreshes the LED list with the new batch count.
                    OnLed_ProBatchUpt();

                    // Reports success.
                    return true;
                }
                else
                {
                    // An unknown order is refused.
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception returns false and is not logged.
                return false;
            }
        }

        /// <summary>
        /// 批次开始计量
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            // Becomes true once any scale has received its metering flag.
            bool isStart = false;

            // Only auto-discharge scales are started.
            foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                // A scale gets a flag only if it has a section list and at least one section still
                // in DownloadFormula.
                if (item.listSectionFormulas != null && item.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0) 
                {
                    // 计量配方刷新处理
                    ScaleMeteringListRefreshShow();

                    // Picks the scale object matching the type string. Other values write nothing.
                    switch (item.FormulaType)
                    {
                        case "1": // 主磅
                            {
                                // Records that metering was started.
                                isStart = true;
                                // Logs the metering start for the main scale.
                                arrReadme = new ArrayList();
                                arrReadme.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                                arrReadme.Add("开始写入计量旗标");
                                // The entry is tagged with the main scale.
                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "1");
                                // Writes metering flag "1" to the main scale.
                                HostScale.MeteringFlag("1");
                            }
                            // Leaves the switch after the main scale case.
                            break;
                        case "2": // 副磅
                            {
                                // Records that metering was started.
                                isStart = true;
                                // Logs the metering start for the deputy scale.
                                arrReadme = new ArrayList();
                                arrReadme.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                                arrReadme.Add("开始写入计量旗标");
                                // The entry is tagged with the deputy scale.
                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "2");
                                // Writes metering flag "1" to the deputy scale.
                                DeputyScale.MeteringFlag("1");
                            }
                            // Leaves the switch after the deputy scale case.
                            break;
                        case "3": // 液体
                            {
                                // Records that metering was started.
                                isStart = true;
                                // Logs the metering start for the liquid scale.
                                arrReadme = new ArrayList();
                                arrReadme.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                                arrReadme.Add("开始写入计量旗标");
                                // The entry is tagged with the liquid scale.
                                Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "3");
                                // Writes metering flag "1" to the liquid scale.
                                LiquidScale.MeteringFlag("1");
                            }
                            // Leaves the switch after the liquid scale case.
                            break;
                    }
                }
            }

            // If no scale received a flag, the A metering signal is left unchanged.
            if (!isStart) 
            {
                // Returns before the A metering signal is set.
                return;
            }

            // 设置A段计量讯号
            OnAMeteringON();
        }

        /// <summary>
        /// 执行生产信息回调
        /// </summary>
        protected override void OnMixerProcessRun()
        {
            // Adds nothing to the base process run.
            base.OnMixerProcessRun();
        }

        /// <summary>
        /// 生产完成回调
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            // Failures in the step handling are logged.
            try
            {
                // 判断生产段落执行操作
                switch (SystemClass.RealTimeValue.processNotify.CurrentProcess.Type)
                {
                    // The PlasticTime step only writes a log here and does not advance the
                    // process.
                    case (int)ProcessType.PlasticTime:
                        // 胶料时间排料
                        arrReadme = new ArrayList();
                        // Logs that the compound discharge step is running.
                        arrReadme.Add("胶料工艺执行中，开始执行胶料排料动作,SS");
                        // The "process" tag groups this entry with the process logs.
                        Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "process");

                        // Leaves the switch without advancing the process.
                        break;
                    // Both scale feeding step types check again whether the lowest section can be
                    // discharged.
                    case (int)ProcessType.MainScale:
                    // ThrowIngredient is handled the same way as MainScale.
                    case (int)ProcessType.ThrowIngredient:
                        // 投输量2019-9-12  
                        arrReadme = new ArrayList();
                        // Logs that the main scale step is running.
                        arrReadme.Add("主磅工艺执行中，开始执行主磅排料动作");
                        // The "process" tag groups this entry with the process logs.
                        Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS, "process");
                        // Both modes run the same check. With neither mode set, nothing happens.
                        if (SystemClass.RealTimeValue.systemParametersNotify.MainRemote)
                        {
                            // Checks discharge for the remote mode.
                            MeteringCompleteDischargeJudge();
                        }
                        else if (SystemClass.RealTimeValue.systemParametersNotify.MainLocal)
                        {
                            // Checks discharge for the local mode.
                            MeteringCompleteDischargeJudge();
                        }
                        // Leaves the switch after the scale step handling.
                        break;
                    // Each of these step types is finished as soon as it reports, and the process
                    // moves on.
                    case (int)ProcessType.Parking: // 停放位置改变
                    // Speed increase step.
                    case (int)ProcessType.Boost: // 调速电机升速
                    // Speed decrease step.
                    case (int)ProcessType.Reduce: // 调速电机降速
                    // Temperature control step.
                    case (int)ProcessType.TempControl: // 温度控制设置
                    // Pressure control step.
                    case (int)ProcessType.PressureControl: // 压力控制改变
                    // Discharge door step.
                    case (int)ProcessType.DoorChange: // 排料门位置改变
                    // Mixing step.
                    case (int)ProcessType.Mixing: // 混炼
                        // 更新段落执行状态
                        // 执行下一段
                        OnUpdateProcessStateAndNextProcess();
                        // Leaves the switch. Types not listed do nothing.
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised during the step handling.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 生产结束回调
        /// </summary>
        protected override void OnMixerProcessEnd()
        {
            // Failures are logged and stop the end-of-process handling.
            try
            {
                // The base handles the end of the process first.
                base.OnMixerProcessEnd();

                // Becomes true when no further batch is due.
                bool isTodo = false;
                // Uses the same rule as the batch completion code: no more batches while
                // FinishBatch is not above CurrentBatch.
                if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)) 
                {
                    // The order is finished.
                    isTodo = true;
                }

                // A finished order is closed. Otherwise the process restarts for the next batch.
                if (isTodo) 
                {
                    // 更新工单状态为已生产
                    try
                    {
                        // Sends Produced if FinishBatch ≥ Batch or isComplete is set, and Suppose
                        // otherwise.
                        OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                        {
                            OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)WorkOrder_State.Produced :
                            CurrentWorkOrder.isComplete ? (int)WorkOrder_State.Produced : (int)WorkOrder_State.Suppose
                            ,
                            WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        // Logged under the WorkOrder log type.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WorkOrder);
                    }

                    // Ready 讯号 OFF 
                    arrReadme = new ArrayList();
                    // Logs that Ready is about to go off.
                    arrReadme.Add("PC Ready 讯号 OFF 启动");
                    // The readme log records this entry.
                    Log.GetIns().WriteReadmeLog(arrReadme, Log.LogType.AWS);

                    // 清空当前生产数据
                    SystemClass.RealTimeValue.processNotify.Dispose();

                    // Ready goes off only after the process data is cleared.
                    OnSystemReadyOFF();
                }
                else
                {
                    // 清除当前生产数据
                    SystemClass.RealTimeValue.processNotify.ClearProcess();

                    // 继续执行下一批
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                // Logs any failure raised at the end of the process.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 更新段落执行状态并切换到下一段
        /// </summary>
        protected override void OnUpdateProcessStateAndNextProcess()
        {
            // Adds nothing to the base step change.
            base.OnUpdateProcessStateAndNextProcess();
        }
        #endregion
    }
}
