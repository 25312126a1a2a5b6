/*
 * Watches several devices of one service in Device.xml. A background task reloads the file every
 * 500 ms and collects the current IO_NewValue of each listed device. When at least one differs
 * from its IO_OldValue, it raises DeviceChange once with the values of all those devices, then
 * saves the file with the old values brought up to date. Unlike ReadMonitor, it reports the whole
 * set in one dictionary, changed or not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Common;
using AutoWeighingSystem.Business.Common.SystemClass;

namespace AutoWeighingSystem.Business.Common.Device
{
    public class ReadMoreMonitor     
    {

        public delegate void DeviceChangeEventArgs(Dictionary<string, string> DeviceValue);
        public event DeviceChangeEventArgs DeviceChange;
        /// <summary>
        /// Static, so all instances serialize their parse-and-compare step on it. It is taken
        /// inside lockClass.lockres, which ReadMonitor also uses.
        /// </summary>
        public static object lockbool =new object();
        XmlDocument document;
        private string DeviceServiceName
        {
            get;
            set;
        }

        private string[] DeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// Starts an endless polling task with no stop signal. Errors in ReadXML are caught there,
        /// so the loop survives them.
        /// </summary>
        public ReadMoreMonitor(string DeviceServiceName,string[] DeviceName)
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
                        System.Threading.Thread.Sleep(500);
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
        /// Public, so it can also be called directly, and it takes the same two locks as the
        /// polling task.
        /// </summary>
        public void ReadXML(string xmlFilePath)
        {
            try
            {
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
                            XmlNodeList nodesDevice = null;

                            Dictionary<string, string> DeviceValue = new Dictionary<string, string>();
                            bool bChange = false;

                            StringBuilder sqlPath = null;
                            foreach (string item in DeviceName)
                            {
                                sqlPath = new StringBuilder();
                                sqlPath.Append("/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_Address");
                                sqlPath.Append("|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_OldValue");
                                sqlPath.Append("|/Project/DeviceService[@Name='{0}']/Device[@Name='{1}']/IO_NewValue");


                                // Each device name is placed into both predicates of the
                                // three-part union. Results come back in document order, so
                                // indexes 0, 1 and 2 mean IO_Address, IO_OldValue and IO_NewValue
                                // only when the file lists them that way.
                                string sPath = string.Format(sqlPath.ToString(), DeviceServiceName, item);

                                nodesDevice = root.SelectNodes(sPath);
                                // Devices without exactly three matching elements are left out of
                                // the dictionary without notice.
                                if (nodesDevice.Count == 3)
                                {
                                    if (nodesDevice[1].InnerText != nodesDevice[2].InnerText)
                                    {
                                        bChange = true;
                                        // The old value is updated in memory at once; it reaches
                                        // the file only if the save below runs.
                                        nodesDevice[1].InnerText = nodesDevice[2].InnerText;

                                    }

                                    // The key joins device name and address, so device "A" at
                                    // address "X1" gives "A-X1". A repeated name in DeviceName
                                    // makes Add throw, which aborts this pass before any save.
                                    DeviceValue.Add(item + "-" + nodesDevice[0].InnerText, nodesDevice[2].InnerText);
                                }

                                sqlPath.Clear();
                            }

                            root = null;
                            nodesDevice = null;

                            if (bChange)
                            {
                                // With no subscriber, the in-memory updates are dropped along with
                                // the document, so the change is seen again on the next poll.
                                if (DeviceChange != null)
                                {
                                    System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
                                    arrLog.Add(string.Join(",", DeviceValue.Keys) + ":" + string.Join(",", DeviceValue.Values) + "信号有改变");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                                    DeviceChange(DeviceValue);

                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add("信号有改变,事件已触发");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);

                                    // Runs after the handler returns. A throwing handler skips the
                                    // save, so the same change is raised again on the next pass.
                                    document.Save(AppDomain.CurrentDomain.BaseDirectory + "Device.xml");

                                    arrLog = new System.Collections.ArrayList();
                                    arrLog.Add("信号有改变,XML已保存");

                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MyError);
                                }
                            }

                            document = null;
                        } 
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
