/*
 * Drives a manual-control panel for a weighing scale's valves and air pump over a PLC link. UcLoad
 * needs ScaleNo set first. It binds the live weight display, picks the scale's device group and
 * starts a background loop that reads every group address once a second. Each read result is
 * mapped back onto the valve images and into the status flags. Clicks on valve images use those
 * flags to decide whether to write an open or a close value, and intake valves also write area and
 * bucket numbers from a database lookup. Dispose stops the read loop, and OffButtonStatus writes
 * zero to every M address in the group.
 */
namespace AutoWeighingSystem.UserControls
{
    using AutoScale.BLL.AWS;
    using AutoWeighingSystem.Business.Common.SystemClass;
    using Common;
    using DeviceService;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    public partial class ucManualInterfaceP1 : UserControl, IDisposable
    {
        /// <summary>
        /// Device group chosen in UcLoad. Every read, write and image lookup goes through its
        /// devices, so it must be set before any click or poll result is handled.
        /// </summary>
        private Group gg;

        public string ScaleNo { get; set; }

        #region DeviceService-连接-读写数据
        /// <summary>
        /// The first device service named Scale01, found once when the control is built. Its IP,
        /// port and station number address every read and write.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = AutoWeighingSystem.Business.Common.SystemClass.LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        private string DeviceGroupName = string.Empty;
        private FatekProtocol fpReadButtonStatus;  //把开关状态读到界面上
        private FatekProtocol fpWrite;  //控制开关
        #endregion

        #region 交互开关状态
        /// <summary>
        /// Set from the last poll and after an open write; it gates opening a second intake valve.
        /// </summary>
        private bool HasWorkingIntakeValve = false;   //有开启的进料阀
        /// <summary>
        /// One entry per intake valve image: entries 0 to 5 come from the first grid and 6 onward
        /// from the second. A tag such as I3 maps to index 2.
        /// </summary>
        private bool[] IntakeValveStatus = new bool[12];   //进料阀状态
        private bool AirMachineStatus;   //气泵状态
        private bool BlowdownValveStatus;   //电磁阀状态
        private bool RelayTankBlowdownValveStatus; //中转料斗气泵电磁阀
        #endregion

        private B_MainForm bm = new B_MainForm();
        public ucManualInterfaceP1()
        {
            InitializeComponent();
            
            // Reads and writes use separate protocol objects, each with its own completion
            // handler; write results are ignored.
            fpWrite = new FatekProtocol();
            ((FatekProtocolYH)fpWrite).WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;
            fpReadButtonStatus = new FatekProtocol();
            ((FatekProtocolYH)fpReadButtonStatus).ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;
        }

        public void UcLoad()
        {
            try
            {
                // Any other ScaleNo leaves the display bindings unchanged.
                switch (ScaleNo)
                {
                    case "1":
                        this.ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        this.ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        this.ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        this.middleScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }
                //Primary, Deputy, Liquid
                DeviceGroupName = ScaleNo == "1" ? "MasterScale" : "AssistantScale";
                // Only ScaleNo 1 uses MasterScale; 2, 3 and any other value use AssistantScale.
                gg = this.ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                // Every device address in the group is polled, not only the button addresses.
                List<string> listReadAddresses = new List<string>();
                foreach (Device device in gg.listDevices)
                {
                    listReadAddresses.Add(device.IO_Address);
                }
                string[] reads = listReadAddresses.ToArray();
                ReadButtonStatus(reads);
            }
            catch { throw; }            
        }
        /// <summary>
        /// True from the start of polling until Dispose. The loop checks it once per cycle, so it
        /// can run up to about a second after Dispose.
        /// </summary>
        private bool isRead = false;
        private void ReadButtonStatus(string[] strArr)
        {
            try
            {
                isRead = true;
                Action action = new Action(() =>
                {
                    try
                    {
                        // Polls once a second until Dispose clears isRead. A failed read is skipped
                        // and polling goes on with the next cycle.
                        while (isRead)
                        {
                            try
                            {
                                ((FatekProtocolYH)fpReadButtonStatus).ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.READ_D, strArr);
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
                // The loop runs on a task so the one-second sleep does not block the UI thread.
                // The task is not kept, so only isRead can stop it.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(action);
                task.Start();
            }
            catch (Exception)
            {
            }
        }

        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Images and flags are updated on the UI thread, which keeps them in step with the
                // click handlers that read the flags.
                base.Dispatcher.Invoke(new Action(() =>
                {
                    int n = 0;
                    for (int i = 0; i < this.gdIntakeValve1.Children.Count; i++)
                    {
                        int v = 0;
                        Image imgCtrl = (Image)this.gdIntakeValve1.Children[i];
                        BindReadValue(pointValue, imgCtrl, ref v);
                        // Each grid child must be an Image whose Tag names a device title; a cast
                        // failure ends the update and shows the message.
                        IntakeValveStatus[i] = v == 1;
                        n += v;
                    }
                    for (int j = 0; j < this.gdIntakeValve2.Children.Count; j++)
                    {
                        int v = 0;
                        Image imgCtrl = (Image)this.gdIntakeValve2.Children[j];
                        BindReadValue(pointValue, imgCtrl, ref v);
                        IntakeValveStatus[j + 6] = v == 1;
                        n += v;
                    }
                    // n counts open intake valves. For example, values 0, 1, 0 across the grids
                    // give n = 1 and mark a valve as working.
                    HasWorkingIntakeValve = n > 0;
                    n = 0;
                    // n is reset before each single-valve read so the flag reflects only that
                    // device.
                    BindReadValue(pointValue, imgAirMachine, ref n);
                    AirMachineStatus = n > 0;
                    n = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref n);
                    BlowdownValveStatus = n > 0;
                    n = 0;
                    BindReadValue(pointValue, imgBlowdownRelayTank, ref n);
                    RelayTankBlowdownValveStatus = n > 0;
                }));
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Finds the device whose Title matches the image Tag. It shows ManualButton3 with n = 0
        /// when the value is "0" or the address is missing from the result, and ManualButton4 with
        /// n = 1 for any other value. If the lookup throws, for example on a null Tag or no
        /// matching device, n keeps the caller's value.
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img, ref int n)
        {
            try
            {
                Device d = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                if(pointValue.Keys.Contains(d.IO_Address))
                {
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
            catch
            {
                //uc放在了tabcontrol里，所以默认加载其他uc并非手动模式
            }
        }

        public void OffButtonStatus()
        {
            try
            {
                List<string> adds = new List<string>();
                foreach (Device d in gg.listDevices)
                {
                    // Only addresses whose first letter is M, in either case, are cleared; for
                    // example M12 is written with 0 while D100 is skipped.
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M")
                        adds.Add(d.IO_Address);
                }
                // Each row holds an address and its value, the shape WriteMixedData takes.
                string[,] arrWrites = new string[adds.Count, 2];
                for (int i = 0; i < adds.Count; i++)
                {
                    arrWrites[i, 0] = adds[i];
                    arrWrites[i, 1] = "0";
                }
                ((FatekProtocolYH)fpWrite).WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WRITE_M, arrWrites);
            }
            catch { }
        }

        #region 进料阀举例：开阀前要查询一下，如果有已经打开的进料阀就弹提示框，让先关闭之前的

        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image imgCtrl = (Image)sender;
                string strImgTag = imgCtrl.Tag.ToString();    //如 I1
                // The tag number after the first character is the one-based valve number, so I1
                // gives 1.
                int intNo = int.Parse(strImgTag.Substring(1));
                WriteIntakeValveStatus(intNo, strImgTag);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Opening is refused while another intake valve is open; clicking the open valve
                // itself passes through to close it.
                if (HasWorkingIntakeValve && IntakeValveStatus[i - 1] == false)
                {
                    //开阀时要判断是否其它阀已经打开
                    string strMsg = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }
                int intAreaNo = 0, intBucketNo = 0;
                // Exactly one row must map this scale and valve to an area and PLC bucket number.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (dt.Rows.Count != 1)
                {
                    string strMsg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }
                intAreaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                intBucketNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                // Area 0 is accepted, but bucket numbers start at 1.
                if (intAreaNo < 0 || intBucketNo < 1)
                {
                    string strMsg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }

                string[,] strArr = new string[3, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                // Writes 0 to close an open valve and 1 otherwise; closing also sends area and
                // bucket 0.
                strArr[0, 1] = HasWorkingIntakeValve && IntakeValveStatus[i - 1] ? "0" : "1";
                if (strArr[0, 1] == "0")
                {
                    intAreaNo = 0;
                    intBucketNo = 0;
                }

                d = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                strArr[1, 0] = d.IO_Address;
                // Area and bucket numbers pass through Convert10To16 with a width argument of 4
                // before being written.
                strArr[1, 1] = new Function().Convert10To16(intAreaNo, 4);

                d = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                strArr[2, 0] = d.IO_Address;
                strArr[2, 1] = new Function().Convert10To16(intBucketNo, 4);

                ((FatekProtocolYH)fpWrite).WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WRITE_M, strArr);

                // Flags are set right after an open write so a second open is refused before the
                // next poll. Closing leaves them for the next poll to clear.
                if (strArr[0, 1] == "1")
                {
                    HasWorkingIntakeValve = true;
                    IntakeValveStatus[i-1] = true;
                }
            }
            catch { throw; }
        }

        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        #region 其他阀的举例

        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image imgCtrl = (Image)sender;
                string strImgTag = imgCtrl.Tag.ToString();
                switch (strImgTag)
                {
                    case "AirMachine":
                        WriteOtherValveStatus(strImgTag, AirMachineStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(strImgTag, BlowdownValveStatus);
                        break;
                    case "RelayTankBlowdownValve":
                        WriteOtherValveStatus(strImgTag, RelayTankBlowdownValveStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Toggles one valve or pump: if the current flag b is true it writes 0, and if false it
        /// writes 1. The flag comes only from the last poll and is not changed here.
        /// </summary>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] strArr = new string[1, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                strArr[0, 1] = b ? "0" : "1";
                ((FatekProtocolYH)fpWrite).WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WRITE_M, strArr);
            }
            catch { throw; }
                      
        }
        #endregion
        /// <summary>
        /// Only stops the polling loop; the protocol event handlers stay attached.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
