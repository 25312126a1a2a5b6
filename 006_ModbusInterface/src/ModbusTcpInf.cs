/*
 * Bridges a PLC or OPC address map to a Modbus TCP server. The constructor reads an XML map and
 * registers one IOModel per point in the shared RealTimeValueClass lists, chosen by function code,
 * then calls RunSocketServer. In the Fatek mode a background thread walks the scanned device
 * groups one at a time. Each read's completion handler copies values into the matching IOModels
 * and chains the next group's read. Work-order data placed in the public blWO list is written into
 * named input-status and input-register points on every change. Dispose stops the scan loop and
 * disposes the server and the PLC protocol object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Threading;
using System.ComponentModel;

using DeviceService;
using ModbusTCP.DTC;
using ModbusTCP.DTC.DataClass;

using DriverServiceEx;
using DriverObject;

namespace ModbusInterface
{
    /// <summary>
    /// Owns the Modbus server, the PLC protocol object and the scan thread, so it implements
    /// IDisposable to stop them together.
    /// </summary>
    public class ModbusTcpInf : IDisposable
    {
        #region CustomFunCodeRefreshWO
        public delegate void CustomFunCodeRefreshWOArgs();
        /// <summary>
        /// Raised by CustomFunCodeRefreshWO each time ms raises its own
        /// CustomFunCodeRefreshWOEvent.
        /// </summary>
        public event CustomFunCodeRefreshWOArgs CustomFunCodeRefreshWOEvent;
        #endregion

        #region 成员定义
        string xmlFilePath = string.Empty;
        /// <summary>
        /// Holds the loaded address map for the object's lifetime, although only the constructor
        /// queries it.
        /// </summary>
        XmlDocument xd = new XmlDocument();
        /// <summary>
        /// Fatek-mode settings: IP, port, station number, and only the device groups and devices
        /// that are actually scanned.
        /// </summary>
        DeviceServiceModel dsm;

        /// <summary>
        /// Used as a temporary while loading; each point gets its own new IOModel, so afterwards
        /// this field references only the last one created.
        /// </summary>
        IOModel iom;
        FatekProtocol fpScan;
        Thread ScanThread;
        /// <summary>
        /// Cleared by Dispose so the StartScan0 loop ends after its current sleep.
        /// </summary>
        Boolean isRun = true;
        /// <summary>
        /// Index into dsm.ListDeviceGroup of the group being read. A value of 0 means no pass is
        /// running, and only then does StartScan0 start a new pass. Both the scan loop and the
        /// read-completion handler read and change it.
        /// </summary>
        int iFlag = 0;

        /// <summary>
        /// Modbus TCP server, started at the end of the constructor and disposed in Dispose.
        /// </summary>
        mbtServer ms;

        /// <summary>
        /// OPC-mode points in file order, filled by the constructor.
        /// </summary>
        List<DeviceModel> ltDM;
        /// <summary>
        /// Twenty-four fixed slots of work-order data, filled by the constructor and read by
        /// position in blWO_ListChanged. Slots 0-9 are Y/N flags. Slots 12-14, 16-18, 20 and 22 are
        /// numbers parsed as short. Slots 10, 11, 15, 19, 21 and 23 are text spread over
        /// two-character registers. Callers must keep all 24 positions in place, because the
        /// handler indexes every one of them.
        /// </summary>
        public BindingList<string> blWO=new BindingList<string>();
        #endregion

        #region OPC 成员定义
        IOPCServer IOPCServer;
        Channel<Group<Item>> IDeviceChannel;
        #endregion

        #region ModbusTcpInf：构造器
        /// <param name="CommType">Modbus配置文件里的通信协议，0：FCTek、1：OPCClient</param>
        /// <param name="DeviceServiceName">Device Service名称</param>
        public ModbusTcpInf(int CommType, string DeviceServiceName)
        {
            try
            {
                // The server is created and its event wired first, but RunSocketServer is called
                // only at the end, after every point has been registered and blWO is ready.
                ms = new mbtServer();
                ms.CustomFunCodeRefreshWOEvent += new ModbusTCP.DTC.mbtServer.ParamEventArgs3(CustomFunCodeRefreshWO);
                
                // CommType selects the map file and its XML layout. Any value other than 0 or 1
                // throws, so construction fails and no server is started.
                switch (CommType)
                {
                    case 0:
                        // Fatek layout: a /Project/DeviceService element whose Name matches
                        // DeviceServiceName, containing group elements, each containing device
                        // elements.
                        xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\ModbusInf\\ModbusAddressMap_Fatek.xml";
                        if (!File.Exists(xmlFilePath))
                        {
                            throw new Exception("Modbus address XML file does not exist");
                        }
                        // With no resolver, Load does not fetch external DTDs or entities
                        // referenced from the map file.
                        xd.XmlResolver = null;
                        xd.Load(xmlFilePath);
                        XmlNode xnDeviceService = xd.SelectSingleNode(string.Format("/Project/DeviceService[@Name='{0}']", DeviceServiceName));
                        XmlElement xe = (XmlElement)xnDeviceService;
                        dsm = new DeviceServiceModel();
                        dsm.IP = xe.GetAttribute("IP");
                        dsm.Port = xe.GetAttribute("Port");
                        dsm.StationNo = xe.GetAttribute("StationNo");
                        dsm.ListDeviceGroup = new List<DeviceGroupModel>();
                        // Each child node is cast to XmlElement, so group and device elements may
                        // contain only element children; a comment or text node would make the
                        // cast throw.
                        foreach (XmlNode xn1 in xnDeviceService.ChildNodes)
                        {
                            DeviceGroupModel dgm = new DeviceGroupModel();
                            xe = (XmlElement)xn1;
                            dgm.Name = xe.GetAttribute("Name");
                            dgm.IO_Address = xe.GetAttribute("IO_Address");
                            string strLength = xe.GetAttribute("Length");
                            // A missing or empty Length becomes 0. Non-numeric text makes
                            // int.Parse throw, which aborts construction; Decimals below follows
                            // the same rule.
                            dgm.Length = string.IsNullOrEmpty(strLength) ? 0 : int.Parse(strLength);
                            dgm.IOType = xe.GetAttribute("IOType");
                            dgm.ScanType = xe.GetAttribute("ScanType");
                            dgm.ListDevice = new List<DeviceModel>();
                            foreach (XmlNode xn2 in xn1.ChildNodes)
                            {
                                XmlElement xe2 = (XmlElement)xn2;
                                DeviceModel dm = new DeviceModel();
                                dm.IO_Address = xe2.GetAttribute("IO_Address");
                                dm.ModbusAddress = xe2.GetAttribute("ModbusAddress");
                                dm.DataType = xe2.GetAttribute("DataType");
                                string strDecimals = xe2.GetAttribute("Decimals");
                                dm.Decimals = string.IsNullOrEmpty(strDecimals) ? 0 : int.Parse(strDecimals);
                                dm.FunctionCode = xe2.GetAttribute("FunctionCode");
                                dm.Title = xe2.GetAttribute("Title");
                                // Each device gets a fresh IOModel keyed by its Modbus address,
                                // which is what fpScan_ReadSeriesDataComplete later matches on.
                                iom = new IOModel();
                                iom.IOAddress = dm.ModbusAddress;
                                iom.Title = dm.Title;
                                // An unrecognised DataType leaves ValueDataType at whatever
                                // IOModel initialises it to.
                                switch (dm.DataType)
                                {
                                    case "BOOL":
                                        iom.ValueDataType = DataType.BOOL;
                                        break;
                                    case "INT":
                                        iom.ValueDataType = DataType.INT;
                                        break;
                                    case "DINT":
                                        iom.ValueDataType = DataType.DINT;
                                        break;
                                    case "REAL":
                                        iom.ValueDataType = DataType.REAL;
                                        break;
                                    case "BLANK":
                                        iom.ValueDataType = DataType.BLANK;
                                        break;
                                    case "ASCII":
                                        iom.ValueDataType = DataType.ASCII;
                                        break;
                                }
                                // The function code picks which shared RealTimeValueClass list
                                // holds the point. A code other than 01-04 leaves the point
                                // unregistered.
                                switch (dm.FunctionCode)
                                {
                                    case "01":
                                        RealTimeValueClass.blCoilStatus.Add(iom);
                                        break;
                                    case "02":
                                        RealTimeValueClass.blInputStatus.Add(iom);
                                        break;
                                    case "03":
                                        RealTimeValueClass.blHoldingReg.Add(iom);
                                        break;
                                    case "04":
                                        RealTimeValueClass.blInputReg.Add(iom);
                                        break;
                                }
                                // Every device is registered above, but only non-BLANK devices in
                                // groups whose ScanType is not N are read from the PLC. The others
                                // are only registered, so their values come from elsewhere, such
                                // as blWO_ListChanged.
                                if(dgm.ScanType!="N"&&dm.DataType!="BLANK") dgm.ListDevice.Add(dm);
                            }
                            // Groups with ScanType N are dropped entirely, so iFlag only ever
                            // indexes scanned groups.
                            if(dgm.ScanType!="N")  dsm.ListDeviceGroup.Add(dgm);
                        }
                        // The scan runs on a background thread, so it does not keep the process
                        // alive.
                        ScanThread = new Thread(StartScan0);
                        ScanThread.IsBackground = true;
                        ScanThread.Start();
                        break;
                    case 1:
                        // OPC layout: device elements sit directly under /Project/OPCChannel with
                        // the matching Name, with no group level; this branch starts no scan
                        // thread.
                        xmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\ModbusInf\\ModbusAddressMap_OPC.xml";
                        if (!File.Exists(xmlFilePath))
                        {
                            throw new Exception("Modbus address XML file does not exist");
                        }
                        xd.XmlResolver = null;
                        xd.Load(xmlFilePath);
                        XmlNode xnDeviceService1 = xd.SelectSingleNode(string.Format("/Project/OPCChannel[@Name='{0}']", DeviceServiceName));
                        ltDM = new List<DeviceModel>();
                        foreach (XmlNode xn2 in xnDeviceService1.ChildNodes)
                        {
                            XmlElement xe2 = (XmlElement)xn2;
                            DeviceModel dm = new DeviceModel();
                            dm.ClientHandle = xe2.GetAttribute("ClientHandle");
                            dm.ModbusAddress = xe2.GetAttribute("ModbusAddress");
                            dm.DataType = xe2.GetAttribute("DataType");
                            
                            dm.FunctionCode = xe2.GetAttribute("FunctionCode");
                            dm.Title = xe2.GetAttribute("Title");
                            ltDM.Add(dm);
                            iom = new IOModel();
                            iom.IOAddress = dm.ModbusAddress;
                            // The IOModel title is the ClientHandle when one is given, otherwise
                            // the Title. For example, ClientHandle 7 with Title Temp gives the
                            // title 7.
                            iom.Title = string.IsNullOrEmpty(dm.ClientHandle) ? dm.Title : dm.ClientHandle;
                            switch (dm.DataType)
                            {
                                case "BOOL":
                                    iom.ValueDataType = DataType.BOOL;
                                    break;
                                case "INT":
                                    iom.ValueDataType = DataType.INT;
                                    break;
                                case "DINT":
                                    iom.ValueDataType = DataType.DINT;
                                    break;
                                case "REAL":
                                    iom.ValueDataType = DataType.REAL;
                                    break;
                                case "BLANK":
                                    iom.ValueDataType = DataType.BLANK;
                                    break;
                                case "ASCII":
                                    iom.ValueDataType = DataType.ASCII;
                                    break;
                            }
                            switch (dm.FunctionCode)
                            {
                                case "01":
                                    RealTimeValueClass.blCoilStatus.Add(iom);
                                    break;
                                case "02":
                                    RealTimeValueClass.blInputStatus.Add(iom);
                                    break;
                                case "03":
                                    RealTimeValueClass.blHoldingReg.Add(iom);
                                    break;
                                case "04":
                                    RealTimeValueClass.blInputReg.Add(iom);
                                    break;
                            }
                        }
                
                        break;
                    case 2:
                        throw new Exception("The program code has not yet been completed");
                    default:
                        throw new Exception("The program code has not yet been completed");
                }
                // The initial values must fit the layout blWO_ListChanged expects. Flags start as
                // N, numeric slots as 0 so short.Parse succeeds, and text slots as empty.
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add("N");
                blWO.Add(string.Empty);
                blWO.Add(string.Empty);
                blWO.Add("0");
                blWO.Add("0");
                blWO.Add("0");
                blWO.Add(string.Empty);
                blWO.Add("0");
                blWO.Add("0");
                blWO.Add("0");
                blWO.Add(string.Empty);
                blWO.Add("0");
                blWO.Add(string.Empty);
                blWO.Add("0");
                blWO.Add(string.Empty);
                
               
                // Subscribed only after all 24 items exist. Subscribing earlier would run the
                // handler on the first Add, and it would fail indexing slots that are not yet
                // present.
                blWO.ListChanged += new ListChangedEventHandler(blWO_ListChanged);

                // Called last, so the server starts only once the address map and blWO are
                // complete.
                ms.RunSocketServer();
            }
            catch
            {
                // Rethrows unchanged, so any failure above reaches the caller and no instance is
                // returned.
                throw;
            }
        }
        #endregion
        #region blWO_ListChanged
        /// <summary>
        /// Runs on every change to blWO, whichever item changed, and rewrites all mapped points
        /// from the full list. Each point is found by Title in the shared lists. A flag slot sets
        /// BitValue true only when it is exactly Y.
        /// </summary>
        void blWO_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                
                var m = RealTimeValueClass.blInputStatus.Where(o=>o.Title== "Scale01Weighing").FirstOrDefault();
                m.BitValue = blWO[0] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale01Discharging").FirstOrDefault();
                m.BitValue = blWO[1] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale01RelayTankDischarging").FirstOrDefault();
                m.BitValue = blWO[2] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02Weighing").FirstOrDefault();
                m.BitValue = blWO[3] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02Discharging").FirstOrDefault();
                m.BitValue = blWO[4] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale02RelayTankDischarging").FirstOrDefault();
                m.BitValue = blWO[5] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03Weighing").FirstOrDefault();
                m.BitValue = blWO[6] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03Discharging").FirstOrDefault();
                m.BitValue = blWO[7] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "Scale03RelayTankDischarging").FirstOrDefault();
                m.BitValue = blWO[8] == "Y";
                m = RealTimeValueClass.blInputStatus.Where(o => o.Title == "RubberScaleDischarging").FirstOrDefault();
                m.BitValue = blWO[9] == "Y";
                // A text value spans every input register titled WorkOrder, in list order, two
                // characters per register: WO12345 gives WO, 12, 34 and 5. If the text runs out
                // first, later registers keep their previous StringValue. If the text is longer
                // than the registers can hold, the rest is dropped.
                var workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title == "WorkOrder").ToList();
                string s=blWO[10];
                foreach (var io in workOrder)
                {
                    if (s.Length == 0) break;
                    if (s.Length > 1) 
                    {
                        io.StringValue = s.Substring(0, 2);
                        s=s.Substring(2);
                    }
                    else
                    {
                        io.StringValue = s;
                        s=string.Empty;
                    }
                }
                // Slot 11 uses the same two-character split over the registers titled FormulaCode.
                workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title=="FormulaCode").ToList();
                string fc = blWO[11];
                foreach (var io in workOrder)
                {
                    if (fc.Length == 0) break;
                    if (fc.Length > 1)
                    {
                        io.StringValue = fc.Substring(0, 2);
                        fc = fc.Substring(2);
                    }
                    else
                    {
                        io.StringValue = fc;
                        fc = string.Empty;
                    }
                }
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "PlanBatch").FirstOrDefault();
                // short.Parse throws on empty or non-numeric text, or on values outside
                // -32768..32767. The rethrow then surfaces from the ListChanged raise to whoever
                // changed blWO, and the points after this one are not updated.
                m.Int16Value = short.Parse(blWO[12]);
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "ActualBatch").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[13]);
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "RubberScaleBatch").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[14]);
                // Slots 15, 19, 21 and 23 use the same two-character split, each over its own
                // titled register list.
                workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyFormulaCode").ToList();
                string bbfc = blWO[15];
                foreach (var io in workOrder)
                {
                    if (bbfc.Length == 0) break;
                    if (bbfc.Length > 1)
                    {
                        io.StringValue = bbfc.Substring(0, 2);
                        bbfc = bbfc.Substring(2);
                    }
                    else
                    {
                        io.StringValue = bbfc;
                        bbfc = string.Empty;
                    }
                }
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyPlanBatch").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[16]);
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "BanburyActualBatch").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[17]);
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale01WeighingTank").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[18]);
                workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale01WeighingPN").ToList();
                string s01wpn = blWO[19];
                foreach (var io in workOrder)
                {
                    if (s01wpn.Length == 0) break;
                    if (s01wpn.Length > 1)
                    {
                        io.StringValue = s01wpn.Substring(0, 2);
                        s01wpn = s01wpn.Substring(2);
                    }
                    else
                    {
                        io.StringValue = s01wpn;
                        s01wpn = string.Empty;
                    }
                }
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale02WeighingTank").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[20]);
                workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale02WeighingPN").ToList();
                string s02wpn = blWO[21];
                foreach (var io in workOrder)
                {
                    if (s02wpn.Length == 0) break;
                    if (s02wpn.Length > 1)
                    {
                        io.StringValue = s02wpn.Substring(0, 2);
                        s02wpn = s02wpn.Substring(2);
                    }
                    else
                    {
                        io.StringValue = s02wpn;
                        s02wpn = string.Empty;
                    }
                }
                m = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale03WeighingTank").FirstOrDefault();
                m.Int16Value = short.Parse(blWO[22]);
                workOrder = RealTimeValueClass.blInputReg.Where(o => o.Title == "Scale03WeighingPN").ToList();
                string s03wpn = blWO[23];
                foreach (var io in workOrder)
                {
                    if (s03wpn.Length == 0) break;
                    if (s03wpn.Length > 1)
                    {
                        io.StringValue = s03wpn.Substring(0, 2);
                        s03wpn = s03wpn.Substring(2);
                    }
                    else
                    {
                        io.StringValue = s03wpn;
                        s03wpn = string.Empty;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
        #region StartScan0
        /// <summary>
        /// Thread body for Fatek mode. It creates the protocol object and subscribes the completion
        /// handler, then once a second starts a new pass over the device groups if none is running.
        /// A pass is carried forward by ReadPLC and the completion handler calling each other, not
        /// by this loop. With no scanned groups the thread exits at once; any exception is logged
        /// and also ends the thread.
        /// </summary>
        private void StartScan0()
        {
            try
            {
                fpScan = new FatekProtocol();
                fpScan.ReadSeriesDataComplete += new DeviceService.NetWork.ReceiveEvent.PLCRespondHandler(fpScan_ReadSeriesDataComplete);
                while (isRun)
                {
                    if (dsm.ListDeviceGroup.Count <= 0) break;
                    // iFlag is non-zero while a pass is in progress, so a new pass starts only
                    // after the previous one has wrapped back to 0.
                    if (iFlag == 0) ReadPLC();
                    Thread.Sleep(1000);
                }
            }
            catch(Exception ce)
            {
                Log.GetIns().WriteErrorLog(ce, Log.LogType.Modbus);
            }
        }
        #endregion
        #region ReadPLC
        /// <summary>
        /// Issues one read for the group at iFlag, using the group's IO_Address as the start
        /// address and its Length as the count. Once every group has been visited it ends the pass
        /// instead, resetting iFlag to 0 without reading.
        /// </summary>
        void ReadPLC()
        {
            try
            {
                if (iFlag >= dsm.ListDeviceGroup.Count)
                {
                    iFlag = 0;
                    return;
                }
                // Groups with IOType M are read with ReadData_44, and all others with ReadData_46.
                if (dsm.ListDeviceGroup[iFlag].IOType == "M")
                {
                    fpScan.ReadSeriesData(dsm.IP, int.Parse(dsm.Port), dsm.StationNo, CommandCode.ReadData_44, dsm.ListDeviceGroup[iFlag].IO_Address, dsm.ListDeviceGroup[iFlag].Length);
                }
                else
                {
                    fpScan.ReadSeriesData(dsm.IP, int.Parse(dsm.Port), dsm.StationNo, CommandCode.ReadData_46, dsm.ListDeviceGroup[iFlag].IO_Address, dsm.ListDeviceGroup[iFlag].Length);
                }
            }
            catch(Exception ce)
            {
                // A failed request is only logged, and iFlag is left unchanged.
                Log.GetIns().WriteErrorLog(ce, Log.LogType.Modbus);
            }
        }
        #endregion
        #region fpScan_ReadSeriesDataComplete
        /// <summary>
        /// Handles one group's read result. Each returned key is a PLC IO address, matched to a
        /// device of the current group and then, by that device's Modbus address, to the IOModel in
        /// the list chosen by its function code. Afterwards it calls ReadPLC, which reads the next
        /// group or ends the pass.
        /// </summary>
        void fpScan_ReadSeriesDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // An empty result does not advance iFlag, so the ReadPLC call below reads the same
                // group again.
                if (pointValue.Count > 0)
                {
                    foreach (var kvp in pointValue)
                    {
                        // The result is attributed to the group at iFlag, so this relies on iFlag
                        // still pointing at the group that was requested.
                        DeviceModel dm = dsm.ListDeviceGroup[iFlag].ListDevice.Where(o => o.IO_Address == kvp.Key).FirstOrDefault();
                        // Keys not configured in the group, such as skipped BLANK devices, are
                        // ignored.
                        if (dm == null) continue;
                        IOModel io;
                        switch(dm.FunctionCode)
                        {
                            case "01":
                                io = RealTimeValueClass.blCoilStatus.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if(io!=null)
                                {
                                    // A bit point is true only when the returned text is exactly
                                    // 1.
                                    io.BitValue=kvp.Value=="1";
                                }
                                break;
                            case "02":
                                io = RealTimeValueClass.blInputStatus.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if(io!=null)
                                {
                                    io.BitValue=kvp.Value=="1";
                                }
                                break;
                            case "03":
                                io = RealTimeValueClass.blHoldingReg.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if (io != null)
                                {
                                    switch(dm.DataType)
                                    {
                                        case "REAL":
                                            // A REAL value is the converted integer scaled down by
                                            // Decimals; for example, 1234 with Decimals 2 becomes
                                            // 12.34.
                                            io.FloatValue = (float)(FunctionHelper.GetIns().Convert16To10(kvp.Value, true) / Math.Pow(10, dm.Decimals));
                                            break;
                                        case "INT":
                                            io.Int16Value = (short)FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                            break;
                                        case "DINT":
                                            io.IntValue = FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                            break;
                                    }
                                }
                                break;
                            case "04":
                                io = RealTimeValueClass.blInputReg.Where(m => m.IOAddress == dm.ModbusAddress).FirstOrDefault();
                                if(io!=null)
                                {
                                    switch(dm.DataType)
                                    {
                                        case "REAL":
                                            io.FloatValue = (float)(FunctionHelper.GetIns().Convert16To10(kvp.Value, true) / Math.Pow(10, dm.Decimals));
                                            break;
                                        case "INT":
                                            io.Int16Value=(short)FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                            break;
                                        case "DINT":
                                            io.IntValue=FunctionHelper.GetIns().Convert16To10(kvp.Value, true);
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    // Moves to the next group only after a non-empty result has been applied.
                    iFlag++;
                }
                ReadPLC();
            }
            catch(Exception ce)
            {
                // Any failure while handling a result is logged and that group is skipped, so one
                // bad response does not stall the pass.
                Log.GetIns().WriteErrorLog(ce, Log.LogType.Modbus);
                iFlag++;
                ReadPLC();
            }
        }
        #endregion

        /// <summary>
        /// Relays the server's event to this class's subscribers; the null check skips raising it
        /// when nobody has subscribed.
        /// </summary>
        private void CustomFunCodeRefreshWO()
        {
            if(CustomFunCodeRefreshWOEvent!=null)
            CustomFunCodeRefreshWOEvent();
        }

        #region Dispose
        /// <summary>
        /// Prevents the cleanup from running twice.
        /// </summary>
        private bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Finalizer path: disposing is false, so managed objects are left alone and only the flag
        /// is set.
        /// </summary>
        ~ModbusTcpInf()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Any exception during cleanup is swallowed, so neither Dispose nor the finalizer
            // throws.
            try
            {
                if (_disposed)
                    return;

                // isRun is cleared first so the loop will not start another pass. Then the server
                // and the protocol object are disposed, and finally the scan thread is aborted.
                if (disposing)
                {
                    isRun = false;
                    if (ms != null) ms.Dispose();
                    if (fpScan != null) fpScan.Dispose();
                    if(ScanThread!=null) ScanThread.Abort();
                }
                _disposed = true;
            }
            catch
            {

            }
        }
        #endregion
    }
}
