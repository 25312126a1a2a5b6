/*
 * Watches two PLC contacts, the group's Start and Request devices, and raises DeviceActionComplete
 * with "0" each time both read as on. The constructor starts two background tasks, each reading
 * one contact every second with no end. Both protocol objects report to the same handler. The
 * handler stores the latest state per address in pointAddress and sets SignalChange to whether at
 * least two addresses are on. SignalChange acts only when its value changes: a rise fires the
 * event and a fall only logs. InitLoad clears SignalChange and all stored states, so the next
 * reading of both on fires again.
 */
using Common;
using DeviceService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AutoWeighingSystem.Business.Common.GroupDevice
{
    public class PLCRequestHandshake
    {
        public delegate void DeviceActionEventArgs(string ActionEventArgs);
        public event DeviceActionEventArgs DeviceActionComplete;
        SystemClass.Group NotifyGroup = null;
        string IP = "";
        /// <summary>
        /// Default only; the constructor always overwrites it.
        /// </summary>
        int Port = 500;
        string StationNo = "";
        FatekProtocol FpSignal, FpHandshake;
        System.Collections.ArrayList arrLog = new System.Collections.ArrayList();
        /// <summary>
        /// Maps each watched address to its last read state. Entries are added by the polling
        /// tasks, so a reply for an address not yet registered is ignored. If Start and Request
        /// share one address, only one entry exists and the count can never reach 2.
        /// </summary>
        Dictionary<string, bool> pointAddress = new Dictionary<string, bool>();
        private bool _SignalChange = false;
        /// <summary>
        /// Fires only on a change: repeated true results raise the event once, until the value has
        /// gone false again.
        /// </summary>
        private bool SignalChange
        {
            get
            {
                return _SignalChange;
            }
            set
            {
                if (_SignalChange != value)
                {
                    _SignalChange = value;
                    if (value == true)
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>Start Request ON Complete");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                        // There may be no subscriber yet, because polling starts in the
                        // constructor before any caller can subscribe.
                        if (DeviceActionComplete != null)
                        {
                            DeviceActionComplete("0");
                        }
                    }
                    else
                    {
                        arrLog = new System.Collections.ArrayList();
                        arrLog.Add(NotifyGroup.Name + "=>Start Request OFF Complete");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                    }
                }
            }
        }
        public PLCRequestHandshake(SystemClass.Group NotifyGroup, string IP, int Port, string StationNo)
        {
            this.NotifyGroup = NotifyGroup;
            this.IP = IP;
            this.Port = Port;
            this.StationNo = StationNo;
            FpSignal = new FatekProtocol();
            ((FatekProtocolYH)FpSignal).ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(Fp_ReadSeriesDataComplete);
            FpHandshake = new FatekProtocol();
            ((FatekProtocolYH)FpHandshake).ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(Fp_ReadSeriesDataComplete);
            // Polling begins here, so replies can arrive before the constructor returns.
            GetSignal();
            GetHandshake();
        }

        private void GetSignal()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetStart ON");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                Task task = new Task(new Action(() =>
                {
                    // If no device has Title "Start", curDevice is null and the exception stays
                    // inside the task; this method's catch does not see it, because the task is
                    // started and not awaited.
                    SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Start").FirstOrDefault<SystemClass.Device>();
                    if (!pointAddress.ContainsKey(curDevice.IO_Address))
                    {
                        pointAddress.Add(curDevice.IO_Address, false);
                    }
                    // No exit condition: polling lasts for the life of the process, and each reply
                    // is handled in Fp_ReadSeriesDataComplete.
                    while (true)
                    {
                        ((FatekProtocolYH)FpSignal).ReadSeriesData(IP, Port, StationNo, CommandCode.READ_CONTACT, curDevice.IO_Address, 1);
                        System.Threading.Thread.Sleep(1000);
                    }
                }));
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        private void GetHandshake()
        {
            try
            {
                arrLog = new System.Collections.ArrayList();
                arrLog.Add(NotifyGroup.Name + "=>GetRequest");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.ERROR);
                Task task = new Task(new Action(() =>
                {
                    // Same registration and endless polling as GetSignal, for the Request contact.
                    SystemClass.Device curDevice = NotifyGroup.listDevices.Where(t => t.Title == "Request").FirstOrDefault<SystemClass.Device>();
                    if (!pointAddress.ContainsKey(curDevice.IO_Address))
                    {
                        pointAddress.Add(curDevice.IO_Address, false);
                    }
                    while (true)
                    {
                        ((FatekProtocolYH)FpHandshake).ReadSeriesData(IP, Port, StationNo, CommandCode.READ_CONTACT, curDevice.IO_Address, 1);
                        System.Threading.Thread.Sleep(1000);
                    }
                }));
                task.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        private void Fp_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                if (pointValue.Count > 0)
                {
                    if (pointAddress.Count > 0)
                    {
                        if (pointAddress.ContainsKey(pointValue.Keys.FirstOrDefault<string>()))
                        {
                            // Example: a reply of "1" for the Start address while Request is
                            // stored as true gives two true entries, so SignalChange becomes true
                            // and the event fires. A later "0" for either address drops the count
                            // to 1 and sets it false.
                            pointAddress[pointValue.Keys.FirstOrDefault<string>()] = pointValue[pointValue.Keys.FirstOrDefault<string>()].ToString() == "1" ? true : false;
                            var itemsToCount = from pair in pointAddress
                                               where pointAddress[pair.Key] == true
                                               select pair;
                            if (itemsToCount.Count<KeyValuePair<string, bool>>() >= 2)
                            {
                                SignalChange = true;
                            }
                            else
                            {
                                SignalChange = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Setting SignalChange to false first logs the OFF message if it was on. Clearing the
        /// states means both contacts must be read as on again before the next event.
        /// </summary>
        public void InitLoad()
        {
            SignalChange = false;

            foreach (string key in pointAddress.Keys.ToList())
            {
                pointAddress[key] = false;
            }
        }
    }
}
