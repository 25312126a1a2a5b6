/*
 * Tests login, logout, rights by menu code, the menu list and password change on the seeded users.
 * Login state lives in the static Mtd fields, so it is shared by every B_Api instance and by every
 * test.
 */
using System.Collections.Generic;
using System.Linq;
using UserAuthority.BLL;
using UserAuthority.Common;
using UserAuthority.DAL;
using Xunit;

namespace UserAuthority.Tests
{
    // Runs on the seed rows of 005_AutoWeighingSystem/Database/AMMWS.sql (password 123456).
    public class B_ApiTests
    {
        private static List<string> Rights(B_Api api, string menuNo)
        {
            // Keeps the order in which rights are returned, and the assertions compare in that
            // order.
            return api.GetAuthByMenuNo(menuNo).Select(a => a.AuthNo).ToList();
        }

        [Fact]
        public void LoginChecksThePasswordAndLogoutTellsTheForms()
        {
            var api = new B_Api();
            var seen = new List<string>();
            // The callback records the user name at the moment it runs. The final assertion
            // expects exactly two calls, both seeing an empty name.
            api.SetFormAuthCheckDelegentEvent(new D_Api.DelegEvent(p => seen.Add(Mtd.UserName)));

            // Logging out first clears any login left over from another test.
            api.Logout();
            Assert.False(api.LoginCheck("leader", "wrong"));
            // A failed login leaves no user name set.
            Assert.Equal("", Mtd.UserName);
            Assert.True(api.LoginCheck("leader", "123456"));
            Assert.Equal("leader", Mtd.UserName);
            Assert.Equal("班组长", Mtd.UserNickName);

            // a new instance, as the menu handlers make one: the callbacks registered above still run
            new B_Api().Logout();
            // Logout on a separate instance cleared Mtd and fired the callback registered on the
            // first instance.
            Assert.Equal("", Mtd.UserNickName);
            Assert.Equal(new[] { "", "" }, seen);
        }

        [Fact]
        public void RightsByMenuCodeFollowTheUsersLevel()
        {
            var api = new B_Api();
            api.LoginCheck("operator", "123456");
            Assert.Equal(new[] { "Reset" }, Rights(api, "MI1001"));
            Assert.Empty(Rights(api, "MI1002"));

            // A second LoginCheck switches user without a logout in between.
            api.LoginCheck("leader", "123456");
            Assert.Equal(new[] { "Finish", "Reset", "Switch" }, Rights(api, "MI1001"));
            Assert.Equal(new[] { "Middle" }, Rights(api, "MI1002"));
            Assert.Equal(new[] { "FD" }, Rights(api, "MI0301"));

            api.Logout();
            // Without a login, no rights are returned.
            Assert.Empty(Rights(api, "MI1001"));
        }

        [Fact]
        public void MenuOfAUserHoldsItsGrantsTheirParentsAndTheOpenItems()
        {
            var api = new B_Api();
            api.LoginCheck("operator", "123456");
            List<string> menus = api.GetUserMenus();
            Assert.Contains("MI0301", menus);
            Assert.Contains("MI03", menus);       // parent of a granted item
            Assert.Contains("MI0106", menus);     // switch user is open to all
            Assert.DoesNotContain("MI0101", menus);
            Assert.DoesNotContain("MI02", menus);  // no item under it is granted
            Assert.DoesNotContain("MI051301", menus);

            api.LoginCheck("admin", "123456");
            Assert.Contains("MI051301", api.GetUserMenus());

            api.Logout();
            menus = api.GetUserMenus();
            Assert.Contains("MI0106", menus);
            Assert.DoesNotContain("MI0301", menus);
        }

        [Fact]
        public void ChangePasswordNeedsTheOldPassword()
        {
            var api = new B_Api();
            api.LoginCheck("operator", "123456");
            Assert.False(api.ChangePassword("wrong", "654321"));
            // The password is now changed in the database, so the finally block must restore it.
            Assert.True(api.ChangePassword("123456", "654321"));
            try
            {
                Assert.False(api.LoginCheck("operator", "123456"));
                Assert.True(api.LoginCheck("operator", "654321"));
            }
            finally
            {
                // Restores the seed password using the one just set, so other tests and later runs
                // still log in with 123456.
                api.ChangePassword("654321", "123456");
                api.Logout();
            }
        }
    }
}
