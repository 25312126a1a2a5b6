/*
 * Handles completion and discharge events for the weighing station screen. When the rubber scale
 * finishes, the code rebuilds the rubber section-formula list for the current batch and starts
 * metering the next section whose formula has been downloaded. Weighing and recheck results are
 * routed by scale number to recording and live-display methods, and a helper clears the live
 * display fields for one scale. Discharge is dispatched by machine type. In the single-section
 * case, the code builds a per-scale delay table and starts a delayed background discharge for each
 * scale, but only when every scale involved is ready. Shared state is CurrentWorkOrder,
 * listWorkOrders, listRubberSectionFormulaModels and the RealTimeValue holders, and most handlers
 * log exceptions instead of rethrowing them.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using Common;
using Mitsubishi.AutoWeighingSystem;
using Mitsubishi.AutoWeighingSystem.MCProtocol;
using ModbusInterface;
using MQTTJsonFormat;
using OPCUaClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using ScreenMonitor;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的交互逻辑
    /// </summary>
    public partial class MasterTest : UserControl
    {

        #region  ====【胶料称】称量完成消息监听====

        /// <summary>
        /// 胶料称配方称量完成
        /// </summary>
        void Rubber_Station_AutoComplete()
        {
            // The rubber batch number is chosen from the work-order state, and the section list is
            // rebuilt through UpdateCurrentBatchRubberFormula from the first entry of
            // listWorkOrders. After that, if no section is metering, the first section in
            // DownloadFormula state is switched to Metering and Rubber_Station.MeteringRun is
            // called. When listWorkOrders is empty, the list stays cleared and nothing is started.
            try
            {
                //配置了按顺序开关机
                //控制更新消息推送的顺序判断当前工序，更新 wo Batch 判断是否全部下料
                if (SystemSetting.DataCollection)
                {
                    //当前更新的工单号和开关服务WorkOrderNo相同
                    if (CurrentWorkOrder.WorkOrderNo == RealTimeValue.processNotify.WorkOrderNo)
                    {
                        //判断当前Section
                        int step = RubberProcessStep();//0已经下料,-1都没有下料,大于0未下料
                        //如果不是下一个批次，清空 listSectionFormulaModels

                        listRubberSectionFormulaModels.Clear();

                        // Per the step comment above, 0 means every section has been discharged,
                        // so the batch just finished is the previous one: with CurrentBatch 5 the
                        // rubber batch becomes 4.
                        if (step == 0)
                        {
                            RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch - 1;
                            if (listWorkOrders.Count > 0)
                            { UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo); }

                        }
                        else if (step == -1)
                        {
                            // A step of -1 means no section of the current batch has been
                            // discharged yet, so CurrentBatch is used unchanged.
                            RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch;
                            if (listWorkOrders.Count > 0)
                            { UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo); }
                        }
                        else
                        {
                            // A positive step means the current batch is partly done, so, as with
                            // step 0, the rubber batch is CurrentBatch minus one.
                            RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch - 1;
                            if (listWorkOrders.Count > 0)
                            { UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo); }

                            // Removes sections whose batch is not beyond the current one and whose
                            // number is below step, so metering resumes at the pending section.
                            // Example: step 3 and CurrentBatch 5 drop the batch-5 entries for
                            // sections 1 and 2 and keep section 3 onward.
                            listRubberSectionFormulaModels.RemoveAll(sms => sms.CurrentBatch <= CurrentWorkOrder.CurrentBatch && sms.Section < step);
                        }

                    }
                    else
                    {
                        // The notification belongs to a different work order, so the list is
                        // rebuilt from scratch for CurrentBatch with no step-based trimming.
                        listRubberSectionFormulaModels.Clear();
                        RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch;
                        if (listWorkOrders.Count > 0)
                        { UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo); }
                    }

                    // Metering starts only if some section has a downloaded formula and none is
                    // already metering, which keeps at most one rubber section in Metering at a
                    // time.
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                        {
                            // FirstOrDefault cannot return null here, because the enclosing check
                            // found at least one DownloadFormula entry.
                            listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                            // The section number is read back from the only Metering entry, which
                            // is the one set on the line above, since none existed before it.
                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                            Rubber_Station.MeteringRun();
                        }
                    }

                }
                else
                {
                    //跟着PLC
                    listRubberSectionFormulaModels.Clear();
                    // Without DataCollection, the batch follows the PLC value directly. The list
                    // is always rebuilt for CurrentBatch, and no step is computed or applied.
                    RealTimeValue.currentRubberNotify.CurrentRubberBatch = CurrentWorkOrder.CurrentBatch;
                    if (listWorkOrders.Count > 0)
                    { UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo); }

                    // Uses the same single-metering-section rule as the DataCollection branch:
                    // promote the first downloaded formula only when nothing is metering.
                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                    {
                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                        {
                            listRubberSectionFormulaModels.Where(wm => wm.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                            RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                            Rubber_Station.MeteringRun();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed completion leaves the rubber
                // list in whatever state it reached.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 胶料称饭快称量完成
        /// </summary>
        void Rubber_Station_ManualComplete()
        {
            // Handles manual completion on the rubber scale. It confirms the step as "IN0", writes
            // a log entry, then hands off to RubberDischargeCompleteNextDischarge, which decides
            // whether the next material is a main material or should show ready.
            try
            {
                //显示完成
                ProcessConfirmation("IN0");
                // Assigns the class-level arrLog field rather than a local, so the previous
                // contents of that field are replaced.
                arrLog = new ArrayList();
                arrLog.Add("胶料称手动操作,开始执行判断下一个料是否是主料，显示备妥");
                Log.GetIns().WriteReadmeLog(arrLog);

                //卸料完成
                RubberDischargeCompleteNextDischarge();//判断下一个是否为主料，不是的话显示备妥

            }
            catch (Exception ex)
            {
                // Errors from the confirmation or the next-discharge check are only logged.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region  ====【车型称】称量完成消息监听====

        /// <summary>
        /// <para>business:数据上传</para>
        /// <para>createDateTime:2020-07-15 13:38:11</para>
        /// </summary>
        /// <param name="ScaleType"></param>
        void Scale_DataUploadRun(string ScaleType)
        {

        }

        /// <summary>
        /// <para>business:画称界面</para>
        /// <para>createDateTime:2020-07-15 13:38:50</para>
        /// </summary>
        /// <param name="ScaleType"></param>
        void ClearRealTimeMassage(string ScaleType)
        {
            // ScaleType "1", "2" and "3" select the Host, Deputy and Liquid live-value holders;
            // any other value leaves every holder untouched.
            try
            {
                switch (ScaleType)
                {
                    // Clears both the previous-weighing fields and the current fields, so the
                    // display shows no stale bucket, material or weight.
                    case "1":
                        //清空上一次称量的信息
                        RealTimeValue.HostRealTimeValue.oldBucketNo = "";
                        RealTimeValue.HostRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.HostRealTimeValue.oldMaterialWeight = "";

                        //清空当前数据
                        RealTimeValue.HostRealTimeValue.BucketNo = "";
                        RealTimeValue.HostRealTimeValue.MaterialNo = "";
                        RealTimeValue.HostRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.HostRealTimeValue.MaterialWeight = "";
                        // Text fields are reset to empty strings and the set value to 0.
                        RealTimeValue.HostRealTimeValue.SetValue = 0;
                        break;
                    case "2":
                        //清空上一次称量的信息
                        RealTimeValue.DeputyRealTimeValue.oldBucketNo = "";
                        RealTimeValue.DeputyRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.DeputyRealTimeValue.oldMaterialWeight = "";

                        //清空当前数据
                        RealTimeValue.DeputyRealTimeValue.BucketNo = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialNo = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.DeputyRealTimeValue.MaterialWeight = "";
                        // Resets the Deputy holder in the same way as the Host case.
                        RealTimeValue.DeputyRealTimeValue.SetValue = 0;

                        break;
                    case "3":
                        //清空上一次称量的信息
                        RealTimeValue.LiquidRealTimeValue.oldBucketNo = "";
                        RealTimeValue.LiquidRealTimeValue.oldMaterialNo = "";
                        RealTimeValue.LiquidRealTimeValue.oldMaterialWeight = "";

                        //清空当前数据
                        RealTimeValue.LiquidRealTimeValue.BucketNo = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialNo = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialBarcode = "";
                        RealTimeValue.LiquidRealTimeValue.MaterialWeight = "";
                        // Resets the Liquid holder in the same way as the other two cases.
                        RealTimeValue.LiquidRealTimeValue.SetValue = 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors while clearing are logged and not rethrown.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 秤数据
        /// </summary>
        /// <param name="weighingRecordModel"></param>
        void Scale_ScaleWeighingRecordBarcode(WeighingRecordModel weighingRecordModel)
        {
            try
            {
                // ScaleNo "1" to "3" are the material scales and feed the live weighing display.
                // "0" is the rubber scale and goes to AddRubberValue. Any other number is ignored.
                switch (weighingRecordModel.ScaleNo)
                {
                    case "1":
                    case "2":
                    case "3":
                        AddWeighingRealTimeValue(weighingRecordModel);
                        break;
                    case "0":
                        AddRubberValue(weighingRecordModel);
                        break;

                }
            }
            catch (Exception ex)
            {
                // A failure in either target method is logged here and not passed back to the
                // event source.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 记录计量结果
        /// </summary>
        /// <param name="listWeighingRecordModels"></param>
        void Scale_ScaleWeighingRecord(List<WeighingRecordModel> listWeighingRecordModels)
        {
            // There is no try/catch here, so an exception from AddWeighingRecord reaches the
            // caller of this handler.
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// 补差重新计量完成
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="WeighingRecheckRecordModel"></param>
        void Scale_MiddleCheckComplete(string ScaleType, WeighingRecheckRecordModel WeighingRecheckRecordModel)
        {
            try
            {
                // Copies the recheck weight into the total metering value of the matching scale.
                // An unknown ScaleType skips this step, but the record is still stored below.
                switch (ScaleType)
                {
                    case "1":
                        // Replaces TotalMeteringValue with the weight from the recheck record.
                        RealTimeValue.HostRealTimeValue.TotalMeteringValue = WeighingRecheckRecordModel.WeighingValue;
                        break;
                    case "2":
                        RealTimeValue.DeputyRealTimeValue.TotalMeteringValue = WeighingRecheckRecordModel.WeighingValue;
                        break;
                    case "3":
                        RealTimeValue.LiquidRealTimeValue.TotalMeteringValue = WeighingRecheckRecordModel.WeighingValue;

                        break;
                }

                // The single recheck record is wrapped in a one-element list because
                // AddWeighingRecheckRecord takes a list.
                List<WeighingRecheckRecordModel> list = new List<WeighingRecheckRecordModel>();
                list.Add(WeighingRecheckRecordModel);

                AddWeighingRecheckRecord(list);

            }
            catch (Exception ex)
            {
                // Errors in the display update or the record storage are logged only.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region  ====排料流程====

        /// <summary>
        /// <para>business:排料逻辑</para>
        /// <para>createDateTime:2020-07-15 16:00:16</para>
        /// </summary>
        /// <param name="scaleType"></param>
        void ScaleDischarge(string scaleType)
        {
            try
            {
                // MachineType "0" uses SectionDischarge, "1" uses SectionMoreLineDischarge and "2"
                // uses MoreSectionDischarge. The scaleType argument is passed on only in case "2",
                // and any other machine type does nothing.
                switch (SystemSetting.MachineType)
                {
                    case "0":
                        SectionDischarge();
                        break;
                    case "1":
                        //多排料机构
                        SectionMoreLineDischarge();
                        break;
                    case "2":
                        MoreSectionDischarge(scaleType);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors raised while dispatching are logged only.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// <para>business:排料逻辑</para>
        /// <para>createDateTime:2020-07-15 15:59:15</para>
        /// </summary>
        void SectionDischarge()
        {
            try
            {
                // Maps the scale key ("1" host, "2" deputy, "3" liquid) to a discharge delay in
                // seconds taken from Interval. The value -1 marks a scale that is not ready, and a
                // single -1 blocks every discharge.
                Dictionary<string, int> dicDischarge = new Dictionary<string, int>();

                //第二步骤实际排料
                foreach (var itemWOMaterial in CurrentWorkOrder.listScaleFormulas.Where(item => item.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                {
                    // Only formulas marked AutoDischarge are examined, and only the first section
                    // formula of each formula is checked. Unknown FormulaType values add no key.
                    switch (itemWOMaterial.FormulaType)
                    {
                        case "1"://主称上钢架
                            SectionFormula workOrderSectionFormulaModelsHost = itemWOMaterial.listSectionFormulas.FirstOrDefault();
                            if (workOrderSectionFormulaModelsHost != null)
                            {
                                // A scale is ready only when its first section is in Discharge
                                // state, and its delay is then the section's Interval.
                                if (workOrderSectionFormulaModelsHost.meteringState == MeteringState.Discharge)
                                {
                                    // The ContainsKey guard means the first formula of a given
                                    // type sets that scale's entry, and later formulas of the same
                                    // type cannot change it, not even to -1.
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        dicDischarge.Add("1", workOrderSectionFormulaModelsHost.Interval);
                                    }
                                }
                                else
                                {
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        // A first section in any state other than Discharge marks
                                        // the host as not ready.
                                        dicDischarge.Add("1", -1);
                                    }

                                }
                            }
                            else
                            {
                                // A formula with no section formulas also counts as not ready.
                                if (!dicDischarge.ContainsKey("1"))
                                {
                                    dicDischarge.Add("1", -1);
                                }

                            }
                            break;
                        case "2"://副称上钢架
                            // The deputy scale follows the same readiness rules as the host, under
                            // key "2".
                            SectionFormula workOrderSectionFormulaModelsDeputy = itemWOMaterial.listSectionFormulas.FirstOrDefault();
                            if (workOrderSectionFormulaModelsDeputy != null)
                            {
                                if (workOrderSectionFormulaModelsDeputy.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", workOrderSectionFormulaModelsDeputy.Interval);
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
                        case "3"://液体上钢架
                            // The liquid scale follows the same readiness rules under key "3".
                            SectionFormula workOrderSectionFormulaModelsLiquid = itemWOMaterial.listSectionFormulas.FirstOrDefault();

                            if (workOrderSectionFormulaModelsLiquid != null)
                            {
                                if (workOrderSectionFormulaModelsLiquid.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", workOrderSectionFormulaModelsLiquid.Interval);
                                    }
                                }
                                else
                                {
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

                // Discharge runs only if at least one scale is listed, none is -1 and
                // FeedingSelectQueue is not empty. Example: {"1":3,"3":0} starts the host after 3
                // s and the liquid scale at once, while {"1":3,"2":-1} starts nothing.
                if (dicDischarge.Count > 0)
                {
                    if (dicDischarge.Values.Where(b => b == -1).Count() == 0)
                    {
                        if (FeedingSelectQueue.Count > 0)
                        {
                            // One background worker is started per listed scale, so the scales
                            // wait out their delays in parallel rather than one after another.
                            foreach (var itemSacleDischarge in dicDischarge.Keys)
                            {
                                switch (itemSacleDischarge)
                                {
                                    case "1"://主称上钢架
                                        // The using block disposes the worker once RunWorkerAsync
                                        // has returned, and the DoWork handler keeps running on
                                        // its own thread.
                                        using (BackgroundWorker backgroundWorkerDischargeHost = new BackgroundWorker())
                                        {
                                            backgroundWorkerDischargeHost.DoWork += (send, args) =>
                                            {
                                                // The delay is Interval seconds converted to
                                                // milliseconds, for example Interval 5 gives 5000
                                                // ms. It is never negative, because -1 entries block
                                                // this branch. The lambda captures the loop key, so
                                                // each worker reads its own scale's interval.
                                                System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);

                                                var arrLog = new ArrayList();
                                                arrLog.Add("主磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog);

                                                // The discharge flag is sent from the worker thread
                                                // after the delay, not from the thread that called
                                                // this method.
                                                HostScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            // An exception thrown in DoWork arrives in
                                            // RunWorkerCompleted as args.Error and is logged here,
                                            // because the outer catch cannot see it.
                                            backgroundWorkerDischargeHost.RunWorkerCompleted += (send, args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error);
                                                }
                                            };
                                            backgroundWorkerDischargeHost.RunWorkerAsync();
                                        }
                                        break;
                                    case "2"://副称上钢架
                                        using (BackgroundWorker backgroundWorkerDischargeDeputy = new BackgroundWorker())
                                        {
                                            backgroundWorkerDischargeDeputy.DoWork += (send, args) =>
                                            {
                                                // The deputy worker waits for its own interval
                                                // before logging and setting the deputy discharge
                                                // flag.
                                                System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);

                                                var arrLog = new ArrayList();
                                                arrLog.Add("副磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog);

                                                // Sends the same "0" discharge flag as the host,
                                                // here through DeputyScale.
                                                DeputyScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            backgroundWorkerDischargeDeputy.RunWorkerCompleted += (send, args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error);
                                                }
                                            };
                                            backgroundWorkerDischargeDeputy.RunWorkerAsync();
                                        }
                                        break;
                                    case "3"://液体上钢架
                                        using (BackgroundWorker backgroundWorkerDischargeLiquid = new BackgroundWorker())
                                        {
                                            backgroundWorkerDischargeLiquid.DoWork += (send, args) =>
                                            {
                                                // The liquid worker waits for its interval before
                                                // setting the liquid discharge flag.
                                                System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);

                                                var arrLog = new ArrayList();
                                                arrLog.Add("液磅中间桶排料启动");
                                                Log.GetIns().WriteReadmeLog(arrLog);

                                                LiquidScale.DischargeFlag("0");
                                                args.Result = 0;
                                            };
                                            backgroundWorkerDischargeLiquid.RunWorkerCompleted += (send, args) =>
                                            {
                                                if (args.Error != null)
                                                {
                                                    Log.GetIns().WriteErrorLog(args.Error);
                                                }
                                            };
                                            // Starts the liquid worker. RunWorkerAsync returns at
                                            // once, so the loop moves on without waiting.
                                            backgroundWorkerDischargeLiquid.RunWorkerAsync();
                                        }
                                        break;
                                }
                            }

                            // Called as soon as all workers have been started, before any of their
                            // delays have passed, so it runs ahead of the per-scale discharge
                            // flags.
                            ADischargeON();
                        }
                        else
                        { }
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions from building the table or starting the workers are logged here.
                // Exceptions from the delayed work are handled by each worker's completion handler
                // instead.
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

    }
}
