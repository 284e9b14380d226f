// Stand-in of Android for this project: android.os.Parcel, values written in order and read back
// in the same order.
namespace Android.OS
{
    public sealed class Parcel : Java.Lang.Object
    {
        readonly List<object> values = new();
        int position;

        Parcel()
        {
        }

        public static Parcel Obtain() => new Parcel();

        public int DataPosition() => position;

        /// <summary>
        /// Positions count written values here, one per write, while Android's are byte offsets, so
        /// positions from Android code do not carry over.
        /// </summary>
        public void SetDataPosition(int pos) => position = pos;

        public void Recycle()
        {
        }

        T Read<T>() => position < values.Count && values[position++] is T value ? value : default;

        public void WriteString(string val) => values.Add(val);

        public string ReadString() => Read<string>();

        public void WriteInt(int val) => values.Add(val);

        public int ReadInt() => Read<int>();

        public void WriteLong(long val) => values.Add(val);

        public long ReadLong() => Read<long>();

        public void WriteFloat(float val) => values.Add(val);

        public float ReadFloat() => Read<float>();

        public void WriteDouble(double val) => values.Add(val);

        public double ReadDouble() => Read<double>();

        public void WriteByte(sbyte val) => values.Add(val);

        public sbyte ReadByte() => Read<sbyte>();

        public void WriteBundle(Bundle val) => values.Add(val == null ? null : new Bundle(val));

        public Bundle ReadBundle() => Read<Bundle>();

        public Bundle ReadBundle(Java.Lang.ClassLoader loader) => ReadBundle();

        public void WriteParcelable(IParcelable p, ParcelableWriteFlags flags) => values.Add(p);

        public Java.Lang.Object ReadParcelable(Java.Lang.ClassLoader loader) => Read<Java.Lang.Object>();
    }
}
