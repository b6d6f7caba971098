/*
 * Runs one screen for raising a service call on a printer. It loads the serial numbers the user
 * may pick from, fetches details for one serial, asks whether the stored address still holds,
 * optionally sends a replacement address, and then submits the call with fields that depend on its
 * type. Each remote step goes through the shared Service1 client as an Async call paired with a
 * Completed event, and the overlay shown before the call is dismissed in the matching handler or
 * error path. Fields such as srl_num, printer_type, calltype, pagecount, toner_template and
 * addrreq carry state from one handler to the next, so a printer lookup must succeed before the
 * type buttons and the final submit have data to work with. After a successful submit, clearcall
 * hides the form and resets part of that state. The nested SearchAdapter and ArrayFilterr give
 * case-insensitive substring suggestions for the serial-number box.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.Data;
using FlyOutMenu;
using System.Collections.Generic;
using Android.Views.InputMethods;
using AndroidHUD;
using Android.Text;
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Linq;
using Android.Database.Sqlite;
using Android.Content.PM;
using System.IO;
using SydeRio.OracleLiveConnection;

namespace SydeRio {
    /// <summary>
    /// NoHistory keeps the activity off the back stack once the user leaves it, so coming back
    /// always runs a fresh OnCreate with the extras of the new intent; the screen is fixed to
    /// portrait.
    /// </summary>
    [Activity(Label = "Log a Call", Theme = "@style/MyTheme", Icon = "@drawable/Icon", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class Logcall : Activity
    {
        /// <summary>
        /// Labels and inputs for the replacement-address form, the error-detail box and the
        /// page-count box. Their visibility is switched by the yes/no, call-type, address-reply and
        /// clearcall handlers.
        /// </summary>
        TextView address1txt, address2txt, address3txt, addresstxt, citytxt, mentionerrtxt, pagecounttxt;
        /// <summary>
        /// contactpersontxt is not assigned by any FindViewById call in this class, which is why
        /// the address success path checks it for null before using it.
        /// </summary>
        TextView contactpersontxt, isaddresstxt, mntnprblmedt, mntnprblmtxt;
        EditText address1edt, address2edt, address3edt, addressedt, cityedt, mentionerredt, pagecountedt, contactpersonedt;
        /// <summary>
        /// Pieces of the printer address after splitting on '~'. They are filled and set back to
        /// null within one printer-details reply, and clearcall nulls them again.
        /// </summary>
        string[] arr;
        /// <summary>
        /// contractid, city and mobno come from the intent and are passed on when leaving. srl_num,
        /// party_name, printer_address and printer_type come from the first row of the printer
        /// lookup. calltype and pagecount are set by the type buttons and submit, and outmsg holds
        /// the text of the submit reply.
        /// </summary>
        string contractid, city, calltype, mobno, outmsg, pagecount, party_name, printer_address, printer_type, srl_num;
        public int count;
        Spinner moredtlsspnnr;
        TextView moredtlstxt;
        Button newadrresbtn, pagecontSubmit;
        TableRow pincode;
        EditText pincodedt;
        TextView pincodetxt;
        RadioButton pmbtn;
        TableRow prblmtypetr;
        TextView prblmtypetxt;
        EditText prntrdtlsedt;
        TextView prntrdtlstxt;
        AutoCompleteTextView serial_num;
        /// <summary>
        /// Opened only by the logout handler, which closes it straight after its single update.
        /// </summary>
        SQLiteDatabase sqlDB;
        Button srlsubmitbtn;
        EditText statedt;
        TextView statetxt;
        /// <summary>
        /// pstat from the last LogaCall reply; only "S" is treated as success.
        /// </summary>
        string status;
        EditText summary;
        TextView summarytxt;
        RadioButton supportbtn;
        /// <summary>
        /// Value sent as the toner argument of LogaCall: the chosen colour for Toner and "-1" for
        /// PM and Support. pmbtn_Click sets it to null, and submit then overwrites that with "-1".
        /// </summary>
        string toner_template;
        RadioButton tonerbtn;
        EditText useremail;
        TextView useremailtxt;
        string userid;
        EditText usermobile;
        TextView usermobiletxt;
        string userprofile;
        string usertype;
        /// <summary>
        /// Serial passed in as the "serial_fav" extra. A single space, which is the fallback when
        /// the extra is missing, makes OnCreate load the serial list instead of looking this serial
        /// up directly.
        /// </summary>
        string srl_cust;
        TableRow yesnobtntr;
        /// <summary>
        /// Request value returned by the address-change service and forwarded unchanged with every
        /// LogaCall. It starts as "-1", is replaced by each address reply whatever its status, and
        /// clearcall sets it back to "-1".
        /// </summary>
        string addrreq = "-1";


        /// <summary>
        /// Holds the serial-number DataSet from the last list fetch; only the SERIAL_NUMBER column
        /// of its first table is read.
        /// </summary>
        DataSet ds = new DataSet();
        /// <summary>
        /// Shared progress and toast overlay. Each Show before a remote call is matched by a
        /// Dismiss or a ShowToast in that call's completion handler or in the local catch.
        /// </summary>
        public AndHUD overlay = new AndHUD();
        /// <summary>
        /// App-private files directory; the logout handler builds the path to userinfo.db from it.
        /// </summary>
        private readonly string path = Android.App.Application.Context.FilesDir.Path;
        /// <summary>
        /// One client for every remote call. Handlers attach to its Completed events when a call
        /// starts, and most detach themselves when the reply arrives.
        /// </summary>
        readonly Service1 srv = new Service1();
        /// <summary>
        /// Builds the newline-separated address for display. It is emptied after each use so that
        /// the next lookup does not append to the previous address.
        /// </summary>
        string temp = "";
        /// <summary>
        /// Reads the session extras, binds every view, wires the flyout footer, and then starts one
        /// of two paths: the serial-list fetch, or an immediate printer lookup when a serial was
        /// passed in.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Each extra falls back to a placeholder when missing. The single-space fallback for
            // serial_fav is the value that the branch further down tests to choose the path.
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            mobno = Intent.GetStringExtra("mobno") ?? " ";
            userprofile = Intent.GetStringExtra("userprofile") ?? " ";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            srl_cust = Intent.GetStringExtra("serial_fav") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.logcall);

            srlsubmitbtn = FindViewById<Button>(Resource.Id.sbmtbtn);
            serial_num = FindViewById<AutoCompleteTextView>(Resource.Id.srlnmbredt);
            prblmtypetxt = FindViewById<TextView>(Resource.Id.probtypetxt);
            prblmtypetr = FindViewById<TableRow>(Resource.Id.probtypetr);
            newadrresbtn = FindViewById<Button>(Resource.Id.submitnewcdadrbtn);
            tonerbtn = FindViewById<RadioButton>(Resource.Id.tonerbtn);
            supportbtn = FindViewById<RadioButton>(Resource.Id.supportbtn);
            pmbtn = FindViewById<RadioButton>(Resource.Id.pmbtn);
            prntrdtlstxt = FindViewById<TextView>(Resource.Id.prntrnmbrtxt);
            prntrdtlsedt = FindViewById<EditText>(Resource.Id.prntrnmbredt);
            addresstxt = FindViewById<TextView>(Resource.Id.statustxt);
            addressedt = FindViewById<EditText>(Resource.Id.settldttetxt);
            isaddresstxt = FindViewById<TextView>(Resource.Id.isaddresstxt);
            yesnobtntr = FindViewById<TableRow>(Resource.Id.yesnobtntr);
            mentionerrtxt = FindViewById<TextView>(Resource.Id.errortxt);
            mentionerredt = FindViewById<EditText>(Resource.Id.errortxt1);
            pagecounttxt = FindViewById<TextView>(Resource.Id.pagecounttxt);
            pagecountedt = FindViewById<EditText>(Resource.Id.pagecountedt);
            pagecontSubmit = FindViewById<Button>(Resource.Id.pagecountbtn);
            moredtlstxt = FindViewById<TextView>(Resource.Id.tonertxt);
            moredtlsspnnr = FindViewById<Spinner>(Resource.Id.tonerspnnr);
            mntnprblmtxt = FindViewById<TextView>(Resource.Id.mntnprblmtxt);
            mntnprblmedt = FindViewById<TextView>(Resource.Id.mntnprblmedt);
            summary = FindViewById<EditText>(Resource.Id.summaryedt);
            summarytxt = FindViewById<TextView>(Resource.Id.summarytxt);
            usermobile = FindViewById<EditText>(Resource.Id.usermobileedt);
            usermobiletxt = FindViewById<TextView>(Resource.Id.usermobiletxt);
            useremail = FindViewById<EditText>(Resource.Id.useremailedt);
            useremailtxt = FindViewById<TextView>(Resource.Id.useremailtxt);
            address1txt = FindViewById<TextView>(Resource.Id.address1txt);
            address2txt = FindViewById<TextView>(Resource.Id.address2txt);
            address3txt = FindViewById<TextView>(Resource.Id.address3txt);
            address1edt = FindViewById<EditText>(Resource.Id.address1edt);
            address2edt = FindViewById<EditText>(Resource.Id.address2edt);
            address3edt = FindViewById<EditText>(Resource.Id.address3edt);
            citytxt = FindViewById<TextView>(Resource.Id.citytxt);
            cityedt = FindViewById<EditText>(Resource.Id.cityedt);
            statetxt = FindViewById<TextView>(Resource.Id.statetxt);
            statedt = FindViewById<EditText>(Resource.Id.stateedt);
            pincodetxt = FindViewById<TextView>(Resource.Id.pincodetxt);
            pincodedt = FindViewById<EditText>(Resource.Id.pincodeedt);
            contactpersonedt = FindViewById<EditText>(Resource.Id.contactpersonedt);
            // The number input class makes the soft keyboard show digits for the mobile,
            // page-count and pin-code boxes; it does not limit their length.
            usermobile.InputType = InputTypes.ClassNumber;
            pagecountedt.InputType = InputTypes.ClassNumber;
            pincodedt.InputType = InputTypes.ClassNumber;

            LinearLayout layouthome = FindViewById<LinearLayout>(Resource.Id.layouthome_footerlogcall);
            LinearLayout layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutlogout_footerlogcall);
            LinearLayout layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutchangepswrd_footerlogcall);
            FlyOutContainer menu = FindViewById<FlyOutContainer>(Resource.Id.flyOutContainer_logcall);
            // The hamburger toggles the flyout. The footer items below act only while it is open,
            // so taps on them while it is closed do nothing.
            FindViewById(Resource.Id.hamburgermenu_logcall).Click += (sender, e) => {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };
                // Home rebuilds the session extras for HomePage. userid is read again from this
                // activity's intent, with the same fallback text, rather than taken from the
                // field.
                layouthome.Click += (sender, e) => {
                    if (menu.AnimatedOpened) {
                        string temp1 = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                        overlay.Dismiss();
                        var intent = new Intent(this, typeof(HomePage));
                        intent.PutExtra("userid", temp1);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("userprofile", userprofile);
                        intent.PutExtra("usertype", usertype);
                        intent.PutExtra("contractid", contractid);
                        intent.PutExtra("city", city);
                        StartActivity(intent);

                    }
                };
                // Logout sets loggedIn to 0 on the Userdetails row whose id is 0 in the local
                // userinfo.db, closes the database, opens the login page and finishes this
                // activity.
                layoutlogout.Click += (sender, e) => {
                    if (menu.AnimatedOpened) {
                        // OpenOrCreateDatabase creates the file if it is absent, so the update
                        // then runs against an empty database instead of throwing on a missing
                        // file.
                        string path1 = System.IO.Path.Combine(path, "userinfo.db");
                        sqlDB = SQLiteDatabase.OpenOrCreateDatabase(path1, null);
                        ContentValues values = new ContentValues();
                        values.Put("loggedIn", 0);
                        string where = "id=0";
                        sqlDB.Update("Userdetails", values, where, null);
                        sqlDB.Close();
                        StartActivity(typeof(LoginPage));
                        Finish();
                    }
                };
                layoutchangepassword.Click += (sender, e) => {
                    if (menu.AnimatedOpened) {
                        string temp1 = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
                        overlay.Dismiss();
                        var intent = new Intent(this, typeof(ChangePassword));
                        intent.PutExtra("userid", temp1);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("userprofile", userprofile);
                        intent.PutExtra("usertype", usertype);
                        intent.PutExtra("contractid", contractid);
                        intent.PutExtra("city", city);
                        StartActivity(intent);
                    }
                };

            // When a serial is passed in, the list fetch is skipped: the box is filled and printer
            // details are requested at once, and the reply goes to the same handler the serial
            // submit button uses.
            try {
                if (srl_cust == " ")
                {
                    call_load();
                }
                else {
                    overlay.Show(this, "Fetching Printer Details...", -1, MaskType.Black);
                    serial_num.Text = srl_cust;
                    srv.getprinterdtlsAsync(srl_cust);
                    srv.getprinterdtlsCompleted += Srv_GetprinterdtlsCompleted;
                }
            }
            catch (Exception) {
                overlay.Dismiss();
                string err = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, err, MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }

            // The page-count submit and new-address buttons are wired once here. The yes/no and
            // call-type buttons are wired later, by the printer-details and address handlers.
            pagecontSubmit.Click += PagecontSubmit_Click;

            newadrresbtn.Click += Newadrresbtn_Click;
        }
        /// <summary>
        /// Starts the serial-list fetch. The submit button stays disabled until the reply arrives,
        /// and its click handler is attached only on this path, so the direct-serial path in
        /// OnCreate never wires it.
        /// </summary>
        void call_load() {
            try {
                overlay.Show(this, "Fetching Serial Numbers", -1, MaskType.Black);
                // Users whose usertype is CUST_USER are looked up by contract id; every other user
                // type is looked up by user id.
                srv.getuserserialnumbersAsync(usertype == "CUST_USER" ? contractid : userid);
                srv.getuserserialnumbersCompleted += srv_getuserserialnumbersCompleted;
                srlsubmitbtn.Enabled = false;
                srlsubmitbtn.Click += srlsubmitbtn_Click;

            }
            catch (Exception) {
                overlay.Dismiss();
                string err = "Unable to connect to database. Please try again Later. ";
                Toast.MakeText(this, err, ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Copies every SERIAL_NUMBER in the first table into the suggestion adapter. With rows,
        /// the submit button is enabled and shown; with none, it is disabled and hidden and a toast
        /// explains why, but the empty adapter is still set.
        /// </summary>
        void srv_getuserserialnumbersCompleted(object sender, getuserserialnumbersCompletedEventArgs e)
        {
            try {
                FetchSerialNumbers result = e.Result;
                ds = result.serialnumber;
                int length = ds.Tables[0].Rows.Count;
                serial_num = FindViewById<AutoCompleteTextView>(Resource.Id.srlnmbredt);
                if (length > 0)
                {
                    srlsubmitbtn.Enabled = true;
                    srlsubmitbtn.Visibility = ViewStates.Visible;
                }
                else
                {
                    srlsubmitbtn.Enabled = false;
                    srlsubmitbtn.Visibility = ViewStates.Gone;
                    overlay.ShowToast(this, "No Serial Numbers found.", MaskType.Clear, TimeSpan.FromSeconds(4), true);
                }
                // For example, three rows give a three-element array in row order. That array
                // becomes both the adapter's items and, on the first filter request, the filter's
                // full data.
                string[] arr1 = new string[length];
                for (int i = 0; i < length; i++)
                {
                    arr1[i] = ds.Tables[0].Rows[i]["SERIAL_NUMBER"].ToString();
                }
                SearchAdapter adapter = new SearchAdapter(this);
                adapter.OriginalItems = arr1;
                serial_num.Adapter = adapter;
                overlay.Dismiss();
                // The handler is detached only when the reply is processed without an exception.
                srv.getuserserialnumbersCompleted -= srv_getuserserialnumbersCompleted;
            }
            catch (Exception)
            {
                overlay.Dismiss();
                string err = "Unable to connect to database. Please try again Later. ";
                Toast.MakeText(this, err, ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Rejects an empty, null or single-space serial with a toast. Anything else, whether
        /// picked from the suggestions or typed by hand, is sent as entered for a printer lookup.
        /// </summary>
        void srlsubmitbtn_Click(object sender, EventArgs e)
        {
            if (serial_num.Text == " " || serial_num.Text == "" || serial_num.Text == null)
            {
                string temp = "Serial number cannot be empty ";
                Toast.MakeText(this, temp, ToastLength.Long).Show();
            }
            else {
                try {
                    overlay.Show(this, "Fetching Printer Details...", -1, MaskType.Black);
                    srv.getprinterdtlsAsync(serial_num.Text);
                    srv.getprinterdtlsCompleted += Srv_GetprinterdtlsCompleted;
                }
                catch (Exception) {
                    overlay.Dismiss();
                    string err = "Unable to connect to datatbase. Please try again later";
                    overlay.ShowToast(this, err, MaskType.Clear, TimeSpan.FromSeconds(3), true);
                }
            }

        }

        /// <summary>
        /// Back opens HomePage with the session extras instead of the default behaviour, because
        /// base.OnBackPressed is not called. Any overlay still showing is dismissed first.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent intent = new Intent(this, typeof(HomePage));
            string temp = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            overlay.Dismiss();
            intent.PutExtra("userid", temp);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);
        }
        /// <summary>
        /// Shows the first row's serial, party name and address, then asks whether that address is
        /// still correct. When no rows come back, a toast says so and nothing else changes.
        /// </summary>
        void Srv_GetprinterdtlsCompleted(object sender, getprinterdtlsCompletedEventArgs e)
        {
            // Detached before anything else, so this handler runs once per request even if reading
            // the reply throws.
            srv.getprinterdtlsCompleted -= Srv_GetprinterdtlsCompleted;
            try {
                FetchPrinterDetails result = e.Result;
                overlay.Dismiss();

                // Cleared before the row check, so an empty reply also blanks an address left on
                // screen by a previous serial.
                addressedt.Text = "";
                DataSet ds1 = result.prntrdtls;
                if (ds1.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read, and any further rows are ignored. These four
                    // values feed the display here, the toner colour list and the address and call
                    // submissions.
                    srl_num = ds1.Tables[0].Rows[0]["SERIAL_NUMBER"].ToString();
                    printer_type = ds1.Tables[0].Rows[0]["PRINTER_TYPE"].ToString();
                    party_name = ds1.Tables[0].Rows[0]["PARTY_NAME"].ToString();
                    printer_address = ds1.Tables[0].Rows[0]["PRINTER_ADDRESS"].ToString();
                }
                else
                {
                    overlay.ShowToast(this, "No printer details found.", MaskType.Clear, TimeSpan.FromSeconds(4), true);
                    return;
                }
                // Address segments are separated by '~'. For example, "A~B~C" splits into three
                // pieces, and the loop builds "\nA\nB\nC"; the leading newline appears because
                // every piece gets a newline in front of it.
                arr = printer_address.Split('~');
                for (int i = 0; i < arr.Length; i++)
                {
                    temp = temp + "\n" + arr[i];
                }

                // The soft keyboard is hidden for each field, and focus and cursor are removed
                // from the detail boxes, so the looked-up values are shown but cannot be edited.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);

                prntrdtlstxt.Visibility = ViewStates.Visible;
                prntrdtlsedt.Visibility = ViewStates.Visible;
                imm.HideSoftInputFromWindow(prntrdtlsedt.WindowToken, 0);
                Window.SetSoftInputMode(SoftInput.StateHidden);
                imm.HideSoftInputFromWindow(serial_num.WindowToken, 0);
                Window.SetSoftInputMode(SoftInput.StateHidden);
                serial_num.SetCursorVisible(false);
                prntrdtlsedt.Focusable = false;
                prntrdtlsedt.SetCursorVisible(false);
                // Serial on the first line and party name on the second.
                prntrdtlsedt.Text = srl_num + "\n" + party_name;
                addresstxt.Visibility = ViewStates.Visible;
                addressedt.Visibility = ViewStates.Visible;
                imm.HideSoftInputFromWindow(addressedt.WindowToken, 0);
                Window.SetSoftInputMode(SoftInput.StateHidden);
                addressedt.Focusable = false;
                addressedt.SetCursorVisible(false);
                addressedt.Text = temp;
                temp = "";
                arr = null;
                isaddresstxt.Visibility = ViewStates.Visible;
                yesnobtntr.Visibility = ViewStates.Visible;
                // Yes keeps the shown address and opens the call form; No opens the
                // replacement-address form instead.
                Button yesbtn = FindViewById<Button>(Resource.Id.yesbtn);
                Button nobtn = FindViewById<Button>(Resource.Id.nobtn);
                yesbtn.Click += yesbtn_Click;
                nobtn.Click += nobtn_Click;
            }
            catch (Exception) {
                overlay.Dismiss();

                string err = "Unable to connect to datatbase. Please try again later";
                overlay.ShowToast(this, err, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }

        /// <summary>
        /// Confirms the address by hiding the replacement-address form and showing the call-type
        /// buttons and contact fields. All three types start unchecked; calltype itself changes
        /// only when a type button is clicked.
        /// </summary>
        void yesbtn_Click(object sender, EventArgs e)
        {
            address1txt.Visibility = ViewStates.Gone;
            address2txt.Visibility = ViewStates.Gone;
            address3txt.Visibility = ViewStates.Gone;
            address1edt.Visibility = ViewStates.Gone;
            address2edt.Visibility = ViewStates.Gone;
            address3edt.Visibility = ViewStates.Gone;
            citytxt.Visibility = ViewStates.Gone;
            cityedt.Visibility = ViewStates.Gone;
            statetxt.Visibility = ViewStates.Gone;
            statedt.Visibility = ViewStates.Gone;
            pincodetxt.Visibility = ViewStates.Gone;
            pincodedt.Visibility = ViewStates.Gone;
            newadrresbtn.Visibility = ViewStates.Gone;
            prblmtypetxt.Visibility = ViewStates.Visible;
            prblmtypetr.Visibility = ViewStates.Visible;
            summary.Visibility = ViewStates.Visible;
            useremail.Visibility = ViewStates.Visible;
            usermobile.Visibility = ViewStates.Visible;
            pagecontSubmit.Visibility = ViewStates.Visible;
            usermobiletxt.Visibility = ViewStates.Visible;
            useremailtxt.Visibility = ViewStates.Visible;
            summarytxt.Visibility = ViewStates.Visible;
            contactpersonedt.Visibility = ViewStates.Visible;
            tonerbtn.Visibility = ViewStates.Visible;
            supportbtn.Visibility = ViewStates.Visible;
            pmbtn.Visibility = ViewStates.Visible;
            tonerbtn.Click += tonerbtn_Click;
            supportbtn.Click += supportbtn_Click;
            pmbtn.Click += pmbtn_Click;
            tonerbtn.Checked = false;
            pmbtn.Checked = false;
            supportbtn.Checked = false;
        }
        /// <summary>
        /// Toner call: the spinner lists colours according to printer type, the page-count box is
        /// shown and the error-detail box is hidden.
        /// </summary>
        void tonerbtn_Click(object sender, EventArgs e)
        {
            calltype = "Toner";
            tonerbtn.Checked = true;
            pmbtn.Checked = false;
            supportbtn.Checked = false;
            moredtlstxt.Visibility = ViewStates.Gone;
            moredtlstxt.Visibility = ViewStates.Visible;
            moredtlsspnnr.Visibility = ViewStates.Visible;
            // Only the exact text "B/W" limits the choice to black. Any other printer_type,
            // including an empty one, offers four colours after the placeholder.
            if (printer_type == "B/W")
            {
                List<String> spnrinfo = new List<string>();
                // Index 0 is a placeholder that submit rejects, so the user must pick a real
                // colour.
                spnrinfo.Add("--Select Toner Color--");
                spnrinfo.Add("BLACK");
                var adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerItem, spnrinfo);
                moredtlsspnnr.Adapter = adapter;
            } else
            {
                List<String> spnrinfo = new List<string>();
                spnrinfo.Add("--Select Toner Color--");
                spnrinfo.Add("BLACK");
                spnrinfo.Add("YELLOW");
                spnrinfo.Add("MAGNETA");
                spnrinfo.Add("CYAN");
                var adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerItem, spnrinfo);
                moredtlsspnnr.Adapter = adapter;
            }
            
            pagecounttxt.Visibility = ViewStates.Visible;
            pagecountedt.Visibility = ViewStates.Visible;
            pagecontSubmit.Visibility = ViewStates.Visible;
            mentionerrtxt.Visibility = ViewStates.Gone;
            mentionerredt.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Preventive-maintenance call: the spinner and the error box are hidden and the page count
        /// is shown. The pagecount read here is only a snapshot, because submit reads the box again
        /// before sending.
        /// </summary>
        void pmbtn_Click(object sender, EventArgs e)
        {
            calltype = "PM";
            pagecount = pagecountedt.Text;
            toner_template = null;
            tonerbtn.Checked = false;
            pmbtn.Checked = true;
            supportbtn.Checked = false;
            moredtlstxt.Visibility = ViewStates.Gone;
            moredtlsspnnr.Visibility = ViewStates.Gone;
            mentionerrtxt.Visibility = ViewStates.Gone;
            mentionerredt.Visibility = ViewStates.Gone;
            pagecounttxt.Visibility = ViewStates.Visible;
            pagecountedt.Visibility = ViewStates.Visible;
            pagecontSubmit.Visibility = ViewStates.Visible;

        }
       
        /// <summary>
        /// Support call: the page count is hidden, and pagecount and toner_template are both fixed
        /// to "-1". The spinner switches to the problem list, and each pick then drives the
        /// error-detail box through spinner_ItemSelected.
        /// </summary>
        void supportbtn_Click(object sender, EventArgs e)
        {
            calltype = "Support";
            pagecount = "-1";
            toner_template = "-1";
            tonerbtn.Checked = false;
            pmbtn.Checked = false;
            supportbtn.Checked = true;
            pagecounttxt.Visibility = ViewStates.Gone;
            pagecountedt.Visibility = ViewStates.Gone;
            moredtlstxt.Visibility = ViewStates.Visible;
            pagecontSubmit.Visibility = ViewStates.Visible;
            moredtlsspnnr.Visibility = ViewStates.Visible;

            List<String> spnrinfo = new List<string>();
            spnrinfo.Add("--Select Problem--");
            spnrinfo.Add("DEVICE MANAGEMENT SOFTWARE");
            spnrinfo.Add("DISPLAYS ERROR CODE");
            spnrinfo.Add("DRIVER PROBLEM");
            spnrinfo.Add("INK SPILLAGE");
            spnrinfo.Add("NOISE AT TIME OF INITALIZATION");
            spnrinfo.Add("NETWORK CONFIGURATION");
            spnrinfo.Add("NOT POWERING ON");
            spnrinfo.Add("PAPER JAM");
            spnrinfo.Add("PHOTOCOPY PROBLEM");
            spnrinfo.Add("PHYSICAL DAMAGE");
            spnrinfo.Add("PRINT QUALITY");
            spnrinfo.Add("PRINTER NOISE");
            spnrinfo.Add("SCANNER PROBLEM");
            spnrinfo.Add("TAKING MORE THAN SINGLE PAGE AT PRINTING");
            spnrinfo.Add("USER MANAGEMENT SOFTWARE");
            spnrinfo.Add("OTHER");
            var adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerItem, spnrinfo);
            // This handler is never detached, so after switching to Toner it also reacts to colour
            // picks; those always fall into its hide-and-clear branch.
            moredtlsspnnr.ItemSelected += spinner_ItemSelected;
            moredtlsspnnr.Adapter = adapter;
        }
        /// <summary>
        /// Shows the free-text box only for the two problems that need details. Any other choice
        /// hides the box and empties it, which matters because submit appends that text for every
        /// support problem.
        /// </summary>
        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (moredtlsspnnr.SelectedItem.ToString() == "DISPLAYS ERROR CODE" || moredtlsspnnr.SelectedItem.ToString() == "OTHER")
            {
                mentionerrtxt.Visibility = ViewStates.Visible;
                mentionerredt.Visibility = ViewStates.Visible;
            }
            else
            {
                mentionerrtxt.Visibility = ViewStates.Gone;
                mentionerredt.Visibility = ViewStates.Gone;
                mentionerredt.Text = "";
            }
        }
        /// <summary>
        /// The stored address is wrong: the replacement-address fields are shown and the call-type
        /// row and call fields are hidden, including the submit button, until the address reply
        /// restores them.
        /// </summary>
        void nobtn_Click(object sender, EventArgs e)
        {
            address1txt.Visibility = ViewStates.Visible;
            address2txt.Visibility = ViewStates.Visible;
            address3txt.Visibility = ViewStates.Visible;
            address1edt.Visibility = ViewStates.Visible;
            address2edt.Visibility = ViewStates.Visible;
            address3edt.Visibility = ViewStates.Visible;
            citytxt.Visibility = ViewStates.Visible;
            cityedt.Visibility = ViewStates.Visible;
            statetxt.Visibility = ViewStates.Visible;
            statedt.Visibility = ViewStates.Visible;
            pincodetxt.Visibility = ViewStates.Visible;
            pincodedt.Visibility = ViewStates.Visible;
            newadrresbtn.Visibility = ViewStates.Visible;
            prblmtypetxt.Visibility = ViewStates.Gone;
            prblmtypetr.Visibility = ViewStates.Gone;
            moredtlsspnnr.Visibility = ViewStates.Gone;
            pagecounttxt.Visibility = ViewStates.Gone;
            pagecountedt.Visibility = ViewStates.Gone;
            pagecontSubmit.Visibility = ViewStates.Gone;
            useremail.Visibility = ViewStates.Gone;
            usermobile.Visibility = ViewStates.Gone;
            useremailtxt.Visibility = ViewStates.Gone;
            usermobiletxt.Visibility = ViewStates.Gone;
            moredtlstxt.Visibility = ViewStates.Gone;
            mentionerrtxt.Visibility = ViewStates.Gone;
            mentionerredt.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Sends the replacement address. The three lines are joined with single spaces and the
        /// country is always "INDIA"; for example, lines "A", "B" and "C" are sent as "A B C". An
        /// empty field only produces a toast.
        /// </summary>
        void Newadrresbtn_Click(object sender, EventArgs e)
        {
            // Every field must hold some text.
            if (address1edt.Text != "" && address2edt.Text != "" && address3edt.Text != "" && cityedt.Text != "" && statedt.Text != "" && pincodedt.Text != "")
            {
                overlay.Show(this, "Please Wait...", -1, MaskType.Black);
                srv.sendnewcustaddrAsync(userid, srl_num, party_name, address1edt.Text + " " + address2edt.Text + " " + address3edt.Text, cityedt.Text, statedt.Text, pincodedt.Text, "INDIA");
                srv.sendnewcustaddrCompleted += Srv_SendnewcustaddrCompleted;
            }
            else {
                overlay.Dismiss();
                overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }
        /// <summary>
        /// Handles the address-change reply. On SUCCESS, the address form is emptied and hidden and
        /// the call form is shown as after Yes. On any other status, the form is emptied and hidden
        /// and the status text itself is shown as the toast.
        /// </summary>
        void Srv_SendnewcustaddrCompleted(object sender, sendnewcustaddrCompletedEventArgs e)
        {
            srv.sendnewcustaddrCompleted -= Srv_SendnewcustaddrCompleted;
            try {
                AddressChange result = e.Result;
                string temp = result.status;
                // Stored before the status check, so even a rejected request replaces the value
                // that the next LogaCall sends.
                addrreq = result.req;
                if (temp == "SUCCESS")
                {
                    address1txt.Visibility = ViewStates.Gone;
                    address2txt.Visibility = ViewStates.Gone;
                    address3txt.Visibility = ViewStates.Gone;
                    address1edt.Visibility = ViewStates.Gone;
                    address1edt.Text = "";
                    address2edt.Visibility = ViewStates.Gone;
                    address2edt.Text = "";
                    address3edt.Visibility = ViewStates.Gone;
                    address3edt.Text = "";
                    citytxt.Visibility = ViewStates.Gone;
                    cityedt.Visibility = ViewStates.Gone;
                    cityedt.Text = "";
                    statetxt.Visibility = ViewStates.Gone;
                    statedt.Text = "";
                    statedt.Visibility = ViewStates.Gone;
                    pincodetxt.Visibility = ViewStates.Gone;
                    pincodedt.Text = "";
                    pincodedt.Visibility = ViewStates.Gone;
                    newadrresbtn.Visibility = ViewStates.Gone;
                    prblmtypetxt.Visibility = ViewStates.Visible;
                    prblmtypetr.Visibility = ViewStates.Visible;
                    summary.Visibility = ViewStates.Visible;
                    useremail.Visibility = ViewStates.Visible;
                    usermobile.Visibility = ViewStates.Visible;
                    pagecontSubmit.Visibility = ViewStates.Visible;
                    usermobiletxt.Visibility = ViewStates.Visible;
                    useremailtxt.Visibility = ViewStates.Visible;
                    summarytxt.Visibility = ViewStates.Visible;
                    contactpersonedt.Visibility = ViewStates.Visible;
                    // contactpersontxt is not bound in OnCreate, so this null check keeps the line
                    // from throwing.
                    if (contactpersontxt != null)
                    {
                        contactpersontxt.Visibility = ViewStates.Visible;
                    }
                    tonerbtn.Visibility = ViewStates.Visible;
                    supportbtn.Visibility = ViewStates.Visible;
                    pmbtn.Visibility = ViewStates.Visible;
                    // The type handlers are attached here as well as in yesbtn_Click, because this
                    // path reaches the call form without Yes being clicked.
                    tonerbtn.Click += tonerbtn_Click;
                    tonerbtn.Checked = false;
                    supportbtn.Click += supportbtn_Click;
                    supportbtn.Checked = false;
                    pmbtn.Click += pmbtn_Click;
                    pmbtn.Checked = false;
                    overlay.ShowToast(this, "Success!", MaskType.Clear, TimeSpan.FromSeconds(3), true);

                }
                else
                {
                    // On failure, the call-type row stays hidden and only the service's status
                    // text tells the user what happened.
                    address1txt.Visibility = ViewStates.Gone;
                    address2txt.Visibility = ViewStates.Gone;
                    address3txt.Visibility = ViewStates.Gone;
                    address1edt.Visibility = ViewStates.Gone;
                    address1edt.Text = "";
                    address2edt.Visibility = ViewStates.Gone;
                    address2edt.Text = "";
                    address3edt.Visibility = ViewStates.Gone;
                    address3edt.Text = "";
                    citytxt.Visibility = ViewStates.Gone;
                    cityedt.Visibility = ViewStates.Gone;
                    cityedt.Text = "";
                    statetxt.Visibility = ViewStates.Gone;
                    statedt.Text = "";
                    statedt.Visibility = ViewStates.Gone;
                    pincodetxt.Visibility = ViewStates.Gone;
                    pincodedt.Text = "";
                    pincodedt.Visibility = ViewStates.Gone;
                    newadrresbtn.Visibility = ViewStates.Gone;
                    overlay.ShowToast(this, temp, MaskType.Clear, TimeSpan.FromSeconds(3), true);
                }
            }
            catch (Exception) {
                overlay.Dismiss();
                overlay.ShowToast(this, "unable to connect to database. Please try again later", MaskType.Clear, TimeSpan.FromSeconds(3), true);

            }
            }
        /// <summary>
        /// Checks the inputs for the current calltype and sends LogaCall. The overlay is shown
        /// first and dismissed on every rejected path; if no type has been chosen, the last else
        /// rejects the submit.
        /// </summary>
        void PagecontSubmit_Click(object sender, EventArgs e)
        {
            overlay.Show(this, "Please wait", -1, MaskType.Black);
            if (calltype == "Toner")
            {
                toner_template = moredtlsspnnr.SelectedItem.ToString();
                pagecount = pagecountedt.Text;
                // These null tests accept empty text. What rejects an unchosen colour is the
                // comparison with the spinner placeholder.
                if (usermobile.Text != null && useremail.Text != null && pagecount != null && moredtlsspnnr.SelectedItem.ToString() != "--Select Toner Color--" && moredtlsspnnr.SelectedItem.ToString() != "--Select Problem--")
                {
                    // The last argument carries the problem text; toner and PM calls send "-1"
                    // there.
                    srv.LogaCallAsync(userid, srl_num, calltype, summary.Text, usermobile.Text, useremail.Text, toner_template, pagecount, addrreq, "-1");
                    srv.LogaCallCompleted += Srv_LogaCallCompleted;
                }
                else
                {
                    overlay.Dismiss();
                    overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
                }
            }
            else if (calltype == "PM")
            {
                // PM always sends "-1" as the toner value, which replaces the null set by
                // pmbtn_Click.
                toner_template = "-1";
                pagecount = pagecountedt.Text;
                if (usermobile.Text != null && useremail.Text != null && pagecount != null)
                {
                    srv.LogaCallAsync(userid, srl_num, calltype, summary.Text, usermobile.Text, useremail.Text, toner_template, pagecount, addrreq, "-1");
                    srv.LogaCallCompleted += Srv_LogaCallCompleted;
                }
                else
                {
                    overlay.Dismiss();
                    overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
                }

            }
            else if (calltype == "Support")
            {
                // Problems that need details are sent as the problem, a space and the details. All
                // other problems are sent as the problem followed by " : " and the detail text,
                // which the selection handler has normally emptied; for example, PAPER JAM is sent
                // as "PAPER JAM : ". pagecount and toner_template keep the "-1" set by
                // supportbtn_Click.
                if (moredtlsspnnr.SelectedItem.ToString() == "DISPLAYS ERROR CODE" || moredtlsspnnr.SelectedItem.ToString() == "OTHER")
                {
                    if (usermobile.Text != null && useremail.Text != null && mentionerredt.Text != null && moredtlsspnnr.SelectedItem.ToString() != "--Select Problem--")
                    {
                        srv.LogaCallAsync(userid, srl_num, calltype, summary.Text, usermobile.Text, useremail.Text, toner_template, pagecount, addrreq, moredtlsspnnr.SelectedItem?.ToString() + " " + mentionerredt.Text);
                        srv.LogaCallCompleted += Srv_LogaCallCompleted;
                    }
                    else {
                        overlay.Dismiss();
                        overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
                    }
                }
                else
                {
                    if (usermobile.Text != null && useremail.Text != null && moredtlsspnnr.SelectedItem.ToString() != "--Select Problem--")
                    {
                        srv.LogaCallAsync(userid, srl_num, calltype, summary.Text, usermobile.Text, useremail.Text, toner_template, pagecount, addrreq, moredtlsspnnr.SelectedItem?.ToString() + " : " + mentionerredt.Text);
                        srv.LogaCallCompleted += Srv_LogaCallCompleted;
                    }
                    else
                    {
                        overlay.Dismiss();
                        overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
                    }

                }
            }
            else
            {
                overlay.Dismiss();
                overlay.ShowToast(this, "Please fill all the fields before submitting", MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }
        /// <summary>
        /// A pstat of "S" counts as success: the form is cleared and outmsg is shown. Any other
        /// status shows outmsg and keeps the form filled so the user can try again.
        /// </summary>
        void Srv_LogaCallCompleted(object sender, LogaCallCompletedEventArgs e)
        {
            srv.LogaCallCompleted -= Srv_LogaCallCompleted;
            try {
                // Dismissed before e.Result is read, so a failed reply does not leave the overlay
                // showing when the catch shows its toast.
                overlay.Dismiss();
                LogCall result = e.Result;
                outmsg = result.outmsg;
                status = result.pstat;
                if (status == "S")
                {
                    clearcall();
                    overlay.ShowToast(this, outmsg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
                }
                else
                {
                    overlay.ShowToast(this, outmsg, MaskType.Clear, TimeSpan.FromSeconds(6), true);
                }
            }
            catch (Exception) {
                string err = "Unable to connect to database";
                overlay.ShowToast(this, err, MaskType.Clear, TimeSpan.FromSeconds(3), true);
            }
        }
        /// <summary>
        /// Returns the screen to the serial-entry state by hiding every part of the form and
        /// emptying its inputs. It also resets temp, printer_address, arr and addrreq, so the next
        /// call starts without an address request. calltype, srl_num and printer_type keep their
        /// values until the next type click or lookup.
        /// </summary>
        void clearcall()
        {
            prblmtypetxt.Visibility = ViewStates.Gone;
            prblmtypetr.Visibility = ViewStates.Gone;
            serial_num.Text = "";
            newadrresbtn.Visibility = ViewStates.Gone;
            tonerbtn.Visibility = ViewStates.Gone;
            supportbtn.Visibility = ViewStates.Gone;
            pmbtn.Visibility = ViewStates.Gone;
            prntrdtlstxt.Visibility = ViewStates.Gone;
            prntrdtlsedt.Visibility = ViewStates.Gone;
            prntrdtlsedt.Text = "";
            addresstxt.Visibility = ViewStates.Gone;
            addressedt.Visibility = ViewStates.Gone;
            addressedt.Text = "";
            isaddresstxt.Visibility = ViewStates.Gone;
            yesnobtntr.Visibility = ViewStates.Gone;
            mentionerrtxt.Visibility = ViewStates.Gone;
            mentionerredt.Visibility = ViewStates.Gone;
            mentionerredt.Text = "";
            pagecounttxt.Visibility = ViewStates.Gone;
            pagecountedt.Visibility = ViewStates.Gone;
            pagecountedt.Text = "";
            prntrdtlsedt.Text = "";
            pagecontSubmit.Visibility = ViewStates.Gone;
            moredtlstxt.Visibility = ViewStates.Gone;
            moredtlsspnnr.Visibility = ViewStates.Gone;
            // Moves the spinner back to its placeholder at index 0, which submit rejects.
            moredtlsspnnr.SetSelection(0);
            mntnprblmtxt.Visibility = ViewStates.Gone;
            mntnprblmedt.Visibility = ViewStates.Gone;
            mntnprblmedt.Text = "";
            summary.Visibility = ViewStates.Gone;
            summarytxt.Visibility = ViewStates.Gone;
            summary.Text = "";
            usermobile.Visibility = ViewStates.Gone;
            usermobile.Text = "";
            usermobiletxt.Visibility = ViewStates.Gone;
            useremail.Text = "";
            useremail.Visibility = ViewStates.Gone;
            useremailtxt.Visibility = ViewStates.Gone;
            temp = "";
            printer_address = "";
            addrreq = "-1";
            address1txt.Visibility = ViewStates.Gone;
            address2txt.Visibility = ViewStates.Gone;
            address3txt.Visibility = ViewStates.Gone;
            address1edt.Visibility = ViewStates.Gone;
            address1edt.Text = "";
            address2edt.Visibility = ViewStates.Gone;
            address2edt.Text = "";
            address3edt.Visibility = ViewStates.Gone;
            address3edt.Text = "";
            citytxt.Visibility = ViewStates.Gone;
            cityedt.Visibility = ViewStates.Gone;
            cityedt.Text = "";
            statetxt.Visibility = ViewStates.Gone;
            statedt.Visibility = ViewStates.Gone;
            statedt.Text = "";
            pincodetxt.Visibility = ViewStates.Gone;
            pincodedt.Visibility = ViewStates.Gone;
            pincodedt.Text = "";
            arr = null;
        }
        /// <summary>
        /// Suggestion adapter for the serial box. Its items come directly from OriginalItems, which
        /// the filter replaces with the matches. The filter is created on first request and keeps
        /// the array it saw then as its full data.
        /// </summary>
        public class SearchAdapter : BaseAdapter, IFilterable
        {
            private readonly Context context;

            public SearchAdapter(Context context) : base()
            {
                this.context = context;
            }

            public string[] OriginalItems
            {
                get;
                set;
            }


            public override int Count
            {
                get
                {
                    // OriginalItems must be set before the list asks for Count, or this property
                    // throws.
                    return OriginalItems.Length;
                }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                return OriginalItems[position];
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A new row view is inflated for every position; the convertView passed in is not
                // reused.
                convertView = View.Inflate(context, Resource.Layout.search_completion_item_layout, null);
                convertView.FindViewById<TextView>(Resource.Id.resSug).Text = OriginalItems[position];
                return convertView;
            }
            ArrayFilterr filterr;
            public Filter Filter
            {
                get
                {
                    // Built only once. Because OriginalData is copied at that moment, later
                    // narrowing of OriginalItems by PublishResults does not shrink the set the
                    // filter searches.
                    if (filterr == null)
                    {
                        filterr = new ArrayFilterr();
                        filterr.OriginalData = OriginalItems;
                        filterr.SAdapter = this;
                    }
                    return filterr;
                }
            }
        }



        /// <summary>
        /// Case-insensitive substring filter over OriginalData that writes its matches back into
        /// the adapter's OriginalItems.
        /// </summary>
        public class ArrayFilterr : Filter
        {

            public string[] OriginalData
            {
                get;
                set;
            }
            public SearchAdapter SAdapter
            {
                get;
                set;
            }

            /// <summary>
            /// A null or empty constraint returns the full list. Otherwise, every item whose
            /// upper-cased text contains the upper-cased constraint is kept in order; for example,
            /// "ab" against "XAB1", "ZZ" and "ab9" yields "XAB1" and "ab9".
            /// </summary>
            protected override Filter.FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                FilterResults result = new FilterResults();
                if (constraint == null || constraint.Length() == 0)
                {
                    result.Values = OriginalData;
                    result.Count = OriginalData.Length;
                }
                else
                {
                    // The array is sized for the case where every item matches. Unused slots stay
                    // null and are removed below.
                    string[] ds = new string[OriginalData.Length];
                    int i = 0;
                    foreach (String d in OriginalData)
                    {
                        if (d.ToUpperInvariant().Contains(constraint.ToString().ToUpperInvariant()))
                        {
                            ds[i] = d;
                            i++;
                        }

                    }

                    // This also drops any empty source strings, since IsNullOrEmpty cannot tell
                    // them apart from unused slots.
                    ds = ds.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                    result.Values = ds;
                    result.Count = ds.Length;
                }
                return result;

            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, Filter.FilterResults results)
            {
                // When nothing matches, the adapter is invalidated and OriginalItems keeps its
                // previous contents. Otherwise, the matches become the items and the list redraws.
                if (results.Count == 0)
                {
                    SAdapter.NotifyDataSetInvalidated();
                }
                else
                {
                    SAdapter.OriginalItems = (string[])results.Values;
                    SAdapter.NotifyDataSetChanged();
                }
            }
        }
    }
}
