/*
 * Polls the data-collection PLC named "DataCollection01" in two endless background loops and
 * stores the results through b_WeighingRecord.UpdateMachineState. Every 10 seconds, one loop reads
 * the RunStop point of the mixer, mixing and cooling groups, and each reply handler stores that
 * value as its machine type's state. The other loop sends a loopback request and waits up to 10
 * seconds, storing "1" when a reply comes and "0" when none does. Both loops start in the
 * constructor after the handlers are subscribed, and neither exits on its own.
 */
using AutoScale.BLL.AWS;
using AutoScale.Model.AWS;
using AutoWeighingSystem.Business.PropertyUI;
using DataBackupRestore;
using DBDataClear;
using ICMQTT;
using MQTTJsonFormat;
using OPC.AutoWeighingSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Threading.Tasks;
using System.Windows;
using DeviceService;
using System.Net.Sockets;
using Newtonsoft.Json;
using LEDDeviceService;
using CommandCode = DeviceService.CommandCode;
using Common;

namespace AutoWeighingSystem.Business.StationUI
{
    /// <summary>
    /// StationState.xaml 的交互逻辑
    /// </summary>
    public partial class StationState : UserControl
    {
        /// <summary>
        /// One protocol instance per polled machine, so each reply event reaches the handler for
        /// that machine type.
        /// </summary>
        DeviceService.FatekProtocol FpmixerRealTimeValue;
        DeviceService.FatekProtocol FpmixingRealTimeValue;
        DeviceService.FatekProtocol FpCoolingRealTimeValue;

        /// <summary>
        /// Used only for the loopback connection probe.
        /// </summary>
        DeviceService.FatekProtocol FpPackingConnectionStatus;
        /// <summary>
        /// Looked up by name in the constructor. The value is null if LoadDeviceXml holds no device
        /// of that name.
        /// </summary>
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService deviceService;
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService packingdeviceService;

        /// <summary>
        /// 调用数据库
        /// </summary>
        B_WeighingRecord b_WeighingRecord = new B_WeighingRecord();

        /// <summary>
        /// Handlers are subscribed before the loops start, so a reply to the first poll is not
        /// missed. Without a "DataCollection01" device, mixerRealTimeValue logs an error and starts
        /// no polling task, while the probe loop logs each cycle and keeps storing "0".
        /// </summary>
        public StationState()
        {
            InitializeComponent();

            deviceService = LoadDeviceXml.listDeviceServices.Where(N => N.Name == "DataCollection01").FirstOrDefault();
            packingdeviceService = LoadDeviceXml.listDeviceServices.Where(N => N.Name == "DSPackingScale").FirstOrDefault();

            FpmixerRealTimeValue = new DeviceService.FatekProtocol();
            FpmixerRealTimeValue.ReadSeriesDataComplete += FpmixerRealTimeValue_ReadSeriesDataComplete;

            FpmixingRealTimeValue = new DeviceService.FatekProtocol();
            FpmixingRealTimeValue.ReadSeriesDataComplete += FpmixingRealTimeValue_ReadSeriesDataComplete;

            FpCoolingRealTimeValue = new DeviceService.FatekProtocol();
            FpCoolingRealTimeValue.ReadSeriesDataComplete += FpCoolingRealTimeValue_ReadSeriesDataComplete;

            FpPackingConnectionStatus = new DeviceService.FatekProtocol();
            FpPackingConnectionStatus.LoopBackComplete += FpPackingConnectionStatus_LoopBackComplete;

            mixerRealTimeValue();
            TestPLCState();
        }

        private void mixerRealTimeValue()
        {
            try
            {
                // The three RunStop devices are resolved once, before the loop. A missing group
                // throws here and no task starts. A missing RunStop title leaves a null device,
                // which throws at its read on every cycle and skips the reads after it.
                Device mixerRealTimeDevice = deviceService.listGroups.Where(g => g.Name == "MixerCollection").FirstOrDefault().listDevices.Where(t => t.Title == "RunStop").FirstOrDefault();
                Device mixingRealTimeDevice = deviceService.listGroups.Where(g => g.Name == "MixingCollection").FirstOrDefault().listDevices.Where(t => t.Title == "RunStop").FirstOrDefault();
                Device coolingRealTimeDevice = deviceService.listGroups.Where(g => g.Name == "CoolingCollection").FirstOrDefault().listDevices.Where(t => t.Title == "RunStop").FirstOrDefault();
                // The loop never exits. An error in one cycle is logged, and the next cycle
                // follows after the 10-second sleep.
                Task mixerRealTimeTask = new Task(() =>
                {
                    while (true)
                    {
                        try
                        {
                        //读取当前密炼机状态
                        FpmixerRealTimeValue.ReadSeriesData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, (CommandCode)0x2C, mixerRealTimeDevice.IO_Address, 1);

                        FpmixingRealTimeValue.ReadSeriesData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, (CommandCode)0x2C, mixingRealTimeDevice.IO_Address, 1);

                        FpCoolingRealTimeValue.ReadSeriesData(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, (CommandCode)0x2C, coolingRealTimeDevice.IO_Address, 1);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
                        }

                        System.Threading.Thread.Sleep(10000);
                    }
                });
                mixerRealTimeTask.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }

