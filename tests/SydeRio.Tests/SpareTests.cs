/*
 * Exercises the raise-part screen for task 5001: the cart built from spare suggestions, submission
 * through a confirm dialog, the SpareSent result, and the History table that lists the order. The
 * constructor logs in and opens raise-part before every test, so each test starts with an empty
 * cart. Add types into spare_details, picks a suggestion by index and taps additem. The
 * SearchAdapter test drives the filter directly, without the screen.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using Xunit;

namespace SydeRio.Tests
{
    public class SpareTests : AppTest
    {
        public SpareTests()
        {
            Employee("ravi", "ravi123");
            Go("pendingtasksbtn", "5001", "raisepartbtn");
        }

        [Fact]
        public void RaisePartOrdersTheCartAndHistoryListsIt()
        {
            Add("TONER", 0);
            Add("fuser", 0);
            // Sets the quantity of the last cart row through its spinner, addressed by its view
            // number. Index 2 yields quantity 3 in the result and shows tftext.
            Host.Pick(Number(Host.Views().OfType<Spinner>().Last()), 2);
            Assert.True(Visible("tftext"));
            Host.Tap("submit_spare");
            Saw("dialog: Submit Spare Order");
            Host.Tap("Yes");

            Assert.IsType<SpareSent>(Host.Top);
            // Lines follow cart order, each as code x quantity.
            Assert.Equal("Spare order placed for task 5001: TN101 x 1, FU303 x 3", Text("resultvw"));
            Host.Back();
            Go("historybtn", "supportbtn");
            Assert.Contains("Fuser assembly|3|ORDERED|", Rows("tableitemhistory"));
        }

        [Fact]
        public void SpareSentShowsTheOrderAndBackOpensItsTask()
        {
            Add("drum", 0);
            Reachable(false);
            // The failed submit keeps the cart, so the retry still orders DR202.
            Go("submit_spare", "Yes");
            Saw("Unable to connect to database.");
            Reachable(true);
            Go("submit_spare", "Yes");
            Assert.Equal("Spare order placed for task 5001: DR202 x 1", Text("resultvw"));
            Host.Back();
            Assert.IsType<TaskDetails>(Host.Top);
            Assert.Equal(new[] { "5001", "1001" }, Extras("tskno", "userid"));
        }

        [Fact]
        public void RefusedEmptyAndTooShortOrdersAreNotSent()
        {
            Host.Type("spare_details", "ab");
            Host.Tap("additem");
            Saw("Please select the item to be added.");
            // The seed holds two part_orders, and neither the empty cart nor the unknown code ZZ9
            // adds a row. The cart is empty after the refused order.
            Go("submit_spare", "Yes");
            Saw("Please add items before submitting");

            Host.Type("spare_details", "ZZ9||Unknown part");
            Host.Tap("additem");
            Go("submit_spare", "Yes");
            Saw("Unknown spare code: ZZ9");
            Assert.Empty(Rows("spare_cart"));
            Assert.Equal(2L, Query("service.db", "SELECT COUNT(*) FROM part_orders"));
        }

        [Fact]
        public void CartHoldsFiveRowsAndRemoveTakesOutTheTappedRow()
        {
            foreach (var part in new[] { "TN1", "DR2", "FU3", "PK4", "BL5", "MB6" })
                Add(part, 0);
            Saw("Maximum Number of spares added.");
            Assert.Equal(5, Rows("spare_cart").Length);

            // Trace: the cart holds TN, DR, FU, PK and BL, since the sixth add is refused.
            // Removing row 1 drops DR, MB6 is then added, and removing row 4 drops MB. This shows
            // Remove takes out the tapped row.
            Host.Tap(Host.Views().OfType<Button>().Where(b => b.Text == "Remove").ElementAt(1));
            Add("MB6", 0);
            Host.Tap(Host.Views().OfType<Button>().Where(b => b.Text == "Remove").ElementAt(4));
            Assert.Equal(new[] { "TN101", "FU303", "PK404", "BL505" },
                Rows("spare_cart").Select(row => row.Substring(0, 5)));
        }

        [Fact]
        public void SparesFilterMatchesAnywhereIgnoringCaseAndKeepsItsListWithoutAMatch()
        {
            // Filtering replaces OriginalItems with the matches, and a query with no match leaves
            // the previous list. An empty query makes Count three again.
            var adapter = new SearchAdapter(Host.Top) { OriginalItems = new[] { "TN101||Black toner", "DR202||Drum unit", "FU303||Fuser" } };
            adapter.Filter.InvokeFilter("uNiT");
            Assert.Equal(new[] { "DR202||Drum unit" }, adapter.OriginalItems);
            adapter.Filter.InvokeFilter("zzz");
            Assert.Equal(new[] { "DR202||Drum unit" }, adapter.OriginalItems);
            adapter.Filter.InvokeFilter("");
            Assert.Equal(3, adapter.Count);
        }

        static void Add(string typed, int suggestion)
        {
            Host.Type("spare_details", typed);
            Host.Pick("spare_details", suggestion);
            Host.Tap("additem");
        }
    }
}
