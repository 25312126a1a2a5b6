/*
 * Runs against the test project's App.config and a database that can be reached. It checks the
 * CommType and DBIP settings, then calls Mtd.TestDBConn and expects it to set the static
 * DatabaseConnectionOK flag. A second test fixes the input checks that the forms use for numbers
 * and codes.
 */
using System.Configuration;
using Common;
using Xunit;

namespace Common.Tests
{
    public class StartupTests
    {
        // App_Startup reads the shipped App.config; the database test of every main window is Mtd.TestDBConn.
        [Fact]
        public void ShippedConfigIsAFatekLineAndTestDBConnReachesItsDatabase()
        {
            // CommType "0" is what the test name calls a Fatek line.
            Assert.Equal("0", ConfigurationManager.AppSettings["CommType"]);
            string ip = ConfigurationManager.AppSettings["DBIP"];
            // App_Startup starts a local SQL Server service only for "." or "127.0.0.1".
            Assert.False(ip.IndexOf('.') == 0 || ip.IndexOf("127.0.0.1") == 0);

            // The flag is static, so it is cleared first; a true value can then only come from
            // this call.
            Mtd.DatabaseConnectionOK = false;
            Mtd.TestDBConn();
            Assert.True(Mtd.DatabaseConnectionOK);
        }

        [Fact]
        public void InputChecksOfTheFormsFollowTheirRules()
        {
            Mtd mtd = new Mtd();
            // isFloat takes a sign but rejects a comma separator and empty text; isPosNum rejects
            // zero and fractions; isRegularWords rejects a leading underscore and spaces.
            Assert.True(mtd.isFloat("12.5"));
            Assert.True(mtd.isFloat("-3"));
            Assert.False(mtd.isFloat("12,5"));
            Assert.False(mtd.isFloat(""));
            Assert.True(mtd.isFloatGreaterThanZero("0.1"));
            Assert.False(mtd.isFloatGreaterThanZero("0"));
            Assert.False(mtd.isFloatGreaterThanZero("abc"));
            Assert.True(mtd.isPosNum("30"));
            Assert.False(mtd.isPosNum("0"));
            Assert.False(mtd.isPosNum("1.5"));
            Assert.True(mtd.isRegularWords("F-01_a"));
            Assert.False(mtd.isRegularWords("_F01"));
            Assert.False(mtd.isRegularWords("F 01"));
        }
    }
}
