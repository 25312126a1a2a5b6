/*
 * Shows and edits PLC parameter groups for six devices: the main, assistant, liquid and rubber
 * scales, the internal mixer and the high/low mixer, each in its own grid on a tab. At load,
 * BindConfigItems builds the grid rows and address lists from the device XML, filtered by app
 * settings and Common.Mtd flags. Asynchronous FatekProtocol reads then fill the grids, and each
 * read callback saves its group through B_Config. The four scale groups share one device and one
 * reader, read one after another under ReadFlag, while each mixer group has its own device, reader
 * and writer. Save, reset and defaults menu items turn grid rows into scaled integers and write
 * them; a successful write on the scale device persists the group named by SaveFlaf, logs changes
 * and re-reads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using AutoScale.BLL;
using AutoScale.Model;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.frmTemplates;
using Common;
using DeviceService;
using UserAuthority;
using AutoWeighingSystem.Forms.Classes;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_SystemConfig : FrmTemp1
    {
        //配置实体
        AutoScale.BLL.AWS.B_Config bc = new AutoScale.BLL.AWS.B_Config();
        /// <summary>
        /// Scratch reference reused by BindConfigItems: each group block overwrites it with the
        /// group it looks up by name, so afterwards it only holds the last group bound.
        /// </summary>
        Business.Common.SystemClass.Group gg;

        /// <summary>
        /// Read once while the form is constructed. A missing MachineType key makes AppSettings
        /// return null and ToString throw, so the form cannot be created. The values "2" and "3"
        /// relax the main and assistant scale filters in BindConfigItems.
        /// </summary>
        string strMT = ConfigurationManager.AppSettings["MachineType"].ToString();
        /// <summary>
        /// Only the length of ScaleType is used: length 1 detaches the assistant and liquid tabs,
        /// length 2 detaches only the liquid tab, and any other length keeps both.
        /// </summary>
        string strST = ConfigurationManager.AppSettings["ScaleType"].ToString();
        /// <summary>
        /// ToUpper makes the comparison case-insensitive, so "y" and "Y" both keep the rubber scale
        /// tab; any other value, including an empty one, detaches it.
        /// </summary>
        bool RubberScaleExist = ConfigurationManager.AppSettings["RubberScaleExist"].ToString().ToUpper() == "Y";

        /// <summary>
        /// FirstOrDefault yields null for a missing device name. BindConfigItems skips the mixer
        /// group when MixerScale01 is missing and dereferences the other two.
        /// </summary>
        Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// Device behind the internal mixer group. LoadPLCValue2 and WriteIOValue2 use its IP, Port
        /// and StationNo, and Port must parse as an int.
        /// </summary>
        Business.Common.SystemClass.DeviceService ds2 = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "MixerScale01").FirstOrDefault();
        /// <summary>
        /// Device behind the high/low mixer group, used by LoadPLCValue3 and WriteIOValue3 for its
        /// address, port and station.
        /// </summary>
        Business.Common.SystemClass.DeviceService dsHLMixer = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "HighLowMixerScale01").FirstOrDefault();
        /// <summary>
        /// Reader for the scale device ds. One instance serves the main, assistant, liquid and
        /// rubber groups in turn, and its completion handler tells them apart only through
        /// ReadFlag.
        /// </summary>
        FatekProtocol fpLoad;
        /// <summary>
        /// Writer for ds, shared by the four scale groups; its completion handler persists
        /// whichever group SaveFlaf names.
        /// </summary>
        FatekProtocol fpWrite;
        /// <summary>
        /// Reader and writer for the internal mixer device, created in the Load handler only when
        /// Common.Mtd.UseAutomaticControl is set; otherwise they stay null.
        /// </summary>
        FatekProtocol fpLoad2;
        FatekProtocol fpWrite2;
        /// <summary>
        /// Reader and writer for the high/low mixer device, created only when UseAutomaticControl
        /// is off and UseHighMixerControl is on.
        /// </summary>
        FatekProtocol fpLoad3;
        FatekProtocol fpWrite3;

        //当前读取的参数组
        int ReadFlag = 1;
        /// <summary>
        /// Group number, 1 to 6 as in Save's switch, of the grid a save click last wrote. It is set
        /// before the write starts, because the write result arrives later in
        /// fpWrite_WriteMixedDataComplete.
        /// </summary>
        int SaveFlaf = 1;
        //装载PLC地址的List
        List<string> ltM = new List<string>();
        /// <summary>
        /// Each address list follows its grid row for row, in binding order, until BindConfigItems
        /// clears it. A cleared list means that group's read is skipped or never started.
        /// </summary>
        List<string> ltA = new List<string>();
        List<string> ltL = new List<string>();
        List<string> ltR = new List<string>();
        List<string> ltB = new List<string>();
        List<string> ltHLM = new List<string>();
        //八种必配参数
        List<string> ltMC = new List<string>();
        /// <summary>
        /// Addresses of assistant rows whose Type contains "_C" after its first character, as ltMC
        /// holds for the main scale. The reset and defaults handlers refuse to write while one of
        /// these values lies outside 4 to 999.
        /// </summary>
        List<string> ltAC = new List<string>();

        /// <summary>
        /// 存着数据库中老数据的datatable
        /// </summary>
        DataTable dtMS = new DataTable();
        /// <summary>
        /// In this file the Old tables are assigned only in BindConfigItems, from rows whose
        /// IOValue is still zero, and they serve as the before side of AddtOperationLog. The
        /// matching dt tables are rebuilt from the grid in each read callback and in saveXML.
        /// </summary>
        DataTable OlddtMS = new DataTable();
        DataTable dtAS = new DataTable();
        DataTable OlddtAS = new DataTable();
        DataTable dtLS = new DataTable();
        DataTable OlddtLS = new DataTable();
        DataTable dtRS = new DataTable();
        DataTable OlddtRS = new DataTable();
        /// <summary>
        /// dtIM and OldtIM belong to the internal mixer grid dgvB, and dtMR and OldtMR to the
        /// high/low mixer grid dgvHLM, as Save and the read callbacks pair them.
        /// </summary>
        DataTable dtIM = new DataTable();
        DataTable OldtIM = new DataTable();
        DataTable dtMR = new DataTable();
        DataTable OldtMR = new DataTable();
        #region 初始化函数
        public frm_SystemConfig()
        {
            // The field initializers above have already run, so the device lookups and app
            // settings are read before any control exists.
            InitializeComponent();
        }

        /// <summary>
        /// 加载函数，方法已实现，请勿修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_SystemConfig_Load(object sender, EventArgs e)
        {
            // Runs first because the reads below send the address lists this call fills, and their
            // callbacks walk the grid rows it binds.
            BindConfigItems();
            //读取PLC配置值
            fpLoad = new FatekProtocol();
            // Subscribed before LoadPLCValue starts the first read; this handler then carries the
            // chain on through the other scale groups.
            fpLoad.ReadMixedDataComplete += fpLoad_ReadMixedDataComplete;

            fpWrite = new FatekProtocol();
            fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

            // Starts the scale-group chain at ReadFlag 1; each completion reads the next non-empty
            // group until all four are done.
            LoadPLCValue();
            // The two branches are exclusive: with UseAutomaticControl set, the high/low mixer
            // reader and writer are not created here, even if UseHighMixerControl is also set.
            if (Common.Mtd.UseAutomaticControl)
            {
                fpLoad2 = new FatekProtocol();
                fpLoad2.ReadMixedDataComplete += fpLoad2_ReadMixedDataComplete;

                fpWrite2 = new FatekProtocol();
                fpWrite2.WriteMixedDataComplete += fpWrite2_WriteMixedDataComplete;

                // Sends one read for all internal mixer addresses; ltB is empty when MixerScale01
                // was not found.
                LoadPLCValue2();

            }
            else if (Common.Mtd.UseHighMixerControl)
            {
                fpLoad3 = new FatekProtocol();
                fpLoad3.ReadMixedDataComplete += fpLoad3_ReadMixedDataComplete;

                fpWrite3 = new FatekProtocol();
                fpWrite3.WriteMixedDataComplete += fpWrite3_WriteMixedDataComplete;

                // One read for every address kept in ltHLM.
                LoadPLCValue3();
            }
            // The reads above are asynchronous: each read callback saves its group once values
            // arrive, so the grids' zeros never overwrite the saved values.
        }
        #endregion 初始化函数

        #region PLC参数读取&写入
        /// <summary>
        /// 获取配置参数设置，方法已实现，请勿修改
        /// </summary>
        private void BindConfigItems()
        {
            // Builds the six grids and their address lists from the device groups, one block per
            // group, with each row's IOValue starting at zero until a PLC read fills it. After
            // binding, tabs are detached and their lists cleared according to ScaleType,
            // RubberScaleExist and the control flags.
            try
            {
                // Reused for every language lookup in this method.
                DataRow[] dr;
                //主磅
                List<IOConfig> lt = new List<IOConfig>();
                // Every group below is built whatever features are enabled, the mixer group only
                // when MixerScale01 exists. So Scale01, HighLowMixerScale01 and each named IOConfig
                // group must all exist, because FirstOrDefault gives null otherwise. The resulting exception
                // becomes a message, and the later groups stay unbound.
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_Main").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    // Non-liquid main scale: rows are filtered by type first, and the blanking-way
                    // checks below apply to them as well.
                    if (Common.Mtd.MasterScaleType != "L")
                    {
                        // For MachineType 2 or 3 only the types L and VL are dropped, so types
                        // starting with R stay. For other machine types, types starting with R are
                        // dropped too.
                        if (strMT == "2" || strMT == "3")//密炼机
                        {
                            if (item.Type == "L" || item.Type == "VL") continue;
                        }
                        else
                        {
                            if (item.Type.IndexOf("R") == 0 || item.Type == "L" || item.Type == "VL") continue;
                        }

                        // Type V rows appear only when electric valve positioning is enabled.
                        if (item.Type == "V")
                        {
                            if (!Common.Mtd.UseElectValvePosit) continue;
                        }

                    }
                    else
                    {
                        // A liquid main scale keeps only types whose last character is L, such as
                        // L or VL. An empty Type makes Substring throw, which ends the method in
                        // the catch.
                        if (item.Type.Substring(item.Type.Length - 1) != "L") continue;
                        // Among those, types starting with R need liquidMSection; with it off, a
                        // type that begins with R and ends with L is dropped.
                        if (!Common.Mtd.liquidMSection && item.Type.IndexOf('R') == 0) continue;
                    }

                    // W rows need 'Y' at blanking way position 0, and a null or empty BlankingWay
                    // drops them. The TP_W rows below work the other way: they are dropped only
                    // when position 0 is 'Y', so with no BlankingWay they stay.
                    if (item.Type == "W")
                    {
                        if (SystemSetting.BlankingWay == null || SystemSetting.BlankingWay.Count() <= 0 || SystemSetting.BlankingWay[0] != 'Y') continue;
                    }
                    if (item.Type == "TP_W" || item.Type == "TP_C_W")
                    {
                        if (SystemSetting.BlankingWay != null && SystemSetting.BlankingWay.Count() > 0)
                        {
                            if (SystemSetting.BlankingWay[0] == 'Y') continue;
                        }
                    }

                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    // The display name is dtLang's ControlText for the row's LanguageCode, with
                    // the first match winning; with no match the device Name is shown.
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    // Placeholder until the read callback fills the value from the PLC.
                    ioc.IOValue = decimal.Zero;
                    ioc.Title = item.Title;
                    lt.Add(ioc);
                    // Reads and writes match rows to PLC points by this address cell, not by
                    // position in the list.
                    ltM.Add(item.IO_Address);
                    // IndexOf("_C") > 0 marks the range-checked entries: "TP_C_W" gives index 2
                    // and is added, while a type starting with "_C" gives 0 and is not.
                    if (item.Type.IndexOf("_C") > 0) ltMC.Add(item.IO_Address);
                }
                dgvM.AutoGenerateColumns = false;
                // Binds an array of IOConfig objects; with AutoGenerateColumns off, only the
                // designer's columns appear, each tied to a property through its DataPropertyName.
                dgvM.DataSource = lt.ToArray();
                // Snapshot of the rows just bound, all values zero, kept as the before state for
                // AddtOperationLog.
                OlddtMS = ToDataTableTow(lt);
                //副磅
                lt = new List<IOConfig>();
                // Same filtering as the main scale, but driven by AssistantScaleType and blanking
                // way position 1.
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_Assistant").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    if (Common.Mtd.AssistantScaleType != "L")
                    {
                        if (strMT == "2" || strMT == "3")//密炼机
                        {
                            if (item.Type == "L" || item.Type == "VL") continue;
                        }
                        else
                        {
                            if (item.Type.IndexOf("R") == 0 || item.Type == "L" || item.Type == "VL") continue;
                        }

                        if (item.Type == "V")
                        {
                            if (!Common.Mtd.UseElectValvePosit) continue;
                        }
                    }
                    else
                    {
                        if (item.Type.Substring(item.Type.Length - 1) != "L") continue;
                        if (!Common.Mtd.liquidMSection && item.Type.IndexOf('R') == 0) continue;
                    }
                    if (item.Type == "W")
                    {
                        // Position 1 needs a BlankingWay of at least two characters. With "NY", W
                        // rows are kept and TP_W rows dropped; with "N", W rows are dropped and
                        // TP_W rows kept.
                        if (SystemSetting.BlankingWay == null || SystemSetting.BlankingWay.Count() <= 1 || SystemSetting.BlankingWay[1] != 'Y') continue;
                    }
                    if (item.Type == "TP_W" || item.Type == "TP_C_W")
                    {
                        if (SystemSetting.BlankingWay != null && SystemSetting.BlankingWay.Count() > 1)
                        {
                            if (SystemSetting.BlankingWay[1] == 'Y') continue;
                        }
                    }

                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    ioc.IOValue = decimal.Zero;
                    ioc.Title = item.Title;
                    lt.Add(ioc);
                    ltA.Add(item.IO_Address);
                    if (item.Type.IndexOf("_C") > 0) ltAC.Add(item.IO_Address);
                }
                dgvA.AutoGenerateColumns = false;
                dgvA.DataSource = lt.ToArray();
                OlddtAS = ToDataTableTow(lt);
                //液磅
                lt = new List<IOConfig>();
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_Liquid").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    // Liquid rows need only the liquidMSection check, and unlike the main and
                    // assistant rows they carry no Title.
                    if (!Common.Mtd.liquidMSection && item.Type.IndexOf('R') == 0) continue;
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    ioc.IOValue = decimal.Zero;
                    lt.Add(ioc);
                    ltL.Add(item.IO_Address);
                }
                dgvL.AutoGenerateColumns = false;
                dgvL.DataSource = lt.ToArray();
                OlddtLS = ToDataTableTow(lt);
                //胶料
                lt = new List<IOConfig>();
                // Rubber rows are all kept, with no type filter.
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_Rubber").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    ioc.IOValue = decimal.Zero;
                    lt.Add(ioc);
                    ltR.Add(item.IO_Address);
                }
                dgvR.AutoGenerateColumns = false;
                dgvR.DataSource = lt.ToArray();
                OlddtRS = ToDataTableTow(lt);

                //密炼机
                if (ds2 != null)
                {
                lt = new List<IOConfig>();
                // Reached only when MixerScale01 exists; otherwise dgvB stays unbound and ltB
                // stays empty.
                gg = ds2.listGroups.Where(d => d.Name == "IOConfig_Banbury").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    ioc.IOValue = decimal.Zero;
                    lt.Add(ioc);
                    ltB.Add(item.IO_Address);
                }
                dgvB.AutoGenerateColumns = false;
                dgvB.DataSource = lt.ToArray();
                OldtIM = ToDataTableTow(lt);
                }

                //混合机
                lt = new List<IOConfig>();
                // High/low mixer rows of type L are dropped when the low-speed mixer is not
                // controlled.
                gg = dsHLMixer.listGroups.Where(d => d.Name == "IOConfig_HighLowMixer").FirstOrDefault();
                foreach (Business.Common.SystemClass.Device item in gg.listDevices)
                {
                    //如果没有低速机
                    if (Common.Mtd.UseLowMixerControl == false && item.Type.ToString() == "L")
                    {
                        continue;
                    }
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = item.IO_Address;
                    dr = dtLang.Select(string.Format("ControlName='{0}'", item.LanguageCode));
                    ioc.IOName = dr.Length > 0 ? dr[0]["ControlText"].ToString() : item.Name;
                    ioc.Byte = item.Byte;
                    ioc.DecimalDigit = item.DecimalDigit;
                    ioc.IOValue = decimal.Zero;
                    lt.Add(ioc);
                    ltHLM.Add(item.IO_Address);
                }
                dgvHLM.AutoGenerateColumns = false;
                dgvHLM.DataSource = lt.ToArray();
                OldtMR = ToDataTableTow(lt);


                //非连续配料无副磅参数
                switch (strST.Length)
                {
                    // Length 1 drops both the assistant and liquid groups; clearing ltA and ltL
                    // makes LoadPLCValue skip them.
                    case 1:
                        // Setting Parent to null detaches the page from the tab control. The page
                        // and its grid remain fields.
                        tabPage2.Parent = null;
                        tabPage3.Parent = null;
                        ltA.Clear();
                        ltL.Clear();
                        break;
                    // Length 2 keeps the assistant group and drops only the liquid one.
                    case 2:
                        tabPage3.Parent = null;//隐藏液磅
                        ltL.Clear();
                        break;
                }
                //无胶料秤参数
                if (!RubberScaleExist)
                {
                    // Detaching tab 4 hides the rubber grid, and the cleared ltR makes group 4 of
                    // the read chain be skipped.
                    tabPage4.Parent = null;
                    ltR.Clear();
                }

                if (!Common.Mtd.UseAutomaticControl)
                {
                    // Without automatic control the internal mixer tab goes, and the Load handler
                    // never calls LoadPLCValue2.
                    tabPage5.Parent = null;
                    ltB.Clear();
                }


                if (!Common.Mtd.UseHighMixerControl)
                {
                    // Same for the high/low mixer when UseHighMixerControl is off.
                    tabHLMixer.Parent = null;
                    ltHLM.Clear();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region 读取

        /// <summary>
        /// 读取PLC配置值
        /// </summary>
        private void LoadPLCValue()
        {
            // Reads one scale group per call, chosen by ReadFlag: 1 main, 2 assistant, 3 liquid, 4
            // rubber. The completion handler increments ReadFlag and calls back in, so the groups
            // are read one after another. Past 4 the flag returns to 1 and the chain stops.
            try
            {
                // Resetting the flag here leaves it at 1, so the next chain, started after a
                // successful write, begins again with the main scale.
                if (ReadFlag > 4)
                {
                    ReadFlag = 1;
                    return;
                }
                string[] lt = null;
                switch (ReadFlag)
                {
                    case 1:
                        lt = ltM.ToArray();
                        break;
                    case 2:
                        lt = ltA.ToArray();
                        break;
                    case 3:
                        lt = ltL.ToArray();
                        break;
                    case 4:
                        lt = ltR.ToArray();
                        break;
                    default:
                        break;
                }
                // An empty group sends no request: the flag advances and the next group is tried
                // at once. With ltA and ltL cleared, a finished main scale read leads straight to
                // the rubber group.
                if (lt.Length == 0)
                {
                    ReadFlag++;
                    LoadPLCValue();
                    return;
                }
                // Port must parse as an int; otherwise the exception is shown and the chain stops
                // at this group.
                fpLoad.ReadMixedData(ds.IP, (int.Parse(ds.Port)), ds.StationNo, CommandCode.ReadMutiPoint48, lt);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 读取PLC配置值回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Completion handler for fpLoad: fills the grid named by ReadFlag, saves that group's
            // values, then starts the next group.
            try
            {
                List<IOConfig> ltIO = new List<IOConfig>();
                // Returning here also skips the ReadFlag increment below, so the read chain ends
                // when the tab control has no handle.
                if (!tabControl1.IsHandleCreated) return;
                // Invoke runs the grid update on the UI thread and waits for it, so the switch
                // sees ReadFlag before the increment below changes it.
                tabControl1.Invoke(new Action(() =>
                    {
                        switch (ReadFlag)
                        {
                            case 1:
                                foreach (DataGridViewRow row in dgvM.Rows)
                                {
                                    // Rows are matched to PLC results by address, so row order and
                                    // reply order need not agree.
                                    string strIOAddress = row.Cells["IOAddressM"].Value.ToString();
                                    // The digit count scales the raw value down by a power of ten.
                                    double strValue = double.Parse(row.Cells["DecimalDigitsM"].Value.ToString());
                                    if (pointValue.Keys.Contains(strIOAddress))
                                    {
                                        // Example: if Convert16To10 gives 1250 and the row has 2
                                        // decimal digits, the cell becomes 1250 / 10^2 = 12.5. The
                                        // division is done in double and then cast to decimal.
                                        row.Cells["IOValueM"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                                    }
                                    else
                                    {
                                        // An address missing from the reply shows 0 instead of
                                        // keeping an earlier value.
                                        row.Cells["IOValueM"].Value = 0;
                                    }
                                }
                                // setDgv rebuilds ltIO from the grid's name, value and address
                                // cells.
                                ltIO = setDgv(ltIO, dgvM);
                                dtMS = ToDataTableTow(ltIO);
                                // Persists the values just read under the group key, passing the
                                // tab text along.
                                bc.SaveToXmL("Main Scale", dtMS, tabPage1.Text);
                                break;
                            case 2:
                                foreach (DataGridViewRow row in dgvA.Rows)
                                {
                                    string strIOAddress = row.Cells["IOAddressA"].Value.ToString();
                                    double strValue = double.Parse(row.Cells["DecimalDigitsA"].Value.ToString());
                                    if (pointValue.Keys.Contains(strIOAddress))
                                    {
                                        row.Cells["IOValueA"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                                    }
                                    else
                                    {
                                        row.Cells["IOValueA"].Value = 0;
                                    }
                                }
                                ltIO = setDgv(ltIO, dgvA);
                                dtAS = ToDataTableTow(ltIO);
                                bc.SaveToXmL("Assistant Scale", dtAS, tabPage2.Text);
                                break;
                            case 3:
                                foreach (DataGridViewRow row in dgvL.Rows)
                                {
                                    string strIOAddress = row.Cells["IOAddressL"].Value.ToString();
                                    double strValue = double.Parse(row.Cells["DecimalDigitsL"].Value.ToString());
                                    if (pointValue.Keys.Contains(strIOAddress))
                                    {
                                        row.Cells["IOValueL"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                                    }
                                    else
                                    {
                                        row.Cells["IOValueL"].Value = 0;
                                    }
                                }
                                ltIO = setDgv(ltIO, dgvL);
                                dtLS = ToDataTableTow(ltIO);
                                bc.SaveToXmL("Liquid Scale", dtLS, tabPage3.Text);
                                break;
                            case 4:
                                foreach (DataGridViewRow row in dgvR.Rows)
                                {
                                    string strIOAddress = row.Cells["IOAddressR"].Value.ToString();
                                    double strValue = double.Parse(row.Cells["DecimalDigitsR"].Value.ToString());
                                    if (pointValue.Keys.Contains(strIOAddress))
                                    {
                                        row.Cells["IOValueR"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                                    }
                                    else
                                    {
                                        row.Cells["IOValueR"].Value = 0;
                                    }
                                }
                                ltIO = setDgv(ltIO, dgvR);
                                dtRS = ToDataTableTow(ltIO);
                                bc.SaveToXmL("Rubber Scale", dtRS, tabPage4.Text);
                                break;
                            default:
                                break;
                        }

                    }));
                // Runs only after Invoke has returned, so the next request starts once this group
                // is shown and saved. An exception inside the Invoke skips this line and ends the
                // chain.
                ReadFlag++;
                LoadPLCValue();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void LoadPLCValue2()
        {
            try
            {
                // A single request for all mixer addresses; unlike the scale device there is no
                // group chain.
                fpLoad2.ReadMixedData(ds2.IP, (int.Parse(ds2.Port)), ds2.StationNo, CommandCode.ReadMutiPoint48, ltB.ToArray());

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpLoad2_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Without a handle the values are dropped and nothing is saved.
                if (tabControl1.IsHandleCreated)
                {
                    tabControl1.Invoke(new Action(() =>
                    {
                        foreach (DataGridViewRow row in dgvB.Rows)
                        {
                            string strIOAddress = row.Cells["IOAddressB"].Value.ToString();
                            double strValue = double.Parse(row.Cells["DecimalDigitsB"].Value.ToString());
                            if (pointValue.Keys.Contains(strIOAddress))
                            {
                              row.Cells["IOValueB"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                            }
                            else
                            {
                                row.Cells["IOValueB"].Value = 0;
                            }
                        }
                        // setDgv clears and refills this list, so the new allocation only serves
                        // as its container.
                        List<IOConfig> ltIO = new List<IOConfig>();
                        ltIO = setDgv(ltIO, dgvB);
                        dtIM = ToDataTableTow(ltIO);
                        bc.SaveToXmL("Mixer", dtIM, tabPage5.Text);

                    }));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void LoadPLCValue3()
        {
            try
            {
                // Same as LoadPLCValue2, against the high/low mixer device.
                fpLoad3.ReadMixedData(dsHLMixer.IP, (int.Parse(dsHLMixer.Port)), dsHLMixer.StationNo, CommandCode.ReadMutiPoint48, ltHLM.ToArray());

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpLoad3_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Checks tabControl1's handle, since the high/low mixer tab has no handle until
                // it is selected.
                if (tabControl1.IsHandleCreated)
                {
                    tabControl1.Invoke(new Action(() =>
                    {
                        foreach (DataGridViewRow row in dgvHLM.Rows)
                        {
                            string strIOAddress = row.Cells["IOAddressHLM"].Value.ToString();
                            double strValue = double.Parse(row.Cells["DecimalDigitsHLM"].Value.ToString());
                            if (pointValue.Keys.Contains(strIOAddress))
                            {
                              row.Cells["IOValueHLM"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[strIOAddress]) / Math.Pow(10, strValue));
                            }
                            else
                            {
                                row.Cells["IOValueHLM"].Value = 0;
                            }
                        }
                        // Saved under the key HLMixer, the same key that Save and the reset and
                        // defaults handlers use for this grid.
                        List<IOConfig> ltIO = new List<IOConfig>();
                        ltIO = setDgv(ltIO, dgvHLM);
                        dtMR = ToDataTableTow(ltIO);
                        bc.SaveToXmL("HLMixer",dtMR ,tabHLMixer.Text );

                    }));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 读取

        #region 写入
        #region 主磅
        /// <summary>
        /// 主磅单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveM_Click(object sender, EventArgs e)
        {
            // Collects every main scale row, writes all values to ds and logs the submitted
            // values. The stored XML and the change log are updated later, only when the PLC
            // reports success.
            try
            {
                string str = string.Empty;
                // Validate runs validation on the focused control before the rows are read.
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> ltMD = new List<string>();
                foreach (DataGridViewRow r in dgvM.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressM"].Value.ToString();
                    // The cast unboxes, so it works only when the cell holds a decimal; any other
                    // type throws InvalidCastException, which the catch below shows. A null cell
                    // counts as zero.
                    i.IOValue = r.Cells["IOValueM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueM"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthM"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsM"].Value.ToString());
                    i.IOName = r.Cells["IONameM"].Value.ToString();
                    lt.Add(i);

                    // One log line per row, in the form Name[Address]:Value.
                    ltMD.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameM"].Value.ToString(), r.Cells["IOAddressM"].Value.ToString(), r.Cells["IOValueM"].Value.ToString()));
                }
                if (!string.IsNullOrWhiteSpace(str))
                {
                    MessageBox.Show(str);
                    return;
                }
                // Set before the write, so Save in the completion handler picks group 1.
                SaveFlaf = 1;
                WriteIOValue(lt);
                // Logged as soon as the write is sent, whatever the PLC later replies.
                Common.Log.GetIns().WriteReadmeLog(ltMD, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 写入PLC配置值
        /// </summary>
        /// <param name="lt"></param>
        private void WriteIOValue(List<IOConfig> lt)
        {
            // Turns each row into an address and an encoded integer, and sends them all in one
            // write to the scale device ds. The main, assistant, liquid and rubber save, reset and
            // defaults handlers all use it.
            try
            {
                Common.Function cf = new Common.Function();
                // Row i holds the address in column 0 and the encoded value in column 1.
                string[,] mixedArray = new string[lt.Count, 2];
                for (int i = 0; i < lt.Count; i++)
                {
                    mixedArray[i, 0] = lt[i].IOAddress;
                    // Scales by 10^DecimalDigit and rounds to an int: 12.5 with 2 digits becomes
                    // 1250, which Convert10To16 encodes with the row's byte length.
                    // Convert.ToInt32 rounds to nearest with ties to even, and a value beyond the
                    // int range throws OverflowException.
                    mixedArray[i, 1] = cf.Convert10To16(Convert.ToInt32(Convert.ToDouble(lt[i].IOValue) * Math.Pow(10, lt[i].DecimalDigit)), lt[i].Byte);
                }
                // The result arrives in fpWrite_WriteMixedDataComplete.
                fpWrite.WriteMixedData(ds.IP, (int.Parse(ds.Port)), ds.StationNo, CommandCode.WriteMutiPoint49, mixedArray);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 写入PLC配置值回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pointValue"></param>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Success is judged from the first entry's value alone, where "0" means success. The
            // dictionary needs at least one entry, since First throws on an empty one and this
            // handler has no catch.
            if (pointValue[pointValue.Keys.First()] == "0")
            {
                // Save runs before the reload, so the change log compares against the values that
                // were written, before the re-read replaces them.
                Save();
                // Restarts the scale read chain from ReadFlag, which is 1 once an earlier chain
                // has finished. Every non-empty scale group is re-read and re-saved, not only the
                // one written.
                LoadPLCValue();
                // The message text comes from dtLang when W0140 is present, with a built-in
                // fallback.
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0140"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(str);
            }
            else
            {
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0172"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(str);
            }
        }

        /// <summary>
        /// 写入成功后保存设定值并记录操作日志
        /// </summary>
        private void Save()
        {
            // Persists the grid chosen by SaveFlaf to XML and logs its changes against the Old
            // table from binding.
            switch (SaveFlaf)
            {
                case 1:
                    // UpdateXml is given the grid itself, so it stores whatever the grid shows at
                    // this moment.
                    bc.UpdateXml("Main Scale", dgvM);
                    AddtOperationLog(OlddtMS, dgvM);
                    break;
                case 2:
                    bc.UpdateXml("Assistant Scale", dgvA);
                    AddtOperationLog(OlddtAS, dgvA);
                    break;
                case 3:
                    bc.UpdateXml("Liquid Scale", dgvL);
                    AddtOperationLog(OlddtLS, dgvL);
                    break;
                case 4:
                    bc.UpdateXml("Rubber Scale", dgvR);
                    AddtOperationLog(OlddtRS, dgvR);
                    break;
                case 5:
                    bc.UpdateXml("Mixer", dgvB);
                    AddtOperationLog(OldtIM, dgvB);
                    break;
                case 6:
                    bc.UpdateXml("HLMixer", dgvHLM);
                    AddtOperationLog(OldtMR, dgvHLM);
                    break;
            }
        }

        #endregion 主磅

        #region 副磅
        /// <summary>
        /// 副磅单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveA_Click(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the main save, for the assistant grid.
                string str = string.Empty;
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> ltAS = new List<string>();
                foreach (DataGridViewRow r in dgvA.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressA"].Value.ToString();
                    i.IOValue = r.Cells["IOValueA"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueA"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthA"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsA"].Value.ToString());
                    i.IOName = r.Cells["IONameA"].Value.ToString();
                    lt.Add(i);

                    ltAS.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameA"].Value.ToString(), r.Cells["IOAddressA"].Value.ToString(), r.Cells["IOValueA"].Value.ToString()));
                }
                if (!string.IsNullOrWhiteSpace(str))
                {
                    MessageBox.Show(str);
                    return;
                }
                SaveFlaf = 2;
                // The assistant group is written to the same device ds as the main scale.
                WriteIOValue(lt);
                Common.Log.GetIns().WriteReadmeLog(ltAS, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 副磅

        #region 液磅
        /// <summary>
        /// 液磅单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveL_Click(object sender, EventArgs e)
        {
            try
            {
                // Liquid save: the same row collection, with no message check, written to ds as
                // group 3.
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> ltLS = new List<string>();
                foreach (DataGridViewRow r in dgvL.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressL"].Value.ToString();
                    i.IOValue = r.Cells["IOValueL"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueL"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthL"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsL"].Value.ToString());
                    i.IOName = r.Cells["IONameL"].Value.ToString();
                    lt.Add(i);

                    ltLS.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameL"].Value.ToString(), r.Cells["IOAddressL"].Value.ToString(), r.Cells["IOValueL"].Value.ToString()));

                }
                SaveFlaf = 3;
                WriteIOValue(lt);
                Common.Log.GetIns().WriteReadmeLog(ltLS, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 液磅

        #region 胶料
        /// <summary>
        /// 胶料秤单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveR_Click(object sender, EventArgs e)
        {
            try
            {
                // Rubber save, written to ds as group 4.
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> ltRS = new List<string>();
                foreach (DataGridViewRow r in dgvR.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressR"].Value.ToString();
                    i.IOValue = r.Cells["IOValueR"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueR"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthR"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsR"].Value.ToString());
                    i.IOName = r.Cells["IONameR"].Value.ToString();
                    lt.Add(i);

                    ltRS.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameR"].Value.ToString(), r.Cells["IOAddressR"].Value.ToString(), r.Cells["IOValueR"].Value.ToString()));

                }
                SaveFlaf = 4;
                WriteIOValue(lt);
                Common.Log.GetIns().WriteReadmeLog(ltRS, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 胶料

        #region 密炼机
        /// <summary>
        /// 密炼机单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveB_Click(object sender, EventArgs e)
        {
            try
            {
                // Internal mixer save; its write goes through WriteIOValue2 to ds2.
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> ltBS = new List<string>();
                foreach (DataGridViewRow r in dgvB.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressB"].Value.ToString();
                    i.IOValue = r.Cells["IOValueB"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueB"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthB"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsB"].Value.ToString());
                    i.IOName = r.Cells["IONameB"].Value.ToString();
                    lt.Add(i);

                    ltBS.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameB"].Value.ToString(), r.Cells["IOAddressB"].Value.ToString(), r.Cells["IOValueB"].Value.ToString()));

                }
                SaveFlaf = 5;
                // The completion handler for this write re-reads the mixer group, and that read's
                // own callback saves it.
                WriteIOValue2(lt);
                Common.Log.GetIns().WriteReadmeLog(ltBS, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 密炼机
        #region 混合机
        /// <summary>
        /// 混合机单个保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiSaveHLM_Click(object sender, EventArgs e)
        {
            try
            {
                // High/low mixer save, written to dsHLMixer through WriteIOValue3.
                this.Validate();
                List<IOConfig> lt = new List<IOConfig>();
                List<string> lthlmiss = new List<string>();
                foreach (DataGridViewRow r in dgvHLM.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressHLM"].Value.ToString();
                    i.IOValue = r.Cells["IOValueHLM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueHLM"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthHLM"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsHLM"].Value.ToString());
                    i.IOName = r.Cells["IONameHLM"].Value.ToString();
                    lt.Add(i);

                    lthlmiss.Add(string.Format("{0}[{1}]:{2}", r.Cells["IONameHLM"].Value.ToString(), r.Cells["IOAddressHLM"].Value.ToString(), r.Cells["IOValueHLM"].Value.ToString()));

                }
                SaveFlaf = 6;
                WriteIOValue3(lt);
                Common.Log.GetIns().WriteReadmeLog(lthlmiss, Common.Log.LogType.OperationLog, "UpdConfig");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Same encoding as WriteIOValue, sent to the internal mixer device with fpWrite2. fpWrite2
        /// is null unless UseAutomaticControl was set at load, and the exception that follows is
        /// shown as a message.
        /// </summary>
        private void WriteIOValue2(List<IOConfig> lt)
        {
            try
            {
                Common.Function cf = new Common.Function();
                string[,] mixedArray = new string[lt.Count, 2];
                for (int i = 0; i < lt.Count; i++)
                {
                    mixedArray[i, 0] = lt[i].IOAddress;
                    mixedArray[i, 1] = cf.Convert10To16(Convert.ToInt32(Convert.ToDouble(lt[i].IOValue) * Math.Pow(10, lt[i].DecimalDigit)), lt[i].Byte);
                }
                fpWrite2.WriteMixedData(ds2.IP, int.Parse(ds2.Port), ds2.StationNo, CommandCode.WriteMutiPoint49, mixedArray);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpWrite2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // On success re-reads the mixer group and reports. It does not call Save, so the XML
            // is refreshed only through the save in fpLoad2_ReadMixedDataComplete.
            if (pointValue[pointValue.Keys.First()] == "0")
            {
                LoadPLCValue2();
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0140"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(str);
            }
            else
            {
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0172"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(str);
            }
        }
        /// <summary>
        /// Same encoding again, sent with fpWrite3 to the high/low mixer device.
        /// </summary>
        private void WriteIOValue3(List<IOConfig> lt)
        {
            try
            {
                Common.Function cf = new Common.Function();
                string[,] mixedArray = new string[lt.Count, 2];
                for (int i = 0; i < lt.Count; i++)
                {
                    mixedArray[i, 0] = lt[i].IOAddress;
                    mixedArray[i, 1] = cf.Convert10To16(Convert.ToInt32(Convert.ToDouble(lt[i].IOValue) * Math.Pow(10, lt[i].DecimalDigit)), lt[i].Byte);
                }
                fpWrite3.WriteMixedData(dsHLMixer.IP, int.Parse(dsHLMixer.Port), dsHLMixer.StationNo, CommandCode.WriteMutiPoint49, mixedArray);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void fpWrite3_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Success re-reads the high/low group, and its callback saves the values under
            // HLMixer.
            if (pointValue[pointValue.Keys.First()] == "0")
            {
                LoadPLCValue3();
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0140"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(str);
            }
            else
            {
                DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W0172"));
                string str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(str);
            }
        }
        #endregion 写入
        #endregion PLC参数读取&写入

        #region 错误弹出框
        //主磅
        private void dgvM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Raised when the grid cannot commit or show a cell value, such as text that does not
            // convert to the decimal IOValue; only the message is shown.
            MessageBox.Show(e.Exception.Message);
        }
        //副磅
        private void dgvA_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
        //液磅
        private void dgvL_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
        //胶料
        private void dgvR_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
        //密炼机
        private void dgvB_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }
        //混合机
        private void dgvHLM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// Normalizes the edited value: empty text becomes zero, and other text is parsed as a
        /// decimal and rounded to the row's decimal digits.
        /// </summary>
        private void dgvM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Digit count of the row being validated; the grid shows it read-only.
                int stWeight = int.Parse(dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value.ToString());
                // Math.Round on a decimal rounds ties to even: with 2 digits, 2.345 becomes 2.34
                // and 2.355 becomes 2.36. Text that is not a decimal, or a null cell value, throws
                // and is shown as a message.
                dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value = string.IsNullOrWhiteSpace(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvA_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int stWeight = int.Parse(dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value.ToString());
                dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value = string.IsNullOrWhiteSpace(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvL_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int stWeight = int.Parse(dgvL.Rows[e.RowIndex].Cells["DecimalDigitsL"].Value.ToString());
                dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value = string.IsNullOrWhiteSpace(dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvL.Rows[e.RowIndex].Cells["IOValueL"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvR_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int stWeight = int.Parse(dgvR.Rows[e.RowIndex].Cells["DecimalDigitsR"].Value.ToString());
                dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value = string.IsNullOrWhiteSpace(dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvR.Rows[e.RowIndex].Cells["IOValueR"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void dgvB_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int stWeight = int.Parse(dgvB.Rows[e.RowIndex].Cells["DecimalDigitsB"].Value.ToString());
                dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value = string.IsNullOrWhiteSpace(dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvB.Rows[e.RowIndex].Cells["IOValueB"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void dgvHLM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int stWeight = int.Parse(dgvHLM.Rows[e.RowIndex].Cells["DecimalDigitsHLM"].Value.ToString());
                dgvHLM.Rows[e.RowIndex].Cells["IOValueHLM"].Value = string.IsNullOrWhiteSpace(dgvHLM.Rows[e.RowIndex].Cells["IOValueHLM"].Value.ToString()) ? decimal.Zero : Math.Round(decimal.Parse(dgvHLM.Rows[e.RowIndex].Cells["IOValueHLM"].Value.ToString()), stWeight);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region 还原设定值(写入原始数据)
        //将集合转换成DataTable
        public DataTable ToDataTableTow(List<IOConfig> list)
        {
            // Builds a string-typed DataTable from the list, with one column per public property
            // of the first item and one row per item.
            DataTable result = new DataTable();
            // An empty list gives a table with no columns and no rows.
            if (list.Count > 0)
            {
                // Columns come from the runtime type of the first item, in the order reflection
                // returns them; AddtOperationLog reads columns 0 and 1 by position.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();//获取类型
                foreach (PropertyInfo pi in propertys)
                {
                    // Columns.Add(name) makes string columns, so numbers are stored as text, for
                    // example 12.5 as "12.5".
                    result.Columns.Add(pi.Name);
                }
                foreach (var item in list)
                {
                    System.Collections.ArrayList tempList = new System.Collections.ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        object obj = pi.GetValue(item, null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();

                    // LoadDataRow with true adds each row as already accepted; the table has no
                    // primary key, so every item becomes a new row.
                    result.LoadDataRow(array, true);
                }

            }
            return result;
        }


        /// <summary>
        /// Restores the main grid from the saved XML and writes it to the PLC. Rows in ltMC must
        /// hold 4 to 999, and the first one outside that range stops the handler with a message
        /// before anything is written.
        /// </summary>
        private void tsmiReset_Click(object sender, EventArgs e)
        {
            // ReadXmlTodgv overwrites the grid values first, so even a refused write leaves the
            // grid showing the stored values.
            bc.ReadXmlTodgv("Main Scale", dgvM);
            string str = string.Empty;
            List<IOConfig> lt = new List<IOConfig>();
            foreach (DataGridViewRow r in dgvM.Rows)
            {
                IOConfig i = new IOConfig();
                i.IOAddress = r.Cells["IOAddressM"].Value.ToString();
                i.IOValue = r.Cells["IOValueM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueM"].Value;
                i.Byte = int.Parse(r.Cells["IOLengthM"].Value.ToString());
                i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsM"].Value.ToString());
                i.IOName = r.Cells["IONameM"].Value.ToString();
                lt.Add(i);

                if (ltMC.Contains(i.IOAddress))
                {
                    // Bounds are inclusive: 4 and 999 pass, while 3.9 and 1000 fail.
                    if (i.IOValue < 4 || i.IOValue > 999)
                    {
                        DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W1081"));
                        // The W1081 text, or the fallback, is a format string that takes the row
                        // name and the range text.
                        str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "{0}，范围必须为：{1}";
                        str = string.Format(str, r.Cells["IONameM"].Value.ToString(), "4s-999s");
                        MessageBox.Show(str);
                        return;
                    }
                }
            }
            // Goes through fpWrite, so a success runs Save and re-reads the scale groups.
            WriteIOValue(lt);
        }

        private void tsmiResetA_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as the main reset, for the assistant grid, checked against ltAC.
                bc.ReadXmlTodgv("Assistant Scale", dgvA);
                string str = string.Empty;
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvA.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressA"].Value.ToString();
                    i.IOValue = r.Cells["IOValueA"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueA"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthA"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsA"].Value.ToString());
                    i.IOName = r.Cells["IONameA"].Value.ToString();
                    lt.Add(i);

                    if (ltAC.Contains(i.IOAddress))
                    {
                        if (i.IOValue < 4 || i.IOValue > 999)
                        {
                            DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W1081"));
                            str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "{0}，范围必须为：{1}";
                            str = string.Format(str, r.Cells["IONameA"].Value.ToString(), "4s-999s");
                            MessageBox.Show(str);
                            return;
                        }
                    }
                }
                WriteIOValue(lt);
            }
            catch (Exception)
            {
                // Rethrows unchanged, so errors here do not become a message box as they do in the
                // save handlers.
                throw;
            }
        }

        private void tsmiResetL_Click(object sender, EventArgs e)
        {
            try
            {
                // The liquid reset has no range check; all restored rows are written to ds.
                bc.ReadXmlTodgv("Liquid Scale", dgvL);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvL.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressL"].Value.ToString();
                    i.IOValue = r.Cells["IOValueL"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueL"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthL"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsL"].Value.ToString());
                    i.IOName = r.Cells["IONameL"].Value.ToString();
                    lt.Add(i);

                }
                WriteIOValue(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void tsmiResetR_Click(object sender, EventArgs e)
        {
            // Rubber reset, written to ds with no range check and no catch.
            bc.ReadXmlTodgv("Rubber Scale", dgvR);
            List<IOConfig> lt = new List<IOConfig>();
            foreach (DataGridViewRow r in dgvR.Rows)
            {
                IOConfig i = new IOConfig();
                i.IOAddress = r.Cells["IOAddressR"].Value.ToString();
                i.IOValue = r.Cells["IOValueR"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueR"].Value;
                i.Byte = int.Parse(r.Cells["IOLengthR"].Value.ToString());
                i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsR"].Value.ToString());
                i.IOName = r.Cells["IONameR"].Value.ToString();
                lt.Add(i);

            }
            WriteIOValue(lt);
        }

        private void tsmiResetB_Click(object sender, EventArgs e)
        {
            try
            {
                // The mixer reset writes through WriteIOValue2 to ds2.
                bc.ReadXmlTodgv("Mixer", dgvB);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvB.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressB"].Value.ToString();
                    i.IOValue = r.Cells["IOValueB"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueB"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthB"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsB"].Value.ToString());
                    i.IOName = r.Cells["IONameB"].Value.ToString();
                    lt.Add(i);
                }
                WriteIOValue2(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void tsmiResetHLM_Click(object sender, EventArgs e)
        {
            try
            {
                // The high/low mixer reset writes through WriteIOValue3 to dsHLMixer.
                bc.ReadXmlTodgv("HLMixer", dgvHLM);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvHLM.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressHLM"].Value.ToString();
                    i.IOValue = r.Cells["IOValueHLM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueHLM"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthHLM"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsHLM"].Value.ToString());
                    i.IOName = r.Cells["IONameHLM"].Value.ToString();
                    lt.Add(i);
                }
                WriteIOValue3(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region  刷新数据源（取原始值/保存的历史数据）
        public List<IOConfig> setDgv(List<IOConfig> ltIOC, DataGridView dgv)
        {
            try
            {
                // The caller's list is cleared and refilled in place, then returned; it is not
                // copied.
                ltIOC.Clear();
                foreach (DataGridViewRow r in dgv.Rows)
                {
                    IOConfig i = new IOConfig();
                    // Cells are read by position, so this depends on the designer's column order:
                    // 0 name, 2 value, 3 address. Byte and DecimalDigit are left unset.
                    i.IOAddress = r.Cells[3].Value.ToString();
                    i.IOValue = r.Cells[2].Value == null ? decimal.Zero : (decimal)r.Cells[2].Value;
                    i.IOName = r.Cells[0].Value.ToString();
                    ltIOC.Add(i);
                }
                return ltIOC;
            }
            catch (Exception)
            {
                // Any failure, such as a null cell or a value that is not a decimal, returns null
                // instead of a partial list.
                return null;
            }

        }
        public void saveXML()
        {
            try
            {
                // Saves all six grids to XML in a fixed order, each under its group key. A failure
                // shows a message and stops, so the later groups are not saved.
                List<IOConfig> ltIOC = new List<IOConfig>();
                //存贮数据DataTable的有 dtMS dtAS dtLS dtRS dtIM dtMR
                ltIOC = setDgv(ltIOC, dgvM);
                // Each step reuses ltIOC; ToDataTableTow copies the values into a new table before
                // setDgv clears the list for the next grid.
                dtMS = ToDataTableTow(ltIOC);
                bc.SaveToXmL("Main Scale", dtMS, tabPage1.Text);
                ltIOC = setDgv(ltIOC, dgvA);
                dtAS = ToDataTableTow(ltIOC);
                bc.SaveToXmL("Assistant Scale", dtAS, tabPage2.Text);
                ltIOC = setDgv(ltIOC, dgvL);
                dtLS = ToDataTableTow(ltIOC);
                bc.SaveToXmL("Liquid Scale", dtLS, tabPage3.Text);
                ltIOC = setDgv(ltIOC, dgvR);
                dtRS = ToDataTableTow(ltIOC);
                bc.SaveToXmL("Rubber Scale", dtRS, tabPage4.Text);
                ltIOC = setDgv(ltIOC, dgvB);
                dtIM = ToDataTableTow(ltIOC);
                bc.SaveToXmL("Mixer", dtIM, tabPage5.Text);
                ltIOC = setDgv(ltIOC, dgvHLM);
                dtMR = ToDataTableTow(ltIOC);
                bc.SaveToXmL("HLMixer", dtMR, tabHLMixer.Text);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region  日志插入操作日志
        public void AddtOperationLog(DataTable olddt, DataGridView dgv)
        {
            try
            {
                // Makes one operation log call per row of olddt. For each old row it finds the
                // grid rows with the same name, compares the old text with the grid value text and
                // collects the fields that differ; the list may be empty.
                List<OperationLog> ltOL = new List<OperationLog>();
                foreach (DataRow dr in olddt.Rows)
                {
                    OperationLog ol = new OperationLog();
                    // The header fields are the same in every call; only the collected field list
                    // differs.
                    ol.Operator = UserAuthority.Common.Mtd.UserName;
                    ol.OperatingForm = "W0165";
                    ol.OperatingContent = "W0165";
                    ol.OperatingTime = DateTime.Now;
                    ol.OperatingType = "W1231";
                    foreach (DataGridViewRow rol in dgv.Rows)
                    {
                        // Matched by name, old column 0 against grid column 0, so a duplicate name
                        // is compared with every grid row of that name.
                        if (rol.Cells[0].Value.ToString() == dr[0].ToString())
                        {
                            // A text comparison: with an old value of "0" from binding and 12.5 in
                            // the grid, a field with old "0" and new "12.5" is recorded.
                            if (dr[1].ToString() != rol.Cells[2].Value.ToString())
                            {
                                OperationLog opl = new OperationLog();
                                opl.Field = rol.Cells[0].Value.ToString();
                                opl.OldValve = dr[1].ToString();
                                opl.NewValue = rol.Cells[2].Value.ToString();
                                ltOL.Add(opl);
                            }
                        }
                    }
                    // Called for every old row, whether anything changed or not; the list is then
                    // cleared for the next row.
                    new AutoScale.BLL.AWS.B_OperationLog().AddOperationLogs(ltOL, ol);
                    ltOL.Clear();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion
        #region 复归默认值
        private void tsmiDefaultsM_Click(object sender, EventArgs e)
        {
            // Loads the default values into the main grid, with 0 as the third argument, as in
            // every defaults handler here; the same 4 to 999 check and write as the main reset
            // follow.
            bc.ReadDefaultsXmlTodgv("Main Scale", dgvM,0);
            string str = string.Empty;
            List<IOConfig> lt = new List<IOConfig>();
            foreach (DataGridViewRow r in dgvM.Rows)
            {
                IOConfig i = new IOConfig();
                i.IOAddress = r.Cells["IOAddressM"].Value.ToString();
                i.IOValue = r.Cells["IOValueM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueM"].Value;
                i.Byte = int.Parse(r.Cells["IOLengthM"].Value.ToString());
                i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsM"].Value.ToString());
                i.IOName = r.Cells["IONameM"].Value.ToString();
                lt.Add(i);

                if (ltMC.Contains(i.IOAddress))
                {
                    if (i.IOValue < 4 || i.IOValue > 999)
                    {
                        DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W1081"));
                        str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "{0}，范围必须为：{1}";
                        str = string.Format(str, r.Cells["IONameM"].Value.ToString(), "4s-999s");
                        MessageBox.Show(str);
                        return;
                    }
                }
            }
            WriteIOValue(lt);
        }

        private void tsmiDefaultsA_Click(object sender, EventArgs e)
        {
            try
            {
                // Assistant defaults, checked against ltAC before writing to ds.
                bc.ReadDefaultsXmlTodgv("Assistant Scale", dgvA,0);
                string str = string.Empty;
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvA.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressA"].Value.ToString();
                    i.IOValue = r.Cells["IOValueA"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueA"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthA"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsA"].Value.ToString());
                    i.IOName = r.Cells["IONameA"].Value.ToString();
                    lt.Add(i);

                    if (ltAC.Contains(i.IOAddress))
                    {
                        if (i.IOValue < 4 || i.IOValue > 999)
                        {
                            DataRow[] dr = dtLang.Select(string.Format("ControlName='{0}'", "W1081"));
                            str = dr.Length > 0 ? dr[0]["ControlText"].ToString() : "{0}，范围必须为：{1}";
                            str = string.Format(str, r.Cells["IONameA"].Value.ToString(), "4s-999s");
                            MessageBox.Show(str);
                            return;
                        }
                    }
                }
                WriteIOValue(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void tsmiDefaultsL_Click(object sender, EventArgs e)
        {
            try
            {
                // Liquid defaults are written without a range check.
                bc.ReadDefaultsXmlTodgv("Liquid Scale", dgvL,0);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvL.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressL"].Value.ToString();
                    i.IOValue = r.Cells["IOValueL"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueL"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthL"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsL"].Value.ToString());
                    i.IOName = r.Cells["IONameL"].Value.ToString();
                    lt.Add(i);

                }
                WriteIOValue(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void tsmiDefaultsR_Click(object sender, EventArgs e)
        {
            // Rubber defaults, written to ds.
            bc.ReadDefaultsXmlTodgv("Rubber Scale", dgvR,0);
            List<IOConfig> lt = new List<IOConfig>();
            foreach (DataGridViewRow r in dgvR.Rows)
            {
                IOConfig i = new IOConfig();
                i.IOAddress = r.Cells["IOAddressR"].Value.ToString();
                i.IOValue = r.Cells["IOValueR"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueR"].Value;
                i.Byte = int.Parse(r.Cells["IOLengthR"].Value.ToString());
                i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsR"].Value.ToString());
                i.IOName = r.Cells["IONameR"].Value.ToString();
                lt.Add(i);

            }
            WriteIOValue(lt);
        }

        private void tsmiDefaultsB_Click(object sender, EventArgs e)
        {
            try
            {
                // Mixer defaults, sent through WriteIOValue2 to ds2.
                bc.ReadDefaultsXmlTodgv("Mixer", dgvB,0);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvB.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressB"].Value.ToString();
                    i.IOValue = r.Cells["IOValueB"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueB"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthB"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsB"].Value.ToString());
                    i.IOName = r.Cells["IONameB"].Value.ToString();
                    lt.Add(i);
                }
                WriteIOValue2(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void tsmiDefaultsHLM_Click(object sender, EventArgs e)
        {
            try
            {
                // High/low mixer defaults, sent through WriteIOValue3 to dsHLMixer.
                bc.ReadDefaultsXmlTodgv("HLMixer", dgvHLM, 0);
                List<IOConfig> lt = new List<IOConfig>();
                foreach (DataGridViewRow r in dgvHLM.Rows)
                {
                    IOConfig i = new IOConfig();
                    i.IOAddress = r.Cells["IOAddressHLM"].Value.ToString();
                    i.IOValue = r.Cells["IOValueHLM"].Value == null ? decimal.Zero : (decimal)r.Cells["IOValueHLM"].Value;
                    i.Byte = int.Parse(r.Cells["IOLengthHLM"].Value.ToString());
                    i.DecimalDigit = int.Parse(r.Cells["DecimalDigitsHLM"].Value.ToString());
                    i.IOName = r.Cells["IONameHLM"].Value.ToString();
                    lt.Add(i);
                }
                WriteIOValue3(lt);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
