/*
 * Lets a CSE user choose an engineer id and a category, then opens PendingTasks for that choice.
 * Show_Click forwards the choice as cse_userid and category, alongside the session values received
 * from HomePage.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace SydeRio
{
    [Activity(Label = "Total Pending", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class TotalPending : Activity
    {
        private Spinner categoryspnnr;
        private EditText engineeridedt;
        /// <summary>
        /// There is no category field: the category sent on is the spinner's choice, not any value
        /// received.
        /// </summary>
        private string userid, mobno, userprofile, usertype, contractid, city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TotalPending);

            // A missing user id becomes an error text that is forwarded as is.
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            categoryspnnr = FindViewById<Spinner>(Resource.Id.categoryspnnr);
            engineeridedt = FindViewById<EditText>(Resource.Id.engineeridedt);
            // The list is fixed, and the spinner starts on its first entry, ASP, so a category is
            // always selected.
            var categories = new List<string> { "ASP", "FSE", "RE", "RC", "TCE" };
            // SimpleSpinnerItem is the platform's one-line item layout.
            categoryspnnr.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, categories);
            FindViewById<Button>(Resource.Id.showbtn).Click += Show_Click;
        }

        private void Show_Click(object sender, EventArgs e)
        {
            var intent = new Intent(this, typeof(PendingTasks));
            // The engineer id is not checked, so an empty field sends an empty cse_userid.
            intent.PutExtra("cse_userid", engineeridedt.Text);
            intent.PutExtra("category", categoryspnnr.SelectedItem.ToString());
            intent.PutExtra("userid", userid);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
    }
}
