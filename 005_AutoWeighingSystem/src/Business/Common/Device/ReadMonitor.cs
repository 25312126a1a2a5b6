/*
 * Watches one device entry in Device.xml under the application base directory. A background task
 * reloads the file every second, and when IO_NewValue differs from IO_OldValue it raises
 * DeviceChange with the address and new value, copies the new value into IO_OldValue and saves the
 * file. The copy-and-save marks the change as handled, so each change is reported once.
 */
using System;
using System.Xml;
using System.Threading.Tasks;
using System.Threading;
using System.Collections;
using Common;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem.Business.Common.Device
{
    public class ReadMonitor
    {

        public delegate void DeviceChangeEventArgs(string PointAddress, string PointValue);
        public event DeviceChangeEventArgs DeviceChange;

        XmlDocument document;
        private string DeviceServiceName
        {
            get;
            set;
        }

        private string DeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// The polling task starts here and loops forever with no stop signal. Exceptions inside
        /// ReadXML are caught there, so one bad read does not end the loop.
        /// </summary>
        public ReadMonitor(string DeviceServiceName, string DeviceName)
        {
            try
            {
                this.DeviceServiceName = DeviceServiceName;
                this.DeviceName = DeviceName;

                string xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "Device.xml";

                Task tk = new Task(new Action(() =>
                {
                    while (true)
                    {
                        ReadXML(xmlFilePath);
                        Thread.Sleep(1000);
                    }
                }));

                tk.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }



        /// <summary>
        /// This is the same lock ReadMoreMonitor takes, so loads and saves of Device.xml by both
        /// monitors do not overlap.
        /// </summary>
        private void ReadXML(string xmlFilePath)
        {
            try
            {
                lock (lockClass.lockres)
                {
                    using (XmlReader reader = XmlReader.Create(xmlFilePath))
                    {
                        document = new XmlDocument();
                        document.Load(reader);
                        reader.Close();

                        XmlElement root = null;
                        root = document.DocumentElement;
                        XmlNodeList nodesDevice = null;

                        // The union expression returns matching nodes in document order, not in
                        // the order written. Indexes 0, 1 and 2 therefore mean IO_Address,
                        // IO_OldValue and IO_NewValue only if the file lists them in that order.
                        string sPath = string.Format("/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_Address|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_OldValue|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_NewValue", DeviceServiceName, DeviceName);

                        nodesDevice = root.SelectNodes(sPath);

                        // Exactly three matches are required; a missing or repeated element makes
                        // the device be skipped without notice.
                        if (nodesDevice.Count == 3)
                        {
                            if (nodesDevice[1].InnerText != nodesDevice[2].InnerText)
                            {
                                // With no subscriber nothing is copied or saved, so the pending
                                // change stays in the file and is reported on the first poll after
                                // something subscribes.
                                if (DeviceChange != null)
                                {
                                    System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                                    arrLog.Add(nodesDevice[0].InnerText + ":" + nodesDevice[2].InnerText + "信号有改变");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                                    DeviceChange(nodesDevice[0].InnerText, nodesDevice[2].InnerText);

                                    nodesDevice[1].InnerText = nodesDevice[2].InnerText;

                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add("信号有改变,事件已触发");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                                    // Saved under the lock after the event returns. If a handler
                                    // throws, the save is skipped and the same change is raised
                                    // again a second later.
                                    document.Save(AppDomain.CurrentDomain.BaseDirectory + "Device.xml");

                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add("信号有改变,XML已保存");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);
                                }
                            }
                        }

                        document = null;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }
    }
}
