/*
 * Builds records from the step a scale is currently metering, using a formula detail picked by a
 * 1-based index. Both methods do their work on a BackgroundWorker and share one lookup. The lookup
 * finds the scale's formula in CurrentWorkOrder by matching FormulaType to the scale number, takes
 * its first section in the Metering state, and sorts that section's details by Sequence.
 * oldMeasurementOFF passes the chosen detail's bucket data to GetOldMaterialQty and stores the old
 * bucket and material in the scale's real-time values. MeasurementOFF queues a weighing record on
 * the scale object, and scale numbers "1", "2" and "3" map to the host, deputy and liquid scales.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Scales;
using AutoWeighingSystem.Model;
using Common;
using LEDDeviceService;
using OPC.AutoWeighingSystem;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.ComponentModel;

namespace AutoWeighingSystem.Business.StationUI
{
    public partial class CustomTemplate : System.Windows.Controls.Control
    {
        //委托
        #region DELEGATE
        public delegate void MaterialMeterChangeEventArgs(string MaterialNo, decimal MaterialWeight, int Batch);

        public delegate void RefreshScheduleEventArgs();
        public delegate void WorkBatchEventArgs();
        #endregion

        /// <summary>
        /// 获取当前ScaleNo的物料,修正计量记录 OFF 计量中
        /// </summary>
        /// <param name="strScale"></param>
        private void oldMeasurementOFF(string strScale, int MeasurementIndex)
        {
            // The outer catch covers only creating and starting the worker; RunWorkerAsync returns
            // at once, so errors in the lookup are handled by the inner catch on the worker
            // thread.
            try
            {
                using (BackgroundWorker BackgroundWorkerMeasurement = new BackgroundWorker())
                {
                    // This body runs on a thread-pool thread, and the method has already returned
                    // to its caller by the time it finishes.
                    BackgroundWorkerMeasurement.DoWork += (send, args) =>
                    {
                        try
                        {
                            // fd is declared outside the lookup so the real-time update further
                            // down can tell whether a detail was found.
                            FormulaDetail fd = null;
                            // Only the first formula whose FormulaType equals the scale number is
                            // used; any later match is ignored.
                            var formulas = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (formulas != null)
                            {
                                // If several sections are in the Metering state, the first in list
                                // order wins.
                                var section = formulas.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (section != null)
                                {
                                    // MeasurementIndex is 1-based: with 4 details, indexes 1 to 4
                                    // pass this check and index 5 leaves fd null.
                                    if (section.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        // Details are sorted by Sequence before indexing, so
                                        // position follows Sequence rather than list order; e.g.
                                        // Sequences 30, 10, 20 with index 2 pick the detail with
                                        // Sequence 20.
                                        fd = section.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];
                                        //本批次，面积
                                        int PlcAreaNo = fd.AreaNo + 1;
                                        //物料号  MaterialNo
                                        //桶号  PlcBucketNo
                                        int PlcBucketNo = fd.BarrelNo;

                                        //桶组 BucketGroupNo

                                        string BucketGroup = fd.BucketGroupNo;


                                        //更新旧料配方
                                        AutoScale.Model.AWS.BucketsModel mm = new AutoScale.Model.AWS.BucketsModel();
                                        // AreaNo is shifted up by one, as in the weighing record
                                        // built by MeasurementOFF, and PlcBucketNo is filled from
                                        // BarrelNo rather than BucketNo.
                                        mm.AreaNo = PlcAreaNo;
                                        mm.MaterialNo = fd.MaterialNo;
                                        mm.PlcBucketNo = PlcBucketNo;
                                        mm.BucketGroup = BucketGroup;
                                        // GetOldMaterialQty gets the scale number together with
                                        // the model, and is reached only when a detail was found.
                                        GetOldMaterialQty(strScale,mm);
                                    }
                                }
                            }

                           // This runs whether or not a detail was found, so a miss clears the
                           // scale's old bucket and material to empty strings. Here BucketNo is
                           // stored, while the model above used BarrelNo. A scale number other
                           // than 1, 2 or 3 updates nothing.
                           if (strScale == "1")
                            {
                                SystemClass.RealTimeValue.HostRealTimeValue.oldBucketNo = fd != null ? fd.BucketNo : "";
                                SystemClass.RealTimeValue.HostRealTimeValue.oldMaterialNo = fd != null ? fd.MaterialNo : "";
                            }
                            else if (strScale == "2")
                            {
                                SystemClass.RealTimeValue.DeputyRealTimeValue.oldBucketNo = fd != null ? fd.BucketNo : "";
                                SystemClass.RealTimeValue.DeputyRealTimeValue.oldMaterialNo = fd != null ? fd.MaterialNo : "";
                            }
                            else if (strScale == "3")
                            {
                                SystemClass.RealTimeValue.LiquidRealTimeValue.oldBucketNo = fd != null ? fd.BucketNo : "";
                                SystemClass.RealTimeValue.LiquidRealTimeValue.oldMaterialNo = fd != null ? fd.MaterialNo : "";
                            }

                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            // An exception in the lookup lands here, which skips the real-time
                            // update and leaves args.Result unset.
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.数据库操作记录);
                        }
                    };
                    BackgroundWorkerMeasurement.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMeasurement.Dispose();
                    };
                    BackgroundWorkerMeasurement.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.数据库操作记录);
            }
        }
        /// <summary>
        /// 获取当前ScaleNo的物料计量中的 OFF 计量中
        /// </summary>
        /// <param name="strScale"></param>
        private void MeasurementOFF(string strScale, int MeasurementIndex)
        {
            // Same worker setup and same lookup as oldMeasurementOFF; only the use of the found
            // detail differs.
            try
            {
                using (BackgroundWorker BackgroundWorkerMeasurement = new BackgroundWorker())
                {
                    BackgroundWorkerMeasurement.DoWork += (send, args) =>
                    {
                        try
                        {
                            FormulaDetail fd = null;
                            var formulas = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScale).FirstOrDefault();
                            if (formulas != null)
                            {
                                var section = formulas.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                                if (section != null)
                                {
                                    if (section.listFormulaDetails.Count >= MeasurementIndex)
                                    {
                                        fd = section.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex - 1];

                                        AutoScale.Model.AWS.WeighingRecordModel wrm = new AutoScale.Model.AWS.WeighingRecordModel();
                                        // isLastMeter is true when the picked detail is the final
                                        // one by Sequence or the next detail has zero weight. E.g.
                                        // with weights 5, 3, 0: index 1 sees 3 and is not last,
                                        // index 2 sees 0 and is last, and index 3 has no next
                                        // detail and is last.
                                        if (section.listFormulaDetails.Count > MeasurementIndex)
                                        {
                                            // The details are sorted again here; index
                                            // MeasurementIndex is the detail right after the
                                            // picked one, because fd was taken at MeasurementIndex
                                            // - 1.
                                            decimal NextWeight = section.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[MeasurementIndex].Weight;
                                            if (NextWeight == 0)
                                            {
                                                wrm.isLastMeter = true;
                                            }
                                            else
                                            {
                                                wrm.isLastMeter = false;
                                            }
                                        }
                                        else
                                        {
                                            wrm.isLastMeter = true;
                                        }
                                        //本批次，工单号
                                        wrm.WorkOrderNo = fd.WorkOrderNo;
                                        //本批次，面积
                                        wrm.AreaNo = fd.AreaNo + 1;
                                        //本批次，批次号
                                        wrm.Batch = CurrentWorkOrder.CurrentBatch;
                                        //本批次，桶号
                                        wrm.BucketNo = fd.BarrelNo;
                                        //本批次，通道号
                                        wrm.ChannelNo = fd.ConduitNoSort;
                                        //本批次，物料号
                                        wrm.MaterialNo = fd.MaterialNo;
                                        //本批次，步序号
                                        wrm.StepNo = section.Section;
                                        // The record is queued with a zero weight; this method
                                        // reads no scale value into it.
                                        wrm.WeighingValue = 0;

                                        // The index is copied as given, so it matches the position
                                        // used to pick fd.
                                        wrm.MeasurementIndex = MeasurementIndex;
                                        wrm.BucketGroupNo = fd.BucketGroupNo;

                                        // Each scale number selects its own scale object. The
                                        // record is enqueued before GetConduitWeighingValue is
                                        // called on that same scale, so it is already in the queue
                                        // when that call runs. Any other scale number builds the
                                        // record but queues nothing.
                                        switch (strScale)
                                        {
                                            case "1":
                                                {
                                                    wrm.ScaleNo = "1";
                                                    HostScale.listWeighingRecordModels.Enqueue(wrm);
                                                    HostScale.GetConduitWeighingValue();
                                                    break;
                                                }
                                            case "2":
                                                {
                                                    wrm.ScaleNo = "2";
                                                    DeputyScale.listWeighingRecordModels.Enqueue(wrm);
                                                    DeputyScale.GetConduitWeighingValue();
                                                    break;
                                                }
                                            case "3":
                                                {
                                                    wrm.ScaleNo = "3";
                                                    LiquidScale.listWeighingRecordModels.Enqueue(wrm);
                                                    LiquidScale.GetConduitWeighingValue();
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                            // This is also reached when no detail matched, so a result of 0 does
                            // not mean a record was queued.
                            args.Result = 0;
                        }
                        catch (Exception ex)
                        {
                            // Logs failures such as an index below 1, which passes the count check
                            // but makes the list indexer throw; nothing is queued in that case.
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.数据库操作记录);
                        }
                    };
                    BackgroundWorkerMeasurement.RunWorkerCompleted += (send, args) =>
                    {
                        BackgroundWorkerMeasurement.Dispose();
                    };
                    BackgroundWorkerMeasurement.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.数据库操作记录);
            }
        }
    }
}
