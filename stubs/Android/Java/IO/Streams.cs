// Stand-in of Android for this project: java.io's file streams and descriptors, over .NET files.
namespace Java.IO
{
    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path) => Path = path;

        internal string Path { get; }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public abstract class InputStream : Stream
    {
        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// A read of zero bytes is turned into -1, so an empty array gives -1 here, where java.io
        /// returns 0 for a zero-length array.
        /// </summary>
        public int Read(byte[] b) => Math.Max(-1, Read(b, 0, b.Length) is var n && n == 0 ? -1 : n);

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }

    public class FileInputStream : InputStream
    {
        readonly FileStream stream;

        /// <summary>
        /// A missing file throws System.IO's exceptions here, not the Java.IO.FileNotFoundException
        /// that Android's FileInputStream throws.
        /// </summary>
        public FileInputStream(string name) => stream = System.IO.File.OpenRead(name);

        public FileInputStream(File file) : this(file.Path)
        {
        }

        public FileInputStream(FileDescriptor fdObj) : this(fdObj.Path)
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => stream.Read(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }
    }

    public class FileOutputStream : Stream
    {
        readonly FileStream stream;

        public FileOutputStream(string name) => stream = System.IO.File.Create(name);

        public FileOutputStream(File file) : this(file.Path)
        {
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => stream.Length;
        public override long Position { get => stream.Position; set => stream.Position = value; }

        public override void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);

        public override void Flush() => stream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
