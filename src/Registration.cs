/*
 * First step of registration: collects the contract id, city and user id, and passes them with the
 * carried user type to ASPReg for the mobile number.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidHUD;
using System;

namespace SydeRio
{
    [Activity(Label = "Registration", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class Registration : Activity
    {
        public AndHUD overlay = new AndHUD();
        private EditText contractidedt;
        private EditText cityedt;
        private EditText useridedt;
        private string usertype;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Registration);

            // The user type comes from the opener, and a missing one becomes a single space.
            usertype = Intent.GetStringExtra("usertype") ?? " ";

            contractidedt = FindViewById<EditText>(Resource.Id.contractidedt);
            cityedt = FindViewById<EditText>(Resource.Id.regcityedt);
            useridedt = FindViewById<EditText>(Resource.Id.useridedt);
            FindViewById<Button>(Resource.Id.regnextbtn).Click += Next_Click;
        }

        private void Next_Click(object sender, EventArgs e)
        {
            // Only exactly empty fields are refused; a field holding just spaces passes.
            if (contractidedt.Text == "" || cityedt.Text == "" || useridedt.Text == "")
            {
                var mesg = "  All Fields are mandatory  ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
            else
            {
                // Nothing is sent to a server here; the values only move forward as intent extras.
                var intent = new Intent(this, typeof(ASPReg));
                // The typed user id travels under userid, the key ASPReg reads, and every value is
                // passed untrimmed.
                intent.PutExtra("userid", useridedt.Text);
                intent.PutExtra("usertype", usertype);
                intent.PutExtra("contractid", contractidedt.Text);
                intent.PutExtra("city", cityedt.Text);
                StartActivity(intent);
            }
        }
    }
}
