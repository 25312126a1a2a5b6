/*
 * Drives one weighing station through a batch cycle on top of the CustomTemplate base, and most of
 * its hooks pass straight to that base. The station has up to three scales (host, deputy and
 * liquid), chosen by FormulaType "1", "2" and "3". When the PLC starts running, the first work
 * order's current batch formula is loaded, and BatchStartMetering raises the metering flag on
 * every scale that still has a formula to download. Discharging the middle buckets needs two
 * things: every auto-discharge scale's first section formula must be in the Discharge state, and
 * FeedingSelectQueue must hold an entry from a call on side A. Whichever of
 * ON_ScaleMeteringComplete and ON_CallA arrives second runs MeteringCompleteDischargeJudge, which
 * starts the timed discharges. When every scale reports DischargeComplete, the batch weight is
 * recorded and the queue is cleared, then either the next batch starts or the work order's state
 * is updated and SystemResetOFF is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using AutoScale.Model;
using AutoScale.BLL;
using AutoScale.Model.AWS;
using AutoScale.Model.CWS;
using AutoWeighingSystem.Business;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using RealTimeValue = AutoWeighingSystem.Business.Common.SystemClass.RealTimeValue;
using System.Threading;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// The station logic sits in the call-A, metering-complete and discharge-complete hooks. The
    /// B-side hooks and the data accessors only call the base implementation.
    /// </summary>
    public class MasterSingle : CustomTemplate
    {

        /// <summary>
        /// Shared list for the log lines written by ALLScaleDischargeComplete and
        /// BatchStartMetering; each use replaces it with a new ArrayList before writing. The
        /// background discharge workers declare their own local list instead, so they never touch
        /// this field.
        /// </summary>
        ArrayList arrLog = null;
        ScaleGroupParam RubberScaleParam = null;
        RubberStation rubberScale = null;
        List<SectionFormula> listRubberSectionFormulaModels;
        static MasterSingle()
        {
            // Points the default style key at CustomTemplate, so WPF applies the base class's
            // style and template to this control instead of looking for one keyed to MasterSingle.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MasterSingle), new FrameworkPropertyMetadata(typeof(CustomTemplate)));
        }
        /// <summary>
        /// 定义儿子节点控件
        /// </summary>
        /// <param name="deviceService"></param>
        protected override void ON_ChildConstructors(DeviceService.Device.DeviceService deviceService, List<SectionFormula> listRubberSectionFormulaModels)
        {
            // Passes the device service and section formulas through unchanged; no child setup is
            // added here.
            base.ON_ChildConstructors(deviceService, listRubberSectionFormulaModels);
        }
        /// <summary>
        /// PLC开始运转命令
        /// </summary>
        protected override void ON_PLCRunning()
        {
            // The base handler runs first, so whatever state it sets is in place before the work
            // order checks below.
            base.ON_PLCRunning();
            // With no work order loaded there is nothing to meter, so the else branch only
            // switches the ready signal off.
            if (listWorkOrders.Count > 0)
            {
                // Only the first work order is used. Its LineNo selects which batch formula is
                // loaded into CurrentWorkOrder for metering.
                bool isUpdateCurrentBatchFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                if (isUpdateCurrentBatchFormula)//更新配料单详细成功
                {
                    // A failure to mark the order as producing is only written to the SQL
                    // exception log. Metering still starts, so the stored order state can lag
                    // behind the machine.
                    try
                    {
                        //定制功能需求--更改工单状态为--生产
                        ON_UpdateWorkOrderState(new WorkOrderModel() { OrderState = (int)EnumConstant.WorkOrderState.Producting, WorkOrderNo = listWorkOrders[0].WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteSQLExceptionLog);
                    }
                    // BatchStartMetering sits outside the try block, so an exception from it
                    // reaches this method's caller. RUNNING is set only after the metering flags
                    // have been written.
                    BatchStartMetering();
                    MState = Business.PropertyUI.RunningState.RUNNING;
                }
                else
                {
                    // If the formula could not be loaded, the station returns to IDLE and drops
                    // the ready signal rather than starting without a recipe.
                    MState = Business.PropertyUI.RunningState.IDLE;
                    ON_SystemReadyOFF();
                }
            }
            else
            {
                ON_SystemReadyOFF();
            }
        }
        /// <summary>
        /// A呼口OFF
        /// </summary>
        protected override void ON_ACallOFF()
        {
            base.ON_ACallOFF();
        }
        /// <summary>
        /// A呼口ON
        /// </summary>
        protected override void ON_ACallON()
        {
            base.ON_ACallON();
        }
        /// <summary>
        /// A排料OFF
        /// </summary>
        protected override void ON_ADischargeOFF()
        {
            // Called from ON_ScaleDischargeComplete once all scales have emptied and the A
            // discharge light is on; it adds nothing to the base behaviour.
            base.ON_ADischargeOFF();
        }
        /// <summary>
        /// A排料ON
        /// </summary>
        protected override void ON_ADischargeON()
        {
            // Called from MeteringCompleteDischargeJudge after the timed discharges are started,
            // and only when the A discharge light is not already lit.
            base.ON_ADischargeON();
        }
        /// <summary>
        /// A排料完成OFF
        /// </summary>
        protected override void ON_ADischargeReadyOFF()
        {
            // Reached from ON_ScaleDischargeComplete at the end of a batch, when the A
            // discharge-ready light is still on.
            base.ON_ADischargeReadyOFF();
        }
        /// <summary>
        /// A排料完成ON
        /// </summary>
        protected override void ON_ADischargeReadyON()
        {
            // MeteringCompleteDischargeJudge calls this when all scales are ready to discharge but
            // no call A is queued, so the light shows that the station is waiting for a call.
            base.ON_ADischargeReadyON();
        }
        /// <summary>
        /// A计量OFF
        /// </summary>
        protected override void ON_AMeteringOFF()
        {
            base.ON_AMeteringOFF();
        }

        protected override void ON_AMeteringON()
        {
            // No extra handling for A metering on; the metering flags themselves are written in
            // BatchStartMetering.
            base.ON_AMeteringON();
        }
        #region  BInterface
        /// <summary>
        /// B呼口OFF
        /// </summary>
        protected override void ON_BCallOFF()
        {
            // The B-side hooks only forward to CustomTemplate, because this station's own
            // discharge logic reads and drives only the A-side lights.
            base.ON_BCallOFF();
        }
        /// <summary>
        /// B呼口ON
        /// </summary>
        protected override void ON_BCallON()
        {
            base.ON_BCallON();
        }
        /// <summary>
        /// B排料OFF
        /// </summary>
        protected override void ON_BDischargeOFF()
        {
            base.ON_BDischargeOFF();
        }
        /// <summary>
        /// B排料ON
        /// </summary>
        protected override void ON_BDischargeON()
        {
            base.ON_BDischargeON();
        }
        /// <summary>
        /// B排料完成OFF
        /// </summary>
        protected override void ON_BDischargeReadyOFF()
        {
            base.ON_BDischargeReadyOFF();
        }

        /// <summary>
        /// B排料完成ON
        /// </summary>
        protected override void ON_BDischargeReadyON()
        {
            base.ON_BDischargeReadyON();
        }
        /// <summary>
        /// B计量OFF
        /// </summary>
        protected override void ON_BMeteringOFF()
        {
            base.ON_BMeteringOFF();
        }
        /// <summary>
        /// B计量ON
        /// </summary>
        protected override void ON_BMeteringON()
        {
            base.ON_BMeteringON();
        }
        #endregion
        #region CallSelection
        /// <summary>
        /// 呼叫A
        /// </summary>
        protected override void ON_CallA()
        {
            // strLineNo comes from the base class and only its first entry is queued. An empty
            // array means no line is bound, so the call is ignored.
            if (strLineNo.Length > 0)
            {
                // A call is accepted only when every auto-discharge scale already holds its first
                // section formula in the Discharge state. Otherwise the call is dropped, not kept
                // for later.
                if (ISSectionFeedingSelect())
                {
                    // Duplicate calls for the same line are ignored, so FeedingSelectQueue holds
                    // each line number at most once until ALLScaleDischargeComplete clears it.
                    bool isAdd = FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]);
                    if (!isAdd)
                    {
                        FeedingSelectQueue.Add(new CallSelect { LineNo = strLineNo[0] });
                        // With the call queued and all scales ready, the discharge check runs at
                        // once. This is the path taken when the call arrives after weighing has
                        // finished.
                        MeteringCompleteDischargeJudge();
                    }
                }
            }
        }
        /// <summary>
        /// 呼叫B
        /// </summary>
        protected override void ON_CallB()
        {
            // Call B has no station-specific handling and goes straight to the base class.
            base.ON_CallB();
        }
        /// <summary>
        /// 校验是否已经完成区呼叫
        /// </summary>
        /// <returns></returns>
        private bool ISSectionFeedingSelect()
        {
            // Builds a map from FormulaType to discharge delay in seconds, using -1 for any scale
            // that is not ready. The result is true only when the map is non-empty and holds no
            // -1. For example, host in Discharge with Interval 2 and deputy still metering gives
            // {"1":2, "2":-1}, which returns false.
            bool Flag = false;
            try
            {
                Dictionary<string, int> dicDischarge = new Dictionary<string, int>();
                // Only scale formulas marked AutoDischarge take part. FormulaType values other
                // than "1", "2" and "3" fall through the switch and are ignored. If no formula
                // qualifies, the map stays empty and the method returns false.
                foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    switch (item.FormulaType)
                    {
                        case "1":
                            // Only the first section formula of each scale is checked, as the one
                            // currently being weighed. An empty list counts as not ready.
                            var itemHostSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemHostSectionFormula != null)
                            {
                                if (itemHostSectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    // The ContainsKey checks keep the first formula seen for each
                                    // FormulaType, so a second formula of the same type neither
                                    // replaces it nor throws on Add.
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        dicDischarge.Add("1", itemHostSectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        dicDischarge.Add("1", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("1"))
                                {
                                    dicDischarge.Add("1", -1);
                                }
                            }
                            break;
                        case "2":
                            var itemDeputySectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemDeputySectionFormula != null)
                            {
                                if (itemDeputySectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", itemDeputySectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("2"))
                                {
                                    dicDischarge.Add("2", -1);
                                }
                            }
                            break;
                        case "3":
                            var itemLiquidSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemLiquidSectionFormula != null)
                            {
                                if (itemLiquidSectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", itemLiquidSectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    //未完成称重，且如何各种料几个为-1，剔除
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("3"))
                                {
                                    dicDischarge.Add("3", -1);
                                }
                            }
                            break;
                    }
                }
                //保证区进料闭环产生，符合投料条件
                if (dicDischarge.Count > 0)
                {
                    // The stored Interval is the value tested for -1, so a ready section whose
                    // Interval is itself -1 is treated the same as one that is not ready.
                    if (dicDischarge.Values.Where(b => b == -1).Count() == 0)
                    {
                        Flag = true;
                    }
                }
                return Flag;
            }
            catch (Exception ex)
            {
                // Any exception, for instance when no current work order is loaded, is logged and
                // the call is refused.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteDataBaseLog);
                return false;
            }
        }
        #endregion
        /// <summary>
        /// 系统重置命令
        /// </summary>
        protected override void ON_Reset()
        {
            base.ON_Reset();
        }
        #region 排料相关
        /// <summary>
        ///秤称重完成
        /// </summary>
        protected override void ON_ScaleMeteringComplete(string ScaleType)
        {
            // Each scale's metering-complete event re-runs the discharge check. This is the path
            // taken when weighing finishes after call A was already queued.
            base.ON_ScaleMeteringComplete(ScaleType);
            MeteringCompleteDischargeJudge();
        }

        /// <summary>
        /// 称重完成判断排料
        /// </summary>
        private void MeteringCompleteDischargeJudge()
        {
            try
            {
                // Builds the same FormulaType-to-Interval map with the same -1 rule as
                // ISSectionFeedingSelect. A change to the readiness rule in one method has to be
                // made in the other, or calls and discharges will disagree.
                Dictionary<string, int> dicDischarge = new Dictionary<string, int>();
                foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    switch (item.FormulaType)
                    {
                        case "1":
                            var itemHostSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemHostSectionFormula != null)
                            {
                                if (itemHostSectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        dicDischarge.Add("1", itemHostSectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        dicDischarge.Add("1", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("1"))
                                {
                                    dicDischarge.Add("1", -1);
                                }
                            }
                            break;
                        case "2":
                            var itemDeputySectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemDeputySectionFormula != null)
                            {
                                if (itemDeputySectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", itemDeputySectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("2"))
                                {
                                    dicDischarge.Add("2", -1);
                                }
                            }
                            break;
                        case "3":
                            var itemLiquidSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemLiquidSectionFormula != null)
                            {
                                if (itemLiquidSectionFormula.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", itemLiquidSectionFormula.Interval);
                                    }
                                }
                                else
                                {
                                    //未完成称重，且如何各种料几个为-1，剔除
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", -1);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicDischarge.ContainsKey("3"))
                                {
                                    dicDischarge.Add("3", -1);
                                }
                            }
                            break;
                    }
                }
                //保证区进料闭环产生，符合投料条件
                if (dicDischarge.Count > 0)
                {
                    // Nothing happens until every auto-discharge scale is in Discharge. The last
                    // scale to finish weighing is the one whose event passes this test.
                    if (dicDischarge.Values.Where(b => b == -1).Count() == 0)
                    {
                        // With a queued call the middle buckets are released. Without one, only
                        // the discharge-ready light is lit, and the discharge waits for ON_CallA
                        // to run this method again.
                        if (FeedingSelectQueue.Count > 0)
                        {
                            // One background worker per ready scale lets each scale wait its own
                            // delay without blocking the caller or the other scales.
                            foreach (var itemSacleDischarge in dicDischarge.Keys)
                            {
                                switch (itemSacleDischarge)//区别称重排秤
                                {
                                    case "1":
                                        // Host scale: after waiting Interval seconds, the
                                        // discharge flag is written as "0". For example, Interval
                                        // 3 gives Thread.Sleep(3000) before the write.
                                        BackgroundWorker worker = new BackgroundWorker();
                                        try
                                        {
                                            worker.DoWork += (send, args) =>
                                            {
                                                //中间桶排料延时
                                                Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                // A local list is used because this code runs on a
                                                // worker thread; the shared arrLog field is left
                                                // alone.
                                                var arrLog = new ArrayList();
                                                arrLog.Add("主磅中间桶排料启动");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                                //排料旗标写0
                                                HostScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            worker.RunWorkerCompleted += (send, args) =>
                                            {
                                                // An exception thrown inside DoWork, such as one
                                                // from the scale flag write, surfaces here as
                                                // args.Error and is only logged; no retry is made.
                                                if (args.Error != null)
                                                {
                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.WriteDataBaseLog);
                                                }
                                                worker.Dispose();
                                            };
                                            worker.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            if (worker != null)
                                                worker.Dispose();
                                        }
                                        break;
                                    case "2":
                                        // Deputy scale: the same timed discharge as the host case,
                                        // but the flag is written through DeputyScale.
                                        BackgroundWorker worker1 = new BackgroundWorker();
                                        try
                                        {
                                            worker1.DoWork += (send, args) =>
                                            {
                                                //中间桶排料延时
                                                Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                var arrLog = new ArrayList();
                                                arrLog.Add("副磅中间桶排料启动");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                                //排料旗标写0
                                                DeputyScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            worker1.RunWorkerCompleted += (send, args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.WriteDataBaseLog);
                                                }
                                                worker1.Dispose();
                                            };
                                            worker1.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            if (worker1 != null)
                                                worker1.Dispose();
                                        }
                                        break;
                                    case "3":
                                        // Liquid scale: the same timed discharge, with the flag
                                        // written through LiquidScale.
                                        BackgroundWorker worker2 = new BackgroundWorker();
                                        try
                                        {
                                            worker2.DoWork += (send, args) =>
                                            {
                                                //中间桶排料延时
                                                Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                var arrLog = new ArrayList();
                                                arrLog.Add("液磅中间桶排料启动");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                                //排料旗标写0
                                                LiquidScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            worker2.RunWorkerCompleted += (send, args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.WriteDataBaseLog);
                                                }
                                                worker2.Dispose();
                                            };
                                            worker2.RunWorkerAsync();
                                        }
                                        finally
                                        {
                                            if (worker2 != null)
                                                worker2.Dispose();
                                        }
                                        break;
                                    // The map only ever holds the keys "1", "2" and "3", so the
                                    // loops above never send control here.
                                    default:
                                        break;
                                }
                            }
                            // The discharge light is switched on only if it is not already lit,
                            // because this check can run again from ON_CallA and from each
                            // ON_ScaleMeteringComplete.
                            if (!RealTimeValue.lightsNotify.ADischarge)
                            {
                                ON_ADischargeON();
                            }
                        }
                        else
                        {
                            // The ready light is likewise raised only when it is not already on,
                            // so repeated checks while waiting for a call send no duplicate ON.
                            if (!RealTimeValue.lightsNotify.ADischargeReady)
                            {
                                ON_ADischargeReadyON();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including a missing CurrentWorkOrder, are logged and not rethrown.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteDataBaseLog);
            }
        }
        /// <summary>
        /// 称重完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected override void ON_ScaleDischargeComplete(string ScaleType)
        {
            // Base handling runs first; the code below then checks whether the whole batch has
            // left every scale.
            base.ON_ScaleDischargeComplete(ScaleType);
            try
            {
                // Maps FormulaType to whether that scale's first section formula is
                // DischargeComplete. A missing formula counts as false, and a duplicate type keeps
                // its first value.
                Dictionary<string, bool> DicHome = new Dictionary<string, bool>();

                // Sum of ActualValue over the first section formula's details on each scale. It is
                // added whether or not that scale has finished, but it is stored only when all
                // have. For example, 12.5 host + 3.2 deputy + 0.8 liquid gives 16.5.
                decimal BatchWeight = 0;
                foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    switch (item.FormulaType)
                    {
                        case "1":
                            var itemHostSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemHostSectionFormula != null)
                            {
                                BatchWeight += itemHostSectionFormula.listFormulaDetails.Sum(av => av.ActualValue);
                                //称重排放完成
                                if (itemHostSectionFormula.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!DicHome.ContainsKey("1"))
                                    {
                                        DicHome.Add("1", true);
                                    }
                                }
                                else
                                {
                                    if (!DicHome.ContainsKey("1"))
                                    {
                                        DicHome.Add("1", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!DicHome.ContainsKey("1"))
                                {
                                    DicHome.Add("1", false);
                                }
                            }
                            break;
                        case "2":
                            var itemDeputySectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemDeputySectionFormula != null)
                            {
                                BatchWeight += itemDeputySectionFormula.listFormulaDetails.Sum(av => av.ActualValue);
                                //称重排放完成
                                if (itemDeputySectionFormula.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!DicHome.ContainsKey("2"))
                                    {
                                        DicHome.Add("2", true);
                                    }
                                }
                                else
                                {
                                    if (!DicHome.ContainsKey("2"))
                                    {
                                        DicHome.Add("2", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!DicHome.ContainsKey("2"))
                                {
                                    DicHome.Add("2", false);
                                }
                            }
                            break;
                        case "3":
                            var itemLiquidSectionFormula = item.listSectionFormulas.FirstOrDefault();//当前称重单
                            if (itemLiquidSectionFormula != null)
                            {
                                BatchWeight += itemLiquidSectionFormula.listFormulaDetails.Sum(av => av.ActualValue);
                                //称重排放完成
                                if (itemLiquidSectionFormula.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!DicHome.ContainsKey("3"))
                                    {
                                        DicHome.Add("3", true);
                                    }
                                }
                                else
                                {
                                    if (!DicHome.ContainsKey("3"))
                                    {
                                        DicHome.Add("3", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!DicHome.ContainsKey("3"))
                                {
                                    DicHome.Add("3", false);
                                }
                            }
                            break;
                    }
                }
                if (DicHome.Count > 0)
                {
                    // Every scale must report DischargeComplete. An empty map, meaning no
                    // AutoDischarge formulas, never completes a batch here.
                    if (DicHome.Values.Where(b => b == false).Count() == 0)
                    {

                        //全部称重排料完成

                        if (RealTimeValue.lightsNotify.ADischarge)
                        {
                            // Both A lights are turned off before the batch is recorded, each only
                            // if it is lit, so repeated events send no extra OFF.
                            ON_ADischargeOFF();
                        }
                        if (RealTimeValue.lightsNotify.ADischargeReady)
                        {
                            ON_ADischargeReadyOFF();
                        }
                        //全部称重排料完成之后记录批次信息
                        WorkOrderCompletionModel itemWorkOrderCompletionModel = new WorkOrderCompletionModel();
                        // The record is filled from CurrentWorkOrder before
                        // ALLScaleDischargeComplete runs, because that method may load the next
                        // batch formula.
                        itemWorkOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        itemWorkOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                        itemWorkOrderCompletionModel.BatchWeight = BatchWeight;
                        AddWorkOrderCompletion(itemWorkOrderCompletionModel);

                        // Order matters here. The batch record is written first, then the queue is
                        // cleared and the next batch or the end of the order is handled, and only
                        // then is the completion request sent to the feeding manager.
                        ALLScaleDischargeComplete(true);
                        //发送本地语音请情况投料
                        ON_DischargeCompleteRun();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and every step after the failing one is skipped for
                // this event.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteDataBaseLog);
            }
        }
        /// <summary>
        /// 全部秤完成排料动作
        /// </summary>
        /// <param name="isBatchComplete">当前批次是否完成</param>
        private void ALLScaleDischargeComplete(bool isBatchComplete)
        {
            try
            {

                // Reuses the shared arrLog field, replacing it with a fresh list for each message.
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);

                // Clearing the queue means the next batch needs a new call A before its scales can
                // discharge.
                FeedingSelectQueue.Clear();//清除投料记录
                #region //完成批次和投料次数记录
                if (listWorkOrders.Count > 0)
                {
                    try
                    {
                        // A failure to save the finished batch number is logged, and the in-memory
                        // batch copy below is still updated.
                        bool isUpdateWorkOrderState = b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel() { FinishBatchNum = CurrentWorkOrder.CurrentBatch, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteSQLExceptionLog);
                    }
                    // Keeps listWorkOrders[0] in step with CurrentWorkOrder's batch counter.
                    listWorkOrders[0].CurrentBatch = CurrentWorkOrder.CurrentBatch;
                    arrLog = new ArrayList();
                    arrLog.Add("当前批次" + CurrentWorkOrder.CurrentBatch);
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteDiscDataLog);
                }
                #endregion
                // The order ends when FinishBatch is not greater than CurrentBatch. For example,
                // FinishBatch 5 with CurrentBatch 5 ends it, while FinishBatch 5 with CurrentBatch
                // 3 moves on to the next batch formula.
                if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))//完成批次不大于当前批次说明全部完成
                {
                    // New state: Complete when FinishBatch has reached Batch; otherwise Complete
                    // if isComplete is set, and YesWorkOrder if not. With Batch 8, FinishBatch 5
                    // and isComplete false, the order goes back to YesWorkOrder.
                    try
                    {
                        //定制需求 - 更改工单状态
                        bool isUpdateWorkOrderState = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel() { OrderState =
                                                                (CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)EnumConstant.WorkOrderState.Complete : (CurrentWorkOrder.isComplete ? (int)EnumConstant.WorkOrderState.Complete : (int)EnumConstant.WorkOrderState.YesWorkOrder))
                                                                                                          , WorkOrderNo = CurrentWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteSQLExceptionLog);
                    }
                    // SystemResetOFF runs whether or not the state update succeeded.
                    SystemResetOFF();
                }
                else
                {
                    if (listWorkOrders.Count > 0)
                    {
                        // Loads the next batch formula for the first work order's line. If that
                        // fails, nothing is started and no further signal is sent from here.
                        bool isGetCurrentBatchFormula = UpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                        if (isGetCurrentBatchFormula)//获取配料配方详细成功
                        {
                            // Raises the next batch's metering flags, so the cycle repeats for
                            // that batch.
                            BatchStartMetering();//批次计量启动
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged only; a failure leaves the next batch unstarted.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.WriteDataBaseLog);
            }
        }
        /// <summary>
        /// 中间称重完成
        /// </summary>
        protected override void ON_ScaleMiddleCheckComplete(string ScaleType)
        {
            // Middle weighing and middle-bucket discharge events need no station logic. Only
            // ON_ScaleMeteringComplete and ON_ScaleDischargeComplete drive the discharge cycle
            // here.
            base.ON_ScaleMiddleCheckComplete(ScaleType);
        }
        /// <summary>
        /// 中间称排料完成
        /// </summary>
        protected override void ON_ScaleMiddleDischargeComplete(string ScaleType)
        {
            base.ON_ScaleMiddleDischargeComplete(ScaleType);
        }
        #endregion
        #region 提升投料条件
        /// <summary>
        ///向投料管理器提交投料完成请求 LED
        /// </summary>
        protected override void ON_DischargeCompleteRun()
        {
            // Sent from ON_ScaleDischargeComplete after a batch is fully discharged; the behaviour
            // is the base class's.
            base.ON_DischargeCompleteRun();
        }
        /// <summary> 
        ///  向投料管理器提交投料完成请求 UI
        /// </summary>
        protected override void ON_RemoteDischargeCompleteRun()
        {
            base.ON_RemoteDischargeCompleteRun();
        }
        /// <summary>
        /// 停坐标OFF
        /// </summary>
        protected override void ON_SystemReadyOFF()
        {
            // ON_PLCRunning and BatchStartMetering call this when there is nothing to meter; the
            // override adds nothing.
            base.ON_SystemReadyOFF();
        }
        #endregion
        protected override void ON_UpdateWorkBatch()
        {
            base.ON_UpdateWorkBatch();
        }
        protected override void ON_UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            // ON_PLCRunning uses this to mark the first work order as producing, and any exception
            // from it is caught there.
            base.ON_UpdateWorkOrderState(workOrderModel);
        }
        /// <summary>
        /// 获取工单和配方
        /// </summary>
        /// <param name="strLineNo">线体条码</param>
        protected override void GetWorkOrder(string[] strLineNo)
        {
            base.GetWorkOrder(strLineNo);
        }
        /// <summary>
        /// 更新当前称重批次详细表
        /// </summary>
        /// <returns></returns>
        protected override bool UpdateCurrentBatchFormula(string LineNo)
        {
            // Both ON_PLCRunning and ALLScaleDischargeComplete use this result to decide whether
            // BatchStartMetering may run.
            return base.UpdateCurrentBatchFormula(LineNo);
        }
        protected override bool UpdateCurrentBatchRubberFormula(string WorkOrderNo)
        {
            return base.UpdateCurrentBatchRubberFormula(WorkOrderNo);
        }
        protected override bool UpdateWorkerProcess(string WorkderOrderNo)
        {
            return base.UpdateWorkerProcess(WorkderOrderNo);
        }
        /// <summary>
        /// 记录工单每一批次完成工序
        /// </summary>
        /// <param name="workOrderCompletionModel"></param>
        protected override void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            // Receives the work order number, the batch and the summed batch weight from
            // ON_ScaleDischargeComplete.
            base.AddWorkOrderCompletion(workOrderCompletionModel);
        }
        /// <summary>
        /// 修改配方详细表记录
        /// </summary>
        /// <returns></returns>
        public override bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            return base.UpdateFormulaDetail(strWorkOrderNO);
        }
        /// <summary>
        /// 更新批次场室
        /// </summary>
        /// <param name="strWorkOrderNO">条码</param>
        /// <param name="Batch">更新批次信息</param>
        /// <param name="isComplete">是否最后批次</param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            return base.UpdateWorkOrderBatch(strWorkOrderNO, Batch, isComplete);

        }
        /// <summary>
        /// 当前批次计量
        /// </summary>
        private void BatchStartMetering()
        {
            // Records whether any scale was told to download a formula. If none was, the ready
            // signal is dropped, so the station does not wait on scales that have nothing to
            // weigh.
            bool Flag = false;
            foreach (var item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
            {
                // A scale with a null section list is skipped, as is one where no section formula
                // is waiting in DownloadFormula.
                if (item.listSectionFormulas != null)
                {
                    // One pending section is enough to raise that scale's metering flag once. For
                    // example, two DownloadFormula sections on the host scale still give a single
                    // write of "1".
                    if (item.listSectionFormulas.Where(ms => ms.meteringState == MeteringState.DownloadFormula).Count() > 0)//需要完成配方下载工作
                    {
                        switch (item.FormulaType)
                        {
                            // FormulaType "1" maps to HostScale, "2" to DeputyScale and "3" to
                            // LiquidScale, the same mapping the discharge workers use.
                            case "1":
                                Flag = true;
                                HostScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                break;
                            case "2":
                                Flag = true;
                                DeputyScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                break;
                            case "3":
                                Flag = true;
                                LiquidScale.MeteringFlag("1");
                                arrLog = new ArrayList();
                                arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.WriteTestDataLog);
                                break;
                            // Other FormulaType values leave Flag unset, so a batch that holds
                            // only such formulas ends in ON_SystemReadyOFF.
                            default:
                                break;
                        }
                    }
                }
            }
            if (!Flag)
            {
                ON_SystemReadyOFF();
            }
        }
    }
}
