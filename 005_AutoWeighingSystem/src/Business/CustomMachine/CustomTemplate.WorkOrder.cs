/*
 * Manages the work-order side of the custom machine template: the start button's state
 * transitions, loading pending work orders into a nested model tree, rebuilding one loaded order's
 * formula, and background database writes and stock lookups. Rows from b_WorkOrder are grouped
 * into work order, then scale formula by FormulaType, then section by Section and Interval, then
 * detail rows, and the resulting orders are appended to the shared listWorkOrders. InitFunction
 * must run first, because it fills strLineNo, and the start paths pass that array on to
 * OnGetWorkOrder. UpdateFormulaDetail only edits orders already in listWorkOrders. State writes
 * and stock queries run on BackgroundWorker threads, so they finish after their caller returns.
 */
using Common;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AutoScale.Model.AWS;
using UserAuthority;
using MQTTJsonFormat;
using CustomControl;
using MQTTnet;

namespace AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplate : Control
    {
        #region MyRegion

        /// <summary>
        /// Raises RubberMaterialChange with the material number, weight and batch; the null check
        /// makes this a no-op when no handler is attached.
        /// </summary>
        protected virtual void OnRubberMaterialChange(string MaterialNo, decimal MaterialWeight, int Batch)
        {
            if (RubberMaterialChange != null)
            {
                RubberMaterialChange(MaterialNo, MaterialWeight, Batch);
            }
        }

        /// <summary>
        /// Raises UpdateWorkBatch when a handler is attached, and does nothing otherwise.
        /// </summary>
        protected virtual void OnUpdateWorkBatch()
        {
            if (UpdateWorkBatch != null)
            {
                UpdateWorkBatch();
            }
        }
        #endregion


        /// <summary>
        /// Start button handler. The same button acts as start, cancel, pause or resume, depending
        /// on runningState.
        /// </summary>
        protected virtual void OnBtnStartClick()
        {
            try
            {
                switch (runningState)
                {
                    case RunningState.IDLE:
                        // While the LiquidStressShortage alarm flag is set, the click is ignored
                        // without a message and nothing is loaded.
                        if (SystemClass.RealTimeValue.MachineAlarm.LiquidStressShortage)
                        {
                            return;
                        }

                        // The EncryptDogMtd check must pass before any work order is loaded. On
                        // failure the method returns and listWorkOrders is left as it was.
                        EncryptDogMtd encryptDogMtd = new EncryptDogMtd();
                        encryptDogMtd.WORunEncryptDogCheck();
                        if (!encryptDogMtd.EncryptDogState)
                        {
                            return;
                        }

                        // Clearing first keeps orders from an earlier run out of the list that the
                        // ready state will use.
                        listWorkOrders.Clear();
                        OnGetWorkOrder(strLineNo);

                        // Readiness is entered only when the reload leaves at least one order in
                        // listWorkOrders; with none, the state stays IDLE.
                        if (listWorkOrders.Count > 0)
                        {
                            OnSystemReadyON();
                        }
                        break;
                    // A second click while Ready works as a cancel: it sets MState back to IDLE
                    // and resets the system.
                    case RunningState.Ready:
                        MState = RunningState.IDLE;
                        SystemReset();
                        break;
                    // While RUNNING the click pauses, and while paused it resumes, so the button
                    // toggles between these two states.
                    case RunningState.RUNNING:
                        OnPauseON();
                        break;
                    case RunningState.Pause:
                        OnPauseOFF();
                        break;
                    // Clicks in the Error state, or in any state not listed, have no effect.
                    case RunningState.Error:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failure here never escapes the
                // button handler.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Same load-and-ready sequence as the IDLE branch of OnBtnStartClick, but without the
        /// alarm and EncryptDogMtd checks, and it first writes a flow log entry. Returns true only
        /// when at least one work order was loaded and OnSystemReadyON was called; it returns false
        /// on an empty list or an exception.
        /// </summary>
        public virtual bool OnSystemRun()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("点击启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程);

                listWorkOrders.Clear();
                OnGetWorkOrder(strLineNo);

                if (listWorkOrders.Count > 0)
                {
                    OnSystemReadyON();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The base implementation of this hook and the five that follow has an empty try block, so
        /// it does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void PCMixerIDEL()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        public virtual void PCMixerReady()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        public virtual void PCMixerRuning()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        public virtual void PCLMixerIDEL()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        public virtual void PCLMixerReady()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        public virtual void PCLMixerRuning()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// Prepares the conduit labels and a blank detail row for each conduit, then parses the
        /// configured line numbers. It returns whether enough lines are configured for the machine
        /// type, or false on an exception. The conduit count is taken from the length of
        /// strConduitNo.
        /// </summary>
        private bool InitFunction()
        {
            try
            {
                listEmptyFormulaDetails.Clear();
                FormulaDetailModel formulaDetailModel;
                // For i = 0 this gives label "NO.01", ConduitNoSort 1 and Sequence 0; for i = 9 it
                // gives "NO.10", 10 and 9. strConduitNo and listEmptyFormulaDetails always hold
                // the same labels in the same order.
                for (int i = 0; i < strConduitNo.Length; i++)
                {
                    strConduitNo[i] = "NO." + (i + 1).ToString("00");

                    formulaDetailModel = new FormulaDetailModel();
                    formulaDetailModel.ConduitNo = "NO." + (i + 1).ToString("00");
                    formulaDetailModel.ConduitNoSort = i + 1;
                    formulaDetailModel.Sequence = i;
                    listEmptyFormulaDetails.Add(formulaDetailModel);
                }

                // The setting is comma-separated and empty pieces are dropped, so "L1,,L2," yields
                // ["L1","L2"]. An empty setting yields a zero-length array, which fails both
                // checks below.
                strLineNo = SystemClass.SystemSetting.LineNo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Machine types "2" and "3" need at least two line numbers; every other type needs
                // at least one.
                if (SystemClass.SystemSetting.MachineType == "2" || SystemClass.SystemSetting.MachineType == "3")
                {
                    if (strLineNo.Length < 2)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    if (strLineNo.Length < 1)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Queries work-order detail rows for the given lines and builds one WorkOrderModel per
        /// group. The groups are nested as scale formulas, sections and detail rows. Only the first
        /// table of the DataSet is read. The result is appended to listWorkOrders, which is never
        /// cleared here, so repeated calls without clearing add duplicates.
        /// </summary>
        protected void GetWorkOrder(string[] strLineNo)
        {
            try
            {
                DataSet ds = b_WorkOrder.GetWorkOrderDetail(strLineNo);
                if (ds != null && ds.Tables.Count > 0)
                {
                    List<FormulaDetailModel> lis = chFormulaDetailModel.ConvertToList(ds.Tables[0]);
                    // Rows are grouped on eight fields by value. Two rows with the same
                    // WorkOrderNo but, for example, a different CurrentBatch or FormulaName become
                    // two separate work-order models.
                    var se_so_to_fo = lis
                        .GroupBy(lw => new
                        {
                            lw.LineNo,
                            lw.BU_Code,
                            lw.WorkOrderNo,
                            lw.Batch,
                            lw.CurrentBatch,
                            lw.StartBatch,
                            lw.FormulaNo,
                            lw.FormulaName
                        });
                    CustomModel.WorkOrderModel workOrderModel;
                    ScaleFormulaModel scaleFormulaModel;
                    SectionFormulaModel sectionFormulaModel;
                    FormulaDetailModel fdm;

                    foreach (var se_so in se_so_to_fo)
                    {
                        workOrderModel = new CustomModel.WorkOrderModel();
                        workOrderModel.listScaleFormulas = new List<ScaleFormulaModel>();
                        workOrderModel.BU_Code = se_so.Key.BU_Code;
                        workOrderModel.LineNo = se_so.Key.LineNo;
                        workOrderModel.WorkOrderNo = se_so.Key.WorkOrderNo;
                        workOrderModel.FormulaNo = se_so.Key.FormulaNo;
                        workOrderModel.FormulaName = se_so.Key.FormulaName;
                        // A new order starts with FinishBatch equal to Batch and isComplete set to
                        // true. CurrentBatch, CurrentRubberBatch and CurrentProcessBatch all start
                        // from the row's CurrentBatch.
                        workOrderModel.Batch = se_so.Key.Batch;
                        workOrderModel.FinishBatch = se_so.Key.Batch;
                        workOrderModel.isComplete = true;
                        workOrderModel.CurrentBatch = se_so.Key.CurrentBatch;
                        workOrderModel.CurrentRubberBatch = se_so.Key.CurrentBatch;
                        workOrderModel.CurrentProcessBatch = se_so.Key.CurrentBatch;
                        workOrderModel.StartBatch = se_so.Key.StartBatch;
                        workOrderModel.FormulaNo = se_so.Key.FormulaNo;

                        // Second level: the rows of one order are split by FormulaType, and each
                        // type becomes one ScaleFormulaModel.
                        var so_to_fo = se_so.ToList()
                            .GroupBy(ft => new
                            {
                                ft.FormulaType
                            });
                        foreach (var se_fo in so_to_fo)
                        {
                            scaleFormulaModel = new ScaleFormulaModel();
                            scaleFormulaModel.FormulaType = se_fo.Key.FormulaType;
                            // FormulaType "0" maps to Rubber. Any other value, including null or
                            // an empty string, maps to Medicine.
                            scaleFormulaModel.ScaleFormulaType = se_fo.Key.FormulaType == "0" ? ScaleFormulaTypeEnum.Rubber : ScaleFormulaTypeEnum.Medicine;
                            scaleFormulaModel.listSectionFormulas = new List<SectionFormulaModel>();

                            // Third level: within one formula type, rows sharing the same Section
                            // and Interval pair form one SectionFormulaModel.
                            var fo_to_se = se_fo.ToList()
                                .GroupBy(se => new
                                {
                                    se.Section,
                                    se.Interval,
                                });
                            foreach (var fo_se in fo_to_se)
                            {
                                sectionFormulaModel = new SectionFormulaModel();
                                sectionFormulaModel.Section = fo_se.Key.Section;
                                sectionFormulaModel.Interval = fo_se.Key.Interval;
                                sectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();

                                // Each row is rebuilt as a new FormulaDetailModel from the listed
                                // fields. StartTime is blanked and both speed times are zeroed.
                                // Fields not assigned here, such as Interval or StartBatch, keep
                                // whatever value the constructor gives them.
                                foreach (var fd in fo_se.ToList())
                                {
                                    fdm = new FormulaDetailModel();
                                    fdm.MaterialNo = fd.MaterialNo;
                                    fdm.MaterialName = fd.MaterialName;
                                    fdm.MaterialType = fd.MaterialType;
                                    fdm.SetValue = fd.SetValue;
                                    fdm.AreaNo = fd.AreaNo;
                                    fdm.BarrelNo = fd.BarrelNo;
                                    fdm.Batch = fd.Batch;
                                    fdm.ConduitNo = fd.ConduitNo;
                                    fdm.ConduitNoSort = fd.ConduitNoSort;
                                    fdm.CurrentBatch = fd.CurrentBatch;
                                    fdm.Drop = fd.Drop;
                                    fdm.FormulaType = fd.FormulaType;
                                    fdm.LineNo = fd.LineNo;
                                    fdm.OverproofDown = fd.OverproofDown;
                                    fdm.OverproofUp = fd.OverproofUp;
                                    fdm.Section = fd.Section;
                                    fdm.Speed = fd.Speed;
                                    fdm.StopValue = fd.StopValue;
                                    fdm.Inch = fd.Inch;
                                    fdm.WorkOrderNo = fd.WorkOrderNo;
                                    fdm.Sequence = fd.Sequence;
                                    fdm.BucketNo = fd.BucketNo;
                                    fdm.BucketGroupNo = fd.BucketGroupNo;
                                    fdm.StartTime = "";
                                    fdm.HighSpeedTime = 0;
                                    fdm.LowSpeedTime = 0;
                                    sectionFormulaModel.listFormulaDetails.Add(fdm);
                                }
                                scaleFormulaModel.listSectionFormulas.Add(sectionFormulaModel);
                            }
                            workOrderModel.listScaleFormulas.Add(scaleFormulaModel);
                        }
                        // Orders appear in the order that GroupBy first meets each key, which
                        // follows the row order of the query result.
                        listWorkOrders.Add(workOrderModel);
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception, orders already appended before the failure stay in
                // listWorkOrders.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// 更新配方
        /// </summary>
        /// <param name="strWorkOrderNO"></param>
        /// <returns></returns>
        public virtual bool UpdateFormulaDetail(string strWorkOrderNO)
        {
            // Rebuilds the formula tree of the loaded order whose WorkOrderNo equals
            // strWorkOrderNO from fresh detail rows. The order's batch counters, FinishBatch and
            // isComplete are left untouched. It returns true when there is no data to apply, and
            // false when the order is not loaded or an exception occurs.
            try
            {
                DataSet ds = b_WorkOrder.GetUpdateFormulaDetail(strWorkOrderNO);
                if (ds != null && ds.Tables.Count > 0)
                {
                    List<FormulaDetailModel> lis = chFormulaDetailModel.ConvertToList(ds.Tables[0]);
                    // Grouping here uses only LineNo, WorkOrderNo, Batch and CurrentBatch. If the
                    // rows form two groups, each pass replaces listScaleFormulas on the same
                    // order, and the order ends up with the tree of the last group.
                    var se_so_to_fo = lis
                        .GroupBy(lw => new
                        {
                            lw.LineNo,
                            lw.WorkOrderNo,
                            lw.Batch,
                            lw.CurrentBatch,
                        });
                    CustomModel.WorkOrderModel workOrderModel;
                    ScaleFormulaModel scaleFormulaModel;
                    SectionFormulaModel sectionFormulaModel;
                    FormulaDetailModel fdm;

                    foreach (var se_so in se_so_to_fo)
                    {
                        // The lookup uses the strWorkOrderNO argument, not the group's key. If
                        // several loaded orders share that number, only the first one is updated.
                        workOrderModel = listWorkOrders
                            .Where(wo => wo.WorkOrderNo == strWorkOrderNO)
                            .FirstOrDefault();
                        if (workOrderModel != null)
                        {
                            // A fresh list replaces the old tree completely, so sections or
                            // materials missing from the new rows disappear from the order.
                            workOrderModel.listScaleFormulas = new List<ScaleFormulaModel>();
                            workOrderModel.LineNo = se_so.Key.LineNo;
                            workOrderModel.WorkOrderNo = se_so.Key.WorkOrderNo;
                            workOrderModel.Batch = se_so.Key.Batch;

                            var so_to_fo = se_so.ToList()
                                .GroupBy(ft => new
                                {
                                    ft.FormulaType
                                });
                            foreach (var se_fo in so_to_fo)
                            {
                                scaleFormulaModel = new ScaleFormulaModel();
                                scaleFormulaModel.FormulaType = se_fo.Key.FormulaType;
                                scaleFormulaModel.ScaleFormulaType = se_fo.Key.FormulaType == "0" ? ScaleFormulaTypeEnum.Rubber : ScaleFormulaTypeEnum.Medicine;
                                scaleFormulaModel.listSectionFormulas = new List<SectionFormulaModel>();

                                var fo_to_se = se_fo.ToList()
                                    .GroupBy(se => new
                                    {
                                        se.Section,
                                        se.Interval,
                                    });
                                foreach (var fo_se in fo_to_se)
                                {
                                    sectionFormulaModel = new SectionFormulaModel();
                                    sectionFormulaModel.Section = fo_se.Key.Section;
                                    sectionFormulaModel.Interval = fo_se.Key.Interval;
                                    sectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();

                                    foreach (var fd in fo_se.ToList())
                                    {
                                        fdm = new FormulaDetailModel();
                                        fdm.MaterialNo = fd.MaterialNo;
                                        fdm.MaterialName = fd.MaterialName;
                                        fdm.MaterialType = fd.MaterialType;
                                        fdm.SetValue = fd.SetValue;
                                        fdm.AreaNo = fd.AreaNo;
                                        fdm.BarrelNo = fd.BarrelNo;
                                        fdm.Batch = fd.Batch;
                                        fdm.ConduitNo = fd.ConduitNo;
                                        fdm.ConduitNoSort = fd.ConduitNoSort;
                                        fdm.CurrentBatch = fd.CurrentBatch;
                                        fdm.Drop = fd.Drop;
                                        fdm.FormulaType = fd.FormulaType;
                                        fdm.LineNo = fd.LineNo;
                                        fdm.OverproofDown = fd.OverproofDown;
                                        fdm.OverproofUp = fd.OverproofUp;
                                        fdm.Section = fd.Section;
                                        fdm.Speed = fd.Speed;
                                        fdm.StopValue = fd.StopValue;
                                        fdm.Inch = fd.Inch;
                                        fdm.WorkOrderNo = fd.WorkOrderNo;
                                        fdm.Sequence = fd.Sequence;
                                        fdm.BucketNo = fd.BucketNo;
                                        fdm.BucketGroupNo = fd.BucketGroupNo;
                                        fdm.StartTime = "";
                                        fdm.HighSpeedTime = 0;
                                        fdm.LowSpeedTime = 0;
                                        sectionFormulaModel.listFormulaDetails.Add(fdm);
                                    }
                                    scaleFormulaModel.listSectionFormulas.Add(sectionFormulaModel);
                                }
                                workOrderModel.listScaleFormulas.Add(scaleFormulaModel);
                            }

                        }
                        else
                        {
                            // Because every pass looks up the same order, a miss happens on the
                            // first pass, before any order has been changed.
                            return false;
                        }
                    }
                }
                // Also reached when the query returns null or no tables, so true does not prove
                // that anything was updated.
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// 提醒工单界面重绘
        /// </summary>
        protected void ExcuteWorkOrderChange()
        {
            // Invokes RefreshSchedule synchronously on the calling thread. Without subscribers it
            // does nothing.
            if (RefreshSchedule != null)
            {
                RefreshSchedule();
            }
        }

        /// <summary>
        /// 写SQL工单状态
        /// </summary>
        /// <param name="workOrderModel"></param>
        protected virtual void OnUpdateWorkOrderState(AutoScale.Model.WorkOrderModel workOrderModel)
        {
            // Writes the order state through b_WorkOrder on a worker thread and returns at once,
            // so the write may not have finished when this method returns.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WorkOrder.UpdateWorkOrderState(workOrderModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
                        }
                    };
                    // When RunWorkerAsync is called from the UI thread, this completion handler
                    // runs back on that thread. RefreshSchedule fires even when the write failed,
                    // because DoWork catches and logs its own exceptions.
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        if (RefreshSchedule != null)
                        {
                            RefreshSchedule();
                        }

                        backgroundWorker.Dispose();
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Same background pattern as OnUpdateWorkOrderState. It passes a newly constructed
        /// WorkOrderModel, so the reset call carries no data from any loaded order, and it
        /// refreshes the schedule view afterwards.
        /// </summary>
        private void UpdateWorkOrderResetState()
        {
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_WorkOrder.UpdateWorkOrderResetState(new AutoScale.Model.WorkOrderModel());
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        if (RefreshSchedule != null)
                        {
                            RefreshSchedule();
                        }

                        backgroundWorker.Dispose();
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取原料存量
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="bucketsModel"></param>
        private void GetMaterialQty(string strScale, AutoScale.Model.AWS.BucketsModel bucketsModel)
        {
            // Looks up the stock for the bucket on a worker thread and stores the weight and
            // barcode as strings in the real-time values of one scale. strScale "1" selects Host,
            // "2" selects Deputy and "3" selects Liquid. Any other value writes nothing but still
            // logs.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            DataSet ds = b_MaterialAndTanks.GetMaterialQty(bucketsModel);
                            // At least two tables are required: table 0 supplies MaterialQty and
                            // table 1 supplies Barcode. With fewer tables, the selected scale's
                            // weight and barcode are both blanked.
                            if (ds != null && ds.Tables.Count > 1)
                            {
                                switch (strScale)
                                {
                                    case "1":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                                        }

                                        // An empty barcode table blanks the barcode but keeps the
                                        // weight set above.
                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.HostRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case "2":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    case "3":
                                        if (ds.Tables[0].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialWeight = Math.Floor(Convert.ToDouble(ds.Tables[0].Rows[0]["MaterialQty"].ToString())).ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                                        }

                                        if (ds.Tables[1].Rows.Count > 0)
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialBarcode = ds.Tables[1].Rows[0]["Barcode"].ToString();
                                        }
                                        else
                                        {
                                            SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                // The message always quotes the Host weight, whatever strScale is.
                                // strScale is passed to the logger as its third argument.
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("原料计量启动，存量：{0}", SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程, strScale);
                            }
                            else
                            {
                                switch (strScale)
                                {
                                    case "1":
                                        SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                                        SystemClass.RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case "2":
                                        SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                                        SystemClass.RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                                        break;
                                    case "3":
                                        SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                                        SystemClass.RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                                        break;
                                    default:
                                        break;
                                }
                                arrLog = new ArrayList();
                                // The format string has no placeholder, so the weight argument is
                                // ignored and the fixed text is logged.
                                arrLog.Add(string.Format("原料计量启动，查询存量为空", SystemClass.RealTimeValue.HostRealTimeValue.MaterialWeight));
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.流程, strScale);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
                        }
                    };
                    // Completion only disposes the worker. No event is raised, so readers of the
                    // real-time values see the new strings whenever they next read them.
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
