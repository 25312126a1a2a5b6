/*
 * Edits the temperature-rise-slope parameters, which are kept as name/value rows in an XML file
 * under the program's XML folder. On load, BindParam fills the shared DataSet ds from that file
 * and binds the grid to it; if the file is absent, it builds a fresh row table holding every name
 * in ParamNames at value 0. The Save menu item checks that same ds and writes it back, and only
 * the value column can be edited.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// 恒温斜率控制参数配置：程序目录 XML\TemperatureRiseSlope.xml 中的参数（表 row：ParamName, ParamValue），恒温混炼开始时读取
    /// </summary>
    public partial class TRCConfig : AutoWeighingSystem.Forms.frmTemplates.FrmTemp1
    {
        /// <summary>
        /// 恒温混炼读取的参数，文件不存在时以这些名称新建
        /// </summary>
        static readonly string[] ParamNames = { "RotatingSpeed1", "RotatingSpeed2", "RiseTime1", "RiseTime2", "SamplingInterval",
            "RotateSpeedChangeRange", "OutputGain", "ConversionFactor", "TemperatureTolerance", "MaxRotatingSpeed" };

        /// <summary>
        /// Resolved from the start-up folder of the executable, so the file is found in XML beside
        /// it whatever the working directory is.
        /// </summary>
        string strXml = Path.Combine(Path.Combine(Application.StartupPath, "XML"), "TemperatureRiseSlope.xml");
        DataSet ds = new DataSet();

        public TRCConfig()
        {
            InitializeComponent();
        }

        private void TRCConfig_Load(object sender, EventArgs e)
        {
            BindParam();
        }

        private void BindParam()
        {
            try
            {
                ds = new DataSet("TemperatureRiseSlope");
                if (File.Exists(strXml))
                {
                    // An existing file is used as it is, and names in ParamNames that the file
                    // lacks are not added.
                    ds.ReadXml(strXml);
                }
                else
                {
                    DataTable dtNew = ds.Tables.Add("row");
                    dtNew.Columns.Add("ParamName");
                    dtNew.Columns.Add("ParamValue");
                    // Each value starts as the string 0, which passes the decimal check on save.
                    foreach (string name in ParamNames) dtNew.Rows.Add(name, "0");
                }
                dgvParam.AutoGenerateColumns = false;
                dgvParam.DataSource = ds.Tables["row"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate and EndEdit push a value still being typed into its row, so the check
                // below sees it.
                this.Validate();
                dgvParam.EndEdit();
                foreach (DataRow dr in ds.Tables["row"].Rows)
                {
                    decimal d;
                    // The first value that isn't a decimal stops the save, showing that row's name
                    // with a question mark; nothing is written.
                    if (!decimal.TryParse(dr["ParamValue"].ToString(), out d))
                    {
                        MessageBox.Show(dr["ParamName"] + "?");
                        return;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(strXml));
                ds.WriteXml(strXml);
                DataRow[] rows = dtLang.Select("ControlName='W0140'");
                MessageBox.Show(rows.Length > 0 ? rows[0]["ControlText"].ToString() : "执行成功");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
