/*
 * Collects the mobile number during registration and passes it to VerifyOTP, together with the
 * user id, user type, contract id and city received from the previous screen. OnCreate reads the
 * carried values and wires the button, and Next_Click checks the field before starting the next
 * screen.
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
    [Activity(Label = "Mobile Number", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ASPReg : Activity
    {
        public AndHUD overlay = new AndHUD();
        private EditText mobnoedt;
        private string userid;
        private string usertype;
        private string contractid;
        private string city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ASPReg);

            // A missing extra becomes a single space, so later screens always receive a non-null
            // string.
            userid = Intent.GetStringExtra("userid") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            mobnoedt = FindViewById<EditText>(Resource.Id.mobnoedt);
            FindViewById<Button>(Resource.Id.aspnextbtn).Click += Next_Click;
        }

        private void Next_Click(object sender, EventArgs e)
        {
            // Only an empty field or a field holding exactly one space is refused; two spaces, or
            // a number with spaces around it, passes.
            if (mobnoedt.Text == "" || mobnoedt.Text == " ")
            {
                var mesg = "Please enter the mobile number";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
            else
            {
                // The number is forwarded under mobno exactly as typed, without trimming.
                var intent = new Intent(this, typeof(VerifyOTP));
                intent.PutExtra("userid", userid);
                intent.PutExtra("mobno", mobnoedt.Text);
                intent.PutExtra("usertype", usertype);
                intent.PutExtra("contractid", contractid);
                intent.PutExtra("city", city);
                StartActivity(intent);
            }
        }
    }
}
