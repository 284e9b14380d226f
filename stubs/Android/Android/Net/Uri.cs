// Stand-in of Android for this project: android.net.Uri, an immutable URI string and its parts.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public int DescribeContents() => 0;

        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) => dest.WriteParcelable(this, flags);

        public static Uri Empty { get; } = Parse(string.Empty);

        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromFile(Java.IO.File file) => Parse("file://" + file.AbsolutePath);

        /// <summary>
        /// A null string gives an empty string here, unlike Android, whose encode returns null.
        /// </summary>
        public static string Encode(string s) => System.Uri.EscapeDataString(s ?? string.Empty);

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public abstract string Scheme { get; }

        public abstract string Host { get; }

        public abstract string Path { get; }

        public abstract string Query { get; }

        public string LastPathSegment => PathSegments.LastOrDefault();

        public IList<string> PathSegments => (Path ?? string.Empty).Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();

        public string GetQueryParameter(string key)
            => (Query ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .Where(p => Decode(p[0]) == key)
                .Select(p => p.Length > 1 ? Decode(p[1]) : string.Empty)
                .FirstOrDefault();

        sealed class StringUri : Uri
        {
            readonly string value;
            readonly System.Uri parsed;

            public StringUri(string value)
            {
                this.value = value;
                System.Uri.TryCreate(value, UriKind.Absolute, out parsed);
            }

            public override string Scheme => parsed?.Scheme ?? (value.IndexOf(':') is var i && i > 0 ? value.Substring(0, i) : null);

            public override string Host => parsed?.Host;

            public override string Path => parsed != null ? System.Uri.UnescapeDataString(parsed.AbsolutePath) : value.Split('?')[0];

            public override string Query => parsed != null ? parsed.Query.TrimStart('?') : value.Contains('?') ? value.Substring(value.IndexOf('?') + 1) : null;

            public override string ToString() => value;

            public override bool Equals(object obj) => obj is Uri other && other.ToString() == value;

            public override int GetHashCode() => value.GetHashCode();
        }
    }
}
