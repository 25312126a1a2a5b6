/*
 * Links a packing scale's PLC with the packing database, a label printer and an LED board. On load
 * it creates one FatekProtocol object per read or write step and wires each one's completion
 * event. It then polls the handshake bits and the scale weight once a second on a background task.
 * Each poll result drives four similar handshakes through int state fields: weight upload,
 * odd-weight upload, label reprint and work-order completion. The upload handshakes store the
 * weight in the database, print a label and write batch counters back to the PLC, and completion
 * loads the next work order. Public methods let other callers push the mixer schedule and packing
 * work order into PLC registers and refresh the LED board, which is written one row per
 * acknowledged write.
 */
using AutoScale.BLL.AWS;
using DeviceService;
using LEDDeviceService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Configuration;
using System.Text;
using System.ComponentModel;
using System.Threading.Tasks;
using Model;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucPackingScale.xaml 的交互逻辑
    /// </summary>
    public partial class ucPackingScale : UserControl
    {
        /// <summary>
        /// Label printer helper. PrintPackingLabel passes it the shared _pm model, so it always
        /// prints whatever AddPackingList last filled in.
        /// </summary>
        private ReportPrintHelper rph;

        /// <summary>
        /// Only builds the XAML tree and the printer helper. The PLC and LED objects are created
        /// later in UserControl_Loaded.
        /// </summary>
        public ucPackingScale()
        {
            InitializeComponent();
            rph = new ReportPrintHelper();
        }

        /// <summary>
        /// Each handshake step has its own protocol object, so each object's completion event
        /// reaches exactly one handler and the handler knows which step answered. fpWriteWO gets no
        /// completion handler, so nothing checks the result of register writes sent through it.
        /// fpMonitor is the only object polled in the loop.
        /// </summary>
        FatekProtocolYH fpMonitor, fpReadWorkOrderCompleteStatus, fpWritePackingData, fpWritePackingData2, fpWritePackingOddData, fpWritePackingOddData2, fpWriteReprint, fpWriteReprint2, fpWritePackingComplete, fpWritePackingComplete2, fpWriteWO;
        #region 包装数据确认交握
        /// <summary>
        /// 包装数据确认交握
        /// 
        /// 0 - 无包装数据确认指令
        /// 1 - 已收到包装数据确认指令
        /// 2 - 已发送包装数据确认交握指令
        /// 3 - 已发送包装数据确认交握结束指令
        /// </summary>
        int PackingDataUpload = 0;

        /// <summary>
        /// Hold the latest Start and Request bits from the poll. The state field above can be 1 or
        /// 3, which means a write is still waiting for its reply. Neither poll branch fires in
        /// those states, because the branches test only for 0 and 2. This keeps a one-second poll
        /// from sending the same step twice.
        /// </summary>
        bool PackingDataUpload1 = false, PackingDataUpload2 = false;

        /// <summary>
        /// Work-order details shared by AddPackingList, UpdatePackingWorkOrder and the batch
        /// writes. Both of those methods run on BackgroundWorker threads and overwrite these fields
        /// without locking.
        /// </summary>
        string _Batch = string.Empty, _SettingBatch = string.Empty, _FormulaNo = string.Empty, _PlanWT = string.Empty, _AchieveWT = string.Empty,  _Barcode = string.Empty;
        /// <summary>
        /// A single label model is reused for every print. A reprint sends the same object again,
        /// so it repeats the last label that AddPackingList filled.
        /// </summary>
        PrintModel _pm = new PrintModel();
        #endregion
        #region 包装尾数数据确认交握
        /// <summary>
        /// 包装尾数数据确认交握
        /// 
        /// 0 - 无包装尾数数据确认指令
        /// 1 - 已收到包装尾数数据确认指令
        /// 2 - 已发送包装尾数数据确认交握指令
        /// 3 - 已发送包装尾数数据确认交握结束指令
        /// </summary>
        int PackingOddDataUpload = 0;

        /// <summary>
        /// Start and Request bits for the odd-weight handshake. They are read and used the same way
        /// as the pair for the full-weight upload.
        /// </summary>
        bool PackingOddDataUpload1 = false, PackingOddDataUpload2 = false;
        #endregion
        #region 小标签补打
        /// <summary>
        /// 小标签补打
        /// 
        /// 0 - 无小标签补打指令
        /// 1 - 已收到小标签补打指令
        /// 2 - 已发送小标签补打交握指令
        /// 3 - 已发送小标签补打交握结束指令
        /// </summary>
        int PackingReprint = 0;

        /// <summary>
        /// Start and Request bits for the reprint handshake. The reprint state advances only while
        /// both of these bits match the expected pattern.
        /// </summary>
        bool PackingReprint1 = false, PackingReprint2 = false;
        #endregion
        #region 工单完工
        /// <summary>
        /// 工单完工
        /// 
        /// 0 - 无工单完工指令
        /// 1 - 已收到工单完工请求
        /// 2 - 已发送工单结束交握指令
        /// 3 - 已发送工单结束交握结束指令
        /// </summary>
        int PackingComplete = 0;

        /// <summary>
        /// Start and Request bits for the work-order completion handshake.
        /// </summary>
        bool PackingComplete1 = false, PackingComplete2 = false;
        #endregion

        /// <summary>
        /// Key for inserting weighings and for the completion check. It is first filled from the
        /// PLC's work-order registers after load, then replaced by UpdatePackingWorkOrder.
        /// </summary>
        string WorkOrderNo = string.Empty;
        /// <summary>
        /// PackingWeight drops to 0 when a poll reply lacks the weight register. tempPackingWeight
        /// keeps the last value actually read, and the uploads use that value, so one bad poll does
        /// not upload a zero.
        /// </summary>
        decimal PackingWeight = 0, tempPackingWeight = 0;
        /// <summary>
        /// Address of the weight register, stored by each poll so the upload log can show where the
        /// weight came from.
        /// </summary>
        string IO_Address = string.Empty;
        /// <summary>
        /// The polling loop keeps running while this is true. ReadMonitorPoints sets it before
        /// starting the loop.
        /// </summary>
        bool isReading = true;

        B_PackingScale bp = new B_PackingScale();
        /// <summary>
        /// Device configuration entry that supplies the IP, port, station number and every group
        /// and device address used below. If no entry has this name, ds is null, and each later
        /// lookup throws inside its method's try block, where it is logged.
        /// </summary>
        Business.Common.SystemClass.DeviceService ds = Business.Common.SystemClass.LoadDeviceXml.listDeviceServices.Where(g => g.Name == "DSPackingScale").FirstOrDefault();

        /// <summary>
        /// Setup order matters: every completion handler is subscribed before the first read is
        /// sent, so no reply arrives at an object with no listener. ReadMonitorPoints is called
        /// last, after the address list is built.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // LED protocol used by UpdateLEDboard. Its completion handler sends rows 2 to 5 in
                // turn.
                lp = new LEDProtocol();
                lp.WriteDataComplete += new LEDDeviceService.NetWork.ReceiveEvent.PLCRespondHandler(lp_WriteDataComplete);

                fpReadWorkOrderCompleteStatus = new FatekProtocol();
                fpReadWorkOrderCompleteStatus.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpReadWorkOrderCompleteStatus_ReadMixedDataComplete);
                fpReadWorkOrderCompleteStatus.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpReadWorkOrderCompleteStatus_ReadSeriesDataComplete);

                fpWritePackingData = new FatekProtocol();
                fpWritePackingData.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingData_WriteMixedDataComplete);

                fpWritePackingData2 = new FatekProtocol();
                fpWritePackingData2.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingData2_WriteMixedDataComplete);

                fpWritePackingOddData = new FatekProtocol();
                fpWritePackingOddData.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingOddData_WriteMixedDataComplete);

                fpWritePackingOddData2 = new FatekProtocol();
                fpWritePackingOddData2.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingOddData2_WriteMixedDataComplete);

                fpWriteReprint = new FatekProtocol();
                fpWriteReprint.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWriteReprint_WriteMixedDataComplete);

                fpWriteReprint2 = new FatekProtocol();
                fpWriteReprint2.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWriteReprint2_WriteMixedDataComplete);

                fpWritePackingComplete = new FatekProtocol();
                fpWritePackingComplete.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingComplete_WriteMixedDataComplete);

                fpWritePackingComplete2 = new FatekProtocol();
                fpWritePackingComplete2.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWritePackingComplete2_WriteMixedDataComplete);

                // Shared by WriteWO and by the JE flag writes, all of which are sent without
                // waiting for a reply.
                fpWriteWO = new FatekProtocol();

                fpMonitor = new FatekProtocol();
                fpMonitor.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpMonitor_ReadMixedDataComplete);
                // The monitor handler looks values up by address, not by position, so the order of
                // this list does not affect decoding. It only decides which points go into the one
                // polled read request.
                List<string> strArr = new List<string>();
                Business.Common.SystemClass.Group g;
                // If a group or a device title is missing, FirstOrDefault returns null and the
                // property access throws. The catch below then logs the error and polling never
                // starts.
                g = ds.listGroups.Where(d => d.Name == "PackingDataUpload").FirstOrDefault();
                strArr.Add(g.listDevices.Where(p => p.Title == "Start").FirstOrDefault().IO_Address);
                strArr.Add(g.listDevices.Where(p => p.Title == "Request").FirstOrDefault().IO_Address);

                g = ds.listGroups.Where(d => d.Name == "PackingOddDataUpload").FirstOrDefault();
                strArr.Add(g.listDevices.Where(p => p.Title == "Start").FirstOrDefault().IO_Address);
                strArr.Add(g.listDevices.Where(p => p.Title == "Request").FirstOrDefault().IO_Address);

                g = ds.listGroups.Where(d => d.Name == "PackingReprint").FirstOrDefault();
                strArr.Add(g.listDevices.Where(p => p.Title == "Start").FirstOrDefault().IO_Address);
                strArr.Add(g.listDevices.Where(p => p.Title == "Request").FirstOrDefault().IO_Address);

                g = ds.listGroups.Where(d => d.Name == "PackingComplete").FirstOrDefault();
                strArr.Add(g.listDevices.Where(p => p.Title == "Start").FirstOrDefault().IO_Address);
                strArr.Add(g.listDevices.Where(p => p.Title == "Request").FirstOrDefault().IO_Address);

                g = ds.listGroups.Where(d => d.Name == "PackingScale").FirstOrDefault();
                strArr.Add(g.listDevices.Where(p => p.Title == "PackingWeight").FirstOrDefault().IO_Address);

                ReadMonitorPoints(strArr.ToArray());
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Makes a single read of WorkOrderCompleteStatus first. Its reply may trigger a second
        /// read that fills WorkOrderNo before any weighing is uploaded. The endless poll is started
        /// only after that request has been sent.
        /// </summary>
        void ReadMonitorPoints(string[] strArr)
        {
            isReading = true;
            try
            {
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingComplete").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "WorkOrderCompleteStatus").FirstOrDefault();

                // The reply arrives in fpReadWorkOrderCompleteStatus_ReadMixedDataComplete, which
                // decides whether the PLC still holds an unfinished work order.
                fpReadWorkOrderCompleteStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.BR, new string[] { d.IO_Address });
                ArrayList readmeText = new ArrayList();
                readmeText.Add("读包装秤是否有未完成工单号:" + d.IO_Address);
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);

                // Sends one request per second. Each reply raises fpMonitor_ReadMixedDataComplete
                // on the protocol's own thread. An exception in one request is logged, and the
                // loop goes on to the next one.
                Task tk = new Task(() =>
                {
                    while (isReading)
                    {
                        try
                        {
                            fpMonitor.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.BR, strArr);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                tk.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Decodes each poll reply in two steps. First it updates the weight, then it checks each
        /// handshake group for two transitions. Both bits on with state 0 starts the step that
        /// writes 1s. Start on, Request off with state 2 starts the step that writes 0s.
        /// </summary>
        private void fpMonitor_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                Business.Common.SystemClass.Group g;
                Business.Common.SystemClass.Device d;

                g = ds.listGroups.Where(x => x.Name == "PackingScale").FirstOrDefault();
                d = g.listDevices.Where(p => p.Title == "PackingWeight").FirstOrDefault();

                // DecimalDigit sets where the decimal point goes in the raw register value. Any
                // value other than 0, 1 or 2 leaves the divisor at 1.
                decimal dc = 1;
                switch (d.DecimalDigit)
                {
                    case 0:
                        dc = 1;
                        break;
                    case 1:
                        dc = 10;
                        break;
                    case 2:
                        dc = 100;
                        break;
                }

                IO_Address = d.IO_Address;
                if (pointValue.Keys.Contains(d.IO_Address) == true)
                {
                    // For example, if Convert16To10 returns 12345 and DecimalDigit is 2, the
                    // weight is 12345 / 100 = 123.45.
                    PackingWeight = (decimal)new Common.Function().Convert16To10(pointValue[d.IO_Address]) / dc;

                    tempPackingWeight = PackingWeight;
                }
                else
                {
                    // The weight is zeroed here, but tempPackingWeight keeps the last good reading
                    // for the upload.
                    PackingWeight = 0;
                }
                #region 包装数据确认交握
                g = ds.listGroups.Where(x => x.Name == "PackingDataUpload").FirstOrDefault();
                d = g.listDevices.Where(p => p.Title == "Start").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Request").FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address) == true && pointValue.Keys.Contains(d1.IO_Address) == true)
                {
                    // Any text other than "0" counts as on.
                    PackingDataUpload1 = pointValue[d.IO_Address] == "0" ? false : true;
                    PackingDataUpload2 = pointValue[d1.IO_Address] == "0" ? false : true;
                    // Rising edge: the PLC has raised both Start and Request, and no weight-upload
                    // handshake is in progress.
                    if (PackingDataUpload1 == true && PackingDataUpload2 == true && PackingDataUpload == 0)
                    {
                        GetPackingDataUpload();
                    }
                    // Closing edge: the PLC has dropped Request while Start stays on, after this
                    // side has acknowledged with state 2.
                    if (PackingDataUpload1 == true && PackingDataUpload2 == false && PackingDataUpload == 2)
                    {
                        FinishGetPackingDataUpload();
                    }
                }
                #endregion
                #region 包装尾数数据确认交握
                // The odd-weight handshake follows the same edge rules, but it uploads the
                // unrounded weight.
                g = ds.listGroups.Where(d2 => d2.Name == "PackingOddDataUpload").FirstOrDefault();
                d = g.listDevices.Where(p => p.Title == "Start").FirstOrDefault();
                d1 = g.listDevices.Where(p => p.Title == "Request").FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address) == true && pointValue.Keys.Contains(d1.IO_Address) == true)
                {
                    PackingOddDataUpload1 = pointValue[d.IO_Address] == "0" ? false : true;
                    PackingOddDataUpload2 = pointValue[d1.IO_Address] == "0" ? false : true;
                    if (PackingOddDataUpload1 == true && PackingOddDataUpload2 == true && PackingOddDataUpload == 0)
                    {
                        GetPackingOddDataUpload();
                    }
                    if (PackingOddDataUpload1 == true && PackingOddDataUpload2 == false && PackingOddDataUpload == 2)
                    {
                        FinishGetPackingOddDataUpload();
                    }
                }
                #endregion
                #region 包装标签补打
                // Reprint handshake. Reaching state 2 here has already printed the label again.
                g = ds.listGroups.Where(d3 => d3.Name == "PackingReprint").FirstOrDefault();
                d = g.listDevices.Where(p => p.Title == "Start").FirstOrDefault();
                d1 = g.listDevices.Where(p => p.Title == "Request").FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address) == true && pointValue.Keys.Contains(d1.IO_Address) == true)
                {
                    PackingReprint1 = pointValue[d.IO_Address] == "0" ? false : true;
                    PackingReprint2 = pointValue[d1.IO_Address] == "0" ? false : true;
                    if (PackingReprint1 == true && PackingReprint2 == true && PackingReprint == 0)
                    {
                        ReprintPackingLabel();
                    }
                    if (PackingReprint1 == true && PackingReprint2 == false && PackingReprint == 2)
                    {
                        FinishReprintPackingLabel();
                    }
                }
                #endregion
                #region 工单完工
                // Completion handshake. Its first step also clears the PLC's current packing work
                // order.
                g = ds.listGroups.Where(d4 => d4.Name == "PackingComplete").FirstOrDefault();
                d = g.listDevices.Where(p => p.Title == "Start").FirstOrDefault();
                d1 = g.listDevices.Where(p => p.Title == "Request").FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address) == true && pointValue.Keys.Contains(d1.IO_Address) == true)
                {
                    PackingComplete1 = pointValue[d.IO_Address] == "0" ? false : true;
                    PackingComplete2 = pointValue[d1.IO_Address] == "0" ? false : true;
                    if (PackingComplete1 == true && PackingComplete2 == true && PackingComplete == 0)
                    {
                        PackingCompleting();
                    }
                    if (PackingComplete1 == true && PackingComplete2 == false && PackingComplete == 2)
                    {
                        FinishPackingCompleting();
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.通訊);
            }
        }

        /// <summary>
        /// A nonzero status means the PLC still holds an unfinished order. The same protocol object
        /// then reads the PackingWorkOrder registers as a series, so the answer arrives in the
        /// ReadSeriesDataComplete handler below. A status of 0, or a reply without the address,
        /// leaves WorkOrderNo empty.
        /// </summary>
        private void fpReadWorkOrderCompleteStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                readmeText.Add("读包装秤是否有未完成工单号成功");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingComplete").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "WorkOrderCompleteStatus").FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address) == true)
                {
                    if (pointValue[d.IO_Address] != "0")
                    {
                        readmeText.Clear();
                        readmeText.Add("包装秤有未完成工单号");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        g = ds.listGroups.Where(d1 => d1.Name == "PackingScale").FirstOrDefault();
                        d = g.listDevices.Where(p => p.Title == "PackingWorkOrder").FirstOrDefault();
                        // d.Length gives the register count to read. It comes from configuration,
                        // not from the fixed addresses that the series handler matches.
                        fpReadWorkOrderCompleteStatus.ReadSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JD, d.IO_Address, d.Length);
                        readmeText.Clear();
                        readmeText.Add("开始以下点位中读取PLC中工单号:" + d.IO_Address + "," + d.Length);
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    }
                    else
                    {
                        readmeText.Clear();
                        readmeText.Add("包装秤没有未完成工单号");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Rebuilds the work-order number from the series reply. Each value is decoded from ASCII
        /// and passed through UpSideDown. The ten literal register keys are mapped to slots 0 to 9
        /// in ascending order. Keys not in the list are ignored, and any slot without a reply stays
        /// null, which string.Join treats as empty.
        /// </summary>
        private void fpReadWorkOrderCompleteStatus_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                Business.Common.SystemClass.Group g = ds.listGroups.Where(d => d.Name == "PackingScale").FirstOrDefault();
                string[] str = new string[10];
                foreach (string p in pointValue.Keys)
                {
                    switch (p)
                    {
                        case "R01530":
                            str[0] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01531":
                            str[1] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01532":
                            str[2] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01533":
                            str[3] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01534":
                            str[4] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01535":
                            str[5] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01536":
                            str[6] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01537":
                            str[7] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01538":
                            str[8] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                        case "R01539":
                            str[9] = Common.Function.GetIns().UpSideDown(Common.Function.GetIns().ConvertASCIIToString(pointValue[p]));
                            break;
                    }
                }
                // Nulls are removed and trailing spaces trimmed. For example, if the decoded slots
                // are "AB", "CD" and then "\0\0" for the rest, WorkOrderNo becomes "ABCD".
                WorkOrderNo = string.Join("", str).Replace("\0", "").TrimEnd();
                readmeText.Add("从PLC中读取到的工单号为:" + WorkOrderNo);
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// First step of the weight upload. It writes 1 to both Receive and Complete in one JA
        /// request.
        /// </summary>
        private void GetPackingDataUpload()
        {
            try
            {
                List<string> readmeText = new List<string>();
                // The state moves to 1 before the write is sent. The next poll, a second later,
                // then sees a non-zero state and does not send the step again while the reply is
                // pending.
                PackingDataUpload = 1;
                readmeText.Add("收到包装重量确认指令,状态:" + PackingDataUpload.ToString());
                readmeText.Add("IO_Address:" + IO_Address);
                readmeText.Add("PackingWeight:" + tempPackingWeight.ToString());
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingDataUpload").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWritePackingData.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "1" }, { d1.IO_Address, "1" } });
                readmeText.Clear();
                readmeText.Add("包装重量确认交握,发送:" + d.IO_Address + "-1," + d1.IO_Address + "-1");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Treats the first returned value "0" as success. On success the state becomes 2 and the
        /// insert starts in the background with the rounded weight. On failure the state returns to
        /// 0, so the next poll that still sees both bits on sends the first step again.
        /// </summary>
        private void fpWritePackingData_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingDataUpload = 2;
                    readmeText.Add("包装重量确认交握,发送成功，开始向数据库添加称重记录。状态:" + PackingDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    AddPackingList(false);
                    readmeText.Clear();
                    readmeText.Add("向数据库添加包装称量记录异步执行中...");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
                else
                {
                    PackingDataUpload = 0;
                    readmeText.Add("包装重量确认交握,发送失败。状态:" + PackingDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Closing step. It writes 0 to Receive and Complete in one request, and holds state 3
        /// until the reply arrives.
        /// </summary>
        private void FinishGetPackingDataUpload()
        {
            try
            {
                List<string> readmeText = new List<string>();
                PackingDataUpload = 3;
                readmeText.Add("完成包装重量确认,状态:" + PackingDataUpload.ToString());
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingDataUpload").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWritePackingData2.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "0" }, { d1.IO_Address, "0" } });
                readmeText.Clear();
                readmeText.Add("完成包装重量确认交握,发送:" + d.IO_Address + "-0," + d1.IO_Address + "-0");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// On success the state returns to 0, which re-arms the handshake, and a background check
        /// asks whether the order is finished. On failure the state goes back to 2, so a poll with
        /// Start on and Request off sends the closing step again.
        /// </summary>
        private void fpWritePackingData2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingDataUpload = 0;
                    readmeText.Add("完成包装重量确认交握发送成功,状态:" + PackingDataUpload.ToString());
                    readmeText.Add("开始更新工单完工状态");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    UpdatePackingCompleteStatus();
                }
                else
                {
                    PackingDataUpload = 2;
                    readmeText.Add("完成包装重量确认交握发送失败,状态:" + PackingDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Runs the database work on a BackgroundWorker so the PLC reply thread is not blocked. The
        /// steps, in order, are: insert the weighing, clear the cached fields, copy the returned
        /// first row into the fields and _pm, print the label, then write the batch counters. Each
        /// WriteWO call catches its own errors, so a failed first write does not stop the second.
        /// </summary>
        private void AddPackingList(bool IsOdd)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((send, args) =>
            {
                try
                {
                    List<string> readmeText = new List<string>();
                    readmeText.Add("向数据库添加称量记录开始...");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    // Odd weights keep their decimals. Full weights go through Math.Round to a
                    // whole number with banker's rounding: 25.46 becomes 25, 25.5 becomes 26, and
                    // 24.5 becomes 24.
                    decimal PackingWeightNum = IsOdd == true ? tempPackingWeight : Math.Round(tempPackingWeight, 0);
                    DataTable dt = bp.AddPackingList(WorkOrderNo, PackingWeightNum);
                    // Clearing first means that an insert returning no rows leaves these fields
                    // empty and skips both the label and the batch writes. _Barcode is not cleared
                    // here.
                    _Batch = string.Empty;
                    _SettingBatch = string.Empty;
                    _FormulaNo = string.Empty;
                    _PlanWT = string.Empty;
                    _AchieveWT = string.Empty;
                    readmeText.Clear();
                    readmeText.Add("数据库返回数据集条数:" + dt.Rows.Count.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    if (dt.Rows.Count > 0)
                    {
                        _Batch = dt.Rows[0]["Batch"].ToString();
                        _SettingBatch = dt.Rows[0]["TargetBatchNum"].ToString();
                        _FormulaNo = dt.Rows[0]["FormulaCode"].ToString();
                        _PlanWT = dt.Rows[0]["PlanWT"].ToString();
                        _AchieveWT = dt.Rows[0]["AchieveWT"].ToString();
                        _Barcode = dt.Rows[0]["Barcode"].ToString();
                        _pm.WorkOrderNo = WorkOrderNo;
                        _pm.Barcode = _Barcode;
                        _pm.BatchNo = dt.Rows[0]["PackingNo"].ToString();
                        _pm.Factory = "PY";
                        _pm.FormulaName = dt.Rows[0]["FormulaName"].ToString();
                        _pm.FormulaNo = _FormulaNo;
                        _pm.MasterbatchWeight = dt.Rows[0]["MaterialTotalWeight"].ToString();
                        _pm.PackingWeight = dt.Rows[0]["PackingWeight"].ToString();
                        readmeText.Clear();
                        readmeText.Add("称量记录上传后获取到的资料,工单:" + WorkOrderNo + "|包次:" + _pm.BatchNo);
                        readmeText.Add("开始打印小标签");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        // The label is printed before the PLC batch registers are updated.
                        // PrintPackingLabel catches its own errors, so a printer failure does not
                        // stop the writes below.
                        PrintPackingLabel();
                        Business.Common.SystemClass.Group g = ds.listGroups.Where(d => d.Name == "PackingScale").FirstOrDefault();
                        #region 批次
                        if (!string.IsNullOrEmpty(_Batch))
                        {
                            // A returned batch of "0" is written to the PLC as 1. Any other value
                            // is written as it stands.
                            if (_Batch == "0") _Batch = "1";
                            readmeText.Clear();
                            readmeText.Add("向PLC写新的批次及总批次:" + _Batch + "," + _SettingBatch);
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                            // Batch registers are numeric writes, so each value goes through
                            // int.Parse inside WriteWO.
                            WriteWO(new string[] { _Batch }, g.listDevices.Where(p => p.Title == "PackingBatch").FirstOrDefault(), false);
                            WriteWO(new string[] { _SettingBatch }, g.listDevices.Where(p => p.Title == "PackingSettingBatch").FirstOrDefault(), false);
                            readmeText.Clear();
                            readmeText.Add("向PLC写新的批次及总批次结束");
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        }
                        #endregion
                    }
                    // The MES upload runs after every insert, whether or not rows came back.
                    if (Common.Mtd.MESExist) bp.UploadPackingList();
                }
                catch (Exception ex)
                {
                    Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
                }
            });
            // Frees the worker after it finishes. Nothing else holds a reference to it.
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
            {
                bw.Dispose();
            });
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Starts the odd-weight handshake. It writes to its own Receive and Complete addresses
        /// through a separate protocol object, so its replies do not mix with those of the
        /// full-weight handshake.
        /// </summary>
        private void GetPackingOddDataUpload()
        {
            try
            {
                List<string> readmeText = new List<string>();
                PackingOddDataUpload = 1;
                readmeText.Add("收到包装尾数重量确认指令,状态:" + PackingOddDataUpload.ToString());
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingOddDataUpload").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWritePackingOddData.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "1" }, { d1.IO_Address, "1" } });
                readmeText.Clear();
                readmeText.Add("包装尾数重量确认交握,发送:" + d.IO_Address + "-1," + d1.IO_Address + "-1");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Same success rule as the full-weight handshake, except that AddPackingList(true) uploads
        /// the weight without rounding.
        /// </summary>
        private void fpWritePackingOddData_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingOddDataUpload = 2;
                    readmeText.Add("包装尾数重量确认交握,发送成功，开始向数据库添加称重记录。状态:" + PackingOddDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    AddPackingList(true);
                    readmeText.Clear();
                    readmeText.Add("向数据库添加包装尾数称量记录异步执行中...");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
                else
                {
                    PackingOddDataUpload = 0;
                    readmeText.Add("包装重量确认交握,发送失败。状态:" + PackingOddDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Closing step for the odd-weight handshake. It writes both points back to 0.
        /// </summary>
        private void FinishGetPackingOddDataUpload()
        {
            try
            {
                List<string> readmeText = new List<string>();
                PackingOddDataUpload = 3;
                readmeText.Add("完成包装尾数重量确认,状态:" + PackingOddDataUpload.ToString());
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingOddDataUpload").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWritePackingOddData2.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "0" }, { d1.IO_Address, "0" } });
                readmeText.Clear();
                readmeText.Add("完成包装尾数重量确认交握,发送:" + d.IO_Address + "-0," + d1.IO_Address + "-0");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Success re-arms the handshake and starts the completion check. Failure returns to state
        /// 2, so the closing step is sent again.
        /// </summary>
        private void fpWritePackingOddData2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingOddDataUpload = 0;
                    readmeText.Add("完成包装尾数重量确认交握发送成功,状态:" + PackingOddDataUpload.ToString());
                    readmeText.Add("开始更新工单完工状态");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    UpdatePackingCompleteStatus();
                }
                else
                {
                    PackingOddDataUpload = 2;
                    readmeText.Add("完成包装尾数重量确认交握发送失败,状态:" + PackingOddDataUpload.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// First reprint step. It writes 1s and sets the state to 1 while it waits for the reply.
        /// </summary>
        private void ReprintPackingLabel()
        {
            try
            {
                ArrayList readmeText = new ArrayList();
                PackingReprint = 1;
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingReprint").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWriteReprint.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "1" }, { d1.IO_Address, "1" } });
                readmeText.Add("ReprintPackingLabel, Send:" + d.IO_Address + "-1," + d1.IO_Address + "-1");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Printing happens before the state moves to 2. Until then the state stays 1, so the poll
        /// cannot start the closing step before the label has been sent. Print errors are caught
        /// inside PrintPackingLabel, so the state still reaches 2.
        /// </summary>
        private void fpWriteReprint_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    ArrayList readmeText = new ArrayList();
                    readmeText.Add("ReprintPackingLabel, Send OK");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    PrintPackingLabel();
                    PackingReprint = 2;
                }
                else
                {
                    PackingReprint = 0;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Closing reprint step. It writes the two points back to 0.
        /// </summary>
        private void FinishReprintPackingLabel()
        {
            try
            {
                ArrayList readmeText = new ArrayList();
                PackingReprint = 3;
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingReprint").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWriteReprint2.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "0" }, { d1.IO_Address, "0" } });
                readmeText.Add("FinishReprintPackingLabel, Send:" + d.IO_Address + "-0," + d1.IO_Address + "-0");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// On failure the state goes back to 2, so the next matching poll sends the closing write
        /// again.
        /// </summary>
        private void fpWriteReprint2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    ArrayList readmeText = new ArrayList();
                    PackingReprint = 0;
                    readmeText.Add("FinishReprintPackingLabel, Send OK.");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
                else
                {
                    PackingReprint = 2;
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// After sending the acknowledgement, it clears the PLC's work-order and formula registers
        /// to empty text and its batch registers to 0, without waiting for the reply. WorkOrderNo
        /// is kept on purpose: UpdatePackingWorkOrder uses it later to find the next order.
        /// </summary>
        private void PackingCompleting()
        {
            try
            {
                List<string> readmeText = new List<string>();
                PackingComplete = 1;
                readmeText.Add("收到工单结束请求:" + WorkOrderNo);
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingComplete").FirstOrDefault();
                Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault();
                Business.Common.SystemClass.Device d1 = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault();
                fpWritePackingComplete.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, new string[,] { { d.IO_Address, "1" }, { d1.IO_Address, "1" } });
                readmeText.Clear();
                readmeText.Add("开始工单结束交握, 发送:" + d.IO_Address + "-1," + d1.IO_Address + "-1");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                g = ds.listGroups.Where(d2 => d2.Name == "PackingScale").FirstOrDefault();
                WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "PackingWorkOrder").FirstOrDefault(), true);
                WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "PackingFormula").FirstOrDefault(), true);
                WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "PackingBatch").FirstOrDefault(), false);
                WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "PackingSettingBatch").FirstOrDefault(), false);
                readmeText.Clear();
                readmeText.Add("清空人机上正在执行的包装工单");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);

            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Success moves the state to 2, which arms the closing step. Failure returns it to 0, so
        /// the next poll with both bits on sends the first step again.
        /// </summary>
        private void fpWritePackingComplete_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingComplete = 2;
                    readmeText.Add("开始工单结束交握发送成功.");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
                else
                {
                    PackingComplete = 0;
                    readmeText.Add("开始工单结束交握发送失败.");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Zeroes four points in one request: Receive and Complete from the handshake, plus
        /// CompleteFlag and WorkOrderCompleteStatus. Clearing the last two removes the finished
        /// order's flags before the next order is loaded.
        /// </summary>
        private void FinishPackingCompleting()
        {
            try
            {
                List<string> readmeText = new List<string>();
                PackingComplete = 3;
                readmeText.Add("完成工单结束交握");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(d => d.Name == "PackingComplete").FirstOrDefault();
                // Each row of this array is an address and the value to write there.
                string[,] str = new string[4, 2];
                str[0, 0] = g.listDevices.Where(p => p.Title == "Receive").FirstOrDefault().IO_Address;
                str[0, 1] = "0";
                str[1, 0] = g.listDevices.Where(p => p.Title == "Complete").FirstOrDefault().IO_Address;
                str[1, 1] = "0";
                str[2, 0] = g.listDevices.Where(p => p.Title == "CompleteFlag").FirstOrDefault().IO_Address;
                str[2, 1] = "0";
                str[3, 0] = g.listDevices.Where(p => p.Title == "WorkOrderCompleteStatus").FirstOrDefault().IO_Address;
                str[3, 1] = "0";
                fpWritePackingComplete2.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JA, str);
                readmeText.Clear();
                readmeText.Add("发送完成工单结束交握点状态及OFF工单结束状态点位状态");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Only after the PLC accepts the cleared flags does this upload to MES and call
        /// UpdatePackingWorkOrder with completion set, which replaces the finished WorkOrderNo.
        /// </summary>
        private void fpWritePackingComplete2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                List<string> readmeText = new List<string>();
                if (pointValue[pointValue.Keys.First()] == "0")
                {
                    PackingComplete = 0;
                    readmeText.Add("发送完成工单结束交握点状态及OFF工单结束状态点位状态 成功");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    if (Common.Mtd.MESExist) bp.UploadPackingList();
                    UpdatePackingWorkOrder(string.Empty, true);
                }
                else
                {
                    PackingComplete = 2;
                    readmeText.Add("发送完成工单结束交握点状态及OFF工单结束状态点位状态 失败");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Converts the values into register words, then writes them as a series starting at
        /// dd.IO_Address. With isString set, the text is packed to fit dd.Length registers.
        /// Otherwise each value is parsed as an int, so empty text or text like "3.0" throws
        /// FormatException. That error is logged here, and nothing is written for that call.
        /// </summary>
        private void WriteWO(string[] sValue, Business.Common.SystemClass.Device dd, bool isString)
        {
            try
            {
                string[] str;
                if (isString == true)
                {
                    str = Common.Function.GetIns().ConvertStringToASCII(sValue, 4, dd.Length);
                }
                else
                {
                    str = sValue.Select(v => Common.Function.GetIns().Convert10To16(int.Parse(v), 4)).ToArray();
                }
                // Sent through fpWriteWO, which has no completion handler, so a rejected write is
                // not detected here.
                fpWriteWO.WriteSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JC, dd.IO_Address, str);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Chooses the next packing order on a BackgroundWorker. A non-empty assigned number is
        /// looked up directly. With no assigned number, a completion call asks for the order that
        /// follows the current one and then clears WorkOrderNo. An empty WorkOrderNo loads the
        /// order currently in production. A current order without completion runs no query.
        /// </summary>
        public void UpdatePackingWorkOrder(string AssignedWorkOrderNo, bool isWorkOrderComplete)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler((send, args) =>
            {
                try
                {
                    List<string> readmeText = new List<string>();
                    readmeText.Add("触发更新PLC工单事件,参数 指定工单号:" + AssignedWorkOrderNo + ",当前工单号:" + WorkOrderNo + ",是否是工单完工触发:" + isWorkOrderComplete.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    // Starts as an empty table, so when no query runs, Rows.Count is 0 and the
                    // no-row branch below applies.
                    DataTable dt = new DataTable();
                    readmeText.Clear();
                    if (string.IsNullOrEmpty(AssignedWorkOrderNo) == false)//指定工单
                    {
                        readmeText.Add("指定工单:从数据库获取工单号对应内容");
                        dt = bp.GetPackingWorkOrder1(AssignedWorkOrderNo);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(WorkOrderNo) == false)//非指定工单,当前工单不为空
                        {
                            if (isWorkOrderComplete)//工单完工
                            {
                                #region 从数据库获取比该工单号序号大1且工单状态>1的工单号 然后将WorkOrderNo清空 然后赋新值
                                // GetPackingWorkOrder2 needs the old number, so the query must run
                                // before WorkOrderNo is cleared.
                                readmeText.Add("非指定工单,当前工单不为空,且为工单完工触发:从数据库获取比该工单号序号大1且工单状态>1的工单号 然后将WorkOrderNo清空 然后赋新值");
                                dt = bp.GetPackingWorkOrder2(WorkOrderNo);
                                WorkOrderNo = string.Empty;
                                #endregion
                            }
                        }
                        else//当前工单为空
                        {
                            readmeText.Add("从数据库获取当前正在生产的工单");
                            dt = bp.GetPackingWorkOrder3();
                        }
                    }
                    readmeText.Add("数据库查询结果条数:" + dt.Rows.Count.ToString());
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    Business.Common.SystemClass.Group g = ds.listGroups.Where(d => d.Name == "PackingComplete").FirstOrDefault();
                    // Only the first row is used. Its details replace the cached fields before
                    // they are written, so the PLC registers and the fields hold the same order.
                    if (dt.Rows.Count > 0)
                    {
                        WorkOrderNo = dt.Rows[0]["WorkOrderNo"].ToString();
                        _FormulaNo = dt.Rows[0]["FormulaCode"].ToString();
                        _Batch = dt.Rows[0]["BatchNo"].ToString();
                        _SettingBatch = dt.Rows[0]["TargetBatchNum"].ToString();
                        _PlanWT = dt.Rows[0]["PlanWT"].ToString();
                        _AchieveWT = dt.Rows[0]["AchieveWT"].ToString();
                        Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "WorkOrderCompleteStatus").FirstOrDefault();
                        // Sets the PLC flag that marks an order as loaded. It is cleared again by
                        // FinishPackingCompleting.
                        fpWriteWO.WriteSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JE, d.IO_Address, new string[] { "1" });
                        readmeText.Clear();
                        readmeText.Add("获取到新工单,更新PLC中有工单的标志为ON");

                        g = ds.listGroups.Where(d1 => d1.Name == "PackingScale").FirstOrDefault();
                        WriteWO(new string[] { WorkOrderNo }, g.listDevices.Where(p => p.Title == "PackingWorkOrder").FirstOrDefault(), true);
                        WriteWO(new string[] { _FormulaNo }, g.listDevices.Where(p => p.Title == "PackingFormula").FirstOrDefault(), true);
                        WriteWO(new string[] { _Batch }, g.listDevices.Where(p => p.Title == "PackingBatch").FirstOrDefault(), false);
                        WriteWO(new string[] { _SettingBatch }, g.listDevices.Where(p => p.Title == "PackingSettingBatch").FirstOrDefault(), false);
                        readmeText.Add("获取到新工单,更新PLC中当前包装工单内容");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    }
                    else
                    {
                        // With no next order, only a completion call clears the fields and the PLC
                        // registers. Other calls leave the PLC as it is.
                        if (isWorkOrderComplete)
                        {
                            WorkOrderNo = string.Empty;
                            _FormulaNo = string.Empty;
                            _Batch = string.Empty;
                            _SettingBatch = string.Empty;
                            _PlanWT = string.Empty;
                            _AchieveWT = string.Empty;
                            g = ds.listGroups.Where(d1 => d1.Name == "PackingScale").FirstOrDefault();
                            WriteWO(new string[] { WorkOrderNo }, g.listDevices.Where(p => p.Title == "PackingWorkOrder").FirstOrDefault(), true);
                            WriteWO(new string[] { _FormulaNo }, g.listDevices.Where(p => p.Title == "PackingFormula").FirstOrDefault(), true);
                            WriteWO(new string[] { _Batch }, g.listDevices.Where(p => p.Title == "PackingBatch").FirstOrDefault(), false);
                            WriteWO(new string[] { _SettingBatch }, g.listDevices.Where(p => p.Title == "PackingSettingBatch").FirstOrDefault(), false);
                            readmeText.Clear();
                            readmeText.Add("未获取到新工单,将PLC中当前包装工单内容清空");
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
                }
            });
            // After the worker finishes, a completion call checks whether the newly loaded order,
            // or the empty one, is already complete.
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
            {
                bw.Dispose();
                if (isWorkOrderComplete) UpdatePackingCompleteStatus();
            });
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Reads the mixer schedule and fills three register sets by order state. Rows with
        /// OrderState 3 fill set 1, 2 fill set 2, and 1 fill set 3. Only the first matching row of
        /// each state is used. A state with no match clears its set to empty text and zero counts.
        /// The database query runs on the caller's thread.
        /// </summary>
        public void UpdateMixerWorkOrderSchedule()
        {
            try
            {
                List<string> readmeText = new List<string>();
                readmeText.Add("更新密炼机排程");
                Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                Business.Common.SystemClass.Group g = ds.listGroups.Where(d => d.Name == "PackingScale").FirstOrDefault();
                DataTable dt = bp.GetMixerWorkOrderSchedule();
                DataView dv = new DataView(dt);
                // RowFilter uses DataColumn expression syntax, so OrderState must be a column of
                // the returned table.
                dv.RowFilter = "OrderState=3";
                if (dv.Count > 0)
                {
                    WriteWO(new string[] { dv[0]["WorkOrderNo"].ToString() }, g.listDevices.Where(p => p.Title == "MixerWorkOrder1").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FormulaCode"].ToString() }, g.listDevices.Where(p => p.Title == "MixerFormula1").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FinishBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerBatch1").FirstOrDefault(), false);
                    WriteWO(new string[] { dv[0]["TargetBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerSettingBatch1").FirstOrDefault(), false);
                }
                else
                {
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerWorkOrder1").FirstOrDefault(), true);
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerFormula1").FirstOrDefault(), true);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerBatch1").FirstOrDefault(), false);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerSettingBatch1").FirstOrDefault(), false);
                }
                dv = new DataView(dt);
                dv.RowFilter = "OrderState=2";
                decimal targetWeight = 0, finishWeight = 0;
                if (dv.Count > 0)
                {
                    // Weights are the batch counts multiplied by MaterialTotalWeight. For example,
                    // 20 target batches × 150 gives 3000 planned, and 5 finished batches × 150
                    // gives 750 achieved. Text that is not a decimal makes decimal.Parse throw,
                    // and the outer catch then stops the rest of the method.
                    targetWeight = decimal.Parse(dv[0]["TargetBatchNum"].ToString()) * decimal.Parse(dv[0]["MaterialTotalWeight"].ToString());
                    finishWeight = decimal.Parse(dv[0]["FinishBatchNum"].ToString()) * decimal.Parse(dv[0]["MaterialTotalWeight"].ToString());
                    WriteWO(new string[] { dv[0]["WorkOrderNo"].ToString() }, g.listDevices.Where(p => p.Title == "MixerWorkOrder2").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FormulaCode"].ToString() }, g.listDevices.Where(p => p.Title == "MixerFormula2").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FinishBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerBatch2").FirstOrDefault(), false);
                    WriteWO(new string[] { dv[0]["TargetBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerSettingBatch2").FirstOrDefault(), false);
                    // The batch text on the LED board is built as finished / target, for example
                    // "5 / 20".
                    UpdateLEDboard(dv[0]["WorkOrderNo"].ToString(), dv[0]["FormulaCode"].ToString(), dv[0]["FinishBatchNum"].ToString() + " / " + dv[0]["TargetBatchNum"].ToString(),
                            targetWeight.ToString(), finishWeight.ToString());
                }
                else
                {
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerWorkOrder2").FirstOrDefault(), true);
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerFormula2").FirstOrDefault(), true);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerBatch2").FirstOrDefault(), false);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerSettingBatch2").FirstOrDefault(), false);
                    // With no running order, all LED rows are written as blanks.
                    UpdateLEDboard(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                dv = new DataView(dt);
                dv.RowFilter = "OrderState=1";
                if (dv.Count > 0)
                {
                    WriteWO(new string[] { dv[0]["WorkOrderNo"].ToString() }, g.listDevices.Where(p => p.Title == "MixerWorkOrder3").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FormulaCode"].ToString() }, g.listDevices.Where(p => p.Title == "MixerFormula3").FirstOrDefault(), true);
                    WriteWO(new string[] { dv[0]["FinishBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerBatch3").FirstOrDefault(), false);
                    WriteWO(new string[] { dv[0]["TargetBatchNum"].ToString() }, g.listDevices.Where(p => p.Title == "MixerSettingBatch3").FirstOrDefault(), false);
                }
                else
                {
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerWorkOrder3").FirstOrDefault(), true);
                    WriteWO(new string[] { "" }, g.listDevices.Where(p => p.Title == "MixerFormula3").FirstOrDefault(), true);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerBatch3").FirstOrDefault(), false);
                    WriteWO(new string[] { "0" }, g.listDevices.Where(p => p.Title == "MixerSettingBatch3").FirstOrDefault(), false);
                }
                // Runs the completion check for the current order first. Then
                // UpdatePackingWorkOrder is called without completion, so it loads an order only
                // when WorkOrderNo is empty.
                UpdatePackingCompleteStatus();
                UpdatePackingWorkOrder(string.Empty, false);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        /// <summary>
        /// Asks the database on a BackgroundWorker whether WorkOrderNo is finished. If it is,
        /// CompleteFlag is set to 1 with a JE write. This method never sets the flag back to 0;
        /// FinishPackingCompleting clears it.
        /// </summary>
        private void UpdatePackingCompleteStatus()
        {
            try
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler((send, args) =>
                {
                    try
                    {
                        List<string> readmeText = new List<string>();
                        readmeText.Add("开始判断工单在上辅机是否已生产完成");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        if (bp.IsWorkOrderCompleted(WorkOrderNo) == true)
                        {
                            readmeText.Clear();
                            readmeText.Add("工单在上辅机生产已完成,开始向PLC发送工单可结束指令");
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                            Business.Common.SystemClass.Group g = ds.listGroups.Where(x => x.Name == "PackingComplete").FirstOrDefault();
                            Business.Common.SystemClass.Device d = g.listDevices.Where(p => p.Title == "CompleteFlag").FirstOrDefault();
                            fpWriteWO.WriteSeriesData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.JE, d.IO_Address, new string[] { "1" });
                            readmeText.Clear();
                            readmeText.Add("完成向PLC发送工单可结束指令");
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        }
                        else
                        {
                            readmeText.Clear();
                            readmeText.Add("工单在上辅机生产尚未完成");
                            Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        }
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
                    }
                });
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((send, args) =>
                {
                    bw.Dispose();
                });
                bw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.錯誤);
            }
        }

        /// <summary>
        /// Prints only when the PrintPackingLabel setting is exactly "Y". If the key is missing,
        /// ToString on null throws, and the catch logs it without printing.
        /// </summary>
        private void PrintPackingLabel()
        {
            try
            {
                ArrayList readmeText = new ArrayList();
                if (ConfigurationManager.AppSettings["PrintPackingLabel"].ToString() == "Y")
                {
                    readmeText.Add("################################### 打印小标签:开始打印 ###################################");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    rph.PrintCard_New(_pm);
                }
                else
                {
                    readmeText = new ArrayList();
                    readmeText.Add("################################### 打印小标签：设置中未开启打印小标签选项 ###################################");
                    Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }

        #region LED板拆分条码ID
        /// <summary>
        /// Prepares five LED rows of at most ten characters on a task and sends row 1.
        /// lp_WriteDataComplete sends rows 2 to 5, one after each "OK". The MES working state is
        /// updated only when a work order is given and MES is enabled.
        /// </summary>
        private void UpdateLEDboard(string WorkOrderNo, string ProductNo, string Batches, string Plan, string Achieve)
        {
            try
            {
                Task tk = new Task(() =>
                {
                    try
                    {
                        ArrayList readmeText = new ArrayList();
                        readmeText.Add("更新MES图控资料:" + WorkOrderNo + "|" + ProductNo + "|" + Batches + "|" + Plan + "|" + Achieve);
                        if (!string.IsNullOrEmpty(WorkOrderNo) && Common.Mtd.MESExist) UpdateWorkingStateForMES(WorkOrderNo, ProductNo, Batches, Plan, Achieve);
                        readmeText.Add("Start write LED content");
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                        // Keeps the last ten characters of the work order. For example,
                        // "ABCDEFGHIJKL" becomes "CDEFGHIJKL". The product and batch text keep
                        // their first ten characters instead.
                        if (WorkOrderNo.Length > 10) WorkOrderNo = WorkOrderNo.Substring(WorkOrderNo.Length - 10);
                        if (ProductNo.Length > 10) ProductNo = ProductNo.Substring(0, 10);
                        if (Batches.Length > 10) Batches = Batches.Substring(0, 10);
                        if (!string.IsNullOrEmpty(Plan))
                        {
                            // Formats with one decimal and group separators for the current
                            // culture, then adds " kg". With comma grouping, 1234.56 becomes
                            // "1,234.6 kg", which is exactly 10 characters. 12345.6 becomes
                            // "12,345.6 kg", which the next check cuts to "12,345.6 k". Text that
                            // is not a decimal throws, and the task's catch logs it.
                            Plan = string.Format("{0:N1}", decimal.Parse(Plan));
                            Plan = Plan.PadRight(Plan.Length + 1, ' ');
                            Plan += "kg";
                        }
                        if (Plan.Length > 10) Plan = Plan.Substring(0, 10);
                        if (!string.IsNullOrEmpty(Achieve))
                        {
                            Achieve = string.Format("{0:N1}", decimal.Parse(Achieve));
                            Achieve = Achieve.PadRight(Achieve.Length + 1, ' ');
                            Achieve += "kg";
                        }
                        if (Achieve.Length > 10) Achieve = Achieve.Substring(0, 10);
                        // strLED and LED_Key are shared with the title routine, and the
                        // acknowledgement handler reads them to send the next row.
                        strLED[0] = WorkOrderNo;
                        strLED[1] = ProductNo;
                        strLED[2] = Batches;
                        strLED[3] = Plan;
                        strLED[4] = Achieve;
                        // Resetting to 1 tells lp_WriteDataComplete that the next acknowledged row
                        // should be row 2.
                        LED_Key = 1;

                        readmeText.Add("Write LED Row:" + LED_Key.ToString());
                        // Each row is padded to ten characters and sent with its row number as
                        // text.
                        lp.WriteData(LEDIP, 26, strLED[0].PadRight(10, ' '), LEDDeviceService.CommandCode.BG, "01");
                        readmeText.Add("Write LED Content:" + strLED[0]);
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    }
                    catch (Exception ex)
                    {
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.錯誤);
                    }
                });
                tk.Start();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.錯誤);
            }
        }

        /// <summary>
        /// Passes the values to the business layer and logs database errors here, so the LED write
        /// continues after an MES failure.
        /// </summary>
        private void UpdateWorkingStateForMES(string WorkOrderNo, string ProductNo, string Batches, string Plan, string Achieve)
        {
            try
            {
                bp.UpdateWorkingStateForMES(WorkOrderNo, ProductNo, Batches, Plan, Achieve);
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.數據庫);
            }
        }

        /// <summary>
        /// Runs the row chain. Each "OK" raises LED_Key and sends the next row, up to row 5. The
        /// acknowledgement of row 5 makes LED_Key 6, which resets it to 1. Any other reply, or an
        /// empty reply, stops the chain and leaves LED_Key unchanged.
        /// </summary>
        private void lp_WriteDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    ArrayList readmeText = new ArrayList();
                    if (pointValue[pointValue.Keys.First()] == "OK")
                    {
                        LED_Key++;
                        readmeText.Add("Write LED Row:" + LED_Key.ToString());
                        if (LED_Key <= 5)
                        {
                            switch (LED_Key)
                            {
                                case 2:
                                    lp.WriteData(LEDIP, 26, strLED[1].PadRight(10, ' '), LEDDeviceService.CommandCode.BG, "02");
                                    readmeText.Add("Write LED Content:" + strLED[1]);
                                    break;
                                case 3:
                                    lp.WriteData(LEDIP, 26, strLED[2].PadRight(10, ' '), LEDDeviceService.CommandCode.BG, "03");
                                    readmeText.Add("Write LED Content:" + strLED[2]);
                                    break;
                                case 4:
                                    lp.WriteData(LEDIP, 26, strLED[3].PadRight(10, ' '), LEDDeviceService.CommandCode.BG, "04");
                                    readmeText.Add("Write LED Content:" + strLED[3]);
                                    break;
                                case 5:
                                    lp.WriteData(LEDIP, 26, strLED[4].PadRight(10, ' '), LEDDeviceService.CommandCode.BG, "05");
                                    readmeText.Add("Write LED Content:" + strLED[4]);
                                    break;
                            }
                        }
                        else
                        {
                            LED_Key = 1;
                        }
                        Common.Log.GetIns().WriteReadmeLog(readmeText, Common.Log.LogType.顯示);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }
        #endregion

        #region 初始化LED板标题
        LEDProtocol lp;
        /// <summary>
        /// Separate protocol object for the title rows, so title acknowledgements go to
        /// lpIni_WriteDataComplete and not to the content handler.
        /// </summary>
        LEDProtocol lpIni;
        /// <summary>
        /// Number of the last row sent, read by both acknowledgement handlers to choose the next
        /// row.
        /// </summary>
        int LED_Key = 1;
        /// <summary>
        /// Read when the control is constructed. A missing key makes ToString throw at that point.
        /// </summary>
        string LEDIP = ConfigurationManager.AppSettings["LEDboardIP"].ToString();
        /// <summary>
        /// Five rows of LED text, in board order, filled by the title routine or the content
        /// routine before row 1 is sent.
        /// </summary>
        string[] strLED = new string[5];
        /// <summary>
        /// Creates a new title protocol object on each call and subscribes its handler. It then
        /// fills strLED with the five titles and sends row 1 with the CL command, padded to twelve
        /// characters. Rows 2 to 5 follow from lpIni_WriteDataComplete.
        /// </summary>
        public void IniLEDboardTitle(string IP, int PortNo)
        {
            try
            {
                lpIni = new LEDProtocol();
                lpIni.WriteDataComplete += new LEDDeviceService.NetWork.ReceiveEvent.PLCRespondHandler(lpIni_WriteDataComplete);
                Task tk = new Task(() =>
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("工单编号W/O");
                    strLED[0] = sb.ToString();
                    sb.Clear();
                    sb.Append("产品编号PRODUCT");
                    strLED[1] = sb.ToString();
                    sb.Clear();
                    sb.Append("工单批数BATCHES");
                    strLED[2] = sb.ToString();
                    sb.Clear();
                    sb.Append("计划产量PLAN");
                    strLED[3] = sb.ToString();
                    sb.Clear();
                    sb.Append("完工产量ACHIEVE");
                    strLED[4] = sb.ToString();
                    LED_Key = 1;
                    lpIni.WriteData(LEDIP, 26, strLED[0].PadRight(12, ' '), LEDDeviceService.CommandCode.CL, "01");
                });
                tk.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same row chain as the content handler, but it uses CL and twelve-character padding.
        /// After row 5, LED_Key stays at 6 until the next title or content update sets it back to
        /// 1.
        /// </summary>
        private void lpIni_WriteDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    if (pointValue[pointValue.Keys.First()] == "OK")
                    {
                        LED_Key++;
                        if (LED_Key <= 5)
                        {
                            switch (LED_Key)
                            {
                                case 2:
                                    lpIni.WriteData(LEDIP, 26, strLED[1].PadRight(12, ' '), LEDDeviceService.CommandCode.CL, "02");
                                    break;
                                case 3:
                                    lpIni.WriteData(LEDIP, 26, strLED[2].PadRight(12, ' '), LEDDeviceService.CommandCode.CL, "03");
                                    break;
                                case 4:
                                    lpIni.WriteData(LEDIP, 26, strLED[3].PadRight(12, ' '), LEDDeviceService.CommandCode.CL, "04");
                                    break;
                                case 5:
                                    lpIni.WriteData(LEDIP, 26, strLED[4].PadRight(12, ' '), LEDDeviceService.CommandCode.CL, "05");
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.顯示);
            }
        }
        #endregion
    }
}
