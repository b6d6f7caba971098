/*
 * Shows a call report screen: it asks the Service1 web service for call statistics, fills a
 * spinner with one CATEGORY entry per returned row, and shows the six counts of the chosen row.
 * OnCreate starts the asynchronous request and shows a loading overlay. Srv_opencallmisCompleted
 * stores the returned DataSet in opencalldtls, builds the spinner and only then attaches
 * Selcat_spinner_ItemSelected, which reads the same table by spinner position. A fly-out menu
 * offers home, change password and logout, and the back button returns to HomePage; each of these
 * forwards the extras this screen received.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using FlyOutMenu;
using System;
using System.Collections.Generic;
using System.IO;
using Intent = Android.Content.Intent;
using SydeRio.OracleLiveConnection;
using System.Data;
using AndroidHUD;
using Android.Content.PM;
using Android.Database.Sqlite;

namespace SydeRio 
{
    //***********************************************************************************************************************
    //Screen Name      :Call MIS
    //Purpose          :It is used for displaying open,in 1day,in 2days,more than 2 days calls report
    //***********************************************************************************************************************


    //Declaration
    [Activity(Label = "Call MIS", Icon = "@drawable/Icon", Theme = "@style/MyTheme",NoHistory =true,ScreenOrientation = ScreenOrientation.Portrait)]
    public class CallMIS : Activity
    {
        #region GLOBAL VARIABLES
        string category, contractid, city;
        public int count;
        string cse_userid, mobno, optstatus;
        /// <summary>
        /// Filled by the completion handler and read again by the spinner handler, so both index
        /// the same table 0.
        /// </summary>
        DataSet opencalldtls;
        DataSet ds = new DataSet();
        /// <summary>
        /// Loading indicator shown while the request runs; it is dismissed on completion, on
        /// failure and before leaving for another screen.
        /// </summary>
        public AndHUD overlay = new AndHUD();
        string[] spinneroptions;
        /// <summary>
        /// The app's internal files directory, where the logout handler finds userinfo.db.
        /// </summary>
        readonly string path = Android.App.Application.Context.FilesDir.Path;
        SQLiteDatabase sqlDB;
        private TableRow tableRow;
        Spinner selcat_spinner;
        TextView opencallsvw;
        TextView cfcallvw;
        TextView in1dayvw;
        TextView in2daysvw;
        TextView more2daysvw;
        TextView totcallsvw;
        public string userid;
        string userprofile;
        string usertype;
        /// <summary>
        /// Web service proxy; a single instance is used so the handler attached in OnCreate and
        /// removed in Selcat_spinner_ItemSelected refer to the same event.
        /// </summary>
        readonly Service1 srv = new Service1();
        #endregion

        //Declaration of OnCreateMethod - Called when activity being started for first time
        protected override void OnCreate(Bundle savedInstanceState)
        {
            //Methods
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.callmis);
            selcat_spinner = FindViewById<Spinner>(Resource.Id.Selcat);//for referring respective label and btn from xamarin designer screen 
            opencallsvw = FindViewById<TextView>(Resource.Id.opencallsvw);
            cfcallvw = FindViewById<TextView>(Resource.Id.cfcallvw);
            in1dayvw = FindViewById<TextView>(Resource.Id.in1dayvw);
            in2daysvw = FindViewById<TextView>(Resource.Id.in2daysvw);
            more2daysvw = FindViewById<TextView>(Resource.Id.more2daysvw);
            totcallsvw = FindViewById<TextView>(Resource.Id.totcallsvw);

            //GETVALUE
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            // Missing extras fall back to a single space so the values forwarded to later screens
            // are never null.
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            // Get our UI controls from the loaded layout
            LinearLayout layouthome = FindViewById<LinearLayout>(Resource.Id.layouthome);
            LinearLayout layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutlogout);
            LinearLayout layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutchangepassword);
            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer);
            // Toggles the fly-out panel; the menu item handlers below only act while the panel is
            // open, so taps on hidden items are ignored.
            FindViewById(Resource.Id.menuButton).Click += delegate
            {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };
            layouthome.Click += delegate
            {
                if (menu.AnimatedOpened == true)
                {
                    // The user id is read again from the incoming intent rather than from the
                    // field, with the same fallback text.
                    var cuserid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                    overlay.Dismiss();
                    Intent intent = new Intent(this, typeof(HomePage));
                    intent.PutExtra("userid", cuserid);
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
                if (menu.AnimatedOpened == true)
                {
                    // Logout clears the stored login flag so the next launch does not treat the
                    // user as logged in, then opens LoginPage and closes this screen.
                    string dpath = System.IO.Path.Combine(path, "userinfo.db");
                    sqlDB = SQLiteDatabase.OpenOrCreateDatabase(dpath, null);//Open database or create if doesn't exist
                    ContentValues values = new ContentValues();
                    values.Put("loggedIn", 0);
                    string whereClause = "id=0";
                    // Only the row whose id is 0 is changed; if no such row exists, nothing is
                    // updated.
                    sqlDB.Update("Userdetails", values, whereClause, null);//to update the row
                    sqlDB.Close();
                    StartActivity(typeof(LoginPage));
                    Finish();
                }
            };
            layoutchangepassword.Click += delegate
            {
                if (menu.AnimatedOpened == true)
                {
                    var cuserid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                    overlay.Dismiss();
                    Intent intent = new Intent(this, typeof(ChangePassword));
                    intent.PutExtra("userid", cuserid);
                    intent.PutExtra("mobno", mobno);
                    intent.PutExtra("userprofile", userprofile);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);
                }
            };

            //Declaration of List
            List<string> categorySummaryList = new List<string>();
            categorySummaryList.Add("--Select Profile--");
            categorySummaryList.Add("ASP");
            categorySummaryList.Add("FSE");
            categorySummaryList.Add("RE");
            categorySummaryList.Add("RC");
            categorySummaryList.Add("TCE");
            // Starts the request without waiting; the results reach the screen only through
            // Srv_opencallmisCompleted, which the next line attaches.
            srv.opencallmisAsync(userid);
            srv.opencallmisCompleted += Srv_opencallmisCompleted;
            overlay.Show(this, "Loading Category");
        }
        private void Srv_opencallmisCompleted(object sender, opencallmisCompletedEventArgs e)
        {
            try
            {
                overlay.Dismiss();
                OpenCalls opencalldetails = e.Result;
                opencalldtls = opencalldetails.calldetails;
                optstatus = opencalldetails.status;
                // One spinner entry is made per row, in row order, so spinner position i always
                // matches row i of table 0. For example, three rows give three entries, and
                // choosing the third shows the values of row 2.
                count = opencalldtls.Tables[0].Rows.Count;
                spinneroptions = new string[count];
                for (int j = 0; j < count; j++)
                {
                    spinneroptions[j] = opencalldtls.Tables[0].Rows[j]["CATEGORY"].ToString();
                }
                List<string> categoryList = new List<string>();
                foreach (var element in spinneroptions)
                {
                    categoryList.Add(element);
                }
                ArrayAdapter catergoryarray = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, categoryList);
                selcat_spinner.Adapter = catergoryarray;
                // Before the user picks anything, the counts of the first row are shown. With zero
                // rows this index throws, and the catch below shows the error toast.
                opencallsvw.Text = opencalldtls.Tables[0].Rows[0]["OPEN_CALLS"].ToString();
                cfcallvw.Text = opencalldtls.Tables[0].Rows[0]["CF_CALLS"].ToString();
                in1dayvw.Text = opencalldtls.Tables[0].Rows[0]["CALLS_CLOSED_IN_1DAY"].ToString();
                in2daysvw.Text = opencalldtls.Tables[0].Rows[0]["CALLS_CLOSED_IN_2DAY"].ToString();
                more2daysvw.Text = opencalldtls.Tables[0].Rows[0]["CALLS_CLOSED_MORETHAN_2DAY"].ToString();
                totcallsvw.Text = opencalldtls.Tables[0].Rows[0]["TOTAL_CALLS"].ToString();
                // The selection handler is attached only after opencalldtls is set, so it never
                // reads an empty DataSet.
                selcat_spinner.ItemSelected += Selcat_spinner_ItemSelected;
            }
            catch (Exception)
            {
                overlay.Dismiss();
                string Message = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, Message, MaskType.Clear, TimeSpan.FromSeconds(6));
            }
        }

        // Called when back button is pressed
        public override void OnBackPressed()
        {
            //Declaration
            overlay.Dismiss();
            // Instead of the default back behaviour, this opens HomePage with the same extras this
            // screen was started with.
            var cuserid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            Intent intent = new Intent(this, typeof(HomePage));
            intent.PutExtra("userid", cuserid);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
        private void Selcat_spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            //Declarations
            int i = e.Position;
            opencallsvw.Text = opencalldtls.Tables[0].Rows[i]["OPEN_CALLS"].ToString();
            cfcallvw.Text = opencalldtls.Tables[0].Rows[i]["CF_CALLS"].ToString();
            in1dayvw.Text = opencalldtls.Tables[0].Rows[i]["CALLS_CLOSED_IN_1DAY"].ToString();
            in2daysvw.Text = opencalldtls.Tables[0].Rows[i]["CALLS_CLOSED_IN_2DAY"].ToString();
            more2daysvw.Text = opencalldtls.Tables[0].Rows[i]["CALLS_CLOSED_MORETHAN_2DAY"].ToString();
            totcallsvw.Text = opencalldtls.Tables[0].Rows[i]["TOTAL_CALLS"].ToString();
            // After the first selection, later completions of the service call no longer update
            // this screen.
            srv.opencallmisCompleted -= Srv_opencallmisCompleted;
        }
    }
}
