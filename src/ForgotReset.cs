/*
 * Verifies a reset code, then sets a new password, using two service round trips. The "val" extra
 * picks the mode: "havecode" shows a username field, and otherwise the username handed over by
 * ForgotPass is used. Gorst_Click sends the username and code for validation. On "Success" the
 * completion stores the returned userid and currentpass in fields and reveals the new-password
 * layout. Submitpassrst_Click then sends those stored values with the new password, so it relies
 * on an earlier successful validation. A confirmed update returns to LoginPage with a changestat
 * flag and the forwarded usertype, contractid and city.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHUD;
using System;

namespace SydeRio
{
    [Activity(Label = "Reset Password", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotReset : Activity
    {
        public AndHUD overlay = new AndHUD();
        private EditText cnfmpassrst;

        private string contractid;
        private string city;
        /// <summary>
        /// Filled only from a validation response, together with userid; both are the credentials
        /// the reset call sends.
        /// </summary>
        private string currentpass;
        private LinearLayout frgtresetpass;
        private Button gorst;
        private EditText newpassrst;
        private TextView resentrstcode;
        private EditText resetcode;
        private readonly OracleLiveConnection.Service1 srv = new OracleLiveConnection.Service1();
        /// <summary>
        /// Status text of the most recent validation response.
        /// </summary>
        private string status;
        private Button submitpassrst;
        private string userid;


        private string usertype;
        private string usrnme;
        private EditText usrnmerst;
        private TextView usrnmevw;
        /// <summary>
        /// Set to "havecode" when the username must be typed on this screen; Gorst_Click can also
        /// switch it on when the handed-over name is blank.
        /// </summary>
        private string val;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ForgotReset_layout);

            // Missing extras become a single space, which is the value the blank-username checks
            // below look for.
            val = Intent.GetStringExtra("val") ?? " ";
            usrnme = Intent.GetStringExtra("username") ?? " ";

            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            usrnmevw = FindViewById<TextView>(Resource.Id.resetusrnmevw);
            usrnmerst = FindViewById<EditText>(Resource.Id.frgtrestuserID);
            resetcode = FindViewById<EditText>(Resource.Id.resetcode);
            gorst = FindViewById<Button>(Resource.Id.gorstbtn);
            resentrstcode = FindViewById<TextView>(Resource.Id.resentcode);
            frgtresetpass = FindViewById<LinearLayout>(Resource.Id.frgtresetpasslayout);
            newpassrst = FindViewById<EditText>(Resource.Id.newpassrst);
            cnfmpassrst = FindViewById<EditText>(Resource.Id.cnfmpassrst);
            submitpassrst = FindViewById<Button>(Resource.Id.submitpassrstbtn);

            // In "havecode" mode the username label and field become visible; otherwise they keep
            // their layout default and usrnme is used.
            if (val == "havecode")
            {
                usrnmevw.Visibility = ViewStates.Visible;
                usrnmerst.Visibility = ViewStates.Visible;
            }


            gorst.Click += Gorst_Click;
            submitpassrst.Click += Submitpassrst_Click;
        }

        private void Gorst_Click(object sender, EventArgs e)
        {
            // Example: arriving from ForgotPass's "have code" link, val is "havecode", so the
            // typed username goes to the service with the code.
            if (val == "havecode")
            {
                if (usrnmerst.Text == "" || usrnmerst.Text == " ")
                {
                    var mesg = "User Name cannot be empty";
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
                else
                {
                    overlay.Show(this, "Validating User", -1, MaskType.Black, null, null, true, null);
                    // The code is sent as entered, even when the field is empty.
                    srv.ForgotPasswordValidationAsync(usrnmerst.Text, resetcode.Text);
                    srv.ForgotPasswordValidationCompleted += Srv_ForgotPasswordValidationCompleted;
                }
            }
            else
            {
                // A blank handed-over username (the single-space default) switches the screen to
                // "havecode" mode and shows the username field, so the next tap sends the typed
                // name.
                if (usrnme == " " || usrnme == "")
                {
                    var mesg = "unable to get the username, Please enter your username for new reset code";
                    val = "havecode";
                    usrnmevw.Visibility = ViewStates.Visible;
                    usrnmerst.Visibility = ViewStates.Visible;
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
                else
                {
                    overlay.Show(this, "Validating User", -1, MaskType.Black, null, null, true, null);
                    srv.ForgotPasswordValidationAsync(usrnme, resetcode.Text);
                    srv.ForgotPasswordValidationCompleted += Srv_ForgotPasswordValidationCompleted;
                }
            }
        }

        private void Srv_ForgotPasswordValidationCompleted(object sender,
            OracleLiveConnection.ForgotPasswordValidationCompletedEventArgs e)
        {
            // Detaching first means each subscription handles a single completion.
            srv.ForgotPasswordValidationCompleted -= Srv_ForgotPasswordValidationCompleted;
            try
            {
                var result = e.Result;
                // These fields are overwritten on every response, failures included.
                status = result.status;
                userid = result.userid;
                currentpass = result.currentpass;
                if (status == "Success")
                {
                    overlay.Dismiss();
                    // Revealing the new-password layout after success; Submit sends the userid and
                    // currentpass stored just above.
                    frgtresetpass.Visibility = ViewStates.Visible;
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

        private void Submitpassrst_Click(object sender, EventArgs e)
        {
            // The empty check runs before the match check, so two empty fields report "mandatory"
            // rather than matching.
            if (newpassrst.Text == "" || cnfmpassrst.Text == "")
            {
                var mesg = "  All Fields are mandatory  ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
            else if (newpassrst.Text == cnfmpassrst.Text)
            {
                try
                {
                    // userid and currentpass come from the last validation response; if none has
                    // arrived they are still null here.
                    srv.PasswordResetAsync(userid, currentpass, newpassrst.Text);
                    overlay.Show(this, "Submitting Your Request", -1, MaskType.Black, null, null, true, null);
                    srv.PasswordResetCompleted += Srv_PasswordResetCompleted;
                }
                catch (Exception)
                {
                    overlay.Dismiss();
                    var mesg = "Unable to connect to database. Please try again Later. ";
                    overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(5), true);
                }
            }
            else
            {
                var mesg = "New Password does not match the confirm password field";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }

        private void Srv_PasswordResetCompleted(object sender, OracleLiveConnection.PasswordResetCompletedEventArgs e)
        {
            srv.PasswordResetCompleted -= Srv_PasswordResetCompleted;
            try
            {
                var resp = e.Result;
                var status = resp.status;
                // Success is recognised only by this exact status text; any other text is shown to
                // the user verbatim.
                if (status == "New password updated sucessfully")
                {
                    overlay.Dismiss();
                    var changestat = "success";
                    var intent = new Intent(this, typeof(LoginPage));
                    // The changestat value "success" tells LoginPage that the password was
                    // changed.
                    intent.PutExtra("changestat", changestat);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);

                }
                else
                {
                    overlay.Dismiss();
                    overlay.ShowToast(this, status, MaskType.Clear, TimeSpan.FromSeconds(5), true);
                }
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var mesg = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, mesg, MaskType.Clear, TimeSpan.FromSeconds(5), true);
            }
        }


        public override void OnBackPressed()
        {
            // Back returns to ForgotPass without extras, so usertype, contractid and city fall
            // back to a single space there.
            StartActivity(typeof(ForgotPass));
        }
    }
}
