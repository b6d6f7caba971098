/*
 * Lets the user pick a date range and fetch call log status rows from a web service, shown as a
 * four-column table. OnCreate reads the session extras from the launching intent, sets both date
 * fields to today, and wires up the fly-out menu and the two date-picker dialogs. Submit shows a
 * busy overlay and starts the async request. The completion handler rebuilds the table from the
 * first table of the returned DataSet. The session extras are passed on unchanged to HomePage and
 * ChangePassword. Logout clears a flag in a local SQLite database and returns to LoginPage.
 */
using System;
using System.Data;
using System.IO;
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using SydeRio.OracleLiveConnection;
using Exception = System.Exception;

namespace SydeRio
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "Call Log Status", Icon = "@drawable/Icon", Theme = "@style/MyTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true)]

    public class CallLogStatus : Activity
    {
        /// <summary>
        /// Holds the latest service response; the completion handler replaces it.
        /// </summary>
        DataSet ds = new DataSet();
        String city, contractid;
        /// <summary>
        /// DATE_DIALOG_ID and DATE_DIALOG_ID_FROM are both 0, so either one selects the from-date
        /// picker; 1 selects the to-date picker.
        /// </summary>
        const int DATE_DIALOG_ID = 0;
        const int DATE_DIALOG_ID_FROM = 0;
        const int DATE_DIALOG_ID_TO = 1;
        String category = "";
        public int count;
        /// <summary>
        /// Shared by both pickers: it seeds whichever dialog is created and holds the last date
        /// picked in either.
        /// </summary>
        DateTime date;
        DateTime time;
        public AndHUD overlay = new AndHUD();
        public string fromdate;
        EditText fromedt;
        string mobno;
        /// <summary>
        /// The app's private files directory, where the logout handler opens userinfo.db.
        /// </summary>
        readonly string path = Application.Context.FilesDir.Path;
        readonly Service1 srv = new Service1();
        Button submitbtn;
        TableLayout resulttable;
        TableRow tableRow;
        TextView temptxt, temptxt1, temptxt2, temptxt3;
        public string todate;
        EditText toedt;
        SQLiteDatabase sqlDB;
        string userid, userprofile, usertype;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CallLogStatus);


            // Missing extras get fallback text instead of null, so the later PutExtra calls and
            // the service call never receive null.
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";

            mobno = Intent.GetStringExtra("mobno") ?? " ";

            category = Intent.GetStringExtra("category") ?? " ";

            usertype = Intent.GetStringExtra("usertype") ?? " ";

            contractid = Intent.GetStringExtra("contractid") ?? " ";

            city = Intent.GetStringExtra("city") ?? " ";



            fromedt = FindViewById<EditText>(Resource.Id.fromtxt);
            toedt = FindViewById<EditText>(Resource.Id.totxt);
            // Both fields show the day, abbreviated month name and four-digit year; this text is
            // sent to the service exactly as shown.
            fromedt.Text = DateTime.Now.ToString("dd-MMM-yyyy");
            toedt.Text = DateTime.Now.ToString("dd-MMM-yyyy");

            submitbtn = FindViewById<Button>(Resource.Id.submitbtn);
            resulttable = FindViewById<TableLayout>(Resource.Id.resulttable);

            LinearLayout layouthome = (LinearLayout)FindViewById(Resource.Id.layouthome);
            LinearLayout layoutlogout = (LinearLayout)FindViewById(Resource.Id.layoutlogout);
            LinearLayout layoutchangepassword = (LinearLayout)FindViewById(Resource.Id.layoutchangepassword);

            var menu = FindViewById<FlyOutMenu.FlyOutContainer>(Resource.Id.flyOutContainer);

            var toggleButton = FindViewById(Resource.Id.rectangle);
            // The toggle flips the menu between open and closed.
            toggleButton.Click += delegate
            {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

            layouthome.Click += delegate
            {
                // Menu entries act only while the menu is open, so a tap on them while it is
                // hidden does nothing.
                if (menu.AnimatedOpened)
                {
                    var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                    overlay.Dismiss(null);
                    var intent = new Intent(this, typeof(HomePage));
                    intent.PutExtra("userid", userid);
                    intent.PutExtra("mobno", mobno);
                    intent.PutExtra("userprofile", userprofile);
                    intent.PutExtra("category", category);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);
                }
            };

            layoutlogout.Click += delegate
            {
                if (menu.AnimatedOpened)
                {
                    // Opens or creates userinfo.db, sets loggedIn to 0 on the Userdetails row with
                    // id 0, and closes the database before leaving.
                    String dbPath = Path.Combine(path, "userinfo.db");
                    sqlDB = SQLiteDatabase.OpenOrCreateDatabase(dbPath, null);
                    ContentValues values = new ContentValues();
                    values.Put("loggedIn", 0);
                    string where = "id" + "=" + 0;
                    sqlDB.Update("Userdetails", values, where, null);
                    sqlDB.Close();
                    StartActivity(typeof(LoginPage));
                    // Finish runs after LoginPage starts, so this activity does not stay behind
                    // it.
                    Finish();
                }
            };
            layoutchangepassword.Click += delegate
            {

                if (menu.AnimatedOpened)
                {
                    var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                    overlay.Dismiss(null);
                    var intent = new Intent(this, typeof(ChangePassword));
                    intent.PutExtra("userid", userid);
                    intent.PutExtra("mobno", mobno);
                    intent.PutExtra("userprofile", userprofile);
                    intent.PutExtra("category", category);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);
                }
            };

            fromedt.Click += delegate
            {
                // ShowDialog calls OnCreateDialog only the first time for each id and reuses that
                // dialog afterwards, so the date it was seeded with stays the same.
                ShowDialog(DATE_DIALOG_ID);
            };

            date = DateTime.Today;

            toedt.Click += delegate
            {
                ShowDialog(DATE_DIALOG_ID_TO);
            };
            date = DateTime.Today;


            submitbtn.Click += Submitbtn_Click;
        }

        private void Submitbtn_Click(object sender, EventArgs e)
        {
            // Clears the previous results before the new request is sent.
            ds.Clear();
            overlay.Show(this, "Please Wait...", -1, MaskType.Black, null, null, true, null);
            // The service receives the user id and the raw text of both date fields.
            srv.getcalllogstatusAsync("" + userid, fromedt.Text, toedt.Text);
            // The handler is attached for each submit and detaches itself once the response
            // arrives.
            srv.getcalllogstatusCompleted += Srv_GetcalllogstatusCompleted;
        }

        private void Srv_GetcalllogstatusCompleted(object sender, getcalllogstatusCompletedEventArgs e)
        {
            // The handler is removed first, whatever the response, and added again on the next
            // submit.
            srv.getcalllogstatusCompleted -= Srv_GetcalllogstatusCompleted;
            resulttable.RemoveAllViews();
            try
            {
                // Reading e.Result throws when the call failed or was cancelled; that lands in the
                // catch below, which shows the connection toast.
                var calllogstatusresponse = e.Result;
                ds.Clear();
                // The response DataSet replaces ds; only Tables[0] is read, and if it is missing
                // the exception is caught below.
                ds = calllogstatusresponse.res;

                if (ds.Tables[0].Rows.Count > 0)
                {
                    count = ds.Tables[0].Rows.Count;
                    // A width of 0 with weight 1 makes the four cells share the row width equally;
                    // all cells reuse this one params object.
                    TableRow.LayoutParams lp = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f);

                    TextView[] serialnumberarray = new TextView[count];
                    TextView[] tasknumberarray = new TextView[count];
                    TextView[] tasktypearray = new TextView[count];
                    TextView[] statusarray = new TextView[count];

                    // First pass copies the four named columns of row i into index i of each
                    // array; a missing column throws and is caught below.
                    for (int i = 0; i < count; i++)
                    {
                        serialnumberarray[i] = new TextView(this);
                        tasknumberarray[i] = new TextView(this);
                        statusarray[i] = new TextView(this);
                        tasktypearray[i] = new TextView(this);

                        serialnumberarray[i].Text = ds.Tables[0].Rows[i]["SERIAL_NUMBER"].ToString();
                        tasknumberarray[i].Text = ds.Tables[0].Rows[i]["TASK_NUMBER"].ToString();
                        tasktypearray[i].Text = ds.Tables[0].Rows[i]["TASK_TYPE"].ToString();
                        statusarray[i].Text = ds.Tables[0].Rows[i]["TASK_STATUS"].ToString();
                    }
                    // Second pass builds one TableRow per data row, with cells in the order serial
                    // number, task number, task type, status.
                    for (int i = 0; i < count; i++)
                    {

                        tableRow = new TableRow(this);

                        temptxt = new TextView(this);
                        temptxt1 = new TextView(this);
                        temptxt2 = new TextView(this);
                        temptxt3 = new TextView(this);

                        // The cell and row ids are the row index, so the first row gets id 0.
                        temptxt.Id = i;
                        tableRow.Id = i;

                        temptxt.Text = serialnumberarray[i].Text;
                        serialnumberarray[i].Text = "";
                        temptxt.TextSize = 21;
                        temptxt.Gravity = GravityFlags.CenterHorizontal;
                        temptxt1.Text = tasknumberarray[i].Text;
                        temptxt1.TextSize = 21;
                        temptxt1.Gravity = GravityFlags.CenterHorizontal;
                        temptxt2.Text = tasktypearray[i].Text;
                        temptxt2.TextSize = 21;
                        temptxt2.Gravity = GravityFlags.CenterHorizontal;
                        temptxt3.Text = statusarray[i].Text;
                        temptxt3.TextSize = 21;
                        temptxt3.Gravity = GravityFlags.CenterHorizontal;


                        temptxt.LayoutParameters = lp;
                        temptxt1.LayoutParameters = lp;
                        temptxt2.LayoutParameters = lp;
                        temptxt3.LayoutParameters = lp;


                        tableRow.AddView(temptxt);
                        tableRow.AddView(temptxt1);
                        tableRow.AddView(temptxt2);
                        tableRow.AddView(temptxt3);

                        // After each row a 2-pixel dark blue separator is added, so 3 data rows
                        // give the table 6 children.
                        tableRow.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

                        View seperator = new View(this);
                        seperator.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2);
                        seperator.SetBackgroundColor(Android.Graphics.Color.DarkBlue);
                        resulttable.AddView(tableRow);
                        resulttable.AddView(seperator);

                        overlay.Dismiss(null);

                    }
                }
                else
                {
                    // An empty first table leaves the table cleared and only shows this toast.
                    overlay.ShowToast(this, "No new data available", MaskType.Clear, TimeSpan.FromSeconds(3));
                }

            }
            catch (Exception)
            {
                // Any exception from reading the response or building the table ends here.
                overlay.ShowToast(this, "Unable to connect to database.", MaskType.Clear,
                TimeSpan.FromSeconds(3));
            }


        }

        /// <summary>
        /// UpdateDisplay writes the shared date to the from field and UpdateDisplay1 writes it to
        /// the to field.
        /// </summary>
        void UpdateDisplay()
        {
            fromedt.Text = date.ToString("dd-MMM-yyyy");
        }
        void UpdateDisplay1()
        {
            toedt.Text = date.ToString("dd-MMM-yyyy");
        }

        void ONDATESET_FROM(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // Stores the chosen date in the shared field before it is shown.
            date = e.Date;
            UpdateDisplay();
        }

        void ONDATESET_TO(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            date = e.Date;
            UpdateDisplay1();
        }

        protected override Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
                //FROM
                case DATE_DIALOG_ID:
                    // DatePickerDialog counts months from zero, so March (Month 3) is passed as 2.
                    return new DatePickerDialog(this, ONDATESET_FROM, date.Year, date.Month - 1, date.Day);
                //TO
                case DATE_DIALOG_ID_TO:
                    return new DatePickerDialog(this, ONDATESET_TO, date.Year, date.Month - 1, date.Day);
            }


            // Any other dialog id gets no dialog.
            return null;
        }

        /// <summary>
        /// Back opens a new HomePage with the session extras and does not call the base method.
        /// </summary>
        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(HomePage));
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userid", userid);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("category", category);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);

            StartActivity(intent);
        }


    }
}
