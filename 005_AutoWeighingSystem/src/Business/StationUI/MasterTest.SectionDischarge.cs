using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using AutoScale.BLL;
using AutoScale.Model.AWS;
using AutoScale.Model;
using AutoScale.Common;
using UserAuthority.Model;


namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的互動邏輯
    /// </summary>
    public partial class MasterTest : System.Windows.Controls.UserControl
    {
        #region 配置液1,原料,液2,
        /// <summary>
        /// 多配料排料
        /// </summary>
        private void SectionMoreLineDischarge()
        {

            // Exceptions are logged and not rethrown. A failure part way through leaves any
            // outputs already switched, such as metering off, in that state.
            try
            {
                // The key is the scale type. The value is the delay before discharge in seconds,
                // or -1 when that scale is not ready.
                Dictionary<string, int> dicDischarge = new Dictionary<string, int>();
                // Only types "1", "2" and "3" are looked at. Other formula types are ignored and
                // never hold back discharge.
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))//寫死
                {
                    // The three cases repeat the same steps and differ only in the dictionary key
                    // they write, so a change to one scale's readiness rule has to be made in all
                    // three cases.
                    switch (sft.FormulaType)
                    {
                        case "1":
                            // FirstOrDefault gives null for an empty section list, and the else
                            // branch below records that as -1. If listSectionFormulas is null, the
                            // LINQ call throws, and the catch ends the whole method before
                            // anything is switched.
                            SectionFormula SectionFormulaUnit = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit != null)
                            {
                                // Discharge is the only state that counts as ready. Any other
                                // state, such as DischargeComplete or MiddleDischarge, records -1
                                // and blocks the start for every scale.
                                if (SectionFormulaUnit.meteringState == MeteringState.Discharge)
                                {
                                    // Only the first entry for each formula type counts, and later
                                    // entries of the same type are skipped. Only the first section
                                    // of each type is checked.
                                    if (!dicDischarge.ContainsKey("1"))
                                    {
                                        // The section's Interval becomes the delay in seconds that
                                        // the worker for this scale sleeps later. An Interval of 0
                                        // sends the flag with no wait, while 3 holds it back for
                                        // about 3 s.
                                        dicDischarge.Add("1", SectionFormulaUnit.Interval);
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

                        // Type 2 follows the same rules as type 1 under key "2", and its delay
                        // later drives the DeputyScale flag.
                        case "2":
                            SectionFormula SectionFormulaUnit2 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit2 != null)
                            {
                                if (SectionFormulaUnit2.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("2"))
                                    {
                                        dicDischarge.Add("2", SectionFormulaUnit2.Interval);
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
                        // Type 3 follows the same rules under key "3", and its delay later drives
                        // the LiquidScale flag.
                        case "3":
                            SectionFormula SectionFormulaUnit3 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit3 != null)
                            {
                                if (SectionFormulaUnit3.meteringState == MeteringState.Discharge)
                                {
                                    if (!dicDischarge.ContainsKey("3"))
                                    {
                                        dicDischarge.Add("3", SectionFormulaUnit3.Interval);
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
                        default:
                            break;
                    }
                }
                // An empty dictionary means no automatic-discharge scale of type 1 to 3, and
                // nothing is switched.
                if (dicDischarge.Count != 0)
                {
                    // A value of -1 means that scale has no section, or its first section is not
                    // in Discharge. Discharge starts only when every listed scale is in Discharge,
                    // so one scale that is not yet ready holds back all of them.
                    if (dicDischarge.Values.Where(b => b == -1).Count() == 0)//多段自动开始,伺服没有选择
                    {
                        // Both conditions must hold for the delayed-flag path: a pending feeding
                        // selection and at least two configured lines. strLineNo[0] is read only
                        // after the length test, so an empty or single-entry array never reaches
                        // the index.
                        if (FeedingSelectQueue.Count > 0 && strLineNo.Length > 1)
                        {
                            // The head of the feeding queue decides which line's signals are used.
                            // The first line in strLineNo sends flag "1" and switches the A
                            // outputs. Any other line sends flag "2" and switches the B outputs.
                            // SectionMoreLineDischargeComplete makes the same head test, so
                            // changing the queue head between the two switches which line's
                            // outputs get reset.
                            if (FeedingSelectQueue[0].LineNo == this.strLineNo[0])//A配料配
                            {
                                // Metering is turned off on the calling thread before any worker
                                // starts, so the line has stopped metering even if a later step
                                // throws.
                                AMeteringOFF();
                                //通知PLC倒料
                                foreach (string itemSacleDischarge in dicDischarge.Keys)
                                {
                                    // The keys can only be "1", "2" or "3", because the collection
                                    // loop adds no others. Each key starts exactly one worker, so
                                    // at most three flags go out per call.
                                    switch (itemSacleDischarge)
                                    {
                                        case "1":
                                            // Each worker sleeps on a thread-pool thread, so the
                                            // calling thread is not held up by the delay and
                                            // reaches ADischargeON at once.
                                            using (var bw = new BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    // The loop variable of a foreach is a fresh variable
                                                    // on each pass in C# 5 and later, so each worker
                                                    // reads the delay for its own scale key. Interval is
                                                    // in seconds, so an Interval of 3 sleeps 3000 ms
                                                    // before the flag is sent. The workers run side by
                                                    // side, so delays overlap: with 2 and 5, the last
                                                    // flag goes out after about 5 s, not 7.
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    // The log entry is written on the worker thread
                                                    // after the delay and just before the flag, so log
                                                    // lines appear in order of delay rather than in key
                                                    // order.
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("主磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    // Flag "1" is the line-A value. The line-B branch
                                                    // sends "2" to the same scales, and
                                                    // MoreSectionDischarge sends "0".
                                                    this.HostScale.DischargeFlag("1");
                                                    args.Result = 0;
                                                };
                                                // An exception from DischargeFlag inside DoWork
                                                // never reaches the outer catch. BackgroundWorker
                                                // hands it to this handler as args.Error, where it
                                                // is logged, and the other workers carry on.
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                // RunWorkerAsync returns at once, so the loop goes
                                                // on to the next key while this worker is still
                                                // sleeping.
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        // Key "2" runs the same delay-then-flag sequence on
                                        // DeputyScale.
                                        case "2":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("副磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    this.DeputyScale.DischargeFlag("1");
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        // Key "3" runs the same delay-then-flag sequence on
                                        // LiquidScale.
                                        case "3":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("液磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    this.LiquidScale.DischargeFlag("1");
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                    }
                                }

                                // ADischargeON runs as soon as the workers are queued. It does not
                                // wait for their sleeps, so the line's discharge output comes on
                                // before any delayed DischargeFlag call. With an Interval of 5,
                                // the flag trails it by about 5 s.
                                ADischargeON();
                            }
                            else
                            {
                                // Line B turns its metering off before any discharge flag is sent,
                                // the same order as line A.
                                BMeteringOFF();
                                //通知PLC倒料
                                foreach (string itemSacleDischarge in dicDischarge.Keys)
                                {
                                    // The keys map to the same three scales as on line A, but each
                                    // worker sends flag "2" and writes its own log text.
                                    switch (itemSacleDischarge)
                                    {
                                        case "1":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("主磅排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    this.HostScale.DischargeFlag("2");
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        case "2":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("副磅排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    this.DeputyScale.DischargeFlag("2");
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        case "3":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(dicDischarge[itemSacleDischarge] * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("液磅排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    this.LiquidScale.DischargeFlag("2");
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                    }
                                }
                                // BDischargeON is the line-B counterpart of ADischargeON and, like
                                // it, comes on before the delayed flags.
                                BDischargeON();
                            }
                        }
                        else
                        {
                            // This runs when the queue is empty. Only installations with more than
                            // one line act here; with a single line nothing is signalled. The
                            // current work order's line picks A or B.
                            if (strLineNo.Length > 1)
                            {
                                // CurrentWorkOrder.LineNo is compared only with the first
                                // configured line. Any other value, including a line number not
                                // listed in strLineNo, is treated as line B.
                                if (CurrentWorkOrder.LineNo == this.strLineNo[0])
                                {
                                    //本配方設備開始排放,對方可以開始計量    
                                    AMeteringOFF();
                                    // No discharge flag is sent in this branch. Only metering off
                                    // and the line-A ready output are switched, and
                                    // DischargeReadyOFF in SectionMoreLineDischargeComplete later
                                    // resets that output.
                                    DischargeReadyON();
                                }
                                else
                                {
                                    BMeteringOFF();
                                    // DischargeBReadyON is the line-B ready output, and
                                    // DischargeBReadyOFF in SectionMoreLineDischargeComplete is
                                    // its reset.
                                    DischargeBReadyON();
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Callers get no failure signal and no return value. The error only reaches the
                // shared error log.
                global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 一段式多段多配料
        /// </summary>
        private void MoreSectionDischarge(string scaleType)
        {
            //e.g."1"多段自動排料
            try
            {
                //選取自動排料,如果這筆磅秤中有料則開始排料
                ScaleFormulaType sft = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleType).FirstOrDefault();//寫死
                // If no formula type matches scaleType, nothing is logged or sent.
                if (sft != null)
                {
                    // If this scale's intermediate bin still holds material (MiddleDischarge),
                    // only the first such section is moved to MoreSectionDischargeWait. No flag is
                    // sent, so the scale waits instead of discharging now.
                    SectionFormula sms = sft.listSectionFormulas.Where(sfs => sfs.meteringState == MeteringState.MiddleDischarge).FirstOrDefault();
                    // The state filter runs over all sections of the type, not just the current
                    // step, and FirstOrDefault takes the earliest match in list order.
                    if (sms != null)
                    {
                        // A later call moves the next MiddleDischarge section, if there is one.
                        // Once none is left, it falls through to the else branch and sends flag
                        // "0".
                        sms.meteringState = MeteringState.MoreSectionDischargeWait;
                        //等待下料
                        arrLog = new System.Collections.ArrayList();
                        // arrLog here is a field of the class, replaced by a new list before each
                        // entry, while the worker lambdas elsewhere build their own local list.
                        arrLog.Add(scaleType + "中间桶有料,磅秤等待下料");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                    }
                    else
                    {
                        // The bin is empty, so the controller gets flag "0" for this scale. An
                        // unknown scale type sends nothing.
                        switch (scaleType)
                        {
                            // The switch tests scaleType, not sft.FormulaType. The two are equal
                            // because the lookup matched on it, and that lookup ignores
                            // FormulaTypeSelection, so a type not set for automatic discharge can
                            // still be flagged.
                            case "1":
                                arrLog = new System.Collections.ArrayList();
                                arrLog.Add("多段主磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                // The host scale's multi-section start is signalled with "0",
                                // which is distinct from the "1" and "2" line flags sent by
                                // SectionMoreLineDischarge.
                                HostScale.DischargeFlag("0");
                                break;
                            case "2":
                                arrLog = new System.Collections.ArrayList();
                                arrLog.Add("多段副磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                DeputyScale.DischargeFlag("0");
                                break;
                            case "3":
                                arrLog = new System.Collections.ArrayList();
                                arrLog.Add("多段液磅开始通知PLC排料旗标");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                LiquidScale.DischargeFlag("0");
                                break;
                        }
                    }
                }
                else
                {

                }
            }
            catch (Exception exp)
            {
                // A failure in DischargeFlag is logged here. The section state changed above stays
                // as it is, because the state change and the flag are never made in the same call.
                global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 排料完成
        /// </summary>
        private void DischargeComplete(string scaleType)
        {
            try
            {
                // "0" goes to SectionDischargeComplete, "1" to SectionMoreLineDischargeComplete,
                // and "2" to MoreSectionDischargeComplete. Only "2" uses scaleType. Any other
                // machine type does nothing.
                switch (SystemSetting.MachineType)
                {
                    // Machine type 0 runs the single-line check, which also writes the batch
                    // completion record.
                    case "0":
                        SectionDischargeComplete();
                        break;
                    // Machine type 1 runs the completion check for two-line machines. Every call
                    // rechecks all scales and does nothing until each reports DischargeComplete.
                    case "1":
                        SectionMoreLineDischargeComplete();
                        break;
                    // Machine type 2 handles one scale per call, so each scale's completion is
                    // passed on as soon as it is reported.
                    case "2":
                        MoreSectionDischargeComplete(scaleType);
                        break;
                }
            }
            catch (Exception exp)
            {
                // The three targets catch their own exceptions, so this catch only sees an error
                // raised before the switch completes, such as one from reading
                // SystemSetting.MachineType.
                global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error);
            }
        }

        /// <summary>
        /// 在一段配料機配料機的時候，檢查ScaleFormulaType的配方狀態是否全部為DischargeComplete，
        /// 來做為配配料是否全部完成，如果有一個不是為DischargeComplete,將無法通知PLC配料完成
        /// </summary>
        private void SectionDischargeComplete()
        {
            try
            {
                // The key is the scale type. true means that scale's first section is
                // DischargeComplete, and false means it has no section or is in another state.
                Dictionary<string, bool> dicAutoDischarge = new Dictionary<string, bool>();
                // The batch weight is the sum of ActualValue over the first section of each
                // automatic-discharge scale. For example, 120.5 + 30.2 + 10.0 gives 160.7. It is
                // kept as decimal so the recorded weight is not rounded through floating point.
                decimal batchValue;
                batchValue = 0;
                // Only automatic-discharge formula types are checked and weighed, so weights on
                // other types never reach batchValue.
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))//寫死
                {
                    switch (sft.FormulaType)
                    {
                        case "1":
                            // A type with an empty section list adds 0 to the weight and records
                            // false, which alone is enough to block completion.
                            SectionFormula SectionFormulaUnit1 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit1 != null)
                            {
                                // The weight is summed before the state check. It is only used
                                // when every scale is DischargeComplete.
                                batchValue += SectionFormulaUnit1.listFormulaDetails.Sum(av => av.ActualValue);
                                // Only DischargeComplete is accepted here. A scale still in
                                // Discharge records false, and the whole batch waits.
                                if (SectionFormulaUnit1.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("1"))
                                    {
                                        dicAutoDischarge.Add("1", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("1"))
                                    {
                                        dicAutoDischarge.Add("1", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("1"))
                                {
                                    dicAutoDischarge.Add("1", false);
                                }
                            }
                            break;
                        case "2":
                            SectionFormula SectionFormulaUnit2 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit2 != null)
                            {
                                // The sum is taken before the ContainsKey test. A second formula
                                // entry of type 2 still adds its weight even though its state is
                                // not recorded: entries of 20 and 5 give 25 in batchValue.
                                batchValue += SectionFormulaUnit2.listFormulaDetails.Sum(av => av.ActualValue);
                                if (SectionFormulaUnit2.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("2"))
                                    {
                                        dicAutoDischarge.Add("2", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("2"))
                                    {
                                        dicAutoDischarge.Add("2", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("2"))
                                {
                                    dicAutoDischarge.Add("2", false);
                                }
                            }
                            break;
                        case "3":
                            SectionFormula SectionFormulaUnit3 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit3 != null)
                            {
                                batchValue += SectionFormulaUnit3.listFormulaDetails.Sum(av => av.ActualValue);
                                if (SectionFormulaUnit3.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("3"))
                                    {
                                        dicAutoDischarge.Add("3", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("3"))
                                    {
                                        dicAutoDischarge.Add("3", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("3"))
                                {
                                    dicAutoDischarge.Add("3", false);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // No automatic-discharge scale of type 1 to 3 means nothing is recorded or
                // signalled.
                if (dicAutoDischarge.Count != 0)
                {
                    // Every listed scale's first section must be DischargeComplete. One false
                    // value leaves the A discharge output on and records nothing.
                    if (dicAutoDischarge.Values.Where(b => !b).Count() == 0)
                    {
                        // The A discharge output is switched off first, so it is already off if
                        // recording or the completion signals then fail.
                        ADischargeOFF();

                        // The completion record is written before the completion signals. If
                        // recording throws, the catch logs it, and ALLScaleDischargeComplete and
                        // DischargeCompleteRun are skipped.
                        WorkOrderCompletionModel workOrderCompletionModel = new WorkOrderCompletionModel();
                        // The record takes the work order number and CurrentBatch as they stand at
                        // this call. This method does not advance CurrentBatch.
                        workOrderCompletionModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                        workOrderCompletionModel.Batch = CurrentWorkOrder.CurrentBatch;
                        workOrderCompletionModel.BatchWeight = batchValue;
                        AddWorkOrderCompletion(workOrderCompletionModel);

                        // This path only ever passes true. It does not call
                        // ALLScaleDischargeComplete with false when some scale is unfinished.
                        ALLScaleDischargeComplete(true);
                        DischargeCompleteRun();
                    }
                }
            }
            catch (Exception exp)
            { global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error); }
        }

        /// <summary>
        /// 在一段多配料機配料機的時候，檢查ScaleFormulaType的配方狀態是否全部為DischargeComplete，
        /// 來做為配配料是否全部完成，如果有一個不是為DischargeComplete,將無法通知PLC配料完成(FinishSetScaleRUN)
        /// </summary>
        private void SectionMoreLineDischargeComplete()
        {
            try
            {
                // The keys and values mean the same as in SectionDischargeComplete: true only for
                // a first section in DischargeComplete.
                Dictionary<string, bool> dicAutoDischarge = new Dictionary<string, bool>();
                //檢查工單排料 SelectionStatus
                // 防呆機制:配方表兩種設備同時選取會造成檢查錯誤
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))//寫死
                {
                    // This loop matches the one in SectionMoreLineDischarge, except that
                    // DischargeComplete is the accepted state. No weight is summed and no
                    // completion record is written on this machine type.
                    switch (sft.FormulaType)
                    {
                        case "1":
                            SectionFormula SectionFormulaUnit = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit != null)
                            {
                                if (SectionFormulaUnit.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("1"))
                                    {
                                        dicAutoDischarge.Add("1", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("1"))
                                    {
                                        dicAutoDischarge.Add("1", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("1"))
                                {
                                    dicAutoDischarge.Add("1", false);
                                }
                            }
                            break;
                        case "2":
                            SectionFormula SectionFormulaUnit2 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit2 != null)
                            {
                                if (SectionFormulaUnit2.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("2"))
                                    {
                                        dicAutoDischarge.Add("2", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("2"))
                                    {
                                        dicAutoDischarge.Add("2", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("2"))
                                {
                                    dicAutoDischarge.Add("2", false);
                                }
                            }
                            break;
                        case "3":
                            SectionFormula SectionFormulaUnit3 = sft.listSectionFormulas.FirstOrDefault();
                            if (SectionFormulaUnit3 != null)
                            {
                                if (SectionFormulaUnit3.meteringState == MeteringState.DischargeComplete)
                                {
                                    if (!dicAutoDischarge.ContainsKey("3"))
                                    {
                                        dicAutoDischarge.Add("3", true);
                                    }
                                }
                                else
                                {
                                    if (!dicAutoDischarge.ContainsKey("3"))
                                    {
                                        dicAutoDischarge.Add("3", false);
                                    }
                                }
                            }
                            else
                            {
                                if (!dicAutoDischarge.ContainsKey("3"))
                                {
                                    dicAutoDischarge.Add("3", false);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // With no automatic-discharge scale of type 1 to 3, the dictionary is empty, and
                // the method ends with nothing reset.
                if (dicAutoDischarge.Count != 0)
                {
                    // As in the single-line check, only the first section of each type is looked
                    // at, and types outside 1 to 3 do not block completion.
                    if (dicAutoDischarge.Values.Where(b => !b).Count() == 0)//所有磅秤排料結束
                    {
                        // With an empty feeding queue, or only one line, nothing is reset here,
                        // not even ALLScaleDischargeComplete.
                        if (FeedingSelectQueue.Count > 0 && strLineNo.Length > 1)
                        {
                            // The batch count reached is copied onto the listWorkOrders entry for
                            // the same line, so that entry carries it.
                            WorkOrder SelectWorkOrder = listWorkOrders.Where(ln => ln.LineNo == CurrentWorkOrder.LineNo).FirstOrDefault();
                            // The lookup matches on CurrentWorkOrder.LineNo, not on the queue
                            // head. The batch count therefore goes to the current order's line
                            // even when the queue head belongs to the other line.
                            if (SelectWorkOrder != null)
                            {
                                SelectWorkOrder.CurrentBatch = CurrentWorkOrder.CurrentBatch;
                            }

                            // This head test has to agree with the one made at discharge start, so
                            // that the outputs switched on there are the ones switched off here.
                            // Line A was switched with ADischargeON and is reset with
                            // ADischargeOFF.
                            if (FeedingSelectQueue[0].LineNo == this.strLineNo[0])//A配料配 本機已經配完
                            {
                                // The metering flag and the production line number are cleared
                                // before the outputs are switched off.
                                RealTimeValue.currentMeteringNotify.MeteringState = false;
                                // These RealTimeValue notify objects are shared by both lines, and
                                // both branches clear them in the same way before switching
                                // outputs.
                                RealTimeValue.currentProductionNotify.LineNo = "";
                                ADischargeOFF();
                                // DischargeReadyOFF resets the line-A ready output that
                                // DischargeReadyON sets in the empty-queue branch of
                                // SectionMoreLineDischarge.
                                DischargeReadyOFF();
                                DischargeCompleteRun();
                            }
                            else//本機已經配完
                            {
                                RealTimeValue.currentMeteringNotify.MeteringState = false;
                                RealTimeValue.currentProductionNotify.LineNo = "";
                                BDischargeOFF();
                                DischargeBReadyOFF();
                                // Line B ends with RemoteDischargeCompleteRun instead of
                                // DischargeCompleteRun. The feeding queue is not dequeued in
                                // either branch.
                                RemoteDischargeCompleteRun();
                            }
                            // This runs after either branch, so completion is reported as true for
                            // line A and line B alike.
                            ALLScaleDischargeComplete(true);
                        }
                    }
                }
            }
            catch (Exception exp)
            { global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error); }
        }

        /// <summary>
        /// 一段式多段多配料
        /// </summary>
        /// <param name="scaleType"></param>
        private void MoreSectionDischargeComplete(string scaleType)
        {
            //e.g."1"多段自動排料
            try
            {
                // Per the log text, completion here starts a check weighing to read the
                // intermediate bin and its tolerance. The controller is not told the batch is
                // complete from this method.
                switch (scaleType)
                {
                    // Only scale types "1" to "3" start a check weighing. Any other value writes
                    // no log and calls nothing.
                    case "1":
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("主磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                        // The check weighing goes to the same scale whose completion was reported:
                        // scaleType "2" would call DeputyScale instead.
                        HostScale.CheckWeighing();
                        break;
                    case "2":
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("副磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                        DeputyScale.CheckWeighing();
                        break;
                    case "3":
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("液磅开始校磅，获取中间桶以及中间桶允差值");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                        LiquidScale.CheckWeighing();
                        break;
                }
            }
            catch (Exception exp)
            {
                global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error);
            }
        }
        #endregion

        #region AutoScale.Common
        #region 次動作(可能)
        /// <summary>
        /// 多段设备中间桶有料启动排料
        /// </summary>
        private void MiddleStartDischarge()
        {
            // ISWaitFeeding is asked first and writes the current step into AutoScaleStep through
            // its out argument. That field picks which section each scale empties, and
            // MiddleDischargeComplete reads it later. If ISWaitFeeding returns false, nothing is
            // logged or switched.
            try
            {
                //工單最後一段,且如果PLC唯一中間桶為Null,則可能會有問題
                if (ISWaitFeeding(out AutoScaleStep))//隻能寫死,因為讀取PLC時有mo
                {
                    // An empty feeding queue only writes a log line. No scale is emptied and no
                    // output changes.
                    if (FeedingSelectQueue.Count > 0)
                    {
                        // Unlike SectionMoreLineDischarge, this loop ignores the queue head and
                        // the line numbers. The queue only has to be non-empty.
                        foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(fts => fts.FormulaTypeSelection == FormulaTypes.AutoDischarge))//寫死
                        {
                            // A null section list is skipped here, so that type neither starts a
                            // worker nor throws.
                            if (sft.listSectionFormulas != null)
                            {
                                // Only the section for the current step is emptied. A type without
                                // one is skipped.
                                SectionFormula itemSf = sft.listSectionFormulas.Where(sec => sec.Section == AutoScaleStep).FirstOrDefault();
                                if (itemSf != null)
                                {
                                    // The switch is on FormulaType. A type outside 1 to 3 that has
                                    // a section at this step starts no worker.
                                    switch (sft.FormulaType)
                                    {
                                        case "1":
                                            using (var bw = new BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    // itemSf is declared inside the loop, so each worker
                                                    // keeps its own section and Interval. An Interval of
                                                    // 4 gives a 4000 ms wait before that scale's
                                                    // intermediate bin is emptied.
                                                    System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("主磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    // MiddleDischargeRun is called on the worker thread
                                                    // after the delay. Any exception from it goes to the
                                                    // completed handler below, not to the outer catch.
                                                    this.HostScale.MiddleDischargeRun();
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;

                                        case "2":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("副磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    // The deputy scale follows the same delay rule,
                                                    // using its own section's Interval.
                                                    this.DeputyScale.MiddleDischargeRun();
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        case "3":
                                            using (var bw = new System.ComponentModel.BackgroundWorker())
                                            {
                                                bw.DoWork += (send, args) =>
                                                {
                                                    System.Threading.Thread.Sleep(itemSf.Interval * 1000);
                                                    var arrLog = new System.Collections.ArrayList();
                                                    arrLog.Add("液磅中间桶排料启动");
                                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                                                    // The liquid scale follows the same delay rule,
                                                    // using its own section's Interval.
                                                    this.LiquidScale.MiddleDischargeRun();
                                                    args.Result = 0;
                                                };
                                                bw.RunWorkerCompleted += (send, args) =>
                                                {
                                                    if (args.Error != null)
                                                    {
                                                        global::Common.Log.GetIns().WriteErrorLog(args.Error, global::Common.Log.LogType.Error);
                                                    }
                                                };
                                                bw.RunWorkerAsync();
                                            };
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }

                        // This is switched on once, after the workers are queued and before their
                        // delays end. It is switched on even when no automatic-discharge type had
                        // a section for the current step.
                        ADischargeON();
                    }
                    else
                    {
                        // A feeding wait with nothing queued has this log line as its only effect.
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add("没有排料讯号");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                    }
                }
            }
            catch (Exception exp)
            { global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error); }
        }
        /// <summary>
        /// 完成 boolean 排料完成交握讯号
        /// </summary>
        private void MiddleDischargeComplete()
        {
            try
            {
                // complete starts true. With no automatic-discharge types, or none with a section
                // at this step, the completion steps still run.
                bool complete = true;
                // This check reads AutoScaleStep, the step that ISWaitFeeding set in
                // MiddleStartDischarge, so both methods look at the same sections only if nothing
                // changes the field in between.
                foreach (ScaleFormulaType sft in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))//寫死
                {
                    // A type with no section at the current step does not block completion. Only a
                    // section at that step whose state is not yet MiddleDischargeComplete does.
                    if (sft.listSectionFormulas.Where(sms => sms.Section == AutoScaleStep && sms.meteringState != MeteringState.MiddleDischargeComplete).Count() > 0)
                    {
                        // One blocking type is enough to withhold completion, so the loop stops at
                        // the first one and later types are not checked.
                        complete = false;
                        break;
                    }
                }
                if (complete)
                {
                    // The A discharge output goes off before the process confirmations and the
                    // completion run.
                    ADischargeOFF();
                    // arrLog is the class field, and both entries are written together as one log
                    // call.
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("一段排料完成");
                    arrLog.Add("执行排料完成交握讯号");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);

                    // These three calls run in this order, with the same step and the "IN1" code,
                    // before the completion run is signalled.
                    FirstProcessConfirmation(AutoScaleStep, "IN1");
                    UpdateProcessState(AutoScaleStep, "IN1");//此段排料
                    LastProcessConfirmation(AutoScaleStep, "IN1");

                    // Clearing the queue here means the multi-line branch in
                    // SectionMoreLineDischarge, and the start in MiddleStartDischarge, see an
                    // empty queue until a new feeding selection is added.
                    FeedingSelectQueue.Clear();

                    // DischargeCompleteRun comes after the queue is cleared, so anything it sets
                    // off already sees an empty FeedingSelectQueue.
                    DischargeCompleteRun();

                    // This entry is logged before the next-material check starts, so it marks
                    // where the intermediate bin discharge ended in the log.
                    arrLog = new System.Collections.ArrayList();
                    arrLog.Add("主磅中间桶排料完成,开始执行判断下一个料是否是主料，显示备妥");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ManualAutomatic);
                    // This runs only after DischargeCompleteRun has been sent, so the
                    // next-material check sees a finished discharge.
                    RubberDischargeCompleteNextDischarge();
                }

                // This is called on every check, including with false when some section has not
                // finished.
                ALLScaleDischargeComplete(complete);
            }
            catch (Exception exp)
            { global::Common.Log.GetIns().WriteErrorLog(exp, global::Common.Log.LogType.Error); }
        }

        #endregion
        #endregion
    }
}
