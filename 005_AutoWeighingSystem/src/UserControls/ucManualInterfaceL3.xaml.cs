/*
 * Runs a manual valve panel for one scale: it polls the controller over FatekProtocol and turns
 * valve switches on or off when their images are clicked. UcLoad must run after ScaleNo is set. It
 * picks the device group, wires both protocol objects and starts a background read loop. Each read
 * result is applied on the UI thread: it repaints every valve image and refreshes the status
 * flags. Click handlers read those flags to decide whether to write "1" or "0". Dispose stops the
 * loop.
 */
using AutoScale.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucManualInterfaceL3.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceL3 : UserControl, IDisposable
    {
        /// <summary>
        /// Resolved once, when the control is constructed, from the device services loaded under
        /// the name "Scale01". The list must already be filled by then, and every read and write
        /// uses this entry's IP, port and station number.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        private Group gg;
        private string DeviceGroupName = string.Empty;

        /// <summary>
        /// Read and write go through separate protocol instances, so that each has its own
        /// completion event.
        /// </summary>
        private FatekProtocol fpReadButtonStatus;
        private FatekProtocol fpWrite;

        /// <summary>
        /// Set from the last poll. It is true when at least one intake valve reads as open. It is
        /// also set straight after opening a valve, so a second click made before the next poll is
        /// still blocked.
        /// </summary>
        private bool HasWorkingIntakeValve = false;
        /// <summary>
        /// Slots 0 onward hold the images of gdIntakeValve1, and slots 4 onward hold those of
        /// gdIntakeValve2. A valve number i is read from slot i - 1.
        /// </summary>
        private bool[] IntakeValveStatus = new bool[8];
        private bool BlowdownValveStatus = false;
        private bool RelayTankBlowdownValveStatus = false;
        private bool AirBlowingValveForLiquidStatus = false;
        private bool ValveToAStatus = false;
        private bool ValveToBStatus = false;

        AutoScale.BLL.AWS.B_MainForm bm = new AutoScale.BLL.AWS.B_MainForm();

        public ucManualInterfaceL3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be "1", "2" or "3" before UcLoad is called. Any other value leaves DeviceGroupName
        /// empty, so no device group is matched.
        /// </summary>
        public string ScaleNo { get; set; }

        public void UcLoad()
        {
            try
            {
                // Without the liquid M section, an alternate background is shown and the
                // relay-tank blowdown and air-blowing controls are hidden along with bd1 and bd2.
                if (!Common.Mtd.liquidMSection)
                {
                    imgBg.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/AWS_ManualInterface_L3a.png", UriKind.RelativeOrAbsolute));
                    imgBlowdownRelayTank.Visibility = Visibility.Hidden;
                    imgAirBlowingValveForLiquid.Visibility = Visibility.Hidden;
                    bd1.Visibility = Visibility.Hidden;
                    bd2.Visibility = Visibility.Hidden;
                }

                switch (ScaleNo)
                {
                    case "1":
                        DeviceGroupName = "MasterScale";
                        ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        DeviceGroupName = "AssistantScale";
                        ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        DeviceGroupName = "LiquidScale";
                        ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        middleScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }

                fpWrite = new FatekProtocol();
                fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

                fpReadButtonStatus = new FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

                // Every device address in the chosen group is polled, including the AreaNo and
                // BucketNo entries used when writing.
                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                List<string> strIo = new List<string>();
                foreach (var d in gg.listDevices)
                {
                    strIo.Add(d.IO_Address);
                }

                string[] strArr = strIo.ToArray();

                ReadButtonStatus(strArr);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Shared with the polling task. Dispose clears it, and the loop stops at its next check,
        /// up to about a second later.
        /// </summary>
        bool isRead = false;
        private void ReadButtonStatus(string[] strArr)
        {
            try
            {
                isRead = true;
                // Runs on a thread-pool task so that the blocking reads and the one-second sleep
                // never hold up the UI thread.
                Task t = new Task(() =>
                {
                    try
                    {
                        while (isRead)
                        {
                            // The controller is polled once per second until isRead is false. A
                            // failed read is skipped and polling goes on with the next cycle.
                            try
                            {
                                fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.Read_00, strArr);
                            }
                            catch (Exception)
                            {
                            }
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
                t.Start();

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Raised after each read with address-to-value pairs. The UI is updated through
        /// Dispatcher.Invoke because the read runs on the polling thread.
        /// </summary>
        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // n sums the per-valve results, so any open intake valve makes it positive and
                    // sets HasWorkingIntakeValve.
                    int n = 0;
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        int nn = 0;
                        Image img = (Image)gdIntakeValve1.Children[i];
                        BindReadValue(pointValue, img, ref nn);
                        IntakeValveStatus[i] = nn == 1 ? true : false;
                        n = n + nn;
                    }
                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int nn = 0;
                        Image img = (Image)gdIntakeValve2.Children[i];
                        BindReadValue(pointValue, img, ref nn);
                        // The offset of 4 keeps the second grid's valves from overwriting the
                        // first grid's slots in IntakeValveStatus.
                        IntakeValveStatus[i + 4] = nn == 1 ? true : false;
                        n = n + nn;
                    }
                    HasWorkingIntakeValve = n > 0 ? true : false;

                    // n is reset before each single valve, so each flag reflects only that valve's
                    // image.
                    n = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref n);
                    BlowdownValveStatus = n > 0 ? true : false;
                    n = 0;
                    BindReadValue(pointValue, imgBlowdownRelayTank, ref n);
                    RelayTankBlowdownValveStatus = n > 0 ? true : false;
                    n = 0;
                    BindReadValue(pointValue, imgAirBlowingValveForLiquid, ref n);
                    AirBlowingValveForLiquidStatus = n > 0 ? true : false;
                    n = 0;
                    BindReadValue(pointValue, imgValveToA, ref n);
                    ValveToAStatus = n > 0 ? true : false;
                    n = 0;
                    BindReadValue(pointValue, imgValveToB, ref n);
                    ValveToBStatus = n > 0 ? true : false;
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Matches the image to a device by comparing the image Tag with the device Title. Then it
        /// paints the off or on button image and reports 0 or 1 through n.
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img, ref int n)
        {
            try
            {
                Device d = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                if (pointValue.Keys.Contains(d.IO_Address))
                {
                    // Only the exact value "0" counts as closed. Any other returned value is shown
                    // as open.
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
                    // An address missing from the read result is treated as closed.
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
        /// Writes "0" to every device in the group whose address starts with "M" (checked
        /// case-insensitively), in one write. It needs UcLoad to have run first, so that gg and
        /// fpWrite exist.
        /// </summary>
        public void OffButtonStatus()
        {
            try
            {
                List<string> strIo = new List<string>();
                foreach (var d in gg.listDevices)
                {
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M") strIo.Add(d.IO_Address);
                }
                string[,] strArr = new string[strIo.Count, 2];
                for (int i = 0; i < strIo.Count; i++)
                {
                    strArr[i, 0] = strIo[i];
                    strArr[i, 1] = "0";
                }
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.Write_01, strArr);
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
                // The last two characters of the Tag give the valve number. For example, a Tag
                // ending in "03" gives valve 3, which is checked in IntakeValveStatus[2].
                WriteIntakeValveStatus(int.Parse(s.Substring(s.Length - 2, 2)), s);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Toggles intake valve i and writes the matching area and bucket numbers together with the
        /// valve bit in one write.
        /// </summary>
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                // Only one intake valve may be open at a time. Clicking a closed valve while
                // another is open shows a message and writes nothing.
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    string msg = Application.Current.FindResource("A591") == null ? "请先关闭其他打开的进料阀" : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(msg);
                    return;
                }

                int areaNo = 0, bucketNo = 0;
                // The lookup must return exactly one row for this scale and valve number. Zero or
                // several rows count as a mismatch.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (dt.Rows.Count != 1)
                {
                    string msg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(msg);
                    return;
                }
                areaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                bucketNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());

                // An area number below 0 or a bucket number below 1 is rejected before anything is
                // written.
                if (areaNo < 0 || bucketNo < 1)
                {
                    string msg = Application.Current.FindResource("A592") == null ? "进料管道与料桶匹配出错" : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(msg);
                    return;
                }

                string[,] strArr = new string[3, 2];

                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                // A valve that is already open is closed by writing "0". In every other case "1"
                // opens it.
                strArr[0, 1] = (HasWorkingIntakeValve && IntakeValveStatus[i - 1]) ? "0" : "1";

                // When closing, the area and bucket are written as 0 instead of the looked-up
                // values.
                if (strArr[0, 1] == "0") { areaNo = 0; bucketNo = 0; }

                d = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                strArr[1, 0] = d.IO_Address;
                // Both numbers are formatted through Convert10To16 with a width of 4 before they
                // are written.
                strArr[1, 1] = new Common.Function().Convert10To16(areaNo, 4);
                d = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                strArr[2, 0] = d.IO_Address;
                strArr[2, 1] = new Common.Function().Convert10To16(bucketNo, 4);

                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.Write_01, strArr);
                // Only opening updates the local flags at once. A close is picked up by the next
                // poll.
                if (strArr[0, 1] == "1") { HasWorkingIntakeValve = true; IntakeValveStatus[i - 1] = true; }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Write results are not inspected. The valve images change only when the next poll runs.
        /// </summary>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {

        }

        /// <summary>
        /// Valves outside the intake grids are chosen by their Tag. A Tag that is not listed does
        /// nothing.
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image)sender;
                string s = img.Tag.ToString();
                switch (s)
                {
                    case "AirBlowingValveForLiquid": WriteOtherValveStatus(s, AirBlowingValveForLiquidStatus); break;
                    case "BlowdownValve": WriteOtherValveStatus(s, BlowdownValveStatus); break;
                    case "RelayTankBlowdownValve": WriteOtherValveStatus(s, RelayTankBlowdownValveStatus); break;
                    case "ValveToA_L": WriteOtherValveStatus(s, ValveToAStatus); break;
                    case "ValveToB_L": WriteOtherValveStatus(s, ValveToBStatus); break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] strArr = new string[1, 2];

                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                strArr[0, 0] = d.IO_Address;
                // The value written is the inverse of the last polled status. For example, false
                // writes "1" to open and true writes "0" to close.
                strArr[0, 1] = !b ? "1" : "0";
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.Write_01, strArr);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only stops the polling loop.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
