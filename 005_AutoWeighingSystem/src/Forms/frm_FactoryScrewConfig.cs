// 文件功能描述：参数设置之螺旋变频器参数设置
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.Classes;
using AutoWeighingSystem.Forms.frmTemplates;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FactoryScrewConfig : FrmTemp1
    {
        
        /// <summary>
        /// Persists a grid to XML under a section key with UpdateXmls and loads it back with
        /// ReadXmlTodgvs; the save and reset handlers use the keys "MainScrew" and
        /// "AssistantScrew".
        /// </summary>
        AutoScale.BLL.AWS.B_Config bc = new AutoScale.BLL.AWS.B_Config();
        string strMT = ConfigurationManager.AppSettings["MachineType"].ToString();
        string strST = ConfigurationManager.AppSettings["ScaleType"].ToString();
        /// <summary>
        /// Per-scale flags: index 0 keeps the main-scale tab and index 1 keeps the assistant-scale
        /// tab when the character is 'Y', and any other character hides that tab. A value shorter
        /// than two characters raises an exception in BindConfigItems, which shows it in a message
        /// box.
        /// </summary>
        char[] BlankingWay = ConfigurationManager.AppSettings["BlankingWay"].ToString().ToCharArray();

        //参数设置组
        Business.Common.SystemClass.Group gg;
        /// <summary>
        /// fpLoad only reads and fpWrite only writes, and each has its own completion handler, so a
        /// read reply never reaches the write handler.
        /// </summary>
        DeviceService.FatekProtocol fpLoad;
        DeviceService.FatekProtocol fpWrite;
        
        ///Scale01的设备组
        Business.Common.SystemClass.DeviceService ds = Business.Common.SystemClass.LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();

        public frm_FactoryScrewConfig()
        {
            InitializeComponent();
        }

        private void frm_FactoryScrewConfig_Load(object sender, EventArgs e)
        {
            // The order matters: BindConfigItems fills ltM, ltA and the grids, and both protocols
            // must be created and subscribed before LoadPLCValue, which uses fpLoad and relies on
            // its completion event to continue the read chain.
            BindConfigItems();
            fpLoad = new DeviceService.FatekProtocol();
            fpLoad.ReadMixedDataComplete += fpLoad_ReadMixedDataComplete;
            fpWrite = new DeviceService.FatekProtocol();
            fpWrite.WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

            LoadPLCValue();

        }

        

     
        ///绑定设备
        private void BindConfigItems()
        {
            try
            {
                List<IOConfig> lt = new List<IOConfig>();
                // This needs the Scale01 device service to have a group named IOConfig_MainScrew.
                // If either is missing, the exception is shown and nothing after it in this method
                // runs, so neither grid is bound.
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_MainScrew").FirstOrDefault();
                foreach (Device d in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = d.IO_Address;
                    // The display name comes from the form's language table, matched on the
                    // device's LanguageCode; the device Name is used when no row matches.
                    DataRow[] rows = dtLang.Select(string.Format("ControlName='{0}'", d.LanguageCode));
                    ioc.IOName = rows.Length > 0 ? rows[0]["ControlText"].ToString() : d.Name;
                    ioc.Byte = d.Byte;
                    ioc.DecimalDigit = d.DecimalDigit;
                    // The value stays at this placeholder until the PLC read fills the value
                    // column.
                    ioc.IOValue = 0.0M;
                    ioc.Title = d.Title;
                    lt.Add(ioc);
                    // ltM keeps the addresses in the same order as the grid rows, and LoadPLCValue
                    // sends this list as the read request.
                    ltM.Add(d.IO_Address);
                }

                // Only the designer columns appear. They bind by DataPropertyName to IOName,
                // DecimalDigit, IOValue, IOAddress, Byte and IODecimal, so Title is carried but
                // not shown.
                dgvM.AutoGenerateColumns = false;
                dgvM.DataSource = lt.ToArray();

                lt = new List<IOConfig>();
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_AssistantScrew").FirstOrDefault();
                foreach (Device d in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = d.IO_Address;
                    DataRow[] rows = dtLang.Select(string.Format("ControlName='{0}'", d.LanguageCode));
                    ioc.IOName = rows.Length > 0 ? rows[0]["ControlText"].ToString() : d.Name;
                    ioc.Byte = d.Byte;
                    ioc.DecimalDigit = d.DecimalDigit;
                    ioc.IOValue = 0.0M;
                    ioc.Title = d.Title;
                    lt.Add(ioc);
                    ltA.Add(d.IO_Address);
                }

                dgvA.AutoGenerateColumns = false;
                dgvA.DataSource = lt.ToArray();

                // Detaching a tab page only hides it: its grid stays bound and its addresses stay
                // in the list, so LoadPLCValue still reads that scale.
                if (!(BlankingWay[0] == 'Y'))
                   this.tabPage1.Parent = null;
                if (!(BlankingWay[1] == 'Y'))
                    this.tabPage2.Parent = null;

            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }


        List<string> ltM = new List<string>();
        List<string> ltA = new List<string>();
        /// <summary>
        /// ReadFlag holds the state of the chained PLC reads: 1 means the main scale, 2 means the
        /// assistant scale, and any value above 2 means the chain is done.
        /// </summary>
        int ReadFlag = 1;

        private void LoadPLCValue()
        {
           
            try
            {
                // At the end of the chain the flag is reset to 1, so the next call, for example
                // after a successful write, starts again with the main scale.
                if (ReadFlag > 2)
                {
                    ReadFlag = 1;
                    return;    
                }
                string[] IOAddrs = null; 
                switch (ReadFlag)
                {
                    case 1:
                        IOAddrs = ltM.ToArray();
                        break;
                    case 2:
                        IOAddrs = ltA.ToArray();
                        break;
                    default:
                        break;
                }

                // An empty group sends nothing and moves straight to the next stage; with no main
                // addresses, for example, flag 1 becomes 2 and the assistant addresses are read at
                // once.
                if (IOAddrs.Length==0)
                {
                    ReadFlag++;
                    LoadPLCValue();
                    return;
                }

                // The request is asynchronous; the result arrives in fpLoad_ReadMixedDataComplete,
                // which advances ReadFlag and calls this method again.
                fpLoad.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.ReadMixedData, IOAddrs);
                

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// This runs when a read finishes; pointValue maps each requested address to the string
        /// returned for it.
        /// </summary>
        void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // Invoke runs the grid update on the UI thread and waits for it, so ReadFlag is
                // advanced only after the rows hold the new values.
                this.tabControl1.Invoke(new Action(() =>
                {
                    switch (ReadFlag)
                    {
                        case 1:
                            foreach (DataGridViewRow dr in dgvM.Rows)
                            {
                                string addr = dr.Cells["IOAddressM"].Value.ToString();
                                double decimalDigit = double.Parse(dr.Cells["DecimalDigitsM"].Value.ToString());
                                if (pointValue.Keys.Contains(addr))
                                {
                                    // The reply string for the address goes through Convert16To10
                                    // and is divided by 10 to the power DecimalDigit, so a
                                    // converted 1234 with 2 digits shows as 12.34. Addresses
                                    // missing from the reply show 0.
                                    dr.Cells["IOValueM"].Value = Convert.ToDecimal((new Common.Function()).Convert16To10(pointValue[addr]) / Math.Pow(10, decimalDigit));
                                }
                                else
                                    dr.Cells["IOValueM"].Value = 0;
                            }
                            break;
                        case 2:
                            foreach (DataGridViewRow dr in dgvA.Rows)
                            {
                                string addr = dr.Cells["IOAddressA"].Value.ToString();
                                double decimalDigit = double.Parse(dr.Cells["DecimalDigitsA"].Value.ToString());

                                if (pointValue.Keys.Contains(addr))
                                {
                                    var temp = Convert.ToDecimal(((new Common.Function()).Convert16To10(pointValue[addr]) / Math.Pow(10, decimalDigit)));

                                    dr.Cells["IOValueA"].Value = temp;
                                }
                                else
                                    dr.Cells["IOValueA"].Value = 0;
                            }
                            break;
                        default:
                            break;
                    }
                }));
                // The flag moves to the next stage and that stage is requested; after stage 2 the
                // next call resets the flag and stops.
                ReadFlag++;
                LoadPLCValue();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
           
        }

        private void tsmiSaveM_Click(object sender, EventArgs e)
        {
            // Validate commits the cell being edited, which fires the CellValidated rounding,
            // before the grid is saved.
            this.Validate();
           
            // The grid is saved to XML first, and then the same rows are sent to the PLC.
            bc.UpdateXmls("MainScrew", this.dgvM);// update xml

            MainltIOCAdd();
        }

        private void tsmiSaveA_Click(object sender, EventArgs e)
        {
            this.Validate();

            bc.UpdateXmls("AssistantScrew", this.dgvA);// update xml

            AssistantltIOCAdd();
        }

       
       
        void WriteIOValue(List<IOConfig> lt)
        {
            try
            {
                Common.Function fun = new Common.Function();
                // There is one row per setting: column 0 holds the address and column 1 the
                // encoded value.
                string[,] strpower = new string[lt.Count, 2];
                for (int i = 0; i < lt.Count; i++)
                {
                    strpower[i, 0] = lt[i].IOAddress;
                    
                    // The decimal value is scaled back to an integer by 10 to the power
                    // DecimalDigit, so 12.34 with 2 digits gives 1234. Convert.ToInt32 rounds to
                    // the nearest integer, so a double result such as 1233.9999 still becomes
                    // 1234. The result goes to Convert10To16 with the setting's Byte length, and
                    // values beyond the int range raise OverflowException, which the catch shows.
                    strpower[i, 1] = fun.Convert10To16(Convert.ToInt32((Convert.ToDouble(lt[i].IOValue) * Math.Pow(10, Convert.ToDouble( lt[i].DecimalDigit)))), lt[i].Byte);
                }
                
                // All settings of one scale go out in a single request, and the outcome is
                // reported to fpWrite_WriteMixedDataComplete.
                fpWrite.WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.WriteMixedData, strpower);
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Only the first reply entry decides the outcome: "0" counts as success and anything
            // else as failure.
            if (pointValue[pointValue.Keys.First()] == "0")
            {
                // After a success the values are read back from the PLC, so the grids show what
                // the device now holds.
                LoadPLCValue();
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                string waring = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(waring);
            }
            else
            {
                DataRow[] rows = dtLang.Select("ControlName='W0172'");
                string waring = rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(waring);
            }
        }

        private void dgvM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError replaces the grid's default error dialog with the exception
            // message, for example when typed text cannot become the bound decimal.
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvA_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int decimalDigit = int.Parse(this.dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value.ToString());
                // This runs after any cell in the row validates and rewrites the value column. A
                // blank value becomes 0; otherwise the text is parsed and rounded to DecimalDigit
                // places, with midpoints rounded to even, so with 2 digits 2.345 becomes 2.34 and
                // 3.14159 becomes 3.14. A parse failure is shown and the cell keeps its value.
                this.dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value = string.IsNullOrWhiteSpace(this.dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()) ? 0.0M : Math.Round((decimal.Parse(this.dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString())), decimalDigit);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                return;
            }
        }

        private void dgvA_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int decimalDigit = int.Parse(this.dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value.ToString());
                // This applies the same rounding as dgvM_CellValidated, using the assistant grid's
                // columns.
                this.dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value = string.IsNullOrWhiteSpace(this.dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()) ? 0.0M : Math.Round((decimal.Parse(this.dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString())), decimalDigit);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                return;
            }
        }

        private void tsmiReset_Click(object sender, EventArgs e)
        {
            this.Validate();
            // Reset reloads the values saved in XML into the grid and writes them to the PLC,
            // replacing any unsaved edits in the grid.
            bc.ReadXmlTodgvs("MainScrew", this.dgvM);
            MainltIOCAdd();
        }

        private void tsmiResetA_Click(object sender, EventArgs e)
        {
            this.Validate();
            bc.ReadXmlTodgvs("AssistantScrew", this.dgvA);
            AssistantltIOCAdd();
        }

        private void MainltIOCAdd()
        {
            try
            {
                string count = string.Empty;

                this.Validate();// 强制验证

                List<IOConfig> lt = new List<IOConfig>();
                List<string> readme = new List<string>();
                foreach (DataGridViewRow dr in this.dgvM.Rows)
                {
                    IOConfig d = new IOConfig();
                    d.IOAddress = dr.Cells["IOAddressM"].Value.ToString();
                    // A null cell is sent as 0; any other value must be a boxed decimal for the
                    // cast to succeed.
                    d.IOValue = dr.Cells["IOValueM"].Value == null ? 0.0M : (decimal)(dr.Cells["IOValueM"].Value);
                    d.Byte = int.Parse(dr.Cells["IOLengthM"].Value.ToString());
                    d.DecimalDigit = int.Parse(dr.Cells["DecimalDigitsM"].Value.ToString());
                    lt.Add(d);

                    // Each setting adds one audit line in the form name[address]:value.
                    readme.Add(string.Format("{0}[{1}]:{2}", dr.Cells["IONameM"].Value.ToString(), dr.Cells["IOAddressM"].Value.ToString(), dr.Cells["IOValueM"].Value.ToString()));
                }

                if (!string.IsNullOrWhiteSpace(count))
                {
                    MessageBox.Show(count);
                    return;
                }

                // The log is written right after the write request is sent and before the PLC
                // reply, so it records the values sent whether or not the write succeeds.
                WriteIOValue(lt);
                Common.Log.GetIns().WriteReadmeLog(readme, Common.Log.LogType.参数修改记录, "UpdConfig");


            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void AssistantltIOCAdd()
        {
            try
            {
                string count = string.Empty;
                // These are the same steps as MainltIOCAdd for the assistant grid, without the
                // extra Validate call; both callers run Validate first.
                List<IOConfig> lt = new List<IOConfig>();
                List<string> readme = new List<string>();
                foreach (DataGridViewRow dr in this.dgvA.Rows)
                {
                    IOConfig d = new IOConfig();
                    d.IOAddress = dr.Cells["IOAddressA"].Value.ToString();
                    d.IOValue = dr.Cells["IOValueA"].Value==null ? 0.0M : ( decimal)(dr.Cells["IOValueA"].Value);
                    d.Byte = int.Parse(dr.Cells["IOLengthA"].Value.ToString());
                    d.DecimalDigit = int.Parse(dr.Cells["DecimalDigitsA"].Value.ToString());
                    lt.Add(d);
                    readme.Add(string.Format("{0}[{1}]:{2}", dr.Cells["IONameA"].Value.ToString(), dr.Cells["IOAddressA"].Value.ToString(), dr.Cells["IOValueA"].Value.ToString()));
                }

                if (!string.IsNullOrWhiteSpace(count))
                {
                    MessageBox.Show(count);
                    return;
                }

                WriteIOValue(lt);
                Common.Log.GetIns().WriteReadmeLog(readme, Common.Log.LogType.参数修改记录, "UpdConfig");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
    }
}
