// Stand-in for Xamarin's Java.Lang, Java.IO and Android.Runtime bindings: a Java.Lang.Object that
// carries the .NET values the app hands through it (strings and string arrays), and JavaCast.
namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        readonly object value;

        public Object() { }

        Object(object value) { this.value = value; }

        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static implicit operator Object(string[] value) => value == null ? null : new Object(value);

        public static explicit operator string[](Object value) => (string[])value?.value;

        public override string ToString() => value?.ToString() ?? base.ToString();
    }

    public interface ICharSequence
    {
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string text;

        public String(string text) { this.text = text; }

        public int Length() => text.Length;

        public override string ToString() => text;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }

        public string Path { get; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    public static class Extensions
    {
        /// <summary>
        /// This is a plain .NET cast, so an object that does not already implement TResult throws
        /// InvalidCastException, where Xamarin can wrap a Java object of a matching Java type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
            => (TResult)instance;
    }
}
