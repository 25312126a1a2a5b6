/*
 * Edits the inverter parameters of the feed motors for two scales, one grid per scale, and keeps
 * three stores in step: the PLC, a feeding XML and the grid. On load, each grid is filled from a
 * device group of the "Scale01" device, then the PLC values are read for the main scale and then
 * the assistant scale, one after the other. Saving or resetting first moves values between the
 * grid and the XML, then writes every row of that grid to the PLC. A successful write reads the
 * PLC values back into both grids.
 */
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Business.Common;
using AutoWeighingSystem.Business.Common.SystemClass;
using AutoWeighingSystem.Forms.Classes;
using AutoWeighingSystem.Forms.frmTemplates;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AutoWeighingSystem.Forms
{
    public partial class frm_FactoryFeedingConfig : FrmTemp1
    {
        /// <summary>
        /// Persists grid contents to the feeding XML and reloads them from it, keyed by
        /// "MainFeeding" or "AssistantFeeding".
        /// </summary>
        private B_Config bc = new B_Config();

        //自动化程度
        private string strMT = System.Configuration.ConfigurationManager.AppSettings["MachineType"].ToString();
        //计量类型
        private string strST = System.Configuration.ConfigurationManager.AppSettings["ScaleType"].ToString();

        /// <summary>
        /// 喂料控制机设备
        /// </summary>
        private AutoWeighingSystem.Business.Common.SystemClass.DeviceService ds = LoadDeviceXml.listDeviceServices.Where(g => g.Name == "Scale01").FirstOrDefault();
        /// <summary>
        /// Scratch reference reused by both halves of BindConfigItems, so after binding it holds
        /// the assistant group.
        /// </summary>
        private Group gg;

        /// <summary>
        /// fpLoad only reads and fpWrite only writes, so each completion event has its own object
        /// and handler.
        /// </summary>
        private DeviceService.FatekProtocol fpLoad, fpWrite;
        /// <summary>
        /// Drives the sequential read chain in LoadPLCValue and tells fpLoad_ReadMixedDataComplete
        /// which grid the returned values belong to.
        /// </summary>
        private int ReadFlag = 1; //1.主磅，2副磅
        /// <summary>
        /// PLC addresses in grid row order, filled once by BindConfigItems and sent as one read
        /// request per scale.
        /// </summary>
        private List<string> ltM = new List<string>();
        private List<string> ltA = new List<string>();

        public frm_FactoryFeedingConfig()
        {
            InitializeComponent();
        }

        private void frm_FactoryFeedingConfig_Load(object sender, EventArgs e)
        {
            BindConfigItems();
            // The completion handlers must be attached before LoadPLCValue runs, because that call
            // starts a read whose result arrives only through ReadMixedDataComplete.
            fpLoad = new DeviceService.FatekProtocol();
            ((DeviceService.FatekProtocolYH)fpLoad).ReadMixedDataComplete += fpLoad_ReadMixedDataComplete;
            fpWrite = new DeviceService.FatekProtocol();
            ((DeviceService.FatekProtocolYH)fpWrite).WriteMixedDataComplete += fpWrite_WriteMixedDataComplete;

            LoadPLCValue();
        }

        #region 1.绑定配置项
        /// <summary>
        /// Builds one IOConfig row per device in the main and assistant groups, with the value set
        /// to 0 until the PLC read fills it. It also records each address in ltM or ltA.
        /// </summary>
        private void BindConfigItems()
        {
            try
            {
                #region 1.主磅
                List<IOConfig> lt = new List<IOConfig>();

                //主磅配置
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_MainFeeding").FirstOrDefault();
                foreach (Device dvc in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = dvc.IO_Address;

                    // The display name comes from the row of dtLang whose ControlName matches the
                    // device's LanguageCode. If no row matches, the device name is used.
                    DataRow[] drLang = dtLang.Select("ControlName='" + dvc.LanguageCode + "'");
                    ioc.IOName = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : dvc.Name;
                    ioc.Byte = dvc.Byte;
                    ioc.DecimalDigit = dvc.DecimalDigit;
                    ioc.IOValue = 0.000M; //默认为0
                    ioc.Title = dvc.Title;
                    lt.Add(ioc); //添加到列表

                    ltM.Add(dvc.IO_Address);
                }

                //dgv
                dgvM.AutoGenerateColumns = false;
                // Binding an array fixes the row count, which matches a grid that allows no added
                // or deleted rows.
                dgvM.DataSource = lt.ToArray();
                #endregion

                #region 2.副磅
                List<IOConfig> lt_a = new List<IOConfig>();

                //副磅配置
                gg = ds.listGroups.Where(d => d.Name == "IOConfig_AssistantFeeding").FirstOrDefault();
                foreach (Device dvc in gg.listDevices)
                {
                    IOConfig ioc = new IOConfig();
                    ioc.IOAddress = dvc.IO_Address;

                    DataRow[] drLang = dtLang.Select("ControlName='" + dvc.LanguageCode + "'");
                    ioc.IOName = drLang.Length > 0 ? drLang[0]["ControlText"].ToString() : dvc.Name;
                    ioc.Byte = dvc.Byte;
                    ioc.DecimalDigit = dvc.DecimalDigit;
                    ioc.IOValue = 0.000M; //默认为0
                    ioc.Title = dvc.Title;
                    lt_a.Add(ioc); //添加到列表

                    ltA.Add(dvc.IO_Address);
                }

                //dgv
                dgvA.AutoGenerateColumns = false;
                dgvA.DataSource = lt_a.ToArray();
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 2.加载PLC存储区的值
        /// <summary>
        /// 加载PLC存储区的值
        /// </summary>
        private void LoadPLCValue()
        {
            try
            {
                // Resetting to 1 lets a later call, such as the one after a successful write,
                // start again from the main scale.
                if (ReadFlag > 2) { ReadFlag = 1; return; }

                string[] arrIOAddress = null;
                switch (ReadFlag)
                {
                    case 1: arrIOAddress = ltM.ToArray(); break; //主磅
                    case 2: arrIOAddress = ltA.ToArray(); break; //副磅
                }

                // A scale with no configured points is skipped straight to the next step, because
                // its read would never raise a completion event to continue the chain.
                if(arrIOAddress.Length == 0)
                {
                    ReadFlag ++;
                    LoadPLCValue();
                    return; //退出
                }

                ((DeviceService.FatekProtocolYH)fpLoad).ReadMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.a1, arrIOAddress);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void fpLoad_ReadMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            try
            {
                // The completion may arrive off the UI thread, so the grid update is marshalled
                // with Invoke. Invoke blocks until the update finishes, so ReadFlag is not
                // incremented before the rows are filled.
                this.tabControl1.Invoke(new Action(() =>
                {
                    switch (ReadFlag)
                    {
                        case 1: //主磅
                            foreach (DataGridViewRow dgvr in this.dgvM.Rows)
                            {
                                string ioAddress = dgvr.Cells["IOAddressM"].Value.ToString();
                                // Parsed as double because it is the exponent for Math.Pow.
                                double d = double.Parse(dgvr.Cells["DecimalDigitsM"].Value.ToString());

                                if (pointValue.Keys.Contains(ioAddress))
                                {
                                    // Scales the raw integer down by 10^digits. For example, a
                                    // converted value of 1234 with 2 decimal digits becomes 12.34.
                                    dgvr.Cells["IOValueM"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[ioAddress]) / Math.Pow(10, d));
                                }
                                else
                                {
                                    // A point missing from the reply is shown as 0, not left at
                                    // its previous value.
                                    dgvr.Cells["IOValueM"].Value = 0;
                                }
                            }
                            break;
                        case 2://副磅
                            foreach (DataGridViewRow dgvr in this.dgvA.Rows)
                            {
                                string ioAddress = dgvr.Cells["IOAddressA"].Value.ToString();
                                double d = double.Parse(dgvr.Cells["DecimalDigitsA"].Value.ToString());

                                if (pointValue.Keys.Contains(ioAddress))
                                {
                                    dgvr.Cells["IOValueA"].Value = (decimal)(new Common.Function().Convert16To10(pointValue[ioAddress]) / Math.Pow(10, d));
                                }
                                else
                                {
                                    dgvr.Cells["IOValueA"].Value = 0;
                                }
                            }
                            break;
                    }
                }));

                // Advances to the next scale only after this grid is filled. Reading the assistant
                // scale, or ending the chain, follows from here.
                ReadFlag++;
                LoadPLCValue();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 3.右键菜单事件
        /// <summary>
        /// 存档菜单事件
        /// </summary>
        private void tsmiSaveM_Click(object sender, EventArgs e)
        {
            //焦点移走，使验证生效
            this.Validate();

            //主磅
            bc.UpdateFeedingXml("MainFeeding", dgvM);
            //覆盖点位
            MainltIOCAdd();
        }

        /// <summary>
        /// Same sequence as tsmiSaveM_Click for the assistant grid: commit the pending edit, save
        /// the grid to the XML, then write every row to the PLC.
        /// </summary>
        private void tsmiSaveA_Click(object sender, EventArgs e)
        {
            //焦点移走，使验证生效
            this.Validate();

            //副磅
            bc.UpdateFeedingXml("AssistantFeeding", dgvA);
            //覆盖点位
            AssistantltIOCAdd();
        }
        #endregion

        #region 4.写数据
        /// <summary>
        /// 写数据
        /// </summary>
        private void WriteIOValue(List<IOConfig> lt)
        {
            try
            {
                Common.Function fc = new Common.Function();
                string[,] arrIOAddress = new string[lt.Count, 2];
                for (int i = 0; i < lt.Count; i++)
                {
                    arrIOAddress[i, 0] = lt[i].IOAddress;
                    // This is the inverse of the read scaling: 12.34 with 2 decimal digits becomes
                    // 1234. The product is rounded to the nearest integer, then the number is
                    // encoded at the point's Byte length.
                    arrIOAddress[i, 1] = fc.Convert10To16((int)Math.Round((double)lt[i].IOValue * Math.Pow(10, lt[i].DecimalDigit)), lt[i].Byte);
                }

                ((DeviceService.FatekProtocolYH)fpWrite).WriteMixedData(ds.IP, int.Parse(ds.Port), ds.StationNo, DeviceService.CommandCode.a2, arrIOAddress);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 写入事件
        /// </summary>
        void fpWrite_WriteMixedDataComplete(object sender, Dictionary<string, string> pointValue)
        {
            // Only the value of the first returned entry decides success, and "0" means success.
            // On success, the values are read back so both grids show what the PLC now holds.
            if (pointValue[pointValue.First().Key] == "0")
            {
                LoadPLCValue();

                // The success and failure texts come from dtLang codes W0140 and W0172, with
                // Chinese fallbacks when a code is missing.
                DataRow[] drLangReadSuccess = dtLang.Select("ControlName='W0140'");
                string strr_mbtnOK = drLangReadSuccess.Length > 0 ? drLangReadSuccess[0]["ControlText"].ToString() : "执行成功";
                MessageBox.Show(strr_mbtnOK);
            }
            else
            {
                DataRow[] drLangFail = dtLang.Select("ControlName='W0172'");
                string strReadNext = drLangFail.Length > 0 ? drLangFail[0]["ControlText"].ToString() : "执行失败";
                MessageBox.Show(strReadNext);
            }
        }
        #endregion

        #region 5.dgv验证
        /// <summary>
        /// Shows binding or format errors, such as non-numeric input in the value column, as a
        /// message box.
        /// </summary>
        private void dgvM_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvA_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        /// <summary>
        /// Normalises the row's value after any cell in it is validated: a blank value becomes 0,
        /// and other values are rounded to the row's decimal digits. For example, 3.14159 with 2
        /// digits becomes 3.14. A non-numeric value makes decimal.Parse throw, and the message is
        /// shown.
        /// </summary>
        private void dgvM_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int dec = int.Parse(dgvM.Rows[e.RowIndex].Cells["DecimalDigitsM"].Value.ToString());
                dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value = string.IsNullOrWhiteSpace(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()) ?
                    0 :
                    Math.Round(decimal.Parse(dgvM.Rows[e.RowIndex].Cells["IOValueM"].Value.ToString()), dec);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same normalisation as dgvM_CellValidated, applied to the assistant grid's columns.
        /// </summary>
        private void dgvA_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int dec = int.Parse(dgvA.Rows[e.RowIndex].Cells["DecimalDigitsA"].Value.ToString());
                dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value = string.IsNullOrWhiteSpace(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()) ?
                    0 :
                    Math.Round(decimal.Parse(dgvA.Rows[e.RowIndex].Cells["IOValueA"].Value.ToString()), dec);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 6.复归有效值
        /// <summary>
        /// Overwrites the main grid with the values saved in the feeding XML, then pushes them to
        /// the PLC. Reset therefore changes the PLC as well as the grid.
        /// </summary>
        private void tsmiReset_Click(object sender, EventArgs e)
        {
            //焦点移走，使验证生效
            this.Validate();

            //主磅
            bc.ReadFeedingXmlTodgv("MainFeeding", dgvM);
            //覆盖点位
            MainltIOCAdd();
        }

        private void tsmiResetA_Click(object sender, EventArgs e)
        {
            //焦点移走，使验证生效
            this.Validate();

            //副磅
            bc.ReadFeedingXmlTodgv("AssistantFeeding", dgvA);
            //覆盖点位
            AssistantltIOCAdd();
        }
        #endregion

        #region 7.点位处理
        /// <summary>
        /// Collects every main grid row into an IOConfig list for WriteIOValue and writes one
        /// "name[address]:value" line per row to the manual-operation log. A null value is sent as
        /// 0.
        /// </summary>
        private void MainltIOCAdd()
        {
            try
            {
                string result = string.Empty;
                // Calling Validate again commits an edit that is still open, so the value read
                // from the cell below is the rounded one.
                this.Validate(); //焦点移走，使验证生效

                //配置修改
                List<IOConfig> li = new List<IOConfig>();
                List<string> routMessage = new List<string>();
                foreach (DataGridViewRow dgvRow in dgvM.Rows)
                {
                    IOConfig l = new IOConfig();
                    l.IOAddress = dgvRow.Cells["IOAddressM"].Value.ToString();
                    l.IOValue = dgvRow.Cells["IOValueM"].Value == null ? 0 : (decimal)dgvRow.Cells["IOValueM"].Value;
                    l.Byte = int.Parse(dgvRow.Cells["IOLengthM"].Value.ToString());
                    l.DecimalDigit = int.Parse(dgvRow.Cells["DecimalDigitsM"].Value.ToString());
                    li.Add(l);

                    routMessage.Add(string.Format("{0}[{1}]:{2}",
                        dgvRow.Cells["IONameM"].Value.ToString(),
                        dgvRow.Cells["IOAddressM"].Value.ToString(),
                        dgvRow.Cells["IOValueM"].Value.ToString()));
                }

                // result is never assigned after being set empty, so this check does not stop the
                // write.
                if(!string.IsNullOrWhiteSpace(result)) { MessageBox.Show(result); return; }

                this.WriteIOValue(li); //预设
                // The log is written straight after the write request is sent, before its
                // completion reports success or failure.
                Common.Log.GetIns().WriteReadmeLog(routMessage, Common.Log.LogType.ManualOperate, "UpdConfig"); //修改
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Assistant grid version of MainltIOCAdd. It has no Validate call of its own and relies on
        /// the one made by its callers.
        /// </summary>
        private void AssistantltIOCAdd()
        {
            try
            {
                string result = string.Empty;

                //配置修改
                List<IOConfig> li = new List<IOConfig>();
                List<string> routMessage = new List<string>();
                foreach (DataGridViewRow dgvRow in dgvA.Rows)
                {
                    IOConfig l = new IOConfig();
                    l.IOAddress = dgvRow.Cells["IOAddressA"].Value.ToString();
                    l.IOValue = dgvRow.Cells["IOValueA"].Value == null ? 0 : (decimal)dgvRow.Cells["IOValueA"].Value;
                    l.Byte = int.Parse(dgvRow.Cells["IOLengthA"].Value.ToString());
                    l.DecimalDigit = int.Parse(dgvRow.Cells["DecimalDigitsA"].Value.ToString());
                    li.Add(l);

                    routMessage.Add(string.Format("{0}[{1}]:{2}",
                        dgvRow.Cells["IONameA"].Value.ToString(),
                        dgvRow.Cells["IOAddressA"].Value.ToString(),
                        dgvRow.Cells["IOValueA"].Value.ToString()));
                }

                if (!string.IsNullOrWhiteSpace(result)) { MessageBox.Show(result); return; }

                this.WriteIOValue(li); //预设
                Common.Log.GetIns().WriteReadmeLog(routMessage, Common.Log.LogType.ManualOperate, "UpdConfig"); //修改
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
