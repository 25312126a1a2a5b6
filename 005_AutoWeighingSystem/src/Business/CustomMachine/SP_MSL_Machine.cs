/*
 * Runs the discharge half of a weighing cycle for up to three scales by overriding hooks of
 * SP_ML_Machine. Formula types "1", "2" and "3" map to positions 0, 1 and 2 of
 * SystemSetting.ScaleType. A scale whose entry is "L" passes through extra middle-bucket states
 * (MiddleDischarge, MiddleChecking, MiddleDischargeComplete); any other scale finishes a section
 * at DischargeComplete. DischargeJudge picks the lowest unfinished section, MainSacleDischarge
 * starts it on each scale after a delay, and the completion callbacks move each section's
 * meteringState forward, record weights and ask ScaleDischargeCompleteJudge whether the step is
 * done. OnALLScaleDischargeComplete closes the batch and may start the next one; every hook shares
 * CurrentWorkOrder's section states and the PLC light flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using Common;
using WorkOrderModel = AutoWeighingSystem.Business.CustomModel.WorkOrderModel;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// SP_MSL_Machine
    /// </summary>
    public class SP_MSL_Machine : SP_ML_Machine
    {
        /// <summary>
        /// Runs once for the type before first use, so every SP_MSL_Machine looks up its WPF
        /// default style under the CustomTemplate key rather than under its own type.
        /// </summary>
        static SP_MSL_Machine()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_MSL_Machine), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }

        #region 虚方法

        /// <summary>
        /// 磅秤称重结算通知
        /// </summary>
        protected override void OnScaleMeteringComplete(string ScaleType)
        {
            // Called when a scale finishes metering. For an "L" scale the discharge flag is
            // written at once, unless a section of that scale's formula is still in
            // MiddleDischarge; in that case the method only logs and waits.
            // OnScaleMiddleDischargeComplete calls back into this method after the middle bucket
            // empties. Any other scale type goes to the base class's
            // MeteringCompleteDischargeJudge. Exceptions are logged and not rethrown.
            try
            {
                // Types "1", "2" and "3" give setting index 0, 1 and 2. Any other value keeps
                // index 0, so it is judged by the first scale's setting entry.
                int si = 0;
                switch (ScaleType)
                {
                    case "1":
                        si = 0;
                        break;
                    case "2":
                        si = 1;
                        break;
                    case "3":
                        si = 2;
                        break;
                }
                //判断是否包含该磅秤
                if (SystemClass.SystemSetting.ScaleType.Count() > si)
                {
                    //判断磅秤类型
                    if (SystemClass.SystemSetting.ScaleType[si].ToString().ToUpper() == "L")
                    {
                        // The formula is matched on the raw ScaleType string. If no formula
                        // matches, this call does nothing further.
                        var ScaleFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                        if (ScaleFormula != null)
                        {
                            // Only whether some section is in MiddleDischarge matters here, not
                            // which section it is. If one is, the flag is held back so the scale
                            // does not discharge while its middle bucket is still busy.
                            var sectionItem = ScaleFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge).FirstOrDefault();
                            if (sectionItem != null)
                            {
                                //如果包含中间桶排料，并且中间桶有料，则等待中间桶下料。
                                var li = new ArrayList();
                                li.Add(ScaleType + "中间桶有料,磅秤等待下料");
                                Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, ScaleType);
                            }
                            else
                            {
                                //如果不包含中间桶排料，直接执行排料。
                                switch (ScaleType)
                                {
                                    case "1":
                                        var li1 = new ArrayList();
                                        li1.Add("多段主磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(li1, Log.LogType.WeighingReadme, ScaleType);
                                        // Writing "0" through DischargeFlag is the same signal
                                        // MainSacleDischarge sends to non-"L" scales. The three
                                        // cases differ only in which scale object receives it and
                                        // in the log text.
                                        HostScale.DischargeFlag("0");
                                        break;
                                    case "2":
                                        var li2 = new ArrayList();
                                        li2.Add("多段副磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(li2, Log.LogType.WeighingReadme, ScaleType);
                                        DeputyScale.DischargeFlag("0");
                                        break;
                                    case "3":
                                        var li3 = new ArrayList();
                                        li3.Add("多段液磅开始通知PLC排料旗标");
                                        Log.GetIns().WriteReadmeLog(li3, Log.LogType.WeighingReadme, ScaleType);
                                        LiquidScale.DischargeFlag("0");
                                        break;
                                }
                            }
                        }
                        else
                        {
                            //没有找到对应此磅秤的配方，暂时不处理
                        }
                    }
                    else
                    {
                        // A scale whose entry is not "L" skips the middle-bucket check and the
                        // formula lookup altogether.
                        base.MeteringCompleteDischargeJudge();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the caller always sees a normal return. One
                // source is a matched formula whose listSectionFormulas is null.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 详细的排料步骤，需要在此方法进行处理
        /// </summary>
        /// <param name="Step"></param>
        protected override void MainSacleDischarge(int Step)
        {
            // Starts one discharge step. ADischargeReady is switched off and FeedingSelectQueue is
            // emptied. Then each AutoDischarge formula that has a section numbered Step gets its
            // own BackgroundWorker; scales without such a section stay idle for this step. The
            // method does not wait for the workers, so OnADischargeON at the end runs before any
            // worker's delay has passed.
            try
            {
                //生产允许信号OFF
                if (SystemClass.RealTimeValue.lightsNotify.ADischargeReady)
                {
                    // The ready light is switched only if it is currently on, so
                    // OnADischargeReadyOFF is not called while the light is already off.
                    OnADischargeReadyOFF();
                }

                //清空当前选择出料口队列以备后续工艺赋值
                FeedingSelectQueue.Clear();

                // Only AutoDischarge formulas take part, and formulas with a null section list are
                // skipped.
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    if (itemSfm.listSectionFormulas != null)
                    {
                        // If several sections share the number Step, only the first one drives
                        // this scale.
                        SectionFormulaModel itemSf = itemSfm.listSectionFormulas.Where(sec => sec.Section == Step).FirstOrDefault();
                        if (itemSf != null)
                        {
                            switch (itemSfm.FormulaType)
                            {
                                case "1":  //主磅
                                    // Each scale gets a separate worker, so the scales' Interval
                                    // delays run in parallel rather than one after another.
                                    using (System.ComponentModel.BackgroundWorker b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            // Interval is in seconds. For example, Interval 3
                                            // blocks this worker thread for 3000 ms before the PLC
                                            // is signalled, and 0 signals without a delay.
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);   //排料间隔时间
                                            //通知PLC排料
                                            var li = new ArrayList();
                                            // With no settings entry at position 0, nothing is
                                            // sent to the scale and an empty list is logged.
                                            if (SystemClass.SystemSetting.ScaleType.Count() > 0)
                                            {
                                                // An "L" scale is started through
                                                // MiddleDischargeStartRun. Any other scale gets its
                                                // discharge flag, but only while
                                                // HostRealTimeValue.isMiddleDischarge is false;
                                                // while that flag is set, nothing is written.
                                                if (SystemClass.SystemSetting.ScaleType[0].ToString().ToUpper() == "L")
                                                {
                                                    li.Add("单段排料，液体中间桶启动");
                                                    HostScale.MiddleDischargeStartRun();
                                                }
                                                else
                                                {
                                                    if (!SystemClass.RealTimeValue.HostRealTimeValue.isMiddleDischarge)
                                                    {
                                                        li.Add("主磅排料启动,开始写入排料旗标");
                                                        HostScale.DischargeFlag("0");
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, "1");
                                            args.Result = 0;
                                        };

                                        // DoWork has no try/catch of its own, so any exception it
                                        // throws reaches this handler through args.Error. The
                                        // handler logs it as a system error and then disposes the
                                        // worker.
                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SystemError);
                                            }
                                            b.Dispose();
                                        };

                                        b.RunWorkerAsync();//运行backgroundWorker组件 
                                    }
                                    break;
                                case "2":  //副磅
                                    // Same sequence as the main scale, but with setting index 1,
                                    // DeputyScale and DeputyRealTimeValue, and log entries filed
                                    // under "2".
                                    using (System.ComponentModel.BackgroundWorker b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);   //排料间隔时间
                                            //通知PLC排料
                                            var li = new ArrayList();
                                            if (SystemClass.SystemSetting.ScaleType.Count() > 1)
                                            {
                                                if (SystemClass.SystemSetting.ScaleType[1].ToString().ToUpper() == "L")
                                                {
                                                    li.Add("单段排料，液体中间桶启动");
                                                    DeputyScale.MiddleDischargeStartRun();
                                                }
                                                else
                                                {
                                                    if (!SystemClass.RealTimeValue.DeputyRealTimeValue.isMiddleDischarge)
                                                    {
                                                        li.Add("副磅排料启动,开始写入排料旗标");
                                                        DeputyScale.DischargeFlag("0");
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, "2");
                                            args.Result = 0;
                                        };

                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SystemError);
                                            }
                                            b.Dispose();
                                        };

                                        b.RunWorkerAsync();//运行backgroundWorker组件 
                                    }
                                    break;
                                case "3":  //液磅
                                    // Same sequence for the liquid scale, with setting index 2,
                                    // LiquidScale and LiquidRealTimeValue, and log entries filed
                                    // under "3".
                                    using (System.ComponentModel.BackgroundWorker b = new System.ComponentModel.BackgroundWorker())
                                    {
                                        b.DoWork += (send, args) =>
                                        {
                                            System.Threading.Thread.Sleep(itemSf.Interval * 1000);   //排料间隔时间
                                            //通知PLC排料
                                            var li = new ArrayList();
                                            if (SystemClass.SystemSetting.ScaleType.Count() > 2)
                                            {
                                                if (SystemClass.SystemSetting.ScaleType[2].ToString().ToUpper() == "L")
                                                {
                                                    li.Add("单段排料，液体中间桶启动");
                                                    LiquidScale.MiddleDischargeStartRun();
                                                }
                                                else
                                                {
                                                    if (!SystemClass.RealTimeValue.LiquidRealTimeValue.isMiddleDischarge)
                                                    {
                                                        li.Add("液磅排料启动,开始写入排料旗标");
                                                        LiquidScale.DischargeFlag("0");
                                                    }
                                                }
                                            }
                                            Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, "3");
                                            args.Result = 0;
                                        };

                                        b.RunWorkerCompleted += (send, args) =>
                                        {
                                            if (args.Error != null)
                                            {
                                                Log.GetIns().WriteErrorLog(args.Error, Log.LogType.SystemError);
                                            }
                                            b.Dispose();
                                        };

                                        b.RunWorkerAsync();//运行backgroundWorker组件 
                                    }
                                    break;
                            }
                        }
                    }
                }
                //生产允许信号ON
                //排料以后，成功动作信号需要动作。
                if (!SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    // The production signal comes back on as soon as the workers are queued. The
                    // guard on the current light state keeps OnADischargeON from being called
                    // while the light is already on.
                    OnADischargeON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 排料步骤执行前检查（返回true 执行排料  返回false 不执行排料）
        /// </summary>
        /// <param name="Step">排料步骤编号</param>
        /// <returns></returns>
        protected override bool DischargeJudge(out int Step)
        {
            // Decides whether the next step may discharge. The first pass finds mSection, the
            // lowest section number still unfinished across all configured AutoDischarge formulas.
            // "Unfinished" means not MiddleDischargeComplete for an "L" scale and not
            // DischargeComplete otherwise. The second pass returns false if any formula's section
            // numbered mSection is not yet in its ready state: MiddleDischarge for "L", Discharge
            // otherwise. Step is set to mSection on every exit.
            bool si = true;
            // mSection stays 0 when no unfinished section exists, and the check after both passes
            // turns 0 into false. As a result, a section numbered 0 can never be passed by this
            // judge.
            int mSection = 0;
            try
            {
                //获取当前最小未完成的步骤工艺数字
                var tof = true;
                // tof stays true until the first unfinished section is found. It separates the
                // first minimum from later comparisons and also tells the second pass whether any
                // work remains.
                foreach (var itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    int bsi = 0;
                    switch (itemSfm.FormulaType)
                    {
                        case "1":
                            bsi = 0;
                            break;
                        case "2":
                            bsi = 1;
                            break;
                        case "3":
                            bsi = 2;
                            break;
                    }
                    //判断是否包含该磅秤
                    if (SystemClass.SystemSetting.ScaleType.Count() > bsi)
                    {
                        //判断磅秤类型
                        if (SystemClass.SystemSetting.ScaleType[bsi].ToString().ToUpper() == "L")
                        {
                            if (itemSfm.listSectionFormulas != null)
                            {
                                // The first formula with unfinished sections sets mSection. A
                                // formula with none leaves tof true, so a later formula can still
                                // set it.
                                if (tof)
                                {
                                    var lists = (from sms in itemSfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.MiddleDischargeComplete select sms).ToList();
                                    if (lists.Count > 0)
                                    {
                                        mSection = lists.Min(s => s.Section);
                                        tof = false;
                                    }
                                }
                                else
                                {
                                    var lists = (from sms in itemSfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.MiddleDischargeComplete select sms).ToList();
                                    if (lists.Count > 0)
                                    {
                                        int i = lists.Min(s => s.Section);
                                        // Later formulas can only lower mSection. A scale that is
                                        // behind therefore holds every other scale at its own
                                        // earlier step.
                                        if (i < mSection)
                                        {
                                            mSection = i;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (itemSfm.listSectionFormulas != null)
                            {
                                if (tof)
                                {
                                    // This non-"L" branch matches the "L" branch above, except
                                    // that DischargeComplete marks a finished section.
                                    var lists = (from sms in itemSfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.DischargeComplete select sms).ToList();
                                    if (lists.Count > 0)
                                    {
                                        mSection = lists.Min(s => s.Section);
                                        tof = false;
                                    }
                                }
                                else
                                {
                                    var lists = (from sms in itemSfm.listSectionFormulas where sms.meteringState != MeteringStateEnum.DischargeComplete select sms).ToList();
                                    if (lists.Count > 0)
                                    {
                                        int i = lists.Min(s => s.Section);
                                        if (i < mSection)
                                        {
                                            mSection = i;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                //排料步骤未全部完成时进入
                if (!tof)
                {
                    // Example: the main scale (not "L") has section 1 DischargeComplete and
                    // section 2 Discharge. The liquid scale ("L") has section 1
                    // MiddleDischargeComplete and section 2 MiddleDischarge. Both unfinished
                    // minima are 2, so mSection is 2. This pass finds both sections in their ready
                    // states and the method returns true with Step 2.
                    foreach (var itemSfm in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                    {
                        int bsi = 0;
                        switch (itemSfm.FormulaType)
                        {
                            case "1":
                                bsi = 0;
                                break;
                            case "2":
                                bsi = 1;
                                break;
                            case "3":
                                bsi = 2;
                                break;
                        }
                        //判断是否包含该磅秤
                        if (SystemClass.SystemSetting.ScaleType.Count() > bsi)
                        {
                            //判断磅秤类型
                            if (SystemClass.SystemSetting.ScaleType[bsi].ToString().ToUpper() == "L")
                            {
                                if (itemSfm.listSectionFormulas != null)
                                {
                                    // Only the first section numbered mSection is checked for each
                                    // formula. A formula with no such section does not block the
                                    // step.
                                    var itemSf = itemSfm.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                                    if (itemSf != null)
                                    {
                                        // An "L" scale is ready only in MiddleDischarge. Any other
                                        // state, including MiddleChecking after its own discharge,
                                        // makes the whole result false.
                                        if (itemSf.meteringState != MeteringStateEnum.MiddleDischarge)
                                        {
                                            si = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (itemSfm.listSectionFormulas != null)
                                {
                                    var itemSf = itemSfm.listSectionFormulas.Where(sec => sec.Section == mSection).FirstOrDefault();
                                    if (itemSf != null)
                                    {
                                        // A non-"L" scale is ready only in Discharge. Any earlier
                                        // state at mSection blocks every scale.
                                        if (itemSf.meteringState != MeteringStateEnum.Discharge)
                                        {
                                            si = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Covers a work order whose sections are all finished, one with no configured
                // AutoDischarge formulas, and a lowest unfinished section numbered 0.
                if (mSection == 0)
                {
                    si = false;
                }
                Step = mSection;
                return si;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
                // After an exception, the mSection computed so far is still returned through Step,
                // but the result is false.
                Step = mSection;
                return false;
            }
        }

        /// <summary>
        /// 磅秤排料步骤结算通知
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleDischargeComplete(string ScaleType)
        {
            // Handles a scale's report that it finished discharging. The first section in
            // Discharge moves on, to MiddleChecking for an "L" scale or DischargeComplete
            // otherwise, and its weighed details are stored. An "L" scale then starts its check
            // weighing, while any other scale goes to ScaleDischargeCompleteJudge. Finally
            // ScaleDischargeCompleteNextMetering runs on every path that does not throw, even when
            // no formula or section was found.
            try
            {
                try
                {
                    // Same type-to-index mapping as OnScaleMeteringComplete, so an unknown
                    // ScaleType is judged by setting index 0.
                    int si = 0;
                    switch (ScaleType)
                    {
                        case "1":
                            si = 0;
                            break;
                        case "2":
                            si = 1;
                            break;
                        case "3":
                            si = 2;
                            break;
                    }
                    //获取对应磅秤类型
                    var ScaleFormua = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                    if (ScaleFormua != null)
                    {
                        //获取对应磅秤排料状态的工序
                        var sectionItem = ScaleFormua.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                        // With no section in Discharge, no state changes and no records are
                        // written. The check weighing or the step judge further down still runs.
                        if (sectionItem != null)
                        {
                            var li = new ArrayList();
                            li.Add("单段排料完成");
                            Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, ScaleType);
                            // If the scale has no settings entry, the section keeps its Discharge
                            // state, but its weighing records are still written below.
                            if (SystemClass.SystemSetting.ScaleType.Count() > si)
                            {
                                if (SystemClass.SystemSetting.ScaleType[si].ToString().ToUpper() == "L")
                                {
                                    // Neither DischargeJudge nor ScaleDischargeCompleteJudge
                                    // treats MiddleChecking as finished.
                                    // OnScaleMiddleDischargeComplete sets MiddleDischargeComplete
                                    // only for sections in MiddleDischarge or
                                    // MoreSectionDischargeWait.
                                    sectionItem.meteringState = MeteringStateEnum.MiddleChecking;
                                }
                                else
                                {
                                    sectionItem.meteringState = MeteringStateEnum.DischargeComplete;
                                }
                            }
                            //添加称重记录
                            var aws_WeighingRecords = new List<WeighingRecordModel>();
                            foreach (var itemDetail in sectionItem.listFormulaDetails)
                            {
                                // Details with an ActualValue of 0 or less produce no record. For
                                // example, details weighing 5.2, 0 and 1.8 give two records.
                                if (itemDetail.ActualValue > 0)
                                {
                                    var aws_WeighingRecord = new WeighingRecordModel();
                                    aws_WeighingRecord.WorkOrderNo = itemDetail.WorkOrderNo;
                                    aws_WeighingRecord.WeighingValue = itemDetail.ActualValue;
                                    // AreaNo is stored one higher than the detail's value, so a
                                    // detail with AreaNo 0 is recorded as area 1.
                                    aws_WeighingRecord.AreaNo = itemDetail.AreaNo + 1;
                                    aws_WeighingRecord.Batch = CurrentWorkOrder.CurrentBatch;
                                    aws_WeighingRecord.BucketNo = itemDetail.BarrelNo;
                                    aws_WeighingRecord.ChannelNo = itemDetail.ConduitNoSort;
                                    aws_WeighingRecord.MaterialNo = itemDetail.MaterialNo;
                                    aws_WeighingRecord.ScaleNo = ScaleType;
                                    aws_WeighingRecord.StepNo = sectionItem.Section;
                                    aws_WeighingRecord.StartTime = itemDetail.StartTime;
                                    aws_WeighingRecord.HighSpeedTime = itemDetail.HighSpeedTime;
                                    aws_WeighingRecord.LowSpeedTime = itemDetail.LowSpeedTime;
                                    aws_WeighingRecords.Add(aws_WeighingRecord);
                                }
                            }
                            // All records for the section go in a single call, and an empty list
                            // is still passed when no detail had weight.
                            AddWeighingRecord(aws_WeighingRecords);
                        }
                        else
                        {
                            //没有找到相应的工序
                        }
                    }
                    else
                    {
                        //没有找到相应的磅秤
                    }
                    // This message is logged whether or not a section was found. The scale-type
                    // branch and the final call to ScaleDischargeCompleteNextMetering, which
                    // starts the other scale's metering, then run in either case.
                    var li11 = new ArrayList();
                    li11.Add("排料讯号执行完成");
                    Log.GetIns().WriteReadmeLog(li11, Log.LogType.WeighingReadme, ScaleType);
                    if (SystemClass.SystemSetting.ScaleType.Count() > si)
                    {
                        if (SystemClass.SystemSetting.ScaleType[si].ToString().ToUpper() == "L")
                        {
                            try
                            {
                                switch (ScaleType)
                                {
                                    case "1":
                                        var li1 = new ArrayList();
                                        li1.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                                        Log.GetIns().WriteReadmeLog(li1, Log.LogType.WeighingReadme, ScaleType);
                                        // On the "L" path, the step is not judged here. Only the
                                        // scale's CheckWeighing is started, and each case differs
                                        // only in which scale object and log text it uses.
                                        HostScale.CheckWeighing();
                                        break;
                                    case "2":
                                        var li2 = new ArrayList();
                                        li2.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                                        Log.GetIns().WriteReadmeLog(li2, Log.LogType.WeighingReadme, ScaleType);
                                        DeputyScale.CheckWeighing();
                                        break;
                                    case "3":
                                        var li3 = new ArrayList();
                                        li3.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                                        Log.GetIns().WriteReadmeLog(li3, Log.LogType.WeighingReadme, ScaleType);
                                        LiquidScale.CheckWeighing();
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
                            }
                        }
                        else
                        {
                            // A non-"L" section is already DischargeComplete at this point, so the
                            // judge can see the step finished at once.
                            ScaleDischargeCompleteJudge(ScaleType);
                        }
                    }
                    //通知另一磅秤称重
                    ScaleDischargeCompleteNextMetering(ScaleType);
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 磅秤排料校磅完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleCheckComplete(string ScaleType)
        {
            // After a scale's check weighing, control goes straight to the base class's
            // MeteringCompleteDischargeJudge. ScaleType is not used.
            try
            {
                base.MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 磅秤中间桶排料步骤结算通知
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            // Runs when a scale's middle bucket has emptied. It closes the waiting section, then
            // re-enters OnScaleMeteringComplete if a section of the same scale is waiting in
            // Discharge. Last, it asks ScaleDischargeCompleteJudge whether the whole step is
            // finished.
            try
            {
                var ScaleFormua = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (ScaleFormua != null)
                {
                    // A section can be closed from either MiddleDischarge or
                    // MoreSectionDischargeWait, and only the first match is changed.
                    var sectionItem = ScaleFormua.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait).FirstOrDefault();
                    if (sectionItem != null)
                    {
                        // The state is set before OnScaleMeteringComplete is called below. Without
                        // this order, that method's MiddleDischarge check would still see this
                        // section and keep the scale waiting on itself.
                        sectionItem.meteringState = MeteringStateEnum.MiddleDischargeComplete;
                        var li = new ArrayList();
                        li.Add("液磅中间桶排料完成");
                        Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, ScaleType);
                    }
                }
                // The same lookup is repeated and yields the same formula as above.
                var ScaleFormua1 = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                if (ScaleFormua1 != null)
                {
                    // With the middle-bucket section now closed, re-running
                    // OnScaleMeteringComplete lets an "L" scale whose section is in Discharge
                    // write its discharge flag.
                    var sectionItem = ScaleFormua1.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                    if (sectionItem != null)
                    {
                        var li = new ArrayList();
                        li.Add("中间桶排料完成,磅秤有料等待下料，启动磅秤向中间桶排料");
                        Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme, ScaleType);
                        OnScaleMeteringComplete(ScaleType);
                    }
                }
                // Called even when no section was closed, so a repeated notification re-runs the
                // step judgement.
                ScaleDischargeCompleteJudge(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 判断单个秤是否排料完成（单段）
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void ScaleDischargeCompleteJudge(string ScaleType)
        {
            // ScaleType is not consulted here. The step AutoScaleStep is judged across every
            // configured AutoDischarge formula, and OnDischargeCompleteRun is called only when
            // none of them has an unfinished section at that step.
            try
            {
                // b stays true unless a configured scale has an unfinished section at
                // AutoScaleStep. The loop stops at the first such section.
                bool b = true;
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    int si = 0;
                    switch (itemSfm.FormulaType)
                    {
                        case "1":
                            si = 0;
                            break;
                        case "2":
                            si = 1;
                            break;
                        case "3":
                            si = 2;
                            break;
                    }
                    //判断是否包含该磅秤
                    if (SystemClass.SystemSetting.ScaleType.Count() > si)
                    {
                        //判断磅秤类型
                        if (SystemClass.SystemSetting.ScaleType[si].ToString().ToUpper() == "L")
                        {
                            // Formulas with no section at AutoScaleStep, and scales missing from
                            // the settings, count as finished. For example, if only the main scale
                            // has a section 2 and it is DischargeComplete, step 2 is complete.
                            if (itemSfm.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                b = false;
                                break;
                            }
                        }
                        else
                        {
                            if (itemSfm.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                b = false;
                                break;
                            }
                        }
                    }
                }
                if (b)
                {
                    var li = new ArrayList();
                    li.Add("一段排料完成");
                    li.Add("执行排料完成交握讯号");
                    Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme);
                    // Both log lines are written in one entry without a scale number before the
                    // handshake starts.
                    OnDischargeCompleteRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 本地所有排料步骤完成（单段）
        /// </summary>
        protected override void OnDischargeComplete()
        {
            try
            {
                // The step's local handshake is done, so handling passes directly to
                // OnALLScaleDischargeComplete.
                var li = new ArrayList();
                li.Add("本地排料完成交握讯号完成，执行下一个工艺");
                Log.GetIns().WriteReadmeLog(li, Log.LogType.WeighingReadme);
                OnALLScaleDischargeComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }

        /// <summary>
        /// 磅秤全部排料步骤结算通知
        /// </summary>
        protected override void OnALLScaleDischargeComplete()
        {
            // Decides whether the whole batch is finished. If every section of every configured
            // AutoDischarge formula is finished, it writes a completion record with the summed
            // weight, stores the finished batch and advances the process state. While FinishBatch
            // exceeds CurrentBatch, it also loads and starts the next batch. Otherwise it only
            // advances the process state. In both cases the ADischarge light is cleared and
            // metering is judged again.
            try
            {
                //获取单批次重量
                decimal dmc;
                // dmc sums ActualValue over every detail of every section of the finished
                // formulas. For example, main-scale details of 12.5 and 7.5 plus a liquid detail
                // of 4.0 give a BatchWeight of 24.0.
                dmc = 0.00M;
                // A single unfinished section breaks the loop and leaves dmc partial, but dmc is
                // used only when isComplete stays true.
                bool isComplete = true;
                foreach (ScaleFormulaModel itemSfm in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge))
                {
                    int si = 0;
                    switch (itemSfm.FormulaType)
                    {
                        case "1":
                            si = 0;
                            break;
                        case "2":
                            si = 1;
                            break;
                        case "3":
                            si = 2;
                            break;
                    }
                    //判断是否包含该磅秤
                    if (SystemClass.SystemSetting.ScaleType.Count() > si)
                    {
                        //判断磅秤类型
                        if (SystemClass.SystemSetting.ScaleType[si].ToString().ToUpper() == "L")
                        {
                            // Unlike ScaleDischargeCompleteJudge, this covers all sections and not
                            // only AutoScaleStep. Every section of an "L" scale must be
                            // MiddleDischargeComplete, and every section of any other scale
                            // DischargeComplete.
                            if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                isComplete = false;
                                break;
                            }
                            foreach (var sectionFormulaItem in itemSfm.listSectionFormulas)
                            {
                                // The sum over an empty details list is 0, so a section without
                                // details adds nothing.
                                dmc += (from av in sectionFormulaItem.listFormulaDetails select av).Sum(av => av.ActualValue);
                            }
                        }
                        else
                        {
                            if (itemSfm.listSectionFormulas.Where(sms => sms.meteringState != MeteringStateEnum.DischargeComplete).Count() > 0)
                            {
                                isComplete = false;
                                break;
                            }
                            foreach (var sectionFormulaItem in itemSfm.listSectionFormulas)
                            {
                                dmc += (from av in sectionFormulaItem.listFormulaDetails select av).Sum(av => av.ActualValue);
                            }
                        }
                    }
                }
                if (isComplete)
                {
                    WorkOrderCompletionModel aws_WorkOrderCompletion = new WorkOrderCompletionModel();
                    aws_WorkOrderCompletion.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                    aws_WorkOrderCompletion.Batch = CurrentWorkOrder.CurrentBatch;
                    aws_WorkOrderCompletion.BatchWeight = dmc;
                    AddWorkOrderCompletion(aws_WorkOrderCompletion);

                    // listWorkOrders[0] is the order whose progress is stored. With an empty list,
                    // no finished batch is written and no next batch can be loaded.
                    if (listWorkOrders.Count > 0)
                    {
                        try
                        {
                            // A database error here is logged as an SQLException and execution
                            // continues. listWorkOrders[0].CurrentBatch and the next-batch logic
                            // are still applied after a failed update.
                            bool b = b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel
                            {
                                FinishBatchNum = CurrentWorkOrder.CurrentBatch,
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo
                            });
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.SQLException);
                        }
                        listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    }

                    // On this path the process state is advanced before any next batch is loaded.
                    OnUpdateProcessStateAndNextProcess();
                    //添加判断完批循环此功能
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        // Example: with FinishBatch 5 and CurrentBatch 3,
                        // UpdateCurrentBatchFormula is called for the line of listWorkOrders[0].
                        // With CurrentBatch 5, no further batch is started.
                        if (listWorkOrders.Count > 0)
                        {
                            // Only a true result notifies the LED and calls BatchStartMetering. A
                            // false result starts no new batch.
                            bool b = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (b)
                            {
                                //通知LED批次开始
                                OnLed_ProBatchUpt();
                                //继续写入称重工序
                                BatchStartMetering();
                            }
                            else
                            {
                                //没有找到下一批
                            }
                        }
                        else
                        {
                            //有生产，为什么没有工艺
                        }
                    }
                }
                else
                {
                    // Sections remain unfinished, so only the process state is advanced and no
                    // completion record is written.
                    OnUpdateProcessStateAndNextProcess();
                }
                // In both branches the ADischarge light turned on in MainSacleDischarge is cleared
                // here. After that, MeteringCompleteDischargeJudge runs so the scales can meter
                // again.
                if (SystemClass.RealTimeValue.lightsNotify.ADischarge)
                {
                    OnADischargeOFF();
                }
                //磅秤排料完成以后通知磅秤称重
                MeteringCompleteDischargeJudge();
            }
            catch (Exception ex)
            {
                // Any exception is only logged. If it is thrown before the light is cleared,
                // ADischarge stays on and metering is not judged again in this call.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemError);
            }
        }
        #endregion
    }
}
