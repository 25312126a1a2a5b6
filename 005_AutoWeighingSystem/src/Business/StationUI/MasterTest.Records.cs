/*
 * Keeps the station's in-memory work-order state in step with the database and saves weighing
 * results, as part of the MasterTest control. UpdateFormulaDetail reloads an order's formula rows
 * into listWorkOrders. UpdateCurrentBatchFormula copies the order for a line from there into
 * CurrentWorkOrder and the RealTimeValue notifiers. UpdateCurrentBatchRubberFormula queues the
 * type "0" sections of an order, one batch per call, while UpdateWorkOrderBatch and
 * UpdateWorkerProcess refresh batch counters and the process display. The save and stock-read
 * methods run their database calls on BackgroundWorker threads and return at once, logging errors
 * instead of throwing them.
 */
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using ICMQTT;
using LEDDeviceService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UserAuthority.BLL;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest : UserControl
    {
        /// <summary>
        /// 异步读取已秤配方重量
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="bucketsModel"></param>
        private void GetOldMaterialQty(string strScale, BucketsModel bucketsModel)
        {
            try
            {
                // The query runs on a BackgroundWorker, so this method returns before
                // oldMaterialWeight is written; code reading that field right after the call may
                // still see the previous value.
                using (System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker())
                {
                    bgw.DoWork += delegate (object send, System.ComponentModel.DoWorkEventArgs args)
                    {
                        try
                        {
                            // The DataSet comes from the bucket model; only the first row of the
                            // first table is read, under the MaterialQty column.
                            System.Data.DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);

                            // A null result or a DataSet with no tables clears the weight for the
                            // chosen scale in the else branch, the same as a table with no rows.
                            if (ds != null && ds.Tables.Count > 0)
                            {
                                // Scale "1" maps to the host value, "2" to the deputy value and
                                // "3" to the liquid value; any other string falls through both
                                // switches and changes nothing.
                                switch (strScale)
                                {
                                    case "1":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.HostRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            // An empty string, not "0", marks that no earlier
                                            // weighed quantity was found.
                                            RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    case "2":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    case "3":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                switch (strScale)
                                {
                                    case "1":
                                        RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    case "2":
                                        RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    case "3":
                                        RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                                        break;
                                }
                            }

                        }
                        catch (Exception es)
                        {
                            // Exceptions inside the worker are logged with the Dispose log type
                            // and never reach the caller.
                            Log.GetIns().WriteErrorLog(es, Log.LogType.Dispose);
                            return;
                        }
                    };
                    // The completion handler disposes the worker once the query has finished.
                    bgw.RunWorkerCompleted += delegate (object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        bgw.Dispose();
                    };
                    // RunWorkerAsync starts the work and returns immediately; the result is only
                    // visible through the RealTimeValue fields.
                    bgw.RunWorkerAsync();
                }

            }
            catch (Exception ex)
            {
                // This outer catch only sees failures in setting up or starting the worker, not
                // failures of the query itself.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return;
            }
        }

        /// <summary>
        /// 当前工单生产配方以及线程通知刷新
        /// </summary>
        /// <returns></returns>
        private bool UpdateCurrentBatchFormula(string LineNo)
        {
            // Returns true only when an order with this LineNo exists in listWorkOrders and its
            // copy into CurrentWorkOrder completes; the first matching order is used.
            try
            {
                //获取工单模型
                WorkOrder workOrder = listWorkOrders.Where(ln => ln.LineNo == LineNo).ToList().FirstOrDefault();
                //赋值工单基本信息
                CurrentWorkOrder.WorkOrderClear();

                // CurrentWorkOrder has already been cleared at this point, so an unknown line
                // leaves it empty and the method returns false.
                if (workOrder != null)
                {
                    CurrentWorkOrder.LineNo = workOrder.LineNo;
                    CurrentWorkOrder.BU_Code = workOrder.BU_Code;
                    CurrentWorkOrder.WorkOrderNo = workOrder.WorkOrderNo;
                    CurrentWorkOrder.Batch = workOrder.Batch;
                    CurrentWorkOrder.isComplete = workOrder.isComplete;
                    CurrentWorkOrder.FinishBatch = workOrder.FinishBatch;
                    // The stored CurrentBatch counts batches already made, so the batch being
                    // prepared is one more: a stored 4 makes CurrentBatch 5 here and in the
                    // notifier below.
                    CurrentWorkOrder.CurrentBatch = workOrder.CurrentBatch + 1;
                    CurrentWorkOrder.StartBatch = workOrder.StartBatch;
                    RealTimeValue.currentProductionNotify.LineNo = workOrder.LineNo;
                    RealTimeValue.currentProductionNotify.WorkOrderNo = workOrder.WorkOrderNo;
                    RealTimeValue.currentProductionNotify.FormulaNo = workOrder.FormulaNo;
                    // The notifier's Batch carries the finished-batch count, not the planned Batch
                    // total.
                    RealTimeValue.currentProductionNotify.Batch = workOrder.FinishBatch;
                    RealTimeValue.currentProductionNotify.CurrentBatch = workOrder.CurrentBatch + 1;

                    // New lists are created so the copy does not share list instances with the
                    // entry in listWorkOrders.
                    CurrentWorkOrder.listScaleFormulas = new List<ScaleFormulaType>();
                    CurrentWorkOrder.listWorkOrderProcess = new List<WorkOrderProcess>();
                    //赋值工单生产配方
                    ScaleFormulaType scaleFormulaType;
                    foreach (ScaleFormulaType scaleFormula in workOrder.listScaleFormulas)
                    {
                        scaleFormulaType = new ScaleFormulaType();
                        scaleFormulaType.FormulaType = scaleFormula.FormulaType;
                        scaleFormulaType.listSectionFormulas = new List<SectionFormula>();
                        // Formula types "1", "2" and "3" are treated as automatic discharge; every
                        // other value, including "0" and null, becomes manual discharge.
                        switch (scaleFormula.FormulaType)
                        {
                            case "1":
                                scaleFormulaType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "2":
                                scaleFormulaType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            case "3":
                                scaleFormulaType.FormulaTypeSelection = FormulaTypes.AutoDischarge;
                                break;
                            default:
                                scaleFormulaType.FormulaTypeSelection = FormulaTypes.ManualDischarge;
                                break;
                        }
                        SectionFormula sectionFormula;
                        foreach (SectionFormula section in scaleFormula.listSectionFormulas)
                        {
                            sectionFormula = new SectionFormula();
                            sectionFormula.Section = section.Section;
                            sectionFormula.Interval = section.Interval;
                            // Every copied section starts in the DownloadFormula metering state.
                            sectionFormula.meteringState = MeteringState.DownloadFormula;
                            sectionFormula.listFormulaDetails = new List<FormulaDetail>();
                            FormulaDetail formulaDetails;
                            // Automatic formulas are rebuilt against the fixed strConduitNo list,
                            // so each section gets exactly one detail per conduit, in that list's
                            // order, whatever the source section holds.
                            if (scaleFormulaType.FormulaTypeSelection == FormulaTypes.AutoDischarge)
                            {
                                // ConduitNoSort is the 1-based position in strConduitNo: the third
                                // conduit gets ConduitNoSort 3.
                                for (int i = 0; i < strConduitNo.Length; i++)
                                {
                                    formulaDetails = new FormulaDetail();

                                    formulaDetails.ConduitNoSort = i + 1;
                                    formulaDetails.ConduitNo = strConduitNo[i];
                                    // Sequence defaults to 13 and is only replaced when a source
                                    // detail with this conduit is found.
                                    formulaDetails.Sequence = 13;

                                    // Every source detail is scanned; if more than one has this
                                    // ConduitNo, the last one wins because each match overwrites
                                    // the fields again.
                                    foreach (FormulaDetail details in section.listFormulaDetails)
                                    {
                                        if (details.ConduitNo == strConduitNo[i])
                                        {
                                            formulaDetails.AreaNo = details.AreaNo;
                                            formulaDetails.BarrelNo = details.BarrelNo;
                                            formulaDetails.Batch = details.Batch;
                                            // The batch number comes from CurrentWorkOrder, the
                                            // already incremented value, not from the source
                                            // detail.
                                            formulaDetails.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                            formulaDetails.Drop = details.Drop;
                                            formulaDetails.FormulaType = details.FormulaType;
                                            formulaDetails.LineNo = details.LineNo;
                                            formulaDetails.MaterialNo = details.MaterialNo;
                                            formulaDetails.OverproofDown = details.OverproofDown;
                                            formulaDetails.OverproofUp = details.OverproofUp;
                                            formulaDetails.Section = details.Section;
                                            formulaDetails.Sequence = details.Sequence;
                                            formulaDetails.Speed = details.Speed;
                                            formulaDetails.StopValue = details.StopValue;
                                            formulaDetails.Inch = details.Inch;
                                            formulaDetails.Weight = details.Weight;
                                            formulaDetails.WorkOrderNo = details.WorkOrderNo;
                                            formulaDetails.BucketNo = details.BucketNo;
                                            formulaDetails.BucketGroupNo = details.BucketGroupNo;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    // The detail is added even when no source line matched,
                                    // leaving a placeholder that has only the conduit, its sort
                                    // position and Sequence 13.
                                    sectionFormula.listFormulaDetails.Add(formulaDetails);
                                }
                            }
                            else
                            {
                                // Manual formulas are copied line by line in source order and keep
                                // their own ConduitNoSort. Inch and BucketNo are not copied in
                                // this branch.
                                foreach (FormulaDetail details in section.listFormulaDetails)
                                {
                                    formulaDetails = new FormulaDetail();
                                    formulaDetails.ConduitNoSort = details.ConduitNoSort;
                                    formulaDetails.ConduitNo = details.ConduitNo;
                                    formulaDetails.AreaNo = details.AreaNo;
                                    formulaDetails.BarrelNo = details.BarrelNo;
                                    formulaDetails.Batch = details.Batch;
                                    formulaDetails.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                    formulaDetails.Drop = details.Drop;
                                    formulaDetails.FormulaType = details.FormulaType;
                                    formulaDetails.LineNo = details.LineNo;
                                    formulaDetails.MaterialNo = details.MaterialNo;
                                    formulaDetails.OverproofDown = details.OverproofDown;
                                    formulaDetails.OverproofUp = details.OverproofUp;
                                    formulaDetails.Section = details.Section;
                                    formulaDetails.Sequence = details.Sequence;
                                    formulaDetails.Speed = details.Speed;
                                    formulaDetails.StopValue = details.StopValue;
                                    formulaDetails.Weight = details.Weight;
                                    formulaDetails.WorkOrderNo = details.WorkOrderNo;
                                    formulaDetails.BucketGroupNo = details.BucketGroupNo;
                                    sectionFormula.listFormulaDetails.Add(formulaDetails);
                                }
                            }
                            scaleFormulaType.listSectionFormulas.Add(sectionFormula);
                        }

                        CurrentWorkOrder.listScaleFormulas.Add(scaleFormulaType);
                    }
                    // The three process notifiers are reset before the process steps are copied
                    // into them below.
                    RealTimeValue.workOrderProcessNotify1.Dispose();
                    RealTimeValue.workOrderProcessNotify2.Dispose();
                    RealTimeValue.workOrderProcessNotify3.Dispose();

                    //赋值工单生产工艺
                    WorkOrderProcess workOrderProcess;
                    // i1 counts the process steps so that each of the first two can be routed to
                    // its own notifier.
                    int i1 = 0;
                    foreach (WorkOrderProcess process in workOrder.listWorkOrderProcess)
                    {
                        workOrderProcess = new WorkOrderProcess();
                        workOrderProcess.WorkOrderNo = process.WorkOrderNo;
                        workOrderProcess.SN = process.SN;
                        workOrderProcess.StepNo = process.StepNo;
                        workOrderProcess.ConfigCode = process.ConfigCode;
                        workOrderProcess.MixingTime = process.MixingTime;
                        CurrentWorkOrder.listWorkOrderProcess.Add(workOrderProcess);

                        // Only the first two process steps are published, to
                        // workOrderProcessNotify1 and workOrderProcessNotify2 with Sort 1 and 2;
                        // later steps only go into CurrentWorkOrder.listWorkOrderProcess.
                        switch (i1)
                        {
                            case 0:
                                RealTimeValue.workOrderProcessNotify1.Sort = 1;
                                RealTimeValue.workOrderProcessNotify1.ProcessMassage = process.ProcessMassage;
                                RealTimeValue.workOrderProcessNotify1.ConfigCode = process.ConfigCode;
                                break;
                            case 1:
                                RealTimeValue.workOrderProcessNotify2.Sort = 2;
                                RealTimeValue.workOrderProcessNotify2.ProcessMassage = process.ProcessMassage;
                                RealTimeValue.workOrderProcessNotify2.ConfigCode = process.ConfigCode;
                                break;
                        }
                        i1++;
                    }

                    // Subscribers to UpdateWorkBatch are told after all formulas and steps have
                    // been copied, so they see the finished state.
                    if (UpdateWorkBatch != null)
                    {
                        UpdateWorkBatch();
                    }

                    return true;
                }
                else
                {
                    // Reached when no order in listWorkOrders has this LineNo.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failure part-way through is logged and returns false, and CurrentWorkOrder may
                // then hold a half-built copy.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return false;
            }
        }

        /// <summary>
        /// 刷新炼胶秤配方
        /// </summary>
        /// <param name="WorkOrderNo">工单号</param>
        /// <returns></returns>
        private bool UpdateCurrentBatchRubberFormula(string WorkOrderNo)
        {
            // Queues the sections of the order's type "0" formula for one more batch. It returns
            // false when that formula is missing or an error occurs, and returns true when the
            // order is unknown or all its batches are already queued.
            try
            {
                //获取工单模型
                WorkOrder workOrder = listWorkOrders.Where(ln => ln.WorkOrderNo == WorkOrderNo).ToList().FirstOrDefault();
                //赋值工单基本信息
                if (workOrder != null)
                {
                    //获取工单配方
                    ScaleFormulaType scaleFormula = workOrder.listScaleFormulas.Where(ft => ft.FormulaType == "0").ToList().FirstOrDefault();

                    if (scaleFormula != null)
                    {
                        // The counter is limited by the order's FinishBatch. With
                        // CurrentRubberBatch 2 and FinishBatch 3 it moves to 3 and the sections
                        // are queued; on the next call 3 < 3 fails and nothing is added.
                        if (RealTimeValue.currentRubberNotify.CurrentRubberBatch < workOrder.FinishBatch)
                        {
                            // The counter is raised before the sections are copied, even when the
                            // formula has no sections, so each call that passes the check uses up
                            // one batch.
                            RealTimeValue.currentRubberNotify.CurrentRubberBatch++;
                            //赋值工单生产配方
                            SectionFormula sectionFormula;
                            foreach (SectionFormula section in scaleFormula.listSectionFormulas)
                            {
                                sectionFormula = new SectionFormula();
                                //赋值刷新当前工单
                                RealTimeValue.currentRubberNotify.WorkOrderNo = workOrder.WorkOrderNo;
                                RealTimeValue.currentRubberNotify.Batch = workOrder.Batch;
                                RealTimeValue.currentRubberNotify.FinishBatch = workOrder.FinishBatch;
                                RealTimeValue.currentRubberNotify.FormulaNo = workOrder.FormulaNo;
                                if (scaleFormula.listSectionFormulas.Count > 0)
                                {
                                    // The highest Section number becomes CurrentRubberMaxSection.
                                    // Sections numbered 1, 2 and 4 give 4, not the section count
                                    // of 3.
                                    RealTimeValue.currentRubberNotify.CurrentRubberMaxSection = scaleFormula.listSectionFormulas.Max(sm => sm.Section);
                                }


                                // The section carries the rubber batch counter that was just
                                // raised.
                                sectionFormula.CurrentBatch = RealTimeValue.currentRubberNotify.CurrentRubberBatch;
                                sectionFormula.Section = section.Section;
                                sectionFormula.Interval = section.Interval;
                                sectionFormula.rubberMeteringState = MeteringState.DownloadFormula;
                                sectionFormula.listFormulaDetails = new List<FormulaDetail>();
                                FormulaDetail formulaDetails;
                                foreach (FormulaDetail details in section.listFormulaDetails)
                                {
                                    formulaDetails = new FormulaDetail();
                                    formulaDetails.ConduitNo = details.ConduitNo;
                                    formulaDetails.ConduitNoSort = details.ConduitNoSort;
                                    formulaDetails.AreaNo = details.AreaNo;
                                    formulaDetails.BarrelNo = details.BarrelNo;
                                    formulaDetails.Batch = details.Batch;
                                    // The detail lines take their batch from
                                    // CurrentWorkOrder.CurrentBatch, not from the rubber counter
                                    // used for the section.
                                    formulaDetails.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                                    formulaDetails.Drop = details.Drop;
                                    formulaDetails.FormulaType = details.FormulaType;
                                    formulaDetails.LineNo = details.LineNo;
                                    formulaDetails.MaterialNo = details.MaterialNo;
                                    formulaDetails.MaterialType = details.MaterialType;
                                    formulaDetails.OverproofDown = details.OverproofDown;
                                    formulaDetails.OverproofUp = details.OverproofUp;
                                    formulaDetails.Section = details.Section;
                                    formulaDetails.Sequence = details.Sequence;
                                    formulaDetails.Speed = details.Speed;
                                    formulaDetails.StopValue = details.StopValue;
                                    formulaDetails.Weight = details.Weight;
                                    formulaDetails.WorkOrderNo = details.WorkOrderNo;
                                    // Each material starts out waiting to be metered.
                                    formulaDetails.materialMeteringState = MaterialMeteringState.WaitMetering;
                                    sectionFormula.listFormulaDetails.Add(formulaDetails);
                                }

                                // Sections are appended to listRubberSectionFormulaModels, so
                                // sections from earlier batches stay queued ahead of these.
                                listRubberSectionFormulaModels.Add(sectionFormula);
                            }
                        }
                        else
                        {
                            // All batches up to FinishBatch are already queued, so nothing is
                            // added and the call still counts as a success.
                            return true;
                        }
                    }
                    else
                    {
                        // The order exists but has no type "0" formula.
                        return false;
                    }
                }
                else
                {
                    // An unknown work order number is not treated as an error here.
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return false;
            }
        }

        /// <summary>
        /// 刷新当前工单配方
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <returns></returns>
        public bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            try
            {
                // Reloads the formula rows for one work order from the database; the rows then go
                // through three groupings: order header, formula type, then section and interval.
                System.Data.DataSet ds = b_WorkOrder.GetUpdateFormulaDetail(strWorkOrderNO);
                if (ds != null && ds.Tables.Count > 0)
                {
                    // chFormulaModel turns the first table into FormulaDetail objects, one per
                    // row.
                    List<FormulaDetail> listformulaDetails = chFormulaModel.ConvertToList(ds.Tables[0]);
                    // Rows are grouped by their header fields; LINQ GroupBy keeps groups in the
                    // order their first rows appear.
                    var listFormula = listformulaDetails.
                    GroupBy(lw => new
                    {
                        lw.LineNo,
                        lw.BU_Code,
                        lw.WorkOrderNo,
                        lw.Batch,
                        lw.CurrentBatch,
                        lw.StartBatch,
                        lw.FormulaNo
                    });
                    // Every group looks up the order by the parameter, not by the group's own
                    // WorkOrderNo. If the rows form more than one header group, each group
                    // rebuilds the same order and the last group's formulas are what remain.
                    foreach (var item1 in listFormula)
                    {
                        //创建工单模型
                        WorkOrder workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).ToList().FirstOrDefault();
                        //赋值工单基本信息
                        if (workOrder != null)
                        {
                            // The order's formulas are replaced, not merged. Its process steps and
                            // the CurrentWorkOrder copy are left alone, and the copy only picks up
                            // the new formulas when UpdateCurrentBatchFormula copies the order
                            // again.
                            workOrder.listScaleFormulas = new List<ScaleFormulaType>();
                            workOrder.LineNo = item1.Key.LineNo;
                            workOrder.WorkOrderNo = item1.Key.WorkOrderNo;
                            workOrder.Batch = item1.Key.Batch;

                            //获取秤类型
                            var listFormulaType = item1.ToList().
                            GroupBy(ft => new
                            {
                                ft.FormulaType
                            });

                            ScaleFormulaType scaleFormulaType;
                            // One ScaleFormulaType is built per distinct FormulaType.
                            // FormulaTypeSelection is not set here, because
                            // UpdateCurrentBatchFormula derives it from FormulaType when it copies
                            // the order.
                            foreach (var item2 in listFormulaType)
                            {
                                scaleFormulaType = new ScaleFormulaType();
                                scaleFormulaType.FormulaType = item2.Key.FormulaType;
                                scaleFormulaType.listSectionFormulas = new List<SectionFormula>();
                                // Within a formula type, rows are split into sections by Section
                                // and Interval together, so two rows with the same Section but
                                // different Interval give two sections.
                                var listSection = item2.ToList().
                                GroupBy(se => new
                                {
                                    se.Section,
                                    se.Interval
                                });
                                SectionFormula sectionFormula;
                                foreach (var item3 in listSection)
                                {
                                    sectionFormula = new SectionFormula();
                                    sectionFormula.Section = item3.Key.Section;
                                    sectionFormula.Interval = item3.Key.Interval;
                                    sectionFormula.listFormulaDetails = new List<FormulaDetail>();
                                    FormulaDetail formulaDetails;
                                    // Every field the later copy methods read is carried over,
                                    // including MaterialType, Inch and BucketNo.
                                    foreach (FormulaDetail details in item3.ToList())
                                    {
                                        formulaDetails = new FormulaDetail();
                                        formulaDetails.MaterialNo = details.MaterialNo;
                                        formulaDetails.MaterialType = details.MaterialType;
                                        formulaDetails.Weight = details.Weight;
                                        formulaDetails.AreaNo = details.AreaNo;
                                        formulaDetails.BarrelNo = details.BarrelNo;
                                        formulaDetails.Batch = details.Batch;
                                        formulaDetails.ConduitNo = details.ConduitNo;
                                        formulaDetails.ConduitNoSort = details.ConduitNoSort;
                                        formulaDetails.CurrentBatch = details.CurrentBatch;
                                        formulaDetails.Drop = details.Drop;
                                        formulaDetails.FormulaType = details.FormulaType;
                                        formulaDetails.LineNo = details.LineNo;
                                        formulaDetails.OverproofDown = details.OverproofDown;
                                        formulaDetails.OverproofUp = details.OverproofUp;
                                        formulaDetails.Section = details.Section;
                                        formulaDetails.Speed = details.Speed;
                                        formulaDetails.StopValue = details.StopValue;
                                        formulaDetails.Inch = details.Inch;
                                        formulaDetails.WorkOrderNo = details.WorkOrderNo;
                                        formulaDetails.Sequence = details.Sequence;
                                        formulaDetails.BucketNo = details.BucketNo;
                                        formulaDetails.BucketGroupNo = details.BucketGroupNo;
                                        sectionFormula.listFormulaDetails.Add(formulaDetails);
                                    }

                                    scaleFormulaType.listSectionFormulas.Add(sectionFormula);
                                }

                                workOrder.listScaleFormulas.Add(scaleFormulaType);
                            }

                        }
                        else
                        {
                            // The reload stops with false as soon as the order is not in
                            // listWorkOrders; no formulas are changed in that case.
                            return false;
                        }
                    }
                }
                // A null DataSet or one with no tables also ends here and returns true without
                // changing anything.
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return false;
            }
        }

        /// <summary>
        /// 刷新工单
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <param name="Batch">更新批次</param>
        /// <param name="isComplete">工单是否完成</param>
        /// <returns></returns>
        public bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // Records the finished-batch count and completion flag, but only for the order that
            // CurrentWorkOrder currently holds; any other order number returns false.
            try
            {
                //创建工单模型
                WorkOrder workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).ToList().FirstOrDefault();
                //赋值工单基本信息
                if (workOrder != null)
                {
                    // An order that is loaded but not current is not updated, so the stored list
                    // and CurrentWorkOrder cannot drift apart through this method.
                    if (CurrentWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        return false;
                    }

                    // The stored order and the current copy get the same values, so a later
                    // UpdateCurrentBatchFormula copies the new count.
                    workOrder.FinishBatch = Batch;
                    workOrder.isComplete = isComplete;
                    CurrentWorkOrder.isComplete = isComplete;
                    CurrentWorkOrder.FinishBatch = Batch;
                    RealTimeValue.currentProductionNotify.Batch = Batch;
                    // Raising FinishBatch here also raises the limit that
                    // UpdateCurrentBatchRubberFormula checks before queuing another rubber batch.
                    RealTimeValue.currentRubberNotify.FinishBatch = Batch;

                    // The process display is only touched when it shows this same order.
                    if (RealTimeValue.processNotify.WorkOrderNo == strWorkOrderNO)
                    {
                        RealTimeValue.processNotify.Batch = Batch;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed without being logged and the method reports false.
                return false;
            }
        }

        /// <summary>
        /// 刷新工艺配置
        /// </summary>
        /// <param name="WorkderOrderNo">工单号</param>
        /// <returns></returns>
        private bool UpdateWorkerProcess(string WorkderOrderNo)
        {
            // Fills processNotify with the order's process steps and the first and last steps
            // whose ConfigCode is "IN1" or "IN0". It returns true in every case, including an
            // unknown order and a caught exception.
            try
            {
                //创建工单模型
                WorkOrder workOrder = listWorkOrders.Where(ln => ln.WorkOrderNo == WorkderOrderNo).ToList().FirstOrDefault();
                //赋值工单基本信息
                if (workOrder != null)
                {
                    // The step list is emptied first so the steps of a previous order do not
                    // remain; when the order is unknown, nothing here runs and processNotify keeps
                    // its old contents.
                    RealTimeValue.processNotify.listWorkOrderProcessDetails.Clear();
                    RealTimeValue.processNotify.WorkOrderNo = workOrder.WorkOrderNo;
                    RealTimeValue.processNotify.Batch = workOrder.Batch;
                    // The display's CurrentBatch starts from the order's StartBatch.
                    RealTimeValue.processNotify.CurrentBatch = workOrder.StartBatch;

                    // The first step with ConfigCode "IN1" or "IN0", in list order, is taken as
                    // the start; if none exists, FirstProcess keeps whatever it held before.
                    WorkOrderProcess startProcess = workOrder.listWorkOrderProcess.Where(configcode => configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0").FirstOrDefault();
                    if (startProcess != null)
                    {
                        RealTimeValue.processNotify.FirstProcess.SN = startProcess.SN;
                        RealTimeValue.processNotify.FirstProcess.StepNo = startProcess.StepNo;
                        RealTimeValue.processNotify.FirstProcess.ConfigCode = startProcess.ConfigCode;
                    }

                    // The same filter taken from the end gives the last such step, so it is
                    // non-null whenever startProcess is non-null.
                    WorkOrderProcess endProcess = workOrder.listWorkOrderProcess.Where(configcode => configcode.ConfigCode == "IN1" || configcode.ConfigCode == "IN0").LastOrDefault();
                    if (startProcess != null)
                    {
                        RealTimeValue.processNotify.LastProcess.SN = endProcess.SN;
                        RealTimeValue.processNotify.LastProcess.StepNo = endProcess.StepNo;
                        RealTimeValue.processNotify.LastProcess.ConfigCode = endProcess.ConfigCode;

                        // The mixing time of the last step is the total MixingTime of every step
                        // whose SN is at least the end step's SN, including the end step itself.
                        if (workOrder.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Count() > 0)
                        {
                            // Steps with SN 3 (60), 4 (90) and 5 (0), and end step SN 3, give 150;
                            // a total of 0 is replaced by 240.
                            RealTimeValue.processNotify.LastProcess.MixingTime = workOrder.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Sum(mt => mt.MixingTime) == 0 ? 240 :
                                workOrder.listWorkOrderProcess.Where(sn => sn.SN >= endProcess.SN).Sum(mt => mt.MixingTime);
                        }
                        else
                        {
                            RealTimeValue.processNotify.LastProcess.MixingTime = 240;
                        }
                    }

                    // ProcessRun is set even when no "IN1" or "IN0" step was found.
                    RealTimeValue.processNotify.ProcessRun = true;
                    //赋值工单生产工艺
                    foreach (WorkOrderProcess process in workOrder.listWorkOrderProcess)
                    {
                        // Every step is copied into a new notifier object, so the display list
                        // does not share objects with the work order.
                        RealTimeValue.processNotify.listWorkOrderProcessDetails.Add(new AutoWeighingSystem.Business.PropertyUI.WorkOrderProcessNotify()
                        {
                            WorkOrderNo = process.WorkOrderNo,
                            SN = process.SN,
                            StepNo = process.StepNo,
                            ConfigCode = process.ConfigCode,
                            MixingTime = process.MixingTime,
                            ProcessMassage = process.ProcessMassage
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
            }
            return true;
        }

        /// <summary>
        /// 添加工单完成量
        /// </summary>
        /// <param name="workOrderCompletionModel"></param>
        private void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                // The completion record is saved on a BackgroundWorker; the caller gets no result,
                // and a failed save is only visible in the log.
                using (System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker())
                {
                    bgw.DoWork += delegate (object send, System.ComponentModel.DoWorkEventArgs args)
                    {
                        try
                        {
                            // Exceptions from the insert are logged with the Dispose log type and
                            // go no further.
                            b_WeighingRecord.AddWorkOrderCompletion(workOrderCompletionModel);
                        }
                        catch (Exception es)
                        {
                            Log.GetIns().WriteErrorLog(es, Log.LogType.Dispose);
                            return;
                        }
                    };
                    bgw.RunWorkerCompleted += delegate (object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        bgw.Dispose();
                    };
                    bgw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only errors in starting the worker reach this catch.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return;
            }
        }

        /// <summary>
        /// 添加称量记录
        /// </summary>
        /// <param name="listWeighingRecordModels"></param>
        private void AddWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            try
            {
                // An empty list starts no worker; a null list throws here and is logged by the
                // outer catch.
                if (listWeighingRecordModels.Count > 0)
                {
                    using (System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker())
                    {
                        bgw.DoWork += delegate (object send, System.ComponentModel.DoWorkEventArgs args)
                        {
                            try
                            {
                                // The caller's list object itself is passed to the worker, so its
                                // contents at the time the worker runs are what gets saved.
                                b_WeighingRecord.AddWeighingRecord(listWeighingRecordModels);
                            }
                            catch (Exception es)
                            {
                                // A failed batch insert is logged and otherwise ignored.
                                Log.GetIns().WriteErrorLog(es, Log.LogType.Dispose);
                                return;
                            }
                        };
                        bgw.RunWorkerCompleted += delegate (object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                        {
                            bgw.Dispose();
                        };
                        bgw.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs failures that occur before the worker starts, including a null list.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return;
            }
        }

        /// <summary>
        /// 添加实时称量记录
        /// </summary>
        /// <param name="weighingRecordModel"></param>
        private void AddWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // Saves one real-time weighing record in the background, then updates the
                // measurement state and the stock display when the worker ends.
                using (System.ComponentModel.BackgroundWorker bgw = new System.ComponentModel.BackgroundWorker())
                {
                    bgw.DoWork += delegate (object send, System.ComponentModel.DoWorkEventArgs args)
                    {
                        try
                        {
                            // The insert's exception is caught inside the worker, so the
                            // completion handler below runs whether or not the save worked.
                            b_WeighingRecord.AddRealTimeWeighingRecord(weighingRecordModel);
                        }
                        catch (Exception es)
                        {
                            Log.GetIns().WriteErrorLog(es, Log.LogType.Dispose);
                            return;
                        }
                    };
                    // BackgroundWorker raises RunWorkerCompleted on the synchronization context
                    // that started it, so when started from the UI thread this handler runs on the
                    // UI thread.
                    bgw.RunWorkerCompleted += delegate (object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        // Unless the record is the last metering, the measurement identified by
                        // scale number and measurement index is passed to oldMeasurementOFF.
                        if (!weighingRecordModel.isLastMeter)
                        {
                            oldMeasurementOFF(weighingRecordModel.ScaleNo, weighingRecordModel.MeasurementIndex);
                        }
                        // The material stock is read again after every real-time record, including
                        // the last metering.
                        GetMaterialStock();
                        bgw.Dispose();
                    };
                    bgw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Only errors in setting up or starting the worker are logged here.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Parsing);
                return;
            }
        }
    }
}
