// Stand-in for java.io of the Java class library: only the members that src/ and the other stand-ins call.
using System;
using System.IO;

namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException(string message, Exception cause = null) : base(message, cause) { }
    }

    public class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException(string message) : base(message) { }
    }

    // The stream of java.lang.System.out: prints to the console's current output.
    public class PrintStream
    {
        public void println(string s) => Console.Out.WriteLine(s);
    }

    public class InputStream
    {
        private readonly Stream stream;

        public InputStream(Stream stream)
        {
            this.stream = stream;
        }

        // The number of bytes read, or -1 at the end of the stream.
        public int read(byte[] b)
        {
            int count = stream.Read(b, 0, b.Length);
            return count == 0 && b.Length > 0 ? -1 : count;
        }

        public void close() => stream.Dispose();
    }

    public class OutputStream
    {
        protected readonly Stream stream;

        public OutputStream(Stream stream)
        {
            this.stream = stream;
        }

        public void write(byte[] b) => stream.Write(b, 0, b.Length);
        public void write(byte[] b, int off, int len) => stream.Write(b, off, len);
        public void flush() => stream.Flush();
        public void close() => stream.Dispose();
    }

    public class ByteArrayOutputStream : OutputStream
    {
        public ByteArrayOutputStream() : base(new MemoryStream()) { }

        public byte[] toByteArray() => ((MemoryStream)stream).ToArray();
    }
}