        /// <summary>
        /// 混炼状态实时数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpmixerRealTimeValue_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                //密炼机
                if (pointValue.Count > 0)
                {
                    // Only the first entry of the reply is used, since one point is requested, and
                    // an empty reply stores nothing. The value is stored as the 密炼机 state of
                    // SystemSetting.MachineID.
                    RealTimeDataCollection(new DataCollectionModel
                    {
                        AttributeValue = pointValue[pointValue.Keys.FirstOrDefault()],
                        LineID = SystemSetting.MachineID,
                        MachineType = (int)RealMachineType.密炼机
                    });
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }
        /// <summary>
        /// 混炼状态实时数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpmixingRealTimeValue_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                //混炼机
                if (pointValue.Count > 0)
                {
                    // Same as the handler above, but stored as the 混炼机 state.
                    RealTimeDataCollection(new DataCollectionModel
                    {
                        AttributeValue = pointValue[pointValue.Keys.FirstOrDefault()],
                        LineID = SystemSetting.MachineID,
                        MachineType = (int)RealMachineType.混炼机
                    });
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }
        /// <summary>
        /// 混炼状态实时数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void FpCoolingRealTimeValue_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                //冷炼机
                if (pointValue.Count > 0)
                {
                    // Same again, stored as the 冷炼机 state.
                    RealTimeDataCollection(new DataCollectionModel
                    {
                        AttributeValue = pointValue[pointValue.Keys.FirstOrDefault()],
                        LineID = SystemSetting.MachineID,
                        MachineType = (int)RealMachineType.冷炼机
                    });
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }

        /// <summary>
        /// 实时数据采集
        /// </summary>
        /// <param name="dataCollectionModel"></param>
        private void RealTimeDataCollection(DataCollectionModel dataCollectionModel)
        {
            // Unlike the MasterTest method of the same name, this writes once, under the given
            // MachineType, and does not check SystemSetting.DataCollection. It returns before the
            // write runs.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += (send, args) => {
                        try
                        {
                            b_WeighingRecord.UpdateMachineState(dataCollectionModel);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.数据库);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += (send, args) =>
                    {
                        backgroundWorker.Dispose();
                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }

        /// <summary>
        /// 称重机器状态
        /// </summary>
        private void TestPLCState()
        {
            try
            {
                // Each cycle clears isState, sends a loopback request, then checks isState every
                // 100 ms for about 10 seconds. The reply handler sets the flag and stores "1"; if
                // the flag is still false after the wait, this loop stores "0".
                Task PLCStatetask = new Task(() =>
                {
                    while (true)
                    {
                        // sleepTime starts at 0, so the first probe goes out at once. After that,
                        // each cycle first sleeps 10 seconds, so probes are about 10 seconds apart
                        // when replies come quickly and about 20 seconds apart when none come.
                        System.Threading.Thread.Sleep(sleepTime);
                        // Cleared before sending, so a flag left true by the previous cycle's
                        // reply does not end this cycle's wait.
                        isState = false;

                        try
                        {
                            // A send failure is logged, and unless a reply arrives anyway, the
                            // wait below runs out and stores "0".
                            FpPackingConnectionStatus.LoopBack(deviceService.IP, Int32.Parse(deviceService.Port), deviceService.StationNo, (CommandCode)0x32, "ABC");
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
                        }

                        sleepTime = 10000;
                        // i runs from 0 to 99, giving 100 checks 100 ms apart, and the loop breaks
                        // as soon as isState is set.
                        for (int i = 0; i * 100 < 10000; i++)
                        {
                            if (isState)
                                break;
                            Thread.Sleep(100);
                        }
                        if (!isState)
                        {
                            isPLCStateChange(false);
                        }
                    }
                });
                PLCStatetask.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }

        /// <summary>
        /// isState is written both by the probe loop and by the LoopBackComplete handler, which may
        /// run on another thread. sleepTime holds the delay before each probe.
        /// </summary>
        private bool isState = false;
        private int sleepTime = 0;
        /// <summary>
        /// Any non-empty loopback reply counts as connected; its content is not compared with what
        /// was sent.
        /// </summary>
        private void FpPackingConnectionStatus_LoopBackComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    isState = true;
                    isPLCStateChange(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }

        /// <summary>
        /// Maps the result to "1" or "0" and stores it as the 设备状态 state of
        /// SystemSetting.MachineID.
        /// </summary>
        private void isPLCStateChange(bool isConnection)
        {
            try
            {
                RealTimeDataCollection(new DataCollectionModel
                {
                    AttributeValue = isConnection ? "1" : "0",
                    LineID = SystemSetting.MachineID,
                    MachineType = (int)RealMachineType.设备状态
                });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.实时数据过程);
            }
        }
    }
}
