// Stand-in for Xamarin's Android.Views, Android.Views.InputMethods, Android.Util, Android.Graphics
// and Android.Text: a view tree the Host can walk, tap and read. It draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
        }
    }
}

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags { CenterHorizontal = 1, CenterVertical = 16 }

    public enum SoftInput { StateHidden = 2 }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public event EventHandler Click;

        public Context Context { get; }

        public int Id { get; set; } = -1;

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Focusable { get; set; } = true;

        public float TranslationX { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        /// <summary>
        /// Always null here; on Android an attached view returns its window's token.
        /// </summary>
        public IBinder WindowToken => null;

        internal ViewGroup Parent { get; set; }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetBackgroundColor(Graphics.Color color) { }

        public View FindViewById(int id) => Find(id);

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            var view = Inflater.Inflate(context, resource);
            root?.AddView(view);
            return view;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        internal IEnumerable<View> Children => children;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => AddView(child, children.Count);

        public void AddView(View child, int index)
        {
            // Android throws Java.Lang.IllegalStateException here, so a catch for that type will
            // not see this InvalidOperationException.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            children.Insert(index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (view != null && children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews()
        {
            children.ForEach(child => child.Parent = null);
            children.Clear();
        }

        internal override View Find(int id) =>
            base.Find(id) ?? children.Select(child => child.Find(id)).FirstOrDefault(found => found != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; }

            public int Height { get; }
        }
    }

    public class Window : Java.Lang.Object
    {
        public void SetSoftInputMode(SoftInput mode) { }
    }

    public interface IWindowManager : Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public sealed class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.Density = float.Parse(
            Environment.GetEnvironmentVariable("ANDROID_DENSITY") ?? "1.5", CultureInfo.InvariantCulture);
    }
}

namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public void HideSoftInputFromInputMethod(IBinder token, int flags) { }

        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => false;
    }
}

namespace Android.Util
{
    public sealed class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly uint argb;

        Color(uint argb) { this.argb = argb; }

        public static Color DarkBlue => new Color(0xFF00008B);

        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // Android accepts only #RRGGBB, #AARRGGBB and a few colour names. Here a missing '#'
            // or any hex length is accepted, with only six digits getting full alpha, and a name
            // such as red throws FormatException.
            return new Color(hex.Length == 6 ? value | 0xFF000000 : value);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object { }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { }
    }
}

namespace Android.Text
{
    public enum InputTypes { ClassNumber = 2 }
}
