/*
 * Shows the main menu after login and records the signed-in user in the local userinfo.db.
 * OnCreate reads the session values from the intent, writes the session row and wires four
 * buttons. Each button opens its screen through Open, which forwards the same seven values so the
 * next screen sees the whole session.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database.Sqlite;
using Android.OS;
using Android.Widget;
using System;
using System.IO;

namespace SydeRio
{
    [Activity(Label = "Home", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomePage : Activity
    {
        /// <summary>
        /// This is the app's private files directory, where userinfo.db is kept.
        /// </summary>
        private readonly string path = Application.Context.FilesDir.Path;
        private string userid, mobno, userprofile, category, usertype, contractid, city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HomePage);

            // A missing user id is replaced by an error text, which is then stored and forwarded
            // like a real id.
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";
            category = Intent.GetStringExtra("category") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            // The session row that every logout sets back to loggedIn 0.
            var sqlDB = SQLiteDatabase.OpenOrCreateDatabase(Path.Combine(path, "userinfo.db"), null);
            // The table is created on first use, so the Replace below always has a table to write
            // to.
            sqlDB.ExecSQL("CREATE TABLE IF NOT EXISTS Userdetails (id INTEGER PRIMARY KEY, userid TEXT, loggedIn INTEGER)");
            var values = new ContentValues();
            // The fixed id 0 combined with Replace keeps a single session row: logging in as A and
            // then as B leaves only B's row.
            values.Put("id", 0);
            values.Put("userid", userid);
            values.Put("loggedIn", 1);
            sqlDB.Replace("Userdetails", null, values);
            sqlDB.Close();

            FindViewById<Button>(Resource.Id.logcallbtn).Click += delegate { Open(typeof(Logcall)); };
            FindViewById<Button>(Resource.Id.calllogstatusbtn).Click += delegate { Open(typeof(CallLogStatus)); };
            FindViewById<Button>(Resource.Id.callmisbtn).Click += delegate { Open(typeof(CallMIS)); };
            FindViewById<Button>(Resource.Id.pendingtasksbtn).Click += delegate
            {
                // A user whose profile is exactly CSE first picks an engineer and category on
                // TotalPending; every other profile goes straight to PendingTasks.
                Open(userprofile == "CSE" ? typeof(TotalPending) : typeof(PendingTasks));
            };
        }

        private void Open(Type screen)
        {
            var intent = new Intent(this, screen);
            intent.PutExtra("userid", userid);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("category", category);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
    }
}
