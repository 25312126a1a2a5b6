/*
 * Keeps the in-memory work-order list and the shared RealTimeValue display objects in step with
 * the database while weighing runs. UpdateFormulaDetail rebuilds a work order's formula tree
 * (formula type, then section, then material detail) from a DataSet, and UpdateWorkOrderBatch
 * records batch progress on both the list entry and CurrentWorkOrder. Most other methods push a
 * database write or read onto its own BackgroundWorker, log any exception, and then write the
 * result into per-scale real-time objects or call follow-up work such as oldMeasurementOFF,
 * GetMaterialStock or RefreshSchedule. MeasurementON ties these together: it picks the formula
 * detail for a scale and measurement step, publishes its set value and starts GetMaterialQty.
 * Scale codes "1", "2" and "3" select the Host, Deputy and Liquid real-time objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using AutoWeighingSystem.Business.PropertyUI;
using System.Data;
using Newtonsoft.Json;
using AutoScale.BLL;
using LogType = Common.Log.LogType;


namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : Control
    {
        #region 运行工作
        /// <summary>
        /// 修改工单配方详情信息
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <returns></returns>
        public virtual bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            // Any exception, including one from the conversion or grouping, is written to the
            // database log and the method reports false.
            try
            {
                // The formula rows for the order come back as a DataSet, and only its first table
                // is read.
                DataSet dsWorkOrder = b_WorkOrder.GetUpdateFormulaDetail(strWorkOrderNO);
                // When nothing comes back (a null DataSet or one with no tables), the work order
                // list is left untouched and the method still returns true.
                if (dsWorkOrder != null && dsWorkOrder.Tables.Count > 0)
                {
                    //工单配方转换
                    List<FormulaDetail> listFormulaModel = chFormulaModel.ConvertToList(dsWorkOrder.Tables[0]);
                    // Rows are grouped by line, order, batch and current batch. Every group
                    // rewrites the same work order found below, so if the rows carry several
                    // CurrentBatch values, each group replaces the tree and only the last group's
                    // formulas remain.
                    var groupWorkOrder = from lw in listFormulaModel
                                         group lw by new { lw.LineNo, lw.WorkOrderNo, lw.Batch, lw.CurrentBatch } into g
                                         select g;
                    foreach (var temp in groupWorkOrder)
                    {
                        // The lookup uses the order number that was passed in, not the group key,
                        // and takes the first list entry with that number.
                        WorkOrder work = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();

                        // The work order must already be in listWorkOrders. This method only
                        // refreshes an existing entry and never adds one.
                        if (work != null)
                        {
                            // Replacing the list drops the previous formula tree completely.
                            // Fields not assigned here, such as FinishBatch and isComplete, keep
                            // their current values.
                            work.listScaleFormulas = new List<ScaleFormulaType>();
                            work.LineNo = temp.Key.LineNo;
                            work.WorkOrderNo = temp.Key.WorkOrderNo;
                            // CurrentBatch is part of the group key but is not copied onto the
                            // work order itself, only onto each detail.
                            work.Batch = temp.Key.Batch;

                            // Second level: one ScaleFormulaType per FormulaType value.
                            // MeasurementON later matches this value against the scale code
                            // string, so a type such as "1" feeds the host scale.
                            var groupScale = from ft in temp.ToList()
                                             group ft by new { ft.FormulaType } into g
                                             select g;
                            foreach (var item in groupScale)
                            {
                                ScaleFormulaType scaleType = new ScaleFormulaType();
                                scaleType.FormulaType = item.Key.FormulaType;
                                scaleType.listSectionFormulas = new List<SectionFormula>();
                                // Third level: a section is keyed by Section and Interval
                                // together. The same Section number with two different Interval
                                // values produces two separate SectionFormula entries.
                                var groupSection = from se in item.ToList()
                                                   group se by new { se.Section, se.Interval } into g
                                                   select g;
                                foreach (var sec in groupSection)
                                {
                                    // meteringState is not assigned here. MeasurementON looks for
                                    // a section in the Metering state, so that state has to be set
                                    // elsewhere before a measurement can find a detail.
                                    SectionFormula section = new SectionFormula();
                                    section.Section = sec.Key.Section;
                                    section.Interval = sec.Key.Interval;
                                    section.listFormulaDetails = new List<FormulaDetail>();
                                    foreach (var item1 in sec.ToList())
                                    {
                                        // Each detail is copied field by field into a new object,
                                        // so the tree does not share instances with the converted
                                        // list. Any FormulaDetail member not listed here keeps its
                                        // default value in the tree.
                                        FormulaDetail fd = new FormulaDetail();
                                        fd.MaterialNo = item1.MaterialNo;
                                        fd.MaterialName = item1.MaterialName;
                                        fd.MaterialType = item1.MaterialType;
                                        fd.Weight = item1.Weight;
                                        fd.AreaNo = item1.AreaNo;
                                        fd.BarrelNo = item1.BarrelNo;
                                        fd.Batch = item1.Batch;
                                        fd.ConduitNo = item1.ConduitNo;
                                        fd.ConduitNoSort = item1.ConduitNoSort;
                                        fd.CurrentBatch = item1.CurrentBatch;
                                        fd.Drop = item1.Drop;
                                        fd.FormulaType = item1.FormulaType;
                                        fd.LineNo = item1.LineNo;
                                        fd.OverproofDown = item1.OverproofDown;
                                        fd.OverproofUp = item1.OverproofUp;
                                        fd.Section = item1.Section;
                                        fd.Speed = item1.Speed;
                                        fd.StopValue = item1.StopValue;
                                        fd.Inch = item1.Inch;
                                        fd.WorkOrderNo = item1.WorkOrderNo;
                                        fd.Sequence = item1.Sequence;
                                        fd.BucketNo = item1.BucketNo;
                                        fd.BucketGroupNo = item1.BucketGroupNo;
                                        section.listFormulaDetails.Add(fd);
                                    }
                                    scaleType.listSectionFormulas.Add(section);
                                }
                                work.listScaleFormulas.Add(scaleType);
                            }
                        }
                        else
                        {
                            // Returning here abandons the remaining groups. Groups handled before
                            // this point cannot have reached this branch, because they all use the
                            // same lookup.
                            return false;
                        }
                    }
                }

                // True means every group found its work order, or that there was no data to apply.
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
                return false;
            }
        }

        /// <summary>
        /// 修改工单批次状态
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <param name="Batch">完成批次</param>
        /// <param name="isComplete">工单是否完成</param>
        /// <returns></returns>
        public virtual bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // Exceptions are swallowed without logging and reported as false. For example, a null
            // CurrentWorkOrder makes the comparison below throw, and the call ends here.
            try
            {
                // The order must exist in the list as well as being current. Both checks have to
                // pass for the update to happen.
                WorkOrder work = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();

                if (work != null)
                {
                    // Progress is only recorded for the order that is currently running. Batch
                    // numbers for any other order number are rejected with false even when that
                    // order is in the list.
                    if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                    {
                        // Both the list entry and CurrentWorkOrder are written, so the values
                        // match whether or not the two references point to the same object.
                        work.FinishBatch = Batch;
                        work.isComplete = isComplete;
                        CurrentWorkOrder.isComplete = isComplete;
                        CurrentWorkOrder.FinishBatch = Batch;
                        // The production notification takes the batch without checking its own
                        // order number. The process notification is only updated when it is
                        // tracking this same order.
                        RealTimeValue.currentProductionNotify.Batch = Batch;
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
        /// 添加称量数据
        /// </summary>
        /// <param name="listWeighingRecordModels">称量记录列表</param>
        protected void AddWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Only scheduling failures reach this outer catch. Failures during the insert itself
            // are handled inside DoWork.
            try
            {
                // An empty list starts no worker. A null list throws here and is logged by the
                // outer catch.
                if (listWeighingRecordModels.Count > 0)
                {
                    // One worker is created per call, so overlapping calls can insert
                    // concurrently.
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        // DoWork runs on a thread-pool thread. The insert's exceptions are logged
                        // under the machine test log, so the caller is never told whether the
                        // records were saved.
                        worker.DoWork += (send, args) =>
                          {
                              try
                              {
                                  b_WeighingRecord.AddWeighingRecord(listWeighingRecordModels);
                              }
                              catch (Exception ex)
                              {
                                  Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                              }
                          };
                        // The completion handler runs after DoWork ends, whether the insert
                        // succeeded or failed.
                        worker.RunWorkerCompleted += (send, args) =>
                          {
                              worker.Dispose();
                          };
                        // The method returns as soon as the worker starts, before the insert has
                        // happened.
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 添加实时称量数据
        /// </summary>
        /// <param name="weighingRecordModel">称量记录Model</param>
        protected void AddWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // One background write per real-time record, with follow-up work chained in the
                // completion handler so that it runs after the write.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // A failure to write the record is logged only. The completion steps
                            // below still run afterwards.
                            b_WeighingRecord.AddRealTimeWeighingRecord(weighingRecordModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        // Unless the record is marked as the last meter, oldMeasurementOFF is
                        // called with the record's scale and step. It is called only after the
                        // insert attempt has finished, so it never runs ahead of the write.
                        if (!weighingRecordModel.isLastMeter)
                        {
                            oldMeasurementOFF(weighingRecordModel.ScaleNo, weighingRecordModel.MeasurementIndex);
                        }
                        // Stock figures are re-read after every real-time record, so the three
                        // stock slots reflect the material just consumed.
                        GetMaterialStock();
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 添加重称称量数据
        /// </summary>
        /// <param name="listWeighingRecheckRecordModels">称量记录列表</param>
        private void AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            try
            {
                // Same pattern as AddWeighingRecord: an empty list does nothing and a null list is
                // logged by the outer catch.
                if (listWeighingRecheckRecordModels.Count > 0)
                {
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (send, args) =>
                        {
                            try
                            {
                                // Recheck records go through their own insert call. Errors are
                                // logged and not reported back to the caller.
                                b_WeighingRecord.AddWeighingRecheckRecord(listWeighingRecheckRecordModels);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                            }
                        };
                        // Nothing else is chained after the recheck insert apart from disposing
                        // the worker.
                        worker.RunWorkerCompleted += (send, args) =>
                        {
                            worker.Dispose();
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 获取物料库存量
        /// </summary>
        private void GetMaterialStock()
        {
            try
            {
                // Called from the completion of AddWeighingRealTimeValue, so each real-time record
                // triggers one stock query on a fresh worker.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Dispose is called on the shared stock object before the query runs.
                            // Any reader sees the result of that call until the fields below are
                            // filled.
                            RealTimeValue.materialStockNotify.Dispose();
                            // A null DataSet or one without tables throws on the next line. The
                            // exception is logged and the slots are left as Dispose left them.
                            DataSet ds = b_MaterialAndTanks.GetMaterialStock();
                            // Rows map to slots by position: row 0 to slot 1, row 1 to slot 2, row
                            // 2 to slot 3. Rows beyond the third are ignored, and slots with no
                            // matching row are not written.
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        RealTimeValue.materialStockNotify.BucketNo1 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        // The stock text is parsed and re-rendered as a double, so
                                        // "12.50" is shown as "12.5". A non-numeric or null value
                                        // throws, and the loop stops at that row.
                                        RealTimeValue.materialStockNotify.MaterialStock1 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 1:
                                        RealTimeValue.materialStockNotify.BucketNo2 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        RealTimeValue.materialStockNotify.MaterialStock2 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    case 2:
                                        RealTimeValue.materialStockNotify.BucketNo3 = ds.Tables[0].Rows[i]["BucketNo"].ToString();
                                        RealTimeValue.materialStockNotify.MaterialStock3 = double.Parse(ds.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 前位料库存量
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="bucketsModel"></param>
        private void GetOldMaterialQty(string strScale, BucketsModel bucketsModel)
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Reads the quantity for the given bucket. The result goes to
                            // oldMaterialWeight rather than MaterialWeight, so the earlier
                            // material's figure is kept apart from the current one.
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);
                            // One table is enough here, whereas GetMaterialQty needs two.
                            if (ds != null && ds.Tables.Count > 0)
                            {
                                // Scale codes other than "1", "2" and "3" leave every real-time
                                // object unchanged.
                                switch (strScale)
                                {
                                    case "1":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            // The quantity is rounded down to a whole number
                                            // before display: 12.7 becomes "12", and -0.5 becomes
                                            // "-1".
                                            RealTimeValue.HostRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            // An empty result table clears the display value
                                            // rather than leaving an old figure on screen.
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
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // A null DataSet or one with no tables clears the old-material
                                // value for the matching scale.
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
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 实时称量值
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="bucketsModel"></param>
        private void GetMaterialQty(string strScale, BucketsModel bucketsModel)
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The query is expected to return the quantity in the first table and
                            // the barcode in the second.
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);
                            // Fewer than two tables falls through to the clearing branch, so a
                            // result with only the quantity table shows neither weight nor
                            // barcode.
                            if (ds != null && ds.Tables.Count > 1)
                            {
                                switch (strScale)
                                {
                                    case "1":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            // Weight is rounded down to a whole number, the same
                                            // as in GetOldMaterialQty, so 48.9 is shown as "48".
                                            RealTimeValue.HostRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                                        }
                                        // The barcode is checked separately from the quantity, so
                                        // a scale can show a weight with an empty barcode, or a
                                        // barcode with an empty weight.
                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            // Only the first barcode row is used, even if the
                                            // second table holds more than one row.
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
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // With no usable result, both weight and barcode are cleared for
                                // the scale, so stale values from the previous material are not
                                // left on screen.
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
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 修改工单状态
        /// </summary>
        /// <param name="workOrderModel">工单Model</param>
        protected virtual void ON_UpdateWorkOrderState(WorkOrderModel workOrderModel)
        {
            try
            {
                // The state update runs off the calling thread, and the schedule refresh is
                // chained to run after it.
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // An exception from the update is logged only, and the refresh below
                            // still runs.
                            b_WorkOrder.UpdateWorkOrderState(workOrderModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        // The schedule is refreshed after every attempt, even a failed one. The
                        // null check skips the call when nothing is subscribed.
                        if (RefreshSchedule != null)
                        {
                            RefreshSchedule();
                        }
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }

        /// <summary>
        /// 修改工单重开状态
        /// </summary>
        private void UpdateWorkOrderResetState()
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // A newly constructed WorkOrderModel is passed with no field set here,
                            // so the call carries no order number or state from this class.
                            b_WorkOrder.UpdateWorkOrderResetState(new WorkOrderModel());
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.MachineTestLog);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        // As in ON_UpdateWorkOrderState, the schedule refresh follows the reset
                        // attempt whether or not it succeeded.
                        if (RefreshSchedule != null)
                        {
                            RefreshSchedule();
                        }

                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }
     
        /// <summary>
        /// 发送计量信号
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="MeasurementIndex"></param>
        private void MeasurementON(string strScale, int MeasurementIndex)
        {
            // Starts one measurement step for a scale. The step is 1-based and counts the current
            // section's details in Sequence order.
            try
            {
                //写入生产日志
                arrLog = new ArrayList();
                arrLog.Add("计量开始");
                arrLog.Add("磅秤：" + strScale);
                arrLog.Add("计量顺序：" + MeasurementIndex);
                Log.GetIns().WriteReadmeLog(arrLog, LogType.ProductLog);

                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            FormulaDetail fd = null;
                            // The formula type is matched against the scale code string, for
                            // example "2" for the deputy scale.
                            ScaleFormulaType st = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (st != null)
                            {
                                // Only the first section in the Metering state is used. If no
                                // section is metering, fd stays null and the display is cleared
                                // below.
                                SectionFormula sc = st.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (sc != null)
                                {
                                    // The upper bound is checked: with 3 details, a step of 4
                                    // leaves fd null. A step of 0 or below passes this check and
                                    // the indexer throws, so the catch logs the error and the
                                    // display fields are not written.
                                    if (sc.listFormulaDetails.Count >= (MeasurementIndex))
                                    {
                                        // Details are sorted by Sequence before indexing, so with
                                        // Sequences 3, 1 and 2, step 2 picks the detail with
                                        // Sequence 2 whatever order the list holds.
                                        fd = sc.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];

                                        BucketsModel bucketsModel = new BucketsModel();
                                        // The bucket query receives the detail's area number plus
                                        // one, so an area number of 0 on the detail is queried as
                                        // 1.
                                        bucketsModel.AreaNo = fd.AreaNo + 1;
                                        bucketsModel.MaterialNo = fd.MaterialNo;
                                        bucketsModel.PlcBucketNo = fd.BarrelNo;
                                        bucketsModel.BucketGroup = fd.BucketGroupNo;
                                        // The quantity and barcode lookup starts its own worker
                                        // and runs alongside the set-value writes below. The two
                                        // sets of fields can therefore update in either order.
                                        GetMaterialQty(strScale, bucketsModel);
                                    }
                                }
                            }
                            // A null fd, meaning no matching formula type, no metering section or
                            // a step out of range, sets the scale's set value to 0 and clears
                            // bucket and material fields.
                            switch (strScale)
                            {
                                case "1":
                                    // The formula weight is converted through double to the
                                    // decimal set value. A weight of 25.5 is shown as 25.5, and a
                                    // missing detail shows 0.
                                    RealTimeValue.HostRealTimeValue.SetValue = fd == null ? 0 : (decimal)(double)fd.Weight;                                    
                                    RealTimeValue.HostRealTimeValue.BucketNo = fd != null ? fd.BucketNo : "";
                                    RealTimeValue.HostRealTimeValue.MaterialNo = fd != null ? fd.MaterialNo : "";
                                    RealTimeValue.HostRealTimeValue.MaterialName = fd != null ? fd.MaterialName : "";
                                    break;
                                case "2":
                                    RealTimeValue.DeputyRealTimeValue.SetValue = fd == null ? 0 : (decimal)(double)fd.Weight;
                                    RealTimeValue.DeputyRealTimeValue.BucketNo = fd != null ? fd.BucketNo : "";
                                    RealTimeValue.DeputyRealTimeValue.MaterialNo = fd != null ? fd.MaterialNo : "";
                                    RealTimeValue.DeputyRealTimeValue.MaterialName = fd != null ? fd.MaterialName : "";
                                    break;
                                case "3":
                                    RealTimeValue.LiquidRealTimeValue.SetValue = fd == null ? 0 : (decimal)(double)fd.Weight;
                                    RealTimeValue.LiquidRealTimeValue.BucketNo = fd != null ? fd.BucketNo : "";
                                    RealTimeValue.LiquidRealTimeValue.MaterialNo = fd != null ? fd.MaterialNo : "";
                                    RealTimeValue.LiquidRealTimeValue.MaterialName = fd != null ? fd.MaterialName : "";
                                    break;
                                default:
                                    break;
                            }
                            // The result is stored, but the completion handler does not read it.
                            args.Result = 0;

                        }
                        catch (Exception ex)
                        {
                            // Errors inside the worker go to the database log, unlike the other
                            // workers in this class, which use the machine test log.
                            Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
                        }

                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.DataBaseLog);
            }
        }
        #endregion
    }
}
