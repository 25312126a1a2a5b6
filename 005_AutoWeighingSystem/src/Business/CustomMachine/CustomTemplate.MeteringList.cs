/*
 * Rebuilds and clears the shared real-time lists that the monitor views read for scale feeding and
 * work-order process status. The refresh walks each scale formula of the current work order and
 * picks one active section per scale. It turns that section's formula details into display entries
 * in a shared list. The two dispose methods empty those shared lists. All three methods touch the
 * lists only through the control's Dispatcher, so every change runs on the UI thread.
 */
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.CustomModel;
using AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace AutoWeighingSystem.Business.CustomMachine
{
    [TemplatePart(Name = "PART_ButtonStart", Type = typeof(Button))]
    public partial class CustomTemplate : Control
    {
        #region 工单对象 
        public delegate void MaterialMeterChangeEventArgs(string MaterialNo, decimal MaterialWeight, int Batch);//物料计量完成消息委托
        /// <summary>
        /// 刷新集中控制下料信息
        /// </summary>
        public void ScaleMeteringListRefreshShow()
        {
            // This catch only sees failures in queueing the work item; failures inside the rebuild
            // are logged by the inner catch.
            try
            {
                // The work item does nothing but marshal back to the Dispatcher, so the caller
                // returns at once while the whole rebuild still runs on the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object obj)
                {
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        try
                        {
                            // The list is emptied before rebuilding, so entries from a previous
                            // refresh never linger; if an exception stops the loop below, the list
                            // keeps only the entries added before it.
                            SystemClass.RealTimeValue.listScaleMaterialNotifys.Clear();
                            MaterialNotify materialNotify = new MaterialNotify();
                            SectionFormulaModel sectionFormulaModel = new SectionFormulaModel();
                            List<FormulaDetailModel> lstfinalFormulaDetailModels = new List<FormulaDetailModel>();
                            foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas)
                            {
                                // Formula type "0" is skipped; any other value is later parsed as
                                // the scale number.
                                if (item.FormulaType != "0")
                                {
                                    //从计量，任务配方，放料的配方中找出材料配方
                                    sectionFormulaModel = item.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Metering).FirstOrDefault();
                                    // The section is chosen by state priority: the first Metering
                                    // section, else the first DownloadFormula section, else the
                                    // first Discharge section. A scale with none of these yields
                                    // an empty detail list and adds no entries.
                                    if (sectionFormulaModel == null) sectionFormulaModel = item.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.DownloadFormula).FirstOrDefault();
                                    if (sectionFormulaModel == null) sectionFormulaModel = item.listSectionFormulas.Where(sms => sms.meteringState == MeteringStateEnum.Discharge).FirstOrDefault();
                                    if (sectionFormulaModel != null)
                                    {
                                        // Details are shown in Sequence order, not in their stored
                                        // order.
                                        lstfinalFormulaDetailModels = sectionFormulaModel.listFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();

                                    }
                                    else lstfinalFormulaDetailModels = new List<FormulaDetailModel>();
                                    foreach (FormulaDetailModel item1 in lstfinalFormulaDetailModels)
                                    {
                                        // A fresh object is needed for each detail; reusing one
                                        // instance would make every list entry the same object
                                        // holding the last detail's values.
                                        materialNotify = new MaterialNotify();
                                        // int.Parse throws on a non-numeric type; the inner catch
                                        // logs it and the rebuild stops there.
                                        materialNotify.ScaleNo = int.Parse(item.FormulaType);
                                        materialNotify.FeedingStep = item1.Section;
                                        materialNotify.MaterialNo = item1.MaterialNo;
                                        materialNotify.PlanValue = ((double)item1.SetValue).ToString();
                                        materialNotify.ActualValue = ((double)item1.ActualValue).ToString();
                                        // Display codes: waiting is 2, metering is 1, complete is
                                        // 0, and any other state is also shown as 0.
                                        switch (item1.materialMeteringState)
                                        {
                                            case MaterialMeteringStateEnum.WaitMetering:
                                                materialNotify.MeteringState = 2;
                                                break;
                                            case MaterialMeteringStateEnum.Metering:
                                                materialNotify.MeteringState = 1;
                                                break;
                                            case MaterialMeteringStateEnum.MeteringComplete:
                                                materialNotify.MeteringState = 0;
                                                break;
                                            default:
                                                materialNotify.MeteringState = 0;
                                                break;
                                        }
                                        // The plan value is read back from its string form, and
                                        // only positive plans are listed. For example, SetValue
                                        // 12.5 gives "12.5", which is above 0, so it is added; a
                                        // SetValue of 0 is skipped.
                                        if (Convert.ToDecimal(materialNotify.PlanValue) > 0)
                                            SystemClass.RealTimeValue.listScaleMaterialNotifys.Add(materialNotify);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Monitor);
                        }
                    }));
                }));
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Monitor);
            }
        }
        /// <summary>
        /// 释放集中控制下料信息
        /// </summary>
        private void ScaleMaterialDispose()
        {
            // Dispatcher.Invoke is synchronous, so the caller waits until the list is actually
            // empty.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    SystemClass.RealTimeValue.listScaleMaterialNotifys.Clear();
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Monitor);
                }
            }));
        }
        /// <summary>
        ///  释放工序状态UI
        /// </summary>
        private void ProcessNotifysDispose()
        {

            // As with the scale list, the process list is cleared on the UI thread, and the call
            // blocks until the clear has run.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                try
                {
                    SystemClass.RealTimeValue.listWorkOrderProcessNotifys.Clear();
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Monitor);
                }
            }));
        }
        /// <summary>
        /// The single argument is untyped, so handlers must cast it themselves.
        /// </summary>
        public delegate void ProcessControlEventArgs(Object obj);
        public delegate void RefreshScheduleEventArgs();
        public delegate void WorkBatchEventArgs();

        #endregion
        


    }
}
