// Stand-in for Xamarin's Android.App: activities, their attribute, the application context and the
// dialogs SydeRio shows. Lifecycle and screen changes go through the Host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        readonly Dictionary<int, Dialog> dialogs = new Dictionary<int, Dialog>();

        internal View Content { get; private set; }

        public Intent Intent { get; set; }

        public ActionBar ActionBar { get; } = new ActionBar();

        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void Create() => OnCreate(null);

        public void SetContentView(int layoutResID) => Content = Inflater.Inflate(this, layoutResID);

        public View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Host.Finish(this);

        public void ShowDialog(int id)
        {
            // A null from OnCreateDialog is cached, so later calls with that id show nothing and
            // never ask again; Android throws IllegalArgumentException when OnCreateDialog gives
            // no dialog.
            if (!dialogs.TryGetValue(id, out var dialog))
                dialogs[id] = dialog = OnCreateDialog(id);
            dialog?.Show();
        }

        protected virtual Dialog OnCreateDialog(int id) => null;

        /// <summary>
        /// Both cursor calls do nothing here. Android ties a managed cursor to the activity's
        /// lifecycle and closes it when the activity is destroyed.
        /// </summary>
        public void StartManagingCursor(ICursor c) { }

        public void StopManagingCursor(ICursor c) { }
    }

    public class ActionBar : Java.Lang.Object
    {
        public void SetBackgroundDrawable(Graphics.Drawables.Drawable d) { }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Owner = context; }

        internal Context Owner { get; }

        public void Show() => Host.Show(this);

        public void Cancel() => Dismiss();

        public void Dismiss() => Host.Close(this);
    }

    public class AlertDialog : Dialog
    {
        internal readonly (string Text, EventHandler<DialogClickEventArgs> Click)[] Buttons =
            new (string, EventHandler<DialogClickEventArgs>)[2];

        protected AlertDialog(Context context) : base(context) { }

        internal string Title { get; private set; }

        internal string Message { get; private set; }

        public void SetTitle(string title) => Title = title;

        public void SetMessage(string message) => Message = message;

        /// <summary>
        /// The icon id is ignored; only the title, message and the two button slots are kept for
        /// Host to report.
        /// </summary>
        public void SetIcon(int iconId) { }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[0] = (text, handler);

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Buttons[1] = (text, handler);

        public class Builder
        {
            readonly Context context;

            public Builder(Context context) { this.context = context; }

            public AlertDialog Create() => new AlertDialog(context);
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.callBack = callBack;
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            SetTitle("Set date");
        }

        internal DateTime Date { get; private set; }

        internal void Set(DateTime date)
        {
            Date = date;
            Dismiss();
            callBack?.Invoke(this, new DateSetEventArgs(date));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) { Date = date; }

            public DateTime Date { get; }
        }
    }
}
