/*
 * Gives manual control of the intake valves, the air machine valve and the blowdown valve on one
 * scale, and shows their live state. UcLoad must run first: it binds the weight display, picks a
 * device group from ScaleNo and starts a background task that reads every address in the group
 * about once a second. Each read result is handed back on the UI thread, where the valve images
 * and the status fields are refreshed from it. Clicks use those status fields to decide whether to
 * send an open ("1") or close ("0") bit to the PLC through a separate write protocol object.
 * Dispose stops the polling loop, and OffButtonStatus writes "0" to every M address in the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;
using DeviceService.NetWork;

using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Data;
using AutoScale.BLL.AWS;

namespace AutoWeighingSystem.UserControls
{
    public partial class ucManualInterfaceP2 : UserControl, IDisposable
    {
        /// <summary>
        /// Device group chosen in UcLoad; the poll address list and every Title lookup come from
        /// it, so nothing else works before UcLoad has run.
        /// </summary>
        private Group gg;
        /// <summary>
        /// "1", "2" and "3" each pick a real-time value, but only "1" picks the MasterScale group;
        /// any other value, "3" included, uses AssistantScale.
        /// </summary>
        public string ScaleNo { get; set; }

        /// <summary>
        /// Set when the control is constructed and always the "Scale01" entry whatever ScaleNo is;
        /// its IP, Port and StationNo address every read and write.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        private string DeviceGroupName = string.Empty;
        public ucManualInterfaceP2()
        {
            InitializeComponent();
        }

        public void UcLoad()
        {
            try
            {
                // A ScaleNo outside "1" to "3" leaves the display's DataContext as it was.
                switch (ScaleNo)
                {
                    case "1":
                        this.ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        this.ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        this.ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }
                DeviceGroupName = ScaleNo == "1" ? "MasterScale" : "AssistantScale";

                // Reads and writes use separate protocol objects, so read completions reach only
                // the status handler and write completions reach only the empty write handler.
                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpWrite_WriteMixedDataComplete);

                fpReadButtonStatus = new FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpReadButtonStatus_ReadMixedDataComplete);

                // If the group name matches nothing, gg is null and the loop below throws, which
                // UcLoad passes on to its caller.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                List<string> lstAddress = new List<string>();
                foreach (var item in gg.listDevices)
                {
                    lstAddress.Add(item.IO_Address);
                }
                string[] strArr = lstAddress.ToArray();

                // Polling starts only after the protocol handlers are attached and gg is set,
                // because the read handler looks devices up in gg.
                ReadButtonStatus(strArr);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Polls every address in the group once per second until Dispose clears isRead. A failed
        /// read, including one on a non-numeric port, is skipped and polling goes on.
        /// </summary>
        private void ReadButtonStatus(string[] strArr)
        {
            isRead = true;
            try
            {
                Task t = new Task(() =>
                {
                    try
                    {
                        while (isRead)
                        {
                            try
                            {
                                // Reads all group addresses with ReadBit; the result arrives in
                                // fpReadButtonStatus_ReadMixedDataComplete as a dictionary keyed
                                // by IO address.
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ReadBit, strArr);
                            }
                            catch (Exception)
                            {
                            }
                            // The pause follows every attempt, failed or not, so a PLC that cannot
                            // be reached is retried once a second and never in a tight loop.
                            System.Threading.Thread.Sleep(1000);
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
        /// The handler can be raised off the UI thread, so all image and status updates go through
        /// Dispatcher.Invoke; an exception from them is shown in a message box.
        /// </summary>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

            try
            {


                this.Dispatcher.Invoke(new Action(() =>
                {
                    //读取进料阀状态
                    int n = 0;
                    // Child i of the first grid fills slot i, and child i of the second fills slot
                    // i + 6. Each grid must hold at most six images for the slots to stay apart
                    // within the twelve.
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int m = 0;
                        Image item = (Image)(gdIntakeValve1.Children[i]);
                        BindReadValue(pointValue, item, ref m);
                        IntakeValveStatus[i] = m == 1;
                        // n counts how many intake valves read as open; for example, two open
                        // valves give n = 2 and HasWorkingIntakeValve = true.
                        n += m;
                    }
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int m = 0;
                        Image item = (Image)(gdIntakeValve2.Children[i]);
                        BindReadValue(pointValue, item, ref m);
                        IntakeValveStatus[i + 6] =  m == 1;
                        n += m;
                    }
                    HasWorkingIntakeValve = n > 0;

                    //读取气动球阀、放料阀
                    n = 0;
                    BindReadValue(pointValue, imgAirMachine, ref n);
                    AirMachineStatus =  n > 0;

                    n = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref n);
                    BlowdownValveStatus = n > 0;
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sets n to 1 and shows ManualButton4 only when the device's address is in the result with
        /// a value other than "0". A value of "0" or a missing key gives n = 0 and ManualButton3.
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img ,ref int n)
        {
            try
            {
                // The Image's Tag must equal a device Title. If nothing matches, dev is null and
                // the key lookup throws.
                Device dev = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                if (pointValue.Keys.Contains(dev.IO_Address))
                {
                    if (pointValue[dev.IO_Address] == "0")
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
        /// 组件退出时，关闭按钮所有开关
        /// </summary>
        public void OffButtonStatus()
        {
            try
            {
                List<string> lstAddress = new List<string>();
                foreach (var item in gg.listDevices)
                {
                    // Only addresses whose first letter is M or m are reset; other address kinds
                    // in the group are left as they are.
                    if (item.IO_Address.Substring(0, 1).ToUpper() == "M")
                        lstAddress.Add(item.IO_Address);
                }
                // Row i pairs one address with the value "0", so all the M bits are written off in
                // a single call.
                string[,] strArr = new string[lstAddress.Count, 2];
                for (int i = 0; i < lstAddress.Count; i++)
                {
                    strArr[i, 0] = lstAddress[i];
                    strArr[i, 1] = "0";
                }
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteBit, strArr);
            }
            catch
            {
                throw;
            }
        }
        FatekProtocol fpReadButtonStatus;
        FatekProtocol fpWrite;

        #region 手动模式进料阀、气动球阀和放料阀开关

        /// <summary>
        /// true-存在打开的进料阀，false-不存在打开的进料阀
        /// </summary>
        private bool HasWorkingIntakeValve = false;
        /// <summary>
        /// true-打开，false-关闭
        /// </summary>
        private bool[] IntakeValveStatus = new bool[6 * 2];
        /// <summary>
        /// true-打开，false-关闭
        /// </summary>
        private bool AirMachineStatus = false;

        /// <summary>
        /// true-打开，false-关闭
        /// </summary>
        private bool BlowdownValveStatus = false;


        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string tag = img.Tag.ToString();

                // The last two characters of the tag give the valve number; for example, a tag
                // ending in "07" gives valve 7, which maps to status slot 6, the first image of
                // gdIntakeValve2.
                WriteIntakeValveStatus(int.Parse(tag.Substring(tag.Length - 2, 2)), tag);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 写出进料阀的值
        /// </summary>
        /// <param name="i">进料阀编号</param>
        /// <param name="s">进料阀对应Device.Title</param>
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Only one intake valve may be open at a time. If valve 2 is open and valve 5 is
                // clicked, the click is refused. Clicking valve 2 itself goes on and closes it.
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    string warning = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(warning);
                    return;
                }
                int AreaNo = 0;
                int BucketNo = 0;
                // The scale and valve numbers must match exactly one row, with AreaNo of at least
                // 0 and PlcBucketNo of at least 1, before anything is written.
                DataTable dtBucketNo = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (dtBucketNo.Rows.Count != 1)
                {
                    string warning = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(warning);
                    return;
                }
                AreaNo = int.Parse(dtBucketNo.Rows[0]["AreaNo"].ToString());
                BucketNo = int.Parse(dtBucketNo.Rows[0]["PlcBucketNo"].ToString());
                if (AreaNo < 0 || BucketNo < 1)
                {
                    string warning = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(warning);
                    return;
                }
                string[,] strArr = new string[3, 2];
                Device dev = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = dev.IO_Address;
                // Writes "0" only when this valve currently reads as open; otherwise it writes
                // "1".
                strArr[0, 1] = (HasWorkingIntakeValve && IntakeValveStatus[i - 1]) ? "0" : "1";
                if (strArr[0, 1] == "0")
                {
                    // When the valve is closed, area and bucket are sent as 0 with it.
                    AreaNo = 0;
                    BucketNo = 0;
                }

                dev = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                strArr[1, 0] = dev.IO_Address;
                // The number is converted with Convert10To16 using a width of 4 before it is
                // written to the device titled AreaNo; BucketNo below is handled the same way.
                strArr[1, 1] = new Common.Function().Convert10To16(AreaNo, 4);
                dev = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                strArr[2, 0] = dev.IO_Address;
                strArr[2, 1] = new Common.Function().Convert10To16(BucketNo, 4);
                // The valve bit, area and bucket go out together in one WriteBit call.
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteBit, strArr);

                // An open is recorded at once, so a second click before the next poll is treated
                // as a close. A close is not recorded here; the next poll clears it.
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
                string tag = img.Tag.ToString();

                // Tags other than these two are ignored.
                switch (tag)
                {
                    case "AirMachine":
                        WriteOtherValveStatus(tag, AirMachineStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(tag, BlowdownValveStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// 写出其他阀的值（气动球阀和放料阀）
        /// </summary>
        /// <param name="s">气动球阀或放料阀对应Device.Title</param>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] strArr = new string[1, 2];
                Device dev = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = dev.IO_Address;
                // b is the last polled state, so an open valve is sent "0" and a closed one "1".
                strArr[0, 1] = b ? "0" : "1";
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.WriteBit, strArr);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        AutoScale.BLL.AWS.B_MainForm bm = new B_MainForm();
        /// <summary>
        /// Shared by the UI thread, which sets it, and the polling task, which reads it on each
        /// loop.
        /// </summary>
        private bool isRead = false;

        public void Dispose()
        {
            // The polling loop ends at its next check, up to about a second later. Handlers stay
            // attached and no valve is closed here; OffButtonStatus does that separately.
            isRead = false;
        }
    }
}
