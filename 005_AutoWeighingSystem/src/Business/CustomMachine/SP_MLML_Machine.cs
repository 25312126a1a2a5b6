/*
 * Runs a two-line (A/B) batch weighing machine with three scales by overriding the CustomTemplate
 * handlers for PLC, line-call and scale events. A first call from a line queues it in
 * CallSelectQueue, and RunningJudge then loads that line's batch through UpdateCurrentBatchFormula
 * and writes the metering flags. A later call, made while the discharge-ready light is on, moves
 * the line into FeedingSelectQueue and starts the lowest pending section on each scale. Scale
 * events mark sections discharged, record weights, start the next metering and send the line's
 * completion handshake. The end of that handshake closes the batch and switches the work order.
 */
namespace AutoWeighingSystem.Business.CustomMachine
{
    using global::AutoWeighingSystem.Business.Common;
    using global::AutoWeighingSystem.Business.CustomModel;
    using global::AutoWeighingSystem.Business.PropertyUI;
    using global::AutoScale.Model.AWS;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using global::Common;

    /// <summary>
    /// 双线主磅称重机械(磅秤总数3个)
    /// </summary>
    public class SP_MLML_Machine : CustomTemplate
    {
        /// <summary>
        /// A线叫料状态
        /// </summary>
        private bool IsACalling = false;

        /// <summary>
        /// B线叫料状态
        /// </summary>
        private bool IsBCalling = false;

