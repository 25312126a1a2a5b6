/*
 * Gives an operator manual control over one scale's valves and air pump by reading and writing
 * bits on a Fatek PLC. UcLoad binds the live weight display by ScaleNo, creates a reader and a
 * writer, picks the device group and starts a background loop that reads every address in that
 * group once a second. Each read result is moved onto the UI thread, where it sets the button
 * images and the cached status flags. Clicks use those cached flags to decide whether to write 0
 * or 1, and intake valve clicks also send an area and bucket number. UcLoad must run before any
 * click or OffButtonStatus, since it sets gg and both protocol objects; Dispose stops the loop.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucManualInterfaceP3.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceP3 : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Device group chosen in UcLoad. Every Title-to-address lookup in this control goes
        /// through it, so it is null until UcLoad has run.
        /// </summary>
        Group gg;
        FatekProtocol fpReadButtonStatus;
        FatekProtocol fpWrite;

        /// <summary>
        /// Resolved when the control is constructed. It is null if no service is named "Scale01",
        /// and then UcLoad fails on the group lookup.
        /// </summary>
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        string DeviceGroupName = string.Empty;
        bool HasWorkingIntakeValve = false;//是否有进料阀门在工作
        /// <summary>
        /// Indices 0-5 hold the children of gdIntakeValve1 and indices 6-11 those of
        /// gdIntakeValve2, in child order.
        /// </summary>
        bool[] IntakeValveStatus = new bool[12];//12个进料阀门的工作状态
        bool AirMachineStatus;//气泵状态
        bool BlowdownValveStatus;//放料阀门状态

        bool ValveToAStatus;//P端来料切换到A工段
        bool ValveToBStatus;//P端来料切换到B工段
        private AutoScale.BLL.AWS.B_MainForm bm = new AutoScale.BLL.AWS.B_MainForm();

        public ucManualInterfaceP3()
        {
            InitializeComponent();
        }

        public string ScaleNo { get; set; }

        /// <summary>
        /// Set true by ReadButtonStatus and cleared by Dispose; the polling loop checks it on each
        /// cycle.
        /// </summary>
        bool isRead = false;
        public void UcLoad()
        {
            try
            {
                // Any ScaleNo other than "1" to "3" leaves the display's DataContext as it was.
                switch (this.ScaleNo)
                {
                    case "1":
                        ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }
                // Every ScaleNo except "1" maps to AssistantScale, so scale "3" uses the same
                // group as scale "2".
                DeviceGroupName = this.ScaleNo == "1" ? "MasterScale" : "AssistantScale";

                //写
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

                //读
                fpReadButtonStatus = new FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

                // If no group has this name, gg is null and the foreach below throws, which is
                // rethrown to the caller.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                List<string> lst = new List<string>();
                foreach (Device d in gg.listDevices)
                {
                    lst.Add(d.IO_Address);
                }
                string[] strArr = lst.ToArray();

                // The read list holds every address in the group, including the AreaNo and
                // BucketNo entries.
                ReadButtonStatus(strArr);
            }
            catch { throw; }
        }

        /// <summary>
        /// 读取按钮状态
        /// </summary>
        /// <param name="strArr"></param>
        void ReadButtonStatus(string[] strArr)
        {
            try
            {
                isRead = true;

                System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
                {
                    try
                    {
                        // Polls once per second until Dispose clears isRead. A failed read is
                        // skipped and polling goes on with the next cycle.
                        while (isRead)
                        {
                            try
                            {
                                // The same address array is read on each cycle, and the port
                                // string is parsed again each time.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.SingleBitsRead, strArr);
                            }
                            catch (Exception)
                            {
                            }
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                t.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 监测按钮状态事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Invoke runs the image and flag updates on the UI thread, which owns the Image
                // controls, and blocks the calling thread until they finish.
                this.Dispatcher.Invoke(() =>
                {
                    // Counts the open intake valves. For example, if valves 2 and 9 read as on, n
                    // is 2 and HasWorkingIntakeValve becomes true.
                    int n = 0;//进料阀门工作数量

                    //进料阀门
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int tempN = 0;
                        Image img = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(pointValue, img, ref tempN);
                        IntakeValveStatus[i] = tempN == 1;
                        n = n + tempN;
                    }
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int tempN = 0;
                        Image img = (Image)gdIntakeValve2.Children[i];
                        BindReadValue(pointValue, img, ref tempN);
                        // The offset of 6 places the second grid after the first: its child 0 is
                        // stored at IntakeValveStatus[6].
                        IntakeValveStatus[i + 6] = tempN == 1;
                        n = n + tempN;
                    }
                    HasWorkingIntakeValve = n > 0;

                    //气泵、放料阀门
                    n = 0;
                    BindReadValue(pointValue, imgAirMachine, ref n);
                    AirMachineStatus = n > 0;
                    n = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref n);
                    BlowdownValveStatus = n > 0;

                    n = 0;
                    BindReadValue(pointValue, imgValveToA, ref n);
                    ValveToAStatus = n > 0;
                    n = 0;
                    BindReadValue(pointValue, imgValveToB, ref n);
                    ValveToBStatus = n > 0;
                });
            }
            catch (Exception ex)
            {
                // A failure here shows a message box, and this can repeat on each poll cycle.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 更新界面状态显示
        /// </summary>
        /// <param name="pointValue"></param>
        /// <param name="img"></param>
        /// <param name="n"></param>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img, ref int n)
        {
            try
            {
                // The image's Tag must equal a device Title. If none matches, d is null, and the
                // exception is rethrown to the caller's handler.
                Device d = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address))
                {
                    // Only the string "0" counts as off. Any other value shows the "on" image, and
                    // an address missing from the result shows as off.
                    if (pointValue[d.IO_Address] == "0")
                    {
                        img.Source = new BitmapImage(new Uri(@"/AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                        n = 0;
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri(@"/AutoWeighingSystem;component/Images/ManualButton4.png", UriKind.RelativeOrAbsolute));
                        n = 1;
                    }
                }
                else
                {
                    img.Source = new BitmapImage(new Uri(@"/AutoWeighingSystem;component/Images/ManualButton3.png", UriKind.RelativeOrAbsolute));
                    n = 0;
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// 开启手动操作模式时，关闭进料阀、气泵、放料阀的按钮状态
        /// </summary>
        public void OffButtonStatus()
        {
            // Writes 0 to every group address whose first letter is M (in either case) and leaves
            // all other addresses alone.
            try
            {
                List<string> lst = new List<string>();

                foreach (Device d in gg.listDevices)
                {
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M")
                        lst.Add(d.IO_Address);
                }

                // For example, three M addresses give a 3x2 array whose rows are (address, "0").
                string[,] arrData = new string[lst.Count, 2];
                for (int j = 0; j < lst.Count; j++)
                {
                    arrData[j, 0] = lst[j];
                    arrData[j, 1] = "0";
                }
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.SingleBitWrite, arrData);
            }
            catch { throw; }
        }


        private void imgIntakeValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string s = img.Tag.ToString();
                // The last two characters of the Tag give the 1-based valve number. For example, a
                // Tag ending "07" gives 7, which maps to IntakeValveStatus[6]. A Tag shorter than
                // two characters throws.
                int n = int.Parse(s.Substring(s.Length - 2, 2));
                WriteIntakeValveStatus(n, s);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Only one intake valve may be open at a time. A click on a closed valve is
                // refused while any other valve is open.
                if (this.HasWorkingIntakeValve && !this.IntakeValveStatus[i - 1])
                {
                    string tip = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(tip);
                    return;
                }

                int areaNo = 0;//区域号
                int bucketNo = 0;//料桶号

                // The pipe-to-bucket mapping for this scale and valve must yield exactly one row,
                // otherwise nothing is written.
                System.Data.DataTable dt = bm.GetBucketNoForManualMode(int.Parse(this.ScaleNo), i);
                if (dt.Rows.Count != 1)
                {
                    var tip = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(tip);
                    return;
                }
                areaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                bucketNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                // Area 0 is accepted, but the bucket number must be at least 1.
                if (areaNo < 0 || bucketNo < 1)
                {
                    var tip = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(tip);
                    return;
                }

                string[,] arrData = new string[3, 2];

                Device d1 = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                arrData[0, 0] = d1.IO_Address;
                // This toggles the valve: if the clicked valve is cached as open, it writes 0,
                // otherwise 1. Closing also sends area and bucket as 0.
                arrData[0, 1] = this.HasWorkingIntakeValve && this.IntakeValveStatus[i - 1] ? "0" : "1";
                if (arrData[0, 1] == "0")
                {
                    areaNo = 0;
                    bucketNo = 0;
                }
                d1 = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                arrData[1, 0] = d1.IO_Address;
                arrData[1, 1] = new global::Common.Function().Convert10To16(areaNo, 4);
                d1 = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                arrData[2, 0] = d1.IO_Address;
                arrData[2, 1] = new global::Common.Function().Convert10To16(bucketNo, 4);

                // All three rows (valve bit, area number and bucket number) go in one write call.
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.SingleBitWrite, arrData);

                // After an open, the flags are set right away, so a second click before the next
                // poll is treated as a close. After a close, the flags stay until the next poll
                // clears them.
                if (arrData[0, 1] == "1")
                {
                    this.HasWorkingIntakeValve = true;
                    this.IntakeValveStatus[i - 1] = true;
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Write results are not used here; the next poll refreshes the displayed state.
        /// </summary>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        private void imgOtherValve_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string s = img.Tag.ToString();
                // Clicks on images whose Tag is not one of these four are ignored.
                switch (s)
                {
                    case "AirMachine"://气泵
                        WriteOtherValveStatus(s, AirMachineStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(s, BlowdownValveStatus);
                        break;
                    case "ValveToA_P":
                        WriteOtherValveStatus(s, ValveToAStatus);
                        break;
                    case "ValveToB_P":
                        WriteOtherValveStatus(s, ValveToBStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// b is the cached current state, and the opposite value is written: a device cached as on
        /// gets "0", one cached as off gets "1".
        /// </summary>
        void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] arrData = new string[1, 2];
                Device d1 = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                arrData[0, 0] = d1.IO_Address;
                arrData[0, 1] = b ? "0" : "1";

                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.SingleBitWrite, arrData);
            }
            catch { throw; }
        }

        /// <summary>
        /// Only stops polling: the loop ends after its current one-second sleep. The event
        /// subscriptions stay in place.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
