/*
 * Launch screen that lets the user pick employee or customer access. The Employee button opens
 * LoginPage and the Customer button opens Registration, passing usertype as EMPLOYEE or CUST_USER.
 * Pressing back asks for confirmation before ending the app's process.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace SydeRio
{
    //***********************************************************************************************************************
    //Screen Name      :Division
    //Purpose          :It is used for displaying two option whether device or customer login
    //***********************************************************************************************************************

    //Declaration
    [Activity(Label = "Division", MainLauncher = true, Icon = "@drawable/transparent", Theme = "@android:style/Theme.Holo.Light.NoActionBar.Fullscreen", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Division : Activity
    {
        #region GLOBAL VARIABLE
        Button customerbtn, empbtn;
        TextView alrdyreg;
        public string usertype;
        #endregion

        //Declaration of OnCreateMethod - Called when activity being started for first time
        protected override void OnCreate(Bundle savedInstanceState)
        {
            //Methods
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.divisionlayout);
            customerbtn = FindViewById<Button>(Resource.Id.customerbtn);//for referring respective label and btn from xamarin designer screen 
            empbtn = FindViewById<Button>(Resource.Id.empbtn);

            //Calling methods
            customerbtn.Click += customerbtn_Click;
            empbtn.Click += empbtn_Click;
        }
        private void empbtn_Click(object sender, EventArgs e)
        {
            //Declaration
            usertype = "EMPLOYEE";
            Intent intent = new Intent(this, typeof(LoginPage));
            intent.PutExtra("usertype", usertype);
            StartActivity(intent);
        }
        private void customerbtn_Click(object sender, EventArgs e)
        {
            //Declaration
            usertype = "CUST_USER";
            Intent intent = new Intent(this, typeof(Registration));
            intent.PutExtra("usertype", usertype);
            StartActivity(intent);
        }

        // Called when back button is pressed
        public override void OnBackPressed()
        {
            //Declaration
            int pid = Android.OS.Process.MyPid();
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            AlertDialog alertdialog = builder.Create();
            alertdialog.SetTitle("Exit Application");
            alertdialog.SetIcon(Resource.Drawable.Icon);
            alertdialog.SetMessage("Are you sure to exit ? ");
            // Yes ends the whole process instead of finishing only this activity.
            alertdialog.SetButton("Yes", delegate
            {
                Android.OS.Process.KillProcess(pid);
            });

            alertdialog.SetButton2("No", delegate
            {
                // No closes the dialog and keeps the user on this screen.
                alertdialog.Cancel();
            });
            alertdialog.Show();
        }
    }
}
