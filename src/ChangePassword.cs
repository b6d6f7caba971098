/*
 * Lets a signed-in user change their password through the OracleLiveConnection service, then
 * returns to HomePage. OnCreate stores the session values carried in the intent. Submit_Click
 * checks the three fields, shows a blocking overlay and starts PasswordResetAsync.
 * Srv_PasswordResetCompleted dismisses the overlay, shows the server's status text, and goes home
 * only on the exact success message. OpenHome passes every session value back, so HomePage
 * receives the same extras it was first opened with.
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
    [Activity(Label = "Change Password", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChangePassword : Activity
    {
        public AndHUD overlay = new AndHUD();
        private readonly OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        private EditText currentpass, newpass, cnfmpass;
        /// <summary>
        /// These values are kept only so OpenHome can hand them back to HomePage.
        /// </summary>
        private string userid, mobno, userprofile, category, usertype, contractid, city;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ChangePassword);

            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";
            category = Intent.GetStringExtra("category") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            currentpass = FindViewById<EditText>(Resource.Id.currentpassedt);
            newpass = FindViewById<EditText>(Resource.Id.newpassedt);
            cnfmpass = FindViewById<EditText>(Resource.Id.cnfmpassedt);
            FindViewById<Button>(Resource.Id.changepassbtn).Click += Submit_Click;
        }

        private void Submit_Click(object sender, EventArgs e)
        {
            // Emptiness is checked before the match, so three empty fields show the mandatory
            // message, not the mismatch message.
            if (currentpass.Text == "" || newpass.Text == "" || cnfmpass.Text == "")
            {
                var mesg = "  All Fields are mandatory  ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
            else if (newpass.Text == cnfmpass.Text)
            {
                // The black-mask overlay stays up until the completion handler dismisses it on
                // either path.
                overlay.Show(this, "Submitting Your Request", -1, MaskType.Black, null, null, true, null);
                srv.PasswordResetAsync(userid, currentpass.Text, newpass.Text);
                // Each submit adds one subscription, and the handler removes it again when the
                // reply arrives.
                srv.PasswordResetCompleted += Srv_PasswordResetCompleted;
            }
            else
            {
                var mesg = "New Password does not match the confirm password field";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }

        private void Srv_PasswordResetCompleted(object sender, OracleLiveConnection.PasswordResetCompletedEventArgs e)
        {
            // Unsubscribing first means a later submit, which subscribes again, does not run this
            // handler twice for one reply.
            srv.PasswordResetCompleted -= Srv_PasswordResetCompleted;
            try
            {
                var status = e.Result.status;
                overlay.Dismiss();
                overlay.ShowToast(this, status, MaskType.Clear, TimeSpan.FromSeconds(5), true);
                // This is compared to the exact server text, so any other status, including a
                // differently worded success, keeps the user here with that text shown.
                if (status == "New password updated sucessfully")
                {
                    OpenHome();
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(5), true);
            }
        }

        /// <summary>
        /// Back starts HomePage with the session values instead of just closing this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            OpenHome();
        }

        private void OpenHome()
        {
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
    }
}
