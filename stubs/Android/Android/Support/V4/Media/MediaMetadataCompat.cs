// Stand-in of AndroidX Media for this project: android.support.v4.media.MediaMetadataCompat, what
// a media session tells of its current item: its description and values by key.
namespace Android.Support.V4.Media
{
    public sealed class MediaMetadataCompat : Java.Lang.Object
    {
        public const string MetadataKeyDuration = "android.media.metadata.DURATION";

        readonly IReadOnlyDictionary<string, long> longs;

        internal MediaMetadataCompat(MediaDescriptionCompat description, IReadOnlyDictionary<string, long> longs)
        {
            Description = description ?? MediaDescriptionCompat.Empty;
            this.longs = longs;
        }

        public MediaDescriptionCompat Description { get; }

        public long GetLong(string key) => longs.TryGetValue(key, out var value) ? value : 0;
    }
}
