// Stand-in for java.util and java.text of the Java class library: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();
        object next();
    }

    public interface Set
    {
        Iterator iterator();
    }

    public interface Map
    {
        int size();
        Set keySet();
        object get(object key);
        object put(object key, object value);
    }

    // As in Java, a null key and null values are allowed.
    public class HashMap : Map
    {
        private static readonly object NullKey = new object();
        private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

        public int size() => entries.Count;

        public Set keySet() => new KeySet(entries.Keys.Select(key => key == NullKey ? null : key).ToList());

        public object get(object key) => entries.GetValueOrDefault(key ?? NullKey);

        // Returns the value the key had before, or null.
        public object put(object key, object value)
        {
            entries.TryGetValue(key ?? NullKey, out object previous);
            entries[key ?? NullKey] = value;
            return previous;
        }

        // A snapshot of the keys, taken when keySet is called.
        private class KeySet : Set
        {
            private readonly List<object> keys;

            public KeySet(List<object> keys)
            {
                this.keys = keys;
            }

            public Iterator iterator() => new KeyIterator(keys);
        }

        private class KeyIterator : Iterator
        {
            private readonly List<object> keys;
            private int position;

            public KeyIterator(List<object> keys)
            {
                this.keys = keys;
            }

            public bool hasNext() => position < keys.Count;
            public object next() => keys[position++];
        }
    }

    public static class Arrays
    {
        public static bool equals(byte[] a, byte[] b) => a == null ? b == null : b != null && a.SequenceEqual(b);
    }

    public class Date
    {
        internal readonly DateTime time = DateTime.Now;
    }
}

namespace java.text
{
    public abstract class DateFormat
    {
        public abstract string format(java.util.Date date);
    }

    // Patterns of the letters y, M, d, H, m and s, which mean the same in Java and .NET.
    public class SimpleDateFormat : DateFormat
    {
        private readonly string pattern;

        public SimpleDateFormat(string pattern)
        {
            this.pattern = pattern;
        }

        public override string format(java.util.Date date) => date.time.ToString(pattern, CultureInfo.InvariantCulture);
    }
}
