/*
 * Lets a user build a spare-parts order for one task and submit it through the
 * OracleLiveConnection web service. OnCreate reads the session extras and opens the local
 * userinfo.db. call_load then fills the autocomplete list with every DESC value of the Spares
 * table and closes the database. Additem_Click turns the chosen text into a cart row with the
 * item, a quantity spinner and a Remove button, up to five rows. Submitspare_Click gathers codes
 * and quantities into comma-joined strings, and after confirmation call_sendspareparts sends them
 * with the task number. The reply opens SpareSent on status S; any other status shows the server
 * message and empties the cart.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FlyOutMenu;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SydeRio.OracleLiveConnection;

namespace SydeRio
{
    /// <summary>
    /// NoHistory drops this screen from the back stack once it is left, so OnBackPressed rebuilds
    /// the way back by starting TaskDetails with the task number and session extras.
    /// </summary>
    [Activity(Label = "Raise Part", Icon = "@drawable/Icon", Theme = "@style/MyTheme", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class RaisePart : Activity
    {
        static readonly string path = Android.App.Application.Context.FilesDir.Path;
        public AndroidHUD.AndHUD overlay = new AndroidHUD.AndHUD();
        SearchAdapter adapter;
        /// <summary>
        /// Session values copied from the Intent in OnCreate and forwarded on every navigation.
        /// </summary>
        string userprofile, taskno, userid, usertype, contractid, city;
        DataSet ds = new DataSet();
        Service1 srv = new Service1();
        TextView spareTextView, sparetext;
        Button btnremove, additem, submitspare;
        TableRow tr;
        SQLiteDatabase sqlDB;
        EditText tv;
        /// <summary>
        /// Next id for a cart row and its Remove button. It grows only when a row is actually
        /// added, so ids stay distinct even after removals.
        /// </summary>
        int i;
        string mobno;
        /// <summary>
        /// Comma-joined item codes and quantities from the last Submitspare_Click, read by
        /// call_sendspareparts once the user confirms.
        /// </summary>
        string totitemtrimmed, totqtytrimmed, category, cse_userid;
        int totrowcount;
        Spinner qty;
        TableLayout sparecart;
        AutoCompleteTextView sparedetails;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RaisePart);
            taskno = Intent.GetStringExtra("tskno") ?? "Error occured while retrieving task number";
            mobno = Intent.GetStringExtra("mobno") ?? "";
            userprofile = Intent.GetStringExtra("userprofile") ?? "";
            userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";
            cse_userid = Intent.GetStringExtra("cse_userid") ?? "";
            category = Intent.GetStringExtra("category") ?? "";
            usertype = Intent.GetStringExtra("usertype") ?? " ";
            contractid = Intent.GetStringExtra("contractid") ?? " ";
            city = Intent.GetStringExtra("city") ?? " ";


            //Request Spares

            spareTextView = FindViewById<TextView>(Resource.Id.tftext);
            sparedetails = FindViewById<AutoCompleteTextView>(Resource.Id.spare_details);
            additem = FindViewById<Button>(Resource.Id.additem);
            submitspare = FindViewById<Button>(Resource.Id.submit_spare);
            sparetext = FindViewById<TextView>(Resource.Id.submit_spare);
            sparecart = FindViewById<TableLayout>(Resource.Id.spare_cart);

            var menu = FindViewById<FlyOutContainer>(Resource.Id.menu);
            View profile = FindViewById<View>(Resource.Id.imgProfile);

            string pathToDatabase = System.IO.Path.Combine(path, "userinfo.db");
            // The same userinfo.db as the login screen. It is read for the Spares list, then closed,
            // and opened again on logout.
            sqlDB = SQLiteDatabase.OpenOrCreateDatabase(pathToDatabase, null);

            LinearLayout layouthome, layoutlogout, layoutchangepassword;
            layouthome = FindViewById<LinearLayout>(Resource.Id.layouthome);
            layoutlogout = FindViewById<LinearLayout>(Resource.Id.layoutlogout);
            layoutchangepassword = FindViewById<LinearLayout>(Resource.Id.layoutchangepassword);

            profile.Click += delegate { menu.AnimatedOpened = !menu.AnimatedOpened; };
                layouthome.Click += delegate
                {
                    if (menu.AnimatedOpened)
                    {
                        var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                        overlay.Dismiss();

                        Intent intent = new Intent(this, typeof(HomePage));
                        intent.PutExtra("userid", userid);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("userprofile", userprofile);
                        intent.PutExtra("usertype", usertype);
                        intent.PutExtra("contractid", contractid);
                        intent.PutExtra("city", city);
                        StartActivity(intent);
                    }
                };

                layoutlogout.Click += delegate
                {
                    if (menu.AnimatedOpened)
                    {
                        // Clears loggedIn on the Userdetails row with id 0 and closes the database
                        // again before opening LoginPage and finishing this activity.
                        sqlDB = SQLiteDatabase.OpenOrCreateDatabase(pathToDatabase, null);

                        ContentValues newValues = new ContentValues();
                        newValues.Put("loggedIn", 0);
                        string sqlWhere = "id=" + 0;
                        sqlDB.Update("Userdetails", newValues, sqlWhere, null);
                        sqlDB.Close();

                        StartActivity(typeof(LoginPage));
                        Finish();
                    }
                };

                layoutchangepassword.Click += delegate
                {
                    if (menu.AnimatedOpened)
                    {
                        var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

                        overlay.Dismiss();

                        Intent intent = new Intent(this, typeof(ChangePassword));
                        intent.PutExtra("userid", userid);
                        intent.PutExtra("mobno", mobno);
                        intent.PutExtra("userprofile", userprofile);
                        intent.PutExtra("usertype", usertype);
                        intent.PutExtra("contractid", contractid);
                        intent.PutExtra("city", city);
                        StartActivity(intent);
                    }
                };

            try
            {
                // call_load runs synchronously on the UI thread, so the overlay is dismissed right
                // after it returns. A failure in the query or the adapter setup lands in the catch
                // with the connection toast.
                overlay.Show(this, "Loading Spares, Plaese Wait...", progress: -1, maskType: AndroidHUD.MaskType.Black);
                call_load();
                overlay.Dismiss();
            }
            catch (Exception)
            {
                overlay.Dismiss();
                var toast = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, toast, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }
            // The add and submit handlers are attached after the load, whether or not it
            // succeeded.
            additem.Click += Additem_Click;
            submitspare.Click += Submitspare_Click;


        }

        void call_load()
        {
            sparedetails = FindViewById<AutoCompleteTextView>(Resource.Id.spare_details);
            // A threshold of 1 starts offering suggestions after the first typed character.
            sparedetails.Threshold = 1;

            string[] spinnerData;

            // Reads the DESC value of every Spares row; the cursor's Count sizes spinnerData, so
            // each row gets a slot.
            ICursor c = sqlDB.RawQuery("SELECT DESC FROM Spares", null);
            StartManagingCursor(c);

            // get the # of rows in the results
            int count = c.Count;

            // get the names of the columns
            string[] fieldNames = new string[] { c.GetColumnName(0) };


            // initialize spinnerData to the number of rows returned
            spinnerData = new string[count];
            if (c.MoveToFirst())

            {
                int rowcntr = 0;

                do
                {
                    // spinnerData starts out as nulls, and += on a null string yields just the
                    // appended text, so each slot ends up holding exactly one DESC value.
                    spinnerData[rowcntr] += c.GetString(c.GetColumnIndex("DESC"));

                    rowcntr++;
                } while (c.MoveToNext());
            }

            StopManagingCursor(c);
            c.Close();
            // This closes the shared sqlDB, so any later use must reopen it.
            sqlDB.Close();

            // The full description list is handed to the adapter as OriginalItems, and the adapter
            // is bound to the autocomplete field.
            SearchAdapter Adapter = new SearchAdapter(this);
            Adapter.OriginalItems = spinnerData;
            sparedetails.Adapter = Adapter;


        }
        private void Additem_Click(object sender, EventArgs e)

        {
            TableRow.LayoutParams txtlayoutparams = new TableRow.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1.0f);

            // Empty text and any text shorter than three characters count as no selection. For
            // example, "AB" is rejected with a toast while "ABC" is accepted.
            if (sparedetails.Text == "" || sparedetails.Text == " " || sparedetails.Text == null || sparedetails.Text.Length == 1 || sparedetails.Text.Length == 2)
            {
                var toast = "Please select the item to be added.";
                overlay.ShowToast(this, toast, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(4), true);
            }
            else
            {
                spareTextView.Visibility = ViewStates.Visible;
                var matCode = Regex.Split(sparedetails.Text, Regex.Escape("||"))[0];

                btnremove = new Button(this);
                btnremove.Text = "Remove";
                // The button and its row share the id i, so Btnremove_Click can find the row from
                // the button's id. The row matches first because a view checks its own id before
                // its children's.
                btnremove.Id = i;
                btnremove.Click += Btnremove_Click;

                // Quantities 1 to 9 are offered. Submitspare_Click reads the spinner's selected
                // item directly.
                var items = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9" };

                var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, items);
                qty = new Spinner(this);
                qty.Adapter = adapter;
                tr = new TableRow(this);
                tr.Id = i;
                tv = new EditText(this);
                tv.TextSize = 15;
                tv.Text = sparedetails.Text;
                // The item cell is made non-focusable and cursorless so it reads as a fixed label,
                // and the soft keyboard is kept hidden.
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromInputMethod(tv.WindowToken, 0);
                Window.SetSoftInputMode(SoftInput.StateHidden);
                tv.Focusable = false;
                tv.SetCursorVisible(false);
                tv.SetMaxLines(10);
                tv.LayoutParameters = txtlayoutparams;
                qty.LayoutParameters = txtlayoutparams;
                qty.SetGravity(GravityFlags.CenterVertical);
                btnremove.LayoutParameters = txtlayoutparams;
                btnremove.Gravity = GravityFlags.CenterVertical;
                // Child order matters: Submitspare_Click reads the item text from index 0 and the
                // spinner from index 1.
                tr.AddView(tv, 0);
                tr.AddView(qty, 1);
                tr.AddView(btnremove, 2);
                // The cart holds at most five rows. With 0 to 4 rows the new row is added and i
                // advances; with 5, the row just built is discarded and a toast is shown.
                if (sparecart.ChildCount < 5)
                {
                    sparecart.AddView(tr);
                    i++;
                }
                else
                {
                    var toast_msg = "Maximum Number of spares added.";
                    overlay.ShowToast(this, toast_msg, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(5), true);
                }


                qty.ItemSelected += qty_ItemSelected;

            }

            // Whether or not a row was added, the search field is cleared and the keyboard is
            // hidden, ready for the next pick.
            sparedetails.Text = "";
            InputMethodManager imm1 = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            imm1.HideSoftInputFromWindow(sparedetails.WindowToken, 0);

        }

        void qty_ItemSelected(object sender, EventArgs e)
        {
            Spinner item = (Spinner)sender;
            var sno = item.Id;
            var selected_text = item.SelectedItem.ToString();
        }

        private void Btnremove_Click(object sender, EventArgs e)
        {
            // Looks up the row carrying the pressed button's id and removes it; when the last row
            // goes, the cart heading is hidden again.
            int buttonId = ((Button)sender).Id;
            TableRow rw = (TableRow)sparecart.FindViewById(buttonId);
            sparecart.RemoveView(rw);
            if (sparecart.ChildCount == 0)
            {
                spareTextView.Visibility = ViewStates.Gone;
            }

        }

        private void Submitspare_Click(object s, EventArgs es)

        {
            // Collects one item code and one quantity per cart row into parallel arrays, in row
            // order.
            totrowcount = sparecart.ChildCount;
            string[] itemarry = new string[totrowcount];
            string[] qtyarry = new string[totrowcount];
            string totitem;
            string totqty;


            for (var i = 0; i < totrowcount; i++)
            {
                View v = sparecart.GetChildAt(i);
                if (v is TableRow)
                {
                    TableRow row = (TableRow)v;


                    EditText itemtxt = row.GetChildAt(0) as EditText;
                    Spinner qtyspinner = row.GetChildAt(1) as Spinner;
                    // Regex.Escape makes "||" a literal separator, and the text before the first
                    // "||" is taken as the item code; text without "||" is kept whole.
                    string itemcode = Regex.Split(itemtxt.Text, Regex.Escape("||"))[0];
                    itemarry[i] = itemcode;
                    qtyarry[i] = qtyspinner.SelectedItem.ToString();
                }
            }
            // For rows "A1||x" with quantity 2 and "B7||y" with quantity 1, totitem is "A1,B7" and
            // totqty is "2,1". An empty cart joins to an empty string, which call_sendspareparts
            // rejects. TrimEnd removes the commas left by unfilled trailing slots.
            totitem = string.Join(",", itemarry);
            totqty = string.Join(",", qtyarry);
            totitemtrimmed = totitem.TrimEnd(',');
            totqtytrimmed = totqty.TrimEnd(',');


            // Nothing is sent until the user confirms: Yes calls call_sendspareparts and No only
            // closes the dialog.
            var builder = new AlertDialog.Builder(this);
            var alertdialog = builder.Create();
            alertdialog.SetTitle("Submit Spare Order");
            alertdialog.SetIcon(Resource.Drawable.Icon);
            alertdialog.SetMessage("Are you sure to Submit? ");
            alertdialog.SetButton("Yes", (sender, e) =>
            {
                call_sendspareparts();
            });
            alertdialog.SetButton2("No", (sender, e) =>
            {
                alertdialog.Cancel();
            });
            alertdialog.Show();

        }

        void call_sendspareparts()
        {

            // An empty cart shows a toast instead of calling the service.
            if ((totitemtrimmed == "") || (totqtytrimmed == ""))
            {
                overlay.ShowToast(this, "Please add items before submitting", AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(4), true);
            }
            else
            {
                overlay.Show(this, "Submitting...", progress: -1, maskType: AndroidHUD.MaskType.Black);
                // The order goes out with the task number, the comma-joined codes and quantities,
                // the user id and the mobile number. The reply arrives through
                // sendspareorderCompleted.
                srv.sendspareorderAsync(taskno, totitemtrimmed, totqtytrimmed, userid, mobno);
                srv.sendspareorderCompleted += SrvOnSendsparedtlsCompleted;
            }


        }

        private void SrvOnSendsparedtlsCompleted(object sender, sendspareorderCompletedEventArgs e)
        {

            overlay.Dismiss();
            // The handler is detached on each reply, so the next submit gets one callback.
            srv.sendspareorderCompleted -= SrvOnSendsparedtlsCompleted;
            try
            {
                SendSpareDetails reply = e.Result;
                var status = reply.status;
                var message = reply.disp_status;
                // Status S opens SpareSent with the service's display message as result. Any other
                // status shows that message and empties the cart, so the order has to be built
                // again.
                if (status == "S")
                {
                    Intent intent = new Intent(this, typeof(SpareSent));
                    intent.PutExtra("mobno", mobno);
                    intent.PutExtra("userid", userid);
                    intent.PutExtra("taskno", taskno);
                    intent.PutExtra("result", message);
                    intent.PutExtra("userprofile", userprofile);
                    intent.PutExtra("category", category);
                    intent.PutExtra("cse_userid", cse_userid);
                    intent.PutExtra("usertype", usertype);
                    intent.PutExtra("contractid", contractid);
                    intent.PutExtra("city", city);
                    StartActivity(intent);
                }
                else
                {
                    overlay.Dismiss();
                    overlay.ShowToast(this, message, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(4), true);
                    sparecart.RemoveAllViews();
                }
            }
            catch (Exception)
            {
                // Reading e.Result or its fields can throw, for example when the request failed.
                // The user then sees the connection toast and the cart is kept.
                var toast = "Unable to connect to database. Please try again Later. ";
                overlay.ShowToast(this, toast, AndroidHUD.MaskType.Clear, TimeSpan.FromSeconds(6), true);
            }

        }

        public override void OnBackPressed()
        {
            // Back reopens TaskDetails for the same task number; base.OnBackPressed is not called.
            var userid = Intent.GetStringExtra("userid") ?? "Error occured while retrieving user id";

            overlay.Dismiss();

            Intent intent = new Intent(this, typeof(TaskDetails));
            intent.PutExtra("userid", userid);
            intent.PutExtra("tskno", taskno);
            intent.PutExtra("mobno", mobno);
            intent.PutExtra("userprofile", userprofile);
            intent.PutExtra("category", category);
            intent.PutExtra("cse_userid", cse_userid);
            intent.PutExtra("usertype", usertype);
            intent.PutExtra("contractid", contractid);
            intent.PutExtra("city", city);
            StartActivity(intent);

        }
    }
}
