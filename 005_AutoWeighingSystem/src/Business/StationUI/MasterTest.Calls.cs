/*
 * Drives the station's side of the PLC handshakes for the run signal and for the two material-call
 * channels, A and B. When the run point turns on, the head work order's batch formula is loaded,
 * the order is marked as discharging, and the auto-discharge scales are flagged to meter. In
 * machine type "2" rubber section metering also starts. The station state is then set to RUNNING
 * or IDLE on the UI thread. Channel A runs as a fixed chain: once every input point reads "1", an
 * ACK of 1 is written; its write-complete event queues the line by machine type; then a device
 * action runs, and its completion writes 0 back to both points. Each write here is confirmed
 * through a bool field that its completion handler sets, polled for about five seconds and retried
 * on a background worker if still false.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.Device;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Business.StationUI.ScaleStation;
using Common;
using DeviceService;
using ScreenMonitor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// MasterTest.xaml 的互動邏輯
    /// </summary>
    public partial class MasterTest : UserControl
    {
        #region DeviceService 事件
        /// <summary>
        /// Handles a change of the PLC running point, and PointAddress is not used. Only the exact
        /// string "1" counts as on. Any other value, including "0" or null, takes the else branch
        /// and sets the station IDLE. An exception anywhere in the on-branch is logged under DEVICE
        /// and skips the final RUNNING update.
        /// </summary>
        private void RMPLCRUNNING_DeviceChange(string PointAddress, string PointValue)
        {
            try
            {
                if (PointValue == "1")
                {
                    // A new ArrayList is built before each log write because arrLog is a shared
                    // member reused by the handlers in this file.
                    arrLog = new ArrayList();
                    arrLog.Add("PLC RUNNING 讯号 ON");

                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);

                    // MachineType picks the start-up work. Types "0" and "2" start the head work
                    // order, and "1" does nothing here. Any other value also falls straight
                    // through to the RUNNING update.
                    switch (SystemSetting.MachineType)
                    {
                        case "0":
                            // Only listWorkOrders[0] is started. With an empty list, or when
                            // UpdateCurrentBatchFormula returns false, no order state, refresh or
                            // scale flag is touched, yet the station is still marked RUNNING
                            // below.
                            if (listWorkOrders.Count > 0)
                            {
                                //更新當前批次配方相關資訊

                                if (UpdateCurrentBatchFormula(listWorkOrders[0].LineNo))
                                {
                                    try
                                    {
                                        // The order moves to state 2 before the scales are
                                        // flagged. The returned success value is not checked, and
                                        // an exception here is only logged, so the refresh and
                                        // scale flags below still run either way.
                                        bool success = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel
                                        {
                                            OrderState = 2,//開始進行下料動作
                                            WorkOrderNo = listWorkOrders[0].WorkOrderNo
                                        });


                                    }
                                    catch (Exception ex)
                                    {
                                        global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE_SERVICE);
                                    }

                                    //刷新畫面的工單下拉式視窗
                                    if (RefreshSchedule != null)
                                    {
                                        // The null check keeps the call from throwing when nothing
                                        // is attached to RefreshSchedule.
                                        RefreshSchedule();
                                    }


                                    //通知磅秤進行計量動作
                                    foreach (var scaleFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                    {
                                        // Each auto-discharge formula picks one scale by
                                        // FormulaType: "1" HostScale, "2" DeputyScale, "3"
                                        // LiquidScale, and other codes are ignored. Example:
                                        // formulas of type "1" and "3" set flag "1" on HostScale
                                        // and LiquidScale but leave DeputyScale alone.
                                        switch (scaleFormulaType.FormulaType)
                                        {
                                            case "1":
                                                HostScale.MeteringFlag("1");
                                                break;
                                            case "2":
                                                DeputyScale.MeteringFlag("1");
                                                break;
                                            case "3":
                                                LiquidScale.MeteringFlag("1");
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        // Mode "1" starts nothing on the run signal, but the station is still set
                        // RUNNING after the switch.
                        case "1":
                            break;
                        case "2":
                            // Mode "2" repeats the mode "0" start, logs each scale flag write, and
                            // then also starts the rubber section and the process display.
                            if (listWorkOrders.Count > 0)
                            {
                                //更新當前批次配方相關資訊
                                if (UpdateCurrentBatchFormula(listWorkOrders[0].LineNo))
                                {
                                    try
                                    {
                                        bool success = b_WorkOrder.UpdateWorkOrderState(new WorkOrderModel
                                        {
                                            OrderState = 2,//開始進行下料動作
                                            WorkOrderNo = listWorkOrders[0].WorkOrderNo
                                        });


                                    }
                                    catch (Exception ex)
                                    {
                                        global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE_SERVICE);
                                    }

                                    //刷新畫面的工單下拉式視窗
                                    if (RefreshSchedule != null)
                                    {
                                        RefreshSchedule();
                                    }

                                    //通知磅秤進行計量動作
                                    foreach (var scaleFormulaType in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaTypeSelection == FormulaTypes.AutoDischarge))
                                    {
                                        switch (scaleFormulaType.FormulaType)
                                        {
                                            case "1":
                                                HostScale.MeteringFlag("1");
                                                arrLog = new ArrayList();
                                                arrLog.Add("Write 主磅计量旗标 1(通知PLC下载新的配方)");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);
                                                break;
                                            case "2":
                                                DeputyScale.MeteringFlag("1");
                                                arrLog = new ArrayList();
                                                arrLog.Add("Write 副磅计量旗标 1(通知PLC下载新的配方)");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);
                                                break;
                                            case "3":
                                                LiquidScale.MeteringFlag("1");
                                                arrLog = new ArrayList();
                                                arrLog.Add("Write 液磅计量旗标 1(通知PLC下载新的配方)");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);
                                                break;
                                        }
                                    }

                                    //更新當前批次橡膠逆碼站配方相關資訊
                                    listRubberSectionFormulaModels.Clear();
                                    // The rubber section list was cleared just above and is
                                    // rebuilt from the head work order, so section states from an
                                    // earlier run are dropped on every run edge.
                                    if (listWorkOrders.Count > 0)
                                    {
                                        UpdateCurrentBatchRubberFormula(listWorkOrders[0].WorkOrderNo);
                                    }
                                    // Rubber metering starts only when at least one section waits
                                    // in DownloadFormula and no section is Discharge or Metering,
                                    // so one section runs at a time. Example: states
                                    // {DownloadFormula, DownloadFormula} promote the first to
                                    // Metering, while {Metering, DownloadFormula} start nothing.
                                    if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).Count() > 0)
                                    {
                                        if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Discharge).Count() == 0)
                                        {
                                            if (listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).Count() == 0)
                                            {
                                                // FirstOrDefault cannot return null here because the
                                                // outer check found a DownloadFormula entry. The
                                                // first such entry in list order is the one
                                                // promoted.
                                                listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.DownloadFormula).FirstOrDefault().rubberMeteringState = MeteringState.Metering;
                                                // No section was Metering before the previous line,
                                                // so this query finds exactly the section just
                                                // promoted. Its Section is published through
                                                // RealTimeValue.currentRubberNotify before
                                                // MeteringRun starts it.
                                                RealTimeValue.currentRubberNotify.CurrentRubberSection = listRubberSectionFormulaModels.Where(sms => sms.rubberMeteringState == MeteringState.Metering).FirstOrDefault().Section;
                                                Rubber_Station.MeteringRun();
                                            }
                                        }
                                    }

                                    // AMeteringON runs whenever the mode "2" start gets this far,
                                    // whether or not rubber metering was started above.
                                    AMeteringON();
                                    // The process display is filled from the head order only when
                                    // it holds no work order yet. A non-empty WorkOrderNo is kept,
                                    // so a later run edge does not replace it.
                                    if (RealTimeValue.processNotify.WorkOrderNo == null || RealTimeValue.processNotify.WorkOrderNo == "")
                                    {
                                        UpdateWorkerProcess(listWorkOrders[0].WorkOrderNo);
                                        RealTimeValue.processNotify.UpdateShowProcess();
                                    }
                                }
                            }
                            break;
                    }


                    //更新狀態
                    btnStart.Dispatcher.Invoke(
                        new Action(
                            delegate
                            {
                                // MState is assigned through btnStart's dispatcher so the change
                                // runs on the thread that owns the control. Invoke is synchronous,
                                // so the handler continues only after the state is set.
                                MState = PropertyUI.RunningState.RUNNING;
                            }
                    ));
                }
                else
                {
                    // On the off edge the IDLE state is set first, on the control's thread, and
                    // only then is the OFF message logged.
                    btnStart.Dispatcher.Invoke(
                        new Action(
                            delegate
                            {
                                MState = PropertyUI.RunningState.IDLE;
                            }
                    ));

                    arrLog = new ArrayList();
                    arrLog.Add("PLC RUNNING 讯号 OFF");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }

        }

        /// <summary>
        /// Handles a change of the channel A call points. Every key and value is logged with the
        /// station name, and the ACK is sent only when all reported values equal "1". Example:
        /// {X:"1", Y:"1"} gives 2 == 2 and sends it, while {X:"1", Y:"0"} gives 1 != 2 and only
        /// logs. An empty dictionary gives 0 == 0 and also sends it.
        /// </summary>
        private void RMMCall_A_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (var sKey in DeviceValue.Keys)
                {
                    arrLog.Add(string.Concat(StationName, "  ", sKey, " ", DeviceValue[sKey]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SIGNAL);
                //確認讯号是否完成交握
                if (DeviceValue.Where(pair => DeviceValue[pair.Key] == "1").Count() == DeviceValue.Count)
                {
                    //送出ACK 讯号
                    Call_AON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 送出ACK 讯号
        /// </summary>
        private void Call_AON()
        {
            // The lookups, the int.Parse of deviceService.Port and the write all sit in one try. A
            // missing "Interaction" group or device, or a non-numeric port, therefore ends the
            // attempt with a log entry and schedules no retry.
            try
            {
                // The flag is cleared before the write so that a true left over from an earlier
                // cycle does not end the wait below at once. Both points are looked up by Title in
                // the first group named "Interaction" and written to 1 with the Handshake command.
                isCall_AON = false;
                //叫料旗標 A 讯号
                Common.SystemClass.Device CallRecive_A = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                       where g.Title == "CallRecive_A"
                                       select g).FirstOrDefault<Common.SystemClass.Device>();
                //叫料旗標 A 完成讯号
                Common.SystemClass.Device CallReciveComplete_A = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                               where g.Title == "CallReciveComplete_A"
                                               select g).FirstOrDefault<Common.SystemClass.Device>();
                //ACK 讯号
                ((FatekProtocolYH)FpCall_AON).WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.Handshake, new string[,]
                {
                    { CallRecive_A.IO_Address, 1.ToString()},
                    { CallReciveComplete_A.IO_Address,1.ToString()}
                });

                // Polls isCall_AON every 100 ms while i * 100 < 5000, that is for i = 0 to 49: at
                // most 50 sleeps, about 5 seconds. task.Wait blocks the calling thread for the
                // whole time, so the device-change handler that called this does not return until
                // the ACK is confirmed or times out.
                using (var task = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isCall_AON)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100); i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // On timeout the whole ACK is retried on a BackgroundWorker, and this call
                // returns. The retry clears the flag again, rewrites both points and waits again,
                // repeating for as long as no write completion sets the flag.
                if (!isCall_AON)
                {
                    using (var backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            Call_AON();
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        //接著進行下一次Run、處理對應事件

                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }

        }

        /// <summary>
        /// Completion of the ACK write. Setting isCall_AON ends the poll in Call_AON, and Call_A
        /// then handles the call, so Call_A runs once per completion event received.
        /// </summary>
        private void FpCall_AON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_AON = true;
            Call_A();
        }

        /// <summary>
        /// Queues line A (strLineNo[0]) for calling or feeding by MachineType, but only while
        /// runningState is RUNNING; otherwise the call is ignored. Call_ADeviceRun is reached in
        /// both cases so the handshake continues. An exception in the switch skips it and is only
        /// logged.
        /// </summary>
        private void Call_A()
        {
            try
            {
                //判斷線上
                if (runningState == PropertyUI.RunningState.RUNNING)
                {
                    switch (SystemSetting.MachineType)
                    {
                        case "0":
                            // Mode "0" needs at least one line number. Line A is queued only when
                            // ISSectionFeedingSelect allows it and the line is not already in
                            // FeedingSelectQueue, so a repeated call does not start a second
                            // SectionDischarge.
                            if (strLineNo.Length == 0)
                            {
                                break;
                            }
                            if (ISSectionFeedingSelect())
                            {
                                if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                                {
                                    FeedingSelectQueue.Add(new CallSelect
                                    {
                                        LineNo = strLineNo[0]
                                    });

                                    SectionDischarge();
                                }
                            }
                            break;
                        case "1":

                            // Mode "1" requires at least two line numbers, even though channel A
                            // uses only strLineNo[0].
                            if (strLineNo.Length <= 1)
                            {
                                break;
                            }
                            
                            // A line passes through two stages. On its first call, if
                            // ISMoreLineCallSelect approves, it joins CallSelectQueue and calling
                            // and production start. Example: line A calls and is queued. When it
                            // calls again while at the head of CallSelectQueue, and
                            // ISMoreLineFeedingelect approves, it joins FeedingSelectQueue, the
                            // ready signal is turned off and SectionMoreLineDischarge starts.
                            if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                            {
                                if (ISMoreLineCallSelect(strLineNo[0]))
                                {
                                    CallSelectQueue.Add(new CallSelect
                                    {
                                        LineNo = strLineNo[0]
                                    });

                                    ACallON();

                                    RunningProduction();
                                }
                            }
                            else
                            {
                                if (CallSelectQueue.Count > 0)
                                {
                                    // Only the head of CallSelectQueue may move on to feeding, so
                                    // lines are fed in the order they called. A repeat call from a
                                    // line that is not at the head queues nothing.
                                    if (CallSelectQueue[0].LineNo == strLineNo[0])
                                    {
                                        if (ISMoreLineFeedingelect(strLineNo[0]))
                                        {
                                            if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                                            {
                                                FeedingSelectQueue.Add(new CallSelect
                                                {
                                                    LineNo = strLineNo[0]
                                                });
                                                DischargeReadyOFF();
                                                SectionMoreLineDischarge();
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "2":
                            // Mode "2" checks for a duplicate before asking
                            // ISMoreSectionFeedingSelect, so no selection check is made for a line
                            // already queued. MiddleStartDischarge starts only when the line is
                            // newly added.
                            if (strLineNo.Length == 0)
                            {
                                break;
                            }
                            if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                            {
                                if (ISMoreSectionFeedingSelect())
                                {
                                    FeedingSelectQueue.Add(new CallSelect
                                    {
                                        LineNo = strLineNo[0]
                                    });

                                    MiddleStartDischarge();
                                }
                            }
                            break;
                    }
                }
                Call_ADeviceRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 叫料程式run
        /// </summary>
        private void Call_ADeviceRun()
        {
            try
            {
                // When RNCall_ADevice is null the step is skipped without a log entry, and nothing
                // here leads on to Call_AOFF. Otherwise the start of the clear step is logged
                // before DeviceAction runs.
                if (RNCall_ADevice != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("叫料讯号A PLC 交握 OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);

                    RNCall_ADevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// Reached when the channel A device action reports completion, and the argument is not
        /// used. Its log entry pairs with the start message written in Call_ADeviceRun.
        /// </summary>
        private void RNCall_ADevice_DeviceActionComplete(string ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("叫料讯号A PLC 交握 OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);

                //PLC交握完成,將叫料旗標A讯号重置回0
                Call_AOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 叫料旗標Off 並將完成讯号Off
        /// </summary>
        private void Call_AOFF()
        {
            try
            {
                // Mirrors Call_AON with value 0, its own flag isCall_AOFF and its own protocol
                // object FpCall_AOFF. Its completion handler only sets the flag and, unlike the
                // ACK handler, calls nothing further, so the channel A cycle ends after this
                // write.
                isCall_AOFF = false;
                //叫料旗標 A 讯号
                Common.SystemClass.Device CallRecive_A = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                       where g.Title == "CallRecive_A"
                                       select g).FirstOrDefault<Common.SystemClass.Device>();
                //叫料旗標 A 完成讯号
                Common.SystemClass.Device CallReciveComplete_A = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                               where g.Title == "CallReciveComplete_A"
                                               select g).FirstOrDefault<Common.SystemClass.Device>();
                //ACK 讯号(將叫料旗標 A 讯号重置 0)
                ((FatekProtocolYH)FpCall_AOFF).WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.Handshake, new string[,]
                {
                    { CallRecive_A.IO_Address, 0.ToString()},
                    { CallReciveComplete_A.IO_Address,0.ToString()}
                });

                // Same poll as the ACK: 50 rounds of 100 ms, about 5 seconds, during which the
                // calling thread is blocked until the clear is confirmed or times out.
                using (var task = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isCall_AOFF)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100); i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // An unconfirmed clear is retried on a BackgroundWorker with no retry limit. Each
                // retry clears the flag again and rewrites 0 to both points.
                if (!isCall_AOFF)
                {
                    using (var backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            Call_AOFF();
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        //接著進行下一次Run、處理對應事件
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// Sets the flag that ends the wait in Call_AOFF. No further step is started from here.
        /// </summary>
        private void FpCall_AOFF_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_AOFF = true;
        }

        /// <summary>
        /// Channel B counterpart of RMMCall_A_DeviceChange. It logs every point and sends the B ACK
        /// only when all reported values are "1", an empty dictionary included.
        /// </summary>
        private void RMMCall_B_DeviceChange(Dictionary<string, string> DeviceValue)
        {
            try
            {
                arrLog = new ArrayList();
                foreach (var sKey in DeviceValue.Keys)
                {
                    arrLog.Add(string.Concat(StationName, "  ", sKey, " ", DeviceValue[sKey]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.SIGNAL);
                //確認讯号是否完成交握
                if (DeviceValue.Where(pair => DeviceValue[pair.Key] == "1").Count() == DeviceValue.Count)
                {
                    //送出ACK 讯号
                    Call_BON();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        private void Call_BON()
        {
            try
            {
                // Same ACK sequence as Call_AON, on the CallRecive_B and CallReciveComplete_B
                // points. The B flag and FpCall_BON are separate from channel A's, so the two ACKs
                // are confirmed independently.
                isCall_BON = false;
                //叫料旗標 B 讯号
                Common.SystemClass.Device CallRecive_B = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                       where g.Title == "CallRecive_B"
                                       select g).FirstOrDefault<Common.SystemClass.Device>();
                //叫料旗標 B 完成讯号
                Common.SystemClass.Device CallReciveComplete_B = (from g in deviceService.listGroups.Where(g => g.Name == "Interaction").ToList().FirstOrDefault().listDevices
                                               where g.Title == "CallReciveComplete_B"
                                               select g).FirstOrDefault<Common.SystemClass.Device>();
                //ACK 讯号
                ((FatekProtocolYH)FpCall_BON).WriteMixedData(deviceService.IP, int.Parse(deviceService.Port), deviceService.StationNo, CommandCode.Handshake, new string[,]
                {
                    { CallRecive_B.IO_Address, 1.ToString()},
                    { CallReciveComplete_B.IO_Address,1.ToString()}
                });

                // Blocks for up to 50 polls of 100 ms, about 5 seconds, waiting for isCall_BON to
                // turn true.
                using (var task = new System.Threading.Tasks.Task(() =>
                {
                    int i = 0;
                    while (i * 100 < 5000)
                    {
                        if (isCall_BON)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100); i++;
                    }
                }))
                {
                    task.Start();
                    task.Wait();
                    task.Dispose();
                }

                // On timeout the B ACK is retried on a BackgroundWorker, repeating until a
                // completion sets isCall_BON.
                if (!isCall_BON)
                {
                    using (var backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            Call_BON();
                        };
                        backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        //接著進行下一次Run、處理對應事件
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// Confirms the B ACK and hands the call to Call_B, which queues line B and continues the
        /// handshake.
        /// </summary>
        private void FpCall_BON_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            isCall_BON = true;

            Call_B();
        }

        /// <summary>
        /// Channel B uses strLineNo[1], so every mode needs at least two line numbers. With fewer,
        /// the call is not queued, but Call_BDeviceRun still runs after the switch.
        /// </summary>
        private void Call_B()
        {
            try
            {
                //判斷線上
                if (runningState == PropertyUI.RunningState.RUNNING)
                {
                    switch (SystemSetting.MachineType)
                    {
                        case "0":
                            if (strLineNo.Length <= 1)
                            {

                                break;
                            }
                            // As with call A in mode "0", line B is queued only after an
                            // ISSectionFeedingSelect check.
                            if (ISSectionFeedingSelect() && !FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                            {
                                FeedingSelectQueue.Add(new CallSelect
                                {
                                    LineNo = strLineNo[1]
                                });

                                SectionDischarge();
                            }
                            break;
                        case "1":

                            if (strLineNo.Length <= 1)
                            {

                                break;
                            }

                            // Same two-stage flow as channel A in mode "1", but for line B. The
                            // first stage uses BCallON, and the feeding stage turns off the ready
                            // signal through DischargeBReadyOFF instead of DischargeReadyOFF.
                            if (!CallSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                            {
                                if (ISMoreLineCallSelect(strLineNo[1]))
                                {
                                    CallSelectQueue.Add(new CallSelect
                                    {
                                        LineNo = strLineNo[1]
                                    });

                                    BCallON();

                                    RunningProduction();
                                }
                            }
                            else
                            {
                                if (CallSelectQueue.Count > 0)
                                {
                                    // CallSelectQueue is shared with channel A, so line B moves on
                                    // to feeding only while it is at the head. A line A entry
                                    // queued earlier holds it back.
                                    if (CallSelectQueue[0].LineNo == strLineNo[1])
                                    {
                                        if (ISMoreLineFeedingelect(strLineNo[1]))
                                        {
                                            if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                                            {
                                                FeedingSelectQueue.Add(new CallSelect
                                                {
                                                    LineNo = strLineNo[1]
                                                });
                                                DischargeBReadyOFF();
                                                SectionMoreLineDischarge();
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "2":
                            if (strLineNo.Length <= 1)
                            {

                                break;
                            }
                            // In mode "2" lines A and B share FeedingSelectQueue. Each line is
                            // queued at most once, and MiddleStartDischarge runs only when the
                            // line is newly added.
                            if (!FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[1]))
                            {
                                if (ISMoreSectionFeedingSelect())
                                {
                                    FeedingSelectQueue.Add(new CallSelect
                                    {
                                        LineNo = strLineNo[1]
                                    });

                                    MiddleStartDischarge();
                                }
                            }
                            break;
                    }
                }

                Call_BDeviceRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }

        /// <summary>
        /// 叫料程式run
        /// </summary>
        private void Call_BDeviceRun()
        {
            try
            {
                // As in Call_ADeviceRun, a null RNCall_BDevice skips the action without a log
                // entry. Otherwise the start of the B clear step is logged before DeviceAction
                // runs.
                if (RNCall_BDevice != null)
                {

                    arrLog = new ArrayList();
                    arrLog.Add("叫料讯号B PLC 交握 OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.START_STOP);

                    RNCall_BDevice.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.DEVICE);
            }
        }
        #endregion
    }
}
