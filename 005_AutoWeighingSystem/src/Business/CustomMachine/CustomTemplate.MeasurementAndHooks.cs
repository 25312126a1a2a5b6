/*
 * Handles the metering and event-hook side of the host control. MeasurementON and MeasurementOFF
 * each run on a background worker, find the formula detail being metered for a scale in
 * CurrentWorkOrder, and then either push it to the real-time display values or queue a weighing
 * record on the matching scale object. Most protected virtual On* hooks are empty or forward to a
 * same-named method, so derived machines can override them and still call the base. The
 * process-step section moves mixer steps on RealTimeValue.processNotify from Waiting to Working to
 * 20, copies the active step into CurrentProcess and rebuilds the shared process list on the UI
 * thread. The remaining members raise LED board events, write the auto/manual points, and clear
 * queues, handshakes and scales on system reset.
 */
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.CustomScale;
using AutoWeighingSystem.Business.PropertyUI;
using Common;
using DeviceService.Handshake;
using ELBELOR.Model;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static Common.Log;

namespace AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 自定义主机实例(有界面的主机继承此类)
    /// </summary>  
    public partial class CustomTemplate : Control
    {
        /// <summary>
        /// 计量物料
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="MeasurementIndex"></param>
        private void MeasurementON(string strScale, int MeasurementIndex)
        {
            // This outer try only covers logging and building and starting the worker. Exceptions
            // thrown inside DoWork are caught by the worker's own try block, not here.
            try
            {
                // arrLog is a shared field. Each log block assigns a new list to it before adding
                // lines and writing them.
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("计量开始");
                arrLog.Add("磅秤：" + strScale);
                arrLog.Add("计量顺序：" + MeasurementIndex);
                // The start entry is written synchronously, before the worker starts. So it is
                // logged even when the lookup below finds nothing.
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, strScale);

                // The lookup and the display update run on a worker thread, and RunWorkerAsync
                // returns at once. Callers cannot assume the real-time values are set when
                // MeasurementON returns.
                BackgroundWorker bgWorkerMeasurementON = new BackgroundWorker();
                bgWorkerMeasurementON.DoWork += (send, args) =>
                {
                    try
                    {
                        // Stays null when there is no formula for the scale, no section in
                        // Metering state, or too few details. The switch below then shows 0 and
                        // empty strings, and HostMaterialChange is not raised.
                        FormulaDetailModel _currentformuladetail = null;

                        // FormulaType is compared with the scale string ("1", "2" or "3"). If
                        // several formulas match, FirstOrDefault takes the first in list order.
                        ScaleFormulaModel _currentFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();//查找当前秤的当前运行中的配方 _currentFormula & _currentFormulaMaterial
                        if (_currentFormula != null)
                        {
                            // Only the first section whose meteringState is Metering is used. Any
                            // later section in that state is ignored.
                            SectionFormulaModel _currentFormulaMaterial = _currentFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                            if (_currentFormulaMaterial != null)
                            {
                                // MeasurementIndex is 1-based: with 3 details, index 3 passes and
                                // reads list position 2. Index 0 also passes this check, reads
                                // position -1 and throws; the inner catch logs that.
                                if (_currentFormulaMaterial.listFormulaDetails.Count >= MeasurementIndex)
                                {
                                    // Details are sorted by Sequence before indexing, so list
                                    // order does not matter. For example, with Sequences 30, 10,
                                    // 20 and MeasurementIndex 2, the detail with Sequence 20 is
                                    // chosen.
                                    _currentformuladetail = _currentFormulaMaterial.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                    // Marks the detail as in progress and stamps a local time with
                                    // milliseconds. MeasurementOFF does not change these fields.
                                    _currentformuladetail.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                    _currentformuladetail.materialMeteringState = MaterialMeteringStateEnum.Metering;
                                    BucketsModel bucketmodel = new BucketsModel();
                                    // The bucket's AreaNo is one higher than the detail's, so
                                    // detail AreaNo 0 becomes 1. MeasurementOFF applies the same
                                    // +1 to the weighing record.
                                    bucketmodel.AreaNo = _currentformuladetail.AreaNo + 1;
                                    bucketmodel.MaterialNo = _currentformuladetail.MaterialNo;
                                    bucketmodel.PlcBucketNo = _currentformuladetail.BarrelNo;
                                    bucketmodel.BucketGroup = _currentformuladetail.BucketGroupNo;
                                    // Runs synchronously on the worker thread with the scale
                                    // number and the bucket built above. It completes before the
                                    // launch log lines are written.
                                    this.GetMaterialQty(strScale, bucketmodel); //查询物料容量
                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add(string.Format("原料计量启动，料号：{0}开始时间：{1}", _currentformuladetail.MaterialNo, _currentformuladetail.StartTime));
                                    arrLog.Add(string.Format("AreaNo：{0}，MaterialNo：{1}，PlcBucketNo：{2}，BucketGroup：{3}，料号：{0}开始时间：{1}", bucketmodel.AreaNo, bucketmodel.MaterialNo, bucketmodel.PlcBucketNo, bucketmodel.BucketGroup));
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, strScale);
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {

                        }

                        // Routes the display update by scale string: "1" goes to
                        // HostRealTimeValue, "2" to DeputyRealTimeValue and "3" to
                        // LiquidRealTimeValue. Any other string updates no display.
                        switch (strScale)
                        {
                            case "1":

                                // 主磅秤.计量界面显示
                                RealTimeValue.HostRealTimeValue.SetValue = _currentformuladetail == null ? 0 : (decimal)_currentformuladetail.SetValue;
                                // Each field falls back separately to "" (or 0 for SetValue) when
                                // no detail was found. This clears the previous material from the
                                // display rather than leaving it shown.
                                RealTimeValue.HostRealTimeValue.BucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.HostRealTimeValue.MaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                RealTimeValue.HostRealTimeValue.MaterialName = _currentformuladetail == null ? "" : _currentformuladetail.MaterialName;
                                arrLog = new System.Collections.ArrayList();
                                // The entry is read back from the real-time values just written,
                                // so it records what the display now holds.
                                arrLog.Add(string.Format("原料计量启动，SetValue：{0}，BucketNo：{1}，BucketNo：{2}", RealTimeValue.HostRealTimeValue.SetValue, RealTimeValue.HostRealTimeValue.BucketNo, RealTimeValue.HostRealTimeValue.MaterialNo));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, strScale);
                                break;
                            case "2":
                                // 辅磅秤.计量界面显示
                                RealTimeValue.DeputyRealTimeValue.SetValue = _currentformuladetail == null ? 0 : (decimal)_currentformuladetail.SetValue;
                                RealTimeValue.DeputyRealTimeValue.BucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.DeputyRealTimeValue.MaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                RealTimeValue.DeputyRealTimeValue.MaterialName = _currentformuladetail == null ? "" : _currentformuladetail.MaterialName;
                                arrLog = new System.Collections.ArrayList();
                                arrLog.Add(string.Format("原料计量启动，SetValue：{0}，BucketNo：{1}，BucketNo：{2}", RealTimeValue.DeputyRealTimeValue.SetValue, RealTimeValue.DeputyRealTimeValue.BucketNo, RealTimeValue.DeputyRealTimeValue.MaterialNo));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, strScale);
                                break;
                            case "3":
                                // 液体称.计量界面显示
                                RealTimeValue.LiquidRealTimeValue.SetValue = _currentformuladetail == null ? 0 : (decimal)_currentformuladetail.SetValue;
                                RealTimeValue.LiquidRealTimeValue.BucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.LiquidRealTimeValue.MaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                RealTimeValue.LiquidRealTimeValue.MaterialName = _currentformuladetail == null ? "" : _currentformuladetail.MaterialName;
                                arrLog = new System.Collections.ArrayList();
                                arrLog.Add(string.Format("原料计量启动，SetValue：{0}，BucketNo：{1}，BucketNo：{2}", RealTimeValue.LiquidRealTimeValue.SetValue, RealTimeValue.LiquidRealTimeValue.BucketNo, RealTimeValue.LiquidRealTimeValue.MaterialNo));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, strScale);
                                break;
                            default:
                                // 产品称上料调用界面显示[暂不需要]
                                break;
                        }
                        // Result is set here but is not read by the RunWorkerCompleted handler
                        // below.
                        args.Result = 0;

                        // Raised only when there is a subscriber and a detail was found. The batch
                        // comes from currentProductionNotify, not from CurrentWorkOrder.
                        if (null != HostMaterialChange && null != _currentformuladetail)
                        {
                            HostMaterialChange(_currentformuladetail.MaterialNo, _currentformuladetail.SetValue, RealTimeValue.currentProductionNotify.CurrentBatch);
                        }

                        // Called after the display values are written, so the refreshed list and
                        // the real-time panel agree.
                        ScaleMeteringListRefreshShow();
                    }
                    catch (Exception ex)
                    {
                        // Because errors are caught inside DoWork, RunWorkerCompleted never sees
                        // args.Error set by this lambda.
                        Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
                    }
                };
                // The completion handler disposes the worker through the captured local variable,
                // once DoWork has ended.
                bgWorkerMeasurementON.RunWorkerCompleted += (send, args) =>
                {
                    bgWorkerMeasurementON.Dispose();
                };
                bgWorkerMeasurementON.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }

        /// <summary>
        /// 计量物料
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="MeasurementIndex"></param>
        private void oldMeasurementOFF(string strScale, int MeasurementIndex)
        {
            // Does the same formula and detail lookup as MeasurementON, but changes no detail
            // state. It only fetches the previous material's quantity and records it in the old*
            // display fields.
            try
            {
                BackgroundWorker bgWorkerMeasurementON = new BackgroundWorker();
                bgWorkerMeasurementON.DoWork += (send, args) =>
                {
                    try
                    {
                        // Stays null if the lookup fails. The switch below then writes "" into
                        // oldBucketNo and oldMaterialNo, clearing the previous entry.
                        FormulaDetailModel _currentformuladetail = null;

                        ScaleFormulaModel _currentFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();//查找当前秤的当前运行中的配方 _currentFormula & _currentFormulaMaterial
                        if (_currentFormula != null)
                        {
                            SectionFormulaModel _currentFormulaMaterial = _currentFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                            if (_currentFormulaMaterial != null)
                            {
                                if (_currentFormulaMaterial.listFormulaDetails.Count >= MeasurementIndex)
                                {
                                    // Uses the same 1-based, Sequence-ordered selection as
                                    // MeasurementON. The same MeasurementIndex therefore names the
                                    // same detail in both methods.
                                    _currentformuladetail = _currentFormulaMaterial.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];

                                    BucketsModel bucketmodel = new BucketsModel();
                                    // Same +1 area offset as in MeasurementON.
                                    bucketmodel.AreaNo = _currentformuladetail.AreaNo + 1;
                                    bucketmodel.MaterialNo = _currentformuladetail.MaterialNo;
                                    bucketmodel.PlcBucketNo = _currentformuladetail.BarrelNo;
                                    bucketmodel.BucketGroup = _currentformuladetail.BucketGroupNo;

                                    //计量原料后查询出他的操作数
                                    this.GetOldMaterialQty(strScale, bucketmodel);
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {

                        }
                        // Only scales "1", "2" and "3" have old* display fields updated. Any other
                        // scale string is ignored here.
                        switch (strScale)
                        {
                            case "1":
                                // 计量界面显示
                                RealTimeValue.HostRealTimeValue.oldBucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.HostRealTimeValue.oldMaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                break;
                            case "2":
                                // 计量界面显示
                                RealTimeValue.DeputyRealTimeValue.oldBucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.DeputyRealTimeValue.oldMaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                break;
                            case "3":
                                // 计量界面显示
                                RealTimeValue.LiquidRealTimeValue.oldBucketNo = _currentformuladetail == null ? "" : _currentformuladetail.BucketNo;
                                RealTimeValue.LiquidRealTimeValue.oldMaterialNo = _currentformuladetail == null ? "" : _currentformuladetail.MaterialNo;
                                break;
                            default:
                                // 产品称上料调用界面显示[暂不需要]
                                break;
                        }
                        // Not read by the completion handler.
                        args.Result = 0;
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
                    }
                };
                bgWorkerMeasurementON.RunWorkerCompleted += (send, args) =>
                {
                    bgWorkerMeasurementON.Dispose();
                };
                bgWorkerMeasurementON.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }

        /// <summary>
        /// 计量物料
        /// </summary>
        /// <param name="strScale"></param>
        /// <param name="MeasurementIndex"></param>
        private void MeasurementOFF(string strScale, int MeasurementIndex)
        {
            // Builds a WeighingRecordModel for the detail that just finished and queues it on the
            // matching scale object. It then asks that scale for its conduit weighing value. Like
            // MeasurementON, the work runs on a background worker and the method returns at once.
            try
            {
                BackgroundWorker bgWorkerMeasurementON = new BackgroundWorker();
                bgWorkerMeasurementON.DoWork += (send, args) =>
                {
                    try
                    {
                        FormulaDetailModel _currentformuladetail = null;

                        ScaleFormulaModel _currentFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();//查找当前秤的当前运行中的配方 _currentFormula & _currentFormulaMaterial
                        if (_currentFormula != null)
                        {
                            SectionFormulaModel _currentFormulaMaterial = _currentFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                            if (_currentFormulaMaterial != null)
                            {
                                if (_currentFormulaMaterial.listFormulaDetails.Count >= MeasurementIndex)
                                {
                                    // Selects the same detail as MeasurementON for this scale and
                                    // MeasurementIndex.
                                    _currentformuladetail = _currentFormulaMaterial.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];

                                    //产生新的记录模型
                                    WeighingRecordModel wrm = new WeighingRecordModel();
                                    //判断当前配方中是否是最后一正投料，如果是，则此毛重视为计量值
                                    if (_currentFormulaMaterial.listFormulaDetails.Count > MeasurementIndex)
                                    {
                                        // The detail after the current one sits at 0-based
                                        // position MeasurementIndex in the sorted list. For
                                        // example, with 4 details and index 2, position 2 is the
                                        // third detail. A SetValue of 0 there marks the current
                                        // detail as the last one actually weighed.
                                        if (_currentFormulaMaterial.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex].SetValue == 0)
                                        {
                                            //说明是最后一正料，直接设置成true『毛重视为重量』
                                            wrm.isLastMeter = true;
                                        }
                                        else
                                        {
                                            // The next detail has a nonzero target, so another
                                            // material follows this one.
                                            wrm.isLastMeter = false;
                                        }
                                    }
                                    else
                                    {
                                        // Reached when MeasurementIndex equals Count, so no detail
                                        // follows. The current one is treated as the last.
                                        wrm.isLastMeter = true;
                                    }
                                    // The record carries the work order from the detail, but the
                                    // batch from CurrentWorkOrder.CurrentBatch.
                                    wrm.WorkOrderNo = _currentformuladetail.WorkOrderNo;
                                    // Same +1 area offset as used for the bucket model in
                                    // MeasurementON.
                                    wrm.AreaNo = _currentformuladetail.AreaNo + 1;
                                    wrm.Batch = CurrentWorkOrder.CurrentBatch;
                                    wrm.BucketNo = _currentformuladetail.BarrelNo;
                                    // ChannelNo is taken from ConduitNoSort, not from a conduit
                                    // number field.
                                    wrm.ChannelNo = _currentformuladetail.ConduitNoSort;
                                    wrm.MaterialNo = _currentformuladetail.MaterialNo;
                                    wrm.StepNo = _currentFormulaMaterial.Section;
                                    // The record starts with a weight of 0. This method does not
                                    // fill in the measured value.
                                    wrm.WeighingValue = 0;
                                    wrm.MeasurementIndex = MeasurementIndex;
                                    wrm.BucketGroupNo = _currentformuladetail.BucketGroupNo;
                                    // The record is enqueued before GetConduitWeighingValue is
                                    // called, so it is already in the scale's queue when that call
                                    // runs. A scale string outside "1" to "3" builds the record
                                    // but never queues it.
                                    switch (strScale)
                                    {
                                        case "1":
                                            wrm.ScaleNo = "1";
                                            HostScale.listWeighingRecordModels.Enqueue(wrm);
                                            HostScale.GetConduitWeighingValue();
                                            break;
                                        case "2":
                                            wrm.ScaleNo = "2";
                                            DeputyScale.listWeighingRecordModels.Enqueue(wrm);
                                            DeputyScale.GetConduitWeighingValue();
                                            break;
                                        case "3":
                                            wrm.ScaleNo = "3";
                                            LiquidScale.listWeighingRecordModels.Enqueue(wrm);
                                            LiquidScale.GetConduitWeighingValue();
                                            break;
                                    }
                                }
                            }
                            else
                            {
                            }
                        }
                        else
                        {

                        }
                        // Not read by the completion handler.
                        args.Result = 0;
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
                    }
                };
                bgWorkerMeasurementON.RunWorkerCompleted += (send, args) =>
                {
                    bgWorkerMeasurementON.Dispose();
                };
                bgWorkerMeasurementON.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }

        /// <summary>
        /// PLC运行中
        /// </summary>
        protected virtual void OnPLCRunning()
        {
        }

        /// <summary>
        /// 系统已就绪
        /// </summary>
        protected virtual void OnSystemReadyON()
        {
            // Forwards to SystemReadyON. An override that still wants the base behaviour must call
            // base.
            SystemReadyON();
        }

        /// <summary>
        /// 系统未就绪
        /// </summary>
        protected virtual void OnSystemReadyOFF()
        {
            SystemReadyOFF();
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public virtual void OnPauseON()
        {
            // OnPauseON and OnPauseOFF are public, unlike most hooks here, so they can also be
            // invoked from outside the class hierarchy.
            PauseON();
        }

        /// <summary>
        /// 暂停关闭
        /// </summary>
        public virtual void OnPauseOFF()
        {
            PauseOFF();
        }

        /// <summary>
        /// A磅计量
        /// </summary>
        /// <param name="Metering"></param>
        protected virtual void OnScaleMeteringFlag(bool Metering)
        {
            // On true, AMeteringON is called only while lightsNotify.AMetering is false. Repeated
            // true signals therefore neither rewrite the light nor add log lines.
            if (Metering)
            {
                if (!RealTimeValue.lightsNotify.AMetering)
                {
                    AMeteringON();
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("A线计量中灯号ON");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation);
                }
            }
            else
            {
                // The A light is turned off only when none of the host, deputy or liquid scales
                // reports isSuction. While any is still sucking, a false signal leaves the light
                // on.
                if (!RealTimeValue.HostRealTimeValue.isSuction && !RealTimeValue.DeputyRealTimeValue.isSuction && !RealTimeValue.LiquidRealTimeValue.isSuction)
                {
                    // This also skips the write when the light is already off.
                    if (RealTimeValue.lightsNotify.AMetering)
                    {
                        AMeteringOFF();
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("A线计量中灯号OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation);
                    }
                }
            }
        }

        /// <summary>
        /// B磅计量
        /// </summary>
        /// <param name="Metering"></param>
        protected virtual void BScaleMeteringFlag(bool Metering)
        {
            try
            {
                // Same rules as OnScaleMeteringFlag, applied to the B line light
                // (lightsNotify.BMetering, BMeteringON/OFF).
                if (Metering)
                {
                    if (!RealTimeValue.lightsNotify.BMetering)
                    {
                        BMeteringON();
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("B线计量中灯号ON");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation);
                    }
                }
                else
                {
                    // As on the A line, the B light stays on while any of the three scales reports
                    // isSuction.
                    if (!RealTimeValue.HostRealTimeValue.isSuction && !RealTimeValue.DeputyRealTimeValue.isSuction && !RealTimeValue.LiquidRealTimeValue.isSuction)
                    {
                        if (RealTimeValue.lightsNotify.BMetering)
                        {
                            BMeteringOFF();
                            arrLog = new System.Collections.ArrayList();
                            arrLog.Add("B线计量中灯号OFF");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the light writes or logging are logged and not rethrown to the
                // caller.
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }

        /// <summary>
        /// 计量终止完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnScaleMeteringComplete(string ScaleType)
        {
        }

        /// <summary>
        /// 下料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnScaleDischargeComplete(string ScaleType)
        {
        }

        /// <summary>
        /// 下料信号写完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnDischargeFlagWriteComplete(string ScaleType)
        {
            try
            {
                // The log entry is written before the scale is chosen. A ScaleType outside "1" to
                // "3" therefore only logs and starts no discharge.
                arrLog = new System.Collections.ArrayList();
                arrLog.Add("执行排料启动交握");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, ScaleType);
                // Each case starts the discharge run on the scale object whose number matches
                // ScaleType.
                switch (ScaleType)
                {
                    case "1":
                        HostScale.DischargeStartRun();
                        break;
                    case "2":
                        DeputyScale.DischargeStartRun();
                        break;
                    case "3":
                        LiquidScale.DischargeStartRun();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }

        /// <summary>
        /// 中间排料完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnScaleMiddleDischargeComplete(string ScaleType)
        {
            try
            {
                //将当前中间排料显示设置为已放料
                ScaleFormulaModel _currentFormula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == ScaleType).FirstOrDefault();//查找当前秤的当前运行中的配方 _currentFormula & _currentFormulaMaterial
                if (_currentFormula != null)
                {
                    // Takes the first section waiting on a middle discharge, whether in
                    // MiddleDischarge or MoreSectionDischargeWait state. Only that one section is
                    // moved on.
                    SectionFormulaModel _currentFormulaMaterial = _currentFormula.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.MiddleDischarge || sms.meteringState == MeteringStateEnum.MoreSectionDischargeWait).FirstOrDefault();
                    if (_currentFormulaMaterial != null)
                    {
                        // After this change the section no longer matches the filter above. A
                        // second completion signal would find the next waiting section or nothing.
                        _currentFormulaMaterial.meteringState = MeteringStateEnum.MiddleDischargeComplete;
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("中间桶排料完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.Recordings_argumentation, ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }

        }

        /// <summary>
        /// 中间复合完成
        /// </summary>
        /// <param name="ScaleType"></param>
        protected virtual void OnScaleMiddleCheckComplete(string ScaleType)
        {
        }

        /// <summary>
        /// A叫料
        /// </summary>
        protected virtual void OnCallA()
        {
        }

        /// <summary>
        /// B叫料
        /// </summary>
        protected virtual void OnCallB()
        {
        }



        /// <summary>
        /// 投料请求开启[A物料]
        /// </summary>
        protected virtual void OnACallON()
        {
            // Forwards to ACallON. The On* wrappers from here on each call one same-named method
            // and exist only as override points.
            ACallON();
        }

        /// <summary>
        /// 投料请求关闭[A物料]
        /// </summary>
        protected virtual void OnACallOFF()
        {
            ACallOFF();
        }

        /// <summary>
        /// 投料请求开启[B物料]
        /// </summary>
        protected virtual void OnBCallON()
        {
            BCallON();
        }

        /// <summary>
        /// 投料请求关闭[B物料]
        /// </summary>
        protected virtual void OnBCallOFF()
        {
            BCallOFF();
        }

        /// <summary>
        /// A线计量开启
        /// </summary>
        protected virtual void OnAMeteringON()
        {
            AMeteringON();
        }

        /// <summary>
        /// A线计量关闭
        /// </summary>
        protected virtual void OnAMeteringOFF()
        {
            AMeteringOFF();
        }

        /// <summary>
        /// B线计量开启
        /// </summary>
        protected virtual void OnBMeteringON()
        {
            BMeteringON();
        }

        /// <summary>
        /// B线计量关闭
        /// </summary>
        protected virtual void OnBMeteringOFF()
        {
            BMeteringOFF();
        }

        /// <summary>
        /// A线放料
        /// </summary>
        protected virtual void OnADischargeON()
        {
            ADischargeON();
        }

        /// <summary>
        /// A线放料关
        /// </summary>
        protected virtual void OnADischargeOFF()
        {
            ADischargeOFF();
        }

        /// <summary>
        /// B线放料
        /// </summary>
        protected virtual void OnBDischargeON()
        {
            BDischargeON();
        }

        /// <summary>
        /// B线放料关
        /// </summary>
        protected virtual void OnBDischargeOFF()
        {
            BDischargeOFF();
        }

        /// <summary>
        /// A线排料准备开启
        /// </summary>
        protected virtual void OnADischargeReadyON()
        {
            ADischargeReadyON();
        }

        /// <summary>
        /// A线排料准备关闭
        /// </summary>
        protected virtual void OnADischargeReadyOFF()
        {
            ADischargeReadyOFF();
        }


        /// <summary>
        /// B线排料准备开启
        /// </summary>
        protected virtual void OnBDischargeReadyON()
        {
            BDischargeReadyON();
        }

        /// <summary>
        /// B线排料准备关闭
        /// </summary>
        protected virtual void OnBDischargeReadyOFF()
        {
            BDischargeReadyOFF();
        }

        /// <summary>
        /// 本地下料请求开启
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected virtual void OnCallLocal(object ActionEventArgs)
        {
        }

        /// <summary>
        /// 远程下料请求开启
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        protected virtual void OnCallRemote(object ActionEventArgs)
        {
        }

        /// <summary>
        /// 主搅拌器复位
        /// </summary>
        public virtual void OnMixerReset()
        {
        }

        /// <summary>
        /// 低速搅拌器复位
        /// </summary>
        public virtual void OnLowMixerReset()
        {
        }

        #region 工艺步骤（工艺状态：0 等待，10 执行中，20 完成）

        /// <summary>
        /// 混炼机工艺启动：取第一个等待中的工艺为当前工艺，再交给 OnMixerProcessRunComplete 按工艺类型执行
        /// </summary>
        protected virtual void OnMixerProcessRun()
        {
            try
            {
                // UpdateCurrentProcessStep returns false when the process list is null, empty or
                // has no Waiting step. In that case OnMixerProcessRunComplete is not called.
                if (UpdateCurrentProcessStep())
                {
                    OnMixerProcessRunComplete();
                }
            }
            catch (Exception ex)
            {
                // Errors from the step update or from an override of OnMixerProcessRunComplete end
                // up here.
                Log.GetIns().WriteErrorLog(ex, LogType.Exception);
            }
        }

        /// <summary>
        /// 当前工艺已启动，按工艺类型执行（各机台覆盖）
        /// </summary>
        protected virtual void OnMixerProcessRunComplete()
        {
        }

        /// <summary>
        /// 混炼机当前批次所有工艺完成（各机台覆盖，决定下一批或结束）
        /// </summary>
        protected virtual void OnMixerProcessEnd()
        {
            // This local ArrayList hides the shared arrLog field. Logging here does not replace
            // the list other log blocks assign.
            ArrayList arrLog = new ArrayList();
            arrLog.Add("密炼机当前批次所有工艺完成");
            Log.GetIns().WriteReadmeLog(arrLog, LogType.Readme, "process");
        }

        /// <summary>
        /// 更新工艺状态及开启下一个工艺：当前工艺完成；全部完成则 OnMixerProcessEnd，否则启动下一个工艺
        /// </summary>
        protected virtual void OnUpdateProcessStateAndNextProcess()
        {
            try
            {
                // The current step must be closed before CurrentProcessIsEnd runs; otherwise a
                // Working step would still count as unfinished. The bool result is not used; for
                // an empty list, both checks below also return false and nothing happens.
                UpdateCurrentProcessComplete();
                // For example, states [20, Working, Waiting] become [20, 20, Waiting], which is
                // not finished, so the Waiting step is started next. States [20, Working] become
                // [20, 20], which goes to OnMixerProcessEnd.
                if (CurrentProcessIsEnd())
                {
                    OnMixerProcessEnd();
                }
                else if (UpdateCurrentProcessStep())
                {
                    OnMixerProcessRunComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Exception);
            }
        }

        /// <summary>
        /// 当前工艺（状态10）改为完成（状态20）
        /// </summary>
        private bool UpdateCurrentProcessComplete()
        {
            // A null or empty list returns false before anything is changed or refreshed.
            if (RealTimeValue.processNotify.listWorkOrderProcessDetails == null || RealTimeValue.processNotify.listWorkOrderProcessDetails.Count == 0) return false;
            // Every step in Working state is set to 20, not only the first one. The literal 20 is
            // assigned directly to ProcessState.
            RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Working).ToList().ForEach(pss => pss.ProcessState = 20);
            // The shared UI list is rebuilt before the process display is refreshed.
            UpdatelistWorkOrderProcessNotifys(RealTimeValue.processNotify.listWorkOrderProcessDetails);
            RealTimeValue.processNotify.UpdateShowProcess();
            return true;
        }

        /// <summary>
        /// 第一个等待中（状态0）的工艺改为执行中（状态10）并设为当前工艺；没有则返回 false
        /// </summary>
        private bool UpdateCurrentProcessStep()
        {
            if (RealTimeValue.processNotify.listWorkOrderProcessDetails == null || RealTimeValue.processNotify.listWorkOrderProcessDetails.Count == 0) return false;
            // Picks the first Waiting step in list order. The list is not sorted by Sort or StepNo
            // here, so its stored order decides which step runs next.
            WorkOrderProcessNotify process = RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Waiting).FirstOrDefault();
            if (process == null) return false;
            // The step is set to Working before copying, so CurrentProcess.ProcessState below
            // receives Working.
            process.ProcessState = ProcessState.Working;
            // 当前工艺对象不替换（界面绑定它），逐项复制
            WorkOrderProcessNotify current = RealTimeValue.processNotify.CurrentProcess;
            // The fields are copied one by one. A property added to WorkOrderProcessNotify must
            // also be copied here, or CurrentProcess keeps its previous value.
            current.Condition = process.Condition;
            current.ConfigCode = process.ConfigCode;
            current.DownTime = process.DownTime;
            current.MixingTime = process.MixingTime;
            current.Pressure = process.Pressure;
            current.processExecute = process.processExecute;
            current.ProcessMassage = process.ProcessMassage;
            current.ProcessState = process.ProcessState;
            current.SN = process.SN;
            current.Speed = process.Speed;
            current.Sort = process.Sort;
            current.StepNo = process.StepNo;
            current.Temperature = process.Temperature;
            current.TippingBucketTime = process.TippingBucketTime;
            current.Type = process.Type;
            current.UpTime = process.UpTime;
            current.WorkOrderNo = process.WorkOrderNo;
            // Rebuilds the UI list with the step now marked Working, then refreshes the shown
            // process.
            UpdatelistWorkOrderProcessNotifys(RealTimeValue.processNotify.listWorkOrderProcessDetails);
            RealTimeValue.processNotify.UpdateShowProcess();
            return true;
        }

        /// <summary>
        /// 当前批次的工艺是否全部完成（没有状态0或10的工艺；空集合为未完成）
        /// </summary>
        protected bool CurrentProcessIsEnd()
        {
            if (RealTimeValue.processNotify.listWorkOrderProcessDetails == null || RealTimeValue.processNotify.listWorkOrderProcessDetails.Count == 0) return false;
            // True only when no step is Waiting or Working. For example, [20, 20] gives true and
            // [20, Waiting] gives false.
            return RealTimeValue.processNotify.listWorkOrderProcessDetails.Where(ps => ps.ProcessState == ProcessState.Waiting || ps.ProcessState == ProcessState.Working).Count() == 0;
        }

        /// <summary>
        /// 刷新界面上的工艺列表
        /// </summary>
        protected void UpdatelistWorkOrderProcessNotifys(System.Collections.Generic.List<WorkOrderProcessNotify> listProcess)
        {
            // Dispatcher.Invoke runs the rebuild synchronously on the control's UI thread, and the
            // calling worker waits until it finishes. The same step objects are added back, not
            // copies.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    // Clearing and re-adding replaces the whole shared collection contents,
                    // whatever they were, with listProcess.
                    RealTimeValue.listWorkOrderProcessNotifys.Clear();
                    foreach (WorkOrderProcessNotify process in listProcess)
                    {
                        RealTimeValue.listWorkOrderProcessNotifys.Add(process);
                    }
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, LogType.Monitor);
                }
            }));
        }

        /// <summary>
        /// 记录一次当前工艺的温度、电流
        /// </summary>
        protected void AddProcessDataCollection()
        {
            try
            {
                // Nothing is recorded unless there is a non-blank work order, a batch above 0 and
                // a current process Type above 0. This skips sampling before a step has started.
                if (!string.IsNullOrWhiteSpace(RealTimeValue.processNotify.WorkOrderNo) && RealTimeValue.processNotify.CurrentBatch > 0 && RealTimeValue.processNotify.CurrentProcess.Type > 0)
                {
                    var listModels = new System.Collections.Generic.List<ProcessDataCollectionModel>();
                    listModels.Add(new ProcessDataCollectionModel { WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo, Batch = RealTimeValue.processNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = RealTimeValue.processNotify.CurrentProcess.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = RealTimeValue.mixerRealTimeParameterNotify.Temperature.ToString() });
                    listModels.Add(new ProcessDataCollectionModel { WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo, Batch = RealTimeValue.processNotify.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = RealTimeValue.processNotify.CurrentProcess.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = RealTimeValue.mixerRealTimeParameterNotify.Current.ToString() });
                    b_Process.AddProcessDataCollection(listModels, false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.OnlyFileType);
            }
        }

        /// <summary>
        /// 工艺批次排料完成：保存该批完成明细并更新工单完成批数（工艺路径）
        /// </summary>
        protected void UpdateWorkOrderBatch()
        {
            try
            {
                // A completion row for the current batch is added first, then the work order's
                // finished batch count is set to that batch number. For example, batch 3 sets
                // FinishBatchNum to 3.
                WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                workOrderCompletionModel.WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo;
                workOrderCompletionModel.Batch = RealTimeValue.processNotify.CurrentBatch;
                AddWorkOrderCompletion(workOrderCompletionModel);
                b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel { FinishBatchNum = RealTimeValue.processNotify.CurrentBatch, WorkOrderNo = RealTimeValue.processNotify.WorkOrderNo });
            }
            catch (Exception ex)
            {
                // A failure in either write is logged as a database error. If
                // AddWorkOrderCompletion throws, the finish-batch update is skipped.
                Log.GetIns().WriteErrorLog(ex, LogType.DataBase);
            }
        }

        #endregion

        #region LED看板（工艺开始、约批更新、工艺结束）

        /// <summary>
        /// Raised by the OnLed_* methods below. EProStart and EProBatchUpt pass null, while EProEnd
        /// passes the isEnd flag.
        /// </summary>
        public event ProcessControlEventArgs EProStart;
        public event ProcessControlEventArgs EProBatchUpt;
        public event ProcessControlEventArgs EProEnd;

        protected void OnLed_ProStart()
        {
            // The null-conditional call makes raising safe when no handler is attached.
            EProStart?.Invoke(null);
        }

        protected void OnLed_ProBatchUpt()
        {
            EProBatchUpt?.Invoke(null);
        }

        /// <summary>
        /// isEnd 为 true 时看板写入结束
        /// </summary>
        protected void OnLed_ProEnd(bool isEnd)
        {
            // OnSystemReset raises this with false.
            EProEnd?.Invoke(isEnd);
        }

        #endregion

        /// <summary>
        /// 手自动切换，如 StationUI 模板的 AutoManual()：自动中(true，运行按钮的启动状态)切为手动，手动中(false)切为自动
        /// （写 PLCAuto 起的自动、手动两点）
        /// </summary>
        public void AutoManual(bool isAuto)
        {
            try
            {
                // isAuto true writes {"0","1"} and isAuto false writes {"1","0"}. The pair is
                // written in the opposite order of the current mode, so the machine switches to
                // the other mode.
                AutoManualWrite(isAuto ? new string[] { "0", "1" } : new string[] { "1", "0" });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// 手自动切换：按当前模式切到另一个
        /// </summary>
        public void AutoManual()
        {
            // Passes the current AutoModel value, so each call flips the mode once.
            AutoManual(SystemClass.RealTimeValue.autoNotify.AutoModel);
        }

        /// <summary>
        /// 启动按钮：交给 OnBtnStartClick（空闲时先查加密狗再启动，就绪时复位，运行中暂停，暂停中继续）
        /// </summary>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // The button handler holds no logic of its own. The behaviour depends on the
            // OnBtnStartClick implementation.
            OnBtnStartClick();
        }

        /// <summary>
        /// 复位前把所有写入状态旗标恢复为 true
        /// </summary>
        private void ResetBool()
        {
            // All the listed write flags are set back to true. SystemReset calls this before
            // SystemResetOFF.
            isAutoManual = true;
            isPauseON = true;
            isPauseOFF = true;
            isCall_AON = true;
            isCall_AOFF = true;
            isCall_BON = true;
            isCall_BOFF = true;
            isACallON = true;
            isACallOFF = true;
            isBCallON = true;
            isBCallOFF = true;
            isAMeteringON = true;
            isAMeteringOFF = true;
            isBMeteringON = true;
            isBMeteringOFF = true;
            isADischargeON = true;
            isADischargeOFF = true;
            isBDischargeON = true;
            isBDischargeOFF = true;
            isDischargeReadyON = true;
            isDischargeReadyOFF = true;
            isDischargeBReadyON = true;
            isDischargeBReadyOFF = true;
            isReadyON = true;
            isReadyOFF = true;
        }

        /// <summary>
        /// 更新工单件数（各机台覆盖）
        /// </summary>
        public virtual bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, bool isComplete)
        {
            // The base version does nothing and returns false. Only derived machines update work
            // order counts.
            return false;
        }

        /// <summary>
        /// 更新工单件数，并返回当前批次（各机台覆盖）
        /// </summary>
        public virtual bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete = false)
        {
            // The out value must be assigned on every path. The base reports batch 0 and returns
            // false.
            CurrentBatch = 0;
            return false;
        }

        /// <summary>
        /// 手动条码输入（有条码枪的机台覆盖）
        /// </summary>
        public virtual void ManualBarcode_DataReceived(string data)
        {
        }

        /// <summary>
        /// 测试用（Test 窗口）
        /// </summary>
        public virtual void test1()
        {
        }

        public virtual void test2()
        {
        }

        #region 系统复位

        /// <summary>
        /// 系统复位
        /// </summary>
        protected virtual void OnSystemReset()
        {
            try
            {
                // A machine in MANUAL stays MANUAL after reset. Any other running state becomes
                // IDLE.
                if (runningState == RunningState.MANUAL)
                {
                    MState = RunningState.MANUAL;
                }
                else
                {
                    MState = RunningState.IDLE;
                }
                // Pending feeding and call selections and the loaded work orders are dropped
                // before the handshakes and scales are disposed.
                FeedingSelectQueue.Clear();
                CallSelectQueue.Clear();
                listWorkOrders.Clear();
                // If any of these Dispose calls throws, the remaining steps are skipped, including
                // the work order reset and the LED end. The exception is only logged.
                H_CallA.Dispose();
                H_CallB.Dispose();
                H_DischargeComplete.Dispose();
                H_RemoteDischargeComplete.Dispose();
                H_Restart.Dispose();
                H_MeteringStop.Dispose();
                HostScale.Dispose();
                DeputyScale.Dispose();
                LiquidScale.Dispose();
                //更新工单的状态为复位
                this.UpdateWorkOrderResetState();
                // rEnable is set back to true as part of every reset that gets this far.
                RealTimeValue.systemParametersNotify.rEnable = true;
                // Passing false raises EProEnd without marking the board as finished.
                OnLed_ProEnd(false);
                ScaleMaterialDispose();
                // Process notifications are disposed when neither automatic nor high-mixer control
                // is used. When one of them is used, they are disposed only if MainLocal is true.
                if (Mtd.UseAutomaticControl || Mtd.UseHighMixerControl)
                {
                    if (RealTimeValue.systemParametersNotify.MainLocal)
                    {
                        ProcessNotifysDispose();
                    }
                }
                else
                {
                    ProcessNotifysDispose();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }


        public void SystemReset() {
            try {
                // The flags are reset on a worker thread, and SystemResetOFF runs right after
                // ResetBool in the same worker. The button or caller is not blocked.
                BackgroundWorker _BGWSub = new BackgroundWorker();
                _BGWSub.DoWork += (send, args) =>
                {
                    ResetBool();
                    SystemResetOFF();
                };
                _BGWSub.RunWorkerCompleted += (send, args) =>
                {
                    _BGWSub.Dispose();
                };
                _BGWSub.RunWorkerAsync();
            } catch (Exception ex) {
                Log.GetIns().WriteErrorLog(ex, LogType.AutoWeighingSystem_App);
            }
        }
        #endregion

        /// <summary>
        /// 根据配料线申请工单信息
        /// </summary>
        /// <param name="strLineNo"></param>
        protected virtual void OnGetWorkOrder(string[] strLineNo)
        {
            // Forwards the line numbers to GetWorkOrder unchanged.
            GetWorkOrder(strLineNo);
        }
    }
}
