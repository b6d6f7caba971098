/*
 * Covers logging toner, PM and support calls against a printer serial, from serial autocomplete
 * through the address question to the task number the service returns. Seeded tasks end at 5006,
 * so each logged call is expected to get the next number in order, and the closing queries read
 * tasks above 5006. LookUp types a serial and submits it, which leaves the screen at the yes/no
 * address question. Customer users reach the same screen through contract registration and see
 * only their contract's serials.
 */
using Android.App;
using Android.Widget;
using Xunit;

namespace SydeRio.Tests
{
    public class LogcallTests : AppTest
    {
        [Fact]
        public void TonerPmAndSupportCallsAreLoggedForTheChosenSerial()
        {
            Employee("ravi", "ravi123");
            Host.Tap("logcallbtn");
            // Suggestions match case-insensitively anywhere in the serial: "prn" lists both seeded
            // serials, while "n20" lists only PRN2002.
            Host.Type("srlnmbredt", "prn");
            Assert.Contains("suggestions: [0] PRN1001 [1] PRN2002", Host.Screen());
            Host.Type("srlnmbredt", "n20");
            Assert.Contains("suggestions: [0] PRN2002\n", Host.Screen());
            Host.Pick("srlnmbredt", 0);
            Host.Tap("sbmtbtn");
            Assert.Equal("PRN2002\nGlobe Prints", Text("prntrnmbredt"));
            Assert.Equal("\n7 Lake View\nT Nagar\nChennai 600017", Text("settldttetxt"));

            // Yes accepts the shown address. The toner spinner then holds five entries for PRN2002
            // but only two for PRN1001 below, so its contents depend on the printer.
            Go("yesbtn", "tonerbtn");
            Assert.Equal(5, ((Spinner)Host.Find("tonerspnnr")).Adapter.Count);
            Host.Pick("tonerspnnr", 4);
            Host.Type("pagecountedt", "1200");
            Host.Tap("pagecountbtn");
            Saw("Task number: 5007");
            // After a call is logged the form resets: the serial is cleared and the call-type
            // buttons stay hidden until the next lookup.
            Assert.Equal("", Text("srlnmbredt"));
            Assert.False(Visible("tonerbtn"));

            LookUp("PRN1001");
            Go("yesbtn", "tonerbtn");
            Assert.Equal(2, ((Spinner)Host.Find("tonerspnnr")).Adapter.Count);
            Go("pmbtn");
            Host.Type("pagecountedt", "900");
            Host.Tap("pagecountbtn");
            Saw("Task number: 5008");

            LookUp("PRN1001");
            Go("yesbtn", "supportbtn");
            // On the support list, index 2 shows the free-text field errortxt1 and index 8 hides
            // it. The text typed for index 16 is stored after OTHER, as the final query checks.
            Host.Pick("tonerspnnr", 2);
            Assert.True(Visible("errortxt1"));
            Host.Pick("tonerspnnr", 8);
            Assert.False(Visible("errortxt1"));
            Host.Pick("tonerspnnr", 16);
            Host.Type("errortxt1", "tray jammed");
            // The failed submit must not create a task. The count of one for 5009 shows the retry
            // logged exactly one call.
            Reachable(false);
            Host.Tap("pagecountbtn");
            Saw("Unable to connect to database");
            Reachable(true);
            Host.Tap("pagecountbtn");
            Assert.Equal(1, Count("Task number: 5009"));
            // Reads all three new tasks at once: their types joined by group_concat, and the
            // largest problem text.
            Assert.Equal("Toner,PM,Support|OTHER tray jammed", Query("service.db",
                "SELECT group_concat(task_type) || '|' || max(problem) FROM tasks WHERE task_number > 5006"));
        }

        [Fact]
        public void NewAddressRequestIdIsCarriedByTheNextCall()
        {
            Employee("ravi", "ravi123");
            Host.Tap("logcallbtn");
            LookUp("PRN1001");
            // No rejects the shown address, which hides the call-type buttons and leads to the
            // new-address form.
            Host.Tap("nobtn");
            Assert.False(Visible("tonerbtn"));
            Host.Type("address1edt", "44 New Street");
            Host.Type("address2edt", "Block B");
            Host.Type("address3edt", "Adyar");
            Host.Type("cityedt", "Chennai");
            Host.Type("stateedt", "Tamil Nadu");
            Host.Type("pincodeedt", "600020");
            Host.Tap("submitnewcdadrbtn");
            Saw("Success!");
            Go("supportbtn");
            Host.Pick("tonerspnnr", 8);
            Host.Tap("pagecountbtn");
            LookUp("PRN1001");
            Go("yesbtn", "supportbtn");
            Host.Pick("tonerspnnr", 8);
            Host.Tap("pagecountbtn");
            // Only the call right after the address request carries its id 1, and index 8 with no
            // free text is stored as "PAPER JAM : ". The next call on the same serial has addr_req
            // -1.
            Assert.Equal("1|PAPER JAM : ", Query("service.db", "SELECT addr_req || '|' || problem FROM tasks WHERE task_number = 5007"));
            Assert.Equal("-1", Query("service.db", "SELECT addr_req FROM tasks WHERE task_number = 5008"));
            Assert.Equal(1L, Query("service.db", "SELECT COUNT(*) FROM address_requests WHERE address LIKE '44 New Street%'"));
        }

        [Fact]
        public void EmptySerialAndPlaceholderChoicesAreRefused()
        {
            Employee("ravi", "ravi123");
            Host.Tap("logcallbtn");
            Host.Tap("sbmtbtn");
            Saw("Serial number cannot be empty");
            LookUp("XYZ9");
            Saw("No printer details found.");
            LookUp("PRN2002");
            // Three refused submits follow: one before choosing a type, one with the toner
            // placeholder, and one for support with no choice. Together they give the count of
            // three below, and no task is created.
            Go("yesbtn", "pagecountbtn", "tonerbtn", "pagecountbtn");
            Saw("Please fill all the fields before submitting");
            Go("supportbtn", "pagecountbtn");
            Assert.Equal(3, Count("Please fill all the fields"));
            Assert.Equal(0L, Query("service.db", "SELECT COUNT(*) FROM tasks WHERE task_number > 5006"));
        }

        [Fact]
        public void CustomerUsersSeeTheSerialsOfTheirContract()
        {
            // Registering for contract CT200 with OTP 4321 logs a customer in, whose suggestions
            // list only PRN3003.
            Host.Tap("customerbtn");
            Host.Type("contractidedt", "CT200");
            Host.Type("regcityedt", "Chennai");
            Host.Type("useridedt", "3001");
            Host.Tap("regnextbtn");
            Host.Type("mobnoedt", "9876500004");
            Host.Tap("aspnextbtn");
            Host.Type("OTPtxt", "4321");
            Go("Confirmotpbtn", "logcallbtn");
            Host.Type("srlnmbredt", "prn");
            Assert.Contains("suggestions: [0] PRN3003\n", Host.Screen());
        }

        static void LookUp(string serial)
        {
            Host.Type("srlnmbredt", serial);
            Host.Tap("sbmtbtn");
        }
    }
}
