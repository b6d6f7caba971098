/*
 * Covers the entry path: Division choosing employee or customer, customer registration confirmed
 * by OTP, employee login with its local storage, and the forgot-password reset code. Tests call
 * Launch to restart from Division between flows. Reachable(false) around a tap checks that a
 * failed call shows the connection message without moving on. ResetCode captures standard error
 * while asking for a code, and takes the trailing digits as the code.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Android.App;
using Xunit;

namespace SydeRio.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void DivisionOpensEmployeeOrCustomerAndBackAsksToExit()
        {
            // Each Division button sets usertype on the next screen's intent.
            Host.Tap("empbtn");
            Assert.IsType<LoginPage>(Host.Top);
            Assert.Equal("EMPLOYEE", Extra("usertype"));

            Launch();
            Host.Tap("customerbtn");
            Assert.IsType<Registration>(Host.Top);
            Assert.Equal("CUST_USER", Extra("usertype"));

            Launch();
            // Back on Division asks before exiting. No closes the dialog and stays, while Yes ends
            // the app.
            Host.Back();
            Saw("dialog: Exit Application");
            Host.Tap("No");
            Assert.Null(Host.Dialog);
            Assert.IsType<Division>(Host.Top);
            Host.Back();
            Host.Tap("Yes");
            Assert.True(Host.Ended);
        }

        [Fact]
        public void CustomerRegistersWithTheOtpTheServiceSent()
        {
            Host.Tap("customerbtn");
            Host.Type("contractidedt", "CT100");
            Host.Type("regcityedt", "Chennai");
            Host.Type("useridedt", "3001");
            Host.Tap("regnextbtn");
            Host.Type("mobnoedt", "9876500004");
            Host.Tap("aspnextbtn");

            Host.Tap("Confirmotpbtn");
            Saw("Please enter the OTP");
            Host.Type("OTPtxt", "1111");
            // The unreachable tap must not produce Invalid OTP, as the count of one below shows.
            Reachable(false);
            Host.Tap("Confirmotpbtn");
            Reachable(true);
            Host.Tap("Confirmotpbtn");
            Assert.Equal(1, Count("Invalid OTP"));
            // Going back to ASPReg keeps userid but not mobno, so the number is typed again before
            // a fresh OTP is confirmed.
            Host.Back();
            Assert.IsType<ASPReg>(Host.Top);
            Assert.Equal(new[] { "3001", null }, Extras("userid", "mobno"));

            Host.Type("mobnoedt", "9876500004");
            Host.Tap("aspnextbtn");
            Host.Type("OTPtxt", "4321");
            Host.Tap("Confirmotpbtn");
            Assert.IsType<HomePage>(Host.Top);
            // The contract id and city entered at registration reach HomePage as extras.
            Assert.Equal(new[] { "3001", "9876500004", "CUST_USER", "CT100", "Chennai" },
                Extras("userid", "mobno", "usertype", "contractid", "city"));
        }

        [Fact]
        public void EmployeeLogsInAndTheSparesAreStored()
        {
            Host.Tap("empbtn");
            Host.Tap("loginbtn");
            Saw("Please enter the username and password");
            Login("ravi", "wrong");
            Saw("Invalid username or password");
            Assert.IsType<LoginPage>(Host.Top);
            // The unreachable login fails, and the later tap on loginbtn reuses the fields already
            // typed.
            Reachable(false);
            Login("ravi", "ravi123");
            Saw("Unable to connect to database.");
            Reachable(true);

            Host.Tap("loginbtn");
            Assert.IsType<HomePage>(Host.Top);
            Assert.Equal(new[] { "1001", "9876500001", "FSE", "FSE", "EMPLOYEE" },
                Extras("userid", "mobno", "userprofile", "category", "usertype"));
            // Login stores six spares, and the user with loggedIn set to 1, in userinfo.db row id
            // 0.
            Assert.Equal(6L, Query("userinfo.db", "SELECT COUNT(*) FROM Spares"));
            Assert.Equal("1001|1", Query("userinfo.db", "SELECT userid || '|' || loggedIn FROM Userdetails WHERE id = 0"));
            Host.Back();
            Assert.True(Host.Ended);
        }

        [Fact]
        public void ForgotPasswordSendsACodeForAKnownUsername()
        {
            Go("empbtn", "forgotpass");
            Host.Tap("gobtn");
            Saw("Please enter the username");
            Host.Type("frgtuserID", "nobody");
            Host.Tap("gobtn");
            Saw("Username not found");

            // Unknown usernames get no code. For a known one the code is six digits, and
            // ForgotReset opens carrying the username.
            Assert.Matches(@"^\d{6}$", ResetCode("ravi"));
            Assert.IsType<ForgotReset>(Host.Top);
            Assert.Equal("ravi", Extra("username"));

            Host.Back();
            // havecode opens ForgotReset directly, with the username field shown for entry.
            Go("havecode");
            Assert.IsType<ForgotReset>(Host.Top);
            Assert.True(Visible("frgtrestuserID"));
        }

        [Fact]
        public void TheResetCodeLetsTheUserSetANewPassword()
        {
            Go("empbtn", "forgotpass");
            var code = ResetCode("ravi");
            Host.Type("resetcode", "abc");
            Host.Tap("gorstbtn");
            Saw("Invalid reset code");
            // A wrong code keeps the new-password layout hidden.
            Assert.False(Visible("frgtresetpasslayout"));
            Host.Type("resetcode", code);
            Host.Tap("gorstbtn");

            Host.Tap("submitpassrstbtn");
            Saw("All Fields are mandatory");
            Host.Type("newpassrst", "fresh1");
            Host.Type("cnfmpassrst", "fresh2");
            Host.Tap("submitpassrstbtn");
            Saw("New Password does not match the confirm password field");
            Host.Type("cnfmpassrst", "fresh1");
            Host.Tap("submitpassrstbtn");

            Assert.IsType<LoginPage>(Host.Top);
            Saw("Password changed successfully");
            Login("ravi", "fresh1");
            Assert.IsType<HomePage>(Host.Top);
        }

        /// <summary>Asks ForgotPass for a reset code and reads it from the SMS the service sends.</summary>
        static string ResetCode(string username)
        {
            var sms = new StringWriter();
            var error = Console.Error;
            Console.SetError(sms);
            try
            {
                Host.Type("frgtuserID", username);
                Host.Tap("gobtn");
            }
            finally
            {
                // Restored in finally so that a failing tap doesn't leave later output captured.
                Console.SetError(error);
            }
            // Takes the run of digits at the end of the captured text, or an empty string if there
            // is none.
            return Regex.Match(sms.ToString(), @"(\d+)\s*$").Groups[1].Value;
        }
    }
}
