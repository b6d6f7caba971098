/*
 * Shows the result text of a spare-part request and, on back, returns to TaskDetails with the
 * session values it was given.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace SydeRio
{
    [Activity(Label = "Spare Sent", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SpareSent : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SpareSent);

            // A missing result shows as a blank.
            FindViewById<TextView>(Resource.Id.resultvw).Text = Intent.GetStringExtra("result") ?? " ";
        }

        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(TaskDetails));
            // The task number is read under taskno but passed under tskno, the key TaskDetails
            // reads.
            intent.PutExtra("tskno", Intent.GetStringExtra("taskno") ?? " ");
            foreach (var extra in new[] { "userid", "mobno", "userprofile", "category", "cse_userid", "usertype", "contractid", "city" })
            {
                // Any missing extra is forwarded as a single space.
                intent.PutExtra(extra, Intent.GetStringExtra(extra) ?? " ");
            }
            StartActivity(intent);
        }
    }
}
