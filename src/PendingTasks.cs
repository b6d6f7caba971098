/*
 * Shows the user's pending service tasks as a table of task numbers and customer names, loaded
 * from the OracleLiveConnection web service. OnCreate copies the session values from the launching
 * Intent into fields, wires the fly-out menu, then calls callserv, which starts the asynchronous
 * getPendingTasks request. Srv_getPendingTasksCompleted receives the DataSet and adds one table
 * row per returned task. Tapping a task number opens TaskDetails. Back, home, change-password and
 * logout each start another screen, and all but logout forward the session extras so the next
 * screen can rebuild its state.
 */
using Android.App;
using Android.Database.Sqlite;
using Android.OS;
using Android.Widget;
using System;
using Android.Content;
using System.IO;
using Android.Content.PM;
using FlyOutMenu;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using System.Data;
using SydeRio.OracleLiveConnection;


namespace SydeRio
{
    /// <summary>
    /// NoHistory keeps this screen out of the back stack once the user leaves it, so every way out
    /// below starts its destination explicitly and passes the session extras along.
    /// </summary>
    [Activity(Label = "Pending Tasks", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class PendingTasks : Activity
    {
        /// <summary>
        /// Set to the number of task rows in the service reply; it sizes the per-task arrays in the
        /// completion handler.
        /// </summary>
        public int count;

        /// <summary>
        /// App-private files directory that holds userinfo.db, which logout opens.
        /// </summary>
        static readonly string path = Android.App.Application.Context.FilesDir.Path;
        public AndroidHUD.AndHUD overlay = new AndroidHUD.AndHUD();

        DataSet ds = new DataSet();
        /// <summary>
        /// One service proxy for the activity; callserv attaches the completion handler and the
        /// handler detaches itself after a reply is handled.
        /// </summary>
        Service1 srv = new Service1();
        TableRow tableRow;
        EditText temptxt;
        string mobno;
        EditText temptxt1;
        SQLiteDatabase sqlDB;
        string usertype, contractid, city;
        public string userid;
        string category, cse_userid, userprofile;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Missing extras fall back to defaults. The userid fallback is not numeric, so if it
            // is used, Convert.ToInt32 in callserv throws and the catch in OnCreate shows the
            // connection toast.
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            userprofile = Intent.GetStringExtra("userprofile") ?? "";
            cse_userid = Intent.GetStringExtra("cse_userid") ?? "";
            category = Intent.GetStringExtra("category") ?? "";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";
            SetContentView(Resource.Layout.PendingTasks);
            mobno = Intent.GetStringExtra("mobno") ?? " ";

            LinearLayout layouthome, layoutlogout, layoutchangepassword;
            layouthome = FindViewById<LinearLayout>(Resource.Id.layouthome);
            layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutlogout);
            layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutchangepassword);

            var menu = FindViewById<FlyOutContainer>(Resource.Id.menu);
            // The profile click opens and closes the fly-out menu. The home, logout and
            // change-password handlers are attached once, and each acts only while the menu is open.
            FindViewById<View>(Resource.Id.imgProfile).Click += delegate { menu.AnimatedOpened = !menu.AnimatedOpened; };
                layouthome.Click += delegate
                {
                    if (menu.AnimatedOpened)
                    {
                        var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                        overlay.Dismiss();

                        Intent intent = new Intent(this, typeof(HomePage));
                        intent.PutExtra("userid", userid);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("userprofile", userprofile);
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

                        // Logout clears loggedIn on the Userdetails row whose id is 0, closes the
                        // database, opens LoginPage and finishes this activity.
                        string pathToDatabase = System.IO.Path.Combine(path, "userinfo.db");
                        sqlDB = SQLiteDatabase.OpenOrCreateDatabase(pathToDatabase, null);

                        ContentValues newValues = new ContentValues();
                        newValues.Put("loggedIn", 0);
                        string sqlWhere = "id=" + 0;
                        sqlDB.Update("Userdetails", newValues, sqlWhere, null);
                        sqlDB.Close();

                        StartActivity(typeof(LoginPage));
                        Finish();
                    }
                };

                layoutchangepassword.Click += delegate
                {
                    if (menu.AnimatedOpened)
                    {
                        var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                        overlay.Dismiss();

                        Intent intent = new Intent(this, typeof(ChangePassword));
                        intent.PutExtra("userid", userid);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("usertype", usertype);
                        intent.PutExtra("contractid", contractid);
                        intent.PutExtra("userprofile", userprofile);
                        intent.PutExtra("city", city);
                        StartActivity(intent);
                    }
                };

            try
            {
                // Everything in this try, including callserv, reports failure the same way: the
                // loading overlay is removed and a six-second toast is shown.
                base.OnCreate(savedInstanceState);
                overlay.Show(this, "Loading Pending Tasks", progress: -1, maskType: AndroidHUD.MaskType.Black);
                callserv();
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var toast = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, toast, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }

        public void callserv()
        {
            // A user whose profile is CSE but whose category is something else asks for the tasks
            // of the passed cse_userid; every other user asks for their own userid. Both ids are
            // strings converted with Convert.ToInt32, which throws on non-numeric text.
            if (userprofile == "CSE" && category != "CSE")
            {
                int uid = Convert.ToInt32(cse_userid);
                srv.getPendingTasksAsync(uid, true);
                srv.getPendingTasksCompleted += Srv_getPendingTasksCompleted;
            }
            else
            {
                int uid = Convert.ToInt32(userid);
                srv.getPendingTasksAsync(uid, true);
                srv.getPendingTasksCompleted += Srv_getPendingTasksCompleted;
            }

        }

        private void Srv_getPendingTasksCompleted(object sender, getPendingTasksCompletedEventArgs e)
        {

            try
            {
                // The reply's ptask DataSet replaces ds and only its first table is read; a reply
                // with no tables throws into the catch below.
                SydeRio.OracleLiveConnection.PendingTasks returndataset = e.Result;
                ds = returndataset.ptask;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The first loop copies TASK_NUMBER and INCIDENT_CUSTOMER_NAME of each row
                    // into views at the same index, and the second loop builds the visible rows
                    // from them; for three returned rows both loops cover indexes 0 to 2.
                    this.count = ds.Tables[0].Rows.Count;
                    TableLayout table = (TableLayout)FindViewById(Resource.Id.Table);
                    // Width 0 with weight 1.0 makes the two cells in each row share its width
                    // equally.
                    TableRow.LayoutParams tableRowparams = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.0f);
                    EditText[] tasknumberarray = new EditText[count];
                    EditText[] customernamearray = new EditText[count];
                    TextView[] tasklabelarray = new TextView[count];
                    TextView[] customerlabelarray = new TextView[count];
                    for (int i = 0; i < count; i++)
                    {
                        tasknumberarray[i] = new EditText(this);
                        customernamearray[i] = new EditText(this);
                        tasklabelarray[i] = new TextView(this);
                        customerlabelarray[i] = new TextView(this);
                        tasknumberarray[i].Text = ds.Tables[0].Rows[i]["TASK_NUMBER"].ToString();
                        customernamearray[i].Text = ds.Tables[0].Rows[i]["INCIDENT_CUSTOMER_NAME"].ToString();
                        tasklabelarray[i].Text = "Task Number";
                        customerlabelarray[i].Text = "Customer Name";
                    }

                    for (int i = 0; i < count; i++)
                    {
                        tableRow = new TableRow(this);
                        temptxt = new EditText(this);
                        temptxt1 = new EditText(this);
                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromInputMethod(temptxt.WindowToken, 0);
                        Window.SetSoftInputMode(SoftInput.StateHidden);
                        // Both cells are made non-focusable with no cursor, so they act as
                        // read-only labels and a tap raises Click instead of opening the keyboard.
                        temptxt.Focusable = false;
                        temptxt.SetCursorVisible(false);
                        InputMethodManager imm1 = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm1.HideSoftInputFromInputMethod(temptxt1.WindowToken, 0);
                        Window.SetSoftInputMode(SoftInput.StateHidden);
                        temptxt1.Focusable = false;
                        temptxt1.SetCursorVisible(false);
                        TextView tasklabel = new TextView(this);
                        TextView customerlabel = new TextView(this);
                        // Each task-number cell takes its row index as its view id.
                        temptxt.Id = i;
                        temptxt.Text = tasknumberarray[i].Text;
                        tasklabel.Text = tasklabelarray[i].Text;

                        temptxt1.Text = customernamearray[i].Text;
                        customerlabel.Text = customerlabelarray[i].Text;


                        temptxt.LayoutParameters = tableRowparams;
                        temptxt1.LayoutParameters = tableRowparams;
                        tableRow.AddView(temptxt);
                        tableRow.AddView(temptxt1);
                        var line = new View(this)
                        {
                            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 2)
                        };
                        line.SetBackgroundColor(Android.Graphics.Color.DarkBlue);

                        table.AddView(tableRow);
                        // Only the task-number cell is clickable; EditText_Click sends its text as
                        // the task number to TaskDetails.
                        temptxt.Click += EditText_Click;
                        overlay.Dismiss();
                    }
                }

