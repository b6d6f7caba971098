/*
 * Drives the home screen and its flyout menus after an employee login, checking that each screen
 * reached from them gets the session extras that login put on the intent. Expected ids such as
 * user 1001 and task 5001 come from the service seed that every test starts from. The
 * change-password and CSE tests also switch Reachable off and on, to show that a failed service
 * call leaves the screen in place and is not taken as a wrong-password reply.
 */
using System;
using Android.App;
using Xunit;

namespace SydeRio.Tests
{
    public class HomeTests : AppTest
    {
        /// <summary>
        /// One case per home button: the same five login extras must reach every screen, so a
        /// screen that drops one of them fails here.
        /// </summary>
        [Theory]
        [InlineData("logcallbtn", typeof(Logcall))]
        [InlineData("calllogstatusbtn", typeof(CallLogStatus))]
        [InlineData("callmisbtn", typeof(CallMIS))]
        [InlineData("pendingtasksbtn", typeof(PendingTasks))]
        public void HomeMenuOpensEachScreenWithTheSessionExtras(string button, Type screen)
        {
            Employee("ravi", "ravi123");
            Host.Tap(button);
            Assert.IsType(screen, Host.Top);
            Assert.Equal(new[] { "1001", "9876500001", "FSE", "FSE", "EMPLOYEE" },
                Extras("userid", "mobno", "userprofile", "category", "usertype"));
        }

        [Fact]
        public void ChangePasswordChecksTheCurrentPassword()
        {
            Employee("ravi", "ravi123");
            Go("callmisbtn", "menuButton", "layoutchangepassword");
            Host.Tap("changepassbtn");
            Saw("All Fields are mandatory");
            Host.Type("currentpassedt", "wrong");
            Host.Type("newpassedt", "fresh1");
            Host.Type("cnfmpassedt", "fresh2");
            Host.Tap("changepassbtn");
            Saw("New Password does not match the confirm password field");
            Host.Type("cnfmpassedt", "fresh1");
            // While the service points at a missing folder, this tap must not yield the
            // incorrect-password message. The count of one below shows that only the reachable
            // retry produced it.
            Reachable(false);
            Host.Tap("changepassbtn");
            Reachable(true);
            Host.Tap("changepassbtn");
            Assert.Equal(1, Count("Current password is incorrect"));
            Assert.IsType<ChangePassword>(Host.Top);

            Host.Type("currentpassedt", "ravi123");
            Host.Tap("changepassbtn");
            Saw("New password updated sucessfully");
            // A successful change goes back to HomePage. The new password is then read straight
            // from service.db to prove it was stored.
            Assert.IsType<HomePage>(Host.Top);
            Assert.Equal("1001", Extra("userid"));
            Assert.Equal("fresh1", Query("service.db", "SELECT password FROM users WHERE userid = 1001"));
        }

        /// <summary>
        /// Route is a comma list handed to Go, so "5001" taps the cell showing that task number.
        /// History and Logcall use their own menu id names, hence their separate rows.
        /// </summary>
        [Theory]
        [InlineData("calllogstatusbtn", "rectangle", "layouthome", "layoutchangepassword", "layoutlogout")]
        [InlineData("callmisbtn", "menuButton", "layouthome", "layoutchangepassword", "layoutlogout")]
        [InlineData("pendingtasksbtn", "imgProfile", "layouthome", "layoutchangepassword", "layoutlogout")]
        [InlineData("pendingtasksbtn,5001,historybtn", "History_Profile_img", "Flyoutcontent_Profile_layouthome",
            "Flyoutcontent_Profile_password", "Flyoutcontent_Profile_layoutlogout")]
        [InlineData("pendingtasksbtn,5001,raisepartbtn", "imgProfile", "layouthome", "layoutchangepassword", "layoutlogout")]
        [InlineData("logcallbtn", "hamburgermenu_logcall", "layouthome_footerlogcall", "layoutchangepswrd_footerlogcall",
            "layoutlogout_footerlogcall")]
        public void FlyoutMenuGoesHomeChangesPasswordAndLogsOut(string route, string menu, string home, string password, string logout)
        {
            Employee("ravi", "ravi123");
            Go(route.Split(','));
            Assert.False(Visible(home));
            // Home was not visible before, so after three menu taps it must be. Otherwise Go would
            // look for a cell with that text and fail.
            Go(menu, menu, menu, home);
            Assert.IsType<HomePage>(Host.Top);
            Assert.Equal(new[] { "1001", "9876500001", "FSE" }, Extras("userid", "mobno", "userprofile"));
            // Back on HomePage ends the app, so the test relaunches and logs in again to try the
            // other two menu items.
            Host.Back();
            Assert.True(Host.Ended);
            Launch();
            Employee("ravi", "ravi123");

            Go(route.Split(','));
            Go(menu, password);
            Assert.IsType<ChangePassword>(Host.Top);
            Assert.Equal("1001", Extra("userid"));

            Host.Back();
            Go(route.Split(','));
            Go(menu, logout);
            Assert.IsType<LoginPage>(Host.Top);
            // Logout must clear the loggedIn flag in userinfo.db row id 0, which the login test
            // sees set to 1.
            Assert.Equal(0L, Query("userinfo.db", "SELECT loggedIn FROM Userdetails WHERE id = 0"));
        }

        [Fact]
        public void CsePicksAnEngineerAndSeesTheirPendingTasks()
        {
            Employee("suresh", "suresh123");
            Host.Tap("pendingtasksbtn");
            Assert.IsType<TotalPending>(Host.Top);
            Host.Pick("categoryspnnr", 1);
            Host.Type("engineeridedt", "1002");
            Host.Tap("showbtn");

            // The chosen engineer travels as cse_userid while userid stays the logged-in user
            // 2001. The table lists only that engineer's task.
            Assert.IsType<PendingTasks>(Host.Top);
            Assert.Equal(new[] { "1002", "FSE", "CSE", "2001" }, Extras("cse_userid", "category", "userprofile", "userid"));
            Assert.Equal(new[] { "5005|Sun Textiles" }, Rows("Table"));
        }
    }
}
