/*
 * Lets a user request a password reset code by username, then hands off to the reset screen. The
 * usertype, contractid and city extras come from the caller and are passed on unchanged to
 * ForgotReset on both paths, defaulting to a single space when absent. "Get code" sends the
 * username to the service and waits for its completion event. Only a "Success" status opens
 * ForgotReset with that username; any other status is shown as a toast. "Have code" opens
 * ForgotReset without a username, so the user types it there.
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

    /// <summary>
    /// NoHistory drops this screen once the user moves on, so ForgotReset's back handler starts a
    /// fresh instance rather than returning to this one.
    /// </summary>
    [Activity(Label = "Forgot Password", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPass : Activity
    {
        private string contractid;
        /// <summary>
        /// Shared HUD for the wait spinner and toasts; the spinner shown in Getcode_Click is
        /// dismissed in the completion handler.
        /// </summary>
        public AndHUD overlay = new AndHUD();

        private Button getcode;
        private TextView havecode;
        /// <summary>
        /// Proxy whose ForgotPasswordAsync call reports back through the ForgotPasswordCompleted
        /// event rather than a return value.
        /// </summary>
        private readonly OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        private string usertype;
        private EditText usrname;
        private string city;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Frgtpassword_layout);


            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            usrname = FindViewById<EditText>(Resource.Id.frgtuserID);
            getcode = FindViewById<Button>(Resource.Id.gobtn);
            havecode = FindViewById<TextView>(Resource.Id.havecode);


            getcode.Click += Getcode_Click;
            havecode.Click += Havecode_Click;
        }

        private void Getcode_Click(object sender, EventArgs e)
        {
            
            // Only an empty field or a single space is rejected; a name of two spaces is sent as
            // typed.
            if (usrname.Text == "" || usrname.Text == " ")
            {
                var mesg = "Please enter the username";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(4), true);

            }
            else
            {
                // The catch covers a failure while starting the request: it clears any spinner and
                // shows the generic connection message.
                try
                {
                    srv.ForgotPasswordAsync(usrname.Text);
                    overlay.Show(this, "Please Wait", -1, MaskType.Black, null, null, true, null);
                    // The handler is attached per request and detaches itself on arrival, so each
                    // subscription handles one completion.
                    srv.ForgotPasswordCompleted += Srv_ForgotPasswordCompleted;
                }
                catch (Exception)
                {
                    overlay.Dismiss();
                    var mesg = "Unable to connect to database. Please try again Later. ";
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
                }

            }
        }

        private void Srv_ForgotPasswordCompleted(object sender, OracleLiveConnection.ForgotPasswordCompletedEventArgs e)
        {
            srv.ForgotPasswordCompleted -= Srv_ForgotPasswordCompleted;
            try
            {
                // Reading Result throws when the service call failed, which lands in the catch
                // below with the connection message.
                var result = e.Result;
                var status = result.status;
                var userid = result.userid;

                // Only the exact text "Success" moves on; any other status text is shown to the
                // user verbatim.
                if (status == "Success")
                {
                    var intent = new Intent(this, typeof(ForgotReset));
                    // Passing the username lets ForgotReset validate the code without asking for
                    // the name again.
                    intent.PutExtra("username", usrname.Text);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);
                }
                else
                {
                    overlay.Dismiss();
                    var mesg = $"{status}";
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
        }

        private void Havecode_Click(object sender, EventArgs e)
        {
            // The "havecode" marker tells ForgotReset to show its username field, because no
            // username is passed on this path.
            var val = "havecode";

            var intent = new Intent(this, typeof(ForgotReset));
            intent.PutExtra("val", val);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
        public override void OnBackPressed()
        {
            // Back goes to LoginPage and does not call the base handler.
            StartActivity(typeof(LoginPage));
        }
    }
}