                else
                {
                    // An empty first table shows a four-second toast instead of rows.
                    overlay.Dismiss();
                    var toastprof = "No pending calls found";
                    overlay.ShowToast(this, toastprof, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
                // Detaching after a handled reply keeps a later subscription from running this
                // handler twice.
                srv.getPendingTasksCompleted -= Srv_getPendingTasksCompleted;
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var toast = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, toast, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }

        }

        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(HomePage));

            // Back goes to TotalPending for a CSE user viewing another category, the same case
            // that picks cse_userid in callserv, and to HomePage otherwise. Unlike the menu's home
            // link, it also forwards category.
            if (userprofile == "CSE" && category != "CSE")
            {
                intent = new Intent(this, typeof(TotalPending));

            }
            var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

            overlay.Dismiss();

            intent.PutExtra("userid", userid);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("category", category);
            intent.PutExtra("city", city);
            StartActivity(intent);

        }

        /// <summary>
        /// The sender is a task-number cell from the table, so its text is passed as tskno together
        /// with every session extra TaskDetails needs.
        /// </summary>
        void EditText_Click(object sender, EventArgs e)
        {
            EditText txt = (EditText)sender;
            var txt_text = txt.Text;
            var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

            var intent = new Intent(this, typeof(TaskDetails));

            intent.PutExtra("tskno", txt_text);
            intent.PutExtra("userid", userid);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("cse_userid", cse_userid);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("category", category);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);


        }



    }
}
