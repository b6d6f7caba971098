/*
 * Shows the support history of one task as a table and offers flyout shortcuts to home, change
 * password and logout. OnCreate copies the caller's identity and task extras into fields, and
 * every outgoing navigation passes them back on. The support button requests history for the task
 * number with type "Support". The completion handler turns the first returned table into one row
 * of four text cells per record, each row followed by a thin separator line. Flyout items act only
 * while the menu is open. Logout clears a stored logged-in flag in a local SQLite file before
 * returning to the login page.
 */
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using System;
using System.Data;
using Application = Android.App.Application;

namespace SydeRio
{
    [Activity(Label = "History", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class History : Activity
    {
        /// <summary>
        /// Spinner and toast HUD; the support button shows the spinner and the history completion
        /// handler dismisses it.
        /// </summary>
        public AndHUD overlay = new AndHUD();
        /// <summary>
        /// Replaced by the DataSet of each history response.
        /// </summary>
        private DataSet ds = new DataSet();
        private string taskno;
        private string mobno;
        private string category;
        private string type;
        /// <summary>
        /// Number of records in the last non-empty response; it sizes the cell arrays and both
        /// build loops.
        /// </summary>
        public int count;
        private Button supportbtn;
        private TableRow tableRow;
        /// <summary>
        /// Reused for every row as it is built, so after a build only the last row's cells are
        /// still referenced here.
        /// </summary>
        private TextView temptxt, temptxt1, temptxt2, temptxt3;
        private TableLayout ItemHistoryHeader;
        private string userid, cse_userid, userprofile, usertype, contractid, city;
        private SQLiteDatabase sqlDB;

        /// <summary>
        /// App-private files directory; the logout handler opens userinfo.db in it.
        /// </summary>
        private readonly string path = Application.Context.FilesDir.Path;

        private readonly OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        private Button tonerbtn;



        /// <summary>
        /// The extras are read before base.OnCreate because none of them depends on the layout.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            {
                // When the extra is absent, this message text becomes taskno and is what
                // getHistoryAsync and the back navigation send.
                taskno = Intent.GetStringExtra("tskno") ?? "Error occured while retrieving task number";
                mobno = Intent.GetStringExtra("mobno") ?? "";
                userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                cse_userid = Intent.GetStringExtra("cse_userid") ?? "";
                userprofile = Intent.GetStringExtra("userprofile") ?? "";
                category = Intent.GetStringExtra("category") ?? "";
                usertype = Intent.GetStringExtra("usertype") ?? " ";
                contractid = Intent.GetStringExtra("contractid") ?? " ";
                city = Intent.GetStringExtra("city") ?? " ";
            }

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HistoryLayout);
            {
                supportbtn = FindViewById<Button>(Resource.Id.supportbtn);
                var layouthome = FindViewById<LinearLayout>(Resource.Id.Flyoutcontent_Profile_layouthome);
                var layoutlogout = FindViewById<LinearLayout>(Resource.Id.Flyoutcontent_Profile_layoutlogout);
                var layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.Flyoutcontent_Profile_password);
                ItemHistoryHeader = FindViewById<TableLayout>(Resource.Id.itemhistoryheader);

                // Flyout container; its AnimatedOpened state gates the three menu items below.
                var menu = FindViewById<FlyOutMenu.FlyOutContainer>(Resource.Id.History_flyout_container);
                {
                    var profile = FindViewById(Resource.Id.History_Profile_img);
                    // Tapping the profile image toggles the flyout open or closed with animation.
                    profile.Click += (sender, e) =>
                    {
                        menu.AnimatedOpened = !menu.AnimatedOpened;
                    };

                        layouthome.Click += (sender, e) =>
                        {
                            // Taps on this item do nothing while the menu is closed.
                            if (menu.AnimatedOpened)
                            {

                                // userid is re-read from the intent with the same default as the
                                // field, and this local hides the field.
                                var userid = Intent.GetStringExtra("userid") ??
                                             "Error occured while retrieving user id";

                                overlay.Dismiss();
                                var intent1 = new Intent(this, typeof(HomePage));
                                intent1.PutExtra("userid", userid);
                                intent1.PutExtra("mobno", mobno);
                                intent1.PutExtra("userprofile", userprofile);
                                intent1.PutExtra("usertype", usertype);
                                intent1.PutExtra("contractid", contractid);
                                intent1.PutExtra("city", city);
                                StartActivity(intent1);
                            }
                        };
                        layoutlogout.Click += (sender, e) =>
                        {
                            if (menu.AnimatedOpened)
                            {
                                var filename = System.IO.Path.Combine(path, "userinfo.db");
                                // Opens the database file, creating it first if it does not exist.
                                sqlDB = SQLiteDatabase.OpenOrCreateDatabase(filename, null);

                                var loggedin = new ContentValues();
                                loggedin.Put("loggedIn", 0);

                                var whereClause = "id=0";

                                // Sets loggedIn to 0 only on the Userdetails row with id 0; if no
                                // such row exists, the update changes nothing.
                                sqlDB.Update("Userdetails", loggedin, whereClause, null);
                                sqlDB.Close();


                                StartActivity(typeof(LoginPage));
                                // Finish closes this screen after LoginPage has been started.
                                Finish();
                            }
                        };
                        layoutchangepassword.Click += (sender, e) =>
                        {
                            if (menu.AnimatedOpened)
                            {
                                // Same re-read of userid as in the home item.
                                var userid = Intent.GetStringExtra("userid") ??
                                             "Error occured while retrieving user id";

                                overlay.Dismiss();
                                var intent1 = new Intent(this, typeof(ChangePassword));
                                intent1.PutExtra("userid", userid);
                                intent1.PutExtra("mobno", mobno);
                                intent1.PutExtra("userprofile", userprofile);
                                intent1.PutExtra("usertype", usertype);
                                intent1.PutExtra("contractid", contractid);
                                intent1.PutExtra("city", city);
                                StartActivity(intent1);
                            }
                        };
                }


                supportbtn.Click += (sender, e) =>
                {
                    // Kept in a field and sent with taskno to select the history category.
                    type = "Support";
                    try
                    {
                        overlay.Show(this, "Please Wait", -1, MaskType.Black, null, null, true, null);
                        // The request starts before the handler is attached; the handler detaches
                        // itself once it runs.
                        srv.getHistoryAsync(taskno, type);
                        srv.getHistoryCompleted += SrvOnGetHistoryCompleted;
                    }
                    catch (Exception)
                    {
                        overlay.Dismiss();
                        var mesg = "Unable to connect to database. Please try again Later. ";
                        overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
                    }
                };
            }
        }

        private void SrvOnGetHistoryCompleted(object sender, OracleLiveConnection.getHistoryCompletedEventArgs e)
        {
            // Detaching first means each subscription handles one response.
            srv.getHistoryCompleted -= SrvOnGetHistoryCompleted;
            try
            {
                var result = e.Result;
                // Reading Result throws when the call failed; that case and a response with no
                // tables both reach the catch.
                ds = result.hist;

                // An empty first table shows "No History Found" and leaves any existing table
                // content in place.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    count = ds.Tables[0].Rows.Count;

                    var table = (TableLayout) FindViewById(Resource.Id.tableitemhistory);
                    // Rows from an earlier response are cleared before the new ones are added.
                    table.RemoveAllViews();

                    // Width 0 with weight 1 splits each row evenly among its four cells; all cells
                    // share this one instance.
                    var layoutParams = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f);


                    // The first pass copies each record's four columns into text views; the second
                    // pass copies those texts into fresh views placed in the table.
                    var itemdesc = new TextView[count];
                    var quantity = new TextView[count];
                    var orderstatus = new TextView[count];
                    var shipmentdate = new TextView[count];

                    for (var i = 0; i < count; i++)
                    {
                        itemdesc[i] = new TextView(this);
                        quantity[i] = new TextView(this);
                        orderstatus[i] = new TextView(this);
                        shipmentdate[i] = new TextView(this);

                        // The column names must exist in the returned table, or the lookup throws
                        // into the catch; a DBNull value becomes an empty string through ToString.
                        itemdesc[i].Text = ds.Tables[0].Rows[i]["ITEM_DESC"].ToString();
                        quantity[i].Text = ds.Tables[0].Rows[i]["REQUIRED_QUANTITY"].ToString();
                        orderstatus[i].Text = ds.Tables[0].Rows[i]["PART_ORDER_STATUS"].ToString();
                        shipmentdate[i].Text = ds.Tables[0].Rows[i]["ACTUAL_SHIPMENT_DATE"].ToString();
                    }

                    for (var i = 0; i < count; i++)
                    {
                        tableRow = new TableRow(this);

                        temptxt = new TextView(this);
                        temptxt1 = new TextView(this);
                        temptxt2 = new TextView(this);
                        temptxt3 = new TextView(this);


                        temptxt.Text = itemdesc[i].Text;
                        temptxt1.Text = quantity[i].Text;
                        temptxt2.Text = orderstatus[i].Text;
                        temptxt3.Text = shipmentdate[i].Text;


                        temptxt.LayoutParameters = layoutParams;
                        temptxt1.LayoutParameters = layoutParams;
                        temptxt2.LayoutParameters = layoutParams;
                        temptxt3.LayoutParameters = layoutParams;

                        tableRow.AddView(temptxt);
                        tableRow.AddView(temptxt1);
                        tableRow.AddView(temptxt2);
                        tableRow.AddView(temptxt3);

                        // A separator 2 pixels high and as wide as its parent, added after each
                        // row.
                        var line = new View(this);
                        line.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
                        line.SetBackgroundColor(Android.Graphics.Color.DarkBlue);

                        // Example: 3 records give count 3, and the table ends with 6 children,
                        // alternating row and line.
                        table.AddView(tableRow);
                        table.AddView(line);
                      // Once rows are present, the header is shown and the spinner is dismissed.
                      ItemHistoryHeader.Visibility = ViewStates.Visible;
                        overlay.Dismiss();
                    }
                }
                else
                {
                    overlay.Dismiss();
                    var mesg = "No History Found";
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }


        public override void OnBackPressed()
        {

            // userid is re-read from the intent, with the same default, rather than taken from the
            // field.
            var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

            overlay.Dismiss();
            // Back reopens TaskDetails and passes the task number and every identity extra,
            // cse_userid included.
            var intent = new Intent(this, typeof(TaskDetails));
            intent.PutExtra("userid", userid);
            intent.PutExtra("tskno", taskno);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("cse_userid", cse_userid);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
    }
}
