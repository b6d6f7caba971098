/*
 * Signs the user in and prepares the local spare-parts list before opening HomePage. Login_Click
 * starts LoginAsync behind a blocking overlay. Srv_LoginCompleted keeps the returned user and, on
 * Success, starts getsparesAsync. Srv_getsparesCompleted rewrites the Spares table in userinfo.db
 * and opens HomePage with the user's own values plus the carried usertype, contract id and city.
 * The overlay stays up across both service calls and is dismissed on every ending path: success,
 * refusal or exception.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database.Sqlite;
using Android.OS;
using Android.Widget;
using AndroidHUD;
using System;
using System.Data;
using System.IO;

namespace SydeRio
{
    [Activity(Label = "Login", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginPage : Activity
    {
        public AndHUD overlay = new AndHUD();
        private readonly string path = Application.Context.FilesDir.Path;
        private readonly OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        /// <summary>
        /// Holds the login reply between the two callbacks, because HomePage's extras are read from
        /// it only after the spares arrive.
        /// </summary>
        private OracleLiveConnection.LoginDetails user;
        private EditText username;
        private EditText password;
        private string usertype;
        private string contractid;
        private string city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LoginPage);

            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            username = FindViewById<EditText>(Resource.Id.username);
            password = FindViewById<EditText>(Resource.Id.password);
            FindViewById<Button>(Resource.Id.loginbtn).Click += Login_Click;
            FindViewById<TextView>(Resource.Id.forgotpass).Click += Forgotpass_Click;

            // When the opener passed changestat set to success, a confirmation toast is shown on
            // arrival.
            if (Intent.GetStringExtra("changestat") == "success")
            {
                var mesg = "Password changed successfully. Please login with your new password";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(4), true);
            }
        }

        private void Login_Click(object sender, EventArgs e)
        {
            // Only exactly empty fields are refused; whitespace is passed on to the server.
            if (username.Text == "" || password.Text == "")
            {
                var mesg = "Please enter the username and password";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
            else
            {
                overlay.Show(this, "Please Wait", -1, MaskType.Black, null, null, true, null);
                srv.LoginAsync(username.Text, password.Text);
                // The handler removes this subscription when it runs, so repeated attempts do not
                // stack handlers.
                srv.LoginCompleted += Srv_LoginCompleted;
            }
        }

        private void Srv_LoginCompleted(object sender, OracleLiveConnection.LoginCompletedEventArgs e)
        {
            srv.LoginCompleted -= Srv_LoginCompleted;
            try
            {
                user = e.Result;
                // Any status other than exactly Success is shown to the user as the server wrote
                // it, and no spares are fetched.
                if (user.status == "Success")
                {
                    srv.getsparesAsync();
                    // The overlay is left showing here; the spares handler dismisses it.
                    srv.getsparesCompleted += Srv_getsparesCompleted;
                }
                else
                {
                    overlay.Dismiss();
                    overlay.ShowToast(this, user.status, MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }

        // The spare-parts list is kept in userinfo.db, where RaisePart reads it for its suggestions.
        private void Srv_getsparesCompleted(object sender, OracleLiveConnection.getsparesCompletedEventArgs e)
        {
            srv.getsparesCompleted -= Srv_getsparesCompleted;
            try
            {
                // Only the first table of the returned data set is read, and each of its rows must
                // have a DESC column.
                var spares = e.Result.spares.Tables[0];
                var sqlDB = SQLiteDatabase.OpenOrCreateDatabase(Path.Combine(path, "userinfo.db"), null);
                sqlDB.ExecSQL("CREATE TABLE IF NOT EXISTS Spares (DESC TEXT)");
                // Clearing first makes each login replace the list rather than add to it: if three
                // rows come back, the table ends with exactly those three.
                sqlDB.ExecSQL("DELETE FROM Spares");
                foreach (DataRow row in spares.Rows)
                {
                    var values = new ContentValues();
                    values.Put("DESC", row["DESC"].ToString());
                    sqlDB.Insert("Spares", null, values);
                }
                sqlDB.Close();

                overlay.Dismiss();
                var intent = new Intent(this, typeof(HomePage));
                // userid, mobno, userprofile and category come from the login reply, while
                // usertype, contract id and city are the values this screen received.
                intent.PutExtra("userid", user.userid);
                intent.PutExtra("mobno", user.mobno);
                intent.PutExtra("userprofile", user.userprofile);
                intent.PutExtra("category", user.category);
                intent.PutExtra("usertype", usertype);
                intent.PutExtra("contractid", contractid);
                intent.PutExtra("city", city);
                StartActivity(intent);
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }

        private void Forgotpass_Click(object sender, EventArgs e)
        {
            // Forgot-password gets only the three carried values, because no user is signed in
            // yet.
            var intent = new Intent(this, typeof(ForgotPass));
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
    }
}
