/*
 * A WPF user control that shows and switches the running state of three fans and a set of buckets
 * on each of two sides, M and A, on a PLC reached through DeviceService.FatekProtocol. On load it
 * binds one FeederSettingNotify per side to GridM and GridA. It sends one read of the
 * HelixSuctionSetting addresses and starts a background task that reads the M-prefixed
 * HelixFillRun addresses every second until isRead is cleared. Each read result is handed to the
 * UI thread, where the device's Name and Title route the value to a fan flag or to the matching
 * bucket. Click handlers write the inverse of the last polled state, so the screen changes only
 * once a later poll reports the new value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AutoWeighingSystem.Business.Common.SystemClass;
using UserAuthority;
using Common;
using AutoWeighingSystem.Business.Common;

namespace AutoWeighingSystem.UserControls3
{
    /// <summary>
    /// HelixFillRun_old.xaml 的交互逻辑
    /// </summary>
    public partial class HelixFillRun_old : UserControl
    {
        /// <summary>
        /// Named groups from the Scale01 device configuration; Loaded and the click handlers
        /// enumerate their listDevices, so a missing group name leaves the field null and those
        /// calls throw.
        /// </summary>
        Group gHelixSuctionSetting;
        Group gHelixFillRun;
        /// <summary>
        /// Each write target and each read has its own protocol instance, so every one has its own
        /// completion handler wired in the constructor.
        /// </summary>
        DeviceService.FatekProtocol fpMSFanWrite;
        DeviceService.FatekProtocol fpASFanWrite;
        DeviceService.FatekProtocol fpMSBucketWrite;
        DeviceService.FatekProtocol fpASBucketWrite;
        DeviceService.FatekProtocol fpReadHelixSuctionSetting;
        DeviceService.FatekProtocol fpReadHelixFillRun;

        /// <summary>
        /// Resolved in the field initializer, before the constructor body runs; if no device is
        /// named Scale01 this is null and the constructor throws at ds.listGroups.
        /// </summary>
        AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = AutoWeighingSystem.Business.Common.SystemClass.LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// M-side state bound to GridM: BucketSetting_1..3 hold the fan states, and each property
        /// of type BucketSettingNotify holds one bucket, found by its BucketNo.
        /// </summary>
        FeederSettingNotify MFeederSettingNotify = new FeederSettingNotify();
        FeederSettingNotify AFeederSettingNotify = new FeederSettingNotify();
        /// <summary>
        /// Loop flag for the polling task: set true when polling starts, set false by Unloaded or
        /// Dispose.
        /// </summary>
        bool isRead = false;
        AutoScale.BLL.AWS.B_TanksConfig btc = new AutoScale.BLL.AWS.B_TanksConfig();

        public HelixFillRun_old()
        {
            InitializeComponent();

            // Both groups must be found here, before UserControl_Loaded enumerates their devices.
            gHelixSuctionSetting = ds.listGroups.Where(d => d.Name == "HelixSuctionSetting").FirstOrDefault();
            gHelixFillRun = ds.listGroups.Where(d => d.Name == "HelixFillRun").FirstOrDefault();

            fpMSFanWrite = new DeviceService.FatekProtocol();
            fpMSFanWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpMSFanWrite_WriteMixedDataComplete);

            fpASFanWrite = new DeviceService.FatekProtocol();
            fpASFanWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpASFanWrite_WriteMixedDataComplete);

            fpMSBucketWrite = new DeviceService.FatekProtocol();
            fpMSBucketWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpMSBucketWrite_WriteMixedDataComplete);

            fpASBucketWrite = new DeviceService.FatekProtocol();
            fpASBucketWrite.WriteMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpASBucketWrite_WriteMixedDataComplete);

            fpReadHelixSuctionSetting = new DeviceService.FatekProtocol();
            fpReadHelixSuctionSetting.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpReadHelixSuctionSetting_ReadMixedDataComplete);

            fpReadHelixFillRun = new DeviceService.FatekProtocol();
            fpReadHelixFillRun.ReadMixedDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpReadHelixFillRun_ReadMixedDataComplete);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fill numbers 1 to 3 are set on both sides before the objects become DataContext,
                // so the first binding pass already sees them.
                MFeederSettingNotify.FillNo_1 = 1;
                MFeederSettingNotify.FillNo_2 = 2;
                MFeederSettingNotify.FillNo_3 = 3;
                AFeederSettingNotify.FillNo_1 = 1;
                AFeederSettingNotify.FillNo_2 = 2;
                AFeederSettingNotify.FillNo_3 = 3;
                GridM.DataContext = MFeederSettingNotify;
                GridA.DataContext = AFeederSettingNotify;

                // Every address in HelixSuctionSetting goes into a single read request.
                List<string> listAddress = new List<string>();
                foreach (var d in gHelixSuctionSetting.listDevices)
                {
                    listAddress.Add(d.IO_Address);
                }
                string[] DeviceArrs = listAddress.ToArray();
                ReadHelixSuctionSetting(DeviceArrs);

                List<string> listAddress2 = new List<string>();
                foreach (var d in gHelixFillRun.listDevices)
                {
                    // Only entries whose IO_Address starts with "M" are polled; entries of the
                    // group with other prefixes are not read here.
                    if (d.IO_Address.StartsWith("M"))
                        listAddress2.Add(d.IO_Address);
                }
                string[] strArr = listAddress2.ToArray();
                // Each Loaded event sets isRead and starts a new polling task with these
                // addresses.
                ReadHelixFillRunStatus(strArr);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        void ReadHelixSuctionSetting(string[] DeviceArrs)
        {
            try
            {
                // Port is kept as text and parsed on each call; a non-numeric Port throws
                // FormatException, which is logged here.
                fpReadHelixSuctionSetting.ReadMixedData(ds.IP, Int32.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Others, DeviceArrs);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        void fpReadHelixSuctionSetting_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies a configuration table to the bucket items. For each row of the first table,
        /// ChannelType "1" targets the M side and "2" the A side, and other types are skipped. The
        /// row's ChannelNo selects the BucketSettingNotify with the same BucketNo. That item gets
        /// MaterialNo as "BucketNo-MaterialNo" and gets PLCBucketNo. Example: a row with
        /// ChannelType "1", ChannelNo "4", BucketNo "B2" and MaterialNo "X" gives M bucket 4 the
        /// MaterialNo "B2-X". The parameter ds hides the field of the same name.
        /// </summary>
        private void ShowBucektMS(DataSet ds)
        {
            try
            {
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
                {
                    Type t = MFeederSettingNotify.GetType();
                    System.Reflection.PropertyInfo[] pinfo = t.GetProperties();

                    Type t2 = AFeederSettingNotify.GetType();
                    System.Reflection.PropertyInfo[] pinfo2 = t2.GetProperties();

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "1")
                        {
                            foreach (System.Reflection.PropertyInfo p in pinfo)
                            {
                                if (p != null)
                                {
                                    object obj = p.GetValue(MFeederSettingNotify, null);

                                    // The type is matched by its name string. A property whose
                                    // value is null makes obj.GetType() throw, and the outer catch
                                    // then abandons all remaining rows.
                                    if (obj.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bsn = ((BucketSettingNotify)obj);
                                        if (bsn != null)
                                        {
                                            // A non-numeric ChannelNo or PLCBucketNo makes
                                            // int.Parse throw, which also ends processing of the
                                            // whole table.
                                            if (bsn.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bsn.MaterialNo = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bsn.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                // Only the first bucket with this number is updated.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[i]["ChannelType"].ToString() == "2")
                        {
                            foreach (System.Reflection.PropertyInfo p2 in pinfo2)
                            {
                                if (p2 != null)
                                {
                                    object obj = p2.GetValue(AFeederSettingNotify, null);

                                    if (obj.GetType().Name == "BucketSettingNotify")
                                    {
                                        BucketSettingNotify bsn2 = ((BucketSettingNotify)obj);
                                        if (bsn2 != null)
                                        {
                                            if (bsn2.BucketNo == int.Parse(ds.Tables[0].Rows[i]["ChannelNo"].ToString()))
                                            {
                                                bsn2.MaterialNo = ds.Tables[0].Rows[i]["BucketNo"].ToString() + "-" + ds.Tables[0].Rows[i]["MaterialNo"].ToString();
                                                bsn2.PLCBucketNo = int.Parse(ds.Tables[0].Rows[i]["PLCBucketNo"].ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        /// <summary>
        /// 實時讀取抽粉牌號的運轉狀態
        /// </summary>
        /// <param name="strArr"></param>
        void ReadHelixFillRunStatus(string[] strArr)
        {
            try
            {
                // The flag is set before the task starts so the loop is entered. Clearing it stops
                // the loop only at its next check, up to about a second later.
                isRead = true;
                // The loop runs on a pool thread, so the one-second sleep never blocks the UI.
                Task t = new Task(() =>
                {
                    try
                    {
                        while (isRead)
                        {
                            // A failed read is logged and polling carries on with the next cycle.
                            try
                            {
                                fpReadHelixFillRun.ReadMixedData(this.ds.IP, Int32.Parse(this.ds.Port), this.ds.StationNo, DeviceService.CommandCode.Others, strArr);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
                            }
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
        /// Applies polled values on the UI thread. Each returned address is compared with every
        /// HelixFillRun device, and a matching device's Name decides the target. MS and AS update
        /// the bucket whose number is the Title. MF and AF with Title "1" to "3" update
        /// BucketSetting_1..3. A value of "1" means true and anything else means false. Example: an
        /// address belonging to Name "AS", Title "5" with value "1" calls ShowBucektState(false, 5,
        /// true), which sets A bucket 5's BucketSetting to true.
        /// </summary>
        void fpReadHelixFillRun_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Dispatcher.Invoke blocks the polling thread until the UI has applied the values.
                // An exception raised inside is passed back to the caller and shown in the message
                // box.
                this.Dispatcher.Invoke(() =>
                {
                    foreach (KeyValuePair<string, string> kv in pointValue)
                    {
                        foreach (var d in gHelixFillRun.listDevices)
                        {
                            if (kv.Key == d.IO_Address)
                            {
                                switch (d.Name)
                                {
                                    case "MS":
                                        // A non-numeric Title makes int.Parse throw and stops the
                                        // rest of this batch.
                                        ShowBucektState(true, int.Parse(d.Title), (kv.Value.ToString() == "1" ? true : false));
                                        break;
                                    case "AS":
                                        ShowBucektState(false, int.Parse(d.Title), (kv.Value.ToString() == "1" ? true : false));
                                        break;
                                    case "MF":
                                        if (d.Title == "1")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_1 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        else if (d.Title == "2")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_2 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        else if (d.Title == "3")
                                        {
                                            this.MFeederSettingNotify.BucketSetting_3 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        break;
                                    case "AF":
                                        if (d.Title == "1")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_1 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        else if (d.Title == "2")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_2 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        else if (d.Title == "3")
                                        {
                                            this.AFeederSettingNotify.BucketSetting_3 = (kv.Value.ToString() == "1" ? true : false);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sets BucketSetting on the first BucketSettingNotify of the chosen side (M when true, A
        /// when false) whose BucketNo equals BucketNo. If none matches, nothing changes and no
        /// error is raised.
        /// </summary>
        private void ShowBucektState(bool M, int BucketNo, bool Value)
        {
            try
            {
                Type t;
                if (M)
                {
                    t = MFeederSettingNotify.GetType();
                }
                else
                {
                    t = AFeederSettingNotify.GetType();
                }

                System.Reflection.PropertyInfo[] pinfo = t.GetProperties();
                BucketSettingNotify element = null;
                foreach (System.Reflection.PropertyInfo p in pinfo)
                {
                    if (p != null)
                    {
                        object obj = null;
                        if (M)
                        {
                            obj = p.GetValue(MFeederSettingNotify, null);
                        }
                        else
                        {
                            obj = p.GetValue(AFeederSettingNotify, null);
                        }
                        if (obj.GetType().Name == "BucketSettingNotify")
                        {
                            element = null;
                            element = ((BucketSettingNotify)obj);
                            if (element != null)
                            {
                                if (element.BucketNo == BucketNo)
                                {
                                    element.BucketSetting = Value;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        #region M風機控制
        /// <summary>
        /// Switches M fan FanNo (1 to 3). It inverts the last polled BucketSetting_n and writes "1"
        /// or "0" to the MF device whose Title is n. There is no try/catch here, so a missing MF
        /// entry throws a NullReferenceException to the caller.
        /// </summary>
        private void fs_z_01_ccSFClick(int ScaleNo, int FanNo)
        {
            bool state = false;
            string iAddress = "";
            switch (FanNo)
            {
                case 1:
                    state = !MFeederSettingNotify.BucketSetting_1;
                    iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "1").FirstOrDefault().IO_Address;
                    break;
                case 2:
                    state = !MFeederSettingNotify.BucketSetting_2;
                    iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "2").FirstOrDefault().IO_Address;
                    break;
                case 3:
                    state = !MFeederSettingNotify.BucketSetting_3;
                    iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "MF" && d.Title == "3").FirstOrDefault().IO_Address;
                    break;
            }
            // A one-point write. The completion handler does nothing, so the new state shows only
            // once the polling loop reads it back.
            fpMSFanWrite.WriteMixedData(ds.IP, Int32.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Write, new string[,] { { iAddress, (state ? "1" : "0") } });
        }

        void fpMSFanWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        /// <summary>
        /// Starting or stopping a bucket writes three points in one frame: the run bit (inverted
        /// from the polled BucketSetting), the area number and the PLC bucket number, both as
        /// 4-digit hexadecimal text. MS, MSA and
        /// MSB items must all exist for the given Title.
        /// </summary>
        private void fs_z_01_ccSTClick(int ScaleNo, int BucketNo)
        {
            try
            {
                // Titles are matched against BucketNo as a decimal string. If any of the three
                // devices is missing, FirstOrDefault returns null, .IO_Address throws, and the
                // exception is logged with nothing written.
                string iAddress1 = gHelixFillRun.listDevices.Where(d => d.Name == "MS" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;
                string iAddress2 = gHelixFillRun.listDevices.Where(d => d.Name == "MSA" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;
                string iAddress3 = gHelixFillRun.listDevices.Where(d => d.Name == "MSB" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;

                // The write is built from the bucket's current state, so it is sent only if a
                // BucketSettingNotify with this BucketNo exists; otherwise nothing is written.
                Type t = MFeederSettingNotify.GetType();
                System.Reflection.PropertyInfo[] pinfo = t.GetProperties();
                BucketSettingNotify element = null;
                foreach (System.Reflection.PropertyInfo p in pinfo)
                {
                    if (p != null)
                    {
                        object obj = p.GetValue(MFeederSettingNotify, null);

                        if (obj.GetType().Name == "BucketSettingNotify")
                        {
                            element = null;
                            element = ((BucketSettingNotify)obj);
                            if (element != null)
                            {
                                if (element.BucketNo == BucketNo)
                                {
                                    // The run bit is the inverse of the polled state: a bucket
                                    // reported as running (true) gets "0", and a stopped one gets
                                    // "1".
                                    fpMSBucketWrite.WriteMixedData(ds.IP, Int32.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Write, new string[,] 
                                        { 
                                            { iAddress1, (element.BucketSetting ? "0" : "1") }, 
                                            { iAddress2, new Common.Function().Convert10To16(element.AreaNo, 4) }, 
                                            { iAddress3, new Common.Function().Convert10To16(element.PLCBucketNo, 4) } 
                                        });
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        void fpMSBucketWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        #region A風機控制
        /// <summary>
        /// Mirrors the M-side fan switch using AF devices and the A-side state. A missing device is
        /// caught and logged.
        /// </summary>
        private void fs_f_01_ccSFClick(int ScaleNo, int FanNo)
        {
            try
            {
                bool state = false;
                string iAddress = "";
                switch (FanNo)
                {
                    case 1:
                        state = !AFeederSettingNotify.BucketSetting_1;
                        iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "1").FirstOrDefault().IO_Address;
                        break;
                    case 2:
                        state = !AFeederSettingNotify.BucketSetting_2;
                        iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "2").FirstOrDefault().IO_Address;
                        break;
                    case 3:
                        state = !AFeederSettingNotify.BucketSetting_3;
                        iAddress = gHelixFillRun.listDevices.Where(d => d.Name == "AF" && d.Title == "3").FirstOrDefault().IO_Address;
                        break;
                }
                fpASFanWrite.WriteMixedData(ds.IP, Int32.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Write, new string[,] { { iAddress, (state ? "1" : "0") } });
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        void fpASFanWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        /// <summary>
        /// Mirrors the M-side bucket write using the AS, ASA and ASB devices and the A-side
        /// BucketSettingNotify items.
        /// </summary>
        private void fs_f_01_ccSTClick(int ScaleNo, int BucketNo)
        {
            try
            {
                string iAddress1 = gHelixFillRun.listDevices.Where(d => d.Name == "AS" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;
                string iAddress2 = gHelixFillRun.listDevices.Where(d => d.Name == "ASA" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;
                string iAddress3 = gHelixFillRun.listDevices.Where(d => d.Name == "ASB" && d.Title == BucketNo.ToString()).FirstOrDefault().IO_Address;

                Type t = AFeederSettingNotify.GetType();
                System.Reflection.PropertyInfo[] pinfo = t.GetProperties();
                BucketSettingNotify element = null;
                foreach (System.Reflection.PropertyInfo p in pinfo)
                {
                    if (p != null)
                    {
                        object obj = p.GetValue(AFeederSettingNotify, null);

                        if (obj.GetType().Name == "BucketSettingNotify")
                        {
                            element = null;
                            element = ((BucketSettingNotify)obj);
                            if (element != null)
                            {
                                if (element.BucketNo == BucketNo)
                                {
                                    fpASBucketWrite.WriteMixedData(ds.IP, Int32.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.Write, new string[,] 
                                        { 
                                            { iAddress1, (element.BucketSetting ? "0" : "1") }, 
                                            { iAddress2, new Common.Function().Convert10To16(element.AreaNo, 4) }, 
                                            { iAddress3, new Common.Function().Convert10To16(element.PLCBucketNo, 4) } 
                                        });
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.E抽粉風扇控制);
            }
        }

        void fpASBucketWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
        }
        #endregion

        /// <summary>
        /// Stops polling by clearing the flag; the read handlers stay subscribed. A later Loaded
        /// starts polling again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            isRead = false;
        }

        /// <summary>
        /// Stops polling the same way Unloaded does.
        /// </summary>
        public void Dispose()
        {
            isRead = false;
        }
    }
}
