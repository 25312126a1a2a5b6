/*
 * Runs this weighing control's record keeping and formula setup. Each database read or write goes
 * onto its own BackgroundWorker: DoWork logs and swallows every exception, RunWorkerCompleted
 * disposes the worker, and callers return at once without seeing a database error. Stock reads
 * copy results into the shared SystemClass.RealTimeValue notify objects, and record inserts hand
 * the given models to b_WeighingRecord. UpdateCurrentBatchFormula and UpdateRubberFormula build
 * per-batch formula trees from listWorkOrders and bump batch counters. UpdateWeighingRealTimeValue
 * later marks single details in the batch tree as complete.
 */
using AutoScale.BLL;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using Common;
using DataBackupRestore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using WinFrom = System.Windows.Forms;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : System.Windows.Controls.Control
    {
        #region Business...
        /// <summary>
        /// 获取物料库存
        /// </summary>
        private void GetOldMaterialQty(string strScale, BucketsModel bucketsModel)
        {
            // The outer try only covers creating and starting the worker. Exceptions thrown during
            // the read are caught inside DoWork and logged with a different log type.
            try
            {
                // A new worker is made on every call, so repeated calls can run reads in parallel.
                // Whichever finishes last writes the shared oldMaterialWeight.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                // DoWork runs on a thread-pool thread. The result is written straight into the
                // static real-time value objects, not passed back through the worker's Result.
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        // The query is keyed by the bucket model passed in. Only the first row of
                        // the first table is used.
                        DataSet dataSet = this.b_MaterialAndTanks.GetMaterialQty(bucketsModel);
                        if (dataSet != null && dataSet.Tables.Count > 0)
                        {
                            // strScale picks which real-time value set receives the quantity. Any
                            // value other than "1", "2" or "3" matches no case, and nothing is
                            // written.
                            switch (strScale)
                            {
                                case "1":
                                    {
                                        if (dataSet.Tables[0].Rows.Count > 0)
                                        {
                                            // The quantity is parsed as a double and rounded down
                                            // before being stored as text. For example, "123.8"
                                            // becomes 123 and is stored as "123"; "-0.5" floors to
                                            // -1. A non-numeric MaterialQty throws, which is
                                            // logged, and the field keeps its old value.
                                            SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(dataSet.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            // An empty string marks "no stock known" when the
                                            // query returned a table with no rows.
                                            SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    }
                                // Same floor-and-store logic as the first case, aimed at
                                // DeputyRealTimeValue.
                                case "2":
                                    {
                                        if (dataSet.Tables[0].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(dataSet.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    }
                                // Same floor-and-store logic, aimed at LiquidRealTimeValue.
                                case "3":
                                    {
                                        if (dataSet.Tables[0].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = Math.Floor(Convert.ToDouble(dataSet.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                                        }
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // A null DataSet, or one with no tables, clears the selected scale's
                            // value the same way an empty table does. Stale stock is never left
                            // showing.
                            switch (strScale)
                            {
                                case "1":
                                    {
                                        SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    }
                                case "2":
                                    {
                                        SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    }
                                case "3":
                                    {
                                        SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";
                                        break;
                                    }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged with the weighing-record error type and then
                        // dropped, so the worker still completes normally.
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                // RunWorkerCompleted fires after DoWork, including when DoWork caught an
                // exception, so the worker is always disposed here.
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    backgroundWorker.Dispose();
                };
                // Starts the read and returns at once. The caller cannot tell when or whether
                // oldMaterialWeight has been updated.
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 获取料罐物料库存
        /// </summary>
        internal void GetMaterialStock()
        {
            // Reloads stock for up to three buckets into the shared materialStockNotify object, on
            // a worker thread.
            try
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        // The shared notify object has Dispose called on it before any row is
                        // read, and it is then refilled from the query. If the query fails, it
                        // stays in whatever state Dispose left it.
                        SystemClass.RealTimeValue.materialStockNotify.Dispose();
                        // A null result, or one with no tables, throws on the Tables[0] access
                        // below. The catch logs it.
                        DataSet dataSet = this.b_MaterialAndTanks.GetMaterialStock();
                        // Row position, not any column value, decides which slot a row fills. The
                        // rows' order as returned by the query therefore fixes which bucket shows
                        // in slot 1, 2 or 3.
                        for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                        {
                            // Only indices 0, 1 and 2 have a case. A fourth and later rows are
                            // read by the loop but ignored.
                            switch (i)
                            {
                                case 0:
                                    {
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo1 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        // The stock is round-tripped through double to normalise
                                        // its text. For example, "12.50" is shown as "12.5".
                                        // Non-numeric text throws, and any slots not yet filled
                                        // are left unset.
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock1 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    }
                                case 1:
                                    {
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo2 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock2 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    }
                                case 2:
                                    {
                                        SystemClass.RealTimeValue.materialStockNotify.BucketNo3 = dataSet.Tables[0].Rows[i]["BucketNo"].ToString();
                                        SystemClass.RealTimeValue.materialStockNotify.MaterialStock3 = double.Parse(dataSet.Tables[0].Rows[i]["MaterialStock"].ToString()).ToString();
                                        break;
                                    }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 添加实时称量值
        /// </summary>
        /// <param name="ScaleType">料秤类型  1-主称；2-副称</param>
        /// <param name="weighingRecordModel">称量值实体</param>
        protected void AddWeighingRealTimeValue(string ScaleType, WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // The insert runs in the background. The follow-up steps are wired to
                // RunWorkerCompleted, so they start only after the insert attempt has ended.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        // A failed insert is logged inside DoWork. The completion handler below
                        // therefore still runs its follow-up steps even when nothing was stored.
                        this.b_WeighingRecord.AddRealTimeWeighingRecord(weighingRecordModel);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    // isLastMeter skips the measurement switch-off. Every other record turns off
                    // the measurement named by its ScaleNo and MeasurementIndex.
                    if (weighingRecordModel.isLastMeter)
                    {
                    }
                    else
                    {
                        this.oldMeasurementOFF(weighingRecordModel.ScaleNo, weighingRecordModel.MeasurementIndex);
                    }
                    // The stock refresh starts here, after the insert attempt has finished, so its
                    // query is not issued while the insert is still running. It starts yet another
                    // worker, so the refresh itself completes later.
                    this.GetMaterialStock();
                    // Subscribers to RefreshBucketStock are raised in the completed handler, on
                    // the synchronization context captured when RunWorkerAsync was called. With no
                    // subscribers, the null-conditional call does nothing.
                    this.RefreshBucketStock?.Invoke();
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 更新实时称量值
        /// </summary>
        /// <param name="ScaleType">料秤类型  1-主称；2-副称</param>
        /// <param name="weighingRecordModel">称量值实体</param>
        protected void UpdateWeighingRealTimeValue(string ScaleType, WeighingRecordModel weighingRecordModel)
        {
            try
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                // Finds the detail that matches this weighing record in the current batch tree and
                // records its actual weight. The tree is built by UpdateCurrentBatchFormula.
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        FormulaDetailModel formulaDetailModel = null;

                        // ScaleType is matched against FormulaType as a string, so it must use the
                        // same codes that UpdateCurrentBatchFormula copied from the work order,
                        // such as "1". Only the first match is used.
                        ScaleFormulaModel scaleFormulaModel = this.CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();
                        if (scaleFormulaModel != null)
                        {
                            // Only the section currently in the Metering state is updated. If no
                            // section is metering, nothing is marked complete, but the list is
                            // still refreshed.
                            SectionFormulaModel sfModel = scaleFormulaModel.listSectionFormulas.Where(sms => sms.meteringState == AutoWeighingSystem.Business.CustomModel.MeteringStateEnum.Metering).FirstOrDefault();
                            if (sfModel != null)
                            {
                                // MeasurementIndex is 1-based. This check stops indices past the
                                // end, but an index of 0 or less gives a negative position below,
                                // which throws and is logged.
                                if (sfModel.listFormulaDetails.Count >= weighingRecordModel.MeasurementIndex)
                                {
                                    // Details are ordered by Sequence, not by list order, before
                                    // indexing. For example, sequences 5, 1, 9 with
                                    // MeasurementIndex 2 are sorted to 1, 5, 9, and the detail
                                    // with sequence 5 is picked. Equal sequences keep their list
                                    // order, because OrderBy is stable.
                                    formulaDetailModel = sfModel.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[weighingRecordModel.MeasurementIndex - 1];
                                    // The completion state and actual value are set on the shared
                                    // detail object held in CurrentWorkOrder, from the worker
                                    // thread.
                                    formulaDetailModel.materialMeteringState = MaterialMeteringStateEnum.MeteringComplete;
                                    formulaDetailModel.ActualValue = weighingRecordModel.WeighingValue;
                                }
                            }
                        }
                        // The refresh is called from DoWork, on the worker thread, and runs
                        // whether or not a detail was found.
                        this.ScaleMeteringListRefreshShow();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 添加实时胶料称量值
        /// </summary>
        /// <param name="weighingRecordModel">称量值实体</param>
        protected void AddRubberWeighingRealTimeValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // Four guards must all pass before a rubber record is written: a non-null model, a
                // non-null check model, BuckleWeight true, and a Barcode other than the empty
                // string. If any guard fails, the method returns silently.
                if (weighingRecordModel != null)
                {
                    if (weighingRecordModel.rubberCheckModel != null)
                    {
                        //如果扣重成功
                        if (weighingRecordModel.rubberCheckModel.BuckleWeight)
                        {
                            // A null Barcode is not equal to the empty string, so it is not
                            // filtered here.
                            if (weighingRecordModel.Barcode != "")
                            {
                                BackgroundWorker backgroundWorker = new BackgroundWorker();
                                backgroundWorker.DoWork += (send, args) =>
                                {
                                    try
                                    {
                                        // The model is passed to the business layer as the same
                                        // instance the caller holds. This method makes no copy.
                                        this.b_WeighingRecord.AddRubberRealTimeWeighingRecord(weighingRecordModel);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                                    }
                                };
                                backgroundWorker.RunWorkerCompleted += (send, args) =>
                                {
                                    backgroundWorker.Dispose();
                                };
                                backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }
        #endregion

        #region Database...
        /// <summary>
        /// 3.7.1.胶料条码码垛
        /// </summary>
        protected void AddRubberValue(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // Writes the rubber barcode record in the background. Any error is logged, and the
                // caller gets no result.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        this.b_WeighingRecord.AddRubberBarcode(weighingRecordModel);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 生成24小时详细称量记录信息
        /// </summary>
        protected void AddWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            try
            {
                // An empty list starts no worker. A null list throws on Count, and the outer catch
                // logs that.
                if (listWeighingRecordModels.Count > 0)
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The worker reads the same list instance the caller passed. Nothing
                            // here copies it, so changing the list before the worker runs changes
                            // what gets written.
                            this.b_WeighingRecord.AddWeighingRecord(listWeighingRecordModels);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 生成24小时详细复称称量记录信息
        /// </summary>
        private void AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> listWeighingRecheckRecordModels)
        {
            try
            {
                // Same guard as AddWeighingRecord: empty lists are skipped, and a null list is
                // logged by the outer catch.
                if (listWeighingRecheckRecordModels.Count > 0)
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The recheck list is handed over by reference and written on the
                            // worker thread.
                            this.b_WeighingRecord.AddWeighingRecheckRecord(listWeighingRecheckRecordModels);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                        }

                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }

        /// <summary>
        /// 3.4.工单完整数据记录表
        /// </summary>
        protected virtual void AddWorkOrderCompletion(WorkOrderCompletionModel workOrderCompletionModel)
        {
            try
            {
                // Derived controls may override this method. The base version only queues a single
                // business-layer insert of the completion model.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += (send, args) =>
                {
                    try
                    {
                        this.b_WeighingRecord.AddWorkOrderCompletion(workOrderCompletionModel);
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.WeighingRecordBLLErrorError);
                    }
                };
                backgroundWorker.RunWorkerCompleted += (send, args) =>
                {
                    backgroundWorker.Dispose();
                };
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
            }
        }
        #endregion

        #region Update...
        /// <summary>
        /// 下载完生产配方后，根据标准工单对当前批次称量值集合对象初始化
        /// </summary>
        protected virtual bool UpdateCurrentBatchFormula(string LineNo)
        {
            // isSuccess becomes true only when the work order was found and at least one
            // auto-discharge scale formula was built for it.
            bool isSuccess;
            AutoWeighingSystem.Business.CustomModel.WorkOrderModel workOrderModel;
            AutoWeighingSystem.Business.CustomModel.ScaleFormulaModel scaleFormulaModel;
            AutoWeighingSystem.Business.CustomModel.SectionFormulaModel sectionFormulaModel;
            AutoWeighingSystem.Business.CustomModel.FormulaDetailModel formulaDetailModel;
            try
            {
                isSuccess = false;
                // The work order is picked by line number. The first match wins if several share a
                // LineNo.
                workOrderModel = this.listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                // CurrentWorkOrder has Dispose called before the lookup result is checked, so this
                // happens even when no work order matches.
                this.CurrentWorkOrder.Dispose();
                if (workOrderModel != null)
                {
                    // The counter is raised on the stored work order in listWorkOrders itself. The
                    // batch being prepared is the next one; for example, CurrentBatch 4 becomes 5,
                    // and every section and detail built below carries 5.
                    workOrderModel.CurrentBatch = workOrderModel.CurrentBatch + 1;

                    foreach (var ft in workOrderModel.listScaleFormulas)
                    {
                        scaleFormulaModel = new AutoWeighingSystem.Business.CustomModel.ScaleFormulaModel();
                        scaleFormulaModel.listSectionFormulas = new List<SectionFormulaModel>();
                        scaleFormulaModel.FormulaType = ft.FormulaType;

                        // Formula types "1", "2" and "3" become auto-discharge. Any other code,
                        // including "0", becomes manual-discharge and gets sections with empty
                        // detail lists.
                        switch (ft.FormulaType)
                        {
                            case "1":
                                scaleFormulaModel.ScaleFormulaType = AutoWeighingSystem.Business.CustomModel.ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            case "2":
                                scaleFormulaModel.ScaleFormulaType = AutoWeighingSystem.Business.CustomModel.ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            case "3":
                                scaleFormulaModel.ScaleFormulaType = AutoWeighingSystem.Business.CustomModel.ScaleFormulaTypeEnum.AutoDischarge;
                                break;
                            default:
                                scaleFormulaModel.ScaleFormulaType = AutoWeighingSystem.Business.CustomModel.ScaleFormulaTypeEnum.ManualDischarge;
                                break;
                        }

                        // Every source section is copied into a fresh SectionFormulaModel. Each
                        // starts in the DownloadFormula state with its own new detail list, so the
                        // stored work order's sections are never changed.
                        foreach (var sf in ft.listSectionFormulas)
                        {
                            sectionFormulaModel = new SectionFormulaModel();
                            sectionFormulaModel.WorkOrderNo = workOrderModel.WorkOrderNo;
                            sectionFormulaModel.CurrentBatch = workOrderModel.CurrentBatch;
                            sectionFormulaModel.Section = sf.Section;
                            sectionFormulaModel.Interval = sf.Interval;
                            sectionFormulaModel.meteringState = MeteringStateEnum.DownloadFormula;    //下载完成状态
                            sectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();

                            if (scaleFormulaModel.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge)
                            {
                                // For auto-discharge, the detail list is laid out by strConduitNo
                                // rather than by the formula. There is exactly one detail per
                                // conduit, in strConduitNo order, whether or not the formula uses
                                // that conduit.
                                for (int i = 0; i < strConduitNo.Length; i++)
                                {
                                    formulaDetailModel = new AutoWeighingSystem.Business.CustomModel.FormulaDetailModel();
                                    // ConduitNoSort is 1-based. The first conduit gets 1.
                                    formulaDetailModel.ConduitNoSort = i + 1;   //PLC点位顺序
                                    formulaDetailModel.ConduitNo = strConduitNo[i];
                                    // Conduits with no matching formula line keep Sequence 13 and
                                    // default values for everything else.
                                    formulaDetailModel.Sequence = 13;

                                    // Every formula line is scanned for each conduit. If two lines
                                    // name the same conduit, the later one overwrites the earlier.
                                    foreach (var fdm in sf.listFormulaDetails)
                                    {
                                        if (fdm.ConduitNo == strConduitNo[i])
                                        {
                                            formulaDetailModel.AreaNo = fdm.AreaNo;
                                            formulaDetailModel.BarrelNo = fdm.BarrelNo;
                                            formulaDetailModel.Batch = fdm.Batch;
                                            formulaDetailModel.CurrentBatch = sectionFormulaModel.CurrentBatch;
                                            formulaDetailModel.FormulaType = fdm.FormulaType;
                                            formulaDetailModel.LineNo = fdm.LineNo;
                                            formulaDetailModel.MaterialNo = fdm.MaterialNo;
                                            formulaDetailModel.MaterialName = fdm.MaterialName;
                                            formulaDetailModel.SetValue = fdm.SetValue;
                                            // Speed, Drop, StopValue, OverproofDown and Inch
                                            // arrive as offsets and are turned into absolute
                                            // weights below SetValue, floored at 0. With SetValue
                                            // 50 and Speed 5, Speed becomes 45. With SetValue 3
                                            // and Speed 5, it becomes 0.
                                            formulaDetailModel.Speed = fdm.SetValue - fdm.Speed > 0 ? fdm.SetValue - fdm.Speed : 0;
                                            formulaDetailModel.Drop = fdm.SetValue - fdm.Drop > 0 ? fdm.SetValue - fdm.Drop : 0;
                                            formulaDetailModel.StopValue = fdm.SetValue - fdm.StopValue > 0 ? fdm.SetValue - fdm.StopValue : 0;
                                            // The upper tolerance is added, not subtracted, and is
                                            // not clamped. For example, SetValue 50 with
                                            // OverproofUp 0.2 gives 50.2.
                                            formulaDetailModel.OverproofUp = fdm.SetValue + fdm.OverproofUp;
                                            formulaDetailModel.OverproofDown = fdm.SetValue - fdm.OverproofDown > 0 ? fdm.SetValue - fdm.OverproofDown : 0;
                                            formulaDetailModel.Inch = fdm.SetValue - fdm.Inch > 0 ? fdm.SetValue - fdm.Inch : 0;
                                            formulaDetailModel.Section = fdm.Section;
                                            formulaDetailModel.Sequence = fdm.Sequence;
                                            formulaDetailModel.WorkOrderNo = fdm.WorkOrderNo;
                                            formulaDetailModel.BucketNo = fdm.BucketNo;
                                            formulaDetailModel.BucketGroupNo = fdm.BucketGroupNo;
                                            formulaDetailModel.StartTime = "";
                                            // Timing fields are reset so that no values from an
                                            // earlier batch carry over into this one.
                                            formulaDetailModel.HighSpeedTime = 0;
                                            formulaDetailModel.LowSpeedTime = 0;
                                            formulaDetailModel.materialMeteringState = MaterialMeteringStateEnum.WaitMetering;    //称量状态
                                        }
                                    }
                                    // The detail is added whether matched or not. The list length
                                    // always equals strConduitNo.Length for auto-discharge
                                    // sections.
                                    sectionFormulaModel.listFormulaDetails.Add(formulaDetailModel);
                                }
                            }

                            scaleFormulaModel.listSectionFormulas.Add(sectionFormulaModel);
                        }
                        this.CurrentWorkOrder.listScaleFormulas.Add(scaleFormulaModel);
                    }
                }

                // The header is copied only when an auto-discharge scale formula exists. If the
                // work order has only manual-discharge formulas, the method returns false although
                // the batch counter above was already raised.
                if (this.CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == ScaleFormulaTypeEnum.AutoDischarge).Count() > 0)
                {
                    this.CurrentWorkOrder.WorkOrderNo = workOrderModel.WorkOrderNo;
                    this.CurrentWorkOrder.FinishBatch = workOrderModel.FinishBatch;
                    this.CurrentWorkOrder.Batch = workOrderModel.Batch;
                    this.CurrentWorkOrder.BU_Code = workOrderModel.BU_Code;
                    this.CurrentWorkOrder.FormulaNo = workOrderModel.FormulaNo;
                    this.CurrentWorkOrder.FormulaName = workOrderModel.FormulaName;
                    this.CurrentWorkOrder.LineNo = workOrderModel.LineNo;
                    this.CurrentWorkOrder.StartBatch = workOrderModel.StartBatch;
                    this.CurrentWorkOrder.CurrentBatch = workOrderModel.CurrentBatch;
                    this.CurrentWorkOrder.isComplete = workOrderModel.isComplete;
                    // Success is set before the event and notify steps. An exception there is
                    // caught below and resets the result to false.
                    isSuccess = true;

                    #region 打印日志
                    // UpdateWorkBatch is raised and the log line written only when something
                    // subscribes to that event.
                    if (this.UpdateWorkBatch != null)
                    {
                        this.UpdateWorkBatch();
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("（启动或换批时）更新要生产批次的配方明细，刷新包装秤人机上的密炼机排程");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Normal);
                    }
                    #endregion

                    #region 当前生产最小单元界面通知
                    // These notify fields are copied from CurrentWorkOrder after it has been
                    // filled above, so they show the batch just prepared.
                    SystemClass.RealTimeValue.currentProductionNotify.WorkOrderNo = this.CurrentWorkOrder.WorkOrderNo;
                    SystemClass.RealTimeValue.currentProductionNotify.CurrentBatch = this.CurrentWorkOrder.CurrentBatch;
                    SystemClass.RealTimeValue.currentProductionNotify.Batch = this.CurrentWorkOrder.FinishBatch;
                    SystemClass.RealTimeValue.currentProductionNotify.FormulaNo = this.CurrentWorkOrder.FormulaNo;
                    SystemClass.RealTimeValue.currentProductionNotify.FormulaName = this.CurrentWorkOrder.FormulaName;
                    SystemClass.RealTimeValue.currentProductionNotify.LineNo = this.CurrentWorkOrder.LineNo;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception while building the tree is logged, and the method reports false.
                // CurrentWorkOrder may be left partly filled.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// 下载完生产胶料研炼配方后，根据标准工单对当前批次称量值集合对象初始化
        /// </summary>
        protected virtual bool UpdateRubberFormula(string WorkOrderNo)
        {
            AutoWeighingSystem.Business.CustomModel.WorkOrderModel workOrderModel;
            AutoWeighingSystem.Business.CustomModel.ScaleFormulaModel scaleFormulaModel;
            AutoWeighingSystem.Business.CustomModel.SectionFormulaModel sectionFormulaModel;
            AutoWeighingSystem.Business.CustomModel.FormulaDetailModel formulaDetailModel;
            try
            {
                // The rubber formula is found by work order number, not by line number as in
                // UpdateCurrentBatchFormula.
                workOrderModel = this.listWorkOrders.Where(ln => ln.WorkOrderNo == WorkOrderNo).FirstOrDefault();
                if (workOrderModel != null)
                {
                    // Only the scale formula with type "0" is used. If the work order has none,
                    // nothing changes, and the method still returns true.
                    scaleFormulaModel = workOrderModel.listScaleFormulas.Where(ft => ft.FormulaType == "0").FirstOrDefault();
                    if (scaleFormulaModel != null)
                    {
                        // The rubber batch counter is separate from CurrentBatch and is raised on
                        // the stored work order. For example, CurrentRubberBatch 2 becomes 3.
                        workOrderModel.CurrentRubberBatch = workOrderModel.CurrentRubberBatch + 1;
                        this.CurrentRubberWorkOrder.WorkOrderNo = workOrderModel.WorkOrderNo;
                        this.CurrentRubberWorkOrder.FinishBatch = workOrderModel.FinishBatch;
                        this.CurrentRubberWorkOrder.Batch = workOrderModel.Batch;
                        this.CurrentRubberWorkOrder.BU_Code = workOrderModel.BU_Code;
                        this.CurrentRubberWorkOrder.FormulaNo = workOrderModel.FormulaNo;
                        this.CurrentRubberWorkOrder.LineNo = workOrderModel.LineNo;
                        this.CurrentRubberWorkOrder.StartBatch = workOrderModel.StartBatch;
                        this.CurrentRubberWorkOrder.CurrentRubberBatch = workOrderModel.CurrentRubberBatch;


                        #region 当前胶料生产最小单元界面通知
                        // The rubber notify is filled from the stored work order before the
                        // section tree is built, so it changes even if building the sections then
                        // throws.
                        SystemClass.RealTimeValue.currentRubberNotify.WorkOrderNo = workOrderModel.WorkOrderNo;
                        SystemClass.RealTimeValue.currentRubberNotify.Batch = workOrderModel.Batch;
                        SystemClass.RealTimeValue.currentRubberNotify.FinishBatch = workOrderModel.FinishBatch;
                        SystemClass.RealTimeValue.currentRubberNotify.FormulaNo = workOrderModel.FormulaNo;
                        SystemClass.RealTimeValue.currentRubberNotify.FormulaName = workOrderModel.FormulaName;
                        #endregion

                        // Sections are copied in ascending Section order. Details inside each
                        // section keep their source order.
                        foreach (var sf in scaleFormulaModel.listSectionFormulas.OrderBy(s => s.Section))
                        {
                            sectionFormulaModel = new SectionFormulaModel();
                            sectionFormulaModel.WorkOrderNo = workOrderModel.WorkOrderNo;
                            sectionFormulaModel.CurrentBatch = workOrderModel.CurrentRubberBatch;
                            sectionFormulaModel.Section = sf.Section;
                            sectionFormulaModel.Interval = sf.Interval;
                            sectionFormulaModel.meteringState = MeteringStateEnum.DownloadFormula;    //下载完成状态
                            sectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();

                            // Unlike the auto-discharge path, details are copied one-for-one with
                            // their own ConduitNo and ConduitNoSort, with no conduit table
                            // involved.
                            foreach (var fdm in sf.listFormulaDetails)
                            {
                                formulaDetailModel = new FormulaDetailModel();
                                formulaDetailModel.ConduitNo = fdm.ConduitNo;
                                formulaDetailModel.ConduitNoSort = fdm.ConduitNoSort;
                                formulaDetailModel.AreaNo = fdm.AreaNo;
                                formulaDetailModel.BarrelNo = fdm.BarrelNo;
                                formulaDetailModel.Batch = fdm.Batch;
                                formulaDetailModel.CurrentBatch = sectionFormulaModel.CurrentBatch;
                                formulaDetailModel.FormulaType = fdm.FormulaType;
                                formulaDetailModel.LineNo = fdm.LineNo;
                                formulaDetailModel.MaterialNo = fdm.MaterialNo;
                                formulaDetailModel.MaterialName = fdm.MaterialName;
                                formulaDetailModel.MaterialType = fdm.MaterialType;
                                formulaDetailModel.Section = fdm.Section;
                                formulaDetailModel.Sequence = fdm.Sequence;
                                formulaDetailModel.SetValue = fdm.SetValue;
                                // Same offset-to-threshold conversion as
                                // UpdateCurrentBatchFormula, floored at 0. For example, SetValue
                                // 20 with Drop 1.5 gives Drop 18.5. No Inch value is derived on
                                // this path.
                                formulaDetailModel.Speed = fdm.SetValue - fdm.Speed > 0 ? fdm.SetValue - fdm.Speed : 0;
                                formulaDetailModel.Drop = fdm.SetValue - fdm.Drop > 0 ? fdm.SetValue - fdm.Drop : 0;
                                formulaDetailModel.StopValue = fdm.SetValue - fdm.StopValue > 0 ? fdm.SetValue - fdm.StopValue : 0;
                                formulaDetailModel.OverproofUp = fdm.SetValue + fdm.OverproofUp;
                                formulaDetailModel.OverproofDown = fdm.SetValue - fdm.OverproofDown > 0 ? fdm.SetValue - fdm.OverproofDown : 0;
                                formulaDetailModel.WorkOrderNo = fdm.WorkOrderNo;
                                formulaDetailModel.materialMeteringState = MaterialMeteringStateEnum.WaitMetering;    //称量状态
                                sectionFormulaModel.listFormulaDetails.Add(formulaDetailModel);
                            }
                            // Sections are appended to listRubberSectionFormulas. Nothing in this
                            // method clears the list first, so any entries already in it stay in
                            // front of the new ones.
                            this.CurrentRubberWorkOrder.listRubberSectionFormulas.Add(sectionFormulaModel);
                        }
                    }
                }
                else
                {
                    // False is returned only when no work order carries this number.
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.NormalServicesError);
                // An exception is logged and reported as false. Counters and notify values already
                // changed above stay changed.
                return false;
            }
        }
        #endregion
    }
}
