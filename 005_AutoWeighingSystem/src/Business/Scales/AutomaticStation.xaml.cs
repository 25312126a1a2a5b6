/*
 * Runs one automatic scale station's handshakes with a PLC over FatekProtocol: formula download,
 * weighing upload, metering and discharge start flags, the middle check, live pipe measurement
 * bits, and per-pipe weight reads. Most exchanges are chains of callbacks. A PLC request event
 * sets the PC Receive bit ON, and its completion writes or reads data. The code then asks the
 * handshake to drop the request, whose completion writes Receive OFF. Each write or read clears a
 * bool flag that its completion handler sets again; a task polls that flag for about ten seconds,
 * and on timeout the method runs itself again on a BackgroundWorker. Formula sections in
 * CurrentWorkOrder move from DownloadFormula to Metering to Discharge, and from MiddleChecking to
 * MiddleDischarge, and the full constructor must run first because it builds and wires every
 * protocol and handshake object.
 */
using Common;
using DeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common.GroupDevice;
using DeviceService.Device;
using DeviceService.Handshake;
using AutoWeighingSystem.Business.StationUI;
using AutoWeighingSystem.Business.PropertyUI;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoScale.Model.AWS;
using Device = DeviceService.Device.Device;
using Group = DeviceService.Device.Group;

namespace AutoWeighingSystem.Business.Scales
{
    /// <summary>
    /// AutomaticStation.xaml 的交互逻辑
    /// </summary>
    public partial class AutomaticStation : UserControl, IDisposable
    {
        /// <summary>
        /// 工单
        /// </summary>
        WorkOrder CurrentWorkOrder = new WorkOrder();
        /// <summary>
        /// Log buffer shared by all handlers. Many steps assign a fresh ArrayList before adding
        /// lines, so that step's lines are written without earlier text.
        /// </summary>
        ArrayList arrLog;
        /// <summary>
        /// Supplies the IP, Port and StationNo passed to every FatekProtocol and handshake call,
        /// and the listGroups searched by the group names held in scaleGroupParam.
        /// </summary>
        DeviceService.Device.DeviceService deviceService;        //设备对象
        /// <summary>
        /// Holds ScaleType, which tags every log, event and formula lookup here, and the names of
        /// the device groups each exchange uses, such as DownLoadFormula, Fromula, UploadWeighings,
        /// GetWeighings, ConduitNo, FunctionFlag and MiddleCheck.
        /// </summary>
        ScaleGroupParam scaleGroupParam;
        /// <summary>
        /// 待获取计量值的管道投入记录
        /// </summary>
        public Queue<WeighingRecordModel> listWeighingRecordModels = new Queue<WeighingRecordModel>();

        #region FatekProtocol

        #region 配方下载
        /// <summary>
        /// 配方下载 启动指令
        /// </summary>
        FatekProtocol FpDownloadON;
        /// <summary>
        /// 配方下载 管道编号指令
        /// </summary>
        FatekProtocol FpDownloadConduitNo;
        /// <summary>
        /// 配方下载 设定值
        /// </summary>
        FatekProtocol FpDownloadSetValue;
        /// <summary>
        /// 配方下载 第一段流速
        /// </summary>
        FatekProtocol FpDownloadSpeed1;
        /// <summary>
        /// 配方下载 下降流速
        /// </summary>
        FatekProtocol FpDownloadDrop;
        /// <summary>
        /// 配方下载 停止值
        /// </summary>
        FatekProtocol FpDownloadStopValue;
        /// <summary>
        /// 配方下载 超差上限
        /// </summary>
        FatekProtocol FpDownloadOverproofUp;
        /// <summary>
        /// 配方下载 超差下限
        /// </summary>
        FatekProtocol FpDownloadOverproofDown;
        /// <summary>
        /// 配方下载 单区编号
        /// </summary>
        FatekProtocol FpDownloadAreaNo;
        /// <summary>
        /// 配方下载 下料斗编号
        /// </summary>
        FatekProtocol FpDownloadBarrelNo;
        /// <summary>
        /// 配方下载 结束指令
        /// </summary>
        FatekProtocol FpDownloadOFF;
        #endregion

        #region Data upload
        /// <summary>
        /// Data upload Turn on the handshake
        /// </summary>
        FatekProtocol FpUpLoadON;
        /// <summary>
        /// Data upload
        /// </summary>
        FatekProtocol FpUpLoad;
        /// <summary>
        /// Data upload Turn off the handshake
        /// </summary>
        FatekProtocol FpUpLoadOFF;
        #endregion
        #endregion

