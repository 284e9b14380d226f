// Stand-in of Android for this project: java.nio.ByteBuffer, a block of bytes a codec or muxer
// hands over.
namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        ByteBuffer(int capacity) => Bytes = new byte[capacity];

        internal byte[] Bytes { get; }

        public int Capacity() => Bytes.Length;

        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(capacity);
    }
}
