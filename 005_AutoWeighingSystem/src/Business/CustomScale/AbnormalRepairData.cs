/*
 * Saves a group of PLC addresses to INI files and later writes the saved values back, one address
 * at a time. The constructor picks the "Scale01" device service and its "AbnormalRepair" group,
 * whose devices each carry a Step number, an IO_Address, a Length and a Title. Read(step) and
 * Write(step) send one request through a FatekProtocol instance, then block up to 10 seconds
 * polling a flag that the matching completion handler sets. If no reply arrives they retry on a
 * background worker. Each completion handler moves on to Step + 1 until Step reaches the group's
 * device count, then raises SaveComplete or RepairComplete; status text and progress go to
 * SystemClass.RealTimeValue.AbnormalRepairNotify.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.Device;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Business.CustomScale
{
    /// <summary>
    /// There is no queue: the step chain continues inside the completion handlers, which call Read
    /// or Write for the next step directly, so two chains started on one instance would share the
    /// same isRead or isWrite flag.
    /// </summary>
    public class AbnormalRepairData
    {
        /// <summary>
        /// 操作中止
        /// </summary>
        public bool cancel = false;

        /// <summary>
        /// Number of devices in the group. It is both the progress maximum and the step at which a
        /// chain stops, so a chain reaches its completion event only if the last device has Step
        /// equal to this count.
        /// </summary>
        private int DeviceCount = 0;

        public AbnormalRepairData()
        {
            try
            {
                // FirstOrDefault yields null when no service named Scale01 exists. The next line
                // then throws, the catch below logs it, and the group, count and protocol objects
                // stay unset.
                this.deviceService = LoadDeviceXml.listDeviceServices_1.Where(N => N.Name == "Scale01").FirstOrDefault();

                this.GroupAbnormalRepair = this.deviceService.listGroups.Where(n => n.Name == "AbnormalRepair").FirstOrDefault();
                DeviceCount = GroupAbnormalRepair.listDevices.Count;

                // Separate protocol objects for reading and writing, so each one carries only its
                // own completion handler.
                this.FpRead = new FatekProtocol();
                this.FpRead.ReadSeriesDataComplete += new PLCRespondHandler(this.FpRead_ReadSeriesDataComplete);

                this.FpWrite = new FatekProtocol();
                this.FpWrite.WriteSeriesDataComplete += new PLCRespondHandler(this.FpWrite_WriteSeriesDataComplete);

                // The progress range is 0..DeviceCount, and Read and Write set ProgressValue to
                // the step number they are working on.
                SystemClass.RealTimeValue.AbnormalRepairNotify.MinProgressNum = 0;
                SystemClass.RealTimeValue.AbnormalRepairNotify.MaxProgressNum = DeviceCount;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 浏览地址
        /// </summary>
        public void Read(int CC)
        {
            try
            {
                if (cancel)
                {
                    SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "取消保存数据......";
                    return;
                }
                SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "正在保存数据......";
                SystemClass.RealTimeValue.AbnormalRepairNotify.ProgressValue = CC;

                // Steps are looked up by value, not by list position. A step with no device ends
                // the chain by setting isRead and returning, and neither SaveComplete nor a status
                // message follows.
                Device device = this.GroupAbnormalRepair.listDevices.Where(t => t.Step == CC).FirstOrDefault();

                if (device != null)
                {
                    // Cleared before the request so the wait loop below only ends on a reply to
                    // this request, or on the handler being called again.
                    isRead = false;

                    // The address length selects the command: addresses longer than five
                    // characters are read with Read_D29, shorter ones with Read_Mode01_Int16. Each
                    // request asks for device.Length items starting at IO_Address.
                    if (device.IO_Address.Length > 5)
                    {
                        this.FpRead.ReadSeriesData(
                        this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo,
                        CommandCode.Read_D29,
                        device.IO_Address,
                        device.Length);
                    }
                    else
                    {
                        this.FpRead.ReadSeriesData(
                        this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo,
                        CommandCode.Read_Mode01_Int16,
                        device.IO_Address,
                        device.Length);
                    }


                    //阻塞当前线程10秒，等待返回报文
                    using (Task task = new Task(() =>
                    {
                        // Polls isRead every 100 ms for at most 100 rounds, about 10 seconds.
                        // task.Wait blocks the calling thread for that whole time unless the reply
                        // arrives first.
                        int i = 0;
                        while ((i * 100) < (10 * 1000))
                        {
                            if (isRead)
                            {
                                return;
                            }
                            Thread.Sleep(100);
                            i++;
                        }
                    }))
                    {
                        task.Start();
                        task.Wait();
                    }


                    //如果没有读取成功，重新读取
                    if (!isRead)
                    {
                        // With no reply within the wait, the same step is started again on a
                        // BackgroundWorker thread and this call returns. Retries repeat with no
                        // limit until a reply arrives or cancel is set.
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += (send, args) =>
                            {
                                Read(CC);
                            };

                            RunWorkerCompletedEventHandler bwCompleted = (send, args) =>
                            {
                                bw.Dispose();
                            };

                            bw.RunWorkerCompleted += bwCompleted;

                            bw.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    isRead = true;

                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 浏览地址完成
        /// </summary>
        private void FpRead_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Set first, so the polling loop in Read ends even when the reply turns out empty
                // or matches no device.
                isRead = true;

                if (pointValue.Count > 0)
                {
                    // The reply is matched to its device by the first key of the returned
                    // dictionary, which must equal a device's IO_Address. No match ends the save
                    // with the failure message and no further step.
                    Device device = this.GroupAbnormalRepair.listDevices.Where(t => t.IO_Address == pointValue.Keys.FirstOrDefault()).FirstOrDefault();

                    if (device != null)
                    {
                        // AbnormalRepair.ini keeps the values concatenated in dictionary order
                        // under section Title and key IO_Address. Write reads this same entry back
                        // and slices it into items.
                        INIHelper.Write(device.Title, device.IO_Address, string.Join("", pointValue.Values), AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepair.ini");

                        // Joining the pairs themselves stores each KeyValuePair's text, "[key,
                        // value]", so this file keeps the addresses alongside the values.
                        INIHelper.Write(device.Title, device.IO_Address, string.Join("", pointValue), AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepairAddr.ini");

                        // Example: with DeviceCount 5, a reply for Step 3 pauses 300 ms and reads
                        // Step 4. A reply for Step 5 sets the done message and raises SaveComplete
                        // with a null argument.
                        if (device.Step < DeviceCount)
                        {
                            Thread.Sleep(300);
                            this.Read(device.Step + 1);
                        }
                        else
                        {
                            SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "保存完成";
                            if (this.SaveComplete != null)
                            {
                                this.SaveComplete(null);
                            }
                        }
                    }
                    else
                    {
                        SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "保存失败";

                    }
                }
                else
                {
                    SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "保存失败";
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入地址
        /// </summary>
        public void Write(int CC)
        {
            try
            {
                if (cancel)
                {
                    SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "取消恢复数据......";
                    return;
                }

                SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "正在恢复数据......";
                SystemClass.RealTimeValue.AbnormalRepairNotify.ProgressValue = CC;

                Device device = this.GroupAbnormalRepair.listDevices.Where(t => t.Step == CC).FirstOrDefault();
                if (device != null)
                {
                    isWrite = false;

                    // Reads the string saved by the read completion handler. A missing entry
                    // becomes an empty string, which the padding below turns into all '0'
                    // characters.
                    string data = INIHelper.Read(device.Title, device.IO_Address, AppDomain.CurrentDomain.BaseDirectory + "AbnormalRepair.ini");
                    string stringParam = (data == null) ? "" : data;
                    if (device.IO_Address.Length <= 5)
                    {
                        // Short addresses take one character per item: the text is cut or
                        // right-padded with '0' to device.Length characters. Example: Length 3 and
                        // stored "1" give "100", which becomes the items "1", "0", "0".
                        string tempParam = ((stringParam.Length > device.Length) ? stringParam.Substring(0, device.Length)
                                                        : stringParam.PadRight(device.Length, '0'));
                        // \w matches only letters, digits and underscore, so any other character
                        // in the stored text is skipped and fewer than Length items can be sent.
                        Match[] values = Regex.Matches(tempParam, @"\w{" + 1 + "}").Cast<Match>().ToArray();
                        this.FpWrite.WriteSeriesData(
                            this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo,
                            CommandCode.Write_Mode01_UInt16,
                            device.IO_Address,
                            values.Select(itemValue => (itemValue.Value.ToString())).ToArray());

                    }
                    else
                    {
                        // Long addresses take four characters per item: Length 2 and stored "00FF"
                        // pad to "00FF0000", which splits into "00FF" and "0000" for Write_D26. A
                        // character outside \w shifts or drops a group.
                        string tempParam = ((stringParam.Length > device.Length * 4) ? stringParam.Substring(0, device.Length * 4)
                                                   : stringParam.PadRight(device.Length * 4, '0'));
                        Match[] itemValues = Regex.Matches(tempParam, @"\w{" + 4 + "}").Cast<Match>().ToArray();
                        this.FpWrite.WriteSeriesData(
                            this.deviceService.IP, this.deviceService.Port, this.deviceService.StationNo,
                            CommandCode.Write_D26,
                            device.IO_Address,
                            itemValues.Select(itemValue => (itemValue.Value.ToString())).ToArray());
                    }

                    //阻塞当前线程10秒，等待返回报文
                    using (Task task = new Task(() =>
                    {
                        // The same 10-second, 100 ms poll as in Read, here waiting on isWrite.
                        int i = 0;
                        while ((i * 100) < (10 * 1000))
                        {
                            if (isWrite)
                            {
                                return;
                            }
                            Thread.Sleep(100);
                            i++;
                        }
                    }))
                    {
                        task.Start();
                        task.Wait();
                    }


                    //如果没有写入成功，重新写入
                    if (!isWrite)
                    {
                        // An unanswered write is retried for the same step on a background thread,
                        // again with no retry limit.
                        using (BackgroundWorker bw = new BackgroundWorker())
                        {
                            bw.DoWork += (send, args) =>
                            {
                                Write(CC);
                            };

                            RunWorkerCompletedEventHandler bwCompleted = (send, args) =>
                            {
                                bw.Dispose();
                            };

                            bw.RunWorkerCompleted += bwCompleted;

                            bw.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    isWrite = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 写入地址完成
        /// </summary>
        private void FpWrite_WriteSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Set before any check, so the wait loop in Write ends even on an empty or
                // unmatched reply.
                isWrite = true;

                if (pointValue.Count > 0)
                {
                    // Only the reply's first address identifies the step. The chain then continues
                    // as in the read handler and raises RepairComplete with null after the step
                    // equal to DeviceCount.
                    Device device = this.GroupAbnormalRepair.listDevices.Where(t => t.IO_Address == pointValue.Keys.FirstOrDefault()).FirstOrDefault();

                    if (device != null)
                    {
                        if (device.Step < DeviceCount)
                        {
                            Thread.Sleep(300);
                            this.Write(device.Step + 1);
                        }
                        else
                        {
                            SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "恢复成功";
                            if (this.RepairComplete != null)
                            {
                                this.RepairComplete(null);
                            }
                        }
                    }
                    else
                    {
                        SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "恢复失败";
                    }
                }
                else
                {
                    SystemClass.RealTimeValue.AbnormalRepairNotify.ARMassage = "恢复失败";
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Supplies the IP, Port and StationNo used for every read and write request.
        /// </summary>
        private DeviceService.Device.DeviceService deviceService;

        /// <summary>
        /// The group whose devices define the steps, their addresses, lengths and INI sections.
        /// </summary>
        private Group GroupAbnormalRepair;

        private FatekProtocol FpRead;

        private FatekProtocol FpWrite;

        /// <summary>
        /// Shared between the waiting task in Read or Write and the completion handlers. Read and
        /// Write clear them before each request, and a handler or a missing step sets them true.
        /// </summary>
        private bool isRead = false;
        private bool isWrite = false;

        /// <summary>
        /// Both events are raised with a null argument, and only after the last step completes.
        /// Cancel and failure raise neither.
        /// </summary>
        public event Action<string> RepairComplete;

        public event Action<string> SaveComplete;
    }
}
