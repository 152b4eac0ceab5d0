// Stand-in for IKVM's runtime (IKVM.Attributes, IKVM.Runtime): only the members that src/ calls.
using System;

namespace IKVM.Attributes
{
    // Java compiler metadata that IKVM keeps on the converted members; nothing reads it here.
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        public LineNumberTableAttribute(byte[] table) { }
        public LineNumberTableAttribute(int line) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThrowsAttribute : Attribute
    {
        public ThrowsAttribute(string[] classes) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute
    {
        public SignatureAttribute(string signature) { }
    }
}

namespace IKVM.Runtime
{
    public static class ByteCodeHelper
    {
        public enum MapFlags { None }

        // System.arraycopy for arrays of a primitive type.
        public static void arraycopy_primitive_1(Array src, int srcPos, Array dest, int destPos, int length)
        {
            Array.Copy(src, srcPos, dest, destPos, length);
        }

        // The exception's Java form when it has one of type T, else null.
        public static T MapException<T>(Exception x, MapFlags mode) where T : Exception
        {
            return x as T;
        }
    }
}
