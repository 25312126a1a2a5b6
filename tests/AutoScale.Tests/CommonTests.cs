/*
 * Checks, against the shared test database, that word-bank lookups follow the static
 * Common.Mtd.Language setting and that creating a process database can be repeated. The first test
 * switches that setting back and forth and ends by restoring "zh-CN", so later tests see the same
 * language. The second test creates a template table marked by its table comment. It removes both
 * that table and the new database in finally, whether or not the asserts pass.
 */
using System.Data;
using System.Linq;
using AutoScale.BLL;
using AutoScale.DBUtility;
using Xunit;

namespace AutoScale.Tests
{
    public class CommonTests
    {
        [Fact]
        public void FormsReadLanguageTextsAndWordsInTheCurrentLanguage()
        {
            B_WordBank bll = new B_WordBank();
            global::Common.Mtd.Language = "zh-CN";
            // FrmTemp2.SetLanguage → dtLang；frm_Rpt_AutoCalibrateRecord 直接取 W1168 的第一行
            DataTable dtLang = bll.GetMultiLanguageWords("frm_Materials");
            // Select returns an array, so [0] needs at least one W1168 row for the form in the
            // current language.
            Assert.Equal("合格", dtLang.Select("ControlName='W1168'")[0]["ControlText"]);
            global::Common.Mtd.Language = "en-US";
            Assert.Equal("Pass", bll.GetMultiLanguageWords("frm_Materials").Select("ControlName='W1168'")[0]["ControlText"]);
            global::Common.Mtd.Language = "zh-CN";

            // frm_Rpt_WeighingRecord：DateRange 的值为天数
            DataTable dt = bll.GetWords("DateRange", 3, null);
            // The word codes are expected in this exact order, so the query's ordering is part of
            // what is checked.
            Assert.Equal(new[] { "1", "3", "7", "30" }, dt.Rows.Cast<DataRow>().Select(r => r["WordCode"].ToString()).ToArray());
            Assert.Equal("PC_OUT", bll.GetWordCodeByLanguageText("排料"));
        }

        [Fact]
        public void CreateProcessDataBaseCopiesTheProcessTables()
        {
            const string db = "AMMWS19000701";
            DbHelperMySQL.ExecuteSql("CREATE TABLE IF NOT EXISTS TestProcessTemplate (id INT PRIMARY KEY, Value VARCHAR(10)) COMMENT='ProcessDataBase'");
            try
            {
                Assert.True(new B_Common().CreateProcessDataBase(db));
                Assert.True(new B_Common().CreateProcessDataBase(db));   // 已存在时照样成功
                Assert.True(DbHelperMySQL.Exists("SELECT COUNT(1) FROM information_schema.tables WHERE table_schema = @0 AND table_name = 'TestProcessTemplate'",
                    DbHelperMySQL.Param("@0", db)));
                // The AMMWS row is picked by name but its size is read by position, size[1], so
                // the column order of getAMMWSSize matters.
                DataRow size = new AutoScale.BLL.AWS.B_MainForm().getAMMWSSize().Rows.Cast<DataRow>().Single(r => (string)r["name"] == "AMMWS");
                Assert.True(decimal.Parse(size[1].ToString()) >= 0);
            }
            finally
            {
                DbHelperMySQL.ExecuteSql("DROP DATABASE IF EXISTS " + db);
                DbHelperMySQL.ExecuteSql("DROP TABLE IF EXISTS TestProcessTemplate");
            }
        }
    }
}
