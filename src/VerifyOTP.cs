/*
 * Checks a one-time password typed by the user against a remote service, then opens the home page.
 * OnCreate stores the extras passed in by the previous screen and wires the confirm button. A tap
 * starts an asynchronous validation call, and the completion handler either navigates or shows the
 * service's message. The same extras are passed on to HomePage, or back to ASPReg when the user
 * presses back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;

using Android.Widget;

using System;

using AndroidHUD;

using Android.Graphics;
using SydeRio.OracleLiveConnection;

namespace SydeRio
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack once it is left, so returning from HomePage
    /// does not come back here.
    /// </summary>
    [Activity(Label = "Verify OTP", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true, ScreenOrientation=ScreenOrientation.Portrait)]
    public class VerifyOTP : Activity
    {
        public AndHUD overlay = new AndHUD();
        readonly Service1 srv = new Service1();
        string contractid;
        string city;
        string mobno;
        EditText otptxt;
        string userid;
        string usertype;
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.VerifyOTP);

            
            ColorDrawable colorDrawable = new ColorDrawable(Color.ParseColor("#03A9F4"));

           
            ActionBar.SetBackgroundDrawable(colorDrawable);

            // A missing extra becomes placeholder text rather than null, and that text is what
            // gets sent to the service and to later screens.
            mobno = Intent.GetStringExtra("mobno") ?? "Error occured while retrieving mob no";

            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            Button Confirmotp = FindViewById<Button>(Resource.Id.Confirmotpbtn);
            Confirmotp.Click += Confirmotp_Click;

            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";


        }



        public void Confirmotp_Click(object sender, EventArgs e)
        {
            otptxt = FindViewById<EditText>(Resource.Id.OTPtxt);
            // The overlay is shown before the input check, so every branch below dismisses it,
            // including both outcomes of the completion handler.
            overlay.Show(this, "Verifying", -1, MaskType.Black, null, null, true, null);

            if (!string.IsNullOrEmpty(otptxt.Text))
            {
                try
                {
                    // This only starts the call. The outcome arrives in Srv_validationCompleted,
                    // and the catch below covers only failures raised while starting it.
                    srv.validationAsync(mobno, userid, otptxt.Text);
                    // Each tap adds one subscription. The completion handler removes it first, on
                    // every result.
                    srv.validationCompleted += Srv_validationCompleted;
                }
                catch (Exception)
                {
                    overlay.Dismiss(null);
                    string toastMessage1 = "Unable to connect to database. Please try again Later. ";
                    overlay.ShowToast(this, toastMessage1, MaskType.Clear, TimeSpan.FromSeconds(6), true, null, null);
                }
            }
            else
           
            {
                overlay.Dismiss(null);
                string toastMessage1 = "Please enter the OTP";
                overlay.ShowToast(this, toastMessage1, MaskType.Clear, TimeSpan.FromSeconds(3), true, null, null);
               


            }
}

        private void Srv_validationCompleted(object sender, validationCompletedEventArgs e)
        {
            srv.validationCompleted -= Srv_validationCompleted;
            try
            {
                // Any exception while reading the result, such as one from a failed call, goes to
                // the catch and shows the connection message.
                var result = e.Result.status;
                // Only this exact status string counts as success. Any other status text becomes
                // the toast in the else branch.
                if (result == "Verfied Successfully")
                {
                    overlay.Dismiss(null);
                    // Passes on the values collected in OnCreate, so HomePage gets the same
                    // userid, mobno, usertype, contractid and city.
                    Intent homePage = new Intent(this, typeof(HomePage));
                    homePage.PutExtra("userid", userid);
                    homePage.PutExtra("mobno", mobno);
                   
                    homePage.PutExtra("usertype", usertype);
                    homePage.PutExtra("contractid", contractid);
                    homePage.PutExtra("city", city);


                    StartActivity(homePage);
                }
                else
                {
                    overlay.Dismiss(null);
                    string toastMessage2 =result;
                    overlay.ShowToast(this, toastMessage2, MaskType.Clear, TimeSpan.FromSeconds(3), true, null, null);
                 

                }
            }
            catch (Exception)
            {
                overlay.Dismiss(null);
                string toastMessage3 = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, toastMessage3, MaskType.Clear, TimeSpan.FromSeconds(6), true, null, null);

               
            }
        }

        /// <summary>
        /// Replaces the default back behavior without calling the base method. It starts ASPReg
        /// with the same extras except mobno.
        /// </summary>
        public override void OnBackPressed()
        {
            overlay.Dismiss(null);
            Intent aspinfo = new Intent(this, typeof(ASPReg));
            aspinfo.PutExtra("userid", userid);

            aspinfo.PutExtra("usertype", usertype);
            aspinfo.PutExtra("contractid", contractid);
            aspinfo.PutExtra("city", city);

            StartActivity(aspinfo);

        }
    }



}
