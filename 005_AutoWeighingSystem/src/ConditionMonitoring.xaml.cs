/*
 * Polls a PLC for live mixer, mixing and cooling readings and shows them in this window. On load
 * or Start, the IO addresses of the devices in three groups of the "DataCollection01" device
 * service are gathered, and a background task calls FatekProtocol.ReadMixedData about once a
 * second with the IP and station number typed in the window. Each completed read raises
 * ReadMixedDataComplete, whose handler matches the returned addresses to TextBox names in three
 * panels and updates them on the UI thread. The isRead flag and readGeneration counter, shared
 * with the polling task, end the loop when the button is pressed or the window closes.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using ModbusInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoWeighingSystem
{
    /// <summary>
    /// ConditionMonitoring.xaml 的交互逻辑
    /// </summary>
    public partial class ConditionMonitoring : Window
    {
        /// <summary>
        /// Scratch reference reassigned for each of the three group lookups in Window_Loaded.
        /// </summary>
        private Group gg;
        /// <summary>
        /// One protocol instance serves every polling loop; its completion handler is attached once
        /// in the constructor, so restarting polling adds no extra handlers.
        /// </summary>
        private FatekProtocol fpRead;

        /// <summary>
        /// Resolved once when the window is created; if no service has that name this is null, and
        /// the ds.listGroups access in Window_Loaded throws inside its try, so the message is shown
        /// and polling does not start.
        /// </summary>
        private Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "DataCollection01").FirstOrDefault();
        /// <summary>
        /// Set true when polling starts and cleared by Stop or by closing; the loop checks it
        /// before each read, so a stop takes effect only after the current read and sleep, up to
        /// about a second later.
        /// </summary>
        private bool isRead = false;
        /// <summary>
        /// Bumped on every start; each loop keeps the value it began with and exits once this
        /// differs, so after Stop then Start an old loop still sleeping cannot keep polling
        /// alongside the new one, even though isRead is true again.
        /// </summary>
        private volatile int readGeneration = 0;

        public ConditionMonitoring()
        {
            InitializeComponent();
            fpRead = new FatekProtocol();
            fpRead.ReadMixedDataComplete += fpRead_ReadMixedDataComplete;
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If any of the three groups is missing, gg is null, the foreach throws and the
                // catch below shows the message before isRead is set.
                gg = ds.listGroups.Where(d => d.Name == "MixerCollection").FirstOrDefault();
                List<string> lstAddresses = new List<string>();
                foreach (Device dd in gg.listDevices)
                {
                    lstAddresses.Add(dd.IO_Address);
                }
                gg = ds.listGroups.Where(d => d.Name == "MixingCollection").FirstOrDefault();
                foreach (Device dd in gg.listDevices)
                {
                    lstAddresses.Add(dd.IO_Address);
                }
                gg = ds.listGroups.Where(d => d.Name == "CoolingCollection").FirstOrDefault();
                foreach (Device dd in gg.listDevices)
                {
                    lstAddresses.Add(dd.IO_Address);
                }
                // Addresses are ordered Mixer, then Mixing, then Cooling; the array is captured by
                // the polling task for its whole life.
                string[] sArr = lstAddresses.ToArray();
                isRead = true;
                // Read once per start, so editing these boxes while polling does not change the
                // running loop.
                string sIP = IP.Text.Trim();
                string sSN = StationNo.Text.Trim();
                int generation = ++readGeneration;
                Task task = new Task(() =>
                {
                    while (isRead && generation == readGeneration)
                    {
                        fpRead.ReadMixedData(sIP, int.Parse(ds.Port), sSN, CommandCode.N, sArr);
                        System.Threading.Thread.Sleep(1000);
                    }
                });
                task.Start();
                btnStart.Content = "STOP";

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void fpRead_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Invoke runs the updates on the UI thread, where TextBoxes may be touched, and blocks
            // the thread that raised the event until they finish.
            this.Dispatcher.Invoke(new Action(() =>
            {
                //练胶机数据
                for (int i = 0; i < gMixer.Children.Count; i++)
                {
                    var obj = gMixer.Children[i];
                    if (obj.GetType() == typeof(TextBox))
                    {
                        TextBox textBox = ((TextBox)obj);
                        string name = textBox.Name.ToString();
                        // The Tag must hold an integer: 0 marks an on/off point shown by colour,
                        // any other value is a divisor for a numeric reading. It is parsed before
                        // the key check, so every TextBox in the panel needs a numeric Tag or the
                        // whole update throws.
                        int ten = int.Parse(textBox.Tag.ToString());
                        // Boxes whose name is not among the returned keys keep their previous
                        // content.
                        if (pointValue.Keys.Contains(name))
                        {
                            if (ten == 0)
                            {
                                // A value of exactly "0" shows light grey; any other string,
                                // including "00", shows green.
                                textBox.Background = pointValue[name] == "0" ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.Green;
                            }
                            else
                            {
                                // Example: Tag "10" and a converted value of 253 display 25.3.
                                textBox.Text = ((decimal)new Common.Function().Convert16To10(pointValue[name]) / Decimal.Parse(ten.ToString())).ToString();
                            }
                        }
                    }
                }
                //混炼机数据
                for (int i = 0; i < gMixing.Children.Count; i++)
                {
                    var obj = gMixing.Children[i];
                    if (obj.GetType() == typeof(TextBox))
                    {
                        TextBox textBox = ((TextBox)obj);
                        string name = textBox.Name.ToString();
                        int ten = int.Parse(textBox.Tag.ToString());
                        if (pointValue.Keys.Contains(name))
                        {
                            if (ten == 0)
                            {
                                textBox.Background = pointValue[name] == "0" ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.Green;
                            }
                            else
                            {
                                textBox.Text = ((decimal)new Common.Function().Convert16To10(pointValue[name]) / Decimal.Parse(ten.ToString())).ToString();
                            }
                        }
                    }
                }
                //冷却数据
                for (int i = 0; i < gCooling.Children.Count; i++)
                {
                    var obj = gCooling.Children[i];
                    if (obj.GetType() == typeof(TextBox))
                    {
                        TextBox textBox = ((TextBox)obj);
                        string name = textBox.Name.ToString();
                        int ten = int.Parse(textBox.Tag.ToString());
                        if (pointValue.Keys.Contains(name))
                        {
                            if (ten == 0)
                            {
                                textBox.Background = pointValue[name] == "0" ? System.Windows.Media.Brushes.LightGray : System.Windows.Media.Brushes.Green;
                            }
                            else
                            {
                                textBox.Text = ((decimal)new Common.Function().Convert16To10(pointValue[name]) / Decimal.Parse(ten.ToString())).ToString();
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing only clears the flag; the loop ends after its current read and sleep.
            isRead = false;
        }

        /// <summary>
        /// 启动停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag doubles as the button state: true means polling is running, so this
                // press stops it.
                if (isRead)
                {
                    isRead = false;
                    btnStart.Content = "START";
                    IP.IsEnabled = true;
                    StationNo.IsEnabled = true;
                }
                else
                {
                    btnStart.Content = "STOP";
                    IP.IsEnabled = false;
                    StationNo.IsEnabled = false;
                    // Reuses the load routine to rebuild the address list and start a fresh loop
                    // with a new generation; the null arguments are fine because Window_Loaded
                    // never reads them.
                    Window_Loaded(null, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }

    /// <summary>
    /// 界面监控值
    /// </summary>
    public class ConditionMonitoringValues
    {
        /// <summary>
        /// 练胶机电流
        /// </summary>
        public static string MixerCurrent = "0";
        /// <summary>
        /// 练胶机转速
        /// </summary>
        public static string MixerRotateSpeed = "0";
        /// <summary>
        /// 胶料温度
        /// </summary>
        public static string MixerTemperatureOfRubber = "0";
        /// <summary>
        /// 入口水温度
        /// </summary>
        public static string MixerTemperatureOfIn = "0";
        /// <summary>
        /// 出口水温度
        /// </summary>
        public static string MixerTemperatureOfOut = "0";
        /// <summary>
        /// 混炼机电流
        /// </summary>
        public static string MixingCurrent = "0";
        /// <summary>
        /// 混炼机转速
        /// </summary>
        public static string MixingRotateSpeed = "0";
        /// <summary>
        /// 胶料温度
        /// </summary>
        public static string MixingTemperatureOfRubber = "0";
        /// <summary>
        /// 辊压厚度R
        /// </summary>
        public static string MixingThicknessR = "0";
        /// <summary>
        /// 辊压厚度L
        /// </summary>
        public static string MixingThicknessL = "0";
        /// <summary>
        /// 入口水温度
        /// </summary>
        public static string MixingTemperatureOfIn = "0";
        /// <summary>
        /// 出口水温度
        /// </summary>
        public static string MixingTemperatureOfOut = "0";
        /// <summary>
        /// 冷却入口水温度
        /// </summary>
        public static string CoolingTemperatureOfIn = "0";
        /// <summary>
        /// 冷却出口水温度
        /// </summary>
        public static string CoolingTemperatureOfOut = "0";
    }
}
