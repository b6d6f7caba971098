// Stand-in for the phone: runs an app's activities over a back stack on one main thread, inflates
// their layouts, and lets a user (the Device console or a test) see the screen and act on it.
// Settings: ANDROID_FILES_DIR, the app's files folder (default ./files); ANDROID_DENSITY (1.5).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class Host
    {
        static readonly MainThread mainThread = new MainThread();
        static readonly List<Activity> stack = new List<Activity>();
        static Dictionary<int, string> idNames = new Dictionary<int, string>();
        static Dictionary<string, int> ids;
        static Dictionary<int, string> layouts;
        static Dialog dialog;
        static bool killed;
        static bool toastShowing;
        static string overlay;
        static Context overlayOwner;
        static int reported;

        /// <summary>Every toast, overlay text and dialog shown since launch, in order.</summary>
        public static List<string> Shown { get; } = new List<string>();

        public static Activity Top => stack.LastOrDefault();

        public static bool Ended => killed || Top == null;

        public static Dialog Dialog => dialog != null && dialog.Owner == Top ? dialog : null;

        /// <summary>The overlay text (AndHUD) of the top screen, or null.</summary>
        public static string Overlay => overlayOwner == Top ? overlay : null;

        internal static Assembly App { get; private set; }

        internal static string FilesDir { get; private set; }

        public static void Launch(Assembly app)
        {
            App = app;
            stack.Clear();
            mainThread.Queue.Clear();
            Shown.Clear();
            dialog = null;
            overlay = null;
            killed = false;
            reported = 0;
            FilesDir = Path.GetFullPath(Environment.GetEnvironmentVariable("ANDROID_FILES_DIR") ?? "files");
            Directory.CreateDirectory(FilesDir);
            Application.Context = new Application();
            idNames = Resources("Id").ToDictionary(field => (int)field.GetRawConstantValue(), field => field.Name);
            ids = idNames.ToDictionary(pair => pair.Value, pair => pair.Key);
            layouts = Resources("Layout").ToDictionary(field => (int)field.GetRawConstantValue(), field => field.Name);
            var main = app.GetTypes().Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() => Start(Application.Context, new Intent(Application.Context, main)));
        }

        public static void Tap(string target)
        {
            var button = (Dialog as AlertDialog)?.Buttons.FirstOrDefault(b => b.Text == target);
            if (button?.Text != null)
                Run(() =>
                {
                    button.Value.Click?.Invoke(dialog, new DialogClickEventArgs());
                    dialog?.Dismiss();
                });
            else
                Tap(Find(target));
        }

        public static void Tap(View view)
        {
            OnScreen(view);
            if (view.Enabled)
                Run(() => Bubble(view));
        }

        public static void Type(string target, string text)
        {
            if (OnScreen(Find(target)) is not EditText edit)
                throw new ArgumentException(target + " takes no text");
            Run(() =>
            {
                edit.Text = text;
                (edit as AutoCompleteTextView)?.Typed();
            });
        }

        public static void Pick(string target, int position)
        {
            var view = OnScreen(Find(target));
            if (view is AutoCompleteTextView auto && position >= 0 && position < auto.Suggestions.Count)
                Run(() => auto.Choose(position));
            else if (view is Spinner spinner && position >= 0 && position < (spinner.Adapter?.Count ?? 0))
                Run(() => spinner.SetSelection(position));
            else
                throw new ArgumentException($"{target} has no item {position}");
        }

        public static void Date(DateTime date)
        {
            if (Dialog is not DatePickerDialog picker)
                throw new ArgumentException("No date picker is open");
            Run(() => picker.Set(date));
        }

        public static void Back() => Run(() =>
        {
            if (Dialog != null)
                Dialog.Cancel();
            else
                Top?.OnBackPressed();
        });

        /// <summary>The visible views of the top screen, depth-first in child order.</summary>
        public static List<View> Views() => Visible(Top?.Content).ToList();

        /// <summary>A visible view by its number in Views() (from 1) or by its id name.</summary>
        public static View Find(string target)
        {
            var views = Views();
            var view = int.TryParse(target, out var number) && number > 0 && number <= views.Count
                ? views[number - 1]
                : views.FirstOrDefault(v => IdName(v) == target);
            return view ?? throw new ArgumentException(target + " is not on screen");
        }

        public static string IdName(View view) => idNames.TryGetValue(view.Id, out var name) ? name : null;

        /// <summary>What the user sees now, and the toasts, overlays and dialogs since the last report.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            if (Ended)
                return "The app has ended.\n";
            text.AppendLine($"== {Top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label} ==");
            var views = Views();
            for (var i = 0; i < views.Count; i++)
                text.AppendLine($"{i + 1,3} {new string(' ', Depth(views[i]) * 2)}{Describe(views[i])}");
            foreach (var shown in Shown.Skip(reported))
                text.AppendLine("  > " + shown);
            reported = Shown.Count;
            if (Dialog is AlertDialog alert)
                text.AppendLine($"  [dialog] {alert.Title}: {alert.Message} " + (alert is DatePickerDialog picker
                    ? $"(date {picker.Date:yyyy-MM-dd})"
                    : string.Join(" ", alert.Buttons.Where(b => b.Text != null).Select(b => $"[{b.Text}]"))));
            if (Overlay != null && !toastShowing)
                text.AppendLine($"  [overlay] {Overlay}");
            return text.ToString();
        }

        public static void ShowOverlay(Context context, string text, bool toast)
        {
            overlay = text;
            overlayOwner = context;
            toastShowing = toast;
            Record(toast ? "toast" : "overlay", text);
        }

        public static void DismissOverlay() => overlay = null;

        internal static void Record(string kind, string text) => Shown.Add($"{kind}: {text}");

        internal static void Start(Context from, Intent intent) => mainThread.Post(_ =>
        {
            if (from is Activity activity && activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                stack.Remove(activity);
            var next = (Activity)Activator.CreateInstance(intent.Type);
            next.Intent = intent;
            stack.Add(next);
            // Only OnCreate runs, with a null bundle. Neither the new activity nor the one below
            // it gets OnStart, OnResume, OnPause or OnStop as on Android.
            next.Create();
        }, null);

        /// <summary>
        /// The activity only leaves the stack; no OnDestroy or other callback runs, unlike Android.
        /// </summary>
        internal static void Finish(Activity activity) => stack.Remove(activity);

        internal static void Kill()
        {
            killed = true;
            stack.Clear();
        }

        internal static void Show(Dialog shown)
        {
            dialog = shown;
            if (shown is AlertDialog alert)
                Record("dialog", $"{alert.Title}: {alert.Message}");
        }

        internal static void Close(Dialog closed)
        {
            if (dialog == closed)
                dialog = null;
        }

        /// <summary>The app's Resource.Id value of an id name.</summary>
        internal static int Id(string name) => ids[name];

        /// <summary>The app's layout name of a Resource.Layout value.</summary>
        internal static string Layout(int layout) => layouts[layout];

        static IEnumerable<FieldInfo> Resources(string kind) => App.GetTypes()
            .Where(type => type.Name == kind && type.DeclaringType?.Name == "Resource")
            .SelectMany(type => type.GetFields());

        /// <summary>Runs a user action on the main thread, then the work it posted, as Android's looper would.</summary>
        static void Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(mainThread);
            // A toast lasts only until the next user action here, rather than for a set time as on
            // Android. An overlay that is not a toast stays until DismissOverlay or another
            // ShowOverlay.
            if (toastShowing)
                overlay = null;
            toastShowing = false;
            try
            {
                action();
                while (!killed && mainThread.Queue.Count > 0)
                    mainThread.Queue.Dequeue()();
            }
            catch (Exception e)
            {
                Kill();
                throw new InvalidOperationException("The app stopped: " + e.Message, e);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static bool Bubble(View view) => view.PerformClick() || (view.Parent != null && Bubble(view.Parent));

        static View OnScreen(View view)
        {
            if (Dialog != null)
                throw new ArgumentException("A dialog is open");
            return Views().Contains(view) ? view : throw new ArgumentException("That view is not on screen");
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return Enumerable.Empty<View>();
            var children = view is ViewGroup group ? group.Children.SelectMany(Visible) : Enumerable.Empty<View>();
            return new[] { view }.Concat(children);
        }

        static int Depth(View view) => view.Parent == null ? 0 : 1 + Depth(view.Parent);

        static string Describe(View view)
        {
            var text = new StringBuilder(view.GetType().Name);
            if (IdName(view) != null)
                text.Append(' ').Append(IdName(view));
            if (view is RadioButton radio)
                text.Append(radio.Checked ? " (x)" : " ( )");
            if (view is TextView textView)
                text.Append($" \"{textView.Text.Replace("\n", "\\n")}\"");
            if (!view.Enabled)
                text.Append(" (disabled)");
            if (view is Spinner spinner && spinner.Adapter != null)
                text.Append(" items:" + string.Concat(Enumerable.Range(0, spinner.Adapter.Count).Select(i =>
                    $" {(i == spinner.SelectedItemPosition ? "*" : "")}[{i}] {spinner.Adapter.GetItem(i)}")));
            if (view is AutoCompleteTextView auto && auto.Suggestions.Count > 0)
                text.Append(" suggestions:" + string.Concat(auto.Suggestions.Select((s, i) => $" [{i}] {Label(s)}")));
            return text.ToString();
        }

        static string Label(View view) => view is TextView textView
            ? textView.Text
            : (view as ViewGroup)?.Children.Select(Label).FirstOrDefault(text => text != null);

        sealed class MainThread : SynchronizationContext
        {
            public readonly Queue<Action> Queue = new Queue<Action>();

            public override void Post(SendOrPostCallback d, object state) => Queue.Enqueue(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => d(state);
        }
    }

    /// <summary>Builds a view tree from the app's Resources/layout/&lt;name&gt;.xml.</summary>
    static class Inflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal static View Inflate(Context context, int layout)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", Host.Layout(layout) + ".xml");
            return Build(context, XDocument.Load(file).Root);
        }

        static View Build(Context context, XElement element)
        {
            var name = element.Name.LocalName;
            // Only view classes are resolved: a dotted name from the app, else Android.Widget,
            // else Android.Views. Tags such as include, merge or fragment, which Android's
            // inflater handles, throw here.
            var type = name.Contains('.')
                ? Host.App.GetType(name, true)
                : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name, true);
            // Views are built with the one-argument (Context) constructor, where Android's
            // inflater uses the (Context, IAttributeSet) one, so a custom view needs the former
            // here.
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = Host.Id(id.Substring(id.IndexOf('/') + 1));
            if (view is TextView textView)
                textView.Text = (string)element.Attribute(android + "text");
            // Only android:id, android:text and android:visibility are read; sizes, gravity, input
            // types and all other attributes are ignored.
            view.Visibility = (string)element.Attribute(android + "visibility") switch
            {
                "gone" => ViewStates.Gone,
                "invisible" => ViewStates.Invisible,
                _ => ViewStates.Visible
            };
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(context, child));
            return view;
        }
    }
}