        /// <summary>
        /// Overrides the default style key so instances of this subclass pick up the style keyed by
        /// CustomTemplate rather than needing one keyed by their own type. Being in a static
        /// constructor, the override runs once, before the first instance is created.
        /// </summary>
        static SP_MLML_Machine()
        {
            //重写依赖属性
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_MLML_Machine), new System.Windows.FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        /// <summary>
        /// PLC运行中（正在生产）标志事件
        /// </summary>
        protected override void OnPLCRunning()
        {
            // Runs when the PLC reports running. The base handler runs first. MState becomes
            // RUNNING only when listWorkOrders holds at least one order. OnCallA and OnCallB
            // ignore every call until MState is RUNNING, so with an empty list the ready signal is
            // dropped instead and no line can start. Exceptions are logged and not rethrown.
            try
            {
                base.OnPLCRunning();

                arrLog = new ArrayList();
                arrLog.Add("PLC RUNNING 讯号 ON");
                Log.GetIns().WriteReadmeLog(arrLog);

                if (listWorkOrders.Count > 0)
                {
                    this.MState = RunningState.RUNNING;

                    arrLog = new ArrayList();
                    arrLog.Add("MState = RUNNING");
                    Log.GetIns().WriteReadmeLog(arrLog);
                }
                else
                {
                    // With no work orders the system ready signal is dropped, and MState keeps
                    // whatever value it had before.
                    OnSystemReadyOFF();

                    arrLog = new ArrayList();
                    arrLog.Add("没有工单");
                    Log.GetIns().WriteReadmeLog(arrLog);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #region 每条AB线事件

        /// <summary>
        /// A线叫料标志事件
        /// </summary>
        protected override void OnCallA()
        {
            // Handles a press of the A line call, and the same signal serves two phases. If line A
            // is not yet in CallSelectQueue, the press is a material call that queues the line. A
            // press after the line is queued is taken as the go-ahead to discharge into it. The
            // base handler runs outside the try, so an exception from it propagates before the
            // IsACalling guard is touched.
            base.OnCallA();

            try
            {
                //作业规范1：主磅排料时叫料不上升
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // Rule 1: while the A discharge light is on, the press is only logged.
                    // Returning here, before IsACalling is set, leaves the guard untouched.
                    arrLog = new ArrayList();
                    arrLog.Add("启动主磅叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog);
                    return;
                }

                //作业规范2：如果横行台车正在叫料
                if (IsACalling)
                {
                    // IsACalling is true only while a previous press is still being processed. A
                    // press arriving then is logged and dropped, so the line is not queued twice
                    // and a second discharge is not started.
                    arrLog = new ArrayList();
                    arrLog.Add("按A线叫料按钮时，正在执行叫料动作过程中，该次按钮动作无效");
                    Log.GetIns().WriteReadmeLog(arrLog);
                    return;
                }

                // The guard is set before any queue or signal work. It is cleared both at the end
                // of the try and in the catch, so every path after this line releases it.
                this.IsACalling = true;

                #region 计量结束后下传下一批次

                // Nothing happens unless the machine is RUNNING and at least two line numbers are
                // configured. Throughout this class strLineNo[0] is line A and strLineNo[1] is
                // line B.
                if (this.MState == RunningState.RUNNING && strLineNo.Length > 1)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("A线本地叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog);

                    // First phase: line A has no pending call. ISMoreLineCallSelect decides
                    // whether a work order for A still has batches left and may start now; only
                    // then is A appended to the call queue. The queue keeps arrival order, so if B
                    // was queued first, B stays at the head and A waits behind it.
                    if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                    {
                        if (ISMoreLineCallSelect(strLineNo[0]))
                        {
                            // On acceptance the line is queued, the cart call-up signal is raised
                            // and RunningJudge runs. RunningJudge only loads a formula when no
                            // work order is current, so a line queued behind an active one just
                            // waits for the end of that batch.
                            arrLog = new ArrayList();
                            arrLog.Add("A线叫料讯号成功");
                            Log.GetIns().WriteReadmeLog(arrLog);

                            //生成叫料队列列号
                            CallSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[0]
                            });

                            //①横行台车叫料上升信号输出
                            OnACallON();

                            //20220815
                            RunningJudge();
                        }
                        else
                        {
                            // A refused call is only logged and the line is not queued, so the
                            // next press repeats the whole check.
                            arrLog = new ArrayList();
                            arrLog.Add("A线叫料讯号无效");
                            Log.GetIns().WriteReadmeLog(arrLog);
                        }
                    }
                    else
                    {
                        // ②横行台车位置到位，エリア自动化开始排料
                        if (CallSelectQueue.Count > 0)
                        {
                            // Second phase: the press only counts when three conditions hold. Line
                            // A must be the head of CallSelectQueue, its discharge-ready light
                            // must be on, and the current work order must belong to line A.
                            // Otherwise the press falls through and nothing changes, and the
                            // operator has to press again once the conditions hold.
                            if (CallSelectQueue[0].LineNo == strLineNo[0])
                            {
                                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady
                                    && !string.IsNullOrEmpty(CurrentWorkOrder.LineNo)
                                    && CurrentWorkOrder.LineNo == strLineNo[0])
                                {

                                    // A line already in FeedingSelectQueue is discharging, so
                                    // another press does not restart its discharge.
                                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                                    {
                                        // step receives the section number DischargeJudge picks;
                                        // it stays 0 when no section is ready.
                                        int step = 0;
                                        //排料判断
                                        if (DischargeJudge(out step))
                                        {
                                            // The line is appended to FeedingSelectQueue before
                                            // MainSacleDischarge runs. That method and its delayed
                                            // workers choose the A or B signals and the discharge
                                            // flag code from the head of FeedingSelectQueue.
                                            // AutoScaleStep is stored so
                                            // ScaleDischargeCompleteJudge later knows which
                                            // section to check for completion.
                                            arrLog = new ArrayList();
                                            arrLog.Add("A线排料讯号成功");
                                            Log.GetIns().WriteReadmeLog(arrLog);

                                            //写入选择
                                            this.AutoScaleStep = step;
                                            FeedingSelectQueue.Add(new CallSelectModel()
                                            {
                                                LineNo = strLineNo[0]
                                            });

                                            //主磅排料开始
                                            MainSacleDischarge(step);
                                        }
                                    }
                                }
                                else
                                {
                                    //等待到位
                                }
                            }
                        }
                    }
                }

                #endregion

                // Reached on every path that does not throw, including presses that changed
                // nothing, so the next press is accepted.
                IsACalling = false;
            }
            catch (Exception ex)
            {
                IsACalling = false;
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// B线叫料标志事件
        /// </summary>
        protected override void OnCallB()
        {
            // Mirror of OnCallA for line B. It uses strLineNo[1], the B discharge and ready
            // lights, and the B call and discharge signals. The one difference in behaviour is
            // that a call refused by ISMoreLineCallSelect is not logged.
            base.OnCallB();

            try
            {
                //作业规范1：主磅排料时叫料不上升
                if (SystemClass.RealTimeValue.lightsNotify.BDischarge)
                {
                    // Rule 1 for line B: the press is ignored while the B discharge light is on,
                    // returning before IsBCalling is set.
                    arrLog = new ArrayList();
                    arrLog.Add("启动B线叫料讯号时，主磅正在排料中");
                    Log.GetIns().WriteReadmeLog(arrLog);
                    return;
                }

                // Same re-entrancy guard as IsACalling. It is kept per line, so an A press and a B
                // press do not block each other.
                if (this.IsBCalling)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("按B线叫料按钮时，正在执行叫料动作过程中，该次按钮动作无效");
                    Log.GetIns().WriteReadmeLog(arrLog);
                    return;
                }

                this.IsBCalling = true;

                #region 计量结束后下传下一批次

                // Two configured lines are still required even though only strLineNo[1] is used
                // below, since index 1 must exist.
                if (this.MState == RunningState.RUNNING && strLineNo.Length > 1)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("B线本地叫料信号");
                    Log.GetIns().WriteReadmeLog(arrLog);

                    // Line B is not yet queued. On acceptance it is appended behind any pending A
                    // call, then the B call-up signal and RunningJudge follow.
                    if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                    {
                        if (ISMoreLineCallSelect(strLineNo[1]))
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("B线叫料讯号成功");
                            Log.GetIns().WriteReadmeLog(arrLog);

                            //生成叫料队列列号
                            CallSelectQueue.Add(new CallSelectModel()
                            {
                                LineNo = strLineNo[1]
                            });

                            //①横行台车叫料上升信号输出
                            OnBCallON();

                            //20220815
                            RunningJudge();
                        }
                    }
                    else
                    {
                        // ②横行台车位置到位，エリア自动化开始排料
                        if (CallSelectQueue.Count > 0)
                        {
                            // Discharge phase for B: B must head the call queue, the B ready light
                            // must be on and the current work order must be assigned to B.
                            if (CallSelectQueue[0].LineNo == strLineNo[1])
                            {
                                if (SystemClass.RealTimeValue.lightsNotify.BDischargeReady
                                    && !string.IsNullOrEmpty(CurrentWorkOrder.LineNo)
                                    && CurrentWorkOrder.LineNo == strLineNo[1])
                                {
                                    if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                                    {
                                        // Same ordering as line A: step and AutoScaleStep are set
                                        // and B is queued for feeding before MainSacleDischarge
                                        // reads the feeding queue.
                                        int step = 0;
                                        //排料判断
                                        if (DischargeJudge(out step))
                                        {
                                            arrLog = new ArrayList();
                                            arrLog.Add("B线排料讯号成功");
                                            Log.GetIns().WriteReadmeLog(arrLog);

                                            //写入选择
                                            this.AutoScaleStep = step;
                                            FeedingSelectQueue.Add(new CallSelectModel()
                                            {
                                                LineNo = strLineNo[1]
                                            });

                                            //主磅排料开始
                                            MainSacleDischarge(step);
                                        }
                                    }
                                }
                                else
                                {
                                    //等待到位
                                }
                            }
                        }
                    }
                }

                #endregion

                IsBCalling = false;
            }
            catch (Exception ex)
            {
                // Released in the catch as well, so an exception does not lock line B out of later
                // presses.
                IsBCalling = false;
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 重写磅秤事件

        /// <summary>
        /// 计量开始事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override bool Scale_MeteringStart(string ScaleType)
        {
            // Called when a scale starts metering. ScaleType "1", "2" and "3" select the host,
            // deputy and liquid scale; any other value sets no suction flag. The result is true on
            // every path, even after a logged exception.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("计量开始事件");
                Log.GetIns().WriteReadmeLog(arrLog);

                //吸料
                switch (ScaleType)
                {
                    case "1":
                        SystemClass.RealTimeValue.HostRealTimeValue.isSuction = true;
                        break;
                    case "2":
                        SystemClass.RealTimeValue.DeputyRealTimeValue.isSuction = true;
                        break;
                    case "3":
                        SystemClass.RealTimeValue.LiquidRealTimeValue.isSuction = true;
                        break;
                }

                // The per-line metering flag follows the line at the head of CallSelectQueue, the
                // line whose batch is being metered. With two lines configured, any head other
                // than strLineNo[0] is treated as B.
                if (strLineNo.Length > 1)
                {
                    if (CallSelectQueue[0].LineNo == strLineNo[0])
                    {
                        OnScaleMeteringFlag(true);
                    }
                    else
                    {
                        BScaleMeteringFlag(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            return true;
        }

        /// <summary>
        /// 磅秤计量完成事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override bool Scale_MeteringComplete(string ScaleType)
        {
            // Undoes Scale_MeteringStart: it clears suction for the scale and the metering flag
            // for the head line. It then hands the scale number to OnScaleMeteringComplete, which
            // checks whether the current section can discharge. Returns true on every path.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("磅秤计量完成事件");
                Log.GetIns().WriteReadmeLog(arrLog);

                //停止吸料
                switch (ScaleType)
                {
                    case "1":
                        SystemClass.RealTimeValue.HostRealTimeValue.isSuction = false;
                        break;
                    case "2":
                        SystemClass.RealTimeValue.DeputyRealTimeValue.isSuction = false;
                        break;
                    case "3":
                        SystemClass.RealTimeValue.LiquidRealTimeValue.isSuction = false;
                        break;
                }

                if (strLineNo.Length > 1)
                {
                    
                        // The A or B choice again follows the head of CallSelectQueue, so the flag
                        // cleared is the one set at metering start as long as the queue head has
                        // not changed in between.
                        if (CallSelectQueue[0].LineNo == strLineNo[0])
                        {
                            OnScaleMeteringFlag(false);
                        }
                        else
                        {
                            BScaleMeteringFlag(false);
                        }
                    
                }

                //计量完成排料判断
                OnScaleMeteringComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
            return true;
        }

        /// <summary>
        /// 磅秤计量完成事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            // After the base handler, every scale that finishes metering triggers a fresh
            // discharge check. DischargeJudge passes only when every scale holding the lowest
            // pending section has it in the Discharge state, so a check made while others are not
            // there yet does nothing.
            try
            {
                base.OnScaleMeteringComplete(ScaleType);

                //作业规范5：本磅计量完成后开始->排料开始

                arrLog = new ArrayList();
                arrLog.Add(string.Format("{0}磅计量完成执行排料判断", ScaleType.ToString()));
                Log.GetIns().WriteReadmeLog(arrLog);

                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 磅秤排料完成事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            // A scale's metering bucket finished discharging. ScaleTypeJudge counts this as the
            // end of the section only for scales not configured as liquid; for a liquid scale the
            // middle bucket still has to empty.
            try
            {
                base.OnScaleDischargeComplete(ScaleType);

                ScaleTypeJudge(false, ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 磅秤中间桶排料完成事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {

            // A scale's middle bucket finished discharging. ScaleTypeJudge counts this only for
            // scales configured as liquid ('L'). Unlike the other scale handlers, no base handler
            // is called here.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("液磅中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                ScaleTypeJudge(true, ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// A线排料交握讯号完成事件
        /// </summary>
        protected override void OnDischargeComplete()
        {
            // Runs when the line A completion handshake ends. OnALLScaleDischargeComplete closes
            // the batch only if every section of every auto-discharge formula is complete;
            // otherwise nothing beyond its log entry happens.
            try
            {
                base.OnDischargeComplete();

                arrLog = new ArrayList();
                arrLog.Add("A线排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog);

                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// B线排料交握讯号完成事件
        /// </summary>
        protected override void OnBDischargeComplete()
        {
            // Line B counterpart of OnDischargeComplete. Both lines share
            // OnALLScaleDischargeComplete, which works from CurrentWorkOrder rather than from the
            // line that reported.
            try
            {
                base.OnBDischargeComplete();

                arrLog = new ArrayList();
                arrLog.Add("B线排料完成交握讯号完成");
                Log.GetIns().WriteReadmeLog(arrLog);

                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 步骤计量

        /// <summary>
        /// 本磅计量完成排料判断
        /// </summary>
        protected void MeteringCompleteDischargeJudge()
        {
            // Decides what to do once the current section is ready to discharge. If the head of
            // CallSelectQueue is already the head of FeedingSelectQueue, a call press already
            // accepted the discharge and the next section starts at once. This is how sections
            // after the first discharge without another press, since FeedingSelectQueue is only
            // cleared when the batch ends. Otherwise the head line's discharge-ready signal is
            // raised and the discharge waits for that line's next call press.
            try
            {
                int step = 0;
                //排料判断
                if (DischargeJudge(out step))
                {
                    // AutoScaleStep is updated even when the discharge does not start yet, so
                    // ScaleDischargeCompleteJudge checks the section found here.
                    AutoScaleStep = step;

                    if (strLineNo.Length > 1)
                    {
                        if (CallSelectQueue.Count > 0
                            && FeedingSelectQueue.Count > 0
                            && CallSelectQueue[0].LineNo == FeedingSelectQueue[0].LineNo)
                        {
                            //主磅排料开始
                            MainSacleDischarge(this.AutoScaleStep);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("没有排料讯号");
                            Log.GetIns().WriteReadmeLog(arrLog);

                            // The ready signal is raised only if its light is not already on, so
                            // repeated metering completions do not send it twice. With an empty
                            // call queue neither branch applies and nothing is signalled.
                            if (CallSelectQueue.Count > 0
                                && CallSelectQueue[0].LineNo == strLineNo[0]
                                && !SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                            {
                                //A线发送排料准备讯号
                                OnADischargeReadyON();
                            }
                            else if (CallSelectQueue.Count > 0
                                && CallSelectQueue[0].LineNo == strLineNo[1]
                                && !SystemClass.RealTimeValue.lightsNotify.BDischargeReady)
                            {
                                //B线发送排料准备讯号
                                OnBDischargeReadyON();
                            }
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
        /// 主磅排料开始
        /// </summary>
        /// <param name="Step"></param>
        protected void MainSacleDischarge(int Step)
        {
            // Starts discharging section Step into the line at the head of FeedingSelectQueue.
            // That line's ready signal is dropped and its discharge signal raised first. Then, for
            // each auto-discharge formula that has section Step, a BackgroundWorker waits that
            // section's Interval in seconds and writes the discharge flag to the scale named by
            // FormulaType. With an empty FeedingSelectQueue no signal is raised and no flag is
            // written.
            try
            {
                // 主磅排料开始

                //关闭当前排料准备讯号
                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                {
                    OnADischargeReadyOFF();
                }
                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                {
                    OnBDischargeReadyOFF();
                }

                //开启排料讯号
                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                {
                    OnADischargeON();
                }
                if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                {
                    OnBDischargeON();
                }

                foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfs.listSectionFormulas != null)
                    {
                        // Only the first section numbered Step in each formula is used; its
                        // Interval sets that scale's delay, and formulas without such a section
                        // are skipped.
                        SectionFormulaModel itemSf = itemSfs.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemSfs.FormulaType)
                            {
                                // Case "1" is the host scale, "2" the deputy scale and "3" the
                                // liquid scale. The three blocks differ only in the scale object
                                // and in which ScaleType setting entry (0, 1 or 2) marks the scale
                                // as liquid.
                                case "1":
                                    #region 主磅
                                    // 区别液体与粉体
                                    using (var b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        // RunWorkerAsync returns at once, so each scale's delay
                                        // runs on its own worker thread and the caller is not
                                        // blocked. The head of FeedingSelectQueue is read again
                                        // after the delay, so the A or B choice reflects the queue
                                        // at that moment, not at the time of the call.
                                        b.DoWork += (send, args) =>
                                        {
                                            // Interval is in seconds. An Interval of 3 gives
                                            // Thread.Sleep(3000), a three-second wait before the
                                            // flag, and 0 means no wait.
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            // A local list shadows the arrLog field, so log lines
                                            // built on this worker thread do not share the field
                                            // with the event handlers.
                                            ArrayList arrLog;

                                            //A线
                                            if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                                            {
                                                // The ScaleType setting has one entry per scale. If
                                                // the list is null or has no entry for this scale,
                                                // neither branch runs and this scale gets no
                                                // discharge flag.
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 0)
                                                {
                                                    // An entry of 'L', in either case, marks a liquid
                                                    // scale. A liquid scale starts its metering bucket
                                                    // discharge before the flag is written. A powder
                                                    // scale only gets the flag here and starts
                                                    // discharging in OnDischargeFlagWriteComplete.
                                                    if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                    {
                                                        #region 主磅夜体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线主磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        HostScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线主磅夜体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        // Flag value "1" addresses line A and "2" addresses
                                                        // line B, matching the queue head checked above.
                                                        HostScale.DischargeFlag("1");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 主磅粉体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线主磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        HostScale.DischargeFlag("1");
                                                        #endregion
                                                    }

                                                }
                                            }
                                            else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                                            {
                                                // Same as the line A branch, but with flag value "2"
                                                // for line B.
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 0)
                                                {
                                                    if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                    {
                                                        #region 主磅夜体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线主磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        HostScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线主磅夜体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        HostScale.DischargeFlag("2");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 主磅粉体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线主磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        HostScale.DischargeFlag("2");
                                                        #endregion
                                                    }

                                                }
                                            }

                                            args.Result = 0;
                                        };
                                        // Any exception from DoWork arrives here as args.Error and
                                        // is only logged, so a scale whose flag write failed is
                                        // not retried. The worker disposes itself when it
                                        // completes.
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }

                                    #endregion
                                    break;
                                // Deputy scale: same sequence as the host scale, keyed on
                                // ScaleType setting entry 1.
                                case "2":
                                    #region 副磅
                                    // 区别液体与粉体
                                    using (var b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            // The deputy section's own Interval sets its delay, so
                                            // scales in one section can receive their flags at
                                            // different times.
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            ArrayList arrLog;

                                            //A线
                                            if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                                            {
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 1)
                                                {
                                                    if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                    {
                                                        #region 副磅夜体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线副磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        DeputyScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线副磅液体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        DeputyScale.DischargeFlag("1");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 副磅粉体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线副磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        DeputyScale.DischargeFlag("1");
                                                        #endregion
                                                    }

                                                }
                                            }
                                            else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                                            {
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 1)
                                                {
                                                    if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                    {
                                                        #region 副磅夜体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线副磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        DeputyScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线副磅液体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        DeputyScale.DischargeFlag("2");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 副磅粉体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线副磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        DeputyScale.DischargeFlag("2");
                                                        #endregion
                                                    }

                                                }
                                            }

                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    #endregion
                                    break;
                                // Liquid scale: same sequence, keyed on setting entry 2. The scale
                                // is still treated as powder when that entry is not 'L'.
                                case "3":
                                    #region 副2磅
                                    // 区别液体与粉体
                                    using (var b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                            ArrayList arrLog;

                                            //A线
                                            if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                                            {
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 2)
                                                {
                                                    if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                    {
                                                        #region 液体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线液磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        LiquidScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线液磅液体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        LiquidScale.DischargeFlag("1");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 液体粉体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("A线液磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        LiquidScale.DischargeFlag("1");
                                                        #endregion
                                                    }

                                                }
                                            }
                                            else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                                            {
                                                if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 2)
                                                {
                                                    if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                    {
                                                        #region 液体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线液磅夜体排料启动");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");

                                                        LiquidScale.DischargeStartRun();

                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线液磅液体，开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        LiquidScale.DischargeFlag("2");
                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region 液体排料启动
                                                        arrLog = new ArrayList();
                                                        arrLog.Add("B线液磅粉体排料启动,开始写入排料旗标");
                                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                                                        LiquidScale.DischargeFlag("2");
                                                        #endregion
                                                    }

                                                }
                                            }

                                            args.Result = 0;
                                        };
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error);
                                            }
                                            b.Dispose();
                                        };
                                        b.RunWorkerAsync();
                                    }
                                    #endregion
                                    break;
                            }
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
        /// 排料旗标写入完成事件
        /// </summary>
        /// <param name="ScaleType">磅秤（主副液）1 2 3</param>
        protected override void OnDischargeFlagWriteComplete(string ScaleType)
        {
            // Runs when a scale confirms its discharge flag. A liquid ('L') scale, which got
            // DischargeStartRun before its flag in MainSacleDischarge, now starts its middle
            // bucket. A powder scale starts its metering bucket discharge now. A scale number
            // outside "1" to "3", or a missing setting entry, starts nothing.
            try
            {
                switch (ScaleType)
                {
                    case "1":

                        if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 0)
                        {
                            if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                            {
                                #region 液体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("主磅排料旗标写入成功，当前磅为液体，执行中间桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                HostScale.MiddleDischargeStartRun();
                                #endregion
                            }
                            else
                            {
                                #region 粉体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("主磅排料旗标写入成功，当前磅为粉体，执行计量桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                HostScale.DischargeStartRun();
                                #endregion
                            }

                        }

                        break;
                    case "2":

                        if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 1)
                        {
                            if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                            {
                                #region 液体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("副磅排料旗标写入成功，当前磅为液体，执行中间桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                DeputyScale.MiddleDischargeStartRun();
                                #endregion
                            }
                            else
                            {
                                #region 粉体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("副磅排料旗标写入成功，当前磅为粉体，执行计量桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                DeputyScale.DischargeStartRun();
                                #endregion
                            }

                        }

                        break;
                    case "3":

                        if (SystemClass.SystemSetting.ScaleType != null && SystemClass.SystemSetting.ScaleType.Count() > 2)
                        {
                            if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                            {
                                #region 液体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("液磅排料旗标写入成功，当前磅为液体，执行中间桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                LiquidScale.MiddleDischargeStartRun();
                                #endregion
                            }
                            else
                            {
                                #region 粉体排料启动
                                arrLog = new ArrayList();
                                arrLog.Add("液磅排料旗标写入成功，当前磅为粉体，执行计量桶排料启动");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                                LiquidScale.DischargeStartRun();
                                #endregion
                            }

                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 排料控制

        /// <summary>
        /// 检查是否有步骤可以排料
        /// </summary>
        /// <returns></returns>
        protected bool DischargeJudge(out int Step)
        {
            // Finds the lowest section number not yet DischargeComplete across all auto-discharge
            // formulas. It returns true only when every formula having that section has it in the
            // Discharge state. Example: host sections 1 (DischargeComplete) and 2 (Discharge),
            // deputy sections 2 (Discharge) and 3. Step is 2 and the result is true; if the
            // deputy's section 2 were in any other state, the result would be false with Step
            // still 2.
            bool Flag = true;
            int mSection = 0;
            try
            {
                // isFirstFlag stays true until a formula with unfinished sections is seen. The
                // first such formula seeds mSection and later ones can only lower it.
                bool isFirstFlag = true;

                foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfs.listSectionFormulas != null)
                    {
                        if (isFirstFlag)
                        {
                            if (itemSfs.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                // The minimum is taken over unfinished sections only, so a
                                // completed section is ignored even when its number is lower.
                                mSection = itemSfs.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                isFirstFlag = false;
                            }
                        }
                        else
                        {
                            if (itemSfs.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                int m = itemSfs.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Min(s => s.Section);
                                if (m < mSection)
                                {
                                    mSection = m;
                                }
                            }
                        }
                    }
                }

                // Skipped when no section is unfinished; mSection is then 0 and the check below
                // returns false.
                if (!isFirstFlag)
                {

                    foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        if (itemSfs.listSectionFormulas != null)
                        {
                            // Formulas lacking section mSection are not checked, so a scale with
                            // no part in that section does not hold it back.
                            SectionFormulaModel itemSf = itemSfs.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                            if (itemSf != null)
                            {
                                // One formula whose section is in any state other than Discharge
                                // is enough to hold back the whole section.
                                if (itemSf.meteringState != MeteringStateEnum.Discharge)
                                {
                                    Flag = false;
                                    break;
                                }
                            }
                        }
                    }

                }

                // 0 doubles as "no step", so a section numbered 0 is treated the same as having
                // nothing to discharge.
                if (mSection == 0)
                {
                    Flag = false;//没有可执行排料步骤
                }

                Step = mSection;
                return Flag;
            }
            catch (Exception ex)
            {
                // On an exception the result is false and Step holds whatever section had been
                // found so far, possibly 0.
                Log.GetIns().WriteErrorLog(ex);
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 判断是否磅有计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeComplete(string ScaleType)
        {
            // Closes the current section on one scale. The first formula whose FormulaType equals
            // ScaleType is used, without the auto-discharge filter. Its first section in the
            // Discharge state becomes DischargeComplete, and each detail with a positive actual
            // weight becomes a weighing record. ScaleDischargeCompleteJudge runs afterwards even
            // when no such section was found.
            try
            {
                ScaleFormulaModel itemSfs = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemSfs != null)
                {
                    SectionFormulaModel itemSf = itemSfs.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (itemSf != null)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("单段排料完成");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                        // Marked complete before the section and batch checks below run.
                        // DischargeJudge skips it from now on, which moves the lowest pending
                        // section forward.
                        itemSf.meteringState = MeteringStateEnum.DischargeComplete;

                        #region 药品扣料

                        List<WeighingRecordModel> w = new List<WeighingRecordModel>();

                        foreach (FormulaDetailModel itemFd in itemSf.listFormulaDetails)
                        {
                            // Details with an ActualValue of zero or less produce no record, so
                            // AddWeighingRecord may receive an empty list.
                            if (itemFd.ActualValue > 0)
                            {
                                WeighingRecordModel wr = new WeighingRecordModel();

                                wr.WorkOrderNo = itemFd.WorkOrderNo;
                                wr.WeighingValue = itemFd.ActualValue;
                                wr.AreaNo = itemFd.AreaNo + 1;//area序号+1
                                wr.Batch = CurrentWorkOrder.CurrentBatch;
                                wr.BucketNo = itemFd.BarrelNo;
                                wr.ChannelNo = itemFd.ConduitNoSort;
                                wr.MaterialNo = itemFd.MaterialNo;
                                wr.ScaleNo = ScaleType;
                                wr.StepNo = itemSf.Section;
                                wr.StartTime = itemFd.StartTime;
                                wr.HighSpeedTime = itemFd.HighSpeedTime;
                                wr.LowSpeedTime = itemFd.LowSpeedTime;
                                w.Add(wr);
                            }
                        }

                        // 药品扣料接口
                        AddWeighingRecord(w);

                        #endregion
                    }
                }

                arrLog = new ArrayList();
                arrLog.Add("排料讯号执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, ScaleType);

                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 条件判断(液体磅以中间桶排料完成为准，粉体磅以计量桶排料完成为准)
        /// </summary>
        /// <param name="isMiddleBuctet"></param>
        /// <param name="ScaleType"></param>
        private void ScaleTypeJudge(bool isMiddleBuctet, string ScaleType)
        {
            // Makes each scale close its section on one event only. A liquid scale ('L') closes on
            // the middle bucket event, any other scale on the metering bucket event. Example:
            // scale "3" configured 'L' ignores OnScaleDischargeComplete and calls
            // ScaleDischargeComplete from OnScaleMiddleDischargeComplete.
            try
            {
                switch (ScaleType)
                {
                    case "1":

                        if (SystemClass.SystemSetting.ScaleType.Count() > 0)
                        {
                            if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }

                        }

                        break;
                    case "2":

                        if (SystemClass.SystemSetting.ScaleType.Count() > 1)
                        {
                            if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }

                        }

                        break;
                    case "3":

                        if (SystemClass.SystemSetting.ScaleType.Count() > 2)
                        {
                            if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                            {
                                if (isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }
                            else
                            {
                                if (!isMiddleBuctet)
                                {
                                    ScaleDischargeComplete(ScaleType);
                                }
                            }

                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 判断当前排料步骤是否完成
        /// </summary>
        private void ScaleDischargeCompleteJudge(string ScaleType)
        {
            // First lets this scale begin metering its next section, then checks whether every
            // auto-discharge formula has finished section AutoScaleStep. Only then does the
            // completion handshake start for the line at the head of FeedingSelectQueue:
            // OnDischargeCompleteRun for A, OnRemoteDischargeCompleteRun for B. Because the next
            // metering starts before this check, a scale can refill while others in the section
            // are still discharging.
            try
            {
                // 一段中所有磅排料完成,等待下段执行排料
                ScaleDischargeCompleteNextMetering(ScaleType);

                bool isComplete = true;
                foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // A formula without section AutoScaleStep has nothing pending there and does
                    // not block completion.
                    if (itemSfs.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep).Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isComplete = false;
                        break;
                    }
                }

                if (isComplete)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(arrLog);

                    // FeedingSelectQueue is not cleared here; it still names the line when the
                    // handshake completes and when the next section's discharge starts.
                    if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[0])
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("启动A线排料完成交握讯号");
                        Log.GetIns().WriteReadmeLog(arrLog);

                        // エリア報知完了出力開始
                        OnDischargeCompleteRun();
                    }
                    else if (FeedingSelectQueue.Count > 0 && FeedingSelectQueue[0].LineNo == strLineNo[1])
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("启动B线排料完成交握讯号");
                        Log.GetIns().WriteReadmeLog(arrLog);

                        // エリア報知完了出力開始
                        OnRemoteDischargeCompleteRun();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 准备下段排料,先计量后排料
        /// </summary>
        /// <param name="ScaleType"></param>
        private void ScaleDischargeCompleteNextMetering(string ScaleType)
        {
            // Looks up the scale's formula by FormulaType. If that formula still has a section in
            // the DownloadFormula state, metering flag "1" is written to that scale alone. This is
            // the same flag BatchStartMetering writes at batch start. Scales with nothing left
            // stay idle, and unknown scale numbers write nothing.
            try
            {
                ScaleFormulaModel itemSfs = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (itemSfs != null)
                {
                    //判断是否还有计量数据
                    if (itemSfs.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                    {
                        #region 下一段计量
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
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 所有工单排料完成（完成一个批次）
        /// </summary>
        protected void OnALLScaleDischargeComplete()
        {
            // Closes a batch once every section of every auto-discharge formula is
            // DischargeComplete, summing all ActualValue entries into the batch weight while it
            // checks. It then reports the completion, stores the finished batch, and either moves
            // to the next batch or marks the work order done. Last, it releases the line's call
            // and discharge state and runs RunningJudge so the next queued line can start.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("所有磅秤排料完成");
                Log.GetIns().WriteReadmeLog(arrLog);

                decimal Weight;
                Weight = 0;
                bool isAllScaleOver = true;
                //是否所有磅排料完成
                foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    // The loop stops at the first formula with an unfinished section. The partial
                    // weight is then dropped, because nothing below runs.
                    if (itemSfs.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                    {
                        isAllScaleOver = false;
                        break;
                    }
                    else
                    {
                        foreach (SectionFormulaModel itemSfs2 in itemSfs.listSectionFormulas)
                        {
                            // Example: details weighing 12.5 and 7.5 on the host scale and 5 on
                            // the liquid scale give a BatchWeight of 25.
                            Weight += itemSfs2.listFormulaDetails.Sum(av => av.ActualValue);
                        }
                    }
                }

                if (isAllScaleOver)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("一个批次完成");
                    Log.GetIns().WriteReadmeLog(arrLog);

                    #region 生产记录接口
                    WorkOrderCompletionModel w = new WorkOrderCompletionModel();

                    w.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    w.Batch = CurrentWorkOrder.CurrentBatch;
                    w.BatchWeight = Weight;
                    AddWorkOrderCompletion(w);
                    #endregion

                    if (listWorkOrders.Count > 0)
                    {
                        // A database failure here is logged under the Database log type and does
                        // not stop the batch from being closed.
                        try
                        {
                            bool bl = b_WorkOrder.UpdateWorkOrderFinishBatch(new global::AutoScale.Model.WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Database);
                        }
                    }

                    #region 处理本工单批次排料完成

                    // With batches still left, only ExcuteWorkOrderChange runs; otherwise the work
                    // order is first set to state 3 in the database. Example: CurrentBatch 3 with
                    // FinishBatch 5 continues the order, while CurrentBatch 5 with FinishBatch 5
                    // completes it.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        #region 一生产批次完成

                        //切换工单号
                        ExcuteWorkOrderChange();

                        #endregion
                    }
                    else if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                    {
                        #region  整工单生产完成

                        bool bl = b_WorkOrder.UpdateWorkOrderState(new global::AutoScale.Model.WorkOrderModel() { OrderState = 3, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });

                        //切换工单号
                        ExcuteWorkOrderChange();

                        arrLog = new ArrayList();
                        arrLog.Add(string.Format("更新工单{0}状态为3", CurrentWorkOrder.WorkOrderNo));
                        Log.GetIns().WriteReadmeLog(arrLog);

                        // The production notice for the line named in currentProductionNotify is
                        // cleared: A when it matches strLineNo[0], B otherwise.
                        if (SystemClass.RealTimeValue.currentProductionNotify.LineNo == strLineNo[0])
                            SystemClass.RealTimeValue.currentProductionNotifyA.Dispose();
                        else
                            SystemClass.RealTimeValue.currentProductionNotifyB.Dispose();

                        #endregion
                    }

                    // All pending calls for the finished line are removed, so its next batch needs
                    // a new call press. Calls queued by the other line stay and move to the head.
                    if (CallSelectQueue.Count > 0)
                    {
                        CallSelectQueue.RemoveAll(c => c.LineNo == CurrentWorkOrder.LineNo);
                    }

                    if (CurrentWorkOrder.LineNo == strLineNo[0])
                    {
                        OnADischargeOFF();
                    }
                    else if (CurrentWorkOrder.LineNo == strLineNo[1])
                    {
                        OnBDischargeOFF();
                    }

                    // CurrentWorkOrder.LineNo is read for the signal choice above before the
                    // object is disposed. RunningJudge only loads a new formula when
                    // CurrentWorkOrder.LineNo is empty.
                    CurrentWorkOrder.Dispose();
                    // Clearing FeedingSelectQueue ends the automatic section-by-section discharge
                    // in MeteringCompleteDischargeJudge, so the next line needs a call press
                    // before it discharges.
                    FeedingSelectQueue.Clear();

                    SystemClass.RealTimeValue.currentProductionNotify.Dispose();
                    #endregion

                    // RunningJudge starts the next batch, for this line or the other, only if a
                    // call for it is still queued; this line's own calls were removed above.
                    RunningJudge();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 系统

        /// <summary>
        /// 重启系统，重置机械运作值
        /// </summary>
        protected override void OnSystemReset()
        {
            //此处方法一定要在指令复位前执行，这样才能根据特定值跳转
            base.OnSystemReset();

            // After the base reset, the live values of the three scales, both work order objects
            // and all three production notices are disposed. The call and feeding queues and the
            // IsACalling and IsBCalling guards are not touched here.
            try
            {
                SystemClass.RealTimeValue.HostRealTimeValue.Dispose();
                SystemClass.RealTimeValue.DeputyRealTimeValue.Dispose();
                SystemClass.RealTimeValue.LiquidRealTimeValue.Dispose();
                SystemClass.RealTimeValue.currentProductionNotify.Dispose();

                CurrentRubberWorkOrder.Dispose();
                CurrentWorkOrder.Dispose();

                SystemClass.RealTimeValue.currentProductionNotifyA.Dispose();
                SystemClass.RealTimeValue.currentProductionNotifyB.Dispose();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        #endregion

        #region 计量

        /// <summary>
        /// 一键计量
        /// </summary>
        protected void BatchStartMetering()
        {
            // Writes metering flag "1" to each scale whose auto-discharge formula still has a
            // section in the DownloadFormula state, so all needed scales start together for the
            // new batch. Formulas with no sections, or none waiting, are skipped, and a
            // FormulaType outside "1" to "3" writes nothing.
            bool isUseScale = false;

            foreach (ScaleFormulaModel itemSfs in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
            {
                if (itemSfs.listSectionFormulas != null && itemSfs.listSectionFormulas.Where(ms => ms.meteringState == MeteringStateEnum.DownloadFormula).Count() > 0)
                {
                    switch (itemSfs.FormulaType)
                    {
                        case "1":
                            isUseScale = true;
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "1");
                            HostScale.MeteringFlag("1");//写入计量开始标志
                            break;
                        case "2":
                            isUseScale = true;
                            arrLog = new ArrayList();
                            arrLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "2");
                            DeputyScale.MeteringFlag("1");//写入计量开始标志
                            break;
                        case "3":
                            isUseScale = true;
                            arrLog = new ArrayList();
                            arrLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Info, "3");
                            LiquidScale.MeteringFlag("1");//写入计量开始标志
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 获取工单
        /// </summary>
        /// <param name="strLineNo"></param>
        protected override void OnGetWorkOrder(string[] strLineNo)
        {
            // Wraps the base loader so a failure while reading work orders is logged instead of
            // thrown. ISMoreLineCallSelect calls it and then re-checks listWorkOrders itself.
            try
            {
                base.OnGetWorkOrder(strLineNo);
              
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 更新工单批次信息
        /// </summary>
        /// <param name="strWorkOrderNO">工单号（键值）</param>
        /// <param name="Batch">批次信息</param>
        /// <param name="isComplete">工单是否完成</param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // Sets FinishBatch and isComplete on both the listed work order and CurrentWorkOrder,
            // and pushes Batch to the production and progress notices. It returns false, leaving
            // everything unchanged, when strWorkOrderNO is not in listWorkOrders or is not the
            // current work order. It also returns false on any exception, which is not logged.
            try
            {
                WorkOrderModel wom = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (wom != null)
                {
                    if (CurrentWorkOrder.WorkOrderNo != strWorkOrderNO) { return false; }//添加工单软件切换工单时,应该需要切换

                    wom.FinishBatch = Batch;
                    wom.isComplete = isComplete;

                    CurrentWorkOrder.isComplete = isComplete;
                    CurrentWorkOrder.FinishBatch = Batch;

                    // Changing FinishBatch here changes the value that OnALLScaleDischargeComplete
                    // and ISMoreLineCallSelect compare CurrentBatch against, so it can extend or
                    // end a running order.
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = Batch;

                    // The progress notice is only updated when it shows this same work order.
                    if (SystemClass.RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        //更新工单进度批次的信息
                        SystemClass.RealTimeValue.processNotify.Batch = Batch;
                    }


                    return true;
                }
                else
                {
                    //不存在对应工单号
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 是否继续叫料选择
        /// </summary>
        /// <param name="strLineNo">线别判断</param>
        /// <returns></returns>
        private bool ISMoreLineCallSelect(string strLineNo)
        {
            // Decides whether a call from line strLineNo may be queued. Most branches apply one
            // batch test to the first work order listed for that line: the call is allowed when
            // CurrentBatch < FinishBatch. In addition, a call from the line that owns the current
            // work order is refused while either line is metering. A line with no listed order
            // triggers one work order reload. Any exception gives false.
            bool isHandle;

            try
            {
                //线别是否有效
                isHandle = false;
                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)
                {
                    //是否本工单
                    if (CurrentWorkOrder.LineNo != null && (!string.IsNullOrEmpty(CurrentWorkOrder.LineNo)))
                    {
                        if (strLineNo != CurrentWorkOrder.LineNo)
                        {
                            // Example: CurrentBatch 2 with FinishBatch 4 is accepted; 4 with 4 is
                            // refused, as the order has no batches left.
                            if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch >=
                                listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                            {
                                //读取下工单
                                isHandle = false;
                            }
                            else
                            {
                                isHandle = true;
                            }
                        }
                        else
                        {
                            // A repeat call from the line that owns the current work order is
                            // refused while either metering light is on. Only between meterings
                            // can it request its next batch.
                            if (SystemClass.RealTimeValue.lightsNotify.AMetering || SystemClass.RealTimeValue.lightsNotify.BMetering)
                            {
                                //进行计量时进行工单讯号拒绝
                                isHandle = false;
                            }
                            else
                            {

                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch >=
                                    listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    //切换批次要求
                                    isHandle = false;
                                }
                                else
                                {
                                    //发送下批次讯号
                                    isHandle = true;
                                }
                            }

                        }
                    }
                    else
                    {
                        // No current work order: only the batch test decides.
                        if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch >=
                            listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                        {
                            //读取下工单
                            isHandle = false;
                        }
                        else
                        {
                            //可以发送下批次讯号
                            isHandle = true;
                        }
                    }
                }
                else
                {
                    //当前没有该线体

                    //确保有读到工单
                    OnGetWorkOrder(new string[] { strLineNo });

                    //点击后的确认是都存在
                    if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).Count() > 0)
                    {
                        if (CurrentWorkOrder.LineNo != null || CurrentWorkOrder.LineNo != "")
                        {
                            // After the reload, a call from a line equal to the current work
                            // order's line is refused; any other line goes through the batch test.
                            if (strLineNo != CurrentWorkOrder.LineNo)
                            {
                                if (listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().CurrentBatch >=
                                    listWorkOrders.Where(ln => ln.LineNo == strLineNo).FirstOrDefault().FinishBatch)
                                {
                                    //读取下工单
                                    isHandle = false;
                                }
                                else
                                {
                                    //可以发送下批次讯号
                                    isHandle = true;
                                }
                            }
                            else
                            {
                                //数据库中不存在正在进行中工单的线体信息
                                isHandle = false;//有一个隐患线体相同时会出现问题
                            }
                        }
                        else
                        {
                            isHandle = true;
                        }
                    }
                    else
                    {
                        //数据库中不存在对应的线体信息
                        isHandle = false;
                    }
                }

                return isHandle;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// 条件满足无末端限位讯号时，进行运数据数据排料
        /// </summary>
        private void RunningJudge()
        {
            // Starts the next batch for the line at the head of CallSelectQueue, provided no work
            // order is current, that line has an order with batches left and neither line is
            // metering. UpdateCurrentBatchFormula loads the batch. If it reports a change, the
            // line's call signal drops, a first batch also marks the order as state 2 and switches
            // the work order, and BatchStartMetering writes the metering flags.
            try
            {
                bool isHandle = false;
                //如果工单为空（首次进入判断）&& 末住讯号没有开启（工单已经发料且正在计量中,有排料报知输出时）
                if (CallSelectQueue.Count > 0
                    && (string.IsNullOrEmpty(CurrentWorkOrder.LineNo)))
                {
                    //存在工单未完成信息
                    foreach (WorkOrderModel itemWo in listWorkOrders.Where(ln => ln.LineNo == CallSelectQueue[0].LineNo))
                    {
                        // Any order of the head line with batches left is enough; CurrentBatch 1
                        // with FinishBatch 3 qualifies.
                        if (itemWo.CurrentBatch < itemWo.FinishBatch)
                        {
                            isHandle = true;
                        }
                    }
                }

                //是否AB线同时计量
                if (isHandle
                    && !SystemClass.RealTimeValue.lightsNotify.AMetering
                    && !SystemClass.RealTimeValue.lightsNotify.BMetering)
                {
                    if (CallSelectQueue.Count > 0)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            //需要进行工单切换
                            bool isChange = UpdateCurrentBatchFormula(CallSelectQueue[0].LineNo);

                            if (isChange)
                            {
                                #region 切换生产排料叫料状态

                                try
                                {
                                    // The work order number is recorded on the A or B production
                                    // notice, and that line's call-up signal is switched off now
                                    // that its formula is loaded.
                                    if (strLineNo.Length > 1)
                                    {
                                        if (CallSelectQueue[0].LineNo == strLineNo[0])
                                        {
                                            SystemClass.RealTimeValue.currentProductionNotifyA.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                            OnACallOFF();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.currentProductionNotifyB.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                                            OnBCallOFF();
                                        }
                                    }

                                    //切换工单(开始批次为1)
                                    if (CurrentWorkOrder.StartBatch == CurrentWorkOrder.CurrentBatch)
                                    {
                                        // Only when CurrentBatch equals StartBatch, the first
                                        // batch of the order, is the order marked state 2 and the
                                        // work order switched. A database failure is logged under
                                        // the Database type, and BatchStartMetering still runs.
                                        bool bl = b_WorkOrder.UpdateWorkOrderState(new global::AutoScale.Model.WorkOrderModel() { OrderState = 2, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });

                                        //切换工单
                                        ExcuteWorkOrderChange();

                                        arrLog = new ArrayList();
                                        arrLog.Add(string.Format("更新工单{0}状态为2", CurrentWorkOrder.WorkOrderNo));
                                        Log.GetIns().WriteReadmeLog(arrLog);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Database);
                                }
                                #endregion

                                //一键计量
                                BatchStartMetering();
                            }
                        }
                    }
                }
                else
                {
                    // Reached whenever the head line cannot start, including while a work order is
                    // current or a line is metering. The ready signal only drops when the list is
                    // empty or every order has CurrentBatch at or above FinishBatch.
                    if (listWorkOrders.Count() < 1 ||
                        listWorkOrders.Where(ln => ln.FinishBatch > ln.CurrentBatch).Count() < 1)
                    {
                        //不满足条件时
                        OnSystemReadyOFF();
                    }
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex);
            }
        }

    }
}
