// Stand-in for the Android platform: the Java bridge types of Xamarin/.NET for Android (Java.Lang, Java.IO,
// Java.Interop, Javax.Xml.Parsers). Types the app only names in a using get one placeholder each.
namespace Java.Lang
{
    /// <summary>Base of every platform object; Dispose releases nothing here.</summary>
    public class Object : IDisposable
    {
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>A class handle made from a .NET type.</summary>
    public sealed class Class : Object
    {
        public Type Type { get; private init; }
        public static Class FromType(Type type) => new() { Type = type };
    }

    public class IllegalStateException : System.Exception
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : System.Exception
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }
}

namespace Java.IO { public class InputStreamReader : Java.Lang.Object { } }
namespace Java.Interop { [AttributeUsage(AttributeTargets.Method)] public sealed class ExportAttribute : Attribute { } }
namespace Javax.Xml.Parsers { public abstract class DocumentBuilderFactory : Java.Lang.Object { } }
