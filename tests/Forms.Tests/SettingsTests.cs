/*
 * Checks that two settings forms write their XML correctly. TRCConfig must refuse a non-numeric
 * parameter without writing a file and then save all ten rows. frm_SystemConfig, opened while no
 * PLC is reachable, must leave values already saved in SystemParameter.xml unchanged.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AutoScale.BLL.AWS;
using AutoWeighingSystem.Forms;
using Xunit;

namespace Forms.Tests
{
    /// <summary>
    /// 恒温斜率控制参数：存档写出恒温混炼读取的 XML
    /// </summary>
    public class SettingsTests
    {
        public SettingsTests()
        {
            Ui.EnsureDisplay();
        }

        [Fact]
        public void TRCConfigWritesTheParametersTheSlopeControlReads()
        {
            string xml = Path.Combine(Path.Combine(Application.StartupPath, "XML"), "TemperatureRiseSlope.xml");
            // Deleting the file first lets File.Exists show whether the refused save wrote
            // anything.
            if (File.Exists(xml)) File.Delete(xml);
            using (Common.TRCConfig frm = Ui.Open(new Common.TRCConfig()))
            {
                DataTable dt = Ui.Get<DataSet>(frm, "ds").Tables["row"];
                Assert.Equal(10, dt.Rows.Count);
                // Setting OutputGain to "x" must bring up one message and leave no file on disk.
                dt.Select("ParamName='OutputGain'")[0]["ParamValue"] = "x";
                Assert.Equal(1, Ui.Click(frm, "tsmiSave_Click"));
                Assert.False(File.Exists(xml));
                dt.Select("ParamName='OutputGain'")[0]["ParamValue"] = "1.5";
                Ui.Click(frm, "tsmiSave_Click");
            }
            DataSet ds = new DataSet();
            // The file is read back into a new DataSet, and its row table must still hold ten
            // parameters with the new gain.
            ds.ReadXml(xml);
            Assert.Equal("1.5", ds.Tables["row"].Select("ParamName='OutputGain'")[0]["ParamValue"]);
            Assert.Equal(10, ds.Tables["row"].Rows.Count);
        }

        [Fact]
        public void SystemConfigKeepsTheSavedValuesWhileThePlcHasNotAnswered()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("IOAddress"); dt.Columns.Add("IOValue");
            dt.Rows.Add("R01200", "7");
            new B_Config().SaveToXmL("Main Scale", dt, "Main");
            // 127.0.0.1:500 of DeviceSettings.xml: no PLC answers
            using (frm_SystemConfig frm = Ui.Open(new frm_SystemConfig())) { }
            XDocument doc = XDocument.Load(Path.Combine(B_Config.XmlDirectory, "SystemParameter.xml"));
            Assert.Equal("7", doc.Root.Elements("Group").First(g => (string)g.Attribute("Name") == "Main Scale").Elements("Item").First(i => (string)i.Attribute("IOAddress") == "R01200").Attribute("IOValue").Value);
        }
    }
}
