// Stand-in of AndroidX Media for this project: android.support.v4.media.MediaDescriptionCompat, a
// media item's id, title and icon.
namespace Android.Support.V4.Media
{
    public sealed class MediaDescriptionCompat : Java.Lang.Object
    {
        MediaDescriptionCompat()
        {
        }

        public string MediaId { get; private set; }

        public Java.Lang.ICharSequence TitleFormatted { get; private set; }

        public Android.Net.Uri IconUri { get; private set; }

        internal static MediaDescriptionCompat Empty { get; } = new MediaDescriptionCompat();

        public sealed class Builder : Java.Lang.Object
        {
            readonly MediaDescriptionCompat description = new MediaDescriptionCompat();

            public Builder SetMediaId(string mediaId)
            {
                description.MediaId = mediaId;
                return this;
            }

            public Builder SetTitle(string title)
            {
                description.TitleFormatted = title == null ? null : new Java.Lang.String(title);
                return this;
            }

            public Builder SetIconUri(Android.Net.Uri iconUri)
            {
                description.IconUri = iconUri;
                return this;
            }

            /// <summary>
            /// Returns the builder's one instance, so setters called after Build change
            /// descriptions already built; AndroidX builds a new one each time.
            /// </summary>
            public MediaDescriptionCompat Build() => description;
        }
    }
}
