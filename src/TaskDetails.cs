/*
 * Shows one task number and leads to that task's History or RaisePart screen, or back to
 * PendingTasks. OnCreate reads the nine carried values, and every exit goes through Open, which
 * forwards all nine, so the next screen gets the same session, task and engineer values.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using System;

namespace SydeRio
{
    [Activity(Label = "Task Details", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class TaskDetails : Activity
    {
        private string taskno, userid, mobno, cse_userid, userprofile, category, usertype, contractid, city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TaskDetails);

            // A missing task number or user id becomes an error text, which is displayed or
            // forwarded as if it were real.
            taskno = Intent.GetStringExtra("tskno") ?? "Error occured while retrieving task number";
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            // These three default to an empty string rather than a space, so the next screen sees
            // an empty value when they were not supplied.
            cse_userid = Intent.GetStringExtra("cse_userid") ?? "";
            userprofile = Intent.GetStringExtra("userprofile") ?? "";
            category = Intent.GetStringExtra("category") ?? "";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            FindViewById<TextView>(Resource.Id.tasknovw).Text = taskno;
            FindViewById<Button>(Resource.Id.historybtn).Click += delegate { Open(typeof(History)); };
            FindViewById<Button>(Resource.Id.raisepartbtn).Click += delegate { Open(typeof(RaisePart)); };
        }

        private void Open(Type screen)
        {
            var intent = new Intent(this, screen);
            // The task number is sent under tskno, the same key this screen reads.
            intent.PutExtra("tskno", taskno);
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

        /// <summary>
        /// Back reopens PendingTasks and forwards the same values, including cse_userid and
        /// category.
        /// </summary>
        public override void OnBackPressed()
        {
            Open(typeof(PendingTasks));
        }
    }
}
