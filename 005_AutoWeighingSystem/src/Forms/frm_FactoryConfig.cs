/*
 * Shows the factory IO settings of up to three PLC-driven devices as checkbox grids, and reads and
 * writes them over the Fatek protocol. On load, each grid gets one row per device in a named group
 * of a device entry from LoadDeviceXml.listDeviceServices. A reader object then requests the
 * current values of those rows' addresses. Read completion handlers set each checkbox on the
 * grid's own thread. The Save context-menu item packs the checkboxes into address/value pairs for
 * a writer object, and the write completion handler reports the result and re-reads the values.
 * The second and third tabs are removed, and get no reader or writer, unless
 * Mtd.UseAutomaticControl and Mtd.UseHighMixerControl are set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AutoScale.BLL;
using Common;
using AutoWeighingSystem.Forms.Classes;
using DeviceService.NetWork.ReceiveEvent;
using AutoWeighingSystem.Forms.frmTemplates;
using AutoWeighingSystem.Business.Common.SystemClass;


namespace AutoWeighingSystem.Forms
{
	/// <summary>
	/// Each of the three tabs follows the same pattern: a grid, a reader/writer pair, a device
	/// entry, and a column-name suffix (none, B or C) that the cell lookups must match.
	/// </summary>
	public class frm_FactoryConfig : FrmTemp1
	{
		/// <summary>
		/// Scratch slot reused by BindConfigItems for each group lookup, so after binding it holds
		/// whichever group was looked up last.
		/// </summary>
		private AutoWeighingSystem.Business.Common.SystemClass.Group gg;

		/// <summary>
		/// Reader for the Scale01 entry (ds). It is kept apart from fpWrite so that each instance
		/// raises only the one completion event its handler expects.
		/// </summary>
		private DeviceService.FatekProtocol fpLoad;

		private DeviceService.FatekProtocol fpWrite;

		/// <summary>
		/// Reader/writer pair for the MixerScale01 entry. They are created only when
		/// Mtd.UseAutomaticControl is set, so they stay null otherwise.
		/// </summary>
		private DeviceService.FatekProtocol fpLoad2;

		private DeviceService.FatekProtocol fpWrite2;

		/// <summary>
		/// Reader/writer pair for the HighLowMixerScale01 entry. They are created only when
		/// Mtd.UseHighMixerControl is set.
		/// </summary>
		private DeviceService.FatekProtocol fpLoad3;

		private DeviceService.FatekProtocol fpWrite3;

        /// <summary>
        /// Resolved once, when the form is constructed, by matching the entry's Name;
        /// FirstOrDefault yields null when no entry has that name.
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds =
         LoadDeviceXml.listDeviceServices.Where((AutoWeighingSystem.Business.Common.SystemClass.DeviceService g) => g.Name == "Scale01").FirstOrDefault();
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds2 =
         LoadDeviceXml.listDeviceServices.Where((AutoWeighingSystem.Business.Common.SystemClass.DeviceService g) => g.Name == "MixerScale01").FirstOrDefault();
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService dsHLMixer =
     LoadDeviceXml.listDeviceServices.Where((AutoWeighingSystem.Business.Common.SystemClass.DeviceService g) => g.Name == "HighLowMixerScale01").FirstOrDefault();
        private ContextMenuStrip cmsConfig;

		private ToolStripMenuItem tsmiSaveM;

		private ContextMenuStrip cmsAC;

		private ToolStripMenuItem tsmiSaveAC;

		private TabPage tabPage5;

		private DataGridView dgvAC;

		private DataGridViewTextBoxColumn IONameB;

		private DataGridViewCheckBoxColumn IOValueB;

		private DataGridViewTextBoxColumn IOAddressB;

		private TabPage tabPage1;

		private DataGridView dgvConfig;

		private DataGridViewTextBoxColumn IOName;

		private DataGridViewCheckBoxColumn IOValue;

		private DataGridViewTextBoxColumn IOAddress;

		private TabControl tabControl1;
        private TabPage tabHighLowMixer;
        private DataGridView dgvHLMixerConfig;
        private ContextMenuStrip cmsHLMixer;
        private ToolStripMenuItem tsmiSaveHLMixer;

        private DataGridViewTextBoxColumn IONameC;

        private DataGridViewCheckBoxColumn IOValueC;

        private DataGridViewTextBoxColumn IOAddressC;
        private B_WordBank bw = new B_WordBank();

		public frm_FactoryConfig()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Order matters here: the grids must be bound before any LoadPLCValue call, because those
        /// calls take their addresses from the grid rows. Each completion event is subscribed
        /// before its read is sent, so the reply has a handler.
        /// </summary>
        private void frm_FactoryConfig_Load(object sender, EventArgs e)
        {
            BindConfigItems();
            this.fpLoad = new DeviceService.FatekProtocol();
            this.fpLoad.ReadMixedDataComplete += new PLCRespondHandler(this.fpLoad_ReadMixedDataComplete);
            this.fpWrite = new DeviceService.FatekProtocol();
            this.fpWrite.WriteMixedDataComplete += new PLCRespondHandler(this.fpWrite_WriteMixedDataComplete);
            this.LoadPLCValue();
            if (Mtd.UseAutomaticControl)
            {
                this.fpLoad2 = new DeviceService.FatekProtocol();
                this.fpLoad2.ReadMixedDataComplete += new PLCRespondHandler(this.fpLoad2_ReadMixedDataComplete);
                this.fpWrite2 = new DeviceService.FatekProtocol();
                this.fpWrite2.WriteMixedDataComplete += new PLCRespondHandler(this.fpWrite2_WriteMixedDataComplete);
                this.LoadPLCValue2();
            }
            else
            {
                // Setting Parent to null takes the page out of tabControl1. Its grid is bound
                // only if the device was found, but fpLoad2 and fpWrite2 stay null and nothing reads or writes that
                // controller.
                this.tabPage5.Parent = null;
            }
            //高低炭密炼机
            if (Mtd.UseHighMixerControl)
            {
                this.fpLoad3 = new DeviceService.FatekProtocol();
                this.fpLoad3.ReadMixedDataComplete += new PLCRespondHandler(this.fpLoad3_ReadMixedDataComplete);
                this.fpWrite3 = new DeviceService.FatekProtocol();
                this.fpWrite3.WriteMixedDataComplete += new PLCRespondHandler(this.fpWrite3_WriteMixedDataComplete);
                this.LoadPLCValue3();
            }
            else
                this.tabHighLowMixer.Parent = null;

        }

        /// <summary>
        /// Builds one IOConfig per device in the named group and binds the array to the matching
        /// grid. The third grid is bound whatever the flags are; only its tab is removed later. Any
        /// exception, such as a missing entry or group, is shown in a message box, and the grids
        /// after the failing step stay unbound.
        /// </summary>
        private void BindConfigItems()
        {
            try
            {
                List<IOConfig> listC = new List<IOConfig>();
                IOConfig ioc = null;
                this.gg = ds.listGroups.Where((AutoWeighingSystem.Business.Common.SystemClass.Group d) => d.Name == "IOConfig_Factory").FirstOrDefault<AutoWeighingSystem.Business.Common.SystemClass.Group>();
                foreach (Device dd in gg.listDevices)
                {
                    // Only the address and name are filled in; the checkbox state arrives later
                    // from the controller read.
                    ioc = new IOConfig();
                    ioc.IOAddress = dd.IO_Address;
                    ioc.IOName = dd.Name;
                    listC.Add(ioc);
                }
                // With AutoGenerateColumns off, only the designer columns are shown, and they bind
                // through their DataPropertyName values (IOName, IOValueBool, IOAddress).
                this.dgvConfig.AutoGenerateColumns = false;
                this.dgvConfig.DataSource = listC.ToArray();

                //密炼机
                if (ds2 != null)
                {
                // This block runs only when a MixerScale01 entry exists, so dgvAC stays empty
                // without one.
                listC = new List<IOConfig>();
                ioc = null;
                this.gg = ds2.listGroups.Where((AutoWeighingSystem.Business.Common.SystemClass.Group d) => d.Name == "IOConfig_BanburyFactory").FirstOrDefault<AutoWeighingSystem.Business.Common.SystemClass.Group>();
                foreach (Device dd in gg.listDevices)
                {
                    ioc = new IOConfig();
                    ioc.IOAddress = dd.IO_Address;
                    ioc.IOName = dd.Name;
                    listC.Add(ioc);
                }
                this.dgvAC.AutoGenerateColumns = false;
                this.dgvAC.DataSource = listC.ToArray();
                }

                //高低炭密炼机
                listC = new List<IOConfig>();
                ioc = null;
                this.gg = dsHLMixer.listGroups.Where((AutoWeighingSystem.Business.Common.SystemClass.Group d) => d.Name == "IOConfig_HighLowMixerFactory").FirstOrDefault<AutoWeighingSystem.Business.Common.SystemClass.Group>();
                foreach (Device dd in gg.listDevices)
                {
                    // When Mtd.UseLowMixerControl is false, devices whose Type prints as "L" are
                    // left out of the grid. They are therefore also left out of every later read
                    // and write.
                    if(!Mtd.UseLowMixerControl)
                    {
                        if (dd.Type.ToString() == "L")
                            continue;
                    }
                    ioc = new IOConfig();
                    ioc.IOAddress = dd.IO_Address;
                    ioc.IOName = dd.Name;
                    listC.Add(ioc);
                }
                this.dgvHLMixerConfig.AutoGenerateColumns = false;
                this.dgvHLMixerConfig.DataSource = listC.ToArray();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Gathers the hidden address of every dgvConfig row, in row order, and asks fpLoad for all
        /// of them in one ReadMixedData call. The result arrives later through
        /// fpLoad_ReadMixedDataComplete.
        /// </summary>
        private void LoadPLCValue()
        {
            List<string> list = new List<string>();
            try
            {
                foreach (DataGridViewRow row in this.dgvConfig.Rows)
                {
                    list.Add(row.Cells["IOAddress"].Value.ToString());
                }
                string[] points = list.ToArray();
                // Port is kept as text and parsed here. A non-numeric value throws a
                // FormatException, which the catch shows as a message.
                this.fpLoad.ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.LoadDValue, points);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Called with a map from address to value text. The row update is run through Invoke so
        /// the controls are changed on the thread that owns dgvConfig.
        /// </summary>
        private void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.dgvConfig.Invoke(new Action(delegate
                {
                    foreach (DataGridViewRow row in this.dgvConfig.Rows)
                    {
                        string address = row.Cells["IOAddress"].Value.ToString();

                        // Any value other than "0" checks the box; for example "1" gives true. An
                        // address missing from the reply is shown as unchecked rather than keeping
                        // its old state.
                        if (pointValue.Keys.Contains(address))
                        {
                            row.Cells["IOValue"].Value = pointValue[address] == "0" ? false : true;
                        }
                        else
                        {
                            row.Cells["IOValue"].Value = false;
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
         
        /// <summary>
        /// Same as LoadPLCValue, but for dgvAC and the MixerScale01 entry through fpLoad2; only
        /// called when fpLoad2 has been created.
        /// </summary>
        private void LoadPLCValue2()
        {
            List<string> list = new List<string>();
            try
            {
                foreach (DataGridViewRow row in this.dgvAC.Rows)
                {
                    list.Add(row.Cells["IOAddressB"].Value.ToString());
                }
                string[] points = list.ToArray();
                this.fpLoad2.ReadMixedData(ds2.IP, int.Parse(ds2.Port), ds2.StationNo, DeviceService.CommandCode.LoadDValue, points);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same mapping as fpLoad_ReadMixedDataComplete, applied to dgvAC's B-suffixed columns.
        /// </summary>
        private void fpLoad2_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.dgvAC.Invoke(new Action(delegate
                {
                    foreach (DataGridViewRow row in this.dgvAC.Rows)
                    {
                        string address = row.Cells["IOAddressB"].Value.ToString();

                        if (pointValue.Keys.Contains(address))
                        {
                            row.Cells["IOValueB"].Value = pointValue[address] == "0" ? false : true;
                        }
                        else
                        {
                            row.Cells["IOValueB"].Value = false;
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same as LoadPLCValue, but for dgvHLMixerConfig and the HighLowMixerScale01 entry through
        /// fpLoad3.
        /// </summary>
        private void LoadPLCValue3()
        {
            List<string> list = new List<string>();
            try
            {
                foreach (DataGridViewRow row in this.dgvHLMixerConfig.Rows)
                {
                    list.Add(row.Cells["IOAddressC"].Value.ToString());
                }
                string[] points = list.ToArray();
                this.fpLoad3.ReadMixedData(dsHLMixer.IP, int.Parse(dsHLMixer.Port), dsHLMixer.StationNo, DeviceService.CommandCode.LoadDValue, points);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same mapping as fpLoad_ReadMixedDataComplete, applied to the C-suffixed columns of
        /// dgvHLMixerConfig.
        /// </summary>
        private void fpLoad3_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                this.dgvHLMixerConfig.Invoke(new Action(delegate
                {
                    foreach (DataGridViewRow row in this.dgvHLMixerConfig.Rows)
                    {
                        string address = row.Cells["IOAddressC"].Value.ToString();

                        if (pointValue.Keys.Contains(address))
                        {
                            row.Cells["IOValueC"].Value = pointValue[address] == "0" ? false : true;
                        }
                        else
                        {
                            row.Cells["IOValueC"].Value = false;
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSaveM_Click(object sender, EventArgs e)
		{
			//结束编辑  
			this.Validate();
			this.WriteIOValue();
		}

		/// <summary>
		/// Sends every row of dgvConfig, not only the changed ones, to the Scale01 controller in
		/// one WriteMixedData call. The outcome is handled in fpWrite_WriteMixedDataComplete.
		/// </summary>
		private void WriteIOValue()
		{
			try
			{
				// One row per grid row: column 0 holds the address and column 1 holds "1" or "0".
				string[,] array = new string[this.dgvConfig.Rows.Count, 2];
				string value = string.Empty;
				for (int i = 0; i < this.dgvConfig.Rows.Count; i++)
				{
					array[i, 0] = this.dgvConfig.Rows[i].Cells["IOAddress"].Value.ToString();
					// A null cell, such as one on a row the read reply never set, is sent as "0".
					if (this.dgvConfig.Rows[i].Cells["IOValue"].Value == null)
					{
						value = "0";
					}
					else
					{
						// The cell holds a bool, so its text is "True" or "False". For example, a
						// checked row with address A becomes the pair {A, "1"}.
						value = (bool.Parse(this.dgvConfig.Rows[i].Cells["IOValue"].Value.ToString()) ? "1" : "0");
					}
					array[i, 1] = value;
				}
				this.fpWrite.WriteMixedData(this.ds.IP, int.Parse(this.ds.Port), this.ds.StationNo, DeviceService.CommandCode.WriteDValue, array);
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
			}
		}

        /// <summary>
        /// Success is judged only by the first entry of the reply being "0". On success the grid is
        /// read back, so it shows what the controller now holds.
        /// </summary>
        private void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue[pointValue.Keys.First<string>()] == "0")//执行结果为成功
            {
                this.LoadPLCValue();
                // The message text is taken from dtLang by control name. If no row matches, the
                // built-in text is used.
                DataRow[] rowsLang = dtLang.Select("ControlName='W0140'");
                string msg = rowsLang.Length == 0 ? "执行成功" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
            else
            {
                DataRow[] rowsLang = dtLang.Select("ControlName='W0172'");
                string msg = rowsLang.Length == 0 ? "执行失败" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
        }

		/// <summary>
		/// Same packing as WriteIOValue, applied to dgvAC and sent through fpWrite2. It is
		/// reachable only from dgvAC's context menu, and that grid sits on tabPage5, which is
		/// removed whenever fpWrite2 is not created.
		/// </summary>
		private void tsmiSaveAC_Click(object sender, EventArgs e)
		{
			//结束编辑  
			this.Validate();
            try
            {
                string[,] array = new string[this.dgvAC.Rows.Count, 2];
                string value = string.Empty;
                for (int i = 0; i < this.dgvAC.Rows.Count; i++)
                {
                    array[i, 0] = this.dgvAC.Rows[i].Cells["IOAddressB"].Value.ToString();
                    if (this.dgvAC.Rows[i].Cells["IOValueB"].Value == null)
                    {
                        value = "0";
                    }
                    else
                    {
                        value = (bool.Parse(this.dgvAC.Rows[i].Cells["IOValueB"].Value.ToString()) ? "1" : "0");
                    }
                    array[i, 1] = value;
                }
                this.fpWrite2.WriteMixedData(this.ds2.IP, int.Parse(this.ds2.Port), this.ds2.StationNo, DeviceService.CommandCode.WriteDValue, array);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same success test and messages as fpWrite_WriteMixedDataComplete; on success it re-reads
        /// dgvAC through LoadPLCValue2.
        /// </summary>
        private void fpWrite2_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue[pointValue.Keys.First<string>()] == "0")//执行结果为成功
            {
                this.LoadPLCValue2();
                DataRow[] rowsLang = dtLang.Select("ControlName='W0140'");
                string msg = rowsLang.Length == 0 ? "执行成功" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
            else
            {
                DataRow[] rowsLang = dtLang.Select("ControlName='W0172'");
                string msg = rowsLang.Length == 0 ? "执行失败" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Same packing as WriteIOValue for dgvHLMixerConfig, sent through fpWrite3. Rows skipped
        /// during binding are not written.
        /// </summary>
        private void tsmiSaveHLMixer_Click(object sender, EventArgs e)
        {
            //结束编辑  
            this.Validate();
            try
            {
                string[,] array = new string[this.dgvHLMixerConfig.Rows.Count, 2];
                string value = string.Empty;
                for (int i = 0; i < this.dgvHLMixerConfig.Rows.Count; i++)
                {
                    array[i, 0] = this.dgvHLMixerConfig.Rows[i].Cells["IOAddressC"].Value.ToString();
                    if (this.dgvHLMixerConfig.Rows[i].Cells["IOValueC"].Value == null)
                    {
                        value = "0";
                    }
                    else
                    {
                        value = (bool.Parse(this.dgvHLMixerConfig.Rows[i].Cells["IOValueC"].Value.ToString()) ? "1" : "0");
                    }
                    array[i, 1] = value;
                }
                this.fpWrite3.WriteMixedData(this.dsHLMixer.IP, int.Parse(this.dsHLMixer.Port), this.dsHLMixer.StationNo, DeviceService.CommandCode.WriteDValue, array);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same success test and messages as fpWrite_WriteMixedDataComplete; on success it re-reads
        /// the third grid through LoadPLCValue3.
        /// </summary>
        private void fpWrite3_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            if (pointValue[pointValue.Keys.First<string>()] == "0")//执行结果为成功
            {
                this.LoadPLCValue3();
                DataRow[] rowsLang = dtLang.Select("ControlName='W0140'");
                string msg = rowsLang.Length == 0 ? "执行成功" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
            else
            {
                DataRow[] rowsLang = dtLang.Select("ControlName='W0172'");
                string msg = rowsLang.Length == 0 ? "执行失败" : rowsLang[0]["ControlText"].ToString();
                MessageBox.Show(msg);
            }
        }
        /// <summary>
        /// Holds the three context menus created with it, so that Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the tab control, the grids and the context menus. Each column's Name is the key
		/// used in the Cells lookups above, so renaming a column breaks those lookups. The address
		/// columns are hidden and read-only, and the checkbox columns show false for null values.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmsConfig = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveM = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsAC = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveAC = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dgvAC = new System.Windows.Forms.DataGridView();
            this.IONameB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueB = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IOAddressB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dgvConfig = new System.Windows.Forms.DataGridView();
            this.IOName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValue = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IOAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabHighLowMixer = new System.Windows.Forms.TabPage();
            this.dgvHLMixerConfig = new System.Windows.Forms.DataGridView();
            this.IONameC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IOValueC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IOAddressC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmsHLMixer = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveHLMixer = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).BeginInit();
            this.cmsConfig.SuspendLayout();
            this.cmsAC.SuspendLayout();
            this.tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAC)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabHighLowMixer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLMixerConfig)).BeginInit();
            this.cmsHLMixer.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsConfig
            // 
            this.cmsConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveM});
            this.cmsConfig.Name = "cmsM";
            this.cmsConfig.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSaveM
            // 
            this.tsmiSaveM.Name = "tsmiSaveM";
            this.tsmiSaveM.Size = new System.Drawing.Size(115, 22);
            this.tsmiSaveM.Text = "存档(&S)";
            this.tsmiSaveM.Click += new System.EventHandler(this.tsmiSaveM_Click);
            // 
            // cmsAC
            // 
            this.cmsAC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveAC});
            this.cmsAC.Name = "cmsM";
            this.cmsAC.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSaveAC
            // 
            this.tsmiSaveAC.Name = "tsmiSaveAC";
            this.tsmiSaveAC.Size = new System.Drawing.Size(115, 22);
            this.tsmiSaveAC.Text = "存档(&S)";
            this.tsmiSaveAC.Click += new System.EventHandler(this.tsmiSaveAC_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.dgvAC);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(531, 346);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "密炼机配置";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // dgvAC
            // 
            this.dgvAC.AllowUserToAddRows = false;
            this.dgvAC.AllowUserToDeleteRows = false;
            this.dgvAC.AllowUserToResizeRows = false;
            this.dgvAC.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAC.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAC.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvAC.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAC.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameB,
            this.IOValueB,
            this.IOAddressB});
            this.dgvAC.ContextMenuStrip = this.cmsAC;
            this.dgvAC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAC.Location = new System.Drawing.Point(3, 3);
            this.dgvAC.Name = "dgvAC";
            this.dgvAC.RowHeadersVisible = false;
            this.dgvAC.RowTemplate.Height = 23;
            this.dgvAC.Size = new System.Drawing.Size(525, 340);
            this.dgvAC.TabIndex = 3;
            // 
            // IONameB
            // 
            this.IONameB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameB.DataPropertyName = "IOName";
            this.IONameB.Frozen = true;
            this.IONameB.HeaderText = "设置项";
            this.IONameB.Name = "IONameB";
            this.IONameB.ReadOnly = true;
            this.IONameB.Width = 370;
            // 
            // IOValueB
            // 
            this.IOValueB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueB.DataPropertyName = "IOValueBool";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle2.NullValue = false;
            this.IOValueB.DefaultCellStyle = dataGridViewCellStyle2;
            this.IOValueB.HeaderText = "设置值";
            this.IOValueB.Name = "IOValueB";
            this.IOValueB.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValueB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // IOAddressB
            // 
            this.IOAddressB.DataPropertyName = "IOAddress";
            this.IOAddressB.HeaderText = "IOAddress";
            this.IOAddressB.Name = "IOAddressB";
            this.IOAddressB.ReadOnly = true;
            this.IOAddressB.Visible = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvConfig);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(531, 346);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "设备出厂配置";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvConfig
            // 
            this.dgvConfig.AllowUserToAddRows = false;
            this.dgvConfig.AllowUserToDeleteRows = false;
            this.dgvConfig.AllowUserToResizeRows = false;
            this.dgvConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConfig.BackgroundColor = System.Drawing.Color.White;
            this.dgvConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IOName,
            this.IOValue,
            this.IOAddress});
            this.dgvConfig.ContextMenuStrip = this.cmsConfig;
            this.dgvConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConfig.Location = new System.Drawing.Point(3, 3);
            this.dgvConfig.Name = "dgvConfig";
            this.dgvConfig.RowHeadersVisible = false;
            this.dgvConfig.RowTemplate.Height = 23;
            this.dgvConfig.Size = new System.Drawing.Size(525, 340);
            this.dgvConfig.TabIndex = 2;
            // 
            // IOName
            // 
            this.IOName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IOName.DataPropertyName = "IOName";
            this.IOName.Frozen = true;
            this.IOName.HeaderText = "设置项";
            this.IOName.Name = "IOName";
            this.IOName.ReadOnly = true;
            this.IOName.Width = 370;
            // 
            // IOValue
            // 
            this.IOValue.DataPropertyName = "IOValueBool";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle3.NullValue = false;
            this.IOValue.DefaultCellStyle = dataGridViewCellStyle3;
            this.IOValue.HeaderText = "设置值";
            this.IOValue.Name = "IOValue";
            this.IOValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // IOAddress
            // 
            this.IOAddress.DataPropertyName = "IOAddress";
            this.IOAddress.HeaderText = "IOAddress";
            this.IOAddress.Name = "IOAddress";
            this.IOAddress.ReadOnly = true;
            this.IOAddress.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabHighLowMixer);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 372);
            this.tabControl1.TabIndex = 3;
            // 
            // tabHighLowMixer
            // 
            this.tabHighLowMixer.Controls.Add(this.dgvHLMixerConfig);
            this.tabHighLowMixer.Location = new System.Drawing.Point(4, 22);
            this.tabHighLowMixer.Name = "tabHighLowMixer";
            this.tabHighLowMixer.Size = new System.Drawing.Size(531, 346);
            this.tabHighLowMixer.TabIndex = 5;
            this.tabHighLowMixer.Text = "混合机配置";
            this.tabHighLowMixer.UseVisualStyleBackColor = true;
            // 
            // dgvHLMixerConfig
            // 
            this.dgvHLMixerConfig.AllowUserToAddRows = false;
            this.dgvHLMixerConfig.AllowUserToDeleteRows = false;
            this.dgvHLMixerConfig.AllowUserToResizeRows = false;
            this.dgvHLMixerConfig.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvHLMixerConfig.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHLMixerConfig.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvHLMixerConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHLMixerConfig.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IONameC,
            this.IOValueC,
            this.IOAddressC});
            this.dgvHLMixerConfig.ContextMenuStrip = this.cmsHLMixer;
            this.dgvHLMixerConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHLMixerConfig.Location = new System.Drawing.Point(0, 0);
            this.dgvHLMixerConfig.Name = "dgvHLMixerConfig";
            this.dgvHLMixerConfig.RowHeadersVisible = false;
            this.dgvHLMixerConfig.RowTemplate.Height = 23;
            this.dgvHLMixerConfig.Size = new System.Drawing.Size(531, 346);
            this.dgvHLMixerConfig.TabIndex = 4;
            // 
            // IONameC
            // 
            this.IONameC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IONameC.DataPropertyName = "IOName";
            this.IONameC.Frozen = true;
            this.IONameC.HeaderText = "设置项";
            this.IONameC.Name = "IONameC";
            this.IONameC.ReadOnly = true;
            this.IONameC.Width = 370;
            // 
            // IOValueC
            // 
            this.IOValueC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.IOValueC.DataPropertyName = "IOValueBool";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle5.NullValue = false;
            this.IOValueC.DefaultCellStyle = dataGridViewCellStyle5;
            this.IOValueC.HeaderText = "设置值";
            this.IOValueC.Name = "IOValueC";
            this.IOValueC.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.IOValueC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // IOAddressC
            // 
            this.IOAddressC.DataPropertyName = "IOAddress";
            this.IOAddressC.HeaderText = "IOAddress";
            this.IOAddressC.Name = "IOAddressC";
            this.IOAddressC.ReadOnly = true;
            this.IOAddressC.Visible = false;
            // 
            // cmsHLMixer
            // 
            this.cmsHLMixer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveHLMixer});
            this.cmsHLMixer.Name = "cmsM";
            this.cmsHLMixer.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSaveHLMixer
            // 
            this.tsmiSaveHLMixer.Name = "tsmiSaveHLMixer";
            this.tsmiSaveHLMixer.Size = new System.Drawing.Size(115, 22);
            this.tsmiSaveHLMixer.Text = "存档(&S)";
            this.tsmiSaveHLMixer.Click += new System.EventHandler(this.tsmiSaveHLMixer_Click);
            // 
            // frm_FactoryConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 372);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "frm_FactoryConfig";
            this.ShowIcon = false;
            this.Text = "出厂参数设置";
            this.Load += new System.EventHandler(this.frm_FactoryConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtLang)).EndInit();
            this.cmsConfig.ResumeLayout(false);
            this.cmsAC.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAC)).EndInit();
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConfig)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabHighLowMixer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHLMixerConfig)).EndInit();
            this.cmsHLMixer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
	}
}