        #region PLC Requet Download Formula
        /// <summary>
        /// Download new formula 请求交握
        /// </summary>
        public PLCRepuestHandshake H_DownLoadFormula;
        /// <summary>
        /// 订阅下载配方事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void DownLoadFormula_DeviceActionComplete(object ActionEventArgs)
        {
            // Raised by H_DownLoadFormula when the PLC requests a formula. The exchange begins by
            // setting the PC Receive bit of the DownLoadFormula group ON through DownloadON.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到PLC 配方下载请求");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                //PC 启动写入配方 交握信号 ON
                arrLog = new ArrayList();
                arrLog.Add("PC 启动写入配方 交握信号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // DownloadON blocks for up to about 10 s while it polls. This handler therefore
                // returns only after the ON write completes or that wait ends.
                DownloadON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Starts true, so nothing is pending before the first request. DownloadON clears it and
        /// FpDownloadON_WriteSeriesDataComplete sets it again; Dispose also sets it true to end a
        /// poll in progress.
        /// </summary>
        bool isDownloadON = true;
        /// <summary>
        /// PC 启动写入配方 交握信号 ON
        /// </summary>
        private void DownloadON()
        {
            try
            {
                // Cleared before the write is sent, so a completion that comes back quickly is not
                // overwritten by this assignment.
                isDownloadON = false;
                // Takes the first group named scaleGroupParam.DownLoadFormula and its device
                // titled Receive. A missing group or device throws on the next member access, the
                // catch logs it, and no write or retry follows.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.DownLoadFormula).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Receive").FirstOrDefault();
                //DownloadON 下载新的配方 交握信号
                FpDownloadON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.BitContinueWrite, device.IO_Address, new string[] { "1", "1" });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Checks the flag every 100 ms for i = 0 to 99. The wait ends after at most
                    // about 10 s (100 × 100 ms), or as soon as the completion handler sets the
                    // flag.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isDownloadON)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                // Wait holds the calling thread for the whole poll. Whatever thread raised the
                // handshake event is tied up until the write completes or times out.
                task.Wait();
                task.Dispose();

                // On timeout, the whole method runs again on a worker thread, including the ON
                // write, and the current call returns at once. A fresh 10 s poll follows each
                // retry, until a completion arrives or Dispose sets the flag.
                if (!isDownloadON)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            // The retry re-enters this method on the worker thread. Later polls,
                            // and any handlers this chain calls directly, then run off the thread
                            // that started the exchange.
                            DownloadON();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅 PC 写入 配方交握 ON 成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDownloadON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases DownloadON's poll. Only FpDownloadON is wired to this handler, so only
                // the Receive ON write ends that wait.
                isDownloadON = true;
                arrLog = new ArrayList();
                // Logs each returned address with its value passed through Convert16To10.
                foreach (var key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParam.ScaleType + "  " + key + "  ON 返回值   " +
                        Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType.实时数据, scaleGroupParam.ScaleType);

                arrLog = new ArrayList();
                arrLog.Add("PC 启动写入配方 交握信号 ON 成功");
                // Outside MANUAL, the formula fields are written next. In MANUAL no formula is
                // written, and the request is released at once through DownLoadFormulaRequest, so
                // the handshake still goes on to its OFF half.
                if (RealTimeValue.runningState != RunningState.MANUAL)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 开始写入配方详细资料");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                    DownloadFormula();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                    DownLoadFormulaRequest();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Holds one FormulaSetComplete per formula-field write, keyed by the write's start
        /// address. FpDownload_WriteSeriesDataComplete marks these entries and treats the download
        /// as done when none is left unset.
        /// </summary>
        List<FormulaSetComplete> listFormula = new List<FormulaSetComplete>();
        /// <summary>
        /// 下载配方
        /// </summary>
        bool isDownload = true;
        /// <summary>
        /// Writes each column of the waiting formula section as one series write per field to the
        /// devices of the Fromula group. It then polls isDownload for up to about 10 s and runs
        /// itself again on timeout.
        /// </summary>
        private void DownloadFormula()
        {
            try
            {
                // Cleared before any field is written, so completions from this round are the ones
                // that set it.
                isDownload = false;
                // The Fromula group's devices carry the field Titles used below. If no group has
                // that name, the first listDevices access throws and the catch logs it before any
                // write.
                var Fromula = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.Fromula).FirstOrDefault();
                // Emptied on each attempt, including a timeout retry, so entries from an earlier
                // round cannot count as done.
                listFormula.Clear();

                List<FormulaDetail> listFormulaDetail;
                // Uses the first formula type whose FormulaType equals this ScaleType, and within
                // it the first section still in DownloadFormula state.
                ScaleFormulaType formula1 = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParam.ScaleType).FirstOrDefault();
                if (formula1 != null)
                {
                    SectionFormula sectionFormula = formula1.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        // Sorted by Sequence, so the n-th value of every field array comes from
                        // the same detail. updateScaleActualValue sorts the same way when it maps
                        // a pipe index back to a detail.
                        listFormulaDetail = sectionFormula.listFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                    else
                    {
                        // With no section waiting for download, the twelve placeholder details
                        // from InitFunction are sent. Only their ConduitNo, ConduitNoSort and
                        // Sequence were set.
                        listFormulaDetail = listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                    }
                }
                else
                {
                    // The same placeholder list is used when this ScaleType has no formula type at
                    // all.
                    listFormulaDetail = listEmptyFormulaDetails.OrderBy(Seq => Seq.Sequence).ToList();
                }

                // Every field to be written is recorded before any write is sent, so each
                // completion finds its entry and none is declared before all fields are written.
                string[] formulaTitles = { "ConduitNo", "SetValue", "Speed1", "Drop", "StopValue", "OverproofUp", "OverproofDown", "AreaNo", "BarrelNo" };
                // Only devices whose Title is one of the nine field names get an entry. Because a
                // completion marks only the first entry with its address, a duplicated address
                // leaves the other entry unset.
                foreach (var device in Fromula.listDevices.Where(d => formulaTitles.Contains(d.Title)))
                {
                    listFormula.Add(new FormulaSetComplete { IO_Address = device.IO_Address, isSetComplete = false });
                }

                // Writes go out in listDevices order, not formulaTitles order. Devices with any
                // other Title reach the default case and are skipped.
                foreach (var device in Fromula.listDevices)
                {
                    switch (device.Title)
                    {
                        case "ConduitNo":
                            // Sends ConduitNoSort per detail, for example 1 to 12 for the
                            // placeholders. Each number is parsed back to int and passed to
                            // Convert10To16 with width argument 4.
                            string[] ConduitNol = listFormulaDetail.Select(scaleSet => scaleSet.ConduitNoSort.ToString()).ToArray();
                            FpDownloadConduitNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, ConduitNol.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                            arrLog = new ArrayList();
                            // Records scale, field Title, address, Length, the decimal values
                            // before conversion, work order and batch. This makes a sent write
                            // traceable in the real-time log.
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", ConduitNol), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            // The write was recorded under its start address before the loop.
                            // FpDownload_WriteSeriesDataComplete marks it done when a completion's
                            // first key equals this address.
                            break;
                        case "SetValue":
                            // Weights are scaled by 100 and floored: 12.345 becomes 1234.5, then
                            // 1234. The result is parsed to int and converted with width argument
                            // 8. A value outside int range makes int.Parse throw, so the catch
                            // ends this attempt with no poll and no retry.
                            string[] SetValues = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.Weight * 100).ToString()).ToArray();
                            FpDownloadSetValue.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, SetValues.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", SetValues), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "Speed1":
                            // Speed uses the same ×100 floor scaling and width 8; for example, 3.5
                            // is sent as 350.
                            string[] Speed1s = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.Speed * 100).ToString()).ToArray();
                            FpDownloadSpeed1.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, Speed1s.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", Speed1s), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "Drop":
                            // Drop uses the same ×100 floor scaling and width 8 as SetValue.
                            string[] Drops = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.Drop * 100).ToString()).ToArray();
                            FpDownloadDrop.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, Drops.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", Drops), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "StopValue":
                            // StopValue is scaled ×100 and floored before conversion; for example,
                            // 0.126 becomes 12.
                            string[] StopValues = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.StopValue * 100).ToString()).ToArray();
                            FpDownloadStopValue.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, StopValues.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", StopValues), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "OverproofUp":
                            // The upper tolerance is scaled ×100 and floored with width 8; for
                            // example, 0.05 becomes 5.
                            string[] OverproofUps = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.OverproofUp * 100).ToString()).ToArray();
                            FpDownloadOverproofUp.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, OverproofUps.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", OverproofUps), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "OverproofDown":
                            // The lower tolerance uses the same ×100 floor scaling and width 8 as
                            // the upper one.
                            string[] OverproofDowns = listFormulaDetail.Select(scaleSet => Math.Floor(scaleSet.OverproofDown * 100).ToString()).ToArray();
                            FpDownloadOverproofDown.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, OverproofDowns.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 8)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", OverproofDowns), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "AreaNo":
                            // AreaNo is sent unscaled with width argument 4, like ConduitNo.
                            string[] AreaNos = listFormulaDetail.Select(scaleSet => scaleSet.AreaNo.ToString()).ToArray();
                            FpDownloadAreaNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, AreaNos.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", AreaNos), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        case "BarrelNo":
                            // BarrelNo is sent unscaled with width argument 4.
                            string[] BarrelNos = listFormulaDetail.Select(scaleSet => scaleSet.BarrelNo.ToString()).ToArray();
                            FpDownloadBarrelNo.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, BarrelNos.Select(v => Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray());
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("磅秤:{0},配方属性:{1},点位:{2}，长度:{3},值:{4}，工单:{5},批次:{6} send", scaleGroupParam.ScaleType, device.Title, device.IO_Address, device.Length, string.Join(",", BarrelNos), CurrentWorkOrder.WorkOrderNo, CurrentWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                            break;
                        // Devices in the Fromula group with other Titles are ignored, and they
                        // have no entry in listFormula.
                        default:
                            break;
                    }
                }

                // Waits up to about 10 s. FpDownload_WriteSeriesDataComplete sets isDownload once
                // the last recorded field is marked.
                Task task = new Task(() =>
                {
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isDownload)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // A timeout rewrites all nine fields, not only the unmarked ones, because the
                // rerun clears listFormula and sends every field again.
                if (!isDownload)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            DownloadFormula();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅下载配方
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDownload_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Shared by all nine field protocol objects. The first key of the returned dictionary
            // is taken as the start address of the write that completed.
            try
            {
                //util写入下载新的配方交握数据，不通知PLC
                arrLog = new ArrayList();
                foreach (var key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParam.ScaleType + " 下载配方  " + key + " " + pointValue[key]);
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据);

                // Matches on the first key only. A completion whose first key is not a recorded
                // address marks nothing. An empty dictionary makes First throw, and the outer
                // catch logs it.
                FormulaSetComplete formulaSetComplete = listFormula.Where(ia => ia.IO_Address == (pointValue.Keys).First()).FirstOrDefault();
                if (formulaSetComplete != null)
                {
                    formulaSetComplete.isSetComplete = true;
                }

                // The download is done when no entry is left unset. Once every entry is set, any
                // further completion passes this test again and repeats the success steps,
                // including another DownLoadFormulaRequest.
                if ((from isc in listFormula where (isc.isSetComplete == false) select isc).Count() == 0)
                {
                    // Releases DownloadFormula's poll so it returns without a retry.
                    isDownload = true;
                    //写入配方成功
                    try
                    {
                        ScaleFormulaType formula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParam.ScaleType).FirstOrDefault();
                        if (formula != null)
                        {
                            SectionFormula sectionFormula = formula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.DownloadFormula).FirstOrDefault();
                            if (sectionFormula != null)
                            {
                                // Moves the section from DownloadFormula to Metering. The upload
                                // handlers then find it by Metering state, and the next
                                // DownloadFormula picks the next section still waiting.
                                sectionFormula.meteringState = MeteringState.Metering;
                            }
                        }
                        arrLog = new ArrayList();
                        arrLog.Add("PC 开始写入配方详细资料，写入成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                        //通知PLC可以读取
                        DownLoadFormulaRequest();
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// TurnOFF migration "TransData"
        /// </summary>
        private void DownLoadFormulaRequest()
        {
            // Asks the PLC handshake to drop its download request. H_DownLoadFormula then raises
            // RequestActionComplete, which leads to DownloadOFF. This runs both after a full
            // formula write and directly in MANUAL mode.
            arrLog = new ArrayList();
            arrLog.Add("获取PLC 配方下载请求 Request讯号 OFF ");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            // Skips the request OFF when the handshake object was never built.
            if (H_DownLoadFormula != null)
            {
                H_DownLoadFormula.GetRequestOFF();
            }
        }

        /// <summary>
        ///  Download new formula 结束交握 Complete
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void DownLoadFormula_RequestActionComplete(object ActionEventArgs)
        {
            // Second half of the download exchange: once the PLC request is OFF, the PC Receive
            // bit is set back to 0.
            arrLog = new ArrayList();
            arrLog.Add("获取PLC 配方下载请求 Request讯号 OFF 成功");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

            //PC 启动写入配方 交握信号 OFF
            arrLog = new ArrayList();
            arrLog.Add("PC 启动写入配方 交握信号 OFF");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            // DownloadOFF blocks this handler for up to about 10 s while it polls.
            DownloadOFF();
        }

        /// <summary>
        /// Mirrors isDownloadON for the OFF write. FpDownloadOFF_WriteSeriesDataComplete sets it,
        /// and Dispose sets it true.
        /// </summary>
        bool isDownloadOFF = true;
        /// <summary>
        /// PC 启动写入配方 交握信号 OFF
        /// </summary>
        private void DownloadOFF()
        {
            try
            {
                // Cleared before the OFF write, for the same reason as in DownloadON.
                isDownloadOFF = false;
                // Uses the same Receive device of the DownLoadFormula group that DownloadON set
                // ON.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.DownLoadFormula).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Receive").FirstOrDefault();
                //DownloadOFF 下载新的配方 交握信号
                FpDownloadOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.BitContinueWrite, device.IO_Address, new string[] { "0", "0" });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Same 100 × 100 ms poll as DownloadON, ending after about 10 s.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isDownloadOFF)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // On timeout, the OFF write is sent again from a worker thread, with a new poll.
                if (!isDownloadOFF)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            DownloadOFF();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅 PC 写入 配方交握 OFF 成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDownloadOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases DownloadOFF's poll. This is the last step of the formula download
                // exchange.
                isDownloadOFF = true;
                arrLog = new ArrayList();
                foreach (var key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParam.ScaleType + " PC 启动写入配方 交握信号 OFF   " + key + "  OFF 返回值   " +
                        Function.GetIns().Convert16To10(pointValue[key]));
                }
                arrLog = new ArrayList();
                arrLog.Add("PC 启动写入配方 交握信号 OFF 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }
        #endregion

        #region PLC Requet Upload weighing values
        /// <summary>
        /// Upload weighing values 请求交握
        /// </summary>
        public PLCRepuestHandshake H_UploadWeighing;
        /// <summary>
        /// 订阅上传称量值事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void UploadWeighing_DeviceActionComplete(object ActionEventArgs)
        {
            // Raised by H_UploadWeighing when the PLC asks the PC to collect weighing values. The
            // exchange follows the download pattern: Receive ON, read, request OFF, Receive OFF.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC接收到PLC 获取称量请求");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                //PC 启动称量数据 交握信号 ON
                arrLog = new ArrayList();
                arrLog.Add("PC 启动称量数据 交握信号 ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // UpLoadON blocks this handler for up to about 10 s while it polls.
                UpLoadON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Starts true. UpLoadON clears it, FpUpLoadON_WriteSeriesDataComplete sets it, and Dispose
        /// sets it true.
        /// </summary>
        bool isUpLoadON = true;
        /// <summary>
        /// PC 启动称量数据 交握信号 ON
        /// </summary>
        private void UpLoadON()
        {
            try
            {
                // Cleared before the Receive ON write, so the completion is not overwritten.
                isUpLoadON = false;
                // Uses the Receive device of the UploadWeighings group. If the group or device is
                // missing, the catch logs the exception and nothing is written.
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.UploadWeighings).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Receive").FirstOrDefault();
                //UpLoadON 称量数据上传 交握信号
                FpUpLoadON.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.BitContinueWrite, device.IO_Address, new string[] { "1", "1" });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Checks every 100 ms, 100 times, for about 10 s in all.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isUpLoadON)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // On timeout, the ON write is sent again from a worker thread.
                if (!isUpLoadON)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            UpLoadON();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅上传开 上传称量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpUpLoadON_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases UpLoadON's poll.
                isUpLoadON = true;
                arrLog = new ArrayList();
                foreach (var key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParam.ScaleType + "称量数据  " + key + "  ON 返回值   " +
                        Function.GetIns().Convert16To10(pointValue[key]));
                }
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);

                // Outside MANUAL, the weighing block is read next. In MANUAL the read is skipped
                // and the request is released at once, so no actual values are stored for this
                // request.
                if (RealTimeValue.runningState != RunningState.MANUAL)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("PC 启动称量数据 交握信号 ON 成功");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                    GetWeighing();
                }
                else
                {
                    arrLog.Add("当前状态为手动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                    UploadWeighingRequest();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Set by the read completion FpUpLoad_ReadSeriesDataComplete rather than a write
        /// completion. Dispose also sets it true.
        /// </summary>
        bool isWeighingComplete = true;
        /// <summary>
        /// 上传称量数据
        /// </summary>
        private void GetWeighing()
        {
            // Reads Length values starting at the device titled Weighings in the GetWeighings
            // group, then waits and retries like the writes do.
            try
            {
                isWeighingComplete = false;
                Device device = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.GetWeighings).
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Weighings").FirstOrDefault();
                // The reply comes back as address-to-value pairs in
                // FpUpLoad_ReadSeriesDataComplete.
                FpUpLoad.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesRead, device.IO_Address, device.Length);
                //等待写入结果
                Task task = new Task(() =>
                {
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isWeighingComplete)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // On timeout, the whole block is read again from a worker thread.
                if (!isWeighingComplete)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            GetWeighing();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅 更新计量称量数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpUpLoad_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases GetWeighing's poll before the values are processed.
                isWeighingComplete = true;
                //更新界面称量数据
                Group ConduitNo = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.ConduitNo).FirstOrDefault();
                // Each returned address is matched to a device in the ConduitNo group. That
                // device's Title, parsed as an int, is the 1-based pipe index passed to
                // updateScaleActualValue.
                foreach (var key in pointValue.Keys)
                {
                    foreach (var device in ConduitNo.listDevices)
                    {
                        if (key == device.IO_Address)
                        {
                            try
                            {
                                // Values are in hundredths: a converted 1234 becomes 12.34.
                                // Results of zero or less are not stored, so the detail keeps its
                                // earlier ActualValue. A non-numeric Title or an unparseable value
                                // is swallowed by the empty catch, and only that address is
                                // skipped.
                                if ((decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100) > 0)
                                {
                                    updateScaleActualValue(scaleGroupParam.ScaleType, int.Parse(device.Title), decimal.Parse(Function.GetIns().Convert16To10(pointValue[key]).ToString()) / 100);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            // Only the first device with a matching address is used for each key.
                            break;
                        }
                    }
                }

                //更新配方 实际值及设备状态
                ScaleFormulaType formula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParam.ScaleType).FirstOrDefault();
                if (formula != null)
                {
                    SectionFormula sectionFormula = formula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        // The section moves from Metering to Discharge only after the loop has
                        // stored the values, because updateScaleActualValue finds the section by
                        // Metering state. Later reads store nothing until another download sets a
                        // section to Metering.
                        sectionFormula.meteringState = MeteringState.Discharge;
                    }
                }

                arrLog = new ArrayList();
                arrLog.Add("数据上传Compelete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // The request is released even when no Metering section was found.
                UploadWeighingRequest();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 更新计量称量数据
        /// </summary>
        private void updateScaleActualValue(string strScaleType, int setIndex, decimal MeteringWeight)
        {
            // Maps a 1-based pipe index to a detail of the Metering section in Sequence order; for
            // example, setIndex 3 updates the detail with the third-lowest Sequence.
            try
            {
                ScaleFormulaType formula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == strScaleType).FirstOrDefault();
                if (formula != null)
                {
                    SectionFormula sectionFormula = formula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.Metering).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        // For a positive setIndex, this keeps setIndex - 1 within range. A
                        // setIndex of 0 or less also passes, and the index access then throws,
                        // which the catch logs.
                        if (sectionFormula.listFormulaDetails.Count >= setIndex)
                        {
                            // ToList makes a new list holding the same detail objects, so the
                            // assignment changes the detail inside the section. The list is sorted
                            // again for the log line.
                            sectionFormula.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[setIndex - 1].ActualValue = MeteringWeight;
                            arrLog = new ArrayList();
                            arrLog.Add(strScaleType + "称量记录  " + sectionFormula.listFormulaDetails.OrderBy(seq => seq.Sequence).ToList()[setIndex - 1].ConduitNo + " " + MeteringWeight.ToString());
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.实时数据, scaleGroupParam.ScaleType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// TurnOFF migration "TransData"
        /// </summary>
        private void UploadWeighingRequest()
        {
            // Releases the PLC's weighing request. H_UploadWeighing then raises
            // RequestActionComplete, which leads to UpLoadOFF.
            arrLog = new ArrayList();
            arrLog.Add("获取数据上传Requst OFF");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            if (H_UploadWeighing != null)
            {
                H_UploadWeighing.GetRequestOFF();
            }
        }

        /// <summary>
        /// 获取数据上传Requst OFF Complete
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void UploadWeighing_RequestActionComplete(object ActionEventArgs)
        {
            // Runs after the PLC request goes OFF. The next step sets the PC Receive bit of
            // UploadWeighings back to 0.
            arrLog = new ArrayList();
            arrLog.Add("获取数据上传Requst OFF Complete");
            arrLog.Add("获取数据上传PC Receive Complete OFF");
            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            UpLoadOFF();
        }

        /// <summary>
        /// Mirrors isUpLoadON for the OFF write, and is set by FpUpLoadOFF_WriteSeriesDataComplete.
        /// </summary>
        bool isUpLoadOFF = true;
        /// <summary>
        /// PC 启动称量数据 交握信号 OFF
        /// </summary>
        private void UpLoadOFF()
        {
            try
            {
                // Cleared before the Receive OFF write.
                isUpLoadOFF = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.UploadWeighings).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Receive").FirstOrDefault();
                //UpLoadOFF 称量数据上传 交握信号
                FpUpLoadOFF.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.BitContinueWrite, device.IO_Address, new string[] { "0", "0" });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Same poll of about 10 s as the other writes.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isUpLoadOFF)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // On timeout, the OFF write is sent again from a worker thread.
                if (!isUpLoadOFF)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            UpLoadOFF();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅上传关 上传称量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpUpLoadOFF_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases UpLoadOFF's poll.
                isUpLoadOFF = true;
                arrLog = new ArrayList();
                foreach (var key in pointValue.Keys)
                {
                    arrLog.Add(scaleGroupParam.ScaleType + "数据上传  " + key + "  OFF 返回值   " +
                        Function.GetIns().Convert16To10(pointValue[key]));
                }
                arrLog.Add("数据上传  Receive Complete OFF Complete");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // MeteringComplete fires only after the Receive OFF write succeeds, so subscribers
                // hear of it at the end of the whole upload exchange. Its bool result is not used.
                if (MeteringComplete != null)
                {
                    MeteringComplete(scaleGroupParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }
        #endregion

        #region PC Requet Task Start Signal
        /// <summary>
        /// 计量磅开始
        /// </summary>
        FatekProtocol FpMeteringFlag;
        /// <summary>
        /// 计量磅磅秤开始许可
        /// </summary>
        bool isMeteringFlag = true;
        /// <summary>
        /// Group named scaleGroupParam.MeteringStart, passed to H_MeteringStart in the constructor.
        /// </summary>
        Group MeteringStartGroup;
        /// <summary>
        /// PC-initiated handshake for metering start. DeviceAction starts it, and
        /// DeviceActionComplete reports its end.
        /// </summary>
        PCRequestHandshake H_MeteringStart;

        /// <summary>
        /// Writes strValue as one value to the device titled MeteringFlag in the FunctionFlag
        /// group. It waits for FpMeteringFlag's completion and retries with the same value on
        /// timeout; on success, the metering start handshake runs.
        /// </summary>
        public void MeteringFlag(string strValue)
        {
            try
            {
                // Cleared before the flag write, so the completion handler's set is not
                // overwritten.
                isMeteringFlag = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.FunctionFlag).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "MeteringFlag").FirstOrDefault();
                //MeteringFlag 计量旗标
                FpMeteringFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, new string[] { strValue });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Same poll of about 10 s as the other writes.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isMeteringFlag)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                if (!isMeteringFlag)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            // Retries keep the caller's strValue.
                            MeteringFlag(strValue);
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅回写计量旗标为Open事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpMeteringFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases MeteringFlag's poll.
                isMeteringFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("Write 计量旗标 1(通知PLC下载新的配方) 写入成功");
                //订阅磅秤启动通知备料磅，开始计量事件
                arrLog.Add("启动开始计量讯号");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // MeteringStart's result is not used here, unlike DischargeStart's, so the
                // handshake starts whatever subscribers return.
                if (MeteringStart != null)
                {
                    MeteringStart(scaleGroupParam.ScaleType);
                }
                // Starts the PC-side handshake only after the flag write has completed.
                MeteringStartRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 5 计量步骤
        /// 计量步骤开始
        /// </summary>
        private void MeteringStartRun()
        {
            try
            {
                // H_MeteringStart is built in the full constructor. If it is null, no handshake is
                // started.
                if (H_MeteringStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("启动开始计量讯号已启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                    // The completion arrives in H_MeteringStart_DeviceActionComplete, which only
                    // logs it.
                    H_MeteringStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 计量磅开始完成事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_MeteringStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Logs the end of the metering start handshake. No formula state changes here.
                arrLog = new ArrayList();
                arrLog.Add("启动开始计量讯号成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 排料旗标
        /// </summary>
        FatekProtocol FpDischargeFlag;
        /// <summary>
        /// 计量磅排料许可
        /// </summary>
        bool isDischargeFlag = true;
        /// <summary>
        /// Group named scaleGroupParam.DischargeStart, passed to H_DischargeStart in the
        /// constructor.
        /// </summary>
        Group DischargeStartGroup;
        /// <summary>
        /// PC-initiated handshake for discharge, started by DischargeStartRun.
        /// </summary>
        PCRequestHandshake H_DischargeStart;

        /// <summary>
        /// Same pattern as MeteringFlag, but for the device titled DischargeFlag in the
        /// FunctionFlag group. On success it continues to DischargeStartRun.
        /// </summary>
        public void DischargeFlag(string strValue)
        {
            try
            {
                // Cleared before the flag write.
                isDischargeFlag = false;
                Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.FunctionFlag).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "DischargeFlag").FirstOrDefault();
                //DischargeFlag 排料旗标
                FpDischargeFlag.WriteSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesWrite, device.IO_Address, new string[] { strValue });
                //等待写入结果
                Task task = new Task(() =>
                {
                    // Same poll of about 10 s as the other writes.
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isDischargeFlag)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                if (!isDischargeFlag)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            // Retries keep the caller's strValue.
                            DischargeFlag(strValue);
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅回写排料旗标为Open事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpDischargeFlag_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases DischargeFlag's poll.
                isDischargeFlag = true;
                arrLog = new ArrayList();
                arrLog.Add("排料旗标写入成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // Discharge starts only after the flag write has completed.
                DischargeStartRun();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 4排料步骤
        /// 排料开始
        /// </summary>
        private void DischargeStartRun()
        {
            try
            {
                if (H_DischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("计量磅排料开始执行");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                    // Starts true, but with no DischargeStart subscriber the block below is
                    // skipped, so the handshake is not started at all.
                    bool isGoOn = true;
                    //订阅通知磅秤可以启动事件
                    if (H_DischargeStart != null && DischargeStart != null)
                    {
                        // With several subscribers, a C# delegate call returns only the last
                        // subscriber's result, and that result decides whether the handshake runs.
                        isGoOn = DischargeStart(scaleGroupParam.ScaleType);

                        // 如果电机未启动，请求PLC不启动该电机，避免第6步骤不执行
                        if (isGoOn)
                        {
                            // Runs only when the subscriber result is true.
                            H_DischargeStart.DeviceAction();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 计量磅排料完成事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_DischargeStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog.Add("计量磅排料执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                // DischargeComplete fires once the PLC side of the handshake reports done. Its
                // result is not used.
                if (DischargeComplete != null)
                {
                    //订阅通知磅秤可以关闭事件
                    DischargeComplete(scaleGroupParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }


        /// <summary>
        /// 中间料检
        /// </summary>
        public void CheckWeighing()
        {
            try
            {
                // Starts a read of the MiddleCheck devices through MdrCheck. The values arrive in
                // MdrCheck_DeviceActionComplete.
                if (MdrCheck != null)
                {
                    MdrCheck.Dispose();
                    MdrCheck.GetMoreDeviceValue();
                }
            }
            catch(Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Reads every device of the MiddleCheck group, as prepared in listCheckValue.
        /// </summary>
        MoreDeviceRead MdrCheck;
        /// <summary>
        /// Built once in the constructor from the MiddleCheck group, with IsComplete false for each
        /// entry.
        /// </summary>
        List<MoreDeviceValue> listCheckValue = new List<MoreDeviceValue>();

        /// <summary>
        /// 订阅 步骤02断 中间料检 值
        /// </summary>
        /// <param name="moreDeviceValue">
        /// Title:
        /// 中间料检:MiddleValue
        /// 公差:ToleranceValue
        /// </param>
        private void MdrCheck_DeviceActionComplete(List<MoreDeviceValue> moreDeviceValue)
        {
            try
            {
                Group MiddleCheck = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.MiddleCheck).FirstOrDefault();

                // Each value defaults to 0 when its Title is absent from the reply or its value
                // list is empty.
                decimal RecheckingValue = 0;
                decimal ToleranceValue = 0;

                foreach (MoreDeviceValue device in moreDeviceValue)
                {
                    switch (device.Title)
                    {
                        case "MiddleValue":
                            // Only the first element of Value is used, parsed as decimal. An
                            // unparseable string throws, and the catch logs it before any state
                            // change below.
                            RecheckingValue = (device.Value != null && device.Value.Count() > 0) ? decimal.Parse(device.Value[0]) : 0;
                            break;
                        case "ToleranceValue":
                            ToleranceValue = (device.Value != null && device.Value.Count() > 0) ? decimal.Parse(device.Value[0]) : 0;
                            break;
                        default:
                            break;
                    }
                }

                ScaleFormulaType formula = CurrentWorkOrder.listScaleFormulas.Where(ft => ft.FormulaType == scaleGroupParam.ScaleType).FirstOrDefault();
                if (formula != null)
                {
                    // Only a section in MiddleChecking state advances, to MiddleDischarge. When
                    // there is none, no event is raised, but the OK log is still written.
                    SectionFormula sectionFormula = formula.listSectionFormulas.Where(sms => sms.meteringState == MeteringState.MiddleChecking).FirstOrDefault();
                    if (sectionFormula != null)
                    {
                        sectionFormula.meteringState = MeteringState.MiddleDischarge;
                        if (MiddleCheckComplete != null)
                        {
                            // Sums Weight and ActualValue over the section's details; for example,
                            // weights 10 and 5 with actuals 9.98 and 5.01 give 15 and 14.99.
                            // int.Parse on a non-numeric ScaleType throws, and the catch logs it
                            // after the state has already changed.
                            MiddleCheckComplete(scaleGroupParam.ScaleType, new WeighingRecheckRecordModel
                            {
                                WorkOrderNo = CurrentWorkOrder.WorkOrderNo,
                                Batch = CurrentWorkOrder.CurrentBatch,
                                ScaleNo = int.Parse(scaleGroupParam.ScaleType),
                                StepNo = sectionFormula.Section,
                                SettingValue = sectionFormula.listFormulaDetails.Sum(w => w.Weight),
                                WeighingValue = sectionFormula.listFormulaDetails.Sum(w => w.ActualValue),
                                RecheckingValue = RecheckingValue
                            });
                        }
                    }
                }
                arrLog.Add("检重OK");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 中间桶排料磅
        /// </summary>
        PCRequestHandshake H_MiddleDischargeStart;
        /// <summary>
        /// Group named scaleGroupParam.MiddleDischargeStart, passed to H_MiddleDischargeStart in
        /// the constructor.
        /// </summary>
        Group MiddleDischargeStartGroup;
        /// <summary>
        /// 中间桶排料磅排料开始
        /// </summary>
        public void MiddleDischargeStartRun()
        {
            // Unlike discharge, the MiddleDischargeStart event's result does not gate anything:
            // the handshake starts whenever the handshake object exists.
            try
            {
                if (H_MiddleDischargeStart != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                    if (MiddleDischargeStart != null)
                    {
                        MiddleDischargeStart(scaleGroupParam.ScaleType);
                    }
                    H_MiddleDischargeStart.DeviceAction();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 中间桶排料磅排料完成事件
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        void H_MiddleDischargeStart_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);

                // Raised once the PLC side of the middle-bucket discharge handshake reports done.
                if (MiddleDischargeComplete != null)
                {
                    MiddleDischargeComplete(scaleGroupParam.ScaleType);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }
        #endregion

        #region PC Get Real-time Measurement Data
        /// <summary>
        /// 磅秤动作通知
        /// </summary>
        public delegate bool ScaleActionEventArgs(string ScaleType);
        /// <summary>
        /// 管道投入料计量值
        /// </summary>
        /// <param name="ScaleType"></param>
        public delegate void WeighingEventArgs(string ScaleType, List<WeighingRecordModel> listWeighingRecordModels);
        /// <summary>
        /// 中间料检
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="weighingRecheckRecordModel"></param>
        public delegate void MiddleCheckEventArgs(string ScaleType, WeighingRecheckRecordModel weighingRecheckRecordModel);

        /// <summary>
        /// 投入计量开始
        /// </summary>
        public event ScaleActionEventArgs MeteringStart;
        /// <summary>
        /// 投入计量完成
        /// </summary>
        public event ScaleActionEventArgs MeteringComplete;
        /// <summary>
        /// 排料开始
        /// </summary>
        public event ScaleActionEventArgs DischargeStart;
        /// <summary>
        /// 排料完成
        /// </summary>
        public event ScaleActionEventArgs DischargeComplete;
        /// <summary>
        /// 中间桶排料开始
        /// </summary>
        public event ScaleActionEventArgs MiddleDischargeStart;
        /// <summary>
        /// 中间桶排料完成
        /// </summary>
        public event ScaleActionEventArgs MiddleDischargeComplete;
        /// <summary>
        /// 投入计量数据
        /// </summary>
        public event WeighingEventArgs WeighingRecord;
        /// <summary>
        /// 投入计量数据(液体料)
        /// </summary>
        public event WeighingEventArgs BarcodeWeighingRecord;
        /// <summary>
        /// 中间料检
        /// </summary>
        public event MiddleCheckEventArgs MiddleCheckComplete;

        /// <summary>
        /// 实测配管
        /// </summary>
        FatekProtocol FpMeasurement;
        /// <summary>
        /// 实测配管值
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <param name="MeasurementIndex"></param>
        public delegate void MeasurementActionEventArgs(string ScaleType, int MeasurementIndex);
        /// <summary>
        /// 实测配管 开
        /// </summary>
        public event MeasurementActionEventArgs MeasurementONComplete;
        /// <summary>
        /// 实测配管 关
        /// </summary>
        public event MeasurementActionEventArgs MeasurementOFFComplete;

        /// <summary>
        /// Last known state of measurement pipe 1. The setter raises MeasurementON or
        /// MeasurementOFF only on a change, so repeated polls with the same bit raise nothing.
        /// </summary>
        private bool _Measurement_NO_1 = false;
        /// <summary>
        /// 实测配管1称量ON
        /// </summary>
        public bool Measurement_NO_1
        {
            // The event is raised before the field is updated. If a handler throws, the field
            // keeps its old value and the next poll raises the event again.
            set
            {
                if (_Measurement_NO_1 != value)
                {
                    if (value)
                        MeasurementON(1);
                    else
                        MeasurementOFF(1);
                    _Measurement_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 2, with the same change detection as pipe 1.
        /// </summary>
        private bool _Measurement_NO_2 = false;
        /// <summary>
        /// 实测配管2称量ON
        /// </summary>
        public bool Measurement_NO_2
        {
            set
            {
                if (_Measurement_NO_2 != value)
                {
                    if (value)
                        MeasurementON(2);
                    else
                        MeasurementOFF(2);
                    _Measurement_NO_2 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 3, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_3 = false;
        /// <summary>
        /// 实测配管3称量ON
        /// </summary>
        public bool Measurement_NO_3
        {
            set
            {
                if (_Measurement_NO_3 != value)
                {
                    if (value)
                        MeasurementON(3);
                    else
                        MeasurementOFF(3);
                    _Measurement_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 4, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_4 = false;
        /// <summary>
        /// 实测配管4称量ON
        /// </summary>
        public bool Measurement_NO_4
        {
            set
            {
                if (_Measurement_NO_4 != value)
                {
                    if (value)
                        MeasurementON(4);
                    else
                        MeasurementOFF(4);
                    _Measurement_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 5, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_5 = false;
        /// <summary>
        /// 实测配管5称量ON
        /// </summary>
        public bool Measurement_NO_5
        {
            set
            {
                if (_Measurement_NO_5 != value)
                {
                    if (value)
                        MeasurementON(5);
                    else
                        MeasurementOFF(5);
                    _Measurement_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 6, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_6 = false;
        /// <summary>
        /// 实测配管6称量ON
        /// </summary>
        public bool Measurement_NO_6
        {
            set
            {
                if (_Measurement_NO_6 != value)
                {
                    if (value)
                        MeasurementON(6);
                    else
                        MeasurementOFF(6);
                    _Measurement_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 7, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_7 = false;
        /// <summary>
        /// 实测配管7称量ON
        /// </summary>
        public bool Measurement_NO_7
        {
            set
            {
                if (_Measurement_NO_7 != value)
                {
                    if (value)
                        MeasurementON(7);
                    else
                        MeasurementOFF(7);
                    _Measurement_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 8, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_8 = false;
        /// <summary>
        /// 实测配管8称量ON
        /// </summary>
        public bool Measurement_NO_8
        {
            set
            {
                if (_Measurement_NO_8 != value)
                {
                    if (value)
                        MeasurementON(8);
                    else
                        MeasurementOFF(8);
                    _Measurement_NO_8 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 9, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_9 = false;
        /// <summary>
        /// 实测配管9称量ON
        /// </summary>
        public bool Measurement_NO_9
        {
            set
            {
                if (_Measurement_NO_9 != value)
                {
                    if (value)
                        MeasurementON(9);
                    else
                        MeasurementOFF(9);
                    _Measurement_NO_9 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 10, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_10 = false;
        /// <summary>
        /// 实测配管10称量ON
        /// </summary>
        public bool Measurement_NO_10
        {
            set
            {
                if (_Measurement_NO_10 != value)
                {
                    if (value)
                        MeasurementON(10);
                    else
                        MeasurementOFF(10);
                    _Measurement_NO_10 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 11, with the same change detection.
        /// </summary>
        private bool _Measurement_NO_11 = false;
        /// <summary>
        /// 实测配管11称量ON
        /// </summary>
        public bool Measurement_NO_11
        {
            set
            {
                if (_Measurement_NO_11 != value)
                {
                    if (value)
                        MeasurementON(11);
                    else
                        MeasurementOFF(11);
                    _Measurement_NO_11 = value;
                }
            }
        }

        /// <summary>
        /// Pipe 12, with the same change detection, and the highest index
        /// FpMeasurement_ReadSeriesDataComplete maps.
        /// </summary>
        private bool _Measurement_NO_12 = false;
        /// <summary>
        /// 实测配管12称量ON
        /// </summary>
        public bool Measurement_NO_12
        {
            set
            {
                if (_Measurement_NO_12 != value)
                {
                    if (value)
                        MeasurementON(12);
                    else
                        MeasurementOFF(12);
                    _Measurement_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// 实测计量值
        /// </summary>
        public void GetRealTimeMeasurement()
        {
            // Starts a background loop that reads the Measurement device's bits once a second. The
            // loop has no exit condition, and each call to this method starts one more loop.
            try
            {
                // The device is looked up once, before the loop. A missing group throws here and
                // is logged. A missing device leaves the variable null, so the first read inside
                // the task throws and that task ends.
                Device RealTimeMeasurement = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.Measurement).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == "Measurement").FirstOrDefault();
                //实时值显示
                Task task = new Task(() =>
                {
                    while (true)
                    {
                        //计量磅投料实时值
                        FpMeasurement.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.BitContinueRead, RealTimeMeasurement.IO_Address, RealTimeMeasurement.Length);

                        // The loop does not check for replies. Reads are issued about one second
                        // apart, and results arrive in FpMeasurement_ReadSeriesDataComplete.
                        Thread.Sleep(1000);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 订阅投入配管实测计量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpMeasurement_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Applies a reply only when it has exactly as many entries as the
                // MeasurementConduitNo group has devices, so partial replies are ignored.
                Group MeasurementConduitNo = deviceService.listGroups.Where(n => n.Name == scaleGroupParam.MeasurementConduitNo).FirstOrDefault();
                if (pointValue.Count == MeasurementConduitNo.listDevices.Count)
                {
                    foreach (var key in pointValue.Keys)
                    {
                        foreach (var device in MeasurementConduitNo.listDevices)
                        {
                            if (key == device.IO_Address)
                            {
                                // Titles "01" to "12" select the pipe. A value of exactly "1"
                                // means ON and anything else means OFF; other Titles are ignored.
                                switch (device.Title)
                                {
                                    case "01":
                                        Measurement_NO_1 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "02":
                                        Measurement_NO_2 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "03":
                                        Measurement_NO_3 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "04":
                                        Measurement_NO_4 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "05":
                                        Measurement_NO_5 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "06":
                                        Measurement_NO_6 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "07":
                                        Measurement_NO_7 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "08":
                                        Measurement_NO_8 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "09":
                                        Measurement_NO_9 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "10":
                                        Measurement_NO_10 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "11":
                                        Measurement_NO_11 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                    case "12":
                                        Measurement_NO_12 = pointValue[key].ToString() == "1" ? true : false;
                                        break;
                                }
                                // Stops at the first device whose address matches the key.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// 管道投入料计量值读取
        /// </summary>
        FatekProtocol FpConduitWeighingValue;

        /// <summary>
        /// 管道投入料计量值
        /// </summary>
        public void GetConduitWeighingValue()
        {
            // Reads one value for the record at the head of listWeighingRecordModels. The device
            // is found in the ConduitNo group by MeasurementIndex formatted as two digits, for
            // example 7 as "07".
            try
            {
                if (listWeighingRecordModels.Count > 0)
                {
                    // Cleared only on the path where a read may be sent.
                    isConduitWeighing = false;
                    Device device = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.ConduitNo).ToList().
                    FirstOrDefault().listDevices.
                    Where(t => t.Title == listWeighingRecordModels.Peek().MeasurementIndex.ToString("00")).FirstOrDefault();
                    if (device != null)
                    {
                        FpConduitWeighingValue.ReadSeriesData(deviceService.IP, deviceService.Port, deviceService.StationNo, CommandCode.SeriesRead, device.IO_Address, 1);
                    }
                    else
                    {
                        // With no matching device, the flag is set so the wait ends at once, and
                        // the record stays queued.
                        isConduitWeighing = true;
                    }
                }
                else
                {
                    // With an empty queue there is nothing to read, so the wait ends immediately
                    // and no retry follows.
                    isConduitWeighing = true;
                }
                //等待写入结果
                Task task = new Task(() =>
                {
                    for (int i = 0; i * 100 < 10000; i++)
                    {
                        //写入成功
                        if (isConduitWeighing)
                        {
                            return;
                        }

                        Thread.Sleep(100);
                    }
                });
                task.Start();
                task.Wait();
                task.Dispose();

                // A timeout reads again for whichever record is then at the head of the queue.
                if (!isConduitWeighing)
                {
                    using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += (send, args) =>
                        {
                            GetConduitWeighingValue();
                        }; backgroundWorker.RunWorkerCompleted += (send, args) =>
                        {
                            backgroundWorker.Dispose();
                        };
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }

        /// <summary>
        /// Set by FpConduitWeighingValue_ReadSeriesDataComplete, or directly when there is nothing
        /// to read.
        /// </summary>
        bool isConduitWeighing = true;

        /// <summary>
        /// 订阅投入料计量值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpConduitWeighingValue_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Releases GetConduitWeighingValue's poll.
                isConduitWeighing = true;
                // An empty reply ends the wait but leaves the record queued.
                if (pointValue.Keys.Count > 0)
                {
                    if (listWeighingRecordModels.Count > 0)
                    {
                        // The reply is paired with the record at the head of the queue. That is
                        // the record the read was issued for, as long as nothing else dequeues in
                        // between.
                        WeighingRecordModel weighingRecordModel = listWeighingRecordModels.Dequeue();
                        // Uses the same hundredths scaling as the upload (250 becomes 2.50), but
                        // here zero is kept. A parse failure is logged by the catch after the
                        // record has already been dequeued.
                        weighingRecordModel.WeighingValue = decimal.Parse(Function.GetIns().Convert16To10(
                                                            pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / 100;
                        if (BarcodeWeighingRecord != null)
                        {
                            // Raised as BarcodeWeighingRecord with a one-item list. WeighingRecord
                            // is not raised here.
                            BarcodeWeighingRecord(scaleGroupParam.ScaleType, new List<WeighingRecordModel> { weighingRecordModel });
                        }
                        arrLog = new ArrayList();
                        arrLog.Add("管道获取值:" + (decimal.Parse(Function.GetIns().Convert16To10(
                                                            pointValue[pointValue.Keys.FirstOrDefault()]).ToString()) / 100));
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.顺控程序, scaleGroupParam.ScaleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }
        #endregion
        #region Other
        /// <summary>
        /// 实测配管称量ON
        /// </summary>
        private void MeasurementON(int MeasurementIndex)
        {
            // Passes a pipe's change to ON, with its 1-based index, to MeasurementONComplete
            // subscribers.
            if (MeasurementONComplete != null)
            {
                MeasurementONComplete(scaleGroupParam.ScaleType, MeasurementIndex);
            }
        }

        /// <summary>
        /// 实测配管称量OFF
        /// </summary>
        private void MeasurementOFF(int MeasurementIndex)
        {
            // Passes a pipe's change to OFF, with its 1-based index, to MeasurementOFFComplete
            // subscribers.
            if (MeasurementOFFComplete != null)
            {
                MeasurementOFFComplete(scaleGroupParam.ScaleType, MeasurementIndex);
            }
        }

        /// <summary>
        /// Twelve labels, "NO.01" to "NO.12", filled by InitFunction. The array length sets how
        /// many placeholder details are built.
        /// </summary>
        string[] strConduitNo = new String[12];
        /// <summary>
        /// Fallback details that DownloadFormula sends when no section is waiting for download.
        /// </summary>
        List<FormulaDetail> listEmptyFormulaDetails = new List<FormulaDetail>();
        private void InitFunction()
        {
            try
            {
                // Cleared first so that calling InitFunction again does not double the list.
                listEmptyFormulaDetails.Clear();
                for (int i = 0; i < strConduitNo.Length; i++)
                {
                    strConduitNo[i] = "NO." + (i + 1).ToString("00");
                    var formulaDetail = new FormulaDetail();
                    formulaDetail.ConduitNo = "NO." + (i + 1).ToString("00");
                    formulaDetail.ConduitNoSort = i + 1;
                    // Index 0 gives ConduitNo "NO.01", ConduitNoSort 1 and Sequence 0, so ordering
                    // by Sequence lists pipes 1 to 12 in order.
                    formulaDetail.Sequence = i;
                    listEmptyFormulaDetails.Add(formulaDetail);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常内容);
            }
        }
        #endregion
        /// <summary>
        /// Only loads the XAML. It leaves scaleGroupParam, deviceService and every protocol and
        /// handshake object null.
        /// </summary>
        public AutomaticStation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds and wires every protocol and handshake object that the handlers above rely on.
        /// </summary>
        public AutomaticStation(ScaleGroupParam scaleGroupParam, DeviceService.Device.DeviceService deviceService, WorkOrder CurrentWorkOrder)
        {
            InitializeComponent();
            this.scaleGroupParam = scaleGroupParam;
            this.deviceService = deviceService;
            this.CurrentWorkOrder = CurrentWorkOrder;
            // Fills the placeholder formula details before any download can need them.
            InitFunction();

            #region 配方下载
            //PC 启动写入配方 交握信号 ON
            H_DownLoadFormula = new PLCRepuestHandshake(scaleGroupParam.ScaleType);
            // StartName and RequestName are both ScaleType plus "-DownLoadFormula", for example
            // "1-DownLoadFormula" when ScaleType is "1".
            H_DownLoadFormula.StartName = scaleGroupParam.ScaleType + "-" + "DownLoadFormula";
            H_DownLoadFormula.RequestName = scaleGroupParam.ScaleType + "-" + "DownLoadFormula";
            H_DownLoadFormula.DeviceActionComplete += DownLoadFormula_DeviceActionComplete;
            H_DownLoadFormula.RequestActionComplete += DownLoadFormula_RequestActionComplete;
            FpDownloadON = new FatekProtocol();
            FpDownloadON.WriteSeriesDataComplete += FpDownloadON_WriteSeriesDataComplete;
            FpDownloadOFF = new FatekProtocol();
            FpDownloadOFF.WriteSeriesDataComplete += FpDownloadOFF_WriteSeriesDataComplete;

            FpDownloadConduitNo = new FatekProtocol();
            // All nine field objects share one completion handler, which tells them apart by the
            // returned address, not by sender.
            FpDownloadConduitNo.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadSetValue = new FatekProtocol();
            FpDownloadSetValue.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadSpeed1 = new FatekProtocol();
            FpDownloadSpeed1.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadDrop = new FatekProtocol();
            FpDownloadDrop.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadStopValue = new FatekProtocol();
            FpDownloadStopValue.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadOverproofUp = new FatekProtocol();
            FpDownloadOverproofUp.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadOverproofDown = new FatekProtocol();
            FpDownloadOverproofDown.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadAreaNo = new FatekProtocol();
            FpDownloadAreaNo.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            FpDownloadBarrelNo = new FatekProtocol();
            FpDownloadBarrelNo.WriteSeriesDataComplete += FpDownload_WriteSeriesDataComplete;
            #endregion

            #region 数据上传
            // Replaces the list created at the field. DownloadFormula clears it again before each
            // use.
            listFormula = new List<FormulaSetComplete>();
            // ON 数据上传
            H_UploadWeighing = new PLCRepuestHandshake(scaleGroupParam.ScaleType);
            H_UploadWeighing.StartName = scaleGroupParam.ScaleType + "-" + "UploadWeighing";
            H_UploadWeighing.RequestName = scaleGroupParam.ScaleType + "-" + "UploadWeighing";
            H_UploadWeighing.DeviceActionComplete += UploadWeighing_DeviceActionComplete;
            H_UploadWeighing.RequestActionComplete += UploadWeighing_RequestActionComplete;
            FpUpLoadON = new FatekProtocol();
            FpUpLoadON.WriteSeriesDataComplete += FpUpLoadON_WriteSeriesDataComplete;
            FpUpLoad = new FatekProtocol();
            FpUpLoad.ReadSeriesDataComplete += FpUpLoad_ReadSeriesDataComplete;
            FpUpLoadOFF = new FatekProtocol();
            FpUpLoadOFF.WriteSeriesDataComplete += FpUpLoadOFF_WriteSeriesDataComplete;
            #endregion

            #region 计量磅开始通知
            FpMeteringFlag = new FatekProtocol();
            FpMeteringFlag.WriteSeriesDataComplete += FpMeteringFlag_WriteSeriesDataComplete;
            // FirstOrDefault yields null when no group has that name, and that null is passed on
            // to the handshake as it is.
            MeteringStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.MeteringStart).FirstOrDefault();
            H_MeteringStart = new PCRequestHandshake(MeteringStartGroup, this.scaleGroupParam.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MeteringStart.DeviceActionComplete += H_MeteringStart_DeviceActionComplete;
            #endregion

            #region 排料开始通知
            FpDischargeFlag = new FatekProtocol();
            FpDischargeFlag.WriteSeriesDataComplete += FpDischargeFlag_WriteSeriesDataComplete;
            DischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.DischargeStart).FirstOrDefault();
            H_DischargeStart = new PCRequestHandshake(DischargeStartGroup, this.scaleGroupParam.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_DischargeStart.DeviceActionComplete += H_DischargeStart_DeviceActionComplete;
            #endregion

            #region 中间料检
            // A missing MiddleCheck group throws on listDevices, and the exception leaves the
            // constructor.
            Group MiddleCheck = deviceService.listGroups.Where(g => g.Name == scaleGroupParam.MiddleCheck).FirstOrDefault();
            foreach (var v in MiddleCheck.listDevices)
            {
                // Copies each device's address, length, type, decimals, step and Title, so
                // MdrCheck can read it and MdrCheck_DeviceActionComplete can switch on Title.
                listCheckValue.Add(new MoreDeviceValue
                {
                    DataType = v.DataType,
                    DecimalDigit = v.DecimalDigit,
                    IO_Address = v.IO_Address,
                    IsComplete = false,
                    Length = v.Length,
                    Step = v.Step,
                    Title = v.Title
                });
            }
            

            // Each read result is delivered to MdrCheck_DeviceActionComplete.
            MdrCheck = new MoreDeviceRead(listCheckValue, deviceService.IP, deviceService.Port, deviceService.StationNo);
            MdrCheck.DeviceActionComplete += MdrCheck_DeviceActionComplete;
            #endregion

            #region 中间桶排料开始
            MiddleDischargeStartGroup = deviceService.listGroups.Where(g => g.Name == this.scaleGroupParam.MiddleDischargeStart).FirstOrDefault();
            H_MiddleDischargeStart = new PCRequestHandshake(MiddleDischargeStartGroup, this.scaleGroupParam.ScaleType, deviceService.IP, deviceService.Port, deviceService.StationNo);
            H_MiddleDischargeStart.DeviceActionComplete += H_MiddleDischargeStart_DeviceActionComplete;
            #endregion

            #region 实时计量值
            // Completions of the one-second measurement loop go to
            // FpMeasurement_ReadSeriesDataComplete.
            FpMeasurement = new FatekProtocol();
            FpMeasurement.ReadSeriesDataComplete += FpMeasurement_ReadSeriesDataComplete;
            #endregion

            #region 投入管道计量值
            // Completions of single pipe reads go to
            // FpConduitWeighingValue_ReadSeriesDataComplete.
            FpConduitWeighingValue = new FatekProtocol();
            FpConduitWeighingValue.ReadSeriesDataComplete += FpConduitWeighingValue_ReadSeriesDataComplete;
            #endregion
        }
        /// <summary>
        /// Sets eight wait flags true, so a running poll returns without a retry, then disposes the
        /// five handshake objects. isConduitWeighing is not among the flags it sets.
        /// </summary>
        public void Dispose()
        {
            isDownload = true;
            isDownloadOFF = true;
            isDischargeFlag = true;
            isDownloadON = true;
            isMeteringFlag = true;
            isUpLoadOFF = true;
            isUpLoadON = true;
            isWeighingComplete = true;

            H_DischargeStart.Dispose();
            H_DownLoadFormula.Dispose();
            H_MeteringStart.Dispose();
            H_MiddleDischargeStart.Dispose();
            H_UploadWeighing.Dispose();
        }
    }
}
