// Stand-in for java.lang of the Java class library: only the members that src/ calls.
// Inside this namespace "System" names java.lang.System, so .NET's types are written with global::.
using Text = System.Text;

namespace java.lang
{
    public class Object
    {
    }

    public class Throwable : global::System.Exception
    {
        public Throwable(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class Exception : Throwable
    {
        public Exception(string message, global::System.Exception cause = null) : base(message, cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
        // As in Java, the message of an exception made from a cause names the cause's class and message.
        public RuntimeException(global::System.Exception cause) : base(cause == null ? null : cause.GetType().FullName + ": " + cause.Message, cause) { }
        public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
        public IllegalArgumentException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    // java.lang.String's instance methods, called as static helpers on .NET strings.
    public static class String
    {
        public static string instancehelper_toUpperCase(string s) => s.ToUpperInvariant();
        public static int instancehelper_length(string s) => s.Length;
        public static string instancehelper_substring(string s, int begin, int end) => s.Substring(begin, end - begin);
        public static bool instancehelper_equals(string s, object other) => s.Equals(other);
    }

    public class StringBuilder
    {
        private readonly Text.StringBuilder builder = new Text.StringBuilder();

        public StringBuilder append(string s)
        {
            builder.Append(s ?? "null");
            return this;
        }

        public StringBuilder append(int i)
        {
            builder.Append(i);
            return this;
        }

        public string toString() => builder.ToString();
    }

    public static class Integer
    {
        public static string toHexString(int i) => ((uint)i).ToString("x");
        public static int parseInt(string s, int radix) => global::System.Convert.ToInt32(s, radix);
    }

    public abstract class Enum
    {
        private readonly string enumName;

        protected Enum(string name, int ordinal)
        {
            enumName = name;
        }

        public string name() => enumName;
    }

    public static class System
    {
        public static readonly java.io.PrintStream @out = new java.io.PrintStream();
    }
}
