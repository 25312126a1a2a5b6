/*
 * Polls a PLC through FatekProtocol on a background loop and mirrors the values read into
 * Device.xml in the application folder, where later startups can read the last values. The
 * two-argument constructor watches one device's IO_Address with a single-point read every 500 ms,
 * and its handler passes the first returned value to Write. The one-argument constructor gathers
 * every IO_Address under a device service, reads them together every 700 ms, and its handler
 * passes the whole result to WriteMixed. The constructors read the file, and each writer does its
 * load-edit-save, under lockClass.lockres, so these steps do not interleave.
 */
using System.Xml;
using DeviceService;
using DeviceService.NetWork.ReceiveEvent;
using System.Collections.Generic;
using Common;
using System;
using AutoWeighingSystem.Business.Common.SystemClass;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Business.Common.Device
{
    public class MasterMonitor
    {
        string DeviceServiceName { get; set; }
        string DeviceName { get; set; }
        /// <summary>
        /// Each constructor and writer loads this fresh from Device.xml and sets it back to null
        /// when done, so no parsed copy is kept between calls.
        /// </summary>
        XmlDocument document;
        /// <summary>
        /// One protocol object per instance; which constructor runs decides whether the series or
        /// the mixed completion event is hooked.
        /// </summary>
        FatekProtocol fp;

        /// <summary>
        /// 监控单个PLC
        /// </summary>
        /// <param name="DeviceServiceName"></param>
        /// <param name="DeviceName"></param>
        public MasterMonitor(string DeviceServiceName, string DeviceName)
        {
            this.DeviceServiceName = DeviceServiceName;
            this.DeviceName = DeviceName;
            try
            {

                fp = new FatekProtocol();
                // Every completed single-point read then flows through fp_ReadSeriesDataComplete
                // into Write.
                fp.ReadSeriesDataComplete += new PLCRespondHandler(fp_ReadSeriesDataComplete);
                // The same lock guards Write and WriteMixed, so this read of the file never
                // overlaps a save; the polling task is only created inside the lock, and its loop
                // runs outside it.
                lock (lockClass.lockres)
                {
                    XmlNodeList listNodes = null;
                    using (XmlReader xmlReader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "Device.xml"))
                    {
                        document = new XmlDocument();
                        document.Load(xmlReader);
                        xmlReader.Close();
                        XmlElement rootElm = null;
                        rootElm = document.DocumentElement;
                        // XPath union results come back in document order, not in the order the
                        // branches are written. Indices 0 to 2 only line up with IP, Port and
                        // StationNo if the file lists those attributes in that order before the
                        // IO_Address element.
                        string RelationPath = string.Format(@"/Project/DeviceService[@Name='{0}']//@IP|/Project/DeviceService[@Name='{0}']//@Port|/Project/DeviceService[@Name='{0}']//@StationNo|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_Address", DeviceServiceName, DeviceName);
                        listNodes = rootElm.SelectNodes(RelationPath);
                        // The selected nodes stay reachable through listNodes after the document
                        // reference is dropped, and the task reads their text on every pass.
                        document = null;
                        // Exactly four nodes are required: three connection attributes and one
                        // IO_Address. A missing attribute, or a device name matched twice, gives
                        // another count, and the constructor returns without starting any polling.
                        if (listNodes.Count != 4)
                            return;
                    }
                    var task = new Task(() =>
                    {
                        // No stop condition; the loop runs for the life of the process.
                        while (true)
                        {
                            try
                            {
                                // Port falls back to 500 when empty, so "" gives 500 and "9600"
                                // gives 9600. A non-numeric Port throws on every pass; each throw
                                // is logged and the read is retried after the pause.
                                fp.ReadSeriesData(listNodes[0].InnerText, listNodes[1].InnerText == "" ? 500 : int.Parse(listNodes[1].InnerText), listNodes[2].InnerText, CommandCode.MRMultiPoint, listNodes[3].InnerText, 1);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
                            }
                            Thread.Sleep(500);//给数据解析一点时间
                        }

                    });

                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }

        }

        /// <summary>
        /// An empty response is ignored.
        /// </summary>
        void fp_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    // Only the value under the first key is stored; a single-point read returns
                    // just the one point requested.
                    Write(pointValue[pointValue.First().Key]);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }


        }

        /// <summary>
        /// 更新新值到配置文件，系统启动时读取
        /// </summary>
        /// <param name="strValue"></param>
        private void Write(string strValue)
        {
            try
            {
                // Holding the shared lock makes the load, edit and save one step with respect to
                // the constructors and WriteMixed.
                lock (lockClass.lockres)
                {
                    using (XmlReader xmlReader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "Device.xml"))
                    {

                        document = new XmlDocument();
                        document.Load(xmlReader);
                        xmlReader.Close();
                        XmlElement rootElm = null;
                        rootElm = document.DocumentElement;
                        XmlNodeList listNodes = null;
                        // IO_OldValue only has to exist for the count of three and is never
                        // changed. The indices assume IO_OldValue, IO_NewValue and IO_Value appear
                        // in that order in the file, because results come in document order.
                        string NodePath = string.Format(@"/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_OldValue|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_NewValue|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_Value", DeviceServiceName, DeviceName);
                        listNodes = rootElm.SelectNodes(NodePath);
                        // Any other count, such as a missing element or a duplicated device,
                        // returns without saving.
                        if (listNodes.Count != 3) return;
                        // Shifts the previous reading down before storing the new one; with
                        // IO_Value 12 and a new reading of 15, IO_NewValue becomes 12 and IO_Value
                        // becomes 15.
                        listNodes[1].InnerText = listNodes[2].InnerText;
                        listNodes[2].InnerText = strValue;
                        // The whole file is rewritten on every non-empty response, roughly every
                        // 500 ms while the PLC answers.
                        document.Save(AppDomain.CurrentDomain.BaseDirectory + "Device.xml");
                        document = null;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }

        }



        /// <summary>
        /// 监控所有PLC
        /// </summary>
        /// <param name="DeviceServiceName"></param>
        public MasterMonitor(string DeviceServiceName)
        {
            this.DeviceServiceName = DeviceServiceName;
            try
            {
                fp = new FatekProtocol();
                fp.ReadMixedDataComplete += new PLCRespondHandler(fp_ReadMixedDataComplete);
                lock (lockClass.lockres)
                {
                    XmlNodeList listNodes = null;
                    string[] strMonitorPoint;
                    using (XmlReader xmlReader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "Device.xml"))
                    {
                        #region 

                        document = new XmlDocument();
                        document.Load(xmlReader);
                        xmlReader.Close();
                        XmlElement rootElm = null;
                        rootElm = document.DocumentElement;
                        // Same query as the single-device constructor but without a device-name
                        // filter, so one IO_Address per Device under the service follows the three
                        // connection attributes.
                        string RelationPath = string.Format(@"/Project/DeviceService[@Name='{0}']//@IP|/Project/DeviceService[@Name='{0}']//@Port|/Project/DeviceService[@Name='{0}']//@StationNo|/Project/DeviceService[@Name='{0}']/Device/IO_Address", DeviceServiceName);
                        listNodes = rootElm.SelectNodes(RelationPath);
                        document = null;
                        // Fewer than four nodes means there is no address to read, so nothing is
                        // polled.
                        if (listNodes.Count < 4)
                            return;
                        // Five nodes, for example, give a two-element array filled from indices 3
                        // and 4.
                        strMonitorPoint = new string[listNodes.Count - 3];
                        for (int i = 3; i < listNodes.Count; i++)
                        {
                            strMonitorPoint[i - 3] = listNodes[i].InnerText;
                        }
                        #endregion
                    }
                    var task = new Task(() =>
                    {
                        while (true)
                        {
                            try
                            {
                                // All addresses go into one mixed read per pass, with the same
                                // empty-Port fallback to 500.
                                fp.ReadMixedData(listNodes[0].InnerText, listNodes[1].InnerText == "" ? 500 : int.Parse(listNodes[1].InnerText), listNodes[2].InnerText, CommandCode.MixedRead, strMonitorPoint);
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
                            }
                            Thread.Sleep(700);
                        }
                    });

                    task.Start();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }
        }

        /// <summary>
        /// An empty response is ignored; otherwise every returned point goes to WriteMixed.
        /// </summary>
        void fp_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    WriteMixed(pointValue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }


        }

        /// <summary>
        /// 更新新值到配置文件，系统启动时读取
        /// </summary>
        /// <param name="pointValue"></param>
        private void WriteMixed(Dictionary<string, string> pointValue)
        {
            try
            {
                lock (lockClass.lockres)
                {
                    using (XmlReader xmlReader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "Device.xml"))
                    {
                        #region

                        document = new XmlDocument();
                        document.Load(xmlReader);
                        xmlReader.Close();
                        XmlElement rootElm = null;
                        rootElm = document.DocumentElement;
                        XmlNodeList listNodes = null;

                        foreach (string item in pointValue.Keys)
                        {
                            // Each returned key is matched to a Device by the text of its
                            // IO_Address child rather than by device name.
                            string NodePath = string.Format(@"/Project/DeviceService[@Name='{0}']/Device[IO_Address='{1}']/IO_NewValue|/Project/DeviceService[@Name='{0}']/Device[IO_Address='{1}']/IO_Value", DeviceServiceName, item);
                            listNodes = rootElm.SelectNodes(NodePath);
                            // A key that matches no device, or several devices, gives a count
                            // other than 2 and is skipped.
                            if (listNodes.Count != 2)
                            { }
                            else
                            {
                                // Same shift as in Write, done per point: the old IO_Value moves
                                // to IO_NewValue and the reading becomes IO_Value.
                                listNodes[0].InnerText = listNodes[1].InnerText;
                                listNodes[1].InnerText = pointValue[item];
                            }
                        }
                        rootElm = null;
                        // The file is saved once after all keys are processed, even when no key
                        // matched.
                        document.Save(AppDomain.CurrentDomain.BaseDirectory + "Device.xml");
                        document = null;
                        #endregion
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM);
            }

        }
    }
}
