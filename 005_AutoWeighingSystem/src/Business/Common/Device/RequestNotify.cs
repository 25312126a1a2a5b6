/*
 * Watches one device's value in the Device.xml file in the application base directory and raises
 * DeviceActionComplete once that value matches an expected one. DeviceAction logs the request and
 * calls GetRequestON. GetRequestON clears isRequest and starts a background loop that calls
 * ReadXML every 500 ms. ReadXML loads the file under two locks, finds the device by service and
 * device name, and compares its value with PointValue. On a match it sets isRequest and fires the
 * event with "0". The loop ends only when isRequest becomes true again, either through a match or
 * through InitLoad.
 */
using AutoWeighingSystem.Business.Common.SystemClass;
using Common;
using System;
using System.Threading;
using System.Xml;

namespace AutoWeighingSystem.Business.Common.Device
{
    public class RequestNotify
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;
        /// <summary>
        /// Rebuilt on every read and set to null afterwards; it is only used while the lockbool
        /// lock is held.
        /// </summary>
        XmlDocument document;
        /// <summary>
        /// Static, so every instance of this class shares it, and XML reads by different watchers
        /// run one at a time.
        /// </summary>
        public static object lockbool = new object();
        string DeviceServiceName = "";
        string DeviceName = "";
        /// <summary>
        /// Expected text, compared as a plain string with the device's second matched node, so "1"
        /// and "01" do not match.
        /// </summary>
        string PointValue = "0";
        string xmlFilePath = "";
        System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
        /// <summary>
        /// true means idle or finished and false means a watch is running; both the polling loop
        /// and ReadXML check it.
        /// </summary>
        bool isRequest = true;
        public RequestNotify(string DeviceServiceName, string DeviceName, string PointValue)
        {
            this.DeviceServiceName = DeviceServiceName;
            this.DeviceName = DeviceName;
            this.PointValue = PointValue;
            xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "Device.xml";
        }

        public void DeviceAction()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(DeviceName + string.Format("=> Get Request {0}", PointValue));
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                GetRequestON();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Setting the flag stops a running loop at its next check, within about 500 ms, without
        /// raising the event.
        /// </summary>
        public void InitLoad()
        {
            isRequest = true;
        }

        private void GetRequestON()
        {
            try
            {
                // Cleared before the worker starts so the loop does not exit on its first check.
                isRequest = false;
                using (System.ComponentModel.BackgroundWorker BkW = new System.ComponentModel.BackgroundWorker())
                {
                    BkW.DoWork += new System.ComponentModel.DoWorkEventHandler((send, args) =>
                    {
                        // Exits only when isRequest is true; a read error is logged inside ReadXML
                        // and polling continues.
                        while (true)
                        {
                            if (isRequest == true)
                            {
                                break;
                            }
                            ReadXML(xmlFilePath);
                            System.Threading.Thread.Sleep(500);
                        }
                    });
                    BkW.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((send, args) =>
                    {
                        BkW.Dispose();
                    });
                    BkW.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        private void ReadXML(string xmlFilePath)
        {
            try
            {
                // lockClass.lockres is held around the whole file read, so other code that takes
                // the same lock cannot run at the same time as this read.
                lock (lockClass.lockres)
                {
                    using (XmlReader reader = XmlReader.Create(xmlFilePath))
                    {
                        lock (lockbool)
                        {
                            document = new XmlDocument();
                            document.Load(reader);
                            reader.Close();
                            XmlElement root = null;
                            root = document.DocumentElement;
                            XmlNodeList devNode = null;
                            // The union selects both IO_Address and IO_OldValue of the named
                            // device and returns them in document order.
                            string xpath = string.Format("/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_Address|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_OldValue", DeviceServiceName, DeviceName);
                            devNode = root.SelectNodes(xpath);
                            // Exactly two nodes are required, so a missing device or a missing or
                            // repeated child keeps the watch waiting. Example: with IO_Address
                            // before IO_OldValue in the file, devNode[1] is IO_OldValue.
                            if (devNode.Count == 2)
                            {
                                if (devNode[1].InnerText == PointValue)
                                {
                                    // Stops a second event once a match has already been handled.
                                    if (isRequest == false)
                                    {
                                        isRequest = true;
                                        arrLog = new System.Collections.ArrayList();
                                        arrLog.Add(DeviceName + string.Format("=> Get Request {0} Complete", PointValue));
                                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                                        DeviceActionComplete("0");
                                    }
                                }
                            }
                            document = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing or malformed file are logged as INFO, and the next poll
                // tries again.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.INFO);
            }
        }
    }
}
