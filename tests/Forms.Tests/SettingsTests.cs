using System.Data;
using System.IO;
using System.Windows.Forms;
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
            if (File.Exists(xml)) File.Delete(xml);
            using (Common.TRCConfig frm = Ui.Open(new Common.TRCConfig()))
            {
                DataTable dt = Ui.Get<DataSet>(frm, "ds").Tables["row"];
                Assert.Equal(10, dt.Rows.Count);
                dt.Select("ParamName='OutputGain'")[0]["ParamValue"] = "x";
                Assert.Equal(1, Ui.Click(frm, "tsmiSave_Click"));
                Assert.False(File.Exists(xml));
                dt.Select("ParamName='OutputGain'")[0]["ParamValue"] = "1.5";
                Ui.Click(frm, "tsmiSave_Click");
            }
            DataSet ds = new DataSet();
            ds.ReadXml(xml);
            Assert.Equal("1.5", ds.Tables["row"].Select("ParamName='OutputGain'")[0]["ParamValue"]);
            Assert.Equal(10, ds.Tables["row"].Rows.Count);
        }
    }
}
