/*
 * Lets an operator switch a weighing scale's PLC valves by hand and shows their live state. UcLoad
 * uses ScaleNo to pick the device group and bind the scale reading. It then starts a background
 * loop that reads every group address once a second. The read-complete handler moves to the UI
 * thread, swaps each valve image between two icons and records which valves are open. Valve clicks
 * use those recorded states to write the opposite value, and intake valves also get their bucket's
 * area and bucket numbers. UcLoad must run before any click or OffButtonStatus, and Dispose stops
 * the polling loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using DeviceService;
using CommandCode = DeviceService.CommandCode;

namespace AutoWeighingSystem.UserControls
{
    /// <summary>
    /// ucManualInterfaceL2.xaml 的交互逻辑
    /// </summary>
    public partial class ucManualInterfaceL2 : UserControl, IDisposable
    {
        //根据灌装厂，确定缸数，硬件变化区域
        private Group gg;
        /// <summary>
        /// Used only for the polling reads; its completion handler redraws the valve images and
        /// refreshes the status flags.
        /// </summary>
        private DeviceService.FatekProtocol fpReadButtonStatus;    //读PLC点位数值
        /// <summary>
        /// Used for every write: valve toggles, area and bucket numbers, and OffButtonStatus.
        /// </summary>
        private DeviceService.FatekProtocol fpWrite;      //写Plc点位

        /// <summary>
        /// Blowdown valve state from the last poll, true when its point read anything but "0";
        /// WriteOtherValveStatus writes the opposite of it.
        /// </summary>
        private bool BlowdownValveStatus;

        //尾液放液阀是否开的状态
        private bool AirBlowingValveForLiquidStatus;

        private B_MainForm bm = new B_MainForm();
        public ucManualInterfaceL2()
        {
            InitializeComponent();
        }

        public string ScaleNo { get; set; }

        /// <summary>
        /// Always the device named "Scale01", whatever ScaleNo is; it supplies the IP, port and
        /// station number for every read and write.
        /// </summary>
        private readonly AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds =
            LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();

        private string DeviceGroupName = string.Empty;

        //进料管是录阀否开的标识
        private bool HasWorkingIntakeValve = false;
        /// <summary>
        /// Indexed by intake valve number minus one: slots from 0 are filled from the first grid,
        /// slots from 4 from the second grid.
        /// </summary>
        private bool[] IntakeValveStatus = new bool[8];

        public void UcLoad()
        {
            try
            {
                // Any other value leaves DeviceGroupName empty, so unless a group has an empty
                // name the lookup below yields null and reading its devices throws to the caller.
                switch (ScaleNo)
                {
                    case "1":
                        DeviceGroupName = "MasterScale";
                        ScaleValue.DataContext = RealTimeValue.HostRealTimeValue;
                        break;
                    case "2":
                        DeviceGroupName = "AssistantScale";
                        ScaleValue.DataContext = RealTimeValue.DeputyRealTimeValue;
                        break;
                    case "3":
                        DeviceGroupName = "LiquidScale";
                        ScaleValue.DataContext = RealTimeValue.LiquidRealTimeValue;
                        break;
                }

                #region 初始化实例

                fpWrite = new DeviceService.FatekProtocol();
                fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

                fpReadButtonStatus = new DeviceService.FatekProtocol();
                fpReadButtonStatus.ReadMixedDataComplete += fpReadButtonStatus_ReadMixedDataComplete;

                #endregion

                gg = ds.listGroups.Where(d => d.Name == DeviceGroupName).FirstOrDefault();

                List<string> listMStr = new List<string>();

                // Every address of the group, M points and registers alike, goes into one read, so
                // a single poll refreshes all images.
                foreach (Device d in gg.listDevices)
                {
                    listMStr.Add(d.IO_Address); //写入按钮状态
                }

                // Set before the task starts so the loop runs; Dispose clears it and the loop ends
                // after its current sleep.
                isRead = true;
                var strArr = listMStr.ToArray();
                var task =
                    new Task(() =>
                    {
                        while (isRead)
                        {
                            ReadButtonStatus(strArr);
                            System.Threading.Thread.Sleep(1000);
                        }
                    });
                task.Start();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 读取PLC按钮状态
        /// </summary>
        /// <param name="strArr">要读取的地址集合</param>
        private void ReadButtonStatus(string[] strArr)
        {
            // Any exception from the read is swallowed, so a failed poll leaves the images and
            // flags as they were until a later pass succeeds.
            using (var worker = new System.ComponentModel.BackgroundWorker())
            {
                worker.DoWork += (send, args) =>
                {
                    try
                    {
                        //读取写按钮状态标记
                        fpReadButtonStatus.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo,
                            CommandCode.ContactRead, strArr);
                    }
                    catch
                    {
                    }
                };
                worker.RunWorkerCompleted += (send, args) => { worker.Dispose(); };
                worker.RunWorkerAsync();
            }
        }

        private void fpReadButtonStatus_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Invoke runs the image updates on the UI thread, which owns the Image controls
                // and the flags the click handlers read.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //读进料阀的状态
                    int iii = 0;
                    for (int i = 0; i < gdIntakeValve1.Children.Count; i++)
                    {
                        // n comes back 1 for an open valve and 0 otherwise; summing into iii makes
                        // any single open intake valve set HasWorkingIntakeValve.
                        int n = 0;
                        var img = (Image) gdIntakeValve1.Children[i];
                        BindReadValue(pointValue, img, ref n);
                        IntakeValveStatus[i] = n == 1 ? true : false;
                        iii += n;
                    }

                    for (int i = 0; i < gdIntakeValve2.Children.Count; i++)
                    {
                        int n = 0;
                        var img = (Image) gdIntakeValve2.Children[i];
                        BindReadValue(pointValue, img, ref n);
                        // Children of the second grid map to slots 4 onward, so its first child is
                        // valve 5.
                        IntakeValveStatus[i + 4] = n == 1 ? true : false;
                        iii += n;
                    }

                    HasWorkingIntakeValve = iii > 0 ? true : false;

                    //读排污阀状态
                    iii = 0;
                    BindReadValue(pointValue, imgBlowdownWeighingTank, ref iii);
                    BlowdownValveStatus = iii > 0;
                    //读尾液放液阀按钮状态
                    iii = 0;
                    BindReadValue(pointValue, imgAirBlowingValveForLiquid, ref iii);
                    AirBlowingValveForLiquidStatus = iii > 0;
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 根据读到的Pipe状态的值，对页面图片进行赋值；
        /// </summary>
        private void BindReadValue(Dictionary<string, string> pointValue, Image img, ref int n)
        {
            try
            {
                // The image Tag must equal a device Title; with no match d is null, reading its
                // address throws and the caller shows the message.
                Device d = gg.listDevices.Where(p => p.Title == img.Tag.ToString()).FirstOrDefault();
                // An address missing from the reply is drawn closed, the same as "0"; any other
                // value counts as open.
                if (pointValue.Keys.Contains(d.IO_Address))
                {
                    if (pointValue[d.IO_Address] == "0")
                    {
                        img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton3.png",
                            UriKind.RelativeOrAbsolute));
                        n = 0;
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton4.png",
                            UriKind.RelativeOrAbsolute));
                        n = 1;
                    }
                }
                else
                {
                    img.Source = new BitmapImage(new Uri("/AutoWeighingSystem;component/Images/ManualButton3.png",
                        UriKind.RelativeOrAbsolute));
                    n = 0;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes "0" to every group address whose first letter is M in either case. For example, a
        /// group holding M100, M101 and D200 sends two pairs. No flags change here; the next poll
        /// shows the result.
        /// </summary>
        public void OffButtonStatus()
        {
            try
            {
                List<string> lM = new List<string>();
                foreach (Device d in gg.listDevices)
                {
                    if (d.IO_Address.Substring(0, 1).ToUpper() == "M") lM.Add(d.IO_Address);
                }

                string[,] ArgsList = new string[lM.Count, 2];
                for (int i = 0; i < lM.Count; i++)
                {
                    ArgsList[i, 0] = lM[i];
                    ArgsList[i, 1] = "0";
                }

                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ContactWrite,
                    ArgsList);
            }
            catch
            {
                throw;
            }
        }

        #region 更改进料管道阀门的状态

        /// <summary>
        /// 更改进料管道阀门的状态
        /// </summary>
        private void imgIntakeValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image) sender;
                string strNo = img.Tag.ToString();

                // The last two characters of the Tag give the 1-based valve number; a tag ending
                // "03" gives 3, used both as the status index and as the pipe number for the
                // bucket lookup.
                WriteIntakeValveStatus(int.Parse(strNo.Substring(strNo.Length - 2, 2)), strNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 改变进料阀的状态（如果请求是开PLC时，需要吧料桶给分区，料桶给PLC）
        /// </summary>
        private void WriteIntakeValveStatus(int i, string s)
        {
            try
            {
                //手动灌装的时候，如果是开阀门的状态，先要向PLC的分区，料桶号写数值（只能同时开一个阀，所以按钮点击后再写值）
                if (HasWorkingIntakeValve && !IntakeValveStatus[i - 1])
                {
                    string strMsg = Application.Current.FindResource("A591") == null
                        ? "请先关闭其他打开的进料阀"
                        : Application.Current.FindResource("A591").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }

                int nAreaNo = 0, nBucketNo = 0;
                // The mapping must yield exactly one row; zero or several rows abort before
                // anything is written.
                DataTable dt = bm.GetBucketNoForManualMode(int.Parse(ScaleNo), i);
                if (dt.Rows.Count != 1)
                {
                    string strMsg = Application.Current.FindResource("A592") == null
                        ? "进料管道与料桶匹配出错"
                        : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }

                nAreaNo = int.Parse(dt.Rows[0]["AreaNo"].ToString());
                nBucketNo = int.Parse(dt.Rows[0]["PlcBucketNo"].ToString());
                // An area below 0 or a bucket below 1 is rejected, so area 0 passes.
                if (nAreaNo < 0 || nBucketNo < 1)
                {
                    string strMsg = Application.Current.FindResource("A592") == null
                        ? "进料管道与料桶匹配出错"
                        : Application.Current.FindResource("A592").ToString();
                    MessageBox.Show(strMsg);
                    return;
                }

                // One call writes three pairs: the valve point, the AreaNo register and the
                // BucketNo register.
                string[,] ArgsList = new string[3, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                ArgsList[0, 0] = d.IO_Address;
                // Past the guard, HasWorkingIntakeValve can only be true if this valve is the open
                // one, so it closes with "0"; otherwise it opens with "1". With all valves closed,
                // clicking valve 2 writes "1" plus its area and bucket.
                ArgsList[0, 1] = HasWorkingIntakeValve && IntakeValveStatus[i - 1] ? "0" : "1";
                if (ArgsList[0, 1] == "0")
                {
                    // When closing, zeros go to the area and bucket registers.
                    nAreaNo = 0;
                    nBucketNo = 0;
                }

                d = gg.listDevices.Where(p => p.Title == "AreaNo").FirstOrDefault();
                ArgsList[1, 0] = d.IO_Address;
                ArgsList[1, 1] = new global::Common.Function().Convert10To16(nAreaNo, 4);
                d = gg.listDevices.Where(p => p.Title == "BucketNo").FirstOrDefault();
                ArgsList[2, 0] = d.IO_Address;
                ArgsList[2, 1] = new global::Common.Function().Convert10To16(nBucketNo, 4);
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ContactWrite,
                    ArgsList);
                // Opening sets the flags at once, so a second click before the next poll is
                // refused. Closing leaves them for the poll to clear, so clicking the same valve
                // again before then writes "0" once more.
                if (ArgsList[0, 1] == "1")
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

        #endregion

        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }

        #region 更改放液阀，排污阀门的状态

        /// <summary>
        /// 更改放液阀，排污阀门的状态
        /// </summary>
        private void imgOtherValve_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image img = (Image) sender;
                string strNo = img.Tag.ToString();

                // Tags other than these two do nothing.
                switch (strNo)
                {
                    case "AirBlowingValveForLiquid":
                        WriteOtherValveStatus(strNo, AirBlowingValveForLiquidStatus);
                        break;
                    case "BlowdownValve":
                        WriteOtherValveStatus(strNo, BlowdownValveStatus);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 改变阀门状态
        /// </summary>
        /// <param name="s">阀门名称</param>
        /// <param name="b">是否开阀</param>
        private void WriteOtherValveStatus(string s, bool b)
        {
            try
            {
                string[,] ArgsList = new string[1, 2];
                Device d = gg.listDevices.Where(p => p.Title == s).FirstOrDefault();
                ArgsList[0, 0] = d.IO_Address;
                // b is the last polled state: open (true) writes "0" and closed writes "1", which
                // toggles the valve.
                ArgsList[0, 1] = b ? "0" : "1";
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, CommandCode.ContactWrite,
                    ArgsList);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Polling flag read by the loop started in UcLoad on each pass.
        /// </summary>
        private bool isRead = false;

        public void Dispose()
        {
            // Only the loop stops; the protocol objects and their event subscriptions are left as
            // they are.
            isRead = false;
        }
    }
}
