/*
 * Gives the operator manual control of one scale's valves through PLC points, and shows the live
 * valve states. UcLoad picks a device group from ScaleNo, binds the weight displays, creates the
 * reader and writer FatekProtocol objects and starts a loop that reads every device address of the
 * group once a second. Each read result is passed to the UI thread, where valve images switch
 * between two button pictures and the in-memory valve flags are refreshed. Clicks on valve images
 * write PLC points, and those flags decide whether each write opens or closes a valve. UcLoad must
 * run before any click or OffButtonStatus, because it sets gg and fpWrite, and Dispose stops the
 * polling loop.
 */
using AutoScale.BLL.AWS;
using AutoScale.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucManualInterfaceL1.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceL1 : UserControl, IDisposable
    {
        /// <summary>
        /// Chosen once, when the control is constructed, as the first entry named "Scale01"; if
        /// none matches, ds is null and UcLoad throws when it reads ds.listGroups.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// Device group of the selected scale, set in UcLoad; every title-to-address lookup in this
        /// control searches its listDevices.
        /// </summary>
        private Group gg;
        private string DeviceGroupName = string.Empty;
        private FatekProtocol fpReadButtonStatus;
        private FatekProtocol fpWrite;
        /// <summary>
        /// True when the last poll saw any intake valve open; WriteIntakeValveStatus also sets it
        /// right after an open command, before the next poll confirms it.
        /// </summary>
        private bool HasWorkingIntakeValve = false;
        /// <summary>
        /// Slot i holds child i of gdIntakeValve1 and slot j + 4 holds child j of gdIntakeValve2,
        /// so slot index equals intake pipe number minus one.
        /// </summary>
        private bool[] IntakeValveStatus = new bool[8];
        private bool BlowdownValveStatus;
        private bool RelayTankBlowdownValveStatus;
        private bool AirBlowingValveForLiquidStatus;
        private B_MainForm bm = new AutoScale.BLL.AWS.B_MainForm();
        public ucManualInterfaceL1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Keeps the polling loop in ReadButtonStatus running; ReadButtonStatus sets it true and
        /// Dispose sets it false.
        /// </summary>
        private bool isRead = false;
        public string ScaleNo { get; set; }
        public void UcLoad()
        {
            try
            {
                // When the liquid M section flag is off, a different background is used and the
                // relay tank blowdown, liquid air-blowing and bd1/bd2 elements are hidden.
                if (!global::Common.Mtd.liquidMSection)
                {
                    imgBg.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/AWS_ManualInterface_L1a.png", UriKind.RelativeOrAbsolute));
                    imgBlowdownRelayTank.Visibility = Visibility.Hidden;
                    imgAirBlowingValveForLiquid.Visibility = Visibility.Hidden;
                    bd1.Visibility = Visibility.Hidden;
                    bd2.Visibility = Visibility.Hidden;
                }
                // Only "1", "2" and "3" are handled; any other ScaleNo leaves DeviceGroupName
                // empty and the displays unbound, and the group lookup below then searches for an
                // empty name.
                switch (ScaleNo)
                {
                    case "1":
                        DeviceGroupName = "MasterScale";
                        this.ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        DeviceGroupName = "AssistantScale";
                        this.ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        DeviceGroupName = "LiquidScale";
                        this.ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }

                // Handlers are attached before polling starts so the first read result is already
                // handled.
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;
                fpReadButtonStatus = new FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();
                // Every device address in the group is polled, not only the M points that
                // OffButtonStatus writes.
                List<string> list = new List<string>();
                foreach (var i in gg.listDevices)
                {
                    list.Add(i.IO_Address);
                }
                string[] strArr = list.ToArray();
                ReadButtonStatus(strArr);
            }
            catch
            {
                throw;
            }
        }

        private void ReadButtonStatus(string[] strArr)
        {
            try
            {
                isRead = true;
                // The loop runs on a thread-pool task, so Thread.Sleep blocks that task and not
                // the UI.
                var Task = new Task(() =>
                {
                    try
                    {
                        while (isRead)
                        {
                            // This polls once a second until Dispose clears isRead. A failed read
                            // is skipped and polling goes on with the next cycle.
                            try
                            {
                                // No value is returned here; results are handled in
                                // fpReadButtonStatus_ReadMixedDataComplete, subscribed in UcLoad.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.读多组非连续M, strArr);
                            }
                            catch (Exception)
                            {
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                Task.Start();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Dispatcher.Invoke moves the image and flag updates onto the UI thread and waits for
        /// them, so the polling loop pauses until the screen is refreshed; an exception inside the
        /// update comes back through Invoke and is shown in a message box.
        /// </summary>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    int nSum = 0;

                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int n = 0;
                        Image u = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(pointValue, u, ref n);
                        // For example, if child 2 of gdIntakeValve1 reads "1",
                        // IntakeValveStatus[2] becomes true and nSum grows by one.
                        IntakeValveStatus[i] = n == 1;
                        nSum += n;
                    }

                    for (int j = 0; j < gdIntakeValve2.Children.Count; j++)
                    {
                        int n = 0;
                        Image u = (Image)gdIntakeValve2.Children[j];
                        BindReadValue(pointValue, u, ref n);
                        IntakeValveStatus[j + 4] = n == 1;
                        nSum += n;
                    }
                    // Recomputed on every poll, so it replaces the value set after an open command
                    // and also clears it after a close once the PLC reports it.
                    HasWorkingIntakeValve = nSum > 0;
                    nSum = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref nSum);
                    BlowdownValveStatus = nSum > 0;
                    nSum = 0;
                    BindReadValue(pointValue, imgBlowdownRelayTank, ref nSum);
                    RelayTankBlowdownValveStatus = nSum > 0;
                    nSum = 0;
                    BindReadValue(pointValue, imgAirBlowingValveForLiquid, ref nSum);
                    AirBlowingValveForLiquidStatus = nSum > 0;
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Finds the device whose Title equals the image Tag and sets n from the polled value: "0"
        /// gives ManualButton3 and n = 0, any other value gives ManualButton4 and n = 1, and an
        /// address missing from the result counts as 0. If no device has that title, d is null and
        /// reading IO_Address throws.
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img
            , ref int n)
        {
            try
            {
                Device d = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address))
                {
                    if (pointValue[d.IO_Address] == "0")
                    {
                        img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                        n = 0;
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton4.png", UriKind.RelativeOrAbsolute));
                        n = 1;
                    }
                }
                else
                {
                    img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                    n = 0;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Writes "0" in one call to every group address whose first letter is M in either case;
        /// other addresses are skipped. The status flags are not changed here and follow on the
        /// next poll.
        /// </summary>
        public void OffButtonStatus()
        {
            try
            {
                List<string> list = new List<string>();
                foreach (var i in gg.listDevices)
                {
                    if (i.IO_Address.Substring(0, 1).ToUpper() == "M")
                        list.Add(i.IO_Address);
                }
                string[,] strArr = new string[list.Count, 2];
                //开关状态全置为0
                for (int j = 0; j < list.Count; j++)
                {
                    strArr[j, 0] = list[j];
                    strArr[j, 1] = "0";
                }
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.写多组非连续M, strArr);
            }
            catch
            {
                throw;
            }
        }

        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string s = img.Tag.ToString();
                // The last two characters of the Tag give the pipe number, for example a Tag
                // ending in "03" gives i = 3, so slot 2 of IntakeValveStatus; the full Tag is used
                // as the device title.
                WriteIntakeValveStatus(int.Parse(s.Substring(s.Length - 2, 2)), s);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 为了保证安全，开始前，先判断物料管道是否与料桶连通，
        /// </summary>
        /// <param name="i">进料管道号</param>
        /// <param name="s">设备名</param>
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Only one intake valve may be open at a time: if one is open and the clicked one
                // is not, the request is refused. Clicking the valve that is open passes and
                // closes it below. i must be 1 to 8 or the array index throws.
                if (HasWorkingIntakeValve && !IntakeValveStatus[i-1])
                {
                    //未关闭其他进料阀，无法打开此进料阀！
                    string msg = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591")?.ToString();
                    MessageBox.Show(msg);
                    return;
                }
                int a = 0, b = 0;
                // The scale number and pipe number must map to exactly one bucket row; zero or
                // several rows stop the write.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (dt.Rows.Count != 1)
                {
                    //进料管道与料桶匹配出错
                    string msg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592")?.ToString();
                    MessageBox.Show(msg);
                    return;
                }
                a = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                b = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                // Area 0 is accepted, but the PLC bucket number must be at least 1.
                if (a < 0 || b < 1)
                {
                    //进料管道与料桶匹配出错
                    string msg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592")?.ToString();
                    MessageBox.Show(msg);
                    return;
                }
                string[,] strArr = new string[3, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                // Writes "0" when the clicked valve is the open one, otherwise "1". For example,
                // with pipe 3 open, clicking pipe 3 closes it and sends area and bucket as 0.
                strArr[0, 1] = HasWorkingIntakeValve&&IntakeValveStatus[i-1] ? "0" : "1";
                if (strArr[0, 1] == "0")
                {
                    a = 0;
                    b = 0;
                }

                d = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                strArr[1, 0] = d.IO_Address;
                // Area and bucket are converted by Convert10To16 with a width of 4 before being
                // written as PLC values.
                strArr[1, 1] = new Function().Convert10To16(a, 4);
                d = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                strArr[2, 0] = d.IO_Address;
                strArr[2, 1] = new Function().Convert10To16(b, 4);
                // The valve point and the area and bucket points go out in one write, so all three
                // reach the PLC in one request.
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.写多组非连续M, strArr);
                // Flags are set at once after an open so a quick click on another intake valve is
                // refused before the next poll; after a close they stay set until a poll reports
                // the valve as closed.
                if (strArr[0, 1] == "1")
                {
                    HasWorkingIntakeValve = true;
                    IntakeValveStatus[i - 1] = true;
                }
            }
            catch
            {
                throw;
            }
        }

        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string s = img.Tag.ToString();
                // The Tag selects which polled flag decides the direction; any other Tag does
                // nothing.
                switch (s)
                {
                    case "AirBlowingValveForLiquid":
                        WriteOtherValveStatus(s, AirBlowingValveForLiquidStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(s, BlowdownValveStatus);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(s, RelayTankBlowdownValveStatus);
                        break;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Writes "0" when b says the valve is open and "1" otherwise, which flips the valve; the
        /// flag itself is left for the next poll to update.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] strArr = new string[1, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                strArr[0, 1] = b ? "0" : "1";
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.写多组非连续M, strArr);

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only the polling flag is cleared; the loop ends after its current read and sleep, up to
        /// about a second later, and the event handlers stay attached.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
