/*
 * Checks the report screens reached from home: call log status over a date range, Call MIS figures
 * per category, pending tasks, task details and part-order history. Expected dates are computed
 * from today, like the dates the seed data is checked against. Several tests tap once with
 * Reachable(false) and again after restoring it, then count messages to show the failed attempt
 * produced none of the result messages.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Xunit;

namespace SydeRio.Tests
{
    public class TaskTests : AppTest
    {
        [Fact]
        public void CallLogStatusListsTheUsersCallsInTheDateRange()
        {
            Employee("ravi", "ravi123");
            Host.Tap("calllogstatusbtn");
            Host.Tap("fromtxt");
            // Host.Date answers the date picker opened by the tap, and fromtxt shows the date as
            // dd-MMM-yyyy.
            Host.Date(DateTime.Today.AddDays(-6));
            Host.Tap("totxt");
            Host.Date(DateTime.Today);
            Assert.Equal(DateTime.Today.AddDays(-6).ToString("dd-MMM-yyyy"), Text("fromtxt"));
            Host.Tap("submitbtn");
            // Only this user's calls within the last six days appear, each row as
            // serial|task|type|status, and every row wraps its content height.
            Assert.Equal(new[] { "PRN2002|5002|Support|Open", "PRN3003|5004|Support|Closed" }, Rows("resulttable"));
            Assert.All(Children((ViewGroup)Host.Find("resulttable")).OfType<TableRow>(),
                row => Assert.Equal(ViewGroup.LayoutParams.WrapContent, row.LayoutParameters.Height));

            Host.Tap("fromtxt");
            Host.Date(DateTime.Today.AddDays(-30));
            Host.Tap("totxt");
            Host.Date(DateTime.Today.AddDays(-20));
            Reachable(false);
            Host.Tap("submitbtn");
            Saw("Unable to connect to database.");
            Reachable(true);
            Host.Tap("submitbtn");
            // A range from 30 to 20 days back has no calls, and the table is left empty.
            Assert.Equal(1, Count("No new data available"));
            Assert.Empty(Rows("resulttable"));
        }

        [Fact]
        public void CallMisShowsTheFiguresOfTheChosenCategory()
        {
            Employee("ravi", "ravi123");
            Host.Tap("callmisbtn");
            string[] Figures() => new[] { "opencallsvw", "cfcallvw", "in1dayvw", "in2daysvw", "more2daysvw", "totcallsvw" }
                .Select(Text).ToArray();
            // The category spinner starts on ASP. Picking index 1 changes the figures, whose order
            // is open, cf, within 1 day, 2 days, more, total.
            Assert.Contains("*[0] ASP", Host.Screen());
            Assert.Equal(new[] { "1", "1", "0", "1", "1", "3" }, Figures());
            Host.Pick("Selcat", 1);
            Assert.Equal(new[] { "2", "1", "1", "0", "0", "3" }, Figures());
        }

        [Fact]
        public void PendingTasksListsTheEngineersOpenTasks()
        {
            Employee("ravi", "ravi123");
            Host.Tap("pendingtasksbtn");
            Assert.Equal(new[] { "5001|Acme Traders", "5002|Globe Prints" }, Rows("Table"));
            // Tapping a task number opens TaskDetails with that task as tskno.
            Go("5002");
            Assert.IsType<TaskDetails>(Host.Top);
            Assert.Equal("5002", Extra("tskno"));

            Launch();
            // anita has no open tasks.
            Employee("anita", "anita123");
            Host.Tap("pendingtasksbtn");
            Saw("No pending calls found");
        }

        [Fact]
        public void PendingTasksKeepsTheCseRuleThroughTaskDetailsAndBack()
        {
            Employee("suresh", "suresh123");
            Host.Tap("pendingtasksbtn");
            // The CSE's choice of engineer 1001 survives TaskDetails: backing out lists that
            // engineer's tasks again, and one more back returns to TotalPending. An FSE's back
            // from pending tasks goes straight home.
            Host.Type("engineeridedt", "1001");
            Go("showbtn", "5001");
            Host.Back();
            Assert.Equal(new[] { "5001|Acme Traders", "5002|Globe Prints" }, Rows("Table"));
            Host.Back();
            Assert.IsType<TotalPending>(Host.Top);

            Launch();
            Employee("ravi", "ravi123");
            Host.Tap("pendingtasksbtn");
            Host.Back();
            Assert.IsType<HomePage>(Host.Top);
        }

        [Fact]
        public void AnUnreachableServiceShowsUnableToConnect()
        {
            Employee("ravi", "ravi123");
            Reachable(false);
            Host.Tap("callmisbtn");
            Host.Back();
            Host.Tap("pendingtasksbtn");
            // Each of the two screens shows the connection message once while the service is
            // unreachable.
            Assert.Equal(2, Host.Shown.Count(s => s.EndsWith("Unable to connect to database. Please try again Later. ")));
        }

        [Fact]
        public void TaskDetailsOpensHistoryAndRaisePartForItsTask()
        {
            Employee("ravi", "ravi123");
            Go("pendingtasksbtn", "5001");
            Assert.Equal("5001", Text("tasknovw"));
            Host.Tap("historybtn");
            Assert.IsType<History>(Host.Top);
            Assert.Equal(new[] { "5001", "1001", "FSE" }, Extras("tskno", "userid", "userprofile"));
            Host.Back();
            Host.Tap("raisepartbtn");
            Assert.IsType<RaisePart>(Host.Top);
            Assert.Equal(new[] { "5001", "1001", "9876500001" }, Extras("tskno", "userid", "mobno"));
            Host.Back();
            Assert.Equal("5001", Text("tasknovw"));
            Host.Back();
            Assert.IsType<PendingTasks>(Host.Top);
        }

        [Fact]
        public void HistoryListsTheTasksPartOrders()
        {
            Employee("ravi", "ravi123");
            Go("pendingtasksbtn", "5001", "historybtn");
            // The header stays hidden until supportbtn loads the history.
            Assert.False(Visible("itemhistoryheader"));
            Host.Tap("supportbtn");
            var shipped = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // The shipped row carries yesterday's date, and the ordered row an empty date cell.
            Assert.Equal(new[] { $"Black toner cartridge|1|SHIPPED|{shipped}", "Drum unit|2|ORDERED|" }, Rows("tableitemhistory"));
            Assert.True(Visible("itemhistoryheader"));

            Host.Back();
            Host.Back();
            Go("5002", "historybtn");
            // Task 5002 has no part orders. The failed load must not show No History Found, so the
            // message is counted once.
            Reachable(false);
            Host.Tap("supportbtn");
            Reachable(true);
            Host.Tap("supportbtn");
            Assert.Equal(1, Count("No History Found"));
        }
    }
}
