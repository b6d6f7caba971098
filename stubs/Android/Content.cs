// Stand-in for Xamarin's Android.Content, Android.Content.PM and Android.OS: contexts, intents with
// string extras, content values, and the process calls SydeRio makes, all served by the Host.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        public Java.IO.File FilesDir => new Java.IO.File(Host.FilesDir);

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            InputMethodService => new InputMethodManager(),
            WindowService => new WindowManager(),
            _ => null
        };

        public void StartActivity(Intent intent) => Host.Start(this, intent);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type) { Type = type; }

        internal Type Type { get; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Put(string key, int value) => Values[key] = value;

        public void Put(string key, string value) => Values[key] = value;
    }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object { }

    public interface IBinder : Runtime.IJavaObject { }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>
        /// Any other pid is ignored. Killing the own process only marks the Host ended and clears
        /// the back stack, and the .NET process keeps running, where Android ends the process.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                Host.Kill();
        }
    }
}
