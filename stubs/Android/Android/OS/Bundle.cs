// Stand-in of Android for this project: android.os.Bundle, values kept by key.
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            if (b != null)
                PutAll(b);
        }

        public bool IsEmpty => values.Count == 0;

        public int Size() => values.Count;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public ICollection<string> KeySet() => values.Keys.ToList();

        public void Remove(string key) => values.Remove(key);

        public void Clear() => values.Clear();

        public void PutAll(Bundle bundle)
        {
            foreach (var (key, value) in bundle.values)
                values[key] = value;
        }

        /// <summary>
        /// A stored value that is neither a Java.Lang.Object nor one of Box's primitive types, such
        /// as an int array or a string list, gives null here, while Android's get returns any
        /// stored value.
        /// </summary>
        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var value) ? value as Java.Lang.Object ?? Box(value) : null;

        static Java.Lang.Object Box(object value) => value switch
        {
            string s => s,
            int i => i,
            long l => l,
            bool b => b,
            float f => f,
            double d => d,
            _ => null,
        };

        T Read<T>(string key, T defaultValue) => key != null && values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => Read<string>(key, null);

        public string GetString(string key, string defaultValue) => Read(key, defaultValue) ?? defaultValue;

        public void PutCharSequence(string key, Java.Lang.ICharSequence value) => values[key] = value;

        public Java.Lang.ICharSequence GetCharSequence(string key) => Read<Java.Lang.ICharSequence>(key, null);

        public void PutInt(string key, int value) => values[key] = value;

        public int GetInt(string key) => Read(key, 0);

        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);

        public void PutLong(string key, long value) => values[key] = value;

        public long GetLong(string key) => Read(key, 0L);

        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);

        public void PutBoolean(string key, bool value) => values[key] = value;

        public bool GetBoolean(string key) => Read(key, false);

        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);

        public void PutFloat(string key, float value) => values[key] = value;

        public float GetFloat(string key) => Read(key, 0f);

        public float GetFloat(string key, float defaultValue) => Read(key, defaultValue);

        public void PutDouble(string key, double value) => values[key] = value;

        public double GetDouble(string key) => Read(key, 0d);

        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);

        public void PutIntArray(string key, int[] value) => values[key] = value;

        public int[] GetIntArray(string key) => Read<int[]>(key, null);

        public void PutStringArray(string key, string[] value) => values[key] = value;

        public string[] GetStringArray(string key) => Read<string[]>(key, null);

        /// <summary>
        /// The list is copied here, so later changes to it are not seen through the bundle; Android
        /// stores the list itself.
        /// </summary>
        public void PutStringArrayList(string key, IList<string> value) => values[key] = value?.ToList();

        public IList<string> GetStringArrayList(string key) => Read<IList<string>>(key, null);

        public void PutIntegerArrayList(string key, IList<Java.Lang.Integer> value) => values[key] = value?.ToList();

        public IList<Java.Lang.Integer> GetIntegerArrayList(string key) => Read<IList<Java.Lang.Integer>>(key, null);

        public void PutBundle(string key, Bundle value) => values[key] = value;

        public Bundle GetBundle(string key) => Read<Bundle>(key, null);

        public void PutParcelable(string key, IParcelable value) => values[key] = value;

        public Java.Lang.Object GetParcelable(string key) => Read<IParcelable>(key, null) as Java.Lang.Object;

        public Java.Lang.Object GetParcelable(string key, Java.Lang.Class clazz) => GetParcelable(key) is var value && clazz.IsInstance(value) ? value : null;

        public void PutParcelableArrayList(string key, IList<IParcelable> value) => values[key] = value?.ToList();

        public IList<IParcelable> GetParcelableArrayList(string key) => Read<IList<IParcelable>>(key, null);

        public void PutSerializable(string key, Java.IO.ISerializable value) => values[key] = value;

        public Java.IO.ISerializable GetSerializable(string key) => Read<Java.IO.ISerializable>(key, null);

        public int DescribeContents() => 0;

        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) => dest.WriteBundle(this);

        /// <summary>
        /// Entries are listed without braces here, as Bundle[a=1, b=2], while Android wraps its
        /// map's text in them.
        /// </summary>
        public override string ToString() => "Bundle[" + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value)) + "]";
    }
}
